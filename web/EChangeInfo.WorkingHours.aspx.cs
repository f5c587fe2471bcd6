/*
 * Supplies the values, navigation and time data for a change-record page. GetValue picks a field's
 * initial text from a loaded record, else from a source mail, request or problem, else from
 * setting-driven defaults. GetListURL picks the page to return to from ViewState and Session keys.
 * LoadSus loads a working-hours XML into xmlHours, and GetOpenTime, GetCloseTime and IsWorking
 * read day hours from it through hash tables built on first use. LoadSus then adds recorded
 * suspensions to listSus and merges and sorts that list. When tabs are reordered, the new order is
 * written into xmlForm and saved for the current user.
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
using System.Collections.Generic;
using Telerik.Web.UI;
using ActiveUp.Net.Mail;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;

public partial class EChangeInfo : System.Web.UI.Page
{
    /// <summary>
    /// When dsOldValue has a row, the value comes from its first row: time spent is converted by
    /// the duration display setting, and when applocaltime is "true" the four date fields are
    /// shifted and reformatted. Any exception on this path returns "". With no row, the source
    /// hashes are tried in the order mail, request, problem, each chosen by a non-empty ViewState
    /// key. A field the chosen source lacks falls through to the default switch.
    /// </summary>
    public string GetValue(string strField)
    {
        if (dsOldValue != null && dsOldValue.Tables.Count > 0 && dsOldValue.Tables[0].Rows.Count > 0)
        {
            try
            {
                DataRow dr = dsOldValue.Tables[0].Rows[0];
                string strVal = dr[strField].ToString();
                if (strField == "sys_change_timespent")
                {
                    string strSetting = SysDA.GetSettingValue("statsdurationdisplay", Application);
                    strVal = RequestDA.Mins2Time(strVal, strSetting);
                }
                
                if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                {
                    if (strField == "sys_changedate" || strField == "sys_startdate" || strField == "sys_finishdate" || strField == "sys_completedate")
                    {
                        DateTime dtVal = Convert.ToDateTime(strVal);
                        // Session["UtcTimeset"] holds an offset in minutes, so "120" turns 10:00
                        // into 12:00; "+0" or an empty value leaves the stored time unchanged.
                        if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                        {
                            dtVal = dtVal.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                        }
                        // The session's strculture value is passed to DateTime.ToString as the
                        // format string.
                        strVal = dtVal.ToString(Session["strculture"].ToString());
                    }
                }
                
                return strVal;
            }
            catch
            {
                // A missing column, an unparsable date or a null session value all end here, so
                // the field shows blank instead of failing the page.
                return "";
            }
        }
        else
        {
            string strRetVal = "";
            
            //from mail?
            if (this.ViewState["sys_mail_id"].ToString() != "")
            {
                // The mail values are loaded only on first use and reused by later calls on this
                // page instance.
                if (htMailVal == null)
                {
                    LoadMailVal();
                }
                // The description needs converting when the control's editor type and the mail's
                // format differ. Any other combination returns the raw mail text at the check
                // below.
                if (strField == "sys_change_description" && htCtrlNode[strField] != null && htMailVal[strField] != null)
                {
                    XmlElement xeTmp = (XmlElement)htCtrlNode[strField];
                    if (xeTmp.GetAttribute("htmleditor") == "true" && htMailVal["sys_mail_html"].ToString() != "true")
                    {
                        // Plain mail text is shown in an HTML editor. "\r\n" is replaced first so
                        // a Windows line break gives one <br /> rather than two, e.g. "a\r\nb"
                        // becomes "a<br />b".
                        return HttpUtility.HtmlEncode(htMailVal[strField].ToString()).Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
                    }
                    else if (xeTmp.GetAttribute("htmleditor") != "true" && htMailVal["sys_mail_html"].ToString() == "true")
                    {
                        
                        // HTML mail is shown in a plain control: a RadEditor takes the HTML as
                        // Content, and its Text gives the text without markup.
                        RadEditor wt = new RadEditor();
                        wt.Content = htMailVal[strField].ToString();
                        return wt.Text;
                    }
                }
                if (htMailVal[strField] != null)
                {
                    return htMailVal[strField].ToString();
                }
            }
            else if (this.ViewState["newfromreq"].ToString() != "")
            {
                if (htReqVal == null)
                {
                    LoadReqVal();
                }
                if (htReqVal[strField] != null)
                {
                    return htReqVal[strField].ToString();
                }
            }
            else if (this.ViewState["newfromproblem"].ToString() != "")
            {
                if (htProblemVal == null)
                {
                    LoadProblemVal();
                }
                if (htProblemVal[strField] != null)
                {
                    return htProblemVal[strField].ToString();
                }
            }

            // Defaults for a new change, used when no source supplied the field.
            switch (strField)
            {
                case "sys_change_id":
                    strRetVal = "(New Change)";
                    break;
                case "sys_requestedby":
                    strRetVal = "";
                    break;
                case "sys_assignedto":
                    strRetVal = "";
                    break;
                // "true" takes the current user's default group. "spec" takes the default group of
                // the user named in a second setting, provided that setting is non-empty. Any
                // other value leaves the field blank.
                case "sys_assignedtoanalgroup":
                    //auto populate assingned to
                    string strAutoAssigned = SysDA.GetSettingValue("appautopopulateassignedtochg", Application);
                    if (strAutoAssigned == "true")
                    {
                        strRetVal = UserDA.GetUserDefGrp(Session["User"].ToString());
                    }
                    else if (strAutoAssigned == "spec" && SysDA.GetSettingValue("appautopopulateassignedtospecchg", Application) != "")
                    {
                        strRetVal = UserDA.GetUserDefGrp(SysDA.GetSettingValue("appautopopulateassignedtospecchg", Application));
                    }
                    else
                    {
                        strRetVal = "";
                    }
                    break;
                case "sys_eusername":
                    strRetVal = Session["User"].ToString();
                    break;
                case "sys_assignedtocabgroup":
                    strRetVal = "";
                    break;
                case "sys_changedate":
                    // Uses server time in the default string format; the UTC offset applied to
                    // stored dates is not applied here.
                    strRetVal = System.DateTime.Now.ToString();
                    break;
                case "sys_impact":
                    strRetVal = SysDA.GetSettingValue("appdefaultimpactchg", Application);
                    break;
                case "sys_urgency":
                    strRetVal = SysDA.GetSettingValue("appdefaulturgencychg", Application);
                    break;
                case "sys_itservice":
                    strRetVal = SysDA.GetSettingValue("appdefaultitservicechg", Application);
                    break;
                case "sys_siteid":
                    //siteid
                    DataSet userInfo = UserDA.GetEUserInfo(Session["User"].ToString());
                    if (userInfo != null && userInfo.Tables.Count > 0 && userInfo.Tables[0].Rows.Count > 0)
                    {
                        // If the user info has several rows, the last row's site id is the one
                        // kept.
                        foreach (DataRow dr in userInfo.Tables[0].Rows)
                        {
                            strRetVal = dr["sys_siteid"].ToString();
                        }
                    }
                    break;
                default:
                    strRetVal = "";
                    break;
            }

            return strRetVal;
        }
    }

    /// <summary>
    /// Returns the URL to go to when leaving the page. For a mail source, bCancel returns to that
    /// mail's detail page; otherwise it returns to the saved mail list or the pending-mail page. A
    /// numeric request or problem source id returns to that record. After that, the "from" key
    /// routes to a problem, request or asset page, and any other non-empty value uses
    /// Session["ChangeList"].
    /// </summary>
    private string GetListURL(bool bCancel)
    {
        string strVal = "";
        if (this.ViewState["sys_mail_id"].ToString() != "")
        {
            if (bCancel)
            {
                strVal = "InMailInfo.aspx?sys_mail_id=" + this.ViewState["sys_mail_id"];
            }
            else
            {
                //back to list
                if (Session["MailList"] != null)
                {
                    strVal = Session["MailList"].ToString();
                }
                else
                {
                    strVal = "UserEMailPending.aspx?back=true";
                }
            }
        }
        else if (LayUtil.IsNumeric(this.ViewState["newfromreq"].ToString()))
        {
            strVal = "ReqInfo.aspx?sys_request_id=" + this.ViewState["newfromreq"];
        }
        else if (LayUtil.IsNumeric(this.ViewState["newfromproblem"].ToString()))
        {
            strVal = "ProblemInfo.aspx?sys_problem_id=" + this.ViewState["newfromproblem"];
        }
        else if (this.ViewState["from"].ToString() != "")
        {
            if (this.ViewState["from"].ToString() == "problem")
            {
                strVal = "ProblemInfo.aspx?field=" + this.ViewState["field"] + "&sys_problem_id=" + this.ViewState["sys_problem_id"];
            }
            else if (this.ViewState["from"].ToString() == "req")
            {
                strVal = "ReqInfo.aspx?field=" + this.ViewState["field"] + "&sys_request_id=" + this.ViewState["sys_request_id"];
            }
            else if (this.ViewState["from"].ToString() == "asset")
            {
                // The asset ids are read from the current query string, not from ViewState.
                strVal = "AWAssetInfoRPC.aspx?AssetID=" + LayUtil.GetQueryString(Request, "AssetID") + "&sys_asset_id=" + LayUtil.GetQueryString(Request, "sys_asset_id");
            }
            else
            {
                strVal = Session["ChangeList"].ToString();
            }

        }
        else
        {
            if (Session["ChangeList"] != null)
            {
                strVal = Session["ChangeList"].ToString();
            }
            else if (Session["EUserAddChg"] != null)
            {
                strVal = "EUserChange.aspx?back=true";
            }
            else
            {
                strVal = "EUserChange.aspx?back=true";
            }
        }
        return strVal;
    }

    //********************************Time**********************************//
    private bool CheckDuration(string strVal)
    {
        // In "decimal" mode, empty or numeric text passes. In any other mode the text must be
        // "<number>hr <number>m", with exactly one space and minutes below 60. For example, "2hr
        // 30m" and "2HR 30M" pass; "2hr 75m", "2h 30m" and "" fail.
        bool bRes = true;
        string strSetting = SysDA.GetSettingValue("statsdurationdisplay", Application);
        if (strSetting == "decimal")
        {
            if (strVal != "" && !LayUtil.IsNumeric(strVal))
            {
                bRes = false;
            }
        }
        else
        {
            //time
            if (strVal != "")
            {
                // Every pass of this loop repeats the same check on the whole string, so the
                // result is the same as a single check.
                for (int i = 0; i < strVal.Length; i++)
                {
                    string strArray = strVal;
                    string[] arrTemp = strArray.Split(' ');
                    if (arrTemp.Length == 2)
                    {
                        string strTmp = arrTemp.ElementAt(0);
                        // The suffix check is case-insensitive, and the length guard keeps
                        // Substring in range for short parts such as "h".
                        if (strTmp.Length >= 2 && strTmp.Substring(strTmp.Length - 2).ToLower() == "hr")
                        {
                            string strHr = strTmp.Substring(0, strTmp.Length - 2);
                            if (LayUtil.IsNumeric(strHr))
                            {
                                //ok
                            }
                            else
                            {
                                bRes = false;
                            }
                        }
                        else
                        {
                            bRes = false;
                        }

                        string strTmp2 = arrTemp.ElementAt(1);
                        if (strTmp2.Length >= 1 && strTmp2.Substring(strTmp2.Length - 1).ToLower() == "m")
                        {
                            string strMin = strTmp2.Substring(0, strTmp2.Length - 1);
                            if (LayUtil.IsNumeric(strMin))
                            {
                                int iMin = int.Parse(strMin);
                                // Minutes are limited to 0-59 so that overflow is written as
                                // hours; "1hr 60m" must be given as "2hr 0m".
                                if (iMin >= 60)
                                {
                                    bRes = false;
                                }

                            }
                            else
                            {
                                bRes = false;
                            }
                        }
                        else
                        {
                            bRes = false;
                        }
                    }
                    else
                    {
                        bRes = false;
                    }

                }
            }
            else
            {
                bRes = false;
            }
        }

        return bRes;
    }


    //**********************Business Hours & Suspension***********************************//
    private string GetWeekDayNum(DateTime dt)
    {
        // Maps Monday=1 through Sunday=7 to match the open1..open7 and close1..close7 element
        // names read by PrePareHrHash.
        string strRes = "";
        switch (dt.DayOfWeek.ToString())
        {
            case "Monday":
                strRes = "1";
                break;
            case "Tuesday":
                strRes = "2";
                break;
            case "Wednesday":
                strRes = "3";
                break;
            case "Thursday":
                strRes = "4";
                break;
            case "Friday":
                strRes = "5";
                break;
            case "Saturday":
                strRes = "6";
                break;
            case "Sunday":
                strRes = "7";
                break;
            default:
                strRes = "7";
                break;
        }

        return strRes;
    }

    /// <summary>
    /// Reads the first openN and closeN element for N from 1 to 7 in xmlHours, so xmlHours must be
    /// loaded first, as LoadSus does. If any of the fourteen elements is absent, Item(0) is null
    /// and reading InnerText throws.
    /// </summary>
    private void PrePareHrHash()
    {
        htOpenHr = new Hashtable();
        htCloseHr = new Hashtable();
        for (int i = 1; i < 8; i++)
        {
            string strOHr = "open" + i.ToString();
            string strCHr = "close" + i.ToString();
            htOpenHr.Add(strOHr, xmlHours.DocumentElement.GetElementsByTagName(strOHr).Item(0).InnerText);
            htCloseHr.Add(strCHr, xmlHours.DocumentElement.GetElementsByTagName(strCHr).Item(0).InnerText);
        }
    }

    /// <summary>
    /// The hash is built only once, when it is null, and later lookups reuse it.
    /// </summary>
    private string GetOpenTime(DateTime dt)
    {
        if (htOpenHr == null)
        {
            PrePareHrHash();
        }
        string strDayNum = "open" + GetWeekDayNum(dt);
        if (htOpenHr[strDayNum] != null)
        {
            return htOpenHr[strDayNum].ToString();
        }
        else
        {
            return "";
        }
    }

    private string GetCloseTime(DateTime dt)
    {
        if (htCloseHr == null)
        {
            PrePareHrHash();
        }
        string strDayNum = "close" + GetWeekDayNum(dt);
        if (htCloseHr[strDayNum] != null)
        {
            return htCloseHr[strDayNum].ToString();
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// A day counts as working only when both its open and close text are non-empty, e.g. a Sunday
    /// with an empty close1..7 entry is non-working.
    /// </summary>
    private bool IsWorking(DateTime dt)
    {
        string strOpenTime = GetOpenTime(dt);
        string strCloseTime = GetCloseTime(dt);
        if (strOpenTime == "" || strCloseTime == "")
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Sets xmlHours from the working hours of the record's site, else its company, else the global
    /// hours. It then fills listSus with the non-working periods from strBegin up to the escalation
    /// limit, adds the recorded suspensions, and merges the list. An empty strBegin returns before
    /// any of this, leaving xmlHours and listSus as they were.
    /// </summary>
    private void LoadSus(string strReqId, string strProblemId, string strBegin)
    {
        if (strBegin == "")
        {
            return;
        }

        string strSiteId = "";
        if (LayUtil.IsNumeric(strReqId))
        {
            DataSet dr = RequestDA.GetReqFullInfoById(strReqId);
            strSiteId = LayUtil.GetValue(dr, "sys_siteid");
        }
        else if (LayUtil.IsNumeric(strProblemId))
        {
            DataSet dp = ProblemDA.GetProblemFullInfoById(strProblemId);
            strSiteId = LayUtil.GetValue(dp, "sys_siteid");
        }
        string strCom = UserDA.GetComNameFrmSiteId(strSiteId);
        //get work time
        //priority: site>company>global
        string strWorkingHrs = "";
        DataSet site = UserDA.GetSitesById(strSiteId);
        if (site == null || site.Tables.Count <= 0 || site.Tables[0].Rows.Count <= 0 || site.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
        {
            DataSet company = UserDA.GetCompanyInfo(strCom);
            if (company == null || company.Tables.Count <= 0 || company.Tables[0].Rows.Count <= 0 || company.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
            {
                xmlHours = UserDA.LoadGlobalHoursXML();
            }
            else
            {
                strWorkingHrs = company.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
                xmlHours = new XmlDocument();
                xmlHours.LoadXml(strWorkingHrs);
            }
        }
        else
        {
            strWorkingHrs = site.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
            xmlHours = new XmlDocument();
            xmlHours.LoadXml(strWorkingHrs);
        }
        listSus = new List<SusPeriod>();
        SusPeriod sp;

        DateTime beginTime = DateTime.Parse(strBegin);
        //deadline of calculating now
        //esc.limit
        DateTime endTime = System.DateTime.Now.AddMonths(int.Parse(SysDA.GetSettingValue("appescalationlimit", Application)));

        // Case where begin and limit fall on the same date. For example, with hours 09:00-17:00, a
        // begin of 07:00 and an end of 18:00 give the periods 07:00-09:00 and 17:00-18:00.
        if (DateTime.Compare(beginTime.Date, endTime.Date) == 0)
        {
            //created and deadline in the same day
            if (!IsWorking(beginTime))
            {
                //whole day sus, no good
                sp = new SusPeriod(beginTime, endTime);
                listSus.Add(sp);
            }
            else
            {
                string strOpen = GetOpenTime(beginTime);
                string strClose = GetCloseTime(beginTime);
                // Open and close times are parsed by appending the hours text to the day's short
                // date string, so the XML holds clock times such as "09:00".
                DateTime dtOpen = DateTime.Parse(beginTime.ToShortDateString() + " " + strOpen);
                DateTime dtClose = DateTime.Parse(beginTime.ToShortDateString() + " " + strClose);

                if (DateTime.Compare(beginTime, dtOpen) < 0)
                {
                    //created before business hours
                    if (DateTime.Compare(endTime, dtOpen) < 0)
                    {
                        //deadline before business hours
                        sp = new SusPeriod(beginTime, endTime);
                        listSus.Add(sp);
                    }
                    else if (DateTime.Compare(endTime, dtClose) > 0)
                    {
                        //deadline after hours
                        sp = new SusPeriod(beginTime, dtOpen);
                        listSus.Add(sp);
                        sp = new SusPeriod(dtClose, endTime);
                        listSus.Add(sp);
                    }
                    else
                    {
                        //deadline in hours
                        sp = new SusPeriod(beginTime, dtOpen);
                        listSus.Add(sp);
                    }
                }
                else if (DateTime.Compare(beginTime, dtClose) < 0)
                {
                    //created in hours
                    if (DateTime.Compare(endTime, dtClose) > 0)
                    {
                        //deadline after hours
                        sp = new SusPeriod(dtClose, endTime);
                        listSus.Add(sp);
                    }
                }
                else
                {
                    //after hours
                    sp = new SusPeriod(beginTime, endTime);
                    listSus.Add(sp);
                }
            }
        }
        else
        {
            // Case spanning several dates: tMid marks where the next non-working stretch starts.
            // It begins at the start time on a non-working day or after hours, and at that day's
            // close otherwise.
            TimeSpan ts = endTime.Date.Subtract(beginTime.Date);
            int iDays = ts.Days;

            DateTime tMid;
            if (!IsWorking(beginTime))
            {
                //whole day sus, no good
                tMid = beginTime;
            }
            else
            {
                string strOpen = GetOpenTime(beginTime);
                string strClose = GetCloseTime(beginTime);
                DateTime dtOpen = DateTime.Parse(beginTime.ToShortDateString() + " " + strOpen);
                DateTime dtClose = DateTime.Parse(beginTime.ToShortDateString() + " " + strClose);

                if (DateTime.Compare(beginTime, dtOpen) < 0)
                {
                    //created before business hours
                    sp = new SusPeriod(beginTime, dtOpen);
                    listSus.Add(sp);
                    tMid = dtClose;
                }
                else if (DateTime.Compare(beginTime, dtClose) < 0)
                {
                    //created in hours
                    tMid = dtClose;
                }
                else
                {
                    //after hours
                    tMid = beginTime;
                }
            }

            //only between days
            for (int i = 1; i < iDays; i++)
            {
                DateTime dt = beginTime.AddDays(i);
                if (IsWorking(dt))
                {
                    string strOpen = GetOpenTime(dt);
                    string strClose = GetCloseTime(dt);
                    DateTime dtOpen = DateTime.Parse(dt.ToShortDateString() + " " + strOpen);
                    DateTime dtClose = DateTime.Parse(dt.ToShortDateString() + " " + strClose);
                    //all sus before work
                    sp = new SusPeriod(tMid, dtOpen);
                    listSus.Add(sp);
                    tMid = dtClose;
                }
            }

            // The end date closes the last gap. Continuing the example, a Tuesday end in hours
            // adds Mon 17:00-Tue 09:00.
            if (!IsWorking(endTime))
            {
                //whole day sus, ok
                sp = new SusPeriod(tMid, endTime);
                listSus.Add(sp);
            }
            else
            {
                string strOpen = GetOpenTime(endTime);
                string strClose = GetCloseTime(endTime);
                DateTime dtOpen = DateTime.Parse(endTime.ToShortDateString() + " " + strOpen);
                DateTime dtClose = DateTime.Parse(endTime.ToShortDateString() + " " + strClose);
                if (DateTime.Compare(endTime, dtOpen) < 0)
                {
                    //dealdline before hours
                    sp = new SusPeriod(tMid, endTime);
                    listSus.Add(sp);
                }
                else if (DateTime.Compare(endTime, dtClose) < 0)
                {
                    //dealdline in hours
                    sp = new SusPeriod(tMid, dtOpen);
                    listSus.Add(sp);
                }
                else
                {
                    //dealdline after hours
                    sp = new SusPeriod(tMid, dtOpen);
                    listSus.Add(sp);
                    sp = new SusPeriod(dtClose, endTime);
                    listSus.Add(sp);
                }
            }
        }

        // Recorded suspensions are read from begin up to the current time, not up to the
        // escalation limit, for the request or, if no request id, the problem.
        DataSet ds = null;
        //get suspention!!!
        if (strReqId != "")
        {
            //request
            ds = UserDA.GetSuspension(strReqId, strSiteId, strCom, beginTime, System.DateTime.Now);
        }
        else if (strProblemId != "")
        {
            //problem
            ds = UserDA.GetProblemSuspension(strProblemId, strSiteId, strCom, beginTime, System.DateTime.Now);
        }
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow drSus in ds.Tables[0].Rows)
            {
                string strEnd = drSus["sys_suspend_end"].ToString();
                // A suspension with no end is stored as ending 1000 years after the limit and is
                // constructed with the extra true argument.
                if (strEnd == "")
                {
                    //keep suspended - use 1000y to represent suspended
                    sp = new SusPeriod(DateTime.Parse(drSus["sys_suspend_begin"].ToString()), endTime.AddYears(1000), true);
                }
                else
                {
                    sp = new SusPeriod(DateTime.Parse(drSus["sys_suspend_begin"].ToString()), DateTime.Parse(drSus["sys_suspend_end"].ToString()));
                }
                listSus.Add(sp);
            }
        }

        // Overlapping periods are merged and the list is sorted by start, so callers read listSus
        // in time order.
        MergeSusPrdList();
    }

    /// <summary>
    /// Comparisons are strict, so periods that only touch count as overlapping: [09:00,12:00] and
    /// [12:00,15:00] merge into [09:00,15:00].
    /// </summary>
    private bool SPOverlapped(SusPeriod spA, SusPeriod spB)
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
    /// Builds the span from the earlier start to the later end. If either input is open-ended, the
    /// result takes that input's end and the open-ended flag; when both are, spA's end is used.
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
    /// Orders by start only; passed to List.Sort as the comparison.
    /// </summary>
    private static int CompareSP(SusPeriod spA, SusPeriod spB)
    {
        return DateTime.Compare(spA.dtStart, spB.dtStart);
    }

    /// <summary>
    /// Takes the item at iC and looks for the first later item that overlaps it. On a match both
    /// are removed and the merged period is appended, and iC is not advanced, so the item that
    /// moved into slot iC is checked next. Each merge shrinks the list by one, so the loop ends.
    /// </summary>
    private void MergeSusPrdList()
    {
        int iC = 0;
        while (iC < listSus.Count)
        {
            SusPeriod spCurr = listSus.ElementAt(iC);
            //compare others
            int iN = iC + 1;
            bool bNeedRemove = false;
            for (; iN < listSus.Count; iN++)
            {
                SusPeriod spNext = listSus.ElementAt(iN);
                if (SPOverlapped(spCurr, spNext))
                {
                    //needs to merge, replace
                    SusPeriod spMerged = MergeSP(spCurr, spNext);
                    listSus.Remove(spCurr);
                    listSus.Remove(spNext);
                    listSus.Add(spMerged);
                    bNeedRemove = true;
                    break;
                }
            }

            //remove it from list, do not compare with others
            if (!bNeedRemove)
            {
                iC++;
            }
        }

        listSus.Sort(CompareSP);
    }

    /********************ON Tab ANDOerder*******************************/
    void tab_TabItemsMoved(object sender, EventArgs e)
    {
        WebTab tab = (WebTab)sender;
        foreach (XmlElement xeOffs in xmlForm.DocumentElement.ChildNodes)
        {
            if (LayUtil.GetAttribute(xeOffs, "ontab") == "true")
            {
                foreach (Infragistics.Web.UI.LayoutControls.ContentTabItem child in tab.Tabs)
                {
                    if (child.ImageAltText == xeOffs.Name)
                    {
                        if (child.VisibleIndex >= 0 && child.VisibleIndex < htTabOrders.Count)
                        {
                            LayUtil.SetAttribute(xeOffs, "ontaborder", htTabOrders[child.VisibleIndex.ToString()].ToString());
                        }
                        else
                        {
                            LayUtil.SetAttribute(xeOffs, "ontaborder", htTabOrders[child.Index.ToString()].ToString());
                        }
                    }
                }
            }
        }

        //save 
        SaveXML();
    }

    /// <summary>
    /// Returns the data layer's result for saving the current user's change form XML.
    /// </summary>
    private bool SaveXML()
    {
        //save xml
        return FormDesignerBR.SaveUserChangeForm(Session["User"].ToString(), xmlForm.InnerXml);
    }
}
