public partial class Admin_LibEmailKeyWords
{
    protected global::System.Web.UI.WebControls.CheckBox chkCaseSensitive;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReqClass;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReqStatus;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogRequestTypes;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbMSG;
    protected global::System.Web.UI.WebControls.Label lbName;
    protected global::System.Web.UI.WebControls.Label lbReqClass;
    protected global::System.Web.UI.WebControls.Label lbReqStatus;
    protected global::System.Web.UI.WebControls.Label lbReqType;
    protected global::System.Web.UI.WebControls.Label lbReqType2;
    protected global::System.Web.UI.WebControls.TextBox textName;
    protected global::System.Web.UI.WebControls.TextBox textNameH;
    protected global::System.Web.UI.WebControls.TextBox textOP;
    protected global::System.Web.UI.WebControls.TextBox textReqType;
    protected global::Infragistics.Web.UI.NavigationControls.WebDataTree treeRequestTypes;
}
