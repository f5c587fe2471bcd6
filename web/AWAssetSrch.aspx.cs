/*
 * Searches assets by a keyword across the categories whose check boxes are ticked, then shows the
 * matches in a grid on a layout loaded from an XML profile. A search click checks the input and
 * calls MyInit, which loads the "asset" layout, applies any pending column edits from hidden text
 * boxes, and calls LoadCtrl to build one control per layout element. The result element goes to
 * GenDGControl, which runs FindAsset, PopulateMatches and PopulateAsset, then drops rows outside
 * the user's sites and binds the grid with a custom pager. Paging and sorting state live in
 * session keys; pager events write those keys and call ReBind. ReBind needs xmlForm to have been
 * loaded earlier in the same request.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Web.Configuration;
using System.Collections.Generic;
using Infragistics.Web.UI.GridControls;
using System.Text;

using System.Data.SqlClient;
using Infragistics.Web.UI.ListControls;
using ImageButton = System.Web.UI.WebControls.ImageButton;
using ListItem = System.Web.UI.WebControls.ListItem;

using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.EditorControls;
using Telerik.Web.UI;


public partial class AWAssetSrch : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    public XmlNode dgNode = null;
    private Hashtable htReqType = null;
    private Hashtable htOpenStatus = null;
    private Hashtable htProblemColor = null;
    private Hashtable htPriorityColor = null;
    private Hashtable htStatusColor = null;
    private Hashtable htImpact = null;
    private Hashtable htUrgency = null;
    /// <summary>
    /// Holds the filter dropdown's value from Filter_ValueChanged. LoadCtrl(true) writes it back
    /// into ddFilter after the controls are rebuilt.
    /// </summary>
    private string strFilter = "";
    /// <summary>
    /// Starts at the LayUtil default. MyInit replaces it with the layout's numeric maxrows, and
    /// GetCurPageSize replaces it with a numeric session size. The pager template reads it through
    /// the page as the base size for its size list.
    /// </summary>
    private int nPageSize = LayUtil.ResSetDefPageSize;
    /// <summary>
    /// Set by GenDGControl from the user's sys_autorefresh value, with "0" stored as an empty
    /// string.
    /// </summary>
    public string AutoRefresh = "";
    public string strAutoUrl = "";
    /// <summary>
    /// These three are static, so each holds one value per application domain that outlives the
    /// request and is shared by every session. drplstUserDefinedFields_SelectedIndexChanged sets
    /// them and, for PopulateAsset, the same values in view state.
    /// </summary>
    public static int m_iFieldType = 0;
    public static int m_nUserDefId = 0;
    public static string m_strFieldName = string.Empty;

    /// <summary>
    /// The layout document built by MyInit. CheckColsChange, LoadCtrl, GenDGControl, GenDG and
    /// ReBind all read it, so it must be loaded before any of them runs in a request.
    /// </summary>
    public XmlDocument xmlForm;

    /// <summary>
    /// The login check runs on every request, postbacks included, before any control is touched.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);
        // Setup runs only on the first request, so a postback keeps the text, check boxes and
        // dialog state the user left.
        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    /// <summary>
    /// Collapses the result grid to zero size so it takes no room before a search, hides the
    /// message dialog, puts focus in the search box and applies the application font to the form.
    /// </summary>
    void InitCtrl()
    {
        this.dgResultData.Width = new System.Web.UI.WebControls.Unit("0px");
        this.dgResultData.Height = new System.Web.UI.WebControls.Unit("0px");

        this.textKey.Focus(); 
        this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden; 
        LayUtil.SetFont( this.form1, Application );
    }

    /// <summary>
    /// Binds the static dgResultData grid after a search. It checks the categories, runs FindAsset,
    /// widens the grid, removes rows outside the user's sites, then binds. The site rules match
    /// ApplySiteFilter but are written inline here.
    /// </summary>
    void UpdateList()
    {
        // Each category has its own check box. With none ticked, PopulateMatches would return
        // null, so the search stops here with a message.
        if (this.checkBoxAssetMake.Checked == false &&
          this.checkBoxAssetModel.Checked == false &&
          this.checkBoxAssetNames.Checked == false &&
          this.checkBoxAssetTag.Checked == false &&
          this.checkBoxHardware.Checked == false &&
          this.checkBoxInstalledApplications.Checked == false &&
          this.checkBoxInternet.Checked == false &&
          this.checkBoxIPAddress.Checked == false &&
          this.checkBoxMACAddress.Checked == false &&
          this.checkBoxScannedFiles.Checked == false &&
          this.checkBoxSerialNumber.Checked == false &&
          this.checkBoxUserDefined.Checked == false)
        {
            ShowMsg("Please select at least one search category.");
            return;
        }

        string txtSearch = this.textKey.Text;

        System.Data.DataTable source = null;

        // FindAsset upper-cases the text itself, so txtSearch is not passed along.
        source = this.FindAsset();

        // Null means no ticked category produced a table. The grid then keeps its size and data
        // from before.
        if (source == null)
            return;

        // The empty height unit clears the fixed height, so the grid grows with its rows.
        this.dgResultData.Width = new System.Web.UI.WebControls.Unit("950px");
        this.dgResultData.Height = new System.Web.UI.WebControls.Unit("");


        //******Start of get site and company******

        if (( Session["Role"]).ToString() == "enduser") //if enduser login then check enduser sites and get the all table--------
        {
            String strRole="0";
            // End users are limited to the single sys_siteid on their first user row. An empty
            // site ID leaves every row in place.
            DataSet enduserInfo = UserDA.GetEUserInfo(Session["User"].ToString());
            if (enduserInfo != null && enduserInfo.Tables.Count > 0 && enduserInfo.Tables[0].Rows.Count > 0)
            {
                // Only the first row of the end-user record counts. Extra rows are ignored.
                String strSiteID = enduserInfo.Tables[0].Rows[0]["sys_siteid"].ToString();
                if (strSiteID != "")
                {
                    strRole = "1";
                }
                if (strRole == "1")
                {
                    // Rows are walked from the end because RemoveAt shifts the later rows down.
                    // Walking forward would skip the row that follows each removed one.
                    for (int i = source.Rows.Count - 1; i >= 0; i--)
                    {
                        DataRow dr = source.Rows[i];

                        String FullLoc = dr["FULLLOCATIONNAME"].ToString();
                        // The row's site is cut from its full location path. For example,
                        // "/Acme/HQ/Lab" becomes "Acme/HQ" when company level is on.
                        String DRowSite = GetSiteFrmLoc(FullLoc);
                        if (strSiteID != DRowSite)// remove row if user site is not equal to row in the datatable
                        {
                            source.Rows.RemoveAt(i);
                        }
                    }
                }
            }
        }
        else //if admin
        {
            String strRole = "0";
            // Other users are filtered only when the first row's sys_assetaccesssite is "1". In
            // that case every returned row adds an allowed site.
            DataSet userInfo = UserDA.GetUserInfoAndSite(Session["User"].ToString());
            if (userInfo != null && userInfo.Tables.Count > 0 && userInfo.Tables[0].Rows.Count > 0)
            {
                strRole = userInfo.Tables[0].Rows[0]["sys_assetaccesssite"].ToString();
                if (strRole == "1")
                {
                    Hashtable htUserSite = new Hashtable();
                    foreach(DataRow dr in userInfo.Tables[0].Rows)
                    {
                        htUserSite.Add(dr["sys_siteid"].ToString(), "true");
                    }

                    for (int i = source.Rows.Count - 1; i >= 0; i--)
                    {
                        DataRow dr = source.Rows[i];

                        String FullLoc = dr["FULLLOCATIONNAME"].ToString();
                        String DRowSite = GetSiteFrmLoc(FullLoc);
                        // A Hashtable lookup gives null for a missing key, so any row whose site
                        // is not in the user's set is removed.
                        if (htUserSite[DRowSite] == null)// remove row if user site is not equal to row in the datatable
                        {
                            source.Rows.RemoveAt(i);
                        }
                    }
                }
            }
        }
        //******End of get site and company******

        this.dgResultData.ClearDataSource();
        // The filtered table, not a copy, becomes the grid's source. The rows removed above never
        // reach the grid.
        this.dgResultData.DataSource = source;
        this.dgResultData.DataBind();
    }

    /// <summary>
    /// Takes the site key from a location path. Backslashes become slashes and the first segment is
    /// always dropped. When appcompanylevel is anything but exactly "false", the key is segments
    /// one and two joined by a slash; otherwise it is segment one alone. Examples:
    /// "Root\Acme\HQ\Lab" gives "Acme/HQ" or "Acme". "Root/Acme" with company level on has only two
    /// parts, so the whole normalised path "Root/Acme" is returned. An empty path returns "".
    /// </summary>
    private string GetSiteFrmLoc(string strLoc)
    {
        string strLoc2 = strLoc.Replace('\\', '/');
        string[] astrArr = strLoc2.Split('/');
        // The setting is read again on every call, so filtering a table reads it once per row.
        string strCompanyLevel = SysDA.GetSettingValue("appcompanylevel", Application);
        if (!strCompanyLevel.Equals("false"))
        {
            // Paths too short to hold the needed segments come back whole, slashes normalised, and
            // usually fail to match any site ID.
            if (astrArr.Length <= 2)
                return strLoc2;
            else return astrArr[1] + "/" + astrArr[2];
        }
        else
        {
            if (astrArr.Length <= 1)
                return strLoc2;
            else return astrArr[1];
        }
    }

    /// <summary>
    /// Checks run in this order: the search text must be non-empty, a ticked user-defined category
    /// needs a chosen field, and at least one category must be ticked. Only then does MyInit build
    /// the results. Text of only spaces passes the first test, because the comparison is with ""
    /// alone.
    /// </summary>
    protected void imgSearch_Click(object sender, ImageClickEventArgs e)
    {
        if (textKey.Text != "")
        {
            if (checkBoxUserDefined.Checked == true)
            {
                // "--Select--" is the placeholder that checkBoxUserDefined_CheckedChanged always
                // puts first, so it means no field was picked.
                if (drplstUserDefinedFields.SelectedItem.Text == "--Select--")
                {
                    ShowMsg("Please select atleast one user defined field.");
                    return;
                }
            }
            if (this.checkBoxAssetMake.Checked == false &&
              this.checkBoxAssetModel.Checked == false &&
              this.checkBoxAssetNames.Checked == false &&
              this.checkBoxAssetTag.Checked == false &&
              this.checkBoxHardware.Checked == false &&
              this.checkBoxInstalledApplications.Checked == false &&
              this.checkBoxInternet.Checked == false &&
              this.checkBoxIPAddress.Checked == false &&
              this.checkBoxMACAddress.Checked == false &&
              this.checkBoxScannedFiles.Checked == false &&
              this.checkBoxSerialNumber.Checked == false &&
              this.checkBoxUserDefined.Checked == false)
            {
                ShowMsg("Please select at least one search category.");
                return;
            }
            else
                MyInit();
        }
        else
        {
            ShowMsg("Please input the text to search.");
        }
    }

    /// <summary>
    /// Builds an image path under Application_Images/AWIcons/ for a grid icon.
    /// </summary>
    public string GetIcon(object objIcon)
    {
        string strIcon = objIcon.ToString();
        // For these four names the last four characters are cut and ".png" is added back, which
        // gives the same name: "laptop.png" stays "laptop.png". Any other name passes through
        // unchanged.
        if (strIcon == "computer.png" || strIcon == "laptop.png" || strIcon == "domaincontroller.png" || strIcon == "server.png")
        {
            strIcon = strIcon.Substring(0, strIcon.Length - 4) + ".png";
        }
        return "Application_Images/AWIcons/" + strIcon;
    }

    /// <summary>
    /// Shows the text in the centred message dialog. A later call in the same request overwrites
    /// the label, so only the last message is seen.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    /// <summary>
    /// Used by both UpdateList and GenDGControl, so every rebuild of the grid queries the data
    /// layer again.
    /// </summary>
    private DataTable FindAsset()
    {
        // The search text is upper-cased first, so "dell" is looked up as "DELL".
        return PopulateMatches(textKey.Text.ToUpper());
    }

    /// <summary>
    /// Calls PopulateAsset once for each ticked category, in the fixed order below, and feeds each
    /// result into the next call. The tables build up in this order. If nothing is ticked, or no
    /// lookup returns a table, the result is null.
    /// </summary>
    private DataTable PopulateMatches(string aSearchText)
    {
        DataTable dtCompleteRes = null;

        // The first call that finds a table makes the accumulator; each later call merges into it.
        // Unless the tables carry a primary key, Merge appends rows, so an asset found by two
        // categories appears twice with different DataFrom labels.
        if (this.checkBoxAssetNames.Checked == true)
            dtCompleteRes = PopulateAsset(aSearchText, "name", dtCompleteRes);
        if (this.checkBoxAssetTag.Checked == true)
            dtCompleteRes = PopulateAsset(aSearchText, "tag", dtCompleteRes);
        if (this.checkBoxAssetMake.Checked == true)
            dtCompleteRes = PopulateAsset(aSearchText, "make", dtCompleteRes);
        if (this.checkBoxAssetModel.Checked == true)
            dtCompleteRes = PopulateAsset(aSearchText, "model", dtCompleteRes);
        if (this.checkBoxSerialNumber.Checked == true)
            dtCompleteRes = PopulateAsset(aSearchText, "sn", dtCompleteRes);
        if (this.checkBoxIPAddress.Checked == true)
            dtCompleteRes = PopulateAsset(aSearchText, "ip", dtCompleteRes);
        if (this.checkBoxMACAddress.Checked == true)
            dtCompleteRes = PopulateAsset(aSearchText, "mac", dtCompleteRes); 
        if (this.checkBoxUserDefined.Checked == true)
            dtCompleteRes = PopulateAsset(aSearchText, "userfield", dtCompleteRes);     
        if (this.checkBoxHardware.Checked == true)
            dtCompleteRes = PopulateAsset(aSearchText, "hardware", dtCompleteRes);
        if (this.checkBoxScannedFiles.Checked == true)
            dtCompleteRes = PopulateAsset(aSearchText, "scanfile", dtCompleteRes);
        if (this.checkBoxInternet.Checked == true)
            dtCompleteRes = PopulateAsset(aSearchText, "internet", dtCompleteRes);
        if (this.checkBoxInstalledApplications.Checked == true)
            dtCompleteRes = PopulateAsset(aSearchText, "application", dtCompleteRes);

        return dtCompleteRes;
    }

    /// <summary>
    /// The switch picks three things from aSearchBy: the data-layer lookup, a label for the
    /// DataFrom column, and the column whose value goes into ExactVal. An unknown key leaves the
    /// match set null, so dt comes back unchanged. The first table found is copied into dt; later
    /// ones are merged in.
    /// </summary>
    private DataTable PopulateAsset(string aSearchText, string aSearchBy, DataTable dt)
    {
        DataSet dsMatches = null;
        string strSearchBy = "";
        string strIdentifier = "";

        switch (aSearchBy)
        {
            case "name":
                dsMatches = AssetDA.GetAssetByName(aSearchText);
                strSearchBy = "Asset Name";
                strIdentifier = "_NAME";
                break;
            case "tag":
                dsMatches = AssetDA.GetAssetByTagName(aSearchText);
                strSearchBy = "Asset Tag";
                strIdentifier = "_ASSETTAG";
                break;
            case "ip":
                dsMatches = AssetDA.GetAssetByIPAddr(aSearchText);
                strSearchBy = "IP Address";
                strIdentifier = "_IPADDRESS";
                break;
            case "make":
                dsMatches = AssetDA.GetAssetByMake(aSearchText);
                strSearchBy = "Asset Make";
                strIdentifier = "_MAKE";
                break;
            case "model":
                dsMatches = AssetDA.GetAssetByModel(aSearchText);
                strSearchBy = "Asset Model";
                strIdentifier = "_MODEL";
                break;
            case "sn":
                dsMatches = AssetDA.GetAssetBySN(aSearchText);
                strSearchBy = "Serial Number";
                strIdentifier = "_SERIAL_NUMBER";
                break;
            case "mac":
                dsMatches = AssetDA.GetAssetByMACAddr(aSearchText);
                strSearchBy = "MAC Address";
                strIdentifier = "_MACADDRESS";
                break;

            case "userfield":
                // Both values come from view state set by
                // drplstUserDefinedFields_SelectedIndexChanged. With no field chosen on an earlier
                // postback, both are 0.
                int nFieldType = ViewState["UserDefFieldType"] != null ? (int)ViewState["UserDefFieldType"] : 0;
                int nUserDefId = ViewState["UserDefId"] != null ? (int)ViewState["UserDefId"] : 0;
                // Field type 5 takes the date-range path. The keyword is ignored and the From and
                // To calendar values go to the date lookup instead.
                if (nFieldType != 5)
                {
                    dsMatches = AssetDA.GetAssetByUserDataField(aSearchText, nUserDefId);
                }    
                else
                {
                    DateTime dtFromDate = Convert.ToDateTime(CalendarFrom.Value);
                    DateTime dtToDate = Convert.ToDateTime(CalendarTo.Value);
                    // Both dates are sent as year-month-day text with zero-padded month and day,
                    // and any time of day is dropped.
                    string strFrmDate = dtFromDate.ToString("yyyy-MM-dd");
                    string strToDate = dtToDate.ToString("yyyy-MM-dd");
                   
                    dsMatches = AssetDA.GetAssetByDateUserDataField(strFrmDate, strToDate, nUserDefId);
                }
                // The label is the chosen field's display name from view state, or empty when none
                // was stored.
                strSearchBy = ViewState["UserDefFieldName"] != null ? ViewState["UserDefFieldName"].ToString() : string.Empty;
                // Hardware, file, internet, application and user-field lookups all give the
                // matched text in an "ItemValue" column. The asset-column searches use the
                // matching asset column instead.
                strIdentifier = "ItemValue";
                break;
            case "hardware":
                dsMatches = AssetDA.GetAssetByHardware(aSearchText);
                strSearchBy = "Hardware Items";
                strIdentifier = "ItemValue";
                break;
            case "scanfile":
                dsMatches = AssetDA.GetAssetByFiles(aSearchText);
                strSearchBy = "Scanned Files";
                strIdentifier = "ItemValue";
                break;
            case "internet":
                dsMatches = AssetDA.GetAssetByInternet(aSearchText);
                strSearchBy = "Internet History / Cookies";
                strIdentifier = "ItemValue";
                break;
            case "application":
                dsMatches = AssetDA.GetAssetByApplication(aSearchText);
                strSearchBy = "Installed Applications";
                strIdentifier = "ItemValue";
                break;
        }

        // A lookup that returns nothing leaves the earlier categories' rows as they were, instead
        // of discarding them.
        if (dsMatches == null || dsMatches.Tables.Count <= 0)
            return dt;

        // The two new columns are added to the lookup's own table, so both the copy and the merge
        // below carry them.
        DataTable dtMatches = dsMatches.Tables[0];

        DataColumn col = new DataColumn();
        col.DataType = System.Type.GetType("System.String");
        col.ColumnName = "DataFrom";
        col.AutoIncrement = false;
        col.Caption = "DataFrom";
        col.ReadOnly = false;
        col.Unique = false;
        dtMatches.Columns.Add(col);

        col = new DataColumn();
        col.DataType = System.Type.GetType("System.String");
        col.ColumnName = "ExactVal";
        col.AutoIncrement = false;
        col.Caption = "ExactVal";
        col.ReadOnly = false;
        col.Unique = false;
        dtMatches.Columns.Add(col);

        // Every row of this batch gets the same category label. For a make search, DataFrom is
        // "Asset Make" and ExactVal is the row's _MAKE value.
        foreach (DataRow dr in dtMatches.Rows)
        {
            dr["DataFrom"] = strSearchBy;
            // The identifier column chosen in the switch must exist in the lookup's table. The
            // DataRow indexer throws ArgumentException on an unknown column name.
            dr["ExactVal"] = dr[strIdentifier];
        }

        if (dt == null)
        {
            // The copy is a table of its own, so later merges change it and not the lookup's data
            // set.
            dt = dsMatches.Tables[0].Copy();
        }
        else
        {
            // Merge adds any columns that dt lacks by default. Rows from tables with fewer columns
            // get DBNull in the extra ones.
            dt.Merge(dtMatches);
        }

        return dt;
    }

    /// <summary>
    /// Builds a javascript: URL that calls SelAssetNode with both values as single-quoted strings.
    /// For example, 12 and "PC01" give "javascript:SelAssetNode('12','PC01')". The values go in as
    /// they are.
    /// </summary>
    public string GetNavJS(object obj, object objName)
    {
        return "javascript:SelAssetNode('" + obj.ToString() + "','" + objName.ToString() + "')";
    }

    /// <summary>
    /// Ticking the user-defined category shows the field panel and fills its list from the data
    /// layer. Unticking hides both the field panel and the date panel.
    /// </summary>
    protected void checkBoxUserDefined_CheckedChanged(object sender, EventArgs e)
    {
        if (checkBoxUserDefined.Checked == true)
        {
           //Fill userDefined combobox.
            pnlUserDefinedFields.Visible = true;
            // The date panel stays hidden until a field of type 5 is chosen.
            pnlDate.Visible = false;

            DataSet dsUserDefinedData = AssetDA.GetUserDataDefinitions();
            if (dsUserDefinedData != null)
            { 
                DataTable dtUsrDef = dsUserDefinedData.Tables[0];
                string strSelect = string.Empty;
                int nSelect = 0;
                ListItem litm = new ListItem("--Select--", "--Select--");
                // The list is cleared before refilling, so ticking the box again does not add the
                // same fields twice. The placeholder always comes first.
                drplstUserDefinedFields.Items.Clear();
                drplstUserDefinedFields.Items.Add(litm);
                foreach (DataRow dr in dtUsrDef.Rows)
                { 
                   // Only definitions with a non-empty _PARENTID are listed. Each item's value is
                   // its _USERDEFID as a whole number, so Convert.ToInt32 throws if that column is
                   // not numeric.
                   if(!string.IsNullOrEmpty(dr["_PARENTID"].ToString()))
                   {
                        strSelect = dr["_NAME"].ToString();
                        nSelect = Convert.ToInt32(dr["_USERDEFID"].ToString());
                        litm = new ListItem(strSelect, nSelect.ToString());
                        drplstUserDefinedFields.Items.Add(litm);
                   }
                }
            } 
        }
        else
        {
            pnlUserDefinedFields.Visible = false;
            pnlDate.Visible = false;
        }
    }

    /// <summary>
    /// Stores the chosen field's ID, name and type in the static fields and in view state, and
    /// shows the date panel only for type 5. PopulateAsset later reads the view-state copies.
    /// </summary>
    protected void drplstUserDefinedFields_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (drplstUserDefinedFields.SelectedItem.Text != "--Select--")
        {
            int nUserDefid = Convert.ToInt32(drplstUserDefinedFields.SelectedItem.Value.ToString());
            m_nUserDefId = nUserDefid;
            ViewState["UserDefId"] = nUserDefid;
            m_strFieldName = drplstUserDefinedFields.SelectedItem.Text.ToString();
            ViewState["UserDefFieldName"] = m_strFieldName;
            // The field type is looked up by the numeric ID held in the list item's value.
            DataSet dsFindFldTypId = AssetDA.GetFieldTypeByUserDefinedId(nUserDefid);
            if (dsFindFldTypId != null)
            {
                // The type comes from the first row's _TYPE, so the lookup must return at least
                // one row.
                int nFieldType = Convert.ToInt32(dsFindFldTypId.Tables[0].Rows[0]["_TYPE"].ToString());
                m_iFieldType = nFieldType;
                ViewState["UserDefFieldType"] = nFieldType;
                if (nFieldType == 5)
                {
                    //Display calendar controls.
                    pnlDate.Visible = true;
                }
                else
                {   
                    //hide calendar controls.
                    pnlDate.Visible = false;
                }
            }
        }
        else
        {
            ShowMsg("Please select atleast one user defined field.");
        }
    }
    /// <summary>
    /// Runs the same build as a search click but skips the text and category checks done in
    /// imgSearch_Click.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        MyInit();
    }
    /// <summary>
    /// Loads the layout, sets the page size, applies pending layout edits, then builds the
    /// controls. CheckColsChange must run before LoadCtrl so that this render already shows a moved
    /// or resized column.
    /// </summary>
    private void MyInit()
    {
        xmlForm = new XmlDocument();
        // The layout is the "asset" result-set form from the user's profile. When it is an empty
        // string, nothing is loaded and the document has no root element.
        string strProblemForm = FormDesignerDA.LoadRessetFormFromProfile("asset");

        if (strProblemForm != "")
        {
            xmlForm.LoadXml(strProblemForm);
        }
        // The layout must contain a resultset element. Its maxrows attribute, when numeric,
        // becomes the page size: maxrows="25" gives nPageSize 25.
        string strpgSize = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "maxrows");

        if (LayUtil.IsNumeric(strpgSize))
        {
            nPageSize = int.Parse(strpgSize);
        }
        CheckColsChange();
        
        LoadCtrl(false);
    }

    /// <summary>
    /// Applies layout edits carried in hidden text boxes: grid width and height on the resultset
    /// element, one column's width, and one column move. Each box is cleared after use, so the same
    /// edit is not applied again on the next postback.
    /// </summary>
    private void CheckColsChange()
    {
        string strWidth = textWidthH.Text;
        string strHeight = textHeightH.Text;

        string strColName = textColNameH.Text;
        string strColWidth = textColWidthH.Text;
        string strMoveCol = textMoveColH.Text;
        string strTargetIndex = textTargetIndexH.Text;

        // A column width change alone does not set the flag. It is applied only when a column name
        // is also given.
        bool bChanged = false;
        if (strWidth != "" || strHeight != "" || strColName != "" || strMoveCol != "")
        {
            bChanged = true;
        }
        if (strWidth != "")
        {
            // Width and height are attributes of the first resultset element, the same one MyInit
            // reads maxrows from.
            LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "width", strWidth);
            textWidthH.Text = "";
        }

        if (strHeight != "")
        {
            LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "height", strHeight);
            textHeightH.Text = "";
        }

        // Column edits work on the first top-level element whose name starts with "result"; the
        // break below stops after that one.
        if (strColName != "" || strMoveCol != "")
        {
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name.Substring(0, 6).ToLower() == "result")
                {
                    XmlElement xmlNode;
                    // The width goes to every column element whose inner text equals the given
                    // column name.
                    if (strColName != "")
                    {
                        foreach (XmlElement child in node.ChildNodes)
                        {
                            xmlNode = child;
                            if (xmlNode.InnerText == strColName)
                            {
                                xmlNode.SetAttribute("width", strColWidth);
                            }
                        }
                        textColNameH.Text = "";
                    }

                    if (strMoveCol != "")
                    {
                        XmlNode nodeColumn;
                        // Target "0" moves the column to the front. Any other target n puts it
                        // right after the column at zero-based position n-1, which makes it column
                        // n.
                        if (strTargetIndex == "0")
                        {
                            foreach (XmlElement child in node.ChildNodes)
                            {
                                xmlNode = child;
                                if (xmlNode.InnerText == strMoveCol)
                                {
                                    node.RemoveChild(xmlNode);
                                    node.InsertBefore(xmlNode, node.ChildNodes[0]);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // The anchor is taken before anything moves. For columns A, B, C, D,
                            // moving D with target "1" picks A as the anchor and gives A, D, B, C.
                            nodeColumn = node.ChildNodes[int.Parse(strTargetIndex) - 1];
                            foreach (XmlElement child in node.ChildNodes)
                            {
                                xmlNode = child;
                                if (xmlNode.InnerText == strMoveCol)
                                {
                                    // If the column is the anchor itself, for example B with
                                    // target "2" in A, B, C, D, nothing moves, because the anchor
                                    // cannot be removed and reinserted after itself.
                                    if (nodeColumn != xmlNode)
                                    {
                                        node.RemoveChild(xmlNode);
                                        node.InsertAfter(xmlNode, nodeColumn);
                                    }
                                    break;
                                }
                            }
                        }
                        textMoveColH.Text = "";
                    }
                    // Leaving the loop here stops the search once the result element is found. The
                    // foreach also no longer walks a child list that was just reordered.
                    break;
                }
            }
        }

        // The edited layout is saved as the asset layout that MyInit loads. A column width change
        // counts only because it comes with a column name.
        if (bChanged)
        {
            FormDesignerDA.SaveUserRessetForm("asset", Session["User"].ToString(), xmlForm.InnerXml);
        }
    }

    /// <summary>
    /// Clears the placeholder and builds one absolutely placed control per top-level layout
    /// element, chosen by name prefix. It also collects dropdown font CSS into a style block. bRes
    /// true restores the saved filter value into the filter dropdown. The order of tests matters:
    /// "result" is tested before everything else, and "sys_b" buttons before the general "sys_"
    /// controls.
    /// </summary>
    private void LoadCtrl(bool bRes)
    {
        Control ctrlRoot = this.phCtrls;
        phCtrls.Controls.Clear();
        // The style block is written to StyleArea at the end and replaces whatever it held before.
        StringBuilder sb = new StringBuilder("<style type=\"text/css\">");


        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
           // strV starts empty for every element, so the fields built below start blank. The only
           // exception is sys_allowedit, which falls back to "0".
           string strV = "";
           // Each length test comes before its Substring call, so short element names fall through
           // instead of throwing.
           if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "result")
           {
              GenDGControl(child, ctrlRoot);
              continue;
           }
           else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label")
           {
              // This local Label hides the page's lbMsg field only inside this block; ShowMsg
              // still uses the page control.
              Label lbMsg = new Label();
              lbMsg.Text = LayUtil.RplTm(this.Application, child.InnerText);
              lbMsg.ID = "lb" + child.Name;
              lbMsg.Style["Top"] = child.GetAttribute("top") + "px";
              lbMsg.Style["Left"] = child.GetAttribute("left") + "px";
              lbMsg.Style["Position"] = "absolute";
              lbMsg.Font.Name = child.GetAttribute("font-family");
              lbMsg.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
              lbMsg.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
              if (child.GetAttribute("font-bold") == "true")
              {
                 lbMsg.Font.Bold = true;
              }
              ctrlRoot.Controls.Add(lbMsg);
           }
           else if (child.Name.Length >= 6 &&
               child.Name.Substring(0, 6).ToLower() == "filter")
           {
              //******Start of create dropdown******
              Infragistics.Web.UI.ListControls.WebDropDown ddop = this.ddFilter;

              // The filter dropdown is the page's own ddFilter, so it is styled only on the first
              // request. On later postbacks the saved filter value is written back only when bRes
              // is true.
              if (!IsPostBack)
              {
                 if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                 {
                    ddop.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                 }
                 string strWidth = child.GetAttribute("width");
                 if (!LayUtil.IsNumeric(strWidth))
                 {
                    strWidth = LayUtil.FilterDefWidth;
                 }
                 ddop.Width = new Unit(strWidth + "px");
                 ddop.Style["Top"] = child.GetAttribute("top") + "px";
                 ddop.Style["Left"] = child.GetAttribute("left") + "px";
                 ddop.Style["Position"] = "absolute";
                 String sZIdx = "20000";
                 String sTop = child.GetAttribute("top");
                 int nTop = 0;
                 // The z-index is 20000 minus the top position, so a control higher on the page
                 // sits above those below it and its open list can cover them. Top "120" gives
                 // 19880; a non-numeric top keeps 20000.
                 if (int.TryParse(sTop, out nTop)) sZIdx = (20000 - nTop).ToString();
                 ddop.Style["Z-Index"] = sZIdx;

                 ddop.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                 ddop.DropDownContainerHeight = new Unit("0px");
                 ddop.Font.Name = child.GetAttribute("font-family");
                 ddop.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                 ddop.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                 //For width of the dropdown at runtime.
                 sb.Append(LayUtil.GetDropDownFontCss(ddop, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

              }
              else
              {
                 if (bRes)
                 {
                    ddop.SelectedValue = strFilter;
                 }
              }
              // A tabindex of exactly "1" takes the page focus. If several elements have it, the
              // last one built keeps the focus.
              if (child.GetAttribute("tabindex") == "1")
              {
                 ddop.Focus();
              }
              //******End of create dropdown******
              continue;
           }
           else if (child.Name.Length >= 13 &&
               child.Name.Substring(0, 13).ToLower() == "readonlyfield")
           {
              //******Start of create label******
              Label label = new Label();
              // Read-only fields show strV, which is always empty at this point.
              label.Text = strV;
              label.ID = "lb" + child.Name;
              label.Style["Top"] = child.GetAttribute("top") + "px";
              label.Style["Left"] = child.GetAttribute("left") + "px";
              label.Style["Position"] = "absolute";
              label.Font.Name = child.GetAttribute("font-family");
              label.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
              label.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
              ctrlRoot.Controls.Add(label);
              if (child.GetAttribute("tabindex") == "1")
              {
                 label.Focus();
              }
              //******End of create label******
              continue;
           }
           else if (child.Name.Length >= 9 &&
               child.Name.Substring(0, 9).ToLower() == "hyperlink")
           {
              //******Start of create hyper link******
              HyperLink link = new HyperLink();
              link.Target = child.GetAttribute("target");
              link.NavigateUrl = child.GetAttribute("url");
              // An image attribute makes an image link with alt text as its tooltip; otherwise the
              // element's text is shown in the element's font.
              if (child.GetAttribute("image") != "")
              {
                 link.ImageUrl = child.GetAttribute("image");
                 link.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
              }
              else
              {
                 link.Text = LayUtil.RplTm(Application, child.InnerText);
                 link.Font.Name = child.GetAttribute("font-family");
                 link.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                 link.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
              }
              link.ID = "hl" + child.Name;
              link.Style["Top"] = child.GetAttribute("top") + "px";
              link.Style["Left"] = child.GetAttribute("left") + "px";
              link.Style["Position"] = "absolute";

              ctrlRoot.Controls.Add(link);
              if (child.GetAttribute("tabindex") == "1")
              {
                 link.Focus();
              }
              //******End of create hyper link******
              continue;
           }
           else if (child.Name.Length >= 5 &&
            child.Name.Substring(0, 5).ToLower() == "field")
           {
              if (child.Name.Length >= 6 &&
            child.Name.Substring(0, 6).ToLower() == "fieldc")
              {
                 //******Start of create dropdown******
                 WebDropDown ddop = new WebDropDown();
                 // Elements named "fieldc..." become dropdowns. No items are added here.
                 ddop.ID = "dd" + child.Name;
                 if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                 {
                    ddop.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                 }
                 string strWidth = child.GetAttribute("width");
                 if (!LayUtil.IsNumeric(strWidth))
                 {
                    strWidth = LayUtil.DDDefWidth;
                 }
                 ddop.Width = new Unit(strWidth + "px");
                 //For width of the dropdown at runtime.
                 sb.Append(LayUtil.GetDropDownFontCss(ddop, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                 ddop.Style["Top"] = child.GetAttribute("top") + "px";
                 ddop.Style["Left"] = child.GetAttribute("left") + "px";
                 ddop.Style["Position"] = "absolute";
                 String sZIdx = "20000";
                 String sTop = child.GetAttribute("top");
                 int nTop = 0;
                 if (int.TryParse(sTop, out nTop)) sZIdx = (20000 - nTop).ToString();
                 ddop.Style["Z-Index"] = sZIdx;

                 ddop.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                 ddop.DropDownContainerHeight = new Unit("0px");
                 ddop.Font.Name = child.GetAttribute("font-family");
                 ddop.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                 ddop.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                 if (strV != "")
                 {
                    ddop.SelectedValue = strV;
                 }
                 ctrlRoot.Controls.Add(ddop);
                 if (child.GetAttribute("tabindex") == "1")
                 {
                    ddop.Focus();
                 }
                 //******End of create dropdown******
              }
              else
              {
                 // The data type comes from the "problem" definition, keyed by the element's inner
                 // text. An empty type skips the element and builds no control.
                 string strDataType = DataDesignDA.GetFieldType("problem", child.InnerText);
                 if (strDataType == "")
                 {
                    continue;
                 }

                 // The HTML editor sits inside an absolutely placed div, so the div carries the
                 // position and the editor is not moved itself.
                 if (child.GetAttribute("htmleditor") == "true")
                 {
                    //******Start of create Html Editor******
                    RadEditor edt = LayUtil.CreateHTMLEditor(this.Page, child);

                    edt.Content = strV;

                    HtmlGenericControl div = new HtmlGenericControl("div");
                    div.Style["Top"] = child.GetAttribute("top") + "px";
                    div.Style["Left"] = child.GetAttribute("left") + "px";
                    div.Style["Position"] = "absolute";
                    div.Controls.Add(edt);

                    ctrlRoot.Controls.Add(div);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                       edt.Focus();
                    }
                    //******End of create Html Editor******
                 }
                 else if (strDataType == "DateTime")
                 {
                    //******Start of create Calendar******
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                       strWidth = LayUtil.DatePickerDefWidth;
                    }
                    WebDatePicker calendar = new WebDatePicker();
                    calendar.Width = new Unit(strWidth + "px");
                    calendar.ID = "datepicker" + child.Name;
                    calendar.DisplayModeFormat = "g";
                    calendar.EditModeFormat = "g";
                    calendar.Font.Name = child.GetAttribute("font-family");
                    calendar.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    calendar.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    calendar.Style["Top"] = child.GetAttribute("top") + "px";
                    calendar.Style["Left"] = child.GetAttribute("left") + "px";
                    calendar.Style["Position"] = "absolute";
                    calendar.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                    // With strV empty, autopopulate="true" fills in the current time. Otherwise
                    // the picker is made nullable and left blank.
                    if (strV != "")
                    {
                       DateTime dt = DateTime.Parse(strV);
                       calendar.Value = dt;
                    }
                    else
                    {
                       if (child.GetAttribute("autopopulate") == "true")
                       {
                          DateTime dt = DateTime.Now;
                          calendar.Value = dt;
                       }
                       else
                       {
                          calendar.Nullable = true;
                          calendar.Value = null;
                       }
                    }

                    ctrlRoot.Controls.Add(calendar);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                       calendar.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    if (child.GetAttribute("tabindex") == "1")
                    {
                       calendar.Focus();
                    }
                    //******End of create Calendar******
                 }
                 else
                 {
                    //******Start of create textbox******
                    TextBox txtBox = new TextBox();
                    txtBox.ID = "text" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                       txtBox.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    txtBox.Style["Top"] = child.GetAttribute("top") + "px";
                    txtBox.Style["Left"] = child.GetAttribute("left") + "px";
                    txtBox.Style["Position"] = "absolute";
                    txtBox.Font.Name = child.GetAttribute("font-family");
                    txtBox.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    txtBox.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                       strWidth = LayUtil.TextDefWidth;
                    }
                    txtBox.Width = new Unit(strWidth + "px");
                    string strHeight = child.GetAttribute("height");
                    // A numeric height turns the box into a multi-line text area 16px per line:
                    // height "3" gives 48px.
                    if (LayUtil.IsNumeric(strHeight))
                    {
                       txtBox.TextMode = TextBoxMode.MultiLine;
                       txtBox.Height = new Unit((int.Parse(strHeight) * 16).ToString() + "px");
                    }
                    if (strDataType == "Decimal")
                    {
                       if (LayUtil.IsNumeric(strV))
                       {
                          // Decimal values show two places, so "3.456" shows as
                          // "3.46".
                          strV = string.Format("{0:F2}", decimal.Parse(strV));
                       }
                    }
                    txtBox.Text = strV;
                    ctrlRoot.Controls.Add(txtBox);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                       txtBox.Focus();
                    }
                    //******End of create textbox******
                 }
              }
              continue;
           }
           else if (child.Name.Length >= 5 &&
               child.Name.Substring(0, 5).ToLower() == "image")
           {
              //******Start of create image******
              HtmlImage img = new HtmlImage();
              img.Src = child.InnerText;
              img.Border = 0;
              img.Style["Cursor"] = "auto !important";
              img.Style["Top"] = child.GetAttribute("top") + "px";
              img.Style["Left"] = child.GetAttribute("left") + "px";
              img.Style["Position"] = "absolute";
              if (LayUtil.IsNumeric(child.GetAttribute("width")))
              {
                 img.Width = int.Parse(child.GetAttribute("width"));
              }
              if (LayUtil.IsNumeric(child.GetAttribute("height")))
              {
                 img.Height = int.Parse(child.GetAttribute("height"));
              }
              ctrlRoot.Controls.Add(img);
              if (child.GetAttribute("tabindex") == "1")
              {
                 img.Focus();
              }
              //******End of create image******
              continue;
           }
           else if (child.Name.Length >= 5 &&
           child.Name.Substring(0, 5).ToLower() == "sys_b")
           {
              // hide="true" drops the button from the page altogether.
              if (LayUtil.GetAttribute(child, "hide") == "true")
              {
                 continue;
              }
              // Only sys_button1 is built as the OK button. Every other sys_b element is built as
              // a cancel button that posts to LibPriority.aspx.
              if (child.Name == "sys_button1")
              {
                 //******Start of create button ok******
                 ImageButton btnOK = new ImageButton();
                 btnOK.ImageUrl = child.GetAttribute("image");
                 btnOK.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                 btnOK.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                 btnOK.Style["cursor"] = "hand";
                 btnOK.Style["Top"] = child.GetAttribute("top") + "px";
                 btnOK.Style["Left"] = child.GetAttribute("left") + "px";
                 btnOK.Style["Position"] = "absolute";
                 ctrlRoot.Controls.Add(btnOK);
                 if (child.GetAttribute("tabindex") == "1")
                 {
                    btnOK.Focus();
                 }
                 //******End of create button ok******
                 continue;
              }
              else
              {
                 //******Start of create button cancel******
                 ImageButton btnCancel = new ImageButton();
                 btnCancel.ImageUrl = child.GetAttribute("image");
                 btnCancel.PostBackUrl = "LibPriority.aspx";
                 btnCancel.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                 btnCancel.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                 btnCancel.Style["cursor"] = "hand";
                 btnCancel.Style["Top"] = child.GetAttribute("top") + "px";
                 btnCancel.Style["Left"] = child.GetAttribute("left") + "px";
                 btnCancel.Style["Position"] = "absolute";
                 ctrlRoot.Controls.Add(btnCancel);

                 if (child.GetAttribute("tabindex") == "1")
                 {
                    btnCancel.Focus();
                 }
                 //******End of create button cancel******
                 continue;
              }

           }

           // The sys_ elements that are not buttons are special fields. Assignee fields get a
           // disabled text box plus a picker link, sys_allowedit gets a Yes/No dropdown, and the
           // rest get a plain text box.
           if (child.Name.Length >= 4 &&
               child.Name.Substring(0, 4).ToLower() == "sys_")//special control
           {
               if (child.InnerText == "sys_autoresolve_assignto"
               || child.InnerText == "sys_autores_assignto"
               || child.InnerText == "sys_autoesc1_assignto"
               || child.InnerText == "sys_autoesc2_assignto"
               || child.InnerText == "sys_autoesc3_assignto")//special control
               {
                   //add a textbox
                   //******Start of create textbox******
                   TextBox txtName = new TextBox();
                   txtName.Text = strV;
                   txtName.ID = "text" + child.Name;
                   string strWidth = child.GetAttribute("width");
                   if (!LayUtil.IsNumeric(strWidth))
                   {
                       strWidth = LayUtil.TextDefWidth;
                   }
                   txtName.Width = new Unit(strWidth + "px");
                   txtName.Font.Name = child.GetAttribute("font-family");
                   txtName.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                   txtName.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                   // The box is disabled, so its value can be set only by the picker link placed
                   // beside it.
                   txtName.Enabled = false;
                   txtName.Style["Top"] = child.GetAttribute("top") + "px";
                   txtName.Style["Left"] = child.GetAttribute("left") + "px";
                   txtName.Style["Position"] = "absolute";
                   ctrlRoot.Controls.Add(txtName);
                   if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                   {
                       txtName.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                   }

                   if (child.GetAttribute("tabindex") == "1")
                   {
                       txtName.Focus();
                   }
                   HyperLink link = new HyperLink();
                   link.NavigateUrl = "javascript:selectuser('" + txtName.ClientID + "','sys_requesttype_id');";
                   link.ImageUrl = "Application_Images/16x16/select_16px.png";
                   link.ToolTip = "Select " + Application["appuserterm"];
                   link.ID = "hl" + child.Name;
                   link.Style["Top"] = child.GetAttribute("top") + "px";
                   // The link sits right of the box, at left plus width plus LayUtil.PixelSpace.
                   // With left 100 and width 200 it lands at 300 plus that space. The left
                   // attribute must be a whole number or int.Parse throws FormatException.
                   link.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                   link.Style["Position"] = "absolute";

                   ctrlRoot.Controls.Add(link);
               }

               else if (child.InnerText == "sys_autoresolve_assigntogroup"
               || child.InnerText == "sys_autoesc1_assigntogroup"
               || child.InnerText == "sys_autoesc2_assigntogroup"
               || child.InnerText == "sys_autoesc3_assigntogroup"
               || child.InnerText == "sys_autores_assigntogroup")//special control
               {
                   //add a textbox
                   //******Start of create textbox******
                   TextBox txtName = new TextBox();
                   txtName.Text = strV;
                   txtName.ID = "text" + child.Name;
                   string strWidth = child.GetAttribute("width");
                   if (!LayUtil.IsNumeric(strWidth))
                   {
                       strWidth = LayUtil.TextDefWidth;
                   }
                   txtName.Width = new Unit(strWidth + "px");
                   txtName.Font.Name = child.GetAttribute("font-family");
                   txtName.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                   txtName.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                   txtName.Enabled = false;
                   txtName.Style["Top"] = child.GetAttribute("top") + "px";
                   txtName.Style["Left"] = child.GetAttribute("left") + "px";
                   txtName.Style["Position"] = "absolute";
                   ctrlRoot.Controls.Add(txtName);
                   if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                   {
                       txtName.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                   }

                   if (child.GetAttribute("tabindex") == "1")
                   {
                       txtName.Focus();
                   }
                   HyperLink link = new HyperLink();
                   // The group variant calls selectanalgroup instead of selectuser and adds "
                   // Group" to the tooltip; everything else matches the block above.
                   link.NavigateUrl = "javascript:selectanalgroup('" + txtName.ClientID + "','sys_requesttype_id');";
                   link.ImageUrl = "Application_Images/16x16/select_16px.png";
                   link.ToolTip = "Select " + Application["appuserterm"] + " Group";
                   link.ID = "hl" + child.Name;
                   link.Style["Top"] = child.GetAttribute("top") + "px";
                   link.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                   link.Style["Position"] = "absolute";

                   ctrlRoot.Controls.Add(link);
               }
               else if (child.InnerText == "sys_allowedit")//special control
               {
                   //add a dropdown list
                   Infragistics.Web.UI.ListControls.WebDropDown ddop = new Infragistics.Web.UI.ListControls.WebDropDown();
                   ddop.ID = "dd" + child.Name;
                   if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                   {
                       ddop.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                   }
                   string strWidth = child.GetAttribute("width");
                   if (!LayUtil.IsNumeric(strWidth))
                   {
                       strWidth = LayUtil.DDDefWidth;
                   }
                   ddop.Width = new Unit(strWidth + "px");
                   //For width of the dropdown at runtime.
                   sb.Append(LayUtil.GetDropDownFontCss(ddop, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                   ddop.Style["Top"] = child.GetAttribute("top") + "px";
                   ddop.Style["Left"] = child.GetAttribute("left") + "px";
                   ddop.Style["Position"] = "absolute";
                   String sZIdx = "20000";
                   String sTop = child.GetAttribute("top");
                   int nTop = 0;
                   if (int.TryParse(sTop, out nTop)) sZIdx = (20000 - nTop).ToString();
                   ddop.Style["Z-Index"] = sZIdx;

                   ddop.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                   ddop.DropDownContainerHeight = new Unit("0px");
                   ddop.Font.Name = child.GetAttribute("font-family");
                   ddop.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                   ddop.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                   // The item values are "0" for No and "1" for Yes. An empty strV defaults to
                   // "0", so No is selected.
                   DropDownItem ddi = new DropDownItem("No", "0");
                   ddop.Items.Add(ddi);
                   ddi = new DropDownItem("Yes", "1");
                   ddop.Items.Add(ddi);

                   if (strV == "")
                   {
                       strV = "0";
                   }

                   ddop.SelectedValue = strV;


                   ctrlRoot.Controls.Add(ddop);
                   if (child.GetAttribute("tabindex") == "1")
                   {
                       ddop.Focus();
                   }
               }
               else
               {
                   //else just a number.
                   //Put an textbox
                   //******Start of create textbox******
                   TextBox txtName = new TextBox();
                   // The remaining sys_ fields become enabled plain text boxes with no picker.
                   txtName.Text = strV;
                   txtName.ID = "text" + child.Name;
                   if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                   {
                       txtName.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                   }
                   string strWidth = child.GetAttribute("width");
                   if (!LayUtil.IsNumeric(strWidth))
                   {
                       strWidth = LayUtil.TextDefWidth;
                   }
                   txtName.Width = new Unit(strWidth + "px");
                   txtName.Style["Top"] = child.GetAttribute("top") + "px";
                   txtName.Style["Left"] = child.GetAttribute("left") + "px";
                   txtName.Style["Position"] = "absolute"; 
                   txtName.Font.Name = child.GetAttribute("font-family");
                   txtName.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                   txtName.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                   ctrlRoot.Controls.Add(txtName);
                   if (child.GetAttribute("tabindex") == "1")
                   {
                       txtName.Focus();
                   }
               }
           }
        }


        sb.AppendLine("</style>");
        // Written once at the end, so the style block holds the CSS of every dropdown built in
        // this call.
        StyleArea.InnerHtml = sb.ToString();
    }

    /// <summary>
    /// Builds the result grid and its pager inside a tab and adds them to ctrlRoot. The search runs
    /// again here through FindAsset, filtered by the same site rules as UpdateList. Nothing is
    /// built when the user record is missing.
    /// </summary>
    private void GenDGControl(XmlElement child, Control ctrlRoot)
    {
        //get user AutoRefresh Setting
        DataSet ds1 = UserDA.GetUserInfo(Session["User"].ToString());
        if (ds1 == null || ds1.Tables.Count <= 0 || ds1.Tables[0].Rows.Count <= 0)
            return;

        // "0" is stored as an empty string, so any reader of AutoRefresh sees empty when auto
        // refresh is off.
        AutoRefresh = ds1.Tables[0].Rows[0]["sys_autorefresh"].ToString();
        if (AutoRefresh == "0")
        {
            AutoRefresh = "";
        }

        //Create tab control
        //******Start of create tab pane******
        String sPfx = "";
        SqlCommand sqlCmd = null;
        SqlParameter sqlP;

        // The tab's fixed ID "ProblemTabs" is what the removal step below searches for when the
        // grid is rebuilt.
        Infragistics.Web.UI.LayoutControls.WebTab ctrltab = new Infragistics.Web.UI.LayoutControls.WebTab();
        ctrltab.Tabs.Clear();
        ctrltab.EnableOverlappingTabs = true;
        ctrltab.BorderStyle = BorderStyle.None;
        ctrltab.VisibleHeader = false;
        ctrltab.ID = "ProblemTabs";
        ctrltab.BorderWidth = Unit.Pixel(0);
        ctrltab.BorderColor = LayUtil.GetColorFrmStr(
            LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor"));

        // The tab is offset from the result element's position: top 50 and left 10 become 350px
        // and 25px. Both attributes must be numeric, because Convert.ToInt32 throws
        // FormatException on an empty string.
        int nTop = System.Convert.ToInt32(child.GetAttribute("top"));
        nTop += 300;
        int nLeft = System.Convert.ToInt32(child.GetAttribute("left"));
        nLeft += 15;
        ctrltab.Style["Top"] = nTop.ToString() + "px";
        ctrltab.Style["Left"] = nLeft.ToString() + "px";
        ctrltab.Style["Position"] = "absolute";

        Infragistics.Web.UI.LayoutControls.ContentTabItem pg;
        pg = new Infragistics.Web.UI.LayoutControls.ContentTabItem();
        pg.BorderStyle = BorderStyle.None;
        pg.AutoSize = Infragistics.Web.UI.DefaultableBoolean.True;
        // bInTab false gives the grid the ID "dgResult", which the resize extender targets below.
        Infragistics.Web.UI.GridControls.WebDataGrid dgTicket = GenDG(child, false);

        //Create a custom pager(no scroll and scroll)
        CustomPager pger = this.LoadControl("~/CustomPager.ascx") as CustomPager;
        // Both pager events save the new index or size in session and call ReBind to rebuild the
        // grid.
        pger.OnPageChange += new CustomPager.PageChange(pger_Command_All);
        pger.OnPageSizeChange += new CustomPager.PageSizeChange(pgerr_All);
        pger.ControlAttribute = "Single";

        // The index and size come from session, or default to 0 and the layout page size.
        // GetPageSize treats an index below 1 as page 1.
        pger.CurrentIndex = GetCurPageIndex();
        pger.PageSize = GetCurPageSize();

        pger.GenerateFirstLastSection = true;
        pger.GeneratePagerInfoSection = true;
        pger.GenerateGoToSection = true;

        DataTable SourceData = FindAsset();
        // FindAsset returns null when no checked category returns a table; an empty table is used
        // then.
        if (SourceData == null)
            SourceData = new DataTable();
        ApplySiteFilter(SourceData);
        int nCount = SourceData.Rows.Count;
        pger.ItemCount = nCount;
        // The index is clamped to the page count: 45 rows at 20 per page give 3 pages, so a stored
        // index of 5 becomes 3.
        if (pger.CurrentIndex > pger.NumbersofPages)
            pger.CurrentIndex = pger.NumbersofPages;

        int maxrow = 0;
        // For page 3 at 20 per page, the start offset is 40 and maxrow is 61.
        int n = GetPageSize(pger, out maxrow);

        // With the numbers above and 45 rows, the pager shows rows 41 to 45, because 60 is capped
        // at the row count.
        pger.MinRowNumber = n + 1;
        pger.MaxRowNumber = maxrow - 1 < nCount ? maxrow - 1 : nCount;

        // The grid source is a DataSet because MyPagerTemplateProblem reads its table as the first
        // table of a DataSet.
        DataSet ds = new DataSet();
        ds.Tables.Add(SourceData);

        dgTicket.DataSource = ds;
        // The stored index is used when it is inside the grid's page count. Otherwise it falls
        // back to the last page, for example 2 when there are 3 pages.
        dgTicket.Behaviors.Paging.PageSize = GetCurPageSize();
        int pageIndex = GetCurPageIndex();
        if (dgTicket.Behaviors.Paging.PageCount > pageIndex)
        {
            dgTicket.Behaviors.Paging.PageIndex = pageIndex;
        }
        else if (dgTicket.Behaviors.Paging.PageCount > 0)
        {
            dgTicket.Behaviors.Paging.PageIndex = dgTicket.Behaviors.Paging.PageCount - 1;
        }
        // Grid paging is switched off after size and index are set, and the custom pager's own row
        // range is the one shown.
        dgTicket.Behaviors.Paging.Enabled = false;
        dgTicket.EnableAjax = false;
        dgTicket.DataBind();

        // Grid and pager sit in separate panels inside one container, so the pager renders below
        // the grid in the tab.
        Panel panRoot = new Panel();
        panRoot.Controls.Add(dgTicket);

        Panel panPager = new Panel();
        panPager.Controls.Add(pger);

        Panel _container = new Panel();
        _container.Controls.Add(panRoot);
        _container.Controls.Add(panPager);

       pg.Controls.Add(_container);

        ctrltab.Tabs.Add(pg);

        pg.BackColor = LayUtil.GetColorFrmStr(
                LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor"));

        pg.ScrollBars = Infragistics.Web.UI.ContentOverflow.Auto;

        // A tab from an earlier build in this request is removed first. Two "ProblemTabs" controls
        // in the same placeholder would clash on ID.
        Infragistics.Web.UI.LayoutControls.WebTab wb = (Infragistics.Web.UI.LayoutControls.WebTab)ctrlRoot.FindControl("ProblemTabs");
        if (wb != null)
        {
            ctrlRoot.Controls.Remove(wb);
        }
        ctrlRoot.Controls.Add(ctrltab);


        //******End of create tab pane******

        //Add extender controller
        //******Start of create Extender******
        this.extSize.ID = "extAll";
        // The page's extSize control is renamed, pointed at the grid, and moved into the tab, so
        // resizing calls the client function myResizeFnc.
        this.extSize.TargetControlID = dgTicket.ID;
        this.extSize.OnClientResize = "myResizeFnc";
        this.extSize.OnClientResizing = "myResizeFnc";
        pg.Controls.Add(this.extSize);
        //******End of create Extender******
    }

    /// <summary>
    /// Removes rows whose site, taken from FULLLOCATIONNAME by GetSiteFrmLoc, is not among the
    /// user's allowed sites.
    /// </summary>
    private void ApplySiteFilter(DataTable source)
    {
        Hashtable htUserSite = new Hashtable();
        // The method returns without removing anything when the user record is missing, when an
        // end user has no site, or when a non-end user's first row does not have
        // sys_assetaccesssite "1".
        if (Session["Role"].ToString() == "enduser")
        {
            DataSet enduserInfo = UserDA.GetEUserInfo(Session["User"].ToString());
            if (enduserInfo == null || enduserInfo.Tables.Count <= 0 || enduserInfo.Tables[0].Rows.Count <= 0)
                return;
            String strSiteID = enduserInfo.Tables[0].Rows[0]["sys_siteid"].ToString();
            if (strSiteID == "")
                return;
            htUserSite[strSiteID] = "true";
        }
        else
        {
            DataSet userInfo = UserDA.GetUserInfoAndSite(Session["User"].ToString());
            if (userInfo == null || userInfo.Tables.Count <= 0 || userInfo.Tables[0].Rows.Count <= 0)
                return;
            if (userInfo.Tables[0].Rows[0]["sys_assetaccesssite"].ToString() != "1")
                return;
            // The indexer is used instead of Add, so a site ID repeated across rows simply writes
            // the same key twice.
            foreach (DataRow dr in userInfo.Tables[0].Rows)
                htUserSite[dr["sys_siteid"].ToString()] = "true";
        }
        // Rows are walked from the end so RemoveAt does not shift rows that have not been checked
        // yet.
        for (int i = source.Rows.Count - 1; i >= 0; i--)
        {
            if (htUserSite[GetSiteFrmLoc(source.Rows[i]["FULLLOCATIONNAME"].ToString())] == null)
                source.Rows.RemoveAt(i);
        }
    }

    /// <summary>
    /// Saves this page's query string, with back=true added once, as the back link in session under
    /// two keys.
    /// </summary>
    void SetPageBack()
    {
        string strQuery = Request.QueryString.ToString();

        // "a=1" becomes "a=1&back=true", an empty query becomes "back=true", and a query that
        // already has it is left unchanged.
        if (strQuery.IndexOf("back=true") == -1)
        {
            if (strQuery != "")
            {
                strQuery = strQuery + "&";
            }
            strQuery = strQuery + "back=true";
        }
        Session["ProblemList"] = "UserProblem.aspx?" + strQuery;
        Session["ButtonBack"] = Session["ProblemList"];
    }

    /// <summary>
    /// Returns the sort column key saved by dgResult_ColSorted, or an empty string when none is
    /// saved.
    /// </summary>
    private string GetSortField()
    {
        string strSortField = "";
        if (Session["ProblemSortField"] != null)
        {
            strSortField = Session["ProblemSortField"].ToString();
        }

        return strSortField;
    }

    /// <summary>
    /// Defaults to ascending. The cast needs the session value to be a SortDirection, which
    /// dgResult_ColSorted stores.
    /// </summary>
    private Infragistics.Web.UI.SortDirection GetSortAsc()
    {
        Infragistics.Web.UI.SortDirection sortAsc = Infragistics.Web.UI.SortDirection.Ascending;
        if (Session["ProblemSortAsc"] != null)
        {
            sortAsc = (Infragistics.Web.UI.SortDirection)Session["ProblemSortAsc"];
        }

        return sortAsc;
    }

    /// <summary>
    /// Returns the saved page index, or 0 when the session value is missing or not numeric.
    /// </summary>
    private int GetCurPageIndex()
    {
        int nCurPageIndex = 0;
        if (Session["ProblemListPage"] != null)
        {
            string strIndex = Session["ProblemListPage"].ToString();
            if (LayUtil.IsNumeric(strIndex))
            {
                nCurPageIndex = int.Parse(strIndex);
            }
        }

        return nCurPageIndex;
    }

    /// <summary>
    /// A numeric session size overwrites the nPageSize field before it is returned. Later reads of
    /// the field, including the pager template's, then see the session size instead of the
    /// layout's.
    /// </summary>
    private int GetCurPageSize()
    {
        int nCurPageSize = nPageSize;
        if (Session["ProblemListPageSize"] != null)
        {
            string strSize = Session["ProblemListPageSize"].ToString();
            if (LayUtil.IsNumeric(strSize))
            {
                nPageSize = int.Parse(strSize);
            }
        }

        return nPageSize;
    }

    /// <summary>
    /// Resets only the sort column and page index; the page size and sort direction stay in
    /// session.
    /// </summary>
    private void ClearBackSession()
    {
        Session["ProblemSortField"] = null;
        Session["ProblemListPage"] = null;
    }

    void pger_Command_All(object sender, CommandEventArgs e)
    {
        CustomPager pger = sender as CustomPager;
        if (pger != null)
        {
            // The command argument must convert to a whole number; it becomes the page index that
            // GenDGControl reads back.
            Session["ProblemListPage"] = System.Convert.ToInt32(e.CommandArgument);
            ReBind();
        }
    }

    /// <summary>
    /// The new size goes to session, where GetCurPageSize picks it up during ReBind.
    /// </summary>
    void pgerr_All(int pageSize, string controlAttribute)
    {
        Session["ProblemListPageSize"] = pageSize;
        ReBind();
    }

    /// <summary>
    /// Returns the zero-based offset of the first row on the current page. It also clamps the index
    /// to at least 1 and outputs the page's end bound as one past the last row number.
    /// </summary>
    private int GetPageSize(CustomPager pger, out int maxRowNumber)
    {
        // Page 1 gives offset 0. Index 0 would give a negative offset, which the next step raises
        // to 0.
        int n = (pger.CurrentIndex - 1) * pger.PageSize;

        //Modify the start row number
        n = n > 0 ? n : 0;

        //Modify the current page
        pger.CurrentIndex = pger.CurrentIndex > 0 ? pger.CurrentIndex : 1;

        // Page 2 at 20 rows gives 41, one more than the last row number, 40. The caller subtracts
        // 1.
        maxRowNumber = (pger.CurrentIndex) * pger.PageSize + 1;
        return n;
    }

    /// <summary>
    /// Rebuilds only the grid, by running GenDGControl for each result element of the layout.
    /// Labels, fields and buttons are left as they are. xmlForm must already be loaded in this
    /// request.
    /// </summary>
    private void ReBind()
    {
        Control ctrlRoot;
        //Call form loop
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            ctrlRoot = this.phCtrls;            
            if (child.Name.Length >= 6 &&
                child.Name.Substring(0, 6).ToLower() == "result")
            {
                GenDGControl(child, ctrlRoot);
                continue;
            }           
        }
    }

    public void SetAutoUrl()
    {
    }

    /// <summary>
    /// Stores the chosen filter, records a back link that carries it, clears every dynamic control,
    /// resets the saved page and sort, and rebuilds with the filter restored. LoadCtrl then needs
    /// xmlForm to be loaded in this request.
    /// </summary>
    protected void Filter_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        WebDropDown combo = (WebDropDown)sender;
        strFilter = combo.SelectedValue;
        SetAutoUrl();

        // The back link points to UserProblem.aspx with the filter value appended as it is.
        Session["ProblemList"] = "UserProblem.aspx?back=true&filter=" + strFilter;
        Session["ButtonBack"] = Session["ProblemList"];

        phCtrls.Controls.Clear();
        ClearBackSession();

        LoadCtrl(true);
    }

    /// <summary>
    /// The cell template for one grid column. It is built from a layout column element and turns
    /// certain columns into links to that row's asset details.
    /// </summary>
    class GridCell : ITemplate
    {
        private AWAssetSrch ParentPage;
        private XmlElement node;

        public GridCell(AWAssetSrch pPage, XmlElement child)
        {
            this.ParentPage = pPage;
            this.node = child;
        }

        /// <summary>
        /// Only elements whose name starts with "field" are handled. Ten asset columns, from
        /// _ASSETID to _ASSETTAG, each become a link, and any other column, DataFrom and ExactVal
        /// included, leaves its cell empty.
        /// </summary>
        public void InstantiateIn(Control container)
        {
            Style s = new Style();

            GridRecordItem gr = ((Infragistics.Web.UI.TemplateContainer)container).Item as GridRecordItem;

            string strNode = node.Name;
            if (strNode.Length >= 5 &&
                strNode.Substring(0, 5).ToLower() == "field")
            {
                if (node.InnerText == "_ASSETID")
                {
                    HyperLink linkViewProblem = new HyperLink();
                    linkViewProblem.Style.Add("TEXT-DECORATION", "none");

                    // Every link opens AWAssetInfoRPC.aspx with the row's _ASSETID, whichever
                    // column shows it. A row with _ASSETID 42 and _NAME "PC01" shows "PC01"
                    // linking to AssetID=42. The data item must be a DataRowView with an _ASSETID
                    // column.
                    linkViewProblem.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"].ToString();
                    linkViewProblem.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    linkViewProblem.Font.Name = node.GetAttribute("font-family");
                    linkViewProblem.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    linkViewProblem.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    linkViewProblem.ID = "hl" + node.Name;
               
                    container.Controls.Add(linkViewProblem);
                }
                if (node.InnerText == "_NAME")
                {
                    HyperLink linkViewProblem = new HyperLink();
                    linkViewProblem.Style.Add("TEXT-DECORATION", "none");

                    linkViewProblem.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"].ToString();
                    linkViewProblem.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    linkViewProblem.Font.Name = node.GetAttribute("font-family");
                    linkViewProblem.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    linkViewProblem.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    linkViewProblem.ID = "hl" + node.Name;

                    container.Controls.Add(linkViewProblem);
                }
                if (node.InnerText == "_LOCATIONID")
                {
                    HyperLink linkViewProblem = new HyperLink();
                    linkViewProblem.Style.Add("TEXT-DECORATION", "none");

                    linkViewProblem.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"].ToString();
                    linkViewProblem.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    linkViewProblem.Font.Name = node.GetAttribute("font-family");
                    linkViewProblem.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    linkViewProblem.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    linkViewProblem.ID = "hl" + node.Name;

                    container.Controls.Add(linkViewProblem);
                }
                if (node.InnerText == "_IPADDRESS")
                {
                    HyperLink linkViewProblem = new HyperLink();
                    linkViewProblem.Style.Add("TEXT-DECORATION", "none");

                    linkViewProblem.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"].ToString();
                    linkViewProblem.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    linkViewProblem.Font.Name = node.GetAttribute("font-family");
                    linkViewProblem.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    linkViewProblem.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    linkViewProblem.ID = "hl" + node.Name;

                    container.Controls.Add(linkViewProblem);
                }
                if (node.InnerText == "_DOMAINID")
                {
                    HyperLink linkViewProblem = new HyperLink();
                    linkViewProblem.Style.Add("TEXT-DECORATION", "none");

                    linkViewProblem.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"].ToString();
                    linkViewProblem.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    linkViewProblem.Font.Name = node.GetAttribute("font-family");
                    linkViewProblem.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    linkViewProblem.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    linkViewProblem.ID = "hl" + node.Name;

                    container.Controls.Add(linkViewProblem);
                }
                if (node.InnerText == "_MACADDRESS")
                {
                    HyperLink linkViewProblem = new HyperLink();
                    linkViewProblem.Style.Add("TEXT-DECORATION", "none");

                    linkViewProblem.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"].ToString();
                    linkViewProblem.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    linkViewProblem.Font.Name = node.GetAttribute("font-family");
                    linkViewProblem.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    linkViewProblem.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    linkViewProblem.ID = "hl" + node.Name;

                    container.Controls.Add(linkViewProblem);
                }
                if (node.InnerText == "_MAKE")
                {
                    HyperLink linkViewProblem = new HyperLink();
                    linkViewProblem.Style.Add("TEXT-DECORATION", "none");

                    linkViewProblem.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"].ToString();
                    linkViewProblem.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    linkViewProblem.Font.Name = node.GetAttribute("font-family");
                    linkViewProblem.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    linkViewProblem.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    linkViewProblem.ID = "hl" + node.Name;

                    container.Controls.Add(linkViewProblem);
                }
                if (node.InnerText == "_MODEL")
                {
                    HyperLink linkViewProblem = new HyperLink();
                    linkViewProblem.Style.Add("TEXT-DECORATION", "none");

                    linkViewProblem.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"].ToString();
                    linkViewProblem.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    linkViewProblem.Font.Name = node.GetAttribute("font-family");
                    linkViewProblem.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    linkViewProblem.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    linkViewProblem.ID = "hl" + node.Name;

                    container.Controls.Add(linkViewProblem);
                }
                if (node.InnerText == "_SERIAL_NUMBER")
                {
                    HyperLink linkViewProblem = new HyperLink();
                    linkViewProblem.Style.Add("TEXT-DECORATION", "none");

                    linkViewProblem.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"].ToString();
                    linkViewProblem.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    linkViewProblem.Font.Name = node.GetAttribute("font-family");
                    linkViewProblem.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    linkViewProblem.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    linkViewProblem.ID = "hl" + node.Name;

                    container.Controls.Add(linkViewProblem);
                }
                if (node.InnerText == "_ASSETTAG")
                {
                    HyperLink linkViewProblem = new HyperLink();
                    linkViewProblem.Style.Add("TEXT-DECORATION", "none");

                    linkViewProblem.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"].ToString();
                    linkViewProblem.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    linkViewProblem.Font.Name = node.GetAttribute("font-family");
                    linkViewProblem.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    linkViewProblem.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    linkViewProblem.ID = "hl" + node.Name;

                    container.Controls.Add(linkViewProblem);
                }                
            }
        }
    }

    /// <summary>
    /// A grid pager template with first, previous, next and last links, a page-number list, a
    /// row-range label and a rows-per-page list. Each change updates its own index or size,
    /// redraws, and reports the grid's new paging to the page so it is saved in session.
    /// </summary>
    class MyPagerTemplateProblem : ITemplate
    {
        #region private

        private WebDataGrid dg;
        private Control rootCtrl;
        private int nPageIndex;
        private int nCurPageIndex;
        private int nPageSize;

        #endregion

        #region Constructor
        /// <summary>
        /// Keeps the grid, the starting page index and the page size; the page argument is not
        /// kept.
        /// </summary>
        public MyPagerTemplateProblem(WebDataGrid dgGrid, Page page, int pageindex, int pagesize)
        {
            this.dg = dgGrid;
            this.nPageSize = pagesize;
            this.nPageIndex = pageindex;
        }
        #endregion

        #region Implements methods from ITemplate interface

        /// <summary>
        /// The container is kept so that LoadCtrl can clear it and redraw it after every paging
        /// change.
        /// </summary>
        public void InstantiateIn(Control container)
        {
            this.rootCtrl = container;
            LoadCtrl();

        }

        private void ddlPage_SelectedIndexChanged(object sender, EventArgs e)
        {
            DropDownList ddltinsline = (DropDownList)sender;
            string strVal = ddltinsline.SelectedValue;
            if (LayUtil.IsNumeric(strVal))
            {
                // The page list is numbered from 1 and the index is zero-based, so choosing "3"
                // sets index 2.
                nPageIndex = Int32.Parse(strVal) - 1;
                LoadCtrl();
                ((AWAssetSrch)this.dg.Page).dgResult_PageIndexChanged(dg);
            }
        }

        private void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            DropDownList ddltinsline = (DropDownList)sender;
            string strVal = ddltinsline.SelectedValue;
            if (LayUtil.IsNumeric(strVal))
            {
                nPageSize = Int32.Parse(strVal);
                LoadCtrl();
                ((AWAssetSrch)this.dg.Page).dgResult_PageSizeChanged(dg);
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Clamps the index to the grid's pages, works out the row range and total pages, then
        /// redraws every pager control. With 45 rows, 20 per page and index 2, it shows page 3 of 3
        /// and rows 41 to 45 of 45. With no rows the total is 0 and the container stays empty.
        /// </summary>
        public void LoadCtrl()
        {
            rootCtrl.Controls.Clear();
            int pageSize = nPageSize;
            // This local Page is the grid's page cast to AWAssetSrch. It gives access to Server
            // for encoding and to the page's nPageSize.
            AWAssetSrch Page = (AWAssetSrch)this.dg.Page;

            this.dg.Behaviors.Paging.PageSize = pageSize;
            if (dg.Behaviors.Paging.PageCount > nPageIndex)
            {
               dg.Behaviors.Paging.PageIndex = nPageIndex;
            }
            else if (dg.Behaviors.Paging.PageCount > 0)
            {
               dg.Behaviors.Paging.PageIndex = dg.Behaviors.Paging.PageCount - 1;
            }
            
            // Reading the index back from the grid keeps the pager in step after a clamp. For
            // example, index 5 on a 3-page grid becomes 2.
            nPageIndex = dg.Behaviors.Paging.PageIndex;


            // The grid's DataSource must be a DataSet, as GenDGControl sets it. Its first table
            // supplies the row count.
            DataTable dt = ((DataSet)(dg.DataSource)).Tables[0];

            int nIndex = nPageIndex;

            // Row numbers shown to the user start at 1. Index 0 at 20 per page covers rows 1 to
            // 20.
            int nStart = pageSize * nIndex + 1;//page row numbers start from 1 for the user
            int nEnd = pageSize * (nIndex + 1);
            int nCount = dt.Rows.Count;
            if (nCount == 0)
            {
                nStart = 0;
            }
            if (nEnd > nCount)
            {
                nEnd = nCount;
            }

            // Total pages round up: 45 rows at 20 per page give 3.
            int nTotalPage = (int)Math.Ceiling(((double)nCount) / ((double)pageSize));
            if (nTotalPage == 0)
            {
                return;
            }
            this.nCurPageIndex = nPageIndex;

            HtmlGenericControl div = new HtmlGenericControl("div");
            div.Style["width"] = "100%";
            div.Style["text-align"] = "center";
            // On the first page, << and < are plain labels, so they cannot post back to a page
            // before the first.
            if (nPageIndex != 0)
            {
                //first
                LinkButton lbtnFirst = new LinkButton();
                lbtnFirst.Text = Page.Server.HtmlEncode("<<");
                lbtnFirst.Click += new EventHandler(lbtnFirst_Click);
                lbtnFirst.ToolTip = "First Page";

                div.Controls.Add(lbtnFirst);

                Literal lt = new Literal();
                lt.Text = "&nbsp;";
                div.Controls.Add(lt);

                LinkButton lbtnPrev = new LinkButton();
                lbtnPrev.Text = Page.Server.HtmlEncode("<");
                lbtnPrev.Click += new EventHandler(lbtnPrev_Click);
                lbtnPrev.ToolTip = "Previous Page";

                div.Controls.Add(lbtnPrev);

                lt = new Literal();
                lt.Text = "&nbsp;";
                div.Controls.Add(lt);
            }
            else
            {
                Label lbtnFirst = new Label();
                lbtnFirst.Text = Page.Server.HtmlEncode("<<");
                div.Controls.Add(lbtnFirst);

                Literal lt = new Literal();
                lt.Text = "&nbsp;";
                div.Controls.Add(lt);


                Label lbtnPrev = new Label();
                lbtnPrev.Text = Page.Server.HtmlEncode("<");
                div.Controls.Add(lbtnPrev);

                lt = new Literal();
                lt.Text = "&nbsp;";
                div.Controls.Add(lt);
            }

            Label lbPage = new Label();
            lbPage.Text = "Page ";
            div.Controls.Add(lbPage);

            DropDownList ddlP = new DropDownList();
            for (int i = 1; i <= nTotalPage; i++)
            {
                ddlP.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            // The zero-based index picks the matching 1-based item: index 2 selects "3".
            ddlP.SelectedIndex = nPageIndex;
            ddlP.AutoPostBack = true;
            ddlP.ID = "idPageIndex";
            ddlP.SelectedIndexChanged += new EventHandler(ddlPage_SelectedIndexChanged);
            div.Controls.Add(ddlP);

            Label lbOf = new Label();
            lbOf.Text = " of " + nTotalPage.ToString() + " (";
            div.Controls.Add(lbOf);


            Label lb = new Label();
            lb.Text = nStart.ToString() + " to " + nEnd.ToString() + " of " + nCount.ToString() + " Problems)";
            lb.ID = "lbPager";
            div.Controls.Add(lb);

            // On the last page, > and >> are plain labels, so no link points past the end.
            if (nPageIndex != nTotalPage - 1)
            {
                Literal lt = new Literal();
                lt.Text = "&nbsp;";
                div.Controls.Add(lt);

                LinkButton lbtnNext = new LinkButton();
                lbtnNext.Text = Page.Server.HtmlEncode(">");
                lbtnNext.Click += new EventHandler(lbtnNext_Click);
                lbtnNext.ToolTip = "Next Page";

                div.Controls.Add(lbtnNext);

                lt = new Literal();
                lt.Text = "&nbsp;";
                div.Controls.Add(lt);

                LinkButton lbtnLast = new LinkButton();
                lbtnLast.Text = Page.Server.HtmlEncode(">>");
                lbtnLast.Click += new EventHandler(lbtnLast_Click);
                lbtnLast.ToolTip = "Last Page";

                div.Controls.Add(lbtnLast);
            }
            else
            {
                Literal lt = new Literal();
                lt.Text = "&nbsp;";
                div.Controls.Add(lt);
                Label lbtnNext = new Label();
                lbtnNext.Text = Page.Server.HtmlEncode(">");
                div.Controls.Add(lbtnNext);

                lt = new Literal();
                lt.Text = "&nbsp;";
                div.Controls.Add(lt);
                Label lbtnLast = new Label();
                lbtnLast.Text = Page.Server.HtmlEncode(">>");
                div.Controls.Add(lbtnLast);
            }

            Literal lp = new Literal();
            lp.Text = "&nbsp;&nbsp;&nbsp;";
            div.Controls.Add(lp);

            Label lbEach = new Label();
            lbEach.Text = "Show ";
            div.Controls.Add(lbEach);


            DropDownList ddlPageSize = new DropDownList();
            int nOrgPageSize = Page.nPageSize;

            // The size list steps by LayUtil.nPageSizeStep up to LayUtil.nPageMaxSize. The page's
            // own size is put first when it falls off that step or above the maximum. With a step
            // of 10, a maximum of 50 and a size of 25, the list reads 25, 10, 20, 30, 40, 50.
            if (nOrgPageSize % LayUtil.nPageSizeStep != 0 ||
                nOrgPageSize > LayUtil.nPageMaxSize)
            {
                ddlPageSize.Items.Add(new ListItem(nOrgPageSize.ToString(),
                    nOrgPageSize.ToString()));
            }
            for (int i = LayUtil.nPageSizeStep; i <= LayUtil.nPageMaxSize;
                i += LayUtil.nPageSizeStep)
            {
                ddlPageSize.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            // The current size must match one of the items added above. Setting SelectedValue to a
            // value that is not in the list throws ArgumentOutOfRangeException.
            ddlPageSize.SelectedValue = pageSize.ToString();
            ddlPageSize.AutoPostBack = true;
            ddlPageSize.ID = "idPageSize";
            ddlPageSize.SelectedIndexChanged += new EventHandler(ddlPageSize_SelectedIndexChanged);
            div.Controls.Add(ddlPageSize);

            lb = new Label();
            lb.Text = " Rows Per Page";
            div.Controls.Add(lb);
            rootCtrl.Controls.Add(div);
        }

        /// <summary>
        /// Jumps to index 0, redraws, and has the page save the grid's new index in session.
        /// </summary>
        private void lbtnFirst_Click(object sender, EventArgs e)
        {
            this.nPageIndex = 0;
            LoadCtrl();
            ((AWAssetSrch)this.dg.Page).dgResult_PageIndexChanged(dg);
        }

        /// <summary>
        /// Steps back one page. The link exists only when the index is above 0, and LoadCtrl clamps
        /// again in any case.
        /// </summary>
        private void lbtnPrev_Click(object sender, EventArgs e)
        {
            this.nPageIndex -= 1;
            LoadCtrl();
            ((AWAssetSrch)this.dg.Page).dgResult_PageIndexChanged(dg);
        }

        /// <summary>
        /// Jumps to the grid's last zero-based page.
        /// </summary>
        private void lbtnLast_Click(object sender, EventArgs e)
        {
            this.nPageIndex = dg.Behaviors.Paging.PageCount - 1;
            LoadCtrl();
            ((AWAssetSrch)this.dg.Page).dgResult_PageIndexChanged(dg);
        }

        /// <summary>
        /// Steps forward one page. The link exists only before the last page, and LoadCtrl clamps
        /// the index to the page count.
        /// </summary>
        private void lbtnNext_Click(object sender, EventArgs e)
        {
            this.nPageIndex += 1;
            LoadCtrl();
            ((AWAssetSrch)this.dg.Page).dgResult_PageIndexChanged(dg);
        }
        #endregion

    }
    /// <summary>
    /// Returns an empty string for any request type.
    /// </summary>
    private string GetReqTypeShort(string strReqType)
    {
        return "";
    }

    /// <summary>
    /// Returns null in every case.
    /// </summary>
    private DataSet GetListDataSet()
    {
        return null;
    }
    /// <summary>
    /// These color and text lookups all return an empty string whatever the ID.
    /// </summary>
    private string GetProblemColor(string strProblemId)
    {
        return "";
    }

    private string GetPriorityColor(string strProblemId)
    {
        return "";
    }

    private string GetStatusColor(string strProblemId)
    {
        return "";
    }
    private string GetImpactText(string strId)
    {
        return "";
    }
    private string GetUrgencyText(string strId)
    {
        return "";
    }

    /// <summary>
    /// Saves the first sorted column's key and direction in session, where GetSortField and
    /// GetSortAsc read them. The event must carry at least one sorted column.
    /// </summary>
    protected void dgResult_ColSorted(object sender, SortingEventArgs e)
    {
         WebDataGrid g = (WebDataGrid)sender;
        Session["ProblemSortField"] = e.SortedColumns[0].Column.Key;
        Session["ProblemSortAsc"] = e.SortedColumns[0].SortDirection;
    }

    /// <summary>
    /// Saves the grid's current page index under the same session key that GetCurPageIndex reads.
    /// </summary>
    protected void dgResult_PageIndexChanged(object sender)
    {
        WebDataGrid g = (WebDataGrid)sender;
        Session["ProblemListPage"] = g.Behaviors.Paging.PageIndex;
    }

    /// <summary>
    /// Saves the grid's page size under the key that GetCurPageSize reads.
    /// </summary>
    public void dgResult_PageSizeChanged(object sender)
    {
        WebDataGrid g = (WebDataGrid)sender;
        Session["ProblemListPageSize"] = g.Behaviors.Paging.PageSize;
    }

    /// <summary>
    /// Builds a fresh grid from a layout result element, with one template column per child
    /// element. Paging, column resizing, moving and sorting behaviors are added, along with the
    /// application font. Width and height are set only when the attributes are numeric.
    /// </summary>
    private Infragistics.Web.UI.GridControls.WebDataGrid GenDG(XmlElement child, bool bInTab)
    {
        Infragistics.Web.UI.GridControls.WebDataGrid dgResult = new Infragistics.Web.UI.GridControls.WebDataGrid();
        // View state is off, so the grid keeps nothing between requests and has to be rebuilt and
        // rebound on every request that shows it.
        dgResult.EnableViewState = false;
        dgResult.EnableDataViewState = false;


        dgResult.AutoGenerateColumns = false;

        dgResult.Behaviors.CreateBehavior<Infragistics.Web.UI.GridControls.Paging>();
        dgResult.Behaviors.CreateBehavior<Infragistics.Web.UI.GridControls.ColumnResizing>();
        dgResult.Behaviors.CreateBehavior<Infragistics.Web.UI.GridControls.ColumnMoving>();
        dgResult.Behaviors.CreateBehavior<Infragistics.Web.UI.GridControls.Sorting>();
        // The empty-rows template shows its message when the bound table has no rows, such as
        // after the site filter removed every match.
        dgResult.EmptyRowsTemplate = new MyEmptyRowsTemplate("No Assets Match Your Criteria");

        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

        string strWidth = child.GetAttribute("width");
        if (LayUtil.IsNumeric(strWidth))
        {
            dgResult.Width = new Unit(strWidth + "px");
        }


        string strHeight = child.GetAttribute("height");
        if (LayUtil.IsNumeric(strHeight))
        {
            dgResult.Height = new Unit(strHeight + "px");
        }


        foreach (XmlElement childCol in child.ChildNodes)
        {
            AddColumn(childCol, dgResult);
        }

        // Outside a tab the grid gets the ID "dgResult", which GenDGControl points the resize
        // extender at.
        if (!bInTab)
            dgResult.ID = "dgResult";

        return dgResult;
    }

    /// <summary>
    /// Adds or reuses the template column keyed by the element's inner text, sets its header and
    /// alignment classes when new, then gives it a cell template and width. Two elements with the
    /// same key share one column, and the later element's template and width win.
    /// </summary>
    private void AddColumn(XmlElement node, WebDataGrid dgResult)
    {
        string sColKey = node.InnerText;
        // An existing column under this key must be a TemplateDataField, or the cast throws
        // InvalidCastException.
        TemplateDataField field = (TemplateDataField)dgResult.Columns[sColKey];
        if (field == null)
        {
            //If not exist, Create.
            TemplateDataField template = new TemplateDataField();

            template.Key = sColKey;
            template.Header.Text = LayUtil.RplTm(Application,
                LayUtil.GetAttribute(node, "heading"));


            //*****Start of dynamic data grid*****
            string strAlign = LayUtil.GetAttribute(node, "align");
            string strHeaderAlign = LayUtil.GetAttribute(node, "headingalign");

            // Any align value other than "left" or "right", empty included, gives Col_Center. The
            // header alignment follows the same rule.
            string strAlignType = "Col_Center";
            if (strAlign.Equals("left"))
            {
                strAlignType = "Col_Left";
            }
            else if (strAlign.Equals("right"))
            {
                strAlignType = "Col_Right";
            }
            template.CssClass = strAlignType;


            string strHeadingAlignType = "Col_Center";
            if (strHeaderAlign.Equals("left"))
            {
                strHeadingAlignType = "Col_Left";
            }
            else if (strHeaderAlign.Equals("right"))
            {
                strHeadingAlignType = "Col_Right";
            }
            template.Header.CssClass = strHeadingAlignType;
            //*****End of dynamic data grid*****

            dgResult.Columns.Add(template);
        }

        //Change the colwidth and other properties
        field = (TemplateDataField)dgResult.Columns[sColKey];
        // The cell template is replaced on every call, including for a reused column.
        field.ItemTemplate = new GridCell(this, node);

        //***Width
        string strWidth = LayUtil.GetAttribute(node, "width");
        // A percentage is used as given, a bare number becomes pixels, and anything else falls
        // back to 10%: "33%" stays 33%, "120" becomes 120px, and "" gives 10%.
        if (LayUtil.IsPercentage(strWidth))
        {
            field.Width = new Unit(strWidth);//strWidth = "33%" or a fix number
        }
        else if (LayUtil.IsNumeric(strWidth))
        {
            field.Width = new Unit(strWidth + "px");
        }
        else
            field.Width = new Unit("10%");
    }
}
