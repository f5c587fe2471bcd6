// A task of a request type's or change request type's task template (LibReqTypeTaskTemplateTaskInfo.aspx,
// LibChgReqTypeTaskTemplateTaskInfo.aspx), which the first commit lacks: the template pages open it for a
// task (sys_action_id=) or a new one, with the type (sys_requesttype_id= / sys_change_requesttype_id=).
// Save stores the task's type, analyst and priority in [requesttypeactions] and returns to the template.
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web.UI.WebControls;

public partial class TaskTemplateTaskInfo : System.Web.UI.Page
{
    /// <summary>
    /// Both fields are set in Page_Load on every request, postbacks included, because btnSave_Click
    /// reads them.
    /// </summary>
    private string strKey, strBack;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        // One code file serves two page names, and the requested file name decides which mode
        // runs. For example, /LibChgReqTypeTaskTemplateTaskInfo.aspx gives strKey
        // sys_change_requesttype_id and returns to LibChgReqTypeTaskTemplate.aspx.
        bool bChange = Path.GetFileNameWithoutExtension(Request.Path).ToLower() == "libchgreqtypetasktemplatetaskinfo";
        strKey = bChange ? "sys_change_requesttype_id" : "sys_requesttype_id";
        // The back URL is built before the postback check so it exists for the Save redirect. The
        // type id is URL-encoded when it is added.
        strBack = (bChange ? "LibChgReqTypeTaskTemplate.aspx?" : "LibReqTypeTaskTemplate.aspx?") + strKey + "=" + Server.UrlEncode(LayUtil.GetQueryString(Request, strKey));
        hlBack.NavigateUrl = strBack;
        if (IsPostBack) return;

        // A blank type is offered, but btnSave_Click rejects it.
        ddType.Items.Add(new ListItem("", ""));
        DataSet dsType = LayUtilDA.GetDSSQL("SELECT sys_actiontype_id FROM [actiontype] ORDER BY sys_actiontype_id");
        if (dsType != null && dsType.Tables.Count > 0)
            foreach (DataRow dr in dsType.Tables[0].Rows) ddType.Items.Add(dr["sys_actiontype_id"].ToString());
        // Unlike the type, the analyst may be left blank.
        ddUser.Items.Add(new ListItem("", ""));
        DataSet dsUser = UserDA.GetEnableUserList();
        if (dsUser != null && dsUser.Tables.Count > 0)
            foreach (DataRow dr in dsUser.Tables[0].Rows) ddUser.Items.Add(dr["sys_username"].ToString());

        // The task id is read from the query string on every request. An empty id means a new
        // template task.
        string strId = LayUtil.GetQueryString(Request, "sys_action_id");
        if (strId != "")
        {
            SqlCommand cmd = new SqlCommand("SELECT * FROM [requesttypeactions] WHERE sys_action_id=@sys_action_id");
            cmd.Parameters.AddWithValue("@sys_action_id", strId);
            DataSet ds = LayUtilDA.GetDSCMD(cmd);
            // For a missing row, Save is hidden and the method returns before SetFont runs.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                lbMsg.Text = "The task does not exist.";
                btnSave.Visible = false;
                return;
            }
            DataRow dr = ds.Tables[0].Rows[0];
            // The guard keeps SelectedValue from throwing when the stored type or user is no
            // longer listed.
            if (ddType.Items.FindByValue(dr["sys_actiontype_id"].ToString()) != null) ddType.SelectedValue = dr["sys_actiontype_id"].ToString();
            if (ddUser.Items.FindByValue(dr["sys_username"].ToString()) != null) ddUser.SelectedValue = dr["sys_username"].ToString();
            tbxPriority.Text = dr["sys_actionpriority"].ToString();
        }
        LayUtil.SetFont(form1, Application);
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (ddType.SelectedValue == "")
        {
            lbMsg.Text = "You must select a task type.";
            return;
        }
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_actiontype_id", ddType.SelectedValue);
        cmd.Parameters.AddWithValue("@sys_username", ddUser.SelectedValue);
        cmd.Parameters.AddWithValue("@sys_actionpriority", tbxPriority.Text.Trim());
        // @type is the template's type id from the query string. It is written only on insert, and
        // an update never moves a task to another template.
        cmd.Parameters.AddWithValue("@type", LayUtil.GetQueryString(Request, strKey));
        string strId = LayUtil.GetQueryString(Request, "sys_action_id");
        // strKey is always one of the two fixed column names set in Page_Load, and it is placed in
        // the INSERT's column list.
        if (strId == "")
            cmd.CommandText = "INSERT INTO [requesttypeactions] (" + strKey + ", sys_actiontype_id, sys_username, sys_actionpriority) VALUES (@type, @sys_actiontype_id, @sys_username, @sys_actionpriority)";
        else
        {
            cmd.Parameters.AddWithValue("@sys_action_id", strId);
            cmd.CommandText = "UPDATE [requesttypeactions] SET sys_actiontype_id=@sys_actiontype_id, sys_username=@sys_username, sys_actionpriority=@sys_actionpriority WHERE sys_action_id=@sys_action_id";
        }
        if (!LayUtilDA.RunSqlCmd(cmd))
        {
            lbMsg.Text = "The task could not be saved.";
            return;
        }
        // After a successful save, the user goes back to the template list that Page_Load chose.
        Response.Redirect(strBack);
    }
}
