/*
 * Serves an admin page that lists email notification templates in four grids, for requests,
 * problems, changes and miscellaneous mail, and lets the admin switch their enable and signature
 * settings and edit each template's subject and HTML body. Grid rows are built in memory by the
 * Prepare*Data methods and drawn by the nested ITemplate classes, which read each row's Heading,
 * Email, Setting, SettingSignature and MailType values to decide which controls to create. An edit
 * button loads an XML file from the emailbodies folder into textSubject and htmlBody, records the
 * file name, grid kind and request class in the hidden textEmailH, textRPCH and textReqClassH
 * boxes, fills the field picker and opens dialogMailBody. btnSaveBody_Click reads those hidden
 * boxes back to write the edited text into the same file, so an edit click has to come before a
 * save. Enable and signature controls post back on change and write their setting at once through
 * the data access classes.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;
using System.Xml;
using System.IO;

public partial class LibEmailBodyRPC : System.Web.UI.Page
{
    /// <summary>
    /// Runs on first loads and on postbacks. The first-load-only block hides the editor dialog and
    /// sets the tab caption, while InitGrid sits outside that block so the buttons, checkboxes and
    /// dropdowns created by the grid templates, with their event handlers attached, exist again
    /// when a postback event is raised later in the page cycle.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Called before any setting is read or any grid is built, so nothing else on the page runs
        // ahead of it.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            // Compared as an exact, case-sensitive string, so any value other than "true",
            // including "True", hands the first load to LibEmailBody.aspx. Server.Transfer ends
            // processing of this page, so InitGrid is not reached in that case. Postbacks skip
            // this check.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Server.Transfer("LibEmailBody.aspx");
            }
            // The editor dialog starts hidden; the edit buttons in the grid templates set it to
            // Normal and btnSaveBody_Click hides it again after saving.
            dialogMailBody.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            // The first tab is captioned with the apprequestterm application value; ToString is
            // called on it directly, so that application entry has to exist when the page first
            // loads.
            wtMain.Tabs[0].Text = Application["apprequestterm"].ToString();
        }
        // The DataSets bound here are rebuilt from code on each call, so the rows shown come from
        // this class on every pass rather than from state carried over from an earlier request.
        InitGrid();

        LayUtil.SetHtmlEditorPath(Page, htmlBody);
        // MakeUrlsAbsolute makes the Telerik editor rewrite relative links and image sources in
        // the edited HTML as absolute URLs, so links kept in a saved template do not depend on
        // this page's location.
        htmlBody.EnableFilter(Telerik.Web.UI.EditorFilters.MakeUrlsAbsolute);

    }

    /// <summary>
    /// Turns a template name into the full path of &lt;name&gt;.xml inside the emailbodies folder
    /// under DataCommon.DataFolder, and rejects any name that resolves outside that folder. Both
    /// paths go through MapPath and then Path.GetFullPath, which collapses ".." segments, so the
    /// check compares real locations: a name of "../x" resolves to x.xml beside the emailbodies
    /// folder, fails the prefix test and raises an HTTP 400 HttpException. It is static so the
    /// nested templates can call it; all four edit-button handlers and btnSaveBody_Click go through
    /// it.
    /// </summary>
    private static string GetEmailBodyFile(string strName)
    {
        // The folder is resolved the same way as the file so the two strings share one form, with
        // the same separators and casing rules, for the prefix comparison below.
        string strFolder = Path.GetFullPath(System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.DataFolder + "emailbodies/"));
        string strFile = Path.GetFullPath(System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.DataFolder + "emailbodies/" + strName + ".xml"));
        // Adds a trailing separator so the prefix test needs a whole folder name: without it, a
        // file in a sibling folder such as emailbodies2 would start with the folder path and pass.
        if (!strFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            strFolder += Path.DirectorySeparatorChar;
        }
        // Compared ordinally and case-insensitively, in line with how Windows file paths compare;
        // a name that lands outside the folder stops the request here before any file is opened.
        if (!strFile.StartsWith(strFolder, StringComparison.OrdinalIgnoreCase))
        {
            throw new HttpException(400, "Invalid email body name");
        }
        return strFile;
    }

    /// <summary>
    /// Builds the columns of each grid and then binds it to a freshly built DataSet. The columns
    /// have to be in place before DataBind because each template's InstantiateIn runs per row
    /// during binding and creates that row's controls then. It is public and Page_Load calls it on
    /// every pass that gets past the apprpclevel check.
    /// </summary>
    public void InitGrid()
    {
        // The request grid has one edit column per request class, so it has its own column
        // builder; the other three grids share one layout through builders that take the grid as a
        // parameter and differ only in the Edit template they install.
        CreateReqColumns();
        dgReq.DataSource = PrepareReqData();
        dgReq.DataBind();

        CreateProblemColumns(dgProblem);
        dgProblem.DataSource = PrepareProblemData();
        dgProblem.DataBind();

        CreateChangeColumns(dgChange);
        dgChange.DataSource = PrepareChangeData();
        dgChange.DataBind();

        CreateMiscColumns(dgMisc);
        dgMisc.DataSource = PrepareMiscData();
        dgMisc.DataBind();

        // Applied after all four grids are bound, once their template controls have been created.
        LayUtil.SetFont(form1, Application);

    }

    /// <summary>
    /// Ensures the request grid has its three fixed template columns followed by one edit column
    /// per request class. Each column is looked up by key and only appended when the lookup returns
    /// null, so a repeated call against a grid that still has its columns adds no duplicates; the
    /// ItemTemplate and width are reassigned on each call either way. The fixed columns are set to
    /// 33%, 10% and 10%; the per-class columns get no width here.
    /// </summary>
    private void CreateReqColumns()
    {
        Infragistics.Web.UI.GridControls.TemplateDataField col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dgReq.Columns["EmailBodies"];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = "EmailBodies";
            newcol.Header.Text = "Email Bodies";
            dgReq.Columns.Add(newcol);
        }

        // Read again by key so col1 refers to the column whether it already existed or was just
        // added above.
        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dgReq.Columns["EmailBodies"];
        col1.ItemTemplate = new HeadingTemplate();
        col1.Width = new Unit("33%");

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dgReq.Columns["Setting"];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = "Setting";
            newcol.Header.Text = "Enable";
            dgReq.Columns.Add(newcol);
        }
        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dgReq.Columns["Setting"];
        // CheckTemplate is handed the page so its change handlers can reach Page.Application when
        // they save a setting.
        col1.ItemTemplate = new CheckTemplate(this);
        col1.Width = new Unit("10%");

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dgReq.Columns["SettingSignature"];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = "SettingSignature";
            newcol.Header.Text = "Signature";
            dgReq.Columns.Add(newcol);
        }
        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dgReq.Columns["SettingSignature"];
        // The signature checkbox only appears on rows whose SettingSignature is non-empty; rows
        // that never set that column hold DBNull, which ToString turns into an empty string.
        col1.ItemTemplate = new CheckTemplateSignature(this);
        col1.Width = new Unit("10%");

        // Each request class row becomes one edit column, in the order GetReqClass returns them;
        // with no rows the grid shows only the three fixed columns and no request template can be
        // edited from it.
        DataSet ds = LibReqClassDA.GetReqClass("");
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // The class id becomes the column key and is handed to EditTemplate, the description
            // becomes the header; both are read with ToString, so a DBNull field gives an empty
            // string.
            AddColumn(dr["sys_requestclass_id"].ToString(), dr["sys_requestclass_desc"].ToString());
        }

    }

    /// <summary>
    /// Adds or reuses the edit column keyed by a request class id. If the key already exists, for
    /// instance because two classes share an id or an id equals one of the fixed keys, that column
    /// keeps its first header text and only its template is replaced, so the last call decides
    /// which class id its buttons carry.
    /// </summary>
    private void AddColumn(string strReqClass, string strReqDesc)
    {
        Infragistics.Web.UI.GridControls.TemplateDataField col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dgReq.Columns[strReqClass];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = strReqClass;
            newcol.Header.Text = strReqDesc;
            dgReq.Columns.Add(newcol);
        }

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dgReq.Columns[strReqClass];
        // The template keeps the class id, so each button in this column opens and saves the
        // subject and body elements tagged with that request class.
        col1.ItemTemplate = new EditTemplate(strReqClass, this);

    }

    /// <summary>
    /// Builds the in-memory list of request-side notifications shown in the request grid. Each row
    /// is either a heading (Heading "Y"), drawn bold with no edit button, or an item (Heading "N")
    /// with an edit button. Email is the template file name passed to GetEmailBodyFile, Setting the
    /// key behind the Enable control, SettingSignature the key behind the Signature checkbox, and
    /// MailType the extra table offered in the field picker. A few Setting keys are picked out by
    /// CheckTemplate and get a dropdown instead of a checkbox.
    /// </summary>
    private DataSet PrepareReqData()
    {
        //Prepare Data
        DataSet ds = new DataSet();

        // All four Prepare methods use this table name and the same six string columns, because
        // the same template classes read these column names from every grid.
        DataTable table = new DataTable("EmailBodyItem");

        DataColumn column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "ItemName";
        column.AutoIncrement = false;
        column.Caption = "EmailBody";
        // Marked read-only: the rows are display data that the templates only read and nothing
        // writes back into them.
        column.ReadOnly = true;
        column.Unique = false;
        // Add the Column to the DataColumnCollection.
        table.Columns.Add(column);

        // Create second column.
        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "Heading";
        column.AutoIncrement = false;
        column.Caption = "Heading";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "Email";
        column.AutoIncrement = false;
        column.Caption = "Email";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "Setting";
        column.AutoIncrement = false;
        column.Caption = "Setting";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "MailType";
        column.AutoIncrement = false;
        column.Caption = "MailType";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "SettingSignature";
        column.AutoIncrement = false;
        column.Caption = "SettingSignature";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        ds.Tables.Add(table);

        // Most request rows use "request" as MailType, which EditTemplate does not add to the
        // field picker again because "request" is already its first entry; rows with another
        // value, such as "action" or "comments", add that table as a fourth entry.
        string strMailType = "request";
        DataRow row;
        
        // Heading rows with an empty Setting show neither an Enable control nor an edit button;
        // only the bold label appears.
        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " Creation";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is created By Analyst (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        // Email names the file: this row edits req_created_euser.xml in the emailbodies folder,
        // and Setting is the key its Enable checkbox reads and writes.
        row["Email"] = "req_created_euser";
        row["Setting"] = "appemailenduserrequestcreated";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailenduserrequestcreatedsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is created By End User (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_created_by_euser";
        row["Setting"] = "appemailenduserrequestcreatedeuser";
        row["MailType"] = strMailType;
        // Both creation rows share one signature key, so ticking the Signature box on either row
        // writes the same setting and both rows show the same state after the next bind.
        row["SettingSignature"] = "appemailenduserrequestcreatedsignature";
        table.Rows.Add(row);

        // Headings still carry a MailType, but since the edit templates only add buttons to "N"
        // rows the value has no effect on them.
        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " Assignment & Closure";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is assigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_assign_user";
        row["Setting"] = "appemailassignuserflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailassignuserflagsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is assigned (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_assign_enduser";
        row["Setting"] = "appemailassignenduserflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailassignenduserflagsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is auto assigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_autoassign_user";
        row["Setting"] = "appemailautoassignuserflag";
        row["MailType"] = strMailType;
        // No SettingSignature is assigned, so the column stays DBNull and this row shows no
        // Signature checkbox.
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is auto assigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_autoassign_usergroup";
        row["Setting"] = "appemailautoassignusergroupflag";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is auto assigned (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_autoassign_enduser";
        row["Setting"] = "appemailautoassignenduserflag";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has changed Priority (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_changepriority_enduser";
        // The priority-change row uses its own setting key, appemaileuserchangestatus, not the
        // status-change key used further down.
        row["Setting"] = "appemaileuserchangestatus";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemaileuserchangestatussignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is closed (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_close_enduser";
        row["Setting"] = "appemailcloseenduserflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailcloseenduserflagsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is closed (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_close_usergroup";
        row["Setting"] = "appemailcloseusergroupflag";
        row["MailType"] = strMailType;
        // An empty SettingSignature has the same effect as leaving it unset:
        // CheckTemplateSignature skips rows whose value is empty.
        row["SettingSignature"] = "";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is closed (Notify " + Application["apprequestterm"] + " Owner)";
        row["Heading"] = "N";
        row["Email"] = "req_close_requestowner";
        row["Setting"] = "appemailcloseownerflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has changed status (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_changestatus_enduser";
        // CheckTemplate treats this Setting key specially: instead of a checkbox the Enable column
        // shows a multi-select dropdown of request statuses, and the flag itself is derived from
        // the statuses ticked there.
        row["Setting"] = "appemailchangestatusenduserflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailchangestatusenduserflagsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has changed status (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_changestatus_usergroup";
        row["Setting"] = "appemailchangestatususergroupflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has changed status (Notify " + Application["apprequestterm"] + " Owner)";
        row["Heading"] = "N";
        row["Email"] = "req_changestatus_requestowner";
        // The owner counterpart of the status dropdown above: CheckTemplate builds
        // ddReqestOwnerChg for this key and preselects from sys_status_ownervalue instead of
        // sys_status_value.
        row["Setting"] = "appemailchangestatusrequestownerflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "New " + Application["appenduserterm"] + " " + Application["apprequestterm"] + " is unassigned (Notify specified " + Application["appuserterm"] + " group)";
        row["Heading"] = "N";
        row["Email"] = "req_newunassigned_usergroup";
        // For this key the Enable column shows a dropdown of analyst groups whose selected value
        // is the stored setting, rather than an on/off checkbox.
        row["Setting"] = "appemailnewrequsergroup";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " assigned to " + Application["appuserterm"] + " Group";
        row["Heading"] = "N";
        row["Email"] = "req_assign_usergroup";
        row["Setting"] = "appemailassignusergroupflag";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " Escalation";
        row["Heading"] = "Y";
        row["Email"] = "";
        // A heading can still carry a Setting: CheckTemplate draws an Enable checkbox on this bold
        // row, while the escalation rows below, whose Setting is empty, have no Enable control of
        // their own.
        row["Setting"] = "appemailescflag";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has missed respond by point (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "req_esc0_spec";
        // Escalation rows have an edit button but no Enable or Signature control.
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has reached escalation point 1 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "req_esc1_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has reached escalation point 2 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "req_esc2_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has reached escalation point 3 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "req_esc3_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has expired (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "req_exp_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has missed respond by point & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc0_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has reached escalation point 1 & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc1_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has reached escalation point 2 & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc2_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has reached escalation point 3 & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc3_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has expired & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_exp_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has missed respond by point & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc0_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has reached escalation point 1 & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc1_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has reached escalation point 2 & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc2_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has reached escalation point 3 & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc3_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has expired & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_exp_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has reached escalation point 1 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "action_esc1_spec";
        row["Setting"] = "";
        // Action escalation rows sit in the request grid but carry MailType "action", so the field
        // picker offers the action table alongside request, user and euser.
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has reached escalation point 2 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "action_esc2_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has reached escalation point 3 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "action_esc3_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has expired (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "action_exp_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appcommentterm"];
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "comments";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has " + Application["appcommentterm"] + " assigned from " + Application["appenduserterm"] + " (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "comment_add_notify_user";
        row["Setting"] = "appemailuserendusercomment";
        row["MailType"] = "comments";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has " + Application["appcommentterm"] + " assigned from " + Application["appuserterm"] + " (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "comment_add_notify_enduser";
        row["Setting"] = "appemailenduserusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailenduserusercommentsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has " + Application["appcommentterm"] + " assigned from " + Application["appuserterm"] + " (Notify Additional " + Application["appuserterm"] + "s)";
        row["Heading"] = "N";
        row["Email"] = "comment_add_notify_additional_user";
        row["Setting"] = "appemailadditionaluserusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailadditionaluserusercommentsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has " + Application["appcommentterm"] + " assigned from " + Application["appuserterm"] + " (Notify Additional " + Application["appenduserterm"] + "s)";
        row["Heading"] = "N";
        row["Email"] = "comment_add_notify_additional_enduser";
        row["Setting"] = "appemailadditionalenduserusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailadditionalenduserusercommentsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has " + Application["appcommentterm"] + " assigned from " + Application["appuserterm"] + " (Notify External)";
        row["Heading"] = "N";
        row["Email"] = "comment_add_notify_additional_external";
        row["Setting"] = "appemailadditionalexternalusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailadditionalexternalusercommentsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " Notification";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " is assigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "action_assign_notify";
        row["Setting"] = "appemailuserassignaction";
        row["MailType"] = "action";
        row["SettingSignature"] = "appemailuserassignactionsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " is due (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "action_due_notify";
        row["Setting"] = "appemailuseractionremind";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appsurveyterm"] + " Notification";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        // MailType is empty on this heading; no button is built for it, so the empty value never
        // reaches the field picker.
        row["MailType"] = "";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appsurveyterm"] + " Notfication (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "survey";
        row["Setting"] = "appemailendusersurveyflag";
        // "survey" becomes the fourth table in the field picker when this row's template is
        // edited.
        row["MailType"] = "survey";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Email Acknowledgement";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Email " + Application["apprequestterm"] + " Acknowledgement (End User)";
        row["Heading"] = "N";
        row["Email"] = "requestacknow";
        // The acknowledgement rows use settings prefixed inemail rather than appemail;
        // CheckTemplate treats them like any other key and draws a checkbox.
        row["Setting"] = "inemailnewreqacknowledge";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Email " + Application["appcommentterm"] + " Acknowledgement (End User)";
        row["Heading"] = "N";
        row["Email"] = "commentacknow";
        row["Setting"] = "inemailcommentacknowledge";
        row["MailType"] = "comments";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Email " + Application["appcommentterm"] + " Acknowledgement (Analyst)";
        row["Heading"] = "N";
        row["Email"] = "commentacknow_analyst";
        row["Setting"] = "inemailcommentacknowledgeanalyst";
        row["MailType"] = "comments";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Callback Prompt";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "";
        table.Rows.Add(row);

        row = table.NewRow();
        // The item row repeats its heading's text, so the dialog caption built from its Title
        // reads the same as the heading.
        row["ItemName"] = "Callback Prompt";
        row["Heading"] = "N";
        row["Email"] = "callback_prompt";
        row["Setting"] = "callbackprompt";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " Overflow";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Email " + Application["appuserterm"] + " " + Application["apprequestterm"] + " Overflow";
        row["Heading"] = "N";
        row["Email"] = "req_overflow_user";
        // The overflow rows have no Setting or SettingSignature, so only their templates can be
        // edited here.
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Email " + Application["appsiteterm"] + " " + Application["apprequestterm"] + " Overflow";
        row["Heading"] = "N";
        row["Email"] = "req_overflow_site";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Email " + Application["appuserterm"] + " Group " + Application["apprequestterm"] + " Overflow";
        row["Heading"] = "N";
        row["Email"] = "req_overflow_analgroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        // The returned DataSet is bound straight to dgReq; the row order here is the display
        // order.
        return ds;
    }
    /// <summary>
    /// Writes the dialog's subject and body back into the XML file named by textEmailH, with
    /// textRPCH choosing between two rules. For the request grid ("request") only subject and body
    /// elements whose reqclass equals the class are touched; a non-default class saved with an
    /// empty subject or body has that element removed, and a class with no matching element gets a
    /// new one appended. For the Problem, Change and Misc grids every subject element takes the new
    /// subject and every body element the new body, and nothing is appended.
    /// </summary>
    protected void btnSaveBody_Click(object sender, ImageClickEventArgs e)
    {
        // Updates HTML body

        string strMailType = textReqClassH.Text;
        // A class of "(default)", in any letter case, maps to the empty string because
        // GetAttribute returns "" for an element with no reqclass attribute, so the default class
        // matches the untagged elements.
        if (textReqClassH.Text.ToLower() == "(default)")
        {
            strMailType = "";
        }

        // Open email body file
        string strEmailFile = GetEmailBodyFile(textEmailH.Text);
        XmlDocument doc = new XmlDocument();
        // With XmlResolver null, Load does not fetch external DTDs or entities referenced by the
        // file.
        doc.XmlResolver = null;
        doc.Load(strEmailFile);

        // update or create required request class subject and body
        bool UpdSubject = false;
        // These flags record whether an element for the class was found, even one then marked for
        // removal, so the append step below only runs when there was no match at all.
        bool UpdBody = false;

        // Only one removal target of each kind is kept: if several elements match and the new text
        // is empty, only the last of them is removed and the others keep their old text.
        XmlNode bodyDel = null;
        XmlNode subjectDel = null;

        // Every child of the root is cast to XmlElement, so a template file must hold only
        // elements there; whitespace is dropped on load by default, but a comment node would make
        // the cast throw. Elements other than subject and body are left alone.
        foreach (var node in doc.DocumentElement.ChildNodes)
        {
            if (((XmlElement)node).Name == "subject")
            {
                // textRPCH holds "request" only after an edit from the request grid; the other
                // grids set "Problem", "Change" or "Misc", which take this branch and overwrite
                // each subject element whatever its reqclass.
                if (textRPCH.Text != "request")
                {
                    ((XmlElement)node).InnerText = textSubject.Text;
                }
                else
                {
                    string strNodeReqClass = ((XmlElement)node).GetAttribute("reqclass");
                    // Example: saving class "3" updates <subject reqclass="3">, and saving
                    // "(default)" updates the <subject> with no attribute; subjects of other
                    // classes are untouched.
                    if (((XmlElement)node).GetAttribute("reqclass") == strMailType)
                    {
                        // A subject that is blank after Trim marks a non-default class's element
                        // for removal; once both the class's subject and body are gone,
                        // EditTemplate shows the default ones for that class. On the default class
                        // a blank subject leaves the existing text unchanged.
                        if (textSubject.Text.Trim() != "")
                        {
                            ((XmlElement)node).InnerText = textSubject.Text;
                        }
                        else if (strMailType != "")
                        {
                            subjectDel = ((XmlElement)node);
                        }
                        UpdSubject = true;
                    }
                }
            }
            else if (((XmlElement)node).Name == "body")
            {
                // On non-request templates the body is first set from htmlBody.Content. The reqclass
                // check below still runs for them, and a body without the attribute matches "" and
                // is then set again from htmlBody.Content.
                if (textRPCH.Text != "request")
                {
                    ((XmlElement)node).InnerText = htmlBody.Content;
                }
                string strNodeReqClass = ((XmlElement)node).GetAttribute("reqclass");
                // Same matching as for subjects. The requested class comes from textReqClassH,
                // which only the request grid's edit buttons set, so for the other grids this
                // match depends on whatever that box still holds.
                if (((XmlElement)node).GetAttribute("reqclass") == strMailType)
                {
                    // Blankness is judged on the editor's raw content trimmed of whitespace;
                    // markup alone, such as an empty paragraph tag, counts as non-blank and is
                    // saved.
                    if (htmlBody.Content.Trim() != "")
                    {
                        ((XmlElement)node).InnerText = htmlBody.Content;
                    }
                    else if (strMailType != "")
                    {
                        bodyDel = ((XmlElement)node);
                    }
                    UpdBody = true;
                }
            }
        }

        // Removal happens after the loop so the root's child list is not changed while it is being
        // enumerated.
        if (bodyDel != null)
        {
            doc.DocumentElement.RemoveChild(bodyDel);
        }
        if (subjectDel != null)
        {
            doc.DocumentElement.RemoveChild(subjectDel);
        }

        // Only the request grid adds elements: a class seen for the first time gets its own
        // subject and body tagged with the textReqClassH value as typed, even when the subject or
        // body text is empty.
        if (textRPCH.Text == "request")
        {
            if (UpdSubject == false)
            {
                // Add required subject in
                XmlElement newElem = doc.CreateElement("subject");
                newElem.SetAttribute("reqclass", textReqClassH.Text);
                newElem.InnerText = textSubject.Text;
                doc.DocumentElement.AppendChild(newElem);
            }

            if (UpdBody == false)
            {
                // Add required body in
                XmlElement newElem = doc.CreateElement("body");
                newElem.SetAttribute("reqclass", textReqClassH.Text);
                newElem.InnerText = htmlBody.Content;
                doc.DocumentElement.AppendChild(newElem);
            }
        }
        // Save writes the whole document back over the same path that GetEmailBodyFile checked on
        // load.
        doc.Save(strEmailFile);
        // Hidden only after Save returns; an exception from GetEmailBodyFile, Load or Save ends
        // the handler before this line.
        dialogMailBody.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    /// <summary>
    /// Gives the problem grid its label, Enable, Signature and Edit columns, adding each only if
    /// its key is missing and reassigning template and width each time. Unlike the request grid
    /// there is a single Edit column, so problem templates have no per-class variants; widths are
    /// 50%, 8%, 8% and 10%.
    /// </summary>
    private void CreateProblemColumns(Infragistics.Web.UI.GridControls.WebDataGrid dg)
    {
        Infragistics.Web.UI.GridControls.TemplateDataField col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["EmailBodies"];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = "EmailBodies";
            newcol.Header.Text = "Email Bodies";
            dg.Columns.Add(newcol);
        }

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["EmailBodies"];
        // HeadingTemplate needs no page reference: it only reads the row and adds a label.
        col1.ItemTemplate = new HeadingTemplate();
        col1.Width = new Unit("50%");

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["Setting"];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = "Setting";
            newcol.Header.Text = "Enable";
            dg.Columns.Add(newcol);
        }
        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["Setting"];
        col1.ItemTemplate = new CheckTemplate(this);
        col1.Width = new Unit("8%");

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["SettingSignature"];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = "SettingSignature";
            newcol.Header.Text = "Signature";
            dg.Columns.Add(newcol);
        }
        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["SettingSignature"];
        col1.ItemTemplate = new CheckTemplateSignature(this);
        col1.Width = new Unit("8%");

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["Edit"];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = "Edit";
            newcol.Header.Text = "Edit";
            dg.Columns.Add(newcol);
        }

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["Edit"];
        // EditProblemTemplate's click handler sets textRPCH to "Problem", which sends a later save
        // through the branch of btnSaveBody_Click that rewrites every subject and body.
        col1.ItemTemplate = new EditProblemTemplate(this);
        col1.Width = new Unit("10%");

    }

    /// <summary>
    /// Same column layout and widths as CreateProblemColumns; only the Edit column's template
    /// differs, EditChangeTemplate, whose field picker adds the changeuser and changestatus lists.
    /// </summary>
    private void CreateChangeColumns(Infragistics.Web.UI.GridControls.WebDataGrid dg)
    {
        Infragistics.Web.UI.GridControls.TemplateDataField col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["EmailBodies"];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = "EmailBodies";
            newcol.Header.Text = "Email Bodies";
            dg.Columns.Add(newcol);
        }

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["EmailBodies"];
        col1.ItemTemplate = new HeadingTemplate();
        col1.Width = new Unit("50%");

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["Setting"];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = "Setting";
            newcol.Header.Text = "Enable";
            dg.Columns.Add(newcol);
        }
        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["Setting"];
        col1.ItemTemplate = new CheckTemplate(this);
        col1.Width = new Unit("8%");

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["SettingSignature"];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = "SettingSignature";
            newcol.Header.Text = "Signature";
            dg.Columns.Add(newcol);
        }
        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["SettingSignature"];
        col1.ItemTemplate = new CheckTemplateSignature(this);
        col1.Width = new Unit("8%");

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["Edit"];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = "Edit";
            newcol.Header.Text = "Edit";
            dg.Columns.Add(newcol);
        }

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["Edit"];
        col1.ItemTemplate = new EditChangeTemplate(this);
        col1.Width = new Unit("10%");

    }

    /// <summary>
    /// Same layout again with EditMiscTemplate in the Edit column; that template hides the field
    /// picker panel when it opens the dialog.
    /// </summary>
    private void CreateMiscColumns(Infragistics.Web.UI.GridControls.WebDataGrid dg)
    {
        Infragistics.Web.UI.GridControls.TemplateDataField col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["EmailBodies"];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = "EmailBodies";
            newcol.Header.Text = "Email Bodies";
            dg.Columns.Add(newcol);
        }

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["EmailBodies"];
        col1.ItemTemplate = new HeadingTemplate();
        col1.Width = new Unit("50%");

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["Setting"];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = "Setting";
            newcol.Header.Text = "Enable";
            dg.Columns.Add(newcol);
        }
        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["Setting"];
        col1.ItemTemplate = new CheckTemplate(this);
        col1.Width = new Unit("8%");

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["SettingSignature"];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = "SettingSignature";
            newcol.Header.Text = "Signature";
            dg.Columns.Add(newcol);
        }
        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["SettingSignature"];
        col1.ItemTemplate = new CheckTemplateSignature(this);
        col1.Width = new Unit("8%");

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["Edit"];
        if (col1 == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField newcol = new Infragistics.Web.UI.GridControls.TemplateDataField();
            newcol.Key = "Edit";
            newcol.Header.Text = "Edit";
            dg.Columns.Add(newcol);
        }

        col1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dg.Columns["Edit"];
        col1.ItemTemplate = new EditMiscTemplate(this);
        col1.Width = new Unit("10%");

    }

    /// <summary>
    /// Builds the problem grid's rows with the same six-column schema as PrepareReqData. Most rows
    /// use MailType "problem", the problem picker's first entry; the two rows about requests linked
    /// to a problem use "request", and the action and comment rows use "action" and "comments",
    /// each of which EditProblemTemplate adds as an extra picker entry.
    /// </summary>
    private DataSet PrepareProblemData()
    {
        //Prepare Data
        DataSet ds = new DataSet();

        DataTable table = new DataTable("EmailBodyItem");

        DataColumn column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "ItemName";
        column.AutoIncrement = false;
        column.Caption = "EmailBody";
        column.ReadOnly = true;
        column.Unique = false;
        // Add the Column to the DataColumnCollection.
        table.Columns.Add(column);

        // Create second column.
        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "Heading";
        column.AutoIncrement = false;
        column.Caption = "Heading";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "Email";
        column.AutoIncrement = false;
        column.Caption = "Email";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "Setting";
        column.AutoIncrement = false;
        column.Caption = "Setting";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "MailType";
        column.AutoIncrement = false;
        column.Caption = "MailType";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "SettingSignature";
        column.AutoIncrement = false;
        column.Caption = "SettingSignature";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        ds.Tables.Add(table);

        DataRow row;
        string strMailType = "problem";

        row = table.NewRow();
        row["ItemName"] = "Problem Assignment & Closure";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem is assigned (Notify " + Application["appuserterm"] + " who is assigned to)";
        row["Heading"] = "N";
        row["Email"] = "problem_assign_user";
        row["Setting"] = "appemailproblemassignuserflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailproblemassignuserflagsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem assigned to " + Application["appuserterm"] + " Group";
        row["Heading"] = "N";
        row["Email"] = "problem_assign_usergroup";
        row["Setting"] = "appemailproblemassignusergroupflag";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has been closed(Notify " + Application["appuserterm"] + " who Logged Problem)";
        row["Heading"] = "N";
        row["Email"] = "problem_close_loggedby";
        row["Setting"] = "appemailproblemcloseloggedbyflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailproblemcloseloggedbyflagsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has been closed(Notify " + Application["appuserterm"] + " Assigned to linked " + Application["apprequestterm"] + "s)";
        row["Heading"] = "N";
        row["Email"] = "problem_close_linkedrequser";
        row["Setting"] = "appemailproblemlinkedrequserflag";
        // MailType "request" here adds the request table to the problem field picker, after
        // problem, user and euser.
        row["MailType"] = "request";
        row["SettingSignature"] = "appemailproblemlinkedrequserflagsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has been closed(Notify " + Application["appuserterm"] + " Groups Assigned to linked " + Application["apprequestterm"] + "s)";
        row["Heading"] = "N";
        row["Email"] = "problem_close_linkedrequsergrp";
        row["Setting"] = "appemailproblemlinkedrequsergrpflag";
        row["MailType"] = "request";
        table.Rows.Add(row);
    
        row = table.NewRow();
        row["ItemName"] = "Problem Escalation";
        row["Heading"] = "Y";
        row["Email"] = "";
        // As in the request grid, the escalation heading carries the Enable checkbox and the
        // escalation rows below have none.
        row["Setting"] = "appemailproblemescflag";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has missed respond by point (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "problem_esc0_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has reached escalation point 1 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "problem_esc1_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has reached escalation point 2 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "problem_esc2_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has reached escalation point 3 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "problem_esc3_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has expired (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "problem_exp_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has missed respond by point & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc0_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has reached escalation point 1 & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc1_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has reached escalation point 2 & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc2_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has reached escalation point 3 & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc3_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has expired & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_exp_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has missed respond by point & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc0_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has reached escalation point 1 & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc1_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has reached escalation point 2 & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc2_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has reached escalation point 3 & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc3_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has expired & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_exp_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has reached escalation point 1 (Notify Specified)";
        row["Heading"] = "N";
        // File names are prefixed actionproblem_ so these problem-side action templates are
        // separate files from the request grid's action_ ones, though both use MailType "action".
        row["Email"] = "actionproblem_esc1_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has reached escalation point 2 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "actionproblem_esc2_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has reached escalation point 3 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "actionproblem_esc3_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has expired (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "actionproblem_exp_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appcommentterm"];
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "comments";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has " + Application["appcommentterm"] + " assigned from " + Application["appenduserterm"] + " (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "commentproblem_add_notify_user";
        row["Setting"] = "appemailproblemuserendusercomment";
        row["MailType"] = "comments";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has " + Application["appcommentterm"] + " assigned from " + Application["appuserterm"] + " (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "commentproblem_add_notify_enduser";
        row["Setting"] = "appemailproblemenduserusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailproblemenduserusercommentsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has " + Application["appcommentterm"] + " assigned (Notify Additional " + Application["appuserterm"] + "s)";
        row["Heading"] = "N";
        row["Email"] = "commentproblem_add_notify_additional_user";
        row["Setting"] = "appemailproblemadditionaluserusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailproblemadditionaluserusercommentsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has " + Application["appcommentterm"] + " assigned (Notify Additional " + Application["appenduserterm"] + "s)";
        row["Heading"] = "N";
        row["Email"] = "commentproblem_add_notify_additional_enduser";
        row["Setting"] = "appemailproblemadditionalenduserusercomment";
        row["MailType"] = "comments";
        // Signature keys need not follow the Setting key's spelling; CheckTemplateSignature uses
        // whatever string is stored here as both the checkbox ID and the setting it writes.
        row["SettingSignature"] = "appemailprbmadditionalenduserusercommentsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Problem has " + Application["appcommentterm"] + " assigned (Notify External)";
        row["Heading"] = "N";
        row["Email"] = "commentproblem_add_notify_additional_external";
        row["Setting"] = "appemailproblemadditionalexternalusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailprbmadditionalexternalusercommentsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " Notification";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " is assigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "actionproblem_assign_notify";
        row["Setting"] = "appemailproblemuserassignaction";
        row["MailType"] = "action";
        row["SettingSignature"] = "appemailproblemuserassignactionsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " is due (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "actionproblem_due_notify";
        row["Setting"] = "appemailproblemuseractionremind";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Callback Prompt";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Callback Prompt";
        row["Heading"] = "N";
        row["Email"] = "callbackproblem_prompt";
        // Problem and change grids each have their own callback template file and setting key,
        // separate from the request grid's callback_prompt.
        row["Setting"] = "callbackproblemprompt";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        return ds;
    }


    /// <summary>
    /// Builds the change grid's rows with the same schema. MailType is "change" for assignment and
    /// status rows and "action" or "comments" for task and comment rows; EditChangeTemplate adds
    /// those two values as a fifth picker entry after change, user, changestatus and euser.
    /// </summary>
    private DataSet PrepareChangeData()
    {
        //Prepare Data
        DataSet ds = new DataSet();

        DataTable table = new DataTable("EmailBodyItem");

        DataColumn column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "ItemName";
        column.AutoIncrement = false;
        column.Caption = "EmailBody";
        column.ReadOnly = true;
        column.Unique = false;
        // Add the Column to the DataColumnCollection.
        table.Columns.Add(column);

        // Create second column.
        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "Heading";
        column.AutoIncrement = false;
        column.Caption = "Heading";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "Email";
        column.AutoIncrement = false;
        column.Caption = "Email";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "Setting";
        column.AutoIncrement = false;
        column.Caption = "Setting";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "MailType";
        column.AutoIncrement = false;
        column.Caption = "MailType";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "SettingSignature";
        column.AutoIncrement = false;
        column.Caption = "SettingSignature";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        ds.Tables.Add(table);

        DataRow row;
        string strMailType = "change";

        row = table.NewRow();
        row["ItemName"] = "Change Assignment & Status";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Change is assigned (Notify " + Application["appuserterm"] + " who is assigned to)";
        row["Heading"] = "N";
        row["Email"] = "change_assign_user";
        row["Setting"] = "appemailchangeassignuserflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailchangeassignuserflagsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Change assigned to " + Application["appuserterm"] + " Group";
        row["Heading"] = "N";
        row["Email"] = "change_assign_usergroup";
        row["Setting"] = "appemailchangeassignusergroupflag";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        // Rows with no SettingSignature, like this CAB row, show no Signature checkbox.
        row["ItemName"] = "Change requested to CAB Members(Notify Cab Members)";
        row["Heading"] = "N";
        row["Email"] = "change_requested_cabmember";
        row["Setting"] = "appemailchangerequestedcabmemberflag";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Change Approval Status(Notify " + Application["appuserterm"] + " Requesting Change)";
        row["Heading"] = "N";
        row["Email"] = "change_approvalstatus_requestedby";
        row["Setting"] = "appemailchangeapprovalstatusflag";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Change Status(Notify " + Application["appuserterm"] + " Requesting Change)";
        row["Heading"] = "N";
        row["Email"] = "change_status_requestedby";
        row["Setting"] = "appemailchangestatusflag";
        row["MailType"] = strMailType;
        table.Rows.Add(row);



        row = table.NewRow();
        row["ItemName"] = "Task Escalation";
        row["Heading"] = "Y";
        row["Email"] = "";
        // The Task Escalation heading holds appemailchangeescflag, so its Enable checkbox is the
        // only switch shown for the four action escalation rows after it.
        row["Setting"] = "appemailchangeescflag";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has reached escalation point 1 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "actionchange_esc1_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has reached escalation point 2 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "actionchange_esc2_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has reached escalation point 3 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "actionchange_esc3_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has expired (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "actionchange_exp_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appcommentterm"];
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "comments";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Change has " + Application["appcommentterm"] + " assigned from " + Application["appenduserterm"] + " (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "commentchange_add_notify_user";
        row["Setting"] = "appemailuserenduserchangecomment";
        row["MailType"] = "comments";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Change has " + Application["appcommentterm"] + " assigned (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "commentchange_add_notify";
        row["Setting"] = "appemailchangecomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailchangecommentsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Change has " + Application["appcommentterm"] + " assigned  (Notify Additional " + Application["appuserterm"] + "s)";
        row["Heading"] = "N";
        row["Email"] = "commentchange_add_notify_additional_user";
        row["Setting"] = "appemailchangeadditionaluserusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailchangeadditionaluserusercommentsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Change has " + Application["appcommentterm"] + " assigned  (Notify Additional " + Application["appenduserterm"] + "s)";
        row["Heading"] = "N";
        row["Email"] = "commentchange_add_notify_additional_enduser";
        row["Setting"] = "appemailchangeadditionalenduserusercomment";
        row["MailType"] = "comments";
        // These signature keys use a shorter chg prefix while their Setting keys spell out change;
        // each string is used exactly as written.
        row["SettingSignature"] = "appemailchgadditionalenduserusercommentsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Change has " + Application["appcommentterm"] + " assigned  (Notify External)";
        row["Heading"] = "N";
        row["Email"] = "commentchange_add_notify_additional_external";
        row["Setting"] = "appemailchangeadditionalexternalusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailchgadditionalexternalusercommentsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " Notification";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " is assigned(Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "actionchange_assign_notify";
        row["Setting"] = "appemailchangeuserassignaction";
        row["MailType"] = "action";
        row["SettingSignature"] = "appemailchangeuserassignactionsignature";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = Application["appactionterm"] + " is due (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "actionchange_due_notify";
        row["Setting"] = "appemailchangeuseractionremind";
        row["MailType"] = "action";
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Callback Prompt";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        row = table.NewRow();
        row["ItemName"] = "Callback Prompt";
        row["Heading"] = "N";
        row["Email"] = "callbackchange_prompt";
        row["Setting"] = "callbackchangeprompt";
        row["MailType"] = strMailType;
        table.Rows.Add(row);

        return ds;
    }

    /// <summary>
    /// Builds the single-row misc grid. The row is an item with an empty SettingSignature, so it
    /// gets an Enable checkbox and edit button but no Signature checkbox; EditMiscTemplate hides
    /// the field panel, so its MailType is not offered anywhere.
    /// </summary>
    private DataSet PrepareMiscData()
    {
        //Prepare Data
        DataSet ds = new DataSet();

        DataTable table = new DataTable("EmailBodyItem");

        DataColumn column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "ItemName";
        column.AutoIncrement = false;
        column.Caption = "EmailBody";
        column.ReadOnly = true;
        column.Unique = false;
        // Add the Column to the DataColumnCollection.
        table.Columns.Add(column);

        // Create second column.
        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "Heading";
        column.AutoIncrement = false;
        column.Caption = "Heading";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "Email";
        column.AutoIncrement = false;
        column.Caption = "Email";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "Setting";
        column.AutoIncrement = false;
        column.Caption = "Setting";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "MailType";
        column.AutoIncrement = false;
        column.Caption = "MailType";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "SettingSignature";
        column.AutoIncrement = false;
        column.Caption = "SettingSignature";
        column.ReadOnly = true;
        column.Unique = false;
        table.Columns.Add(column);

        ds.Tables.Add(table);

        DataRow row;
        string strMailType = "misc";

        row = table.NewRow();
        row["ItemName"] = Application["appuserterm"] + " absence request is created (Notify Approver)";
        row["Heading"] = "N";
        row["Email"] = "userabsenceapprover";
        row["Setting"] = "appemailapproveruserabsenceflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "";
        table.Rows.Add(row);

        return ds;
    }

    /// <summary>
    /// Refills ddFields with the fields of the table chosen in ddTables. An empty selection returns
    /// before anything is cleared, leaving the previous list. The names user, euser, problemuser,
    /// changeuser and changestatus get fixed field lists rather than being looked up; any other
    /// name, such as request, problem, change, action or comments, goes to DataDesignDA.GetTblCol
    /// and each returned ColName becomes an item. A filled list selects its first item.
    /// </summary>
    public void UpdFieldsList()
    {
        // Update fields list
        string strTable = ddTables.SelectedValue;

        if (strTable == "")
        {
            return;
        }

        // Cleared before filling so switching tables replaces the list rather than appending to
        // it; CurrentValue is reset so the box does not keep the old field name.
        ddFields.Items.Clear();
        ddFields.CurrentValue = "";
        // The edit templates supply these as item values: the problem and change pickers show the
        // text "user" for problemuser and changeuser, and this method sees the value, not the
        // label.
        if (strTable == "user" || strTable == "euser" || strTable == "problemuser" || strTable == "changeuser" || strTable == "changestatus")
        {
            if (strTable == "user")
            {
                Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_username", "sys_username");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_user_forename", "sys_user_forename");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_user_surname", "sys_user_surname");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_user_email", "sys_user_email");
                ddFields.Items.Add(item);
                ddFields.SelectedItemIndex = 0;
                return;
            }
            else if (strTable == "problemuser")
            {
                Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_loggedby_forename", "sys_loggedby_forename");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_loggedby_surname", "sys_loggedby_surname");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_assignedto_forename", "sys_assignedto_forename");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_assignedto_surname", "sys_assignedto_surname");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_user_forename", "sys_user_forename");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_user_surname", "sys_user_surname");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_linkrequestassignedto_forename", "sys_linkrequestassignedto_forename");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_linkrequestassignedto_surname", "sys_linkrequestassignedto_surname");
                ddFields.Items.Add(item);
                ddFields.SelectedItemIndex = 0;
                return;
            }
            else if (strTable == "changeuser")
            {
                // changeuser offers requester, assignee and current user name fields.
                Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_requestedby_forename", "sys_requestedby_forename");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_requestedby_surname", "sys_requestedby_surname");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_assignedto_forename", "sys_assignedto_forename");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_assignedto_surname", "sys_assignedto_surname");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_user_forename", "sys_user_forename");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_user_surname", "sys_user_surname");
                ddFields.Items.Add(item);
                ddFields.SelectedItemIndex = 0;
                return;
            }
            else if (strTable == "euser")
            {
                Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_eusername", "sys_eusername");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_euser_forename", "sys_euser_forename");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_euser_surname", "sys_euser_surname");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_euser_email", "sys_euser_email");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_phone", "sys_phone");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_fax", "sys_fax");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_company_id", "sys_company_id");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_enduser_siteid", "sys_enduser_siteid");
                ddFields.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("sys_eclient_id", "sys_eclient_id");
                ddFields.Items.Add(item);

                ddFields.SelectedItemIndex = 0;
                return;
            }
            else if (strTable == "changestatus")
            {
                // changestatus has a single field, changestatusname.
                Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("changestatusname", "changestatusname");
                ddFields.Items.Add(item);

                ddFields.SelectedItemIndex = 0;
                return;
            
            }
        }
        else
        {
            // Any other value is treated as a table name; the rows' ColName values become both
            // text and value, in the order returned.
            DataSet ds_cols = DataDesignDA.GetTblCol(strTable);
            if (ds_cols != null)
            {
                if (ds_cols.Tables.Count > 0)
                {
                    if (ds_cols.Tables[0].Rows.Count > 0)
                    {
                        String strColName;
                        foreach (DataRow dr in ds_cols.Tables[0].Rows)
                        {
                            strColName = dr["ColName"].ToString();
                            Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem(strColName, strColName);
                            ddFields.Items.Add(item);
                        }
                        // A first item is selected only when at least one column came back; with a
                        // null or empty result ddFields stays empty with CurrentValue cleared.
                        ddFields.SelectedItemIndex = 0;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Raised when the admin picks another table in the dialog; it re-lists the fields for the new
    /// selection.
    /// </summary>
    protected void ddTables_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        UpdFieldsList();
    }

    /// <summary>
    /// Item template for one request class's edit column. Each instance holds the class id from its
    /// column and the page, so InstantiateIn can tag buttons with the class and the click handler
    /// can fill the page's dialog controls.
    /// </summary>
    private class EditTemplate : ITemplate
    {
        string strReqClass = "";
        LibEmailBodyRPC ParentPage;

        public EditTemplate(string ReqClass, LibEmailBodyRPC pPage)
        {
            strReqClass = ReqClass;
            ParentPage = pPage;
        }

        /// <summary>
        /// Runs once per bound row. The container's DataItem is a DataRowView over the
        /// EmailBodyItem table; heading rows get nothing, item rows get an edit image button whose
        /// CommandArgument is the template file name and whose ReqClass, MailType and Title
        /// attributes carry what the click handler needs.
        /// </summary>
        public void InstantiateIn(Control container)
        {
            string strHeading = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["Heading"].ToString();
            string strMailType = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["MailType"].ToString();
            string strTitle = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["ItemName"].ToString();

            if (strHeading == "N")
            {
                ImageButton b1 = new ImageButton();
                b1.ImageUrl = "Application_Images/16x16/icons_edit_16px.png";
                b1.CommandArgument = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["Email"].ToString();
                b1.Attributes.Add("ReqClass", strReqClass);
                b1.Attributes.Add("MailType", strMailType);
                b1.Attributes.Add("Title", strTitle);

                // The handler is attached each time the grid is bound, which happens on every
                // Page_Load that reaches InitGrid, so the button exists with its handler when the
                // postback click is processed.
                b1.Click += new ImageClickEventHandler(this.b1_Click);
                container.Controls.Add(b1);
            }
        }

        /// <summary>
        /// Opens the edit dialog for one template and class. It stores the class, file name and
        /// "request" in the hidden boxes that btnSaveBody_Click reads, loads the XML file and picks
        /// the subject and body for the class; if neither is tagged with that class, the untagged
        /// default ones are shown instead. It then fills the field picker with request, user and
        /// euser plus the row's MailType when different, lists the request table's fields and opens
        /// the dialog.
        /// </summary>
        protected void b1_Click(object sender, ImageClickEventArgs e)
        {
            ImageButton LinkBtn = (ImageButton)sender;

            string strReqClass = LinkBtn.Attributes["ReqClass"].ToString();
            string strMailType = LinkBtn.Attributes["MailType"].ToString();
            string strUpdFrom = LinkBtn.CommandArgument;

            ParentPage.textReqClassH.Text = strReqClass;
            // The file name kept in textEmailH is the only link between this dialog and the file
            // btnSaveBody_Click rewrites.
            ParentPage.textEmailH.Text = strUpdFrom;
            // Lowercase "request" is the exact value btnSaveBody_Click tests for to use per-class
            // saving.
            ParentPage.textRPCH.Text = "request";

            // Default function
            string strxDKReqClass = strReqClass;
            // "(default)" in any case maps to "", which GetAttribute returns for elements without
            // reqclass, so the default class reads the untagged elements.
            if (strxDKReqClass.ToLower() == "(default)")
            {
                strxDKReqClass = "";
            }

            // Build up Current functions
            string strCurSubject = "";
            string strCurBody = "";
            // Stays empty: the Cur values are the untagged default subject and body, used as the
            // fallback.
            string strxCKReqClass = "";

            // Open email body file
            string strEmailFile = GetEmailBodyFile(strUpdFrom);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(strEmailFile);

            // bring up requested request class functions
            string strDKSubject = "";
            string strDKBody = "";
            bool found = false;

            // One pass collects both the default and the requested elements; with duplicates the
            // last matching element wins. For the default class both tests compare against "" and
            // the two pairs of values end up equal.
            foreach (var node in doc.DocumentElement.ChildNodes)
            {
                if (((XmlElement)node).Name == "subject")
                {
                    if (((XmlElement)node).GetAttribute("reqclass") == strxCKReqClass)
                    {
                        strCurSubject = ((XmlElement)node).InnerText;
                    }

                    // found becomes true if either a subject or a body matches, so a class with
                    // only its own body shows that body with an empty subject rather than the
                    // default subject.
                    if (((XmlElement)node).GetAttribute("reqclass") == strxDKReqClass)
                    {
                        strDKSubject = ((XmlElement)node).InnerText;
                        found = true;
                    }
                }
                else if (((XmlElement)node).Name == "body")
                {
                    if (((XmlElement)node).GetAttribute("reqclass") == strxCKReqClass)
                    {
                        strCurBody = ((XmlElement)node).InnerText;
                    }

                    if (((XmlElement)node).GetAttribute("reqclass") == strxDKReqClass)
                    {
                        strDKBody = ((XmlElement)node).InnerText;
                        found = true;
                    }
                }
            }

            // Example: a file with untagged subject "A" and body "B" and nothing tagged "3",
            // opened from class 3's column, shows "A" and "B"; saving from there then appends a
            // subject and body tagged "3".
            if (!found)
            {
                strDKSubject = strCurSubject;
                strDKBody = strCurBody;
            }
            ParentPage.textSubject.Text = strDKSubject;
            ParentPage.htmlBody.Content = strDKBody;

            // Picker entries are rebuilt on each click: request, user and euser come first, and
            // the row's MailType is added only when it is not "request", so a "comments" row gives
            // four entries.
            ParentPage.ddTables.Items.Clear();
            Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("request", "request");
            ParentPage.ddTables.Items.Add(item);
            item = new Infragistics.Web.UI.ListControls.DropDownItem("user", "user");
            ParentPage.ddTables.Items.Add(item);
            item = new Infragistics.Web.UI.ListControls.DropDownItem("euser", "euser");
            ParentPage.ddTables.Items.Add(item);
            if (strMailType != "request")
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strMailType, strMailType);
                ParentPage.ddTables.Items.Add(item);
            }
            // Index 0 is request; UpdFieldsList is called directly to fill ddFields for that
            // selection.
            ParentPage.ddTables.SelectedItemIndex = 0;
            ParentPage.UpdFieldsList();
            // pnlField is shown for request templates; EditMiscTemplate is the only edit handler
            // that hides it.
            ParentPage.pnlField.Visible = true;

            // Title is the row's ItemName, so the caption names the notification being edited.
            ParentPage.dialogMailBody.Header.CaptionText = "Manage Email Body for '" + LinkBtn.Attributes["Title"].ToString() + "'";
            ParentPage.dialogMailBody.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        }

    }

    /// <summary>
    /// Item template for the Enable column, shared by all four grids. Rows with an empty Setting
    /// get nothing; the two request status keys get a multi-select status dropdown, the
    /// new-unassigned-request group key gets an analyst group dropdown, and every other key gets a
    /// checkbox read from LibEmailBodyDA. Each control posts back on change and its handler writes
    /// the setting at once.
    /// </summary>
    private class CheckTemplate : ITemplate
    {
        LibEmailBodyRPC ParentPage;

        public CheckTemplate(LibEmailBodyRPC page)
        {
            ParentPage = page;
        }

        public void InstantiateIn(Control container)
        {
            string strSetting = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["Setting"].ToString();

            if (strSetting != "")
            {
                if (strSetting == "appemailchangestatusenduserflag")
                {
                    // The fixed ID ddReqestChg is what ddRstChg_ValueChanged checks to decide that
                    // end-user status values are being saved.
                    Infragistics.Web.UI.ListControls.WebDropDown ddReqestChg = new Infragistics.Web.UI.ListControls.WebDropDown();
                    ddReqestChg.ID = "ddReqestChg";
                    ddReqestChg.EnableDropDownAsChild = false;
                    ddReqestChg.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    ddReqestChg.DropDownContainerHeight = new Unit("0px");
                    ddReqestChg.DropDownContainerMaxHeight = new Unit("200px");
                    // "(None)" is the first item, with an empty value; ddRstChg_ValueChanged looks
                    // for this text to clear the ticks.
                    Infragistics.Web.UI.ListControls.DropDownItem itemReqestChg = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
                    ddReqestChg.Items.Add(itemReqestChg);
                    // Each status row supplies sys_status as both text and value, sys_suspend and
                    // the per-status flags; rows whose sys_suspend is "2" are left out of the
                    // list.
                    DataSet ds = UserDA.Getstatus();
                    if (ds != null)
                    {
                        if (ds.Tables.Count > 0)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                // Checkbox multi-selection is turned on only when statuses exist;
                                // with none, the dropdown holds just "(None)" as a single-select
                                // list.
                                ddReqestChg.MultipleSelectionType = Infragistics.Web.UI.ListControls.DropDownMultipleSelectionType.Checkbox;
                                ddReqestChg.EnableMultipleSelection = true;
                                ddReqestChg.EnableClosingDropDownOnSelect = false;
                                foreach (DataRow dr in ds.Tables[0].Rows)
                                {
                                    // Convert.ToString turns a DBNull sys_suspend into "", so
                                    // statuses with no value in that field are listed.
                                    if (Convert.ToString(dr["sys_suspend"]) != "2")
                                    {
                                        itemReqestChg = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_status"].ToString(), dr["sys_status"].ToString());
                                        string strText = itemReqestChg.ToString();
                                        string ReqstStatuSetting = dr["sys_status_value"].ToString();

                                        // A status is pre-ticked only when its stored value reads
                                        // exactly "True", the string ddRstChg_ValueChanged passes
                                        // on when a status is ticked.
                                        if (ReqstStatuSetting == "True")
                                        {
                                            itemReqestChg.Selected = true;
                                        }
                                        
                                        ddReqestChg.Items.Add(itemReqestChg);
                                    }
                                }
                            }
                        }
                    }

                    // Both status dropdowns share one handler, which tells them apart by ID;
                    // AutoPostBack sends each change to the server.
                    ddReqestChg.ValueChanged += new Infragistics.Web.UI.ListControls.DropDownValueChangedEventHandler(ddRstChg_ValueChanged);
                    ddReqestChg.Width = new System.Web.UI.WebControls.Unit("120px");
                    ddReqestChg.AutoPostBack = true;
                    container.Controls.Add(ddReqestChg);
                }
                else if (strSetting == "appemailchangestatusrequestownerflag")
                {
                    // Built the same way as the end-user status dropdown, under the ID
                    // ddReqestOwnerChg that the shared handler checks.
                    Infragistics.Web.UI.ListControls.WebDropDown ddReqestOwnerChg = new Infragistics.Web.UI.ListControls.WebDropDown();
                    ddReqestOwnerChg.ID = "ddReqestOwnerChg";
                    ddReqestOwnerChg.EnableDropDownAsChild = false;
                    ddReqestOwnerChg.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    ddReqestOwnerChg.DropDownContainerHeight = new Unit("0px");
                    ddReqestOwnerChg.DropDownContainerMaxHeight = new Unit("200px");
                    Infragistics.Web.UI.ListControls.DropDownItem itemReqestChg = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
                    ddReqestOwnerChg.Items.Add(itemReqestChg);

                    DataSet ds = UserDA.Getstatus();
                    
                    if (ds != null)
                    {
                        if (ds.Tables.Count > 0)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                ddReqestOwnerChg.MultipleSelectionType = Infragistics.Web.UI.ListControls.DropDownMultipleSelectionType.Checkbox;
                                ddReqestOwnerChg.EnableMultipleSelection = true;
                                ddReqestOwnerChg.EnableClosingDropDownOnSelect = false;
                                foreach (DataRow dr in ds.Tables[0].Rows)
                                {
                                    if (Convert.ToString(dr["sys_suspend"]) != "2")
                                    {
                                        itemReqestChg = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_status"].ToString(), dr["sys_status"].ToString());
                                        string strText = itemReqestChg.ToString();

                                        // Same list as above but preselected from
                                        // sys_status_ownervalue, the owner-side flag.
                                        string ReqstOwnerStatuSetting = dr["sys_status_ownervalue"].ToString();
                                        
                                        if (ReqstOwnerStatuSetting == "True")
                                        {
                                            itemReqestChg.Selected = true;
                                        }

                                        ddReqestOwnerChg.Items.Add(itemReqestChg);
                                    }
                                }
                            }

                           
                        }
                    }

                    ddReqestOwnerChg.ValueChanged += new Infragistics.Web.UI.ListControls.DropDownValueChangedEventHandler(ddRstChg_ValueChanged);
                    ddReqestOwnerChg.Width = new System.Web.UI.WebControls.Unit("120px");
                    ddReqestOwnerChg.AutoPostBack = true;
                    container.Controls.Add(ddReqestOwnerChg);
                }
                else if (strSetting == "appemailnewrequsergroup")
                {
                    // Fixed ID ddAnalysGRPtList; this dropdown saves through ddGroup_ValueChanged,
                    // not the status handler.
                    Infragistics.Web.UI.ListControls.WebDropDown dd = new Infragistics.Web.UI.ListControls.WebDropDown();
                    dd.ID = "ddAnalysGRPtList";
                    dd.EnableDropDownAsChild = false;
                    dd.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.DropDownContainerMaxHeight = new Unit("200px");
                    Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
                    dd.Items.Add(item);
                    // Groups come from UserDA.GetAnaGroup; each sys_analgroup is both text and
                    // value, after the empty-valued "(None)" item.
                    DataSet ds = UserDA.GetAnaGroup();
                    if (ds != null)
                    {
                        if (ds.Tables.Count > 0)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow dr in ds.Tables[0].Rows)
                                {
                                    item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_analgroup"].ToString(), dr["sys_analgroup"].ToString());
                                    dd.Items.Add(item);
                                }
                            }
                        }
                    }
                    // The current setting value selects the matching group; choosing "(None)"
                    // later stores an empty value.
                    dd.SelectedValue = SysDA.GetSettingValue(strSetting, ParentPage.Application);

                    dd.ValueChanged += new Infragistics.Web.UI.ListControls.DropDownValueChangedEventHandler(ddGroup_ValueChanged);
                    dd.Width = new System.Web.UI.WebControls.Unit("120px");
                    dd.AutoPostBack = true;
                    container.Controls.Add(dd);
                }
                else
                {
                    CheckBox b1 = new CheckBox();
                    // The checkbox ID is the setting key, and the key is repeated in a Setting
                    // attribute that CheckBtn_CheckedChanged reads back to know which setting to
                    // write.
                    b1.Checked = LibEmailBodyDA.GetEmailSetting(strSetting, ParentPage.Application);
                    b1.ID = strSetting;
                    b1.AutoPostBack = true;
                    b1.Attributes.Add("Setting", strSetting);
                    b1.CheckedChanged += new System.EventHandler(CheckBtn_CheckedChanged);
                    container.Controls.Add(b1);
                }
            }

        }

        /// <summary>
        /// Saves the ticked statuses for either status dropdown and then sets the matching Enable
        /// flag. newValues is split from the event's NewValue and oldValues from its OldValue.
        /// </summary>
        protected void ddRstChg_ValueChanged(object sender, EventArgs e)
        {
            // sender is whichever status dropdown changed; its ID selects the status column
            // written below.
            Infragistics.Web.UI.ListControls.WebDropDown ddRstChg = (Infragistics.Web.UI.ListControls.WebDropDown)sender;
            string strOldValue = ((Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs)e).OldValue.ToString();
            string strNewValue = ((Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs)e).NewValue.ToString();
            // Only the %2C and %20 escapes are decoded, turning "Open%2CIn%20Progress" into
            // "Open,In Progress", which splits into "Open" and "In Progress"; oldValues is split
            // as received.
            strNewValue = strNewValue.Replace("%2C", ",");
            strNewValue = strNewValue.Replace("%20", " ");

            string[] newValues = strNewValue.Split(',');
            string[] oldValues = strOldValue.Split(',');
            // val ends as 1 when any entry of newValues other than "(None)" was saved, because the
            // new-values loop runs last; it decides whether the Enable flag is switched on or off.
            int val = 0;

            // Ticking "(None)" when it was not ticked before clears every tick in the dropdown and
            // returns without saving anything.
            if ((strNewValue.Contains("(None)")) && (!strOldValue.Contains("(None)")))
            {
                foreach (Infragistics.Web.UI.ListControls.DropDownItem item in ddRstChg.Items)
                {
                    item.Selected = false;
                }
                return;
            }
            else if ((strNewValue.Contains("(None)")) && (strOldValue.Equals("(None)")))
            {

                // When the old value was just "(None)" and the new one still contains it, "(None)"
                // is unticked and the remaining values are saved below.
                ddRstChg.Items[0].Selected = false;

            }
            

            // Old values are reset to "False" before new values are set to "True", so a status
            // present in both ends as True. Example: old "Open,Closed" and new "Open" write Open
            // False, Closed False, then Open True.
            if (ddRstChg.ID == "ddReqestChg")
            { 
                foreach (string strStatus in oldValues)
                {
                    if (strStatus != "(None)")
                    {
                        SysDA.SaveStatusValue(strStatus, "False");
                        val = 0;
                    }
                }

                foreach (string strStatus in newValues)
                {
                    if (strStatus != "(None)")
                    {
                        SysDA.SaveStatusValue(strStatus, "True");
                        val = 1;
                    }
                }

                // With at least one status saved, the flag is switched on only if
                // UserDA.GetsettingVal returns rows; with none returned it keeps its previous
                // value. With no status saved the flag is switched off.
                if(val >0)
                {
                    DataSet ds = UserDA.GetsettingVal();
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        LibEmailBodyDA.SetEmailSetting("appemailchangestatusenduserflag", true, ParentPage.Application);
                    }
                }
                else
                {
                    LibEmailBodyDA.SetEmailSetting("appemailchangestatusenduserflag", false, ParentPage.Application);
                }
            }
            else if (ddRstChg.ID == "ddReqestOwnerChg")
            {
                // Same sequence for the owner dropdown, through SaveStatusOwnerValue and the owner
                // flag.
                foreach (string strStatus in oldValues)
                {
                    if (strStatus != "(None)")
                    {
                        SysDA.SaveStatusOwnerValue(strStatus, "False");
                        val = 0;
                    }
                }

                foreach (string strStatus in newValues)
                {
                    if (strStatus != "(None)")
                    {
                        SysDA.SaveStatusOwnerValue(strStatus, "True");
                        val = 1;
                    }
                }

                // Switched on only when GetsettingOwnerVal returns a DataSet with rows; a null
                // DataSet or no rows leaves the flag as it was.
                if (val > 0)
                {
                    DataSet ds = UserDA.GetsettingOwnerVal();
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            LibEmailBodyDA.SetEmailSetting("appemailchangestatusrequestownerflag", true, ParentPage.Application);
                        }
                    }
                }
                else
                {
                    LibEmailBodyDA.SetEmailSetting("appemailchangestatusrequestownerflag", false, ParentPage.Application);
                }
            }
        }

        /// <summary>
        /// Writes the box's new checked state under the key stored in its Setting attribute.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox b1 = (CheckBox)sender;
            string strSetting = b1.Attributes["Setting"].ToString();
            LibEmailBodyDA.SetEmailSetting(strSetting, b1.Checked, ParentPage.Application);
        }

        /// <summary>
        /// Stores the chosen group through SysDA.SaveSettingValue, the same store InstantiateIn
        /// read the dropdown's initial value from.
        /// </summary>
        protected void ddGroup_ValueChanged(object sender, EventArgs e)
        {
            Infragistics.Web.UI.ListControls.WebDropDown dd = (Infragistics.Web.UI.ListControls.WebDropDown)sender;
            SysDA.SaveSettingValue("appemailnewrequsergroup", dd.SelectedValue, ParentPage.Application);
        }

        protected void ddAnaGroup_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
        {
            LibEmailBodyDA.SetAnalGroupSetting("appemailnewrequsergroup", e.NewValue.ToString());
        }


    }

    /// <summary>
    /// Item template for the Signature column, shared by all four grids. It draws a checkbox only
    /// when the row's SettingSignature is non-empty, which leaves out rows that never set it since
    /// DBNull reads as ""; the box's state comes from LibEmailBodyDA and each change is written
    /// back at once.
    /// </summary>
    private class CheckTemplateSignature : ITemplate
    {
        LibEmailBodyRPC ParentPage;

        public CheckTemplateSignature(LibEmailBodyRPC page)
        {
            ParentPage = page;
        }

        public void InstantiateIn(Control container)
        {
            string strSetting = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["SettingSignature"].ToString();

            if (strSetting != "")
            {
                CheckBox b1 = new CheckBox();
                b1.Checked = LibEmailBodyDA.GetEmailSetting(strSetting, ParentPage.Application);
                // ID and attribute both hold the signature key; the handler below reads the
                // SettingSignature attribute, not Setting.
                b1.ID = strSetting;
                b1.AutoPostBack = true;
                b1.Attributes.Add("SettingSignature", strSetting);
                b1.CheckedChanged += new System.EventHandler(CheckBtn_CheckedChanged);
                container.Controls.Add(b1);
            }
        }

        /// <summary>
        /// Writes the new checked state under the signature key.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox b1 = (CheckBox)sender;
            string strSetting = b1.Attributes["SettingSignature"].ToString();
            LibEmailBodyDA.SetEmailSetting(strSetting, b1.Checked, ParentPage.Application);
        }

    }

    /// <summary>
    /// Item template for the label column: item rows get a plain label with ItemName, and any other
    /// Heading value, "Y" in all rows built here, gets a bold one.
    /// </summary>
    private class HeadingTemplate : ITemplate
    {
        public HeadingTemplate()
        {

        }

        public void InstantiateIn(Control container)
        {
            string strHeading = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["Heading"].ToString();

            if (strHeading == "N")
            {
                Label l = new Label();
                l.Text = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["ItemName"].ToString();
                container.Controls.Add(l);
            }
            else
            {
                Label l = new Label();
                l.Font.Bold = true;
                l.Text = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["ItemName"].ToString();
                container.Controls.Add(l);
            }
        }
    }

    /// <summary>
    /// Item template for the problem grid's Edit column. It builds the same edit button as
    /// EditTemplate but without a request class, and its click handler loads the file's subject and
    /// body whatever their reqclass, sets textRPCH to "Problem" and offers problem, user (value
    /// problemuser) and euser in the field picker, plus the row's MailType when it is not
    /// "problem".
    /// </summary>
    private class EditProblemTemplate : ITemplate
    {
        LibEmailBodyRPC ParentPage;

        public EditProblemTemplate(LibEmailBodyRPC pPage)
        {
            ParentPage = pPage;

        }

        public void InstantiateIn(Control container)
        {
            string strHeading = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["Heading"].ToString();
            string strMailType = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["MailType"].ToString();
            string strTitle = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["ItemName"].ToString();

            if (strHeading == "N")
            {
                ImageButton b1 = new ImageButton();
                b1.ImageUrl = "Application_Images/16x16/icons_edit_16px.png";
                b1.CommandArgument = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["Email"].ToString();
                b1.Attributes.Add("MailType", strMailType);
                b1.Attributes.Add("Title", strTitle);

                b1.Click += new ImageClickEventHandler(this.b1_Click);
                container.Controls.Add(b1);
            }

        }

        protected void b1_Click(object sender, ImageClickEventArgs e)
        {
            ImageButton LinkBtn = (ImageButton)sender;

            string strUpdFrom = LinkBtn.CommandArgument;
            string strMailType = LinkBtn.Attributes["MailType"].ToString();

            ParentPage.textEmailH.Text = strUpdFrom;
            // "Problem" is not "request", so saving takes the branch that rewrites every subject
            // and body element in the file.
            ParentPage.textRPCH.Text = "Problem";

            string strCurSubject = "";
            string strCurBody = "";

            // Open email body file
            string strEmailFile = GetEmailBodyFile(strUpdFrom);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(strEmailFile);

            // Every subject and body is read in turn, so with several of either the last one in
            // the file is the one shown.
            foreach (var node in doc.DocumentElement.ChildNodes)
            {
                if (((XmlElement)node).Name == "subject")
                {
                    strCurSubject = ((XmlElement)node).InnerText;
                }
                else if (((XmlElement)node).Name == "body")
                {
                    strCurBody = ((XmlElement)node).InnerText;
                }
            }

            ParentPage.textSubject.Text = strCurSubject;
            ParentPage.htmlBody.Content = strCurBody;

            ParentPage.ddTables.Items.Clear();
            Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("problem", "problem");
            ParentPage.ddTables.Items.Add(item);
            // The entry shows "user" but carries the value problemuser, which UpdFieldsList maps
            // to its fixed list of person name fields.
            item = new Infragistics.Web.UI.ListControls.DropDownItem("user", "problemuser");
            ParentPage.ddTables.Items.Add(item);
            item = new Infragistics.Web.UI.ListControls.DropDownItem("euser", "euser");
            ParentPage.ddTables.Items.Add(item);
            // Rows such as the linked-request ones (MailType "request") or the comment rows add
            // their table as a fourth entry.
            if (strMailType != "problem")
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strMailType, strMailType);
                ParentPage.ddTables.Items.Add(item);
            }
            ParentPage.ddTables.SelectedItemIndex = 0;
            ParentPage.UpdFieldsList();
            ParentPage.pnlField.Visible = true;

            ParentPage.dialogMailBody.Header.CaptionText = "Manage Email Body for '" + LinkBtn.Attributes["Title"].ToString() + "'";
            ParentPage.dialogMailBody.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        }

    }

    /// <summary>
    /// Item template for the change grid's Edit column; it matches EditProblemTemplate except that
    /// textRPCH becomes "Change" and the field picker lists change, user (value changeuser),
    /// changestatus and euser, plus the row's MailType when it is not "change".
    /// </summary>
    private class EditChangeTemplate : ITemplate
    {
        LibEmailBodyRPC ParentPage;

        public EditChangeTemplate(LibEmailBodyRPC pPage)
        {
            ParentPage = pPage;

        }

        public void InstantiateIn(Control container)
        {
            string strHeading = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["Heading"].ToString();
            string strMailType = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["MailType"].ToString();
            string strTitle = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["ItemName"].ToString();

            if (strHeading == "N")
            {
                ImageButton b1 = new ImageButton();
                b1.ImageUrl = "Application_Images/16x16/icons_edit_16px.png";
                b1.CommandArgument = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["Email"].ToString();
                b1.Attributes.Add("MailType", strMailType);
                b1.Attributes.Add("Title", strTitle);

                b1.Click += new ImageClickEventHandler(this.b1_Click);
                container.Controls.Add(b1);
            }

        }

        protected void b1_Click(object sender, ImageClickEventArgs e)
        {
            ImageButton LinkBtn = (ImageButton)sender;

            string strUpdFrom = LinkBtn.CommandArgument;
            string strMailType = LinkBtn.Attributes["MailType"].ToString();

            ParentPage.textEmailH.Text = strUpdFrom;
            ParentPage.textRPCH.Text = "Change";

            string strCurSubject = "";
            string strCurBody = "";

            // Open email body file
            string strEmailFile = GetEmailBodyFile(strUpdFrom);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(strEmailFile);

            // As in the problem handler, the last subject and last body in the file are the ones
            // shown.
            foreach (var node in doc.DocumentElement.ChildNodes)
            {
                if (((XmlElement)node).Name == "subject")
                {
                    strCurSubject = ((XmlElement)node).InnerText;
                }
                else if (((XmlElement)node).Name == "body")
                {
                    strCurBody = ((XmlElement)node).InnerText;
                }
            }

            ParentPage.textSubject.Text = strCurSubject;
            ParentPage.htmlBody.Content = strCurBody;

            ParentPage.ddTables.Items.Clear();
            Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("change", "change");
            ParentPage.ddTables.Items.Add(item);
            item = new Infragistics.Web.UI.ListControls.DropDownItem("user", "changeuser");
            ParentPage.ddTables.Items.Add(item);
            item = new Infragistics.Web.UI.ListControls.DropDownItem("changestatus", "changestatus");
            ParentPage.ddTables.Items.Add(item);
            item = new Infragistics.Web.UI.ListControls.DropDownItem("euser", "euser");
            ParentPage.ddTables.Items.Add(item);
            if (strMailType != "change")
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(strMailType, strMailType);
                ParentPage.ddTables.Items.Add(item);
            }
            ParentPage.ddTables.SelectedItemIndex = 0;
            ParentPage.UpdFieldsList();
            ParentPage.pnlField.Visible = true;

            ParentPage.dialogMailBody.Header.CaptionText = "Manage Email Body for '" + LinkBtn.Attributes["Title"].ToString() + "'";
            ParentPage.dialogMailBody.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        }

    }

    /// <summary>
    /// Item template for the misc grid's Edit column. Its click handler loads the last subject and
    /// body in the file, sets textRPCH to "Misc" so a save rewrites each subject and body element,
    /// and hides pnlField instead of building a field picker.
    /// </summary>
    private class EditMiscTemplate : ITemplate
    {
        LibEmailBodyRPC ParentPage;

        public EditMiscTemplate(LibEmailBodyRPC pPage)
        {
            ParentPage = pPage;

        }

        public void InstantiateIn(Control container)
        {
            string strHeading = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["Heading"].ToString();
            string strMailType = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["MailType"].ToString();
            string strTitle = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["ItemName"].ToString();

            if (strHeading == "N")
            {
                ImageButton b1 = new ImageButton();
                b1.ImageUrl = "Application_Images/16x16/icons_edit_16px.png";
                b1.CommandArgument = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["Email"].ToString();
                b1.Attributes.Add("MailType", strMailType);
                b1.Attributes.Add("Title", strTitle);

                b1.Click += new ImageClickEventHandler(this.b1_Click);
                container.Controls.Add(b1);
            }

        }

        protected void b1_Click(object sender, ImageClickEventArgs e)
        {
            ImageButton LinkBtn = (ImageButton)sender;

            string strUpdFrom = LinkBtn.CommandArgument;
            string strMailType = LinkBtn.Attributes["MailType"].ToString();

            ParentPage.textEmailH.Text = strUpdFrom;
            ParentPage.textRPCH.Text = "Misc";

            string strCurSubject = "";
            string strCurBody = "";

            // Open email body file
            string strEmailFile = GetEmailBodyFile(strUpdFrom);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(strEmailFile);

            foreach (var node in doc.DocumentElement.ChildNodes)
            {
                if (((XmlElement)node).Name == "subject")
                {
                    strCurSubject = ((XmlElement)node).InnerText;
                }
                else if (((XmlElement)node).Name == "body")
                {
                    strCurBody = ((XmlElement)node).InnerText;
                }
            }

            ParentPage.textSubject.Text = strCurSubject;
            ParentPage.htmlBody.Content = strCurBody;

            // The field picker panel is hidden for misc templates; the other edit handlers make it
            // visible again when they open the dialog.
            ParentPage.pnlField.Visible = false;

            ParentPage.dialogMailBody.Header.CaptionText = "Manage Email Body for '" + LinkBtn.Attributes["Title"].ToString() + "'";
            ParentPage.dialogMailBody.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        }

    }
}
