/*
 * Shows the page a visitor sees when they must log in again. A label explains why, and a link
 * leads back to a login entry page chosen from the "auto" and "role" cookies. The link carries on
 * the current request's form, brand and updatesplash query values.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;


public class Trn2Login : System.Web.UI.Page
{
    protected System.Web.UI.WebControls.Label lbTTL;
    protected System.Web.UI.WebControls.HyperLink hlLink;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Only the exact value "true" shows the registration message. Any other value gives the
        // timeout text.
        if (LayUtil.GetQueryString(Request, "regvalidate") == "true")
        {
            this.lbTTL.Text = "Registered successfully!";
        }
        else
            this.lbTTL.Text = "Your login has timed out or you have tried to access a page directly without logging in.";
        string role = "";
        HttpCookie roleCookie = Request.Cookies["role"];
        if (roleCookie != null)
        {
            role = roleCookie.Value.ToString();
        }
        string auto = "";
        HttpCookie autoCookie = Request.Cookies["auto"];
        if (autoCookie != null)
        {
            auto = autoCookie.Value.ToString();
        }
        // Empty or absent cookies fall back to "normal" and "user", so a visitor without cookies
        // is linked to Login.aspx.
        if (auto == "") auto = "normal";
        if (role == "") role = "user";

        if (auto == "normal")
        {
            hlLink.NavigateUrl = "Login.aspx?form=" + LayUtil.GetQueryString(Request, "form") + "&brand=" + LayUtil.GetQueryString(Request, "brand") + "&updatesplash=" + LayUtil.GetQueryString(Request, "updatesplash"); //goes to login page
        }
        // Under "ntlm", only roles "user" and "euser" set a target. Any other role, or an auto
        // value other than "normal" or "ntlm", leaves NavigateUrl untouched.
        if (auto == "ntlm")
        {
            if (role == "user")
            {
                hlLink.NavigateUrl = "UserAuto.aspx?form=" + LayUtil.GetQueryString(Request, "form") + "&brand=" + LayUtil.GetQueryString(Request, "brand") + "&updatesplash=" + LayUtil.GetQueryString(Request, "updatesplash"); //goes to user auto page
            }
            else if (role == "euser")
            {
                hlLink.NavigateUrl = "EUserAuto.aspx?form=" + LayUtil.GetQueryString(Request, "form") + "&brand=" + LayUtil.GetQueryString(Request, "brand") + "&updatesplash=" + LayUtil.GetQueryString(Request, "updatesplash"); //goes to euser auto page
            }
        }
        LayUtil.SetFont(form1, Application); // change font here
    }
}
