/// <summary>
/// Page that requires session state and does nothing on load; it only declares a head control and
/// typed accessors for the profile and the application instance.
/// </summary>
public class EUser : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance {
        get {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
    protected void Page_Load(object sender, System.EventArgs e) {
    }
    public EUser() {
    }
}
