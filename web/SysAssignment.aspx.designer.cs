public partial class SysAssignment
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddDefGroupEmailAutoAssign;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddAutoSuggAssgn;
    protected global::System.Web.UI.WebControls.Label lbAutoAssgnEUserReq;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddAutoAssgnEUserReq;
    protected global::System.Web.UI.WebControls.Label lbConsSug2Site;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddConsSug2Site;
    protected global::System.Web.UI.WebControls.Label lbConsSug2Skill;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddConsSug2Skill;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
