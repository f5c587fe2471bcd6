public partial class SelUrgency
{
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.HyperLink hlClear;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
