public partial class FormEditBtnInTab
{
    protected global::System.Web.UI.WebControls.CheckBox chkOnTab;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.ImageButton imgBack;
    protected global::System.Web.UI.WebControls.Label lbOnTab;
    protected global::System.Web.UI.WebControls.RadioButton radioHtml;
    protected global::System.Web.UI.WebControls.RadioButton radioPlain;
    protected global::System.Web.UI.WebControls.TextBox textEleH;
    protected global::System.Web.UI.WebControls.TextBox textFormH;
    protected global::System.Web.UI.WebControls.TextBox textQukInfoH;
    protected global::System.Web.UI.WebControls.TextBox textReqClassH;
    protected global::System.Web.UI.WebControls.TextBox textRessetH;
    protected global::System.Web.UI.WebControls.TextBox textSrchFormH;
    protected global::System.Web.UI.WebControls.ImageButton imgDel;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.TextBox textBrandH;
    protected global::System.Web.UI.WebControls.TextBox textCaption;
    protected global::System.Web.UI.WebControls.TextBox textImg;
    protected global::System.Web.UI.WebControls.TextBox textImgAlt;
}
