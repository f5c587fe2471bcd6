/*
 * Lets an administrator view and change fourteen application-wide text settings whose keys end in
 * "term", such as the label another page reads from Application["apprequestterm"]. On the first
 * request, Page_Load checks the admin login, applies the font and fills each text box from
 * SysDA.GetSettingValue. Saving writes every box back under the same key through
 * SysDA.SaveSettingValue. AppBR.LoadGlobal then reloads application state, so the new wording
 * takes effect. LoadSettingValue and SaveSetting must use the same keys in pairs.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls.DataSourceControls;

public partial class SysTerms : System.Web.UI.Page
{
    /// <summary>
    /// Page fields are not kept between requests, so this is false on every request except the
    /// postback where SaveSetting runs.
    /// </summary>
    public bool bRefresh;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin check runs on every request, including postbacks, before any setting is read
        // or written.
        LayUtil.CheckLoginAdmin(Session, Response);

        // Page_Load runs before the click handlers, so reloading on a postback would overwrite the
        // typed values before imgSave_Click reads them.
        if (!IsPostBack)
        {
            InitCtrl();
            LoadSettingValue();
        }
    }
    private void InitCtrl()
    {
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Adds "Off" with value "false" first and then "On" with value "true", so Off is the first
    /// item and values are lowercase strings.
    /// </summary>
    private void SetDropDownOnOff(WebDropDown dd)
    {
        DropDownItem ddi = new DropDownItem("Off", "false");
        dd.Items.Add(ddi);

        ddi = new DropDownItem("On", "true");
        dd.Items.Add(ddi);
    }

    private void LoadSettingValue()
    {
        // Each key read here has a matching write in SaveSetting; if one side's key changed, the
        // box would show one setting and save into another.
        textUserTerm.Text=SysDA.GetSettingValue("appuserterm", Application);
        textReqTerm.Text = SysDA.GetSettingValue("apprequestterm", Application);
        textEUserTerm.Text = SysDA.GetSettingValue("appenduserterm", Application);
        textReqTypeTerm.Text = SysDA.GetSettingValue("apprequesttypeterm", Application);
        textDeptTerm.Text = SysDA.GetSettingValue("appeclientterm", Application);
        textActTerm.Text = SysDA.GetSettingValue("appactionterm", Application);
        textSiteTerm.Text = SysDA.GetSettingValue("appsiteterm", Application);
        textActTypeTerm.Text = SysDA.GetSettingValue("appactiontypeterm", Application);
        textComTerm.Text=SysDA.GetSettingValue("appcompanyterm", Application);
        textCommTerm.Text = SysDA.GetSettingValue("appcommentterm", Application);
        textPriorityTerm.Text = SysDA.GetSettingValue("apppriorityterm", Application);
        textSurTerm.Text = SysDA.GetSettingValue("appsurveyterm", Application);
        textSoluTerm.Text = SysDA.GetSettingValue("appsolutionterm", Application);
        tbSelfServiceTerm.Text = SysDA.GetSettingValue("appselfserviceterm", Application);
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();

        // Runs after the saves so the reload picks up the new values, and pages reading
        // Application terms see them without a restart.
        AppBR abr = new AppBR();
        abr.LoadGlobal(Application);
    }

    /// <summary>
    /// Writes every box exactly as typed, with no trimming or checks, so an empty box stores an
    /// empty setting; it always returns true.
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

    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        NavigateBack();
    }
}
