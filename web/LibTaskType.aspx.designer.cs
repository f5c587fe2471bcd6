public partial class LibTaskType
{
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelete;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDragDrop;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogRootPrompt;
    protected global::System.Web.UI.WebControls.Label lbName;
    protected global::System.Web.UI.WebControls.TextBox textTypeName;
    protected global::System.Web.UI.WebControls.Label lbRootTypeMSG;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::Telerik.Web.UI.RadTreeView treeTaskTypes;
    protected global::System.Web.UI.WebControls.RadioButton radioSub;
    protected global::System.Web.UI.WebControls.RadioButton radioMerge;
    protected global::System.Web.UI.WebControls.TextBox textSrcNodeH;
    protected global::System.Web.UI.WebControls.TextBox textDesNodeH;
    protected global::System.Web.UI.WebControls.Label lbAddMsg;
    protected global::System.Web.UI.WebControls.TextBox tbOpH;
    protected global::System.Web.UI.WebControls.TextBox tbCurrentTypeIdH;
    protected global::System.Web.UI.WebControls.Label lbMsg2;
    protected global::System.Web.UI.WebControls.ImageButton imgExpand;
    protected global::System.Web.UI.WebControls.ImageButton btnDelete;
    protected global::System.Web.UI.WebControls.Label lbPrompt;
    protected global::System.Web.UI.WebControls.Label lbMSG;
}
