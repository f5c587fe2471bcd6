/*
 * Admin settings page for requests. On the first request it fills the dropdowns with fixed choices
 * and lookup-table rows, then selects each stored value read through SysDA.GetSettingValue. Saving
 * writes every control back under the same keys, reloads application globals through AppBR, and
 * reloads the controls. InitCtrl must run before LoadSettingValue so each stored value has an item
 * to match. The key lists in LoadSettingValue and SaveSetting mirror each other, so a new setting
 * needs an entry in both, plus its items in InitCtrl.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.UltraWebTab;
using Infragistics.WebUI.WebDataInput;

public partial class SysReq : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only administrators pass; the check runs before any control is built or any setting is
        // read.
        LayUtil.CheckLoginAdmin(Session, Response);

        // Items are added only on the first request, so postbacks do not append the same choices
        // again.
        if (!IsPostBack)
        {   //generate wdd and set initial value
            InitCtrl();

            Session["reqSetting"] = "Settings";

            // Overrides the hard-coded defaults that InitCtrl selected with the stored values.
            LoadSettingValue();
        }
    }

    /// <summary>
    /// Stored on/off settings use the strings "false" and "true". Items are appended, so calling
    /// this twice on one dropdown duplicates both entries.
    /// </summary>
    private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        Infragistics.Web.UI.ListControls.DropDownItem li = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
        dd.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("On", "true");
        dd.Items.Add(li);
    }

    /// <summary>
    /// Labels are built from Application terms such as apprequestterm, so the page shows the
    /// configured wording rather than fixed nouns.
    /// </summary>
    private void InitCtrl()
    {       
        //General  ---------------------  
        lbTTL.Text = Application["apprequestterm"] + " Settings";
        //Default Owner
        Infragistics.Web.UI.ListControls.DropDownItem li = new Infragistics.Web.UI.ListControls.DropDownItem ("Off", "false");
        // Three modes are stored: "false" for off, "true" for the logged-in user, and "spec" for
        // the user named in textOwnBySpf.
        ddOwnByDef.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("Logged in " + Application["appuserterm"], "true");
        ddOwnByDef.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("Use Specified", "spec");
        ddOwnByDef.Items.Add(li);

        // Only a starting choice; on the first load, LoadSettingValue replaces it with the saved
        // value.
        ddOwnByDef.SelectedValue = "true";

        //Default Assigned To
        li = new Infragistics.Web.UI.ListControls.DropDownItem ("Off", "false");
        ddAssgnDef.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("Logged in " + Application["appuserterm"], "true");
        ddAssgnDef.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("Use Specified", "spec");
        ddAssgnDef.Items.Add(li);

        ddAssgnDef.SelectedValue = "true";

        //Default Status
        DataSet ds = LibReqStatusDA.GetReqStatusList("");  
        
        // Text is the status name and value is the status id, so appdefaultstatus stores an id.
        // The code assumes the dataset has at least one table.
        foreach (DataRow dr in ds.Tables[0].Rows)
        {   //status dropdown
            li = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_status"].ToString(), dr["sys_status_ID"].ToString());
            ddDefStatus.Items.Add(li);
        }

        //Default Priority
        lbDefPriority.Text = "Default " + Application["apppriorityterm"];

        // The "(None)" item has an empty value, which lets the default priority be saved blank.
        // Urgency, impact and IT service follow the same pattern.
        li = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        ddDefPriority.Items.Add(li);

        ds = LibPriorityDA.GetPriorityInfo("");  

        foreach (DataRow dr in ds.Tables[0].Rows)
        {   
            // Priority uses sys_priority_id as both text and value, unlike the other lookups,
            // which show a name and store an id.
            li = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_priority_id"].ToString(), dr["sys_priority_id"].ToString());
            ddDefPriority.Items.Add(li);
        }

        //Default Urgency
        li = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        ddDefUrgency.Items.Add(li);

        ds = LibUrgencyDA.GetItemInfo("");
     
        foreach (DataRow dr in ds.Tables[0].Rows)
        {  
            li = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_urgency"].ToString(), dr["sys_urgency_id"].ToString());
            ddDefUrgency.Items.Add(li);
        }

        //Default Impact
        li = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        ddDefImpact.Items.Add(li);

        ds = LibImpactDA.GetItemInfo("");

        foreach (DataRow dr in ds.Tables[0].Rows)
        { 
            li = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_impact"].ToString(), dr["sys_impact_id"].ToString());
            ddDefImpact.Items.Add(li);
        }

        //Default ITService
        li = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        ddDefITServices.Items.Add(li);

        ds = LibITServiceDA.GetItemInfo("");

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            li = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_itservice"].ToString(), dr["sys_itservice_id"].ToString());
            ddDefITServices.Items.Add(li);
        }             

        //Default Request Class
        lbDefReqClass.Text = "Default " + Application["apprequestterm"] + " Class";

        // Unlike the four lookups above, request class gets no "(None)" entry, so a class id is
        // always among the choices.
        ds = LibReqClassBR.GetReqClassList();
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            li = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_requestclass_desc"].ToString(), dr["sys_requestclass_id"].ToString());
            ddDefReqClass.Items.Add(li);
        }

        //Allow Spawning
        SetDropDownOnOff(ddAllowSpawning);

        //End User Refresh
        lbEUserAutoRefresh.Text = Application["appenduserterm"] + " Auto Refresh Interval";

        // Values are seconds, with "0" meaning never; for example, "2 minutes" is stored as "120".
        li = new Infragistics.Web.UI.ListControls.DropDownItem("Never", "0");
        ddAutoRefresh.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("5 seconds", "5");
        ddAutoRefresh.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("10 seconds", "10");
        ddAutoRefresh.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("15 seconds", "15");
        ddAutoRefresh.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("30 seconds", "30");
        ddAutoRefresh.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("45 seconds", "45");
        ddAutoRefresh.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("1 minute", "60");
        ddAutoRefresh.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("2 minutes", "120");
        ddAutoRefresh.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("3 minutes", "180");
        ddAutoRefresh.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("5 minutes", "300");
        ddAutoRefresh.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("10 minutes", "600");
        ddAutoRefresh.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("20 minute", "1200");
        ddAutoRefresh.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("30 minute", "1800");
        ddAutoRefresh.Items.Add(li);

        //Stats Duration Display
        li = new Infragistics.Web.UI.ListControls.DropDownItem("Hours & Mins (1hr 30m)", "hrsmins");
        // Both labels show the same 90-minute duration in the two formats. The stored value is the
        // key "hrsmins" or "decimal".
        ddStatDurDisp.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("Decimal (1.5)", "decimal");
        ddStatDurDisp.Items.Add(li);

        //Popup Solutions {Admin | Staff} When Selected
        li = new Infragistics.Web.UI.ListControls.DropDownItem("None", "0");
        // Stored as "0", "1" or "2" for none, all, or specified solutions.
        ddPopupSlt.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("All", "1");
        ddPopupSlt.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("Specified Only", "2");
        ddPopupSlt.Items.Add(li);

        //Request closure  
        li = new Infragistics.Web.UI.ListControls.DropDownItem("Allow (Only after children are closed)", "");
        // The first option stores an empty string, while the other two store their own label text
        // as the value.
        ddSpawnClosure.Items.Add(li);
        li = new Infragistics.Web.UI.ListControls.DropDownItem("Allow (Close Children)", "Allow (Close Children)");
        ddSpawnClosure.Items.Add(li);
        li = new Infragistics.Web.UI.ListControls.DropDownItem("Allow (Do Not Close Children)", "Allow (Do Not Close Children)");
        ddSpawnClosure.Items.Add(li);            

        //Show Logged in Copy button
        SetDropDownOnOff(ddShowCPReqBtn);

        //Mark request as responded when
        lbReqRespns.Text = "Mark " + Application["apprequestterm"] + " as responded when";

        // Stored as "0", "1" or "2", in the order the three response triggers are listed.
        li = new Infragistics.Web.UI.ListControls.DropDownItem("On Assignment", "0");
        ddReqRespns.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("On 1st Public Comment", "1");
        ddReqRespns.Items.Add(li);

        li = new Infragistics.Web.UI.ListControls.DropDownItem("On 1st Private Comments or Public", "2");
        ddReqRespns.Items.Add(li);

        //Enable request class tabs
        lbEnableReqClassTb.Text = "Enable " + Application["apprequestterm"] + " Class Tabs";
        SetDropDownOnOff(ddEnableReqClassTb);

        //PopUp if priority changes
        lbPriorityPopup.Text = "PopUp If " + Application["apppriorityterm"] + " Change";
        SetDropDownOnOff(ddPriorityPopup);

        //Color Request
        lbResMissColor.Text = "Response Missed " + Application["apprequestterm"] + " Color";

        lbEsc1ReqColor.Text = "Escalated 1 " + Application["apprequestterm"] + " Color";
        lbEsc2ReqColor.Text = "Escalated 2 " + Application["apprequestterm"] + " Color";
        lbEsc3ReqColor.Text = "Escalated 3 " + Application["apprequestterm"] + " Color";

        lbExpReqColor.Text = "Expired " + Application["apprequestterm"] + " Color";

        // An on/off choice stored under appcolorrow, placed with the colour settings.
        SetDropDownOnOff(ddColorRow);

        //display company separately
        lbDispComSeperately.Text = "Display " + Application["appcompanyterm"] + " Separately";
        SetDropDownOnOff(ddDispComSeperately);

        //Closed Request autochanged
        lblClose.Text = string.Format("Change Closed {0} status on User Comment to", Application["apprequestterm"]);

        // "Off" has an empty value, so saving it stores an empty string for
        // closedreqchgstatusoncomment.
        li = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "");
        ddCloseReqStatus.Items.Add(li);
        DataSet dsUser = UserDA.Getstatus();
        // Unlike the earlier lookups, this list is guarded against a null dataset or no rows; then
        // only "Off" is offered.
        if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
        {
            ddCloseReqStatus.EnableMultipleSelection = false;
            foreach (DataRow dr in dsUser.Tables[0].Rows)
            {
                // Rows whose sys_suspend is "2" are left out. Convert.ToString turns DBNull into
                // an empty string, so rows with no value are kept.
                if (Convert.ToString(dr["sys_suspend"]) != "2")
                {
                    li = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_status"].ToString(), dr["sys_status_id"].ToString());
                    ddCloseReqStatus.Items.Add(li);
                }
            }

        }

        // Runs after every control is built, so the font applies to the whole form.
        LayUtil.SetFont(form1, Application);
    }

    private void SetCtrlVal(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal, string strDef)
    {
        // An empty stored value falls back to the default; for example, ("", "false") selects
        // "false".
        if (strVal == "")
            dd.SelectedValue = strDef;
        else
            dd.SelectedValue = strVal;
    }

    private void LoadSettingValue()
    {
        ddOwnByDef.SelectedValue = SysDA.GetSettingValue("appautopopulateownedby", Application);
        textOwnBySpf.Text = SysDA.GetSettingValue("appautopopulateownedbyspec", Application);
        // The hidden field mirrors the specified owner, and SaveSetting reads the hidden field,
        // not the text box. The assigned-to pair below works the same way.
        sys_ownedbyH.Text = textOwnBySpf.Text;

        ddAssgnDef.SelectedValue = SysDA.GetSettingValue("appautopopulateassignedto", Application);
        textAssgnSpf.Text = SysDA.GetSettingValue("appautopopulateassignedtospec", Application);
        sys_assignedtoH.Text = textAssgnSpf.Text;

        ddDefStatus.SelectedValue = SysDA.GetSettingValue("appdefaultstatus", Application);
        ddDefPriority.SelectedValue = SysDA.GetSettingValue("appdefaultpriority", Application);
        ddDefUrgency.SelectedValue = SysDA.GetSettingValue("appdefaulturgency", Application);
        ddDefImpact.SelectedValue = SysDA.GetSettingValue("appdefaultimpact", Application);
        ddDefITServices.SelectedValue = SysDA.GetSettingValue("appdefaultitservice", Application);
        ddDefReqClass.SelectedValue = SysDA.GetSettingValue("appdefaultreqclass", Application);
        ddAllowSpawning.SelectedValue = SysDA.GetSettingValue("appreqallowspawn", Application);
        ddSpawnClosure.SelectedValue = SysDA.GetSettingValue("requestspawnclose", Application);
        ddShowCPReqBtn.SelectedValue = SysDA.GetSettingValue("showcopyrequest", Application);

        ddReqRespns.SelectedValue = SysDA.GetSettingValue("responsemarkwhen", Application);
        ddEnableReqClassTb.SelectedValue = SysDA.GetSettingValue("requestclassusetabs", Application);
        ddColorRow.SelectedValue = SysDA.GetSettingValue("appcolorrow", Application);
        ddAutoRefresh.SelectedValue = SysDA.GetSettingValue("appenduserautorefresh", Application);
        ddStatDurDisp.SelectedValue = SysDA.GetSettingValue("statsdurationdisplay", Application);
        ddPopupSlt.SelectedValue = SysDA.GetSettingValue("popupsolutions", Application);
        ddPriorityPopup.SelectedValue = SysDA.GetSettingValue("apppopupwhenprioritychange", Application);

        textResMissColor.Text = SysDA.GetSettingValue("appescalate0color", Application);
        // Background and text colour are both set to the stored value, so the box shows as a
        // colour swatch. The picker is seeded from the same string through LayUtil.GetColorFrmStr.
        textResMissColor.Style.Add("background-color", textResMissColor.Text);
        textResMissColor.Style.Add("color", textResMissColor.Text);
        cpResMiss.SelectedColor = LayUtil.GetColorFrmStr(textResMissColor.Text);

        textEsc1ReqColor.Text = SysDA.GetSettingValue("appescalate1color", Application);
        textEsc1ReqColor.Style.Add("background-color", textEsc1ReqColor.Text);
        textEsc1ReqColor.Style.Add("color", textEsc1ReqColor.Text);
        cpEsc1.SelectedColor = LayUtil.GetColorFrmStr(textEsc1ReqColor.Text);

        textEsc2ReqColor.Text = SysDA.GetSettingValue("appescalate2color", Application);
        textEsc2ReqColor.Style.Add("background-color", textEsc2ReqColor.Text);
        textEsc2ReqColor.Style.Add("color", textEsc2ReqColor.Text);
        cpEsc2.SelectedColor = LayUtil.GetColorFrmStr(textEsc2ReqColor.Text);

        textEsc3ReqColor.Text = SysDA.GetSettingValue("appescalate3color", Application);
        textEsc3ReqColor.Style.Add("background-color", textEsc3ReqColor.Text);
        textEsc3ReqColor.Style.Add("color", textEsc3ReqColor.Text);
        cpEsc3.SelectedColor = LayUtil.GetColorFrmStr(textEsc3ReqColor.Text);
        
        textExpReqColor.Text = SysDA.GetSettingValue("appexpiredcolor", Application);
        textExpReqColor.Style.Add("background-color", textExpReqColor.Text);
        textExpReqColor.Style.Add("color", textExpReqColor.Text);
        cpExp.SelectedColor = LayUtil.GetColorFrmStr(textExpReqColor.Text);

        textCurrency.Text = SysDA.GetSettingValue("appcostcurrency", Application);
        ddDispComSeperately.SelectedValue = SysDA.GetSettingValue("appdispcompanyseperately", Application);

        // If the stored status id is not among the items, which happens when its row was skipped
        // or absent, the dropdown has no matching item.
        ddCloseReqStatus.SelectedValue = SysDA.GetSettingValue("closedreqchgstatusoncomment", Application);
    }

    private DataSet GetSettingDS()
    {
        // Always returns null.
        return null;
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        //save data
        SaveSetting();

        // Runs after the save, so the globals reload from the values just written.
        // LoadSettingValue then reselects the controls from storage, so the page shows what was
        // stored.
        AppBR appbr = new AppBR();
        appbr.LoadGlobal(Application);

        LoadSettingValue();
    }

    /// <summary>
    /// Each write is a separate call with no transaction, so a failure partway leaves the earlier
    /// keys already saved. The return value is always true.
    /// </summary>
    private bool SaveSetting()
    {
        SysDA.SaveSettingValue("appautopopulateownedby", ddOwnByDef.SelectedValue, Application);
        // Takes the hidden-field copies, so whatever fills sys_ownedbyH and sys_assignedtoH is
        // what gets stored.
        SysDA.SaveSettingValue("appautopopulateownedbyspec", sys_ownedbyH.Text, Application);
        SysDA.SaveSettingValue("appautopopulateassignedto", ddAssgnDef.SelectedValue, Application);
        SysDA.SaveSettingValue("appautopopulateassignedtospec", sys_assignedtoH.Text, Application);

        SysDA.SaveSettingValue("appdefaultstatus", ddDefStatus.SelectedValue, Application);
        SysDA.SaveSettingValue("appdefaultpriority", ddDefPriority.SelectedValue, Application);
        SysDA.SaveSettingValue("appdefaulturgency", ddDefUrgency.SelectedValue, Application);
        SysDA.SaveSettingValue("appdefaultimpact", ddDefImpact.SelectedValue, Application);
        SysDA.SaveSettingValue("appdefaultitservice", ddDefITServices.SelectedValue, Application);
        SysDA.SaveSettingValue("appdefaultreqclass", ddDefReqClass.SelectedValue, Application);
        SysDA.SaveSettingValue("appreqallowspawn", ddAllowSpawning.SelectedValue, Application);
        SysDA.SaveSettingValue("requestspawnclose", ddSpawnClosure.SelectedValue, Application);
        SysDA.SaveSettingValue("showcopyrequest", ddShowCPReqBtn.SelectedValue, Application);

        SysDA.SaveSettingValue("responsemarkwhen", ddReqRespns.SelectedValue, Application);
        SysDA.SaveSettingValue("requestclassusetabs", ddEnableReqClassTb.SelectedValue, Application);
        SysDA.SaveSettingValue("appcolorrow", ddColorRow.SelectedValue, Application);
        SysDA.SaveSettingValue("appenduserautorefresh", ddAutoRefresh.SelectedValue, Application);
        SysDA.SaveSettingValue("statsdurationdisplay", ddStatDurDisp.SelectedValue, Application);
        SysDA.SaveSettingValue("popupsolutions", ddPopupSlt.SelectedValue, Application);
        SysDA.SaveSettingValue("apppopupwhenprioritychange", ddPriorityPopup.SelectedValue, Application);

        // Colours are saved from the text boxes as strings; the cp picker controls are not read
        // here.
        SysDA.SaveSettingValue("appescalate0color", textResMissColor.Text, Application);
        SysDA.SaveSettingValue("appescalate1color", textEsc1ReqColor.Text, Application);
        SysDA.SaveSettingValue("appescalate2color", textEsc2ReqColor.Text, Application);
        SysDA.SaveSettingValue("appescalate3color", textEsc3ReqColor.Text, Application);
        SysDA.SaveSettingValue("appexpiredcolor", textExpReqColor.Text, Application);
        SysDA.SaveSettingValue("appcostcurrency", textCurrency.Text, Application);
        SysDA.SaveSettingValue("appdispcompanyseperately", ddDispComSeperately.SelectedValue, Application);

        SysDA.SaveSettingValue("closedreqchgstatusoncomment", ddCloseReqStatus.SelectedValue, Application);

        // Set only after every write has returned, so an exception from any write leaves the
        // message unset.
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
