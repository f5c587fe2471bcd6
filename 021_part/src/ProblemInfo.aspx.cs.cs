/*
 * Code-behind for a page that shows one problem record. On every request it checks the login, and
 * on the first request it also gates on the "apprpclevel" setting and copies query-string values
 * into ViewState. MyInit then builds status lookups, picks the user's own form layout or the
 * default "problem" layout, and loads the stored row when a problem id exists. It then fills the
 * control hashtables from that layout. SaveQueryStr must run before MyInit, and LoadCtrlInfo needs
 * xmlForm to be loaded first.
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
using System.Xml;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.UltraChart.Data.Series;
using Telerik.Web.UI;

public partial class ProblemInfo : System.Web.UI.Page
{
    /// <summary>
    /// Form layout. Each child of the root element describes one field: its InnerText is a column
    /// name, and its attributes hold tab placement and display-table joins. MyInit rebuilds it on
    /// every request.
    /// </summary>
    public XmlDocument xmlForm = new XmlDocument();
    /// <summary>
    /// Filled by LoadVal with the problem row and one extra aliased column per joined display
    /// field.
    /// </summary>
    public DataSet dsOldValue = new DataSet();
    public DataSet dsTemplateValue = new DataSet();
    /// <summary>
    /// Maps each column of the "problem" table to its type name; htColSize maps the same names to
    /// sizes.
    /// </summary>
    public Hashtable htCols = new Hashtable();
    public Hashtable htColSize = new Hashtable();
    /// <summary>
    /// Maps status id to status name, so a stored id can be shown as text.
    /// </summary>
    public Hashtable htStatus = new Hashtable();
    /// <summary>
    /// Holds the ids of open statuses, each mapped to "true". MyInit builds it only while it is
    /// null.
    /// </summary>
    private Hashtable htOpenStatus;
    private Hashtable htMailVal = null;
    private Hashtable htReqVal = null;
    /// <summary>
    /// Maps a column name to the element name of the form node bound to it.
    /// </summary>
    public Hashtable htChildName = new Hashtable();
    public DataSet dsUser = new DataSet();
    public string strClientIDs = "";
    public Label lbCost;
    private void Page_Init()
    {


    }
    protected void Page_Load(object sender, EventArgs e)
    {
        Session["reqclassname"] = "";
        Session["reqId"] = "";
        Session["reqSetting"] = "";
        Session["reqcmmt"] = "CommentInfo";
        Session["MngEndUser"] = "MngEuser";
        // The login check runs before any setting, ViewState or database work.
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            // First request only: unless the setting is exactly "true", the response ends and
            // nothing is rendered.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }
            SaveQueryStr();
            // Built from the ViewState value that SaveQueryStr has just stored, so the two calls
            // must stay in this order.
            Session["ButtonBack"] = "ProblemInfo.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogEsc.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogComComfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            LayUtil.SetFont(dialogEsc, Application);
            LayUtil.SetFont(dialogMsg, Application);
            LayUtil.SetFont(dialogComComfirm, Application);
            LayUtil.SetFont(dialogDelConfirm, Application);
        }
        else
        {
            // On postback, rule state kept in ViewState is restored before MyInit runs.
            if (this.ViewState["bRule"] != null && this.ViewState["bRule"].ToString() == "true")
            {
                this.bRule = true;
            }
            if (this.ViewState["htBRVal"] != null)
            {
                this.htBRVal = (Hashtable)this.ViewState["htBRVal"];
            }

        }
        Session["dtPrbDateID"] = "";
        MyInit();
    }
    /// <summary>
    /// Only called on the first request. Later code reads these seven parameters from ViewState,
    /// not from Request.
    /// </summary>
    private void SaveQueryStr()
    {
        // save from query string to a column
        this.ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        this.ViewState["sys_mail_id"] = LayUtil.GetQueryString(Request, "sys_mail_id");
        this.ViewState["field"] = LayUtil.GetQueryString(Request, "field");
        this.ViewState["from"] = LayUtil.GetQueryString(Request, "from");
        this.ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        this.ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        this.ViewState["newfromreq"] = LayUtil.GetQueryString(Request, "newfromreq");
    }

    private void MyInit()
    {

        // An empty id means no stored problem, so the existence check and the lock check are
        // skipped.
        string sProblemId = "";
        if (this.ViewState["sys_problem_id"] != null)
        {
            sProblemId = this.ViewState["sys_problem_id"].ToString();
        }
        // get whether the problem status is open or not
        if (htOpenStatus == null)
        {
            htOpenStatus = new Hashtable();
            DataSet ds = ProblemDA.GetOpenStatus();

            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Hashtable.Add throws if GetOpenStatus returns the same status id twice.
                    htOpenStatus.Add(row["sys_problem_status_ID"].ToString(), "true");
                }
            }
        }
        if (sProblemId != "")
        {
            DataSet probInfoDs = ProblemDA.GetProblemFullInfoById(sProblemId);
            // A missing row shows a message and returns, so the form layout and controls are never
            // loaded.
            if (probInfoDs == null || probInfoDs.Tables.Count <= 0 || probInfoDs.Tables[0].Rows.Count <= 0)
            {
                ShowMsg("Couldn't find this Problem");
                return;
            }

            string sStatusID = probInfoDs.Tables[0].Rows[0]["sys_problem_status"].ToString();
            // A status absent from htOpenStatus counts as closed. Editing is locked only when the
            // application setting is also "true", and textChgAllowed carries that "false" to the
            // page.
            if (htOpenStatus[sStatusID] == null && Application["applockusercloseproblem"].ToString() == "true")
            {
                bAllowChange = false;
                this.textChgAllowed.Text = "false";
            }
        }
        // load display control setting from db
        string sFormXML = "";
        // A per-user form layout takes precedence over the shared "problem" layout.
        if (FormDesignerDA.ExistUserProblemForm(Session["User"].ToString()))
        {
            DataSet ds = FormDesignerDA.GetUserProblemForm(Session["User"].ToString());
            sFormXML = ds.Tables[0].Rows[0]["formxml"].ToString();
        }
        else
        {
            sFormXML = FormDesignerDA.LoadFormXMLFromDB("problem");
        }
        xmlForm = new XmlDocument();
        // Empty XML leaves xmlForm without a DocumentElement, and LoadVal then returns without
        // querying.
        if (sFormXML != "")
        {
            xmlForm.LoadXml(sFormXML);
        }
        // load status for translate the value of status field value to status name and show in grid
        DataSet statusDs = LibProblemStatusDA.GetStatusList("");
        htStatus = new Hashtable();
        if (statusDs != null && statusDs.Tables.Count > 0)
        {
            foreach (DataRow row in statusDs.Tables[0].Rows)
            {
                // Add throws on a duplicate status id, just as in the open-status loop.
                htStatus.Add(row["sys_problem_status_id"].ToString(), row["sys_problem_status"].ToString());
            }
        }
        dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        // The stored row is loaded only for an existing problem. LoadSus receives the id and
        // problem date read through GetValue.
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
    /// <summary>
    /// Clears and refills every control lookup from xmlForm, then reloads column metadata, so
    /// calling it twice gives the same state.
    /// </summary>
    private void LoadCtrlInfo()
    {
        nReqTypeCtrlCnt = 0;
        htCtrl = new Hashtable();
        htCtrlNode = new Hashtable();
        htChildName = new Hashtable();
        htTabNode = new Hashtable();
        htTabNodeWithInvIndex = new Hashtable();
        int iIndex = 0;
        foreach (XmlElement node in this.xmlForm.DocumentElement.ChildNodes)
        {
            if (node.InnerText == "sys_requesttype_id")
            {
                nReqTypeCtrlCnt++;
            }
            // Only nodes whose element name starts with "field" or "sys_" in any case are mapped,
            // e.g. "Field3" but not "label1". Because entries are keyed by column, a later node
            // bound to the same column overwrites an earlier one.
            if ((node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "field") || (node.Name.Length >= 4 && node.Name.Substring(0, 4).ToLower() == "sys_"))
            {
                htChildName[node.InnerText] = node.Name;
                htCtrl[node.InnerText] = "true";
                htCtrlNode[node.InnerText] = node;
            }
            // Any node flagged ontab turns tabs on, but only nodes with a non-empty ontaborder get
            // a slot. The first node with a given order keeps it, and later collisions are queued
            // under keys "1", "2", and so on.
            if (LayUtil.GetAttribute(node, "ontab") == "true")
            {
                bShowTab = true;
                string sOrderNum = LayUtil.GetAttribute(node, "ontaborder");
                if (sOrderNum != "")
                {
                    if (htTabNode[sOrderNum] == null)
                    {
                        htTabNode[sOrderNum] = node;
                    }
                    else
                    {
                        iIndex++;
                        htTabNodeWithInvIndex[iIndex.ToString()] = node;
                    }
                }
            }
        }
        // Each queued node takes the lowest free slot from 0 to 99. With orders "0", "0", "2", the
        // second "0" lands in slot "1". Hashtable key order is not insertion order, so queued
        // nodes may be placed in any order.
        if (iIndex > 0)
        {
            foreach (string sOrder in htTabNodeWithInvIndex.Keys)
            {
                for (int i = 0; i < 100; i++)
                {
                    if (htTabNode[i.ToString()] == null)
                    {
                        htTabNode[i.ToString()] = htTabNodeWithInvIndex[sOrder];
                        break;
                    }
                }
            }
        }
        string sTableName = "problem";
        htCols = new Hashtable();
        htColSize = new Hashtable();
        // Column names, types and sizes of the "problem" table come from the data-design metadata.
        DataSet ds = DataDesignDA.GetTblCol(sTableName);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                htCols[row["ColName"].ToString()] = row["ColType"].ToString();
                htColSize[row["ColName"].ToString()] = row["ColSize"].ToString();
            }
        }

    }
    /// <summary>
    /// Builds one SELECT on problem with a correlated subquery per node that has a foreign
    /// displaytable. For example, a node with InnerText sys_forename, displaytable user and
    /// mastertablelink sys_assignedto adds "(SELECT sys_forename FROM [user] WHERE
    /// [user].&lt;displaytablelink&gt;=[problem].sys_assignedto) AS assignedto_forename".
    /// </summary>
    private void LoadVal()
    {

        if (xmlForm.DocumentElement == null) return;
        string sSql = "";
        string sTbName = "problem";

        sSql = "SELECT [" + sTbName + "].* ";
        foreach (XmlElement node in this.xmlForm.DocumentElement.ChildNodes)
        {
            string sDisplayTable = node.GetAttribute("displaytable");
            string sDisplayTableLink = node.GetAttribute("displaytablelink");
            string sMasterTableLink = node.GetAttribute("mastertablelink");
            if (sDisplayTable != "" && sDisplayTable != sTbName)
            {
                string sDisplayColName = node.InnerText;
                // Forename and surname can be joined from user both for the assignee and for the
                // logger, so aliases keep the two columns apart.
                if (node.InnerText == "sys_forename")
                {
                    if (sDisplayTable == "user")
                    {
                        if (sMasterTableLink == "sys_assignedto")
                        {
                            sDisplayColName = "assignedto_forename";
                        }
                        else if (sMasterTableLink == "sys_loggedby")
                        {
                            sDisplayColName = "loggedby_forename";
                        }
                    }
                }
                if (node.InnerText == "sys_surname")
                {
                    if (sDisplayTable == "user")
                    {
                        if (sMasterTableLink == "sys_assignedto")
                        {
                            sDisplayColName = "assignedto_surname";
                        }
                        else if (sMasterTableLink == "sys_loggedby")
                        {
                            sDisplayColName = "loggedby_surname";
                        }
                    }
                }
                sSql = sSql + ", (SELECT " + node.InnerText + " FROM [" + sDisplayTable + "] WHERE [" + sDisplayTable + "]." + sDisplayTableLink + "=[" + sTbName + "]." + sMasterTableLink + ") AS " + sDisplayColName;
            }
        }
        sSql = sSql + " FROM [" + sTbName + "]";
        if (this.ViewState["sys_problem_id"] == null || this.ViewState["sys_problem_id"].ToString() == "")
        {
            // Under standard SQL null comparison, "= Null" matches no row, so the result has
            // columns but no data.
            sSql = sSql + " WHERE sys_problem_id = Null";
        }
        else
        {
            // Single quotes in the id are doubled so the value stays inside the string literal.
            sSql = sSql + " WHERE sys_problem_id='" + this.ViewState["sys_problem_id"].ToString().Replace("'", "''") + "'";
        }

        dsOldValue = LayUtilDA.GetDSSQL(sSql);

    }
    private void SetCtrlAtt(Control ctrl)
    {
    }
}
