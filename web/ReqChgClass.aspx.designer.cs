public partial class Analyst_ReqChgClass
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReqClass;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogReqStatus;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbOldReqPrompt;
    protected global::System.Web.UI.WebControls.Label lbReqClass;
    protected global::System.Web.UI.WebControls.Label lbReqId;
    protected global::System.Web.UI.WebControls.Label lbStatusReqMsg;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.RadioButton radioClose;
    protected global::System.Web.UI.WebControls.RadioButton radioMove;
    protected global::System.Web.UI.WebControls.TextBox textReqId;
}
