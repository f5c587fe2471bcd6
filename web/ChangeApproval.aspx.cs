/*
 * Runs the page for managing the approvers of one change. It lists the change's approval rows and
 * lets permitted users add single approvers or whole cab groups, edit their own comments, change
 * approval states and choose which approvals must finish before others. The change id is read from
 * the query string once and kept in ViewState. Every request rebinds the main grid and any open
 * selection dialog, so the template link buttons and checkboxes exist again for their postback
 * events. The hidden textIDH box carries the approval id from the link that opened a dialog to the
 * button that confirms it, while Session keeps the old comment and state for the audit rows.
 */
using System;
using System.Data;
using System.Text;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.NavigationControls.Framework;
using Infragistics.Web.UI.GridControls.EventObjects;
using Telerik.Web.UI;
using TemplateContainer = Infragistics.Web.UI.TemplateContainer;

public partial class ChangeApproval : System.Web.UI.Page
{
    /// <summary>
    /// Holds the approval rows last loaded by UpdateList and bound to dg; GetDependency declares
    /// its own local ds and does not touch this field.
    /// </summary>
    public DataSet ds;

    /// <summary>
    /// Runs on every request: the login check first, one-time setup on the first load, then
    /// rebinding of the grids whose template controls must be recreated before postback events can
    /// reach them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Make sure user is valid.
        if (Session["EUserChgCab"] == "EndUserChgCab")
        {
            // The end-user check is used only when the session flag matches the end-user marker;
            // all other sessions go through the regular user check.
            LayUtil.CheckLoginEUser(Session, Response);
        }
        else
        {
            LayUtil.CheckLoginUser(Session, Response);
        }
        // The feature setting is checked only on the first load; later postbacks rely on the page
        // having been allowed once.
        if (!IsPostBack)
        {
            // Unless the "apprpclevel" setting is exactly "true", the response is ended with no
            // page output.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }
            InitMyCtrl();
        }
        // The main grid is rebound on postbacks too, because its comment links and other template
        // controls are created during binding and must exist for their click handlers to fire.
        UpdateList();

