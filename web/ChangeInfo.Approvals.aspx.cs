/*
 * Holds the approval and business-rule logic of the change page. ApplyApprovalTemplate clears the
 * change's approvals, then has CreateApprovalFromTemplate copy template rows into new approvals,
 * email approvers whose state is "1", and relink their dependencies to the new ids.
 * CheckBusinessRule tests each enabled rule's conditions through MatchSel against the current
 * inputs and collects validated field values in htBRVal, which is kept in ViewState. GridCell
 * renders a grid text column as a shortened label with a tooltip, and IgnoreBRVal reads from a
 * field's XML node whether rule values apply to new or updated records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Text;
using Telerik.Web.UI;
using Infragistics.WebUI.UltraWebChart;
using System.Data.SqlTypes;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;

public partial class ChangeInfo : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Maps a field name to its XML control node; MatchSel uses it to read the user's current input
    /// for a rule condition.
    /// </summary>
    public Hashtable htCtrlNode = null;
    public string strBackImg = "";
    public string strNewPK = "";
    public bool bAllowChange = true;
    List<SusPeriod> listSus = null;
    XmlDocument xmlHours = null;
    Hashtable htOpenHr = null;
    Hashtable htCloseHr = null;
    public int nReqTypeCtrlCnt = 0;
    public Hashtable htCtrl = null;
    public string[] strReqTypeArray = null;
    public XmlElement nodeComment = null;
    public bool bShowTab = false;
    public Hashtable htTabNode = null;
    public Hashtable htTabOrders = null;
    public Hashtable htTabNodeWithInvIndex = null;
    public Hashtable htTabs = null;
    public Hashtable htTabText = null;
    public Hashtable htTabName = null;
    /// <summary>
    /// Field name to value set by matched business-rule actions; rebuilt on each CheckBusinessRule
    /// call and copied into ViewState["htBRVal"].
    /// </summary>
    public Hashtable htBRVal = null;
    /// <summary>
    /// Set to true, and mirrored in ViewState["bRule"], once any matched rule has at least one
    /// action row.
    /// </summary>
    public bool bRule=false;
    public bool bDelComment = false;
    public bool bClosed = true;
    public string strTabHeight = "200";

    public RadEditor edtChange = null;
    public RadEditor edtImpact = null;
    public RadEditor edtImplementation = null;
    public RadEditor edtRollback = null;
    HtmlTableCell hdgCommCell = null;

    public StringBuilder sbTxt = null;
    public int nLen = 0;
    public bool HistFlag = false;

    /// <summary>
    /// Looked up with the selected "sys_change_type" dropdown value to get the change type id that
    /// ApplyApprovalTemplate passes on.
    /// </summary>
    Hashtable htChgType = null;

    #region Change Approvals
    private void ApplyApprovalTemplate(string strTemplateType)
    {
        // Requires ViewState["sys_change_id"] to be set; a null entry throws here.
        string strChgId = ViewState["sys_change_id"].ToString();
        //Clear existing Change Approvals
        if (!ChangeDA.ClearChgApproval(strChgId))
        {
            // A failed delete only shows a message and the template is still applied, so old and
            // new approvals can exist together.
            ShowMsg("Failed to delete existing Approvals.");
        }

        string strReqTypeReal = GetUserInputText("sys_change_requesttype");
        string strChgTypeId = htChgType[GetUserInputDD("sys_change_type")].ToString();
        string strChgTypeReal = "";
        string strReqTypeId = "";
        // Only one of the two ids is filled, because CreateApprovalFromTemplate checks the request
        // type first and would ignore the change type whenever both were set.
        if (strTemplateType == "changetype")
        {
            strChgTypeReal = strChgTypeId;
        }
        else
        {
            strReqTypeId = strReqTypeReal;
        }
        if (!CreateApprovalFromTemplate(strChgTypeReal, strReqTypeId, strChgId))
        {
            ShowMsg("Failed to create " + Application["appactionterm"] + "s from template.");
        }
    }

    /// <summary>
    /// Works in two passes over the template rows: the first inserts every approval and records
    /// template id to new id, and the second can then link dependencies, because a row may depend
    /// on a row that comes after it.
    /// </summary>
    private bool CreateApprovalFromTemplate(string strChgType, string strChgReqType, string strChgId)
    {
        Hashtable htChgAppTemp = new Hashtable();
        DataSet ds = null;
        // An empty request type falls back to the change type; if both are empty, ds stays null
        // and nothing is created.
        if (strChgReqType != "")
        {
            ds = LibChgReqTypeDA.GetChgReqTypeApprovalTemplate(strChgReqType);
        }
        else if (strChgType != "")
        {
            ds = LibChgTypeDA.GetChgTypeApprovalTemplate(strChgType);
        }

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            //insert Change approval and keep ids in htChgAppTemp for depend on processing              
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (ChangeDA.InsChgApprover(strChgId, dr["sys_username"].ToString(), dr["sys_cab"].ToString(), dr["sys_approval_state"].ToString()))
                {
                    // Reads the new row's id as the current maximum approval id right after the
                    // insert, so it relies on no other insert landing in between.
                    string strNewChgAppId = ChangeDA.GetChgApprovalMaxId();
                    htChgAppTemp[dr["sys_changeapproval_id"].ToString()] = strNewChgAppId;
                    // Only approvers with template state "1" are emailed; a user with no email
                    // address is skipped without a message.
                    if (dr["sys_approval_state"].ToString() == "1")
                    {
                        string strUser = dr["sys_username"].ToString();
                        if (strUser != "")
                        {
                            DataSet dsUser = UserDA.GetUserInfo(strUser);
                            if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                            {
                                string strMail = dsUser.Tables[0].Rows[0]["sys_email"].ToString();
                                if (strMail != "")
                                {
                                    LayUtil.SendOutEmail(Application, "change_requested_cabmember", strMail, strUser, "", "change", strChgId, "", ChangeDA.GetChgMailCmd(strChgId, strUser));	
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A failed insert is only logged; its template id stays out of htChgAppTemp,
                    // so the second pass skips it and any dependency pointing at it.
                    LayUtil.LogInfo(LayUtil.LogType.ProInfo, "Create Change Approvals From Template", "Failed to Insert Change Approval", DateTime.Now);
                }
            }

            //process depend on for each Change Approval insert
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strChgAppTempId = dr["sys_changeapproval_id"].ToString();
                if (htChgAppTemp[strChgAppTempId] == null) continue;
                string strChgAppId = htChgAppTemp[strChgAppTempId].ToString();
                DataSet dsDepend = LibChgReqTypeDA.GetDependedApprvl(strChgAppTempId);
                if (dsDepend != null && dsDepend.Tables.Count > 0 && dsDepend.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drDep in dsDepend.Tables[0].Rows)
                    {
                        // A dependency whose target was never inserted maps to null and is
                        // dropped, so each link always joins two approvals that exist.
                        object objDepId = htChgAppTemp[drDep["sys_changeapprovaldependson_id"].ToString()];
                        if (objDepId == null) continue;
                        ChangeDA.AddDepend2Id(strChgAppId, objDepId.ToString());
                    }
                }
            }
        }

        return true;
    }
    #endregion

    #region Business Rule

    /// <summary>
    /// Tests one rule condition row. Both the input and the rule value are lowercased, so every
    /// operator ignores case, and an unknown operator yields false.
    /// </summary>
    private bool MatchSel(DataRow dr)
    {
        string strField = dr["sys_brsel_field"].ToString();
        string strOp = dr["sys_brsel_op"].ToString();
        string strVal = dr["sys_brsel_value"].ToString().ToLower();
        string strUserInput = "";
        // Company and client fields are left as an empty input, so only conditions such as "is"
        // with an empty value or "is not" with a nonempty one can match them.
        if (strField == "sys_company_id" || strField == "sys_eclient_id")
        {
        }
        else if (htCtrlNode[strField] != null)
        {
            strUserInput = GetUserInput((XmlElement)htCtrlNode[strField]);

            // Urgency, impact and IT service inputs hold ids; each is swapped for its display text
            // so rules are written against the visible name.
            if (strField == "sys_urgency")
            {
                DataSet dsTemp = LibUrgencyDA.GetItemInfoById(strUserInput);
                if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
                {
                    strUserInput = dsTemp.Tables[0].Rows[0]["sys_urgency"].ToString();
                }
            }
            else if (strField == "sys_impact")
            {
                DataSet dsTemp = LibImpactDA.GetItemInfoById(strUserInput);
                if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
                {
                    strUserInput = dsTemp.Tables[0].Rows[0]["sys_impact"].ToString();
                }
            }
            else if (strField == "sys_itservice")
            {
                DataSet dsTemp = LibITServiceDA.GetItemInfoById(strUserInput);
                if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
                {
                    strUserInput = dsTemp.Tables[0].Rows[0]["sys_itservice"].ToString();
                }
            }
        }
        else if (strField == "sys_change_status")
        {
            DataSet dsReq = ChangeDA.GetChangeFullInfoById(ViewState["sys_change_id"].ToString());
            if (dsReq != null && dsReq.Tables.Count > 0 && dsReq.Tables[0].Rows.Count > 0)
                strUserInput = ChangeDA.GetChangeStatustextbyChangestatusId(dsReq.Tables[0].Rows[0]["sys_change_status"].ToString());
        }
        strUserInput = strUserInput.ToLower();
        bool bToRtn = false;
        switch (strOp)
        {
            case "is":
                if (strUserInput == strVal) bToRtn = true;
                break;
            case "is not":
                if (strUserInput != strVal) bToRtn = true;
                break;
            // Example: value "Net" and input "Network" become "net" and "network"; IndexOf returns
            // 0, so the condition matches. An empty value always matches "contains".
            case "contains":
                if (strUserInput.IndexOf(strVal) != -1) bToRtn = true;
                break;
            case "does not contain":
                if (strUserInput.IndexOf(strVal) == -1) bToRtn = true;
                break;
            case "begins with":
                bToRtn = strUserInput.StartsWith(strVal);
                break;
            case "ends with":
                bToRtn = strUserInput.EndsWith(strVal);
                break;
            default:
                break;
        }
        return bToRtn;
    }

    /// <summary>
    /// Runs every enabled change rule. For an AND rule bMatch starts true and stops at the first
    /// failing condition; for an OR rule it starts false and stops at the first match. Example: OR
    /// rule with conditions false, true, false stops after the second, returning a match.
    /// </summary>
    public void CheckBusinessRule() {
        htBRVal = new Hashtable();
        DataSet ds = BusinessRuleDA.GetEnableChgBRList();
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
            foreach (DataRow dr in ds.Tables[0].Rows) {
                string strBRId = dr["sys_businessrule_id"].ToString();
                string strLogic = dr["sys_businessrule_logic"].ToString();
                bool bUseAnd = false;
                if (strLogic == "AND") {
                    bUseAnd = true;
                }

                DataSet dsSel = BusinessRuleDA.GetBRSelList(strBRId);
                // A rule with no condition rows never matches, whatever its logic.
                if (dsSel != null && dsSel.Tables.Count > 0 && dsSel.Tables[0].Rows.Count > 0) {

                    bool bMatch = false;
                    if (bUseAnd) {
                        bMatch = true;
                    }

                    foreach (DataRow drSel in dsSel.Tables[0].Rows) {
                        if (bUseAnd) {
                            bMatch = bMatch && MatchSel(drSel);
                            if (!bMatch) break;
                        }
                        else {
                            bMatch = bMatch || MatchSel(drSel);
                            if (bMatch) break;
                        }
                    }
                    
                    if (bMatch) {                        
                        DataSet dsAction = BusinessRuleDA.GetBRActionList(strBRId);
                        if(dsAction!=null && dsAction.Tables.Count>0 && dsAction.Tables[0].Rows.Count>0){

                            bRule = true;
                            ViewState["bRule"] = "true";

                            foreach (DataRow drAction in dsAction.Tables[0].Rows) {
                                string strBRField = drAction["sys_braction_field"].ToString();
                                string strBRValue = drAction["sys_braction_value"].ToString();
                                // The first matched rule that sets a field wins; later rules
                                // cannot overwrite a value already in htBRVal.
                                if (htBRVal[strBRField] == null) {
                                    // Each known field's value is checked for existence before it
                                    // is kept; a value that fails is skipped, leaving the field
                                    // free for a later rule.
                                    if (strBRField == "sys_assignedto") {
                                        if (!UserDA.CheckExistUser(strBRValue)) continue;
                                    }
                                    else if (strBRField == "sys_assignedtoanalgroup") {                                        
                                        if (!UserDA.CheckExistAnaGrp(strBRValue)) continue;
                                    }
                                    else if (strBRField == "sys_change_requesttype") {
                                        if (!LibChgReqTypeDA.CheckExist(strBRValue)) continue;
                                    }
                                    else if (strBRField == "sys_change_status") {
                                        if (!LibChgStatusDA.CheckExist(strBRValue)) continue;
                                    }
                                    else if (strBRField == "sys_urgency") {
                                        if (!LibUrgencyDA.CheckExistId(strBRValue)) continue;
                                    }
                                    else if (strBRField == "sys_itservice") {
                                        if (!LibITServiceDA.CheckExistId(strBRValue)) continue;
                                    }
                                    else if (strBRField == "sys_impact") {
                                        if (!LibImpactDA.CheckExistId(strBRValue)) continue;
                                    }
                                    else if (strBRField.Length >= 4 && strBRField.Substring(0, 4) != "sys_") {
                                        if (htCols[strBRField] == null) continue;
                                        string strDataType = htCols[strBRField].ToString();
                                        if ((strDataType == "Integer") || (strDataType == "Decimal")) {
                                            if (!LayUtil.IsNumeric(strBRValue)) continue;
                                        }
                                    }

                                    htBRVal[strBRField] = strBRValue;
                                }
                            }

                            ViewState["htBRVal"] = htBRVal;
                        }
                    }
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Template for a grid column: shows the field's plain text, shortened when long, with the full
    /// content in a tooltip.
    /// </summary>
    private class GridCell : ITemplate
    {
        private string strField = "";
        ChangeInfo page = null;

        public GridCell(string Field, ChangeInfo pPage)
        {
            strField = Field;
            page = pPage;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // Assumes the container's DataItem is a DataRowView holding strField; an empty value
            // adds no controls to the cell.
            string strDesc = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[strField].ToString();
            if (strDesc == "") return;
            strDesc = LayUtil.RemoveTroublesomeCharacters(strDesc);

            // A RadEditor is used only to turn the stored content into plain text through its Text
            // property.
            Telerik.Web.UI.RadEditor re = new RadEditor();
            re.Content = strDesc;
            string strHtmlDesc = re.Text;
            Label lb = new Label();
            lb.Text = strField;
            lb.ID = "lb" + strField;

            // Example: 20 characters of plain text show as the first 12 plus "..." (15
            // characters), and the tooltip shows the full original content.
            if (strHtmlDesc.Length < 15)
            {
                lb.Text = strHtmlDesc;
                container.Controls.Add(lb);
            }
            else
            {
                lb.Text = strHtmlDesc.Substring(0, 12) + "...";
                Telerik.Web.UI.RadToolTip ttDesc = new RadToolTip();
                ttDesc.ID = "tt" + strField;
                // The tooltip is tied to the label by ID, so both must be added to the same
                // container.
                ttDesc.TargetControlID = lb.ID;
                ttDesc.Position = ToolTipPosition.BottomCenter;
                ttDesc.Text = strDesc;
                // The high z-index lets the tooltip sit above grid and dialog layers.
                ttDesc.Style["Z-Index"] = "20001";
                ttDesc.Width = new Unit("600px");
                container.Controls.Add(lb);
                container.Controls.Add(ttDesc);
            }

        }
    }

    /// <summary>
    /// With no request id in ViewState the record counts as new and the node's "IgnoreBRNew"
    /// attribute is read; otherwise "IgnoreBRUpd". A missing attribute reads as an empty string,
    /// which gives false.
    /// </summary>
    public bool IgnoreBRVal(XmlElement node)
    {
        string strReqId = "";
        if (ViewState["sys_request_id"] != null) strReqId = ViewState["sys_request_id"].ToString();
        string strIgnoreBR = "false"; 
        if (strReqId == "") strIgnoreBR = node.GetAttribute("IgnoreBRNew");
        else strIgnoreBR = node.GetAttribute("IgnoreBRUpd");

        if (strIgnoreBR == "true") return true;
        else return false;
    }
}
