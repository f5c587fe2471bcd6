public partial class Analyst_ReqInfo
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Literal txtArray;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected global::System.Web.UI.WebControls.PlaceHolder phDG;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogTemplate;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogEuserConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogComComfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogEsc;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogPriorityChgExplanation;
    protected global::System.Web.UI.WebControls.Label lbPriorityExplanation;
    protected global::System.Web.UI.WebControls.Label lbExplanationMsg;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpExpire;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpEsc1;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpEsc2;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpEsc3;
    protected global::Infragistics.Web.UI.LayoutControls.WebTab tabLink;
    protected global::System.Web.UI.WebControls.TextBox sys_company_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_requesttype_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_solution_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_requestparent_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_ownedbyH;
    protected global::System.Web.UI.WebControls.TextBox textTabCIdH;
}
