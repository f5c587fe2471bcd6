// The pages the first commit links to and lacks, through the running site.
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;

namespace HelpDesk.Tests
{
    /// <summary>
    /// Each test seeds its own rows through Insert or Database.Scalar, then checks which links a
    /// list page shows or what a form stores, signed in as an analyst or as enduser.
    /// </summary>
    public class LinkedListAndTaskPagesTests
    {
        [Fact]
        public void EndUserListsOwnRequestsByStatus()
        {
            Database.Use();
            // Only one status id is taken for sys_suspend 0 and one for 2. The test treats the
            // first as open and the second as closed.
            string open = Database.Scalar(DataCommon.ConnectionString, "SELECT sys_status_id FROM status WHERE sys_suspend=0").ToString();
            string closed = Database.Scalar(DataCommon.ConnectionString, "SELECT sys_status_id FROM status WHERE sys_suspend=2").ToString();
            // One insert text with three parameters serves all three requests.
            string insert = "INSERT INTO request (sys_requeststatus, sys_requestdate, sys_eusername, sys_problemsummary) VALUES (@status, GETDATE(), @user, @summary)";
            string openId = Insert(insert, "@status", open, "@user", "enduser", "@summary", "printer jams");
            string closedId = Insert(insert, "@status", closed, "@user", "enduser", "@summary", "mail bounced");
            // The request of another end user is open, so only ownership keeps it out of enduser's
            // lists.
            string otherId = Insert(insert, "@status", open, "@user", "someoneelse", "@summary", "not mine");

            SiteClient c = SiteClient.EndUser();
            c.Get("EUserRequest.aspx?status=open");
            Assert.Contains("EReqInfo.aspx?sys_request_id=" + openId + "\"", c.Html);
            // The open filter must hide the closed request and the other user's request. The
            // closed filter, next, must show the reverse.
            Assert.DoesNotContain("EReqInfo.aspx?sys_request_id=" + closedId + "\"", c.Html);
            Assert.DoesNotContain("EReqInfo.aspx?sys_request_id=" + otherId + "\"", c.Html);
            c.Get("EUserRequest.aspx?status=closed");
            Assert.Contains("EReqInfo.aspx?sys_request_id=" + closedId + "\"", c.Html);
            Assert.DoesNotContain("EReqInfo.aspx?sys_request_id=" + openId + "\"", c.Html);
            c.Get("EUserRequest.aspx?status=all");
            // The all filter must show both of enduser's requests.
            Assert.Contains("mail bounced", c.Html);
            Assert.Contains("printer jams", c.Html);
        }

        private static string Insert(string sql, params object[] nameValues)
        {
            Database.Use();
            var ps = new SqlParameter[nameValues.Length / 2];
            for (int i = 0; i < ps.Length; i++) ps[i] = new SqlParameter((string)nameValues[2 * i], nameValues[2 * i + 1]);
            return Database.Scalar(DataCommon.ConnectionString, sql + "; SELECT SCOPE_IDENTITY()", ps).ToString();
        }

        [Fact]
        public void AnalystListsChangesByFilter()
        {
            // Two change statuses are added, one with sys_change_suspend 0 and one with 2. Both
            // changes below are assigned to admin.
            string open = Insert("INSERT INTO changestatus (sys_change_status, sys_change_suspend) VALUES ('Planned', 0)");
            string done = Insert("INSERT INTO changestatus (sys_change_status, sys_change_suspend) VALUES ('Done', 2)");
            string mine = Insert("INSERT INTO change (sys_change_summary, sys_change_status, sys_assignedto, sys_changedate) VALUES ('swap router', @s, 'admin', GETDATE())", "@s", open);
            string closed = Insert("INSERT INTO change (sys_change_summary, sys_change_status, sys_assignedto, sys_changedate) VALUES ('old router', @s, 'admin', GETDATE())", "@s", done);
            SiteClient c = SiteClient.Analyst();
            c.Get("UserChgHome.aspx");
            // The change home must redirect to myassignedopen. There the Planned change and its
            // status name show, but the change in the suspend-2 status does not.
            Assert.EndsWith("UserChange.aspx?filter=myassignedopen", c.Final.PathAndQuery);
            Assert.Contains("ChangeInfo.aspx?sys_change_id=" + mine + "\"", c.Html);
            Assert.Contains("Planned", c.Html);
            Assert.DoesNotContain("ChangeInfo.aspx?sys_change_id=" + closed + "\"", c.Html);
            c.Get("UserChange.aspx?filter=myassignedall");
            // myassignedall must also list the change in the suspend-2 status.
            Assert.Contains("ChangeInfo.aspx?sys_change_id=" + closed + "\"", c.Html);
        }

