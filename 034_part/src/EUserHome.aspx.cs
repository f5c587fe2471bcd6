/*
 * Sends an end user to a start page. A local fwd address from the query string takes priority.
 * Otherwise the appenduserhomescreen setting chooses the open, closed or all request list or the
 * search page, and any other value ends the response empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;

public partial class EUserHome : System.Web.UI.Page {

    protected void Page_Load(object sender, EventArgs e) {
        string strForward = Server.UrlDecode(LayUtil.GetQueryString(Request, "fwd")).Trim();
        // The fwd value is URL-decoded and trimmed before the locality check.
        if (strForward != "" && IsLocalUrl(strForward)) {
            Response.Redirect(strForward);
        } else {
            string strHomeScreen = SysDA.GetSettingValue("appenduserhomescreen", Application);
            switch (strHomeScreen) {
                case "1":
                    Response.Redirect("EUserRequest.aspx?status=open");
                    break;
                case "2":
                    Response.Redirect("EUserRequest.aspx?status=closed");
                    break;
                case "3":
                    Response.Redirect("EUserRequest.aspx?status=all");
                    break;
                case "4":
                    Response.Redirect("EUserSrchReq.aspx");
                    break;
                default:
                    Response.End();
                    break;
            }
        }
    }

    private bool IsLocalUrl(string url) {
        // Protocol-relative forms such as //host, and the backslash variants, point off the site,
        // so they are rejected first.
        if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
            return false;
        Uri uri;
        // Rooted paths and anything that is not a valid absolute URI count as local; e.g.
        // "EUserRequest.aspx" returns true here.
        if (url.StartsWith("/") || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            return true;
        // An absolute URI passes only with the http or https scheme and the same host as the
        // current request, compared case-insensitively.
        return (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            && string.Equals(uri.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
    }
}
