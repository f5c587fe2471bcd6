public partial class FormEditInline
{
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox textSrchFormH;
    protected global::System.Web.UI.WebControls.TextBox textFormH;
    protected global::System.Web.UI.WebControls.TextBox textReqClassH;
    protected global::System.Web.UI.WebControls.TextBox textEleH;
    protected global::System.Web.UI.WebControls.TextBox textQukInfoH;
    protected global::System.Web.UI.WebControls.TextBox textRessetH;
    protected global::System.Web.UI.WebControls.TextBox textLeft;
    protected global::System.Web.UI.WebControls.TextBox textTop;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFont;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFontSize;
    protected global::System.Web.UI.WebControls.TextBox textInd;
    protected global::System.Web.UI.WebControls.TextBox textSize;
    protected global::System.Web.UI.WebControls.TextBox textWidth;
    protected global::System.Web.UI.WebControls.TextBox textHeight;
    protected global::System.Web.UI.WebControls.ImageButton imgDel;
    protected global::System.Web.UI.WebControls.ImageButton imgBack;
}