        [Fact]
        public void AnalystListsOpenTasksOfUserAndProblem()
        {
            string problem = Insert("INSERT INTO problem (sys_problem_status, sys_problemdate, sys_problem_summary) VALUES (1, GETDATE(), 'server unpatched')");
            string other = Insert("INSERT INTO problem (sys_problem_status, sys_problemdate, sys_problem_summary) VALUES (1, GETDATE(), 'fan noise')");
            // Only this task is open and tied to a problem. The other task has status 1 and no
            // problem.
            string mine = Insert("INSERT INTO [action] (sys_username, sys_actionstatus, sys_problem_id, actiondesc, sys_actiondate) VALUES ('admin', 0, @p, 'patch server', GETDATE())", "@p", problem);
            string done = Insert("INSERT INTO [action] (sys_username, sys_actionstatus, actiondesc, sys_actiondate) VALUES ('admin', 1, 'finished', GETDATE())");
            SiteClient c = SiteClient.Analyst();
            // The list is opened with an empty query, so no parent filter applies; the open task
            // must show and the status-1 task must not.
            c.Get("UserTask.aspx?");
            Assert.Contains("TaskInfo.aspx?sys_action_id=" + mine + "\"", c.Html);
            Assert.DoesNotContain("TaskInfo.aspx?sys_action_id=" + done + "\"", c.Html);
            c.Get("UserTask.aspx?sys_problem_id=" + problem);
            Assert.Contains("TaskInfo.aspx?sys_action_id=" + mine + "\"", c.Html);
            c.Get("UserTask.aspx?sys_problem_id=" + other);
            // Filtering by a different problem must leave this task out.
            Assert.DoesNotContain("TaskInfo.aspx?sys_action_id=" + mine + "\"", c.Html);
        }

        [Fact]
        public void AnalystSearchesRequestsAndRefusesAnIdThatIsNoNumber()
        {
            string id = Insert("INSERT INTO request (sys_requestdate, sys_problemsummary) VALUES (GETDATE(), 'keyboard sticky keys')");
            SiteClient c = SiteClient.Analyst();
            c.Get("SrchReq.aspx");
            // sys_field4 is searched for text within the summary: sticky must find the request,
            // and a phrase it does not contain must not.
            c.Post(new Dictionary<string, string> { { "sys_field4", "sticky" } }, "btnSearch");
            Assert.Contains("ReqInfo.aspx?sys_request_id=" + id + "\"", c.Html);
            c.Post(new Dictionary<string, string> { { "sys_field4", "no such words" } }, "btnSearch");
            Assert.DoesNotContain("ReqInfo.aspx?sys_request_id=" + id + "\"", c.Html);
            c.Post(new Dictionary<string, string> { { "sys_field4", "" }, { "sys_field1", "abc" } }, "btnSearch");
            // A letters-only value in sys_field1 must be refused with the message naming
            // sys_request_id.
            Assert.Contains("You must enter a numeric value in the \"sys_request_id\" field.", c.Html);
        }

        [Fact]
        public void AnalystAddsATaskToARequestAndCompletesIt()
        {
            string req = Insert("INSERT INTO request (sys_requestdate, sys_problemsummary) VALUES (GETDATE(), 'new starter laptop')");
            SiteClient c = SiteClient.Analyst();
            // from=req and field=tab3 tell the page where to return. After the save the client
            // must be back on the request with field=tab3.
            c.Get("TaskInfo.aspx?from=req&field=tab3&sys_request_id=" + req);
            c.Post(new Dictionary<string, string> { { "tbxDesc", "image the laptop" } }, "btnSave");
            Assert.Contains("ReqInfo.aspx?sys_request_id=" + req + "&field=tab3", c.Final.PathAndQuery);
            // MAX picks the task just added, as this request was created by the test and has no
            // other tasks.
            string task = Database.Scalar(DataCommon.ConnectionString, "SELECT MAX(sys_action_id) FROM [action] WHERE sys_request_id=@r", new SqlParameter("@r", req)).ToString();
            Assert.Equal("image the laptop", Database.Scalar(DataCommon.ConnectionString, "SELECT actiondesc FROM [action] WHERE sys_action_id=@a", new SqlParameter("@a", task)));
            c.Get("TaskInfo.aspx?sys_action_id=" + task);
            Assert.Contains("image the laptop", c.Html);
            c.Post(null, "btnComplete");
            // Completing the task must store status 1, compared as text.
            Assert.Equal("1", Database.Scalar(DataCommon.ConnectionString, "SELECT sys_actionstatus FROM [action] WHERE sys_action_id=@a", new SqlParameter("@a", task)).ToString());
        }

