/*
 * Shows and saves application-wide settings: title, background colour and image, colour scheme and
 * default colour, several on/off switches, login authentication mode with LDAP server and default
 * domain, local time and dashboard size. The first GET builds the drop-down items in InitCtrl,
 * then fills every control from SysDA settings in LoadSettingValue. Saving writes each control
 * back under the same setting key, then passes the Application state to AppBR.LoadGlobal. The
 * colour text boxes are styled as swatches on every request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class SysApplication : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
            // Must follow InitCtrl, because the drop-downs are selected by stored value, and that
            // only works once their items exist.
            LoadSettingValue();
        }
        else
        {
            // On postback the swatch styles are rebuilt from the posted text, so a colour changed
            // on the client still shows in the box after the round trip.
            textAppBackColor.Style.Add("background-color", textAppBackColor.Text);
            textAppBackColor.Style.Add("color", textAppBackColor.Text);
            tbUserDefColor.Style.Add("background-color", tbUserDefColor.Text);
            tbUserDefColor.Style.Add("color", tbUserDefColor.Text);
        }
    }

    private void InitCtrl()
    {
        // Labels are prefixed with the Application value appuserterm; for example, "Client" gives
        // "Client Color Scheme".
        lbColorScheme.Text = Application["appuserterm"].ToString() + " Color Scheme";
        SetDropDownOnOff(ddCompany);
        SetDropDownOnOff(ddProblemChange);
        SetDropDownOnOff(ddColorScheme);
        SetDropDownOnOff(ddSitedoc);
        lbUserDefColor.Text = Application["appuserterm"].ToString() + " Default Color"; 

        Infragistics.Web.UI.ListControls.DropDownItem ite;
        // Index 0 is lsd and index 1 is ldap; LoadSettingValue selects by these indexes, so the
        // order must not change.
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("LSD", "lsd");
        ddLoginAuthentication.Items.Add(ite);
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("LDAP", "ldap");
        ddLoginAuthentication.Items.Add(ite);

        lblDefLocalTime.Text = "Allow Local Time";
        SetDropDownOnOff(ddDefLocalTime);

        lblDashboard.Text = "Dashboard Page Size";
        SetDashboardDropDownOnOff(ddDashboard);

        LayUtil.SetFont(this.form1, Application);
    }

    /// <summary>
    /// Item order and values matter: index 0 is "false" (Off) and index 1 is "true" (On), and
    /// stored settings are matched against these value strings.
    /// </summary>
    private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        Infragistics.Web.UI.ListControls.DropDownItem ite;
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
        dd.Items.Add(ite);
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("On", "true");
        dd.Items.Add(ite);
    }
    /// <summary>
    /// Uses the same false/true values as SetDropDownOnOff, shown as Normal and Large.
    /// </summary>
    private void SetDashboardDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        Infragistics.Web.UI.ListControls.DropDownItem ite;
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("Normal", "false");
        dd.Items.Add(ite);
        ite = new Infragistics.Web.UI.ListControls.DropDownItem("Large", "true");
        dd.Items.Add(ite);
    }
 
    private void LoadSettingValue()
    {
        AppDA objApp = new AppDA();
        // Refreshes the Application-level globals from the database before the individual settings
        // are read into the controls.
        objApp.LoadGlobalFrmDB(Application);

        textAppTitle.Text = SysDA.GetSettingValue("apptitle", Application);
        textAppBackColor.Text = SysDA.GetSettingValue("appbackcolor", Application);
        textAppBackColor.Style.Add("background-color", textAppBackColor.Text);
        textAppBackColor.Style.Add("color", textAppBackColor.Text);
        cpField.SelectedColor = LayUtil.GetColorFrmStr(textAppBackColor.Text);
        textAppBackImg.Text = SysDA.GetSettingValue("appbackimg", Application);
        ddCompany.SelectedValue = SysDA.GetSettingValue("appcompanylevel", Application);
        ddProblemChange.SelectedValue = SysDA.GetSettingValue("apprpclevel", Application);
        ddColorScheme.SelectedValue = SysDA.GetSettingValue("appcolorscheme", Application);
        tbUserDefColor.Text = SysDA.GetSettingValue("appuserdefcolor", Application);
        tbUserDefColor.Style.Add("background-color", tbUserDefColor.Text);
        tbUserDefColor.Style.Add("color", tbUserDefColor.Text);
        cpUserDefColor.SelectedColor = LayUtil.GetColorFrmStr(tbUserDefColor.Text);
        ddSitedoc.SelectedValue = SysDA.GetSettingValue("appsiteallowadddoc", Application);

        // Only the exact value "ldap" selects LDAP; an empty value or any other stored value
        // selects lsd.
        if (SysDA.GetSettingValue("apploginauthentication", Application) == "ldap")
        {
            ddLoginAuthentication.SelectedItemIndex = 1;
        }
        else
        {
            ddLoginAuthentication.SelectedItemIndex = 0;
        }
        tbLoginAuthenticationLDAPServer.Text = SysDA.GetSettingValue("apploginauthenticationldapserverpath", Application);
        tbLoginAuthenticationDefDomain.Text = SysDA.GetSettingValue("apploginauthenticationdefdomain", Application);
        ddDefLocalTime.SelectedValue = SysDA.GetSettingValue("applocaltime", Application);
        ddDashboard.SelectedValue = SysDA.GetSettingValue("applargedashboard", Application);
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();

        // Runs after SaveSetting, so AppBR.LoadGlobal gets the Application state after every
        // setting has been written.
        AppBR objAppBR = new AppBR();
        objAppBR.LoadGlobal(Application);
    }

    private bool SaveSetting()
    {
        // Each key matches the one LoadSettingValue reads, so a saved value appears the next time
        // the page is loaded.
        SysDA.SaveSettingValue("apptitle", textAppTitle.Text, Application);
        SysDA.SaveSettingValue("appbackcolor", textAppBackColor.Text, Application);
        SysDA.SaveSettingValue("appbackimg", textAppBackImg.Text, Application);
        SysDA.SaveSettingValue("appcompanylevel", ddCompany.SelectedValue, Application);
        SysDA.SaveSettingValue("apprpclevel", ddProblemChange.SelectedValue, Application);

        SysDA.SaveSettingValue("appcolorscheme", ddColorScheme.SelectedValue, Application);

        SysDA.SaveSettingValue("appuserdefcolor", tbUserDefColor.Text, Application);

        SysDA.SaveSettingValue("apploginauthentication", ddLoginAuthentication.SelectedValue, Application);
        // Only the LDAP server path and the default domain are trimmed; the other text values are
        // saved as typed.
        SysDA.SaveSettingValue("apploginauthenticationldapserverpath", tbLoginAuthenticationLDAPServer.Text.Trim(), Application);
        SysDA.SaveSettingValue("apploginauthenticationdefdomain", tbLoginAuthenticationDefDomain.Text.Trim(), Application);
        
        SysDA.SaveSettingValue("appsiteallowadddoc", ddSitedoc.SelectedValue, Application);
        SysDA.SaveSettingValue("applocaltime", ddDefLocalTime.SelectedValue, Application);
        SysDA.SaveSettingValue("applargedashboard", ddDashboard.SelectedValue, Application);

        // This message and the true result do not depend on the values returned by the
        // SaveSettingValue calls.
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
