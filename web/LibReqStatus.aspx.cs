/*
 * Admin page that lists request statuses in a grid and lets an administrator edit, delete and
 * restrict them. Every request rebinds the grid from LibReqStatusDA. The hidden textStatusIDH box
 * carries the id chosen by a row button to the later dialog buttons, and textOP tells
 * btnUpdate_Click whether to insert or update. A status may carry a change-status rule, kept as
 * one dash-separated string that btnUpdate_Click builds and btnEditPre_Clicked splits. The access
 * dialog shows one checkbox per user and per group, where an unchecked box stands for a row in
 * that status's deny list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class Admin_LibReqStatus : System.Web.UI.Page
{
    /// <summary>
    /// Status list last loaded by UpdateList, replaced on every request.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// User names on the deny list of the status shown in the access dialog, each mapped to "true";
    /// filled by InitUserGroupList and read and updated by CheckUserTemplate.
    /// </summary>
    private Hashtable htUser;
    /// <summary>
    /// Group names on the same deny list, used the same way by CheckGrpTemplate.
    /// </summary>
    private Hashtable htUserGrp;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        // The grid is rebound on every request, ahead of the first-load setup, so its row buttons
        // are recreated on postbacks and their click handlers can run.
        UpdateList();

        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        // While the access dialog is open, its lists are rebuilt on each request for the id in
        // textStatusIDH, so the dynamically added checkboxes exist again and their CheckedChanged
        // handlers fire.
        if (dialogSelUserAccess.WindowState != DialogWindowState.Hidden)
        {
            InitUserGroupList(textStatusIDH.Text);
        }
    }

    private void InitMyCtrl()
    {
        lbTTL.Text = "Manage " + Application["apprequestterm"].ToString() + " Status";

        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Status";
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        dialogSelUserAccess.WindowState = DialogWindowState.Hidden;
        dialogMsg.WindowState = DialogWindowState.Hidden;

        tabAccess.Tabs[0].Text = "Select " + Application["appuserterm"];
        tabAccess.Tabs[1].Text = "Select " + Application["appuserterm"] + " Group";

        // The empty-rows label is looked up by id and only relabelled when the template contains
        // it.
        Control conEmpty = dgRequestStatus.EmptyRowsTemplateContainer.FindControl("LabelNoRecord");
        if (conEmpty != null)
        {
            Label lblTemp = (Label)conEmpty;
            lblTemp.Text = "No " + Application["apprequestterm"] + " Status";
        }

        // White text on a white background with the text "#FFFFFF": the box shows only a colour
        // swatch, while its Text holds the colour value that btnUpdate_Click saves.
        textFieldColor.Style.Add("background-color", "#FFFFFF");
        textFieldColor.Style.Add("color", "#FFFFFF");
        textFieldColor.Text = "#FFFFFF";

        //Dropdown for onhold
        ddOnStatus.Items.Clear();
        // Values 0, 1 and 2 are what btnUpdate_Click turns into iOnhold and what GetStatusName
        // maps back to these labels.
        DropDownItem ddItem = new DropDownItem("Continue", "0");
        ddOnStatus.Items.Add(ddItem);

        ddItem = new DropDownItem("Suspend", "1");
        ddOnStatus.Items.Add(ddItem);

        ddItem = new DropDownItem("Closed", "2");
        ddOnStatus.Items.Add(ddItem);
        ddOnStatus.SelectedValue = "0";

        //Dropdown for Change Status
        ddchangeStatus.Items.Clear();
        // Value "0" means no change-status rule, and while it is selected the days, solution and
        // closed-by boxes stay disabled and empty.
        ddItem = new DropDownItem("", "0");
        ddchangeStatus.Items.Add(ddItem);

        ddItem = new DropDownItem("Open Date", "1");
        ddchangeStatus.Items.Add(ddItem);

        ddItem = new DropDownItem("Current Status", "2");
        ddchangeStatus.Items.Add(ddItem);
        ddchangeStatus.SelectedValue = "0";

        if (ddchangeStatus.SelectedValue == "0")
        {
            txtNoOfDays.Enabled = false;
            txtSolution.Enabled = false;
            txtClosedby.Enabled = false;

            txtNoOfDays.Text = "";
            txtSolution.Text = "";
            txtClosedby.Text = "";
        }

        // Column headers take the configurable user term, e.g. a term of "Agent" gives "Agent" and
        // "Agent Group".
        dgUserList.Columns[0].Header.Text = Application["appuserterm"].ToString();
        dgGrpList.Columns[0].Header.Text = Application["appuserterm"].ToString() + " Group";
        LayUtil.SetFont(this.form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Attached in OnInit so the handler is in place before Page_Load binds the grid.
        dgRequestStatus.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }

    private void UpdateList()
    {
        dgRequestStatus.ClearDataSource();
        ds = LibReqStatusDA.GetReqStatusList("");
        dgRequestStatus.DataSource = ds;
        dgRequestStatus.DataBind();
    }

    /// <summary>
    /// Maps a stored hold value to its label: "1" gives "Suspend", "2" gives "Closed", and anything
    /// else, including "0", gives "Continue".
    /// </summary>
    public string GetStatusName(object obj)
    {
        string StatusId = obj.ToString();

        string strStatusName = "Continue";
        switch (StatusId)
        {
            case "1":
                strStatusName = "Suspend";
                break;
            case "2":
                strStatusName = "Closed";
                break;
            case "0":
                strStatusName = "Continue";
                break;
            default:
                strStatusName = "Continue";
                break;
        }
        return strStatusName;
    }

    /// <summary>
    /// Fills the edit dialog from the status whose id is the clicked link's CommandArgument, and
    /// keeps that id in textStatusIDH for btnUpdate_Click, btnDel_Click and the access dialog.
    /// </summary>
    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";
        LinkButton lbTemp = (LinkButton)sender;
        String strTemp = lbTemp.CommandArgument;
        textStatusIDH.Text = strTemp;
        DataSet ds = LibReqStatusDA.GetReqStatusById(strTemp);
        DataRow dr = ds.Tables[0].Rows[0];
        textStatus.Text = dr["sys_status"].ToString();
        ddOnStatus.SelectedValue = dr["sys_suspend"].ToString();

        // Status "0" keeps its name and hold option locked; btnDel_Click also refuses to delete it
        // as the default closed status.
        if (strTemp == "0")
        {
            textStatus.ReadOnly = true;
            ddOnStatus.Enabled = false;
        }
        else
        {
            textStatus.ReadOnly = false;
            ddOnStatus.Enabled = true;
        }

        lblchgstatus.Visible = true;
        ddchangeStatus.Visible = true;


        // Rule fields are reset first so a status without a stored rule opens with code "0" and
        // empty boxes.
        ddchangeStatus.SelectedValue = "0";
        txtNoOfDays.Text = "";
        txtSolution.Text = "";
        txtClosedby.Text = "";

        // sys_changestatus holds five dash-separated parts: days-label-code-closedby-solution,
        // e.g. "5-Open Date-1-admin-Resolved". The second part is not read here. Fewer than five
        // parts throws. The closed-by text is saved with "%" and "-" written as "%25" and "%2D",
        // so a dash in it does not shift the parts; the solution, the last part, keeps its dashes.
        if (dr["sys_changestatus"].ToString() != "" && dr["sys_changestatus"].ToString() != "NULL")
        {
            string changestatus = dr["sys_changestatus"].ToString();
            if (changestatus.Contains('-'))
            {
                string[] ary = changestatus.Split(new char[] { '-' }, 5);
                ddchangeStatus.SelectedValue = ary[2];
                txtNoOfDays.Text = ary[0];
                // Undoes StoredClosedBy, and the order matters: "a%2Db" is stored as "a%252Db" and
                // comes back unchanged, whereas replacing "%25" first would turn it into "a-b".
                txtClosedby.Text = ary[3].Replace("%2D", "-").Replace("%25", "%");
                txtSolution.Text = ary[4];

                // Editability follows the stored rule code: with code "0" the three boxes stay
                // read-only.
                if (ddchangeStatus.SelectedValue == "0")
                {
                    txtNoOfDays.Enabled = false;
                    txtSolution.Enabled = false;
                    txtClosedby.Enabled = false;
                }
                else
                {
                    txtNoOfDays.Enabled = true;
                    txtSolution.Enabled = true;
                    txtClosedby.Enabled = true;
                }
            }
        }


        lblNoOfDays.Visible = true;
        txtNoOfDays.Visible = true;

        lblSolution.Visible = true;
        txtSolution.Visible = true;

        lblClosedby.Visible = true;
        txtClosedby.Visible = true;


        // For status "0" the rule boxes stay disabled even when a stored rule enabled them above.
        if (strTemp == "0")
        {
            txtNoOfDays.Enabled = false;
            txtSolution.Enabled = false;
            txtClosedby.Enabled = false;
        }

        ddAllowUser.SelectedValue = dr["sys_allowenduser"].ToString();
        ddForceColor.SelectedValue = dr["sys_statusforcecolor"].ToString();

        // The stored colour string sets the swatch style, the text saved back by btnUpdate_Click,
        // and the colour picker's selection.
        string strClr = dr["sys_statuscolor"].ToString();
        textFieldColor.Style.Add("background-color", strClr);
        textFieldColor.Style.Add("color", strClr);
        textFieldColor.Text = strClr;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(strClr);

        // "Update" makes btnUpdate_Click write to the row in textStatusIDH instead of inserting a
        // new one.
        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Status";
        dialogInfo.WindowState = DialogWindowState.Normal;
    }

    /// <summary>
    /// Picking another rule clears the days, solution and closed-by boxes and enables them unless
    /// "0" is chosen; the swatch style is reapplied from its own text so the colour survives the
    /// postback.
    /// </summary>
    protected void ddchangeStatus_selectionchange(object sender, DropDownSelectionChangedEventArgs e)
    {


        txtNoOfDays.Text = "";
        txtSolution.Text = "";
        txtClosedby.Text = "";
        textFieldColor.Style.Add("background-color", textFieldColor.Text);
        textFieldColor.Style.Add("color", textFieldColor.Text);
        textFieldColor.Text = textFieldColor.Text;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(textFieldColor.Text);
        if (ddchangeStatus.SelectedValue == "0")
        {
            txtNoOfDays.Enabled = false;
            txtSolution.Enabled = false;
            txtClosedby.Enabled = false;
            return;
        }

        txtNoOfDays.Enabled = true;
        txtSolution.Enabled = true;
        txtClosedby.Enabled = true;
    }

    // The closed-by text as the rule stores it: "%" and "-" written as "%25" and "%2D", so that a dash in it
    // does not shift the rule's dash-separated parts (btnEditPre_Clicked reads it back).
    private string StoredClosedBy()
    {
        return txtClosedby.Text.Replace("%", "%25").Replace("-", "%2D");
    }

    /// <summary>
    /// Shows strMsg in the separate dialogMsg. Only the days check uses it, while the other save
    /// errors go to lbMSG.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg1.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Manual;
    }

    protected void btnAddPre_Click(object sender, ImageClickEventArgs e)
    {
    }

    /// <summary>
    /// Saves the edit dialog. Each dropdown is reduced to an integer flag, and the days are
    /// validated when a rule is selected. The status is then inserted or updated according to
    /// textOP. A name clash is reported only when the name differs from the one already stored for
    /// this id, so a status can keep its own name.
    /// </summary>
    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (textStatus.Text == "")
        {
            lbMSG.Text = "Status cannot be empty";
            return;
        }

        string strCmd = textOP.Text;
        string strId = textStatusIDH.Text;
        string strTemp = textStatus.Text;

        int iOnhold = 0;
        int iAllowUser = 0;
        int iForceColor = 0;
        if (ddOnStatus.SelectedValue == "1")
        {
            iOnhold = 1;
        }
        else if (ddOnStatus.SelectedValue == "2")
        {
            iOnhold = 2;
        }

        if (ddAllowUser.SelectedValue == "1")
        {
            iAllowUser = 1;
        }
        if (ddForceColor.SelectedValue == "1")
        {
            iForceColor = 1;
        }
        // ichangestatus is 0 only for hold option "2" (Closed) and 1 otherwise; e.g. "Suspend"
        // gives iOnhold 1 and ichangestatus 1.
        int ichangestatus = 1;
        if (iOnhold == 2)
        {
            ichangestatus = 0;
        }
        string strColor = textFieldColor.Text;

        // With a rule selected, LayUtil.IsRangeNumeric must accept the days text; the message
        // shown otherwise asks for 0 to 999.
        if (ddchangeStatus.SelectedValue != "0")
        {
            if (!LayUtil.IsRangeNumeric(txtNoOfDays.Text))
            {
                ShowMsg("You must enter days in between 0 to 999 ");
                return;
            }
        }



        if (ddchangeStatus.SelectedValue != "0")
        {
            if (strCmd == "Add")
            {
                if (LibReqStatusDA.CheckExist(strTemp))
                {
                    lbMSG.Text = "'" + strTemp + "' already exists.";
                    return;
                }

                // The rule string joins days, selected item, code, encoded closed-by and solution
                // with dashes, in the order btnEditPre_Clicked splits them.
                LibReqStatusDA.InsertStatus(textStatus.Text, iOnhold, iAllowUser, iForceColor, strColor, ichangestatus, "False", txtNoOfDays.Text + "-" + ddchangeStatus.SelectedItem + "-" + ddchangeStatus.SelectedValue + "-" + StoredClosedBy() + "-" + txtSolution.Text);
            }
            else if (strCmd == "Update")
            {
                DataSet objDs = LibReqStatusDA.GetReqStatusById(strId);
                if (objDs == null || objDs.Tables.Count <= 0 || objDs.Tables[0].Rows.Count <= 0)
                {
                    lbMSG.Text = "Failed to save.";
                    return;
                }

                // The clash check runs only on a rename, e.g. saving "Open" under its own id
                // passes while renaming it to an existing "Closed" is refused.
                if ((objDs.Tables[0].Rows[0]["sys_status"].ToString() != strTemp) && LibReqStatusDA.CheckExist(strTemp))
                {
                    lbMSG.Text = "'" + strTemp + "' already exists.";
                    return;
                }

                if (txtNoOfDays.Text == "")
                {
                    txtNoOfDays.Text = "";
                }
                if (txtSolution.Text == "")
                {
                    txtSolution.Text = "";
                }

                LibReqStatusDA.UpdateStatusById(strId, textStatus.Text, iOnhold, iAllowUser, iForceColor, strColor, ichangestatus, txtNoOfDays.Text + "-" + ddchangeStatus.SelectedItem + "-" + ddchangeStatus.SelectedValue + "-" + StoredClosedBy() + "-" + txtSolution.Text);
            }

            // After a save the days and solution boxes are disabled again and the dialog is closed
            // by UpdatePage.
            txtNoOfDays.Enabled = false;
            txtSolution.Enabled = false;
            UpdatePage();
            return;
        }


        // Without a rule, the same insert or update runs and the rule string is still written, now
        // carrying code "0" and whatever the boxes hold.
        if (strCmd == "Add")
        {
            if (LibReqStatusDA.CheckExist(strTemp))
            {
                lbMSG.Text = "'" + strTemp + "' already exists.";
                return;
            }

            LibReqStatusDA.InsertStatus(textStatus.Text, iOnhold, iAllowUser, iForceColor, strColor, ichangestatus, "False", txtNoOfDays.Text + "-" + ddchangeStatus.SelectedItem + "-" + ddchangeStatus.SelectedValue + "-" + StoredClosedBy() + "-" + txtSolution.Text);
        }
        else if (strCmd == "Update")
        {
            DataSet objDs = LibReqStatusDA.GetReqStatusById(strId);
            if (objDs == null || objDs.Tables.Count <= 0 || objDs.Tables[0].Rows.Count <= 0)
            {
                lbMSG.Text = "Failed to save.";
                return;
            }

            if ((objDs.Tables[0].Rows[0]["sys_status"].ToString() != strTemp) && LibReqStatusDA.CheckExist(strTemp))
            {
                lbMSG.Text = "'" + strTemp + "' already exists.";
                return;
            }

            LibReqStatusDA.UpdateStatusById(strId, textStatus.Text, iOnhold, iAllowUser, iForceColor, strColor, ichangestatus, txtNoOfDays.Text + "-" + ddchangeStatus.SelectedItem + "-" + ddchangeStatus.SelectedValue + "-" + StoredClosedBy() + "-" + txtSolution.Text);
        }

        txtNoOfDays.Enabled = false;
        txtSolution.Enabled = false;
        UpdatePage();
    }

    /// <summary>
    /// Closes the edit and delete dialogs and rebinds the grid so the saved change shows at once.
    /// </summary>
    private void UpdatePage()
    {
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }


    protected void btnClose_Click(object sender, ImageClickEventArgs e)
    {
        dialogInfo.WindowState = DialogWindowState.Hidden;
    }

    protected void btnDelClose_Click(object sender, ImageClickEventArgs e)
    {
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
    }

    /// <summary>
    /// Deletes the status in textStatusIDH only after three checks, each leaving its reason in
    /// lbDelMSG: id "0" is protected, the status named by appdefaultstatus must first be replaced
    /// in the settings page linked by hlChgDef, and a status that CheckDependant reports as still
    /// used stays.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string strId = textStatusIDH.Text;
        if (strId == "0")
        {
            lbDelMSG.Text = "This is the default closed status which cannot be deleted.";
            return; // Prevent Deletion of default closed status
        }
        if (strId == SysDA.GetSettingValue("appdefaultstatus", Application))
        {
            lbDelMSG.Text = "This is currently the default status. Please modify the default status before deletion in ";
            hlChgDef.Visible = true;
            hlChgDef.NavigateUrl = "javascript:Navto('GeneralSettings','SysReq.aspx');";
            hlChgDef.Text = Application["apprequestterm"] + " Settings.";
            return;
        }

        int iCount = LibReqStatusDA.CheckDependant(strId);
        if (iCount > 0)
        {
            lbDelMSG.Text = "The " + Application["apprequestterm"] + " Status is against " +
              iCount.ToString() + " " + Application["apprequestterm"] + "s";
            return;
        }

        // The status's deny rows are removed before the status itself.
        LibReqStatusDA.DeleteStatusDeny(strId);
        LibReqStatusDA.DeleteStatus(strId);
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdatePage();
    }

    /// <summary>
    /// Opens the access dialog for the button's status id and records it in textStatusIDH, which
    /// Page_Load uses to rebuild the lists on later postbacks.
    /// </summary>
    protected void btnAccess_Clicked(object sender, ImageClickEventArgs e)
    {
        ImageButton lbTemp = (ImageButton)sender;
        String strTemp = lbTemp.CommandArgument;
        textStatusIDH.Text = strTemp;

        InitUserGroupList(strTemp);
        dialogSelUserAccess.Header.CaptionText = Application["apprequestterm"] + " Status Access Control";
        dialogSelUserAccess.WindowState = DialogWindowState.Normal;
    }

    /// <summary>
    /// Records the row's status id and asks for confirmation; the deletion itself happens in
    /// btnDel_Click.
    /// </summary>
    protected void btnDelPre_Clicked(object sender, ImageClickEventArgs e)
    {
        ImageButton lbTemp = (ImageButton)sender;
        int iPos = int.Parse(lbTemp.CommandArgument);
        textOP.TabIndex = ((short)(iPos));
        textStatusIDH.Text = lbTemp.CommandArgument;

        dialogDelConfirm.Header.CaptionText = "Please Confirm";
        lbDelMSG.ForeColor = Color.FromName("Black");
        lbDelMSG.Text = "Do you wish to delete this " + Application["apprequestterm"] + " status";
        dialogDelConfirm.WindowState = DialogWindowState.Normal;
    }

    // ====================================================
    // User Access control
    // ====================================================

    private void InitUserGroupList(string strStatusId)
    {
        //Get deny list
        htUser = new Hashtable();
        // Both deny maps are rebuilt from scratch on each call. A deny row may name a user, a
        // group or both, and names that are blank after trimming are skipped.
        htUserGrp = new Hashtable();
        DataTable objTbl = LibReqStatusDA.GetStatusDeny(strStatusId);
        if ((objTbl != null) && (objTbl.Rows.Count > 0))
        {
            foreach (DataRow dr in objTbl.Rows)
            {
                String strTemp = dr["sys_username"].ToString().Trim();
                String strGrp = dr["sys_analgroup"].ToString().Trim();
                if (strTemp != "")
                {
                    // Deny
                    htUser[strTemp] = "true";
                }
                if (strGrp != "")
                {
                    htUserGrp[strGrp] = "true";
                }
            }
        }

        //List of user
        DataSet objDs = UserDA.GetUsers();
        // The Allow column gets its template, bound to this status id, before DataBind so every
        // row's checkbox acts on the right status.
        CreateUserColumns(strStatusId);
        dgUserList.DataSource = objDs;
        dgUserList.DataBind();

        DataSet objDs2 = UserDA.GetAnaGroup();
        CreateGrpColumns(strStatusId);
        dgGrpList.DataSource = objDs2;
        dgGrpList.DataBind();
    }

    /// <summary>
    /// Adds the Allow column only on first use, then replaces its template on every call so the
    /// checkboxes follow strStatusId.
    /// </summary>
    private void CreateUserColumns(string strStatusId)
    {
        TemplateDataField fieldAllow = (TemplateDataField)dgUserList.Columns["Allow"];
        if (fieldAllow == null)
        {
            TemplateDataField fieldNew = new TemplateDataField();
            fieldNew.Key = "Allow";
            fieldNew.Header.Text = "Allow";
            dgUserList.Columns.Add(fieldNew);
        }

        fieldAllow = (TemplateDataField)dgUserList.Columns["Allow"];
        fieldAllow.ItemTemplate = new CheckUserTemplate(this, strStatusId);
        fieldAllow.Width = new Unit("40%");
    }

    private void CreateGrpColumns(string strStatusId)
    {
        TemplateDataField fieldAllow = (TemplateDataField)dgGrpList.Columns["Allow"];
        if (fieldAllow == null)
        {
            TemplateDataField fieldNew = new TemplateDataField();
            fieldNew.Key = "Allow";
            fieldNew.Header.Text = "Allow";
            dgGrpList.Columns.Add(fieldNew);
        }

        fieldAllow = (TemplateDataField)dgGrpList.Columns["Allow"];
        fieldAllow.ItemTemplate = new CheckGrpTemplate(this, strStatusId);
        fieldAllow.Width = new Unit("40%");
    }

    /// <summary>
    /// Per user row, creates an auto-postback checkbox whose ticked state means the user is not on
    /// the status's deny list; rows with an empty user name get no checkbox.
    /// </summary>
    class CheckUserTemplate : ITemplate
    {
        private Admin_LibReqStatus ParentPage;
        private string strStatusId;

        public CheckUserTemplate(Admin_LibReqStatus pPage, string strId)
        {
            ParentPage = pPage;
            strStatusId = strId;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            string strUser = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_username"].ToString().ToString();
            if (strUser != "")
            {
                CheckBox txt = new CheckBox();
                txt.Checked = IsAllow(strUser);
                txt.ID = strUser;
                txt.AutoPostBack = true;
                txt.Attributes.Add("User", strUser);
                txt.CheckedChanged += new EventHandler(this.CheckBtn_CheckedChanged);
                container.Controls.Add(txt);
            }
        }

        /// <summary>
        /// A user counts as denied only when htUser maps the name to "true"; an absent name is
        /// allowed.
        /// </summary>
        private bool IsAllow(string strUser)
        {
            if ((ParentPage.htUser[strUser] == null) ||
                (ParentPage.htUser[strUser].ToString() != "true"))
            {
                return true;
            }
            return false;
        }
        // Event handlers
        protected void CheckBtn_CheckedChanged(Object sender, EventArgs e)
        {
            CheckBox lbtTemp = (CheckBox)sender;
            String strTemp = lbtTemp.Attributes["User"].ToString();
            // Ticking removes the user's deny row and map entry, and unticking adds both; the
            // lists are then rebuilt so each checkbox matches the new state.
            if (lbtTemp.Checked)
            {
                LibReqStatusDA.RmUserFromStatusDeny(strStatusId, strTemp);
                if (ParentPage.htUser[strTemp] != null)
                {
                    ParentPage.htUser.Remove(strTemp);
                }
            }
            else
            {
                LibReqStatusDA.AddUser2StatusDeny(strStatusId, strTemp);
                ParentPage.htUser[strTemp] = "true";
            }
            ParentPage.InitUserGroupList(strStatusId);
        }
    }

    /// <summary>
    /// Same as CheckUserTemplate but for groups, keyed by sys_analgroup and htUserGrp, with the
    /// name kept in the "Grp" attribute.
    /// </summary>
    class CheckGrpTemplate : ITemplate
    {
        private Admin_LibReqStatus ParentPage;
        private string strStatusId;

        public CheckGrpTemplate(Admin_LibReqStatus pPage, string strId)
        {
            ParentPage = pPage;
            strStatusId = strId;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            string strGrp = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_analgroup"].ToString().ToString();
            if (strGrp != "")
            {
                CheckBox txt = new CheckBox();
                txt.Checked = IsAllow(strGrp);
                txt.ID = strGrp;
                txt.AutoPostBack = true;
                txt.Attributes.Add("Grp", strGrp);
                txt.CheckedChanged += new EventHandler(this.CheckBtn_CheckedChanged);
                container.Controls.Add(txt);
            }
        }

        /// <summary>
        /// A group counts as denied only when htUserGrp maps the name to "true".
        /// </summary>
        private bool IsAllow(string strGrp)
        {
            if ((ParentPage.htUserGrp[strGrp] == null) ||
                (ParentPage.htUserGrp[strGrp].ToString() != "true"))
            {
                return true;
            }
            return false;
        }
        // Event handlers
        protected void CheckBtn_CheckedChanged(Object sender, EventArgs e)
        {
            CheckBox lbtTemp = (CheckBox)sender;
            String strGrp = lbtTemp.Attributes["Grp"].ToString();
            // Ticking clears the group's deny row and map entry, and unticking adds both; both
            // paths end by rebuilding the lists.
            if (lbtTemp.Checked)
            {
                LibReqStatusDA.RmGrpFromStatusDeny(strStatusId, strGrp);
                if (ParentPage.htUserGrp[strGrp] != null)
                {
                    ParentPage.htUserGrp.Remove(strGrp);
                }
            }
            else
            {
                LibReqStatusDA.AddGrp2StatusDeny(strStatusId, strGrp);
                ParentPage.htUserGrp[strGrp] = "true";
            }
            ParentPage.InitUserGroupList(strStatusId);
        }
    }
}
