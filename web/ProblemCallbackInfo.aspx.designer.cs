public partial class ProblemCallbackInfo
{
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.WebControls.Label lbProblemID;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddIntvl;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.TextBox textID;
    protected global::System.Web.UI.WebControls.TextBox textProblemID;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dateCallback;
    protected global::System.Web.UI.WebControls.TextBox textUser;
    protected global::System.Web.UI.WebControls.TextBox sys_usernameH;
    protected global::System.Web.UI.WebControls.CheckBox chkReminder;
    protected global::System.Web.UI.WebControls.TextBox textNote;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
