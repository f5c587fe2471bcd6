public partial class FormDesignerCpyReqClassForm
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;

    protected global::System.Web.UI.WebControls.Label lbTTL;

    protected global::System.Web.UI.WebControls.Label Label1;

    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddReqClass;

    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgUser;

    protected global::System.Web.UI.WebControls.Label lbMsg;

    protected global::System.Web.UI.WebControls.ImageButton imgSave;

    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
