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
        <x1:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></x1:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="sys_site_usernameH" runat="server" />
            <asp:TextBox ID="sys_company_idH" runat="server" />
            <asp:TextBox ID="sys_site_usernameidH" runat="server" />
        </div>
        <x1:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <asp:Label ID="Label1" runat="server" Text="Attach File" />
        <asp:FileUpload ID="fuMain" runat="server" />
        <asp:Label ID="lbMSGAttach" runat="server" />
        <asp:ImageButton ID="btnUpload" runat="server" AlternateText="Upload" OnClick="btnUpload_Click" />
        <x1:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden" />
        <asp:ImageButton ID="sys_button1" runat="server" OnClick="sys_button1_Click" AlternateText="Save" />
    </form>
</body>
</html>
