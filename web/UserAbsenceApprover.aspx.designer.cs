public partial class UserAbsenceApprover
{
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgUserList;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
}
