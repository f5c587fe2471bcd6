// The end user's new request through the running site (./run.sh test starts it at http://127.0.0.1:8080/): a save
// that the form refuses shows its message in the message dialog, and that dialog offers no Delete.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class EndUserRequestRefusalTests
    {
        static EndUserRequestRefusalTests() { Use(); }

        [Fact]
        public void EmptySummaryIsRefusedInTheMessageDialogWithoutDelete()
        {
            // A request class of the end user's menu whose end-user form requires the Summary.
            string cls = Unique("Req"), desc = Unique("Summary needed");
            Db("INSERT INTO requestclass (sys_requestclass_id, sys_requestclass_desc, sys_requesteuserclass, sys_requestclass_xmlenduserform) SELECT @c, @d, 1, " +
                "REPLACE(sys_requestclass_xmlenduserform, 'userreq=\"false\" width=\"200\" caption=\"\" tabindex=\"\" height=\"\" left=\"720\" top=\"104\"', 'userreq=\"true\" width=\"200\" caption=\"Summary\" tabindex=\"\" height=\"\" left=\"720\" top=\"104\"') " +
                "FROM requestclass WHERE sys_requestclass_id='(Default)'", new SqlParameter("@c", cls), new SqlParameter("@d", desc));
            try
            {
                SiteClient c = SiteClient.EndUser();
                string menu = c.Get(SignInTests.ScriptTarget(c.Html));
                c.Get(WebUtility.HtmlDecode(Regex.Match(menu, "<a href=\"([^\"]*)\" target=\"mainFrm\">New [^<]*\\(" + Regex.Escape(desc) + "\\)</a>").Groups[1].Value));
                Assert.EndsWith("EReqInfo.aspx", c.Final.AbsolutePath);
                c.Post(new Dictionary<string, string> { { "textsys_field23", "" } }, "imgbtnsys_button1");
                Assert.EndsWith("EReqInfo.aspx", c.Final.AbsolutePath);
                Assert.Contains("__VIEWSTATE", c.Html);
                string dialog = Regex.Match(c.Html, "id=\"dialogMsg\".*?id=\"dialogMsg_clientState\"", RegexOptions.Singleline).Value;
                Assert.Contains("You must enter a value in the \"Summary\" field.", WebUtility.HtmlDecode(dialog));
                Assert.DoesNotContain("Delete", dialog);
                Assert.Equal(0, Convert.ToInt32(Db("SELECT COUNT(*) FROM request WHERE sys_requestclass_id=@c", new SqlParameter("@c", cls))));
            }
            finally
            {
                Db("DELETE FROM requestclass WHERE sys_requestclass_id=@c", new SqlParameter("@c", cls));
            }
        }
    }
}
