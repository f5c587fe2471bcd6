// Jobs that were not joined, each through the page or the service that runs it.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    /// <summary>
    /// Every test here seeds rows straight into the database, then drives the site as a signed-in
    /// client. It checks the resulting HTML, the URL the client ended on, or the stored row. Seeded
    /// rows stay in place unless a finally block removes them or puts a shared setting back.
    /// </summary>
    public class JoinedJobsTests
    {
        /// <summary>
        /// A static constructor runs once, before the first test of this class uses the type, so
        /// Database.Use is called ahead of every query below.
        /// </summary>
        static JoinedJobsTests() { Database.Use(); }

        private static string Insert(string sql, string value)
        {
            return Db(sql + "; SELECT SCOPE_IDENTITY()", new SqlParameter("@v", value)).ToString();
        }

        [Fact]
        public void AnUnassignedChangeIsTakenFromTheChangeList()
        {
            // The status is the lowest change status id whose sys_change_suspend is not 2.
            // sys_assignedto is left unset; the test relies on that to find the change under
            // filter=unassigned.
            string id = Insert("INSERT INTO change (sys_change_summary, sys_change_status, sys_changedate) VALUES (@v, (SELECT MIN(sys_change_status_id) FROM changestatus WHERE sys_change_suspend<>2), GETDATE())", Unique("swap the switch"));
            SiteClient c = SiteClient.Analyst();
            c.Get("UserChange.aspx?filter=unassigned");
            // The closing quote after the id keeps a longer id with the same leading digits from
            // matching, for example 12 against 123.
            Assert.Contains("href=\"ChangeTake.aspx?sys_change_id=" + id + "\"", c.Html);
            c.Get("ChangeTake.aspx?sys_change_id=" + id);
            // Posting imgTake with no form values must assign the change to the signed-in analyst
            // and send the client back to the unassigned list. The stored assignee is then
            // compared with the exact text Admin.
            c.Post(null, "imgTake");
            Assert.EndsWith("UserChange.aspx?filter=unassigned", c.Final.PathAndQuery);
            Assert.Equal("Admin", Db("SELECT sys_assignedto FROM change WHERE sys_change_id=@id", new SqlParameter("@id", int.Parse(id))));
        }

        [Fact]
        public void ARequestOpenedFromAReportGoesBackToTheReport()
        {
            string name = Unique("Requests");
            // The request is added before the report so its id is already there when the report
            // grid is run.
            string req = Insert("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_requestclass_id, sys_problemsummary) VALUES (1, GETDATE(), '(Default)', @v)", Unique("projector"));
            // The report content is a Grid over the request table with a link field and the
            // request id field. The report's name is bound as @v.
            string id = Insert("INSERT INTO report (sys_report_name, sys_report_group, sys_report_resaccess, sys_report_content) VALUES (@v, 'request', 'false', "
                + "'<report type=\"Grid\" mastertable=\"request\"><header/><detail><field1 heading=\"Link\">request.LNK</field1><field2 heading=\"ID\">request.sys_request_id|request fields</field2></detail><filter/></report>')", name);
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportRun.aspx?sys_report_id=" + id);
            Assert.Contains("ReqInfo.aspx?sys_request_id=" + req + "\"", c.Html);
            c.Get("ReqInfo.aspx?sys_request_id=" + req);
            // The request page must carry a link whose href starts with ReportRun.aspx?report=.
            // Following it must land on ReportRun.aspx with the numeric sys_report_id, and the
            // page must not show the not-found message.
            c.Get(SiteClient.Link(c.Html, "ReportRun.aspx?report="));
            Assert.EndsWith("ReportRun.aspx?sys_report_id=" + id, c.Final.PathAndQuery);
            Assert.DoesNotContain("The report does not exist.", c.Html);
        }

        [Fact]
        public void HomeScreenChoosesTheListsThatViewChangesAndViewTasksOpen()
        {
            // Two tasks are added for admin: one with status 1 here and one with status 0 on the
            // next line. The task home list chosen below must show the first and hide the second.
            string done = Insert("INSERT INTO action (sys_actionstatus, sys_username, actiondesc, sys_actiondate) VALUES (1, 'admin', @v, GETDATE())", Unique("done"));
            string open = Insert("INSERT INTO action (sys_actionstatus, sys_username, actiondesc, sys_actiondate) VALUES (0, 'admin', @v, GETDATE())", Unique("open"));
            SiteClient c = SiteClient.Analyst();
            // The home choices are saved on the shared admin user. The finally block therefore
            // clears both columns even when an assertion fails, so later tests see admin without a
            // saved home choice.
            try
            {
                c.Get("AnalHomeSetting.aspx");
                // The form posts 3 as the change home and 2 as the task home. The asserts below
                // fix what those choices must open: the unassigned change list, and a task list
                // holding the status-1 task but not the status-0 one.
                c.Post(SiteClient.Values("ddChgHome", "3", "ddActionHome", "2"), "imgSave");
                c.Get("UserChgHome.aspx");
                Assert.EndsWith("UserChange.aspx?filter=unassigned", c.Final.PathAndQuery);
                c.Get("UserTaskHome.aspx");
                Assert.Contains("TaskInfo.aspx?sys_action_id=" + done + "\"", c.Html);
                Assert.DoesNotContain("TaskInfo.aspx?sys_action_id=" + open + "\"", c.Html);
            }
            finally { Db("UPDATE [user] SET sys_chghome=NULL, sys_actionhome=NULL WHERE sys_username='admin'"); }
        }

        [Fact]
        public void AKeyWithACharacterOutsideTheKeyAlphabetIsNotValid()
        {
            // A client that has not signed in posts a customer id and a key to the registration
            // form. The page must answer with the invalid-key message instead of accepting it.
            SiteClient c = new SiteClient();
            c.Get("LicRegKey.aspx");
            c.Post(SiteClient.Values("textCustomerID", "1001", "textLicenceKey", "LLLLL-LLLLL-LLLLL-LLLLL-LLLLL-LLLLL-LLLL"), "imgSave");
            Assert.Contains("The Key is not valid.", c.Html);
        }

        [Fact]
        public void TestSendWithoutAnSmtpUserSendsTheMail()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysEmail.aspx");
            // The SMTP user field is posted empty, together with server, port, sender and
            // recipient, and the dialog's test-send button is pressed. The page must still report
            // that the mail went out.
            c.Post(SiteClient.Values("textSMTPServer", "127.0.0.1", "textSMTPPort", "25", "textSMTPUser", "", "textSMTPEmail", "helpdesk@localhost", "dialogSendEmail$tbToEmail", "enduser@localhost"), "dialogSendEmail$btnTestSend");
            Assert.Contains("Successfully sent out the email.", c.Html);
        }

        [Fact]
        public void AWrongDirectoryPasswordOnImportIsLoggedAsNoConnection()
        {
            // Restore in the finally block receives the list that Enabled returned plus this
            // test's directory name. Whatever the setup changed is put back even when an assertion
            // fails.
            List<string> enabled = DirectoryImportTests.Enabled("euser", "sys_eusername");
            string name = Unique("Wrong password");
            try
            {
                // The directory row is for end users, with sys_auto_imp 0 and a password that the
                // bind is expected to reject.
                string id = Insert("INSERT INTO directory (sys_ldap_name, sys_foruser, sys_ldap_type, sys_ldap_server, sys_ldap_user, sys_ldap_pass, sys_filter_emptyemail, sys_auto_imp, sys_def_pass) "
                    + "VALUES (@v, 'euser', 'Active Directory', 'LDAP://127.0.0.1/dc=helpdesk,dc=local', 'cn=admin,dc=helpdesk,dc=local', 'wrong', 'true', '0', 'welcome')", name);
                // The directoryincl insert names no columns, so its values must follow the table's
                // column order: the directory id, then the included path.
                Db("INSERT INTO directoryincl VALUES (@id, 'LDAP://127.0.0.1/ou=Customers,dc=helpdesk,dc=local')", new SqlParameter("@id", int.Parse(id)));
                SiteClient c = SiteClient.Analyst();
                c.Get("UtlImpEUserADList.aspx");
                // textIDH carries the directory id into the import confirm dialog before its
                // import button is posted.
                c.Post(SiteClient.Values("textIDH", id), "dialogImpConfirm$btnImp");
                c.Get("UtlImportADEUserVWLog.aspx?sys_ldap_id=" + id);
                // The log list must link to a file whose name contains AD_EUser followed by the
                // directory id. That file must record the failed connection to the included path,
                // and the filter page must report that the server cannot be reached.
                Assert.Contains("Cannot connect to:LDAP://127.0.0.1/ou=Customers", c.Get(SiteClient.Link(c.Html, "AD_EUser" + id)));
                Assert.Contains("Cannot connect to LDAP Server", c.Get("UtlImpADFilter.aspx?type=euser&sys_ldap_id=" + id + "&sys_ldap_name=" + Uri.EscapeDataString(name)));
            }
            finally { DirectoryImportTests.Restore("euser", "sys_eusername", enabled, name); }
        }

        [Fact]
        public void TheRespondPointReassignmentMailNamesTheNewAssignee()
        {
            // Spaces are stripped from the Unique result because the same text serves as user
            // name, priority id and the local part of the mail address. The cleanup in the finally
            // block deletes by exactly these two values.
            string user = Unique("esc").Replace(" ", ""), email = user + "@localhost";
            // The current appemailescflag value is kept so the finally block can write it back.
            // When the lookup gives null, false is written instead.
            object flag = Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appemailescflag'");
            // Deleting before inserting leaves exactly one appemailescflag row set to true,
            // whether or not the setting existed before.
            Db("DELETE FROM [setting] WHERE sys_setting_name='appemailescflag'; INSERT INTO [setting] (sys_setting_name, sys_setting_value) VALUES ('appemailescflag', 'true')");
            // The new priority names the new user both as the respond assignee and as the first
            // escalation assignee, so the escalation mail must go to that user's address.
            Db("INSERT INTO [user] (sys_username, sys_forename, sys_surname, sys_email) VALUES (@u, 'Nora', 'Quinn', @e); INSERT INTO priority (sys_priority_id, sys_autores_assignto, sys_autoesc1_assignto) VALUES (@u, @u, @u)",
                new SqlParameter("@u", user), new SqlParameter("@e", email));
            try
            {
                // sys_respond is set five minutes in the past, so the request has already passed
                // its respond point when ProcessReqEsc runs. Its priority is the new user's name,
                // bound as @v.
                Insert("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_requestclass_id, sys_requestpriority, sys_respond) VALUES ((SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend<>2), GETDATE(), '(Default)', @v, DATEADD(mi, -5, GETDATE()))", user);
                DirectoryImportTests.Service().Call("ProcessReqEsc");
                // The body is cast to NVARCHAR(MAX) so it comes back as text. Its greeting must
                // carry the forename and surname given to the inserted user.
                Assert.Contains("Dear Nora Quinn,", Db("SELECT CAST(sys_mail_body AS NVARCHAR(MAX)) FROM mail WHERE sys_mail_to=@e", new SqlParameter("@e", email)).ToString());
            }
            finally
            {
                // Rows are removed in dependency order: mail, then the request, then the priority
                // that names the user, then the user. Last, the saved flag value goes back in.
                Db("DELETE FROM mail WHERE sys_mail_to=@e; DELETE FROM request WHERE sys_requestpriority=@u; DELETE FROM priority WHERE sys_priority_id=@u; DELETE FROM [user] WHERE sys_username=@u; UPDATE [setting] SET sys_setting_value=@f WHERE sys_setting_name='appemailescflag'",
                    new SqlParameter("@e", email), new SqlParameter("@u", user), new SqlParameter("@f", flag ?? "false"));
            }
        }
    }
}
