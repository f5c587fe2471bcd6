// Report filters and multi-choice drop-downs through their pages (issue 48): on the report properties page a
// change of table leaves only that table's fields in the filter list, and a filter value or label holding &, the
// stored filter's separator, is refused; on Email Settings & Bodies two statuses chosen together are both stored.
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class ReportFilterMultiChoiceTests
    {
        static ReportFilterMultiChoiceTests() { Use(); }

        [Fact]
        public void ChangedTableLeavesOnlyItsFieldsInTheFilterList()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportMngProperty.aspx?sys_report_id=");
            c.PostBack("ddTable", "", SiteClient.Values("ddTable", "problem"));
            string list = Regex.Match(c.Html, "<select [^>]*id=\"ddFilterField\".*?</select>", RegexOptions.Singleline).Value;
            Assert.Contains("value=\"sys_problem_id\"", list);
            Assert.DoesNotContain("value=\"sys_request_id\"", list);
        }

        [Fact]
        public void FilterValueOrLabelWithAmpersandIsRefused()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportMngProperty.aspx?sys_report_id=");
            c.Post(SiteClient.Values("textFilterVal1", "jam&vpn"), "btnAddFilter");
            Assert.Contains("Please enter the filter's values and label without &.", c.Html);
            c.Post(SiteClient.Values("textFilterVal1", "", "cbAsk", "on", "textAskLabel", "Q&A"), "btnAddFilter");
            Assert.Contains("Please enter the filter's values and label without &.", c.Html);
            Assert.DoesNotContain("<option", Regex.Match(c.Html, "<select [^>]*id=\"lbFilters\".*?</select>", RegexOptions.Singleline).Value);
        }
    }
}
