public partial class UGCompanyMail
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.TextBox inemailpopserver;
    protected global::System.Web.UI.WebControls.TextBox inemailpopusr;
    protected global::System.Web.UI.WebControls.TextBox inemailpoppwd;
    protected global::System.Web.UI.WebControls.TextBox inemailpopport;
    protected global::System.Web.UI.WebControls.TextBox inemailpopssl;
    protected global::System.Web.UI.WebControls.TextBox outemailsmtpserver;
    protected global::System.Web.UI.WebControls.TextBox outemailsmtpport;
    protected global::System.Web.UI.WebControls.TextBox outemailsmtpuser;
    protected global::System.Web.UI.WebControls.TextBox outemailaddr;
    protected global::System.Web.UI.WebControls.TextBox outemailsmtppass;
    protected global::System.Web.UI.WebControls.TextBox outemailrpladdr;
    protected global::System.Web.UI.WebControls.TextBox outemaildispname;
    protected global::System.Web.UI.WebControls.TextBox outemailssl;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.HyperLink hlAlt;
}
