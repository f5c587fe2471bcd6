public partial class StatSurveyByDate
{
    protected global::Infragistics.WebUI.UltraWebChart.UltraChart chartReq;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddPeriod;
    protected global::Telerik.Web.UI.RadGrid dgResult;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpFrom;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpTo;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbComp;
    protected global::System.Web.UI.WebControls.Label lbDept;
    protected global::System.Web.UI.WebControls.Label lbSite;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.PlaceHolder phComp;
    protected global::System.Web.UI.WebControls.TextBox sys_company_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_eclient_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_siteidH;
    protected global::System.Web.UI.WebControls.TextBox tbComp;
    protected global::System.Web.UI.WebControls.TextBox tbDept;
    protected global::System.Web.UI.WebControls.TextBox tbSite;
}
