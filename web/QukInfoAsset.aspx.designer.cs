public partial class QukInfoAsset
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Label lbNo;
    protected global::Infragistics.Web.UI.NavigationControls.WebDataTree treeAsset;
    protected global::Infragistics.Web.UI.LayoutControls.WebSplitter wsMain;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
