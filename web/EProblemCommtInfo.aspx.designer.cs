public partial class EProblemCommtInfo
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    protected global::Telerik.Web.UI.RadEditor htmlComment;
    protected global::System.Web.UI.WebControls.ImageButton imgSave;
    protected global::System.Web.UI.WebControls.ImageButton imgSelProblemId;
    protected global::System.Web.UI.WebControls.Label lbAuthor;
    protected global::System.Web.UI.WebControls.Label lbComment;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbProblemId;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.TextBox sys_problem_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_userH;
    protected global::System.Web.UI.WebControls.TextBox textAuthor;
    protected global::System.Web.UI.WebControls.TextBox textComments;
    protected global::System.Web.UI.WebControls.TextBox textDate;
    protected global::System.Web.UI.WebControls.TextBox textProblemId;
    protected global::System.Web.UI.WebControls.TextBox textSubject;
}
