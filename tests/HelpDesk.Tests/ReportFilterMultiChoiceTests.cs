// Report filters and multi-choice drop-downs through their pages: on the report properties page a
// change of table leaves only that table's fields in the filter list, and a filter value or label holding &, the
// stored filter's separator, is refused; on Email Settings & Bodies two statuses chosen together are both stored.
using System.Net.Http;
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

        [Fact]
        public void TwoStatusesChosenTogetherAreBothStored()
        {
            Db("UPDATE [status] SET sys_status_value=NULL");
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("LibEmailBodyRPC.aspx");
                string list = Regex.Match(c.Html, "<select [^>]*name=\"([^\"]*ddReqestChg)\"[^>]*multiple").Groups[1].Value;
                var fields = c.Fields();
                fields["__EVENTTARGET"] = list;
                fields.Remove(list);
                // Sent as multipart: a form of two values under one name.
                var form = new MultipartFormDataContent();
                foreach (var kv in fields) form.Add(new StringContent(kv.Value), kv.Key);
                form.Add(new StringContent("Open"), list);
                form.Add(new StringContent("On Hold"), list);
                c.Http.PostAsync(c.Final, form).Result.EnsureSuccessStatusCode();
                Assert.Equal("True", Db("SELECT sys_status_value FROM [status] WHERE sys_status='Open'"));
                Assert.Equal("True", Db("SELECT sys_status_value FROM [status] WHERE sys_status='On Hold'"));
            }
            finally
            {
                Db("UPDATE [status] SET sys_status_value=NULL");
                Db("UPDATE [setting] SET sys_setting_value='false' WHERE sys_setting_name='appemailchangestatusenduserflag'");
            }
        }
    }
}
