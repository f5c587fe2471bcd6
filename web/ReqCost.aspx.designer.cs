public partial class ReqCost
{
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::System.Web.UI.WebControls.HyperLink hlCostAdd;
    protected global::System.Web.UI.WebControls.Label lbCostTotal;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox textIDH;
}
