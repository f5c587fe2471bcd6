public partial class StatByIncident
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddAsset;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddIncident;
    protected global::Telerik.Web.UI.RadGrid dgResult;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpFrom;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpTo;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
}
