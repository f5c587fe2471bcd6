// A fresh install acts as its settings pages show (db/schema.sql, db/seed.sql): the shipped administrator, whose
// suspend right is unset and shown as "Yes (Retrospective)", puts a request On Hold through the status page; Request
// Settings shows the shipped spawn closure and duration display as chosen values, and its spawn closure ("Only after
// children are closed") refuses to close a parent whose spawned child is open.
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

        [Fact]
        public void RequestSettingsShowTheShippedSpawnClosureAndDurationDisplay()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysReq.aspx");
            Assert.Matches("name=\"ddSpawnClosure\"[^>]*>\\s*<option value=\"\" selected=\"selected\">\\s*Allow \\(Only after children are closed\\)", c.Html);
            Assert.Matches("name=\"ddStatDurDisp\"[^>]*>\\s*<option value=\"hrsmins\" selected=\"selected\">", c.Html);
        }

        [Fact]
        public void ParentWithAnOpenSpawnedChildIsNotClosed()
        {
            string parent = ReqInfoTests.NewRequest(Unique("office move")), open = Status(parent);
            Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_requestclass_id, sys_requestparent_id, sys_requestlinktype) VALUES (@s, GETDATE(), '(Default)', @p, 1)",
                new SqlParameter("@s", int.Parse(open)), new SqlParameter("@p", int.Parse(parent)));
            SiteClient c = StatusPage(parent);
            c.Post(SiteClient.Values("ddStatus", Db("SELECT sys_status_ID FROM status WHERE sys_suspend=2").ToString()), "imgSaveStatus");
            Assert.Contains("as it contains spawned Requests that are not yet closed.", c.Html);
            Assert.Equal(open, Status(parent));
        }
    }
}
