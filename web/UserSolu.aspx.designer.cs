public partial class UserSolu
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.WebControls.Label ele_tabsize;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbDelMsg;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected global::System.Web.UI.WebControls.TextBox sys_requesttype_idH;
    protected global::System.Web.UI.WebControls.TextBox textKeyWord;
    protected global::System.Web.UI.WebControls.TextBox textTabCIdH;
    protected global::Infragistics.Web.UI.NavigationControls.WebDataTree tree;
    protected global::System.Web.UI.WebControls.TextBox txtArray;
}