        [Fact]
        public void TaskIsRefusedWithoutItsRequestOrDescription()
        {
            SiteClient c = SiteClient.Analyst();
            // Three refusals are checked in order: a task with no request, a request id that does
            // not exist, and an empty description for an existing request.
            c.Get("TaskInfo.aspx");
            c.Post(new Dictionary<string, string> { { "tbxDesc", "orphan" } }, "btnSave");
            Assert.Contains("must belong to a", c.Html);
            c.Post(new Dictionary<string, string> { { "tbxReqId", "999999" }, { "tbxDesc", "orphan" } }, "btnSave");
            Assert.Contains("does not exist", c.Html);
            string req = Insert("INSERT INTO request (sys_requestdate) VALUES (GETDATE())");
            c.Post(new Dictionary<string, string> { { "tbxReqId", req }, { "tbxDesc", "" } }, "btnSave");
            Assert.Contains("You must enter a description.", c.Html);
        }

        [Fact]
        public void AnalystListsTheCallbacksOfAChange()
        {
            string change = Insert("INSERT INTO change (sys_change_summary, sys_changedate) VALUES ('move rack', GETDATE())");
            string cb = Insert("INSERT INTO callback (sys_change_id, sys_callback_datetime, sys_callback_note, sys_username) VALUES (@c, GETDATE(), 'ring the vendor', 'admin')", "@c", change);
            SiteClient c = SiteClient.Analyst();
            c.Get("ChangeCallback.aspx?sys_change_id=" + change);
            Assert.Contains("ring the vendor", c.Html);
            // The list must link to the callback by its id.
            Assert.Contains("sys_callback_id=" + cb + "\"", c.Html);
            // The add link carries the change id and an empty sys_username; & appears as &amp;
            // because the link is HTML-encoded.
            Assert.Contains("ChangeCallbackInfo.aspx?sys_change_id=" + change + "&amp;sys_username=\"", c.Html);
        }

        [Fact]
        public void EndUserSearchesOnlyTheirOwnRequests()
        {
            string mine = Insert("INSERT INTO request (sys_requestdate, sys_eusername, sys_problemsummary) VALUES (GETDATE(), 'enduser', 'monitor flickers')");
            string other = Insert("INSERT INTO request (sys_requestdate, sys_eusername, sys_problemsummary) VALUES (GETDATE(), 'someoneelse', 'monitor flickers too')");
            SiteClient c = SiteClient.EndUser();
            c.Get("EUserSrchReq.aspx");
            // Both summaries contain monitor, so leaving out the other request proves the search
            // is limited to the signed-in end user.
            c.Post(new Dictionary<string, string> { { "sys_field2", "monitor" } }, "btnSearch");
            Assert.Contains("EReqInfo.aspx?sys_request_id=" + mine + "\"", c.Html);
            Assert.DoesNotContain("sys_request_id=" + other + "\"", c.Html);
        }

        [Fact]
        public void EndUserSeesAProblemsPublicCommentsAndTakesItsAssignment()
        {
            string problem = Insert("INSERT INTO problem (sys_problem_summary, sys_problemdate) VALUES ('shared drive slow', GETDATE())");
            // Two comments go in on the same problem, one with sys_visible_euser 1 and one with 0.
            // The end-user page must show only the first.
            Insert("INSERT INTO comments (sys_problem_id, sys_commentdate, sys_commentsubject, sys_visible_euser) VALUES (@p, GETDATE(), 'public note', 1)", "@p", problem);
            Insert("INSERT INTO comments (sys_problem_id, sys_commentdate, sys_commentsubject, sys_visible_euser) VALUES (@p, GETDATE(), 'private note', 0)", "@p", problem);
            SiteClient c = SiteClient.EndUser();
            c.Get("EProblemComment.aspx?sys_problem_id=" + problem);
            Assert.Contains("public note", c.Html);
            Assert.DoesNotContain("private note", c.Html);
            Assert.Contains("EProblemCommtInfo.aspx?sys_problem_id=" + problem + "\"", c.Html);

            c.Get("EProblemTake.aspx?option=assign&sys_problem_id=" + problem);
            c.Post(null, "btnTake");
            // Taking the assignment must store enduser as the problem's assignee.
            Assert.Equal("enduser", Database.Scalar(DataCommon.ConnectionString, "SELECT sys_assignedto FROM problem WHERE sys_problem_id=@p", new SqlParameter("@p", problem)));
            c.Get("EProblemTake.aspx?option=assign&sys_problem_id=" + problem);
            c.Post(null, "btnTake");
            // Taking it a second time must be refused, since the problem is already assigned.
            Assert.Contains("assigned already", c.Html);
        }

