// The pages of parts 009-013 through the running site (./run.sh test starts it at http://127.0.0.1:8080/):
// each page opened at the address its link carries, its form posted, the result read back from the page
// or the database.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class PagesOfParts009To013Tests
    {
        /// <summary>
        /// Runs once, before the first test of this class is constructed, so every test below
        /// reaches the database through Database after Database.Use() has been called.
        /// </summary>
        static PagesOfParts009To013Tests() { Database.Use(); }

        /// <summary>
        /// Appends the first six hex digits of a new GUID's "N" form, e.g. "On hold 3f9a1c", so
        /// rows made in one run are found by name apart from rows of other runs. The result holds a
        /// space, so callers that need a name without one strip or replace it.
        /// </summary>
        private static string Unique(string name)
        {
            return name + " " + Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        /// <summary>The postback target of the row link button whose text is the given name.</summary>
        private static string RowLink(string html, string text)
        {
            // Matches the HTML-encoded call __doPostBack('target','') with apostrophes written as
            // &#39;, then the rest of the anchor tag, then exactly the given text and </a>. Group
            // 1 takes the target up to the first '&'. The text is escaped so characters such as
            // '.' or '(' in a name match literally.
            Match m = Regex.Match(html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\"[^>]*>" + Regex.Escape(text) + "</a>");
            // Fails with the missing name rather than passing an empty target on to PostBack.
            Assert.True(m.Success, "no row for " + text);
            return m.Groups[1].Value;
        }

        /// <summary>
        /// Walks one problem status through add, rename through its row link, and delete on the
        /// same page.
        /// </summary>
        [Fact]
        public void ProblemStatusIsAddedRenamedAndDeleted()
        {
            SiteClient c = SiteClient.Analyst();
            string name = Unique("Waiting on vendor"), renamed = Unique("Waiting on supplier");
            c.Get("LibProblemStatus.aspx");
            // Adds with operation "Add" and ddOnStatus "1". The check after the insert shows that
            // this drop-down's value is stored in sys_problem_suspend.
            c.Post(new Dictionary<string, string> { { "dialogHidden$textOP", "Add" }, { "dialogInfo$textStatus", name }, { "dialogInfo$ddOnStatus", "1" } }, "dialogInfo$btnUpdate");
            Assert.Contains(name, c.Html);
            // The new row's key is looked up by its unique name, so the delete below can name it.
            string id = Db("SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_status=@n", new SqlParameter("@n", name)).ToString();
            Assert.Equal("1", Db("SELECT sys_problem_suspend FROM problemstatus WHERE sys_problem_status_id=@id", new SqlParameter("@id", id)).ToString());

            // The row's link button posts back to its own target, which loads the status into the
            // edit dialog.
            c.PostBack(RowLink(c.Html, name));
            Assert.Equal(name, c.Fields()["dialogInfo$textStatus"]);
            // No operation value is passed here, unlike the add above; the rename follows the row
            // postback that loaded this status.
            c.Post(new Dictionary<string, string> { { "dialogInfo$textStatus", renamed } }, "dialogInfo$btnUpdate");
            // Reloads the list so the check reads the page as freshly built.
            c.Get("LibProblemStatus.aspx");
            Assert.Contains(renamed, c.Html);

            // Deletion is keyed by the id in the hidden field and sent through the confirm
            // dialog's button.
            c.Post(new Dictionary<string, string> { { "dialogHidden$textStatusIDH", id } }, "dialogDelConfirm$btnDel");
            c.Get("LibProblemStatus.aspx");
            // Only the row-link form of the name is checked, so the renamed text showing elsewhere
            // on the page does not fail the check.
            Assert.DoesNotContain(">" + renamed + "</a>", c.Html);
        }

        /// <summary>
        /// Both status libraries are held to the same two rules: a blank name and a name already
        /// present are refused.
        /// </summary>
        [Fact]
        public void StatusLibrariesRefuseEmptyAndDuplicateNames()
        {
            SiteClient c = SiteClient.Analyst();
            // The same steps run against each page in turn, reusing one client.
            foreach (string page in new[] { "LibProblemStatus.aspx", "LibChgStatus.aspx" })
            {
                string name = Unique("On hold");
                c.Get(page);
                // The empty name must be refused with the message checked next.
                c.Post(new Dictionary<string, string> { { "dialogHidden$textOP", "Add" }, { "dialogInfo$textStatus", "" } }, "dialogInfo$btnUpdate");
                Assert.Contains("Status cannot be empty", c.Html);
                // The first add of the name is not checked; only the second, identical add must
                // report that it already exists.
                c.Post(new Dictionary<string, string> { { "dialogHidden$textOP", "Add" }, { "dialogInfo$textStatus", name } }, "dialogInfo$btnUpdate");
                c.Post(new Dictionary<string, string> { { "dialogHidden$textOP", "Add" }, { "dialogInfo$textStatus", name } }, "dialogInfo$btnUpdate");
                Assert.Contains("already exists", c.Html);
            }
        }

        /// <summary>
        /// Adds a change status and deletes it by the id read back from changestatus.
        /// </summary>
        [Fact]
        public void ChangeStatusIsAddedAndDeleted()
        {
            SiteClient c = SiteClient.Analyst();
            string name = Unique("Awaiting CAB");
            c.Get("LibChgStatus.aspx");
            c.Post(new Dictionary<string, string> { { "dialogHidden$textOP", "Add" }, { "dialogInfo$textStatus", name } }, "dialogInfo$btnUpdate");
            Assert.Contains(name, c.Html);
            string id = Db("SELECT sys_change_status_id FROM changestatus WHERE sys_change_status=@n", new SqlParameter("@n", name)).ToString();
            c.Post(new Dictionary<string, string> { { "dialogHidden$textStatusIDH", id } }, "dialogDelConfirm$btnDel");
            c.Get("LibChgStatus.aspx");
            // Unlike the problem status check, the name must be absent from the whole page, not
            // just from row links.
            Assert.DoesNotContain(name, c.Html);
        }

        /// <summary>
        /// Each setting is flipped from its current value, so the save always changes what is
        /// stored and a stale value cannot pass.
        /// </summary>
        [Fact]
        public void ChangeAndAuditSettingsAreSaved()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysChg.aspx");
            Assert.Contains("Change Settings", c.Html);
            // "true" becomes "false"; any other value, including "false", becomes "true".
            string approve = c.Fields()["ddApprove"] == "true" ? "false" : "true";
            c.Post(new Dictionary<string, string> { { "ddApprove", approve } }, "imgSave");
            Assert.Contains("Saved.", c.Html);
            // The stored value must match what was posted, read directly from the setting table.
            Assert.Equal(approve, Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appsetchgapprovalonunanimousrec'"));

            c.Get("SysAuditWizd.aspx");
            // The asset database's password is not written into the page, and a save with its box empty keeps it.
            string pwd = Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appawsqlpwd'").ToString();
            // The comparison ignores case, so the password may not appear as a field value in any
            // letter case.
            Assert.DoesNotContain("value=\"" + pwd + "\"", c.Html, StringComparison.OrdinalIgnoreCase);
            // Same flip for the sub-location view: "user" becomes "enduser", anything else becomes
            // "user".
            string sub = c.Fields()["ddViewSubLoc"] == "user" ? "enduser" : "user";
            c.Post(new Dictionary<string, string> { { "ddViewSubLoc", sub } }, "imgSave");
            Assert.Contains("Saved.", c.Html);
            Assert.Equal(sub, Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='viewassetinsubloc'"));
            // The save sent no password, and the stored one must be unchanged.
            Assert.Equal(pwd, Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appawsqlpwd'"));
            c.Get("SysAuditWizd.aspx");
            // Reopening the page must show the saved choice as the field's current value.
            Assert.Equal(sub, c.Fields()["ddViewSubLoc"]);
        }

        /// <summary>
        /// Each popup must write a script that hands its choice to the opener's matching function
        /// and closes itself; apostrophes appear HTML-encoded as &amp;#39;.
        /// </summary>
        [Fact]
        public void SelectionPopupsHandTheirChoiceBack()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SelPriority.aspx?element=sel");
            // The expected id is whichever row TOP 1 returns from priority.
            string priority = Db("SELECT TOP 1 sys_priority_id FROM priority").ToString();
            Assert.Contains("window.opener.effect_priority(&#39;" + priority + "&#39;,&#39;sel&#39;);self.close();", c.Html);
            c.Get("SelAbsenceStatus.aspx?element=sel");
            // The absence status popup passes a name and a value, here "Approved" with "1", before
            // the element.
            Assert.Contains("window.opener.effect_absencestatus(&#39;Approved&#39;,&#39;1&#39;,&#39;sel&#39;);self.close();", c.Html);
            c.Get("SelImpact.aspx?element=sel");
            // The impact popup's first argument is expected to be empty.
            Assert.Contains("window.opener.effect_impact(&#39;&#39;,&#39;sel&#39;);self.close();", c.Html);

            string service = Unique("Email");
            // The insert and SCOPE_IDENTITY run in one batch, so the id is the row just added;
            // ToString of the numeric identity gives digits only, e.g. "57".
            string sid = Db("INSERT INTO itservice (sys_itservice) VALUES (@s); SELECT SCOPE_IDENTITY()", new SqlParameter("@s", service)).ToString();
            // seltext and selval describe an item already chosen; they need no matching itservice
            // row.
            c.Get("SelItService.aspx?seltext=Printing&selval=999999&element=sel");
            // Whitespace runs are collapsed to one space because '.' in these patterns does not
            // cross line breaks; " ?" allows one space around the option text. The chosen item
            // must sit in the destination list.
            Assert.Matches("id=\"RadListBoxDestination\".*<option value=\"999999\"> ?Printing ?</option>", Regex.Replace(c.Html, "\\s+", " "));
            // The service inserted above must be offered in the source list under its own id.
            Assert.Matches("id=\"RadListBoxSource\".*<option value=\"" + sid + "\"> ?" + service + " ?</option>", Regex.Replace(c.Html, "\\s+", " "));
        }

        /// <summary>
        /// A callback note is required, saved with the signed-in username, and can be reopened and
        /// edited.
        /// </summary>
        [Fact]
        public void ProblemCallbackIsSavedAndNeedsANote()
        {
            // The problem is inserted directly, so the page is opened for a known id.
            string problem = Db("INSERT INTO problem (sys_problem_summary, sys_problem_status, sys_problemdate) VALUES ('vendor to call', 1, GETDATE()); SELECT SCOPE_IDENTITY()").ToString();
            SiteClient c = SiteClient.Analyst();
            string note = Unique("Call the vendor back");
            c.Get("ProblemCallbackInfo.aspx?from=problem&field=&sys_problem_id=" + problem);
            // An empty note must be refused before any row is written.
            c.Post(new Dictionary<string, string> { { "textNote", "" } }, "imgSave");
            Assert.Contains("You must specify a callback note.", c.Html);
            c.Post(new Dictionary<string, string> { { "textNote", note } }, "imgSave");
            // The problem id is parsed to int so the parameter matches the numeric column; the row
            // must carry the username "Admin".
            Assert.Equal("Admin", Db("SELECT sys_username FROM callback WHERE sys_problem_id=@p AND sys_callback_note=@n", new SqlParameter("@p", int.Parse(problem)), new SqlParameter("@n", note)));

            string id = Db("SELECT sys_callback_id FROM callback WHERE sys_callback_note=@n", new SqlParameter("@n", note)).ToString();
            // Opening with sys_callback_id loads the existing callback instead of a new one.
            c.Get("ProblemCallbackInfo.aspx?sys_callback_id=" + id + "&sys_problem_id=" + problem);
            // Trim tolerates whitespace around the textarea's value.
            Assert.Equal(note, c.Fields()["textNote"].Trim());
            c.Post(new Dictionary<string, string> { { "textNote", note + " again" } }, "imgSave");
            // The same row, found by its id, must hold the new text, so the edit updated rather
            // than added.
            Assert.Equal(note + " again", Db("SELECT sys_callback_note FROM callback WHERE sys_callback_id=@id", new SqlParameter("@id", id)));
        }
            /// <summary>
            /// A new task type is added once; a second add with the same name is refused.
            /// </summary>
            [Fact]
        public void TaskTypeIsAddedUnderTheRootOnce()
        {
            SiteClient c = SiteClient.Analyst();
            string name = Unique("Onsite visit");
            c.Get("LibTaskType.aspx");
            // Posts back on the tree with the argument "s:" and no node name before the add.
            c.PostBack("treeTaskTypes", "s:");
            c.Post(new Dictionary<string, string> { { "tbOpH", "Add" }, { "textTypeName", name } }, "btnUpdate");
            c.Get("LibTaskType.aspx");
            Assert.Contains(">" + name + "</a>", c.Html);
            // The type name is itself the key in actiontype, so exactly one row must carry it.
            Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM actiontype WHERE sys_actiontype_id=@n", new SqlParameter("@n", name))));
            c.PostBack("treeTaskTypes", "s:");
            c.Post(new Dictionary<string, string> { { "tbOpH", "Add" }, { "textTypeName", name } }, "btnUpdate");
            // A substring check, so "already exists" or "already existed" both match.
            Assert.Contains("already exist", c.Html);
        }

        /// <summary>
        /// A child dragged onto the tree's root loses its parent and is still listed.
        /// </summary>
        [Fact]
        public void TaskTypeDroppedOnTheRootStaysInTheTree()
        {
            string parent = Unique("Hardware"), child = Unique("Printer");
            Db("INSERT INTO actiontype (sys_actiontype_id) VALUES (@p)", new SqlParameter("@p", parent));
            // Parent and child are inserted directly, the child pointing at the parent by name.
            Db("INSERT INTO actiontype (sys_actiontype_id, sys_actiontypeparent_id) VALUES (@c, @p)", new SqlParameter("@c", child), new SqlParameter("@p", parent));
            SiteClient c = SiteClient.Analyst();
            c.Get("LibTaskType.aspx");
            // The drag is sent as "d:" plus the child's name, "|" and "#0".
            c.PostBack("treeTaskTypes", "d:" + child + "|#0");
            // The drop dialog's choice "radioSub" is posted with its confirm button.
            c.Post(new Dictionary<string, string> { { "dialogDragDrop$dragop", "radioSub" } }, "dialogDragDrop$imgDragDrop");
            // After the drop the child's parent column must be NULL.
            Assert.Equal(DBNull.Value, Db("SELECT sys_actiontypeparent_id FROM actiontype WHERE sys_actiontype_id=@c", new SqlParameter("@c", child)));
            c.Get("LibTaskType.aspx");
            Assert.Contains(">" + child + "</a>", c.Html);
        }

        /// <summary>
        /// A request template inserted directly is listed with its info link, renamed through the
        /// edit dialog after one refused name, and deleted.
        /// </summary>
        [Fact]
        public void RequestTemplateIsListedRenamedAndDeleted()
        {
            string name = Unique("Laptop setup"), renamed = Unique("Laptop rollout");
            // The template belongs to the "(Default)" class, which the info link below repeats.
            string id = Db("INSERT INTO requesttemplate (sys_requesttemplate, sys_requestclass_id) VALUES (@n, '(Default)'); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name)).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("LibReqTemplate.aspx");
            // The '&' in the link is HTML-encoded as &amp; in the page source.
            Assert.Contains("LibReqTemplateInfo.aspx?reqclass=(Default)&amp;sys_request_id=" + id, c.Html);
            // With Singleline, ".*?" runs across lines from this template's anchor to the nearest
            // following input whose name ends in btnEdit, i.e. the edit button after that name.
            Match row = Regex.Match(c.Html, ">" + Regex.Escape(name) + "</a>.*?name=\"([^\"]*btnEdit)\"", RegexOptions.Singleline);
            // Clicks that button without overriding any field.
            c.Post(null, row.Groups[1].Value);
            Assert.Equal(name, c.Fields()["dialogInfo$textName"]);
            c.Post(new Dictionary<string, string> { { "dialogInfo$textName", "Laptop~setup" } }, "dialogInfo$btnUpdate");
            // "~" is refused with the message checked here.
            Assert.Contains("Name can only consist of Characters and Numbers.", c.Html);
            c.Post(new Dictionary<string, string> { { "dialogInfo$textName", renamed } }, "dialogInfo$btnUpdate");
            Assert.Equal(renamed, Db("SELECT sys_requesttemplate FROM requesttemplate WHERE sys_request_id=@id", new SqlParameter("@id", id)));
            // The delete passes the template's id in the field named textNameH.
            c.Post(new Dictionary<string, string> { { "dialogHidden$textNameH", id } }, "dialogDelConfirm$btnDel");
            Assert.DoesNotContain(">" + renamed + "</a>", c.Html);
            // No row is left, so the scalar lookup returns null.
            Assert.Null(Db("SELECT sys_requesttemplate FROM requesttemplate WHERE sys_request_id=@id", new SqlParameter("@id", id)));
        }

        /// <summary>
        /// Rows written to the asset database's AUDITTRAIL appear on the asset history page once
        /// the asset link setting is on.
        /// </summary>
        [Fact]
        public void AssetHistoryListsTheAuditTrail()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysAuditWizd.aspx");
            // The asset link is switched on first, and the setting must read "true".
            c.Post(new Dictionary<string, string> { { "ddAWLinkEnabled", "true" } }, "imgSave");
            Assert.Equal("true", Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appawenabled'"));
            // Next's upper bound is exclusive, so the asset id lies in 100000..999998.
            int asset = new Random().Next(100000, 999999);
            string ram = Unique("16 GB");
            // This insert goes through AssetDA.ConnectionString, the asset database, not the help
            // desk one used by Db.
            Database.Scalar(AssetDA.ConnectionString, "INSERT INTO AUDITTRAIL (_ASSETID, _DATETIME, _CATEGORY, _NAME, _OLDVALUE, _NEWVALUE) VALUES (@a, GETDATE(), 'Hardware|Memory', 'Total', '8 GB', @v)",
                new SqlParameter("@a", asset), new SqlParameter("@v", ram));
            c.Get("AWAssetHis.aspx?AssetID=" + asset);
            Assert.Contains("Asset Change History", c.Html);
            // The columns must appear in this order: the change kind, category, name, old value
            // and new value, with whitespace collapsed so ".*" can cross lines.
            Assert.Matches("Changed.*Hardware\\|Memory.*Total.*8 GB.*" + ram, Regex.Replace(c.Html, "\\s+", " "));
        }
            /// <summary>
            /// A field mapping for a random directory id needs an attribute, is stored once,
            /// refuses a duplicate and is deleted by field name.
            /// </summary>
            [Fact]
        public void DirectoryFieldMappingIsAddedOnceAndDeleted()
        {
            // No directory row is inserted; the id is only passed in the address, along with the
            // name "Local" that the heading shows.
            int ldap = new Random().Next(100000, 999999);
            SiteClient c = SiteClient.Analyst();
            c.Get("UtlImportADUserMapping.aspx?sys_ldap_id=" + ldap + "&sys_ldap_name=Local");
            Assert.Contains("Map Fields for Local", c.Html);
            string field = "sys_email";
            // The same dictionary is posted three times, changed in place between posts.
            var add = new Dictionary<string, string> { { "dialogHidden$textOP", "Add" }, { "dialogInfo$ddFieldName", field }, { "dialogInfo$textADAtt", "" } };
            c.Post(add, "dialogInfo$btnUpdate");
            Assert.Contains("Active Directory Attribute cannot be empty", c.Html);
            add["dialogInfo$textADAtt"] = "mail";
            c.Post(add, "dialogInfo$btnUpdate");
            Assert.Equal("mail", Db("SELECT sys_ad_attribute FROM directorymapping WHERE sys_ldap_id=@l AND sys_euser_attribute=@f", new SqlParameter("@l", ldap), new SqlParameter("@f", field)));
            // The unchanged post sends the same field again, which must be refused.
            c.Post(add, "dialogInfo$btnUpdate");
            Assert.Contains("A mapping for '" + field + "' already exists.", c.Html);
            // Deletion is keyed by the field name, not by a numeric id.
            c.Post(new Dictionary<string, string> { { "dialogHidden$textNameH", field } }, "dialogDelConfirm$btnDel");
            // No mapping at all is left for this directory id.
            Assert.Null(Db("SELECT sys_ad_attribute FROM directorymapping WHERE sys_ldap_id=@l", new SqlParameter("@l", ldap)));
        }
            /// <summary>
            /// The incoming mail test must report a wrong password and then a good one, and the
            /// save must store the server and return to the site list.
            /// </summary>
            [Fact]
        public void SiteMailSettingsTestTheMailboxAndAreSaved()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("UGSiteMail.aspx?sys_siteid=Main");
            Assert.Contains("Email settings for Site 'Main'", c.Html);
            var pop = new Dictionary<string, string> { { "textPop3Server", "127.0.0.1" }, { "textPop3Port", "110" }, { "textPop3Account", "helpdesk" }, { "textPop3Pass", "wrong" } };
            // The test button posts back with the POP3 values, so the check runs on what was
            // typed, not on what is stored. It expects a mailbox on the local machine whose
            // account and password are both "helpdesk".
            c.PostBack("lbTestIncoming", "", pop);
            Assert.Contains("Wrong password.", c.Html);
            pop["textPop3Pass"] = "helpdesk";
            c.PostBack("lbTestIncoming", "", pop);
            Assert.Contains("Successfully connected to the email account.", c.Html);
            // The server name has no space, e.g. "pop3f9a1c.localhost".
            string server = Unique("pop").Replace(" ", "") + ".localhost";
            c.Post(new Dictionary<string, string> { { "textPop3Server", server } }, "imgSave");
            // After the save the client ends on UGSite.aspx.
            Assert.EndsWith("UGSite.aspx", c.Final.AbsolutePath);
            Assert.Equal(server, Db("SELECT inemailpopserver FROM site WHERE sys_siteid='Main'"));
        }
            /// <summary>
            /// A problem inserted for 'enduser' opens for the end user client.
            /// </summary>
            [Fact]
        public void EndUserSeesTheProblemInfo()
        {
            string summary = Unique("Printer queue stalls");
            string id = Db("INSERT INTO problem (sys_problem_summary, sys_problem_status, sys_problemdate, sys_eusername) VALUES (@s, 1, GETDATE(), 'enduser'); SELECT SCOPE_IDENTITY()", new SqlParameter("@s", summary)).ToString();
            SiteClient c = SiteClient.EndUser();
            c.Get("EProblemInfo.aspx?sys_problem_id=" + id);
            // The page must not show its not-found message, and must show the summary.
            Assert.DoesNotContain("Couldn't find this Problem", c.Html);
            Assert.Contains(summary, c.Html);
        }

        /// <summary>
        /// Deleting through the end user's own problem page must not remove a task, cost or
        /// callback that belongs to another problem.
        /// </summary>
        [Fact]
        public void EndUserProblemPageDeletesNoTaskCostOrCallbackOfAnotherProblem()
        {
            string mine = Db("INSERT INTO problem (sys_problem_summary, sys_problem_status, sys_problemdate, sys_eusername) VALUES (@s, 1, GETDATE(), 'enduser'); SELECT SCOPE_IDENTITY()", new SqlParameter("@s", Unique("own problem"))).ToString();
            // This problem has no end user, and every row below hangs off it.
            string other = Db("INSERT INTO problem (sys_problem_summary, sys_problem_status, sys_problemdate) VALUES (@s, 1, GETDATE()); SELECT SCOPE_IDENTITY()", new SqlParameter("@s", Unique("other problem"))).ToString();
            // Flat triples: the item kind sent in textItemH, the table and key column for the
            // count query, and the new row's id. E.g. "cost", "costsummary WHERE sys_cost_id",
            // "12" counts with "SELECT COUNT(*) FROM costsummary WHERE sys_cost_id=@id".
            string[] rows = {
                "task", "action WHERE sys_action_id", Db("INSERT INTO action (sys_problem_id, sys_actionstatus, actiondesc, sys_actiondate) VALUES (@p, 0, 'check fan', GETDATE()); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", int.Parse(other))).ToString(),
                "cost", "costsummary WHERE sys_cost_id", Db("INSERT INTO costsummary (sys_problem_id, sys_cost_date, sys_cost_description, sys_cost_value) VALUES (@p, GETDATE(), 'fan', 4.5); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", int.Parse(other))).ToString(),
                "callback", "callback WHERE sys_callback_id", Db("INSERT INTO callback (sys_problem_id, sys_callback_datetime, sys_callback_note, sys_username, sys_enablereminder) VALUES (@p, GETDATE(), 'ring back', 'admin', 0); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", int.Parse(other))).ToString() };
            SiteClient c = SiteClient.EndUser();
            // Steps by three, one triple per pass.
            for (int i = 0; i < rows.Length; i += 3)
            {
                // Reopens the own problem page each pass so the postback carries that page's form.
                c.Get("EProblemInfo.aspx?sys_problem_id=" + mine);
                // Posts back on the delete confirm button with the other problem's item kind and
                // id in the hidden fields.
                c.PostBack("dialogDelConfirm$btnDel", "", new Dictionary<string, string> { { "textItemH", rows[i] }, { "textIdH", rows[i + 2] } });
                // The row must still be there, counted once.
                Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM " + rows[i + 1] + "=@id", new SqlParameter("@id", int.Parse(rows[i + 2])))));
            }
        }

        /// <summary>
        /// The export page links each table's export, and that link returns a CSV file.
        /// </summary>
        [Fact]
        public void TableExportListsEachTableWithItsExportLink()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("UtlExportTbl.aspx");
            // The page must hold exactly this export address for problemstatus.
            Assert.Equal("UtlGetExpFile.aspx?tbl=problemstatus", SiteClient.Link(c.Html, "UtlGetExpFile.aspx?tbl=problemstatus"));
            // The raw HttpClient is used so the response headers can be read.
            System.Net.Http.HttpResponseMessage r = c.Http.GetAsync("UtlGetExpFile.aspx?tbl=problemstatus").Result;
            Assert.EndsWith(".csv", r.Content.Headers.ContentDisposition.FileName);
            // The file opens with the quoted name of the table's first column.
            Assert.StartsWith("\"sys_problem_status\",", r.Content.ReadAsStringAsync().Result);
        }
            /// <summary>
            /// Reads the problem form's layout XML as stored, so checks see what a save wrote.
            /// </summary>
            private static string ProblemForm()
        {
            return (string)Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='problem'");
        }

        /// <summary>
        /// The problem form designer saves a moved field, a field's caption and width, and the page
        /// colour into the stored layout.
        /// </summary>
        [Fact]
        public void FormDesignerSavesPositionsAFieldAndThePage()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("FormDesigner.aspx?form=problem&reqclass=&brand=");
            string top = new Random().Next(300, 400).ToString();
            // The position is posted as "top,left": "345,230" is expected back as left="230"
            // top="345", left first.
            c.Post(new Dictionary<string, string> { { "ele_sys_field4", top + ",230" } }, "btnSave");
            Assert.Matches("<sys_field4 [^>]*left=\"230\" top=\"" + top + "\"", ProblemForm());

            // The designer page carries this field editor link, which the next check pins to its
            // exact address.
            string editor = SiteClient.Link(c.Html, "element=sys_field3");
            Assert.Equal("FormEditSysField.aspx?form=problem&reqclass=&brand=&element=sys_field3", editor);
            c.Get(editor);
            // The editor holds the element it edits in textEleH.
            Assert.Equal("sys_field3", c.Fields()["textEleH"]);
            c.Post(new Dictionary<string, string> { { "textCaption", "" } }, "imgSave");
            // An empty caption is refused with the message checked here.
            Assert.Contains("You must provide value for Caption field", c.Html);
            string width = new Random().Next(200, 300).ToString();
            // The width is random in 200..299, so only this save can produce the match.
            c.Post(new Dictionary<string, string> { { "textCaption", "Date" }, { "textPlainWidth", width } }, "imgSave");
            // A successful save returns to the designer.
            Assert.EndsWith("FormDesigner.aspx", c.Final.AbsolutePath);
            // Field 3 is stored with its width, then its caption, and stays bound to
            // sys_problemdate.
            Assert.Matches("<sys_field3 [^>]*width=\"" + width + "\" caption=\"Date\"[^>]*>sys_problemdate<", ProblemForm());

            c.Get(SiteClient.Link(c.Html, "FormEditPage.aspx"));
            // Next(16, 255) gives 16..254, written as two upper-case hex digits, "10".."FE", e.g.
            // "#EEEEA7".
            string colour = "#EEEE" + new Random().Next(16, 255).ToString("X2");
            c.Post(new Dictionary<string, string> { { "textPageColor", colour } }, "imgSave");
            // The colour is stored as pagecolor on the form's root element.
            Assert.Matches("<problem pagecolor=\"" + colour + "\"", ProblemForm());
        }
            /// <summary>
            /// The search form and quick info designers store a moved field's position in their own
            /// profile tables.
            /// </summary>
            [Fact]
        public void SearchAndQuickInfoDesignersSavePositions()
        {
            SiteClient c = SiteClient.Analyst();
            string left = new Random().Next(300, 400).ToString();
            c.Get("Home.aspx");
            // Home.aspx ends, for this client, on the request search form designer.
            Assert.Equal("/FormDesignerSrch.aspx?searchform=request", c.Final.PathAndQuery);
            Assert.Equal("FormEditSysField.aspx?searchform=request&element=sys_field1", SiteClient.Link(c.Html, "element=sys_field1"));
            // Again "top,left": "40,345" must be stored with left="345".
            c.Post(new Dictionary<string, string> { { "ele_sys_field1", "40," + left } }, "btnSave");
            Assert.Matches("<sys_field1 [^>]*left=\"" + left + "\"", (string)Db("SELECT sys_searchformprofile_xml FROM searchformprofile WHERE sys_searchformprofile_id='request'"));
            c.Get("FormDesignerQuk.aspx?quickinfo=enduser");
            // "8,345" must be stored as top="8" left="345", in that attribute order.
            c.Post(new Dictionary<string, string> { { "ele_displayfield1", "8," + left } }, "btnSave");
            Assert.Matches("<displayfield1 top=\"8\" left=\"" + left + "\"", (string)Db("SELECT sys_quickinfoprofile_xml FROM quickinfoprofile WHERE sys_quickinfoprofile_id='enduser'"));
        }
            /// <summary>
            /// A log file dropped in the export folder is listed for its flat file import and
            /// deleted from disk through the page.
            /// </summary>
            [Fact]
        public void FlatFileImportLogsAreListedAndDeleted()
        {
            // A random id keeps this log apart from others in the folder.
            int id = new Random().Next(100000, 999999);
            string dir = System.IO.Path.Combine(Database.Root, "web/Data/Export");
            System.IO.Directory.CreateDirectory(dir);
            // The name follows the pattern the page lists: "FlatFile", the id, an underscore and a
            // suffix, ending ".log".
            string log = "FlatFile" + id + "_20261214.log";
            System.IO.File.WriteAllText(System.IO.Path.Combine(dir, log), "row 1 imported");
            SiteClient c = SiteClient.Analyst();
            c.Get("UtlImportExternalFlatFileVWLog.aspx?sys_flatfile_id=" + id + "&sys_name=Staff");
            Assert.Contains("Import 'Staff' Logs", c.Html);
            Assert.Contains(">" + log + "</a>", c.Html);
            // Clicks the first delete button on the page, which is expected to be this log's.
            c.Post(null, Regex.Match(c.Html, "name=\"([^\"]*btnDel)\"").Groups[1].Value);
            Assert.DoesNotContain(log, c.Html);
            // The file itself must be gone, not just hidden from the list.
            Assert.False(System.IO.File.Exists(System.IO.Path.Combine(dir, log)));
        }
            /// <summary>
            /// An analyst opens an end user inserted directly and changes the surname shown in
            /// textsys_field3.
            /// </summary>
            [Fact]
        public void AnalystSavesAnEndUsersDetails()
        {
            string name = Unique("Customer").Replace(" ", "");
            Db("INSERT INTO euser (sys_eusername, sys_forename, sys_surname, sys_email, sys_siteid) VALUES (@n, 'Pat', 'Lee', 'pat@localhost', 'Main')", new SqlParameter("@n", name));
            SiteClient c = SiteClient.Analyst();
            c.Get("EUserInfoUser.aspx?sys_eusername=" + name);
            Assert.Equal("Lee", c.Fields()["textsys_field3"]);
            // The Save control is an image input found by its title, since its name is read from
            // the page.
            string save = Regex.Match(c.Html, "<input type=\"image\" name=\"([^\"]*)\" title=\"Save\"").Groups[1].Value;
            c.Post(new Dictionary<string, string> { { "textsys_field3", "Leeson" } }, save);
            Assert.Equal("Leeson", Db("SELECT sys_surname FROM euser WHERE sys_eusername=@n", new SqlParameter("@n", name)));
        }
            /// <summary>
            /// An end user rates a survey, is taken to the finish page, and the rating is stored.
            /// </summary>
            [Fact]
        public void EndUserAnswersASurvey()
        {
            // One batch: the request, then the survey linked to it through the request's
            // SCOPE_IDENTITY, then a final SCOPE_IDENTITY that now returns the survey's id, the
            // last identity insert in the batch.
            string id = Db("INSERT INTO request (sys_requestdate, sys_eusername) VALUES (GETDATE(), 'enduser'); INSERT INTO survey (sys_surveydate, sys_request_id) VALUES (GETDATE(), SCOPE_IDENTITY()); SELECT SCOPE_IDENTITY()").ToString();
            SiteClient c = SiteClient.EndUser();
            c.Get("EUserSurveyInfo.aspx?sys_survey_id=" + id);
            Assert.Contains(">Rating</span>", c.Html);
            string save = Regex.Match(c.Html, "<input type=\"image\" name=\"([^\"]*)\" title=\"Save\"").Groups[1].Value;
            // The drop-down's "4" is stored as sys_survey_rating_1.
            c.Post(new Dictionary<string, string> { { "ddsys_field1", "4" } }, save);
            Assert.EndsWith("EUserSurveyFin.aspx", c.Final.AbsolutePath);
            Assert.Equal(4, Convert.ToInt32(Db("SELECT sys_survey_rating_1 FROM survey WHERE sys_survey_id=@id", new SqlParameter("@id", id))));
        }
            /// <summary>
            /// An absence inserted with status 2 and "Admin" as approver is reviewed and set to
            /// status 1.
            /// </summary>
            [Fact]
        public void ApproverReviewsAnAbsence()
        {
            string id = Db("INSERT INTO userunavail (sys_username, sys_userunavail_startdatetime, sys_userunavail_enddatetime, sys_userunavailreason_id, sys_userunavail_note, sys_status_id, sys_approver) "
                + "VALUES ('Admin', GETDATE(), DATEADD(day, 1, GETDATE()), 'Holiday', @n, 2, 'Admin'); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", Unique("Away"))).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("UserAbsenceReview.aspx?id=" + id);
            Assert.Contains("Review Absence Request", c.Html);
            Assert.Equal("2", c.Fields()["cbStatus"]);
            c.Post(new Dictionary<string, string> { { "cbStatus", "1" } }, "imgSave");
            Assert.Contains("Saved.", c.Html);
            Assert.Equal(1, Convert.ToInt32(Db("SELECT sys_status_id FROM userunavail WHERE sys_userunavail_id=@id", new SqlParameter("@id", id))));
        }
    
        /// <summary>
        /// An attachment is served from the user's folder with an attachment header, and a path
        /// climbing out of it does not return the configuration file.
        /// </summary>
        [Fact]
        public void EndUserAttachmentIsServedOnlyFromItsFolder()
        {
            string user = Unique("attach").Replace(" ", "");
            // The folder is named after the user, under the web data folder.
            string dir = System.IO.Path.Combine(Database.Root, "web/Data/EnduserAttach", user);
            System.IO.Directory.CreateDirectory(dir);
            System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "notes.txt"), "printer serial 42");
            SiteClient c = SiteClient.Analyst();
            System.Net.Http.HttpResponseMessage r = c.Http.GetAsync("GetEuserAttachment.aspx?fn=notes.txt&sys_eusername=" + user).Result;
            Assert.Equal("printer serial 42", r.Content.ReadAsStringAsync().Result);
            Assert.Contains("attachment; filename=notes.txt", r.Content.Headers.ContentDisposition.ToString());
            // The "../../" name is URL-escaped so it reaches the page as one value.
            c.Get("GetEuserAttachment.aspx?fn=" + Uri.EscapeDataString("../../ConfigXML/config.xml") + "&sys_eusername=" + user);
            Assert.DoesNotContain("<config", c.Html);
            // Removes the folder and its file; this runs only when the checks before it pass.
            System.IO.Directory.Delete(dir, true);
        }
    
        /// <summary>
        /// The designer's hyperlink and image editors each add a new numbered element to the stored
        /// problem form.
        /// </summary>
        [Fact]
        public void FormDesignerAddsAHyperlinkAndAnImage()
        {
            SiteClient c = SiteClient.Analyst();
            string caption = Unique("Vendor portal");
            c.Get("FormDesigner.aspx?form=problem&reqclass=&brand=");
            // Opens the hyperlink editor through the link the designer page carries.
            c.Get(SiteClient.Link(c.Html, "FormEditHyperLink.aspx"));
            c.Post(new Dictionary<string, string> { { "textCaption", caption }, { "textURL", "http://127.0.0.1/portal" }, { "textLeft", "10" }, { "textTop", "500" } }, "imgSave");
            // Captures the new element's name, e.g. "hyperlink2", from the stored XML by its URL
            // and caption.
            Match link = Regex.Match(ProblemForm(), "<(hyperlink\\d+) [^>]*url=\"http://127.0.0.1/portal\"[^>]*>" + Regex.Escape(caption) + "<");
            Assert.True(link.Success);
            // The page returned after the save must link an editor for that same element.
            Assert.Contains("FormEditHyperLink.aspx?form=problem&amp;reqclass=&amp;brand=&amp;element=" + link.Groups[1].Value, c.Html);

            // Random top in 600..699 ties the image check to this save.
            string top = new Random().Next(600, 700).ToString();
            c.Get(SiteClient.Link(c.Html, "FormEditImage.aspx"));
            c.Post(new Dictionary<string, string> { { "textImgSrc", "Application_Images/logo.png" }, { "textLeft", "700" }, { "textTop", top }, { "textWidth", "120" }, { "textHeight", "40" } }, "imgSave");
            // The image is stored with left, top, width and height in that order and its source as
            // element text.
            Assert.Matches("<image\\d+ left=\"700\" top=\"" + top + "\" width=\"120\" height=\"40\">Application_Images/logo.png<", ProblemForm());
        }

        /// <summary>
        /// Saving a hyperlink for a result set must return to the result set designer; the admin's
        /// stored result set is put back afterwards.
        /// </summary>
        [Fact]
        public void ResultSetHyperlinkSaveGoesBackToTheResultSetDesigner()
        {
            // Saved first so the finally block can restore it whether or not the check fails.
            object rs = Db("SELECT sys_request_resultset_xml FROM [user] WHERE sys_username='admin'");
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("FormEditHyperLink.aspx?resultset=request");
                c.Post(new Dictionary<string, string> { { "textCaption", "Portal" } }, "imgSave");
                Assert.EndsWith("FormDesignerResultSet.aspx", c.Final.AbsolutePath);
            }
            finally
            {
                Db("UPDATE [user] SET sys_request_resultset_xml=@x WHERE sys_username='admin'", new SqlParameter("@x", rs));
            }
        }
    
        /// <summary>A postback like SiteClient.PostBack, encoded here: this page's view state is longer than Mono's form encoder takes.</summary>
        private static void LongPostBack(SiteClient c, string target, string field, string value)
        {
            // Starts from every field the current page holds, so view state and hidden values go
            // back unchanged.
            Dictionary<string, string> fields = c.Fields();
            fields["__EVENTTARGET"] = target;
            // A null value removes the field, which is how an unchecked checkbox is sent: left out
            // of the form.
            if (value == null) fields.Remove(field); else fields[field] = value;
            var body = new System.Text.StringBuilder();
            foreach (var kv in fields)
                body.Append(body.Length == 0 ? "" : "&").Append(System.Web.HttpUtility.UrlEncode(kv.Key)).Append('=').Append(System.Web.HttpUtility.UrlEncode(kv.Value));
            // The form's action is HTML-decoded, since '&' appears there as &amp;, and resolved
            // against the current address.
            string action = System.Web.HttpUtility.HtmlDecode(Regex.Match(c.Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            var r = c.Http.PostAsync(new Uri(c.Final, action), new System.Net.Http.StringContent(body.ToString(), System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
            // Final takes the response's request URI, so a followed redirect's address is kept;
            // Html then holds the new page for later calls.
            c.Final = r.RequestMessage.RequestUri;
            c.Html = r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// The end user request-created email switch is stored as "true" when ticked and "false"
        /// when cleared.
        /// </summary>
        [Fact]
        public void EmailNotificationSwitchIsSaved()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("LibEmailBodyRPC.aspx");
            // Finds the checkbox whose name ends in "$appemailenduserrequestcreated"; it is both
            // the postback target and the field.
            string box = Regex.Match(c.Html, "name=\"([^\"]*\\$appemailenduserrequestcreated)\"").Groups[1].Value;
            // "on" is the value a browser sends for a ticked checkbox without its own value.
            LongPostBack(c, box, box, "on");
            Assert.Equal("true", Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appemailenduserrequestcreated'"));
            LongPostBack(c, box, box, null);
            Assert.Equal("false", Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appemailenduserrequestcreated'"));
        }
    
        /// <summary>
        /// An asset inserted into the asset database is shown as a tree link with a frame for its
        /// pages.
        /// </summary>
        [Fact]
        public void AssetQuickInfoShowsTheAssetTree()
        {
            // Spaces become hyphens, e.g. "PC-3f9a1c", so the name goes into the address as is.
            string name = Unique("PC").Replace(" ", "-");
            Database.Scalar(AssetDA.ConnectionString, "INSERT INTO ASSETS (_NAME, _STOCKSTATUS, _LASTAUDIT) VALUES (@n, 1, GETDATE())", new SqlParameter("@n", name));
            SiteClient c = SiteClient.Analyst();
            c.Get("QukInfoAsset.aspx?sys_asset_id=" + name);
            // The link carries a numeric AssetID and the name as sys_asset_id.
            Assert.Matches("href=\"AWAssetInfo.aspx\\?AssetID=\\d+&amp;sys_asset_id=" + name + "\"[^>]*>" + name + "</a>", c.Html);
            Assert.Contains("<iframe name=\"AssetInfo\"", c.Html);   // the frame that its nodes open their pages in
        }
    
        /// <summary>
        /// The global request result set stores the posted page size as maxrows beside its width.
        /// </summary>
        [Fact]
        public void ResultSetSizeAndPageSizeAreSaved()
        {
            // Random 21..59, so only this save can match.
            string rows = new Random().Next(21, 60).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("FormEditRS.aspx?resultset=defaultrequest&global=true");
            // The page holds the result set it edits in textRessetH.
            Assert.Equal("defaultrequest", c.Fields()["textRessetH"]);
            c.Post(new Dictionary<string, string> { { "textPageSize", rows }, { "textWidth", "880" } }, "imgSave");
            // width must come before maxrows in the resultset element.
            Assert.Matches("<resultset [^>]*width=\"880\"[^>]*maxrows=\"" + rows + "\"", (string)Db("SELECT sys_resultsetprofile_xml FROM resultsetprofile WHERE sys_resultsetprofile_id='defaultrequest'"));
        }

        [Fact]
        public void EndUserSeesTheVisibleCommentsOfTheRequest()
        {
            // The new request's id is taken as the highest sys_request_id.
            string id = Db("INSERT INTO request (sys_requestdate, sys_requesttype_id, sys_eusername, sys_requeststatus, sys_requestclass_id) VALUES (GETDATE(), 'General', 'enduser', 1, '(Default)'); SELECT MAX(sys_request_id) FROM request").ToString();
            string shown = Unique("Printer replaced"), hidden = Unique("Internal note");
            // Two comments on the request: one visible to the end user, one not; the batch returns
            // the visible one's id.
            string cid = Db("INSERT INTO comments (sys_request_id, sys_commentdate, sys_commentsubject, sys_visible_euser, sys_comment_euser) VALUES (@r, GETDATE(), @s, 1, 'enduser'); "
                + "INSERT INTO comments (sys_request_id, sys_commentdate, sys_commentsubject, sys_visible_euser, sys_comment_user) VALUES (@r, GETDATE(), @h, 0, 'admin'); "
                + "SELECT sys_comment_id FROM comments WHERE sys_commentsubject=@s", new SqlParameter("@r", id), new SqlParameter("@s", shown), new SqlParameter("@h", hidden)).ToString();
            SiteClient c = SiteClient.EndUser();
            c.Get("EReqComment.aspx?CommentHTML=&sys_request_id=" + id);
            Assert.Contains(">" + shown + "</a>", c.Html);
            // The link's '&' characters are HTML-encoded as &amp;.
            Assert.Contains("EReqCommtInfo.aspx?inline=&amp;sys_comment_id=" + cid + "&amp;sys_request_id=" + id, c.Html);
            // The hidden comment's subject must not appear anywhere on the page.
            Assert.DoesNotContain(hidden, c.Html);
        }

        /// <summary>
        /// A report whose filter asks the user for a value shows the prompt, runs with an entered
        /// value, and refuses a missing date.
        /// </summary>
        [Fact]
        public void ReportAsksForItsFilterValuesAndRunsWithThem()
        {
            // {0} is the column, {1} the operator and {2} the prompt; the filter's parts are
            // separated by '&', written &amp; so the stored XML is well-formed.
            string layout = "<report><header/><detail><field1 heading=\"ID\">[request].[sys_request_id]</field1></detail><filter><filter1>[request].[{0}]&amp;[request].[{0}]|x&amp;{1}&amp;&amp;&amp;&amp;true&amp;{2}</filter1></filter></report>";
            // Both reports share this insert; the new id is the highest sys_report_id.
            string sql = "INSERT INTO report (sys_report_name, sys_report_group, sys_report_resaccess, sys_report_content) VALUES ('Asks 14', 'request', 'false', @x); SELECT MAX(sys_report_id) FROM report";
            // First report: sys_requesttype_id with "=" and the prompt "Which type".
            string id = Db(sql, new SqlParameter("@x", string.Format(layout, "sys_requesttype_id", "=", "Which type"))).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportUserDefineVal.aspx?sys_report_id=" + id);
            // The prompt is shown followed by its operator.
            Assert.Contains("Which type =", c.Html);
            // Takes the first text box on the page as the value box.
            string box = Regex.Match(c.Html, "<input type=\"text\" name=\"([^\"]*)\"").Groups[1].Value;
            c.Post(new Dictionary<string, string> { { box, "General" } }, "imgRun");
            Assert.EndsWith("ReportRun.aspx", c.Final.AbsolutePath);
            // The run page is reached with filterSetting=htUserDefineVal in its query.
            Assert.Contains("filterSetting=htUserDefineVal", c.Final.Query);

            // Second report filters the request date with ">", passed already escaped as &gt; so
            // the XML stays valid.
            id = Db(sql, new SqlParameter("@x", string.Format(layout, "sys_requestdate", "&gt;", "Logged after"))).ToString();
            c.Get("ReportUserDefineVal.aspx?sys_report_id=" + id);
            // Running with no date must be refused with the prompt named in the message.
            c.Post(null, "imgRun");
            Assert.Contains("Please input valid date for Logged after", c.Html);
        }

        /// <summary>
        /// Applying a template writes its request type into the script arrays the request form
        /// reads.
        /// </summary>
        [Fact]
        public void TemplateValuesAreHandedToTheRequestForm()
        {
            string type = Unique("Laptop").Replace(" ", "");
            string id = Db("INSERT INTO requesttemplate (sys_requesttemplate, sys_requestclass_id, sys_requesttype_id) VALUES ('Apply 14', '(Default)', @t); SELECT SCOPE_IDENTITY()", new SqlParameter("@t", type)).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("SelReqTemplateApply.aspx?templateid=" + id);
            // \1 ties both arrays to the same index, e.g.
            // arrCtrlID[3]='sys_requesttype_id';arrVal[3]='Laptop3f9a1c';.
            Assert.Matches("arrCtrlID\\[(\\d+)\\]='sys_requesttype_id';arrVal\\[\\1\\]='" + type + "';", c.Html);
        }

        /// <summary>
        /// With end user self-maintenance allowed, a new visitor registers after two refused names
        /// and can later change their surname.
        /// </summary>
        [Fact]
        public void EndUserRegistersAndKeepsTheirDetails()
        {
            string name = Unique("self").Replace(" ", "");
            SiteClient admin = SiteClient.Analyst();
            admin.Get("SysSecurity.aspx");
            // The setting is switched on first; the finally block sets it to "false" even if a
            // check fails.
            admin.Post(new Dictionary<string, string> { { "ddAllowEUserMtDetl", "true" } }, "imgSave");
            try
            {
                // A client made with the plain constructor, not through Analyst or EndUser.
                SiteClient c = new SiteClient();
                c.Get("EUserInfo.aspx?form=enduser&brand=");
                string save = Regex.Match(c.Html, "<input type=\"image\" name=\"([^\"]*)\" title=\"Save\"").Groups[1].Value;
                // Going by the checks below, field1 is the username, field2 the password and
                // field3 the forename.
                var form = new Dictionary<string, string> { { "textsys_field1", "" }, { "textsys_field2", "pw14" }, { "textsys_field3", "Sam" } };
                c.Post(form, save);
                Assert.Contains("username cannot be empty.", c.Html);
                form["textsys_field1"] = "enduser";
                c.Post(form, save);
                // 'enduser' is taken, so the name must be refused.
                Assert.Contains("You already have this username established.", c.Html);
                form["textsys_field1"] = name;
                c.Post(form, save);
                // A good registration ends on LoginEUserTrans.aspx.
                Assert.EndsWith("LoginEUserTrans.aspx", c.Final.AbsolutePath);
                Assert.Equal("Sam", Db("SELECT sys_forename FROM euser WHERE sys_eusername=@n", new SqlParameter("@n", name)));

                c.Get("EUserInfo.aspx?form=enduser&brand=");
                // The same client now sees its own username, so the page opens on the registered
                // account.
                Assert.Equal(name, c.Fields()["textsys_field1"]);
                // The password is sent again with the new surname in textsys_field4.
                c.Post(new Dictionary<string, string> { { "textsys_field2", "pw14" }, { "textsys_field4", "Samson" } }, save);
                Assert.Equal("Samson", Db("SELECT sys_surname FROM euser WHERE sys_eusername=@n", new SqlParameter("@n", name)));
            }
            finally
            {
                admin.Get("SysSecurity.aspx");
                admin.Post(new Dictionary<string, string> { { "ddAllowEUserMtDetl", "false" } }, "imgSave");
            }
        }
    }
}
