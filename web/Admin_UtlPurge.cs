/*
 * An admin page that bulk-deletes requests, problems, changes, actions, dormant solutions and
 * dormant end users, chosen through radio buttons and the date and reference inputs under them. On
 * Save, CheckData validates the selected options and PurgeData deletes. If a date-based or
 * closed-based request, problem or change purge finds records with links, or a specific one is
 * linked, PurgeData deletes nothing and opens a confirmation dialog instead. That dialog's buttons
 * post back to imgPurgeAll_Click, which purges linked records too, or imgPurgUnLink_Click, which
 * purges only unlinked ones; both then call PurgeOtherItems. No state is kept between these
 * submits except the control values carried by the postback. The "apprpclevel" setting gates the
 * problem and change options in the form and in every purge path.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class Admin_UtlPurge : System.Web.UI.Page
{
    /// <summary>
    /// CheckLoginAdmin runs on every request, including the dialog-button postbacks, before any
    /// purge handler. InitCtrl runs only on the first GET, so on postbacks the user's selections
    /// and lbMsg keep their posted values.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    #region init
    /// <summary>
    /// Sets up the form for a first visit. It hides the problem/change panel unless the setting is
    /// on, then builds labels from the terms stored in Application. For example, with
    /// apprequestterm set to "Ticket", radioReq reads "Purge Ticket" and lbDelCloseReqBef reads
    /// "Delete Closed Ticket before".
    /// </summary>
    private void InitCtrl()
    {
        // A plain string comparison, so only the exact value "true" shows the panel; "True" or a
        // missing setting hides it.
        if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
        {
            phProChg.Visible = false;
        }
        else
        { }

        radioReq.Text = "Purge " + Application["apprequestterm"];
        lbDelCloseReqBef.Text = "Delete Closed " + Application["apprequestterm"] + " before";
        lbReqSpecific.Text = "Purge Specific " + Application["apprequestterm"];
        radioAction.Text = "Purge " + Application["appactionterm"];
        lbActionBef.Text = "Delete Completed " + Application["appactionterm"] + " before";
        radioSolution.Text = "Purge Dormant " + Application["appsolutionterm"];
        radioEUser.Text = "Purge Dormant " + Application["appenduserterm"];
        // The confirmation dialog starts hidden. ShowMsg is the only method here that opens it.
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        lbMsg.Text = "";

        LayUtil.SetFont(form1, Application);
    }
    #endregion

    #region Save
    /// <summary>
    /// "Purging" acts as a marker. CheckData and PurgeData overwrite lbMsg with any error text, and
    /// PurgeData changes it to "Purging completed." only if it still reads "Purging" at the end. A
    /// failed check returns here and leaves its error message showing.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        lbMsg.Text = "Purging";
        if (!CheckData()) return;

        PurgeData();
    }
    /// <summary>
    /// Checks only the sub-options that need input: a date when "before" is chosen, and a numeric
    /// reference when "specific" is chosen. "All closed" needs no input. It stops at the first
    /// failure, sets lbMsg and returns false. It does not check that any category is selected;
    /// PurgeData reports that through bPurgeSel.
    /// </summary>
    private bool CheckData()
    {
        if (radioReq.Checked)
        {
            if (radioReqBef.Checked)
            {
                if (dateDelReqBef.Value==null)
                {
                    lbMsg.Text = "Please select date for Purge " + Application["apprequestterm"] + ".";
                    return false;
                }
            }

            if (radioReqSpeific.Checked)
            {
                // The reference text must pass LayUtil.IsNumeric here because PurgeData later
                // passes the raw text straight into an id lookup.
                if (!LayUtil.IsNumeric(textReqSpecific.Text))
                {
                    lbMsg.Text = "Please specify a valid " + Application["apprequestterm"] + " reference number.";
                    return false;
                }
            }
        }

        // Problem and Change form an if/else-if pair, the same as in PurgeData. When both are
        // checked, only the Problem inputs are validated, and only Problem is purged.
        if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
        {
            if (radioProblem.Checked)
            {
                if (radioProblemBef.Checked)
                {
                    if (dateDelProblemBef.Value==null)
                    {
                        lbMsg.Text = "Please select date for Purge Problem.";
                        return false;
                    }
                }

                if (radioProblemSpeific.Checked)
                {
                    if (!LayUtil.IsNumeric(textProblemSpecific.Text))
                    {
                        lbMsg.Text = "Please specify a valid Problem reference number.";
                        return false;
                    }
                }
            }
            else if (radioChg.Checked)
            {
                if (radioChgBef.Checked)
                {
                    if (dateDelChgBef.Value==null)
                    {
                        lbMsg.Text = "Please select date for Purge Change.";
                        return false;
                    }
                }

                if (radioChgSpeific.Checked)
                {
                    if (!LayUtil.IsNumeric(textChgSpecific.Text))
                    {
                        lbMsg.Text = "Please specify a valid Change reference number.";
                        return false;
                    }
                }
            }
        }

        // Only the "before" option for actions needs a date. Any other action option deletes all
        // actions without further input.
        if (radioAction.Checked)
        {
            if (radioActionBef.Checked)
            {
                if (dateActionBef.Value==null)
                {
                    lbMsg.Text = "Please select date for Purge " + Application["appactionterm"];
                    return false;
                }
            }
        }

        return true;
    }
    /// <summary>
    /// Clears every record tied to one request, then the request itself. UpdReqDep updates rather
    /// than deletes. DelReq runs last so the request row outlives all of its dependents; keep it
    /// last when adding tables. Every caller in this file discards the returned bool.
    /// </summary>
    private bool PurgeReq(string strReqId)
    {
        RequestDA.RemvReqLinks(strReqId);
        RequestDA.RemvReqCost(strReqId);
        SysUtlDA.DelReqAudit(strReqId);
        SysUtlDA.DelReqActionDep(strReqId);
        SysUtlDA.DelReqAction(strReqId);
        SysUtlDA.DelReqCallback(strReqId);
        SysUtlDA.DelReqCommentsViewed(strReqId);
        SysUtlDA.DelReqCommentsViewedEUser(strReqId);
        SysUtlDA.DelReqComments(strReqId);
        SysUtlDA.DelReqSuspend(strReqId);
        SysUtlDA.DelReqSurvey(strReqId);
        SysUtlDA.UpdReqDep(strReqId);
        SysUtlDA.DelReqAttach(strReqId);
        SysUtlDA.DelReqCost(strReqId);
        return SysUtlDA.DelReq(strReqId);
    }
    /// <summary>
    /// Same pattern as PurgeReq for a problem. It also clears the affected assets and IT services,
    /// and DelProblem runs last. Callers ignore the result.
    /// </summary>
    private bool PurgeProblem(string strProblemId)
    {
        ProblemDA.RemvProblemLinks(strProblemId);
        ProblemDA.RemvAssetsAffected(strProblemId);
        ProblemDA.RemvITServiceAffected(strProblemId);
        ProblemDA.RemvProblemCost(strProblemId);
        SysUtlDA.DelProblemAudit(strProblemId);
        SysUtlDA.DelProblemActionDep(strProblemId);
        SysUtlDA.DelProblemAction(strProblemId);
        SysUtlDA.DelProblemCallback(strProblemId);
        SysUtlDA.DelProblemCommentsViewed(strProblemId);
        SysUtlDA.DelProblemCommentsViewedEUser(strProblemId);
        SysUtlDA.DelProblemComments(strProblemId);
        SysUtlDA.DelProblemSuspend(strProblemId);
        SysUtlDA.DelProblemAttach(strProblemId);
        return SysUtlDA.DelProblem(strProblemId);
    }
    /// <summary>
    /// Same pattern for a change. It also clears approvals and affected assets and services, and
    /// DelChg runs last. Callers ignore the result.
    /// </summary>
    private bool PurgeChg(string strChgId)
    {
        ChangeDA.RemvChgLinks(strChgId);
        ChangeDA.RemvAssetsAffected(strChgId);
        ChangeDA.RemvITServiceAffected(strChgId);
        ChangeDA.RemvChgCost(strChgId);
        ChangeDA.RemvChgApproval(strChgId);
        SysUtlDA.DelChgAudit(strChgId);
        SysUtlDA.DelChgActionDep(strChgId);
        SysUtlDA.DelChgAction(strChgId);
        SysUtlDA.DelChgCallback(strChgId);
        SysUtlDA.DelChgCommentsViewed(strChgId);
        SysUtlDA.DelChgCommentsViewedEUser(strChgId);
        SysUtlDA.DelChgComments(strChgId);
        SysUtlDA.DelChgAttach(strChgId);
        return SysUtlDA.DelChg(strChgId);
    }
    /// <summary>
    /// Handles the categories in a fixed order: request, then problem or change, then action,
    /// solution and end user. Each category is an independent if, so several can run in one submit.
    /// A return from a confirmation branch skips every later category, which is why the dialog
    /// handlers call PurgeOtherItems. bPurgeSel records whether any category was selected.
    /// </summary>
    private void PurgeData()
    {
        bool bPurgeSel = false;

        if (radioReq.Checked)
        {
            if (radioReqBef.Checked)
            {
                // The cast of the date's Value relies on CheckData having rejected a null date.
                DataSet dsReq = SysUtlDA.GetReqBefDate(((DateTime)dateDelReqBef.Value));
                DataSet dsReqWithOutLink = SysUtlDA.GetReqBefDateWithoutLink(((DateTime)dateDelReqBef.Value));

                // The two queries return the full set and its unlinked subset. For example, 10
                // requests before the date with 7 unlinked gives "3 of 10 ... are linked", and
                // nothing is deleted on this submit.
                if (dsReq.Tables[0].Rows.Count != dsReqWithOutLink.Tables[0].Rows.Count)
                {                    
                    // Both choices are offered because the set can be split. "Purge All" deletes
                    // all 10 through imgPurgeAll_Click, and the unlink button deletes the 7
                    // through imgPurgUnLink_Click.
                    imgPurgeAll.ToolTip = "Purge All";
                    imgPurgUnLink.Visible = true;
                    ShowMsg(dsReq.Tables[0].Rows.Count - dsReqWithOutLink.Tables[0].Rows.Count + " of " + dsReq.Tables[0].Rows.Count + " " + Application["apprequestterm"] + "s are linked to Problem or Changes. Do you still wish to purge these " + Application["apprequestterm"] + "s?");
                    // This return skips the remaining categories and the completion message for
                    // this submit; the confirmation handlers purge those categories.
                    return;
                }

                foreach (DataRow dr in dsReq.Tables[0].Rows)
                {
                    PurgeReq(dr["sys_request_id"].ToString());                                    
                }
            }
            else if (radioReqAllClosed.Checked)
            {
                // Same link check as the date branch, applied to all closed requests.
                DataSet dsReq = SysUtlDA.GetClosedReq();
                DataSet dsReqWithOutLink = SysUtlDA.GetClosedReqWithoutLink();

                if (dsReq.Tables[0].Rows.Count != dsReqWithOutLink.Tables[0].Rows.Count)
                {
                    imgPurgeAll.ToolTip = "Purge All";
                    imgPurgUnLink.Visible = true;
                    ShowMsg(dsReq.Tables[0].Rows.Count - dsReqWithOutLink.Tables[0].Rows.Count + " of " + dsReq.Tables[0].Rows.Count + " " + Application["apprequestterm"] + "s are linked to Problem or Changes. Do you still wish to purge these " + Application["apprequestterm"] + "s?");
                    return;
                }

                foreach (DataRow dr in dsReq.Tables[0].Rows)
                {
                    PurgeReq(dr["sys_request_id"].ToString());
                }
            }
            else if (radioReqSpeific.Checked)
            {
                // A missing reference sets lbMsg but still sets bPurgeSel below. Because lbMsg no
                // longer reads "Purging", the not-found text stays instead of the completion
                // message.
                DataSet dsReq = RequestDA.GetReqById(textReqSpecific.Text);

                if (dsReq == null || dsReq.Tables.Count <= 0 || dsReq.Tables[0].Rows.Count <= 0)
                {
                    lbMsg.Text = "The " + Application["apprequestterm"] + " reference number does not exist in the database.";
                }
                else
                {
                    // Despite the variable name, this holds the request's links. Any row at all
                    // means the request is linked.
                    DataSet dsReqWithOutLink = RequestDA.GetReqLinks(textReqSpecific.Text);
                    if (dsReqWithOutLink.Tables[0].Rows.Count > 0)
                    {                        
                        // A single record cannot be split, so only the all-purge button is
                        // offered, retitled "Purge", and the unlink button is hidden.
                        imgPurgeAll.ToolTip = "Purge";
                        imgPurgUnLink.Visible = false;
                        ShowMsg("This " + Application["apprequestterm"] + " is linked to Problems or Changes. Do you still wish to purge this " + Application["apprequestterm"] + "?");
                        return;
                    }

                    // Uses the id from the looked-up row. The problem and change specific branches
                    // pass the typed text directly.
                    PurgeReq(dsReq.Tables[0].Rows[0]["sys_request_id"].ToString());
                }
            }

            bPurgeSel = true;
        }

        // The setting is read again here, so with it off, checked problem or change radios are
        // ignored even if posted.
        if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
        {
            if (radioProblem.Checked)
            {
                if (radioProblemBef.Checked)
                {
                    // Relies on CheckData having rejected a null problem date before this cast.
                    DataSet dsProblem = SysUtlDA.GetProblemBefDate(((DateTime)dateDelProblemBef.Value));
                    DataSet dsProblemWithOutLink = SysUtlDA.GetProblemBefDateWithoutLink(((DateTime)dateDelProblemBef.Value));

                    if (dsProblem.Tables[0].Rows.Count != dsProblemWithOutLink.Tables[0].Rows.Count)
                    {                        
                        imgPurgeAll.ToolTip = "Purge All";
                        imgPurgUnLink.Visible = true;
                        ShowMsg(dsProblem.Tables[0].Rows.Count - dsProblemWithOutLink.Tables[0].Rows.Count + " of " + dsProblem.Tables[0].Rows.Count + " Problems are linked to " + Application["apprequestterm"] + "s or Changes. Do you still wish to purge these Problems?");
                        return;
                    }

                    foreach (DataRow dr in dsProblem.Tables[0].Rows)
                    {
                        PurgeProblem(dr["sys_problem_id"].ToString());                        
                    }
                }
                else if (radioProblemAllClosed.Checked)
                {
                    DataSet dsProblem = SysUtlDA.GetClosedProblem();
                    DataSet dsProblemWithOutLink = SysUtlDA.GetClosedProblemWithoutLink();

                    if (dsProblem.Tables[0].Rows.Count != dsProblemWithOutLink.Tables[0].Rows.Count)
                    {
                        imgPurgeAll.ToolTip = "Purge All";
                        imgPurgUnLink.Visible = true;
                        ShowMsg(dsProblem.Tables[0].Rows.Count - dsProblemWithOutLink.Tables[0].Rows.Count + " of " + dsProblem.Tables[0].Rows.Count + " Problems are linked to " + Application["apprequestterm"] + "s or Changes. Do you still wish to purge these Problems?");
                        return;
                    }

                    foreach (DataRow dr in dsProblem.Tables[0].Rows)
                    {
                        PurgeProblem(dr["sys_problem_id"].ToString());
                    }
                }
                else if (radioProblemSpeific.Checked)
                {
                    // Same lookup, link check and single-button dialog as the specific request
                    // branch, using problem data.
                    DataSet dsReq = ProblemDA.GetProblemById(textProblemSpecific.Text);

                    if (dsReq == null || dsReq.Tables.Count <= 0 || dsReq.Tables[0].Rows.Count <= 0)
                    {
                        lbMsg.Text = "The Problem reference number does not exist in the database.";
                    }
                    else
                    {
                        DataSet dsReqWithOutLink = ProblemDA.GetProblemLinks(textProblemSpecific.Text);
                        if (dsReqWithOutLink.Tables[0].Rows.Count > 0)
                        {                            
                            imgPurgeAll.ToolTip = "Purge";
                            imgPurgUnLink.Visible = false;
                            ShowMsg("This Problem is linked to " + Application["apprequestterm"] + "s or Changes. Do you still wish to purge this Problem?");
                            return;
                        }

                        PurgeProblem(textProblemSpecific.Text);
                    }
                }

                bPurgeSel = true;
            }
            else if (radioChg.Checked)
            {
                if (radioChgBef.Checked)
                {
                    // Relies on CheckData having rejected a null change date before this cast.
                    DataSet dsChg = SysUtlDA.GetChgBefDate(((DateTime)dateDelChgBef.Value));
                    DataSet dsChgWithtOutLink = SysUtlDA.GetChgBefDateWithoutLink(((DateTime)dateDelChgBef.Value));

                    if (dsChg.Tables[0].Rows.Count != dsChgWithtOutLink.Tables[0].Rows.Count)
                    {                        
                        imgPurgeAll.ToolTip = "Purge All";
                        imgPurgUnLink.Visible = true;
                        ShowMsg(dsChg.Tables[0].Rows.Count - dsChgWithtOutLink.Tables[0].Rows.Count + " of " + dsChg.Tables[0].Rows.Count + " Changes are linked to " + Application["apprequestterm"] + "s or Problems. Do you still wish to purge these Changes?");
                        return;
                    }

                    foreach (DataRow dr in dsChg.Tables[0].Rows)
                    {
                        PurgeChg(dr["sys_change_id"].ToString());                        
                    }
                }
                else if (radioChgAllClosed.Checked)
                {
                    DataSet dsChg = SysUtlDA.GetClosedChg();
                    DataSet dsChgWithtOutLink = SysUtlDA.GetClosedChgWithoutLink();

                    if (dsChg.Tables[0].Rows.Count != dsChgWithtOutLink.Tables[0].Rows.Count)
                    {
                        imgPurgeAll.ToolTip = "Purge All";
                        imgPurgUnLink.Visible = true;
                        ShowMsg(dsChg.Tables[0].Rows.Count - dsChgWithtOutLink.Tables[0].Rows.Count + " of " + dsChg.Tables[0].Rows.Count + " Changes are linked to " + Application["apprequestterm"] + "s or Problems. Do you still wish to purge these Changes?");
                        return;
                    }

                    foreach (DataRow dr in dsChg.Tables[0].Rows)
                    {
                        PurgeChg(dr["sys_change_id"].ToString());
                    }
                }
                else if (radioChgSpeific.Checked)
                {
                    // Same lookup, link check and single-button dialog as the specific request
                    // branch, using change data.
                    DataSet dsReq = ChangeDA.GetChangeById(textChgSpecific.Text);

                    if (dsReq == null || dsReq.Tables.Count <= 0 || dsReq.Tables[0].Rows.Count <= 0)
                    {
                        lbMsg.Text = "The Change reference number does not exist in the database.";
                    }
                    else
                    {
                        DataSet dsReqWithOutLink = ChangeDA.GetChgLinks(textChgSpecific.Text);
                        if (dsReqWithOutLink.Tables[0].Rows.Count > 0)
                        {                            
                            imgPurgeAll.ToolTip = "Purge";
                            imgPurgUnLink.Visible = false;
                            ShowMsg("This Change is linked to " + Application["apprequestterm"] + "s or Problems. Do you still wish to purge this Change?");
                            return;
                        }

                        PurgeChg(textChgSpecific.Text);
                    }
                }

                bPurgeSel = true;
            }
        }

        // Actions, solutions and end users are deleted directly, with no link check and no
        // confirmation.
        if (radioAction.Checked)
        {
            if (radioActionBef.Checked)
            {
                // Only the "before" option passes a date. Any other checked state of the action
                // options deletes through DelAction.
                SysUtlDA.DelActionBef(((DateTime)dateActionBef.Value));
            }
            else
            {
                SysUtlDA.DelAction();
            }

            bPurgeSel = true;
        }

        if (radioSolution.Checked)
        {            
            SysUtlDA.DelSolution();            

            bPurgeSel = true;
        }

        if (radioEUser.Checked)
        {
            // Both end-user deletes always run together, here and in PurgeOtherItems.
            SysUtlDA.DelEUser();
            SysUtlDA.DelEuser1();    
            bPurgeSel = true;
        }

        // Shows the completion text only when no branch has already written a message. With no
        // category selected, it asks the user to choose one.
        if (bPurgeSel)
        {
            if (lbMsg.Text == "Purging")
                lbMsg.Text = "Purging completed.";
        }
        else
        {
            lbMsg.Text = "Please select items to purge.";
        }
    }
    /// <summary>
    /// Opens the confirmation dialog centred with the given text. It leaves lbMsg alone, so the
    /// page still shows "Purging" behind the dialog.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbWMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    /// <summary>
    /// Repeats the action, solution and end-user steps of PurgeData for the dialog handlers,
    /// because PurgeData returned before reaching them. Keep it in step with PurgeData when either
    /// changes.
    /// </summary>
    private void PurgeOtherItems()
    {
        if (radioAction.Checked)
        {
            // Relies on the date posted with the original Save and validated then. CheckData does
            // not run again on this path.
            if (radioActionBef.Checked)
                SysUtlDA.DelActionBef((DateTime)dateActionBef.Value);
            else
                SysUtlDA.DelAction();
        }
        if (radioSolution.Checked)
            SysUtlDA.DelSolution();
        if (radioEUser.Checked)
        {
            SysUtlDA.DelEUser();
            SysUtlDA.DelEuser1();
        }
    }

    #endregion

    #region purgeAll
    /// <summary>
    /// Runs from the dialog, using the control values posted with it. It re-queries the full sets
    /// rather than reusing the counts shown, so records changed since then are included as they are
    /// now. CheckData is not called again; the date casts rely on the earlier validation. It sets
    /// the completion message unconditionally.
    /// </summary>
    protected void imgPurgeAll_Click(object sender, ImageClickEventArgs e)
    {
        if (radioReq.Checked)
        {
            if (radioReqBef.Checked)
            {
                DataSet dsReq = SysUtlDA.GetReqBefDate(((DateTime)dateDelReqBef.Value));

                foreach (DataRow dr in dsReq.Tables[0].Rows)
                {
                    PurgeReq(dr["sys_request_id"].ToString());
                }
            }
            else if (radioReqAllClosed.Checked)
            {
                DataSet dsReq = SysUtlDA.GetClosedReq();

                foreach (DataRow dr in dsReq.Tables[0].Rows)
                {
                    PurgeReq(dr["sys_request_id"].ToString());
                }
            }
            else if (radioReqSpeific.Checked)
            {
                // The typed reference was already confirmed to exist when the dialog opened, so it
                // is purged directly, links included.
                PurgeReq(textReqSpecific.Text);
            }
        }

        // Uses the same setting gate as PurgeData, so the dialog purges the same categories that
        // triggered it.
        if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
        {
            if (radioProblem.Checked)
            {
                if (radioProblemBef.Checked)
                {
                    DataSet dsProblem = SysUtlDA.GetProblemBefDate(((DateTime)dateDelProblemBef.Value));

                    foreach (DataRow dr in dsProblem.Tables[0].Rows)
                    {
                        PurgeProblem(dr["sys_problem_id"].ToString());
                    }
                }
                else if (radioProblemAllClosed.Checked)
                {
                    DataSet dsProblem = SysUtlDA.GetClosedProblem();

                    foreach (DataRow dr in dsProblem.Tables[0].Rows)
                    {
                        PurgeProblem(dr["sys_problem_id"].ToString());
                    }
                }
                else if (radioProblemSpeific.Checked)
                {
                    PurgeProblem(textProblemSpecific.Text);
                }
            }
            // An else-if, matching PurgeData, so Change is purged only when Problem is not
            // checked.
            else if (radioChg.Checked)
            {
                if (radioChgBef.Checked)
                {
                    DataSet dsChg = SysUtlDA.GetChgBefDate(((DateTime)dateDelChgBef.Value));

                    foreach (DataRow dr in dsChg.Tables[0].Rows)
                    {
                        PurgeChg(dr["sys_change_id"].ToString());
                    }
                }
                else if (radioChgAllClosed.Checked)
                {
                    DataSet dsChg = SysUtlDA.GetClosedChg();

                    foreach (DataRow dr in dsChg.Tables[0].Rows)
                    {
                        PurgeChg(dr["sys_change_id"].ToString());
                    }
                }
                else if (radioChgSpeific.Checked)
                {
                    PurgeChg(textChgSpecific.Text);
                }
            }
        }

        // Runs after the linked purge because the PurgeData return skipped these categories.
        PurgeOtherItems();

        lbMsg.Text = "Purging completed.";
    }
    #endregion

    #region purgeLinked
    /// <summary>
    /// Purges only the unlinked subset through the WithoutLink queries, so linked records stay.
    /// There is no specific-reference branch because the dialog for a single record hides this
    /// button.
    /// </summary>
    protected void imgPurgUnLink_Click(object sender, ImageClickEventArgs e)
    {
        if (radioReq.Checked)
        {
            if (radioReqBef.Checked)
            {
                DataSet dsReq = SysUtlDA.GetReqBefDateWithoutLink(((DateTime)dateDelReqBef.Value));

                foreach (DataRow dr in dsReq.Tables[0].Rows)
                {
                    PurgeReq(dr["sys_request_id"].ToString());
                }
            }
            else if (radioReqAllClosed.Checked)
            {
                DataSet dsReq = SysUtlDA.GetClosedReqWithoutLink();

                foreach (DataRow dr in dsReq.Tables[0].Rows)
                {
                    PurgeReq(dr["sys_request_id"].ToString());
                }
            }
        }

        // Same setting gate and Problem-over-Change precedence as PurgeData.
        if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
        {
            if (radioProblem.Checked)
            {
                if (radioProblemBef.Checked)
                {
                    DataSet dsProblem = SysUtlDA.GetProblemBefDateWithoutLink(((DateTime)dateDelProblemBef.Value));

                    foreach (DataRow dr in dsProblem.Tables[0].Rows)
                    {
                        PurgeProblem(dr["sys_problem_id"].ToString());
                    }
                }
                else if (radioProblemAllClosed.Checked)
                {
                    DataSet dsProblem = SysUtlDA.GetClosedProblemWithoutLink();

                    foreach (DataRow dr in dsProblem.Tables[0].Rows)
                    {
                        PurgeProblem(dr["sys_problem_id"].ToString());
                    }
                }
            }
            else if (radioChg.Checked)
            {
                if (radioChgBef.Checked)
                {
                    DataSet dsChg = SysUtlDA.GetChgBefDateWithoutLink(((DateTime)dateDelChgBef.Value));

                    foreach (DataRow dr in dsChg.Tables[0].Rows)
                    {
                        PurgeChg(dr["sys_change_id"].ToString());
                    }
                }
                else if (radioChgAllClosed.Checked)
                {
                    DataSet dsChg = SysUtlDA.GetClosedChgWithoutLink();

                    foreach (DataRow dr in dsChg.Tables[0].Rows)
                    {
                        PurgeChg(dr["sys_change_id"].ToString());
                    }
                }
            }
        }
        // Runs the categories that PurgeData skipped, then reports completion unconditionally.
        PurgeOtherItems();
        lbMsg.Text = "Purging completed.";
    }
    #endregion
}
