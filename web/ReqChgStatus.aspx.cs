/*
 * Handles the page that changes the status of one request, whose ID comes from the sys_request_id
 * query value and is kept in ViewState after the first load. Page_Load fills ddStatus with the
 * statuses the user may pick, and MyInit rebuilds the user record and the status name table on
 * every load. imgSaveStatus_Click decides whether the change closes an open request, suspends it
 * or only changes it. When it needs a warning or a confirmation, it shows a dialog and stops; the
 * dialog's button handler (imgCloseReq_Click, imgChgStatus_Click) finishes the work on the next
 * postback. Closing goes through CloseRequest, which updates the request and possibly its spawned
 * children, recomputes durations and deadlines from the listSus periods built by LoadSus, sends
 * configured mail and may start a survey. listSus, the working-hours tables and the lazily filled
 * status lookups are fields, so they live for one page request only.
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
using System.Collections.Generic;

public partial class Analyst_ReqChgStatus : System.Web.UI.Page
{
    /// <summary>
    /// Periods in which the request clock does not run for the request last passed to LoadSus:
    /// non-working stretches plus recorded suspensions, merged and sorted by start. GetReqDuration
    /// and GetDurationTime receive this list, so LoadSus must run for the same request before
    /// either call.
    /// </summary>
    private List<SusPeriod> listSus = null;
    /// <summary>
    /// Working-hours document that LoadSus picks from the request's site, else its company, else
    /// the global default. PrePareHrHash reads the elements open1 to open7 and close1 to close7
    /// from it.
    /// </summary>
    private XmlDocument xmlHours = null;
    /// <summary>
    /// Maps the keys open1 to open7 to that weekday's opening time text. It stays null until
    /// GetOpenTime or GetCloseTime first needs it, and LoadSus sets it back to null so that a newly
    /// loaded hours document is read.
    /// </summary>
    private Hashtable htOpenHr = null;
    /// <summary>
    /// Same as htOpenHr, for the keys close1 to close7 and closing times; the two tables are always
    /// built together by PrePareHrHash.
    /// </summary>
    private Hashtable htCloseHr = null;
    /// <summary>
    /// Status IDs denied to the current user directly; IsUserAllowStatus fills it once per page
    /// request and reuses it for every status it tests.
    /// </summary>
    public Hashtable htUserStatusDeny = null;
    /// <summary>
    /// Group names the current user belongs to, filled once by IsUserAllowStatus and used to test
    /// group-level status denials.
    /// </summary>
    private Hashtable htUserGrp = null;
    /// <summary>
    /// Set by CloseRequest when surveyinterval is -1, so that imgSaveStatus_Click neither redirects
    /// nor navigates back and the survey dialog stays on screen. As a plain field it resets on
    /// every postback.
    /// </summary>
    private bool IsmanualServey = false;

    public string strBackImg = "";
    public string strNewPK = "";

    /// <summary>
    /// Custom form definition of the request's class, loaded by imgSaveStatus_Click to find fields
    /// that must be filled before a close.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Full row of the current request, cached by GetReqValue on first use. Values stay as first
    /// read for the rest of the page request, even after this page updates the database.
    /// </summary>
    public DataSet dsReqValue;
    /// <summary>
    /// The logged-in user's record, reloaded by MyInit on every load; GetUserVal reads privilege
    /// flags such as sys_status_suspend from it.
    /// </summary>
    public DataSet dsUser;
    public string strClientIDs;

    private void Page_Init()
    {
    }

    /// <summary>
    /// Checks the login first. On the first load only, it stores the request ID, hides every
    /// dialog, sets captions and fills ddStatus. MyInit runs on every load, postbacks included,
    /// because htStatus and dsUser are fields that are not kept between requests.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            // Must run before any call to GetReqValue, which reads the request ID from ViewState.
            SaveQueryStr();
            // All dialogs start hidden; the handlers below show one by setting its WindowState to
            // Normal.
            this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            this.dialogReqStatus.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            this.dialogReqSuspension.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            this.dialogSurvey.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            this.dialogChgClsDate.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            // Captions are built from terms held in Application (request, survey, end user), so
            // their wording comes from settings.
            lbTTL.Text = "Change " + Application["apprequestterm"].ToString() + " Status";
            lbSurveyMsg.Text = "Do you wish to send a  " + Application["appsurveyterm"].ToString() + " to the " + Application["appenduserterm"].ToString() + " for the "
                + Application["apprequestterm"].ToString() + " " + ViewState["sys_request_id"];
            // Current status of the request, read so it can be left out of the list and the user
            // can only pick a different one.
            String strStatus = GetReqValue("sys_requeststatus");

            //************************************ ddStatus ************************************
            DataSet ds = LibReqStatusDA.GetReqStatusList("");
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dw in ds.Tables[0].Rows)
                {
                    // Statuses the user may not use never appear. If none remain, ddStatus stays
                    // empty and imgSaveStatus_Click treats the empty selected value as no status
                    // available.
                    if (!IsUserAllowStatus(Session["User"].ToString(), dw["sys_status_ID"].ToString())) continue;

                    if (dw["sys_status_ID"].ToString() != strStatus)
                    {
                        Infragistics.Web.UI.ListControls.DropDownItem li = new Infragistics.Web.UI.ListControls.DropDownItem(dw["sys_status"].ToString(), dw["sys_status_ID"].ToString());
                        ddStatus.Items.Add(li);
                    }
                }
                if (ddStatus.Items.Count > 0)
                {
                    // Preselects the first allowed status so that a value is posted whenever the
                    // list is not empty.
                    ddStatus.SelectedItemIndex = 0;
                }
            }//***************************************************************************************

            LayUtil.SetFont(form1, Application);
        }
        MyInit();
    }

    private void SaveQueryStr()
    {
        // Stored in ViewState so that every postback handler can read the request ID through
        // ViewState["sys_request_id"].
        ViewState.Add("sys_request_id", LayUtil.GetQueryString(Request, "sys_request_id"));
    }

    /// <summary>
    /// Rebuilds state needed on every load: the user record, htStatus mapping status ID to status
    /// name, and whether the close-date link is shown.
    /// </summary>
    private void MyInit()
    {
        String strReqID = "";
        if (ViewState["sys_request_id"] != null)
        {
            strReqID = ViewState["sys_request_id"].ToString();
        }

        dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        String strStatus = GetReqValue("sys_requeststatus");

        // htStatus supplies the names used in audit text ("ID - name") and the name used to look
        // up a status's mail settings in CloseRequest and ChangeReqStatus.
        htStatus = new Hashtable();
        DataSet dsStatus = LibReqStatusDA.GetReqStatusList("");
        if (dsStatus != null && dsStatus.Tables.Count > 0)
        {
            foreach (DataRow dr in dsStatus.Tables[0].Rows)
            {
                htStatus[dr["sys_status_ID"].ToString()] = dr["sys_status"].ToString();
            }
        }
        // The close-date link shows only for a request that is already closed and a user whose
        // sys_requestsclosedatechange flag is 1. imgChgClsDate_Click repeats the same test on the
        // server. Rows[0] assumes the user record exists.
        if (IsStatusOpen(strStatus) || dsUser.Tables[0].Rows[0]["sys_requestsclosedatechange"].ToString() != "1")
        {
            lbChgClsTime.Visible = false;
        }
    }

    /// <summary>
    /// Shows the message centred. Callers return right after it, so nothing else changes once a
    /// message appears.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Center;
    }

    /// <summary>
    /// Closes the request and, depending on requestspawnclose, related requests. For each open row
    /// it ends any suspension, rebuilds listSus, recomputes deadlines if the row was suspended,
    /// stores the new status, close time, duration and resolve flag, audits and mails. The survey
    /// logic then runs once, for strReqId only.
    /// </summary>
    private void CloseRequest(string strReqId)
    {
        string strAllowCloseChild = SysDA.GetSettingValue("requestspawnclose", Application);
        DataSet dsReq;
        // Only the exact text "Allow (Do Not Close Children)" passes false to GetAllReq2Close; any
        // other value, including empty, passes true.
        if (strAllowCloseChild == "Allow (Do Not Close Children)")
        {
            dsReq = RequestDA.GetAllReq2Close(strReqId, false);
        }
        else
        {
            dsReq = RequestDA.GetAllReq2Close(strReqId, true);
        }
        // With no data nothing is closed, no mail is sent and no survey logic runs.
        if (dsReq == null || dsReq.Tables.Count <= 0) return;

        string strSolutionLink = "";
        // The solution text of the main request is looked up only when the set holds more than one
        // row. It is only ever written to rows other than strReqId, so with a single row it is not
        // needed.
        if (dsReq.Tables[0].Rows.Count > 1)
        {
            foreach (DataRow dr in dsReq.Tables[0].Rows)
            {
                if (dr["sys_request_id"].ToString() == strReqId)
                {
                    strSolutionLink = dr["sys_solutiondesc"].ToString();
                }
            }
        }

        foreach (DataRow dr in dsReq.Tables[0].Rows)
        {
            // "0" when the row has no resolve deadline, "1" when the deadline is now or later,
            // "-1" when it has passed. For example, a deadline of 10:00 closed at 09:30 gives "1",
            // and closed at 10:15 gives "-1".
            String strResolved = "0";
            if (dr["sys_resolve"].ToString() != "")
            {
                DateTime dtResolved = DateTime.Parse(dr["sys_resolve"].ToString());
                if (DateTime.Compare(dtResolved, DateTime.Now) >= 0)
                {
                    strResolved = "1";
                }
                else
                {
                    strResolved = "-1";
                }
            }
            if (dr["sys_request_id"].ToString() != strReqId)
            {
                // A related row receives the main request's solution text only when its own
                // sys_requestlinktype is empty.
                if (dr["sys_requestlinktype"].ToString() == "")
                {
                    RequestDA.UpdReqSolution(dr["sys_request_id"].ToString(), strSolutionLink);
                }
            }
            // Called before LoadSus, which reads suspension rows back through GetSuspension, so
            // the list built next sees the suspension after it has been ended.
            RequestDA.CompleteReqSuspention(dr["sys_request_id"].ToString(), DateTime.Now, Session["User"].ToString());
            LoadSus(dr["sys_request_id"].ToString(), dr["sys_siteid"].ToString(), dr["sys_requestdate"].ToString());
            // Duration passes listSus so suspended and non-working periods can be left out, while
            // strNewClass comes from GetReqDuration24Min without the list. Both are cast to int,
            // which drops any fraction.
            String strNewDuration = ((int)RequestDA.GetReqDuration(dr["sys_requestdate"].ToString(), DateTime.Now, listSus)).ToString();
            String strNewClass = ((int)RequestDA.GetReqDuration24Min(dr["sys_requestdate"].ToString(), DateTime.Now)).ToString();
            //*****************
            string curStatus = dr["sys_requeststatus"].ToString();
            // Only rows still in an open status are changed; rows already closed keep their
            // status, dates and mail state.
            if (IsStatusOpen(curStatus))
            {
                string origStatus = dr["sys_requeststatus"].ToString();
                // A row in a suspending status gets its resolve and escalation deadlines
                // recomputed from its priority's hours and the fresh listSus before it is closed.
                if (IsStatusSus(origStatus))
                {
                    String strPriority = dr["sys_requestpriority"].ToString();
                    if (strPriority != "")
                    {
                        // Each hour value stays 0 when the priority row is missing or the field is
                        // not numeric; a 0 value leaves that deadline as an empty string.
                        Double strResolveHour = 0, strEsc1Hour = 0, strEsc2Hour = 0, strEsc3Hour = 0;
                        DataSet dsPriority = LibPriorityDA.GetPriorityInfo(strPriority);
                        if (dsPriority != null && dsPriority.Tables.Count > 0 && dsPriority.Tables[0].Rows.Count > 0)
                        {
                            DataRow drPriority = dsPriority.Tables[0].Rows[0];
                            if (LayUtil.IsNumeric(drPriority["sys_resolvehours"].ToString()))
                            {
                                strResolveHour = Double.Parse(drPriority["sys_resolvehours"].ToString());
                            }
                            if (LayUtil.IsNumeric(drPriority["sys_escalate1hours"].ToString()))
                            {
                                strEsc1Hour = Double.Parse(drPriority["sys_escalate1hours"].ToString());
                            }
                            if (LayUtil.IsNumeric(drPriority["sys_escalate2hours"].ToString()))
                            {
                                strEsc2Hour = Double.Parse(drPriority["sys_escalate2hours"].ToString());
                            }
                            if (LayUtil.IsNumeric(drPriority["sys_escalate3hours"].ToString()))
                            {
                                strEsc3Hour = Double.Parse(drPriority["sys_escalate3hours"].ToString());
                            }
                        }
                        String strReqBegin = dr["sys_requestdate"].ToString();
                        String dtResolve = "";
                        if (strResolveHour != 0)
                        {
                            // Hours become whole minutes with the fraction dropped: 1.5 hours
                            // gives 90 minutes, and 0.01 hours gives 0 minutes.
                            TimeSpan ts = new TimeSpan(0, (int)(strResolveHour * 60), 0);
                            // Passes listSus so the deadline measured from the request start can
                            // take the periods built by LoadSus into account.
                            dtResolve = RequestDA.GetDurationTime(strReqBegin, ts, listSus);
                        }
                        String dtEsc1 = "";
                        if (strEsc1Hour != 0)
                        {
                            TimeSpan ts = new TimeSpan(0, (int)(strEsc1Hour * 60), 0);
                            dtEsc1 = RequestDA.GetDurationTime(strReqBegin, ts, listSus);
                        }
                        String dtEsc2 = "";
                        if (strEsc2Hour != 0)
                        {
                            TimeSpan ts = new TimeSpan(0, (int)(strEsc2Hour * 60), 0);
                            dtEsc2 = RequestDA.GetDurationTime(strReqBegin, ts, listSus);
                        }
                        String dtEsc3 = "";
                        if (strEsc3Hour != 0)
                        {
                            TimeSpan ts = new TimeSpan(0, (int)(strEsc3Hour * 60), 0);
                            dtEsc3 = RequestDA.GetDurationTime(strReqBegin, ts, listSus);
                        }
                        RequestDA.UpdReqEscEmail(dr["sys_request_id"].ToString(), dtResolve, dtEsc1, dtEsc2, dtEsc3);
                    }
                }
                // Stores the status picked in ddStatus on every processed row, related rows
                // included, with the close time, duration, strNewClass and resolve flag.
                RequestDA.UpdReqComplete(dr["sys_request_id"].ToString(), ddStatus.SelectedValue, DateTime.Now, strNewDuration, strNewClass, strResolved);

                string newStatus = ddStatus.SelectedValue;
                // Audit values take the form "ID - name"; for example, status ID 5 named Closed is
                // written as "5 - Closed".
                string sNewStatus = ddStatus.SelectedValue + " - " + htStatus[newStatus];
                string sOrigStatus = dr["sys_requeststatus"].ToString() + " - " + htStatus[dr["sys_requeststatus"].ToString()];
                RequestDA.InsReqAudit(dr["sys_request_id"].ToString(), DateTime.Now, Session["User"].ToString(), "Status Changed", "sys_requeststatus", sOrigStatus, sNewStatus);

                //Get the status settings to decide on emailing
                string strstatusgettingclosed = htStatus[newStatus].ToString();

                DataSet dstatus = UserDA.Getstatus(strstatusgettingclosed);
                string strvalue = dstatus.Tables[0].Rows[0]["sys_status_value"].ToString();

                // End-user close mail goes out when the global close flag is "true" or the status
                // flag is "True". The end user must exist and have a non-empty email.
                if (SysDA.GetSettingValue("appemailcloseenduserflag", Application) == "true" || strvalue == "True")
                {
                    string strEUser = dr["sys_eusername"].ToString();
                    if (strEUser != "")
                    {
                        DataSet dsEUser = UserDA.GetEUserInfo(strEUser);
                        if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
                        {
                            String strEmail = dsEUser.Tables[0].Rows[0]["sys_email"].ToString();
                            if (strEmail != "")
                            {
                                String strSignature = "";
                                // With the signature setting on, the logged-in user's name is
                                // passed as the signature; otherwise an empty signature is passed.
                                if (SysDA.GetSettingValue("appemailcloseenduserflagsignature", Application) == "true")
                                {
                                    strSignature = Session["User"].ToString();
                                }

                                LayUtil.SendOutEmail(Application, "req_close_enduser", strEmail, "", strEUser, "request", dr["sys_request_id"].ToString(), dr["sys_requestclass_id"].ToString(),
                                    RequestDA.GetReqMailCmd(dr["sys_request_id"].ToString()), strSignature);
                            }
                        }
                    }
                }
                else if (SysDA.GetSettingValue("appemailchangestatusenduserflag", Application) == "true")
                {
                    if (strvalue == "True")
                    {
                        string strEUser = dr["sys_eusername"].ToString();
                        if (strEUser != "")
                        {
                            DataSet dsEUser = UserDA.GetEUserInfo(strEUser);
                            if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
                            {
                                String strEmail = dsEUser.Tables[0].Rows[0]["sys_email"].ToString();
                                if (strEmail != "")
                                {
                                    String strSignature = "";
                                    if (SysDA.GetSettingValue("appemailchangestatusenduserflagsignature", Application) == "true")
                                    {
                                        strSignature = Session["User"].ToString();
                                    }
                                    LayUtil.SendOutEmail(Application, "req_changestatus_enduser", strEmail, "", strEUser, "request", dr["sys_request_id"].ToString(), dr["sys_requestclass_id"].ToString(),
                                        RequestDA.GetReqMailCmd(dr["sys_request_id"].ToString()), strSignature);
                                }
                            }
                        }


                    }
                }

                // Owner mail depends only on appemailcloseownerflag, not on the status's own mail
                // settings; owners without an email are skipped.
                if (SysDA.GetSettingValue("appemailcloseownerflag", Application) == "true")
                {
                    string strOwner = dr["sys_ownedby"].ToString();
                    if (strOwner != "")
                    {
                        DataSet dsUser2 = UserDA.GetUserInfo(strOwner);
                        if (dsUser2 != null && dsUser2.Tables.Count > 0 && dsUser2.Tables[0].Rows.Count > 0)
                        {
                            String strEmail = dsUser2.Tables[0].Rows[0]["sys_email"].ToString();
                            if (strEmail != "")
                            {
                                LayUtil.SendOutEmail(Application, "req_close_requestowner", strEmail, "", strOwner, "request", strReqId, dr["sys_requestclass_id"].ToString(), RequestDA.GetReqMailCmd(strReqId));
                            }
                        }
                    }
                }
                // With the close group flag on, every member of the assigned group who has an
                // email gets the close template. Otherwise the change-status group flag sends the
                // change-status template instead.
                if (SysDA.GetSettingValue("appemailcloseusergroupflag", Application) == "true")
                {
                    string strGrp = dr["sys_assignedtoanalgroup"].ToString();
                    if (strGrp != "")
                    {
                        DataSet dsUser2 = UserDA.GetUserInGrpFullInfo(strGrp);
                        if (dsUser2 != null && dsUser2.Tables.Count > 0 && dsUser2.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr2 in dsUser2.Tables[0].Rows)
                            {
                                String strEmail = dr2["sys_email"].ToString();
                                if (strEmail != "")
                                {
                                    LayUtil.SendOutEmail(Application, "req_close_usergroup", strEmail, dr2["sys_username"].ToString(), "", "request", dr["sys_request_id"].ToString(), dr["sys_requestclass_id"].ToString(), RequestDA.GetReqMailCmd(dr["sys_request_id"].ToString()));
                                }
                            }
                        }
                    }
                }
                else if (SysDA.GetSettingValue("appemailchangestatususergroupflag", Application) == "true")
                {
                    string strGrp = dr["sys_assignedtoanalgroup"].ToString();
                    if (strGrp != "")
                    {
                        DataSet dsUser2 = UserDA.GetUserInGrpFullInfo(strGrp);
                        if (dsUser2 != null && dsUser2.Tables.Count > 0 && dsUser2.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr2 in dsUser2.Tables[0].Rows)
                            {
                                String strEmail = dr2["sys_email"].ToString();
                                if (strEmail != "")
                                {
                                    LayUtil.SendOutEmail(Application, "req_changestatus_usergroup", strEmail, dr2["sys_username"].ToString(), "", "request", strReqId, dr["sys_requestclass_id"].ToString(), RequestDA.GetReqMailCmd(strReqId));
                                }
                            }
                        }
                    }
                }
            }
        }
        //If setting "Send Survey" is 0 SKIP THIS

        string surveyInterval = SysDA.GetSettingValue("surveyinterval", Application);
        // A value of -1 asks the user through the modal survey dialog, whose button is handled by
        // imgSurvey_Click. Any other value is read as a number of requests between automatic
        // surveys.
        if (surveyInterval == "0")
        { }
        else if (surveyInterval == "-1")
        {
            // Tells imgSaveStatus_Click not to redirect or navigate back, which would otherwise
            // leave the page before the dialog appears.
            IsmanualServey = true;
            dialogSurvey.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            dialogSurvey.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            dialogSurvey.MaintainLocationOnScroll = false;
            dialogSurvey.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Center;
            dialogSurvey.Modal = true;

        }
        else
        {
            // Without an earlier survey, the count starts from an empty request ID and the current
            // time.
            string strLastSurReqId = "";
            DateTime dtLastSur = DateTime.Now;
            DataSet dsLastSurReq = RequestDA.GetLastSurReq();
            if (dsLastSurReq != null && dsLastSurReq.Tables.Count > 0 && dsLastSurReq.Tables[0].Rows.Count > 0)
            {
                strLastSurReqId = dsLastSurReq.Tables[0].Rows[0]["sys_request_id"].ToString();
                dtLastSur = DateTime.Parse(dsLastSurReq.Tables[0].Rows[0]["sys_requestclosedate"].ToString());
            }
            int reqCountSince = 0;
            DataSet dsCount = RequestDA.GetReqSinceLastSur(strLastSurReqId, dtLastSur);
            if (dsCount != null && dsCount.Tables.Count > 0 && dsCount.Tables[0].Rows.Count > 0)
            {
                reqCountSince = int.Parse(dsCount.Tables[0].Rows[0]["reqcount"].ToString());
            }
            int iSurveyInterval = 0;
            // A non-numeric interval becomes 0, so every close meets the threshold. With an
            // interval of 5, four requests since the last survey skip the survey and five trigger
            // it.
            if (LayUtil.IsNumeric(surveyInterval))
            {
                iSurveyInterval = int.Parse(surveyInterval);
            }
            if (reqCountSince >= iSurveyInterval)
            {
                // The survey is blocked if the request itself or the end user row returned by
                // GetReqWithEUser has sys_blocksurvey set to 1.
                bool bBlock = false;
                if (GetReqValue("sys_blocksurvey") == "1")
                {
                    bBlock = true;
                }
                DataSet dsReqEUser = RequestDA.GetReqWithEUser(strReqId);
                if (dsReqEUser != null && dsReqEUser.Tables.Count > 0 && dsReqEUser.Tables[0].Rows.Count > 0)
                {
                    if (dsReqEUser.Tables[0].Rows[0]["sys_blocksurvey"].ToString() == "1")
                    {
                        bBlock = true;
                    }
                }
                if (!bBlock)
                {
                    // Email follows only a successful insert. The ID put in the mail is the
                    // highest survey ID, read right after the insert.
                    if (RequestDA.InsSurvey(DateTime.Now, strReqId))
                    {
                        if (SysDA.GetSettingValue("appemailendusersurveyflag", Application) == "true")
                        {
                            String strEUser = GetReqValue("sys_eusername");
                            if (strEUser != "")
                            {
                                DataSet dsEUser = UserDA.GetEUserInfo(strEUser);
                                if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
                                {
                                    String strEmail = dsEUser.Tables[0].Rows[0]["sys_email"].ToString();
                                    if (strEmail != "")
                                    {
                                        string sNewSurveyId = RequestDA.GetMaxSurveyId();
                                        string strSurveyBlock = dsEUser.Tables[0].Rows[0]["sys_blocksurvey"].ToString();
                                        // The end user's own block flag from GetEUserInfo is
                                        // tested once more before sending.
                                        if (sNewSurveyId != "" && strSurveyBlock != "1")
                                        {
                                            LayUtil.SendOutEmail(Application, "survey", strEmail, "", strEUser, "request", strReqId, GetReqValue("sys_requestclass_id"), RequestDA.GetReqSurveyMailCmd(sNewSurveyId));
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Returns a column of the user loaded by MyInit as text. It returns an empty string when there
    /// is no user row or when the column does not exist, because the exception from the column
    /// lookup is caught.
    /// </summary>
    public string GetUserVal(string strField)
    {
        if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0)
        {
            return "";
        }
        else
        {
            try
            {

                return dsUser.Tables[0].Rows[0][strField].ToString();
            }
            catch
            {
                return "";
            }
        }
    }
    /// <summary>
    /// Loads the request on first use and serves later calls from the cache. A missing request, or
    /// a column the row lacks, gives an empty string. Code that reads after its own updates in the
    /// same request still sees the old values.
    /// </summary>
    public string GetReqValue(string strField)
    {
        if (dsReqValue == null)
        {
            // Needs sys_request_id in ViewState, which SaveQueryStr sets on the first load.
            dsReqValue = RequestDA.GetReqFullInfoById(ViewState["sys_request_id"].ToString());
        }
        if (dsReqValue == null || dsReqValue.Tables.Count <= 0 || dsReqValue.Tables[0].Rows.Count <= 0)
        {
            return "";
        }
        else
        {
            try
            {
                DataRow dr = dsReqValue.Tables[0].Rows[0];
                String strReturn = dr[strField].ToString();
                return strReturn;
            }
            catch
            {
                return "";
            }
        }
    }

    /// <summary>
    /// Validates a duration string against the statsdurationdisplay setting. With "decimal", empty
    /// or numeric text passes. Otherwise the text must be two parts separated by one space, like
    /// "3hr 45m", with numeric hours and minutes below 60, and empty text fails. "2hr 75m" fails on
    /// the minutes, and "2h 5m" fails because the first part must end in "hr".
    /// </summary>
    private Boolean CheckDuration(String strVal)
    {
        Boolean bReturn = true;
        String strFormat = SysDA.GetSettingValue("statsdurationdisplay", Application);
        if (strFormat == "decimal")
        {
            if (strVal != "")
            {
                if (!LayUtil.IsNumeric(strVal))
                {
                    bReturn = false;
                }
            }
        }
        else
        {
            if (strVal != "")
            {
                for (int k = 0; k < strVal.Length; k++)
                {
                    // Splits on a single space, so "3hr  45m" with two spaces gives three parts
                    // and is rejected.
                    string[] arrStrt = strVal.Split(' ');
                    if (arrStrt.Length == 2)
                    {
                        string strHr = arrStrt.ElementAt(0);
                        if (strHr.Substring(strHr.Length - 2).ToLower() == "hr")
                        {
                            if (LayUtil.IsNumeric(strHr.Substring(0, strHr.Length - 2)))
                            {

                            }
                            else
                            {
                                bReturn = false;
                            }
                        }
                        else
                        {
                            bReturn = false;
                        }
                        string strMin = arrStrt.ElementAt(1);
                        if (strMin.Substring(strMin.Length - 1).ToLower() == "m")
                        {
                            String strMinV = strMin.Substring(0, strMin.Length - 1);
                            if (LayUtil.IsNumeric(strMinV))
                            {
                                Int32 iNum = Int32.Parse(strMinV);
                                // Minutes must be below 60, while hours have no upper limit here.
                                if (iNum >= 60)
                                {
                                    bReturn = false;
                                }
                            }
                            else
                            {
                                bReturn = false;
                            }
                        }
                        else
                        {
                            bReturn = false;
                        }
                    }
                    else
                    {
                        bReturn = false;
                    }
                }
            }
            else
            {
                bReturn = false;
            }
        }
        return bReturn;
    }

    /// <summary>
    /// Numbers weekdays Monday 1 through Sunday 7, matching the suffixes of the open and close
    /// elements in the hours document. The switch tests the enum name, so culture does not affect
    /// it.
    /// </summary>
    private String GetWeekDayNum(DateTime dt)
    {
        String sReturn;
        switch (dt.DayOfWeek.ToString())
        {
            case "Monday":
                sReturn = "1";
                break;
            case "Tuesday":
                sReturn = "2";
                break;
            case "Wednesday":
                sReturn = "3";
                break;
            case "Thursday":
                sReturn = "4";
                break;
            case "Friday":
                sReturn = "5";
                break;
            case "Saturday":
                sReturn = "6";
                break;
            case "Sunday":
                sReturn = "7";
                break;
            default:
                sReturn = "7";
                break;
        }
        return sReturn;
    }

    /// <summary>
    /// Reads all seven open and close times from xmlHours in one pass. An element missing from the
    /// document makes Item(0) null, so the document must hold all fourteen elements.
    /// </summary>
    private void PrePareHrHash()
    {
        htOpenHr = new Hashtable();
        htCloseHr = new Hashtable();
        for (int i = 1; i < 8; i++)
        {
            String strOpen = "open" + i.ToString();
            String strClose = "close" + i.ToString();
            htOpenHr.Add(strOpen, xmlHours.DocumentElement.GetElementsByTagName(strOpen).Item(0).InnerText);
            htCloseHr.Add(strClose, xmlHours.DocumentElement.GetElementsByTagName(strClose).Item(0).InnerText);
        }
    }

    /// <summary>
    /// Returns the opening time text for the weekday of dt, building both tables on first use. Only
    /// the date part of dt matters, and empty text marks a non-working day.
    /// </summary>
    private String GetOpenTime(DateTime dt)
    {
        if (htOpenHr == null)
        {
            PrePareHrHash();
        }
        String strField = "open" + GetWeekDayNum(dt);
        if (htOpenHr[strField] != null)
        {
            return htOpenHr[strField].ToString();
        }
        else
        {
            return "";
        }
    }

    private String GetCloseTime(DateTime dt)
    {
        if (htCloseHr == null)
        {
            PrePareHrHash();
        }
        String strField = "close" + GetWeekDayNum(dt);
        if (htCloseHr[strField] != null)
        {
            return htCloseHr[strField].ToString();
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// A day counts as working only when both its opening and closing texts are non-empty; the time
    /// of day in dt plays no part.
    /// </summary>
    private Boolean IsWorking(DateTime dt)
    {
        String strOpen = GetOpenTime(dt);
        String strClose = GetCloseTime(dt);
        if (strOpen == "" || strClose == "")
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Rebuilds listSus for one request. It adds every non-working stretch from the request start
    /// to a horizon appescalationlimit months from now, then the request's recorded suspensions,
    /// then merges any overlaps. Hours come from the site's XML, else the company's, else the
    /// global document.
    /// </summary>
    private void LoadSus(string strReqId, string strSiteId, string strBegin)
    {
        // An empty start date returns at once, leaving listSus and the hours from any earlier call
        // in place.
        if (strBegin == "") return;

        string strCom = UserDA.GetComNameFrmSiteId(strSiteId);
        string strXml = "";
        DataSet dsSite = UserDA.GetSitesById(strSiteId);
        if (dsSite == null || dsSite.Tables.Count <= 0 || dsSite.Tables[0].Rows.Count <= 0 || dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
        {
            DataSet dsCom = UserDA.GetCompanyInfo(strCom);
            if (dsCom == null || dsCom.Tables.Count <= 0 || dsCom.Tables[0].Rows.Count <= 0 || dsCom.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
            {
                xmlHours = UserDA.LoadGlobalHoursXML();
            }
            else
            {
                strXml = dsCom.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
                xmlHours = new XmlDocument();
                xmlHours.LoadXml(strXml);
            }
        }
        else
        {
            strXml = dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
            xmlHours = new XmlDocument();
            xmlHours.LoadXml(strXml);
        }
        // Clearing the cached tables makes PrePareHrHash read the hours just loaded. Without this,
        // a second request from another site in the same call sequence would use the first site's
        // hours.
        htOpenHr = null;
        htCloseHr = null;
        listSus = new List<SusPeriod>();
        SusPeriod sp;
        DateTime dtBegin = DateTime.Parse(strBegin);
        // The horizon lies past now so that deadlines computed from listSus can reach into future
        // non-working time; a setting of 3 puts it three months ahead.
        DateTime dtEnd = DateTime.Now.AddMonths(int.Parse(SysDA.GetSettingValue("appescalationlimit", Application)));
        // The single-day case, reached only when the horizon falls on the start date, for example
        // with a setting of 0 and a request opened today.
        if (DateTime.Compare(dtBegin.Date, dtEnd.Date) == 0)
        {
            if (!IsWorking(dtBegin))
            {
                sp = new SusPeriod(dtBegin, dtEnd);
                listSus.Add(sp);
            }
            else
            {
                String strOpen = GetOpenTime(dtBegin);
                String strClose = GetCloseTime(dtBegin);
                DateTime dtOpen = DateTime.Parse(dtBegin.ToShortDateString() + " " + strOpen);
                DateTime dtClose = DateTime.Parse(dtBegin.ToShortDateString() + " " + strClose);
                // Starting before opening: suspended from the start until opening, and again from
                // closing if the horizon runs past closing. If the horizon comes before opening,
                // the whole span is suspended.
                if (DateTime.Compare(dtBegin, dtOpen) < 0)
                {
                    if (DateTime.Compare(dtEnd, dtOpen) < 0)
                    {
                        sp = new SusPeriod(dtBegin, dtEnd);
                        listSus.Add(sp);
                    }
                    else
                    {
                        if (DateTime.Compare(dtEnd, dtClose) > 0)
                        {
                            sp = new SusPeriod(dtBegin, dtOpen);
                            listSus.Add(sp);
                            sp = new SusPeriod(dtClose, dtEnd);
                            listSus.Add(sp);
                        }
                        else
                        {
                            sp = new SusPeriod(dtBegin, dtOpen);
                            listSus.Add(sp);
                        }
                    }
                }
                else
                {
                    // Starting during working hours adds only the time after closing, if the
                    // horizon reaches it. Starting after closing suspends everything up to the
                    // horizon.
                    if (DateTime.Compare(dtBegin, dtClose) < 0)
                    {
                        if (DateTime.Compare(dtEnd, dtClose) > 0)
                        {
                            sp = new SusPeriod(dtClose, dtEnd);
                            listSus.Add(sp);
                        }
                    }
                    else
                    {
                        sp = new SusPeriod(dtBegin, dtEnd);
                        listSus.Add(sp);
                    }
                }

            }
        }
        else
        {
            // Multi-day case. dtStart marks where the current gap began, usually the last closing
            // time seen, and each working day ends that gap at its opening time.
            TimeSpan sp1 = dtEnd.Date.Subtract(dtBegin.Date);
            int totalday = sp1.Days;
            DateTime dtStart;
            if (!IsWorking(dtBegin))
            {
                dtStart = dtBegin;
            }
            else
            {
                String strOpen = GetOpenTime(dtBegin);
                String strClose = GetCloseTime(dtBegin);
                DateTime dtOpen = DateTime.Parse(dtBegin.ToShortDateString() + " " + strOpen);
                DateTime dtClose = DateTime.Parse(dtBegin.ToShortDateString() + " " + strClose);
                // First day: a start before opening records the morning gap and resumes the gap at
                // closing. A start during hours resumes it at closing. A start after closing keeps
                // the gap open from the start itself.
                if (DateTime.Compare(dtBegin, dtOpen) < 0)
                {
                    sp = new SusPeriod(dtBegin, dtOpen);
                    listSus.Add(sp);
                    dtStart = dtClose;
                }
                else if (DateTime.Compare(dtBegin, dtClose) < 0)
                {
                    dtStart = dtClose;
                }
                else
                {
                    dtStart = dtBegin;
                }
            }

            // Days strictly between the first day and the horizon day; non-working days add
            // nothing, so one gap spans them. Example with 09:00-17:00 hours and a closed weekend:
            // a start on Friday at 17:00 gives one period from Friday 17:00 to Monday 09:00, and
            // the next gap starts Monday at 17:00.
            for (int i = 1; i < totalday; i++)
            {
                DateTime dtmid = dtBegin.AddDays(i);
                if (!IsWorking(dtmid))
                {

                }
                else
                {
                    String strOpen = GetOpenTime(dtmid);
                    String strClose = GetCloseTime(dtmid);
                    DateTime dtOpen = DateTime.Parse(dtmid.ToShortDateString() + " " + strOpen);
                    DateTime dtClose = DateTime.Parse(dtmid.ToShortDateString() + " " + strClose);
                    sp = new SusPeriod(dtStart, dtOpen);
                    listSus.Add(sp);
                    dtStart = dtClose;
                }
            }
            // The horizon day closes the last gap. On a non-working day the gap runs straight to
            // the horizon.
            if (!IsWorking(dtEnd))
            {
                sp = new SusPeriod(dtStart, dtEnd);
                listSus.Add(sp);
            }
            else
            {
                String strOpen = GetOpenTime(dtEnd);
                String strClose = GetCloseTime(dtEnd);
                DateTime dtOpen = DateTime.Parse(dtEnd.ToShortDateString() + " " + strOpen);
                DateTime dtClose = DateTime.Parse(dtEnd.ToShortDateString() + " " + strClose);
                // A horizon before opening ends the gap at the horizon. A horizon during hours
                // ends it at opening. A horizon after closing ends it at opening and adds a new
                // period from closing to the horizon.
                if (DateTime.Compare(dtEnd, dtOpen) < 0)
                {
                    sp = new SusPeriod(dtStart, dtEnd);
                    listSus.Add(sp);
                }
                else if (DateTime.Compare(dtEnd, dtClose) < 0)
                {
                    sp = new SusPeriod(dtStart, dtOpen);
                    listSus.Add(sp);
                }
                else
                {
                    sp = new SusPeriod(dtStart, dtOpen);
                    listSus.Add(sp);
                    sp = new SusPeriod(dtClose, dtEnd);
                    listSus.Add(sp);
                }
            }
        }
        // Adds recorded suspensions from the request start to now. One with no end runs 1000 years
        // past the horizon and is flagged as open-ended, so MergeSP keeps that end.
        DataSet dsSus = UserDA.GetSuspension(strReqId, strSiteId, strCom, dtBegin, DateTime.Now);
        if (dsSus != null && dsSus.Tables.Count > 0)
        {
            foreach (DataRow dr in dsSus.Tables[0].Rows)
            {
                String strSusE = dr["sys_suspend_end"].ToString();
                if (strSusE == "")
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

        MergeSusPrdList();
    }

    /// <summary>
    /// True when the periods overlap or merely touch, because both comparisons are strict:
    /// 17:00-18:00 and 18:00-20:00 count as overlapping and get merged.
    /// </summary>
    private Boolean SPOverlapped(SusPeriod spA, SusPeriod spB)
    {
        if (DateTime.Compare(spA.dtStart, spB.dtEnd) > 0 || DateTime.Compare(spA.dtEnd, spB.dtStart) < 0)
        {
            return false;
        }
        else
        {
            return true;
        }

    }

    /// <summary>
    /// Joins two overlapping periods into their union: earliest start and latest end. If either
    /// period is open-ended, the result takes that period's end and stays flagged open-ended.
    /// </summary>
    private SusPeriod MergeSP(SusPeriod spA, SusPeriod spB)
    {
        SusPeriod sp = new SusPeriod();
        if (spA.bEndNull || spB.bEndNull)
        {
            sp.bEndNull = true;
            if (spA.bEndNull)
            {
                sp.dtEnd = spA.dtEnd;
            }
            else
            {
                sp.dtEnd = spB.dtEnd;
            }
        }
        else
        {
            if (DateTime.Compare(spA.dtEnd, spB.dtEnd) < 0)
            {
                sp.dtEnd = spB.dtEnd;
            }
            else
            {
                sp.dtEnd = spA.dtEnd;
            }
            sp.bEndNull = false;
        }
        if (DateTime.Compare(spA.dtStart, spB.dtStart) < 0)
        {
            sp.dtStart = spA.dtStart;
        }
        else
        {
            sp.dtStart = spB.dtStart;
        }
        return sp;
    }

    /// <summary>
    /// Orders periods by start time ascending; end times play no part.
    /// </summary>
    private static int CompareSP(SusPeriod spA, SusPeriod spB)
    {
        return DateTime.Compare(spA.dtStart, spB.dtStart);
    }
    /// <summary>
    /// Merges pairs until none overlap. When sp1 overlaps a later period, both are removed and
    /// their union is appended at the end of the list. The same index i then holds the next
    /// element, so i advances only when sp1 overlaps nothing after it. The final sort gives
    /// ascending starts, which the merge loop does not keep on its own.
    /// </summary>
    private void MergeSusPrdList()
    {
        int i = 0;
        while (i < listSus.Count)
        {
            SusPeriod sp1 = listSus.ElementAt(i);
            int j = i + 1;
            bool bMerged = false;
            for (; j < listSus.Count; j++)
            {
                SusPeriod sp2 = listSus.ElementAt(j);
                if (SPOverlapped(sp1, sp2))
                {
                    SusPeriod sp3 = MergeSP(sp1, sp2);
                    listSus.Remove(sp1);
                    listSus.Remove(sp2);
                    listSus.Add(sp3);
                    bMerged = true;
                    break;
                }
            }
            if (!bMerged)
            {
                i++;
            }
        }

        listSus.Sort(CompareSP);
    }

    /// <summary>
    /// Shows the suspension start picker, set to now, only when the user's privilege allows
    /// choosing the date. imgChgStatus_Click uses the picker's visibility to decide which time to
    /// apply.
    /// </summary>
    private void ShowSusFrom(Boolean bShow)
    {
        if (bShow)
        {
            lbSusFrom.Visible = true;
            dpFromDate.Visible = true;
            dpFromDate.Value = DateTime.Now;
        }
        else
        {
            lbSusFrom.Visible = false;
            dpFromDate.Visible = false;
        }
    }


    /// <summary>
    /// Checks the chosen status and routes the change. A close is checked against ownership, class,
    /// required form fields, spawned children and open tasks. A move into a suspending status asks
    /// for confirmation according to the user's privilege. Any dialog ends this handler, and the
    /// follow-up handler finishes the work.
    /// </summary>
    protected void imgSaveStatus_Click(object sender, ImageClickEventArgs e)
    {
        String strMsg = "";
        string strReqId = ViewState["sys_request_id"].ToString();
        String newStatus = ddStatus.SelectedValue;
        String strStatus = GetReqValue("sys_requeststatus");
        if (newStatus == "")
        {
            strMsg = "No status available.";
        }
        else if (newStatus == strStatus)
        {
            NavigateBack();
        }
        else
        {
            ShowSusFrom(false);
            // A close means moving from an open status to one that is not open.
            if (IsStatusOpen(strStatus) && !IsStatusOpen(newStatus))
            {
                if (SysDA.GetSettingValue("appclosebyowner", Application) == "true")
                {
                    // Owner and user names are compared without regard to case.
                    if (GetReqValue("sys_ownedby").ToLower() != Session["User"].ToString().ToLower())
                    {
                        strMsg = "Sorry, " + Application["apprequestterm"] + "s can only be closed by the owner.";
                        ShowMsg(strMsg);
                        return;
                    }
                }
                DataSet dsReq = RequestDA.GetReqById(strReqId);
                if (dsReq == null || dsReq.Tables.Count <= 0 || dsReq.Tables[0].Rows.Count <= 0)
                {
                    ShowMsg("Couldn't find this " + Application["apprequestterm"]);
                    return;
                }

                //Before closing the Request, check if any required custom fields have been filled up.
                string strReqClassId = dsReq.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
                string strReqLinkType = dsReq.Tables[0].Rows[0]["sys_requestlinktype"].ToString();
                if (strReqClassId == "")
                {
                    ShowMsg("Couldn't find " + Application["apprequestterm"] + " Class");
                    return;
                }

                string strCustFormXmlString = "";
                DataSet dsCls = LibReqClassDA.GetReqClassAllInfo(strReqClassId);
                if (dsCls == null || dsCls.Tables.Count <= 0 || dsCls.Tables[0].Rows.Count <= 0)
                {
                    ShowMsg("Couldn't find " + Application["apprequestterm"] + " Class");
                    return;
                }

                // Spawned requests, with link type "1", use the class's spawn form definition
                // instead of the normal one.
                if (strReqLinkType == "1")
                {
                    strCustFormXmlString = dsCls.Tables[0].Rows[0]["sys_requestclass_xmluserformspawn"].ToString();
                }
                else
                {
                    strCustFormXmlString = dsCls.Tables[0].Rows[0]["sys_requestclass_xmluserform"].ToString();
                }

                xmlForm = new XmlDocument();
                if (strCustFormXmlString != "")
                {
                    xmlForm.LoadXml(strCustFormXmlString);

                    foreach (XmlElement xe in xmlForm.DocumentElement.ChildNodes)
                    {
                        // Each form element whose closereq attribute is "true" names a request
                        // column in its inner text, and that column must be non-empty. The first
                        // empty one stops the close, and the message shows the element's caption.
                        if ((xe.GetAttribute("closereq") == "true") && (dsReq.Tables[0].Rows[0][xe.InnerText].ToString() == ""))
                        {
                            ShowMsg("You must enter a value in the \"" + xe.GetAttribute("caption") + "\" field before you close this " + Application["apprequestterm"] + ".");
                            return;
                        }
                    }
                }



                string strAllowCloseChild = SysDA.GetSettingValue("requestspawnclose", Application);
                string strchildcount = GetReqValue("spawncount");
                // With requestspawnclose empty, a close is refused unless spawncount is "0". Any
                // other setting lets the close go on, and CloseRequest then picks related rows
                // from the same setting.
                if (strAllowCloseChild == "")
                {
                    if (strchildcount != "0")
                    {
                        strMsg = "You cannot close this " + Application["apprequestterm"] + " as it contains spawned " + Application["apprequestterm"] + "s that are not yet closed.";
                        ShowMsg(strMsg);
                        return;
                    }
                }
                // "nowarn" skips the open-task check. "warn" asks first and stores the target
                // status so imgCloseReq_Click can confirm the selection has not changed. "prevent"
                // refuses. Any other value closes even with open tasks.
                if (SysDA.GetSettingValue("apprequestcloseactionoption", Application) != "nowarn")
                {
                    DataSet dsAct = RequestDA.GetReqOpenActions(strReqId);
                    if (dsAct != null && dsAct.Tables.Count > 0 && dsAct.Tables[0].Rows.Count > 0)
                    {
                        if (SysDA.GetSettingValue("apprequestcloseactionoption", Application) == "warn")
                        {
                            strMsg = "This " + Application["apprequestterm"] + " contains incomplete tasks. Do you wish to close anyway?";
                            lbStatusReqMsg.Text = strMsg;
                            ViewState["sys_closestatus"] = newStatus;
                            dialogReqStatus.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                            return;
                        }
                        else if (SysDA.GetSettingValue("apprequestcloseactionoption", Application) == "prevent")
                        {
                            strMsg = "You cannot close this " + Application["apprequestterm"] + " as it contains incomplete " + Application["appactionterm"] + ".";
                            ShowMsg(strMsg);
                            return;
                        }
                    }
                }
            }
            else
            {
                // For changes other than a close, a suspending target status needs privilege: 1
                // confirms with the current time, 2 confirms and shows the start picker, and
                // anything else refuses.
                if (LayUtil.IsNumeric(newStatus))
                {
                    DataSet dsRStatus = LibReqStatusDA.GetReqStatusById(newStatus);
                    if (dsRStatus != null && dsRStatus.Tables.Count > 0 && dsRStatus.Tables[0].Rows.Count > 0)
                    {
                        string strSus = dsRStatus.Tables[0].Rows[0]["sys_suspend"].ToString();
                        if (strSus == "1")
                        {
                            string strPrevilege = GetUserVal("sys_status_suspend");
                            if (strPrevilege == "1")
                            {
                                strMsg = "The status you selected will suspend the " + Application["apprequestterm"] + ". Are you sure you wish to do this?";
                                lbSuspension.Text = strMsg;
                                ShowSusFrom(false);
                                dialogReqSuspension.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                                return;
                            }
                            else if (strPrevilege == "2")
                            {
                                strMsg = "The status you selected will suspend the " + Application["apprequestterm"] + ". Are you sure you wish to do this?";
                                lbSuspension.Text = strMsg;
                                ShowSusFrom(true);
                                dialogReqSuspension.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                                return;
                            }
                            else
                            {
                                strMsg = "The status you selected will suspend the " + Application["apprequestterm"] + ". You do not have rights to do this.";
                                ShowMsg(strMsg);
                                return;
                            }
                        }
                    }
                }
            }
            // Every path above that sets strMsg also returns, so reaching this point means the
            // change goes ahead.
            if (strMsg == "")
            {
                if (IsStatusOpen(strStatus) && !IsStatusOpen(newStatus))
                {
                    CloseRequest(strReqId);

                    // After a close, the user goes to the stored request list unless the manual
                    // survey dialog has to stay visible. Response.Redirect ends the response, so
                    // NavigateBack below runs only when no list address is stored.
                    if (!IsmanualServey && Session["ReqList"] != null)
                    {
                        Response.Redirect(Session["ReqList"].ToString());
                    }
                }
                else
                {
                    ChangeReqStatus(DateTime.Now);
                }
            }
            if (!IsmanualServey) NavigateBack();
            IsmanualServey = false;
        }

    }

    /// <summary>
    /// Applies a status change that is not a close. It stamps the resolved date, logs time spent
    /// closed when reopening, starts or ends a suspension, recomputes deadlines and duration,
    /// stores the status, mails and audits. dtSusTime is the requested suspension start and is kept
    /// between the request start and now.
    /// </summary>
    private Boolean ChangeReqStatus(DateTime dtSusTime)
    {
        string strReqId = ViewState["sys_request_id"].ToString();
        String newStatus = ddStatus.SelectedValue;
        String strStatus = GetReqValue("sys_requeststatus");
        DataSet dsChgedStatus = RequestDA.Getchgstatus();
        if (newStatus != "")
        {
            // Runs for any non-empty target status, before every other update in this method.
            RequestDA.UpdResolveddDate(strReqId, DateTime.Now);
        }
        //***************************
        if (!IsStatusOpen(strStatus) && IsStatusOpen(newStatus))
        {
            // Reopening a closed request logs the time it spent closed, from its close date to
            // now, as a suspension row, which LoadSus later reads like any other.
            RequestDA.ReqInsertSus(strReqId, GetReqValue("sys_requestclosedate"), DateTime.Now.ToString(), "", Session["User"].ToString());
        }

        //**************************
        DataSet dsNewStatus = LibReqStatusDA.GetReqStatusById(newStatus);
        if (dsNewStatus != null && dsNewStatus.Tables.Count > 0 && dsNewStatus.Tables[0].Rows.Count > 0)
        {
            string strPriority = GetReqValue("sys_requestpriority");
            string strIsSusStatus = dsNewStatus.Tables[0].Rows[0]["sys_suspend"].ToString();
            if (strIsSusStatus == "1")
            {
                // Clamps the start: a picked date in the future becomes now, and one before the
                // request start becomes the start.
                DateTime dtSus = dtSusTime;
                DateTime dtReqBegin = DateTime.Parse(GetReqValue("sys_requestdate"));
                if (DateTime.Compare(dtSus, DateTime.Now) > 0)
                {
                    dtSus = DateTime.Now;
                }
                if (DateTime.Compare(dtSus, dtReqBegin) < 0)
                {
                    dtSus = dtReqBegin;
                }
                // A suspension row is inserted only when CheckExistReqSus reports none, so an
                // existing one keeps its start.
                if (!RequestDA.CheckExistReqSus(strReqId))
                {
                    RequestDA.ReqInsertSus(strReqId, dtSus.ToString(), Session["User"].ToString());
                }
                // Resolve and escalation dates are updated against the suspension time only for
                // requests with a priority.
                if (strPriority != "")
                {
                    RequestDA.UpdReqResolve(strReqId, dtSus);
                    RequestDA.UpdReqEsc1(strReqId, dtSus);
                    RequestDA.UpdReqEsc2(strReqId, dtSus);
                    RequestDA.UpdReqEsc3(strReqId, dtSus);
                }
                DataSet dsReq = RequestDA.GetReqById(strReqId);
                if (dsReq != null && dsReq.Tables.Count > 0 && dsReq.Tables[0].Rows.Count > 0)
                {
                    // Reloads the request with GetReqById because the cached GetReqValue row
                    // predates these updates, then stores a duration that counts the new
                    // suspension.
                    LoadSus(strReqId, dsReq.Tables[0].Rows[0]["sys_siteid"].ToString(), dsReq.Tables[0].Rows[0]["sys_requestdate"].ToString());
                    string newDuration = ((int)RequestDA.GetReqDuration(dsReq.Tables[0].Rows[0]["sys_requestdate"].ToString(), DateTime.Now, listSus)).ToString();
                    RequestDA.UpdReqDuration(strReqId, newDuration);
                }
            }
            else if (strIsSusStatus == "0")
            {
                // Leaving a suspending status ends the open suspension at now. Deadlines are then
                // recomputed from the priority hours with a listSus rebuilt after that change.
                if (RequestDA.CheckExistReqSus(strReqId))
                {
                    RequestDA.CompleteReqSuspention(strReqId, DateTime.Now, Session["User"].ToString());
                }
                if (strPriority != "")
                {
                    Double strResolveHour = 0, strEsc1Hour = 0, strEsc2Hour = 0, strEsc3Hour = 0;
                    DataSet dsPriority = LibPriorityDA.GetPriorityInfo(strPriority);
                    if (dsPriority != null && dsPriority.Tables.Count > 0 && dsPriority.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr = dsPriority.Tables[0].Rows[0];
                        if (LayUtil.IsNumeric(dr["sys_resolvehours"].ToString()))
                        {
                            strResolveHour = Double.Parse(dr["sys_resolvehours"].ToString());
                        }
                        if (LayUtil.IsNumeric(dr["sys_escalate1hours"].ToString()))
                        {
                            strEsc1Hour = Double.Parse(dr["sys_escalate1hours"].ToString());
                        }
                        if (LayUtil.IsNumeric(dr["sys_escalate2hours"].ToString()))
                        {
                            strEsc2Hour = Double.Parse(dr["sys_escalate2hours"].ToString());
                        }
                        if (LayUtil.IsNumeric(dr["sys_escalate3hours"].ToString()))
                        {
                            strEsc3Hour = Double.Parse(dr["sys_escalate3hours"].ToString());
                        }
                    }
                    String strReqBegin = GetReqValue("sys_requestdate");
                    String strSiteId = GetReqValue("sys_siteid");
                    LoadSus(GetReqValue("sys_request_id"), strSiteId, strReqBegin);
                    String dtResolve = "";
                    if (strResolveHour != 0)
                    {
                        TimeSpan ts = new TimeSpan(0, (int)(strResolveHour * 60), 0);
                        dtResolve = RequestDA.GetDurationTime(strReqBegin, ts, listSus);
                    }
                    String dtEsc1 = "";
                    if (strEsc1Hour != 0)
                    {
                        TimeSpan ts = new TimeSpan(0, (int)(strEsc1Hour * 60), 0);
                        dtEsc1 = RequestDA.GetDurationTime(strReqBegin, ts, listSus);
                    }
                    String dtEsc2 = "";
                    if (strEsc2Hour != 0)
                    {
                        TimeSpan ts = new TimeSpan(0, (int)(strEsc2Hour * 60), 0);
                        dtEsc2 = RequestDA.GetDurationTime(strReqBegin, ts, listSus);
                    }
                    String dtEsc3 = "";
                    if (strEsc3Hour != 0)
                    {
                        TimeSpan ts = new TimeSpan(0, (int)(strEsc3Hour * 60), 0);
                        dtEsc3 = RequestDA.GetDurationTime(strReqBegin, ts, listSus);
                    }
                    RequestDA.UpdReqEscEmail(strReqId, dtResolve, dtEsc1, dtEsc2, dtEsc3);
                }
            }
        }//***********************

        // Moving from closed to open goes through ReOpenReq; every other change writes only the
        // new status.
        if (!IsStatusOpen(strStatus) && IsStatusOpen(newStatus))
        {
            RequestDA.ReOpenReq(strReqId, newStatus);
        }
        else
        {
            RequestDA.UpdReqStatus(strReqId, newStatus);
        }

        //Email management***********************
        String strStatusValue = htStatus[newStatus].ToString();
        DataSet dsStatus = UserDA.Getstatus(strStatusValue);
        //*******************************
        string strIsEUserEmail = dsStatus.Tables[0].Rows[0]["sys_status_value"].ToString();
        if (SysDA.GetSettingValue("appemailchangestatusenduserflag", Application) == "true")
        {
            if (strIsEUserEmail == "True")
            {
                string strEUser = GetReqValue("sys_eusername");
                if (strEUser != "")
                {
                    DataSet dsEUser = UserDA.GetEUserInfo(strEUser);
                    if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
                    {
                        String strEmail = dsEUser.Tables[0].Rows[0]["sys_email"].ToString();
                        if (strEmail != "")
                        {
                            String strSignature = "";
                            if (SysDA.GetSettingValue("appemailchangestatusenduserflagsignature", Application) == "true")
                            {
                                strSignature = Session["User"].ToString();
                            }
                            LayUtil.SendOutEmail(Application, "req_changestatus_enduser", strEmail, "", strEUser, "request", strReqId, GetReqValue("sys_requestclass_id"), RequestDA.GetReqMailCmd(strReqId), strSignature);
                        }
                    }
                }
            }
        }
        // Group mail here depends only on the global flag, not on the status settings, and skips
        // members without an email.
        if (SysDA.GetSettingValue("appemailchangestatususergroupflag", Application) == "true")
        {
            string strGrp = GetReqValue("sys_assignedtoanalgroup");
            if (strGrp != "")
            {
                DataSet dsUser2 = UserDA.GetUserInGrpFullInfo(strGrp);
                if (dsUser2 != null && dsUser2.Tables.Count > 0 && dsUser2.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr2 in dsUser2.Tables[0].Rows)
                    {
                        String strEmail = dr2["sys_email"].ToString();
                        if (strEmail != "")
                        {
                            LayUtil.SendOutEmail(Application, "req_changestatus_usergroup", strEmail, dr2["sys_username"].ToString(), "", "request", strReqId, GetReqValue("sys_requestclass_id"), RequestDA.GetReqMailCmd(strReqId));
                        }
                    }
                }
            }
        }
        string strChgOwner = dsStatus.Tables[0].Rows[0]["sys_status_ownervalue"].ToString();

        if (SysDA.GetSettingValue("appemailchangestatusrequestownerflag", Application) == "true")
        {
            if (strChgOwner == "True")
            {
                string strOwner = GetReqValue("sys_ownedby");
                if (strOwner != "")
                {
                    DataSet dsOwner = UserDA.GetUserInfo(strOwner);
                    if (dsOwner != null && dsOwner.Tables.Count > 0 && dsOwner.Tables[0].Rows.Count > 0)
                    {
                        String strEmail = dsOwner.Tables[0].Rows[0]["sys_email"].ToString();
                        if (strEmail != "")
                        {
                            LayUtil.SendOutEmail(Application, "req_changestatus_requestowner", strEmail, strOwner, "", "request", strReqId, GetReqValue("sys_requestclass_id"), RequestDA.GetReqMailCmd(strReqId));
                        }
                    }
                }
            }
        }
        //***************************
        string strAudStat = "";
        // Audit text again uses the "ID - name" form for both the new and the original status.
        strAudStat = ddStatus.SelectedValue + " - " + htStatus[ddStatus.SelectedValue];
        string strOrigStatus = "";
        strOrigStatus = strStatus + " - " + htStatus[strStatus];
        RequestDA.InsReqAudit(strReqId, DateTime.Now, Session["User"].ToString(), "Status Changed", "sys_requeststatus", strOrigStatus, strAudStat);
        return true;
    }
    /// <summary>
    /// Goes to the address stored in Session["ButtonBack"]. If none is stored, the user stays on
    /// this page.
    /// </summary>
    private void NavigateBack()
    {
        if (Session["ButtonBack"] != null)
        {
            Response.Redirect(Session["ButtonBack"].ToString());
        }
    }

    /// <summary>
    /// Confirms a close after the open-task warning. It acts only when the status stored in
    /// ViewState still matches the current selection, so a changed or missing selection does
    /// nothing. The ownership, form-field and spawn checks already passed before the warning was
    /// shown.
    /// </summary>
    protected void imgCloseReq_Click(object sender, ImageClickEventArgs e)
    {
        if (ViewState["sys_closestatus"] == null || ViewState["sys_closestatus"].ToString() != ddStatus.SelectedValue)
        {
            return;
        }
        CloseRequest(ViewState["sys_request_id"].ToString());
        if (Session["ReqList"] != null)
        {
            Response.Redirect(Session["ReqList"].ToString());
        }

    }
    /// <summary>
    /// Finishes a suspending change after confirmation, checking the privilege again on the server.
    /// The picked date is used only when the picker was shown, which happens for privilege 2;
    /// otherwise the current time is used.
    /// </summary>
    protected void imgChgStatus_Click(object sender, ImageClickEventArgs e)
    {
        string strPrevilege = GetUserVal("sys_status_suspend");
        if (strPrevilege != "1" && strPrevilege != "2")
        {
            return;
        }
        if (dpFromDate.Visible)
        {
            DateTime dtSus = (DateTime)dpFromDate.Value;
            ChangeReqStatus(dtSus);
        }
        else
        {
            ChangeReqStatus(DateTime.Now);
        }
        NavigateBack();
    }

    /// <summary>
    /// Handles the button of the survey dialog that CloseRequest shows when surveyinterval is -1.
    /// It runs the same block checks, survey insert and optional end-user mail as the automatic
    /// path, then hides the dialog and navigates back.
    /// </summary>
    protected void imgSurvey_Click(object sender, ImageClickEventArgs e)
    {
        string strReqId = ViewState["sys_request_id"].ToString();
        Boolean bBlock = false;
        if (GetReqValue("sys_blocksurvey") == "1")
        {
            bBlock = true;
        }
        DataSet dsReqEUser = RequestDA.GetReqWithEUser(strReqId);
        if (dsReqEUser != null && dsReqEUser.Tables.Count > 0 && dsReqEUser.Tables[0].Rows.Count > 0)
        {
            if (dsReqEUser.Tables[0].Rows[0]["sys_blocksurvey"].ToString() == "1")
            {
                bBlock = true;
            }
        }
        if (!bBlock)
        {
            if (RequestDA.InsSurvey(DateTime.Now, strReqId))
            {
                if (SysDA.GetSettingValue("appemailendusersurveyflag", Application) == "true")
                {
                    String strEUser = GetReqValue("sys_eusername");
                    if (strEUser != "")
                    {
                        DataSet dsEUser = UserDA.GetEUserInfo(strEUser);
                        if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
                        {
                            String strEmail = dsEUser.Tables[0].Rows[0]["sys_email"].ToString();
                            if (strEmail != "")
                            {
                                string sNewSurveyId = RequestDA.GetMaxSurveyId();
                                string strSurveyBlock = dsEUser.Tables[0].Rows[0]["sys_blocksurvey"].ToString();
                                if (sNewSurveyId != "" && strSurveyBlock != "1")
                                {
                                    LayUtil.SendOutEmail(Application, "survey", strEmail, "", strEUser, "request", strReqId, GetReqValue("sys_requestclass_id"), RequestDA.GetReqSurveyMailCmd(sNewSurveyId));
                                }
                            }
                        }
                    }
                }
            }

        }
        dialogSurvey.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        NavigateBack();
    }

    /// <summary>
    /// Lazily built lookups: IDs of statuses that count as open, IDs of suspending statuses, and
    /// the ID-to-name table filled by MyInit.
    /// </summary>
    public Hashtable htOpenStatus;
    public Hashtable htSusStatus;
    public Hashtable htStatus;

    /// <summary>
    /// Loads open status IDs once per page request. An unknown or empty ID counts as not open, so
    /// such a request is handled like a closed one.
    /// </summary>
    private Boolean IsStatusOpen(String strStatus)
    {
        if (htOpenStatus == null)
        {
            htOpenStatus = new Hashtable();
            DataSet dsOpen = RequestDA.GetOpenStatus();
            if (dsOpen != null && dsOpen.Tables.Count > 0)
            {
                foreach (DataRow dr in dsOpen.Tables[0].Rows)
                {
                    // Hashtable.Add throws on a repeated key, so each open status ID must appear
                    // only once in the query result.
                    htOpenStatus.Add(dr["sys_status_ID"].ToString(), "true");
                }
            }
        }
        if (htOpenStatus != null && htOpenStatus[strStatus] != null)
        {
            return true;
        }
        else
            return false;
    }
    /// <summary>
    /// Same pattern as IsStatusOpen, for statuses that suspend a request; an unknown ID counts as
    /// not suspending.
    /// </summary>
    private Boolean IsStatusSus(String strStatus)
    {
        if (htSusStatus == null)
        {
            htSusStatus = new Hashtable();
            DataSet dsSus = RequestDA.GetSusStatus();
            if (dsSus != null && dsSus.Tables.Count > 0)
            {
                foreach (DataRow dr in dsSus.Tables[0].Rows)
                {
                    htSusStatus.Add(dr["sys_status_ID"].ToString(), "true");
                }
            }
        }
        if (htSusStatus != null && htSusStatus[strStatus] != null)
        {
            return true;
        }
        else
            return false;
    }
    /// <summary>
    /// Opens the close-date dialog set to the stored close date, or to now when none is stored.
    /// </summary>
    protected void lbChgClsTime_Click(object sender, EventArgs e)
    {
        string strlcd = GetReqValue("sys_requestclosedate");
        if (strlcd != "")
        {
            dpCls.Value = DateTime.Parse(strlcd);
        }
        else
        {
            dpCls.Value = DateTime.Now;
        }
        dialogChgClsDate.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }
    /// <summary>
    /// Repeats MyInit's visibility test, so a posted click cannot change the date of an open
    /// request or be made by a user without the flag. If the save fails, the dialog stays open and
    /// a message is shown.
    /// </summary>
    protected void imgChgClsDate_Click(object sender, ImageClickEventArgs e)
    {
        string strReqId = ViewState["sys_request_id"].ToString();
        if (IsStatusOpen(GetReqValue("sys_requeststatus")) || GetUserVal("sys_requestsclosedatechange") != "1")
        {
            return;
        }
        if (RequestDA.UpdReqClsDate(strReqId, (DateTime)dpCls.Value))
        {
            dialogChgClsDate.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        }
        else
        {
            ShowMsg("Failed to save.");
        }
    }

    /// <summary>
    /// A status is refused when the user is denied it directly. Otherwise, a user in no group may
    /// use it, and a status with no group denials is allowed. In every other case the user needs at
    /// least one group missing from the status's deny list. For a user in groups A and B, a status
    /// denied to A alone is allowed, and one denied to both is refused.
    /// </summary>
    private bool IsUserAllowStatus(string strUser, string strStatusId)
    {
        if (htUserStatusDeny == null)
        {
            htUserStatusDeny = new Hashtable();
            DataTable dt = LibReqStatusDA.GetUserDenyStatusList(strUser);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    htUserStatusDeny[dr["sys_status_ID"].ToString()] = "true";
                }
            }
        }

        if (htUserGrp == null)
        {
            htUserGrp = new Hashtable();
            DataSet ds = UserDA.GetUserGrps(strUser);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    htUserGrp[dr["sys_analgroup"].ToString()] = "true";
                }
            }
        }

        if (htUserStatusDeny[strStatusId] != null)
        {
            return false;
        }

        if (htUserGrp.Count == 0)
        {
            return true;
        }
        else
        {
            // Fetched fresh for every status tested, unlike the user's own lookups, which are
            // cached in fields.
            DataTable dt = LibReqStatusDA.GetStatusDeny(strStatusId);
            if (dt == null || dt.Rows.Count <= 0)
            {
                return true;
            }
            else
            {
                Hashtable ht = new Hashtable();
                foreach (DataRow dr in dt.Rows)
                {
                    ht[dr["sys_analgroup"].ToString()] = "true";
                }
                foreach (String key in htUserGrp.Keys)
                {
                    if (ht[key] == null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }


}
