public partial class Analyst_Home
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
