// A fresh install acts as its settings pages show (db/schema.sql, db/seed.sql): the shipped administrator, whose
// suspend right is unset and shown as "Yes (Retrospective)", puts a request On Hold through the status page.
using System.Data.SqlClient;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class FreshInstallSettingsTests
    {
        static FreshInstallSettingsTests() { Use(); }

        static string Status(string id)
        {
            return Db("SELECT sys_requeststatus FROM request WHERE sys_request_id=@id", new SqlParameter("@id", int.Parse(id))).ToString();
        }

        /// <summary>Opens the request's status page from its request page (the form's button 2).</summary>
        static SiteClient StatusPage(string id)
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqInfo.aspx?sys_request_id=" + id);
            c.Post(null, "imgbtnsys_button2");
            Assert.EndsWith("ReqChgStatus.aspx?sys_request_id=" + id, c.Final.PathAndQuery);
            return c;
        }

        [Fact]
        public void ShippedAdministratorPutsARequestOnHold()
        {
            string id = ReqInfoTests.NewRequest(Unique("toner low"));
            string hold = Db("SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend=1").ToString();
            SiteClient c = StatusPage(id);
            c.Post(SiteClient.Values("ddStatus", hold), "imgSaveStatus");
            Assert.DoesNotContain("You do not have rights to do this.", c.Html);
            c.Post(null, "dialogReqSuspension$imgChgStatus");
            Assert.Equal(hold, Status(id));
        }
    }
}
