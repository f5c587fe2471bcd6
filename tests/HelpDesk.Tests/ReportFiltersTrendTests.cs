// Reports made and run as a user does (issue 45): a trend chart made on the properties page runs by its time
// period and date range and exports its counts.
using System;
using System.Data.SqlClient;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class ReportFiltersTrendTests
    {
        static ReportFiltersTrendTests() { Use(); }

        private static string ReportId(SiteClient c)
        {
            Assert.Contains("Saved.", c.Html);
            return Regex.Match(c.Final.Query, "sys_report_id=(\\d+)").Groups[1].Value;
        }

        [Fact]
        public void TrendChartRunsByMonthAndExportsItsCounts()
        {
            Db("INSERT INTO request (sys_requestdate, sys_requesttype_id, sys_requeststatus, sys_requestclass_id) VALUES (GETDATE(), 'General', 1, '(Default)')");
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportMngProperty.aspx?sys_report_id=");
            c.Post(SiteClient.Values("textName", Unique("Trend"), "ddType", "Trend Chart", "ddGroupBy", "sys_requestdate", "ddTimePeriod", "Month", "textDateRange1", "Last Year"), "btnSave");
            string id = ReportId(c);
            Assert.Contains("ChartImages/", c.Get("ReportRun.aspx?sys_report_id=" + id));
            string[] csv = c.Get("ReportRun.aspx?sys_report_id=" + id + "&export=CSV").Split('\n');
            int month = Array.IndexOf(csv[0].Trim().Split(','), "\"" + DateTime.Now.ToString("MMM yy", CultureInfo.InvariantCulture) + "\"");
            Assert.NotEqual("\"0\"", csv[1].Trim().Split(',')[month]);
        }
    }
}
