/*
 * Sends every request on to Login.aspx, passing along the form, brand and updatesplash query
 * values so that the login page gets the same parameters.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls.Expressions;
using System.Web.SessionState;

public partial class _Default : System.Web.UI.Page, IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Response.Redirect("Login.aspx?form=" + LayUtil.GetQueryString(Request, "form") 
          + "&brand=" + LayUtil.GetQueryString(Request, "brand")
          + "&updatesplash=" + LayUtil.GetQueryString(Request, "updatesplash"));
    }
}
