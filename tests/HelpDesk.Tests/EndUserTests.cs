// The end user's side through the running site (./run.sh test starts it at http://127.0.0.1:8080/): the menu of
// the end user's pages, and the jobs that lost data or reached no page (inline and problem comments, the change's
// comment tab, the list filters, own details, the administrator's document upload, the solution tree).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class EndUserTests
    {
        /// <summary>
        /// The static constructor runs once, before the class is first used, so Database.Use is
        /// called before any of these tests.
        /// </summary>
        static EndUserTests() { Database.Use(); }

        /// <summary>The administrator sets these drop-downs of a settings page and saves it; returns their former values.</summary>
        internal static Dictionary<string, string> Set(string page, Dictionary<string, string> values)
        {
            // Reads each named field as the page served it before posting. The dictionary it
            // returns, passed back to Set in a finally, restores the page to its former values. A
            // key that is not a field of the page fails the read before anything is saved.
            SiteClient admin = SiteClient.Analyst();
            admin.Get(page);
            var old = values.Keys.ToDictionary(k => k, k => admin.Fields()[k]);
            admin.Post(values, "imgSave");
            return old;
        }

        internal static Dictionary<string, string> On(params string[] names)
        {
            // Maps every name to "true" for Set. A name given twice makes ToDictionary throw
            // ArgumentException.
            return names.ToDictionary(n => n, n => "true");
        }

        [Fact]
        public void MenuListsTheEndUsersPagesAndEachOpens()
        {
            // Turns on the end user's change and problem views, ddAllowEUserMtDetl and the survey,
            // so every expected menu entry exists. The former values are kept for the finally.
            var security = Set("SysSecurity.aspx", On("ddEUserAllowViewChange", "ddEUserAllowViewProblems", "ddAllowEUserMtDetl"));
            var survey = Set("SysSurvey.aspx", On("ddEnableEUserSurvey"));
            try
            {
                SiteClient c = SiteClient.EndUser();
                // The target that SignInTests.ScriptTarget takes from the signed-in page is the
                // menu, whose HTML Get returns.
                string menu = c.Get(SignInTests.ScriptTarget(c.Html));
                // Collects the href of every link that opens in the mainFrm frame, in menu order.
                var links = Regex.Matches(menu, "<a href=\"([^\"]*)\" target=\"mainFrm\">").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
                // Except leaves the expected links that the menu lacks, so an empty result means
                // all are present. Extra menu links are allowed.
                Assert.Empty(new[] { "EReqInfo.aspx?reqclass=(Default)", "EUserRequest.aspx?status=open", "EUserRequest.aspx?status=closed", "EUserRequest.aspx?status=all",
                    "EUserSrchReq.aspx", "EUserChange.aspx", "EUserProblem.aspx", "EUserSolu.aspx", "EUserSurvey.aspx", "EUserInfo.aspx", "EUserPass.aspx" }.Except(links));
                Assert.Contains("<a href=\"login.aspx?form=enduser&amp;brand=\" target=\"_top\">Log Off</a>", menu);
                Assert.Contains("<iframe name=\"mainFrm\" src=\"EUserHome.aspx\"", menu);
                foreach (string link in links)
                {
                    // Each link must stay on its own page: the final path has to equal "/" plus
                    // the link without its query, so a redirect to any other page fails.
                    // __VIEWSTATE shows a WebForms page was rendered.
                    c.Get(link);
                    Assert.Equal("/" + link.Split('?')[0], c.Final.AbsolutePath);
                    Assert.Contains("__VIEWSTATE", c.Html);
                }
            }
            finally
            {
                // The settings are restored even when an assertion fails.
                Set("SysSecurity.aspx", security);
                Set("SysSurvey.aspx", survey);
            }
            SiteClient e = SiteClient.EndUser();
            // A fresh session's menu must offer EUserProblem.aspx exactly when the former value
            // was "true". If the setting was "false" before the test, the link must be gone again,
            // which proves the restore took effect.
            Assert.Equal(security["ddEUserAllowViewProblems"] == "true", e.Get(SignInTests.ScriptTarget(e.Html)).Contains("EUserProblem.aspx"));
        }

        [Fact]
        public void InlineCommentIsSavedAndBackOnTheList()
        {
            string req = Db("INSERT INTO request (sys_requestdate, sys_eusername, sys_problemsummary) VALUES (GETDATE(), 'enduser', 'fan noise'); SELECT SCOPE_IDENTITY()").ToString();
            SiteClient c = SiteClient.EndUser();
            // The list is opened before the inline comment page, and the save is expected to
            // return to this exact list, query included.
            c.Get("EUserRequest.aspx?status=all");
            // The comment id is empty, and the save then adds a comment row for the request.
            c.Get("EReqCommtInfoInLine.aspx?inline=true&sys_comment_id=&sys_request_id=" + req);
            string subject = Unique("louder");
            c.Post(new Dictionary<string, string> { { "textSubject", subject }, { "htmlComment", "since monday" } }, "imgSave");
            Assert.Equal("/EUserRequest.aspx?status=all", c.Final.PathAndQuery);
            // The closing quote keeps the match exact: for request 12, a link to request 123 would
            // not satisfy it.
            Assert.Contains("EReqInfo.aspx?sys_request_id=" + req + "\"", c.Html);
            // The new comment, found by its subject, must belong to the request.
            Assert.Equal(req, Db("SELECT sys_request_id FROM comments WHERE sys_commentsubject=@s", new SqlParameter("@s", subject)).ToString());
        }

        [Fact]
        public void OwnProblemCommentIsListed()
        {
            string problem = Db("INSERT INTO problem (sys_problem_summary, sys_problemdate, sys_eusername) VALUES ('vpn drops', GETDATE(), 'enduser'); SELECT SCOPE_IDENTITY()").ToString();
            SiteClient c = SiteClient.EndUser();
            c.Get("EProblemComment.aspx?sys_problem_id=" + problem);
            // Follows the add-comment link that the problem's comment page itself renders.
            c.Get(SiteClient.Link(c.Html, "EProblemCommtInfo.aspx"));
            string subject = Unique("drops hourly");
            c.Post(new Dictionary<string, string> { { "textSubject", subject }, { "textComments", "on wifi" } }, "imgSave");
            Assert.EndsWith("EProblemComment.aspx", c.Final.AbsolutePath);
            Assert.Contains(subject, c.Html);
            Assert.Contains("<td>enduser</td>", c.Html);
            // The problem is new, so the test's comment must be its only one, counted as "1
            // Comment(s)".
            Assert.Contains("1 Comment(s)", c.Html);
        }

        [Fact]
        public void ChangeCommentTabListsTheCommentsTheEndUserSees()
        {
            string id = Db("INSERT INTO change (sys_change_summary, sys_change_status, sys_changedate, sys_eusername) VALUES ('swap switch', 1, GETDATE(), 'enduser'); SELECT SCOPE_IDENTITY()").ToString();
            string shown = Unique("vendor called"), hidden = Unique("internal note");
            // Maps each subject to its sys_visible_euser flag: shown gets 1 and hidden gets 0.
            foreach (var note in new Dictionary<string, int> { { shown, 1 }, { hidden, 0 } })
                Db("INSERT INTO comments (sys_change_id, sys_commentdate, sys_commentsubject, sys_comment_user, sys_visible_euser) VALUES (@id, GETDATE(), @s, 'admin', @v)",
                    new SqlParameter("@id", int.Parse(id)), new SqlParameter("@s", note.Key), new SqlParameter("@v", note.Value));
            SiteClient c = OpenChangeWithCommentsOnTab(id);
            // The comments tab must carry the link that adds a comment from the change's
            // sys_button7, with an empty comment id.
            Assert.Contains("EChgCommtInfo.aspx?from=change&field=sys_button7&CommentHTML=&inline=&sys_comment_id=", c.Html);
            Assert.Contains(shown, c.Html);
            Assert.DoesNotContain(hidden, c.Html);
        }

        /// <summary>The end user's session on the change page in their own layout of the change form, with the comments
        /// button placed on its tab (the layout is removed again once the page is read).</summary>
        internal static SiteClient OpenChangeWithCommentsOnTab(string id)
        {
            // Copies the change form profile and inserts ontab attributes into sys_button7's start
            // tag, putting the comments button on a tab.
            string form = Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='change'").ToString().Replace("<sys_button7 ", "<sys_button7 ontab=\"true\" ontaborder=\"0\" ");
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('enduser', 'change', '', @x)", new SqlParameter("@x", form));
            try
            {
                SiteClient c = SiteClient.EndUser();
                // The finally deletes the layout after this Get but before the caller reads the
                // client. The rendered HTML is already in c, while later requests through c see
                // the change form without the user layout. Every change layout of enduser is
                // deleted, not just this one.
                c.Get("EChangeInfo.aspx?sys_change_id=" + id);
                return c;
            }
            finally
            {
                Db("DELETE FROM userform WHERE username='enduser' AND formtype='change'");
            }
        }

        [Fact]
        public void ListFilterShowsTheChosenRows()
        {
            string problem = Unique("old vpn fault"), change = Unique("old upgrade");
            // The problem and the change take the lowest status id whose suspend flag is 2, and
            // the default view of each list is expected to leave them out.
            Db("INSERT INTO problem (sys_problem_summary, sys_problemdate, sys_eusername, sys_problem_status) VALUES (@s, GETDATE(), 'enduser', (SELECT MIN(sys_problem_status_id) FROM problemstatus WHERE sys_problem_suspend=2))", new SqlParameter("@s", problem));
            Db("INSERT INTO change (sys_change_summary, sys_changedate, sys_eusername, sys_change_status) VALUES (@s, GETDATE(), 'enduser', (SELECT MIN(sys_change_status_id) FROM changestatus WHERE sys_change_suspend=2))", new SqlParameter("@s", change));
            // The change list needs the end user's change view turned on.
            var security = Set("SysSecurity.aspx", On("ddEUserAllowViewChange"));
            try
            {
                SiteClient c = SiteClient.EndUser();
                // Each entry holds the list page, the filter value that should reveal the row, and
                // the row's summary.
                foreach (var list in new[] { new[] { "EUserProblem.aspx", "myassignedclose", problem }, new[] { "EUserChange.aspx", "myrequestedclosed", change } })
                {
                    Assert.DoesNotContain(list[2], c.Get(list[0]));
                    // The ddFilter postback carries only the chosen value; after it, the row must
                    // appear.
                    c.PostBack("ddFilter", "", new Dictionary<string, string> { { "ddFilter", list[1] } });
                    Assert.Contains(list[2], c.Html);
                }
            }
            finally
            {
                Set("SysSecurity.aspx", security);
            }
        }

        [Fact]
        public void OwnDetailsAreSavedAndSignInStillWorks()
        {
            var security = Set("SysSecurity.aspx", On("ddAllowEUserMtDetl"));
            try
            {
                SiteClient c = SiteClient.EndUser();
                c.Get("EUserInfo.aspx");
                // The Save button's name is taken from the page by its title rather than written
                // out.
                string save = Regex.Match(c.Html, "<input type=\"image\" name=\"([^\"]*)\" title=\"Save\"").Groups[1].Value;
                c.Post(new Dictionary<string, string> { { "textsys_field4", "Userton" } }, save);
                // textsys_field4 is saved to the end user's sys_surname.
                Assert.Equal("Userton", Db("SELECT sys_surname FROM euser WHERE sys_eusername='enduser'"));
                // A fresh end-user sign-in after the save; the test relies on it completing.
                SiteClient.EndUser();
            }
            finally
            {
                // Puts the surname back to 'User' before restoring the setting.
                Db("UPDATE euser SET sys_surname='User' WHERE sys_eusername='enduser'");
                Set("SysSecurity.aspx", security);
            }
        }

        [Fact]
        public void AdministratorUploadsAnEndUsersDocument()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("EUserInfoUser.aspx?sys_eusername=enduser");
            // The upload needs a file part, so the form is built by hand as multipart: every field
            // the page served, plus the file.
            var form = new MultipartFormDataContent();
            foreach (var f in c.Fields()) form.Add(new StringContent(f.Value), f.Key);
            // An image button's click is posted as its name with .x and .y coordinates, which is
            // how the page sees btnUpload pressed.
            form.Add(new StringContent("1"), "btnUpload.x");
            form.Add(new StringContent("1"), "btnUpload.y");
            form.Add(new ByteArrayContent(System.Text.Encoding.ASCII.GetBytes("printer guide")), "fuMain", "guide.txt");
            // Posts to c.Final, the page's address after any redirects, through the session's
            // HttpClient. EnsureSuccessStatusCode throws on a non-success status.
            c.Http.PostAsync(c.Final, form).Result.EnsureSuccessStatusCode();
            string folder = Path.Combine(Database.Root, "web", "Data", "EnduserAttach");
            try
            {
                // The upload is stored under a folder named after the end user.
                Assert.Equal("printer guide", File.ReadAllText(Path.Combine(folder, "enduser", "guide.txt")));
            }
            finally
            {
                // Removes the whole EnduserAttach folder, including anything else already in it.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SolutionOpensFromTheEndUsersTree()
        {
            // The id is "S" followed by the current tick count, which differs from run to run.
            // sys_selfservice 1 puts the solution in the end user's tree, listed under its id.
            string id = "S" + DateTime.Now.Ticks, summary = Unique("Toner streaks");
            Db("INSERT INTO [solution] (sys_solution_id, sys_problemsummary, sys_solutiondesc, sys_requesttype_id, sys_selfservice) VALUES (@id, @s, 'Shake the cartridge.', 'General', 1)",
                new SqlParameter("@id", id), new SqlParameter("@s", summary));
            SiteClient c = SiteClient.EndUser();
            c.Get("EUserSolu.aspx");
            // Finds the tree node whose text is exactly the id and captures its NodeClick
            // argument, the dotted node path that the postback needs.
            Match node = Regex.Match(c.Html, "__doPostBack\\('tree','(NodeClick:[0-9.]+)'\\)\"[^>]*>" + id + "<");
            Assert.True(node.Success, "no node of " + id);
            c.PostBack("tree", node.Groups[1].Value);
            // Clicking the node must open the solution, showing its summary in textsys_field1.
            Assert.Equal(summary, c.Fields()["textsys_field1"]);
        }

        [Fact]
        public void SurveyOfAnotherEndUsersRequestIsNotShown()
        {
            // The second INSERT is the last in the scope, so SCOPE_IDENTITY returns the survey's
            // id, not the request's. The request belongs to another end user, whose name has no
            // spaces.
            string survey = Db("INSERT INTO request (sys_requestdate, sys_eusername) VALUES (GETDATE(), @u); INSERT INTO survey (sys_surveydate, sys_request_id) VALUES (GETDATE(), SCOPE_IDENTITY()); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@u", Unique("other").Replace(" ", ""))).ToString();
            SiteClient c = SiteClient.EndUser();
            Assert.DoesNotContain(">Rating</span>", c.Get("EUserSurveyInfo.aspx?sys_survey_id=" + survey));
        }

        [Fact]
        public void EndUserListsOpensAndDeletesOnlyOwnAttachments()
        {
            // One file in enduser's folder and one in another end user's folder, each with the
            // same content.
            string other = Unique("other").Replace(" ", ""), folder = Path.Combine(Database.Root, "web", "Data", "EnduserAttach");
            string mine = Path.Combine(folder, "enduser", "mine.txt"), theirs = Path.Combine(folder, other, "theirs.txt");
            foreach (string file in new[] { mine, theirs })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "serial 42");
            }
            var security = Set("SysSecurity.aspx", On("ddEUserdoc"));
            try
            {
                SiteClient c = SiteClient.EndUser();
                // The request form's document link puts the attachment window in the end user's mode.
                c.Get("EReqInfo.aspx?reqclass=(Default)");
                // The end user's own folder lists mine.txt as a link.
                Assert.Contains(">mine.txt</a>", c.Get("QukInfoEuserAttach.aspx?sys_eusername=enduser"));
                Assert.DoesNotContain("theirs.txt", c.Get("QukInfoEuserAttach.aspx?sys_eusername=" + other));
                // This delete is posted from the other user's attachment page for theirs.txt, and
                // the file must survive it.
                c.Post(new Dictionary<string, string> { { "textNameH", "theirs.txt" } }, "dialogDelConfirm$btnDel");
                Assert.True(File.Exists(theirs));
                // Downloading the other user's file must not return its content.
                Assert.NotEqual("serial 42", c.Get("GetEuserAttachment.aspx?fn=theirs.txt&sys_eusername=" + other));
            }
            finally
            {
                Set("SysSecurity.aspx", security);
                // Removes both attachment folders the test created.
                Directory.Delete(Path.GetDirectoryName(mine), true);
                Directory.Delete(Path.GetDirectoryName(theirs), true);
            }
        }

        [Fact]
        public void CommentsOfAnotherEndUsersRequestAreNeitherShownNorAdded()
        {
            // The request belongs to another end user, and its comment is marked visible to end
            // users. This shows the refusal comes from ownership, not visibility.
            int req = Convert.ToInt32(Db("INSERT INTO request (sys_requestdate, sys_eusername, sys_problemsummary) VALUES (GETDATE(), @u, 'their laptop'); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@u", Unique("other").Replace(" ", ""))));
            string subject = Unique("their note");
            string comment = Db("INSERT INTO comments (sys_request_id, sys_commentdate, sys_commentsubject, sys_comment_user, sys_visible_euser) VALUES (@r, GETDATE(), @s, 'admin', 1); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@r", req), new SqlParameter("@s", subject)).ToString();
            SiteClient c = SiteClient.EndUser();
            Assert.DoesNotContain(subject, c.Get("EReqCommtInfo.aspx?sys_comment_id=" + comment + "&sys_request_id=" + req));
            Assert.DoesNotContain(subject, c.Get("EProblemCommtInfo.aspx?sys_comment_id=" + comment));
            // Opens the add-comment page for the other user's request and saves a comment there.
            c.Get("EReqCommtInfo.aspx?from=req&field=tab1&sys_request_id=" + req);
            c.Post(new Dictionary<string, string> { { "textSubject", Unique("mine too") }, { "htmlComment", "same here" } }, "imgSave");
            // Only the admin's comment exists on that request, so the end user's save added
            // nothing.
            Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM comments WHERE sys_request_id=@r", new SqlParameter("@r", req))));
        }

        [Fact]
        public void ExistingRequestWithAnEmptyListFieldKeepsItEmptyWhenSaved()
        {
            // A list drop-down on the end user's form, whose list has an entry named like the list.
            string list = Unique("Service").Replace(" ", ""), cls = Unique("Listed");
            // Adds the list header, a child entry with the same name as the list, and an Email
            // entry.
            Db("INSERT INTO listitem (listitem) VALUES (@l); INSERT INTO listitem (listitem, listitemparent) VALUES (@l, @l); INSERT INTO listitem (listitem, listitemparent) VALUES ('Email', @l)", new SqlParameter("@l", list));
            // Copies the default end-user form with a drop-down fieldcombo1 added before
            // </request>, bound to usr_service and filled from the new list.
            Db("INSERT INTO requestclass (sys_requestclass_id, sys_requestclass_desc, sys_requesteuserclass, sys_requestclass_xmlenduserform) SELECT @c, @c, 1, " +
                "REPLACE(sys_requestclass_xmlenduserform, '</request>', '<fieldcombo1 font-family=\"Verdana\" font-size=\"11\" color=\"#000000\" userreq=\"false\" width=\"200\" caption=\"Service\" tabindex=\"\" left=\"600\" top=\"200\" values=\"' + @l + '\">usr_service</fieldcombo1></request>') " +
                "FROM requestclass WHERE sys_requestclass_id='(Default)'", new SqlParameter("@c", cls), new SqlParameter("@l", list));
            // The request takes the lowest status id whose suspend flag is not 2, and usr_service
            // is left unset.
            string req = Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_requestclass_id, sys_problemsummary, sys_eusername) VALUES ((SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend<>2), GETDATE(), @c, 'no service yet', 'enduser'); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@c", cls)).ToString();
            try
            {
                SiteClient c = SiteClient.EndUser();
                c.Get("EReqInfo.aspx?sys_request_id=" + req);
                // The drop-down must show no selection, even though one entry has the same name as
                // the list.
                Assert.Equal("", c.Fields()["ddfieldcombo1"]);
                c.Post(null, "imgbtnsys_button1");
                // ISNULL turns NULL into '', so either a NULL or an empty usr_service passes. An
                // entry's name stored there fails.
                Assert.Equal("", Db("SELECT ISNULL(usr_service, '') FROM request WHERE sys_request_id=@r", new SqlParameter("@r", req)));
            }
            finally
            {
                // Deletes the class, then the list with every entry that has it as parent.
                Db("DELETE FROM requestclass WHERE sys_requestclass_id=@c; DELETE FROM listitem WHERE listitem=@l OR listitemparent=@l", new SqlParameter("@c", cls), new SqlParameter("@l", list));
            }
        }

        [Fact]
        public void RequestFormOfAClassWithoutAnEndUserFormOpens()
        {
            string cls = Unique("Blank");
            // The class has no end-user form XML.
            Db("INSERT INTO requestclass (sys_requestclass_id, sys_requestclass_desc) VALUES (@c, @c)", new SqlParameter("@c", cls));
            try
            {
                SiteClient c = SiteClient.EndUser();
                // The class id is escaped so that it passes intact in the query string.
                c.Get("EReqInfo.aspx?reqclass=" + Uri.EscapeDataString(cls));
                // The page must load itself, with no redirect.
                Assert.Equal("/EReqInfo.aspx", c.Final.AbsolutePath);
                Assert.Contains("__VIEWSTATE", c.Html);
            }
            finally
            {
                Db("DELETE FROM requestclass WHERE sys_requestclass_id=@c", new SqlParameter("@c", cls));
            }
        }
    }
}
