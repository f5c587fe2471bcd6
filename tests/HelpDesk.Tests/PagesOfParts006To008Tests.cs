// The pages of parts 006-008 through the running site: the change type and e-mail keyword libraries,
// taking requests and changes, moving a request to another class, a change's history and the
// selection pop-ups that hand their choice back to the page that opened them.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class PagesOfParts006To008Tests
    {
        /// <summary>
        /// The static constructor runs before the first test in the class touches anything, so
        /// Database.Use() is called once, ahead of every Db call and page request below.
        /// </summary>
        static PagesOfParts006To008Tests() { Database.Use(); }

        /// <summary>
        /// Appends a six-digit random number (100000 to 999999) to the prefix, so "Minor" gives,
        /// for example, "Minor482913". With a prefix of letters only, the result is letters and
        /// digits, which the library pages accept as a name. Random data keeps repeated runs and
        /// other tests that share the database from meeting each other's rows.
        /// </summary>
        private static string NewName(string prefix)
        {
            return prefix + new Random().Next(100000, 999999);
        }

        /// <summary>
        /// Inserts a bare request in the given class, dated now, with the lowest status id whose
        /// sys_suspend is not 2, and returns the new id as text. SCOPE_IDENTITY() is read in the
        /// same batch, so the id belongs to this insert and not to one made by another session. The
        /// text form goes straight into query strings, and int.Parse turns it back into a number
        /// for SQL parameters.
        /// </summary>
        private static string NewRequest(string reqClass)
        {
            return Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_requestclass_id) VALUES ((SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend<>2), GETDATE(), @c); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@c", reqClass)).ToString();
        }

        /// <summary>
        /// Takes one change type through add, edit and delete on the library page. The dialog's
        /// text boxes carry the "dialogInfo$" prefix, and the page reads textOP to tell an add from
        /// an update. Each step is checked both in the rendered link list ("&gt;name&lt;/a&gt;")
        /// and in the changetype table.
        /// </summary>
        [Fact]
        public void ChangeTypeIsAddedEditedAndDeleted()
        {
            string type = NewName("Minor");
            SiteClient c = SiteClient.Analyst();
            c.Get("LibChgType.aspx");
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textType", type }, { "dialogInfo$textDesc", "small" } }, "dialogInfo$btnUpdate");
            Assert.Contains(">" + type + "</a>", c.Html);

            // Opening the page with the type in the query string puts the form into update mode.
            // That is why the edit post that follows sends only the new description and no textOP.
            c.Get("LibChgType.aspx?sys_changetype=" + type);
            Assert.Equal("Update", c.Fields()["textOP"]);
            c.Post(new Dictionary<string, string> { { "dialogInfo$textDesc", "edited" } }, "dialogInfo$btnUpdate");
            Assert.Equal("edited", Db("SELECT sys_changetype_description FROM changetype WHERE sys_changetype=@t", new SqlParameter("@t", type)));

            // The delete is keyed by the hidden textTypeH field alone. Afterwards the type must be
            // gone from both the list and the table.
            c.Post(new Dictionary<string, string> { { "textTypeH", type } }, "dialogInfo$btnDel");
            Assert.DoesNotContain(">" + type + "</a>", c.Html);
            Assert.Null(Db("SELECT sys_changetype FROM changetype WHERE sys_changetype=@t", new SqlParameter("@t", type)));
        }

        /// <summary>
        /// Three refusals from the same Add form, in this order: an empty name, a name with a
        /// character that is neither a letter nor a digit ("~"), and a second Add of a name the
        /// first Add has just stored.
        /// </summary>
        [Fact]
        public void ChangeTypeLibraryRefusesEmptyDuplicateAndBadNames()
        {
            string type = NewName("Std");
            SiteClient c = SiteClient.Analyst();
            c.Get("LibChgType.aspx");
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textType", "" } }, "dialogInfo$btnUpdate");
            Assert.Contains("Type cannot be empty", c.Html);
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textType", "Bad~Name" } }, "dialogInfo$btnUpdate");
            Assert.Contains("Name can only consist of Characters and Numbers.", c.Html);
            // This first post stores the random type, so the identical post on the next line is
            // the duplicate that must be refused.
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textType", type } }, "dialogInfo$btnUpdate");
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textType", type } }, "dialogInfo$btnUpdate");
            Assert.Contains("'" + type + "' already exists.", c.Html);
        }

        /// <summary>
        /// The case-sensitivity checkbox is posted as "on", the value a browser sends for a ticked
        /// box. It must come back from emailkeywords as 1, which is compared as text because Db
        /// returns an untyped object.
        /// </summary>
        [Fact]
        public void EmailKeywordIsSavedAndEmptyOneRefused()
        {
            string word = NewName("urgent");
            SiteClient c = SiteClient.Analyst();
            c.Get("LibEmailKeyWords.aspx");
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textName", word }, { "dialogInfo$chkCaseSensitive", "on" } }, "dialogInfo$btnUpdate");
            Assert.Contains(">" + word + "</a>", c.Html);
            Assert.Equal("1", Db("SELECT sys_casesensitive FROM emailkeywords WHERE sys_keyword=@k", new SqlParameter("@k", word)).ToString());

            // An empty keyword is refused with its own message. This is checked after the valid
            // add, on the same page.
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textName", "" } }, "dialogInfo$btnUpdate");
            Assert.Contains("Cannot be empty", c.Html);
        }

        /// <summary>
        /// Both take pages need only their image button to be posted. A taken request redirects to
        /// its info page; Final holds the address the client ended on. In both cases sys_assignedto
        /// becomes "Admin".
        /// </summary>
        [Fact]
        public void AnalystTakesRequestAndChange()
        {
            string reqId = NewRequest("(Default)");
            // A change row with nothing but a summary is enough for the take page; the batch
            // returns its new identity as text.
            string chgId = Db("INSERT INTO change (sys_change_summary) VALUES ('take me'); SELECT SCOPE_IDENTITY()").ToString();
            SiteClient c = SiteClient.Analyst();

            c.Get("ReqTake.aspx?sys_request_id=" + reqId);
            c.Post(null, "imgTake");
            Assert.Contains("ReqInfo.aspx?sys_request_id=" + reqId, c.Final.PathAndQuery);
            Assert.Equal("Admin", Db("SELECT sys_assignedto FROM request WHERE sys_request_id=@id", new SqlParameter("@id", int.Parse(reqId))));

            c.Get("ChangeTake.aspx?sys_change_id=" + chgId);
            c.Post(null, "imgTake");
            Assert.Equal("Admin", Db("SELECT sys_assignedto FROM change WHERE sys_change_id=@id", new SqlParameter("@id", int.Parse(chgId))));
        }

        /// <summary>
        /// The new class is inserted with id and description both set to the random name, so the
        /// name is also the option's visible text on the page.
        /// </summary>
        [Fact]
        public void RequestMovesToAnotherClass()
        {
            string cls = NewName("Hw");
            Db("INSERT INTO requestclass (sys_requestclass_id, sys_requestclass_desc) VALUES (@c, @c)", new SqlParameter("@c", cls));
            string reqId = NewRequest("(Default)");
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqChgClass.aspx?sys_request_id=" + reqId);
            // The drop-down posts an option value, not the class name, so the value is scraped
            // from the option whose text begins with the name. For example, <option value="3">
            // Hw123456 yields "3", and that is what gets posted as ddReqClass.
            string index = System.Text.RegularExpressions.Regex.Match(c.Html, "<option value=\"([^\"]*)\"[^>]*>\\s*" + cls).Groups[1].Value;
            c.Post(new Dictionary<string, string> { { "ddReqClass", index } }, "imgSave");
            Assert.Equal(cls, Db("SELECT sys_requestclass_id FROM request WHERE sys_request_id=@id", new SqlParameter("@id", int.Parse(reqId))));
        }

        /// <summary>
        /// The audit row is written straight into auditchange, bypassing any edit page. The test
        /// therefore checks only that ChangeHistory lists the rows stored for this change id. The
        /// random "to" value proves the row shown is this one and not an older one.
        /// </summary>
        [Fact]
        public void ChangeHistoryListsTheChangesAuditRows()
        {
            string chgId = Db("INSERT INTO change (sys_change_summary) VALUES ('audited'); SELECT SCOPE_IDENTITY()").ToString();
            string to = NewName("Closed");
            Db("INSERT INTO auditchange (sys_change_id, sys_Timestamp, sys_user, sys_changesummary, sys_changedfield, sys_changedfrom, sys_changedto) VALUES (@id, GETDATE(), 'admin', 'Edited', 'sys_change_status', 'Open', @to)",
                new SqlParameter("@id", int.Parse(chgId)), new SqlParameter("@to", to));
            SiteClient c = SiteClient.Analyst();
            c.Get("ChangeHistory.aspx?sys_change_id=" + chgId);
            Assert.Contains("History for Change Id " + chgId, c.Html);
            Assert.Contains(to, c.Html);
        }

        /// <summary>
        /// Each pop-up renders calls to window.opener functions that hand the chosen value to the
        /// page that opened it. The apostrophes are matched in the HTML-encoded form (&amp;#39;) in
        /// which the pages emit them.
        /// </summary>
        [Fact]
        public void SelectionPopupsHandTheirChoiceBack()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SelAnalGrp.aspx");
            Assert.Contains("window.opener.effect_analgroup(&#39;Support&#39;", c.Html);
            c.Get("SelProblemStatus.aspx");
            Assert.Contains("window.opener.effect_problemstatus(&#39;Open&#39;", c.Html);
            // The element name from the query string reappears as the second argument of
            // effect_chgreqtype, after an empty first value. This is how the pop-up knows which
            // field of the opener receives the choice.
            c.Get("SelChgReqType.aspx?element=sys_change_requesttype");
            Assert.Contains("window.opener.effect_chgreqtype(&#39;&#39;,&#39;sys_change_requesttype&#39;", c.Html);
        }

        /// <summary>
        /// An out-of-office message has no name to use as a key, so after the add its id is read
        /// from mailoofmsg by its text. That id is then sent as tbIdH for both the update and the
        /// delete.
        /// </summary>
        [Fact]
        public void OutOfOfficeMessageIsAddedEditedAndDeleted()
        {
            string text = NewName("Away until ");
            SiteClient c = SiteClient.Analyst();
            c.Get("LibEmailOOF.aspx");
            // An empty message is refused before anything is stored. The valid add follows on the
            // same page.
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textName", "" } }, "dialogInfo$btnUpdate");
            Assert.Contains("Message cannot be empty", c.Html);
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textName", text } }, "dialogInfo$btnUpdate");
            string id = Db("SELECT sys_oofmsg_id FROM mailoofmsg WHERE sys_oofmsg_text=@t", new SqlParameter("@t", text)).ToString();
            Assert.Contains(">" + text + "</a>", c.Html);

            // The update appends "!" to the text, and the new text must show in the list link.
            c.Post(new Dictionary<string, string> { { "textOP", "Update" }, { "tbIdH", id }, { "dialogInfo$textName", text + "!" } }, "dialogInfo$btnUpdate");
            Assert.Contains(">" + text + "!</a>", c.Html);
            c.Post(new Dictionary<string, string> { { "tbIdH", id } }, "dialogInfo$btnDel");
            Assert.Null(Db("SELECT sys_oofmsg_id FROM mailoofmsg WHERE sys_oofmsg_id=@id", new SqlParameter("@id", int.Parse(id))));
        }

        /// <summary>
        /// Choosing the WebDAV method with an empty server URL must be refused: the message appears
        /// and nothing is saved. The check is that inemailmethod is not "webdav" afterwards, rather
        /// than a comparison with an earlier value.
        /// </summary>
        [Fact]
        public void WebDavMailMethodNeedsItsServer()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysEmailCDO.aspx");
            c.Post(new Dictionary<string, string> { { "opt", "rbWebDAV" }, { "tbExchangeURL", "" } }, "imgSave");
            Assert.Contains("Exchange Server URL cannot be empty.", c.Html);
            Assert.NotEqual("webdav", Db("SELECT sys_setting_value FROM setting WHERE sys_setting_name='inemailmethod'"));
        }

        [Fact]
        public void AbsenceShowsInTheCalendarAndItsStatistics()
        {
            string note = NewName("Beach");
            // These flags on the admin user are the ones the calendar page and the statistics
            // report are run with here. They are not restored after the test.
            Db("UPDATE [user] SET sys_usecalendar='2', sys_statsaccess=0, sys_userallowreport='1' WHERE sys_username='admin'");
            // An absence of one day for admin, with reason id "Holiday", starting now and carrying
            // a random note. The calendar page must show the note.
            Db("INSERT INTO userunavail (sys_username, sys_userunavailreason_id, sys_userunavail_startdatetime, sys_userunavail_enddatetime, sys_userunavail_note, sys_status_id) VALUES ('admin', 'Holiday', GETDATE(), DATEADD(day, 1, GETDATE()), @n, 1)",
                new SqlParameter("@n", note));
            SiteClient c = SiteClient.Analyst();
            c.Get("UserAbsence.aspx");
            Assert.Contains(note, c.Html);
            c.Get("ReportMngFrm.aspx");
            // The statistics page is reached through its link in the report menu's HTML, found by
            // SiteClient.Link, rather than by a fixed address. After Run, the output must name the
            // reason and the admin's full name "System Administrator".
            c.Get(SiteClient.Link(c.Html, "StatUserAbsence.aspx"));
            c.Post(null, "imgRun");
            Assert.Contains("Holiday", c.Html);
            Assert.Contains("System Administrator", c.Html);
        }

        /// <summary>
        /// The site list is filtered by the new site's name through ImageButton4, and the row is
        /// located by its UGSiteInfo link.
        /// </summary>
        [Fact]
        public void SiteSettingIsSaved()
        {
            string site = NewName("Branch");
            Db("INSERT INTO site (sys_siteid) VALUES (@s)", new SqlParameter("@s", site));
            SiteClient c = SiteClient.Analyst();
            c.Get("UGSite.aspx");
            c.Post(new Dictionary<string, string> { { "txtsite", site } }, "ImageButton4");
            Assert.Contains("UGSiteInfo.aspx?sys_siteid=" + site, c.Html);
            int row = c.Html.IndexOf("UGSiteInfo.aspx?sys_siteid=" + site);
            // Grid buttons carry per-row generated names, so the edit button's name is read from
            // the HTML that starts at this site's link. That makes it the first btnEditSettingPre
            // at or after the row. If the link were absent, IndexOf would give -1 and Substring
            // would throw.
            string edit = System.Text.RegularExpressions.Regex.Match(c.Html.Substring(row), "name=\"([^\"]*btnEditSettingPre)\"").Groups[1].Value;
            c.Post(null, edit);
            // Posting the row's edit button opens the setting dialog for that site, with the site
            // name held in the hidden textNameH.
            Assert.Equal(site, c.Fields()["textNameH"]);
            // Saving 7 in the dialog's mail-over-requests box must store 7 in sys_requestsover for
            // this site.
            c.Post(new Dictionary<string, string> { { "dialogSetting$textMailOverReq", "7" } }, "dialogSetting$ImageButton1");
            Assert.Equal("7", Db("SELECT sys_requestsover FROM site WHERE sys_siteid=@s", new SqlParameter("@s", site)).ToString());
        }

        /// <summary>
        /// Attachments are read from web/Data/RequestAttach/&lt;request id&gt; under Database.Root.
        /// The test writes a small text file there and expects the download to return exactly its
        /// contents.
        /// </summary>
        [Fact]
        public void AttachmentIsDownloaded()
        {
            string reqId = NewRequest("(Default)");
            string folder = System.IO.Path.Combine(Database.Root, "web", "Data", "RequestAttach", reqId);
            System.IO.Directory.CreateDirectory(folder);
            try
            {
                System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "note.txt"), "attached text");
                SiteClient c = SiteClient.Analyst();
                c.Get("GetAttachment.aspx?fn=note.txt&sys_request_id=" + reqId);
                Assert.Equal("attached text", c.Html);
            }
            finally
            {
                // The finally block deletes the whole RequestAttach folder, not just this
                // request's subfolder. It runs even when the request or an assertion fails.
                System.IO.Directory.Delete(System.IO.Path.Combine(Database.Root, "web", "Data", "RequestAttach"), true);
            }
        }

        /// <summary>
        /// The thanks page is opened directly as an end user, without completing a survey, and only
        /// its text and the way back are checked.
        /// </summary>
        [Fact]
        public void EndUserSeesTheSurveyThanks()
        {
            SiteClient c = SiteClient.EndUser();
            c.Get("EUserSurveyFin.aspx");
            Assert.Contains("Thank you for completing the", c.Html);
            // The way back is the survey list while the end user has surveys left (other tests may add one), else home.
            Assert.Matches("href=\"(EUserHome|EUserSurvey)\\.aspx\"", c.Html);
        }

        /// <summary>
        /// A task type is added only after a node has been picked in the tree. The "NodeClick:0"
        /// postback raises the tree's click for node 0, and btnUpdate then adds the name there.
        /// </summary>
        [Fact]
        public void TaskTypeIsAddedUnderTheRootOnce()
        {
            string type = NewName("Install");
            SiteClient c = SiteClient.Analyst();
            c.Get("LibTaskTypes.aspx?OpType=Add");
            c.PostBack("treeTaskTypes", "NodeClick:0");
            c.Post(new Dictionary<string, string> { { "textTypeName", type } }, "btnUpdate");
            Assert.Contains(type, c.Html);
            // Exactly one actiontype row must exist for the name. The second, identical post that
            // follows must be refused as a duplicate.
            Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM actiontype WHERE sys_actiontype_id=@t", new SqlParameter("@t", type))));
            c.Post(new Dictionary<string, string> { { "textTypeName", type } }, "btnUpdate");
            Assert.Contains("'" + type + "' already exist", c.Html);
        }

        /// <summary>
        /// The first half creates a comment through the new-comment form (empty sys_comment_id).
        /// Saving must redirect to the change's comment list and store the body under the random
        /// subject.
        /// </summary>
        [Fact]
        public void ChangeCommentIsSaved()
        {
            string chgId = Db("INSERT INTO change (sys_change_summary) VALUES ('commented'); SELECT SCOPE_IDENTITY()").ToString();
            string subject = NewName("Note ");
            SiteClient c = SiteClient.Analyst();
            c.Get("ChangeCommtInfo.aspx?inline=&sys_comment_id=&sys_change_id=" + chgId);
            c.Post(new Dictionary<string, string> { { "textSubject", subject }, { "htmlComment", "the body" } }, "imgSave");
            Assert.Contains("ChangeComment.aspx?sys_change_id=" + chgId, c.Final.PathAndQuery);
            Assert.Equal("the body", Db("SELECT sys_comment FROM comments WHERE sys_change_id=@id AND sys_commentsubject=@s",
                new SqlParameter("@id", int.Parse(chgId)), new SqlParameter("@s", subject)));

            // Without the right to edit comments the stored text stays; the comment's visibility is still saved.
            string id = Db("SELECT sys_comment_id FROM comments WHERE sys_change_id=@id AND sys_commentsubject=@s",
                new SqlParameter("@id", int.Parse(chgId)), new SqlParameter("@s", subject)).ToString();
            // Admin's sys_comment_edit is kept as the raw object, so the finally block writes back
            // the same value, whatever the assertions do.
            object edit = Db("SELECT sys_comment_edit FROM [user] WHERE sys_username='admin'");
            Db("UPDATE [user] SET sys_comment_edit=0 WHERE sys_username='admin'");
            try
            {
                c.Get("ChangeCommtInfo.aspx?inline=&sys_comment_id=" + id + "&sys_change_id=" + chgId);
                // The second save posts a new body together with ddPublic "0". Only the visibility
                // may change, so sys_visible_euser becomes 0 while the body stays as first saved.
                c.Post(new Dictionary<string, string> { { "htmlComment", "rewritten body" }, { "ddPublic", "0" } }, "imgSave");
                Assert.Equal("the body", Db("SELECT sys_comment FROM comments WHERE sys_comment_id=@c", new SqlParameter("@c", int.Parse(id))));
                Assert.Equal("0", Db("SELECT sys_visible_euser FROM comments WHERE sys_comment_id=@c", new SqlParameter("@c", int.Parse(id))).ToString());
            }
            finally { Db("UPDATE [user] SET sys_comment_edit=@e WHERE sys_username='admin'", new SqlParameter("@e", edit)); }
        }

        [Fact]
        public void ChangeCommentOfAnAnalystWithoutTheVisibilityChoiceTakesTheDefault()
        {
            // Admin's sys_comment_pubpriv is set to '0' for this test and restored from the saved
            // object in finally. The form is then posted without any ddPublic value.
            string chgId = Db("INSERT INTO change (sys_change_summary) VALUES ('commented'); SELECT SCOPE_IDENTITY()").ToString();
            string subject = NewName("Note ");
            object pub = Db("SELECT sys_comment_pubpriv FROM [user] WHERE sys_username='admin'");
            Db("UPDATE [user] SET sys_comment_pubpriv='0' WHERE sys_username='admin'");
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ChangeCommtInfo.aspx?inline=&sys_comment_id=&sys_change_id=" + chgId);
                c.Post(new Dictionary<string, string> { { "textSubject", subject }, { "htmlComment", "the body" } }, "imgSave");
                // The shipped default is public.
                Assert.Equal("1", Db("SELECT sys_visible_euser FROM comments WHERE sys_change_id=@id AND sys_commentsubject=@s",
                    new SqlParameter("@id", int.Parse(chgId)), new SqlParameter("@s", subject)).ToString());
            }
            finally { Db("UPDATE [user] SET sys_comment_pubpriv=@p WHERE sys_username='admin'", new SqlParameter("@p", pub)); }
        }

        [Fact]
        public void ChangeCommentFromMailIsWrittenByTheAnalystWhoSentIt()
        {
            // A temporary analyst whose e-mail address is the mail's sender. The comment made from
            // the mail must be credited to this user, not to the admin who presses Save.
            string user = NewName("mailer");
            string email = user + "@example.org";
            Db("INSERT INTO [user] (sys_username, sys_userpwd, sys_email, sys_usergroup) VALUES (@u, 'x', @e, 'standard')", new SqlParameter("@u", user), new SqlParameter("@e", email));
            try
            {
                string chgId = Db("INSERT INTO change (sys_change_summary) VALUES ('mailed'); SELECT SCOPE_IDENTITY()").ToString();
                // The page receives only the mail id, so the change to comment on can come only
                // from the mail itself. The subject carries "Change <id>", and the comment is then
                // looked up by that change id and the full subject.
                string subject = "Change " + chgId + " " + NewName("done ");
                string mailId = Db("INSERT INTO mailin (sys_mail_fromname, sys_mail_fromemail, sys_mail_subject, sys_mail_body, sys_mail_html, sys_mail_date) VALUES ('Mailer', @f, @s, 'Swapped', 'false', GETDATE()); SELECT SCOPE_IDENTITY()",
                    new SqlParameter("@f", email), new SqlParameter("@s", subject)).ToString();
                SiteClient c = SiteClient.Analyst();
                c.Get("ChangeCommtInfo.aspx?sys_mail_id=" + mailId);
                c.Post(null, "imgSave");
                Assert.Equal(user, Db("SELECT sys_comment_user FROM comments WHERE sys_change_id=@id AND sys_commentsubject=@s",
                    new SqlParameter("@id", int.Parse(chgId)), new SqlParameter("@s", subject)));
            }
            finally { Db("DELETE FROM [user] WHERE sys_username=@u", new SqlParameter("@u", user)); }
        }

        /// <summary>
        /// The incoming mail page, given only the mail id, must show the subject, the sender's
        /// address and the plain body text stored in mailin.
        /// </summary>
        [Fact]
        public void IncomingMailIsShownWithItsConversions()
        {
            string subject = NewName("Printer broken ");
            string mailId = Db("INSERT INTO mailin (sys_mail_fromname, sys_mail_fromemail, sys_mail_subject, sys_mail_body, sys_mail_html, sys_mail_date) VALUES ('Ann', 'ann@example.org', @s, 'It jams', 'false', GETDATE()); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@s", subject)).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("InMailInfo.aspx?sys_mail_id=" + mailId);
            Assert.Contains(subject, c.Html);
            Assert.Contains("ann@example.org", c.Html);
            Assert.Contains("It jams", c.Html);
        }

        [Fact]
        public void GlobalClosedPeriodIsAddedAndAReversedOneRefused()
        {
            // The begin day is random across 20000 days, and the end is two days later. This keeps
            // the day's count of periods near zero, so runs seldom meet.
            DateTime begin = new DateTime(2030, 1, 1).AddDays(new Random().Next(0, 20000)), end = begin.AddDays(2);
            // Periods with neither a request nor a site are the global ones. Counting them before
            // and after, rather than expecting zero, keeps the check right even if such a period
            // already starts on that day.
            string countSql = "SELECT COUNT(*) FROM suspend WHERE sys_suspend_begin=@b AND sys_request_id IS NULL AND sys_siteid IS NULL";
            int before = Convert.ToInt32(Db(countSql, new SqlParameter("@b", begin)));
            SiteClient c = SiteClient.Analyst();
            c.Get("SysGlobalCP.aspx");
            // The period's dates and Save stand in the closed-period dialog.
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogCPInfo$dateStart", end.ToString("yyyy-MM-dd") }, { "dialogCPInfo$dateEnd", begin.ToString("yyyy-MM-dd") } }, "dialogCPInfo$btnCPSave");
            Assert.Contains("You must sepcify a begin point before the end point.", c.Html);
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogCPInfo$dateStart", "" }, { "dialogCPInfo$dateEnd", end.ToString("yyyy-MM-dd") } }, "dialogCPInfo$btnCPSave");
            Assert.Contains("You must specify both a begin point and an end point.", c.Html);
            // The valid period must show its end date in the server's short date format and add
            // exactly one row.
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogCPInfo$dateStart", begin.ToString("yyyy-MM-dd") }, { "dialogCPInfo$dateEnd", end.ToString("yyyy-MM-dd") } }, "dialogCPInfo$btnCPSave");
            Assert.Contains(end.ToShortDateString(), c.Html);
            Assert.Equal(before + 1, Convert.ToInt32(Db(countSql, new SqlParameter("@b", begin))));
        }

        [Fact]
        public void QuickAccessItemIsChosenAndSaved()
        {
            // The random id keeps this quick-access library item apart from others. The item row
            // is not removed afterwards.
            int id = new Random().Next(100000, 999999);
            Db("INSERT INTO qamenulib (sys_menu_order, sys_menu_category, sys_menu_id, sys_menu_text, sys_menu_url) VALUES (1, 'pc', @id, 'My Problems', 'UserProblem.aspx')",
                new SqlParameter("@id", id));
            SiteClient c = SiteClient.Analyst();
            c.Get("QAItems.aspx");
            // Posting the source list with the item's id and the list's "$to" command moves the
            // item across. The item's value must then appear after the destination list's id in
            // the HTML.
            c.Post(new Dictionary<string, string> { { "RadListBoxSource", id.ToString() } }, "RadListBoxSource$to");
            Assert.Contains("value=\"" + id + "\"", c.Html.Substring(c.Html.IndexOf("id=\"RadListBoxDestination\"")));
            // Saving must write a userqamenu row for admin with the moved item's id.
            c.Post(null, "imgSave");
            Assert.Equal(id, Convert.ToInt32(Db("SELECT sys_menu_id FROM userqamenu WHERE sys_username='admin' AND sys_menu_id=@id", new SqlParameter("@id", id))));
        }

        [Fact]
        public void EndUserDirectoryIsAddedWithItsDefaultMapping()
        {
            string name = NewName("Corp");
            SiteClient c = SiteClient.Analyst();
            c.Get("UtlImpEUserADList.aspx");
            // An empty LDAP server is refused before anything is stored.
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textLDAPServer", "" } }, "dialogInfo$btnUpdate");
            Assert.Contains("LDAP Server cannot be empty", c.Html);
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textName", name }, { "dialogInfo$textLDAPServer", "LDAP://127.0.0.1/dc=example,dc=org" } }, "dialogInfo$btnUpdate");
            Assert.Contains(">" + name + "</a>", c.Html);
            // The new directory is found by name among those with sys_foruser 'euser'. The add
            // must also have created its default mapping, with sys_eusername taken from the
            // samaccountname attribute.
            object id = Db("SELECT sys_ldap_id FROM directory WHERE sys_ldap_name=@n AND sys_foruser='euser'", new SqlParameter("@n", name));
            Assert.Equal("samaccountname", Db("SELECT sys_ad_attribute FROM directorymapping WHERE sys_ldap_id=@id AND sys_euser_attribute='sys_eusername'", new SqlParameter("@id", id)));
        }

        [Fact]
        public void SecuritySettingIsSaved()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysSecurity.aspx");
            // The setting is saved as true and then as false, so it always ends as false, whatever
            // it was before. Values are stored as the text "true" or "false".
            c.Post(new Dictionary<string, string> { { "ddAuditFullPromDesc", "true" } }, "imgSave");
            Assert.Contains("Saved.", c.Html);
            Assert.Equal("true", Db("SELECT sys_setting_value FROM setting WHERE sys_setting_name='securityauditproblemdescfull'"));
            c.Post(new Dictionary<string, string> { { "ddAuditFullPromDesc", "false" } }, "imgSave");
            Assert.Equal("false", Db("SELECT sys_setting_value FROM setting WHERE sys_setting_name='securityauditproblemdescfull'"));
        }

        [Fact]
        public void SurveyStatisticsDrawTheirChart()
        {
            // These admin flags, plus one completed survey on a fresh request, are what the
            // survey-by-date report is run with.
            Db("UPDATE [user] SET sys_statsaccess=0, sys_statsaccesssite='0', sys_userallowreport='1' WHERE sys_username='admin'");
            string reqId = NewRequest("(Default)");
            Db("INSERT INTO survey (sys_surveydate, sys_request_id, sys_completeddate) VALUES (GETDATE(), @id, GETDATE())", new SqlParameter("@id", int.Parse(reqId)));
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportMngFrm.aspx");
            c.Get(SiteClient.Link(c.Html, "StatSurveyByDate.aspx"));
            c.Post(null, "imgRun");
            // The chart's image address is scraped from the output. A failed match leaves
            // Groups[1].Value empty, which the next assertion catches.
            string chart = System.Text.RegularExpressions.Regex.Match(c.Html, "src=\"(ChartImages/Chart_\\d+\\.png)").Groups[1].Value;
            Assert.NotEqual("", chart);
            // The image is fetched through the same client's HttpClient and must come back as a
            // PNG.
            System.Net.Http.HttpResponseMessage image = c.Http.GetAsync(chart).Result;
            Assert.True(image.IsSuccessStatusCode);
            Assert.Equal("image/png", image.Content.Headers.ContentType.MediaType);
        }

        [Fact]
        public void RequestTemplateIsSavedFromTheClassForm()
        {
            string notes = NewName("printer notes ");
            SiteClient c = SiteClient.Analyst();
            // The template form is opened for the "(Default)" class with no request id, so the
            // save creates a template rather than changing a request.
            c.Get("LibReqTemplateInfo.aspx?reqclass=(Default)&sys_request_id=");
            // Notes typed into textsys_field16 must be stored as sys_notes. The template must be
            // filed under the class, and the save must redirect to the template list.
            c.Post(new Dictionary<string, string> { { "textsys_field16", notes } }, "imgbtnsys_button1");
            Assert.EndsWith("LibReqTemplate.aspx", c.Final.AbsolutePath);
            Assert.Equal("(Default)", Db("SELECT sys_requestclass_id FROM requesttemplate WHERE sys_notes=@n", new SqlParameter("@n", notes)));
        }

        [Fact]
        public void AnalystsProblemListLinksEachProblem()
        {
            string summary = NewName("Mail server down ");
            // A problem assigned to admin, with the lowest status id whose sys_problem_suspend is
            // not 2.
            string id = Db("INSERT INTO problem (sys_problem_summary, sys_assignedto, sys_problem_status, sys_problemdate) VALUES (@s, 'admin', (SELECT MIN(sys_problem_status_id) FROM problemstatus WHERE sys_problem_suspend<>2), GETDATE()); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@s", summary)).ToString();
            SiteClient c = SiteClient.Analyst();
            // The analyst menu is opened before the problem list, in the same order as the
            // dashboard test below.
            c.Get("AnalystMenu.aspx");
            c.Get("UserProblem.aspx");
            Assert.Contains(summary, c.Html);
            Assert.Contains("ProblemInfo.aspx?sys_problem_id=" + id, c.Html);
        }

        [Fact]
        public void ProblemsOnHoldAreListedFromTheDashboard()
        {
            string held = NewName("Waiting on the vendor ");
            string closed = NewName("Fixed long ago ");
            // A temporary status with sys_problem_suspend 1. Its id is kept for the problem insert
            // and for cleanup.
            string status = Db("INSERT INTO problemstatus (sys_problem_status, sys_problem_suspend) VALUES (@s, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@s", NewName("On Hold "))).ToString();
            try
            {
                Db("INSERT INTO problem (sys_problem_summary, sys_problem_status, sys_problemdate) VALUES (@s, @st, GETDATE())", new SqlParameter("@s", held), new SqlParameter("@st", int.Parse(status)));
                // A second problem takes the lowest status with sys_problem_suspend 2. The held
                // list must leave it out, and it is not deleted afterwards.
                Db("INSERT INTO problem (sys_problem_summary, sys_problem_status, sys_problemdate) VALUES (@s, (SELECT MIN(sys_problem_status_id) FROM problemstatus WHERE sys_problem_suspend=2), GETDATE())", new SqlParameter("@s", closed));
                SiteClient c = SiteClient.Analyst();
                c.Get("AnalystMenu.aspx");
                c.Get("UserProblem.aspx?dashborad=true&status=hold");
                Assert.Contains(held, c.Html);
                Assert.DoesNotContain(closed, c.Html);
            }
            finally
            {
                // Cleanup deletes the held problem before its status, because that problem still
                // uses the status.
                Db("DELETE FROM problem WHERE sys_problem_summary=@s", new SqlParameter("@s", held));
                Db("DELETE FROM problemstatus WHERE sys_problem_status_id=@st", new SqlParameter("@st", int.Parse(status)));
            }
        }

        [Fact]
        public void EndUsersAreImportedThroughTheFieldMapping()
        {
            string user = NewName("imp");
            string folder = System.IO.Path.Combine(Database.Root, "web", "Data", "Import");
            string file = user + ".csv";
            System.IO.Directory.CreateDirectory(folder);
            // The CSV header names the three fields, and the single row ends with an empty
            // password cell after the trailing comma.
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, file), "sys_eusername,sys_email,sys_euserpwd\n" + user + "," + user + "@example.org,\n");
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("UtlImportEUserMapping.aspx?filename=" + file);
                var map = new Dictionary<string, string>();
                foreach (string field in new[] { "sys_eusername", "sys_email", "sys_euserpwd" })
                {
                    // The mapping page has one drop-down per field, named "dd" plus the field.
                    // Singleline lets ".*?" span lines, and the lazy match stops at that select's
                    // own closing tag.
                    string select = System.Text.RegularExpressions.Regex.Match(c.Html, "<select[^>]*name=\"dd" + field + "\"[^>]*>(.*?)</select>", System.Text.RegularExpressions.RegexOptions.Singleline).Groups[1].Value;
                    // Within the select, the option whose text is the field name gives the value
                    // posted for that field. That maps each CSV column to the field of the same
                    // name.
                    map["dd" + field] = System.Text.RegularExpressions.Regex.Match(select, "<option value=\"([^\"]*)\"[^>]*>\\s*" + field + "\\s*</option>").Groups[1].Value;
                }
                c.Post(map, "imgSave");
                Assert.Equal(user + "@example.org", Db("SELECT sys_email FROM euser WHERE sys_eusername=@u", new SqlParameter("@u", user)));
                // The empty password cell leaves the password unset; it is not stored as the text "NULL".
                Assert.Equal(DBNull.Value, Db("SELECT sys_euserpwd FROM euser WHERE sys_eusername=@u", new SqlParameter("@u", user)));
            }
            finally
            {
                // Only the CSV file is removed; the imported end user stays in euser.
                System.IO.File.Delete(System.IO.Path.Combine(folder, file));
            }
        }
    }
}
