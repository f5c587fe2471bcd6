public partial class UtlImpSampleData
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Label lbText;
    protected global::System.Web.UI.WebControls.Label lbText2;
    protected global::System.Web.UI.WebControls.Label lbQuestion;
    protected global::System.Web.UI.WebControls.ImageButton imgImport;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
