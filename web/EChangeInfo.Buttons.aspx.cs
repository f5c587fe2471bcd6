/*
 * Handles the toolbar buttons of the end-user change form, fills its dropdowns, and builds default
 * field values for a new change. Most buttons first save through SaveChangeData, store the next
 * page in ViewState["PostConfirmURL"], and redirect there unless PromptPopup has opened a template
 * dialog. In that case btnApplyTaskTemplate_Click later reads the same ViewState key to finish the
 * redirect. Each SetDD method adds a leading blank or "(None)" item, then the lookup rows, then
 * selects the given value or the first item. LoadMailVal, LoadReqVal and LoadProblemVal fill the
 * htMailVal, htReqVal and htProblemVal hashtables from an id held in ViewState, and return false
 * when that id is not numeric.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.GridControls;


public partial class EChangeInfo : Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Runs after a save (ChangeTemplateBR.PromptPopup): true when a template dialog has been opened,
    /// and the caller must then not redirect.
    /// </summary>
    private bool PromptPopup()
    {
        // Both the stored change type and the type the user has just picked are mapped through
        // htChgType, so the values from both must be keys in it.
        return ChangeTemplateBR.PromptPopup(ViewState, Application, GetValue("sys_change_requesttype"), GetUserInputText("sys_change_requesttype"),
            htChgType[GetValue("sys_change_type")].ToString(), htChgType[GetUserInputDD("sys_change_type")].ToString(), ApplyApprovalTemplate,
            lbApprvMsg, dialogApplyApproval, lbTaskTemplateMsg, hlNoTaskTemplate, dialogTaskTemplate);
    }

    /// <summary>
    /// Second half of a save that opened the task template dialog: it runs on a later postback and
    /// relies on PostConfirmURL having been stored by the button that saved.
    /// </summary>
    protected void btnApplyTaskTemplate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // The template is applied to the saved change id with the request type as it is now on the
        // form; failures are reported through ShowMsg and leave the user on this page.
        if (ChangeTemplateBR.ApplyTaskTemplate(ViewState["sys_change_id"].ToString(), GetUserInputText("sys_change_requesttype"), Application, ShowMsg))
        {
            Response.Redirect(ViewState["PostConfirmURL"].ToString());
        }
    }

    /// <summary>
    /// Saves and returns to the change list.
    /// </summary>
    protected void sys_button1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveChangeData())
        {
            // Unlike the status and history buttons, this session flag is set before PromptPopup,
            // so it stays set even when a dialog keeps the user on the page.
            Session["EUserAddChg"] = "EUserAddChange";
            ViewState["PostConfirmURL"] = GetListURL(false);
            if (PromptPopup() == false)
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    protected void sys_button2_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveChangeData())
        {
            ViewState["PostConfirmURL"] = "EChangeChgStatus.aspx?sys_change_id=" + this.ViewState["sys_change_id"];
            if (PromptPopup() == false)
            {
                // Set only when no dialog opened, so after a template dialog the status page is
                // reached without this flag.
                Session["EUserChgStatus"] = "EndUserChgStatus";
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    protected void sys_button3_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveChangeData())
        {
            ViewState["PostConfirmURL"] = "EUserTask.aspx?sys_change_id=" + this.ViewState["sys_change_id"];
            if (PromptPopup() == false)
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    /// <summary>
    /// Leaves for the list without calling SaveChangeData, so unsaved edits are dropped.
    /// </summary>
    protected void sys_button4_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        Response.Redirect(GetListURL(true));
    }

    protected void sys_button5_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveChangeData())
        {
            ViewState["PostConfirmURL"] = "ChangeHistory.aspx?sys_change_id=" + this.ViewState["sys_change_id"];
            if (PromptPopup() == false)
            {
                Session["EUserChgHistory"] = "EndUserChgHistory";
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    protected void sys_button6_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveChangeData())
        {
            ViewState["PostConfirmURL"] = "ChangeAttach.aspx?sys_change_id=" + this.ViewState["sys_change_id"];
            if (PromptPopup() == false)
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    protected void sys_button7_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveChangeData())
        {
            // The end user's comment list (the analysts' ChangeComment.aspx refuses end users).
            ViewState["PostConfirmURL"] = "EChgComment.aspx?sys_change_id=" + this.ViewState["sys_change_id"];
            if (PromptPopup() == false)
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }
    protected void sys_button12_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveChangeData())
        {
            ViewState["PostConfirmURL"] = "ChangeCallback.aspx?sys_change_id=" + this.ViewState["sys_change_id"];
            if (PromptPopup() == false)
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }
    protected void sys_button13_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveChangeData())
        {
            ViewState["PostConfirmURL"] = "ChangeCost.aspx?sys_change_id=" + this.ViewState["sys_change_id"];
            if (PromptPopup() == false)
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }
    protected void sys_button14_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveChangeData())
        {
            ViewState["PostConfirmURL"] = "ChangeLink.aspx?sys_change_id=" + this.ViewState["sys_change_id"];
            if (PromptPopup() == false)
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    /// <summary>
    /// Fills a list dropdown from LibComboDA sub-items, using each listitem as both text and value
    /// after a leading empty item.
    /// </summary>
    private void SetDropDown(Infragistics.Web.UI.ListControls.WebDropDown dd, string strList, bool bEmpty)
    {
        DataSet ds = LibComboDA.GetSubItemList(strList);

        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("", "");
        dd.Items.Add(item);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["listitem"].ToString(), dr["listitem"].ToString());
                dd.Items.Add(item);

                // An empty sys_change_id is treated as a new change. Each row with a non-empty
                // isdefault overwrites the selection, so if rows 2 and 5 are both marked, row 5
                // ends up selected.
                if (this.ViewState["sys_change_id"].ToString() == "" && dr["isdefault"].ToString() != "")
                {
                    dd.SelectedValue = dr["listitem"].ToString();
                }
            }

            if (this.ViewState["sys_change_id"].ToString() != "")
            {
                dd.SelectedValue = strList;
            }
        }
    }

    /// <summary>
    /// Priority ids serve as both text and value, and an empty strVal selects the leading blank
    /// item.
    /// </summary>
    private void SetDDPriority(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal)
    {
        // GetUserVal returns an empty string for every field, so this comparison with "0" does not
        // match and the per-user site list is loaded.
        string sys_priority_access = GetUserVal("sys_priorityaccesssite");
        DataSet ds;
        if (sys_priority_access == "0")
        {
            ds = LibPriorityDA.GetPriorityInfo("");
        }
        else
        {
            // Session["User"] must be set here, since ToString is called on it directly.
            ds = LibPriorityDA.GetUserSitePri(Session["User"].ToString());
        }

        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("", "");
        dd.Items.Add(item);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_priority_id"].ToString(), dr["sys_priority_id"].ToString());
                dd.Items.Add(item);
            }
        }

        if (strVal == "")
        {
            dd.SelectedItemIndex = 0;
        }
        else
        {
            dd.SelectedValue = strVal;
        }
    }

    /// <summary>
    /// Impact names are shown while impact ids are stored as values; the "(None)" item carries an
    /// empty value, so leaving it selected yields an empty impact.
    /// </summary>
    private void SetDDImpact(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal)
    {
        DataSet ds;

        ds = LibImpactDA.GetItemInfo("");

        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        dd.Items.Add(item);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_impact"].ToString(), dr["sys_impact_id"].ToString());
                dd.Items.Add(item);
            }
        }

        if (strVal == "")
        {
            dd.SelectedItemIndex = 0;
        }
        else
        {
            dd.SelectedValue = strVal;
        }
    }

    /// <summary>
    /// Same pattern as SetDDImpact: urgency names as text, urgency ids as values, "(None)" with an
    /// empty value first.
    /// </summary>
    private void SetDDUrgency(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal)
    {
        DataSet ds;

        ds = LibUrgencyDA.GetItemInfo("");

        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        dd.Items.Add(item);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_urgency"].ToString(), dr["sys_urgency_id"].ToString());
                dd.Items.Add(item);
            }
        }

        if (strVal == "")
        {
            dd.SelectedItemIndex = 0;
        }
        else
        {
            dd.SelectedValue = strVal;
        }
    }

    /// <summary>
    /// Same pattern for IT services: names as text, ids as values, and an empty strVal selects
    /// "(None)".
    /// </summary>
    private void SetDDITService(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal)
    {
        DataSet ds;

        ds = LibITServiceDA.GetItemInfo("");

        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        dd.Items.Add(item);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_itservice"].ToString(), dr["sys_itservice_id"].ToString());
                dd.Items.Add(item);
            }
        }

        if (strVal == "")
        {
            dd.SelectedItemIndex = 0;
        }
        else
        {
            dd.SelectedValue = strVal;
        }
    }

    /// <summary>
    /// Same pattern for change types: names as text, ids as values, "(None)" with an empty value
    /// first.
    /// </summary>
    private void SetDDChangeType(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal)
    {
        DataSet ds;

        ds = LibChgTypeDA.GetList("");

        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        dd.Items.Add(item);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_changetype"].ToString(), dr["sys_changetype_id"].ToString());
                dd.Items.Add(item);
            }
        }

        if (strVal == "")
        {
            dd.SelectedItemIndex = 0;
        }
        else
        {
            dd.SelectedValue = strVal;
        }
    }

    /// <summary>
    /// Offers three fixed statuses in the order Pending, Rejected, Approved, so an empty strVal
    /// selects Pending at index 0.
    /// </summary>
    private void SetDDApprovalStatus(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal)
    {
        DataSet ds;

        ds = LibChgTypeDA.GetList("");

        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("Pending", "Pending");
        dd.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Rejected", "Rejected");
        dd.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Approved", "Approved");
        dd.Items.Add(item);

        if (strVal == "")
        {
            dd.SelectedItemIndex = 0;
        }
        else
        {
            dd.SelectedValue = strVal;
        }
    }

    /// <summary>
    /// Returns an empty string whatever field is asked for.
    /// </summary>
    public string GetUserVal(string strField)
    {
        return "";
    }

    /// <summary>
    /// Builds initial change values from a stored mail; htMailVal is reset first, so a non-numeric
    /// id leaves it empty.
    /// </summary>
    private bool LoadMailVal()
    {
        htMailVal = new Hashtable();

        // ViewState must hold sys_mail_id; a missing key would fail on ToString before the numeric
        // check.
        string mailId = this.ViewState["sys_mail_id"].ToString();
        if (LayUtil.IsNumeric(mailId) == false)
        {
            return false;
        }

        DataSet dsMail = MailDA.LoadMailInById(mailId);
        // If no mail row is found the table stays empty but the method still returns true.
        if (dsMail != null && dsMail.Tables.Count > 0 && dsMail.Tables[0].Rows.Count > 0)
        {
            DataRow dr = dsMail.Tables[0].Rows[0];

            string strSubj = LayUtil.RmvSubjectPrefix(dr["sys_mail_subject"].ToString());
            string strDesc = dr["sys_mail_body"].ToString();
            htMailVal.Add("sys_mail_html", dr["sys_mail_html"].ToString());

            // The summary is cut after prefix removal, so a 300-character subject keeps its first
            // 255 characters.
            if (strSubj.Length > 255)
            {
                strSubj = strSubj.Substring(0, 255);
            }
            htMailVal.Add("sys_change_summary", strSubj);
            htMailVal.Add("sys_change_description", strDesc);

            string sys_siteid = dr["sys_siteid"].ToString();

            // sys_requestedby is added only when the sender address matches a user, and
            // sys_eusername only when it matches an end user; either, both or neither may be
            // present.
            DataSet dsUserByEmail = UserDA.GetUserInfoByEmail(dr["sys_mail_fromemail"].ToString());
            if (dsUserByEmail != null && dsUserByEmail.Tables.Count > 0 && dsUserByEmail.Tables[0].Rows.Count > 0)
            {
                string sys_requestedby = dsUserByEmail.Tables[0].Rows[0]["sys_username"].ToString();
                htMailVal.Add("sys_requestedby", sys_requestedby);
            }

            DataSet dsEUserByEmail = UserDA.GetEUserInfoByEmail(dr["sys_mail_fromemail"].ToString());
            if (dsEUserByEmail != null && dsEUserByEmail.Tables.Count > 0 && dsEUserByEmail.Tables[0].Rows.Count > 0)
            {
                string sys_eusername = dsEUserByEmail.Tables[0].Rows[0]["sys_eusername"].ToString();
                htMailVal.Add("sys_eusername", sys_eusername);
            }

            // Hashtable.Add throws on a duplicate key, which cannot happen here because the table
            // was just recreated and each key is added once.
            htMailVal.Add("sys_siteid", sys_siteid);

            string strMailDate = dr["sys_mail_date"].ToString();
            if (strMailDate != "")
            {
                htMailVal.Add("sys_changedate", strMailDate);
            }
            else
            {
                // With no mail date the current server time is used, formatted with the thread's
                // culture.
                htMailVal.Add("sys_changedate", DateTime.Now.ToString());
            }
        }

        return true;
    }

    /// <summary>
    /// Copies summary and description from a request; uses indexer assignment, so keys are set or
    /// overwritten rather than added.
    /// </summary>
    private bool LoadReqVal()
    {
        htReqVal = new Hashtable();

        string newfromreq = this.ViewState["newfromreq"].ToString();
        if (LayUtil.IsNumeric(newfromreq) == false)
        {
            return false;
        }

        // When the request id matches no row, htReqVal stays empty and true is still returned.
        DataSet ds = RequestDA.GetReqFullInfoById(newfromreq);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];

            htReqVal["sys_change_summary"] = dr["sys_problemsummary"].ToString();
            htReqVal["sys_change_description"] = dr["sys_problemdesc"].ToString();
        }

        return true;
    }

    /// <summary>
    /// Copies summary and description from a problem into htProblemVal, which is recreated on every
    /// call.
    /// </summary>
    private bool LoadProblemVal()
    {
        htProblemVal = new Hashtable();

        string newfromproblem = this.ViewState["newfromproblem"].ToString();
        if (LayUtil.IsNumeric(newfromproblem) == false)
        {
            return false;
        }

        // As with requests, a numeric id with no matching problem row still returns true with an
        // empty table.
        DataSet ds = ProblemDA.GetProblemById(newfromproblem);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];

            htProblemVal["sys_change_summary"] = dr["sys_problem_summary"].ToString();
            htProblemVal["sys_change_description"] = dr["sys_problem_description"].ToString();
        }

        return true;
    }
}
