public partial class SelAWAssetLoc
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hlClear;
    protected global::System.Web.UI.WebControls.HyperLink hlClose;
    protected global::Infragistics.Web.UI.NavigationControls.WebDataTree treeLocs;
}
