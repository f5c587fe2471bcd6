public partial class Admin_AdminMenu
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::Infragistics.Web.UI.NavigationControls.WebDataMenu WebDataMenu1;
}
