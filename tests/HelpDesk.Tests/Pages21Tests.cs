// The pages the first commit links to and lacks (issue 21), through the running site.
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;

namespace HelpDesk.Tests
{
    public class Pages21Tests
    {
        [Fact]
        public void AdministratorAddsAndRemovesACustomFieldAndRefusesAnExistingName()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("DataDesign.aspx?table=site");
            Assert.Contains("sys_siteid", c.Html);
            c.Post(new Dictionary<string, string> { { "tbxName", "floor" }, { "ddType", "Integer" } }, "btnAdd");
            Assert.Contains("Added usr_floor.", c.Html);
            Database.Use();
            Database.Scalar(DataCommon.ConnectionString, "SELECT usr_floor FROM site");
            c.Post(new Dictionary<string, string> { { "tbxName", "floor" } }, "btnAdd");
            Assert.Contains("The field usr_floor already exists.", c.Html);
            c.Post(new Dictionary<string, string> { { "tbxName", "9lives" } }, "btnAdd");
            Assert.Contains("starts with a letter", c.Html);
            c.Post(new Dictionary<string, string> { { "ddCustom", "usr_floor" } }, "btnDel");
            Assert.Contains("Removed usr_floor.", c.Html);
            Assert.Throws<SqlException>(() => Database.Scalar(DataCommon.ConnectionString, "SELECT usr_floor FROM site"));
        }

        [Fact]
        public void AdministratorListsEndUsersByCompany()
        {
            Database.Use();
            Database.Scalar(DataCommon.ConnectionString, "INSERT INTO euser (sys_eusername, sys_forename, sys_company_id) VALUES ('colleague', 'Cora', '77')");
            SiteClient c = SiteClient.Analyst();
            c.Get("UGEUser.aspx");
            Assert.Contains("EUserInfoUser.aspx?sys_eusername=enduser\"", c.Html);
            Assert.Contains("EUserInfoUser.aspx?sys_eusername=colleague\"", c.Html);
            c.Get("UGEUser.aspx?com=77&dept=0");
            Assert.Contains("Cora", c.Html);
            Assert.DoesNotContain("sys_eusername=enduser\"", c.Html);
        }
    }
}
