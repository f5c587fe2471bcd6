public partial class ReportEmail
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::Telerik.Web.UI.RadEditor htmlBody;
    protected global::System.Web.UI.WebControls.Label lbEmailMsg;
    protected global::System.Web.UI.WebControls.TextBox textSentto;
    protected global::System.Web.UI.WebControls.TextBox textSubject;
}
