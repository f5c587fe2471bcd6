public partial class SysSurvey
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddEnableEUserSurvey;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddRateIncrement;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddRateIncrementOutof;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddSampleIntvl;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddShowImComSurveyWH;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbEnableEUserSurvey;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbSampleIntvl;
    protected global::System.Web.UI.WebControls.Label lbShowImComSurveyWH;
    protected global::System.Web.UI.WebControls.Label lbTTL;
}
