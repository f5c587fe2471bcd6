public partial class Admin_Admin
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
}
