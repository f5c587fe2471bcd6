public partial class UGSiteInfo
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.WebControls.TextBox sys_site_usernameH;
    protected global::System.Web.UI.WebControls.TextBox sys_company_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_site_usernameidH;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.FileUpload fuMain;
    protected global::System.Web.UI.WebControls.Label lbMSGAttach;
    protected global::System.Web.UI.WebControls.ImageButton btnUpload;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
}
