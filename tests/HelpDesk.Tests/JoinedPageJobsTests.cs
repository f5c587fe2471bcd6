// Jobs that were not joined, each through its page: a problem's and a change's task added from their task
// list, a request's callback added from its callback list, the request's Links page going back to the request,
// the chosen approver removed from a change type's approval template, and a department added under a company.
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    /// <summary>
    /// Each test adds its parent rows directly, then reaches the page under test by following links
    /// or posting forms as an analyst.
    /// </summary>
    public class JoinedPageJobsTests
    {
        /// <summary>
        /// A static constructor runs once before this class is first used, so Use is called before
        /// any test query.
        /// </summary>
        static JoinedPageJobsTests() { Use(); }

        /// <summary>
        /// Adds a request owned by enduser with the lowest status id whose sys_suspend is not 2. It
        /// returns the new request id as a string, read through SCOPE_IDENTITY in the same SQL
        /// text.
        /// </summary>
        private static string NewRequest()
        {
            return Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_requestclass_id, sys_problemsummary, sys_eusername) VALUES ((SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend<>2), GETDATE(), '(Default)', @s, 'enduser'); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@s", Unique("Screen dark"))).ToString();
        }

        [Fact]
        public void ProblemAndChangeTasksAreAddedFromTheirTaskLists()
        {
            string problem = Db("INSERT INTO problem (sys_problem_status, sys_problemdate, sys_problem_summary) VALUES (1, GETDATE(), 'disk fills'); SELECT SCOPE_IDENTITY()").ToString();
            string change = Db("INSERT INTO change (sys_change_summary, sys_change_status, sys_changedate) VALUES ('add disk', 1, GETDATE()); SELECT SCOPE_IDENTITY()").ToString();
            SiteClient c = SiteClient.Analyst();
            // The same task-adding path runs once for a problem and once for a change. Each pair
            // holds the query key and the id. The key serves both as URL parameter and as column
            // name in the count query; only the id is bound as a parameter.
            foreach (string[] record in new[] { new[] { "sys_problem_id", problem }, new[] { "sys_change_id", change } })
            {
                c.Get("UserTask.aspx?" + record[0] + "=" + record[1]);
                // The new-task page is reached through the list's own link whose href starts with
                // TaskInfo.aspx?from=, not through a typed URL.
                c.Get(SiteClient.Link(c.Html, "TaskInfo.aspx?from="));
                c.Post(SiteClient.Values("tbxDesc", "order a disk"), "btnSave");
                // Exactly one task must exist for each parent, which holds because both parents
                // were created by this test.
                Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM [action] WHERE " + record[0] + "=@id", new SqlParameter("@id", int.Parse(record[1])))));
            }
        }

        [Fact]
        public void RequestCallbackIsAddedFromItsCallbackList()
        {
            string id = NewRequest(), note = Unique("Ring back");
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqCallback.aspx?sys_request_id=" + id);
            // The add link must carry this request's id.
            c.Get(SiteClient.Link(c.Html, "ReqCallbackInfo.aspx?sys_request_id=" + id));
            c.Post(SiteClient.Values("textNote", note), "imgSave");
            Assert.Contains(note, c.Html);
            // After the save, the note must show on the returned page, and exactly one callback
            // row must belong to the request.
            Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM [callback] WHERE sys_request_id=@id", new SqlParameter("@id", int.Parse(id)))));
        }

        [Fact]
        public void RequestLinksPageGoesBackToTheRequest()
        {
            string id = NewRequest();
            SiteClient c = SiteClient.Analyst();
            c.Get("UserTask.aspx");
            c.Get("ReqInfo.aspx?sys_request_id=" + id);
            // Posting imgbtnsys_button14 from the request page leads to the Links page. The test
            // pulls the hlBack anchor's tag from its HTML and reads its href.
            c.Post(null, "imgbtnsys_button14");
            Assert.Equal("ReqInfo.aspx?sys_request_id=" + id, SiteClient.Attr(Regex.Match(c.Html, "<a[^>]*id=\"hlBack\"[^>]*>").Value, "href"));
        }

        [Fact]
        public void ChosenApproverIsRemovedFromTheChangeTypesTemplate()
        {
            string type = Unique("Std");
            // Two template rows go in for the same change type, admin first and tech2 second.
            Db("INSERT INTO changeapprovaltemplate (sys_changetype, sys_username, sys_approval_state) VALUES (@t, 'admin', '0'); INSERT INTO changeapprovaltemplate (sys_changetype, sys_username, sys_approval_state) VALUES (@t, 'tech2', '0')",
                new SqlParameter("@t", type));
            // The second insert gets the larger identity, so MAX picks tech2's row as the approver
            // to remove.
            string second = Db("SELECT MAX(sys_changeapproval_id) FROM changeapprovaltemplate WHERE sys_changetype=@t", new SqlParameter("@t", type)).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("LibChgTypeCabTemplate.aspx?sys_changetype=" + Uri.EscapeDataString(type));
            c.Post(SiteClient.Values("ddApprover", second), "btnDel");
            // Once tech2's row is deleted, the only row left for the type must be admin's.
            Assert.Equal("admin", Db("SELECT sys_username FROM changeapprovaltemplate WHERE sys_changetype=@t", new SqlParameter("@t", type)));
        }

        [Fact]
        public void DepartmentIsAddedUnderACompany()
        {
            string company = Unique("Co").Replace(" ", ""), name = Unique("Sales").Replace(" ", "");
            Db("INSERT INTO company (sys_company_id) VALUES (@c)", new SqlParameter("@c", company));
            // Set returns the value it replaced, and the finally block writes that value back. The
            // company setting is therefore restored even when the save fails.
            string level = PageMarkupTests.Set("SysApplication.aspx", "ddCompany", "true");
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("UGDeptInfo.aspx");
                // The save button's name is read from the page: group 1 is the name of the first
                // image input whose markup ends an attribute with "Save". The company goes in
                // through the hidden sys_company_idH field.
                c.Post(SiteClient.Values("textsys_field1", name, "sys_company_idH", company), Regex.Match(c.Html, "<input type=\"image\" name=\"([^\"]*)\"[^>]*=\"Save\"").Groups[1].Value);
                // The department must be stored in eclient under the key company/name, for example
                // Co/Sales with no spaces.
                Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM eclient WHERE sys_eclient_id=@d", new SqlParameter("@d", company + "/" + name))));
            }
            finally
            {
                PageMarkupTests.Set("SysApplication.aspx", "ddCompany", level);
            }
        }
    }
}
