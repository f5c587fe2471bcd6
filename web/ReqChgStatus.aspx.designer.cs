public partial class Analyst_ReqChgStatus
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddStatus;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogChgClsDate;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogReqStatus;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogReqSuspension;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSurvey;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpCls;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpFromDate;
    protected global::System.Web.UI.WebControls.LinkButton lbChgClsTime;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbStatusReqMsg;
    protected global::System.Web.UI.WebControls.Label lbSurveyMsg;
    protected global::System.Web.UI.WebControls.Label lbSusFrom;
    protected global::System.Web.UI.WebControls.Label lbSuspension;
    protected global::System.Web.UI.WebControls.Label lbTTL;
}
