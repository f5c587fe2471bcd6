public partial class TrialExpired
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
