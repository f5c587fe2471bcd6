// The analysts' change list (UserChange.aspx), which the first commit lacks: the menus, the home page, the
// dashboard, the group queue and the change search send users here with a filter in the query string; the
// page lists the matching changes, newest first, each linking to ChangeInfo.aspx; an unassigned one offers Take.
using System;
using System.Data;
using System.Data.SqlClient;

public partial class UserChange : System.Web.UI.Page
{
    private const string strOpen = "(sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))";
    private const string strMyGrp = "sys_assignedtoanalgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser)";

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        Session["ChangeList"] = "UserChange.aspx?" + Request.QueryString.ToString();
        Session["ButtonBack"] = Session["ChangeList"];
        // The filter shown is the one the home page, menu or list passed (filter= or status=).
        if (!IsPostBack && ddFilter.Items.FindByValue(Request.QueryString.ToString()) != null)
            ddFilter.Items.FindByValue(Request.QueryString.ToString()).Selected = true;

        DataSet ds = LayUtilDA.GetDSCMD(GetCmd());
        int nCnt = RowList.Add(phList, "tblChange", ds, new string[] { "ID", "Date", "Summary", "Assigned To", "Status" }, "sys_change_id", "ChangeInfo.aspx?sys_change_id=",
            new string[] { "sys_changedate", "sys_change_summary", "sys_assignedto", "sys_change_status" }, ChangeField);
        RowList.AddTake(phList, ds, "sys_change_id", "ChangeTake.aspx?sys_change_id=");
        lbCount.Text = nCnt + " Change(s)";
        LayUtil.SetFont(form1, Application);
    }

    private static string ChangeField(string strField, DataRow dr)
    {
        return strField == "sys_change_status" ? LayUtilDA.GetRecFromTbl("changestatus", dr[strField].ToString(), "sys_change_status_id", "sys_change_status") : dr[strField].ToString();
    }

    protected void ddFilter_SelectedIndexChanged(object sender, EventArgs e)
    {
        Response.Redirect("UserChange.aspx?" + ddFilter.SelectedValue);
    }

    private string Q(string strKey)
    {
        return LayUtil.GetQueryString(Request, strKey);
    }

    /// <summary>
    /// The command for the query values the callers pass. The change search and the dashboard hand over their
    /// command (its text is the condition after FROM change) in Session["ChangeSrchCmd"] / ["ChangeDashboardCmd"].
    /// </summary>
    private SqlCommand GetCmd()
    {
        SqlCommand cmd;
        string strWhere;
        object oCmd = Q("searchsql") == "true" ? Session["ChangeSrchCmd"] : (Q("srchcmd") == "true" ? Session["ChangeDashboardCmd"] : null);
        if (oCmd != null)
        {
            cmd = ((SqlCommand)oCmd).Clone();
            strWhere = cmd.CommandText;
        }
        else
        {
            cmd = new SqlCommand();
            cmd.Parameters.AddWithValue("@strUser", Session["User"].ToString());
            strWhere = " WHERE " + GetWhere(cmd);
        }
        cmd.CommandType = CommandType.Text;
        cmd.CommandText = "SELECT * FROM change " + strWhere + " ORDER BY sys_change_id DESC";
        return cmd;
    }

    private string GetWhere(SqlCommand cmd)
    {
        if (Q("groupque") == "true")
        {
            string strAssigned = Q("unassgn") == "true" ? "(sys_assignedto IS NULL OR sys_assignedto='')" : "(sys_assignedto IS NOT NULL AND sys_assignedto<>'')";
            cmd.Parameters.AddWithValue("@strGrp", Q("analgroup"));
            return strAssigned + " AND " + (Q("analgroup") != "" ? "sys_assignedtoanalgroup=@strGrp" : "(sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='')") + " AND " + strOpen;
        }
        if (Request.QueryString["user"] != null)
        {
            cmd.Parameters.AddWithValue("@strAssigned", Q("user"));
            return "sys_assignedto=@strAssigned AND " + strOpen;
        }
        if (Q("status") == "overdue") return "sys_resolve<GETDATE() AND " + strOpen;
        if (Q("status") == "thisweek") return "DATEDIFF(D, GETDATE(), sys_startdate) BETWEEN 0 AND 6 AND " + strOpen;
        if (Q("status") == "open") return strOpen;

        switch (Q("filter"))
        {
            case "all": return "1=1";
            case "allopen": return strOpen;
            case "unassigned": return "(sys_assignedto IS NULL OR sys_assignedto='') AND " + strOpen;
            case "myassignedall": return "sys_assignedto=@strUser";
            case "mygroupassginedall": return "sys_assignedto IS NOT NULL AND " + strMyGrp;
            case "mygroupunassginedall": return "sys_assignedto IS NULL AND " + strMyGrp;
            case "mygroupassginedopen": return "sys_assignedto IS NOT NULL AND " + strMyGrp + " AND " + strOpen;
            case "mygroupunassginedopen": return "sys_assignedto IS NULL AND " + strMyGrp + " AND " + strOpen;
            case "mygroupunassginedandmyassignedopen": return "(sys_assignedto=@strUser OR sys_assignedto IS NULL AND " + strMyGrp + ") AND " + strOpen;
            default: return "sys_assignedto=@strUser AND " + strOpen; // myassignedopen
        }
    }
}
