public partial class Admin_UGAnalGroup
{
    protected global::System.Web.UI.WebControls.ImageButton btnDel;
    protected global::System.Web.UI.WebControls.CheckBox chkAAISite;
    protected global::System.Web.UI.WebControls.CheckBox chkBlkEmail;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddMailGrp;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddMailGrpEvry;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgSiteList;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgSiteListWithoutCom;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgUserList;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogRequestTypes;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSelSite;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSelUser;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbAAISite;
    protected global::System.Web.UI.WebControls.Label lbDelMSG;
    protected global::System.Web.UI.WebControls.Label lbMailGrp;
    protected global::System.Web.UI.WebControls.Label lbMailGrpEvry;
    protected global::System.Web.UI.WebControls.Label lbMSG;
    protected global::System.Web.UI.WebControls.Label lbName;
    protected global::System.Web.UI.WebControls.Label lbResNotfGrp;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.TextBox textEsc1;
    protected global::System.Web.UI.WebControls.TextBox textEsc2;
    protected global::System.Web.UI.WebControls.TextBox textEsc3;
    protected global::System.Web.UI.WebControls.TextBox textName;
    protected global::System.Web.UI.WebControls.TextBox textNameH;
    protected global::System.Web.UI.WebControls.TextBox textOP;
    protected global::System.Web.UI.WebControls.TextBox textReqOver;
    protected global::System.Web.UI.WebControls.TextBox textRes;
    protected global::Infragistics.Web.UI.NavigationControls.WebDataTree treeRequestTypes;
}
