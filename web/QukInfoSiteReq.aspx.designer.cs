public partial class QukInfoSiteReq
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected global::System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected global::System.Web.UI.WebControls.TextBox textColNameH;
    protected global::System.Web.UI.WebControls.TextBox textColWidthH;
    protected global::System.Web.UI.WebControls.TextBox textMoveColH;
    protected global::System.Web.UI.WebControls.TextBox textTargetIndexH;
}
