// The analysts' task list (UserTask.aspx), which the first commit lacks: the menus, the dashboard and the
// problem pages send users here (user=, sys_problem_id=); the page lists the matching open tasks, newest
// first, each linking to TaskInfo.aspx.
using System;
using System.Data;
using System.Data.SqlClient;

public partial class UserTask : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        Session["TaskList"] = "UserTask.aspx?" + Request.QueryString.ToString();
        Session["ButtonBack"] = Session["TaskList"];

        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        string strWhere;
        if (LayUtil.GetQueryString(Request, "sys_problem_id") != "")
        {
            cmd.Parameters.AddWithValue("@strProblem", LayUtil.GetQueryString(Request, "sys_problem_id"));
            strWhere = "sys_problem_id=@strProblem";
        }
        else
        {
            cmd.Parameters.AddWithValue("@strUser", Request.QueryString["user"] != null ? LayUtil.GetQueryString(Request, "user") : Session["User"].ToString());
            strWhere = "sys_username=@strUser";
        }
        cmd.CommandText = "SELECT * FROM [action] WHERE sys_actionstatus=0 AND " + strWhere + " ORDER BY sys_action_id DESC";
        int nCnt = RowList.Add(phList, "tblTask", LayUtilDA.GetDSCMD(cmd), new string[] { "ID", "Date", Application["apprequestterm"] + "", "Type", "Assigned To", "Description" }, "sys_action_id", "TaskInfo.aspx?sys_action_id=",
            new string[] { "sys_actiondate", "sys_request_id", "sys_actiontype_id", "sys_username", "actiondesc" }, null);
        lbCount.Text = nCnt + " " + Application["appactionterm"] + "(s)";
        LayUtil.SetFont(form1, Application);
    }
}
