/*
 * Sends a signed-in user to a start page after login. Page_Load checks the login first, then
 * follows a "fwd" query value if IsLocalUrl accepts it. Otherwise it reads the session user's
 * record and maps its "sys_home" code to a fixed page through one switch. IsLocalUrl is the only
 * check a forward target passes before Response.Redirect.
 */
using System;
using System.Data;
using System.Web;

public partial class Analyst_Home : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Called before the forward value or the user record is read, so neither redirect is
        // reached ahead of the login check.
        LayUtil.CheckLoginUser(Session, Response);

        // The value is decoded and trimmed before validation, so IsLocalUrl checks exactly the
        // text that Redirect later receives.
        string strfwd = Server.UrlDecode(LayUtil.GetQueryString(Request, "fwd")).Trim();

        // An empty fwd, or one IsLocalUrl refuses, falls through to the user's saved home page
        // instead of failing.
        if (strfwd != "" && IsLocalUrl(strfwd))
        {
            Response.Redirect(strfwd);
        }
        else
        {
            DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
            // With no table or no row for the user, the method returns without redirecting and the
            // page renders as it is.
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                return;
            }
            else
            {

                // The code is compared as text, so a value such as "07" or " 7" matches no case
                // and reaches default.
                string strhome = ds.Tables[0].Rows[0]["sys_home"].ToString();

                string strdflt;
                // Codes 0, 6, 7, 14 and 15 open single pages. Codes 1–5, 8–13, 16–20 and 26 open
                // request lists, 21–25 and 30–37 open problem lists, and 41–45 and 50–53 open
                // change lists, each with a filter.
                switch (strhome)
                {
                    case "0":
                        strdflt = "Blank.aspx";
                        break;
                    case "6":
                        strdflt = "SrchReq.aspx";
                        break;
                    case "7":
                        strdflt = "SrchTask.aspx";
                        break;
                    case "14":
                        strdflt = "UserGrpQue.aspx";
                        break;
                    case "15":
                        strdflt = "Dashboard.aspx";
                        break;
                    #region 'Requests'
                    case "1":
                        strdflt = "UserRequest.aspx?filter=myassignedopen";
                        break;
                    case "2":
                        strdflt = "UserRequest.aspx?filter=myownedopen";
                        break;
                    case "3":
                        strdflt = "UserRequest.aspx?filter=unassigned";
                        break;
                    case "4":
                        strdflt = "UserRequest.aspx?filter=all";
                        break;
                    case "5":
                        strdflt = "UserRequest.aspx?filter=allopen";
                        break;
                    case "8":
                        strdflt = "UserRequest.aspx?filter=mysiteopen";
                        break;
                    case "9":
                        strdflt = "UserRequest.aspx?filter=mysiteall";
                        break;
                    case "10":
                        strdflt = "UserRequest.aspx?filter=mygroupassginedall";
                        break;
                    case "11":
                        strdflt = "UserRequest.aspx?filter=mygroupunassginedall";
                        break;
                    case "12":
                        strdflt = "UserRequest.aspx?filter=mygroupassginedopen";
                        break;
                    case "13":
                        strdflt = "UserRequest.aspx?filter=mygroupunassginedopen";
                        break;
                    case "16":
                        strdflt = "UserRequest.aspx?filter=outsla";
                        break;
                    case "17":
                        strdflt = "UserRequest.aspx?filter=escl1";
                        break;
                    case "18":
                        strdflt = "UserRequest.aspx?filter=escl2";
                        break;
                    case "19":
                        strdflt = "UserRequest.aspx?filter=escl3";
                        break;
                    case "20":
                        strdflt = "UserRequest.aspx?filter=mygroupunassginedandmyassignedopen";
                        break;
                    case "26":
                        strdflt = "UserRequest.aspx?filter=mygroupopenall";
                        break;
                    #endregion
                    #region 'Problems'
                    case "21":
                        strdflt = "UserProblem.aspx?filter=myassignedopen";
                        break;
                    case "22":
                        strdflt = "UserProblem.aspx?filter=myassignedall";
                        break;
                    case "23":
                        strdflt = "UserProblem.aspx?filter=unassigned";
                        break;
                    case "24":
                        strdflt = "UserProblem.aspx?filter=all";
                        break;
                    case "25":
                        strdflt = "UserProblem.aspx?filter=allopen";
                        break;
                    case "30":
                        strdflt = "UserProblem.aspx?filter=mygroupassginedall";
                        break;
                    case "31":
                        strdflt = "UserProblem.aspx?filter=mygroupunassginedall";
                        break;
                    case "32":
                        strdflt = "UserProblem.aspx?filter=mygroupassginedopen";
                        break;
                    case "33":
                        strdflt = "UserProblem.aspx?filter=mygroupunassginedopen";
                        break;
                    case "34":
                        strdflt = "UserProblem.aspx?filter=outsla";
                        break;
                    case "35":
                        strdflt = "UserProblem.aspx?filter=escl1";
                        break;
                    case "36":
                        strdflt = "UserProblem.aspx?filter=escl2";
                        break;
                    case "37":
                        strdflt = "UserProblem.aspx?filter=escl3";
                        break;
                    #endregion
                    #region 'Changes'
                    case "41":
                        strdflt = "UserChange.aspx?filter=myassignedopen";
                        break;
                    case "42":
                        strdflt = "UserChange.aspx?filter=myassignedall";
                        break;
                    case "43":
                        strdflt = "UserChange.aspx?filter=unassigned";
                        break;
                    case "44":
                        strdflt = "UserChange.aspx?filter=all";
                        break;
                    case "45":
                        strdflt = "UserChange.aspx?filter=allopen";
                        break;
                    case "50":
                        strdflt = "UserChange.aspx?filter=mygroupassginedall";
                        break;
                    case "51":
                        strdflt = "UserChange.aspx?filter=mygroupunassginedall";
                        break;
                    case "52":
                        strdflt = "UserChange.aspx?filter=mygroupassginedopen";
                        break;
                    case "53":
                        strdflt = "UserChange.aspx?filter=mygroupunassginedopen";
                        break;
                    #endregion
                    // Unlisted codes such as 27, 38 or 46, an empty value, and anything above 53
                    // all land on the same page as code "1".
                    default:
                        strdflt = "UserRequest.aspx?filter=myassignedopen";
                        break;
                }

                // The target here comes only from the switch above, never from the query string.
                Response.Redirect(strdflt);
            }
        }
    }

    /// <summary>
    /// Accepts a forward target only if it passes four checks in order, and returns false at the
    /// first one that fails.
    /// </summary>
    private static bool IsLocalUrl(string url)
    {
        // Text that starts with two slashes, a slash and a backslash, or a backslash is refused,
        // because a browser can read it as naming a host.
        if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
        {
            return false;
        }
        // A control character anywhere, such as a tab or newline, rejects the whole string.
        foreach (char c in url)
        {
            if (char.IsControl(c))
            {
                return false;
            }
        }
        // A colon before the first '/', '?' or '#' marks a scheme. "javascript:x" has its colon at
        // 10 and no stop, so it is refused. "page.aspx?t=a:b" has its '?' at 9 before the colon at
        // 13, so it passes.
        int colon = url.IndexOf(':');
        int stop = url.IndexOfAny(new char[] { '/', '?', '#' });
        if (colon >= 0 && (stop < 0 || colon < stop))
        {
            return false;
        }
        Uri uri;
        // The last check is that the text parses as a relative URI. That result is the method's
        // answer.
        return Uri.TryCreate(url, UriKind.Relative, out uri);
    }
}
