// The home pages of the analyst's request, problem and change views (UserReqHome.aspx, UserProblemHome.aspx,
// UserChgHome.aspx), which the first commit lacks: the menus' "View ..." entries open them; each sends the
// analyst to the list of their own open records.
using System;
using System.IO;

public class ListHome : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        switch (Path.GetFileNameWithoutExtension(Request.Path).ToLower())
        {
            case "userproblemhome": Response.Redirect("UserProblem.aspx?filter=myassignedopen"); break;
            case "userchghome": Response.Redirect("UserChange.aspx?filter=myassignedopen"); break;
            default: Response.Redirect("UserRequest.aspx?filter=myassignedopen"); break;
        }
    }
}
