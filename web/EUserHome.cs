/*
 * Sends the end user on from this page. A "fwd" query value that passes IsLocalUrl wins; otherwise
 * the "appenduserhomescreen" setting picks one of the request pages. IsLocalUrl rejects control
 * characters, targets starting with two slashes, and any colon before the first path, query or
 * fragment separator.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Hosting;
using System.Web.Security;
using System.Web.Profile;

public class EUserHome : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile) Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax) Context.ApplicationInstance; }
    }

    /// <summary>
    /// Redirect the end user to the forward page or the configured home screen.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(System.Object sender, System.EventArgs e)
    {
        // The value is URL-decoded and trimmed before the check, so the target is judged in the
        // same form it will be redirected to.
        string strFwd = Server.UrlDecode(LayUtil.GetQueryString(Request, "fwd")).Trim();

        if (strFwd != "" && IsLocalUrl(strFwd))
        {
            Response.Redirect(strFwd);
        }
        else
        {
            string s_type = SysDA.GetSettingValue("appenduserhomescreen", Application);

            switch (s_type)
            {
                case "1": // "Home(Open Request Page)"
                    Response.Redirect("EUserRequest.aspx?status=open");
                    break;

                case "2": // "Closed Request Page"
                    Response.Redirect("EUserRequest.aspx?status=closed");
                    break;

                case "3": // "All Request Page"
                    Response.Redirect("EUserRequest.aspx?status=all");
                    break;

                case "4": // "Search Request Page"
                    Response.Redirect("EUserSrchReq.aspx");
                    break;
                // Any other setting value, including a missing one, ends the response with no
                // redirect and no page body.
                default:
                    Response.End();
                    break;
            }
        }
    }

    private static bool IsLocalUrl(string url)
    {
        foreach (char ch in url)
        {
            if (char.IsControl(ch))
            {
                return false;
            }
        }

        // Backslashes are treated as slashes, so starts such as "\\" or "/\" are caught by the
        // "//" test below.
        string s = url.Replace('\\', '/');
        if (s.StartsWith("//"))
        {
            return false;
        }

        // Only the text before the first '/', '?' or '#' is searched for ':'. So "http:x" fails,
        // while "page.aspx?t=1:2" passes because its head is "page.aspx".
        int end = s.IndexOfAny(new char[] { '/', '?', '#' });
        string head = end < 0 ? s : s.Substring(0, end);
        return head.IndexOf(':') < 0;
    }

}
