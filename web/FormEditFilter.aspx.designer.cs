public partial class FormEditFilter
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFont;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFontSize;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.ImageButton imgBack;
    protected global::System.Web.UI.WebControls.ImageButton imgDel;
    protected global::System.Web.UI.WebControls.TextBox textBrandH;
    protected global::System.Web.UI.WebControls.TextBox textEleH;
    protected global::System.Web.UI.WebControls.TextBox textFormH;
    protected global::System.Web.UI.WebControls.TextBox textGlobalH;
    protected global::System.Web.UI.WebControls.TextBox textLeft;
    protected global::System.Web.UI.WebControls.TextBox textQukInfoH;
    protected global::System.Web.UI.WebControls.TextBox textReqClassH;
    protected global::System.Web.UI.WebControls.TextBox textRessetH;
    protected global::System.Web.UI.WebControls.TextBox textSrchFormH;
    protected global::System.Web.UI.WebControls.TextBox textTop;
    protected global::System.Web.UI.WebControls.TextBox textWidth;
}
