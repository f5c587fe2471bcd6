public partial class DataDesign
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.PlaceHolder phList;
    protected global::System.Web.UI.WebControls.TextBox tbxName;
    protected global::System.Web.UI.WebControls.DropDownList ddType;
    protected global::System.Web.UI.WebControls.TextBox tbxSize;
    protected global::System.Web.UI.WebControls.Button btnAdd;
    protected global::System.Web.UI.WebControls.DropDownList ddCustom;
    protected global::System.Web.UI.WebControls.Button btnDel;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
