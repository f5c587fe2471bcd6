/*
 * Lets an administrator view and change application-wide settings: title, colors, background
 * image, on/off feature switches, login authentication and dashboard size. On first load InitCtrl
 * fills the drop-downs, then LoadSettingValue refreshes the globals from the database and copies
 * each stored setting into its control. The drop-downs must be filled first so the selected values
 * and indexes have items to match. Saving writes every control's value back under its setting key,
 * then reloads the globals into Application state.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using Telerik.Web.UI;
using Infragistics.Web.UI.ListControls;

public class SysApplication : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected Label Label27;
    protected TextBox textAppTitle;
    protected Label Label1;
    protected TextBox textAppBackColor;
    protected RadColorPicker cpField;
    protected Label Label59;
    protected TextBox textAppBackImg;
    protected Label lbColorScheme;
    protected WebDropDown ddColorScheme;
    protected Label lbUserDefColor;
    protected TextBox tbUserDefColor;
    protected RadColorPicker cpUserDefColor;
    protected Label Label2;
    protected WebDropDown ddCompany;
    protected Label Label3;
    protected WebDropDown ddProblemChange;
    protected Label Label4;
    protected WebDropDown ddLoginAuthentication;
    protected Label Label5;
    protected TextBox tbLoginAuthenticationLDAPServer;
    protected Label Label6;
    protected Label Label7;
    protected TextBox tbLoginAuthenticationDefDomain;
    protected Label lblsitedoc;
    protected WebDropDown ddSitedoc;
    protected Label lblDefLocalTime;
    protected WebDropDown ddDefLocalTime;
    protected Label lblDashboard;
    protected WebDropDown ddDashboard;
    protected Label lbMsg;
    protected ImageButton imgSave;
    protected RadWindow ExplorerWindow;
    protected HtmlForm form1;

    #region Initialization

    protected void Page_Load(object sender, System.EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
            LoadSettingValue();
        }
        else
        {
            // On postback the color boxes are restyled from their current text, which the user may
            // just have changed. Background and text get the same color, so the box shows as a
            // plain swatch.
            textAppBackColor.Style.Add("background-color", textAppBackColor.Text);
            textAppBackColor.Style.Add("color", textAppBackColor.Text);
            tbUserDefColor.Style.Add("background-color", tbUserDefColor.Text);
            tbUserDefColor.Style.Add("color", tbUserDefColor.Text);
        }
    }

    /// <summary>
    /// Init list control data
    /// </summary>
    private void InitCtrl()
    {
        //Replace Company with User term
        lbColorScheme.Text = Application["appuserterm"].ToString() + " Color Scheme";

        // On/off switches store the strings false and true, which LoadSettingValue matches through
        // SelectedValue.
        SetDropDownOnOff(ddCompany);
        SetDropDownOnOff(ddProblemChange);
        SetDropDownOnOff(ddColorScheme);
        SetDropDownOnOff(ddSitedoc);
        //Replace Company with User term
        lbUserDefColor.Text = Application["appuserterm"].ToString() + " Default Color";
        //Login Authentication
        DropDownItem ddi = new DropDownItem("LSD", "lsd");
        // Item order matters: LoadSettingValue selects LSD by index 0 and LDAP by index 1.
        ddLoginAuthentication.Items.Add(ddi);
        ddi = new DropDownItem("LDAP", "ldap");
        ddLoginAuthentication.Items.Add(ddi);

        lblDefLocalTime.Text = "Allow Local Time";
        SetDropDownOnOff(ddDefLocalTime);

        lblDashboard.Text = "Dashboard Page Size";
        // Dashboard size reuses the false and true values: Normal is false and Large is true,
        // matching the applargedashboard setting.
        SetDashboardDropDownOnOff(ddDashboard);
        LayUtil.SetFont(this.form1, this.Application);
    }

    /// <summary>
    /// Adds Off before On, so index 0 is always Off in these lists.
    /// </summary>
    private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        DropDownItem ddi = new DropDownItem("Off", "false");
        dd.Items.Add(ddi);
        ddi = new DropDownItem("On", "true");
        dd.Items.Add(ddi);
    }

    private void SetDashboardDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        DropDownItem ddi = new DropDownItem("Normal", "false");
        dd.Items.Add(ddi);
        ddi = new DropDownItem("Large", "true");
        dd.Items.Add(ddi);
    }

    private void LoadSettingValue()
    {
        // Globals are reloaded from the database into Application first, so the values read below
        // reflect the stored settings rather than what Application held before.
        AppDA appDA = new AppDA();
        appDA.LoadGlobalFrmDB(this.Application);

        textAppTitle.Text = SysDA.GetSettingValue("apptitle", this.Application);
        textAppBackColor.Text = SysDA.GetSettingValue("appbackcolor", this.Application);
        // Same swatch styling as the postback path, so the box looks the same on first load and
        // after a postback.
        textAppBackColor.Style.Add("background-color", textAppBackColor.Text);
        textAppBackColor.Style.Add("color", textAppBackColor.Text);
        cpField.SelectedColor = LayUtil.GetColorFrmStr(textAppBackColor.Text);
        textAppBackImg.Text = SysDA.GetSettingValue("appbackimg",this.Application);
        ddCompany.SelectedValue = SysDA.GetSettingValue("appcompanylevel", this.Application);
        ddProblemChange.SelectedValue = SysDA.GetSettingValue("apprpclevel", this.Application);
        ddColorScheme.SelectedValue = SysDA.GetSettingValue("appcolorscheme", this.Application);
        //Default User color options
        tbUserDefColor.Text = SysDA.GetSettingValue("appuserdefcolor", this.Application);
        tbUserDefColor.Style.Add("background-color", tbUserDefColor.Text);
        tbUserDefColor.Style.Add("color", tbUserDefColor.Text);
        cpUserDefColor.SelectedColor = LayUtil.GetColorFrmStr(tbUserDefColor.Text);
        //User Sitedoc
        ddSitedoc.SelectedValue = SysDA.GetSettingValue("appsiteallowadddoc", this.Application);
        //Login authentication
        if (SysDA.GetSettingValue("apploginauthentication", this.Application) == "ldap")
        {
            // Only the exact stored value ldap selects LDAP; any other value, empty included,
            // shows LSD.
            ddLoginAuthentication.SelectedItemIndex = 1;
        }
        else
        {
            ddLoginAuthentication.SelectedItemIndex = 0;
        }
        tbLoginAuthenticationLDAPServer.Text = SysDA.GetSettingValue("apploginauthenticationldapserverpath", this.Application);
        tbLoginAuthenticationDefDomain.Text = SysDA.GetSettingValue("apploginauthenticationdefdomain", this.Application);

        ddDefLocalTime.SelectedValue = SysDA.GetSettingValue("applocaltime", this.Application);

        ddDashboard.SelectedValue = SysDA.GetSettingValue("applargedashboard", this.Application);
    }
    #endregion


    #region Button click event
    /// <summary>
    /// Saves every setting, then reloads the globals so Application state picks up the new values;
    /// the page stays where it is and shows the saved message.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();
        AppBR appBR = new AppBR();
        appBR.LoadGlobal(this.Application);
    }
    #endregion
    #region Private Functions
    /// <summary>
    /// Writes each setting in turn; only the LDAP server path and the default domain are trimmed.
    /// There is no failure path here: it always sets the Saved message and returns true.
    /// </summary>
    private bool SaveSetting()
    {
        SysDA.SaveSettingValue("apptitle", textAppTitle.Text, this.Application);
        SysDA.SaveSettingValue("appbackcolor", textAppBackColor.Text, this.Application);
        SysDA.SaveSettingValue("appbackimg", textAppBackImg.Text, this.Application);
        SysDA.SaveSettingValue("appcompanylevel", ddCompany.SelectedValue, this.Application);
        SysDA.SaveSettingValue("apprpclevel", ddProblemChange.SelectedValue, this.Application);
        SysDA.SaveSettingValue("appcolorscheme", ddColorScheme.SelectedValue, this.Application);
        SysDA.SaveSettingValue("appuserdefcolor", tbUserDefColor.Text, this.Application);
        // Stored as lsd or ldap, the drop-down values, which LoadSettingValue later compares
        // against ldap.
        SysDA.SaveSettingValue("apploginauthentication", ddLoginAuthentication.SelectedValue, this.Application);
        SysDA.SaveSettingValue("apploginauthenticationldapserverpath", tbLoginAuthenticationLDAPServer.Text.Trim(), this.Application);
        SysDA.SaveSettingValue("apploginauthenticationdefdomain", tbLoginAuthenticationDefDomain.Text.Trim(), this.Application);
        SysDA.SaveSettingValue("appsiteallowadddoc", ddSitedoc.SelectedValue, this.Application);
        SysDA.SaveSettingValue("applocaltime", ddDefLocalTime.SelectedValue, this.Application);
        SysDA.SaveSettingValue("applargedashboard", ddDashboard.SelectedValue, this.Application);
        
        lbMsg.Text = "Saved.";
        return true;
    }
    #endregion

    private void NavigateBack()
    {
 
    }
    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        NavigateBack();
    }
}
