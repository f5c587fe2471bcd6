// The control library's explorer bar through its page: a report group of Manage Reports opens from its header.
using System;
using System.Data.SqlClient;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class ExplorerBarCommentFrameDropDownTests
    {
        static ExplorerBarCommentFrameDropDownTests() { Use(); }

        [Fact]
        public void SavedReportsGroupOpensFromItsHeader()
        {
            string id = Db("INSERT INTO report (sys_report_name, sys_report_group, sys_report_resaccess, sys_report_content) VALUES (@n, 'request', 'false', '<report type=\"Grid\" mastertable=\"request\"><detail/><filter/></report>'); SELECT MAX(sys_report_id) FROM report",
                new SqlParameter("@n", Unique("Open printers"))).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("Reporing.aspx");
            Match group = Regex.Match(c.Html, "<img id=\"exp\\w+\" src=\"([^\"]*)\"[^>]*><a [^>]*onclick=\"([^\"]*)\"[^>]*><span[^>]*>[^<]*</span></a></div><ul [^>]*style=\"display:none;\">(?:(?!</ul>).)*\"ReportRun\\.aspx\\?sys_report_id=" + id + "\"", RegexOptions.Singleline);
            Assert.True(group.Success, "the report is not in a group under its header");
            Assert.Matches("^var u=this\\.parentNode\\.nextElementSibling;if\\(u\\)u\\.style\\.display=u\\.style\\.display=='none'\\?'':'none';", HttpUtility.HtmlDecode(group.Groups[2].Value));
            Assert.Equal(HttpStatusCode.OK, c.Http.GetAsync(new Uri(c.Final, group.Groups[1].Value)).Result.StatusCode);
        }
    }
}
