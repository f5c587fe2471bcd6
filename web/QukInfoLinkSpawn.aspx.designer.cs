public partial class QukInfoLinkSpawn
{
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgResLnk;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hlParent;
    protected global::System.Web.UI.WebControls.Label lbParentType;
}
