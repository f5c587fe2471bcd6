/*
 * Saves a request from this page's form, either inserting a new row or updating the existing one,
 * and applies the enabled request business rules along the way. SaveData chooses the path from the
 * request id held in ViewState and runs CheckBusinessRule first. That method tests each rule's
 * conditions through MatchSel and fills htBRVal and reqStatusChanged with the actions it accepts.
 * For an update, GetUpdCmd then calls VerifyAssignedTo and builds one parameterised UPDATE from
 * the form fields, from SLA deadlines recomputed when the priority changes, and from any rule
 * values the form did not already set. After a successful save, SaveData may send the creation or
 * status-change e-mail.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using PMDTO;
using PMDAL.Admin;
using PMDAL.BaseDataDesign;
using PMDAL.LibData;
using PMDAL.Request;
using PMDAL.General;
using PMBLL.BaseDataDesign;
using PMBLL.LibData;
using PMBLL.Request;
using PMBLL.General;
using Infragistics.WebUI.UltraWebChart;
using Telerik.Web.UI;
using Telerik.Web.UI.HtmlChart;

public partial class EReqInfo : System.Web.UI.Page
{
    /// <summary>
    /// Builds the UPDATE for the request whose id is in ViewState, without running it. Columns are
    /// added in a fixed order: last-update time, the user's company, form fields, SLA deadlines,
    /// then business-rule values. htFlds collects the column names already in the SET list, so a
    /// rule value never writes a column a second time and a form or SLA value takes precedence over
    /// it. It expects CheckBusinessRule to have filled htBRVal first, as SaveData does.
    /// </summary>
    SqlCommand GetUpdCmd()
    {
        // Runs before any form value is read, so a hidden assignment field it clears is already
        // empty when the statement is built.
        VerifyAssignedTo();

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;

        SqlParameter prm;

        // The prefix ends with a comma, so the first form field is appended without one (see
        // bFirst) and every later column adds its own leading comma. The parameter name is used
        // here and on the next line, and the two must stay identical.
        string strSql = "UPDATE [request] SET sys_request_lastupdate=@sys_requst_lastupdate,";

        cmd.Parameters.AddWithValue("@sys_requst_lastupdate", DateTime.Now);

        Hashtable htFlds = new Hashtable();

        // Reads the signed-in user's record. This needs Session["User"] to be set and the lookup
        // to return at least one row; otherwise the indexing below throws.
        DataTable dtEUser = EUserDA.GetEUserInfo(Session["User"].ToString()).Tables[0];

        string strEUCompanyId = "";
        if (!string.IsNullOrEmpty(dtEUser.Rows[0]["sys_company_id"].ToString()))
        {
            strEUCompanyId = dtEUser.Rows[0]["sys_company_id"].ToString();
        }

        // When the user record has no company, the column is left out and the stored company stays
        // as it was.
        if (!string.IsNullOrEmpty(strEUCompanyId))
        {
            strSql += "sys_company_id = @sys_company_id,";
            cmd.Parameters.AddWithValue("@sys_company_id", strEUCompanyId);
        }

        // bFirst means no form column has been written yet; bReqType means the first
        // sys_requesttype_id element has not been seen yet.
        bool bFirst = true;

        bool bReqType = true;

        // Each child element maps a control to a column: the element name (for example field3)
        // becomes the parameter name, and the inner text (for example sys_location) becomes the
        // column name. Only elements whose names start with sys_field or field reach the SET list.
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // The id is the key of the WHERE clause at the end and is not itself updated.
            if (node.InnerText == "sys_request_id")
            {
                continue;
            }

            // first one of sys_requesttype_id only is processed
            if (node.InnerText == "sys_requesttype_id")
            {
                if (!bReqType)
                {
                    continue;
                }
                bReqType = false;
            }

            string strUserInput = GetUserInput(node);


            if (node.InnerText == "sys_request_timespent" && strUserInput != "")
            {
                // Time spent is converted with RequestDA.Time2Mins before it is stored; an empty
                // entry stays empty and becomes NULL below.
                strUserInput = RequestDA.Time2Mins(strUserInput);
            }

            if ((node.Name.Length >= 9 && node.Name.Substring(0, 9) == "sys_field") ||
                (node.Name.Length >= 5 && node.Name.Substring(0, 5) == "field"))
            {
                // Marks the column as set, so the business-rule loop at the end skips it.
                htFlds[node.InnerText] = "true";

                // The form's status is the one saved, so a different rule status is not announced.
                if (node.InnerText == "sys_requeststatus" && strUserInput != reqStatusChanged)
                {
                    reqStatusChanged = string.Empty;
                }

                if (!bFirst) strSql += ",";
                bFirst = false;
                // An empty entry writes NULL and adds no parameter. For element field3 with column
                // sys_location and input "A", the text becomes [sys_location]=@field3 with @field3
                // = "A".
                if (strUserInput == "")
                {
                    strSql += "[" + node.InnerText + "]=NULL";
                }
                else
                {
                    strSql += "[" + node.InnerText + "]=@" + node.Name;
                    prm = new SqlParameter();
                    prm.ParameterName = "@" + node.Name;
                    prm.Direction = ParameterDirection.Input;
                    // The two request dates, and any column whose design type is DateTime, are
                    // parsed with DateTime.Parse, which throws on text it cannot read. A parsed
                    // DateTime.MinValue is stored as NULL.
                    if (node.InnerText == "sys_requestdate" || node.InnerText == "sys_requestclosedate" ||
                        DataDesignDA.GetFieldType("request", node.InnerText) == "DateTime")
                    {
                        DateTime dt = DateTime.Parse(strUserInput);
                        if (dt > DateTime.MinValue)
                        {
                            prm.Value = dt;
                        }
                        else
                        {
                            prm.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        prm.Value = LayUtil.RplTm(Application, strUserInput);
                    }
                    cmd.Parameters.Add(prm);
                }
            }

        }

        //SLA update

        string strPri = "";

        // Picks the priority the SLA uses. If the page shows a priority list, that value is used.
        // Otherwise, if the request type control exists and holds a value, the priority is that
        // type's default, and it stays empty when the type lookup returns no row. In every other
        // case the application default is used.
        if (htCtrl["sys_requestpriority"] != null)
        {
            strPri = GetUserInputDD("sys_requestpriority");
        }
        else
        {
            if (htCtrl["sys_requesttype_id"] != null && sys_requesttype_idH.Text != "")
            {
                DataSet dsRT = LibReqTypeDA.GetReqTypeInfo(sys_requesttype_idH.Text);
                if (dsRT != null && dsRT.Tables.Count > 0 && dsRT.Tables[0].Rows.Count > 0)
                {
                    strPri = dsRT.Tables[0].Rows[0]["sys_priority_id"].ToString();
                }
            }
            else
            {
                strPri = Application["appdefaultpriority"].ToString();
            }
            // In this branch no priority column is written, but marking it still stops a business
            // rule from writing one.
            htFlds["sys_requestpriority"] = "true";
        }


        bool bSlaUpd = false;
        DataSet dsSLA = null;
        // An empty priority loads no SLA row, so all five hour values below stay 0.
        if (strPri != "")
        {
            dsSLA = LibPriorityDA.GetPriorityInfo(strPri);
        }

        // The deadlines are recalculated only when this priority differs from the stored one.
        // Otherwise the five SLA columns are not touched here and remain open to business-rule
        // values.
        string strOldPriId = GetValue("sys_requestpriority");

        if (!bSlaUpd && strOldPriId != strPri)
        {
            // These hold the hours for resolve, the three escalations and respond. A missing or
            // non-numeric value counts as 0, which writes NULL for that deadline.
            double dblRH = 0, dblE1H = 0, dblE2H = 0, dblE3H = 0, dblRP = 0;

            if (dsSLA != null && dsSLA.Tables.Count > 0 &&
                dsSLA.Tables[0].Rows.Count > 0)
            {
                DataRow dr = dsSLA.Tables[0].Rows[0];

                if (LayUtil.IsNumeric(dr["sys_resolvehours"].ToString()))
                {
                    dblRH = double.Parse(dr["sys_resolvehours"].ToString());
                }

                if (LayUtil.IsNumeric(dr["sys_escalate1hours"].ToString()))
                {
                    dblE1H = double.Parse(dr["sys_escalate1hours"].ToString());
                }

                if (LayUtil.IsNumeric(dr["sys_escalate2hours"].ToString()))
                {
                    dblE2H = double.Parse(dr["sys_escalate2hours"].ToString());
                }

                if (LayUtil.IsNumeric(dr["sys_escalate3hours"].ToString()))
                {
                    dblE3H = double.Parse(dr["sys_escalate3hours"].ToString());
                }

                if (LayUtil.IsNumeric(dr["sys_respondhours"].ToString()))
                {
                    dblRP = double.Parse(dr["sys_respondhours"].ToString());
                }
            }

            // Every one of the five deadline columns is written in this branch, either as a date
            // or as NULL, so all five are marked up front.
            htFlds["sys_resolve"] = "true";
            htFlds["sys_escalate1"] = "true";
            htFlds["sys_escalate2"] = "true";
            htFlds["sys_escalate3"] = "true";
            htFlds["sys_respond"] = "true";



            string strNewOpenDate = GetUserInputDate("sys_requestdate");
            string strNewSiteId = GetUserInputText("sys_siteid");

            // If every hour value is 0, or no open date was entered, all five deadlines become
            // NULL.
            if (dblRH != 0 || dblE1H != 0 || dblE2H != 0 || dblE3H != 0 || dblRP != 0)
            {
                if (strNewOpenDate != "")
                {
                    string strOldOpenDate = GetValue("sys_requestdate");

                    // The stored open date must also parse; otherwise DateTime.Parse throws.
                    DateTime dtOld = DateTime.Parse(strOldOpenDate);
                    DateTime dtNew = DateTime.Parse(strNewOpenDate);

                    // listSus is reloaded only when the site or open date changed, so the
                    // deadlines are computed from the list for the values being saved. Otherwise
                    // the list the page already holds is used.
                    if (strNewSiteId != GetValue("sys_siteid") ||
                        DateTime.Compare(dtNew, dtOld) != 0)
                    {
                        LoadSus(GetValue("sys_request_id"), strNewSiteId, strNewOpenDate);
                    }

                    if (dblRH != 0)
                    {
                        // Hours become whole minutes, with the fraction dropped by the int cast:
                        // 1.5 h gives 90 minutes and 0.01 h gives 0. RequestDA.GetDurationTime
                        // measures that span from the new open date using listSus, and an empty
                        // result stores NULL. The four blocks below do the same for the
                        // escalations and the respond time.
                        TimeSpan ts = new TimeSpan(0, (int)(dblRH * 60), 0);
                        string strTmp = RequestDA.GetDurationTime(strNewOpenDate, ts, listSus);
                        if (strTmp != "")
                        {
                            strSql += ", " + "[sys_resolve]=@sys_resolve";
                            prm = new SqlParameter();
                            prm.ParameterName = "@" + "sys_resolve";
                            prm.Direction = ParameterDirection.Input;
                            prm.Value = DateTime.Parse(strTmp);
                            cmd.Parameters.Add(prm);
                        }
                        else
                        {
                            strSql += ", " + "[sys_resolve]=NULL";
                        }
                    }
                    else
                    {
                        strSql += ", " + "[sys_resolve]=NULL";
                    }

                    if (dblE1H != 0)
                    {
                        TimeSpan ts = new TimeSpan(0, (int)(dblE1H * 60), 0);
                        string strTmp = RequestDA.GetDurationTime(strNewOpenDate, ts, listSus);
                        if (strTmp != "")
                        {
                            strSql += ", " + "[sys_escalate1]=@sys_escalate1";
                            prm = new SqlParameter();
                            prm.ParameterName = "@" + "sys_escalate1";
                            prm.Direction = ParameterDirection.Input;
                            prm.Value = DateTime.Parse(strTmp);
                            cmd.Parameters.Add(prm);
                        }
                        else
                        {
                            strSql += ", " + "[sys_escalate1]=NULL";
                        }

                    }
                    else
                    {
                        strSql += ", " + "[sys_escalate1]=NULL";
                    }

                    if (dblE2H != 0)
                    {
                        TimeSpan ts = new TimeSpan(0, (int)(dblE2H * 60), 0);
                        string strTmp = RequestDA.GetDurationTime(strNewOpenDate, ts, listSus);
                        if (strTmp != "")
                        {
                            strSql += ", " + "[sys_escalate2]=@sys_escalate2";
                            prm = new SqlParameter();
                            prm.ParameterName = "@" + "sys_escalate2";
                            prm.Direction = ParameterDirection.Input;
                            prm.Value = DateTime.Parse(strTmp);
                            cmd.Parameters.Add(prm);
                        }
                        else
                        {
                            strSql += ", " + "[sys_escalate2]=NULL";
                        }
                    }
                    else
                    {
                        strSql += ", " + "[sys_escalate2]=NULL";
                    }

                    if (dblE3H != 0)
                    {
                        TimeSpan ts = new TimeSpan(0, (int)(dblE3H * 60), 0);
                        string strTmp = RequestDA.GetDurationTime(strNewOpenDate, ts, listSus);
                        if (strTmp != "")
                        {
                            strSql += ", " + "[sys_escalate3]=@sys_escalate3";
                            prm = new SqlParameter();
                            prm.ParameterName = "@" + "sys_escalate3";
                            prm.Direction = ParameterDirection.Input;
                            prm.Value = DateTime.Parse(strTmp);
                            cmd.Parameters.Add(prm);
                        }
                        else
                        {

                            strSql += ", " + "[sys_escalate3]=NULL";
                        }

                    }
                    else
                    {
                        strSql += ", " + "[sys_escalate3]=NULL";
                    }

                    if (dblRP != 0)
                    {
                        TimeSpan ts = new TimeSpan(0, (int)(dblRP * 60), 0);
                        string strTmp = RequestDA.GetDurationTime(strNewOpenDate, ts, listSus);
                        if (strTmp != "")
                        {
                            strSql += ", " + "[sys_respond]=@sys_respond";
                            prm = new SqlParameter();
                            prm.ParameterName = "@" + "sys_respond";
                            prm.Direction = ParameterDirection.Input;
                            prm.Value = DateTime.Parse(strTmp);
                            cmd.Parameters.Add(prm);
                        }
                        else
                        {

                            strSql += ", " + "[sys_respond]=NULL";
                        }
                    }
                    else
                    {
                        strSql += ", " + "[sys_respond]=NULL";
                    }

                }
                else
                {
                    strSql += ", " + "[sys_resolve]=NULL";
                    strSql += ", " + "[sys_escalate1]=NULL";
                    strSql += ", " + "[sys_escalate2]=NULL";
                    strSql += ", " + "[sys_escalate3]=NULL";
                    strSql += ", " + "[sys_respond]=NULL";
                }
            }
            else
            {
                strSql += ", " + "[sys_resolve]=NULL";
                strSql += ", " + "[sys_escalate1]=NULL";
                strSql += ", " + "[sys_escalate2]=NULL";
                strSql += ", " + "[sys_escalate3]=NULL";
                strSql += ", " + "[sys_respond]=NULL";
            }
        }

        // Business-rule values are added only for columns not already set above. The key is used
        // unbracketed as both the column and the parameter name, and an empty rule value is stored
        // as NULL.
        foreach (string strKey in htBRVal.Keys)
        {
            if (htFlds[strKey] == null)
            {
                strSql += ", " + strKey + "=@" + strKey;
                string strVal = htBRVal[strKey].ToString();
                if (strVal == "")
                {
                    cmd.Parameters.AddWithValue("@" + strKey, DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@" + strKey, strVal); ;
                }
            }
        }

        // The row is chosen by the id kept in ViewState. ToString throws if that id is absent, and
        // SaveData takes this path only when the id is non-empty.
        strSql += " WHERE [sys_request_id]=@sys_request_id";

        prm = new SqlParameter();
        prm.ParameterName = "@sys_request_id";
        prm.Direction = ParameterDirection.Input;
        prm.Value = ViewState["sys_request_id"].ToString();
        cmd.Parameters.Add(prm);

        // CommandText is assigned only now, once every column and parameter is in place; the
        // caller runs the command.
        cmd.CommandText = strSql;

        return cmd;
    }

    /// <summary>
    /// Tests one business-rule condition row (field, operator, value) against the request being
    /// saved. Both sides are lowercased, so every comparison ignores case. The input comes from a
    /// different source for each field: the current end user's record, the request class, the
    /// stored creator, the end user entered on the form, or the form control for that field. A
    /// field with none of these compares as an empty string, so "is" with an empty value, or "is
    /// not" with any non-empty value, matches. An operator not listed below never matches.
    /// </summary>
    bool MatchSel(DataRow dr)
    {
        string strField = dr["sys_brsel_field"].ToString();
        string strOp = dr["sys_brsel_op"].ToString();
        string strVal = dr["sys_brsel_value"].ToString().ToLower();

        string strInput = "";
        if (strField == "sys_company_id" || strField == "sys_eclient_id")
        {
            if (strField == "sys_eclient_id")
            {
                strInput = GetEUserVal("sys_eclient_id");
            }
            else if (strField == "sys_company_id")
            {
                // The company condition compares the value UserDA.GetComNameFrmDeptId returns for
                // the end user's client id.
                strInput = UserDA.GetComNameFrmDeptId(GetEUserVal("sys_eclient_id"));
            }
        }
        else if (strField == "sys_requestclass_id")
        {
            strInput = strReqClass;
        }
        else if (strField == "sys_createdby")
        {
            // The creator is taken from the stored request rather than from the form.
            strInput = GetValue(strField);
        }
        else if (strField == "euser_sys_ouname")
        {
            // Looks up the end user entered on the form and compares that user's sys_ouname. If no
            // user is found, the input stays empty.
            string strUserId = GetUserInputText("sys_eusername");
            DataSet ds = EUserDA.GetEUserInfo(strUserId);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                strInput = Convert.ToString(ds.Tables[0].Rows[0]["sys_ouname"]);
            }
        }
        else if (htCtrlNode[strField] != null)
        {
            strInput = GetUserInput((XmlElement)htCtrlNode[strField]);

            // Urgency and impact controls yield ids, which are swapped for the item's text so a
            // rule value can name the item. An unknown id keeps the raw id.
            if (strField == "sys_urgency")
            {
                DataSet ds = LibUrgencyDA.GetItemInfoById(strInput);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    strInput = ds.Tables[0].Rows[0]["sys_urgency"].ToString();
                }
            }
            else if (strField == "sys_impact")
            {
                DataSet ds = LibImpactDA.GetItemInfoById(strInput);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    strInput = ds.Tables[0].Rows[0]["sys_impact"].ToString();
                }

            }
        }

        strInput = strInput.ToLower();

        bool bMatch = false;
        switch (strOp)
        {
            case "is":
                if (strInput == strVal)
                {
                    bMatch = true;
                }
                break;
            case "is not":
                if (strInput != strVal)
                {
                    bMatch = true;
                }
                break;
            // Uses IndexOf, so an empty rule value is found at position 0 and matches. For
            // example, value "Net" against input "Network" becomes "network".IndexOf("net") = 0,
            // which is a match.
            case "contains":
                if (strInput.IndexOf(strVal) != -1)
                {
                    bMatch = true;
                }
                break;
            case "does not contain":
                if (strInput.IndexOf(strVal) == -1)
                {
                    bMatch = true;
                }
                break;
            case "begins with":
                bMatch = strInput.StartsWith(strVal);
                break;
            case "ends with":
                bMatch = strInput.EndsWith(strVal);
                break;
        }

        return bMatch;
    }

    /// <summary>
    /// Rebuilds htBRVal from scratch out of every enabled request rule. A rule whose logic is "AND"
    /// matches when all its conditions match, stopping at the first failure; any other logic
    /// matches when one condition matches, stopping at the first success. A rule with no conditions
    /// never matches. For a matched rule with actions, each action sets its field only if no
    /// earlier rule set it, so the first rule in list order wins for each field.
    /// </summary>
    public void CheckBusinessRule()
    {
        htBRVal = new Hashtable();
        DataSet ds = BusinessRuleDA.GetEnableReqBRList();
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strId = dr["sys_businessrule_id"].ToString();
                string strLogic = dr["sys_businessrule_logic"].ToString();
                bool bAnd = false;
                if (strLogic == "AND")
                {
                    bAnd = true;
                }

                DataSet dsChk = BusinessRuleDA.GetBRSelList(strId);
                if (dsChk != null && dsChk.Tables.Count > 0 && dsChk.Tables[0].Rows.Count > 0)
                {
                    bool bMatch = false;

                    // AND starts true and can only turn false, while OR starts false and can only
                    // turn true. With AND over conditions true, false, the loop stops at the
                    // second condition.
                    if (bAnd)
                    {
                        bMatch = true;
                    }

                    foreach (DataRow drChk in dsChk.Tables[0].Rows)
                    {
                        if (bAnd)
                        {
                            bMatch = bMatch && MatchSel(drChk);
                            if (!bMatch) break;
                        }
                        else
                        {
                            bMatch = bMatch || MatchSel(drChk);
                            if (bMatch) break;
                        }
                    }

                    if (bMatch)
                    {
                        DataSet dsAction = BusinessRuleDA.GetBRActionList(strId);
                        if (dsAction != null && dsAction.Tables.Count > 0 && dsAction.Tables[0].Rows.Count > 0)
                        {
                            // The flag is set once a matched rule has actions, even if every
                            // action is skipped below.
                            bRule = true;

                            ViewState["bRule"] = "true";

                            foreach (DataRow drAction in dsAction.Tables[0].Rows)
                            {
                                string strOpField = drAction["sys_braction_field"].ToString();
                                string strValue = drAction["sys_braction_value"].ToString();

                                // Values are checked before they are taken. Lookup fields must
                                // name an existing item, and a custom (non sys_) Integer or
                                // Decimal field needs a numeric value. A skipped action leaves the
                                // field free for a later rule.
                                if (htBRVal[strOpField] == null)
                                {
                                    if (strOpField == "sys_assignedto")
                                    {
                                        if (!UserDA.CheckExistUser(strValue)) continue;
                                    }
                                    else if (strOpField == "sys_assignedtoanalgroup")
                                    {
                                        if (!UserDA.CheckExistAnaGrp(strValue)) continue;
                                    }
                                    else if (strOpField == "sys_requesttype_id")
                                    {
                                        if (!LibReqTypeDA.CheckExist(strValue)) continue;
                                    }
                                    else if (strOpField == "sys_requeststatus")
                                    {
                                        if (!LibReqStatusDA.CheckExistId(strValue)) continue;
                                    }
                                    else if (strOpField == "sys_requestpriority")
                                    {
                                        if (!LibPriorityDA.CheckExistPri(strValue)) continue;
                                    }
                                    else if (strOpField == "sys_urgency")
                                    {
                                        if (!LibUrgencyDA.CheckExistId(strValue)) continue;
                                    }
                                    else if (strOpField == "sys_itservice")
                                    {
                                        if (!LibITServiceDA.CheckExistId(strValue)) continue;
                                    }
                                    else if (strOpField == "sys_impact")
                                    {
                                        if (!LibImpactDA.CheckExistId(strValue)) continue;
                                    }
                                    else if (strOpField.Length >= 4 && strOpField.Substring(0, 4) != "sys_")
                                    {
                                        string strFieldType = DataDesignDA.GetFieldType("request", strOpField);
                                        if ((strFieldType == "Integer" || strFieldType == "Decimal") &&
                                            !LayUtil.IsNumeric(strValue)) continue;
                                    }

                                    htBRVal[strOpField] = strValue;
                                    // The first accepted status is kept for the notification sent
                                    // after an update; GetUpdCmd clears it if the form saves a
                                    // different status.
                                    if (strOpField == "sys_requeststatus")
                                    {
                                        reqStatusChanged = strValue;
                                    }
                                }
                            }

                            // Stored after each matched rule, so ViewState holds the values
                            // collected up to the last rule that matched with actions.
                            ViewState["htBRVal"] = htBRVal;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies when both an analyst and an analyst group are entered and the analyst is not in that
    /// group. If the group did not come from a business rule, the group is cleared; otherwise the
    /// analyst is cleared, so a rule-set group wins over the analyst. Reads htBRVal, so
    /// CheckBusinessRule must have run first.
    /// </summary>
    private void VerifyAssignedTo()
    {
        string strAssignedTo = GetUserInputText("sys_assignedto");
        string strAnalGroup = GetUserInputText("sys_assignedtoanalgroup");

        if (strAssignedTo != "" && strAnalGroup != "")
        {
            if (!UserDA.IfUserInGrp(strAssignedTo, strAnalGroup))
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
    private string strNewReqId = "";

    /// <summary>
    /// Inserts a new request when ViewState holds no id, and otherwise updates that request. On
    /// both paths CheckBusinessRule runs before the command is built; on the update path this
    /// matters because GetUpdCmd reads htBRVal and reqStatusChanged. Returns false when the command
    /// fails.
    /// </summary>
    private bool SaveData()
    {
        SqlCommand cmd;
        bool bRet = true;

        string strId = "";
        if (ViewState["sys_request_id"] != null)
        {
            strId = ViewState["sys_request_id"].ToString();
        }

        if (strId == "")
        {
            string sqlGetReqDate = "Select Top 20 * From [request] order by sys_request_id desc" ;
            DataSet dsGetDate = LayUtilDA.GetDSSQL(sqlGetReqDate);

            bool bSet = true;        
            if (bSet == true)
            {
                CheckBusinessRule();
                cmd = GetInsCmd();
                // SCOPE_IDENTITY in the same batch returns the identity created by this insert in
                // this scope, unaffected by other sessions or triggers. It comes back through the
                // BigInt output parameter added next.
                cmd.CommandText += "; SET @sys_new_request_id = SCOPE_IDENTITY()";
                cmd.Parameters.Add("@sys_new_request_id", SqlDbType.BigInt).Direction = ParameterDirection.Output;
                bRet = LayUtilDA.RunSqlCmd(cmd);
                strNewReqId = Convert.ToString(cmd.Parameters["@sys_new_request_id"].Value);
                //Record tracking
                HistFlag = true;
                //email trigger
                // The new request is read by the id its own insert returned. A failed insert
                // returns no id, reads no request and sends no creation e-mail.
                DataSet dsGetReq = RequestDA.GetReqById(strNewReqId);
                // Copies the open date and assignee of the new request into Session.
                if (dsGetReq.Tables.Count > 0)
                {
                    foreach (DataRow dr in dsGetReq.Tables[0].Rows)
                    {
                        Session["chkRqdate"] = dr["sys_requestdate"].ToString();
                        Session["assignedto"] = dr["sys_assignedto"].ToString();
                        
                    }

                }
                // The creation e-mail is sent only when the insert succeeded, using the first row
                // read back.
                if (bRet)
                {
                    DataRow dr2 = dsGetReq.Tables[0].Rows[0];
                    SendEmailRequestCreated(dr2);
                }
            }
        }
        else
        {
            // The request is read before the update runs, so the status notification receives the
            // row as it was before saving.
            DataRow drRequest = RequestDA.GetReqById(strId).Tables[0].Rows[0];
            CheckBusinessRule();
            cmd = GetUpdCmd();
            bRet = LayUtilDA.RunSqlCmd(cmd);

            // Sent only when the update succeeded and a rule status survived GetUpdCmd. It is
            // cleared afterwards so a later save does not send it again.
            if (bRet && !string.IsNullOrEmpty(reqStatusChanged))
            {
                SendEmailRequestStatusChangeNotification(drRequest, reqStatusChanged);
                reqStatusChanged = string.Empty;
            }
        }

        // Failure from either path is reported here, and the caller receives the same result.
        if (!bRet)
            ShowMsg("Failed to Save data.");

        return bRet;
    }
}
