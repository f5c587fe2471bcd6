public partial class SysEmailCDO
{
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSendEmail;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hlPendingInEMails;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbPopMsg;
    protected global::System.Web.UI.WebControls.RadioButton rbCDO;
    protected global::System.Web.UI.WebControls.RadioButton rbSMTPPop3;
    protected global::System.Web.UI.WebControls.RadioButton rbWebDAV;
    protected global::System.Web.UI.WebControls.TextBox tbDropFolder;
    protected global::System.Web.UI.WebControls.TextBox tbExchangeURL;
    protected global::System.Web.UI.WebControls.TextBox tbFromAddress;
    protected global::System.Web.UI.WebControls.TextBox tbFromEmailWebDAV;
    protected global::System.Web.UI.WebControls.TextBox tbPassword;
    protected global::System.Web.UI.WebControls.TextBox tbToEmail;
    protected global::System.Web.UI.WebControls.TextBox tbUserName;
}
