// The analyst's search pages for requests, problems, tasks and surveys (SrchReq.aspx, SrchProblem.aspx,
// SrchTask.aspx, SrchSurvey.aspx) and the end user's request search (EUserSrchReq.aspx, over their own
// requests), which the first commit lacks: the menus' search entries and the home pages open them. A search by ID and by a text the summary (a survey: its request ID) contains lists the matches,
// each linking to its info page; the problem search hands its command to the problem list, as the change
// search does to the change list. With back=true (the survey page's way back) the last search runs again.
// The request searches take their fields from the designed search form (Form Design › Search Requests).
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using System.Xml;

public partial class SrchList : System.Web.UI.Page
{
    private string strTable, strId, strText, strInfo, strOwner = "";
    private string[] strHeadings, strFields;
    private XmlDocument xmlSrch;
    private Hashtable htCols = new Hashtable();

    protected void Page_Load(object sender, EventArgs e)
    {
        string strPage = Path.GetFileNameWithoutExtension(Request.Path).ToLower();
        if (strPage == "eusersrchreq") LayUtil.CheckLoginEUser(Session, Response); else LayUtil.CheckLoginUser(Session, Response);
        switch (strPage)
        {
            case "eusersrchreq":
                Set("request", "sys_request_id", "sys_problemsummary", "EReqInfo.aspx?sys_request_id=", new string[] { "Date", "Summary", "Status" }, new string[] { "sys_requestdate", "sys_problemsummary", "sys_requeststatus" });
                strOwner = "sys_eusername";
                Fields("enduserrequest");
                break;
            case "srchproblem":
                Set("problem", "sys_problem_id", "sys_problem_summary", "ProblemInfo.aspx?sys_problem_id=", new string[] { "Date", "Summary", "Assigned To" }, new string[] { "sys_problemdate", "sys_problem_summary", "sys_assignedto" });
                break;
            case "srchtask":
                Set("[action]", "sys_action_id", "actiondesc", "TaskInfo.aspx?sys_action_id=", new string[] { "Date", Application["apprequestterm"] + "", "Assigned To", "Description" }, new string[] { "sys_actiondate", "sys_request_id", "sys_username", "actiondesc" });
                break;
            case "srchsurvey":
                Set("survey", "sys_survey_id", "sys_request_id", "SurveyInfo.aspx?sys_survey_id=", new string[] { "Date", Application["apprequestterm"] + "", "Completed" }, new string[] { "sys_surveydate", "sys_request_id", "sys_completeddate" });
                break;
            default:
                Set("request", "sys_request_id", "sys_problemsummary", "ReqInfo.aspx?sys_request_id=", new string[] { "Date", "Summary", "Assigned To", "Status" }, new string[] { "sys_requestdate", "sys_problemsummary", "sys_assignedto", "sys_requeststatus" });
                Fields("request");
                break;
        }
        if (!IsPostBack && LayUtil.GetQueryString(Request, "back") == "true" && Session["SrchList" + strTable] != null)
        {
            string[] strLast = (string[])Session["SrchList" + strTable];
            tbxId.Text = strLast[0];
            tbxText.Text = strLast[1];
            Search();
        }
        LayUtil.SetFont(form1, Application);
    }

    private void Set(string table, string id, string text, string info, string[] headings, string[] fields)
    {
        strTable = table; strId = id; strText = text; strInfo = info;
        strHeadings = new string[headings.Length + 1];
        strHeadings[0] = "ID";
        headings.CopyTo(strHeadings, 1);
        strFields = fields;
    }

    /// <summary>
    /// The search form's labels and a text box for each of its fields on the table, in the form's order, in
    /// place of the ID and text boxes.
    /// </summary>
    private void Fields(string strForm)
    {
        xmlSrch = new XmlDocument();
        xmlSrch.LoadXml(FormDesignerDA.LoadSrchForm(strForm));
        foreach (DataRow dr in DataDesignDA.GetTblCol(strTable).Tables[0].Rows) htCols[dr["ColName"].ToString()] = dr["ColType"].ToString();
        foreach (XmlElement child in xmlSrch.DocumentElement.ChildNodes)
        {
            if (child.Name.StartsWith("label")) phFields.Controls.Add(new Literal { Text = " " + HttpUtility.HtmlEncode(LayUtil.RplTm(Application, child.InnerText)) + " " });
            else if (htCols[child.InnerText] != null) phFields.Controls.Add(new TextBox { ID = child.Name });
        }
        phFixed.Visible = false;
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        int nId;
        if (tbxId.Text.Trim() != "" && !int.TryParse(tbxId.Text.Trim(), out nId))
        {
            lbCount.Text = "The ID must be a number.";
            return;
        }
        Session["SrchList" + strTable] = new string[] { tbxId.Text.Trim(), tbxText.Text.Trim() };
        Search();
    }

    private void Search()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        string strWhere = " WHERE 1=1";
        if (strOwner != "")
        {
            cmd.Parameters.AddWithValue("@strOwner", Session["User"].ToString());
            strWhere += " AND " + strOwner + "=@strOwner";
        }
        if (tbxId.Text.Trim() != "")
        {
            cmd.Parameters.AddWithValue("@nId", tbxId.Text.Trim());
            strWhere += " AND " + strId + "=@nId";
        }
        if (tbxText.Text.Trim() != "")
        {
            cmd.Parameters.AddWithValue("@strText", "%" + tbxText.Text.Trim() + "%");
            strWhere += " AND " + strText + " LIKE @strText";
        }
        if (xmlSrch != null)
            foreach (XmlElement child in xmlSrch.DocumentElement.ChildNodes)
            {
                TextBox tb = phFields.FindControl(child.Name) as TextBox;
                string strVal = tb == null ? "" : tb.Text.Trim(), strType = htCols[child.InnerText] + "";
                if (strVal == "") continue;
                if (strType != "Text" && strType != "DateTime" && !LayUtil.IsNumeric(strVal))
                {
                    lbCount.Text = "You must enter a numeric value in the \"" + child.InnerText + "\" field.";
                    return;
                }
                cmd.Parameters.AddWithValue("@" + child.Name, strType == "Text" ? "%" + strVal + "%" : strVal);
                strWhere += " AND " + (strType == "DateTime" ? "DATEDIFF(D, " + child.InnerText + ", @" + child.Name + ")=0" : child.InnerText + (strType == "Text" ? " LIKE @" : "=@") + child.Name);
            }
        if (strTable == "problem")
        {
            cmd.CommandText = strWhere;
            Session["ProblemSrchCmd"] = cmd;
            Response.Redirect("UserProblem.aspx?searchsql=true");
        }
        cmd.CommandText = "SELECT * FROM " + strTable + strWhere + " ORDER BY " + strId + " DESC";
        int nCnt = RowList.Add(phList, "tblResult", LayUtilDA.GetDSCMD(cmd), strHeadings, strId, strInfo, strFields, RowList.RequestField);
        lbCount.Text = nCnt + " found";
    }
}
