public partial class SysWhiteBoard
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Table tblWB;
    protected global::System.Web.UI.WebControls.TextBox tbxSubject;
    protected global::System.Web.UI.WebControls.TextBox tbxEnd;
    protected global::System.Web.UI.WebControls.CheckBox chkEUser;
    protected global::System.Web.UI.WebControls.Button btnAdd;
    protected global::System.Web.UI.WebControls.DropDownList ddWB;
    protected global::System.Web.UI.WebControls.Button btnDel;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
