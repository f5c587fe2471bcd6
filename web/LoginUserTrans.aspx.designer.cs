public partial class LoginUserTrans
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
}
