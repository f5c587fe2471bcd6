public partial class ReqLink
{
    protected global::Infragistics.Web.UI.LayoutControls.WebTab WebTab1;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddProbfield;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddChgfield;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgProblem;
    protected global::System.Web.UI.WebControls.HyperLink hl;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox txtdatafield;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgChange;
}
