/*
 * Edits one business rule for requests, problems or changes. The kind of rule comes from the
 * sys_businessrule_type query value, "r", "p" or "c". A rule has a header (name, description,
 * enabled flag, priority, AND/OR logic) plus a list of criteria and a list of actions, each shown
 * in its own grid. On the first request InitMyCtrl fills the drop-downs for the type and LoadVal
 * copies the stored header in; every request then rebinds both grids through BusinessRuleDA. The
 * field drop-downs' change handlers decide whether a value is typed or picked through a
 * client-side link, and the add handlers read the value to match. Adding the first criterion or
 * action to an unsaved rule inserts the header first and makes the id from
 * BusinessRuleDA.GetMaxBRId this page's rule id.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;

public partial class SysBRInfo : System.Web.UI.Page
{
    /// <summary>
    /// Operator labels for date criteria. When one of them is offered in ddlDateRngType, its text
    /// and value are the same string, so imgAddSel_Click stores the literal label as the
    /// criterion's operator.
    /// </summary>
    const string ON="on / within";
    const string NOT_ON="not on / within";
    const string BEFORE="before";
    const string AFTER="after";
    const string BETWEEN="between";
    const string WITHIN="within";

    /// <summary>
    /// The login check runs before anything else. The drop-down items and header values are built
    /// only on the first request, because controls keep their items and posted values across
    /// postbacks; rebuilding them would add the items again and overwrite what the user typed. The
    /// grids are rebound on every request. Page_Load runs before click handlers, so those handlers
    /// rebind again after they change data, and the grid shows the change in the same response.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if(!IsPostBack)
        {
            InitMyCtrl();
            // LoadVal must follow InitMyCtrl: it reads the id that InitMyCtrl put in ViewState,
            // and it selects a priority item that InitMyCtrl created.
            LoadVal();
        }

        // This runs on postbacks too. The grids reflect the database before any click handler on
        // this request has made its change.
        UpdateList();
    }
    /// <summary>
    /// Captures the rule id and type, hides both dialogs, and fills ddField (criteria), ddOp,
    /// ddPriority and ddActionField according to the type. A type other than r, p or c leaves these
    /// lists empty. Each field item uses the column name as its Value. Its Key is a label in which
    /// {{...}} tokens stand for the site's configurable terms. Its Text shows the current term
    /// taken from Application.
    /// </summary>
    private void InitMyCtrl()
    {
        // These are kept in ViewState so that a newly inserted rule's id, assigned later by the
        // add handlers, survives postbacks. The query string would still carry the original value.
        ViewState["sys_businessrule_id"] = LayUtil.GetQueryString(Request, "sys_businessrule_id");
        ViewState["sys_businessrule_type"] = LayUtil.GetQueryString(Request, "sys_businessrule_type");
        String strType = LayUtil.GetQueryString(Request, "sys_businessrule_type");

        dialogMsg.WindowState = DialogWindowState.Hidden;

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;

        if (strType == "r")
        {
            Infragistics.Web.UI.ListControls.DropDownItem item;

            item = new DropDownItem("Select Criteria", "");
            ddField.Items.Add(item);

            // A missing Application term concatenates as an empty string in Text. The Key keeps
            // the token form, and the Key is what imgAddSel_Click stores as the criterion label,
            // so a saved label holds "{{enduser}}" rather than today's wording.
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
            // The company criterion appears only when the setting equals exactly "true". The
            // comparison is case-sensitive, so "True" hides it.
            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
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
            // Custom columns of the request table are appended after the built-in fields. Each row
            // supplies ColName, and ColType is used for the action list.
            DataSet ds = DataDesignDA.GetTblCol("request");
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // The length test must come first because Substring(0, 4) throws on a shorter
                // string. As written, names under four characters are skipped along with every
                // sys_ column. Example: "cost" is added, while "sys_x" and "abc" are not.
                if(row["ColName"].ToString().Length>=4)
                    if (row["ColName"].ToString().Substring(0, 4) != "sys_")
                    {
                        item = new DropDownItem(row["ColName"].ToString(), row["ColName"].ToString());
                        item.Key = row["ColName"].ToString();
                        ddField.Items.Add(item);
                    }
            }
            // Index 0 is the empty-valued placeholder. imgAddSel_Click rejects it with "Please
            // select criteria."
            ddField.SelectedItemIndex = 0;

            // ddOp holds only its placeholder until ddField_ValueChanged fills in the operators
            // that suit the chosen field.
            item = new DropDownItem("Conditions", "");
            ddOp.Items.Add(item);
            ddOp.SelectedItemIndex = 0;

            // Request rules take priorities 1 to 15, because the loop stops before 16. Problem and
            // change rules below offer 1 to 5. LoadVal later selects the stored priority by value
            // within this range.
            for (int i = 1; i < 16; i++)
            {
                item = new DropDownItem(i.ToString(), i.ToString());
                ddPriority.Items.Add(item);
            }
            ddPriority.SelectedItemIndex = 0;

            // An empty strOp matches the operator family of the placeholder field, so the first
            // real field choice always rebuilds ddOp. Example: picking sys_urgency yields "is",
            // which differs from "", so "is" and "is not" are added.
            ViewState["strOp"] = "";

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
            // The same custom columns as the criteria list are offered here, except those whose
            // ColType is "DateTime", so an action never targets a date column.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                if (row["ColName"].ToString().Length >= 4)
                    if (row["ColName"].ToString().Substring(0, 4) != "sys_")
                    {
                        if (row["ColType"].ToString() == "DateTime")
                            continue;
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
            ddActionField.SelectedItemIndex = 0;
        }
        else if (strType == "p")
        {
            Infragistics.Web.UI.ListControls.DropDownItem item;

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
            // Problem rules take their custom columns from the problem table, with the same prefix
            // and length filter.
            DataSet ds = DataDesignDA.GetTblCol("problem");
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                if (row["ColName"].ToString().Length >= 4)
                    if (row["ColName"].ToString().Substring(0, 4) != "sys_")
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

            // Problem rules offer priorities 1 to 5.
            for (int i = 1; i < 6; i++)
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
            // DateTime custom columns are left out of the problem actions, as they are for
            // requests.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                if (row["ColName"].ToString().Length >= 4)
                    if (row["ColName"].ToString().Substring(0, 4) != "sys_")
                    {
                        if (row["ColType"].ToString() == "DateTime")
                            continue;
                        item = new DropDownItem(row["ColName"].ToString(), row["ColName"].ToString());
                        item.Key = row["ColName"].ToString();
                        ddActionField.Items.Add(item);
                    }
            }
            ddActionField.SelectedItemIndex = 0;
        }
        else if (strType == "c")
        {
            Infragistics.Web.UI.ListControls.DropDownItem item;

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
            // Change rules take their custom columns from the change table.
            DataSet ds = DataDesignDA.GetTblCol("change");
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                if (row["ColName"].ToString().Length >= 4)
                    if (row["ColName"].ToString().Substring(0, 4) != "sys_")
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

            // Change rules offer priorities 1 to 5.
            for (int i = 1; i < 6; i++)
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
            // DateTime custom columns are left out of the change actions.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                if (row["ColName"].ToString().Length >= 4)
                    if (row["ColName"].ToString().Substring(0, 4) != "sys_")
                    {
                        if (row["ColType"].ToString() == "DateTime")
                            continue;
                        item = new DropDownItem(row["ColName"].ToString(), row["ColName"].ToString());
                        item.Key = row["ColName"].ToString();
                        ddActionField.Items.Add(item);
                    }
            }
            ddActionField.SelectedItemIndex = 0;
        }

        // The back link reopens the list page with the same rule type.
        hlBack.NavigateUrl = "SysBRList.aspx?sys_businessrule_type=" + ViewState["sys_businessrule_type"].ToString();
        
        // A new rule starts enabled. When an existing rule is edited, LoadVal runs after this and
        // overrides the box from the stored row.
        chkEnabled.Checked = true;

        LayUtil.SetFont(form1, Application);
        
    }
    /// <summary>
    /// Only a numeric id is looked up, so a new rule keeps the defaults from InitMyCtrl. Each guard
    /// level (a null data set, no table, no row) leaves the form as it is rather than throwing.
    /// </summary>
    private void LoadVal()
    {
        String strID = ViewState["sys_businessrule_id"].ToString();
        if (LayUtil.IsNumeric(strID))
        {
            DataSet ds = BusinessRuleDA.GetBRInfo(strID);
            if(ds!=null)
                if(ds.Tables.Count>0)
                    if(ds.Tables[0].Rows.Count>0)
                    {
                        DataRow row = ds.Tables[0].Rows[0];
                        textName.Text = row["sys_businessrule_name"].ToString();
                        textDesc.Text = row["sys_businessrule_desc"].ToString();
                        
                        String strVal = row["sys_enabled"].ToString();
                        // Only the exact string "true" checks the box. Values such as "True", "1"
                        // or an empty string leave it unchecked.
                        if (strVal == "true")
                        {
                            chkEnabled.Checked = true;
                        }
                        else
                        {
                            chkEnabled.Checked = false;
                        }
                        // Selecting by value relies on the stored priority being one of the items
                        // InitMyCtrl added: 1 to 15 for requests, 1 to 5 otherwise.
                        ddPriority.SelectedValue = row["sys_businessrule_priority"].ToString();

                        String strLogic = row["sys_businessrule_logic"].ToString();
                        // Any value other than exactly "AND", including an empty one, shows as OR.
                        // This matches InsBR and imgSave_Click, which write "OR" whenever radioAnd
                        // is unchecked.
                        if (strLogic == "AND")
                        {
                            this.radioAnd.Checked = true;
                            this.radioOr.Checked = false;
                        }
                        else
                        {
                            this.radioAnd.Checked = false;
                            this.radioOr.Checked = true;
                        }
                    }
        }
    }
    private static void PopulateDateRngDropDownList(Infragistics.Web.UI.ListControls.WebDropDown ddlValue)
    {
        ddlValue.Items.Clear();

        Infragistics.Web.UI.ListControls.DropDownItem item;

        item = new DropDownItem("Today", "Today");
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
    /// The row handler is attached in OnInit, before Page_Load binds the grids, so every bound row
    /// passes through dg_InitializeRow. Both grids share that one handler, and it tells them apart
    /// by the sender's ID.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        //set up grid's initrow event
        dgSel.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
        dgAction.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }
    /// <summary>
    /// Runs once per bound row of either grid. For criterion rows whose stored field is one of the
    /// two date fields, it reveals the suffix label in the third cell, Items[2]. The as-cast with
    /// its null check skips a cell that lacks that label, and all other rows are left unchanged.
    /// </summary>
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);

        // The cast holds because UpdateSelList and UpdateActionList bind the grids to DataSets,
        // whose rows arrive as DataRowView.
        DataRowView rowView = (DataRowView)e.Row.DataItem;
        Infragistics.Web.UI.GridControls.WebDataGrid webGrid = (Infragistics.Web.UI.GridControls.WebDataGrid)sender;
        if (webGrid.ID == "dgSel")
        {
            if (Convert.ToString(rowView["sys_brsel_text"]) == "sys_changestatus_date" ||
                Convert.ToString(rowView["sys_brsel_text"]) == "sys_lastcommentdate")
            {
                Label lbl;
                lbl = e.Row.Items[2].FindControl("lblsys_brsel_valuesuffix") as Label;
                if (lbl != null) lbl.Visible = true;
            }
        }
    }
    private void UpdateList()
    {
        UpdateSelList();
        UpdateActionList();
    }
    /// <summary>
    /// Reads the id from ViewState on every call, so once an add handler adopts a newly inserted
    /// rule's id, the grid shows that rule's criteria. ClearDataSource comes first so the fresh
    /// DataSet replaces the previous source.
    /// </summary>
    private void UpdateSelList()
    {
        dgSel.ClearDataSource();
        String strBRID = ViewState["sys_businessrule_id"].ToString();
        DataSet ds = BusinessRuleDA.GetBRSelList(strBRID);
        dgSel.DataSource = ds;
        dgSel.DataBind();
    }
    /// <summary>
    /// Same pattern as UpdateSelList, applied to the action grid.
    /// </summary>
    private void UpdateActionList()
    {
        dgAction.ClearDataSource();
        String strBRID = ViewState["sys_businessrule_id"].ToString();
        DataSet ds = BusinessRuleDA.GetBRActionList(strBRID);
        dgAction.DataSource = ds;
        dgAction.DataBind();
    }

    /// <summary>
    /// Deletes one row from either grid. textIDH holds the row id. textSelActionH chooses the
    /// target: exactly "sel" deletes a criterion, and any other value, empty included, deletes an
    /// action. Only the affected grid is rebound, and the confirm dialog is hidden in both cases.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        String strID=textIDH.Text;
        String strSelAction = textSelActionH.Text;

        if (strSelAction == "sel")
        {
            BusinessRuleDA.DelSelById(strID);
            UpdateSelList();
        }
        else
        {
            BusinessRuleDA.DelActionById(strID);
            UpdateActionList();
        }
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
    }
    /// <summary>
    /// Shows strMsg in a centered message dialog that does not follow the page when it scrolls.
    /// Every caller returns right after calling this, so a failed check stores nothing.
    /// </summary>
    private void ShowMsg(String strMsg)
    {

        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }
    protected void ddlDateRngType_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
    }
    /// <summary>
    /// Adapts the criterion inputs to the chosen field and works out the operator family: "is",
    /// "contains", or none. Picker fields make textValue read-only and point hlSelValue at a
    /// client-side selector with the 'sel' target; imgAddSel_Click then takes the value from
    /// textValueH instead. Free-text fields stay editable. The operator list is rebuilt only when
    /// the family changes.
    /// </summary>
    protected void ddField_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        // Clearing the box stops a value entered for one field from carrying over to the next.
        textValue.Text = "";
        String strField = ddField.SelectedValue;
        String strNewOp = "";

        // The type is read from the query string again here, whereas InsBR and imgSave_Click read
        // it from ViewState.
        String strType = LayUtil.GetQueryString(Request, "sys_businessrule_type");
        
        if (strType == "r")
        {
            // The request branch first resets to the plain layout: the text box and ddOp are
            // shown, and the date range controls and hours label are hidden. The two date cases
            // below turn the range controls back on.
            textValue.Visible = true;
            ddlDateRngVal.Visible = false;
            ddlDateRngType.Visible = false;
            lblHours.Visible = false;
            ddOp.Visible = true;

            switch (strField)
            {
                case "":
                    strNewOp = "";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = false;
                    break;
                case "sys_eusername":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectenduser('sel');";
                    break;
                case "sys_problemsummary":
                case "sys_problemdesc":
                case "euser_sys_ouname":
                    strNewOp = "contains";
                    textValue.ReadOnly = false;
                    hlSelValue.Visible = false;
                    break;
                case "sys_requestclass_id":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectrequestclass('sel');";
                    break;

                case "sys_createdby":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectcreatedby('sel');";
                    break;

                case "sys_requesttype_id":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectrequesttype('sel');";
                    break;
                case "sys_company_id":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectcom('sel');";
                    break;
                case "sys_siteid":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectsite('sel');";
                    break;
                case "sys_eclient_id":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectdept('sel');";
                    break;
                case "sys_requestpriority":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectpriority('sel');";
                    break;
                case "sys_urgency":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selecturgency('sel');";
                    break;
                case "sys_itservice":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectreqitservice('sel');";
                    break;
                case "sys_impact":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectimpact('sel');";
                    break;
                case "sys_asset_id":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectawasset('sel');";
                    break;
                case "sys_requeststatus":
                    strNewOp = "is";
                    ddlDateRngType.Visible = false;
                    ddOp.Visible = true;
                    textValue.Visible = true;
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectrequeststatus('sel');";
                    break;
                // Date criteria replace ddOp with ddlDateRngType, which holds the single choice
                // AFTER, and take a typed number that imgAddSel_Click checks with IsNumeric.
                // strNewOp stays empty, so ddOp is reset to its placeholder even though it is
                // hidden.
                case "sys_changestatus_date":
                    ddlDateRngType.Visible = true;
                    ddOp.Visible = false;
                    textValue.ReadOnly = false;
                    lblHours.Visible = true;
                    hlSelValue.Visible = false;
                    ddlDateRngType.Items.Clear();
                    DropDownItem item;
                    item = new DropDownItem(AFTER, AFTER);
                    ddlDateRngType.Items.Add(item);
                    ddlDateRngType.SelectedItemIndex = 0;
                    break;
                // This is the same layout as the date case above, but the one range choice is
                // WITHIN.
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
                // Custom request columns choose the family from the stored column type. "Text" or
                // "String" gives the contains-style operators; any other type, such as a numeric
                // one, gives is / is not.
                default:
                    textValue.ReadOnly = false;
                    hlSelValue.Visible = false;
                    String strColType = DataDesignDA.GetFieldType("request", strField);
                    if (strColType == "Text" || strColType == "String")
                        strNewOp = "contains";
                    else
                        strNewOp = "is";
                    break;
            }

        }
        else if (strType == "p")
        {
            // In the problem criteria, summary, description and cause are free text with
            // contains-style operators, and the lookup fields use pickers with the 'sel' target.
            switch (strField)
            {
                case "":
                    strNewOp = "";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = false;
                    break;
                case "sys_loggedby":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectloggedby('sel');";
                    break;
                case "sys_problem_summary":
                case "sys_problem_description":
                case "sys_problem_cause":
                    strNewOp = "contains";
                    textValue.ReadOnly = false;
                    hlSelValue.Visible = false;
                    break;

                case "sys_requesttype_id":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectrequesttype('sel');";
                    break;
                case "sys_siteid":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectsite('sel');";
                    break;

                case "sys_priority":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectpriority('sel');";
                    break;

                case "sys_urgency":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selecturgency('sel');";
                    break;

                case "sys_itservice":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectreqitservice('sel');";
                    break;

                case "sys_impact":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectimpact('sel');";
                    break;

                // Here only a column type of "Text" selects the contains-style operators. The
                // request branch also accepts "String".
                default:
                    textValue.ReadOnly = false;
                    hlSelValue.Visible = false;
                    String strColType = DataDesignDA.GetFieldType("request", strField);
                    if (strColType == "Text")
                        strNewOp = "contains";
                    else
                        strNewOp = "is";
                    break;
            }

        }
        else if (strType == "c")
        {
            // Change criteria follow the same pattern: summary and description are free text, and
            // the rest use pickers.
            switch (strField)
            {
                case "":
                    strNewOp = "";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = false;
                    break;
                case "sys_eusername":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectenduser('sel');";
                    break;
                case "sys_requestedby":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectrequestedby('sel');";
                    break;
                case "sys_change_summary":
                case "sys_change_description":
                    strNewOp = "contains";
                    textValue.ReadOnly = false;
                    hlSelValue.Visible = false;
                    break;

                case "sys_change_requesttype":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectchgrequesttype('sel');";
                    break;
                case "sys_siteid":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectsite('sel');";
                    break;

                case "sys_urgency":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selecturgency('sel');";
                    break;

                case "sys_itservice":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectreqitservice('sel');";
                    break;

                case "sys_impact":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectimpact('sel');";
                    break;
                case "sys_requeststatus":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectimpact('sel');";
                    break;
                case "sys_approval_status":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectchangeapprovalstatus('sel');";
                    break;
                case "sys_change_status":
                    strNewOp = "is";
                    textValue.ReadOnly = true;
                    hlSelValue.Visible = true;
                    hlSelValue.NavigateUrl = "javascript:selectchangestatus('sel');";
                    break;
                default:
                    textValue.ReadOnly = false;
                    hlSelValue.Visible = false;
                    String strColType = DataDesignDA.GetFieldType("request", strField);
                    if (strColType == "Text")
                        strNewOp = "contains";
                    else
                        strNewOp = "is";
                    break;
            }
        }
        // Rebuilding only on a family change keeps the user's chosen operator when moving between
        // two fields of the same family. Example: going from sys_urgency to sys_siteid keeps it.
        // Going from sys_siteid to sys_problemsummary clears ddOp, adds contains, exact, does not
        // contain, begins with and ends with after the placeholder, and selects the placeholder.
        if (ViewState["strOp"].ToString() != strNewOp)
        {
            ViewState["strOp"] = strNewOp;
            ddOp.Items.Clear();
            DropDownItem item;
            item = new DropDownItem("Conditions", "");
            ddOp.Items.Add(item);
            if (strNewOp == "is")
            {
                item = new DropDownItem("is", "is");
                ddOp.Items.Add(item);
                item = new DropDownItem("is not", "is not");
                ddOp.Items.Add(item);
            }
            else if (strNewOp == "contains")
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
            ddOp.SelectedItemIndex = 0;
        }



    }
    /// <summary>
    /// Validates the criterion, makes sure the rule header exists, stores one criterion row, and
    /// rebinds the criteria grid. Checks stop at the first failure and show a message. Date fields
    /// need a range type and a numeric value instead of a ddOp operator.
    /// </summary>
    protected void imgAddSel_Click(object sender, ImageClickEventArgs e)
    {
        if (ddField.SelectedValue == "")
        {
            ShowMsg("Please select criteria.");
            return;
           
        }
        // A non-date field must have an operator chosen. The placeholder's empty value fails this
        // check.
        if (ddField.SelectedValue != "sys_changestatus_date" && ddField.SelectedValue != "sys_lastcommentdate")
        {
            if (ddOp.SelectedValue == "")
            {
                ShowMsg("Please select conditions.");
                return;
            }
        }
        // Date fields carry their operator in ddlDateRngType.
        if (ddField.SelectedValue == "sys_changestatus_date" || ddField.SelectedValue == "sys_lastcommentdate")
        {
            if (ddlDateRngType.SelectedValue == "")
            {
                ShowMsg("Please select conditions.");
                return;
            }
        }
        // Date fields must carry a number as their value, as tested by LayUtil.IsNumeric.
        if (ddField.SelectedValue == "sys_changestatus_date" || ddField.SelectedValue == "sys_lastcommentdate")
        {
            if (!LayUtil.IsNumeric(textValue.Text))
            {
                ShowMsg("Please select numeric value.");
                return;
            }
        }

        // A non-numeric id means the rule header has not been saved yet. InsBR writes it from the
        // current form values. When InsBR reports success, the id from GetMaxBRId becomes this
        // page's rule id for later adds, and imgSave_Click then updates that rule instead of
        // inserting another.
        String strBRID = ViewState["sys_businessrule_id"].ToString();
        //if no id, then insert here
        if(!LayUtil.IsNumeric(strBRID))
        {
            if(InsBR())
            {
                strBRID=BusinessRuleDA.GetMaxBRId();
                ViewState["sys_businessrule_id"]=strBRID;
            }
        }

        String strValue = textValue.Text;
        // The status name is turned into its id through LibChgStatusDA. An empty result means no
        // status of that name exists, and the add stops.
        if (ddField.SelectedValue == "sys_change_status")
        {
            strValue = LibChgStatusDA.GetStatusIdByName(textValue.Text);
            if (strValue == "")
            {
                ShowMsg("The Value is not correct.");
                return;
            }

        }

        // For picker fields the visible box only shows a label, so the value taken is whatever
        // textValueH holds. The two date fields always use the typed number.
        if (ddField.SelectedValue != "sys_changestatus_date" && ddField.SelectedValue != "sys_lastcommentdate")
        {
            if (textValue.ReadOnly == true)
            {
                strValue = textValueH.Text;
            }
        }

        // Each stored criterion has the token-bearing Key as its label, the column name as its
        // field, an operator (ddOp's choice, or the after/within range type for dates), and the
        // value.
        if (ddField.SelectedValue == "sys_changestatus_date" || ddField.SelectedValue == "sys_lastcommentdate")
        {
            BusinessRuleDA.InsBRSel(strBRID, ddField.SelectedItem.Key, ddField.SelectedItem.Value,
                ddlDateRngType.SelectedValue, strValue);
        }
        else
        {
            BusinessRuleDA.InsBRSel(strBRID, ddField.SelectedItem.Key, ddField.SelectedItem.Value,
                ddOp.SelectedValue, strValue);
        }

        UpdateSelList();
    }
    /// <summary>
    /// Inserts the rule header from the form and returns the data layer's success flag. The type
    /// selects the kind of rule: "p" is a problem, "c" is a change, and anything else, "r"
    /// included, is a request. Enabled and logic are written as "true"/"false" and "AND"/"OR", the
    /// same strings LoadVal reads back.
    /// </summary>
    private bool InsBR()
    {
        String strEnabled = "false";
        if (chkEnabled.Checked)
            strEnabled = "true";
        String strLogic = "OR";
        if (radioAnd.Checked)
            strLogic = "AND";

        String strType = ViewState["sys_businessrule_type"].ToString();

        if (strType == "p")
        {
            return BusinessRuleDA.InsProblemBR(textName.Text, textDesc.Text, strEnabled, ddPriority.SelectedValue, strLogic);
                
        }
        else if (strType == "c")
        {
            return BusinessRuleDA.InsChgBR(textName.Text, textDesc.Text, strEnabled, ddPriority.SelectedValue, strLogic);

        }
        else
        {
            return BusinessRuleDA.InsReqBR(textName.Text, textDesc.Text, strEnabled, ddPriority.SelectedValue, strLogic);
        }
    }
    /// <summary>
    /// Passes the value's string form, together with Application, to LayUtil.RplTm and returns the
    /// result. obj must not be null, because ToString is called on it directly.
    /// </summary>
    public String RplTm(object obj)
    {
        return LayUtil.RplTm(Application, obj.ToString());
    }
    /// <summary>
    /// Validates and stores one action, then rebinds the action grid. Lookup fields store both the
    /// id resolved from the displayed name (strValueID) and the name itself (strValue). An unsaved
    /// rule header is inserted first, exactly as in imgAddSel_Click.
    /// </summary>
    protected void imgAddAction_Click(object sender, ImageClickEventArgs e)
    {
        if (ddActionField.SelectedValue == "")
        {
            ShowMsg("Please select criteria.");
            return;

        }

        // As with criteria, an unsaved rule is inserted here and the id from GetMaxBRId is adopted
        // for the rest of the page's life.
        String strBRID = ViewState["sys_businessrule_id"].ToString();
        //if no id, then insert here
        if (!LayUtil.IsNumeric(strBRID))
        {
            if (InsBR())
            {
                strBRID = BusinessRuleDA.GetMaxBRId();
                ViewState["sys_businessrule_id"] = strBRID;
            }
        }

        String strValue = textActionValue.Text;
         // Picker fields leave textActionValue read-only, so the stored value comes from
         // textActionValueH.
         if (textActionValue.ReadOnly == true)
        {
            strValue = textActionValueH.Text;
        }

        // strValueID defaults to the value itself, so a field without a lookup stores the same
        // string twice.
        String strValueID = strValue;
        String strSelectField = ddActionField.SelectedItem.Value;
        // Each lookup maps a name to its id. An empty result means no match, and the action is not
        // stored.
        if (strSelectField == "sys_urgency")
        {
            strValueID = LibUrgencyDA.GetItemIdByName(strValue);
            if (strValueID == "")
            {
                ShowMsg("The Value is not correct.");
                return;
            }
        }
        else if (strSelectField == "sys_itservice")
        {
            strValueID = LibITServiceDA.GetItemIdByName(strValue);
            if (strValueID == "")
            {
                ShowMsg("The Value is not correct.");
                return;
            }
        }
        else if (strSelectField == "sys_impact")
        {
            strValueID = LibImpactDA.GetItemIdByName(strValue);
            if (strValueID == "")
            {
                ShowMsg("The Value is not correct.");
                return;
            }
        }
        else if (strSelectField == "sys_requeststatus")
        {
            strValueID = LibReqStatusDA.GetStatusIdByName(strValue);
            if (strValueID == "")
            {
                ShowMsg("The Value is not correct.");
                return;
            }
        }
        else if (strSelectField == "sys_problem_status")
        {
            strValueID = LibProblemStatusDA.GetStatusIdByName(strValue);
            if (strValueID == "")
            {
                ShowMsg("The Value is not correct.");
                return;
            }
        }
        else if (strSelectField == "sys_change_status")
        {
            strValueID = LibChgStatusDA.GetStatusIdByName(strValue);
            if (strValueID == "")
            {
                ShowMsg("The Value is not correct.");
                return;
            }
        }
        else if (strSelectField.Length >= 4)
        {
            if (strSelectField.Substring(0, 4) != "sys_")
            {
                String strType = DataDesignDA.GetFieldType("request", strSelectField);
                if (strType == "Integer" || strType == "Decimal")
                {
                    if (!LayUtil.IsNumeric(strValueID))
                    {
                        ShowMsg("The Value should be a number.");
                        return;
                    }
                }
            }
        }

        // The action row stores the token-bearing Key as its label, the column name, the resolved
        // id, and the display value.
        BusinessRuleDA.InsBRAction(strBRID, ddActionField.SelectedItem.Key, ddActionField.SelectedItem.Value,
            strValueID, strValue);

        UpdateActionList();
    }
    /// <summary>
    /// Sets up the action value input. Picker fields get a read-only textActionValue and an
    /// hlActionSel link that calls a client-side selector with the 'action' target; the criteria
    /// handler calls these same selectors with 'sel'. Everything else, custom columns included, is
    /// typed. The empty placeholder leaves the box read-only with no link.
    /// </summary>
    protected void ddActionField_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        textValue.Text = "";

        switch (ddActionField.SelectedValue)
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
            // Request priority and problem priority share one selector.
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
    /// Saves the rule header and returns to the list. Without a numeric id, a new header is
    /// inserted for type r, p or c, and nothing is inserted for any other type. With a numeric id,
    /// including one adopted by an add handler, the existing rule is updated. Criteria and actions
    /// were already stored by their own handlers, so saving touches only the header.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        String strEnabled = "false";
        if (chkEnabled.Checked)
            strEnabled = "true";
        String strLogic = "OR";
        if (radioAnd.Checked)
            strLogic = "AND";

        String strBRID = ViewState["sys_businessrule_id"].ToString();

        String strType = ViewState["sys_businessrule_type"].ToString();
        if (!LayUtil.IsNumeric(strBRID))
        {
            if (strType == "r")
            {
                BusinessRuleDA.InsReqBR(textName.Text, textDesc.Text, strEnabled, ddPriority.SelectedValue, strLogic);
            }
            else if (strType == "p")
            {
                BusinessRuleDA.InsProblemBR(textName.Text, textDesc.Text, strEnabled, ddPriority.SelectedValue, strLogic);

            }
            else if (strType == "c")
            {
                BusinessRuleDA.InsChgBR(textName.Text, textDesc.Text, strEnabled, ddPriority.SelectedValue, strLogic);

            }
        }
        else
        {
            BusinessRuleDA.UpdBR(strBRID, textName.Text, textDesc.Text, strEnabled, ddPriority.SelectedValue, strLogic);
        }

        // The list page is opened with the type held in ViewState, so it shows the same kind of
        // rule the user came from.
        Response.Redirect("SysBRList.aspx?sys_businessrule_type=" + ViewState["sys_businessrule_type"].ToString());
    }
}
