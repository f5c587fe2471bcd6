// The rows a fresh install starts with (db/seed.sql), through the running site: a setting ticked on a
// settings page is stored, the pages that load a shipped layout or library open, a comment on a closed
// request leaves its status, and the problem list applies its filter.
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class SeedRowsTests
    {
        /// <summary>
        /// The static constructor runs Database.Use once, before the first test of this class runs.
        /// </summary>
        static SeedRowsTests() { Database.Use(); }

        [Fact]
        public void EmailSettingTickIsStored()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("LibEmailBodyRPC.aspx");
            // Finds the tick box by the end of its name, after the `$` that ASP.NET puts between a
            // control's container and its id. If no such box exists, the group is empty and the
            // post below sets a field with an empty name.
            string box = Regex.Match(c.Html, "name=\"([^\"]*\\$appemailescflag)\"").Groups[1].Value;
            // Sent as multipart: this page's view state is longer than Mono's form encoder takes.
            var fields = c.Fields();
            // Naming the box as __EVENTTARGET makes the post count as that box's own postback.
            // "on" is the value a browser sends for a ticked box.
            fields["__EVENTTARGET"] = box;
            fields[box] = "on";
            var form = new MultipartFormDataContent();
            // Every field goes in as its own string part, keyed by the field name, so the view
            // state travels unchanged.
            foreach (var kv in fields) form.Add(new StringContent(kv.Value), kv.Key);
            // The post goes to c.Final, the address where the last Get ended.
            // EnsureSuccessStatusCode throws on any status outside 2xx, which fails the test
            // before the database is read.
            c.Http.PostAsync(c.Final, form).Result.EnsureSuccessStatusCode();
            // A ticked box is stored as the text "true" in the setting row named after the box.
            Assert.Equal("true", Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appemailescflag'"));
        }

        [Fact]
        public void ShippedLayoutsAndQuickActionLibraryOpen()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("AnalystMenu.aspx");
            // Each page is paired with a text that only appears when the shipped layout or library
            // row behind it loads.
            var pages = new Dictionary<string, string> {
                { "FormDesignerQuk.aspx?quickinfo=site", "sys_siteid" },
                { "FormDesignerResultSet.aspx?global=true&resultset=asset", "Serial Number" },
                { "FormDesignerSrch.aspx?searchform=problem", "sys_problem_summary" },
                { "FormDesignerSrch.aspx?searchform=action", "actiondesc" },
                { "FormDesignerSrch.aspx?searchform=survey", "sys_survey_id" },
                { "QAItems.aspx", "New Problem" } };
            foreach (var page in pages)
                Assert.Contains(page.Value, c.Get(page.Key));
        }

        [Fact]
        public void CommentOnClosedRequestKeepsItsStatus()
        {
            // The lowest status id with sys_suspend=2 gives the request the same status as the
            // test's closed one. SCOPE_IDENTITY returns the new request's id, and ToString turns
            // it into text for the addresses below.
            string req = Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_problemsummary, sys_eusername) VALUES ((SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend=2), GETDATE(), 'Closed one', 'enduser'); SELECT SCOPE_IDENTITY()").ToString();
            // The status is read back as stored, so the final check compares against whatever the
            // subquery gave, even a null.
            object closed = Db("SELECT sys_requeststatus FROM request WHERE sys_request_id=" + req);
            SiteClient c = SiteClient.EndUser();
            c.Get("EReqCommtInfo.aspx?from=req&field=tab1&sys_request_id=" + req);
            c.Post(new Dictionary<string, string> { { "textSubject", Unique("Again ") }, { "htmlComment", "Thanks" } }, "imgSave");
            // Both values are compared as text, so the check holds when the database returns the
            // same id as a different numeric type.
            Assert.Equal(closed.ToString(), Db("SELECT sys_requeststatus FROM request WHERE sys_request_id=" + req).ToString());
        }

        [Fact]
        public void ProblemListAppliesItsFilter()
        {
            string summary = Unique("Unowned ");
            // The problem gets a status whose sys_problem_suspend is not 2 and no owner, so it
            // should count as open and unassigned.
            Db("INSERT INTO problem (sys_problem_summary, sys_problem_status, sys_problemdate) VALUES (@s, (SELECT MIN(sys_problem_status_id) FROM problemstatus WHERE sys_problem_suspend<>2), GETDATE())",
                new SqlParameter("@s", summary));
            SiteClient c = SiteClient.Analyst();
            c.Get("AnalystMenu.aspx");
            Assert.Contains(summary, c.Get("UserProblem.aspx?filter=unassigned"));
            // The problem is assigned to nobody, so the list of the analyst's own open problems
            // must leave it out.
            Assert.DoesNotContain(summary, c.Get("UserProblem.aspx?filter=myassignedopen"));
        }
    }
}
