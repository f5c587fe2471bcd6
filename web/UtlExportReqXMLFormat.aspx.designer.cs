public partial class UtlExportReqXMLFormat
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.Table tblTag;
    protected global::System.Web.UI.WebControls.TextBox tbxTag;
    protected global::System.Web.UI.WebControls.DropDownList ddField;
    protected global::System.Web.UI.WebControls.Button btnAdd;
    protected global::System.Web.UI.WebControls.DropDownList ddTag;
    protected global::System.Web.UI.WebControls.Button btnDel;
    protected global::System.Web.UI.WebControls.Label lbMsg;
}
