public partial class LibChgTypeCabTemplate
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.PlaceHolder phList;
    protected global::System.Web.UI.WebControls.DropDownList ddUser;
    protected global::System.Web.UI.WebControls.Button btnAddUser;
    protected global::System.Web.UI.WebControls.DropDownList ddCab;
    protected global::System.Web.UI.WebControls.Button btnAddCab;
    protected global::System.Web.UI.WebControls.DropDownList ddApprover;
    protected global::System.Web.UI.WebControls.Button btnDel;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
}
