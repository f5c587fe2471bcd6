public partial class FormEditImageBrowser
{
    protected global::Telerik.Web.UI.RadFileExplorer fileImg;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
