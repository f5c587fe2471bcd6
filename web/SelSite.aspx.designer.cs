public partial class SelSite
{
    protected global::System.Web.UI.WebControls.ImageButton ImgAdd;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddCom;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hlClear;
    protected global::System.Web.UI.WebControls.Label lbCompany;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Label lblsearch;
    protected global::System.Web.UI.WebControls.Label lblsite;
    protected global::System.Web.UI.WebControls.TextBox txtsite;
}
