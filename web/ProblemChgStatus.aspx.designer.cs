public partial class ProblemChgStatus
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddLinkedReq;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddStatus;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogClsReq;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogProblemStatus;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogProblemSuspension;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpFromDate;
    protected global::System.Web.UI.WebControls.Label lbLinkedReq;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbStatusProblemMsg;
    protected global::System.Web.UI.WebControls.Label lbSusFrom;
    protected global::System.Web.UI.WebControls.Label lbSuspension;
    protected global::System.Web.UI.WebControls.Label lbTTL;
}
