public partial class StatReqActivity
{
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpFrom;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReqClass;
    protected global::System.Web.UI.WebControls.Label lbReqClass;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::Telerik.Web.UI.RadGrid dgResult;
}
