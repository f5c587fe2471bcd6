/*
 * Shows a login prompt page: it picks a message from the regvalidate query value and reads the
 * role and auto cookies, applying defaults when they are missing. It then points a hyperlink at
 * the matching login page, passing form, brand and updatesplash through, and finally applies the
 * application's font settings to the form.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class Trn2Login : System.Web.UI.Page {
    protected void Page_Load(object sender, EventArgs e) {
        // Only the exact string "true" shows the registration message; any other value, or no
        // value, shows the timeout message.
        if (LayUtil.GetQueryString(Request, "regvalidate") == "true") {
            lbTTL.Text = "Registered successfully!";
        } else {
            lbTTL.Text = "Your login has timed out or you have tried to access a page directly without logging in.";
        }
        HttpCookie role = Request.Cookies["role"];
        string strRole = "";
        if (role != null) {
            strRole = role.Value.ToString();
        }
        HttpCookie auto = Request.Cookies["auto"];
        string strAuto = "";
        if (auto != null) {
            strAuto = auto.Value.ToString();
        }
        // A missing or empty cookie falls back to normal login for the user role.
        if (strAuto == "") {
            strAuto = "normal";
        }
        if (strRole == "") {
            strRole = "user";
        }
        // An auto value other than normal or ntlm sets no link.
        if (strAuto == "normal") {
            hlLink.NavigateUrl = "Login.aspx?form=" + LayUtil.GetQueryString(Request, "form") + "&brand=" + LayUtil.GetQueryString(Request, "brand") + "&updatesplash=" + LayUtil.GetQueryString(Request, "updatesplash");

        } else if (strAuto == "ntlm") {
            // Under ntlm, only the roles user and euser set a link; any other role leaves
            // NavigateUrl unchanged.
            if (strRole == "user") {
                hlLink.NavigateUrl = "UserAuto.aspx?form=" + LayUtil.GetQueryString(Request, "form") + "&brand=" + LayUtil.GetQueryString(Request, "brand") + "&updatesplash=" + LayUtil.GetQueryString(Request, "updatesplash");
            } else if (strRole == "euser") {
                hlLink.NavigateUrl = "EUserAuto.aspx?form=" + LayUtil.GetQueryString(Request, "form") + "&brand=" + LayUtil.GetQueryString(Request, "brand") + "&updatesplash=" + LayUtil.GetQueryString(Request, "updatesplash");
            }
        }

        LayUtil.SetFont(form1, Application);
    }
}
