/*
 * Builds the parameterized SQL that saves a request row: GetInsCmd returns an INSERT, GetUpdCmd
 * returns an UPDATE, and MatchSel tests one selection row against the current request's data. Both
 * command builders take form inputs from the children of xmlForm, and only elements whose name
 * starts with sys_field or field become columns. They then compute priority-based target dates
 * with RequestDA.GetDurationTime and listSus, and finish with the htBRVal entries not already
 * written. A local Hashtable of written column names keeps the htBRVal pass from adding a column
 * twice. The page fields htBRVal, htCtrl, strReqClass, listSus and reqStatusChanged are shared
 * with the rest of the page, and neither command is executed here.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Data.SqlClient;
public partial class EReqInfo : System.Web.UI.Page
{
    /// <summary>
    /// Builds the column list in strSql and the matching VALUES list in strVal side by side, so
    /// each column added to one list must get exactly one entry in the other. ht records each
    /// column name written, so the closing htBRVal loop adds only columns that are not yet present.
    /// The returned command has no connection set and is not run here.
    /// </summary>
    private SqlCommand GetInsCmd()
    {
        // A suggested user is looked up only when htBRVal supplies neither an assignee nor an
        // assignee group. VerifyAssignedTo then runs in every case before the assignee values are
        // read further down.
        if (htBRVal["sys_assignedto"] == null && htBRVal["sys_assignedtoanalgroup"] == null)
        {
            GetSuggestedUser();
        }

        VerifyAssignedTo();

        // Reads the signed-in user's company from the first row of their user record, so
        // Session["User"] must name a user with at least one row. An empty company leaves the
        // sys_company_id column out of the insert entirely rather than writing NULL.
        DataTable dtSubUserInfo = EUserDA.GetEUserInfo(Session["User"].ToString()).Tables[0];                      
        string sys_subcom_id = "";
        if (!string.IsNullOrEmpty(dtSubUserInfo.Rows[0]["sys_company_id"].ToString())) sys_subcom_id = dtSubUserInfo.Rows[0]["sys_company_id"].ToString();

        // An empty or null link type is stored as database NULL through its parameter, not as an
        // empty string.
        object strReqLinkType2 = DBNull.Value;
        if (!string.IsNullOrEmpty(strReqLinkType))
        {
            strReqLinkType2 = strReqLinkType;
        }

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;
        SqlParameter p;
        bool bFirst = true;
        string strSql;

        Hashtable ht = new Hashtable();

        // A request class from htBRVal overrides the page field strReqClass. Because the field
        // itself is written, later reads such as the one in MatchSel see the overridden class.
        if (htBRVal["sys_requestclass_id"] != null)
        {
            strReqClass = htBRVal["sys_requestclass_id"].ToString();
        }

        // The fixed opening columns start both lists. sys_source and sys_createdby get literal
        // text with brace markers inside the SQL rather than parameters, and the five marked in ht
        // cannot be added again by htBRVal.
        strSql = "INSERT INTO request (sys_requestclass_id, sys_source, sys_createdby, sys_requestlinktype,sys_requeststatus,sys_request_lastupdate ";
        string strVal = " VALUES(@sys_requestclass_id,'Web {{user}}','{{enduser}}',@sys_requestlinktype,@strReqStatus,@sys_requst_lastupdate ";
        // A null class is sent as an empty string rather than NULL.
        cmd.Parameters.AddWithValue("@sys_requestclass_id", strReqClass ?? "");
        cmd.Parameters.AddWithValue("@sys_requestlinktype", strReqLinkType2);
        ht["sys_requestclass_id"] = "true";
        ht["sys_source"] = "true";
        ht["sys_requestlinktype"] = "true";
        ht["sys_requeststatus"] = "true";
        ht["sys_createdby"] = "true";


        if (!string.IsNullOrEmpty(sys_subcom_id))
        {
            strSql += ",sys_company_id";
            strVal += ",@sys_company_id";
            p = new SqlParameter();
            p.ParameterName = "@sys_company_id";
            p.Direction = ParameterDirection.Input;
            p.Value = sys_subcom_id;
            cmd.Parameters.Add(p);
        }

        // The status starts from the application default and is replaced by any htBRVal status.
        // Application["appdefaultstatus"] must be set, because ToString is called on it.
        string strReqStatus = Application["appdefaultstatus"].ToString();
        if (htBRVal["sys_requeststatus"] != null)
        {
            strReqStatus = htBRVal["sys_requeststatus"].ToString();
        }

        p = new SqlParameter();
        p.ParameterName = "@strReqStatus";
        p.Direction = ParameterDirection.Input;
        p.Value = strReqStatus;
        cmd.Parameters.Add(p);
        // The last-update time is the web server's local clock from DateTime.Now, not UTC.
        cmd.Parameters.AddWithValue("@sys_requst_lastupdate", System.DateTime.Now);


        // User input fields
        string strValue;
        // Each child element describes one input: its InnerText is the request column name and its
        // element Name is the parameter name. GetUserInput is called for every element that is not
        // skipped, but only names starting with sys_field or field produce a column.
        foreach (XmlElement xn in xmlForm.DocumentElement.ChildNodes)
        {
                    
            if (xn.InnerText == "sys_request_id")
            {
                // Do nothing
                continue;
            }

            // Only the first sys_requesttype_id element is used, and later ones are skipped.
            // bFirst flips only on that first encounter, so the check works wherever the element
            // sits in the list.
            if (xn.InnerText == "sys_requesttype_id")
            {
                if (!bFirst)
                {
                    continue;
                }
                bFirst = false;
            }

            // Priority is left out of the form loop on insert because it is resolved separately
            // below, from htBRVal, the control, the request type or the default.
            if (xn.InnerText == "sys_requestpriority")
            {
                continue;
            }

            // Time spent is converted to minutes by RequestDA.Time2Mins before saving. An empty
            // value skips the conversion and is later written as NULL.
            strValue = GetUserInput(xn);
            if (xn.InnerText == "sys_request_timespent" && strValue != "")
            {
                strValue = RequestDA.Time2Mins(strValue);
            }

            if ((xn.Name.Length >= 9 && xn.Name.Substring(0, 9) == "sys_field") ||
                 (xn.Name.Length >= 5 && xn.Name.Substring(0, 5) == "field"))
            {
                ht[xn.InnerText] = "true";
                strSql += ",[" + xn.InnerText + "]";
                // An empty input becomes a literal NULL in the VALUES list with no parameter,
                // which keeps both lists aligned.
                if (strValue == "")
                {
                    strVal += ",NULL";
                }
                else
                {
                    strVal += ",@" + xn.Name;
                    p = new SqlParameter();
                    p.ParameterName = "@" + xn.Name;
                    p.Direction = ParameterDirection.Input;
                    // The request date, the close date and any column whose designer type is
                    // DateTime are parsed with DateTime.Parse, which throws on text it cannot
                    // read. A parsed DateTime.MinValue is saved as NULL, and all other values pass
                    // through LayUtil.RplTm with the Application state.
                    if (xn.InnerText == "sys_requestdate" ||
                        xn.InnerText == "sys_requestclosedate" ||
                        DataDesignDA.GetFieldType("request", xn.InnerText)=="DateTime")
                    {
                        DateTime dt = DateTime.Parse(strValue);
                        if (dt > DateTime.MinValue)
                        {
                            p.Value = dt;
                        }
                        else
                        {
                            p.Value = DBNull.Value;
                        }
                    }
                    else
                        p.Value = LayUtil.RplTm(Application, strValue);
                    cmd.Parameters.Add(p);
                }
            }

        }

        // Each following fixed column is written only when htCtrl has no entry for its name. Every
        // block uses the same steps: pick a value, mark the column in ht, append it, and write
        // NULL for an empty value.
        if (htCtrl["sys_assignedto"] == null)
        {
            // Assignee and group are read through GetUserInputText, after the suggestion and
            // verification steps at the top of the method.
            string strAssignedTo = GetUserInputText("sys_assignedto");

            ht["sys_assignedto"] = "true";
            strSql += ",[sys_assignedto]";
            if (strAssignedTo == "")
            {
                strVal += ",NULL";
            }
            else
            {
                strVal += ",@sys_assignedto";
                p = new SqlParameter();
                p.ParameterName = "@sys_assignedto";
                p.Direction = ParameterDirection.Input;
                p.Value = strAssignedTo;
                cmd.Parameters.Add(p);
            }
        }

        if (htCtrl["sys_assignedtoanalgroup"] == null)
        {
            strValue = GetUserInputText("sys_assignedtoanalgroup");

            ht["sys_assignedtoanalgroup"] = "true";
            strSql += ",[sys_assignedtoanalgroup]";
            if (strValue == "")
            {
                strVal += ",NULL";
            }
            else
            {
                strVal += ",@sys_assignedtoanalgroup";
                p = new SqlParameter();
                p.ParameterName = "@sys_assignedtoanalgroup";
                p.Direction = ParameterDirection.Input;
                p.Value = strValue;
                cmd.Parameters.Add(p);
            }
        }

        if (htCtrl["sys_ownedby"] == null)
        {
            // Owner comes from htBRVal first. Failing that, only the setting value spec pulls the
            // owner from appautopopulateownedbyspec, and any other setting leaves the column NULL.
            strValue = "";
            if (htBRVal["sys_ownedby"] != null)
            {
                strValue = htBRVal["sys_ownedby"].ToString();
            }
            else
            {
                string chk = SysDA.GetSettingValue("appautopopulateownedby", Application);
                if (chk == "spec")
                {
                    strValue = SysDA.GetSettingValue("appautopopulateownedbyspec", Application);
                }
            }

            ht["sys_ownedby"] = "true";
            strSql += ",[sys_ownedby]";
            if (strValue == "")
            {
                strVal += ",NULL";
            }
            else
            {
                strVal += ",@sys_ownedby";
                p = new SqlParameter();
                p.ParameterName = "@sys_ownedby";
                p.Direction = ParameterDirection.Input;
                p.Value = strValue;
                cmd.Parameters.Add(p);
            }
        }

        if (htCtrl["sys_urgency"] == null)
        {
            // Urgency, IT service and impact follow one rule: an htBRVal value wins, otherwise the
            // matching application default setting is used, and an empty result is stored as NULL.
            strValue = "";
            if (htBRVal["sys_urgency"] != null)
            {
                strValue = htBRVal["sys_urgency"].ToString();
            }
            else
            {
                strValue = SysDA.GetSettingValue("appdefaulturgency", Application);
            }
            ht["sys_urgency"] = "true";
            strSql += ",[sys_urgency]";
            if (strValue == "")
            {
                strVal += ",NULL";
            }
            else
            {
                strVal += ",@sys_urgency";
                p = new SqlParameter();
                p.ParameterName = "@sys_urgency";
                p.Direction = ParameterDirection.Input;
                p.Value = strValue;
                cmd.Parameters.Add(p);
            }
        }

        if (htCtrl["sys_itservice"] == null)
        {
            strValue = "";
            if (htBRVal["sys_itservice"] != null)
            {
                strValue = htBRVal["sys_itservice"].ToString();
            }
            else
            {
                strValue = SysDA.GetSettingValue("appdefaultitservice", Application);
            }
            ht["sys_itservice"] = "true";
            strSql += ",[sys_itservice]";
            if (strValue == "")
            {
                strVal += ",NULL";
            }
            else
            {
                strVal += ",@sys_itservice";
                p = new SqlParameter();
                p.ParameterName = "@sys_itservice";
                p.Direction = ParameterDirection.Input;
                p.Value = strValue;
                cmd.Parameters.Add(p);
            }
        }


        if (htCtrl["sys_impact"] == null)
        {
            strValue = "";
            if (htBRVal["sys_impact"] != null)
            {
                strValue = htBRVal["sys_impact"].ToString();
            }
            else
            {
                strValue = SysDA.GetSettingValue("appdefaultimpact", Application);
            }
            ht["sys_impact"] = "true";
            strSql += ",[sys_impact]";
            if (strValue == "")
            {
                strVal += ",NULL";
            }
            else
            {
                strVal += ",@sys_impact";
                p = new SqlParameter();
                p.ParameterName = "@sys_impact";
                p.Direction = ParameterDirection.Input;
                p.Value = strValue;
                cmd.Parameters.Add(p);
            }
        }

        if (htCtrl["sys_asset_id"] == null)
        {
            // Asset id, asset location and site take GetValue results with no default. For
            // example, an empty site yields [sys_siteid] paired with NULL in the VALUES list.
            string strAssetId = GetValue("sys_asset_id");

            ht["sys_asset_id"] = "true";
            strSql += ",[sys_asset_id]";
            if (strAssetId == "")
            {
                strVal += ",NULL";
            }
            else
            {
                strVal += ",@sys_asset_id";
                p = new SqlParameter();
                p.ParameterName = "@sys_asset_id";
                p.Direction = ParameterDirection.Input;
                p.Value = strAssetId;
                cmd.Parameters.Add(p);
            }
        }

        if (htCtrl["sys_asset_location"] == null)
        {
            string strSrc = GetValue("sys_asset_location");

            ht["sys_asset_location"] = "true";
            strSql += ",[sys_asset_location]";
            if (strSrc == "")
            {
                strVal += ",NULL";
            }
            else
            {
                strVal += ",@sys_asset_location";
                p = new SqlParameter();
                p.ParameterName = "@sys_asset_location";
                p.Direction = ParameterDirection.Input;
                p.Value = strSrc;
                cmd.Parameters.Add(p);
            }
        }

        if (htCtrl["sys_siteid"] == null)
        {
            string strSiteId = GetValue("sys_siteid");

            ht["sys_siteid"] = "true";
            strSql += ",[sys_siteid]";
            if (strSiteId == "")
            {
                strVal += ",NULL";
            }
            else
            {
                strVal += ",@sys_siteid";
                p = new SqlParameter();
                p.ParameterName = "@sys_siteid";
                p.Direction = ParameterDirection.Input;
                p.Value = strSiteId;
                cmd.Parameters.Add(p);
            }
        }



        // Setting Priority
        bool isPriorityFixed = false;

        // Priority is chosen in this order: an htBRVal value, then the priority control's
        // selection, then the priority of the chosen request type. The application default applies
        // when there is no request type control or no selection. For example, with no rule value
        // and no priority control, a request type whose row has sys_priority_id 3 gives
        // strPriority 3.
        string strPriority = "";
        if (htBRVal["sys_requestpriority"] == null)
        {
            if (htCtrl["sys_requestpriority"] == null)
            {
                string strReqType = GetUserInputText("sys_requesttype_id");

                if (htCtrl["sys_requesttype_id"] == null || strReqType == "")
                {
                    strPriority = Application["appdefaultpriority"].ToString();
                }
                else
                {
                    DataSet dsInfo = LibReqTypeDA.GetReqTypeInfo(strReqType); //request type
                    // If the request type has no row, strPriority stays empty, and neither the
                    // priority column nor any target date is written.
                    if (dsInfo != null && dsInfo.Tables.Count > 0 && dsInfo.Tables[0].Rows.Count > 0)
                    {
                        strPriority = dsInfo.Tables[0].Rows[0]["sys_priority_id"].ToString();
                    }
                }
            }
            else
            {
                strPriority = GetUserInputDD("sys_requestpriority"); //当前选择的UserInput
            }
        }
        else
        {
            strPriority = htBRVal["sys_requestpriority"].ToString();
        }

        // The priority column is added only for a non-empty value; unlike the other fixed columns
        // it is never written as NULL.
        if (strPriority != "")
        {
            ht["sys_requestpriority"] = "true";
            strSql += ", [sys_requestpriority]";
            strVal += ",@sys_requestpriority";
            p = new SqlParameter();
            p.ParameterName = "@sys_requestpriority";
            p.Direction = ParameterDirection.Input;
            p.Value = strPriority;
            cmd.Parameters.Add(p);
        }
		
        DataSet dsPriorityInfo = null;
          if (strPriority != "")
          {
              // The priority row is fetched only for a non-empty priority. A null dsPriorityInfo
              // leaves all five hour counts at 0.
              dsPriorityInfo = LibPriorityDA.GetPriorityInfo(strPriority);
          }

        
        if (!isPriorityFixed)
        {
            double dEscalate1 = 0; double dEscalate2 = 0; double dEscalate3 = 0;
            double dRespond = 0; double dResolve = 0;
            // Each hour count is taken from the priority row only when LayUtil.IsNumeric accepts
            // it, otherwise it stays 0. A count of 0 means that target date is not computed.
            if (dsPriorityInfo != null && dsPriorityInfo.Tables.Count > 0 && dsPriorityInfo.Tables[0].Rows.Count > 0)
            {
                DataRow drPriority = dsPriorityInfo.Tables[0].Rows[0];
                if (LayUtil.IsNumeric(drPriority["sys_resolvehours"].ToString()))
                    dResolve = double.Parse(drPriority["sys_resolvehours"].ToString());
                if (LayUtil.IsNumeric(drPriority["sys_escalate1hours"].ToString()))
                    dEscalate1 = double.Parse(drPriority["sys_escalate1hours"].ToString());
                if (LayUtil.IsNumeric(drPriority["sys_escalate2hours"].ToString()))
                    dEscalate2 = double.Parse(drPriority["sys_escalate2hours"].ToString());
                if (LayUtil.IsNumeric(drPriority["sys_escalate3hours"].ToString()))
                    dEscalate3 = double.Parse(drPriority["sys_escalate3hours"].ToString());
                if (LayUtil.IsNumeric(drPriority["sys_respondhours"].ToString()))
                    dRespond = double.Parse(drPriority["sys_respondhours"].ToString());
            }

            // The date and site entered on the form are the starting point for every target date
            // below.
            string strDate = GetUserInputDate("sys_requestdate");
            string strSiteId = GetUserInputText("sys_siteid");
            // With local time enabled, the request date is shifted back by the session offset in
            // minutes. For example, an offset of 480 turns 10:00 into 02:00. An empty date is left
            // empty.
            if (SysDA.GetSettingValue("applocaltime", Application) == "true" && strDate != "")
            {
                DateTime dt = Convert.ToDateTime(strDate);
                int utc = Convert.ToInt32(Session["UtcTimeset"]);
                dt = dt.AddMinutes(-utc);
                strDate = Convert.ToString(dt);
            }

            // Target dates are computed only when at least one hour count is non-zero and a
            // request date exists. The stored date from GetValue must then parse as a date,
            // because DateTime.Parse is applied to it.
            if ((dResolve != 0 || dEscalate1 != 0 || dEscalate2 != 0 || dEscalate3 != 0 || dRespond != 0) && strDate != "")
            {
                string strOrigDate = GetValue("sys_requestdate");
                DateTime dtOrig = DateTime.Parse(strOrigDate);
                DateTime dtDate = DateTime.Parse(strDate);

                // recalcluate sus_period
                if (strSiteId != GetValue("sys_siteid") || DateTime.Compare(dtDate, dtOrig) != 0)
                {
                    // listSus is reloaded through LoadSus only when the site or the date differs
                    // from the stored values. Otherwise each GetDurationTime call reuses the
                    // periods already held in listSus.
                    LoadSus(GetValue("sys_request_id"), strSiteId, strDate);
                }

                if (dResolve != 0)
                {
                    // Hours become whole minutes by truncation: 1.5 hours gives TimeSpan(0, 90,
                    // 0), while 0.01 hours gives 0.6, which is cast to 0 minutes. The span and
                    // listSus go to GetDurationTime with strDate, and an empty result leaves the
                    // column out.
                    TimeSpan ts = new TimeSpan(0, (int)(dResolve * 60), 0);
                    string strSol = RequestDA.GetDurationTime(strDate, ts, listSus);
                    if (strSol != "")
                    {
                        ht["sys_resolve"] = "true";
                        strSql += ", [sys_resolve]";
                        strVal += ",@sys_resolve";
                        p = new SqlParameter();
                        p.ParameterName = "@sys_resolve";
                        p.Direction = ParameterDirection.Input;
                        p.Value = DateTime.Parse(strSol);
                        cmd.Parameters.Add(p);
                    }
                }
                // The three escalation dates and the respond date repeat the resolve step with
                // their own hour counts. Each is marked in ht, so htBRVal cannot set it too.
                if (dEscalate1 != 0)
                {
                    TimeSpan ts = new TimeSpan(0, (int)(dEscalate1 * 60), 0);
                    string strSol = RequestDA.GetDurationTime(strDate, ts, listSus);
                    if (strSol != "")
                    {
                        ht["sys_escalate1"] = "true";
                        strSql += ", [sys_escalate1]";
                        strVal += ", @sys_escalate1";
                        p = new SqlParameter();
                        p.ParameterName = "@sys_escalate1";
                        p.Direction = ParameterDirection.Input;
                        p.Value = DateTime.Parse(strSol);
                        cmd.Parameters.Add(p);
                    }
                }
                if (dEscalate2 != 0)
                {
                    TimeSpan ts = new TimeSpan(0, (int)(dEscalate2 * 60), 0);
                    string strSol = RequestDA.GetDurationTime(strDate, ts, listSus);
                    if (strSol != "")
                    {
                        ht["sys_escalate2"] = "true";
                        strSql += ", [sys_escalate2]";
                        strVal += ", @sys_escalate2";
                        p = new SqlParameter();
                        p.ParameterName = "@sys_escalate2";
                        p.Direction = ParameterDirection.Input;
                        p.Value = DateTime.Parse(strSol);
                        cmd.Parameters.Add(p);
                    }
                }
                if (dEscalate3 != 0)
                {
                    TimeSpan ts = new TimeSpan(0, (int)(dEscalate3 * 60), 0);
                    string strSol = RequestDA.GetDurationTime(strDate, ts, listSus);
                    if (strSol != "")
                    {
                        ht["sys_escalate3"] = "true";
                        strSql += ", [sys_escalate3]";
                        strVal += ", @sys_escalate3";
                        p = new SqlParameter();
                        p.ParameterName = "@sys_escalate3";
                        p.Direction = ParameterDirection.Input;
                        p.Value = DateTime.Parse(strSol);
                        cmd.Parameters.Add(p);
                    }
                }
                if (dRespond != 0)
                {
                    TimeSpan ts = new TimeSpan(0, (int)(dRespond * 60), 0);
                    string strSol = RequestDA.GetDurationTime(strDate, ts, listSus);
                    if (strSol != "")
                    {
                        ht["sys_respond"] = "true";
                        strSql += ", [sys_respond]";
                        strVal += ", @sys_respond";
                        p = new SqlParameter();
                        p.ParameterName = "@sys_respond";
                        p.Direction = ParameterDirection.Input;
                        p.Value = DateTime.Parse(strSol);
                        cmd.Parameters.Add(p);
                    }
                }

            }
        }

        // Business Rule fields
        foreach (string strKey in htBRVal.Keys)
        {
            // Any htBRVal key not already in ht is appended as a bracketed column, with the key
            // itself as the parameter name; an empty value becomes a literal NULL. Each column and
            // its value are appended in the same step, so they stay paired whatever order the
            // Hashtable yields.
            if (ht[strKey] == null)
            {
                strValue = htBRVal[strKey].ToString();
                strSql += ",[" + strKey + "]";
                if (strValue == "")
                {
                    strVal += ",NULL";
                }
                else
                {
                    strVal += ",@" + strKey;
                    p = new SqlParameter();
                    p.ParameterName = "@" + strKey;
                    p.Direction = ParameterDirection.Input;
                    p.Value = strValue;
                    cmd.Parameters.Add(p);
                }
            }
        }

        // Both lists are closed and joined, giving for example INSERT INTO request (a,b)
        // VALUES(@a,@b).
        strSql = strSql + ")" + strVal + ")";

        cmd.CommandText = strSql;
        return cmd;
    }

    /// <summary>
    /// Builds an UPDATE for the request whose id is held in ViewState, starting from a SET list
    /// that already ends in a comma. Unlike GetInsCmd, it asks for no suggested user, writes no
    /// fixed default columns, and lets priority through the form loop. It also recomputes target
    /// dates only when the priority changes.
    /// </summary>
    private SqlCommand GetUpdCmd() //更新
    {
        VerifyAssignedTo();

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;
        SqlParameter p;
        string strSql;

        Hashtable ht = new Hashtable();

        // The company lookup matches the insert. A non-empty company overwrites sys_company_id on
        // every update, while an empty one leaves the stored value as it is.
        DataTable dtSubUserInfo = EUserDA.GetEUserInfo(Session["User"].ToString()).Tables[0];
        string sys_subcom_id = "";
        if (!string.IsNullOrEmpty(dtSubUserInfo.Rows[0]["sys_company_id"].ToString())) sys_subcom_id = dtSubUserInfo.Rows[0]["sys_company_id"].ToString();

        // bFirst suppresses the comma before the first form column, because the SET text already
        // ends with one. bFirst2 lets only the first sys_requesttype_id element through, as bFirst
        // does in GetInsCmd.
        bool bFirst = true;
        bool bFirst2 = true;
        strSql = "UPDATE [request] SET sys_request_lastupdate=@sys_requst_lastupdate,";

        cmd.Parameters.AddWithValue("@sys_requst_lastupdate", System.DateTime.Now);

        if (!string.IsNullOrEmpty(sys_subcom_id))
        {
            strSql += "sys_company_id = @sys_company_id,";

            cmd.Parameters.AddWithValue("@sys_company_id", sys_subcom_id);
        }

        // User input fields
        string strValue;
        foreach (XmlElement xn in xmlForm.DocumentElement.ChildNodes)
        {
            if (xn.InnerText == "sys_request_id")
            {
                // Do nothing
                continue;
            }

            if (xn.InnerText == "sys_requesttype_id")
            {
                if (!bFirst2)
                {
                    continue;
                }
                bFirst2 = false;
            }

            // Unlike the insert, sys_requestpriority is not skipped here, so a priority element
            // with a field-prefixed name is saved from the form like any other column.
            strValue = GetUserInput(xn);
            if (xn.InnerText == "sys_request_timespent" && strValue != "")
            {
                strValue = RequestDA.Time2Mins(strValue);
            }

            if ((xn.Name.Length >= 9 && xn.Name.Substring(0, 9) == "sys_field") ||
                 (xn.Name.Length >= 5 && xn.Name.Substring(0, 5) == "field"))
            {
                // The column is marked in ht as soon as it is written, so an htBRVal value for the
                // same column is ignored later.
                ht[xn.InnerText] = "true";
                // The form's status is the one saved, so a different rule status is not announced.
                if (xn.InnerText == "sys_requeststatus" && strValue != reqStatusChanged)
                {
                    reqStatusChanged = string.Empty;
                }
                if (!bFirst)
                {
                    strSql += ",";
                }
                bFirst = false;
                // An empty input sets the column to NULL directly in the SET text, with no
                // parameter.
                if (strValue == "")
                {
                    strSql += "[" + xn.InnerText + "]=NULL";
                }
                else
                {
                    strSql += "[" + xn.InnerText + "]=@" + xn.Name;
                    p = new SqlParameter();
                    p.ParameterName = "@" + xn.Name;
                    p.Direction = ParameterDirection.Input;
                    // Date handling matches GetInsCmd: dates are parsed, DateTime.MinValue is
                    // saved as NULL, and other text passes through LayUtil.RplTm.
                    if (xn.InnerText == "sys_requestdate" ||
                        xn.InnerText == "sys_requestclosedate" ||
                        DataDesignDA.GetFieldType("request", xn.InnerText) == "DateTime")
                    {
                        DateTime dt = DateTime.Parse(strValue);
                        if (dt > DateTime.MinValue)
                        {
                            p.Value = dt;
                        }
                        else
                        {
                            p.Value = DBNull.Value;
                        }
                    }
                    else
                        p.Value = LayUtil.RplTm(Application, strValue);
                    cmd.Parameters.Add(p);
                }
            }
        }

        // The new priority is the selected item when a priority control exists. Otherwise it comes
        // from the request type held in sys_requesttype_idH, or from the application default. In
        // that second case this method adds no priority column of its own, and marking ht also
        // keeps an htBRVal priority from being written.
        string strPriority = "";
        if (htCtrl["sys_requestpriority"] != null)
        {
            strPriority = GetUserInputDD("sys_requestpriority");
        }
        else
        {
            if (htCtrl["sys_requesttype_id"] == null || sys_requesttype_idH.Text == "")
            {
                strPriority = Application["appdefaultpriority"].ToString();
            }
            else
            {
                DataSet dsInfo = LibReqTypeDA.GetReqTypeInfo(sys_requesttype_idH.Text);
                if (dsInfo != null && dsInfo.Tables.Count > 0 && dsInfo.Tables[0].Rows.Count > 0)
                {
                    strPriority = dsInfo.Tables[0].Rows[0]["sys_priority_id"].ToString();
                }
            }
            ht["sys_requestpriority"] = "true";
        }

        bool isPriorityFixed = false;

        DataSet dsPriorityInfo = null;
        if (strPriority != "")
        {
            dsPriorityInfo = LibPriorityDA.GetPriorityInfo(strPriority);
        }

        // Comparing with the stored priority from GetValue leaves the target dates unchanged when
        // the priority is the same, even if the date or site was edited. For example, stored 2 and
        // new 3 recomputes the targets, while stored 3 and new 3 skips the whole block.
        string strOldPriority = GetValue("sys_requestpriority");

        if (!isPriorityFixed && strOldPriority != strPriority)
        {
            double dEscalate1 = 0; double dEscalate2 = 0; double dEscalate3 = 0;
            double dRespond = 0; double dResolve = 0;
            if (dsPriorityInfo != null && dsPriorityInfo.Tables.Count > 0 && dsPriorityInfo.Tables[0].Rows.Count > 0)
            {
                DataRow drPriority = dsPriorityInfo.Tables[0].Rows[0];
                if (LayUtil.IsNumeric(drPriority["sys_resolvehours"].ToString()))
                    dResolve = double.Parse(drPriority["sys_resolvehours"].ToString());
                if (LayUtil.IsNumeric(drPriority["sys_escalate1hours"].ToString()))
                    dEscalate1 = double.Parse(drPriority["sys_escalate1hours"].ToString());
                if (LayUtil.IsNumeric(drPriority["sys_escalate2hours"].ToString()))
                    dEscalate2 = double.Parse(drPriority["sys_escalate2hours"].ToString());
                if (LayUtil.IsNumeric(drPriority["sys_escalate3hours"].ToString()))
                    dEscalate3 = double.Parse(drPriority["sys_escalate3hours"].ToString());
                if (LayUtil.IsNumeric(drPriority["sys_respondhours"].ToString()))
                    dRespond = double.Parse(drPriority["sys_respondhours"].ToString());
            }

            // Once the priority has changed, all five target columns are marked in ht and each
            // receives either a new date or NULL. This replaces any target left from the old
            // priority.
            ht["sys_resolve"] = "true";
            ht["sys_escalate1"] = "true";
            ht["sys_escalate2"] = "true";
            ht["sys_escalate3"] = "true";
            ht["sys_respond"] = "true";

            // Unlike the insert, the request date is used as entered, without the local-time
            // offset.
            string strDate = GetUserInputDate("sys_requestdate");
            string strSiteId = GetUserInputText("sys_siteid");

            if ((dResolve != 0 || dEscalate1 != 0 || dEscalate2 != 0 || dEscalate3 != 0 || dRespond != 0) && strDate != "")
            {
                string strOrigDate = GetValue("sys_requestdate");
                DateTime dtOrig = DateTime.Parse(strOrigDate);
                DateTime dtDate = DateTime.Parse(strDate);
                // recalcluate sus_period
                if (strSiteId != GetValue("sys_siteid") || DateTime.Compare(dtDate, dtOrig) != 0)
                {
                    // As on insert, listSus is reloaded only when the site or the date differs
                    // from the stored values.
                    LoadSus(GetValue("sys_request_id"), strSiteId, strDate);
                }
                
                // Each target uses the same minute conversion as the insert, so 8 hours gives 480
                // minutes. Here, though, a zero hour count or an empty GetDurationTime result sets
                // the column to NULL instead of leaving it out.
                if (dResolve != 0)
                {
                    TimeSpan ts = new TimeSpan(0, (int)(dResolve * 60), 0);
                    string strSol = RequestDA.GetDurationTime(strDate, ts, listSus);
                    if (strSol != "")
                    {
                        strSql += ", [sys_resolve]=@sys_resolve";
                        p = new SqlParameter();
                        p.ParameterName = "@sys_resolve";
                        p.Direction = ParameterDirection.Input;
                        p.Value = DateTime.Parse(strSol);
                        cmd.Parameters.Add(p);
                    }
                    else
                    {
                        strSql += ", [sys_resolve]=NULL";
                    }
                }
                else
                {
                    strSql += ", [sys_resolve]=NULL";
                }
                if (dEscalate1 != 0)
                {
                    TimeSpan ts = new TimeSpan(0, (int)(dEscalate1 * 60), 0);
                    string strSol = RequestDA.GetDurationTime(strDate, ts, listSus);
                    if (strSol != "")
                    {
                        strSql += ", [sys_escalate1]=@sys_escalate1";
                        p = new SqlParameter();
                        p.ParameterName = "@sys_escalate1";
                        p.Direction = ParameterDirection.Input;
                        p.Value = DateTime.Parse(strSol);
                        cmd.Parameters.Add(p);
                    }
                    else
                    {
                        strSql += ", [sys_escalate1]=NULL";
                    }
                }
                else
                {
                    strSql += ", [sys_escalate1]=NULL";
                }
                if (dEscalate2 != 0)
                {
                    TimeSpan ts = new TimeSpan(0, (int)(dEscalate2 * 60), 0);
                    string strSol = RequestDA.GetDurationTime(strDate, ts, listSus);
                    if (strSol != "")
                    {

                        strSql += ", [sys_escalate2]=@sys_escalate2";
                        p = new SqlParameter();
                        p.ParameterName = "@sys_escalate2";
                        p.Direction = ParameterDirection.Input;
                        p.Value = DateTime.Parse(strSol);
                        cmd.Parameters.Add(p);
                    }
                    else
                    {
                        strSql += ", [sys_escalate2]=NULL";
                    }
                }
                else
                {
                    strSql += ", [sys_escalate2]=NULL";
                }
                if (dEscalate3 != 0)
                {
                    TimeSpan ts = new TimeSpan(0, (int)(dEscalate3 * 60), 0);
                    string strSol = RequestDA.GetDurationTime(strDate, ts, listSus);
                    if (strSol != "")
                    {
                        strSql += ", [sys_escalate3]=@sys_escalate3";
                        p = new SqlParameter();
                        p.ParameterName = "@sys_escalate3";
                        p.Direction = ParameterDirection.Input;
                        p.Value = DateTime.Parse(strSol);
                        cmd.Parameters.Add(p);
                    }
                    else
                    {
                        strSql += ", [sys_escalate3]=NULL";
                    }
                }
                else
                {
                    strSql += ", [sys_escalate3]=NULL";
                }
                if (dRespond != 0)
                {
                    TimeSpan ts = new TimeSpan(0, (int)(dRespond * 60), 0);
                    string strSol = RequestDA.GetDurationTime(strDate, ts, listSus);
                    if (strSol != "")
                    {
                        strSql += ", [sys_respond]=@sys_respond";
                        p = new SqlParameter();
                        p.ParameterName = "@sys_respond";
                        p.Direction = ParameterDirection.Input;
                        p.Value = DateTime.Parse(strSol);
                        cmd.Parameters.Add(p);
                    }
                    else
                    {
                        strSql += ", [sys_respond]=NULL";
                    }
                }
                else
                {
                    strSql += ", [sys_respond]=NULL";
                }
            }
            else
            {
                // With every hour count at zero or no request date, all five targets are cleared.
                strSql += ", [sys_resolve]=NULL";
                strSql += ", [sys_escalate1]=NULL";
                strSql += ", [sys_escalate2]=NULL";
                strSql += ", [sys_escalate3]=NULL";
                strSql += ", [sys_respond]=NULL";
            }
        }

        // Business Rule fields
        foreach (string strKey in htBRVal.Keys)
        {
            // Remaining htBRVal keys are appended as unbracketed assignments, with the key as the
            // parameter name. An empty value is sent as a DBNull parameter rather than as literal
            // NULL text.
            if (ht[strKey] == null)
            {
                strSql += ", " + strKey + "=@" + strKey + "";
                strValue = htBRVal[strKey].ToString();
                if (strValue == "")
                {
                    cmd.Parameters.AddWithValue("@" + strKey, DBNull.Value);
                }
                else
                    cmd.Parameters.AddWithValue("@" + strKey, strValue);
            }
        }

        // The WHERE clause is appended last so it follows every SET assignment. The id is read
        // from ViewState["sys_request_id"], which must be present because ToString is called on
        // it.
        strSql += " WHERE [sys_request_id]=@sys_request_id";
        p = new SqlParameter();
        p.ParameterName = "@sys_request_id";
        p.Direction = ParameterDirection.Input;
        p.Value = ViewState["sys_request_id"].ToString();
        cmd.Parameters.Add(p);

        cmd.CommandText = strSql;

        return cmd;
    }

    // return true(显示), if match
    private bool MatchSel(DataRow dr)
    {
        // Reads one selection row, made up of a field, an operator and a value. The value is
        // lowercased to match the lowercased data below, and the result reports whether the
        // current request meets this single condition.
        string strField = dr["sys_brsel_field"].ToString();
        string strOper = dr["sys_brsel_op"].ToString();
        string strValue = dr["sys_brsel_value"].ToString().ToLower();

        string strData = "";

        // Client and company both start from GetEUserVal("sys_eclient_id"). The company test
        // compares against whatever UserDA.GetComNameFrmDeptId returns for that client value.
        if (strField == "sys_company_id" || strField == "sys_eclient_id")
        {
            // sys_eclient_id field maybe some departments
            if (strField == "sys_eclient_id")
            {
                strData = GetEUserVal("sys_eclient_id");
            }
            else if (strField == "sys_company_id")
            {
                strData = UserDA.GetComNameFrmDeptId(GetEUserVal("sys_eclient_id"));
            }
        }
        else if (strField == "sys_requestclass_id")
        {
            // The request class is the page field, which GetInsCmd may already have replaced with
            // the htBRVal class.
            strData = strReqClass;
        }
        else if (strField == "sys_createdby")
        {
            // The creator is the stored value from GetValue, not a form input.
            strData = GetValue(strField);
        }
        // the owner's organization
        else if (strField == "euser_sys_ouname")
        {
            // The organization is looked up for the user named in the sys_eusername input. With no
            // matching row, strData stays empty.
            string strCreatedBy = GetUserInputText("sys_eusername");
            DataSet dsInfo = EUserDA.GetEUserInfo(strCreatedBy);
            if (dsInfo != null && dsInfo.Tables.Count > 0 && dsInfo.Tables[0].Rows.Count > 0)
            {
                strData = Convert.ToString(dsInfo.Tables[0].Rows[0]["sys_ouname"]);
            }
        }
        else
        {
            // Any other field is read from its form node through htCtrlNode, and a field with no
            // node leaves strData empty. Urgency and impact inputs are ids, which are replaced by
            // the sys_urgency or sys_impact text of their row when one is found, so the rule value
            // is compared against that text.
            if (htCtrlNode[strField] != null)
            {
                strData = GetUserInput((XmlElement)htCtrlNode[strField]);
                if (strField == "sys_urgency")
                {
                    DataSet ds = LibUrgencyDA.GetItemInfoById(strData);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        strData = ds.Tables[0].Rows[0]["sys_urgency"].ToString();
                    }
                }
                else if (strField == "sys_impact")
                {
                    DataSet ds = LibImpactDA.GetItemInfoById(strData);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        strData = ds.Tables[0].Rows[0]["sys_impact"].ToString();
                    }
                }
            }
        }

        // Both sides are lowercased, so every comparison below ignores letter case.
        strData = strData.ToLower();

        bool isMatch = false;
        // With strData empty, "is not" matches any non-empty value. An empty rule value is found
        // at index 0 by IndexOf and matched by StartsWith and EndsWith, so contains, begins with
        // and ends with then always succeed. Unknown operators return false. For example, value
        // high, data very high and operator contains gives true.
        switch (strOper)
        {
            case "is":
                if (strData == strValue) isMatch = true;
                break;
            case "is not":
                if (strData != strValue) isMatch = true;
                break;
            case "contains":
                if (strData.IndexOf(strValue) != -1) isMatch = true;
                break;
            case "does not contain":
                if (strData.IndexOf(strValue) == -1) isMatch = true;
                break;
            case "begins with":
                isMatch = strData.StartsWith(strValue);
                break;
            case "ends with":
                isMatch = strData.EndsWith(strValue);
                break;
            default:
                break;
        }
        return isMatch;
    }
}
