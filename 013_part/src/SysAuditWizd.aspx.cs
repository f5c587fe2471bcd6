/*
 * Admin page that edits a set of named settings through SysDA: a link switch, end-user asset
 * viewing, a database path, name, user and password, last-asset and auto-location switches, and
 * sub-location visibility. On-off drop-downs are filled first, then loaded from stored values on
 * the first request only. Saving writes every control back and then reloads global settings. The
 * password box is never filled from storage and is saved only when something was typed.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class SysAuditWizd : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before the IsPostBack branch, so the admin login check applies to postbacks as well
        // as the first load.
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
            LoadSettingValue();
        }
        else
        {
            // Puts the typed password back into the rendered Value attribute, so it is still in
            // the box after a postback.
            textAWDBPass.Attributes.Add("Value", textAWDBPass.Text);
        }
    }

    /// <summary>
    /// Item order is fixed: Off ("false") first, then On ("true"). Loaded setting values select the
    /// matching item.
    /// </summary>
    private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        Infragistics.Web.UI.ListControls.DropDownItem ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
        dd.Items.Add(ddi);
        ddi = new Infragistics.Web.UI.ListControls.DropDownItem("On", "true");
        dd.Items.Add(ddi);
    }

    private void InitCtrl()
    {
        SetDropDownOnOff(ddAWLinkEnabled);
        lbEUserVwAsset.Text = Application["appenduserterm"] + " View Asset";
        SetDropDownOnOff(ddEUserVwAsset);
        SetDropDownOnOff(ddAWGetLastAsset);
        SetDropDownOnOff(ddAWAutoLoc);

        // The empty value "(None)" stands for no sub-location viewing. The other values are
        // "user", "enduser" and "userandenduser", labelled with the site's application terms.
        Infragistics.Web.UI.ListControls.DropDownItem ddi = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        ddViewSubLoc.Items.Add(ddi);
        ddi = new Infragistics.Web.UI.ListControls.DropDownItem(Application["appuserterm"].ToString(), "user");
        ddViewSubLoc.Items.Add(ddi);
        ddi = new Infragistics.Web.UI.ListControls.DropDownItem(Application["appenduserterm"].ToString(), "enduser");
        ddViewSubLoc.Items.Add(ddi);
        ddi = new Infragistics.Web.UI.ListControls.DropDownItem(Application["appuserterm"].ToString() + " and " + Application["appenduserterm"].ToString(), "userandenduser");
        ddViewSubLoc.Items.Add(ddi);

        LayUtil.SetFont(this.form1, Application);
     }

    private void SetCtrlVal(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal, string strDef)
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
    /// Each control is set from the stored value of its setting key. These keys are the same ones
    /// SaveSetting writes.
    /// </summary>
    private void LoadSettingValue()
    {
        ddAWLinkEnabled.SelectedValue = SysDA.GetSettingValue("appawenabled", Application);
        ddEUserVwAsset.SelectedValue = SysDA.GetSettingValue("appallowenduserviewasset", Application);
        textAWDBPath.Text = SysDA.GetSettingValue("appawdbpath", Application);
        textAWDBName.Text = SysDA.GetSettingValue("appawdbname", Application);
        textAWDBUser.Text = SysDA.GetSettingValue("appawsqluser", Application);
        // The stored password is never shown. The box starts empty, and the Value attribute is
        // removed.
        textAWDBPass.Attributes.Remove("Value");
        ddAWGetLastAsset.SelectedValue = SysDA.GetSettingValue("appawlastreqasset", Application);
        ddAWAutoLoc.SelectedValue = SysDA.GetSettingValue("appawautolocation", Application);
        ddViewSubLoc.SelectedValue = SysDA.GetSettingValue("viewassetinsubloc", Application);
    }

    private DataSet GetSettingDS()
    {
        return null;
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();

        // AppBR.LoadGlobal is given the Application object only after SaveSetting has written
        // every value.
        AppBR br = new AppBR();
        br.LoadGlobal(Application);
    }

    private bool SaveSetting()
    {
        
        SysDA.SaveSettingValue("appawenabled", ddAWLinkEnabled.SelectedValue, Application);
        SysDA.SaveSettingValue("appallowenduserviewasset", ddEUserVwAsset.SelectedValue, Application);
        SysDA.SaveSettingValue("appawdbpath", textAWDBPath.Text, Application);
        SysDA.SaveSettingValue("appawdbname", textAWDBName.Text, Application);
        SysDA.SaveSettingValue("appawsqluser", textAWDBUser.Text, Application);
        // An empty password box leaves the stored password unchanged, so saving other settings
        // does not clear it.
        if (textAWDBPass.Text != "")
        {
            SysDA.SaveSettingValue("appawsqlpwd", textAWDBPass.Text, Application);
        }
        SysDA.SaveSettingValue("appawlastreqasset", ddAWGetLastAsset.SelectedValue, Application);
        SysDA.SaveSettingValue("appawautolocation", ddAWAutoLoc.SelectedValue, Application);
        SysDA.SaveSettingValue("viewassetinsubloc", ddViewSubLoc.SelectedValue, Application);


        lbMsg.Text = "Saved.";
        return true;
    }

    private void NavigateBack()
    {
        // do nothing
    }

    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        NavigateBack();
    }
}
