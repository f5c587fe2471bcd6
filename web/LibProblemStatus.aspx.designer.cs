public partial class LibProblemStatus
{
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgProblemStatus;
    protected global::System.Web.UI.WebControls.TextBox textFieldColor;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddOnStatus;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbMSG;
    protected global::System.Web.UI.WebControls.TextBox textStatus;
    protected global::System.Web.UI.WebControls.TextBox textStatusIDH;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddForceColor;
    protected global::Telerik.Web.UI.RadColorPicker cpField;
    protected global::System.Web.UI.WebControls.TextBox textOP;
    protected global::System.Web.UI.WebControls.Label lbDelMSG;
    protected global::System.Web.UI.WebControls.HyperLink hlChgDef;
}
