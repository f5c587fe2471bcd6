using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

/// <summary>
/// The load of the analyst request form and the members its pieces call but none declares,
/// written after the end-user request form (EReqInfo).
/// </summary>
public partial class Analyst_ReqInfo : System.Web.UI.Page
{
    public DataSet dsUser;
    public DataSet dsOldValue;
    public DataSet dsTemplateValue;
    public Hashtable htCols;
    public Hashtable htColSize;
    public Hashtable htStatus;
    public Hashtable htMailVal;
    public bool bReqNew = false;
    public string strCtrlArray = "";

    private bool IsiPhone()
    {
        if (Request.Browser.IsMobileDevice)
        {
            m_iIPhone = 1;
            return true;
        }
        else
        {
            m_iIPhone = 0;
            return false;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Response.CacheControl = "no-cache";
        Response.AddHeader("Pragma", "no-cache");
        Response.Expires = -1;

        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            SaveQueryStr();
        }
        else
        {
            // Business-rule state lives only in ViewState between postbacks.
            if (ViewState["bRule"] != null && ViewState["bRule"].ToString() == "true")
                bRule = true;

            if (ViewState["htBRVal"] != null)
                htBRVal = (Hashtable)ViewState["htBRVal"];
        }
        dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        MyInit();
    }

    private void SaveQueryStr()
    {
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
        ViewState["sys_requestparent_id"] = LayUtil.GetQueryString(Request, "sys_requestparent_id");
        ViewState["templateid"] = LayUtil.GetQueryString(Request, "templateid");
        ViewState["field"] = LayUtil.GetQueryString(Request, "field");
        ViewState["from"] = LayUtil.GetQueryString(Request, "from");
        ViewState["sys_mail_id"] = LayUtil.GetQueryString(Request, "sys_mail_id");
        ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");
        ViewState["sys_requesttype_id"] = "";
    }

    private void MyInit()
    {
        string sReqId = "";
        strReqClass = "(Defalut)";
        strReqLinkType = "";

        if (ViewState["sys_request_id"] != null) sReqId = ViewState["sys_request_id"].ToString();
        if (ViewState["reqclass"] != null) strReqClass = ViewState["reqclass"].ToString();

        if (sReqId != "")
        { // edit mode
            DataSet ds = RequestDA.GetReqById(sReqId);
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                ShowMsg("Couldn't find this " + Application["apprequestterm"]);
                return;
            }
            // The stored class replaces the one from the query string.
            strReqClass = ds.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
            strReqLinkType = ds.Tables[0].Rows[0]["sys_requestlinktype"].ToString();
        }
        // A parent id in the query string makes this a spawned request.
        if (ViewState["sys_requestparent_id"] != null
                && ViewState["sys_requestparent_id"].ToString() != "")
        {
            strReqLinkType = "1";
        }
        if (strReqClass == "")
        {
            ShowMsg("Couldn't find " + Application["apprequestterm"] + " Class");
            return;
        }

        // The analyst's own layout of the class form, or the class's analyst form when he has none.
        string sReqXML = "";
        string sUser = Session["User"].ToString();
        bool bSpawn = (strReqLinkType == "1");
        if (bSpawn ? FormDesignerDA.ExistUserSpawnReqForm(sUser, strReqClass) : FormDesignerDA.ExistUserReqForm(sUser, strReqClass))
        {
            DataSet dsForm = bSpawn ? FormDesignerDA.GetUserSpawnReqForm(sUser, strReqClass) : FormDesignerDA.GetUserReqForm(sUser, strReqClass);
            sReqXML = dsForm.Tables[0].Rows[0]["formxml"].ToString();
        }
        else
        {
            DataSet dsClass = LibReqClassDA.GetReqClassAllInfo(strReqClass);
            if (dsClass != null && dsClass.Tables.Count > 0 && dsClass.Tables[0].Rows.Count > 0)
                sReqXML = dsClass.Tables[0].Rows[0][bSpawn ? "sys_requestclass_xmluserformspawn" : "sys_requestclass_xmluserform"].ToString();
        }
        if (sReqXML == "")
        {
            ShowMsg("Couldn't find " + Application["apprequestterm"] + " Class");
            return;
        }
        xmlForm = new XmlDocument();
        xmlForm.LoadXml(sReqXML);

