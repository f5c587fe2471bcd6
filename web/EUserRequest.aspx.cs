// The end user's request list (EUserRequest.aspx), which the first commit lacks: EUserHome sends the end user
// here by the setting appenduserhomescreen (status=open, closed or all), and the end user's request page
// returns here (user=) after a save. The page lists the end user's own requests, newest first, in the columns
// of the end users' list view, each linking to EReqInfo.aspx.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

public partial class EUserRequest : System.Web.UI.Page
{
    private const string strOpen = "(sys_requeststatus IN (SELECT sys_status_id FROM status WHERE sys_suspend<>2))";

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginEUser(Session, Response);
        Session["ReqList"] = "EUserRequest.aspx?" + Request.QueryString.ToString();
        Session["ButtonBack"] = Session["ReqList"];

        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@strUser", Session["User"].ToString());
        string strStatus = LayUtil.GetQueryString(Request, "status");
        string strWhere = strStatus == "closed" ? " AND NOT " + strOpen : (strStatus == "all" ? "" : " AND " + strOpen);
        cmd.CommandText = "SELECT * FROM request WHERE sys_eusername=@strUser" + strWhere + " ORDER BY sys_request_id DESC";
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        var xmlForm = FormXMLUtil.LoadResultSetXML("enduserrequest");
        CustomPager pger = RowList.Pager(this, ds, xmlForm, "RequestListPage");
        RowList.Add(phList, "tblReq", ds, xmlForm, "sys_request_id", "EReqInfo.aspx?sys_request_id=");
        phList.Controls.Add(pger);
        lbCount.Text = pger.ItemCount + " " + Application["apprequestterm"] + "(s)";
        LayUtil.SetFont(form1, Application);
    }
}
