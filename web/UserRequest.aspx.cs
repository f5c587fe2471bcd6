// The analysts' request list (UserRequest.aspx), which the first commit lacks: the home page, the menus,
// the dashboard and the group queue send users here with a filter in the query string; the page lists the
// matching requests, newest first, in the columns of the analyst's list view (else the default one), each
// linking to ReqInfo.aspx.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

public partial class UserRequest : System.Web.UI.Page
{
    /// <summary>
    /// A request counts as open when its status row has sys_suspend other than 2; most filters
    /// below AND this condition in.
    /// </summary>
    private const string strOpen = "(sys_requeststatus IN (SELECT sys_status_id FROM status WHERE sys_suspend<>2))";
    private const string strMyGrp = "sys_assignedtoanalgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser)";
    private const string strMySite = "sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser)";

    /// <summary>
    /// Runs the full query on every request, postbacks included. The current URL is kept in ReqList
    /// and ButtonBack so that other pages can return to this exact filtered list.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        Session["ReqList"] = "UserRequest.aspx?" + Request.QueryString.ToString();
        Session["ButtonBack"] = Session["ReqList"];
        // The filter shown is the one the home page, menu or list passed (filter= or status=).
        if (!IsPostBack && ddFilter.Items.FindByValue(Request.QueryString.ToString()) != null)
            ddFilter.Items.FindByValue(Request.QueryString.ToString()).Selected = true;

        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        // @strUser is always added, even for conditions that do not use it. Extra parameters are
        // added by GetWhere on the same command while the text is being built.
        cmd.Parameters.AddWithValue("@strUser", Session["User"].ToString());
        cmd.CommandText = "SELECT * FROM request WHERE " + GetWhere(cmd) + " ORDER BY sys_request_id DESC";
        XmlDocument xmlForm = FormXMLUtil.LoadResultSetXML("sys_request_resultset_xml", Session["User"].ToString());
        // A user with no saved list layout (no document root) falls back to the "defaultrequest"
        // layout.
        if (xmlForm.DocumentElement == null) xmlForm = FormXMLUtil.LoadResultSetXML("defaultrequest");
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        // The pager stores its page under the RequestListPage session key, which
        // ddFilter_SelectedIndexChanged clears so a new filter starts on the first page.
        CustomPager pger = RowList.Pager(this, ds, xmlForm, "RequestListPage");
        RowList.Add(phList, "tblReq", ds, xmlForm, "sys_request_id", "ReqInfo.aspx?sys_request_id=");
        RowList.AddTake(phList, ds, "sys_request_id", "ReqTake.aspx?sys_request_id=");
        phList.Controls.Add(pger);
        lbCount.Text = pger.ItemCount + " " + Application["apprequestterm"] + "(s)";
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// The dropdown's values are whole query strings, which is why Page_Load matches
    /// Request.QueryString against them; the redirect rebuilds the list from that query.
    /// </summary>
    protected void ddFilter_SelectedIndexChanged(object sender, EventArgs e)
    {
        Session["RequestListPage"] = null;
        Response.Redirect("UserRequest.aspx?" + ddFilter.SelectedValue);
    }

    private string Q(string strKey)
    {
        return LayUtil.GetQueryString(Request, strKey);
    }

    /// <summary>
    /// Adds the value as a parameter and returns its name so the caller can write it straight into
    /// the SQL text; each name is added at most once per query.
    /// </summary>
    private string Param(SqlCommand cmd, string strName, string strValue)
    {
        cmd.Parameters.AddWithValue(strName, strValue);
        return strName;
    }

