public partial class ProblemCallback
{
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox textNameH;
    protected global::System.Web.UI.WebControls.HyperLink hlNew;
}
