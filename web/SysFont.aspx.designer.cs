public partial class SysFont
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Label Label52;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFont;
    protected global::System.Web.UI.WebControls.Label Label53;
    protected global::System.Web.UI.WebControls.TextBox textFontColor;
    protected global::System.Web.UI.WebControls.Label Label54;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFontSize;
    protected global::System.Web.UI.WebControls.Label Label57;
    protected global::System.Web.UI.WebControls.TextBox textTTLFontColor;
    protected global::System.Web.UI.WebControls.Label Label58;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddTTLFontSize;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.ImageButton imgSave;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
