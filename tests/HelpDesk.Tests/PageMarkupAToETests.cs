// Page markup a user can read, pages A to E, through the running site: a request's cost transactions
// page, opened from the request's Costs › Add, has a caption before each box of the summary, the labour and the
// item, and a labour line refused for an analyst with no hourly rate shows its message inside the message dialog.
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class PageMarkupAToETests
    {
        static PageMarkupAToETests() { Use(); }

        [Fact]
        public void CostTransactionBoxesHaveCaptionsAndARefusedRateShowsInTheMessageDialog()
        {
            string user = Unique("norate").Replace(" ", "");
            Db("INSERT INTO [user] (sys_username, sys_userpwd, sys_forename, sys_surname, sys_email, sys_disabled) VALUES (@u, 'x', 'Noel', 'Rate', 'noel@localhost', 0)", new SqlParameter("@u", user));
            string request = Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_problemsummary) VALUES (1, GETDATE(), @s); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@s", Unique("Costed"))).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqCost.aspx?sys_request_id=" + request);
            c.Get(SiteClient.Link(c.Html, "CostTransn.aspx"));

            foreach (string box in new[] { "Date|dpDate", "Summary|textSummary", "Labour Description|textLabourDesc", "Start|dpLabourStart", "Finish|dpLabourFinish",
                "Rate|textLabourCost", "Labour Total|textLabourTotal", "Item|ddCostItems", "Item Description|textItemDesc", "Cost|textItemCost",
                "Quantity|textItemQty", "Item Total|textItemTotal" })
                Assert.Matches(new Regex("(^|>|\\s)" + box.Split('|')[0] + " <(input|select)[^>]*name=\"" + box.Split('|')[1] + "\""), c.Html);
            Assert.Matches("<span id=\"lbUser\"[^>]*>Analyst</span> <select[^>]*name=\"ddLabourUser\"", c.Html);
            Assert.Matches("<div id=\"dialogMsg\"[^>]*display:none", c.Html);

            c.PostBack("ddLabourUser", "", SiteClient.Values("ddLabourUser", user));
            c.Post(SiteClient.Values("textLabourDesc", "Replaced the fuser"), "btnAddLabour");
            Assert.DoesNotMatch("<div id=\"dialogMsg\"[^>]*display:none", c.Html);
            Assert.Matches(new Regex("<div id=\"dialogMsg\"[^>]*>(?:(?!<div id=).)*<span id=\"dialogMsg_lbMsg\"[^>]*>Analyst hourly rate is not yet set\\.", RegexOptions.Singleline), c.Html);
            Assert.Equal(0, System.Convert.ToInt32(Db("SELECT COUNT(*) FROM costtransaction WHERE sys_costtransaction=@u", new SqlParameter("@u", user))));
        }
    }
}
