public partial class StatUserAbsence
{
    protected global::Telerik.Web.UI.RadGrid dgResult;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpFrom;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpTo;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbAnalGrp;
    protected global::System.Web.UI.WebControls.Label lbAnalyst;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.TextBox sys_approverH;
    protected global::System.Web.UI.WebControls.TextBox sys_status_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_usernameH;
    protected global::System.Web.UI.WebControls.TextBox tbAnalyst;
    protected global::System.Web.UI.WebControls.TextBox tbApprover;
    protected global::System.Web.UI.WebControls.TextBox tbStatus;
}
