/*
 * Shows an end user's form for one request record, built from the request class's form XML.
 * Page_Load turns off caching, checks the end-user login and, on first load, keeps the query
 * string in ViewState; on postback it restores the business-rule state instead. MyInit then finds
 * the request class and decides whether edits are allowed from the request's open or closed status
 * and application settings. It then parses the class's form XML, loads the stored values and
 * suspension periods, and builds control metadata and then the controls. xmlForm must be loaded
 * before LoadVal and LoadCtrlInfo read it, and LoadCtrlInfo must run before LoadCtrl.
 */
using System;
using System.Text;
using System.Data;
using System.Xml;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Collections;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

public partial class EReqInfo : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Parsed end-user form layout of the request class; when the class has no form XML it stays
    /// empty, so DocumentElement is null.
    /// </summary>
    public XmlDocument xmlForm;
    public String strClientIDs;
    /// <summary>
    /// Filled by LoadVal with the request's row, including extra columns pulled from display
    /// tables.
    /// </summary>
    public DataSet dsOldValue;
    public DataSet dsTemplateValue;
    /// <summary>
    /// Column type and column size of the request table, both keyed by column name.
    /// </summary>
    public Hashtable htCols;
    public Hashtable htColSize;
    /// <summary>
    /// Maps status id to status name for every status.
    /// </summary>
    public Hashtable htStatus;
    /// <summary>
    /// Set of open status ids; a status id missing from it is treated as closed.
    /// </summary>
    private Hashtable htOpenStatus;    
    /// <summary>
    /// Number of form elements whose text is sys_requesttype_id.
    /// </summary>
    public int nReqTypeCtrlCnt;
    public String strPromptMsg;
    public DataSet dsUser;
    /// <summary>
    /// htCtrl, htCtrlNode and htChildName are all keyed by an element's inner text, and hold
    /// "true", the XmlElement and the element name.
    /// </summary>
    public Hashtable htCtrl;
    public Hashtable htCtrlNode;
    public Hashtable htChildName;
    public DataSet dsLogEUser;

    public String[] strReqTypeArray;
    private List<SusPeriod> listSus;
    private XmlDocument xmlHours;
    private Hashtable htOpenHr;
    private Hashtable htCloseHr;

    public bool bShowTab;
    /// <summary>
    /// Tab-placed form nodes keyed by their ontaborder string; duplicates of an order go to
    /// htTabNodeWithInvIndex first.
    /// </summary>
    public Hashtable htTabNode;
    public Hashtable htTabOrders;
    public Hashtable htTabNodeWithInvIndex;
    public Hashtable htTabs;
    public Hashtable htTabText;
    public Hashtable htTabName;
    
    public Hashtable htBRVal;
    public bool bRule;
    public Label lbCost;
    
    public bool bDelComment;
    public StringBuilder sbTxt;
    public int nLen;

    public RadEditor edtProblem;
    public RadEditor edtSolution;
    private HtmlTableCell  hdgCommCell;
    public bool HistFlag;
    public String strCtrlArray;
    public int ctrCount;

    protected Literal txtArray;
    protected HiddenField hdnSomeField;
    protected ScriptManager ScriptManager1;
    protected HiddenField hdexpandallcomments;
    protected PlaceHolder phCtrls;
    protected Label lbMsg;
    protected ImageButton btnDel;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected Label lblRqMsg;
    protected ImageButton ImageButton1;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogRqMsg;
    protected TextBox textChgAllowed;
    protected TextBox sys_eusernameH;
    protected TextBox sys_asset_idH;
    protected TextBox sys_asset_locationH;
    protected TextBox sys_siteidH;
    protected TextBox sys_solution_idH;
    protected TextBox sys_requesttype_idH;
    protected TextBox sys_assignedtoH;
    protected TextBox sys_assignedtoanalgroupH;
    protected TextBox sys_requestparent_idH;
    protected TextBox sys_ownedbyH;
    protected TextBox ele_tabsize;
    protected TextBox textItemH;
    protected TextBox textIdH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dgAttach;
    protected Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid hdgCommntData;
    protected Infragistics.Web.UI.DataSourceControls.DataView dvMain;
    protected Infragistics.Web.UI.DataSourceControls.DataView dvDetail;
    protected Infragistics.Web.UI.DataSourceControls.WebHierarchicalDataSource hdsCommnt;
    protected HtmlGenericControl StyleArea;
    protected PlaceHolder phDG;
    protected HtmlForm form1;

    private void Page_Init()
    {
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // No-cache headers plus an expiry of -1 make the browser fetch the page again instead of
        // showing a stored copy.
        Response.CacheControl = "no-cache";
        Response.AddHeader("Pragma", "no-cache");
        Response.Expires = -1;
        LayUtil.CheckLoginEUser(Session, Response);
        if (! IsPostBack)
        {
            // The query string is read only on the first load; postbacks read the same values back
            // from ViewState.
            SaveQueryStr(); 
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogRqMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            LayUtil.SetFont(dialogMsg, Application);
            LayUtil.SetFont(dialogRqMsg, Application);
        }
        else
        {
            // bRule is kept in ViewState as the string "true", so any other value leaves it false.
            if (this.ViewState["bRule"] != null && this.ViewState["bRule"].ToString() == "true")
            {
                this.bRule = true;
            }

            if (this.ViewState["htBRVal"] != null)
            {
                this.htBRVal = (Hashtable)this.ViewState["htBRVal"];
            }
        }
        // Session["User"] must be set by this point, because calling ToString on a missing entry
        // throws.
        dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        MyInit();
    }

    private void SaveQueryStr()
    {
        this.ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        this.ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
        this.ViewState["sys_requestparent_id"] = LayUtil.GetQueryString(Request, "sys_requestparent_id");
        this.ViewState["templateid"] = LayUtil.GetQueryString(Request, "templateid");
        this.ViewState["field"] = LayUtil.GetQueryString(Request, "field");
        this.ViewState["from"] = LayUtil.GetQueryString(Request, "from");

        this.ViewState["Notes"] = LayUtil.GetQueryString(Request, "sys_notes");
        this.ViewState["RqType"] = LayUtil.GetQueryString(Request, "sys_requesttype_id");
        
        this.ViewState["FrmGen"] = LayUtil.GetQueryString(Request, "DynamicFrm");
        
        // The requested type goes into RqType, while sys_requesttype_id starts empty.
        this.ViewState["sys_requesttype_id"] = "";

        // Unless appenduserallowlognew is "true", a request id that is not numeric ends the
        // response here; an empty id counts, so no new request can be logged.
        if (SysDA.GetSettingValue("appenduserallowlognew", Application) != "true" && !LayUtil.IsNumeric(this.ViewState["sys_request_id"].ToString()))
        {
            Response.End();
        }
    }

    private void MyInit()
    {
        string sys_request_id = "";
        // Default class, used when the query string gives none and no existing request is loaded.
        strReqClass = "(Defalut)";
        strReqLinkType = "";

        if (this.ViewState["sys_request_id"] != null)
        {
            sys_request_id = this.ViewState["sys_request_id"].ToString();
        }
        if (this.ViewState["reqclass"] != null)
        {
            strReqClass = this.ViewState["reqclass"].ToString();
        }
       

        // htOpenStatus is filled once from the open statuses and is then used only for the open or
        // closed test below.
        if (htOpenStatus == null)
        {
            htOpenStatus = new Hashtable();
            DataSet ds = RequestDA.GetOpenStatus();
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    htOpenStatus.Add(dr["sys_status_ID"].ToString(), "true");
                }
            }
        }

        // With a request id, the class comes from the stored row and replaces any reqclass from
        // the query string.
        if (sys_request_id != "")  //update
        {
            DataSet dsReq = RequestDA.GetReqById(sys_request_id);
            if (dsReq == null || dsReq.Tables.Count == 0 || dsReq.Tables[0].Rows.Count == 0)
            {
                ShowMsg("Couldn't find this " + Application["apprequestterm"]);
                return;
            }

            strReqClass = dsReq.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
            // A status id not found in htOpenStatus means the request is closed.
            if (htOpenStatus[dsReq.Tables[0].Rows[0]["sys_requeststatus"].ToString()] == null) //Close
            {
                if (Application["applockenduserclose"].ToString() == "true")
                {
                    // Closed requests become read-only only when applockenduserclose is "true";
                    // textChgAllowed passes the flag on as text.
                    bAllowChange = false;
                    textChgAllowed.Text = "false";
                    strPromptMsg = "The " + Application["appenduserterm"] + " may not re-edit a Closed " + Application["apprequestterm"] + ". It must be re-opened to make changes. Changes to data in this form will not be saved.";
                }
            }
            else   //Open
            {
                // The link type is read from the row only for open requests.
                strReqLinkType = dsReq.Tables[0].Rows[0]["sys_requestlinktype"].ToString();
                if (Application["applockenduseropen"].ToString() == "true")
                {
                    bAllowChange = false;
                    textChgAllowed.Text = "false";
                    strPromptMsg = "The " + Application["appenduserterm"] + " may not re-edit a " + Application["apprequestterm"] + ". After it has been created.";
                }
            }
        }
        // A parent id forces link type "1", whatever the stored row says.
        if (this.ViewState["sys_requestparent_id"] != null && this.ViewState["sys_requestparent_id"].ToString() != "")
        {
            strReqLinkType = "1";
        }
        // A blank class, for example an empty sys_requestclass_id column, stops loading with a
        // message.
        if (strReqClass == "")
        {
            ShowMsg("Couldn't find " + Application["apprequestterm"] + " Class");
            return;
        }
    
        DataSet dsClass = LibReqClassDA.GetReqClassAllInfo(strReqClass);
        if (dsClass == null || dsClass.Tables.Count == 0 || dsClass.Tables[0].Rows.Count == 0)
        {
            ShowMsg("Couldn't find " + Application["apprequestterm"] + " Class");
            return;
        }

        string strXML = dsClass.Tables[0].Rows[0]["sys_requestclass_xmlenduserform"].ToString();
        xmlForm = new XmlDocument();
        // An empty XML string leaves xmlForm without a root, so LoadVal and LoadCtrlInfo read no
        // elements.
        if (strXML != "")
        {
            xmlForm.LoadXml(strXML);
        }
        DataSet dsStatus = LibReqStatusDA.GetReqStatusList("");


        htStatus = new Hashtable();
        if (dsStatus != null && dsStatus.Tables.Count > 0)
        {
            foreach (DataRow dr in dsStatus.Tables[0].Rows)
            {
                htStatus.Add(dr["sys_status_ID"].ToString(), dr["sys_status"].ToString());
            }
        }

        dsLogEUser = UserDA.GetEUserInfo(Session["User"].ToString());
        // Stored values are loaded only for an existing request, and LoadVal runs before the
        // GetValue calls that feed LoadSus.
        if (this.ViewState["sys_request_id"] != null && this.ViewState["sys_request_id"].ToString() != "")
        {
            LoadVal();
            LoadSus(GetValue("sys_request_id"), GetValue("sys_siteid"), GetValue("sys_requestdate"));
        }
        // Metadata tables are built before LoadCtrl creates the controls.
        LoadCtrlInfo();
        LoadCtrl();
        LayUtil.SetFont(dialogMsg, Application);
        LayUtil.SetFont(dialogRqMsg, Application);
    }

    private void LoadCtrlInfo()
    {
        nReqTypeCtrlCnt = 0;
        htCtrl = new Hashtable();
        htCtrlNode = new Hashtable();
        htChildName = new Hashtable();

        htTabNode = new Hashtable();
        htTabNodeWithInvIndex = new Hashtable();
        int nOrderInvCnt = 0;
        if (xmlForm.DocumentElement != null)
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            if (node.InnerText == "sys_requesttype_id")
            {
                nReqTypeCtrlCnt++;
            }
            // Only elements named field* or sys_* (any case) register as controls, keyed by inner
            // text; a later element with the same text replaces the earlier one.
            if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "field" ||
                node.Name.Length >= 4 && node.Name.Substring(0, 4).ToLower() == "sys_")
            {
                htChildName[node.InnerText] = node.Name;
                htCtrl[node.InnerText] = "true";
                htCtrlNode[node.InnerText] = node;
            }

            // Any element marked ontab="true" turns on tab display, even one that has no
            // ontaborder.
            if (LayUtil.GetAttribute(node, "ontab") == "true")
            {
                bShowTab = true; 

                string strTabOrder = LayUtil.GetAttribute(node, "ontaborder");
                if (strTabOrder != "")
                {
                    // The first node with a given order keeps that slot; each later duplicate is
                    // stored under a running number 1, 2, ....
                    if (htTabNode[strTabOrder] == null)
                    {
                        htTabNode[strTabOrder] = node;
                    }
                    else
                    {
                        nOrderInvCnt++;
                        htTabNodeWithInvIndex[nOrderInvCnt.ToString()] = node;
                    }
                }
            }
        }

        if (nOrderInvCnt > 0)
        {
            // Each duplicate takes the lowest free order slot from 0 to 99. For example, with
            // orders "0" and "1" taken, a second "1" moves to "2". When all 100 slots are full,
            // the node is dropped.
            foreach (string key in htTabNodeWithInvIndex.Keys)
            {
                for (int i = 0; i < 100; i++)
                {
                    if (htTabNode[i.ToString()] == null)
                    {
                        htTabNode[i.ToString()] = htTabNodeWithInvIndex[key];
                        break;
                    }
                }
            }
        }

        //-------tabletype colname coltype----------
        string tableType = "request";
        // Add throws if the request table returns the same column name twice.
        htCols = new Hashtable();
        htColSize = new Hashtable();
        DataSet dsCols = DataDesignDA.GetTblCol(tableType);
        if (dsCols != null && dsCols.Tables.Count > 0)
        {
            foreach (DataRow dr in dsCols.Tables[0].Rows)
            {
                htCols.Add(dr["ColName"].ToString(), dr["ColType"].ToString());
                htColSize.Add(dr["ColName"].ToString(), dr["ColSize"].ToString());
            }
        }
    }

    private void LoadVal()
    {
        if (xmlForm.DocumentElement == null)
        {
            return;
        }
        string strTableName = "request";

        // Starts with every request column, then adds one correlated subquery for each element
        // whose displaytable is another table, named after the element's text. For example, text
        // X, displaytable T, displaytablelink a and mastertablelink b give ", (SELECT X FROM [T]
        // WHERE [T].a=[request].b) AS X".
        string strSql = "SELECT [" + strTableName + "].* ";
        foreach (XmlElement element in xmlForm.DocumentElement.ChildNodes)
        {
            string displayTName = element.GetAttribute("displaytable");
            string displayTLink = element.GetAttribute("displaytablelink");
            string masterTLink = element.GetAttribute("mastertablelink");
            if (displayTName != "" && displayTName != strTableName)
            {
                strSql = strSql + ", (SELECT " + element.InnerText + " FROM [" +
                    displayTName + "] WHERE [" + displayTName + "]." + displayTLink + "=[" + strTableName + "]."
                    + masterTLink + ") AS " + element.InnerText;
            }
        }
        strSql = strSql + " FROM [" + strTableName + "]";
        if (this.ViewState["sys_request_id"] == null || this.ViewState["sys_request_id"].ToString() == "")
        {
            strSql = strSql + " WHERE sys_request_id = Null";
        }
        else
        {
            // Single quotes in the id are doubled before it is put into the quoted SQL literal.
            strSql = strSql + " WHERE sys_request_id='" + this.ViewState["sys_request_id"].ToString().Replace("'", "''") + "'";
        }

        dsOldValue = LayUtilDA.GetDSSQL(strSql);        
    }

    private void SetCtrlAtt(Control ctrl)
    {
    }

}
