/*
 * Admin page that manages the approver template of one change request type. It lists the
 * approvers, adds a single user or every member of a CAB group, deletes approvers, sets an
 * approver's state and edits which approvals each one depends on. The type id is read once from
 * the query string into ViewState. Every request rebinds the main grid and the grid of any dialog
 * left open. This recreates the LinkButtons and template checkboxes, so their postback events can
 * fire. textIDH carries the selected approval id between postbacks, and htDepend, built by
 * InitDependList, tells CheckDependTemplate which boxes start checked.
 */
using System;
using System.Web;
using System.Collections;
using System.Web.Security;
using System.Web.Configuration;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using Telerik.Web.UI;

using Infragistics.WebUI.WebDataInput;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Documents.Excel;
using Infragistics.WebUI.Shared;
using System.Text;

public partial class LibChgReqTypeCabTemplate : System.Web.UI.Page
{
    /// <summary>
    /// Builds the "Depend" cell of each row in the dependency grid. strId is the approval being
    /// edited, and each row's sys_changeapproval_id is an approval it may depend on.
    /// </summary>
    private class CheckDependTemplate : ITemplate
    {
        private LibChgReqTypeCabTemplate ParentPage;
        private string strId;

        public CheckDependTemplate(LibChgReqTypeCabTemplate pPage, string strName)
        {
            ParentPage = pPage;
            strId = strName;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // The container's DataItem is a DataRowView of the bound data set; a row with an empty
            // id gets no checkbox.
            DataRowView drv = (DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem;
            string dependId = drv["sys_changeapproval_id"].ToString();
            if (dependId != "")
            {
                CheckBox chkCtrl = new CheckBox();
                chkCtrl.Checked = IsEnable(dependId);
                // Combining both ids, e.g. "12_34", gives each checkbox the same ID on every
                // rebind, so its posted state and CheckedChanged event map back to it.
                chkCtrl.ID = strId + "_" + dependId;
                chkCtrl.AutoPostBack = true;
                // The candidate id is stored as an attribute so the handler can read it from the
                // sender alone.
                chkCtrl.Attributes.Add("DependId", dependId);
                chkCtrl.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                container.Controls.Add(chkCtrl);
            }
        }

        private bool IsEnable(string strDependId)
        {
            // Only an entry whose value is the string "true" counts; htDepend must already have
            // been filled by InitDependList.
            if ((ParentPage.htDepend[strDependId] != null) &&
                     ParentPage.htDepend[strDependId].ToString() == "true")
            {
                return true;
            }
            return false;
        }

        protected void CheckBtn_CheckedChanged(Object sender, EventArgs e)
        {
            CheckBox chkCt = (CheckBox)sender;
            string strDependId = chkCt.Attributes["DependId"].ToString();
            // Checking adds the dependency and also sets the edited approval's state to "0"
            // through UpdApprvlStateDate; unchecking only removes the dependency.
            if (chkCt.Checked)
            {
                LibChgReqTypeDA.AddDepend2Id(strId, strDependId);
                LibChgReqTypeDA.UpdApprvlStateDate(strId, "0");
            }
            else
            {
                LibChgReqTypeDA.RmvDependFrmId(strId, strDependId);
            }
            // Rebinds the main grid so its dependency column shows the change.
            ParentPage.UpdateList();
        }
    }

    public DataSet ds;
    /// <summary>
    /// Maps each approval id that the selected approval depends on to "true"; InitDependList
    /// rebuilds it each time it runs.
    /// </summary>
    public Hashtable htDepend;
    public Hashtable htWorking;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        //Security Check
        LayUtil.CheckLoginAdmin(Session, Response);

        // Put user code to initialize the page here
        if (!IsPostBack)
        {
            Boolean bOk = (SysDA.GetSettingValue("apprpclevel", Application) == "true");
            if (bOk == false)
            {
                Response.End();
                return;
            }
            InitMyCtrl();
        }
        // Order matters: the main grid is rebound first, then each open dialog's grid, so controls
        // created during binding exist before postback events are raised.
        UpdateList();
        if (dialogSelUser.WindowState != DialogWindowState.Hidden)
        {
            UpdateUserList();
        }
        if (dialogSelCab.WindowState != DialogWindowState.Hidden)
        {
            UpdateCabList();
        }
        if (dialogSelDepend.WindowState != DialogWindowState.Hidden)
        {
            // Rebuilds the dependency grid for the approval stored in textIDH, so the checkbox
            // handlers exist on this postback.
            InitDependList(textIDH.Text);
        }
    }

