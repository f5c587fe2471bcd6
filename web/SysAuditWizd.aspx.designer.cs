public partial class SysAuditWizd
{
    protected global::System.Web.UI.WebControls.TextBox textAWDBPass;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddAWLinkEnabled;
    protected global::System.Web.UI.WebControls.Label lbEUserVwAsset;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddEUserVwAsset;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddAWGetLastAsset;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddAWAutoLoc;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddViewSubLoc;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox textAWDBPath;
    protected global::System.Web.UI.WebControls.TextBox textAWDBName;
    protected global::System.Web.UI.WebControls.TextBox textAWDBUser;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
