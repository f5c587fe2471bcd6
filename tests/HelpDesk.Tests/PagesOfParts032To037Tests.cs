// The pages of parts 032-037 through the running site (./run.sh test starts it): each opens from the
// address its link uses, posts its form and the result is read back from the page or the database.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    /// <summary>
    /// Drives the site's pages over HTTP through SiteClient and checks each outcome in the returned
    /// HTML or by querying the database directly. Many tests first put rows in place with Sql. Each
    /// opens a page with Get, submits its form with Post or PostBack naming a control such as
    /// imgSave or btnDel, and then reads the result back. Names built from DateTime.Now.Ticks, or
    /// fixed ids such as 919, keep one test's rows apart from another's. Option, Selected and
    /// LinkTarget pull option values, selected texts and postback targets out of the page's HTML,
    /// so a test posts what the page itself offers.
    /// </summary>
    public class PagesOfParts032To037Tests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every fact, so Database.Use runs once
        /// before each test rather than once for the class.
        /// </summary>
        public PagesOfParts032To037Tests() { Database.Use(); }

        /// <summary>Runs SQL with the values as @p0, @p1, ... and returns the first column of the first row.</summary>
        private static object Sql(string sql, params object[] values)
        {
            // Parameters are named by position: Sql("... @p0 ... @p1", a, b) binds @p0 to a and
            // @p1 to b. A value used twice in the SQL still needs only one entry here.
            var ps = new List<SqlParameter>();
            for (int i = 0; i < values.Length; i++) ps.Add(new SqlParameter("@p" + i, values[i]));
            // Every query in these tests, counts and MAX(id) lookups included, goes through this
            // one Database.Scalar call against DataCommon.ConnectionString.
            return Database.Scalar(DataCommon.ConnectionString, sql, ps.ToArray());
        }

        /// <summary>
        /// Converts whatever the first column of the first row holds. It is used for COUNT(*)
        /// results, and once to read an approval state. A null scalar converts to 0; a DBNull
        /// throws.
        /// </summary>
        private static int Count(string sql, params object[] values) { return Convert.ToInt32(Sql(sql, values)); }

        /// <summary>A new problem's id.</summary>
        private static string NewProblem(string summary)
        {
            // Only the summary is supplied, so every other problem column takes whatever the table
            // gives it by default.
            Sql("INSERT INTO problem (sys_problem_summary) VALUES (@p0)", summary);
            // The new id is taken as the largest id right after the insert. The two statements
            // must therefore run with no other problem insert between them.
            return Sql("SELECT MAX(sys_problem_id) FROM problem").ToString();
        }

        /// <summary>The value a drop-down posts for the option showing the text.</summary>
        private static string Option(string html, string text)
        {
            // The option's text must be the whole trimmed content up to the next tag, so "Support"
            // does not match an option reading "Support Team". Regex.Escape makes characters such
            // as "(" literal. For <option value="3">Closed</option>, Option(html, "Closed")
            // returns "3".
            Match m = Regex.Match(html, "<option value=\"([^\"]*)\"[^>]*>\\s*" + Regex.Escape(text) + "\\s*<");
            // A missing option fails the test here with its text named, instead of posting an
            // empty value that would fail later and less clearly.
            Assert.True(m.Success, "no option " + text);
            return m.Groups[1].Value;
        }

        [Fact]
        public void RequestSettingsAreSavedAndShownOnReload()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysReq.aspx");
            // The currency is posted alone. Reading the appcostcurrency setting proves the save
            // reached the database, and the reload proves the page reads it back.
            c.Post(SiteClient.Values("textCurrency", "EUR19"), "imgSave");
            Assert.Equal("EUR19", Sql("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appcostcurrency'"));
            c.Get("SysReq.aspx");
            Assert.Contains("value=\"EUR19\"", c.Html);
        }

        [Fact]
        public void ProblemCallbacksAreListedAndDeleted()
        {
            string id = NewProblem("Callback problem");
            // The callback is dated a day ahead. The test needs it to be listed under the problem
            // it belongs to.
            Sql("INSERT INTO callback (sys_problem_id, sys_callback_datetime, sys_callback_note, sys_username, sys_enablereminder) VALUES (@p0, @p1, 'ring back 19', 'admin', 1)", int.Parse(id), DateTime.Now.AddDays(1));
            string cb = Sql("SELECT MAX(sys_callback_id) FROM callback").ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemCallback.aspx?sys_problem_id=" + id);
            Assert.Contains("ring back 19", c.Html);
            // The link to the callback's own page must carry the callback id just read with MAX.
            Assert.Contains("ProblemCallbackInfo.aspx?sys_callback_id=" + cb, c.Html);
            // The callback to delete is named through the hidden textNameH field, posted together
            // with btnDel.
            c.Post(SiteClient.Values("textNameH", cb), "btnDel");
            Assert.DoesNotContain("ring back 19", c.Html);
            // The page must no longer list the note, and the row itself must be gone from the
            // callback table.
            Assert.Equal(0, Count("SELECT COUNT(*) FROM callback WHERE sys_callback_id=@p0", int.Parse(cb)));
        }

        [Fact]
        public void ProblemCallbackPageDeletesNoCallbackOfAnotherProblem()
        {
            // The callback belongs to the other problem, but the page is opened for the first one
            // and asked to delete it.
            string id = NewProblem("Callback problem"), other = NewProblem("Other callback problem");
            Sql("INSERT INTO callback (sys_problem_id, sys_callback_datetime, sys_callback_note, sys_username, sys_enablereminder) VALUES (@p0, GETDATE(), 'ring back 20', 'admin', 1)", int.Parse(other));
            string cb = Sql("SELECT MAX(sys_callback_id) FROM callback").ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemCallback.aspx?sys_problem_id=" + id);
            c.Post(SiteClient.Values("textNameH", cb), "btnDel");
            // A count of 1 shows that the page refused to delete a callback not listed under the
            // problem it was opened for.
            Assert.Equal(1, Count("SELECT COUNT(*) FROM callback WHERE sys_callback_id=@p0", int.Parse(cb)));
        }

        [Fact]
        public void ProblemHistoryListsChangesOfTheChosenField()
        {
            string id = NewProblem("History problem");
            // One audit row records a change of sys_problem_status from 1 to 2. The field filter
            // below either hides or shows it.
            Sql("INSERT INTO auditproblem (sys_problem_id, sys_timestamp, sys_user, sys_changesummary, sys_changedfield, sys_changedfrom, sys_changedto) VALUES (@p0, @p1, 'admin', 'status 19 changed', 'sys_problem_status', '1', '2')", int.Parse(id), DateTime.Now);
            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemHistory.aspx?sys_problem_id=" + id);
            Assert.Contains("status 19 changed", c.Html);
            // Choosing the sys_assignedto field must hide the status change. Choosing
            // sys_problem_status again brings it back, so the filter and not the post itself hides
            // the row.
            c.Post(SiteClient.Values("ddField", Option(c.Html, "sys_assignedto")));
            Assert.DoesNotContain("status 19 changed", c.Html);
            c.Post(SiteClient.Values("ddField", Option(c.Html, "sys_problem_status")));
            Assert.Contains("status 19 changed", c.Html);
        }

        [Fact]
        public void ItServiceIsAddedEditedAndDeleted()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("LibITService.aspx");
            // textOP set to Add with an empty textNameH makes this an insert. The dialogInfo$
            // prefix is the dialog's naming container in the posted field names.
            c.Post(SiteClient.Values("textOP", "Add", "textNameH", "", "dialogInfo$textName", "Svc19", "dialogInfo$textDesc", "first"), "dialogInfo$btnUpdate");
            Assert.Contains(">Svc19<", c.Html);
            // The page encodes the apostrophes of the __doPostBack call as &#39;. [^&]* therefore
            // stops at the first encoded quote and captures the target of the link whose text is
            // Svc19.
            string edit = Regex.Match(c.Html, "__doPostBack\\(&#39;([^&]*)&#39;[^>]*>Svc19<").Groups[1].Value;
            c.PostBack(edit);
            // Opening the edit must fill the dialog with the description saved by the add.
            Assert.Contains("value=\"first\"", c.Html);
            // Only the description is posted. The database check then looks the row up by the name
            // Svc19 to see that it now holds "second".
            c.Post(SiteClient.Values("dialogInfo$textDesc", "second"), "dialogInfo$btnUpdate");
            Assert.Equal("second", Sql("SELECT sys_itservice_description FROM itservice WHERE sys_itservice='Svc19'"));
            // The delete goes through the confirm dialog's button, with the name carried in
            // textNameH.
            c.Post(SiteClient.Values("textNameH", "Svc19"), "dialogDelConfirm$btnDel");
            Assert.Equal(0, Count("SELECT COUNT(*) FROM itservice WHERE sys_itservice='Svc19'"));
        }

        [Fact]
        public void ItServiceRefusesEmptyBadAndDuplicateNames()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("LibITService.aspx");
            // Three refusals in a row: an empty name, a name containing "~", and a second add of a
            // name that already exists.
            c.Post(SiteClient.Values("textOP", "Add", "dialogInfo$textName", "", "dialogInfo$textDesc", ""), "dialogInfo$btnUpdate");
            Assert.Contains("cannot be empty", c.Html);
            c.Post(SiteClient.Values("textOP", "Add", "dialogInfo$textName", "bad~name"), "dialogInfo$btnUpdate");
            Assert.Contains("Name can only consist of Characters and Numbers.", c.Html);
            c.Post(SiteClient.Values("textOP", "Add", "textNameH", "", "dialogInfo$textName", "Dup19"), "dialogInfo$btnUpdate");
            // The same add is posted twice. Only the second post must report the duplicate, and
            // the count must stay at 1.
            c.Post(SiteClient.Values("textOP", "Add", "textNameH", "", "dialogInfo$textName", "Dup19"), "dialogInfo$btnUpdate");
            // Replacing raw apostrophes with &#39; lets the assertion hold whether the page writes
            // the quote plainly or encoded.
            Assert.Contains("&#39;Dup19&#39; already exists.", c.Html.Replace("'", "&#39;"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM itservice WHERE sys_itservice='Dup19'"));
        }

        /// <summary>The option shown selected in the named list.</summary>
        private static string Selected(string html, string list)
        {
            // Singleline lets .*? cross line breaks between the select tag and its options. Being
            // lazy, it takes the first selected option after the list's opening tag. The list name
            // goes into the pattern unescaped. The captured text is trimmed of surrounding
            // whitespace.
            Match m = Regex.Match(html, "<select[^>]*name=\"" + list + "\"[^>]*>.*?selected=\"selected\"[^>]*>\\s*([^<]*?)\\s*<", RegexOptions.Singleline);
            // null when nothing matches, so an Assert.Equal against an expected text fails instead
            // of throwing here.
            return m.Success ? m.Groups[1].Value : null;
        }

        [Fact]
        public void ProblemAndAssignmentSettingsAreSaved()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysAssignment.aspx");
            // The posted value is the option's value, but the stored setting is expected to be the
            // group's name "Support".
            c.Post(SiteClient.Values("ddDefGroupEmailAutoAssign", Option(c.Html, "Support")), "imgSave");
            Assert.Equal("Support", Sql("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appdefgrpemailautoassign'"));
            c.Get("SysAssignment.aspx");
            // After a fresh load, Support must be the option marked selected, which shows the page
            // reads the saved setting back.
            Assert.Equal("Support", Selected(c.Html, "ddDefGroupEmailAutoAssign"));
            c.Get("SysProblem.aspx");
            // A second settings page is checked the same way with the default status. Here only
            // the reloaded page is read, not the database.
            c.Post(SiteClient.Values("ddDefStatus", Option(c.Html, "Closed")), "imgSave");
            c.Get("SysProblem.aspx");
            Assert.Equal("Closed", Selected(c.Html, "ddDefStatus"));
        }

        [Fact]
        public void ExchangeAbsenceSettingsAreSavedAndTheTestShowsTheServersError()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("UserAbsenceExchange.aspx");
            // Testing with an empty server URL must stop at the page's own check, before any
            // connection is tried.
            c.Post(SiteClient.Values("tbServerUrl", ""), "btnTest");
            Assert.Contains("Please specify Exchange Server URL.", c.Html);
            // The URL points at the loopback address. The later test against it is expected to
            // fail and to show the error's details on the page.
            c.Post(SiteClient.Values("tbServerUrl", "https://127.0.0.1/EWS/Exchange.asmx", "tbUser", "ex19", "tbPassword", "pw19"), "btnSave");
            Assert.Equal("ex19", Sql("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appabsenceexchangeuser'"));
            c.Get("UserAbsenceExchange.aspx");
            Assert.Contains("value=\"https://127.0.0.1/EWS/Exchange.asmx\"", c.Html);
            // The test is run against the saved settings, with only the test user posted.
            c.Post(SiteClient.Values("tbTestUser", "enduser@localhost"), "btnTest");
            Assert.Contains("Failed. Details:", c.Html);
        }

        [Fact]
        public void ExchangePasswordIsKeptWithoutBeingShownOnTheSettingsPage()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("UserAbsenceExchange.aspx");
            c.Post(SiteClient.Values("tbServerUrl", "https://127.0.0.1/EWS/Exchange.asmx", "tbUser", "ex19", "tbPassword", "secret19"), "btnSave");
            c.Get("UserAbsenceExchange.aspx");
            // The saved password must not appear anywhere in the reloaded page's HTML.
            Assert.DoesNotContain("secret19", c.Html);
            // Saving again with only the user changed must leave the stored password as it was,
            // even though the page never showed it.
            c.Post(SiteClient.Values("tbUser", "ex19b"), "btnSave");
            Assert.Equal("ex19b", Sql("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appabsenceexchangeuser'"));
            Assert.Equal("secret19", Sql("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appabsenceexchangepass'"));
        }

        [Fact]
        public void ExportMappingIsAddedAndAnEmptyFieldRefused()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("UtlExportReqDBInfo.aspx");
            // An empty LSD field must be refused, even though the external field is filled in.
            c.Post(SiteClient.Values("textOP", "Add", "dialogInfo$tbLSDField", "", "dialogInfo$tbExternalField", "ext19"), "dialogInfo$btnUpdate");
            Assert.Contains("LSD Field cannot be empty", c.Html);
            c.Post(SiteClient.Values("textOP", "Add", "dialogInfo$tbLSDField", "sys_request_id", "dialogInfo$tbExternalField", "ext19"), "dialogInfo$btnUpdate");
            Assert.Contains(">ext19<", c.Html);
            // The external database name is saved by the page's own save button. It is separate
            // from the mapping dialog.
            c.Post(SiteClient.Values("textDBName", "extdb19"), "btnSave");
            Assert.Equal("extdb19", Sql("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appexportdb'"));
        }

        [Fact]
        public void DirectoryAndDatabaseImportMappingsAreAddedOnce()
        {
            SiteClient c = SiteClient.Analyst();
            // The directory id 919 and name come from the query string. The mapping rows are then
            // counted by that id.
            c.Get("UtlImportADEUserMapping.aspx?sys_ldap_id=919&sys_ldap_name=dir19");
            // The posted field is the option value whose text is sys_email, taken from the
            // dialog's drop-down.
            string email = Option(c.Html, "sys_email");
            c.Post(SiteClient.Values("textOP", "Add", "dialogInfo$ddFieldName", email, "dialogInfo$textADAtt", "mail"), "dialogInfo$btnUpdate");
            Assert.Contains(">mail<", c.Html);
            // The identical mapping is posted a second time. It must be refused by name and leave
            // one row for directory 919.
            c.Post(SiteClient.Values("textOP", "Add", "dialogInfo$ddFieldName", email, "dialogInfo$textADAtt", "mail"), "dialogInfo$btnUpdate");
            Assert.Contains("A mapping for &#39;sys_email&#39; already exists.", c.Html.Replace("'", "&#39;"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM directorymapping WHERE sys_ldap_id=919"));
            c.Get("UtlImportExternalDBMapping.aspx?sys_db_id=919&sys_name=ext19");
            // The database import page is given a mapping of its own, and only its listing is
            // checked.
            c.Post(SiteClient.Values("textOP", "Add", "dialogInfo$tbField", "emp_mail", "dialogInfo$tbLSDField", "sys_email"), "dialogInfo$btnUpdate");
            Assert.Contains(">emp_mail<", c.Html);
        }

        [Fact]
        public void DirectoryImportLogsAreListedAndDeleted()
        {
            // The ticks in the file name give each run a file name of its own. The AD_User919
            // prefix matches the directory id the log page is opened with.
            string log = System.IO.Path.Combine(Database.Root, "web", "Data", "Export", "AD_User919" + DateTime.Now.Ticks + ".txt");
            System.IO.File.WriteAllText(log, "imported");
            SiteClient c = SiteClient.Analyst();
            c.Get("UtlImportADUserVWLog.aspx?sys_ldap_id=919&sys_ldap_name=dir19");
            Assert.Contains(System.IO.Path.GetFileName(log), c.Html);
            // No fields are posted. The first control in the page whose name ends in btnDel is
            // sent, and the file it stands for must be removed from disk.
            c.Post(null, Regex.Match(c.Html, "name=\"([^\"]*btnDel)\"").Groups[1].Value);
            Assert.False(System.IO.File.Exists(log));
        }

        [Fact]
        public void EndUserVerificationShowsTheUserOrNoMatch()
        {
            SiteClient c = SiteClient.Analyst();
            // A known end user must show its address and the verify button. An unknown name must
            // give the no-match message instead.
            c.Get("SelVerifyEUser.aspx?sys_eusername=enduser");
            Assert.Contains("enduser@localhost", c.Html);
            Assert.Contains("onclick=\"verify()\"", c.Html);
            c.Get("SelVerifyEUser.aspx?sys_eusername=nobody19");
            Assert.Contains("No end user matches.", c.Html);
        }

        [Fact]
        public void SelectionPopUpsHandTheChoiceBack()
        {
            // The ticks make the urgency and action type names unique, so a row left over from an
            // earlier run cannot satisfy the checks.
            string tag = DateTime.Now.Ticks.ToString();
            Sql("INSERT INTO urgency (sys_urgency, sys_urgency_description) VALUES (@p0, 'now')", "Urgent" + tag);
            Sql("INSERT INTO actiontype (sys_actiontype_id, sys_actiontypeparent_id) VALUES (@p0, NULL)", "Install" + tag);
            SiteClient c = SiteClient.Analyst();
            c.Get("SelUrgency.aspx?element=urg");
            // Each choice hands its value and the element named in the query string back through a
            // window.opener function. The quotes appear encoded as &#39;.
            Assert.Contains("window.opener.effect_urgency(&#39;Urgent" + tag + "&#39;,&#39;urg&#39;)", c.Html);
            c.Get("SelActionType.aspx?element=act");
            Assert.Contains("window.opener.effect_actiontype(&#39;Install" + tag + "&#39;,&#39;act&#39;)", c.Html);
            Sql("INSERT INTO request (sys_requesttype_id, sys_requeststatus) VALUES ('General', 1)");
            string req = Sql("SELECT MAX(sys_request_id) FROM request").ToString();
            c.Get("Select_Req.aspx?element=req");
            // The request list must offer an empty choice as well as the request just inserted.
            Assert.Contains("window.opener.effect_request(&#39;&#39;,&#39;req&#39;)", c.Html);
            Assert.Contains("window.opener.effect_request(&#39;" + req + "&#39;,&#39;req&#39;)", c.Html);
            c.Get("SelColor.aspx?value=FF0000");
            // The colour is passed without "#" and shown with it.
            Assert.Contains("value=\"#FF0000\"", c.Html);
            c.Get("Select_MultiUsers.aspx?seltext=admin&selval=admin&element=usr");
            // seltext and selval put admin into the destination list, as the first option right
            // after the select's opening tag.
            Assert.Matches("name=\"RadListBoxDestination\"[^>]*>\\s*<option value=\"admin\">", c.Html);
        }

        [Fact]
        public void StatisticsPagesDrawTheirChartAndGrids()
        {
            // admin's statistics access is set to 0 before the statistics pages are opened. The
            // other statistics test uses a user of its own for the value 2.
            Sql("UPDATE [user] SET sys_statsaccess=0 WHERE sys_username='admin'");
            SiteClient c = SiteClient.Analyst();
            c.Get("StatBySite.aspx");
            // The chart is drawn as an image file. Its src is read from the page and then fetched,
            // to show the file really exists.
            string chart = Regex.Match(c.Html, "<img id=\"chartReq_BaseImage\" src=\"([^\"]*)\"").Groups[1].Value;
            Assert.StartsWith("ChartImages/", chart);
            Assert.Equal(System.Net.HttpStatusCode.OK, c.Http.GetAsync(chart).Result.StatusCode);
            c.Get("StatFirstResolution.aspx");
            Assert.Contains("Resolved on First Contact", c.Html);
            Assert.Contains("Group: Support", c.Html);
            Sql("INSERT INTO request (sys_requesttype_id, sys_assignedto, sys_requestclosedate, sys_request_hdmins, sys_requeststatus) VALUES ('General', 'admin', @p0, 30, 0)",
                DateTime.Now.Date.AddDays(5 - (int)DateTime.Now.DayOfWeek).AddHours(12)); // the Friday the page's default range ends on
            c.Get("StatFirstAllResolution.aspx");
            Assert.Contains("Group: Support", c.Html);
            // The closed request assigned to admin must show as 100.00% in the all-resolutions
            // figures.
            Assert.Contains("100.00%", c.Html);
            string service = "Svc" + DateTime.Now.Ticks;
            // A new service list item, unique by ticks, gets one open request dated now. Its row
            // must therefore show a count of exactly 1.
            Sql("INSERT INTO listitem (listitem, listitemparent) VALUES (@p0, 'Services')", service);
            Sql("INSERT INTO request (sys_requesttype_id, sys_requestclass_id, usr_Service, sys_requestdate, sys_requeststatus) VALUES ('General', '(Default)', @p0, @p1, 1)", service, DateTime.Now);
            c.Get("StatReqActivity.aspx");
            Assert.Contains("Still Open This Month", c.Html);
            // Without Singleline the dot stops at a line break, so the "1" must stand in a cell on
            // the same line as the service's name.
            Assert.Matches(service + "<.*?>1<", c.Html);
        }

        [Fact]
        public void FirstResolutionOpensForAnAnalystLimitedToOwnStatistics()
        {
            // An analyst of its own, so the shared admin's statistics access stays as other tests expect it.
            string user = "own" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The user is inserted directly with password pw45, group standard and statistics
            // access 2.
            Sql("INSERT INTO [user] (sys_username, sys_userpwd, sys_usergroup, sys_disabled, sys_statsaccess) VALUES (@p0, 'pw45', 'standard', 0, 2)", user);
            SiteClient c = new SiteClient();
            // This client signs in through the login page itself, where the other tests use the
            // client SiteClient.Analyst returns.
            c.SignIn("LoginUser.aspx?form=&brand=", user, "pw45");
            c.Get("StatFirstResolution.aspx");
            Assert.Contains("Resolved on First Contact", c.Html);
        }

        [Fact]
        public void ChangeCallbackIsSavedAndShownForEditing()
        {
            // ticks % 100000 gives 0 to 99999 with no leading zeros, so ticks ending in 04217 give
            // the id "94217". The prefix digit differs between tests that use change ids.
            string change = "9" + (DateTime.Now.Ticks % 100000);
            SiteClient c = SiteClient.Analyst();
            // An empty sys_callback_id opens the form for a new callback on the given change.
            c.Get("ChangeCallbackInfo.aspx?sys_callback_id=&sys_change_id=" + change + "&sys_username=");
            // An empty note must be refused with its message, and nothing is expected to be saved.
            c.Post(SiteClient.Values("textNote", "", "textUser", "admin", "sys_usernameH", "admin"), "imgSave");
            Assert.Contains("You must specify a callback note.", c.Html);
            c.Post(SiteClient.Values("textNote", "call the owner 19", "textUser", "admin", "sys_usernameH", "admin"), "imgSave");
            // The newest callback of the change is taken as the one just saved, and is then opened
            // for editing by its id.
            string id = Sql("SELECT MAX(sys_callback_id) FROM callback WHERE sys_change_id=@p0", int.Parse(change)).ToString();
            c.Get("ChangeCallbackInfo.aspx?sys_callback_id=" + id + "&sys_change_id=" + change + "&sys_username=");
            Assert.Contains("call the owner 19", c.Html);
        }

        [Fact]
        public void CompanyIsSavedOnceAndNeedsAnId()
        {
            string name = "Co" + DateTime.Now.Ticks;
            SiteClient c = SiteClient.Analyst();
            c.Get("UGCompanyInfo.aspx?sys_company_id=");
            // The save button's name is not fixed, so it is found as the image input titled Save.
            // The page is reloaded afterwards, so each post starts from a fresh form.
            c.Post(SiteClient.Values("textsys_field1", ""), Regex.Match(c.Html, "<input type=\"image\" name=\"([^\"]*)\"[^>]*title=\"Save\"").Groups[1].Value);
            Assert.Contains("cannot be empty", c.Html);
            c.Get("UGCompanyInfo.aspx?sys_company_id=");
            string save = Regex.Match(c.Html, "<input type=\"image\" name=\"([^\"]*)\"[^>]*title=\"Save\"").Groups[1].Value;
            // The company's id is its name, so the phone is looked up by sys_company_id equal to
            // the posted name.
            c.Post(SiteClient.Values("textsys_field1", name, "textsys_field2", "555-19"), save);
            Assert.Equal("555-19", Sql("SELECT sys_company_phone FROM company WHERE sys_company_id=@p0", name));
            c.Get("UGCompanyInfo.aspx?sys_company_id=");
            // Saving a new company with a name already in use must be refused with the duplicate
            // message.
            c.Post(SiteClient.Values("textsys_field1", name), save);
            Assert.Contains("You already have this", c.Html);
            // Opening the company by its id must show the phone saved the first time.
            c.Get("UGCompanyInfo.aspx?sys_company_id=" + name);
            Assert.Contains("value=\"555-19\"", c.Html);
        }

        [Fact]
        public void DepartmentsAreListedGivenWorkingHoursAndDeleted()
        {
            string dept = "Dept" + DateTime.Now.Ticks;
            Sql("INSERT INTO eclient (sys_eclient_id) VALUES (@p0)", dept);
            SiteClient c = SiteClient.Analyst();
            c.Get("UGDept.aspx");
            Assert.Contains("UGDeptInfo.aspx?sys_eclient_id=" + dept, c.Html);
            // The lazy Singleline match takes the first btnEditWHPre control after this
            // department's link, which is the working-hours button of its own row.
            string hours = Regex.Match(c.Html, "<a href=\"UGDeptInfo.aspx\\?sys_eclient_id=" + dept + "\".*?name=\"([^\"]*btnEditWHPre)\"", RegexOptions.Singleline).Groups[1].Value;
            c.Post(null, hours);
            // Monday is given an opening time after its closing time, which must be refused.
            c.Post(SiteClient.Values("dialogHours$tMonOpen", "17:00", "dialogHours$tMonClose", "09:00"), "dialogHours$btnHoursSave");
            Assert.Contains("You must specify an open time before the specifed close time for Monday.", c.Html);
            c.Post(SiteClient.Values("dialogHours$tMonOpen", "08:00", "dialogHours$tMonClose", "16:30"), "dialogHours$btnHoursSave");
            // The valid Monday hours are checked in the stored XML as open1 and close1.
            Assert.Contains("<open1>08:00</open1><close1>16:30</close1>", (string)Sql("SELECT sys_workinghours_xml FROM eclient WHERE sys_eclient_id=@p0", dept));
            c.Get("UGDept.aspx");
            // The list is reloaded before the delete. The department must then be gone from both
            // the table and the returned page.
            c.Post(SiteClient.Values("textNameH", dept), "dialogDelConfirm$btnDel");
            Assert.Equal(0, Count("SELECT COUNT(*) FROM eclient WHERE sys_eclient_id=@p0", dept));
            Assert.DoesNotContain("UGDeptInfo.aspx?sys_eclient_id=" + dept, c.Html);
        }

        [Fact]
        public void ChangeAndRequestLinksAreStored()
        {
            Sql("INSERT INTO request (sys_requesttype_id, sys_problemsummary, sys_requeststatus) VALUES ('General', 'link me 19', 1)");
            string req = Sql("SELECT MAX(sys_request_id) FROM request").ToString();
            string change = "8" + (DateTime.Now.Ticks % 100000);
            SiteClient c = SiteClient.Analyst();
            c.Get("ChangeLink.aspx?sys_change_id=" + change);
            // The checkbox name ends in the change id joined straight to the request id, with no
            // separator. Change 812345 and request 678 give a name ending "$812345678".
            string box = Regex.Match(c.Html, "name=\"(dgReq\\$[^\"]*\\$" + change + req + ")\"").Groups[1].Value;
            // Ticking the box itself posts back. Its name is both the postback target and the
            // field posted as "on".
            c.PostBack(box, "", SiteClient.Values(box, "on"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM req_problem_change WHERE sys_change_id=@p0 AND sys_request_id=@p1", int.Parse(change), int.Parse(req)));
            string problem = NewProblem("link problem 19");
            // The problem is given status 1 before the request's link page is opened.
            Sql("UPDATE problem SET sys_problem_status=1 WHERE sys_problem_id=@p0", int.Parse(problem));
            c.Get("ReqLink.aspx?sys_request_id=" + req);
            // Problem boxes end in the request id, then "_P", then the problem id.
            box = Regex.Match(c.Html, "name=\"(dgProblem\\$[^\"]*\\$" + req + "_P" + problem + ")\"").Groups[1].Value;
            c.PostBack(box, "", SiteClient.Values(box, "on"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM req_problem_change WHERE sys_problem_id=@p0 AND sys_request_id=@p1", int.Parse(problem), int.Parse(req)));
        }

        [Fact]
        public void ChangeLinkStoresABoxTickedInTheSearchedList()
        {
            string summary = "searched link " + DateTime.Now.Ticks;
            Sql("INSERT INTO request (sys_requesttype_id, sys_problemsummary, sys_requeststatus) VALUES ('General', @p0, 1)", summary);
            string req = Sql("SELECT MAX(sys_request_id) FROM request").ToString();
            // A newer open request stands before it in the list that is not searched.
            Sql("INSERT INTO request (sys_requesttype_id, sys_problemsummary, sys_requeststatus) VALUES ('General', 'newer link 19', 1)");
            string change = "6" + (DateTime.Now.Ticks % 100000);
            SiteClient c = SiteClient.Analyst();
            c.Get("ChangeLink.aspx?sys_change_id=" + change);
            // The list is first narrowed by searching for the unique summary. The box must then be
            // found in the searched list.
            c.Post(SiteClient.Values("txtdatafield", summary), "imgBtnSrch");
            string box = Regex.Match(c.Html, "name=\"(dgReq\\$[^\"]*\\$" + change + req + ")\"").Groups[1].Value;
            // A failed Match yields an empty group value, so this checks that the box was found
            // before it is ticked.
            Assert.NotEqual("", box);
            c.PostBack(box, "", SiteClient.Values(box, "on"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM req_problem_change WHERE sys_change_id=@p0 AND sys_request_id=@p1", int.Parse(change), int.Parse(req)));
        }

        [Fact]
        public void EndUserRequestIsSavedAndShownOnReload()
        {
            SiteClient c = SiteClient.EndUser();
            c.Get("EReqInfo.aspx?reqclass=(Default)");
            // The summary, request type and hidden type are posted with the form's save button.
            // The type is posted both as the drop-down value and by name.
            c.Post(SiteClient.Values("textsys_field16", "laptop broken 19", "ddsys_requesttype_id1", Option(c.Html, "General"), "sys_requesttype_idH", "General"), "imgbtnsys_button1");
            // The cast compares only the first 255 characters of sys_notes with the posted text.
            string id = Sql("SELECT MAX(sys_request_id) FROM request WHERE CAST(sys_notes AS NVARCHAR(255))='laptop broken 19'").ToString();
            Assert.Equal("General", Sql("SELECT sys_requesttype_id FROM request WHERE sys_request_id=@p0", int.Parse(id)));
            c.Get("EReqInfo.aspx?sys_request_id=" + id);
            Assert.Contains("laptop broken 19", c.Html);
            // The class's end-user form holds the end user, so the request is in his own list.
            c.Get("EUserRequest.aspx?status=open");
            Assert.Contains("EReqInfo.aspx?sys_request_id=" + id + "\"", c.Html);
        }

        [Fact]
        public void AnalystListLayoutIsCopiedToTheDefault()
        {
            // The default layout is first reset to an empty request element, so the equality check
            // below can only pass through the copy.
            Sql("UPDATE resultsetprofile SET sys_resultsetprofile_xml='<request/>' WHERE sys_resultsetprofile_id='defaultrequest'");
            SiteClient c = SiteClient.Analyst();
            c.Get("FormDesignerResultSetCopyToDef.aspx");
            // The search for Admin is limited to the ddReq select's own HTML, so an Admin option
            // in another list on the page cannot be picked.
            var v = SiteClient.Values("ddReq", Option(Regex.Match(c.Html, "name=\"ddReq\".*?</select>", RegexOptions.Singleline).Value, "Admin"));
            c.Post(v, "imgSave");
            Assert.Contains("Updated.", c.Html);
            // After the copy, admin's request layout and the default profile must hold the same
            // XML.
            Assert.Equal(Sql("SELECT sys_request_resultset_xml FROM [user] WHERE sys_username='admin'"),
                Sql("SELECT sys_resultsetprofile_xml FROM resultsetprofile WHERE sys_resultsetprofile_id='defaultrequest'"));
        }

        [Fact]
        public void ReportLayoutImageAndPdfSettingsAreSaved()
        {
            // The report starts with an empty header. The image and PDF settings are then looked
            // for in its content XML.
            Sql("INSERT INTO report (sys_report_name, sys_report_content, sys_report_resaccess) VALUES ('report19', '<report><header></header></report>', 'false')");
            string id = Sql("SELECT MAX(sys_report_id) FROM report").ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportLayoutIMG.aspx?view=screen&sys_report_id=" + id + "&global=&element=");
            c.Post(SiteClient.Values("textImgSrc", "logo19.png", "textLeft", "10", "textTop", "5", "textWidth", "50", "textHeight", "20"), "imgSave");
            // The image's source and each position and size field must appear as the attributes
            // and text of one image1 element.
            Assert.Contains("<image1 left=\"10\" top=\"5\" width=\"50\" height=\"20\">logo19.png</image1>", (string)Sql("SELECT sys_report_content FROM report WHERE sys_report_id=@p0", int.Parse(id)));
            c.Get("ReportLayoutPdfSetting.aspx?view=pdf&sys_report_id=" + id + "&global=&element=");
            c.Post(SiteClient.Values("ddlPageOrientation", "Landscape", "textBoxHeaderText", "Head19"), "imgSave");
            string xml = (string)Sql("SELECT sys_report_content FROM report WHERE sys_report_id=@p0", int.Parse(id));
            Assert.Contains("PageOrientation=\"Landscape\"", xml);
            Assert.Contains("HeaderText=\"Head19\"", xml);
        }

        [Fact]
        public void PdfSettingsWithANonNumericMarginAreNotSaved()
        {
            Sql("INSERT INTO report (sys_report_name, sys_report_content, sys_report_resaccess) VALUES ('report19b', '<report><header></header></report>', 'false')");
            string id = Sql("SELECT MAX(sys_report_id) FROM report").ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportLayoutPdfSetting.aspx?view=pdf&sys_report_id=" + id + "&global=&element=");
            // A non-numeric left margin must save nothing, so no pdf element may appear in the
            // content.
            c.Post(SiteClient.Values("textBoxLeftMargin", "ten"), "imgSave");
            Assert.DoesNotContain("<pdf", (string)Sql("SELECT sys_report_content FROM report WHERE sys_report_id=@p0", int.Parse(id)));
            // Posting a numeric margin afterwards is saved as the Margin_Left attribute.
            c.Post(SiteClient.Values("textBoxLeftMargin", "10"), "imgSave");
            Assert.Contains("Margin_Left=\"10\"", (string)Sql("SELECT sys_report_content FROM report WHERE sys_report_id=@p0", int.Parse(id)));
        }

        /// <summary>The postback target of the first link button of the given id.</summary>
        private static string LinkTarget(string html, string id)
        {
            // The target must end in "$" followed by the id, and the first such link button in the
            // page is taken. [^&]* stops at the encoded quote.
            Match m = Regex.Match(html, "__doPostBack\\(&#39;([^&]*\\$" + id + ")&#39;");
            Assert.True(m.Success, "no link button " + id);
            return m.Groups[1].Value;
        }

        [Fact]
        public void ChangeApproverIsAddedAndApproves()
        {
            // admin is allowed to manage the approver list before the approval page is opened.
            Sql("UPDATE [user] SET sys_manageapproverlist=1 WHERE sys_username='admin'");
            string change = "7" + (DateTime.Now.Ticks % 100000);
            SiteClient c = SiteClient.Analyst();
            c.Get("ChangeApproval.aspx?sys_change_id=" + change);
            c.Post(null, "btnAddUserPre");
            // btnAddUserPre opens the choice, and the btnAddUser link adds admin as an approver of
            // the change.
            c.PostBack(LinkTarget(c.Html, "btnAddUser"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM changeapproval WHERE sys_change_id=@p0 AND sys_username='admin'", int.Parse(change)));
            c.PostBack(LinkTarget(c.Html, "btnState"));
            // The state dialog is opened from the row's btnState link, and Approved is chosen by
            // its option text.
            c.Post(SiteClient.Values("dialogState$ddState", Option(c.Html, "Approved")), "dialogState$btnUpdState");
            // Count only converts the first column of the first row, so here it reads the approval
            // state itself and expects 2 after approving.
            Assert.Equal(2, Count("SELECT sys_approval_state FROM changeapproval WHERE sys_change_id=@p0", int.Parse(change)));
        }

        [Fact]
        public void ChangeApprovalDependencyIsAuditedAsTheUserWhoTicksIt()
        {
            string change = "5" + (DateTime.Now.Ticks % 100000);
            // Two pending approvals are inserted directly: admin's first, then approver19's. Their
            // ids make up the box name below.
            Sql("INSERT INTO changeapproval (sys_change_id, sys_username, sys_approval_state) VALUES (@p0, 'admin', 0)", int.Parse(change));
            string own = Sql("SELECT MAX(sys_changeapproval_id) FROM changeapproval").ToString();
            Sql("INSERT INTO changeapproval (sys_change_id, sys_username, sys_approval_state) VALUES (@p0, 'approver19', 0)", int.Parse(change));
            string other = Sql("SELECT MAX(sys_changeapproval_id) FROM changeapproval").ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ChangeApproval.aspx?sys_change_id=" + change);
            // Admin's approval (the first row) is made to depend on the other approver's.
            c.PostBack(LinkTarget(c.Html, "btnDependency"));
            // The dependency box is named with admin's approval id, then "_", then the other
            // approval's id.
            string box = Regex.Match(c.Html, "name=\"([^\"]*dgApprvalDepd\\$[^\"]*\\$" + own + "_" + other + ")\"").Groups[1].Value;
            Assert.NotEqual("", box);
            c.PostBack(box, "", SiteClient.Values(box, "on"));
            // The audit row for the new dependency must name admin, the user who ticked the box.
            // LOWER makes the comparison ignore case.
            Assert.Equal("admin", Sql("SELECT LOWER(sys_user) FROM auditchange WHERE sys_change_id=@p0 AND sys_changedfield='sys_changeapprovaldependson_id'", int.Parse(change)));
        }

        [Fact]
        public void CabTemplateApproverIsAddedOnce()
        {
            string type = "Type" + DateTime.Now.Ticks;
            SiteClient c = SiteClient.Analyst();
            // The request type is unique by ticks, so the template starts with no approvers.
            c.Get("LibChgReqTypeCabTemplate.aspx?sys_change_requesttype_id=" + type);
            c.Post(null, "btnAddUserPre");
            // The add link's target is read once and reused for the second add, after the choice
            // is opened again.
            string add = LinkTarget(c.Html, "btnAddUser");
            c.PostBack(add);
            c.Post(null, "btnAddUserPre");
            c.PostBack(add);
            Assert.Contains("is already in the approver list.", c.Html);
            // Adding the same approver twice must report it and leave one template row for the
            // type.
            Assert.Equal(1, Count("SELECT COUNT(*) FROM changeapprovaltemplate WHERE sys_change_requesttype_id=@p0", type));
        }

        [Fact]
        public void AssetApplicationsAreListedWhenAssetAuditIsOn()
        {
            string app = "Editor" + DateTime.Now.Ticks;
            // The application rows go into the asset database through AssetDA.ConnectionString,
            // not the help desk database.
            Database.Scalar(AssetDA.ConnectionString, "INSERT INTO APPLICATIONS (_NAME, _PUBLISHER, _IGNORED) VALUES (@p0, 'Pub19', 0)", new SqlParameter("@p0", app));
            string appId = Database.Scalar(AssetDA.ConnectionString, "SELECT MAX(_APPLICATIONID) FROM APPLICATIONS").ToString();
            // The instance ties the new application, version 1.9, to asset 919, the asset the info
            // page is opened with.
            Database.Scalar(AssetDA.ConnectionString, "INSERT INTO APPLICATION_INSTANCES (_ASSETID, _APPLICATIONID, _VERSION) VALUES (919, @p0, '1.9')", new SqlParameter("@p0", int.Parse(appId)));
            SiteClient c = SiteClient.Analyst();
            // The request settings page reloads the settings the site holds.
            Sql("UPDATE [setting] SET sys_setting_value='true' WHERE sys_setting_name='appawenabled'");
            c.Get("SysReq.aspx");
            // Saving the request settings with nothing posted makes the page reload the settings,
            // picking up appawenabled set just above.
            c.Post(null, "imgSave");
            c.Get("AWAssetAppInfo.aspx?AssetID=919");
            Assert.Contains(app, c.Html);
            Assert.Contains("Pub19", c.Html);
        }

        [Fact]
        public void ProblemAndChangeCommentsAreListedAndDeleted()
        {
            string problem = NewProblem("comment problem 19");
            // The problem comment is visible to end users and is deleted below by its id.
            Sql("INSERT INTO comments (sys_problem_id, sys_commentdate, sys_commentsubject, sys_comment, sys_comment_user, sys_visible_euser) VALUES (@p0, @p1, 'subject 19', 'printer back 19', 'admin', 1)", int.Parse(problem), DateTime.Now);
            string id = Sql("SELECT MAX(sys_comment_id) FROM comments").ToString();
            string change = "6" + (DateTime.Now.Ticks % 100000);
            // A second comment belongs to a change instead of a problem. It is only checked for
            // being listed.
            Sql("INSERT INTO comments (sys_change_id, sys_commentdate, sys_commentsubject, sys_comment, sys_comment_user, sys_visible_euser) VALUES (@p0, @p1, 'change subject 19', 'rollout 19', 'admin', 1)", int.Parse(change), DateTime.Now);
            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemCommentInline.aspx?sys_problem_id=" + problem);
            Assert.Contains("printer back 19", c.Html);
            // The comment to delete is named through textNameH, and the returned page must no
            // longer show it.
            c.Post(SiteClient.Values("textNameH", id), "btnDel");
            Assert.DoesNotContain("printer back 19", c.Html);
            Assert.Equal(0, Count("SELECT COUNT(*) FROM comments WHERE sys_comment_id=@p0", int.Parse(id)));
            // The change comment page is opened by the change id the comment was inserted with.
            c.Get("ChangeCommentInline.aspx?sys_change_id=" + change);
            Assert.Contains("rollout 19", c.Html);
        }
    }
}
