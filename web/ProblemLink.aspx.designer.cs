public partial class ProblemLink
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddChgfield;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReqfield;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgChange;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgReq;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hl;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.TextBox txtdatafield;
    protected global::Infragistics.Web.UI.LayoutControls.WebTab WebTab1;
}
