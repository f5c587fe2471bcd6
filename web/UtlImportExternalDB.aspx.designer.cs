public partial class UtlImportExternalDB
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddDBImpIntvl;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogImpConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogRes;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbFilterout;
    protected global::System.Web.UI.WebControls.Label lbInvalidPK;
    protected global::System.Web.UI.WebControls.Label lbLicense;
    protected global::System.Web.UI.WebControls.Label lbMSG;
    protected global::System.Web.UI.WebControls.Label lbMsg2;
    protected global::System.Web.UI.WebControls.Label lbNullPK;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Label lbTotal;
    protected global::System.Web.UI.WebControls.Label lbValid;
    protected global::System.Web.UI.WebControls.TextBox tbDBName;
    protected global::System.Web.UI.WebControls.TextBox tbDBServer;
    protected global::System.Web.UI.WebControls.TextBox tbLSDTableName;
    protected global::System.Web.UI.WebControls.TextBox tbName;
    protected global::System.Web.UI.WebControls.TextBox tbPass;
    protected global::System.Web.UI.WebControls.TextBox tbRunOrder;
    protected global::System.Web.UI.WebControls.TextBox tbTableName;
    protected global::System.Web.UI.WebControls.TextBox tbUser;
    protected global::System.Web.UI.WebControls.TextBox textIDH;
    protected global::System.Web.UI.WebControls.TextBox textOP;
}
