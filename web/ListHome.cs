// The home pages of the analyst's request, problem, change and task views (UserReqHome.aspx, UserProblemHome.aspx,
// UserChgHome.aspx, UserTaskHome.aspx), which the first commit lacks: the menus' "View ..." entries open them; each
// sends the analyst to the list chosen for that view in Settings › Home Screen (AnalHomeSetting).
using System;
using System.Data;
using System.IO;

public class ListHome : System.Web.UI.Page
{
    // Each view's codes in AnalHomeSetting with the filter= of its list; the first is the one for an unset code.
    private const string strGroup = ",10 mygroupassginedall,11 mygroupunassginedall,12 mygroupassginedopen,13 mygroupunassginedopen,20 mygroupunassginedandmyassignedopen";
    private const string strReqCodes = "1 myassignedopen,2 myownedopen,3 unassigned,4 all,5 allopen,8 mysiteopen,9 mysiteall,16 outsla,17 escl1,18 escl2,19 escl3,26 mygroupopenall" + strGroup;
    private const string strProblemCodes = "1 myassignedopen,2 myassignedall,3 unassigned,4 all,5 allopen,14 outsla,15 escl1,16 escl2,17 escl3" + strGroup;
    private const string strChgCodes = "1 myassignedopen,2 myassignedall,3 unassigned,4 all,5 allopen" + strGroup;
    private const string strTaskCodes = "1 myscheduled,2 mycompleted,3 myall,4 mygroupscheduled,5 all,6 allscheduled,7 allcompleted";

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        switch (Path.GetFileNameWithoutExtension(Request.Path).ToLower())
        {
            case "userproblemhome": Go("UserProblem.aspx", "sys_problemhome", strProblemCodes); break;
            case "userchghome": Go("UserChange.aspx", "sys_chghome", strChgCodes); break;
            case "usertaskhome": Go("UserTask.aspx", "sys_actionhome", strTaskCodes); break;
            default: Go("UserRequest.aspx", "sys_reqhome", strReqCodes); break;
        }
    }

    /// <summary>The list with the filter of the analyst's code in strCol, read as Analyst_Home reads sys_home: 0 (Blank) is a blank page.</summary>
    private void Go(string strList, string strCol, string strCodes)
    {
        DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
        string strCode = ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0][strCol].ToString() : "";
        if (strCode == "0") Response.Redirect("Blank.aspx");
        string strFilter = strCodes.Split(',')[0].Split(' ')[1];
        foreach (string strPair in strCodes.Split(','))
            if (strPair.Split(' ')[0] == strCode) strFilter = strPair.Split(' ')[1];
        Response.Redirect(strList + "?filter=" + strFilter);
    }
}
