public partial class SrchChange
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected global::System.Web.UI.WebControls.TextBox sys_assignedtoH;
    protected global::System.Web.UI.WebControls.TextBox sys_assignedtoanalgroupH;
    protected global::System.Web.UI.WebControls.TextBox sys_assignedtocabgroupH;
    protected global::System.Web.UI.WebControls.TextBox sys_change_requesttypeH;
    protected global::System.Web.UI.WebControls.TextBox sys_requestedbyH;
    protected global::System.Web.UI.WebControls.Literal txtArray;
}
