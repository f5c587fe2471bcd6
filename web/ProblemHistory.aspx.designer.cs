public partial class ProblemHistory
{
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgHistory;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddField;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
