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
        FormPageBR.SaveQueryStr(ViewState, Request, "sys_request_id", "reqclass", "sys_requestparent_id", "templateid",
            "field", "from", "sys_mail_id", "sys_problem_id", "sys_change_id", "inline");
        ViewState["sys_requesttype_id"] = "";
    }

    private void MyInit()
    {
        string sReqId = "";
        strReqClass = "(Defalut)";
        strReqLinkType = "";

        if (ViewState["sys_request_id"] != null) sReqId = ViewState["sys_request_id"].ToString();
        if (ViewState["reqclass"] != null) strReqClass = ViewState["reqclass"].ToString();
        Session["requestexportid"] = sReqId; // the form's export link exports the request shown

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

    /// <summary>
    /// Indexes the form layout by the field each node holds, collects the nodes placed on tabs and
    /// reads the request table's column types and sizes (FormPageBR); counts the request type fields.
    /// </summary>
    private void LoadCtrlInfo()
    {
        nReqTypeCtrlCnt = 0;
        foreach (XmlElement x in xmlForm.DocumentElement.ChildNodes)
        {
            if (x.InnerText == "sys_requesttype_id")
                nReqTypeCtrlCnt++;
        }
        htTabOrders = new Hashtable();
        bShowTab |= FormPageBR.IndexFormNodes(xmlForm, out htCtrl, out htCtrlNode, out htChildName, out htTabNode, out htTabNodeWithInvIndex);
        FormPageBR.LoadColTypes("request", out htCols, out htColSize);
    }

    private void LoadVal()
    {
        if (xmlForm.DocumentElement == null) return;
        string sSqlString = FormPageBR.ValueSelectSql(xmlForm, "request", true);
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
            if (ViewState["sys_mail_id"].ToString() != "") // new request from mail
            {
                if (htMailVal == null)
                {
                    LoadMailVal();
                }
                if (strField == "sys_problemdesc" && htCtrlNode["sys_problemdesc"] != null && htMailVal[strField] != null)
                {
                    XmlElement xmlNode = (XmlElement)htCtrlNode["sys_problemdesc"];
                    if (xmlNode.GetAttribute("htmleditor") == "true" && htMailVal["sys_mail_html"].ToString() != "true")
                    {
                        return HttpUtility.HtmlEncode(htMailVal[strField].ToString()).Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
                    }
                    if (xmlNode.GetAttribute("htmleditor") != "true" && htMailVal["sys_mail_html"].ToString() == "true")
                    {
                        Telerik.Web.UI.RadEditor res = new Telerik.Web.UI.RadEditor();
                        res.Content = htMailVal[strField].ToString();
                        return res.Text;
                    }
                }
                if (htMailVal[strField] != null)
                {
                    return htMailVal[strField].ToString();
                }
            }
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
            // With this mark GetUserInput gives the spawned request the parent of its query string on its first save.
            Session["Spwan"] = "SpwanReq";
            Response.Redirect("ReqInfo.aspx?sys_requestparent_id=" + ViewState["sys_request_id"] + "&reqclass=" + strReqClass);
        }
    }

    protected void sys_button10_Click(object sender, ImageClickEventArgs e)
    {
        GoAfterSave("ReqCopy.aspx?sys_request_id=");
    }

    protected void sys_button11_Click(object sender, ImageClickEventArgs e)
    {
        GoAfterSave("ReqChgClass.aspx?sys_request_id=");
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
        GoAfterSave("ProblemInfo.aspx?newfromreq=");
    }

    protected void sys_button16_Click(object sender, ImageClickEventArgs e)
    {
        GoAfterSave("ChangeInfo.aspx?newfromreq=");
    }

    /// <summary>
    /// Saves the request and goes to the page, its address ending in the id the save gave a new
    /// request; where the save opens the priority or task-template dialog, the page is the one the
    /// dialog goes on to; that page's Back (Session["ButtonBack"]) returns to this request.
    /// </summary>
    private void GoAfterSave(string strURL)
    {
        if (SaveReqData())
        {
            Session["ButtonBack"] = "ReqInfo.aspx?sys_request_id=" + ViewState["sys_request_id"];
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
        return SusPeriodBR.CheckDuration(strVal, SysDA.GetSettingValue("statsdurationdisplay", Application));
    }

    /// <summary>
    /// Builds listSus, the non-working periods from the request start to now plus the escalation
    /// limit, so duration timing can skip them (SusPeriodBR.LoadSus). Does nothing when strBegin is
    /// empty, which leaves listSus as it was.
    /// </summary>
    private void LoadSus(string strReqId, string strSiteId, string strBegin)
    {
        if (strBegin == "") return;
        listSus = SusPeriodBR.LoadSus(strReqId, strSiteId, strBegin, Application, ref xmlHours, ref htOpenHr, ref htCloseHr);
    }
}
