/*
 * Edits one business rule of type request ("r"), problem ("p") or change ("c"), taking its id and
 * type from the query string and keeping both in ViewState across postbacks. The first request
 * fills the criteria, condition, priority and action drop-downs for that type and loads the stored
 * header; every request rebinds the criteria and action grids. Picking a criteria or action field
 * switches its value editor between free text and a picker link. A non-numeric id marks an unsaved
 * rule: adding the first criterion or action inserts the header and adopts the id from
 * BusinessRuleDA.GetMaxBRId, and Save inserts or updates the header.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI;
using Infragistics.Web.UI.LayoutControls;

public partial class SysBRInfo : System.Web.UI.Page
{ 
    /// <summary>
    /// Condition labels for date criteria. Of these, only AFTER and WITHIN are placed into
    /// ddlDateRngType, for sys_changestatus_date and sys_lastcommentdate. The chosen label is
    /// stored as that criterion's operator in place of a ddOp value.
    /// </summary>
    private const string ON = "on / within";
    private const string NOT_ON = "not on / within";
    private const string BEFORE = "before";
    private const string AFTER = "after";
    private const string BETWEEN = "between";
    private const string WITHIN = "within";

    /// <summary>
    /// The login check runs before anything else. Drop-down setup and header loading happen only on
    /// the first request, because they also seed the ViewState keys that every later handler reads.
    /// The grids rebind on every request, postbacks included, so they reflect data changed on
    /// earlier requests.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session,Response);
        if (!IsPostBack)
        {
            // InitMyCtrl must run before LoadVal. It stores the rule id in ViewState, which
            // LoadVal reads, and it fills ddPriority, whose SelectedValue LoadVal then sets from
            // the stored rule.
            InitMyCtrl();
            LoadVal();
        }
        // This runs before any click handler on a postback. The add and delete handlers therefore
        // rebind their own grid again after changing data, so the new row shows in the same
        // response.
        UpdateList();
    }
    /// <summary>
    /// Fills the criteria (ddField), condition (ddOp), priority (ddPriority) and action
    /// (ddActionField) drop-downs for the rule type. Each list has a fixed set of sys_ fields
    /// followed by the user-defined columns of the matching table. An unrecognised type leaves all
    /// four lists empty but still sets the back link, the enabled box and the fonts.
    /// </summary>
    private void InitMyCtrl()
    {

        // Every handler reads both keys back with ToString(). The type is also read straight from
        // the query string here and in ddField_ValueChanged, so both sources must agree.
        ViewState["sys_businessrule_id"] = LayUtil.GetQueryString(Request, "sys_businessrule_id");
        ViewState["sys_businessrule_type"] = LayUtil.GetQueryString(Request, "sys_businessrule_type");
        string ruleType = LayUtil.GetQueryString(Request, "sys_businessrule_type");
        // Both dialogs start hidden. ShowMsg opens dialogMsg, and btnDel_Click closes
        // dialogDelConfirm after deleting.
        dialogMsg.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        // Request rules. The Text of each item shows the current application term, for example
        // "sys_siteid (" + appsiteterm + ")". The Key keeps a {{site}} style placeholder instead,
        // and that Key is the text InsBRSel and InsBRAction store.
        if (ruleType == "r")
        {
            DropDownItem item;
            // The placeholder has an empty value. imgAddSel_Click and ddField_ValueChanged treat
            // "" as "nothing selected".
            item = new DropDownItem("Select Criteria", "");
            ddField.Items.Add(item);
            item = new DropDownItem("sys_eusername (" + Application["appenduserterm"] + ")", "sys_eusername");
            item.Key = "sys_eusername ({{enduser}})";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_problemsummary", "sys_problemsummary");
            item.Key = "sys_problemsummary";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_problemdesc", "sys_problemdesc");
            item.Key = "sys_problemdesc";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_requestclass_id (" + Application["apprequestterm"] + " Class)", "sys_requestclass_id");
            item.Key = "sys_requestclass_id({{request}} Class)";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_requesttype_id (" + Application["apprequesttypeterm"] + ")", "sys_requesttype_id");
            item.Key = "sys_requesttype_id ({{requesttype}})";
            ddField.Items.Add(item);
            // The company criterion is offered only when the appcompanylevel setting is exactly
            // the string "true".
            if(SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            { 
                item = new DropDownItem("sys_company_id (" + Application["appcompanyterm"] + ")", "sys_company_id");
                item.Key = "sys_company_id ({{company}})";
                ddField.Items.Add(item);
            }
            item = new DropDownItem("sys_siteid (" + Application["appsiteterm"] + ")", "sys_siteid");
            item.Key = "sys_siteid ({{site}})";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_eclient_id (" + Application["appeclientterm"] + ")", "sys_eclient_id");
            item.Key = "sys_eclient_id ({{eclient}})";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_requestpriority (" + Application["apppriorityterm"] + ")", "sys_requestpriority");
            item.Key = "sys_requestpriority ({{priority}})";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_createdby", "sys_createdby");
            item.Key = "sys_createdby";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_urgency", "sys_urgency");
            item.Key = "sys_urgency";
            ddField.Items.Add(item);
            
            item = new DropDownItem("sys_itservice", "sys_itservice");
            item.Key = "sys_itservice";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_impact", "sys_impact");
            item.Key = "sys_impact";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_asset_id", "sys_asset_id");
            item.Key = "sys_asset_id";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_requeststatus (" + Application["apprequestterm"] + " Status)", "sys_requeststatus");
            item.Key = "sys_requeststatus ({{request}} Status)";
            ddField.Items.Add(item);

            item = new DropDownItem("sys_changestatus_date", "sys_changestatus_date");
            item.Key = "sys_changestatus_date";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_lastcommentdate", "sys_lastcommentdate");
            item.Key = "sys_lastcommentdate";
            ddField.Items.Add(item);
            item = new DropDownItem("euser_sys_ouname", "euser_sys_ouname");
            item.Key = "euser_sys_ouname";
            ddField.Items.Add(item);
            // The same column list feeds both the criteria list and, further down, the action
            // list.
            DataSet data = DataDesignDA.GetTblCol("request");
            // Adds each column that is at least four characters long and does not start with
            // "sys_". For example "cost" is added, while "sys_x" and the three-letter "qty" are
            // both left out. The length test also keeps Substring(0, 4) from throwing on short
            // names.
            foreach(DataRow row in data.Tables[0].Rows)
            {
                if (row["ColName"].ToString().Length >= 4
                    && row["ColName"].ToString().Substring(0, 4) != "sys_")
                {
                    item = new DropDownItem(row["ColName"].ToString(), row["ColName"].ToString());
                    item.Key = row["ColName"].ToString();
                    ddField.Items.Add(item);
                }
            }
            // Starts on the "Select Criteria" placeholder, so no field is chosen until the user
            // picks one.
            ddField.SelectedItemIndex = 0;
            // ddOp holds only its placeholder until ddField_ValueChanged fills it for the chosen
            // field.
            item = new DropDownItem("Conditions", "");
            ddOp.Items.Add(item);
            ddOp.SelectedItemIndex = 0;
            int i;
            // Request rules offer priorities 1 to 15, since the loop stops before 16. Problem and
            // change rules offer 1 to 5.
            for (i = 1; i < 16; i++)
            {
                item = new DropDownItem(i.ToString(), i.ToString());
                ddPriority.Items.Add(item);
            }
            ddPriority.SelectedItemIndex = 0;
            // strOp records which operator family ("is", "contains" or "") ddOp currently holds.
            // The empty start matches the placeholder-only list, so the first field with operators
            // triggers a rebuild.
            ViewState["strOp"] = "";
            
            // Action fields, again with an empty-valued placeholder that imgAddAction_Click
            // rejects.
            item = new DropDownItem("Select Action", "");
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_assignedto (Assign To)", "sys_assignedto");
            item.Key = "sys_assignedto (Assign To)";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_ownedby (Owned By)", "sys_ownedby");
            item.Key = "sys_ownedby (Owned By)";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_assignedtoanalgroup (Assign To Group)", "sys_assignedtoanalgroup");
            item.Key = "sys_assignedtoanalgroup (Assign To Group)";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_requesttype_id (" + Application["apprequesttypeterm"] + ")", "sys_requesttype_id");
            item.Key = "sys_requesttype_id ({{requesttype}})";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_requeststatus (" + Application["apprequestterm"] + " Status)", "sys_requeststatus");
            item.Key = "sys_requeststatus ({{request}} Status)";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_requestclass_id (" + Application["apprequestterm"] + " Class)", "sys_requestclass_id");
            item.Key = "sys_requestclass_id ({{request}} Class)";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_requestpriority (" + Application["apppriorityterm"] + ")", "sys_requestpriority");
            item.Key = "sys_requestpriority ({{priority}})";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_urgency", "sys_urgency");
            item.Key = "sys_urgency";
            ddActionField.Items.Add(item);

            item = new DropDownItem("sys_itservice", "sys_itservice");
            item.Key = "sys_itservice";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_impact", "sys_impact");
            item.Key = "sys_impact";
            ddActionField.Items.Add(item);

            item = new DropDownItem("sys_problemsummary", "sys_problemsummary");
            item.Key = "sys_problemsummary";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_problemdesc", "sys_problemdesc");
            item.Key = "sys_problemdesc";
            ddActionField.Items.Add(item);
            // For actions, custom columns of type DateTime are also excluded, on top of the length
            // and "sys_" prefix rules used for criteria.
            foreach (DataRow row in data.Tables[0].Rows)
            {
                if (row["ColName"].ToString().Length >= 4
                    && row["ColName"].ToString().Substring(0, 4) != "sys_"
                    && row["ColType"].ToString() != "DateTime")
                {
                    item = new DropDownItem(row["ColName"].ToString(), row["ColName"].ToString());
                    item.Key = row["ColName"].ToString();
                    ddActionField.Items.Add(item);
                }
            }
            item = new DropDownItem("sys_problemsummary", "sys_problemsummary");
            item.Key = "sys_problemsummary";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_problemdesc", "sys_problemdesc");
            item.Key = "sys_problemdesc";
            ddActionField.Items.Add(item);
            // Starts the action list on its placeholder.
            ddActionField.SelectedItemIndex = 0;
        }  else if (ruleType == "p")
        {
            DropDownItem item;
            item = new DropDownItem("Select Criteria", "");
            ddField.Items.Add(item);
            item = new DropDownItem("sys_problem_summary", "sys_problem_summary");
            item.Key = "sys_problem_summary";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_problem_description", "sys_problem_description");
            item.Key = "sys_problem_description";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_problem_cause", "sys_problem_cause");
            item.Key = "sys_problem_cause";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_requesttype_id", "sys_requesttype_id");
            item.Key = "sys_requesttype_id";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_siteid (" + Application["appsiteterm"] + ")", "sys_siteid");
            item.Key = "sys_siteid ({{site}})";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_priority (" + Application["apppriorityterm"] + ")", "sys_priority");
            item.Key = "sys_priority ({{priority}})";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_urgency", "sys_urgency");
            item.Key = "sys_urgency";
            ddField.Items.Add(item);

            item = new DropDownItem("sys_itservice", "sys_itservice");
            item.Key = "sys_itservice";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_impact", "sys_impact");
            item.Key = "sys_impact";
            ddField.Items.Add(item);
            // User-defined problem columns are filtered by the same length and "sys_" prefix
            // rules.
            DataSet data = DataDesignDA.GetTblCol("problem");
            foreach (DataRow row in data.Tables[0].Rows)
            {
                if (row["ColName"].ToString().Length >= 4
                    && row["ColName"].ToString().Substring(0, 4) != "sys_")
                {
                    item = new DropDownItem(row["ColName"].ToString(), row["ColName"].ToString());
                    item.Key = row["ColName"].ToString();
                    ddField.Items.Add(item);
                }
            }
            ddField.SelectedItemIndex = 0;
            item = new DropDownItem("Conditions", "");
            ddOp.Items.Add(item);
            ddOp.SelectedItemIndex = 0;
            int i;
            // Problem rules offer priorities 1 to 5.
            for (i = 1; i < 6; i++)
            {
                item = new DropDownItem(i.ToString(), i.ToString());
                ddPriority.Items.Add(item);
            }
            ddPriority.SelectedItemIndex = 0;
            ViewState["strOp"] = "";

            item = new DropDownItem("Select Action", "");
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_assignedto (Assign To)", "sys_assignedto");
            item.Key = "sys_assignedto (Assign To)";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_assignedtoanalgroup (Assign To Group)", "sys_assignedtoanalgroup");
            item.Key = "sys_assignedtoanalgroup (Assign To Group)";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_requesttype_id", "sys_requesttype_id");
            item.Key = "sys_requesttype_id";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_problem_status (Problem Status)", "sys_problem_status");
            item.Key = "sys_problem_status (Problem Status)";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_priority (" + Application["apppriorityterm"] + ")", "sys_priority");
            item.Key = "sys_priority ({{priority}})";
            ddActionField.Items.Add(item);

            item = new DropDownItem("sys_urgency", "sys_urgency");
            item.Key = "sys_urgency";
            ddActionField.Items.Add(item);

            item = new DropDownItem("sys_itservice", "sys_itservice");
            item.Key = "sys_itservice";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_impact", "sys_impact");
            item.Key = "sys_impact";
            ddActionField.Items.Add(item);

            // Same DateTime exclusion for problem action columns.
            foreach (DataRow row in data.Tables[0].Rows)
            {
                if (row["ColName"].ToString().Length >= 4
                    && row["ColName"].ToString().Substring(0, 4) != "sys_"
                    && row["ColType"].ToString() != "DateTime")
                {
                    item = new DropDownItem(row["ColName"].ToString(), row["ColName"].ToString());
                    item.Key = row["ColName"].ToString();
                    ddActionField.Items.Add(item);
                }
            }
            ddActionField.SelectedItemIndex = 0;
        } else if (ruleType == "c")
        {
            DropDownItem item;
            item = new DropDownItem("Select Criteria", "");
            ddField.Items.Add(item);
            item = new DropDownItem("sys_eusername (" + Application["appenduserterm"] + ")", "sys_eusername");
            item.Key = "sys_eusername ({{enduser}})";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_change_summary", "sys_change_summary");
            item.Key = "sys_change_summary";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_change_description", "sys_change_description");
            item.Key = "sys_change_description";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_change_requesttype", "sys_change_requesttype");
            item.Key = "sys_change_requesttype";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_siteid (" + Application["appsiteterm"] + ")", "sys_siteid");
            item.Key = "sys_siteid ({{site}})";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_requestedby", "sys_requestedby");
            item.Key = "sys_requestedby";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_urgency", "sys_urgency");
            item.Key = "sys_urgency";
            ddField.Items.Add(item);

            item = new DropDownItem("sys_itservice", "sys_itservice");
            item.Key = "sys_itservice";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_impact", "sys_impact");
            item.Key = "sys_impact";
            ddField.Items.Add(item);

            item = new DropDownItem("sys_approval_status", "sys_approval_status");
            item.Key = "sys_approval_status";
            ddField.Items.Add(item);
            item = new DropDownItem("sys_change_status", "sys_change_status");
            item.Key = "sys_change_status";
            ddField.Items.Add(item);
            DataSet data = DataDesignDA.GetTblCol("change");
            foreach (DataRow row in data.Tables[0].Rows)
            {
                if (row["ColName"].ToString().Length >= 4
                    && row["ColName"].ToString().Substring(0, 4) != "sys_")
                {
                    item = new DropDownItem(row["ColName"].ToString(), row["ColName"].ToString());
                    item.Key = row["ColName"].ToString();
                    ddField.Items.Add(item);
                }
            }
            ddField.SelectedItemIndex = 0;
            item = new DropDownItem("Conditions", "");
            ddOp.Items.Add(item);
            ddOp.SelectedItemIndex = 0;
            int i;
            // Change rules offer priorities 1 to 5.
            for (i = 1; i < 6; i++)
            {
                item = new DropDownItem(i.ToString(), i.ToString());
                ddPriority.Items.Add(item);
            }
            ddPriority.SelectedItemIndex = 0;
            ViewState["strOp"] = "";

            item = new DropDownItem("Select Action", "");
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_assignedto (Assign To)", "sys_assignedto");
            item.Key = "sys_assignedto (Assign To)";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_assignedtoanalgroup (Assign To Group)", "sys_assignedtoanalgroup");
            item.Key = "sys_assignedtoanalgroup (Assign To Group)";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_change_requesttype", "sys_change_requesttype");
            item.Key = "sys_change_requesttype)";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_change_status (Change Status)", "sys_change_status");
            item.Key = "sys_change_status (Change Status)";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_approval_status (Change Approval Status)", "sys_approval_status");
            item.Key = "sys_approval_status (Change Approval Status)";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_urgency", "sys_urgency");
            item.Key = "sys_urgency";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_itservice", "sys_itservice");
            item.Key = "sys_itservice";
            ddActionField.Items.Add(item);
            item = new DropDownItem("sys_impact", "sys_impact");
            item.Key = "sys_impact";
            ddActionField.Items.Add(item);

            // Same DateTime exclusion for change action columns.
            foreach (DataRow row in data.Tables[0].Rows)
            {
                if (row["ColName"].ToString().Length >= 4
                    && row["ColName"].ToString().Substring(0, 4) != "sys_"
                    && row["ColType"].ToString() != "DateTime")
                {
                    item = new DropDownItem(row["ColName"].ToString(), row["ColName"].ToString());
                    item.Key = row["ColName"].ToString();
                    ddActionField.Items.Add(item);
                }
            }
            ddActionField.SelectedItemIndex = 0;
        }
        // The back link keeps the rule type so the list page opens on the same kind of rule.
        hlBack.NavigateUrl = "SysBRList.aspx?sys_businessrule_type=" + ViewState["sys_businessrule_type"];
        // A new rule defaults to enabled. LoadVal overrides this for a stored rule.
        chkEnabled.Checked = true;
        LayUtil.SetFont(this.form1, this.Application);
    }
    /// <summary>
    /// Copies the stored header into the form, but only for a numeric id. A new rule (non-numeric
    /// id) or an id with no row keeps the defaults set by InitMyCtrl.
    /// </summary>
    private void LoadVal()
    {
        string id = ViewState["sys_businessrule_id"].ToString();

        if (LayUtil.IsNumeric(id))
        {
            DataSet dsBr = BusinessRuleDA.GetBRInfo(id);
            if(dsBr != null && dsBr.Tables.Count > 0 && dsBr.Tables[0].Rows.Count > 0)
            {
                // Only the first row is used, even if the query returns more.
                DataRow rowBr = dsBr.Tables[0].Rows[0];
                textName.Text = rowBr["sys_businessrule_name"].ToString();
                textDesc.Text = rowBr["sys_businessrule_desc"].ToString();
                string enabled = rowBr["sys_enabled"].ToString();
                // Matches the exact string "true". Any other stored value, including "True" or an
                // empty one, leaves the box unchecked.
                if(enabled == "true")
                {
                    chkEnabled.Checked = true;
                }
                else
                {
                    chkEnabled.Checked = false;
                }
                // The stored priority should be one of the values ddPriority was filled with for
                // this rule type.
                ddPriority.SelectedValue = rowBr["sys_businessrule_priority"].ToString();
                string logic = rowBr["sys_businessrule_logic"].ToString();
                // Any logic value other than exactly "AND" is shown as OR, which matches the "OR"
                // default used when saving.
                if(logic == "AND")
                {
                    radioAnd.Checked = true;
                    radioOr.Checked = false;
                }
                else
                {
                    radioAnd.Checked = false;
                    radioOr.Checked = true;
                }
            }
        }
    }
    /// <summary>
    /// Refills a drop-down with eleven fixed choices, "Today" and then "1 Day" to "10 Days", and
    /// selects "Today". It clears the list first, so calling it again does not duplicate items.
    /// </summary>
    private static void PopulateDateRngDropDownList(WebDropDown ddlValue)
    {
        ddlValue.Items.Clear();
        DropDownItem item = new DropDownItem("Today", "Today");
        ddlValue.Items.Add(item);
        item = new DropDownItem("1 Day", "1 Day");
        ddlValue.Items.Add(item);
        item = new DropDownItem("2 Days", "2 Days");
        ddlValue.Items.Add(item);
        item = new DropDownItem("3 Days", "3 Days");
        ddlValue.Items.Add(item);
        item = new DropDownItem("4 Days", "4 Days");
        ddlValue.Items.Add(item);
        item = new DropDownItem("5 Days", "5 Days");
        ddlValue.Items.Add(item);
        item = new DropDownItem("6 Days", "6 Days");
        ddlValue.Items.Add(item);
        item = new DropDownItem("7 Days", "7 Days");
        ddlValue.Items.Add(item);
        item = new DropDownItem("8 Days", "8 Days");
        ddlValue.Items.Add(item);
        item = new DropDownItem("9 Days", "9 Days");
        ddlValue.Items.Add(item);
        item = new DropDownItem("10 Days", "10 Days");
        ddlValue.Items.Add(item);
        ddlValue.SelectedItemIndex = 0;
    }
    /// <summary>
    /// Hooks both grids to one InitializeRow handler. Doing this in OnInit attaches it before
    /// Page_Load binds the grids, so every bound row passes through it.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        this.dgSel.InitializeRow += new InitializeRowEventHandler(this.dg_InitializeRow);
        this.dgAction.InitializeRow += new InitializeRowEventHandler(this.dg_InitializeRow);
    }
    /// <summary>
    /// Runs once for each row bound in either grid. Only dgSel rows get special treatment: rows for
    /// the two date criteria show the suffix label in their third cell, matching the lblHours label
    /// shown beside the editor when such a criterion is entered.
    /// </summary>
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        // The font is applied again for each row, so rows created during binding get it as well.
        LayUtil.SetFont(this.form1, this.Application);
        // The row's data item is the DataRowView of the bound DataSet, which allows the stored
        // column to be read by name.
        DataRowView dataRow = (System.Data.DataRowView)((Infragistics.Web.UI.Framework.CollectionUIObject)e.Row).DataItem;
        WebDataGrid dg = (WebDataGrid)sender;
        if(dg.ID == "dgSel")
        {
            if(Convert.ToString(dataRow["sys_brsel_text"]) == "sys_changestatus_date" ||  Convert.ToString(dataRow["sys_brsel_text"]) == "sys_lastcommentdate")
            { 
                // Items[2] is the row's third cell. The as-cast and null check leave the row
                // unchanged if that cell has no such label.
                Label labSuffix = ((ControlDataItem)e.Row.Items[2]).FindControl("lblsys_brsel_valuesuffix") as Label;
                if (labSuffix != null)
                {
                    labSuffix.Visible = true;
                }
            }
        }
    }
    /// <summary>
    /// Rebinds both grids from the database for the rule id in ViewState.
    /// </summary>
    private void UpdateList()
    {
        UpdateSelList();
        UpdateActionList();
    }
    private void UpdateSelList()
    {
        // The old source is cleared before the new DataSet is assigned and bound.
        dgSel.ClearDataSource();
        string businessrule_id = ViewState["sys_businessrule_id"].ToString();
        DataSet data = BusinessRuleDA.GetBRSelList(businessrule_id);
        dgSel.DataSource = data;
        dgSel.DataBind();
    }
    private void UpdateActionList()
    {
        dgAction.ClearDataSource();
        string businessrule_id = ViewState["sys_businessrule_id"].ToString();
        DataSet data = BusinessRuleDA.GetBRActionList(businessrule_id);
        dgAction.DataSource = data;
        dgAction.DataBind();
    }
    /// <summary>
    /// Deletes one criterion or one action. The row id and the "sel" marker come from the textIDH
    /// and textSelActionH boxes, which must be filled before this postback. Any marker other than
    /// "sel" deletes an action row, and only the affected grid is rebound.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string id = textIDH.Text;
        string selAction = textSelActionH.Text;
        if(selAction == "sel")
        {
            BusinessRuleDA.DelSelById(id);
            UpdateSelList();
        }
        else
        {
            BusinessRuleDA.DelActionById(id);
            UpdateActionList();
        }
        // Closes the confirmation dialog once the delete has run.
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
    }
    /// <summary>
    /// Shows a centred message dialog. Every validation failure in the add handlers calls this and
    /// returns at once, so nothing is stored.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }
    protected void ddlDateRngType_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        
    }

    //Criteria
    protected void ddField_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        // Any value left from the previously chosen field is cleared.
        textValue.Text = "";
        string feild = ddField.SelectedValue;
        string op = "";
        string ddlType = LayUtil.GetQueryString(Request, "sys_businessrule_type");
        if (ddlType == "r")
        {
            // For request rules, each change first returns to the plain text box with ddOp shown
            // and the date controls hidden. The cases below then override only what differs.
            textValue.Visible = true;
            ddlDateRngVal.Visible = false;
            ddlDateRngType.Visible = false;
            lblHours.Visible = false;
            ddOp.Visible = true;
            switch (feild)
            {
                // The placeholder gives a read-only box with no picker and an empty operator
                // family.
                case "":
                    op = "";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = false;
                    break;
                // Picker fields make the box read-only and show a link that runs a page script
                // with 'sel'. For read-only boxes, imgAddSel_Click stores textValueH rather than
                // the text shown.
                case "sys_eusername":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectenduser('sel');";
                    break;
                // Free-text fields are typed directly and compared with the "contains" family.
                case "sys_problemsummary":
                case "sys_problemdesc":
                case "euser_sys_ouname":
                    op = "contains";
                    textValue.ReadOnly = false;
                    hlSelValue.Visible = false;
                    break;
                case "sys_requestclass_id":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectrequestclass('sel');";
                    break;
                case "sys_createdby":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectcreatedby('sel');";
                    break;
                case "sys_requesttype_id":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectrequesttype('sel');";
                    break;
                case "sys_company_id":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectcom('sel');";
                    break;
                case "sys_siteid":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectsite('sel');";
                    break;
                case "sys_eclient_id":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectdept('sel');";
                    break;
                case "sys_requestpriority":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectpriority('sel');";
                    break;
                case "sys_urgency":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selecturgency('sel');";
                    break;

                case "sys_itservice":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectreqitservice('sel');";
                    break;
                case "sys_impact":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectimpact('sel');";
                    break;

                case "sys_asset_id":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectawasset('sel');";
                    break;

                case "sys_requeststatus":
                    op = "is";
                    ddlDateRngType.Visible = false;
                    ddOp.Visible = true;
                    textValue.Visible = true;
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectrequeststatus('sel');";
                    break;
                // Date criteria replace ddOp with ddlDateRngType, which holds a single "after"
                // choice. The box stays editable for a number that imgAddSel_Click checks. op
                // stays "", so a previous list in ddOp is cleared back to its placeholder.
                case "sys_changestatus_date":
                    ddlDateRngType.Visible = true;
                    ddOp.Visible = false;
                    textValue.ReadOnly = false;
                    lblHours.Visible = true;
                    hlSelValue.Visible = false;
                    ddlDateRngType.Items.Clear();
                    DropDownItem item = new DropDownItem(AFTER, AFTER);
                    ddlDateRngType.Items.Add(item);
                    ddlDateRngType.SelectedItemIndex = 0;
                    break;
                // Same as the date case above, but the single choice is "within".
                case "sys_lastcommentdate":
                    ddlDateRngType.Visible = true;
                    ddOp.Visible = false;
                    textValue.ReadOnly = false;
                    lblHours.Visible = true;
                    hlSelValue.Visible = false;
                    ddlDateRngType.Items.Clear();
                    item = new DropDownItem(WITHIN, WITHIN);
                    ddlDateRngType.Items.Add(item);
                    ddlDateRngType.SelectedItemIndex = 0;
                    break;
                // Custom columns: the family comes from the column type. "Text" or "String" gives
                // "contains"; any other type, including an unknown one, gives "is".
                default:
                    textValue.ReadOnly = false;
                    hlSelValue.Visible = false;
                    string DataType = DataDesignDA.GetFieldType("request", feild);
                    if (DataType == "Text" || DataType == "String")
                    {
                        op = "contains";
                    }
                    else
                    {
                        op = "is";
                    }
                    break;
            }
        }
        else if (ddlType == "p")
        {
            // Problem rules use the same pattern with their own field names and picker scripts.
            switch (feild)
            {
                case "":
                    op = "";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = false;
                    break;
                case "sys_loggedby":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectloggedby('sel');";
                    break;
                case "sys_problem_summary":
                case "sys_problem_description":
                case "sys_problem_cause":
                    op = "contains";
                    textValue.ReadOnly = false;
                    hlSelValue.Visible = false;
                    break;
                case "sys_requesttype_id":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectrequesttype('sel');";
                    break;
                case "sys_siteid":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectsite('sel');";
                    break;
                case "sys_priority":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectpriority('sel');";
                    break;
                case "sys_urgency":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selecturgency('sel');";
                    break;

                case "sys_itservice":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectreqitservice('sel');";
                    break;
                case "sys_impact":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectimpact('sel');";
                    break;

                // For problem custom columns only the type "Text" maps to "contains"; everything
                // else gets "is".
                default:
                    textValue.ReadOnly = false;
                    hlSelValue.Visible = false;
                    string DataType = DataDesignDA.GetFieldType("request", feild);
                    if (DataType == "Text")
                    {
                        op = "contains";
                    }
                    else
                    {
                        op = "is";
                    }
                    break;
            }
        }
        else if (ddlType == "c")
        {
            // Change rules: summary and description are free text, and the listed status, type,
            // site and user fields use pickers.
            switch (feild)
            {
                case "":
                    op = "";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = false;
                    break;
                case "sys_eusername":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectenduser('sel');";
                    break;
                case "sys_requestedby":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectrequestedby('sel');";
                    break;
                case "sys_change_summary":
                case "sys_change_description":
                    op = "contains";
                    textValue.ReadOnly = false;
                    hlSelValue.Visible = false;
                    break;
                case "sys_change_requesttype":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectchgrequesttype('sel');";
                    break;
                case "sys_siteid":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectsite('sel');";
                    break;
                case "sys_urgency":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selecturgency('sel');";
                    break;

                case "sys_itservice":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectreqitservice('sel');";
                    break;
                case "sys_impact":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectimpact('sel');";
                    break;
                case "sys_requeststatus":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectimpact('sel');";
                    break;
                case "sys_approval_status":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectchangeapprovalstatus('sel');";
                    break;
                case "sys_change_status":
                    op = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectchangestatus('sel');";
                    break;
                // For change custom columns only the type "Text" maps to "contains"; everything
                // else gets "is".
                default:
                    textValue.ReadOnly = false;
                    hlSelValue.Visible = false;
                    string DataType = DataDesignDA.GetFieldType("request", feild);
                    if (DataType == "Text")
                    {
                        op = "contains";
                    }
                    else
                    {
                        op = "is";
                    }
                    break;
            }
        }
        // Rebuilding only on a family change keeps the user's condition when switching between two
        // fields of the same family. Storing op in ViewState makes the comparison work on the next
        // postback.
        if (ViewState["strOp"].ToString() != op)
        {
            ViewState["strOp"] = op;
            ddOp.Items.Clear();
            DropDownItem item = new DropDownItem("Conditions", "");
            ddOp.Items.Add(item);
            // The "is" family offers "is" and "is not".
            if (op == "is")
            {
                item = new DropDownItem("is", "is");
                ddOp.Items.Add(item);

                item = new DropDownItem("is not", "is not");
                ddOp.Items.Add(item);
            }
            else if (op == "contains")
            {
                item = new DropDownItem("contains", "contains");
                ddOp.Items.Add(item);

                item = new DropDownItem("exact", "exact");
                ddOp.Items.Add(item);

                item = new DropDownItem("does not contain", "does not contain");
                ddOp.Items.Add(item);

                item = new DropDownItem("begins with", "begins with");
                ddOp.Items.Add(item);
                item = new DropDownItem("ends with", "ends with");
                ddOp.Items.Add(item);
            }
            // The placeholder is selected again, so a condition must be picked after every
            // rebuild.
            ddOp.SelectedItemIndex = 0;
        }
    }
    /// <summary>
    /// Validates in a fixed order: a field is chosen; a condition is chosen (from ddOp, or from
    /// ddlDateRngType for date fields); and date fields have a numeric value. It then makes sure
    /// the rule header exists and stores the criterion. For example, sys_lastcommentdate with
    /// "within" and "24" is stored with operator "within" and value "24".
    /// </summary>
    protected void imgAddSel_Click(object sender, ImageClickEventArgs e)
    {
       
        if(ddField.SelectedValue == "")
        {
            ShowMsg("Please select criteria.");
            return;
        }
        // Date criteria have no ddOp choice, so they are excluded from this check and checked
        // against ddlDateRngType below.
        if(ddField.SelectedValue != "sys_changestatus_date"
            && ddField.SelectedValue != "sys_lastcommentdate" && ddOp.SelectedValue == "")
        {
            ShowMsg("Please select conditions.");
            return;
        }
        if (ddField.SelectedValue == "sys_changestatus_date"
            || ddField.SelectedValue == "sys_lastcommentdate")
        {
            if (ddlDateRngType.SelectedValue == "")
            {
                ShowMsg("Please select conditions.");
                return;
            }
        }
        if (ddField.SelectedValue == "sys_changestatus_date"
        || ddField.SelectedValue == "sys_lastcommentdate")
        {
            if (!LayUtil.IsNumeric(textValue.Text))
            {
                ShowMsg("Please select numeric value.");
                return;
            }
        }
        string businessrule_id = ViewState["sys_businessrule_id"].ToString();
        // The && runs InsBR only when the id is still non-numeric. If the insert succeeds, the new
        // id goes into ViewState, so later adds and Save reuse it instead of inserting another
        // header.
        if(!LayUtil.IsNumeric(businessrule_id) && InsBR())
        {
            businessrule_id = BusinessRuleDA.GetMaxBRId();
            ViewState["sys_businessrule_id"] = businessrule_id;
        }

        // The typed text is the default stored value.
        string cstatusid = textValue.Text;
        // An unknown change status name is rejected here. The change branch makes textValue
        // read-only for this field, so the value actually stored is set from textValueH in the
        // next step.
        if(ddField.SelectedValue == "sys_change_status")
        {
            cstatusid = LibChgStatusDA.GetStatusIdByName(textValue.Text);
            if(cstatusid == "")
            {
                ShowMsg("The Value is not correct.");
                return;
            }
        }
        // For fields filled by a picker, the stored value is the hidden textValueH rather than the
        // displayed text.
        if (ddField.SelectedValue != "sys_changestatus_date"
        && ddField.SelectedValue != "sys_lastcommentdate"
        && textValue.ReadOnly)
        {
            cstatusid = textValueH.Text;
        }
        if (ddField.SelectedValue == "sys_changestatus_date"
        || ddField.SelectedValue == "sys_lastcommentdate")
        {
            // Date criteria store the ddlDateRngType label ("after" or "within") as the operator
            // and the typed number as the value.
            BusinessRuleDA.InsBRSel(businessrule_id, ddField.SelectedItem.Key, ddField.SelectedItem.Value, ddlDateRngType.SelectedValue, cstatusid);
        }
        else
        {
            // Both branches store the item Key (the label with placeholders) and the Value (the
            // column name) together.
            BusinessRuleDA.InsBRSel(businessrule_id, ddField.SelectedItem.Key, ddField.SelectedItem.Value, ddOp.SelectedValue, cstatusid);
        }
        UpdateSelList();
    }
    /// <summary>
    /// Inserts the rule header from the current form values. It maps the checkbox to "true"/"false"
    /// and the radio buttons to "AND"/"OR" (OR unless AND is checked). The type picks the insert
    /// call: "p" is a problem rule, "c" a change rule, and any other type, "r" included, a request
    /// rule. It returns the data layer's success flag.
    /// </summary>
    private bool InsBR()
    {
        string enabled = "false";
        if (chkEnabled.Checked)
        {
            enabled = "true";
        }
        string logic = "OR";
        if (radioAnd.Checked)
        {
            logic = "AND";
        }
        string ruleType = ViewState["sys_businessrule_type"].ToString();
        if (ruleType == "p")
        {
            return BusinessRuleDA.InsProblemBR(textName.Text, textDesc.Text, enabled, ddPriority.SelectedValue, logic);
        }
        else if (ruleType == "c")
        {
            return BusinessRuleDA.InsChgBR(textName.Text, textDesc.Text, enabled, ddPriority.SelectedValue, logic);
        }
        else
        {
            return BusinessRuleDA.InsReqBR(textName.Text, textDesc.Text, enabled, ddPriority.SelectedValue, logic);
        }
    }
    /// <summary>
    /// Public so the page markup can call it. It passes the text of obj to LayUtil.RplTm along with
    /// the Application state. obj must not be null, since ToString is called on it.
    /// </summary>
    public string RplTm(Object obj)
    {
        return LayUtil.RplTm(Application,obj.ToString());
    }
    //Action
    protected void imgAddAction_Click(object sender, ImageClickEventArgs e)
    {
        if (ddActionField.SelectedValue == "")
        {
            ShowMsg("Please select criteria.");
            return;
        }
        string businessrule_id = ViewState["sys_businessrule_id"].ToString();
        if (!LayUtil.IsNumeric(businessrule_id) && InsBR())
        {
            businessrule_id = BusinessRuleDA.GetMaxBRId();
            ViewState["sys_businessrule_id"] = businessrule_id;
        }
        string value = textActionValue.Text;
        // A read-only box means the value came from a picker, so the hidden copy is used.
        if (textActionValue.ReadOnly)
        {
            value = textActionValueH.Text;
        }
        // id starts equal to the value. For fields without a lookup, both stored arguments stay
        // the same.
        string id = value;
        string feild = ddActionField.SelectedItem.Value;
        switch (feild)
        {
            // Each lookup turns the picked name into its id. An empty result means the name was
            // not found, and the action is refused.
            case "sys_urgency":
                id = LibUrgencyDA.GetItemIdByName(value);
                if (id == "")
                {
                    ShowMsg("The Value is not correct.");
                    return;
                }
                break;
            case "sys_itservice":
                id = LibITServiceDA.GetItemIdByName(value);
                if (id == "")
                {
                    ShowMsg("The Value is not correct.");
                    return;
                }
                break;
            case "sys_impact":
                id = LibImpactDA.GetItemIdByName(value);
                if (id == "")
                {
                    ShowMsg("The Value is not correct.");
                    return;
                }
                break;
            case "sys_requeststatus":
                id = LibReqStatusDA.GetStatusIdByName(value);
                if (id == "")
                {
                    ShowMsg("The Value is not correct.");
                    return;
                }
                break;
            case "sys_problem_status":
                id = LibProblemStatusDA.GetStatusIdByName(value);
                if (id == "")
                {
                    ShowMsg("The Value is not correct.");
                    return;
                }
                break;
            case "sys_change_status":
                id = LibChgStatusDA.GetStatusIdByName(value);
                if (id == "")
                {
                    ShowMsg("The Value is not correct.");
                    return;
                }
                break;
            // Custom columns typed Integer or Decimal must pass LayUtil.IsNumeric. Other custom
            // types and any sys_ field without a case above are stored unchecked.
            default:
                if (feild.Length >= 4 && feild.Substring(0, 4) != "sys_")
                {
                    string type = DataDesignDA.GetFieldType("request", feild);
                    if (type == "Integer" || type == "Decimal")
                    {
                        if (!LayUtil.IsNumeric(id))
                        {
                            ShowMsg("The Value should be a number.");
                            return;
                        }
                    }
                }
                break;
        }
        // Stores the Key (label with placeholders), the column name, the resolved id and the
        // display value, then rebinds only the action grid.
        BusinessRuleDA.InsBRAction(businessrule_id, ddActionField.SelectedItem.Key, ddActionField.SelectedItem.Value, id, value);
        UpdateActionList();
    }
    /// <summary>
    /// Sets up the action value editor for the chosen field. Picker fields get a read-only box and
    /// a link that runs a page script with 'action'. Fields without a case, such as
    /// sys_problemsummary, sys_problemdesc, sys_change_requesttype and custom columns, get an
    /// editable box and no picker.
    /// </summary>
    protected void ddActionField_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        textValue.Text = "";
        string feild = ddActionField.SelectedValue;
        switch (feild)
        {
            case "":
                textActionValue.ReadOnly = true;
                hlActionSel.Visible = false;
                break;
            case "sys_assignedto":
            case "sys_ownedby":
                textActionValue.ReadOnly = true;
                hlActionSel.Visible = true;
                hlActionSel.NavigateUrl = "javascript:selectuser('action');";
                break;
            case "sys_assignedtoanalgroup":
                textActionValue.ReadOnly = true;
                hlActionSel.Visible = true;
                hlActionSel.NavigateUrl = "javascript:selectanalgroup('action');";
                break;
            case "sys_requestclass_id":
                textActionValue.ReadOnly = true;
                hlActionSel.Visible = true;
                hlActionSel.NavigateUrl = "javascript:selectrequestclass('action');";
                break;
            case "sys_requesttype_id":
                textActionValue.ReadOnly = true;
                hlActionSel.Visible = true;
                hlActionSel.NavigateUrl = "javascript:selectrequesttype('action');";
                break;
            case "sys_requeststatus":
                textActionValue.ReadOnly = true;
                hlActionSel.Visible = true;
                hlActionSel.NavigateUrl = "javascript:selectrequeststatus('action');";
                break;
            case "sys_problem_status":
                textActionValue.ReadOnly = true;
                hlActionSel.Visible = true;
                hlActionSel.NavigateUrl = "javascript:selectproblemstatus('action');";
                break;
            case "sys_change_status":
                textActionValue.ReadOnly = true;
                hlActionSel.Visible = true;
                hlActionSel.NavigateUrl = "javascript:selectchangestatus('action');";
                break;
            case "sys_approval_status":
                textActionValue.ReadOnly = true;
                hlActionSel.Visible = true;
                hlActionSel.NavigateUrl = "javascript:selectchangeapprovalstatus('action');";
                break;
            // Request and problem rules name their priority field differently, so both share one
            // case and one picker.
            case "sys_requestpriority":
            case "sys_priority":
                textActionValue.ReadOnly = true;
                hlActionSel.Visible = true;
                hlActionSel.NavigateUrl = "javascript:selectpriority('action');";
                break;
            case "sys_urgency":
                textActionValue.ReadOnly = true;
                hlActionSel.Visible = true;
                hlActionSel.NavigateUrl = "javascript:selecturgency('action');";
                break;

            case "sys_itservice":
                textActionValue.ReadOnly = true;
                hlActionSel.Visible = true;
                hlActionSel.NavigateUrl = "javascript:selectreqitservice('action');";
                break;
            case "sys_impact":
                textActionValue.ReadOnly = true;
                hlActionSel.Visible = true;
                hlActionSel.NavigateUrl = "javascript:selectimpact('action');";
                break;

            default:
                textActionValue.ReadOnly = false;
                hlActionSel.Visible = false;
                break;
        }
    }
    /// <summary>
    /// Saves the header and returns to the list. The enabled and logic values are derived as in
    /// InsBR. A non-numeric id inserts a rule of the matching type, while any other id updates the
    /// stored row. Unlike InsBR, a type other than "r", "p" or "c" inserts nothing here.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        string enabled = "false";
        if (chkEnabled.Checked)
        {
            enabled = "true";
        }
        string logic = "OR";
        if (radioAnd.Checked)
        {
            logic = "AND";
        }
        string businessrule_id = ViewState["sys_businessrule_id"].ToString();
        string ruleType = ViewState["sys_businessrule_type"].ToString();
        if (!LayUtil.IsNumeric(businessrule_id))
        {
            if (ruleType == "r")
            {
                BusinessRuleDA.InsReqBR(textName.Text, textDesc.Text, enabled, ddPriority.SelectedValue, logic);
            }
            else if (ruleType == "p")
            {
                BusinessRuleDA.InsProblemBR(textName.Text, textDesc.Text, enabled, ddPriority.SelectedValue, logic);
            }
            else if (ruleType == "c")
            {
                BusinessRuleDA.InsChgBR(textName.Text, textDesc.Text, enabled, ddPriority.SelectedValue, logic);
            }
        }
        else
        {
            BusinessRuleDA.UpdBR(businessrule_id, textName.Text, textDesc.Text, enabled, ddPriority.SelectedValue, logic);
        }
        // The redirect keeps the rule type so SysBRList.aspx opens on the same kind of rule, and
        // the response ends here.
        Response.Redirect("SysBRList.aspx?sys_businessrule_type=" + ViewState["sys_businessrule_type"]);
    }
}
