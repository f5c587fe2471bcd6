// The pages of parts 014-015 through the running site: the brand and cost-item libraries, the e-mail
// signature, the appearance settings, the recurring-task schedules, the selection pop-ups and the
// statistics by date (each opened by the URL its menu or opener links).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    public class PagesOfParts014To015Tests
    {
        /// <summary>
        /// Every helper query first calls Database.Use and then passes the SQL and its parameters
        /// to Database.Scalar on DataCommon's connection string. Callers convert the returned
        /// object with Convert.ToInt32 or a string cast. They also send plain INSERT and UPDATE
        /// statements through it and ignore the result.
        /// </summary>
        static object Scalar(string sql, params SqlParameter[] p)
        {
            Database.Use();
            return Database.Scalar(DataCommon.ConnectionString, sql, p);
        }

        [Fact]
        public void BrandIsAddedEditedAndDeletedAndADuplicateIsRefused()
        {
            // The tick count makes the name new on each run, so the first add is not refused and
            // the duplicate check meets only this test's own row.
            string name = "Brand" + DateTime.Now.Ticks;
            SiteClient c = SiteClient.Analyst();
            c.Get("LibBrands.aspx");
            // Setting dialogHidden$textOP to "Add" puts the dialog in add mode, and
            // dialogInfo$btnUpdate is the button the post is sent as. The later posts in this test
            // use the same pattern.
            c.Post(SiteClient.Values("dialogHidden$textOP", "Add", "dialogInfo$textName", name, "dialogInfo$textDesc", "First brand"), "dialogInfo$btnUpdate");
            // The name must show as the text of an element, between '>' and '<', in the list that
            // comes back.
            Assert.Contains(">" + name + "<", c.Html);
            Assert.Equal("First brand", Scalar("SELECT sys_brand_desc FROM brand WHERE sys_brand_id=@n", new SqlParameter("@n", name)));

            // Adding the same name again must be refused with a message that quotes the name.
            c.Post(SiteClient.Values("dialogHidden$textOP", "Add", "dialogInfo$textName", name, "dialogInfo$textDesc", "Again"), "dialogInfo$btnUpdate");
            Assert.Contains("'" + name + "' already exists.", c.Html);
            // Adding "x" to the name makes it new, so only the empty description can cause the
            // refusal expected next.
            c.Post(SiteClient.Values("dialogHidden$textOP", "Add", "dialogInfo$textName", name + "x", "dialogInfo$textDesc", ""), "dialogInfo$btnUpdate");
            Assert.Contains("Brand Description cannot be empty", c.Html);

            // The name links to its edit dialog, which saves a new description.
            Match edit = Regex.Match(c.Html, "__doPostBack\\(&#39;([^&]*btnEditPre)&#39;[^>]*>" + name + "<");
            Assert.True(edit.Success, c.Html);
            // Raising that postback opens the edit dialog filled with the brand, which the next
            // assertion checks by its name box.
            c.PostBack(edit.Groups[1].Value);
            Assert.Equal(name, c.Fields()["dialogInfo$textName"]);
            // Only the description is sent here; the edit dialog opened just above supplies the
            // rest.
            c.Post(SiteClient.Values("dialogInfo$textDesc", "Edited brand"), "dialogInfo$btnUpdate");
            // The list is reloaded so the new description is read from a fresh page rather than
            // from the save's response.
            c.Get("LibBrands.aspx");
            Assert.Contains(">Edited brand<", c.Html);

            // The delete confirmation finds the row through the hidden name field, not through a
            // postback from the list.
            c.Post(SiteClient.Values("dialogHidden$textNameH", name), "dialogDelConfirm$btnDel");
            Assert.DoesNotContain(">" + name + "<", c.Html);
            // Both the page and the table are checked, so the row must be gone from the database
            // as well as from the list.
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM brand WHERE sys_brand_id=@n", new SqlParameter("@n", name))));
        }

        [Fact]
        public void CostItemIsListedWithItsValueAndANonNumericValueIsRefused()
        {
            string name = "Disk" + DateTime.Now.Ticks;
            SiteClient c = SiteClient.Analyst();
            c.Get("CostItem.aspx");
            c.Post(SiteClient.Values("dialogHidden$textOP", "Add", "dialogInfo$textName", name, "dialogInfo$textDesc", "Spare disk", "dialogInfo$textVal", "12.5"), "dialogInfo$btnUpdate");
            // Whitespace is collapsed to single spaces because '.' does not match a newline and
            // the cells may span lines. The regex then requires name, description and value in
            // that order. 12.50? accepts "12.5" or "12.50".
            Assert.Matches(">" + name + "<.*>Spare disk<.*>12.50?<", Regex.Replace(c.Html, "\\s+", " "));
            c.Post(SiteClient.Values("dialogHidden$textOP", "Add", "dialogInfo$textName", name + "x", "dialogInfo$textDesc", "d", "dialogInfo$textVal", "cheap"), "dialogInfo$btnUpdate");
            Assert.Contains("Cost Item Value can only be decimal.", c.Html);
            // A refused value must leave no row behind under the new name.
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM costitem WHERE sys_costitem=@n", new SqlParameter("@n", name + "x"))));
        }

        [Fact]
        public void EmailSignatureIsSavedAndShownOnReload()
        {
            // The signature is HTML with a tick count, so reading it back cannot match a value
            // saved by an earlier run.
            string sig = "<p>Regards " + DateTime.Now.Ticks + "</p>";
            SiteClient c = SiteClient.Analyst();
            c.Get("EmailSignature.aspx");
            c.Post(SiteClient.Values("edtSignature", sig), "imgSave");
            Assert.Contains("Saved.", c.Html);
            c.Get("EmailSignature.aspx");
            // After a fresh GET the editor field must return the markup exactly as posted.
            Assert.Equal(sig, c.Fields()["edtSignature"]);
        }

        [Fact]
        public void AppearanceThemeAndFontColourAreSaved()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysAppearance.aspx");
            // The current fields are kept so the finally block can put the shared appearance
            // settings back for other tests.
            var before = c.Fields();
            try
            {
                // grp is the radio group, and its value is the chosen radio button's id.
                c.Post(SiteClient.Values("grp", "radioNautilus", "textFontColor", "#000080"), "imgSave");
                Assert.Contains("Saved.", c.Html);
                c.Get("SysAppearance.aspx");
                Assert.Equal("radioNautilus", c.Fields()["grp"]);
                // The setting table stores the theme without the radio prefix: "radioNautilus" is
                // saved as "Nautilus".
                Assert.Equal("Nautilus", Scalar("SELECT sys_setting_value FROM setting WHERE sys_setting_name='apptheme'"));
                Assert.Equal("#000080", Scalar("SELECT sys_setting_value FROM setting WHERE sys_setting_name='appdeffontcolor'"));
            }
            finally
            {
                // The page is fetched again before restoring, so the restoring post starts from
                // the page as it is now.
                c.Get("SysAppearance.aspx");
                // This restores the saved theme and colour even when an assertion above failed.
                c.Post(SiteClient.Values("grp", before["grp"], "textFontColor", before["textFontColor"]), "imgSave");
            }
        }

        [Fact]
        public void ScheduleNameIsAddedToTheRecurringTaskList()
        {
            string name = "Weekly check " + DateTime.Now.Ticks;
            SiteClient c = SiteClient.Analyst();
            c.Get("SchedulingTasks.aspx");
            // The name box and its Save stand in the name dialog.
            c.Post(SiteClient.Values("textOPH", "Add", "dialogScheduleName$textName", name), "dialogScheduleName$btnUpdName");
            Assert.Contains(">" + name + "<", c.Html);
            // Each listed schedule links to its task list by sys_schedule_id.
            Assert.Contains("SchedulingTaskList.aspx?sys_schedule_id=", c.Html);
        }

        [Fact]
        public void SelectionPopUpsHandTheirChoiceBackToTheOpenersField()
        {
            SiteClient c = SiteClient.Analyst();
            // The element query value names the opener's field. Each choice link must call the
            // opener's effect_ function with the value and that field name, and then close the
            // pop-up.
            c.Get("SelChgStatus.aspx?element=textStatus");
            Assert.Contains("javascript:window.opener.effect_changestatus(&#39;Open&#39;,&#39;textStatus&#39;);self.close();", c.Html);
            c.Get("SelReqStatus.aspx?element=textStatus");
            Assert.Contains("javascript:window.opener.effect_reqstatus(&#39;Closed&#39;,&#39;textStatus&#39;);self.close();", c.Html);
            c.Get("SelCreatedBy.aspx?element=textBy");
            // For the people pop-ups the choice handed back is the literal placeholder text shown,
            // together with the field name.
            Assert.Contains("window.opener.effect_createdby(&#39;{{user}}&#39;,&#39;textBy&#39;)", c.Html);
            c.Get("SelRequestedBy.aspx?element=textBy");
            Assert.Contains("&#39;{{enduser}}&#39;,&#39;textBy&#39;", c.Html);
        }

        [Fact]
        public void StatisticsByDateAndByRequestTypeParentCountTheRequestsAndDrawTheirCharts()
        {
            // A request dated now with type General gives both statistics pages at least one
            // request to count in the current period.
            Scalar("INSERT INTO [request] (sys_requestdate, sys_problemsummary, sys_requesttype_id) VALUES (@d, 'Screen flickers', 'General')", new SqlParameter("@d", DateTime.Now));
            SiteClient c = SiteClient.Analyst();
            c.Get("StatByDate.aspx");
            // Posting no values runs the report with the page's defaults.
            c.Post(null, "imgRun");
            // The last weekly period is this week's: it counts the request opened now, and the sum row follows.
            Assert.Matches("- [0-9/]+</span></td><td[^>]*><span[^>]*>[1-9]\\d*</span>", c.Html);
            Assert.Contains("Sum : ", c.Html);
            AssertChart(c);
            // A to date before the from date gives no period: the page comes back without a report.
            c.Post(SiteClient.Values("dpFrom", DateTime.Today.ToString("yyyy-MM-dd"), "dpTo", DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd")), "imgRun");
            // The period drop-down must keep its Weekly choice after the empty run.
            Assert.Equal("Weekly", c.Fields()["ddPeriod"]);
            Assert.DoesNotContain("Sum : ", c.Html);

            c.Get("StatByReqTypeParent.aspx");
            c.Post(null, "imgRun");
            // The General row must show a count beginning with a nonzero digit, which includes the
            // request inserted above.
            Assert.Matches(">General</span></td><td[^>]*><span[^>]*>[1-9]", c.Html);
            AssertChart(c);
        }

        /// <summary>
        /// Finds the chart's base image by its id and fetches its src with the client's own
        /// HttpClient. The response must be a PNG of more than 100 bytes, so an empty or tiny
        /// response fails.
        /// </summary>
        static void AssertChart(SiteClient c)
        {
            Match img = Regex.Match(c.Html, "<img id=\"chartReq_BaseImage\" src=\"([^\"]*)\"");
            Assert.True(img.Success, c.Html);
            var r = c.Http.GetAsync(img.Groups[1].Value).Result;
            Assert.Equal("image/png", r.Content.Headers.ContentType.MediaType);
            Assert.True(r.Content.ReadAsByteArrayAsync().Result.Length > 100);
        }

        [Fact]
        public void RequestCommentIsSavedAndReadAndALongSubjectIsRefused()
        {
            string subject = "Call back " + DateTime.Now.Ticks;
            // The batch inserts the request and returns the highest sys_request_id, which the test
            // takes as the new request.
            int req = Convert.ToInt32(Scalar("INSERT INTO [request] (sys_requestdate, sys_problemsummary, sys_eusername, sys_requestclass_id) VALUES (@d, 'Printer jam', 'enduser', '(Default)'); SELECT MAX(sys_request_id) FROM [request]",
                new SqlParameter("@d", DateTime.Now)));
            SiteClient c = SiteClient.Analyst();
            // The query string says the comment is opened from a request's comment field, as plain
            // text, for that request.
            string url = "ReqCommtInfo.aspx?from=req&field=comment&CommentHTML=false&sys_request_id=" + req;
            c.Get(url);
            // A subject of 256 characters is one over the limit of 255 and must be refused.
            c.Post(SiteClient.Values("textSubject", new string('x', 256), "textComments", "Too long"), "imgSave");
            Assert.Contains("Subject cannot have more than 255 characters.", c.Html);

            // The page is reloaded before the valid save so that the refused post's state is not
            // carried over.
            c.Get(url);
            c.Post(SiteClient.Values("textSubject", subject, "textComments", "Will call the user."), "imgSave");
            // Final is the address reached after the save, which must lead back to the request's
            // comment view.
            Assert.Contains("ReqInfo.aspx?field=comment&sys_request_id=" + req, c.Final.PathAndQuery);
            // The comment is found by request and by this run's unique subject, and a null result
            // means nothing was saved.
            object id = Scalar("SELECT sys_comment_id FROM [comments] WHERE sys_request_id=@r AND sys_commentsubject=@s", new SqlParameter("@r", req), new SqlParameter("@s", subject));
            Assert.NotNull(id);
            Assert.Equal("Will call the user.", Scalar("SELECT sys_comment FROM [comments] WHERE sys_comment_id=@i", new SqlParameter("@i", id)));
            // Saving marks the comment as viewed by admin, the user these queries treat as the
            // analyst client's login.
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [commentsviewed] WHERE sys_comment_id=@i AND sys_username='admin'", new SqlParameter("@i", id))));
            // The save must also stamp the request's last comment date.
            Assert.NotNull(Scalar("SELECT sys_lastcommentdate FROM [request] WHERE sys_request_id=@r", new SqlParameter("@r", req)));
        }

        [Fact]
        public void RequestCommentKeepsItsNotificationAddressesWhenEdited()
        {
            int req = Convert.ToInt32(Scalar("INSERT INTO [request] (sys_requestdate, sys_problemsummary, sys_eusername, sys_requestclass_id) VALUES (@d, 'Toner low', 'enduser', '(Default)'); SELECT MAX(sys_request_id) FROM [request]",
                new SqlParameter("@d", DateTime.Now)));
            // The comment is given a comma-separated list of additional addresses, ending in a
            // comma. The form post below never sends that list.
            object id = Scalar("INSERT INTO [comments] (sys_request_id, sys_commentdate, sys_commentsubject, sys_comment, sys_comment_user, sys_visible_euser, sys_additionalEmail) VALUES (@r, @d, 'Toner ordered', 'Ordered.', 'admin', 1, 'ellen@localhost,bob@localhost,'); SELECT MAX(sys_comment_id) FROM [comments]",
                new SqlParameter("@r", req), new SqlParameter("@d", DateTime.Now));
            // Admin's current comment-edit value is kept so the finally block can restore it.
            object edit = Scalar("SELECT sys_comment_edit FROM [user] WHERE sys_username='admin'");
            // Granting the edit right lets the analyst change an existing comment through the
            // page.
            Scalar("UPDATE [user] SET sys_comment_edit=1 WHERE sys_username='admin'");
            try
            {
                SiteClient c = SiteClient.Analyst();
                // Passing sys_comment_id opens the existing comment instead of a new one.
                c.Get("ReqCommtInfo.aspx?from=req&field=comment&CommentHTML=false&sys_comment_id=" + id + "&sys_request_id=" + req);
                c.Post(SiteClient.Values("textComments", "Ordered two."), "imgSave");
                Assert.Equal("Ordered two.", Scalar("SELECT sys_comment FROM [comments] WHERE sys_comment_id=@i", new SqlParameter("@i", id)));
                // The list must come back character for character, trailing comma included, even
                // though the edit post left it out.
                Assert.Equal("ellen@localhost,bob@localhost,", Scalar("SELECT sys_additionalEmail FROM [comments] WHERE sys_comment_id=@i", new SqlParameter("@i", id)));
            }
            finally
            {
                Scalar("UPDATE [user] SET sys_comment_edit=@e WHERE sys_username='admin'", new SqlParameter("@e", edit));
            }
        }

        [Fact]
        public void SiteAttachmentAndExportFileAreSentAndPathsOutOfTheirFoldersAreRefused()
        {
            string site = "Site" + DateTime.Now.Ticks;
            // Site attachments are read from a folder named after the site id, under the web data
            // folder below Database.Root.
            string attach = System.IO.Path.Combine(Database.Root, "web/Data/SiteAttach", site);
            string export = System.IO.Path.Combine(Database.Root, "web/Data/Export");
            System.IO.Directory.CreateDirectory(attach);
            System.IO.Directory.CreateDirectory(export);
            // The file name contains a space, so the request below must send it escaped as %20.
            System.IO.File.WriteAllText(System.IO.Path.Combine(attach, "floor plan.txt"), "Floor 2, room 7");
            System.IO.File.WriteAllText(System.IO.Path.Combine(export, site + ".csv"), "sys_request_id\n1\n");
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("GetSiteAttachment.aspx?fn=" + Uri.EscapeDataString("floor plan.txt") + "&sys_siteid=" + site);
                Assert.Equal("Floor 2, room 7", c.Html);
                // A name that climbs two folders up, out of the attachment folder, must produce an
                // empty body instead of that file.
                c.Get("GetSiteAttachment.aspx?fn=" + Uri.EscapeDataString("../../ConfigXML/config.xml") + "&sys_siteid=" + site);
                // An empty string, not an error page, is the expected answer for the out-of-folder
                // name.
                Assert.Equal("", c.Html);

                c.Get("UtlGetExpFile.aspx?fn=" + site + ".csv");
                Assert.Equal("sys_request_id\n1\n", c.Html);
                // The export folder lies one level below web/Data, so one climb is enough to leave
                // it, and an empty body is again expected.
                c.Get("UtlGetExpFile.aspx?fn=" + Uri.EscapeDataString("../ConfigXML/config.xml"));
                Assert.Equal("", c.Html);
            }
            finally
            {
                // The test's folder and export file are removed whether or not the assertions
                // passed.
                System.IO.Directory.Delete(attach, true);
                System.IO.File.Delete(System.IO.Path.Combine(export, site + ".csv"));
            }
        }

        [Fact]
        public void FlatFileFieldMappingIsAddedAndAnOrderThatIsNoNumberIsRefused()
        {
            string name = "Staff" + DateTime.Now.Ticks;
            // The flat-file definition is inserted directly, and the batch returns the highest id
            // as the new one.
            int id = Convert.ToInt32(Scalar("INSERT INTO importexternalflatfile (sys_name) VALUES (@n); SELECT MAX(sys_flatfile_id) FROM importexternalflatfile", new SqlParameter("@n", name)));
            SiteClient c = SiteClient.Analyst();
            c.Get("UtlImportExternalFlatFileMapping.aspx?sys_flatfile_id=" + id + "&sys_name=" + name);
            Assert.Contains("Map Fields for External Flat File: '" + name + "'", c.Html);
            // "first" is not a number. The page reports this with its empty-order message, which
            // is the text asserted next.
            c.Post(SiteClient.Values("dialogHidden$textOP", "Add", "dialogInfo$tbOrder", "first", "dialogInfo$tbLSDField", "sys_email"), "dialogInfo$btnUpdate");
            Assert.Contains("Order cannot be empty", c.Html);
            c.Post(SiteClient.Values("dialogHidden$textOP", "Add", "dialogInfo$tbOrder", "2", "dialogInfo$tbLSDField", "sys_email"), "dialogInfo$btnUpdate");
            Assert.Contains(">sys_email<", c.Html);
            // A numeric order of 2 is stored with the mapped field against this flat file.
            Assert.Equal("sys_email", Scalar("SELECT sys_lsd_field FROM importexternalflatfilemapping WHERE sys_flatfile_id=@i AND sys_order=2", new SqlParameter("@i", id)));
        }

        [Fact]
        public void RequestTypeTaskTemplatesAreListedWithTheirLinkAndDeleted()
        {
            string type = "Type" + DateTime.Now.Ticks;
            // The task template is inserted under a request type id that is new on each run, so
            // only this row is listed.
            int id = Convert.ToInt32(Scalar("INSERT INTO requesttypeactions (sys_requesttype_id, sys_actiontype_id, sys_username) VALUES (@t, 'Call back', 'admin'); SELECT MAX(sys_action_id) FROM requesttypeactions", new SqlParameter("@t", type)));
            SiteClient c = SiteClient.Analyst();
            c.Get("LibReqTypeTaskTemplate.aspx?sys_requesttype_id=" + type);
            Assert.Contains(">Call back<", c.Html);
            // In the page's HTML the ampersand that joins the two query values is encoded as
            // &amp;.
            Assert.Contains("LibReqTypeTaskTemplateTaskInfo.aspx?sys_action_id=" + id + "&amp;sys_requesttype_id=" + type, c.Html);
            // The delete confirmation finds the row by its id in the hidden field.
            c.Post(SiteClient.Values("dialogHidden$textIDH", id.ToString()), "dialogDelConfirm$btnDel");
            Assert.DoesNotContain(">Call back<", c.Html);
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM requesttypeactions WHERE sys_action_id=@i", new SqlParameter("@i", id))));
        }

        [Fact]
        public void EndUserFindsSelfServiceSolutionsByKeyword()
        {
            string word = "Toner" + DateTime.Now.Ticks;
            string id = "S" + DateTime.Now.Ticks;
            // The summary holds the unique word and sys_selfservice is 1, so the end-user search
            // can find it.
            Scalar("INSERT INTO [solution] (sys_solution_id, sys_problemsummary, sys_solutiondesc, sys_requesttype_id, sys_selfservice) VALUES (@id, @w, 'Shake the cartridge.', 'General', 1)",
                new SqlParameter("@id", id), new SqlParameter("@w", word + " streaks"));
            SiteClient c = SiteClient.EndUser();
            c.Get("EUserSolu.aspx");
            c.Post(SiteClient.Values("textKeyWord", word), "imgSearch");
            // Each request type is listed with its number of matches. The unique word matches only
            // this solution, giving "General (1)".
            Assert.Contains("General (1)", c.Html);
            Assert.Contains(">" + id + "<", c.Html);
            // Adding "-none" to the word matches nothing, so the General count drops to 0.
            c.Post(SiteClient.Values("textKeyWord", word + "-none"), "imgSearch");
            Assert.Contains("General (0)", c.Html);
        }

        [Fact]
        public void EndUserProblemListShowsTheirProblemsLinkedToTheirInfoPage()
        {
            string summary = "Mail slow " + DateTime.Now.Ticks;
            // The problem belongs to the seeded end user, and the batch returns the highest id as
            // its own.
            int id = Convert.ToInt32(Scalar("INSERT INTO problem (sys_problem_summary, sys_eusername, sys_problem_status, sys_problemdate) VALUES (@s, 'enduser', 1, @d); SELECT MAX(sys_problem_id) FROM problem",
                new SqlParameter("@s", summary), new SqlParameter("@d", DateTime.Now)));
            SiteClient c = SiteClient.EndUser();
            c.Get("EUserProblem.aspx?user=enduser");
            Assert.Contains(summary, c.Html);
            // The summary's link must point to that problem's info page by id.
            Assert.Contains("href=\"EProblemInfo.aspx?sys_problem_id=" + id + "\"", c.Html);
        }

        [Fact]
        public void ResultSetDesignerSavesAColumnWidthAndTheEndUserSearchHandsOnItsQuery()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("FormDesignerResultSet.aspx?resultset=request");
            // The result-set designer labels field2 as Date with its width in pixels, 130 before
            // the change.
            Assert.Contains("Date(130px)", c.Html);
            try
            {
                // The hidden fields name the column and its new width, and btnSave stores them.
                c.Post(SiteClient.Values("textColNameH", "field2", "textColWidthH", "150"), "btnSave");
                c.Get("FormDesignerResultSet.aspx?resultset=request");
                Assert.Contains("Date(150px)", c.Html);
                // The width is stored in admin's own result-set XML, not in a setting shared by
                // all users.
                Assert.Contains("width=\"150\"", (string)Scalar("SELECT sys_request_resultset_xml FROM [user] WHERE sys_username='admin'"));
            }
            finally
            {
                // The width is set back to 130 so later runs start from the same layout.
                c.Post(SiteClient.Values("textColNameH", "field2", "textColWidthH", "130"), "btnSave");
            }

            c.Get("UGEUserSrch.aspx");
            // The search button's name is read from the page, and group 1 is that name.
            Match search = Regex.Match(c.Html, "<input type=\"image\" name=\"([^\"]*)\" title=\"Search\"");
            c.Post(SiteClient.Values("textsys_field1", "enduser"), search.Groups[1].Value);
            Assert.EndsWith("UGEUser.aspx", c.Final.AbsolutePath);
            // The search moves on to the end-user list with srch=true in the query.
            Assert.Contains("srch=true", c.Final.Query);
        }

        [Fact]
        public void EndUserSearchGoesByTheFormAndNotBySqlInTheAddress()
        {
            SiteClient c = SiteClient.Analyst();
            // The address carries a searchsql query that would match no end users.
            c.Get("UGEUserSrch.aspx?searchsql=" + Uri.EscapeDataString("SELECT * FROM euser WHERE 1=0"));
            Match search = Regex.Match(c.Html, "<input type=\"image\" name=\"([^\"]*)\" title=\"Search\"");
            c.Post(SiteClient.Values("textsys_field1", "enduser"), search.Groups[1].Value);
            Assert.EndsWith("UGEUser.aspx", c.Final.AbsolutePath);
            // The seeded end user must still be listed, so the results follow the form field and
            // not the query in the address.
            Assert.Contains("EUserInfoUser.aspx?sys_eusername=enduser", c.Html);
        }

        [Fact]
        public void ReadOnlyFieldIsAddedToAFormAndDeleted()
        {
            // The lambda reads the change form's XML again on each call, so every check sees the
            // stored state of that moment.
            Func<string> form = () => (string)Scalar("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='change'");
            SiteClient c = SiteClient.Analyst();
            // An empty element value opens the page to add a new read-only field.
            c.Get("FormEditROField.aspx?form=change&reqclass=&element=");
            c.Post(SiteClient.Values("textLeft", "300", "textTop", "60"), "imgSave");
            Assert.Contains("FormDesigner.aspx?form=change", c.Final.PathAndQuery);
            // Group 1 captures the new element's name, readonlyfield and a number. It is found by
            // its position attributes and must hold a sys_ field as content.
            Match added = Regex.Match(form(), "<(readonlyfield\\d+) [^>]*left=\"300\" top=\"60\"[^>]*>sys_\\w+</readonlyfield\\d+>");
            Assert.True(added.Success, form());

            // Passing that element name reopens the field, and its stored left value must come
            // back.
            c.Get("FormEditROField.aspx?form=change&reqclass=&element=" + added.Groups[1].Value);
            Assert.Equal("300", c.Fields()["textLeft"]);
            c.Post(null, "imgDel");
            // The trailing space keeps the check exact, so for example readonlyfield1 is not found
            // inside readonlyfield10.
            Assert.DoesNotContain("<" + added.Groups[1].Value + " ", form());
        }

        [Fact]
        public void RecurringTaskIsSavedToItsSchedule()
        {
            string desc = "Look at last night " + DateTime.Now.Ticks;
            // A schedule of type action is inserted, and the batch returns the highest id as the
            // new one.
            int schedule = Convert.ToInt32(Scalar("INSERT INTO [schedule] (sys_schedule_name, sys_schedule_type) VALUES ('Nightly', 'action'); SELECT MAX(sys_schedule_id) FROM [schedule]"));
            SiteClient c = SiteClient.Analyst();
            c.Get("SchedulingTaskInfo.aspx?sys_schedule_id=" + schedule);
            // The Save button's name is read from the page, so the post below goes through it.
            string save = Regex.Match(c.Html, "<input type=\"image\" name=\"(\\w+)\" title=\"Save\"").Groups[1].Value;
            // The hidden H fields carry the task type and the user, and textsys_field2 carries the
            // description that identifies this row.
            c.Post(SiteClient.Values("sys_actiontype_idH", "Backup check", "textsys_field2", desc, "sys_usernameH", "admin"), save);
            Assert.Contains("SchedulingTaskList.aspx?sys_schedule_id=" + schedule, c.Final.PathAndQuery);
            // The task is stored in requesttypeactions against the schedule, found by this run's
            // unique description.
            Assert.Equal("Backup check", Scalar("SELECT sys_actiontype_id FROM requesttypeactions WHERE sys_schedule_id=@s AND actiondesc=@d", new SqlParameter("@s", schedule), new SqlParameter("@d", desc)));
        }

        [Fact]
        public void EmailIconShowsTheNumberOfIncomingMails()
        {
            SiteClient c = SiteClient.Analyst();
            // The seeded administrator sees the mail without a site (access level 1).
            Scalar("INSERT INTO [mailin] (sys_mail_subject, sys_mail_fromemail) VALUES ('Printer', 'enduser@localhost')");
            // The count uses the same filter as the page is expected to use: mails with no site or
            // an empty site.
            int n = Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [mailin] WHERE sys_siteid IS NULL OR sys_siteid=''"));
            // The client's HttpClient is used directly so that the final address of the response
            // can be checked.
            var r = c.Http.GetAsync("GetEmailIcon.aspx").Result;
            // The page must end at the icon for the count, capped at 51 above 50. For example, 3
            // mails lead to Email_24Px_3.png and 60 lead to Email_24Px_51.png.
            Assert.EndsWith("/Application_Images/Email/" + (n > 50 ? "Email_24Px_51" : "Email_24Px_" + n) + ".png", r.RequestMessage.RequestUri.AbsolutePath);
            Assert.Equal("image/png", r.Content.Headers.ContentType.MediaType);
        }

        [Fact]
        public void DirectoryServerIsAddedWithItsFieldMappingsAndDeletedAndAnEmptyServerIsRefused()
        {
            string name = "Office AD " + DateTime.Now.Ticks;
            SiteClient c = SiteClient.Analyst();
            c.Get("UtlImpUserADList.aspx");
            // On this page the mode field is textOP, outside the dialog, and an empty LDAP server
            // must be refused.
            c.Post(SiteClient.Values("textOP", "Add", "dialogInfo$textName", name, "dialogInfo$textLDAPServer", "", "dialogInfo$textNameBaseDN", "dc=example,dc=org"), "dialogInfo$btnUpdate");
            Assert.Contains("LDAP Server cannot be empty", c.Html);
            c.Post(SiteClient.Values("textOP", "Add", "dialogInfo$textName", name, "dialogInfo$textLDAPServer", "127.0.0.1", "dialogInfo$textNameBaseDN", "dc=example,dc=org"), "dialogInfo$btnUpdate");
            // The new server is found by its unique name and sys_foruser 'user', the kind this
            // list adds.
            object id = Scalar("SELECT sys_ldap_id FROM [directory] WHERE sys_ldap_name=@n AND sys_foruser='user'", new SqlParameter("@n", name));
            Assert.NotNull(id);
            Assert.Contains("UtlImpADFilter.aspx?type=user&amp;sys_ldap_id=" + id + "&amp;sys_ldap_name=" + name, c.Html);
            // Adding the server also creates its field mappings, with sys_email mapped to the mail
            // attribute.
            Assert.Equal("mail", Scalar("SELECT sys_ad_attribute FROM directorymapping WHERE sys_ldap_id=@i AND sys_euser_attribute='sys_email'", new SqlParameter("@i", id)));

            // Its filter page names the server; with no directory server listening it says it could not read it.
            c.Get("UtlImpADFilter.aspx?type=user&sys_ldap_id=" + id + "&sys_ldap_name=" + Uri.EscapeDataString(name));
            Assert.Contains("Filters for " + name, c.Html);
            Assert.Contains("Failed to load data from LDAP Server.", c.Html);
            // The list is reloaded so the delete confirmation posts back to it.
            c.Get("UtlImpUserADList.aspx");

            // Deleting by the hidden id must remove the server and all its mappings.
            c.Post(SiteClient.Values("textIDH", id.ToString()), "dialogDelConfirm$btnDel");
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [directory] WHERE sys_ldap_id=@i", new SqlParameter("@i", id))));
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM directorymapping WHERE sys_ldap_id=@i", new SqlParameter("@i", id))));
        }

        [Fact]
        public void ReportPdfLayoutSavesAColumnWidth()
        {
            // The report is stored with a grid layout of two fields, and Summary has width 200.
            int id = Convert.ToInt32(Scalar("INSERT INTO [report] (sys_report_name, sys_report_group, sys_report_content) VALUES ('Open requests', 'request', @x); SELECT MAX(sys_report_id) FROM [report]",
                new SqlParameter("@x", "<report name=\"Open requests\" group=\"request\" type=\"Grid\" mastertable=\"request\"><header></header><detail>"
                    + "<field1 heading=\"ID\" width=\"60\">request.sys_request_id</field1><field2 heading=\"Summary\" width=\"200\">request.sys_problemsummary</field2></detail><filter></filter></report>")));
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportMngPdfLayout.aspx?sys_report_id=" + id);
            Assert.Contains("Summary(200px)", c.Html);
            // Here the column is named by its number, "2", not by its field element name.
            c.Post(SiteClient.Values("textColNameH", "2", "textColWidthH", "250"), "btnSave");
            c.Get("ReportMngPdfLayout.aspx?sys_report_id=" + id);
            Assert.Contains("Summary(250px)", c.Html);
            // The new width is saved in sys_report_pdf_content, separate from the report's own
            // content.
            Assert.Contains("width=\"250\">request.sys_problemsummary<", (string)Scalar("SELECT sys_report_pdf_content FROM [report] WHERE sys_report_id=@i", new SqlParameter("@i", id)));
        }
    }
}
