public partial class FormEditTree
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox textcaption;
    protected global::System.Web.UI.WebControls.TextBox textleft;
    protected global::System.Web.UI.WebControls.TextBox texttop;
    protected global::System.Web.UI.WebControls.TextBox textwidth;
    protected global::System.Web.UI.WebControls.TextBox textheight;
    protected global::System.Web.UI.WebControls.TextBox textfontfamily;
    protected global::System.Web.UI.WebControls.TextBox textfontsize;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Button btnDel;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
