// Jobs of grids bound again, each through its page: All Requests First Resolution run for a month with requests
// and then for one without shows no stale percentage.
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class GridRebindBackupTests
    {
        static GridRebindBackupTests() { Use(); }

        [Fact]
        public void FirstResolutionRunForAnEmptyMonthShowsNoStalePercentage()
        {
            Db("INSERT INTO request (sys_requeststatus, sys_assignedto, sys_requestdate, sys_requestclosedate) VALUES (0, 'admin', @d, @d)",
                new SqlParameter("@d", new DateTime(1999, 3, 15, 12, 0, 0)));
            SiteClient c = SiteClient.Analyst();
            Func<string> percentage = () => Regex.Match(c.Html, ">admin</span>.*?_lbPercentage\">([^<]*)<").Groups[1].Value;
            c.Get("StatFirstAllResolution.aspx");
            c.Post(SiteClient.Values("dpFrom", "1999-03-01", "dpTo", "1999-03-31"), "imgRun");
            Assert.EndsWith("%", percentage());
            c.Post(SiteClient.Values("dpFrom", "1999-04-01", "dpTo", "1999-04-30"), "imgRun");
            Assert.Equal("", percentage());
        }
    }
}
