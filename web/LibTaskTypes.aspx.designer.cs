public partial class Admin_LibTaskTypes
{
    protected global::System.Web.UI.WebControls.ImageButton btnDelete;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelete;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogRootPrompt;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbAddMsg;
    protected global::System.Web.UI.WebControls.Label lbMSG;
    protected global::System.Web.UI.WebControls.Label lbMsg2;
    protected global::System.Web.UI.WebControls.Label lbName;
    protected global::System.Web.UI.WebControls.Label lbPrompt;
    protected global::System.Web.UI.WebControls.Label lbRootTypeMSG;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.TextBox textTypeName;
    protected global::Infragistics.Web.UI.NavigationControls.WebDataTree treeTaskTypes;
}
