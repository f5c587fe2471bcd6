public partial class StatWeltazaKPI
{
    protected global::Infragistics.WebUI.UltraWebChart.UltraChart chartTrend;
    protected global::Telerik.Web.UI.RadGrid dgActivity;
    protected global::Telerik.Web.UI.RadGrid dgPriority;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpFrom;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
}
