public partial class SysTerms
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.TextBox tbSelfServiceTerm;
    protected global::System.Web.UI.WebControls.TextBox textActTerm;
    protected global::System.Web.UI.WebControls.TextBox textActTypeTerm;
    protected global::System.Web.UI.WebControls.TextBox textCommTerm;
    protected global::System.Web.UI.WebControls.TextBox textComTerm;
    protected global::System.Web.UI.WebControls.TextBox textDeptTerm;
    protected global::System.Web.UI.WebControls.TextBox textEUserTerm;
    protected global::System.Web.UI.WebControls.TextBox textPriorityTerm;
    protected global::System.Web.UI.WebControls.TextBox textReqTerm;
    protected global::System.Web.UI.WebControls.TextBox textReqTypeTerm;
    protected global::System.Web.UI.WebControls.TextBox textSiteTerm;
    protected global::System.Web.UI.WebControls.TextBox textSoluTerm;
    protected global::System.Web.UI.WebControls.TextBox textSurTerm;
    protected global::System.Web.UI.WebControls.TextBox textUserTerm;
}
