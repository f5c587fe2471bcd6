/*
 * Works out, after a change is saved, whether the user must first confirm an approval template or
 * a task template, and builds the change's tasks from its request type's template tasks.
 * PromptPopup looks up templates for the new request type and change type and lets a setting pick
 * which one wins. It then either applies the template at once or opens a dialog, and checks the
 * task template only when no approval dialog was opened. ApplyTaskTemplate clears the change's
 * tasks and then calls CreateTasksFromTemplate. That method inserts one task per template row,
 * then links dependencies between the new tasks or recomputes dates and notifies for tasks without
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Infragistics.Web.UI.LayoutControls;

/// <summary>
/// The templates of a change's request type and change type that the change pages offer after a
/// save: the approval template (each page applies it its own way) and the request type's tasks.
/// One copy for the analyst's change page (ChangeInfo) and the end user's (EChangeInfo).
/// </summary>
public static class ChangeTemplateBR
{
    /// <summary>
    /// Runs after a save. It decides whether the user must confirm something before the redirect.
    /// It returns true when a dialog has been opened, and the caller must then not redirect.
    /// Approval templates are checked first, then the task template. The page passes its ViewState
    /// (sys_change_id, sys_change_requesttype, PostConfirmURL), the stored and the entered request
    /// type and change type, its way of applying an approval template, and its two dialogs.
    /// </summary>
    public static bool PromptPopup(StateBag viewState, HttpApplicationState app, string strOldReq, string strNewReq,
        string strOldChgType, string strNewChgType, Action<string> applyApprovalTemplate, Label lbApprvMsg,
        WebDialogWindow dialogApplyApproval, Label lbTaskTemplateMsg, HyperLink hlNoTaskTemplate, WebDialogWindow dialogTaskTemplate)
    {
        // The stored and the entered values are compared as plain strings, so a case difference or
        // trailing space alone counts as a change.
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
        // this edit. The values are compared with the stored ones.
        if (bTmpltReq == true || bTmpltType == true)
        {
            // A lookup counts as a template only when it returns at least one row in its first
            // table; a null DataSet or an empty table both mean none.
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

            // bPopup starts true and is cleared on each branch that has nothing to offer, so by
            // the end it is true only when lbApprvMsg and strTemplateType were both set.
            bool bPopup = true;
            if (bHaveReqTypeTemplate || bHaveChgTypeTemplate)
            {
                bool bHaveExistApproval = false;
                // ViewState must hold sys_change_id here, or ToString throws. The existing
                // approvals only change the wording of the question (replace versus apply), not
                // whether it is asked.
                DataSet dsChangeApproval = ChangeDA.GetChangeApproval(viewState["sys_change_id"].ToString());
                if (dsChangeApproval == null || dsChangeApproval.Tables.Count <= 0 || dsChangeApproval.Tables[0].Rows.Count <= 0)
                {
                    bHaveExistApproval = false;
                }
                else
                {
                    bHaveExistApproval = true;
                }

                string strTemplateType = "";
                // An empty setting or "changetype" gives the change type template priority. Any
                // other value gives the request type template priority.
                string strTemplatePriority = SysDA.GetSettingValue("appcabtemplatepriority", app);
                if (strTemplatePriority == "" || strTemplatePriority == "changetype")
                {
                    // The template that has priority wins whenever it exists, even if its own
                    // field did not change. Example: with both templates present and only the
                    // request type changed, bTmpltType is false, the request type template is
                    // never offered, and no dialog opens.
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
                            // The prioritised template exists but its field was not edited, so
                            // nothing is offered and the other template is not tried.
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
                    // Request type priority: the mirror image of the branch above. Its change type
                    // template is reached only when the request type has none.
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

                // strTemplateType is "changetype" or "changereqtype" here, and it is what
                // applyApprovalTemplate or the dialog receives.
                if (bPopup)
                {
                    // Only the exact string "false" skips confirmation. Any other value, including
                    // an empty setting, opens the dialog.
                    if (SysDA.GetSettingValue("appneedconfirmationforapprovaltemplate", app) == "false")
                    {
                        applyApprovalTemplate(strTemplateType);
                    }
                    else
                    {
                        // The chosen template type is kept in ViewState under TemplateType,
                        // because the dialog is answered on a later postback.
                        viewState["TemplateType"] = strTemplateType;
                        dialogApplyApproval.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                        // Returning here means the task template check below is not done in this
                        // request. When the template was applied without a dialog, the code falls
                        // through to that check instead.
                        return true;
                    }
                }
            }
        }

        // This compares against ViewState, not the stored value. The task template prompt only depends on
        // the request type having changed and the new type having template tasks.
        if (viewState["sys_change_requesttype"].ToString() != strNewReq)
        {
            // ViewState must hold sys_change_requesttype, or ToString throws. A change of type
            // alone is not enough: the new request type must also have template tasks.
            DataSet ds = TaskDA.GetChgReqTypeTasks(strNewReq);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The dialog's decline link goes straight to the page that would have been shown
                // after the save, so declining keeps the current tasks. ViewState must hold
                // PostConfirmURL.
                hlNoTaskTemplate.NavigateUrl = viewState["PostConfirmURL"].ToString();
                // appactionterm is the application's word for a task, so the message follows
                // whatever term the application uses.
                lbTaskTemplateMsg.Text = "The selected Request Type will replace all current " + app["appactionterm"] + "s with the predefined " + app["appactionterm"] + " Template. Please confirm.";
                dialogTaskTemplate.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                return true;
            }
        }

        // No dialog was opened, so the caller may redirect now.
        return false;
    }

    /// <summary>
    /// Confirm button of the task template dialog: the change's tasks replaced by the request type's
    /// template tasks. True only when the tasks were created; the page then redirects.
    /// </summary>
    public static bool ApplyTaskTemplate(string sys_change_id, string strChgReqTypeId, HttpApplicationState app, Action<string> showMsg)
    {
        // A failed delete only shows a message: the method still goes on to create the template
        // tasks.
        if (ChangeDA.ClearChgTasks(sys_change_id) == false)
        {
            showMsg("Failed to delete existing " + app["appactionterm"] + "s.");
        }

        // The request type id is passed through unchanged; CreateTasksFromTemplate reads its
        // template rows itself.
        if (CreateTasksFromTemplate(sys_change_id, strChgReqTypeId, app) == false)
        {
            showMsg("Failed to create " + app["appactionterm"] + "s from template.");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Copies each template task of the request type into the action table for the change, in two
    /// passes. The first inserts the rows and maps template ids to new ids. The second links
    /// dependencies, or recomputes dates and sends a notification. Returns false only when the
    /// change id is not numeric or the action column list cannot be read. Otherwise it returns
    /// true, even when no template tasks exist or some inserts fail.
    /// </summary>
    public static bool CreateTasksFromTemplate(string strChangeId, string strChgReqTypeId, HttpApplicationState app)
    {
        // strChangeId is written into the INSERT text directly, not as a parameter, so it has to
        // pass a numeric check first.
        if (LayUtil.IsNumeric(strChangeId) == false)
        {
            return false;
        }

        // Hashtable to hold: Key-'Template Action Id', Value-'Real Action Id'
        Hashtable htActionId = new Hashtable();
        // The suspended periods (SusPeriodBR.LoadSus) and the working hours they were read from.
        List<SusPeriod> listSus = null;
        // Declared outside the loops, so anything LoadSus stores in them through ref is still
        // there for later tasks in the same call.
        XmlDocument xmlHours = null;
        Hashtable htOpenHr = null, htCloseHr = null;

        // No template rows means nothing is inserted, and the method still returns true.
        DataSet dsChgReqTypeTask = TaskDA.GetChgReqTypeTasks(strChgReqTypeId);
        if (dsChgReqTypeTask != null && dsChgReqTypeTask.Tables.Count > 0 && dsChgReqTypeTask.Tables[0].Rows.Count > 0)
        {
            // The action table's column list drives the INSERT. Each template row is read by those
            // column names, so both tables are expected to share them.
            DataSet dsTableColumns = DataDesignDA.GetTblCol("action");
            if (dsTableColumns == null || dsTableColumns.Tables.Count <= 0 || dsTableColumns.Tables[0].Rows.Count <= 0)
            {
                LayUtil.LogInfo(LayUtil.LogType.CONVERT_TEMPLATE, "Create Tasks From Template", "Failed to get action table columns type", DateTime.Now);
                return false;
            }

            // Create template tasks
            foreach (DataRow dr in dsChgReqTypeTask.Tables[0].Rows)
            {
                // A new command is built for each template row, because each row supplies a
                // different set of non-empty columns.
                SqlCommand cmdNew = new SqlCommand();
                cmdNew.CommandText = "";
                cmdNew.CommandType = CommandType.Text;
                StringBuilder buildResult = new StringBuilder();
                StringBuilder buildValue = new StringBuilder();

                // sys_action_createdfrom and sys_change_id are always set. The other columns are
                // appended with a leading comma to match these two.
                buildResult.Append("INSERT INTO [action](sys_action_createdfrom, sys_change_id ");
                buildValue.Append(" VALUES(NULL, " + strChangeId);

                foreach (DataRow drt in dsTableColumns.Tables[0].Rows)
                {
                    string colName = drt["ColName"].ToString();
                    string colType = drt["ColType"].ToString();
                    // These columns are left out: the id comes from the insert itself,
                    // dependencies are rebuilt in the second pass, and the other two are never
                    // copied from the template.
                    if (colName == "sys_action_id" || colName == "sys_actiondepends_id" || colName == "sys_requesttype_id" || colName == "sys_schedule_id")
                    {
                        continue;
                    }

                    string strVal = "";
                    try
                    {
                        // A column the template row does not have throws here. The exception is
                        // swallowed, so strVal stays empty and the column is skipped.
                        strVal = dr[colName].ToString();
                    }
                    catch (Exception)
                    {

                    }
                    // Empty values are left out of the INSERT entirely, so the row gets no value
                    // from the template for that column. Example: a row where only two columns are
                    // non-empty yields "INSERT INTO [action](sys_action_createdfrom, sys_change_id
                    // ,colA,colB) VALUES(NULL, 42,@colA,@colB)".
                    if (strVal != "")
                    {
                        buildResult.Append(",");
                        buildResult.Append(colName);

                        buildValue.Append(",");
                        buildValue.Append("@" + colName);

                        SqlParameter par = new SqlParameter();
                        par.ParameterName = "@" + colName;
                        par.Direction = ParameterDirection.Input;
                        // DateTime.Parse uses the current culture and throws on text it cannot
                        // read, and that exception is not caught here.
                        if (colType == "DateTime")
                        {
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
                // SCOPE_IDENTITY runs in the same batch as the INSERT, so it returns this row's
                // identity and not one from a trigger or another session.
                cmdNew.CommandText = buildResult.Append(buildValue.ToString()).ToString() + "; SET @sys_inserted_action_id = SCOPE_IDENTITY()";
                SqlParameter newIdParam = new SqlParameter("@sys_inserted_action_id", SqlDbType.BigInt);
                newIdParam.Direction = ParameterDirection.Output;
                cmdNew.Parameters.Add(newIdParam);

                // Hashtable.Add throws if two template rows share the same sys_action_id.
                if (LayUtilDA.RunSqlCmd(cmdNew) == true)
                {
                    // The new id is the identity value produced by this insert, returned in the
                    // same command.
                    string newId = Convert.ToString(newIdParam.Value);
                    // A failed insert adds no entry here; the second pass skips that template id.
                    htActionId.Add(dr["sys_action_id"].ToString(), newId);
                }
            }

            // Create dependencies
            foreach (DataRow dr in dsChgReqTypeTask.Tables[0].Rows)
            {
                // The same rows are walked again, so each new task is handled after every task has
                // been inserted and its id mapped; a dependency can point to a task inserted later
                // in the first pass.
                string strTemplateActionId = dr["sys_action_id"].ToString();
                if (htActionId[strTemplateActionId] == null)
                {
                    continue;
                }
                string strRealActionId = htActionId[strTemplateActionId].ToString();

                // A task whose template has dependency rows only gets its dependencies linked.
                // Only tasks without any get the date, SLA and email handling in the else branch.
                DataSet dsTmpltDepedend = TaskDA.GetTemplateDependedAction(strTemplateActionId);
                if (dsTmpltDepedend != null && dsTmpltDepedend.Tables.Count > 0 && dsTmpltDepedend.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr2 in dsTmpltDepedend.Tables[0].Rows)
                    {
                        // Both ends are mapped through htActionId. A dependency on a template task
                        // that was not created in the first pass is skipped.
                        if (htActionId[dr2["sys_actiondependson_id"].ToString()] == null)
                        {
                            continue;
                        }
                        TaskDA.InsRealDpd(strRealActionId, htActionId[dr2["sys_actiondependson_id"].ToString()].ToString());
                    }
                }
                else
                {
                    // Update Date Logged and SLA info
                    DataSet dsAction = RequestDA.GetActionById(strRealActionId);
                    // The newly inserted row is read back, so the dates and the e-mail use the
                    // values actually stored, not the template row.
                    if (dsAction != null && dsAction.Tables.Count > 0 && dsAction.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr2 = dsAction.Tables[0].Rows[0];

                        // Updated `Date Logged` to current date/time
                        DateTime dtLogged = DateTime.Now;

                        SqlCommand cmdNew = new SqlCommand();
                        cmdNew.CommandText = "";
                        cmdNew.CommandType = CommandType.Text;
                        StringBuilder buildResult = new StringBuilder();

                        // sys_actiondate always becomes the current time, and the resolve and
                        // escalation times are counted from that same moment.
                        buildResult.Append("UPDATE [action] SET sys_actiondate=@sys_actiondate ");
                        SqlParameter par = new SqlParameter();
                        par.ParameterName = "@sys_actiondate";
                        par.Direction = ParameterDirection.Input;
                        par.Value = dtLogged;
                        cmdNew.Parameters.Add(par);

                        // Recalculate new `Resolve by` date and Escalation dates
                        string strTmpPriorityId = dr2["sys_actionpriority"].ToString();
                        // An empty priority leaves dsPrio null, so all four hour values stay 0 and
                        // every target date is cleared.
                        DataSet dsPrio = null;
                        if (strTmpPriorityId != "")
                        {
                            dsPrio = LibPriorityDA.GetPriorityInfo(strTmpPriorityId);
                        }

                        // A non-numeric or empty hours value is treated as 0, which means that
                        // target is cleared rather than computed.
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

                        // The start time is passed on as text in the current culture's format, and
                        // the result is parsed back the same way.
                        string strDateTime = dtLogged.ToString();
                        // The suspended periods are loaded only when at least one target date has
                        // to be computed.
                        if ((dRsvHour != 0) || (dEsc1Hour != 0) || (dEsc2Hour != 0) || (dEsc3Hour != 0))
                        {
                            // The hours of the task's request's site, else the global ones.
                            string strReqId = dr2["sys_request_id"].ToString();
                            // A non-numeric request id gives an empty site id, and LoadSus is
                            // still called with it.
                            string strSiteId = LayUtil.IsNumeric(strReqId) ? LayUtil.GetValue(RequestDA.GetReqFullInfoById(strReqId), "sys_siteid") : "";
                            listSus = SusPeriodBR.LoadSus(strReqId, strSiteId, strDateTime, app, ref xmlHours, ref htOpenHr, ref htCloseHr);

                            if (dRsvHour != 0)
                            {
                                // Hours become whole minutes by truncation. Example: 1.5 hours
                                // gives 90 minutes, while 0.01 hours gives 0.6, cast to 0 minutes,
                                // so the target equals the start time.
                                TimeSpan myTime = new TimeSpan(0, (int)(dRsvHour * 60), 0);
                                // GetDurationTime gets the suspended periods loaded above. An
                                // empty result means no date could be worked out, and the column
                                // is set to NULL.
                                string strNew = RequestDA.GetDurationTime(strDateTime, myTime, listSus);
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
                                    // Each of the four targets follows the same pattern: a
                                    // parameter when a date is found, NULL otherwise.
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
                            // With no hours at all, all four targets are cleared, so none keeps a
                            // value the template may have copied in.
                            buildResult.Append(", [sys_resolve]=NULL");
                            buildResult.Append(", [sys_escalate1]=NULL");
                            buildResult.Append(", [sys_escalate2]=NULL");
                            buildResult.Append(", [sys_escalate3]=NULL");
                        }

                        // The WHERE uses the id read back from the row, which is the new task's
                        // id.
                        buildResult.Append(" WHERE [sys_action_id]=@sys_action_id");

                        par = new SqlParameter();
                        par.ParameterName = "@sys_action_id";
                        par.Direction = ParameterDirection.Input;
                        par.Value = dr2["sys_action_id"].ToString();
                        cmdNew.Parameters.Add(par);

                        cmdNew.CommandText = buildResult.ToString();

                        // The update result is not checked; the notification below is sent either
                        // way.
                        LayUtilDA.RunSqlCmd(cmdNew);

                        // Send email notification
                        string strUserName = dr2["sys_username"].ToString();
                        // The user and address are read from the new task, so a template task
                        // without an assigned user sends no mail.
                        if (strUserName != "")
                        {
                            DataSet dsUser = UserDA.GetUserInfo(strUserName);
                            if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                            {
                                string strEmail = dsUser.Tables[0].Rows[0]["sys_email"].ToString();
                                // The mail needs a non-empty address and a numeric change id from
                                // the stored row. ChangeDA.GetChgActionMailCmd supplies the
                                // task-specific command for the mail.
                                if (strEmail != "" && LayUtil.IsNumeric(dr2["sys_change_id"].ToString()) == true)
                                {
                                    LayUtil.SendOutEmail(app, "actionchange_assign_notify", strEmail, strUserName, "", "change", dr2["sys_change_id"].ToString(),
                                        "", ChangeDA.GetChgActionMailCmd(strRealActionId));
                                }
                            }
                        }
                    }
                }
            }
        }
        // Reached after both passes, or when there were no template tasks, even if some inserts or
        // updates failed.
        return true;
    }
}
