public partial class ProblemCommentInline
{
    protected global::System.Web.UI.WebControls.HyperLink hlAdd;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid hdgData;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::Infragistics.Web.UI.DataSourceControls.WebHierarchicalDataSource hds;
    protected global::System.Web.UI.WebControls.TextBox textNameH;
}
