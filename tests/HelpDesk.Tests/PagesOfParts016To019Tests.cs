// The pages of parts 016-019 through the running site (./run.sh test starts it): a change is saved and
// shown again, business rules are listed, linked and deleted, costs and request history are listed,
// the analyst list links each analyst, a statistics page draws its chart, and the utilities refuse
// what they cannot run.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;

namespace HelpDesk.Tests
{
    public class PagesOfParts016To019Tests
    {
        public PagesOfParts016To019Tests() { Database.Use(); }

        private static object Scalar(string sql, params SqlParameter[] parameters)
        {
            return Database.Scalar(DataCommon.ConnectionString, sql, parameters);
        }

        [Fact]
        public void ChangeIsSavedAndShownOnReload()
        {
            // Guid format "N" gives 32 hex digits with no hyphens, and the first 8 make a summary
            // that no earlier run has used. Each later SELECT can then find this test's own row by
            // summary alone.
            string summary = "Change " + Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient c = SiteClient.Analyst();
            // An empty sys_change_id opens the form for a new change. The post on
            // imgbtnsys_button1 is expected to insert a row, which the following SELECT looks up
            // by its summary.
            c.Get("ChangeInfo.aspx?sys_change_id=");
            c.Post(SiteClient.Values("textsys_field1", summary, "textsys_field2", "Move the mail server"), "imgbtnsys_button1");
            object id = Scalar("SELECT sys_change_id FROM change WHERE sys_change_summary=@s", new SqlParameter("@s", summary));
            Assert.NotNull(id);

            // The reload uses the id read from the database rather than anything taken from the
            // page. This way the edit goes to the row that was really stored.
            c.Get("ChangeInfo.aspx?sys_change_id=" + id);
            // Only the summary field is sent on the edit. The reload two lines down shows whether
            // the saved value came back from the database rather than from the posted form.
            c.Post(SiteClient.Values("textsys_field1", summary + " edited"), "imgbtnsys_button1");
            c.Get("ChangeInfo.aspx?sys_change_id=" + id);
            Assert.Contains(summary + " edited", c.Html);
        }

        [Fact]
        public void NewChangeKeepsItsDateAsCheckDateAndIsSavedOnALayoutWithoutTheDate()
        {
            string summary = "Change " + Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient c = SiteClient.Analyst();
            c.Get("ChangeInfo.aspx?sys_change_id=");
            c.Post(SiteClient.Values("textsys_field1", summary), "imgbtnsys_button1");
            // The new change's date has to be stored at all before it can be compared with the
            // check date below.
            object date = Scalar("SELECT sys_changedate FROM change WHERE sys_change_summary=@s", new SqlParameter("@s", summary));
            Assert.NotNull(date);
            // For a new change, the test expects the check date column to hold exactly the same
            // value as the change date.
            Assert.Equal(date, Scalar("SELECT sys_chk_changedate FROM change WHERE sys_change_summary=@s", new SqlParameter("@s", summary)));

            string xml = Scalar("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='change'").ToString();
            // Removes every element named sys_fieldN whose text is sys_changedate. The \1
            // backreference makes the closing tag match the opening one, so <sys_field3
            // top="1">sys_changedate</sys_field3> goes but nothing around it does.
            xml = System.Text.RegularExpressions.Regex.Replace(xml, "<(sys_field[0-9]+)[^>]*>sys_changedate</\\1>", "");
            // Stores the trimmed layout as a userform row for admin with formtype 'change'. The
            // next new change is then saved from a form that has no date field. Scalar is used
            // only to run the statement, and its result is ignored.
            Scalar("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('admin', 'change', '', @x)", new SqlParameter("@x", xml));
            try
            {
                c.Get("ChangeInfo.aspx?sys_change_id=");
                c.Post(SiteClient.Values("textsys_field1", summary + " undated"), "imgbtnsys_button1");
                Assert.NotNull(Scalar("SELECT sys_change_id FROM change WHERE sys_change_summary=@s", new SqlParameter("@s", summary + " undated")));
            }
            finally
            {
                // Runs even when an assertion fails. Without it, admin would keep the layout
                // without the date, and later change tests would see that layout.
                Scalar("DELETE FROM userform WHERE username='admin' AND formtype='change'");
            }
        }

