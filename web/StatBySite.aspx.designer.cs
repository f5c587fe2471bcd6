public partial class StatBySite
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddGrpBy;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpFrom;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpTo;
    protected global::System.Web.UI.WebControls.Label lbAnalGrp;
    protected global::System.Web.UI.WebControls.Label lbComp;
    protected global::System.Web.UI.WebControls.TextBox tbComp;
    protected global::System.Web.UI.WebControls.PlaceHolder phComp;
    protected global::System.Web.UI.WebControls.Label lbDept;
    protected global::System.Web.UI.WebControls.Label lbAnalyst;
    protected global::System.Web.UI.WebControls.TextBox tbAnalyst;
    protected global::System.Web.UI.WebControls.TextBox sys_assignedtoH;
    protected global::System.Web.UI.WebControls.TextBox tbGrp;
    protected global::System.Web.UI.WebControls.TextBox sys_assignedtoanalgroupH;
    protected global::System.Web.UI.WebControls.TextBox sys_company_idH;
    protected global::System.Web.UI.WebControls.TextBox tbDept;
    protected global::System.Web.UI.WebControls.TextBox sys_eclient_idH;
    protected global::Infragistics.WebUI.UltraWebChart.UltraChart chartReq;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::Telerik.Web.UI.RadGrid dgResult;
}
