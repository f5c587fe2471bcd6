<%@ Page Language="C#" AutoEventWireup="true" Inherits="CalendarRMD" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igsch" Namespace="Infragistics.WebUI.WebSchedule" Assembly="Infragistics.WebUI.WebSchedule" %>
<%@ Register TagPrefix="igdata" Namespace="Infragistics.WebUI.Data" Assembly="Infragistics.WebUI.Data" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3>Reminders</h3>
        <%=Application["appuserterm"]%>: <igl:WebDropDown ID="ddUser" runat="server" Width="200px" OnValueChanged="ddUser_ValueChanged" />
        <igsch:WebScheduleInfo ID="sdlMain" runat="server"
            OnActivityAdding="sdlMain_ActivityAdding" OnActivityAdded="sdlMain_ActivityAdded"
            OnActivityUpdating="sdlMain_ActivityUpdating" OnActivityUpdated="sdlMain_ActivityUpdated"
            OnActivityDeleting="sdlMain_ActivityDeleting" OnActivityDeleted="sdlMain_ActivityDeleted"
            OnVarianceAdding="sdlMain_VarianceAdding" OnResourcesFetched="sdlMain_ResourcesFetched"
            OnReminderDismissed="sdlMain_ReminderDismissed" />
        <igdata:WebScheduleGenericDataProvider ID="sdlData" runat="server" WebScheduleInfoID="sdlMain" />
        <igsch:WebDayView ID="dayView" runat="server" WebScheduleInfoID="sdlMain" />
    </form>
</body>
</html>
