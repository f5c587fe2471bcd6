/*
 * Signs an end user in from the Windows name that comes with the request. Page_Load stops with a
 * message when the application setting appallowenduserlogin is not exactly "true", and stops
 * silently when there is no signed-in name. Otherwise it keeps the part after the last backslash
 * and looks that name up through UserDA.GetEUserInfo. A disabled account, an account not allowed
 * NTLM sign-in, or no account at all each end with a message in lbMsg and new text in hlLink. A
 * match sets the session's User and Role, writes role and auto cookies, and transfers to
 * LoginEUserTrans.aspx with the form and brand query values kept in ViewState and the fwd value.
 */
namespace ASP {
    using System;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    
    
    /// <summary>
    /// EUserAuto
    /// </summary>
    public class EUserAuto : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        protected System.Web.UI.WebControls.Label lblResult;
        
        /// <summary>
        /// lbMsg shows why sign-in stopped.
        /// </summary>
        protected System.Web.UI.WebControls.Label lbMsg;
        
        /// <summary>
        /// hlLink's text from the markup is wrapped or replaced to name the Windows user or to ask
        /// for another sign-in.
        /// </summary>
        protected System.Web.UI.WebControls.HyperLink hlLink;
        
        protected System.Web.UI.WebControls.HiddenField hidResult;
        
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// Page_Load
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e) {
            // Caching is turned off, so every visit checks the Windows identity again.
            Response.CacheControl = "no-cache";
            Response.AddHeader("Pragma", "no-cache");
            Response.Expires = -1;
            // form and brand are kept in ViewState and read back when the transfer address is
            // built.
            this.ViewState["form"] = LayUtil.GetQueryString(Request, "form");
            this.ViewState["brand"] = LayUtil.GetQueryString(Request, "brand");
            this.ViewState["pwdprompt"] = LayUtil.GetQueryString(Request, "pwdprompt");
            // A missing setting, or any value other than "true", ends here with a message that
            // uses the appenduserterm wording.
            if (((this.Application["appallowenduserlogin"] == null) 
                        || (this.Application["appallowenduserlogin"].ToString() != "true"))) {
                this.lbMsg.Text = (this.Application["appenduserterm"] + " is not allowed to log in.");
                return;
            }
            LayUtil.LogInfo(LayUtil.LogType.Log, "Getting Logged In User Info", "Started ", System.DateTime.Now);
            // Only strUser, the request's identity name, decides what happens; the other names
            // below are gathered for the log alone.
            string strUser = User.Identity.Name;
            string strUser1 = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            LayUtil.LogInfo(LayUtil.LogType.Log, "Only strUser,strUser1 ", (strUser + ("--" + strUser1)), System.DateTime.Now);
            LayUtil.LogInfo(LayUtil.LogType.Log, "Getting Logged In User Info", ("Retrieved  " + strUser1), System.DateTime.Now);
            string strUser2 = System.Environment.UserName;
            string strUser3 = this.Page.User.Identity.Name;
            string strUser4 = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            string s = "strUser : {0} -- 1:{1} -- 2:{2} -- 3:{3} -- 4:{4}";
            string ss = string.Format(s, strUser, strUser1, strUser2, strUser3, strUser4);
            LayUtil.LogInfo(LayUtil.LogType.Log, "Getting Logged In User Info A ", ss, System.DateTime.Now);
            // Without a signed-in Windows user nobody is signed in; the process account is no
            // stand-in for the visitor.
            if ((strUser == "")) {
                return;
            }
            // A name like DOMAIN\ann becomes ann; a name without a backslash stays whole, since
            // LastIndexOf returns -1 and Substring starts at 0.
            strUser = strUser.Substring((strUser.LastIndexOf("\\") + 1));
            // The link text gets the user in quotes in front, so markup text X becomes 'ann' from
            // X.
            this.hlLink.Text = ("\'" 
                        + (strUser + ("\' from " + this.hlLink.Text)));
            LayUtil.LogInfo(LayUtil.LogType.Log, "Getting User Info From Database ", strUser, System.DateTime.Now);
            try {
                LayUtil.LogInfo(LayUtil.LogType.Log, "Checking Database Started ...: ", strUser, System.DateTime.Now);
                System.Data.DataSet ds = UserDA.GetEUserInfo(strUser);
                LayUtil.LogInfo(LayUtil.LogType.Log, "Checking Database Finish ...: ", strUser, System.DateTime.Now);
                if (((ds != null) 
                            && ((ds.Tables.Count > 0) 
                            && (ds.Tables[0].Rows.Count > 0)))) {
                    LayUtil.LogInfo(LayUtil.LogType.Log, "Found User Info From Database B ", strUser, System.DateTime.Now);
                }
                if (((ds != null) 
                            && ((ds.Tables.Count > 0) 
                            && (ds.Tables[0].Rows.Count > 0)))) {
                    LayUtil.LogInfo(LayUtil.LogType.Log, "Checking User Info From Database C ", strUser, System.DateTime.Now);
                    // A sys_disabled value of "1" stops sign-in and replaces the link text with a
                    // prompt to sign in as another appuserterm.
                    if ((ds.Tables[0].Rows[0]["sys_disabled"].ToString() == "1")) {
                        this.lbMsg.Text = "Your login has been disabled. Please contact a ServiceDesk Administrator.";
                        this.hlLink.Text = ("Please log in with other " + this.Application["appuserterm"]);
                        LayUtil.LogInfo(LayUtil.LogType.Log, "Found User Info From Database Disabled  ", (this.lbMsg.Text + (" -- " + strUser)), System.DateTime.Now);
                        return;
                    }
                    else {
                        // An account whose sys_ntlmlogin is "0" may not sign in this way.
                        if ((ds.Tables[0].Rows[0]["sys_ntlmlogin"].ToString() == "0")) {
                            this.lbMsg.Text = "Your account is not allowed to log in through NTLM.";
                            this.hlLink.Text = ("Please log in with other " + this.Application["appuserterm"]);
                            LayUtil.LogInfo(LayUtil.LogType.Log, "Found User Info From Database NTLM  ", (this.lbMsg.Text + (" -- " + strUser)), System.DateTime.Now);
                            return;
                        }
                        else {
                            LayUtil.LogInfo(LayUtil.LogType.Log, "Logging Started ", strUser, System.DateTime.Now);
                            // The session takes the account's sys_eusername from the row, not the
                            // Windows name.
                            Session["User"] = ds.Tables[0].Rows[0]["sys_eusername"].ToString();
                            Session["Role"] = "enduser";
                            string strForm = "";
                            string strBrand = "";
                            if ((this.ViewState["form"] != null)) {
                                strForm = this.ViewState["form"].ToString();
                            }
                            if ((this.ViewState["brand"] != null)) {
                                strBrand = this.ViewState["brand"].ToString();
                            }
                            System.DateTime dtNow = System.DateTime.Now;
                            System.DateTime dtExpire = dtNow.AddYears(1);
                            // Both cookies, role=euser and auto=ntlm, expire one year from now.
                            System.Web.HttpCookie myCookie = new System.Web.HttpCookie("role", "euser");
                            myCookie.Expires = dtExpire;
                            Response.Cookies.Add(myCookie);
                            myCookie = new System.Web.HttpCookie("auto", "ntlm");
                            myCookie.Expires = dtExpire;
                            Response.Cookies.Add(myCookie);
                            LayUtil.LogInfo(LayUtil.LogType.Log, "Redirecting Started ", strUser, System.DateTime.Now);
                            // Only fwd is URL-encoded here; form and brand are passed as they were
                            // read from the query string.
                            Server.Transfer(("LoginEUserTrans.aspx?KeepInframe=true&form=" 
                                            + (strForm 
                                            + ("&brand=" 
                                            + (strBrand 
                                            + ("&fwd=" 
                                            + Server.UrlEncode(LayUtil.GetQueryString(Request, "fwd"))))))));
                            // Server.Transfer ends the response with a ThreadAbortException, which
                            // the empty catch below passes over without logging it as an error.
                            LayUtil.LogInfo(LayUtil.LogType.Log, "Redirected End ", strUser, System.DateTime.Now);
                        }
                    }
                }
                else {
                    this.lbMsg.Text = "You\'re not registered. Please check with administrator EE";
                    this.hlLink.Text = ("\'" 
                                + (strUser + ("\' is not registered. Please log in with other " + this.Application["appuserterm"])));
                    LayUtil.LogInfo(LayUtil.LogType.Log, "Checking Database ...: ", (this.lbMsg.Text + (" -- " 
                                    + (strUser + "\n\n"))), System.DateTime.Now);
                    return;
                }
                LayUtil.SetFont(this.form1, this.Application);
            }
            catch (System.Threading.ThreadAbortException) {
            }
            catch (System.Exception eErr) {
                // Any other failure is logged, and the page renders with whatever text was set
                // before it.
                LayUtil.LogInfo(LayUtil.LogType.Err, "Error :  ", eErr.ToString(), System.DateTime.Now);
            }
        }
        
        /// <summary>
        /// Profile and ApplicationInstance are typed views of the context's profile and the
        /// application instance.
        /// </summary>
        protected new System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected new ASP.global_asax ApplicationInstance {
            get {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
    }
}
