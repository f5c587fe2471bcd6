public partial class Admin_FormEditRS
{
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::System.Web.UI.WebControls.TextBox textGlobalH;
    protected global::System.Web.UI.WebControls.TextBox textFormH;
    protected global::System.Web.UI.WebControls.TextBox textReqClassH;
    protected global::System.Web.UI.WebControls.TextBox textEleH;
    protected global::System.Web.UI.WebControls.TextBox textQukInfoH;
    protected global::System.Web.UI.WebControls.TextBox textRessetH;
    protected global::System.Web.UI.WebControls.TextBox textBrandH;
    protected global::System.Web.UI.WebControls.TextBox textWidth;
    protected global::System.Web.UI.WebControls.TextBox textHeight;
    protected global::System.Web.UI.WebControls.TextBox textPageSize;
    protected global::System.Web.UI.WebControls.ImageButton imgBack;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
