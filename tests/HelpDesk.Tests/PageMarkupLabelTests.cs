// Page markup (issue 36, items 6-9) through the running site: a dialog's buttons inside their dialog, controls
// that post when chosen, the texts a user reads, and helper boxes kept out of sight.
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    public class PageMarkupLabelTests
    {
        public PageMarkupLabelTests() { Database.Use(); }

        [Fact]
        public void RefusedPriorityDeleteOffersNoDeleteButton()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("LibPriority.aspx");
            c.Post(null, Regex.Match(c.Html, "sys_priority_id=Normal\".*?name=\"([^\"]*btnDelPre)\"", RegexOptions.Singleline).Groups[1].Value);
            Assert.Contains("cannot be deleted", c.Html);
            Assert.Matches(new Regex("<div id=\"dialogDelConfirm\"[^>]*display:none[^>]*>.*name=\"dialogDelConfirm\\$btnDel\"", RegexOptions.Singleline), c.Html);
        }

        [Fact]
        public void SolutionIsDeletedFromItsConfirmDialog()
        {
            string id = Database.Unique("Paper jam");
            Database.Db("INSERT INTO solution (sys_solution_id, sys_solutiondesc, sys_requesttype_id) VALUES (@i, 'Open tray B', '')", new SqlParameter("@i", id));
            SiteClient c = SiteClient.Analyst();
            c.Get("UserSolu.aspx");
            c.PostBack("tree", Regex.Match(c.Html, "(NodeClick:[0-9.]+)[^>]*>" + id + "<").Groups[1].Value);
            Assert.Matches(new Regex("<div id=\"dialogDelConfirm\"[^>]*display:none[^>]*>.*Do you wish to delete this Solution\\?.*name=\"dialogDelConfirm\\$imgDel\"", RegexOptions.Singleline), c.Html);
            c.Post(null, "dialogDelConfirm$imgDel");
            Assert.Null(Database.Db("SELECT sys_solution_id FROM solution WHERE sys_solution_id=@i", new SqlParameter("@i", id)));
        }
    }
}
