// Pages of parts 004-005 on the running site (./run.sh test starts it; HELPDESK_URL overrides):
// each page opens for the user its links are for, and its jobs store and show their rows.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    /// <summary>
    /// Each test makes its own rows with a name or summary that ends in clock ticks, drives a page
    /// through SiteClient, and then checks both the returned HTML and the database through Db.
    /// Tests that change shared settings or seeded rows read the old value first and write it back
    /// in a finally block, so tests that run after them still see the seeded state.
    /// </summary>
    public class PagesOfParts004To005Tests
    {
        /// <summary>
        /// Runs one SQL statement and hands back the single value it yields. The same helper serves
        /// setup inserts, whose result is ignored, and checks. Tests read a null result as "no
        /// matching row". Any value is passed as a SqlParameter rather than spliced into the SQL
        /// text.
        /// </summary>
        private static object Db(string sql, params SqlParameter[] ps)
        {
            Database.Use();
            return Database.Scalar(DataCommon.ConnectionString, sql, ps);
        }

        /// <summary>
        /// Loads a page and asserts that it really opened. The page must not show the error text,
        /// and the client must end on that page rather than being sent elsewhere.
        /// </summary>
        private static void Opens(SiteClient c, string url)
        {
            c.Get(url);
            Assert.DoesNotContain("Error 500", c.Html);
            // Only the path part of the url is compared, case-insensitively. For example,
            // "SelSite.aspx?element=textSite&CtrlID=textSite" splits on '?' to "SelSite.aspx", and
            // the final AbsolutePath must end with that. A redirect to any other page fails here.
            Assert.EndsWith(url.Split('?')[0], c.Final.AbsolutePath, StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void UrgencyIsAddedListedRefusedTwiceAndDeleted()
        {
            // Ticks % 100000 keeps at most five digits. For example, ticks ending in ...7134567
            // give 34567 and the name "Urg34567", which is short enough for a library name field.
            string name = "Urg" + DateTime.Now.Ticks % 100000;
            SiteClient c = SiteClient.Analyst();
            Opens(c, "LibUrgency.aspx");
            // textOP set to "Add" tells the dialog to insert rather than edit. The dialog's update
            // button is what gets posted.
            c.Post(new Dictionary<string, string> { { "dialogInfo$textName", name }, { "dialogInfo$textDesc", "Test urgency" }, { "textOP", "Add" } }, "dialogInfo$btnUpdate");
            Assert.Contains(">" + name + "<", c.Html);
            // Beyond the listing in the HTML, the description must have been stored against the
            // new name.
            Assert.Equal("Test urgency", Db("SELECT sys_urgency_description FROM urgency WHERE sys_urgency=@n", new SqlParameter("@n", name)));

            // Posting the same name a second time must be refused, with a message that quotes the
            // name.
            c.Post(new Dictionary<string, string> { { "dialogInfo$textName", name }, { "dialogInfo$textDesc", "again" }, { "textOP", "Add" } }, "dialogInfo$btnUpdate");
            Assert.Contains("'" + name + "' already exists.", c.Html);
            // An empty name is refused. This page's message reads "Status cannot be empty", and
            // the test matches that exact text.
            c.Post(new Dictionary<string, string> { { "dialogInfo$textName", "" }, { "textOP", "Add" } }, "dialogInfo$btnUpdate");
            Assert.Contains("Status cannot be empty", c.Html);

            // Deletion takes the row's name from the hidden textNameH field. After it, both the
            // grid and the table must no longer hold the name.
            c.Post(new Dictionary<string, string> { { "textNameH", name } }, "btnDel");
            Assert.DoesNotContain(">" + name + "<", c.Html);
            Assert.Null(Db("SELECT sys_urgency_id FROM urgency WHERE sys_urgency=@n", new SqlParameter("@n", name)));
        }

        [Fact]
        public void GlobalWorkingHoursRefuseCloseBeforeOpenAndSave()
        {
            SiteClient c = SiteClient.Analyst();
            Opens(c, "SysGlobalWH.aspx");
            // Monday's seeded opening time is 09:00. The finally block puts it back to that value,
            // so this assertion holds on every run.
            Assert.Contains("value=\"09:00\"", c.Html);
            // An open time later than the close time must be refused with a message that names the
            // day.
            c.Post(new Dictionary<string, string> { { "tMonOpen", "18:00" }, { "tMonClose", "08:00" } }, "ImageButton2");
            Assert.Contains("You must specify an open time before the specifed close time for Monday.", c.Html);
            try
            {
                c.Post(new Dictionary<string, string> { { "tMonOpen", "08:30" }, { "tMonClose", "17:00" } }, "ImageButton2");
                // Reloading the page shows that the accepted 08:30 came from storage and not from
                // the posted form being echoed back.
                Opens(c, "SysGlobalWH.aspx");
                Assert.Contains("value=\"08:30\"", c.Html);
            }
            finally
            {
                // Restores the seeded Monday hours of 09:00 to 17:00 even when an assertion above
                // fails.
                c.Post(new Dictionary<string, string> { { "tMonOpen", "09:00" }, { "tMonClose", "17:00" } }, "ImageButton2");
            }
        }

        [Fact]
        public void EndUserPasswordChecksOldAndRepeatThenUpdates()
        {
            SiteClient c = SiteClient.EndUser();
            Opens(c, "EUserPass.aspx");
            // A wrong old password is refused before any check on the new one is made.
            c.Post(new Dictionary<string, string> { { "textOld", "wrong" }, { "textPass", "enduser" }, { "textRePass", "enduser" } }, "btnSavePass");
            Assert.Contains("Old Password is not correct.", c.Html);
            // The right old password with a repeat that differs is refused as a mismatch.
            c.Post(new Dictionary<string, string> { { "textOld", "enduser" }, { "textPass", "enduser" }, { "textRePass", "other" } }, "btnSavePass");
            Assert.Contains("Passwords don't match.", c.Html);
            // The same password again: stored anew, and the sign-in of the other tests still holds.
            c.Post(new Dictionary<string, string> { { "textOld", "enduser" }, { "textPass", "enduser" }, { "textRePass", "enduser" } }, "btnSavePass");
            Assert.Contains("Password updated.", c.Html);
            SiteClient.EndUser();
        }

        /// <summary>
        /// Each row gives the pop-up url, an optional insert that creates a row the pop-up must
        /// list, and the script call the page writes to hand the choice back to its opener. In that
        /// call, {0} stands for the new row's name.
        /// </summary>
        [Theory]
        [InlineData("SelDept.aspx?element=textDept", "INSERT INTO eclient (sys_eclient_id) VALUES (@n)", "effect_dept('{0}','textDept')")]
        [InlineData("SelSite.aspx?element=textSite&CtrlID=textSite", "INSERT INTO site (sys_siteid) VALUES (@n)", "effect_site('{0}','textSite')")]
        [InlineData("SelCabGrp.aspx?element=textCab", "INSERT INTO cab (sys_cab) VALUES (@n)", "effect_cabgroup('{0}','textCab','')")]
        [InlineData("SelLoggedBy.aspx?element=textBy", null, "effect_loggedby('{{{{user}}}}','textBy')")]
        public void SelectionPopupListsRowsAndHandsChoiceBack(string url, string insert, string handBack)
        {
            // Ticks % 1000000 gives up to six digits, for example "Sel134567". The same name goes
            // into the insert and into the expected hand-back call.
            string name = "Sel" + DateTime.Now.Ticks % 1000000;
            // The logged-by row has no insert. Its expected call names no new row, so nothing
            // needs to be created for it.
            if (insert != null) Db(insert, new SqlParameter("@n", name));
            SiteClient c = SiteClient.Analyst();
            Opens(c, url);
            // string.Format turns "{{{{user}}}}" into "{{user}}" and fills {0} with the name. For
            // example, the department row expects
            // "window.opener.effect_dept('Sel134567','textDept');self.close();". The HTML is
            // decoded first because the script sits inside encoded markup, where quotes appear as
            // entities.
            Assert.Contains("window.opener." + string.Format(handBack, name) + ";self.close();", System.Web.HttpUtility.HtmlDecode(c.Html));
        }

        /// <summary>
        /// Inserts a request for the seeded end user and returns its id as a string. The id is
        /// found again by its summary. Callers put ticks into the summary so that it picks out this
        /// row, and MAX takes the newest row if the same summary was used before.
        /// </summary>
        private static string NewRequest(string summary)
        {
            Db("INSERT INTO request (sys_requestdate, sys_problemsummary, sys_eusername) VALUES (@d, @s, 'enduser')", new SqlParameter("@d", DateTime.Now), new SqlParameter("@s", summary));
            return Db("SELECT MAX(sys_request_id) FROM request WHERE sys_problemsummary=@s", new SqlParameter("@s", summary)).ToString();
        }

        [Fact]
        public void EndUserSeesTheTasksOfTheirRequest()
        {
            string req = NewRequest("Tasks " + DateTime.Now.Ticks);
            // SCOPE_IDENTITY in the same batch returns the id that the insert just generated, and
            // ToString turns it into the form the link uses.
            string task = Db("INSERT INTO [action] (sys_request_id, sys_actionstatus, actiondesc, sys_actiondate) VALUES (@r, 0, 'order toner', @d); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@r", req), new SqlParameter("@d", DateTime.Now)).ToString();
            SiteClient c = SiteClient.EndUser();
            Opens(c, "EUserTask.aspx?sys_request_id=" + req);
            // The end user's task page must link each task of the request to its detail page by
            // the task's id.
            Assert.Contains("TaskInfo.aspx?sys_action_id=" + task, c.Html);
        }

        [Fact]
        public void EndUserTaskPageDeletesNoTaskOfAnotherRequest()
        {
            // Two requests are made. The task belongs only to the second request, while the page
            // is opened for the first.
            string req = NewRequest("Tasks " + DateTime.Now.Ticks), other = NewRequest("Other tasks " + DateTime.Now.Ticks);
            string task = Db("INSERT INTO [action] (sys_request_id, sys_actionstatus, actiondesc, sys_actiondate) VALUES (@r, 0, 'order toner', @d); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@r", other), new SqlParameter("@d", DateTime.Now)).ToString();
            SiteClient c = SiteClient.EndUser();
            Opens(c, "EUserTask.aspx?sys_request_id=" + req);
            // The delete is posted for the other request's task through the page's confirm dialog.
            c.Post(new Dictionary<string, string> { { "textNameH", task } }, "dialogDelConfirm$btnDel");
            // The task must still exist afterwards. A count of 1 shows that the page did not
            // remove a task outside the request it was opened for.
            Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM [action] WHERE sys_action_id=@t", new SqlParameter("@t", task))));
        }

        [Fact]
        public void RequestCallbackNeedsNoteAndIsStored()
        {
            string req = NewRequest("Callback " + DateTime.Now.Ticks);
            SiteClient c = SiteClient.Analyst();
            Opens(c, "ReqCallbackInfo.aspx?sys_request_id=" + req);
            // textUser is filled in so that the only missing input is the note, and the refusal
            // seen is the note's own.
            c.Post(new Dictionary<string, string> { { "textNote", "" }, { "textUser", "admin" } }, "imgSave");
            Assert.Contains("You must specify a callback note.", c.Html);
            c.Post(new Dictionary<string, string> { { "textNote", "Ring back about the printer" }, { "textUser", "admin" } }, "imgSave");
            // The stored note is looked up by the request id. This shows that the callback was
            // tied to the request named in the page's query string.
            Assert.Equal("Ring back about the printer", Db("SELECT sys_callback_note FROM callback WHERE sys_request_id=@r", new SqlParameter("@r", req)));
        }

        [Fact]
        public void RequestCallbackNeedsADate()
        {
            string req = NewRequest("Callback date " + DateTime.Now.Ticks);
            SiteClient c = SiteClient.Analyst();
            Opens(c, "ReqCallbackInfo.aspx?sys_request_id=" + req);
            // The note and user are valid, so the empty date alone causes the refusal.
            c.Post(new Dictionary<string, string> { { "textNote", "Ring back about the printer" }, { "textUser", "admin" }, { "dateCallback", "" } }, "imgSave");
            Assert.Contains("You must specify a callback date.", c.Html);
            // A refused save must leave no callback row behind for the request.
            Assert.Null(Db("SELECT sys_callback_id FROM callback WHERE sys_request_id=@r", new SqlParameter("@r", req)));
        }

        [Fact]
        public void RequestCopyMakesNewRequestWithComments()
        {
            string summary = "Copy " + DateTime.Now.Ticks;
            string req = NewRequest(summary);
            // One comment goes on the source request so that the copy has something to carry over.
            Db("INSERT INTO comments (sys_request_id, sys_commentsubject, sys_comment) VALUES (@r, 'Note', 'First comment')", new SqlParameter("@r", req));
            SiteClient c = SiteClient.Analyst();
            Opens(c, "ReqCopy.aspx?sys_request_id=" + req);
            // chkComm "on" asks the page to copy the comments along with the request.
            c.Post(new Dictionary<string, string> { { "chkComm", "on" } }, "imgSave");
            // The copy keeps the same summary, so MAX over that summary now returns the copy's id,
            // which is higher than the source's.
            string copy = Db("SELECT MAX(sys_request_id) FROM request WHERE sys_problemsummary=@s", new SqlParameter("@s", summary)).ToString();
            Assert.NotEqual(req, copy);
            // After saving, the page moves on to the new request, whose id appears in the final
            // query string.
            Assert.Contains("sys_request_id=" + copy, c.Final.Query);
            // The copied comment must be attached to the new request id.
            Assert.Equal("First comment", Db("SELECT sys_comment FROM comments WHERE sys_request_id=@r", new SqlParameter("@r", copy)));
        }

        /// <summary>
        /// Each row gives a settings page, the form field on it, the setting row that field is
        /// stored in, and a value to save.
        /// </summary>
        [Theory]
        [InlineData("SysFont.aspx", "textTTLFontColor", "apptitlefontcolor", "#123456")]
        [InlineData("FormDesignerSetting.aspx", "textPixels", "appsnappixel", "7")]
        [InlineData("SysApplication.aspx", "textAppBackColor", "appbackcolor", "#FEFEFE")]
        public void SettingsPageSavesItsValue(string page, string field, string setting, string value)
        {
            // Saves the two level settings as "company/rpc" before any post. The same pair is
            // compared after the restore. Concatenating with a string turns a null result into "",
            // so a missing setting still compares equal to itself.
            string levels = Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appcompanylevel'") + "/" + Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='apprpclevel'");
            SiteClient c = SiteClient.Analyst();
            Opens(c, page);
            // The field's served value is kept so the finally block can post it back.
            string old = c.Fields()[field];
            try
            {
                c.Post(new Dictionary<string, string> { { field, value } }, "imgSave");
                Assert.Contains("Saved.", c.Html);
                // The setting row must hold exactly the posted value.
                Assert.Equal(value, Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name=@n", new SqlParameter("@n", setting)));
                Opens(c, page);
                // Reopening the page shows that the form is filled from the stored setting.
                Assert.Equal(value, c.Fields()[field]);
            }
            finally
            {
                // Restores the served value through the page itself, not by SQL, so the page's
                // save path also runs with the old value.
                c.Post(new Dictionary<string, string> { { field, old } }, "imgSave");
            }
            // The page's other choices are posted back as they were served.
            Assert.Equal(levels, Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appcompanylevel'") + "/" + Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='apprpclevel'"));
        }

        [Fact]
        public void EndUserSurveysListLinksEachToItsInfoPage()
        {
            string req = NewRequest("Survey " + DateTime.Now.Ticks);
            // A survey tied to the end user's new request should appear on that user's survey
            // list.
            Db("INSERT INTO survey (sys_request_id, sys_surveydate) VALUES (@r, @d)", new SqlParameter("@r", req), new SqlParameter("@d", DateTime.Now));
            // The newest survey for this request is the one just inserted, and its id is the one
            // the link must carry.
            string survey = Db("SELECT MAX(sys_survey_id) FROM survey WHERE sys_request_id=@r", new SqlParameter("@r", req)).ToString();
            SiteClient c = SiteClient.EndUser();
            Opens(c, "EUserSurvey.aspx");
            // The link is matched with its full quoted href, so a longer id with the same leading
            // digits does not pass.
            Assert.Contains("href=\"EUserSurveyInfo.aspx?sys_survey_id=" + survey + "\"", c.Html);
        }

        /// <summary>The posted name of a button in the grid row that shows the given text.</summary>
        private static string RowButton(string html, string rowText, string buttonId)
        {
            // The pattern finds one table row that holds ">rowText<". The tempered part,
            // (?:(?!</tr>).)*, stops the match from running past a </tr> into the next row, and
            // Singleline lets '.' cross line breaks. The text is escaped, so names with '_' or '.'
            // match literally. When rowText itself ends in "</a>", another '<' must follow it
            // directly.
            Match row = Regex.Match(html, "<tr[^>]*>(?:(?!</tr>).)*>" + Regex.Escape(rowText) + "<(?:(?!</tr>).)*</tr>", RegexOptions.Singleline);
            Assert.True(row.Success, "no row " + rowText);
            // Within that row, finds the posted name that ends with buttonId and returns the whole
            // name, grid prefix included. For example, a name ending in "$btnDelPre" is returned
            // in full so it can be posted as the clicked button.
            Match b = Regex.Match(row.Value, "name=\"([^\"]*" + buttonId + ")\"");
            Assert.True(b.Success, "no " + buttonId + " in " + row.Value);
            return b.Groups[1].Value;
        }

        [Fact]
        public void PriorityListLinksDetailAndDeletesUnusedPriority()
        {
            string name = "P" + DateTime.Now.Ticks % 1000000;
            // The new priority's order is the row count plus one, which puts it after the
            // priorities already there.
            Db("INSERT INTO priority (sys_priority_id, sys_priority_order) VALUES (@n, (SELECT COUNT(*) + 1 FROM priority))", new SqlParameter("@n", name));
            // A priority whose id holds '_' moves up and back down by its arrows.
            string under = "P_" + DateTime.Now.Ticks % 1000000;
            // The id with '_' also goes in last. It is the row that is moved up and then back
            // down.
            Db("INSERT INTO priority (sys_priority_id, sys_priority_order) VALUES (@n, (SELECT COUNT(*) + 1 FROM priority))", new SqlParameter("@n", under));
            string order = "SELECT sys_priority_order FROM priority WHERE sys_priority_id=@n";
            // Its order before any move. After Up it must be one less, and after Down it must
            // equal this again. For example, 6 becomes 5 and then 6.
            int last = Convert.ToInt32(Db(order, new SqlParameter("@n", under)));
            SiteClient c = SiteClient.Analyst();
            try
            {
                Opens(c, "LibPriority.aspx");
                // Posting only the row's Up button, with no fields changed, is enough for the page
                // to act on it.
                c.Post(null, RowButton(c.Html, under, "btnPriorityUp"));
                Assert.Equal(last - 1, Convert.ToInt32(Db(order, new SqlParameter("@n", under))));
                c.Post(null, RowButton(c.Html, under, "btnPriorityDown"));
                Assert.Equal(last, Convert.ToInt32(Db(order, new SqlParameter("@n", under))));
            }
            finally { Db("DELETE FROM priority WHERE sys_priority_id=@n", new SqlParameter("@n", under)); }
            Opens(c, "LibPriority.aspx");
            // The unused priority links to its detail page by id.
            Assert.Contains("href=\"PriorityDetail.aspx?sys_priority_id=" + name + "\"", c.Html);
            // Delete is two steps. The row's pre-delete button shows the confirm text, and the
            // dialog's delete button then removes the row.
            c.Post(null, RowButton(c.Html, name, "btnDelPre"));
            Assert.Contains("Do you wish to delete", c.Html);
            c.Post(null, "dialogDelConfirm$btnDel");
            Assert.DoesNotContain(">" + name + "<", c.Html);
            // The priority was never used by a request, so the delete goes through and the row is
            // gone from the table.
            Assert.Null(Db("SELECT sys_priority_id FROM priority WHERE sys_priority_id=@n", new SqlParameter("@n", name)));
        }

        [Fact]
        public void RequestClassIsAddedListedAndRefusedTwice()
        {
            string name = "Cls" + DateTime.Now.Ticks % 1000000;
            // A new class copies its forms from the seeded class "(Default)".
            SiteClient c = SiteClient.Analyst();
            Opens(c, "LibReqClass.aspx");
            // textCurrClassH is left empty, which marks the dialog's post as a new class. The
            // three check boxes are posted as "on".
            var add = new Dictionary<string, string> { { "textCurrClassH", "" }, { "dialogInfo$textClass", name }, { "dialogInfo$textDesc", "Test class" }, { "dialogInfo$chkAnal", "on" }, { "dialogInfo$chkEuser", "on" }, { "dialogInfo$chkSpawn", "on" } };
            c.Post(add, "dialogInfo$btnUpdate");
            Assert.Contains(">" + name + "<", c.Html);
            Assert.Equal("Test class", Db("SELECT sys_requestclass_desc FROM requestclass WHERE sys_requestclass_id=@n", new SqlParameter("@n", name)));
            // The new class's user form must equal the one stored on "(Default)".
            Assert.Equal(Db("SELECT sys_requestclass_xmluserform FROM requestclass WHERE sys_requestclass_id='(Default)'"),
                Db("SELECT sys_requestclass_xmluserform FROM requestclass WHERE sys_requestclass_id=@n", new SqlParameter("@n", name)));
            // Posting the same form again must be refused with the duplicate message.
            c.Post(add, "dialogInfo$btnUpdate");
            Assert.Contains("Class '" + name + "' already exists!", c.Html);
            // The refusal is not shown again when a class is opened next.
            c.PostBack(Regex.Match(c.Html, "__doPostBack\\(&#39;([^&]*btnEditPre)&#39;,&#39;&#39;\\)\"[^>]*>" + name + "<").Groups[1].Value);
            // The edit dialog must open with the class name filled in, while the earlier refusal
            // text is gone.
            Assert.Equal(name, c.Fields()["dialogInfo$textClass"]);
            Assert.DoesNotContain("already exists!", c.Html);
        }

        [Fact]
        public void GroupQueueCountsOpenRequestsOfEachGroup()
        {
            string grp = "Grp" + DateTime.Now.Ticks % 1000000;
            // A fresh group gives a queue row whose counts come only from this test.
            Db("INSERT INTO analgroup (sys_analgroup) VALUES (@g)", new SqlParameter("@g", grp));
            string req = NewRequest("Queue " + grp);
            // Takes a status whose sys_suspend is not 2. The query has no ORDER BY, so any such
            // status may be returned.
            string open = Db("SELECT sys_status_ID FROM status WHERE sys_suspend<>2").ToString();
            // The request gets the group and the status but no analyst.
            Db("UPDATE request SET sys_assignedtoanalgroup=@g, sys_requeststatus=@s WHERE sys_request_id=@r", new SqlParameter("@g", grp), new SqlParameter("@s", open), new SqlParameter("@r", req));
            SiteClient c = SiteClient.Analyst();
            Opens(c, "UserGrpQue.aspx");
            // The group's cell is followed by a link to the unassigned list, with count 1 for this
            // request, and then a cell with count 0. In the href pattern, '.' stands for either
            // quote sign.
            Assert.Matches("<td[^>]*>" + grp + "</td><td[^>]*><a href=.UserRequest.aspx\\?groupque=true&unassgn=true&analgroup=" + grp + ".>1</a></td><td[^>]*><a [^>]*>0</a></td>", c.Html);
        }

        [Fact]
        public void AbsenceApproverIsSetFromTheUserList()
        {
            string user = "appr" + DateTime.Now.Ticks % 1000000;
            // A fresh user who starts as a non-approver (sys_isapprover 0) is added, so the change
            // to 1 can only come from the page.
            Db("INSERT INTO [user] (sys_username, sys_userpwd, sys_disabled, sys_isapprover) VALUES (@u, 'x', 0, 0)", new SqlParameter("@u", user));
            SiteClient c = SiteClient.Analyst();
            Opens(c, "UserAbsenceApprover.aspx");
            // The user's check box has a posted name that ends in "$" plus the user name. The
            // captured group is that full name.
            string box = Regex.Match(c.Html, "name=\"([^\"]*\\$" + user + ")\"").Groups[1].Value;
            Assert.NotEqual("", box);
            // Raises the check box's own postback, with the box posted as ticked.
            c.PostBack(box, "", new Dictionary<string, string> { { box, "on" } });
            Assert.Equal("1", Db("SELECT sys_isapprover FROM [user] WHERE sys_username=@u", new SqlParameter("@u", user)).ToString());
        }

        [Fact]
        public void CompanyWithSiteIsKeptAndEmptyCompanyDeleted()
        {
            string com = "Com" + DateTime.Now.Ticks % 1000000;
            Db("INSERT INTO company (sys_company_id) VALUES (@c)", new SqlParameter("@c", com));
            // A company's sites are named "company/site".
            Db("INSERT INTO site (sys_siteid, sys_company_id) VALUES (@s, @c)", new SqlParameter("@s", com + "/Main"), new SqlParameter("@c", com));
            SiteClient c = SiteClient.Analyst();
            Opens(c, "UGCompany.aspx");
            Assert.Contains(">" + com + "<", c.Html);
            // Deleting the company while it still has a site must be refused. The message gives
            // the site count, 1 here.
            c.Post(new Dictionary<string, string> { { "textNameH", com } }, "dialogDelConfirm$btnDel");
            Assert.Contains("has 1 ", c.Html);
            // Once the site is removed, the same delete post must succeed.
            Db("DELETE FROM site WHERE sys_siteid=@s", new SqlParameter("@s", com + "/Main"));
            c.Post(new Dictionary<string, string> { { "textNameH", com } }, "dialogDelConfirm$btnDel");
            Assert.DoesNotContain(">" + com + "<", c.Html);
            Assert.Null(Db("SELECT sys_company_id FROM company WHERE sys_company_id=@c", new SqlParameter("@c", com)));
        }

        [Fact]
        public void SpawnedRequestsListLinksBackToEachRequest()
        {
            string parent = NewRequest("Parent " + DateTime.Now.Ticks);
            string child = NewRequest("Child " + DateTime.Now.Ticks);
            Db("UPDATE request SET sys_requestparent_id=@p WHERE sys_request_id=@c", new SqlParameter("@p", parent), new SqlParameter("@c", child));
            SiteClient c = SiteClient.Analyst();
            // The page is opened for the child with its parent's id, and it must offer a jump to
            // both requests.
            Opens(c, "QukInfoLinkSpawn.aspx?sys_request_id=" + child + "&sys_requestparent_id=" + parent);
            // Decoded because the jump calls sit in encoded attributes, where quotes are entities.
            string html = System.Web.HttpUtility.HtmlDecode(c.Html);
            Assert.Contains("window.opener.jumptorequest('" + parent + "')", html);
            Assert.Contains("window.opener.jumptorequest('" + child + "')", html);
        }

        [Fact]
        public void RequestStatusIsAddedRefusedTwiceAndDeleted()
        {
            string name = "Sts" + DateTime.Now.Ticks % 1000000;
            SiteClient c = SiteClient.Analyst();
            Opens(c, "LibReqStatus.aspx");
            // The status dialog is posted as an Add with a name and a field colour.
            var add = new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textStatus", name }, { "dialogInfo$textFieldColor", "#FFFFFF" } };
            c.Post(add, "dialogInfo$btnUpdate");
            Assert.Contains(">" + name + "<", c.Html);
            // The new status's id is read so that the delete below can post it.
            string id = Db("SELECT sys_status_ID FROM status WHERE sys_status=@n", new SqlParameter("@n", name)).ToString();
            c.Post(add, "dialogInfo$btnUpdate");
            Assert.Contains("'" + name + "' already exists.", c.Html);
            // An empty status name is refused.
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textStatus", "" } }, "dialogInfo$btnUpdate");
            Assert.Contains("Status cannot be empty", c.Html);
            // Deletion takes the status id from textStatusIDH, not its name.
            c.Post(new Dictionary<string, string> { { "textStatusIDH", id } }, "dialogDelConfirm$btnDel");
            Assert.DoesNotContain(">" + name + "<", c.Html);
            Assert.Null(Db("SELECT sys_status_ID FROM status WHERE sys_status=@n", new SqlParameter("@n", name)));
        }

        [Fact]
        public void IncidentStatisticsDrawRowsOfIncidentRequests()
        {
            string type = "Inc" + DateTime.Now.Ticks % 1000000;
            // A request type flagged as incident (sys_requesttypeincident 1) is created for this
            // test.
            Db("INSERT INTO requesttype (sys_requesttype_id, sys_requesttypeincident) VALUES (@t, 1)", new SqlParameter("@t", type));
            string req = NewRequest("Outage " + type);
            // The closed incident ran from three hours ago to one hour ago and is tied to asset
            // PC12.
            Db("UPDATE request SET sys_requesttype_id=@t, sys_asset_id='PC12', sys_requestdate=@o, sys_requestclosedate=@c WHERE sys_request_id=@r",
                new SqlParameter("@t", type), new SqlParameter("@o", DateTime.Now.AddHours(-3)), new SqlParameter("@c", DateTime.Now.AddHours(-1)), new SqlParameter("@r", req));
            // An incident still open (no close date) counts too.
            string open = NewRequest("Outage still open " + type);
            Db("UPDATE request SET sys_requesttype_id=@t, sys_asset_id='PC12', sys_requestdate=@o WHERE sys_request_id=@r",
                new SqlParameter("@t", type), new SqlParameter("@o", DateTime.Now.AddHours(-2)), new SqlParameter("@r", open));
            // The page answers only users whose statistics flag is not 1 (the seeded administrator's is 0).
            SiteClient c = SiteClient.Analyst();
            // The range runs from yesterday to tomorrow in yyyy-MM-dd, so both requests, opened
            // two and three hours ago, fall inside it.
            Opens(c, "StatByIncident.aspx?from=" + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + "&to=" + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"));
            // The new type must be offered in the type list before the report is run.
            Assert.Matches(">\\s*" + type + "\\s*</option>", c.Html);
            // Running the report with the served choices draws one row per incident request.
            c.Post(null, "imgRun");
            Assert.Contains(">Duration (Hd)<", c.Html);
            Assert.Matches("<span id=\"[^\"]*lbReqId[^\"]*\"[^>]*>" + req + "</span>", c.Html);
            Assert.Matches("<span id=\"[^\"]*lbReqId[^\"]*\"[^>]*>" + open + "</span>", c.Html);
            // The asset id shows in the drawn rows.
            Assert.Contains(">PC12<", c.Html);
        }

        [Fact]
        public void AnalystInfoIsShownAndSaved()
        {
            string user = "info" + DateTime.Now.Ticks % 1000000;
            // A fresh analyst is added with a known e-mail, so the first assertion checks the
            // value that was shown.
            Db("INSERT INTO [user] (sys_username, sys_userpwd, sys_forename, sys_surname, sys_email, sys_disabled) VALUES (@u, 'x', 'Ann', 'Lee', 'ann@localhost', 0)", new SqlParameter("@u", user));
            SiteClient c = SiteClient.Analyst();
            Opens(c, "UserInfo.aspx?sys_username=" + user);
            // On this form the e-mail is in textsys_field5.
            Assert.Equal("ann@localhost", c.Fields()["textsys_field5"]);
            // The form's save button is sys_button1. Saving returns to the analyst list.
            c.Post(new Dictionary<string, string> { { "textsys_field5", "ann.lee@localhost" } }, "sys_button1");
            Assert.EndsWith("UGAnalyst.aspx", c.Final.AbsolutePath);
            // The new address must be stored in sys_email.
            Assert.Equal("ann.lee@localhost", Db("SELECT sys_email FROM [user] WHERE sys_username=@u", new SqlParameter("@u", user)));
        }

        [Theory]
        [InlineData("UtlImportExternalFlatFile.aspx", "UtlImportExternalFlatFileMapping.aspx?sys_flatfile_id=", "SELECT sys_flatfile_id FROM importexternalflatfile WHERE sys_name=@n")]
        [InlineData("UtlImportExternalDB.aspx", "UtlImportExternalDBMapping.aspx?sys_db_id=", "SELECT sys_db_id FROM importexternaldb WHERE sys_name=@n")]
        public void ImportDefinitionChecksNameAndOrderThenIsListed(string page, string mapping, string find)
        {
            string name = "Imp" + DateTime.Now.Ticks % 1000000;
            SiteClient c = SiteClient.Analyst();
            Opens(c, page);
            // An empty name is refused first.
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$tbName", "" } }, "dialogInfo$btnUpdate");
            Assert.Contains("Name cannot be empty", c.Html);
            // A run order that is not a number is refused, which also shows that the name was
            // accepted.
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$tbName", name }, { "dialogInfo$tbRunOrder", "first" } }, "dialogInfo$btnUpdate");
            Assert.Contains("Run Order should be number.", c.Html);
            // A valid post also names a table. The id is then looked up by name to build the
            // expected mapping address.
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$tbName", name }, { "dialogInfo$tbRunOrder", "2" }, { "dialogInfo$tbLSDTableName", "euser" } }, "dialogInfo$btnUpdate");
            string id = Db(find, new SqlParameter("@n", name)).ToString();
            // The save goes on to the mapping page, with the id and the name in the query string.
            Assert.Contains(mapping + id + "&sys_name=" + name, c.Final.PathAndQuery);
            Opens(c, page);
            // Back on the list, the definition shows as a link.
            Assert.Contains(">" + name + "</a>", c.Html);
        }

        [Fact]
        public void AnalystHomeSettingsAreSaved()
        {
            // The administrator's current value is saved so the finally block can put it back.
            object old = Db("SELECT sys_autorefresh FROM [user] WHERE sys_username='admin'");
            SiteClient c = SiteClient.Analyst();
            Opens(c, "AnalHomeSetting.aspx");
            // The option's value is read from the served list rather than assumed. The option is
            // chosen by its "30 seconds" text.
            string option = Regex.Match(c.Html, "<option value=\"([^\"]*)\"[^>]*>\\s*30 seconds").Groups[1].Value;
            try
            {
                c.Post(new Dictionary<string, string> { { "ddAutoRefresh", option } }, "imgSave");
                Assert.Contains("Saved.", c.Html);
                // The stored value for the chosen option is "30".
                Assert.Equal("30", Db("SELECT sys_autorefresh FROM [user] WHERE sys_username='admin'").ToString());
            }
            finally
            {
                // A SqlParameter whose Value is null is not sent with the command, so DBNull.Value
                // stands in when the old column was null.
                Db("UPDATE [user] SET sys_autorefresh=@v WHERE sys_username='admin'", new SqlParameter("@v", old ?? DBNull.Value));
            }
        }

        [Fact]
        public void ChangeAttachmentIsUploadedListedAndDeleted()
        {
            // A fresh change is inserted. The MAX on the next line takes it as the newest change
            // id.
            Db("INSERT INTO change (sys_change_summary) VALUES (@s)", new SqlParameter("@s", "Attach " + DateTime.Now.Ticks));
            string chg = Db("SELECT MAX(sys_change_id) FROM change").ToString();
            SiteClient c = SiteClient.Analyst();
            Opens(c, "ChangeAttach.aspx?sys_change_id=" + chg);
            // The upload posts the form as multipart, the file in fuMain.
            var form = new System.Net.Http.MultipartFormDataContent();
            // Every served field, view state included, is copied into the multipart body, as the
            // browser would send it.
            foreach (var f in c.Fields()) form.Add(new System.Net.Http.StringContent(f.Value), f.Key);
            // An image button posts its click point as name.x and name.y. ASP.NET reads the button
            // click from these two values.
            form.Add(new System.Net.Http.StringContent("1"), "btnUpload.x");
            form.Add(new System.Net.Http.StringContent("1"), "btnUpload.y");
            form.Add(new System.Net.Http.ByteArrayContent(System.Text.Encoding.ASCII.GetBytes("log line")), "fuMain", "printer.txt");
            // The multipart body is sent to the page the client is on, and the reply's HTML is
            // read directly, outside the client's own Post.
            string html = c.Http.PostAsync(c.Final, form).Result.Content.ReadAsStringAsync().Result;
            // The uploaded file is listed by its file name.
            Assert.Contains(">printer.txt<", html);
            Opens(c, "ChangeAttach.aspx?sys_change_id=" + chg);
            // The file to delete is named in the hidden field of dialogHidden.
            c.Post(new Dictionary<string, string> { { "dialogHidden$textNameH", "printer.txt" } }, "dialogDelConfirm$btnDel");
            Assert.DoesNotContain(">printer.txt<", c.Html);
        }

        [Fact]
        public void SolutionTreeListsSolutionsUnderTheirRequestType()
        {
            string type = "SolT" + DateTime.Now.Ticks % 1000000;
            // A fresh request type is created so that its node in the tree has exactly one
            // solution.
            Db("INSERT INTO requesttype (sys_requesttype_id) VALUES (@t)", new SqlParameter("@t", type));
            string id = type + "Jam";
            // The solution id begins with the type name, so it is unique in the same way.
            Db("INSERT INTO solution (sys_solution_id, sys_requesttype_id, sys_problemsummary) VALUES (@s, @t, 'Paper jam')", new SqlParameter("@s", id), new SqlParameter("@t", type));
            SiteClient c = SiteClient.Analyst();
            Opens(c, "UserSolu.aspx");
            // The type's node shows its solution count in brackets.
            Assert.Contains(type + " (1)", c.Html);
            // The solution shows as a leaf with the File.gif icon, which may be followed by one
            // tag before the id.
            Assert.Matches("File\\.gif[^>]*>[^<]*(?:<[^>]*>)?" + id + "<", c.Html);
        }

        [Fact]
        public void ResultSetFieldHeadingIsSavedToTheAnalystsList()
        {
            // The administrator's stored result-set XML is saved and written back in the finally
            // block.
            object old = Db("SELECT sys_request_resultset_xml FROM [user] WHERE sys_username='admin'");
            try
            {
                SiteClient c = SiteClient.Analyst();
                Opens(c, "FormEditRSField.aspx?global=&resultset=request&element=field1");
                // field1 of the request result set has the served heading "ID".
                Assert.Equal("ID", c.Fields()["textHeading"]);
                c.Post(new Dictionary<string, string> { { "textHeading", "Ref No" } }, "imgSave");
                string xml = Db("SELECT sys_request_resultset_xml FROM [user] WHERE sys_username='admin'").ToString();
                // The new heading is stored as an attribute of field1, which still maps to
                // sys_request_id.
                Assert.Matches("<field1 [^>]*heading=\"Ref No\"[^>]*>sys_request_id</field1>", xml);
            }
            finally
            {
                Db("UPDATE [user] SET sys_request_resultset_xml=@x WHERE sys_username='admin'", new SqlParameter("@x", old));
            }
        }

        [Fact]
        public void FormFieldLayoutIsSavedToTheForm()
        {
            // The site form's stored layout is saved and written back in the finally block.
            object old = Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='site'");
            try
            {
                SiteClient c = SiteClient.Analyst();
                Opens(c, "FormEditDispField.aspx?form=site&element=sys_field1");
                // sys_field1 on the site form is served with width 250.
                Assert.Equal("250", c.Fields()["textWidth"]);
                c.Post(new Dictionary<string, string> { { "textWidth", "260" } }, "imgSave");
                string xml = Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='site'").ToString();
                // The new width is stored as an attribute of that field in the form's XML.
                Assert.Matches("<sys_field1 [^>]*width=\"260\"", xml);
            }
            finally
            {
                Db("UPDATE formprofile SET sys_formprofile_xml=@x WHERE sys_formprofile_id='site'", new SqlParameter("@x", old));
            }
        }

        [Fact]
        public void DirectoryImportLogsAreListedAndDeleted()
        {
            // The log name begins with "AD_EUser9". The page below is opened with sys_ldap_id=9,
            // and the ticks keep the file name unique.
            string name = "AD_EUser9" + DateTime.Now.Ticks + ".txt";
            // The log file is written straight into the site's Export folder under Database.Root.
            string path = Path.Combine(Database.Root, "web/Data/Export", name);
            File.WriteAllText(path, "Import Begin");
            SiteClient c = SiteClient.Analyst();
            Opens(c, "UtlImportADEUserVWLog.aspx?sys_ldap_id=9");
            Assert.Contains(">" + name + "</a>", c.Html);
            // The row is found by the link text that ends with "</a>". Its delete button is then
            // posted.
            c.Post(null, RowButton(c.Html, name + "</a>", "btnDel"));
            // Deleting the row removes the file from disk as well as from the list.
            Assert.False(File.Exists(path));
            Assert.DoesNotContain(">" + name + "</a>", c.Html);
        }

        [Fact]
        public void ChangeTypeTaskTemplatesAreListedAndDeleted()
        {
            string type = "ChgT" + DateTime.Now.Ticks % 1000000;
            // A task template of type 'Check' is added to a fresh change request type.
            Db("INSERT INTO requesttypeactions (sys_change_requesttype_id, sys_actiontype_id) VALUES (@t, 'Check')", new SqlParameter("@t", type));
            string id = Db("SELECT sys_action_id FROM requesttypeactions WHERE sys_change_requesttype_id=@t", new SqlParameter("@t", type)).ToString();
            SiteClient c = SiteClient.Analyst();
            Opens(c, "LibChgReqTypeTaskTemplate.aspx?sys_change_requesttype_id=" + type);
            // In the served HTML the link's '&' is encoded as &amp;, so the expected href is
            // written with &amp;.
            Assert.Contains("href=\"LibChgReqTypeTaskTemplateTaskInfo.aspx?sys_action_id=" + id + "&amp;sys_change_requesttype_id=" + type + "\"", c.Html);
            // The template to delete is named by its id in textIDH.
            c.Post(new Dictionary<string, string> { { "textIDH", id } }, "btnDel");
            Assert.Null(Db("SELECT sys_action_id FROM requesttypeactions WHERE sys_change_requesttype_id=@t", new SqlParameter("@t", type)));
            Assert.DoesNotContain("sys_action_id=" + id + "&amp;", c.Html);
        }

        [Fact]
        public void EndUserAddsChangeComment()
        {
            // The change belongs to the seeded end user, so the end user's comment page opens for
            // it.
            Db("INSERT INTO change (sys_change_summary, sys_eusername) VALUES (@s, 'enduser')", new SqlParameter("@s", "Comment " + DateTime.Now.Ticks));
            string chg = Db("SELECT MAX(sys_change_id) FROM change").ToString();
            SiteClient c = SiteClient.EndUser();
            Opens(c, "EChgCommtInfo.aspx?sys_change_id=" + chg);
            // The comment is posted both as plain text and in htmlComment.
            c.Post(new Dictionary<string, string> { { "textSubject", "Still slow" }, { "textComments", "The report takes an hour." }, { "htmlComment", "The report takes an hour." } }, "imgSave");
            // The comment is stored against the change with the posted subject.
            Assert.Equal("Still slow", Db("SELECT sys_commentsubject FROM comments WHERE sys_change_id=@c", new SqlParameter("@c", chg)));
            // The comment records the end user who wrote it.
            Assert.Equal("enduser", Db("SELECT sys_comment_euser FROM comments WHERE sys_change_id=@c", new SqlParameter("@c", chg)));
        }

        [Fact]
        public void MailSettingsTestTheLocalPopAccount()
        {
            SiteClient c = SiteClient.Analyst();
            Opens(c, "SysEmail.aspx");
            var pop = new Dictionary<string, string> { { "textPop3Server", "" }, { "textPop3Port", "110" }, { "textPop3Account", "helpdesk" }, { "textPop3Pass", "helpdesk" } };
            // Test Incoming is a postback link, not a submit button, so the check raises its
            // postback with the POP fields.
            c.PostBack("lbTestIncoming", "", pop);
            Assert.Contains("POP3 Server cannot be empty.", c.Html);
            // Nothing listens on port 1: the connect fails.
            pop["textPop3Server"] = "127.0.0.1";
            pop["textPop3Port"] = "1";
            c.PostBack("lbTestIncoming", "", pop);
            Assert.Contains("Pop3 Server was not found.", c.Html);
            // No wrong password here: a failed login slows every later login from 127.0.0.1 (the service tests read these mailboxes).
            pop["textPop3Port"] = "110";
            c.PostBack("lbTestIncoming", "", pop);
            Assert.Contains("Successfully connected to the email account.", c.Html);
        }

        [Fact]
        public void SiteInfoIsShownAndSaved()
        {
            string site = "Site" + DateTime.Now.Ticks % 1000000;
            // The site starts under the company 'Default'. A second company is created so the save
            // has a different one to switch to.
            Db("INSERT INTO site (sys_siteid, sys_company_id) VALUES (@s, 'Default')", new SqlParameter("@s", site));
            Db("INSERT INTO company (sys_company_id) VALUES (@c)", new SqlParameter("@c", site + "Co"));
            SiteClient c = SiteClient.Analyst();
            Opens(c, "UGSiteInfo.aspx?sys_siteid=" + site);
            // Field 1 shows the site id and field 2 its company.
            Assert.Equal(site, c.Fields()["textsys_field1"]);
            Assert.Equal("Default", c.Fields()["textsys_field2"]);
            // The company comes back from its selection pop-up into the hidden field.
            c.Post(new Dictionary<string, string> { { "sys_company_idH", site + "Co" } }, "sys_button1");
            // Saving returns to the site list.
            Assert.EndsWith("UGSite.aspx", c.Final.AbsolutePath);
            Assert.Equal(site + "Co", Db("SELECT sys_company_id FROM site WHERE sys_siteid=@s", new SqlParameter("@s", site)));
        }

        [Fact]
        public void DepartmentInfoIsShownAndSaved()
        {
            string dept = "Dept" + DateTime.Now.Ticks % 1000000;
            // The department starts under 'Default', and a second company is created to switch to.
            Db("INSERT INTO eclient (sys_eclient_id, sys_company_id) VALUES (@d, 'Default')", new SqlParameter("@d", dept));
            Db("INSERT INTO company (sys_company_id) VALUES (@c)", new SqlParameter("@c", dept + "Co"));
            SiteClient c = SiteClient.Analyst();
            Opens(c, "UGDeptInfo.aspx?sys_eclient_id=" + dept);
            Assert.Equal(dept, c.Fields()["textsys_field1"]);
            // The form's save button is built from the form without an ID of its own.
            string save = Regex.Match(c.Html, "<input type=\"image\" name=\"([^\"]*)\"[^>]*alt=\"Save\"").Groups[1].Value;
            Assert.NotEqual("", save);
            c.Post(new Dictionary<string, string> { { "sys_company_idH", dept + "Co" } }, save);
            // The company posted in the hidden field is stored on the department.
            Assert.Equal(dept + "Co", Db("SELECT sys_company_id FROM eclient WHERE sys_eclient_id=@d", new SqlParameter("@d", dept)));
        }

        [Fact]
        public void SiteRequestsQuickInfoListsTheSitesRequests()
        {
            string site = "QSite" + DateTime.Now.Ticks % 1000000;
            Db("INSERT INTO site (sys_siteid, sys_company_id) VALUES (@s, 'Default')", new SqlParameter("@s", site));
            string req = NewRequest("Site printer " + site);
            // The request is tied to the new site, so it is the site's only request.
            Db("UPDATE request SET sys_siteid=@s WHERE sys_request_id=@r", new SqlParameter("@s", site), new SqlParameter("@r", req));
            SiteClient c = SiteClient.Analyst();
            Opens(c, "QukInfoSiteReq.aspx?sys_siteid=" + site);
            Assert.Contains("Site printer " + site, c.Html);
            // A column resized here is kept in this list's layout, and the end users' list keeps its own.
            string find = "SELECT sys_quickinfoprofile_xml FROM quickinfoprofile WHERE sys_quickinfoprofile_id=@p";
            // Saves both quick-info list layouts, the site list's and the end users', for the
            // checks below and for the restore in the finally block.
            object layout = Db(find, new SqlParameter("@p", "siteqilistview")), euserLayout = Db(find, new SqlParameter("@p", "enduserqilistview"));
            try
            {
                // A post with no button, carrying only the hidden column name and width, resizes
                // the column. The "300px" that is posted is stored as width="300".
                c.Post(new Dictionary<string, string> { { "textColNameH", "sys_problemsummary" }, { "textColWidthH", "300px" } });
                Assert.Matches("width=\"300\"[^>]*>sys_problemsummary<", Db(find, new SqlParameter("@p", "siteqilistview")).ToString());
                // The end users' layout must be unchanged by the resize on the site list.
                Assert.Equal(euserLayout, Db(find, new SqlParameter("@p", "enduserqilistview")));
            }
            finally
            {
                // Both layouts are written back even when an assertion fails.
                string restore = "UPDATE quickinfoprofile SET sys_quickinfoprofile_xml=@x WHERE sys_quickinfoprofile_id=@p";
                Db(restore, new SqlParameter("@x", layout), new SqlParameter("@p", "siteqilistview"));
                Db(restore, new SqlParameter("@x", euserLayout), new SqlParameter("@p", "enduserqilistview"));
            }
        }
    }
}
