public partial class SysChg
{
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddRequestedByDef;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddAssgnDef;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddDefStatus;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddDefUrgency;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddDefImpact;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddApprove;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReject;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddStopWF;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddConfirmApprovalTemp;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddCabTemplatePriority;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox textRequestedBySpf;
    protected global::System.Web.UI.WebControls.TextBox sys_requestedbyH;
    protected global::System.Web.UI.WebControls.TextBox textAssgnSpf;
    protected global::System.Web.UI.WebControls.TextBox sys_assignedtoH;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
