public partial class ReportMngPdfLayout
{
    protected global::System.Web.UI.HtmlControls.HtmlForm aspnetForm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogUpdConfirm;
    protected global::System.Web.UI.WebControls.ImageButton imgGridSwitch4;
    protected global::Infragistics.WebUI.UltraWebChart.UltraChart radChartResults;
    protected global::Telerik.Web.UI.RadGrid radGridResults;
    protected global::System.Web.UI.WebControls.TextBox textColNameH;
    protected global::System.Web.UI.WebControls.TextBox textColWidthH;
    protected global::System.Web.UI.WebControls.TextBox textHeightH;
    protected global::System.Web.UI.WebControls.TextBox textMoveColH;
    protected global::System.Web.UI.WebControls.TextBox textTargetIndexH;
    protected global::System.Web.UI.WebControls.TextBox textWidthH;
}
