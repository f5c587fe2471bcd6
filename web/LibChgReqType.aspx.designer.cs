public partial class LibChgReqType
{
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDragDrop;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.ImageButton imgCabGroup;
    protected global::System.Web.UI.WebControls.ImageButton imgExpand;
    protected global::System.Web.UI.WebControls.ImageButton imgSelUser;
    protected global::System.Web.UI.WebControls.ImageButton imgTaskTemplate;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbSaveMsg;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown listApprovalStatus;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown listAutoPop;
    protected global::System.Web.UI.WebControls.Panel pnContent;
    protected global::System.Web.UI.WebControls.RadioButton radioMerge;
    protected global::System.Web.UI.WebControls.RadioButton radioSub;
    protected global::System.Web.UI.WebControls.TextBox sys_userH;
    protected global::System.Web.UI.WebControls.TextBox tbCurrentTypeIdH;
    protected global::System.Web.UI.WebControls.TextBox textAssignedAnalyst;
    protected global::System.Web.UI.WebControls.TextBox textDesNodeH;
    protected global::System.Web.UI.WebControls.TextBox textSrcNodeH;
    protected global::System.Web.UI.WebControls.TextBox textTypeName;
    protected global::Telerik.Web.UI.RadTreeView treeChgReqTypes;
}
