public partial class StatByReqType
{
    protected global::Infragistics.WebUI.UltraWebChart.UltraChart chartReq;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddTop;
    protected global::Telerik.Web.UI.RadGrid dgResult;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpFrom;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpTo;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbReqType;
    protected global::System.Web.UI.WebControls.Label lbSite;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.TextBox sys_requesttype_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_siteidH;
    protected global::System.Web.UI.WebControls.TextBox tbReqType;
    protected global::System.Web.UI.WebControls.TextBox tbSite;
}
