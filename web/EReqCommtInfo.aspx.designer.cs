public partial class EReqCommtInfo
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    protected global::Telerik.Web.UI.RadEditor htmlComment;
    protected global::System.Web.UI.WebControls.ImageButton imgSave;
    protected global::System.Web.UI.WebControls.Label lbComment;
    protected global::System.Web.UI.WebControls.Label lbEUserAuthor;
    protected global::System.Web.UI.WebControls.Label lbReqId;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.TextBox sys_eusernameH;
    protected global::System.Web.UI.WebControls.TextBox sys_usergroupH;
    protected global::System.Web.UI.WebControls.TextBox sys_userH;
    protected global::System.Web.UI.WebControls.TextBox textComments;
    protected global::System.Web.UI.WebControls.TextBox textDate;
    protected global::System.Web.UI.WebControls.TextBox textEUserAuthor;
    protected global::System.Web.UI.WebControls.TextBox textReqId;
    protected global::System.Web.UI.WebControls.TextBox textSubject;
}
