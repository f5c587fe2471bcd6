/*
 * Logs a user in from the Windows identity of the request. It strips any domain prefix and looks
 * up the user record. Disabled accounts, accounts barred from NTLM login and unregistered names
 * are stopped with a message. A valid user gets the session user and role, a recorded session, and
 * one-year "role" and "auto" cookies, and is then redirected to LoginUserTrans.aspx with the form,
 * brand, splash flag and forward URL.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class UserAuto : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Turns off caching, so that every visit rechecks the current Windows identity rather than
        // serving a stored result.
        Response.CacheControl = "no-cache";
        Response.AddHeader("Pragma", "no-cache");
        Response.Expires = -1;

        ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        ViewState["brand"] = LayUtil.GetQueryString(Request, "brand");
        ViewState["pwdprompt"] = LayUtil.GetQueryString(Request, "pwdprompt");
        string userName = User.Identity.Name;
        // With no authenticated name, nothing is set and the page renders with its default text.
        if (userName == "")
        {
        }
        else
        {
            // Keeps only the part after the last backslash, so "DOMAIN\jdoe" becomes "jdoe". A
            // name without a backslash gives index -1 + 1 = 0 and is kept whole.
            userName = userName.Substring(userName.LastIndexOf("\\") + 1);
            hlLink.Text = "'" + userName + "' from " + hlLink.Text;
            DataSet ds = UserDA.GetUserInfo(userName);
            if ((ds != null) && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            {
                // A disabled account stops here, before the session or cookies are touched.
                if (ds.Tables[0].Rows[0]["sys_disabled"].ToString() == "1")
                {
                    lbMsg.Text = "Your account has been disabled.";
                    hlLink.Text = "Please log in with other " + Application["appuserterm"];
                    return;
                }
                if (ds.Tables[0].Rows[0]["sys_ntlmlogin"].ToString() == "0")
                {
                    lbMsg.Text = "Your account is not allowed to log in through NTLM.";
                    hlLink.Text = "Please log in with other " + Application["appuserterm"];
                    return;
                }
                //Succeed: Assign Session User & Role
                if (Session["User"] != null)
                {
                    // Removes the session record of any user already in this session before it is
                    // replaced.
                    UserDA.DelUserSession(Session["User"].ToString());
                }
                Session["User"] = ds.Tables[0].Rows[0]["sys_username"].ToString();
                Session["Role"] = ds.Tables[0].Rows[0]["sys_usergroup"].ToString();
                // Any group other than "administrator" is reduced to the "standard" role.
                if (((String)Session["Role"]) != "administrator")
                {
                    Session["Role"] = "standard";
                }
                UserDA.InsUserSession(Session["User"].ToString());

                String strForm = "";
                String strBrand = "";
                if (ViewState["form"] != null)
                {
                    strForm = ViewState["form"].ToString();
                }
                if (ViewState["brand"] != null)
                {
                    strBrand = ViewState["brand"].ToString();
                }
                string updatesplash = "";
                if (ds.Tables[0].Rows[0]["sys_updatesplash"].ToString() == "1")
                {
                    updatesplash = "true";
                }

                // Both cookies expire one year from now. The "auto" cookie records that this login
                // came through NTLM.
                DateTime dtNextYear = DateTime.Now.AddYears(1);
                HttpCookie ck_iframe = new HttpCookie("role", "user");
                ck_iframe.Expires = dtNextYear;
                Response.Cookies.Add(ck_iframe);

                ck_iframe = new HttpCookie("auto", "ntlm");
                ck_iframe.Expires = dtNextYear;
                Response.Cookies.Add(ck_iframe);

                // Only the forward URL is URL-encoded, while form and brand are passed as they
                // were read from the query string.
                Response.Redirect("LoginUserTrans.aspx?KeepInframe=true&form=" + strForm + "&brand=" + strBrand + "&updatesplash=" + updatesplash + "&fwd=" + Server.UrlEncode(LayUtil.GetQueryString(Request, "fwd")));
            }
            else
            {
                lbMsg.Text = "You're not registered. Please check with administrator";
                hlLink.Text = "'" + userName + "' is not registered. Please log in with other " + Application["appuserterm"];
                return;
            }

            LayUtil.SetFont(form1, Application);
        }
    }
}
