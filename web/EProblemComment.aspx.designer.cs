public partial class EProblemComment
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbCount;
    protected global::System.Web.UI.WebControls.HyperLink hlAdd;
    protected global::System.Web.UI.WebControls.PlaceHolder phList;
}
