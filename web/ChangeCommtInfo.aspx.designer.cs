public partial class ChangeCommtInfo
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddPublic;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    protected global::System.Web.UI.WebControls.HyperLink hlSelEUser;
    protected global::System.Web.UI.WebControls.HyperLink hlSelUser;
    protected global::Telerik.Web.UI.RadEditor htmlComment;
    protected global::System.Web.UI.WebControls.ImageButton imgAddFreeInputEmail;
    protected global::System.Web.UI.WebControls.ImageButton imgSelGrp;
    protected global::System.Web.UI.WebControls.ImageButton imgSelUser;
    protected global::System.Web.UI.WebControls.Label lbAuthor;
    protected global::System.Web.UI.WebControls.Label lbChangeId;
    protected global::System.Web.UI.WebControls.Label lbComment;
    protected global::System.Web.UI.WebControls.Label lbEUserAuthor;
    protected global::System.Web.UI.WebControls.Label lbFreeInputEmail;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbResGrp;
    protected global::System.Web.UI.WebControls.Label lbSelEUser;
    protected global::System.Web.UI.WebControls.Label lbSelUser;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Label lbUserNotification;
    protected global::Telerik.Web.UI.RadListBox rlbUserNotification;
    protected global::System.Web.UI.WebControls.TextBox sys_change_idH;
    protected global::System.Web.UI.WebControls.TextBox sys_eusernameH;
    protected global::System.Web.UI.WebControls.TextBox sys_userH;
    protected global::System.Web.UI.WebControls.TextBox sys_usergroupH;
    protected global::System.Web.UI.WebControls.TextBox tbFreeInputEmail;
    protected global::System.Web.UI.WebControls.TextBox textAuthor;
    protected global::System.Web.UI.WebControls.TextBox textChangeId;
    protected global::System.Web.UI.WebControls.TextBox textDate;
    protected global::System.Web.UI.WebControls.TextBox textEUserAuthor;
    protected global::System.Web.UI.WebControls.TextBox textResGrp;
    protected global::System.Web.UI.WebControls.TextBox textSubject;
}
