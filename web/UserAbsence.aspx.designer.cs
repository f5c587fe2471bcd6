public partial class UserAbsence
{
    protected global::Telerik.Web.UI.RadScheduler RadScheduler1;
    protected global::Telerik.Web.UI.RadComboBox cbAnalGrp;
    protected global::Telerik.Web.UI.RadComboBox cbApprover;
    protected global::Telerik.Web.UI.RadComboBox cbStatus;
    protected global::Telerik.Web.UI.RadComboBox cbType;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbAnalGrp;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbUserName;
    protected global::System.Web.UI.WebControls.TextBox tbUserName;
}
