public partial class EmailSignature
{
    protected global::Telerik.Web.UI.RadEditor edtSignature;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
