public partial class AWAssetInfoRPC
{
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgChg;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgProblem;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgReq;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbCDKey;
    protected global::System.Web.UI.WebControls.Label lbDomain;
    protected global::System.Web.UI.WebControls.Label lbExtendedName;
    protected global::System.Web.UI.WebControls.Label lbFamily;
    protected global::System.Web.UI.WebControls.Label lbIPAddr;
    protected global::System.Web.UI.WebControls.Label lbLastAudit;
    protected global::System.Web.UI.WebControls.Label lbMacAddr;
    protected global::System.Web.UI.WebControls.Label lbMake;
    protected global::System.Web.UI.WebControls.Label lbModel;
    protected global::System.Web.UI.WebControls.Label lbProductID;
    protected global::System.Web.UI.WebControls.Label lbSN;
    protected global::System.Web.UI.WebControls.Label lbScannerType;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Label lbTag;
    protected global::System.Web.UI.WebControls.Label lbType;
    protected global::System.Web.UI.WebControls.Panel pnlOSInfo;
    protected global::Infragistics.Web.UI.LayoutControls.WebTab tabAssetInfo;
}
