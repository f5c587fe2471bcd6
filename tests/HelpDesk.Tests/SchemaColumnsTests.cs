// Columns of db/schema.sql that the code reads and writes: the service's
// escalation pass with mail on, the e-mail keyword list, closing a problem with its linked requests and
// a directory server added on its page.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    /// <summary>
    /// Each test writes rows that use schema columns, runs the code that reads them through the
    /// site or through MailTests.Call, and checks the columns it changed.
    /// </summary>
    public class SchemaColumnsTests
    {
        static SchemaColumnsTests() { Database.Use(); }

        /// <summary>
        /// Returns the lowest status id whose sys_suspend is 0, as a string.
        /// </summary>
        static string OpenStatus() { return Db("SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend=0").ToString(); }

        [Fact]
        public void EscalationWithMailOnReadsThePriorityMailColumnsAndEscalates()
        {
            // A priority of its own for the request.
            string pri = Unique("Late");
            Db("INSERT INTO priority (sys_priority_id) VALUES (@p)", new SqlParameter("@p", pri));
            // The request dates from three hours ago. Its respond time and all three escalation
            // times are two hours past, and its resolve time one hour past, so all five deadlines
            // have passed.
            string id = Db("INSERT INTO request (sys_requestpriority, sys_requeststatus, sys_requestclass_id, sys_requestdate, sys_respond, sys_resolve, sys_escalate1, sys_escalate2, sys_escalate3) " +
                "VALUES (@p, @s, '(Default)', DATEADD(hour, -3, GETDATE()), DATEADD(hour, -2, GETDATE()), DATEADD(hour, -1, GETDATE()), DATEADD(hour, -2, GETDATE()), DATEADD(hour, -2, GETDATE()), DATEADD(hour, -2, GETDATE())); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@p", pri), new SqlParameter("@s", OpenStatus())).ToString();
            // The mail-escalation setting is kept. A null here leaves the setting out again after
            // the test.
            object old = Db("SELECT sys_setting_value FROM setting WHERE sys_setting_name='appemailescflag'");
            // Deleting before inserting leaves exactly one appemailescflag row, set to 'true',
            // whether or not one existed.
            Db("DELETE FROM setting WHERE sys_setting_name='appemailescflag'; INSERT INTO setting (sys_setting_name, sys_setting_value) VALUES ('appemailescflag', 'true')");
            try
            {
                // LoadSetting runs after the row is written and again after it is restored, so
                // ProcessReqEsc and the later code see the matching value.
                MailTests.Call("LoadSetting");
                MailTests.Call("ProcessReqEsc");
            }
            finally
            {
                Db("DELETE FROM setting WHERE sys_setting_name='appemailescflag'");
                if (old != null) Db("INSERT INTO setting (sys_setting_name, sys_setting_value) VALUES ('appemailescflag', @v)", new SqlParameter("@v", old));
                MailTests.Call("LoadSetting");
            }
            // The five emailed columns must add up to 5, for example 1 each for respond, resolve
            // and the three escalations.
            Assert.Equal(5, Convert.ToInt32(Db("SELECT sys_respond_emailed + sys_resolve_emailed + sys_escalate1_emailed + sys_escalate2_emailed + sys_escalate3_emailed FROM request WHERE sys_request_id=@id", new SqlParameter("@id", id))));
            // The request and the priority are removed only after the assert.
            Db("DELETE FROM request WHERE sys_request_id=@id; DELETE FROM priority WHERE sys_priority_id=@p", new SqlParameter("@id", id), new SqlParameter("@p", pri));
        }

        [Fact]
        public void KeywordWithAStatusIsListedAgain()
        {
            // Spaces are taken out of the keyword.
            string word = Unique("outage").Replace(" ", "");
            SiteClient c = SiteClient.Analyst();
            c.Get("LibEmailKeyWords.aspx");
            // textOP set to Add puts the dialog into adding. The keyword gets the status from
            // OpenStatus.
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textName", word }, { "dialogInfo$ddReqStatus", OpenStatus() } }, "dialogInfo$btnUpdate");
            c.Get("LibEmailKeyWords.aspx");
            Assert.Contains(">" + word + "</a>", c.Html);
            // The list must show the keyword's status by its name, "Open".
            Assert.Contains(">Open<", c.Html);
        }

        [Fact]
        public void ClosingAProblemClosesItsLinkedRequest()
        {
            // The problem starts at the lowest problem status whose sys_problem_suspend is 0.
            // SCOPE_IDENTITY gives its id.
            string problem = Db("INSERT INTO problem (sys_problem_status, sys_problemdate, sys_problem_summary) VALUES ((SELECT MIN(sys_problem_status_id) FROM problemstatus WHERE sys_problem_suspend=0), GETDATE(), 'switch loops'); SELECT SCOPE_IDENTITY()").ToString();
            string req = Db("INSERT INTO request (sys_requeststatus, sys_requestclass_id, sys_requestdate) VALUES (@s, '(Default)', GETDATE()); SELECT SCOPE_IDENTITY()", new SqlParameter("@s", OpenStatus())).ToString();
            Db("INSERT INTO req_problem_change (sys_request_id, sys_problem_id) VALUES (@r, @p)", new SqlParameter("@r", req), new SqlParameter("@p", problem));
            // The status the problem must end at: the lowest one whose sys_problem_suspend is 2.
            string closed = Db("SELECT MIN(sys_problem_status_id) FROM problemstatus WHERE sys_problem_suspend=2").ToString();
            // A surveyed request closed before another one: the next closure is due a survey (surveyinterval 1).
            Db("INSERT INTO request (sys_requeststatus, sys_requestclosedate) VALUES (0, DATEADD(hour, -2, GETDATE())); INSERT INTO survey (sys_request_id, sys_surveydate) VALUES (SCOPE_IDENTITY(), GETDATE()); " +
                "INSERT INTO request (sys_requeststatus, sys_requestclosedate) VALUES (0, DATEADD(hour, -1, GETDATE()))");

            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemChgStatus.aspx?sys_problem_id=" + problem);
            // The value of the status option labelled Closed is read from the page's dropdown.
            string option = System.Text.RegularExpressions.Regex.Match(c.Html, "<option value=\"(\\d+)\"[^>]*>\\s*Closed\\s*</option>").Groups[1].Value;
            // Saving the status opens a dialog about linked requests. Choosing close there closes
            // them as well.
            c.Post(new Dictionary<string, string> { { "ddStatus", option } }, "imgSaveStatus");
            c.Post(new Dictionary<string, string> { { "dialogClsReq$ddLinkedReq", "close" } }, "dialogClsReq$imgClsLnkReq");
            Assert.EndsWith("/ProblemInfo.aspx", c.Final.AbsolutePath);
            Assert.Equal(closed, Db("SELECT sys_problem_status FROM problem WHERE sys_problem_id=@p", new SqlParameter("@p", problem)).ToString());
            // as DateTime? yields null unless a DateTime came back, so the request must have a
            // close date.
            Assert.NotNull(Db("SELECT sys_requestclosedate FROM request WHERE sys_request_id=@r", new SqlParameter("@r", req)) as DateTime?);
        }

        [Fact]
        public void DirectoryServerAddedOnItsPageIsListedAndReadsAsFirstRun()
        {
            string name = Unique("Branch").Replace(" ", "");
            SiteClient c = SiteClient.Analyst();
            c.Get("UtlImpEUserADList.aspx");
            // A directory server is added through the dialog, with an LDAP URL on the local host.
            // The list returned must name it.
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textName", name }, { "dialogInfo$textLDAPServer", "LDAP://127.0.0.1/dc=example,dc=org" } }, "dialogInfo$btnUpdate");
            Assert.Contains(">" + name + "</a>", c.Html);
            // sys_firstrun is read as text and parsed with Convert.ToBoolean, which accepts "True"
            // and "true".
            Assert.True(Convert.ToBoolean(Db("SELECT sys_firstrun FROM directory WHERE sys_ldap_name=@n", new SqlParameter("@n", name)).ToString()));
        }
    }
}
