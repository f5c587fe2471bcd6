// Problem Settings' specified logged-by, through the running site: chosen in the users' pop-up beside its
// box and saved with Default Logged By set to Use Specified, it fills the logged-by of a new problem whose form holds
// that field.
using System.Data.SqlClient;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class ProblemLoggedBySettingTests
    {
        /// <summary>
        /// The static constructor calls Use once, before the first test of this class runs.
        /// </summary>
        static ProblemLoggedBySettingTests() { Use(); }

        [Fact]
        public void SpecifiedLoggedByFillsANewProblem()
        {
            string form = (string)Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='problem'");
            // The SQL appends a sys_field99 box bound to sys_loggedby just before the closing
            // problem tag of the problem form profile, so a new problem's form holds that field;
            // the untouched XML stays in form for the finally block.
            Db("UPDATE formprofile SET sys_formprofile_xml=@x WHERE sys_formprofile_id='problem'", new SqlParameter("@x", form.Replace("</problem>",
                "<sys_field99 font-family=\"Verdana\" font-size=\"12\" color=\"#000000\" width=\"160\" tabindex=\"\" left=\"600\" top=\"300\">sys_loggedby</sys_field99></problem>")));
            SiteClient c = SiteClient.Analyst();
            c.Get("SysProblem.aspx");
            // old keeps the settings page's values as first loaded, so the finally block can put
            // back Default Logged By and the hidden logged-by.
            var old = c.Fields();
            var page = SelectPopupTests.Read(c);
            try
            {
                c.Get(SelectPopupTests.Open(page, SelectPopupTests.Script(c.Html, "selectuser('textLoggedBySpf')")));
                // The script puts Admin in the destination list and hands it back as the pop-up's
                // choice for textLoggedBySpf.
                var chosen = SelectPopupTests.HandBack(page, SelectPopupTests.Read(c), "document.getElementById('RadListBoxDestination').options.add({ text: 'Admin', value: 'Admin' }); handback();");
                // The value spec picks Use Specified in ddLoggedByDef, and the same save carries
                // the chosen user.
                SelectPopupTests.Save(c, page, chosen, SiteClient.Values("ddLoggedByDef", "spec"), "imgSave");
                c.Get("ProblemInfo.aspx");
                // Both the hidden logged-by value and the added sys_field99 box must hold Admin.
                Assert.Equal("Admin", c.Fields()["sys_loggedbyH"]);
                Assert.Equal("Admin", c.Fields()["textsys_field99"]);
            }
            finally
            {
                // The form profile is restored before the settings page is reloaded, and the
                // reload lets the save post that page's current state.
                Db("UPDATE formprofile SET sys_formprofile_xml=@x WHERE sys_formprofile_id='problem'", new SqlParameter("@x", form));
                c.Get("SysProblem.aspx");
                c.Post(SiteClient.Values("ddLoggedByDef", old["ddLoggedByDef"], "sys_loggedbyH", old["sys_loggedbyH"]), "imgSave");
            }
        }
    }
}
