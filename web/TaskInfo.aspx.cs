// The analyst's task page (TaskInfo.aspx), which the first commit lacks: the task lists open a task
// (sys_action_id=); the request and problem pages add one to their record (from=req&sys_request_id=,
// from=problem&sys_problem_id=, from=change&sys_change_id=, field= the tab to return to); the menu's "Log New Task" opens it empty. A task
// is saved with its request (or problem), type, analyst and description, and closed with "Complete".
// The end user's task list (EUserTask) links here too: an end user sees the task without Save or Complete.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

public partial class TaskInfo : System.Web.UI.Page
{
    /// <summary>
    /// Page_Load does all its setup only on the first request. A postback stops right after the
    /// login check, so the Save and Complete handlers see the values the user edited rather than
    /// values reloaded from the database.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // bEUser can only be true on the first request. On every postback it is false, so
        // CheckLoginUser always runs before Save or Complete.
        bool bEUser = !IsPostBack && Convert.ToString(Session["Role"]) == "enduser";
        if (!bEUser) LayUtil.CheckLoginUser(Session, Response);
        if (IsPostBack) return;

        // ViewState carries the task id across postbacks. An empty string means a new task.
        // btnSave_Click uses it to choose INSERT or UPDATE, and GoBack uses it as its fallback
        // target.
        ViewState["sys_action_id"] = LayUtil.GetQueryString(Request, "sys_action_id");
        // The blank first item lets a task be saved without a type.
        ddType.Items.Add(new ListItem("", ""));
        DataSet dsType = LayUtilDA.GetDSSQL("SELECT sys_actiontype_id FROM [actiontype] ORDER BY sys_actiontype_id");
        if (dsType != null && dsType.Tables.Count > 0)
            foreach (DataRow dr in dsType.Tables[0].Rows) ddType.Items.Add(dr["sys_actiontype_id"].ToString());
        DataSet dsUser = UserDA.GetEnableUserList();
        if (dsUser != null && dsUser.Tables.Count > 0)
            foreach (DataRow dr in dsUser.Tables[0].Rows) ddUser.Items.Add(dr["sys_username"].ToString());
        // Preselects the logged-in user for a new task. For an existing task, the stored analyst
        // replaces this below when that name is in the list.
        if (!bEUser) ddUser.SelectedValue = Session["User"].ToString();
        tbxReqId.Text = LayUtil.GetQueryString(Request, "sys_request_id");
        tbxProblemId.Text = LayUtil.GetQueryString(Request, "sys_problem_id");
        // The change id has no text box, so ViewState keeps it for btnSave_Click and GoBack.
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");