    /// <summary>
    /// The condition for the query values the callers pass: filter (home screen and list views), the
    /// dashboard's status, escl, owned, user and action/today, the group queue's analgroup and unassgn.
    /// </summary>
    private string GetWhere(SqlCommand cmd)
    {
        // The checks run in a fixed order and the first match wins: groupque, then dashborad, then
        // user, then status, then filter. For example, groupque=true&unassgn=true with an empty
        // analgroup gives unassigned requests with no group that are open.
        if (Q("groupque") == "true")
        {
            string strAssigned = Q("unassgn") == "true" ? "(sys_assignedto IS NULL OR sys_assignedto='')" : "(sys_assignedto IS NOT NULL AND sys_assignedto<>'')";
            string strGrp = Q("analgroup");
            return strAssigned + " AND " + (strGrp != "" ? "sys_assignedtoanalgroup=" + Param(cmd, "@strGrp", strGrp) : "(sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='')") + " AND " + strOpen;
        }
        // Within the dashboard branch the first matching key decides; with none of them, all open
        // requests are listed.
        if (Q("dashborad") == "true")
        {
            if (Q("status") == "unassigned") return "(sys_assignedto IS NULL OR sys_assignedto='') AND " + strOpen;
            if (Q("status") == "open") return strOpen;
            if (Q("status") == "hold") return "sys_requeststatus IN (SELECT sys_status_id FROM status WHERE sys_suspend=1)";
            if (Q("status") == "missresponse") return "sys_responded IS NULL AND sys_respond IS NOT NULL AND GETDATE() > sys_respond AND " + strOpen;
            // today only needs to be non-empty; DATEDIFF in days equal to 0 means the same
            // calendar day as the database server's clock.
            if (Q("action") == "log" && Q("today") != "") return "DATEDIFF(D, sys_requestdate, GETDATE())=0";
            if (Q("action") == "close" && Q("today") != "") return "DATEDIFF(D, sys_requestclosedate, GETDATE())=0";
            if (Q("escl") != "") return Escalation(Q("escl"));
            if (Request.QueryString["owned"] != null) return "sys_ownedby=" + Param(cmd, "@strOwned", Q("owned")) + " AND " + strOpen;
            if (Request.QueryString["user"] != null) return "sys_assignedto=" + Param(cmd, "@strAssigned", Q("user")) + " AND " + strOpen;
            return strOpen;
        }
        if (Request.QueryString["user"] != null)
            return "sys_assignedto=" + Param(cmd, "@strAssigned", Q("user")) + " AND " + strOpen;
        if (Q("status") == "closed") return "NOT " + strOpen;
        if (Q("status") == "all") return "1=1";
        if (Q("status") == "open") return strOpen;

        // A missing or unknown filter falls to the default, which lists the open requests assigned
        // to the current user.
        switch (Q("filter"))
        {
            case "myownedopen": return "sys_ownedby=@strUser AND " + strOpen;
            case "unassigned": return "(sys_assignedto IS NULL OR sys_assignedto='') AND " + strOpen;
            case "all": return "1=1";
            case "allopen": return strOpen;
            case "mysiteopen": return strMySite + " AND " + strOpen;
            case "mysiteall": return strMySite;
            case "mygroupassginedall": return "sys_assignedto IS NOT NULL AND " + strMyGrp;
            case "mygroupunassginedall": return "sys_assignedto IS NULL AND " + strMyGrp;
            case "mygroupassginedopen": return "sys_assignedto IS NOT NULL AND " + strMyGrp + " AND " + strOpen;
            case "mygroupunassginedopen": return "sys_assignedto IS NULL AND " + strMyGrp + " AND " + strOpen;
            case "mygroupopenall": return strMyGrp + " AND " + strOpen;
            // AND binds tighter than OR, so this means "assigned to me, or unassigned in one of my
            // groups", and then open.
            case "mygroupunassginedandmyassignedopen": return "(sys_assignedto=@strUser OR sys_assignedto IS NULL AND " + strMyGrp + ") AND " + strOpen;
            case "outsla": return Escalation("4");
            case "escl3": return Escalation("3");
            case "escl2": return Escalation("2");
            case "escl1": return Escalation("1");
            default: return "sys_assignedto=@strUser AND " + strOpen; // myassignedopen
        }
    }

    /// <summary>Requests past their resolve time (4) or at escalation level 3, 2 or 1.</summary>
    private string Escalation(string strLevel)
    {
        switch (strLevel)
        {
            case "4": return "sys_resolve<GETDATE() AND " + strOpen;
            case "3": return "sys_escalate3<GETDATE() AND (sys_resolve IS NULL OR sys_resolve>GETDATE()) AND " + strOpen;
            case "2": return "sys_escalate2<GETDATE() AND (sys_escalate3 IS NULL OR sys_escalate3>GETDATE()) AND (sys_resolve IS NULL OR sys_resolve>GETDATE()) AND " + strOpen;
            default: return "sys_escalate1<GETDATE() AND (sys_escalate2 IS NULL OR sys_escalate2>GETDATE()) AND (sys_escalate3 IS NULL OR sys_escalate3>GETDATE()) AND (sys_resolve IS NULL OR sys_resolve>GETDATE()) AND " + strOpen;
        }
    }
}
