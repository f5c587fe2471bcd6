// Page markup, through the running site: the statistics pages' filter boxes take
// their pop-up's choice into the hidden box the run filters by, the list view column editor lists the chosen
// table's fields and adds one of them, boxes say what they are, a change's, a problem's and an end user's
// attachment is deleted from its confirm dialog and a closed period is added on a department.
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class PageMarkupFiltersAndConfirmsTests
    {
        /// <summary>
        /// A static constructor, so Use runs once before the first test of this class, not for
        /// every instance xUnit creates.
        /// </summary>
        static PageMarkupFiltersAndConfirmsTests() { Use(); }

        [Fact]
        public void StatisticsFiltersTakeTheirPopupsChoice()
        {
            // The box, its opener and hand-back, and the hidden box the statistics filter by.
            var kinds = new Dictionary<char, string[]> {
                { 'G', new[] { "tbGrp", "selectanalgroup", "effect_analgroup", "sys_assignedtoanalgroupH" } },
                { 'C', new[] { "tbComp", "selectcom", "effect_com", "sys_company_idH" } },
                { 'D', new[] { "tbDept", "selectdept", "effect_dept", "sys_eclient_idH" } },
                { 'S', new[] { "tbSite", "selectsite", "effect_site", "sys_siteidH" } } };
            // Each page maps to the letters of the filter kinds its boxes use. An empty string, as
            // for StatChgActivity, leaves only the hidden-box check.
            var pages = new Dictionary<string, string> {
                { "StatByCom", "GS" }, { "StatByDate", "CS" }, { "StatByDept", "GCS" }, { "StatByEUser", "CS" }, { "StatByReqType", "S" },
                { "StatByReqTypeParent", "S" }, { "StatBySite", "GCD" }, { "StatByUser", "GDSC" }, { "StatByUserGrp", "DSC" }, { "StatChgActivity", "" },
                { "StatFirstAllResolution", "CGDS" }, { "StatFirstResolution", "CGDS" }, { "StatReqAgeing", "CS" }, { "StatReqAgeingDefault", "CS" },
                { "StatReqAgeingOlder50", "GDSC" }, { "StatSurveyByDate", "CDS" } };
            // Open is the lowest status id whose sys_suspend is not 2. The new group is tied to
            // site Main.
            string group = Unique("Desk"), open = Db("SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend<>2").ToString();
            Db("INSERT INTO analgroup (sys_analgroup) VALUES (@g); INSERT INTO analgroupsite (sys_analgroup, sys_siteid) VALUES (@g, 'Main')", new SqlParameter("@g", group));
            // Seeds two open requests at Main, one in the new group and one with none (null
            // becomes DBNull). A site count limited to the group should therefore give 1, not 2.
            foreach (string g in new[] { group, null })
                Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_siteid, sys_assignedtoanalgroup) VALUES (@s, GETDATE(), 'Main', @g)",
                    new SqlParameter("@s", open), new SqlParameter("@g", (object)g ?? System.DBNull.Value));
            // Set's result is kept and handed back to Set in finally, so the ddCompany setting is
            // restored even when an assertion fails.
            string company = PageMarkupTests.Set("SysApplication.aspx", "ddCompany", "true");
            try
            {
                SiteClient c = SiteClient.Analyst();
                foreach (var page in pages)
                {
                    c.Get(page.Key + ".aspx");
                    // The page state read here is what Open and HandBack work from for every box
                    // on this page.
                    var stat = SelectPopupTests.Read(c);
                    // Every input with an id like sys_xxxH must sit inside a display:none div. The
                    // tempered (?:(?!</div>).)* stops at the first closing div, so a match in a
                    // later, visible div does not count.
                    foreach (Match twin in Regex.Matches(c.Html, "<input[^>]*id=\"(sys_\\w+H)\""))
                        Assert.Matches(new Regex("<div style=\"display:none\">(?:(?!</div>).)*id=\"" + twin.Groups[1].Value + "\"", RegexOptions.Singleline), c.Html);
                    foreach (char k in page.Value)
                    {
                        string[] kind = kinds[k];
                        // Runs the opener with the box's id, e.g. for 'G'
                        // selectanalgroup('tbGrp'). The pop-up address must name that box as
                        // element=tbGrp.
                        Assert.Contains("element=" + kind[0], SelectPopupTests.Open(stat, SelectPopupTests.Script(c.Html, kind[1] + "('" + kind[0] + "')")));
                        // Plays the pop-up handing back 'Picked' for the box. The hidden twin,
                        // e.g. sys_assignedtoanalgroupH for 'G', must then hold 'Picked' at index
                        // 1 of its entry.
                        var back = SelectPopupTests.HandBack(stat, null, kind[2] + "('Picked', '" + kind[0] + "', '')");
                        Assert.True(back.ContainsKey(kind[3]) && back[kind[3]][1] == "Picked", page.Key + ": " + kind[3]);
                    }
                }
                // The group chosen in the group pop-up limits the statistics by site to that group's requests.
                Dictionary<string, string> none = new Dictionary<string, string>();
                c.Get("StatBySite.aspx");
                var site = SelectPopupTests.Read(c);
                // Opens the real group pop-up from StatBySite's tbGrp opener and reads its state,
                // so the hand-back below comes from the pop-up's own script.
                c.Get(SelectPopupTests.Open(site, SelectPopupTests.Script(c.Html, "selectanalgroup('tbGrp')")));
                var popup = SelectPopupTests.Read(c);
                // Finds the pop-up's window.opener.effect_analgroup call for the new group and
                // applies it to the site page's state. It then saves with no extra values by
                // pressing imgRun.
                SelectPopupTests.Save(c, site, SelectPopupTests.HandBack(site, popup, SelectPopupTests.Script(c.Html, "window.opener.effect_analgroup('" + group + "'")), none, "imgRun");
                // Main's open count must be 1. The grouped request is counted and the ungrouped
                // one is left out, and since the group name is unique no other request can match.
                Assert.Equal("1", AdministrationTests.Name(c.Html, "_lbsys_siteid\">Main</span></td><td[^>]*><span[^>]*_lbCountOfOpen\">(\\d+)<"));
            }
            finally { PageMarkupTests.Set("SysApplication.aspx", "ddCompany", company); }
        }

        [Fact]
        public void StatisticsByDateAndSurveysCountTheChosenSiteOnly()
        {
            // The site name is unique, so the one request seeded here, with its survey, is the
            // only one at that site.
            string site = Unique("Annex"), open = Db("SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend<>2").ToString();
            Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_siteid, sys_eusername) VALUES (@s, GETDATE(), @site, 'enduser'); INSERT INTO survey (sys_request_id, sys_surveydate) VALUES (SCOPE_IDENTITY(), GETDATE())",
                new SqlParameter("@s", open), new SqlParameter("@site", site));
            SiteClient c = SiteClient.Analyst();
            foreach (string page in new[] { "StatByDate.aspx|_lbOpenedInRange", "StatSurveyByDate.aspx|_lbCountOpened" })
            {
                c.Get(page.Split('|')[0]);
                // Puts the site straight into the hidden box sys_siteidH, without the pop-up, and
                // runs the page.
                c.Post(SiteClient.Values("sys_siteidH", site), "imgRun");
                MatchCollection counts = Regex.Matches(c.Html, page.Split('|')[1] + "\">(\\d+)<");
                Assert.True(counts.Count > 0, page + ": " + c.Html);
                // Several labels can match, so the last one on the page is read. It must count
                // only the single seeded request.
                Assert.Equal("1", counts[counts.Count - 1].Groups[1].Value);
            }
        }

        [Fact]
        public void ListViewColumnIsAddedFromTheEndUsersTable()
        {
            // The admin's saved column XML is kept and written back in finally, so the added
            // column does not last beyond this test.
            object xml = Db("SELECT sys_request_resultset_xml FROM [user] WHERE sys_username='admin'");
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("FormEditRSField.aspx?global=&resultset=request&element=");
                // The table list must post back when it changes, so that the field list is rebuilt
                // for the chosen table.
                Assert.Contains("onchange=\"__doPostBack(&#39;ddDispTableName&#39;", AdministrationTests.Name(c.Html, "(<select[^>]*name=\"ddDispTableName\"[^>]*>)"));
                c.PostBack("ddDispTableName", "", SiteClient.Values("ddDispTableName", "euser"));
                Assert.Contains("<option value=\"sys_forename\"", AdministrationTests.Name(c.Html, "(<select[^>]*name=\"ddDispFieldName\".*?</select>)"));
                // After saving, the stored XML must hold a fieldN element whose displaytable is
                // euser and whose text is sys_forename.
                c.Post(SiteClient.Values("ddDispFieldName", "sys_forename", "textHeading", "First name"), "imgSave");
                Assert.Matches("<field\\d+ [^>]*displaytable=\"euser\"[^>]*>sys_forename</field\\d+>", Db("SELECT sys_request_resultset_xml FROM [user] WHERE sys_username='admin'").ToString());
            }
            finally { Db("UPDATE [user] SET sys_request_resultset_xml=@x WHERE sys_username='admin'", new SqlParameter("@x", xml)); }
        }

        [Fact]
        public void BoxesSayWhatTheyAre()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("AWAssetSrch.aspx");
            // The \1 back-reference ties each checkbox's id, name and label's for to one value.
            // The label text must begin with a word character, and the asset search must show
            // exactly 12 of these.
            Assert.Equal(12, Regex.Matches(c.Html, "<input id=\"(checkBox\\w+)\" type=\"checkbox\" name=\"\\1\"[^>]*><label for=\"\\1\">\\w[^<]+</label>").Count);
            // textWidthH and Button1 must sit in the same hidden div, in that order.
            Assert.Matches(new Regex("<div style=\"display:none\">(?:(?!</div>).)*id=\"textWidthH\"(?:(?!</div>).)*id=\"Button1\"", RegexOptions.Singleline), c.Html);
            c.Get("FormEditPage.aspx?form=userrequest&reqclass=(Default)");
            // Each label must come straight before the control it names.
            Assert.Matches("id=\"lbInLine\"[^>]*>Comments In Line</span>\\s*<span[^>]*><input id=\"chkComm\"", c.Html);
            c.Get("ReqCopy.aspx?sys_request_id=1");
            Assert.Matches(">Copy Comments</span>\\s*<span[^>]*><input id=\"chkComm\"[^>]*></span>\\s*<span[^>]*>Copy Attachments</span>\\s*<span[^>]*><input id=\"chkAttch\"", c.Html);
            c.Get("SysReq.aspx");
            Assert.Matches("Default Owned By <select[^>]*name=\"ddOwnByDef\"", c.Html);
            Assert.Matches("Show Copy Request Button <select[^>]*name=\"ddShowCPReqBtn\"", c.Html);
            c.Get("ReportScheduling.aspx");
            Assert.Matches("Every <input[^>]*name=\"dialogSchedule\\$nWeekly\"[^>]*> weeks", c.Html);
            Assert.Matches("Starting <input[^>]*name=\"dialogSchedule\\$dateFrom\"", c.Html);
            c.Get("UGSiteMail.aspx?sys_siteid=Main");
            Assert.Matches("href=\"UGSiteMailCDO.aspx\\?sys_siteid=Main\"[^>]*>Alternative email settings</a>", c.Html);
            // The last SCOPE_IDENTITY is taken after the survey insert, so it is the survey's id,
            // not the request's.
            string survey = Db("INSERT INTO request (sys_requestdate) VALUES (GETDATE()); INSERT INTO survey (sys_surveydate, sys_request_id) VALUES (GETDATE(), SCOPE_IDENTITY()); SELECT SCOPE_IDENTITY()").ToString();
            c.Get("SurveyInfo.aspx?sys_survey_id=" + survey);
            Assert.Matches("<script type=\"text/javascript\">[^<]*var ctrlno=\\d+;</script>", c.Html);
        }

        [Fact]
        public void ChangeProblemAndEndUserAttachmentsAreDeletedAfterTheConfirm()
        {
            string change = Db("INSERT INTO change (sys_change_summary) VALUES ('Attach'); SELECT MAX(sys_change_id) FROM change").ToString();
            string user = Unique("att").Replace(" ", "");
            // Each page maps to its data folder under web/Data. The problem page uses the fixed id
            // 904.
            var pages = new Dictionary<string, string> {
                { "ChangeAttach.aspx?sys_change_id=" + change, "ChangeAttach/" + change }, { "ProblemAttach.aspx?sys_problem_id=904", "ProblemAttach/904" },
                { "QukInfoEuserAttach.aspx?sys_eusername=" + user, "EnduserAttach/" + user } };
            SiteClient c = SiteClient.Analyst();
            foreach (var page in pages)
            {
                // The apostrophe in the file name makes the name pass through the Delete link's
                // script quoting.
                string dir = Path.Combine(Root, "web/Data", page.Value), file = Path.Combine(dir, "it's old.txt");
                Directory.CreateDirectory(dir);
                File.WriteAllText(file, "old");
                try
                {
                    c.Get(page.Key);
                    // The row's Delete puts the file's name into the box its script names and opens the confirm dialog.
                    string name = Regex.Unescape(AdministrationTests.Name(c.Html, "href=\"javascript:DelFile\\('([^\"]*)'\\)\">Delete</a>"));
                    string box = AdministrationTests.Name(c.Html, "getElementById\\('(\\w+)'\\).value = name;");
                    Assert.Matches(new Regex("<div id=\"dialogDelConfirm\"[^>]*display:none[^>]*>.*name=\"dialogDelConfirm\\$btnDel\"", RegexOptions.Singleline), c.Html);
                    // The box is located by its id to get its form field name. The file name is
                    // posted in that field, and the dialog's delete button is pressed.
                    c.Post(SiteClient.Values(AdministrationTests.Name(c.Html, "name=\"([^\"]*)\" id=\"" + box + "\""), name), "dialogDelConfirm$btnDel");
                    Assert.False(File.Exists(file), page.Key);
                }
                finally { Directory.Delete(dir, true); }
            }
        }

        [Fact]
        public void ClosedPeriodIsAddedOnADepartment()
        {
            string dept = Unique("Dept");
            Db("INSERT INTO eclient (sys_eclient_id) VALUES (@d)", new SqlParameter("@d", dept));
            SiteClient c = SiteClient.Analyst();
            c.Get("UGDept.aspx");
            // Posts no values and presses the first btnEditCPPre button that follows the
            // department's link.
            c.Post(null, AdministrationTests.Name(c.Html, ">" + Regex.Escape(dept) + "</a>.*?name=\"([^\"]*btnEditCPPre)\""));
            // The Add button only sets a box to 'Add' in script and shows the dialog. The test
            // does the same by posting 'Add' in that box's field.
            string op = AdministrationTests.Name(c.Html, "<input type=\"button\" value=\"Add\" onclick=\"document.getElementById\\('(\\w+)'\\).value='Add';document.getElementById\\('dialogCPInfo'\\).style.display='';\"");
            // Sends 'Add' in that box's field together with a start and end date, and presses the
            // dialog's save button.
            c.Post(SiteClient.Values(AdministrationTests.Name(c.Html, "name=\"([^\"]*)\" id=\"" + op + "\""), "Add", "dialogCPInfo$dateStart", "2031-05-01", "dialogCPInfo$dateEnd", "2031-05-03"), "dialogCPInfo$btnCPSave");
            // Exactly one suspend row must now exist for the new department.
            Assert.Equal(1, System.Convert.ToInt32(Db("SELECT COUNT(*) FROM suspend WHERE sys_eclient_id=@d", new SqlParameter("@d", dept))));
        }
    }
}
