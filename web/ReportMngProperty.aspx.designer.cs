public partial class ReportMngProperty
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox textName;
    protected global::System.Web.UI.WebControls.DropDownList ddGroup;
    protected global::System.Web.UI.WebControls.DropDownList ddType;
    protected global::System.Web.UI.WebControls.DropDownList ddTable;
    protected global::System.Web.UI.WebControls.ListBox lbFields;
    protected global::System.Web.UI.WebControls.DropDownList ddGroupBy;
    protected global::System.Web.UI.WebControls.DropDownList ddTimePeriod;
    protected global::System.Web.UI.WebControls.DropDownList ddDateRange;
    protected global::System.Web.UI.WebControls.TextBox textDateRange1;
    protected global::System.Web.UI.WebControls.TextBox textDateRange2;
    protected global::System.Web.UI.WebControls.ListBox lbFilters;
    protected global::System.Web.UI.WebControls.Button btnDelFilter;
    protected global::System.Web.UI.WebControls.DropDownList ddAndOr;
    protected global::System.Web.UI.WebControls.DropDownList ddFilterField;
    protected global::System.Web.UI.WebControls.DropDownList ddOperator;
    protected global::System.Web.UI.WebControls.TextBox textFilterVal1;
    protected global::System.Web.UI.WebControls.TextBox textFilterVal2;
    protected global::System.Web.UI.WebControls.CheckBox cbAsk;
    protected global::System.Web.UI.WebControls.TextBox textAskLabel;
    protected global::System.Web.UI.WebControls.Button btnAddFilter;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.HyperLink hlLayout;
    protected global::System.Web.UI.WebControls.HyperLink hlUsers;
    protected global::System.Web.UI.WebControls.HyperLink hlRun;
}
