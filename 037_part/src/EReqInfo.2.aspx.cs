/*
 * Builds the SQL INSERT that creates a new request row from the form definition, the user's input,
 * business-rule values and system settings. GetInsCmd grows two strings side by side, the column
 * list and the VALUES list. For a non-empty value it adds a named parameter, and for an empty one
 * it writes a literal NULL. htCol records every column placed so far so the final pass skips it.
 * The order is fixed: system columns, the fields listed in xmlForm, the assignment and
 * classification columns, then priority and the due dates computed from it. The command is
 * returned with no connection set, so the caller must attach one before executing it.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Collections.Generic;

public partial class EReqInfo : System.Web.UI.Page
{

    /// <summary>
    /// Form definition. Each child element of its root names a request column in its inner text,
    /// and the element's own name is the key used to read the user's input for that column.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Suspension periods passed to RequestDA.GetDurationTime. LoadSus reloads them only when the
    /// site or request date differs from the stored values; otherwise whatever list it already
    /// holds is used.
    /// </summary>
    private List<SusPeriod> listSus;
    /// <summary>
    /// Keyed by field name. A missing key makes GetInsCmd fill that column itself instead of taking
    /// it from the form loop or a dropdown.
    /// </summary>
    public Hashtable htCtrl;
    /// <summary>
    /// Business-rule values keyed by column name. A value found here overrides input and setting
    /// defaults, and any key not already placed is appended as its own column at the end.
    /// </summary>
    public Hashtable htBRVal;

    /// <summary>
    /// Request class written to sys_requestclass_id. GetInsCmd replaces it with the business-rule
    /// value when one exists and writes "" if it is still null.
    /// </summary>
    public string strReqClass;
    /// <summary>
    /// Optional link type. Null or empty is stored as DBNull rather than an empty string.
    /// </summary>
    public string strReqLinkType;

    /// <summary>
    /// Returns the unexecuted insert command. It reads htBRVal, htCtrl, xmlForm, Session and
    /// Application, may reload listSus, and may overwrite strReqClass.
    /// </summary>
    private SqlCommand GetInsCmd()// Capuring and informations and start writing them into sql database
    {
        // Get suggested user?
        if (htBRVal["sys_assignedto"] == null && htBRVal["sys_assignedtoanalgroup"] == null)
        {
            // A suggested assignee is looked up only when the business rules set neither a person
            // nor a group.
            GetSuggestedUser();
        }

        // Runs on every call, after the suggestion step and before any column value is read.
        VerifyAssignedTo();

        // Requires Session["User"] to be set and the user lookup to return at least one row,
        // otherwise Rows[0] throws.
        DataTable dt = EUserDA.GetEUserInfo(Session["User"].ToString()).Tables[0];

        string strCompanyID = "";
        if (!string.IsNullOrEmpty(dt.Rows[0]["sys_company_id"].ToString()))
        {
            strCompanyID = dt.Rows[0]["sys_company_id"].ToString();
        }

        // DBNull here sends SQL NULL for the link type; an empty string would store an empty value
        // instead.
        object objReqLinkType = DBNull.Value;
        if (!string.IsNullOrEmpty(strReqLinkType))
        {
            objReqLinkType = strReqLinkType;
        }

        SqlCommand cmd = new SqlCommand();

        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;
        SqlParameter par;

        // Set to false once the first sys_requesttype_id element has been handled, so later
        // duplicates of that element are skipped.
        bool boolReqType = true;

        // Column names already added to the statement, so the closing pass over htBRVal does not
        // add the same column twice.
        Hashtable htCol = new Hashtable();

        if (htBRVal["sys_requestclass_id"] != null)
        {
            strReqClass = htBRVal["sys_requestclass_id"].ToString();
        }

        // The column list and VALUES list are kept in matching order, and each later step appends
        // one entry to both. Neither string is closed until the very end.
        string strCommand = "INSERT INTO request (sys_requestclass_id, sys_source, " +
                    "sys_createdby, sys_requestlinktype,sys_requeststatus,sys_request_lastupdate ";
        // The source and created-by values are literal text inside the SQL rather than parameters.
        // The list stays open so more values can be appended.
        string strCommandParam = " VALUES(@strReqClass,'Web {{user}}','{{enduser}}',@strReqLinkType" +
            ",@strReqStatus,@sys_requst_lastupdate ";

        htCol["sys_requestclass_id"] = "true";
        htCol["sys_source"] = "true";
        htCol["sys_requestlinktype"] = "true";
        htCol["sys_requeststatus"] = "true";
        htCol["sys_createdby"] = "true";

        cmd.Parameters.AddWithValue("@strReqClass", strReqClass ?? "");
        cmd.Parameters.AddWithValue("@strReqLinkType", objReqLinkType);

        if (!string.IsNullOrEmpty(strCompanyID))
        {
            strCommand = strCommand + ",sys_company_id";
            strCommandParam = strCommandParam + ",@sys_company_id";

            par = new SqlParameter();
            par.ParameterName = "@sys_company_id";
            par.Direction = System.Data.ParameterDirection.Input;
            par.Value = strCompanyID;
            cmd.Parameters.Add(par);
        }

        // Status defaults to the application value and is replaced by a business-rule status when
        // one is present.
        string strReqStatus = Application["appdefaultstatus"].ToString();
        if (htBRVal["sys_requeststatus"] != null)
        {
            strReqStatus = htBRVal["sys_requeststatus"].ToString();
        }

        par = new SqlParameter();
        par.ParameterName = "@strReqStatus";
        par.Direction = System.Data.ParameterDirection.Input;
        par.Value = strReqStatus;

        cmd.Parameters.Add(par);


        // Stamped with server local time at command build time, not at execution time.
        cmd.Parameters.AddWithValue("@sys_requst_lastupdate", DateTime.Now);

        // Each element's inner text is a column name and its element name is the input key. Only
        // names starting with "sys_field" or "field" are written. Priority is skipped here because
        // it is resolved further down.
        foreach (XmlElement xn in xmlForm.DocumentElement.ChildNodes)
        {
            if (xn.InnerText != "sys_request_id")
            {
                if (xn.InnerText == "sys_requesttype_id")
                {
                    if (boolReqType)
                    {
                        boolReqType = false;
                    }
                    else
                    {
                        continue;
                    }
                }
                if (xn.InnerText != "sys_requestpriority")
                {
                    string strValue = GetUserInput(xn); //val is sys_field...
                    if (xn.InnerText == "sys_request_timespent" && strValue != "")
                    {
                        // Time spent is converted by RequestDA.Time2Mins before storage. An empty
                        // value is left as is and becomes NULL below.
                        strValue = RequestDA.Time2Mins(strValue);
                    }

                    if ((xn.Name.Length >= 9 && xn.Name.Substring(0, 9) == "sys_field") || (xn.Name.Length >= 5 && xn.Name.Substring(0, 5) == "field"))
                    {
                        htCol[xn.InnerText] = "true";
                        strCommand = strCommand + ",[" + xn.InnerText + "]";
                        // Empty input writes a literal NULL and adds no parameter, so the
                        // parameter count can be smaller than the column count.
                        if (strValue == "")
                        {
                            strCommandParam = strCommandParam + ",NULL";
                        }
                        else
                        {
                            strCommandParam = strCommandParam + ",@" + xn.Name;
                            par = new SqlParameter();
                            par.ParameterName = "@" + xn.Name;
                            par.Direction = System.Data.ParameterDirection.Input;
                            // The two request date columns and any column whose DataDesignDA type
                            // is DateTime are parsed. DateTime.Parse throws on text it cannot
                            // read.
                            if (xn.InnerText == "sys_requestdate" || xn.InnerText == "sys_requestclosedate" || DataDesignDA.GetFieldType("request", xn.InnerText) == "DateTime")
                            {
                                DateTime d = DateTime.Parse(strValue);
                                // A parsed DateTime.MinValue is stored as NULL instead of that
                                // date.
                                if (d > DateTime.MinValue)
                                {
                                    par.Value = d;
                                }
                                else
                                {
                                    par.Value = DBNull.Value;
                                }
                            }
                            else
                            {
                                // Non-date values pass through LayUtil.RplTm with the Application
                                // state before being bound.
                                par.Value = LayUtil.RplTm(Application, strValue);
                            }

                            cmd.Parameters.Add(par);
                        }
                    }
                }
            }
        }

        // Fields with no htCtrl entry are added here. Assignee and group come from
        // GetUserInputText, and an empty result becomes NULL.
        if (htCtrl["sys_assignedto"] == null)
        {
            string strAssgTo = GetUserInputText("sys_assignedto");

            htCol["sys_assignedto"] = "true";
            strCommand = strCommand + ",[sys_assignedto]";
            if (strAssgTo == "")
            {
                strCommandParam = strCommandParam + ",NULL";
            }
            else
            {
                strCommandParam = strCommandParam + ",@sys_assignedto";
                par = new SqlParameter();
                par.ParameterName = "@sys_assignedto";
                par.Direction = System.Data.ParameterDirection.Input;
                par.Value = strAssgTo;
                cmd.Parameters.Add(par);
            }
        }

        if (htCtrl["sys_assignedtoanalgroup"] == null)
        {
            string strAssgTo = GetUserInputText("sys_assignedtoanalgroup");

            htCol["sys_assignedtoanalgroup"] = "true";
            strCommand = strCommand + ",[sys_assignedtoanalgroup]";
            if (strAssgTo == "")
            {
                strCommandParam = strCommandParam + ",NULL";
            }
            else
            {
                strCommandParam = strCommandParam + ",@sys_assignedtoanalgroup";
                par = new SqlParameter();
                par.ParameterName = "@sys_assignedtoanalgroup";
                par.Direction = System.Data.ParameterDirection.Input;
                par.Value = strAssgTo;
                cmd.Parameters.Add(par);
            }
        }

        // The business-rule owner wins. Otherwise the owner comes from the
        // appautopopulateownedbyspec setting only when appautopopulateownedby equals "spec"; any
        // other setting value leaves it empty and stores NULL.
        if (htCtrl["sys_ownedby"] == null)
        {
            string strOwnedBy = "";
            if (htBRVal["sys_ownedby"] != null) //do this first, in case rule is conditional...
            {
                strOwnedBy = htBRVal["sys_ownedby"].ToString();
            }
            else
            {
                string strAutoPopulateOwnedBy = SysDA.GetSettingValue("appautopopulateownedby", Application);
                if (strAutoPopulateOwnedBy == "spec")
                {
                    strOwnedBy = SysDA.GetSettingValue("appautopopulateownedbyspec", Application);
                }
            }

            htCol["sys_ownedby"] = "true";
            strCommand = strCommand + ",[sys_ownedby]";
            if (strOwnedBy == "")
            {
                strCommandParam = strCommandParam + ",NULL";
            }
            else
            {
                strCommandParam = strCommandParam + ",@sys_ownedby";
                par = new SqlParameter();
                par.ParameterName = "@sys_ownedby";
                par.Direction = System.Data.ParameterDirection.Input;
                par.Value = strOwnedBy;
                cmd.Parameters.Add(par);
            }
        }

        // Urgency, IT service and impact each use the same rule: the business-rule value, else the
        // matching application default setting, else NULL when that is empty.
        if (htCtrl["sys_urgency"] == null)
        {
            string strUrgency = "";
            if (htBRVal["sys_urgency"] != null)
            {
                strUrgency = htBRVal["sys_urgency"].ToString();
            }
            else
            {
                strUrgency = SysDA.GetSettingValue("appdefaulturgency", Application);
            }

            htCol["sys_urgency"] = "true";
            strCommand = strCommand + ",[sys_urgency]";
            if (strUrgency == "")
            {
                strCommandParam = strCommandParam + ",NULL";
            }
            else
            {
                strCommandParam = strCommandParam + ",@sys_urgency";
                par = new SqlParameter();
                par.ParameterName = "@sys_urgency";
                par.Direction = System.Data.ParameterDirection.Input;
                par.Value = strUrgency;
                cmd.Parameters.Add(par);
            }
        }

        if (htCtrl["sys_itservice"] == null)
        {
            string strItService = "";
            if (htBRVal["sys_itservice"] != null)
            {
                strItService = htBRVal["sys_itservice"].ToString();
            }
            else
            {
                strItService = SysDA.GetSettingValue("appdefaultitservice", Application);
            }

            htCol["sys_itservice"] = "true";
            strCommand = strCommand + ",[sys_itservice]";
            if (strItService == "")
            {
                strCommandParam = strCommandParam + ",NULL";
            }
            else
            {
                strCommandParam = strCommandParam + ",@sys_itservice";
                par = new SqlParameter();
                par.ParameterName = "@sys_itservice";
                par.Direction = System.Data.ParameterDirection.Input;
                par.Value = strItService;
                cmd.Parameters.Add(par);
            }
        }

        if (htCtrl["sys_impact"] == null)
        {
            string strImpact = "";
            if (htBRVal["sys_impact"] != null)
            {
                strImpact = htBRVal["sys_impact"].ToString();
            }
            else
            {
                strImpact = SysDA.GetSettingValue("appdefaultimpact", Application);
            }

            htCol["sys_impact"] = "true";
            strCommand = strCommand + ",[sys_impact]";
            if (strImpact == "")
            {
                strCommandParam = strCommandParam + ",NULL";
            }
            else
            {
                strCommandParam = strCommandParam + ",@sys_impact";
                par = new SqlParameter();
                par.ParameterName = "@sys_impact";
                par.Direction = System.Data.ParameterDirection.Input;
                par.Value = strImpact;
                cmd.Parameters.Add(par);
            }
        }


        // Asset, asset location and site are read through GetValue, not the user-input helpers,
        // and an empty result becomes NULL.
        if (htCtrl["sys_asset_id"] == null)
        {
            string strAssetID = GetValue("sys_asset_id");

            htCol["sys_asset_id"] = "true";
            strCommand = strCommand + ",[sys_asset_id]";
            if (strAssetID == "")
            {
                strCommandParam = strCommandParam + ",NULL";
            }
            else
            {
                strCommandParam = strCommandParam + ",@sys_asset_id";
                par = new SqlParameter();
                par.ParameterName = "@sys_asset_id";
                par.Direction = System.Data.ParameterDirection.Input;
                par.Value = strAssetID;
                cmd.Parameters.Add(par);
            }
        }

        if (htCtrl["sys_asset_location"] == null)
        {
            string strAssetLocation = GetValue("sys_asset_location");

            htCol["sys_asset_location"] = "true";
            strCommand = strCommand + ",[sys_asset_location]";
            if (strAssetLocation == "")
            {
                strCommandParam = strCommandParam + ",NULL";
            }
            else
            {
                strCommandParam = strCommandParam + ",@sys_asset_location";
                par = new SqlParameter();
                par.ParameterName = "@sys_asset_location";
                par.Direction = System.Data.ParameterDirection.Input;
                par.Value = strAssetLocation;
                cmd.Parameters.Add(par);
            }
        }
        if (htCtrl["sys_siteid"] == null)
        {
            string strSiteID = GetValue("sys_siteid");

            htCol["sys_siteid"] = "true";
            strCommand = strCommand + ",[sys_siteid]";
            if (strSiteID == "")
            {
                strCommandParam = strCommandParam + ",NULL";
            }
            else
            {
                strCommandParam = strCommandParam + ",@sys_siteid";
                par = new SqlParameter();
                par.ParameterName = "@sys_siteid";
                par.Direction = System.Data.ParameterDirection.Input;
                par.Value = strSiteID;
                cmd.Parameters.Add(par);
            }
        }

        bool boolPriorityDueDateTime = false; //to indicate whether to set duedatetime..

        // Priority is taken from the first source that applies. A business-rule value wins.
        // Without it, if htCtrl has no priority entry, it comes from the request type's library
        // priority, or from the application default when the type has no htCtrl entry or is empty.
        // Otherwise it is read from the priority dropdown.
        string strReqPriority = "";
        if (htBRVal["sys_requestpriority"] == null)
        {
            if (htCtrl["sys_requestpriority"] == null)
            {
                string strReqTypeID = GetUserInputText("sys_requesttype_id");
                if (htCtrl["sys_requesttype_id"] == null || strReqTypeID == "")
                {
                    strReqPriority = Application["appdefaultpriority"].ToString();
                }
                else
                {
                    DataSet ltDs = LibReqTypeDA.GetReqTypeInfo(strReqTypeID);
                    // If the request type lookup returns no row, priority stays empty, so no
                    // priority column and no due dates are added.
                    if (ltDs != null && ltDs.Tables.Count > 0 && ltDs.Tables[0].Rows.Count > 0)
                    {
                        strReqPriority = ltDs.Tables[0].Rows[0]["sys_priority_id"].ToString();
                    }
                }
            }
            else
            {
                strReqPriority = GetUserInputDD("sys_requestpriority");
            }
        }
        else
        {
            strReqPriority = htBRVal["sys_requestpriority"].ToString();
        }

        // Unlike other columns, an empty priority adds no column at all rather than NULL.
        if (strReqPriority != "")
        {
            htCol["sys_requestpriority"] = "true";
            strCommand = strCommand + ", [sys_requestpriority]";
            strCommandParam = strCommandParam + ",@sys_requestpriority";
            par = new SqlParameter();
            par.ParameterName = "@sys_requestpriority";
            par.Direction = System.Data.ParameterDirection.Input;
            par.Value = strReqPriority;
            cmd.Parameters.Add(par);
        }

        // Left null when priority is empty, which keeps all five hour values at 0 and skips every
        // due-date column.
        DataSet dsPriority = null;
        if (strReqPriority != "")
        {
            dsPriority = LibPriorityDA.GetPriorityInfo(strReqPriority);
        }

        boolPriorityDueDateTime = false;
        if (!boolPriorityDueDateTime)
        {
            double dblResolveHours = 0;
            double dblLevel1Hours = 0;
            double dblLevel2Hours = 0;
            double dblLevel3Hours = 0;
            double dblRespondHours = 0;

            if (dsPriority != null && dsPriority.Tables.Count > 0 && dsPriority.Tables[0].Rows.Count > 0)
            {
                DataRow drPriority = dsPriority.Tables[0].Rows[0];
                // A missing or non-numeric hour value counts as 0, and 0 means that due date is
                // not written.
                if (LayUtil.IsNumeric(drPriority["sys_resolvehours"].ToString()))
                {
                    dblResolveHours = double.Parse(drPriority["sys_resolvehours"].ToString());
                }
                if (LayUtil.IsNumeric(drPriority["sys_escalate1hours"].ToString()))
                {
                    dblLevel1Hours = double.Parse(drPriority["sys_escalate1hours"].ToString());
                }
                if (LayUtil.IsNumeric(drPriority["sys_escalate2hours"].ToString()))
                {
                    dblLevel2Hours = double.Parse(drPriority["sys_escalate2hours"].ToString());
                }
                if (LayUtil.IsNumeric(drPriority["sys_escalate3hours"].ToString()))
                {
                    dblLevel3Hours = double.Parse(drPriority["sys_escalate3hours"].ToString());
                }
                if (LayUtil.IsNumeric(drPriority["sys_respondhours"].ToString()))
                {
                    dblRespondHours = double.Parse(drPriority["sys_respondhours"].ToString());
                }
            }

            string ndate = GetUserInputDate("sys_requestdate");
            string nsite = GetUserInputText("sys_siteid");

            // With the applocaltime setting on, Session["UtcTimeset"] minutes are subtracted. For
            // example, an offset of 60 turns a 10:00 input into 09:00.
            if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ndate != "")
            {
                DateTime TimeStartedDate = Convert.ToDateTime(ndate);
                int Difference = Convert.ToInt32(Session["UtcTimeset"]);
                TimeStartedDate = TimeStartedDate.AddMinutes(-Difference); //To Convert local time to GMT time
                ndate = Convert.ToString(TimeStartedDate);
            }

            // Due dates need at least one non-zero hour value and a non-empty request date.
            // Otherwise none of the five columns appears.
            if (dblResolveHours != 0 || dblLevel1Hours != 0 || dblLevel2Hours != 0 || dblLevel3Hours != 0 || dblRespondHours != 0)
            {
                if (ndate != "")
                {
                    string strRDate = GetValue("sys_requestdate");
                    DateTime dt1 = DateTime.Parse(ndate);
                    // GetValue("sys_requestdate") must also parse, or DateTime.Parse throws. A
                    // changed site or date triggers LoadSus for the new pair before any duration
                    // is computed.
                    DateTime dt2 = DateTime.Parse(strRDate);
                    if (nsite != GetValue("sys_siteid") || DateTime.Compare(dt1, dt2) != 0)
                    {
                        LoadSus(GetValue("sys_request_id"), nsite, ndate);
                    }

                    if (dblResolveHours != 0)
                    {
                        // Hours become whole minutes, and the cast drops any fraction. For
                        // example, 1.5 hours gives 90 minutes, and 0.01 hours (0.6 minutes) gives
                        // 0.
                        TimeSpan tsResolve = new TimeSpan(0, (int)(dblResolveHours * 60), 0);
                        // The due time is worked out from the start date, the duration and
                        // listSus. Its string form is parsed back to a DateTime for the parameter.
                        string strResolveDue = RequestDA.GetDurationTime(ndate, tsResolve, listSus).ToString();
                        if (strResolveDue != "")
                        {
                            htCol["sys_resolve"] = "true";
                            strCommand = strCommand + ", [sys_resolve]";
                            strCommandParam = strCommandParam + ",@sys_resolve";
                            par = new SqlParameter();
                            par.ParameterName = "@sys_resolve";
                            par.Direction = System.Data.ParameterDirection.Input;
                            par.Value = DateTime.Parse(strResolveDue);
                            cmd.Parameters.Add(par);
                        }
                    }
                    // The first escalation level follows the same steps as the resolve date, using
                    // its own hour value.
                    if (dblLevel1Hours != 0)
                    {
                        TimeSpan tsLevel1 = new TimeSpan(0, (int)(dblLevel1Hours * 60), 0);
                        string strLevel1Due = RequestDA.GetDurationTime(ndate, tsLevel1, listSus).ToString();
                        if (strLevel1Due != "")
                        {
                            htCol["sys_escalate1"] = "true";
                            strCommand = strCommand + ", [sys_escalate1]";
                            strCommandParam = strCommandParam + ", @sys_escalate1";
                            par = new SqlParameter();
                            par.ParameterName = "@sys_escalate1";
                            par.Direction = System.Data.ParameterDirection.Input;
                            par.Value = DateTime.Parse(strLevel1Due);
                            cmd.Parameters.Add(par);
                        }
                    }
                    // The second escalation level follows the same steps with its own hour value.
                    if (dblLevel2Hours != 0)
                    {
                        TimeSpan tsLevel2 = new TimeSpan(0, (int)(dblLevel2Hours * 60), 0);
                        string strLevel2Due = RequestDA.GetDurationTime(ndate, tsLevel2, listSus).ToString();
                        if (strLevel2Due != "")
                        {
                            htCol["sys_escalate2"] = "true";
                            strCommand = strCommand + ", [sys_escalate2]";
                            strCommandParam = strCommandParam + ", @sys_escalate2";
                            par = new SqlParameter();
                            par.ParameterName = "@sys_escalate2";
                            par.Direction = System.Data.ParameterDirection.Input;
                            par.Value = DateTime.Parse(strLevel2Due);
                            cmd.Parameters.Add(par);
                        }
                    }
                    // The third escalation level follows the same steps with its own hour value.
                    if (dblLevel3Hours != 0)
                    {
                        TimeSpan tsLevel3 = new TimeSpan(0, (int)(dblLevel3Hours * 60), 0);
                        string strLevel3Due = RequestDA.GetDurationTime(ndate, tsLevel3, listSus).ToString();
                        if (strLevel3Due != "")
                        {
                            htCol["sys_escalate3"] = "true";
                            strCommand = strCommand + ", [sys_escalate3]";
                            strCommandParam = strCommandParam + ", @sys_escalate3";
                            par = new SqlParameter();
                            par.ParameterName = "@sys_escalate3";
                            par.Direction = System.Data.ParameterDirection.Input;
                            par.Value = DateTime.Parse(strLevel3Due);
                            cmd.Parameters.Add(par);
                        }
                    }
                    // The respond due date follows the same steps with its respond hour value.
                    if (dblRespondHours != 0)
                    {
                        TimeSpan tsRespond = new TimeSpan(0, (int)(dblRespondHours * 60), 0);
                        string strRespondDue = RequestDA.GetDurationTime(ndate, tsRespond, listSus).ToString();
                        if (strRespondDue != "")
                        {
                            htCol["sys_respond"] = "true";
                            strCommand = strCommand + ", [sys_respond]";
                            strCommandParam = strCommandParam + ", @sys_respond";
                            par = new SqlParameter();
                            par.ParameterName = "@sys_respond";
                            par.Direction = System.Data.ParameterDirection.Input;
                            par.Value = DateTime.Parse(strRespondDue);
                            cmd.Parameters.Add(par);
                        }
                    }
                }
            }
        }



        // Any business-rule key not yet in htCol becomes its own column, named with the key and
        // parameter "@" plus the key. Empty values are written as NULL.
        foreach (String strField in htBRVal.Keys)
        {
            if (htCol[strField] == null)
            {
                string strValue = htBRVal[strField].ToString();

                strCommand = strCommand + ",[" + strField + "]";
                if (strValue == "")
                {
                    strCommandParam = strCommandParam + ",NULL";
                }
                else
                {
                    strCommandParam = strCommandParam + ",@" + strField;
                    par = new SqlParameter();
                    par.ParameterName = "@" + strField;
                    par.Direction = System.Data.ParameterDirection.Input;
                    par.Value = strValue;
                    cmd.Parameters.Add(par);
                }
            }
        }

        
        // Closes the column list, then adds the VALUES clause and closes it, so both lists end
        // with the same number of entries.
        strCommand = strCommand + ")" + strCommandParam + ")";

        cmd.CommandText = strCommand;

        // The command has text and parameters only, with no connection or transaction set.
        return cmd;
    }
}
