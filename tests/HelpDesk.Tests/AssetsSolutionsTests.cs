// Assets, solutions, calendar and absence through the running site (HELPDESK_URL): the Solutions button, a solution
// opened from the tree, an asset picked in its pop-up, the password's confirmation, the whiteboard's remove, the
// absence type's dialog message.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    public class AssetsSolutionsTests
    {
        /// <summary>
        /// Runs Database.Use before every test, because xUnit creates a new instance of the class
        /// for each one.
        /// </summary>
        public AssetsSolutionsTests() { Database.Use(); }

        [Fact]
        public void SolutionsButtonOpensTheSolutionPageInTheContentFrame()
        {
            SiteClient c = SiteClient.Analyst();
            // Follows the target named in the sign-in page's script, then follows that page's link
            // to AnalystMenu.aspx.
            c.Get(SignInTests.ScriptTarget(c.Html));
            c.Get(SiteClient.Link(c.Html, "AnalystMenu.aspx"));
            // The markup is HTML-decoded first so that the onclick's quotes match as plain
            // characters. The Solutions button must open UserSolu.aspx in the frame named
            // innerContentFrm.
            Assert.Matches("onclick=\"window.open\\('/UserSolu.aspx','innerContentFrm'\\);\"[^>]*>Solutions<", System.Web.HttpUtility.HtmlDecode(c.Html));
        }

        [Fact]
        public void SolutionOpenedFromTheTreeIsSaved()
        {
            // The unique name is both the solution id and the text of its tree node, so the node
            // can be found by that text.
            string id = Database.Unique("Printer jam");
            // The row is inserted straight into the table, with an empty request type and a known
            // description that the test later replaces.
            Database.Db("INSERT INTO solution (sys_solution_id, sys_solutiondesc, sys_requesttype_id) VALUES (@i, 'Open tray B', '')", new SqlParameter("@i", id));
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("UserSolu.aspx");
                // Takes the NodeClick argument (digits and dots) from the tree link whose text is
                // this id, and posts it back to the tree, as a click on that node does.
                c.PostBack("tree", Regex.Match(c.Html, "(NodeClick:[0-9.]+)[^>]*>" + id + "<").Groups[1].Value);
                // field1 shows the solution id, which proves the click opened this solution.
                Assert.Equal(id, c.Fields()["textsys_field1"]);
                // Button1 saves the edited description, and the database read below checks the
                // save.
                c.Post(SiteClient.Values("textsys_field4", "Pull the sheet out"), "imgbtnsys_button1");
                Assert.Equal("Pull the sheet out", Database.Db("SELECT sys_solutiondesc FROM solution WHERE sys_solution_id=@i", new SqlParameter("@i", id)));
            }
            finally { Database.Db("DELETE FROM solution WHERE sys_solution_id=@i", new SqlParameter("@i", id)); }
        }

        [Fact]
        public void AssetPickedInThePopUpIsHandedBackToItsField()
        {
            string asset = Database.Unique("PC").Replace(' ', '-');
            // The asset goes into the ASSETS table of the asset database
            // (AssetDA.ConnectionString), with parent asset id 0.
            Database.Scalar(AssetDA.ConnectionString, "INSERT INTO ASSETS (_NAME, _PARENT_ASSETID) VALUES (@n, 0)", new SqlParameter("@n", asset));
            SiteClient c = SiteClient.Analyst();
            // element names the opener's field that the pop-up fills when an asset is picked.
            c.Get("SelAsset.aspx?element=textsys_field90");
            // Searches by asset name for the unique name.
            c.Post(SiteClient.Values("textKey", asset, "opt", "radioAssetName"), "imgSearch");
            // The result link must call the opener's effect_awasset with the asset name, an empty
            // second argument and the field name, then close the pop-up.
            Assert.Contains("href=\"javascript:window.opener.effect_awasset('" + asset + "','','textsys_field90');self.close();\">" + asset + "</a>", c.Html);
        }

        [Fact]
        public void MismatchedPasswordIsRefusedAndNotChanged()
        {
            // Reading the stored password means the old-password box is right, so the two
            // different new passwords are the only reason left for a refusal.
            string pwd = (string)Database.Db("SELECT sys_userpwd FROM [user] WHERE sys_username='admin'");
            SiteClient c = SiteClient.Analyst();
            c.Get("AnalPass.aspx");
            c.Post(SiteClient.Values("textOldPass", pwd, "textNewPass", "new-one", "textNewPass2", "new-two"), "imgSave");
            // The value is read before the password is restored, so the assertion still sees any
            // change the page made, and later tests keep admin's password.
            object now = Database.Db("SELECT sys_userpwd FROM [user] WHERE sys_username='admin'");
            Database.Db("UPDATE [user] SET sys_userpwd=@p WHERE sys_username='admin'", new SqlParameter("@p", pwd));
            Assert.Equal(pwd, now);
            Assert.DoesNotContain("The password has been changed.", c.Html);
        }

        [Fact]
        public void ChosenWhiteboardNoteIsRemoved()
        {
            string first = Database.Unique("Server down"), second = Database.Unique("Server up");
            SiteClient c = SiteClient.Analyst();
            c.Get("SysWhiteBoard.aspx");
            c.Post(SiteClient.Values("tbxSubject", first), "btnAdd");
            c.Post(SiteClient.Values("tbxSubject", second), "btnAdd");
            // After the two adds, the select lists both notes. The option value of the second note
            // is posted with btnDel.
            c.Post(SiteClient.Values("ddWB", Regex.Match(c.Html, "<option value=\"(\\d+)\">" + second).Groups[1].Value), "btnDel");
            // HAVING COUNT(*)=1 returns a row only when exactly one of the two notes remains. The
            // result equals first only when the second note alone was removed.
            Assert.Equal(first, Database.Db("SELECT MIN(sys_whiteboardsubject) FROM whiteboard WHERE sys_whiteboardsubject IN (@a, @b) HAVING COUNT(*)=1", new SqlParameter("@a", first), new SqlParameter("@b", second)));
        }

        [Fact]
        public void AbsenceTypesEmptyNameMessageIsShown()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("UGAbsType.aspx");
            // textOP set to Add together with an empty name repeats the dialog's add with nothing
            // typed in.
            c.Post(SiteClient.Values("dialogHidden$textOP", "Add", "dialogInfo$textName", ""), "dialogInfo$btnUpdate");
            // The dialog's opening div must not carry display:none, so the dialog stays open to
            // show its message.
            Assert.DoesNotContain("display:none", Regex.Match(c.Html, "<div id=\"dialogInfo\"[^>]*>").Value);
            Assert.Contains(">Name cannot be empty</span>", c.Html);
        }
    }
}
