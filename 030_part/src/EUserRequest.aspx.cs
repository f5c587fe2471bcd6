// The end user's request list (EUserRequest.aspx), which the first commit lacks: EUserHome sends the end user
// here by the setting appenduserhomescreen (status=open, closed or all), and the end user's request page
// returns here (user=) after a save. The page lists the end user's own requests, newest first, each linking
// to EReqInfo.aspx.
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

        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@strUser", Session["User"].ToString());
        string strStatus = LayUtil.GetQueryString(Request, "status");
        string strWhere = strStatus == "closed" ? " AND NOT " + strOpen : (strStatus == "all" ? "" : " AND " + strOpen);
        cmd.CommandText = "SELECT * FROM request WHERE sys_eusername=@strUser" + strWhere + " ORDER BY sys_request_id DESC";
        DataSet ds = LayUtilDA.GetDSCMD(cmd);

        Table tbl = new Table();
        tbl.ID = "tblReq";
        TableHeaderRow hr = new TableHeaderRow();
        foreach (string strCol in new string[] { "ID", "Date", "Summary", "Status" })
        {
            TableHeaderCell hc = new TableHeaderCell();
            hc.Text = Server.HtmlEncode(strCol);
            hr.Cells.Add(hc);
        }
        tbl.Rows.Add(hr);
        int nCnt = 0;
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TableRow tr = new TableRow();
                TableCell tc = new TableCell();
                HyperLink hl = new HyperLink();
                hl.Text = dr["sys_request_id"].ToString();
                hl.NavigateUrl = "EReqInfo.aspx?sys_request_id=" + dr["sys_request_id"];
                tc.Controls.Add(hl);
                tr.Cells.Add(tc);
                foreach (string strField in new string[] { "sys_requestdate", "sys_problemsummary", "sys_requeststatus" })
                {
                    tc = new TableCell();
                    tc.Text = Server.HtmlEncode(strField == "sys_requeststatus" ? LayUtilDA.GetRecFromTbl("status", dr[strField].ToString(), "sys_status_id", "sys_status") : dr[strField].ToString());
                    tr.Cells.Add(tc);
                }
                tbl.Rows.Add(tr);
                nCnt++;
            }
        }
        phList.Controls.Add(tbl);
        lbCount.Text = nCnt + " " + Application["apprequestterm"] + "(s)";
        LayUtil.SetFont(form1, Application);
    }
}
