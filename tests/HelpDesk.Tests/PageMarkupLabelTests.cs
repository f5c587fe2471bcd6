// Page markup through the running site: a dialog's buttons inside their dialog, controls
// that post when chosen, the texts a user reads, and helper boxes kept out of sight.
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    public class PageMarkupLabelTests
    {
        /// <summary>
        /// xUnit builds an instance for each test, so Use runs before every test in this class.
        /// </summary>
        public PageMarkupLabelTests() { Database.Use(); }

        [Fact]
        public void RefusedPriorityDeleteOffersNoDeleteButton()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("LibPriority.aspx");
            // Singleline lets .*? cross lines from the Normal priority's link to the first
            // btnDelPre button after it.
            c.Post(null, Regex.Match(c.Html, "sys_priority_id=Normal\".*?name=\"([^\"]*btnDelPre)\"", RegexOptions.Singleline).Groups[1].Value);
            Assert.Contains("cannot be deleted", c.Html);
            // The confirm dialog must stay in the markup but hidden, with its delete button inside
            // it.
            Assert.Matches(new Regex("<div id=\"dialogDelConfirm\"[^>]*display:none[^>]*>.*name=\"dialogDelConfirm\\$btnDel\"", RegexOptions.Singleline), c.Html);
        }

        [Fact]
        public void SolutionIsDeletedFromItsConfirmDialog()
        {
            string id = Database.Unique("Paper jam");
            Database.Db("INSERT INTO solution (sys_solution_id, sys_solutiondesc, sys_requesttype_id) VALUES (@i, 'Open tray B', '')", new SqlParameter("@i", id));
            SiteClient c = SiteClient.Analyst();
            c.Get("UserSolu.aspx");
            // Clicks the tree node whose text is the new solution. The argument is NodeClick:
            // followed by digits and dots.
            c.PostBack("tree", Regex.Match(c.Html, "(NodeClick:[0-9.]+)[^>]*>" + id + "<").Groups[1].Value);
            Assert.Matches(new Regex("<div id=\"dialogDelConfirm\"[^>]*display:none[^>]*>.*Do you wish to delete this Solution\\?.*name=\"dialogDelConfirm\\$imgDel\"", RegexOptions.Singleline), c.Html);
            c.Post(null, "dialogDelConfirm$imgDel");
            // The Db call must yield null for the id, meaning the solution's row is gone after the
            // confirm.
            Assert.Null(Database.Db("SELECT sys_solution_id FROM solution WHERE sys_solution_id=@i", new SqlParameter("@i", id)));
        }

        [Fact]
        public void ReadOnlyFieldsListFollowsTheChosenTable()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("FormEditROField.aspx?form=change&reqclass=");
            Assert.Contains("onchange=\"__doPostBack(&#39;ddDispTableName&#39;", Regex.Match(c.Html, "<select[^>]*name=\"ddDispTableName\"[^>]*>").Value);
            // Posts the table list as its own event, with priority chosen. The field list must
            // then offer sys_priority_order.
            c.PostBack("ddDispTableName", "", SiteClient.Values("ddDispTableName", "priority"));
            Assert.Contains("<option value=\"sys_priority_order\"", Regex.Match(c.Html, "<select[^>]*name=\"ddFieldName\".*?</select>", RegexOptions.Singleline).Value);
        }

        [Fact]
        public void CostItemsPriceShowsWhenItIsChosen()
        {
            string item = Database.Unique("Toner");
            // The item is removed in finally, so the cost list stays as it was.
            Database.Db("INSERT INTO costitem (sys_costitem, sys_costitem_description, sys_costitem_value) VALUES (@i, 'Black', 42.5)", new SqlParameter("@i", item));
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("CostTransn.aspx?back=Req&sys_request_id=900");
                Assert.Contains("onchange=\"__doPostBack(&#39;ddCostItems&#39;", Regex.Match(c.Html, "<select[^>]*name=\"ddCostItems\"[^>]*>").Value);
                c.PostBack("ddCostItems", "", SiteClient.Values("ddCostItems", item));
                // The stored value 42.5 must show with two decimals. EndsWith allows anything,
                // such as a currency sign, in front of it.
                Assert.EndsWith("42.50", c.Fields()["textItemCost"]);
            }
            finally { Database.Db("DELETE FROM costitem WHERE sys_costitem=@i", new SqlParameter("@i", item)); }
        }

        [Fact]
        public void RequestTakenWithListViewChosenGoesBackToTheList()
        {
            string id = Database.Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_requestclass_id, sys_problemsummary, sys_eusername) VALUES (1, GETDATE(), '(Default)', @s, 'enduser'); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@s", Database.Unique("Take me"))).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqTake.aspx?sys_request_id=" + id);
            // Attr gives null when the attribute is absent. The ?? "" turns that into a failed
            // Contains rather than a null argument.
            Assert.Contains("__doPostBack", SiteClient.Attr(Regex.Match(c.Html, "<input[^>]*id=\"rbnlistView\"[^>]*>").Value, "onclick") ?? "");
            // Chooses the list view option through its own postback, then takes the request. The
            // final address must be the request list.
            c.PostBack("rbnlistView", "", SiteClient.Values("opt", "rbnlistView"));
            c.Post(null, "imgTake");
            Assert.EndsWith("/UserRequest.aspx", c.Final.AbsolutePath);
        }

        [Fact]
        public void SearchFormDesignerAddsALabel()
        {
            // The request search form's XML is kept and written back in finally, so the added
            // label does not last beyond this test.
            string caption = Database.Unique("Keyword"), xml = (string)Database.Db("SELECT sys_searchformprofile_xml FROM searchformprofile WHERE sys_searchformprofile_id='request'");
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("FormDesignerSrch.aspx?searchform=request");
                Assert.Contains("<a href=\"FormEditLabel.aspx?searchform=request\">Label</a>", c.Html);
                c.Get("FormEditLabel.aspx?searchform=request");
                // Saving must return to the search form designer and store the caption as a
                // label's text in the profile XML.
                c.Post(SiteClient.Values("textCaption", caption), "imgSave");
                Assert.EndsWith("/FormDesignerSrch.aspx", c.Final.AbsolutePath);
                Assert.Contains(">" + caption + "</label", (string)Database.Db("SELECT sys_searchformprofile_xml FROM searchformprofile WHERE sys_searchformprofile_id='request'"));
            }
            finally { Database.Db("UPDATE searchformprofile SET sys_searchformprofile_xml=@x WHERE sys_searchformprofile_id='request'", new SqlParameter("@x", xml)); }
        }

        [Fact]
        public void ScheduleOptionsAreLabelled()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportScheduling.aspx");
            foreach (string id in new[] { "chkPdf", "chkCsv", "dialogSchedule_chkMon", "dialogSchedule_chkTue", "dialogSchedule_chkWed", "dialogSchedule_chkThu", "dialogSchedule_chkFri", "dialogSchedule_chkSat", "dialogSchedule_chkSun", "dialogSchedule_radioDaily", "dialogSchedule_radioWeekly", "dialogSchedule_radioMonthly" })
                Assert.Matches("<label for=\"" + id + "\">\\w[^<]*</label>", c.Html);
        }

        [Fact]
        public void ReportPagesKeepTheirHelperBoxesOutOfSight()
        {
            string a = "font-family='Verdana' font-size='12' color='#000000' align='left' headingalign='left'";
            // Single quotes are turned into double quotes, so the stored XML uses double-quoted
            // attributes. The same XML is stored as both the report's content and its PDF content.
            string xml = ("<report type='Grid' mastertable='request' pagecolor='#FFFFFF'><header><label1 top='5' left='5' " + a + ">Helpers</label1></header>"
                + "<detail left='10' top='60' " + a + "><field1 heading='ID' width='60' " + a + ">request.sys_request_id</field1></detail><filter/></report>").Replace('\'', '"');
            string id = Database.Db("INSERT INTO report (sys_report_name, sys_report_group, sys_report_content, sys_report_pdf_content) VALUES (@n, 'request', @x, @x); SELECT MAX(sys_report_id) FROM report",
                new SqlParameter("@n", Database.Unique("Helpers")), new SqlParameter("@x", xml)).ToString();
            SiteClient c = SiteClient.Analyst();
            foreach (string page in new[] { "ReportRun.aspx", "ReportPdf.aspx" })
            {
                c.Get(page + "?sys_report_id=" + id);
                // Takes the first hidden div that holds nothing but input tags. Group 1 is those
                // inputs.
                string hidden = Regex.Match(c.Html, "<div style=\"display:none\">\\s*((?:<input[^>]*>\\s*)+)</div>").Groups[1].Value;
                // Exactly six helper boxes, one for each name, must be among them.
                Assert.Equal(6, Regex.Matches(hidden, "name=\"text(ColName|ColWidth|MoveCol|TargetIndex|Height|Width)H\"").Count);
                Assert.Matches("<div id=\"dialogHidden\"[^>]*display:none", c.Html);
            }
        }
    }
}
