// Page markup of the company structure pages through the running site: Company Structure › Manage Site
// opens a site's working hours in their dialog, which holds each day's open and close box after its caption and
// stays out of sight until the row's button opens it.
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class PageMarkupCompanyStructureTests
    {
        static PageMarkupCompanyStructureTests() { Use(); }

        /// <summary>The markup of the page's dialog (up to the client state field written after it).</summary>
        private static string Dialog(string html, string id)
        {
            return AdministrationTests.Name(html, "(<div id=\"" + id + "\".*?)<input type=\"hidden\" id=\"" + id + "_clientState\"");
        }

        [Fact]
        public void SiteWorkingHoursDialogHoldsItsTimeBoxesAfterTheirCaptions()
        {
            string site = Unique("Branch");
            Db("INSERT INTO site (sys_siteid) VALUES (@s)", new SqlParameter("@s", site));
            SiteClient c = SiteClient.Analyst();
            c.Get(SignInTests.ScriptTarget(c.Html));
            c.Get(SiteClient.Link(c.Html, "AnalystMenu.aspx"));
            c.PostBack("UltraWebToolbar1", AdministrationTests.Name(c.Html, "ids\\['CompanyStructure'\\] = '([0-9_]+)'"));
            c.Get(SiteClient.Link(c.Html, "UGSite.aspx"));
            Assert.Matches("<div id=\"dialogHours\" style=\"display:none", c.Html);
            c.Post(SiteClient.Values("txtsite", site), "ImageButton4");
            c.Post(null, AdministrationTests.Name(c.Html, ">" + Regex.Escape(site) + "</a>.*?name=\"([^\"]*btnEditWHPre)\""));
            string dialog = Dialog(c.Html, "dialogHours");
            Assert.DoesNotMatch("^<div[^>]*display:none", dialog);
            Assert.Contains("Manage Working Hours for " + site, dialog);
            string[] days = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };
            string[] boxes = { "Mon", "Tue", "Wen", "Thu", "Fri", "Sat", "Sun" };
            for (int i = 0; i < days.Length; i++)
            {
                Assert.Matches(">" + days[i] + "</span>\\s*<span[^>]*>Open</span> <input[^>]*name=\"dialogHours\\$t" + boxes[i] + "Open\"", dialog);
                Assert.Matches(">Close</span> <input[^>]*name=\"dialogHours\\$t" + boxes[i] + "Close\"", dialog);
            }
            // No time box stands outside the dialog, and the dialog's Save stores what its boxes hold.
            Assert.Equal(14, Regex.Matches(c.Html, "name=\"[^\"]*t(Mon|Tue|Wen|Thu|Fri|Sat|Sun)(Open|Close)\"").Count);
            Assert.Equal(14, Regex.Matches(dialog, "name=\"[^\"]*t(Mon|Tue|Wen|Thu|Fri|Sat|Sun)(Open|Close)\"").Count);
            c.Post(SiteClient.Values("dialogHours$tSunOpen", "10:00", "dialogHours$tSunClose", "14:00"), AdministrationTests.Name(dialog, "name=\"([^\"]*)\"[^>]*alt=\"Save\""));
            Assert.Contains("<open7>10:00</open7><close7>14:00</close7>", (string)Db("SELECT sys_workinghours_xml FROM site WHERE sys_siteid=@s", new SqlParameter("@s", site)));
        }
    }
}
