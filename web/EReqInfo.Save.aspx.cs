/*
 * Saves the end-user request form and carries out what follows from the save. SaveReqData runs
 * CheckInput, then SaveData, then ProcessUpdReq when HistFlag is set. SaveData calls
 * CheckBusinessRule, which rebuilds htBRVal and may set reqStatusChanged, and then inserts or
 * updates the request. ProcessUpdReq writes audit rows, sends assignment and priority e-mails, and
 * may rebuild the request's tasks through CreateTasksFromTemplate. The request id passes between
 * calls in ViewState["sys_request_id"]: it is empty for a new request until ProcessUpdReq stores
 * the id held in strNewRequestID, which SaveData's insert filled. The button handlers save and
 * redirect, and the two helpers at the end fill WebDropDown controls.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Text;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using System.Data.SqlClient;
using System.Collections.Generic;

public partial class EReqInfo : System.Web.UI.Page
{
    /// <summary>
    /// Evaluates every enabled business rule against the current input. A rule matches when its
    /// selection rows, each tested by MatchSel, all hold (AND) or any one holds (OR). A matching
    /// rule that has action rows sets bRule and writes its field/value pairs into htBRVal. A value
    /// that fails its existence or numeric check is skipped, and a field that already holds a value
    /// keeps it, so the earliest matching rule wins per field.
    /// </summary>
    public void CheckBusinessRule()
    {
        // The table is rebuilt on every call, so values from rules matched on an earlier save do
        // not carry over into this one.
        htBRVal = new Hashtable();

        DataSet ds = BusinessRuleDA.GetEnableReqBRList();
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow rowBR in ds.Tables[0].Rows)
            {
                string strID = rowBR["sys_businessrule_id"].ToString();
                string strLogic = rowBR["sys_businessrule_logic"].ToString();
                bool bAnd = false;

                // Only the exact text "AND" selects AND logic. Any other value, including an empty
                // one or "and", is treated as OR.
                if (strLogic == "AND")
                {
                    bAnd = true;
                }

                DataSet dsSel = BusinessRuleDA.GetBRSelList(strID);
                if (dsSel != null && dsSel.Tables.Count > 0 && dsSel.Tables[0].Rows.Count > 0)
                {
                    // The seed is the identity value of the chosen operator: true for AND and
                    // false for OR. Seeding OR with true would match every rule without testing
                    // anything.
                    bool bGo = false;
                    if (bAnd)
                    {
                        bGo = true;
                    }
                    foreach (DataRow rowSel in dsSel.Tables[0].Rows)
                    {
                        if (bAnd)
                        {
                            // Stops at the first failing selection, since AND can no longer be
                            // true. For selections that test true, true, then false, bGo goes
                            // true, true, false, and the loop breaks.
                            bGo = (bGo && MatchSel(rowSel));
                            if (!bGo)
                            {
                                break;
                            }
                        }
                        else
                        {
                            // Stops at the first selection that holds. A rule with no selection
                            // rows never reaches this loop, because the check above fails, so such
                            // a rule is never applied.
                            bGo = (bGo || MatchSel(rowSel));
                            if (bGo)
                            {
                                break;
                            }
                        }
                    }
                    if (bGo)
                    {
                        DataSet dsAction = BusinessRuleDA.GetBRActionList(strID);
                        if (dsAction != null && dsAction.Tables.Count > 0 && dsAction.Tables[0].Rows.Count > 0)
                        {
                            // bRule and the ViewState flag are set as soon as a matched rule has
                            // action rows, even if every action value is later skipped by the
                            // checks below.
                            bRule = true;
                            ViewState["bRule"] = "true";
                            foreach (DataRow rowAction in dsAction.Tables[0].Rows)
                            {
                                string strField = rowAction["sys_braction_field"].ToString();
                                string strValue = rowAction["sys_braction_value"].ToString();

                                // First write wins. This holds across rules and also for a field
                                // repeated within one rule's actions.
                                if (htBRVal[strField] == null)
                                {
                                    // Each known system field is checked against its lookup table.
                                    // A value that does not exist there skips only this action,
                                    // through continue; the rule's other actions are still
                                    // applied.
                                    if (strField == "sys_assignedto")
                                    {
                                        if (!UserDA.CheckExistUser(strValue))
                                        {
                                            continue;
                                        }
                                    }
                                    else if (strField == "sys_assignedtoanalgroup")
                                    {
                                        if (!UserDA.CheckExistAnaGrp(strValue))
                                        {
                                            continue;
                                        }
                                    }
                                    else if (strField == "sys_requesttype_id")
                                    {
                                        if (!LibReqTypeDA.CheckExist(strValue))
                                        {
                                            continue;
                                        }
                                    }
                                    else if (strField == "sys_requeststatus")
                                    {
                                        if (!LibReqStatusDA.CheckExistId(strValue))
                                        {
                                            continue;
                                        }
                                    }
                                    else if (strField == "sys_requestpriority")
                                    {
                                        if (!LibPriorityDA.CheckExistPri(strValue))
                                        {
                                            continue;
                                        }
                                    }
                                    else if (strField == "sys_urgency")
                                    {
                                        if (!LibUrgencyDA.CheckExistId(strValue))
                                        {
                                            continue;
                                        }
                                    }
                                    else if (strField == "sys_itservice")
                                    {
                                        if (!LibITServiceDA.CheckExistId(strValue))
                                        {
                                            continue;
                                        }
                                    }
                                    else if (strField == "sys_impact")
                                    {
                                        if (!LibImpactDA.CheckExistId(strValue))
                                        {
                                            continue;
                                        }
                                    }
                                    else if (strField.Length >= 4)
                                    {
                                        if (strField.Substring(0, 4) != "sys_")
                                        {
                                            // Only columns typed Integer or Decimal in the request
                                            // table design are checked. For example, "abc" aimed
                                            // at an Integer column is skipped, while text columns
                                            // accept any value.
                                            string strType = DataDesignDA.GetFieldType("request", strField);
                                            if (strType == "Integer" || strType == "Decimal")
                                            {
                                                if (!LayUtil.IsNumeric(strValue))
                                                {
                                                    continue;
                                                }
                                            }
                                        }
                                    }

                                    htBRVal[strField] = strValue;
                                    //Notification of request status change trigerred by business rule
                                    if (strField == "sys_requeststatus") {
                                        // Recorded only when the status value is actually stored.
                                        // SaveData's update branch reads this field to send the
                                        // status-change e-mail.
                                        reqStatusChanged = strValue;
                                    }
                                }
                            }
                            // Written only when some matched rule had actions. When no rule
                            // applies, ViewState["htBRVal"] keeps whatever it held before.
                            ViewState["htBRVal"] = htBRVal;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// When both an assignee and an analyst group are entered and UserDA reports that the user is
    /// not in the group, one of the two H text boxes is cleared. If business rules did not set the
    /// group, the group box is cleared and the user is kept. If rules did set the group, the user
    /// box is cleared so the rule's group stands.
    /// </summary>
    private void VerifyAssignedTo()
    {
        string strAssignedTo = GetUserInputText("sys_assignedto");
        string strUserGrp = GetUserInputText("sys_assignedtoanalgroup");

        if (strAssignedTo != "" && strUserGrp != "")
        {
            if (!UserDA.IfUserInGrp(strAssignedTo, strUserGrp))
            {
                if (htBRVal["sys_assignedtoanalgroup"] == null)
                {
                    sys_assignedtoanalgroupH.Text = "";
                }
                else
                {
                    sys_assignedtoH.Text = "";
                }
            }
        }
    }

    // The id of the request this page has just inserted, as the insert itself returned it.
    private string strNewRequestID = "";

    /// <summary>
    /// Inserts a new request when ViewState holds no id and updates the existing one otherwise.
    /// Returns the result of RunSqlCmd and shows a message on failure.
    /// </summary>
    private bool SaveData()
    {
        SqlCommand sql;
        bool bReturn = true;
        string strID = "";
        // A missing ViewState entry and an empty one both mean "new request".
        if (ViewState["sys_request_id"] != null)
        {
            strID = ViewState["sys_request_id"].ToString();
        }

        if (strID == "")
        {
            string strCheck = "Select Top 20 * From [request] order by sys_request_id desc";
            DataSet dsCheck = LayUtilDA.GetDSSQL(strCheck);
            bool bWriteDB = true;

            if (bWriteDB)
            {
                // Business rules are evaluated before the insert command is built, so htBRVal
                // holds this save's rule values at that point.
                CheckBusinessRule();

                sql = GetInsCmd();
                // SCOPE_IDENTITY in the same batch returns the identity made by this insert in
                // this scope, not one made by a trigger or by another session's insert.
                sql.CommandText += "; SET @sys_new_request_id = SCOPE_IDENTITY()";
                sql.Parameters.Add("@sys_new_request_id", SqlDbType.BigInt).Direction = ParameterDirection.Output;
                bReturn = LayUtilDA.RunSqlCmd(sql);
                // If the batch did not set the output parameter, its value converts to an empty
                // string.
                strNewRequestID = Convert.ToString(sql.Parameters["@sys_new_request_id"].Value);
                // HistFlag tells SaveReqData to run ProcessUpdReq after this save returns true.
                HistFlag = true;

                //get the newly created request
                // The new request is read by the id its own insert returned. A failed insert
                // returns no id, reads no request and sends no creation e-mail.
                DataSet dsRq = RequestDA.GetReqById(strNewRequestID);
                if (dsRq.Tables.Count > 0)
                {
                    foreach (DataRow rowRq in dsRq.Tables[0].Rows)
                    {
                        // Keeps the new row's request date and assignee in the session. If several
                        // rows came back, the last one's values are the ones kept.
                        Session["chkRqdate"] = rowRq["sys_requestdate"].ToString();
                        Session["assignedto"] = rowRq["sys_assignedto"].ToString();
                    }
                }

                if (bReturn)
                {
                    DataRow rowReq = dsRq.Tables[0].Rows[0];
                    SendEmailRequestCreated(rowReq);
                }
            }

        }
        else
        {
            // The stored row is read before the rules run and before the update, so the
            // status-change e-mail receives the values the request held before this save.
            DataRow rowReq = RequestDA.GetReqById(strID).Tables[0].Rows[0];
            CheckBusinessRule();
            sql = GetUpdCmd();
            bReturn = LayUtilDA.RunSqlCmd(sql);

            // The e-mail goes out only when the update succeeded and a business rule set a status.
            // The field is then cleared so a later save does not send the same notification again.
            if(bReturn && !string.IsNullOrEmpty(reqStatusChanged)) {
                SendEmailRequestStatusChangeNotification(rowReq, reqStatusChanged);
                reqStatusChanged = string.Empty;
            }
        }

        if (!bReturn)
        {
            ShowMsg("Failed to Save data.");
        }

        return bReturn;
    }

    /// <summary>
    /// Post-save work. It fixes the id of a new request, writes field-level audit rows, sends the
    /// e-mails that the settings enable, and rebuilds tasks when the request type changed or a
    /// template id is set. Old values come from GetValue and new ones from the GetUserInput
    /// helpers, so it must run before the page reloads the stored values.
    /// </summary>
    private void ProcessUpdReq()
    {
        bool bAdd = false;
        string strID = "";
        if (ViewState["sys_request_id"] != null)
        {
            strID = ViewState["sys_request_id"].ToString();
        }

        if (strID == "")
        {
            // For a new request the id comes from strNewRequestID, which SaveData filled. Storing
            // it in ViewState makes later saves on this page take SaveData's update branch.
            bAdd = true;
            // On a new request, the id that SaveData's insert returned is stored so that later
            // buttons and the task builder use it.
            strID = strNewRequestID;
            ViewState["sys_request_id"] = strID;

            // When RequestDA.ReqInSus returns true for the new request, a suspension entry is
            // inserted starting at the entered request date, and RequestDA.UpdReqEsc is called for
            // the request.
            if (RequestDA.ReqInSus(strID))
            {
                RequestDA.ReqInsertSus(strID, GetUserInputDate("sys_requestdate"), "");
                RequestDA.UpdReqEsc(strID);
            }
        }

        // The setting is lowercased so that "True" or "TRUE" also turn on full text in audit rows.
        string PDFull = SysDA.GetSettingValue("securityauditproblemdescfull", Application).ToLower();

        if (!bAdd)
        {
            foreach (XmlElement xmlNode in xmlForm.DocumentElement.ChildNodes)
            {
                // && binds tighter than ||, so each length test guards its own Substring call.
                // Element names are matched without regard to case, so "Field3" and "SYS_notes"
                // both qualify.
                if (xmlNode.Name.Length >= 5 && xmlNode.Name.Substring(0, 5).ToLower() == "field"
                    || xmlNode.Name.Length >= 4 && xmlNode.Name.Substring(0, 4).ToLower() == "sys_")
                {
                    // These three time columns are never audited.
                    if (xmlNode.InnerText == "sys_request_hdmins" || xmlNode.InnerText == "sys_request_24mins" || xmlNode.InnerText == "sys_request_timespent")
                    {
                        continue;
                    }

                    string strOld = GetValue(xmlNode.InnerText);
                    string strNew = GetUserInput(xmlNode);
                    // Only fields whose value changed get an "Edited" audit row.
                    if (strOld != strNew)
                    {
                        if (htCols[xmlNode.InnerText] != null)
                        {
                            if (htCols[xmlNode.InnerText].ToString() == "Text")
                            {
                                // A new text value longer than the column size recorded in
                                // htColSize is replaced by a placeholder unless the setting is
                                // "true". For example, with size 50, a 60-character note is
                                // audited as "(Large Text Field Edit)". The old value is still
                                // written in full.
                                if (strNew.Length > int.Parse(htColSize[xmlNode.InnerText].ToString()))
                                {
                                    if (PDFull != "true")
                                    {
                                        strNew = "(Large Text Field Edit)";
                                    }
                                }
                            }
                            else if (htCols[xmlNode.InnerText].ToString() == "DateTime")
                            {
                                // Two date strings can differ in text yet parse to the same
                                // instant, for example when one carries a time part of midnight.
                                // Such pairs are skipped so formatting alone does not produce an
                                // audit row.
                                if (strOld != "" && strNew != "")
                                {
                                    if (DateTime.Compare(DateTime.Parse(strOld), DateTime.Parse(strNew)) == 0)
                                    {
                                        //date is the same
                                        continue;
                                    }
                                }
                            }
                        }

                        // The action text is passed with its single quotes included in the string.
                        RequestDA.InsReqAuditEUser(strID, DateTime.Now, Session["User"].ToString(), "'Edited'", xmlNode.InnerText, strOld, strNew);
                    }
                }
            }
        }
        else
        {
            foreach (XmlElement xmlNode in xmlForm.DocumentElement.ChildNodes)
            {
                if (xmlNode.Name.Length >= 5 && xmlNode.Name.Substring(0, 5).ToLower() == "field"
                    || xmlNode.Name.Length >= 4 && xmlNode.Name.Substring(0, 4).ToLower() == "sys_")
                {
                    if (xmlNode.InnerText == "sys_request_hdmins" || xmlNode.InnerText == "sys_request_24mins" || xmlNode.InnerText == "sys_request_timespent")
                    {
                        continue;
                    }

                    // On creation every non-empty field is audited as a change from the literal
                    // "<NULL>". Empty inputs are skipped, and no date comparison is needed.
                    string strOld = "<NULL>";
                    string strNew = GetUserInput(xmlNode);
                    if (strNew == "")
                    {
                        continue;
                    }

                    if (htCols[xmlNode.InnerText] != null)
                    {
                        if (htCols[xmlNode.InnerText].ToString() == "Text")
                        {
                            if (strNew.Length > int.Parse(htColSize[xmlNode.InnerText].ToString()))
                            {
                                if (PDFull != "true")
                                {
                                    strNew = "(Large Text Field Edit)";
                                }
                            }
                        }
                    }

                    RequestDA.InsReqAuditEUser(strID, DateTime.Now, Session["User"].ToString(), "'Created'", xmlNode.InnerText, strOld, strNew);
                }
            }
        }

        // strEUserMail stays empty when no end user was entered or no row was found. Both end-user
        // notifications below need it to be non-empty.
        string strEUserName = GetUserInputText("sys_eusername");
        string strEUserMail = "";
        if (strEUserName != "")
        {
            DataSet dsTmp = UserDA.GetEUserInfo(strEUserName);
            if (dsTmp != null && dsTmp.Tables.Count > 0 && dsTmp.Tables[0].Rows.Count > 0)
            {
                strEUserMail = dsTmp.Tables[0].Rows[0]["sys_email"].ToString();
            }
        }

        //notify the new request user group of unassigned requests
        if (bAdd)
        {
            // A new request that has neither an assignee nor a group in the H boxes goes to every
            // member of the configured group who has an e-mail address and whose Absence value is
            // "0". An empty setting turns this off.
            string strGroup = SysDA.GetSettingValue("appemailnewrequsergroup", Application);
            if (strGroup != "")
            {
                //send email out
                if (sys_assignedtoH.Text == "" && sys_assignedtoanalgroupH.Text == "")
                {
                    DataSet ds = UserDA.GetGrpUserMail(strGroup);
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            if (row["sys_email"].ToString() != "" && row["Absence"].ToString() == "0")
                            {
                                LayUtil.SendOutEmail(Application, "req_newunassigned_usergroup", row["sys_email"].ToString(), row["sys_username"].ToString(), "", "request", strID, strReqClass, RequestDA.GetReqMailCmd(strID));
                            }
                        }
                    }
                }
            }
        }


        string strOValUser = GetValue("sys_assignedto");
        string strNValUser = GetUserInputText("sys_assignedto");
        string strOValGroup = GetValue("sys_assignedtoanalgroup");
        string strNValGroup = GetUserInputText("sys_assignedtoanalgroup");
        //notification of assigh to user
        if (htCtrl["sys_assignedto"] == null)
        {
            if (bAdd)
            {
                if (SysDA.GetSettingValue("appemailautoassignuserflag", Application) == "true")
                {
                    if (strNValUser != "")
                    {
                        DataSet dsTmp = UserDA.GetUserInfo(strNValUser);
                        if (dsTmp != null && dsTmp.Tables.Count > 0 && dsTmp.Tables[0].Rows.Count > 0)
                        {
                            string strNValUserMail = dsTmp.Tables[0].Rows[0]["sys_email"].ToString();
                            if (strNValUserMail != "")
                            {
                                LayUtil.SendOutEmail(Application, "req_autoassign_user", strNValUserMail, strNValUser, "", "request", strID, strReqClass, RequestDA.GetReqMailCmd(strID));
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (SysDA.GetSettingValue("appemailassignuserflag", Application) == "true")
            {
                if (strOValUser != strNValUser)
                {
                    DataSet dsTmp = UserDA.GetUserInfo(strNValUser);
                    if (dsTmp != null && dsTmp.Tables.Count > 0 && dsTmp.Tables[0].Rows.Count > 0)
                    {
                        string strNValUserMail = dsTmp.Tables[0].Rows[0]["sys_email"].ToString();
                        if (strNValUserMail != "")
                        {
                            LayUtil.SendOutEmail(Application, "req_assign_user", strNValUserMail, strNValUser, "", "request", strID, strReqClass, RequestDA.GetReqMailCmd(strID));
                        }
                    }
                }
            }
        }

        //notification of assigh to user group
        if (htCtrl["sys_assignedtoanalgroup"] == null)
        {
            if (bAdd)
            {
                if (SysDA.GetSettingValue("appemailautoassignusergroupflag", Application) == "true")
                {
                    if (strNValGroup != "")
                    {
                        string strNValUserMail = "";
                        DataSet dsTmp;
                        // Inside this branch the flag is already "true", so the choice depends
                        // only on sys_assignedtoH. When no user is assigned, the group's addresses
                        // are fetched; otherwise GetReqGrpEMail is called with an empty group
                        // name.
                        if ((SysDA.GetSettingValue("appemailautoassignusergroupflag", Application) == "true") && (sys_assignedtoH.Text == ""))
                        {
                            dsTmp = RequestDA.GetReqGrpEMail(strNValGroup);
                        }
                        else
                        {
                            dsTmp = RequestDA.GetReqGrpEMail("");
                        }

                        if (dsTmp != null && dsTmp.Tables.Count > 0 && dsTmp.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow row in dsTmp.Tables[0].Rows)
                            {
                                strNValUserMail = row["sys_email"].ToString();
                                // Group members are mailed only when they have an address and
                                // their Absence value is "0".
                                if (strNValUserMail != "" && row["Absence"].ToString() == "0")
                                {
                                    LayUtil.SendOutEmail(Application, "req_autoassign_usergroup", strNValUserMail, row["sys_username"].ToString(), "", "request", strID, strReqClass, RequestDA.GetReqMailCmd(strID));
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (SysDA.GetSettingValue("appemailassignusergroupflag", Application) == "true")
            {
                if (strOValGroup != strNValGroup)
                {
                    string strNValUserMail = "";
                    DataSet dsTmp;
                    // Same choice as in the auto-assign branch. The flag was already checked
                    // above, so only an empty sys_assignedtoH selects the group's addresses.
                    if ((SysDA.GetSettingValue("appemailassignusergroupflag", Application) == "true") && (sys_assignedtoH.Text == ""))
                    {
                        dsTmp = RequestDA.GetReqGrpEMail(strNValGroup);
                    }
                    else
                    {
                        dsTmp = RequestDA.GetReqGrpEMail("");
                    }
                    if (dsTmp != null && dsTmp.Tables.Count > 0 && dsTmp.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in dsTmp.Tables[0].Rows)
                        {
                            strNValUserMail = row["sys_email"].ToString();
                            if (strNValUserMail != "" && row["Absence"].ToString() == "0")
                            {
                                LayUtil.SendOutEmail(Application, "req_assign_usergroup", strNValUserMail, row["sys_username"].ToString(), "", "request", strID, strReqClass, RequestDA.GetReqMailCmd(strID));
                            }
                        }
                    }
                }
            }
        }

        //notification of assigh to end user
        if (htCtrl["sys_assignedto"] == null)
        {
            if (SysDA.GetSettingValue("appemailautoassignenduserflag", Application) == "true")
            {
                if (strOValUser != strNValUser || strOValGroup != strNValGroup)
                {
                    if (strEUserName != "" && strEUserMail != "")
                    {
                        LayUtil.SendOutEmail(Application, "req_autoassign_enduser", strEUserMail, "", strEUserName, "request", strID, strReqClass, RequestDA.GetReqMailCmd(strID));
                    }
                }
            }
        }
        else
        {
            if (SysDA.GetSettingValue("appemailassignenduserflag", Application) == "true")
            {
                if (strOValUser != strNValUser || strOValGroup != strNValGroup)
                {
                    if (strEUserName != "" && strEUserMail != "")
                    {
                        LayUtil.SendOutEmail(Application, "req_assign_enduser", strEUserMail, "", strEUserName, "request", strID, strReqClass, RequestDA.GetReqMailCmd(strID));
                    }
                }
            }
        }

        //notify end user for change priority
        if (!bAdd && htCtrl["sys_requestpriority"] != null)
        {
            string strOPriority = GetValue("sys_requestpriority");
            string strNPriority = GetUserInputDD("sys_requestpriority");

            if (strOPriority != strNPriority)
            {
                if (SysDA.GetSettingValue("appemaileuserchangestatus", Application) == "true")
                {
                    LayUtil.SendOutEmail(Application, "req_changepriority_enduser", strEUserMail, "", strEUserName, "request", strID, strReqClass, RequestDA.GetReqMailCmd(strID));
                }

                // Called on every priority change, whether or not the e-mail setting is on.
                RequestDA.UpdReqEmail(strID);
            }
        }

        string strTemplateID = "";
        if (ViewState["templateid"] != null)
        {
            strTemplateID = ViewState["templateid"].ToString();
        }

        // ViewState must hold sys_requesttype_id here, because ToString is called on it directly.
        // Tasks are rebuilt when the type differs from that value or a template id is set. For
        // example, changing the type from A to B clears the existing tasks and creates B's
        // template tasks; if B has no template tasks, the existing tasks are left alone.
        if (ViewState["sys_requesttype_id"].ToString() != GetUserInputText("sys_requesttype_id") || !string.IsNullOrEmpty(strTemplateID))
        {
            DataSet ds = TaskDA.GetReqTypeTasks(GetUserInputText("sys_requesttype_id"));
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // A failure is reported and the step goes on: task creation runs even if clearing
                // failed.
                if (!RequestDA.ClearReqTasks(strID))
                {
                    ShowMsg("Failed to delete existing " + Application["appactionterm"] + "s.");
                }
                if (!CreateTasksFromTemplate(GetUserInputText("sys_requesttype_id")))
                {
                    ShowMsg("Failed to create " + Application["appactionterm"] + "s from template.");
                }
            }
        }
    }

    /// <summary>
    /// Copies each template task of the request type into the action table for this request,
    /// mapping each template action id to its new id in htAction. A second pass then links
    /// dependencies between the new actions. Actions without dependencies get an action date, SLA
    /// times from their priority, and an assignment e-mail. Returns false only for a non-numeric
    /// request id or missing action columns; it returns true even if some inserts fail.
    /// </summary>
    private bool CreateTasksFromTemplate(string strReqTypeId)
    {
        //validate request ID
        string strID = ViewState["sys_request_id"].ToString();
        // The id is concatenated directly into the INSERT text below, so only a numeric id is let
        // through.
        if (!LayUtil.IsNumeric(strID))
        {
            return false;
        }

        //Hash Table
        Hashtable htAction = new Hashtable();

        DataSet dsTask = TaskDA.GetReqTypeTasks(strReqTypeId);
        if (dsTask != null && dsTask.Tables.Count > 0 && dsTask.Tables[0].Rows.Count > 0)
        {
            DataSet dsTbl = DataDesignDA.GetTblCol("action");
            if (dsTbl == null || dsTbl.Tables.Count <= 0 || dsTbl.Tables[0].Rows.Count <= 0)
            {
                LayUtil.LogInfo(LayUtil.LogType.Info, "Create Tasks From Template", "Failed to get action table columns type", DateTime.Now);
                return false;
            }

            DataRow rowTask;

            SqlCommand sql;
            SqlParameter parm;
            StringBuilder cmdText, cmdValue;

            //create tasks
            foreach (DataRow row in dsTask.Tables[0].Rows)
            {
                rowTask = row;

                sql = new SqlCommand();
                sql.CommandText = "";
                sql.CommandType = CommandType.Text;

                cmdText = new StringBuilder();
                cmdValue = new StringBuilder();
                // Every insert starts with sys_action_createdfrom set to NULL and the request id.
                // The identity column, the dependency id, the request type and the schedule id are
                // never copied from the template.
                cmdText.Append("INSERT INTO [action](sys_action_createdfrom, sys_request_id ");
                cmdValue.Append(" VALUES(NULL, " + strID);
                foreach (DataRow rowCol in dsTbl.Tables[0].Rows)
                {
                    string strCol = rowCol["ColName"].ToString();
                    string strColType = rowCol["ColType"].ToString();

                    if (strCol != "sys_action_id" && strCol != "sys_actiondepends_id" && strCol != "sys_requesttype_id"
                        && strCol != "sys_schedule_id")
                    {
                        string strVal = "";
                        try
                        {
                            // The column list comes from the action table design, so a template
                            // row may lack a column. The exception then leaves strVal empty and
                            // the column is left out of the insert.
                            strVal = rowTask[strCol].ToString();
                        }
                        catch (Exception)
                        {
                            //no field in tasks
                        }

                        // Empty template values are left out, so the database applies its own
                        // default or NULL for that column.
                        if (strVal != "")
                        {
                            cmdText.Append(",");
                            cmdText.Append(strCol);
                            cmdValue.Append(",");
                            cmdValue.Append("@" + strCol);

                            parm = new SqlParameter();
                            parm.ParameterName = "@" + strCol;
                            parm.Direction = ParameterDirection.Input;
                            // DateTime columns are parsed into DateTime values. Every other type
                            // is sent as a string for the server to convert.
                            if (strColType == "DateTime")
                            {
                                parm.Value = DateTime.Parse(strVal);
                            }
                            else
                            {
                                parm.Value = strVal;
                            }

                            sql.Parameters.Add(parm);
                        }
                    }
                }
                cmdText.Append(")");
                cmdValue.Append(")");

                // For a template task whose only non-empty column is sys_actionpriority and a
                // request id of 42, the text becomes "INSERT INTO [action](sys_action_createdfrom,
                // sys_request_id ,sys_actionpriority) VALUES(NULL, 42,@sys_actionpriority)",
                // followed by the SET of the new id.
                sql.CommandText = cmdText.Append(cmdValue.ToString()).ToString() + "; SET @sys_inserted_action_id = SCOPE_IDENTITY()";
                SqlParameter newIdParam = new SqlParameter("@sys_inserted_action_id", SqlDbType.BigInt);
                newIdParam.Direction = ParameterDirection.Output;
                sql.Parameters.Add(newIdParam);

                //run sql command
                if (LayUtilDA.RunSqlCmd(sql))
                {
                    //save action ID for action dependence
                    string strNewActionID = Convert.ToString(newIdParam.Value);
                    // Keys are template action ids and values are the new action ids. Only inserts
                    // that succeeded are recorded, which is what the second pass relies on.
                    htAction.Add(rowTask["sys_action_id"].ToString(), strNewActionID);
                }
            }

            //dependence
            DateTime dt = DateTime.Now;
            foreach (DataRow row in dsTask.Tables[0].Rows)
            {
                rowTask = row;

                string strActionID = rowTask["sys_action_id"].ToString();
                // A template task whose insert failed in the first pass has no new id and is skipped.
                if (htAction[strActionID] == null)
                {
                    continue;
                }
                string strNewActionID = htAction[strActionID].ToString();

                // Each dependency row names the template task this one depends on. A link is
                // created only when that task was also inserted, so links to tasks that were not
                // copied are dropped.
                DataSet dsDependedAction = TaskDA.GetTemplateDependedAction(strActionID);
                if (dsDependedAction != null && dsDependedAction.Tables.Count > 0 && dsDependedAction.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow rowDepended in dsDependedAction.Tables[0].Rows)
                    {
                        if (htAction[rowDepended["sys_actiondependson_id"].ToString()] == null)
                        {
                            continue;
                        }
                        TaskDA.InsRealDpd(strNewActionID, htAction[rowDepended["sys_actiondependson_id"].ToString()].ToString());
                    }
                }
                else
                {
                    // A task with no dependency rows gets its action date set to now, plus resolve
                    // and escalation times, before the assignee is told.
                    DataSet ds = RequestDA.GetActionById(strNewActionID);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow rowAction = ds.Tables[0].Rows[0];
                        //set action date and SLA times
                        DateTime dt1 = DateTime.Now;

                        sql = new SqlCommand();
                        sql.CommandText = "";
                        sql.CommandType = CommandType.Text;

                        cmdText = new StringBuilder();
                        cmdValue = new StringBuilder();
                        cmdText.Append("UPDATE [action] SET sys_actiondate=@sys_actiondate ");
                        parm = new SqlParameter();
                        parm.ParameterName = "@sys_actiondate";
                        parm.Direction = ParameterDirection.Input;
                        parm.Value = dt1;
                        sql.Parameters.Add(parm);


                        string strAPri = rowAction["sys_actionpriority"].ToString();
                        DataSet dsPri = null;
                        if (strAPri != "")
                        {
                            // Without an action priority, dsPri stays null and all four hour
                            // values remain 0.
                            dsPri = LibPriorityDA.GetPriorityInfo(strAPri);
                        }

                        double iResTime = 0;
                        double iEscT1 = 0;
                        double iEscT2 = 0;
                        double iEscT3 = 0;

                        if (dsPri != null && dsPri.Tables.Count > 0 && dsPri.Tables[0].Rows.Count > 0)
                        {
                            DataRow rowPri = dsPri.Tables[0].Rows[0];
                            // A non-numeric or empty hours value stays 0, and a time of 0 is
                            // written as NULL below.
                            if (LayUtil.IsNumeric(rowPri["sys_resolvehours"].ToString()))
                            {
                                iResTime = Double.Parse(rowPri["sys_resolvehours"].ToString());
                            }
                            if (LayUtil.IsNumeric(rowPri["sys_escalate1hours"].ToString()))
                            {
                                iEscT1 = Double.Parse(rowPri["sys_escalate1hours"].ToString());
                            }
                            if (LayUtil.IsNumeric(rowPri["sys_escalate2hours"].ToString()))
                            {
                                iEscT2 = Double.Parse(rowPri["sys_escalate2hours"].ToString());
                            }
                            if (LayUtil.IsNumeric(rowPri["sys_escalate3hours"].ToString()))
                            {
                                iEscT3 = Double.Parse(rowPri["sys_escalate3hours"].ToString());
                            }
                        }

                        // The start time is passed as text in the current culture's format, and
                        // each computed time is parsed back with DateTime.Parse.
                        string strBD = dt1.ToString();

                        // When all four hour values are 0, no suspension data is loaded and all
                        // four times are set to NULL in the else branch.
                        if (iResTime != 0 || iEscT1 != 0 || iEscT2 != 0 || iEscT3 != 0)
                        {
                            //load suspension date
                            LoadSus(rowAction["sys_request_id"].ToString(), "", strBD);

                            if (iResTime != 0)
                            {
                                // Hours become whole minutes, with any fraction dropped. For
                                // example, 1.5 hours gives 90 minutes, and 0.01 hours gives 0.6
                                // minutes, which truncates to 0.
                                TimeSpan tsSla = new TimeSpan(0, (int)(iResTime * 60), 0);
                                string strTime = RequestDA.GetDurationTime(strBD, tsSla, listSus);

                                // An empty result from GetDurationTime writes NULL instead of a
                                // time.
                                if (strTime != "")
                                {
                                    cmdText.Append(", [sys_resolve]=@sys_resolve");
                                    parm = new SqlParameter();
                                    parm.ParameterName = "@sys_resolve";
                                    parm.Direction = ParameterDirection.Input;
                                    parm.Value = DateTime.Parse(strTime);
                                    sql.Parameters.Add(parm);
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

                            if (iEscT1 != 0)
                            {
                                TimeSpan tsSla = new TimeSpan(0, (int)(iEscT1 * 60), 0);
                                string strTime = RequestDA.GetDurationTime(strBD, tsSla, listSus);

                                if (strTime != "")
                                {
                                    cmdText.Append(", [sys_escalate1]=@sys_escalate1");
                                    parm = new SqlParameter();
                                    parm.ParameterName = "@sys_escalate1";
                                    parm.Direction = ParameterDirection.Input;
                                    parm.Value = DateTime.Parse(strTime);
                                    sql.Parameters.Add(parm);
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

                            if (iEscT2 != 0)
                            {
                                TimeSpan tsSla = new TimeSpan(0, (int)(iEscT2 * 60), 0);
                                string strTime = RequestDA.GetDurationTime(strBD, tsSla, listSus);

                                if (strTime != "")
                                {
                                    cmdText.Append(", [sys_escalate2]=@sys_escalate2");
                                    parm = new SqlParameter();
                                    parm.ParameterName = "@sys_escalate2";
                                    parm.Direction = ParameterDirection.Input;
                                    parm.Value = DateTime.Parse(strTime);
                                    sql.Parameters.Add(parm);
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

                            if (iEscT3 != 0)
                            {
                                TimeSpan tsSla = new TimeSpan(0, (int)(iEscT3 * 60), 0);
                                string strTime = RequestDA.GetDurationTime(strBD, tsSla, listSus);

                                if (strTime != "")
                                {
                                    cmdText.Append(", [sys_escalate3]=@sys_escalate3");
                                    parm = new SqlParameter();
                                    parm.ParameterName = "@sys_escalate3";
                                    parm.Direction = ParameterDirection.Input;
                                    parm.Value = DateTime.Parse(strTime);
                                    sql.Parameters.Add(parm);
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
                        }
                        else
                        {
                            cmdText.Append(", [sys_resolve]=NULL");
                            cmdText.Append(", [sys_escalate1]=NULL");
                            cmdText.Append(", [sys_escalate2]=NULL");
                            cmdText.Append(", [sys_escalate3]=NULL");
                        }

                        cmdText.Append(" WHERE [sys_action_id]=@sys_action_id");
                        parm = new SqlParameter();
                        parm.ParameterName = "@sys_action_id";
                        parm.Direction = ParameterDirection.Input;
                        parm.Value = rowAction["sys_action_id"].ToString();
                        sql.Parameters.Add(parm);

                        sql.CommandText = cmdText.ToString();

                        //run sql command
                        LayUtilDA.RunSqlCmd(sql);

                        string strAUserName = rowAction["sys_username"].ToString();

                        if (strAUserName != "")
                        {
                            DataSet dsTmp = UserDA.GetUserInfo(strAUserName);
                            if (dsTmp != null && dsTmp.Tables.Count > 0 && dsTmp.Tables[0].Rows.Count > 0)
                            {
                                string strEmail = dsTmp.Tables[0].Rows[0]["sys_email"].ToString();
                                if (strEmail != "")
                                {
                                    // The e-mail is sent only when the action row carries a
                                    // numeric request id and the assigned user has an address.
                                    if (LayUtil.IsNumeric(rowAction["sys_request_id"].ToString()))
                                    {
                                        LayUtil.SendOutEmail(Application, "action_assign_notify", strEmail, strAUserName, "", "request", rowAction["sys_request_id"].ToString(), "", RequestDA.GetReqActionMailCmd(strNewActionID));
                                    }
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
    /// Returns false when input validation or the save fails; otherwise it returns true.
    /// ProcessUpdReq runs only when HistFlag is set, and in that case the back button is pointed at
    /// this request's page.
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
                Session["ButtonBack"] = "EReqInfo.aspx?sys_request_id=" + ViewState["sys_request_id"];
                return true;
            }

            if (!HistFlag)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns to the list page kept in the session. Without one, it falls back to the current
    /// user's request list.
    /// </summary>
    private string GetListURL()
    {
        //List URL
        string strURL = "";

        if (Session["ReqList"] != null)
        {
            strURL = Session["ReqList"].ToString();
        }
        else
        {
            strURL = "EUserRequest.aspx?user=" + Session["User"].ToString();
        }

        return strURL;
    }

    /// <summary>
    /// When the request class uses the form generator, the page is reloaded for the class of the
    /// selected request type, carrying the notes and type in the URL. Response.Redirect ends the
    /// response, so the save below does not run. If the class lookup returns no data set, the user
    /// goes back to the list without saving. Any other case saves, then returns to the list.
    /// </summary>
    protected void sys_button1_Click(object sender, ImageClickEventArgs e)
    {
        bool bGo = true;
        if (strReqClass != "")
        {
            DataSet ds = LibReqClassDA.GetReqClassAllInfo(strReqClass);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    string strNotes = "";
                    string strRequestType = "";
                    if (row["sys_formgenerator"].ToString() == "1")
                    {
                        //DynamicFrmGen.aspx.cs
                        foreach (XmlElement xmlNode in xmlForm.DocumentElement.ChildNodes)
                        {
                            if (xmlNode.InnerText == "sys_notes")
                            {
                                strNotes = GetUserInput(xmlNode);
                            }
                            if (xmlNode.InnerText == "sys_requesttype_id")
                            {
                                strRequestType = GetUserInput(xmlNode);
                            }
                        }

                        // The class is looked up from the request type in the sys_requesttype_idH
                        // box, not from strRequestType read from the form.
                        DataSet dsTmp = LibReqTypeDA.GetReqTypeInfo(sys_requesttype_idH.Text);
                        string strRequestClass = "";
                        if (dsTmp != null && dsTmp.Tables.Count > 0 && dsTmp.Tables[0].Rows.Count > 0)
                        {
                            strRequestClass = dsTmp.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
                        }
                        if (strRequestClass != "")
                        {
                            // The values are URL-encoded because they come straight from user
                            // input.
                            Response.Redirect("EReqInfo.aspx?reqclass=" + HttpUtility.UrlEncode(strRequestClass) + "&sys_notes=" + HttpUtility.UrlEncode(strNotes) + "&sys_requesttype_id=" + HttpUtility.UrlEncode(strRequestType) + "&DynamicFrm=DynamicFrmGen");
                        }
                        else
                        {
                            bGo = false;
                            ShowRqMsg("Couldn't find the class for selected request type " + strRequestType);
                        }
                    }
                }
            }
            else
            {
                Response.Redirect(GetListURL());
            }
        }

        if (bGo == true)
        {
            if (SaveReqData())
            {
                Response.Redirect(GetListURL());
            }
        }
    }

    protected void sys_button4_Click(object sender, ImageClickEventArgs e)
    {
        // Saves, then opens the status-change page. For a new request, ProcessUpdReq has already
        // put the id into ViewState.
        if (SaveReqData())
        {
            Response.Redirect("EReqChgStatus.aspx?sys_request_id=" + ViewState["sys_request_id"]);
        }
    }

    protected void sys_button2_Click(object sender, ImageClickEventArgs e)
    {
        // Leaves for the list without saving.
        Response.Redirect(GetListURL());
    }

    protected void sys_button6_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            Response.Redirect("ReqAttach.aspx?sys_request_id=" + ViewState["sys_request_id"]);
        }
    }

    protected void sys_button7_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            // Saves, then opens the comment page, passing strCommentHtml and the request id.
            Response.Redirect("EReqComment.aspx?CommentHTML=" + strCommentHtml + "&sys_request_id=" + ViewState["sys_request_id"]);
        }
    }

    /// <summary>
    /// Fills a drop-down from a combo list, with an empty item first. When adding, an item with a
    /// non-empty isdefault is selected, and if several qualify the last one wins. With no default,
    /// the empty item is selected. When editing, the selection is set to the empty value.
    /// ViewState["sys_request_id"] must not be null here.
    /// </summary>
    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty)
    {
        DataSet ds = LibComboDA.GetSubItemList(strList);
        //add a empty item
        DropDownItem item = new DropDownItem("", "");
        dd.Items.Add(item);

        // When the list has no items, the drop-down holds only the empty item and no selection is
        // set.
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            bool bDefault = false;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                item = new DropDownItem(row["listitem"].ToString(), row["listitem"].ToString());
                dd.Items.Add(item);

                if (ViewState["sys_request_id"].ToString() == "")   //Add stage
                {
                    if (row["isdefault"].ToString() != "")
                    {
                        bDefault = true;
                        dd.SelectedValue = row["listitem"].ToString();
                    }
                }
            }

            if (ViewState["sys_request_id"].ToString() == "")   //Add stage
            {
                if (!bDefault)
                {
                    dd.SelectedItemIndex = 0;
                }
            }
            else
            {
                dd.SelectedValue = "";
            }
        }
    }

    /// <summary>
    /// Lists impacts by name with their id as the value, after a "(None)" item whose value is
    /// empty. An empty strVal selects "(None)", and any other value is selected by id.
    /// </summary>
    private void SetDDImpact(WebDropDown dd, string strVal)
    {
        DataSet ds = LibImpactDA.GetItemInfo("");
        DropDownItem item = new DropDownItem("(None)", "");
        dd.Items.Add(item);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                item = new DropDownItem(row["sys_impact"].ToString(), row["sys_impact_id"].ToString());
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
} 
