public partial class SelReqTemplateApply
{
    protected global::System.Web.UI.WebControls.Literal txtArray;
}
