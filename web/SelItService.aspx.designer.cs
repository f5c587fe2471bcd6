public partial class SelItService
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::Telerik.Web.UI.RadListBox RadListBoxDestination;
    protected global::Telerik.Web.UI.RadListBox RadListBoxSource;
}
