public partial class UtlImportADUserVWLog
{
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
