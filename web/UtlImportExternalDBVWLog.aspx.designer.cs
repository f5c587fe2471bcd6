public partial class UtlImportExternalDBVWLog
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.PlaceHolder phList;
    protected global::System.Web.UI.WebControls.DropDownList ddFile;
    protected global::System.Web.UI.WebControls.Button btnDel;
    protected global::System.Web.UI.WebControls.Label lbLog;
}