        [Fact]
        public void BusinessRuleIsListedLinkedAndDeleted()
        {
            string name = "Rule " + Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient c = SiteClient.Analyst();
            c.Get("SysBRList.aspx?sys_businessrule_type=r");
            // The trailing '&' picks the link whose id is empty, meaning the one for a new rule,
            // and not a link to an existing rule.
            c.Get(SiteClient.Link(c.Html, "SysBRInfo.aspx?sys_businessrule_id=&"));
            c.Post(SiteClient.Values("textName", name, "textDesc", "set by the test"), "imgSave");
            // After the save, the final address is expected to be the rule list, and that list
            // must already show the new name.
            Assert.EndsWith("SysBRList.aspx", c.Final.AbsolutePath);
            Assert.Contains(name, c.Html);

            string id = Scalar("SELECT sys_businessrule_id FROM businessrule WHERE sys_businessrule_name=@n", new SqlParameter("@n", name)).ToString();
            string list = c.Html;
            // The id is followed by '&' so that id 1 cannot match a link for rule 12 or 100.
            c.Get(SiteClient.Link(list, "SysBRInfo.aspx?sys_businessrule_id=" + id + "&"));
            Assert.Contains(name, c.Html);

            c.Get("SysBRList.aspx?sys_businessrule_type=r");
            // textIDH carries the id of the row to delete. btnDel is the control that the post
            // names as pressed.
            c.Post(SiteClient.Values("textIDH", id), "btnDel");
            Assert.DoesNotContain(name, c.Html);
            // The test expects Scalar to return null once no row matches the deleted id.
            Assert.Null(Scalar("SELECT sys_businessrule_id FROM businessrule WHERE sys_businessrule_id=@id", new SqlParameter("@id", id)));
        }

        /// <summary>
        /// Runs once per InlineData row, so change costs and request costs go through the same
        /// steps.
        /// </summary>
        [Theory]
        [InlineData("ChangeCost.aspx?sys_change_id=", "sys_change_id", "back=Change")]
        [InlineData("ReqCost.aspx?sys_request_id=", "sys_request_id", "back=Req")]
        public void CostsAreListedLinkedAndDeleted(string page, string key, string back)
        {
            string desc = "Cost " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The key column is joined into the SQL text, because a column name cannot be a
            // parameter. Both cases hang the cost on parent 900. The MAX read in the same batch is
            // taken as the new cost's id.
            string costId = Scalar("INSERT INTO costsummary (" + key + ", sys_cost_date, sys_cost_description, sys_cost_value) VALUES (900, GETDATE(), @d, 12.5); SELECT MAX(sys_cost_id) FROM costsummary",
                new SqlParameter("@d", desc)).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get(page + "900");
            Assert.Contains(desc, c.Html);
            // For the change case and a cost id of 17, the page must contain
            // CostTransn.aspx?back=Change&sys_cost_id=17.
            Assert.Contains("CostTransn.aspx?" + back + "&sys_cost_id=" + costId, c.Html);

            // The delete is posted on the cost list still held by the client, and the returned
            // page must no longer show the description.
            c.Post(SiteClient.Values("textIDH", costId), "btnDel");
            Assert.DoesNotContain(desc, c.Html);
        }

        [Fact]
        public void RequestHistoryListsTheChangesOfTheRequest()
        {
            string note = "History " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Writes an audit entry straight into the table for request 901, so the history page
            // has a known row to show.
            Scalar("INSERT INTO auditrequest (sys_request_id, sys_timestamp, sys_user, sys_changesummary, sys_changedfield, sys_changedfrom, sys_changedto) VALUES (901, GETDATE(), 'admin', @n, 'sys_requeststatus', '1', '2')",
                new SqlParameter("@n", note));
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqHistory.aspx?sys_request_id=901");
            Assert.Contains(note, c.Html);
            // Request 902 must not show 901's entry, which checks that the history is filtered by
            // the request id in the address.
            c.Get("ReqHistory.aspx?sys_request_id=902");
            Assert.DoesNotContain(note, c.Html);
        }

        [Fact]
        public void AnalystListLinksEachAnalystAndKeepsAdmin()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("UGAnalyst.aspx");
            // The test expects the analyst link to carry the name spelled Admin, although the
            // count below queries 'admin'.
            Assert.Contains("UserInfo.aspx?sys_username=Admin", c.Html);

            // Asks the delete dialog to remove admin. The page has to refuse, and the count that
            // follows proves the row is still there.
            c.Post(SiteClient.Values("textNameH", "admin"), "dialogDelConfirm$btnDel");
            Assert.Contains("is built-in. It cannot be deleted.", c.Html);
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [user] WHERE sys_username='admin'")));

            // INSERT ... SELECT ... WHERE NOT EXISTS adds tester16 only when it is missing. The
            // setup therefore works on every run, even though the name is fixed.
            Scalar("INSERT INTO [user] (sys_username, sys_userpwd, sys_usergroup) SELECT 'tester16', 'old', 'standard' WHERE NOT EXISTS (SELECT sys_username FROM [user] WHERE sys_username='tester16')");
            c.Get("UGAnalyst.aspx");
            // Different texts in the two password boxes must be refused with a message.
            c.Post(SiteClient.Values("textNameH", "tester16", "dialogSetPass$textPass", "secret16", "dialogSetPass$textRePass", "other16"), "dialogSetPass$btnSavePass");
            Assert.Contains("Passwords don't match.", c.Html);
            c.Get("UGAnalyst.aspx");
            c.Post(SiteClient.Values("textNameH", "tester16", "dialogSetPass$textPass", "secret16", "dialogSetPass$textRePass", "secret16"), "dialogSetPass$btnSavePass");
            // The test only checks that the stored password no longer equals 'old', not the form
            // it is stored in.
            Assert.NotEqual("old", Scalar("SELECT sys_userpwd FROM [user] WHERE sys_username='tester16'"));
        }

