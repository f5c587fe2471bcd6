// The end user's comments on a problem (EProblemComment.aspx), which the first commit lacks: the end
// user's problem list and problem page open it (sys_problem_id=), and the comment page returns here. The
// page lists the problem's public comments and the end user's own, each linking to EProblemCommtInfo.aspx, and
// links a new one.
using System;
using System.Data;
using System.Data.SqlClient;

public partial class EProblemComment : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginEUser(Session, Response);
        string strProblem = LayUtil.GetQueryString(Request, "sys_problem_id");
        string strUrl = "EProblemCommtInfo.aspx?sys_problem_id=" + Server.UrlEncode(strProblem);

        SqlCommand cmd = new SqlCommand("SELECT * FROM comments WHERE (sys_visible_euser = 1 OR sys_comment_euser=@strUser) AND sys_problem_id=@sys_problem_id ORDER BY sys_commentdate DESC");
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_problem_id", strProblem);
        cmd.Parameters.AddWithValue("@strUser", Session["User"].ToString());
        int nCnt = RowList.Add(phList, "tblComment", LayUtilDA.GetDSCMD(cmd), new string[] { "ID", "Date", "Subject", "By" }, "sys_comment_id", strUrl + "&sys_comment_id=",
            new string[] { "sys_commentdate", "sys_commentsubject", "sys_comment_user" }, (strField, dr) => strField == "sys_comment_user" && dr[strField].ToString() == "" ? dr["sys_comment_euser"].ToString() : dr[strField].ToString());
        lbCount.Text = nCnt + " " + Application["appcommentterm"] + "(s)";
        hlAdd.NavigateUrl = strUrl;
        LayUtil.SetFont(form1, Application);
    }
}
