// The directory imports against the local directory server (stubs/ldap-setup.sh: slapd on 127.0.0.1,
// dc=helpdesk,dc=local): analysts and end users brought in from their list and filter pages, and the service's
// directory step. The imports disable the accounts that they do not find; each test enables them again and
// removes what it added.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    /// <summary>
    /// Each test first records which accounts are enabled and restores them in finally, so the
    /// shared user and euser tables are put back even when an assertion fails.
    /// </summary>
    public class DirectoryImportTests
    {
        /// <summary>
        /// The LDAP path stored as every created directory's server; the include rows in the
        /// service tests name entries under this same base.
        /// </summary>
        const string Server = "LDAP://127.0.0.1/dc=helpdesk,dc=local";

        /// <summary>
        /// Calling Use triggers Database's static constructor, which fills the connection strings
        /// before any test reads DataCommon.ConnectionString.
        /// </summary>
        public DirectoryImportTests() { Database.Use(); }

        static object Sql(string sql, string name = null) { return Database.Db(sql, new SqlParameter("@n", (object)name ?? DBNull.Value)); }

        // Adds a directory on the list page, ticks one node of its tree on its filter page and imports it from the list.
        static string Import(string list, string type, string name, string node)
        {
            SiteClient c = SiteClient.Analyst();
            c.Get(list);
            // Fills the list page's Add dialog and presses its Update button to create the
            // directory row, whose id is then read back by its unique name.
            c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textName", name }, { "dialogInfo$textLDAPServer", Server } }, "dialogInfo$btnUpdate");
            string id = Sql("SELECT sys_ldap_id FROM directory WHERE sys_ldap_name=@n", name).ToString();
            c.Get("UtlImpADFilter.aspx?type=" + type + "&sys_ldap_id=" + id + "&sys_ldap_name=" + Uri.EscapeDataString(name));
            // Takes the value of the checkbox whose link text is the node name, digits and dots
            // per the pattern; no match leaves box empty, so nothing is ticked.
            string box = Regex.Match(c.Html, "value=\"([0-9.]+)\"[^>]*><img[^>]*><a[^>]*>" + node + "</a>").Groups[1].Value;
            // Posting that value under the tree's checkbox name ticks only that node before Save
            // stores the filter.
            c.Post(new Dictionary<string, string> { { "treeADUsers$chk", box } }, "imgSaveSel");
            Assert.Contains("Saved.", c.Html);
            // Fetches the list page again so the import post goes out from the list, not the
            // filter page.
            c.Get(list);
            // Returns the page after the import; callers look in it for the count of imported
            // accounts.
            return c.Post(new Dictionary<string, string> { { "textIDH", id } }, "dialogImpConfirm$btnImp");
        }

        // The enabled accounts before an import; afterwards they are enabled again, the imported ones and the directory removed.
        internal static List<string> Enabled(string table, string userCol)
        {
            var names = new List<string>();
            using (var conn = new SqlConnection(DataCommon.ConnectionString))
            {
                conn.Open();
                // Table and column names are spliced in because they cannot be parameters; a NULL
                // sys_disabled counts as enabled, the same as 0.
                using (var r = new SqlCommand("SELECT " + userCol + " FROM [" + table + "] WHERE sys_disabled IS NULL OR sys_disabled=0", conn).ExecuteReader())
                    while (r.Read()) names.Add(r.GetString(0));
            }
            return names;
        }

        internal static void Restore(string table, string userCol, List<string> enabled, string directory, params string[] imported)
        {
            // Deletes the imported accounts first, then re-enables the recorded ones; a name found
            // in both lists is gone, so its update matches no row.
            foreach (string u in imported)
                Sql("DELETE FROM [" + table + "] WHERE " + userCol + "=@n", u);
            foreach (string u in enabled)
                Sql("UPDATE [" + table + "] SET sys_disabled=0 WHERE " + userCol + "=@n", u);
            // The directory's id is looked up by name before any of its rows are deleted, because
            // the child rows are found by that id.
            string id = Convert.ToString(Sql("SELECT sys_ldap_id FROM directory WHERE sys_ldap_name=@n", directory));
            // Each entry pairs a table with its key column, so one DELETE removes the include
            // rows, then the mappings, then the directory, children before parent.
            foreach (string t in new[] { "directoryincl WHERE sys_ldapserver_id", "directorymapping WHERE sys_ldap_id", "directory WHERE sys_ldap_id" })
                Sql("DELETE FROM " + t + "=@n", id);
        }

        [Fact]
        public void AnalystsOfADirectoryGroupAreImportedFromTheirPages()
        {
            List<string> enabled = Enabled("user", "sys_username");
            string name = Database.Unique("Staff directory");
            try
            {
                // The Service Desk node is expected to hold two analysts; the text must match the
                // page's message character for character.
                Assert.Contains("2 Analyst imported sucessfully", Import("UtlImpUserADList.aspx", "user", name, "Service Desk"));
                // Forename, surname and email are joined in one query, so one assert checks all
                // three fields taken from the directory entry.
                Assert.Equal("John Smith jsmith@helpdesk.local", Sql("SELECT sys_forename + ' ' + sys_surname + ' ' + sys_email FROM [user] WHERE sys_username='jsmith'"));
                Assert.Equal("Mary", Sql("SELECT sys_forename FROM [user] WHERE sys_username='mbrown'"));
            }
            finally { Restore("user", "sys_username", enabled, name, "jsmith", "mbrown"); }
        }

        [Fact]
        public void AnImportWithNoUnitTickedDisablesNobody()
        {
            List<string> enabled = Enabled("user", "sys_username");
            string name = Database.Unique("Unfiltered directory"), tech = Database.Unique("tech").Replace(" ", "");
            // Adds a local analyst who is not in the directory; an import that disabled accounts
            // it did not find would switch this one off.
            Sql("INSERT INTO [user] (sys_username, sys_userpwd, sys_disabled) VALUES (@n, 'x', 0)", tech);
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("UtlImpUserADList.aspx");
                c.Post(new Dictionary<string, string> { { "textOP", "Add" }, { "dialogInfo$textName", name }, { "dialogInfo$textLDAPServer", Server } }, "dialogInfo$btnUpdate");
                string id = Sql("SELECT sys_ldap_id FROM directory WHERE sys_ldap_name=@n", name).ToString();
                // Imports straight from the list without saving a filter, so the directory has no
                // unit ticked.
                c.Get("UtlImpUserADList.aspx");
                c.Post(new Dictionary<string, string> { { "textIDH", id } }, "dialogImpConfirm$btnImp");
                List<string> after = Enabled("user", "sys_username");
                Assert.Contains(tech, after);
                // Every account that was enabled before must still be enabled, not just the one
                // added here.
                foreach (string u in enabled) Assert.Contains(u, after);
            }
            finally { Restore("user", "sys_username", enabled, name, tech); }
        }

        [Fact]
        public void EndUsersOfADirectoryUnitAreImportedFromTheirPages()
        {
            List<string> enabled = Enabled("euser", "sys_eusername");
            string name = Database.Unique("Customer directory");
            try
            {
                // The Customers unit is expected to yield two end users.
                Assert.Contains("2 End User imported sucessfully", Import("UtlImpEUserADList.aspx", "euser", name, "Customers"));
                Assert.Equal("Anna Lee alee@helpdesk.local", Sql("SELECT sys_forename + ' ' + sys_surname + ' ' + sys_email FROM [euser] WHERE sys_eusername='alee'"));
                Assert.Equal("Kim", Sql("SELECT sys_forename FROM [euser] WHERE sys_eusername='kwong'"));
            }
            finally { Restore("euser", "sys_eusername", enabled, name, "alee", "kwong"); }
        }

        [Fact]
        public void AnEndUserImportLeavesEndUsersAddedByHandEnabled()
        {
            List<string> enabled = Enabled("euser", "sys_eusername");
            string name = Database.Unique("Branch directory"), manual = Database.Unique("walkin").Replace(" ", "");
            // sys_manualcreate '1' marks the end user as added by hand; the test expects the
            // import to leave such rows enabled.
            Sql("INSERT INTO [euser] (sys_eusername, sys_manualcreate, sys_disabled) VALUES (@n, '1', 0)", manual);
            try
            {
                Import("UtlImpEUserADList.aspx", "euser", name, "Customers");
                Assert.Contains(manual, Enabled("euser", "sys_eusername"));
            }
            finally { Restore("euser", "sys_eusername", enabled, name, "alee", "kwong", manual); }
        }

        [Fact]
        public void TheServicesDirectoryStepImportsTheAnalystsOfAUnit()
        {
            List<string> enabled = Enabled("user", "sys_username");
            string name = Database.Unique("Service directory");
            try
            {
                // Inserts the directory row directly instead of going through the pages; the
                // service step reads its settings from this row.
                string id = Sql("INSERT INTO directory (sys_ldap_name, sys_foruser, sys_ldap_type, sys_ldap_server, sys_ldap_user, sys_ldap_pass, sys_filter_emptyemail, sys_auto_imp, sys_def_pass) VALUES (@n, 'user', 'Active Directory', '" + Server + "', '', '', 'true', '0', 'welcome'); SELECT SCOPE_IDENTITY()", name).ToString();
                // The include row names the Staff unit under the test server as what the step
                // imports.
                Sql("INSERT INTO directoryincl VALUES (@n, 'LDAP://127.0.0.1/ou=Staff,dc=helpdesk,dc=local')", id);
                // Maps sys_forename to the givenname attribute, which is the column the asserts
                // read back.
                Sql("INSERT INTO directorymapping VALUES (@n, 'sys_forename', 'givenname')", id);
                // Runs only the service's directory step, for this directory id, inside the
                // separate domain.
                Service().Call("ImportLdapUsers", id);
                Assert.Equal("John", Sql("SELECT sys_forename FROM [user] WHERE sys_username='jsmith'"));
                Assert.Equal("Mary", Sql("SELECT sys_forename FROM [user] WHERE sys_username='mbrown'"));
            }
            finally { Restore("user", "sys_username", enabled, name, "jsmith", "mbrown"); }
        }

        // A group whose members are an analyst, a contact without a user name and another analyst: the step's
        // disable pass goes on past the contact, so the analyst after it stays enabled.
        [Fact]
        public void TheServicesDirectoryStepKeepsTheGroupMembersAfterOneWithoutAUserName()
        {
            List<string> enabled = Enabled("user", "sys_username");
            string name = Database.Unique("Shift directory");
            const string contact = "cn=Printer Vendor,dc=helpdesk,dc=local", group = "cn=Night Shift,dc=helpdesk,dc=local";
            // ldapadd -c keeps going after an error, so entries left by an earlier run do not
            // block the rest; the group lists the contact between the two staff members.
            Ldap("ldapadd -c", "dn: " + contact + "\nobjectClass: inetOrgPerson\ncn: Printer Vendor\nsn: Vendor\n\ndn: " + group + "\nobjectClass: group\ncn: Night Shift\n"
                + "member: cn=John Smith,ou=Staff,dc=helpdesk,dc=local\nmember: " + contact + "\nmember: cn=Mary Brown,ou=Staff,dc=helpdesk,dc=local\n");
            // Both analysts exist and are enabled before the step, so the asserts show whether the
            // disable pass reached mbrown, who comes after the contact.
            foreach (string u in new[] { "jsmith", "mbrown" })
                Sql("INSERT INTO [user] (sys_username, sys_userpwd, sys_disabled) VALUES (@n, 'x', 0)", u);
            try
            {
                string id = Sql("INSERT INTO directory (sys_ldap_name, sys_foruser, sys_ldap_type, sys_ldap_server, sys_ldap_user, sys_ldap_pass, sys_filter_emptyemail, sys_auto_imp, sys_def_pass) VALUES (@n, 'user', 'Active Directory', '" + Server + "', '', '', 'false', '0', 'welcome'); SELECT SCOPE_IDENTITY()", name).ToString();
                // The include row names the group itself rather than a unit.
                Sql("INSERT INTO directoryincl VALUES (@n, 'LDAP://127.0.0.1/" + group + "')", id);
                Service().Call("ImportLdapUsers", id);
                List<string> after = Enabled("user", "sys_username");
                Assert.Contains("jsmith", after);
                Assert.Contains("mbrown", after);
            }
            finally
            {
                Restore("user", "sys_username", enabled, name, "jsmith", "mbrown");
                // The DNs go on the command line, so ldapdelete gets empty input; the group is
                // deleted before the contact it lists.
                Ldap("ldapdelete \"" + group + "\" \"" + contact + "\"", "");
            }
        }

        // Writes to the directory server as its administrator (stubs/ldap-setup.sh).
        static void Ldap(string command, string ldif)
        {
            // Splits off only the program name; the rest, quoted DNs included, stays one argument
            // string.
            string[] words = command.Split(new[] { ' ' }, 2);
            // Binds as the admin with simple authentication (-x) to the local server; stdin is
            // redirected so the LDIF can be fed in.
            var psi = new System.Diagnostics.ProcessStartInfo(words[0], "-x -H ldap://127.0.0.1:389/ -D cn=admin,dc=helpdesk,dc=local -w admin " + words[1]) { UseShellExecute = false, RedirectStandardInput = true };
            using (var p = System.Diagnostics.Process.Start(psi))
            {
                p.StandardInput.Write(ldif);
                // Closing stdin ends the input, which the tool waits for before it finishes.
                p.StandardInput.Close();
                // Waits at most 30 seconds and then carries on whatever the exit code.
                p.WaitForExit(30000);
            }
        }

        // The service's classes in a domain of their own whose settings point its data folder (its Export folder takes
        // the step's log) at web/Data from the tests' folder.
        internal static MailTests.Service Service()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory, config = Path.Combine(dir, "cylelia-directory.config");
            // Copies the service's config with one more parent step in the data path, so the path
            // resolves to web/Data from the tests' folder.
            File.WriteAllText(config, File.ReadAllText(Path.Combine(dir, "CyleLia.exe.config")).Replace("/../../../../web/Data", "/../../../../../web/Data"));
            // The new AppDomain takes that file as its configuration, leaving the test domain's
            // own settings untouched.
            var d = AppDomain.CreateDomain("CyleLiaDirectory", null, new AppDomainSetup { ApplicationBase = dir, ConfigurationFile = config });
            // CreateInstanceAndUnwrap builds the service object inside the new domain and hands
            // back a reference to it here.
            var s = (MailTests.Service)d.CreateInstanceAndUnwrap(typeof(MailTests.Service).Assembly.FullName, typeof(MailTests.Service).FullName);
            // Statics are per domain and Database's setup has not run in the new one, so the
            // connection string is passed in explicitly.
            s.Start(DataCommon.ConnectionString);
            return s;
        }
    }
}
