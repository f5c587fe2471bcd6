public partial class UtlImpUserADList
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFilterUserEmpEmail;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddLDAP;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddLDAPUserImpIntvl;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogImpConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogRes;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbDefPassImpEUser;
    protected global::System.Web.UI.WebControls.Label lbFilterUserEmpEmail;
    protected global::System.Web.UI.WebControls.Label lbFilterout;
    protected global::System.Web.UI.WebControls.Label lbInvalidPK;
    protected global::System.Web.UI.WebControls.Label lbLicense;
    protected global::System.Web.UI.WebControls.Label lbMSG;
    protected global::System.Web.UI.WebControls.Label lbMsg2;
    protected global::System.Web.UI.WebControls.Label lbNullPK;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Label lbTotal;
    protected global::System.Web.UI.WebControls.Label lbValid;
    protected global::System.Web.UI.WebControls.TextBox textDefPassImpEUser;
    protected global::System.Web.UI.WebControls.TextBox textIDH;
    protected global::System.Web.UI.WebControls.TextBox textLDAPPass;
    protected global::System.Web.UI.WebControls.TextBox textLDAPServer;
    protected global::System.Web.UI.WebControls.TextBox textLDAPUser;
    protected global::System.Web.UI.WebControls.TextBox textName;
    protected global::System.Web.UI.WebControls.TextBox textNameBaseDN;
    protected global::System.Web.UI.WebControls.TextBox textOP;
}
