/*
 * Admin page for the display terms that replace the standard words for users, requests, sites,
 * companies and other entities. Each text box maps to one appXXXterm setting key, read through
 * SysDA.GetSettingValue on the first load and written back through SysDA.SaveSettingValue on save.
 * After a save the page calls AppBR.LoadGlobal and sets bRefresh.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.Configuration;

public partial class SysTerms : System.Web.UI.Page
{
    /// <summary>
    /// Set to true only by SaveSetting, so it is true just on a request that saved the terms.
    /// </summary>
    public bool bRefresh = false;

    #region "Page event handling"
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        // Values load only on the first request, so a postback keeps what the user typed.
        if (!IsPostBack)
        {
            InitCtrl();
            LoadSettingValue();
        }
    }
    #endregion

    #region "Methods"
    private void InitCtrl()
    {
        LayUtil.SetFont(form1, Application);
    }
    private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
        dd.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("On", "true");
        dd.Items.Add(item);
    }

    #region "Setting"
    /// <summary>
    /// Each key here must match the key used for the same box in SaveSetting. These keys are also
    /// read through Application elsewhere, e.g. appsiteterm as the site column header on the
    /// pending mails page.
    /// </summary>
    private void LoadSettingValue()
    {
        textUserTerm.Text = SysDA.GetSettingValue("appuserterm", Application);
        textReqTerm.Text = SysDA.GetSettingValue("apprequestterm", Application);
        textEUserTerm.Text = SysDA.GetSettingValue("appenduserterm", Application);
        textReqTypeTerm.Text = SysDA.GetSettingValue("apprequesttypeterm", Application);
        textDeptTerm.Text = SysDA.GetSettingValue("appeclientterm", Application);
        textActTerm.Text = SysDA.GetSettingValue("appactionterm", Application);
        textSiteTerm.Text = SysDA.GetSettingValue("appsiteterm", Application);
        textActTypeTerm.Text = SysDA.GetSettingValue("appactiontypeterm", Application);
        textComTerm.Text = SysDA.GetSettingValue("appcompanyterm", Application);
        textCommTerm.Text = SysDA.GetSettingValue("appcommentterm", Application);
        textPriorityTerm.Text = SysDA.GetSettingValue("apppriorityterm", Application);
        textSurTerm.Text = SysDA.GetSettingValue("appsurveyterm", Application);
        textSoluTerm.Text = SysDA.GetSettingValue("appsolutionterm", Application);
        tbSelfServiceTerm.Text = SysDA.GetSettingValue("appselfserviceterm", Application);
    }
    /// <summary>
    /// Saves all fourteen terms one by one with no validation, so an empty box is stored as an
    /// empty term.
    /// </summary>
    private bool SaveSetting()
    {
        SysDA.SaveSettingValue("appuserterm", textUserTerm.Text, Application);
        SysDA.SaveSettingValue("apprequestterm", textReqTerm.Text, Application);
        SysDA.SaveSettingValue("appenduserterm", textEUserTerm.Text, Application);
        SysDA.SaveSettingValue("apprequesttypeterm", textReqTypeTerm.Text, Application);
        SysDA.SaveSettingValue("appeclientterm", textDeptTerm.Text, Application);
        SysDA.SaveSettingValue("appactionterm", textActTerm.Text, Application);
        SysDA.SaveSettingValue("appsiteterm", textSiteTerm.Text, Application);
        SysDA.SaveSettingValue("appactiontypeterm", textActTypeTerm.Text, Application);
        SysDA.SaveSettingValue("appcompanyterm", textComTerm.Text, Application);
        SysDA.SaveSettingValue("appcommentterm", textCommTerm.Text, Application);
        SysDA.SaveSettingValue("apppriorityterm", textPriorityTerm.Text, Application);
        SysDA.SaveSettingValue("appsurveyterm", textSurTerm.Text, Application);
        SysDA.SaveSettingValue("appsolutionterm", textSoluTerm.Text, Application);
        SysDA.SaveSettingValue("appselfserviceterm", tbSelfServiceTerm.Text, Application);
        

        lbMsg.Text = "Saved.";
        bRefresh = true;
        return true;
    }
    private void NavigateBack()
    {
    }
    #endregion
    #endregion

    #region "Events handling"
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();
        // Runs after every setting has been saved, so LoadGlobal reads the new terms into
        // Application.
        AppBR br = new AppBR();
        br.LoadGlobal(Application);
    }
    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        NavigateBack();
    }
    #endregion
}
