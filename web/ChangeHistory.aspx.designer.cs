public partial class ChangeHistory
{
    protected global::System.Web.UI.WebControls.HyperLink EPrev;
    protected global::System.Web.UI.WebControls.HyperLink Prev;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddField;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgHistory;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
}
