/*
 * Saves an end-user request form and carries out what follows the save. SaveReqData runs
 * CheckInput and SaveData, and when HistFlag is set it calls ProcessUpdReq. ProcessUpdReq writes
 * an audit row for each changed or filled field, sends notification mails based on application
 * settings and on changes to the assignee or group, and rebuilds the request's tasks from the
 * request type's template. CreateTasksFromTemplate copies template rows into the action table in
 * two passes joined by a map from template id to new id. The button handlers save and then
 * redirect using the request id in ViewState, and the remaining helpers fill WebDropDowns from
 * lookup tables.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Text;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebCombo;
using Telerik.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using System.Data.SqlClient;

public partial class EReqInfo : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Runs after SaveData has succeeded and relies on page state set up earlier:
    /// ViewState["sys_request_id"], strNewReqId, xmlForm, htCols, htColSize and htCtrl. GetValue
    /// supplies a field's stored value and GetUserInput or GetUserInputText supplies the posted
    /// one. It works in this order: find the id, write the audit rows, look up the end user, send
    /// assignment mails, handle a priority change, then rebuild the tasks.
    /// </summary>
    private void ProcessUpdReq()
    {
        // bAdd picks the audit label ("Created" or "Edited") and controls which of the
        // notification branches below may fire.
        bool bAdd = false;
        string strReqId = "";
        if (ViewState["sys_request_id"] != null)
        {
            strReqId = ViewState["sys_request_id"].ToString();
        }

        if (strReqId == "")
        {
            bAdd = true;
            // A blank id means the request was just inserted by SaveData, so the id that insert
            // returned is taken as this new row's id. That id is kept in ViewState so later steps
            // and the redirect buttons address the same request.
            strReqId = strNewReqId;
            ViewState["sys_request_id"] = strReqId;

            // For a new request only. When ReqInSus returns true, a suspend row starting at the
            // posted request date is inserted and UpdReqEsc is called for the same id.
            if (RequestDA.ReqInSus(strReqId))
            {
                // Create Suspend
                RequestDA.ReqInsertSus(strReqId, GetUserInputDate("sys_requestdate"), "");
                // Update Request
                RequestDA.UpdReqEsc(strReqId);
            }
        }

        // Read once and lower-cased, so a setting of "True" also matches. When it is "true", long
        // text values are written to the audit in full instead of as the placeholder.
        string appsecurityauditproblemdescfull = SysDA.GetSettingValue("securityauditproblemdescfull", this.Application).ToLower();

        // Each child element of the form XML whose tag name starts with "field" or "sys_" (in any
        // case) holds a column name as its inner text. That column is audited unless it is one of
        // the three duration columns.
        if (!bAdd)  // Update
        {
            foreach (XmlElement xmlEle in xmlForm.DocumentElement.ChildNodes)
            {
                // The Length checks must come before Substring, which throws on a name shorter
                // than the prefix. A tag named "sys" fails both tests and is skipped.
                if ((xmlEle.Name.Length >= 5 && xmlEle.Name.Substring(0, 5).ToLower() == "field") ||
                    (xmlEle.Name.Length >= 4 && xmlEle.Name.Substring(0, 4).ToLower() == "sys_"))
                {
                    // Not Audit Duration fields
                    if (xmlEle.InnerText != "sys_request_hdmins" &&
                        xmlEle.InnerText != "sys_request_24mins" &&
                        xmlEle.InnerText != "sys_request_timespent")
                    {
                        string originalValue = GetValue(xmlEle.InnerText);
                        string currentValue = GetUserInput(xmlEle);

                        // The values are compared as strings, so any textual difference counts as
                        // an edit unless the DateTime test below removes it.
                        if (originalValue != currentValue)
                        {
                            // htCols maps a column name to its type name. A column with no entry
                            // is audited with its full value. For a "Text" column, htColSize must
                            // hold a size that parses as an int, or int.Parse throws.
                            if (htCols[xmlEle.InnerText] != null)
                            {
                                if (htCols[xmlEle.InnerText].ToString() == "Text")
                                {
                                    // Example: a column of size 255 and a posted value of 300
                                    // characters produce the audit value "(Large Text Field
                                    // Edit)". This happens only when the full-text setting is not
                                    // "true".
                                    if (currentValue.Length > int.Parse(htColSize[xmlEle.InnerText].ToString()) &&
                                        appsecurityauditproblemdescfull != "true") // Truncate
                                    {
                                        currentValue = "(Large Text Field Edit)";
                                    }
                                }
                                else if (htCols[xmlEle.InnerText].ToString() == "DateTime")
                                {
                                    // Two date strings that differ only in format but parse to the
                                    // same moment are skipped without an audit row. If either side
                                    // is empty, the values stay different and are audited. A
                                    // non-empty value that does not parse makes DateTime.Parse
                                    // throw.
                                    if (originalValue != "" && currentValue != "" &&
                                        DateTime.Compare(DateTime.Parse(originalValue), DateTime.Parse(currentValue)) == 0)
                                        continue;
                                }
                            }
                            // Audit
                            RequestDA.InsReqAuditEUser(strReqId, DateTime.Now, Session["User"].ToString(), "'" + "Edited" + "'", xmlEle.InnerText, originalValue, currentValue);
                        }
                    }
                }
            }
        }
        else  // Add
        {
            // Creation audit. The original value is the literal "<NULL>", and empty inputs are
            // skipped, so only fields filled in on the new form get "Created" rows. No DateTime
            // check is needed because there is no earlier value to compare.
            foreach (XmlElement xmlEle in xmlForm.DocumentElement.ChildNodes)
            {
                if ((xmlEle.Name.Length >= 5 && xmlEle.Name.Substring(0, 5).ToLower() == "field") ||
                    (xmlEle.Name.Length >= 4 && xmlEle.Name.Substring(0, 4).ToLower() == "sys_"))
                {
                    // Not Audit Duration fields
                    if (xmlEle.InnerText != "sys_request_hdmins" &&
                        xmlEle.InnerText != "sys_request_24mins" &&
                        xmlEle.InnerText != "sys_request_timespent")
                    {
                        string originalValue = "<NULL>";
                        string currentValue = GetUserInput(xmlEle);
                        if (currentValue == "")
                            continue; // No Audit for empty fields

                        if (htCols[xmlEle.InnerText] != null)
                        {
                            if (htCols[xmlEle.InnerText].ToString() == "Text")
                            {
                                if (currentValue.Length > int.Parse(htColSize[xmlEle.InnerText].ToString()) &&
                                    appsecurityauditproblemdescfull != "true") // Truncate
                                {
                                    currentValue = "(Large Text Field Edit)";
                                }
                            }
                        }

                        // Audit
                        RequestDA.InsReqAuditEUser(strReqId, DateTime.Now, Session["User"].ToString(), "'" + "Created" + "'", xmlEle.InnerText, originalValue, currentValue);
                    }
                }
            }
        }

        // The end user's name and email are looked up once and reused by the end-user mails below.
        // With no name, or no matching user row, strEndUserMail stays "", and that blocks both
        // assignment mails to the end user.
        string strEndUserName = GetUserInputText("sys_eusername");
        string strEndUserMail = "";
        if (strEndUserName != "")
        {
            DataSet ds = UserDA.GetEUserInfo(strEndUserName);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                strEndUserMail = ds.Tables[0].Rows[0]["sys_email"].ToString();
            }
        }

        if (bAdd)
        {
            // New requests only. If the setting names a user group and both the assignee and the
            // analyst-group hidden fields are blank, each group member with a non-empty email and
            // Absence "0" is mailed.
            string appemailnewrequsergroup = SysDA.GetSettingValue("appemailnewrequsergroup", this.Application);
            if (appemailnewrequsergroup != "" &&
                this.sys_assignedtoH.Text == "" && this.sys_assignedtoanalgroupH.Text == "")
            {
                DataSet dsUserEMail = UserDA.GetGrpUserMail(appemailnewrequsergroup);
                if (dsUserEMail != null && dsUserEMail.Tables.Count > 0)
                {
                    foreach (DataRow row in dsUserEMail.Tables[0].Rows)
                    {
                        if (row["sys_email"].ToString() != "" && row["Absence"].ToString() == "0")
                        {
                            LayUtil.SendOutEmail(this.Application, "req_newunassigned_usergroup", row["sys_email"].ToString(), row["sys_username"].ToString(), "", "request", strReqId, strReqClass, RequestDA.GetReqMailCmd(strReqId));
                        }
                    }
                }
            }
        }

        // These old/new pairs decide every assignment mail below. Each pair counts as a change as
        // soon as the two strings differ.
        string strAssignedto = GetValue("sys_assignedto");
        string strAssignedtoNew = GetUserInputText("sys_assignedto");
        string strAssignedtoanalgroup = GetValue("sys_assignedtoanalgroup");
        string strAssignedtoanalgroupNew = GetUserInputText("sys_assignedtoanalgroup");

        // When htCtrl holds no "sys_assignedto" control, only a new request with the auto-assign
        // flag and a non-empty assignee mails that user. Otherwise the else branch mails the new
        // assignee whenever the assignee differs from the stored one.
        if (htCtrl["sys_assignedto"] == null) //No release level, auto assigned
        {
            if (bAdd && SysDA.GetSettingValue("appemailautoassignuserflag", this.Application) == "true" &&
                strAssignedtoNew != "") // Assigned
            {
                DataSet dsUserInfo = UserDA.GetUserInfo(strAssignedtoNew);
                if (dsUserInfo != null && dsUserInfo.Tables.Count > 0 && dsUserInfo.Tables[0].Rows.Count > 0)
                {
                    string useremail = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                    if (useremail != "")
                    {
                        LayUtil.SendOutEmail(this.Application, "req_autoassign_user", useremail, strAssignedtoNew, "", "request", strReqId, strReqClass, RequestDA.GetReqMailCmd(strReqId));
                    }
                }
            }
        }
        else
        {
            if (SysDA.GetSettingValue("appemailassignuserflag", this.Application) == "true" &&
                strAssignedto != strAssignedtoNew)
            {
                // A user is mailed only when GetUserInfo returns a row and that row has a
                // non-empty sys_email.
                DataSet dsUserInfo = UserDA.GetUserInfo(strAssignedtoNew);
                if (dsUserInfo != null && dsUserInfo.Tables.Count > 0 && dsUserInfo.Tables[0].Rows.Count > 0)
                {
                    string useremail = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                    if (useremail != "")
                    {
                        LayUtil.SendOutEmail(this.Application, "req_assign_user", useremail, strAssignedtoNew, "", "request", strReqId, strReqClass, RequestDA.GetReqMailCmd(strReqId));
                    }
                }
            }
        }

        // Group notifications follow the same split on htCtrl as the user notifications above, now
        // keyed on "sys_assignedtoanalgroup".
        string appemailautoassignusergroupflag = SysDA.GetSettingValue("appemailautoassignusergroupflag", this.Application);
        if (htCtrl["sys_assignedtoanalgroup"] == null)
        {
            if (bAdd && appemailautoassignusergroupflag == "true" &&
                strAssignedtoanalgroupNew != "")
            {
                string useremail = "";
                DataSet dsUserEMail;
                // Inside this branch the flag is already known to be "true", so only the hidden
                // assignee field decides. If it is blank, the new group's members are fetched.
                // Otherwise GetReqGrpEMail is called with an empty group name.
                if (appemailautoassignusergroupflag == "true" && this.sys_assignedtoH.Text == "")
                {
                    dsUserEMail = RequestDA.GetReqGrpEMail(strAssignedtoanalgroupNew);
                }
                else
                {
                    dsUserEMail = RequestDA.GetReqGrpEMail("");
                }
                // Rows whose Absence value is anything but "0", or whose email is empty, are
                // skipped. Each remaining row receives its own mail.
                if (dsUserEMail != null && dsUserEMail.Tables.Count > 0 && dsUserEMail.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dsUserEMail.Tables[0].Rows)
                    {
                        useremail = row["sys_email"].ToString();
                        if (useremail != "" && row["Absence"].ToString() == "0")
                        {
                            LayUtil.SendOutEmail(this.Application, "req_autoassign_usergroup", useremail, row["sys_username"].ToString(), "", "request", strReqId, strReqClass, RequestDA.GetReqMailCmd(strReqId));
                        }
                    }
                }
            }
        }
        else
        {
            // This branch fires on a changed analyst group while the setting is on, and picks
            // recipients the same way as the auto-assign branch. The setting is read again at the
            // next line.
            if (SysDA.GetSettingValue("appemailassignusergroupflag", this.Application) == "true" &&
                strAssignedtoanalgroup != strAssignedtoanalgroupNew)
            {
                string useremail = "";
                DataSet dsUserEMail;
                if (SysDA.GetSettingValue("appemailassignusergroupflag", this.Application) == "true" && this.sys_assignedtoH.Text == "")
                {
                    dsUserEMail = RequestDA.GetReqGrpEMail(strAssignedtoanalgroupNew);
                }
                else
                {
                    dsUserEMail = RequestDA.GetReqGrpEMail("");
                }
                if (dsUserEMail != null && dsUserEMail.Tables.Count > 0 && dsUserEMail.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dsUserEMail.Tables[0].Rows)
                    {
                        useremail = row["sys_email"].ToString();
                        if (useremail != "" && row["Absence"].ToString() == "0")
                        {
                            LayUtil.SendOutEmail(this.Application, "req_assign_usergroup", useremail, row["sys_username"].ToString(), "", "request", strReqId, strReqClass, RequestDA.GetReqMailCmd(strReqId));
                        }
                    }
                }
            }
        }

        // The end user is mailed when either the assignee or the group changed and both the name
        // and the email are known. htCtrl decides only which template name is used.
        if (htCtrl["sys_assignedto"] == null)
        {
            if (SysDA.GetSettingValue("appemailautoassignenduserflag", this.Application) == "true" &&
                (strAssignedto != strAssignedtoNew || strAssignedtoanalgroup != strAssignedtoanalgroupNew) &&
                (strEndUserName != "" && strEndUserMail != ""))
            {
                LayUtil.SendOutEmail(this.Application, "req_autoassign_enduser", strEndUserMail, "", strEndUserName, "request", strReqId, strReqClass, RequestDA.GetReqMailCmd(strReqId));
            }
        }
        else
        {
            if (SysDA.GetSettingValue("appemailassignenduserflag", this.Application) == "true")
            {
                if (strAssignedto != strAssignedtoNew || strAssignedtoanalgroup != strAssignedtoanalgroupNew)
                {
                    if (strEndUserName != "" && strEndUserMail != "")
                    {
                        LayUtil.SendOutEmail(this.Application, "req_assign_enduser", strEndUserMail, "", strEndUserName, "request", strReqId, strReqClass, RequestDA.GetReqMailCmd(strReqId));
                    }
                }
            }
        }

        // Send email to end user when priority changed
        if (!bAdd)
        {
            // On an update, the stored priority is compared with the posted dropdown value. The
            // end-user mail depends on the setting, while UpdReqEmail runs on every change.
            if (htCtrl["sys_requestpriority"] != null)
            {
                string originalValue = GetValue("sys_requestpriority");
                string currentValue = GetUserInputDD("sys_requestpriority");
                if (originalValue != currentValue)
                {
                    if (SysDA.GetSettingValue("appemaileuserchangestatus", this.Application) == "true")
                        LayUtil.SendOutEmail(this.Application, "req_changepriority_enduser", strEndUserMail, "", strEndUserName, "request", strReqId, strReqClass, RequestDA.GetReqMailCmd(strReqId));

                    RequestDA.UpdReqEmail(strReqId);
                }
            }
        }

        // Delete current tasks, add new tasks
        // if the request type has template tasks
        string strTemplateid = "";
        // ViewState["sys_requesttype_id"] must be set at this point, or ToString throws. Tasks are
        // rebuilt when the posted request type differs from it, or when a template id is held in
        // ViewState.
        if (ViewState["templateid"] != null)
            strTemplateid = ViewState["templateid"].ToString();

        if (ViewState["sys_requesttype_id"].ToString() != GetUserInputText("sys_requesttype_id") ||
            !string.IsNullOrEmpty(strTemplateid))
        {
            // check tasks
            DataSet dsTemp = TaskDA.GetReqTypeTasks(GetUserInputText("sys_requesttype_id"));
            // Existing tasks are cleared only when the new type has template tasks, so a type
            // without a template keeps the current tasks. Each failure only shows a message and
            // the method goes on to the next step.
            if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
            {
                if (!RequestDA.ClearReqTasks(strReqId))
                {
                    ShowMsg("Failed to delete existing " + this.Application["appactionterm"] + "s.");
                }
                if (!CreateTasksFromTemplate(GetUserInputText("sys_requesttype_id")))
                {
                    ShowMsg("Failed to create " + this.Application["appactionterm"] + "s from template.");
                }
            }      
        }

    }

    /// <summary>
    /// Copies a request type's template tasks into the action table for the request in ViewState.
    /// It returns false only when that id is not numeric or the action column list cannot be
    /// loaded. Otherwise it returns true, even if some inserts fail.
    /// </summary>
    private bool CreateTasksFromTemplate(string strReqTypeId)
    {
        string strReqId = ViewState["sys_request_id"].ToString();
        // The id is written directly into the VALUES text below, so it must be numeric before any
        // SQL is built.
        if (!LayUtil.IsNumeric(strReqId))
        {
            return false;
        }
        
        // Maps each template sys_action_id to the new action id. Example: template tasks 10 and 11
        // inserted as 501 and 502 give {"10":"501","11":"502"}. A template rule "11 depends on 10"
        // then becomes InsRealDpd("502","501").
        Hashtable htActions = new Hashtable();
        DataSet dsTasks = TaskDA.GetReqTypeTasks(strReqTypeId);
        if (dsTasks != null && dsTasks.Tables.Count > 0 && dsTasks.Tables[0].Rows.Count > 0)
        {
            DataSet dsTblCols = DataDesignDA.GetTblCol("action");
            if (dsTblCols == null || dsTblCols.Tables.Count <= 0 || dsTblCols.Tables[0].Rows.Count <= 0)
            {
                LayUtil.LogInfo(LayUtil.LogType.Error, "Create Tasks From Template", "Failed to get action table columns type", DateTime.Now);
                return false;
            }

            // First pass: one INSERT per template row. Every new task gets sys_action_createdfrom
            // NULL and this request's id.
            foreach (DataRow dr in dsTasks.Tables[0].Rows)
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "";
                cmd.CommandType = CommandType.Text;
                StringBuilder cmdText = new StringBuilder();
                StringBuilder cmdValue = new StringBuilder();

                cmdText.Append("INSERT INTO [action](sys_action_createdfrom, sys_request_id ");
                cmdValue.Append(" VALUES(NULL, " + strReqId);

                foreach (DataRow drCol in dsTblCols.Tables[0].Rows)
                {
                    string strCol = drCol["ColName"].ToString();
                    string strType = drCol["ColType"].ToString();

                    // The listed columns are never copied from the template. The new row's own id
                    // comes from SCOPE_IDENTITY instead.
                    if (strCol == "sys_action_id" ||
                        strCol == "sys_actiondepends_id" || strCol == "sys_requesttype_id" ||
                        strCol == "sys_schedule_id")
                        continue;

                    string strVal = "";
                    // A column named in the metadata but missing from the template row makes the
                    // indexer throw. The catch leaves strVal empty, so that column is left out of
                    // the INSERT, the same as a column with an empty value.
                    try
                    {
                        strVal = dr[strCol].ToString();
                    }
                    catch (Exception)
                    {
                        // Ignore
                    }
                    
                    if (strVal == "")
                        continue;

                    // Example with one copied column and request 42: "INSERT INTO
                    // [action](sys_action_createdfrom, sys_request_id ,sys_username) VALUES(NULL,
                    // 42,@sys_username)". Template values only ever go in as parameters.
                    cmdText.Append(",");
                    cmdText.Append(strCol);
                    cmdValue.Append(",");
                    cmdValue.Append("@" + strCol);

                    SqlParameter sqlParam = new SqlParameter();
                    sqlParam.ParameterName = "@" + strCol;
                    sqlParam.Direction = ParameterDirection.Input;

                    // Columns typed "DateTime" in the metadata are parsed from the template's
                    // string. A value that does not parse throws FormatException out of this
                    // method.
                    if (strType == "DateTime")
                    {
                        sqlParam.Value = DateTime.Parse(strVal);
                    }
                    else
                    {
                        sqlParam.Value = strVal;
                    }
                    cmd.Parameters.Add(sqlParam);
                }

                cmdText.Append(")");
                cmdValue.Append(")");

                // Both statements run as one batch, so SCOPE_IDENTITY returns the identity created
                // by this INSERT. The BigInt output parameter carries that identity back.
                cmd.CommandText = cmdText.Append(cmdValue.ToString()).ToString() + "; SET @sys_inserted_action_id = SCOPE_IDENTITY()";
                SqlParameter newIdParam = new SqlParameter("@sys_inserted_action_id", SqlDbType.BigInt);
                newIdParam.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(newIdParam);
                // A failed insert adds no map entry, so the second pass skips that task and any
                // dependency that points at it. Two template rows with the same sys_action_id
                // would make Hashtable.Add throw.
                if (LayUtilDA.RunSqlCmd(cmd))
                {
                    // The id of the task just inserted comes back from the same command.
                    string strNewTaskId = Convert.ToString(newIdParam.Value);
                    htActions.Add(dr["sys_action_id"].ToString(), strNewTaskId);
                }
            }

            // Create task depends, update dates
            foreach (DataRow dr in dsTasks.Tables[0].Rows)
            {
                // Second pass. A template task whose insert failed has no entry in the map and
                // is skipped.
                string strOldTaskId = dr["sys_action_id"].ToString();
                if (htActions[strOldTaskId] == null)
                {
                    continue;
                }
                string strNewTaskId = htActions[strOldTaskId].ToString();

                // If there are depends, create task depends
                DataSet dsDepends = TaskDA.GetTemplateDependedAction(strOldTaskId);
                // Tasks that depend on others get dependency rows only, and their dates are not
                // set here. A task they depend on that is not in the map is skipped.
                if (dsDepends != null && dsDepends.Tables.Count > 0 && dsDepends.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr1 in dsDepends.Tables[0].Rows)
                    {
                        if (htActions[dr1["sys_actiondependson_id"].ToString()] == null)
                        {
                            continue;
                        }
                        string strDependsActionId = htActions[dr1["sys_actiondependson_id"].ToString()].ToString();
                        TaskDA.InsRealDpd(strNewTaskId, strDependsActionId);
                    }
                    continue;
                }

                // If no depends, set the dates from the priority
                {
                    // The new row is read back to get its priority, request id and assigned user
                    // for the date and mail steps.
                    DataSet dsTask = RequestDA.GetActionById(strNewTaskId);
                    if (dsTask != null && dsTask.Tables.Count > 0 && dsTask.Tables[0].Rows.Count > 0)
                    {
                        DataRow drTask = dsTask.Tables[0].Rows[0];
                        // The SLA clock starts now, and the same moment is stored as
                        // sys_actiondate.
                        DateTime dtActionDate = DateTime.Now;

                        SqlCommand cmd = new SqlCommand();
                        cmd.CommandText = "";
                        cmd.CommandType = CommandType.Text;
                        StringBuilder cmdText = new StringBuilder();

                        cmdText.Append("UPDATE [action] SET sys_actiondate=@sys_actiondate ");

                        SqlParameter sqlParam = new SqlParameter();
                        sqlParam.ParameterName = "@sys_actiondate";
                        sqlParam.Direction = ParameterDirection.Input;
                        sqlParam.Value = dtActionDate;
                        cmd.Parameters.Add(sqlParam);

                        // The priority's four hour values are read only when they are numeric. A
                        // missing priority, or a non-numeric value, leaves the hour at 0, and that
                        // column is then written as NULL.
                        string strActionPriority = drTask["sys_actionpriority"].ToString();
                        DataSet dsActionPriority = null;
                        if (strActionPriority != "")
                        {
                            dsActionPriority = LibPriorityDA.GetPriorityInfo(strActionPriority);
                        }

                        double dResolve = 0;
                        double dEscalate1 = 0;
                        double dEscal2ate2 = 0;
                        double dEscalate3 = 0;

                        if (dsActionPriority != null && dsActionPriority.Tables.Count>0 && dsActionPriority.Tables[0].Rows.Count>0) {
                            DataRow dr1 = dsActionPriority.Tables[0].Rows[0];

                            if (LayUtil.IsNumeric(dr1["sys_resolvehours"].ToString()))
                            {
                                dResolve = Double.Parse(dr1["sys_resolvehours"].ToString());
                            }

                            if (LayUtil.IsNumeric(dr1["sys_escalate1hours"].ToString()))
                            {
                                dEscalate1 = Double.Parse(dr1["sys_escalate1hours"].ToString());
                            }

                            if (LayUtil.IsNumeric(dr1["sys_escalate2hours"].ToString()))
                            {
                                dEscal2ate2 = Double.Parse(dr1["sys_escalate2hours"].ToString());
                            }

                            if (LayUtil.IsNumeric(dr1["sys_escalate3hours"].ToString()))
                            {
                                dEscalate3 = Double.Parse(dr1["sys_escalate3hours"].ToString());
                            }
                        }

                        string strActionDate = dtActionDate.ToString();

                        // LoadSus fills listSus, which GetDurationTime reads below. It is called
                        // only when some hour value is non-zero, so listSus is always loaded
                        // before any of the four calls that use it.
                        if (dResolve != 0 || dEscalate1 != 0 || dEscal2ate2 != 0 || dEscalate3 != 0)
                        {
                            LoadSus(drTask["sys_request_id"].ToString(), "", strActionDate);
                        }

                        if (dResolve != 0)
                        {
                            // Hours become whole minutes, so 1.5 h gives TimeSpan(0, 90, 0). The
                            // cast drops fractions, so 0.01 h (0.6 min) becomes a zero span.
                            TimeSpan tsSLAResolve = new TimeSpan(0, (int)(dResolve * 60), 0);
                            // Get due, which is startdate plus sla wothin business time
                            string strSLATime = RequestDA.GetDurationTime(strActionDate, tsSLAResolve, listSus);
                            // An empty result from GetDurationTime is written as NULL instead of
                            // being parsed.
                            if (strSLATime != "")
                            {
                                cmdText.Append(", [sys_resolve]=@sys_resolve");
                                sqlParam = new SqlParameter();
                                sqlParam.ParameterName = "@sys_resolve";
                                sqlParam.Direction = ParameterDirection.Input;
                                sqlParam.Value = DateTime.Parse(strSLATime); ;
                                cmd.Parameters.Add(sqlParam);
                            }
                            else
                            {
                                cmdText.Append(", [sys_resolve]=NULL");
                            }
                        }
                        else
                        {
                            cmdText.Append(", [sys_resolve]=NULL");
                        }
                        // Escalate 1
                        if (dEscalate1 != 0)
                        {
                            // Escalation levels 1 to 3 repeat the resolve logic, each adding
                            // either a parameter or NULL for its own column.
                            TimeSpan tsSLAEscalate1 = new TimeSpan(0, (int)(dEscalate1 * 60), 0);
                            string strSLATime = RequestDA.GetDurationTime(strActionDate, tsSLAEscalate1, listSus);
                            if (strSLATime != "")
                            {
                                cmdText.Append(", [sys_escalate1]=@sys_escalate1");
                                sqlParam = new SqlParameter();
                                sqlParam.ParameterName = "@sys_escalate1";
                                sqlParam.Direction = ParameterDirection.Input;
                                sqlParam.Value = DateTime.Parse(strSLATime); ;
                                cmd.Parameters.Add(sqlParam);
                            }
                            else
                            {
                                cmdText.Append(", [sys_escalate1]=NULL");
                            }
                        }
                        else
                        {
                            cmdText.Append(", [sys_escalate1]=NULL");
                        }
                        // Escalate 2
                        if (dEscal2ate2 != 0)
                        {
                            TimeSpan tsSLAEscalate2 = new TimeSpan(0, (int)(dEscal2ate2 * 60), 0);
                            string strSLATime = RequestDA.GetDurationTime(strActionDate, tsSLAEscalate2, listSus);
                            if (strSLATime != "")
                            {
                                cmdText.Append(", [sys_escalate2]=@sys_escalate2");
                                sqlParam = new SqlParameter();
                                sqlParam.ParameterName = "@sys_escalate2";
                                sqlParam.Direction = ParameterDirection.Input;
                                sqlParam.Value = DateTime.Parse(strSLATime); ;
                                cmd.Parameters.Add(sqlParam);
                            }
                            else
                            {
                                cmdText.Append(", [sys_escalate2]=NULL");
                            }
                        }
                        else
                        {
                            cmdText.Append(", [sys_escalate2]=NULL");
                        }
                        // Escalate 3
                        if (dEscalate3 != 0)
                        {
                            TimeSpan tsSLAEscalate3 = new TimeSpan(0, (int)(dEscalate3 * 60), 0);
                            string strSLATime = RequestDA.GetDurationTime(strActionDate, tsSLAEscalate3, listSus);
                            if (strSLATime != "")
                            {
                                cmdText.Append(", [sys_escalate3]=@sys_escalate3");
                                sqlParam = new SqlParameter();
                                sqlParam.ParameterName = "@sys_escalate3";
                                sqlParam.Direction = ParameterDirection.Input;
                                sqlParam.Value = DateTime.Parse(strSLATime); ;
                                cmd.Parameters.Add(sqlParam);
                            }
                            else
                            {
                                cmdText.Append(", [sys_escalate3]=NULL");
                            }
                        }
                        else
                        {
                            cmdText.Append(", [sys_escalate3]=NULL");
                        }

                        // The WHERE clause uses the id of the row just read back, which is the new
                        // task. The result of RunSqlCmd is not checked.
                        cmdText.Append(" WHERE [sys_action_id]=@sys_action_id");
                        sqlParam = new SqlParameter();
                        sqlParam.ParameterName = "@sys_action_id";
                        sqlParam.Direction = ParameterDirection.Input;
                        sqlParam.Value = drTask["sys_action_id"].ToString();
                        cmd.Parameters.Add(sqlParam);

                        cmd.CommandText = cmdText.ToString();
                        LayUtilDA.RunSqlCmd(cmd);

                        // Email, mail to users who are assigned tasks after task created
                        string strUserName = drTask["sys_username"].ToString();
                        // A task is mailed to its user only when it has a username, the user has
                        // an email and the request id is numeric. Tasks that have dependencies
                        // never reach this step.
                        if (strUserName != "")
                        {
                            DataSet dsUserEMail = UserDA.GetUserInfo(strUserName);
                            if (dsUserEMail != null && dsUserEMail.Tables.Count > 0 && dsUserEMail.Tables[0].Rows.Count > 0)
                            {
                                string strUserEMail = dsUserEMail.Tables[0].Rows[0]["sys_email"].ToString();
                                if (strUserEMail != "" && LayUtil.IsNumeric(drTask["sys_request_id"].ToString()))
                                {
                                    LayUtil.SendOutEmail(this.Application, "action_assign_notify", strUserEMail, strUserName, "", "request", drTask["sys_request_id"].ToString(), "", RequestDA.GetReqActionMailCmd(strNewTaskId));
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
    /// Returns true only when CheckInput and SaveData both succeed. The history and mail processing
    /// in ProcessUpdReq runs only when HistFlag is set. Callers redirect only on a true result.
    /// </summary>
    private bool SaveReqData()
    {
        if (!CheckInput())
            return false;

        if (SaveData())
        {
            if (HistFlag)
            {
                ProcessUpdReq();
                // Stores a link back to this request in ButtonBack so a later page can return to
                // it.
                Session["ButtonBack"] = "EReqInfo.aspx?sys_request_id=" + ViewState["sys_request_id"];
                return true;
            } 
            else if (!HistFlag)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the list URL saved in the session if there is one. Otherwise it builds the end user's
    /// own request list, which requires Session["User"] to be set.
    /// </summary>
    private string GetListURL()
    {
        string s = "";
        if (Session["ReqList"] != null)
        {
            s = Session["ReqList"].ToString();
        }
        else
        {
            s = "EUserRequest.aspx?user=" + Session["User"].ToString();
        }
        return s;
    }        

    /// <summary>
    /// When strReqClass is set and the class has rows, any row with sys_formgenerator "1" redirects
    /// to a rebuilt dynamic form without saving. If the class lookup returns nothing, the user goes
    /// back to the list, also unsaved. The single-argument Response.Redirect ends the response, so
    /// code after a redirect does not run.
    /// </summary>
    protected void sys_button1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        bool bSubmit = true;
        // Reset form for dynamic dropdown
        if (strReqClass != "")
        {
            DataSet ds = LibReqClassDA.GetReqClassAllInfo(strReqClass);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    string strNotes = "";
                    string strTypeId = "";

                    // The notes and type id are taken from the posted form. The class is found
                    // from the hidden request-type field. Only the notes are URL-encoded; the type
                    // id is appended unchanged.
                    if (dr["sys_formgenerator"].ToString() == "1")
                    {
                        foreach (XmlElement xmlEle in xmlForm.DocumentElement.ChildNodes)
                        {
                            if (xmlEle.InnerText == "sys_notes")
                            {
                                strNotes = GetUserInput(xmlEle);
                            }
                            if (xmlEle.InnerText == "sys_requesttype_id")
                            {
                                strTypeId = GetUserInput(xmlEle);
                            }
                        }

                        DataSet dsType = LibReqTypeDA.GetReqTypeInfo(this.sys_requesttype_idH.Text);
                        string strClass = "";
                        if (dsType != null && dsType.Tables.Count > 0 && dsType.Tables[0].Rows.Count > 0)
                        {
                            strClass = dsType.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
                        }

                        if (strClass != "")
                        {
                            Response.Redirect("EReqInfo.aspx?reqclass=" + strClass + "&sys_notes=" + Server.UrlEncode(strNotes)
                                + "&sys_requesttype_id=" + strTypeId + "&DynamicFrm=DynamicFrmGen");
                        }
                        else
                        {
                            // When no class is found, the page stays open with a message and the
                            // save below is skipped.
                            bSubmit = false;
                            ShowRqMsg("Couldn't find the class for selected request type " + strTypeId);
                        }
                    }

                }
            }
            else
            {     
                // Analyst return
                Response.Redirect(GetListURL());
            }
        }

        // The normal path: save, and on success return to the list.
        if (bSubmit)
        {
            if (SaveReqData())
                Response.Redirect(GetListURL());
        }
    }

    /// <summary>
    /// Saves first, then opens the status-change page for the same request. For a new request,
    /// ProcessUpdReq is what stores its id in ViewState.
    /// </summary>
    protected void sys_button4_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            Response.Redirect("EReqChgStatus.aspx?sys_request_id=" + ViewState["sys_request_id"]);
        }
    }

    /// <summary>
    /// Leaves for the list without saving.
    /// </summary>
    protected void sys_button2_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Analyst return
        Response.Redirect(GetListURL());
    }

    /// <summary>
    /// Saves, then opens the attachments page for the request.
    /// </summary>
    protected void sys_button6_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            Response.Redirect("ReqAttach.aspx?sys_request_id=" + ViewState["sys_request_id"]);
        }
    }

    protected void sys_button7_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            // Saves, then opens the comment page, passing strCommentHtml and the request id in the
            // query string.
            Response.Redirect("EReqComment.aspx?CommentHTML=" + strCommentHtml + "&sys_request_id=" + ViewState["sys_request_id"]);
        }
    }

    /// <summary>
    /// Adds a blank item first, then one item per list row, using the row text as both text and
    /// value. On a new request the last row with a non-empty isdefault becomes selected. If there
    /// is none, index 0 (the blank item) is used. When the list is empty, only the blank item is
    /// added and no selection is set.
    /// </summary>
    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty)
    {
        DataSet ds = LibComboDA.GetSubItemList(strList);

        Infragistics.Web.UI.ListControls.DropDownItem ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("", "");
        dd.Items.Add(ddItem);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // Look for default dropdown item
            bool bDefExist = false;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ddItem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["listitem"].ToString(), dr["listitem"].ToString());
                dd.Items.Add(ddItem);

                // Setup initial selected value for add form
                if (ViewState["sys_request_id"].ToString() == "")
                {
                    if (dr["isdefault"].ToString() != "")
                    {
                        bDefExist = true;
                        dd.SelectedValue = dr["listitem"].ToString();
                    }
                }
            }

            // Set selected first item
            if (ViewState["sys_request_id"].ToString() == "")
            {
                if (!bDefExist)
                {
                    dd.SelectedItemIndex = 0;
                }
            }
            else
            {
                // For an existing request no default applies, and the value is reset to match the
                // blank item.
                dd.SelectedValue = "";
            }
        }
    }

    /// <summary>
    /// Adds "(None)" with an empty value, then one item per impact with its id as the value. An
    /// empty strVal selects "(None)"; otherwise the item with that id is selected.
    /// </summary>
    private void SetDDImpact(WebDropDown dd, string strVal)
    {
        DataSet ds = LibImpactDA.GetItemInfo("");
        Infragistics.Web.UI.ListControls.DropDownItem ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        dd.Items.Add(ddItem);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ddItem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_impact"].ToString(), dr["sys_impact_id"].ToString());
                dd.Items.Add(ddItem);
            }
        }

        if (strVal == "")
            dd.SelectedItemIndex = 0;
        else
            dd.SelectedValue = strVal;
    }

    /// <summary>
    /// Uses the same pattern as SetDDImpact, with urgency names as text and urgency ids as values.
    /// </summary>
    private void SetDDUrgency(WebDropDown dd, string strVal)
    {
        DataSet ds = LibUrgencyDA.GetItemInfo("");
        Infragistics.Web.UI.ListControls.DropDownItem ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        dd.Items.Add(ddItem);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ddItem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_urgency"].ToString(), dr["sys_urgency_id"].ToString());
                dd.Items.Add(ddItem);
            }
        }

        if (strVal == "")
            dd.SelectedItemIndex = 0;
        else
            dd.SelectedValue = strVal;
    }

    /// <summary>
    /// Uses the same pattern as SetDDImpact, with IT service names as text and IT service ids as
    /// values.
    /// </summary>
    private void SetDDITService(WebDropDown dd, string strVal)
    {
        DataSet ds = LibITServiceDA.GetItemInfo("");
        Infragistics.Web.UI.ListControls.DropDownItem ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        dd.Items.Add(ddItem);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ddItem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_itservice"].ToString(), dr["sys_itservice_id"].ToString());
                dd.Items.Add(ddItem);
            }
        }

        if (strVal == "")
            dd.SelectedItemIndex = 0;
        else
            dd.SelectedValue = strVal;
    }

    /// <summary>
    /// Get selected request type dropdown based on depth
    /// </summary>
    /// <param name="nDepth">Depth level of drop down</param>
    /// <returns></returns>
    private string GetReqTypeDD(int nDepth)
    {
        // The dropdowns are found inside phCtrls by name: ddsys_requesttype_id1,
        // ddsys_requesttype_id2 and so on. A missing control, or one with nothing selected, yields
        // "".
        string strRet = "";
        Control tctrl = phCtrls;
        WebDropDown dd = (WebDropDown)tctrl.FindControl("ddsys_requesttype_id" + nDepth.ToString());
        if (dd != null && dd.SelectedItem != null)
        {
            strRet = dd.SelectedItem.Value;
        }
        else
        {
            strRet = "";
        }
        return strRet;
    } 

    /// <summary>
    /// Get parent type string for reqtype at nDepth
    /// </summary>
    /// <param name="nDepth">Depth level of drop down</param>
    /// <returns></returns>
    private string GetParentReqType(int nDepth)
    {
        // Joins the selected values of levels 1 to nDepth-1 with "/". Example: nDepth 3, with "A"
        // chosen at level 1 and "B" at level 2, gives "A/B". nDepth 1 gives "". An empty level
        // still adds its separator, as in "A/".
        string strParent = "";
        
        for (int i = 1; i < nDepth; i++)
        {
            if (i != 1)
                strParent += "/";
            
            strParent += GetReqTypeDD(i);
        }        
        return strParent;
    } 
}
