public partial class EProblemInfo
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected global::System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected global::System.Web.UI.WebControls.PlaceHolder phDG;
    protected global::System.Web.UI.WebControls.TextBox sys_siteidH;
    protected global::System.Web.UI.WebControls.TextBox sys_solution_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_requesttype_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_assignedtoH;
    protected global::System.Web.UI.WebControls.TextBox sys_loggedbyH;
    protected global::System.Web.UI.WebControls.TextBox sys_assignedtoanalgroupH;
    protected global::System.Web.UI.WebControls.TextBox textTabCIdH;
    protected global::System.Web.UI.WebControls.Literal txtArray;
    protected global::System.Web.UI.WebControls.TextBox textChgAllowed;
    protected global::System.Web.UI.WebControls.TextBox textItemH;
    protected global::System.Web.UI.WebControls.TextBox textIdH;
    protected global::System.Web.UI.WebControls.TextBox ele_tabsize;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogEsc;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogComComfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpExpire;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpEsc1;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpEsc2;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpEsc3;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgAttach;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgTask;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgCost;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgReq;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgChange;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgHistory;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgCallback;
}
