public partial class QukInfoEUser
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;

    protected global::System.Web.UI.WebControls.PlaceHolder phCtrls;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
