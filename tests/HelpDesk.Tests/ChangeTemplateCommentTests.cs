// The change templates and the inline comments through the running site (./run.sh test starts it at
// http://127.0.0.1:8080/): a change request type's templates applied from the analyst's change page,
// and the inline comment list shown in a saved record's page when the form has comments inline.
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class ChangeTemplateCommentTests
    {
        static ChangeTemplateCommentTests() { Database.Use(); }

        /// <summary>
        /// A change saved on the analyst's page with a request type whose templates hold an approver and a
        /// task: the approval is applied at once (the default setting asks no confirmation), the task
        /// template is offered in its dialog, and its Yes makes the task and goes on to the list.
        /// </summary>
        [Fact]
        public void AnalystChangeAppliesItsRequestTypesTemplates()
        {
            string type = Unique("Server move"), task = Unique("Unplug the rack");
            Db("INSERT INTO changerequesttype (sys_change_requesttype_id) VALUES (@t)", new SqlParameter("@t", type));
            Db("INSERT INTO requesttypeactions (sys_change_requesttype_id, sys_username, actiondesc) VALUES (@t, 'admin', @d)", new SqlParameter("@t", type), new SqlParameter("@d", task));
            Db("INSERT INTO changeapprovaltemplate (sys_change_requesttype_id, sys_username, sys_approval_state) VALUES (@t, 'admin', 0)", new SqlParameter("@t", type));
            string id = Db("INSERT INTO change (sys_change_summary, sys_change_status, sys_changedate, sys_assignedto) VALUES (@t, 1, GETDATE(), 'admin'); SELECT SCOPE_IDENTITY()", new SqlParameter("@t", type)).ToString();
            // Admin's own layout of the change form, with the request type field.
            string form = Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='change'").ToString().Replace("</change>",
                "<sys_field9 top=\"440\" left=\"220\" font-family=\"Verdana\" font-size=\"12\" color=\"#000000\" userreq=\"false\" width=\"250\" caption=\"\" tabindex=\"\" height=\"\">sys_change_requesttype</sys_field9></change>");
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('admin', 'change', '', @x)", new SqlParameter("@x", form));
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ChangeInfo.aspx?sys_change_id=" + id);
                c.Post(new Dictionary<string, string> { { "sys_change_requesttypeH", type } }, "imgbtnsys_button1");
                Assert.Contains("The selected Request Type will replace all current Tasks with the predefined Task Template. Please confirm.", c.Html);
                Assert.Equal("admin", Db("SELECT sys_username FROM changeapproval WHERE sys_change_id=@id", new SqlParameter("@id", int.Parse(id))));
                c.Post(null, "dialogTaskTemplate$btnApplyTaskTemplate");
                Assert.EndsWith("UserChange.aspx", c.Final.AbsolutePath);
                Assert.Equal(task, Db("SELECT actiondesc FROM action WHERE sys_change_id=@id", new SqlParameter("@id", int.Parse(id))));
            }
            finally
            {
                Db("DELETE FROM userform WHERE username='admin' AND formtype='change'");
            }
        }

        /// <summary>
        /// With comments inline in the change form, a saved change shows its inline comment list in its
        /// page where the comments button stood, and the list holds the change's comments.
        /// </summary>
        [Fact]
        public void SavedChangeShowsItsCommentsInline()
        {
            string subject = Unique("Racks labelled");
            string id = Db("INSERT INTO change (sys_change_summary, sys_change_status, sys_changedate) VALUES (@s, 1, GETDATE()); SELECT SCOPE_IDENTITY()", new SqlParameter("@s", subject)).ToString();
            Db("INSERT INTO comments (sys_change_id, sys_commentdate, sys_commentsubject, sys_comment, sys_comment_user, sys_visible_euser) VALUES (@id, GETDATE(), @s, @s, 'admin', 1)",
                new SqlParameter("@id", int.Parse(id)), new SqlParameter("@s", subject));
            System.Xml.XmlDocument form = new System.Xml.XmlDocument();
            form.LoadXml(Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='change'").ToString());
            form.DocumentElement.SetAttribute("commentsinline", "true");
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('admin', 'change', '', @x)", new SqlParameter("@x", form.OuterXml));
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ChangeInfo.aspx?sys_change_id=" + id);
                c.Get(SiteClient.Link(c.Html, "ChangeComment.aspx"));
                Assert.EndsWith("ChangeComment.aspx?inline=true&sys_change_id=" + id, c.Final.PathAndQuery);
                Assert.Contains(subject, c.Html);
            }
            finally
            {
                Db("DELETE FROM userform WHERE username='admin' AND formtype='change'");
            }
        }
    }
}
