public partial class Analyst_Analyst
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
}
