/*
 * Administers the email notification templates. Two grids list each notification and let an
 * administrator switch its enable and signature settings. They also open a dialog to edit its
 * subject and HTML body, which live in per-notification XML files under the data folder's
 * emailbodies directory. Page_Load rebuilds both grids on every request, so the cell controls
 * created by the nested ITemplate classes exist when their postback events fire, and setting
 * changes are written at once from those events. An edit click loads the file and stores the
 * notification, request-class column and path ("request" or "Misc") in textEmailH, textReqClassH
 * and textRPCH, which btnSaveBody_Click reads back to write the file.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI;
// ImageButton and ListItem of the page are the web forms controls (the list controls have types of the same names).
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class Admin_LibEmailBody : System.Web.UI.Page
{
    //----------------Controls Events ---------------- 
    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin login check runs first, ahead of the possible transfer and the grid build.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            // On a first load only, when the stored apprpclevel setting reads exactly "true", the
            // request moves to LibEmailBodyRPC.aspx; Server.Transfer ends this page's processing,
            // so nothing below runs in that case.
            if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
            {
                Server.Transfer("LibEmailBodyRPC.aspx");
            }
            // The edit dialog starts hidden on the first load only; on postbacks its window state
            // is left to the edit and save handlers, which open and close it.
            this.dialogMailBody.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        }
        // Runs on postbacks too: the edit buttons, checkboxes and drop-downs are built in code by
        // the templates, so they must be rebuilt on each request for their Click, CheckedChanged
        // and ValueChanged handlers to be raised.
        InitGrid();
        LayUtil.SetHtmlEditorPath(this.Page, htmlBody);

        // The editor's MakeUrlsAbsolute filter rewrites relative URLs in the body content as
        // absolute ones, so links and images in the saved body carry full addresses.
        this.htmlBody.EnableFilter(Telerik.Web.UI.EditorFilters.MakeUrlsAbsolute);
    }

    //---------------- Grid Methods ---------------- 
    public void InitGrid()
    {
        // Columns are set up before each DataBind because the templates assigned to them create
        // the cell controls during binding; each grid binds a freshly built DataSet, so labels
        // follow the current Application terms.
        CreateReqColumns();
        this.dgReq.DataSource = PrepareReqData();
        this.dgReq.DataBind();
        CreateMiscColumns(dgMisc);
        this.dgMisc.DataSource = PrepareMiscData();
        this.dgMisc.DataBind();

        // Change grid font
        LayUtil.SetFont(this.form1, Application);
    }

    #region Email Template
    //----The new style of email bodies-----
    private void CreateReqColumns()
    {
        // Each fixed column is looked up by key and added only when missing, so repeated calls on
        // postbacks never add it twice; the template is assigned every time because each template
        // object holds this page instance, which is new on every request.
        TemplateDataField templateColumn = (TemplateDataField)this.dgReq.Columns["EmailBodies"];
        if (templateColumn == null)
        {
            templateColumn = new TemplateDataField();
            templateColumn.Key = "EmailBodies";
            templateColumn.Header.Text = "Email Bodies";
            this.dgReq.Columns.Add(templateColumn);
        }
        templateColumn = (TemplateDataField)this.dgReq.Columns["EmailBodies"];
        templateColumn.ItemTemplate = new HeadingTemplate();
        templateColumn.Width = new Unit("40%");

        templateColumn = (TemplateDataField)this.dgReq.Columns["Setting"];
        if (templateColumn == null)
        {
            templateColumn = new TemplateDataField();
            templateColumn.Key = "Setting";
            templateColumn.Header.Text = "Enable";
            this.dgReq.Columns.Add(templateColumn);
        }
        templateColumn = (TemplateDataField)this.dgReq.Columns["Setting"];
        // CheckTemplate draws the Enable cell, choosing a checkbox or a drop-down from the row's
        // Setting value.
        templateColumn.ItemTemplate = new CheckTemplate(this);
        templateColumn.Width = new Unit("15%");

        templateColumn = (TemplateDataField)this.dgReq.Columns["SettingSignature"];
        if (templateColumn == null)
        {
            templateColumn = new TemplateDataField();
            templateColumn.Key = "SettingSignature";
            templateColumn.Header.Text= "Email Signature";
            this.dgReq.Columns.Add(templateColumn);
        }
        templateColumn = (TemplateDataField)this.dgReq.Columns["SettingSignature"];
        templateColumn.ItemTemplate = new CheckTemplateSignature(this);
        templateColumn.Width = new Unit("15%");
       
        // One editable column per request class follows the three fixed ones, keyed by
        // sys_requestclass_id and headed by sys_requestclass_desc; a class whose id is "(default)"
        // edits the subject and body nodes that have no reqclass, while any other id edits nodes
        // tagged with that id.
        DataSet reqset = LibReqClassDA.GetReqClass("");
        foreach (DataRow reqrow in reqset.Tables[0].Rows)
        {
            AddColumn(reqrow["sys_requestclass_id"].ToString(), reqrow["sys_requestclass_desc"].ToString());
        }
    }


    /// <summary>
    /// Adds or reuses the column keyed by the class id; an existing column keeps its header, and
    /// only the EditTemplate is replaced, carrying the class id so each button knows which reqclass
    /// nodes of the XML file it edits.
    /// </summary>
    private void AddColumn(string strReqClass, string strReqDesc)
    {
        TemplateDataField templateColumn = (TemplateDataField)this.dgReq.Columns[strReqClass];
        if (templateColumn == null)
        {
            templateColumn = new TemplateDataField();
            templateColumn.Key = strReqClass;
            templateColumn.Header.Text = strReqDesc;
            this.dgReq.Columns.Add(templateColumn);
        }
        templateColumn = (TemplateDataField)this.dgReq.Columns[strReqClass];
        templateColumn.ItemTemplate = new EditTemplate(strReqClass.ToString(), this);
    }

    /// <summary>
    /// Builds the row list in code, and its order is the display order. Each row has ItemName
    /// (label text built from the Application terms), Heading ("Y" for a bold section row with no
    /// edit button, "N" for a notification), Email (the XML file name stem under emailbodies),
    /// Setting (the key the Enable cell reads and writes), MailType (the extra table offered in the
    /// field list) and SettingSignature (the key for the signature checkbox).
    /// </summary>
    private DataSet PrepareReqData()
    {
        DataSet objDataSet = new DataSet();
        DataTable objDataTable = new DataTable("EmailBodyItem");
        DataColumn objColumn;


        objColumn = new DataColumn();
        objColumn.DataType = System.Type.GetType("System.String");
        objColumn.ColumnName = "ItemName";
        objColumn.AutoIncrement = false;
        objColumn.Caption = "EmailBody";
        objColumn.ReadOnly = true;
        objColumn.Unique = false;
        objDataTable.Columns.Add(objColumn);

        objColumn = new DataColumn();
        objColumn.DataType = System.Type.GetType("System.String");
        objColumn.ColumnName = "Heading";
        objColumn.AutoIncrement = false;
        objColumn.Caption = "Heading";
        objColumn.ReadOnly = true;
        objColumn.Unique = false;
        objDataTable.Columns.Add(objColumn);

        objColumn = new DataColumn();
        objColumn.DataType = System.Type.GetType("System.String");
        objColumn.ColumnName = "Email";
        objColumn.AutoIncrement = false;
        objColumn.Caption = "Email";
        objColumn.ReadOnly = true;
        objColumn.Unique = false;
        objDataTable.Columns.Add(objColumn);

        //For Enable option
            objColumn = new DataColumn();
        objColumn.DataType = System.Type.GetType("System.String");
        objColumn.ColumnName = "Setting";
        objColumn.AutoIncrement = false;
        objColumn.Caption = "Setting";
        objColumn.ReadOnly = true;
        objColumn.Unique = false;
        objDataTable.Columns.Add(objColumn);

        objColumn = new DataColumn();
        objColumn.DataType = System.Type.GetType("System.String");
        objColumn.ColumnName = "MailType";
        objColumn.AutoIncrement = false;
        objColumn.Caption = "MailType";
        objColumn.ReadOnly = true;
        objColumn.Unique = false;
        objDataTable.Columns.Add(objColumn);

        //For Signature Enable option
            objColumn = new DataColumn();
        objColumn.DataType = System.Type.GetType("System.String");
        objColumn.ColumnName = "SettingSignature";
        objColumn.AutoIncrement = false;
        objColumn.Caption = "SettingSignature";
        objColumn.ReadOnly = true;
        objColumn.Unique = false;
        objDataTable.Columns.Add(objColumn);

        objDataSet.Tables.Add(objDataTable);

        DataRow dataRow;
        //create email

        string strMailType = "request";
        // A Heading "Y" row is a section label: EditTemplate draws no edit button for it, and with
        // Setting empty and SettingSignature never set, neither checkbox appears.
        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " Creation";
        dataRow["Heading"] = "Y";
        dataRow["Email"] = "";
        dataRow["Setting"] = "";
        dataRow["MailType"] = "";

        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " is created (Notify " + Application["appenduserterm"] + ")";
        dataRow["Heading"] = "N";
        // Notification row: Email names emailbodies/req_created_euser.xml, Setting is the enable
        // key read and written through LibEmailBodyDA, and the non-empty SettingSignature adds a
        // signature checkbox bound to its own key.
        dataRow["Email"] = "req_created_euser";
        dataRow["Setting"] = "appemailenduserrequestcreated";
        dataRow["MailType"] = strMailType;
        dataRow["SettingSignature"] = "appemailenduserrequestcreatedsignature";
        objDataTable.Rows.Add(dataRow);


        // Request Assignment
        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " Assignment & Closure";
        dataRow["Heading"] = "Y";
        dataRow["Email"] = "";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " is assigned (Notify " + Application["appuserterm"] + ")";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_assign_user";
        dataRow["Setting"] = "appemailassignuserflag";
        dataRow["MailType"] = strMailType;
        dataRow["SettingSignature"] = "appemailassignuserflagsignature";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " is assigned (Notify " + Application["appenduserterm"] + ")";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_assign_enduser";
        dataRow["Setting"] = "appemailassignenduserflag";
        dataRow["MailType"] = strMailType;
        dataRow["SettingSignature"] = "appemailassignenduserflagsignature";

        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " is auto assigned (Notify " + Application["appuserterm"] + ")";
        dataRow["Heading"] = "N";
        // Rows that never assign SettingSignature leave it DBNull; DataBinder.Eval returns that
        // and ToString gives "", so CheckTemplateSignature draws no checkbox, the same result as
        // the explicit empty strings on the closure rows below.
        dataRow["Email"] = "req_autoassign_user";
        dataRow["Setting"] = "appemailautoassignuserflag";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " is auto assigned (Notify " + Application["appuserterm"] + " Group)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_autoassign_usergroup";
        dataRow["Setting"] = "appemailautoassignusergroupflag";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " is auto assigned (Notify " + Application["appenduserterm"] + ")";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_autoassign_enduser";
        dataRow["Setting"] = "appemailautoassignenduserflag";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has changed Priority (Notify " + Application["appenduserterm"] + ")";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_changepriority_enduser";
        dataRow["Setting"] = "appemaileuserchangestatus";
        dataRow["MailType"] = strMailType;
        dataRow["SettingSignature"] = "appemaileuserchangestatussignature";

        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " is closed (Notify " + Application["appenduserterm"] + ")";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_close_enduser";
        dataRow["Setting"] = "appemailcloseenduserflag";
        dataRow["MailType"] = strMailType;
        dataRow["SettingSignature"] = "appemailcloseenduserflagsignature";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " is closed (Notify " + Application["appuserterm"] + " Group)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_close_usergroup";
        dataRow["Setting"] = "appemailcloseusergroupflag";
        dataRow["MailType"] = strMailType;
        dataRow["SettingSignature"] = "";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " is closed (Notify " + Application["apprequestterm"] + " Owner)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_close_requestowner";
        dataRow["Setting"] = "appemailcloseownerflag";
        dataRow["MailType"] = strMailType;
        dataRow["SettingSignature"] = "";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has changed status (Notify " + Application["appenduserterm"] + ")";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_changestatus_enduser";
        // This Setting value is one of two that CheckTemplate turns into a multi-select status
        // drop-down instead of a checkbox; ddRstChg_ValueChanged stores the chosen statuses and
        // derives this flag from them.
        dataRow["Setting"] = "appemailchangestatusenduserflag";
        dataRow["MailType"] = strMailType;
        dataRow["SettingSignature"] = "appemailchangestatusenduserflagsignature";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has changed status (Notify " + Application["appuserterm"] + " Group)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_changestatus_usergroup";
        dataRow["Setting"] = "appemailchangestatususergroupflag";
        dataRow["MailType"] = strMailType;
        dataRow["SettingSignature"] = "";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has changed status (Notify " + Application["apprequestterm"] + " Owner)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_changestatus_requestowner";
        // The owner counterpart of the status drop-down above, stored through SaveStatusOwnerValue
        // and its own flag key.
        dataRow["Setting"] = "appemailchangestatusrequestownerflag";
        dataRow["MailType"] = strMailType;
        dataRow["SettingSignature"] = "";
        objDataTable.Rows.Add(dataRow);


        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = "New " + Application["appenduserterm"] + " " + Application["apprequestterm"] + " is unassigned (Notify specified " + Application["appuserterm"] + " group)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_newunassigned_usergroup";
        // appemailnewrequsergroup is shown as a drop-down of analyst groups, and its stored value
        // is the chosen group name rather than an on/off flag.
        dataRow["Setting"] = "appemailnewrequsergroup";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " assigned to " + Application["appuserterm"] + " Group";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_assign_usergroup";
        dataRow["Setting"] = "appemailassignusergroupflag";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " Escalation";
        dataRow["Heading"] = "Y";
        dataRow["Email"] = "";
        // This heading row carries a Setting, so CheckTemplate, which ignores Heading, gives the
        // Escalation section label an Enable checkbox, while the escalation rows below have an
        // empty Setting and no checkbox.
        dataRow["Setting"] = "appemailescflag";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has missed respond by point (Notify Specified)";
        dataRow["Heading"] = "N";
        // Escalation rows get edit buttons only, because Setting is empty and SettingSignature is
        // unset.
        dataRow["Email"] = "req_esc0_spec";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has reached escalation point 1 (Notify Specified)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_esc1_spec";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has reached escalation point 2 (Notify Specified)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_esc2_spec";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has reached escalation point 3 (Notify Specified)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_esc3_spec";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has expired (Notify Specified)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_exp_spec";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has missed respond by point & been reassigned (Notify " + Application["appuserterm"] + ")";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_autoreassign_esc0_user";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has reached escalation point 1 & been reassigned (Notify " + Application["appuserterm"] + ")";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_autoreassign_esc1_user";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has reached escalation point 2 & been reassigned (Notify " + Application["appuserterm"] + ")";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_autoreassign_esc2_user";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has reached escalation point 3 & been reassigned (Notify " + Application["appuserterm"] + ")";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_autoreassign_esc3_user";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has expired & been reassigned (Notify " + Application["appuserterm"] + ")";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_autoreassign_exp_user";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has missed respond by point & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_autoreassign_esc0_usergroup";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has reached escalation point 1 & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_autoreassign_esc1_usergroup";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has reached escalation point 2 & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_autoreassign_esc2_usergroup";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has reached escalation point 3 & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_autoreassign_esc3_usergroup";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has expired & been reassigned (Notify " + Application["appuserterm"] + " Group)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_autoreassign_exp_usergroup";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);


        //create email
        dataRow = objDataTable.NewRow();
        // These action rows follow the escalation rows in the grid but use MailType "action", so
        // their editor also offers the action table as a field source.
        dataRow["ItemName"] = Application["appactionterm"] + " has reached escalation point 1 (Notify Specified)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "action_esc1_spec";
        dataRow["Setting"] = "";
        dataRow["MailType"] = "action";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["appactionterm"] + " has reached escalation point 2 (Notify Specified)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "action_esc2_spec";
        dataRow["Setting"] = "";
        dataRow["MailType"] = "action";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["appactionterm"] + " has reached escalation point 3 (Notify Specified)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "action_esc3_spec";
        dataRow["Setting"] = "";
        dataRow["MailType"] = "action";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["appactionterm"] + " has expired (Notify Specified)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "action_exp_spec";
        dataRow["Setting"] = "";
        dataRow["MailType"] = "action";
        objDataTable.Rows.Add(dataRow);



        //Comment related
        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["appcommentterm"];
        dataRow["Heading"] = "Y";
        dataRow["Email"] = "";
        dataRow["Setting"] = "";
        dataRow["MailType"] = "comments";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has " + Application["appcommentterm"] + " assigned from " + Application["appenduserterm"] + "(Notify " + Application["appuserterm"] + ")";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "comment_add_notify_user";
        dataRow["Setting"] = "appemailuserendusercomment";
        dataRow["MailType"] = "comments";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has " + Application["appcommentterm"] + " assigned from " + Application["appuserterm"] + " (Notify " + Application["appenduserterm"] + ")";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "comment_add_notify_enduser";
        dataRow["Setting"] = "appemailenduserusercomment";
        dataRow["MailType"] = "comments";
        dataRow["SettingSignature"] = "appemailenduserusercommentsignature";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has " + Application["appcommentterm"] + " assigned from " + Application["appuserterm"] + " (Notify Additional " + Application["appuserterm"] + "s)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "comment_add_notify_additional_user";
        dataRow["Setting"] = "appemailadditionaluserusercomment";
        dataRow["MailType"] = "comments";
        dataRow["SettingSignature"] = "appemailadditionaluserusercommentsignature";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has " + Application["appcommentterm"] + " assigned from " + Application["appuserterm"] + " (Notify Additional " + Application["appenduserterm"] + "s)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "comment_add_notify_additional_enduser";
        dataRow["Setting"] = "appemailadditionalenduserusercomment";
        dataRow["MailType"] = "comments";
        dataRow["SettingSignature"] = "appemailadditionalenduserusercommentsignature";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " has " + Application["appcommentterm"] + " assigned from " + Application["appuserterm"] + " (Notify External)";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "comment_add_notify_additional_external";
        dataRow["Setting"] = "appemailadditionalexternalusercomment";
        dataRow["MailType"] = "comments";
        dataRow["SettingSignature"] = "appemailadditionalexternalusercommentsignature";
        objDataTable.Rows.Add(dataRow);

        //create email
        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["appactionterm"] + " Notification";
        dataRow["Heading"] = "Y";
        dataRow["Email"] = "";
        dataRow["Setting"] = "";
        dataRow["MailType"] = "action";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["appactionterm"] + " is assigned (Notify " + Application["appuserterm"] + ")";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "action_assign_notify";
        dataRow["Setting"] = "appemailuserassignaction";
        dataRow["MailType"] = "action";
        dataRow["SettingSignature"] = "appemailuserassignactionsignature";

        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["appactionterm"] + " is due (Notify " + Application["appuserterm"] + ")";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "action_due_notify";
        dataRow["Setting"] = "appemailuseractionremind";
        dataRow["MailType"] = "action";
        objDataTable.Rows.Add(dataRow);


        // Survey
        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["appsurveyterm"] + " Notification";
        dataRow["Heading"] = "Y";
        dataRow["Email"] = "";
        dataRow["Setting"] = "";
        dataRow["MailType"] = "";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["appsurveyterm"] + " Notfication (Notify " + Application["appenduserterm"] + ")";
        dataRow["Heading"] = "N";
        // The Email stem is plain survey, so the edit button loads emailbodies/survey.xml, and
        // MailType survey adds a survey entry to the table drop-down.
        dataRow["Email"] = "survey";
        dataRow["Setting"] = "appemailendusersurveyflag";
        dataRow["MailType"] = "survey";
        objDataTable.Rows.Add(dataRow);

        //Acknowledgement
        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = "Email Acknowledgement";
        dataRow["Heading"] = "Y";
        dataRow["Email"] = "";
        dataRow["Setting"] = "";
        dataRow["MailType"] = "";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = "Email "+ Application["apprequestterm"] + " Acknowledgement";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "requestacknow";
        dataRow["Setting"] = "inemailnewreqacknowledge";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = "Email " + Application["appcommentterm"] + " Acknowledgement";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "commentacknow";
        dataRow["Setting"] = "inemailcommentacknowledge";
        dataRow["MailType"] = "comments";
        objDataTable.Rows.Add(dataRow);


        //Calback promt
        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = "Callback Prompt";
        dataRow["Heading"] = "Y";
        dataRow["Email"] = "";
        dataRow["Setting"] = "";
        dataRow["MailType"] = "";
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        // Heading and notification row share the text Callback Prompt; only Heading tells them
        // apart, giving a bold label without a button and a plain label with one.
        dataRow["ItemName"] = "Callback Prompt";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "callback_prompt";
        dataRow["Setting"] = "callbackprompt";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);


        //-------Overflow-------
        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["apprequestterm"] + " Overflow";
        dataRow["Heading"] = "Y";
        dataRow["Email"] = "";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = "Email " + Application["appuserterm"] + " " + Application["apprequestterm"] + " Overflow";
        dataRow["Heading"] = "N";
        // Overflow rows have no Setting or SettingSignature, so they offer editing only.
        dataRow["Email"] = "req_overflow_user";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = "Email " + Application["appsiteterm"] + " " + Application["apprequestterm"] + " Overflow";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_overflow_site";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = "Email " + Application["appuserterm"] + " Group " + Application["apprequestterm"] + " Overflow";
        dataRow["Heading"] = "N";
        dataRow["Email"] = "req_overflow_analgroup";
        dataRow["Setting"] = "";
        dataRow["MailType"] = strMailType;
        objDataTable.Rows.Add(dataRow);

        return objDataSet;
    }



    /// <summary>
    /// Cell template for each request-class column: a notification row gets an edit button tagged
    /// with the row's file stem, the column's class id, the row's MailType and its label, while
    /// heading rows stay empty. The click handler fills the shared edit dialog on ParentPage.
    /// </summary>
    private class EditTemplate : ITemplate
    {
        private Admin_LibEmailBody ParentPage;
        private string strReqClass = "";
        public EditTemplate(string ReqClass, Admin_LibEmailBody pPage)
        {
            strReqClass = ReqClass;
            ParentPage = pPage;
        }

        public void InstantiateIn(Control container)
        {
            // InstantiateIn runs once per cell while the grid binds, so DataItem here is the row
            // built in PrepareReqData.
            string strHeading = DataBinder.Eval(((TemplateContainer)container).DataItem, "Heading").ToString();
            string strMailType = DataBinder.Eval(((TemplateContainer)container).DataItem, "MailType").ToString();
            string strItemName = DataBinder.Eval(((TemplateContainer)container).DataItem, "ItemName").ToString();
            if (strHeading == "N")
            {// normal one
                ImageButton newBtn = new ImageButton();
                newBtn.ImageUrl = "Application_Images/16x16/icons_edit_16px.png";
                // CommandArgument carries the file stem and the custom attributes carry class,
                // mail type and title, because the click handler has only the button to read them
                // from.
                newBtn.CommandArgument = DataBinder.Eval(((TemplateContainer)container).DataItem, "Email").ToString();
                newBtn.Attributes.Add("ReqClass", strReqClass);
                newBtn.Attributes.Add("MailType", strMailType);
                newBtn.Attributes.Add("Title", strItemName);

                newBtn.Click += new ImageClickEventHandler(b1_Click);
                container.Controls.Add(newBtn);
            }
        }

        /// <summary>
        /// Loads the subject and body for one notification and class and opens the dialog. The
        /// hidden text boxes written first are what btnSaveBody_Click reads on the next postback to
        /// find the same file and reqclass nodes; textRPCH is set to "request" so the save takes
        /// the per-class path.
        /// </summary>
        protected void b1_Click(object sender, ImageClickEventArgs e)
        {
            ImageButton btn = (ImageButton)sender;
            string strReqClass = btn.Attributes["ReqClass"].ToString();
            string strMailType = btn.Attributes["MailType"].ToString();
            string strEmail = btn.CommandArgument;

            this.ParentPage.textReqClassH.Text = strReqClass;
            this.ParentPage.textEmailH.Text = strEmail;
            this.ParentPage.textRPCH.Text = "request";

            // strReqClass2 is the reqclass attribute to edit and strReqClass3 the one holding the
            // shared default; for the (default) column, matched case-insensitively, both are "",
            // so the class lookup and the default lookup hit the same nodes.
            string strReqClass2 = "";  //default for requestclass
            string strReqClass3 = ""; // default ok
            if (strReqClass.ToLower() != "(default)")
            {
                strReqClass2 = strReqClass;
            }

            // Check the setting file
            string strSubject = "";
            string strBody = "";
            // The file is emailbodies/stem.xml under DataCommon.DataFolder; when the resolved path
            // is not inside that folder, the handler returns before touching the dialog, which
            // keeps its current state.
            string strMapFile = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.DataFolder + "emailbodies/" + strEmail + ".xml");
            if (!IsInEmailBodiesFolder(strMapFile))
            {
                return;
            }
            XmlDocument myXmlDoc = new XmlDocument();
            // With XmlResolver null, Load does not fetch external DTDs or entities referenced by
            // the file.
            myXmlDoc.XmlResolver = null;
            myXmlDoc.Load(strMapFile);
            string strDefBodyOld = "";
            string strDefSubjectOld = "";
            bool boolRPCLevel = false;
            // Children of the root named subject or body are matched by their reqclass attribute,
            // and GetAttribute returns "" when it is absent, so nodes without one count as the
            // default. Example, class HW: a subject with reqclass HW becomes strSubject and sets
            // boolRPCLevel, while the subject without reqclass is kept in strDefSubjectOld.
            foreach (System.Xml.XmlElement nodeProcess in myXmlDoc.DocumentElement.ChildNodes)
            {
                if (nodeProcess.Name == "subject")
                {
                    if (nodeProcess.GetAttribute("reqclass") == strReqClass3)
                    {
                        strDefSubjectOld = nodeProcess.InnerText;
                    }
                    if (nodeProcess.GetAttribute("reqclass") == strReqClass2)
                    {
                        strSubject = nodeProcess.InnerText;
                        boolRPCLevel = true;
                    }
                }
                else if (nodeProcess.Name == "body")
                {
                    if (nodeProcess.GetAttribute("reqclass") == strReqClass3)
                    {
                        strDefBodyOld = nodeProcess.InnerText;
                    }
                    if (nodeProcess.GetAttribute("reqclass") == strReqClass2)
                    {
                        strBody = nodeProcess.InnerText;
                        boolRPCLevel = true;
                    }
                }
            }

            // The defaults are used only when neither a class subject nor a class body matched; if
            // just one matched, the other stays empty, so class HW with only a body node opens
            // with a blank subject.
            if (!boolRPCLevel)
            {
                strSubject = strDefSubjectOld;
                strBody = strDefBodyOld;
            }
            //----------

            this.ParentPage.textSubject.Text = strSubject;
            this.ParentPage.htmlBody.Content = strBody;

            //Update table drop down
            this.ParentPage.ddTables.Items.Clear();
            // The table drop-down always lists request, user and euser; a row whose MailType is
            // not request, such as comments, action or survey, adds that value as a fourth entry.
            DropDownItem item = new DropDownItem("request", "request");
            this.ParentPage.ddTables.Items.Add(item);
            item = new DropDownItem("user", "user");
            this.ParentPage.ddTables.Items.Add(item);
            item = new DropDownItem("euser", "euser");
            this.ParentPage.ddTables.Items.Add(item);

            if (strMailType != "request")
            {
                item = new DropDownItem(strMailType, strMailType);
                this.ParentPage.ddTables.Items.Add(item);
            }

            // Selecting the first entry, request, and calling UpdFieldsList fills the field list
            // for it now rather than waiting for a ddTables change.
            this.ParentPage.ddTables.SelectedItemIndex = 0;
            this.ParentPage.UpdFieldsList();

            this.ParentPage.dialogMailBody.Header.CaptionText = "Manage Email Body for '" + btn.Attributes["Title"].ToString() + "'";
            // Setting the window state to Normal opens the dialog on the page rendered for this
            // postback.
            this.ParentPage.dialogMailBody.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        }
    }



    /// <summary>
    /// Enable-column template. From the row's Setting key it draws nothing (empty key), a
    /// multi-select status drop-down for the two status-change keys, or a single-select analyst
    /// group drop-down for appemailnewrequsergroup; any other key gets an auto-postback checkbox.
    /// Each control writes its setting from its own handler as soon as it posts back.
    /// </summary>
    private class CheckTemplate : ITemplate
    {
        private Admin_LibEmailBody ParentPage;
        public CheckTemplate(Admin_LibEmailBody page)
        {
            ParentPage = page;
        }


        public void InstantiateIn(Control container)
        {
            string strSetting = DataBinder.Eval(((TemplateContainer)container).DataItem, "Setting").ToString();

            //the status change setting shows a drop-down list of statuses
            if (strSetting != "")
            {
                if (strSetting == "appemailchangestatusenduserflag")
                {
                    WebDropDown ddReqestChgMu;
                    DropDownItem item;
                    ddReqestChgMu = new WebDropDown();
                    // The fixed ID is what ddRstChg_ValueChanged branches on to choose between the
                    // end-user and owner status values.
                    ddReqestChgMu.ID = "ddReqestChg";
                    ddReqestChgMu.EnableDropDownAsChild = false;
                    ddReqestChgMu.DisplayMode = DropDownDisplayMode.DropDown;
                    ddReqestChgMu.DropDownContainerHeight = new Unit("0px");
                    ddReqestChgMu.DropDownContainerMaxHeight = new Unit("200px");
                    // (None), with value "", is added first, so it sits at index 0, which
                    // ddRstChg_ValueChanged relies on when it unchecks that entry.
                    item = new DropDownItem("(None)", "");
                    ddReqestChgMu.Items.Add(item);
                    DataSet DS1 = UserDA.Getstatus();

                    // Checkbox multi-selection is switched on only when statuses were returned;
                    // with none, the drop-down holds just (None) in single-select mode.
                    if (DS1 != null && DS1.Tables.Count > 0 && DS1.Tables[0].Rows.Count > 0)
                    {
                        ddReqestChgMu.MultipleSelectionType = DropDownMultipleSelectionType.Checkbox;
                        ddReqestChgMu.EnableMultipleSelection = true;
                        ddReqestChgMu.EnableClosingDropDownOnSelect = false;


                        foreach (DataRow statusrow2 in DS1.Tables[0].Rows)
                        {
                            // Statuses whose sys_suspend converts to "2" are left out, and
                            // Convert.ToString turns DBNull into "", so a missing value still
                            // lists the status. An item starts checked when sys_status_value is
                            // the text True, the value ddRstChg_ValueChanged saves for chosen
                            // statuses.
                            if (Convert.ToString(statusrow2["sys_suspend"]) != "2")
                            {
                                item = new DropDownItem(statusrow2["sys_status"].ToString(), statusrow2["sys_status"].ToString());
                                item.ToString();
                                string value2 = statusrow2["sys_status_value"].ToString();
                                if (value2 == "True")
                                {
                                    item.Selected = true;
                                }
                                ddReqestChgMu.Items.Add(item);
                            }
                        }
                    }

                    // Both status drop-downs share one handler, and AutoPostBack makes each change
                    // post back at once, so the selection is saved without the dialog's save
                    // button.
                    ddReqestChgMu.ValueChanged += ddRstChg_ValueChanged;

                    ddReqestChgMu.Width = new Unit("120px");
                    ddReqestChgMu.AutoPostBack = true;
                    container.Controls.Add(ddReqestChgMu);
                }///---------Owner Status dropdown-------------
                if (strSetting == "appemailchangestatusrequestownerflag")
                {
                    WebDropDown ddReqestOwnerChgMu;
                    DropDownItem item;
                    ddReqestOwnerChgMu = new WebDropDown();
                    ddReqestOwnerChgMu.ID = "ddReqestOwnerChg";
                    ddReqestOwnerChgMu.EnableDropDownAsChild = false;
                    ddReqestOwnerChgMu.DisplayMode = DropDownDisplayMode.DropDown;
                    ddReqestOwnerChgMu.DropDownContainerHeight = new Unit("0px");
                    ddReqestOwnerChgMu.DropDownContainerMaxHeight = new Unit("200px");
                    item = new DropDownItem("(None)", "");
                    ddReqestOwnerChgMu.Items.Add(item);
                    DataSet DS2 = UserDA.Getstatus();

                    if (DS2 != null && DS2.Tables.Count > 0 && DS2.Tables[0].Rows.Count > 0)
                    {
                        ddReqestOwnerChgMu.MultipleSelectionType = DropDownMultipleSelectionType.Checkbox;
                        ddReqestOwnerChgMu.EnableMultipleSelection = true;
                        ddReqestOwnerChgMu.EnableClosingDropDownOnSelect = false;

                        foreach (DataRow statusrow2 in DS2.Tables[0].Rows)
                        {
                            if (Convert.ToString(statusrow2["sys_suspend"]) != "2")
                            {
                                item = new DropDownItem(statusrow2["sys_status"].ToString(), statusrow2["sys_status"].ToString());
                                item.ToString();
                                // The owner list reads sys_status_ownervalue, so the two
                                // drop-downs keep separate per-status selections.
                                string value2 = statusrow2["sys_status_ownervalue"].ToString();
                                if (value2 == "True")
                                {
                                    item.Selected = true;
                                }
                                ddReqestOwnerChgMu.Items.Add(item);
                            }
                        }
                    }

                    ddReqestOwnerChgMu.ValueChanged += ddRstChg_ValueChanged;

                    ddReqestOwnerChgMu.Width = new Unit("120px");
                    ddReqestOwnerChgMu.AutoPostBack = true;
                    container.Controls.Add(ddReqestOwnerChgMu);
                }
                // the new request group setting shows a drop-down list of analyst groups
                else if (strSetting == "appemailnewrequsergroup")
                {
                    WebDropDown ddAnalysGRPt;
                    DropDownItem item;
                    ddAnalysGRPt = new WebDropDown();
                    ddAnalysGRPt.ID = "ddAnalysGRPtList";
                    ddAnalysGRPt.EnableDropDownAsChild = false;
                    ddAnalysGRPt.DisplayMode = DropDownDisplayMode.DropDown;
                    ddAnalysGRPt.DropDownContainerHeight = new Unit("0px");
                    ddAnalysGRPt.DropDownContainerMaxHeight = new Unit("200px");
                    // Group names serve as both text and value, and the stored setting is applied
                    // after the items are added so SelectedValue can find its match.
                    DataSet DS = UserDA.GetAnaGroup();

                    if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow arow in DS.Tables[0].Rows)
                        {
                            item = new DropDownItem(arow["sys_analgroup"].ToString(), arow["sys_analgroup"].ToString());
                            ddAnalysGRPt.Items.Add(item);
                        }
                    }

                    ddAnalysGRPt.SelectedValue = SysDA.GetSettingValue(strSetting, ParentPage.Application);
                    // ddGroup_ValueChanged stores the newly chosen group name as the setting
                    // value.
                    ddAnalysGRPt.ValueChanged += ddGroup_ValueChanged;
                    ddAnalysGRPt.Width = new Unit("120px");
                    ddAnalysGRPt.AutoPostBack = true;
                    container.Controls.Add(ddAnalysGRPt);
                }
                else if (strSetting != "appemailchangestatusenduserflag")
                {
                    CheckBox newBtn = new CheckBox();
                    // The checkbox ID is the setting key, and the same key is kept in a Setting
                    // attribute that CheckBtn_CheckedChanged reads back to know which flag to
                    // write.
                    newBtn.Checked = LibEmailBodyDA.GetEmailSetting(strSetting, ParentPage.Application);
                    newBtn.ID = strSetting;
                    newBtn.AutoPostBack = true;
                    newBtn.Attributes.Add("Setting", strSetting);
                    newBtn.CheckedChanged += new System.EventHandler(CheckBtn_CheckedChanged);
                    container.Controls.Add(newBtn);
                }
                
            }
        }

        /// <summary>
        /// Saves the choices of either status drop-down and derives its on/off flag. OldValue and
        /// NewValue are comma-joined selections, with encoded commas and spaces decoded before
        /// splitting. Each old status is saved False first and each new one True, so a status in
        /// both lists ends True. Example: old Open,Closed and new Open,Pending save Open False,
        /// Closed False, then Open True and Pending True.
        /// </summary>
        protected void ddRstChg_ValueChanged(object sender, EventArgs e)
        {
            WebDropDown dd = (WebDropDown)sender;
            string strOld = ((Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs)e).OldValue.ToString();
            string strNew = ((Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs)e).NewValue.ToString();

            strNew = strNew.Replace("%2C", ",");
            strNew = strNew.Replace("%20", " ");

            string[] stringNew = strNew.Split(',');
            string[] stringold = strOld.Split(',');

            int rdchk = 0;
            // Choosing (None) while other statuses were selected unchecks every item and returns
            // without saving, so the stored statuses and the flag stay as they were.
            if (strNew.Contains("(None)") && !strOld.Contains("(None)"))
            {
                foreach (DropDownItem item in dd.Items)
                {
                    item.Selected = false;
                }
                return;
            }

            // When the old value was exactly (None) and the new one still contains it, the (None)
            // item at index 0 is unchecked so the added statuses stand alone, and saving goes on
            // below.
            if (strNew.Contains("(None)") && strOld.Equals("(None)"))
            {
                dd.Items[0].Selected = false;
            }
            // rdchk ends at 1 exactly when the new list has an entry other than (None), since the
            // True loop runs after the False loop that resets it. The flag is then set on only if
            // GetsettingVal returns at least one row, and left unchanged otherwise; with no real
            // status chosen it is set off.
            if (dd.ID == "ddReqestChg")
            {
                foreach (string k in stringold)
                {
                    if (k != "(None)")
                    {
                        SysDA.SaveStatusValue(k, "False");
                        rdchk = 0;
                    }
                }         

                foreach (string m in stringNew)
                {
                    if (m != "(None)")
                    {
                        SysDA.SaveStatusValue(m, "True");
                        rdchk = 1;
                    }
                }
                if (rdchk > 0)
                {
                    DataSet DSSetVal = UserDA.GetsettingVal();
                    if (DSSetVal.Tables[0].Rows.Count > 0)
                    {
                        LibEmailBodyDA.SetEmailSetting("appemailchangestatusenduserflag", true, ParentPage.Application);
                    }

                }
                else
                {
                    LibEmailBodyDA.SetEmailSetting("appemailchangestatusenduserflag",false, ParentPage.Application);                   
                }
            }///-------Owner-------------
            else if (dd.ID == "ddReqestOwnerChg")
            {
                // The same sequence for the owner drop-down, using SaveStatusOwnerValue,
                // GetsettingOwnerVal and the appemailchangestatusrequestownerflag key.
                foreach (string k in stringold)
                {
                    if (k != "(None)")
                    {
                        SysDA.SaveStatusOwnerValue(k, "False");
                        rdchk = 0;
                    }
                }

                foreach (string m in stringNew)
                {
                    if (m != "(None)")
                    {
                        SysDA.SaveStatusOwnerValue(m, "True");
                        rdchk = 1;
                    }
                }
                if (rdchk > 0)
                {
                    DataSet DSSetVal2 = UserDA.GetsettingOwnerVal();
                    if (DSSetVal2 != null && DSSetVal2.Tables[0].Rows.Count > 0)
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


        //---------Event ---------
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            //Update Setting for this email
            CheckBox btn = (CheckBox)sender;
            // The key comes from the Setting attribute that InstantiateIn put on the checkbox, and
            // the new Checked state is written through LibEmailBodyDA straight away.
            string strSetting = btn.Attributes["Setting"].ToString();
            LibEmailBodyDA.SetEmailSetting(strSetting, btn.Checked, ParentPage.Application);
        }

        protected void ddGroup_ValueChanged(object sender, EventArgs e)
        {
            WebDropDown dd = (WebDropDown)sender;
            // Stores the selected group name as the setting value, reading SelectedValue after the
            // change has been applied.
            SysDA.SaveSettingValue("appemailnewrequsergroup", dd.SelectedValue, ParentPage.Application);
        }


        protected void ddAnaGroup_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
        {
            LibEmailBodyDA.SetAnalGroupSetting("appemailnewrequsergroup", e.NewValue.ToString());
        }

    }

        /// <summary>
        /// Signature-column template: rows with a non-empty SettingSignature key get an
        /// auto-postback checkbox that shows and writes that flag, following the same path as
        /// CheckTemplate's checkbox but keeping the key in a SettingSignature attribute.
        /// </summary>
        private class CheckTemplateSignature : ITemplate
        {
            private Admin_LibEmailBody ParentPage;
            public CheckTemplateSignature(Admin_LibEmailBody page)
            {
                ParentPage = page;
            }


            public void InstantiateIn(Control container)
            {
                
                string strSetting = DataBinder.Eval(((TemplateContainer)container).DataItem, "SettingSignature").ToString();

                if (strSetting != "")
                {
                    CheckBox newSignBtn = new CheckBox();
                    newSignBtn.Checked = LibEmailBodyDA.GetEmailSetting(strSetting, ParentPage.Application);
                    // The ID is the signature key, which differs from the Setting key used as the
                    // Enable checkbox ID, for example appemailassignuserflagsignature versus
                    // appemailassignuserflag.
                    newSignBtn.ID = strSetting;
                    newSignBtn.AutoPostBack = true;
                    newSignBtn.Attributes.Add("SettingSignature", strSetting);
                    newSignBtn.CheckedChanged += new System.EventHandler(CheckBtn_CheckedChanged);
                    container.Controls.Add(newSignBtn);
                }
            }
           

            //---------Event ---------
            protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
            {
                //Update Setting for this email
                CheckBox btn = (CheckBox)sender;
                string strSetting = btn.Attributes["SettingSignature"].ToString();
                LibEmailBodyDA.SetEmailSetting(strSetting, btn.Checked, ParentPage.Application);
            }
        }


    /// <summary>
    /// First-column template: shows ItemName as a label, bold for any Heading other than "N", so
    /// section rows stand out from notification rows.
    /// </summary>
    private class HeadingTemplate : ITemplate
    {

        public void InstantiateIn(Control container)
        {
            string strHeading = DataBinder.Eval(((TemplateContainer)container).DataItem, "Heading").ToString();

            if (strHeading == "N")
            {
                Label label;
                label = new Label();
                label.Text = DataBinder.Eval(((TemplateContainer)container).DataItem, "ItemName").ToString();
                container.Controls.Add(label);
            }
            else
            {
                Label label;
                label = new Label();
                label.Font.Bold = true;
                label.Text = DataBinder.Eval(((TemplateContainer)container).DataItem, "ItemName").ToString();
                container.Controls.Add(label);
            }
        }
    }


    /// <summary>
    /// Edit-column template for the misc grid: works like EditTemplate but without a request class,
    /// so each notification has one subject and one body.
    /// </summary>
    private class EditMiscTemplate : ITemplate
    {

        private Admin_LibEmailBody ParentPage;
        public EditMiscTemplate(Admin_LibEmailBody pPage)
        {
            ParentPage = pPage;
        }

        public void InstantiateIn(Control container)
        {
            string strHeading = DataBinder.Eval(((TemplateContainer)container).DataItem, "Heading").ToString();
            string strMailType = DataBinder.Eval(((TemplateContainer)container).DataItem, "MailType").ToString();
            string strItemName = DataBinder.Eval(((TemplateContainer)container).DataItem, "ItemName").ToString();

            if (strHeading == "N")
            {// normal one
                ImageButton newBtn = new ImageButton();
                newBtn.ImageUrl = "Application_Images/16x16/icons_edit_16px.png";
                newBtn.CommandArgument = DataBinder.Eval(((TemplateContainer)container).DataItem, "Email").ToString();
                newBtn.Attributes.Add("MailType", strMailType);
                newBtn.Attributes.Add("Title", strItemName);

                newBtn.Click += new ImageClickEventHandler(b1_Click);
                container.Controls.Add(newBtn);
            }
        }

        /// <summary>
        /// Sets textRPCH to "Misc" so btnSaveBody_Click overwrites nodes without regard to
        /// reqclass; textReqClassH is not changed and keeps whatever it held.
        /// </summary>
        protected void b1_Click(object sender, ImageClickEventArgs e)
        {
            ImageButton btn = (ImageButton)sender;
            string strEmail = btn.CommandArgument;
            string strMailType = btn.Attributes["MailType"].ToString();

            this.ParentPage.textEmailH.Text = strEmail;
            this.ParentPage.textRPCH.Text = "Misc";

            // Check the setting file
            string strSubject = "";
            string strBody = "";
            string strMapFile = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.DataFolder + "emailbodies/" + strEmail + ".xml");
            if (!IsInEmailBodiesFolder(strMapFile))
            {
                return;
            }
            XmlDocument myXmlDoc = new XmlDocument();
            myXmlDoc.XmlResolver = null;
            myXmlDoc.Load(strMapFile);
            // Without class matching, the last subject child and the last body child in the file
            // win when there are several.
            foreach (System.Xml.XmlElement nodeProcess in myXmlDoc.DocumentElement.ChildNodes)
            {
                if (nodeProcess.Name == "subject")
                {
                    strSubject = nodeProcess.InnerText;
                }
                else if (nodeProcess.Name == "body")
                {
                    strBody = nodeProcess.InnerText;
                }
            }

            //----------


            this.ParentPage.textSubject.Text = strSubject;
            this.ParentPage.htmlBody.Content = strBody;
            // The field list panel is hidden because this handler fills no table drop-down for
            // misc notifications.
            this.ParentPage.pnlField.Visible = false;
            this.ParentPage.dialogMailBody.Header.CaptionText = "Manage Email Body for '" + btn.Attributes["Title"].ToString() + "'";
            this.ParentPage.dialogMailBody.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        }
    }

    #endregion //template






    //-------Update-------
    protected void btnSaveBody_Click(object sender, ImageClickEventArgs e)
    {
        // Writes the dialog's subject and body into the XML file chosen by the last edit click,
        // using the hidden text boxes that click set. strReqClass2 is the reqclass to update, ""
        // for the (default) class.
        string strReqClass2 = "";  //default for requestclass
        if (textReqClassH.Text.ToLower() != "(default)")
        {
            strReqClass2 = textReqClassH.Text;
        }


        // Save the email setting
        string strMapFile = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.DataFolder + "emailbodies/" + textEmailH.Text + ".xml");
        // An out-of-folder path makes the save return before writing, and the dialog then stays
        // open.
        if (!IsInEmailBodiesFolder(strMapFile))
        {
            return;
        }
        XmlDocument myXmlDoc = new XmlDocument();
        myXmlDoc.XmlResolver = null;
        myXmlDoc.Load(strMapFile);

        bool boolXRecLevel = false;
        bool boolBodRecLevel = false;
        XmlNode XNodeSub = null;
        XmlNode XNodeBody = null;

        //--------------
        foreach (System.Xml.XmlElement nodeProcess in myXmlDoc.DocumentElement.ChildNodes)
        {
            // In the request path, only the subject whose reqclass matches is changed. Blank text
            // for a specific class marks that node for removal so the class falls back to the
            // default subject, and blank text for the default leaves it unchanged. Any match sets
            // boolXRecLevel so no new node is added. Other paths overwrite every subject.
            if (nodeProcess.Name == "subject")
            {
                if (textRPCH.Text != "request")
                {
                    nodeProcess.InnerText = textSubject.Text;
                }
                else
                {
                    string temp = nodeProcess.GetAttribute("reqclass");
                    if (nodeProcess.GetAttribute("reqclass") == strReqClass2)
                    {
                        if (textSubject.Text.Trim() != "")
                        {
                            nodeProcess.InnerText = textSubject.Text;
                        }
                        else
                        {
                            if (strReqClass2 != "")
                            {// If it is nothing delete it and go back to default one
                                XNodeSub = nodeProcess;
                            }
                        }
                        boolXRecLevel = true;
                    }
                }

            }
            else if (nodeProcess.Name == "body")
            {
                // The misc path and the request-class path below both write htmlBody.Content. The
                // reqclass test that follows runs for both paths.
                if (textRPCH.Text != "request")
                {
                    nodeProcess.InnerText = htmlBody.Content;
                }

                // For class-specific saves, the body follows the same rule as the subject: blank
                // content marks a class node in XNodeBody for removal, and any match sets
                // boolBodRecLevel.
                if (nodeProcess.GetAttribute("reqclass") == strReqClass2)
                {
                    if (htmlBody.Content.Trim() != "")
                    {
                        nodeProcess.InnerText = htmlBody.Content;
                    }
                    else
                    {
                        if (strReqClass2 != "")
                        {// If it is nothing delete it and go back to default one
                            XNodeBody = nodeProcess;
                        }
                    }
                    boolBodRecLevel = true;
                }
            }
        }

        //Remove node if default body set, two node are required
        if (XNodeBody != null)
        {
            // Removal happens after the loop, because removing a child while foreach walks
            // ChildNodes would disturb the walk.
            myXmlDoc.DocumentElement.RemoveChild(XNodeBody);
        }
        if (XNodeSub != null)
        {
            myXmlDoc.DocumentElement.RemoveChild(XNodeSub);
        }

        //Creat new node if not exist
        if (textRPCH.Text == "request")
        {
            // A class with no subject or body node of its own gets a new one appended, tagged with
            // the text in textReqClassH. For example, the first save for class HW adds a subject
            // and a body element with reqclass HW, even when their text is blank.
            if (!boolXRecLevel)
            {
                XmlElement node = myXmlDoc.CreateElement("subject");
                node.SetAttribute("reqclass", this.textReqClassH.Text);
                node.InnerText = textSubject.Text;
                myXmlDoc.DocumentElement.AppendChild(node);
            }
            if (!boolBodRecLevel)
            {
                XmlElement nodeBody = myXmlDoc.CreateElement("body");
                nodeBody.SetAttribute("reqclass", this.textReqClassH.Text);
                nodeBody.InnerText = htmlBody.Content;
                myXmlDoc.DocumentElement.AppendChild(nodeBody);
            }
        }
        // The file is overwritten in place at the same mapped path, and the dialog is then hidden.
        myXmlDoc.Save(strMapFile);
        //Hide the dialog
        this.dialogMailBody.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }



    /// <summary>
    /// Used by the edit and save handlers before any XML file is read or written. It resolves both
    /// the candidate and the emailbodies folder with GetFullPath and requires the candidate to
    /// start with the folder plus a trailing separator, ignoring case; the separator stops a
    /// sibling such as emailbodies2 from passing. Example: stem req_close_enduser resolves inside
    /// and returns true, while a stem whose parent-folder segments climb out returns false. A null
    /// or empty path also returns false.
    /// </summary>
    private static bool IsInEmailBodiesFolder(string strMapFile)
    {
        if (string.IsNullOrEmpty(strMapFile))
        {
            return false;
        }
        string strBase = System.IO.Path.GetFullPath(System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.DataFolder + "emailbodies/"));
        if (!strBase.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
        {
            strBase += System.IO.Path.DirectorySeparatorChar;
        }
        return System.IO.Path.GetFullPath(strMapFile).StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
    }

    //---------Control event---------
    public void UpdFieldsList()
    {
        // Refills ddFields with the column names offered for the table chosen in ddTables; an
        // empty selection leaves the field list untouched.
        string strTable = ddTables.SelectedValue;

        if (strTable == "")
        {
            return;
        }

        this.ddFields.Items.Clear();
        this.ddFields.CurrentValue = "";

        // Five names get a fixed field list instead of a schema lookup, each selecting its first
        // field. Any other name, such as request, comments or action, is passed to
        // DataDesignDA.GetTblCol and its ColName values are listed; when that returns no rows, the
        // list stays empty with no selection.
        if (strTable == "user" || strTable == "euser" || strTable == "problemuser" || strTable == "changeuser" || strTable == "changestatus")
        {
            if (strTable == "user")
            {
                DropDownItem item = new DropDownItem("sys_username", "sys_username");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_user_forename", "sys_user_forename");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_user_surname", "sys_user_surname");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_user_email", "sys_user_email");
                this.ddFields.Items.Add(item);

                ddFields.SelectedItemIndex = 0;
            }
            else if (strTable == "problemuser")
            {
                DropDownItem item = new DropDownItem("sys_loggedby_forename", "sys_loggedby_forename");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_loggedby_surname", "sys_loggedby_surname");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_assignedto_forename", "sys_assignedto_forename");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_assignedto_surname", "sys_assignedto_surname");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_linkrequestassignedto_forename", "sys_linkrequestassignedto_forename");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_linkrequestassignedto_surname", "sys_linkrequestassignedto_surname");
                this.ddFields.Items.Add(item);
                ddFields.SelectedItemIndex = 0;
            }
            else if (strTable == "changeuser")
            {
                DropDownItem item = new DropDownItem("sys_requestedby_forename", "sys_requestedby_forename");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_requestedby_surname", "sys_requestedby_surname");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_assignedto_forename", "sys_assignedto_forename");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_assignedto_surname", "sys_assignedto_surname");
                this.ddFields.Items.Add(item);
                ddFields.SelectedItemIndex = 0;
            }
            else if (strTable == "euser")
            {
                DropDownItem item = new DropDownItem("sys_eusername", "sys_eusername");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_euser_forename", "sys_euser_forename");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_euser_surname", "sys_euser_surname");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_euser_email", "sys_euser_email");
                this.ddFields.Items.Add(item);

                item = new DropDownItem("sys_phone", "sys_phone");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_fax", "sys_fax");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_company_id", "sys_company_id");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_enduser_siteid", "sys_enduser_siteid");
                this.ddFields.Items.Add(item);
                item = new DropDownItem("sys_eclient_id", "sys_eclient_id");
                this.ddFields.Items.Add(item);

                ddFields.SelectedItemIndex = 0;
            }
            else if (strTable == "changestatus")
            {
                DropDownItem item = new DropDownItem("changestatusname", "changestatusname");
                this.ddFields.Items.Add(item);
                ddFields.SelectedItemIndex = 0;
            }

        }
        else
        {
            DataSet DS = DataDesignDA.GetTblCol(strTable);

            if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dRow in DS.Tables[0].Rows)
                {
                    string strColId = dRow["ColName"].ToString();
                    DropDownItem item = new DropDownItem(strColId, strColId);
                    ddFields.Items.Add(item);
                }

                ddFields.SelectedItemIndex = 0;
            }

        }
    }
    /// <summary>
    /// Rebuilds the field list whenever the administrator picks another table in the dialog.
    /// </summary>
    protected void ddTables_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        this.UpdFieldsList();
    }


    //for misc only
    private void CreateMiscColumns(WebDataGrid dg)
    {
        // Uses the same add-or-reuse pattern as CreateReqColumns on the grid passed in. Instead of
        // one column per request class it has a single Edit column with EditMiscTemplate, and its
        // widths are 50, 20, 20 and 10 percent.
        TemplateDataField templateColumn = (TemplateDataField)dg.Columns["EmailBodies"];
        if (templateColumn == null)
        {
            templateColumn = new TemplateDataField();
            templateColumn.Key = "EmailBodies";
            templateColumn.Header.Text = "Email Bodies";
            dg.Columns.Add(templateColumn);
        }
        templateColumn = (TemplateDataField)dg.Columns["EmailBodies"];
        templateColumn.ItemTemplate = new HeadingTemplate();
        templateColumn.Width = new Unit("50%");

        templateColumn = (TemplateDataField)dg.Columns["Setting"];
        if (templateColumn == null)
        {
            templateColumn = new TemplateDataField();
            templateColumn.Key = "Setting";
            templateColumn.Header.Text = "Enable";
            dg.Columns.Add(templateColumn);
        }
        templateColumn = (TemplateDataField)dg.Columns["Setting"];
        templateColumn.ItemTemplate = new CheckTemplate(this);
        templateColumn.Width = new Unit("20%");
        templateColumn = (TemplateDataField)dg.Columns["SettingSignature"];
        if (templateColumn == null)
        {
            templateColumn = new TemplateDataField();
            templateColumn.Key = "SettingSignature";
            templateColumn.Header.Text = "Email Signature";
            dg.Columns.Add(templateColumn);
        }
        templateColumn = (TemplateDataField)dg.Columns["SettingSignature"];
        templateColumn.ItemTemplate = new CheckTemplateSignature(this);
        templateColumn.Width = new Unit("20%");

        templateColumn = (TemplateDataField)dg.Columns["Edit"];
        if (templateColumn == null)
        {
            templateColumn = new TemplateDataField();
            templateColumn.Key = "Edit";
            templateColumn.Header.Text = "Edit";
            dg.Columns.Add(templateColumn);
        }
        templateColumn = (TemplateDataField)dg.Columns["Edit"];
        templateColumn.ItemTemplate = new EditMiscTemplate(this);
        templateColumn.Width = new Unit("10%");
    }

    /// <summary>
    /// Uses the same six-column schema as PrepareReqData but holds one notification row with
    /// MailType misc, no heading row and an empty SettingSignature, so its signature cell stays
    /// blank.
    /// </summary>
    private DataSet PrepareMiscData()
    {
        DataSet objDataSet = new DataSet();
        DataTable objDataTable = new DataTable("EmailBodyItem");
        DataColumn objColumn;


        objColumn = new DataColumn();
        objColumn.DataType = System.Type.GetType("System.String");
        objColumn.ColumnName = "ItemName";
        objColumn.AutoIncrement = false;
        objColumn.Caption = "EmailBody";
        objColumn.ReadOnly = true;
        objColumn.Unique = false;
        objDataTable.Columns.Add(objColumn);

        objColumn = new DataColumn();
        objColumn.DataType = System.Type.GetType("System.String");
        objColumn.ColumnName = "Heading";
        objColumn.AutoIncrement = false;
        objColumn.Caption = "Heading";
        objColumn.ReadOnly = true;
        objColumn.Unique = false;
        objDataTable.Columns.Add(objColumn);

        objColumn = new DataColumn();
        objColumn.DataType = System.Type.GetType("System.String");
        objColumn.ColumnName = "Email";
        objColumn.AutoIncrement = false;
        objColumn.Caption = "Email";
        objColumn.ReadOnly = true;
        objColumn.Unique = false;
        objDataTable.Columns.Add(objColumn);

        //For Enable option
        objColumn = new DataColumn();
        objColumn.DataType = System.Type.GetType("System.String");
        objColumn.ColumnName = "Setting";
        objColumn.AutoIncrement = false;
        objColumn.Caption = "Setting";
        objColumn.ReadOnly = true;
        objColumn.Unique = false;
        objDataTable.Columns.Add(objColumn);

        objColumn = new DataColumn();
        objColumn.DataType = System.Type.GetType("System.String");
        objColumn.ColumnName = "MailType";
        objColumn.AutoIncrement = false;
        objColumn.Caption = "MailType";
        objColumn.ReadOnly = true;
        objColumn.Unique = false;
        objDataTable.Columns.Add(objColumn);

        //For Signature Enable option
        objColumn = new DataColumn();
        objColumn.DataType = System.Type.GetType("System.String");
        objColumn.ColumnName = "SettingSignature";
        objColumn.AutoIncrement = false;
        objColumn.Caption = "SettingSignature";
        objColumn.ReadOnly = true;
        objColumn.Unique = false;
        objDataTable.Columns.Add(objColumn);

        objDataSet.Tables.Add(objDataTable);

        DataRow dataRow;
        //create email

        string strMailType = "misc";


        dataRow = objDataTable.NewRow();
        dataRow["ItemName"] = Application["appuserterm"] + " absence request is created (Notify Approver)";
        dataRow["Heading"] = "N";
        // This stem loads emailbodies/userabsenceapprover.xml through EditMiscTemplate.
        dataRow["Email"] = "userabsenceapprover";
        dataRow["Setting"] = "appemailapproveruserabsenceflag";
        dataRow["MailType"] = strMailType;
        dataRow["SettingSignature"] = "";
        objDataTable.Rows.Add(dataRow);

        return objDataSet;
    }
}
