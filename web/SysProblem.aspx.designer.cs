public partial class SysProblem
{
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddLoggedByDef;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddAssgnDef;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddDefStatus;
    protected global::System.Web.UI.WebControls.Label lbDefPriority;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddDefPriority;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddDefUrgency;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddDefImpact;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox textLoggedBySpf;
    protected global::System.Web.UI.WebControls.TextBox sys_loggedbyH;
    protected global::System.Web.UI.WebControls.TextBox textAssgnSpf;
    protected global::System.Web.UI.WebControls.TextBox sys_assignedtoH;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
