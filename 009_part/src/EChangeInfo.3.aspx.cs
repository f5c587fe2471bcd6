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
    /// Runs after a save. It decides whether the user must confirm something before the redirect.
    /// It returns true when a dialog has been opened, and the caller must then not redirect.
    /// Approval templates are checked first, then the task template.
    /// </summary>
    private bool PromptPopup()
    {
        string strOldReq = GetValue("sys_change_requesttype");
        string strNewReq = GetUserInputText("sys_change_requesttype");
        // Both keys must be present in htChgType. A missing key gives a null here, and ToString
        // throws.
        string strOldChgType = htChgType[GetValue("sys_change_type")].ToString();
        string strNewChgType = htChgType[GetUserInputDD("sys_change_type")].ToString();
        bool bTmpltReq = false;
        if (strOldReq != strNewReq)
        {
            bTmpltReq = true;
        }
        bool bTmpltType = false;
        if (strOldChgType != strNewChgType)
        {
            bTmpltType = true;
        }

        // Template lookups happen only when the request type or the change type was changed in
        // this edit. The values are compared with the stored ones from GetValue.
        if (bTmpltReq == true || bTmpltType == true)
        {
            bool bHaveReqTypeTemplate = true;
            DataSet dsRequestTypeTemplate = LibChgReqTypeDA.GetChgReqTypeApprovalTemplate(strNewReq);
            if (dsRequestTypeTemplate == null || dsRequestTypeTemplate.Tables.Count <= 0 || dsRequestTypeTemplate.Tables[0].Rows.Count <= 0)
            {
                bHaveReqTypeTemplate = false;
            }

            bool bHaveChgTypeTemplate = true;
            DataSet dsChgTypeTemplate = LibChgTypeDA.GetChgTypeApprovalTemplate(strNewChgType);
            if (dsChgTypeTemplate == null || dsChgTypeTemplate.Tables.Count <= 0 || dsChgTypeTemplate.Tables[0].Rows.Count <= 0)
            {
                bHaveChgTypeTemplate = false;
            }

            bool bPopup = true;
            if (bHaveReqTypeTemplate || bHaveChgTypeTemplate)
            {
                bool bHaveExistApproval = false;
                DataSet dsChangeApproval = ChangeDA.GetChangeApproval(this.ViewState["sys_change_id"].ToString());
                if (dsChangeApproval == null || dsChangeApproval.Tables.Count <= 0 || dsChangeApproval.Tables[0].Rows.Count <= 0)
                {
                    bHaveExistApproval = false;
                }
                else
                {
                    bHaveExistApproval = true;
                }

                string strTemplateType = "";
                // Only an empty setting or "changetype" makes the change type take precedence. Any
                // other value makes the request type take precedence.
                string strTemplatePriority = SysDA.GetSettingValue("appcabtemplatepriority", Application);
                if (strTemplatePriority == "" || strTemplatePriority == "changetype")
                {
                    // Within the chosen precedence, only the first type that has a template
                    // counts. If that type did not change, there is no popup, even when the other
                    // type changed and has a template of its own.
                    if (bHaveChgTypeTemplate)
                    {
                        if (bTmpltType == true)
                        {
                            if (bHaveExistApproval)
                            {
                                lbApprvMsg.Text = "The Change Type '" + strNewChgType + "' has a pre-defined approval template. Do you wish to replace the existing Change approval(s) with the pre-defined approval template for this Change Request?";
                            }
                            else
                            {
                                lbApprvMsg.Text = "The Change Type '" + strNewChgType + "' has a pre-defined approval template. Do you wish to apply the approval template to this Change Request?";
                            }
                            strTemplateType = "changetype";
                        }
                        else
                        {
                            bPopup = false;
                        }
                    }
                    else if (bHaveReqTypeTemplate)
                    {
                        if (bTmpltReq == true)
                        {
                            if (bHaveExistApproval)
                            {
                                lbApprvMsg.Text = "The Change Request Type '" + strNewReq + "' has a pre-defined approval template. Do you wish to replace the existing Change approval(s) with the pre-defined approval template for this Change Request?";
                            }
                            else
                            {
                                lbApprvMsg.Text = "The Change Request Type '" + strNewReq + "' has a pre-defined approval template. Do you wish to apply the approval template to this Change Request?";
                            }
                            strTemplateType = "changereqtype";
                        }
                        else
                        {
                            bPopup = false;
                        }
                    }
                    else
                    {
                        bPopup = false;
                    }
                }
                else if (bHaveReqTypeTemplate)
                {
                    if (bTmpltReq == true)
                    {
                        if (bHaveExistApproval)
                        {
                            lbApprvMsg.Text = "The Change Request Type '" + strNewReq + "' has a pre-defined approval template. Do you wish to replace the existing Change approval(s) with the pre-defined approval template for this Change Request?";
                        }
                        else
                        {
                            lbApprvMsg.Text = "The Change Request Type '" + strNewReq + "' has a pre-defined approval template. Do you wish to apply the approval template to this Change Request?";
                        }
                        strTemplateType = "changereqtype";
                    }
                    else
                    {
                        bPopup = false;
                    }
                }
                else if (bHaveChgTypeTemplate)
                {
                    if (bTmpltType == true)
                    {
                        if (bHaveExistApproval)
                        {
                            lbApprvMsg.Text = "The Change Type '" + strNewChgType + "' has a pre-defined approval template. Do you wish to replace the existing Change approval(s) with the pre-defined approval template for this Change Request?";
                        }
                        else
                        {
                            lbApprvMsg.Text = "The Change Type '" + strNewChgType + "' has a pre-defined approval template. Do you wish to apply the approval template to this Change Request?";
                        }
                        strTemplateType = "changetype";
                    }
                    else
                    {
                        bPopup = false;
                    }
                }
                else
                {
                    bPopup = false;
                }

                if (bPopup)
                {
                    // Only the exact text "false" applies the template at once. Any other value,
                    // including an empty one, shows the confirmation dialog.
                    if (SysDA.GetSettingValue("appneedconfirmationforapprovaltemplate", Application) == "false")
                    {
                        // After an automatic apply, the code goes on to the task template check
                        // below instead of returning.
                        ApplyApprovalTemplate(strTemplateType);
                    }
                    else
                    {
                        // TemplateType is kept in ViewState so that the dialog's postback knows
                        // which template to apply.
                        ViewState["TemplateType"] = strTemplateType;
                        dialogApplyApproval.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                        return true;
                    }
                }
            }
        }

        // This compares against ViewState, not GetValue. The task template prompt only depends on
        // the request type having changed and the new type having template tasks.
        if (this.ViewState["sys_change_requesttype"].ToString() != GetUserInputText("sys_change_requesttype"))
        {
            DataSet ds = TaskDA.GetChgReqTypeTasks(GetUserInputText("sys_change_requesttype"));
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The "no" link of the task dialog goes straight to the redirect target that the
                // button handler chose, so the current tasks are kept.
                this.hlNoTaskTemplate.NavigateUrl = ViewState["PostConfirmURL"].ToString();
                this.lbTaskTemplateMsg.Text = "The selected Request Type will replace all current " + Application["appactionterm"] + "s with the predefined " + Application["appactionterm"] + " Template. Please confirm.";
                this.dialogTaskTemplate.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Confirm handler of the task template dialog. It redirects only when the tasks were created.
    /// </summary>
    protected void btnApplyTaskTemplate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string sys_change_id = this.ViewState["sys_change_id"].ToString();

        // A failed clear is only reported. Template tasks are still created and may sit next to
        // the old ones.
        if (ChangeDA.ClearChgTasks(sys_change_id) == false)
        {
            ShowMsg("Failed to delete existing " + Application["appactionterm"] + "s.");
        }

        if (CreateTasksFromTemplate(GetUserInputText("sys_change_requesttype")) == false)
        {
            ShowMsg("Failed to create " + Application["appactionterm"] + "s from template.");
        }
        else
        {
            Response.Redirect(ViewState["PostConfirmURL"].ToString());
        }
    }

    /// <summary>
    /// Replaces the change's tasks with the tasks of a request-type template. It returns false only
    /// when the change id is not numeric or the action column list cannot be read. A failed insert
    /// or update is not reported, so true does not mean every task was created.
    /// </summary>
    private bool CreateTasksFromTemplate(string strChgReqTypeId)
    {
        string strChangeId = this.ViewState["sys_change_id"].ToString();
        if (LayUtil.IsNumeric(strChangeId) == false)
        {
            return false;
        }

        // Hashtable to hold: Key-'Template Action Id', Value-'Real Action Id'
        Hashtable htActionId = new Hashtable();

        DataSet dsChgReqTypeTask = TaskDA.GetChgReqTypeTasks(strChgReqTypeId);
        if (dsChgReqTypeTask != null && dsChgReqTypeTask.Tables.Count > 0 && dsChgReqTypeTask.Tables[0].Rows.Count > 0)
        {
            DataSet dsTableColumns = DataDesignDA.GetTblCol("action");
            if (dsTableColumns == null || dsTableColumns.Tables.Count <= 0 || dsTableColumns.Tables[0].Rows.Count <= 0)
            {
                LayUtil.LogInfo(LayUtil.LogType.CONVERT_TEMPLATE, "Create Tasks From Template", "Failed to get action table columns type", DateTime.Now);
                return false;
            }

            // Create template tasks
            foreach (DataRow dr in dsChgReqTypeTask.Tables[0].Rows)
            {
                SqlCommand cmdNew = new SqlCommand();
                cmdNew.CommandText = "";
                cmdNew.CommandType = CommandType.Text;
                StringBuilder buildResult = new StringBuilder();
                StringBuilder buildValue = new StringBuilder();

                // sys_action_createdfrom is set to NULL and sys_change_id to this change. Every
                // other column is copied from the template row only when it has a non-empty value.
                buildResult.Append("INSERT INTO [action](sys_action_createdfrom, sys_change_id ");
                buildValue.Append(" VALUES(NULL, " + strChangeId);

                foreach (DataRow drt in dsTableColumns.Tables[0].Rows)
                {
                    string colName = drt["ColName"].ToString();
                    string colType = drt["ColType"].ToString();
                    // The id, dependency, request type and schedule columns are not copied. The id
                    // comes from the new insert, and dependencies are rebuilt in the second pass.
                    if (colName == "sys_action_id" || colName == "sys_actiondepends_id" || colName == "sys_requesttype_id" || colName == "sys_schedule_id")
                    {
                        continue;
                    }

                    string strVal = "";
                    // Columns that the template result does not contain throw here. They are
                    // treated as empty and so left out of the INSERT.
                    try
                    {
                        strVal = dr[colName].ToString();
                    }
                    catch (Exception)
                    {

                    }
                    if (strVal != "")
                    {
                        buildResult.Append(",");
                        buildResult.Append(colName);

                        buildValue.Append(",");
                        buildValue.Append("@" + colName);

                        SqlParameter par = new SqlParameter();
                        par.ParameterName = "@" + colName;
                        par.Direction = ParameterDirection.Input;
                        if (colType == "DateTime")
                        {
                            // Only columns whose type is "DateTime" are parsed. A date text that
                            // cannot be parsed throws out of this method.
                            par.Value = DateTime.Parse(strVal);
                        }
                        else
                        {
                            par.Value = strVal;
                        }

                        cmdNew.Parameters.Add(par);
                    }
                }
                buildResult.Append(")");
                buildValue.Append(")");
                cmdNew.CommandText = buildResult.Append(buildValue.ToString()).ToString();

                if (LayUtilDA.RunSqlCmd(cmdNew) == true)
                {
                    // The new id is taken as the highest action id right after the insert. This
                    // matches the inserted row only if no other insert lands in between.
                    string newId = RequestDA.GetMaxActionId();
                    // A failed insert adds no entry here. The second pass then reads a null from
                    // htActionId for that template id, and ToString throws.
                    htActionId.Add(dr["sys_action_id"].ToString(), newId);
                }
            }

            // Create dependencies
            foreach (DataRow dr in dsChgReqTypeTask.Tables[0].Rows)
            {
                string strTemplateActionId = dr["sys_action_id"].ToString();
                string strRealActionId = htActionId[strTemplateActionId].ToString();

                DataSet dsTmpltDepedend = TaskDA.GetTemplateDependedAction(strTemplateActionId);
                if (dsTmpltDepedend != null && dsTmpltDepedend.Tables.Count > 0 && dsTmpltDepedend.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr2 in dsTmpltDepedend.Tables[0].Rows)
                    {
                        // Both ends are mapped through htActionId. A dependency on a template task
                        // that was not created in the first pass throws here.
                        TaskDA.InsRealDpd(strRealActionId, htActionId[dr2["sys_actiondependson_id"].ToString()].ToString());
                    }
                }
                else
                {
                    // Update Date Logged and SLA info
                    DataSet dsAction = RequestDA.GetActionById(strRealActionId);
                    if (dsAction != null && dsAction.Tables.Count > 0 && dsAction.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr2 = dsAction.Tables[0].Rows[0];

                        // Updated `Date Logged` to current date/time
                        DateTime dtLogged = DateTime.Now;

                        SqlCommand cmdNew = new SqlCommand();
                        cmdNew.CommandText = "";
                        cmdNew.CommandType = CommandType.Text;
                        StringBuilder buildResult = new StringBuilder();

                        // The logged date becomes the present time, not the template value.
                        // Deadline and escalations are counted from this time.
                        buildResult.Append("UPDATE [action] SET sys_actiondate=@sys_actiondate ");
                        SqlParameter par = new SqlParameter();
                        par.ParameterName = "@sys_actiondate";
                        par.Direction = ParameterDirection.Input;
                        par.Value = dtLogged;
                        cmdNew.Parameters.Add(par);

                        // Recalculate new `Resolve by` date and Escalation dates
                        string strTmpPriorityId = dr2["sys_actionpriority"].ToString();
                        DataSet dsPrio = null;
                        if (strTmpPriorityId != "")
                        {
                            dsPrio = LibPriorityDA.GetPriorityInfo(strTmpPriorityId);
                        }

                        // An hour value stays 0 when the priority is empty, not found or not
                        // numeric. A 0 clears the matching date column to NULL.
                        double dRsvHour = 0;
                        double dEsc1Hour = 0;
                        double dEsc2Hour = 0;
                        double dEsc3Hour = 0;
                        if (dsPrio != null && dsPrio.Tables.Count > 0 && dsPrio.Tables[0].Rows.Count > 0)
                        {
                            DataRow drp = dsPrio.Tables[0].Rows[0];
                            if (LayUtil.IsNumeric(drp["sys_resolvehours"].ToString()))
                            {
                                dRsvHour = Double.Parse(drp["sys_resolvehours"].ToString());
                            }
                            if (LayUtil.IsNumeric(drp["sys_escalate1hours"].ToString()))
                            {
                                dEsc1Hour = Double.Parse(drp["sys_escalate1hours"].ToString());
                            }
                            if (LayUtil.IsNumeric(drp["sys_escalate2hours"].ToString()))
                            {
                                dEsc2Hour = Double.Parse(drp["sys_escalate2hours"].ToString());
                            }
                            if (LayUtil.IsNumeric(drp["sys_escalate3hours"].ToString()))
                            {
                                dEsc3Hour = Double.Parse(drp["sys_escalate3hours"].ToString());
                            }
                        }

                        string strDateTime = dtLogged.ToString();
                        // LoadSus is only called when at least one period is set. It fills
                        // listSus, which GetDurationTime uses along with the start time.
                        if ((dRsvHour != 0) || (dEsc1Hour != 0) || (dEsc2Hour != 0) || (dEsc3Hour != 0))
                        {
                            LoadSus(dr2["sys_request_id"].ToString(), "", strDateTime);

                            if (dRsvHour != 0)
                            {
                                // Hours are turned into whole minutes and any fraction is dropped.
                                // For example, 1.5 h becomes a 90-minute span and 0.01 h becomes 0
                                // minutes.
                                TimeSpan myTime = new TimeSpan(0, (int)(dRsvHour * 60), 0);
                                string strNew = RequestDA.GetDurationTime(strDateTime, myTime, listSus);
                                // An empty result from GetDurationTime means no date could be
                                // worked out, and the column is set to NULL rather than left as it
                                // was.
                                if (strNew != "")
                                {
                                    buildResult.Append(", [sys_resolve]=@sys_resolve");
                                    par = new SqlParameter();
                                    par.ParameterName = "@sys_resolve";
                                    par.Direction = ParameterDirection.Input;
                                    par.Value = DateTime.Parse(strNew);
                                    cmdNew.Parameters.Add(par);
                                }
                                else
                                {
                                    buildResult.Append(", [sys_resolve]=NULL");
                                }
                            }
                            else
                            {
                                buildResult.Append(", [sys_resolve]=NULL");
                            }

                            if (dEsc1Hour != 0)
                            {
                                TimeSpan myTime = new TimeSpan(0, (int)(dEsc1Hour * 60), 0);
                                string strNew = RequestDA.GetDurationTime(strDateTime, myTime, listSus);
                                if (strNew != "")
                                {
                                    buildResult.Append(", [sys_escalate1]=@sys_escalate1");
                                    par = new SqlParameter();
                                    par.ParameterName = "@sys_escalate1";
                                    par.Direction = ParameterDirection.Input;
                                    par.Value = DateTime.Parse(strNew);
                                    cmdNew.Parameters.Add(par);
                                }
                                else
                                {
                                    buildResult.Append(", [sys_escalate1]=NULL");
                                }
                            }
                            else
                            {
                                buildResult.Append(", [sys_escalate1]=NULL");
                            }

                            if (dEsc2Hour != 0)
                            {
                                TimeSpan myTime = new TimeSpan(0, (int)(dEsc2Hour * 60), 0);
                                string strNew = RequestDA.GetDurationTime(strDateTime, myTime, listSus);
                                if (strNew != "")
                                {
                                    buildResult.Append(", [sys_escalate2]=@sys_escalate2");
                                    par = new SqlParameter();
                                    par.ParameterName = "@sys_escalate2";
                                    par.Direction = ParameterDirection.Input;
                                    par.Value = DateTime.Parse(strNew);
                                    cmdNew.Parameters.Add(par);
                                }
                                else
                                {
                                    buildResult.Append(", [sys_escalate2]=NULL");
                                }
                            }
                            else
                            {
                                buildResult.Append(", [sys_escalate2]=NULL");
                            }

                            if (dEsc3Hour != 0)
                            {
                                TimeSpan myTime = new TimeSpan(0, (int)(dEsc3Hour * 60), 0);
                                string strNew = RequestDA.GetDurationTime(strDateTime, myTime, listSus);
                                if (strNew != "")
                                {
                                    buildResult.Append(", [sys_escalate3]=@sys_escalate3");
                                    par = new SqlParameter();
                                    par.ParameterName = "@sys_escalate3";
                                    par.Direction = ParameterDirection.Input;
                                    par.Value = DateTime.Parse(strNew);
                                    cmdNew.Parameters.Add(par);
                                }
                                else
                                {
                                    buildResult.Append(", [sys_escalate3]=NULL");
                                }
                            }
                            else
                            {
                                buildResult.Append(", [sys_escalate3]=NULL");
                            }
                        }
                        else
                        {
                            // When no period is set, all four dates are cleared, so no template
                            // values stay behind.
                            buildResult.Append(", [sys_resolve]=NULL");
                            buildResult.Append(", [sys_escalate1]=NULL");
                            buildResult.Append(", [sys_escalate2]=NULL");
                            buildResult.Append(", [sys_escalate3]=NULL");
                        }

                        buildResult.Append(" WHERE [sys_action_id]=@sys_action_id");

                        par = new SqlParameter();
                        par.ParameterName = "@sys_action_id";
                        par.Direction = ParameterDirection.Input;
                        par.Value = dr2["sys_action_id"].ToString();
                        cmdNew.Parameters.Add(par);

                        cmdNew.CommandText = buildResult.ToString();

                        // The result of this update is ignored. The email below is sent even when
                        // the update failed.
                        LayUtilDA.RunSqlCmd(cmdNew);

                        // Send email notification
                        string strUserName = dr2["sys_username"].ToString();
                        if (strUserName != "")
                        {
                            DataSet dsUser = UserDA.GetUserInfo(strUserName);
                            if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                            {
                                string strEmail = dsUser.Tables[0].Rows[0]["sys_email"].ToString();
                                // An email goes out only when the assigned user has an address and
                                // the task has a numeric change id.
                                if (strEmail != "" && LayUtil.IsNumeric(dr2["sys_change_id"].ToString()) == true)
                                {
                                    LayUtil.SendOutEmail(Application, "actionchange_assign_notify", strEmail, strUserName, "", "change", dr2["sys_change_id"].ToString(),
                                        "", ChangeDA.GetChgActionMailCmd(strRealActionId));
                                }
                            }
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Each save button follows one pattern. Save, set PostConfirmURL, then redirect only if
    /// PromptPopup opened no dialog. Otherwise the dialog buttons redirect to PostConfirmURL later.
    /// </summary>
    protected void sys_button1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveChangeData())
        {
            // The session marker is set before the prompt, so it is in place whether the redirect
            // happens now or after a dialog.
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
                // Unlike button 1, this marker is set only on a direct redirect. It is not set
                // when a dialog opens first.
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
    /// Fills a list dropdown with an empty first entry. For a new change (empty id) the last row
    /// marked as default is selected. For an existing change, the selected value is strList.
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

    private void SetDDPriority(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal)
    {
        // GetUserVal always returns an empty string, so the site-limited branch is taken.
        string sys_priority_access = GetUserVal("sys_priorityaccesssite");
        DataSet ds;
        // Only "0" loads every priority. Any other value limits the list to the priorities of the
        // session user's site.
        if (sys_priority_access == "0")
        {
            ds = LibPriorityDA.GetPriorityInfo("");
        }
        else
        {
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

        // An empty value selects the blank first entry.
        if (strVal == "")
        {
            dd.SelectedItemIndex = 0;
        }
        else
        {
            dd.SelectedValue = strVal;
        }
    }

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

    private void SetDDApprovalStatus(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal)
    {
        DataSet ds;

        ds = LibChgTypeDA.GetList("");

        // The list is fixed. An empty value selects "Pending".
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

    public string GetUserVal(string strField)
    {
        return "";
    }

    /// <summary>
    /// Builds prefill values for a new change from an incoming mail. It returns false only for a
    /// non-numeric mail id. A mail that is not found gives an empty table and true.
    /// </summary>
    private bool LoadMailVal()
    {
        htMailVal = new Hashtable();

        string mailId = this.ViewState["sys_mail_id"].ToString();
        if (LayUtil.IsNumeric(mailId) == false)
        {
            return false;
        }

        DataSet dsMail = MailDA.LoadMailInById(mailId);
        if (dsMail != null && dsMail.Tables.Count > 0 && dsMail.Tables[0].Rows.Count > 0)
        {
            DataRow dr = dsMail.Tables[0].Rows[0];

            string strSubj = LayUtil.RmvSubjectPrefix(dr["sys_mail_subject"].ToString());
            string strDesc = dr["sys_mail_body"].ToString();
            htMailVal.Add("sys_mail_html", dr["sys_mail_html"].ToString());

            // The summary is cut to 255 characters. For example, a 300-character subject keeps its
            // first 255.
            if (strSubj.Length > 255)
            {
                strSubj = strSubj.Substring(0, 255);
            }
            htMailVal.Add("sys_change_summary", strSubj);
            htMailVal.Add("sys_change_description", strDesc);

            string sys_siteid = dr["sys_siteid"].ToString();

            // The sender address is matched against both user lists. Each field is filled only
            // when a match is found.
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

            htMailVal.Add("sys_siteid", sys_siteid);

            string strMailDate = dr["sys_mail_date"].ToString();
            // An empty mail date falls back to the present time.
            if (strMailDate != "")
            {
                htMailVal.Add("sys_changedate", strMailDate);
            }
            else
            {
                htMailVal.Add("sys_changedate", DateTime.Now.ToString());
            }
        }

        return true;
    }

    /// <summary>
    /// Prefill from a request. It returns false only for a non-numeric id, and leaves the table
    /// empty when the request is not found.
    /// </summary>
    private bool LoadReqVal()
    {
        htReqVal = new Hashtable();

        string newfromreq = this.ViewState["newfromreq"].ToString();
        if (LayUtil.IsNumeric(newfromreq) == false)
        {
            return false;
        }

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
    /// Prefill from a problem. This follows the same rules as LoadReqVal, with the problem column
    /// names.
    /// </summary>
    private bool LoadProblemVal()
    {
        htProblemVal = new Hashtable();

        string newfromproblem = this.ViewState["newfromproblem"].ToString();
        if (LayUtil.IsNumeric(newfromproblem) == false)
        {
            return false;
        }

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
