public partial class Admin_SysGlobalCP
{
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dateEnd;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dateStart;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgCPList;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogCPInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbCPMSG;
    protected global::System.Web.UI.WebControls.TextBox textCPSusIdH;
    protected global::System.Web.UI.WebControls.TextBox textOP;
}
