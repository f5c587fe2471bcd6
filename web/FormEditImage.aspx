<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditImage" %>
<%@ Register TagPrefix="tk" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Image" />
        <asp:TextBox ID="textImgSrc" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="Left" />
        <asp:TextBox ID="textLeft" runat="server" />
        <asp:Label ID="Label13" runat="server" /><br />
        <asp:Label ID="Label4" runat="server" Text="Top" />
        <asp:TextBox ID="textTop" runat="server" />
        <asp:Label ID="Label9" runat="server" /><br />
        <asp:Label ID="Label5" runat="server" Text="Width" />
        <asp:TextBox ID="textWidth" runat="server" />
        <asp:Label ID="Label10" runat="server" /><br />
        <asp:Label ID="Label6" runat="server" Text="Height" />
        <asp:TextBox ID="textHeight" runat="server" />
        <asp:Label ID="Label11" runat="server" /><br />
        <asp:Label ID="Label1" runat="server" Text="Keep Current Layer" />
        <asp:RadioButton ID="radioMTLayer" runat="server" GroupName="layer" Checked="true" /><br />
        <asp:Label ID="Label8" runat="server" Text="Bring to Front" />
        <asp:RadioButton ID="radioBRFront" runat="server" GroupName="layer" /><br />
        <asp:Label ID="Label7" runat="server" Text="Send to Back" />
        <asp:RadioButton ID="radioSDBack" runat="server" GroupName="layer" /><br />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" ToolTip="Back" ImageUrl="Application_Images/24x24/back_icon_24px.png" />
        <asp:ImageButton ID="imgDel" runat="server" AlternateText="Delete" ToolTip="Delete" OnClick="imgDel_Click" ImageUrl="Application_Images/16x16/delete_icon_16px.png" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" ToolTip="Save" OnClick="imgSave_Click" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" />
        <asp:Label ID="lbInfo" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="textSrchFormH" runat="server" />
            <asp:TextBox ID="textFormH" runat="server" />
            <asp:TextBox ID="textReqClassH" runat="server" />
            <asp:TextBox ID="textEleH" runat="server" />
            <asp:TextBox ID="textFieldH" runat="server" />
            <asp:TextBox ID="textQukInfoH" runat="server" />
            <asp:TextBox ID="textRessetH" runat="server" />
            <asp:TextBox ID="textBrandH" runat="server" />
            <asp:TextBox ID="textGlobalH" runat="server" />
            <asp:TextBox ID="textImgID" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <tk:RadWindow ID="ExplorerWindow" runat="server" />
    </form>
</body>
</html>