        if (ViewState["sys_action_id"].ToString() != "")
        {
            DataTable dt = TaskDA.GetTaskInfoById(ViewState["sys_action_id"].ToString());
            // For a missing task, Save and Complete are hidden and the method returns before
            // SetFont runs.
            if (dt == null || dt.Rows.Count == 0)
            {
                lbMsg.Text = "The " + Application["appactionterm"] + " does not exist.";
                btnSave.Visible = btnComplete.Visible = false;
                return;
            }
            DataRow dr = dt.Rows[0];
            lbId.Text = dr["sys_action_id"].ToString();
            // The stored ids replace any ids taken from the query string.
            tbxReqId.Text = dr["sys_request_id"].ToString();
            tbxProblemId.Text = dr["sys_problem_id"].ToString();
            ViewState["sys_change_id"] = dr["sys_change_id"].ToString();
            // The FindByValue guard is needed because setting SelectedValue to a value that is not
            // in the list throws. A type or analyst that is no longer listed leaves the default
            // selection.
            if (ddType.Items.FindByValue(dr["sys_actiontype_id"].ToString()) != null) ddType.SelectedValue = dr["sys_actiontype_id"].ToString();
            if (ddUser.Items.FindByValue(dr["sys_username"].ToString()) != null) ddUser.SelectedValue = dr["sys_username"].ToString();
            tbxDesc.Text = dr["actiondesc"].ToString();
            // A sys_actionstatus of "1" marks a completed task, so Complete is offered only while
            // the task is open.
            bool bDone = dr["sys_actionstatus"].ToString() == "1";
            lbStatus.Text = bDone ? "Completed " + dr["sys_actioncompleteddate"] : "Open";
            btnComplete.Visible = !bDone;
        }
        else
        {
            lbStatus.Text = "New";
            btnComplete.Visible = false;
        }
        // End users get the same filled form, but with both buttons hidden.
        if (bEUser) btnSave.Visible = btnComplete.Visible = false;
        LayUtil.SetFont(form1, Application);
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        string strReq = tbxReqId.Text.Trim(), strProblem = tbxProblemId.Text.Trim(), strChange = ViewState["sys_change_id"].ToString();
        // A task must point to at least one request, problem or change. If all three are empty,
        // nothing is written.
        if (strReq == "" && strProblem == "" && strChange == "")
        {
            lbMsg.Text = "A " + Application["appactionterm"] + " must belong to a " + Application["apprequestterm"] + " or a problem.";
            return;
        }
        // GetRecFromTbl returning "" is taken as "no such record". Only the request and problem
        // ids are checked here.
        if ((strReq != "" && LayUtilDA.GetRecFromTbl("request", strReq, "sys_request_id", "sys_request_id") == "")
            || (strProblem != "" && LayUtilDA.GetRecFromTbl("problem", strProblem, "sys_problem_id", "sys_problem_id") == ""))
        {
            lbMsg.Text = "The " + Application["apprequestterm"] + " or problem does not exist.";
            return;
        }
        if (tbxDesc.Text.Trim() == "")
        {
            lbMsg.Text = "You must enter a description.";
            return;
        }

        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        // Empty ids are stored as NULL rather than as empty strings.
        cmd.Parameters.AddWithValue("@sys_request_id", strReq == "" ? (object)DBNull.Value : strReq);
        cmd.Parameters.AddWithValue("@sys_problem_id", strProblem == "" ? (object)DBNull.Value : strProblem);
        cmd.Parameters.AddWithValue("@sys_change_id", strChange == "" ? (object)DBNull.Value : strChange);
        cmd.Parameters.AddWithValue("@sys_actiontype_id", ddType.SelectedValue);
        cmd.Parameters.AddWithValue("@sys_username", ddUser.SelectedValue);
        cmd.Parameters.AddWithValue("@actiondesc", tbxDesc.Text.Trim());
        if (ViewState["sys_action_id"].ToString() == "")
        {
            // The new row is tagged 'user', dated now and given status 0, which reads as "Open" on
            // load. SCOPE_IDENTITY in the same batch returns the new key as a numeric value, so it
            // is converted to int before it is stored.
            cmd.CommandText = "INSERT INTO [action] (sys_action_createdfrom, sys_request_id, sys_problem_id, sys_change_id, sys_actiontype_id, sys_username, actiondesc, sys_actiondate, sys_actionstatus) VALUES ('user', @sys_request_id, @sys_problem_id, @sys_change_id, @sys_actiontype_id, @sys_username, @actiondesc, GETDATE(), 0); SELECT SCOPE_IDENTITY()";
            DataSet ds = LayUtilDA.GetDSCMD(cmd);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                lbMsg.Text = "The " + Application["appactionterm"] + " could not be saved.";
                return;
            }
            // Keeping the new id means GoBack with no "from" parameter reopens the task that was
            // just created.
            ViewState["sys_action_id"] = Convert.ToInt32(ds.Tables[0].Rows[0][0]).ToString();
        }
        else
        {
            cmd.Parameters.AddWithValue("@sys_action_id", ViewState["sys_action_id"].ToString());
            cmd.CommandText = "UPDATE [action] SET sys_request_id=@sys_request_id, sys_problem_id=@sys_problem_id, sys_change_id=@sys_change_id, sys_actiontype_id=@sys_actiontype_id, sys_username=@sys_username, actiondesc=@actiondesc WHERE sys_action_id=@sys_action_id";
            if (!LayUtilDA.RunSqlCmd(cmd))
            {
                lbMsg.Text = "The " + Application["appactionterm"] + " could not be saved.";
                return;
            }
        }
        GoBack();
    }

    protected void btnComplete_Click(object sender, EventArgs e)
    {
        // Completion goes through RequestDA.UpdActionComplete with the current time. Then the user
        // is returned the same way as after Save.
        RequestDA.UpdActionComplete(ViewState["sys_action_id"].ToString(), DateTime.Now, "0", "0");
        GoBack();
    }

    /// <summary>Back to the record the task was added from, or to the task itself.</summary>
    private void GoBack()
    {
        // The "from" parameter picks the return page. For example, from=req&field=t with request
        // 12 in the box leads to ReqInfo.aspx?sys_request_id=12&field=t. The request and problem
        // ids come from the text boxes, so edited ids change the target.
        string strField = LayUtil.GetQueryString(Request, "field");
        if (LayUtil.GetQueryString(Request, "from") == "req")
            Response.Redirect("ReqInfo.aspx?sys_request_id=" + tbxReqId.Text.Trim() + "&field=" + strField);
        else if (LayUtil.GetQueryString(Request, "from") == "problem")
            Response.Redirect("ProblemInfo.aspx?sys_problem_id=" + tbxProblemId.Text.Trim() + "&field=" + strField);
        else if (LayUtil.GetQueryString(Request, "from") == "change")
            Response.Redirect("ChangeInfo.aspx?sys_change_id=" + ViewState["sys_change_id"] + "&field=" + strField);
        else
            Response.Redirect("TaskInfo.aspx?sys_action_id=" + ViewState["sys_action_id"]);
    }
}
