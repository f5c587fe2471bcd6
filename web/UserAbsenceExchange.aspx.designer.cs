public partial class UserAbsenceExchange
{
    protected global::System.Web.UI.WebControls.TextBox tbPassword;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogTestUser;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddExchangeVersion;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox tbServerUrl;
    protected global::System.Web.UI.WebControls.TextBox tbUser;
    protected global::System.Web.UI.WebControls.CheckBox chkUseEmail;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.TextBox tbTestUser;
}
