/*
 * An admin page for survey settings. Page_Load checks for an admin login, then on the first
 * request InitCtrl fills each dropdown with labels built from the Application-wide terms, and
 * LoadSettingValue selects the stored value for each. The save button writes each dropdown's
 * selected value back through SysDA under the same five setting keys, then reloads the global
 * values into Application through AppBR.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

public partial class SysSurvey : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin check runs before any control is built or any setting is read.
        LayUtil.CheckLoginAdmin(Session, Response);
        // On postbacks the items and selections are not rebuilt, so the user's choices reach the
        // save handler intact.
        if (!IsPostBack)
        {
            InitCtrl();
            // Must follow InitCtrl, because a SelectedValue can only match an item that already
            // exists.
            LoadSettingValue();
        }
    }
    /// <summary>
    /// Adds the strings "false" and "true" as item values, and these strings are what gets stored
    /// for on/off settings.
    /// </summary>
    private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        Infragistics.Web.UI.ListControls.DropDownItem di = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
        dd.Items.Add(di);
        di = new Infragistics.Web.UI.ListControls.DropDownItem("On", "true");
        dd.Items.Add(di);
    }
    private void InitCtrl()
    {
        lbTTL.Text = Application["appsurveyterm"].ToString();
        lbEnableEUserSurvey.Text = "Enable " + Application["appenduserterm"] + " " + Application["appsurveyterm"];
        SetDropDownOnOff(ddEnableEUserSurvey);
        lbSampleIntvl.Text = "Sample " + Application["appsurveyterm"] + " Every X " + Application["apprequestterm"]; 
        // Interval values: "0" means none, "-1" means manually at close, "1" means every request,
        // then 5 to 100 in steps of 5, since 105 is excluded.
        Infragistics.Web.UI.ListControls.DropDownItem di = new Infragistics.Web.UI.ListControls.DropDownItem("(No " + Application["appsurveyterm"] + ")", "0");
        ddSampleIntvl.Items.Add(di);
        di = new Infragistics.Web.UI.ListControls.DropDownItem("(Manually at Close)" , "-1");
        ddSampleIntvl.Items.Add(di);
        di = new Infragistics.Web.UI.ListControls.DropDownItem("Every " + Application["apprequestterm"], "1");
        ddSampleIntvl.Items.Add(di);
        for (int u = 5; u < 105; u += 5)
        {
            di = new Infragistics.Web.UI.ListControls.DropDownItem(u.ToString() + " " + Application["apprequestterm"] + "s", u.ToString());
            ddSampleIntvl.Items.Add(di);
        }
        lbShowImComSurveyWH.Text = "Show Incomplete " + Application["appsurveyterm"] + "s on Whiteboard";
        SetDropDownOnOff(ddShowImComSurveyWH);
        // The rate scale runs 1 to 14 one by one, then 15 to 100 in steps of 5.
        for (int u = 1; u < 15; u++)
        {
            di = new Infragistics.Web.UI.ListControls.DropDownItem(u.ToString(), u.ToString());
            ddRateIncrementOutof.Items.Add(di);
        }
        for (int u = 15; u < 105; u += 5)
        {
            di = new Infragistics.Web.UI.ListControls.DropDownItem(u.ToString(), u.ToString());
            ddRateIncrementOutof.Items.Add(di);
        }
        // The rate step runs 1 to 10, then 15, 20 and 25.
        for (int u = 1; u < 11; u++)
        {
            di = new Infragistics.Web.UI.ListControls.DropDownItem(u.ToString(), u.ToString());
            ddRateIncrement.Items.Add(di);
        }
        for (int u = 15; u < 30; u += 5)
        {
            di = new Infragistics.Web.UI.ListControls.DropDownItem(u.ToString(), u.ToString());
            ddRateIncrement.Items.Add(di);
        }
        LayUtil.SetFont(form1, Application);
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
    private void LoadSettingValue()
    {
        // Each key here matches the key written in SaveSetting, and a stored value selects an item
        // only if it equals one of that item's value strings.
        ddEnableEUserSurvey.SelectedValue = SysDA.GetSettingValue("appenduserallowsurvey", Application);
        ddSampleIntvl.SelectedValue = SysDA.GetSettingValue("surveyinterval", Application);
        ddShowImComSurveyWH.SelectedValue = SysDA.GetSettingValue("appendusersurveysinwhiteboard", Application);
        ddRateIncrementOutof.SelectedValue = SysDA.GetSettingValue("surveyrate", Application);
        ddRateIncrement.SelectedValue = SysDA.GetSettingValue("surveyratestep", Application);
    }
    private DataSet GetSettingDS()
    {
        DataSet ds = null;
        return(ds);
    }
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // Settings are saved first and then reloaded, so the Application-level copies reflect the
        // new values.
        SaveSetting();
        AppBR br = new AppBR();
        br.LoadGlobal(Application);
    }
    private bool SaveSetting()
    {
        SysDA.SaveSettingValue("appenduserallowsurvey", ddEnableEUserSurvey.SelectedValue, Application);
        SysDA.SaveSettingValue("surveyinterval", ddSampleIntvl.SelectedValue, Application);
        SysDA.SaveSettingValue("appendusersurveysinwhiteboard", ddShowImComSurveyWH.SelectedValue, Application);
        SysDA.SaveSettingValue("surveyrate", ddRateIncrementOutof.SelectedValue, Application);
        SysDA.SaveSettingValue("surveyratestep", ddRateIncrement.SelectedValue, Application);
        // The message is set after all five writes, and the method then reports success.
        lbMsg.Text = "Saved.";
        return (true);
    }
    private void NavigateBack()
    {
    }
    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        NavigateBack();
    }
}
