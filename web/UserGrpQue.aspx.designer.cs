public partial class UserGrpQue
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;

    protected global::System.Web.UI.WebControls.Label lbTTL;

    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgGrpRPC;

    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgGrpReq;

    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
