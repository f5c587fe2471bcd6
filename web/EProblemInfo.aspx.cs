using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Xml;

using System.Text;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebTab;
using Infragistics.WebUI;
using Infragistics.Web.UI.GridControls;
using Infragistics.WebUI.UltraWebGrid.DocumentExport;


using Infragistics.Web.UI.DataSourceControls;

using ActiveUp.Net.Mail;
using Telerik.Web.UI;

public partial class EProblemInfo : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    public XmlDocument xmlForm = null;
    public DataSet dsOldValue = null;
    public DataSet dsTemplateValue = null; // template value
    public Hashtable htCols; //record the column and its type/size, used for generate date type variable
    public Hashtable htColSize;
    public Hashtable htCtrlNode;
    public Hashtable htStatus; //store status
    Hashtable htOpenStatus; //check if in open status, it cannot change any more.
    Hashtable htMailVal;
    Hashtable htReqVal;
    public Hashtable htChildName;
    public DataSet dsUser;
    public StringBuilder sbTxt = new StringBuilder();
    public int nLen = 150;

    List<SusPeriod> listSus = null;
    XmlDocument xmlHours;
    Hashtable htOpenHr = new Hashtable();
    Hashtable htCloseHr = new Hashtable();

    public string strClientIDs = "";
    public int nReqTypeCtrlCnt = 0;
    public Hashtable htCtrl;
    public string[] strReqTypeArray;
    public XmlElement nodeComment = null;
    public bool bShowTab = false;
    public Hashtable htTabNode = new Hashtable(); //orderid, table.
    public Hashtable htTabOrders = new Hashtable();
    public Hashtable htTabNodeWithInvIndex = new Hashtable(); // this hashtable is to notify invalid index, in Getting tabnode
    public Hashtable htTabs;
    public Hashtable htTabText;
    public Hashtable htTabName = new Hashtable();
    public Hashtable htBRVal = new Hashtable();
    public bool bRule = false;
    public Label lbCost = new Label ();  //--hidden for client 
    public bool bDelComment = false;
    public RadEditor edtProblem = new RadEditor(); //-- hidden for client
    public RadEditor edtCause = new RadEditor();//-- hidden for client
    public RadEditor edtSolution = new RadEditor();//-- hidden for client

    HtmlTableCell hdgCommCell;
    public bool HistFlag = false;//--hidden for client, using to edit rich text editor style

    private void Page_Init()
    {

    }

    protected void Page_Load(object sender, EventArgs e)
    {
         
        //=====================Clear Session===========================
        // reqclassname(scriptname), reqId, reqSetting(mail setting), 'reqcmmt' signify user is done with new problem, need to return to request.
        Session["reqclassname"] = "";
        Session["reqId"] = "";
        Session["reqSetting"] = "";
        Session["reqcmmt"] = "CommentInfo"; // when done with problem, need to return to request page

        LayUtil.CheckLoginEUser(Session, Response);

        if (!IsPostBack)
        {
            // When the "apprpclevel" application setting is anything but "true", the response is
            // ended here, before the query string is saved and before any form controls are built.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return; //only pro/ent goes here.
            }

            // This must run before the next line, which reads sys_problem_id back from ViewState
            // to build the return address for the back button.
            SaveQueryStr();
            Session["ButtonBack"] = "EProblemInfo.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"];

            //dialog window state need to be changed to hide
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
            // On a postback the page object is new, so bRule and htBRVal are restored from
            // ViewState, where they were stored on an earlier request.
            if (this.ViewState["bRule"] != null)
            {
                if (this.ViewState["bRule"].ToString() == "true")
                {
                    bRule = true;
                }
            }
            if (this.ViewState["htBRVal"] != null)
            {
                htBRVal = (Hashtable)this.ViewState["htBRVal"];
            }
        }
        
        // MyInit runs on both the first load and every postback, so the form's controls are
        // rebuilt from the layout XML on each request.
        MyInit();
    }

    /// <summary>
    /// Copies the query string parameters into ViewState, so later postbacks read them from
    /// ViewState and not from the query string.
    /// </summary>
    private void SaveQueryStr()
    {
        this.ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        this.ViewState["sys_mail_id"] = LayUtil.GetQueryString(Request, "sys_mail_id");
        this.ViewState["field"] = LayUtil.GetQueryString(Request, "field");
        this.ViewState["from"] = LayUtil.GetQueryString(Request, "from");
        this.ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        this.ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        this.ViewState["newfromreq"] = LayUtil.GetQueryString(Request, "newfromreq");
    }

    /// <summary>
    /// The order of steps matters. The layout XML must be loaded before LoadVal and LoadCtrlInfo
    /// read it. LoadVal must fill the old values before LoadSus reads them through GetValue.
    /// Control info must be gathered before LoadCtrl builds the controls.
    /// </summary>
    private void MyInit()
    {
        string strProblemId = "";
        if (this.ViewState["sys_problem_id"] != null)
        {
            strProblemId = this.ViewState["sys_problem_id"].ToString();
        }

        // htOpenStatus is an instance field, so it is null at the start of each request and this
        // block runs once per MyInit call. Hashtable.Add throws if the open-status list holds the
        // same ID twice.
        if (htOpenStatus == null)
        {
            htOpenStatus = new Hashtable();
            DataSet dsOpenStatus = ProblemDA.GetOpenStatus();
            if (dsOpenStatus != null && dsOpenStatus.Tables.Count > 0)
            {
                foreach (DataRow dr in dsOpenStatus.Tables[0].Rows)
                {
                    htOpenStatus.Add(dr["sys_problem_status_ID"].ToString(), "true");
                }
            }
        }

        if (strProblemId != "")//edit view
        {
            DataSet ds = ProblemDA.GetProblemFullInfoById(strProblemId);
            // If no row is found, a message is shown and MyInit returns at once, so the form XML,
            // status list and controls are not loaded.
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                ShowMsg("Couldn't find this Problem");
                return;
            }

            string strStatus = ds.Tables[0].Rows[0]["sys_problem_status"].ToString();


            // A status ID that is missing from the open set counts as closed. For example, with
            // open IDs {"1","2"} and status "5", the form is locked when applockusercloseproblem
            // is "true". textChgAllowed passes that flag on to the page.
            if (htOpenStatus[strStatus] == null && Application["applockusercloseproblem"].ToString() == "true")//this problem is closed/resolved, it cannot be changed.
            {
                bAllowChange = false;
                textChgAllowed.Text = "false";
            }
        }


        //get layout xml/picture
        string strFormXML;
        DataSet dsForm;
        // A form saved for the current user takes priority over the shared "problem" form. For the
        // user's form, the XML comes from the first row.
        if (FormDesignerDA.ExistUserProblemForm(Session["User"].ToString()))
        {
            dsForm = FormDesignerDA.GetUserProblemForm(Session["User"].ToString());
            strFormXML = dsForm.Tables[0].Rows[0]["formxml"].ToString();
        }
        else
        {
            strFormXML = FormDesignerDA.LoadFormXMLFromDB("problem");
        }

        xmlForm = new XmlDocument();
        // An empty form string leaves xmlForm with no DocumentElement.
        if (strFormXML != "")
        {
            xmlForm.LoadXml(strFormXML);
        }

        //========status
        DataSet dsStatus = LibProblemStatusDA.GetStatusList("");
        // Maps each status ID to its display name. Add throws on a duplicate ID.
        htStatus = new Hashtable();
        if (dsStatus != null && dsStatus.Tables.Count > 0)
        {
            foreach (DataRow dr in dsStatus.Tables[0].Rows)
            {
                htStatus.Add( dr["sys_problem_status_id"].ToString(),  dr["sys_problem_status"].ToString());
            }
        }


        dsUser = UserDA.GetEUserInfo(Session["User"].ToString());

        // Values and suspension periods are loaded only when a problem ID is present. In a
        // new-problem view, dsOldValue stays null.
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
        // Every lookup table is recreated, so each call rebuilds them wholly from xmlForm.
        nReqTypeCtrlCnt = 0;
        htCtrl = new Hashtable();
        htCtrlNode = new Hashtable();
        htChildName = new Hashtable();
        htTabNode = new Hashtable();

        htTabNodeWithInvIndex = new Hashtable();
        int nInv = 0;

        foreach (XmlElement nodeChild in xmlForm.DocumentElement.ChildNodes)
        {

            //sys_requesttype_id should match the tabsize (sys_formtype) used for each Dynamic Ctrl
            if (nodeChild.InnerText == "sys_requesttype_id")
            {
                nReqTypeCtrlCnt += 1;
            }

            // Elements whose names start with "field" or "sys_" (in any case) are indexed by their
            // inner text, which is the column name. For example, an element named Field12 with
            // text "priority" gives htChildName["priority"] = "Field12". A later element with the
            // same text overwrites the earlier one.
            if (nodeChild.Name.Length >= 5 && nodeChild.Name.Substring(0, 5).ToLower() == "field" ||
                ( nodeChild.Name.Length >= 4 && nodeChild.Name.Substring(0,4).ToLower() == "sys_"))
            {
                htChildName[nodeChild.InnerText] = nodeChild.Name;
                htCtrl[nodeChild.InnerText] = "true";
                htCtrlNode[nodeChild.InnerText] = nodeChild;
            }
            //===for tab
            if (LayUtil.GetAttribute(nodeChild, "ontab") == "true")
            {
                bShowTab = true;
                string strOrder = LayUtil.GetAttribute(nodeChild, "ontaborder");
                if (strOrder != "")
                {
                    if (htTabNode[strOrder] == null)
                    {
                        htTabNode[strOrder] = nodeChild;
                    }
                    else //if there're 2 controls with same order problem
                    {
                        nInv++;
                        htTabNodeWithInvIndex[nInv.ToString()] = nodeChild;
                    }
                }
            }
        }

        //Push objects with Invalid index (same index with other control) to the next available index
        if (nInv > 0)
        {
            // Hashtable enumeration order is unspecified, so displaced elements may take free
            // slots in an order that differs from their order in the layout.
            foreach (string stristr in htTabNodeWithInvIndex.Keys)
            {
                // The keys are strings, as those set from ontaborder; each displaced node goes to
                // the first free order from 0, up to 100 slots.
                for (int i = 0; i < 100; i++)
                {
                    // For example, with orders "0", "1" and "3" taken, a displaced element goes to
                    // "2". If slots 0 to 99 are all taken, it is not placed at all.
                    if (htTabNode[i.ToString()] == null)
                    {
                        htTabNode[i.ToString()] = htTabNodeWithInvIndex[stristr];
                        break;
                    }
                }
            }
        }


        //record col type
        string strTblName = "problem";
        // Records each column's type and size for the problem table. A repeated column name keeps
        // the last row's values.
        htCols = new Hashtable();
        htColSize = new Hashtable();
        DataSet ds = DataDesignDA.GetTblCol(strTblName);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                htCols[dr["ColName"].ToString()] = dr["ColType"].ToString();
                htColSize[dr["ColName"].ToString()] = dr["ColSize"].ToString();
            }
        }


    }


    /// <summary>
    /// Builds one SELECT that returns every column of the problem row, plus one scalar subquery
    /// column for each layout element that is shown from another table. The result lands in
    /// dsOldValue.
    /// </summary>
    private void LoadVal()
    {
        if (xmlForm.DocumentElement == null)
        {
            return;
        }

        string maintblName = "problem";
        string strSQL = "SELECT [" + maintblName + "].* ";
        //==================query displaytable field====================
        foreach (XmlElement nodeChild in xmlForm.DocumentElement.ChildNodes)
        {
            string strTable = nodeChild.GetAttribute("displaytable");
            string strTableLink = nodeChild.GetAttribute("displaytablelink");
            string strMasterTableLink = nodeChild.GetAttribute("mastertablelink");
            // Elements with no displaytable, or whose displaytable is the problem table itself,
            // are already covered by problem.*.
            if (strTable != "" && strTable != maintblName)
            {
                string strAs = nodeChild.InnerText;
                // Both assignedto and loggedby link to the user table with the same column names.
                // The aliases keep their forename and surname columns apart in the result.
                if (nodeChild.InnerText == "sys_forename" && strTable == "user")
                {
                    if (strMasterTableLink == "sys_assignedto")
                    {
                        strAs = "assignedto_forename";
                    }
                    else if (strMasterTableLink == "sys_loggedby")
                    {
                        strAs = "loggedby_forename";
                    }
                }

                if (nodeChild.InnerText == "sys_surname" && strTable == "user")
                {
                    if (strMasterTableLink == "sys_assignedto")
                    {
                        strAs = "assignedto_surname";
                    }
                    else if (strMasterTableLink == "sys_loggedby")
                    {
                        strAs = "loggedby_surname";
                    }
                }

                // For example, text sys_forename, displaytable "user", displaytablelink
                // sys_user_id and mastertablelink sys_assignedto give ", (SELECT sys_forename FROM
                // [user] WHERE [user].sys_user_id=[problem].sys_assignedto) AS
                // assignedto_forename". Each subquery must yield at most one row.
                strSQL = strSQL + ", (SELECT " + nodeChild.InnerText + " FROM [" + strTable + "] WHERE [" + strTable + "]." + strTableLink + "=[" + maintblName + "]." + strMasterTableLink + ") AS " + strAs;
            }
        }
        //=======================quey value===============================================
        strSQL = strSQL + " FROM [" + maintblName + "]";

        // Under standard SQL null comparison, "= Null" matches no rows. The result then carries
        // the columns but no data.
        if (this.ViewState["sys_problem_id"] == null || this.ViewState["sys_problem_id"].ToString() == "") //new problem
        {
            strSQL += " WHERE sys_problem_id = Null";
        }
        else
        {
            // Single quotes in the ID are doubled so that they stay inside the SQL string literal.
            strSQL = strSQL + " WHERE sys_problem_id='" + this.ViewState["sys_problem_id"].ToString().Replace("'", "''") + "'";
        }
        dsOldValue = LayUtilDA.GetDSSQL(strSQL);


    }


    private void SetCtrlAtt(Control ctrl)
    {

    }      
    
}
