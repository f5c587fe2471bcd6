// Jobs of grids bound again and of the database backup, each through its page: All Requests First Resolution run
// for a month with requests and then for one without shows no stale percentage, Manage CAB Group's members of a
// second group are ticked for that group, and Application Database Connection's Backup writes the database's copy.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    /// <summary>
    /// Each test drives one page through its postbacks and checks the result in the page or the
    /// database.
    /// </summary>
    public class GridRebindBackupTests
    {
        static GridRebindBackupTests() { Use(); }

        [Fact]
        public void FirstResolutionRunForAnEmptyMonthShowsNoStalePercentage()
        {
            // One request assigned to Admin is opened and closed on the same fixed day, with
            // status 0.
            Db("INSERT INTO request (sys_requeststatus, sys_assignedto, sys_requestdate, sys_requestclosedate) VALUES (0, 'Admin', @d, @d)",
                new SqlParameter("@d", new DateTime(1999, 3, 15, 12, 0, 0)));
            SiteClient c = SiteClient.Analyst();
            // The lambda reads c.Html again on each call, so it always sees the latest page. It
            // returns the text of the first percentage label after Admin's name, or an empty
            // string.
            Func<string> percentage = () => Regex.Match(c.Html, ">Admin</span>.*?_lbPercentage\">([^<]*)<").Groups[1].Value;
            c.Get("StatFirstAllResolution.aspx");
            c.Post(SiteClient.Values("dpFrom", "1999-03-01", "dpTo", "1999-03-31"), "imgRun");
            // The month that holds the request must show a percentage.
            Assert.EndsWith("%", percentage());
            c.Post(SiteClient.Values("dpFrom", "1999-04-01", "dpTo", "1999-04-30"), "imgRun");
            // The following month has no such request, so the label must now be empty rather than
            // keep the previous value.
            Assert.Equal("", percentage());
        }

        [Fact]
        public void CabGroupMembersOfASecondGroupAreTickedForIt()
        {
            // Spaces become underscores, because the names later form part of a control name that
            // the pattern at 412 matches.
            string first = Unique("CabA").Replace(' ', '_'), second = Unique("CabB").Replace(' ', '_');
            SiteClient c = SiteClient.Analyst();
            c.Get("UGCabGrp.aspx");
            foreach (string name in new[] { first, second })
                c.Post(SiteClient.Values("textOP", "Add", "dialogInfo$textName", name, "dialogInfo$textDesc", "members"), "dialogInfo$btnUpdate");
            foreach (string name in new[] { first, second })
                c.Post(null, Regex.Match(c.Html, ">" + name + "</a></td>.*?name=\"([^\"]*btnEditAnalystPre)\"", RegexOptions.Singleline).Groups[1].Value);
            // Admin's member box in the user list has a name ending in Admin followed by the group
            // name.
            Match admin = Regex.Match(c.Html, "name=\"(dialogSelUser\\$dgUserList[^\"]*\\$Admin" + second + ")\"");
            Assert.True(admin.Success, "no member box of " + second + " for admin in: " + c.Html);
            c.Post(SiteClient.Values(admin.Groups[1].Value, "on"));
            // Ticking the box must leave exactly one usercab row linking admin to the second
            // group.
            Assert.Equal(1L, Convert.ToInt64(Db("SELECT COUNT(*) FROM usercab WHERE sys_cab=@c AND sys_username='admin'", new SqlParameter("@c", second))));
        }

        [Fact]
        public void BackupWritesTheDatabaseCopy()
        {
            // The Ticks value makes the folder name different on each run.
            string dir = Path.Combine(Path.GetTempPath(), "hdbackup" + DateTime.Now.Ticks);
            Directory.CreateDirectory(dir);
            SiteClient c = SiteClient.Analyst();
            c.Get("SysDBConn.aspx");
            c.Post(SiteClient.Values("textBackupPath", dir), "imgBackupDB");
            Assert.Contains("Backup Successfully.", c.Html);
            // The first file whose name starts with lsd_ is read as ASCII. It must start with the
            // SQLite header and contain a settings column name.
            string copy = File.ReadAllText(Directory.GetFiles(dir, "lsd_*")[0], Encoding.ASCII);
            Assert.StartsWith("SQLite format 3", copy);
            Assert.Contains("sys_setting_name", copy);
            // The folder is removed only when every assertion passes.
            Directory.Delete(dir, true);
        }
    }
}
