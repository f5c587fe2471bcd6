public partial class SysBRInfo
{
    protected global::System.Web.UI.WebControls.CheckBox chkEnabled;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddActionField;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddField;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddOp;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddPriority;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgAction;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgSel;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hlActionSel;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    protected global::System.Web.UI.WebControls.HyperLink hlSelValue;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lblHours;
    protected global::System.Web.UI.WebControls.RadioButton radioAnd;
    protected global::System.Web.UI.WebControls.TextBox textActionValue;
    protected global::System.Web.UI.WebControls.TextBox textActionValueH;
    protected global::System.Web.UI.WebControls.TextBox textDesc;
    protected global::System.Web.UI.WebControls.TextBox textIDH;
    protected global::System.Web.UI.WebControls.TextBox textName;
    protected global::System.Web.UI.WebControls.TextBox textSelActionH;
    protected global::System.Web.UI.WebControls.TextBox textValue;
    protected global::System.Web.UI.WebControls.TextBox textValueH;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddlDateRngType;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddlDateRngVal;
    protected global::System.Web.UI.WebControls.RadioButton radioOr;
}
