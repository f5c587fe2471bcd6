/*
 * Resets login state on every load. It turns off caching, deletes the current user's database
 * session record and clears the session entries. It then builds strUrl, the target login page,
 * from the form, userprompt, pwdprompt and brand query values.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Login : System.Web.UI.Page
{
    /// <summary>
    /// Every branch at the end of Page_Load sets this, so it stays empty only if loading stops
    /// early.
    /// </summary>
    public string strUrl = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // These three settings together ask browsers and proxies not to reuse a cached copy of the
        // page.
        Response.CacheControl = "no-cache";
        Response.AddHeader("Pragma", "no-cache");
        Response.Expires = -1;

        // Remove user sessions in database
        if (Session["User"] != null)
        {
            // Must run before Session["User"] is nulled below, because that value identifies the
            // record to delete.
            UserDA.DelUserSession(this.Session["User"].ToString());
        }

        Session["User"] = null;
        Session["Role"] = null;
        Session["EUserChgStatus"] = null;
        Session["EUserChgHistory"] = null;
        Session["EUserChgSelIT"] = null;
        Session["EUserAsstAffect"] = null;
        Session["EUserChgCab"] = null;
        Session["EuserDocAttach"] = null;
        Session["SiteDocAttach"] = null;
        // These entries are reset to empty strings rather than null.
        Session["chkRqdate"] = "";
        Session["chkPrbdate"] = "";
        Session["chkChgdate"] = "";
        Session["assignedto"] = "";
        Session["AddChg"] = "";

        string strForm = LayUtil.GetQueryString(Request, "form");
        string strUserPrompt = LayUtil.GetQueryString(Request, "userprompt");
        string strPwdPrompt = LayUtil.GetQueryString(Request, "pwdprompt");
        string strBrand = LayUtil.GetQueryString(Request, "brand");

        // form=user in any letter case, or any non-empty userprompt, chooses LoginUser.aspx, the
        // only target that also receives both prompts. For example, form=x&userprompt=Name gives
        // LoginUser.aspx?form=x&userprompt=Name&pwdprompt=&brand=.
        if (strForm.ToLower() == "user" || strUserPrompt != "")
        {
            StringBuilder sLoginUrl = new StringBuilder("LoginUser.aspx?form=");
            sLoginUrl.Append(strForm);
            sLoginUrl.Append("&userprompt=");
            sLoginUrl.Append(strUserPrompt);
            sLoginUrl.Append("&pwdprompt=");
            sLoginUrl.Append(strPwdPrompt);
            sLoginUrl.Append("&brand=");
            sLoginUrl.Append(strBrand);
            strUrl = sLoginUrl.ToString();
        }
        else if (strForm == "enduser")
        {
            StringBuilder sLoginEUserUrl = new StringBuilder("LoginEUser.aspx?form=");
            sLoginEUserUrl.Append(strForm);
            sLoginEUserUrl.Append("&brand=");
            sLoginEUserUrl.Append(strBrand);
            strUrl = sLoginEUserUrl.ToString();
        }
        else
        {
            // Any other form value, including none, goes to LoginList.aspx with form and brand
            // passed on.
            StringBuilder sLoginListUrl = new StringBuilder("LoginList.aspx?form=");
            sLoginListUrl.Append(strForm);
            sLoginListUrl.Append("&brand=");
            sLoginListUrl.Append(strBrand);
            strUrl = sLoginListUrl.ToString();
        }
    }
}
