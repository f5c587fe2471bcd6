public partial class DispInfo
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
