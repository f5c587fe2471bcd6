public partial class SelLnkReq
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgNResLnk;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgResLnk;
    protected global::System.Web.UI.WebControls.HyperLink hlDLnk;
    protected global::System.Web.UI.WebControls.Label lbLnkReq;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbNLnkReq;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Panel pnlList;
    protected global::System.Web.UI.WebControls.Panel pnlMsg;
}
