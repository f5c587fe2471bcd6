public partial class Admin_UtlPurge
{
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dateActionBef;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dateDelChgBef;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dateDelProblemBef;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dateDelReqBef;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.ImageButton imgPurgUnLink;
    protected global::System.Web.UI.WebControls.ImageButton imgPurgeAll;
    protected global::System.Web.UI.WebControls.Label lbActionBef;
    protected global::System.Web.UI.WebControls.Label lbDelCloseReqBef;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbReqSpecific;
    protected global::System.Web.UI.WebControls.Label lbWMsg;
    protected global::System.Web.UI.WebControls.PlaceHolder phProChg;
    protected global::System.Web.UI.WebControls.RadioButton radioAction;
    protected global::System.Web.UI.WebControls.RadioButton radioActionBef;
    protected global::System.Web.UI.WebControls.RadioButton radioChg;
    protected global::System.Web.UI.WebControls.RadioButton radioChgAllClosed;
    protected global::System.Web.UI.WebControls.RadioButton radioChgBef;
    protected global::System.Web.UI.WebControls.RadioButton radioChgSpeific;
    protected global::System.Web.UI.WebControls.RadioButton radioEUser;
    protected global::System.Web.UI.WebControls.RadioButton radioProblem;
    protected global::System.Web.UI.WebControls.RadioButton radioProblemAllClosed;
    protected global::System.Web.UI.WebControls.RadioButton radioProblemBef;
    protected global::System.Web.UI.WebControls.RadioButton radioProblemSpeific;
    protected global::System.Web.UI.WebControls.RadioButton radioReq;
    protected global::System.Web.UI.WebControls.RadioButton radioReqAllClosed;
    protected global::System.Web.UI.WebControls.RadioButton radioReqBef;
    protected global::System.Web.UI.WebControls.RadioButton radioReqSpeific;
    protected global::System.Web.UI.WebControls.RadioButton radioSolution;
    protected global::System.Web.UI.WebControls.TextBox textChgSpecific;
    protected global::System.Web.UI.WebControls.TextBox textProblemSpecific;
    protected global::System.Web.UI.WebControls.TextBox textReqSpecific;
}
