public partial class Admin_UtlImportEUserMapping
{
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hl;
    protected global::System.Web.UI.WebControls.Label lbInvalidFK;
    protected global::System.Web.UI.WebControls.Label lbInvalidPK;
    protected global::System.Web.UI.WebControls.Label lbLicense;
    protected global::System.Web.UI.WebControls.Label lbNullPK;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Label lbTotal;
    protected global::System.Web.UI.WebControls.Label lbValid;
    protected global::System.Web.UI.WebControls.Label lbldetails;
    protected global::System.Web.UI.WebControls.PlaceHolder phMapping;
}
