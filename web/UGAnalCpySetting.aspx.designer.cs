public partial class UGAnalCpySetting
{
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgUser;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbTTL;
}