        [Fact]
        public void StatisticsByDepartmentDrawsItsChart()
        {
            // Adds the department only if it is missing, so the statistics have at least one
            // department to chart.
            Scalar("INSERT INTO eclient (sys_eclient_id) SELECT 'Stat Dept' WHERE NOT EXISTS (SELECT sys_eclient_id FROM eclient WHERE sys_eclient_id='Stat Dept')");
            SiteClient c = SiteClient.Analyst();
            c.Get("StatByDept.aspx");
            // Runs the statistics with no extra values, so the page's current fields go back as
            // they are.
            c.Post(null, "imgRun");
            string src = SiteClient.Link(c.Html, "ChartImages/");
            // Fetching the image address from the page and getting 200 shows that the chart was
            // actually drawn and served, not just referenced.
            Assert.Equal(System.Net.HttpStatusCode.OK, c.Http.GetAsync(src).Result.StatusCode);
        }

        [Fact]
        public void UtilitiesRefuseWhatTheyCannotRun()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("UtlPurge.aspx");
            // Picks purging requests before a date but sends no date, which the page must refuse
            // with a message.
            c.Post(SiteClient.Values("purge", "radioReq", "reqopt", "radioReqBef"), "imgSave");
            Assert.Contains("Please select date for Purge", c.Html);

