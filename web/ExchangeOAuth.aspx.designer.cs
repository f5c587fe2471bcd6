public partial class ExchangeOAuth
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox textclientid;
    protected global::System.Web.UI.WebControls.TextBox texttenantid;
    protected global::System.Web.UI.WebControls.TextBox textclientsecret;
    protected global::System.Web.UI.WebControls.TextBox textexchangeusername;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
