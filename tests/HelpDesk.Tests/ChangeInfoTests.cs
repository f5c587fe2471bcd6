// The buttons of the change pages through the running site: the analyst's change page (ChangeInfo.aspx)
// and the end user's (EChangeInfo.aspx) save the change and lead to this change's pages.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class ChangeInfoTests
    {
        static ChangeInfoTests() { Database.Use(); }

        /// <summary>An open change assigned to admin and requested by enduser (its id).</summary>
        private static string NewChange(string summary)
        {
            // SCOPE_IDENTITY in the same batch returns the id of the new change, which the tests
            // use in every URL.
            return Db("INSERT INTO change (sys_change_summary, sys_change_status, sys_changedate, sys_assignedto, sys_eusername) VALUES (@s, 1, GETDATE(), 'admin', 'enduser'); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@s", summary)).ToString();
        }

        /// <summary>Admin's own layout of the change form, with these of its buttons placed on its tab in this order.</summary>
        private static void FormWithTabs(params int[] numbers)
        {
            // Starts from the change form's default profile XML.
            string xml = Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='change'").ToString();
            // Each listed button's start tag gains ontab="true" and an ontaborder equal to its
            // place in the list. For example, FormWithTabs(3, 5) gives sys_button3 order 0 and
            // sys_button5 order 1. The space after the number keeps sys_button1 from matching
            // sys_button12.
            for (int i = 0; i < numbers.Length; i++)
                xml = xml.Replace("<sys_button" + numbers[i] + " ", "<sys_button" + numbers[i] + " ontab=\"true\" ontaborder=\"" + i + "\" ");
            // The layout is saved as admin's own change form with an empty form name. The test
            // that uses it deletes it in its finally block.
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('admin', 'change', '', @x)", new SqlParameter("@x", xml));
        }

        /// <summary>Opens the page, presses the button and returns where it led.</summary>
        private static string Press(SiteClient c, string page, int button)
        {
            // The page is opened first so the post carries that page's fields. null posts them
            // unchanged.
            c.Get(page);
            c.Post(null, "imgbtnsys_button" + button);
            // Final is the address reached after any redirects.
            return c.Final.PathAndQuery;
        }

        [Fact]
        public void ButtonsSaveAndLeadToTheChangesPages()
        {
            string id = NewChange(Unique("move server")), changed = Unique("move both servers");
            // A task of the change, so the task list that button3 leads to has a row to show.
            Db("INSERT INTO action (sys_change_id, sys_actionstatus, sys_username, actiondesc, sys_actiondate) VALUES (@id, 0, 'admin', @d, GETDATE())",
                new SqlParameter("@id", int.Parse(id)), new SqlParameter("@d", changed + " task"));
            SiteClient c = SiteClient.Analyst();
            c.Get("UserChange.aspx?user=admin");
            // The change page is reached through its link in admin's list, the same way the site
            // leads to it.
            string page = SiteClient.Link(c.Html, "ChangeInfo.aspx?sys_change_id=" + id);
            c.Get(page);
            // Button3 saves the new summary, then leads to the change's task list.
            c.Post(new Dictionary<string, string> { { "textsys_field1", changed } }, "imgbtnsys_button3");
            Assert.EndsWith("UserTask.aspx?sys_change_id=" + id, c.Final.PathAndQuery);
            Assert.Contains(changed + " task", c.Html);
            Assert.Equal(changed, Db("SELECT sys_change_summary FROM change WHERE sys_change_id=@id", new SqlParameter("@id", int.Parse(id))));

            // Press reopens the page each time, so every button starts from a fresh form.
            Assert.EndsWith("ChangeHistory.aspx?sys_change_id=" + id, Press(c, page, 5));
            Assert.EndsWith("ChangeAttach.aspx?sys_change_id=" + id, Press(c, page, 6));
            Assert.EndsWith("ChangeComment.aspx?sys_change_id=" + id, Press(c, page, 7));
            Assert.EndsWith("ChangeCallback.aspx?sys_change_id=" + id, Press(c, page, 12));
            Assert.EndsWith("ChangeCost.aspx?sys_change_id=" + id, Press(c, page, 13));
            Assert.EndsWith("ChangeLink.aspx?sys_change_id=" + id, Press(c, page, 14));
            Assert.EndsWith("ChangeApproval.aspx?sys_change_id=" + id, Press(c, page, 15));
        }

        [Fact]
        public void ButtonsOnTabsListTheChangesRowsAndChangeThem()
        {
            string id = NewChange(Unique("replace switch")), task = Unique("order switch"), subject = Unique("switch ordered"),
                note = Unique("call vendor"), cost = Unique("switch price");
            // The same five parameters are passed to every statement, and each statement uses only
            // the ones it names.
            foreach (string sql in new[] {
                "INSERT INTO action (sys_change_id, sys_actionstatus, sys_username, actiondesc, sys_actiondate) VALUES (@id, 0, 'admin', @task, GETDATE())",
                "INSERT INTO comments (sys_change_id, sys_commentdate, sys_commentsubject, sys_comment, sys_comment_user, sys_visible_euser) VALUES (@id, GETDATE(), @subject, @subject, 'admin', 1)",
                "INSERT INTO callback (sys_change_id, sys_callback_datetime, sys_callback_note, sys_username, sys_enablereminder) VALUES (@id, GETDATE(), @note, 'admin', 0)",
                "INSERT INTO costsummary (sys_change_id, sys_cost_date, sys_cost_description, sys_cost_value) VALUES (@id, GETDATE(), @cost, 12.5)",
                "INSERT INTO auditchange (sys_change_id, sys_timestamp, sys_user, sys_changedfield, sys_changedfrom, sys_changedto) VALUES (@id, GETDATE(), 'admin', 'sys_change_summary', 'switch', @note)" })
                Db(sql, new SqlParameter("@id", int.Parse(id)), new SqlParameter("@task", task), new SqlParameter("@subject", subject),
                    new SqlParameter("@note", note), new SqlParameter("@cost", cost));
            // The newest task and callback ids are taken as the ones just inserted, for the links
            // checked below.
            string action = Db("SELECT MAX(sys_action_id) FROM action").ToString(), callback = Db("SELECT MAX(sys_callback_id) FROM callback").ToString();
            // The attachment is a file in this change's folder under web/Data/ChangeAttach, which
            // the attachment tab lists.
            string folder = System.IO.Path.Combine(Database.Root, "web", "Data", "ChangeAttach", id);
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "plan.txt"), "plan");
            // Puts every button with a list on the tab, so their rows show inline on the change
            // page.
            FormWithTabs(3, 5, 6, 7, 12, 13, 14, 15);
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("UserChange.aspx?user=admin");
                c.Get(SiteClient.Link(c.Html, "ChangeInfo.aspx?sys_change_id=" + id));
                // The rows' texts, the counts on the tab headings and the link that each row
                // carries must all appear on the page.
                foreach (string text in new[] { task, subject, note, cost, "Tasks (1)", "History (1)", "Comments (1)", "Costs (1)",
                    "TaskInfo.aspx?from=change&sys_action_id=" + action + "&field=sys_button3&sys_change_id=" + id,
                    "ChangeCommtInfo.aspx?from=change&field=sys_button7&inline=&sys_comment_id=",
                    "ChangeCallbackInfo.aspx?sys_callback_id=" + callback + "&field=sys_button12&sys_change_id=" + id,
                    "GetAttachment.aspx?fn=plan.txt&field=sys_button6&sys_change_id=" + id })
                    Assert.Contains(text, c.Html);
                // The attachment tab's delete removes the file; the tab's add button saves and opens a new task of this change.
                c.PostBack("dialogDelConfirm$btnDel", "", new Dictionary<string, string> { { "textItemH", "attach" }, { "textIdH", "plan.txt" } });
                Assert.False(System.IO.File.Exists(System.IO.Path.Combine(folder, "plan.txt")));
                Assert.DoesNotContain("data-file='plan.txt'", c.Html);
                // The tab's add button leads to TaskInfo with field=sys_button3. Saving there
                // returns to the change page with that tab selected.
                c.Post(null, "tabMain$btnAddtask");
                Assert.EndsWith("TaskInfo.aspx?from=change&field=sys_button3&sys_change_id=" + id, c.Final.PathAndQuery);
                string added = Unique("test switch");
                c.Post(new Dictionary<string, string> { { "tbxDesc", added } }, "btnSave");
                Assert.EndsWith("ChangeInfo.aspx?sys_change_id=" + id + "&field=sys_button3", c.Final.PathAndQuery);
                Assert.Contains(added, c.Html);
                // Two tasks now: the one seeded above and the one just added.
                Assert.Contains("Tasks (2)", c.Html);
                // Without an id, the page shows no change, so its task count is zero.
                c.Get("ChangeInfo.aspx");
                Assert.Contains("Tasks (0)", c.Html);
            }
            finally
            {
                // Removing admin's layout brings back the default change form for other tests.
                Db("DELETE FROM userform WHERE username='admin' AND formtype='change'");
                // The recursive delete also removes any file still left in the folder.
                System.IO.Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void EndUsersButtonsLeadToThePagesOpenToEndUsers()
        {
            string id = NewChange(Unique("new printer"));
            SiteClient admin = SiteClient.Analyst();
            admin.Get("SysSecurity.aspx");
            // Sets the security option that lets end users view changes, before the end user opens
            // their change list.
            admin.Post(new Dictionary<string, string> { { "ddEUserAllowViewChange", "true" } }, "imgSave");
            SiteClient c = SiteClient.EndUser();
            c.Get("EUserChange.aspx");
            string page = SiteClient.Link(c.Html, "EChangeInfo.aspx?sys_change_id=" + id);
            // On the end user's page, button2 leads to the page that changes the status.
            Assert.EndsWith("EChangeChgStatus.aspx?sys_change_id=" + id, Press(c, page, 2));
            Assert.EndsWith("ChangeHistory.aspx?sys_change_id=" + id, Press(c, page, 5));
            Assert.Contains("History for Change Id " + id, c.Html);
            Assert.EndsWith("ChangeAttach.aspx?sys_change_id=" + id, Press(c, page, 6));
            // The comment list of the end user, not the analysts' (which sends end users to sign in).
            Assert.EndsWith("EChgComment.aspx?sys_change_id=" + id, Press(c, page, 7));
        }
    }
}
