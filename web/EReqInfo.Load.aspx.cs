///
/// EReqInfo  : Request Info for End User Page
///
///  This webpage is used to
///  get request info from a dynamic xml form definition.
///  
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
using Telerik.Web.UI;
///
/// EReqInfo
///
public partial class EReqInfo : System.Web.UI.Page
{
    #region Define
    /// <summary>
    /// The end-user form definition for the request class is loaded in MyInit. LoadCtrlInfo and
    /// LoadVal walk its top-level elements, and each element's text names a column.
    /// </summary>
    public XmlDocument xmlForm;
    public DataSet dsOldValue;
    public DataSet dsTemplateValue;
    /// <summary>
    /// Both tables are keyed by column name of the "request" table; htCols holds the type string
    /// and htColSize the size string.
    /// </summary>
    public System.Collections.Hashtable htCols, htColSize;
    public Hashtable htStatus;
    private Hashtable htOpenStatus;
    public DataSet dsUser;
    /// <summary>
    /// Maps each column name, taken from an element's text, to the name of that element.
    /// </summary>
    public Hashtable htChildName;
    /// <summary>
    /// Stays empty unless MyInit locks an existing request against changes.
    /// </summary>
    public string strPromptMsg = "";
    public DataSet dsLogEUser;
    public string strClientIDs;
    public Label lbCost;
    public string strCtrlArray;
    #endregion

    #region Controls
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
    #endregion

    private void Page_Init()
    {
        return;
    }


    protected void Page_Load(object sender, EventArgs e)
    {
        // The three cache settings together stop browsers and proxies from keeping a copy; Expires
        // of -1 marks the page as already expired, so each visit reloads current request data.
        Response.CacheControl = "no-cache";
        Response.AddHeader("Pragma", "no-cache");
        Response.Expires = -1;

        LayUtil.CheckLoginEUser(Session, Response);
        // Query string values are saved to ViewState only on the first load; postbacks read the
        // saved copies instead of the query string.
        if (!IsPostBack)
        {
            SaveQueryStr();
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogRqMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            LayUtil.SetFont(dialogMsg, Application);
            LayUtil.SetFont(dialogRqMsg, Application);
        }
        else
        {
            // bRule is set only when the saved value is the exact string "true"; bRule and htBRVal
            // are declared elsewhere in the class.
            if (ViewState["bRule"] != null && ViewState["bRule"].ToString() == "true")
                bRule = true;

            if (ViewState["htBRVal"] != null)
                htBRVal = (Hashtable)ViewState["htBRVal"];
        }
        // The user record is loaded on every request, before MyInit builds the form.
        dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        MyInit();
    }


    private void SaveQueryStr()
    {
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
        ViewState["sys_requestparent_id"] = LayUtil.GetQueryString(Request, "sys_requestparent_id");
        ViewState["templateid"] = LayUtil.GetQueryString(Request, "templateid");
        ViewState["field"] = LayUtil.GetQueryString(Request, "field");
        ViewState["from"] = LayUtil.GetQueryString(Request, "from");
        ViewState["Notes"] = LayUtil.GetQueryString(Request, "sys_notes");

        ViewState["RqType"] = LayUtil.GetQueryString(Request, "sys_requesttype_id");
        ViewState["FrmGen"] = LayUtil.GetQueryString(Request, "DynamicFrm"); // if display as new form
        // set form value
        ViewState["sys_requesttype_id"] = "";
        // Unless the "appenduserallowlognew" setting is "true", the response ends here when
        // LayUtil.IsNumeric rejects the request id.
        if (SysDA.GetSettingValue("appenduserallowlognew", Application) != "true"
                && !LayUtil.IsNumeric(ViewState["sys_request_id"].ToString()))
            Response.End();
    }


    private void MyInit()
    {
        string sReqId = "";
        // The placeholder class is kept only when ViewState has no "reqclass" entry; otherwise the
        // next lines replace it.
        strReqClass = "(Defalut)";
        strReqLinkType = "";

        if (ViewState["sys_request_id"] != null) sReqId = ViewState["sys_request_id"].ToString();
        if (ViewState["reqclass"] != null) strReqClass = ViewState["reqclass"].ToString();

        // Each open status id is stored with the value "true". MyInit later treats any status
        // missing from this table as closed. The Add call throws if the same id comes back twice.
        if (htOpenStatus == null)
        {
            htOpenStatus = new Hashtable();
            DataSet ds = RequestDA.GetOpenStatus();
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                    htOpenStatus.Add(dr["sys_status_ID"].ToString(), "true");
            }
        }
        // In edit mode the class comes from the stored request row, so it replaces any class given
        // in the query string.
        if (sReqId != "")
        { // edit mode
            DataSet ds = RequestDA.GetReqById(sReqId);
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                ShowMsg("Couldn't find this " + Application["apprequestterm"]);
                return;
            }
            strReqClass = ds.Tables[0].Rows[0]["sys_requestclass_id"].ToString();

