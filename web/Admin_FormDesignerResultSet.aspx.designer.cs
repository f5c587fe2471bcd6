public partial class Admin_FormDesignerResultSet
{
    protected Infragistics.Web.UI.GridControls.WebDataGrid dgResult;
    protected Infragistics.WebUI.WebResizingExtender ext;
    protected System.Web.UI.WebControls.ImageButton imgGridSwitch4;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.TextBox textRessetH;
    protected System.Web.UI.WebControls.TextBox textGlobalH;
    protected System.Web.UI.WebControls.TextBox textColNameH;
    protected System.Web.UI.WebControls.TextBox textColWidthH;
    protected System.Web.UI.WebControls.TextBox textMoveColH;
    protected System.Web.UI.WebControls.TextBox textTargetIndexH;
    protected System.Web.UI.WebControls.TextBox textHeightH;
    protected System.Web.UI.WebControls.TextBox textWidthH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected System.Web.UI.HtmlControls.HtmlForm aspnetForm;
}
