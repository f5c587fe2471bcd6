public partial class LibChgReqTypeCabTemplate
{
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSelUser;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSelCab;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSelDepend;
    protected global::System.Web.UI.WebControls.TextBox textIDH;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgUserList;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddState;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogState;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgCabList;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgApprvalDepd;
    protected global::System.Web.UI.WebControls.Label lbStateMsg;
    protected global::System.Web.UI.WebControls.TextBox textOP;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
