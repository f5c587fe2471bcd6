<%@ Page Language="C#" AutoEventWireup="true" Inherits="UGDeptInfo" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <div id="StyleArea" runat="server"></div>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x1:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></x1:WebDialogWindow>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="sys_company_idH" runat="server" />
            <asp:TextBox ID="sys_eclient_usernameH" runat="server" />
        </div>
    </form>
</body>
</html>
