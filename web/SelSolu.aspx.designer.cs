public partial class SelSolu
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hlClear;
    protected global::System.Web.UI.WebControls.HyperLink hlSel;
    protected global::System.Web.UI.WebControls.ImageButton imgAdd;
    protected global::System.Web.UI.WebControls.Label lbSolDesc;
    protected global::System.Web.UI.WebControls.PlaceHolder phInfo;
    protected global::Telerik.Web.UI.RadEditor radProblemDesc;
    protected global::Telerik.Web.UI.RadEditor radSolDesc;
    protected global::System.Web.UI.WebControls.TextBox textKeyWord;
    protected global::Infragistics.Web.UI.NavigationControls.WebDataTree tree;
}
