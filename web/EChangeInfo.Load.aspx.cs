using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using Telerik.Web.UI;
using Infragistics.Web.UI.LayoutControls;

/// <summary>
/// The entry piece of the end user's change page, which the first commit lacks: the class fields,
/// Page_Load and the members the other pieces call (layout index, stored values, tabs, business
/// rules, approval templates), written from their callers after the analyst's change page.
/// </summary>
public partial class EChangeInfo : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    public XmlDocument xmlForm;
    public DataSet dsOldValue;
    public Hashtable htCols;
    public Hashtable htColSize;
    public Hashtable htStatus;
    public Hashtable htChildName;
    private Hashtable htMailVal;
    private Hashtable htReqVal;
    private Hashtable htProblemVal;

    public Hashtable htCtrlNode = null;
    public string strNewPK = "";
    public bool bAllowChange = true;
    List<SusPeriod> listSus = null;
    XmlDocument xmlHours = null;
    Hashtable htOpenHr = null;
    Hashtable htCloseHr = null;
    public int nReqTypeCtrlCnt = 0;
    public Hashtable htCtrl = null;
    public XmlElement nodeComment = null;
    public bool bShowTab = false;
    public Hashtable htTabNode = null;
    public Hashtable htTabOrders = null;
    public Hashtable htTabNodeWithInvIndex = null;
    public Hashtable htTabs = null;
    public Hashtable htTabText = null;
    public Hashtable htTabName = null;
    public Hashtable htBRVal = null;
    public bool bRule = false;
    public string strTabHeight = "200";
    public StringBuilder sbTxt = null;
    public int nLen = 0;
    Hashtable htChgType = null;

    /// <summary>
    /// Runs on every request, postbacks included; MyInit rebuilds the form layout, lookups and
    /// stored values each time, because none of them are kept between requests.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Response.CacheControl = "no-cache";
        Response.AddHeader("Pragma", "no-cache");
        Response.Expires = -1;
        LayUtil.CheckLoginEUser(Session, Response);

        if (!IsPostBack)
        {
            // Changes are served only when the "apprpclevel" setting is "true", as on the other
            // end-user change pages.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true") { Response.End(); return; }

            SaveQueryStr();
            dialogMsg.WindowState = DialogWindowState.Hidden;
            dialogApplyApproval.WindowState = DialogWindowState.Hidden;
            dialogTaskTemplate.WindowState = DialogWindowState.Hidden;

            LayUtil.SetFont(dialogMsg, Application);
            LayUtil.SetFont(dialogApplyApproval, Application);
            LayUtil.SetFont(dialogTaskTemplate, Application);
        }
        else
        {
            if (ViewState["bRule"] != null && ViewState["bRule"].ToString() == "true") { bRule = true; }
            if (ViewState["htBRVal"] != null) { htBRVal = (Hashtable)ViewState["htBRVal"]; }
        }

        MyInit();
    }

    /// <summary>Copies the query-string values into ViewState once, on the first load.</summary>
    private void SaveQueryStr()
    {
        FormPageBR.SaveQueryStr(ViewState, Request, "sys_change_id", "sys_mail_id", "field", "from",
            "sys_problem_id", "sys_request_id", "newfromreq", "newfromproblem");
        ViewState["sys_change_requesttype"] = "";
    }

    /// <summary>
    /// Loads the layout (the user's own, else the shared "change" form), the lookups and the stored
    /// values, then builds the controls: LoadCtrl for a stored change, LoadNewCtrl for a new one.
    /// </summary>
    private void MyInit()
    {
        string sys_change_id = "";
        if (ViewState["sys_change_id"] != null) { sys_change_id = ViewState["sys_change_id"].ToString(); }

        if (sys_change_id != "")
        {
            DataSet ds = ChangeDA.GetChangeFullInfoById(sys_change_id);
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                ShowMsg("Couldn't find this Change");
                return;
            }
            if (!IsPostBack)
            {
                ViewState["sys_change_requesttype"] = ds.Tables[0].Rows[0]["sys_change_requesttype"].ToString();
            }
        }

        string xmlDoc = "";
        if (FormDesignerDA.ExistUserChangeForm(Session["User"].ToString()))
        {
            DataSet ds = FormDesignerDA.GetUserChangeForm(Session["User"].ToString());
            xmlDoc = ds.Tables[0].Rows[0]["formxml"].ToString();
        }
        else
        {
            xmlDoc = FormDesignerDA.LoadFormXMLFromDB("change");
        }

        xmlForm = new XmlDocument();
        if (xmlDoc == "")
        {
            ShowMsg("Couldn't load the Change form");
            return;
        }
        xmlForm.LoadXml(xmlDoc);

        DataSet chgStatusDs = LibChgStatusDA.GetChgStatusList("");
        htStatus = new Hashtable();
        if (chgStatusDs != null && chgStatusDs.Tables.Count > 0)
        {
            foreach (DataRow chgStatusRow in chgStatusDs.Tables[0].Rows)
            {
                htStatus[chgStatusRow["sys_change_status_id"].ToString()] = chgStatusRow["sys_change_status"].ToString();
            }
        }

        if (sys_change_id != "") { LoadVal(); }

        DataSet dsType = LibChgTypeDA.GetList("");
        htChgType = new Hashtable();
        htChgType[""] = "(None)";
        if (dsType != null && dsType.Tables.Count > 0)
        {
            foreach (DataRow dr in dsType.Tables[0].Rows)
            {
                htChgType[dr["sys_changetype_id"].ToString()] = dr["sys_changetype"].ToString();
            }
        }

        LoadCtrlInfo();
        if (sys_change_id != "")
        {
            LoadCtrl();
        }
        else
        {
            LoadNewCtrl();
        }
    }

    /// <summary>
    /// Indexes the form layout by the field each node holds, collects the nodes placed on tabs and
    /// reads the change table's column types and sizes (FormPageBR).
    /// </summary>
    private void LoadCtrlInfo()
    {
        nReqTypeCtrlCnt = 0;
        bShowTab |= FormPageBR.IndexFormNodes(xmlForm, out htCtrl, out htCtrlNode, out htChildName, out htTabNode, out htTabNodeWithInvIndex);
        FormPageBR.LoadColTypes("change", out htCols, out htColSize);
    }

    /// <summary>
    /// Reads the change row plus one sub-select per layout node that shows a value from another
    /// table, so the stored values and their display texts come back in one row.
    /// </summary>
    private void LoadVal()
    {
        string sSQL = FormPageBR.ValueSelectSql(xmlForm, "change", true) + " WHERE sys_change_id=@sys_change_id";
        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sSQL);
        cmd.Parameters.AddWithValue("@sys_change_id", ViewState["sys_change_id"].ToString());
        dsOldValue = LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// One tab per element placed on the tab, in order, with the editors of the four text fields of
    /// a change (FormPageBR.AddChangeTabs), which GetUserInput reads back, and the comment list.
    /// </summary>
    private void AddTabs(WebTab tab)
    {
        htTabOrders = new Hashtable();
        htTabs = new Hashtable();
        htTabText = new Hashtable();
        htTabName = new Hashtable();
        FormPageBR.AddChangeTabs(tab, htTabNode, htTabOrders, htTabs, htTabText, htTabName, Application, strTabHeight,
            GetValue, node => !bAllowChange || UserReadOnly(node), null);
        // The comments button placed on the tab: its tab lists the change's comments the end user sees,
        // under the add button of the end user's request page.
        if (htTabs["sys_button7"] != null)
        {
            htTabName["comment"] = "sys_button7";
            FormPageBR.CommentTab((ContentTabItem)htTabs["sys_button7"], Application, bAllowChange, btnAddCommnt_Click,
                "EChgComment.aspx?sys_change_id=" + ViewState["sys_change_id"]).Controls.Add(LayUtil.LoadControl(this, "EChgHdgCommt.ascx", ViewState["sys_change_id"].ToString(), htTabName,
                ChangeDA.GetEUserCommentByChgId(ViewState["sys_change_id"].ToString()), !bAllowChange, false, ""));
        }
    }

    /// <summary>The comments tab's add button: saves the change, then opens a new comment that comes back to this tab.</summary>
    private void btnAddCommnt_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveChangeData())
        {
            Response.Redirect("EChgCommtInfo.aspx?from=change&field=" + htTabName["comment"] + "&sys_change_id=" + ViewState["sys_change_id"]);
        }
    }

    /// <summary>
    /// True when the node asks to skip business-rule values: on a new change "IgnoreBRNew", else
    /// "IgnoreBRUpd".
    /// </summary>
    public bool IgnoreBRVal(XmlElement node)
    {
        string strIgnoreBR;
        if (ViewState["sys_change_id"] == null || ViewState["sys_change_id"].ToString() == "") strIgnoreBR = node.GetAttribute("IgnoreBRNew");
        else strIgnoreBR = node.GetAttribute("IgnoreBRUpd");
        return strIgnoreBR == "true";
    }

    #region Business Rule
    private bool MatchSel(DataRow dr)
    {
        string strField = dr["sys_brsel_field"].ToString();
        string strOp = dr["sys_brsel_op"].ToString();
        string strVal = dr["sys_brsel_value"].ToString().ToLower();
        string strUserInput = "";
        if (htCtrlNode[strField] != null)
        {
            strUserInput = GetUserInput((XmlElement)htCtrlNode[strField]);
            DataSet dsTemp = null;
            if (strField == "sys_urgency") dsTemp = LibUrgencyDA.GetItemInfoById(strUserInput);
            else if (strField == "sys_impact") dsTemp = LibImpactDA.GetItemInfoById(strUserInput);
            else if (strField == "sys_itservice") dsTemp = LibITServiceDA.GetItemInfoById(strUserInput);
            if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
            {
                strUserInput = dsTemp.Tables[0].Rows[0][strField].ToString();
            }
        }
        else if (strField == "sys_change_status")
        {
            strUserInput = ChangeDA.GetChangeStatustextbyChangestatusId(GetValue("sys_change_status"));
        }
        strUserInput = strUserInput.ToLower();
        switch (strOp)
        {
            case "is": return strUserInput == strVal;
            case "is not": return strUserInput != strVal;
            case "contains": return strUserInput.IndexOf(strVal) != -1;
            case "does not contain": return strUserInput.IndexOf(strVal) == -1;
            case "begins with": return strUserInput.StartsWith(strVal);
            case "ends with": return strUserInput.EndsWith(strVal);
            default: return false;
        }
    }

    /// <summary>
    /// Runs the enabled change business rules against the input; the actions of each matching rule
    /// fill htBRVal (first rule wins per field), which the input readers then return.
    /// </summary>
    public void CheckBusinessRule()
    {
        htBRVal = new Hashtable();
        DataSet ds = BusinessRuleDA.GetEnableChgBRList();
        if (ds == null || ds.Tables.Count <= 0) return;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            string strBRId = dr["sys_businessrule_id"].ToString();
            bool bUseAnd = dr["sys_businessrule_logic"].ToString() == "AND";

            DataSet dsSel = BusinessRuleDA.GetBRSelList(strBRId);
            if (dsSel == null || dsSel.Tables.Count <= 0 || dsSel.Tables[0].Rows.Count <= 0) continue;

            bool bMatch = bUseAnd;
            foreach (DataRow drSel in dsSel.Tables[0].Rows)
            {
                if (bUseAnd)
                {
                    bMatch = bMatch && MatchSel(drSel);
                    if (!bMatch) break;
                }
                else
                {
                    bMatch = bMatch || MatchSel(drSel);
                    if (bMatch) break;
                }
            }
            if (!bMatch) continue;

            DataSet dsAction = BusinessRuleDA.GetBRActionList(strBRId);
            if (dsAction == null || dsAction.Tables.Count <= 0 || dsAction.Tables[0].Rows.Count <= 0) continue;

            bRule = true;
            ViewState["bRule"] = "true";
            foreach (DataRow drAction in dsAction.Tables[0].Rows)
            {
                string strBRField = drAction["sys_braction_field"].ToString();
                string strBRValue = drAction["sys_braction_value"].ToString();
                if (htBRVal[strBRField] != null) continue;
                if (strBRField == "sys_assignedto") { if (!UserDA.CheckExistUser(strBRValue)) continue; }
                else if (strBRField == "sys_assignedtoanalgroup") { if (!UserDA.CheckExistAnaGrp(strBRValue)) continue; }
                else if (strBRField == "sys_change_requesttype") { if (!LibChgReqTypeDA.CheckExist(strBRValue)) continue; }
                else if (strBRField == "sys_change_status") { if (!LibChgStatusDA.CheckExist(strBRValue)) continue; }
                else if (strBRField == "sys_urgency") { if (!LibUrgencyDA.CheckExistId(strBRValue)) continue; }
                else if (strBRField == "sys_itservice") { if (!LibITServiceDA.CheckExistId(strBRValue)) continue; }
                else if (strBRField == "sys_impact") { if (!LibImpactDA.CheckExistId(strBRValue)) continue; }
                else if (strBRField.Length >= 4 && strBRField.Substring(0, 4) != "sys_")
                {
                    if (htCols[strBRField] == null) continue;
                    string strDataType = htCols[strBRField].ToString();
                    if ((strDataType == "Integer" || strDataType == "Decimal") && !LayUtil.IsNumeric(strBRValue)) continue;
                }
                htBRVal[strBRField] = strBRValue;
            }
            ViewState["htBRVal"] = htBRVal;
        }
    }
    #endregion

    #region Change Approvals
    /// <summary>
    /// Replaces the change's approvals with those of the change type's or the request type's
    /// approval template.
    /// </summary>
    private void ApplyApprovalTemplate(string strTemplateType)
    {
        string strChgId = ViewState["sys_change_id"].ToString();
        if (!ChangeDA.ClearChgApproval(strChgId))
        {
            ShowMsg("Failed to delete existing Approvals.");
        }

        string strChgType = "";
        string strReqType = "";
        if (strTemplateType == "changetype")
        {
            strChgType = htChgType[GetUserInputDD("sys_change_type")].ToString();
        }
        else
        {
            strReqType = GetUserInputText("sys_change_requesttype");
        }

        DataSet ds = null;
        if (strReqType != "") ds = LibChgReqTypeDA.GetChgReqTypeApprovalTemplate(strReqType);
        else if (strChgType != "") ds = LibChgTypeDA.GetChgTypeApprovalTemplate(strChgType);
        if (ds == null || ds.Tables.Count <= 0) return;

        // Keys: template approval id; values: the new approval id, for the "depends on" links.
        Hashtable htChgAppTemp = new Hashtable();
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            if (ChangeDA.InsChgApprover(strChgId, dr["sys_username"].ToString(), dr["sys_cab"].ToString(), dr["sys_approval_state"].ToString()))
            {
                htChgAppTemp[dr["sys_changeapproval_id"].ToString()] = ChangeDA.GetChgApprovalMaxId();
            }
            else
            {
                LayUtil.LogInfo(LayUtil.LogType.ProInfo, "Create Change Approvals From Template", "Failed to Insert Change Approval", DateTime.Now);
            }
        }
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            string strTempId = dr["sys_changeapproval_id"].ToString();
            if (htChgAppTemp[strTempId] == null) continue;
            DataSet dsDepend = LibChgReqTypeDA.GetDependedApprvl(strTempId);
            if (dsDepend == null || dsDepend.Tables.Count <= 0) continue;
            foreach (DataRow drDep in dsDepend.Tables[0].Rows)
            {
                object oDep = htChgAppTemp[drDep["sys_changeapprovaldependson_id"].ToString()];
                if (oDep != null) ChangeDA.AddDepend2Id(htChgAppTemp[strTempId].ToString(), oDep.ToString());
            }
        }
    }

    /// <summary>Confirm button of the approval-template dialog.</summary>
    protected void btnApplyApprvl_Click(object sender, ImageClickEventArgs e)
    {
        ApplyApprovalTemplate(ViewState["TemplateType"].ToString());
        Response.Redirect(ViewState["PostConfirmURL"].ToString());
    }

    /// <summary>Decline button of the approval-template dialog: the existing approvals stay.</summary>
    protected void btnCloseApplyApprvl_Click(object sender, ImageClickEventArgs e)
    {
        Response.Redirect(ViewState["PostConfirmURL"].ToString());
    }
    #endregion
}
