/*
 * Admin settings page for the asset link feature. On first load InitCtrl fills the drop-downs with
 * Off/On pairs and a four-way sub-location choice labelled with the application's user terms, then
 * LoadSettingValue selects the stored values. Saving writes each control back through SysDA, then
 * AppBR reloads the global settings into Application. The password box is never loaded from
 * storage and is saved only when something is typed, so leaving it empty keeps the stored
 * password.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;

public partial class SysAuditWizd : System.Web.UI.Page
{



    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!this.IsPostBack)
        {
            InitCtrl();
            LoadSettingValue();
        }
        else
        {
            // On postback the typed password is written back as a value attribute so the box shows
            // it again.
            textAWDBPass.Attributes.Add("Value", textAWDBPass.Text);
        }
    }

    private void SetDropDownOnOff(WebDropDown dd)
    {
        // Item values are the strings "false" and "true", matching the "true" comparisons made on
        // these settings.
        DropDownItem item = new DropDownItem("Off", "false");
        dd.Items.Add(item);
        item = new DropDownItem("On", "true");
        dd.Items.Add(item);
    }

    private void InitCtrl()
    {


        //Security
        SetDropDownOnOff(ddAWLinkEnabled);
        lbEUserVwAsset.Text = @Application["appenduserterm"] + " View Asset";
        SetDropDownOnOff(ddEUserVwAsset);
        SetDropDownOnOff(ddAWGetLastAsset);
        SetDropDownOnOff(ddAWAutoLoc);
        DropDownItem item;
        // The empty value stands for none; the other stored codes are user, enduser and
        // userandenduser.
        item = new DropDownItem("(None)", "");
        ddViewSubLoc.Items.Add(item);
        item = new DropDownItem(@Application["appuserterm"].ToString(), "user");
        ddViewSubLoc.Items.Add(item);
        item = new DropDownItem(@Application["appenduserterm"].ToString(), "enduser");
        ddViewSubLoc.Items.Add(item);
        item = new DropDownItem(@Application["appuserterm"].ToString() + " and " + @Application["appenduserterm"].ToString(), "userandenduser");
        ddViewSubLoc.Items.Add(item);

        LayUtil.SetFont(form1, Application);

    }



    private void SetCtrlVal(WebDropDown dd, string strVal, string strDef)
    {
        // For example, an empty stored value with a default of "false" selects Off.
        if (strVal == "")
            dd.SelectedValue = strDef;
        else
            dd.SelectedValue = strVal;
    }


    private void LoadSettingValue()
    {
        //security
        ddAWLinkEnabled.SelectedValue = SysDA.GetSettingValue("appawenabled", Application);
        ddEUserVwAsset.SelectedValue = SysDA.GetSettingValue("appallowenduserviewasset", Application);
        // The password setting is not read here, so its box starts empty.
        textAWDBPath.Text = SysDA.GetSettingValue("appawdbpath", Application);
        textAWDBName.Text = SysDA.GetSettingValue("appawdbname", Application);
        textAWDBUser.Text = SysDA.GetSettingValue("appawsqluser", Application);
        ddAWGetLastAsset.SelectedValue = SysDA.GetSettingValue("appawlastreqasset", Application);
        ddAWAutoLoc.SelectedValue = SysDA.GetSettingValue("appawautolocation", Application);
        ddViewSubLoc.SelectedValue = SysDA.GetSettingValue("viewassetinsubloc", Application);

    }

    private DataSet GetSettingDS()
    {
        return null;
    }

    #region Event

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();
        AppBR appBR = new AppBR();
        // Reloading globals into Application lets pages that read settings through Application
        // pick up the saved values.
        appBR.LoadGlobal(Application);
    }

    private bool SaveSetting()
    {
        //security

        SysDA.SaveSettingValue("appawenabled", ddAWLinkEnabled.SelectedValue, Application);
        SysDA.SaveSettingValue("appallowenduserviewasset", ddEUserVwAsset.SelectedValue, Application);
        SysDA.SaveSettingValue("appawdbpath", textAWDBPath.Text, Application);
        SysDA.SaveSettingValue("appawdbname", textAWDBName.Text, Application);
        SysDA.SaveSettingValue("appawsqluser", textAWDBUser.Text, Application);
        // An empty password box leaves the stored password unchanged.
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
    }

    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        NavigateBack();
    }
    #endregion



}
