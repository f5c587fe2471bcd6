<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditRSLink" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Heading" />
        <asp:TextBox ID="textHeading" runat="server" /><br />
        <asp:Label ID="Label5" runat="server" Text="Image" />
        <asp:TextBox ID="textImg" runat="server" /><br />
        <asp:Label ID="Label9" runat="server" Text="Has Items Image" />
        <asp:TextBox ID="textHasItemImg" runat="server" /><br />
        <asp:Label ID="Label10" runat="server" Text="Has Unread Items Image" />
        <asp:TextBox ID="textHasUnRdItemImg" runat="server" /><br />
        <asp:Label ID="Label11" runat="server" Text="Tool Tip" />
        <asp:TextBox ID="textImgAlt" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="Width" />
        <asp:TextBox ID="textWidth" runat="server" /><br />
        <asp:Label ID="Label8" runat="server" Text="Width %" />
        <asp:TextBox ID="textWidthP" runat="server" />
        <asp:Label ID="Label1" runat="server" /><br />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" />
        <asp:ImageButton ID="imgDel" runat="server" AlternateText="Delete" OnClick="imgDel_Click" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:Label ID="lbInfo" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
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
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <telerik:RadWindow ID="ExplorerWindow" runat="server" />
    </form>
</body>
</html>
