public partial class LibReqTemplateInfo
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected global::System.Web.UI.WebControls.TextBox sys_asset_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_asset_locationH;
    protected global::System.Web.UI.WebControls.TextBox sys_assignedtoH;
    protected global::System.Web.UI.WebControls.TextBox sys_assignedtoanalgroupH;
    protected global::System.Web.UI.WebControls.TextBox sys_eusernameH;
    protected global::System.Web.UI.WebControls.TextBox sys_ownedbyH;
    protected global::System.Web.UI.WebControls.TextBox sys_requestparent_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_requesttype_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_siteidH;
    protected global::System.Web.UI.WebControls.TextBox sys_solution_idH;
    protected global::System.Web.UI.WebControls.TextBox textTabCIdH;
    protected global::System.Web.UI.WebControls.Literal txtArray;
}
