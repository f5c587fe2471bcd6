/*
 * Loads the data the problem page builds its controls from. Page_Load checks the login. On the
 * first request it copies query-string values into ViewState and hides the dialogs; on postback it
 * restores rule state from ViewState. Each request that gets past these checks then runs MyInit.
 * MyInit reads open statuses and the current problem, picks the user's own problem form XML or the
 * shared one, and fills the status and user data. It runs LoadVal and LoadSus when a problem id is
 * set, then CheckTabSize, LoadCtrlInfo and LoadCtrl, so the form nodes both index the controls and
 * shape the SELECT for the problem row.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Xml;
using System.Web.Mail;
using System.Net.Mail;
using Telerik.Web.UI;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.DataSourceControls;
using System.Collections.Generic;

public partial class ProblemInfo : System.Web.UI.Page
{
    /// <summary>
    /// Parsed form layout; each child element describes one control, and its inner text names the
    /// column it shows.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Result of LoadVal: the problem row plus one extra column per control whose displaytable is
    /// another table.
    /// </summary>
    public DataSet dsOldValue;
    public DataSet dsTemplateValue;
    public Hashtable htCols;
    public Hashtable htColSize;
    public Hashtable htCtrlNode;
    /// <summary>
    /// Status id to status name, rebuilt by MyInit on every request.
    /// </summary>
    public Hashtable htStatus;
    /// <summary>
    /// Set of status ids counted as open; an id missing from it marks a closed problem.
    /// </summary>
    Hashtable htOpenStatus;
    Hashtable htMailVal;
    Hashtable htReqVal;
    /// <summary>
    /// Column name to the form node's element name, filled by LoadCtrlInfo for "field" and "sys_"
    /// nodes.
    /// </summary>
    public Hashtable htChildName;
    public DataSet dsUser;
    public StringBuilder sbTxt;
    public int nLen;
    List<SusPeriod> listSus;
    XmlDocument xmlHours;
    Hashtable htOpenHr;
    Hashtable htCloseHr;
    public string strClientIDs;
    public int nReqTypeCtrlCnt;
    public Hashtable htCtrl;
    public string[] strReqTypeArray;
    public XmlElement nodeComment;
    public bool bShowTab;
    public Hashtable htTabNode;
    /// <summary>
    /// Tab order key, as a string, to the form node shown at that position.
    /// </summary>
    public Hashtable htTabOrders;
    /// <summary>
    /// Nodes whose ontaborder was already taken, keyed "1", "2", ... in the order they were met.
    /// </summary>
    public Hashtable htTabNodeWithInvIndex;
    public Hashtable htTabs;
    public Hashtable htTabText;
    public Hashtable htTabName;
    public Hashtable htBRVal;
    public bool bRule;
    public Label lbCost;
    public bool bDelComment;
    public bool HistFlag = false;

    HtmlTableCell hdgCommCell;

    private void Page_Init()
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // These Session values are reset on every request, postbacks included, before any other
        // code reads them.
        Session["reqclassname"] = "";
        Session["reqId"] = ""; 
        Session["reqSetting"] = "";
        //for edtProblem, edtCause, edtSolution
        Session["reqcmmt"] = "CommentInfo";
        Session["MngEndUser"] = "MngEuser"; // for saving contact name directly

        // The login check runs before anything else, on postbacks as well as first loads.
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            
            // On a first load the page stops here unless this application setting is exactly
            // "true"; Response.End ends the request, so MyInit never runs.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }
            
            // Query values go into ViewState on the first load only, so postbacks keep the ids
            // they started with; this must run before MyInit, which reads sys_problem_id from
            // ViewState.
            SaveQueryStr();
            Session["ButtonBack"] = "ProblemInfo.aspx?sys_problem_id=" + ViewState["sys_problem_id"];

            dialogMsg.WindowState = DialogWindowState.Hidden;
            dialogEsc.WindowState = DialogWindowState.Hidden;
            dialogComComfirm.WindowState = DialogWindowState.Hidden;
            dialogDelConfirm.WindowState = DialogWindowState.Hidden;

            LayUtil.SetFont(dialogEsc, Application);
            LayUtil.SetFont(dialogMsg, Application);
            LayUtil.SetFont(dialogComComfirm, Application);
            LayUtil.SetFont(dialogDelConfirm, Application);
        }
        else
        {
            // bRule and htBRVal live in ViewState across postbacks; on a first load they keep
            // their defaults.
            if (ViewState["bRule"] != null && ViewState["bRule"].ToString() == "true")
            {
                bRule = true;
            }
            if (ViewState["htBRVal"] != null)
            {
                htBRVal = (Hashtable)ViewState["htBRVal"];
            }
        }

        Session["dtPrbDateID"] = "";

        // Runs on both first loads and postbacks, so the form and controls are rebuilt on every
        // request.
        MyInit();
    }

    private void SaveQueryStr()
    {
        ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        ViewState["sys_mail_id"] = LayUtil.GetQueryString(Request, "sys_mail_id");
        ViewState["field"] = LayUtil.GetQueryString(Request, "field");
        ViewState["from"] = LayUtil.GetQueryString(Request, "from");
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        ViewState["newfromreq"] = LayUtil.GetQueryString(Request, "newfromreq");
    }

    private void MyInit()
    {
        string sReq = "";

        if (ViewState["sys_problem_id"] != null)
        {
            sReq = ViewState["sys_problem_id"].ToString();
        }

        // A new page object serves each request, so this set is rebuilt every time; Hashtable.Add
        // throws if the query returns the same status id twice.
        if (htOpenStatus == null)
        {
            htOpenStatus = new Hashtable();
            DataSet ds = ProblemDA.GetOpenStatus();
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    htOpenStatus.Add(row["sys_problem_status_ID"].ToString(), "true");
                }
            }
        }

        if (sReq != "")
        {
            DataSet dsReq = ProblemDA.GetProblemFullInfoById(sReq);
            if (dsReq == null || dsReq.Tables.Count <= 0 || dsReq.Tables[0].Rows.Count <= 0)
            {
                ShowMsg("Couldn't find this Problem");
                return;
            }

            string sStatus = dsReq.Tables[0].Rows[0]["sys_problem_status"].ToString();

            // A problem is locked only when its status is not open and the application setting is
            // "true"; textChgAllowed carries that flag to the page.
            if (htOpenStatus[sStatus] == null && Application["applockusercloseproblem"].ToString() == "true")
            {
                bAllowChange = false;
                textChgAllowed.Text = "false";
            }
        }

        string sFormXML = "";

        // A form saved for this user wins over the shared "problem" form.
        if (FormDesignerDA.ExistUserProblemForm(Session["User"].ToString()))
        {
            DataSet dsForm = FormDesignerDA.GetUserProblemForm(Session["User"].ToString());
            sFormXML = dsForm.Tables[0].Rows[0]["formxml"].ToString();
        }
        else
        {
            sFormXML = FormDesignerDA.LoadFormXMLFromDB("problem");
        }

        xmlForm = new XmlDocument();
        // With no form XML, xmlForm stays empty and DocumentElement is null, so LoadVal returns
        // early and LoadCtrlInfo indexes no nodes.
        if (sFormXML != "")
        {
            xmlForm.LoadXml(sFormXML);
        }

        // load status list
        DataSet dsStatus = LibProblemStatusDA.GetStatusList("");

        htStatus = new Hashtable();

        if (dsStatus != null && dsStatus.Tables.Count > 0)
        {
            foreach (DataRow row in dsStatus.Tables[0].Rows)
            {
                htStatus.Add(row["sys_problem_status_id"].ToString(), row["sys_problem_status"].ToString());
            }
        }

        dsUser = UserDA.GetUserInfo(Session["User"].ToString());

        // LoadVal must come before LoadSus, which is passed the problem id and date read through
        // GetValue.
        if (this.ViewState["sys_problem_id"] != null && this.ViewState["sys_problem_id"].ToString() != "")
        {
            LoadVal();
            LoadSus("", GetValue("sys_problem_id"), GetValue("sys_problemdate"));
        }

        CheckTabSize();
        LoadCtrlInfo();
        LoadCtrl();

        LayUtil.SetFont(dialogEsc, Application);
        LayUtil.SetFont(dialogMsg, Application);
        LayUtil.SetFont(dialogComComfirm, Application);
        LayUtil.SetFont(dialogDelConfirm, Application);
    }

    private void LoadCtrlInfo()
    {
        nReqTypeCtrlCnt = 0;

        htCtrl = new Hashtable();
        htCtrlNode = new Hashtable();
        htChildName = new Hashtable();

        htTabNode = new Hashtable();
        htTabNodeWithInvIndex = new Hashtable();  // handle tab with invlid index

        int nInvIndex = 0;

        if (xmlForm.DocumentElement != null)
        foreach (XmlElement ctrlNode in xmlForm.DocumentElement.ChildNodes)
        {
            if (ctrlNode.InnerText == "sys_requesttype_id")
            {
                nReqTypeCtrlCnt++;
            }

            // The prefix test ignores case, so "Field12", "FIELD3" and "Sys_status" all match;
            // only these nodes are indexed by their column name, and a later node for the same
            // column replaces an earlier one.
            if ((ctrlNode.Name.Length >= 5 && ctrlNode.Name.Substring(0, 5).ToLower() == "field") ||
                (ctrlNode.Name.Length >= 4 && ctrlNode.Name.Substring(0, 4).ToLower() == "sys_"))
            {
                htChildName[ctrlNode.InnerText] = ctrlNode.Name;
                htCtrl[ctrlNode.InnerText] = "true";
                htCtrlNode[ctrlNode.InnerText] = ctrlNode; // fill in htCtrlNode
            }

            // A tab node with an empty ontaborder is skipped. The first node with a given order
            // keeps that key; a repeat goes to htTabNodeWithInvIndex to be given a free key below.
            if (LayUtil.GetAttribute(ctrlNode, "ontab") == "true")
            {
                bShowTab = true;
                string sValue = LayUtil.GetAttribute(ctrlNode, "ontaborder");
                if (sValue != "")
                {
                    if (htTabNode[sValue] == null)
                    {
                        htTabNode[sValue] = ctrlNode;
                    }
                    else
                    {
                        nInvIndex++;
                        htTabNodeWithInvIndex[nInvIndex.ToString()] = ctrlNode;
                    }
                }
            }
        }

        if (nInvIndex > 0)
        {
            // order tabs with invlid index
            foreach (string id in htTabNodeWithInvIndex.Keys)
            {
                // Each duplicate takes the lowest free order key from "0" to "99", a string as
                // those set above; Hashtable order decides which duplicate gets which key, and a
                // node finding no free key is left off the tabs.
                for (int i = 0; i < 100; i++)
                {
                    if (htTabNode[i.ToString()] == null)
                    {
                        htTabNode[i.ToString()] = htTabNodeWithInvIndex[id];
                        break;
                    }
                }
            }
        }

        string sTable = "problem";

        htCols = new Hashtable();
        htColSize = new Hashtable();

        DataSet dsCols = DataDesignDA.GetTblCol(sTable);
        if (dsCols != null && dsCols.Tables.Count > 0)
        {
            foreach (DataRow row in dsCols.Tables[0].Rows)
            {
                // Column name to SQL type and size for the problem table; a repeated name keeps
                // the last row's values.
                htCols[row["ColName"].ToString()] = row["ColType"].ToString();
                htColSize[row["ColName"].ToString()] = row["ColSize"].ToString();
            }
        }
    }

    private void LoadVal()
    {
        if (xmlForm.DocumentElement == null)
        {
            return;
        }
        string sTable = "problem";
        string sSQL = "SELECT [" + sTable + "].* ";

        foreach (XmlElement ctrlNode in xmlForm.DocumentElement.ChildNodes)
        {
            string sDisTable = ctrlNode.GetAttribute("displaytable");
            string sDisLink = ctrlNode.GetAttribute("displaytablelink");
            string sMasLink = ctrlNode.GetAttribute("mastertablelink");

            // Each control shown from another table adds a scalar subquery. For example, node
            // "sys_forename" with displaytable "user", displaytablelink "sys_user_id" and
            // mastertablelink "sys_assignedto" adds ", (SELECT [sys_forename] FROM [user] WHERE
            // [user].[sys_user_id]=[problem].[sys_assignedto]) AS [assignedto_forename]". Each
            // subquery stands for a single value, so its link should match at most one row.
            if (sDisTable != "" && sDisTable != sTable)
            {
                string sDisField = ctrlNode.InnerText;

                // Forename and surname can each be shown for the assignee and for the logger, so
                // they get distinct aliases; otherwise both would come back under the same column
                // name.
                if (ctrlNode.InnerText == "sys_forename" && sDisTable == "user")
                {
                    if (sMasLink == "sys_assignedto")
                    {
                        sDisField = "assignedto_forename";
                    }
                    else if (sMasLink == "sys_loggedby")
                    {
                        sDisField = "loggedby_forename";
                    }
                }

                if (ctrlNode.InnerText == "sys_surname" && sDisTable == "user")
                {
                    if (sMasLink == "sys_assignedto")
                    {
                        sDisField = "assignedto_surname";
                    }
                    else if (sMasLink == "sys_loggedby")
                    {
                        sDisField = "loggedby_surname";
                    }
                }

                sSQL = sSQL + ", (SELECT " + QuoteName(ctrlNode.InnerText) + " FROM " +
                    QuoteName(sDisTable) + " WHERE " + QuoteName(sDisTable) + "." + QuoteName(sDisLink) + "=" +
                    QuoteName(sTable) + "." + QuoteName(sMasLink) + ") AS " + QuoteName(sDisField);
            }
        }

        sSQL = sSQL + " FROM [" + sTable + "]";

        if (this.ViewState["sys_problem_id"] == null ||
            this.ViewState["sys_problem_id"].ToString() == "")
        {
            // MyInit calls LoadVal only when an id is set, so this branch is not reached from
            // there.
            sSQL += " WHERE sys_problem_id = Null";
        }
        else
        {
            // Doubling single quotes keeps the id inside the literal: O'Neil becomes 'O''Neil'.
            sSQL = sSQL + " WHERE sys_problem_id='" + this.ViewState["sys_problem_id"].ToString().Replace("'", "''") + "'";
        }
        dsOldValue = LayUtilDA.GetDSSQL(sSQL);
    }

    private static string QuoteName(string sName)
    {
        // Brackets delimit the name and any "]" inside it is doubled, so "a]b" becomes "[a]]b]".
        return "[" + (sName ?? "").Replace("]", "]]") + "]";
    }

    private void SetCtrlAtt(System.Web.UI.Control ctrl)
    {
       
    }

}
