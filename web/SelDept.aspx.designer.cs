public partial class SelDept
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddCom;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hlClear;
    protected global::System.Web.UI.WebControls.Label lbCompany;
    protected global::System.Web.UI.WebControls.Label lbTTL;
}
