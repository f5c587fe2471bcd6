public partial class LibEmailBodyRPC
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgReq;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgProblem;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgChange;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgMisc;
    protected global::Infragistics.Web.UI.LayoutControls.WebTab wtMain;
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.TextBox textSubject;
    protected global::System.Web.UI.WebControls.Label Label2;
    protected global::Telerik.Web.UI.RadEditor htmlBody;
    protected global::System.Web.UI.WebControls.Label Label3;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddTables;
    protected global::System.Web.UI.WebControls.Label Label4;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFields;
    protected global::System.Web.UI.WebControls.Panel pnlField;
    protected global::System.Web.UI.WebControls.ImageButton btnSaveBody;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMailBody;
    protected global::System.Web.UI.WebControls.TextBox textReqClassH;
    protected global::System.Web.UI.WebControls.TextBox textEmailH;
    protected global::System.Web.UI.WebControls.TextBox textRPCH;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
