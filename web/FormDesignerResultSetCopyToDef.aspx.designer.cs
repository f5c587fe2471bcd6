public partial class FormDesignerResultSetCopyToDef
{
    protected global::System.Web.UI.WebControls.Label lbProblem;
    protected global::System.Web.UI.WebControls.Label lbChange;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddProblem;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddChange;
    protected global::System.Web.UI.WebControls.Label lbReq;
    protected global::System.Web.UI.WebControls.Label lbTask;
    protected global::System.Web.UI.WebControls.Label lbSurvey;
    protected global::System.Web.UI.WebControls.Label lbSelEUser;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReq;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddTask;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddSurvey;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddSelEUser;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
