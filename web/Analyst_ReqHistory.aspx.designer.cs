public partial class Analyst_ReqHistory
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddField;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgHistory;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
}
