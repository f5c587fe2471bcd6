/*
 * Lets a signed-in user move one problem, identified by the numeric sys_problem_id query value
 * kept in view state, to a different status, and applies the effects of that move. Page_Load fills
 * the status and linked-request drop-downs. imgSaveStatus_Click chooses between closing,
 * suspending and a plain change, and stops at a dialog whenever a warning or confirmation is
 * needed; the dialog buttons then come back in through imgCloseProblem_Click, imgClsLnkReq_Click
 * or imgChgStatus_Click. Closing stamps the completion time and durations, writes an audit row,
 * sends the configured emails and may close the problem's open linked requests through
 * CloseRequest. Durations and escalation times are measured against a list of off-hours and
 * suspended periods that LoadSus builds and merges into sorted, disjoint spans.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Data.Odbc;

public partial class ProblemChgStatus : System.Web.UI.Page {
    public string strBackImg = "";
    public string strNewPK = "";

    /// <summary>
    /// Problem form layout parsed while closing; its child elements marked closereq="true" name
    /// problem columns that must be filled before a close.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Cache of the problem row, filled once by GetProblemValue; database updates made later in the
    /// same request are not reflected in it.
    /// </summary>
    public DataSet dsProblemValue;
    /// <summary>
    /// Current user's row, loaded by MyInit on every request and read through GetUserVal.
    /// </summary>
    public DataSet dsUser;
    /// <summary>
    /// Set of open problem status ids, built lazily by IsStatusOpen; only the presence of a key
    /// matters, not its value.
    /// </summary>
    public Hashtable htOpenStatus;
    /// <summary>
    /// Set of open request status ids, built lazily by IsReqStatusOpen.
    /// </summary>
    public Hashtable htReqOpenStatus;
    /// <summary>
    /// Maps each status id to its display name; MyInit rebuilds it on every request, and it is used
    /// to format audit values as "id - name".
    /// </summary>
    public Hashtable htStatus;
    /// <summary>
    /// Off-hours and suspended spans produced by LoadSus and handed to the duration and escalation
    /// calculations; it holds only the result of the most recent LoadSus call.
    /// </summary>
    List<SusPeriod> listSus;
    /// <summary>
    /// Working-hours XML chosen by the most recent LoadSus call.
    /// </summary>
    private XmlDocument xmlHours;
    /// <summary>
    /// Opening and closing time text keyed by day; LoadSus sets both tables to null so the next
    /// lookup rebuilds them from the new hours XML.
    /// </summary>
    private Hashtable htOpenHr;
    private Hashtable htCloseHr;

    public string strClientIDs;


    private void Page_Init() {
    }

    /// <summary>
    /// Runs LayUtil.CheckLoginUser on every request, then prepares the controls on first load only.
    /// MyInit runs on postbacks too, because the lookups it fills are plain fields that do not
    /// survive between requests.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {

        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack) {

            // The whole page is refused with an empty response unless the apprpclevel setting is
            // exactly "true".
            if(SysDA.GetSettingValue("apprpclevel", Application) != "true") {
                Response.End();
                return;
            }

            // SaveQueryStr must run before any GetProblemValue call, because that method reads the
            // problem id from view state.
            SaveQueryStr();
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogProblemStatus.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogProblemSuspension.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogClsReq.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogClsReq.Header.CaptionText = "Close Problem";
            lbTTL.Text = "Change Problem Status";
            lbLinkedReq.Text = "Linked Request";
            // The order of these three items matters: CloseProblem tests SelectedItemIndex, where
            // 0 leaves linked requests open, 1 closes them, and 2 closes them and copies the
            // problem solution.
            Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("Leave Open", "open"); 
            ddLinkedReq.Items.Add(item);
            item = new Infragistics.Web.UI.ListControls.DropDownItem("Close", "close"); 
            ddLinkedReq.Items.Add(item);
            item = new Infragistics.Web.UI.ListControls.DropDownItem("Close and Copy Solution", "closecopy"); 
            ddLinkedReq.Items.Add(item);
            ddLinkedReq.SelectedItemIndex = 0;


            // The problem's current status is left out of the list so that only a different status
            // can be picked; if it is the only status, the list stays empty and nothing is
            // selected.
            string strOldStatus = GetProblemValue("sys_problem_status");
            DataSet ds = LibProblemStatusDA.GetStatusList("");
            if (ds != null && ds.Tables.Count > 0) {
                foreach (DataRow dr in ds.Tables[0].Rows) {
                    if (dr["sys_problem_status_id"].ToString() != strOldStatus) {
                        item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_problem_status"].ToString(), dr["sys_problem_status_id"].ToString());
                        this.ddStatus.Items.Add(item);
                    }
                }
                if (this.ddStatus.Items.Count != 0) {
                    ddStatus.SelectedItemIndex = 0;
                }
            }

            LayUtil.SetFont(form1, Application);
        }

        MyInit();
    }

    /// <summary>
    /// Stores the problem id in view state so it survives postbacks; a non-numeric id ends the
    /// response at once, before any database lookup uses it.
    /// </summary>
    private void SaveQueryStr() {
        this.ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        if (!LayUtil.IsNumeric(this.ViewState["sys_problem_id"].ToString())) {
            Response.End();
        }
    }

    private void MyInit() {
        dsUser = UserDA.GetUserInfo(Session["User"].ToString());

        // Called only to fill the dsProblemValue cache; its return value is discarded.
        GetProblemValue("sys_problem_status");
        htStatus = new Hashtable();
        DataSet ds = LibProblemStatusDA.GetStatusList("");
        if (ds != null && ds.Tables.Count > 0) {
            foreach (DataRow dr in ds.Tables[0].Rows) {
                // Hashtable.Add throws on a repeated key, so each status id in the list must be
                // unique.
                htStatus.Add(dr["sys_problem_status_id"].ToString(), dr["sys_problem_status"].ToString());
            }
        }
    }

    /// <summary>
    /// Shows a centered message dialog with the given text; callers return right after, so the page
    /// renders with the dialog instead of redirecting.
    /// </summary>
    private void ShowMsg(string strMsg) {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    /// <summary>
    /// Completes a request and, depending on the requestspawnclose setting, the requests related to
    /// it, and may then create a survey. Returns false without changing anything when the setting
    /// is empty and the request has spawned children, or when no request data comes back; otherwise
    /// returns true.
    /// </summary>
    private bool CloseRequest(string strReqId) {
        string strCloseChild = SysDA.GetSettingValue("requestspawnclose", Application);
        if (strCloseChild == "") {
            DataSet dsChild = RequestDA.GetSpawnReq(strReqId);
            if (dsChild != null && dsChild.Tables.Count > 0 && dsChild.Tables[0].Rows.Count > 0) {
                return false;
            }
        }

        DataSet dsReq = new DataSet();
        // Only the exact text "Allow (Do Not Close Children)" passes false to GetAllReq2Close; any
        // other value, including an empty one when there are no children, passes true.
        if(strCloseChild == "Allow (Do Not Close Children)"){
            dsReq = RequestDA.GetAllReq2Close(strReqId, false);
        } else {
            dsReq = RequestDA.GetAllReq2Close(strReqId, true);
        }


        // A null result or a result without tables ends the method with false before any request
        // is changed.
        if (dsReq == null || dsReq.Tables.Count <= 0) {
            return false;
        }

        string strSolution = "";
        // With a single row there is no other request to copy to, so strSolution stays empty.
        if (dsReq.Tables[0].Rows.Count > 1) {
            foreach (DataRow dr in dsReq.Tables[0].Rows) { //copy solution
                if (dr["sys_request_id"].ToString() == strReqId) {
                    strSolution = dr["sys_solutiondesc"].ToString();
                }
            }
        }

        // strSuspended compares the resolve deadline with the current time: a deadline at or after
        // now gives "1", an earlier one gives "-1", and an empty one gives "0". For example, a
        // deadline of 14:00 checked at 13:30 gives "1".
        foreach (DataRow dr in dsReq.Tables[0].Rows) {
            string strSuspended = "0";
            if (dr["sys_resolve"].ToString() != "") {
                DateTime dtResolve = DateTime.Parse(dr["sys_resolve"].ToString());
                if (DateTime.Compare(dtResolve, DateTime.Now) >= 0) {
                    strSuspended = "1";
                } else {
                    strSuspended = "-1";
                }
            }


            // Rows with a link type set keep their own solution; only unlinked rows other than the
            // given request receive the copied one.
            if (dr["sys_request_id"].ToString() != strReqId && dr["sys_requestlinktype"].ToString() == "") { // close child req
                RequestDA.UpdReqSolution(dr["sys_request_id"].ToString(), strSolution);
            }

            // LoadSus replaces listSus with the spans for this row's site and start date, so it
            // must run before GetReqDuration reads the list; the 24-hour figure is computed
            // without listSus.
            LoadSus(dr["sys_request_id"].ToString(), dr["sys_siteid"].ToString(), dr["sys_requestdate"].ToString());
            int iActMinutes = (int)RequestDA.GetReqDuration(dr["sys_requestdate"].ToString(), DateTime.Now, listSus);
            string strDurationMin = iActMinutes.ToString();
            string strDurationMin24 = ((int)RequestDA.GetReqDuration24Min(dr["sys_requestdate"].ToString(), DateTime.Now)).ToString();


            string strOldStatus = dr["sys_requeststatus"].ToString();
            // Rows already in a closed status are skipped entirely: no completion, no audit and no
            // email.
            if (IsReqStatusOpen(strOldStatus)) {

                RequestDA.UpdReqComplete(dr["sys_request_id"].ToString(), "0", DateTime.Now, strDurationMin, strDurationMin24, strSuspended);

                //audit
                string strNewStatus = ddStatus.SelectedValue;
                // The audit text pairs each status id with its name from htStatus, for example "3
                // - Closed"; an id that is missing from htStatus gives just "3 - ".
                string strNewReqStatus = strNewStatus + " - " + htStatus[strNewStatus];
                string strOldReqStatus = strOldStatus + " - " + htStatus[strOldStatus];
                RequestDA.InsReqAudit(dr["sys_request_id"].ToString(), DateTime.Now, (string)Session["User"], "Status Changed", "sys_requeststatus", strOldReqStatus, strNewReqStatus);

                // The close email and the change-status email to the end user are alternatives:
                // the change-status email is considered only when the close flag is not "true". A
                // message goes out only if the end user exists and has a non-empty address, and
                // the signature setting decides whether the acting user's name is passed to
                // SendOutEmail.
                if (SysDA.GetSettingValue("appemailcloseenduserflag", Application) == "true") { //send email
                    string strEUser = dr["sys_eusername"].ToString();
                    if (strEUser != "") {
                        DataSet dsEUser = UserDA.GetEUserInfo(strEUser);
                        if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0) {
                            string strTo = dsEUser.Tables[0].Rows[0]["sys_email"].ToString();
                            if (strTo != "") {
                                string strByUser = "";
                                if (SysDA.GetSettingValue("appemailcloseenduserflagsignature", Application) == "true") { //send email
                                    strByUser = Session["User"].ToString();
                                }
                                LayUtil.SendOutEmail(Application, "req_close_enduser", strTo, "", strEUser, "request", dr["sys_request_id"].ToString(), dr["sys_requestclass_id"].ToString(), 
										RequestDA.GetReqMailCmd(dr["sys_request_id"].ToString()), strByUser);
                            }
                        }
                    }
                } else if (SysDA.GetSettingValue("appemailchangestatusenduserflag", Application) == "true") {
                    string strEUser = dr["sys_eusername"].ToString();
                    if (strEUser != "") {
                        DataSet dsEUser = UserDA.GetEUserInfo(strEUser);
                        if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0) {
                            string strTo = dsEUser.Tables[0].Rows[0]["sys_email"].ToString();
                            if (strTo != "") {
                                string strByUser = "";
                                if (SysDA.GetSettingValue("appemailchangestatusenduserflagsignature", Application) == "true") {
                                    strByUser = Session["User"].ToString();
                                }
                                LayUtil.SendOutEmail(Application, "req_changestatus_enduser", strTo, "", strEUser, "request", dr["sys_request_id"].ToString(), dr["sys_requestclass_id"].ToString(), 
										RequestDA.GetReqMailCmd(dr["sys_request_id"].ToString()), strByUser);
                            }
                        }
                    }
                }
                // Group mail follows the same either-or rule and sends one message per group
                // member who has a non-empty address.
                if (SysDA.GetSettingValue("appemailcloseusergroupflag", Application) == "true") {
                    string strAsgGrp = dr["sys_assignedtoanalgroup"].ToString();
                    if (strAsgGrp != "") {
                        DataSet dsGrpUser = UserDA.GetUserInGrpFullInfo(strAsgGrp);
                        if (dsGrpUser != null && dsGrpUser.Tables.Count > 0 && dsGrpUser.Tables[0].Rows.Count > 0) {
                            foreach (DataRow drGrpUser in dsGrpUser.Tables[0].Rows) {
                                string strGrpUserTo = drGrpUser["sys_email"].ToString();
                                if (strGrpUserTo != "") {
                                    LayUtil.SendOutEmail(Application, "req_close_usergroup", strGrpUserTo, drGrpUser["sys_username"].ToString(), "", 
                                        "request", dr["sys_request_id"].ToString(), dr["sys_requestclass_id"].ToString(), RequestDA.GetReqMailCmd(dr["sys_request_id"].ToString()));
                                }
                            }
                        }
                    }
                } else if(SysDA.GetSettingValue("appemailchangestatususergroupflag", Application) == "true") { //send email to user group
                    string strAsgGrp = dr["sys_assignedtoanalgroup"].ToString();
                    if (strAsgGrp != "") {
                        DataSet dsGrpUser = UserDA.GetUserInGrpFullInfo(strAsgGrp);
                        if (dsGrpUser != null && dsGrpUser.Tables.Count > 0 && dsGrpUser.Tables[0].Rows.Count > 0) {
                            foreach (DataRow drGrpUser in dsGrpUser.Tables[0].Rows) {
                                string strGrpUserTo = drGrpUser["sys_email"].ToString();
                                if (strGrpUserTo != "") {
                                    LayUtil.SendOutEmail(Application, "req_changestatus_usergroup", strGrpUserTo, drGrpUser["sys_username"].ToString(), "", "request", strReqId, dr["sys_requestclass_id"].ToString(), 
                                        RequestDA.GetReqMailCmd(strReqId));
                                }
                            }
                        }
                    }
                }
            }
        }

        // After the close loop, the survey step runs once for the given request, however many rows
        // were closed.
        DataSet dsReqVal = RequestDA.GetReqById(strReqId);
        string surveyInterval = SysDA.GetSettingValue("surveyinterval", Application);
        // A surveyinterval of "0" or "-1" turns surveys off. Otherwise a survey is created once
        // the count of requests since the last surveyed one reaches the interval, and a
        // non-numeric interval becomes 0, so every call qualifies. For example, with an interval
        // of 5, a count of 4 sends nothing and a count of 5 does.
        if (surveyInterval != "0" && surveyInterval != "-1") {
            string lastReqId = "";
            // With no previous survey, GetReqSinceLastSur is passed an empty id and the current
            // time.
            DateTime lastClsDate = DateTime.Now;
            DataSet dsLastSur = RequestDA.GetLastSurReq();
            if (dsLastSur != null && dsLastSur.Tables.Count > 0 && dsLastSur.Tables[0].Rows.Count > 0) {
                lastReqId = dsLastSur.Tables[0].Rows[0]["sys_request_id"].ToString();
                lastClsDate = DateTime.Parse(dsLastSur.Tables[0].Rows[0]["sys_requestclosedate"].ToString());
            }
            int iReqSinceLast = 0;
            DataSet dsReqCnt = RequestDA.GetReqSinceLastSur(lastReqId, lastClsDate);
            if (dsReqCnt != null && dsReqCnt.Tables.Count > 0 && dsReqCnt.Tables[0].Rows.Count > 0) {
                iReqSinceLast = int.Parse(dsReqCnt.Tables[0].Rows[0]["reqcount"].ToString());
            }
            int iInt = 0;
            if (LayUtil.IsNumeric(surveyInterval)) {
                iInt = int.Parse(surveyInterval);
            }
            if (iReqSinceLast >= iInt) {
                // The survey is blocked if either the request's own sys_blocksurvey or the one
                // returned with its end user is "1".
                bool bNoSurvey = false;
                if (dsReqVal.Tables[0].Rows[0]["sys_blocksurvey"].ToString() == "1") {
                    bNoSurvey = true;
                }
                DataSet dsReqwEUSER = RequestDA.GetReqWithEUser(strReqId);
                if (dsReqwEUSER != null && dsReqwEUSER.Tables.Count > 0 && dsReqwEUSER.Tables[0].Rows.Count > 0) {
                    if (dsReqwEUSER.Tables[0].Rows[0]["sys_blocksurvey"].ToString() == "1") {
                        bNoSurvey = true;
                    }
                }
                if (!bNoSurvey) {
                    // The email is attempted only when InsSurvey reports success and the survey
                    // email flag is on. It refers to the newest survey id and is skipped if that
                    // id is empty or the end user's own block flag is "1".
                    if (RequestDA.InsSurvey(DateTime.Now, strReqId) && SysDA.GetSettingValue("appemailendusersurveyflag", Application) == "true") {
                        string strEUser = dsReqVal.Tables[0].Rows[0]["sys_eusername"].ToString();
                        if (strEUser != "") {
                            DataSet dsEUser = UserDA.GetEUserInfo(strEUser);
                            if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0) {
                                string strTo = dsEUser.Tables[0].Rows[0]["sys_email"].ToString();
                                if (strTo != "") {
                                    string strSurveyId = RequestDA.GetMaxSurveyId();
                                    string strBlockSurvey = dsEUser.Tables[0].Rows[0]["sys_blocksurvey"].ToString();
                                    if(strSurveyId != "" && strBlockSurvey != "1"){
                                        LayUtil.SendOutEmail(Application, "survey", strTo, "", strEUser, "request", strReqId, dsReqVal.Tables[0].Rows[0]["sys_requestclass_id"].ToString(), RequestDA.GetReqSurveyMailCmd(strSurveyId));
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
    /// Returns one column of the current user's row as text, or "" when the row is missing or the
    /// column does not exist, since the indexer's exception is swallowed.
    /// </summary>
    public string GetUserVal(string strField) {
        if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0) {
            return "";
        } else {
            try {
                return dsUser.Tables[0].Rows[0][strField].ToString();
            } catch {
                return "";
            }
        }
    }

    /// <summary>
    /// Returns one problem field as text, loading the full problem row on the first call in each
    /// request. Missing data, an unknown column or any exception while reading gives "", so callers
    /// cannot tell an empty field from an absent one.
    /// </summary>
    public string GetProblemValue(string strField) {
        if (dsProblemValue == null) {
            dsProblemValue = ProblemDA.GetProblemFullInfoById(this.ViewState["sys_problem_id"].ToString());
        }
        if (dsProblemValue == null || dsProblemValue.Tables.Count <= 0 || dsProblemValue.Tables[0].Rows.Count <= 0) {
            return "";
        } else {
            try {
                DataRow dr = dsProblemValue.Tables[0].Rows[0];
                string strResult = dr[strField].ToString();
                return strResult;
            } catch {
                return "";
            }
        }
    }

    /// <summary>
    /// Validates a duration string. When statsdurationdisplay is "decimal", empty or numeric text
    /// passes. Otherwise the text must have two space-separated parts, hours ending in "hr" and
    /// minutes ending in "m" with a value below 60, and empty text fails. For example, "5hr 30m"
    /// passes, while "5hr 75m" and "5:30" fail.
    /// </summary>
    private bool CheckDuration(string strVal) {
        bool bOK = true;
        string strDurPeriod = SysDA.GetSettingValue("statsdurationdisplay", Application);
        if (strDurPeriod == "decimal") {
            if (strVal != "" && !LayUtil.IsNumeric(strVal)) {
                bOK = false;
            }
        } else if (strVal != "") {
            for (int i = 0; i < strVal.Length; i++) {
                string[] time = strVal.Split(' ');
                if (time.Length == 2) {
                    string strTmp = time.ElementAt(0);
                    if (strTmp.Substring(strTmp.Length - 2).ToLower() == "hr") {
                        if (!LayUtil.IsNumeric(strTmp.Substring(0, strTmp.Length - 2))) {
                            bOK = false;
                        }
                    } else {
                        bOK = false;
                    }
                    string strTmp2 = time.ElementAt(1);
                    if (strTmp2.Substring(strTmp2.Length - 1).ToLower() == "m") {
                        string strTmp3 = strTmp2.Substring(0, strTmp2.Length - 1);
                        if (LayUtil.IsNumeric(strTmp3)) {
                            int strTmpInt = int.Parse(strTmp3);
                            if (strTmpInt >= 60) {
                                bOK = false;
                            }
                        } else {
                            bOK = false;
                        }
                    } else {
                        bOK = false;
                    }
                } else {
                    bOK = false;
                }
            }
        } else {
            bOK = false;
        }
        return bOK;
    }

    /// <summary>
    /// Maps the day to a number as text, Monday "1" through Sunday "7", matching the open1..open7
    /// and close1..close7 keys of the hours XML.
    /// </summary>
    private string GetWeekDayNum(DateTime dt) {
        string strWeekday = "";
        switch (dt.DayOfWeek.ToString()) {
            case "Monday": strWeekday = "1"; break;
            case "Tuesday": strWeekday = "2"; break;
            case "Wednesday": strWeekday = "3"; break;
            case "Thursday": strWeekday = "4"; break;
            case "Friday": strWeekday = "5"; break;
            case "Saturday": strWeekday = "6"; break;
            case "Sunday": strWeekday = "7"; break;
            default: strWeekday = "7"; break;
        }
        return strWeekday;
    }

    /// <summary>
    /// Expects elements open1..open7 and close1..close7 in the hours XML. A missing element makes
    /// Item(0) null and throws. The tables are built on first use after each LoadSus loads the
    /// hours XML.
    /// </summary>
    private void PrePareHrHash() {
        htOpenHr = new Hashtable();
        htCloseHr = new Hashtable();
        for (int i = 1; i < 8; i++) {
            string strOpen = "open" + i.ToString();
            string strClose = "close" + i.ToString();
            htOpenHr.Add(strOpen, xmlHours.DocumentElement.GetElementsByTagName(strOpen).Item(0).InnerText);
            htCloseHr.Add(strClose, xmlHours.DocumentElement.GetElementsByTagName(strClose).Item(0).InnerText);
        }
    }

    /// <summary>
    /// Returns the opening time text for dt's weekday, rebuilding the tables first if LoadSus has
    /// cleared them; a day with no entry gives "".
    /// </summary>
    private string GetOpenTime(DateTime dt) {
        if (htOpenHr == null) {
            PrePareHrHash();
        }
        string strWeekday = "open" + GetWeekDayNum(dt);
        if (htOpenHr[strWeekday] != null) {
            return htOpenHr[strWeekday].ToString();
        } else {
            return "";
        }
    }

    /// <summary>
    /// Returns the closing time text for dt's weekday in the same way, using the close keys.
    /// </summary>
    private string GetCloseTime(DateTime dt) {
        if (htCloseHr == null) {
            PrePareHrHash();
        }
        string strWeekday = "close" + GetWeekDayNum(dt);
        if (htCloseHr[strWeekday] != null) {
            return htCloseHr[strWeekday].ToString();
        } else {
            return "";
        }
    }

    /// <summary>
    /// A day counts as working only when both its opening and closing texts are non-empty, so an
    /// element that is present but has empty text marks a day off.
    /// </summary>
    private bool IsWorking(DateTime dt) {
        string strOpen = GetOpenTime(dt);
        string strClose = GetCloseTime(dt);
        if (strOpen == "" || strClose == "") {
            return false;
        } else {
            return true;
        }
    }

    /// <summary>
    /// Rebuilds listSus as the periods that must not count toward elapsed time for one record, from
    /// strBegin to the current time plus appescalationlimit months. These are the off-hours between
    /// working periods, days off, and stored suspensions. An empty strBegin returns at once and
    /// leaves listSus as it was.
    /// </summary>
    private void LoadSus(string strReqId, string strSiteId, string strBegin) {
        if (strBegin == "") {
            return;
        }
        //work hours info
        string strCom = UserDA.GetComNameFrmSiteId(strSiteId);
        string strWorkXml = "";
        // A site with non-empty working-hours XML overrides its company, and a company with
        // non-empty XML overrides the global hours; a missing company row also falls back to the
        // global hours.
        DataSet dsSite = UserDA.GetSitesById(strSiteId);
        if (dsSite != null && dsSite.Tables.Count > 0 && dsSite.Tables[0].Rows.Count > 0 && dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() != "") {
            strWorkXml = dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
            xmlHours = new XmlDocument();
            // Setting XmlResolver to null stops LoadXml from resolving external resources
            // referenced in the stored text.
            xmlHours.XmlResolver = null;
            xmlHours.LoadXml(strWorkXml);
        } else {
            DataSet dsCom = UserDA.GetCompanyInfo(strCom);
            if (dsCom != null && dsCom.Tables.Count > 0 && dsCom.Tables[0].Rows.Count > 0) {
                if (dsCom.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() != "") {
                    strWorkXml = dsCom.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
                    xmlHours = new XmlDocument();
                    xmlHours.XmlResolver = null;
                    xmlHours.LoadXml(strWorkXml);
                }else{
                    xmlHours = UserDA.LoadGlobalHoursXML();
                }
            }else{
                xmlHours = UserDA.LoadGlobalHoursXML();
            }
        }

        // The per-day tables must be cleared whenever xmlHours changes; otherwise a second call
        // for another site would keep answering with the earlier site's hours.
        htOpenHr = null;
        htCloseHr = null;
        listSus = new List<SusPeriod>();
        SusPeriod sp;

        //work hours
        DateTime dtBegin = DateTime.Parse(strBegin);
        // The window ends appescalationlimit months after now; the setting must parse as an
        // integer, or int.Parse throws.
        DateTime dtEnd = DateTime.Now.AddMonths(int.Parse(SysDA.GetSettingValue("appescalationlimit", Application)));
        
        // On a single day, a day off suspends the whole window, while a working day adds only the
        // parts before opening and after closing. For example, with hours 09:00 to 17:00, a begin
        // of 08:00 and an end of 18:00 give the spans 08:00-09:00 and 17:00-18:00.
        if (DateTime.Compare(dtBegin.Date, dtEnd.Date) == 0) { //begin date is same as end date
            if (!IsWorking(dtBegin)) { //day off
                sp = new SusPeriod(dtBegin, dtEnd);
                listSus.Add(sp);
            } else { //work day
                string strOpen = GetOpenTime(dtBegin);
                string strClose = GetCloseTime(dtBegin);
                // The opening and closing texts are appended to the short date and parsed, so they
                // must be time text that DateTime.Parse accepts in the current culture.
                DateTime dtOpen = DateTime.Parse(dtBegin.ToShortDateString() + " " + strOpen);
                DateTime dtClose = DateTime.Parse(dtBegin.ToShortDateString() + " " + strClose);
                if (DateTime.Compare(dtBegin, dtOpen) < 0) { //in morning
                    if (DateTime.Compare(dtEnd, dtOpen) < 0) { //finish in morning
                        sp = new SusPeriod(dtBegin, dtEnd);
                        listSus.Add(sp);
                    } else if (DateTime.Compare(dtEnd, dtClose) > 0) { //finish in evening
                        sp = new SusPeriod(dtBegin, dtOpen);
                        listSus.Add(sp);
                        sp = new SusPeriod(dtClose, dtEnd);
                        listSus.Add(sp);
                    } else { //finish in work hours
                        sp = new SusPeriod(dtBegin, dtOpen);
                        listSus.Add(sp);
                    }
                } else if (DateTime.Compare(dtBegin, dtClose) < 0) { //in work hours
                   if (DateTime.Compare(dtEnd, dtClose) > 0) { //finish in evening
                        sp = new SusPeriod(dtClose, dtEnd);
                        listSus.Add(sp);
                    }
                } else { //in evening
                    sp = new SusPeriod(dtBegin, dtEnd);
                    listSus.Add(sp);
                }
            }
        } else { //crosses days
            // Across days, dtSusBGreg marks where the current off period began, and each working
            // day ends that period at its opening time. iDays counts the calendar days between the
            // two dates, so the loop visits only the days strictly between them.
            TimeSpan span = (dtEnd.Date).Subtract((dtBegin.Date));
            int iDays = span.Days;

            // Every branch below overwrites this initial value.
            DateTime dtSusBGreg = DateTime.Now;
            if (!IsWorking(dtBegin)) { //day off
                dtSusBGreg = dtBegin;
            } else { //work day
                string strOpen = GetOpenTime(dtBegin);
                string strClose = GetCloseTime(dtBegin);
                DateTime dtOpen = DateTime.Parse(dtBegin.ToShortDateString() + " " + strOpen);
                DateTime dtClose = DateTime.Parse(dtBegin.ToShortDateString() + " " + strClose);
                // A start before opening adds the morning gap at once and resumes the off period
                // at that day's close; a start within hours resumes at close; a start after close,
                // or on a day off, begins the off period at the start itself.
                if (DateTime.Compare(dtBegin, dtOpen) < 0) { //in morning
                    sp = new SusPeriod(dtBegin, dtOpen);
                    listSus.Add(sp);
                    dtSusBGreg = dtClose;
                } else if (DateTime.Compare(dtBegin, dtClose) < 0) { //in work hours
                    dtSusBGreg = dtClose;
                } else { //in evening
                    dtSusBGreg = dtBegin;
                }
            }

            // Example with hours 09:00 to 17:00 on weekdays: begin Monday 10:00, end Wednesday
            // 12:00. The first day sets dtSusBGreg to Monday 17:00, Tuesday adds Monday 17:00 to
            // Tuesday 09:00 and moves the marker to Tuesday 17:00, and the last day adds Tuesday
            // 17:00 to Wednesday 09:00. Days off in between add nothing, so their time stays
            // inside the open span.
            for (int i = 1; i < iDays; i++) { //period days
                DateTime dtTmp = dtBegin.AddDays(i);
                if (IsWorking(dtTmp)) {
                    string strOpen = GetOpenTime(dtTmp);
                    string strClose = GetCloseTime(dtTmp);
                    DateTime dtTmpOpen = DateTime.Parse(dtTmp.ToShortDateString() + " " + strOpen);
                    DateTime dtTmpClose = DateTime.Parse(dtTmp.ToShortDateString() + " " + strClose);
                    sp = new SusPeriod(dtSusBGreg, dtTmpOpen);
                    listSus.Add(sp);
                    dtSusBGreg = dtTmpClose;
                }
            }

            // The last day ends the open span: on a day off, or before opening, at dtEnd itself;
            // within hours at that day's opening; after close it ends at opening and also adds the
            // evening from closing to dtEnd.
            if (!IsWorking(dtEnd)) { //day off
                sp = new SusPeriod(dtSusBGreg, dtEnd);
                listSus.Add(sp);
            } else { //work day
                string strOpen = GetOpenTime(dtEnd);
                string strClose = GetCloseTime(dtEnd);
                DateTime dtEOpen = DateTime.Parse(dtEnd.ToShortDateString() + " " + strOpen);
                DateTime dtEClose = DateTime.Parse(dtEnd.ToShortDateString() + " " + strClose);
                if (DateTime.Compare(dtEnd, dtEOpen) < 0) { //in morning
                    sp = new SusPeriod(dtSusBGreg, dtEnd);
                    listSus.Add(sp);
                } else if (DateTime.Compare(dtEnd, dtEClose) < 0) { //in work hours
                    sp = new SusPeriod(dtSusBGreg, dtEOpen);
                    listSus.Add(sp);
                } else { //in evening
                    sp = new SusPeriod(dtSusBGreg, dtEOpen);
                    listSus.Add(sp);
                    sp = new SusPeriod(dtEClose, dtEnd);
                    listSus.Add(sp);
                }
            }
        }

        //suspension
        DataSet dsSuspension = UserDA.GetSuspension(strReqId, strSiteId, strCom, dtBegin, DateTime.Now);
        // Stored suspensions are added on top of the working-hours spans. A suspension without an
        // end date runs to dtEnd plus 1000 years and is flagged open-ended, and MergeSP keeps that
        // flag when it absorbs other spans.
        if (dsSuspension != null && dsSuspension.Tables.Count > 0) {
            foreach (DataRow dr in dsSuspension.Tables[0].Rows) {
                string strSusEnd = dr["sys_suspend_end"].ToString();
                if (strSusEnd == "") { //suspend without end date
                    sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()), dtEnd.AddYears(1000), true);
                } else {
                    sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()), DateTime.Parse(dr["sys_suspend_end"].ToString()));
                }
                listSus.Add(sp);
            }
        }

        // Merging is needed because suspensions can overlap the off-hours spans and each other;
        // the merged list comes back sorted by start.
        MergeSusPrdList();
    }

    /// <summary>
    /// Endpoints are inclusive: a span ending at 17:00 and one starting at 17:00 count as
    /// overlapping and are merged into one.
    /// </summary>
    private bool SPOverlapped(SusPeriod spA, SusPeriod spB) {
        if (DateTime.Compare(spA.dtStart, spB.dtEnd) > 0 || DateTime.Compare(spA.dtEnd, spB.dtStart) < 0) {
            return false;
        } else {
            return true;
        }
    }

    /// <summary>
    /// Builds the union of two overlapping spans from the earlier start and the later end. If
    /// either span is open-ended, the result is too and takes that span's end (spA's when both
    /// are), without comparing the ends.
    /// </summary>
    private SusPeriod MergeSP(SusPeriod spA, SusPeriod spB) {
        SusPeriod sp = new SusPeriod();
        if (spA.bEndNull || spB.bEndNull) {
            sp.bEndNull = true;
            if (spA.bEndNull) {
                sp.dtEnd = spA.dtEnd;
            } else {
                sp.dtEnd = spB.dtEnd;
            }
        } else {
            if (DateTime.Compare(spA.dtEnd, spB.dtEnd) < 0) {
                sp.dtEnd = spB.dtEnd;
            } else {
                sp.dtEnd = spA.dtEnd;
            }
            sp.bEndNull = false;
        }
        if (DateTime.Compare(spA.dtStart, spB.dtStart) < 0) {
            sp.dtStart = spA.dtStart;
        } else {
            sp.dtStart = spB.dtStart;
        }

        return sp;
    }

    /// <summary>
    /// Orders spans by start time for List.Sort; equal starts compare as 0.
    /// </summary>
    private static int CompareSP(SusPeriod spA, SusPeriod spB) {
        return DateTime.Compare(spA.dtStart, spB.dtStart);
    }

    /// <summary>
    /// Merges the span at index i with the first later span that overlaps it, removes both, appends
    /// their union at the end, and retries the same index. Index i advances only when its span
    /// overlaps nothing after it, so no span before i overlaps any span after it, and the loop ends
    /// with pairwise disjoint spans. For example, [8-9], [9-10], [12-13] becomes [12-13], [8-10],
    /// and sorting gives [8-10], [12-13].
    /// </summary>
    private void MergeSusPrdList() {
        int i = 0;
        while (i < listSus.Count) {
            SusPeriod spA = listSus.ElementAt(i);
            int j = i + 1;
            bool bMerged = false;
            for (; j < listSus.Count; j++) {
                SusPeriod spB = listSus.ElementAt(j);
                if (SPOverlapped(spA, spB)) {
                    SusPeriod spTmp = MergeSP(spA, spB);
                    listSus.Remove(spA);
                    listSus.Remove(spB);
                    listSus.Add(spTmp);
                    bMerged = true;
                    break;
                }
            }
            if (!bMerged) {
                i++;
            }
        }
        listSus.Sort(CompareSP);
    }

    /// <summary>
    /// Shows the suspend-from date picker preset to now, or hides it; imgChgStatus_Click later
    /// checks its visibility to decide which suspend time to use.
    /// </summary>
    private void ShowSusFrom(bool bShow){
        if (bShow) {
            lbSusFrom.Visible = true;
            dpFromDate.Visible = true;
            dpFromDate.Value = DateTime.Now;
        } else {
            lbSusFrom.Visible = false;
            dpFromDate.Visible = false;
        }
    }

    /// <summary>
    /// Handler for Save. Picking the current status again just returns to the problem page. Closing
    /// an open problem runs the checks below and may stop at a dialog; moving to a suspending
    /// status asks for confirmation; any other change is applied at once before redirecting.
    /// </summary>
    protected void imgSaveStatus_Click(object sender, ImageClickEventArgs e) {
        string strMsg = "";
        string strProblemId = this.ViewState["sys_problem_id"].ToString();
        string strNewStatus = ddStatus.SelectedValue;
        string strOldStatus = GetProblemValue("sys_problem_status");
        if (strNewStatus == strOldStatus) {
            NavigateBack();
            return;
        }

        // Hidden each time, so the date picker appears only when the suspension branch below turns
        // it on again.
        ShowSusFrom(false);

        // Closing means the old status is in the open set and the new one is not; the reverse
        // case, reopening, is handled in ChangeProblemStatus.
        if (IsStatusOpen(strOldStatus) && !IsStatusOpen(strNewStatus)) { //closing
            DataSet dsProblem = ProblemDA.GetProblemById(strProblemId);
            if (dsProblem == null || dsProblem.Tables.Count <= 0 || dsProblem.Tables[0].Rows.Count <= 0) {
                ShowMsg("Couldn't find this Problem");
                return;
            }

            string strFormXML = "";
            // A form saved for this user takes precedence over the shared problem form, and only
            // the first row of that saved form is used.
            if (FormDesignerDA.ExistUserProblemForm((string)Session["User"])) {
                DataSet dsForm = FormDesignerDA.GetUserProblemForm((string)Session["User"]);
                strFormXML = dsForm.Tables[0].Rows[0]["formxml"].ToString();
            } else {
                strFormXML = FormDesignerDA.LoadFormXMLFromDB("problem");
            }
            xmlForm = new XmlDocument();
            xmlForm.XmlResolver = null;
            if (strFormXML != "") {
                xmlForm.LoadXml(strFormXML);
                foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes) {
                    // Each form element marked closereq="true" holds in its text the name of a
                    // problem column; an empty value in that column blocks the close, and the
                    // message names the field by its caption.
                    if (node.GetAttribute("closereq") == "true" && dsProblem.Tables[0].Rows[0][node.InnerText].ToString() == "") {
                        ShowMsg("You must enter a value in the \"" + node.GetAttribute("caption") + "\" field before you close this Problem.");
                        return;
                    }
                }
            }

            // For appproblemcloseactionoption, "nowarn" skips this check, "warn" asks for
            // confirmation through dialogProblemStatus, and "prevent" refuses; with open actions,
            // any other value falls through to the next check.
            if (SysDA.GetSettingValue("appproblemcloseactionoption", Application) != "nowarn") {
                DataSet dsAct = ProblemDA.GetProblemOpenActions(strProblemId);
                if (dsAct != null && dsAct.Tables.Count > 0 && dsAct.Tables[0].Rows.Count > 0) {
                    if (SysDA.GetSettingValue("appproblemcloseactionoption", Application) == "warn") {
                        strMsg = "This Problem contains incomplete tasks. Do you wish to close anyway?";
                        lbStatusProblemMsg.Text = strMsg;
                        // The chosen status is kept so the confirming button can verify that the
                        // selection has not changed since this dialog was shown.
                        ViewState["sys_closestatus"] = strNewStatus;
                        dialogProblemStatus.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                        return;
                    } else if (SysDA.GetSettingValue("appproblemcloseactionoption", Application) == "prevent") {
                        strMsg = "You cannot close this " + Application["apprequestterm"] + " as it contains incomplete " + Application["appactionterm"] + ".";
                        ShowMsg(strMsg);
                        return;
                    }
                }
            }

            // When there are open linked requests, the user chooses what happens to them in
            // dialogClsReq, and imgClsLnkReq_Click then performs the close.
            int reqCnt = ProblemDA.GetLinkedOpenRequestCnt(strProblemId);
            if (reqCnt > 0) {
                strMsg = "Do you wish to complete " + Application["apprequestterm"] + "s linked to this Problem?";
                ViewState["sys_closestatus"] = strNewStatus;
                dialogClsReq.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                return;
            }
        } else if (LayUtil.IsNumeric(strNewStatus)) {
            DataSet dsStatus = LibProblemStatusDA.GetStatusById(strNewStatus);
            if (dsStatus != null && dsStatus.Tables.Count > 0 && dsStatus.Tables[0].Rows.Count > 0) {
                string strSusP = dsStatus.Tables[0].Rows[0]["sys_problem_suspend"].ToString();
                if (strSusP == "1") {
                    string strSus = GetUserVal("sys_status_suspend");
                    if (strSus == "1") {
                        strMsg = "The status you selected will suspend the Problem. Are you sure you wish to do this?";
                        lbSuspension.Text = strMsg;
                        dialogProblemSuspension.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                        return;
                    } else if(strSus == "2"){
                        strMsg = "The status you selected will suspend the Problem. Are you sure you wish to do this?";
                        lbSuspension.Text = strMsg;
                        ShowSusFrom(true);
                        dialogProblemSuspension.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                        return;
                    } else {
                        strMsg = "The status you selected will suspend the " + Application["apprequestterm"] + ". You do not have rights to do this.";
                        ShowMsg(strMsg);
                        return;
                    }
                }
            }
        }

        // strMsg is empty only when no dialog or message was raised, since every branch that sets
        // it has already returned.
        if (strMsg == "") { //go ahead chane status
            if (IsStatusOpen(strOldStatus) && !IsStatusOpen(strNewStatus)) { //closing
                CloseProblem(strProblemId, ddStatus.SelectedValue);
            } else {
                ChangeProblemStatus(DateTime.Now);
            }
        }

        NavigateBack();
    }

    /// <summary>
    /// Completes the problem, audits the change and mails the person who logged it; when
    /// ddLinkedReq is not "Leave Open", it also handles the problem's open linked requests.
    /// </summary>
    private void CloseProblem(string strProblemId, string strNewStatus) {
        // Uses the same resolve-deadline rule as CloseRequest to set strSuspended.
        string strSuspended = "0";
        if (GetProblemValue("sys_resolve") != "") {
            DateTime dtResolve = DateTime.Parse(GetProblemValue("sys_resolve"));
            if (DateTime.Compare(dtResolve, DateTime.Now) >= 0) {
                strSuspended = "1";
            } else {
                strSuspended = "-1";
            }
        }
        // LoadSus must run before GetReqDuration so the working-time figure leaves out off-hours
        // and suspensions; the 24-hour figure is computed without listSus.
        LoadSus(strProblemId, GetProblemValue("sys_siteid"), GetProblemValue("sys_problemdate"));
        int iActMinutes = (int)RequestDA.GetReqDuration(GetProblemValue("sys_problemdate"), DateTime.Now, listSus);
        string strDurationMin = iActMinutes.ToString();
        string strDurationMin24 = ((int)RequestDA.GetReqDuration24Min(GetProblemValue("sys_problemdate"), DateTime.Now)).ToString();
        ProblemDA.UpdProblemComplete(strProblemId, ddStatus.SelectedValue, DateTime.Now, strDurationMin, strDurationMin24, strSuspended);

        string strNewValue = strNewStatus + " - " + htStatus[strNewStatus];
        // Reading the status after UpdProblemComplete still gives the old value, because
        // GetProblemValue answers from the row cached earlier in the request.
        string strOldStatus = GetProblemValue("sys_problem_status");
        string strOldValue = strOldStatus + " - " + htStatus[strOldStatus];
        ProblemDA.InsProblemAudit(strProblemId, DateTime.Now, (string)Session["User"], "Status Changed", "sys_problem_status", strOldValue, strNewValue);

        //loggedby email
        if (SysDA.GetSettingValue("appemailproblemcloseloggedbyflag", Application) == "true") {
            string strTo = "";
            string strUser = GetProblemValue("sys_loggedby").ToString();
            if (strUser != "") {
                DataSet dsUser = UserDA.GetUserInfo(strUser);
                if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0) {
                    strTo = dsUser.Tables[0].Rows[0]["sys_email"].ToString();
                    if (strTo != "") {
                        string strByUser = "";
                        if (SysDA.GetSettingValue("appemailproblemcloseloggedbyflagsignature", Application) == "true") { //send email
                            strByUser = Session["User"].ToString();
                        }
                        LayUtil.SendOutEmail(Application, "problem_close_loggedby", strTo, strUser, "", "problem", strProblemId, "", ProblemDA.GetProblemMailCmd(strProblemId), strByUser);
                    }
                }
            }
        }

        //linked linkedreqs
        int reqCnt = ProblemDA.GetLinkedOpenRequestCnt(strProblemId);
        // Index 0 is "Leave Open", so linked requests are changed only for "Close" (1) or "Close
        // and Copy Solution" (2).
        if (reqCnt > 0 && ddLinkedReq.SelectedItemIndex != 0) {  
            DataSet dsReq = ProblemDA.GetLinkedOpenRequest(strProblemId);
            if (dsReq != null && dsReq.Tables.Count > 0) {

                foreach (DataRow drReq in dsReq.Tables[0].Rows) {
                    string strReqId = drReq["sys_request_id"].ToString();
                    string strAssignedTo = drReq["sys_assignedto"].ToString();
                    string strAssignedGrp = drReq["sys_assignedtoanalgroup"].ToString();
                    //email to assgined user
                    if (SysDA.GetSettingValue("appemailproblemlinkedrequserflag", Application) == "true" && strAssignedTo != "") {
                        // For each linked request, the assigned user and every member of the
                        // assigned group who has an address are mailed, each under its own
                        // setting.
                        DataSet dsUserInfo = UserDA.GetUserInfo(strAssignedTo);
                        if (dsUserInfo != null && dsUserInfo.Tables.Count > 0 && dsUserInfo.Tables[0].Rows.Count > 0) {
                            string mail = dsUserInfo.Tables[0].Rows[0]["sys_email"].ToString();
                            if (mail != "") {
                                string strByUser = "";
                                if (SysDA.GetSettingValue("appemailproblemlinkedrequserflagsignature", Application) == "true") { //send email
                                    strByUser = Session["User"].ToString();
                                }
                                LayUtil.SendOutEmail(Application, "problem_close_linkedrequser", mail, strAssignedTo, "", "problem", strProblemId, drReq["sys_requestclass_id"].ToString(), 
                                    ProblemDA.GetLinkedOpenRequestCmd(strProblemId, strReqId), strByUser);
                            }
                        }
                    }
                    //email to assigned group
                    if (SysDA.GetSettingValue("appemailproblemlinkedrequsergrpflag", Application) == "true" && strAssignedGrp != "") {
                        string strGrpMail = "";
                        DataSet dsGrpUserInfo = RequestDA.GetReqGrpEMail(strAssignedGrp);
                        if (dsGrpUserInfo != null && dsGrpUserInfo.Tables.Count > 0 && dsGrpUserInfo.Tables[0].Rows.Count > 0) {
                            foreach (DataRow drUser in dsGrpUserInfo.Tables[0].Rows) {
                                strGrpMail = drUser["sys_email"].ToString();
                                if (strGrpMail != "") {
                                    LayUtil.SendOutEmail(Application, "problem_close_linkedrequsergrp", strGrpMail, drUser["sys_username"].ToString(), "", "problem", strReqId, drReq["sys_requestclass_id"].ToString(), 
                                        ProblemDA.GetLinkedOpenRequestCmd(strProblemId, strReqId));
                                }
                            }
                        }
                    }
                    //ccompleted linkedreqs
                    int prlinkcnt = RequestDA.GetLinkedOpenProblemCnt(strReqId);
                    // A request is closed only when its count of open linked problems is 0, taken
                    // after this problem was updated; the solution is copied only if CloseRequest
                    // returned true and option 2 was chosen.
                    if (prlinkcnt == 0) {
                        bool bRequestClose = CloseRequest(strReqId);
                        if (bRequestClose && ddLinkedReq.SelectedItemIndex == 2) { //copy solution to request
                            CopySol2Req(strReqId);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Applies a status change that is not a close. The new status's sys_problem_suspend value "1"
    /// suspends and "0" resumes, in both cases only when the problem has a priority. The status is
    /// then written, as a reopen when moving from a closed status to an open one, and an audit row
    /// is added. Always returns true.
    /// </summary>
    private bool ChangeProblemStatus(DateTime dtSusTime) {
        string strProblemId = this.ViewState["sys_problem_id"].ToString();
        string strNewStatus = ddStatus.SelectedValue;

        DataSet dsStatus = LibProblemStatusDA.GetStatusById(strNewStatus);
        if (dsStatus != null && dsStatus.Tables.Count > 0 && dsStatus.Tables[0].Rows.Count > 0) {
            //update escalation
            string strPriority = GetProblemValue("sys_priority");
            string strSuspend = dsStatus.Tables[0].Rows[0]["sys_problem_suspend"].ToString();
            if (strSuspend == "1") { //go suspend
                if (strPriority != "") {
                    // The suspend time is clamped to the range from the problem date to now: a
                    // date picked for tomorrow becomes now, and one before the problem was logged
                    // becomes the problem date.
                    DateTime dtSuspend = dtSusTime;
                    DateTime dtProblemDate = DateTime.Parse(GetProblemValue("sys_problemdate"));
                    if (DateTime.Compare(dtSuspend, DateTime.Now) > 0) {
                        dtSuspend = DateTime.Now;
                    }
                    if (DateTime.Compare(dtSuspend, dtProblemDate) < 0) {
                        dtSuspend = dtProblemDate;
                    }
                    // A suspension row is inserted only if none exists, so suspending twice keeps
                    // the first start; the resolve time and the three escalation times are still
                    // set to the new suspend time.
                    if (!ProblemDA.CheckExistProblemSus(strProblemId)) {
                        ProblemDA.ProblemInsertSus(strProblemId, dtSuspend.ToString(), Session["User"].ToString());
                    }
                    ProblemDA.UpdProblemResolve(strProblemId, dtSuspend);
                    ProblemDA.UpdProblemEsc1(strProblemId, dtSuspend);
                    ProblemDA.UpdProblemEsc2(strProblemId, dtSuspend);
                    ProblemDA.UpdProblemEsc3(strProblemId, dtSuspend);
                }
            } else if (strSuspend == "0") { //go unsuspend
                if (strPriority != "") {
                    //reset escalations

                    if (ProblemDA.CheckExistProblemSus(strProblemId)) {
                        // Resuming ends the open suspension, then recomputes the resolve and
                        // escalation deadlines from the priority's hour values, measured in
                        // working time through the refreshed listSus.
                        ProblemDA.CompleteProblemSuspention(strProblemId, DateTime.Now, Session["User"].ToString());
                    }
                    //get escalation values
                    double dblResolveHrs = 0;
                    // A missing or non-numeric value stays 0, and a 0 value leaves that deadline
                    // as an empty string.
                    double dblEscalate1Hrs = 0;
                    double dblEscalate2Hrs = 0;
                    double dblEscalate3Hrs = 0;
                    DataSet dsProblem3 = LibPriorityDA.GetPriorityInfo(strPriority);
                    if (dsProblem3 != null && dsProblem3.Tables.Count > 0 && dsProblem3.Tables[0].Rows.Count > 0) {
                        DataRow dr = dsProblem3.Tables[0].Rows[0];
                        if (LayUtil.IsNumeric(dr["sys_resolvehours"].ToString())) {
                            dblResolveHrs = double.Parse(dr["sys_resolvehours"].ToString());
                        }
                        if (LayUtil.IsNumeric(dr["sys_escalate1hours"].ToString())) {
                            dblEscalate1Hrs = double.Parse(dr["sys_escalate1hours"].ToString());
                        }
                        if (LayUtil.IsNumeric(dr["sys_escalate2hours"].ToString())) {
                            dblEscalate2Hrs = double.Parse(dr["sys_escalate2hours"].ToString());
                        }
                        if (LayUtil.IsNumeric(dr["sys_escalate3hours"].ToString())) {
                            dblEscalate3Hrs = double.Parse(dr["sys_escalate3hours"].ToString());
                        }
                    }

                    string strDtBgn = GetProblemValue("sys_problemdate");
                    string strSiteId = GetProblemValue("sys_siteid");
                    LoadSus(GetProblemValue("sys_problem_id"), strSiteId, strDtBgn);

                    string escTime = "";
                    if (dblResolveHrs != 0) {
                        // Hours become whole minutes with fractions truncated: 2.5 hours gives a
                        // 150-minute span, and 0.01 hours gives 0.
                        TimeSpan span = new TimeSpan(0, (int)(dblResolveHrs * 60), 0);
                        escTime = RequestDA.GetDurationTime(strDtBgn, span, listSus);
                    }

                    string esc1Time = "";
                    if (dblEscalate1Hrs != 0) {
                        TimeSpan span = new TimeSpan(0, (int)(dblEscalate1Hrs * 60), 0);
                        esc1Time = RequestDA.GetDurationTime(strDtBgn, span, listSus);
                    }

                    string esc2Time = "";
                    if (dblEscalate2Hrs != 0) {
                        TimeSpan span = new TimeSpan(0, (int)(dblEscalate2Hrs * 60), 0);
                        esc2Time = RequestDA.GetDurationTime(strDtBgn, span, listSus);
                    }

                    string esc3Time = "";
                    if (dblEscalate3Hrs != 0) {
                        TimeSpan span = new TimeSpan(0, (int)(dblEscalate3Hrs * 60), 0);
                        esc3Time = RequestDA.GetDurationTime(strDtBgn, span, listSus);
                    }

                    ProblemDA.UpdProblemEscEmail(strProblemId, escTime, esc1Time, esc2Time, esc3Time);
                }
            }
        }

        string strOldStatus = GetProblemValue("sys_problem_status");
        // Reopening goes through ReOpenProblem; every other change that is not a close only
        // updates the status.
        if (!IsStatusOpen(strOldStatus) && IsStatusOpen(strNewStatus)) {  //reopening
            ProblemDA.ReOpenProblem(strProblemId, strNewStatus);
        } else {
            ProblemDA.UpdProblemStatus(strProblemId, strNewStatus);
        }

        string strNewValue = strNewStatus + " - " + htStatus[strNewStatus];
        string strOldValue = strOldStatus + " - " + htStatus[strOldStatus];
        ProblemDA.InsProblemAudit(strProblemId, DateTime.Now, (string)Session["User"], "Status Changed", "sys_problem_status", strOldValue, strNewValue);
        return true;
    }

    /// <summary>
    /// Returns to the problem's info page; Response.Redirect with no second argument ends the
    /// current response.
    /// </summary>
    private void NavigateBack() {
        Response.Redirect("ProblemInfo.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"].ToString());
    }

    /// <summary>
    /// Confirmation handler for the incomplete-tasks warning. It acts only if the status saved when
    /// the warning was shown still matches the drop-down, and open linked requests still divert to
    /// dialogClsReq before the close.
    /// </summary>
    protected void imgCloseProblem_Click(object sender, ImageClickEventArgs e) {
        if (ViewState["sys_closestatus"] == null || ViewState["sys_closestatus"].ToString() != ddStatus.SelectedValue) {
            return;
        }
        //check for open requests
        String s = this.ViewState["sys_problem_id"].ToString();
        int reqCnt = ProblemDA.GetLinkedOpenRequestCnt(s);
        if (reqCnt > 0) {
            dialogClsReq.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            return;
        }

        CloseProblem(this.ViewState["sys_problem_id"].ToString(), ddStatus.SelectedValue);
        NavigateBack();
    }

    /// <summary>
    /// Confirmation handler for a suspending status, which rechecks the suspend right; without "1"
    /// or "2" nothing happens. A visible date picker means the right was "2", and the picker's
    /// value becomes the suspend time, which ChangeProblemStatus clamps.
    /// </summary>
    protected void imgChgStatus_Click(object sender, ImageClickEventArgs e) {
        string strSus = GetUserVal("sys_status_suspend");
        if (strSus != "1" && strSus != "2") {
            return;
        }
        if (dpFromDate.Visible) {
            DateTime dtSuspend = (DateTime)dpFromDate.Value;
            ChangeProblemStatus(dtSuspend);
        } else {
            ChangeProblemStatus(DateTime.Now);
        }
        
        NavigateBack();
    }

    /// <summary>
    /// Confirmation handler for dialogClsReq; CloseProblem reads the ddLinkedReq choice made in
    /// that dialog.
    /// </summary>
    protected void imgClsLnkReq_Click(object sender, ImageClickEventArgs e) {
        if (ViewState["sys_closestatus"] == null || ViewState["sys_closestatus"].ToString() != ddStatus.SelectedValue) {
            return;
        }
        CloseProblem(this.ViewState["sys_problem_id"].ToString(), ddStatus.SelectedValue);
        NavigateBack();
    }

    /// <summary>
    /// Returns true only for status ids in the open set, which is loaded once per request from
    /// ProblemDA.GetOpenStatus; unknown or empty ids count as not open.
    /// </summary>
    private bool IsStatusOpen(string strStatus) {
        if (htOpenStatus == null) {
            htOpenStatus = new Hashtable();
            DataSet ds = ProblemDA.GetOpenStatus();
            if (ds != null && ds.Tables.Count > 0) {
                foreach (DataRow dr in ds.Tables[0].Rows) {
                    htOpenStatus[dr["sys_problem_status_ID"].ToString()] = "true";
                }
            }
        }
        if (htOpenStatus != null && htOpenStatus[strStatus] != null) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Same lookup for request statuses, keyed by sys_status_ID from RequestDA.GetOpenStatus.
    /// </summary>
    private bool IsReqStatusOpen(string strStatus) {
        if (htReqOpenStatus == null) {
            htReqOpenStatus = new Hashtable();
            DataSet ds = RequestDA.GetOpenStatus();
            if (ds != null && ds.Tables.Count > 0) {
                foreach (DataRow dr in ds.Tables[0].Rows) {
                    htReqOpenStatus[dr["sys_status_ID"].ToString()] = "true";
                }
            }
        }
        if (htReqOpenStatus != null && htReqOpenStatus[strStatus] != null) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Copies the problem's solution onto the same set of requests that CloseRequest selected,
    /// using the same requestspawnclose rule, so the request itself and any included children all
    /// receive it.
    /// </summary>
    private void CopySol2Req(string strReqId) {
        string strCloseChild = SysDA.GetSettingValue("requestspawnclose", Application);
        DataSet dsReqNo = new DataSet();
        if(strCloseChild == "Allow (Do Not Close Children)"){
            dsReqNo = RequestDA.GetAllReq2Close(strReqId, false);
        } else {
            dsReqNo = RequestDA.GetAllReq2Close(strReqId, true);
        }
        if (dsReqNo != null && dsReqNo.Tables.Count > 0 && dsReqNo.Tables[0].Rows.Count > 0) {
            foreach (DataRow drReq in dsReqNo.Tables[0].Rows) {
                RequestDA.CopySol2Req(GetProblemValue("sys_problem_solution"), drReq["sys_request_id"].ToString());
            }
        }
    }
}
