using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Telerik.Web.UI;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using System.Web.UI.HtmlControls;
using ImageButton = System.Web.UI.WebControls.ImageButton;

/// <summary>
/// The members the other pieces of ChangeInfo call and the first commit lacks, written from their
/// callers after the same members of the problem and end-user change pages: the stored values, the
/// list fillers, the tab builder and the button handlers.
/// </summary>
public partial class ChangeInfo
{
    /// <summary>The approvals tab's list (web/ChangeInfo.aspx).</summary>
    protected WebDataGrid dgApproval;

    #region values
    /// <summary>
    /// The stored value of a field of the change (first row of dsOldValue); "" for a new change or
    /// a column the row lacks.
    /// </summary>
    public string GetValue(string strField)
    {
        if (dsOldValue == null || dsOldValue.Tables.Count <= 0 || dsOldValue.Tables[0].Rows.Count <= 0)
        {
            return "";
        }
        if (!dsOldValue.Tables[0].Columns.Contains(strField))
        {
            return "";
        }
        return dsOldValue.Tables[0].Rows[0][strField].ToString();
    }

    /// <summary>A value of the signed-in analyst's row (dsUser); "" when it is not loaded.</summary>
    public string GetUserVal(string strField)
    {
        if (dsUser == null)
        {
            dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        }
        if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0
            && dsUser.Tables[0].Columns.Contains(strField))
        {
            return dsUser.Tables[0].Rows[0][strField].ToString();
        }
        return "";
    }

    /// <summary>Duration check of the time-spent field (SusPeriodBR.CheckDuration).</summary>
    private bool CheckDuration(string strVal)
    {
        return SusPeriodBR.CheckDuration(strVal, SysDA.GetSettingValue("statsdurationdisplay", Application));
    }
    #endregion

    #region drop-downs
    /// <summary>Fills a list field from the combo list strList, with an empty first entry.</summary>
    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty)
    {
        DataSet ds = LibComboDA.GetSubItemList(strList);

        DropDownItem item = new DropDownItem("", "");
        dd.Items.Add(item);

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                item = new DropDownItem(dr["listitem"].ToString(), dr["listitem"].ToString());
                dd.Items.Add(item);
            }
        }
        dd.SelectedItemIndex = 0;
    }

    private void SetDDImpact(WebDropDown dd, string strVal)
    {
        SetDDList(dd, LibImpactDA.GetItemInfo(""), "", "sys_impact", "sys_impact_id", strVal);
    }

    private void SetDDUrgency(WebDropDown dd, string strVal)
    {
        SetDDList(dd, LibUrgencyDA.GetItemInfo(""), "", "sys_urgency", "sys_urgency_id", strVal);
    }

    private void SetDDChangeType(WebDropDown dd, string strVal)
    {
        SetDDList(dd, LibChgTypeDA.GetList(""), "(None)", "sys_changetype", "sys_changetype_id", strVal);
    }

    /// <summary>
    /// Fills a list field with a first entry strEmptyText (value "") and one entry per row (text
    /// strTextCol, value strValCol), then selects strVal.
    /// </summary>
    private void SetDDList(WebDropDown dd, DataSet ds, string strEmptyText, string strTextCol, string strValCol, string strVal)
    {
        dd.Items.Add(new DropDownItem(strEmptyText, ""));
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                dd.Items.Add(new DropDownItem(dr[strTextCol].ToString(), dr[strValCol].ToString()));
            }
        }
        SelectDD(dd, strVal);
    }

    /// <summary>The fixed approval states; an empty value selects "Pending".</summary>
    private void SetDDApprovalStatus(WebDropDown dd, string strVal)
    {
        dd.Items.Add(new DropDownItem("Pending", "Pending"));
        dd.Items.Add(new DropDownItem("Rejected", "Rejected"));
        dd.Items.Add(new DropDownItem("Approved", "Approved"));
        SelectDD(dd, strVal);
    }

    private void SelectDD(WebDropDown dd, string strVal)
    {
        if (strVal == "")
        {
            dd.SelectedItemIndex = 0;
        }
        else
        {
            dd.SelectedValue = strVal;
        }
    }
    #endregion

    #region tabs
    /// <summary>
    /// A tab size left by the client resize handler ("width,height" in ele_tabsize) is written to
    /// the tab element of the analyst's change form.
    /// </summary>
    private void CheckTabSize()
    {
        if (ele_tabsize.Text == "" || xmlForm == null || xmlForm.DocumentElement == null)
        {
            return;
        }
        string strSize = ele_tabsize.Text;
        int nComma = strSize.IndexOf(",");
        if (nComma > 0)
        {
            foreach (XmlElement e in xmlForm.DocumentElement.ChildNodes)
            {
                if (e.Name == "tab")
                {
                    e.SetAttribute("width", strSize.Substring(0, nComma));
                    e.SetAttribute("height", strSize.Substring(nComma + 1));
                }
            }
            FormDesignerBR.SaveUserChangeForm(Session["User"].ToString(), xmlForm.InnerXml);
        }
        ele_tabsize.Text = "";
    }

    /// <summary>
    /// Stores the new order of the moved tabs on their elements ("ontaborder") and saves the form.
    /// </summary>
    private void tab_TabItemsMoved(object sender, EventArgs e)
    {
        WebTab movedTab = (WebTab)sender;
        foreach (XmlElement element in xmlForm.DocumentElement.ChildNodes)
        {
            if (LayUtil.GetAttribute(element, "ontab") != "true")
            {
                continue;
            }
            foreach (ContentTabItem item in movedTab.Tabs)
            {
                if (item.ImageAltText == element.Name && htTabOrders[item.Index.ToString()] != null)
                {
                    LayUtil.SetAttribute(element, "ontaborder", htTabOrders[item.Index.ToString()].ToString());
                }
            }
        }
        FormDesignerBR.SaveUserChangeForm(Session["User"].ToString(), xmlForm.InnerXml);
    }

    /// <summary>
    /// One tab per element placed on the tab, in order, with the editors of the four text fields of
    /// a change (FormPageBR.AddChangeTabs), which GetUserInput reads back; an HTML editor is also
    /// the page's editor of its field.
    /// </summary>
    private void AddTabs(WebTab tab)
    {
        htTabOrders = new Hashtable();
        htTabs = new Hashtable();
        htTabText = new Hashtable();
        htTabName = new Hashtable();
        FormPageBR.AddChangeTabs(tab, htTabNode, htTabOrders, htTabs, htTabText, htTabName, Application, strTabHeight,
            GetValue, node => !bAllowChange || UserReadOnly(node), (strField, re) =>
            {
                if (strField == "sys_change_description") edtChange = re;
                else if (strField == "sys_change_impact") edtImpact = re;
                else if (strField == "sys_change_implementation") edtImplementation = re;
                else edtRollback = re;
            });

        // The tabs of buttons placed on the tab list the change's rows of the button's page, under
        // an "add" button leading to the item page (the tab named by "field" is shown first).
        foreach (ContentTabItem item in tab.Tabs)
        {
            string strName = item.ImageAltText, strField = "field=" + strName + "&sys_change_id=";
            if (ViewState["field"].ToString() == strName) tab.SelectedIndex = item.Index;
            if (!strName.StartsWith("sys_button")) continue;
            item.Text = LayUtil.RplTm(Application, xmlForm.DocumentElement[strName].InnerText);
            if (strName == "sys_button3") AddListTab(item, "task", dgTask, "TaskInfo.aspx?from=change&" + strField, null);
            else if (strName == "sys_button5") AddListTab(item, "history", dgHistory, null, null);
            else if (strName == "sys_button6") AddListTab(item, "attach", dgAttach, "ChangeAttach.aspx?" + strField, "ButtonBack");
            else if (strName == "sys_button7") AddListTab(item, "comment", null, "ChangeCommtInfo.aspx?from=change&" + strField, null);
            else if (strName == "sys_button12") AddListTab(item, "callback", dgCallback, "ChangeCallbackInfo.aspx?" + strField, "CallbackBack");
            else if (strName == "sys_button13") AddListTab(item, "cost", dgCost, "CostTransn.aspx?back=Change&from=change&" + strField, "CostBack");
            else if (strName == "sys_button14")
            {
                tabLink.Tabs.Clear();
                tabLink.Tabs.Add(new ContentTabItem { Text = Application["apprequestterm"] + "s" });
                tabLink.Tabs.Add(new ContentTabItem { Text = "Problems" });
                tabLink.Tabs[0].Controls.Add(dgReq);
                tabLink.Tabs[1].Controls.Add(dgProblem);
                dgReq.Visible = dgProblem.Visible = true;
                AddListTab(item, "link", tabLink, "ChangeLink.aspx?from=change&" + strField, "ButtonBack");
            }
            else if (strName == "sys_button15") AddListTab(item, "approval", dgApproval, "ChangeApproval.aspx?" + strField, null);
        }
    }

    /// <summary>
    /// Fills a button's tab (named strKey in htTabs, htTabText and htTabName): a row with the "add"
    /// button (none where strAddURL is null), then a row with the list control ctl (moved from phDG;
    /// the comment list control where ctl is null), filled by UpdateList. The button saves the
    /// change and goes to strAddURL + its id, leaving the way back to this tab in
    /// Session[strBackKey]; where the analyst may not edit the change, it says so and goes without
    /// saving.
    /// </summary>
    private void AddListTab(ContentTabItem item, string strKey, Control ctl, string strAddURL, string strBackKey)
    {
        htTabs[strKey] = item;
        htTabText[strKey] = item.Text;
        htTabName[strKey] = item.ImageAltText;
        string strBack = "ChangeInfo.aspx?field=" + item.ImageAltText + "&sys_change_id=";
        if (strBackKey != null) Session[strBackKey] = strBack + ViewState["sys_change_id"];

        HtmlTable tbl = new HtmlTable();
        tbl.Width = "100%";
        HtmlTableCell cell = new HtmlTableCell();
        cell.Align = "right";
        tbl.Rows.Add(new HtmlTableRow());
        tbl.Rows[0].Cells.Add(cell);
        if (strAddURL != null)
        {
            ImageButton btnAdd = new ImageButton();
            btnAdd.ID = "btnAdd" + strKey;
            btnAdd.ImageUrl = "Application_Images/16x16/add_icon_16px.png";
            btnAdd.ToolTip = "Add";
            btnAdd.Style["Cursor"] = "pointer !important";
            if (bAllowChange)
            {
                btnAdd.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                btnAdd.Click += (sender, e) =>
                {
                    if (!SaveChangeData()) return;
                    if (strBackKey != null) Session[strBackKey] = strBack + ViewState["sys_change_id"];
                    Response.Redirect(strAddURL + ViewState["sys_change_id"]);
                };
                ScriptManager1.RegisterPostBackControl(btnAdd);
            }
            else
            {
                btnAdd.OnClientClick = "CheckAllowed(this);document.location='" + strAddURL + ViewState["sys_change_id"] + "'; return false;";
            }
            cell.Controls.Add(btnAdd);
        }

        cell = new HtmlTableCell();
        cell.Width = "100%";
        tbl.Rows.Add(new HtmlTableRow());
        tbl.Rows[1].Cells.Add(cell);
        if (ctl != null)
        {
            phDG.Controls.Remove(ctl);
            ctl.Visible = true;
            cell.Controls.Add(ctl);
        }
        else
        {
            hdgCommCell = cell;
        }
        item.Controls.Add(tbl);
        UpdateList(strKey);
    }

    /// <summary>Binds the list of the tab strKey to the change's rows and counts them on the tab.</summary>
    private void UpdateList(string strKey)
    {
        string strId = ViewState["sys_change_id"].ToString();
        DataSet ds;
        WebDataGrid dg;
        if (strKey == "task") { ds = ChangeDA.GetChangeTask(strId); dg = dgTask; }
        else if (strKey == "history")
        {
            ds = ChangeDA.GetChangeHistory(strId, "");
            dg = dgHistory;
            ((TemplateDataField)dg.Columns["sys_changedfrom"]).ItemTemplate = new GridCell("sys_changedfrom", this);
            ((TemplateDataField)dg.Columns["sys_changedto"]).ItemTemplate = new GridCell("sys_changedto", this);
        }
        else if (strKey == "attach") { ds = ChangeDA.GetChangeAttachment(strId); dg = dgAttach; }
        else if (strKey == "callback") { ds = ChangeDA.GetChangeCallback(strId); dg = dgCallback; }
        else if (strKey == "approval") { ds = ChangeDA.GetChangeApproval(strId); dg = dgApproval; }
        else if (strKey == "cost")
        {
            ds = CostDA.GetChangeCost(strId);
            dg = dgCost;
            DataSet dsTol = CostDA.GetChangeTotalCost(strId);
            string strCurrency = SysDA.GetSettingValue("appcostcurrency", Application);
            lbCost = new Label();
            lbCost.Font.Bold = true;
            lbCost.Text = "Total: " + (dsTol != null && dsTol.Tables.Count > 0 && dsTol.Tables[0].Rows.Count > 0
                ? CostDA.FormatCost(dsTol.Tables[0].Rows[0]["CostTotal"], strCurrency) : strCurrency + "0.00");
            dg.Parent.Controls.Add(lbCost);
        }
        else if (strKey == "link")
        {
            dgReq.DataSource = ChangeDA.GetLinkedRequest(strId);
            dgReq.DataBind();
            ds = ChangeDA.GetLinkedProblem(strId);
            dg = dgProblem;
        }
        else
        {
            // Comments: those of the analyst's groups (or only the analyst's own, as the analyst's
            // comment privilege says), in the comment list control; deletable by a permitted analyst
            // while the change is open.
            ds = GetUserVal("sys_comment_grouppriv") == "0" ? ChangeDA.GetCommentByChangeIdUser(strId, Session["User"].ToString())
                : ChangeDA.GetCommentByChangeIdWithGrpRes(strId, Session["User"].ToString());
            DataSet dsOpen = ChangeDA.GetOpenStatus();
            bClosed = dsOpen == null || dsOpen.Tables.Count == 0
                || dsOpen.Tables[0].Rows.Cast<DataRow>().All(dr => dr["sys_change_status_id"].ToString() != GetValue("sys_change_status"));
            bDelComment = GetUserVal("sys_comment_delete") == "1";
            hdgCommCell.Controls.Clear();
            hdgCommCell.Controls.Add(LayUtil.LoadControl(this, "ChangeHdgCommt.ascx", strId, htTabName, ds, bClosed, bDelComment));
            dg = null;
        }
        if (dg != null)
        {
            dg.DataSource = ds;
            dg.DataBind();
        }
        ((ContentTabItem)htTabs[strKey]).Text = htTabText[strKey] + " (" + (ds == null || ds.Tables.Count == 0 ? 0 : ds.Tables[0].Rows.Count) + ")";
    }

    /// <summary>The address of a row of a tab's list: strPage + the row's id, the tab and the change.</summary>
    public string GetItemUrl(string strPage, string strKey, object objId)
    {
        return strPage + HttpUtility.UrlEncode(objId.ToString()) + "&field=" + htTabName[strKey] + "&sys_change_id=" + ViewState["sys_change_id"];
    }

    /// <summary>The attachment list's delete: removes the file named in textIdH and lists the rest.</summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textItemH.Text == "attach" && htTabs["attach"] != null)
        {
            ChangeDA.DelChangeFile(ViewState["sys_change_id"].ToString(), textIdH.Text);
            UpdateList("attach");
        }
    }
    #endregion

    #region buttons
    /// <summary>
    /// Where the page goes after a save or a cancel: the source request or problem, the page named
    /// by "from", else the session's change list.
    /// </summary>
    private string GetListURL(bool bCancel)
    {
        if (LayUtil.IsNumeric(ViewState["sys_mail_id"].ToString()))
        {
            return "UserEmailPending.aspx";
        }
        if (LayUtil.IsNumeric(ViewState["newfromreq"].ToString()))
        {
            return "ReqInfo.aspx?sys_request_id=" + ViewState["newfromreq"].ToString();
        }
        if (LayUtil.IsNumeric(ViewState["newfromproblem"].ToString()))
        {
            return "ProblemInfo.aspx?sys_problem_id=" + ViewState["newfromproblem"].ToString();
        }
        if (ViewState["from"].ToString() == "req")
        {
            return "ReqInfo.aspx?field=" + ViewState["field"] + "&sys_request_id=" + ViewState["sys_request_id"];
        }
        if (ViewState["from"].ToString() == "problem")
        {
            return "ProblemInfo.aspx?field=" + ViewState["field"] + "&sys_problem_id=" + ViewState["sys_problem_id"];
        }
        if (Session["ChangeList"] != null)
        {
            return Session["ChangeList"].ToString();
        }
        return "UserChange.aspx?user=" + HttpUtility.UrlEncode(Session["User"].ToString());
    }

    /// <summary>
    /// Saves the change, then goes to strURL (the change id is the saved one), or to the list where
    /// strURL is null; where a template of the change's request type or change type is offered
    /// first (PromptPopup), the dialog's buttons go there.
    /// </summary>
    private void SaveAndGo(string strURL)
    {
        if (SaveChangeData())
        {
            ViewState["PostConfirmURL"] = strURL == null ? GetListURL(false) : strURL + (strURL.EndsWith("=") ? ViewState["sys_change_id"].ToString() : "");
            if (!PromptPopup())
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    /// <summary>The templates offered after a save (ChangeTemplateBR.PromptPopup): true when a dialog opened.</summary>
    private bool PromptPopup()
    {
        return ChangeTemplateBR.PromptPopup(ViewState, Application, GetValue("sys_change_requesttype"), GetUserInputText("sys_change_requesttype"), htChgType[GetValue("sys_change_type")].ToString(),
            htChgType[GetUserInputDD("sys_change_type")].ToString(), ApplyApprovalTemplate, lbApprvMsg, dialogApplyApproval, lbTaskTemplateMsg, hlNoTaskTemplate, dialogTaskTemplate);
    }

    /// <summary>The approval-template dialog's Yes: the template replaces the approvals; then on as its No.</summary>
    protected void btnApplyApprvl_Click(object sender, ImageClickEventArgs e)
    {
        ApplyApprovalTemplate(ViewState["TemplateType"].ToString());
        btnCloseApplyApprvl_Click(sender, e);
    }

    protected void btnCloseApplyApprvl_Click(object sender, ImageClickEventArgs e)
    {
        Response.Redirect(ViewState["PostConfirmURL"].ToString());
    }

    /// <summary>The task-template dialog's Yes: the request type's tasks replace the change's (ChangeTemplateBR).</summary>
    protected void btnApplyTaskTemplate_Click(object sender, ImageClickEventArgs e)
    {
        if (ChangeTemplateBR.ApplyTaskTemplate(ViewState["sys_change_id"].ToString(), GetUserInputText("sys_change_requesttype"), Application, ShowMsg)) btnCloseApplyApprvl_Click(sender, e);
    }

    protected void sys_button1_Click(object sender, ImageClickEventArgs e)
    {
        SaveAndGo(null);
    }

    protected void sys_button2_Click(object sender, ImageClickEventArgs e)
    {
        // Cancel, as the change form labels it: back without saving (no analyst status page exists).
        Response.Redirect(GetListURL(true));
    }

    protected void sys_button3_Click(object sender, ImageClickEventArgs e)
    {
        SaveAndGo("UserTask.aspx?sys_change_id=");
    }

    protected void sys_button5_Click(object sender, ImageClickEventArgs e)
    {
        SaveAndGo("ChangeHistory.aspx?sys_change_id=");
    }

    protected void sys_button6_Click(object sender, ImageClickEventArgs e)
    {
        SaveAndGo("ChangeAttach.aspx?sys_change_id=");
    }

    protected void sys_button7_Click(object sender, ImageClickEventArgs e)
    {
        SaveAndGo("ChangeComment.aspx?sys_change_id=");
    }

    protected void sys_button12_Click(object sender, ImageClickEventArgs e)
    {
        SaveAndGo("ChangeCallback.aspx?sys_change_id=");
    }

    protected void sys_button13_Click(object sender, ImageClickEventArgs e)
    {
        SaveAndGo("ChangeCost.aspx?sys_change_id=");
    }

    protected void sys_button14_Click(object sender, ImageClickEventArgs e)
    {
        SaveAndGo("ChangeLink.aspx?sys_change_id=");
    }

    protected void sys_button15_Click(object sender, ImageClickEventArgs e)
    {
        SaveAndGo("ChangeApproval.aspx?sys_change_id=");
    }
    #endregion
}
