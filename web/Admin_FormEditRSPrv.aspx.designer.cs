public partial class Admin_FormEditRSPrv
{
    protected global::System.Web.UI.HtmlControls.HtmlForm aspnetForm;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFilter;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgResult;
    protected global::System.Web.UI.WebControls.ImageButton imgBack;
    protected global::System.Web.UI.WebControls.TextBox textColNameH;
    protected global::System.Web.UI.WebControls.TextBox textColWidthH;
    protected global::System.Web.UI.WebControls.TextBox textGlobalH;
    protected global::System.Web.UI.WebControls.TextBox textMoveColH;
    protected global::System.Web.UI.WebControls.TextBox textRessetH;
    protected global::System.Web.UI.WebControls.TextBox textTargetIndexH;
}
