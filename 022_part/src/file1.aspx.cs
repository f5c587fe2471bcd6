public partial class QukInfoSiteFrm : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Every load first hands the session and response to LayUtil.CheckLoginUser.
        LayUtil.CheckLoginUser(base.Session, base.Response);
    }
}
