public partial class Admin_UtlClearDB
{
    protected global::System.Web.UI.WebControls.ImageButton imgSave;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbSeed;
    protected global::System.Web.UI.WebControls.Label lbWarning1;
    protected global::System.Web.UI.WebControls.Label lbWarning2;
    protected global::System.Web.UI.WebControls.Label lbWarning3;
    protected global::System.Web.UI.WebControls.Label lbWarning4;
    protected global::System.Web.UI.WebControls.TextBox txtSeed;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
