// Page markup of the form designer's pages, through the running site as the administrator opens them:
// Form Design › Analyst Request › Field names each of its boxes right before it, keeps its helper boxes out of
// sight, and a field that is already on the form is refused with the message inside the dialog its code opens.
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class PageMarkupFormDesignTests
    {
        static PageMarkupFormDesignTests() { Use(); }

        private static string ClassForm()
        {
            return (string)Db("SELECT sys_requestclass_xmluserform FROM requestclass WHERE sys_requestclass_id='(Default)'");
        }

        [Fact]
        public void FieldEditorNamesItsBoxesAndShowsItsRefusalInItsDialog()
        {
            string form = ClassForm();
            // The request form offers sys_ownedby again although it is on the form; saving it is refused.
            Assert.Matches("<sys_field\\d+ [^>]*>sys_ownedby</sys_field\\d+>", form);
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("FormDesigner.aspx?form=userrequest&reqclass=(Default)");
                c.Get(SiteClient.Link(c.Html, "FormEditSysField.aspx"));
                Assert.EndsWith("FormEditSysField.aspx", c.Final.AbsolutePath);
                foreach (string box in new[] { "Field|select|ddFieldName", "Caption|input|textCaption", "Left|input|textLeft", "Top|input|textTop",
                    "Font|select|ddFont", "Font Size|select|ddFontSize", "Color|input|textFieldColor", "Tab Index|input|textTabInd",
                    "Required|input|chkRequired", "Required to Close|input|chkReqClose", "Read Only|input|chkReadOnly" })
                {
                    string[] b = box.Split('|');
                    Assert.Matches("(?:\\n\\s*|>)" + b[0] + "(?:</span>)?\\s*(?:<span[^>]*>)?<" + b[1] + " [^>]*(?:id|name)=\"" + b[2] + "\"", c.Html);
                }
                foreach (string helper in new[] { "textSrchFormH", "textFormH", "textReqClassH", "textEleH", "textQukInfoH", "textRessetH" })
                    Assert.Matches(new Regex("<div style=\"display:none\">(?:(?!</div>).)*name=\"" + helper + "\"", RegexOptions.Singleline), c.Html);
                string dialog = "<div id=\"dialogInfo\"([^>]*)>(?:(?!<div id=).)*<span id=\"dialogInfo_lbInfo\"[^>]*>([^<]*)</span>";
                Match closed = Regex.Match(c.Html, dialog, RegexOptions.Singleline);
                Assert.True(closed.Success, "the message label is not inside its dialog");
                Assert.Contains("display:none", closed.Groups[1].Value);

                c.Post(new Dictionary<string, string> { { "ddFieldName", "sys_ownedby" }, { "textCaption", Unique("Owner") } }, "imgSave");
                Assert.EndsWith("FormEditSysField.aspx", c.Final.AbsolutePath);
                Match open = Regex.Match(c.Html, dialog, RegexOptions.Singleline);
                Assert.True(open.Success, "the message label is not inside its dialog");
                Assert.DoesNotContain("display:none", open.Groups[1].Value);
                Assert.Equal("You must specify a system field, not already in use on this form, for the form field box to be bound to.", open.Groups[2].Value);
                Assert.Equal(form, ClassForm());
            }
            finally
            {
                Db("UPDATE requestclass SET sys_requestclass_xmluserform=@x WHERE sys_requestclass_id='(Default)'", new SqlParameter("@x", form));
            }
        }
    }
}
