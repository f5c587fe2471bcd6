// The analysts' task list (UserTask.aspx), which the first commit lacks: the menus, the dashboard and the
// request, problem and change pages send users here (user=, sys_request_id=, sys_problem_id=,
// sys_change_id=) and the task home (filter=); the page lists the matching tasks (open ones unless the filter
// says otherwise), newest first, each linking to TaskInfo.aspx.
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
            hlNew.NavigateUrl = "TaskInfo.aspx?from=problem&sys_problem_id=" + Server.UrlEncode(LayUtil.GetQueryString(Request, "sys_problem_id"));
        }
        else if (LayUtil.GetQueryString(Request, "sys_request_id") != "")
        {
            cmd.Parameters.AddWithValue("@strReq", LayUtil.GetQueryString(Request, "sys_request_id"));
            strWhere = "sys_request_id=@strReq";
            hlNew.NavigateUrl = "TaskInfo.aspx?from=req&sys_request_id=" + Server.UrlEncode(LayUtil.GetQueryString(Request, "sys_request_id"));
        }
        else if (LayUtil.GetQueryString(Request, "sys_change_id") != "")
        {
            cmd.Parameters.AddWithValue("@strChange", LayUtil.GetQueryString(Request, "sys_change_id"));
            strWhere = "sys_change_id=@strChange";
            hlNew.NavigateUrl = "TaskInfo.aspx?from=change&sys_change_id=" + Server.UrlEncode(LayUtil.GetQueryString(Request, "sys_change_id"));
        }
        else
        {
            cmd.Parameters.AddWithValue("@strUser", Request.QueryString["user"] != null ? LayUtil.GetQueryString(Request, "user") : Session["User"].ToString());
            strWhere = "sys_username=@strUser";
        }
        hlNew.Visible = hlNew.NavigateUrl != "";
        // The task home's filter= (Settings › Home Screen): my, my group's or all tasks; scheduled, completed or both.
        string strFilter = LayUtil.GetQueryString(Request, "filter"), strStatus = "sys_actionstatus=0 AND ";
        if (strFilter != "")
        {
            strStatus = strFilter.EndsWith("completed") ? "sys_actionstatus=1 AND " : (strFilter.EndsWith("scheduled") ? strStatus : "");
            strWhere = strFilter.StartsWith("mygroup") ? "sys_username IN (SELECT sys_username FROM useranalgroup WHERE sys_analgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser))"
                : (strFilter.StartsWith("my") ? strWhere : "1=1");
        }
        cmd.CommandText = "SELECT * FROM [action] WHERE " + strStatus + strWhere + " ORDER BY sys_action_id DESC";
        int nCnt = RowList.Add(phList, "tblTask", LayUtilDA.GetDSCMD(cmd), new string[] { "ID", "Date", Application["apprequestterm"] + "", "Type", "Assigned To", "Description" }, "sys_action_id", "TaskInfo.aspx?sys_action_id=",
            new string[] { "sys_actiondate", "sys_request_id", "sys_actiontype_id", "sys_username", "actiondesc" }, null);
        lbCount.Text = nCnt + " " + Application["appactionterm"] + "(s)";
        LayUtil.SetFont(form1, Application);
    }
}
