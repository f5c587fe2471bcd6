public partial class CalendarRMD
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddUser;
    protected global::Infragistics.WebUI.Data.WebScheduleGenericDataProvider sdlData;
    protected global::Infragistics.WebUI.WebSchedule.WebScheduleInfo sdlMain;
}
