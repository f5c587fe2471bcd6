public partial class UGDeptInfo
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected global::System.Web.UI.WebControls.TextBox sys_company_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_eclient_usernameH;
}
