/*
 * Builds a parameterized INSERT into the request table from the page's XML form definition, the
 * user's input and the values in htBRVal, and returns the SqlCommand for the caller to run.
 * GetInsCmd grows two StringBuilders in step, one listing columns and one listing values, and
 * records each column it adds before the final pass in htSetCol, so that the pass over htBRVal
 * only adds columns not already set. Assignee, urgency, IT service, impact and priority fall back
 * to the request type, settings, the session template or application state. The chosen priority
 * row then drives the resolve, escalation and respond due dates. GetChkReqDateParam supplies the
 * value for sys_chk_requestdate, and Session["euser"] carries the end-user name from the form loop
 * to the company lookup and is cleared before returning.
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
using System.Net.Mail;
using System.Text;
using WNVH_htnovel;
using Telerikm = Telerik.Web.UI;
using MyImage;
using System.Data.SqlClient;
using System.Dynamic;

public partial class Analyst_ReqInfo : System.Web.UI.Page
{
    #region InsertCmd
    /// <summary>
    /// Needs xmlForm, htCtrl, htCtrlNode, htCols and htBRVal filled beforehand, and
    /// Application["appdefaultstatus"] present, since its ToString would throw on null. The command
    /// is only built here; nothing is executed.
    /// </summary>
    private SqlCommand GetInsCmd()
    {
        // True when both assignee controls are missing from htCtrl or both read empty; a suggested
        // user is looked up before VerifyAssignedTo runs, so verification sees the result.
        if ((htCtrl["sys_assignedto"] == null && htCtrl["sys_assignedtoanalgroup"] == null) ||
            (GetUserInputText("sys_assignedto") == "" && GetUserInputText("sys_assignedtoanalgroup") == ""))
        {
            GetSuggestedUser();
        }


        VerifyAssignedTo();

        // An empty link type becomes DBNull for @strLT below rather than an empty string.
        string strLT = "";
        if (strReqLinkType != "")
        {
            strLT = strReqLinkType;
        }

        SqlCommand cmdIns = new SqlCommand();
        cmdIns.CommandText = "";
        cmdIns.CommandType = CommandType.Text;

        SqlParameter spRef;
        StringBuilder strFldNames = new StringBuilder();
        StringBuilder strFldVals = new StringBuilder();
        bool isFirstTime = true;
        Hashtable htSetCol = new Hashtable();
        // Neither builder is closed here; the final step appends the closing parenthesis of the
        // column list, then the VALUES text, then its own closing parenthesis, so every column
        // appended must get exactly one value entry in the same order.
        strFldNames.Append("INSERT INTO request (sys_requestclass_id, sys_source, sys_requestlinktype, " +
                           "sys_requeststatus, sys_createdby, sys_request_lastupdate ");
        strFldVals.Append(" VALUES(@strReqClass,'Web {{user}}',@strLT,@strReqStatus, @sys_createdby, @sys_requst_lastupdate");
        // Marking these fixed columns stops an htBRVal key with the same name from being appended
        // a second time in the final loop.
        htSetCol["sys_requestclass_id"] = "true";
        htSetCol["sys_source"] = "true";
        htSetCol["sys_requestlinktype"] = "true";
        htSetCol["sys_requeststatus"] = "true";
        htSetCol["sys_createdby"] = "true";
        htSetCol["sys_request_lastupdate"] = "true";

        // A class from htBRVal replaces strReqClass only when LibReqClassBR.ReqClassExist accepts
        // it; otherwise the page's own class is kept.
        string strTmpReqClass = strReqClass;
        if (htBRVal["sys_requestclass_id"] != null)
        {
            string strNewReqClass = htBRVal["sys_requestclass_id"].ToString();
            if (LibReqClassBR.ReqClassExist(strNewReqClass))
            {
                strTmpReqClass = strNewReqClass;
            }
        }


        spRef = new SqlParameter();
        spRef.ParameterName = "@strReqClass";
        spRef.Direction = ParameterDirection.Input;
        spRef.Value = strTmpReqClass;
        cmdIns.Parameters.Add(spRef);

        spRef = new SqlParameter();
        spRef.ParameterName = "@strLT";
        spRef.Direction = ParameterDirection.Input;
        if (strLT == "")
        {
            spRef.Value = DBNull.Value;
        }
        else
        {
            spRef.Value = strLT;
        }

        cmdIns.Parameters.Add(spRef);

        // Status comes from application state unless htBRVal supplies one; either way the column
        // is already marked set.
        string strReqStatus = Application["appdefaultstatus"].ToString();
        if (htBRVal["sys_requeststatus"] != null)
        {
            strReqStatus = htBRVal["sys_requeststatus"].ToString();
        }


        spRef = new SqlParameter();
        spRef.ParameterName = "@strReqStatus";
        spRef.Direction = ParameterDirection.Input;
        spRef.Value = strReqStatus;
        cmdIns.Parameters.Add(spRef);

        cmdIns.Parameters.AddWithValue("@sys_createdby", "{{user}}");
        cmdIns.Parameters.AddWithValue("@sys_requst_lastupdate", DateTime.Now);

        // Each child element maps one form field: its element name becomes the parameter suffix
        // and its inner text the column, so an element field3 holding sys_siteid yields column
        // [sys_siteid] with parameter @field3.
        foreach (XmlElement xNode in xmlForm.DocumentElement.ChildNodes)
        {
            // sys_request_id is never inserted from the form, and sys_requestpriority is skipped
            // here because the priority is chosen and appended after this loop.
            if (xNode.InnerText == "sys_request_id")
            {
                continue;
            }
            // isFirstTime lets only the first sys_requesttype_id element through, so a repeated
            // element cannot name the column twice.
            if (xNode.InnerText == "sys_requesttype_id")
            {
                if (!isFirstTime)
                {
                    continue;
                }
                isFirstTime = false;
            }
            if (xNode.InnerText == "sys_requestpriority")
            {
                continue;
            }

            string strVal = GetUserInput(xNode);

            // Non-empty time text is converted by RequestDA.Time2Mins; an empty value stays empty
            // and is later written as NULL.
            if (xNode.InnerText == "sys_request_timespent") //overwrite the user submit
            {
                if (strVal != "")
                {
                    strVal = RequestDA.Time2Mins(strVal);
                }
            }
            // When the end-user lookup returns a row, the stored user name replaces the typed one
            // and is kept in Session["euser"]; with no row the typed value is inserted and the
            // session value is left as it was.
            if (xNode.InnerText == "sys_eusername")
            {
                DataSet ds3 = UserDA.GetEUserInfo(strVal);
                if (ds3 != null && ds3.Tables.Count > 0 && ds3.Tables[0].Rows.Count > 0)
                {
                    strVal = ds3.Tables[0].Rows[0]["sys_eusername"].ToString();
                    Session["euser"] = strVal;
                    string str_comp_id = ds3.Tables[0].Rows[0]["sys_company_id"].ToString();
                }
            }
            // With both company settings on, the site value is prefixed by the end user's company
            // id, so company 12 and site North give "12/North"; with no end user the prior
            // sys_company_idH.Text is used, and an empty one leaves the site unchanged.
            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {
                if (SysDA.GetSettingValue("appdispcompanyseperately", Application) == "true")
                {
                    if (xNode.InnerText == "sys_siteid")
                    {
                        if (Session["euser"] != "" && Session["euser"] != null)
                        {
                            DataSet ds3 = UserDA.GetEUserInfo(Session["euser"].ToString());
                            sys_company_idH.Text = ds3.Tables[0].Rows[0]["sys_company_id"].ToString();
                        }
                        // Clearing here means the company lookup near the end only finds a user
                        // name if sys_eusername is read after sys_siteid, or if this branch is not
                        // taken.
                        Session["euser"] = "";
                        if (sys_company_idH.Text != "")
                        {
                            strVal = sys_company_idH.Text + "/" + strVal;
                        }
                    }
                }
            }

            // Only element names starting with sys_field or field become columns; && binds tighter
            // than ||, so each length check guards its own Substring call. An empty value is
            // written as a literal NULL with no parameter.
            if (xNode.Name.Length >= 9 && xNode.Name.Substring(0, 9) == "sys_field" || xNode.Name.Length >= 5 && xNode.Name.Substring(0, 5) == "field")
            {
                htSetCol[xNode.InnerText] = "true";
                strFldNames.Append(",[" + xNode.InnerText + "]");
                if (strVal == "")
                {
                    strFldVals.Append(",NULL");
                }
                else
                {
                    strFldVals.Append(",@" + xNode.Name);
                    spRef = new SqlParameter();
                    spRef.ParameterName = "@" + xNode.Name;
                    spRef.Direction = ParameterDirection.Input;
                    // A column not named here must still have an entry in htCols, or ToString
                    // throws; date text that DateTime.Parse cannot read throws, and
                    // DateTime.MinValue is stored as DBNull.
                    if (xNode.InnerText == "sys_requestdate" || xNode.InnerText == "sys_requestclosedate" ||
                        (htCols[xNode.InnerText].ToString() == "DateTime"))
                    {
                        DateTime chkdate = DateTime.Parse(strVal);
                        if (chkdate > DateTime.MinValue)
                        {
                            spRef.Value = chkdate;
                        }
                        else
                        {
                            spRef.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        // All non-date values pass through LayUtil.RplTm with the application
                        // state before being bound.
                        spRef.Value = LayUtil.RplTm(Application, strVal);
                    }
                    cmdIns.Parameters.Add(spRef);
                }
            }
        }

        //If assigned to not exist, then find request type
        if (htCtrl["sys_assignedto"] == null && htCtrl["sys_requesttype_id"] != null)
        {
            // The request type is read through its node in htCtrlNode; an empty selection leaves
            // the assignee column out.
            string strReqType = GetUserInput((XmlElement)htCtrlNode["sys_requesttype_id"]);
            if (strReqType != "")
            {
                string strEUserName = GetUserInputText("sys_eusername");

                DataSet ds3 = null;
                if (strEUserName != "")
                {
                    ds3 = UserDA.GetEUserInfo(strEUserName);
                }
                DataSet ds1 = LibReqTypeDA.GetReqTypeInfo(strReqType);

                if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                {
                    DataRow drowRT = ds1.Tables[0].Rows[0];
                    string strAssTo = "";
                    // Assign type 1 takes the site's user name, 2 the end user's
                    // sys_eclient_username, 3 the request type's fixed sys_requesttype_assignto;
                    // any other value or missing data leaves strAssTo empty.
                    string strAssType = drowRT["sys_requesttype_assigntype"].ToString();
                    if (strAssType == "1")
                    {
                        DataSet dsSiteUserName = null;
                        string strSiteID = "";
                        // The end user's own site is only used when the form has no sys_siteid
                        // control; with a control present, its value is used even when empty.
                        if (htCtrl["sys_siteid"] == null)
                        {
                            if (ds3 != null && ds3.Tables.Count > 0 && ds3.Tables[0].Rows.Count > 0)
                            {
                                strSiteID = ds3.Tables[0].Rows[0]["sys_siteid"].ToString();
                            }
                        }
                        else
                        {
                            strSiteID = GetUserInputText("sys_siteid");
                        }
                        if (strSiteID != "")
                        {
                            dsSiteUserName = UserDA.GetSitesById(strSiteID);
                            if (dsSiteUserName != null && dsSiteUserName.Tables.Count > 0 && dsSiteUserName.Tables[0].Rows.Count > 0)
                            {
                                strAssTo = dsSiteUserName.Tables[0].Rows[0]["sys_site_username"].ToString();
                            }
                        }
                    }
                    else if (strAssType == "2")
                    {
                        if (ds3 != null && ds3.Tables.Count > 0 && ds3.Tables[0].Rows.Count > 0)
                        {
                            strAssTo = ds3.Tables[0].Rows[0]["sys_eclient_username"].ToString();
                        }
                    }
                    else if (strAssType == "3")
                    {
                        strAssTo = drowRT["sys_requesttype_assignto"].ToString();
                    }
                    // An empty assignee adds no column at all, unlike urgency below, which still
                    // lists the column as NULL.
                    if (strAssTo != "")
                    {
                        htSetCol["sys_assignedto"] = "true";
                        strFldNames.Append(", [sys_assignedto]");
                        strFldVals.Append(",@sys_assignedto");
                        spRef = new SqlParameter();
                        spRef.ParameterName = "@sys_assignedto";
                        spRef.Direction = ParameterDirection.Input;
                        spRef.Value = strAssTo;
                        cmdIns.Parameters.Add(spRef);
                    }
                }
            }
        }
        //If urgency does not exist, add default urgency
        if (htCtrl["sys_urgency"] == null)
        {
            // Only used when the form has no urgency control; an empty setting still lists the
            // column as NULL and marks it in htSetCol, so htBRVal can no longer supply it.
            string strUrg = SysDA.GetSettingValue("appdefaulturgency", Application);
            htSetCol["sys_urgency"] = "true";
            strFldNames.Append(",[sys_urgency]");
            if (strUrg == "")
            {
                strFldVals.Append(",NULL");
            }
            else
            {
                strFldVals.Append(",@sys_urgency");
                spRef = new SqlParameter();
                spRef.ParameterName = "@sys_urgency";
                spRef.Direction = ParameterDirection.Input;
                spRef.Value = strUrg;
                cmdIns.Parameters.Add(spRef);
            }
        }
        // Same pattern as urgency, reading the appdefaultitservice setting.
        if (htCtrl["sys_itservice"] == null)
        {
            string strUrg = SysDA.GetSettingValue("appdefaultitservice", Application);
            htSetCol["sys_itservice"] = "true";
            strFldNames.Append(",[sys_itservice]");
            if (strUrg == "")
            {
                strFldVals.Append(",NULL");
            }
            else
            {
                strFldVals.Append(",@sys_itservice");
                spRef = new SqlParameter();
                spRef.ParameterName = "@sys_itservice";
                spRef.Direction = ParameterDirection.Input;
                spRef.Value = strUrg;
                cmdIns.Parameters.Add(spRef);
            }
        }
        // Same pattern again for impact, using appdefaultimpact.
        if (htCtrl["sys_impact"] == null)
        {
            string strUrg = SysDA.GetSettingValue("appdefaultimpact", Application);
            htSetCol["sys_impact"] = "true";
            strFldNames.Append(",[sys_impact]");
            if (strUrg == "")
            {
                strFldVals.Append(",NULL");
            }
            else
            {
                strFldVals.Append(",@sys_impact");
                spRef = new SqlParameter();
                spRef.ParameterName = "@sys_impact";
                spRef.Direction = ParameterDirection.Input;
                spRef.Value = strUrg;
                cmdIns.Parameters.Add(spRef);
            }
        }

        string strUrgeny = "";

        // Priority precedence: an htBRVal value wins outright. Otherwise, without a priority
        // control, the request type's priority or appdefaultpriority is the start; a numeric
        // session template then overrides it, and only with no template is the dropdown value
        // read.
        if (htBRVal["sys_requestpriority"] == null)
        {
            if (htCtrl["sys_requestpriority"] == null)
            {
                string strReqTypeID = GetUserInputText("sys_requesttype_id");

                if (htCtrl["sys_requesttype_id"] == null || (strReqTypeID == ""))
                {
                    strUrgeny = Application["appdefaultpriority"].ToString();
                }
                else
                {
                    DataSet ds1 = LibReqTypeDA.GetReqTypeInfo(strReqTypeID);
                    if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                    {
                        strUrgeny = ds1.Tables[0].Rows[0]["sys_priority_id"].ToString();
                    }
                }
            }

            if (Session["templateID"] != "" && Session["templateID"] != null)
            {
                //use their current manual knowledge template to populate the service information
                string newID = Session["templateID"].ToString();

                // Session["templateID"] is reset only after the template row is found, so a
                // non-numeric or unknown id stays in session.
                if (LayUtil.IsNumeric(newID))
                {
                    dsTemplateValue = LibReqTemplateDA.GetTemplateInfoById(newID);

                    if (dsTemplateValue != null && dsTemplateValue.Tables.Count > 0 && dsTemplateValue.Tables[0].Rows.Count > 0)
                    {

                        strUrgeny = dsTemplateValue.Tables[0].Rows[0]["sys_requestpriority"].ToString();
                        Session["templateID"] = "";
                    }
                }
            }
            else if (htCtrl["sys_requestpriority"] != null)
            {
                strUrgeny = GetUserInputDD("sys_requestpriority");
            }
        }
        else
        {
            strUrgeny = htBRVal["sys_requestpriority"].ToString();
        }


        // An empty priority leaves the column out and also leaves dsUrgeny null, so no due dates
        // are calculated.
        if (strUrgeny != "")
        {
            htSetCol["sys_requestpriority"] = "true";
            strFldNames.Append(", [sys_requestpriority]");
            strFldVals.Append(",@sys_requestpriority");
            spRef = new SqlParameter();
            spRef.ParameterName = "@sys_requestpriority";
            spRef.Direction = ParameterDirection.Input;
            spRef.Value = strUrgeny;
            cmdIns.Parameters.Add(spRef);
        }

        //Escalation due
        bool willSetEscDue = false;
        DataSet dsUrgeny = null;
        if (strUrgeny != "")
        {
            dsUrgeny = LibPriorityDA.GetPriorityInfo(strUrgeny);

            if (dsUrgeny != null && dsUrgeny.Tables.Count > 0 && dsUrgeny.Tables[0].Rows.Count > 0)
            {
                DataRow drUrg = dsUrgeny.Tables[0].Rows[0];

                // A priority row with sys_allowedit "1" skips the due-date calculation entirely;
                // such dates are only set if htBRVal supplies them in the final loop.
                if (drUrg["sys_allowedit"].ToString() == "1")
                {
                    willSetEscDue = true;
                }
            }
        }

        if (!willSetEscDue)
        {
            // Each hour count stays 0 when its column is missing or not numeric, and a zero count
            // means that due date is not added.
            double dblResolveHour = 0;
            double dblEscalate1Hour = 0;
            double dblEscalate2Hour = 0;
            double dblEscalate3Hour = 0;
            double dblRespondHour = 0;
            if (dsUrgeny != null && dsUrgeny.Tables.Count > 0 && dsUrgeny.Tables[0].Rows.Count > 0)
            {
                DataRow drUrg = dsUrgeny.Tables[0].Rows[0];
                if (LayUtil.IsNumeric(drUrg["sys_resolvehours"].ToString()))
                {
                    dblResolveHour = Double.Parse(drUrg["sys_resolvehours"].ToString());
                }
                if (LayUtil.IsNumeric(drUrg["sys_escalate1hours"].ToString()))
                {
                    dblEscalate1Hour = Double.Parse(drUrg["sys_escalate1hours"].ToString());
                }
                if (LayUtil.IsNumeric(drUrg["sys_escalate2hours"].ToString()))
                {
                    dblEscalate2Hour = Double.Parse(drUrg["sys_escalate2hours"].ToString());
                }
                if (LayUtil.IsNumeric(drUrg["sys_escalate3hours"].ToString()))
                {
                    dblEscalate3Hour = Double.Parse(drUrg["sys_escalate3hours"].ToString());
                }
                if (LayUtil.IsNumeric(drUrg["sys_respondhours"].ToString()))
                {
                    dblRespondHour = Double.Parse(drUrg["sys_respondhours"].ToString());
                }
            }

            string strReqDate = GetUserInputDate("sys_requestdate");



            // With applocaltime on, the request date is shifted by the session's UtcTimeset
            // minutes; an offset of 330 turns 10:00 into 04:30. A missing session value converts
            // to 0 and leaves the date unchanged.
            if (SysDA.GetSettingValue("applocaltime", Application) == "true" && strReqDate != "")
            {
                DateTime NewReqDate = Convert.ToDateTime(strReqDate);
                int myoffset = Convert.ToInt32(Session["UtcTimeset"]);
                NewReqDate = NewReqDate.AddMinutes(-myoffset);
                strReqDate = Convert.ToString(NewReqDate);
            }




            string strSiteID = GetUserInputText("sys_siteid");
            if (dblResolveHour != 0 || dblEscalate1Hour != 0 || dblEscalate2Hour != 0
                || dblEscalate3Hour != 0 || dblRespondHour != 0)
            {
                // Due dates need a request date; without one, every hour count is ignored.
                if (strReqDate != "")
                {
                    //Checking for the request date filed here
                    string strRqDate = GetValue("sys_requestdate");
                    DateTime dtReq = DateTime.Parse(strReqDate);
                    DateTime dtRqDate = DateTime.Parse(strRqDate);

                    // LoadSus runs first with the site and adjusted request date; listSus, passed
                    // to each GetDurationTime call below, is read only after it.
                    LoadSus("", "", strSiteID, strReqDate);

                    if (dblResolveHour != 0)
                    {
                        // Hours are turned into whole minutes by truncation, so 1.5 hours gives 90
                        // minutes and 0.01 hours gives 0.
                        TimeSpan tsDur = new TimeSpan(0, (int)(dblResolveHour * 60), 0);
                        string strResDate = RequestDA.GetDurationTime(strReqDate, tsDur, listSus);
                        // An empty result from GetDurationTime omits the column instead of
                        // inserting NULL.
                        if (strResDate != "")
                        {
                            htSetCol["sys_resolve"] = "true";
                            strFldNames.Append(", [sys_resolve]");
                            strFldVals.Append(",@sys_resolve");

                            spRef = new SqlParameter();
                            spRef.ParameterName = "@sys_resolve";
                            spRef.Direction = ParameterDirection.Input;
                            spRef.Value = DateTime.Parse(strResDate);
                            cmdIns.Parameters.Add(spRef);
                        }
                    }
                    if (dblEscalate1Hour != 0)
                    {
                        TimeSpan tsDur = new TimeSpan(0, (int)(dblEscalate1Hour * 60), 0);
                        string strEscDate = RequestDA.GetDurationTime(strReqDate, tsDur, listSus);
                        if (strEscDate != "")
                        {
                            htSetCol["sys_escalate1"] = "true";
                            strFldNames.Append(", [sys_escalate1]");
                            strFldVals.Append(", @sys_escalate1");

                            spRef = new SqlParameter();
                            spRef.ParameterName = "@sys_escalate1";
                            spRef.Direction = ParameterDirection.Input;
                            spRef.Value = DateTime.Parse(strEscDate);
                            cmdIns.Parameters.Add(spRef);
                        }

                    }
                    if (dblEscalate2Hour != 0)
                    {
                        TimeSpan tsDur = new TimeSpan(0, (int)(dblEscalate2Hour * 60), 0);
                        string strEscDate = RequestDA.GetDurationTime(strReqDate, tsDur, listSus);
                        if (strEscDate != "")
                        {
                            htSetCol["sys_escalate2"] = "true";
                            strFldNames.Append(", [sys_escalate2]");
                            strFldVals.Append(", @sys_escalate2");

                            spRef = new SqlParameter();
                            spRef.ParameterName = "@sys_escalate2";
                            spRef.Direction = ParameterDirection.Input;
                            spRef.Value = DateTime.Parse(strEscDate);
                            cmdIns.Parameters.Add(spRef);
                        }

                    }
                    if (dblEscalate3Hour != 0)
                    {
                        TimeSpan tsDur = new TimeSpan(0, (int)(dblEscalate3Hour * 60), 0);
                        string strEscDate = RequestDA.GetDurationTime(strReqDate, tsDur, listSus);
                        if (strEscDate != "")
                        {
                            htSetCol["sys_escalate3"] = "true";
                            strFldNames.Append(", [sys_escalate3]");
                            strFldVals.Append(", @sys_escalate3");

                            spRef = new SqlParameter();
                            spRef.ParameterName = "@sys_escalate3";
                            spRef.Direction = ParameterDirection.Input;
                            spRef.Value = DateTime.Parse(strEscDate);
                            cmdIns.Parameters.Add(spRef);
                        }

                    }
                    if (dblRespondHour != 0)
                    {
                        TimeSpan tsDur = new TimeSpan(0, (int)(dblRespondHour * 60), 0);
                        string strRspDate = RequestDA.GetDurationTime(strReqDate, tsDur, listSus);
                        if (strRspDate != "")
                        {
                            htSetCol["sys_respond"] = "true";
                            strFldNames.Append(", [sys_respond]");
                            strFldVals.Append(", @sys_respond");

                            spRef = new SqlParameter();
                            spRef.ParameterName = "@sys_respond";
                            spRef.Direction = ParameterDirection.Input;
                            spRef.Value = DateTime.Parse(strRspDate);
                            cmdIns.Parameters.Add(spRef);
                        }
                    }
                }
            }
        }

        // Any htBRVal key not yet set becomes a column named exactly as the key, unbracketed, with
        // a parameter of the same name; an empty value is bound as DBNull.
        foreach (string strField in htBRVal.Keys)
        {
            if (htSetCol[strField] == null)
            {
                strFldNames.Append(", " + strField);
                strFldVals.Append(", @" + strField);

                string strFldVal = htBRVal[strField].ToString();
                if (strFldVal == "")
                {
                    cmdIns.Parameters.AddWithValue("@" + strField, DBNull.Value);
                }
                else
                {
                    cmdIns.Parameters.AddWithValue("@" + strField, strFldVal);
                }
            }
        }

        // Called before the text is assembled because it may add a parameter to cmdIns and returns
        // the name to place last in VALUES.
        string strChkReqDateParam = GetChkReqDateParam(cmdIns);
        // A substring test on the whole column list: if the form or htBRVal already added
        // sys_company_id, no second company column is appended.
        if (strFldNames.ToString().Contains("sys_company_id"))
        {
            strFldNames.Append(" ,sys_chk_requestdate)" + strFldVals.ToString() + "," + strChkReqDateParam + ")");
        }
        else
        {
            DataSet ds3 = null;
            string str_comp_id = "";
            // The company id comes from the end user still held in Session["euser"]; when none is
            // held, the request is inserted without a company.
            if (Session["euser"] != "" && Session["euser"] != null)
            {
                ds3 = UserDA.GetEUserInfo(Session["euser"].ToString());
                str_comp_id = ds3.Tables[0].Rows[0]["sys_company_id"].ToString();
            }

            if (str_comp_id != "")
            {
                strFldNames.Append(" ,sys_chk_requestdate,sys_company_id)" + strFldVals.ToString() + "," + strChkReqDateParam + ",@sys_company_id)");
                cmdIns.Parameters.AddWithValue("@sys_company_id", str_comp_id);
            }
            else
            {
                strFldNames.Append(" ,sys_chk_requestdate)" + strFldVals.ToString() + "," + strChkReqDateParam + ")");
            }

        }
        // Cleared so the next request on this session does not reuse this end user.
        Session["euser"] = "";
        cmdIns.CommandText = strFldNames.ToString();

        return cmdIns;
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
    #endregion
}
