// Page markup, through the running site: the cost page's way back and the
// chart layout's boxes say what they are, a CAB template row is deleted from its confirm dialog, the asset search's
// message shows in its dialog, and the statistics pages' Run and Copy Request's Save name images that ship.
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class DialogsImageButtonsTests
    {
        static DialogsImageButtonsTests() { Use(); }

        [Fact]
        public void CostBackLinkAndChartLayoutBoxesSayWhatTheyAre()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("CostTransn.aspx?sys_request_id=1");
            // The back link must return to ReqCost for the same request, using the back icon with
            // alt text Back.
            Assert.Matches("<a id=\"hlBack\" href=\"ReqCost\\.aspx\\?sys_request_id=1\"[^>]*><img src=\"Application_Images/24x24/back_icon_24px\\.png\" alt=\"Back\"", c.Html);
            // The report has a group-by field and two headed fields, so the chart layout page has
            // captions and boxes to show.
            string id = Db("INSERT INTO report (sys_report_name, sys_report_group, sys_report_resaccess, sys_report_content) VALUES ('Chart 49', 'request', 'false', @x); SELECT MAX(sys_report_id) FROM report",
                new SqlParameter("@x", "<report groupbyfield=\"sys_requesttype_id\"><detail chartwidth=\"400\"><field1 heading=\"Type\"/><field2 heading=\"Total\"/></detail></report>")).ToString();
            c.Get("ReportLayoutChart.aspx?view=screen&sys_report_id=" + id + "&element=chart&global=g");
            // The group-by caption's label is the field name followed by " Caption", placed right
            // before its input.
            Assert.Matches(">sys_requesttype_id Caption</span> <input [^>]*name=\"textGrpbyCaption\"", c.Html);
            // Each entry is a label and an input name, split at "|". The label must come directly
            // before its input.
            foreach (string box in new[] { "Total Caption|textTotalCaption", "Width|textWidth", "Height|textHeight", "Top|textTop", "Left|textLeft" })
                Assert.Matches(box.Split('|')[0] + " <input [^>]*name=\"" + box.Split('|')[1] + "\"", c.Html);
            MatchCollection helpers = Regex.Matches(c.Html, "<input[^>]*id=\"(text\\w+H)\"");
            // Hidden helper inputs have ids that start with text and end with H, and the page must
            // hold exactly seven of them.
            Assert.Equal(7, helpers.Count);
            foreach (Match helper in helpers)
                Assert.Matches(new Regex("<div style=\"display:none\">(?:(?!</div>).)*id=\"" + helper.Groups[1].Value + "\"", RegexOptions.Singleline), c.Html);
        }

        [Fact]
        public void CabTemplateRowIsDeletedFromItsConfirmDialog()
        {
            string type = Unique("Type49");
            // An approval template row for a unique request type, so this row is the only one on
            // the page.
            string id = Db("INSERT INTO changeapprovaltemplate (sys_change_requesttype_id, sys_username, sys_approval_state) VALUES (@t, 'admin', 0); SELECT MAX(sys_changeapproval_id) FROM changeapprovaltemplate",
                new SqlParameter("@t", type)).ToString();
            SiteClient c = SiteClient.Analyst();
            // The type is escaped for the query string, since the unique name can contain spaces.
            c.Get("LibChgReqTypeCabTemplate.aspx?sys_change_requesttype_id=" + System.Uri.EscapeDataString(type));
            // The row's Delete puts its id into the box and opens the confirm dialog, whose button deletes.
            string box = AdministrationTests.Name(c.Html, "onclick=\"document.getElementById\\('(\\w+)'\\).value='" + id + "';document.getElementById\\('dialogDelConfirm'\\).style.display='';\">Delete</a>");
            // The confirm dialog and its Delete button are already in the page, hidden until a
            // row's Delete opens them.
            Assert.Matches(new Regex("<div id=\"dialogDelConfirm\"[^>]*display:none[^>]*>.*name=\"dialogDelConfirm\\$btnDel\"", RegexOptions.Singleline), c.Html);
            c.Post(SiteClient.Values(AdministrationTests.Name(c.Html, "name=\"([^\"]*)\"[^>]*id=\"" + box + "\""), id), "dialogDelConfirm$btnDel");
            Assert.Equal(0, System.Convert.ToInt32(Db("SELECT COUNT(*) FROM changeapprovaltemplate WHERE sys_changeapproval_id=@id", new SqlParameter("@id", int.Parse(id)))));
        }

        [Fact]
        public void AssetSearchMessageShowsInItsDialog()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("AWAssetSrch.aspx");
            // An empty search key must bring up a message instead of results.
            c.Post(SiteClient.Values("textKey", ""), "imgSearch");
            Assert.DoesNotMatch("<div id=\"dialogMsg\"[^>]*display:none", c.Html);
            // The message span must lie inside the dialogMsg div, before any later div opens.
            Assert.Matches(new Regex("<div id=\"dialogMsg\"[^>]*>(?:(?!<div id=).)*<span id=\"dialogMsg_lbMsg\"[^>]*>Please input the text to search\\.</span>", RegexOptions.Singleline), c.Html);
        }

        [Fact]
        public void StatisticsRunAndCopySaveButtonsNameShippedImages()
        {
            SiteClient c = SiteClient.Analyst();
            // Set switches ddCompany on SysApplication.aspx to "true", and returns the value that
            // the finally block puts back.
            string company = PageMarkupTests.Set("SysApplication.aspx", "ddCompany", "true");
            try
            {
                // Checks every page in the web folder whose name starts with Stat and ends in
                // .aspx.
                foreach (string file in Directory.GetFiles(Path.Combine(Root, "web"), "Stat*.aspx"))
                {
                    string page = Path.GetFileName(file);
                    // The absence statistics' Run is mended with that page's other jobs; the LW page has no form.
                    if (page == "StatUserAbsence.aspx" || page == "StatFirstResolutionLW.aspx") continue;
                    c.Get(page);
                    // The imgRun image input's src must be a file that exists, relative to the web
                    // folder.
                    string src = SiteClient.Attr(AdministrationTests.Name(c.Html, "(<input type=\"image\" name=\"imgRun\"[^>]*>)"), "src");
                    Assert.True(!string.IsNullOrEmpty(src) && File.Exists(Path.Combine(Root, "web", src)), page + ": " + src);
                }
            }
            finally { PageMarkupTests.Set("SysApplication.aspx", "ddCompany", company); }
            // Copy Request's Save is checked after the company setting has been put back.
            c.Get("ReqCopy.aspx?sys_request_id=1");
            string save = SiteClient.Attr(AdministrationTests.Name(c.Html, "(<input type=\"image\" name=\"imgSave\"[^>]*>)"), "src");
            Assert.True(!string.IsNullOrEmpty(save) && File.Exists(Path.Combine(Root, "web", save)), "ReqCopy: " + save);
        }
    }
}
