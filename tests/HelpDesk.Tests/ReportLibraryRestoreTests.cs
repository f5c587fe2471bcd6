// The shipped report library, through the running site: a library report deleted from the reports comes
// back, under its id and with the library's content, when Reporting > Restore default restores it, and the
// Reporting list offers it again.
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    /// <summary>
    /// Each test drives the running site as an analyst and checks the database directly. The static
    /// constructor calls Use() once, before any test in the class runs.
    /// </summary>
    public class ReportLibraryRestoreTests
    {
        static ReportLibraryRestoreTests() { Use(); }

        [Fact]
        public void RestoreDefaultBringsADeletedLibraryReportBack()
        {
            string id = Db("SELECT sys_report_id FROM reportlib WHERE sys_report_name='Request list' AND sys_report_group='request'").ToString();
            // Each call builds a new parameter array, because ADO.NET won't let one SqlParameter
            // belong to two commands' parameter collections at the same time.
            SqlParameter[] p() => new[] { new SqlParameter("@id", id) };
            // The report's current name and content are read before the delete so that the finally
            // block can put the row back as it was.
            object name = Db("SELECT sys_report_name FROM report WHERE sys_report_id=@id", p()), content = Db("SELECT sys_report_content FROM report WHERE sys_report_id=@id", p());
            Db("DELETE FROM report WHERE sys_report_id=@id", p());
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("AnalystMenu.aspx");
                // The Reporting toolbar item's id is read from the menu page's script, then posted
                // back to open the Reporting menu, which holds the restore link.
                c.PostBack("UltraWebToolbar1", Regex.Match(c.Html, "ids\\['Reporting'\\] = '([0-9_]+)'").Groups[1].Value);
                c.Get(SiteClient.Link(c.Html, "ReportMngRestore.aspx"));
                // The restore grid's checkbox for a report is found by a name that ends in "chk"
                // followed by the report id. A missing box fails the next assert, which prints the
                // whole page.
                Match box = Regex.Match(c.Html, "name=\"(dgReport[^\"]*chk" + id + ")\"");
                Assert.True(box.Success, "no box for the library report in: " + c.Html);
                // The tick is posted first. The save button is then pressed on the page that post
                // returns.
                c.Post(new Dictionary<string, string> { { box.Groups[1].Value, "on" } });
                c.Post(null, "imgSave");
                Assert.Contains("Updated.", c.Html);
                // The restored row must carry the same content as the library row with that id.
                Assert.Equal(Db("SELECT sys_report_content FROM reportlib WHERE sys_report_id=@id", p()), Db("SELECT sys_report_content FROM report WHERE sys_report_id=@id", p()));
                c.Get("Reporing.aspx");
                Assert.Contains("ReportRun.aspx?sys_report_id=" + id, c.Html);
            }
            finally
            {
                // With no content read before the delete, the restored row is removed again.
                // Otherwise the saved name and content are written back.
                if (content == null) Db("DELETE FROM report WHERE sys_report_id=@id", p());
                else Db("UPDATE report SET sys_report_name=@n, sys_report_content=@c WHERE sys_report_id=@id", new SqlParameter("@id", id), new SqlParameter("@n", name), new SqlParameter("@c", content));
            }
        }
    }
}
