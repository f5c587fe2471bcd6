<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserAbsence" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ObjectDataSource ID="AbsenceDataSource" runat="server" TypeName="UserDA" SelectMethod="GetAllAbsence" InsertMethod="InsertAbsence" UpdateMethod="UpdateAbsence">
            <InsertParameters><asp:Parameter Name="RecurrenceRule" /><asp:Parameter Name="RecurrenceParentID" /><asp:Parameter Name="RecurrenceState" /><asp:Parameter Name="AbsentUser" /><asp:Parameter Name="AbsenceReason" /><asp:Parameter Name="AbsenceApprover" /><asp:Parameter Name="AbsenceStatus" /></InsertParameters>
            <UpdateParameters><asp:Parameter Name="RecurrenceRule" /><asp:Parameter Name="RecurrenceParentID" /><asp:Parameter Name="RecurrenceState" /><asp:Parameter Name="AbsentUser" /><asp:Parameter Name="AbsenceReason" /><asp:Parameter Name="AbsenceApprover" /><asp:Parameter Name="AbsenceStatus" /></UpdateParameters>
        </asp:ObjectDataSource>
        <asp:ObjectDataSource ID="TypeDataSource" runat="server" TypeName="UserDA" SelectMethod="GetUserUnAvlRS" />
        <asp:ObjectDataSource ID="ApproverDataSource" runat="server" TypeName="UserDA" SelectMethod="GetUserUnAvlApprover" />
        <asp:ObjectDataSource ID="StatusDataSource" runat="server" TypeName="UserDA" SelectMethod="GetUserUnAvlStatus" />
        <telerik:RadScheduler ID="RadScheduler1" runat="server" DataSourceID="AbsenceDataSource" DataKeyField="ID" DataSubjectField="Subject" DataStartField="Start" DataEndField="End" OnAppointmentDataBound="RadScheduler1_AppointmentDataBound" OnFormCreated="RadScheduler1_FormCreated" OnAppointmentInsert="RadScheduler1_AppointmentInsert" OnAppointmentUpdate="RadScheduler1_AppointmentUpdate" OnAppointmentCreated="RadScheduler1_AppointmentCreated">
            <ResourceTypes>
                <telerik:ResourceType KeyField="sys_username" TextField="sys_username" ForeignKeyField="sys_username" />
                <telerik:ResourceType Name="Type" DataSourceID="TypeDataSource" KeyField="sys_userunavailreason_id" TextField="sys_userunavailreason_id" ForeignKeyField="sys_userunavailreason_id" />
                <telerik:ResourceType Name="Approver" DataSourceID="ApproverDataSource" KeyField="sys_approver" TextField="sys_approver" ForeignKeyField="sys_approver" />
                <telerik:ResourceType Name="Status" DataSourceID="StatusDataSource" KeyField="sys_status_id" TextField="sys_status_name" ForeignKeyField="sys_status_id" />
            </ResourceTypes>
        </telerik:RadScheduler>
        <asp:Label ID="lbAnalGrp" runat="server" />
        <telerik:RadComboBox ID="cbAnalGrp" runat="server" OnItemChecked="cbAnalGrp_ItemChecked" />
        Approver <telerik:RadComboBox ID="cbApprover" runat="server" OnItemChecked="cbApprover_ItemChecked" />
        Status <telerik:RadComboBox ID="cbStatus" runat="server" OnItemChecked="cbStatus_ItemChecked" />
        Type <telerik:RadComboBox ID="cbType" runat="server" OnItemChecked="cbType_ItemChecked" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbUserName" runat="server" />
        <asp:TextBox ID="tbUserName" runat="server" />
        <asp:ImageButton ID="imgSrch" runat="server" AlternateText="Search" OnClick="imgSrch_Click" />
    </form>
</body>
</html>