    private void InitMyCtrl()
    {
        // The type id is URL-decoded here and HTML-encoded before it goes into the title.
        this.ViewState["sys_change_requesttype_id"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_change_requesttype_id"));
        lbTTL.Text = "Manage Change Approvals Template for Change Request Type '" + HttpUtility.HtmlEncode(Convert.ToString(this.ViewState["sys_change_requesttype_id"])) + "'";
        // The user list header and dialog caption use the term stored in the "appuserterm"
        // Application value.
        dgUserList.Columns[0].Header.Text = Application["appuserterm"].ToString();
        dialogSelUser.Header.CaptionText = "Select " + Application["appuserterm"].ToString();
        dialogSelCab.Header.CaptionText = "Select " + "Cab Group";

        // The dropdown offers only the not-yet-requested and requested states; GetStateName also
        // knows approved and rejected.
        Infragistics.Web.UI.ListControls.DropDownItem item1 = new Infragistics.Web.UI.ListControls.DropDownItem(LayUtil.ChgApprvState_NotYetReq, LayUtil.idChgApprvState_NotYetReq);
        ddState.Items.Add(item1);
        Infragistics.Web.UI.ListControls.DropDownItem item2 = new Infragistics.Web.UI.ListControls.DropDownItem(LayUtil.ChgApprvState_Requested, LayUtil.idChgApprvState_Requested);
        ddState.Items.Add(item2);
        ddState.SelectedItemIndex = 0;

        // All dialogs start hidden; later handlers open them by setting WindowState to Normal.
        dialogState.WindowState = DialogWindowState.Hidden;
        dialogSelDepend.WindowState = DialogWindowState.Hidden;
        dialogSelUser.WindowState = DialogWindowState.Hidden;
        dialogSelCab.WindowState = DialogWindowState.Hidden;
        dialogMsg.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        string strRequestType = this.ViewState["sys_change_requesttype_id"].ToString();
        ds = LibChgReqTypeDA.GetChgReqTypeApprovalTemplate(strRequestType);

        if ((ds == null) || (ds.Tables.Count == 0))
        {
            return;
        }
        dg.DataSource = ds;
        dg.DataBind();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // The approver's dependency records are deleted before the approver itself.
        string strId = textIDH.Text;
        LibChgReqTypeDA.DeleteApproverDep(strId);
        LibChgReqTypeDA.DeleteApprover(strId);
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    public string GetStatus(object objVal)
    {
        // Case-insensitive, so "True" gives "Enabled"; any other value gives "Disabled".
        string strVal = objVal.ToString();
        if (strVal.ToLower() == "true")
        {
            return "Enabled";
        }
        return "Disabled";
    }

    public string GetEditUrl(object objVal)
    {
        string strId = objVal.ToString();
        return "ChangeCallbackInfo.aspx?sys_callback_id=" + strId + "&sys_change_id=" + this.ViewState["sys_change_id"].ToString() + "&sys_username=" + this.ViewState["sys_username"].ToString();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // All three grids share one row handler that reapplies the configured font.
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
        this.dgUserList.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
        this.dgCabList.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    public string GetStateName(object obj)
    {
        string strVal = obj.ToString();
        string strShow = "";
        // Any id that is not one of the four known states is shown with the not-yet-requested
        // label.
        switch (strVal)
        {
            case LayUtil.idChgApprvState_NotYetReq:
                {
                    strShow = LayUtil.ChgApprvState_NotYetReq;
                    break;
                }
            case LayUtil.idChgApprvState_Requested:
                {
                    strShow = LayUtil.ChgApprvState_Requested;
                    break;
                }
            case LayUtil.idChgApprvState_Approved:
                {
                    strShow = LayUtil.ChgApprvState_Approved;
                    break;
                }
            case LayUtil.idChgApprvState_Rejected:
                {
                    strShow = LayUtil.ChgApprvState_Rejected;
                    break;
                }
            default:
                {
                    strShow = LayUtil.ChgApprvState_NotYetReq;
                    break;
                }
        }
        return strShow;
    }

    public string GetDependency(object obj)
    {
        // Shown when the approval depends on nothing.
        string strShow = "Click to Select";

        string strId = obj.ToString();
        DataSet ds1 = LibChgReqTypeDA.GetDependedApprvl(strId);
        if ((ds1 != null) &&
            (ds1.Tables.Count > 0) &&
            (ds1.Tables[0].Rows.Count > 0))
        {
            StringBuilder sb = new StringBuilder();

            foreach (DataRow dr in ds1.Tables[0].Rows)
            {
                // A comma goes before every id and the first one is cut off afterwards, so ids 5
                // and 9 give ",5,9" and then "5,9".
                sb.Append(",");
                sb.Append(dr["sys_changeapprovaldependson_id"].ToString());
            }
            strShow = sb.ToString().Substring(1);
        }
        return strShow;
    }

    public string GetCmmt(object obj)
    {
        // Empty text becomes a prompt. Text over 30 characters keeps its first 27 plus "...", so a
        // 40-character comment shows as 30 characters.
        string strShow = obj.ToString().Trim();
        if (strShow == "")
        {
            strShow = "Click to Add";
        }
        else if (strShow.Length > 30)
        {
            strShow = strShow.Substring(0, 27) + "...";
        }
        return strShow;
    }

    protected void btnDependencyClick(object sender, System.EventArgs e)
    {
        LinkButton lnkBtn = (LinkButton)sender;
        string strId = lnkBtn.CommandArgument;
        // Stored so that later postbacks, including Page_Load and the checkbox handlers, know
        // which approval's dependencies are being edited.
        textIDH.Text = strId;

        InitDependList(strId);
        dialogSelDepend.WindowState = DialogWindowState.Normal;
    }

    private void InitDependList(string strId)
    {
        // An empty id means no approval has been selected yet, so nothing is loaded.
        if (strId == "")
        {
            return;
        }
        htDepend = new Hashtable();
        DataSet ds1 = LibChgReqTypeDA.GetDependedApprvl(strId);
        if ((ds1 != null) && (ds1.Tables.Count > 0))
        {
            foreach (DataRow dr in ds1.Tables[0].Rows)
            {
                htDepend[dr["sys_changeapprovaldependson_id"].ToString()] = "true";
            }
        }

        {
            string strTypeId = this.ViewState["sys_change_requesttype_id"].ToString();
            {
                // Gets the candidate approvals from GetOtherApprvl for this request type and the
                // selected approval.
                DataSet dsResult = LibChgReqTypeDA.GetOtherApprvl(strTypeId, strId);

                // The column and its template are set before binding, so every bound row gets a
                // checkbox built for strId.
                CreateDependColumns(strId);
                dgApprvalDepd.Rows.Clear();
                dgApprvalDepd.DataSource = dsResult;
                dgApprvalDepd.DataBind();
            }
        }
    }

    private void CreateDependColumns(string strId)
    {
        // The "Depend" column is added only once; later calls replace just its ItemTemplate so the
        // checkboxes refer to the current approval.
        TemplateDataField colCheckDepend = (TemplateDataField)(dgApprvalDepd.Columns["Depend"]);
        if (colCheckDepend == null)
        {
            TemplateDataField columnMemberName = new TemplateDataField();
            columnMemberName.Key = "Depend";
            columnMemberName.Header.Text = "Depend";
            dgApprvalDepd.Columns.Add(columnMemberName);
        }
        colCheckDepend = (TemplateDataField)(dgApprvalDepd.Columns["Depend"]);
        colCheckDepend.ItemTemplate = new CheckDependTemplate(this, strId);
        colCheckDepend.Width = new Unit("10%");
    }

    protected void btnStateClick(object sender, System.EventArgs e)
    {
        lbStateMsg.Text = "";

        LinkButton lnkBtn = (LinkButton)sender;
        string strId = lnkBtn.CommandArgument;
        textIDH.Text = strId;

        // An approval that depends on others cannot have its state changed by hand; a message is
        // shown and the dialog stays closed.
        DataSet dsDpnd = LibChgReqTypeDA.GetDependedApprvl(strId);
        if ((dsDpnd != null) &&
            (dsDpnd.Tables.Count > 0) &&
            (dsDpnd.Tables[0].Rows.Count > 0))
        {
            ShowMsg("Cannot change its state because it depends on other Approvals.");
            return;
        }

        DataSet dsApprvl = LibChgReqTypeDA.GetApprovalById(strId);
        if ((dsApprvl == null) ||
            (dsApprvl.Tables.Count == 0) ||
            (dsApprvl.Tables[0].Rows.Count == 0))
        {
            return;
        }
        DataRow dr = dsApprvl.Tables[0].Rows[0];
        // The dropdown starts at the stored state, and textOP is set to "Update".
        ddState.SelectedValue = dr["sys_approval_state"].ToString();
        textOP.Text = "Update";
        dialogState.Header.CaptionText = "Change State";
        dialogState.WindowState = DialogWindowState.Normal;
    }

    protected void btnUpdState_Click(object sender, ImageClickEventArgs e)
    {
        string strId = textIDH.Text;
        DataSet dsCur = LibChgReqTypeDA.GetApprovalById(strId);
        if ((dsCur == null) ||
            (dsCur.Tables.Count == 0) ||
            (dsCur.Tables[0].Rows.Count == 0))
        {
            return;
        }
        DataRow drCurr = dsCur.Tables[0].Rows[0];
        // On failure the dialog stays open with an error line; on success it closes and the list
        // is rebound.
        Boolean bOk = LibChgReqTypeDA.UpdApprvlStateDate(strId, ddState.SelectedValue);
        if (!bOk)
        {
            lbStateMsg.Text = "Failed to update database.";
            return;
        }
        dialogState.WindowState = DialogWindowState.Hidden;

        UpdateList();
    }

    protected void btnAddUserPre_Click(object sender, ImageClickEventArgs e)
    {
        UpdateUserList();
        dialogSelUser.WindowState = DialogWindowState.Normal;
    }

    private void UpdateUserList()
    {
        dgUserList.ClearDataSource();
        dgUserList.DataSource = UserDA.GetUsers();
        dgUserList.DataBind();
    }

    private void UpdateCabList()
    {
        dgCabList.ClearDataSource();
        dgCabList.DataSource = UserDA.GetCabGrp();
        dgCabList.DataBind();
    }

    protected void btnAddCabPre_Click(object sender, ImageClickEventArgs e)
    {
        UpdateCabList();
        dialogSelCab.WindowState = DialogWindowState.Normal;
    }

    protected void btnAddUser_Clicked(object sender, System.EventArgs e)
    {
        LinkButton lnkBtn = (LinkButton)sender;
        string strUsername = lnkBtn.CommandArgument;

        string strTypeId = this.ViewState["sys_change_requesttype_id"].ToString();
        // An existing approver is refused with a message; a new one is inserted with an empty
        // group argument.
        if (LibChgReqTypeDA.CheckUserInApproval(strTypeId, strUsername))
        {
            ShowMsg("This " + Application["appuserterm"] + " is already in the approver list.");
            return;
        }
        Boolean bOk = LibChgReqTypeDA.InsChgApprover(strTypeId, strUsername, "");
        if (bOk)
        {
            dialogSelUser.WindowState = DialogWindowState.Hidden;
            UpdateList();
        }
        else
        {
            ShowMsg("Failed to update database.");
            dialogSelUser.WindowState = DialogWindowState.Hidden;
        }
    }

    protected void btnAddCab_Clicked(object sender, System.EventArgs e)
    {
        LinkButton lnkBtn = (LinkButton)sender;
        string strGrp = lnkBtn.CommandArgument;
        // An empty group inserts nothing but still closes the dialog and rebinds the list.
        if (strGrp != "")
        {
            string strTypeId = this.ViewState["sys_change_requesttype_id"].ToString();
            DataSet dsResult = UserDA.GetUserInCab(strGrp);
            if ((dsResult != null) && (dsResult.Tables.Count > 0))
            {
                foreach (DataRow dr in dsResult.Tables[0].Rows)
                {
                    string strUsername = dr["sys_username"].ToString();
                    // Members who are already approvers are skipped. The first failed insert stops
                    // the loop, and rows inserted before it stay in place.
                    if (!LibChgReqTypeDA.CheckUserInApproval(strTypeId, strUsername))
                    {
                        Boolean bOk = LibChgReqTypeDA.InsChgApprover(strTypeId, strUsername, strGrp);
                        if (!bOk)
                        {
                            ShowMsg("Failed to update database.");
                            dialogSelCab.WindowState = DialogWindowState.Hidden;
                            return;
                        }
                    }
                }
            }
        }
        dialogSelCab.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        // The message dialog opens centred and does not follow the page as it scrolls.
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
}
