public partial class Admin_LibPriority
{
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgSiteList;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgSiteListWithoutCom;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSelSite;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbConfirm;
    protected global::System.Web.UI.WebControls.Label lbDelMSG;
    protected global::System.Web.UI.WebControls.Label lbTTL;
}
