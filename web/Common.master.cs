/// <summary>
/// Common class.
/// </summary>
public class Common : global::System.Web.UI.MasterPage {
    
    /// <summary>
    /// head control.
    /// </summary>
    protected global::System.Web.UI.WebControls.ContentPlaceHolder head;
    
    /// <summary>
    /// ContentPlaceHolder1 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
    
    /// <summary>
    /// Profile property.
    /// </summary>
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// ApplicationInstance property.
    /// </summary>
    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    /// <summary>
    /// Reads the application-wide font size and face on each load so the page markup can use them.
    /// Application["appdeffontpx"] and Application["appfont"] must be set, because ToString on a
    /// missing entry throws. The size is trimmed and given "px", so a stored "12 " becomes "12px".
    /// </summary>
    protected void Page_Load(object sender, global::System.EventArgs e) {
        gMySize = Application["appdeffontpx"].ToString().Trim() + "px";
        gMyFont = Application["appfont"].ToString().Trim();
    }
    
    /// <summary>
    /// These defaults are used only until Page_Load overwrites them with the application values.
    /// </summary>
    public string gMySize = "11px";
    public string gMyFont = "Arial";
    
    public Common() {
    }
}
