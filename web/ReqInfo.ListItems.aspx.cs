/*
 * Turns values bound into the request page's list grids into display text and links to detail
 * pages, and handles the history field filter. Each URL helper passes the tab key from htTabName
 * as the field parameter and the current request id from ViewState, so the linked page gets both
 * the item and the tab to come back to.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using System.Xml;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Telerik.Web.UI;


public partial class Analyst_ReqInfo : System.Web.UI.Page
{







    /// <summary>
    /// Reloads the history list for the field picked in the drop-down, then selects the history
    /// tab. If tabMain is not found, only the list is refreshed.
    /// </summary>
    protected void ddField_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        Infragistics.Web.UI.ListControls.WebDropDown ddVal = (Infragistics.Web.UI.ListControls.WebDropDown)sender;

        UpdateHistoryList(ddVal.SelectedValue);

        Infragistics.Web.UI.LayoutControls.WebTab tab = (Infragistics.Web.UI.LayoutControls.WebTab)phCtrls.FindControl("tabMain");
        if (tab != null)
        {
            // Switches the page back to the history tab after the history list is refreshed.
            tab.SelectedIndex = ((Infragistics.Web.UI.LayoutControls.ContentTabItem)htTabs["history"]).Index;
        }
    }
    public string GetCallbackUrl(object objVal)
    {
        string strValue = objVal.ToString();

        return "ReqCallbackInfo.aspx?field="+htTabName["callback"] + "&sys_callback_id=" + strValue + "&sys_request_id=" + this.ViewState["sys_request_id"].ToString();
    }
    public string GetCallbackStatus(object objVal)
    {
        string strValue = objVal.ToString();

        // The comparison is case-insensitive, so "True" and "TRUE" both count as enabled.
        if (strValue.ToLower() == "true")
        {
            return "Enabled";
        }
        else
        {
            return "Disabled";
        }
    }
    public string GetTaskStatus(object objVal)
    {
        string strValue = objVal.ToString();
        // Only "0" counts as scheduled; any other value, including an empty one, shows as
        // complete.
        if (strValue == "0")
        {
            return "Scheduled";
        }
        else
        {
            return "Complete";
        }
    }
    public string GetTaskUrl(object obj)
    {
        // The ViewState value is concatenated without ToString, so a missing request id gives an
        // empty parameter here instead of an exception.
        return "TaskInfo.aspx?from=req&field=" + htTabName["task"] + "&sys_action_id=" + obj.ToString() + "&sys_request_id=" + this.ViewState["sys_request_id"];
    }
    public string GetCostTransactionUrl(object objVal)
    {
        string strValue = objVal.ToString();

        return "CostTransn.aspx?back=Req&field=" + htTabName["cost"] + "&sys_cost_id=" + strValue  + "&sys_request_id=" + this.ViewState["sys_request_id"];
    }



    
}
