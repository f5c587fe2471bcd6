// Sign-in through the real pages of the running site (./run.sh test starts it at http://127.0.0.1:8080/):
// an analyst reaches the request list, an end user reaches the end-user home, a wrong password is refused.
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    public class SignInTests
    {
        /// <summary>The address the sign-in transfer page sends the browser to (its script sets location.href).</summary>
        public static string ScriptTarget(string html)
        {
            // The transfer page's script holds its onward address in a quoted var url string.
            Match m = Regex.Match(html, "var url = \"([^\"]*)\"");
            // On failure the message carries the whole page, so the missing address can be seen.
            Assert.True(m.Success, "no onward address in: " + html);
            // Regex.Unescape turns backslash escapes in the captured script string back into plain
            // characters.
            return Regex.Unescape(m.Groups[1].Value);
        }

        [Fact]
        public void AnalystSignsInAndSeesRequestList()
        {
            SiteClient c = new SiteClient();
            c.Get("login.aspx");
            // The login list's link is only checked to point at LoginUser.aspx; c is then replaced
            // by the client from SiteClient.Analyst(), whose page ScriptTarget reads.
            c.Get(SiteClient.Link(c.Html, "LoginList.aspx"));
            string login = SiteClient.Link(c.Html, "LoginUser.aspx");
            c = SiteClient.Analyst();
            Assert.Contains("LoginUser.aspx", login);
            string next = ScriptTarget(c.Html);
            Assert.StartsWith("Analyst.aspx", next);
            c.Get(next);
            c.Get(SiteClient.Link(c.Html, "AnalystMenu.aspx"));
            c.Get(SiteClient.Link(c.Html, "Analyst_Home.aspx"));
            // The analyst home must end on UserRequest.aspx, compared without case, and show the
            // request table tblReq.
            Assert.EndsWith("UserRequest.aspx", c.Final.AbsolutePath, StringComparison.OrdinalIgnoreCase);
            Assert.Contains("tblReq", c.Html);
        }

        [Fact]
        public void EndUserSignsInAndReachesHome()
        {
            SiteClient c = SiteClient.EndUser();
            string next = ScriptTarget(c.Html);
            Assert.StartsWith("EUser.aspx", next);
            c.Get(next);
            c.Get(SiteClient.Link(c.Html, "EUserHome.aspx"));
            // Reaching the home without passing through Trn2Login shows the end user stayed signed
            // in.
            Assert.DoesNotContain("Trn2Login", c.Final.AbsolutePath);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            SiteClient c = new SiteClient();
            string html = c.SignIn("LoginUser.aspx?form=&brand=", "admin", "wrong");
            // A refused sign-in stays on LoginUser.aspx and shows the invalid-password message.
            Assert.EndsWith("LoginUser.aspx", c.Final.AbsolutePath, StringComparison.OrdinalIgnoreCase);
            Assert.Contains("Your username / password was not valid.", html);
        }

        [Fact]
        public void EndUserPasswordBoxWithAHeightStaysMasked()
        {
            const string update = "UPDATE formprofile SET sys_formprofile_xml=@x WHERE sys_formprofile_id='standaloneloginenduser'";
            // The original form profile XML is kept so that finally can put it back even when an
            // assertion fails.
            string xml = Database.Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='standaloneloginenduser'").ToString();
            try
            {
                // The regex gives height="2" to the element whose text is sys_userpwd, which is
                // the password box.
                Database.Db(update, new SqlParameter("@x", Regex.Replace(xml, "height=\"\"([^>]*>sys_userpwd<)", "height=\"2\"$1")));
                SiteClient c = new SiteClient();
                c.Get("login.aspx?form=enduser");
                c.Get(SiteClient.Link(c.Html, "LoginEUser.aspx"));
                // A password box with a height must still render as a masked input, not as a
                // textarea.
                Assert.Matches("<input[^>]*type=\"password\"", c.Html);
                Assert.DoesNotContain("<textarea", c.Html);
            }
            finally { Database.Db(update, new SqlParameter("@x", xml)); }
        }
    }
}
