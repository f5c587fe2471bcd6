// The form designer's jobs that PagesOfParts009To013Tests leaves out, through the running site (./run.sh test starts it at
// http://127.0.0.1:8080/): the preview, combo fields, the inline comments box and a user's own result set,
// each opened from the designer's link, saved and read back from the page (the request page for a combo
// field's choices) or the database.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    /// <summary>
    /// Each test that edits saved form XML keeps the original text and writes it back in finally.
    /// </summary>
    public class FormDesignerTests
    {
        static FormDesignerTests() { Database.Use(); }

        /// <summary>
        /// ClassForm and SetClassForm read and write the user form XML of request class
        /// '(Default)'. They are the pair used for the save and restore around changes.
        /// </summary>
        private static string ClassForm()
        {
            return (string)Db("SELECT sys_requestclass_xmluserform FROM requestclass WHERE sys_requestclass_id='(Default)'");
        }

        private static void SetClassForm(string xml)
        {
            Db("UPDATE requestclass SET sys_requestclass_xmluserform=@x WHERE sys_requestclass_id='(Default)'", new SqlParameter("@x", xml));
        }

        /// <summary>The value of the drop-down's option that shows the given text.</summary>
        private static string Option(string html, string select, string text)
        {
            // The select with the given id is isolated first, up to its first </select>;
            // Singleline lets this cross lines. Inside it, the option whose trimmed text equals
            // the given text is found, with that text regex-escaped, and the option's value is
            // returned. For example, Option(html, "ddFontSize", "14") returns the value of the
            // option that shows 14. If no option matches, the assertion fails.
            Match m = Regex.Match(Regex.Match(html, "<select id=\"" + select + "\".*?</select>", RegexOptions.Singleline).Value,
                "<option value=\"([^\"]*)\"[^>]*>\\s*" + Regex.Escape(text) + "\\s*</option>");
            Assert.True(m.Success, "no option " + text + " in " + select);
            return m.Groups[1].Value;
        }

        [Fact]
        public void PreviewDrawsTheFormsFieldsWhereTheyStand()
        {
            string xml = (string)Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='problem'");
            // The left and top of sys_field1 are read in the order the profile writes them, left
            // before top.
            Match field = Regex.Match(xml, "<sys_field1 [^>]*left=\"(\\d+)\" top=\"(\\d+)\"");
            SiteClient c = SiteClient.Analyst();
            c.Get("FormDesigner.aspx?form=problem&reqclass=&brand=");
            c.Get(SiteClient.Link(c.Html, "FormEditPrv.aspx"));
            Assert.Matches("<span id=\"prv_label2\" style=\"[^\"]*\">Summary</span>", c.Html);
            // The preview's span must state top before left, both taken from the profile, and wrap
            // a text input titled sys_problem_summary.
            Assert.Matches("<span id=\"prv_sys_field1\" style=\"position:absolute;top:" + field.Groups[2].Value + "px;left:" + field.Groups[1].Value + "px;[^>]*>[^<]*<input type=\"text\" [^>]*title=\"sys_problem_summary\"", c.Html);
            Assert.Matches("<span id=\"prv_sys_button1\" [^>]*><img src=\"Application_Images/24x24/Save_icon_24ds.png\"", c.Html);
            // The preview links back to the designer with its parameters, their ampersands encoded
            // as &amp;.
            Assert.Contains("FormDesigner.aspx?form=problem&amp;reqclass=&amp;brand=", c.Html);
        }

        [Fact]
        public void EndUserFormGetsItsDocumentButtonBesideCancel()
        {
            string xml = (string)Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='enduser'");
            // The shipped layout has no Document button; the designer adds it on opening, 145 px right of Cancel.
            Db("UPDATE formprofile SET sys_formprofile_xml=@x WHERE sys_formprofile_id='enduser'", new SqlParameter("@x", Regex.Replace(xml, "<sys_button3 [^>]*>[^<]*</sys_button3>", "")));
            try
            {
                // The pattern expects Cancel's top attribute before left. With Cancel at top 400
                // and left 300, the expected Document button sits at top 400 and left 445.
                Match cancel = Regex.Match(xml, "<sys_button2 top=\"(\\d+)\" left=\"(\\d+)\"");
                SiteClient c = SiteClient.Analyst();
                // Opening the designer is the only step, so writing the button into the database
                // happens on opening alone.
                c.Get("FormDesigner.aspx?form=enduser");
                Assert.Contains("<sys_button3 top=\"" + cancel.Groups[1].Value + "\" left=\"" + (int.Parse(cancel.Groups[2].Value) + 145) + "\"",
                    (string)Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='enduser'"));
            }
            finally
            {
                // The shipped layout is put back even when the assertion fails.
                Db("UPDATE formprofile SET sys_formprofile_xml=@x WHERE sys_formprofile_id='enduser'", new SqlParameter("@x", xml));
            }
        }

        [Fact]
        public void ComboFieldIsAddedFromTheDesignerWithItsChoices()
        {
            // The list name gets six hex characters from a Guid. The parent row is inserted first,
            // then two child items that name it as listitemparent.
            string list = "Services " + Guid.NewGuid().ToString("N").Substring(0, 6);
            Db("INSERT INTO listitem (listitem) VALUES (@l); INSERT INTO listitem (listitem, listitemparent) VALUES ('Email', @l); INSERT INTO listitem (listitem, listitemparent) VALUES ('Printing', @l)", new SqlParameter("@l", list));
            string form = ClassForm();
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("FormDesigner.aspx?form=userrequest&reqclass=(Default)");
                c.Get(SiteClient.Link(c.Html, "FormEditComboField.aspx"));
                // A new combo editor starts with the empty option selected.
                Assert.Matches("<select id=\"ddCombo\"[^>]*>\\s*<option value=\"\" selected=\"selected\">\\s*</option>", c.Html);
                // Options are chosen by their shown text, since their values are not known in
                // advance.
                c.Post(new Dictionary<string, string> { { "ddFieldName", Option(c.Html, "ddFieldName", "usr_service") }, { "ddCombo", Option(c.Html, "ddCombo", list) }, { "textCaption", "Service" }, { "textLeft", "600" }, { "textTop", "200" } }, "imgSave");
                Assert.EndsWith("FormDesigner.aspx", c.Final.AbsolutePath);
                // The saved element is named fieldcombo followed by digits, carries the caption
                // and the list as values, and is bound to usr_service. Group 1 is the element
                // name, which is used to reach its edit link.
                Match combo = Regex.Match(ClassForm(), "<(fieldcombo\\d+) [^>]*caption=\"Service\"[^>]*values=\"" + Regex.Escape(list) + "\"[^>]*>usr_service<");
                Assert.True(combo.Success);

                c.Get(SiteClient.Link(c.Html, "element=" + combo.Groups[1].Value));
                Assert.EndsWith("FormEditComboField.aspx", c.Final.AbsolutePath);
                // On reopening, the editor must have the same list selected.
                Assert.Matches("<option value=\"[^\"]*\" selected=\"selected\">\\s*" + Regex.Escape(list) + "\\s*</option>", c.Html);
                c.Get("FormEditPrv.aspx?form=userrequest&reqclass=(Default)&brand=");
                // The preview draws a select with a width of 165px, an empty first option, then
                // Email and Printing.
                Assert.Contains("title=\"usr_service\" style=\"width:165px;\"><option></option><option>Email</option><option>Printing</option></select>", c.Html);
                c.Get("ReqInfo.aspx?reqclass=(Default)");
                // On the new-request page, the select's id is dd followed by the element name, and
                // its options carry their text as values.
                Assert.Matches("<select id=\"dd" + combo.Groups[1].Value + "\"[^>]*>\\s*<option[^>]*>\\s*</option><option value=\"Email\">\\s*Email\\s*</option><option value=\"Printing\">\\s*Printing\\s*</option>", c.Html);

                c.Get("FormDesigner.aspx?form=userrequest&reqclass=(Default)");
                c.Get(SiteClient.Link(c.Html, "element=" + combo.Groups[1].Value));
                // Posting with no fields but imgDel deletes the element from the saved form.
                c.Post(null, "imgDel");
                Assert.DoesNotContain("<" + combo.Groups[1].Value + " ", ClassForm());
            }
            finally
            {
                SetClassForm(form);
            }
        }

        [Fact]
        public void ComboFieldNeedsACaptionAndAFreeDataField()
        {
            string form = ClassForm();
            SiteClient c = SiteClient.Analyst();
            c.Get("FormEditComboField.aspx?form=userrequest&reqclass=(Default)&brand=");
            // An empty caption must be refused: the message shows, the editor stays open (its
            // Enable header is still there), and the saved form is unchanged.
            c.Post(new Dictionary<string, string> { { "textCaption", "" } }, "imgSave");
            Assert.Contains("You must provide value for Caption field", c.Html);
            Assert.Contains(">Enable</th>", c.Html);
            Assert.Equal(form, ClassForm());

            // Every column of the form's table is on it (the problem table has no user-defined ones).
            c.Get("FormEditComboField.aspx?form=problem&reqclass=&brand=");
            // With a caption given, saving on the problem form still fails, because no data field
            // is free to bind.
            c.Post(new Dictionary<string, string> { { "textCaption", "Service" } }, "imgSave");
            Assert.Contains("Unable to save. Please add a user-defined field in Data Design section.", c.Html);
        }

        [Fact]
        public void InlineCommentsBoxIsPlacedAndSized()
        {
            string form = (string)Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='action'");
            // An inline comments element of a known size is appended just before </action>, so the
            // editor has an existing element to open.
            Db("UPDATE formprofile SET sys_formprofile_xml=@x WHERE sys_formprofile_id='action'", new SqlParameter("@x",
                form.Replace("</action>", "<sys_button_inlinecomments top=\"10\" left=\"10\" font-family=\"Verdana\" font-size=\"12\" width=\"400\" height=\"100\" size=\"5\" tabindex=\"\">Comments</sys_button_inlinecomments></action>")));
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("FormDesigner.aspx?form=action");
                c.Get(SiteClient.Link(c.Html, "element=sys_button_inlinecomments"));
                // Fields reads the form's current inputs, and the width must load as 400.
                Assert.Equal("400", c.Fields()["textWidth"]);
                // The font size is chosen by its shown text, 14.
                c.Post(new Dictionary<string, string> { { "textLeft", "333" }, { "textTop", "444" }, { "textWidth", "500" }, { "ddFontSize", Option(c.Html, "ddFontSize", "14") } }, "imgSave");
                Assert.EndsWith("FormDesigner.aspx", c.Final.AbsolutePath);
                // The saved attributes are written top first, and the height of 100, which was not
                // posted, is kept.
                Assert.Contains("<sys_button_inlinecomments top=\"444\" left=\"333\" font-family=\"Verdana\" font-size=\"14\" width=\"500\" height=\"100\"",
                    (string)Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='action'"));
            }
            finally
            {
                // The original action form is put back even when an assertion fails.
                Db("UPDATE formprofile SET sys_formprofile_xml=@x WHERE sys_formprofile_id='action'", new SqlParameter("@x", form));
            }
        }

        [Fact]
        public void AnalystsOwnResultSetSizeIsSavedFromTheResultSetDesigner()
        {
            // Next(21, 60) gives 21 to 59, which makes it likely that the value differs from the
            // one saved by an earlier run.
            string rows = new Random().Next(21, 60).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("FormDesignerResultSet.aspx?resultset=request");
            c.Get(SiteClient.Link(c.Html, "FormDesignerRSSave.aspx?toelementtype=resultset"));
            Assert.EndsWith("FormEditRS.aspx", c.Final.AbsolutePath);
            c.Post(new Dictionary<string, string> { { "textPageSize", rows } }, "imgSave");
            Assert.EndsWith("FormDesignerResultSet.aspx", c.Final.AbsolutePath);
            // The size is stored as maxrows on the resultset element of admin's own request
            // layout.
            Assert.Matches("<resultset [^>]*maxrows=\"" + rows + "\"", (string)Db("SELECT sys_request_resultset_xml FROM [user] WHERE sys_username='admin'"));
        }
    }
}
