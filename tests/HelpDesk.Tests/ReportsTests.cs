// Reports, statistics and dashboards through the running site: a statistics page's PDF from the
// Reporting menu's export (its PDF view is for the session's user only), a layout element edited from the layout page,
// and the dashboard grouped by site and with problems and changes switched off.
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    public class ReportsTests
    {
        /// <summary>
        /// Inserts a Grid report on the request table, whose header holds label1 "Old title" and
        /// whose detail holds one request field. It returns MAX(sys_report_id) as a string, which
        /// is the new row's id when no other report was inserted in between.
        /// </summary>
        static string NewReport(string name)
        {
            return Database.Db("INSERT INTO report (sys_report_name, sys_report_group, sys_report_content) VALUES (@n, 'request', '<report type=\"Grid\" mastertable=\"request\"><header><label1 top=\"50\" left=\"350\">Old title</label1></header><detail><field1>request.sys_request_id|request fields</field1></detail><filter /></report>'); SELECT MAX(sys_report_id) FROM report",
                new SqlParameter("@n", name)).ToString();
        }

        [Fact]
        public void StatisticsPageShownIsExportedAsPdfFromTheMenu()
        {
            SiteClient c = SiteClient.Analyst();
            // The menu's export script posts PDF back into whichever statistics page is shown.
            Assert.Contains("shownstat().__doPostBack('Javascript', 'PDF')", c.Get("AnalystMenu.aspx"));
            c.Get("Reporing.aspx");
            // The statistics page is opened through the link the report list gives it.
            c.Get(SiteClient.Link(c.Html, "StatFirstResolution.aspx"));
            // The postback's response must begin with the PDF file signature.
            Assert.StartsWith("%PDF", c.PostBack("Javascript", "PDF"));
        }

        [Fact]
        public void StatisticsPagesPdfViewChecksTheSessionsUserNotTheOneInTheQuery()
        {
            // Signed in as an end user, while each query below names admin.
            SiteClient c = SiteClient.EndUser();
            // None of the nine pages may render lbTTL when asked for exp=pdf with user=admin,
            // because each must go by the session's user.
            foreach (string page in new[] { "StatWeltazaKPI", "StatChgActivity", "StatWeltazaOpenRequestByService", "StatReqAgeingOlder50", "StatWeltazaByStaffStudent",
                "StatFirstAllResolution", "StatFirstResolution", "StatReqActivity", "StatWeltazaSLAMetBreachDetail" })
                Assert.DoesNotContain("id=\"lbTTL\"", c.Get(page + ".aspx?exp=pdf&user=admin"));
        }

        [Fact]
        public void FirstAllResolutionPdfIsOfItsOwnPage()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("StatFirstAllResolution.aspx");
            c.PostBack("Javascript", "PDF");
            // The trailing & makes the query name this page exactly and not a longer page name
            // that begins the same way.
            Assert.Contains("page=StatFirstAllResolution&", c.Final.Query);
        }

        [Fact]
        public void LabelIsEditedFromTheLayoutPage()
        {
            string id = NewReport(Database.Unique("Layout"));
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportMngLayout.aspx?sys_report_id=" + id);
            // The link is matched with &amp;, the way it appears in the page's HTML.
            c.Get(SiteClient.Link(c.Html, "toelementtype=label&amp;toelement=label1"));
            c.Post(new Dictionary<string, string> { { "textText", "New title" } }, "btnSave");
            // The stored report XML must now hold the new text inside label1.
            Assert.Contains(">New title</label1>", (string)Database.Db("SELECT sys_report_content FROM report WHERE sys_report_id=@i", new SqlParameter("@i", id)));
            // A second save, with no fields posted, on the page the first save ended on, must list
            // label1 with its new text.
            c.Post(null, "btnSave");
            Assert.Contains("label1: New title", c.Html);
        }

        [Fact]
        public void ColumnOfTheShownDetailSectionIsEditedFromTheLayoutPage()
        {
            // A report with two detail sections: field1 in detail and field2 in detail2.
            string id = Database.Db("INSERT INTO report (sys_report_name, sys_report_group, sys_report_content) VALUES (@n, 'request', '<report type=\"Grid\" mastertable=\"request\"><header /><detail><field1 heading=\"ID\">request.sys_request_id|request fields</field1></detail><detail2><field2 heading=\"Date\">request.sys_requestdate|request fields</field2></detail2><filter /></report>'); SELECT MAX(sys_report_id) FROM report",
                new SqlParameter("@n", Database.Unique("Sections"))).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportMngLayout.aspx?sys_report_id=" + id);
            // The layout page must offer a screen-view link to field2, the column of detail2.
            c.Get(SiteClient.Link(c.Html, "ReportLayoutField.aspx?view=screen&amp;sys_report_id=" + id + "&amp;element=field2"));
            c.Post(new Dictionary<string, string> { { "textHeading", "Logged on" } }, "imgSave");
            // The new heading must be written into the stored report XML.
            Assert.Contains("heading=\"Logged on\"", (string)Database.Db("SELECT sys_report_content FROM report WHERE sys_report_id=@i", new SqlParameter("@i", id)));
        }

        [Fact]
        public void DashboardIsGroupedBySite()
        {
            // Sets admin's sys_userallowmonitor to '1' before the dashboard is opened; the flag is
            // not reset afterwards.
            Database.Db("UPDATE [user] SET sys_userallowmonitor='1' WHERE sys_username='admin'");
            SiteClient c = SiteClient.Analyst();
            c.Get("Dashboard.aspx");
            // The group-by list must post back on change.
            Assert.Contains("onchange=\"__doPostBack(&#39;ddReqGrpBy&#39;", Regex.Match(c.Html, "<select[^>]*name=\"ddReqGrpBy\"[^>]*>").Value);
            c.PostBack("ddReqGrpBy", "", new Dictionary<string, string> { { "ddReqGrpBy", "site" } });
            // After the postback, the list must still have site selected.
            Assert.Equal("site", c.Fields()["ddReqGrpBy"]);
        }

        [Fact]
        public void DashboardOpensWithProblemsAndChangesOff()
        {
            Database.Db("UPDATE [user] SET sys_userallowmonitor='1' WHERE sys_username='admin'");
            SiteClient c = SiteClient.Analyst();
            c.Get("SysApplication.aspx");
            // The page's values as first loaded, kept so the finally block can restore both
            // settings.
            Dictionary<string, string> old = c.Fields();
            try
            {
                // Both ddProblemChange and ddDashboard are switched off in one save.
                c.Post(new Dictionary<string, string> { { "ddProblemChange", "false" }, { "ddDashboard", "false" } }, "imgSave");
                c.Get("Dashboard.aspx");
                // With these off, the dashboard must still open and hold ddReqClass3.
                Assert.Contains("name=\"ddReqClass3\"", c.Html);
            }
            finally
            {
                c.Get("SysApplication.aspx");
                // The settings page is reloaded first so that the restoring save posts its current
                // state.
                c.Post(new Dictionary<string, string> { { "ddProblemChange", old["ddProblemChange"] }, { "ddDashboard", old["ddDashboard"] } }, "imgSave");
            }
        }
    }
}
