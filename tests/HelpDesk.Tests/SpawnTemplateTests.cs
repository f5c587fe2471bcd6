// The analyst's request page (ReqInfo.aspx) after its first save: a spawned request keeps
// its parent when it is opened and saved again, also after a spawned form left unsaved, and
// a saved request's Templates button opens the template pop-up of the request's class (the button's
// script runs in node as in SelectPopupTests).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class SpawnTemplateTests
    {
        /// <summary>
        /// Database.Use runs once, before the first test in this class.
        /// </summary>
        static SpawnTemplateTests() { Database.Use(); }

        [Fact]
        public void ASpawnedRequestKeepsItsParentWhenSavedAgain()
        {
            string id = ReqInfoTests.NewRequest(Unique("office move")), notes = Unique("new desk");
            // SpawnAndCopy(true) is always undone in finally, so later tests see the shipped
            // setting.
            ReqInfoTests.SpawnAndCopy(true);
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ReqInfo.aspx?sys_request_id=" + id);
                // imgbtnsys_button8 spawns a child form, and the next post fills its notes and
                // type and saves it with imgbtnsys_button1.
                c.Post(null, "imgbtnsys_button8");
                c.Post(new Dictionary<string, string> { { "textsys_field16", notes }, { "sys_requesttype_idH", "General" } }, "imgbtnsys_button1");
                // The child is found by its run-specific notes text.
                object child = Db("SELECT sys_request_id FROM request WHERE CAST(sys_notes AS NVARCHAR(255))=@n", new SqlParameter("@n", notes));
                c.Get("ReqInfo.aspx?sys_request_id=" + child);
                // The child is opened and saved again without changes, and its parent id must
                // still be the first request's id.
                c.Post(null, "imgbtnsys_button1");
                // Both sides go through Convert.ToInt64, so the string id and the database value
                // compare as numbers.
                Assert.Equal(Convert.ToInt64(id), Convert.ToInt64(Db("SELECT sys_requestparent_id FROM request WHERE sys_request_id=@id", new SqlParameter("@id", child))));
            }
            finally
            {
                ReqInfoTests.SpawnAndCopy(false);
            }
        }

        [Fact]
        public void AnExistingChildKeepsItsParentAfterASpawnLeftUnsaved()
        {
            string id = ReqInfoTests.NewRequest(Unique("server room")), child = ReqInfoTests.NewRequest(Unique("rack rails"));
            // The child is linked to its parent directly in the database, without going through
            // the page.
            Db("UPDATE request SET sys_requestparent_id=@p, sys_requestlinktype=1, sys_requesttype_id='General' WHERE sys_request_id=@c", new SqlParameter("@p", int.Parse(id)), new SqlParameter("@c", int.Parse(child)));
            ReqInfoTests.SpawnAndCopy(true);
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ReqInfo.aspx?sys_request_id=" + id);
                c.Post(null, "imgbtnsys_button8");
                // The spawn lands on a new, unsaved ReqInfo form for the parent's id and the
                // (Default) class, and that form is then left.
                Assert.EndsWith("ReqInfo.aspx?sys_requestparent_id=" + id + "&reqclass=(Default)", c.Final.PathAndQuery);
                c.Get("ReqInfo.aspx?sys_request_id=" + child);
                c.Post(null, "imgbtnsys_button1");
                // Saving the existing child afterwards must keep its own parent, so the unsaved
                // spawn leaves no trace on it.
                Assert.Equal(Convert.ToInt64(id), Convert.ToInt64(Db("SELECT sys_requestparent_id FROM request WHERE sys_request_id=@id", new SqlParameter("@id", int.Parse(child)))));
            }
            finally
            {
                ReqInfoTests.SpawnAndCopy(false);
            }
        }

        [Fact]
        public void ASavedRequestsTemplatesButtonListsTheTemplatesOfItsClass()
        {
            string id = ReqInfoTests.NewRequest(Unique("new starter"));
            // SCOPE_IDENTITY returns the new template's id from the same batch.
            string template = Db("INSERT INTO requesttemplate (sys_requesttemplate, sys_requestclass_id, sys_requesttype_id) VALUES (@n, '(Default)', 'General'); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@n", Unique("Starter kit"))).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqInfo.aspx?sys_request_id=" + id);
            SelectPopupTests.Page request = SelectPopupTests.Read(c);
            // The Templates button's onclick call to selecttemplate is cut out and HTML-decoded,
            // so SelectPopupTests.Open can run it and return the address it opens.
            string onclick = HttpUtility.HtmlDecode(Regex.Match(c.Html, "onclick=\"(selecttemplate\\([^\"]*\\));return false;\"").Groups[1].Value);
            string url = SelectPopupTests.Open(request, onclick);
            Assert.Equal("SelReqTemplate.aspx?reqclass=(Default)", url);
            c.Get(url);
            // The closing quote after the id keeps an id such as 12 from matching a link to 123.
            Assert.Contains("SelReqTemplateApply.aspx?templateid=" + template + "\"", c.Html);
        }
    }
}
