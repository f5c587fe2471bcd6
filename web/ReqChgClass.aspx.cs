/*
 * Lets a logged-in analyst move a request, whose id comes in the query string, to a different
 * request class. On first load it fills a drop-down with the classes the user may choose, leaving
 * out the request's current class. On save it checks the request and then takes one of three
 * paths: change the class in place with an audit row; copy the request into the new class and
 * close the original; or copy it and leave the original open. Closing runs through CloseRequest,
 * which updates every row GetAllReq2Close returns and sends the configured emails. Each row's
 * duration uses a suspension list that LoadSus builds from working hours and recorded suspensions,
 * shared through the listSus, xmlHours and hour-cache fields. When open actions trigger a warning,
 * a confirmation dialog appears, and imgCloseReq_Click finishes the close using the id kept in
 * ViewState.
 */
#region Using Directives

using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Collections;
using Infragistics.Web.UI.ListControls;
using System.Collections.Generic;

#endregion

/// <summary>
/// This is the page to handle change request class part. There are three options: move, close the old one and keep the old one open
/// </summary>
public partial class Analyst_ReqChgClass : System.Web.UI.Page
{
    public XmlDocument xmlForm;
    /// <summary>
    /// Periods that do not count toward a request's duration. LoadSus rebuilds this list for each
    /// request, and CloseRequest passes it to RequestDA.GetReqDuration.
    /// </summary>
    private List<SusPeriod> listSus;
    /// <summary>
    /// Working-hours XML chosen by LoadSus from the site, the company or the global setting.
    /// PrePareHrHash reads its open1..open7 and close1..close7 elements.
    /// </summary>
    private XmlDocument xmlHours;
    /// <summary>
    /// Caches keyed "openN" and "closeN", where N runs from 1 for Monday to 7 for Sunday. A null
    /// value means the cache must be rebuilt from xmlHours on the next lookup.
    /// </summary>
    private Hashtable htOpenHr;
    private Hashtable htCloseHr;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs before any work, on every request including postbacks.
        LayUtil.CheckLoginUser(Session, Response);
        // Only the first load initialises the page, so postbacks keep the user's drop-down choice
        // and the id stored in ViewState.
        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    /// <summary>
    /// This function will init the page for request ID, request class to select and font
    /// </summary>
    private void InitCtrl()
    {
        // The id is kept in ViewState so the confirmation dialog's postback can read it without
        // the query string.
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        // Without an id the response ends and nothing more of the page is sent.
        if (ViewState["sys_request_id"].ToString() == "")
        {
            Response.End();
            return;
        }
        lbTTL.Text = "Change " + Application["apprequestterm"] + " Class";
        lbReqId.Text = Application["apprequestterm"].ToString();
        lbReqClass.Text = Application["apprequestterm"] + " Class";
        textReqId.Text = ViewState["sys_request_id"].ToString();
        // Defaults to "0" (no restriction) when the user's record cannot be read, so the full
        // class list is offered.
        string strReqClassRestrict = "0";
        DataSet dsUserInfo = UserDA.GetUserInfo(Session["User"].ToString());
        if (dsUserInfo != null && dsUserInfo.Tables.Count > 0 && dsUserInfo.Tables[0].Rows.Count > 0)
        {
            strReqClassRestrict = dsUserInfo.Tables[0].Rows[0]["sys_requestclassrestrict"].ToString();
        }
        DataSet dsRrqClass = null;
        // "0" lists every class; any other value lists only the classes assigned to this user.
        if (strReqClassRestrict == "0")
        {
            dsRrqClass = LibReqClassBR.GetReqClassList();
        }
        else
        {
            dsRrqClass = LibReqClassDA.GetUserReqClass(Session["User"].ToString());
        }
        // Stays empty if the request is not found, in which case no class is excluded from the
        // list.
        string strCurReqClass = "";
        DataSet dsReqInfo = RequestDA.GetReqById(ViewState["sys_request_id"].ToString());
        if (dsReqInfo != null && dsReqInfo.Tables.Count > 0 && dsReqInfo.Tables[0].Rows.Count > 0)
        {
            strCurReqClass = dsReqInfo.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
        }
        // put the data into the select box (current request class excluded)
        if (dsRrqClass != null && dsRrqClass.Tables.Count > 0)
        {
            foreach (System.Data.DataRow dr in dsRrqClass.Tables[0].Rows)
            {
                if (strCurReqClass != dr["sys_requestclass_id"].ToString())
                {
                    DropDownItem ddItem = new DropDownItem(dr["sys_requestclass_desc"].ToString(), dr["sys_requestclass_id"].ToString());
                    ddReqClass.Items.Add(ddItem);
                }
            }
        }

        // The first remaining class is preselected. If the current class was the only one, the
        // drop-down is hidden and a message explains why.
        if (ddReqClass.Items.Count > 0)
        {
            ddReqClass.SelectedItemIndex = 0;
        }
        else
        {
            ShowMsg("No other " + Application["apprequestterm"] + " Class to select.");
            ddReqClass.Visible = false;
        }

        lbOldReqPrompt.Text = "Action to take for old " + Application["apprequestterm"] + " Class";
        // Both dialogs start hidden; ShowMsg and the open-actions warning switch them to Normal
        // when needed.
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogReqStatus.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// This function will handle the event when save is hit, this function will do check first, make sure request ID is valid and a different class is selected before saving
    /// </summary>
    /// <param name="sender">Sender object</param>
    /// <param name="e">Sender parameter</param>
    protected void imgSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // The id is read from the text box, not from ViewState, so it is checked again here as a
        // number and as an existing request.
        string strReqId = textReqId.Text;

        // check if ID is numeric
        if (!LayUtil.IsNumeric(strReqId))
        {
            ShowMsg("You must specify a Numeric " + Application["apprequestterm"] + " Id.");
            return;
        }
        // check if the request exists
        DataSet dsReqInfo = RequestDA.GetReqFullInfoById(strReqId);
        if (dsReqInfo == null || dsReqInfo.Tables.Count <= 0 || dsReqInfo.Tables[0].Rows.Count <= 0)
        {
            ShowMsg("No " + Application["apprequestterm"] + " found.");
            return;
        }
        DataRow drReq = dsReqInfo.Tables[0].Rows[0];
        // A status of "0" is treated as closed, and a closed request cannot be reclassified.
        if (drReq["sys_requeststatus"].ToString() == "0")
        {
            ShowMsg("You cannot change a closed " + Application["apprequestterm"] + ".");
            return;
        }
        // Rejects the same class, because every path below would otherwise produce a copy or audit
        // row with no change.
        if (drReq["sys_requestclass_id"].ToString() == ddReqClass.SelectedValue)
        {
            ShowMsg("The " + Application["apprequestterm"] + " is already at the specified " + Application["apprequestterm"] + " Class.");
            return;
        }

        // Move path: the existing request keeps its id and only its class changes. The audit row
        // records the old and new class ids before redirecting to the same request.
        if (radioMove.Checked)
        {
            RequestDA.SetReqClass(strReqId, ddReqClass.SelectedValue);
            // audit
            RequestDA.InsReqAudit(strReqId, DateTime.Now, Session["User"].ToString(), "Moved " + Application["apprequestterm"] + " Class", "sys_requestclass_id", drReq["sys_requestclass_id"].ToString(), ddReqClass.SelectedValue);

            Response.Redirect("ReqInfo.aspx?sys_request_id=" + strReqId);
            return;
        }
        // Close path: the original is copied into the new class and then closed, but only after
        // the owner, open-action and spawn checks pass.
        if (radioClose.Checked)
        {
            string strWarnMsg = "";
            // When the appclosebyowner setting is "true", only the user in sys_ownedby may close
            // the request.
            if (SysDA.GetSettingValue("appclosebyowner", Application) == "true" && drReq["sys_ownedby"].ToString() != Session["User"].ToString())
            {
                ShowMsg("Sorry, " + Application["apprequestterm"] + "s can only be closed by the owner.");
                return;
            }

            // "nowarn" skips the open-action lookup. "warn" shows a confirmation dialog, "prevent"
            // blocks the close, and any other value lets the close go ahead even with open
            // actions.
            if (SysDA.GetSettingValue("apprequestcloseactionoption", Application) != "nowarn")
            {
                DataSet dsOpenActions = RequestDA.GetReqOpenActions(strReqId);
                if (dsOpenActions != null && dsOpenActions.Tables.Count > 0 && dsOpenActions.Tables[0].Rows.Count > 0)
                {
                    if (SysDA.GetSettingValue("apprequestcloseactionoption", Application) == "warn")
                    {
                        // warning
                        strWarnMsg = "This " + Application["apprequestterm"] + " contains incomplete tasks. Do you wish to close anyway?";
                        lbStatusReqMsg.Text = strWarnMsg;
                        // The checked id is saved so that imgCloseReq_Click, raised from the
                        // dialog, acts on this same request.
                        ViewState["sys_request_id"] = strReqId;
                        dialogReqStatus.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                        return;
                    }
                    else if (SysDA.GetSettingValue("apprequestcloseactionoption", Application) == "prevent")
                    {
                        strWarnMsg = "You cannot close this " + Application["apprequestterm"] + " as it contains incomplete " + Application["appactionterm"] + ".";
                        ShowMsg(strWarnMsg);
                        return;
                    }
                }
            }

            // check if has spawned request
            string strSpawnRestrict = SysDA.GetSettingValue("requestspawnclose", Application);
            // An empty requestspawnclose setting forbids closing while spawncount is anything
            // other than "0"; any non-empty setting lets the close continue.
            string strSpawnCount = drReq["spawncount"].ToString();
            if (strSpawnRestrict == "" && strSpawnCount != "0")
            {
                strWarnMsg = "You cannot close this " + Application["apprequestterm"] + " as it contains spawned " + Application["apprequestterm"] + "s that are not yet closed.";
                ShowMsg(strWarnMsg);
                return;
            }

            // The copy is made before the original is closed, and the user is redirected to the
            // copy, not to the closed request.
            string strNewReqId = RequestDA.CopyReq(strReqId, true, true, true, Session["User"].ToString());
            RequestDA.SetReqClass(strNewReqId, ddReqClass.SelectedValue, drReq["sys_requesttype_id"].ToString());

            // close the request
            CloseRequest(strReqId);             

            Response.Redirect("ReqInfo.aspx?sys_request_id=" + strNewReqId);
        }
        else
        {
            // Keep-open path, taken when neither Move nor Close is checked: a copy is created in
            // the new class and the original stays unchanged.
            string strNewReqId = RequestDA.CopyReq(strReqId, true, true, true, Session["User"].ToString());
            RequestDA.SetReqClass(strNewReqId, ddReqClass.SelectedValue, drReq["sys_requesttype_id"].ToString());
            Response.Redirect("ReqInfo.aspx?sys_request_id=" + strNewReqId);
        }
    }

