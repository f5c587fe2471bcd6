public partial class UserTask
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbCount;
    protected global::System.Web.UI.WebControls.HyperLink hlNew;
    protected global::System.Web.UI.WebControls.PlaceHolder phList;
}