        DataSet dsStatus = LibReqStatusDA.GetReqStatusList("");
        htStatus = new Hashtable();
        if (dsStatus != null && dsStatus.Tables.Count > 0)
        {
            foreach (DataRow dr in dsStatus.Tables[0].Rows)
                htStatus[dr["sys_status_ID"].ToString()] = dr["sys_status"].ToString();
        }

        LoadVal();
        if (sReqId != "")
        {
            LoadSus(GetValue("sys_request_id"), GetValue("sys_siteid"), GetValue("sys_requestdate"));
        }
        LoadCtrlInfo();
        LoadCtrl(dsUser);
    }

    private void LoadCtrlInfo()
    {
        nReqTypeCtrlCnt = 0;
        htCtrl = new Hashtable();
        htCtrlNode = new Hashtable();
        htChildName = new Hashtable();
        htTabNode = new Hashtable();
        htTabOrders = new Hashtable();
        htTabNodeWithInvIndex = new Hashtable();
        int nIndex = 0;
        foreach (XmlElement x in xmlForm.DocumentElement.ChildNodes)
        {
            if (x.InnerText == "sys_requesttype_id")
                nReqTypeCtrlCnt++;
            if (x.Name.Length >= 5 && x.Name.Substring(0, 5).ToLower() == "field"
                || x.Name.Length >= 4 && x.Name.Substring(0, 4).ToLower() == "sys_")
            {
                htChildName[x.InnerText] = x.Name;
                htCtrl[x.InnerText] = "true";
                htCtrlNode[x.InnerText] = x;
            }

            if (LayUtil.GetAttribute(x, "ontab") == "true")
            {
                bShowTab = true;
                string sOrder = LayUtil.GetAttribute(x, "ontaborder");
                if (sOrder != "")
                {
                    if (htTabNode[sOrder] == null)
                    {
                        htTabNode[sOrder] = x;
                    }
                    else
                    {
                        nIndex++;
                        htTabNodeWithInvIndex[nIndex.ToString()] = x;
                    }
                }
            }
        }

        if (nIndex > 0)
        {
            foreach (string sInvOrder in htTabNodeWithInvIndex.Keys)
            {
                for (int nOrder = 0; nOrder < 100; nOrder++)
                {
                    if (htTabNode[nOrder.ToString()] == null)
                    {
                        htTabNode[nOrder.ToString()] = htTabNodeWithInvIndex[sInvOrder];
                        break;
                    }
                }
            }
        }

        htCols = new Hashtable();
        htColSize = new Hashtable();
        DataSet dsCols = DataDesignDA.GetTblCol("request");
        if (dsCols != null && dsCols.Tables.Count > 0)
        {
            foreach (DataRow dr in dsCols.Tables[0].Rows)
            {
                htCols[dr["ColName"].ToString()] = dr["ColType"].ToString();
                htColSize[dr["ColName"].ToString()] = dr["ColSize"].ToString();
            }
        }
    }

    private void LoadVal()
    {
        if (xmlForm.DocumentElement == null) return;
        string sDesTbl = "request", sSqlString, sMasterTblLink, sDisplayTbl, sDisplayTblLink;

        sSqlString = "SELECT [" + sDesTbl + "].* ";
        foreach (XmlElement x in xmlForm.DocumentElement.ChildNodes)
        {
            sDisplayTbl = x.GetAttribute("displaytable");
            sDisplayTblLink = x.GetAttribute("displaytablelink");
            sMasterTblLink = x.GetAttribute("mastertablelink");
            if (sDisplayTbl != "" && sDisplayTbl != sDesTbl)
            {
                sSqlString
                    += ", (SELECT " + x.InnerText + " FROM [" + sDisplayTbl + "] WHERE [" + sDisplayTbl + "]." + sDisplayTblLink
                            + "=[" + sDesTbl + "]." + sMasterTblLink + ") AS " + x.InnerText;
            }
        }
        sSqlString += " FROM [" + sDesTbl + "]";
        if (ViewState["sys_request_id"] == null || ViewState["sys_request_id"].ToString() == "")
        {
            sSqlString += " WHERE sys_request_id = Null";
        }
        else
        {
            sSqlString += " WHERE sys_request_id='" + ViewState["sys_request_id"].ToString().Replace("'", "''") + "'";
        }
        dsOldValue = LayUtilDA.GetDSSQL(sSqlString);
    }

    public string GetValue(string strField)
    {
        string result = "";
        if (dsOldValue == null || dsOldValue.Tables.Count <= 0 || dsOldValue.Tables[0].Rows.Count <= 0)
        {
            // New request: defaults.
            switch (strField)
            {
                case "sys_request_id":
                    result = "(New " + Application["apprequestterm"] + ")";
                    break;
                case "sys_requestdate":
                    result = DateTime.Now.ToString();
                    break;
                case "sys_requestpriority":
                    result = SysDA.GetSettingValue("appdefaultpriority", Application);
                    break;
                case "sys_createdby":
                    result = Session["User"].ToString();
                    break;
                case "sys_requestclass_id":
                    result = strReqClass;
                    break;
                case "sys_requestparent_id":
                    if (ViewState["sys_requestparent_id"] != null)
                        result = ViewState["sys_requestparent_id"].ToString();
                    break;
                default:
                    result = "";
                    break;
            }
        }
        else
        {
            try
            {
                DataRow dr = dsOldValue.Tables[0].Rows[0];
                result = dr[strField].ToString();
                if (strField == "sys_request_hdmins")
                {
                    if (result == "")
                        result = RequestDA.GetReqDuration(dr["sys_requestdate"].ToString(), DateTime.Now, listSus).ToString();
                }
                else if (strField == "sys_request_24mins")
                {
                    if (result == "")
                        result = RequestDA.GetReqDuration24Min(dr["sys_requestdate"].ToString(), DateTime.Now).ToString();
                }
                else if (strField == "sys_request_timespent")
                {
                    string strDurationType = SysDA.GetSettingValue("statsdurationdisplay", Application);
                    result = RequestDA.Mins2Time(result, strDurationType);
                }
            }
            catch
            {
                result = "";
            }
        }
        return result;
    }

    /// <summary>
    /// The form's buttons: save, and the pages of the request's status, tasks, history, attachments,
    /// comments, callbacks, costs and links, each after saving the request. Each goes where the
    /// button's own link goes for an analyst without change rights (the tab buttons add one item
    /// through btnAddTask_Click and the like).
    /// </summary>
    protected void sys_button1_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            Response.Redirect(GetListURL());
        }
    }

    protected void sys_button2_Click(object sender, ImageClickEventArgs e)
    {
        GoAfterSave("ReqChgStatus.aspx?sys_request_id=");
    }

    protected void sys_button3_Click(object sender, ImageClickEventArgs e)
    {
        GoAfterSave("UserTask.aspx?sys_request_id=");
    }

    protected void sys_button5_Click(object sender, ImageClickEventArgs e)
    {
        GoAfterSave("ReqHistory.aspx?sys_request_id=");
    }

    protected void sys_button6_Click(object sender, ImageClickEventArgs e)
    {
        GoAfterSave("ReqAttach.aspx?sys_request_id=");
    }

    protected void sys_button7_Click(object sender, ImageClickEventArgs e)
    {
        GoAfterSave("ReqComment.aspx?CommentHTML=" + strCommentHtml + "&sys_request_id=");
    }

    protected void sys_button8_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            // With this mark GetUserInput gives the spawned request the parent of its query string.
            Session["Spwan"] = "SpwanReq";
            Response.Redirect("ReqInfo.aspx?sys_requestparent_id=" + ViewState["sys_request_id"] + "&reqclass=" + strReqClass);
        }
    }

    protected void sys_button10_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            Response.Redirect("ReqCopy.aspx?sys_request_id=" + ViewState["sys_request_id"]);
        }
    }

    protected void sys_button11_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            Response.Redirect("ReqChgClass.aspx?sys_request_id=" + ViewState["sys_request_id"]);
        }
    }

    protected void sys_button12_Click(object sender, ImageClickEventArgs e)
    {
        GoAfterSave("ReqCallback.aspx?sys_request_id=");
    }

    protected void sys_button13_Click(object sender, ImageClickEventArgs e)
    {
        GoAfterSave("ReqCost.aspx?sys_request_id=");
    }

    protected void sys_button14_Click(object sender, ImageClickEventArgs e)
    {
        GoAfterSave("ReqLink.aspx?sys_request_id=");
    }

    protected void sys_button15_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            Response.Redirect("ProblemInfo.aspx?newfromreq=" + ViewState["sys_request_id"]);
        }
    }

    protected void sys_button16_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            Response.Redirect("ChangeInfo.aspx?newfromreq=" + ViewState["sys_request_id"]);
        }
    }

    /// <summary>
    /// Saves the request and goes to the page, its address ending in the id the save gave a new
    /// request; where the save opens the priority or task-template dialog, the page is the one the
    /// dialog goes on to.
    /// </summary>
    private void GoAfterSave(string strURL)
    {
        if (SaveReqData())
        {
            strURL += ViewState["sys_request_id"];
            ViewState["PostConfirmURL"] = strURL;
            if (!PromptPopup())
            {
                Response.Redirect(strURL);
            }
        }
    }

    private void LoadSus(string strReqId, string strPrId, string strSiteId, string strBegin)
    {
        LoadSus(strReqId, strSiteId, strBegin);
    }

    private bool CheckDuration(string strVal)
    {
        bool bRet = true;
        string strDurationType = SysDA.GetSettingValue("statsdurationdisplay", Application);
        if (strDurationType == "decimal")
        {
            if (strVal != "")
            {
                if (!LayUtil.IsNumeric(strVal))
                {
                    bRet = false;
                }
            }
        }
        else
        {
            if (strVal != "")
            {
                // The same whole-string check is repeated once for each character, so the result
                // is the same as checking it once.
                for (int i = 0; i < strVal.Length; i++)
                {
                    string[] split = strVal.Split(new Char[] { ' ' });
                    if (split.Length == 2)
                    {
                        string strFirst = split.ElementAt(0);
                        if (strFirst.Length >= 2 && strFirst.Substring(strFirst.Length - 2).ToLower() == "hr")
                        {
                            if (!LayUtil.IsNumeric(strFirst.Substring(0, strFirst.Length - 2)))
                            {
                                bRet = false;
                            }
                        }
                        else
                        {
                            bRet = false;
                        }

                        string strSecond = split.ElementAt(1);
                        if (strSecond.Length >= 1 && strSecond.Substring(strSecond.Length - 1).ToLower() == "m")
                        {
                            string strTemp = strSecond.Substring(0, strSecond.Length - 1);
                            if (LayUtil.IsNumeric(strTemp))
                            {
                                int nMins = int.Parse(strTemp);
                                if (nMins >= 60)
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

    //Working hr calculation Start
    private string GetWeekDayNum(DateTime dt)
    {
        string strDayNum;
        switch (dt.DayOfWeek.ToString())
        {
            case "Monday":
                strDayNum = "1";
                break;
            case "Tuesday":
                strDayNum = "2";
                break;
            case "Wednesday":
                strDayNum = "3";
                break;
            case "Thursday":
                strDayNum = "4";
                break;
            case "Friday":
                strDayNum = "5";
                break;
            case "Saturday":
                strDayNum = "6";
                break;
            case "Sunday":
                strDayNum = "7";
                break;
            default:
                strDayNum = "7";
                break;
        }
        return strDayNum;
    }

    /// <summary>
    /// Caches the open and close times for day 1 to 7 from xmlHours. Every openN and closeN tag
    /// must exist, or Item(0) is null and this throws. An empty InnerText marks a closed day.
    /// </summary>
    private void PrePareHrHash()
    {
        htOpenHr = new Hashtable();
        htCloseHr = new Hashtable();
        for (int i = 1; i < 8; i++)
        {
            string strOpenTime = "open" + i.ToString();
            string strCloseTime = "close" + i.ToString();
            htOpenHr.Add(strOpenTime, xmlHours.DocumentElement.GetElementsByTagName(strOpenTime).Item(0).InnerText);
            htCloseHr.Add(strCloseTime, xmlHours.DocumentElement.GetElementsByTagName(strCloseTime).Item(0).InnerText);
        }
    }

    /// <summary>
    /// Builds the cache on first use. It is never rebuilt, so if xmlHours changes later the old
    /// hours are still used.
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

        string strKey = "close" + GetWeekDayNum(dt);
        if (htCloseHr[strKey] != null)
        {
            return htCloseHr[strKey].ToString();
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// A day counts as working only when it has both an open and a close time.
    /// </summary>
    private bool IsWorking(DateTime dt)
    {
        if (GetOpenTime(dt) == "" || GetCloseTime(dt) == "")
        {
            return false;
        }
        else
            return true;
    }

    /// <summary>
    /// Builds listSus, the non-working periods from the request start to now plus the escalation
    /// limit. It covers time before opening, after closing, whole closed days, and suspensions
    /// stored in the database, so duration timing can skip them. Does nothing when strBegin is
    /// empty, which leaves listSus as it was.
    /// </summary>
    private void LoadSus(string strReqId, string strSiteId, string strBegin)
    {
        if (strBegin == "") return;

        string strCom = UserDA.GetComNameFrmSiteId(strSiteId);
        string strExec = "";

        // Working hours are taken first from the site, then from its company, and only then from
        // the global setting. An empty XML column counts as not set.
        DataSet dsSite = UserDA.GetSitesById(strSiteId);
        if (dsSite == null || dsSite.Tables.Count <= 0 || dsSite.Tables[0].Rows.Count <= 0 ||
            dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
        {
            DataSet ds = UserDA.GetCompanyInfo(strCom);
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0 ||
                ds.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
            {
                xmlHours = UserDA.LoadGlobalHoursXML();
            }
            else
            {
                strExec = ds.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
                xmlHours = new XmlDocument();
                xmlHours.LoadXml(strExec);
            }
        }
        else
        {
            strExec = dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
            xmlHours = new XmlDocument();
            xmlHours.LoadXml(strExec);
        }

        listSus = new List<SusPeriod>();
        SusPeriod sp;
        DateTime ReqBegin = DateTime.Parse(strBegin);
        // The end of the timed window is now plus "appescalationlimit" months. int.Parse throws if
        // that setting is not an integer.
        DateTime ReqEnd = DateTime.Now.AddMonths(int.Parse(SysDA.GetSettingValue("appescalationlimit", Application)));
        // When the start and end fall on the same calendar day, only that day's open and close
        // times decide what is suspended.
        if (System.DateTime.Compare(ReqBegin.Date, ReqEnd.Date) == 0)
        {// the same day
            // A day with no open or close time is a closed day, so the whole window is suspended.
            if (!IsWorking(ReqBegin))
            {
                sp = new SusPeriod(ReqBegin, ReqEnd);
                listSus.Add(sp);
            }
            else
            {
                String strOpenTime = GetOpenTime(ReqBegin);
                String strCloseTime = GetCloseTime(ReqBegin);
                DateTime dtOpen = DateTime.Parse(ReqBegin.ToShortDateString() + " " + strOpenTime);
                DateTime dtClose = DateTime.Parse(ReqBegin.ToShortDateString() + " " + strCloseTime);
                // Start before opening: suspend from the start to opening, and also from closing
                // to the end if the window runs past closing.
                if (System.DateTime.Compare(ReqBegin, dtOpen) < 0)
                {// earlier than open
                    if (System.DateTime.Compare(ReqEnd, dtOpen) < 0)
                    {
                        sp = new SusPeriod(ReqBegin, ReqEnd);
                        listSus.Add(sp);
                    }
                    else if (System.DateTime.Compare(ReqEnd, dtClose) > 0)
                    {
                        sp = new SusPeriod(ReqBegin, dtOpen);
                        listSus.Add(sp);
                        sp = new SusPeriod(dtClose, ReqEnd);
                        listSus.Add(sp);
                    }
                    else
                    {
                        sp = new SusPeriod(ReqBegin, dtOpen);
                        listSus.Add(sp);
                    }
                }
                else if (System.DateTime.Compare(ReqBegin, dtClose) < 0)
                {// between open and close
                    if (System.DateTime.Compare(ReqEnd, dtClose) > 0)
                    {
                        sp = new SusPeriod(dtClose, ReqEnd);
                        listSus.Add(sp);
                    }
                }
                else
                {// later than close 
                    // Start after closing: the rest of the window is outside working hours.
                    sp = new SusPeriod(ReqBegin, ReqEnd);
                    listSus.Add(sp);
                }
            }

        }
        else
        {
            // For several days, dtSusBegin carries the start of the current gap forward, from one
            // day's close to the next working day's open. Example: a request at 18:00 Friday with
            // hours 09:00-17:00 on weekdays gives one period from 18:00 Friday to 09:00 Monday.
            TimeSpan ts = ReqEnd.Date - ReqBegin.Date;
            int days = ts.Days;

            DateTime dtSusBegin;
            if (!IsWorking(ReqBegin))
            {
                dtSusBegin = ReqBegin;
            }
            else
            {
                String strOpenTime = GetOpenTime(ReqBegin);
                String strCloseTime = GetCloseTime(ReqBegin);
                DateTime dtOpen = DateTime.Parse(ReqBegin.ToShortDateString() + " " + strOpenTime);
                DateTime dtClose = DateTime.Parse(ReqBegin.ToShortDateString() + " " + strCloseTime);
                if (System.DateTime.Compare(ReqBegin, dtOpen) < 0)
                {// earlier than open
                    sp = new SusPeriod(ReqBegin, dtOpen);
                    listSus.Add(sp);
                    // Starting before opening: the morning gap is added now, and the next gap
                    // begins at this day's close.
                    dtSusBegin = dtClose;
                }
                else if (System.DateTime.Compare(ReqBegin, dtClose) < 0)
                {// earlier than close 
                    dtSusBegin = dtClose;
                }
                else
                {// later than close 
                    dtSusBegin = ReqBegin;
                }
            }

            // Days strictly between the first and last day. Closed days are skipped, so they stay
            // inside the gap that is currently open.
            for (int i = 1; i < days; i++)
            {
                DateTime dtT = ReqBegin.AddDays(i);
                if (!IsWorking(dtT))
                {
                    continue;
                }
                String strOpenTime = GetOpenTime(dtT);
                String strCloseTime = GetCloseTime(dtT);
                DateTime dtOpen = DateTime.Parse(dtT.ToShortDateString() + " " + strOpenTime);
                DateTime dtClose = DateTime.Parse(dtT.ToShortDateString() + " " + strCloseTime);
                sp = new SusPeriod(dtSusBegin, dtOpen);
                listSus.Add(sp);
                dtSusBegin = dtClose;
            }


            // The last day closes the gap still open: at the end time if that day is closed or
            // before opening, otherwise at opening, and after closing a trailing period from close
            // to the end is added too.
            if (!IsWorking(ReqEnd))
            {
                sp = new SusPeriod(dtSusBegin, ReqEnd);
                listSus.Add(sp);
            }
            else
            {
                String strOpenTime = GetOpenTime(ReqEnd);
                String strCloseTime = GetCloseTime(ReqEnd);
                DateTime dtOpen = DateTime.Parse(ReqEnd.ToShortDateString() + " " + strOpenTime);
                DateTime dtClose = DateTime.Parse(ReqEnd.ToShortDateString() + " " + strCloseTime);

                if (System.DateTime.Compare(ReqEnd, dtOpen) < 0)
                {// earlier than open
                    sp = new SusPeriod(dtSusBegin, ReqEnd);
                    listSus.Add(sp);
                }
                else if (System.DateTime.Compare(ReqEnd, dtClose) < 0)
                {// earlier than close 
                    sp = new SusPeriod(dtSusBegin, dtOpen);
                    listSus.Add(sp);
                }
                else
                {// later than close 
                    sp = new SusPeriod(dtSusBegin, dtOpen);
                    listSus.Add(sp);
                    sp = new SusPeriod(dtClose, ReqEnd);
                    listSus.Add(sp);
                }
            }
        }// end of else, merely there are several days

        //Add all the SusPeriod return from DB
        DataSet dsSus = null;
        // A numeric request id means an existing request, whose own, site and company suspensions
        // are loaded. Otherwise only global suspensions from the start time are used.
        if (LayUtil.IsNumeric(strReqId))
        {
            dsSus = UserDA.GetSuspension(strReqId, strSiteId, strCom, ReqBegin, DateTime.Now);
        }
        else
        {
            dsSus = UserDA.GetGlobalSuspensionReq(ReqBegin);
        }

        if (dsSus != null && dsSus.Tables.Count > 0)
        {
            foreach (DataRow dr in dsSus.Tables[0].Rows)
            {
                String strDTEnd = dr["sys_suspend_end"].ToString();
                if (strDTEnd == "")
                {//permanent suspension
                    // A suspension with no end is treated as permanent. Its end is set 1000 years
                    // past the window and it is flagged, so merging keeps it open-ended.
                    sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()), ReqEnd.AddYears(1000), true);
                }
                else
                {
                    sp = new SusPeriod(DateTime.Parse(dr["sys_suspend_begin"].ToString()), DateTime.Parse(dr["sys_suspend_end"].ToString()));
                }
                listSus.Add(sp);
            }
        }

        //remove duplicated SusPeriod
        MergeSusPrdList();
    }//End of LoadSus

    /// <summary>
    /// Two periods overlap when neither one ends before the other starts. Periods that only touch,
    /// where one ends at the same moment the next starts, also count as overlapping, so
    /// back-to-back periods are joined.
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
    /// The merged period takes the earlier start and the later end. A permanent suspension
    /// (bEndNull) wins over any fixed end, so merging with it always gives a permanent result.
    /// </summary>
    private SusPeriod MergeSP(SusPeriod spA, SusPeriod spB)
    {
        SusPeriod result = new SusPeriod();
        if (spA.bEndNull || spB.bEndNull)
        {
            result.bEndNull = true;
            if (spA.bEndNull)
            {
                // The end of the permanent side is kept, which is far in the future (see the
                // 1000-year end in LoadSus), so later overlap checks still treat it as open-ended.
                result.dtEnd = spA.dtEnd;
            }
            else
            {
                result.dtEnd = spB.dtEnd;
            }
        }
        else
        {
            if (DateTime.Compare(spA.dtEnd, spB.dtEnd) < 0)
            {
                result.dtEnd = spB.dtEnd;
            }
            else
            {
                result.dtEnd = spA.dtEnd;
            }
            result.bEndNull = false;
        }

        if (DateTime.Compare(spA.dtStart, spB.dtStart) < 0)
        {
            result.dtStart = spA.dtStart;
        }
        else
        {
            result.dtStart = spB.dtStart;
        }

        return result;
    }

    private static int CompareSP(SusPeriod spA, SusPeriod spB)
    {
        return DateTime.Compare(spA.dtStart, spB.dtStart);
    }

    /// <summary>
    /// Folds overlapping suspended periods together until no two touch, then sorts the list by
    /// start time. After a merge the scan restarts at the same index i, because the merged period
    /// is appended at the end and may now overlap earlier entries. Example: 08:00-10:00 and
    /// 09:30-12:00 become 08:00-12:00.
    /// </summary>
    private void MergeSusPrdList()
    {
        int i, j;
        // i only moves forward when sp1 overlaps nothing after it, so every pair is checked at
        // least once.
        for (i = 0; i < listSus.Count; )
        {
            SusPeriod sp1 = listSus.ElementAt(i);
            bool bMerged = false;
            for (j = i + 1; j < listSus.Count; j++)
            {
                SusPeriod sp2 = listSus.ElementAt(j);
                if (SPOverlapped(sp1, sp2))
                {//two are overlapping, merge & replace
                    SusPeriod spNew = MergeSP(sp1, sp2);
                    // Both originals are removed before the merged period is added, so the list
                    // shrinks by one on every merge and the outer loop always ends.
                    listSus.Remove(sp1);
                    listSus.Remove(sp2);
                    listSus.Add(spNew);
                    bMerged = true;
                    break;
                }
            }
            if (!bMerged)
            {//no more overlap for 'sp1'
                i++;
            }
        }
        //now sorting
        listSus.Sort(CompareSP);
    }
}
