public partial class EChangeChgStatus
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddStatus;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbTTL;
}
