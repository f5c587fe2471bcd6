public partial class StatWeltazaSLAMetBreachDetail
{
    protected global::Telerik.Web.UI.RadGrid dgBreach;
    protected global::Telerik.Web.UI.RadGrid dgResult;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpFrom;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpTo;
    protected global::System.Web.UI.WebControls.Label lbBreach;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