    /// <summary>
    /// Popup the message dialog with the given text
    /// </summary>
    /// <param name="strMsg">Text info</param>
    private void ShowMsg(string strMsg)
    {
        // Set up dialog		
        lbMsg.Text = strMsg;
        // Shows the message dialog centred on the page; with MaintainLocationOnScroll off, it does
        // not follow scrolling.
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Center;
    }

    /// <summary>
    /// Close the request given id
    /// </summary>
    /// <param name="strReqId">Request ID</param>
    private void CloseRequest(string strReqId)
    {
        // "Allow (Do Not Close Children)" passes false to GetAllReq2Close; every other value
        // passes true. The returned rows are the requests that are closed below.
        string strSpawnRestrict = SysDA.GetSettingValue("requestspawnclose", Application);
        DataSet dsTxClose;
        if (strSpawnRestrict == "Allow (Do Not Close Children)")
        {
            dsTxClose = RequestDA.GetAllReq2Close(strReqId, false);
        }
        else
        {
            dsTxClose = RequestDA.GetAllReq2Close(strReqId, true);
        }

        // With no result table nothing is closed, and no audit rows or emails are produced.
        if (dsTxClose == null || dsTxClose.Tables.Count <= 0)
        {
            return;
        }

        // With more than one row, the solution text of the request being closed is captured here
        // so it can be copied to the other rows. With a single row, it stays empty and is never
        // used.
        string strSoln = "";
        if (dsTxClose.Tables[0].Rows.Count > 1)
        {
            foreach (DataRow dr in dsTxClose.Tables[0].Rows)
            {
                if (dr["sys_request_id"].ToString() == strReqId)
                {
                    strSoln = dr["sys_solutiondesc"].ToString();
                }
            }
        }

        foreach (DataRow dr in dsTxClose.Tables[0].Rows)
        {
            // SLA flag: "0" when there is no resolve deadline, "1" when closing at or before the
            // deadline, "-1" after it. For example, a deadline of 10:00 and a close at 09:30 gives
            // "1".
            string strSLA = "0";
            if (dr["sys_resolve"].ToString() != "")
            {
                DateTime dtResolve = DateTime.Parse(dr["sys_resolve"].ToString());
                if (DateTime.Compare(dtResolve, DateTime.Now) >= 0)
                {
                    strSLA = "1";
                }
                else
                {
                    strSLA = "-1";
                }
            }

            // Only the other rows that have an empty sys_requestlinktype receive the captured
            // solution; the request itself keeps its own.
            if (dr["sys_request_id"].ToString() != strReqId && dr["sys_requestlinktype"].ToString() == "")
            {
                RequestDA.UpdReqSolution(dr["sys_request_id"].ToString(), strSoln);
            }
            // LoadSus must run before GetReqDuration, because it refills listSus with this row's
            // out-of-hours and suspended periods, and the duration is measured against that list.
            LoadSus(dr["sys_request_id"].ToString(), dr["sys_siteid"].ToString(), dr["sys_requestdate"].ToString());
            double dblDur = RequestDA.GetReqDuration(dr["sys_requestdate"].ToString(), DateTime.Now, listSus);
            // The int cast truncates toward zero, so 125.9 is stored as "125". The 24-hour
            // duration on the next line is truncated the same way.
            string strDurToBeDisplayed = ((int)dblDur).ToString();
            string strDuration = ((int)RequestDA.GetReqDuration24Min(dr["sys_requestdate"].ToString(), DateTime.Now)).ToString();
            // Rows already at status "0" are not completed again, but they still get an audit row
            // and emails below.
            if (dr["sys_requeststatus"].ToString() != "0")
            {
                RequestDA.UpdReqComplete(dr["sys_request_id"].ToString(), "0", DateTime.Now, strDurToBeDisplayed, strDuration, strSLA);
            }
            // Builds the new-status text as "0 - <name>", using "Closed" when the configured name
            // is blank. If no status row is found, the text stays empty.
            DataSet dsReqStat = LibReqStatusDA.GetReqStatusList("Closed");
            string StrStatus = "";
            if (dsReqStat != null && dsReqStat.Tables.Count > 0 && dsReqStat.Tables[0].Rows.Count > 0)
            {
                StrStatus = dsReqStat.Tables[0].Rows[0]["sys_status"].ToString();
                if (StrStatus == "")
                {
                    StrStatus = "Closed";
                }
                StrStatus = "0 - " + StrStatus;
            }

            // The old status is written in the same "number - name" form as the new one, or as the
            // number alone when StatusName is empty.
            string strOldStatus = dr["sys_requeststatus"].ToString();
            if (dr["StatusName"].ToString() != "")
            {
                strOldStatus += " - " + dr["StatusName"].ToString();
            }
            RequestDA.InsReqAudit(dr["sys_request_id"].ToString(), DateTime.Now, Session["User"].ToString(), "Status Changed", "sys_requeststatus", strOldStatus, StrStatus);
            //Send email to end_user when close request
            if (SysDA.GetSettingValue("appemailcloseenduserflag", Application) == "true")
            {
                string strUsername = dr["sys_eusername"].ToString();
                if (strUsername != "")
                {
                    DataSet dsUserInfo = UserDA.GetEUserInfo(strUsername);
                    if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                    {
                        string strUserEmail = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                        if (strUserEmail != "")
                        {
                            string strSignature = "";
                            if (SysDA.GetSettingValue("appemailcloseenduserflagsignature", Application) == "true")
                            {
                                strSignature = Session["User"].ToString();
                            }
                            LayUtil.SendOutEmail(Application, "req_close_enduser", strUserEmail, "", strUsername, "request", dr["sys_request_id"].ToString(), dr["sys_requestclass_id"].ToString(), RequestDA.GetReqMailCmd(dr["sys_request_id"].ToString()), strSignature);
                        }
                    }
                }
            }
            else
            {
                //Send email to end_user when change status
                if (SysDA.GetSettingValue("appemailchangestatusenduserflag", Application) == "true")
                {
                    string strUsername = dr["sys_eusername"].ToString();
                    if (strUsername != "")
                    {
                        DataSet dsUserInfo = UserDA.GetEUserInfo(strUsername);
                        if ((dsUserInfo != null) && (dsUserInfo.Tables.Count > 0) && (dsUserInfo.Tables[0].Rows.Count > 0))
                        {
                            string strUserEmail = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                            if (strUserEmail != "")
                            {
                                string strSignature = "";
                                if (SysDA.GetSettingValue("appemailchangestatusenduserflagsignature", Application) == "true")
                                {
                                    strSignature = Session["User"].ToString();
                                }
                                LayUtil.SendOutEmail(Application, "req_changestatus_enduser", strUserEmail, "", strUsername, "request", dr["sys_request_id"].ToString(), dr["sys_requestclass_id"].ToString(), RequestDA.GetReqMailCmd(dr["sys_request_id"].ToString()), strSignature);
                            }
                        }
                    }
                }
            }
            //Send email to User of group when close request
            if (SysDA.GetSettingValue("appemailcloseusergroupflag", Application) == "true")
            {
                string strGroup = dr["sys_assignedtoanalgroup"].ToString();
                if (strGroup != "")
                {
                    DataSet dsUserInfoInGrp = UserDA.GetUserInGrpFullInfo(strGroup);
                    if ((dsUserInfoInGrp != null) && (dsUserInfoInGrp.Tables.Count > 0) && (dsUserInfoInGrp.Tables[0].Rows.Count > 0))
                    {
                        foreach (System.Data.DataRow drUser in dsUserInfoInGrp.Tables[0].Rows)
                        {
                            string strUserEmail = drUser["sys_email"].ToString();
                            if (strUserEmail != "")
                            {
                                LayUtil.SendOutEmail(Application, "req_close_usergroup", strUserEmail, drUser["sys_username"].ToString(), "", "request", dr["sys_request_id"].ToString(), dr["sys_requestclass_id"].ToString(), RequestDA.GetReqMailCmd(dr["sys_request_id"].ToString()));
                            }
                        }
                    }
                }
            }
            else
            {
                //Send email to User of group when change status
                if (SysDA.GetSettingValue("appemailchangestatususergroupflag", Application) == "true")
                {
                    string strGroup = dr["sys_assignedtoanalgroup"].ToString();
                    if (strGroup != "")
                    {
                        DataSet dsUserInfoInGrp = UserDA.GetUserInGrpFullInfo(strGroup);
                        if ((dsUserInfoInGrp != null) && (dsUserInfoInGrp.Tables.Count > 0) && (dsUserInfoInGrp.Tables[0].Rows.Count > 0))
                        {
                            foreach (DataRow drUser in dsUserInfoInGrp.Tables[0].Rows)
                            {
                                string strUserEmail = drUser["sys_email"].ToString();
                                if (strUserEmail != "")
                                {
                                    // This branch passes strReqId, the id given to CloseRequest,
                                    // as the request id and mail command source for every row.
                                    LayUtil.SendOutEmail(Application, "req_changestatus_usergroup", strUserEmail, drUser["sys_username"].ToString(), "", "request", strReqId, dr["sys_requestclass_id"].ToString(), RequestDA.GetReqMailCmd(strReqId));
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Check the validation of a given duration
    /// </summary>
    /// <param name="strVal">Time length</param>
    /// <returns>true: valid; false:invalid</returns>
    private bool CheckDuration(string strVal)
    {
        // Validates a duration string using the statsdurationdisplay setting. It returns false at
        // the first failed rule and never resets to true.
        bool bRet = true;

        string strDurDisplaySetting = SysDA.GetSettingValue("statsdurationdisplay", Application);
        // In "decimal" mode, an empty string or any numeric string is accepted.
        if (strDurDisplaySetting == "decimal")
        {
            if (strVal != "" && !LayUtil.IsNumeric(strVal))
            {
                bRet = false;
            }
        }
        else
        {
            // In any other mode the value must be "<hours>hr <minutes>m" with exactly one space
            // and minutes below 60. For example, "3hr 45m" passes, while "3hr 60m" or "3hr" fail.
            // An empty value fails in this mode.
            if (strVal != "")
            {
                // The check inside the loop depends only on strVal, so each pass gives the same
                // verdict.
                for (int i = 0; i < strVal.Length; i++)
                {
                    string[] strTemp = strVal.Split(new char[1] { ' ' });

                    if (strTemp.Length == 2)
                    {
                        string strTmp = strTemp.ElementAt(0);
                        if (strTmp.Substring(strTmp.Length - 2).ToLower() == "hr")
                        {
                            if (!LayUtil.IsNumeric(strTmp.Substring(0, strTmp.Length - 2)))
                            {
                                bRet = false;
                            }
                        }
                        else
                        {
                            bRet = false;
                        }

                        strTmp = strTemp.ElementAt(1);
                        if (strTmp.Substring(strTmp.Length - 1).ToLower() == "m")
                        {
                            string strVal2 = strTmp.Substring(0, strTmp.Length - 1);
                            if (LayUtil.IsNumeric(strVal2))
                            {
                                int iMin = int.Parse(strVal2);
                                if (iMin >= 60)
                                {
                                    bRet = false;
                                }
                            }
                            else
                            {
                                bRet = false;
                            }
                        }
                        else
                        {
                            bRet = false;
                        }
                    }
                    else
                    {
                        bRet = false;
                    }
                }
            }
            else
            {
                bRet = false;
            }
        }

        return bRet;
    }
    /// <summary>
    /// Maps a date to "1" for Monday through "7" for Sunday, the suffix used in the openN/closeN
    /// keys and XML tag names. For example, a Wednesday gives "3", so its key is "open3".
    /// </summary>
    private string GetWeekDayNum(DateTime dt)
    {
        string strRet;
        switch (dt.DayOfWeek.ToString())
        {
            case "Monday":
                strRet = "1";
                break;
            case "Tuesday":
                strRet = "2";
                break;
            case "Wednesday":
                strRet = "3";
                break;
            case "Thursday":
                strRet = "4";
                break;
            case "Friday":
                strRet = "5";
                break;
            case "Saturday":
                strRet = "6";
                break;
            case "Sunday":
                strRet = "7";
                break;
            default:
                strRet = "7";
                break;
        }
        return strRet;
    }

    /// <summary>
    /// Requires xmlHours to be loaded and to contain all fourteen open1..open7 and close1..close7
    /// elements. It stores the first match of each as text, and an empty text marks a closed day.
    /// </summary>
    private void PrePareHrHash()
    {
        htOpenHr = new Hashtable();
        htCloseHr = new Hashtable();

        for (int i = 1; i < 8; i++)
        {
            string strOpen = "open" + i.ToString();
            string strClose = "close" + i.ToString();
            htOpenHr.Add(strOpen, xmlHours.DocumentElement.GetElementsByTagName(strOpen).Item(0).InnerText);
            htCloseHr.Add(strClose, xmlHours.DocumentElement.GetElementsByTagName(strClose).Item(0).InnerText);
        }
    }
    /// <summary>
    /// Builds the caches on first use after LoadSus resets them. It returns "" when the day has no
    /// opening time.
    /// </summary>
    private string GetOpenTime(DateTime dt)
    {
        if (htOpenHr == null)
        {
            PrePareHrHash();
        }

        string strKey = "open" + GetWeekDayNum(dt);
        if (htOpenHr[strKey] != null)
        {
            return htOpenHr[strKey].ToString();
        }

        return "";
    }

    private string GetCloseTime(DateTime dt)
    {
        if (htCloseHr == null)
        {
            PrePareHrHash();
        }

        string strKey = "close" + GetWeekDayNum(dt);
        if (htCloseHr[strKey] != null)
        {
            return htCloseHr[strKey].ToString();
        }
        return "";
    }

    /// <summary>
    /// A day is a working day only if both its opening and closing times are non-empty; otherwise
    /// the whole day is treated as suspended.
    /// </summary>
    private bool IsWorking(DateTime dt)
    {
        string strOpen = GetOpenTime(dt);
        string strClose = GetCloseTime(dt);
        if (strOpen == "" || strClose == "")
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Rebuilds listSus for one request: out-of-hours spans from strBegin up to a horizon, plus
    /// recorded suspensions, merged into sorted, non-overlapping periods. An empty strBegin returns
    /// at once and leaves listSus as it was.
    /// </summary>
    private void LoadSus(string strReqId, string strSiteId, string strBegin)
    {
        if (strBegin == "")
        {
            return;
        }

        string strComName = UserDA.GetComNameFrmSiteId(strSiteId);
        string strWorkHr = "";
        DataSet dsSite = UserDA.GetSitesById(strSiteId);
        // Working hours come from the site's XML first, then the site's company, then the global
        // hours, taking the first one that is present and non-empty.
        if (dsSite == null || dsSite.Tables.Count <= 0 || dsSite.Tables[0].Rows.Count <= 0 || dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
        {
            DataSet dsCom = UserDA.GetCompanyInfo(strComName);
            if (dsCom == null || dsCom.Tables.Count <= 0 || dsCom.Tables[0].Rows.Count <= 0 || dsCom.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
            {
                xmlHours = UserDA.LoadGlobalHoursXML();
            }
            else
            {
                strWorkHr = dsCom.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
                xmlHours = new XmlDocument();
                // A null resolver stops the parser from fetching external resources referenced by
                // the stored XML.
                xmlHours.XmlResolver = null;
                xmlHours.LoadXml(strWorkHr);
            }
        }
        else
        {
            strWorkHr = dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
            xmlHours = new XmlDocument();
            xmlHours.XmlResolver = null;
            xmlHours.LoadXml(strWorkHr);
        }
        // Clearing the caches makes the next GetOpenTime or GetCloseTime call rebuild them from
        // the xmlHours just loaded, instead of using a previous row's site.
        htOpenHr = null;
        htCloseHr = null;

        listSus = new List<SusPeriod>();
        SusPeriod sp;
        DateTime dtBegin = DateTime.Parse(strBegin);
        // The horizon is now plus appescalationlimit months; a setting of "3" gives a point three
        // months ahead. The setting must parse as an integer.
        DateTime dtEnd = DateTime.Now.AddMonths(int.Parse(SysDA.GetSettingValue("appescalationlimit", Application)));
        // Same-day case: only one day's hours matter.
        if (DateTime.Compare(dtBegin.Date, dtEnd.Date) == 0)
        {
            if (!IsWorking(dtBegin))
            {
                sp = new SusPeriod(dtBegin, dtEnd);
                listSus.Add(sp);
            }
            else
            {
                string strSOpen = GetOpenTime(dtBegin);
                string strSClose = GetCloseTime(dtBegin);
                DateTime dtSOpen = DateTime.Parse(dtBegin.ToShortDateString() + " " + strSOpen);
                DateTime dtSClose = DateTime.Parse(dtBegin.ToShortDateString() + " " + strSClose);

                // With hours 09:00–17:00, a start at 07:00 and an end at 20:00 give two periods:
                // 07:00–09:00 and 17:00–20:00. An end before 09:00 gives one period covering the
                // whole span.
                if (DateTime.Compare(dtBegin, dtSOpen) < 0)
                {
                    if (DateTime.Compare(dtEnd, dtSOpen) < 0)
                    {
                        sp = new SusPeriod(dtBegin, dtEnd);
                        listSus.Add(sp);
                    }
                    else if (DateTime.Compare(dtEnd, dtSClose) > 0)
                    {
                        sp = new SusPeriod(dtBegin, dtSOpen);
                        listSus.Add(sp);

                        sp = new SusPeriod(dtSClose, dtEnd);
                        listSus.Add(sp);
                    }
                    else
                    {
                        sp = new SusPeriod(dtBegin, dtSOpen);
                        listSus.Add(sp);
                    }
                }
                else if (DateTime.Compare(dtBegin, dtSClose) < 0)
                {
                    if (DateTime.Compare(dtEnd, dtSClose) > 0)
                    {
                        sp = new SusPeriod(dtSClose, dtEnd);
                        listSus.Add(sp);
                    }
                    // else do nothing
                }
                else
                {
                    sp = new SusPeriod(dtBegin, dtEnd);
                    listSus.Add(sp);
                }
            }
        }
        else
        {
            // Multi-day case: iEsc is the number of calendar days between the two dates.
            // dtBeginTemp marks where the current open-ended gap started.
            TimeSpan ts = dtEnd.Date.Subtract(dtBegin.Date);
            int iEsc = ts.Days;

            DateTime dtBeginTemp;
            // The first day either starts a gap at the start time (non-working day, or after
            // closing) or at closing time (start before or during hours). A start before opening
            // also records start-to-open as its own period.
            if (!IsWorking(dtBegin))
            {
                dtBeginTemp = dtBegin;
            }
            else
            {
                string strSOpen = GetOpenTime(dtBegin);
                string strSClose = GetCloseTime(dtBegin);
                DateTime dtSOpen = DateTime.Parse(dtBegin.ToShortDateString() + " " + strSOpen);
                DateTime dtSClose = DateTime.Parse(dtBegin.ToShortDateString() + " " + strSClose);
                if (DateTime.Compare(dtBegin, dtSOpen) < 0)
                {
                    sp = new SusPeriod(dtBegin, dtSOpen);
                    listSus.Add(sp);
                    dtBeginTemp = dtSClose;
                }
                else if (DateTime.Compare(dtBegin, dtSClose) < 0)
                {
                    dtBeginTemp = dtSClose;
                }
                else
                {
                    dtBeginTemp = dtBegin;
                }
            }

            // Each day strictly between the first and last days closes the running gap at its
            // opening time and starts a new one at its closing time. Non-working days just extend
            // the gap, so a gap from Friday 17:00 across a weekend ends at Monday 09:00.
            for (int i = 1; i < iEsc; i++)
            {
                DateTime dtEsc = dtBegin.AddDays(i);
                if (IsWorking(dtEsc))
                {
                    string strEOpen = GetOpenTime(dtEsc);
                    string strEClose = GetCloseTime(dtEsc);
                    string strEscOpen = dtEsc.ToShortDateString() + " " + strEOpen;
                    string strEscClose = dtEsc.ToShortDateString() + " " + strEClose;
                    DateTime dtEOpen = DateTime.Parse(strEscOpen);
                    DateTime dtEClose = DateTime.Parse(strEscClose);
                    sp = new SusPeriod(dtBeginTemp, dtEOpen);
                    listSus.Add(sp);
                    dtBeginTemp = dtEClose;
                }
            }

            // end
            if (!IsWorking(dtEnd))
            {
                sp = new SusPeriod(dtBeginTemp, dtEnd);
                listSus.Add(sp);
            }
            else
            {
                string strEOpen = GetOpenTime(dtEnd);
                string strEClose = GetCloseTime(dtEnd);
                string strEscOpen = dtEnd.ToShortDateString() + " " + strEOpen;
                string strEscClose = dtEnd.ToShortDateString() + " " + strEClose;
                DateTime dtEOpen = DateTime.Parse(strEscOpen);
                DateTime dtEClose = DateTime.Parse(strEscClose);

                if (DateTime.Compare(dtEnd, dtEOpen) < 0)
                {
                    sp = new SusPeriod(dtBeginTemp, dtEnd);
                    listSus.Add(sp);
                }
                else if (DateTime.Compare(dtEnd, dtEClose) < 0)
                {
                    sp = new SusPeriod(dtBeginTemp, dtEOpen);
                    listSus.Add(sp);
                }
                else
                {
                    sp = new SusPeriod(dtBeginTemp, dtEOpen);
                    listSus.Add(sp);

                    sp = new SusPeriod(dtEClose, dtEnd);
                    listSus.Add(sp);
                }
            }
        }

        // Suspensions recorded for the request, site or company since the start are added. An
        // open-ended one runs to the horizon plus 1000 years and is flagged so the merge keeps it
        // open-ended.
        DataSet dsSus = UserDA.GetSuspension(strReqId, strSiteId, strComName, dtBegin, DateTime.Now);
        if (dsSus != null && dsSus.Tables.Count > 0)
        {
            foreach (DataRow dr in dsSus.Tables[0].Rows)
            {
                string strEnd = dr["sys_suspend_end"].ToString();
                if (strEnd == "")
                {
                    sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()), dtEnd.AddYears(1000), true);
                }
                else
                {
                    sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()), DateTime.Parse(dr["sys_suspend_end"].ToString()));
                }
                listSus.Add(sp);
            }
        }

        // The merge must run last, because the out-of-hours periods and the suspensions above can
        // overlap.
        MergeSusPrdList();
    }

    /// <summary>
    /// Periods that only touch also count as overlapping, because only a strict gap returns false.
    /// For example, 09:00–10:00 and 10:00–11:00 overlap.
    /// </summary>
    private bool SPOverlapped(SusPeriod spA, SusPeriod spB)
    {
        if (DateTime.Compare(spA.dtStart, spB.dtEnd) > 0 ||
            DateTime.Compare(spA.dtEnd, spB.dtStart) < 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Returns the union span, from the earlier start to the later end. If either input is
    /// open-ended, the result is too and takes that input's end, preferring spA's when both are.
    /// </summary>
    private SusPeriod MergeSP(SusPeriod spA, SusPeriod spB)
    {
        SusPeriod spRet = new SusPeriod();
        if (spA.bEndNull || spB.bEndNull)
        {
            spRet.bEndNull = true;
            if (spA.bEndNull)
            {
                spRet.dtEnd = spA.dtEnd;
            }
            else
            {
                spRet.dtEnd = spB.dtEnd;
            }
        }
        else
        {
            if (DateTime.Compare(spA.dtEnd, spB.dtEnd) < 0)
            {
                spRet.dtEnd = spB.dtEnd;
            }
            else
            {
                spRet.dtEnd = spA.dtEnd;
            }
            spRet.bEndNull = false;
        }

        if (DateTime.Compare(spA.dtStart, spB.dtStart) < 0)
        {
            spRet.dtStart = spA.dtStart;
        }
        else
        {
            spRet.dtStart = spB.dtStart;
        }

        return spRet;
    }

    /// <summary>
    /// Orders periods by start time only, for the final sort.
    /// </summary>
    private static int CompareSP(SusPeriod spA, SusPeriod spB)
    {
        return DateTime.Compare(spA.dtStart, spB.dtStart);
    }

    /// <summary>
    /// When period i overlaps a later period, both are removed and their union is appended. i is
    /// not advanced, so the element that moved into slot i is checked next. The loop ends once no
    /// pair overlaps, and the sort then orders the list by start.
    /// </summary>
    private void MergeSusPrdList()
    {
        for (int i = 0; i < listSus.Count; )
        {
            SusPeriod spA = listSus.ElementAt(i);
            bool bOverlapped = false;
            for (int j = i + 1; j < listSus.Count; j++)
            {
                SusPeriod spB = listSus.ElementAt(j);
                if (SPOverlapped(spA, spB))
                {
                    SusPeriod spTmp = MergeSP(spA, spB);
                    listSus.Remove(spA);
                    listSus.Remove(spB);
                    listSus.Add(spTmp);
                    bOverlapped = true;
                    break;
                }
            }

            if (!bOverlapped)
            {
                i++;
            }
        }

        listSus.Sort(CompareSP);
    }

    /// <summary>
    /// Raised by the confirmation dialog after a "warn" result. It repeats the existence, status,
    /// class, owner and spawn checks on the id saved in ViewState, but not the open-action check
    /// the user has just confirmed.
    /// </summary>
    protected void imgCloseReq_Click(object sender, ImageClickEventArgs e)
    {
        string strReqId = ViewState["sys_request_id"].ToString();

        // check if the request exists
        DataSet dsReqInfo = RequestDA.GetReqFullInfoById(strReqId);
        if (dsReqInfo == null || dsReqInfo.Tables.Count <= 0 || dsReqInfo.Tables[0].Rows.Count <= 0)
        {
            ShowMsg("No " + Application["apprequestterm"] + " found.");
            return;
        }
        DataRow drReq = dsReqInfo.Tables[0].Rows[0];
        if (drReq["sys_requeststatus"].ToString() == "0")
        {
            ShowMsg("You cannot change a closed " + Application["apprequestterm"] + ".");
            return;
        }
        if (drReq["sys_requestclass_id"].ToString() == ddReqClass.SelectedValue)
        {
            ShowMsg("The " + Application["apprequestterm"] + " is already at the specified " + Application["apprequestterm"] + " Class.");
            return;
        }
        if (SysDA.GetSettingValue("appclosebyowner", Application) == "true" && drReq["sys_ownedby"].ToString() != Session["User"].ToString())
        {
            ShowMsg("Sorry, " + Application["apprequestterm"] + "s can only be closed by the owner.");
            return;
        }
        if (SysDA.GetSettingValue("requestspawnclose", Application) == "" && drReq["spawncount"].ToString() != "0")
        {
            ShowMsg("You cannot close this " + Application["apprequestterm"] + " as it contains spawned " + Application["apprequestterm"] + "s that are not yet closed.");
            return;
        }

        // Same order as the Close path in imgSave_Click: copy, set the class on the copy, close
        // the original, then redirect to the copy.
        string strNewReqId = RequestDA.CopyReq(strReqId, true, true, true, Session["User"].ToString());
        RequestDA.SetReqClass(strNewReqId, ddReqClass.SelectedValue, drReq["sys_requesttype_id"].ToString());

        // close the request
        CloseRequest(strReqId); 

        Response.Redirect("ReqInfo.aspx?sys_request_id=" + strNewReqId);
    }
}
