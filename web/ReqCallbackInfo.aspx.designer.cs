public partial class Analyst_ReqCallbackInfo
{
    protected global::System.Web.UI.WebControls.CheckBox chkReminder;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dateCallback;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddIntvl;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbReq;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.TextBox sys_usernameH;
    protected global::System.Web.UI.WebControls.TextBox textID;
    protected global::System.Web.UI.WebControls.TextBox textNote;
    protected global::System.Web.UI.WebControls.TextBox textReqID;
    protected global::System.Web.UI.WebControls.TextBox textUser;
}
