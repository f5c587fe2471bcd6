public partial class Login
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
}
