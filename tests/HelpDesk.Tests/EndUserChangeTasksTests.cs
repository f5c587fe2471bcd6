// The end user's change page and a new end user through the running site: a comment added from the change's
// comments tab, the change's Tasks button, the status page refusing a close that the close check refuses, and a
// new end user with a site stored with companies off.
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class EndUserChangeTasksTests
    {
        /// <summary>
        /// The static constructor calls Use() once, before the first test of the class.
        /// </summary>
        static EndUserChangeTasksTests() { Use(); }

        /// <summary>An open change of the end user "enduser" (its id).</summary>
        private static string NewChange()
        {
            // SCOPE_IDENTITY() in the same batch returns the id of this insert. The change starts
            // in status 1, which the close check below expects to keep.
            return Db("INSERT INTO change (sys_change_summary, sys_change_status, sys_changedate, sys_eusername) VALUES (@s, 1, GETDATE(), 'enduser'); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@s", Unique("swap switch"))).ToString();
        }

        /// <summary>Runs the job in the end user's own layout of the change form: the shipped one with this text replaced.</summary>
        private static void InOwnLayout(string from, string to, Action job)
        {
            // If the given text is not found, Replace leaves the shipped form unchanged and the
            // job runs on that form.
            string form = Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='change'").ToString().Replace(from, to);
            // An empty formname row for the user "enduser" and the type "change" serves as that
            // user's own layout of the change form.
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('enduser', 'change', '', @x)", new SqlParameter("@x", form));
            // The layout is deleted in finally, so it never outlasts the job, even when the job
            // throws.
            try { job(); }
            finally { Db("DELETE FROM userform WHERE username='enduser' AND formtype='change'"); }
        }

        [Fact]
        public void CommentIsAddedFromTheChangesCommentsTab()
        {
            string id = NewChange(), subject = Unique("after six");
            // Marks sys_button7 to appear on a tab in position 0 of the layout.
            InOwnLayout("<sys_button7 ", "<sys_button7 ontab=\"true\" ontaborder=\"0\" ", () =>
            {
                SiteClient c = SiteClient.EndUser();
                c.Get("EChangeInfo.aspx?sys_change_id=" + id);
                // The add button on the tab redirects to the comment page. The query carries
                // from=change and field=sys_button7, so the save can come back to the same tab.
                c.Post(null, "tabMain$btnAddCommnt");
                Assert.EndsWith("EChgCommtInfo.aspx?from=change&field=sys_button7&sys_change_id=" + id, c.Final.PathAndQuery);
                c.Post(SiteClient.Values("textSubject", subject), "imgSave");
                // After the save the change page is reopened with field=sys_button7, and the new
                // subject must be listed.
                Assert.EndsWith("EChangeInfo.aspx?field=sys_button7&sys_change_id=" + id, c.Final.PathAndQuery);
                Assert.Contains(subject, c.Html);
            });
        }

        [Fact]
        public void ChangesTasksButtonListsItsTasks()
        {
            string id = NewChange();
            // A task on the change, assigned to admin with status 0. Its id is kept for the link
            // checks below.
            string task = Db("INSERT INTO action (sys_change_id, sys_actionstatus, sys_username, actiondesc, sys_actiondate) VALUES (@id, 0, 'admin', 'order cable', GETDATE()); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@id", int.Parse(id))).ToString();
            // Turns on the end users' view and add change settings. The former values are kept so
            // finally restores them.
            var security = EndUserTests.Set("SysSecurity.aspx", EndUserTests.On("ddEUserAllowViewChange", "ddEUserAddChange"));
            try
            {
                SiteClient c = SiteClient.EndUser();
                c.Get("EUserChange.aspx");
                c.Get(SiteClient.Link(c.Html, "EChangeInfo.aspx?sys_change_id=" + id));
                c.Post(null, "imgbtnsys_button3");
                Assert.EndsWith("EUserTask.aspx?sys_change_id=" + id, c.Final.PathAndQuery);
                // The trailing & keeps id 12 from matching a link to task 123.
                Assert.Contains("sys_action_id=" + task + "&", c.Html);
                // A header click sorts the list by that column and keeps the change's tasks.
                Match sort = Regex.Match(c.Html, "__doPostBack\\((?:'|&#39;)([^'&]+)(?:'|&#39;),(?:'|&#39;)(sort:[^'&]+)(?:'|&#39;)\\)");
                Assert.True(sort.Success);
                c.PostBack(sort.Groups[1].Value, sort.Groups[2].Value);
                Assert.Contains("sys_action_id=" + task + "&", c.Html);
                c.Get(SiteClient.Link(c.Html, "TaskInfo.aspx?sys_action_id=" + task));
                Assert.Contains("order cable", c.Html);
                // The end user's task page shows the task without a save button.
                Assert.DoesNotContain("btnSave", c.Html);
            }
            finally
            {
                EndUserTests.Set("SysSecurity.aspx", security);
            }
        }

        [Fact]
        public void StatusPageKeepsOpenAChangeItsCloseCheckRefuses()
        {
            string id = NewChange();
            // Sets closereq to true on the sys_assignedto field. NewChange leaves that field
            // empty, so closing has to be refused.
            InOwnLayout("closereq=\"false\" IgnoreBRNew=\"false\" IgnoreBRUpd=\"false\">sys_assignedto<", "closereq=\"true\" IgnoreBRNew=\"false\" IgnoreBRUpd=\"false\">sys_assignedto<", () =>
            {
                SiteClient c = SiteClient.EndUser();
                c.Get("EChangeChgStatus.aspx?sys_change_id=" + id);
                // Posts the lowest status id whose sys_change_suspend is 2, the status this test
                // treats as closing.
                c.Post(SiteClient.Values("ddStatus", Db("SELECT MIN(sys_change_status_id) FROM changestatus WHERE sys_change_suspend=2").ToString()), "imgSaveStatus");
                // The refusal shows the close-check message, and the stored status must stay 1.
                Assert.Contains("before you close this Change.", c.Html);
                Assert.Equal("1", Db("SELECT sys_change_status FROM change WHERE sys_change_id=@id", new SqlParameter("@id", int.Parse(id))).ToString());
            });
        }

        [Fact]
        public void NewEndUserWithASiteIsStoredWithCompaniesOff()
        {
            // The unique name has its spaces removed so that it can serve as a username.
            string name = Unique("eu").Replace(" ", "");
            SiteClient c = SiteClient.Analyst();
            c.Get("EUserInfoUser.aspx");
            // The save button's name is read from the page, so the post works whatever the button
            // is called.
            string save = Regex.Match(c.Html, "<input type=\"image\" name=\"([^\"]+)\"[^>]*title=\"Save\"").Groups[1].Value;
            // Posts the site both as the visible field textsys_field5 and as the hidden
            // sys_siteidH.
            c.Post(SiteClient.Values("textsys_field1", name, "textsys_field5", "Main", "sys_siteidH", "Main"), save);
            // Db returns an object, and Assert.Equal compares it with Equals, so the stored site
            // must be the string "Main".
            Assert.Equal("Main", Db("SELECT sys_siteid FROM euser WHERE sys_eusername=@n", new SqlParameter("@n", name)));
        }
    }
}