        [Fact]
        public void EndUserChangesTheStatusOfOwnRequestOnly()
        {
            // The status with sys_suspend 1 is the one the end user moves the request to; the one
            // with 0 is where both requests start.
            string hold = Database.Scalar(DataCommon.ConnectionString, "SELECT sys_status_id FROM status WHERE sys_suspend=1").ToString();
            string open = Database.Scalar(DataCommon.ConnectionString, "SELECT sys_status_id FROM status WHERE sys_suspend=0").ToString();
            string mine = Insert("INSERT INTO request (sys_requestdate, sys_eusername, sys_requeststatus) VALUES (GETDATE(), 'enduser', @s)", "@s", open);
            string other = Insert("INSERT INTO request (sys_requestdate, sys_eusername, sys_requeststatus) VALUES (GETDATE(), 'someoneelse', @s)", "@s", open);
            SiteClient c = SiteClient.EndUser();
            c.Get("EReqChgStatus.aspx?sys_request_id=" + mine);
            c.Post(new Dictionary<string, string> { { "ddStatus", hold } }, "btnSave");
            Assert.Equal(hold, Database.Scalar(DataCommon.ConnectionString, "SELECT sys_requeststatus FROM request WHERE sys_request_id=@r", new SqlParameter("@r", mine)).ToString());
            // After the save the client must be sent on to the request's own page.
            Assert.Contains("EReqInfo.aspx?sys_request_id=" + mine, c.Final.PathAndQuery);
            c.Get("EReqChgStatus.aspx?sys_request_id=" + other);
            // Another user's request must be reported as not existing, not opened for change.
            Assert.Contains("does not exist", c.Html);
        }

        [Fact]
        public void AdministratorAddsATaskToARequestTypesTemplate()
        {
            // Spaces are stripped so the three names can go into URLs and key columns as they are.
            string task = Database.Unique("Cabling").Replace(" ", ""), type = Database.Unique("Network").Replace(" ", ""), change = Database.Unique("Upgrade").Replace(" ", "");
            Insert("INSERT INTO actiontype (sys_actiontype_id) VALUES (@t)", "@t", task);
            SiteClient c = SiteClient.Analyst();
            // An empty sys_action_id opens a new task for the request type's template.
            c.Get("LibReqTypeTaskTemplateTaskInfo.aspx?sys_action_id=&sys_requesttype_id=" + type);
            c.Post(null, "btnSave");
            // Saving without a task type must be refused.
            Assert.Contains("You must select a task type.", c.Html);
            c.Post(new Dictionary<string, string> { { "ddType", task }, { "tbxPriority", "High" } }, "btnSave");
            Assert.Contains("LibReqTypeTaskTemplate.aspx?sys_requesttype_id=" + type, c.Final.PathAndQuery);
            // The saved template row must hold the posted priority under this request type and
            // task type.
            Assert.Equal("High", Database.Scalar(DataCommon.ConnectionString, "SELECT sys_actionpriority FROM requesttypeactions WHERE sys_requesttype_id=@r AND sys_actiontype_id=@t", new SqlParameter("@r", type), new SqlParameter("@t", task)));
            c.Get("LibChgReqTypeTaskTemplateTaskInfo.aspx?sys_change_requesttype_id=" + change);
            c.Post(new Dictionary<string, string> { { "ddType", task } }, "btnSave");
            // The change-request template form writes to the same table, keyed by
            // sys_change_requesttype_id instead.
            Assert.Equal(task, Database.Scalar(DataCommon.ConnectionString, "SELECT sys_actiontype_id FROM requesttypeactions WHERE sys_change_requesttype_id=@c", new SqlParameter("@c", change)));
        }

        [Fact]
        public void LinkedNamesOpenThePagesThatServeThem()
        {
            SiteClient c = SiteClient.Analyst();
            foreach (string page in new[] { "ChangeCommtInfoInLine.aspx?inline=true&sys_comment_id=&sys_change_id=1", "ProblemCommtInfoInLine.aspx?inline=true&sys_comment_id=&sys_problem_id=1" })
            {
                // The pages are fetched with Http directly so a failed status can be reported
                // together with its code. __VIEWSTATE in the body shows a Web Forms page rendered.
                System.Net.Http.HttpResponseMessage r = c.Http.GetAsync(page).Result;
                Assert.True(r.IsSuccessStatusCode, page + ": " + r.StatusCode);
                Assert.Contains("__VIEWSTATE", r.Content.ReadAsStringAsync().Result);
            }
            // End-user pages need a client signed in as the end user, so a second client is used
            // for them.
            SiteClient e = SiteClient.EndUser();
            foreach (string page in new[] { "EReqCommtInfoInLine.aspx?inline=true&sys_comment_id=&sys_request_id=1", "EUserReqInfo.aspx?sys_request_id=1" })
            {
                System.Net.Http.HttpResponseMessage r = e.Http.GetAsync(page).Result;
                Assert.True(r.IsSuccessStatusCode, page + ": " + r.StatusCode);
                Assert.Contains("__VIEWSTATE", r.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
