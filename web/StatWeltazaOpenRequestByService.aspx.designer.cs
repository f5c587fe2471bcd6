public partial class StatWeltazaOpenRequestByService
{
    protected global::Infragistics.WebUI.UltraWebChart.UltraChart chartReq;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReqClass;
    protected global::Telerik.Web.UI.RadGrid dg;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpFrom;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
}
