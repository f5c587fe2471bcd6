public partial class ReportUsers
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.CheckBox chkRestAccess;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgUsers;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
