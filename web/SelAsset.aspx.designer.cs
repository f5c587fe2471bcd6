public partial class SelAsset
{
    protected global::System.Web.UI.WebControls.DataGrid dgResult;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hlLastAsset;
    protected global::System.Web.UI.WebControls.ImageButton imgClear;
    protected global::System.Web.UI.WebControls.Label lbLastAsset;
    protected global::System.Web.UI.WebControls.Panel pnlResult;
    protected global::System.Web.UI.WebControls.Panel pnlSrch;
    protected global::System.Web.UI.WebControls.RadioButton radioAssetName;
    protected global::System.Web.UI.WebControls.RadioButton radioAssetTagName;
    protected global::System.Web.UI.WebControls.RadioButton radioIPAddr;
    protected global::System.Web.UI.WebControls.RadioButton radioSite;
    protected global::System.Web.UI.WebControls.RadioButton radioUserName;
    protected global::System.Web.UI.WebControls.TextBox textKey;
}
