// Page markup a user can read (pages I to L), through the running site: Libraries › Request Types as
// the administrator opens it from the menu. What its code opens in a dialog (a message, the drag-drop choice and
// its Move button) shows inside that dialog, which stays out of sight until then, and the type's boxes have
// their captions before them.
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class PageMarkupLibrariesTests
    {
        static PageMarkupLibrariesTests() { Use(); }

        /// <summary>The dialog's own markup, from its div to the client state field that follows it.</summary>
        private static string Dialog(string html, string id)
        {
            Match m = Regex.Match(html, "<div id=\"" + id + "\"([^>]*)>(.*?)<input type=\"hidden\" id=\"" + id + "_clientState\"", RegexOptions.Singleline);
            Assert.True(m.Success, "no dialog " + id);
            return m.Value;
        }

        private static bool Shown(string dialog)
        {
            return !Regex.IsMatch(dialog, "^<div id=\"\\w+\"[^>]*display:none");
        }

        [Fact]
        public void RequestTypesDialogsHoldWhatTheCodeOpensAndBoxesHaveCaptions()
        {
            string a = Unique("Dlg").Replace(" ", ""), b = Unique("Drop").Replace(" ", "");
            SiteClient c = SiteClient.Analyst();
            c.Get(SignInTests.ScriptTarget(c.Html));
            c.Get(SiteClient.Link(c.Html, "AnalystMenu.aspx"));
            c.PostBack("UltraWebToolbar1", Regex.Match(c.Html, "ids\\['Libraries'\\] = '([0-9_]+)'").Groups[1].Value);
            c.Get(SiteClient.Link(c.Html, "LibReqType.aspx"));
            Assert.EndsWith("LibReqType.aspx", c.Final.AbsolutePath);
            Assert.False(Shown(Dialog(c.Html, "dialogMsg")));
            Assert.False(Shown(Dialog(c.Html, "dialogDragDrop")));

            // Each box or choice of the type stands right after its caption; the buttons say what they do.
            foreach (string pair in new[] { "Type Name|textTypeName", "Incident|chkIncident", "Request Class|ddRqCls", "Default Priority|listPriority",
                "Auto Assign|listAutoPop", "Assigned Analyst|textAssignedAnalyst", "Do Not Email|chkNotEmail" })
            {
                string[] p = pair.Split('|');
                Assert.Matches(new Regex(">" + p[0] + "</span>\\s*(?:<span[^>]*>)?<(?:input|select)[^>]*name=\"" + p[1] + "\""), c.Html);
            }
            foreach (string button in new[] { "btnAddClient\"[^>]*alt=\"Add\"", "btnDeleteClient\"[^>]*alt=\"Delete\"", "imgSave\"[^>]*alt=\"Save\"", "imgCancel\"[^>]*alt=\"Cancel\"" })
                Assert.Matches("name=\"" + button, c.Html);

            // A save the code refuses shows its message inside the message dialog, which the code opens.
            c.PostBack("treeReqTypes", "c:");
            c.Post(null, "btnAddClient");
            c.Post(SiteClient.Values("textTypeName", ""), "imgSave");
            string msg = Dialog(c.Html, "dialogMsg");
            Assert.True(Shown(msg), msg);
            Assert.Matches("<span id=\"dialogMsg_lbMsg\"[^>]*>Name can only consist of characters and numbers", msg);

            // A type dropped on another opens the drag-drop dialog, whose choice and Move button move it.
            foreach (string name in new[] { a, b })
            {
                c.PostBack("treeReqTypes", "c:");
                c.Post(null, "btnAddClient");
                c.Post(SiteClient.Values("textTypeName", name), "imgSave");
            }
            c.PostBack("treeReqTypes", "d:" + b + "|" + a);
            string drop = Dialog(c.Html, "dialogDragDrop");
            Assert.True(Shown(drop), drop);
            Assert.Contains(">Make '" + b + "' sub-category of '" + a + "'</label>", drop);
            Assert.Matches("name=\"dialogDragDrop\\$imgDragDrop\"[^>]*alt=\"Move\"", drop);
            c.Post(SiteClient.Values("dialogDragDrop$dragop", "radioSub"), "dialogDragDrop$imgDragDrop");
            Assert.False(Shown(Dialog(c.Html, "dialogDragDrop")));
            Assert.Equal(a, Db("SELECT sys_requesttypeparent_id FROM requesttype WHERE sys_requesttype_id=@p0", new SqlParameter("@p0", a + "/" + b)));
        }
    }
}
