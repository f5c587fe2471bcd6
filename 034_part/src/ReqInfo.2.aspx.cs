/*
 * Builds and runs the save of a request record from a form page, and evaluates the business rules
 * that can override form values on that save. CheckBusinessRule walks the enabled rules, tests
 * each rule's conditions through MatchSel, and collects accepted action values in htBRVal (also
 * kept in ViewState). GetUpdCmd then assembles a parameterized UPDATE from the form's field nodes,
 * a recomputed priority and its deadline columns, the rule values in htBRVal and a derived
 * company, using the empty string in Session["UpdatedEuser"] to pass the end user between its
 * steps. SaveData chooses insert or update from ViewState["sys_request_id"] and, after a
 * successful update, sends a status-change notice when a rule set reqStatusChanged.
 */
#region using

using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.WebUI.UltraWebGrid;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization.Json;

#endregion

public partial class Analyst_ReqInfo: System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region Methods

    /// <summary>
    /// Gets the upd CMD.
    /// </summary>
    /// <returns></returns>
    private SqlCommand GetUpdCmd()
    {
        // Runs before the loop below collects the form's values, so any assignee or group box it
        // clears is already empty by then; it reads htBRVal, so that table has to exist before
        // this method is called.
        VerifyAssignedTo();
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;
        SqlParameter par;
        StringBuilder sb = new StringBuilder();
        // Records each column already written into the SET list; the business-rule loop near the
        // end skips these keys, so no column is assigned twice in one UPDATE, which SQL Server
        // rejects.
        Hashtable htColsOrg = new Hashtable();
        // Lets only the first sys_requesttype_id node through; any later node carrying the same
        // column is skipped.
        bool bUFlag = true;
        // The last-update stamp always opens the SET list, which is why every later clause can
        // begin with a comma.
        sb.Append("UPDATE [request] SET sys_request_lastupdate=@sys_requst_lastupdate ");
        cmd.Parameters.AddWithValue("@sys_requst_lastupdate", DateTime.Now);
        htColsOrg["sys_request_lastupdate"] = "true";
        // Cleared once before the loop; the end-user node leaves its value behind for the
        // company block at the end.
        Session["UpdatedEuser"] = string.Empty;

        // Each child of the form's root is one field: its InnerText is the database column and its
        // element name becomes the SQL parameter name, as the SET clauses below show.
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // The key is never assigned in SET; it is bound only in the WHERE clause at the end.
            if (node.InnerText == "sys_request_id")
            {
                continue;
            }

            if (node.InnerText == "sys_requesttype_id")
            {
                if (!bUFlag)
                {
                    continue;
                }

                bUFlag = false;
            }

            string strValue = GetUserInput(node);

            // The raw entered name is kept here, before the lookup below may replace it; the
            // company block at the end uses this session value.
            if (node.InnerText == "sys_eusername")
            {
                Session["UpdatedEuser"] = strValue;
            }

            // Convert the Time Spent HH:mm format to minutes.
            if (node.InnerText == "sys_request_timespent" && strValue != "")
            {
                // Only non-empty input is converted; an empty time spent stays empty and is
                // written as NULL further down.
                strValue = RequestDA.Time2Mins(strValue);
            }

            if (node.InnerText == "sys_eusername")
            {
                // When a matching end-user row exists the stored name replaces the entered text;
                // with no match the entered text is written as is.
                DataSet dsEUser = UserDA.GetEUserInfo(strValue);
                if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
                {
                    strValue = dsEUser.Tables[0].Rows[0]["sys_eusername"].ToString();
                }
            }

            // When both settings are "true" and a company is held in sys_company_idH, the site is
            // stored with the company in front, so company "C1" and site "S2" become "C1/S2".
            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true"
                && SysDA.GetSettingValue("appdispcompanyseperately", Application) == "true"
                && node.InnerText == "sys_siteid"
                && sys_company_idH.Text != "")
            {
                strValue = sys_company_idH.Text + "/" + strValue;
            }

            // Only nodes whose element name starts with "sys_field" or "field" are written to the
            // statement; the length checks keep Substring from throwing on shorter names.
            if ((node.Name.Length >= 9 && node.Name.Substring(0, 9) == "sys_field")
                || (node.Name.Length >= 5 && node.Name.Substring(0, 5) == "field"))
            {
                htColsOrg[node.InnerText] = "true";
                // Empty input is written as a literal NULL and adds no parameter.
                if (strValue == "")
                {
                    sb.Append(",[");
                    sb.Append(node.InnerText);
                    sb.Append("]=NULL");
                }
                else
                {
                    sb.Append(",[");
                    sb.Append(node.InnerText);
                    sb.Append("]=@");
                    sb.Append(node.Name);
                    par = new SqlParameter();
                    par.ParameterName = "@" + node.Name;
                    par.Direction = ParameterDirection.Input;
                    // Date columns are parsed with DateTime.Parse, which throws on text it cannot
                    // read; a value equal to DateTime.MinValue is written as DBNull instead of a
                    // date.
                    if (node.InnerText == "sys_requestdate" || node.InnerText == "sys_requestclosedate"
                        || htCols[node.InnerText].ToString() == "DateTime")
                    {
                        DateTime reqdate = DateTime.Parse(strValue);
                        if (reqdate > DateTime.MinValue)
                        {
                            par.Value = reqdate;
                        }
                        else
                        {
                            par.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        par.Value = LayUtil.RplTm(Application, strValue);
                    }

                    cmd.Parameters.Add(par);
                }
            }
        }

        #region Priority

        {
            bool bAllowedit = false;
            string strPriority = "";
            DataSet dsReqType = null;
            // Priority comes from the first source present: the priority control on the form, then
            // the default priority of a request type set by a business rule, then the request type
            // entered on the form, then the application default.
            if (htCtrl["sys_requestpriority"] != null)
            {
                // In this branch this block writes no SET clause for the priority and does not
                // mark it in htColsOrg.
                strPriority = GetUserInputDD("sys_requestpriority");
            }
            else
            {
                if (htBRVal["sys_requesttype_id"] != null)
                {
                    dsReqType = LibReqTypeDA.GetReqTypeInfo(htBRVal["sys_requesttype_id"].ToString());
                    if (dsReqType != null && dsReqType.Tables.Count > 0 && dsReqType.Tables[0].Rows.Count > 0)
                    {
                        strPriority = dsReqType.Tables[0].Rows[0]["sys_priority_id"].ToString();
                    }
                }
                else
                {
                    if (htCtrl["sys_requesttype_id"] == null || GetUserInputText("sys_requesttype_id") == "")
                    {
                        strPriority = Application["appdefaultpriority"].ToString();
                    }
                    else
                    {
                        dsReqType = LibReqTypeDA.GetReqTypeInfo(GetUserInputText("sys_requesttype_id"));
                        if (dsReqType != null && dsReqType.Tables.Count > 0 && dsReqType.Tables[0].Rows.Count > 0)
                        {
                            strPriority = dsReqType.Tables[0].Rows[0]["sys_priority_id"].ToString();
                        }
                    }
                }

                // Marking the column here means a business-rule value for sys_requestpriority is
                // not applied by the htBRVal loop below.
                htColsOrg["sys_requestpriority"] = "true";
                if (strPriority == "")
                {
                    sb.Append(", [sys_requestpriority]=NULL");
                }
                else
                {
                    sb.Append(", [sys_requestpriority]=@sys_requestpriority");
                    par = new SqlParameter();
                    par.ParameterName = "@sys_requestpriority";
                    par.Direction = ParameterDirection.Input;
                    par.Value = strPriority;
                    cmd.Parameters.Add(par);
                }
            }

            DataSet dsP = null;
            if (strPriority != "")
            {
                // The chosen priority's row is kept in dsP and reused below for its deadline
                // hours.
                dsP = LibPriorityDA.GetPriorityInfo(strPriority);
                if (dsP != null && dsP.Tables.Count > 0 && dsP.Tables[0].Rows.Count > 0)
                {
                    DataRow drP = dsP.Tables[0].Rows[0];
                    if (drP["sys_allowedit"].ToString() == "1")
                    {
                        bAllowedit = true;
                    }
                }
            }

            // strPriorityOrg is compared with the newly chosen priority to decide whether
            // deadlines are recomputed.
            string strPriorityOrg = GetValue("sys_requestpriority");

            #endregion

            #region Resolved / Escalate1 / Escalate2 / Respond

            // Deadlines are rebuilt only when the priority's sys_allowedit is not "1" and the
            // priority differs from strPriorityOrg; otherwise none of the five deadline columns is
            // written here, and any business-rule values for them pass through the htBRVal loop.
            if (!bAllowedit && strPriorityOrg != strPriority)
            {
                // Each hour count stays 0 when the priority row is missing or its value is not
                // numeric, and 0 leads to NULL for that column.
                double dbRHours = 0;
                double dbE1Hours = 0;
                double dbE2Hours = 0;
                double dbE3Hours = 0;
                double dbRNHours = 0;

                if (dsP != null && dsP.Tables.Count > 0 && dsP.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = dsP.Tables[0].Rows[0];
                    if (LayUtil.IsNumeric(dr["sys_resolvehours"].ToString()))
                    {
                        dbRHours = double.Parse(dr["sys_resolvehours"].ToString());
                    }

                    if (LayUtil.IsNumeric(dr["sys_escalate1hours"].ToString()))
                    {
                        dbE1Hours = double.Parse(dr["sys_escalate1hours"].ToString());
                    }

                    if (LayUtil.IsNumeric(dr["sys_escalate2hours"].ToString()))
                    {
                        dbE2Hours = double.Parse(dr["sys_escalate2hours"].ToString());
                    }

                    if (LayUtil.IsNumeric(dr["sys_escalate3hours"].ToString()))
                    {
                        dbE3Hours = double.Parse(dr["sys_escalate3hours"].ToString());
                    }

                    if (LayUtil.IsNumeric(dr["sys_respondhours"].ToString()))
                    {
                        dbRNHours = double.Parse(dr["sys_respondhours"].ToString());
                    }
                }

                // All five are marked even when they end up NULL, so business-rule values for
                // these columns are not applied while this branch runs.
                htColsOrg["sys_resolve"] = "true";
                htColsOrg["sys_escalate1"] = "true";
                htColsOrg["sys_escalate2"] = "true";
                htColsOrg["sys_escalate3"] = "true";
                htColsOrg["sys_respond"] = "true";
                string strRequestdate = GetUserInputDate("sys_requestdate");
                string strSiteidUsr = GetUserInputText("sys_siteid");
                // When all five hour counts are 0 every deadline is cleared to NULL.
                if (dbRHours != 0 || dbE1Hours != 0 || dbE2Hours != 0 || dbE3Hours != 0 || dbRNHours != 0)
                {
                    if (strRequestdate != string.Empty)
                    {
                        string strReqdate = GetValue("sys_requestdate");
                        DateTime dtReqdate = DateTime.Parse(strReqdate);
                        DateTime dtRequestdate = DateTime.Parse(strRequestdate);
                        // LoadSus runs only when the entered site or request date differs from the
                        // one GetValue returns, before listSus is passed to each GetDurationTime
                        // call below.
                        if (strSiteidUsr != GetValue("sys_siteid") || DateTime.Compare(dtRequestdate, dtReqdate) != 0)
                        {
                            LoadSus(GetValue("sys_request_id"), "", strSiteidUsr, strRequestdate);
                        }

                        if (dbRHours != 0)
                        {
                            // Hours become whole minutes with the fraction dropped: 2.5 hours
                            // gives 150 minutes, and 0.01 hours (0.6 minutes) gives 0.
                            TimeSpan tsPeriod = new TimeSpan(0, (int)(dbRHours * 60), 0);
                            // An empty result from GetDurationTime is written as NULL; any other
                            // result is parsed into a date parameter.
                            string result = RequestDA.GetDurationTime(strRequestdate, tsPeriod, listSus);
                            if (result != "")
                            {
                                sb.Append(", [sys_resolve]=@sys_resolve");
                                par = new SqlParameter();
                                par.ParameterName = "@sys_resolve";
                                par.Direction = ParameterDirection.Input;
                                par.Value = DateTime.Parse(result);
                                cmd.Parameters.Add(par);
                            }
                            else
                            {
                                sb.Append(", [sys_resolve]=NULL");
                            }
                        }
                        else
                        {
                            sb.Append(", [sys_resolve]=NULL");
                        }

                        // Escalation levels one to three and the respond deadline repeat the
                        // resolve pattern with their own hour counts, each starting from the same
                        // request date and listSus.
                        if (dbE1Hours != 0)
                        {
                            TimeSpan tsPeriod = new TimeSpan(0, (int)(dbE1Hours * 60), 0);
                            string result = RequestDA.GetDurationTime(strRequestdate, tsPeriod, listSus);
                            if (result != "")
                            {
                                sb.Append(", [sys_escalate1]=@sys_escalate1");
                                par = new SqlParameter();
                                par.ParameterName = "@sys_escalate1";
                                par.Direction = ParameterDirection.Input;
                                par.Value = DateTime.Parse(result);
                                cmd.Parameters.Add(par);
                            }
                            else
                            {
                                sb.Append(", [sys_escalate1]=NULL");
                            }
                        }
                        else
                        {
                            sb.Append(", [sys_escalate1]=NULL");
                        }

                        if (dbE2Hours != 0)
                        {
                            TimeSpan tsPeriod = new TimeSpan(0, (int)(dbE2Hours * 60), 0);
                            string result = RequestDA.GetDurationTime(strRequestdate, tsPeriod, listSus);
                            if (result != "")
                            {
                                sb.Append(", [sys_escalate2]=@sys_escalate2");
                                par = new SqlParameter();
                                par.ParameterName = "@sys_escalate2";
                                par.Direction = ParameterDirection.Input;
                                par.Value = DateTime.Parse(result);
                                cmd.Parameters.Add(par);
                            }
                            else
                            {
                                sb.Append(", [sys_escalate2]=NULL");
                            }
                        }
                        else
                        {
                            sb.Append(", [sys_escalate2]=NULL");
                        }

                        if (dbE3Hours != 0)
                        {
                            TimeSpan tsPeriod = new TimeSpan(0, (int)(dbE3Hours * 60), 0);
                            string result = RequestDA.GetDurationTime(strRequestdate, tsPeriod, listSus);
                            if (result != "")
                            {
                                sb.Append(", [sys_escalate3]=@sys_escalate3");
                                par = new SqlParameter();
                                par.ParameterName = "@sys_escalate3";
                                par.Direction = ParameterDirection.Input;
                                par.Value = DateTime.Parse(result);
                                cmd.Parameters.Add(par);
                            }
                            else
                            {
                                sb.Append(", [sys_escalate3]=NULL");
                            }
                        }
                        else
                        {
                            sb.Append(", [sys_escalate3]=NULL");
                        }

                        if (dbRNHours != 0)
                        {
                            TimeSpan tsPeriod = new TimeSpan(0, (int)(dbRNHours * 60), 0);
                            string result = RequestDA.GetDurationTime(strRequestdate, tsPeriod, listSus);
                            if (result != "")
                            {
                                sb.Append(", [sys_respond]=@sys_respond");
                                par = new SqlParameter();
                                par.ParameterName = "@sys_respond";
                                par.Direction = ParameterDirection.Input;
                                par.Value = DateTime.Parse(result);
                                cmd.Parameters.Add(par);
                            }
                            else
                            {
                                sb.Append(", [sys_respond]=NULL");
                            }
                        }
                        else
                        {
                            sb.Append(", [sys_respond]=NULL");
                        }
                    }
                    else
                    {
                        // With no request date entered, no deadline can be computed, so all five
                        // are cleared.
                        sb.Append(", [sys_resolve]=NULL");
                        sb.Append(", [sys_escalate1]=NULL");
                        sb.Append(", [sys_escalate2]=NULL");
                        sb.Append(", [sys_escalate3]=NULL");
                        sb.Append(", [sys_respond]=NULL");
                    }
                }
                else
                {
                    sb.Append(", [sys_resolve]=NULL");
                    sb.Append(", [sys_escalate1]=NULL");
                    sb.Append(", [sys_escalate2]=NULL");
                    sb.Append(", [sys_escalate3]=NULL");
                    sb.Append(", [sys_respond]=NULL");
                }
            }

            #endregion

            #region Category

            // A category set by a business rule is written only when ReqClassExist confirms it;
            // marking it keeps the loop below from adding it again.
            if (htBRVal["sys_requestclass_id"] != null)
            {
                string strCategory = htBRVal["sys_requestclass_id"].ToString();
                if (LibReqClassBR.ReqClassExist(strCategory))
                {
                    htColsOrg["sys_requestclass_id"] = "true";
                    sb.Append(", sys_requestclass_id=@sys_requestclass_id");
                    cmd.Parameters.AddWithValue("@sys_requestclass_id", strCategory);
                }
            }

            #endregion

            #region htBRVal

            // Every remaining rule value gets its own assignment, with the key used unbracketed as
            // both column and parameter name; an empty value is bound as DBNull.
            foreach (string skey in htBRVal.Keys)
            {
                if (htColsOrg[skey] == null)
                {
                    sb.Append(", " + skey + "=" + "@" + skey);
                    string sValue = htBRVal[skey].ToString();
                    if (sValue == string.Empty)
                    {
                        cmd.Parameters.AddWithValue("@" + skey, DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@" + skey, sValue);
                    }
                }
            }

            #endregion

            #region company

            // The test is a substring search over the whole statement text, so any earlier clause
            // containing "sys_company_id", from the form or from a business rule, stops the
            // company from being derived here.
            if (!sb.ToString().Contains("sys_company_id"))
            {
                string strComId = "";
                // The session value is set only when the form had an end-user node; the company is
                // then read from that end user's record.
                if (Session["UpdatedEuser"].ToString() != "" 
                    && Session["UpdatedEuser"].ToString() != null)
                {
                    DataSet dsCom = UserDA.GetEUserInfo(Session["UpdatedEuser"].ToString());
                    if (dsCom != null && dsCom.Tables.Count > 0 && dsCom.Tables[0].Rows.Count > 0)
                    {
                        strComId = dsCom.Tables[0].Rows[0]["sys_company_id"].ToString();
                    }
                }

                if (strComId != "")
                {
                    sb.Append(",[sys_company_id]=@sys_company_id");
                    cmd.Parameters.AddWithValue("@sys_company_id", strComId);
                }

                // Cleared after use so a later save starts without this end user.
                Session["UpdatedEuser"] = string.Empty;
            }

            #endregion

            #region end

            // The record id comes from ViewState, the same value SaveData checks to choose update
            // over insert.
            sb.Append(" WHERE [sys_request_id]=@sys_request_id");
            par = new SqlParameter();
            par.ParameterName = "@sys_request_id";
            par.Direction = ParameterDirection.Input;
            par.Value = ViewState["sys_request_id"].ToString();
            cmd.Parameters.Add(par);
            // The text is set only after all parameters are attached; the caller runs the command.
            cmd.CommandText = sb.ToString();
            return cmd;

            #endregion
        }
    }

    /// <summary>
    /// The match sel.
    /// </summary>
    /// <param name="dr">
    /// The dr.
    /// </param>
    /// <returns>
    /// The match sel.
    /// </returns>
    private bool MatchSel(DataRow dr)
    {
        // The rule value is lowercased here and the current value is lowercased before the
        // operator switch, so every comparison ignores case.
        string strField = dr["sys_brsel_field"].ToString();
        string strOp = dr["sys_brsel_op"].ToString();
        string strValue = dr["sys_brsel_value"].ToString().ToLower();
        bool bIsMatch = false;
        string strC = "";
        // Both fields are derived from the end user entered on the form; the company is resolved
        // from that user's sys_eclient_id, and an unknown user passes an empty id.
        if (strField == "sys_company_id" || strField == "sys_eclient_id")
        {
            string strEUser = GetUserInputText("sys_eusername");
            DataSet dsEUser = EUserDA.GetEUserInfo(strEUser);
            string strEClientId = "";
            if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
            {
                strEClientId = dsEUser.Tables[0].Rows[0]["sys_eclient_id"].ToString();
            }

            if (strField == "sys_eclient_id")
            {
                strC = strEClientId;
            }
            else if (strField == "sys_company_id")
            {
                strC = UserDA.GetComNameFrmDeptId(strEClientId);
            }
        }
        else if (strField == "sys_requestclass_id")
        {
            strC = strReqClass;
        }
        else if (strField == "sys_createdby")
        {
            // Creator and change-status date are taken from GetValue rather than from form input.
            strC = GetValue(strField);
        }
        else if (strField == "sys_changestatus_date")
        {
            strC = GetValue(strField);
            switch (strValue)
            {
                case "1 Day":
                    strValue = "1";
                    break;
                case "2 Days":
                    strValue = "2";
                    break;
                case "3 Days":
                    strValue = "3";
                    break;
                case "4 Days":
                    strValue = "4";
                    break;
                case "5 Days":
                    strValue = "5";
                    break;
                case "6 Days":
                    strValue = "6";
                    break;
                case "7 Days":
                    strValue = "7";
                    break;
                case "8 Days":
                    strValue = "8";
                    break;
                case "9 Days":
                    strValue = "9";
                    break;
                case "10 Days":
                    strValue = "10";
                    break;
                case "Today":
                    strValue = "0";
                    break;
            }
        }
        else if (strField == "euser_sys_ouname")
        {
            string strEUser = GetUserInputText("sys_eusername");
            DataSet dsEUser = EUserDA.GetEUserInfo(strEUser);
            if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
            {
                strC = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_ouname"]);
            }
        }
        else
        {
            // Any other field is read through its control node; a field with no entry in
            // htCtrlNode leaves strC empty, so "is not" then matches any non-empty rule value.
            if (htCtrlNode[strField] != null)
            {
                strC = GetUserInput(((XmlElement)htCtrlNode[strField]));
                if (strField == "sys_urgency")
                {
                    // Urgency and impact inputs are ids, so they are mapped to their names before
                    // comparing; an unknown id keeps the raw input.
                    DataSet dsUrgency = LibUrgencyDA.GetItemInfoById(strC);
                    if (dsUrgency != null && dsUrgency.Tables.Count > 0 && dsUrgency.Tables[0].Rows.Count > 0)
                    {
                        strC = dsUrgency.Tables[0].Rows[0]["sys_urgency"].ToString();
                    }
                }
                else if (strField == "sys_impact")
                {
                    DataSet dsImpact = LibImpactDA.GetItemInfoById(strC);
                    if (dsImpact != null && dsImpact.Tables.Count > 0 && dsImpact.Tables[0].Rows.Count > 0)
                    {
                        strC = dsImpact.Tables[0].Rows[0]["sys_impact"].ToString();
                    }
                }
            }
        }

        strC = strC.ToLower();
        // Any operator not listed here leaves the result false.
        switch (strOp)
        {
            case "is":
                if (strC == strValue)
                {
                    bIsMatch = true;
                }

                break;

            case "is not":
                if (strC != strValue)
                {
                    bIsMatch = true;
                }

                break;

            case "contains":
                // Substring test: current value "printer jam" with rule value "jam" matches.
                if (strC.IndexOf(strValue) <= -1)
                {
                    break;
                }

                bIsMatch = true;
                break;

            // Needs a substring hit first; if the current value has a space and the rule value has
            // none, only a whole word counts, so "printer jam" matches "jam" but "jammed printer"
            // does not.
            case "exact":
                if (strC.IndexOf(strValue) <= -1)
                {
                    break;
                }

                string st_a = strC;

                // If strC has spaces as one of it's whitespace style characters.
                if (st_a.Contains(' ') && !strValue.Contains(' '))
                { 
                    string[] strC_Arr = st_a.Split(new char[]{' ','\t'});
                    foreach (string str in strC_Arr)
                    {
                        if (str == strValue)
                        {
                            bIsMatch = true;
                            break;
                        }
                    }
                    break;
                }

                // Otherwise the whole value must equal the rule value, as when both are "printer
                // jam".
                bIsMatch = strC.Equals(strValue, StringComparison.Ordinal);

                break;

            case "does not contain":
                // With an empty rule value IndexOf returns 0, so "does not contain" never matches
                // it.
                if (strC.IndexOf(strValue) != -1)
                {
                    break;
                }

                bIsMatch = true;
                break;

            case "begins with":
                bIsMatch = strC.StartsWith(strValue);
                break;

            case "ends with":
                bIsMatch = strC.EndsWith(strValue);
                break;

            case "after":
                break;
        }

        return bIsMatch;
    }

    /// <summary>
    /// Checks the business rule.
    /// </summary>
    public void CheckBusinessRule()
    {
        // Rebuilt on every call, so values from an earlier evaluation are dropped; with no enabled
        // rules it stays empty.
        htBRVal = new Hashtable();
        DataSet ds = BusinessRuleDA.GetEnableReqBRList();
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            return;
        }

        // Rules are handled in the returned order, and the first rule to set a field wins because
        // later actions for that field are skipped.
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            string strBrId = dr["sys_businessrule_id"].ToString();
            string strBrLogic = dr["sys_businessrule_logic"].ToString();
            // "AND" needs every condition to match; any other logic value is treated as "any one
            // matches".
            bool bLogicAnd = false;
            if (strBrLogic == "AND")
            {
                bLogicAnd = true;
            }

            string strValue = "";
            DataSet dsSel = BusinessRuleDA.GetBRSelList(strBrId);
            // A rule with no conditions is skipped and never fires.
            if (dsSel == null || dsSel.Tables.Count <= 0 || dsSel.Tables[0].Rows.Count <= 0)
            {
                continue;
            }

            // AND starts true and stops at the first failing condition; OR starts false and stops
            // at the first match, so with conditions no, yes, no an OR rule tests only two.
            bool bIsMatch = false;
            if (bLogicAnd)
            {
                bIsMatch = true;
            }

            foreach (DataRow dr1 in dsSel.Tables[0].Rows)
            {
                strValue = dr1["sys_brsel_value"].ToString();
                string strField = dr1["sys_brsel_field"].ToString();
                switch (strValue)
                {
                    case "1 Day":
                        strValue = "1";
                        break;
                    case "2 Days":
                        strValue = "2";
                        break;
                    case "3 Days":
                        strValue = "3";
                        break;
                    case "4 Days":
                        strValue = "4";
                        break;
                    case "5 Days":
                        strValue = "5";
                        break;
                    case "6 Days":
                        strValue = "6";
                        break;
                    case "7 Days":
                        strValue = "7";
                        break;
                    case "8 Days":
                        strValue = "8";
                        break;
                    case "9 Days":
                        strValue = "9";
                        break;
                    case "10 Days":
                        strValue = "10";
                        break;
                }

                if (bLogicAnd)
                {
                    bIsMatch = bIsMatch && this.MatchSel(dr1);
                    if (!bIsMatch)
                    {
                        break;
                    }
                }
                else
                {
                    bIsMatch = bIsMatch || this.MatchSel(dr1);
                    if (bIsMatch)
                    {
                        break;
                    }
                }
            }

            if (!bIsMatch)
            {
                continue;
            }

            // get actions
            DataSet dsAct = BusinessRuleDA.GetBRActionList(strBrId);
            // A rule whose conditions match but that has no actions does not set bRule.
            if (dsAct == null || dsAct.Tables.Count <= 0 || dsAct.Tables[0].Rows.Count <= 0)
            {
                continue;
            }

            // The flag is set as soon as a matching rule has actions, even if every action is then
            // rejected below.
            this.bRule = true;
            this.ViewState["bRule"] = "true";
            foreach (DataRow dra in dsAct.Tables[0].Rows)
            {
                string strField = dra["sys_braction_field"].ToString();
                string strValue1 = dra["sys_braction_value"].ToString();
                if (htBRVal[strField] != null)
                {
                    continue;
                }

                // Each action value is checked against its lookup; a rejected value is skipped,
                // leaving the field free for a later rule.
                if (strField == "sys_assignedto")
                {
                    if (!UserDA.CheckExistUser(strValue1))
                    {
                        continue;
                    }
                }
                else if (strField == "sys_assignedtoanalgroup")
                {
                    if (!UserDA.CheckExistAnaGrp(strValue1))
                    {
                        continue;
                    }
                }
                else if (strField == "sys_requestclass_id")
                {
                    if (!LibReqClassBR.ReqClassExist(strValue1))
                    {
                        continue;
                    }
                }
                else if (strField == "sys_requesttype_id")
                {
                    if (!LibReqTypeDA.CheckExist(strValue1))
                    {
                        continue;
                    }
                }
                else if (strField == "sys_requeststatus")
                {
                    if (!LibReqStatusDA.CheckExistId(strValue1))
                    {
                        continue;
                    }
                }
                else if (strField == "sys_requestpriority")
                {
                    if (!LibPriorityDA.CheckExistPri(strValue1))
                    {
                        continue;
                    }
                }
                else if (strField == "sys_urgency")
                {
                    if (!LibUrgencyDA.CheckExistId(strValue1))
                    {
                        continue;
                    }
                }
                else if (strField == "sys_itservice")
                {
                    if (!LibITServiceDA.CheckExistId(strValue1))
                    {
                        continue;
                    }
                }
                else if (strField == "sys_impact")
                {
                    if (!LibImpactDA.CheckExistId(strValue1))
                    {
                        continue;
                    }
                }
                else if (strField.Length >= 4 && strField.Substring(0, 4) != "sys_")
                {
                    if (htCols[strField] == null)
                    {
                        continue;
                    }

                    string sType = htCols[strField].ToString();
                    if ((sType == "Integer" || sType == "Decimal") && !LayUtil.IsNumeric(strValue1))
                    {
                        continue;
                    }
                }

                htBRVal[strField] = strValue1;

                if (strField == "sys_requeststatus")
                {
                    // SaveData reads this after a successful update to send the status-change
                    // notice.
                    reqStatusChanged = strValue1;
                }
            }

            // Saved after each matching rule; when no rule matches in this call, ViewState keeps
            // whatever it held before.
            this.ViewState["htBRVal"] = this.htBRVal;
        }
    }

    /// <summary>
    /// The ignore br val.
    /// </summary>
    /// <param name="node">
    /// The node.
    /// </param>
    /// <returns>
    /// The ignore br val.
    /// </returns>
    public bool IgnoreBRVal(XmlElement node)
    {
        // An empty id means a new request, so IgnoreBRNew is read; otherwise IgnoreBRUpd is read.
        string sID = string.Empty;
        if (this.ViewState["sys_request_id"] != null)
        {
            sID = this.ViewState["sys_request_id"].ToString();
        }

        string attributeValue = "false";
        if (sID == string.Empty)
        {
            attributeValue = node.GetAttribute("IgnoreBRNew");
        }
        else
        {
            attributeValue = node.GetAttribute("IgnoreBRUpd");
        }

        // Only the exact text "true" counts; a missing attribute yields an empty string and so
        // returns false.
        if (attributeValue == "true")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Verifies if the user name is assigned to the selected Analyst Group before executing the sql command.
    /// </summary>
    private void VerifyAssignedTo()
    {
        string userName = this.GetUserInputText("sys_assignedto");
        string analystGrp = this.GetUserInputText("sys_assignedtoanalgroup");
        // When the entered analyst is not in the entered group, one of them is cleared: if a
        // business rule set the group the analyst is cleared, keeping the rule's group, otherwise
        // the group is cleared, keeping the analyst.
        if (userName != ""
            && analystGrp != ""
            && !UserDA.IfUserInGrp(userName, analystGrp))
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

    /// <summary>
    /// The save data.
    /// </summary>
    /// <returns>
    /// The save data.
    /// </returns>
    private bool SaveData()
    {
        SqlCommand cmd;
        bool bReturn = true;
        // An empty id means insert; any other id means update of that record.
        string sID = string.Empty;
        if (this.ViewState["sys_request_id"] != null)
        {
            sID = this.ViewState["sys_request_id"].ToString();
        }

        if (sID == string.Empty)
        {
            // Before inserting, the 50 newest requests are read; if any sys_chk_requestdate text
            // equals the current time as Convert.ToString formats it, no insert runs and bReturn
            // stays true, so no failure message is shown.
            const string STR_sql = " Select Top 50 * From [request] order by sys_request_id desc";
            DataSet dssql = LayUtilDA.GetDSSQL(STR_sql);

            bool gotsql = true;

            if (dssql.Tables.Count > 0)
            {
                foreach (DataRow dr in dssql.Tables[0].Rows)
                {
                    string myDate = dr["sys_chk_requestdate"].ToString();
                    if (myDate == Convert.ToString(DateTime.Now))
                    {
                        gotsql = false;
                        break;
                    }
                }
            }

            if (gotsql)
            {
                cmd = this.GetInsCmd();
                bReturn = LayUtilDA.RunSqlCmd(cmd);
                // HistFlag is set after each attempt, whatever the result.
                this.HistFlag = true;
            }
        }
        else
        {
            // Loaded before the update runs, so the row holds the values as they were before this
            // save.
            DataRow drReq = RequestDA.GetReqById(sID).Tables[0].Rows[0];

            cmd = this.GetUpdCmd();
            bReturn = LayUtilDA.RunSqlCmd(cmd);
            this.HistFlag = true;
            // The notice goes out only when the update succeeded and a rule changed the status;
            // clearing the field keeps it from being sent again.
            if (bReturn && !string.IsNullOrEmpty(reqStatusChanged))
            {
                SendEmailRequestStatusChangeNotification(drReq, reqStatusChanged);
                reqStatusChanged = string.Empty;
            }
        }

        // One failure message covers both the insert and the update path.
        if (!bReturn)
        {
            this.ShowMsg("Failed to Save data.");
        }

        return bReturn;
    }

    #endregion
}
