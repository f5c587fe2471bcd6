<%@ Page Language="C#" AutoEventWireup="true" Inherits="UGSiteInfo" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript" src="Scripts/PageScript.js"></script>
    <div id="StyleArea" runat="server"></div>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <x1:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden" />
        <asp:TextBox ID="sys_site_usernameH" runat="server" />
        <asp:TextBox ID="sys_company_idH" runat="server" />
        <asp:TextBox ID="sys_site_usernameidH" runat="server" />
        <x1:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <asp:Label ID="Label1" runat="server" />
        <asp:FileUpload ID="fuMain" runat="server" />
        <asp:Label ID="lbMSGAttach" runat="server" />
        <asp:ImageButton ID="btnUpload" runat="server" OnClick="btnUpload_Click" />
        <x1:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden" />
        <asp:ImageButton ID="sys_button1" runat="server" OnClick="sys_button1_Click" AlternateText="sys_button1" />
    </form>
</body>
</html>
