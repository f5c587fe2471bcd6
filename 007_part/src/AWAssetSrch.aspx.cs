/*
 * Searches assets for a typed key across the categories ticked on the page and shows the matches
 * in a grid whose layout comes from an XML form profile. A search click is checked first; MyInit
 * then loads the "asset" form, applies any column width, size or order changes posted from the
 * browser, saves them, and LoadCtrl builds one control for each form element. For result elements
 * GenDGControl runs the search again. FindAsset upper-cases the key, PopulateMatches calls
 * PopulateAsset once for each ticked category and merges the rows, and ApplySiteFilter drops
 * assets outside the user's sites. Page index, page size and sort settings live in session, so
 * pager events can rebuild the grid through ReBind.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Data;
using System.Text;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;

public partial class AWAssetSrch : System.Web.UI.Page
{
    /// <summary>
    /// Filter value picked in Filter_ValueChanged; LoadCtrl(true) writes it back into the filter
    /// drop-down on that postback.
    /// </summary>
    private string strFilter = "";
    /// <summary>
    /// Rows per page. It starts at the library default, MyInit replaces it with the form's maxrows
    /// when that is numeric, and GetCurPageSize replaces it again with a numeric session value; the
    /// pager template reads this field too.
    /// </summary>
    private int nPageSize = LayUtil.ResSetDefPageSize;
    /// <summary>
    /// Auto-refresh setting of the current user, set by GenDGControl, where "0" is turned into an
    /// empty string.
    /// </summary>
    public string AutoRefresh = "";
    /// <summary>
    /// These three are static, so one value is shared by every request in the application;
    /// PopulateAsset reads the ViewState copies that are written alongside them.
    /// </summary>
    public static int m_iFieldType = 0;
    public static int m_nUserDefId = 0;
    public static string m_strFieldName = string.Empty;
    public string strAutoUrl = "";

    /// <summary>
    /// Form layout loaded by MyInit. CheckColsChange, LoadCtrl, GenDGControl and ReBind all read
    /// it, so it has to be loaded earlier in the same request.
    /// </summary>
    public XmlDocument xmlForm;
    public XmlNode dgNode;
    private Hashtable htReqType;
    private Hashtable htOpenStatus;
    private Hashtable htProblemColor;
    private Hashtable htPriorityColor;
    private Hashtable htStatusColor;
    private Hashtable htImpact;
    private Hashtable htUrgency;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Login is checked on every request, postbacks included, before any control work.
        LayUtil.CheckLogin(Session, Response);

        // Controls are reset only on the first request, so postbacks keep the grid size and dialog
        // state they already have.
        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void InitCtrl()
    {
        // A zero-size grid keeps the result area out of sight until UpdateList gives it a real
        // width.
        this.dgResultData.Width = new Unit("0px");
        this.dgResultData.Height = new Unit("0px");
        this.textKey.Focus();
        // The message dialog starts closed; ShowMsg opens it.
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {

        // Nothing is queried unless at least one of the twelve category boxes is ticked.
        if (!this.checkBoxAssetMake.Checked && !this.checkBoxAssetModel.Checked && !this.checkBoxAssetNames.Checked && !this.checkBoxAssetTag.Checked && !this.checkBoxHardware.Checked && !this.checkBoxInstalledApplications.Checked && !this.checkBoxInternet.Checked && !this.checkBoxIPAddress.Checked && !this.checkBoxMACAddress.Checked && !this.checkBoxScannedFiles.Checked && !this.checkBoxSerialNumber.Checked && !this.checkBoxUserDefined.Checked)
        {

            ShowMsg("Please select at least one search category.");
            return;
        }
        string strKey = this.textKey.Text;

        DataTable dtData = null;
        dtData = FindAsset();
        // Without a table there is nothing to bind, so the grid keeps its zero size.
        if (dtData == null)
        {
            return;
        }
        // An empty height unit lets the grid take its natural height.
        this.dgResultData.Width = new Unit("950px");
        this.dgResultData.Height = new Unit("");
        DataSet ds;
        // End users are limited to the one site on their profile, and only when that site id is
        // not empty.
        if (Session["Role"].ToString() == "enduser")
        {
            string flag_assetaccess_site = "0";
            ds = UserDA.GetEUserInfo(Session["User"].ToString());
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                string siteid = ds.Tables[0].Rows[0]["sys_siteid"].ToString();
                if (siteid != "")
                    flag_assetaccess_site = "1";
                if (flag_assetaccess_site == "1")
                {
                    // Rows are walked from the end so that RemoveAt does not shift rows that are
                    // still to be checked.
                    for (int nRow = dtData.Rows.Count - 1; nRow >= 0; nRow--)
                    {
                        DataRow dr = dtData.Rows[nRow];
                        string strSiteId = GetSiteFrmLoc(dr["FULLLOCATIONNAME"].ToString());
                        if (siteid != strSiteId)
                            dtData.Rows.RemoveAt(nRow);
                    }
                }
            }
        }
        else
        {
            string flag_assetaccess_site = "0";
            // Other roles are filtered only when the first row has sys_assetaccesssite "1"; each
            // row of the result then adds one permitted site id.
            ds = UserDA.GetUserInfoAndSite(Session["User"].ToString());
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                flag_assetaccess_site = ds.Tables[0].Rows[0]["sys_assetaccesssite"].ToString();
                if (flag_assetaccess_site == "1")
                {
                    Hashtable htSiteList = new Hashtable();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                        htSiteList.Add(dr["sys_siteid"].ToString(), "true");
                    for (int nRow = dtData.Rows.Count - 1; nRow >= 0; nRow--)
                    {
                        DataRow dr = dtData.Rows[nRow];
                        string strSiteId = GetSiteFrmLoc(dr["FULLLOCATIONNAME"].ToString());
                        // A row whose derived site is not among the permitted ids is dropped.
                        if (htSiteList[strSiteId] == null)
                            dtData.Rows.RemoveAt(nRow);
                    }
                }
            }
        }
        // The old data source is cleared before rebinding so the grid does not keep rows from a
        // previous search.
        this.dgResultData.ClearDataSource();
        this.dgResultData.DataSource = dtData;
        this.dgResultData.DataBind();
    }

    /// <summary>
    /// Derives a site key from a location path: backslashes become slashes and the path is split on
    /// slash. When appcompanylevel is any value other than "false", the key is the second and third
    /// parts joined, so "A\B\C" gives "B/C"; otherwise it is the second part alone, "B". A path
    /// with too few parts comes back whole after the slash change, such as "A/B" under company
    /// level, and an empty location gives an empty key.
    /// </summary>
    private string GetSiteFrmLoc(string strLoc)
    {
       string strRes = strLoc.Replace('\\', '/');
       string[] arrItems = strRes.Split('/');
       if (SysDA.GetSettingValue("appcompanylevel", Application) != "false")
       {
           if (arrItems.Length <= 2)
               return strRes;
           return arrItems[1] + "/" + arrItems[2]; 
       }
       if (arrItems.Length <= 1)
           return strRes;
       return arrItems[1]; 
    }

    protected void imgSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Checks run in order and only the first failure is shown: search text, then a chosen
        // field when the user defined box is ticked, then at least one category. Only when all
        // pass does MyInit build the form and grid.
        if (this.textKey.Text != "")
        {
            // The user defined box needs a real field; the "--Select--" placeholder counts as no
            // field chosen.
            if (!this.checkBoxUserDefined.Checked || drplstUserDefinedFields.SelectedItem.Text != "--Select--")
            {
                if (this.checkBoxAssetMake.Checked || this.checkBoxAssetModel.Checked || this.checkBoxAssetNames.Checked || this.checkBoxAssetTag.Checked || this.checkBoxHardware.Checked || this.checkBoxInstalledApplications.Checked || this.checkBoxInternet.Checked || this.checkBoxIPAddress.Checked || this.checkBoxMACAddress.Checked || this.checkBoxScannedFiles.Checked || this.checkBoxSerialNumber.Checked || this.checkBoxUserDefined.Checked)
                {

                    MyInit();

                    return;
                }
                ShowMsg("Please select at least one search category.");
                return;
            }
            ShowMsg("Please select atleast one user defined field.");
            return;
        }
        ShowMsg("Please input the text to search.");
    }

    /// <summary>
    /// Builds the relative image path for an icon file name; "server.png" gives
    /// "Application_Images/AWIcons/server.png".
    /// </summary>
    public string GetIcon(Object objIcon)
    {
        string aIcon = objIcon.ToString();
        if (aIcon == "computer.png" || aIcon == "laptop.png" || aIcon == "domaincontroller.png" || aIcon == "server.png")
        {
            aIcon = aIcon.Substring(0, aIcon.Length - 4) + ".png";
        }
        return "Application_Images/AWIcons/" + aIcon;
    }

    private void ShowMsg(string strMsg)
    {
        // The text goes into lbMsg and the dialog opens centred; it does not follow the page when
        // it scrolls.
        this.lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    private DataTable FindAsset()
    {
        // The key is upper-cased once, so every category query receives the same text.
        return PopulateMatches(textKey.Text.ToUpper());
    }

    /// <summary>
    /// Queries run in a fixed order, one for each ticked box, and build up one table. The result
    /// stays null when nothing is ticked or when no query returns a table.
    /// </summary>
    private DataTable PopulateMatches(String aSearchText)
    {
        DataTable dt = null;
        if (checkBoxAssetNames.Checked)
        {
            dt = PopulateAsset(aSearchText, "name", dt);
        }
        if (checkBoxAssetTag.Checked)
        {
            dt = PopulateAsset(aSearchText, "tag", dt);
        }

        if (checkBoxAssetMake.Checked)
        {
            dt = PopulateAsset(aSearchText, "make", dt);
        }

        if (checkBoxAssetModel.Checked)
        {
            dt = PopulateAsset(aSearchText, "model", dt);
        }

        if (checkBoxSerialNumber.Checked)
        {
            dt = PopulateAsset(aSearchText, "sn", dt);
        }
        if (checkBoxIPAddress.Checked)
        {
            dt = PopulateAsset(aSearchText, "ip", dt);
        }
        if (checkBoxMACAddress.Checked)
        {
            dt = PopulateAsset(aSearchText, "mac", dt);
        }
        if (checkBoxUserDefined.Checked)
        {
            dt = PopulateAsset(aSearchText, "userfield", dt);
        }
        if (checkBoxHardware.Checked)
        {
            dt = PopulateAsset(aSearchText, "hardware", dt);
        }
        if (checkBoxScannedFiles.Checked)
        {
            dt = PopulateAsset(aSearchText, "scanfile", dt);
        }
        if (checkBoxInternet.Checked)
        {
            dt = PopulateAsset(aSearchText, "internet", dt);
        }
        if (checkBoxInstalledApplications.Checked)
        {
            dt = PopulateAsset(aSearchText, "application", dt);
        }

        return dt;
    }

    /// <summary>
    /// Runs one category query and labels its rows: strTile becomes the DataFrom text, and
    /// strItemVal names the column whose value is copied into ExactVal. The first returned table is
    /// copied into dt and later ones are merged into it. For tables without a primary key, Merge
    /// appends rows, so an asset can show up once for each category it matched. An unknown
    /// category, a null result or a result with no tables leaves dt unchanged.
    /// </summary>
    private DataTable PopulateAsset(String aSearchText, String aSearchBy, DataTable dt)
    {
        DataSet ds = null;
        string strTile = "";
        string strItemVal = "";
        switch (aSearchBy)
        {
            case "name":
                ds = AssetDA.GetAssetByName(aSearchText);
                strTile = "Asset Name";
                strItemVal = "_NAME";
                break;
            case "tag":
                ds = AssetDA.GetAssetByTagName(aSearchText);
                strTile = "Asset Tag";
                strItemVal = "_ASSETTAG";
                break;
            case "ip":
                ds = AssetDA.GetAssetByIPAddr(aSearchText);
                strTile = "IP Address";
                strItemVal = "_IPADDRESS";
                break;
            case "make":
                ds = AssetDA.GetAssetByMake(aSearchText);
                strTile = "Asset Make";
                strItemVal = "_MAKE";
                break;

            case "model":
                ds = AssetDA.GetAssetByModel(aSearchText);
                strTile = "Asset Model";
                strItemVal = "_MODEL";
                break;

            case "sn":
                ds = AssetDA.GetAssetBySN(aSearchText);
                strTile = "Serial Number";
                strItemVal = "_SERIAL_NUMBER";
                break;
            case "mac":
                ds = AssetDA.GetAssetByMACAddr(aSearchText);
                strTile = "MAC Address";
                strItemVal = "_MACADDRESS";
                break;

            case "userfield":
                // The field id, name and type come from ViewState, written when a field was picked
                // in the drop-down; a missing entry gives 0 or an empty name.
                int nFieldType = ViewState["UserDefFieldType"] != null ? (int)ViewState["UserDefFieldType"] : 0;
                int nUserDefId = ViewState["UserDefId"] != null ? (int)ViewState["UserDefId"] : 0;
                string strFieldName = ViewState["UserDefFieldName"] != null ? ViewState["UserDefFieldName"].ToString() : string.Empty;
                // Type 5 fields are searched by the date range from the two calendars, not by the
                // text key; both dates are sent as yyyy-MM-dd strings.
                if (nFieldType == 5)
                {
                    DateTime dFrom = Convert.ToDateTime(CalendarFrom.Value);
                    DateTime dTo = Convert.ToDateTime(CalendarTo.Value);
                    string strFrom = dFrom.ToString("yyyy-MM-dd");
                    string strTo = dTo.ToString("yyyy-MM-dd");
                    ds = AssetDA.GetAssetByDateUserDataField(strFrom, strTo, nUserDefId);
                    
                }
                else
                {
                    // Other field types are matched on the search text within the chosen field id.
                    ds = AssetDA.GetAssetByUserDataField(aSearchText, nUserDefId);
                }
                // The title shown for a user defined match is the field name kept in this page's
                // view state when the field was chosen, so it belongs to the current user only.
                strTile = strFieldName;
                // User defined, hardware, file, internet and application results all carry the
                // matched value in an ItemValue column.
                strItemVal = "ItemValue";
                break;

            case "hardware":
                ds = AssetDA.GetAssetByHardware(aSearchText);
                strTile = "Hardware Items";
                strItemVal = "ItemValue";
                break;

            case "scanfile":
                ds = AssetDA.GetAssetByFiles(aSearchText);
                strTile = "Scanned Files";
                strItemVal = "ItemValue";
                break;

            case "internet":
                ds = AssetDA.GetAssetByInternet(aSearchText);
                strTile = "Internet History / Cookies";
                strItemVal = "ItemValue";
                break;

            case "application":
                ds = AssetDA.GetAssetByApplication(aSearchText);

                strTile = "Installed Applications";
                strItemVal = "ItemValue";

                break;
        }
        // No table means no matches for this category, so the running table is passed back as it
        // was.
        if ((ds == null || ds.Tables.Count <= 0))
        {
            return dt;
        }
        DataTable dtTemp = ds.Tables[0];
        // Both extra columns are added to the result table itself before it is copied or merged,
        // so they carry over into dt.
        DataColumn dcCol = new DataColumn();
        dcCol.DataType = Type.GetType("System.String");
        dcCol.ColumnName = "DataFrom";
        dcCol.AutoIncrement = false;
        dcCol.Caption = "DataFrom";
        dcCol.ReadOnly = false;
        dcCol.Unique = false;
        dtTemp.Columns.Add(dcCol);

        dcCol = new DataColumn();
        dcCol.DataType = Type.GetType("System.String");
        dcCol.ColumnName = "ExactVal";
        dcCol.AutoIncrement = false;
        dcCol.Caption = "ExactVal";
        dcCol.ReadOnly = false;
        dcCol.Unique = false;
        dtTemp.Columns.Add(dcCol);

        // For an asset tag search, for example, each row gets DataFrom "Asset Tag" and ExactVal
        // equal to its own _ASSETTAG value.
        foreach (DataRow dr in dtTemp.Rows)
        {
            dr["DataFrom"] = strTile;
            dr["ExactVal"] = dr[strItemVal];
        }

        if (dt == null)
        {
            // Copy gives a separate table with the same columns and rows; later categories are
            // merged into that table.
            dt = ds.Tables[0].Copy();
        }
        else
        {
            dt.Merge(dtTemp);
        }

        return dt;
    }

    public string GetNavJS(Object obj, object objName)
    {
        // Values go between single quotes in the call, so 42 and "PC1" give
        // javascript:SelAssetNode('42','PC1').
        return "javascript:SelAssetNode('" + obj.ToString() + "','" + objName.ToString() + "')";
    }

    protected void checkBoxUserDefined_CheckedChanged(object sender, EventArgs e)
    {
        // Ticking the box shows the field picker and refills it each time; the date panel stays
        // hidden until a type 5 field is picked.
        if (checkBoxUserDefined.Checked)
        {
            pnlUserDefinedFields.Visible = true;
            pnlDate.Visible = false;
            DataSet ds = AssetDA.GetUserDataDefinitions();

            if (ds != null)
            {
                DataTable dtUserData = ds.Tables[0];
                string fieldname = string.Empty;
                int userdefId = 0;
                ListItem lsItemUDF = new ListItem("--Select--", "--Select--");
                // The list is cleared before refilling, so repeated ticking does not stack up
                // duplicate entries; the placeholder is always the first item.
                drplstUserDefinedFields.Items.Clear();
                drplstUserDefinedFields.Items.Add(lsItemUDF);
                foreach (DataRow dr in dtUserData.Rows)
                {
                    // Only rows with a non-empty _PARENTID are listed; each item shows _NAME and
                    // carries _USERDEFID as its value.
                    if (!string.IsNullOrEmpty(dr["_PARENTID"].ToString()))
                    {
                       
                        fieldname = dr["_NAME"].ToString();
                        // _USERDEFID has to convert to int here, because the selection handler
                        // parses the item value back to int.
                        userdefId = Convert.ToInt32(dr["_USERDEFID"].ToString());
                        lsItemUDF = new ListItem(fieldname, userdefId.ToString());
                        drplstUserDefinedFields.Items.Add(lsItemUDF);
                    }
                }
            }
        }
        else
        { 
           // Unticking hides both panels; the previous field choice stays in ViewState.
           pnlUserDefinedFields.Visible = false;
           pnlDate.Visible = false;
        }
    }
    /// <summary>
    /// Saves the chosen field's id, name and type in the static members and in view state, which
    /// PopulateAsset reads later, and shows the date panel only for type 5.
    /// </summary>
    protected void drplstUserDefinedFields_SelectedIndexChanged(object sender, EventArgs e)
    {

        //Recheck user defined fields items for its Field Types
        // If type is date time picker then we need additioanl infor
        if (drplstUserDefinedFields.SelectedItem.Text != "--Select--")
        {
           // The item value is the _USERDEFID placed there by checkBoxUserDefined_CheckedChanged.
           int userDefId = Convert.ToInt32(drplstUserDefinedFields.SelectedItem.Value.ToString());
           m_nUserDefId = userDefId;
           ViewState["UserDefId"] = userDefId;
            m_strFieldName = drplstUserDefinedFields.SelectedItem.Text.ToString();
            ViewState["UserDefFieldName"] = m_strFieldName;
            DataSet ds = AssetDA.GetFieldTypeByUserDefinedId(userDefId);
            if (ds != null)
            {
                // Only the first row's _TYPE is read, and it decides whether the date panel shows.
                int nType = Convert.ToInt32(ds.Tables[0].Rows[0]["_TYPE"].ToString());
                m_iFieldType = nType;
                ViewState["UserDefFieldType"] = nType;
                if (nType == 5)
                {
                    pnlDate.Visible = true;
                }
                else
                {
                    pnlDate.Visible = false;
                }
            }
        }
        else
        {
            // Choosing the placeholder leaves the saved field values untouched and only shows a
            // message.
            ShowMsg("Please select atleast one user defined field.");
        }
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // Rebuilds the form and grid directly, without the checks made in imgSearch_Click.
        MyInit();
    }

    private void MyInit()
    {
        // Loads the user's "asset" form, takes rows per page from it, applies pending column
        // changes and then builds the controls. Column changes come first so the grid is built
        // from the updated layout.
        xmlForm = new XmlDocument();
        

        string strForm = FormDesignerDA.LoadRessetFormFromProfile("asset");
        if (strForm != "")
            xmlForm.LoadXml(strForm);
        // Only the first resultset element's maxrows is read; a non-numeric value leaves nPageSize
        // as it was.
        string myPageSize = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "maxrows");
        if (LayUtil.IsNumeric(myPageSize))
            nPageSize = int.Parse(myPageSize);

        CheckColsChange();
        LoadCtrl(false);
    }

    private void CheckColsChange()
    {
        // Reads layout changes the browser posted in six text boxes: grid width and height go on
        // the first resultset element, while a column width and a column move go on the first
        // result element. Each value is cleared once applied, so the next postback does not apply
        // it again.
        string strWidth = this.textWidthH.Text;
        string strHeight = this.textHeightH.Text;
        string strColName = this.textColNameH.Text;
        string strColWidth = this.textColWidthH.Text;
        string strMoveCol = this.textMoveColH.Text;
        string strTargetIndex = this.textTargetIndexH.Text;
        bool bChange = false;
        // A column width on its own is not counted as a change; it is used only together with a
        // column name.
        if (strWidth != "" || strHeight != "" || strColName != "" || strMoveCol != "")
            bChange = true;
        if (strWidth != "")
        {
            LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "width", strWidth);
            this.textWidthH.Text = "";
        }
        if (strHeight != "")
        {
            LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "height", strHeight);
            this.textHeightH.Text = "";
        }
        if (strColName != "" || strMoveCol != "")
        {
            // Only the first child whose name starts with "result" is changed; the break at the
            // end stops after it.
            foreach (XmlNode child in xmlForm.DocumentElement.ChildNodes)
            {
                if (child.Name.Substring(0, 6).ToLower() != "result")
                {
                    continue;
                }
                if (strColName != "")
                {
                    foreach (XmlElement colChild in child.ChildNodes)
                    {
                        // Every column whose text equals the name gets the width, so repeated
                        // column keys all change.
                        if (colChild.InnerText == strColName)
                        {
                            colChild.SetAttribute("width", strColWidth);
                        }
                    }
                    this.textColNameH.Text = "";
                }
                if (strMoveCol != "")
                {
                    // Target index "0" moves the named column to the front.
                    if (strTargetIndex == "0")
                    {
                        foreach (XmlElement colChild in child.ChildNodes)
                        {
                            if (colChild.InnerText == strMoveCol)
                            {
                                // The loop breaks right after the move because the child list it
                                // walks has just changed.
                                child.RemoveChild(colChild);
                                child.InsertBefore(colChild, child.ChildNodes[0]);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Any other index places the column after the node at index minus one.
                        // With columns A,B,C,D and D moved to index 2, the point node is B and the
                        // order becomes A,B,D,C.
                        XmlNode pointNode = child.ChildNodes[int.Parse(strTargetIndex) - 1];
                        foreach (XmlElement colChild in child.ChildNodes)
                        {
                            if (colChild.InnerText == strMoveCol)
                            {
                                // A column that is itself the point node stays where it is.
                                if (pointNode == colChild) 
                                {
                                    break;
                                }
                                child.RemoveChild(colChild);
                                child.InsertAfter(colChild, pointNode);
                                break;
                            }
                        }
                    }
                    this.textMoveColH.Text = "";
                }
                break;
            }
        }
        if (bChange)
        {
            // The layout is saved under the "asset" form name, the same name MyInit loads it from.
            FormDesignerDA.SaveUserRessetForm("asset", Session["User"].ToString(), xmlForm.InnerXml);
        }
    }

    private void LoadCtrl(bool bRes)
    {
        // Rebuilds everything in phCtrls from the form's top-level elements, choosing the control
        // kind from each element's name prefix, and collects drop-down font CSS for StyleArea.
        // Element attributes give the absolute top and left in px, the font, colour, width and tab
        // index, and the element with tabindex "1" gets focus. bRes is true only from
        // Filter_ValueChanged and makes the filter drop-down show the chosen filter.
        Control rootCtrl = this.phCtrls;
        // Clearing first keeps controls from an earlier build in this request from being added
        // twice.
        phCtrls.Controls.Clear();
        StringBuilder strbCss = new StringBuilder("<style type=\"text/css\">");
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // strValue starts empty for each element; the branches below that test it take their
            // empty-value path unless they set it themselves.
            string strValue = "";
            // Result elements become the grid and pager. Each prefix test checks the name length
            // first, so Substring never runs past the end of a short name.
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "result")
            {
                GenDGControl(child, rootCtrl);
                continue;
            }

            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label")
            {
                Label lbl = new Label();
                lbl.Text = LayUtil.RplTm(Application, child.InnerText);
                lbl.ID = "lb" + child.Name;
                lbl.Style["Top"] = child.GetAttribute("top") + "px";
                lbl.Style["Left"] = child.GetAttribute("left") + "px";
                lbl.Style["Position"] = "absolute";
                lbl.Font.Name = child.GetAttribute("font-family");
                lbl.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                lbl.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                if (child.GetAttribute("font-bold") == "true")
                    lbl.Font.Bold = true;
                rootCtrl.Controls.Add(lbl);
                continue;
            }

            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "filter")
            {
                // The filter uses the drop-down declared on the page, not a new control, and is
                // styled only when the request is not a postback.
                WebDropDown dd = ddFilter;
                if (!IsPostBack)
                {
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.FilterDefWidth;
                    dd.Width = new Unit(strWidth + "px");
                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    string strZindex = "20000";
                    string strTop = child.GetAttribute("top");
                    int ntopInt = 0;
                    if (int.TryParse(strTop, out ntopInt))
                    {
                        // Higher elements get a higher z-index so an open list covers the controls
                        // below it; top 120 gives 19880, and a non-numeric top keeps 20000.
                        strZindex = (20000 - ntopInt).ToString();
                    }
                    dd.Style["Z-Index"] = strZindex;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    strbCss.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"),
                        child.GetAttribute("font-size") + "px"));
                }
                else if (bRes)
                {
                    dd.SelectedValue = strFilter;
                }

                if (child.GetAttribute("tabindex") == "1")
                {
                    dd.Focus();
                }
                continue;
            }

            if (child.Name.Length >= 13 && child.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                Label lb = new Label();
                // Read-only fields show strValue, which is empty at this point.
                lb.Text = strValue;
                lb.ID = "lb" + child.Name;
                lb.Style["Top"] = child.GetAttribute("top") + "px";
                lb.Style["Left"] = child.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = child.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                rootCtrl.Controls.Add(lb);

                if (child.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
                continue;
            }

            if (child.Name.Length >= 9 && child.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink hl = new HyperLink();
                hl.Target = child.GetAttribute("target");
                hl.NavigateUrl = child.GetAttribute("url");
                // An image attribute makes an image link with the imagealt text as tooltip;
                // otherwise the element's text is shown in the element's font.
                if (child.GetAttribute("image") != "")
                {
                    hl.ImageUrl = child.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                }
                else
                {
                    hl.Text = LayUtil.RplTm(Application, child.InnerText);
                    hl.Font.Name = child.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                }
                hl.ID = "hl" + child.Name;
                hl.Style["Top"] = child.GetAttribute("top") + "px";
                hl.Style["Left"] = child.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";
                rootCtrl.Controls.Add(hl);

                if (child.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
                continue;
            }

            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
            {
                // "fieldc" elements become drop-downs. The test sits inside the "field" branch
                // because every "fieldc" name also starts with "field".
                if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
                {

                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DDDefWidth;
                    dd.Width = new Unit(strWidth + "px");

                    strbCss.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"),
                        child.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    string strZindex = "20000";
                    string strTop = child.GetAttribute("top");
                    int ntopInt = 0;
                    if (int.TryParse(strTop, out ntopInt))
                    {
                        strZindex = (20000 - ntopInt).ToString();
                    }
                    dd.Style["Z-Index"] = strZindex;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    if (strValue != "")
                        dd.SelectedValue = strValue;

                    rootCtrl.Controls.Add(dd);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }

                }
                else
                {
                    // Other field elements are looked up as columns of "problem"; an empty type
                    // means no control is made for that element.
                    string strFieldType = DataDesignDA.GetFieldType("problem", child.InnerText);
                    if (strFieldType == "")
                        continue;
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        // The HTML editor is wrapped in a div that carries the top and left
                        // position in place of the editor.
                        Telerik.Web.UI.RadEditor edit = LayUtil.CreateHTMLEditor(Page, child);
                        edit.Content = strValue;
                        HtmlGenericControl hdiv = new HtmlGenericControl("div");
                        hdiv.Style["Top"] = child.GetAttribute("top") + "px";
                        hdiv.Style["Left"] = child.GetAttribute("left") + "px";
                        hdiv.Style["Position"] = "absolute";
                        hdiv.Controls.Add(edit);
                        rootCtrl.Controls.Add(hdiv);
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            edit.Focus();
                        }
                        continue;
                    }
                    if (strFieldType == "DateTime")
                    {
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                            strWidth = LayUtil.DatePickerDefWidth;
                        WebDatePicker cdt = new WebDatePicker();
                        cdt.Width = new Unit(strWidth + "px");
                        cdt.ID = "datepicker" + child.Name;
                        // Format "g" shows a short date with a short time in both display and edit
                        // modes.
                        cdt.DisplayModeFormat = "g";
                        cdt.EditModeFormat = "g";
                        cdt.Font.Name = child.GetAttribute("font-family");
                        cdt.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        cdt.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        cdt.Style["Top"] = child.GetAttribute("top") + "px";
                        cdt.Style["Left"] = child.GetAttribute("left") + "px";
                        cdt.Style["Position"] = "absolute";

                        cdt.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                        {
                            // A value is parsed into the picker. With no value, autopopulate
                            // "true" fills in the current time, and anything else leaves the
                            // picker empty and nullable.
                            if (strValue != "")
                            {
                                DateTime dtValue = DateTime.Parse(strValue);
                                cdt.Value = dtValue;
                            }
                            else if (child.GetAttribute("autopopulate") == "true")
                            {
                                DateTime dtValue = DateTime.Now;
                                cdt.Value = dtValue;
                            }
                            else
                            {
                                cdt.Nullable = true;
                                cdt.Value = null;
                            }
                        }
                        rootCtrl.Controls.Add(cdt);

                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                            cdt.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));


                        if (child.GetAttribute("tabindex") == "1")
                        {
                            cdt.Focus();
                        }
                        continue;
                    }
                    TextBox tb = new TextBox();
                    tb.ID = "text" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        tb.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    tb.Style["Top"] = child.GetAttribute("top") + "px";
                    tb.Style["Left"] = child.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";
                    tb.Font.Name = child.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    string strWidth1 = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth1))
                        strWidth1 = LayUtil.TextDefWidth;
                    tb.Width = new Unit(strWidth1 + "px");
                    // A numeric height is a line count and turns the box into a multi-line box at
                    // 16px per line, so 3 gives 48px.
                    string strH = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strH))
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Height = new Unit((int.Parse(strH) * 16).ToString() + "px");
                    }
                    // Decimal values are shown with two places, so "3.14159" becomes "3.14".
                    if (strFieldType == "Decimal" && LayUtil.IsNumeric(strValue))
                    {
                        strValue = string.Format("{0:F2}", float.Parse(strValue));
                    }
                    tb.Text = strValue;
                    rootCtrl.Controls.Add(tb);

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }
                }
                continue;
            }

            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "image")
            {
                HtmlImage hImg = new HtmlImage();
                hImg.Src = child.InnerText;
                hImg.Border = 0;
                hImg.Style["Cursor"] = "auto !important";
                hImg.Style["Top"] = child.GetAttribute("top") + "px";
                hImg.Style["Left"] = child.GetAttribute("left") + "px";
                hImg.Style["Position"] = "absolute";

                if (LayUtil.IsNumeric(child.GetAttribute("width")))
                    hImg.Width = int.Parse(child.GetAttribute("width"));
                if (LayUtil.IsNumeric(child.GetAttribute("height")))
                    hImg.Height = int.Parse(child.GetAttribute("height"));
                rootCtrl.Controls.Add(hImg);

                if (child.GetAttribute("tabindex") == "1")
                {
                    hImg.Focus();
                }
                continue;
            }

            // Buttons are tested before the general "sys_" branch below, which would otherwise
            // catch them too.
            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "sys_b") // Buttons
            {
                // A hide attribute of "true" leaves the button out.
                if (LayUtil.GetAttribute(child, "hide") == "true")
                    continue;
                // sys_button1 posts back to this page, while any other button posts to
                // LibPriority.aspx; no click handler is attached here.
                if (child.Name == "sys_button1")
                {
                    ImageButton imgBt = new ImageButton();
                    imgBt.ImageUrl = child.GetAttribute("image");
                    imgBt.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgBt.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgBt.Style["cursor"] = "hand";
                    imgBt.Style["Top"] = child.GetAttribute("top") + "px";
                    imgBt.Style["Left"] = child.GetAttribute("left") + "px";
                    imgBt.Style["Position"] = "absolute";
                    rootCtrl.Controls.Add(imgBt);

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        imgBt.Focus();
                    }
                }
                else
                {
                    ImageButton imgBt = new ImageButton();
                    imgBt.ImageUrl = child.GetAttribute("image");
                    imgBt.PostBackUrl = "LibPriority.aspx";
                    imgBt.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgBt.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgBt.Style["cursor"] = "hand";
                    imgBt.Style["Top"] = child.GetAttribute("top") + "px";
                    imgBt.Style["Left"] = child.GetAttribute("left") + "px";
                    imgBt.Style["Position"] = "absolute";
                    rootCtrl.Controls.Add(imgBt);

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        imgBt.Focus();
                    }
                }
                continue;
            }

            if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
            {
                // Other sys_ elements are chosen by their text: assign-to fields get a disabled
                // box plus a picker link, allowedit gets a No/Yes list, and the rest get a plain
                // text box.
                if (child.InnerText == "sys_autoresolve_assignto" || child.InnerText == "sys_autores_assignto" || child.InnerText == "sys_autoesc1_assignto" || child.InnerText == "sys_autoesc2_assignto" || child.InnerText == "sys_autoesc3_assignto")
                {
                    TextBox tb = new TextBox();
                    tb.Text = strValue;
                    tb.ID = "text" + child.Name;
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    tb.Width = new Unit(strWidth + "px");
                    tb.Font.Name = child.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    tb.Enabled = false;
                    tb.Style["Top"] = child.GetAttribute("top") + "px";
                    tb.Style["Left"] = child.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";
                    rootCtrl.Controls.Add(tb);

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        tb.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }
                    HyperLink hl = new HyperLink();
                    // The link hands the box's client id to the browser function selectuser.
                    hl.NavigateUrl = "javascript:selectuser('" + tb.ClientID + "','sys_requesttype_id');";
                    hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hl.ToolTip = "Select " + Application["appuserterm"];
                    hl.ID = "hl" + child.Name;
                    hl.Style["Top"] = child.GetAttribute("top") + "px";
                    // The picker icon sits to the right of the box at left plus width plus
                    // LayUtil.PixelSpace; left 100 and width 150 give 250 plus that spacing.
                    hl.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                    hl.Style["Position"] = "absolute";
                    rootCtrl.Controls.Add(hl);
                }
                else if (child.InnerText == "sys_autoresolve_assigntogroup" || child.InnerText == "sys_autoesc1_assigntogroup" || child.InnerText == "sys_autoesc2_assigntogroup" || child.InnerText == "sys_autoesc3_assigntogroup" || child.InnerText == "sys_autores_assigntogroup")
                {
                    TextBox tb = new TextBox();
                    tb.Text = strValue;
                    tb.ID = "text" + child.Name;
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    tb.Width = new Unit(strWidth + "px");
                    tb.Font.Name = child.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    tb.Enabled = false;
                    tb.Style["Top"] = child.GetAttribute("top") + "px";
                    tb.Style["Left"] = child.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";
                    rootCtrl.Controls.Add(tb);

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        tb.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }
                    HyperLink hl = new HyperLink();
                    // Same layout as the user picker above, but the link calls selectanalgroup and
                    // its tooltip adds " Group".
                    hl.NavigateUrl = "javascript:selectanalgroup('" + tb.ClientID + "','sys_requesttype_id');";
                    hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hl.ToolTip = "Select " + Application["appuserterm"] + " Group";
                    hl.ID = "hl" + child.Name;
                    hl.Style["Top"] = child.GetAttribute("top") + "px";
                    hl.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                    hl.Style["Position"] = "absolute";
                    rootCtrl.Controls.Add(hl);
                }
                else if (child.InnerText == "sys_allowedit")
                {
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DDDefWidth;
                    dd.Width = new Unit(strWidth + "px");
                    strbCss.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    string strZindex = "20000";
                    string strTop = child.GetAttribute("top");
                    int ntopInt = 0;
                    if (int.TryParse(strTop, out ntopInt))
                    {
                        strZindex = (20000 - ntopInt).ToString();
                    }
                    dd.Style["Z-Index"] = strZindex;

                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));



                    // Allow-edit stores 0 for No and 1 for Yes; an empty value selects No.
                    DropDownItem item = new DropDownItem("No", "0");
                    dd.Items.Add(item);
                    item = new DropDownItem("Yes", "1");
                    dd.Items.Add(item);
                    if (strValue == "") strValue = "0";
                    dd.SelectedValue = strValue;
                    rootCtrl.Controls.Add(dd);

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else
                {
                    TextBox tb = new TextBox();
                    tb.Text = strValue;
                    tb.ID = "text" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        tb.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    tb.Width = new Unit(strWidth + "px");
                    tb.Style["Top"] = child.GetAttribute("top") + "px";
                    tb.Style["Left"] = child.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";
                    tb.Font.Name = child.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    rootCtrl.Controls.Add(tb);

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }
                }
            }
        }
        // The style block is closed and replaces StyleArea's content, so CSS from a previous build
        // is dropped.
        strbCss.AppendLine("</style>");
        StyleArea.InnerHtml = strbCss.ToString();
    }

    /// <summary>
    /// Builds the results grid and its pager inside a borderless tab for one result element. The
    /// search is run again here, so the grid always shows current data, filtered by the same site
    /// rules as UpdateList.
    /// </summary>
    private void GenDGControl(XmlElement child, Control ctrlRoot)
    {
        DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
        // Without a user row the result element produces no grid.
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            return;
        AutoRefresh = ds.Tables[0].Rows[0]["sys_autorefresh"].ToString();
        if (AutoRefresh == "0") AutoRefresh = "";
        Infragistics.Web.UI.LayoutControls.WebTab rtbDG = new Infragistics.Web.UI.LayoutControls.WebTab();
        rtbDG.Tabs.Clear();
        rtbDG.EnableOverlappingTabs = true;
        rtbDG.BorderStyle = System.Web.UI.WebControls.BorderStyle.None;
        rtbDG.VisibleHeader = false;
        rtbDG.ID = "ProblemTabs";
        rtbDG.BorderWidth = new Unit("0px");
        rtbDG.BorderColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor"));
        // The tab sits 300px below and 15px right of the element's position; top 40 and left 10
        // give 340px and 25px.
        int top = System.Convert.ToInt32(child.GetAttribute("top"));
        top = top + 300;
        int left = System.Convert.ToInt32(child.GetAttribute("left"));
        left = left + 15;
        rtbDG.Style["Top"] = top.ToString() + "px";
        rtbDG.Style["Left"] = left.ToString() + "px";
        rtbDG.Style["Position"] = "absolute";
        Infragistics.Web.UI.LayoutControls.ContentTabItem rtb = new Infragistics.Web.UI.LayoutControls.ContentTabItem();
        rtb.BorderStyle = System.Web.UI.WebControls.BorderStyle.None;
        rtb.AutoSize = Infragistics.Web.UI.DefaultableBoolean.True;

        WebDataGrid dgAll = GenDG(child, false);
        CustomPager all_pager = this.LoadControl("~/CustomPager.ascx") as CustomPager;
        // Page changes and page-size changes both store the new value in session and then rebuild
        // through ReBind.
        all_pager.OnPageChange += new CustomPager.PageChange(pger_Command_All);
        all_pager.OnPageSizeChange += new CustomPager.PageSizeChange(pgerr_All);
        all_pager.ControlAttribute = "Single";
        // Index and size come from session, falling back to 0 and to nPageSize.
        all_pager.CurrentIndex = GetCurPageIndex();
        all_pager.PageSize = GetCurPageSize();
        all_pager.GenerateFirstLastSection = true;
        all_pager.GeneratePagerInfoSection = true;
        all_pager.GenerateGoToSection = true;

        // FindAsset gives null when no category returned a table; an empty table is used then.
        DataTable dtProblem = FindAsset();
        if (dtProblem == null)
            dtProblem = new DataTable();
        ApplySiteFilter(dtProblem);

        int nCount = dtProblem.Rows.Count;
        all_pager.ItemCount = (double)nCount;

        // An index past the last page is pulled back to the last page, for example after a larger
        // page size has cut the page count.
        if (all_pager.CurrentIndex > all_pager.NumbersofPages)
            all_pager.CurrentIndex = all_pager.NumbersofPages;
        int maxRowNumber;
        // GetPageSize treats index 0 as page 1 and returns the zero-based first row, and
        // MaxRowNumber is capped at the row count. Page 3 of size 10 with 25 rows gives rows 21 to
        // 25.
        int bgn_item = GetPageSize(all_pager, out maxRowNumber);
        all_pager.MinRowNumber = bgn_item + 1;
        all_pager.MaxRowNumber = (maxRowNumber - 1 < nCount) ? (maxRowNumber - 1) : nCount;

        DataSet dsAll = new DataSet();
        // A DataTable can belong to only one DataSet; dtProblem is either a copy made in
        // PopulateAsset or a new table, so it belongs to none yet.
        dsAll.Tables.Add(dtProblem);
        dgAll.DataSource = dsAll;
        dgAll.Behaviors.Paging.PageSize = GetCurPageSize();
        int currentIndex = GetCurPageIndex();
        // PageIndex takes the session index when it is below PageCount, and the last page
        // otherwise.
        if (dgAll.Behaviors.Paging.PageCount > currentIndex)
        {
            dgAll.Behaviors.Paging.PageIndex = currentIndex;
        }
        else
        {
            dgAll.Behaviors.Paging.PageIndex = dgAll.Behaviors.Paging.PageCount - 1;
        }
        // Grid paging is switched off after size and index are set; page moves go through the
        // CustomPager events.
        dgAll.Behaviors.Paging.Enabled = false;
        dgAll.EnableAjax = false;
        dgAll.DataBind();
        Panel pnl1 = new Panel();
        pnl1.Controls.Add(dgAll);
        Panel pnl2 = new Panel();
        pnl2.Controls.Add(all_pager);
        Panel pnlMain = new Panel();
        pnlMain.Controls.Add(pnl1);
        pnlMain.Controls.Add(pnl2);
        rtb.Controls.Add(pnlMain);
        rtbDG.Tabs.Add(rtb);
        rtb.BackColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor"));
        rtb.ScrollBars = Infragistics.Web.UI.ContentOverflow.Auto;
        // A tab built earlier in the same request is removed first, since ReBind calls this again
        // after LoadCtrl and both tabs would use the ID "ProblemTabs".
        Infragistics.Web.UI.LayoutControls.WebTab tbctrl = (Infragistics.Web.UI.LayoutControls.WebTab)ctrlRoot.FindControl("ProblemTabs");
        if (tbctrl != null)
        {
            ctrlRoot.Controls.Remove(tbctrl);
        }
        ctrlRoot.Controls.Add(rtbDG);
        // The page's resize extender is pointed at the grid, whose ID GenDG sets to "dgResult",
        // and moved into the tab; myResizeFnc runs in the browser during and after a resize.
        extSize.ID = "extAll";
        extSize.TargetControlID = dgAll.ID;
        extSize.OnClientResize = "myResizeFnc";
        extSize.OnClientResizing = "myResizeFnc";
        rtb.Controls.Add(extSize);
    }

    /// <summary>
    /// Applies the same site rules as UpdateList, but fills the permitted ids by indexer
    /// assignment, so a repeated site id just overwrites itself. A missing user row, an empty
    /// end-user site or an access flag other than "1" returns without removing anything.
    /// </summary>
    private void ApplySiteFilter(DataTable dtData)
    {
        DataSet ds;
        Hashtable htSiteList = new Hashtable();
        if (Session["Role"].ToString() == "enduser")
        {
            ds = UserDA.GetEUserInfo(Session["User"].ToString());
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                return;
            string siteid = ds.Tables[0].Rows[0]["sys_siteid"].ToString();
            if (siteid == "")
                return;
            htSiteList[siteid] = "true";
        }
        else
        {
            ds = UserDA.GetUserInfoAndSite(Session["User"].ToString());
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                return;
            if (ds.Tables[0].Rows[0]["sys_assetaccesssite"].ToString() != "1")
                return;
            foreach (DataRow dr in ds.Tables[0].Rows)
                htSiteList[dr["sys_siteid"].ToString()] = "true";
        }
        // Walked from the end so removals do not skip rows.
        for (int nRow = dtData.Rows.Count - 1; nRow >= 0; nRow--)
        {
            if (htSiteList[GetSiteFrmLoc(dtData.Rows[nRow]["FULLLOCATIONNAME"].ToString())] == null)
                dtData.Rows.RemoveAt(nRow);
        }
    }

    private void SetPageBack()
    {
        // Stores a return link to UserProblem.aspx with the current query plus back=true in both
        // ProblemList and ButtonBack. The query "a=1" gives "UserProblem.aspx?a=1&back=true", an
        // empty query gives "UserProblem.aspx?back=true", and a query that already holds back=true
        // is kept as it is.
        string strLink = Request.QueryString.ToString();
        if (strLink.IndexOf("back=true") == -1)
        {
            if (strLink != "")
            {
                strLink += "&";
            }
            strLink += "back=true";
        }
        Session["ProblemList"] = "UserProblem.aspx?" + strLink;
        Session["ButtonBack"] = Session["ProblemList"];
    }

    private string GetSortField()
    {
        // Sort column key stored by dgResult_ColSorted, or empty when none has been stored.
        string strSort = "";
        if (Session["ProblemSortField"] != null)
        {
            strSort = Session["ProblemSortField"].ToString();
        }

        return strSort;
    }

    private Infragistics.Web.UI.SortDirection GetSortAsc()
    {
        // Sort direction from session, ascending when none has been stored.
        Infragistics.Web.UI.SortDirection bAsc = Infragistics.Web.UI.SortDirection.Ascending;
        if (Session["ProblemSortAsc"] != null)
        {
            bAsc = (Infragistics.Web.UI.SortDirection)Session["ProblemSortAsc"];
        }

        return bAsc;
    }

    private int GetCurPageIndex()
    {
        // Page index from session; a missing or non-numeric value gives 0, which GetPageSize
        // treats as the first page.
        int nPage = 0;
        if (Session["ProblemListPage"] != null)
        {
            string strPage = Session["ProblemListPage"].ToString();
            if (LayUtil.IsNumeric(strPage))
            {
                nPage = int.Parse(strPage);
            }
        }

        return nPage;
    }

    private int GetCurPageSize()
    {
        // A numeric session value overwrites nPageSize, so later reads of the field, the pager
        // template's included, see it.
        if (Session["ProblemListPageSize"] != null)
        {
            string strPage = Session["ProblemListPageSize"].ToString();
            if (LayUtil.IsNumeric(strPage))
            {
                nPageSize = int.Parse(strPage);
            }
        }

        return nPageSize;
    }

    private void ClearBackSession()
    {
        // Clears only the sort column and the page index; sort direction and page size stay in
        // session.
        Session["ProblemSortField"] = null;
        Session["ProblemListPage"] = null;
    }

    private void pger_Command_All(object sender, CommandEventArgs e)
    {
        CustomPager pg = sender as CustomPager;
        if (pg != null)
        {
            // The command argument is stored as the page number and the grid is rebuilt with it.
            Session["ProblemListPage"] = Convert.ToInt32(e.CommandArgument);
            ReBind();
        }
    }

    private void pgerr_All(int pageSize, string controlAttribute)
    {
        // The new size goes to session and the grid is rebuilt; the stored index is kept, and
        // GenDGControl clamps it if the page count shrank.
        Session["ProblemListPageSize"] = pageSize;
        ReBind();
    }

    private int GetPageSize(CustomPager pger, out int maxRowNumber)
    {
        // Returns the zero-based first row and, through maxRowNumber, one past the last row of the
        // current page, raising an index below 1 to 1. Index 2 with size 20 gives first row 20 and
        // maxRowNumber 41, shown as rows 21 to 40.
        int bgn_item = (pger.CurrentIndex - 1) * pger.PageSize;
        bgn_item = (bgn_item > 0) ? bgn_item : 0;
        pger.CurrentIndex = (pger.CurrentIndex > 0) ? pger.CurrentIndex : 1;
        maxRowNumber = (pger.CurrentIndex) * pger.PageSize + 1;
        return bgn_item;
    }

    private void ReBind()
    {
        // Rebuilds only the grid for each result element; xmlForm has to be loaded already in this
        // request.
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            Control rootCtrl = phCtrls;
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "result")
            {
                GenDGControl(child, rootCtrl);
                continue;
            }
        }
    }
    public void SetAutoUrl()
    {
    }
    protected void Filter_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        // Keeps the picked filter, points the back links at UserProblem.aspx with it, resets the
        // sort column and page, and rebuilds all controls with bRes true so the filter drop-down
        // shows the new value.
        WebDropDown dd = (WebDropDown)sender;
        strFilter = dd.SelectedValue;
        SetAutoUrl();
        Session["ProblemList"] = "UserProblem.aspx?back=true&filter=" + strFilter;
        Session["ButtonBack"] = Session["ProblemList"];
        phCtrls.Controls.Clear();
        ClearBackSession();
        LoadCtrl(true);
    }

    private WebDataGrid GenDG(XmlElement child, bool bInTab)
    {
        // Grid and data view state are off, so the grid has to be rebuilt and rebound on each
        // request that shows it.
        WebDataGrid dgResult = new WebDataGrid();
        dgResult.EnableViewState = false;
        dgResult.EnableDataViewState = false;
        dgResult.AutoGenerateColumns = false;
        // Paging, column resizing, column moving and sorting behaviours are created here; paging
        // is switched off later by GenDGControl.
        dgResult.Behaviors.CreateBehavior<Paging>();
        dgResult.Behaviors.CreateBehavior<ColumnResizing>();
        dgResult.Behaviors.CreateBehavior<ColumnMoving>();
        dgResult.Behaviors.CreateBehavior<Sorting>();
        // Shown when the bound table has no rows.
        dgResult.EmptyRowsTemplate = new MyEmptyRowsTemplate("No Assets Match Your Criteria");
        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        // Width and height are set only when the element's values are numeric, otherwise the grid
        // keeps its own size.
        string strWidth = child.GetAttribute("width");
        if (LayUtil.IsNumeric(strWidth))
            dgResult.Width = new Unit(strWidth + "px");
        string strHeight = child.GetAttribute("height");
        if (LayUtil.IsNumeric(strHeight))
            dgResult.Height = new Unit(strHeight + "px");

        // One column for each child element of the result element, in document order, so
        // CheckColsChange's moves change the column order.
        foreach (XmlElement colChild in child.ChildNodes)
        {
            AddColumn(colChild, dgResult);
        }
        // Only the stand-alone grid gets the fixed ID "dgResult", which the resize extender in
        // GenDGControl targets.
        if (!bInTab)
        {
            dgResult.ID = "dgResult";

        }
        return dgResult;
    }

    private void AddColumn(XmlElement node, WebDataGrid dgResult)
    {
       
        // A column with the same key is reused, so a repeated key keeps its first header and
        // alignment but takes the later template and width.
        string colKey = node.InnerText;
        TemplateDataField tbcol = (TemplateDataField)dgResult.Columns[colKey];
        if (tbcol == null)
        {
            tbcol = new TemplateDataField();
            tbcol.Key = colKey;
            string nameCol = LayUtil.RplTm(this.Application, LayUtil.GetAttribute(node, "heading"));
            tbcol.Header.Text = nameCol;
            string strAlign = LayUtil.GetAttribute(node, "align");

            string strHeadingAlign = LayUtil.GetAttribute(node, "headingalign");

            // Alignment "left" or "right" maps to Col_Left or Col_Right; any other value, empty
            // included, centres the column, and the heading follows the same rule.
            string columnAlign = "Col_Center";
            if (strAlign == "left") columnAlign = "Col_Left";
            else if (strAlign == "right") columnAlign = "Col_Right";
            tbcol.CssClass = columnAlign;

            string strHederAlign = "Col_Center";
            if (strHeadingAlign == "left") strHederAlign = "Col_Left";
            else if (strHeadingAlign == "right") strHederAlign = "Col_Right";
            tbcol.Header.CssClass = strHederAlign;
            dgResult.Columns.Add(tbcol);
        }
        tbcol = (TemplateDataField)dgResult.Columns[colKey];
        // Every column renders through GridCell with its own form element.
        tbcol.ItemTemplate = new GridCell(this, node);
        string strWidth = LayUtil.GetAttribute(node, "width");
        // Width "25%" is used as is, "120" becomes 120px, and anything else becomes 10%.
        if (LayUtil.IsPercentage(strWidth))
        {
            tbcol.Width = new Unit(strWidth);
        }
        else if (LayUtil.IsNumeric(strWidth))
        {
            tbcol.Width = new Unit(strWidth + "px");
        }
        else
        {
            tbcol.Width = new Unit("10%");
        }
    }

    private string GetReqTypeShort(string strReqType)
    {
        return "";
    }

    private DataSet GetListDataSet()
    {
        return null;
    }

    private string GetProblemColor(string strProblemId)
    {
        string returnColors = "";
        return returnColors;
    }

    private string GetPriorityColor(string strProblemId)
    {
        string returnColors = "";
        return returnColors;
    }

    private string GetStatusColor(string strProblemId)
    {
        string returnColors = "";
        return returnColors;
    }

    private string GetImpactText(string strId)
    {
        return "";
    }

    private string GetUrgencyText(string strId)
    {
        return "";
    }

    protected void dgResult_ColSorted(object sender, SortingEventArgs e)
    {
        WebDataGrid dg = (WebDataGrid)sender;
        // Only the first sorted column's key and direction are kept.
        Session["ProblemSortField"] = e.SortedColumns[0].Column.Key;
        Session["ProblemSortAsc"] = e.SortedColumns[0].SortDirection;
    }

    protected void dgResult_PageIndexChanged(object sender)
    {
        WebDataGrid dgGrid = (WebDataGrid)sender;
        // Called by the pager template after it moves the grid; stores the grid's zero-based page
        // index.
        Session["ProblemListPage"] = dgGrid.Behaviors.Paging.PageIndex;
    }
    public void dgResult_PageSizeChanged(object sender)
    {
        WebDataGrid dgGrid = (WebDataGrid)sender;
        // Called by the pager template after a size change; stores the grid's page size.
        Session["ProblemListPageSize"] = dgGrid.Behaviors.Paging.PageSize;
    }
    /// <summary>
    /// Pager template that draws first/previous controls, a page list, the row range, next/last
    /// controls and a page-size list. Each click changes the template's page index or size, redraws
    /// the pager with LoadCtrl and reports the new value to the page, which stores it in session.
    /// </summary>
    private class MyPagerTemplateProblem : ITemplate
    {
        /// <summary>
        /// Grid whose paging this template drives; its Page is cast back to AWAssetSrch for the
        /// callbacks.
        /// </summary>
        private WebDataGrid dg;
        private Control rootCtrl;
        private int nPageIndex;
        private int nCurPageIndex;
        private int nPageSize;

        public MyPagerTemplateProblem(WebDataGrid dgGrid, Page page, int pageindex, int pagesize)
        {
            dg = dgGrid;
            nPageIndex = pageindex;
            nPageSize = pagesize;
        }

        public void InstantiateIn(Control container)
        {
            // The container is kept so LoadCtrl can clear and redraw it after a click.
            rootCtrl = container;
            LoadCtrl();
        }

        private void ddlPage_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            DropDownList czdl = (DropDownList)sender;
            string strIndex = czdl.SelectedValue;
            if (LayUtil.IsNumeric(strIndex))
            {
                // List values are 1-based, while the index kept here is 0-based.
                nPageIndex = int.Parse(strIndex) - 1;
                LoadCtrl();
                ((AWAssetSrch)dg.Page).dgResult_PageIndexChanged(dg);
            }
        }

        private void ddlPageSize_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            DropDownList czdl = (DropDownList)sender;
            string strIndex = czdl.SelectedValue;
            if (LayUtil.IsNumeric(strIndex))
            {
                nPageSize = int.Parse(strIndex);
                LoadCtrl();
                ((AWAssetSrch)dg.Page).dgResult_PageSizeChanged(dg);
            }
        }

        public void LoadCtrl()
        {
            rootCtrl.Controls.Clear();
            int pageSize = nPageSize;
            AWAssetSrch problemPg = (AWAssetSrch)dg.Page;
            dg.Behaviors.Paging.PageSize = pageSize;
            // An index at or past PageCount falls back to the last page.
            if (dg.Behaviors.Paging.PageCount > nPageIndex)
            {
                dg.Behaviors.Paging.PageIndex = nPageIndex;
            }
            else
            {
                dg.Behaviors.Paging.PageIndex = dg.Behaviors.Paging.PageCount - 1;
            }
            // The index is read back from the grid so later steps use the clamped value.
            nPageIndex = dg.Behaviors.Paging.PageIndex;
            int nCurPage = nPageIndex;
            // With size 10, index 2 and 25 rows, the range is 21 to 30, cut to 25 below, across
            // three pages.
            int firstIndex = pageSize * nCurPage + 1;
            int lastIndex = pageSize * (nCurPage + 1);
            int totalRec = ((DataSet)dg.DataSource).Tables[0].Rows.Count;
            // With no rows the first row shows 0; the page count is then 0 and nothing is drawn.
            if (totalRec == 0)
            {
                firstIndex = 0;
            }
            if (lastIndex > totalRec)
            {
                lastIndex = totalRec;
            }
            int pageCount = (int)Math.Ceiling((double)totalRec / pageSize);
            if (pageCount == 0)
                return;
            nCurPageIndex = nPageIndex;
            HtmlGenericControl pagerDiv = new HtmlGenericControl("div");
            pagerDiv.Style["width"] = "100%";
            pagerDiv.Style["text-align"] = "center";
            // On the first page, first and previous are plain labels, so the previous handler
            // never runs from index 0.
            if (nPageIndex != 0)
            {
                LinkButton lbtnFirst = new LinkButton();
                lbtnFirst.Text = problemPg.Server.HtmlEncode("<<");
                lbtnFirst.Click += new System.EventHandler(this.lbtnFirst_Click);
                lbtnFirst.ToolTip = "First Page";
                pagerDiv.Controls.Add(lbtnFirst);
                Literal lit = new Literal();
                lit.Text = "&nbsp;";
                pagerDiv.Controls.Add(lit);
                LinkButton lbtnPrev = new LinkButton();
                lbtnPrev.Text = problemPg.Server.HtmlEncode("<");
                lbtnPrev.Click += new System.EventHandler(this.lbtnPrev_Click);
                lbtnPrev.ToolTip = "Previous Page";
                pagerDiv.Controls.Add(lbtnPrev);
                lit = new Literal();
                lit.Text = "&nbsp;";
                pagerDiv.Controls.Add(lit);
            }
            else
            {
                Label lblFirst = new Label();
                lblFirst.Text = problemPg.Server.HtmlEncode("<<");
                pagerDiv.Controls.Add(lblFirst);
                Literal lit = new Literal();
                lit.Text = "&nbsp;";
                pagerDiv.Controls.Add(lit);
                Label lblPrev = new Label();
                lblPrev.Text = problemPg.Server.HtmlEncode("<");
                pagerDiv.Controls.Add(lblPrev);
                lit = new Literal();
                lit.Text = "&nbsp;";
                pagerDiv.Controls.Add(lit);
            }

            Label lb = new Label();
            lb.Text = "Page ";
            pagerDiv.Controls.Add(lb);
            DropDownList czdl = new DropDownList();
            int i;
            for (i = 1; i <= pageCount; i++)
            {
                czdl.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            // List item n sits at position n-1, so the 0-based index selects the current page
            // directly.
            czdl.SelectedIndex = nPageIndex;
            czdl.AutoPostBack = true;
            czdl.ID = "idPageIndex";
            czdl.SelectedIndexChanged += new System.EventHandler(this.ddlPage_SelectedIndexChanged);
            pagerDiv.Controls.Add(czdl);
            Label lbSearch = new Label();
            lbSearch.Text = " of " + pageCount + " (";
            pagerDiv.Controls.Add(lbSearch);
            Label lbResult = new Label();
            lbResult.Text = "" + firstIndex + " to " + lastIndex + " of " + totalRec + " Problems)";
            lbResult.ID = "lbPager";
            pagerDiv.Controls.Add(lbResult);

            // Next and last are links except on the last page, so the next handler never runs past
            // the end.
            if (nPageIndex != pageCount - 1)
            {
                Literal lit = new Literal();
                lit.Text = "&nbsp;";
                pagerDiv.Controls.Add(lit);
                LinkButton lbtnnext = new LinkButton();
                lbtnnext.Text = problemPg.Server.HtmlEncode(">");
                lbtnnext.Click += new System.EventHandler(this.lbtnNext_Click);
                lbtnnext.ToolTip = "Next Page";
                pagerDiv.Controls.Add(lbtnnext);
                lit = new Literal();
                lit.Text = "&nbsp;";
                pagerDiv.Controls.Add(lit);
                LinkButton lbtnlast = new LinkButton();
                lbtnlast.Text = problemPg.Server.HtmlEncode(">>");
                lbtnlast.Click += new System.EventHandler(this.lbtnLast_Click);
                lbtnlast.ToolTip = "Last Page";
                pagerDiv.Controls.Add(lbtnlast);
            }
            else
            {
                Literal lit = new Literal();
                lit.Text = "&nbsp;";
                pagerDiv.Controls.Add(lit);
                Label lblnext = new Label();
                lblnext.Text = problemPg.Server.HtmlEncode(">");
                pagerDiv.Controls.Add(lblnext);
                lit = new Literal();
                lit.Text = "&nbsp;";
                pagerDiv.Controls.Add(lit);
                Label lblLast = new Label();
                lblLast.Text = problemPg.Server.HtmlEncode(">>");
                pagerDiv.Controls.Add(lblLast);
            }

            Literal lit1 = new Literal();
            lit1.Text = "&nbsp;&nbsp;&nbsp;";
            pagerDiv.Controls.Add(lit1);
            Label lbSize = new Label();
            lbSize.Text = "Show ";
            pagerDiv.Controls.Add(lbSize);
            DropDownList czdlSize = new DropDownList();
            int curPageSize = problemPg.nPageSize;
            // A size that is not a multiple of 5 up to 100, such as 12 or 150, is added at the top
            // so the list still contains it; this extra entry comes from the page's nPageSize.
            if (curPageSize % 5 != 0 || curPageSize > 100)
            {
                czdlSize.Items.Add(new ListItem(curPageSize.ToString(), curPageSize.ToString()));
            }
            // Fixed choices from 5 to 100 in steps of 5, twenty entries.
            for (int j = 5; j <= 100; j = j + 5)
            {
                czdlSize.Items.Add(new ListItem(j.ToString(), j.ToString()));
            }
            // The selection uses this template's own size, which a size change has just updated.
            czdlSize.SelectedValue = pageSize.ToString();
            czdlSize.AutoPostBack = true;
            czdlSize.ID = "idPageSize";
            czdlSize.SelectedIndexChanged += new System.EventHandler(this.ddlPageSize_SelectedIndexChanged);
            pagerDiv.Controls.Add(czdlSize);
            lbSize = new Label();
            lbSize.Text = " Rows Per Page";
            pagerDiv.Controls.Add(lbSize);
            rootCtrl.Controls.Add(pagerDiv);
        }
        private void lbtnFirst_Click(Object sender, EventArgs e)
        {
            // Each navigation handler sets the index, redraws the pager and reports the move to
            // the page.
            nPageIndex = 0;
            LoadCtrl();
            ((AWAssetSrch)dg.Page).dgResult_PageIndexChanged(dg);
        }

        private void lbtnPrev_Click(Object sender, EventArgs e)
        {
            nPageIndex = nPageIndex - 1;
            LoadCtrl();
            ((AWAssetSrch)dg.Page).dgResult_PageIndexChanged(dg);
        }

        private void lbtnLast_Click(Object sender, EventArgs e)
        {
            // Last takes the grid's PageCount minus one.
            nPageIndex = dg.Behaviors.Paging.PageCount - 1;
            LoadCtrl();
            ((AWAssetSrch)dg.Page).dgResult_PageIndexChanged(dg);
        }

        private void lbtnNext_Click(Object sender, EventArgs e)
        {
            nPageIndex = nPageIndex + 1;
            LoadCtrl();
            ((AWAssetSrch)dg.Page).dgResult_PageIndexChanged(dg);
        }

    }

    /// <summary>
    /// Cell template that, for ten asset columns, writes a link to AWAssetInfoRPC.aspx for the
    /// row's _ASSETID, with that column's value as the text and the column's form element giving
    /// the font and colour. Only form elements named "field..." are handled, and any other column
    /// renders an empty cell.
    /// </summary>
    private class GridCell : ITemplate
    {
        private AWAssetSrch ParentPage;
        private XmlElement node;
        public GridCell(AWAssetSrch pPage, XmlElement child)
        {
            ParentPage = pPage;
            node = child;
        }

        public void InstantiateIn(Control container)
        {
            Infragistics.Web.UI.GridControls.GridRecordItem item;
            // The container's DataItem is the DataRowView of the bound row, read below for both
            // the link and its text.
            item = (Infragistics.Web.UI.GridControls.GridRecordItem)((Infragistics.Web.UI.TemplateContainer)container).Item;
            Style colStyle;
            colStyle = new Style();
            string colname = node.Name;
            if (colname.Length >= 5 && colname.Substring(0, 5).ToLower() == "field")
            {
                // The branches build the same link and differ only in the column shown; they test
                // the same text, so at most one matches per cell.
                if (node.InnerText == "_ASSETID")
                {
                    HyperLink hl = new HyperLink();
                    hl.Style.Add("TEXT-DECORATION", "none");
                    hl.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"];
                    hl.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hl.ID = "hl" + node.Name;
                    container.Controls.Add(hl);
                }
                if (node.InnerText == "_NAME")
                {
                    HyperLink hl = new HyperLink();
                    hl.Style.Add("TEXT-DECORATION", "none");
                    hl.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"];
                    hl.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hl.ID = "hl" + node.Name;
                    container.Controls.Add(hl);
                }
                if (node.InnerText == "_LOCATIONID")
                {
                    HyperLink hl = new HyperLink();
                    hl.Style.Add("TEXT-DECORATION", "none");
                    hl.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"];
                    hl.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hl.ID = "hl" + node.Name;
                    container.Controls.Add(hl);
                }
                if (node.InnerText == "_IPADDRESS")
                {
                    HyperLink hl = new HyperLink();
                    hl.Style.Add("TEXT-DECORATION", "none");
                    hl.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"];
                    hl.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hl.ID = "hl" + node.Name;
                    container.Controls.Add(hl);
                }
                if (node.InnerText == "_DOMAINID")
                {
                    HyperLink hl = new HyperLink();
                    hl.Style.Add("TEXT-DECORATION", "none");
                    hl.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"];
                    hl.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hl.ID = "hl" + node.Name;
                    container.Controls.Add(hl);
                }
                if (node.InnerText == "_MACADDRESS")
                {
                    HyperLink hl = new HyperLink();
                    hl.Style.Add("TEXT-DECORATION", "none");
                    hl.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"];
                    hl.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hl.ID = "hl" + node.Name;
                    container.Controls.Add(hl);
                }
                if (node.InnerText == "_MAKE")
                {
                    HyperLink hl = new HyperLink();
                    hl.Style.Add("TEXT-DECORATION", "none");
                    hl.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"];
                    hl.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hl.ID = "hl" + node.Name;
                    container.Controls.Add(hl);
                }
                if (node.InnerText == "_MODEL")
                {
                    HyperLink hl = new HyperLink();
                    hl.Style.Add("TEXT-DECORATION", "none");
                    hl.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"];
                    hl.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hl.ID = "hl" + node.Name;
                    container.Controls.Add(hl);
                }
                if (node.InnerText == "_SERIAL_NUMBER")
                {
                    HyperLink hl = new HyperLink();
                    hl.Style.Add("TEXT-DECORATION", "none");
                    hl.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"];
                    hl.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hl.ID = "hl" + node.Name;
                    container.Controls.Add(hl);
                }
                if (node.InnerText == "_ASSETTAG")
                {
                    HyperLink hl = new HyperLink();
                    hl.Style.Add("TEXT-DECORATION", "none");
                    hl.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["_ASSETID"];
                    hl.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hl.ID = "hl" + node.Name;
                    container.Controls.Add(hl);
                }
            }

        }
    }
}
