public partial class SelChgStatus
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;

    protected global::System.Web.UI.WebControls.Label lbTTL;

    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;

    protected global::System.Web.UI.WebControls.HyperLink hlClear;

    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
