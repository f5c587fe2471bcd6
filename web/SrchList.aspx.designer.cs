public partial class SrchList
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.PlaceHolder phFields;
    protected global::System.Web.UI.WebControls.PlaceHolder phFixed;
    protected global::System.Web.UI.WebControls.TextBox tbxId;
    protected global::System.Web.UI.WebControls.TextBox tbxText;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.WebControls.Label lbCount;
    protected global::System.Web.UI.WebControls.PlaceHolder phList;
}
