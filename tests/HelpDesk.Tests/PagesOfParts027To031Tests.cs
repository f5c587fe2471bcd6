// The pages of parts 027-031 through the running site: each opened with the query string its links
// pass, its form posted back, and the result read from the page or the database.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    /// <summary>
    /// Each test drives the site through SiteClient as an analyst or end user. It seeds rows
    /// straight into the database when a page needs existing data, and checks the outcome in both
    /// the returned HTML and the tables. Names and ids come from Unique or Random so that repeated
    /// runs do not collide with earlier rows.
    /// </summary>
    public class PagesOfParts027To031Tests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so Database.Use() runs once
        /// before each test method.
        /// </summary>
        public PagesOfParts027To031Tests() { Database.Use(); }

        private static object Db(string sql, params object[] values)
        {
            var ps = new List<SqlParameter>();
            for (int i = 0; i < values.Length; i++) ps.Add(new SqlParameter("@p" + i, values[i]));
            return Database.Scalar(DataCommon.ConnectionString, sql, ps.ToArray());
        }

        /// <summary>
        /// Wraps Db for COUNT(*) queries, and Convert.ToInt32 turns the scalar into an int for
        /// Assert.Equal.
        /// </summary>
        private static int Count(string sql, params object[] values) { return Convert.ToInt32(Db(sql, values)); }

        /// <summary>
        /// Keeps only the digits of the tick count from index 10 on, so a name changes between
        /// calls. For an 18-digit count such as 638500000012345678, the suffix is "12345678" and
        /// Unique("Cab") gives "Cab12345678". The rest of the test relies on this suffix to find
        /// its own rows by name.
        /// </summary>
        private static string Unique(string prefix) { return prefix + DateTime.Now.Ticks.ToString().Substring(10); }

        /// <summary>Posts the last page's form as multipart with a file in the given file field, clicking an image button.</summary>
        private static void Upload(SiteClient c, string fileField, string fileName, string content, string button)
        {
            // Every field the page currently holds is copied into the multipart body first, so
            // hidden page state goes back with the file just as a browser would send it.
            var form = new MultipartFormDataContent();
            foreach (var kv in c.Fields()) form.Add(new StringContent(kv.Value), kv.Key);
            // An HTML image button reports its click as name.x and name.y, so sending both
            // coordinates makes the page see the button as clicked. The value 5 is only a point
            // inside the button.
            form.Add(new StringContent("5"), button + ".x");
            form.Add(new StringContent("5"), button + ".y");
            // The text is sent as UTF-8 bytes under the file input's name with the given file
            // name. The page judges the upload by that file name, so ".exe" or ".doc" triggers the
            // refusals checked later.
            form.Add(new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(content)), fileField, fileName);
            // Takes the action attribute of the first form tag in the last page. The attribute is
            // HTML-encoded, so "&amp;" in a query string has to be decoded before it becomes a
            // URI.
            Match action = Regex.Match(c.Html, "<form[^>]*action=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            // The action is resolved against c.Final, the address of the last page, so a relative
            // action such as "Page.aspx?x=1" posts back to the same folder.
            HttpResponseMessage r = c.Http.PostAsync(new Uri(c.Final, System.Web.HttpUtility.HtmlDecode(action.Groups[1].Value)), form).Result;
            // Storing the response's request URI and body keeps the client in the same state Get
            // and Post leave it in, so the next Fields, Post or Upload call works on the page that
            // came back.
            c.Final = r.RequestMessage.RequestUri;
            c.Html = r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Turns alternating key and value arguments into a dictionary of form fields. V("textOP",
        /// "Add", "dialogInfo$textName", name) gives two entries. A repeated key keeps its last
        /// value, and an odd number of arguments throws at kv[i + 1].
        /// </summary>
        private static Dictionary<string, string> V(params string[] kv)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        [Fact]
        public void RequestCallbacksListAndDelete()
        {
            string note = Unique("Ring back ");
            // Next(99999) returns 0 to 99998, so the request id falls between 900000 and 999998.
            // The callback needs only an id value, not a row in request.
            int reqId = 900000 + new Random().Next(99999);
            Db("INSERT INTO [callback] (sys_request_id, sys_callback_datetime, sys_callback_note, sys_username, sys_enablereminder) VALUES (@p0, GETDATE(), @p1, 'admin', 1)", reqId, note);
            // The note carries a Unique suffix, which lets this lookup find only the callback just
            // inserted and recover its generated id.
            string id = Db("SELECT sys_callback_id FROM [callback] WHERE sys_callback_note=@p0", note).ToString();

            SiteClient c = SiteClient.Analyst();
            c.Get("ReqCallback.aspx?sys_request_id=" + reqId);
            Assert.Contains(note, c.Html);
            // The list must link to the info page with both the callback id and the request id, in
            // that order, for example
            // "ReqCallbackInfo.aspx?sys_callback_id=17&sys_request_id=912345".
            Assert.Contains("ReqCallbackInfo.aspx?sys_callback_id=" + id + "&sys_request_id=" + reqId, SiteClient.Link(c.Html, "ReqCallbackInfo.aspx?sys_callback_id="));

            // textNameH carries the id of the row to delete, and btnDel is the button that acts on
            // it. The test expects both the listed note and the row to be gone.
            c.Post(V("textNameH", id), "btnDel");
            Assert.DoesNotContain(note, c.Html);
            Assert.Equal(0, Count("SELECT COUNT(*) FROM [callback] WHERE sys_callback_id=@p0", id));
        }

        [Fact]
        public void RequestCallbackPageDeletesNoCallbackOfAnotherRequest()
        {
            int reqId = 900000 + new Random().Next(99999);
            string note = Unique("Ring back ");
            // The callback is filed under reqId + 1 while the page below is opened for reqId.
            // Posting its id to this page must therefore leave the row in place, which shows that
            // the delete is limited to the page's own request.
            Db("INSERT INTO [callback] (sys_request_id, sys_callback_datetime, sys_callback_note, sys_username, sys_enablereminder) VALUES (@p0, GETDATE(), @p1, 'admin', 1)", reqId + 1, note);
            string id = Db("SELECT sys_callback_id FROM [callback] WHERE sys_callback_note=@p0", note).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqCallback.aspx?sys_request_id=" + reqId);
            c.Post(V("textNameH", id), "btnDel");
            Assert.Equal(1, Count("SELECT COUNT(*) FROM [callback] WHERE sys_callback_id=@p0", id));
        }

        [Fact]
        public void CabGroupAddRefusesDuplicateAndEmptyThenDeletes()
        {
            string name = Unique("Cab");
            SiteClient c = SiteClient.Analyst();
            c.Get("UGCabGrp.aspx");
            // textOP set to "Add" puts the shared dialog into add mode. The "dialogInfo$" prefix
            // is the ASP.NET naming container of the dialog's controls, so these keys match the
            // posted field names.
            c.Post(V("textOP", "Add", "dialogInfo$textName", name, "dialogInfo$textDesc", "Approvers"), "dialogInfo$btnUpdate");
            Assert.Equal("Approvers", Db("SELECT sys_cab_description FROM [cab] WHERE sys_cab=@p0", name));
            c.Get("UGCabGrp.aspx");
            Assert.Contains(name, c.Html);

            // A second add with the same name must be refused with the name quoted in the message.
            // The empty-name post that follows checks the other refusal in the same dialog.
            c.Post(V("textOP", "Add", "dialogInfo$textName", name, "dialogInfo$textDesc", "again"), "dialogInfo$btnUpdate");
            Assert.Contains("'" + name + "' already exists.", c.Html);
            c.Post(V("textOP", "Add", "dialogInfo$textName", "", "dialogInfo$textDesc", "x"), "dialogInfo$btnUpdate");
            Assert.Contains("Group Name cannot be empty", c.Html);

            // Deletion goes through the confirm dialog's button, with textNameH naming the group.
            // The count of zero proves that the row, not just the listing, is gone.
            c.Post(V("textNameH", name), "dialogDelConfirm$btnDel");
            Assert.Equal(0, Count("SELECT COUNT(*) FROM [cab] WHERE sys_cab=@p0", name));
        }

        [Fact]
        public void ImpactLibraryAddUpdateDelete()
        {
            string name = Unique("Imp");
            SiteClient c = SiteClient.Analyst();
            c.Get("LibImpact.aspx");
            c.Post(V("textOP", "Add", "dialogInfo$textName", name, "dialogInfo$textDesc", "Whole floor"), "dialogInfo$btnUpdate");
            Assert.Contains(name, c.Html);
            c.Post(V("textOP", "Add", "dialogInfo$textName", name, "dialogInfo$textDesc", "again"), "dialogInfo$btnUpdate");
            Assert.Contains("already exists.", c.Html);
            // "Imp|1" differs from a valid name only by the pipe, so this refusal comes from the
            // characters-and-numbers rule and not from the duplicate check above.
            c.Post(V("textOP", "Add", "dialogInfo$textName", "Imp|1", "dialogInfo$textDesc", "x"), "dialogInfo$btnUpdate");
            Assert.Contains("Name can only consist of Characters and Numbers.", c.Html);

            // In "Update" mode, textNameH names the existing row and textName carries the name to
            // save. Keeping both equal changes only the description, which the query below reads
            // back.
            c.Post(V("textOP", "Update", "textNameH", name, "dialogInfo$textName", name, "dialogInfo$textDesc", "One desk"), "dialogInfo$btnUpdate");
            Assert.Equal("One desk", Db("SELECT sys_impact_description FROM impact WHERE sys_impact=@p0", name));
            c.Post(V("textNameH", name), "dialogDelConfirm$btnDel");
            Assert.Equal(0, Count("SELECT COUNT(*) FROM impact WHERE sys_impact=@p0", name));
        }

        [Fact]
        public void StatisticsByAnalystDrawsChartFromRequests()
        {
            string summary = Unique("Stat ");
            // Seeds one open request assigned to 'admin' so the by-analyst statistics have at
            // least one row to chart.
            Db("INSERT INTO request (sys_requestdate, sys_assignedto, sys_eusername, sys_requeststatus, sys_problemsummary) VALUES (GETDATE(), 'admin', 'enduser', 1, @p0)", summary);
            SiteClient c = SiteClient.Analyst();
            c.Get("StatByUser.aspx");
            c.Post(null, "imgRun");
            // The chart is shown as an img whose src points under ChartImages/, and the captured
            // group is that relative path.
            Match img = Regex.Match(c.Html, "src=\"(ChartImages/[^\"]+)\"");
            Assert.True(img.Success, "no chart in: " + c.Html);
            // The stored analyst is 'admin', but the page is expected to show "Admin" in a table
            // cell's span.
            Assert.Matches("<td[^>]*><span[^>]*>Admin</span></td>", c.Html);
            // The image is fetched separately, and a media type of image/png shows that the chart
            // file was written and served, not only referenced.
            var r = c.Http.GetAsync(img.Groups[1].Value).Result;
            Assert.Equal("image/png", r.Content.Headers.ContentType.MediaType);
        }
            [Fact]
        public void SelectionPopupsHandTheChoiceBack()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SelReqClass.aspx?element=usr_class");
            // With ORDER BY and a scalar read, this is the first request class id in ascending
            // order, which the popup is expected to list.
            string cls = Db("SELECT sys_requestclass_id FROM requestclass ORDER BY sys_requestclass_id").ToString();
            // The popup link calls a function on the window that opened it, passing the chosen
            // value and the element name taken from the query string. Its quotes appear as &#39;
            // because the attribute is HTML-encoded.
            Assert.Contains("javascript:window.opener.effect_requestclass(&#39;" + cls + "&#39;,&#39;usr_class&#39;);self.close();", c.Html);
            c.Get("SelApprovalStatus.aspx?element=usr_status");
            Assert.Contains("javascript:window.opener.effect_chgapprovalstatus(&#39;Approved&#39;,&#39;usr_status&#39;);self.close();", c.Html);
        }

        [Fact]
        public void RequestTypeAddedUnderTheSelectedNode()
        {
            string name = Unique("Type");
            SiteClient c = SiteClient.Analyst();
            c.Get("LibReqType.aspx");
            // Passing "" as the parent selects the tree's root node "c:", so the new type is
            // expected to have a NULL parent.
            AddRequestType(c, "", name);
            Assert.Equal(1, Count("SELECT COUNT(*) FROM requesttype WHERE sys_requesttype_id=@p0 AND sys_requesttypeparent_id IS NULL", name));
            c.Get("LibReqType.aspx");
            // Tree nodes carry "c:" plus the type id as their value, so the new root type appears
            // as "c:" + name.
            Assert.Contains("c:" + name, c.Html);

            // Adding the same name under the root a second time is expected to be refused with the
            // "You already have this" message.
            AddRequestType(c, "", name);
            Assert.Contains("You already have this", c.Html);
        }

        [Fact]
        public void DatabaseAndLicencePagesShowSettingsAndRefuseBadInput()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysDBConn.aspx");
            Assert.Equal("helpdesk", c.Fields()["textDBName"]);
            // An empty backup path is refused before any backup runs.
            c.Post(V("textBackupPath", ""), "imgBackupDB");
            Assert.Contains("Backup Path cannot be empty.", c.Html);

            // The stored licence key is read before the post so the test can prove that an invalid
            // key leaves it unchanged. Assert.Equal on objects also covers a DBNull value, because
            // DBNull.Value equals itself.
            object key = Db("SELECT sys_setting_value FROM setting WHERE sys_setting_name='applicencekey'");
            c.Get("SysLics.aspx");
            c.Post(V("textCustomerID", "C1", "textLicenceKey", "AAAA-BBBB-CCCC"), "imgSave");
            Assert.Contains("The Key is not valid.", c.Html);
            Assert.Equal(key, Db("SELECT sys_setting_value FROM setting WHERE sys_setting_name='applicencekey'"));
        }

        [Fact]
        public void CostTransactionPageDeletesOnlyTheLinesOfItsCost()
        {
            int problem = 800000 + new Random().Next(99999);
            // Each call adds one cost summary for the same problem and one transaction line under
            // that cost, and returns "costId|transactionId". SCOPE_IDENTITY in the same batch
            // yields the id just inserted.
            Func<string> line = () =>
            {
                string cost = Db("INSERT INTO costsummary (sys_problem_id, sys_cost_date, sys_cost_description, sys_cost_value) VALUES (@p0, GETDATE(), 'toner', 4.5); SELECT SCOPE_IDENTITY()", problem).ToString();
                return cost + "|" + Db("INSERT INTO costtransaction (sys_cost_id, sys_costtransaction_type, sys_costtransaction, sys_costtransaction_description, sys_costtransaction_value, sys_costtransaction_quantity, sys_costtransaction_total) VALUES (@p0, 'Item', 'Toner', 'cartridge', 4.5, 1, 4.5); SELECT SCOPE_IDENTITY()", int.Parse(cost));
            };
            // own[0] and own[1] are the cost and line opened below, while other is a second cost
            // with its own line under the same problem.
            string[] own = line().Split('|'), other = line().Split('|');
            SiteClient c = SiteClient.Analyst();
            c.Get("CostTransn.aspx?back=Problem&sys_cost_id=" + own[0] + "&sys_problem_id=" + problem);
            // The page is open for own's cost, so posting the other cost's line id must delete
            // nothing, even though both costs share the problem.
            c.Post(V("textIDH", other[1]), "btnDel");
            Assert.Equal(1, Count("SELECT COUNT(*) FROM costtransaction WHERE sys_costtransaction_id=@p0", other[1]));
            c.Post(V("textIDH", own[1]), "btnDel");
            Assert.Equal(0, Count("SELECT COUNT(*) FROM costtransaction WHERE sys_costtransaction_id=@p0", own[1]));
        }

        [Fact]
        public void CostSavedTwiceInLocalTimeKeepsItsDate()
        {
            // The cost is stored at a fixed time so that the date read back at the end can be
            // compared exactly.
            string cost = Db("INSERT INTO costsummary (sys_problem_id, sys_cost_date, sys_cost_description, sys_cost_value) VALUES (800000, '2024-05-01 10:00', 'toner', 0); SELECT SCOPE_IDENTITY()").ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("SysApplication.aspx");
            // Turns on the application's local-time setting. The finally block turns it off again
            // even when an assertion fails, because the setting is shared by every later test.
            c.Post(V("ddDefLocalTime", "true"), "imgSave");
            try
            {
                c.Get("AnalystMenu.aspx");
                c.Post(V("HiddenFieldClientTime", "-120"));   // the menu's post from a browser two hours east of UTC
                c.Get("CostTransn.aspx?back=Problem&sys_problem_id=800000&sys_cost_id=" + cost);
                // Saving twice checks that the local-time conversion applied when the page loads
                // and when it saves cancels out. If each save shifted the date by the two-hour
                // offset, the stored value would drift by four hours.
                c.Post(null, "imgSave");
                c.Post(null, "imgSave");
                Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), Db("SELECT sys_cost_date FROM costsummary WHERE sys_cost_id=@p0", int.Parse(cost)));
            }
            finally { c.Get("SysApplication.aspx"); c.Post(V("ddDefLocalTime", "false"), "imgSave"); }
        }

        [Fact]
        public void CostItemAddedUnderAThreeLetterCurrencyIsStored()
        {
            string cost = Db("INSERT INTO costsummary (sys_problem_id, sys_cost_date, sys_cost_description, sys_cost_value) VALUES (800000, GETDATE(), 'paper', 0); SELECT SCOPE_IDENTITY()").ToString();
            string item = Unique("Paper");
            Db("INSERT INTO costitem (sys_costitem, sys_costitem_description, sys_costitem_value) VALUES (@p0, 'A4', 4)", item);
            SiteClient c = SiteClient.Analyst();
            c.Get("SysReq.aspx");
            // Sets the currency to a three-letter code. The finally block puts "$" back and
            // removes the seeded cost item, whatever the outcome.
            c.Post(V("textCurrency", "EUR"), "imgSave");
            try
            {
                c.Get("CostTransn.aspx?back=Problem&sys_problem_id=800000&sys_cost_id=" + cost);
                // Selects the item through the dropdown's own postback, so the page loads the
                // item's value before btnAddItem adds the line.
                c.PostBack("ddCostItems", "", V("ddCostItems", item));
                c.Post(null, "btnAddItem");
                // The seeded item is worth 4, and the stored line total is expected to be 4 under
                // the EUR setting.
                Assert.Equal(4m, Convert.ToDecimal(Db("SELECT sys_costtransaction_total FROM costtransaction WHERE sys_cost_id=@p0", int.Parse(cost))));
            }
            finally
            {
                c.Get("SysReq.aspx");
                c.Post(V("textCurrency", "$"), "imgSave");
                Db("DELETE FROM costitem WHERE sys_costitem=@p0", item);
            }
        }

        [Fact]
        public void ProblemCostSavedFromItsTransactionPageAndDeleted()
        {
            string summary = Unique("Toner ");
            int problem = 800000 + new Random().Next(99999);
            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemCost.aspx?sys_problem_id=" + problem);
            // Follows the page's own link to the transaction page, so the query string used is the
            // one ProblemCost.aspx builds.
            c.Get(SiteClient.Link(c.Html, "CostTransn.aspx"));
            c.Post(V("textSummary", summary), "imgSave");
            // The unique summary together with the random problem id picks out the cost row that
            // the save created.
            string id = Db("SELECT sys_cost_id FROM costsummary WHERE sys_problem_id=@p0 AND sys_cost_description=@p1", problem, summary).ToString();
            c.Get("ProblemCost.aspx?sys_problem_id=" + problem);
            // The listing must link back to the transaction page with back=Problem, the new cost
            // id and the problem id, in that order.
            Assert.Contains("CostTransn.aspx?back=Problem&sys_cost_id=" + id + "&sys_problem_id=" + problem, c.Html);

            c.Post(V("textIDH", id), "btnDel");
            Assert.Equal(0, Count("SELECT COUNT(*) FROM costsummary WHERE sys_cost_id=@p0", id));
        }
            private static string NewProblem(string summary)
        {
            // The summary must be unique, because the id is read back by summary. Callers pass a
            // Unique value.
            Db("INSERT INTO problem (sys_problem_summary, sys_problemdate) VALUES (@p0, GETDATE())", summary);
            return Db("SELECT sys_problem_id FROM problem WHERE sys_problem_summary=@p0", summary).ToString();
        }

        [Fact]
        public void ProblemCommentSavedAndMarkedRead()
        {
            string problem = NewProblem(Unique("Net down "));
            string subject = Unique("Cause ");
            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemCommtInfo.aspx?from=problem&field=tab1&sys_problem_id=" + problem);
            // The problem id from the query string is carried in the hidden field sys_problem_idH,
            // and that is where the save takes it from.
            Assert.Equal(problem, c.Fields()["sys_problem_idH"]);
            c.Post(V("textSubject", subject, "htmlComment", "<p>The switch failed</p>"), "imgSave");
            // After saving, the site is expected to land on the problem page with the tab named in
            // the field parameter.
            Assert.Contains("ProblemInfo.aspx?field=tab1&sys_problem_id=" + problem, c.Final.ToString());
            string id = Db("SELECT sys_comment_id FROM comments WHERE sys_problem_id=@p0 AND sys_commentsubject=@p1 AND sys_comment_user='admin'", problem, subject).ToString();
            // A commentsviewed row for 'admin' is expected as soon as the author saves the
            // comment, so the author's own comment counts as read.
            Assert.Equal(1, Count("SELECT COUNT(*) FROM commentsviewed WHERE sys_comment_id=@p0 AND sys_username='admin'", id));
        }

        [Fact]
        public void EndUserRequestCommentSaved()
        {
            // SCOPE_IDENTITY in the same batch returns the new request id, which Convert.ToInt32
            // turns from its numeric type into an int.
            int req = Convert.ToInt32(Db("INSERT INTO request (sys_requestdate, sys_eusername) VALUES (GETDATE(), 'enduser'); SELECT SCOPE_IDENTITY()"));
            string subject = Unique("Still ");
            SiteClient c = SiteClient.EndUser();
            c.Get("EReqCommtInfo.aspx?from=req&field=tab1&sys_request_id=" + req);
            Assert.Equal("enduser", c.Fields()["textEUserAuthor"]);
            c.Post(V("textSubject", subject, "htmlComment", "It jams again"), "imgSave");
            // An end user's comment is stored with sys_comment_euser set and sys_visible_euser =
            // 1, so the end user can still see it.
            string id = Db("SELECT sys_comment_id FROM comments WHERE sys_request_id=@p0 AND sys_commentsubject=@p1 AND sys_comment_euser='enduser' AND sys_visible_euser=1", req, subject).ToString();
            Assert.Equal(1, Count("SELECT COUNT(*) FROM commentsviewedenduser WHERE sys_comment_id=@p0 AND sys_eusername='enduser'", id));

            // Reopening by comment id must show the stored subject and body, which checks that the
            // page reads back what it saved.
            c.Get("EReqCommtInfo.aspx?sys_comment_id=" + id + "&sys_request_id=" + req);
            Assert.Equal(subject, c.Fields()["textSubject"]);
            Assert.Contains("It jams again", c.Html);
        }

        [Fact]
        public void AnalystTakesProblemUnderTheirGroup()
        {
            string problem = NewProblem(Unique("Take "));
            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemTake.aspx?option=assign&sys_problem_id=" + problem);
            c.Post(null, "imgTake");
            // Taking a problem is expected to set the assignee to "Admin" and the group to
            // "Support" for the signed-in analyst.
            Assert.Equal("Admin", Db("SELECT sys_assignedto FROM problem WHERE sys_problem_id=@p0", problem));
            Assert.Equal("Support", Db("SELECT sys_assignedtoanalgroup FROM problem WHERE sys_problem_id=@p0", problem));
        }
            [Fact]
        public void SolutionAttachmentUploadedRefusedAndDeleted()
        {
            // The solution id ranges from 600000 to 600000 + 99998 and needs no row of its own.
            // The attachment is filed under that id.
            int solution = 600000 + new Random().Next(99999);
            SiteClient c = SiteClient.Analyst();
            c.Get("UserSolutnAttach.aspx?sys_solution_id=" + solution);
            Upload(c, "fuMain", "notes.txt", "restart the spooler", "btnUpload");
            // The attachment link is HTML-encoded in the page, so the ampersand before
            // sys_solution_id appears as "&amp;".
            Assert.Contains("GetAttachment.aspx?fn=notes.txt&amp;sys_solution_id=" + solution, c.Html);
            // A file ending in .exe must be refused with the illegal-file-type message, whatever
            // its content.
            Upload(c, "fuMain", "tool.exe", "MZ", "btnUpload");
            Assert.Contains("You are not permitted to upload illegal file types.", c.Html);

            c.Post(V("textNameH", "notes.txt"), "btnDel");
            Assert.DoesNotContain("GetAttachment.aspx?fn=notes.txt", c.Html);
        }

        [Fact]
        public void EndUserImportFileUploadedAndOtherTypesRefused()
        {
            // A Unique file name keeps this upload apart from files left by earlier runs, for
            // example "users12345678.csv".
            string file = Unique("users") + ".csv";
            SiteClient c = SiteClient.Analyst();
            c.Get("UtlImportEUserMenu.aspx");
            Upload(c, "fuMain", file, "sys_eusername,sys_email\r\nann,ann@localhost\r\n", "btnUpload");
            Assert.Contains("UtlImportEUserMapping.aspx?filename=" + file, c.Html);
            Upload(c, "fuMain", "users.doc", "x", "btnUpload");
            Assert.Contains("You can only upload CSV or TXT files.", c.Html);

            // Singleline lets ".*?" cross line breaks, and the lazy match stops at the first
            // btnDel after this file's link, which is the delete button in the same row.
            Match del = Regex.Match(c.Html, "<a href=\"UtlImportEUserMapping.aspx\\?filename=" + Regex.Escape(file) + "\">.*?name=\"([^\"]*btnDel)\"", RegexOptions.Singleline);
            c.Post(null, del.Groups[1].Value);
            // The menu is loaded again so that the check reads a fresh listing of the stored
            // files.
            c.Get("UtlImportEUserMenu.aspx");
            Assert.DoesNotContain(file, c.Html);
        }
            [Fact]
        public void AnalystGroupAddedAndDuplicateRefused()
        {
            string name = Unique("Grp");
            SiteClient c = SiteClient.Analyst();
            c.Get("UGAnalGroup.aspx");
            // textEsc1 fills the group's first escalation address alongside its name on add.
            c.Post(V("textOP", "Add", "dialogInfo$textName", name, "dialogInfo$textEsc1", "esc@localhost"), "dialogInfo$btnUpdate");
            Assert.Equal(1, Count("SELECT COUNT(*) FROM analgroup WHERE sys_analgroup=@p0", name));
            Assert.Contains(name, c.Html);
            // Posting the same name without an escalation address is still refused as a duplicate,
            // with the name quoted in the message.
            c.Post(V("textOP", "Add", "dialogInfo$textName", name), "dialogInfo$btnUpdate");
            Assert.Contains("'" + name + "' already exists.", c.Html);
            c.Post(V("textNameH", name), "dialogDelConfirm$btnDel");
            Assert.Equal(0, Count("SELECT COUNT(*) FROM analgroup WHERE sys_analgroup=@p0", name));
        }

        [Fact]
        public void ChangeRequestTypeAddedUnderTheRoot()
        {
            string name = Unique("Chg");
            SiteClient c = SiteClient.Analyst();
            c.Get("LibChgReqType.aspx");
            // A postback on the tree with "c:" selects the root, so btnAddClient opens a new type
            // directly under it.
            c.PostBack("treeChgReqTypes", "c:");
            c.Post(null, "btnAddClient");
            c.Post(V("textTypeName", name), "imgSave");
            Assert.Equal(1, Count("SELECT COUNT(*) FROM changerequesttype WHERE sys_change_requesttype_id=@p0", name));
            // The new type is the one being edited now: a second save renames it, it adds no other type.
            c.Post(V("textTypeName", name + "b"), "imgSave");
            Assert.Equal(0, Count("SELECT COUNT(*) FROM changerequesttype WHERE sys_change_requesttype_id=@p0", name));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM changerequesttype WHERE sys_change_requesttype_id=@p0", name + "b"));
        }

        [Fact]
        public void ChangeRequestTypeRenamedBesideALongerSibling()
        {
            string name = Unique("Chg");
            SiteClient c = SiteClient.Analyst();
            c.Get("LibChgReqType.aspx");
            // Creates two root types, one named as a prefix of the other, for example
            // "Chg12345678" and "Chg12345678x".
            foreach (string type in new[] { name, name + "x" })
            {
                c.PostBack("treeChgReqTypes", "c:");
                c.Post(null, "btnAddClient");
                c.Post(V("textTypeName", type), "imgSave");
            }
            // Selects the shorter type and adds "Kid" beneath it. Type ids are paths, so the
            // child's id is name + "/Kid".
            c.PostBack("treeChgReqTypes", "c:" + name);
            c.Post(null, "btnAddClient");
            c.Post(V("textTypeName", "Kid"), "imgSave");

            c.PostBack("treeChgReqTypes", "c:" + name);
            // Renaming the selected parent to name + "z" must move the child to "…z/Kid" with
            // parent name + "z". It must leave the sibling whose id only starts with the old name
            // at the root and unchanged.
            c.Post(V("textTypeName", name + "z"), "imgSave");
            Assert.Equal(name + "z", Db("SELECT sys_change_requesttypeparent_id FROM changerequesttype WHERE sys_change_requesttype_id=@p0", name + "z/Kid"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM changerequesttype WHERE sys_change_requesttype_id=@p0 AND sys_change_requesttypeparent_id IS NULL", name + "x"));
        }

        [Fact]
        public void PendingIncomingMailListedAndDeleted()
        {
            string subject = Unique("Printer broken ");
            // An empty sys_siteid is inserted together with the mail so that the row is a pending
            // message the page can list.
            Db("INSERT INTO mailin (sys_mail_fromemail, sys_mail_subject, sys_mail_date, sys_siteid) VALUES ('ann@localhost', @p0, GETDATE(), '')", subject);
            string id = Db("SELECT sys_mail_id FROM mailin WHERE sys_mail_subject=@p0", subject).ToString();
            // Saves admin's email access value, sets it to '1' for the test, and puts the saved
            // value back in finally.
            object access = Db("SELECT sys_emailaccesssite FROM [user] WHERE sys_username='admin'");
            Db("UPDATE [user] SET sys_emailaccesssite='1' WHERE sys_username='admin'");
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("UserEmailPending.aspx");
                Assert.Contains(subject, c.Html);
                Assert.Contains("InMailInfo.aspx?sys_mail_id=" + id, c.Html);
                // textNameH carries the mail id to delete, and the mailin row is expected to be
                // removed.
                c.Post(V("textNameH", id), "btnDel");
                Assert.Equal(0, Count("SELECT COUNT(*) FROM mailin WHERE sys_mail_id=@p0", id));
            }
            finally
            {
                Db("UPDATE [user] SET sys_emailaccesssite=@p0 WHERE sys_username='admin'", access);
            }
        }

        [Fact]
        public void FormDesignerLabelAndButtonSaved()
        {
            string caption = Unique("Rate us ");
            SiteClient c = SiteClient.Analyst();
            c.Get("FormEditLabel.aspx?form=survey&reqclass=&brand=&element=");
            c.Post(V("textCaption", caption), "imgSave");
            Assert.Contains("FormDesigner.aspx?form=survey", c.Final.ToString());
            // The caption is expected in the survey form's XML as the text of a label element,
            // hence the match on ">" + caption + "</label".
            Assert.Contains(">" + caption + "</label", (string)Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='survey'"));

            c.Get("FormEditBtn.aspx?form=survey&reqclass=&brand=&element=sys_button1");
            c.Post(V("textCaption", "Send " + caption), "imgSave");
            // A button caption is stored as the text of the element named after the button, here
            // sys_button1.
            Assert.Contains(">Send " + caption + "</sys_button1>", (string)Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='survey'"));

            // This page is expected to redirect to the label editor with the search form and
            // element from its query string. EndsWith compares the redirected path and query
            // exactly at the end.
            c.Get("FormDesignerSrchSave.aspx?searchform=srchreq&toelementtype=label&toelement=label2");
            Assert.EndsWith("FormEditLabel.aspx?searchform=srchreq&element=label2", c.Final.PathAndQuery);
        }

        [Fact]
        public void ChangeFormApprovalButtonKeepsItsTabSetting()
        {
            string sql = "SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='change'";
            // The original change-form XML is kept so that finally can restore it after the test
            // changes it.
            string form = (string)Db(sql);
            // Injects ontab attributes straight after the sys_button15 tag name. Saving the button
            // unchanged must keep ontab="true" in the stored XML.
            Db("UPDATE formprofile SET sys_formprofile_xml=@p0 WHERE sys_formprofile_id='change'", form.Replace("<sys_button15 ", "<sys_button15 ontab=\"true\" ontaborder=\"0\" "));
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("FormEditBtn.aspx?form=change&reqclass=&brand=&element=sys_button15");
                // The button editor must offer the chkOnTab field for a button on the change form.
                Assert.Contains("chkOnTab", c.Fields().Keys);
                c.Post(null, "imgSave");
                Assert.Matches("<sys_button15 [^>]*ontab=\"true\"", (string)Db(sql));
            }
            finally
            {
                Db("UPDATE formprofile SET sys_formprofile_xml=@p0 WHERE sys_formprofile_id='change'", form);
            }
        }
            private static void AddRequestType(SiteClient c, string parent, string name)
        {
            // "c:" + parent is the tree node value, and an empty parent selects the root. The
            // three posts select the node, open a new child, and save it under the given name.
            c.PostBack("treeReqTypes", "c:" + parent);
            c.Post(null, "btnAddClient");
            c.Post(V("textTypeName", name), "imgSave");
        }

        [Fact]
        public void RequestTypeRenamedMovedAndDeleted()
        {
            string a = Unique("TA"), b = Unique("TB");
            SiteClient c = SiteClient.Analyst();
            c.Get("LibReqType.aspx");
            AddRequestType(c, "", a);
            AddRequestType(c, "", b);
            // Kid is added under b, so its id is b + "/Kid" and the rename below has a child to
            // carry along.
            AddRequestType(c, b, "Kid");
            c.PostBack("treeReqTypes", "c:" + b);
            c.Post(V("textTypeName", b + "x"), "imgSave");
            Assert.Equal(b + "x", Db("SELECT sys_requesttypeparent_id FROM requesttype WHERE sys_requesttype_id=@p0", b + "x/Kid"));

            // Drags bx onto a with the "radioSub" option, which places it as a child. The source
            // and target node ids travel in the hidden fields textSrcNodeH and textDesNodeH.
            c.Post(V("textSrcNodeH", b + "x", "textDesNodeH", a, "dialogDragDrop$dragop", "radioSub"), "dialogDragDrop$imgDragDrop");
            Assert.Equal(a + "/" + b + "x", Db("SELECT sys_requesttypeparent_id FROM requesttype WHERE sys_requesttype_id=@p0", a + "/" + b + "x/Kid"));
            // Depth counts from 0 at the root: a is 0, a/bx is 1 and a/bx/Kid is 2.
            Assert.Equal(2, Convert.ToInt32(Db("SELECT sys_requesttype_depth FROM requesttype WHERE sys_requesttype_id=@p0", a + "/" + b + "x/Kid")));
            // b is something like "TB12345678", so this LIKE catches any id still starting with
            // the old root name after the rename and move.
            Assert.Equal(0, Count("SELECT COUNT(*) FROM requesttype WHERE sys_requesttype_id LIKE @p0", b + "%"));

            c.PostBack("treeReqTypes", "c:" + a);
            c.Post(null, "btnDel");
            // a still has children, so deleting it is refused. Only the leaf a/bx/Kid is then
            // deleted.
            Assert.Contains("You cannot delete this item until you have deleted all the items children.", c.Html);
            c.PostBack("treeReqTypes", "c:" + a + "/" + b + "x/Kid");
            c.Post(null, "btnDel");
            Assert.Equal(0, Count("SELECT COUNT(*) FROM requesttype WHERE sys_requesttype_id=@p0", a + "/" + b + "x/Kid"));
        }
            [Fact]
        public void CabGroupMemberChosenFromTheAnalystList()
        {
            string name = Unique("CabM");
            SiteClient c = SiteClient.Analyst();
            c.Get("UGCabGrp.aspx");
            c.Post(V("textOP", "Add", "dialogInfo$textName", name, "dialogInfo$textDesc", "members"), "dialogInfo$btnUpdate");
            // Finds the edit-members button in the new group's row. The lazy Singleline match
            // takes the first btnEditAnalystPre after the group's link.
            Match members = Regex.Match(c.Html, ">" + name + "</a></td>.*?name=\"([^\"]*btnEditAnalystPre)\"", RegexOptions.Singleline);
            c.Post(null, members.Groups[1].Value);
            // The member checkbox's name ends in "$" plus the username and the group name joined
            // together, for example "$AdminCabM12345678".
            Match admin = Regex.Match(c.Html, "name=\"(dialogSelUser\\$dgUserList[^\"]*\\$Admin" + name + ")\"");
            Assert.True(admin.Success, "no member box for admin in: " + c.Html);
            // Only the checkbox is posted checked, and the usercab row for 'admin' is expected
            // afterwards.
            c.Post(V(admin.Groups[1].Value, "on"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM usercab WHERE sys_cab=@p0 AND sys_username='admin'", name));
        }
            [Fact]
        public void ReportRestoredFromTheLibrary()
        {
            int id = 900000 + new Random().Next(99999);
            string name = Unique("Open by analyst ");
            // The library row has an explicit id so that the restore checkbox, named "chk" plus
            // that id, can be found.
            Db("INSERT INTO reportlib (sys_report_id, sys_report_name, sys_report_group, sys_report_content, sys_report_resaccess) VALUES (@p0, @p1, 'request', '<report/>', 'false')", id, name);
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportMngRestore.aspx");
            Match box = Regex.Match(c.Html, "name=\"(dgReport[^\"]*chk" + id + ")\"");
            Assert.True(box.Success, "no box for the library report in: " + c.Html);
            c.Post(V(box.Groups[1].Value, "on"));
            c.Post(null, "imgSave");
            Assert.Contains("Updated.", c.Html);
            // The restored report must appear in the report table under the same id, with the
            // library row's name.
            Assert.Equal(name, Db("SELECT sys_report_name FROM report WHERE sys_report_id=@p0", id));
        }
            [Fact]
        public void RequestLinkedToProblem()
        {
            string problem = NewProblem(Unique("Linked "));
            string summary = Unique("Link me ");
            Db("INSERT INTO request (sys_requestdate, sys_requeststatus, sys_problemsummary) VALUES (GETDATE(), 1, @p0)", summary);
            string req = Db("SELECT sys_request_id FROM request WHERE sys_problemsummary=@p0", summary).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemLink.aspx?sys_problem_id=" + problem);
            Assert.Contains("ReqInfo.aspx?sys_request_id=" + req, c.Html);
            // The link checkbox's name ends in the problem id and the request id joined together.
            // Problem 42 and request 7 give "$427".
            Match box = Regex.Match(c.Html, "type=\"checkbox\" name=\"(WebTab1\\$tmpl0\\$dgReq[^\"]*\\$" + problem + req + ")\"");
            Assert.True(box.Success, "no link box for the request in: " + c.Html);
            c.Post(V(box.Groups[1].Value, "on"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM req_problem_change WHERE sys_problem_id=@p0 AND sys_request_id=@p1", problem, req));
        }
            [Fact]
        public void OtherStatisticsPagesDrawTheirCharts()
        {
            // Seeds an open request with an end user and site 'Main', so each statistics page has
            // data to chart.
            Db("INSERT INTO request (sys_requestdate, sys_eusername, sys_requeststatus, sys_problemsummary, sys_siteid) VALUES (GETDATE(), 'enduser', 1, @p0, 'Main')", Unique("Stat "));
            SiteClient c = SiteClient.Analyst();
            // Each page is run with imgRun, and a PNG chart must come back from every one.
            foreach (string page in new[] { "StatByEUser.aspx", "StatReqAgeing.aspx", "StatWeltazaByStaffStudent.aspx", "StatWeltazaOpenRequestByService.aspx" })
            {
                c.Get(page);
                c.Post(null, "imgRun");
                Match img = Regex.Match(c.Html, "src=\"(ChartImages/[^\"]+)\"");
                Assert.True(img.Success, page + " drew no chart: " + c.Html);
                Assert.Equal("image/png", c.Http.GetAsync(img.Groups[1].Value).Result.Content.Headers.ContentType.MediaType);
            }
            c.Get("StatByEUser.aspx");
            c.Post(null, "imgRun");
            // The by-end-user statistics must label the seeded end user.
            Assert.Contains(">enduser</span>", c.Html);
        }
            [Fact]
        public void AgeingDetailListsOldRequestsWithTheirLinks()
        {
            string summary = Unique("Old one ");
            // The request is dated 80 days back and assigned to 'admin', so it falls in the
            // older-than-50-days detail list.
            Db("INSERT INTO request (sys_requestdate, sys_eusername, sys_assignedto, sys_requeststatus, sys_problemsummary, sys_siteid) VALUES (DATEADD(day, -80, GETDATE()), 'enduser', 'admin', 1, @p0, 'Main')", summary);
            string id = Db("SELECT sys_request_id FROM request WHERE sys_problemsummary=@p0", summary).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("StatReqAgeingOlder50.aspx?reqclass=");
            c.Post(null, "imgRun");
            // The closing quote stops a partial match, so request 12 is not found inside a link to
            // request 123.
            Assert.Contains("ReqInfo.aspx?sys_request_id=" + id + "\"", c.Html);
        }
            [Fact]
        public void AgeingDetailKeepsToTheChosenGroup()
        {
            string summary = Unique("Old grouped "), group = Unique("Grp");
            Db("INSERT INTO request (sys_requestdate, sys_eusername, sys_assignedtoanalgroup, sys_requeststatus, sys_problemsummary, sys_siteid) VALUES (DATEADD(day, -80, GETDATE()), 'enduser', @p0, 1, @p1, 'Main')", group, summary);
            string id = Db("SELECT sys_request_id FROM request WHERE sys_problemsummary=@p0", summary).ToString();
            SiteClient c = SiteClient.Analyst();
            // "Other" + group names a different group, so the request filed under group must not
            // be listed. The second run names its own group and must list it.
            c.Get("StatReqAgeingOlder50.aspx?reqclass=&group=Other" + group);
            c.Post(null, "imgRun");
            Assert.DoesNotContain("ReqInfo.aspx?sys_request_id=" + id + "\"", c.Html);
            c.Get("StatReqAgeingOlder50.aspx?reqclass=&group=" + group);
            c.Post(null, "imgRun");
            Assert.Contains("ReqInfo.aspx?sys_request_id=" + id + "\"", c.Html);
        }
            [Fact]
        public void AnalystGroupSkillsSavedFromTheTypeTree()
        {
            string type = Unique("Skill");
            // Seeds a root request type at depth 0 so that it shows in the skills tree.
            Db("INSERT INTO requesttype (sys_requesttype_id, sys_requesttype_depth) VALUES (@p0, 0)", type);
            SiteClient c = SiteClient.Analyst();
            c.Get("UGAnalGroup.aspx");
            c.Post(null, Regex.Match(c.Html, ">Support</a></td>.*?name=\"([^\"]*btnEditSkillsPre)\"", RegexOptions.Singleline).Groups[1].Value);
            // Finds the tree checkbox whose number is followed, after any tags, by the type name.
            // The "\b" stops a longer name that starts with this one from matching.
            Match box = Regex.Match(c.Html, "name=\"dialogRequestTypes\\$treeRequestTypes\\$chk\" value=\"([\\d.]+)\" />\\s*(?:<[^>]+>\\s*)*" + type + "\\b");
            Assert.True(box.Success, "no box for the type in: " + c.Html);
            // Posting that checkbox value with the update button must record the type as a skill
            // of the Support group.
            c.Post(V("dialogRequestTypes$treeRequestTypes$chk", box.Groups[1].Value), "dialogRequestTypes$btnUpdateReqTypes");
            Assert.Equal(1, Count("SELECT COUNT(*) FROM requesttypeanalgroup WHERE sys_analgroup='Support' AND sys_requesttype_id=@p0", type));
        }
            [Fact]
        public void AnalystGroupMembersAndSitesChosen()
        {
            string name = Unique("GrpM");
            SiteClient c = SiteClient.Analyst();
            c.Get("UGAnalGroup.aspx");
            c.Post(V("textOP", "Add", "dialogInfo$textName", name), "dialogInfo$btnUpdate");
            // Opens the members dialog from the new group's row, and the next line checks admin's
            // box. This follows the same naming as the CAB member test.
            c.Post(null, Regex.Match(c.Html, ">" + name + "</a></td>.*?name=\"([^\"]*btnEditAnalystPre)\"", RegexOptions.Singleline).Groups[1].Value);
            c.Post(V(Regex.Match(c.Html, "name=\"(dialogSelUser\\$dgUserList[^\"]*\\$Admin" + name + ")\"").Groups[1].Value, "on"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM useranalgroup WHERE sys_analgroup=@p0 AND sys_username='admin'", name));

            c.Post(null, Regex.Match(c.Html, ">" + name + "</a></td>.*?name=\"([^\"]*btnEditSitePre)\"", RegexOptions.Singleline).Groups[1].Value);
            // The site checkbox's name ends in the site id and the group name joined together, for
            // example "$MainGrpM12345678".
            c.Post(V(Regex.Match(c.Html, "name=\"(dialogSelSite\\$dgSite[^\"]*\\$Main" + name + ")\"").Groups[1].Value, "on"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM analgroupsite WHERE sys_analgroup=@p0 AND sys_siteid='Main'", name));
        }
            [Fact]
        public void ReportResultSetPositionSaved()
        {
            string name = Unique("RS ");
            // The detail element starts at left 10 and top 20. The page edits only the left value,
            // so top must stay 20.
            Db("INSERT INTO report (sys_report_name, sys_report_group, sys_report_content, sys_report_resaccess) VALUES (@p0, 'request', '<report><detail left=\"10\" top=\"20\"><field1>request.sys_request_id</field1></detail></report>', 'false')", name);
            string id = Db("SELECT sys_report_id FROM report WHERE sys_report_name=@p0", name).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportLayoutRS.aspx?view=screen&sys_report_id=" + id + "&element=detail");
            Assert.Equal("10", c.Fields()["textLeft"]);
            c.Post(V("textLeft", "30"), "imgSave");
            // A save is expected to return to the report's layout page.
            Assert.Contains("ReportMngLayout.aspx?sys_report_id=" + id, c.Final.ToString());
            Assert.Contains("<detail left=\"30\" top=\"20\">", (string)Db("SELECT sys_report_content FROM report WHERE sys_report_id=@p0", id));
        }
            [Fact]
        public void ReportPageShowsTheReportRows()
        {
            string summary = Unique("Report row ");
            Db("INSERT INTO request (sys_requestdate, sys_requeststatus, sys_problemsummary) VALUES (GETDATE(), 1, @p0)", summary);
            // Shared attribute text for every element. The XML is written with single quotes and
            // turned into double quotes by Replace.
            string a = "font-family='Verdana' font-size='12' color='#000000' align='left' headingalign='left'";
            string xml = ("<report name='Open' type='Grid' mastertable='request' pagecolor='#FFFFFF'><header><label1 top='5' left='5' " + a + ">Open requests</label1></header>"
                + "<detail left='10' top='60' " + a + "><field1 heading='ID' width='60' " + a + ">request.sys_request_id</field1>"
                + "<field2 heading='Summary' width='200' " + a + ">request.sys_problemsummary</field2></detail><filter/></report>").Replace('\'', '"');
            string name = Unique("Report ");
            // The same XML goes into both the content and the PDF content columns, because @p1 is
            // used twice.
            Db("INSERT INTO report (sys_report_name, sys_report_group, sys_report_content, sys_report_pdf_content, sys_report_resaccess) VALUES (@p0, 'request', @p1, @p1, 'false')", name, xml);
            string id = Db("SELECT sys_report_id FROM report WHERE sys_report_name=@p0", name).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportPdf.aspx?sys_report_id=" + id);
            // The header label and the seeded request's summary must both appear in the rendered
            // report.
            Assert.Contains("Open requests", c.Html);
            Assert.Contains(summary, c.Html);
        }
            [Fact]
        public void ReportPageFiltersOnThisWeek()
        {
            string summary = Unique("Week row ");
            Db("INSERT INTO request (sys_requestdate, sys_requeststatus, sys_problemsummary) VALUES (GETDATE(), 1, @p0)", summary);
            string a = "font-family='Verdana' font-size='12' color='#000000' align='left' headingalign='left'";
            // The filter entry's parts are separated by "&amp;", the escaped ampersand inside the
            // XML. It limits request dates to "This Week".
            string xml = ("<report name='Week' type='Grid' mastertable='request' pagecolor='#FFFFFF'><header></header>"
                + "<detail left='10' top='60' " + a + "><field1 heading='Summary' width='200' " + a + ">request.sys_problemsummary</field1></detail>"
                + "<filter><filter1>AND&amp;request.sys_requestdate&amp;on / within&amp;This Week&amp;&amp;request</filter1></filter></report>").Replace('\'', '"');
            string name = Unique("Report ");
            Db("INSERT INTO report (sys_report_name, sys_report_group, sys_report_content, sys_report_pdf_content, sys_report_resaccess) VALUES (@p0, 'request', @p1, @p1, 'false')", name, xml);
            string id = Db("SELECT sys_report_id FROM report WHERE sys_report_name=@p0", name).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportPdf.aspx?sys_report_id=" + id);
            // The request was dated GETDATE(), so it falls within this week and must be listed.
            Assert.Contains(summary, c.Html);
        }
    }
}
