// The end user's status change of a request (EReqChgStatus.aspx), which the first commit lacks: the end
// user's request page saves the request and sends the end user here (sys_request_id=). The statuses that
// end users may set (sys_allowenduser) are offered; Save stores the chosen one and returns to the request.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

public partial class EReqChgStatus : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginEUser(Session, Response);
        DataRow drReq = GetRequest();
        if (drReq == null)
        {
            lbMsg.Text = "The " + Application["apprequestterm"] + " does not exist.";
            btnSave.Visible = false;
            return;
        }
        hlBack.NavigateUrl = "EReqInfo.aspx?sys_request_id=" + drReq["sys_request_id"];
        if (IsPostBack) return;
        lbStatus.Text = Server.HtmlEncode(LayUtilDA.GetRecFromTbl("status", drReq["sys_requeststatus"].ToString(), "sys_status_id", "sys_status"));
        DataSet ds = LayUtilDA.GetDSSQL("SELECT * FROM [status] WHERE sys_allowenduser=1 ORDER BY sys_status");
        if (ds != null && ds.Tables.Count > 0)
            foreach (DataRow dr in ds.Tables[0].Rows)
                if (dr["sys_status_id"].ToString() != drReq["sys_requeststatus"].ToString())
                    ddStatus.Items.Add(new ListItem(dr["sys_status"].ToString(), dr["sys_status_id"].ToString()));
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>The request of the query string, when it is the signed-in end user's.</summary>
    private DataRow GetRequest()
    {
        SqlCommand cmd = new SqlCommand("SELECT * FROM request WHERE sys_request_id=@sys_request_id AND sys_eusername=@sys_eusername");
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_request_id", LayUtil.GetQueryString(Request, "sys_request_id"));
        cmd.Parameters.AddWithValue("@sys_eusername", Session["User"].ToString());
        DataSet ds = LayUtil.IsNumeric(LayUtil.GetQueryString(Request, "sys_request_id")) ? LayUtilDA.GetDSCMD(cmd) : null;
        return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0] : null;
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (ddStatus.SelectedValue == "")
        {
            lbMsg.Text = "There is no status to change to.";
            return;
        }
        RequestDA.UpdReqStatus(LayUtil.GetQueryString(Request, "sys_request_id"), ddStatus.SelectedValue);
        Response.Redirect(hlBack.NavigateUrl);
    }
}
