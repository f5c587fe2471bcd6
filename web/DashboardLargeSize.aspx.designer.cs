public partial class DashboardLargeSize
{
    protected global::System.Web.UI.HtmlControls.HtmlTableRow TrReqChart3;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow TrReqChart4;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow TrReqGrpBy3;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow TrReqGrpBy4;
    protected global::Infragistics.WebUI.UltraWebChart.UltraChart chartReq;
    protected global::Infragistics.WebUI.UltraWebChart.UltraChart chartReq2;
    protected global::Infragistics.WebUI.UltraWebChart.UltraChart chartReq3;
    protected global::Infragistics.WebUI.UltraWebChart.UltraChart chartReq4;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReqClass;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReqClass2;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReqGrpBy;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReqGrpBy2;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReqGrpBy3;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReqGrpBy4;
    protected global::Infragistics.Web.UI.NavigationControls.WebExplorerBar ebMain;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbReqClass;
    protected global::System.Web.UI.WebControls.Label lbReqClass2;
    protected global::System.Web.UI.WebControls.Label lbReqGrpBy;
    protected global::System.Web.UI.WebControls.Label lbReqGrpBy2;
    protected global::System.Web.UI.WebControls.Label lbReqGrpBy3;
    protected global::System.Web.UI.WebControls.Label lbReqGrpBy4;
}
