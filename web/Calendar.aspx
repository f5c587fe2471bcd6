<%@ Page Language="C#" AutoEventWireup="true" Inherits="Calendar" %>
<%@ Register TagPrefix="igsch" Namespace="Infragistics.WebUI.WebSchedule" Assembly="Infragistics.WebUI.WebSchedule" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igdata" Namespace="Infragistics.WebUI.Data" Assembly="Infragistics.WebUI.Data" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igsch:WebCalendarView ID="WebCalendarView1" runat="server" WebScheduleInfoID="sdlMain" />
        <% if (ddUser.Visible) { %><%=Application["appuserterm"]%>: <igl:WebDropDown ID="ddUser" runat="server" OnValueChanged="ddUser_ValueChanged" /><% } %>
        <igsch:WebDayView ID="sdlDay" runat="server" WebScheduleInfoID="sdlMain" />
        <igsch:WebWeekView ID="sdlWeek" runat="server" WebScheduleInfoID="sdlMain" />
        <igsch:WebMonthView ID="sdlMonth" runat="server" WebScheduleInfoID="sdlMain" />
        <ig:WebTab ID="WebTab1" runat="server" />
        <igsch:WebScheduleInfo ID="sdlMain" runat="server" OnActivityAdding="sdlMain_ActivityAdding" OnVarianceAdding="sdlMain_VarianceAdding" OnResourcesFetched="sdlMain_ResourcesFetched" OnActivityAdded="sdlMain_ActivityAdded" OnActivityDeleted="sdlMain_ActivityDeleted" OnActivityUpdated="sdlMain_ActivityUpdated" OnActivityDeleting="sdlMain_ActivityDeleting" OnActivityUpdating="sdlMain_ActivityUpdating" OnReminderDismissed="sdlMain_ReminderDismissed" />
        <igdata:WebScheduleGenericDataProvider ID="sdlData" runat="server" WebScheduleInfoID="sdlMain" />
    </form>
</body>
</html>
