// The analyst's request info page (ReqInfo.aspx) through the running site: a request opened from the
// analyst's request list, a change saved and read back, a new request created from its class, the
// checks the save rests on, and the form's buttons (each saves and leads to this request's page).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class ReqInfoTests
    {
        /// <summary>
        /// The static constructor calls Database.Use once, before the first test of this class
        /// runs.
        /// </summary>
        static ReqInfoTests() { Database.Use(); }

        /// <summary>An open request of the (Default) class assigned to admin, so that it shows in admin's list.</summary>
        internal static string NewRequest(string notes)
        {
            // The status is the lowest sys_status_ID whose sys_suspend is not 2. The same text
            // fills both the summary and the notes, and the end user is enduser. SCOPE_IDENTITY
            // returns the new id, which is handed back as a string.
            return Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_requestclass_id, sys_problemsummary, sys_notes, sys_assignedto, sys_eusername) VALUES ((SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend<>2), GETDATE(), '(Default)', @n, @n, 'admin', 'enduser'); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@n", notes)).ToString();
        }

        private static string Notes(string id)
        {
            // Notes are cast to NVARCHAR(255), so only their first 255 characters are compared.
            // The id is parsed as an int, so a non-numeric id throws FormatException.
            return Db("SELECT CAST(sys_notes AS NVARCHAR(255)) FROM request WHERE sys_request_id=@id", new SqlParameter("@id", int.Parse(id))).ToString();
        }

        /// <summary>Turns the spawn and copy buttons on or off on the request settings page.</summary>
        internal static void SpawnAndCopy(bool on)
        {
            // Admin's session saves both flags in one post of the request settings page, after
            // loading it.
            SiteClient admin = SiteClient.Analyst();
            admin.Get("SysReq.aspx");
            admin.Post(new Dictionary<string, string> { { "ddAllowSpawning", on ? "true" : "false" }, { "ddShowCPReqBtn", on ? "true" : "false" } }, "imgSave");
            // Only appreqallowspawn is checked, and it is compared with the same "true" or "false"
            // text that was posted.
            Assert.Equal(on ? "true" : "false", Db("SELECT sys_setting_value FROM setting WHERE sys_setting_name='appreqallowspawn'"));
        }

        /// <summary>Opens the request, presses the button and returns where it led.</summary>
        private static string Press(SiteClient c, string id, int button)
        {
            // The request is reloaded before every press, so each button starts from a freshly
            // loaded form.
            c.Get("ReqInfo.aspx?sys_request_id=" + id);
            // The button number picks the posted control; for example, 5 posts imgbtnsys_button5.
            c.Post(null, "imgbtnsys_button" + button);
            // Returns the path and query of the page the post ended on.
            return c.Final.PathAndQuery;
        }

        [Fact]
        public void RequestOpensFromTheListAndSavesAChange()
        {
            // Unique values keep these notes from matching rows left by other runs.
            string notes = Unique("printer jams"), changed = Unique("toner empty");
            string id = NewRequest(notes);
            SiteClient c = SiteClient.Analyst();
            // The request is opened through the link in admin's request list, so it must appear in
            // that list.
            c.Get("UserRequest.aspx?user=admin");
            string link = SiteClient.Link(c.Html, "ReqInfo.aspx?sys_request_id=" + id);
            c.Get(link);
            // textsys_field16 holds the notes on this class's form, and the value is compared
            // after Trim.
            Assert.Equal(notes, c.Fields()["textsys_field16"].Trim());

            // Button 1 saves the form and returns to the request list.
            c.Post(new Dictionary<string, string> { { "textsys_field16", changed } }, "imgbtnsys_button1");
            Assert.Contains("UserRequest.aspx", c.Final.PathAndQuery);
            // The change is checked in the database first, then again on the reloaded form.
            Assert.Equal(changed, Notes(id));
            c.Get(link);
            Assert.Equal(changed, c.Fields()["textsys_field16"].Trim());
        }

        [Fact]
        public void SavedRequestTakesItsEndUsersCompany()
        {
            string id = NewRequest(Unique("monitor flickers"));
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqInfo.aspx?sys_request_id=" + id);
            c.Post(null, "imgbtnsys_button1");
            // A save with no changes must copy enduser's company from euser onto the request.
            Assert.Equal(Db("SELECT sys_company_id FROM euser WHERE sys_eusername='enduser'"), Db("SELECT sys_company_id FROM request WHERE sys_request_id=@id", new SqlParameter("@id", int.Parse(id))));
        }

        [Fact]
        public void NewRequestIsCreatedFromItsClass()
        {
            string notes = Unique("mouse lost");
            SiteClient c = SiteClient.Analyst();
            // reqclass in the query opens a blank form of that class with no request id.
            c.Get("ReqInfo.aspx?reqclass=(Default)");
            Assert.Contains("textsys_field16", c.Html);
            // textsys_field21 takes the end user and sys_requesttype_idH the request type.
            c.Post(new Dictionary<string, string> { { "textsys_field16", notes }, { "textsys_field21", "enduser" }, { "sys_requesttype_idH", "General" } }, "imgbtnsys_button1");
            // The new request is found by its unique notes, and MAX picks the newest match.
            string id = Db("SELECT MAX(sys_request_id) FROM request WHERE CAST(sys_notes AS NVARCHAR(255))=@n", new SqlParameter("@n", notes)).ToString();
            Assert.NotEqual("", id);
            Assert.Equal("(Default)", Db("SELECT sys_requestclass_id FROM request WHERE sys_request_id=@id", new SqlParameter("@id", int.Parse(id))));
            // The class's form holds the end user, date and priority that the lists show.
            Assert.Equal("enduser Normal", Db("SELECT sys_eusername + ' ' + sys_requestpriority FROM request WHERE sys_request_id=@id", new SqlParameter("@id", int.Parse(id))));
            // The request date must fall in the five minutes up to now, by this machine's clock.
            Assert.InRange((DateTime)Db("SELECT sys_requestdate FROM request WHERE sys_request_id=@id", new SqlParameter("@id", int.Parse(id))), DateTime.Now.AddMinutes(-5), DateTime.Now);
            c.Get("ReqInfo.aspx?sys_request_id=" + id);
            Assert.Equal(notes, c.Fields()["textsys_field16"].Trim());
        }

        [Fact]
        public void NewRequestWithNoEndUserIsSavedWhenSitesNameTheirCompany()
        {
            string notes = Unique("cable cut");
            // The current company settings are read first so the finally block can restore them.
            string company = Db("SELECT sys_setting_value FROM setting WHERE sys_setting_name='appcompanylevel'").ToString();
            string apart = Db("SELECT sys_setting_value FROM setting WHERE sys_setting_name='appdispcompanyseperately'").ToString();
            SiteClient admin = SiteClient.Analyst();
            // Both settings are set to "true": the company level and showing the company apart
            // from the site.
            CompanySites(admin, "true", "true");
            try
            {
                // A new session: no end user has been looked up in it yet.
                SiteClient c = SiteClient.Analyst();
                c.Get("ReqInfo.aspx?reqclass=(Default)");
                // The end user box is posted empty, so the save has no end user to take a company
                // from.
                c.Post(new Dictionary<string, string> { { "textsys_field16", notes }, { "textsys_field21", "" }, { "sys_requesttype_idH", "General" } }, "imgbtnsys_button1");
                // Exactly one request must have been saved with these notes.
                Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM request WHERE CAST(sys_notes AS NVARCHAR(255))=@n", new SqlParameter("@n", notes))));
            }
            finally
            {
                CompanySites(admin, company, apart);
            }
        }

        /// <summary>Sets the company level (application settings) and the company shown apart from the site (request settings).</summary>
        private static void CompanySites(SiteClient c, string company, string apart)
        {
            // Each settings page is loaded before its own save; the company level is set under
            // application settings.
            c.Get("SysApplication.aspx");
            c.Post(new Dictionary<string, string> { { "ddCompany", company } }, "imgSave");
            c.Get("SysReq.aspx");
            c.Post(new Dictionary<string, string> { { "ddDispComSeperately", apart } }, "imgSave");
            // Both stored values are read back and joined with a slash; for example, company
            // "true" and apart "false" must give "true/false".
            Assert.Equal(company + "/" + apart, Db("SELECT sys_setting_value FROM setting WHERE sys_setting_name='appcompanylevel'") + "/" + Db("SELECT sys_setting_value FROM setting WHERE sys_setting_name='appdispcompanyseperately'"));
        }

        [Fact]
        public void SaveRefusesAnEmptyRequiredFieldAndMissingRequestsAreReported()
        {
            string id = NewRequest(Unique("screen flickers"));
            // The (Default) class form's XML is read as NVARCHAR(MAX) so the whole layout is kept.
            string xml = Db("SELECT CAST(sys_requestclass_xmluserform AS NVARCHAR(MAX)) FROM requestclass WHERE sys_requestclass_id='(Default)'").ToString();
            // The analyst's own layout of the class form, with the notes required.
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('admin', 'request', '(Default)', @x)",
                new SqlParameter("@x", xml.Replace("userreq=\"false\" width=\"500\"", "userreq=\"true\" width=\"500\"")));
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ReqInfo.aspx?sys_request_id=" + id);
                // Posting empty notes must be refused: the page shows the required-field message
                // and the stored notes stay non-empty.
                c.Post(new Dictionary<string, string> { { "textsys_field16", "" } }, "imgbtnsys_button1");
                Assert.Contains("You must enter a value in the", c.Html);
                Assert.NotEqual("", Notes(id));
            }
            finally
            {
                // Removes admin's own layout so later tests get the class form again.
                Db("DELETE FROM userform WHERE username='admin' AND formtype='request' AND formname='(Default)'");
            }

            SiteClient a = SiteClient.Analyst();
            // Request id 999999 is used as one that does not exist, and the page must say so.
            a.Get("ReqInfo.aspx?sys_request_id=999999");
            Assert.Contains("Couldn't find this", a.Html);
        }

        [Fact]
        public void ButtonsSaveAndLeadToTheRequestsPages()
        {
            string id = NewRequest(Unique("keyboard sticks")), changed = Unique("keys replaced");
            // A task on the request, which the task page reached by button 3 must list.
            Db("INSERT INTO action (sys_request_id, sys_actionstatus, sys_username, actiondesc, sys_actiondate) VALUES (@id, 0, 'admin', @d, GETDATE())",
                new SqlParameter("@id", int.Parse(id)), new SqlParameter("@d", changed + " task"));
            // The class button shows when there is another class to move to.
            string cls = Unique("Hw");
            // The new class uses the same value as its id and its description.
            Db("INSERT INTO requestclass (sys_requestclass_id, sys_requestclass_desc) VALUES (@c, @c)", new SqlParameter("@c", cls));
            // Spawn and copy buttons are switched on here and off again in the finally block.
            SpawnAndCopy(true);
            try
            {
                SiteClient c = SiteClient.Analyst();
                // The class form's own button 2 is the status button.
                c.Get("ReqInfo.aspx?sys_request_id=" + id);
                // Button 2 saves the changed notes and then leads to the status page, so both the
                // URL and the stored notes are checked.
                c.Post(new Dictionary<string, string> { { "textsys_field16", changed } }, "imgbtnsys_button2");
                Assert.EndsWith("ReqChgStatus.aspx?sys_request_id=" + id, c.Final.PathAndQuery);
                Assert.Equal(changed, Notes(id));

                // Each later press reloads the request; every button must end on its own page,
                // carrying this request's id.
                Assert.EndsWith("UserTask.aspx?sys_request_id=" + id, Press(c, id, 3));
                Assert.Contains(changed + " task", c.Html);
                Assert.EndsWith("ReqHistory.aspx?sys_request_id=" + id, Press(c, id, 5));
                Assert.EndsWith("ReqAttach.aspx?sys_request_id=" + id, Press(c, id, 6));
                Assert.EndsWith("ReqComment.aspx?CommentHTML=&sys_request_id=" + id, Press(c, id, 7));
                Assert.EndsWith("ReqCopy.aspx?sys_request_id=" + id, Press(c, id, 10));
                Assert.EndsWith("ReqChgClass.aspx?sys_request_id=" + id, Press(c, id, 11));
                Assert.EndsWith("ReqCallback.aspx?sys_request_id=" + id, Press(c, id, 12));
                Assert.EndsWith("ReqCost.aspx?sys_request_id=" + id, Press(c, id, 13));
                Assert.EndsWith("ReqLink.aspx?sys_request_id=" + id, Press(c, id, 14));

                // A new request is saved first, and the page opens with the id it was given.
                string notes = Unique("new by history button");
                c.Get("ReqInfo.aspx?reqclass=(Default)");
                // On an unsaved form, button 5 must first save the new request and then open its
                // history with the id it was given.
                c.Post(new Dictionary<string, string> { { "textsys_field16", notes }, { "sys_requesttype_idH", "General" } }, "imgbtnsys_button5");
                string added = Db("SELECT MAX(sys_request_id) FROM request WHERE CAST(sys_notes AS NVARCHAR(255))=@n", new SqlParameter("@n", notes)).ToString();
                Assert.EndsWith("ReqHistory.aspx?sys_request_id=" + added, c.Final.PathAndQuery);
            }
            finally
            {
                SpawnAndCopy(false);
                // Removes the extra class after the buttons are switched off again.
                Db("DELETE FROM requestclass WHERE sys_requestclass_id=@c", new SqlParameter("@c", cls));
            }
        }

        [Fact]
        public void SpawnButtonOpensAChildRequestThatKeepsItsParent()
        {
            string id = NewRequest(Unique("laptop order")), child = Unique("docking station");
            SpawnAndCopy(true);
            try
            {
                SiteClient c = SiteClient.Analyst();
                // Button 8 opens a new request of the same class, with the parent's id in the
                // query.
                Assert.EndsWith("ReqInfo.aspx?sys_requestparent_id=" + id + "&reqclass=(Default)", Press(c, id, 8));
                // textsys_field42 on the child form must show the parent's id.
                Assert.Equal(id, c.Fields()["textsys_field42"]);
                c.Post(new Dictionary<string, string> { { "textsys_field16", child }, { "sys_requesttype_idH", "General" } }, "imgbtnsys_button1");
                // Both sides go through Convert.ToInt64, so the ids are compared as numbers and
                // not as text.
                Assert.Equal(Convert.ToInt64(id), Convert.ToInt64(Db("SELECT sys_requestparent_id FROM request WHERE CAST(sys_notes AS NVARCHAR(255))=@n", new SqlParameter("@n", child))));
            }
            finally
            {
                SpawnAndCopy(false);
            }
        }

        [Fact]
        public void ProblemAndChangeButtonsCreateRecordsLinkedToTheRequest()
        {
            string id = NewRequest(Unique("mail bounces"));
            SiteClient c = SiteClient.Analyst();
            // Button 15 opens a new problem tied to this request.
            Assert.EndsWith("ProblemInfo.aspx?newfromreq=" + id, Press(c, id, 15));
            string problem = Unique("relay down");
            // Saving the problem must lead back to this request.
            c.Post(new Dictionary<string, string> { { "textsys_field1", problem }, { "textsys_field2", "queue" } }, "imgbtnsys_button1");
            Assert.EndsWith("ReqInfo.aspx?sys_request_id=" + id, c.Final.PathAndQuery);
            // Exactly one row in req_problem_change must join this request to a problem with the
            // new summary.
            Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM req_problem_change r JOIN problem p ON p.sys_problem_id=r.sys_problem_id WHERE r.sys_request_id=@id AND p.sys_problem_summary=@s",
                new SqlParameter("@id", int.Parse(id)), new SqlParameter("@s", problem))));

            // Button 16 does the same for a new change, checked the same way against the change
            // table.
            Assert.EndsWith("ChangeInfo.aspx?newfromreq=" + id, Press(c, id, 16));
            string change = Unique("new relay");
            c.Post(new Dictionary<string, string> { { "textsys_field1", change } }, "imgbtnsys_button1");
            Assert.EndsWith("ReqInfo.aspx?sys_request_id=" + id, c.Final.PathAndQuery);
            Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM req_problem_change r JOIN change c ON c.sys_change_id=r.sys_change_id WHERE r.sys_request_id=@id AND c.sys_change_summary=@s",
                new SqlParameter("@id", int.Parse(id)), new SqlParameter("@s", change))));
        }

        [Fact]
        public void RequestPageDeletesOnlyTheTasksCostsAndCallbacksOfThisRequest()
        {
            string mine = NewRequest(Unique("own rows")), other = NewRequest(Unique("other rows"));
            // Inserts a task, a cost and a callback for request r. It returns them as a flat array
            // of kind and id pairs, for example {"task","12","cost","7","callback","3"}.
            Func<string, string[]> rows = r => new[] {
                "task", Db("INSERT INTO action (sys_request_id, sys_actionstatus, actiondesc, sys_actiondate) VALUES (@r, 0, 'swap cable', GETDATE()); SELECT SCOPE_IDENTITY()", new SqlParameter("@r", int.Parse(r))).ToString(),
                "cost", Db("INSERT INTO costsummary (sys_request_id, sys_cost_date, sys_cost_description, sys_cost_value) VALUES (@r, GETDATE(), 'cable', 3.5); SELECT SCOPE_IDENTITY()", new SqlParameter("@r", int.Parse(r))).ToString(),
                "callback", Db("INSERT INTO callback (sys_request_id, sys_callback_datetime, sys_callback_note, sys_username, sys_enablereminder) VALUES (@r, GETDATE(), 'ring back', 'admin', 0); SELECT SCOPE_IDENTITY()", new SqlParameter("@r", int.Parse(r))).ToString() };
            string[] own = rows(mine), others = rows(other);
            // Maps each kind to its table and id column; the query below adds =@id after it.
            var tables = new Dictionary<string, string> { { "task", "action WHERE sys_action_id" }, { "cost", "costsummary WHERE sys_cost_id" }, { "callback", "callback WHERE sys_callback_id" } };
            // Admin's own layout of the class form, with the task, callback and cost lists on its tabs.
            string xml = Db("SELECT sys_requestclass_xmluserform FROM requestclass WHERE sys_requestclass_id='(Default)'").ToString();
            // Each button's opening tag is matched with its trailing space, so <sys_button1
            // cannot match <sys_button12 . Buttons 3, 12 and 13 gain ontab and ontaborder
            // attributes.
            foreach (int n in new[] { 3, 12, 13 })
                xml = xml.Replace("<sys_button" + n + " ", "<sys_button" + n + " ontab=\"true\" ontaborder=\"" + n + "\" ");
            // admin's own row in userform with the edited layout; the finally block deletes it.
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('admin', 'request', '(Default)', @x)", new SqlParameter("@x", xml));
            try
            {
                SiteClient c = SiteClient.Analyst();
                // i takes 0, 2 and 4: the kind is read at i and its id at i+1.
                for (int i = 0; i < 6; i += 2)
                {
                    // Each pass reloads the page of request mine.
                    c.Get("ReqInfo.aspx?sys_request_id=" + mine);
                    // A row of the other request, deleted from mine's page, must still exist.
                    c.PostBack("btnDel", "", new Dictionary<string, string> { { "textItemH", others[i] }, { "textIdH", others[i + 1] } });
                    Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM " + tables[others[i]] + "=@id", new SqlParameter("@id", int.Parse(others[i + 1])))));
                    // The same kind of row belonging to mine must be gone afterwards.
                    c.PostBack("btnDel", "", new Dictionary<string, string> { { "textItemH", own[i] }, { "textIdH", own[i + 1] } });
                    Assert.Equal(0, Convert.ToInt32(Db("SELECT COUNT(*) FROM " + tables[own[i]] + "=@id", new SqlParameter("@id", int.Parse(own[i + 1])))));
                }
            }
            finally
            {
                // Removes admin's own layout so later tests get the class form again.
                Db("DELETE FROM userform WHERE username='admin' AND formtype='request' AND formname='(Default)'");
            }
        }

        [Fact]
        public void ButtonsOnTabsListTheRequestsRowsAndChangeThem()
        {
            string id = NewRequest(Unique("scanner offline")), task = Unique("reinstall driver");
            Db("INSERT INTO action (sys_request_id, sys_actionstatus, sys_username, actiondesc, sys_actiondate) VALUES (@id, 0, 'admin', @d, GETDATE())",
                new SqlParameter("@id", int.Parse(id)), new SqlParameter("@d", task));
            // The highest action id is taken to be the task just inserted.
            string action = Db("SELECT MAX(sys_action_id) FROM action").ToString();
            // The attachment folder is web/Data/RequestAttach/<id> under Database.Root, holding
            // one file, scan.txt.
            string folder = System.IO.Path.Combine(Database.Root, "web", "Data", "RequestAttach", id);
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "scan.txt"), "scan");
            // Admin's own layout of the class form, with these of its buttons placed on its tab.
            string xml = Db("SELECT sys_requestclass_xmluserform FROM requestclass WHERE sys_requestclass_id='(Default)'").ToString();
            // Buttons 3, 5, 6 and 14 are moved onto a tab; the trailing space in each match keeps,
            // for example, button 1 from matching button 14.
            foreach (int n in new[] { 3, 5, 6, 14 })
                xml = xml.Replace("<sys_button" + n + " ", "<sys_button" + n + " ontab=\"true\" ontaborder=\"" + n + "\" ");
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('admin', 'request', '(Default)', @x)", new SqlParameter("@x", xml));
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ReqInfo.aspx?sys_request_id=" + id);
                Assert.Contains(task, c.Html);
                // The task's link must carry from=req, field=sys_button3, the action id and the
                // request id.
                Assert.Contains("TaskInfo.aspx?from=req&field=sys_button3&sys_action_id=" + action + "&sys_request_id=" + id, c.Html);
                // The attachment tab's delete link posts the file's name back to the delete button.
                Assert.Contains("data-file='scan.txt'", c.Html);
                // The kind attach and the file name are posted to the delete button.
                c.PostBack("btnDel", "", new Dictionary<string, string> { { "textItemH", "attach" }, { "textIdH", "scan.txt" } });
                // The file must be gone from the folder, and the returned page must no longer list
                // it.
                Assert.False(System.IO.File.Exists(System.IO.Path.Combine(folder, "scan.txt")));
                Assert.DoesNotContain("data-file='scan.txt'", c.Html);
                // The tab's add-task button must open a task page with no action id.
                c.Post(null, "tabMain$btnAddTask");
                Assert.EndsWith("TaskInfo.aspx?from=req&field=sys_button3&sys_request_id=" + id, c.Final.PathAndQuery);
            }
            finally
            {
                // Removes admin's own layout so later tests get the class form again.
                Db("DELETE FROM userform WHERE username='admin' AND formtype='request' AND formname='(Default)'");
            }
        }
    }
}
