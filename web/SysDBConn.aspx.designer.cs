public partial class SysDBConn
{
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogConfirm;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lblDataBaseValue;
    protected global::System.Web.UI.WebControls.Label lblServerValue;
    protected global::System.Web.UI.WebControls.Label lblUserValue;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.TextBox textBackupPath;
    protected global::System.Web.UI.WebControls.TextBox textDBConn;
    protected global::System.Web.UI.WebControls.TextBox textDBName;
    protected global::System.Web.UI.WebControls.TextBox textDBPass;
    protected global::System.Web.UI.WebControls.TextBox textDBUser;
}
