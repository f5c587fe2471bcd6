// The mail templates of web/Data/emailbodies: a notice queued from its template through the running site,
// and the body editor (Libraries > Email Settings & Bodies) loading and saving a template.
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    public class EmailTemplateTests
    {
        /// <summary>
        /// The instance constructor runs before every test, because xUnit creates a new instance
        /// for each test.
        /// </summary>
        public EmailTemplateTests() { Database.Use(); }

        static object Sql(string sql, params object[] values)
        {
            var ps = new SqlParameter[values.Length];
            for (int i = 0; i < values.Length; i++) ps[i] = new SqlParameter("@p" + i, values[i]);
            return Database.Db(sql, ps);
        }

        [Fact]
        public void EndUsersNewRequestQueuesItsAcknowledgementFromTheTemplate()
        {
            string notes = Database.Unique("screen flickers");
            SiteClient c = SiteClient.EndUser();
            c.Get("EReqInfo.aspx?reqclass=(Default)");
            // Posts only the notes field and presses the form's first button. Every other field
            // keeps the value the page served.
            c.Post(new Dictionary<string, string> { { "textsys_field16", notes } }, "imgbtnsys_button1");
            // A saved request ends on the end user's request list, and Final holds the address
            // after any redirect.
            Assert.EndsWith("EUserRequest.aspx", c.Final.AbsolutePath);
            // The notes are cast to NVARCHAR(255) so that they can be compared with = against the
            // unique text. MAX picks the newest match.
            string id = Sql("SELECT MAX(sys_request_id) FROM request WHERE CAST(sys_notes AS NVARCHAR(255))=@p0", notes).ToString();
            // The subject the acknowledgement is expected to carry: the request id, then ": ".
            string subject = "Request " + id + " has been received: ";
            // The queued mail is found by recipient and exact subject. Its body must start the
            // greeting from the template.
            Assert.Contains("Dear Test User,", (string)Sql("SELECT sys_mail_body FROM [mail] WHERE sys_mail_to='enduser@localhost' AND sys_mail_subject=@p0", subject));
            // Deletes the queued mail so later runs do not find it.
            Sql("DELETE FROM [mail] WHERE sys_mail_subject=@p0", subject);
        }

        [Fact]
        public void BodyEditorLoadsAndSavesATemplate()
        {
            // Reads the template before editing it, so finally can write the shipped text back
            // even when an assert fails.
            string file = Path.Combine(Database.Root, "web/Data/emailbodies/req_close_enduser.xml"), old = File.ReadAllText(file);
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("LibEmailBody.aspx");
                // The open button's name is taken from the element whose ReqClass, MailType and
                // Title attributes match the "request is closed, notify end user" template.
                c.Post(null, Regex.Match(c.Html, "name=\"([^\"]*)\" ReqClass=\"\\(Default\\)\" MailType=\"request\" Title=\"Request is closed \\(Notify End User\\)\"").Groups[1].Value);
                // The dialog's subject field must show the stored subject with its {{…}}
                // placeholders unchanged.
                Assert.Equal("{{request}} {{sys_request_id}} closed: {{sys_problemsummary}}", c.Fields()["dialogMailBody$textSubject"]);
                // Saves a new subject and an HTML body that both hold placeholders.
                c.Post(new Dictionary<string, string> { { "dialogMailBody$textSubject", "Closed: {{sys_request_id}}" }, { "dialogMailBody$htmlBody", "<p>Done, {{sys_euser_forename}}.</p>" } }, "dialogMailBody$btnSaveBody");
                string xml = File.ReadAllText(file);
                // The subject is written to the file as it was posted.
                Assert.Contains("<subject>Closed: {{sys_request_id}}</subject>", xml);
                // The body's HTML is stored escaped as &lt; and &gt; inside the body element.
                Assert.Contains("<body>&lt;p&gt;Done, {{sys_euser_forename}}.&lt;/p&gt;</body>", xml);
            }
            finally
            {
                File.WriteAllText(file, old);
            }
        }
    }
}
