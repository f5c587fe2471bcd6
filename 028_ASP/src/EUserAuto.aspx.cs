/*
 * Signs an end user in from the Windows identity the server has already authenticated. Page_Load
 * turns off caching and saves the form, brand and pwdprompt query values in ViewState. It then
 * stops with a message if end-user login is switched off, the identity is empty, the user is not
 * found, or the account is disabled or not allowed NTLM login. On success it fills Session, writes
 * two cookies that last one year and transfers to LoginEUserTrans.aspx with form, brand and an
 * encoded fwd value.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class EUserAuto : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Response.CacheControl = "no-cache";
        Response.AddHeader("Pragma", "no-cache");
        Response.Expires = -1;

        this.ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        this.ViewState["brand"] = LayUtil.GetQueryString(Request, "brand");
        this.ViewState["pwdprompt"] = LayUtil.GetQueryString(Request, "pwdprompt");

        // A missing setting, or any value other than the exact string "true", blocks the login.
        if(Application["appallowenduserlogin"] == null || Application["appallowenduserlogin"].ToString() != "true")
        {
            lbMsg.Text = Application["appenduserterm"] + " is not allowed to log in.";
            return; 
        }

        string strEUser = User.Identity.Name;
        // The text is built before the empty-name check, so a request with no identity still gets
        // a link text.
        hlLink.Text = "'" + strEUser + "' is not registered. Please log in with other " + Application["appenduserterm"];
        if(strEUser == "")
            return;

        strEUser = strEUser.Substring(strEUser.LastIndexOf("\\") + 1);
        hlLink.Text = "'" + strEUser + "' from " + hlLink.Text; 

        DataSet ds = UserDA.GetEUserInfo(strEUser);
        if(ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            if(ds.Tables[0].Rows[0]["sys_disabled"].ToString() == "1")
            {
                lbMsg.Text = "Your login has been disabled. Please contact a ServiceDesk Administrator.";
                return; 
            }

            if(ds.Tables[0].Rows[0]["sys_ntlmlogin"].ToString() == "0")
            {
                lbMsg.Text = "Your account is not allowed to log in through NTLM.";
                return; 
            }

            // The session takes the user name stored in the database row, not the name from the
            // identity.
            Session["User"] = ds.Tables[0].Rows[0]["sys_eusername"].ToString();
            Session["Role"] = "enduser";
            
            string strForm = "";
            string strBrand = "";
            if(this.ViewState["form"] != null)
                strForm = this.ViewState["form"].ToString();
            if(this.ViewState["brand"] != null)
                strBrand = this.ViewState["brand"].ToString();
            DateTime expdate = DateTime.Now.AddYears(1);
            HttpCookie objCookie = new HttpCookie("role", "euser");
            objCookie.Expires = expdate;
            Response.Cookies.Add(objCookie);
            objCookie = new HttpCookie("auto", "ntlm");
            objCookie.Expires = expdate;
            Response.Cookies.Add(objCookie);
            // Server.Transfer ends this page's processing, so nothing after it in this branch
            // runs.
            Server.Transfer("LoginEUserTrans.aspx?KeepInframe=true&form=" + strForm + "&brand=" + strBrand
                    + "&fwd=" + Server.UrlEncode(LayUtil.GetQueryString(Request, "fwd")));
        }
        else
        {
            lbMsg.Text = "You're not registered. Please contact a ServiceDesk Administrator.";
            return; 
        }
        LayUtil.SetFont(form1, Application);
    }
}
