public partial class ReportLayoutLB
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox textText;
    protected global::System.Web.UI.WebControls.TextBox textLeft;
    protected global::System.Web.UI.WebControls.TextBox textTop;
    protected global::System.Web.UI.WebControls.TextBox textFont;
    protected global::System.Web.UI.WebControls.TextBox textSize;
    protected global::System.Web.UI.WebControls.TextBox textColor;
    protected global::System.Web.UI.WebControls.CheckBox chkBold;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Button btnDel;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
