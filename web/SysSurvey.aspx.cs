/*
 * Admin page for the survey settings: whether end users may take surveys, how often requests are
 * sampled, whether incomplete surveys show on the whiteboard, and the rating scale and its step.
 * On first load the drop-downs are filled, with labels built from application-level terms, and
 * then set from stored setting values. Saving writes each drop-down's value back through SysDA and
 * then runs AppBR.LoadGlobal against Application.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.ListControls;

public partial class SysSurvey : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            // InitCtrl must run before LoadSettingValue, because a selected value can only match
            // items that already exist in the drop-downs.
            InitCtrl();
            LoadSettingValue();
        }
    }
    /// <summary>
    /// Off and On store the strings "false" and "true".
    /// </summary>
    private void SetDropDownOnOff(WebDropDown dd)
    {
        DropDownItem ddItem;

        ddItem = new DropDownItem("Off", "false");
        dd.Items.Add(ddItem);
        ddItem = new DropDownItem("On", "true");
        dd.Items.Add(ddItem);
    }
    void InitCtrl()
    {
        lbTTL.Text = Application["appsurveyterm"].ToString();

        lbEnableEUserSurvey.Text = "Enable " + Application["appenduserterm"]
            +" "+ Application["appsurveyterm"];
        SetDropDownOnOff(ddEnableEUserSurvey);

        lbSampleIntvl.Text = "Sample " + Application["appsurveyterm"]
            + " Every X " + Application["apprequestterm"];
        DropDownItem ddItem;
        // Sample interval values: 0 means no survey, -1 means a manual survey at close, and a
        // positive n means every n requests, offered as 1 and then 5 to 100 in steps of 5.
        ddItem = new DropDownItem("(No " + Application["appsurveyterm"] 
            + ")", "0");
        ddSampleIntvl.Items.Add(ddItem);
        ddItem = new DropDownItem("(Manually at Close)", "-1");
        ddSampleIntvl.Items.Add(ddItem);
        ddItem = new DropDownItem("Every " + Application["apprequestterm"],
            "1");
        ddSampleIntvl.Items.Add(ddItem);
        for (int i = 5; i < 105; i += 5)
        {
            ddItem = new DropDownItem(i.ToString()
                + " "+ Application["apprequestterm"]+"s", i.ToString());
            ddSampleIntvl.Items.Add(ddItem);
        }

        lbShowImComSurveyWH.Text = "Show Incomplete " + Application["appsurveyterm"]
            + "s on Whiteboard";
        SetDropDownOnOff(ddShowImComSurveyWH);

        // The rating scale offers 1 to 14, then 15 to 100 in steps of 5.
        for (int i = 1; i < 15; i++)
        {
            ddItem = new DropDownItem(i.ToString(), i.ToString());
            ddRateIncrementOutof.Items.Add(ddItem);
        }
        for (int i = 15; i < 105; i += 5)
        {
            ddItem = new DropDownItem(i.ToString(), i.ToString());
            ddRateIncrementOutof.Items.Add(ddItem);
        }
        // The rating step offers 1 to 10, then 15, 20 and 25, since the second loop stops before
        // 30.
        for (int i = 1; i < 11; i++)
        {
            ddItem = new DropDownItem(i.ToString(), i.ToString());
            ddRateIncrement.Items.Add(ddItem);
        }
        for (int i = 15; i < 30; i += 5)
        {
            ddItem = new DropDownItem(i.ToString(), i.ToString());
            ddRateIncrement.Items.Add(ddItem);
        }

        LayUtil.SetFont(form1, Application);
    }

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
    /// Each stored value is assigned directly, with no fallback default for an empty stored value.
    /// </summary>
    void LoadSettingValue()
    {
        ddEnableEUserSurvey.SelectedValue = SysDA.GetSettingValue("appenduserallowsurvey", Application);
        ddSampleIntvl.SelectedValue = SysDA.GetSettingValue("surveyinterval", Application);
        ddShowImComSurveyWH.SelectedValue = SysDA.GetSettingValue("appendusersurveysinwhiteboard", Application);

        ddRateIncrementOutof.SelectedValue = SysDA.GetSettingValue("surveyrate", Application);
        ddRateIncrement.SelectedValue = SysDA.GetSettingValue("surveyratestep", Application);
    }
    DataSet GetSettingDS()
    {
        return null;
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // Settings are written first, so the LoadGlobal call that follows runs after the new
        // values are stored.
        SaveSetting();
        AppBR ab = new AppBR();
        ab.LoadGlobal(Application);
    }
    /// <summary>
    /// Always returns true and shows "Saved."; the results of the SaveSettingValue calls are not
    /// checked.
    /// </summary>
    private bool SaveSetting()
    {
        SysDA.SaveSettingValue("appenduserallowsurvey", ddEnableEUserSurvey.SelectedValue, Application);
        SysDA.SaveSettingValue("surveyinterval", ddSampleIntvl.SelectedValue, Application);
        SysDA.SaveSettingValue("appendusersurveysinwhiteboard", ddShowImComSurveyWH.SelectedValue, Application);
        SysDA.SaveSettingValue("surveyrate", ddRateIncrementOutof.SelectedValue, Application);
        SysDA.SaveSettingValue("surveyratestep", ddRateIncrement.SelectedValue, Application);
        lbMsg.Text = "Saved.";
        return true;
    }
    void NavigateBack()
    {
    }

    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        NavigateBack();
    }
}
