// Business rules, through the running site: a criterion of a rule is deleted as a user does it,
// from its row's Delete and the confirm dialog's Delete; the rule and its other rows stay.
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class BusinessRuleDeleteTests
    {
        /// <summary>
        /// The static constructor calls Use once, before the first test of the class runs.
        /// </summary>
        static BusinessRuleDeleteTests() { Use(); }

        private static int Count(string sql, string id)
        {
            return System.Convert.ToInt32(Db(sql, new SqlParameter("@id", int.Parse(id))));
        }

        [Fact]
        public void CriterionIsDeletedFromItsRowAndTheRuleKeepsItsOtherRows()
        {
            string name = Unique("Rule61");
            // The rule is created disabled. The MAX id read right after the insert is taken as
            // this rule's id.
            string rule = Db("INSERT INTO businessrule (sys_businessrule_name, sys_enabled, sys_businessrule_priority, sys_businessrule_logic, sys_businessrule_type) VALUES (@n, 'false', '1', 'OR', 'r'); SELECT MAX(sys_businessrule_id) FROM businessrule",
                new SqlParameter("@n", name)).ToString();
            // Both criteria use this insert and differ only in their value, "one" or "two", so
            // each row can be told apart in the page.
            const string sel = "INSERT INTO businessrulesel (sys_businessrule_id, sys_brsel_text, sys_brsel_field, sys_brsel_op, sys_brsel_value) VALUES (@r, 'sys_problemsummary', 'sys_problemsummary', 'contains', @v); SELECT MAX(sys_brsel_id) FROM businessrulesel";
            string gone = Db(sel, new SqlParameter("@r", int.Parse(rule)), new SqlParameter("@v", name + " one")).ToString();
            string kept = Db(sel, new SqlParameter("@r", int.Parse(rule)), new SqlParameter("@v", name + " two")).ToString();
            // An action of the same rule, used to check that deleting a criterion leaves the
            // rule's actions in place.
            string action = Db("INSERT INTO businessruleaction (sys_businessrule_id, sys_braction_text, sys_braction_field, sys_braction_value, sys_braction_value_text) VALUES (@r, 'sys_problemsummary', 'sys_problemsummary', @v, @v); SELECT MAX(sys_braction_id) FROM businessruleaction",
                new SqlParameter("@r", int.Parse(rule)), new SqlParameter("@v", name + " three")).ToString();

            SiteClient c = SiteClient.Analyst();
            c.Get("SysBRInfo.aspx?sys_businessrule_id=" + rule + "&sys_businessrule_type=r");
            // The criterion's row: its Delete puts the id and 'sel' into the two boxes and opens the confirm dialog.
            Match del = Regex.Match(c.Html, "onclick=\"document.getElementById\\('(\\w+)'\\).value='(\\d+)';document.getElementById\\('(\\w+)'\\).value='(\\w+)';document.getElementById\\('dialogDelConfirm'\\).style.display='';\">Delete</a>(?:(?!</tr>).)*>" + Regex.Escape(name + " one") + "<",
                RegexOptions.Singleline);
            Assert.True(del.Success, "no Delete in the criterion's row");
            // Group 2 is the id that the onclick puts into the first box, and it must be the
            // criterion that the test means to delete.
            Assert.Equal(gone, del.Groups[2].Value);
            // The onclick names its boxes by element id. Name finds each box's form name, so the
            // post carries the same values the click would set, and it is sent with the confirm
            // dialog's Delete.
            c.Post(SiteClient.Values(AdministrationTests.Name(c.Html, "name=\"([^\"]*)\"[^>]*id=\"" + del.Groups[1].Value + "\""), del.Groups[2].Value,
                AdministrationTests.Name(c.Html, "name=\"([^\"]*)\"[^>]*id=\"" + del.Groups[3].Value + "\""), del.Groups[4].Value), "dialogDelConfirm$btnDel");

            // The deleted criterion's value is gone from the page, while its sibling's value is
            // still shown.
            Assert.DoesNotContain(name + " one", c.Html);
            Assert.Contains(name + " two", c.Html);
            Assert.Equal(0, Count("SELECT COUNT(*) FROM businessrulesel WHERE sys_brsel_id=@id", gone));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM businessrulesel WHERE sys_brsel_id=@id", kept));
            // The action row and the rule row must both survive the criterion's delete.
            Assert.Equal(1, Count("SELECT COUNT(*) FROM businessruleaction WHERE sys_braction_id=@id", action));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM businessrule WHERE sys_businessrule_id=@id", rule));
        }
    }
}
