// The control library's explorer bar, the inline comment frame and the drop-down through their pages: a report
// group of Manage Reports opens from its header, the inline comment frame of a saved request lies below the
// form's controls, and the email settings' group list posts its choice and is saved.
using System;
using System.Data.SqlClient;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    /// <summary>
    /// Each test signs in through SiteClient.Analyst, reads the returned HTML with regular
    /// expressions, and checks the database through Db.
    /// </summary>
    public class ExplorerBarCommentFrameDropDownTests
    {
        /// <summary>
        /// Use runs once, in the static constructor, before the first test of the class; every test
        /// class here starts the same way.
        /// </summary>
        static ExplorerBarCommentFrameDropDownTests() { Use(); }

        [Fact]
        public void SavedReportsGroupOpensFromItsHeader()
        {
            // The report is filed under the group 'request' with a minimal grid definition. The
            // trailing SELECT MAX returns the new report id, which the test then looks for in a
            // ReportRun link.
            string id = Db("INSERT INTO report (sys_report_name, sys_report_group, sys_report_resaccess, sys_report_content) VALUES (@n, 'request', 'false', '<report type=\"Grid\" mastertable=\"request\"><detail/><filter/></report>'); SELECT MAX(sys_report_id) FROM report",
                new SqlParameter("@n", Unique("Open printers"))).ToString();
            SiteClient c = SiteClient.Analyst();
            // The page name is requested exactly as written.
            c.Get("Reporing.aspx");
            // The pattern matches a header image whose id starts with exp, a link with an onclick
            // handler, and then a list hidden with display:none. The tempered part (?!</ul>) keeps
            // the search inside that one list, which must hold this report's run link, and
            // Singleline lets the dot cross line breaks. Group 1 is the image source and group 2
            // is the onclick script.
            Match group = Regex.Match(c.Html, "<img id=\"exp\\w+\" src=\"([^\"]*)\"[^>]*><a [^>]*onclick=\"([^\"]*)\"[^>]*><span[^>]*>[^<]*</span></a></div><ul [^>]*style=\"display:none;\">(?:(?!</ul>).)*\"ReportRun\\.aspx\\?sys_report_id=" + id + "\"", RegexOptions.Singleline);
            Assert.True(group.Success, "the report is not in a group under its header");
            // The handler is HTML-decoded first because the attribute carries its quotes as
            // entities. It must start by toggling the display of the next sibling of the link's
            // parent between 'none' and ''.
            Assert.Matches("^var u=this\\.parentNode\\.nextElementSibling;if\\(u\\)u\\.style\\.display=u\\.style\\.display=='none'\\?'':'none';", HttpUtility.HtmlDecode(group.Groups[2].Value));
            // The image source is resolved against c.Final, the page's final address, so a
            // relative path works; the image must be served with status OK.
            Assert.Equal(HttpStatusCode.OK, c.Http.GetAsync(new Uri(c.Final, group.Groups[1].Value)).Result.StatusCode);
        }

        [Fact]
        public void InlineCommentFrameLiesBelowTheRequestForm()
        {
            // The request is saved with class '(Default)', and SCOPE_IDENTITY returns its id from
            // the same batch.
            string id = Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_requestclass_id, sys_requesttype_id, sys_problemsummary, sys_eusername) VALUES (1, GETDATE(), '(Default)', 'General', @s, 'enduser'); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@s", Unique("Paper jam"))).ToString();
            // The class's form XML is cast to NVARCHAR(MAX) so that it comes back as text for the
            // edit below.
            string xml = Db("SELECT CAST(sys_requestclass_xmluserform AS NVARCHAR(MAX)) FROM requestclass WHERE sys_requestclass_id='(Default)'").ToString();
            // Any existing commentsinline attribute is removed before commentsinline="true" is
            // added to the request element, so the attribute appears only once. The result is
            // stored as admin's own userform for '(Default)'.
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('admin', 'request', '(Default)', @x)",
                new SqlParameter("@x", Regex.Replace(xml, " commentsinline=\"\\w*\"", "").Replace("<request ", "<request commentsinline=\"true\" ")));
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ReqInfo.aspx?sys_request_id=" + id);
                // The top of the inline ReqComment frame is read from its style; the attribute
                // must begin with Top: for the pattern to match.
                int top = int.Parse(Regex.Match(c.Html, "<iframe [^>]*ReqComment\\.aspx\\?inline=true[^>]*style=\"Top:(\\d+)px;").Groups[1].Value);
                // The pattern visits every other element whose style holds a Top value in px; the
                // lookahead leaves out iframes. Group 1 is the whole style and group 2 is the top.
                foreach (Match m in Regex.Matches(c.Html, "<(?!iframe)\\w+ [^>]*style=\"([^\"]*Top:(\\d+)px[^\"]*)\"", RegexOptions.IgnoreCase))
                {
                    Match height = Regex.Match(m.Groups[1].Value, "height:(\\d+)px", RegexOptions.IgnoreCase);
                    // Each control's bottom edge must lie above the frame. The bottom is its top
                    // plus its height, or just its top when no height is given. For example, a
                    // control at Top 300 with height 20 needs the frame's top to be greater than
                    // 320.
                    Assert.True(int.Parse(m.Groups[2].Value) + (height.Success ? int.Parse(height.Groups[1].Value) : 0) < top, m.Value);
                }
            }
            finally
            {
                // Removing admin's userform returns the page to the class form, even when an
                // assertion has failed.
                Db("DELETE FROM userform WHERE username='admin' AND formtype='request' AND formname='(Default)'");
            }
        }

        [Fact]
        public void EmailSettingsGroupListPostsAndIsSaved()
        {
            string grp = Unique("Desk");
            // A new analyst group is created so that the list has a value no other test sets.
            Db("INSERT INTO analgroup (sys_analgroup) VALUES (@g)", new SqlParameter("@g", grp));
            SiteClient c = SiteClient.Analyst();
            c.Get("LibEmailBodyRPC.aspx");
            // The select's name must end in ddAnalysGRPtList, and its onchange must call
            // __doPostBack. The pattern accepts the quote as either ' or &#39;. Group 1 is the
            // field name and group 2 is the postback target.
            Match list = Regex.Match(c.Html, "<select [^>]*name=\"([^\"]*ddAnalysGRPtList)\"[^>]*onchange=\"[^\"]*__doPostBack\\((?:'|&#39;)([^'&]+)");
            Assert.True(list.Success, "the group list does not post");
            // The postback selects the new group, and the setting appnewrequsergroup must then
            // equal it.
            c.PostBack(list.Groups[2].Value, "", SiteClient.Values(list.Groups[1].Value, grp));
            Assert.Equal(grp, Db("SELECT sys_setting_value FROM setting WHERE sys_setting_name='appemailnewrequsergroup'"));
            // Posting an empty choice must clear the setting back to an empty string.
            c.PostBack(list.Groups[2].Value, "", SiteClient.Values(list.Groups[1].Value, ""));
            Assert.Equal("", Db("SELECT sys_setting_value FROM setting WHERE sys_setting_name='appemailnewrequsergroup'"));
        }
    }
}
