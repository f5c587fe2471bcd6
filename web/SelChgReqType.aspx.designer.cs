public partial class SelChgReqType
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hlClear;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Telerik.Web.UI.RadTreeView treeChgReqTypes;
}
