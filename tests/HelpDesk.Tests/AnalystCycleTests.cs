// The analyst's cycle through the running site, each job from its link: the request page's end user and export,
// a mail converted to a request, a filter chosen and a request taken on the request list, a task added from the
// request's task list, a problem filtered and opened with its task tab, a new problem callback, an inline change comment.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    /// <summary>
    /// End-to-end tests of the analyst's daily work, each reached through the link or control the
    /// page offers rather than a typed address. Rows are seeded straight into the database, and
    /// NewRequest gives each request the lowest status not marked suspend 2. A test then walks
    /// list, detail and save pages with one SiteClient, so cookies and the last page carry from
    /// step to step. Results are read from the page, the final URL or the database. Form layouts
    /// stored for admin are removed in a finally block, so a failing test does not leave other
    /// tests facing a changed form.
    /// </summary>
    public class AnalystCycleTests
    {
        static AnalystCycleTests() { Database.Use(); }

        /// <summary>
        /// Ids come back from SCOPE_IDENTITY as text; this parses them for integer parameters.
        /// </summary>
        private static int Id(string id) { return int.Parse(id); }

        /// <summary>An open request of the (Default) class for enduser, assigned to the analyst given (its id).</summary>
        private static string NewRequest(string summary, string assignedTo)
        {
            // A null analyst is sent as DBNull, leaving the request unassigned; the new id is
            // returned as text.
            return Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_requestclass_id, sys_problemsummary, sys_assignedto, sys_eusername) VALUES ((SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend<>2), GETDATE(), '(Default)', @s, @a, 'enduser'); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@s", summary), new SqlParameter("@a", (object)assignedTo ?? DBNull.Value)).ToString();
        }

        /// <summary>
        /// Runs the job with admin's own layout of the (Default) request form, which adds the end user's forename and
        /// surname and the export link to the class's form.
        /// </summary>
        private static void WithRequestForm(Action job)
        {
            // The same font attributes go on all three added elements.
            const string font = "font-family=\"Verdana\" font-size=\"11\" color=\"#000000\"";
            // Inserts two read-only fields before the closing request tag, joined to euser through
            // sys_eusername to show forename and surname, and an export link.
            string xml = Db("SELECT CAST(sys_requestclass_xmluserform AS NVARCHAR(MAX)) FROM requestclass WHERE sys_requestclass_id='(Default)'").ToString().Replace("</request>",
                "<readonlyfield90 " + font + " width=\"100\" left=\"56\" top=\"280\" displaytable=\"euser\" displaytablelink=\"sys_eusername\" mastertablelink=\"sys_eusername\">sys_forename</readonlyfield90>"
                + "<readonlyfield91 " + font + " width=\"100\" left=\"184\" top=\"280\" displaytable=\"euser\" displaytablelink=\"sys_eusername\" mastertablelink=\"sys_eusername\">sys_surname</readonlyfield91>"
                + "<hyperlink90 " + font + " left=\"600\" top=\"344\" url=\"UtlGetExpFile.aspx?requestxmlexport=true\" target=\"_blank\" image=\"\">Export</hyperlink90></request>");
            // The layout is saved as admin's own form; the finally block deletes it even if the
            // job throws.
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('admin', 'request', '(Default)', @x)", new SqlParameter("@x", xml));
            try { job(); }
            finally { Db("DELETE FROM userform WHERE username='admin' AND formtype='request' AND formname='(Default)'"); }
        }

        [Fact]
        public void RequestPageShowsItsEndUserAndExportsTheRequestOpened()
        {
            // Assigned to admin so it shows on admin's request list, from which it is opened.
            string id = NewRequest(Unique("scanner streaks"), "admin");
            WithRequestForm(() =>
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("UserRequest.aspx?user=admin");
                c.Get(SiteClient.Link(c.Html, "ReqInfo.aspx?sys_request_id=" + id));
                // readonlyfield90 renders as the label lbreadonlyfield90, whose text must be the
                // end user's forename.
                Assert.Matches("id=\"lbreadonlyfield90\"[^>]*>" + Db("SELECT sys_forename FROM euser WHERE sys_eusername='enduser'") + "<", c.Html);
                Assert.Matches("id=\"lbreadonlyfield91\"[^>]*>" + Db("SELECT sys_surname FROM euser WHERE sys_eusername='enduser'") + "<", c.Html);
                // The export is fetched with the raw HttpClient so the file response is kept
                // intact; its name must end with the request id and .xml.
                var r = c.Http.GetAsync(SiteClient.Link(c.Html, "UtlGetExpFile.aspx?requestxmlexport=true")).Result;
                Assert.EndsWith("_" + id + ".xml", r.Content.Headers.ContentDisposition.FileName);
            });
        }

        [Fact]
        public void MailIsConvertedToARequestWithItsText()
        {
            string subject = Unique("Monitor dark"), body = Unique("No picture since the move.");
            // The mail is sent from enduser's own address, so conversion can match the sender to
            // that end user.
            string mailId = Db("INSERT INTO mailin (sys_mail_fromname, sys_mail_fromemail, sys_mail_subject, sys_mail_body, sys_mail_html, sys_mail_date) SELECT 'End User', sys_email, @s, @b, 'false', GETDATE() FROM euser WHERE sys_eusername='enduser'; SELECT SCOPE_IDENTITY()",
                new SqlParameter("@s", subject), new SqlParameter("@b", body)).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("UserEmailPending.aspx");
            c.Get(SiteClient.Link(c.Html, "InMailInfo.aspx?sys_mail_id=" + mailId));
            // Choosing the class posts back with the option's value, a ReqInfo address carrying
            // the mail id.
            c.PostBack("ddReqClass", "", new Dictionary<string, string> { { "ddReqClass", "ReqInfo.aspx?sys_mail_id=" + mailId + "&reqclass=(Default)" } });
            // The new request form must be prefilled with the mail's subject, body and sender's
            // username.
            Assert.Equal(subject, c.Fields()["textsys_field23"]);
            Assert.Equal(body, c.Fields()["textsys_field43"].Trim());
            Assert.Equal("enduser", c.Fields()["textsys_field21"]);
            // Saving also needs a request type, posted in its hidden box.
            c.Post(new Dictionary<string, string> { { "sys_requesttype_idH", "General" } }, "imgbtnsys_button1");
            Assert.Equal(body, Db("SELECT CAST(sys_problemdesc AS NVARCHAR(255)) FROM request WHERE sys_problemsummary=@s", new SqlParameter("@s", subject)).ToString().Trim());
            // Converting the mail removes it from the pending mail.
            Assert.Equal(0, Convert.ToInt32(Db("SELECT COUNT(*) FROM mailin WHERE sys_mail_id=@id", new SqlParameter("@id", Id(mailId)))));
        }

        [Fact]
        public void UnassignedRequestsAreChosenOnTheListAndOneIsTaken()
        {
            string id = NewRequest(Unique("projector hums"), null);
            SiteClient c = SiteClient.Analyst();
            c.Get("UserReqHome.aspx");
            // The list opens with the my-assigned-open filter selected.
            Assert.Contains("value=\"filter=myassignedopen\"", System.Text.RegularExpressions.Regex.Match(c.Html, "<option selected[^>]*>").Value);
            c.PostBack("ddFilter", "", new Dictionary<string, string> { { "ddFilter", "filter=unassigned" } });
            // Choosing a filter posts back and lands on UserRequest.aspx with that filter in the
            // query.
            Assert.EndsWith("UserRequest.aspx?filter=unassigned", c.Final.PathAndQuery);
            c.Get(SiteClient.Link(c.Html, "ReqTake.aspx?sys_request_id=" + id));
            c.Post(null, "imgTake");
            // Taking the request assigns it to the signed-in analyst, stored as Admin.
            Assert.Equal("Admin", Db("SELECT sys_assignedto FROM request WHERE sys_request_id=@id", new SqlParameter("@id", Id(id))));
        }

        [Fact]
        public void TaskIsAddedFromTheRequestsTaskList()
        {
            string id = NewRequest(Unique("badge reader"), "admin"), desc = Unique("replace the reader");
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqInfo.aspx?sys_request_id=" + id);
            // The request form's third button leads to its task list, where the new-task link is
            // found.
            c.Post(null, "imgbtnsys_button3");
            c.Get(SiteClient.Link(c.Html, "TaskInfo.aspx?from=req"));
            c.Post(new Dictionary<string, string> { { "tbxDesc", desc } }, "btnSave");
            // The saved task is attached to the request it was added from.
            Assert.Equal(desc, Db("SELECT actiondesc FROM action WHERE sys_request_id=@id", new SqlParameter("@id", Id(id))));
        }

        [Fact]
        public void ProblemIsChosenOnTheListAndOpensWithItsTaskTab()
        {
            string summary = Unique("pump leaks"), task = Unique("seal the pump");
            // Status 1 and no assignee, so the problem is missing from the default list but
            // present under the unassigned filter.
            string id = Db("INSERT INTO problem (sys_problem_summary, sys_problem_status, sys_problemdate) VALUES (@s, 1, GETDATE()); SELECT SCOPE_IDENTITY()", new SqlParameter("@s", summary)).ToString();
            // An open task by admin, which the opened problem is expected to count and show as
            // Scheduled.
            Db("INSERT INTO action (sys_problem_id, sys_actionstatus, sys_username, actiondesc, sys_actiondate) VALUES (@id, 0, 'admin', @d, GETDATE())", new SqlParameter("@id", Id(id)), new SqlParameter("@d", task));
            string xml = Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='problem'").ToString();
            // A copy of the problem profile with sys_button3 moved onto a tab at order 0, so its
            // task list opens as the Tasks tab.
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('admin', 'problem', NULL, @x)", new SqlParameter("@x", xml.Replace("<sys_button3 ", "<sys_button3 ontab=\"true\" ontaborder=\"0\" ")));
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("AnalystMenu.aspx");
                c.Get("UserProblemHome.aspx");
                Assert.DoesNotContain(summary, c.Html);
                c.PostBack("ddFilter", "", new Dictionary<string, string> { { "ddFilter", "unassigned" } });
                c.Get(SiteClient.Link(c.Html, "ProblemInfo.aspx?sys_problem_id=" + id));
                Assert.Contains("Tasks (1)", c.Html);
                Assert.Contains("Scheduled", c.Html);
            }
            finally { Db("DELETE FROM userform WHERE username='admin' AND formtype='problem'"); }
        }

        [Fact]
        public void NewProblemCallbackIsAddedFromTheProblemsCallbacks()
        {
            string id = Db("INSERT INTO problem (sys_problem_summary, sys_problem_status, sys_problemdate) VALUES ('callback me', 1, GETDATE()); SELECT SCOPE_IDENTITY()").ToString();
            string note = Unique("ring the vendor");
            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemCallback.aspx?sys_problem_id=" + id);
            c.Get(SiteClient.Link(c.Html, "ProblemCallbackInfo.aspx?sys_problem_id=" + id));
            // The analyst is sent both in the visible box and in the hidden sys_usernameH box.
            c.Post(new Dictionary<string, string> { { "textNote", note }, { "textUser", "admin" }, { "sys_usernameH", "admin" } }, "imgSave");
            // Saving returns to the problem's callback list, which must now show the note.
            Assert.EndsWith("ProblemCallback.aspx?sys_problem_id=" + id, c.Final.PathAndQuery);
            Assert.Contains(note, c.Html);
        }

        [Fact]
        public void InlineChangeCommentIsSaved()
        {
            string id = Db("INSERT INTO change (sys_change_summary) VALUES ('commented inline'); SELECT SCOPE_IDENTITY()").ToString();
            string subject = Unique("Inline note");
            SiteClient c = SiteClient.Analyst();
            // The change page is opened before its inline comment list, and the inline comment's
            // save returns to it.
            c.Get("ChangeInfo.aspx?sys_change_id=" + id);
            c.Get("ChangeComment.aspx?inline=true&sys_change_id=" + id);
            c.Get(SiteClient.Link(c.Html, "ChangeCommtInfoInLine.aspx"));
            c.Post(new Dictionary<string, string> { { "textSubject", subject }, { "htmlComment", "inline body" } }, "imgSave");
            Assert.EndsWith("ChangeInfo.aspx?sys_change_id=" + id, c.Final.PathAndQuery);
            // The comment is stored against the change under the subject given.
            Assert.Equal("inline body", Db("SELECT sys_comment FROM comments WHERE sys_change_id=@id AND sys_commentsubject=@s", new SqlParameter("@id", Id(id)), new SqlParameter("@s", subject)));
        }
    }
}
