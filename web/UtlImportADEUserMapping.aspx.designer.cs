public partial class Admin_UtlImportADEUserMapping
{
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::System.Web.UI.WebControls.Label lbEUserField;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFieldName;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox textNameH;
    protected global::System.Web.UI.WebControls.Label lbMSG;
    protected global::System.Web.UI.WebControls.TextBox textADAtt;
    protected global::System.Web.UI.WebControls.TextBox textOP;
}
