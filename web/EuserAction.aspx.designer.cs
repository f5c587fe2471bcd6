public partial class EuserAction
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddComp;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddSite;
    protected global::System.Web.UI.WebControls.Label lblComp;
    protected global::System.Web.UI.WebControls.Label lblSite;
    protected global::System.Web.UI.WebControls.Label lblexComp;
    protected global::System.Web.UI.WebControls.Label lblexCompRs;
    protected global::System.Web.UI.WebControls.Label lblexSite;
    protected global::System.Web.UI.WebControls.Label lblexSiteRs;
}
