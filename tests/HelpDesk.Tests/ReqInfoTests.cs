// The analyst's request info page (ReqInfo.aspx) through the running site: a request opened from the
// analyst's request list, a change saved and read back, a new request created from its class, and the
// checks the save rests on.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;

namespace HelpDesk.Tests
{
    public class ReqInfoTests
    {
        static ReqInfoTests() { Database.Use(); }

        private static object Db(string sql, params SqlParameter[] p)
        {
            return Database.Scalar(DataCommon.ConnectionString, sql, p);
        }

        private static string Unique(string text)
        {
            return text + " " + Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        /// <summary>An open request of the Default class assigned to admin, so that it shows in admin's list.</summary>
        private static string NewRequest(string notes)
        {
            return Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_requestclass_id, sys_problemsummary, sys_notes, sys_assignedto, sys_eusername) VALUES ((SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend<>2), GETDATE(), 'Default', @n, @n, 'admin', 'enduser'); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@n", notes)).ToString();
        }

        private static string Notes(string id)
        {
            return Db("SELECT CAST(sys_notes AS NVARCHAR(255)) FROM request WHERE sys_request_id=@id", new SqlParameter("@id", int.Parse(id))).ToString();
        }

        [Fact]
        public void RequestOpensFromTheListAndSavesAChange()
        {
            string notes = Unique("printer jams"), changed = Unique("toner empty");
            string id = NewRequest(notes);
            SiteClient c = SiteClient.Analyst();
            c.Get("UserRequest.aspx?user=admin");
            string link = SiteClient.Link(c.Html, "ReqInfo.aspx?sys_request_id=" + id);
            c.Get(link);
            Assert.Equal(notes, c.Fields()["textsys_field16"].Trim());

            c.Post(new Dictionary<string, string> { { "textsys_field16", changed } }, "imgbtnsys_button1");
            Assert.Contains("UserRequest.aspx", c.Final.PathAndQuery);
            Assert.Equal(changed, Notes(id));
            c.Get(link);
            Assert.Equal(changed, c.Fields()["textsys_field16"].Trim());
        }

        [Fact]
        public void NewRequestIsCreatedFromItsClass()
        {
            string notes = Unique("mouse lost");
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqInfo.aspx?reqclass=Default");
            Assert.Contains("textsys_field16", c.Html);
            c.Post(new Dictionary<string, string> { { "textsys_field16", notes }, { "sys_requesttype_idH", "General" } }, "imgbtnsys_button1");
            string id = Db("SELECT MAX(sys_request_id) FROM request WHERE CAST(sys_notes AS NVARCHAR(255))=@n", new SqlParameter("@n", notes)).ToString();
            Assert.NotEqual("", id);
            Assert.Equal("Default", Db("SELECT sys_requestclass_id FROM request WHERE sys_request_id=@id", new SqlParameter("@id", int.Parse(id))));
            c.Get("ReqInfo.aspx?sys_request_id=" + id);
            Assert.Equal(notes, c.Fields()["textsys_field16"].Trim());
        }

        [Fact]
        public void SaveRefusesAnEmptyRequiredFieldAndMissingRequestsAreReported()
        {
            string id = NewRequest(Unique("screen flickers"));
            string xml = Db("SELECT CAST(sys_requestclass_xmluserform AS NVARCHAR(4000)) FROM requestclass WHERE sys_requestclass_id='Default'").ToString();
            // The analyst's own layout of the class form, with the notes required.
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('admin', 'request', 'Default', @x)",
                new SqlParameter("@x", xml.Replace("userreq=\"false\" width=\"500\"", "userreq=\"true\" width=\"500\"")));
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ReqInfo.aspx?sys_request_id=" + id);
                c.Post(new Dictionary<string, string> { { "textsys_field16", "" } }, "imgbtnsys_button1");
                Assert.Contains("You must enter a value in the", c.Html);
                Assert.NotEqual("", Notes(id));
            }
            finally
            {
                Db("DELETE FROM userform WHERE username='admin' AND formtype='request' AND formname='Default'");
            }

            SiteClient a = SiteClient.Analyst();
            a.Get("ReqInfo.aspx?sys_request_id=999999");
            Assert.Contains("Couldn't find this", a.Html);
        }
    }
}
