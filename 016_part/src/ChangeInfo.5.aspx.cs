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

/// <summary>
/// The members the other pieces of ChangeInfo call and the first commit lacks, written from their
/// callers after the same members of the problem and end-user change pages: the stored values, the
/// list fillers, the tab builder and the button handlers.
/// </summary>
public partial class ChangeInfo
{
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

    /// <summary>Saves the change, then goes to strURL (the change id is the saved one).</summary>
    private void SaveAndGo(string strURL)
    {
        if (SaveChangeData())
        {
            Response.Redirect(strURL + (strURL.EndsWith("=") ? ViewState["sys_change_id"].ToString() : ""));
        }
    }

    protected void sys_button1_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveChangeData())
        {
            Response.Redirect(GetListURL(false));
        }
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
