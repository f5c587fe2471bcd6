// The hierarchical grid's comment lists and the calendar through the running site (HELPDESK_URL): a
// comment row put into the database shows on its list page, linked to its info page; the calendar
// opens from its menu link and shows a scheduled task and a callback.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    /// <summary>
    /// Every test tags its rows with Tag, so its text can be told apart in pages shared with other
    /// rows.
    /// </summary>
    public class GridTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so Use runs before every test in this class.
        /// </summary>
        public GridTests() { Database.Use(); }

        /// <summary>
        /// Tag is static, so all tests in one run share the same six hex characters.
        /// </summary>
        static readonly string Tag = Guid.NewGuid().ToString("N").Substring(0, 6);

        static object Sql(string sql, params object[] nameValues)
        {
            var ps = new List<SqlParameter>();
            for (int i = 0; i + 1 < nameValues.Length; i += 2) ps.Add(new SqlParameter((string)nameValues[i], nameValues[i + 1]));
            return Database.Scalar(DataCommon.ConnectionString, sql, ps.ToArray());
        }

        /// <summary>
        /// A visible value of 1 makes the comment visible to the end user, and 0 keeps it internal.
        /// The change id is parsed to int before use.
        /// </summary>
        static string NewComment(string change, string subject, int visible)
        {
            return Sql("INSERT INTO comments (sys_change_id, sys_commentdate, sys_commentsubject, sys_comment, sys_comment_user, sys_visible_euser) VALUES (@c, GETDATE(), @s, 'Router swapped', 'admin', @v); SELECT SCOPE_IDENTITY()",
                "@c", int.Parse(change), "@s", subject, "@v", visible).ToString();
        }

        [Fact]
        public void ChangeCommentRowsShowForTheAnalystAndPublicOnesForTheEndUser()
        {
            string chg = Sql("INSERT INTO change (sys_change_summary, sys_eusername) VALUES (@s, 'enduser'); SELECT SCOPE_IDENTITY()", "@s", "grid " + Tag).ToString();
            string pub = NewComment(chg, "Swap " + Tag, 1);
            NewComment(chg, "Internal " + Tag, 0);

            SiteClient c = SiteClient.Analyst();
            c.Get("ChangeComment.aspx?sys_change_id=" + chg);
            // The analyst's link carries an empty inline value, the comment id and the change id.
            Assert.Contains("ChangeCommtInfo.aspx?inline=&sys_comment_id=" + pub + "&sys_change_id=" + chg + "'>Swap " + Tag + "</a>", c.Html);
            Assert.Contains(">Internal " + Tag + "</a>", c.Html);

            SiteClient e = SiteClient.EndUser();
            e.Get("EChgComment.aspx?sys_change_id=" + chg);
            // The end user's link adds an empty CommentHTML parameter, and the internal comment
            // must not appear.
            Assert.Contains("EChgCommtInfo.aspx?inline=&sys_comment_id=" + pub + "&sys_change_id=" + chg + "&CommentHTML='>Swap " + Tag + "</a>", e.Html);
            Assert.DoesNotContain("Internal " + Tag, e.Html);
        }

        [Fact]
        public void ChangeCommentIsDeletedFromItsList()
        {
            // Admin is given comment delete rights so that the list shows a delete button.
            Sql("UPDATE [user] SET sys_comment_delete=1 WHERE sys_username='admin'");
            // The change is put in the lowest status whose sys_change_suspend is not 2.
            string open = Sql("SELECT MIN(sys_change_status_id) FROM changestatus WHERE sys_change_suspend<>2").ToString();
            string chg = Sql("INSERT INTO change (sys_change_summary, sys_change_status) VALUES (@s, @st); SELECT SCOPE_IDENTITY()", "@s", "delete " + Tag, "@st", int.Parse(open)).ToString();
            string id = NewComment(chg, "Obsolete " + Tag, 1);
            SiteClient c = SiteClient.Analyst();
            c.Get("ChangeComment.aspx?sys_change_id=" + chg);
            // The first btnDel image button on the page is pressed; the change has only this one
            // comment.
            string button = Regex.Match(c.Html, "<input type=\"image\" name=\"([^\"]*btnDel)\"").Groups[1].Value;
            c.Post(null, button);
            Assert.DoesNotContain("Obsolete " + Tag, c.Html);
            // The comment is removed from the table, not just hidden from the page.
            Assert.Equal(0, Convert.ToInt32(Sql("SELECT COUNT(*) FROM comments WHERE sys_comment_id=@i", "@i", int.Parse(id))));
        }

        [Fact]
        public void CalendarShowsAScheduledTaskAndACallback()
        {
            // The task is scheduled for now, with its reminder turned off.
            string task = Sql("INSERT INTO action (sys_actionscheduleddate, sys_actionstatus, sys_actiontype_id, sys_username, actiondesc, sys_enablereminder, sys_reminderinterval) VALUES (GETDATE(), 0, 'Call', 'admin', @d, 0, 15); SELECT SCOPE_IDENTITY()",
                "@d", "Ring back " + Tag).ToString();
            string req = Sql("INSERT INTO request (sys_requeststatus, sys_problemsummary, sys_eusername, sys_requestdate, sys_requestclass_id) VALUES (1, 'calendar', 'enduser', GETDATE(), '(Default)'); SELECT SCOPE_IDENTITY()").ToString();
            Sql("INSERT INTO callback (sys_callback_datetime, sys_username, sys_callback_note, sys_enablereminder, sys_reminderinterval, sys_request_id) VALUES (GETDATE(), 'admin', @n, 0, 15, @r)",
                "@n", "Check cable " + Tag, "@r", int.Parse(req));

            SiteClient c = SiteClient.Analyst();
            c.Get("AnalystMenu.aspx");
            // The toolbar postback uses the Calendar item's id, read from the page script's ids
            // table.
            c.PostBack("UltraWebToolbar1", Regex.Match(c.Html, "ids\\['Calendar'\\] = '([0-9_]+)'").Groups[1].Value);
            c.Get(SiteClient.Link(c.Html, "Calendar.aspx"));
            // The task shows as its id in brackets followed by "- Call".
            Assert.Contains("(" + task + ") - Call", c.Html);
            Assert.Contains("Ring back " + Tag, c.Html);
            Assert.Contains("Callback Reminder for ", c.Html);
            Assert.Contains(" ID " + req, c.Html);
            Assert.Contains("Check cable " + Tag, c.Html);
        }
    }
}
