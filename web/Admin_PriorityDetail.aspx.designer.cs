public partial class Admin_PriorityDetail
{
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
}
