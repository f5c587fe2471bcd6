// Reports made and run as a user does: a trend chart made on the properties page runs by its time
// period and date range and exports its counts; a filter asked at run time, added on the properties page, sends
// the run to the filter-value page first, and the run and its export keep the value given; an analyst who is
// not an administrator opens the report list from the Reporting button.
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
        /// <summary>
        /// Asserts that the save reported success, then takes the digits after sys_report_id= in
        /// the query of the page the save ended on; for example, ?sys_report_id=42&amp;x gives
        /// "42". If nothing matches, the result is an empty string.
        /// </summary>
        private static string ReportId(SiteClient c)
        {
            Assert.Contains("Saved.", c.Html);
            return Regex.Match(c.Final.Query, "sys_report_id=(\\d+)").Groups[1].Value;
        }

        [Fact]
        public void TrendChartRunsByMonthAndExportsItsCounts()
        {
            // A request dated now, so the current period has at least one request to count.
            Db("INSERT INTO request (sys_requestdate, sys_requesttype_id, sys_requeststatus, sys_requestclass_id) VALUES (GETDATE(), 'General', 1, '(Default)')");
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportMngProperty.aspx?sys_report_id=");
            // An empty sys_report_id opens a new report, saved as a Trend Chart that groups
            // request dates by month over Last Year.
            c.Post(SiteClient.Values("textName", Unique("Trend"), "ddType", "Trend Chart", "ddGroupBy", "sys_requestdate", "ddTimePeriod", "Month", "textDateRange1", "Last Year"), "btnSave");
            string id = ReportId(c);
            // A ChartImages/ path in the run page shows that a chart was drawn.
            Assert.Contains("ChartImages/", c.Get("ReportRun.aspx?sys_report_id=" + id));
            string[] csv = c.Get("ReportRun.aspx?sys_report_id=" + id + "&export=CSV").Split('\n');
            // The CSV's first row holds the quoted period headings, and the current month is
            // written as MMM yy in the invariant culture. IndexOf gives -1 when that heading is
            // absent, and then the next line's indexing throws.
            int month = Array.IndexOf(csv[0].Trim().Split(','), "\"" + DateTime.Now.ToString("MMM yy", CultureInfo.InvariantCulture) + "\"");
            // The second CSV row holds the counts, and the current month's cell must not be "0".
            Assert.NotEqual("\"0\"", csv[1].Trim().Split(',')[month]);
        }

        [Fact]
        public void TrendChartByYearWithADateFilterRunsAndExportsItsCounts()
        {
            Db("INSERT INTO request (sys_requestdate, sys_requesttype_id, sys_requeststatus, sys_requestclass_id) VALUES (GETDATE(), 'General', 1, '(Default)')");
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportMngProperty.aspx?sys_report_id=");
            // The date filter is added on the page before btnSave posts the report, so it is saved
            // with the report.
            c.Post(SiteClient.Values("ddFilterField", "sys_requestdate", "ddOperator", "on / within", "textFilterVal1", "Last Year"), "btnAddFilter");
            c.Post(SiteClient.Values("textName", Unique("Yearly"), "ddType", "Trend Chart", "ddGroupBy", "sys_requestdate", "ddTimePeriod", "Year", "textDateRange1", "Last Year"), "btnSave");
            string id = ReportId(c);
            Assert.Contains("ChartImages/", c.Get("ReportRun.aspx?sys_report_id=" + id));
            string[] csv = c.Get("ReportRun.aspx?sys_report_id=" + id + "&export=CSV").Split('\n');
            // Year headings are the four-digit year in quotes.
            int year = Array.IndexOf(csv[0].Trim().Split(','), "\"" + DateTime.Now.Year + "\"");
            Assert.NotEqual("\"0\"", csv[1].Trim().Split(',')[year]);
        }

        [Fact]
        public void FilterAskedAtRunTimeIsAskedAndItsValueKeptByTheExport()
        {
            string type = Unique("Scanner").Replace(" ", "");
            // SCOPE_IDENTITY gives the new request's id, and the run's results must link to it.
            string req = Db("INSERT INTO request (sys_requestdate, sys_requesttype_id, sys_requeststatus, sys_requestclass_id) VALUES (GETDATE(), @t, 1, '(Default)'); SELECT SCOPE_IDENTITY()", new SqlParameter("@t", type)).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportMngProperty.aspx?sys_report_id=");
            // With cbAsk on, the filter takes no stored value; its label is shown when the report
            // runs.
            c.Post(SiteClient.Values("ddFilterField", "sys_requesttype_id", "ddOperator", "is", "cbAsk", "on", "textAskLabel", "Which type"), "btnAddFilter");
            // The report's one listed field is the request type.
            c.Post(SiteClient.Values("textName", Unique("Asks"), "lbFields", "request.sys_requesttype_id"), "btnSave");
            string id = ReportId(c);
            c.Get("ReportRun.aspx?sys_report_id=" + id);
            // The filter-value page shows the ask label followed by the operator.
            Assert.Contains("Which type is", c.Html);
            // The first text input on the filter-value page, whatever its name, receives the
            // unique type before the run.
            c.Post(SiteClient.Values(Regex.Match(c.Html, "<input type=\"text\" name=\"([^\"]*)\"").Groups[1].Value, type), "imgRun");
            Assert.Contains("ReqInfo.aspx?sys_request_id=" + req, c.Html);
            // The export is added to the run's own path and query, so the value given on the
            // filter-value page is kept. Trim drops the trailing newline, so a heading and one row
            // split into two lines.
            string[] csv = c.Get(c.Final.PathAndQuery + "&export=CSV").Trim().Split('\n');
            // Only the request with the unique type matches, so there is exactly one data row.
            Assert.Equal(2, csv.Length);
            Assert.Contains(type, csv[1]);
        }

        [Fact]
        public void AnalystWhoIsNotAdministratorOpensTheReportListFromReporting()
        {
            string user = Unique("rep").Replace(" ", "");
            // A standard-group user who has sys_userallowreport set, rather than the admin
            // account.
            Db("INSERT INTO [user] (sys_username, sys_userpwd, sys_usergroup, sys_disabled, sys_userallowreport) VALUES (@u, 'pw45', 'standard', 0, '1')", new SqlParameter("@u", user));
            SiteClient c = new SiteClient();
            c.SignIn("LoginUser.aspx?form=&brand=", user, "pw45");
            c.Get("AnalystMenu.aspx");
            // The Reporting button's toolbar item id, two numbers joined by an underscore, is read
            // from the toolbar HTML and posted back as the event argument.
            c.PostBack("UltraWebToolbar1", Regex.Match(c.Html, "&#39;UltraWebToolbar1&#39;,&#39;(\\d+_\\d+)&#39;\\);\"[^>]*>Reporting<").Groups[1].Value);
            // The response script opens the report list in the inner content frame.
            Assert.Contains("window.open('Reporing.aspx', 'innerContentFrm');", c.Html);
            // The report list must hold links that run reports.
            Assert.Contains("href=\"ReportRun.aspx?sys_report_id=", c.Get("Reporing.aspx"));
        }
    }
}
