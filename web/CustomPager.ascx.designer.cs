public partial class CustomPager
{
    protected global::Brironix.HelpDesk.PagerControl PageControl;
    protected global::System.Web.UI.WebControls.DropDownList ddlPageSize;
}
