public partial class LibReqTemplate
{
    protected global::System.Web.UI.WebControls.Label lbReqClass;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSelReqClass;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReqClass;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbMSG;
    protected global::System.Web.UI.WebControls.TextBox textName;
    protected global::System.Web.UI.WebControls.TextBox textNameH;
    protected global::System.Web.UI.WebControls.TextBox textOP;
}
