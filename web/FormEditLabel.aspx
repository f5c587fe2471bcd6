<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditLabel" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Caption" />
        <asp:TextBox ID="textCaption" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="Left" />
        <asp:TextBox ID="textLeft" runat="server" />
        <asp:Label ID="Label13" runat="server" /><br />
        <asp:Label ID="Label4" runat="server" Text="Top" />
        <asp:TextBox ID="textTop" runat="server" />
        <asp:Label ID="Label8" runat="server" /><br />
        <asp:Label ID="Label5" runat="server" Text="Font" />
        <igl:WebDropDown ID="ddFont" runat="server" /><br />
        <asp:Label ID="Label6" runat="server" Text="Font Size" />
        <igl:WebDropDown ID="ddFontSize" runat="server" /><br />
        <asp:Label ID="Label7" runat="server" Text="Color" />
        <asp:TextBox ID="textFieldColor" runat="server" />
        <telerik:RadColorPicker ID="cpField" runat="server" /><br />
        <asp:Label ID="Label1" runat="server" Text="Bold" />
        <igl:WebDropDown ID="ddFontBold" runat="server" /><br />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" />
        <asp:ImageButton ID="imgDel" runat="server" AlternateText="Delete" OnClick="imgDel_Click" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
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
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
    </form>
</body>
</html>
