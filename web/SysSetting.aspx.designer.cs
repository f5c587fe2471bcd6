public partial class SysLics
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbAppVer;
    protected global::System.Web.UI.WebControls.Label lbDBVer;
    protected global::System.Web.UI.WebControls.Label lbEUserLimit;
    protected global::System.Web.UI.WebControls.Label lbEUserLimitLB;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbUserLimit;
    protected global::System.Web.UI.WebControls.Label lbUserLimitLB;
    protected global::System.Web.UI.WebControls.TextBox textCustomerID;
    protected global::System.Web.UI.WebControls.TextBox textCustomerName;
    protected global::System.Web.UI.WebControls.TextBox textLicenceKey;
}
