/*
 * Admin page for the change-related defaults. On the first request it ends the response unless the
 * apprpclevel setting is "true". It then fills the drop-downs with fixed choices and with
 * statuses, urgencies and impacts from lookup tables. After that it selects each stored setting,
 * so InitCtrl runs before LoadSettingValue and the items exist when the stored values are applied.
 * Saving writes each control's value back under the same key, calls AppBR.LoadGlobal with the
 * Application object, and shows the stored values again.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.ListControls;
  
public partial class SysChg : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the admin login check is applied here, unlike the pickers that accept ordinary
        // users.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitCtrl();
            Session["reqSetting"] = "Settings";
            LoadSettingValue();
        }
    }
    /// <summary>
    /// The labels map to the strings "false" and "true", the same form the apprpclevel check
    /// compares against.
    /// </summary>
    private void SetDropDownOnOff(WebDropDown dd)
    {
        DropDownItem item = new DropDownItem("Off", "false");
        dd.Items.Add(item);
        item = new DropDownItem("On", "true");
        dd.Items.Add(item);
    }
    private void SetDropDownYesNo(WebDropDown dd)
    {
        DropDownItem item = new DropDownItem("No", "false");
        dd.Items.Add(item);
        item = new DropDownItem("Yes", "true");
        dd.Items.Add(item);
    }

    private void InitCtrl()
    {
        // Response.End ends the request by throwing ThreadAbortException, so none of the controls
        // below are filled when the setting is not "true".
        if (SysDA.GetSettingValue("apprpclevel",Application) != "true")
        {
            Response.End();
        }
        lbTTL.Text = "Change Settings";
       
        DropDownItem item;
        DataSet ds;
        //Autopopulate Setting        

        item = new DropDownItem("Off", "false");
        ddRequestedByDef.Items.Add(item);
        // The label uses the configured user term; with the term "Customer" it reads "Logged in
        // Customer".
        item = new DropDownItem("Logged in " + Application["appuserterm"], "true");
        ddRequestedByDef.Items.Add(item);        
        item = new DropDownItem("Use Specified", "spec");
        ddRequestedByDef.Items.Add(item);

        // This preselection is replaced on the first load, when LoadSettingValue applies the
        // stored value.
        ddRequestedByDef.SelectedValue = "true";


        item = new DropDownItem("Off", "false");
        ddAssgnDef.Items.Add(item);
        item = new DropDownItem("Logged in " + Application["appuserterm"], "true");
        ddAssgnDef.Items.Add(item);   
        item = new DropDownItem("Use Specified", "spec");
        ddAssgnDef.Items.Add(item);


        ddAssgnDef.SelectedValue = "1";

        //Default Setting
        ds = LibChgStatusDA.GetChgStatusList("");
        // Each status becomes an item with its name as the text and its id as the value, so the
        // setting stores the id.
        foreach (DataRow r in ds.Tables[0].Rows)
        {
            item = new DropDownItem(r["sys_change_status"].ToString(), r["sys_change_status_id"].ToString());
            ddDefStatus.Items.Add(item);
        }
        //urgency
        item = new DropDownItem("(None)", "");
        // The "(None)" item with an empty value comes first, so the default urgency can be left
        // unset and saved as an empty string.
        ddDefUrgency.Items.Add(item);
        ds = LibUrgencyDA.GetItemInfo("");
        foreach (DataRow r in ds.Tables[0].Rows)
        {
            item = new DropDownItem(r["sys_urgency"].ToString(), r["sys_urgency_id"].ToString());
            ddDefUrgency.Items.Add(item);
        }

        //Impact
        item = new DropDownItem("(None)", "");
        // Impact follows the same pattern: an empty "(None)" entry first, then one item per impact
        // id.
        ddDefImpact.Items.Add(item);
        ds = LibImpactDA.GetItemInfo("");
        foreach (DataRow r in ds.Tables[0].Rows)
        {
            item = new DropDownItem(r["sys_impact"].ToString(), r["sys_impact_id"].ToString());
            ddDefImpact.Items.Add(item);
        }

        SetDropDownOnOff(ddApprove);                       
        SetDropDownOnOff(ddReject);
        SetDropDownYesNo(ddStopWF);
        SetDropDownYesNo(ddConfirmApprovalTemp);

        // The two choices store either "changetype" or "changerequesttype" as the CAB template
        // priority.
        item = new DropDownItem("Change Type", "changetype");
        ddCabTemplatePriority.Items.Add(item);
        item = new DropDownItem("Change Request Type", "changerequesttype");
        ddCabTemplatePriority.Items.Add(item);
        ddCabTemplatePriority.SelectedItemIndex = 0;
        LayUtil.SetFont(form1, Application);
	}

    /// <summary>
    /// Falls back to strDef only when the stored value is an empty string. For example, ("",
    /// "false") selects "false", and ("true", "false") selects "true".
    /// </summary>
    private void SetCtrlVal(WebDropDown dd, string strVal, string strDef)
    {
        if (strVal == "")
        {
            dd.SelectedValue = strDef;
        }
        else
        {
            dd.SelectedValue = strVal;
        }
        
    }
     /// <summary>
     /// Pairs each control with a setting key. Each specified-person text is also copied into its
     /// sys_*H field, because SaveSetting reads those fields and not the visible text boxes.
     /// </summary>
     private void LoadSettingValue()
    {
        ddRequestedByDef.SelectedValue = SysDA.GetSettingValue("appautopopulaterequestedbychg",Application);
        textRequestedBySpf.Text = SysDA.GetSettingValue("appautopopulaterequestedbyspecchg", Application);      
        sys_requestedbyH.Text = textRequestedBySpf.Text;
        
        ddAssgnDef.SelectedValue = SysDA.GetSettingValue("appautopopulateassignedtochg",Application);
        textAssgnSpf.Text = SysDA.GetSettingValue("appautopopulateassignedtospecchg", Application);
        sys_assignedtoH.Text = textAssgnSpf.Text;


        ddDefStatus.SelectedValue = SysDA.GetSettingValue("appdefaultstatuschg",Application);
        ddDefUrgency.SelectedValue = SysDA.GetSettingValue("appdefaulturgencychg", Application);
        ddDefImpact.SelectedValue = SysDA.GetSettingValue("appdefaultimpactchg", Application);


        ddApprove.SelectedValue = SysDA.GetSettingValue("appsetchgapprovalonunanimousrec",Application);       
        ddReject.SelectedValue = SysDA.GetSettingValue("appsetchgrejectonfirstreject",Application);
        ddStopWF.SelectedValue = SysDA.GetSettingValue("appstopchgapprovalonfirstreject", Application);
        ddConfirmApprovalTemp.SelectedValue = SysDA.GetSettingValue("appneedconfirmationforapprovaltemplate",Application);

        ddCabTemplatePriority.SelectedValue = SysDA.GetSettingValue("appcabtemplatepriority", Application);
    }
    private DataSet GetSettingDS()
    {
        return null;
    }
    /// <summary>
    /// Steps run in this order: save first, then reload the globals through AppBR, then refill the
    /// controls from storage, so the page shows what was actually written.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();
        AppBR br = new AppBR();
        br.LoadGlobal(Application);

        LoadSettingValue();

    }
    /// <summary>
    /// Writes the same keys that LoadSettingValue reads, one SaveSettingValue call each, then shows
    /// "Saved." and returns true no matter how the individual calls turned out.
    /// </summary>
    private bool SaveSetting()
    {
        SysDA.SaveSettingValue("appautopopulaterequestedbychg",ddRequestedByDef.SelectedValue,Application);
        SysDA.SaveSettingValue("appautopopulaterequestedbyspecchg", sys_requestedbyH.Text, Application);

        SysDA.SaveSettingValue("appautopopulateassignedtochg",ddAssgnDef.SelectedValue,Application);
        SysDA.SaveSettingValue("appautopopulateassignedtospecchg", sys_assignedtoH.Text, Application);
        
        SysDA.SaveSettingValue("appdefaultstatuschg",ddDefStatus.SelectedValue,Application);
        SysDA.SaveSettingValue("appdefaulturgencychg", ddDefUrgency.SelectedValue, Application);
        SysDA.SaveSettingValue("appdefaultimpactchg", ddDefImpact.SelectedValue, Application);

        SysDA.SaveSettingValue("appsetchgapprovalonunanimousrec",ddApprove.SelectedValue,Application);       
        SysDA.SaveSettingValue("appsetchgrejectonfirstreject",ddReject.SelectedValue,Application);
        SysDA.SaveSettingValue("appstopchgapprovalonfirstreject", ddStopWF.SelectedValue, Application);
        SysDA.SaveSettingValue("appneedconfirmationforapprovaltemplate", ddConfirmApprovalTemp.SelectedValue, Application);

        SysDA.SaveSettingValue("appcabtemplatepriority", ddCabTemplatePriority.SelectedValue, Application);

        lbMsg.Text = "Saved.";
        return true;
    }
    private void NavigateBack()
    {
    }
    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        NavigateBack();
    }
}
