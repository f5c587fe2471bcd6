public partial class Blank
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
