#pragma warning disable 1591

/// <summary>
/// _Default class.
/// </summary>
public class _Default : global::System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// Label1 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label1;
    
    /// <summary>
    /// form1 control.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    /// <summary>
    /// The three values are joined into the URL without encoding. The single-argument
    /// Response.Redirect ends the response, so nothing after it on this page runs.
    /// </summary>
    protected void Page_Load(object sender, global::System.EventArgs e) {
        string strUrl = "Login.aspx?form=" + LayUtil.GetQueryString(Request, "form")
            + "&brand=" + LayUtil.GetQueryString(Request, "brand")
            + "&updatesplash=" + LayUtil.GetQueryString(Request, "updatesplash");
        Response.Redirect(strUrl);
    }
    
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
}

#pragma warning restore 1591
