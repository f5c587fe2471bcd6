public partial class LoginList
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected global::System.Web.UI.WebControls.PlaceHolder phCtrls;
}
