/*
 * Admin page that lists the application's notification emails on four tabbed grids (request,
 * problem, change and miscellaneous) and lets an administrator switch each one on or off and edit
 * the subject and HTML body kept in an XML file per notification. On every request Page_Load calls
 * InitGrid, which rebuilds each grid's template columns and binds rows built in code; the
 * templates draw a label, check boxes or drop-downs that save straight to settings storage, and
 * edit buttons. An edit button loads its XML file into the dialog and records the file, grid kind
 * and request class in three hidden text boxes, which btnSaveBody_Click reads back to write the
 * file. The request grid has one edit column per request class, so a request file can hold a
 * default subject and body plus a pair per class. UpdFieldsList fills the field picker from the
 * table chosen in ddTables.
 */
using System;
using System.Data;
using System.Configuration;
using System.Xml;
using System.Web.Hosting;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;

public partial class LibEmailBodyRPC : System.Web.UI.Page
{
    /// <summary>
    /// The login check runs before anything else. The request-class switch, the hidden dialog and
    /// the tab caption are handled only on the first request. InitGrid and the editor setup run on
    /// every request, postbacks included, because every cell control in the grids is created in
    /// code and must exist again on a postback for its click or change handler to fire.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            // Only the exact string "true" keeps the user on this page. Any other value, including
            // a different case or a missing setting, hands the request to LibEmailBody.aspx
            // through Server.Transfer, which ends this page's processing, so the lines below do
            // not run for that request.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                this.Server.Transfer("LibEmailBody.aspx");
            }
            // The edit dialog starts hidden. The edit buttons' click handlers open it, and a
            // successful save hides it again.
            dialogMailBody.WindowState = DialogWindowState.Hidden;
            // The first tab's caption is the application's request term, so that application entry
            // has to be present for the first request to succeed.
            wtMain.Tabs[0].Text = Application["apprequestterm"].ToString();
        }
        InitGrid();
        // This editor setup is repeated on postbacks as well. The MakeUrlsAbsolute filter makes
        // the RadEditor rewrite relative URLs in the edited HTML as absolute ones, so the body
        // text that btnSaveBody_Click writes to the XML file carries absolute links.
        LayUtil.SetHtmlEditorPath(this.Page, htmlBody);
        htmlBody.EnableFilter(Telerik.Web.UI.EditorFilters.MakeUrlsAbsolute);
    }

    /// <summary>
    /// Every grid is handled the same way: its columns are created or refreshed first, then a
    /// freshly built DataSet is bound. Binding is what runs the item templates once per row, so the
    /// columns and their templates have to be in place before DataBind. The rows come from code and
    /// application terms, not from saved grid state, so every call produces the same rows for the
    /// same settings and the same controls, which postback events rely on.
    /// </summary>
    public void InitGrid()
    {
        //Request Tab
        CreateReqColumns();
        dgReq.DataSource = PrepareReqData();
        dgReq.DataBind();
        //Problem Tab
        CreateProblemColumns(dgProblem);
        dgProblem.DataSource = PrepareProblemData();
        dgProblem.DataBind();
        //Change Tab
        CreateChangeColumns(dgChange);
        dgChange.DataSource = PrepareChangeData();
        dgChange.DataBind();
        //Misc Tab
        CreateMiscColumns(dgMisc);
        dgMisc.DataSource = PrepareMiscData();
        dgMisc.DataBind();
        //customise font
        LayUtil.SetFont(form1, Application);
    }
   
    /// <summary>
    /// Each column is looked up by key and added only when it is not there yet, so repeated calls
    /// on postbacks do not duplicate it. Its template and width are then set whether the column is
    /// new or was already present. After the fixed Email Bodies, Enable and Signature columns, one
    /// edit column is appended for each request class that LibReqClassDA.GetReqClass returns.
    /// </summary>
    private void CreateReqColumns()
    {
        //initial column
        TemplateDataField b = (TemplateDataField)dgReq.Columns["EmailBodies"];
        if (b == null)
        {
            TemplateDataField col1 = new TemplateDataField();
            col1.Key = "EmailBodies";
            col1.Header.Text = "Email Bodies";
            dgReq.Columns.Add(col1);
        }
        // Reading the column back by key returns the same field whichever branch ran, so the
        // template and width are applied to a new or an existing column alike.
        b = (TemplateDataField)dgReq.Columns["EmailBodies"];
        b.ItemTemplate = new HeadingTemplate();
        // The fixed columns take 33%, 10% and 10%. The per-class edit columns added below get no
        // width of their own.
        b.Width = Unit.Parse("33%");
        //second column
        b = (TemplateDataField)dgReq.Columns["Setting"];
        if (b == null)
        {
            TemplateDataField col2 = new TemplateDataField();
            col2.Key = "Setting";
            col2.Header.Text = "Enable";
            dgReq.Columns.Add(col2);
        }
        b = (TemplateDataField)dgReq.Columns["Setting"];
        // The check-box templates receive the page so that their handlers can reach its
        // Application state when a setting changes.
        b.ItemTemplate = new CheckTemplate(this);
        b.Width = Unit.Parse("10%");
        //third column
        b = (TemplateDataField)dgReq.Columns["SettingSignature"];
        if (b == null)
        {
            TemplateDataField col2 = new TemplateDataField();
            col2.Key = "SettingSignature";
            col2.Header.Text = "Signature";
            dgReq.Columns.Add(col2);
        }
        b = (TemplateDataField)dgReq.Columns["SettingSignature"];
        b.ItemTemplate = new CheckTemplateSignature(this);
        b.Width = Unit.Parse("10%");
        //Editing column
        DataSet ds = LibReqClassDA.GetReqClass("");
        // Each row of the first returned table becomes one edit column, in row order, keyed by
        // sys_requestclass_id and headed by sys_requestclass_desc. With no rows the grid keeps
        // only the three fixed columns.
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            AddColumn(dr["sys_requestclass_id"].ToString(),dr["sys_requestclass_desc"].ToString());
        }
    }

    /// <summary>
    /// The class id is both the column key and the value stored in the column's EditTemplate. The
    /// template puts it on every edit button in that column, and the click handler copies it into
    /// textReqClassH for the save. An id equal to a key already in the grid, including EmailBodies,
    /// Setting or SettingSignature, reuses that column and replaces its template.
    /// </summary>
    private void AddColumn(string strReqClass, string strReqDesc)
    {
        TemplateDataField b = (TemplateDataField)dgReq.Columns[strReqClass];
        if (b == null)
        {
            TemplateDataField p1 = new TemplateDataField();
            p1.Key = strReqClass;
            p1.Header.Text = strReqDesc;
            dgReq.Columns.Add(p1);
        }
        b = (TemplateDataField)dgReq.Columns[strReqClass];
        // A new EditTemplate is created on every call, so each request's buttons are wired to the
        // current page instance.
        b.ItemTemplate = new EditTemplate(strReqClass, this);
    }

    /// <summary>
    /// Builds the request grid's rows in code as one table of six string columns. Each row is
    /// either a section heading (Heading "Y") or a notification (Heading "N"). Email is the base
    /// name of the notification's XML file in the emailbodies folder. Setting and SettingSignature
    /// name the settings behind the Enable and Signature cells. MailType names an extra table that
    /// the edit dialog offers in its field picker. Labels are built from the application's terms,
    /// so changing a term changes every label that includes it.
    /// </summary>
    private DataSet PrepareReqData()
    {
        DataSet dsMain = new DataSet();
        DataTable dtMain = new DataTable("EmailBodyItem");

        DataColumn col1 = new DataColumn();
        col1.DataType = System.Type.GetType("System.String");
        col1.ColumnName = "ItemName";
        col1.AutoIncrement = false;
        col1.Caption = "EmailBody";
        // ReadOnly only blocks changes once a row belongs to the table. Every value below is
        // written to a detached row from NewRow before Rows.Add, so those writes are accepted.
        col1.ReadOnly = true;
        col1.Unique = false;

        dtMain.Columns.Add(col1);

        DataColumn col2 = new DataColumn();
        col2.DataType = System.Type.GetType("System.String");
        col2.ColumnName = "Heading";
        col2.AutoIncrement = false;
        col2.Caption = "Heading";
        col2.ReadOnly = true;
        col2.Unique = false;

        dtMain.Columns.Add(col2);

        DataColumn col3 = new DataColumn();
        col3.DataType = System.Type.GetType("System.String");
        col3.ColumnName = "Email";
        col3.AutoIncrement = false;
        col3.Caption = "Email";
        col3.ReadOnly = true;
        col3.Unique = false;

        dtMain.Columns.Add(col3);

        DataColumn col4 = new DataColumn();
        col4.DataType = System.Type.GetType("System.String");
        col4.ColumnName = "Setting";
        col4.AutoIncrement = false;
        col4.Caption = "Setting";
        col4.ReadOnly = true;
        col4.Unique = false;

        dtMain.Columns.Add(col4);

        DataColumn col5 = new DataColumn();
        col5.DataType = System.Type.GetType("System.String");
        col5.ColumnName = "MailType";
        col5.AutoIncrement = false;
        col5.Caption = "MailType";
        col5.ReadOnly = true;
        col5.Unique = false;

        dtMain.Columns.Add(col5);

        DataColumn col6 = new DataColumn();
        col6.DataType = System.Type.GetType("System.String");
        col6.ColumnName = "SettingSignature";
        col6.AutoIncrement = false;
        col6.Caption = "SettingSignature";
        col6.ReadOnly = true;
        col6.Unique = false;
        dtMain.Columns.Add(col6);


        dsMain.Tables.Add(dtMain);

        DataRow row;

       

        // EditTemplate's click handler always lists request first in the field picker, so a row
        // whose MailType is request adds no extra table, while rows marked action, comments or
        // survey add that name after request, user and euser.
        string strMailType = "request";
        //Request section
        //creation

        row = dtMain.NewRow();
        // A heading with an empty Setting gets only a bold label. EditTemplate adds an edit button
        // only when Heading is "N", and CheckTemplate draws nothing for an empty Setting.
        // SettingSignature is never assigned on this row, so it holds DBNull. DBNull's ToString
        // gives an empty string, so no Signature check box appears either.
        row["ItemName"] = Application["apprequestterm"] + " Creation";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        // The Email value is the file the edit button opens. The Setting and SettingSignature
        // values are used unchanged both as setting names and as the IDs of the check boxes that
        // CheckTemplate and CheckTemplateSignature create.
        row["ItemName"] = Application["apprequestterm"] + " is created By Analyst (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_created_euser"; 
        row["Setting"] = "appemailenduserrequestcreated"; 
        row["MailType"] = strMailType;
        // This row and the next one share the same signature setting name, so both of their
        // Signature check boxes show, and change, one stored value.
        row["SettingSignature"] = "appemailenduserrequestcreatedsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is created By End User (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_created_by_euser";
        row["Setting"] = "appemailenduserrequestcreatedeuser";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailenduserrequestcreatedsignature";
        dtMain.Rows.Add(row);

        //assign and close
        row = dtMain.NewRow();
        // A heading's MailType is never read, because no edit button is drawn on heading rows.
        row["ItemName"] = Application["apprequestterm"] + " Assignment & Closure";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is assigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_assign_user";
        row["Setting"] = "appemailassignuserflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailassignuserflagsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is assigned (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_assign_enduser";
        row["Setting"] = "appemailassignenduserflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailassignenduserflagsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        // The auto-assign rows set no SettingSignature, so they show an Enable check box and an
        // edit button but no Signature check box.
        row["ItemName"] = Application["apprequestterm"] + " is auto assigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_autoassign_user";
        row["Setting"] = "appemailautoassignuserflag";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is auto assigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_autoassign_usergroup";
        row["Setting"] = "appemailautoassignusergroupflag";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is auto assigned (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_autoassign_enduser";
        row["Setting"] = "appemailautoassignenduserflag";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has changed Priority (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_changepriority_enduser";
        // The priority row's setting name differs from the change-status setting used further
        // down, so it gets an ordinary check box and not the multi-select status drop-down.
        row["Setting"] = "appemaileuserchangestatus";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemaileuserchangestatussignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is closed (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_close_enduser"; 
        row["Setting"] = "appemailcloseenduserflag"; 
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailcloseenduserflagsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is closed (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_close_usergroup";
        row["Setting"] = "appemailcloseusergroupflag";
        row["MailType"] = strMailType;
        // An explicit empty SettingSignature has the same effect as leaving it unset: no Signature
        // check box for this row.
        row["SettingSignature"] ="";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " is closed (Notify " + Application["apprequestterm"] + " Owner)";
        row["Heading"] = "N";
        row["Email"] = "req_close_requestowner";
        row["Setting"] = "appemailcloseownerflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has changed status (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_changestatus_enduser";
        // This Setting is one of the two values that CheckTemplate turns into a multi-select
        // drop-down of statuses instead of a check box. The chosen statuses are stored per status
        // through SysDA.SaveStatusValue, and the setting itself is then switched on or off from
        // that choice.
        row["Setting"] = "appemailchangestatusenduserflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailchangestatusenduserflagsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has changed status (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_changestatus_usergroup";
        row["Setting"] = "appemailchangestatususergroupflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has changed status (Notify " + Application["apprequestterm"] + " Owner)";
        row["Heading"] = "N";
        row["Email"] = "req_changestatus_requestowner";
        // This is the owner counterpart of the status row above. CheckTemplate gives it a separate
        // status drop-down whose choices are stored through SysDA.SaveStatusOwnerValue.
        row["Setting"] = "appemailchangestatusrequestownerflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "New " + Application["appenduserterm"] + " " + Application["apprequestterm"] + " is unassigned (Notify specified " + Application["appuserterm"] + " group)";
        row["Heading"] = "N";
        row["Email"] = "req_newunassigned_usergroup";
        // For this setting CheckTemplate draws a single-select drop-down of user groups. The
        // chosen group name, not an on/off flag, is saved as the setting's value.
        row["Setting"] = "appemailnewrequsergroup";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " assigned to " + Application["appuserterm"] + " Group";
        row["Heading"] = "N";
        row["Email"] = "req_assign_usergroup";
        row["Setting"] = "appemailassignusergroupflag";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);


        //escalation
        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " Escalation";
        row["Heading"] = "Y";
        row["Email"] = "";
        // Unlike most headings, the escalation heading carries a Setting, so CheckTemplate gives
        // this bold row its own Enable check box. The escalation rows beneath it have an empty
        // Setting and show only their edit buttons.
        row["Setting"] = "appemailescflag";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has missed respond by point (Notify Specified)";
        row["Heading"] = "N";
        // Rows with an empty Setting and no SettingSignature still get an edit button, because
        // EditTemplate checks only the Heading value.
        row["Email"] = "req_esc0_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has reached escalation point 1 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "req_esc1_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has reached escalation point 2 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "req_esc2_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] =  Application["apprequestterm"] + " has reached escalation point 3 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "req_esc3_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] =  Application["apprequestterm"] + " has expired (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "req_exp_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has missed respond by point & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc0_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has reached escalation point 1 & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc1_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has reached escalation point 2 & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc2_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] =  Application["apprequestterm"] + " has reached escalation point 3 & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc3_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] =  Application["apprequestterm"] + " has expired & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_exp_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has missed respond by point & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc0_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has reached escalation point 1 & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc1_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has reached escalation point 2 & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc2_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] =  Application["apprequestterm"] + " has reached escalation point 3 & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_esc3_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] =  Application["apprequestterm"] + " has expired & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "req_autoreassign_exp_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        // The task escalation rows sit in the request grid but carry MailType "action", so their
        // edit dialog adds an action table to the field picker.
        row["ItemName"] = Application["appactionterm"] + " has reached escalation point 1 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "action_esc1_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has reached escalation point 2 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "action_esc2_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has reached escalation point 3 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "action_esc3_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has expired (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "action_exp_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);



        //comments
        row = dtMain.NewRow();
        // The comments heading uses the comment term on its own as its label.
        row["ItemName"] = Application["appcommentterm"];
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "comments";
        dtMain.Rows.Add(row);


        row = dtMain.NewRow();
        // The comment rows carry MailType "comments", which adds a comments table to the field
        // picker after request, user and euser.
        row["ItemName"] = Application["apprequestterm"] + " has " + Application["appcommentterm"] + " assigned from " + Application["appenduserterm"] + " (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "comment_add_notify_user"; 
        row["Setting"] = "appemailuserendusercomment"; 
        row["MailType"] = "comments";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has " + Application["appcommentterm"] + " assigned from " + Application["appuserterm"] + " (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "comment_add_notify_enduser"; 
        row["Setting"] = "appemailenduserusercomment"; 
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailenduserusercommentsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has " + Application["appcommentterm"] + " assigned from " + Application["appuserterm"] + " (Notify Additional " + Application["appuserterm"] + "s)";
        row["Heading"] = "N";
        row["Email"] = "comment_add_notify_additional_user";
        row["Setting"] = "appemailadditionaluserusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailadditionaluserusercommentsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has " + Application["appcommentterm"] + " assigned from " + Application["appuserterm"] + " (Notify Additional " + Application["appenduserterm"] + "s)";
        row["Heading"] = "N";
        row["Email"] = "comment_add_notify_additional_enduser";
        row["Setting"] = "appemailadditionalenduserusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailadditionalenduserusercommentsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["apprequestterm"] + " has " + Application["appcommentterm"] + " assigned from " + Application["appuserterm"] + " (Notify External)";
        row["Heading"] = "N";
        row["Email"] = "comment_add_notify_additional_external";
        row["Setting"] = "appemailadditionalexternalusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailadditionalexternalusercommentsignature";
        dtMain.Rows.Add(row);

        //Task

        row = dtMain.NewRow();
        // Task rows and their heading use MailType "action". As with the other headings, the
        // heading's MailType is not used.
        row["ItemName"] = Application["appactionterm"] + " Notification";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " is assigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "action_assign_notify";
        row["Setting"] = "appemailuserassignaction";
        row["MailType"] = "action";
        row["SettingSignature"] = "appemailuserassignactionsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " is due (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "action_due_notify";
        row["Setting"] = "appemailuseractionremind";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        
        //Survey

        row = dtMain.NewRow();
        // The survey heading has an empty MailType. This has no effect because headings get no
        // edit button.
        row["ItemName"] = Application["appsurveyterm"] + " Notification";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["appsurveyterm"] + " Notfication (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        // A single notification row with its own MailType, so its edit dialog offers a survey
        // table in the field picker.
        row["Email"] = "survey";
        row["Setting"] = "appemailendusersurveyflag";
        row["MailType"] = "survey";
        dtMain.Rows.Add(row);

        //Acknowledgement
        row = dtMain.NewRow();
        row["ItemName"] = "Email Acknowledgement";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Email " + Application["apprequestterm"] + " Acknowledgement (End User)";
        row["Heading"] = "N";
        // The acknowledgement settings are shown and saved through the same LibEmailBodyDA calls
        // as every other plain check box. Their different name prefix needs no special handling in
        // CheckTemplate.
        row["Email"] = "requestacknow";
        row["Setting"] = "inemailnewreqacknowledge";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Email " + Application["appcommentterm"] + " Acknowledgement (End User)";
        row["Heading"] = "N";
        row["Email"] = "commentacknow";
        row["Setting"] = "inemailcommentacknowledge";
        row["MailType"] = "comments";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Email " + Application["appcommentterm"] + " Acknowledgement (Analyst)";
        row["Heading"] = "N";
        row["Email"] = "commentacknow_analyst";
        row["Setting"] = "inemailcommentacknowledgeanalyst";
        row["MailType"] = "comments";
        dtMain.Rows.Add(row);

        //callbackprompt
        row = dtMain.NewRow();
        row["ItemName"] = "Callback Prompt";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "";
        dtMain.Rows.Add(row);

        // The callback row's label repeats its heading's text. The HeadingTemplate shows the
        // heading in bold and this row in normal weight.
        row = dtMain.NewRow();
        row["ItemName"] = "Callback Prompt";
        row["Heading"] = "N";
        row["Email"] = "callback_prompt";
        row["Setting"] = "callbackprompt";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        //overflow

        row = dtMain.NewRow();
        // The overflow rows below have no Setting or SettingSignature, so they show labels and
        // edit buttons only.
        row["ItemName"] = Application["apprequestterm"] + " Overflow";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Email " + Application["appuserterm"] + " " + Application["apprequestterm"] + " Overflow";
        row["Heading"] = "N";
        row["Email"] = "req_overflow_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Email " + Application["appsiteterm"] + " " + Application["apprequestterm"] + " Overflow";
        row["Heading"] = "N";
        row["Email"] = "req_overflow_site";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Email " + Application["appuserterm"] + " Group " + Application["apprequestterm"] + " Overflow";
        row["Heading"] = "N";
        row["Email"] = "req_overflow_analgroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        return dsMain;
    }


    /// <summary>
    /// Writes the dialog's subject and body into the XML file chosen by the last edit button. It
    /// reads the hidden boxes that button's handler filled: textEmailH for the file, textRPCH for
    /// the grid kind and textReqClassH for the request class. For the Problem, Change and Misc
    /// kinds, every subject and body element in the file is overwritten. For request files, only
    /// elements whose reqclass matches the class are touched, and a missing one is appended.
    /// </summary>
    protected void btnSaveBody_Click(object sender, ImageClickEventArgs e)
    {
        string strReqclass = "";
        // "(default)" in any letter case is mapped to no class. No class matches elements whose
        // reqclass attribute is empty or absent, because XmlElement.GetAttribute returns an empty
        // string for a missing attribute. For example, "(Default)" selects a plain <subject>
        // element, while "7" selects <subject reqclass="7">.
        if (textReqClassH.Text.ToLower() != "(default)")
        {
            strReqclass = textReqClassH.Text;
        }
        // The file name is the hidden box's value plus ".xml", placed under the emailbodies folder
        // below DataCommon.DataFolder. MapPath converts that virtual path to a disk path.
        string strFileName = HostingEnvironment.MapPath(DataCommon.DataFolder + "emailbodies/" + textEmailH.Text + ".xml");
        // When the resolved path falls outside the emailbodies folder, the handler returns before
        // reading or writing anything and before hiding the dialog.
        if (!IsInEmailBodyFolder(strFileName))
        {
            return;
        }
        XmlDocument xmlMain = new XmlDocument();
        // With no resolver, external DTDs or entities referenced by the file are not fetched while
        // it loads.
        xmlMain.XmlResolver = null;
        xmlMain.Load(strFileName);
        bool bSubjectFound = false;
        bool bBodyFound = false;
        XmlNode nodepsb = null;
        XmlNode nodepb = null;
        // Every child of the root is cast to XmlElement, so the file's root is expected to contain
        // only element children.
        foreach (XmlElement xe in xmlMain.DocumentElement.ChildNodes)
        {
            if (xe.Name == "subject")
            {
                // Only the exact lowercase value "request", set by EditTemplate, selects per-class
                // handling. The other edit templates set "Problem", "Change" or "Misc", and all of
                // those take this branch, which overwrites every subject whatever its reqclass.
                if (textRPCH.Text != "request")
                {
                    xe.InnerText = textSubject.Text;
                }
                else
                {
                    if (xe.GetAttribute("reqclass") == strReqclass)
                    {
                        // A subject made only of spaces counts as blank here. For the default
                        // class a blank subject therefore leaves the element's existing text
                        // unchanged, because neither the overwrite nor the removal path applies.
                        if (textSubject.Text.Trim() != "")
                        {
                            xe.InnerText = textSubject.Text;
                        }
                        else
                        {
                            // For a real class, a blank subject marks the element for removal, so
                            // the class no longer has a subject of its own. If several elements
                            // match, only the last one is remembered.
                            if (strReqclass != "")
                            {
                                nodepsb = xe;
                            }
                        }
                        // The element counts as found even when it is blank or marked for removal,
                        // so no new subject is appended for this class below.
                        bSubjectFound = true;
                    }
                }
            }
            else if (xe.Name == "body")
            {
                if (textRPCH.Text != "request")
                {
                    xe.InnerText = htmlBody.Content;
                }
                else if (xe.GetAttribute("reqclass") == strReqclass)
                {
                    // The body follows the same rules as the subject: overwrite when the editor
                    // holds non-blank content, otherwise mark a class-specific element for removal
                    // and leave a default one as it is.
                    if (htmlBody.Content.Trim() != "")
                    {
                        xe.InnerText = htmlBody.Content;
                    }
                    else
                    {
                        if (strReqclass != "")
                        {
                            nodepb = xe;
                        }
                    }
                    bBodyFound = true;
                }
            }
        }
        // Removal waits until the loop ends, because removing a child of DocumentElement during
        // the foreach would change the live ChildNodes list being enumerated.
        if (nodepb != null)
        {
            xmlMain.DocumentElement.RemoveChild(nodepb);
        }
        if (nodepsb != null)
        {
            xmlMain.DocumentElement.RemoveChild(nodepsb);
        }
        // Only request files get new elements. A class with no matching subject or body receives a
        // new element, tagged with the class text from textReqClassH and holding the dialog's
        // current text.
        if (textRPCH.Text == "request")
        {
            if (!bSubjectFound)
            {
                XmlElement xeSubject = xmlMain.CreateElement("subject");
                xeSubject.SetAttribute("reqclass", textReqClassH.Text);
                xeSubject.InnerText = textSubject.Text;
                xmlMain.DocumentElement.AppendChild(xeSubject);
            }
            if (!bBodyFound)
            {
                XmlElement xeBody = xmlMain.CreateElement("body");
                xeBody.SetAttribute("reqclass", textReqClassH.Text);
                xeBody.InnerText = htmlBody.Content;
                xmlMain.DocumentElement.AppendChild(xeBody);

            }
        }
        // The document is written back over the same file. The dialog is hidden only after the
        // save succeeds.
        xmlMain.Save(strFileName);
        dialogMailBody.WindowState = DialogWindowState.Hidden;
    }

    /// <summary>
    /// Both paths pass through Path.GetFullPath, which resolves "." and ".." segments. The file
    /// must then start with the folder path, compared without regard to letter case. For example,
    /// an email name of "../settings" resolves to settings.xml one level above emailbodies, which
    /// does not start with the folder's path, so the result is false.
    /// </summary>
    private static bool IsInEmailBodyFolder(string strFileName)
    {
        string strFolder = System.IO.Path.GetFullPath(HostingEnvironment.MapPath(DataCommon.DataFolder + "emailbodies/"));
        // The folder path ends up with exactly one trailing separator whichever separator MapPath
        // produced. Without it, a sibling folder whose name merely starts with "emailbodies", such
        // as "emailbodies2", would pass the prefix test.
        strFolder = strFolder.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
        string strFull = System.IO.Path.GetFullPath(strFileName);
        return strFull.StartsWith(strFolder, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Cell template for one request-class column. It draws an edit button on notification rows
    /// and, on click, loads that notification's file into the page's dialog for the column's class.
    /// The page reference is how the click handler reaches the dialog, the hidden boxes and the
    /// field picker.
    /// </summary>
    private class EditTemplate : ITemplate
    {
        LibEmailBodyRPC ParentPage;

        string strReqClass = "";
        public EditTemplate(string ReqClass, LibEmailBodyRPC pPage)
        {
            strReqClass = ReqClass;
            ParentPage = pPage;
        }

        /// <summary>
        /// DataItem is the bound DataRowView and is available while the grid is binding. Only rows
        /// with Heading "N" get a button. The file name goes in CommandArgument, and the class,
        /// mail type and label are kept as attributes for the click handler to read back.
        /// </summary>
        public void InstantiateIn(Control container)
        {
            string strR = ((DataRowView)((TemplateContainer)container).DataItem)["Heading"].ToString();
            string strMailType = ((DataRowView)((TemplateContainer)container).DataItem)["MailType"].ToString();
            string strMailName = ((DataRowView)((TemplateContainer)container).DataItem)["ItemName"].ToString();
            if (strR == "N")
            {
                ImageButton b1 = new ImageButton();
                b1.ImageUrl = "Application_Images/16x16/icons_edit_16px.png";
                b1.CommandArgument = ((DataRowView)((TemplateContainer)container).DataItem)["Email"].ToString();
                b1.Attributes.Add("ReqClass", strReqClass);
                b1.Attributes.Add("MailType", strMailType);
                b1.Attributes.Add("Title", strMailName);
                // The button is wired to this template instance. Because InitGrid rebuilds the
                // grid on every request, the same button exists again on the postback, so this
                // handler can run.
                b1.Click += new ImageClickEventHandler(b1_Click);
                container.Controls.Add(b1);
            }
        }

        /// <summary>
        /// Fills the hidden boxes first so a later save knows the file, the class and the kind
        /// "request". It then reads the file in one pass: elements with an empty or absent reqclass
        /// give the default subject and body, and elements whose reqclass equals the class give the
        /// class's own pair. When neither a subject nor a body exists for the class, the default
        /// pair is shown.
        /// </summary>
        protected void b1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            ImageButton b = (ImageButton)sender;
            string strReqClass = b.Attributes["ReqClass"].ToString();
            string strMailType = b.Attributes["MailType"].ToString();
            string strEmailAddress = b.CommandArgument;
            ParentPage.textReqClassH.Text = strReqClass;
            ParentPage.textEmailH.Text = strEmailAddress;
            ParentPage.textRPCH.Text = "request";
            string strReqclass = "";
            string strReqclassDefault = "";
            // This is the same "(default)" mapping as in the save. For the default class, the
            // class key and the default key are equal, so each plain element fills both the
            // default and the class values and sets the found flag, and the defaults are never
            // substituted.
            if (strReqClass.ToLower() != "(default)")
            {
                strReqclass = strReqClass;
            }
            string strTempSubject = "";
            string strTempBody = "";
            string strFileName = HostingEnvironment.MapPath(DataCommon.DataFolder + "emailbodies/" + strEmailAddress + ".xml");
            XmlDocument xmlMain = new XmlDocument();
            xmlMain.XmlResolver = null;
            // The file must exist and be well-formed XML; Load throws otherwise, and the dialog
            // does not open.
            xmlMain.Load(strFileName);
            string strSubjectDefault = "";
            string strBodyDefault = "";
            bool strReqClassFound = false;
            foreach (XmlElement xe in xmlMain.DocumentElement.ChildNodes)
            {
                if (xe.Name == "subject")
                {
                    if (xe.GetAttribute("reqclass") == strReqclassDefault)
                    {
                        strSubjectDefault = xe.InnerText;
                    }
                    // If several elements match, the last one in document order wins.
                    if (xe.GetAttribute("reqclass") == strReqclass)
                    {
                        strTempSubject = xe.InnerText;
                        strReqClassFound = true;;
                    }
                }
                else if (xe.Name == "body")
                {
                    if (xe.GetAttribute("reqclass") == strReqclassDefault)
                    {
                        strBodyDefault = xe.InnerText;
                    }
                    if (xe.GetAttribute("reqclass") == strReqclass)
                    {
                        strTempBody = xe.InnerText;
                        // Found becomes true when either a subject or a body exists for the class.
                        // For example, a file with only <body reqclass="3"> shows class 3's body
                        // with an empty subject rather than the default subject.
                        strReqClassFound = true;
                    }
                }
            }
            if (!strReqClassFound)
            {
                strTempSubject = strSubjectDefault;
                strTempBody = strBodyDefault;
            }
            ParentPage.textSubject.Text = strTempSubject;
            ParentPage.htmlBody.Content = strTempBody;
            // The picker is rebuilt for each opened notification. It lists request, user and
            // euser, plus the row's MailType when that differs from request, for example comments
            // for the comment rows or action for the task rows.
            ParentPage.ddTables.Items.Clear();
            Infragistics.Web.UI.ListControls.DropDownItem li = new DropDownItem("request", "request");
            ParentPage.ddTables.Items.Add(li);
            li = new DropDownItem("user", "user");
            ParentPage.ddTables.Items.Add(li);
            li = new DropDownItem("euser", "euser");
            ParentPage.ddTables.Items.Add(li);
            if (strMailType != "request")
            {
                li = new DropDownItem(strMailType, strMailType);
                ParentPage.ddTables.Items.Add(li);
            }
            // The first item is selected and the field list refreshed at once, so ddFields shows
            // the request table's columns without waiting for a change event.
            ParentPage.ddTables.SelectedItemIndex = 0;
            ParentPage.UpdFieldsList();
            // The field picker is shown for request, problem and change notifications.
            // EditMiscTemplate hides it.
            ParentPage.pnlField.Visible = true;
            ParentPage.dialogMailBody.Header.CaptionText = "Manage Email Body for '" + b.Attributes["Title"].ToString() + "'";
            ParentPage.dialogMailBody.WindowState = DialogWindowState.Normal;
        }


    }

    /// <summary>
    /// Enable-column template, chosen by the row's Setting value. An empty value draws nothing. The
    /// two change-status settings draw a multi-select status drop-down, appemailnewrequsergroup
    /// draws a user-group drop-down, and any other setting draws an auto-postback check box. Each
    /// control writes its change to storage in its own handler, so the Enable column needs no
    /// separate save step.
    /// </summary>
    private class CheckTemplate : ITemplate
    {
        LibEmailBodyRPC ParentPage;
        public CheckTemplate(LibEmailBodyRPC page) { ParentPage = page; }

        public void InstantiateIn(Control container)
        {
            string strST = ((DataRowView)((TemplateContainer)container).DataItem)["Setting"].ToString();
            // Rows whose Setting is empty or DBNull produce an empty cell.
            if (strST != "")
            {
                if (strST == "appemailchangestatusenduserflag")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown ddReqCh = new Infragistics.Web.UI.ListControls.WebDropDown();
                    // The fixed ID is what ddRstChg_ValueChanged checks to tell this drop-down
                    // from the owner drop-down, which shares the handler.
                    ddReqCh.ID = "ddReqestChg";
                    ddReqCh.EnableDropDownAsChild = false;
                    ddReqCh.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.Standard;
                    ddReqCh.DropDownContainerHeight = Unit.Parse("0px");
                    ddReqCh.DropDownContainerMaxHeight = Unit.Parse("200px");
                    // The "(None)" item is always the first item, with an empty value. The change
                    // handler looks for its text in the selected values and refers to it as
                    // Items[0].
                    Infragistics.Web.UI.ListControls.DropDownItem statusChg = new DropDownItem("(None)", "");
                    ddReqCh.Items.Add(statusChg);
                    DataSet ds = UserDA.Getstatus();
                    // Multiple selection is turned on only when at least one status exists.
                    // Otherwise the drop-down holds just "(None)".
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        ddReqCh.MultipleSelectionType = Infragistics.Web.UI.ListControls.DropDownMultipleSelectionType.Text;
                        ddReqCh.EnableMultipleSelection = true;
                        ddReqCh.EnableClosingDropDownOnSelect = false;
                        foreach (DataRow wr in ds.Tables[0].Rows)
                        {
                            // Statuses whose sys_suspend is "2" are not listed. Convert.ToString
                            // turns a DBNull suspend value into an empty string, so such statuses
                            // are listed.
                            if (Convert.ToString(wr["sys_suspend"]) != "2")
                            {
                                statusChg = new DropDownItem(wr["sys_status"].ToString(), wr["sys_status"].ToString());
                                string selected = wr["sys_status_value"].ToString();
                                // A status is preselected only when sys_status_value is the exact
                                // text "True".
                                if (selected == "True")
                                {
                                    statusChg.Selected = true;
                                }
                                ddReqCh.Items.Add(statusChg);
                            }
                        }
                    }
                    ddReqCh.ValueChanged += new Infragistics.Web.UI.ListControls.DropDownValueChangedEventHandler(ddRstChg_ValueChanged);
                    ddReqCh.Width = Unit.Parse("120px");
                    // AutoPostBack makes every change post back at once, which is when
                    // ddRstChg_ValueChanged saves the new selection.
                    ddReqCh.AutoPostBack = true;
                    container.Controls.Add(ddReqCh);
                }
                if (strST == "appemailchangestatusrequestownerflag")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown ddReqOwnerCh = new Infragistics.Web.UI.ListControls.WebDropDown();
                    ddReqOwnerCh.ID = "ddReqestOwnerChg";
                    ddReqOwnerCh.EnableDropDownAsChild = false;
                    ddReqOwnerCh.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.Standard;
                    ddReqOwnerCh.DropDownContainerHeight = Unit.Parse("0px");
                    ddReqOwnerCh.DropDownContainerMaxHeight = Unit.Parse("200px");
                    Infragistics.Web.UI.ListControls.DropDownItem statusChg = new DropDownItem("(None)", "");
                    ddReqOwnerCh.Items.Add(statusChg);
                    DataSet ds = UserDA.Getstatus();
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        ddReqOwnerCh.MultipleSelectionType = Infragistics.Web.UI.ListControls.DropDownMultipleSelectionType.Text;
                        ddReqOwnerCh.EnableMultipleSelection = true;
                        ddReqOwnerCh.EnableClosingDropDownOnSelect = false;
                        foreach (DataRow wr in ds.Tables[0].Rows)
                        {
                            if (Convert.ToString(wr["sys_suspend"]) != "2")
                            {
                                statusChg = new DropDownItem(wr["sys_status"].ToString(), wr["sys_status"].ToString());
                                // The owner drop-down restores its selection from
                                // sys_status_ownervalue instead of sys_status_value.
                                string selected = wr["sys_status_ownervalue"].ToString();
                                if (selected == "True")
                                {
                                    statusChg.Selected = true;
                                }
                                ddReqOwnerCh.Items.Add(statusChg);
                            }
                        }
                    }
                    ddReqOwnerCh.ValueChanged += new Infragistics.Web.UI.ListControls.DropDownValueChangedEventHandler(ddRstChg_ValueChanged);
                    ddReqOwnerCh.Width = Unit.Parse("120px");
                    ddReqOwnerCh.AutoPostBack = true;
                    container.Controls.Add(ddReqOwnerCh);
                }

                // This test is not chained to the two above, so its else branch also runs for the
                // two change-status settings. The exclusion inside that else keeps those rows from
                // getting a check box in addition to their drop-down.
                if (strST == "appemailnewrequsergroup")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown ddAnaGroup = new Infragistics.Web.UI.ListControls.WebDropDown();
                    ddAnaGroup.ID = "ddAnalysGRPtList";
                    ddAnaGroup.EnableDropDownAsChild = false;
                    ddAnaGroup.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.Standard;
                    ddAnaGroup.DropDownContainerHeight = Unit.Parse("0px");
                    ddAnaGroup.DropDownContainerMaxHeight = Unit.Parse("200px");
                    Infragistics.Web.UI.ListControls.DropDownItem blGrp = new DropDownItem("(None)", "");
                    ddAnaGroup.Items.Add(blGrp);
                    DataSet ds = UserDA.GetAnaGroup();
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow w in ds.Tables[0].Rows)
                        {
                            blGrp = new DropDownItem(w["sys_analgroup"].ToString(), w["sys_analgroup"].ToString());
                            ddAnaGroup.Items.Add(blGrp);
                        }
                    }
                    // The stored group name preselects the matching item. An empty stored value
                    // matches the "(None)" item.
                    ddAnaGroup.SelectedValue = SysDA.GetSettingValue(strST, ParentPage.Application);
                    ddAnaGroup.ValueChanged += new Infragistics.Web.UI.ListControls.DropDownValueChangedEventHandler(ddGroup_ValueChanged);
                    ddAnaGroup.Width = Unit.Parse("120px");
                    ddAnaGroup.AutoPostBack = true;
                    container.Controls.Add(ddAnaGroup);
                }
                else
                {
                    if (strST != "appemailchangestatusenduserflag" && strST != "appemailchangestatusrequestownerflag") //status(User),Status(Analyst) need to go special processing due to multiple handling
                    {
                        // The check box's ID is the setting name, and the same name is kept in the
                        // "Setting" attribute that CheckBtn_CheckedChanged reads back.
                        CheckBox b = new CheckBox();
                        b.Checked = LibEmailBodyDA.GetEmailSetting(strST, ParentPage.Application);
                        b.ID = strST;
                        b.AutoPostBack = true;
                        b.Attributes.Add("Setting", strST);
                        b.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                        container.Controls.Add(b);
                    }
                }
            }
        }

        /// <summary>
        /// Handles both status drop-downs. OldValue and NewValue hold the texts of the selected
        /// items joined by commas, with the comma and space possibly encoded, and the two Replace
        /// calls restore them before splitting. For example, an old value "Open" and a new value
        /// "Open%2C%20Closed" become "Open, Closed" and split into "Open" and " Closed".
        /// </summary>
        protected void ddRstChg_ValueChanged(object sender, EventArgs e)
        {
            Infragistics.Web.UI.ListControls.WebDropDown b = (Infragistics.Web.UI.ListControls.WebDropDown)sender;
            string strOldValue = ((Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs)e).OldValue.ToString();
            string strNewValue = ((Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs)e).NewValue.ToString();
            strNewValue = strNewValue.Replace("%2C", ",");
            strNewValue = strNewValue.Replace("%20", " ");
            string[] strNewArray = strNewValue.Split(',');
            string[] strOldArray = strOldValue.Split(',');
            int intSetting = 0;
            // Newly picking "(None)" clears the selection of every item in the control. No SysDA
            // or LibEmailBodyDA call is made in this branch, so the stored statuses and the flag
            // keep their earlier values.
            if (strNewValue.Contains("(None)") && !strOldValue.Contains("(None)"))
            {
                foreach (Infragistics.Web.UI.ListControls.DropDownItem statusChg in b.Items)
                {
                    statusChg.Selected = false;

                }
            }
            else
            {
                // When "(None)" was the only selection and the user adds a status, the first item,
                // which is "(None)", is deselected. The "(None)" text still in the new list is
                // skipped by the checks below.
                if (strNewValue.Contains("(None)") && strOldValue.Equals("(None)"))
                {
                    b.Items[0].Selected = false;
                }

                if (b.ID == "ddReqestChg")
                {
                    // The previous statuses are written False before the new ones are written
                    // True, so a status present in both ends up True. For example, going from
                    // "Open, Closed" to "Open" writes Open False, Closed False, then Open True.
                    foreach (string strOld in strOldArray)
                    {
                        string strOLD = strOld.Trim();
                        if (strOLD != "(None)")
                        {
                            SysDA.SaveStatusValue(strOLD, "False");
                            intSetting = 0;
                        }
                    }
                    // An item of the split text may keep a leading space, for example " Closed"
                    // from "Open, Closed". This loop trims such items before storing them.
                    foreach (string newItem in strNewArray)
                    {
                        string strNI = newItem.Trim();

                        if (strNI != "(None)")
                        {
                            SysDA.SaveStatusValue(strNI, "True");
                            intSetting = 1;
                        }

                    }
                    // intSetting ends at 1 when the new list holds at least one real status. The
                    // flag is then turned on only if UserDA.GetsettingVal returns rows; with no
                    // rows it is left as it was. With no real status the flag is turned off.
                    if (intSetting > 0)
                    {
                        DataSet state = UserDA.GetsettingVal();
                        if (state.Tables[0].Rows.Count > 0)
                        {
                            LibEmailBodyDA.SetEmailSetting("appemailchangestatusenduserflag", true, ParentPage.Application);
                        }
                    }
                    else
                    {
                        LibEmailBodyDA.SetEmailSetting("appemailchangestatusenduserflag", false, ParentPage.Application);
                    }
                }
                else if (b.ID == "ddReqestOwnerChg")
                {
                    // This branch mirrors the one above for the owner drop-down: it uses
                    // SaveStatusOwnerValue and GetsettingOwnerVal, and it turns the owner flag on
                    // or off.
                    foreach (string strOld in strOldArray)
                    {
                        string strOLD = strOld.Trim();
                        if (strOLD != "(None)")
                        {
                            SysDA.SaveStatusOwnerValue(strOLD, "False");
                            intSetting = 0;
                        }
                    }
                    foreach (string newItem in strNewArray)
                    {
                        string strNI = newItem.Trim();

                        if (strNI != "(None)")
                        {
                            SysDA.SaveStatusOwnerValue(strNI, "True");
                            intSetting = 1;
                        }

                    }
                    if (intSetting > 0)
                    {
                        DataSet state = UserDA.GetsettingOwnerVal();
                        if (state != null && state.Tables[0].Rows.Count > 0)
                        {
                            LibEmailBodyDA.SetEmailSetting("appemailchangestatusrequestownerflag", true, ParentPage.Application);
                        }
                    }
                    else
                    {
                        LibEmailBodyDA.SetEmailSetting("appemailchangestatusrequestownerflag", false, ParentPage.Application);
                    }
                }
            }
        }
        /// <summary>
        /// Writes the check box's current state to the setting named in its "Setting" attribute.
        /// That attribute was added when the control was rebuilt during this request, before the
        /// event fires.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox b = (CheckBox)sender;
            string strSTCheck = b.Attributes["Setting"].ToString();
            LibEmailBodyDA.SetEmailSetting(strSTCheck, b.Checked, ParentPage.Application);
        }
        /// <summary>
        /// Saves the group drop-down's selected value as the setting's value. Choosing "(None)"
        /// stores its empty value.
        /// </summary>
        protected void ddGroup_ValueChanged(object sender, EventArgs e)
        {
            Infragistics.Web.UI.ListControls.WebDropDown b = (Infragistics.Web.UI.ListControls.WebDropDown)sender;
            SysDA.SaveSettingValue("appemailnewrequsergroup", b.SelectedValue, ParentPage.Application);
        }

        protected void ddAnaGroup_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
        {
            LibEmailBodyDA.SetAnalGroupSetting("appemailnewrequsergroup", e.NewValue.ToString());
        }
    }

    /// <summary>
    /// Signature-column template. It works like the check-box branch of CheckTemplate but reads
    /// SettingSignature and uses its own attribute name, so the two handlers never read each
    /// other's setting.
    /// </summary>
    private class CheckTemplateSignature : ITemplate
    {
        LibEmailBodyRPC ParentPage;
        public CheckTemplateSignature(LibEmailBodyRPC page) { ParentPage = page; }

        public void InstantiateIn(Control container)
        {
            // A SettingSignature that was never assigned is DBNull, which gives an empty string
            // here, so the cell stays empty.
            string strST = ((DataRowView)((TemplateContainer)container).DataItem)["SettingSignature"].ToString();
            if (strST != "")
            {
                CheckBox b = new CheckBox();
                b.Checked = LibEmailBodyDA.GetEmailSetting(strST, ParentPage.Application);
                b.ID = strST;
                b.AutoPostBack = true;
                b.Attributes.Add("SettingSignature", strST);
                b.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                container.Controls.Add(b);
            }
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox b = (CheckBox)sender;
            string strSTCheck = b.Attributes["SettingSignature"].ToString();
            LibEmailBodyDA.SetEmailSetting(strSTCheck, b.Checked, ParentPage.Application);
        }
    }

    /// <summary>
    /// Label template for the first column. Any Heading value other than "N" is drawn in bold as a
    /// section title.
    /// </summary>
    private class HeadingTemplate : ITemplate
    {
        public HeadingTemplate() { }

        public void InstantiateIn(Control container)
        {
            string strST = ((DataRowView)((TemplateContainer)container).DataItem)["Heading"].ToString();
            if (strST == "N")
            {
                Label l = new Label();
                l.Text = ((DataRowView)((TemplateContainer)container).DataItem)["ItemName"].ToString();
                container.Controls.Add(l);
            }
            else
            {
                Label l = new Label();
                l.Font.Bold = true;
                l.Text = ((DataRowView)((TemplateContainer)container).DataItem)["ItemName"].ToString();
                container.Controls.Add(l);
            }
        }
    }

    /// <summary>
    /// Builds the problem grid's rows with the same six columns as the request grid, starting with
    /// the problem kind. The two rows that notify about linked requests use MailType "request", so
    /// their edit dialog adds a request table after problem, user and euser. The escalation heading
    /// again carries its own Setting and therefore gets a check box.
    /// </summary>
    private DataSet PrepareProblemData()
    {
        DataSet dsMain = new DataSet();
        DataTable dtMain = new DataTable("EmailBodyItem");

        DataColumn col1 = new DataColumn();
        col1.DataType = System.Type.GetType("System.String");
        col1.ColumnName = "ItemName";
        col1.AutoIncrement = false;
        col1.Caption = "EmailBody";
        col1.ReadOnly = true;
        col1.Unique = false;

        dtMain.Columns.Add(col1);

        DataColumn col2 = new DataColumn();
        col2.DataType = System.Type.GetType("System.String");
        col2.ColumnName = "Heading";
        col2.AutoIncrement = false;
        col2.Caption = "Heading";
        col2.ReadOnly = true;
        col2.Unique = false;

        dtMain.Columns.Add(col2);

        DataColumn col3 = new DataColumn();
        col3.DataType = System.Type.GetType("System.String");
        col3.ColumnName = "Email";
        col3.AutoIncrement = false;
        col3.Caption = "Email";
        col3.ReadOnly = true;
        col3.Unique = false;

        dtMain.Columns.Add(col3);

        DataColumn col4 = new DataColumn();
        col4.DataType = System.Type.GetType("System.String");
        col4.ColumnName = "Setting";
        col4.AutoIncrement = false;
        col4.Caption = "Setting";
        col4.ReadOnly = true;
        col4.Unique = false;

        dtMain.Columns.Add(col4);

        DataColumn col5 = new DataColumn();
        col5.DataType = System.Type.GetType("System.String");
        col5.ColumnName = "MailType";
        col5.AutoIncrement = false;
        col5.Caption = "MailType";
        col5.ReadOnly = true;
        col5.Unique = false;

        dtMain.Columns.Add(col5);

        DataColumn col6 = new DataColumn();
        col6.DataType = System.Type.GetType("System.String");
        col6.ColumnName = "SettingSignature";
        col6.AutoIncrement = false;
        col6.Caption = "SettingSignature";
        col6.ReadOnly = true;
        col6.Unique = false;
        dtMain.Columns.Add(col6);


        dsMain.Tables.Add(dtMain);

        DataRow row;
        // EditProblemTemplate always lists problem first, so rows of this type add no extra table
        // to the field picker.
        string strMailType = "problem";

        //assign and close
        row = dtMain.NewRow();
        row["ItemName"] = "Problem Assignment & Closure";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem is assigned (Notify "+Application["appuserterm"]+" who is assigned to)";
        row["Heading"] = "N";
        row["Email"] = "problem_assign_user";
        row["Setting"] = "appemailproblemassignuserflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailproblemassignuserflagsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem assigned to " + Application["appuserterm"] + " Group";
        row["Heading"] = "N";
        row["Email"] = "problem_assign_usergroup";
        row["Setting"] = "appemailproblemassignusergroupflag";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has been closed(Notify " + Application["appuserterm"] + " who Logged Problem)";
        row["Heading"] = "N";
        row["Email"] = "problem_close_loggedby";
        row["Setting"] = "appemailproblemcloseloggedbyflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailproblemcloseloggedbyflagsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has been closed(Notify " + Application["appuserterm"] + " Assigned to linked "+Application["apprequestterm"]+"s)";
        row["Heading"] = "N";
        row["Email"] = "problem_close_linkedrequser";
        row["Setting"] = "appemailproblemlinkedrequserflag";
        // This row uses MailType "request" and so adds a request table to the field picker.
        row["MailType"] = "request";
        row["SettingSignature"] = "appemailproblemlinkedrequserflagsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has been closed(Notify " + Application["appuserterm"] + " Groups Assigned to linked " + Application["apprequestterm"] + "s)";
        row["Heading"] = "N";
        row["Email"] = "problem_close_linkedrequsergrp";
        row["Setting"] = "appemailproblemlinkedrequsergrpflag";
        row["MailType"] = "request";
        dtMain.Rows.Add(row);

        //escalation
        row = dtMain.NewRow();
        row["ItemName"] = "Problem Escalation";
        row["Heading"] = "Y";
        row["Email"] = "";
        // Like the request escalation heading, this heading row gets its own Enable check box.
        row["Setting"] = "appemailproblemescflag";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has missed respond by point (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "problem_esc0_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has reached escalation point 1 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "problem_esc1_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has reached escalation point 2 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "problem_esc2_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has reached escalation point 3 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "problem_esc3_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has expired (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "problem_exp_spec";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has missed respond by point & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc0_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has reached escalation point 1 & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc1_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has reached escalation point 2 & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc2_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has reached escalation point 3 & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc3_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has expired & been reassigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_exp_user";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has missed respond by point & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc0_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has reached escalation point 1 & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc1_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has reached escalation point 2 & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc2_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has reached escalation point 3 & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_esc3_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has expired & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        row["Heading"] = "N";
        row["Email"] = "problem_autoreassign_exp_usergroup";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has reached escalation point 1 (Notify Specified)";
        row["Heading"] = "N";
        // The task escalation rows use their own file names with the actionproblem prefix and
        // MailType "action".
        row["Email"] = "actionproblem_esc1_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has reached escalation point 2 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "actionproblem_esc2_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has reached escalation point 3 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "actionproblem_esc3_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has expired (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "actionproblem_exp_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);


        //comments
        row = dtMain.NewRow();
        row["ItemName"] = Application["appcommentterm"];
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "comments";
        dtMain.Rows.Add(row);


        row = dtMain.NewRow();
        row["ItemName"] = "Problem has " + Application["appcommentterm"] + " assigned from " + Application["appenduserterm"] + " (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "commentproblem_add_notify_user";
        row["Setting"] = "appemailproblemuserendusercomment";
        row["MailType"] = "comments";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has " + Application["appcommentterm"] + " assigned from " + Application["appuserterm"] + " (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "commentproblem_add_notify_enduser";
        row["Setting"] = "appemailproblemenduserusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailproblemenduserusercommentsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has " + Application["appcommentterm"] + " assigned (Notify Additional " + Application["appuserterm"] + "s)";
        row["Heading"] = "N";
        row["Email"] = "commentproblem_add_notify_additional_user";
        row["Setting"] = "appemailproblemadditionaluserusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailproblemadditionaluserusercommentsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has " + Application["appcommentterm"] + " assigned (Notify Additional " + Application["appenduserterm"] + "s)";
        row["Heading"] = "N";
        row["Email"] = "commentproblem_add_notify_additional_enduser";
        row["Setting"] = "appemailproblemadditionalenduserusercomment";
        row["MailType"] = "comments";
        // The SettingSignature names here are used exactly as written as setting keys and check
        // box IDs.
        row["SettingSignature"] = "appemailprbmadditionalenduserusercommentsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Problem has " + Application["appcommentterm"] + " assigned (Notify External)";
        row["Heading"] = "N";
        row["Email"] = "commentproblem_add_notify_additional_external";
        row["Setting"] = "appemailproblemadditionalexternalusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailprbmadditionalexternalusercommentsignature";
        dtMain.Rows.Add(row);


        //Task

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " Notification";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " is assigned (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "actionproblem_assign_notify";
        row["Setting"] = "appemailproblemuserassignaction";
        row["MailType"] = "action";
        row["SettingSignature"] = "appemailproblemuserassignactionsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " is due (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "actionproblem_due_notify";
        row["Setting"] = "appemailproblemuseractionremind";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);


        //callbackprompt
        row = dtMain.NewRow();
        row["ItemName"] = "Callback Prompt";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        // The callback row for problems has its own file and setting, separate from the request
        // grid's callback row.
        row["ItemName"] = "Callback Prompt";
        row["Heading"] = "N";
        row["Email"] = "callbackproblem_prompt";
        row["Setting"] = "callbackproblemprompt";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        return dsMain;
    }

    /// <summary>
    /// Builds the change grid's rows with the same six columns, starting with the change kind. Its
    /// escalation heading is labelled "Task Escalation", uses MailType "action" and carries its own
    /// Setting, so the heading row gets an Enable check box. The comment and task sections follow
    /// the same pattern as in the other grids.
    /// </summary>
    private DataSet PrepareChangeData()
    {
        DataSet dsMain = new DataSet();
        DataTable dtMain = new DataTable("EmailBodyItem");

        DataColumn col1 = new DataColumn();
        col1.DataType = System.Type.GetType("System.String");
        col1.ColumnName = "ItemName";
        col1.AutoIncrement = false;
        col1.Caption = "EmailBody";
        col1.ReadOnly = true;
        col1.Unique = false;

        dtMain.Columns.Add(col1);

        DataColumn col2 = new DataColumn();
        col2.DataType = System.Type.GetType("System.String");
        col2.ColumnName = "Heading";
        col2.AutoIncrement = false;
        col2.Caption = "Heading";
        col2.ReadOnly = true;
        col2.Unique = false;

        dtMain.Columns.Add(col2);

        DataColumn col3 = new DataColumn();
        col3.DataType = System.Type.GetType("System.String");
        col3.ColumnName = "Email";
        col3.AutoIncrement = false;
        col3.Caption = "Email";
        col3.ReadOnly = true;
        col3.Unique = false;

        dtMain.Columns.Add(col3);

        DataColumn col4 = new DataColumn();
        col4.DataType = System.Type.GetType("System.String");
        col4.ColumnName = "Setting";
        col4.AutoIncrement = false;
        col4.Caption = "Setting";
        col4.ReadOnly = true;
        col4.Unique = false;

        dtMain.Columns.Add(col4);

        DataColumn col5 = new DataColumn();
        col5.DataType = System.Type.GetType("System.String");
        col5.ColumnName = "MailType";
        col5.AutoIncrement = false;
        col5.Caption = "MailType";
        col5.ReadOnly = true;
        col5.Unique = false;

        dtMain.Columns.Add(col5);

        DataColumn col6 = new DataColumn();
        col6.DataType = System.Type.GetType("System.String");
        col6.ColumnName = "SettingSignature";
        col6.AutoIncrement = false;
        col6.Caption = "SettingSignature";
        col6.ReadOnly = true;
        col6.Unique = false;
        dtMain.Columns.Add(col6);


        dsMain.Tables.Add(dtMain);

        DataRow row;
        // EditChangeTemplate always lists change first, so rows of this type add no extra table.
        string strMailType = "change";

        //assign and close
        row = dtMain.NewRow();
        row["ItemName"] = "Change Assignment & Status";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Change is assigned (Notify " + Application["appuserterm"] + " who is assigned to)";
        row["Heading"] = "N";
        row["Email"] = "change_assign_user";
        row["Setting"] = "appemailchangeassignuserflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "appemailchangeassignuserflagsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Change assigned to " + Application["appuserterm"] + " Group";
        row["Heading"] = "N";
        row["Email"] = "change_assign_usergroup";
        row["Setting"] = "appemailchangeassignusergroupflag";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Change requested to CAB Members(Notify Cab Members)";
        row["Heading"] = "N";
        row["Email"] = "change_requested_cabmember";
        row["Setting"] = "appemailchangerequestedcabmemberflag";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Change Approval Status(Notify " + Application["appuserterm"] + " Requesting Change)";
        row["Heading"] = "N";
        row["Email"] = "change_approvalstatus_requestedby";
        row["Setting"] = "appemailchangeapprovalstatusflag";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Change Status(Notify " + Application["appuserterm"] + " Requesting Change)";
        row["Heading"] = "N";
        row["Email"] = "change_status_requestedby";
        row["Setting"] = "appemailchangestatusflag";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        //escalation
        row = dtMain.NewRow();
        row["ItemName"] = "Task Escalation";
        row["Heading"] = "Y";
        row["Email"] = "";
        // This heading setting gives the change grid's escalation section its own Enable check
        // box.
        row["Setting"] = "appemailchangeescflag";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] =  Application["appactionterm"] + " has reached escalation point 1 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "actionchange_esc1_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] =  Application["appactionterm"] + " has reached escalation point 2 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "actionchange_esc2_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] =  Application["appactionterm"] + " has reached escalation point 3 (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "actionchange_esc3_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " has expired (Notify Specified)";
        row["Heading"] = "N";
        row["Email"] = "actionchange_exp_spec";
        row["Setting"] = "";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        //comments
        row = dtMain.NewRow();
        row["ItemName"] = Application["appcommentterm"];
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "comments";
        dtMain.Rows.Add(row);


        row = dtMain.NewRow();
        row["ItemName"] = "Change has " + Application["appcommentterm"] + " assigned from " + Application["appenduserterm"] + " (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "commentchange_add_notify_user";
        row["Setting"] = "appemailuserenduserchangecomment";
        row["MailType"] = "comments";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Change has " + Application["appcommentterm"] + " assigned (Notify " + Application["appenduserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "commentchange_add_notify";
        row["Setting"] = "appemailchangecomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailchangecommentsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Change has " + Application["appcommentterm"] + " assigned  (Notify Additional " + Application["appuserterm"] + "s)";
        row["Heading"] = "N";
        row["Email"] = "commentchange_add_notify_additional_user";
        row["Setting"] = "appemailchangeadditionaluserusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailchangeadditionaluserusercommentsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Change has " + Application["appcommentterm"] + " assigned  (Notify Additional " + Application["appenduserterm"] + "s)";
        row["Heading"] = "N";
        row["Email"] = "commentchange_add_notify_additional_enduser";
        row["Setting"] = "appemailchangeadditionalenduserusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailchgadditionalenduserusercommentsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Change has " + Application["appcommentterm"] + " assigned  (Notify External)";
        row["Heading"] = "N";
        row["Email"] = "commentchange_add_notify_additional_external";
        row["Setting"] = "appemailchangeadditionalexternalusercomment";
        row["MailType"] = "comments";
        row["SettingSignature"] = "appemailchgadditionalexternalusercommentsignature";
        dtMain.Rows.Add(row);


        //Task

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " Notification";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " is assigned(Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "actionchange_assign_notify";
        row["Setting"] = "appemailchangeuserassignaction";
        row["MailType"] = "action";
        row["SettingSignature"] = "appemailchangeuserassignactionsignature";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = Application["appactionterm"] + " is due (Notify " + Application["appuserterm"] + ")";
        row["Heading"] = "N";
        row["Email"] = "actionchange_due_notify";
        row["Setting"] = "appemailchangeuseractionremind";
        row["MailType"] = "action";
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Callback Prompt";
        row["Heading"] = "Y";
        row["Email"] = "";
        row["Setting"] = "";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        row = dtMain.NewRow();
        row["ItemName"] = "Callback Prompt";
        row["Heading"] = "N";
        row["Email"] = "callbackchange_prompt";
        row["Setting"] = "callbackchangeprompt";
        row["MailType"] = strMailType;
        dtMain.Rows.Add(row);

        return dsMain;
    }

    /// <summary>
    /// The miscellaneous grid holds a single notification row under no heading. Its explicit empty
    /// SettingSignature means no Signature check box. EditMiscTemplate hides the field picker, so
    /// MailType is not used here.
    /// </summary>
    private DataSet PrepareMiscData()
    {
        DataSet dsMain = new DataSet();
        DataTable dtMain = new DataTable("EmailBodyItem");

        DataColumn col1 = new DataColumn();
        col1.DataType = System.Type.GetType("System.String");
        col1.ColumnName = "ItemName";
        col1.AutoIncrement = false;
        col1.Caption = "EmailBody";
        col1.ReadOnly = true;
        col1.Unique = false;

        dtMain.Columns.Add(col1);

        DataColumn col2 = new DataColumn();
        col2.DataType = System.Type.GetType("System.String");
        col2.ColumnName = "Heading";
        col2.AutoIncrement = false;
        col2.Caption = "Heading";
        col2.ReadOnly = true;
        col2.Unique = false;

        dtMain.Columns.Add(col2);

        DataColumn col3 = new DataColumn();
        col3.DataType = System.Type.GetType("System.String");
        col3.ColumnName = "Email";
        col3.AutoIncrement = false;
        col3.Caption = "Email";
        col3.ReadOnly = true;
        col3.Unique = false;

        dtMain.Columns.Add(col3);

        DataColumn col4 = new DataColumn();
        col4.DataType = System.Type.GetType("System.String");
        col4.ColumnName = "Setting";
        col4.AutoIncrement = false;
        col4.Caption = "Setting";
        col4.ReadOnly = true;
        col4.Unique = false;

        dtMain.Columns.Add(col4);

        DataColumn col5 = new DataColumn();
        col5.DataType = System.Type.GetType("System.String");
        col5.ColumnName = "MailType";
        col5.AutoIncrement = false;
        col5.Caption = "MailType";
        col5.ReadOnly = true;
        col5.Unique = false;

        dtMain.Columns.Add(col5);

        DataColumn col6 = new DataColumn();
        col6.DataType = System.Type.GetType("System.String");
        col6.ColumnName = "SettingSignature";
        col6.AutoIncrement = false;
        col6.Caption = "SettingSignature";
        col6.ReadOnly = true;
        col6.Unique = false;
        dtMain.Columns.Add(col6);


        dsMain.Tables.Add(dtMain);

        DataRow row;
        string strMailType = "misc";

        //absence
        row = dtMain.NewRow();
        row["ItemName"] = Application["appuserterm"] + " absence request is created (Notify Approver)";
        row["Heading"] = "N";
        row["Email"] = "userabsenceapprover";
        row["Setting"] = "appemailapproveruserabsenceflag";
        row["MailType"] = strMailType;
        row["SettingSignature"] = "";
        dtMain.Rows.Add(row);

        return dsMain;
    }

    /// <summary>
    /// Same create-or-refresh pattern as the request grid, but with one fixed Edit column instead
    /// of per-class columns. The widths are 50%, 8%, 8% and 10%. The grid is passed in rather than
    /// named, while the templates still receive this page for their handlers.
    /// </summary>
    private void CreateProblemColumns(Infragistics.Web.UI.GridControls.WebDataGrid dg)
    {
        TemplateDataField b = (TemplateDataField)dg.Columns["EmailBodies"];
        if (b == null)
        {
            TemplateDataField col1 = new TemplateDataField();
            col1.Key = "EmailBodies";
            col1.Header.Text = "Email Bodies";
            dg.Columns.Add(col1);
        }
        b = (TemplateDataField)dg.Columns["EmailBodies"];
        b.ItemTemplate = new HeadingTemplate();
        b.Width = Unit.Parse("50%");
        //second column
        b = (TemplateDataField)dg.Columns["Setting"];
        if (b == null)
        {
            TemplateDataField col2 = new TemplateDataField();
            col2.Key = "Setting";
            col2.Header.Text = "Enable";
            dg.Columns.Add(col2);
        }
        b = (TemplateDataField)dg.Columns["Setting"];
        b.ItemTemplate = new CheckTemplate(this);
        b.Width = Unit.Parse("8%");
        //third column
        b = (TemplateDataField)dg.Columns["SettingSignature"];
        if (b == null)
        {
            TemplateDataField col2 = new TemplateDataField();
            col2.Key = "SettingSignature";
            col2.Header.Text = "Signature";
            dg.Columns.Add(col2);
        }
        b = (TemplateDataField)dg.Columns["SettingSignature"];
        b.ItemTemplate = new CheckTemplateSignature(this);
        b.Width = Unit.Parse("8%");
        //Editing column
        TemplateDataField a = (TemplateDataField)dg.Columns["Edit"];
        if (a == null)
        {
            TemplateDataField col3 = new TemplateDataField();
            col3.Key = "Edit";
            col3.Header.Text = "Edit";
            dg.Columns.Add(col3);
        }
        a = (TemplateDataField)dg.Columns["Edit"];
        // EditProblemTemplate has no class argument: problem files keep a single subject and body.
        a.ItemTemplate = new EditProblemTemplate(this);
        a.Width = Unit.Parse("10%");
    }

    /// <summary>
    /// Same layout as the problem grid, except that the Edit column uses EditChangeTemplate.
    /// </summary>
    private void CreateChangeColumns(Infragistics.Web.UI.GridControls.WebDataGrid dg)
    {
        TemplateDataField b = (TemplateDataField)dg.Columns["EmailBodies"];
        if (b == null)
        {
            TemplateDataField col1 = new TemplateDataField();
            col1.Key = "EmailBodies";
            col1.Header.Text = "Email Bodies";
            dg.Columns.Add(col1);
        }
        b = (TemplateDataField)dg.Columns["EmailBodies"];
        b.ItemTemplate = new HeadingTemplate();
        b.Width = Unit.Parse("50%");
        //second column
        b = (TemplateDataField)dg.Columns["Setting"];
        if (b == null)
        {
            TemplateDataField col2 = new TemplateDataField();
            col2.Key = "Setting";
            col2.Header.Text = "Enable";
            dg.Columns.Add(col2);
        }
        b = (TemplateDataField)dg.Columns["Setting"];
        b.ItemTemplate = new CheckTemplate(this);
        b.Width = Unit.Parse("8%");
        //third column
        b = (TemplateDataField)dg.Columns["SettingSignature"];
        if (b == null)
        {
            TemplateDataField col2 = new TemplateDataField();
            col2.Key = "SettingSignature";
            col2.Header.Text = "Signature";
            dg.Columns.Add(col2);
        }
        b = (TemplateDataField)dg.Columns["SettingSignature"];
        b.ItemTemplate = new CheckTemplateSignature(this);
        b.Width = Unit.Parse("8%");
        //Editing column
        TemplateDataField a = (TemplateDataField)dg.Columns["Edit"];
        if (a == null)
        {
            TemplateDataField col3 = new TemplateDataField();
            col3.Key = "Edit";
            col3.Header.Text = "Edit";
            dg.Columns.Add(col3);
        }
        a = (TemplateDataField)dg.Columns["Edit"];
        a.ItemTemplate = new EditChangeTemplate(this);
        a.Width = Unit.Parse("10%");

    }

    /// <summary>
    /// Same layout as the problem grid, except that the Edit column uses EditMiscTemplate, which
    /// opens the dialog without the field picker.
    /// </summary>
    private void CreateMiscColumns(Infragistics.Web.UI.GridControls.WebDataGrid dg)
    {
        TemplateDataField b = (TemplateDataField)dg.Columns["EmailBodies"];
        if (b == null)
        {
            TemplateDataField col1 = new TemplateDataField();
            col1.Key = "EmailBodies";
            col1.Header.Text = "Email Bodies";
            dg.Columns.Add(col1);
        }
        b = (TemplateDataField)dg.Columns["EmailBodies"];
        b.ItemTemplate = new HeadingTemplate();
        b.Width = Unit.Parse("50%");

        //second column
        b = (TemplateDataField)dg.Columns["Setting"];
        if (b == null)
        {
            TemplateDataField col2 = new TemplateDataField();
            col2.Key = "Setting";
            col2.Header.Text = "Enable";
            dg.Columns.Add(col2);
        }
        b = (TemplateDataField)dg.Columns["Setting"];
        b.ItemTemplate = new CheckTemplate(this);
        b.Width = Unit.Parse("8%");
        //third column
        b = (TemplateDataField)dg.Columns["SettingSignature"];
        if (b == null)
        {
            TemplateDataField col2 = new TemplateDataField();
            col2.Key = "SettingSignature";
            col2.Header.Text = "Signature";
            dg.Columns.Add(col2);
        }
        b = (TemplateDataField)dg.Columns["SettingSignature"];
        b.ItemTemplate = new CheckTemplateSignature(this);
        b.Width = Unit.Parse("8%");
        
        //Editing column
        TemplateDataField a = (TemplateDataField)dg.Columns["Edit"];
        if (a == null)
        {
            TemplateDataField col3 = new TemplateDataField();
            col3.Key = "Edit";
            col3.Header.Text = "Edit";
            dg.Columns.Add(col3);
        }
        a = (TemplateDataField)dg.Columns["Edit"];
        a.ItemTemplate = new EditMiscTemplate(this);
        a.Width = Unit.Parse("10%");
    }

    /// <summary>
    /// Edit-column template for the problem grid. On click it loads the row's file, shows the last
    /// subject and the last body it contains whatever their reqclass, and marks the dialog as
    /// Problem, so the save overwrites every subject and body in that file.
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
            string strR = ((DataRowView)((TemplateContainer)container).DataItem)["Heading"].ToString();
            string strMailType = ((DataRowView)((TemplateContainer)container).DataItem)["MailType"].ToString();
            string strMailName = ((DataRowView)((TemplateContainer)container).DataItem)["ItemName"].ToString();
            if (strR == "N")
            {
                ImageButton b1 = new ImageButton();
                b1.ImageUrl = "Application_Images/16x16/icons_edit_16px.png";
                
                b1.CommandArgument = ((DataRowView)((TemplateContainer)container).DataItem)["Email"].ToString();
                b1.Attributes.Add("MailType", strMailType);
                b1.Attributes.Add("Title", strMailName);
                b1.Click += new ImageClickEventHandler(b1_Click);
                container.Controls.Add(b1);
            }
        }

        protected void b1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            ImageButton b = (ImageButton)sender;
            string strEmailAddress = b.CommandArgument;
            string strMailType = b.Attributes["MailType"].ToString();
            
            ParentPage.textEmailH.Text = strEmailAddress;
            // "Problem" is not the lowercase "request" that btnSaveBody_Click checks for, so the
            // save takes its overwrite-everything path. textReqClassH is not changed here.
            ParentPage.textRPCH.Text = "Problem";
            string strTempSubject = "";
            string strTempBody = "";
            string strFileName = HostingEnvironment.MapPath(DataCommon.DataFolder + "emailbodies/" + strEmailAddress + ".xml");
            XmlDocument xmlMain = new XmlDocument();
            xmlMain.XmlResolver = null;
            xmlMain.Load(strFileName);
            foreach (XmlElement xe in xmlMain.DocumentElement.ChildNodes)
            {
                if (xe.Name == "subject")
                {

                    strTempSubject = xe.InnerText;
                }
                else if (xe.Name == "body")
                {
                    strTempBody = xe.InnerText;
                }
            }
            ParentPage.textSubject.Text = strTempSubject;
            ParentPage.htmlBody.Content = strTempBody;
            ParentPage.ddTables.Items.Clear();
            Infragistics.Web.UI.ListControls.DropDownItem li = new DropDownItem("problem", "problem");
            ParentPage.ddTables.Items.Add(li);
            // The item is shown as "user" but has the value "problemuser", so UpdFieldsList offers
            // the problem-specific user fields.
            li = new DropDownItem("user", "problemuser");
            ParentPage.ddTables.Items.Add(li);
            li = new DropDownItem("euser", "euser");
            ParentPage.ddTables.Items.Add(li);
            if (strMailType!="problem")
            {
                li = new DropDownItem(strMailType, strMailType);
                ParentPage.ddTables.Items.Add(li);
            }
            // The first item, problem, is selected and the field list refreshed immediately.
            ParentPage.ddTables.SelectedItemIndex = 0;
            ParentPage.UpdFieldsList();
            ParentPage.pnlField.Visible = true;
            ParentPage.dialogMailBody.Header.CaptionText = "Manage Email Body for '" + b.Attributes["Title"].ToString() + "'";
            ParentPage.dialogMailBody.WindowState = DialogWindowState.Normal;
        }


    }

    /// <summary>
    /// Edit-column template for the change grid. It works like EditProblemTemplate but marks the
    /// dialog as Change and adds a changestatus entry to the field picker.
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
            string strR = ((DataRowView)((TemplateContainer)container).DataItem)["Heading"].ToString();
            string strMailType = ((DataRowView)((TemplateContainer)container).DataItem)["MailType"].ToString();
            string strMailName = ((DataRowView)((TemplateContainer)container).DataItem)["ItemName"].ToString();
            if (strR == "N")
            {
                ImageButton b1 = new ImageButton();
                b1.ImageUrl = "Application_Images/16x16/icons_edit_16px.png";

                b1.CommandArgument = ((DataRowView)((TemplateContainer)container).DataItem)["Email"].ToString();
                b1.Attributes.Add("MailType", strMailType);
                b1.Attributes.Add("Title", strMailName);
                b1.Click += new ImageClickEventHandler(b1_Click);
                container.Controls.Add(b1);
            }
        }

        protected void b1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            ImageButton b = (ImageButton)sender;
            string strEmailAddress = b.CommandArgument;
            string strMailType = b.Attributes["MailType"].ToString();

            ParentPage.textEmailH.Text = strEmailAddress;
            ParentPage.textRPCH.Text = "Change";
            string strTempSubject = "";
            string strTempBody = "";
            string strFileName = HostingEnvironment.MapPath(DataCommon.DataFolder + "emailbodies/" + strEmailAddress + ".xml");
            XmlDocument xmlMain = new XmlDocument();
            xmlMain.XmlResolver = null;
            xmlMain.Load(strFileName);
            foreach (XmlElement xe in xmlMain.DocumentElement.ChildNodes)
            {
                if (xe.Name == "subject")
                {

                    strTempSubject = xe.InnerText;
                }
                else if (xe.Name == "body")
                {
                    strTempBody = xe.InnerText;
                }
            }
            ParentPage.textSubject.Text = strTempSubject;
            ParentPage.htmlBody.Content = strTempBody;
            ParentPage.ddTables.Items.Clear();
            Infragistics.Web.UI.ListControls.DropDownItem li = new DropDownItem("change", "change");
            ParentPage.ddTables.Items.Add(li);
            // The "user" item has the value "changeuser", which UpdFieldsList maps to the
            // change-specific user fields.
            li = new DropDownItem("user", "changeuser");
            ParentPage.ddTables.Items.Add(li);
            // changestatus is one of the values with a fixed field list in UpdFieldsList; it
            // offers only changestatusname.
            li = new DropDownItem("changestatus", "changestatus");
            ParentPage.ddTables.Items.Add(li);
            li = new DropDownItem("euser", "euser");
            ParentPage.ddTables.Items.Add(li);
            if (strMailType !="change")
            {
                li = new DropDownItem(strMailType, strMailType);
                ParentPage.ddTables.Items.Add(li);
            }
            ParentPage.ddTables.SelectedItemIndex = 0;
            ParentPage.UpdFieldsList();
            ParentPage.pnlField.Visible = true;
            ParentPage.dialogMailBody.Header.CaptionText = "Manage Email Body for '" + b.Attributes["Title"].ToString() + "'";
            ParentPage.dialogMailBody.WindowState = DialogWindowState.Normal;
        }


    }

    /// <summary>
    /// Edit-column template for the miscellaneous grid. It loads the row's file like the problem
    /// and change templates and marks the dialog as Misc, but it leaves ddTables untouched and
    /// hides the field panel.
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
            string strR = ((DataRowView)((TemplateContainer)container).DataItem)["Heading"].ToString();
            string strMailType = ((DataRowView)((TemplateContainer)container).DataItem)["MailType"].ToString();
            string strMailName = ((DataRowView)((TemplateContainer)container).DataItem)["ItemName"].ToString();
            if (strR == "N")
            {
                ImageButton b1 = new ImageButton();
                b1.ImageUrl = "Application_Images/16x16/icons_edit_16px.png";

                b1.CommandArgument = ((DataRowView)((TemplateContainer)container).DataItem)["Email"].ToString();
                b1.Attributes.Add("MailType", strMailType);
                b1.Attributes.Add("Title", strMailName);
                b1.Click += new ImageClickEventHandler(b1_Click);
                container.Controls.Add(b1);
            }
        }

        protected void b1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            ImageButton b = (ImageButton)sender;
            string strEmailAddress = b.CommandArgument;
            string strMailType = b.Attributes["MailType"].ToString();

            ParentPage.textEmailH.Text = strEmailAddress;
            ParentPage.textRPCH.Text = "Misc";
            string strTempSubject = "";
            string strTempBody = "";
            string strFileName = HostingEnvironment.MapPath(DataCommon.DataFolder + "emailbodies/" + strEmailAddress + ".xml");
            XmlDocument xmlMain = new XmlDocument();
            xmlMain.XmlResolver = null;
            xmlMain.Load(strFileName);
            foreach (XmlElement xe in xmlMain.DocumentElement.ChildNodes)
            {
                if (xe.Name == "subject")
                {

                    strTempSubject = xe.InnerText;
                }
                else if (xe.Name == "body")
                {
                    strTempBody = xe.InnerText;
                }
            }
            ParentPage.textSubject.Text = strTempSubject;
            ParentPage.htmlBody.Content = strTempBody;
            // The field panel is hidden, so ddTables and ddFields keep whatever they held from an
            // earlier edit but are not shown.
            ParentPage.pnlField.Visible = false;
            ParentPage.dialogMailBody.Header.CaptionText = "Manage Email Body for '" + b.Attributes["Title"].ToString() + "'";
            ParentPage.dialogMailBody.WindowState = DialogWindowState.Normal;
        }
    }

    protected void ddTables_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        UpdFieldsList();
    }

    /// <summary>
    /// Rebuilds ddFields from the table chosen in ddTables. An empty selection leaves the list
    /// untouched. The values user, problemuser, changeuser, euser and changestatus have fixed field
    /// lists. Any other value is looked up as a table through DataDesignDA.GetTblCol, and its
    /// ColName values are listed, for example the comments table's columns for a comment
    /// notification.
    /// </summary>
    public void UpdFieldsList()
    {
        string strValue = ddTables.SelectedValue;
        if (strValue != "")
        {

            //clear first
            ddFields.Items.Clear();
            // The current text is cleared along with the items, so the box does not keep showing a
            // field from the previous table.
            ddFields.CurrentValue = "";

            DropDownItem li;
            if (strValue == "user" || strValue == "euser" || strValue == "problemuser" || strValue == "changeuser" || strValue == "changestatus")
            {
                if (strValue == "user")
                {
                    li = new DropDownItem("sys_username", "sys_username");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_user_forename", "sys_user_forename");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_user_surname", "sys_user_surname");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_user_email", "sys_user_email");
                    ddFields.Items.Add(li);
                    // After a fixed list is filled, its first field is selected.
                    ddFields.SelectedItemIndex = 0;
                }
                else if (strValue == "problemuser")
                {
                    li = new DropDownItem("sys_loggedby_forename", "sys_loggedby_forename");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_loggedby_surname", "sys_loggedby_surname");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_assignedto_forename", "sys_assignedto_forename");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_assignedto_surname", "sys_assignedto_surname");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_user_forename", "sys_user_forename");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_user_surname", "sys_user_surname");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_linkrequestassignedto_forename", "sys_linkrequestassignedto_forename");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_linkrequestassignedto_surname", "sys_linkrequestassignedto_surname");
                    ddFields.Items.Add(li);
                    ddFields.SelectedItemIndex = 0;
                }
                else if (strValue == "changeuser")
                {
                    li = new DropDownItem("sys_requestedby_forename", "sys_requestedby_forename");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_requestedby_surname", "sys_requestedby_surname");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_assignedto_forename", "sys_assignedto_forename");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_assignedto_surname", "sys_assignedto_surname");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_user_forename", "sys_user_forename");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_user_surname", "sys_user_surname");
                    ddFields.Items.Add(li);
                    ddFields.SelectedItemIndex = 0;
                }
                else if (strValue == "euser")
                {
                    li = new DropDownItem("sys_eusername", "sys_eusername");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_euser_forename", "sys_euser_forename");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_euser_surname", "sys_euser_surname");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_euser_email", "sys_euser_email");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_phone", "sys_phone");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_fax", "sys_fax");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_company_id", "sys_company_id");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_enduser_siteid", "sys_enduser_siteid");
                    ddFields.Items.Add(li);
                    li = new DropDownItem("sys_eclient_id", "sys_eclient_id");
                    ddFields.Items.Add(li);
                    ddFields.SelectedItemIndex = 0;
                }
                else if (strValue == "changestatus")
                {
                    li = new DropDownItem("changestatusname", "changestatusname");
                    ddFields.Items.Add(li);
                    ddFields.SelectedItemIndex = 0;
                }
            }
            else
            {
                // When the lookup returns no rows, the list stays empty and nothing is selected.
                // Setting SelectedItemIndex is guarded because there would be no item for it to
                // point to.
                DataSet ds = DataDesignDA.GetTblCol(strValue);
                if (ds!=null && ds.Tables.Count>0 && ds.Tables[0].Rows.Count>0)
                {
                    string s;
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        s = dr["ColName"].ToString();
                        li = new DropDownItem(s, s);
                        ddFields.Items.Add(li);
                    }
                    ddFields.SelectedItemIndex = 0;
                }
            }
        }
    }
}
