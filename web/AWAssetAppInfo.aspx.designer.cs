public partial class AWAssetAppInfo
{
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
}
