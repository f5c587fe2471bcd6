public partial class TaskInfo
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbId;
    protected global::System.Web.UI.WebControls.Label lbStatus;
    protected global::System.Web.UI.WebControls.TextBox tbxReqId;
    protected global::System.Web.UI.WebControls.TextBox tbxProblemId;
    protected global::System.Web.UI.WebControls.DropDownList ddType;
    protected global::System.Web.UI.WebControls.DropDownList ddUser;
    protected global::System.Web.UI.WebControls.TextBox tbxDesc;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Button btnComplete;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
