/*
 * Builds the parameterized SQL commands that create or update a request row from the page's form
 * definition and the user's input. GetInsCmd and GetUpdCmd each walk the child elements of
 * xmlForm. Every element whose tag starts with "sys_field" or "field" becomes a column, named by
 * its inner text, and a parameter, named by its tag. Both methods then add derived columns: the
 * assignee, defaults, priority, due dates computed from the priority's hour settings,
 * business-rule values from htBRVal and the end user's company. A per-call Hashtable records the
 * columns already written, so later stages, the business-rule loop last of all, skip them; session
 * entries such as "euser", "UpdatedEuser", "templateID", "dtRqDate" and "UtcTimeset" carry state
 * between steps, and neither method executes the command it returns.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using System.Text;
using Infragistics.WebUI.UltraWebTab;

using System.Web.Security;

public partial class Analyst_ReqInfo : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Builds the INSERT for a new request. The column list grows in sbSQL1 and the value list in
    /// sbSQL2, so every column appended to one must get exactly one value in the other, in the same
    /// position. The two are joined only at the end, when the closing columns and parentheses are
    /// added.
    /// </summary>
    private SqlCommand GetInsCmd()
    {
        // A suggested assignee is fetched only when the form has neither assignee control or both
        // are blank. VerifyAssignedTo runs in either case, and both calls happen before any input
        // is read below.
        if ((htCtrl["sys_assignedto"] == null && htCtrl["sys_assignedtoanalgroup"] == null) || (GetUserInputText("sys_assignedto") == "" && GetUserInputText("sys_assignedtoanalgroup") == ""))
        {
            GetSuggestedUser();
        }
        VerifyAssignedTo();

        string strEmail = "";

        string slt = "";
        
        if (this.strReqLinkType != "")
        {
            slt = this.strReqLinkType;
        }

        SqlCommand Cmd = new SqlCommand();
        Cmd.CommandText = "";
        Cmd.CommandType = CommandType.Text;

        SqlParameter parm;
        
        StringBuilder sbSQL1 = new StringBuilder();
        StringBuilder sbSQL2 = new StringBuilder();

        // Only the first form element naming sys_requesttype_id is used; later ones are skipped so
        // the column is not listed twice.
        bool bReqTypeFirst = true;

        // Holds the columns already placed in the statement. The business-rule loop near the end
        // skips any column found here, so a form or derived value for a column keeps it out of the
        // htBRVal stage.
        Hashtable htUpdFilds = new Hashtable();

        // The six fixed columns pair with the six values below in this order; only the source is a
        // literal, the rest are parameters.
        sbSQL1.Append("INSERT INTO request (sys_requestclass_id, sys_source, sys_requestlinktype, sys_requeststatus, sys_createdby, sys_request_lastupdate ");
        sbSQL2.Append(" VALUES(@strReqClass,'Web {{user}}',@strLT,@strReqStatus, @sys_createdby, @sys_requst_lastupdate");

        htUpdFilds["sys_requestclass_id"] = "true";
        htUpdFilds["sys_source"] = "true";
        htUpdFilds["sys_requestlinktype"] = "true";
        htUpdFilds["sys_requeststatus"] = "true";
        htUpdFilds["sys_createdby"] = "true";
        htUpdFilds["sys_request_lastupdate"] = "true";

        // A business-rule class replaces this.strReqClass only when LibReqClassBR.ReqClassExist
        // accepts it; otherwise the page's class is kept.
        string strClass = this.strReqClass;
        if (htBRVal["sys_requestclass_id"] != null)
        {
            string strBR = htBRVal["sys_requestclass_id"].ToString();
            if (LibReqClassBR.ReqClassExist(strBR))
            {
                strClass = strBR;
            }  
        }
        parm = new SqlParameter(); parm.ParameterName = "@strReqClass";
        parm.Direction = ParameterDirection.Input; parm.Value = strClass;
        Cmd.Parameters.Add(parm);

        parm = new SqlParameter(); parm.ParameterName = "@strLT";
        parm.Direction = ParameterDirection.Input;
        // An empty link type is bound as NULL rather than as an empty string.
        if (slt == "")
        {
            parm.Value = System.DBNull.Value;
        }
        else
        {
            parm.Value = slt;
        }
        Cmd.Parameters.Add(parm);

        // The status is the application default unless a business rule supplies one; unlike the
        // class, the rule value is not checked before use.
        string strStatus = Application["appdefaultstatus"].ToString();
        if (htBRVal["sys_requeststatus"] != null)
        {
            strStatus = htBRVal["sys_requeststatus"].ToString();
        }
        parm = new SqlParameter(); parm.ParameterName = "@strReqStatus";
        parm.Direction = ParameterDirection.Input; parm.Value = strStatus;
        Cmd.Parameters.Add(parm);

        Cmd.Parameters.AddWithValue("@sys_createdby", "{{user}}");

        Cmd.Parameters.AddWithValue("@sys_requst_lastupdate", DateTime.Now);

        // Each child of the form root names a column in its inner text, and its tag becomes the
        // parameter name. For example, <field7>sys_urgency</field7> with input "High" appends
        // [sys_urgency] to the columns and @field7 = High to the values.
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // The key column is never inserted from the form.
            if (node.InnerText == "sys_request_id")
            {
                continue;
            }
            if (node.InnerText == "sys_requesttype_id")
            {
                if (bReqTypeFirst == false)
                    continue;
                bReqTypeFirst = false;
            }
            // Priority is skipped here because it is worked out after the loop from a business
            // rule, the request type, a template or the dropdown.
            if (node.InnerText == "sys_requestpriority")
            {
                continue;
            }

            string strValue = GetUserInput(node);
            // Time spent is converted by RequestDA.Time2Mins before it is bound; an empty entry
            // stays empty and is written as NULL.
            if (node.InnerText == "sys_request_timespent" && strValue != "")
            {
                strValue = RequestDA.Time2Mins(strValue);
            }
            // When the lookup finds a row, the entered end-user name is replaced by the stored one
            // and kept in Session["euser"] for the site and company steps. With no match, the
            // typed value is stored as entered and Session["euser"] is left as it was.
            if (node.InnerText == "sys_eusername")
            {
                DataSet ds = UserDA.GetEUserInfo(strValue);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    strValue = ds.Tables[0].Rows[0]["sys_eusername"].ToString();
                    Session["euser"] = strValue;
                    strEmail = ds.Tables[0].Rows[0]["sys_company_id"].ToString();
                }
            }
            // With both company-level settings on, the site value is stored with the company id in
            // front, so company C1 and site S2 become "C1/S2". Both settings are read again for
            // every element.
            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true" && SysDA.GetSettingValue("appdispcompanyseperately", Application) == "true")
            {
                if (node.InnerText == "sys_siteid")
                {
                    // This lookup depends on Session["euser"] having been set by the sys_eusername
                    // element. That only holds if that element comes before sys_siteid in the form
                    // XML. Session["euser"] is cleared afterwards.
                    // This compares object references, not string contents, because Session
                    // returns object. Without an end user found, Session["euser"] is null.
                    if (Session["euser"] != "" && Session["euser"] != null)
                    {
                        DataSet ds = UserDA.GetEUserInfo(Session["euser"].ToString());
                        sys_company_idH.Text = ds.Tables[0].Rows[0]["sys_company_id"].ToString();

                    }
                    Session["euser"] = "";
                    if (sys_company_idH.Text != "")
                    {
                        strValue = sys_company_idH.Text + "/" + strValue;
                    }
                }
            }
                     
            // Only tags starting with "sys_field" or "field" become columns; the length checks
            // stop Substring from throwing on shorter tags. Other elements are read but add
            // nothing to the statement.
            if ((node.Name.Length >= 9 && node.Name.Substring(0, 9) == "sys_field") ||
                (node.Name.Length >= 5 && node.Name.Substring(0, 5) == "field"))
            {
                htUpdFilds[node.InnerText] = "true";
                sbSQL1.Append(",[" + node.InnerText + "]");
                // An empty value is written as a literal NULL, and no parameter is added for it.
                if (strValue == "")
                {
                    sbSQL2.Append(",NULL");
                }
                else
                {
                    sbSQL2.Append(",@" + node.Name);
                    parm = new SqlParameter(); parm.ParameterName = "@" + node.Name;
                    parm.Direction = ParameterDirection.Input;
                    // The request date, the close date and any column that htCols types as
                    // DateTime are parsed as dates, and a parsed DateTime.MinValue is stored as
                    // NULL. Text that DateTime.Parse cannot read throws here.
                    if (node.InnerText == "sys_requestdate" || node.InnerText == "sys_requestclosedate" || htCols[node.InnerText].ToString() == "DateTime")
                    {
                        DateTime date = DateTime.Parse(strValue);
                        if (date > DateTime.MinValue)
                        {
                            parm.Value = date;
                        }
                        else
                        {
                            parm.Value = System.DBNull.Value;
                        }
                    }
                    else
                    {
                        // All other values pass through LayUtil.RplTm with the application state
                        // before they are bound.
                        parm.Value = LayUtil.RplTm(Application, strValue);
                    }
                    Cmd.Parameters.Add(parm);
                }
            }
        }

        // With no assignee control, the request type's assignment setting picks the assignee. Type
        // 1 uses the site's user, taking the site from the form or else from the end user's
        // record; type 2 uses the end user's eclient user; type 3 uses the fixed user on the
        // request type. Any other type, or a blank result, adds no column.
        if (htCtrl["sys_assignedto"] == null)
        {
            if (htCtrl["sys_requesttype_id"] != null)
            {
                XmlElement reqTypeNode = (XmlElement)htCtrlNode["sys_requesttype_id"];
                string strReqTypeId = GetUserInput(reqTypeNode);
                if (strReqTypeId != "")
                {
                    // The end user is looked up once here, and types 1 and 2 share the result.
                    string strEUser = GetUserInputText("sys_eusername");

                    DataSet dsUser = null;
                    if (strEUser != "")
                    {
                        dsUser = UserDA.GetEUserInfo(strEUser);
                    }

                    DataSet ds = LibReqTypeDA.GetReqTypeInfo(strReqTypeId);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow reqTypeRow = ds.Tables[0].Rows[0];

                        string strReqTypeAssTo = "";
                        string strReqTypeAssType = reqTypeRow["sys_requesttype_assigntype"].ToString();
                        if (strReqTypeAssType == "1")
                        {
                            DataSet dsSite = null;
                            string site_id = "";
                            if (htCtrl["sys_siteid"] == null)
                            {
                                if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                                {
                                    site_id = dsUser.Tables[0].Rows[0]["sys_siteid"].ToString();
                                }
                            }
                            else
                            {
                                site_id = GetUserInputText("sys_siteid");
                            }
                            if (site_id != "")
                            {
                                dsSite = UserDA.GetSitesById(site_id);
                                if (dsSite != null && dsSite.Tables.Count > 0 && dsSite.Tables[0].Rows.Count > 0)
                                {
                                    strReqTypeAssTo = dsSite.Tables[0].Rows[0]["sys_site_username"].ToString();
                                }
                            }
                        }
                        else if (strReqTypeAssType == "2")
                        {
                            if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                            {
                                strReqTypeAssTo = dsUser.Tables[0].Rows[0]["sys_eclient_username"].ToString();
                            }
                        }
                        else if (strReqTypeAssType == "3")
                        {
                            strReqTypeAssTo = reqTypeRow["sys_requesttype_assignto"].ToString();
                        }

                        // Marking sys_assignedto stops a business-rule assignee from being added a
                        // second time, so the request-type assignee wins.
                        if (strReqTypeAssTo != "")
                        {
                            htUpdFilds["sys_assignedto"] = "true";
                            sbSQL1.Append(", [sys_assignedto]");
                            sbSQL2.Append(",@sys_assignedto");
                            parm = new SqlParameter(); parm.ParameterName = "@sys_assignedto";
                            parm.Direction = ParameterDirection.Input; parm.Value = strReqTypeAssTo;
                            Cmd.Parameters.Add(parm);
                        }
                    }
                }
            }
        }
        // Urgency, IT service and impact follow one pattern. When the form has no control for the
        // column, the application default is written, or NULL when the setting is blank, and
        // marking the column makes any business-rule value for it be ignored.
        if (htCtrl["sys_urgency"] == null)
        {
            string strValue = SysDA.GetSettingValue("appdefaulturgency", Application);
            htUpdFilds["sys_urgency"] = "true";
            sbSQL1.Append(",[sys_urgency]");
            if (strValue == "")
            {
                sbSQL2.Append(",NULL");
            }
            else
            {
                sbSQL2.Append(",@sys_urgency");
                parm = new SqlParameter(); parm.ParameterName = "@sys_urgency";
                parm.Direction = ParameterDirection.Input; parm.Value = strValue;
                Cmd.Parameters.Add(parm);
            }
        }
        if (htCtrl["sys_itservice"] == null)
        {
            string strValue = SysDA.GetSettingValue("appdefaultitservice", Application);
            htUpdFilds["sys_itservice"] = "true";
            sbSQL1.Append(",[sys_itservice]");
            if (strValue == "")
            {
                sbSQL2.Append(",NULL");
            }
            else
            {
                sbSQL2.Append(",@sys_itservice");
                parm = new SqlParameter(); parm.ParameterName = "@sys_itservice";
                parm.Direction = ParameterDirection.Input; parm.Value = strValue;
                Cmd.Parameters.Add(parm);
            }
        }
        if (htCtrl["sys_impact"] == null)
        {
            string strValue = SysDA.GetSettingValue("appdefaultimpact", Application);
            htUpdFilds["sys_impact"] = "true";
            sbSQL1.Append(",[sys_impact]");
            if (strValue == "")
            {
                sbSQL2.Append(",NULL");
            }
            else
            {
                sbSQL2.Append(",@sys_impact");
                parm = new SqlParameter(); parm.ParameterName = "@sys_impact";
                parm.Direction = ParameterDirection.Input; parm.Value = strValue;
                Cmd.Parameters.Add(parm);
            }
        }

        // A business-rule priority wins outright. Otherwise, with no priority control, the request
        // type's priority is used, or the application default when there is no type; a numeric
        // template id that resolves then overrides it. The dropdown value is used only when no
        // template id is set, so with a control and an unusable template id the priority stays
        // blank.
        string strPriority = "";
       
        //Check For default priority from request type
        if (htBRVal["sys_requestpriority"] == null)
        {
            if (htCtrl["sys_requestpriority"] == null)
            {
                string strReqTypeId = GetUserInputText("sys_requesttype_id");
                if (htCtrl["sys_requesttype_id"] == null || strReqTypeId == "")
                {
                    strPriority = Application["appdefaultpriority"].ToString();
                }
                else
                {
                    DataSet ds = LibReqTypeDA.GetReqTypeInfo(strReqTypeId);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        strPriority = ds.Tables[0].Rows[0]["sys_priority_id"].ToString();
                    }
                }
            }
            //get template value if template is not null
            if (Session["templateID"] != "" && Session["templateID"] != null)
            {
                string resultTemplateId = Session["templateID"].ToString();

                if (LayUtil.IsNumeric(resultTemplateId))
                {
                    dsTemplateValue = LibReqTemplateDA.GetTemplateInfoById(resultTemplateId);
                    if (dsTemplateValue != null && dsTemplateValue.Tables.Count > 0 && dsTemplateValue.Tables[0].Rows.Count > 0)
                    {
                        strPriority = dsTemplateValue.Tables[0].Rows[0]["sys_requestpriority"].ToString();
                        // The template id is cleared once its priority has been used, so it
                        // applies to a single insert.
                        Session["templateID"] = "";
                    }
                }
            }
            else if (htCtrl["sys_requestpriority"] != null)
            {
                strPriority = GetUserInputDD("sys_requestpriority");
            }
        }
        else
        {
            strPriority = htBRVal["sys_requestpriority"].ToString();
        }

        // A blank priority leaves the column out of the statement entirely.
        if (strPriority != "")
        {
            htUpdFilds["sys_requestpriority"] = "true";
            sbSQL1.Append(", [sys_requestpriority]");
            sbSQL2.Append(",@sys_requestpriority");
            parm = new SqlParameter(); parm.ParameterName = "@sys_requestpriority";
            parm.Direction = ParameterDirection.Input; parm.Value = strPriority;
            Cmd.Parameters.Add(parm);
        }
        // Due dates are computed unless the chosen priority has sys_allowedit equal to "1". A
        // blank priority, or one with no row, counts as not editable, and in that case every hour
        // value stays 0.
        bool bAllwEt = false;
        DataSet dsPri = null;
        if (strPriority != "")
        {
            dsPri = LibPriorityDA.GetPriorityInfo(strPriority);
            if (dsPri != null && dsPri.Tables.Count > 0 && dsPri.Tables[0].Rows.Count > 0)
            {
                DataRow priRow = dsPri.Tables[0].Rows[0];
                if (priRow["sys_allowedit"].ToString() == "1")
                {
                    bAllwEt = true;
                }
            }
        }

        if (bAllwEt == false)
        {
            double respond = 0;
            double escalate1 = 0;
            double escalate2 = 0;
            double escalate3 = 0;
            double resolve = 0;

            if (dsPri != null && dsPri.Tables.Count > 0 && dsPri.Tables[0].Rows.Count > 0)
            {
                DataRow priRow = dsPri.Tables[0].Rows[0];
                // An hour field that is not numeric stays 0, and a 0 means that due date is not
                // computed.
                if (LayUtil.IsNumeric(priRow["sys_resolvehours"].ToString()))
                {
                    resolve = double.Parse(priRow["sys_resolvehours"].ToString());
                }
                if (LayUtil.IsNumeric(priRow["sys_escalate1hours"].ToString()))
                {
                    escalate1 = double.Parse(priRow["sys_escalate1hours"].ToString());
                }
                if (LayUtil.IsNumeric(priRow["sys_escalate2hours"].ToString()))
                {
                    escalate2 = double.Parse(priRow["sys_escalate2hours"].ToString());
                }
                if (LayUtil.IsNumeric(priRow["sys_escalate3hours"].ToString()))
                {
                    escalate3 = double.Parse(priRow["sys_escalate3hours"].ToString());
                }
                if (LayUtil.IsNumeric(priRow["sys_respondhours"].ToString()))
                {
                    respond = double.Parse(priRow["sys_respondhours"].ToString());
                }
            }

            string strReqDate = GetUserInputDate("sys_requestdate");

            // With local time on, the entered request date is moved back by the session's UTC
            // offset in minutes, so an offset of 120 turns 10:00 into 08:00. A missing offset
            // converts to 0 and leaves the date as it is. The shifted date is formatted back into
            // a string.
            if (SysDA.GetSettingValue("applocaltime", Application) == "true" && strReqDate != "")
            {
                DateTime date = Convert.ToDateTime(strReqDate);
                int utcOffset = Convert.ToInt32(Session["UtcTimeset"]);
                date = date.AddMinutes(-utcOffset);
                strReqDate = Convert.ToString(date);
            }

            string strSiteId = GetUserInputText("sys_siteid");
            // Due dates need at least one non-zero hour value and a request date.
            if ((respond != 0 || escalate1 != 0 || escalate2 != 0 || escalate3 != 0 || resolve != 0) &&
                strReqDate != "")
            {
                string strOldReqDate = GetValue("sys_requestdate");
                DateTime oldReqDate = DateTime.Parse(strOldReqDate);
                DateTime newReqDate = DateTime.Parse(strReqDate);

                // LoadSus runs with no request id, the site and the request date before the five
                // GetDurationTime calls below, each of which receives listSus.
                LoadSus("", "", strSiteId, strReqDate);

                if (resolve != 0)
                {
                    // Hours become whole minutes: 2.5 hours gives 150 minutes, a 2:30 span, while
                    // fractions of a minute are dropped, so 0.01 hours gives 0 minutes. A blank
                    // result from GetDurationTime leaves the column out.
                    TimeSpan tsDuration = new TimeSpan(0, (int)(resolve * 60), 0);
                    string duedate = RequestDA.GetDurationTime(strReqDate, tsDuration, listSus);
                    if (duedate != "")
                    {
                        htUpdFilds["sys_resolve"] = "true";
                        sbSQL1.Append(", [sys_resolve]");
                        sbSQL2.Append(",@sys_resolve");
                        parm = new SqlParameter(); parm.ParameterName = "@sys_resolve";
                        parm.Direction = ParameterDirection.Input; parm.Value = DateTime.Parse(duedate);
                        Cmd.Parameters.Add(parm);
                    }
                }

                // The three escalation levels and the respond time repeat the resolve step, each
                // with its own hours and column.
                if (escalate1 != 0)
                {
                    TimeSpan tsDuration = new TimeSpan(0, (int)(escalate1 * 60), 0);
                    string duedate = RequestDA.GetDurationTime(strReqDate, tsDuration, listSus);
                    if (duedate != "")
                    {
                        htUpdFilds["sys_escalate1"] = "true";
                        sbSQL1.Append(", [sys_escalate1]");
                        sbSQL2.Append(", @sys_escalate1");
                        parm = new SqlParameter(); parm.ParameterName = "@sys_escalate1";
                        parm.Direction = ParameterDirection.Input; parm.Value = DateTime.Parse(duedate);
                        Cmd.Parameters.Add(parm);
                    }
                }

                if (escalate2 != 0)
                {
                    TimeSpan tsDuration = new TimeSpan(0, (int)(escalate2 * 60), 0);
                    string duedate = RequestDA.GetDurationTime(strReqDate, tsDuration, listSus);
                    if (duedate != "")
                    {
                        htUpdFilds["sys_escalate2"] = "true";
                        sbSQL1.Append(", [sys_escalate2]");
                        sbSQL2.Append(", @sys_escalate2");
                        parm = new SqlParameter(); parm.ParameterName = "@sys_escalate2";
                        parm.Direction = ParameterDirection.Input; parm.Value = DateTime.Parse(duedate);
                        Cmd.Parameters.Add(parm);
                    }
                }

                if (escalate3 != 0)
                {
                    TimeSpan tsDuration = new TimeSpan(0, (int)(escalate3 * 60), 0);
                    string duedate = RequestDA.GetDurationTime(strReqDate, tsDuration, listSus);
                    if (duedate != "")
                    {
                        htUpdFilds["sys_escalate3"] = "true";
                        sbSQL1.Append(", [sys_escalate3]");
                        sbSQL2.Append(", @sys_escalate3");
                        parm = new SqlParameter(); parm.ParameterName = "@sys_escalate3";
                        parm.Direction = ParameterDirection.Input; parm.Value = DateTime.Parse(duedate);
                        Cmd.Parameters.Add(parm);
                    }
                }

                if (respond != 0)
                {
                    TimeSpan tsDuration = new TimeSpan(0, (int)(respond * 60), 0);
                    string duedate = RequestDA.GetDurationTime(strReqDate, tsDuration, listSus);
                    if (duedate != "")
                    {
                        htUpdFilds["sys_respond"] = "true";
                        sbSQL1.Append(", [sys_respond]");
                        sbSQL2.Append(", @sys_respond");
                        parm = new SqlParameter(); parm.ParameterName = "@sys_respond";
                        parm.Direction = ParameterDirection.Input; parm.Value = DateTime.Parse(duedate);
                        Cmd.Parameters.Add(parm);
                    }
                }
            }
        }

        // Business-rule values not yet written are added last, unbracketed, as parameters named
        // after the column; a blank value is bound as DBNull.
        foreach (string key in htBRVal.Keys)
        {
            if (htUpdFilds[key] == null)
            {
                sbSQL1.Append(", " + key);
                sbSQL2.Append(", @" + key);

                string strValue = htBRVal[key].ToString();
                if (strValue == "")
                {
                    Cmd.Parameters.AddWithValue("@" + key, System.DBNull.Value);                  
                }
                else
                {
                    Cmd.Parameters.AddWithValue("@" + key, strValue);                  
                }
            }
        }

      
        // The text test matches sys_company_id anywhere in the column list, for instance when a
        // form field or a business rule has already written it. Otherwise the company is taken
        // from the end user named in Session["euser"].
        if (sbSQL1.ToString().Contains("sys_company_id"))//fpr company user
        {
            // The final value is the parameter named in Session["dtRqDate"], or the request date
            // itself when the form has no such field.
            sbSQL1.Append(" ,sys_chk_requestdate)" + sbSQL2.ToString() + "," + GetChkReqDateParam(Cmd) + ")");
        }
        else
        {
            DataSet ds = null;
            string strCompany = "";
            // Session["euser"] is set only by the sys_eusername step, and the sys_siteid step
            // resets it under the company-level settings. This lookup therefore finds an end user
            // only when one was set and not reset since.
            if (Session["euser"] != "" && Session["euser"] != null)
            {
                ds = UserDA.GetEUserInfo(Session["euser"].ToString());
                strCompany = ds.Tables[0].Rows[0]["sys_company_id"].ToString();
            }
            if (strCompany != "")
            {
                sbSQL1.Append(" ,sys_chk_requestdate,sys_company_id)" + sbSQL2.ToString() + "," + GetChkReqDateParam(Cmd) + ",@strCompany)");
                Cmd.Parameters.AddWithValue("@strCompany", strCompany);
            }
            else
            {
                sbSQL1.Append(" ,sys_chk_requestdate)" + sbSQL2.ToString() + "," + GetChkReqDateParam(Cmd) + ")");
            }
          
        }
        Session["euser"] = "";
        // The text is assigned only now, after the closing parenthesis has been appended.
        Cmd.CommandText = sbSQL1.ToString();

        return Cmd;
    }

    private string GetChkReqDateParam(SqlCommand cmd)
    {
        object objChkDate = Session["dtRqDate"];
        string strName = "@" + objChkDate;
        if (cmd.Parameters.Contains(strName))
        {
            return strName;
        }
        cmd.Parameters.AddWithValue("@sys_chk_requestdate", objChkDate ?? DBNull.Value);
        return "@sys_chk_requestdate";
    }

    /// <summary>
    /// Builds the UPDATE for the request whose id is in ViewState. Unlike the insert, it has no
    /// suggested-assignee step, no assignment by request type and no urgency, service or impact
    /// defaults. Each SET entry is appended after the fixed last-update entry, and the WHERE clause
    /// closes the statement.
    /// </summary>
    private SqlCommand GetUpdCmd()
    {
        VerifyAssignedTo();

        SqlCommand Cmd = new SqlCommand();
        Cmd.CommandText = "";
        Cmd.CommandType = CommandType.Text;

        SqlParameter parm;

        StringBuilder sbSQL = new StringBuilder();

        Hashtable htUpdFilds = new Hashtable();

        bool bReqTypeFirst = true;

        Session["UpdatedEuser"] = "";

        sbSQL.Append("UPDATE [request] SET sys_request_lastupdate=@sys_requst_lastupdate ");

        Cmd.Parameters.AddWithValue("@sys_requst_lastupdate", DateTime.Now);

        htUpdFilds["sys_request_lastupdate"] = "true";

        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            if (node.InnerText == "sys_request_id")
            {
                continue;
            }
            // Only the first sys_requesttype_id element is written, as in the insert.
            if (node.InnerText == "sys_requesttype_id")
            {
                if (bReqTypeFirst == false)
                    continue;
                bReqTypeFirst = false;
            }

            string strValue = GetUserInput(node);
            // UpdatedEuser is cleared before the loop and keeps the end-user name. The company step
            // near the end reads it.
            if (node.InnerText == "sys_eusername")
            {
                Session["UpdatedEuser"] = strValue;
            }
            if (node.InnerText == "sys_request_timespent" && strValue != "")
            {
                strValue = RequestDA.Time2Mins(strValue);
            }
            // The stored name replaces the entered one when it is found. Unlike the insert,
            // Session["euser"] is not touched, and the company step uses the entered name saved
            // just above.
            if (node.InnerText == "sys_eusername")
            {
                DataSet ds = UserDA.GetEUserInfo(strValue);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    strValue = ds.Tables[0].Rows[0]["sys_eusername"].ToString();
                }
            }

            // The site gets the company prefix from sys_company_idH as it stands; unlike the
            // insert, no end-user lookup refreshes it here.
            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true" && SysDA.GetSettingValue("appdispcompanyseperately", Application) == "true")
            {
                if (node.InnerText == "sys_siteid")
                {
                    if (sys_company_idH.Text != "")
                    {
                        strValue = sys_company_idH.Text + "/" + strValue;
                    }
                }
            }
            // Priority is not skipped in this loop, so a form field for sys_requestpriority writes
            // the column directly. The block after the loop writes the column only in the branch
            // where htCtrl has no priority control.
            if ((node.Name.Length >= 9 && node.Name.Substring(0, 9) == "sys_field") ||
                (node.Name.Length >= 5 && node.Name.Substring(0, 5) == "field"))
            {
                htUpdFilds[node.InnerText] = "true";

                if (strValue == "")
                {
                    sbSQL.Append(",[");
                    sbSQL.Append(node.InnerText);
                    sbSQL.Append("]=NULL");
                }
                else
                {
                    sbSQL.Append(",[");
                    sbSQL.Append(node.InnerText);
                    sbSQL.Append("]=@");
                    sbSQL.Append(node.Name);
                    parm = new SqlParameter(); parm.ParameterName = "@"+node.Name;
                    parm.Direction = ParameterDirection.Input;
                    // Dates follow the same rules as in the insert, with DateTime.MinValue stored
                    // as NULL.
                    if (node.InnerText == "sys_requestdate" || node.InnerText == "sys_requestclosedate" || htCols[node.InnerText].ToString() == "DateTime")
                    {
                        DateTime date = DateTime.Parse(strValue);
                        if (date > DateTime.MinValue)
                        {
                            parm.Value = date;
                        }
                        else
                        {
                            parm.Value = System.DBNull.Value;
                        }
                    }
                    else
                    {
                        parm.Value = LayUtil.RplTm(Application, strValue);
                    }
                    Cmd.Parameters.Add(parm);
                }
            }
        }

        // With a priority control, the dropdown value is read only to drive the due-date logic.
        // Without one, the priority comes from a business-rule request type, then the form's
        // request type, then the application default, and it is written here, as NULL when blank.
        bool bAllwEt = false;
        string strPriority = "";
        if (htCtrl["sys_requestpriority"] != null)
        {
            strPriority = GetUserInputDD("sys_requestpriority");
        }
        else
        {
            //check if user is not changing request type or priority from view but sending values from btn from MAA
            if (htBRVal["sys_requesttype_id"] != null)
            {
                // The priority comes from the business-rule request type.
                DataSet ds = LibReqTypeDA.GetReqTypeInfo(htBRVal["sys_requesttype_id"].ToString());
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    strPriority = ds.Tables[0].Rows[0]["sys_priority_id"].ToString();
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
                    DataSet ds = LibReqTypeDA.GetReqTypeInfo(GetUserInputText("sys_requesttype_id"));
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        strPriority = ds.Tables[0].Rows[0]["sys_priority_id"].ToString();
                    }
                }
            }
            // Marking the column means any business-rule priority is ignored in the loop below.
            htUpdFilds["sys_requestpriority"] = "true";
            if (strPriority == "")
            {
                sbSQL.Append(", [sys_requestpriority]=NULL");
            }
            else
            {
                sbSQL.Append(", [sys_requestpriority]=@sys_requestpriority");
                parm = new SqlParameter(); parm.ParameterName = "@sys_requestpriority";
                parm.Direction = ParameterDirection.Input; parm.Value = strPriority;
                Cmd.Parameters.Add(parm);
            }
        }
        DataSet dsPri = null;
        if (strPriority != "")
        {
            dsPri = LibPriorityDA.GetPriorityInfo(strPriority);
            if (dsPri != null && dsPri.Tables.Count > 0 && dsPri.Tables[0].Rows.Count > 0)
            {
                DataRow priRow = dsPri.Tables[0].Rows[0];
                if (priRow["sys_allowedit"].ToString() == "1")
                {
                    bAllwEt = true;
                }
            }
        }
        // Due dates are recomputed only when the priority is not editable and differs from the
        // stored one. With the same priority, for example "P2" before and after, none of the five
        // due-date columns is touched.
        string strOldPri = GetValue("sys_requestpriority");

        if (bAllwEt == false && strOldPri != strPriority)
        {
            double respond = 0;
            double escalate1 = 0;
            double escalate2 = 0;
            double escalate3 = 0;
            double resolve = 0;

            if (dsPri != null && dsPri.Tables.Count > 0 && dsPri.Tables[0].Rows.Count > 0)
            {
                DataRow priRow = dsPri.Tables[0].Rows[0];
                if (LayUtil.IsNumeric(priRow["sys_resolvehours"].ToString()))
                {
                    resolve = double.Parse(priRow["sys_resolvehours"].ToString());
                }
                if (LayUtil.IsNumeric(priRow["sys_escalate1hours"].ToString()))
                {
                    escalate1 = double.Parse(priRow["sys_escalate1hours"].ToString());
                }
                if (LayUtil.IsNumeric(priRow["sys_escalate2hours"].ToString()))
                {
                    escalate2 = double.Parse(priRow["sys_escalate2hours"].ToString());
                }
                if (LayUtil.IsNumeric(priRow["sys_escalate3hours"].ToString()))
                {
                    escalate3 = double.Parse(priRow["sys_escalate3hours"].ToString());
                }
                if (LayUtil.IsNumeric(priRow["sys_respondhours"].ToString()))
                {
                    respond = double.Parse(priRow["sys_respondhours"].ToString());
                }
            }
            // All five columns are marked before the branches below, and every branch sets each of
            // them to a date or to NULL, so business-rule values for these columns never apply
            // here.
            htUpdFilds["sys_resolve"] = "true";
            htUpdFilds["sys_escalate1"] = "true";
            htUpdFilds["sys_escalate2"] = "true";
            htUpdFilds["sys_escalate3"] = "true";
            htUpdFilds["sys_respond"] = "true";
           
            // Unlike the insert, the request date is not shifted by the UTC offset before due
            // dates are computed.
            string strReqDate = GetUserInputDate("sys_requestdate");
            string strSiteId = GetUserInputText("sys_siteid");

            if ((respond != 0 || escalate1 != 0 || escalate2 != 0 || escalate3 != 0 || resolve != 0) &&
                strReqDate != "")
            {
                string strOldReqDate = GetValue("sys_requestdate");
                DateTime oldReqDate = DateTime.Parse(strOldReqDate);
                DateTime newReqDate = DateTime.Parse(strReqDate);
                // LoadSus runs again, with this request's id, only when the site or the request
                // date differs from the stored values; otherwise the due dates use listSus as it
                // already is.
                if (strSiteId != GetValue("sys_siteid") || DateTime.Compare(newReqDate, oldReqDate) != 0)
                {
                    LoadSus(GetValue("sys_request_id"), "", strSiteId, strReqDate);
                }

                if (resolve != 0)
                {
                    // Hours are converted as in the insert, times 60 and truncated to whole
                    // minutes. Here a blank result or a zero hour value writes NULL instead of
                    // leaving the column out, which clears an old due date.
                    TimeSpan tsDuration = new TimeSpan(0, (int)(resolve * 60), 0);
                    string duedate = RequestDA.GetDurationTime(strReqDate, tsDuration, listSus);
                    if (duedate != "")
                    {
                        sbSQL.Append(", [sys_resolve]=@sys_resolve");
                        parm = new SqlParameter(); parm.ParameterName = "@sys_resolve";
                        parm.Direction = ParameterDirection.Input; parm.Value = DateTime.Parse(duedate);
                        Cmd.Parameters.Add(parm);
                    }
                    else
                    {
                        sbSQL.Append(", [sys_resolve]=NULL");
                    }
                }
                else
                {
                    sbSQL.Append(", [sys_resolve]=NULL");
                }

                if (escalate1 != 0)
                {
                    TimeSpan tsDuration = new TimeSpan(0, (int)(escalate1 * 60), 0);
                    string duedate = RequestDA.GetDurationTime(strReqDate, tsDuration, listSus);
                    if (duedate != "")
                    {
                        sbSQL.Append(", [sys_escalate1]=@sys_escalate1");
                        parm = new SqlParameter(); parm.ParameterName = "@sys_escalate1";
                        parm.Direction = ParameterDirection.Input; parm.Value = DateTime.Parse(duedate);
                        Cmd.Parameters.Add(parm);
                    }
                    else
                    {
                        sbSQL.Append(", [sys_escalate1]=NULL");
                    }
                }
                else
                {
                    sbSQL.Append(", [sys_escalate1]=NULL");
                }

                if (escalate2 != 0)
                {
                    TimeSpan tsDuration = new TimeSpan(0, (int)(escalate2 * 60), 0);
                    string duedate = RequestDA.GetDurationTime(strReqDate, tsDuration, listSus);
                    if (duedate != "")
                    {
                        sbSQL.Append(", [sys_escalate2]=@sys_escalate2");
                        parm = new SqlParameter(); parm.ParameterName = "@sys_escalate2";
                        parm.Direction = ParameterDirection.Input; parm.Value = DateTime.Parse(duedate);
                        Cmd.Parameters.Add(parm);
                    }
                    else
                    {
                        sbSQL.Append(", [sys_escalate2]=NULL");
                    }
                }
                else
                {
                    sbSQL.Append(", [sys_escalate2]=NULL");
                }

                if (escalate3 != 0)
                {
                    TimeSpan tsDuration = new TimeSpan(0, (int)(escalate3 * 60), 0);
                    string duedate = RequestDA.GetDurationTime(strReqDate, tsDuration, listSus);
                    if (duedate != "")
                    {
                        sbSQL.Append(", [sys_escalate3]=@sys_escalate3");
                        parm = new SqlParameter(); parm.ParameterName = "@sys_escalate3";
                        parm.Direction = ParameterDirection.Input; parm.Value = DateTime.Parse(duedate);
                        Cmd.Parameters.Add(parm);
                    }
                    else
                    {
                        sbSQL.Append(", [sys_escalate3]=NULL");
                    }
                }
                else
                {
                    sbSQL.Append(", [sys_escalate3]=NULL");
                }

                if (respond != 0)
                {
                    TimeSpan tsDuration = new TimeSpan(0, (int)(respond * 60), 0);
                    string duedate = RequestDA.GetDurationTime(strReqDate, tsDuration, listSus);
                    if (duedate != "")
                    {
                        sbSQL.Append(", [sys_respond]=@sys_respond");
                        parm = new SqlParameter(); parm.ParameterName = "@sys_respond";
                        parm.Direction = ParameterDirection.Input; parm.Value = DateTime.Parse(duedate);
                        Cmd.Parameters.Add(parm);
                    }
                    else
                    {
                        sbSQL.Append(", [sys_respond]=NULL");
                    }
                }
                else
                {
                    sbSQL.Append(", [sys_respond]=NULL");
                }
            }
            else
            {
                // Without hours or a request date, a changed priority clears all five due dates.
                sbSQL.Append(", [sys_resolve]=NULL");
                sbSQL.Append(", [sys_escalate1]=NULL");
                sbSQL.Append(", [sys_escalate2]=NULL");
                sbSQL.Append(", [sys_escalate3]=NULL");
                sbSQL.Append(", [sys_respond]=NULL");
            }
        }
        // A business-rule class is written only when it exists; otherwise the stored class is left
        // unchanged.
        if (htBRVal["sys_requestclass_id"] != null)
        {
            string strBR = htBRVal["sys_requestclass_id"].ToString();
            if (LibReqClassBR.ReqClassExist(strBR))
            {
                htUpdFilds["sys_requestclass_id"] = "true";
                sbSQL.Append(", sys_requestclass_id=@sys_requestclass_id");
                Cmd.Parameters.AddWithValue("@sys_requestclass_id", strBR);
            }
        }

        // The remaining business-rule values become ", key=@key" entries, and blank ones are bound
        // as DBNull.
        foreach (string key in htBRVal.Keys)
        {
            if (htUpdFilds[key] == null)
            {
                sbSQL.Append(", " + key + "=@" + key);

                string strValue = htBRVal[key].ToString();
                if (strValue == "")
                {
                    Cmd.Parameters.AddWithValue("@" + key, System.DBNull.Value);
                }
                else
                {
                    Cmd.Parameters.AddWithValue("@" + key, strValue);
                }
            }
        }


        // When the statement has no sys_company_id entry yet, the company of the end user saved
        // from the form is written. A name with no match, or a form without an end-user element,
        // leaves the column alone.
        if (!sbSQL.ToString().Contains("sys_company_id"))//for other than company user
        {
            string strCompany = "";
            // Session["UpdatedEuser"] must be set before this point, or ToString on null throws.
            // It is cleared before the loop, so it is always set here.
            if (Session["UpdatedEuser"].ToString() != "" && Session["UpdatedEuser"].ToString() != null)
            {
                DataSet ds = UserDA.GetEUserInfo(Session["UpdatedEuser"].ToString());
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    strCompany = ds.Tables[0].Rows[0]["sys_company_id"].ToString();
                }
            }
            if (strCompany != "")
            {
                sbSQL.Append(",[sys_company_id]=@strCompany");
                Cmd.Parameters.AddWithValue("@strCompany", strCompany);
            }
            // The name is cleared after use, and the next call also resets it before its loop.
            Session["UpdatedEuser"] = "";
        }


        // The row is chosen by the id held in ViewState, never by a form value, since the form
        // loop skips sys_request_id.
        sbSQL.Append(" WHERE [sys_request_id]=@sys_request_id");
        parm = new SqlParameter(); parm.ParameterName = "@sys_request_id";
        parm.Direction = ParameterDirection.Input; parm.Value = this.ViewState["sys_request_id"].ToString();
        Cmd.Parameters.Add(parm);
        Cmd.CommandText = sbSQL.ToString();

        return Cmd;
    }
}
