public partial class Admin_UGAnalyst
{
    protected global::System.Web.UI.WebControls.ImageButton btnClose;
    protected global::System.Web.UI.WebControls.ImageButton btnDel;
    protected global::System.Web.UI.WebControls.ImageButton btnRmvDel;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddAnalyst;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgReqClass;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgSiteList;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgSiteListWithoutCom;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogRequestTypes;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSelReqClass;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSelSite;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSetPass;
    protected global::System.Web.UI.WebControls.HyperLink hlAdd;
    protected global::System.Web.UI.WebControls.Label lbDelMSG;
    protected global::System.Web.UI.WebControls.Label lbDelMSG1;
    protected global::System.Web.UI.WebControls.Label lbLicMsg;
    protected global::System.Web.UI.WebControls.Label lbPassMsg;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Label lblHedMsg;
    protected global::System.Web.UI.WebControls.Label lblMvmsg;
    protected global::System.Web.UI.WebControls.RadioButton rbnAnalassign;
    protected global::System.Web.UI.WebControls.RadioButton rbnPruge;
    protected global::System.Web.UI.WebControls.TextBox textNameH;
    protected global::System.Web.UI.WebControls.TextBox textPass;
    protected global::System.Web.UI.WebControls.TextBox textRePass;
    protected global::Infragistics.Web.UI.NavigationControls.WebDataTree treeRequestTypes;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
