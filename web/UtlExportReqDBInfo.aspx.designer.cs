public partial class UtlExportReqDBInfo
{
    protected global::System.Web.UI.WebControls.TextBox textDBPass;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::System.Web.UI.WebControls.Label lbLSDField;
    protected global::System.Web.UI.WebControls.Label lbInstruction;
    protected global::System.Web.UI.WebControls.Label lbInstruction2;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::System.Web.UI.WebControls.TextBox textDBConn;
    protected global::System.Web.UI.WebControls.TextBox textDBName;
    protected global::System.Web.UI.WebControls.TextBox textDBUser;
    protected global::System.Web.UI.WebControls.TextBox tbTable;
    protected global::System.Web.UI.WebControls.Label lbConnectionMsg;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox tbIdH;
    protected global::System.Web.UI.WebControls.Label lbMSG;
    protected global::System.Web.UI.WebControls.TextBox tbExternalField;
    protected global::System.Web.UI.WebControls.TextBox tbLSDField;
    protected global::System.Web.UI.WebControls.TextBox textOP;
}
