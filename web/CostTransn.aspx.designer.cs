public partial class CostTransn
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddCostItems;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddLabourUser;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgItem;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgLabour;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpDate;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpLabourFinish;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpLabourStart;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    protected global::System.Web.UI.WebControls.Image imgItemCost;
    protected global::System.Web.UI.WebControls.Image imgRate;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbSummary;
    protected global::System.Web.UI.WebControls.Label lbTotal;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Label lbUser;
    protected global::System.Web.UI.WebControls.TextBox textIDH;
    protected global::System.Web.UI.WebControls.TextBox textItemCost;
    protected global::System.Web.UI.WebControls.TextBox textItemDesc;
    protected global::System.Web.UI.WebControls.TextBox textItemQty;
    protected global::System.Web.UI.WebControls.TextBox textItemTotal;
    protected global::System.Web.UI.WebControls.TextBox textLabourCost;
    protected global::System.Web.UI.WebControls.TextBox textLabourDesc;
    protected global::System.Web.UI.WebControls.TextBox textLabourTotal;
    protected global::System.Web.UI.WebControls.TextBox textSummary;
}
