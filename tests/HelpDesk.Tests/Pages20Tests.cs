// The pages the first commit links to and lacks (issue 20), through the running site.
using System.Data.SqlClient;
using Xunit;

namespace HelpDesk.Tests
{
    public class Pages20Tests
    {
        [Fact]
        public void EndUserListsOwnRequestsByStatus()
        {
            Database.Use();
            string open = Database.Scalar(DataCommon.ConnectionString, "SELECT sys_status_id FROM status WHERE sys_suspend=0").ToString();
            string closed = Database.Scalar(DataCommon.ConnectionString, "SELECT sys_status_id FROM status WHERE sys_suspend=2").ToString();
            string insert = "INSERT INTO request (sys_requeststatus, sys_requestdate, sys_eusername, sys_problemsummary) VALUES (@status, GETDATE(), @user, @summary); SELECT SCOPE_IDENTITY()";
            string openId = Database.Scalar(DataCommon.ConnectionString, insert, new SqlParameter("@status", open), new SqlParameter("@user", "enduser"), new SqlParameter("@summary", "printer jams")).ToString();
            string closedId = Database.Scalar(DataCommon.ConnectionString, insert, new SqlParameter("@status", closed), new SqlParameter("@user", "enduser"), new SqlParameter("@summary", "mail bounced")).ToString();
            string otherId = Database.Scalar(DataCommon.ConnectionString, insert, new SqlParameter("@status", open), new SqlParameter("@user", "someoneelse"), new SqlParameter("@summary", "not mine")).ToString();

            SiteClient c = SiteClient.EndUser();
            c.Get("EUserRequest.aspx?status=open");
            Assert.Contains("EReqInfo.aspx?sys_request_id=" + openId + "\"", c.Html);
            Assert.DoesNotContain("EReqInfo.aspx?sys_request_id=" + closedId + "\"", c.Html);
            Assert.DoesNotContain("EReqInfo.aspx?sys_request_id=" + otherId + "\"", c.Html);
            c.Get("EUserRequest.aspx?status=closed");
            Assert.Contains("EReqInfo.aspx?sys_request_id=" + closedId + "\"", c.Html);
            Assert.DoesNotContain("EReqInfo.aspx?sys_request_id=" + openId + "\"", c.Html);
            c.Get("EUserRequest.aspx?status=all");
            Assert.Contains("mail bounced", c.Html);
            Assert.Contains("printer jams", c.Html);
        }
    }
}