        // A dialog that is still showing needs its grid rebuilt on postback so the link or
        // checkbox that was clicked inside it can raise its event.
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
            // textIDH still holds the approval whose dependencies are being edited, so the same
            // checkbox IDs are rebuilt and CheckedChanged can be matched.
            InitDependList(textIDH.Text);
        }
    }

    /// <summary>
    /// One-time setup: stores and validates the change id, fills the state drop-down, hides every
    /// dialog and removes list-editing controls for users without the manage-approver flag.
    /// </summary>
    private void InitMyCtrl()
    {
        // Kept in ViewState because later postbacks, audit rows and emails all read the change id
        // from here rather than from the query string.
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        // Query and validation.
        string strNum;
        strNum = ViewState["sys_change_id"].ToString();

        // A non-numeric id ends the response before any query is run with it.
        if (!LayUtil.IsNumeric(strNum))
        {
            Response.End();
            return;
        }

        lbTTL.Text = "Manage Change Approvals for Change '" + strNum + "'";

        dgUserList.Columns[0].Header.Text = Application["appuserterm"].ToString();
        dialogSelUser.Header.CaptionText = "Select " + Application["appuserterm"].ToString();
        dialogSelCab.Header.CaptionText = "Select Cab Group";

        // The drop-down values are the same state ids that GetStateName maps back to names and
        // that btnUpdState_Click compares against.
        DropDownItem item;
        item = new DropDownItem(LayUtil.ChgApprvState_NotYetReq, LayUtil.idChgApprvState_NotYetReq);
        ddState.Items.Add(item);
        item = new DropDownItem(LayUtil.ChgApprvState_Requested, LayUtil.idChgApprvState_Requested);
        ddState.Items.Add(item);
        item = new DropDownItem(LayUtil.ChgApprvState_Approved, LayUtil.idChgApprvState_Approved);
        ddState.Items.Add(item);
        item = new DropDownItem(LayUtil.ChgApprvState_Rejected, LayUtil.idChgApprvState_Rejected);
        ddState.Items.Add(item);
        ddState.SelectedItemIndex = 0;

        // All dialogs start hidden; Page_Load uses their WindowState to decide which selection
        // grids to rebind on later postbacks.
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogState.WindowState = DialogWindowState.Hidden;
        dialogSelDepend.WindowState = DialogWindowState.Hidden;
        dialogSelUser.WindowState = DialogWindowState.Hidden;
        dialogSelCab.WindowState = DialogWindowState.Hidden;
        dialogMsg.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden; 
        dialogHidden.WindowState = DialogWindowState.Hidden; 


        // The signed-in user's own record decides the permissions below; if no row comes back, the
        // page ends with no output.
        DataSet uds = UserDA.GetUserInfo(Session["User"].ToString());
        if (uds == null || uds.Tables.Count <= 0 || uds.Tables[0].Rows.Count <= 0)
        {
            Response.End();
            return;
        }

        // Any value other than "1" hides the add buttons and removes the DeletePre column, so
        // these users cannot add or delete approvers from this page.
        if (uds.Tables[0].Rows[0]["sys_manageapproverlist"].ToString() != "1")
        {
            btnAddUserPre.Visible = false;
            btnAddGrpPre.Visible = false;
            TemplateDataField tempfield = (TemplateDataField)this.dg.Columns["DeletePre"];
            if (tempfield != null)
            {
                this.dg.Columns.Remove(tempfield);
            }
        }
        //Set Page Style
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Reloads the change's approvals into dg. The comment column template is attached before
    /// binding so each row gets its link and tooltip.
    /// </summary>
    private void UpdateList()
    {
        dg.ClearDataSource();
        string strNum;
        strNum = ViewState["sys_change_id"].ToString();

        // The id is checked again because this runs on every postback and reads only ViewState.
        if (LayUtil.IsNumeric(strNum))
        {
            ds = ChangeDA.GetChangeApproval(strNum);
        }
        else
        {
            Response.End();
            return;
        }

        // Called before the null check, so the template is attached even when no data comes back.
        SetColTooltip(dg);
		if(ds == null || ds.Tables.Count <= 0)
			return;
		dg.DataSource= ds;
		dg.DataBind();
    }

    /// <summary>
    /// Deletes the approval whose id is in textIDH, which the delete confirmation dialog relies on
    /// having been set beforehand.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string strId;
        strId = textIDH.Text;

        // The approval's dependency rows are deleted before the approval row itself.
        ChangeDA.DeleteApproverDep(strId);
        ChangeDA.DeleteApprover(strId);

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    /// <summary>
    /// Any value whose text is "true" in any letter case gives "Enabled"; every other value gives
    /// "Disabled".
    /// </summary>
    public string GetStatus(object objVal)
    {
        string strVal = objVal.ToString();
        if (strVal.ToLower() == "true")
            return "Enabled";
        else
            return "Disabled";
    }

    public string GetEditUrl(object objVal)
    {
        string strVal = objVal.ToString();
        return "ChangeCallbackInfo.aspx?sys_callback_id=" + strVal + "&sys_change_id=" + ViewState["sys_change_id"].ToString() + "&sys_username=" + ViewState["sys_username"].ToString();
    }

    /// <summary>
    /// The same row handler is attached to all three grids, so every row they bind reapplies the
    /// page font.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
        dgUserList.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
        dgCabList.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Turns a stored state id into its display name. An unknown id falls back to the
    /// not-yet-requested name instead of showing blank.
    /// </summary>
    public string GetStateName(object obj)
    {
        string strVal = obj.ToString();
        string strReturn = "";

        switch (strVal)
        {
            case LayUtil.idChgApprvState_NotYetReq:
                strReturn = LayUtil.ChgApprvState_NotYetReq;
                break;

            case LayUtil.idChgApprvState_Requested:
                strReturn = LayUtil.ChgApprvState_Requested;
                break;

            case LayUtil.idChgApprvState_Approved:
                strReturn = LayUtil.ChgApprvState_Approved;
                break;

            case LayUtil.idChgApprvState_Rejected:
                strReturn = LayUtil.ChgApprvState_Rejected;
                break;

            default:
                strReturn = LayUtil.ChgApprvState_NotYetReq;
                break;
        }

        return strReturn;
    }

    /// <summary>
    /// Lists the ids this approval depends on, comma-separated, or "Click to Select" when it has
    /// none.
    /// </summary>
    public string GetDependency(object obj)
    {
        string strVal = "Click to Select";

        string strId = obj.ToString();
        // Get dependenced approval id
        DataSet ds = ChangeDA.GetDependedApprvl(strId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Each id is prefixed with a comma and the first comma is cut afterwards; for rows
                // 5 and 9 the builder holds ",5,9" and the result is "5,9".
                sb.Append(",");
                sb.Append(dr["sys_changeapprovaldependson_id"].ToString());
            }
            strVal = sb.ToString().Substring(1);
        }
        return strVal;
    }

    /// <summary>
    /// Shortens a trimmed comment to at most 30 characters for display. For example, a 40-character
    /// comment becomes its first 27 characters plus "...", and a blank or whitespace-only comment
    /// becomes "Click to Add".
    /// </summary>
    public string GetCmmt(object obj)
    {
        string strVal = obj.ToString().Trim();
        if (strVal != "")
        {
            if (strVal.Length > 30)
            {
                strVal = strVal.Substring(0, 27) + "...";
            }
            return strVal;
        }
        else
            return "Click to Add";
    }

    /// <summary>
    /// Opens the dependency dialog for the clicked approval; the id is put in textIDH first so
    /// Page_Load can rebuild the same checkbox list on the next postback.
    /// </summary>
    protected void btnDependencyClick(object sender, EventArgs e)
    {
        LinkButton lb = (LinkButton)sender;
        string strId = lb.CommandArgument;
        textIDH.Text = strId;

        InitDependList(strId);

        dialogSelDepend.WindowState = DialogWindowState.Normal;
    }

    // hashtable depend
    public Hashtable htDepend = null;

    /// <summary>
    /// Fills htDepend with the ids this approval already depends on (each mapped to "true") so the
    /// checkbox template can pre-tick them, then binds the candidate list. An empty id returns
    /// early and leaves htDepend and the grid as they were.
    /// </summary>
    private void InitDependList(string strId)
    {
        if (strId == "")
        {
            return;
        }
        htDepend = new Hashtable();
        // get depended ids
        DataSet dsDpd = ChangeDA.GetDependedApprvl(strId);
        if (dsDpd != null && dsDpd.Tables.Count > 0)
        {
            foreach (DataRow dr in dsDpd.Tables[0].Rows)
            {
                htDepend[dr["sys_changeapprovaldependson_id"].ToString()] = "true";
            }
        }

        string strChangeId = ViewState["sys_change_id"].ToString();

        // Binds whatever rows come back for this change and approval; each row's
        // sys_changeapproval_id becomes a checkbox in the Depend column.
        DataSet ds = ChangeDA.GetChgOtherApprvl(strChangeId,strId);
 
        // The column must carry a template for the current approval before DataBind, because the
        // template writes that id into each checkbox.
        CreateDependColumns(strId);

        dgApprvalDepd.Rows.Clear();
        dgApprvalDepd.DataSource = ds;
        dgApprvalDepd.DataBind();
    }

    /// <summary>
    /// Adds the "Depend" template column only once. On every call it gives the column a new
    /// template bound to strId, so checkbox IDs and handlers always refer to the approval now being
    /// edited.
    /// </summary>
    private void CreateDependColumns(string strId)
    {
        TemplateDataField td = (TemplateDataField)this.dgApprvalDepd.Columns["Depend"];
        if (td == null)
        {
            td = new TemplateDataField();
            td.Key = "Depend";
            td.Header.Text = "Depend";
            dgApprvalDepd.Columns.Add(td);
        }

        td = (TemplateDataField)this.dgApprvalDepd.Columns["Depend"];
        td.ItemTemplate = new CheckDependTemplate(this, strId);
        td.Width = new System.Web.UI.WebControls.Unit("10%");
    }

    /// <summary>
    /// Opens the comment dialog, but only for the approver named on the row; anyone else gets a
    /// message and the dialog stays closed.
    /// </summary>
    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbInfoMsg.Text = "";

        LinkButton lb;
        lb = (LinkButton)sender;
        string strId;
        strId = lb.CommandArgument;
        textIDH.Text = strId;

        DataSet ds = ChangeDA.GetChangeApprovalById(strId);
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            return;
        DataRow dr = ds.Tables[0].Rows[0];

        // Check authentication
        if (dr["sys_username"].ToString() != Session["User"].ToString())
        {
            ShowMsg("You are not allowed to change notes.");
            return;
        }

        textCommt.Text = dr["sys_approval_commment"].ToString();

        // The comment as it was before editing is saved here so btnUpdate_Click can write it as
        // the old value in the audit row.
        Session["approvalComt"] = textCommt.Text;

        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Approval";
        dialogInfo.WindowState = DialogWindowState.Normal;
        dialogInfo.MaintainLocationOnScroll = false;
        dialogInfo.InitialLocation = DialogWindowPosition.Centered;
    }

    /// <summary>
    /// Saves the edited comment for the approval in textIDH. Ownership is checked again against the
    /// database here, so a changed hidden id cannot be used to edit someone else's comment.
    /// </summary>
    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        string strApprovalId;
        strApprovalId = textIDH.Text;

        DataSet dsOwn = ChangeDA.GetChangeApprovalById(strApprovalId);
        if (dsOwn == null || dsOwn.Tables.Count == 0 || dsOwn.Tables[0].Rows.Count == 0 || dsOwn.Tables[0].Rows[0]["sys_username"].ToString() != Session["User"].ToString())
        {
            ShowMsg("You are not allowed to change notes.");
            dialogInfo.WindowState = DialogWindowState.Hidden;
            return;
        }

        bool bRet;
        // The audit row is written only when the update succeeds; on failure the dialog stays open
        // and shows the error text.
        bRet = ChangeDA.UpdChgApprovalCommt(strApprovalId, textCommt.Text);
        if (bRet)
        {
            // Update change audit table
            DataSet ds = ChangeDA.GetChangeApprovalById(strApprovalId);
            string strOld = "";
            string strChangeId = "";
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                strOld = ds.Tables[0].Rows[0]["sys_approval_commment"].ToString();
                strChangeId = ds.Tables[0].Rows[0]["sys_change_id"].ToString();
            }
            // An empty old comment is recorded as "<br>", the same value written as the initial
            // comment when an approver is added.
            if (Session["approvalComt"].ToString() == "")
            {
                Session["approvalComt"] = "<br>";
            }
            ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now,
                Session["User"].ToString(), "'Edited'", "sys_approval_commment", Session["approvalComt"].ToString(),
                textCommt.Text);
        }

        if (!bRet)
        {
            lbInfoMsg.Text = "Failed to update database."; 
        }
        else
        {
            dialogInfo.WindowState = DialogWindowState.Hidden;
            UpdateList();
        }
    }

    /// <summary>
    /// Opens the state dialog. A user other than the row's approver is refused only when the
    /// approval is already Approved or Rejected; the approver can always open it.
    /// </summary>
    protected void btnStateClick(object sender, EventArgs e)
    {
        lbStateMsg.Text = "";

        LinkButton lb;
        lb = (LinkButton)sender;
        string strId;
        strId = lb.CommandArgument;
        textIDH.Text = strId;

        DataSet ds = ChangeDA.GetChangeApprovalById(strId);
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            return;
        DataRow dr = ds.Tables[0].Rows[0];

        // Check authentication
        string strState = dr["sys_approval_state"].ToString();
        if (dr["sys_username"].ToString() != Session["User"].ToString())
        {
            if (strState == LayUtil.idChgApprvState_Approved || strState == LayUtil.idChgApprvState_Rejected)
            {
                ShowMsg("You are not allowed to change state.");
                return;
            }
        }

        ddState.SelectedValue = dr["sys_approval_state"].ToString();

        // The current state is saved so btnUpdState_Click can record it as the old value in the
        // audit row.
        Session["approvalState"] = dr["sys_approval_state"].ToString();

        textOP.Text = "Update";
        dialogState.Header.CaptionText = "Change State";
        dialogState.WindowState = DialogWindowState.Normal;
        dialogState.MaintainLocationOnScroll = false;
        dialogState.InitialLocation = DialogWindowPosition.Centered;
    }

    /// <summary>
    /// Applies the chosen state to the approval in textIDH and spreads the change along dependency
    /// links. It can also set the overall change state and send emails, depending on site settings.
    /// </summary>
    protected void btnUpdState_Click(object sender, ImageClickEventArgs e)
    {
        string strApprovalId;
        strApprovalId = textIDH.Text;

        DataSet ds = ChangeDA.GetChangeApprovalById(strApprovalId);
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            return;
        DataRow dr = ds.Tables[0].Rows[0];

        // Non-approvers may still move an approval between the earlier states but cannot set it to
        // Approved or Rejected.
        if (dr["sys_username"].ToString() != Session["User"].ToString())
        {
            // Check authentication
            string strState= ddState.SelectedValue;
            if (strState == LayUtil.idChgApprvState_Approved || strState == LayUtil.idChgApprvState_Rejected)
            {
                ShowMsg("You are not allowed to change state.");
                dialogState.WindowState = DialogWindowState.Hidden;
                return;
            }
        }

        // Must be a new table before any UpdDepState call; the cascade uses it to visit each
        // dependent approval only once per click.
        htWorking = new Hashtable();

        bool bRet;

        string strChangeId = dr["sys_change_id"].ToString();
        // Going back to not-yet-requested clears both date arguments and resets every approval
        // that depends on this one.
        if (ddState.SelectedValue == LayUtil.idChgApprvState_NotYetReq)
        {
            bRet = ChangeDA.UpdApprvlStateDate(strApprovalId, ddState.SelectedValue, "", "");
            if (bRet)
            {
                // Update change audit table
                ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now,
                    Session["User"].ToString(), "'Edited'", "sys_approval_state", Session["approvalState"].ToString(),
                    ddState.SelectedValue);

            }

            if (!bRet)
            {
                lbStateMsg.Text = "Failed to update database.";
                return;
            }
            // Update dependence approval
            UpdDepState(strApprovalId, false);
        }

        else if (ddState.SelectedValue == LayUtil.idChgApprvState_Requested)
        {
            // Requesting stamps the current time as the first date argument. Dependents are reset,
            // because they should not start before this approval finishes.
            bRet = ChangeDA.UpdApprvlStateDate(strApprovalId, ddState.SelectedValue, System.DateTime.Now.ToString(), "");
            if (bRet)
            {
                // Update change audit table
                ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now,
                    Session["User"].ToString(), "'Edited'", "sys_approval_state", Session["approvalState"].ToString(),
                    ddState.SelectedValue);

            }
            if (!bRet)
            {
                lbStateMsg.Text = "Failed to update database.";
                return;
            }
            // Update dependence approval
            UpdDepState(strApprovalId, false);

            // Send out email
            if (SysDA.GetSettingValue("appemailchangerequestedcabmemberflag", Application) == "true")
            {
                DataSet dsAppr = ChangeDA.GetChangeApprovalById(strApprovalId);
                if (dsAppr != null && dsAppr.Tables.Count > 0 && dsAppr.Tables[0].Rows.Count > 0)
                {
                    string name = dsAppr.Tables[0].Rows[0]["sys_username"].ToString();
                    if (name != "")
                    {
                        DataSet dsUser = UserDA.GetUserInfo(name);
                        if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                        {
                            string email = dsUser.Tables[0].Rows[0]["sys_email"].ToString();
                            if (email != "")
                            {
                                string strChgId = ViewState["sys_change_id"].ToString();
                                LayUtil.SendOutEmail(Application, "change_requested_cabmember", email, name, "", "change", strChgId, "", ChangeDA.GetChgMailCmd(strChgId, name));
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Unlike the branches above, this overload receives only the current time as its
            // single date argument.
            bRet = ChangeDA.UpdApprvlStateDate(strApprovalId, ddState.SelectedValue, System.DateTime.Now.ToString());
            if (bRet)
            {
                // Update change audit table
                ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now,
                    Session["User"].ToString(), "'Edited'", "sys_approval_state", Session["approvalState"].ToString(),
                    ddState.SelectedValue);
            }
            if (!bRet)
            {
                lbStateMsg.Text = "Failed to update database.";
                return;
            }

            string strChgId = ViewState["sys_change_id"].ToString();

            // A rejection can mark the whole change rejected and email the requester, depending on
            // two separate settings.
            if (ddState.SelectedValue == LayUtil.idChgApprvState_Rejected)
            {
                if (SysDA.GetSettingValue("appsetchgrejectonfirstreject", Application) == "true")
                {
                    ChangeDA.UpdChgMainApprovalState(strChgId, LayUtil.ChgApprvState_Rejected);
                    if (SysDA.GetSettingValue("appemailchangeapprovalstatusflag", Application) == "true")
                    {
                        DataSet dsChg = ChangeDA.GetChangeFullInfoById(strChgId);
                        if (dsChg != null && dsChg.Tables.Count > 0 && dsChg.Tables[0].Rows.Count > 0)
                        {
                            string name = dsChg.Tables[0].Rows[0]["sys_requestedby"].ToString();
                            if (name != "")
                            {
                                DataSet dsUser = UserDA.GetUserInfo(name);
                                if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                                {
                                    string email = dsUser.Tables[0].Rows[0]["sys_email"].ToString();
                                    if (email != "")
                                    {
                                        LayUtil.SendOutEmail(Application, "change_approvalstatus_requestedby", email, name, "", "change", strChgId, "", ChangeDA.GetChgMailCmd(strChgId));
                                    }
                                }
                            }
                        }
                    }
                }

                // Stop further approval or not
                if (SysDA.GetSettingValue("appstopchgapprovalonfirstreject", Application) != "true")
                    UpdDepState(strApprovalId, true);
            }
            else
            {
                // With the unanimity setting on, the change is marked approved only when the
                // filtered check over its approvals reports all approved; the filter passed
                // excludes rows whose state is 2.
                if (SysDA.GetSettingValue("appsetchgapprovalonunanimousrec", Application) == "true")
                {
                    if (ChangeDA.IsAllApproved(strChgId, " sys_approval_state<>2"))
                    {
                        ChangeDA.UpdChgMainApprovalState(strChgId, LayUtil.ChgApprvState_Approved);
                        if (SysDA.GetSettingValue("appemailchangeapprovalstatusflag", Application) == "true")
                        {
                            DataSet dsChg = ChangeDA.GetChangeFullInfoById(strChgId);
                            if (dsChg != null && dsChg.Tables.Count > 0 && dsChg.Tables[0].Rows.Count > 0)
                            {
                                string name = dsChg.Tables[0].Rows[0]["sys_requestedby"].ToString();
                                if (name != "")
                                {
                                    DataSet dsUser = UserDA.GetUserInfo(name);
                                    if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                                    {
                                        string email = dsUser.Tables[0].Rows[0]["sys_email"].ToString();
                                        if (email != "")
                                        {
                                            LayUtil.SendOutEmail(Application, "change_approvalstatus_requestedby", email, name, "", "change", strChgId, "", ChangeDA.GetChgMailCmd(strChgId));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Update dependence approval, no matter what.
                UpdDepState(strApprovalId, true);
            }
        }

        dialogState.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    /// <summary>
    /// Ids already handled in the current cascade. A dependency loop or a shared dependent is
    /// therefore processed only once, which also stops the recursion.
    /// </summary>
    public Hashtable htWorking = null;
    /// <summary>
    /// Walks the approvals that depend on strId. With bFin false it resets each one to state "0"
    /// and recurses. With bFin true it promotes each one to state "1" with the current time and an
    /// optional email, but only if none of its prerequisites is still in state 0 or 1. In both
    /// cases the levels below are then reset with bFin false.
    /// </summary>
    private void UpdDepState(string strId, bool bFin)
    {
        string strChangeId = ViewState["sys_change_id"].ToString();

        DataSet ds = ChangeDA.GetDependentApprvl(strId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strDepend = dr["sys_changeapproval_id"].ToString();

                // Check if we've deal with it.
                if (htWorking[strDepend] != null)
                {
                    continue;
                }

                htWorking[strDepend] = "true";

                if (bFin)
                {
                    // Check if it has unfinished approvals.
                    if (ChangeDA.HasUnFinPre(strDepend, " (changeapproval.sys_approval_state=0 OR changeapproval.sys_approval_state=1)"))
                    {
                        continue;
                    }
                    ChangeDA.UpdApprvlStateDate(strDepend, "1", System.DateTime.Now.ToString(), "");
                    if (SysDA.GetSettingValue("appemailchangerequestedcabmemberflag", Application) == "true")
                    {
                        string name = dr["sys_username"].ToString();
                        if (name != "")
                        {
                            DataSet dsUser = UserDA.GetUserInfo(name);
                            if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                            {
                                string email = dsUser.Tables[0].Rows[0]["sys_email"].ToString();
                                if (email != "")
                                {	
                                    LayUtil.SendOutEmail(Application, "change_requested_cabmember", email, name, "", "change", strChangeId, "", ChangeDA.GetChgMailCmd(strChangeId, name));
                                }
                            }
                        }
                    }
                }
                else
                {
                    ChangeDA.UpdApprvlStateDate(strDepend, "0", "", "");
                }
                // Always recurses with false, so approvals further down the chain go back to state
                // "0" until their own direct prerequisites finish.
                UpdDepState(strDepend, false);
            }
        }
    }

    /// <summary>
    /// Rebinds the user grid before showing the dialog; while the dialog stays open, Page_Load
    /// rebinds it on every postback.
    /// </summary>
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

    /// <summary>
    /// Adds the clicked user as an approver with no cab group. A user already on the list gets a
    /// message instead of a second row.
    /// </summary>
    protected void btnAddUser_Clicked(object sender, EventArgs e)
    {
        LinkButton lb;
        lb = (LinkButton)sender;
        string strUserId;
        strUserId = lb.CommandArgument;

        string strChangeId;
        strChangeId = ViewState["sys_change_id"].ToString();

        // Check if user already in approver list
        if (ChangeDA.CheckUserInApproval(strChangeId, strUserId))
        {
            this.ShowMsg("This " + Application["appuserterm"] + " is already in the approver list.");
            return;
        }

        // The list is refreshed before the audit rows are written. Each new approver produces
        // three audit rows, with "<NULL>" as the old value for the user, the initial state and the
        // "<br>" comment.
        bool bRet = ChangeDA.InsChgApprover(strChangeId, strUserId, "");
        if (bRet)
        {
            dialogSelUser.WindowState = DialogWindowState.Hidden;
            UpdateList();

            // Update change audit table
            ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now,
                Session["User"].ToString(), "'Created'", "sys_username", "<NULL>", strUserId);
            ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now,
                Session["User"].ToString(), "'Created'", "sys_approval_state", "<NULL>", LayUtil.idChgApprvState_NotYetReq);
            ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now,
                Session["User"].ToString(), "'Created'", "sys_approval_commment", "<NULL>", "<br>");

        }

        if (!bRet)
        {
            this.ShowMsg("Failed to update database.");
            dialogSelUser.WindowState = DialogWindowState.Hidden;
        }
    }

    /// <summary>
    /// Adds every member of the clicked cab group who is not yet an approver and records the group
    /// name with each one. An empty group name only closes the dialog and refreshes the list.
    /// </summary>
    protected void btnAddCab_Clicked(object sender, EventArgs e)
    {
        LinkButton lb;
        lb = (LinkButton)sender;
        string strCab;
        strCab = lb.CommandArgument;

        if (strCab != "")
        {
            string strChangeId;
            strChangeId = ViewState["sys_change_id"].ToString();

            DataSet dsUsers = UserDA.GetUserInCab(strCab);
            if (dsUsers != null && dsUsers.Tables.Count > 0)
            {
                // Members already on the list are skipped, so adding a group twice or overlapping
                // groups creates no duplicates.
                foreach (DataRow dr in dsUsers.Tables[0].Rows)
                {
                    string strUserId;
                    strUserId = dr["sys_username"].ToString();

                    // Check if user already in approver list
                    if (ChangeDA.CheckUserInApproval(strChangeId, strUserId))
                    {
                        continue;
                    }

                    bool bRet;
                    bRet = ChangeDA.InsChgApprover(strChangeId, strUserId, strCab);
                    if (bRet)
                    {
                        // Update change audit table
                        ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now,
                            Session["User"].ToString(), "'Created'", "sys_cab", "<NULL>", strCab);
                        ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now,
                            Session["User"].ToString(), "'Created'", "sys_username", "<NULL>", strUserId);
                        ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now,
                            Session["User"].ToString(), "'Created'", "sys_approval_state", "<NULL>", LayUtil.idChgApprvState_NotYetReq);
                        ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now,
                            Session["User"].ToString(), "'Created'", "sys_approval_commment", "<NULL>", "<br>");
                    }
                    // Stops at the first failed insert; members inserted earlier in the loop stay
                    // in the list, but the main grid is not refreshed here.
                    if (!bRet)
                    {
                        this.ShowMsg("Failed to update database.");
                        dialogSelCab.WindowState = DialogWindowState.Hidden;
                        return;
                    }
                }
            }
        }
        dialogSelCab.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    /// <summary>
    /// Shows text in the centred message dialog; used for both refusals and database failures.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }

    /// <summary>
    /// Attaches the comment template to the grid passed in; called before each bind of dg.
    /// </summary>
    private void SetColTooltip(WebDataGrid dg)
    {
        AddColumn("sys_approval_commment", dg);
    }

    /// <summary>
    /// Expects the grid to already have a template column keyed by the field name, since the result
    /// of the lookup is cast and used directly.
    /// </summary>
    private void AddColumn(string strField, WebDataGrid dg)
    {
        TemplateDataField td = (TemplateDataField)dg.Columns[strField];

        td.ItemTemplate = new GridCell(strField, this);
    }

    /// <summary>
    /// Builds the comment cell: a link that opens the comment editor for its row, plus a tooltip
    /// holding the full text when the comment is long.
    /// </summary>
    private class GridCell : ITemplate
    {
        private ChangeApproval page;
        private string strField = "";

        public GridCell(string Field, ChangeApproval pPage)
        {
            strField = Field;
            page = pPage;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // Each cell reads both the comment and the row's approval id, which becomes the link's
            // CommandArgument for btnEditPre_Clicked.
            string val = ((DataRowView)((TemplateContainer)container).DataItem)[strField].ToString();
            string appId = ((DataRowView)((TemplateContainer)container).DataItem)["sys_changeapproval_id"].ToString();

            // An empty comment shows "Click to Add", but it is still wired to the same editor as a
            // filled one.
            if (val == "")
            {
                LinkButton btn = new LinkButton();
                btn.ID = "lbsys_approval_commment";
                btn.Click += new EventHandler(page.btnEditPre_Clicked);
                btn.CommandArgument = appId;
                btn.Text = "Click to Add";
                container.Controls.Add(btn);
            }
            else
            {
                LinkButton btn = new LinkButton();
                btn.ID = "lbsys_approval_commment";
                btn.Click += new EventHandler(page.btnEditPre_Clicked);
                btn.CommandArgument = appId;
                btn.Text = strField;

                // Comments shorter than 30 characters are shown in full. At 30 or more, for
                // example 45, the link shows the first 27 characters plus "..." and the tooltip
                // shows all 45.
                if (val.Length < 30)
                {
                    btn.Text = HttpUtility.HtmlEncode(val);
                    container.Controls.Add(btn);
                }
                else
                {
                    btn.Text = HttpUtility.HtmlEncode(val.Substring(0, 27)) + "...";

                    RadToolTip tt = new RadToolTip();
                    tt.ID = "tt" + strField;
                    tt.TargetControlID = btn.ID;
                    tt.Position = ToolTipPosition.BottomCenter;
                    // The text is HTML-encoded first and the line breaks are turned into <br />
                    // afterwards, so only the inserted tags are left unencoded in the tooltip.
                    tt.Text = HttpUtility.HtmlEncode(val).Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
                    tt.Style["Z-Index"] = "20001";
                    tt.Width = new Unit("600px");
                    container.Controls.Add(btn);
                    container.Controls.Add(tt);
                }
            }
        }
    }

    /// <summary>
    /// Builds one checkbox per candidate row in the dependency dialog. A ticked box means the
    /// approval in strId depends on that row's approval.
    /// </summary>
    private class CheckDependTemplate : ITemplate
    {
        private ChangeApproval ParentPage;
        private string strId;

        public CheckDependTemplate(ChangeApproval pPage, string strName)
        {
            ParentPage = pPage;
            strId = strName;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // Rows with an empty id get no checkbox.
            string strDependId = ((DataRowView)((TemplateContainer)container).DataItem)["sys_changeapproval_id"].ToString();
            if (strDependId != "")
            {
                CheckBox cb = new CheckBox();
                cb.Checked = IsEnable(strDependId);
                // Combining both ids makes each checkbox ID unique within the grid and the same
                // across postbacks, so its CheckedChanged event can be matched to it.
                cb.ID = strId + "_" + strDependId;
                cb.Attributes.Add("DependId", strDependId);
                cb.AutoPostBack = true;
                cb.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                container.Controls.Add(cb);
            }
        }

        /// <summary>
        /// Reads the parent page's htDepend, which InitDependList fills before the grid is bound;
        /// an id is ticked only when its entry is the text "true".
        /// </summary>
        private bool IsEnable(string strDependId)
        {
            if (ParentPage.htDepend[strDependId] != null && ParentPage.htDepend[strDependId].ToString() == "true")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Adds or removes one dependency link as soon as a box is toggled and writes an audit row
        /// for it. The main grid is then refreshed so its dependency column shows the new list.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            string strDependId = cb.Attributes["DependId"].ToString();

            string strState = "";
            // The prerequisite's own row supplies its state, and also the change id that the audit
            // row is filed under; if the row is missing, these stay empty.
            DataSet ds = ChangeDA.GetChangeApprovalById(strDependId);
            string strChangeId = "";
            string strUserId = "";
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                strState = ds.Tables[0].Rows[0]["sys_approval_state"].ToString();
                strChangeId = ds.Tables[0].Rows[0]["sys_change_id"].ToString();
                strUserId = ds.Tables[0].Rows[0]["sys_username"].ToString();
            }

            if (cb.Checked)
            {
                ChangeDA.AddDepend2Id(strId, strDependId);

                ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now,
                    ParentPage.Session["User"].ToString(), "'Created'", "sys_changeapprovaldependson_id", "<NULL>", strDependId);

                // Adding a prerequisite that is not yet finished puts this approval back to state
                // "0", since it now has to wait for it.
                if (strState == LayUtil.idChgApprvState_NotYetReq || strState == LayUtil.idChgApprvState_Requested)
                {
                    ChangeDA.UpdApprvlStateDate(strId, "0", "", "");
                }
            }
            else
            {
                // Removing a link leaves this approval's state unchanged; the audit row records
                // the removed id as the old value.
                ChangeDA.RmvDependFrmId(strId, strDependId);

                ChangeDA.InsChangeAudit(strChangeId, System.DateTime.Now,
                    ParentPage.Session["User"].ToString(), "'Edited'", "sys_changeapprovaldependson_id", strDependId, "<NULL>");
            }
            ParentPage.UpdateList();
        }
    }
}
