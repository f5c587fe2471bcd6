// WebCalendarView: the small month calendar beside the schedule views; each day is a link that makes
// it the schedule's active day (the views then show it).
using System;
using System.Globalization;
using System.Web.UI;

namespace Infragistics.WebUI.WebSchedule
{
    [ToolboxData("<{0}:WebCalendarView runat=server></{0}:WebCalendarView>")]
    public class WebCalendarView : WebScheduleViewBase
    {
        /// <summary>
        /// Returns 31 days, at least a full month, as the step size for the base class.
        /// </summary>
        protected override int StepDays { get { return 31; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            WebScheduleInfo info = WebScheduleInfo;
            if (info == null || Page == null) return;
            // ActiveDayUtc's value is used without a null check.
            DateTime day = info.ActiveDayUtc.Value.Date;
            DateTime month = new DateTime(day.Year, day.Month, 1);
            // Weeks start on Sunday. If the month begins on a Wednesday (DayOfWeek 3), the grid
            // starts 3 days earlier.
            DateTime first = month.AddDays(-(int)month.DayOfWeek);
            RenderNavigation(writer, month.ToString("Y", CultureInfo.CurrentCulture));
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            // Whole rows of 7 days are written until the first day of the next month is reached.
            // Days from other months get empty cells.
            for (DateTime d = first; d < month.AddMonths(1); )
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                for (int i = 0; i < 7; i++, d = d.AddDays(1))
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    if (d.Month == month.Month)
                    {
                        // Each day in the month posts back "day:" plus the date in invariant
                        // yyyy-MM-dd form, and the active day is drawn bold.
                        writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, "day:" + d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                        if (d == day) writer.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, "bold");
                        writer.RenderBeginTag(HtmlTextWriterTag.A);
                        writer.Write(d.Day);
                        writer.RenderEndTag();
                    }
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }
}
