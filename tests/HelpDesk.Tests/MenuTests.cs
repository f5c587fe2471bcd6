// The way in on a fresh install: the administrator's sections in the analyst's toolbar, the end user's
// first page, and a menu load that logs no error.
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// The keys are looked up in the toolbar's script map of section ids. Every key must be
        /// offered. Only three of them are also checked for a page link in the menu they return.
        /// </summary>
        private static readonly string[] Sections = { "FormDesign", "DataDesign", "GlobalListViews", "Libraries", "CompanyStructure", "Reports", "GeneralSettings", "Utilities", "SystemSettings" };

        /// <summary>
        /// Signs in as the analyst, follows the sign-in page's script target, then follows the
        /// AnalystMenu.aspx link. The client it returns holds the menu page, whose HTML carries the
        /// toolbar's id map.
        /// </summary>
        private static SiteClient AnalystMenu()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get(SignInTests.ScriptTarget(c.Html));
            c.Get(SiteClient.Link(c.Html, "AnalystMenu.aspx"));
            return c;
        }

        [Fact]
        public void AdministratorReachesEachSectionsMenu()
        {
            SiteClient c = AnalystMenu();
            foreach (string key in Sections)
            {
                // The toolbar script assigns each section an id made of digits and underscores.
                // For example, a line ids['Reports'] = '1_2' captures 1_2, which is then posted as
                // the toolbar's event argument.
                Match id = Regex.Match(c.Html, "ids\\['" + key + "'\\] = '([0-9_]+)'");
                Assert.True(id.Success, "the toolbar offers no " + key);
                // Every postback goes through the same client. Each reply must name the inner
                // content frame.
                string menu = c.PostBack("UltraWebToolbar1", id.Groups[1].Value);
                Assert.Contains("innerContentFrm", menu);
                if (key == "GeneralSettings") Assert.Contains("SysReq.aspx", menu);
                if (key == "Libraries") Assert.Contains("LibReqStatus.aspx", menu);
                if (key == "SystemSettings") Assert.Contains("SysApplication.aspx", menu);
            }
        }

        [Fact]
        public void MenuLoadLogsNoError()
        {
            // The log file is named by today's date. A missing file counts as length 0, so the
            // first entry of the day is also caught.
            string log = Path.Combine(Database.Root, "web/LogFiles/lsd_log_" + DateTime.Now.ToString("yyyy_MM_dd") + ".txt");
            SiteClient c = SiteClient.Analyst();
            c.Get(SignInTests.ScriptTarget(c.Html));
            // The length is taken after sign-in but before the menu is requested, so only what the
            // menu load appends is counted.
            long before = File.Exists(log) ? new FileInfo(log).Length : 0;
            c.Get(SiteClient.Link(c.Html, "AnalystMenu.aspx"));
            Assert.Contains("UltraWebToolbar1", c.Html);
            long after = File.Exists(log) ? new FileInfo(log).Length : 0;
            // If the log grew, the failure message shows just the appended text, read from the old
            // length onward.
            Assert.True(before == after, "the menu load logged: " + (after > before ? File.ReadAllText(log).Substring((int)before) : ""));
        }

        [Fact]
        public void EndUserIsSentToTheOpenRequestPage()
        {
            SiteClient c = SiteClient.EndUser();
            c.Get(SignInTests.ScriptTarget(c.Html));
            c.Get(SiteClient.Link(c.Html, "EUserHome.aspx"));
            // Final is the address reached after redirects. The home page must land on the
            // open-request page, compared without regard to case.
            Assert.EndsWith("EUserRequest.aspx?status=open", c.Final.PathAndQuery, StringComparison.OrdinalIgnoreCase);
            Assert.Contains("tblReq", c.Html);
        }
    }
}
