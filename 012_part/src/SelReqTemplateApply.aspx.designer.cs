public partial class SelReqTemplateApply
{
    protected global::System.Web.UI.WebControls.TextBox txtArray;
}
