public partial class SiteMapAdmin
{
    protected global::Telerik.Web.UI.RadSiteMap treeCompany;
    protected global::Telerik.Web.UI.RadSiteMap treeData;
    protected global::Telerik.Web.UI.RadSiteMap treeForm1;
    protected global::Telerik.Web.UI.RadSiteMap treeForm2;
    protected global::Telerik.Web.UI.RadSiteMap treeGLV;
    protected global::Telerik.Web.UI.RadSiteMap treeGS;
    protected global::Telerik.Web.UI.RadSiteMap treeLib;
    protected global::Telerik.Web.UI.RadSiteMap treeSys;
    protected global::Telerik.Web.UI.RadSiteMap treeUtil;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
