public partial class EUserInfoUser
{
    protected System.Web.UI.WebControls.Literal txtArray;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.HyperLink hlBack;
    protected System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected System.Web.UI.WebControls.Label lbMsg;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected System.Web.UI.WebControls.TextBox sys_siteidH;
    protected System.Web.UI.WebControls.TextBox sys_eclient_idH;
    protected System.Web.UI.WebControls.TextBox sys_company_idH;
    protected System.Web.UI.WebControls.TextBox sys_eusername_idH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.FileUpload fuMain;
    protected System.Web.UI.WebControls.Label lbMSGAttach;
    protected System.Web.UI.WebControls.ImageButton btnUpload;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
