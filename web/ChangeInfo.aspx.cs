/*
 * Builds the change-record detail page. On first load it copies query-string parameters into view
 * state. On every request MyInit picks the form layout XML, builds the status and change-type
 * lookups, loads the record's current values and indexes the layout nodes before the controls are
 * created. The layout comes from the user's own layout when one exists, otherwise from the shared
 * "change" layout. LoadVal needs xmlForm loaded first and reads sys_change_id from view state, so
 * SaveQueryStr must have run on this or an earlier request. Lookup tables are rebuilt on each
 * request, while rule state comes back from view state on postbacks.
 */
using System;
using System.Data;
using System.Xml;
using System.Collections;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;

public partial class ChangeInfo : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Hides the base Profile member with one cast to the typed profile class, so page code can use
    /// typed profile properties.
    /// </summary>
    protected new DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    private void Page_Init()
    {

    }

    protected System.Web.UI.WebControls.Literal txtArray;
    protected System.Web.UI.WebControls.HiddenField hdnSomeField;

    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected System.Web.UI.WebControls.Label lbMsg;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;

    protected System.Web.UI.WebControls.Label lbDelMSG;
    protected System.Web.UI.WebControls.ImageButton btnDel;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;

    protected System.Web.UI.WebControls.Label lbApprvMsg;
    protected System.Web.UI.WebControls.ImageButton btnCloseApplyApprvl;
    protected System.Web.UI.WebControls.ImageButton btnApplyApprvl;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogApplyApproval;

    protected System.Web.UI.WebControls.TextBox textChgAllowed;
    protected System.Web.UI.WebControls.TextBox sys_asset_idH;
    protected System.Web.UI.WebControls.TextBox sys_asset_locationH;
    protected System.Web.UI.WebControls.TextBox sys_change_requesttypeH;
    protected System.Web.UI.WebControls.TextBox sys_siteidH;
    protected System.Web.UI.WebControls.TextBox sys_requestedbyH;
    protected System.Web.UI.WebControls.TextBox sys_eusernameH;
    protected System.Web.UI.WebControls.TextBox sys_assignedtoH;
    protected System.Web.UI.WebControls.TextBox sys_assignedtocabgroupH;
    protected System.Web.UI.WebControls.TextBox sys_assignedtoanalgroupH;
    protected System.Web.UI.WebControls.TextBox ele_tabsize;
    protected System.Web.UI.WebControls.TextBox textItemH;
    protected System.Web.UI.WebControls.TextBox textIdH;
    protected System.Web.UI.WebControls.TextBox textTabCIdH;

    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;

    protected Infragistics.Web.UI.GridControls.WebDataGrid dgAttach;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dgCallback;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dgCost;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dgHistory;
    protected Infragistics.Web.UI.LayoutControls.WebTab tabLink;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dgReq;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dgProblem;
    protected Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid hdgCommntData;
    protected Infragistics.Web.UI.DataSourceControls.DataView dvMain;
    protected Infragistics.Web.UI.DataSourceControls.DataView dvDetail;
    protected Infragistics.Web.UI.DataSourceControls.WebHierarchicalDataSource hdsCommnt;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dgTask;
    protected System.Web.UI.WebControls.PlaceHolder phDG;

    protected System.Web.UI.WebControls.Label lbComplt;
    protected System.Web.UI.WebControls.ImageButton btnCompltTask;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogComComfirm;

    protected System.Web.UI.WebControls.Label lbTaskTemplateMsg;
    protected System.Web.UI.WebControls.HyperLink hlNoTaskTemplate;
    protected System.Web.UI.WebControls.ImageButton btnApplyTaskTemplate;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogTaskTemplate;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Layout document parsed in MyInit; it has no DocumentElement when the layout string is empty.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Current values of the change row plus looked-up display columns, filled by LoadVal; stays
    /// null when no sys_change_id was given.
    /// </summary>
    public DataSet dsOldValue;
    public DataSet dsTemplateValue;
    /// <summary>
    /// Column name of the change table to its type text, rebuilt by LoadCtrlInfo; Add throws if the
    /// column query returns a name twice.
    /// </summary>
    public Hashtable htCols;
    /// <summary>
    /// Column name to its size text, filled in the same loop as htCols.
    /// </summary>
    public Hashtable htColSize;
    /// <summary>
    /// Status id to status text; Add throws on a duplicate id.
    /// </summary>
    public Hashtable htStatus;

    private Hashtable htMailVal;
    private Hashtable htReqVal;
    private Hashtable htProblemVal;
    /// <summary>
    /// Field name (a layout node's inner text) to the element name of the node that holds it.
    /// </summary>
    public Hashtable htChildName;

    public DataSet dsUser;
    public String strClientIDs = "";
    public Label lbCost;

    protected void Page_Load(object sender, EventArgs e)
    {
        // No-cache headers plus Expires = -1 keep the browser from showing a stale copy of the
        // record after it changes.
        Response.CacheControl = "no-cache";
        Response.AddHeader("Pragma", "no-cache");
        Response.Expires = -1;
        // The login check comes before MyInit, which reads Session["User"] to pick the layout and
        // user info.
        LayUtil.CheckLoginUser(Session, Response);

        Session["reqclassname"] = "";
        Session["reqId"] = "";
        Session["reqSetting"] = "";
        Session["MngEndUser"] = "MngEuser";

        if (!IsPostBack)
        {
            // When the "apprpclevel" setting is anything but "true", the first request ends here
            // with no page built; postbacks do not repeat this check.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true") { Response.End(); return; }

            SaveQueryStr();
            // Built from the view state value stored by SaveQueryStr on the line above, so the two
            // calls must stay in this order.
            Session["ButtonBack"] = "ChangeInfo.aspx?sys_change_id=" + ViewState["sys_change_id"];
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogComComfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogApplyApproval.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogTaskTemplate.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

            LayUtil.SetFont(dialogMsg, Application);
            LayUtil.SetFont(dialogComComfirm, Application);
            LayUtil.SetFont(dialogDelConfirm, Application);
            LayUtil.SetFont(dialogApplyApproval, Application);
            LayUtil.SetFont(dialogTaskTemplate, Application);
        }
        else
        {
            // Fields do not survive between requests, so on postback the rule flag and rule values
            // are restored from view state.
            if (ViewState["bRule"] != null && ViewState["bRule"].ToString() == "true") { bRule = true; }
            if (ViewState["htBRVal"] != null) { htBRVal = (Hashtable)ViewState["htBRVal"]; }
        }

        Session["dtchgDate"] = "";
        // Runs on first load and on postback alike, so the lookups and controls are rebuilt on
        // every request.
        MyInit();
    }

    private void SaveQueryStr()
    {
        // Later requests read these parameters from view state instead of the query string.
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");

        ViewState["sys_mail_id"] = LayUtil.GetQueryString(Request, "sys_mail_id");
        ViewState["field"] = LayUtil.GetQueryString(Request, "field");
        ViewState["from"] = LayUtil.GetQueryString(Request, "from");

        ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");

        ViewState["newfromreq"] = LayUtil.GetQueryString(Request, "newfromreq");
        ViewState["newfromproblem"] = LayUtil.GetQueryString(Request, "newfromproblem");

        // The request type always starts empty on first load.
        ViewState["sys_change_requesttype"] = "";
    }

    private void MyInit()
    {
        String sys_change_id = "";
        if (ViewState["sys_change_id"] != null) { sys_change_id = ViewState["sys_change_id"].ToString(); }

        // When an id is given, the record must exist. If it does not, a message is shown and
        // MyInit returns before the layout, lookups and controls are built.
        if (sys_change_id != "")
        {
            {
                DataSet ds = ChangeDA.GetChangeFullInfoById(sys_change_id);
                if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                {
                    ShowMsg("Couldn't find this Change");
                    return;
                }

                String retStatus = ds.Tables[0].Rows[0]["sys_change_status"].ToString();
            }
        }

        string xmlDoc = "";

        // A layout saved for the current user wins over the shared one; only the first row's
        // formxml is read.
        if (FormDesignerDA.ExistUserChangeForm(Session["User"].ToString()))
        {
            DataSet ds = FormDesignerDA.GetUserChangeForm(Session["User"].ToString());
            xmlDoc = ds.Tables[0].Rows[0]["formxml"].ToString();
        }
        else
        {
            xmlDoc = FormDesignerDA.LoadFormXMLFromDB("change");
        }

        xmlForm = new XmlDocument();
        // An empty layout string leaves xmlForm without a DocumentElement. LoadVal checks for that
        // and returns, and LoadCtrlInfo skips the layout nodes.
        if (xmlDoc != "") { xmlForm.LoadXml(xmlDoc); }

        // change status lookup
        DataSet chgStatusDs = LibChgStatusDA.GetChgStatusList("");
        htStatus = new Hashtable();
        if (chgStatusDs != null && chgStatusDs.Tables.Count > 0)
        {
            foreach (DataRow chgStatusRow in chgStatusDs.Tables[0].Rows)
            {
                // Rebuilt on each call, so status changes in the lookup table show up on the next
                // request.
                htStatus.Add(chgStatusRow["sys_change_status_id"].ToString(), chgStatusRow["sys_change_status"].ToString());
            }
        }

        dsUser = UserDA.GetUserInfo(Session["User"].ToString());

        // Values are loaded only for an existing change; for a new one dsOldValue stays null.
        if (ViewState["sys_change_id"] != null && ViewState["sys_change_id"].ToString() != "") { LoadVal(); }

        // change type
        DataSet ds11 = LibChgTypeDA.GetList("");
        htChgType = new Hashtable();
        // The empty key maps to "(None)" so an unset type still has display text. The indexer is
        // used below, so a repeated type id overwrites instead of throwing.
        htChgType[""] = "(None)";
        if (ds11 != null && ds11.Tables.Count > 0)
        {
            foreach (DataRow dr in ds11.Tables[0].Rows)
            {
                htChgType[dr["sys_changetype_id"].ToString()] = dr["sys_changetype"].ToString();
            }
        }

        // LoadCtrlInfo fills the control and tab tables and runs before LoadCtrl, so those tables
        // are populated when the controls are created.
        CheckTabSize();
        LoadCtrlInfo();
        LoadCtrl();

        // Fonts are reapplied to four dialogs on every request; dialogTaskTemplate gets its font
        // only on first load.
        LayUtil.SetFont(dialogMsg, Application);
        LayUtil.SetFont(dialogComComfirm, Application);
        LayUtil.SetFont(dialogDelConfirm, Application);
        LayUtil.SetFont(dialogApplyApproval, Application);
    }

    /// <summary>
    /// Counters and tables are reset first so a postback does not keep entries from an earlier
    /// pass.
    /// </summary>
    private void LoadCtrlInfo()
    {
        nReqTypeCtrlCnt = 0;
        htCtrl = new Hashtable();
        htCtrlNode = new Hashtable();

        htChildName = new Hashtable();

        htTabNode = new Hashtable();
        htTabNodeWithInvIndex = new Hashtable();

        int nInvIndex = 0;
        String tabOrder;

        // Each child of the root must be an element, because the loop variable is typed
        // XmlElement.
        if (xmlForm.DocumentElement != null)
        foreach (XmlElement childNode in xmlForm.DocumentElement.ChildNodes)
        {
            // The length checks guard Substring on short names. Example: an element named
            // Sys_Status holding "sys_change_status" passes the case-insensitive "sys_" test and
            // sets htChildName["sys_change_status"] = "Sys_Status". A later node with the same
            // text overwrites it.
            if ((childNode.Name.Length >= 5 && childNode.Name.Substring(0, 5).ToLower() == "field")
                || (childNode.Name.Length >= 4 && childNode.Name.Substring(0, 4).ToLower() == "sys_"))
            {
                htChildName[childNode.InnerText] = childNode.Name;

                htCtrl[childNode.InnerText] = "true";
                htCtrlNode[childNode.InnerText] = childNode;
            }

            // The first node for each ontaborder value goes into htTabNode under that string.
            // Later nodes with the same order are numbered "1", "2" and so on in
            // htTabNodeWithInvIndex. Example: two nodes with ontaborder "2" put the first at
            // htTabNode["2"] and the second at htTabNodeWithInvIndex["1"]. A node with an empty
            // order is not stored but still sets bShowTab.
            if (LayUtil.GetAttribute(childNode, "ontab") == "true")
            {
                bShowTab = true;
                tabOrder = LayUtil.GetAttribute(childNode, "ontaborder");
                if (tabOrder != "")
                {
                    if (htTabNode[tabOrder] == null)
                    {
                        htTabNode[tabOrder] = childNode;
                    }
                    else
                    {
                        nInvIndex++;
                        htTabNodeWithInvIndex[nInvIndex.ToString()] = childNode;
                    }
                }
            }
        }

        // Each overflow node goes under the first int key from 0 to 99 with no entry. Hashtable
        // key order is unspecified, so the slots do not follow document order, and a node that
        // finds no free key is dropped.
        if (nInvIndex > 0)
        {
            foreach (String key in htTabNodeWithInvIndex.Keys)
            {
                for (int nTab = 0; nTab < 100; nTab++)
                {
                    if (htTabNode[(nTab)] == null)
                    {
                        htTabNode[(nTab)] = htTabNodeWithInvIndex[key];
                        break;
                    }
                }
            }
        }

        String tableName = "change";
        htCols = new Hashtable();
        htColSize = new Hashtable();
        // Column metadata for the change table; types and sizes are kept in two tables keyed by
        // the same column name.
        DataSet chgColDs = DataDesignDA.GetTblCol(tableName);
        if (chgColDs != null && chgColDs.Tables.Count > 0)
        {
            foreach (DataRow chgColRow in chgColDs.Tables[0].Rows)
            {
                htCols.Add(chgColRow["ColName"].ToString(), chgColRow["ColType"].ToString());
                htColSize.Add(chgColRow["ColName"].ToString(), chgColRow["ColSize"].ToString());
            }
        }


    }

    private void LoadVal()
    {
        // Without a parsed layout nothing is queried and dsOldValue stays null.
        if (xmlForm.DocumentElement == null) return;
        String tableName = "change";

        // Builds one SELECT of the whole change row plus one scalar subquery per layout node whose
        // displaytable is another table.
        String sSQL = "SELECT [" + tableName + "].* ";

        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // displaytablelink is the key column in the display table, and mastertablelink is the
            // change column that points to it.
            String dspTable = node.GetAttribute("displaytable");
            String dspKey = node.GetAttribute("displaytablelink");
            String mstTable = node.GetAttribute("mastertablelink");

            if (dspTable != "" && dspTable != tableName)
            {
                String fieldKey = node.InnerText;
                // The same forename or surname column can come from the user table for two
                // different change columns, or from the end-user table. Aliases keep each result
                // column distinct.
                if (node.InnerText == "sys_forename")
                {
                    if (dspTable == "euser") { fieldKey = "euser_forename"; }
                    else if (dspTable == "user")
                    {
                        if (mstTable == "sys_assignedto") { fieldKey = "assignedto_forename"; }
                        else if (mstTable == "sys_requestedby") { fieldKey = "requestedby_forename"; }
                    }
                }

                if (node.InnerText == "sys_surname")
                {
                    if (dspTable == "euser") { fieldKey = "euser_surname"; }
                    else if (dspTable == "user")
                    {
                        if (mstTable == "sys_assignedto") { fieldKey = "assignedto_surname"; }
                        else if (mstTable == "sys_requestedby") { fieldKey = "requestedby_surname"; }
                    }
                }

                // Example: text sys_forename, displaytable user, displaytablelink id,
                // mastertablelink sys_assignedto appends ", (SELECT sys_forename FROM [user] WHERE
                // [user].id=[change].sys_assignedto) AS assignedto_forename".
                sSQL += ", (SELECT " + node.InnerText + " FROM [" + dspTable + "] WHERE [" + dspTable + "]." + dspKey + "=[" + tableName + "]." + mstTable + ") AS " + fieldKey;
            }
        }
        sSQL += " FROM [" + tableName + "]";

        // MyInit calls this only with an id, so the "= Null" branch is for other callers. In the
        // other branch, single quotes in the id are doubled so the value stays inside the string
        // literal.
        if (ViewState["sys_change_id"] == null || ViewState["sys_change_id"].ToString() == "") { sSQL += " WHERE sys_change_id = Null"; }
        else { sSQL += " WHERE sys_change_id='" + ViewState["sys_change_id"].ToString().Replace("'", "''") + "'"; }
        dsOldValue = LayUtilDA.GetDSSQL(sSQL);
    }

    private void SetCtrlAtt(System.Web.UI.Control ctrl)
    {
    }
}