            // A closed request is locked only when "applockenduserclose" is "true". An open one is
            // locked only when "applockenduseropen" is "true". Locking sets textChgAllowed to
            // "false" and fills strPromptMsg.
            if (htOpenStatus[ds.Tables[0].Rows[0]["sys_requeststatus"].ToString()] == null)
            {
                if (Application["applockenduserclose"].ToString() == "true")
                {
                    bAllowChange = false;
                    textChgAllowed.Text = "false";
                    strPromptMsg
                        = "The " + Application["appenduserterm"] + " may not re-edit a Closed "
                                + Application["apprequestterm"] + ". It must be re-opened to make changes. Changes to data in this form will not be saved.";
                }
            }
            else
            {
                // The link type is read only for open requests; a closed request keeps the empty
                // default.
                strReqLinkType = ds.Tables[0].Rows[0]["sys_requestlinktype"].ToString();
                if (Application["applockenduseropen"].ToString() == "true")
                {
                    bAllowChange = false;
                    textChgAllowed.Text = "false";
                    strPromptMsg
                        = "The " + Application["appenduserterm"] + " may not re-edit a "
                                + Application["apprequestterm"] + ". After it has been created.";
                }
            }
        }
        // A parent id in the query string forces link type "1", even over the value read from the
        // stored row.
        if (ViewState["sys_requestparent_id"] != null
                && ViewState["sys_requestparent_id"].ToString() != "")
        {
            strReqLinkType = "1";
        }
        // An empty class can come from an empty "reqclass" value. In that case no form is built,
        // and the user sees only the message.
        if (strReqClass == "")
        {
            ShowMsg("Couldn't find " + Application["apprequestterm"] + " Class");
        }
        else
        {
            DataSet ds = LibReqClassDA.GetReqClassAllInfo(strReqClass);
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                ShowMsg("Couldn't find " + Application["apprequestterm"] + " Class");
                return;
            }
            string sReqXML = ds.Tables[0].Rows[0]["sys_requestclass_xmlenduserform"].ToString();
            xmlForm = new XmlDocument();
            // If the class has no XML, xmlForm stays an empty document with no DocumentElement.
            // LoadCtrlInfo and LoadVal both check for that case and skip their work.
            if (sReqXML != "") xmlForm.LoadXml(sReqXML);
            DataSet dsStatus = LibReqStatusDA.GetReqStatusList("");
            htStatus = new Hashtable();
            if (dsStatus != null && dsStatus.Tables.Count > 0)
            {
                foreach (DataRow dr in dsStatus.Tables[0].Rows)
                    htStatus.Add(dr["sys_status_ID"].ToString(), dr["sys_status"].ToString());
            }
            dsLogEUser = UserDA.GetEUserInfo(Session["User"].ToString());
            // LoadVal must fill dsOldValue before LoadSus is called. LoadSus takes the request id,
            // site and request date through GetValue.
            if (ViewState["sys_request_id"] != null && ViewState["sys_request_id"].ToString() != "")
            {
                LoadVal(); LoadSus(GetValue("sys_request_id"), GetValue("sys_siteid"), GetValue("sys_requestdate"));
            }

            // LoadCtrlInfo builds its lookup tables before LoadCtrl is called.
            LoadCtrlInfo();
            LoadCtrl();
            LayUtil.SetFont(dialogMsg, Application);
            LayUtil.SetFont(dialogRqMsg, Application);
        }
    }


    private void LoadCtrlInfo()
    {
        // The counters and tables are rebuilt on each call, so nothing carries over from an
        // earlier call.
        nReqTypeCtrlCnt = 0;
        htCtrl = new Hashtable();
        htCtrlNode = new Hashtable();
        htChildName = new Hashtable();
        htTabNode = new Hashtable();
        htTabNodeWithInvIndex = new Hashtable();
        int nIndex = 0;
        if (xmlForm.DocumentElement != null)
        foreach (XmlElement x in xmlForm.DocumentElement.ChildNodes)
        {
            // Every element whose text is "sys_requesttype_id" is counted, so a form that places
            // that field twice gives a count of 2.
            if (x.InnerText == "sys_requesttype_id")
                nReqTypeCtrlCnt++;
            // && binds tighter than ||, so each length check guards its own Substring. Entries are
            // keyed by the element's text, and a later element with the same text replaces an
            // earlier one. For example, <Field3>sys_notes</Field3> stores htChildName["sys_notes"]
            // = "Field3".
            if (x.Name.Length >= 5 && x.Name.Substring(0, 5).ToLower() == "field"
                || x.Name.Length >= 4 && x.Name.Substring(0, 4).ToLower() == "sys_")
            {
                htChildName[x.InnerText] = x.Name;
                htCtrl[x.InnerText] = "true";
                htCtrlNode[x.InnerText] = x;
            }

            // For each ontaborder value, the first element is kept in htTabNode. Later elements
            // with the same value are queued under "1", "2" and so on. An element marked ontab
            // with no order turns on bShowTab but is not stored.
            if (LayUtil.GetAttribute(x, "ontab") == "true")
            {
                bShowTab = true;

                string sOrder = LayUtil.GetAttribute(x, "ontaborder");

                if (sOrder != "")
                {
                    if (htTabNode[sOrder] == null)
                    {
                        htTabNode[sOrder] = x;

                    }
                    else
                    {
                        nIndex++;
                        htTabNodeWithInvIndex[nIndex.ToString()] = x;
                    }
                }
            }
        }

        // With tab orders "0", "2", "2", the second "2" is queued under "1" and then placed in the
        // free slot "1".
        if (nIndex > 0)
        {
            foreach (string sInvOrder in htTabNodeWithInvIndex.Keys)
            {
                // Each duplicate tab node goes to the first free slot from "0" to "99", a string key
                // as those stored from "ontaborder"; if all 100 are taken it is dropped. Hashtable
                // keys come back in no set order, so duplicates are not placed in their queue order.
                for (int nOrder = 0; nOrder < 100; nOrder++)
                {
                    if (htTabNode[nOrder.ToString()] == null)
                    {
                        htTabNode[nOrder.ToString()] = htTabNodeWithInvIndex[sInvOrder];
                        break;
                    }
                }
            }
        }


        // The column type and size tables come from the schema of the "request" table. Add throws
        // if a column name comes back twice.
        string sDesTbl = "request";
        htCols = new Hashtable();
        htColSize = new Hashtable();
        DataSet dsCols = DataDesignDA.GetTblCol(sDesTbl);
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
        // Without a form definition the query is not run, and dsOldValue is left as it was.
        if (xmlForm.DocumentElement == null) return;
        string sDesTbl = "request", sSqlString, sMasterTblLink, sDisplayTbl, sDisplayTblLink;

        // Every element whose displaytable is set and is not "request" adds a subquery. The
        // subquery picks the element's text column from that table, where displaytablelink equals
        // request's mastertablelink, and names the result after that text. For example, table t,
        // link k, master m and text c give ", (SELECT c FROM [t] WHERE [t].k=[request].m) AS c".
        sSqlString = "SELECT [" + sDesTbl + "].* ";
        foreach (XmlElement x in xmlForm.DocumentElement.ChildNodes)
        {
            sDisplayTbl = x.GetAttribute("displaytable");
            sDisplayTblLink = x.GetAttribute("displaytablelink");
            sMasterTblLink = x.GetAttribute("mastertablelink");
            if (sDisplayTbl != "" && sDisplayTbl != sDesTbl)
            {
                sSqlString
                    += ", (SELECT " + x.InnerText + " FROM [" + sDisplayTbl + "] WHERE [" + sDisplayTbl + "]." + sDisplayTblLink
                            + "=[" + sDesTbl + "]." + sMasterTblLink + ") AS " + x.InnerText;
            }
        }
        sSqlString += " FROM [" + sDesTbl + "]";
        // When the id is empty, the query compares with = Null. Under ANSI null handling that
        // comparison matches no rows, so the result has the columns but no data.
        if (ViewState["sys_request_id"] == null || ViewState["sys_request_id"].ToString() == "")
        {
            sSqlString += " WHERE sys_request_id = Null";
        }
        else
        {
            // Single quotes in the id are doubled, so the id stays inside one quoted SQL string
            // literal.
            sSqlString += " WHERE sys_request_id='" + ViewState["sys_request_id"].ToString().Replace("'", "''") + "'";
        }
        // The single stored row, together with its joined display columns, becomes dsOldValue.
        // GetValue is then used on the next line of MyInit.
        dsOldValue = LayUtilDA.GetDSSQL(sSqlString);
    }

    private void SetCtrlAtt(Control ctrl)
    {
        return;
    }
}
