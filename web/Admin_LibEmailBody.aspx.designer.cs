public partial class Admin_LibEmailBody
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFields;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddTables;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgMisc;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgReq;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMailBody;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::Telerik.Web.UI.RadEditor htmlBody;
    protected global::System.Web.UI.WebControls.Panel pnlField;
    protected global::System.Web.UI.WebControls.TextBox textEmailH;
    protected global::System.Web.UI.WebControls.TextBox textRPCH;
    protected global::System.Web.UI.WebControls.TextBox textReqClassH;
    protected global::System.Web.UI.WebControls.TextBox textSubject;
}
