<%@ Page Language="C#" AutoEventWireup="true" Inherits="StatUserAbsence" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadGrid ID="dgResult" runat="server" />
        <ige:WebDatePicker ID="dpFrom" runat="server" />
        <ige:WebDatePicker ID="dpTo" runat="server" />
        <asp:Label ID="lbAnalGrp" runat="server" />
        <asp:Label ID="lbAnalyst" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:TextBox ID="sys_approverH" runat="server" />
        <asp:TextBox ID="sys_status_idH" runat="server" />
        <asp:TextBox ID="sys_usernameH" runat="server" />
        <asp:TextBox ID="tbAnalyst" runat="server" />
        <asp:TextBox ID="tbApprover" runat="server" />
        <asp:TextBox ID="tbStatus" runat="server" />
        <asp:ImageButton ID="imgRun" runat="server" AlternateText="Run" OnClick="imgRun_Click" />
    </form>
</body>
</html>
