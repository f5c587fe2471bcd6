// Dialogs, messages and captions, through the running site: a directory's filter page, opened from the
// Filter link of Utilities › LDAP (AD) Import Analyst, keeps its dialogs out of sight on load, and Save with nothing
// selected shows its message inside the message dialog.
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class DialogsOnLoadTests
    {
        static DialogsOnLoadTests() { Use(); }

        [Fact]
        public void DirectoryFilterPageOpensWithNoDialogAndShowsARefusedSaveInItsMessageDialog()
        {
            string name = Unique("Filters").Replace(" ", "");
            string id = Db("INSERT INTO directory (sys_ldap_name, sys_foruser, sys_ldap_type, sys_ldap_server) VALUES (@n, 'user', 'Active Directory', ''); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@n", name)).ToString();
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("UtlImpUserADList.aspx");
                c.Get(SiteClient.Link(c.Html, "UtlImpADFilter.aspx?type=user&amp;sys_ldap_id=" + id + "&amp;"));
                Assert.Contains("Filters for " + name, c.Html);
                Assert.Matches("<div id=\"dialogInfo\"[^>]*display:none", c.Html);
                Assert.Matches("<div id=\"dialoMsg\"[^>]*display:none", c.Html);

                c.Post(null, "imgSaveSel");
                Assert.DoesNotMatch("<div id=\"dialoMsg\"[^>]*display:none", c.Html);
                Assert.Matches(new Regex("<div id=\"dialoMsg\"[^>]*>(?:(?!<div id=).)*<span id=\"dialoMsg_lblMsg\"[^>]*>Please select a record from list before save\\.", RegexOptions.Singleline), c.Html);
            }
            finally
            {
                Db("DELETE FROM directory WHERE sys_ldap_id=@i", new SqlParameter("@i", int.Parse(id)));
            }
        }
    }
}
