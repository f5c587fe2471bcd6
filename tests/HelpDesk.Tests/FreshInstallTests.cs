// What a fresh install's seeded data must hold for the jobs that read it (db/seed.sql): the closed
// request status is the one the code writes and counts, status 0.
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class FreshInstallTests
    {
        public FreshInstallTests() { Use(); }

        [Fact]
        public void RequestClosedByAClassChangeIsAtTheClosedStatus()
        {
            string cls = Unique("Move");
            Db("INSERT INTO requestclass (sys_requestclass_id, sys_requestclass_desc) VALUES (@c, @c)", new SqlParameter("@c", cls));
            string id = Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_requestclass_id, sys_eusername) VALUES (1, GETDATE(), '(Default)', 'enduser'); SELECT SCOPE_IDENTITY()").ToString();
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ReqChgClass.aspx?sys_request_id=" + id);
                c.Post(new Dictionary<string, string> { { "textReqId", id }, { "action", "radioClose" } }, "imgSave");
                Assert.Equal("Closed", Db("SELECT s.sys_status FROM request r JOIN status s ON s.sys_status_id = r.sys_requeststatus WHERE r.sys_request_id=@id", new SqlParameter("@id", int.Parse(id))));
            }
            finally
            {
                Db("DELETE FROM requestclass WHERE sys_requestclass_id=@c", new SqlParameter("@c", cls));
            }
        }
    }
}
