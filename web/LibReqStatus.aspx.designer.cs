public partial class Admin_LibReqStatus
{
    protected global::Telerik.Web.UI.RadColorPicker cpField;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddAllowUser;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddForceColor;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddOnStatus;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddchangeStatus;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgGrpList;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgRequestStatus;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgUserList;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSelUserAccess;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hlChgDef;
    protected global::System.Web.UI.WebControls.Label lbDelMSG;
    protected global::System.Web.UI.WebControls.Label lbMSG;
    protected global::System.Web.UI.WebControls.Label lbMsg1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Label lblClosedby;
    protected global::System.Web.UI.WebControls.Label lblNoOfDays;
    protected global::System.Web.UI.WebControls.Label lblSolution;
    protected global::System.Web.UI.WebControls.Label lblchgstatus;
    protected global::Infragistics.Web.UI.LayoutControls.WebTab tabAccess;
    protected global::System.Web.UI.WebControls.TextBox textFieldColor;
    protected global::System.Web.UI.WebControls.TextBox textOP;
    protected global::System.Web.UI.WebControls.TextBox textStatus;
    protected global::System.Web.UI.WebControls.TextBox textStatusIDH;
    protected global::System.Web.UI.WebControls.TextBox txtClosedby;
    protected global::System.Web.UI.WebControls.TextBox txtNoOfDays;
    protected global::System.Web.UI.WebControls.TextBox txtSolution;
}
