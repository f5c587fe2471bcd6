<%@ Page Language="C#" AutoEventWireup="true" Inherits="Calendar" %>
<%@ Register TagPrefix="x271" Namespace="Infragistics.WebUI.WebSchedule" Assembly="Infragistics.WebUI.WebSchedule" %>
<%@ Register TagPrefix="x576" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="x636" Namespace="Infragistics.WebUI.Data" Assembly="Infragistics.WebUI.Data" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x271:WebCalendarView ID="WebCalendarView1" runat="server" />
        <x576:WebDropDown ID="ddUser" runat="server" OnValueChanged="ddUser_ValueChanged" />
        <x271:WebDayView ID="sdlDay" runat="server" />
        <x271:WebWeekView ID="sdlWeek" runat="server" />
        <x271:WebMonthView ID="sdlMonth" runat="server" />
        <ig:WebTab ID="WebTab1" runat="server" />
        <x271:WebScheduleInfo ID="sdlMain" runat="server" OnActivityAdding="sdlMain_ActivityAdding" OnVarianceAdding="sdlMain_VarianceAdding" OnResourcesFetched="sdlMain_ResourcesFetched" OnActivityAdded="sdlMain_ActivityAdded" OnActivityDeleted="sdlMain_ActivityDeleted" OnActivityUpdated="sdlMain_ActivityUpdated" OnActivityDeleting="sdlMain_ActivityDeleting" OnActivityUpdating="sdlMain_ActivityUpdating" OnReminderDismissed="sdlMain_ReminderDismissed" />
        <x636:WebScheduleGenericDataProvider ID="sdlData" runat="server" />
    </form>
</body>
</html>
