public partial class FormEditTab
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Label Label2;
    protected global::System.Web.UI.WebControls.TextBox textCaption;
    protected global::System.Web.UI.WebControls.Label Label3;
    protected global::System.Web.UI.WebControls.TextBox textLeft;
    protected global::System.Web.UI.WebControls.Label Label8;
    protected global::System.Web.UI.WebControls.Label Label4;
    protected global::System.Web.UI.WebControls.TextBox textTop;
    protected global::System.Web.UI.WebControls.Label Label7;
    protected global::System.Web.UI.WebControls.Label Label5;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFont;
    protected global::System.Web.UI.WebControls.Label Label6;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFontSize;
    protected global::System.Web.UI.WebControls.Label Label11;
    protected global::System.Web.UI.WebControls.TextBox textHeight;
    protected global::System.Web.UI.WebControls.Label Label9;
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.TextBox textWidth;
    protected global::System.Web.UI.WebControls.Label Label10;
    protected global::System.Web.UI.WebControls.Label Label12;
    protected global::System.Web.UI.WebControls.TextBox textInd;
    protected global::System.Web.UI.WebControls.Label lbMSG;
    protected global::System.Web.UI.WebControls.ImageButton imgBack;
    protected global::System.Web.UI.WebControls.ImageButton imgDel;
    protected global::System.Web.UI.WebControls.ImageButton imgSave;
    protected global::System.Web.UI.WebControls.TextBox textSrchFormH;
    protected global::System.Web.UI.WebControls.TextBox textFormH;
    protected global::System.Web.UI.WebControls.TextBox textReqClassH;
    protected global::System.Web.UI.WebControls.TextBox textEleH;
    protected global::System.Web.UI.WebControls.TextBox textFieldH;
    protected global::System.Web.UI.WebControls.TextBox textQukInfoH;
    protected global::System.Web.UI.WebControls.TextBox textRessetH;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
