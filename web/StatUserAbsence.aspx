<%@ Page Language="C#" AutoEventWireup="true" Inherits="StatUserAbsence" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript">var arrCtrlID = ['sys_username', 'sys_approver', 'sys_status_id'], arrClientID = ['tbAnalyst', 'tbApprover', 'tbStatus'];</script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        From <ige:WebDatePicker ID="dpFrom" runat="server" />
        To <ige:WebDatePicker ID="dpTo" runat="server" />
        <asp:Label ID="lbAnalGrp" runat="server" />
        <asp:Label ID="lbAnalyst" runat="server" />
        <asp:TextBox ID="tbAnalyst" runat="server" />
        <a href="javascript:selectuser('tbAnalyst');">Select <%=Application["appuserterm"]%></a>
        <asp:Label runat="server" Text="Approver" />
        <asp:TextBox ID="tbApprover" runat="server" />
        <a href="javascript:selectuser('tbApprover');">Select Approver</a>
        <asp:Label runat="server" Text="Status" />
        <asp:TextBox ID="tbStatus" runat="server" />
        <a href="javascript:sp_open('SelAbsenceStatus.aspx', sp_q('element', 'tbStatus'), 'SelAbsenceStatus', 500, 500);">Select Status</a>
        <asp:ImageButton ID="imgRun" runat="server" AlternateText="Run" ToolTip="Run" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgRun_Click" />
        <telerik:RadGrid ID="dgResult" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="sys_approverH" runat="server" />
            <asp:TextBox ID="sys_status_idH" runat="server" />
            <asp:TextBox ID="sys_usernameH" runat="server" />
        </div>
    </form>
</body>
</html>
