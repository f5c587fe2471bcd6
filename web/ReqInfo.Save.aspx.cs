/*
 * Saves a help desk request from this page's form and runs the steps around the save.
 * CheckBusinessRule runs the enabled business rules against the form input (each condition through
 * MatchSel) and keeps the winning field values in htBRVal, which ViewState carries across
 * postbacks. SaveReqData then validates the input, and SaveData inserts or updates the request
 * row. When the save succeeds, ProcessUpdReq writes audit rows, sends notification emails, marks
 * the response time and copies attachments from an incoming mail. For a new request, ProcessUpdReq
 * depends on SaveData having stored the inserted id in strNewRequestID first. PromptPopup and
 * LoadDefEscTime fill in and open the priority, escalation and task template dialogs.
 */
using System;
using System.Data;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Data.SqlClient;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;

public partial class Analyst_ReqInfo : System.Web.UI.Page
{
    //Check whether matches the selection condition
    bool MatchSel(DataRow dr)
    {
        string sys_brsel_field = dr["sys_brsel_field"].ToString();
        string sys_brsel_op = dr["sys_brsel_op"].ToString();
        // Only the rule value is lowercased here. The field value is lowercased just before the
        // comparison, so "is" and "contains" ignore case.
        string sys_brsel_value = (dr["sys_brsel_value"].ToString()).ToLower();
        bool bMatch = false;

        string strVal = "";

        // Company and client are not read from form controls. They come from the end user named in
        // sys_eusername. If no end user is found, the client id stays empty and that empty id is
        // what gets passed to the company lookup.
        if (sys_brsel_field == "sys_company_id" || sys_brsel_field == "sys_eclient_id")
        {
            string strEUser = GetUserInputText("sys_eusername");
            DataSet dsEUser = EUserDA.GetEUserInfo(strEUser);
            string strEClientId = "";
            if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
            {
                strEClientId = dsEUser.Tables[0].Rows[0]["sys_eclient_id"].ToString();
            }

            if (sys_brsel_field == "sys_eclient_id")
            {
                strVal = strEClientId;
            }
            else if (sys_brsel_field == "sys_company_id")
            {
                // The company condition is compared against the name returned for the end user's
                // client id, not against an id.
                strVal = UserDA.GetComNameFrmDeptId(strEClientId);
            }
        }
        else if (sys_brsel_field == "sys_requestclass_id")
        {
            // The request class comes from the page field strReqClass, not from a form control.
            strVal = strReqClass;
        }
        else if (sys_brsel_field == "sys_createdby")
        {
            strVal = GetValue(sys_brsel_field);
        }
        else if (sys_brsel_field == "sys_changestatus_date")
        {
            strVal = GetValue(sys_brsel_field);

            switch (sys_brsel_value)
            {
                case "1 Day":
                    sys_brsel_value = "1";
                    break;
                case "2 Days":
                    sys_brsel_value = "2";
                    break;
                case "3 Days":
                    sys_brsel_value = "3";
                    break;
                case "4 Days":
                    sys_brsel_value = "4";
                    break;
                case "5 Days":
                    sys_brsel_value = "5";
                    break;
                case "6 Days":
                    sys_brsel_value = "6";
                    break;
                case "7 Days":
                    sys_brsel_value = "7";
                    break;
                case "8 Days":
                    sys_brsel_value = "8";
                    break;
                case "9 Days":
                    sys_brsel_value = "9";
                    break;
                case "10 Days":
                    sys_brsel_value = "10";
                    break;
                case "Today":
                    sys_brsel_value = "0";
                    break;
            }
        }

        else if (sys_brsel_field == "euser_sys_ouname")
        {
            // The organisational unit comes from the end user's stored record. If the user is not
            // found, the value stays empty.
            string strEUser = GetUserInputText("sys_eusername");
            DataSet dsEUser = EUserDA.GetEUserInfo(strEUser);
            if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
            {
                strVal = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_ouname"]);
            }
        }


        else
        {
            // Other fields are read from their form control node. A field with no control on the
            // form keeps an empty value. With an empty value, "is not" and "does not contain"
            // match any non-empty rule value, and "is" fails.
            if (htCtrlNode[sys_brsel_field] != null)
            {
                strVal = GetUserInput((XmlElement)htCtrlNode[sys_brsel_field]);

                // The form holds the urgency and impact ids, so these are swapped for the names
                // from the lookup tables; rules therefore compare names. If the lookup returns no
                // row, the id is kept.
                if (sys_brsel_field == "sys_urgency")
                {
                    DataSet ds = LibUrgencyDA.GetItemInfoById(strVal);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        strVal = ds.Tables[0].Rows[0]["sys_urgency"].ToString();
                    }
                }
                else if (sys_brsel_field == "sys_impact")
                {
                    DataSet ds = LibImpactDA.GetItemInfoById(strVal);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        strVal = ds.Tables[0].Rows[0]["sys_impact"].ToString();
                    }
                }
            }
        }

        strVal = strVal.ToLower();
        switch (sys_brsel_op)
        {
            case "is":
                if (strVal == sys_brsel_value)
                    bMatch = true;
                break;
            case "is not":
                if (strVal != sys_brsel_value)
                    bMatch = true;
                break;
            // IndexOf with an empty rule value returns 0, so "contains" with an empty value
            // matches every field value.
            case "contains":
                if (strVal.IndexOf(sys_brsel_value) != -1)
                {
                    bMatch = true;

                }
                break;
            // "exact" first needs the rule value to appear somewhere in the field value. If the
            // field value has a space and the rule value has none, one of the words split on
            // spaces or tabs must equal the rule value. For example, "printer jam" matches "jam"
            // but not "ja". Otherwise the two whole strings must be equal.
            case "exact":
                if (strVal.IndexOf(sys_brsel_value) != -1)
                {
                    if (strVal.Contains(' ') && !sys_brsel_value.Contains(' '))
                    {
                        string[] substrings = strVal.Split(new char[] { ' ', '\t' });
                        foreach (string substring in substrings)
                        {
                            if (substring == sys_brsel_value)
                            {
                                bMatch = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        bMatch = strVal.Equals(sys_brsel_value, StringComparison.Ordinal);
                    }
                }
                break;
            case "does not contain":
                if (strVal.IndexOf(sys_brsel_value) == -1)
                    bMatch = true;
                break;
            case "begins with":
                bMatch = strVal.StartsWith(sys_brsel_value);
                break;
            case "ends with":
                bMatch = strVal.EndsWith(sys_brsel_value);
                break;
            case "after":
                break;
        }

        return bMatch;
    }

    /// <summary>
    /// Works out which rule actions apply to this save and rebuilds htBRVal from scratch, keyed by
    /// column with the action value. Rules are taken in the order GetEnableReqBRList returns them.
    /// Any logic other than "AND" is treated as OR. A rule with no condition rows never fires.
    /// </summary>
    public void CheckBusinessRule()
    {
        htBRVal = new Hashtable();

        DataSet ds = BusinessRuleDA.GetEnableReqBRList();
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string sys_businessrule_id = dr["sys_businessrule_id"].ToString();
                string sys_businessrule_logic = dr["sys_businessrule_logic"].ToString();

                bool bBrFlag = false;
                // For AND, the result starts true and the loop stops at the first condition that
                // fails. For OR, it starts false and stops at the first match. Example: AND with
                // conditions true then false gives true, then false, and breaks, so no actions
                // run.
                if (sys_businessrule_logic == "AND")
                {
                    bBrFlag = true;
                }

                DataSet dsSel = BusinessRuleDA.GetBRSelList(sys_businessrule_id);
                if (dsSel != null && dsSel.Tables.Count > 0 && dsSel.Tables[0].Rows.Count > 0)
                {
                    bool bSel = false;
                    if (bBrFlag)  //"AND"
                    {
                        bSel = true;
                    }

                    foreach (DataRow drSel in dsSel.Tables[0].Rows)
                    {
                        if (bBrFlag)  //"AND"
                        {
                            bSel = (bSel && MatchSel(drSel));

                            if (!bSel)  //Selection not match
                                break;
                        }
                        else   //"OR"
                        {
                            bSel = (bSel || MatchSel(drSel));
                            if (bSel)   //Selection match
                                break;
                        }
                    }

                    if (bSel)
                    {
                        DataSet dsAction = BusinessRuleDA.GetBRActionList(sys_businessrule_id);
                        if (dsAction != null && dsAction.Tables.Count > 0 && dsAction.Tables[0].Rows.Count > 0)
                        {
                            // bRule and its ViewState copy are set once a matching rule has
                            // actions, even if every action below is then rejected.
                            this.bRule = true;
                            ViewState["bRule"] = "true";
                            
                            foreach (DataRow drAction in dsAction.Tables[0].Rows)
                            {
                                string bracttion_col = drAction["sys_braction_field"].ToString();
                                string bracttion_val = drAction["sys_braction_value"].ToString();

                                //Check system columns
                                if (htBRVal[bracttion_col] == null)
                                {
                                    if (bracttion_col == "sys_assignedto")
                                    {
                                        if (!UserDA.CheckExistUser(bracttion_val)) continue;
                                    }
                                    else if (bracttion_col == "sys_assignedtoanalgroup")
                                    {
                                        if (!UserDA.CheckExistAnaGrp(bracttion_val)) continue;
                                    }
                                    else if (bracttion_col == "sys_requestclass_id")
                                    {
                                        if (!LibReqClassBR.ReqClassExist(bracttion_val)) continue;
                                    }
                                    else if (bracttion_col == "sys_requesttype_id")
                                    {
                                        if (!LibReqTypeDA.CheckExist(bracttion_val)) continue;
                                    }
                                    else if (bracttion_col == "sys_requeststatus")
                                    {
                                        if (!LibReqStatusDA.CheckExistId(bracttion_val)) continue;
                                    }
                                    else if (bracttion_col == "sys_requestpriority")
                                    {
                                        if (!LibPriorityDA.CheckExistPri(bracttion_val)) continue;
                                    }
                                    else if (bracttion_col == "sys_urgency")
                                    {
                                        if (!LibUrgencyDA.CheckExistId(bracttion_val)) continue;
                                    }
                                    else if (bracttion_col == "sys_itservice")
                                    {
                                        if (!LibITServiceDA.CheckExistId(bracttion_val)) continue;
                                    }
                                    else if (bracttion_col == "sys_impact")
                                    {
                                        if (!LibImpactDA.CheckExistId(bracttion_val)) continue;
                                    }

                                    else if (bracttion_col.Length >= 4 && (bracttion_col.Substring(0, 4)) != "sys_")
                                    {
                                        if (htCols[bracttion_col] == null) continue;
                                        string strVType = htCols[bracttion_col].ToString();

                                        //Check integer or decimal
                                        if ((strVType == "Integer" || strVType == "Decimal")
                                            && !LayUtil.IsNumeric(bracttion_val))
                                            continue;
                                    }

                                    htBRVal[bracttion_col] = bracttion_val;


                                    if (bracttion_col == "sys_requeststatus")
                                    {
                                        // Keeps the status a rule set, so that SaveData can email
                                        // the requestor after an update.
                                        reqStatusChanged = bracttion_val;
                                    }
                                }
                                //Max 1 value for one field
                            }
                            // htBRVal is stored in ViewState so the rule results survive the next
                            // postback.
                            ViewState["htBRVal"] = htBRVal;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tells whether a form control opts out of business rule values. A request with no id in
    /// ViewState is new and uses the IgnoreBRNew attribute; an existing request uses IgnoreBRUpd.
    /// Only the exact text "true" counts. A missing attribute gives an empty string, so the result
    /// is false.
    /// </summary>
    public bool IgnoreBRVal(XmlElement node)
    {
        string sys_request_id = "";
        if (this.ViewState["sys_request_id"] != null)
        {
            sys_request_id = this.ViewState["sys_request_id"].ToString();
        }

        string ignoreBR = "false";
        if (sys_request_id == "")    //New Request
        {
            ignoreBR = node.GetAttribute("IgnoreBRNew");
        }
        else   //Edit Request
        {
            ignoreBR = node.GetAttribute("IgnoreBRUpd");
        }
        if (ignoreBR == "true")
            return true;

        return false;
    }

    /// <summary>
    /// When both an analyst and an analyst group are entered but the analyst is not in that group,
    /// one of the two hidden values is cleared. If a business rule set the group, the analyst is
    /// cleared and the rule's group is kept. Otherwise the group is cleared.
    /// </summary>
    private void VerifyAssignedTo()
    {
        string strAssignedTo = GetUserInputText("sys_assignedto");
        string strAssignedToAnalGrp = GetUserInputText("sys_assignedtoanalgroup");
        if (strAssignedTo != "" && strAssignedToAnalGrp != "")
        {
            if (!UserDA.IfUserInGrp(strAssignedTo, strAssignedToAnalGrp))
            {
                //If analyst group was modified
                if (htBRVal[("sys_assignedtoanalgroup")] == null)
                {
                    sys_assignedtoanalgroupH.Text = "";
                }
                else  //If analyst name was modified
                {
                    sys_assignedtoH.Text = "";
                }
            }
        }
    }

    // The id of the request this page has just inserted, as the insert itself returned it.
    private string strNewRequestID = "";

    /// <summary>
    /// Inserts a new request or updates the existing one, depending on whether ViewState holds a
    /// request id. It returns false when the command fails and shows a message. HistFlag is set
    /// whenever an insert or update was attempted, and SaveReqData needs it to go on to
    /// ProcessUpdReq.
    /// </summary>
    private bool SaveData()
    {
        SqlCommand cmd;
        bool flag = true;

        //Get the request ID for update
        string sys_request_id = "";
        if (this.ViewState["sys_request_id"] != null)
        {
            sys_request_id = this.ViewState["sys_request_id"].ToString();
        }

        if (sys_request_id == "")
        {
            //Check repeat submit
            string sqlQuery = " Select Top 50 * From [request] order by sys_request_id desc";
            DataSet dsReq = LayUtilDA.GetDSSQL(sqlQuery);
            bool bReqFlag = true;
            if (dsReq.Tables.Count > 0)
            {
                foreach (DataRow dr in dsReq.Tables[0].Rows)
                {
                    string strChkReqDate = dr["sys_chk_requestdate"].ToString();
                    if (strChkReqDate == Convert.ToString(DateTime.Now))
                    {
                        bReqFlag = false;
                        break;
                    }
                }
            }

            if (bReqFlag)
            {
                cmd = GetInsCmd();
                // Adds an output parameter that returns the new identity from the same batch.
                // ProcessUpdReq reads it through strNewRequestID.
                cmd.CommandText += "; SET @sys_new_request_id = SCOPE_IDENTITY()";
                cmd.Parameters.Add("@sys_new_request_id", SqlDbType.BigInt).Direction = ParameterDirection.Output;
                Session.Remove("Spwan"); // the spawn mark serves the spawned request's first save only
                flag = LayUtilDA.RunSqlCmd(cmd);
                // Convert.ToString gives an empty string when the output parameter holds no value.
                strNewRequestID = Convert.ToString(cmd.Parameters["@sys_new_request_id"].Value);
                HistFlag = true;
            }
        }
        else
        {
            // The stored row is read before the update command runs. The status notification is
            // built from it.
            DataRow dataRow = RequestDA.GetReqById(sys_request_id).Tables[0].Rows[0];
            cmd = GetUpdCmd();
            flag = LayUtilDA.RunSqlCmd(cmd);
            HistFlag = true;

            //send mail to requestor
            if (flag && !string.IsNullOrEmpty(reqStatusChanged))
            {
                SendEmailRequestStatusChangeNotification(dataRow, reqStatusChanged);
                reqStatusChanged = string.Empty;
            }
        }

        if (!flag)
        {
            ShowMsg("Failed to Save data.");
        }


        return flag;
    }

    /// <summary>
    /// Runs after the insert or update succeeds. It writes audit rows, sends notification emails,
    /// marks the response time and moves mail attachments. For a new request the id is the one
    /// SaveData's insert returned.
    /// </summary>
    private bool ProcessUpdReq()
    {
        // Treats a request as new when ViewState has no id yet. In that case it adopts the id from
        // SaveData's insert and writes it back to ViewState, so later postbacks go down the edit
        // path. It returns false only when copying mail attachments fails.
        bReqNew = false;

        //Get the request ID for update
        string sys_request_id = "";
        if (this.ViewState["sys_request_id"] != null)
        {
            sys_request_id = this.ViewState["sys_request_id"].ToString();
        }

        if (sys_request_id == "")    //New Request
        {
            bReqNew = true;
            sys_request_id = strNewRequestID;
            Session["requestexportid"] = sys_request_id; //For export from another email

            this.ViewState["sys_request_id"] = sys_request_id;

            Session["ButtonBack"] = "ReqInfo.aspx?back=true" + "&sys_request_id=" + sys_request_id;

            //New request, insert into suspend history
            if (RequestDA.ReqInSus(sys_request_id))
            {
                // The ReqInSus result decides whether a suspend history row is inserted and the
                // escalation times updated. The row is stamped with the form's request date and
                // the current user.
                RequestDA.ReqInsertSus(sys_request_id, GetUserInputDate("sys_requestdate"), Session["User"].ToString());
                RequestDA.UpdReqEsc(sys_request_id);
            }
        }

        // When edit a request, audit what has been modified
        string flagFullAudit = SysDA.GetSettingValue("securityauditproblemdescfull",Application).ToLower();
        if (bReqNew == false)
        {
            // The form XML lists one element per field. Only elements whose names start with
            // "field" or "sys_" (in any case) are audited, and their inner text is the column
            // name. The two minute counter columns are skipped.
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                XmlElement element = (XmlElement)node;
                if (!((element.Name.Length >= 5 && (element.Name.Substring(0, 5)).ToLower() == "field")
                    || (element.Name.Length >= 4 && (element.Name.Substring(0, 4)).ToLower() == "sys_")))
                    continue;
                if (element.InnerText == "sys_request_hdmins" || element.InnerText == "sys_request_24mins")
                    continue;
                //Get the old value
                string oldVal = GetValue(element.InnerText);
                //Get the new value
                string newVal = GetUserInput(element);
                if (oldVal != newVal)
                {
                    if (htCols[element.InnerText] != null)
                    {
                        if (htCols[element.InnerText].ToString() == "Text")
                        {
                            // A Text value longer than its column size is recorded as a
                            // placeholder unless full audit is on. htColSize must hold a numeric
                            // size for every Text column, or int.Parse throws.
                            if (newVal.Length > int.Parse((htColSize[element.InnerText]).ToString()) && flagFullAudit != "true")
                            {
                                newVal = "(Large Text Field Edit)";
                            }
                        }
                        else if (htCols[element.InnerText].ToString() == "DateTime")
                        {
                            // Date values that differ only in format but parse to the same
                            // instant, such as two spellings of one time, are not audited.
                            if (oldVal != "" && newVal != "" &&
                                DateTime.Compare(DateTime.Parse(oldVal), DateTime.Parse(newVal)) == 0)
                            {
                                continue;
                            }
                        }
                    }
                    
                    RequestDA.InsReqAudit(sys_request_id, DateTime.Now, Session["User"].ToString(),
                        "'Edited'", element.InnerText, oldVal, newVal);
                }
            }
        }
        // When create a new Request, audit for created
        else
        {
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                XmlElement element = (XmlElement)node;
                if (!((element.Name.Length >= 5 && (element.Name.Substring(0, 5)).ToLower() == "field")
                    || (element.Name.Length >= 4 && (element.Name.Substring(0, 4)).ToLower() == "sys_")))
                    continue;
                if (element.InnerText == "sys_request_hdmins" || element.InnerText == "sys_request_24mins")
                    continue;
                //Get the old value
                string oldVal = "<NULL>";
                //Get the new value
                string newVal = GetUserInput(element);
                if (newVal == "")
                    continue;
                if (htCols[element.InnerText] != null)
                {
                    if (htCols[element.InnerText].ToString() == "Text")
                    {
                        if (newVal.Length > int.Parse((htColSize[element.InnerText]).ToString()) && flagFullAudit != "true")
                        {
                            newVal = "(Large Text Field Edit)";
                        }
                    }
                }
                
                RequestDA.InsReqAudit(sys_request_id, DateTime.Now, Session["User"].ToString(),
                    "'Created'", element.InnerText, oldVal, newVal);
            }
        }


        //Send Mail when create a new request
        string strReqUserName = GetUserInputText("sys_eusername");
        string strReqEmail="";

        if (strReqUserName != "")
        {
            DataSet dsReqUser = UserDA.GetEUserInfo(strReqUserName);
            if (dsReqUser != null && dsReqUser.Tables.Count > 0 && dsReqUser.Tables[0].Rows.Count > 0)
            {
                strReqEmail = dsReqUser.Tables[0].Rows[0]["sys_email"].ToString();
            }
        }

        if (bReqNew)
        {
            if (SysDA.GetSettingValue("appemailenduserrequestcreated",Application) == "true")
            {
                if (strReqUserName != "" && strReqEmail != "")
                {
                    string strSign = "";
                    if (SysDA.GetSettingValue("appemailenduserrequestcreatedsignature",Application) == "true")
                    {
                        strSign = Session["User"].ToString();
                    }

                    // The creation email needs the setting enabled and a known requestor with an
                    // email address. The signature is the current user only when the signature
                    // setting is "true".
                    LayUtil.SendOutEmail(Application, "req_created_euser", strReqEmail, "", strReqUserName, "request", sys_request_id, strReqClass, RequestDA.GetReqMailCmd(sys_request_id), strSign);
                }
            }
        }

        if (!bReqNew)
        {
            //Priority Changed
            if (htCtrl["sys_requestpriority"] != null)
            {
                string oldVal = GetValue("sys_requestpriority");
                string newVal = GetUserInputDD("sys_requestpriority");
                if (oldVal != newVal)
                {
                    //send mail when changed priority
                    if (SysDA.GetSettingValue("appemaileuserchangestatus",Application) == "true")
                    {
                        if (strReqUserName != "" && strReqEmail != "")
                        {
                            string strSign = "";
                            if (SysDA.GetSettingValue("appemaileuserchangestatussignature",Application) == "true")
                            {
                                strSign = Session["User"].ToString();
                            }

                            LayUtil.SendOutEmail(Application, "req_changepriority_enduser", strReqEmail, "", strReqUserName, "request", sys_request_id, strReqClass, RequestDA.GetReqMailCmd(sys_request_id), strSign);
                        }
                    }
                    // Runs after any priority change, whether or not the email setting is on.
                    RequestDA.UpdReqEmail(sys_request_id);
                }
            }

        }

        //Assign Mail
        //send mail to user/user group/end user when assignedto or assignedtoanalgroup changed
        string strUserOld = GetValue("sys_assignedto");
        string strUserNew = GetUserInputText("sys_assignedto");

        string strGrpOld = GetValue("sys_assignedtoanalgroup");
        string strGrpNew = GetUserInputText("sys_assignedtoanalgroup");

        // For a new request the old assignee and group count as empty, so any assignment made on
        // creation counts as a change below.
        if (bReqNew)
        {
            strUserOld = "";
            strGrpOld = "";

            string strGrpName = SysDA.GetSettingValue("appemailnewrequsergroup",Application);

            // A new request with neither analyst nor group gets a mail to each member of the
            // configured group who has an email address and an Absence value of "0".
            if (strGrpName != "" && strUserNew == "" && strGrpNew == "")
            {
                string strGrpEmail = "";

                DataSet ds;
                ds = RequestDA.GetReqGrpEMail(strGrpName);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        strGrpEmail = dr["sys_email"].ToString();
                        if (strGrpEmail != "" && dr["Absence"].ToString() == "0")
                        {
                            LayUtil.SendOutEmail(Application, "req_newunassigned_usergroup", strGrpEmail, dr["sys_username"].ToString(), "", "request", sys_request_id, strReqClass, RequestDA.GetReqMailCmd(sys_request_id));
                        }
                    }
                }
            }
        }

        if (strUserOld != strUserNew || strGrpOld != strGrpNew)
        {
            //Update Responsed
            if (SysDA.GetSettingValue("responsemarkwhen",Application) == "0")
            {
                if (GetValue("sys_responded") == "")
                {
                    if (sys_request_id != "" && strUserNew != "")
                    {
                        RequestDA.UpdReqRespond(sys_request_id, System.DateTime.Now, strUserNew);
                    }
                }
            }

            //Send Mail when assign
            if (SysDA.GetSettingValue("appemailassignuserflag",Application) == "true")
            {
                //Send if changed assigned user
                if (strUserOld != strUserNew)
                {
                    DataSet ds = UserDA.GetUserInfo(strUserNew);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        string strEmail = ds.Tables[0].Rows[0]["sys_email"].ToString();
                        if (strEmail != "")
                        {
                            string strSign = "";
                            if (SysDA.GetSettingValue("appemailassignuserflagsignature",Application) == "true")
                            {
                                strSign = Session["User"].ToString();
                            }

                            LayUtil.SendOutEmail(Application, "req_assign_user", strEmail, strUserNew, "", "request", sys_request_id, strReqClass, RequestDA.GetReqMailCmd(sys_request_id), strSign);
                        }
                    }
                }
            }

            if (SysDA.GetSettingValue("appemailassignusergroupflag",Application) == "true")
            {
                //Send if changed assigned user group
                if (strGrpOld != strGrpNew)
                {
                    string strGrpEmail = "";
                    DataSet ds;
                    // This repeats the outer setting check, so the branch turns on strUserNew
                    // alone. When an analyst is also assigned, an empty group name is queried
                    // instead of the new group.
                    if (SysDA.GetSettingValue("appemailassignusergroupflag",Application) == "true" && strUserNew == "")
                    {
                        ds = RequestDA.GetReqGrpEMail(strGrpNew);
                    }
                    else
                    {
                        ds = RequestDA.GetReqGrpEMail("");
                    }
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            strGrpEmail = dr["sys_email"].ToString();
                            if (strGrpEmail != "" && dr["Absence"].ToString() == "0")
                            {
                                LayUtil.SendOutEmail(Application, "req_assign_usergroup", strGrpEmail, dr["sys_username"].ToString(), "", "request", sys_request_id, strReqClass, RequestDA.GetReqMailCmd(sys_request_id));
                            }
                        }
                    }
                }
            }

            if (SysDA.GetSettingValue("appemailassignenduserflag",Application) == "true")
            {
                if (strUserOld != strUserNew || strGrpOld != strGrpNew)
                {
                    if (strReqUserName != "" && strReqEmail != "")
                    {
                        string strSign = "";
                        if (SysDA.GetSettingValue("appemailassignenduserflagsignature",Application) == "true")
                        {
                            strSign = Session["User"].ToString();
                        }

                        LayUtil.SendOutEmail(Application, "req_assign_enduser", strReqEmail, "", strReqUserName, "request", sys_request_id, strReqClass, RequestDA.GetReqMailCmd(sys_request_id), strSign);
                    }
                }
            }
        }

        //Copy attachment if from Mail
        string sys_mail_id = this.ViewState["sys_mail_id"].ToString();
        if (LayUtil.IsNumeric(sys_mail_id))
        {
            if (RequestDA.CopyAttachFrmMail(sys_mail_id, sys_request_id))
            {
                //delete mail and attachment
                MailDA.DelMailIn(sys_mail_id);
            }
            else
            {
                ShowMsg("Failed to copy all attachements!");
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Runs the whole save in a fixed order: clear the spawn mark unless this form has a parent
    /// request, evaluate business rules, validate input, save, then post-process. CheckBusinessRule
    /// has to run before CheckInput and SaveData, which work from htBRVal. The result is true only
    /// when every step succeeds and HistFlag was set.
    /// </summary>
    private bool SaveReqData()
    {
        if (Convert.ToString(ViewState["sys_requestparent_id"]) == "") Session.Remove("Spwan"); // the spawn mark counts only on the spawned form, whose address names the parent
        CheckBusinessRule();
        if (!CheckInput())
        {
            return false;
        }

        if (SaveData())
        {
            if (HistFlag)
            {
                return ProcessUpdReq();
            }
        }

        return false;

    }

    /// <summary>
    /// Picks the page to return to after saving. A mail id wins first, then the "from" value
    /// (problem, change, asset, or the saved list for any other value), then the saved list, then
    /// the user's own request list. ViewState must hold "sys_mail_id" and "from", or ToString
    /// throws.
    /// </summary>
    private string GetListURL()
    {
        string strUrlList = "";
        
        if (this.ViewState["sys_mail_id"].ToString() != "")
        {
            strUrlList = "UserEmailPending.aspx";
        }
        else
        {
            //Check field parameter, if from
            if (this.ViewState["from"].ToString() != "")
            {
                if(this.ViewState["from"].ToString() == "problem")
                {
                    strUrlList = "ProblemInfo.aspx?field=" + this.ViewState["field"]
                        + "&sys_problem_id=" + this.ViewState["sys_problem_id"];
                }
                else if (this.ViewState["from"].ToString() == "change")
                {
                    strUrlList = "ChangeInfo.aspx?field=" + this.ViewState["field"]
                        + "&sys_change_id=" + this.ViewState["sys_change_id"];
                }
                else if (this.ViewState["from"].ToString() == "asset")
                {
                    strUrlList = "AWAssetInfoRPC.aspx?AssetID=" + LayUtil.GetQueryString(Request, "AssetID")
                        + "&sys_asset_id=" + LayUtil.GetQueryString(Request, "sys_asset_id");
                }
                else
                {
                    strUrlList = Session["ReqList"].ToString();
                }
            }
            else if (Session["ReqList"] != null)
            {
                strUrlList = Session["ReqList"].ToString();
            }
            else
            {
                strUrlList = "UserRequest.aspx?user=" + Session["User"].ToString();
            }
        }

        return strUrlList;
    }

    /// <summary>
    /// Fills the resolve and escalation date pickers from the priority's hour settings. It only
    /// does this when the priority, taken from the form or from the application default, has
    /// sys_allowedit "1". Hour values that are not numeric count as 0, and nothing is set unless at
    /// least one value is non-zero and a request date is entered.
    /// </summary>
    void LoadDefEscTime()
    {
        bool bPriCtrl = false;   //Priority Control
        string pri = "";
        if (htCtrl["sys_requestpriority"] == null)
        {
            //use default priority
            pri = Application["appdefaultpriority"].ToString();
        }
        else
        {
            pri = GetUserInputDD("sys_requestpriority");
        }

        DataSet dsPri = null;
        if (pri != "")
        {
            dsPri = LibPriorityDA.GetPriorityInfo(pri);
            if (dsPri != null && dsPri.Tables.Count > 0 && dsPri.Tables[0].Rows.Count > 0)
            {
                DataRow dr = dsPri.Tables[0].Rows[0];
                if (dr["sys_allowedit"].ToString() == "1")
                {
                    bPriCtrl = true;
                }
            }
        }

        if (bPriCtrl)
        {
            double resolveHours = 0;
            double escalate1Hours = 0;
            double escalate2Hours = 0;
            double escalate3Hours = 0;
            if (dsPri != null && dsPri.Tables.Count > 0 && dsPri.Tables[0].Rows.Count > 0)
            {
                DataRow dr = dsPri.Tables[0].Rows[0];
                if (LayUtil.IsNumeric(dr["sys_resolvehours"].ToString()))
                {
                    resolveHours = double.Parse(dr["sys_resolvehours"].ToString());
                }
                if (LayUtil.IsNumeric(dr["sys_escalate1hours"].ToString()))
                {
                    escalate1Hours = double.Parse(dr["sys_escalate1hours"].ToString());
                }
                if (LayUtil.IsNumeric(dr["sys_escalate2hours"].ToString()))
                {
                    escalate2Hours = double.Parse(dr["sys_escalate2hours"].ToString());
                }
                if (LayUtil.IsNumeric(dr["sys_escalate3hours"].ToString()))
                {
                    escalate3Hours = double.Parse(dr["sys_escalate3hours"].ToString());
                }
            }

            string dtCreate = GetUserInputDate("sys_requestdate");
            string siteId = GetUserInputText("sys_siteid");

            if ((resolveHours != 0 || escalate1Hours != 0 || escalate2Hours != 0 || escalate3Hours != 0) && dtCreate != "")
            {
                string dtEnter = GetValue("sys_requestdate");

                DateTime dtCre = DateTime.Parse(dtCreate);
                DateTime dtEnt = DateTime.Parse(dtEnter);

                if (resolveHours != 0)
                {
                    // Hours become whole minutes, with fractions cut off. For example, 1.5 hours
                    // gives 90 minutes and 0.01 hours gives 0 minutes. GetDurationTime counts that
                    // span from the request date using the suspend list listSus. An empty result
                    // leaves the picker as it was.
                    TimeSpan tsDuration = new TimeSpan(0, (int)(resolveHours * 60), 0);
                    string strExpire = RequestDA.GetDurationTime(dtCreate, tsDuration, listSus);
                    if (strExpire != "")
                    {
                        dpExpire.Value = DateTime.Parse(strExpire);
                    }
                }

                if (escalate1Hours != 0)
                {
                    TimeSpan tsDuration = new TimeSpan(0, (int)(escalate1Hours * 60), 0);
                    string strEsc1 = RequestDA.GetDurationTime(dtCreate, tsDuration,  listSus);
                    if (strEsc1 != "")
                    {
                        dpEsc1.Value = DateTime.Parse(strEsc1);
                    }
                }

                if (escalate2Hours != 0)
                {
                    TimeSpan tsDuration = new TimeSpan(0, (int)(escalate2Hours * 60), 0);
                    string strEsc2 = RequestDA.GetDurationTime(dtCreate, tsDuration,  listSus);
                    if (strEsc2 != "")
                    {
                        dpEsc2.Value = DateTime.Parse(strEsc2);
                    }
                }

                if (escalate3Hours != 0)
                {
                    TimeSpan tsDuration = new TimeSpan(0, (int)(escalate3Hours * 60), 0);
                    string strEsc3 = RequestDA.GetDurationTime(dtCreate, tsDuration,  listSus);
                    if (strEsc3 != "")
                    {
                        dpEsc3.Value = DateTime.Parse(strEsc3);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Decides whether a dialog must be shown before saving, and returns true as soon as it opens
    /// one. The checks run in this order. First, a priority change when explanations are required
    /// opens the explanation dialog. Next, an editable priority opens the escalation dialog with
    /// the stored dates. Last, a new request type or a template whose type has tasks opens the task
    /// template confirmation.
    /// </summary>
    bool PromptPopup()
    {
        if (htCtrl["sys_requestpriority"] != null
            && SysDA.GetSettingValue("apppopupwhenprioritychange",Application) == "true")
        {
            string oldVal = GetValue("sys_requestpriority");
            string newVal = GetUserInputDD("sys_requestpriority");
            if (oldVal != newVal)
            {
                lbPriorityExplanation.Text = "Please explain why you change the " + Application["apppriorityterm"] + " from '" + oldVal + "' to '" + newVal + "'";
                lbExplanationMsg.Text = "";

                dialogPriorityChgExplanation.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                return true;
            }
        }


        bool bPriCtrl = false;   //Priority Control
        string pri = "";
        // Without a priority control, the priority is the request type's own priority, or the
        // application default when there is no type. A type with no stored row leaves the priority
        // empty, so the escalation dialog is not shown.
        if (htCtrl["sys_requestpriority"] == null)
        {
            if (htCtrl["sys_requesttype_id"] == null
                || GetUserInputText("sys_requesttype_id") == "")
            {
                //use default priority
                pri = Application["appdefaultpriority"].ToString();
            }
            else
            {
                DataSet dsTask = LibReqTypeDA.GetReqTypeInfo(GetUserInputText("sys_requesttype_id"));
                if (dsTask != null && dsTask.Tables.Count > 0 && dsTask.Tables[0].Rows.Count > 0)
                {
                    pri = dsTask.Tables[0].Rows[0]["sys_priority_id"].ToString();
                }
            }
        }
        else
        {
            pri = GetUserInputDD("sys_requestpriority");
        }

        DataSet dsPri = null;
        if (pri != "")
        {
            dsPri = LibPriorityDA.GetPriorityInfo(pri);
            if (dsPri != null && dsPri.Tables.Count > 0 && dsPri.Tables[0].Rows.Count > 0)
            {
                DataRow dr = dsPri.Tables[0].Rows[0];
                if (dr["sys_allowedit"].ToString() == "1")
                {
                    bPriCtrl = true;
                }
            }
        }

        // An editable priority always opens the escalation dialog. Each picker gets the stored
        // date, or is cleared when none is stored.
        if (bPriCtrl)
        {
            string expireVal = GetValue("sys_resolve");

            if (expireVal != "")
            {
                dpExpire.Value = DateTime.Parse(expireVal);
            }
            else
            {
                dpExpire.Value = null;
            }

            string esc1Val = GetValue("sys_escalate1");

            if (esc1Val != "")
            {
                dpEsc1.Value = DateTime.Parse(esc1Val);
            }
            else
            {
                dpEsc1.Value = null;
            }

            string esc2Val = GetValue("sys_escalate2");

            if (esc2Val != "")
            {
                dpEsc2.Value = DateTime.Parse(esc2Val);
            }
            else
            {
                dpEsc2.Value = null;
            }

            string esc3Val = GetValue("sys_escalate3");

            if (esc3Val != "")
            {
                dpEsc3.Value = DateTime.Parse(esc3Val);
            }
            else
            {
                dpEsc3.Value = null;
            }

            dialogEsc.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            return true;
        }


        //Prompt popup window if changed the request type and have tasks 
        string sys_templateid = "";
        if (this.ViewState["templateid"] != null)
        {
            sys_templateid = this.ViewState["templateid"].ToString();
        }

        // Compares the type stored in ViewState with the one on the form. ViewState must hold
        // sys_requesttype_id. A template id forces the check even when the type has not changed.
        if (this.ViewState["sys_requesttype_id"].ToString() != GetUserInputText("sys_requesttype_id")
            || !string.IsNullOrEmpty(sys_templateid))
        {
            DataSet ds = TaskDA.GetReqTypeTasks(GetUserInputText("sys_requesttype_id"));
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The dialog's decline link goes to PostConfirmURL, which must be present in
                // ViewState.
                hlNoTaskTemplate.NavigateUrl = this.ViewState["PostConfirmURL"].ToString();
                lbTaskTemplateMsg.Text = "The selected " + Application["apprequesttypeterm"] + " will replace all current "
                     + Application["appactionterm"] + "s with the predefined " + Application["appactionterm"]
                     + " Template. Please confirm.";

                dialogTaskTemplate.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                return true;
            }
        }

        return false;
    }
}
