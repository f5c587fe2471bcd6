/*
 * Lets an administrator bulk-delete requests, problems and changes, plus actions, solutions and
 * end users. Problems and changes are included only when the apprpclevel setting is "true". The
 * save button validates the chosen options, then PurgeData runs each selected category. For
 * requests, problems and changes it compares the full match set with the set that has no links; if
 * they differ, it stops and opens a confirmation dialog. That dialog's two buttons re-run the
 * selection, over every match or only the unlinked ones, and then purge the remaining categories.
 * Each record's dependent rows are removed before the record itself.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;

public partial class Admin_UtlPurge : System.Web.UI.Page
{
    /// <summary>
    /// Rejects non-admin sessions before any control is touched. InitCtrl runs only on the first
    /// request, so postbacks keep the user's selections and the dialog state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
            InitCtrl();
    }

    private void InitCtrl()
    {
        // When apprpclevel is not "true" the problem and change options are hidden. CheckData,
        // PurgeData and both dialog handlers skip those categories under the same condition.
        if (SysDA.GetSettingValue("apprpclevel", this.Application) != "true")
        {
            phProChg.Visible = false;
        }

        // Captions are built from terms held in application state, so each site sees its own word;
        // with apprequestterm "Ticket" this reads "Purge Ticket".
        radioReq.Text = "Purge " + this.Application["apprequestterm"];
        lbDelCloseReqBef.Text = "Delete Closed " + this.Application["apprequestterm"] + " before";
        lbReqSpecific.Text = "Purge Specific " + this.Application["apprequestterm"];

        radioAction.Text = "Purge " + this.Application["appactionterm"];
        lbActionBef.Text = "Delete Completed " + Application["appactionterm"] + " before";

        radioSolution.Text = "Purge Dormant " + this.Application["appsolutionterm"];
        radioEUser.Text = "Purge Dormant " + this.Application["appenduserterm"];

        // The confirmation dialog starts hidden, and only ShowMsg opens it.
        dialogMsg.WindowState = DialogWindowState.Hidden;

        lbMsg.Text = "";
        LayUtil.SetFont(this.form1, this.Application);
    }

    /// <summary>
    /// Returns false with the reason in lbMsg when a selected option lacks its input. The date
    /// checks matter because PurgeData casts each date control's Value straight to DateTime, which
    /// would throw on null. The all-closed options need no input and pass.
    /// </summary>
    private bool CheckData()
    {
        if (radioReq.Checked)
        {
            if (radioReqBef.Checked)
            {
                if (dateDelReqBef.Value == null)
                {
                    lbMsg.Text = "Please select date for Purge " + Application["apprequestterm"] + ".";
                    return false;
                }
            }
            else if (radioReqSpeific.Checked)
            {
                // A specific reference only has to be numeric here; whether it exists is checked
                // later in PurgeData.
                if (!LayUtil.IsNumeric(textReqSpecific.Text))
                {
                    lbMsg.Text = "Please specify a valid " + Application["apprequestterm"] + " reference number.";
                    return false;
                }
            }
        }

        // Problem and change are mutually exclusive here through the else-if, the same shape
        // PurgeData and the dialog handlers use.
        if (SysDA.GetSettingValue("apprpclevel", this.Application) == "true")
        {
            if (radioProblem.Checked)
            {
                if (radioProblemBef.Checked)
                {
                    if (dateDelProblemBef.Value == null)
                    {
                        lbMsg.Text = "Please select date for Purge Problem.";
                        return false;
                    }
                }
                else if (radioProblemSpeific.Checked)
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
                    if (dateDelChgBef.Value == null)
                    {
                        lbMsg.Text = "Please select date for Purge Change.";
                        return false;
                    }
                }
                else if (radioChgSpeific.Checked)
                {
                    if (!LayUtil.IsNumeric(textChgSpecific.Text))
                    {
                        lbMsg.Text = "Please specify a valid Change reference number.";
                        return false;
                    }
                }
            }
        }

        // Only the dated action option needs input; otherwise PurgeData calls DelAction with no
        // date. Solutions and end users take no input and are not checked.
        if (radioAction.Checked)
        {
            if (radioActionBef.Checked)
            {
                if (dateActionBef.Value == null)
                {
                    lbMsg.Text = "Please select date for Purge " + Application["appactionterm"];
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Deletes one request and its dependent rows. Links and costs go first, then audit, actions,
    /// callbacks, comments, suspensions, surveys and attachments. DelReq runs last, so the request
    /// row is removed after the rows that refer to it. Only DelReq's result is returned; the
    /// earlier calls' results are not checked.
    /// </summary>
    private bool PurgeReq(string strReqId)
    {
        RequestDA.RemvReqLinks(strReqId); // remove links to problem or change
        RequestDA.RemvReqCost(strReqId); // remove request cost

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
    /// Same pattern for a problem. Links, affected assets, affected IT services and costs are
    /// removed, then the dependent rows, and DelProblem runs last and supplies the result.
    /// </summary>
    private bool PurgeProblem(string strProblemId)
    {
        ProblemDA.RemvProblemLinks(strProblemId);  // remove links to request or change
        ProblemDA.RemvAssetsAffected(strProblemId); // remove assets affected
        ProblemDA.RemvITServiceAffected(strProblemId); // remove it service affected
        ProblemDA.RemvProblemCost(strProblemId); // remove problem cost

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
    /// Same pattern for a change, which also has its approval items removed. DelChg runs last and
    /// supplies the result.
    /// </summary>
    private bool PurgeChg(string strChgId)
    {
        ChangeDA.RemvChgLinks(strChgId);  // remove links to request or problem
        ChangeDA.RemvAssetsAffected(strChgId); // remove assets affected
        ChangeDA.RemvITServiceAffected(strChgId); // remove it service affected
        ChangeDA.RemvChgCost(strChgId); // remove change cost
        ChangeDA.RemvChgApproval (strChgId); //Remove chg approval items tied to change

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
    /// Runs each selected category in turn and sets bPorge when any of them ran. For a dated or
    /// all-closed selection it loads both the full set and the subset without links. For example,
    /// 10 requests before the date with 7 unlinked gives the message "3 of 10 ... are linked". It
    /// then returns before purging that category or any later one.
    /// </summary>
    private void PurgeData()
    {
        bool bPorge = false;

        if (radioReq.Checked)
        {
            if (radioReqBef.Checked)
            {
                // The date's Value is non-null here because CheckData rejected a missing date.
                DataSet dsReq = SysUtlDA.GetReqBefDate((DateTime)(dateDelReqBef.Value));
                DataSet dsReqWithoutLink = SysUtlDA.GetReqBefDateWithoutLink((DateTime)(dateDelReqBef.Value));
                // Equal counts mean no match needs confirming, so every match is purged without
                // asking.
                if (dsReq.Tables[0].Rows.Count != dsReqWithoutLink.Tables[0].Rows.Count)
                {
                    // For a set, both dialog buttons are offered: Purge All re-queries the full
                    // set, and the unlink button re-queries only the unlinked set.
                    imgPurgeAll.ToolTip = "Purge All";
                    imgPurgUnLink.Visible = true;
                    ShowMsg((dsReq.Tables[0].Rows.Count - dsReqWithoutLink.Tables[0].Rows.Count) + " of " + dsReq.Tables[0].Rows.Count + " " + Application["apprequestterm"] + "s are linked to Problem or Changes. Do you still wish to purge these " + Application["apprequestterm"] + "s?");
                    return;
                }

                foreach (DataRow dr in dsReq.Tables[0].Rows)
                {
                    PurgeReq(dr["sys_request_id"].ToString());
                }
            }
            else if (radioReqAllClosed.Checked)
            {
                DataSet dsReq = SysUtlDA.GetClosedReq();
                DataSet dsReqWithoutLink = SysUtlDA.GetClosedReqWithoutLink();
                if (dsReq.Tables[0].Rows.Count != dsReqWithoutLink.Tables[0].Rows.Count)
                {
                    imgPurgeAll.ToolTip = "Purge All";
                    imgPurgUnLink.Visible = true;
                    ShowMsg((dsReq.Tables[0].Rows.Count - dsReqWithoutLink.Tables[0].Rows.Count) + " of " + dsReq.Tables[0].Rows.Count + " " + Application["apprequestterm"] + "s are linked to Problem or Changes. Do you still wish to purge these " + Application["apprequestterm"] + "s?");
                    return;
                }

                foreach (DataRow dr in dsReq.Tables[0].Rows)
                {
                    PurgeReq(dr["sys_request_id"].ToString());
                }
            }
            else if (radioReqSpeific.Checked)
            {
                // For a single reference the row must exist. Otherwise lbMsg holds the not-found
                // text, which also stops the later completion message, since lbMsg no longer reads
                // "Purging".
                DataSet dsReq = RequestDA.GetReqById(textReqSpecific.Text);

                if (dsReq == null || dsReq.Tables.Count <= 0 || dsReq.Tables[0].Rows.Count <= 0)
                {
                    lbMsg.Text = "The " + Application["apprequestterm"]  + " reference number does not exist in the database.";
                }
                else
                {
                    // Any row in the links set means this request is tied to a problem or a
                    // change.
                    DataSet dsLinks = RequestDA.GetReqLinks(textReqSpecific.Text);
                    if (dsLinks.Tables[0].Rows.Count > 0)
                    {
                        // A single record has no unlinked subset to fall back on, so only the
                        // Purge button is shown.
                        imgPurgeAll.ToolTip = "Purge";
                        imgPurgUnLink.Visible = false;
                        ShowMsg("This " + Application["apprequestterm"] + " is linked to Problems or Changes. Do you still wish to purge this " + Application["apprequestterm"] + "?");
                        return;
                    }

                    // Purges by the id read back from the row rather than by the typed text.
                    PurgeReq(dsReq.Tables[0].Rows[0]["sys_request_id"].ToString());
                }
            }

            // Set even when the branch ended on a not-found message, so the "select items" prompt
            // does not replace that message.
            bPorge = true;
        }

        // Problem and change purges are reached only under the same apprpclevel condition that
        // InitCtrl uses to show their options.
        if (SysDA.GetSettingValue("apprpclevel", this.Application) == "true")
        {
            if (radioProblem.Checked)
            {
                if (radioProblemBef.Checked)
                {
                    DataSet dsProblem = SysUtlDA.GetProblemBefDate((DateTime)(dateDelProblemBef.Value));
                    DataSet dsProblemWithoutLink = SysUtlDA.GetProblemBefDateWithoutLink((DateTime)(dateDelProblemBef.Value));

                    if (dsProblem.Tables[0].Rows.Count != dsProblemWithoutLink.Tables[0].Rows.Count)
                    {
                        imgPurgeAll.ToolTip = "Purge All";
                        imgPurgUnLink.Visible = true;
                        ShowMsg((dsProblem.Tables[0].Rows.Count - dsProblemWithoutLink.Tables[0].Rows.Count) + " of " + dsProblem.Tables[0].Rows.Count + " Problems are linked to " + Application["apprequestterm"] + "s or Changes. Do you still wish to purge these Problems?");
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
                    DataSet dsProblemWithoutLink = SysUtlDA.GetClosedProblemWithoutLink();

                    if (dsProblem.Tables[0].Rows.Count != dsProblemWithoutLink.Tables[0].Rows.Count)
                    {
                        imgPurgeAll.ToolTip = "Purge All";
                        imgPurgUnLink.Visible = true;
                        ShowMsg((dsProblem.Tables[0].Rows.Count - dsProblemWithoutLink.Tables[0].Rows.Count) + " of " + dsProblem.Tables[0].Rows.Count + " Problems are linked to " + Application["apprequestterm"] + "s or Changes. Do you still wish to purge these Problems?");
                        return;
                    }

                    foreach (DataRow dr in dsProblem.Tables[0].Rows)
                    {
                        PurgeProblem(dr["sys_problem_id"].ToString());
                    }
                }
                else if (radioProblemSpeific.Checked)
                {
                    DataSet dsProblem = ProblemDA.GetProblemById(textProblemSpecific.Text);

                    if (dsProblem == null || dsProblem.Tables.Count <= 0 || dsProblem.Tables[0].Rows.Count <= 0 )
                    {
                        lbMsg.Text = "The Problem reference number does not exist in the database.";
                    }
                    else
                    {
                        // Any row in the links set means this problem is tied to a request or a
                        // change.
                        DataSet dsLinks = ProblemDA.GetProblemLinks(textProblemSpecific.Text);
                        if (dsLinks.Tables[0].Rows.Count > 0)
                        {
                            imgPurgeAll.ToolTip = "Purge";
                            imgPurgUnLink.Visible = false;
                            ShowMsg("This Problem is linked to " + Application["apprequestterm"] + "s or Changes. Do you still wish to purge this Problem?");
                            return;
                        }

                        // Here the typed reference itself is passed as the problem id.
                        PurgeProblem(textProblemSpecific.Text);
                    }
                }

                bPorge = true;
            }
            else if (radioChg.Checked)
            {
                if (radioChgBef.Checked)
                {
                    DataSet dsChg = SysUtlDA.GetChgBefDate((DateTime)(dateDelChgBef.Value));
                    DataSet dsChgWithoutLink = SysUtlDA.GetChgBefDateWithoutLink((DateTime)(dateDelChgBef.Value));

                    if (dsChg.Tables[0].Rows.Count != dsChgWithoutLink.Tables[0].Rows.Count)
                    {
                        imgPurgeAll.ToolTip = "Purge All";
                        imgPurgUnLink.Visible = true;
                        ShowMsg((dsChg.Tables[0].Rows.Count - dsChgWithoutLink.Tables[0].Rows.Count) + " of " + dsChg.Tables[0].Rows.Count + " Changes are linked to " + Application["apprequestterm"] + "s or Problems. Do you still wish to purge these Changes?");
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
                    DataSet dsChgWithoutLink = SysUtlDA.GetClosedChgWithoutLink();

                    if (dsChg.Tables[0].Rows.Count != dsChgWithoutLink.Tables[0].Rows.Count)
                    {
                        imgPurgeAll.ToolTip = "Purge All";
                        imgPurgUnLink.Visible = true;
                        ShowMsg((dsChg.Tables[0].Rows.Count - dsChgWithoutLink.Tables[0].Rows.Count) + " of " + dsChg.Tables[0].Rows.Count + " Changes are linked to " + Application["apprequestterm"] + "s or Problems. Do you still wish to purge these Changes?");
                        return;
                    }

                    foreach (DataRow dr in dsChg.Tables[0].Rows)
                    {
                        PurgeChg(dr["sys_change_id"].ToString());
                    }
                }
                else if (radioChgSpeific.Checked)
                {
                    DataSet dsChg = ChangeDA.GetChangeById(textChgSpecific.Text);
                    if (dsChg == null || dsChg.Tables.Count <= 0 || dsChg.Tables[0].Rows.Count <= 0)
                    {
                        lbMsg.Text = "The Change reference number does not exist in the database.";
                    }
                    else
                    {
                        // Any row in the links set means this change is tied to a request or a
                        // problem.
                        DataSet dsLinks = ChangeDA.GetChgLinks(textChgSpecific.Text);
                        if (dsLinks.Tables[0].Rows.Count > 0)
                        {
                            imgPurgeAll.ToolTip = "Purge";
                            imgPurgUnLink.Visible = false;
                            ShowMsg("This Change is linked to " + Application["apprequestterm"] + "s or Problems. Do you still wish to purge this Change?");
                            return;
                        }
                        // As with problems, the typed reference is passed as the change id.
                        PurgeChg(textChgSpecific.Text);
                    }
                }

                bPorge = true;
            }
        }

        // Actions, solutions and end users get no link check, so they are deleted without a
        // dialog.
        if (radioAction.Checked)
        {
            if (radioActionBef.Checked)
            {
                // The cast relies on CheckData having required this date when the dated option is
                // chosen.
                SysUtlDA.DelActionBef((DateTime)(dateActionBef.Value));
            }
            else
            {
                SysUtlDA.DelAction();
            }
            bPorge = true;
        }

        if (radioSolution.Checked)
        {
            SysUtlDA.DelSolution();
            bPorge = true;
        }

        if (radioEUser.Checked)
        {
            // End users are removed through two separate calls, DelEUser and DelEuser1, both run
            // whenever this option is checked.
            SysUtlDA.DelEUser();
            SysUtlDA.DelEuser1();
            bPorge = true;
        }

        // Completion is reported only when lbMsg still holds the "Purging" marker set by
        // imgSave_Click. Any not-found text written above is left in place.
        if (bPorge)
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
    /// lbMsg is set to "Purging" first. CheckData replaces it with an error on failure, and
    /// PurgeData treats the unchanged text as the sign that no branch reported a problem.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        lbMsg.Text = "Purging";
        if (!CheckData())
            return;

        PurgeData();
    }

    // The link dialog stopped PurgeData before these categories, so the confirmation handlers
    // purge them.
    private void PurgeOtherItems()
    {
        // Mirrors the last three blocks of PurgeData but without the bPorge flag, since both
        // callers report completion themselves.
        if (radioAction.Checked)
        {
            if (radioActionBef.Checked)
                SysUtlDA.DelActionBef((DateTime)(dateActionBef.Value));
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

    /// <summary>
    /// Puts the question in the dialog's label and opens it centred, not following page scroll.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbWMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
    /// <summary>
    /// Confirms purging every match, linked or not. The sets are queried again rather than reused
    /// from PurgeData, so they reflect the data at click time.
    /// </summary>
    protected void imgPurgeAll_Click(object sender, ImageClickEventArgs e)
    {
        if (radioReq.Checked)
        {
            if (radioReqBef.Checked)
            {
                DataSet dsReq = SysUtlDA.GetReqBefDate((DateTime)(dateDelReqBef.Value));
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
                // The typed reference is purged directly; PurgeData only showed the dialog after
                // finding that reference in the database.
                PurgeReq(textReqSpecific.Text);
            }
        }

        if (SysDA.GetSettingValue("apprpclevel", this.Application) == "true")
        {
            if (radioProblem.Checked)
            {
                if (radioProblemBef.Checked)
                {
                    DataSet dsProblem = SysUtlDA.GetProblemBefDate((DateTime)(dateDelProblemBef.Value));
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
                    DataSet dsChg = SysUtlDA.GetChgBefDate((DateTime)(dateDelChgBef.Value));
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
        // Runs the action, solution and end-user deletions that the earlier postback never
        // reached. Completion is then reported whatever the individual deletes returned.
        PurgeOtherItems();
        lbMsg.Text = "Purging completed.";
    }
    /// <summary>
    /// Purges only the records returned by the WithoutLink queries, leaving linked ones in place.
    /// There is no specific-reference branch because PurgeData hides this button when a single
    /// record is asked about.
    /// </summary>
    protected void imgPurgUnLink_Click(object sender, ImageClickEventArgs e)
    {
        if (radioReq.Checked)
        {
            if (radioReqBef.Checked)
            {
                DataSet dsReqWithoutLink = SysUtlDA.GetReqBefDateWithoutLink((DateTime)(dateDelReqBef.Value));
                foreach (DataRow dr in dsReqWithoutLink.Tables[0].Rows)
                {
                    PurgeReq(dr["sys_request_id"].ToString());
                }
            }
            else if (radioReqAllClosed.Checked)
            {
                DataSet dsReqWithoutLink = SysUtlDA.GetClosedReqWithoutLink();
                foreach (DataRow dr in dsReqWithoutLink.Tables[0].Rows)
                {
                    PurgeReq(dr["sys_request_id"].ToString());
                }
            }
        }

        if (SysDA.GetSettingValue("apprpclevel", this.Application) == "true")
        {
            if (radioProblem.Checked)
            {
                if (radioProblemBef.Checked)
                {
                    DataSet dsProblemWithoutLink = SysUtlDA.GetProblemBefDateWithoutLink((DateTime)(dateDelProblemBef.Value));

                    foreach (DataRow dr in dsProblemWithoutLink.Tables[0].Rows)
                    {
                        PurgeProblem(dr["sys_problem_id"].ToString());
                    }
                }
                else if (radioProblemAllClosed.Checked)
                {
                    DataSet dsProblemWithoutLink = SysUtlDA.GetClosedProblemWithoutLink();

                    foreach (DataRow dr in dsProblemWithoutLink.Tables[0].Rows)
                    {
                        PurgeProblem(dr["sys_problem_id"].ToString());
                    }
                }
            }
            else if (radioChg.Checked)
            {
                if (radioChgBef.Checked)
                {
                    DataSet dsChgWithoutLink = SysUtlDA.GetChgBefDateWithoutLink((DateTime)(dateDelChgBef.Value));
                    foreach (DataRow dr in dsChgWithoutLink.Tables[0].Rows)
                    {
                        PurgeChg(dr["sys_change_id"].ToString());
                    }
                }
                else if (radioChgAllClosed.Checked)
                {
                    DataSet dsChgWithoutLink = SysUtlDA.GetClosedChgWithoutLink();
                    foreach (DataRow dr in dsChgWithoutLink.Tables[0].Rows)
                    {
                        PurgeChg(dr["sys_change_id"].ToString());
                    }
                }
            }
        }
        PurgeOtherItems();
        lbMsg.Text = "Purging completed.";
    }
}
