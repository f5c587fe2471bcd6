public partial class UserAuto
{
    protected global::System.Web.UI.WebControls.HyperLink hlLink;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
