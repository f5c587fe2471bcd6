public partial class Admin_FormDesigner
{
    protected global::System.Web.UI.WebControls.ImageButton imgGridSwitch4;
    protected global::System.Web.UI.WebControls.ImageButton imgGridSwitch1;
    protected global::System.Web.UI.WebControls.ImageButton imgGridSwitch2;
    protected global::System.Web.UI.WebControls.ImageButton imgGridSwitch3;
    protected global::System.Web.UI.HtmlControls.HtmlForm aspnetForm;
}