            c.Get("UtlClearDB.aspx");
            // A seed that is not a number has to be refused before anything runs.
            c.Post(SiteClient.Values("txtSeed", "many"), "imgSave");
            Assert.Contains("You must enter a numeric value", c.Html);
        }
    

        [Fact]
        public void SurveySettingIsSavedAndShownOnReload()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysSurvey.aspx");
            // Sets the survey sample interval to 10 requests; the reload below checks that the
            // choice stuck.
            c.Post(SiteClient.Values("ddSampleIntvl", "10"), "imgSave");
            Assert.Contains("Saved.", c.Html);
            c.Get("SysSurvey.aspx");
            // \s* lets any line break or spaces sit between the option tag and its text.
            Assert.Matches("<option value=\"10\" selected=\"selected\">\\s*10 Requests", c.Html);
        }

        [Fact]
        public void ReportScheduleNeedsAReportAndIsListed()
        {
            string name = "Schedule " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Seeds the 'Open requests' report only when it is missing, so the schedule has a
            // report to choose.
            Scalar("INSERT INTO report (sys_report_name, sys_report_group, sys_report_content) SELECT 'Open requests', 'request', '<report/>' WHERE NOT EXISTS (SELECT sys_report_id FROM report WHERE sys_report_name='Open requests')");
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportScheduling.aspx");
            c.Post(SiteClient.Values("textName", name), "btnUpdName");
            // A name with no report selected must be refused.
            Assert.Contains("Please select report.", c.Html);

            c.Get("ReportScheduling.aspx");
            // Captures the numeric value of the 'Open requests' option. If no option matches,
            // Groups[1].Value is the empty string.
            string option = System.Text.RegularExpressions.Regex.Match(c.Html, "<option value=\"(\\d+)\">\\s*Open requests").Groups[1].Value;
            // textOPH set to Add together with the chosen report makes this post create the
            // schedule.
            c.Post(SiteClient.Values("textName", name, "textOPH", "Add", "ddReportList", option), "btnUpdName");
            c.Get("ReportScheduling.aspx");
            Assert.Contains(name, c.Html);
            Assert.NotNull(Scalar("SELECT sys_schedule_id FROM schedule WHERE sys_schedule_name=@n", new SqlParameter("@n", name)));
        }
    

        [Fact]
        public void FormElementEditorSavesIntoTheForm()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("FormEditTab.aspx?form=change&reqclass=&brand=&element=label2");
            // textEleH holds the element being edited, here label2 from the address.
            Assert.Equal("label2", c.Fields()["textEleH"]);
            c.Post(SiteClient.Values("textLeft", "64", "textCaption", "Summary caption"), "imgSave");
            string xml = (string)Scalar("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='change'");
            // The pattern needs left before caption inside the label2 tag, and it checks the
            // shared change form profile itself.
            Assert.Matches("<label2 [^>]*left=\"64\"[^>]*caption=\"Summary caption\"", xml);
        }

        [Fact]
        public void ChangeSelectionHandsTheChosenChangeBack()
        {
            string summary = "Pick " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Inserts a change directly, and the MAX in the same batch is read as its id for the
            // expected script.
            string id = Scalar("INSERT INTO change (sys_change_summary, sys_change_type) VALUES (@s, 'Minor'); SELECT MAX(sys_change_id) FROM change", new SqlParameter("@s", summary)).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("SelChange.aspx?element=sys_field9");
            // The page writes apostrophes as &#39;. The expected call passes the change id and the
            // field to fill, then closes the popup.
            Assert.Contains("window.opener.effect_change(&#39;" + id + "&#39;,&#39;sys_field9&#39;);self.close();", c.Html);
        }

        [Fact]
        public void AdministrationSiteMapLinksItsPages()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SiteMapAdmin.aspx");
            // The site map must call Navto with the section name and page, and it must define
            // Navto on the page as well.
            Assert.Contains("Navto(&#39;CompanyStructure&#39;,&#39;UGAnalyst.aspx&#39;)", c.Html);
            Assert.Contains("function Navto(", c.Html);
        }
    

        [Fact]
        public void SiteMailSettingsAreSavedAndAnEmptyServerRefused()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("UGSiteMailCDO.aspx?sys_siteid=Main");
            // WebDAV chosen with an empty Exchange URL must be refused.
            c.Post(SiteClient.Values("mailtype", "rbWebDAV", "tbExchangeURL", ""), "imgSave");
            Assert.Contains("Exchange Server URL cannot be empty.", c.Html);

            c.Get("UGSiteMailCDO.aspx?sys_siteid=Main");
            // CDO settings are posted, and the reload below must show the drop folder and the CDO
            // radio choice.
            c.Post(SiteClient.Values("mailtype", "rbCDO", "tbDropFolder", "/tmp/pickup", "tbFromAddress", "site@localhost"), "imgSave");
            c.Get("UGSiteMailCDO.aspx?sys_siteid=Main");
            Assert.Equal("/tmp/pickup", c.Fields()["tbDropFolder"]);
            // Fields() reports the radio group by its selected value.
            Assert.Equal("rbCDO", c.Fields()["mailtype"]);
        }
    

        /// <summary>
        /// Builds a multipart post by hand so that a file can go with the form. It copies every
        /// field Fields() reports, adds the image button's click, and posts to the page's current
        /// address. It then stores the reply in c.Html for the assertions.
        /// </summary>
        private static string Upload(SiteClient c, string field, string fileName, string content, string button)
        {
            var form = new System.Net.Http.MultipartFormDataContent();
            foreach (var kv in c.Fields()) form.Add(new System.Net.Http.StringContent(kv.Value), kv.Key);
            // An image input is submitted as name.x and name.y click coordinates. The pair tells
            // the page which button was pressed; the value 5 is only a point inside it.
            form.Add(new System.Net.Http.StringContent("5"), button + ".x");
            form.Add(new System.Net.Http.StringContent("5"), button + ".y");
            // The file part carries the field name and file name, and its body is the content as
            // UTF-8 bytes.
            form.Add(new System.Net.Http.ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(content)), field, fileName);
            // .Result blocks until the reply is in, so the test stays synchronous like the rest of
            // SiteClient's calls.
            c.Html = c.Http.PostAsync(c.Final, form).Result.Content.ReadAsStringAsync().Result;
            return c.Html;
        }

        [Fact]
        public void ProblemAttachmentIsUploadedListedAndDeleted()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemAttach.aspx?sys_problem_id=903");
            // A file named tool.exe must be refused with the illegal-type message.
            Upload(c, "fuMain", "tool.exe", "MZ", "btnUpload");
            Assert.Contains("You are not permitted to upload illegal file types.", c.Html);

            c.Get("ProblemAttach.aspx?sys_problem_id=903");
            Upload(c, "fuMain", "notes.txt", "hello", "btnUpload");
            // The attachment link appears with its '&' written as &amp; in the HTML.
            Assert.Contains("GetAttachment.aspx?fn=notes.txt&amp;sys_problem_id=903", c.Html);

            c.Get("ProblemAttach.aspx?sys_problem_id=903");
            // The delete dialog takes the file name in textNameH.
            c.Post(SiteClient.Values("textNameH", "notes.txt"), "dialogDelConfirm$btnDel");
            Assert.DoesNotContain("fn=notes.txt", c.Html);
        }
    

        [Fact]
        public void RequestTypeEffectHandsTypeAndSuggestedAnalystBack()
        {
            // Seeds the request type only when it is missing. Its assign type, assignee and
            // priority feed the values the popup hands back.
            Scalar("INSERT INTO requesttype (sys_requesttype_id, sys_requesttype_assigntype, sys_requesttype_assignto, sys_priority_id) SELECT 'Network16', '3', 'admin', '1' WHERE NOT EXISTS (SELECT sys_requesttype_id FROM requesttype WHERE sys_requesttype_id='Network16')");
            SiteClient c = SiteClient.Analyst();
            c.Get("SelReqTypeEffect.aspx?element=sys_field7&sys_eusername=enduser&siteid=Main&requesttype_id=Network16&priority_id=1&popupsolutions=0");
            // The expected call passes the type, the priority, the target field and the suggested
            // analyst admin. The test checks no further arguments.
            Assert.Contains("window.opener.effect_requesttype('Network16', '1', 'sys_field7', 'admin', ", c.Html);
        }
    

        [Fact]
        public void DesignerSavePagesOpenTheElementEditor()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("FormDesignerSave.aspx?form=change&toform=change&reqclass=&brand=&toelementtype=tab&toelement=label2");
            // The designer save page forwards to the element editor for the element named in
            // toelement.
            Assert.EndsWith("FormEditTab.aspx", c.Final.AbsolutePath);
            Assert.Equal("label2", c.Fields()["textEleH"]);

            c.Get("FormDesignerRSSave.aspx?toelementtype=filter&resultset=change&global=&toelement=field1");
            // For a result set filter, the forward goes to the filter editor, which keeps the
            // result set name in textRessetH.
            Assert.EndsWith("FormEditFilter.aspx", c.Final.AbsolutePath);
            Assert.Equal("change", c.Fields()["textRessetH"]);
        }
    

        [Fact]
        public void EndUserSettingsAreSaved()
        {
            // Clears the flag first, so a 1 afterwards can only come from this post.
            Scalar("UPDATE euser SET sys_requestsiteaccess=0 WHERE sys_eusername='enduser'");
            SiteClient c = SiteClient.Analyst();
            c.Get("EUserSetting.aspx?sys_eusername=enduser");
            // A ticked checkbox is posted with the value on.
            c.Post(SiteClient.Values("chkSiteReq", "on"), "imgSave");
            // ToString lets the column compare as text whatever its SQL type.
            Assert.Equal("1", Scalar("SELECT sys_requestsiteaccess FROM euser WHERE sys_eusername='enduser'").ToString());
            c.Get("EUserSetting.aspx?sys_eusername=enduser");
            // After the reload, Fields() reports the box as on, which shows that the page reads
            // the setting back.
            Assert.Equal("on", c.Fields()["chkSiteReq"]);
        }
    

        [Fact]
        public void ReportChartLayoutIsSavedIntoTheReport()
        {
            // Creates a report whose chart is 400 wide and whose second field is headed Total. The
            // MAX in the same batch is read as the new report's id.
            string id = Scalar("INSERT INTO report (sys_report_name, sys_report_group, sys_report_resaccess, sys_report_content) VALUES ('Chart 16', 'request', 'false', @x); SELECT MAX(sys_report_id) FROM report",
                new SqlParameter("@x", "<report groupbyfield=\"sys_requesttype_id\"><detail chartwidth=\"400\"><field1 heading=\"Type\"/><field2 heading=\"Total\"/></detail></report>")).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportLayoutChart.aspx?view=screen&sys_report_id=" + id + "&element=chart");
            // The layout page must start from the stored width of 400.
            Assert.Equal("400", c.Fields()["textWidth"]);
            c.Post(SiteClient.Values("textWidth", "555", "textTotalCaption", "Count"), "imgSave");
            string xml = (string)Scalar("SELECT sys_report_content FROM report WHERE sys_report_id=@id", new SqlParameter("@id", id));
            Assert.Contains("chartwidth=\"555\"", xml);
            // The total caption posted as Count is expected to land in field2's heading.
            Assert.Contains("<field2 heading=\"Count\"", xml);
        }
    

        [Fact]
        public void PurgeRemovesTheChosenRequest()
        {
            // Creates a request to purge and reads its id with the MAX in the same batch.
            string id = Scalar("INSERT INTO request (sys_requestdate, sys_requesttype_id, sys_eusername, sys_requeststatus, sys_problemsummary) VALUES (GETDATE(), 'Hardware', 'enduser', 1, 'Purge me'); SELECT MAX(sys_request_id) FROM request").ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("UtlPurge.aspx");
            // Chooses purging one specific request and names it by id in textReqSpecific.
            c.Post(SiteClient.Values("purge", "radioReq", "reqopt", "radioReqSpeific", "textReqSpecific", id), "imgSave");
            Assert.Contains("Purging completed.", c.Html);
            // After a completed purge, no row with that id may be left.
            Assert.Null(Scalar("SELECT sys_request_id FROM request WHERE sys_request_id=@id", new SqlParameter("@id", id)));
        }
    

        [Fact]
        public void ChangeSearchHandsItsQueryToTheChangeList()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SrchChange.aspx");
            // Finds the search image input by its alt text and reads its name. The test then needs
            // no fixed button name.
            string button = SiteClient.Attr(System.Text.RegularExpressions.Regex.Match(c.Html, "<input[^>]*alt=\"Search\"[^>]*>").Value, "name");
            c.Post(SiteClient.Values("textsys_field2", "mail"), button);
            Assert.EndsWith("UserChange.aspx", c.Final.AbsolutePath);
            // The search is expected to reach the change list with only searchsql=true in the
            // address.
            Assert.Equal("?searchsql=true", c.Final.Query);
        }

        [Fact]
        public void StatisticsPagesDrawTheirRows()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            // Adds a service list item and a change that uses it, both named with the same tag, so
            // the change activity page has a row to list.
            Scalar("INSERT INTO listitem (listitem, listitemparent) VALUES (@s, 'Services'); INSERT INTO change (sys_change_summary, sys_changedate, usr_service) VALUES ('Activity 16', GETDATE(), @s)",
                new SqlParameter("@s", "Svc" + tag));
            // The request was opened three days ago, resolved two days ago and closed one day ago.
            // It is assigned to a tagged name, which the SLA breach detail page is expected to
            // list.
            Scalar("INSERT INTO request (sys_requestdate, sys_requesttype_id, sys_eusername, sys_requeststatus, sys_requestclass_id, sys_requestpriority, sys_resolve, sys_requestclosedate, sys_assignedto) "
                + "VALUES (DATEADD(day, -3, GETDATE()), 'General', 'enduser', 0, '(Default)', 'Normal', DATEADD(day, -2, GETDATE()), DATEADD(day, -1, GETDATE()), @a)", new SqlParameter("@a", "late" + tag));
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportMngFrm.aspx");
            // Each statistics page is opened through the report menu's link, which also checks
            // that the menu offers it.
            c.Get(SiteClient.Link(c.Html, "StatFlowthrough.aspx"));
            c.Post(null, "imgRun");
            Assert.Contains("Requests Closed In Range", c.Html);
            c.Get("ReportMngFrm.aspx");
            c.Get(SiteClient.Link(c.Html, "StatByUserGrp.aspx"));
            c.Post(null, "imgRun");
            // A 200 for the chart image shows that the by-user-group chart was drawn.
            Assert.Equal(System.Net.HttpStatusCode.OK, c.Http.GetAsync(SiteClient.Link(c.Html, "ChartImages/")).Result.StatusCode);
            c.Get("ReportMngFrm.aspx");
            c.Get(SiteClient.Link(c.Html, "StatByReqType.aspx"));
            c.Post(null, "imgRun");
            // The General row's next cell must start with a digit from 1 to 9, so at least one
            // General request is counted.
            Assert.Matches(">General</span></td><td[^>]*><span[^>]*>[1-9]", c.Html);
            Assert.Equal(System.Net.HttpStatusCode.OK, c.Http.GetAsync(SiteClient.Link(c.Html, "ChartImages/")).Result.StatusCode);

            c.Get("StatChgActivity.aspx");
            Assert.Contains("Svc" + tag, c.Html);
            // The breach detail is expected to include the request closed after its resolve time,
            // found by its tagged assignee.
            c.Get("StatWeltazaSLAMetBreachDetail.aspx");
            Assert.Contains("late" + tag, c.Html);
            c.Get("StatWeltazaKPI.aspx");
            // The KPI page draws its chart without a run step, so the image is fetched straight
            // after loading it.
            Assert.Equal(System.Net.HttpStatusCode.OK, c.Http.GetAsync(SiteClient.Link(c.Html, "ChartImages/")).Result.StatusCode);
        }

        [Fact]
        public void KeyPerformanceIndicatorsCountTodaysRequests()
        {
            // A fresh class lets the KPI row hold only this test's request.
            string cls = "KPI" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // One request of the class, opened now and with no close date.
            Scalar("INSERT INTO requestclass (sys_requestclass_id, sys_requestclass_desc) VALUES (@c, @c); INSERT INTO request (sys_requestdate, sys_problemsummary, sys_eusername, sys_requestclass_id) VALUES (GETDATE(), 'Opened today', 'enduser', @c)",
                new SqlParameter("@c", cls));
            SiteClient c = SiteClient.Analyst();
            c.Get("StatWeltazaKPI.aspx");
            // Open at the end of last month, opened and closed during the month, currently open.
            Assert.Matches(">" + cls + "</span></td><td[^>]*><span[^>]*>0</span></td><td[^>]*><span[^>]*>1</span></td><td[^>]*><span[^>]*>0</span></td><td[^>]*><span[^>]*>1</span>", c.Html);
        }

        [Fact]
        public void RequestClassFormIsCopiedToTheTickedClass()
        {
            // The class name is unique, so the copy target is a row that no earlier run has
            // touched.
            string cls = "Copy" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Scalar("INSERT INTO requestclass (sys_requestclass_id, sys_requestclass_desc) VALUES (@c, @c)", new SqlParameter("@c", cls));
            SiteClient c = SiteClient.Analyst();
            c.Get("FormDesignerCpyReqClassForm.aspx");
            // Captures the text of the selected option, which is the class whose form gets copied.
            string from = System.Text.RegularExpressions.Regex.Match(c.Html, "<option value=\"[^\"]*\" selected=\"selected\">\\s*(\\S+)").Groups[1].Value;
            // Finds the grid checkbox whose name ends with the new class followed by userreq.
            string box = System.Text.RegularExpressions.Regex.Match(c.Html, "name=\"(dgUser\\$tmpl\\$r\\d+c1\\$" + cls + "userreq)\"").Groups[1].Value;
            // Posts back as the checkbox's own event, with the box ticked, so the page records the
            // choice before the save.
            c.PostBack(box, "", SiteClient.Values(box, "on"));
            c.Post(null, "imgSave");
            Assert.Contains("Updated.", c.Html);
            string sql = "SELECT sys_requestclass_xmluserform FROM requestclass WHERE sys_requestclass_id=@c";
            // The two classes must end up with the same user form XML.
            Assert.Equal(Scalar(sql, new SqlParameter("@c", from)), Scalar(sql, new SqlParameter("@c", cls)));
        }

        [Fact]
        public void ButtonPutOnATabShowsTheCommentsUnderIt()
        {
            string sql = "SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='problem'";
            // Keeps the current problem form so the finally block can put it back.
            string form = (string)Scalar(sql), subject = "Heading " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Creates a problem and reads its id with the MAX in the same batch, then gives it one
            // comment whose subject can be found by its tag.
            string id = Scalar("INSERT INTO problem (sys_problem_summary, sys_problem_status, sys_problemdate) VALUES ('Tabbed 16', 1, GETDATE()); SELECT MAX(sys_problem_id) FROM problem").ToString();
            Scalar("INSERT INTO comments (sys_problem_id, sys_commentdate, sys_commentsubject, sys_visible_euser, sys_comment_user) VALUES (@p, GETDATE(), @s, 1, 'admin')",
                new SqlParameter("@p", id), new SqlParameter("@s", subject));
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("FormEditBtnInTab.aspx?form=problem&reqclass=&brand=&element=sys_button7");
                // sys_button7 must be the Comments button for this test to mean anything.
                Assert.Equal("Comments", c.Fields()["textCaption"]);
                // Puts the button on a tab with the title Notes tab.
                c.Post(SiteClient.Values("textImgAlt", "Notes tab", "chkOnTab", "on"), "imgSave");
                Assert.EndsWith("FormDesigner.aspx", c.Final.AbsolutePath);
                // The saved button must carry the tab title, ontab true and a numeric tab order,
                // in that attribute order.
                Assert.Matches("<sys_button7 [^>]*tabimagetitle=\"Notes tab\" ontab=\"true\" ontaborder=\"\\d+\"", (string)Scalar(sql));

                c.Get("ProblemInfo.aspx?sys_problem_id=" + id);
                // With the button on a tab, the problem page must link the comment subject to its
                // comment page.
                Assert.Matches("ProblemCommtInfo.aspx\\?[^\"]*sys_problem_id=" + id + "\">" + subject + "</a>", c.Html);

                c.Get("FormEditBtnInTab.aspx?form=problem&reqclass=&brand=&element=sys_button7");
                Assert.Equal("on", c.Fields()["chkOnTab"]);
                // chkOnTab is passed with a null value, and the test expects the save to record
                // ontab false.
                c.Post(SiteClient.Values("chkOnTab", null), "imgSave");
                Assert.Matches("<sys_button7 [^>]*ontab=\"false\"", (string)Scalar(sql));
            }
            finally
            {
                // Restores the problem form even when an assertion fails, so other tests keep the
                // original layout.
                Scalar("UPDATE formprofile SET sys_formprofile_xml=@x WHERE sys_formprofile_id='problem'", new SqlParameter("@x", form));
            }
        }

        [Fact]
        public void AssetFolderListsItsFiles()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysAuditWizd.aspx");
            // Turns the asset link on before any asset page is opened.
            c.Post(SiteClient.Values("ddAWLinkEnabled", "true"), "imgSave");
            // Next's upper bound is exclusive, so the folder is between 100000 and 999998. A
            // random folder is unlikely to already hold files.
            int folder = new Random().Next(100000, 999999);
            string file = "setup" + folder + ".log";
            // FS_FILES is written through AssetDA's connection string and not through the Scalar
            // helper's.
            Database.Scalar(AssetDA.ConnectionString, "INSERT INTO FS_FILES (_FOLDERID, _ASSETID, _NAME) VALUES (@f, 1, @n)", new SqlParameter("@f", folder), new SqlParameter("@n", file));
            c.Get("AWAssetFS.aspx?FolderId=" + folder);
            Assert.Contains(file, c.Html);
            // The next folder must not show the file, which checks that the page filters by
            // FolderId.
            c.Get("AWAssetFS.aspx?FolderId=" + (folder + 1));
            Assert.DoesNotContain(file, c.Html);
        }

        [Fact]
        public void MarkedEndUsersAreMovedToTheChosenSite()
        {
            string user = "mover" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Clears the mark on every end user first, so only the new user is marked to move.
            Scalar("UPDATE euser SET sys_action=0; INSERT INTO euser (sys_eusername, sys_siteid, sys_action) VALUES (@u, 'Elsewhere', 1)", new SqlParameter("@u", user));
            SiteClient c = SiteClient.Analyst();
            c.Get("EuserAction.aspx");
            // Reads the value of the option whose text is Main, so the test needs no fixed site
            // value.
            string main = System.Text.RegularExpressions.Regex.Match(c.Html, "<option value=\"([^\"]*)\">\\s*Main\\s*<").Groups[1].Value;
            c.Post(SiteClient.Values("ddSite", main), "imgSave");
            Assert.Contains("Navigate('');", c.Html);
            Assert.Equal("Main", Scalar("SELECT sys_siteid FROM euser WHERE sys_eusername=@u", new SqlParameter("@u", user)));
            // After the move, the user is at site Main and no longer marked.
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT sys_action FROM euser WHERE sys_eusername=@u", new SqlParameter("@u", user))));
        }

        [Fact]
        public void AnalystSeesTheSurveyAnswers()
        {
            // The first SCOPE_IDENTITY gives the new request's id to the survey, and the last one
            // returns the survey's own id.
            string id = Scalar("INSERT INTO request (sys_requestdate, sys_problemsummary) VALUES (GETDATE(), 'surveyed'); INSERT INTO survey (sys_surveydate, sys_request_id, sys_survey_rating_1) VALUES (GETDATE(), SCOPE_IDENTITY(), 7); SELECT SCOPE_IDENTITY()").ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("SurveyInfo.aspx?sys_survey_id=" + id);
            // The rating of 7 must show as the selected value of the first survey field.
            Assert.Equal("7", c.Fields()["ddsys_field1"]);
        }

        [Fact]
        public void QuickInfoAndAbsenceFramesShowTheirContent()
        {
            string user = "qi" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Scalar("INSERT INTO euser (sys_eusername, sys_forename, sys_email, sys_siteid) VALUES (@u, 'Quinn', @m, 'Main')", new SqlParameter("@u", user), new SqlParameter("@m", user + "@localhost"));
            SiteClient c = SiteClient.Analyst();
            c.Get("QukInfoEUser.aspx?sys_eusername=" + user);
            Assert.Contains(user + "@localhost", c.Html);
            c.Get("UserAbsenceFrm.aspx?sys_username=admin");
            // Link is expected to return the whole address of the absence page for admin.
            Assert.Equal("UserAbsence.aspx?sys_username=admin", SiteClient.Link(c.Html, "UserAbsence.aspx"));
        }

        [Fact]
        public void ResultSetFilterIsPlacedAndSized()
        {
            string sql = "SELECT sys_change_resultset_xml FROM [user] WHERE sys_username='admin'";
            string layout = (string)Scalar(sql);
            try
            {
                Scalar("UPDATE [user] SET sys_change_resultset_xml=@x WHERE sys_username='admin'",
                    new SqlParameter("@x", layout.Replace("</change>", "<filter top=\"8\" left=\"600\" width=\"165\" /></change>")));
                SiteClient c = SiteClient.Analyst();
                c.Get("FormDesignerRSSave.aspx?toelementtype=filter&resultset=change&global=&toelement=filter");
                Assert.Equal("600", c.Fields()["textLeft"]);
                c.Post(SiteClient.Values("textLeft", "77", "textWidth", "150"), "imgSave");
                Assert.EndsWith("FormDesignerResultSet.aspx", c.Final.AbsolutePath);
                Assert.Matches("<filter top=\"8\" left=\"77\" width=\"150\"", (string)Scalar(sql));
            }
            finally
            {
                Scalar("UPDATE [user] SET sys_change_resultset_xml=@x WHERE sys_username='admin'", new SqlParameter("@x", layout));
            }
        }

        [Fact]
        public void AutoSignInTakesTheWindowsUserOrOffersTheSignInPage()
        {
            // A client made with new instead of Analyst() starts with no sign-in.
            SiteClient c = new SiteClient();
            c.Get("UserAuto.aspx?form=&brand=&updatesplash=");
            // Without a Windows user, the page must offer the sign-in page.
            Assert.Equal("login.aspx", SiteClient.Link(c.Html, "login.aspx"));

            // With no signed-in Windows user the end user's page signs nobody in (not the site's own account).
            c.Get("EUserAuto.aspx?form=&brand=&updatesplash=");
            // The end user page must neither report an unregistered user nor sign anyone in.
            Assert.DoesNotContain("is not registered", c.Html);
            Assert.Equal("login.aspx", SiteClient.Link(c.Html, "login.aspx"));
            c.Get("EUserRequest.aspx?status=open");
            // The open requests page must not show a request list to a client nobody signed in.
            Assert.DoesNotContain("Request(s)", c.Html);
        }
    }
}
