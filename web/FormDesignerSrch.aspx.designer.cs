public partial class Admin_FormDesignerSrch
{
    protected global::System.Web.UI.WebControls.ImageButton imgGridSwitch4;
    protected global::System.Web.UI.HtmlControls.HtmlForm aspnetForm;
}
