public partial class TaskTemplateTaskInfo
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.DropDownList ddType;
    protected global::System.Web.UI.WebControls.DropDownList ddUser;
    protected global::System.Web.UI.WebControls.TextBox tbxPriority;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
