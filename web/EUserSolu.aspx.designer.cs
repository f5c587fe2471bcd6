public partial class EUserSolu
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgAttach;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected global::System.Web.UI.WebControls.PlaceHolder phDG;
    protected global::System.Web.UI.WebControls.TextBox textKeyWord;
    protected global::Infragistics.Web.UI.NavigationControls.WebDataTree tree;
}
