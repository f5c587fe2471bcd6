// The pages of parts 020-026 through the running site (HELPDESK_URL): the problem page and its status
// and comments, request comments, attachments and status, the libraries and settings pages, the
// report pages and the selection pop-ups. Each test opens a page at the address its link uses, posts
// its form and reads the result back from the page or the database.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace HelpDesk.Tests
{
    /// <summary>
    /// The tests share no instance state, and each one finds its own rows by names carrying Tag.
    /// Rows inserted here are mostly left in the database, apart from the per-user forms, settings,
    /// files and values that the try/finally blocks or the closing posts put back.
    /// </summary>
    public class PagesOfParts020To026Tests
    {
        /// <summary>
        /// xUnit builds a new instance for every fact, so Database.Use runs before each test rather
        /// than once for the class.
        /// </summary>
        public PagesOfParts020To026Tests() { Database.Use(); }

        /// <summary>
        /// Six hex digits from a new GUID, fixed for the whole test run. Appending it to summaries
        /// and names keeps rows from earlier runs from matching the lookups by name.
        /// </summary>
        static readonly string Tag = Guid.NewGuid().ToString("N").Substring(0, 6);

        static object Sql(string sql, params object[] nameValues)
        {
            var ps = new List<SqlParameter>();
            // The loop stops while i + 1 is still in range, so a trailing name without a value is
            // dropped. A name that is not a string throws InvalidCastException.
            for (int i = 0; i + 1 < nameValues.Length; i += 2) ps.Add(new SqlParameter((string)nameValues[i], nameValues[i + 1]));
            return Database.Scalar(DataCommon.ConnectionString, sql, ps.ToArray());
        }

        static string NewProblem(string summary)
        {
            // The insert and SELECT @@IDENTITY run in one batch on one connection, so the scalar
            // is the new problem's identity, returned as text for use in query strings.
            return Sql("INSERT INTO problem (sys_problem_status, sys_problem_summary, sys_problemdate) VALUES (1, @s, GETDATE()); SELECT @@IDENTITY", "@s", summary).ToString();
        }

        static string NewRequest(string summary)
        {
            // Every request made here has status 1, end user 'enduser' and class '(Default)', so
            // only the tagged summary tells them apart.
            return Sql("INSERT INTO request (sys_requeststatus, sys_problemsummary, sys_eusername, sys_requestdate, sys_requestclass_id) VALUES (1, @s, 'enduser', GETDATE(), '(Default)'); SELECT @@IDENTITY", "@s", summary).ToString();
        }

        /// <summary>Posts the page's form as multipart, with one file, as its image button's click.</summary>
        static void Upload(SiteClient c, string fileField, string fileName, string content, string button)
        {
            // Every field the current page holds is copied into the multipart body, so view state
            // and hidden values reach the server as in a browser post.
            var form = new MultipartFormDataContent();
            foreach (var kv in c.Fields()) form.Add(new StringContent(kv.Value), kv.Key);
            // An ASP.NET image button counts as clicked when name.x and name.y arrive. The
            // coordinates themselves are not read by these tests.
            form.Add(new StringContent("5"), button + ".x");
            form.Add(new StringContent("5"), button + ".y");
            // The file part carries both the field name of the upload control and the file name,
            // which the page shows back in its download link.
            form.Add(new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(content)), fileField, fileName);
            // The action attribute is HTML-decoded because &amp; inside it would otherwise reach
            // the server literally. It is resolved against c.Final, so a relative action follows
            // the last address reached.
            string action = HttpUtility.HtmlDecode(Regex.Match(c.Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            HttpResponseMessage r = c.Http.PostAsync(new Uri(c.Final, action), form).Result;
            // After redirects the request message holds the address finally fetched. Later
            // relative links and actions depend on it.
            c.Final = r.RequestMessage.RequestUri;
            c.Html = r.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void ProblemIsCreatedFromTheMenuLinkAndEditedOnReload()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("AnalystMenu.aspx");
            c.PostBack("UltraWebToolbar1", "0_0");   // the Dashboard group's menu carries "New Problem"
            // The address comes from the menu's own link rather than being typed, so the query
            // string the menu adds is used.
            c.Get(SiteClient.Link(c.Html, "ProblemInfo.aspx"));
            // With no problem id in the address, saving creates a new problem from the posted
            // summary and the second field.
            c.PostBack("imgbtnsys_button1", "", new Dictionary<string, string> { { "textsys_field1", "Printer jams " + Tag }, { "textsys_field2", "Daily" } });
            // The tagged summary is unique to this run, so the lookup finds just the row the page
            // created.
            string id = Sql("SELECT sys_problem_id FROM problem WHERE sys_problem_summary=@s", "@s", "Printer jams " + Tag).ToString();

            c.Get("ProblemInfo.aspx?sys_problem_id=" + id);
            Assert.Equal("Printer jams " + Tag, c.Fields()["textsys_field1"]);
            // Only the summary is overridden. The other fields are posted back as the reloaded
            // page filled them.
            c.PostBack("imgbtnsys_button1", "", new Dictionary<string, string> { { "textsys_field1", "Printer fixed " + Tag } });
            // The expected string is compared with the scalar as an object, and this holds because
            // the column comes back as a string.
            Assert.Equal("Printer fixed " + Tag, Sql("SELECT sys_problem_summary FROM problem WHERE sys_problem_id=@id", "@id", id));

            // The status and comment buttons lead to their pages for this problem.
            c.Get("ProblemInfo.aspx?sys_problem_id=" + id);
            // The second button posts back and the server redirects to the status page, which is
            // why the final address is checked instead of the HTML.
            c.PostBack("imgbtnsys_button2");
            Assert.EndsWith("ProblemChgStatus.aspx?sys_problem_id=" + id, c.Final.PathAndQuery);
        }

        [Fact]
        public void ProblemStatusPageClosesTheProblem()
        {
            string id = NewProblem("Status " + Tag);
            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemChgStatus.aspx?sys_problem_id=" + id);
            Assert.Contains("Change Problem Status", c.Html);
            // The status row is chosen by its suspend flag rather than by name. If several rows
            // match, the scalar takes the first.
            string closed = Sql("SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend=2").ToString();
            // Post submits the page's current fields with ddStatus replaced and imgSaveStatus as
            // the clicked button.
            c.Post(new Dictionary<string, string> { { "ddStatus", closed } }, "imgSaveStatus");
            // ToString is needed on the stored status because the scalar is numeric while the id
            // read from the status table is text.
            Assert.Equal(closed, Sql("SELECT sys_problem_status FROM problem WHERE sys_problem_id=@id", "@id", id).ToString());
        }

        [Fact]
        public void EndUserCommentIsStoredAndListedOnTheProblemCommentsPage()
        {
            string id = NewProblem("Comments " + Tag);
            SiteClient e = SiteClient.EndUser();
            // The from and field parameters are the ones the problem page's comment tab puts in
            // its link.
            e.Get("EProblemCommtInfo.aspx?from=problem&field=tab1&sys_problem_id=" + id);
            // The subject is filled in by the page from the problem id, for example "Problem 42"
            // for id 42.
            Assert.Equal("Problem " + id, e.Fields()["textSubject"]);
            e.Post(new Dictionary<string, string> { { "htmlComment", "Still jamming " + Tag } }, "imgSave");
            // The comment is stored under the signed-in end user's name in sys_comment_euser.
            Assert.Equal("enduser", Sql("SELECT sys_comment_euser FROM comments WHERE sys_problem_id=@id", "@id", id));

            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemComment.aspx?sys_problem_id=" + id);
            // Only one comment exists for this new problem, so the scalar is its id.
            string comment = Sql("SELECT sys_comment_id FROM comments WHERE sys_problem_id=@id", "@id", id).ToString();
            // The link text must match exactly, including the empty inline parameter, the order of
            // the two ids and the single quote closing the href.
            Assert.Contains("ProblemCommtInfo.aspx?inline=&sys_comment_id=" + comment + "&sys_problem_id=" + id + "'>Problem " + id + "</a>", c.Html);
        }

        [Fact]
        public void RequestCommentsAttachmentsAndStatusPages()
        {
            string id = NewRequest("Mouse broken " + Tag);
            // The comment is inserted directly with sys_visible_euser set to 1. The listing below
            // is expected to mark it as Public.
            Sql("INSERT INTO comments (sys_request_id, sys_commentdate, sys_commentsubject, sys_comment, sys_comment_user, sys_visible_euser) VALUES (@id, GETDATE(), @s, 'Cable loose', 'admin', 1)", "@id", id, "@s", "Checked " + Tag);
            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemInfo.aspx");   // sets the back link the request pages read, as the request page does
            c.Get("ReqComment.aspx?sys_request_id=" + id);
            Assert.Contains(">Checked " + Tag + "</a>", c.Html);
            Assert.Contains("Public", c.Html);

            c.Get("ReqAttach.aspx?sys_request_id=" + id);
            // The dollar-separated names are the dialog controls' names inside their naming
            // container, as the browser posts them.
            Upload(c, "dialogInfo$fuMain", "notes.txt", "hello", "dialogInfo$btnUpload");
            // The ampersand is HTML-encoded in the link, so the encoded form is what the raw HTML
            // contains.
            Assert.Contains("GetAttachment.aspx?fn=notes.txt&amp;sys_request_id=" + id, c.Html);
            // A second upload with an .exe name must be refused by the page with its message, not
            // stored.
            Upload(c, "dialogInfo$fuMain", "tool.exe", "MZ", "dialogInfo$btnUpload");
            Assert.Contains("You are not permitted to upload illegal file types.", c.Html);
            // The delete confirmation reads the file name from the hidden textNameH field, so only
            // that field is overridden.
            c.Post(new Dictionary<string, string> { { "textNameH", "notes.txt" } }, "dialogDelConfirm$btnDel");
            Assert.DoesNotContain("fn=notes.txt", c.Html);

            c.Get("ReqChgStatus.aspx?sys_request_id=" + id);
            // The status page must offer a Closed option before the test picks a status by its
            // suspend flag.
            Assert.Matches(">\\s*Closed\\s*<", c.Html);
            string closed = Sql("SELECT sys_status_ID FROM status WHERE sys_suspend=2").ToString();
            c.Post(new Dictionary<string, string> { { "ddStatus", closed } }, "imgSaveStatus");
            Assert.Equal(closed, Sql("SELECT sys_requeststatus FROM request WHERE sys_request_id=@id", "@id", id).ToString());
        }

        [Fact]
        public void ClosingARequestEndsItsChildsHoldAndKeepsItsOwnDeadline()
        {
            string parent = Sql("INSERT INTO request (sys_requeststatus, sys_problemsummary, sys_eusername, sys_requestdate, sys_requestclass_id, sys_resolve) VALUES (1, @s, 'enduser', GETDATE(), '(Default)', '2031-01-01'); SELECT @@IDENTITY", "@s", "Scanner offline " + Tag).ToString();
            // MIN picks one hold status deterministically when several statuses carry the flag.
            string hold = Sql("SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend=1").ToString();
            // The child starts in the hold status, with the parent's id, and a priority set.
            string child = Sql("INSERT INTO request (sys_requeststatus, sys_problemsummary, sys_eusername, sys_requestdate, sys_requestclass_id, sys_requestparent_id, sys_requestpriority) VALUES (@h, @s, 'enduser', GETDATE(), '(Default)', @p, 'Normal'); SELECT @@IDENTITY",
                "@h", hold, "@s", "Scanner cable " + Tag, "@p", parent).ToString();
            // A suspend row with a start but no end marks the child's hold period as open.
            Sql("INSERT INTO suspend (sys_request_id, sys_suspend_begin, sys_suspend_begin_user) VALUES (@c, GETDATE(), 'admin')", "@c", child);
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqChgStatus.aspx?sys_request_id=" + parent);
            string closed = Sql("SELECT sys_status_ID FROM status WHERE sys_suspend=2").ToString();
            // Only the parent is closed through the page, so the child's new status must come from
            // the page's cascade.
            c.Post(new Dictionary<string, string> { { "ddStatus", closed } }, "imgSaveStatus");
            Assert.Equal(closed, Sql("SELECT sys_requeststatus FROM request WHERE sys_request_id=@id", "@id", child).ToString());
            // The cast throws if the deadline came back empty, so the assertion also requires the
            // value to remain set.
            Assert.Equal(new DateTime(2031, 1, 1), (DateTime)Sql("SELECT sys_resolve FROM request WHERE sys_request_id=@id", "@id", parent));
            // A DBNull end value turns into null under the as cast, so NotNull holds only when
            // closing the parent wrote an end time.
            Assert.NotNull(Sql("SELECT sys_suspend_end FROM suspend WHERE sys_request_id=@id", "@id", child) as DateTime?);
        }

        [Fact]
        public void AnalystPasswordPageChecksTheOldPassword()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("AnalystMenu.aspx");
            // the Settings button's menu (the menu's script names each button's post-back argument)
            c.PostBack("UltraWebToolbar1", System.Text.RegularExpressions.Regex.Match(c.Html, "ids\\['AnalystSettings'\\] = '([0-9_]+)'").Groups[1].Value);
            c.Get(SiteClient.Link(c.Html, "AnalPass.aspx"));
            // The new password and its confirmation agree, so the refusal can only come from the
            // old password check.
            c.Post(new Dictionary<string, string> { { "textOldPass", "wrong" }, { "textNewPass", "x1" }, { "textNewPass2", "x1" } }, "imgSave");
            Assert.Contains("You have specified a incorrect old password", c.Html);
            // The new password equals the old one, so the stored password ends as it began.
            c.Post(new Dictionary<string, string> { { "textOldPass", "admin" }, { "textNewPass", "admin" }, { "textNewPass2", "admin" } }, "imgSave");
            Assert.Contains("The password has been changed.", c.Html);
        }

        [Fact]
        public void AbsenceTypeAndComboListLibraries()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("UGAbsType.aspx");
            // textOP set to Add puts the dialog in add mode. The same dictionary is reused below
            // to provoke the duplicate check.
            var add = new Dictionary<string, string> { { "dialogHidden$textOP", "Add" }, { "dialogInfo$textName", "Leave " + Tag }, { "dialogInfo$textFieldColor", "#FF0000" } };
            c.Post(add, "dialogInfo$btnUpdate");
            Assert.Contains(">Leave " + Tag + "</a>", c.Html);
            c.Post(add, "dialogInfo$btnUpdate");
            Assert.Contains("'Leave " + Tag + "' already exists.", c.Html);
            c.Post(new Dictionary<string, string> { { "dialogHidden$textOP", "Add" }, { "dialogInfo$textName", "" } }, "dialogInfo$btnUpdate");
            Assert.Contains("Name cannot be empty", c.Html);
            // The delete dialog identifies the entry by the hidden name field alone.
            c.Post(new Dictionary<string, string> { { "dialogHidden$textNameH", "Leave " + Tag } }, "dialogDelConfirm$btnDel");
            // The library uses the name as the row's id, so an empty result means the entry is
            // gone.
            Assert.Null(Sql("SELECT sys_userunavailreason_id FROM userunavailreason WHERE sys_userunavailreason_id=@n", "@n", "Leave " + Tag));

            c.Get("LibCombo.aspx");
            c.Post(new Dictionary<string, string> { { "dialogHidden$textOP", "Add" }, { "dialogInfo$textName", "Colours " + Tag } }, "dialogInfo$btnUpdate");
            // The page HTML-encodes quotes in its script calls as &#39;, so the pattern matches
            // the encoded form. [^&]* stops the target name at the closing encoded quote of the
            // tagged list's edit link.
            string target = Regex.Match(c.Html, "__doPostBack\\(&#39;([^&]*btnEditPre)&#39;[^>]*>Colours " + Tag).Groups[1].Value;
            // Posting back to that target opens the list's sub-item dialog for the new list.
            c.PostBack(target);
            c.Post(new Dictionary<string, string> { { "dialogSubInfo$textSubName", "Red" } }, "dialogSubInfo$btnAddSub");
            // Sub-items are stored with their list's name as listitemparent, so the query is
            // limited to this run's list.
            Assert.Equal("Colours " + Tag, Sql("SELECT listitemparent FROM listitem WHERE listitem='Red' AND listitemparent=@p", "@p", "Colours " + Tag));
            // Adding Red a second time to the same list is refused with the duplicate message.
            c.Post(new Dictionary<string, string> { { "dialogSubInfo$textSubName", "Red" } }, "dialogSubInfo$btnAddSub");
            Assert.Contains("'Red' already exists.", c.Html);
        }

        [Fact]
        public void PriorityDetailSavesAndRefusesABadName()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("PriorityDetail.aspx?sys_priority_id=Normal");
            // The save button's generated name is not fixed, so it is found by its Save alt text.
            string save = Regex.Match(c.Html, "<input type=\"image\" name=\"([^\"]*)\"[^>]*alt=\"Save\"").Groups[1].Value;
            // The original hours are kept so they can be posted back at the end of the test.
            string hours = c.Fields()["textsys_field2"];
            c.Post(new Dictionary<string, string> { { "textsys_field2", "7" }, { "textsys_field13", "admin" }, { "ddsys_field15", "1" } }, save);
            // ToString is needed because the hours column is numeric while the test compares text.
            Assert.Equal("7", Sql("SELECT sys_respondhours FROM priority WHERE sys_priority_id='Normal'").ToString());
            // The shipped form holds the escalation assignees and their mail flags.
            Assert.Equal("admin 1", Sql("SELECT sys_autoesc1_assignto + ' ' + CAST(sys_escalate1emailassignee AS NVARCHAR(9)) FROM priority WHERE sys_priority_id='Normal'"));
            c.Get("PriorityDetail.aspx?sys_priority_id=Normal");
            // An empty name must be rejected by the page's name check before any save.
            c.Post(new Dictionary<string, string> { { "textsys_field1", "" }, { "textsys_field2", hours } }, save);
            Assert.Contains("Priority name can only consist of Characters and Numbers.", c.Html);
            c.Get("PriorityDetail.aspx?sys_priority_id=Normal");
            // The last post puts back the hours and clears the escalation assignee and flag. Its
            // result is not checked.
            c.Post(new Dictionary<string, string> { { "textsys_field2", hours }, { "textsys_field13", "" }, { "ddsys_field15", "0" } }, save);
        }

        [Fact]
        public void SettingsPagesStoreTheirValues()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysTerms.aspx");
            // The current term is kept and posted back at the end of this section, so the setting
            // ends as it began.
            string old = c.Fields()["textSoluTerm"];
            c.Post(new Dictionary<string, string> { { "textSoluTerm", "Answer" } }, "imgSave");
            Assert.Contains("Saved.", c.Html);
            Assert.Equal("Answer", Sql("SELECT sys_setting_value FROM setting WHERE sys_setting_name='appsolutionterm'"));
            c.Post(new Dictionary<string, string> { { "textSoluTerm", old } }, "imgSave");

            // The pending mail is inserted directly with a tagged subject, so the lookup below
            // finds only this row.
            Sql("INSERT INTO mail (sys_mail_to, sys_mail_subject, sys_mail_body, sys_mail_tried, sys_mail_creationtime, sys_mail_siteid) VALUES ('a@example.org', @s, 'Body', 3, GETDATE(), '')", "@s", "Pending " + Tag);
            string mail = Sql("SELECT sys_mail_id FROM mail WHERE sys_mail_subject=@s", "@s", "Pending " + Tag).ToString();
            c.Get("SysPendingOutEmails.aspx");
            Assert.Contains(">Pending " + Tag + "<", c.Html);
            // Posting Retry with no mail ticked must produce the page's selection message instead
            // of a resend.
            c.Post(null, "btnRetry");
            Assert.Contains("Please select at least one mail to resend", c.Html);
            // The delete dialog takes the mail id in its hidden name field.
            c.Post(new Dictionary<string, string> { { "dialogHidden$textNameH", mail } }, "dialogDelConfirm$btnDel");
            Assert.Null(Sql("SELECT sys_mail_id FROM mail WHERE sys_mail_id=@id", "@id", mail));

            // This insert reads the new id with SCOPE_IDENTITY instead of @@IDENTITY. The row
            // starts with empty name and server values.
            string ldap = Sql("INSERT INTO directory (sys_ldap_name, sys_foruser, sys_ldap_type, sys_ldap_server, sys_auto_imp) VALUES ('', 'user', 'Active Directory', '', '0'); SELECT SCOPE_IDENTITY()").ToString();
            c.Get("UtlImportADUserSetting.aspx?sys_ldap_id=" + ldap);
            c.Post(new Dictionary<string, string> { { "textLDAPServer", "127.0.0.1" }, { "textLDAPBaseDN", "dc=" + Tag } }, "imgSave");
            Assert.Equal("dc=" + Tag, Sql("SELECT sys_base_dn FROM directory WHERE sys_ldap_id=@id", "@id", ldap));

            // Without ORDER BY, TOP 1 takes whichever company the server returns first. Any
            // existing company serves.
            string company = Sql("SELECT TOP 1 sys_company_id FROM company").ToString();
            c.Get("UGCompanyMailCDO.aspx?sys_company_id=" + company);
            // The radio group posts as method, so rbWebDAV selects that option, and the empty URL
            // triggers its check.
            c.Post(new Dictionary<string, string> { { "method", "rbWebDAV" }, { "tbExchangeURL", "" } }, "imgSave");
            Assert.Contains("Exchange Server URL cannot be empty.", c.Html);
            // Switching to CDO with a drop folder and a tagged from address is stored in lower
            // case as cdo.
            c.Post(new Dictionary<string, string> { { "method", "rbCDO" }, { "tbDropFolder", "/tmp" }, { "tbFromAddress", "hd" + Tag + "@example.org" } }, "imgSave");
            Assert.Equal("cdo", Sql("SELECT inemailmethod FROM company WHERE sys_company_id=@c", "@c", company));
            c.Get("UGCompanyMailCDO.aspx?sys_company_id=" + company);
            // Reloading the page must fill the from address in again from the stored value.
            Assert.Equal("hd" + Tag + "@example.org", c.Fields()["tbFromAddress"]);
            // The section ends by posting the SMTP and POP3 choice. Its result is not checked.
            c.Post(new Dictionary<string, string> { { "method", "rbSMTPPop3" } }, "imgSave");
        }

        [Fact]
        public void ReportPagesSaveLayoutMailAndUsers()
        {
            string report = Sql("INSERT INTO report (sys_report_name, sys_report_group, sys_report_content, sys_report_resaccess) VALUES (@n, 'General', '<report pagecolor=\"#FFFFFF\" backimg=\"\"></report>', 'false'); SELECT @@IDENTITY", "@n", "Weekly " + Tag).ToString();
            SiteClient c = SiteClient.Analyst();
            // This address is expected to redirect to the page layout screen, which is why the
            // final path is checked before posting there.
            c.Get("ReportMngLayoutSave.aspx?toelementtype=page&view=1&global=&toelement=page&sys_report_id=" + report);
            Assert.Contains("ReportLayoutPage.aspx", c.Final.AbsolutePath);
            c.Post(new Dictionary<string, string> { { "textPageColor", "#EEEEEE" } }, "imgSave");
            // The save rewrites the stored XML, so the new color is searched for inside the
            // content column.
            Assert.Contains("pagecolor=\"#EEEEEE\"", (string)Sql("SELECT sys_report_content FROM report WHERE sys_report_id=@id", "@id", report));

            string schedule = Sql("INSERT INTO schedule (sys_schedule_name, sys_report_id, sys_report_sentto, sys_reportmail_subject, sys_reportmail_body) VALUES (@n, @r, 'a@example.org', 'Old', '<p>Old</p>'); SELECT @@IDENTITY", "@n", "Daily " + Tag, "@r", report).ToString();
            c.Get("ReportEmail.aspx?sys_schedule_id=" + schedule);
            // The subject and HTML body are saved by btnSaveBody. The reload below checks that the
            // subject persisted.
            c.Post(new Dictionary<string, string> { { "textSubject", "Weekly " + Tag }, { "htmlBody", "<p>See attached</p>" } }, "btnSaveBody");
            c.Get("ReportEmail.aspx?sys_schedule_id=" + schedule);
            Assert.Equal("Weekly " + Tag, c.Fields()["textSubject"]);

            // The administrator is always permitted (that box is ticked and fixed); another analyst is ticked.
            Sql("INSERT INTO [user] (sys_username, sys_usergroup) VALUES (@n, 'standard')", "@n", "rep" + Tag);
            c.Get("ReportUsers.aspx?sys_report_id=" + report);
            // The checkbox's full name ends with $ and the tagged user name, so the regex finds
            // the row for this analyst.
            string box = Regex.Match(c.Html, "name=\"([^\"]*\\$rep" + Tag + ")\"").Groups[1].Value;
            // Using the checkbox's own name as the target with value on imitates an automatic
            // post-back on ticking it.
            c.PostBack(box, "", new Dictionary<string, string> { { box, "on" } });
            c.Post(new Dictionary<string, string> { { "chkRestAccess", "on" } }, "btnSave");
            Assert.Equal("true", Sql("SELECT sys_report_resaccess FROM report WHERE sys_report_id=@id", "@id", report));
            // Scalar reads only the first permitted row, and it must be the ticked analyst.
            Assert.Equal("rep" + Tag, Sql("SELECT sys_username FROM reportallow WHERE sys_report_id=@id", "@id", report));
        }

        [Fact]
        public void SelectionPopUpsHandTheirChoiceBack()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SelReqType.aspx?element=ddsys_requesttype_id1&reqclass=(Default)&from=problem");
            // The pop-up hands the choice back by calling window.opener.effect_requesttype. The
            // type, priority and target element appear with HTML-encoded quotes.
            Assert.Contains("window.opener.effect_requesttype(&#39;General&#39;,&#39;Normal&#39;,&#39;ddsys_requesttype_id1&#39;", c.Html);

            // The solution id is the letter S followed by Tag, which keeps it distinct across
            // runs.
            Sql("INSERT INTO solution (sys_solution_id, sys_requesttype_id, sys_problemsummary, sys_solutiondesc) VALUES (@id, 'General', 'Reseat the cable', 'Plug it in again')", "@id", "S" + Tag);
            c.Get("SelReqTypeEffectSolu.aspx?element=x&requesttype_id=General&assignto=&solutionelement=");
            // Each solution is listed as a link to the hand-back page carrying its id, with the
            // summary as the link text.
            Assert.Contains("SelReqTypeEffectSoluBack.aspx?reqclass=&reqlinktype=&sys_solution_id=S" + Tag + "'>Reseat the cable", c.Html);

            string a = NewRequest("Link from " + Tag), b = NewRequest("Link to " + Tag);
            // The link picker opens for request a. The assertion below expects the other new
            // request, b, among the choices.
            c.Get("SelLnkReq.aspx?element=textLink&sys_request_id=" + a);
            Assert.Contains("window.opener.effect_linkrequest(&#39;" + b + "&#39;,&#39;textLink&#39;)", c.Html);

            c.Get("SelCom.aspx?element=textCompany");
            // The company picker is expected to emit a hand-back call with an empty first argument
            // for the given element.
            Assert.Contains("window.opener.effect_com(&#39;&#39;,&#39;textCompany&#39;)", c.Html);

            // Locations live in the asset database reached through AssetDA's connection string.
            // This one is inserted at the top level with parent 0.
            Database.Scalar(AssetDA.ConnectionString, "INSERT INTO LOCATIONS (_PARENTID, _NAME, _FULLNAME) VALUES (0, @n, @n)", new SqlParameter("@n", "Floor " + Tag));
            c.Get("SelAWAssetLoc.aspx?element=textLoc");
            Assert.Contains("window.opener.effect_awassetlocation(&#39;Floor " + Tag + "&#39;,&#39;textLoc&#39;)", c.Html);
        }

        [Fact]
        public void RequestTypeChildWithoutSolutionsIsHandedBackUnderAutoPop()
        {
            // One batch creates a parent type and a child whose id is the parent's id plus -Jam.
            // The child has no solutions.
            Sql("INSERT INTO requesttype (sys_requesttype_id, sys_priority_id) VALUES (@p, 'Normal'); INSERT INTO requesttype (sys_requesttype_id, sys_requesttypeparent_id, sys_priority_id) VALUES (@p + '-Jam', @p, 'Normal')", "@p", "Printer" + Tag);
            // Set returns the setting's previous value, which the finally block writes back even
            // when the assertion fails.
            string old = PageMarkupTests.Set("SysAssignment.aspx", "ddAutoSuggAssgn", "AP Load Balancing");
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("SelReqType.aspx?element=ddsys_requesttype_id1&reqclass=(Default)");
                // The pop-up is expected to hand the child type straight back to the opener.
                Assert.Contains("window.opener.effect_requesttype(&#39;Printer" + Tag + "-Jam&#39;", c.Html);
            }
            finally { PageMarkupTests.Set("SysAssignment.aspx", "ddAutoSuggAssgn", old); }
        }

        [Fact]
        public void CompanyPickerAndReportMailPageSendAVisitorWhoIsNotSignedInToSignIn()
        {
            string schedule = Sql("INSERT INTO schedule (sys_schedule_name, sys_report_sentto, sys_reportmail_subject) VALUES (@n, 'a@example.org', @s); SELECT @@IDENTITY", "@n", "Visitor " + Tag, "@s", "Monthly " + Tag).ToString();
            // A client made with the plain constructor is used here as a visitor who has not
            // signed in.
            SiteClient v = new SiteClient();
            v.Get("ReportEmail.aspx?sys_schedule_id=" + schedule);
            // Both pages must redirect to the sign-in page before showing anything.
            Assert.EndsWith("Trn2Login.aspx", v.Final.AbsolutePath);
            // The tagged subject must not appear, which shows the schedule was not rendered before
            // the redirect.
            Assert.DoesNotContain("Monthly " + Tag, v.Html);
            v.Get("SelCom.aspx?element=textCompany");
            Assert.EndsWith("Trn2Login.aspx", v.Final.AbsolutePath);
        }

        [Fact]
        public void ProblemPageDeletesOnlyTheTasksCostsAndCallbacksOfThisProblem()
        {
            string mine = NewProblem("Own rows " + Tag), other = NewProblem("Other rows " + Tag);
            // For a problem id this returns a flat array of kind and id pairs: task, cost and
            // callback, six elements in all.
            Func<string, string[]> rows = p => new[] {
                "task", Sql("INSERT INTO action (sys_problem_id, sys_actionstatus, actiondesc, sys_actiondate) VALUES (@p, 0, 'check fan', GETDATE()); SELECT @@IDENTITY", "@p", p).ToString(),
                "cost", Sql("INSERT INTO costsummary (sys_problem_id, sys_cost_date, sys_cost_description, sys_cost_value) VALUES (@p, GETDATE(), 'fan', 4.5); SELECT @@IDENTITY", "@p", p).ToString(),
                "callback", Sql("INSERT INTO callback (sys_problem_id, sys_callback_datetime, sys_callback_note, sys_username, sys_enablereminder) VALUES (@p, GETDATE(), 'ring back', 'admin', 0); SELECT @@IDENTITY", "@p", p).ToString() };
            string[] own = rows(mine), others = rows(other);
            // Each kind maps to the fragment "table WHERE id column". The count query then reads,
            // for example, SELECT COUNT(*) FROM action WHERE sys_action_id=@id.
            var tables = new Dictionary<string, string> { { "task", "action WHERE sys_action_id" }, { "cost", "costsummary WHERE sys_cost_id" }, { "callback", "callback WHERE sys_callback_id" } };
            // Admin's own problem form, with the task, callback and cost lists on its tabs.
            string xml = Sql("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='problem'").ToString();
            // The trailing space in the match means "<sys_button3 " does not also match a button
            // numbered 30 or above. For n = 12 the tag gains ontab="true" ontaborder="12".
            foreach (int n in new[] { 3, 12, 13 })
                xml = xml.Replace("<sys_button" + n + " ", "<sys_button" + n + " ontab=\"true\" ontaborder=\"" + n + "\" ");
            // A userform row with formtype problem gives admin a personal problem form. The
            // finally block deletes it so other tests see the shared form.
            Sql("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('admin', 'problem', NULL, @x)", "@x", xml);
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ProblemInfo.aspx?sys_problem_id=" + mine);
                // Each call posts the delete dialog with the row's kind and id in the hidden
                // fields, then returns how many rows with that id remain.
                Func<string[], int, int> delete = (row, i) =>
                {
                    c.PostBack("dialogDelConfirm$btnDel", "", new Dictionary<string, string> { { "textItemH", row[i] }, { "textIdH", row[i + 1] } });
                    return Convert.ToInt32(Sql("SELECT COUNT(*) FROM " + tables[row[i]] + "=@id", "@id", row[i + 1]));
                };
                // i takes 0, 2 and 4, so each of task, cost and callback is tried once for each
                // problem.
                for (int i = 0; i < 6; i += 2)
                {
                    // The page is open on mine, so deleting the other problem's row must leave it
                    // (count 1) while its own row goes (count 0).
                    Assert.Equal(1, delete(others, i));
                    Assert.Equal(0, delete(own, i));
                }
            }
            finally { Sql("DELETE FROM userform WHERE username='admin' AND formtype='problem'"); }
        }

        [Fact]
        public void ProblemPageWithItsTaskListOnATabListsItAgainAfterARefusedSave()
        {
            string id = NewProblem("Refused save " + Tag);
            string task = Sql("INSERT INTO action (sys_problem_id, sys_actionstatus, actiondesc, sys_actiondate) VALUES (@p, 0, 'check fan', GETDATE()); SELECT @@IDENTITY", "@p", id).ToString();
            // Admin's own problem form: the summary is required and the task list is on a tab.
            string xml = Sql("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='problem'").ToString();
            // Only sys_field1's userreq is switched to true, with $1 keeping the rest of its tag.
            // The task list button is then moved onto a tab.
            xml = Regex.Replace(xml, "(<sys_field1 [^>]*)userreq=\"false\"", "$1userreq=\"true\"").Replace("<sys_button3 ", "<sys_button3 ontab=\"true\" ontaborder=\"3\" ");
            Sql("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('admin', 'problem', NULL, @x)", "@x", xml);
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ProblemInfo.aspx?sys_problem_id=" + id);
                // Saving with an empty summary now fails the required-field check, and the page is
                // rendered again.
                c.PostBack("imgbtnsys_button1", "", new Dictionary<string, string> { { "textsys_field1", "" } });
                Assert.Contains("You must enter a value", c.Html);
                // The task link must still appear after the refused save, with the problem id at
                // the end of its query.
                Assert.Contains("TaskInfo.aspx?from=problem&field=sys_button3&sys_action_id=" + task + "&sys_problem_id=" + id, c.Html);
            }
            finally { Sql("DELETE FROM userform WHERE username='admin' AND formtype='problem'"); }
        }

        [Fact]
        public void CalendarReminderIsAddedAndShownOnTheDay()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("CalendarRMD.aspx");
            // The day view posts back with argument add, carrying the subject, start time and
            // duration in its fields.
            c.PostBack("dayView", "add", new Dictionary<string, string> { { "dayView$subj", "Call vendor " + Tag }, { "dayView$time", "10:00" }, { "dayView$dur", "30" } });
            // The nested query expects a single activity with this subject, which the tagged
            // subject ensures.
            Assert.Equal("Admin", Sql("SELECT ResourceID FROM ActivityResource WHERE ActivityID=(SELECT ActivityID FROM Activity WHERE Subject=@s)", "@s", "Call vendor " + Tag));
            c.Get("CalendarRMD.aspx");
            Assert.Contains("Call vendor " + Tag, c.Html);
        }

        [Fact]
        public void SiteAttachmentsAreListedAndDeleted()
        {
            // The folder name matches the site id passed in the query string below, so the page
            // lists this folder's files.
            string dir = System.IO.Path.Combine(Database.Root, "web/Data/SiteAttach/Site" + Tag);
            System.IO.Directory.CreateDirectory(dir);
            System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "plan.txt"), "plan");
            try
            {
                SiteClient c = SiteClient.Analyst();
                // sys_sited is the parameter name this address uses, kept as it stands.
                c.Get("QukInfoSiteAttach.aspx?sys_sited=Site" + Tag);
                Assert.Contains("GetSiteAttachment.aspx?fn=plan.txt&amp;sys_siteid=Site" + Tag, c.Html);
                c.Post(new Dictionary<string, string> { { "textNameH", "plan.txt" } }, "dialogDelConfirm$btnDel");
                // The page must remove the file from disk itself, not only from its listing.
                Assert.False(System.IO.File.Exists(System.IO.Path.Combine(dir, "plan.txt")));
            }
            finally { System.IO.Directory.Delete(dir, true); }
        }

        [Fact]
        public void FormDesignerFieldIsSavedAndQuickSaveRedirects()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("FormEditUsrField.aspx?form=problem&element=sys_field1");
            // The original caption is kept and posted back after the check, so the shared problem
            // form ends as it began.
            string caption = c.Fields()["textCaption"];
            c.Post(new Dictionary<string, string> { { "textCaption", "Summary " + Tag } }, "imgSave");
            // The caption is stored as an attribute inside the form profile XML, so the test
            // searches the raw XML text.
            Assert.Contains("caption=\"Summary " + Tag + "\"", (string)Sql("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='problem'"));
            c.Get("FormEditUsrField.aspx?form=problem&element=sys_field1");
            c.Post(new Dictionary<string, string> { { "textCaption", caption } }, "imgSave");

            c.Get("FormDesignerQukSave.aspx?toelementtype=label&toelement=label1&quickinfo=user");
            // The quick-save page redirects to the label editor with quickinfo and element as the
            // only parameters, in that order.
            Assert.EndsWith("/FormEditLabel.aspx?quickinfo=user&element=label1", c.Final.PathAndQuery);
        }
    }
}
