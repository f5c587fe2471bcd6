public partial class UGEUserSrch
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected global::System.Web.UI.WebControls.PlaceHolder phResSet;
    protected global::System.Web.UI.WebControls.TextBox textColNameH;
    protected global::System.Web.UI.WebControls.TextBox textColWidthH;
    protected global::System.Web.UI.WebControls.TextBox textHeightH;
    protected global::System.Web.UI.WebControls.TextBox textMoveColH;
    protected global::System.Web.UI.WebControls.TextBox textTargetIndexH;
    protected global::System.Web.UI.WebControls.TextBox textWidthH;
}
