public partial class Admin_LibCombo
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgSubItem;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSubInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSubItem;
    protected global::System.Web.UI.WebControls.Label lbMSG;
    protected global::System.Web.UI.WebControls.Label lbSubMSG;
    protected global::System.Web.UI.WebControls.TextBox textName;
    protected global::System.Web.UI.WebControls.TextBox textNameH;
    protected global::System.Web.UI.WebControls.TextBox textOP;
    protected global::System.Web.UI.WebControls.TextBox textSubName;
}
