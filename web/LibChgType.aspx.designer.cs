public partial class Admin_LibChgType
{
    protected global::System.Web.UI.WebControls.ImageButton btnCabGroup;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgChangeType;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbDelMSG;
    protected global::System.Web.UI.WebControls.Label lbMSG;
    protected global::System.Web.UI.WebControls.TextBox textDesc;
    protected global::System.Web.UI.WebControls.TextBox textOP;
    protected global::System.Web.UI.WebControls.TextBox textType;
    protected global::System.Web.UI.WebControls.TextBox textTypeH;
}
