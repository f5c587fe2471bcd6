public partial class QAItems
{
    protected global::Telerik.Web.UI.RadListBox RadListBoxDestination;
    protected global::Telerik.Web.UI.RadListBox RadListBoxSource;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
