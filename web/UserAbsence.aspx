<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserAbsence" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ObjectDataSource ID="AbsenceDataSource" runat="server" TypeName="UserDA" SelectMethod="GetAllAbsence" />
        <telerik:RadScheduler ID="RadScheduler1" runat="server" DataSourceID="AbsenceDataSource" DataKeyField="ID" DataSubjectField="Subject" DataStartField="Start" DataEndField="End" OnAppointmentDataBound="RadScheduler1_AppointmentDataBound" OnFormCreated="RadScheduler1_FormCreated" OnAppointmentInsert="RadScheduler1_AppointmentInsert" OnAppointmentUpdate="RadScheduler1_AppointmentUpdate" OnAppointmentCreated="RadScheduler1_AppointmentCreated" />
        <telerik:RadComboBox ID="cbAnalGrp" runat="server" OnItemChecked="cbAnalGrp_ItemChecked" />
        <telerik:RadComboBox ID="cbApprover" runat="server" OnItemChecked="cbApprover_ItemChecked" />
        <telerik:RadComboBox ID="cbStatus" runat="server" OnItemChecked="cbStatus_ItemChecked" />
        <telerik:RadComboBox ID="cbType" runat="server" OnItemChecked="cbType_ItemChecked" />
        <asp:Label ID="lbAnalGrp" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbUserName" runat="server" />
        <asp:TextBox ID="tbUserName" runat="server" />
        <asp:ImageButton ID="imgSrch" runat="server" AlternateText="Search" OnClick="imgSrch_Click" />
    </form>
</body>
</html>
