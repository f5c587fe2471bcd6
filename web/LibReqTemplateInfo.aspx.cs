/*
 * Renders and saves a request-template form whose layout comes from an XML form definition stored
 * with the request class. On every request Page_Load calls MyInit, which loads that XML, the
 * status names, the logged-in user's row and, for an existing template, its stored row.
 * LoadCtrlInfo then indexes the XML, and LoadCtrl recreates every control, absolutely positioned,
 * inside phCtrls and writes a JavaScript list of the bound inputs. Because the controls are
 * rebuilt on each request, postback handlers for saving, the request-type cascade and tab moves
 * find them in place. Saving validates with CheckInput, then runs a parameterised INSERT or UPDATE
 * on requesttemplate.
 */
using System;
using System.Data;
using System.Xml;
using System.Collections;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Security;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using RadEditor = Telerik.Web.UI.RadEditor;

public partial class LibReqTemplateInfo : System.Web.UI.Page
{	
    string strBackImg = "";
    /// <summary>
    /// Filled by CheckInput with the value read back from the control bound to sys_request_id.
    /// </summary>
    public string strNewPK = "";
    /// <summary>
    /// Request class key used to fetch the form XML and to filter request types; MyInit replaces
    /// this default with the reqclass value kept in ViewState.
    /// </summary>
    public string strReqClass = "(Defalut)";
    /// <summary>
    /// Link type passed into the end-user scripts and written as sys_requestlinktype on insert; the
    /// value "1" makes SaveXML store the layout as the spawn form instead of the normal one.
    /// </summary>
    public string strReqLinkType = "";

    public string MyDDSize = "11px";
    /// <summary>
    /// Tab height in pixels, as text; LoadCtrl overwrites it with the height actually applied to
    /// the tab control, either the layout's numeric height or the 100px fallback.
    /// </summary>
    public string strTabHeight = "200";
	
    private void Page_Init()
    {
    }

    /// <summary>
    /// Runs on every request: it checks for an administrator login first, captures the query
    /// parameters only on the first request so postbacks keep the original values through
    /// ViewState, and then rebuilds the whole dynamic form in MyInit. The rebuild must happen here,
    /// before postback events are raised, so that sys_button1_Click, ReqTypeSel_ValueChanged and
    /// tab_TabItemsMoved find their controls already in phCtrls.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
	{
        LayUtil.CheckLoginAdmin(Session, Response);		
        if (!IsPostBack)
		{
            // An empty or missing id means a new template: LoadVal is skipped and GetValue
            // supplies per-field defaults.
            ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");	//the req's id
            ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
			// The message dialog starts hidden; ShowMsg is the only place here that shows it.
			dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;			
			LayUtil.SetFont(dialogMsg, Application);				
		}
		MyInit();		//init after every post back
	}	

    /// <summary>
    /// Loads what the form needs in a fixed order: class XML, status names, user row, stored row,
    /// then control indexing and creation. LoadCtrlInfo needs xmlForm, and LoadCtrl needs the
    /// tables LoadCtrlInfo fills plus dsOldValue for GetValue, so these calls cannot be reordered.
    /// An empty class, or one with no matching row, shows a message and returns before any control
    /// is built.
    /// </summary>
    private void MyInit()
    {
        strReqClass = "(Defalut)";
        if (ViewState["reqclass"] != null) { 
            strReqClass = ViewState["reqclass"].ToString(); 
        }
        if (strReqClass == "")
        {
            ShowMsg("Couldn't find " + Application["apprequestterm"] + " Class");
            return;
        }
        DataSet theDS;
        theDS = LibReqClassDA.GetReqClassAllInfo(strReqClass);
        if (theDS == null || theDS.Tables.Count <= 0 || theDS.Tables[0].Rows.Count <= 0)
        {
            ShowMsg("Couldn't find " + Application["apprequestterm"] + " Class");
            return;
        }
        // The layout is the class's sys_requestclass_xmluserform column; an empty value leaves
        // xmlForm without a root element, which LoadVal checks for.
        string sqlstr = theDS.Tables[0].Rows[0]["sys_requestclass_xmluserform"].ToString();
        xmlForm = new XmlDocument();
        if (sqlstr != "")
            xmlForm.LoadXml(sqlstr);
        // Status id to status name, used to display sys_requeststatus in read-only fields;
        // Hashtable.Add throws if two rows share an id.
        DataSet dsStatus = LibReqStatusDA.GetReqStatusList("");
        htStatus = new Hashtable();
        if (dsStatus != null && dsStatus.Tables.Count > 0)
        {
            foreach (DataRow dr in dsStatus.Tables[0].Rows)
            {
                htStatus.Add(dr["sys_status_ID"].ToString(), dr["sys_status"].ToString());
            }
        }
        // The logged-in user's row; GetUserVal reads per-user permissions such as
        // sys_requestassign, sys_requestowner and sys_priorityaccesssite from it.
        dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        if ((ViewState["sys_request_id"] != null && ViewState["sys_request_id"].ToString() != ""))//requery value
        {
            // Runs before LoadCtrl so that GetValue sees the stored row when it fills the
            // controls.
            LoadVal();
        }
        LoadCtrlInfo();
        LoadCtrl();
        LayUtil.SetFont(dialogMsg, Application);
    }

    /// <summary>
    /// Parsed form definition: each child element of the root is one placed item. Its element name
    /// selects the kind of control, and its inner text names the bound column, or for labels,
    /// hyperlinks and images holds the text or image path.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Stored requesttemplate row for the template being edited, read by GetValue and by hyperlink
    /// URL substitution; null for a new template.
    /// </summary>
    public DataSet dsOldValue;
    public DataSet dsTemplateValue;
    /// <summary>
    /// Column name to column type for requesttemplate; CheckInput compares against "Integer",
    /// "Decimal", "DateTime" and "Text".
    /// </summary>
    public Hashtable htCols;					//columns of request table
    /// <summary>
    /// Column name to size, as text; drives MaxLength, the arrCtrlSize script entries and the Text
    /// length check.
    /// </summary>
    public Hashtable htColSize;					//columns' size of request table
    public Hashtable htStatus;					//status of request
    /// <summary>
    /// Filled only for elements whose names start with field or sys_, so GetUserInputText,
    /// GetUserInputDD and GetUserInputDate can rebuild control ids such as "text" plus the element
    /// name.
    /// </summary>
    public Hashtable htChildName;               //the element's attributes can't choose, because different form's element can have the same
    public DataSet dsUser;                      //the info info user

    public string strClientIDs;
    /// <summary>
    /// Number of form elements bound to sys_requesttype_id: exactly one gives a single read-only
    /// text box with a picker, more gives a cascade of drop-downs, one per level.
    /// </summary>
    public int nReqTypeCtrlCnt;
    /// <summary>
    /// Bound column (inner text) to "true" for every element in the form.
    /// </summary>
    public Hashtable htCtrl;
    /// <summary>
    /// Stored request-type path split on "/", created by the first SetDDReqType call of the request
    /// and reused by the later levels.
    /// </summary>
    public string[] strReqTypeArray;
    /// <summary>
    /// The sys_button7 element, captured while LoadCtrl walks the XML.
    /// </summary>
    public XmlElement nodeComment;
    /// <summary>
    /// Set by LoadCtrlInfo when any element has ontab="true"; gates creation of the tab control in
    /// LoadCtrl and the tab lookup in GetUserInput.
    /// </summary>
    public bool bShowTab;

    /// <summary>
    /// Tab slot (the ontaborder value as text) to the element shown in that tab; AddTabs walks
    /// these slots in numeric order.
    /// </summary>
    public Hashtable htTabNode;
    /// <summary>
    /// Built by AddTabs: tab position, as text, to the slot key that tab was created from;
    /// tab_TabItemsMoved uses it to hand slots back out after tabs are reordered.
    /// </summary>
    public Hashtable htTabOrders;
    /// <summary>
    /// Holding area for elements whose ontaborder slot was already taken, keyed "1", "2" and so on,
    /// until LoadCtrlInfo moves them into free slots.
    /// </summary>
    public Hashtable htTabNodeWithInvIndex;
    public Hashtable htTabs;
    public Hashtable htTabName;// hold tabtext->tabid

    /// <summary>
    /// Indexes the XML before any control exists: counts request-type bindings, records bound
    /// columns and their element names, collects tab elements by slot, and loads column types and
    /// sizes for requesttemplate. LoadCtrl depends on every table filled here, so this call must
    /// come first.
    /// </summary>
    private void LoadCtrlInfo()
    {
        nReqTypeCtrlCnt = 0;    //the count of the control bind to "reqtype
        htCtrl = new Hashtable();   //the control list
        htChildName = new Hashtable();
        htTabNode = new Hashtable();
        htTabNodeWithInvIndex = new Hashtable();
        int nTabWithIndexCount = 0;
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // Several elements may bind sys_requesttype_id, one per level of a cascading choice;
            // the count decides the rendering mode in LoadCtrl.
            if (child.InnerText == "sys_requesttype_id")
                nReqTypeCtrlCnt++;
            htCtrl[child.InnerText] = "true";
            // Prefixes are compared case-insensitively here; a later element bound to the same
            // column overwrites the earlier mapping.
            if ((child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field") || (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_"))
                htChildName[child.InnerText] = child.Name;
            if (LayUtil.GetAttribute(child, "ontab") == "true")
            {
                // tabpanel need to show
                bShowTab = true;
                // An ontab element without an ontaborder still sets bShowTab but gets no slot, so
                // AddTabs creates no tab for it.
                string strTabIndex = LayUtil.GetAttribute(child, "ontaborder");
                if (strTabIndex != "")
                {
                    // The first claimant keeps a slot and later duplicates are queued under a
                    // running counter. Example: ontaborder values "0", "0" and "2" leave slot "0"
                    // with the first element, slot "2" with the third, and queue the second as
                    // "1".
                    if (htTabNode[strTabIndex] == null)
                    {
                        htTabNode[strTabIndex] = child;
                    }
                    else
                    {
                        nTabWithIndexCount++;
                        htTabNodeWithInvIndex[nTabWithIndexCount.ToString()] = child;
                    }
                }
            }
        }
        // Each queued element goes into the lowest free slot from 0 to 99. Continuing the example,
        // slot "0" is taken and slot "1" is free, so the second element lands in "1"; if slots 0
        // to 99 were all taken, a queued element would get no slot.
        if (nTabWithIndexCount > 0)
        {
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
        // Column metadata comes from requesttemplate, the same table LoadVal reads and the save
        // commands write.
        string strTable = "requesttemplate";
        htCols = new Hashtable();
        htColSize = new Hashtable();
        DataSet theDS = DataDesignDA.GetTblCol(strTable);
        if (theDS != null && theDS.Tables.Count > 0)
        {
            foreach (DataRow dr in theDS.Tables[0].Rows)
            {
                // Add throws on a repeated column name, so each column must come back from
                // GetTblCol only once.
                htCols.Add(dr["ColName"].ToString(), dr["ColType"].ToString());
                htColSize.Add(dr["ColName"].ToString(), dr["ColSize"].ToString());
            }
        }
    }

    /// <summary>
    /// Reads the stored template row into dsOldValue. The id from ViewState is embedded as a quoted
    /// literal with every single quote doubled, so an id such as A'1 becomes 'A''1'. Returns early,
    /// leaving dsOldValue null, when the form XML has no root element.
    /// </summary>
    private void LoadVal()
    {
        if (xmlForm.DocumentElement == null)
        {
            return;
        }        
        string strTable = "requesttemplate";	//the table 
        string strSql = "SELECT [" + strTable + "].* ";
        strSql += " FROM [" + strTable + "]";
        if (ViewState["sys_request_id"] == null || ViewState["sys_request_id"].ToString() == "")
        {
            strSql += " WHERE sys_request_id = Null";
        }
        else
        {
            strSql += " WHERE sys_request_id='" + ViewState["sys_request_id"].ToString().Replace("'", "''") + "'";
        }
        dsOldValue = LayUtilDA.GetDSSQL(strSql);
    }

    /// <summary>
    /// Builds every control described by the XML, in document order, into phCtrls and fills each
    /// from GetValue. It also assembles drop-down font CSS for StyleArea and a script block for
    /// txtArray listing each bound input's column, client id and kind ("DD", "HTML" or "TEXTBOX"),
    /// plus the column size for HTML editors. The element name prefix picks the branch: tab, label,
    /// readonlyfield, hyperlink, field, image, sys_b buttons, then other sys_ elements. sys_b is
    /// tested before sys_, so buttons never reach the field branch.
    /// </summary>
    private void LoadCtrl()
    {
        Control objForm = phCtrls;
        //place the js array
        sbTxt = new StringBuilder();
		// The arrays are emitted as script text; nLen is the shared next index, advanced once per
		// recorded control here and in AddTabs.
		sbTxt.Append("var arrCtrlID = new Array();");
		sbTxt.Append("var arrClientID = new Array();");
		sbTxt.Append("var arrCtrlType = new Array();");
        sbTxt.Append("var arrCtrlSize = new Array();");
        nLen = 0;
        //add css per page
        StringBuilder sbCss = new StringBuilder("<style type=\"text/css\">");
        // Level counter for the cascading request-type drop-downs; level n gets the id
        // "ddsys_requesttype_id" plus n, which GetReqTypeDD and ReqTypeSel_ValueChanged look up.
        int nRoundSelectID = 1;
        //load the element node from xml
        string strPK;
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {								
			// strPK holds the stored value, or a default for a new template; several branches
			// below replace it on postback with a hidden-field value.
			strPK = GetValue(child.InnerText);	//the ctrl value
            // On the first render the hidden fields are seeded with the stored values. On later
            // postbacks they are left alone, so whatever they hold becomes the source for those
            // fields, both for the rebuilt text boxes and in GetUserInput.
            if (!IsPostBack) {
                //init hidden
                string strField = child.InnerText;
                if (strField == "sys_asset_id")
                    sys_asset_idH.Text = strPK;
                else if (strField == "sys_asset_location")
                    sys_asset_locationH.Text = strPK;
                else if (strField == "sys_siteid")
                    sys_siteidH.Text = strPK;
                else if (strField == "sys_solution_id")
                    sys_solution_idH.Text = strPK;
                else if (strField == "sys_requesttype_id")
                    sys_requesttype_idH.Text = strPK;
                else if (strField == "sys_assignedto")
                    sys_assignedtoH.Text = strPK;
                else if (strField == "sys_ownedby")
                    sys_ownedbyH.Text = strPK;
                else if (strField == "sys_assignedtoanalgroup")
                    sys_assignedtoanalgroupH.Text = strPK;
                else if (strField == "sys_requestparent_id")
                    sys_requestparent_idH.Text = strPK;
            }
			//-------------------------------------
			// add comp other than tab panel 
			//-------------------------------------
			if (child.Name == "tab")
			{
                // The tab control is created only when some element is marked ontab; a tab element
                // on its own produces nothing.
                if (bShowTab)
                {
                    Infragistics.Web.UI.LayoutControls.WebTab webTab1 = new Infragistics.Web.UI.LayoutControls.WebTab();
                    // prevent the contentpane1 show   
                    webTab1.Tabs.Clear();                
                    // Tabs are rebuilt from the XML by AddTabs on every request, so the control
                    // does not keep its items in view state.
                    webTab1.EnableViewState = false;
                    //staff from the propeties of layout setting
                    string strTabWidth = child.GetAttribute("width");
                    string strTabHeight = child.GetAttribute("height");
                    // Width and height fall back to 200px and 100px when the attributes are not
                    // numeric; the applied height is copied to strTabHeight, and AddTabs sizes
                    // text-area tabs from the same height.
                    if (LayUtil.IsNumeric(strTabWidth))
                        webTab1.Width = new System.Web.UI.WebControls.Unit(strTabWidth + "px");
                    else
                        webTab1.Width = new Unit("200px");
                    if (LayUtil.IsNumeric(strTabHeight))
                        webTab1.Height = new System.Web.UI.WebControls.Unit(strTabHeight + "px");
                    else
                        webTab1.Height = new Unit("100px");
                    this.strTabHeight = webTab1.Height.Value.ToString();
                    webTab1.ToolTip = child.GetAttribute("caption");//actually, formdesigner just read and save this value
                    webTab1.Font.Name = child.GetAttribute("font-family");
                    // The font size here comes from the font-sizepx attribute, whereas the other
                    // elements append "px" to font-size.
                    webTab1.Font.Size = new FontUnit(child.GetAttribute("font-sizepx"));
                    webTab1.Style["Top"] = child.GetAttribute("top") + "px";
                    webTab1.Style["Left"] = child.GetAttribute("left") + "px";
                    webTab1.Style["Position"] = "absolute";
                    webTab1.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    if (child.GetAttribute("tabindex") == "1")
                        webTab1.Focus();
                    // Fixed id "tabMain": the resizing extender targets it by this name, and
                    // GetUserInput finds it by this name.
                    webTab1.ID = "tabMain";
                    webTab1.TextOverflow = Infragistics.Web.UI.LayoutControls.TabTextOverflow.Truncate;
                    webTab1.EnableOverlappingTabs = true;
                    webTab1.TabMoving.Enabled = false;
                    webTab1.AutoPostBackFlags.TabMoved = Infragistics.Web.UI.AutoPostBackFlag.On;
                    // A server-side TabItemsMoved event is wired to tab_TabItemsMoved, which
                    // writes the new tab order into the user's form XML.
                    webTab1.TabItemsMoved += new Infragistics.Web.UI.LayoutControls.TabItemsMovedEventHandler(this.tab_TabItemsMoved);

                    Infragistics.WebUI.WebResizingExtender webResizingExtender1 = new Infragistics.WebUI.WebResizingExtender();
                    webResizingExtender1.TargetControlID = "tabMain";
                    webResizingExtender1.OnClientResize = "myResizeFnc";
                    webResizingExtender1.OnClientResizing = "myResizingFnc";
                    // Client resize callbacks myResizeFnc and myResizingFnc are page script
                    // functions named here, with the handle styled by class hand0.
                    webResizingExtender1.HandleClass = "hand0";

                    // Added before ClientID is read, because a control's client id depends on the
                    // naming container it sits in; AddTabs likewise runs after the tab is
                    // attached, so the editors it records get their final ids.
                    objForm.Controls.Add(webTab1);
                    objForm.Controls.Add(webResizingExtender1);

                    // The tab control's client id is handed to the page through textTabCIdH.
                    textTabCIdH.Text = webTab1.ClientID;
                    AddTabs(webTab1);
                }				
			}
			else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label")
			{
				//label
				Label theLB = new Label();				
				// Label text passes through LayUtil.RplTm with Application before display, the
				// same treatment given to captions and image tooltips throughout this method.
				theLB.Text = LayUtil.RplTm(Application,child.InnerText);
				theLB.ID = "lb" + child.Name;
				theLB.Style["Top"] = child.GetAttribute("top") + "px";
				theLB.Style["Left"] = child.GetAttribute("left") + "px";
				theLB.Style["Position"] = "absolute";
				theLB.Font.Name = child.GetAttribute("font-family");
				theLB.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                theLB.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
				if (child.GetAttribute("font-bold") == "true")
					theLB.Font.Bold = true;
				objForm.Controls.Add(theLB);
				if (child.GetAttribute("tabindex") == "1")
					theLB.Focus();
			}
			else if (child.Name.Length >= 13 && child.Name.Substring(0, 13).ToLower() == "readonlyfield")
			{
				//readonlyfield -- labal
				Label theLB = new Label();
				// For an existing template the status id is shown as its name from htStatus; an id
				// missing from that table shows "Closed", and a new template shows nothing.
				if (child.InnerText == "sys_requeststatus")
				{
					if(ViewState["sys_request_id"]!=null &&ViewState["sys_request_id"].ToString() != "")
                    {
                        if (htStatus[strPK] != null)
							theLB.Text = htStatus[strPK].ToString();
						else
							theLB.Text = "Closed";
					}
					else
						theLB.Text = "";
				}
                else if (child.InnerText == "sys_request_24mins" || child.InnerText == "sys_request_hdmins")
				{
					// Minute totals are formatted by RequestDA.Mins2Time using the
					// statsdurationdisplay setting.
					string strStatsType = SysDA.GetSettingValue("statsdurationdisplay", Application);
					theLB.Text = RequestDA.Mins2Time(strPK,strStatsType);
				}
				else
				{
					theLB.Text = strPK;
				}
				theLB.ID = "lb" + child.Name;
				theLB.Style["Top"] = child.GetAttribute("top") + "px";
				theLB.Style["Left"] = child.GetAttribute("left") + "px";
				theLB.Style["Position"] = "absolute";
				theLB.Font.Name = child.GetAttribute("font-family");
				theLB.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                theLB.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
				objForm.Controls.Add(theLB);
				if (child.GetAttribute("tabindex") == "1")
					theLB.Focus();
			}
			else if (child.Name.Length >= 9 && child.Name.Substring(0, 9).ToLower() == "hyperlink")
			{
				System.Web.UI.WebControls.HyperLink hlSelect = new System.Web.UI.WebControls.HyperLink();
                hlSelect.Target = child.GetAttribute("target");
                hlSelect.NavigateUrl = child.GetAttribute("url");
                // The final link is LayUtil.RplDataVal applied to the url attribute and the stored
                // row dsOldValue.
                hlSelect.NavigateUrl = LayUtil.RplDataVal(child.GetAttribute("url"), dsOldValue);
                // An image attribute turns the link into an image link whose tooltip is the
                // imagealt text; otherwise the inner text becomes the visible link text with the
                // element's font and color.
                if (child.GetAttribute("image") != "")
                {                    
					hlSelect.ImageUrl = child.GetAttribute("image");
					hlSelect.ToolTip = LayUtil.RplTm(Application,child.GetAttribute("imagealt"));
				}
				else
				{
					hlSelect.Text = LayUtil.RplTm(Application,child.InnerText);//may be chged for tags
					hlSelect.Font.Name = child.GetAttribute("font-family");
					hlSelect.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    hlSelect.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
				}
				hlSelect.ID = "hl" + child.Name;                
				// tabindex is applied only when numeric; a value of "1" also gives the control
				// initial focus, a pattern repeated for every control type below.
				if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
					hlSelect.TabIndex = short.Parse(child.GetAttribute("tabindex"));
				hlSelect.Style["Top"] = child.GetAttribute("top") + "px";
				hlSelect.Style["Left"] = child.GetAttribute("left") + "px";
				hlSelect.Style["Position"] = "absolute";
				objForm.Controls.Add(hlSelect);
				if (child.GetAttribute("tabindex") == "1")
					hlSelect.Focus();
			}
			else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
            {
                //-------------------------------------------------
                // start to add  ctrl 
                //-------------------------------------------------
                if (child.Name.Length >=6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown theDD = new Infragistics.Web.UI.ListControls.WebDropDown();
                    theDD.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        theDD.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DDDefWidth;
                    theDD.Width = new Unit(strWidth + "px");
                    theDD.Style["Top"] = child.GetAttribute("top") + "px";
                    theDD.Style["Left"] = child.GetAttribute("left") + "px";
                    theDD.Style["Position"] = "absolute";
                    // The z-index is 20000 minus the top offset, so a drop-down placed higher on
                    // the page stacks above lower ones and its opened list is not covered by them.
                    // Example: top 120 gives 19880 and top 300 gives 19700; a non-integer top
                    // keeps 20000.
                    string strZIndex = "20000";
                    string strTop = child.GetAttribute("top");
                    int nTopIndex = 0;
                    if (int.TryParse(strTop, out nTopIndex))
                        strZIndex = (20000 - nTopIndex).ToString();
                    theDD.Style["Z-Index"] = strZIndex;
                    theDD.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    theDD.DropDownContainerHeight = new Unit("0px");
                    theDD.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    // Font styling for this drop-down is appended to the page CSS block rather
                    // than set on the control.
                    sbCss.Append(LayUtil.GetDropDownFontCss(theDD, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                    theDD.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    bool bEmpty = false;
                    if (child.GetAttribute("userreq") != "true")
                        bEmpty = true;
                    // SetDropDown adds a blank first item and may preselect the list's default
                    // entry; a non-empty stored value then overrides that selection.
                    SetDropDown(theDD, child.GetAttribute("values"), bEmpty);
                    if (strPK != "")
                        theDD.SelectedValue = strPK;
                    objForm.Controls.Add(theDD);
                    //record the ctrl id
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(theDD.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;
                    // UserReadOnly checks the element's own list of read-only users; listed users
                    // get a disabled drop-down.
                    if (UserReadOnly(child))
                        theDD.Enabled = false;
                    if (child.GetAttribute("tabindex") == "1")
                        theDD.Focus();
                }
                else
                {
                    // An empty type means the bound column has no type for requesttemplate, and
                    // nothing is rendered for the element.
                    string strFieldType = DataDesignDA.GetFieldType("requesttemplate", child.InnerText);
                    if (strFieldType != "")
                    {
                        if (child.GetAttribute("htmleditor") == "true")
                        {
                            // The editor is placed inside an absolutely positioned div, which
                            // carries the layout position instead of the editor itself.
                            RadEditor theEditor = LayUtil.CreateHTMLEditor(this.Page, child);
                            theEditor.Content = strPK;
                            HtmlGenericControl divwrapper = new HtmlGenericControl("div");
                            divwrapper.Style["Top"] = child.GetAttribute("top") + "px";
                            divwrapper.Style["Left"] = child.GetAttribute("left") + "px";
                            divwrapper.Style["Position"] = "absolute";
                            divwrapper.Controls.Add(theEditor);
                            objForm.Controls.Add(divwrapper);
                            // Editor commands are routed to the page script function
                            // OnClientCommandExecuting.
                            theEditor.OnClientCommandExecuting = "OnClientCommandExecuting";
                            //record the ctrl id
                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(child.InnerText);
                            sbTxt.Append("';");
                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(theEditor.ClientID);
                            sbTxt.Append("';");
                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append("HTML");
                            sbTxt.Append("';");
                            //for control size text area has addition 1px on all side so minus 1 to control sice to get toal content size
                            sbTxt.Append("arrCtrlSize[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(htColSize[child.InnerText].ToString());
                            sbTxt.Append("';");
                            nLen++;
                            if (UserReadOnly(child))
                                theEditor.Enabled = false;
                            if (child.GetAttribute("tabindex") == "1")
                                theEditor.Focus();
                        }
                        else if (strFieldType == "DateTime")
                        {
                            string strWidth = child.GetAttribute("width");
                            if (!LayUtil.IsNumeric(strWidth))
                                strWidth = LayUtil.DatePickerDefWidth;
                            Infragistics.Web.UI.EditorControls.WebDatePicker theDT = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                            theDT.Width = new Unit(strWidth + "px");
                            theDT.ID = "datepicker" + child.Name;
                            theDT.DisplayModeFormat = "g";
                            theDT.EditModeFormat = "g";
                            theDT.Buttons.SpinButtonsDisplay = Infragistics.Web.UI.EditorControls.ButtonDisplay.OnRight;
                            theDT.Font.Name = child.GetAttribute("font-family");
                            theDT.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                            theDT.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                            theDT.Style["Top"] = child.GetAttribute("top") + "px";
                            theDT.Style["Left"] = child.GetAttribute("left") + "px";
                            theDT.Style["Position"] = "absolute";
                            theDT.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Up;
                            //set the date
                            if (strPK != "")
                            {
                                DateTime theDate = DateTime.Parse(strPK);
                                theDT.Value = theDate;
                            }
                            else if (child.GetAttribute("autopopulate") == "true")
                            {
                                DateTime theDate = DateTime.Now;
                                theDT.Value = theDate;
                            }
                            else
                            {
                                theDT.Nullable = true;
                                theDT.Value = null;
                            }
                            objForm.Controls.Add(theDT);
                            if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                                theDT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                            if (child.GetAttribute("tabindex") == "1")
                                theDT.Focus();
                            // Listed read-only users get a read-only picker rather than a disabled
                            // one.
                            if (UserReadOnly(child))
                                theDT.ReadOnly = true;
                        }
                        else
                        {
                            TextBox theTXT = new TextBox();
                            theTXT.ID = "text" + child.Name;
                            if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                                theTXT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                            theTXT.Style["Top"] = child.GetAttribute("top") + "px";
                            theTXT.Style["Left"] = child.GetAttribute("left") + "px";
                            theTXT.Style["Position"] = "absolute";
                            theTXT.Font.Name = child.GetAttribute("font-family");
                            theTXT.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                            theTXT.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                            string strWidth = child.GetAttribute("width");
                            if (!LayUtil.IsNumeric(strWidth))
                                strWidth = LayUtil.TextDefWidth;
                            theTXT.Width = new Unit(strWidth + "px");
                            string strHeight = child.GetAttribute("height");
                            if (LayUtil.IsNumeric(strHeight))
                            {
                                // A numeric height makes a multi-line text area of that height;
                                // without one the box is single-line.
                                theTXT.TextMode = TextBoxMode.MultiLine;
                                theTXT.Height = new Unit(strHeight + "px");
                            }
                            else
                                theTXT.TextMode = TextBoxMode.SingleLine;
                            // Decimal values are shown with two places. Example: "3.14159" becomes
                            // "3.14".
                            if (strFieldType == "Decimal" && LayUtil.IsNumeric(strPK))
                                strPK = String.Format("{0:F2}", decimal.Parse(strPK));
                            theTXT.Text = strPK;
                            // MaxLength comes from the column size; a numeric size that int.Parse
                            // cannot convert, such as one beyond Int32 range, is swallowed by the
                            // empty catch and leaves MaxLength unset.
                            string strSize = htColSize[child.InnerText].ToString();
                            if (LayUtil.IsNumeric(strSize))
                            {
                                try
                                {
                                    theTXT.MaxLength = int.Parse(strSize);
                                }
                                catch
                                {
                                }
                            }
                            objForm.Controls.Add(theTXT);
                            //record the ctrl id
                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(child.InnerText);
                            sbTxt.Append("';");
                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(theTXT.ClientID);
                            sbTxt.Append("';");
                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append("TEXTBOX");
                            sbTxt.Append("';");
                            nLen++;
                            // Listed read-only users get a read-only text box here, while the sys_
                            // description branch further down disables the box instead.
                            if (UserReadOnly(child))
                                theTXT.ReadOnly = true;
                            if (child.GetAttribute("tabindex") == "1")
                                theTXT.Focus();
                        }
                    }
				}
			}
			else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "image")
			{
				//img
				HtmlImage theImage = new HtmlImage();
				// The inner text is the image source path; width and height are applied only when
				// numeric.
				theImage.Src = child.InnerText;
				theImage.Border = 0;
                theImage.Style["Cursor"] = "auto !important";
				theImage.Style["Top"] = child.GetAttribute("top") + "px";
				theImage.Style["Left"] = child.GetAttribute("left") + "px";
				theImage.Style["Position"] = "absolute";
				if (LayUtil.IsNumeric(child.GetAttribute("width")))
					theImage.Width = int.Parse(child.GetAttribute("width"));
				if (LayUtil.IsNumeric(child.GetAttribute("height")))
					theImage.Height = int.Parse(child.GetAttribute("height"));
				objForm.Controls.Add(theImage);
				if (child.GetAttribute("tabindex") == "1")
					theImage.Focus();
			}
			else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "sys_b")
			{
				//image button
				if (LayUtil.GetAttribute(child, "hide") == "true")
					continue;
				string strOnTab = LayUtil.GetAttribute(child,"ontab");
				if (strOnTab == "true")
					continue;
				// sys_button1 is the only button in this branch that posts back; the others are
				// plain images or links.
				if (child.Name == "sys_button1")		//save
				{
					ImageButton theImage = new ImageButton();
					theImage.ID = "imgbtn" + child.Name;
					theImage.ImageUrl = child.GetAttribute("image");
					// The client script calls disablebuttonaftersavee, posts back with the
					// button's name as the event target and returns false, so the browser does not
					// also submit the image click; the server Click is wired to sys_button1_Click,
					// which validates and saves.
					theImage.OnClientClick = "javascript:disablebuttonaftersavee(this);javascript:__doPostBack(this.name,'');return false;";
					theImage.Click += new System.Web.UI.ImageClickEventHandler(this.sys_button1_Click);
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					theImage.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					theImage.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					theImage.Style["cursor"] = "hand";
					theImage.Style["Top"] = child.GetAttribute("top") + "px";
					theImage.Style["Left"] = child.GetAttribute("left") + "px";
					theImage.Style["Position"] = "absolute";
					objForm.Controls.Add(theImage);
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					if (child.GetAttribute("tabindex") == "1")
						theImage.Focus();
				}
				else if (child.Name == "sys_button2")		//quick task
				{
					System.Web.UI.WebControls.Image theImage = new System.Web.UI.WebControls.Image();
					theImage.ImageUrl = child.GetAttribute("image");
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					theImage.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					theImage.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					theImage.Style["cursor"] = "hand";
					theImage.Style["Top"] = child.GetAttribute("top") + "px";
					theImage.Style["Left"] = child.GetAttribute("left") + "px";
					theImage.Style["Position"] = "absolute";
					objForm.Controls.Add(theImage);
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					if (child.GetAttribute("tabindex") == "1")
						theImage.Focus();
				}
				else if (child.Name == "sys_button3")	//quick task list
				{
					string strImgUrl = child.GetAttribute("image");
					int nReqTaskCnt = 0;
                    // Task counts apply only to an existing template. At least one task switches
                    // to the hasitemsimage picture when one is set, and the count is appended to
                    // tooltip and alt text; 3 tasks give "<imagealt text> (3 items)".
                    if (ViewState["sys_request_id"].ToString() != "")
                    {
                        nReqTaskCnt = RequestDA.GetReqTaskCnt(ViewState["sys_request_id"].ToString());
                        if (nReqTaskCnt > 0 && child.GetAttribute("hasitemsimage") != "")
                            strImgUrl = child.GetAttribute("hasitemsimage");
                    }
					System.Web.UI.WebControls.Image theImage = new System.Web.UI.WebControls.Image();
					theImage.ImageUrl = strImgUrl;
					theImage.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt")) + " (" + nReqTaskCnt.ToString() + " items)";
					theImage.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt")) + " (" + nReqTaskCnt.ToString() + " items)";
					theImage.Style["cursor"] = "hand";
					theImage.Style["Top"] = child.GetAttribute("top") + "px";
					theImage.Style["Left"] = child.GetAttribute("left") + "px";
					theImage.Style["Position"] = "absolute";
					objForm.Controls.Add(theImage);
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					if (child.GetAttribute("tabindex") == "1")
						theImage.Focus();
				}
				else if (child.Name == "sys_button4")		//list
				{
					System.Web.UI.WebControls.HyperLink theHL = new System.Web.UI.WebControls.HyperLink();			
                    // The list button links to GetListURL, the template list page.
                    theHL.NavigateUrl = GetListURL();
					theHL.ImageUrl = child.GetAttribute("image");
					theHL.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					theHL.Style["cursor"] = "hand";
					theHL.Style["Top"] = child.GetAttribute("top") + "px";
					theHL.Style["Left"] = child.GetAttribute("left") + "px";
					theHL.Style["Position"] = "absolute";
					objForm.Controls.Add(theHL);
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theHL.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					if (child.GetAttribute("tabindex") == "1")
						theHL.Focus();
				}
				else if (child.Name == "sys_button5")		//close
				{
					System.Web.UI.WebControls.Image btnClose = new System.Web.UI.WebControls.Image();
					btnClose.ImageUrl = child.GetAttribute("image");
					btnClose.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					btnClose.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					btnClose.Style["cursor"] = "hand";
					btnClose.Style["Top"] = child.GetAttribute("top") + "px";
					btnClose.Style["Left"] = child.GetAttribute("left") + "px";
					btnClose.Style["Position"] = "absolute";
					objForm.Controls.Add(btnClose);
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						btnClose.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					if (child.GetAttribute("tabindex") == "1")
						btnClose.Focus();				
				}
				else if (child.Name == "sys_button6")		//attach
				{
					string strImgUrl = child.GetAttribute("image");
					// The attachment count is looked up whatever the id holds; a positive count
					// switches to hasitemsimage when that attribute is set, and the count is shown
					// in tooltip and alt text.
					int nAtCnt = RequestDA.GetReqAttchCnt(ViewState["sys_request_id"].ToString());
					
					if(nAtCnt > 0 && child.GetAttribute("hasitemsimage")!= "")
							strImgUrl = child.GetAttribute("hasitemsimage");			
					
					System.Web.UI.WebControls.Image theImage = new Image();
					theImage.ImageUrl = strImgUrl;
					theImage.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt")) + " (" + nAtCnt.ToString() + " items)";
					theImage.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt")) + " (" + nAtCnt.ToString() + " items)";
					theImage.Style["cursor"] = "hand";
					theImage.Style["Top"] = child.GetAttribute("top") + "px";
					theImage.Style["Left"] = child.GetAttribute("left") + "px";
					theImage.Style["Position"] = "absolute";
					objForm.Controls.Add(theImage);
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					if (child.GetAttribute("tabindex") == "1")
						theImage.Focus();
				}
				else if (child.Name == "sys_button7")		//comment
				{	
					// Captured before the inline check; the comment image is drawn only when the
					// form root's commentsinline attribute is not "true".
					nodeComment = child;
					//if comment inline is false, then show the image
					if (xmlForm.DocumentElement.GetAttribute("commentsinline") != "true")
					{
						string strImgUrl = child.GetAttribute("image");
						int nCommentCnt = 0;
						int nCommentReadCnt = 0;
						if (ViewState["sys_request_id"].ToString() != "")
						{
							nCommentCnt = RequestDA.GetCommentCntByReqId(ViewState["sys_request_id"].ToString());
							nCommentReadCnt = RequestDA.GetCommentReadCntByUserReqId(ViewState["sys_request_id"].ToString(), Session["User"].ToString());
							// Picture choice: the unread image when there are more comments than
							// this user has read, else hasitemsimage when any exist. Example: 5
							// comments with 3 read shows buttonhasunreaditemsimg, 5 with 5 read
							// shows hasitemsimage, and 0 keeps the default image.
							if (nCommentCnt > 0)
							{
								if (nCommentCnt > nCommentReadCnt)	//show new
								{
									if (child.GetAttribute("buttonhasunreaditemsimg") != "")
										strImgUrl = child.GetAttribute("buttonhasunreaditemsimg");
								}
								else
								{
                                    if (child.GetAttribute("hasitemsimage") != "")
										strImgUrl = child.GetAttribute("hasitemsimage");
								}
							}
						}						
						System.Web.UI.WebControls.Image theImage = new Image();
						theImage.ImageUrl = strImgUrl;
						theImage.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt")) + " (" + nCommentCnt.ToString() + " items)";
						theImage.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt")) + " (" + nCommentCnt.ToString() + " items)";
						theImage.Style["cursor"] = "hand";
						theImage.Style["Top"] = child.GetAttribute("top") + "px";
						theImage.Style["Left"] = child.GetAttribute("left") + "px";
						theImage.Style["Position"] = "absolute";
						objForm.Controls.Add(theImage);
						if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
							theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
						if (child.GetAttribute("tabindex") == "1")
							theImage.Focus();
					}
				}
                else if (child.Name == "sys_button8")		//copy and spawn
                {
                    //if spawn request not enabled, do not add spawn request icon
                    string strAllowReqSpawn = SysDA.GetSettingValue("appreqallowspawn", Application);
                    // Shown only when the appreqallowspawn setting is exactly "true".
                    if (strAllowReqSpawn == "true")
                    {
                        System.Web.UI.WebControls.Image theImage = new Image();
                        theImage.ImageUrl = child.GetAttribute("image");
                        theImage.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                        theImage.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                        theImage.Style["cursor"] = "hand";
                        theImage.Style["Top"] = child.GetAttribute("top") + "px";
                        theImage.Style["Left"] = child.GetAttribute("left") + "px";
                        theImage.Style["Position"] = "absolute";
                        objForm.Controls.Add(theImage);
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                            theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                        if (child.GetAttribute("tabindex") == "1")
                            theImage.Focus();
                    }
                }
                else if (child.Name == "sys_button9")		//print
                {	
					System.Web.UI.WebControls.Image theImage = new System.Web.UI.WebControls.Image();
					theImage.ImageUrl = child.GetAttribute("image");
					theImage.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					theImage.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					theImage.Style["cursor"] = "hand";
					theImage.Style["Top"] = child.GetAttribute("top") + "px";
					theImage.Style["Left"] = child.GetAttribute("left") + "px";
					theImage.Style["Position"] = "absolute";
					objForm.Controls.Add(theImage);
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					if (child.GetAttribute("tabindex") == "1")
						theImage.Focus();
				}
				else if (child.Name == "sys_button10")
				{
					string strDupReq = SysDA.GetSettingValue("showcopyrequest", Application);
					// Shown only when the showcopyrequest setting is exactly "true".
					if(strDupReq == "true")
					{
						System.Web.UI.WebControls.Image theImage = new System.Web.UI.WebControls.Image();
						theImage.ImageUrl = child.GetAttribute("image");
						theImage.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
						theImage.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
						theImage.Style["cursor"] = "hand";
						theImage.Style["Top"] = child.GetAttribute("top") + "px";
						theImage.Style["Left"] = child.GetAttribute("left") + "px";
						theImage.Style["Position"] = "absolute";
						objForm.Controls.Add(theImage);
						if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
							theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
						if (child.GetAttribute("tabindex") == "1")
							theImage.Focus();
					}
				}
				else if (child.Name == "sys_button11")
				{
					System.Web.UI.WebControls.Image theImage = new System.Web.UI.WebControls.Image();
					theImage.ImageUrl = child.GetAttribute("image");
					theImage.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					theImage.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					theImage.Style["cursor"] = "hand";
					theImage.Style["Top"] = child.GetAttribute("top") + "px";
					theImage.Style["Left"] = child.GetAttribute("left") + "px";
					theImage.Style["Position"] = "absolute";
					objForm.Controls.Add(theImage);
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					if (child.GetAttribute("tabindex") == "1")
						theImage.Focus();
				}
                else if (child.Name == "sys_button12")
                {
                    //survey
                    System.Web.UI.WebControls.Image theImage = new System.Web.UI.WebControls.Image();
                    theImage.ImageUrl = child.GetAttribute("image");
                    theImage.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    theImage.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    theImage.Style["cursor"] = "hand";
                    theImage.Style["Top"] = child.GetAttribute("top") + "px";
                    theImage.Style["Left"] = child.GetAttribute("left") + "px";
                    theImage.Style["Position"] = "absolute";
                    objForm.Controls.Add(theImage);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    if (child.GetAttribute("tabindex") == "1")
                        theImage.Focus();
                }
                else if (child.Name == "sys_button13")
                {
                    //auto refresh
                    System.Web.UI.WebControls.Image theImage = new System.Web.UI.WebControls.Image();
                    theImage.ImageUrl = child.GetAttribute("image");
                    theImage.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    theImage.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    theImage.Style["cursor"] = "hand";
                    theImage.Style["Top"] = child.GetAttribute("top") + "px";
                    theImage.Style["Left"] = child.GetAttribute("left") + "px";
                    theImage.Style["Position"] = "absolute";
                    objForm.Controls.Add(theImage);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    if (child.GetAttribute("tabindex") == "1")
                        theImage.Focus();
                }
                else if (child.Name == "sys_button14")
                {
                    //spawn
                    System.Web.UI.WebControls.Image theImage = new System.Web.UI.WebControls.Image();
                    theImage.ImageUrl = child.GetAttribute("image");
                    theImage.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    theImage.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    theImage.Style["cursor"] = "hand";
                    theImage.Style["Top"] = child.GetAttribute("top") + "px";
                    theImage.Style["Left"] = child.GetAttribute("left") + "px";
                    theImage.Style["Position"] = "absolute";
                    objForm.Controls.Add(theImage);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    if (child.GetAttribute("tabindex") == "1")
                        theImage.Focus();
                }
                else//other image button
				{
					System.Web.UI.WebControls.Image theImage = new System.Web.UI.WebControls.Image();
					theImage.ImageUrl = child.GetAttribute("image");
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					theImage.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					theImage.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					theImage.Style["cursor"] = "hand";
					theImage.Style["Top"] = child.GetAttribute("top") + "px";
					theImage.Style["Left"] = child.GetAttribute("left") + "px";
					theImage.Style["Position"] = "absolute";
					objForm.Controls.Add(theImage);
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theImage.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					if (child.GetAttribute("tabindex") == "1")
						theImage.Focus();
				}
			}
            else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
            {
                // Description fields placed on a tab are rendered by AddTabs instead, so they are
                // skipped here.
                if(child.InnerText =="sys_problemdesc" || child.InnerText =="sys_solutiondesc")//when using tab, only add tab
                {
                    string onTab = LayUtil.GetAttribute(child,"ontab");
                    if (onTab == "true")
                        continue;
                }
				// The id box is always disabled; for a new template GetValue supplies "(New " plus
				// the request term plus ")".
				if (child.InnerText == "sys_request_id")
				{
					TextBox theTxt = new TextBox();
					theTxt.Text = strPK;					
					theTxt.ID = "text" + child.Name;
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theTxt.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					string strWidth = child.GetAttribute("width");
					if (!LayUtil.IsNumeric(strWidth))
						strWidth = LayUtil.TextDefWidth;
					theTxt.Width = new Unit(strWidth + "px");
					theTxt.Font.Name = child.GetAttribute("font-family");
					theTxt.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    theTxt.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
					theTxt.Enabled = false;	//readonly
					theTxt.Style["Top"] = child.GetAttribute("top") + "px";
					theTxt.Style["Left"] = child.GetAttribute("left") + "px";
					theTxt.Style["Position"] = "absolute";
					string strHeight = child.GetAttribute("height");
					if (LayUtil.IsNumeric(strHeight))
					{
						theTxt.TextMode = TextBoxMode.MultiLine;
						theTxt.Height = new Unit(strHeight + "px");
					}
					string strSize = htColSize[child.InnerText].ToString();
					if (LayUtil.IsNumeric(strSize))
					{
						try
						{
							theTxt.MaxLength = int.Parse(strSize);
						}
						catch
						{
						}
					}
					objForm.Controls.Add(theTxt);
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theTxt.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					if (child.GetAttribute("tabindex") == "1")
						theTxt.Focus();
				}
				else if (child.InnerText == "sys_requestdate")
				{
					string strWidth = child.GetAttribute("width");
					if (!LayUtil.IsNumeric(strWidth))
						strWidth = LayUtil.DatePickerDefWidth;
					Infragistics.Web.UI.EditorControls.WebDatePicker theDT = new Infragistics.Web.UI.EditorControls.WebDatePicker();
					theDT.Width = new Unit(strWidth + "px");
					theDT.ID = "datepicker" + child.Name;					
					// Request date may be empty: with no stored value the picker stays blank.
					theDT.Nullable = true;
					theDT.DisplayModeFormat = "g";
					theDT.EditModeFormat = "g";
					theDT.Buttons.SpinButtonsDisplay = Infragistics.Web.UI.EditorControls.ButtonDisplay.OnRight;
					theDT.Font.Name = child.GetAttribute("font-family");
					theDT.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    theDT.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
					theDT.Style["Top"] = child.GetAttribute("top") + "px";
					theDT.Style["Left"] = child.GetAttribute("left") + "px";
					theDT.Style["Position"] = "absolute";
					theDT.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Up;
					//set the date
					if (strPK != "")
					{                        
						DateTime theDate = DateTime.Parse(strPK);
						theDT.Value = theDate;
					}
					objForm.Controls.Add(theDT);
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theDT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					if (child.GetAttribute("tabindex") == "1")
						theDT.Focus();
					// Editing of the request date depends on role and the appallowreqdatechanges
					// setting. Administrators are locked out when it is "3"; standard users are
					// locked out unless it is empty or "1". Otherwise the element's read-only user
					// list decides, and roles other than these two get no lock from this block.
					if (Session["Role"].ToString() == "administrator")
					{
						if (SysDA.GetSettingValue("appallowreqdatechanges", Application) == "3")
							theDT.ReadOnly = true;
						else if(UserReadOnly(child))
                            theDT.ReadOnly = true;
					}
					else if (Session["Role"].ToString() == "standard")
					{
						//standard user has no right to modified the request date if set to  contact proper
						if (SysDA.GetSettingValue("appallowreqdatechanges", Application) == "" || SysDA.GetSettingValue("appallowreqdatechanges", Application) == "1")//to contact proper
						{
							if (UserReadOnly(child))
								theDT.ReadOnly = true;
						}
						else
							theDT.ReadOnly = true;
					}
				}
				else if (child.InnerText == "sys_requestclosedate")
				{
					string strWidth = child.GetAttribute("width");
					if (!LayUtil.IsNumeric(strWidth))
						strWidth = LayUtil.DatePickerDefWidth;
					Infragistics.Web.UI.EditorControls.WebDatePicker theDT = new Infragistics.Web.UI.EditorControls.WebDatePicker();
					theDT.Width = new Unit(strWidth + "px");
					theDT.ID = "datepicker" + child.Name;
					// The close date is never empty: with no stored value it shows the current
					// time.
					theDT.Nullable = false;
					theDT.DisplayModeFormat = "g";
					theDT.EditModeFormat = "g";
					theDT.Buttons.SpinButtonsDisplay = Infragistics.Web.UI.EditorControls.ButtonDisplay.OnRight;
					theDT.Font.Name = child.GetAttribute("font-family");
					theDT.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    theDT.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
					theDT.Style["Top"] = child.GetAttribute("top") + "px";
					theDT.Style["Left"] = child.GetAttribute("left") + "px";
					theDT.Style["Position"] = "absolute";
					theDT.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Up;
					//set the date
					DateTime theDate;
					if (strPK != "")
						theDate = DateTime.Parse(strPK);
					else
						theDate = DateTime.Now;
					theDT.Value = theDate;
					objForm.Controls.Add(theDT);
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theDT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					if (child.GetAttribute("tabindex") == "1")
						theDT.Focus();
					if (UserReadOnly(child))
						theDT.ReadOnly = true;
				}
                else if (child.InnerText == "sys_eusername")	//with two button select and quick info
                {
                    TextBox theTXT = new TextBox();
                    theTXT.Text = strPK;
                    // The end-user hidden field is set on every request, not only the first, and
                    // the visible box always shows strPK.
                    sys_eusernameH.Text = strPK;
                    theTXT.ID = "text" + child.Name;
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    theTXT.Width = new Unit(strWidth + "px");
                    theTXT.Font.Name = child.GetAttribute("font-family");
                    theTXT.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    theTXT.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    theTXT.Style["Top"] = child.GetAttribute("top") + "px";
                    theTXT.Style["Left"] = child.GetAttribute("left") + "px";
                    theTXT.Style["Position"] = "absolute";
                    string strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        theTXT.TextMode = TextBoxMode.MultiLine;
                        theTXT.Height = new Unit(strHeight + "px");
                    }
                    string strSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            theTXT.MaxLength = int.Parse(strSize);
                        }
                        catch
                        {
                        }
                    }
                    objForm.Controls.Add(theTXT);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        theTXT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    if (child.GetAttribute("tabindex") == "1")
                        theTXT.Focus();
                    // Leaving the box calls verify_enduser with the box's client id and the
                    // JavaScript-encoded class and link type.
                    theTXT.Attributes["onblur"] = "javascript:verify_enduser('" + theTXT.ClientID + "','" + HttpUtility.JavaScriptStringEncode(strReqClass) + "','" + HttpUtility.JavaScriptStringEncode(strReqLinkType) + "');return false;";
                    //record the ctrl id
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(theTXT.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;

                    // Listed read-only users get only a quick-info icon; everyone else gets a
                    // select icon with a quick-info icon to its right.
                    if (UserReadOnly(child))
                    {
                        theTXT.ReadOnly = true;
                        //quick info
                        System.Web.UI.WebControls.HyperLink theHLQuick = new System.Web.UI.WebControls.HyperLink();
                        theHLQuick.NavigateUrl = "javascript:quickinfoenduser('" + theTXT.ClientID + "')";
                        theHLQuick.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        theHLQuick.ToolTip = "Quick Info on " + Application["appenduserterm"];
                        theHLQuick.ID = "hl" + child.Name;
                        theHLQuick.Style["Top"] = child.GetAttribute("top") + "px";
                        // Icons sit to the right of the box at left + width + LayUtil.PixelSpace;
                        // a second icon adds LayUtil.SmallIconSize and another PixelSpace.
                        // Example: left 100 and width 150 put the first icon at 250 plus
                        // PixelSpace. left must be an integer here, or int.Parse throws.
                        theHLQuick.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                        theHLQuick.Style["Position"] = "absolute";
                        objForm.Controls.Add(theHLQuick);
                    }
                    else
                    {
                        //select
                        System.Web.UI.WebControls.HyperLink theHLSel = new System.Web.UI.WebControls.HyperLink();
                        // Class and link type go through JsUrlArg because they sit inside a
                        // javascript: URL.
                        theHLSel.NavigateUrl = "javascript:selectenduser('" + theTXT.ClientID + "','" + JsUrlArg(strReqClass) + "','" + JsUrlArg(strReqLinkType) + "');";
                        theHLSel.ImageUrl = "Application_Images/16x16/select_16px.png";
                        theHLSel.ToolTip = "Select " + Application["appenduserterm"];
                        theHLSel.ID = "hl" + child.Name + "seleuser";
                        theHLSel.Style["Top"] = child.GetAttribute("top") + "px";
                        theHLSel.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                        theHLSel.Style["Position"] = "absolute";
                        objForm.Controls.Add(theHLSel);
                        //quick info
                        theHLSel = new System.Web.UI.WebControls.HyperLink();
                        theHLSel.NavigateUrl = "javascript:quickinfoenduser('" + theTXT.ClientID + "')";
                        theHLSel.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        theHLSel.ToolTip = "Quick Info on " + Application["appenduserterm"];
                        theHLSel.ID = "hl" + child.Name + "qukeuser";
                        theHLSel.Style["Top"] = child.GetAttribute("top") + "px";
                        theHLSel.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString() + "px";
                        theHLSel.Style["Position"] = "absolute";
                        objForm.Controls.Add(theHLSel);
                    }
                }
                else if (child.InnerText == "sys_asset_id")
                {
                    TextBox theTXT = new TextBox();
                    // After the first render the box shows the hidden field's value rather than
                    // the stored one, so a value placed in the hidden field since then survives
                    // postbacks.
                    if (!IsPostBack)
                        theTXT.Text = strPK;
                    else
                        theTXT.Text = sys_asset_idH.Text;
                    theTXT.ID = "text" + child.Name;
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    theTXT.Width = new Unit(strWidth + "px");
                    theTXT.Font.Name = child.GetAttribute("font-family");
                    theTXT.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    theTXT.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    theTXT.Style["Top"] = child.GetAttribute("top") + "px";
                    theTXT.Style["Left"] = child.GetAttribute("left") + "px";
                    theTXT.Style["Position"] = "absolute";
                    string strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        theTXT.TextMode = TextBoxMode.MultiLine;
                        theTXT.Height = new Unit(strHeight + "px");
                    }
                    objForm.Controls.Add(theTXT);
                    string strSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            theTXT.MaxLength = int.Parse(strSize);
                        }
                        catch
                        {
                        }
                    }
                    // A listed read-only user gets a disabled box without a tab index or focus.
                    if (UserReadOnly(child))
                        theTXT.Enabled = false;
                    else
                    {    
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                            theTXT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                        if (child.GetAttribute("tabindex") == "1")
                            theTXT.Focus();
                    }
                    //record the ctrl id
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(theTXT.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    //select /quickinfo , display when admin watch set to true
                    if (SysDA.GetSettingValue("appawenabled",Application) == "true")
                    {
                        // Asset icons appear only when appawenabled is "true": read-only users get
                        // quick info, others a select icon followed by quick info.
                        if (UserReadOnly(child))
                        {
                            System.Web.UI.WebControls.HyperLink theHL = new System.Web.UI.WebControls.HyperLink();
                            theHL.NavigateUrl = "javascript:quickinfoasset('" + theTXT.ClientID + "')";
                            theHL.ImageUrl = "Application_Images/16x16/Info_16px.png";
                            theHL.ToolTip = "Quick Info on Asset";
                            theHL.ID = "hl" + child.Name;
                            theHL.Style["Top"] = child.GetAttribute("top") + "px";
                            theHL.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                            theHL.Style["Position"] = "absolute";
                            objForm.Controls.Add(theHL);
                        }
                        else
                        {
                            System.Web.UI.WebControls.HyperLink theHL = new System.Web.UI.WebControls.HyperLink();
                            theHL.NavigateUrl = "javascript:selectawasset('" + theTXT.ClientID + "')";
                            theHL.ImageUrl = "Application_Images/16x16/select_16px.png";
                            theHL.ToolTip = "Select Asset";
                            theHL.ID = "hl" + child.Name + "selasset";
                            theHL.Style["Top"] = child.GetAttribute("top") + "px";
                            theHL.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                            theHL.Style["Position"] = "absolute";
                            objForm.Controls.Add(theHL);
                            //quick info
                            theHL = new System.Web.UI.WebControls.HyperLink();
                            theHL.NavigateUrl = "javascript:quickinfoasset('" + theTXT.ClientID + "')";
                            theHL.ImageUrl = "Application_Images/16x16/Info_16px.png";
                            theHL.ToolTip = "Quick Info on Asset";
                            theHL.ID = "hl" + child.Name + "qukasset";
                            theHL.Style["Top"] = child.GetAttribute("top") + "px";
                            theHL.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString() + "px";
                            theHL.Style["Position"] = "absolute";
                            objForm.Controls.Add(theHL);
                        }
                    }
                }
                else if (child.InnerText == "sys_asset_location")
                {
                    TextBox theTXT = new TextBox();
                    if (!IsPostBack)
                        theTXT.Text = strPK;
                    else
                        theTXT.Text = sys_asset_locationH.Text;
                    theTXT.ID = "text" + child.Name;
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    theTXT.Width = new Unit(strWidth + "px");
                    theTXT.Font.Name = child.GetAttribute("font-family");
                    theTXT.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    theTXT.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    string strSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            theTXT.MaxLength = int.Parse(strSize);
                        }
                        catch
                        {
                        }
                    }
                    // Read-only disables the box; otherwise its tab index is applied.
                    if (UserReadOnly(child))
                        theTXT.Enabled = false;
                    else if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        theTXT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    theTXT.Style["Top"] = child.GetAttribute("top") + "px";
                    theTXT.Style["Left"] = child.GetAttribute("left") + "px";
                    theTXT.Style["Position"] = "absolute";
                    string strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        theTXT.TextMode = TextBoxMode.MultiLine;
                        theTXT.Height = new Unit(strHeight + "px");
                    }
                    objForm.Controls.Add(theTXT);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        theTXT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    if (child.GetAttribute("tabindex") == "1")
                        theTXT.Focus();
                    //record the ctrl id
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(theTXT.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    //open select
                    if (SysDA.GetSettingValue("appawenabled", Application) == "true" && !UserReadOnly(child))
                    {
                        // The location picker needs both appawenabled set to "true" and a user not
                        // on the read-only list.
                        System.Web.UI.WebControls.HyperLink theHL = new System.Web.UI.WebControls.HyperLink();
                        theHL.NavigateUrl = "javascript:selectawassetlocation('" + theTXT.ClientID + "')";
                        theHL.ImageUrl = "Application_Images/16x16/select_16px.png";
                        theHL.ToolTip = "Select Asset";
                        theHL.ID = "hl" + child.Name;
                        theHL.Style["Top"] = child.GetAttribute("top") + "px";
                        theHL.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                        theHL.Style["Position"] = "absolute";
                        objForm.Controls.Add(theHL);
                    }
                }
                else if (child.InnerText == "sys_requesttype_id")
                {
                    //if only bind to one request type select, user select all four together
                    //otherwise only display bind to textbox , and display select only
                    if (nReqTypeCtrlCnt == 1)
                    {
                        // Single-element mode: the whole request-type path is shown in one box,
                        // read-only for every user, and editable users get a select icon next to
                        // it.
                        TextBox theTXT = new TextBox();                        
                        if (!IsPostBack)
                        {
                            theTXT.Text = strPK;
                            // ViewState keeps the stored path from the first render; later renders
                            // show the hidden field instead.
                            ViewState["sys_requesttype_id"] = strPK;
                        }
                        else
                        {
                            theTXT.Text = sys_requesttype_idH.Text;
                        }
                        theTXT.ID = "text" + child.Name;
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                            strWidth = LayUtil.TextDefWidth;
                        theTXT.Width = new Unit(strWidth + "px");
                        theTXT.Font.Name = child.GetAttribute("font-family");
                        theTXT.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        theTXT.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        theTXT.ReadOnly = true;
                        theTXT.Style["Top"] = child.GetAttribute("top") + "px";
                        theTXT.Style["Left"] = child.GetAttribute("left") + "px";
                        theTXT.Style["Position"] = "absolute";
                        string strHeight = child.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            theTXT.TextMode = TextBoxMode.MultiLine;
                            theTXT.Height = new Unit(strHeight + "px");
                        }
                        string strSize = htColSize[child.InnerText].ToString();
                        if (LayUtil.IsNumeric(strSize))
                        {
                            try
                            {
                                theTXT.MaxLength = int.Parse(strSize);
                            }
                            catch
                            {
                            }
                        }
                        objForm.Controls.Add(theTXT);
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                            theTXT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                        if (child.GetAttribute("tabindex") == "1")
                            theTXT.Focus();
                        //record the ctrl id
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(child.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(theTXT.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");
                        nLen++;
                        if (!UserReadOnly(child))
                        {
                            System.Web.UI.WebControls.HyperLink theHL = new System.Web.UI.WebControls.HyperLink();
                            theHL.NavigateUrl = "javascript:selectrequesttype('" + theTXT.ClientID + "');";
                            theHL.ImageUrl = "Application_Images/16x16/select_16px.png";
                            theHL.ToolTip = "Select " + Application["apprequesttypeterm"];
                            theHL.ID = "hl" + child.Name;
                            theHL.Style["Top"] = child.GetAttribute("top") + "px";
                            theHL.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                            theHL.Style["Position"] = "absolute";
                            objForm.Controls.Add(theHL);
                        }
                    }
                    else
                    {
                        // Cascade mode: each request-type element becomes one level of linked
                        // drop-downs.
                        Infragistics.Web.UI.ListControls.WebDropDown theDD = new Infragistics.Web.UI.ListControls.WebDropDown();
                        // Ids end with the level number, such as ddsys_requesttype_id1 and
                        // ddsys_requesttype_id2, the names GetReqTypeDD and
                        // ReqTypeSel_ValueChanged look up.
                        theDD.ID = "dd" + child.InnerText + nRoundSelectID;
                        if (!IsPostBack)
                        {
                            ViewState["sys_requesttype_id"] = strPK;
                        }
                        else
                        {
                            // On postback every level takes the full path from the hidden field,
                            // which ReqTypeSel_ValueChanged keeps current.
                            strPK = sys_requesttype_idH.Text;
                        }
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                            theDD.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                            strWidth = LayUtil.DDDefWidth;
                        theDD.Width = new Unit(strWidth + "px");
                        theDD.Style["Top"] = child.GetAttribute("top") + "px";
                        theDD.Style["Left"] = child.GetAttribute("left") + "px";
                        theDD.Style["Position"] = "absolute";
                        string strZIndex = "20000";
                        string strTop = child.GetAttribute("top");
                        int nTopIndex = 0;
                        if (int.TryParse(strTop, out nTopIndex))
                            strZIndex = (20000 - nTopIndex).ToString();
                        theDD.Style["Z-Index"] = strZIndex;
                        theDD.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        theDD.DropDownContainerHeight = new Unit("0px");
                        theDD.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        sbCss.Append(LayUtil.GetDropDownFontCss(theDD, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                        theDD.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                        // The Index attribute carries the level, so ReqTypeSel_ValueChanged knows
                        // which levels lie below the changed one.
                        theDD.Attributes["Index"] = nRoundSelectID.ToString();
                        // SetDDReqType fills this level from the levels already placed on the
                        // form, so the request-type elements must appear in level order in the
                        // XML.
                        SetDDReqType(theDD, strPK, nRoundSelectID);
                        nRoundSelectID++;
                        theDD.ValueChanged += new Infragistics.Web.UI.ListControls.DropDownValueChangedEventHandler(this.ReqTypeSel_ValueChanged);
                        // Changing a level posts back immediately and runs
                        // ReqTypeSel_ValueChanged.
                        theDD.AutoPostBack = true;
                        theDD.AutoPostBackFlags.ValueChanged = Infragistics.Web.UI.AutoPostBackFlag.On;
                        //remove the blank items added after the control was placed
                        int nTempID = 0;
                        nTempID = theDD.Items.Count;
                        objForm.Controls.Add(theDD);

                        // Example: 4 items before adding and 6 after removes the items at indexes
                        // 4 and 5, always deleting at index 4 until 4 remain. When the list was
                        // empty before adding, nothing is removed.
                        int igCount = theDD.Items.Count;
                        int cnt = nTempID;
                        if (igCount > nTempID && nTempID != 0)
                        {
                            while (cnt < igCount)
                            {
                                theDD.Items.RemoveAt(cnt);
                                igCount = theDD.Items.Count;
                            }
                        }
                        //record the ctrl id
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(child.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(theDD.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("DD");
                        sbTxt.Append("';");
                        nLen++;
                        if (UserReadOnly(child))
                            theDD.Enabled = false;
                        if (child.GetAttribute("tabindex") == "1")
                            theDD.Focus();
                    }
                }
                else if (child.InnerText == "sys_siteid")
                {
                    TextBox theTXT = new TextBox();
                    if (!IsPostBack)
                        theTXT.Text = strPK;
                    else
                        theTXT.Text = sys_siteidH.Text;
                    theTXT.ID = "text" + child.Name;
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    theTXT.Width = new Unit(strWidth + "px");
                    theTXT.Font.Name = child.GetAttribute("font-family");
                    theTXT.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    theTXT.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    // The site box is read-only for every user; editable users get a select icon
                    // and a quick-info icon, read-only users only quick info.
                    theTXT.ReadOnly = true;
                    theTXT.Style["Top"] = child.GetAttribute("top") + "px";
                    theTXT.Style["Left"] = child.GetAttribute("left") + "px";
                    theTXT.Style["Position"] = "absolute";
                    string strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        theTXT.TextMode = TextBoxMode.MultiLine;
                        theTXT.Height = new Unit(strHeight + "px");
                    }
                    string strSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            theTXT.MaxLength = int.Parse(strSize);
                        }
                        catch
                        {
                        }
                    }
                    objForm.Controls.Add(theTXT);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        theTXT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    if (child.GetAttribute("tabindex") == "1")
                        theTXT.Focus();
                    //record the ctrl id
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(theTXT.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    if (UserReadOnly(child))
                    {
                        //quick info
                        System.Web.UI.WebControls.HyperLink theHL = new System.Web.UI.WebControls.HyperLink();
                        theHL.NavigateUrl = "javascript:quickinfosite('" + theTXT.ClientID + "')";
                        theHL.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        theHL.ToolTip = "Quick Info on " + Application["appsiteterm"];
                        theHL.ID = "hl" + child.Name;
                        theHL.Style["Top"] = child.GetAttribute("top") + "px";
                        theHL.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                        theHL.Style["Position"] = "absolute";
                        objForm.Controls.Add(theHL);
                    }
                    else
                    {
                        //select
                        System.Web.UI.WebControls.HyperLink theHL = new System.Web.UI.WebControls.HyperLink();
                        theHL.NavigateUrl = "javascript:selectsite('" + theTXT.ClientID + "');";
                        theHL.ImageUrl = "Application_Images/16x16/select_16px.png";
                        theHL.ToolTip = "Select " + Application["appsiteterm"];
                        theHL.ID = "hl" + child.Name + "selsite";
                        theHL.Style["Top"] = child.GetAttribute("top") + "px";
                        theHL.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                        theHL.Style["Position"] = "absolute";
                        objForm.Controls.Add(theHL);
                        //quick info
                        theHL = new System.Web.UI.WebControls.HyperLink();
                        theHL.NavigateUrl = "javascript:quickinfosite('" + theTXT.ClientID + "')";
                        theHL.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        theHL.ToolTip = "Quick Info on " + Application["appsiteterm"];
                        theHL.ID = "hl" + child.Name + "quksite";
                        theHL.Style["Top"] = child.GetAttribute("top") + "px";
                        theHL.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString() + "px";
                        theHL.Style["Position"] = "absolute";
                        objForm.Controls.Add(theHL);
                    }
                }
                else if (child.InnerText == "sys_solution_id")
                {
                    TextBox theTXT = new TextBox();
                    if (!IsPostBack)
                        theTXT.Text = strPK;
                    else
                        theTXT.Text = sys_solution_idH.Text;
                    theTXT.ID = "text" + child.Name;
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    theTXT.Width = new Unit(strWidth + "px");
                    theTXT.Font.Name = child.GetAttribute("font-family");
                    theTXT.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    theTXT.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    // The solution box is read-only for every user; editable users get a select
                    // icon whose script also receives "sys_solutiondesc".
                    theTXT.ReadOnly = true;
                    theTXT.Style["Top"] = child.GetAttribute("top") + "px";
                    theTXT.Style["Left"] = child.GetAttribute("left") + "px";
                    theTXT.Style["Position"] = "absolute";
                    string strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        theTXT.TextMode = TextBoxMode.MultiLine;
                        theTXT.Height = new Unit(strHeight + "px");
                    }
                    string strSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            theTXT.MaxLength = int.Parse(strSize);
                        }
                        catch
                        {
                        }
                    }
                    objForm.Controls.Add(theTXT);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        theTXT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    if (child.GetAttribute("tabindex") == "1")
                        theTXT.Focus();
                    //record the ctrl id
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(theTXT.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    if (!UserReadOnly(child))
                    {
                        System.Web.UI.WebControls.HyperLink theHL = new System.Web.UI.WebControls.HyperLink();
                        theHL.NavigateUrl = "javascript:selectsolution('" + theTXT.ClientID + "','sys_solutiondesc');";
                        theHL.ImageUrl = "Application_Images/16x16/select_16px.png";
                        theHL.ToolTip = "Select Solution";
                        theHL.ID = "hl" + child.Name;
                        theHL.Style["Top"] = child.GetAttribute("top") + "px";
                        theHL.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                        theHL.Style["Position"] = "absolute";
                        objForm.Controls.Add(theHL);
                    }
                }
                else if (child.InnerText == "sys_assignedto")
                {
                    TextBox theTXT = new TextBox();
                    //assigned
                    if (!IsPostBack)
                        theTXT.Text = strPK;
                    else
                        theTXT.Text = sys_assignedtoH.Text;
                    theTXT.ID = "text" + child.Name;
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    theTXT.Width = new Unit(strWidth + "px");
                    theTXT.Font.Name = child.GetAttribute("font-family");
                    theTXT.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    theTXT.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    // The assignee box is read-only for every user; a picker is the only editing
                    // route offered.
                    theTXT.ReadOnly = true;
                    theTXT.Style["Top"] = child.GetAttribute("top") + "px";
                    theTXT.Style["Left"] = child.GetAttribute("left") + "px";
                    theTXT.Style["Position"] = "absolute";
                    string strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        theTXT.TextMode = TextBoxMode.MultiLine;
                        theTXT.Height = new Unit(strHeight + "px");
                    }
                    string strSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            theTXT.MaxLength = int.Parse(strSize);
                        }
                        catch
                        {
                        }
                    }
                    objForm.Controls.Add(theTXT);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        theTXT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    if (child.GetAttribute("tabindex") == "1")
                        theTXT.Focus();
                    //record the ctrl id
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(theTXT.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    //hyperlink to the people's selection,only users
                    string strAssTo = GetUserVal("sys_requestassign");
                    // The picker appears only for users not on the read-only list whose
                    // sys_requestassign value is "0"; the script argument is 'yes' here and 'no'
                    // for the owner field.
                    if (!UserReadOnly(child) && strAssTo == "0")
                    {
                        System.Web.UI.WebControls.HyperLink theHL = new System.Web.UI.WebControls.HyperLink();
                        theHL.NavigateUrl = "javascript:selectuser('" + theTXT.ClientID + "','yes');";
                        theHL.ImageUrl = "Application_Images/16x16/select_16px.png";
                        theHL.ToolTip = "Select " + Application["appuserterm"];
                        theHL.ID = "hl" + child.Name;
                        theHL.Style["Top"] = child.GetAttribute("top") + "px";
                        theHL.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                        theHL.Style["Position"] = "absolute";
                        objForm.Controls.Add(theHL);
                    }
                }
                else if (child.InnerText == "sys_ownedby")
                {
                    TextBox theTXT = new TextBox();
                    if (!IsPostBack)
                        theTXT.Text = strPK;
                    else
                        theTXT.Text = sys_ownedbyH.Text;
                    theTXT.ID = "text" + child.Name;
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    theTXT.Width = new Unit(strWidth + "px");
                    theTXT.Font.Name = child.GetAttribute("font-family");
                    theTXT.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    theTXT.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    theTXT.ReadOnly = true;
                    theTXT.Style["Top"] = child.GetAttribute("top") + "px";
                    theTXT.Style["Left"] = child.GetAttribute("left") + "px";
                    theTXT.Style["Position"] = "absolute";
                    string strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        theTXT.TextMode = TextBoxMode.MultiLine;
                        theTXT.Height = new Unit(strHeight + "px");
                    }
                    string strSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            theTXT.MaxLength = int.Parse(strSize);
                        }
                        catch
                        {
                        }
                    }
                    objForm.Controls.Add(theTXT);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        theTXT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    if (child.GetAttribute("tabindex") == "1")
                        theTXT.Focus();
                    //record the ctrl id
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(theTXT.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
					//hyperlink to the people's selection,only users
					string strAssTo = GetUserVal("sys_requestowner");
                    // Same rule as the assignee, but gated on the user's sys_requestowner value.
                    if (!UserReadOnly(child) && strAssTo == "0")
                    {
                        System.Web.UI.WebControls.HyperLink theHL = new System.Web.UI.WebControls.HyperLink();
                        theHL.NavigateUrl = "javascript:selectuser('" + theTXT.ClientID + "','no');";
                        theHL.ImageUrl = "Application_Images/16x16/select_16px.png";
                        theHL.ToolTip = "Select " + Application["appuserterm"];
                        theHL.ID = "hl" + child.Name;
                        theHL.Style["Top"] = child.GetAttribute("top") + "px";
                        theHL.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                        theHL.Style["Position"] = "absolute";
                        objForm.Controls.Add(theHL);
                    }
                }
                else if (child.InnerText == "sys_assignedtoanalgroup")
                {
                    TextBox theTXT = new TextBox();
                    if (!IsPostBack)
                        theTXT.Text = strPK;
                    else
                        theTXT.Text = sys_assignedtoanalgroupH.Text;
                    theTXT.ID = "text" + child.Name;
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    theTXT.Width = new Unit(strWidth + "px");
                    theTXT.Font.Name = child.GetAttribute("font-family");
                    theTXT.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    theTXT.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    // The group box is read-only for every user; editable users get the group
                    // picker.
                    theTXT.ReadOnly = true;
                    theTXT.Style["Top"] = child.GetAttribute("top") + "px";
                    theTXT.Style["Left"] = child.GetAttribute("left") + "px";
                    theTXT.Style["Position"] = "absolute";
                    string strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        theTXT.TextMode = TextBoxMode.MultiLine;
                        theTXT.Height = new Unit(strHeight + "px");
                    }
                    string strSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            theTXT.MaxLength = int.Parse(strSize);
                        }
                        catch
                        {
                        }
                    }
                    objForm.Controls.Add(theTXT);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        theTXT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    if (child.GetAttribute("tabindex") == "1")
                        theTXT.Focus();
                    //record the ctrl id
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(theTXT.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    //hyperlink to the people's selection,only users
                    if (!UserReadOnly(child))
                    {
                        System.Web.UI.WebControls.HyperLink theHL = new System.Web.UI.WebControls.HyperLink();
                        theHL.NavigateUrl = "javascript:selectanalgroup('" + theTXT.ClientID + "');";
                        theHL.ImageUrl = "Application_Images/16x16/select_16px.png";
                        theHL.ToolTip = "Select " + Application["appuserterm"] + " Group";
                        theHL.ID = "hl" + child.Name;
                        theHL.Style["Top"] = child.GetAttribute("top") + "px";
                        theHL.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                        theHL.Style["Position"] = "absolute";
                        objForm.Controls.Add(theHL);
                    }
                }
                else if (child.InnerText == "sys_requestpriority")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown theDD = new Infragistics.Web.UI.ListControls.WebDropDown();
                    theDD.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        theDD.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DDDefWidth;
                    theDD.Width = new Unit(strWidth + "px");
                    theDD.Style["Top"] = child.GetAttribute("top") + "px";
                    theDD.Style["Left"] = child.GetAttribute("left") + "px";
                    theDD.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string strTop = child.GetAttribute("top");
                    int nTopIndex = 0;
                    if (int.TryParse(strTop, out nTopIndex))
                        strZIndex = (20000 - nTopIndex).ToString();
                    theDD.Style["Z-Index"] = strZIndex;
                    theDD.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    theDD.DropDownContainerHeight = new Unit("0px");
                    theDD.Font.Name = child.GetAttribute("font-family");
                    theDD.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    sbCss.Append(LayUtil.GetDropDownFontCss(theDD, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                    theDD.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    theDD.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    // SetDDPriority lists only the priorities this user may use; a non-empty
                    // stored value is then selected.
                    SetDDPriority(theDD, strPK);
                    if (strPK != "")
                        theDD.SelectedValue = strPK;
                    objForm.Controls.Add(theDD);
                    //record the ctrl id
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(theDD.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;
                    if (UserReadOnly(child))
                        theDD.Enabled = false;
                    if (child.GetAttribute("tabindex") == "1")
                        theDD.Focus();
                }
                else if (child.InnerText == "sys_requestparent_id")
                {
                    TextBox theTXT = new TextBox();       
                    if (!IsPostBack)
                        theTXT.Text = strPK;
                    else
                        theTXT.Text = sys_requestparent_idH.Text;
                    theTXT.ID = "text" + child.Name;
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.TextDefWidth;
                    theTXT.Width = new Unit(strWidth + "px");
                    theTXT.Font.Name = child.GetAttribute("font-family");
                    theTXT.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    theTXT.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    // The parent box is read-only for every user; editable users get a link picker
                    // and a link-information icon, read-only users only the information icon.
                    theTXT.ReadOnly = true;
                    theTXT.Style["Top"] = child.GetAttribute("top") + "px";
                    theTXT.Style["Left"] = child.GetAttribute("left") + "px";
                    theTXT.Style["Position"] = "absolute";
                    string strHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        theTXT.TextMode = TextBoxMode.MultiLine;
                        theTXT.Height = new Unit(strHeight + "px");
                    }
                    string strSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            theTXT.MaxLength = int.Parse(strSize);
                        }
                        catch
                        {
                        }
                    }
                    objForm.Controls.Add(theTXT);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        theTXT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    if (child.GetAttribute("tabindex") == "1")
                        theTXT.Focus();
                    //record the ctrl id
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(theTXT.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    // quick info for readonly status
                    if (UserReadOnly(child))
                    {
                        System.Web.UI.WebControls.HyperLink theHL = new System.Web.UI.WebControls.HyperLink();
                        theHL.NavigateUrl = "javascript:quickinfolinkspawn('" + theTXT.ClientID + "')";
                        theHL.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        theHL.ToolTip = "Link Information";
                        theHL.ID = "hl" + child.Name;
                        theHL.Style["Top"] = child.GetAttribute("top") + "px";
                        theHL.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                        theHL.Style["Position"] = "absolute";
                        objForm.Controls.Add(theHL);
                    }
                    else
                    {
                        System.Web.UI.WebControls.HyperLink theHL = new System.Web.UI.WebControls.HyperLink();
                        // The picker receives the current template id, passed through JsUrlArg,
                        // when ViewState holds one.
                        if (ViewState["sys_request_id"] != null)
                            theHL.NavigateUrl = "javascript:selectlinkrequest('" + theTXT.ClientID + "','" + JsUrlArg(ViewState["sys_request_id"].ToString()) + "')";
                        else
                            theHL.NavigateUrl = "javascript:selectlinkrequest('" + theTXT.ClientID + "','')";
                        theHL.ImageUrl = "Application_Images/16x16/select_16px.png";
                        theHL.ToolTip = "Select " + Application["apprequestterm"];
                        theHL.ID = "hl" + child.Name + "sellkreq";
                        theHL.Style["Top"] = child.GetAttribute("top") + "px";
                        theHL.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                        theHL.Style["Position"] = "absolute";
                        objForm.Controls.Add(theHL);
                        //link information
                        theHL = new System.Web.UI.WebControls.HyperLink();
                        if (ViewState["sys_request_id"] != null)
                            theHL.NavigateUrl = "javascript:quickinfolinkspawn('" + theTXT.ClientID + "','" + JsUrlArg(ViewState["sys_request_id"].ToString()) + "')";
                        else
                            theHL.NavigateUrl = "javascript:quickinfolinkspawn('" + theTXT.ClientID + "')";
                        theHL.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        theHL.ToolTip = "Link Information";
                        theHL.ID = "hl" + child.Name + "quklinreq";
                        theHL.Style["Top"] = child.GetAttribute("top") + "px";
                        theHL.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString() + "px";
                        theHL.Style["Position"] = "absolute";
                        objForm.Controls.Add(theHL);
                    }
                }
                else if (child.InnerText == "sys_blocksurvey")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown theDD = new Infragistics.Web.UI.ListControls.WebDropDown();
                    theDD.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        theDD.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DDDefWidth;
                    theDD.Width = new Unit(strWidth + "px");
                    theDD.Style["Top"] = child.GetAttribute("top") + "px";
                    theDD.Style["Left"] = child.GetAttribute("left") + "px";
                    theDD.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string strTop = child.GetAttribute("top");
                    int nTopIndex = 0;
                    if (int.TryParse(strTop, out nTopIndex))
                        strZIndex = (20000 - nTopIndex).ToString();
                    theDD.Style["Z-Index"] = strZIndex;
                    theDD.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    theDD.DropDownContainerHeight = new Unit("0px");
                    theDD.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    sbCss.Append(LayUtil.GetDropDownFontCss(theDD, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                    theDD.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    Infragistics.Web.UI.ListControls.DropDownItem theItem = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "0");
                    theDD.Items.Add(theItem);
                    theItem = new Infragistics.Web.UI.ListControls.DropDownItem("On", "1");
                    theDD.Items.Add(theItem);
					// Any stored value other than "1", including empty, shows Off.
					if(strPK == "1")
						theDD.SelectedValue = "1";
					else
						theDD.SelectedValue = "0";
                    objForm.Controls.Add(theDD);
                    //record the ctrl id
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(theDD.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;					
					if (child.GetAttribute("tabindex") == "1")
						theDD.Focus();
                }
				else if (child.InnerText == "sys_impact")
				{
					Infragistics.Web.UI.ListControls.WebDropDown theDD = new Infragistics.Web.UI.ListControls.WebDropDown();
					theDD.ID = "dd" + child.Name;
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theDD.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					string strWidth = child.GetAttribute("width");
					if (!LayUtil.IsNumeric(strWidth))
						strWidth = LayUtil.DDDefWidth;
					theDD.Width = new Unit(strWidth + "px");
					theDD.Style["Top"] = child.GetAttribute("top") + "px";
					theDD.Style["Left"] = child.GetAttribute("left") + "px";
					theDD.Style["Position"] = "absolute";
					string strZIndex = "20000";
					string strTop = child.GetAttribute("top");
					int nTopIndex = 0;
					if (int.TryParse(strTop, out nTopIndex))
						strZIndex = (20000 - nTopIndex).ToString();
					theDD.Style["Z-Index"] = strZIndex;
					theDD.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
					theDD.DropDownContainerHeight = new Unit("0px");
					theDD.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
					sbCss.Append(LayUtil.GetDropDownFontCss(theDD, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
					theDD.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
					// SetDDImpact fills the list and selects the stored id, or "(None)" when
					// empty; SetDDUrgency and SetDDITService below follow the same pattern.
					SetDDImpact(theDD, strPK);
					objForm.Controls.Add(theDD);
					//record the ctrl id
					sbTxt.Append("arrCtrlID[");
					sbTxt.Append(nLen.ToString());
					sbTxt.Append("]='");
					sbTxt.Append(child.InnerText);
					sbTxt.Append("';");
					sbTxt.Append("arrClientID[");
					sbTxt.Append(nLen.ToString());
					sbTxt.Append("]='");
					sbTxt.Append(theDD.ClientID);
					sbTxt.Append("';");
					sbTxt.Append("arrCtrlType[");
					sbTxt.Append(nLen.ToString());
					sbTxt.Append("]='");
					sbTxt.Append("DD");
					sbTxt.Append("';");
					nLen++;
					if (UserReadOnly(child))
						theDD.Enabled = false;
					if (child.GetAttribute("tabindex") == "1")
						theDD.Focus();
				}
				else if (child.InnerText == "sys_urgency")
				{
					Infragistics.Web.UI.ListControls.WebDropDown theDD = new Infragistics.Web.UI.ListControls.WebDropDown();
					theDD.ID = "dd" + child.Name;
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theDD.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					string strWidth = child.GetAttribute("width");
					if (!LayUtil.IsNumeric(strWidth))
						strWidth = LayUtil.DDDefWidth;
					theDD.Width = new Unit(strWidth + "px");
					theDD.Style["Top"] = child.GetAttribute("top") + "px";
					theDD.Style["Left"] = child.GetAttribute("left") + "px";
					theDD.Style["Position"] = "absolute";
					string strZIndex = "20000";
					string strTop = child.GetAttribute("top");
					int nTopIndex = 0;
					if (int.TryParse(strTop, out nTopIndex))
						strZIndex = (20000 - nTopIndex).ToString();
					theDD.Style["Z-Index"] = strZIndex;
					theDD.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
					theDD.DropDownContainerHeight = new Unit("0px");
					theDD.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
					sbCss.Append(LayUtil.GetDropDownFontCss(theDD, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
					theDD.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
					SetDDUrgency(theDD, strPK);
					objForm.Controls.Add(theDD);
					//record the ctrl id
					sbTxt.Append("arrCtrlID[");
					sbTxt.Append(nLen.ToString());
					sbTxt.Append("]='");
					sbTxt.Append(child.InnerText);
					sbTxt.Append("';");
					sbTxt.Append("arrClientID[");
					sbTxt.Append(nLen.ToString());
					sbTxt.Append("]='");
					sbTxt.Append(theDD.ClientID);
					sbTxt.Append("';");
					sbTxt.Append("arrCtrlType[");
					sbTxt.Append(nLen.ToString());
					sbTxt.Append("]='");
					sbTxt.Append("DD");
					sbTxt.Append("';");
					nLen++;
					if (UserReadOnly(child))
						theDD.Enabled = false;
					if (child.GetAttribute("tabindex") == "1")
						theDD.Focus();
				}
				else if (child.InnerText == "sys_itservice")
				{
					Infragistics.Web.UI.ListControls.WebDropDown theDD = new Infragistics.Web.UI.ListControls.WebDropDown();
					theDD.ID = "dd" + child.Name;
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theDD.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					string strWidth = child.GetAttribute("width");
					if (!LayUtil.IsNumeric(strWidth))
						strWidth = LayUtil.DDDefWidth;
					theDD.Width = new Unit(strWidth + "px");
					theDD.Style["Top"] = child.GetAttribute("top") + "px";
					theDD.Style["Left"] = child.GetAttribute("left") + "px";
					theDD.Style["Position"] = "absolute";
					string strZIndex = "20000";
					string strTop = child.GetAttribute("top");
					int nTopIndex = 0;
					if (int.TryParse(strTop, out nTopIndex))
						strZIndex = (20000 - nTopIndex).ToString();
					theDD.Style["Z-Index"] = strZIndex;
					theDD.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
					theDD.DropDownContainerHeight = new Unit("0px");
					theDD.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
					sbCss.Append(LayUtil.GetDropDownFontCss(theDD, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
					theDD.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
					SetDDITService(theDD, strPK);
					objForm.Controls.Add(theDD);
					//record the ctrl id
					sbTxt.Append("arrCtrlID[");
					sbTxt.Append(nLen.ToString());
					sbTxt.Append("]='");
					sbTxt.Append(child.InnerText);
					sbTxt.Append("';");
					sbTxt.Append("arrClientID[");
					sbTxt.Append(nLen.ToString());
					sbTxt.Append("]='");
					sbTxt.Append(theDD.ClientID);
					sbTxt.Append("';");
					sbTxt.Append("arrCtrlType[");
					sbTxt.Append(nLen.ToString());
					sbTxt.Append("]='");
					sbTxt.Append("DD");
					sbTxt.Append("';");
					nLen++;
					if (UserReadOnly(child))
						theDD.Enabled = false;
					if (child.GetAttribute("tabindex") == "1")
						theDD.Focus();
				}
                else if (child.GetAttribute("htmleditor") == "true")
                {
                    // sys_ elements flagged htmleditor get the same div-wrapped editor as field
                    // elements, and record their column size too.
                    RadEditor theEditor = LayUtil.CreateHTMLEditor(this.Page, child);
                    theEditor.Content = strPK;
                    HtmlGenericControl divwrapper = new HtmlGenericControl("div");                    
					divwrapper.Style["Top"] = child.GetAttribute("top") + "px";
					divwrapper.Style["Left"] = child.GetAttribute("left") + "px";
					divwrapper.Style["Position"] = "absolute";
					divwrapper.Controls.Add(theEditor);
					objForm.Controls.Add(divwrapper);
                    theEditor.OnClientCommandExecuting = "OnClientCommandExecuting";
                    //record the ctrl id
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(theEditor.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("HTML");
                    sbTxt.Append("';");
                    //for control size text area has addition 1px on all side so minus 1 to control sice to get toal content size
                    sbTxt.Append("arrCtrlSize[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(htColSize[child.InnerText].ToString());
                    sbTxt.Append("';");
                    nLen++;
                    if (UserReadOnly(child))
                        theEditor.Enabled = false;
                    if (child.GetAttribute("tabindex") == "1")
                        theEditor.Focus();
                }
                else//description
				{
					// Anything else becomes a text box, multi-line when height is numeric and
					// disabled for listed read-only users.
					TextBox theTXT = new TextBox();
					theTXT.Text = strPK;
					theTXT.ID = "text" + child.Name;
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
						theTXT.TabIndex = short.Parse(child.GetAttribute("tabindex"));
					string strWidth = child.GetAttribute("width");
					if (!LayUtil.IsNumeric(strWidth))
						strWidth = LayUtil.TextDefWidth;
					theTXT.Width = new Unit(strWidth + "px");
					theTXT.Style["Top"] = child.GetAttribute("top") + "px";
					theTXT.Style["Left"] = child.GetAttribute("left") + "px";
					theTXT.Style["Position"] = "absolute";
					theTXT.Font.Name = child.GetAttribute("font-family");
					theTXT.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
					theTXT.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
					string strHeight = child.GetAttribute("height");
					if (LayUtil.IsNumeric(strHeight))
					{
						theTXT.TextMode = TextBoxMode.MultiLine;
						theTXT.Height = new Unit(strHeight + "px");
					}
					string strSize = htColSize[child.InnerText].ToString();
					if (LayUtil.IsNumeric(strSize))
					{
						try
						{
							theTXT.MaxLength = int.Parse(strSize);
						}
						catch
						{
						}
					}
                    objForm.Controls.Add(theTXT);
                    //record the ctrl id
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(theTXT.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    if (UserReadOnly(child))
						theTXT.Enabled = false;
					if (child.GetAttribute("tabindex") == "1")
						theTXT.Focus();
				}
			}
		}
        // The CSS block is closed and placed in StyleArea, and the script ends with ctrlno set to
        // the number of recorded controls; with two recorded controls it ends
        // ...arrCtrlType[1]='TEXTBOX';var ctrlno=2;
        sbCss.AppendLine("</style>");
        StyleArea.InnerHtml = sbCss.ToString();
        sbTxt.Append("var ctrlno=");
        sbTxt.Append(nLen.ToString());
        sbTxt.Append(";");
        txtArray.Text = sbTxt.ToString();
    }

    /// <summary>
    /// True only when the element has fieldreadonly="true" and one of its child elements whose name
    /// starts with readonlyuser has a user attribute equal to the session user, ignoring case.
    /// Example: a readonlyuser1 child with user="Helpdesk" makes the field read-only for session
    /// user "helpdesk". Without fieldreadonly the children are ignored.
    /// </summary>
    private bool UserReadOnly(XmlElement node)
    {
        bool bReadOnly = false;
        if (node.GetAttribute("fieldreadonly") == "true")
        {
            foreach (XmlNode item in node.ChildNodes)
            {
                if (item.Name.Length >= 12 && item.Name.Substring(0, 12).ToLower() == "readonlyuser")
                {
                    if (LayUtil.GetAttribute(item, "user").ToLower() == Session["User"].ToString().ToLower())
                    {
                        bReadOnly = true;
                        break;
                    }
                }
            }
        }
        return bReadOnly;
    }

    #region Private Methods

    /// <summary>
    /// Escapes a value for a single-quoted JavaScript string, then turns each % into %25, because
    /// the string sits inside a javascript: URL whose percent escapes are decoded before the script
    /// runs. Example: "50%" is written as "50%25" and reaches the script as "50%".
    /// </summary>
    private static string JsUrlArg(string strVal)
    {
        return HttpUtility.JavaScriptStringEncode(strVal).Replace("%", "%25");
    }

    /// <summary>
    /// Shows the dialog centred with the given text; callers return right after, so loading or
    /// validation stops at the first problem.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
    
    /// <summary>
    /// Current text for a bound column: columns kept in hidden fields come from those; others come
    /// from the text box named "text" plus the element name, or the stored value when that box is
    /// absent. A column with no element in htChildName yields "". ReqTypeChgRelated uses it for
    /// sys_eusername.
    /// </summary>
    private string GetUserInputText(string strField)
    {
        string strRtn = "";
        Control objForm = phCtrls;
        if (strField == "sys_asset_id")
            return sys_asset_idH.Text;
        if (strField == "sys_asset_location")
            return sys_asset_locationH.Text;
        if (strField == "sys_siteid")
            return sys_siteidH.Text;
        if (strField == "sys_solution_id")
            return sys_solution_idH.Text;
        if (strField == "sys_requesttype_id")
            return sys_requesttype_idH.Text;
        if (strField == "sys_assignedto")
            return sys_assignedtoH.Text;
        if (strField == "sys_ownedby")
            return sys_ownedbyH.Text;
        if (strField == "sys_assignedtoanalgroup")
            return sys_assignedtoanalgroupH.Text;
        if (strField == "sys_requestparent_id")
            return sys_requestparent_idH.Text;

        if (htChildName[strField] != null)
        {

            TextBox theTxt = (TextBox)objForm.FindControl("text" + htChildName[strField].ToString());
            if (theTxt != null)
                strRtn = theTxt.Text;
            else
                strRtn = GetValue(strField);
        }
        return strRtn;
    }

    /// <summary>
    /// Same lookup for drop-downs named "dd" plus the element name, returning the selected value,
    /// or the stored value when the control is absent.
    /// </summary>
    private string GetUserInputDD(string strField)
    {
        string strRtn = "";
        Control objForm = phCtrls;
        if (htChildName[strField] != null)
        {
            Infragistics.Web.UI.ListControls.WebDropDown theDD = (Infragistics.Web.UI.ListControls.WebDropDown)objForm.FindControl("dd" + htChildName[strField].ToString());
            if (theDD != null)
                strRtn = theDD.SelectedValue;
            else
                strRtn = GetValue(strField);
        }
        return strRtn;
    }

    /// <summary>
    /// Same lookup for pickers named "datepicker" plus the element name, returning the picker's
    /// displayed text.
    /// </summary>
    private string GetUserInputDate(string strField)
    {
        string strRtn = "";
        Control objForm = phCtrls;
        if (htChildName[strField] != null)
        {
            Infragistics.Web.UI.EditorControls.WebDatePicker theDT = (Infragistics.Web.UI.EditorControls.WebDatePicker)objForm.FindControl("datepicker" + htChildName[strField].ToString());
            if (theDT != null)
                strRtn = theDT.Text;
            else
                strRtn = GetValue(strField);
        }
        return strRtn;
    }
	
	/// <summary>
	/// Reads what the user entered for one element, mirroring the id prefixes LoadCtrl uses ("dd",
	/// "datepicker", "text", "html"). Columns kept in hidden fields are answered from those first,
	/// which is how picker fields and the request-type path reach the save. Elements with no
	/// matching control, such as labels and buttons, return "".
	/// </summary>
	private string GetUserInput(XmlElement child)
	{
		string strField = child.InnerText;
		if (strField == "sys_asset_id")
			return sys_asset_idH.Text;
		if (strField == "sys_asset_location")
			return sys_asset_locationH.Text;
		if (strField == "sys_siteid")
			return sys_siteidH.Text;
		if (strField == "sys_solution_id")
			return sys_solution_idH.Text;
		if (strField == "sys_requesttype_id")
			return sys_requesttype_idH.Text;
		if (strField == "sys_assignedto")
			return sys_assignedtoH.Text;
		if (strField == "sys_ownedby")
			return sys_ownedbyH.Text;
		if (strField == "sys_assignedtoanalgroup")
			return sys_assignedtoanalgroupH.Text;
		if (strField == "sys_requestparent_id")
			return sys_requestparent_idH.Text;

        string strRtn = "";
        Control objForm = phCtrls;
        if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
        {
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
            {
                Infragistics.Web.UI.ListControls.WebDropDown theDD = (Infragistics.Web.UI.ListControls.WebDropDown)objForm.FindControl("dd" + child.Name);
                if (theDD != null)
                    strRtn = theDD.SelectedValue;
            }
            else if (child.GetAttribute("htmleditor") == "true")
            {
                RadEditor theHTML = (RadEditor)objForm.FindControl("html" + child.Name);
                if (theHTML != null)
                    strRtn = theHTML.Content;                
            }
            else if (DataDesignDA.GetFieldType("request", child.InnerText) == "DateTime")
            {
                Infragistics.Web.UI.EditorControls.WebDatePicker theDT = (Infragistics.Web.UI.EditorControls.WebDatePicker)objForm.FindControl("datepicker" + child.Name);
                if (theDT != null)
                    strRtn = theDT.Text;
                else
                    strRtn = GetValue(strField);
            }
            else
            {
                TextBox theTxt = (TextBox)objForm.FindControl("text" + child.Name);
                if (theTxt != null)
                    strRtn = theTxt.Text;
            }
        }
        else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
        {
            if (child.InnerText == "sys_problemdesc" || child.InnerText == "sys_solutiondesc")
            {
                string onTab = child.GetAttribute("ontab");
                if (onTab == "true")
                {
                    if (bShowTab)//in case that admin check tab control but non has problem or solu desciption tab
                    {
                        Infragistics.Web.UI.LayoutControls.WebTab theTab = (Infragistics.Web.UI.LayoutControls.WebTab)objForm.FindControl("tabMain");
                        if (theTab != null)
                        {
                            // Tab panels are matched by ImageAltText, which AddTabs sets to the
                            // element name, then searched for the editor or text box inside.
                            foreach (Infragistics.Web.UI.LayoutControls.ContentTabItem tabpanel in theTab.Tabs)
                            {
                                if (tabpanel.ImageAltText == child.Name)
                                {
                                    if (child.GetAttribute("htmleditor") == "true")
                                    {
                                        RadEditor theTxtEdit = (RadEditor)tabpanel.FindControl("html" + child.Name);
                                        if (theTxtEdit != null)
                                            strRtn = theTxtEdit.Content;
                                    }
                                    else
                                    {
                                        TextBox theTxt = (TextBox)tabpanel.FindControl("text" + child.Name);
                                        if (theTxt != null)
                                            strRtn = theTxt.Text;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        RadEditor theTxtEdit = (RadEditor)objForm.FindControl("html" + child.Name);
                        if (theTxtEdit != null)
                            strRtn = theTxtEdit.Content;
                    }
                    else
                    {
                        TextBox theTxt = (TextBox)objForm.FindControl("text" + child.Name);
                        if (theTxt != null)
                            strRtn = theTxt.Text;
                    }
                }
            }
            else if (child.InnerText == "sys_requestpriority" || child.InnerText == "sys_impact" || child.InnerText == "sys_urgency" || child.InnerText == "sys_itservice" || child.InnerText == "sys_blocksurvey")
            {
                // These five columns are read from drop-downs; an absent drop-down returns "".
                Infragistics.Web.UI.ListControls.WebDropDown theDD = (Infragistics.Web.UI.ListControls.WebDropDown)objForm.FindControl("dd" + child.Name);
                if (theDD != null)
                    strRtn = theDD.SelectedValue;
            }
            else if (child.InnerText == "sys_requestdate" || child.InnerText == "sys_requestclosedate")
            {
                Infragistics.Web.UI.EditorControls.WebDatePicker theDT = (Infragistics.Web.UI.EditorControls.WebDatePicker)objForm.FindControl("datepicker" + child.Name);
                if (theDT != null)
                    strRtn = theDT.Text;
            }
            else if (child.GetAttribute("htmleditor") == "true")
            {
                RadEditor theEditor = (RadEditor)objForm.FindControl("html" + child.Name);
                if (theEditor != null)
                    strRtn = theEditor.Content;
            }
            else
            {
                TextBox theTxt = (TextBox)objForm.FindControl("text" + child.Name);
                if (theTxt != null)
                    strRtn = theTxt.Text;
            }
        }
		return strRtn;
	}

    /// <summary>
    /// Validates every field and sys_field element against its requesttemplate column type,
    /// stopping at the first failure with a message. Prefix tests here are case-sensitive, unlike
    /// LoadCtrlInfo. Empty values pass every check, DateTime columns are not checked, and the
    /// entered sys_request_id value is copied to strNewPK on the way.
    /// </summary>
    private bool CheckInput()
    {
        string strValue;
        string strType;
        string strLength;
		foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {			
            strValue = GetUserInput(child);	//get the value from ctrl
			if (child.InnerText == "sys_request_id")
				strNewPK = strValue;
			if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                // Elements whose column is missing from the requesttemplate metadata are not
                // checked.
                if (htCols[child.InnerText] != null)
                {
                    strType = htCols[child.InnerText].ToString();
                    if (strType == "Integer")
                    {
                        // sys_request_timespent is stored in minutes but entered as a duration;
                        // SusPeriodBR.CheckDuration checks it against the statsdurationdisplay
                        // format.
                        if (child.InnerText == "sys_request_timespent")//else num column on which user can input time value as hour:minute
						{
							if (strValue != "" && !SusPeriodBR.CheckDuration(strValue, SysDA.GetSettingValue("statsdurationdisplay", Application)))
							{
                                ShowMsg("You must enter a valid duration (format specified in settings) in the " + child.GetAttribute("caption") + " box.");
								return false;
							}
						}							
                        else if (strValue != "" && child.InnerText != "sys_request_id")
                        {											//when input a integer
                            if (!LayUtil.IsNumeric(strValue))
                            {
                                ShowMsg("You must enter a numeric value in the " + child.GetAttribute("caption") + " box.");
                                return false;
                            }
                            // A value too large for int or a decimal string is rejected here.
                            int numVal;
                            if (!int.TryParse(strValue, out numVal))
                            {
                                ShowMsg("You must enter a numeric value between -10,000,000 and 10,000,000 in the " + child.GetAttribute("caption") + " box.");
                                return false;
                            }
                            // Example: "250" passes, "20000000" parses but exceeds 10,000,000, and
                            // "12.5" fails TryParse whatever IsNumeric says.
                            if (numVal > 10000000 || numVal < -10000000)
                            {
                                ShowMsg("You must enter a numeric value between -10,000,000 and 10,000,000 in the " + child.GetAttribute("caption") + " box.");
                                return false;
                            }
                        }
                    }
                    else if (strType == "Decimal")
                    {
                        if (strValue != "" && !LayUtil.IsNumeric(strValue))
                        {
                            ShowMsg("You must enter a numeric value in the " + child.GetAttribute("caption") + " box.");
                            return false;
                        }
                    }
                    else if (strType == "DateTime")
                    {
                    }
                    else if (strType == "Text")
                    {
                        strLength = "";
                        if (htColSize[child.InnerText] != null)
                            strLength = htColSize[child.InnerText].ToString();
                        // Length is checked only when the size is numeric; a size of 50 rejects a
                        // 51-character value.
                        if (LayUtil.IsNumeric(strLength))
                        {
                            if (strValue.Length > int.Parse(strLength))
                            {
                                ShowMsg("You can only enter a maximum of " + strLength + " characters in the " + child.GetAttribute("caption") + " box.");
                                return false;
                            }
                        }
                    }
                }
            }
        }
        return true;
    }

    private SqlCommand GetInsCmd()
    {
        //the patch for spawn & copy request
        string strReqLinkTypePatch = "";
        if (strReqLinkType != "")
            strReqLinkTypePatch = strReqLinkType;
        //using parameter to prevent character
        SqlCommand theCmd = new SqlCommand();
        theCmd.CommandText = "";
        theCmd.CommandType = CommandType.Text;
        SqlParameter SqlParam;
        StringBuilder sbCols = new StringBuilder();
        StringBuilder sbValue = new StringBuilder();
        bool bFirst = true;	//don't have the first ","

        // Only the first sys_requesttype_id element is written: all levels share one column, and
        // GetUserInput returns the whole path from the hidden field.
        bool bAddedReqType = true;      //added only one
        //added request class and source
        sbCols.Append("INSERT INTO requesttemplate (sys_requesttemplate, sys_requestclass_id, sys_source, sys_requestlinktype, sys_requeststatus, ");
        sbValue.Append(" VALUES('New Template', @strReqClass,'Web {{user}}',@strLT,@strReqStatus,");
        SqlParam = new SqlParameter();
        SqlParam.ParameterName = "@strReqClass";
        SqlParam.Direction = ParameterDirection.Input;
        SqlParam.Value = strReqClass;
        theCmd.Parameters.Add(SqlParam);
        SqlParam = new SqlParameter();
        SqlParam.ParameterName = "@strLT";
        SqlParam.Direction = ParameterDirection.Input;
        if (strReqLinkTypePatch == "")
            SqlParam.Value = System.DBNull.Value;
        else
            SqlParam.Value = strReqLinkTypePatch;
        theCmd.Parameters.Add(SqlParam);

        SqlParam = new SqlParameter();
        SqlParam.ParameterName = "@strReqStatus";
        SqlParam.Direction = ParameterDirection.Input;
        SqlParam.Value = Application["appdefaultstatus"].ToString();
        theCmd.Parameters.Add(SqlParam);

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
			if (child.InnerText == "sys_request_id")
				continue;
            if (child.InnerText == "sys_requesttype_id")
            {
                if (!bAddedReqType)
                    continue;
                bAddedReqType = false;
            }
            // Time spent entered as a duration is converted back to minutes with
            // RequestDA.Time2Mins before it is stored.
            string strValue = GetUserInput(child);
            //convert time to number format
            if (child.InnerText == "sys_request_timespent" && strValue != "")
                strValue = RequestDA.Time2Mins(strValue);
            // An end-user value is replaced by the sys_eusername spelled in the end-user record
            // when GetEUserInfo finds one; otherwise the typed text is kept.
            if (child.InnerText == "sys_eusername")
            {
                DataSet theDS = UserDA.GetEUserInfo(strValue);
                if (theDS != null && theDS.Tables.Count > 0 && theDS.Tables[0].Rows.Count > 0)
                    strValue = theDS.Tables[0].Rows[0]["sys_eusername"].ToString();               
            }
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                // The fixed column list already ends with a comma, so the first field needs no
                // separator; bFirst tracks that.
                if (!bFirst)
                {
                    sbCols.Append(",");
                    sbValue.Append(",");
                }
                bFirst = false;
                sbCols.Append("[" + child.InnerText + "]");
                if (strValue == "")
                    sbValue.Append("NULL");
                else
                {
					sbValue.Append("@" + child.Name);
					SqlParam = new SqlParameter();
					SqlParam.ParameterName = "@" + child.Name;
					SqlParam.Direction = ParameterDirection.Input;
					// Date columns are parsed with DateTime.Parse, which throws on unparseable
					// text; every other value goes through LayUtil.RplTm first.
					if(child.InnerText == "sys_requestdate" || child.InnerText == "sys_requestclosedate" || DataDesignDA.GetFieldType("request",child.InnerText) == "DateTime")
						SqlParam.Value = DateTime.Parse(strValue);
					else
						SqlParam.Value = LayUtil.RplTm(Application, strValue);
					theCmd.Parameters.Add(SqlParam);
                }
            }
        }
        // The statement closes the column list, appends the VALUES part and closes that too.
        sbCols.Append(")" + sbValue.ToString() + ")");
        theCmd.CommandText = sbCols.ToString();
        return theCmd;
    }

    private SqlCommand GetUpdCmd()
    {
        SqlCommand theCmd = new SqlCommand();
        theCmd.CommandText = "";
        theCmd.CommandType = CommandType.Text;
        SqlParameter SqlParam;
        string strSql;
        bool bFirst = true;	//don't have the first ","
        bool bAddedReqType = true;      //added only one
        strSql = "UPDATE [requesttemplate] SET ";
        
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
			if (child.InnerText == "sys_request_id")
				continue;
            if (child.InnerText == "sys_requesttype_id")
            {
                if (!bAddedReqType)
                    continue;
                bAddedReqType = false;
            }
            string strValue = GetUserInput(child);
            //convert time to number format
            if (child.InnerText == "sys_request_timespent" && strValue != "")
                strValue = RequestDA.Time2Mins(strValue);
            if (child.InnerText == "sys_eusername")
            {
                DataSet theDS = UserDA.GetEUserInfo(strValue);
                if (theDS != null && theDS.Tables.Count > 0 && theDS.Tables[0].Rows.Count > 0)
                    strValue = theDS.Tables[0].Rows[0]["sys_eusername"].ToString();
            }
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") || (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                if (!bFirst)
                {
                    strSql = strSql + ",";
                }
                bFirst = false;

                if (strValue == "")
                    strSql += "[" + child.InnerText + "]=NULL";
                else
                {
					strSql += "[" + child.InnerText + "]=@" + child.Name;
					SqlParam = new SqlParameter();
					SqlParam.ParameterName = "@" + child.Name;
					SqlParam.Direction = ParameterDirection.Input;
					if (child.InnerText == "sys_requestdate" || child.InnerText == "sys_requestclosedate" || DataDesignDA.GetFieldType("request", child.InnerText) == "DateTime")
					{
						SqlParam.Value = DateTime.Parse(strValue);
					}
					else
					{
						SqlParam.Value = LayUtil.RplTm(Application, strValue);
					}
					theCmd.Parameters.Add(SqlParam);
                }
            }
        }
        strSql += " WHERE [sys_request_id]=@sys_request_id";      

        SqlParam = new SqlParameter();
        SqlParam.ParameterName = "@sys_request_id";
        SqlParam.Direction = ParameterDirection.Input;
        // The id comes from ViewState, not from the disabled id box.
        SqlParam.Value = ViewState["sys_request_id"].ToString();
        theCmd.Parameters.Add(SqlParam);
        theCmd.CommandText = strSql;
        return theCmd;
    }

    /// <summary>
    /// Picks insert or update by whether ViewState holds an id, runs the command through
    /// LayUtilDA.RunSqlCmd and shows a message when it reports failure.
    /// </summary>
    private bool SaveData()
    {
        SqlCommand theCmd;
        string strReqId = "";
        if (ViewState["sys_request_id"] != null)
            strReqId = ViewState["sys_request_id"].ToString();
        if (strReqId == "")	//the table
        {	//ins
            theCmd = GetInsCmd();
        }
        else
        {	//update
            theCmd = GetUpdCmd();
        }
        bool bOK = LayUtilDA.RunSqlCmd(theCmd);
        if (bOK == false)
        {
            ShowMsg("Failed to Save data.");
        }
        return bOK;
    }

    /// <summary>
    /// Nothing is written unless CheckInput passes.
    /// </summary>
    private bool SaveReqData()
    {
        if (!CheckInput())
        {
            return false;
        }
        return SaveData();
    }

    private string GetListURL()
    {
        return "LibReqTemplate.aspx";
    }
    #endregion

    #region  Action
    /// <summary>
    /// After a successful save returns to the template list; on failure the page re-renders with
    /// the message set by ShowMsg.
    /// </summary>
    protected void sys_button1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveReqData())
            Response.Redirect(GetListURL());
    }

    /// <summary>
    /// Fills a combo drop-down with a blank first item, then each listitem of the named combo list
    /// as both text and value. For a new template any row with a non-empty isdefault becomes the
    /// selection, the last such row winning.
    /// </summary>
    private void SetDropDown(Infragistics.Web.UI.ListControls.WebDropDown dd, string strList, bool bEmpty)
    {
        DataSet ds = LibComboDA.GetSubItemList(strList);
        Infragistics.Web.UI.ListControls.DropDownItem newItem = new Infragistics.Web.UI.ListControls.DropDownItem("", "");
        dd.Items.Add(newItem);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                newItem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["listitem"].ToString(), dr["listitem"].ToString());
                dd.Items.Add(newItem);
				if (ViewState["sys_request_id"].ToString() == "")
				{
					if(dr["isdefault"].ToString() != "")
						dd.SelectedValue = dr["listitem"].ToString();
				}
            }
			if(ViewState["sys_request_id"].ToString() != "")
				dd.SelectedValue = strList;
        }
    }   
 
    /// <summary>
    /// Selected value of the level-nDepth request-type drop-down, or "" when that drop-down is
    /// absent or has no selection.
    /// </summary>
    private string GetReqTypeDD(int nDepth)
    {
        string strPK = "";
        Control objForm = phCtrls;
        Infragistics.Web.UI.ListControls.WebDropDown ddl =  (Infragistics.Web.UI.ListControls.WebDropDown)objForm.FindControl("ddsys_requesttype_id" + nDepth.ToString());
        if (ddl != null && ddl.SelectedItem != null)
            strPK = ddl.SelectedItem.Value;
        else
            strPK = "";
        return strPK;
    }

    /// <summary>
    /// Joins levels 1 to nDepth-1 with "/": levels "Hardware" and "Printer" give "Hardware/Printer"
    /// for nDepth 3, and nDepth 1 gives "".
    /// </summary>
    private string GetParentReqType(int nDepth)
    {
        string strPK = "";
        for (int i = 1; i < nDepth; i++)
        {
            if(i!=1)
                strPK += "/";
            strPK += GetReqTypeDD(i);
        }
        return strPK;        
    }

    /// <summary>
    /// After a request-type change, proposes an assignee and group, but only for roles other than
    /// enduser and only when appautoassignrequest starts with "ap". The request type's assign type
    /// picks the source first: "1" the site's user, "2" the end user's department user, "3" a named
    /// user; its default priority is selected in ddsys_priority_id if that control exists. When no
    /// assignee results, setting-driven suggestions follow. Results go into both the visible boxes
    /// and the hidden fields that GetUserInput reads on save.
    /// </summary>
    private void ReqTypeChgRelated(string strReqTypeId)
    {
		//auto assign to and owned by
		//request auto assign also
		Control objForm = phCtrls;
        if (Session["Role"].ToString() != "enduser" && SysDA.GetSettingValue("appautoassignrequest", Application).Length >= 2 && SysDA.GetSettingValue("appautoassignrequest", Application).Substring(0, 2).ToLower() == "ap")
        {
			string strSiteUser = "";    //the site user
			string strDeptUser = "";    //the client=dept user
			// The site comes from the hidden field and the end user from the current input, so the
			// lookups reflect unsaved choices.
			string strSiteId =  sys_siteidH.Text;
			string strEuser = GetUserInputText("sys_eusername");
			//取该站点当值负责人
			DataSet theDS;
			if (strSiteId != "")
			{
				theDS = UserDA.GetSitesById(strSiteId);
				if (theDS != null && theDS.Tables.Count > 0 && theDS.Tables[0].Rows.Count > 0)
				{
					strSiteUser = theDS.Tables[0].Rows[0]["sys_site_username"].ToString();
				}
			}
			//取最终用户所属客户部门的新默认负责人
			if (strEuser != "")
			{				
				theDS = EUserDA.GetDeptByEUser(strEuser);
				if (theDS != null && theDS.Tables.Count > 0 && theDS.Tables[0].Rows.Count > 0)
				{
					strDeptUser = theDS.Tables[0].Rows[0]["sys_eclient_username"].ToString();
				}
			}

            string strAssignTo = "";    //use the one together with situser and department user
            string strGrpAssignTo = "";
			string strOwnerType = "";	//there are 3 user, have to check the ownner is dept user
            theDS = RequestDA.GetReqTypeById(strReqTypeId);
            if (theDS != null && theDS.Tables.Count > 0 && theDS.Tables[0].Rows.Count > 0)
            {
                DataRow dr = theDS.Tables[0].Rows[0];
				strOwnerType = dr["sys_requesttype_assigntype"].ToString();//1 site, department, manual
				if (strOwnerType == "1")//site
					strAssignTo = strSiteUser;
				else if (strOwnerType == "2")//department
					strAssignTo = strDeptUser;
				else if (strOwnerType == "3")//具体的选择
				{
					strAssignTo = dr["sys_requesttype_assignto"].ToString();
				}
				//取自动选择的默认优先级
				string strPriorityId = dr["sys_priority_id"].ToString();
				if (strPriorityId !="")
				{
					Infragistics.Web.UI.ListControls.WebDropDown theDD = (Infragistics.Web.UI.ListControls.WebDropDown)objForm.FindControl("ddsys_priority_id");
					if (theDD != null)
					{
						theDD.SelectedValue = strPriorityId;
					}
				}
            }

            //get ap_requestauto assign, uppose not to get a value on first try, cannot get the value on parent node
            if(strAssignTo == "")
            {                
                // Fallback search: a child-to-parent map of all request types lets the suggestion
                // climb the hierarchy.
                string autoAssignType = SysDA.GetSettingValue("appautoassignrequest", Application).ToLower();
                string strDeptAssign = SysDA.GetSettingValue("appautoassigncontraintosite", Application);//cannot work with the below type,now focus on the load balanceing    
				//get 2 types of users, single and a group. 
				//check folowed for single user
				Hashtable htNode = new Hashtable();
				theDS = RequestDA.GetReqTypeList();
				if (theDS != null && theDS.Tables.Count > 0)
				{
					foreach (DataRow thisRow in theDS.Tables[0].Rows)
					{
						// Add throws if the request-type list repeats an id.
						htNode.Add(thisRow["sys_requesttype_id"].ToString(), thisRow["sys_requesttypeparent_id"].ToString());
					}
				}
				//check group user
				if (autoAssignType == "ap preference load balancing")
				{
					// Climbs from the chosen type to its ancestors until a suggestion appears or
					// the type has no parent in the map; nothing for "Hardware/Printer" means
					// "Hardware" is tried next. When appautoassigncontraintosite is "true" and a
					// site is known, suggestions are restricted to that site.
					string strGuest = strReqTypeId;	//all level look up
					while (strGuest != "" && strAssignTo == "")
					{
						if (strDeptAssign == "true" && strSiteId != "")
							strAssignTo = UserDA.GetReqTypeSuggestedUserSiteRes(strGuest, strSiteId);
						else
							strAssignTo = UserDA.GetReqTypeSuggestedUser(strGuest);
						//not setting the disp parent to the default req type
						if (strAssignTo != "" || htNode[strGuest] == null)
							break;
						strGuest = htNode[strGuest].ToString();
					}
				}
				if (strAssignTo == "")
				{
					// Plain load balancing is used when skills do not constrain (setting "false")
					// or the mode is exactly "ap load balancing".
					if (SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false" || autoAssignType == "ap load balancing")
					{
						//not set yet. any user can be select, as load balance	
						if (strDeptAssign == "true" && strSiteId != "")
							strAssignTo = UserDA.GetLoadSuggestedUserSiteRes(strSiteId);
						else
							strAssignTo = UserDA.GetLoadSuggestedUser();
					}
				}

				if (autoAssignType == "ap preference load balancing group")
				{
					// The group search climbs the same way, only in the "ap preference load
					// balancing group" mode.
					string strGuest = strReqTypeId;	//all level look up
					while (strGuest != "" && strGrpAssignTo == "")
					{
						if (strDeptAssign == "true" && strSiteId != "")
							strGrpAssignTo = UserDA.GetReqTypeSuggestedGrpSiteRes(strGuest, strSiteId);
						else
							strGrpAssignTo = UserDA.GetReqTypeSuggestedGrp(strGuest);
						//not setting the disp parent to the default req type
						if (strGrpAssignTo != "" || htNode[strGuest] == null)
							break;
						strGuest = htNode[strGuest].ToString();
					}
				}
				if (strGrpAssignTo == "")
				{
					// Group load balancing applies when skills do not constrain or the mode is
					// exactly "ap load balancing group".
					if (SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false" || autoAssignType == "ap load balancing group")
					{
						//not set yet. any user can be select, as load balance	
						if (strDeptAssign == "true" && strSiteId != "")
							strGrpAssignTo = UserDA.GetLoadSuggestedGrpSiteRes(strSiteId);
						else
							strGrpAssignTo = UserDA.GetLoadSuggestedGrp();
					}
				}
            }
            //fill the value ,last set the first value
			TextBox assTo = (TextBox)objForm.FindControl("textsys_assignedto");
			TextBox assToAnalGrp = (TextBox)objForm.FindControl("textsys_assignedtoanalgroup");
			// A found user brings their default group from GetUserGrpsDef, replacing any group
			// found above, or "" when they have none; a group found alone fills only the group
			// fields.
			if (strAssignTo != "")
			{                
				theDS = UserDA.GetUserGrpsDef(strAssignTo);
				if (theDS != null && theDS.Tables.Count > 0 && theDS.Tables[0].Rows.Count > 0)
				{
					strGrpAssignTo = theDS.Tables[0].Rows[0]["sys_analgroup"].ToString();
				}
				else
					strGrpAssignTo = "";
				if (assTo != null)
					assTo.Text = strAssignTo;
				sys_assignedtoH.Text = strAssignTo;
				if (assToAnalGrp != null)
					assToAnalGrp.Text = strGrpAssignTo;
				sys_assignedtoanalgroupH.Text = strGrpAssignTo;
			}
			else if (strGrpAssignTo != "")
			{
				if (assToAnalGrp != null)
					assToAnalGrp.Text = strGrpAssignTo;
				sys_assignedtoanalgroupH.Text = strGrpAssignTo;
			}
        }
    }

    /// <summary>
    /// Handles a change in one level of the request-type cascade: cleans the changed list, empties
    /// every deeper level, stores the new full path in the hidden field, runs auto-assignment and
    /// refills the next level with the children of the new path.
    /// </summary>
    protected void ReqTypeSel_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        Control objForm = phCtrls;
        Infragistics.Web.UI.ListControls.WebDropDown ddlNewl;
        Infragistics.Web.UI.ListControls.WebDropDown ddlOldl = (Infragistics.Web.UI.ListControls.WebDropDown)sender;
        int kk = 1;
        // Removes blank-text items from index 1 on, restarting at 1 after each removal, so only a
        // leading blank survives; items "", "A", "", "B" become "", "A", "B".
        while (kk < ddlOldl.Items.Count)
        {
            if (ddlOldl.Items[kk].Text.ToString() == "")
            {
                ddlOldl.Items.RemoveAt(kk);
                kk = 1;
            }
            else
            {
                kk++;
            }
        }
        // A non-numeric level stops the handler before anything else changes.
        string strDepth = ddlOldl.Attributes["Index"].ToString();
        if (!LayUtil.IsNumeric(strDepth))
            return;
        int nDepth = int.Parse(strDepth);

        //clear the lower dropdowns so a blank selection clears the field
        int iCount;
        // Runs up to nReqTypeCtrlCnt, the number of request-type elements on the form; levels
        // whose drop-down is not found are skipped.
        for (iCount = nDepth + 1; iCount <= (nReqTypeCtrlCnt); iCount++)
        {
            ddlNewl = (Infragistics.Web.UI.ListControls.WebDropDown)objForm.FindControl("ddsys_requesttype_id" + iCount.ToString());
            if (ddlNewl != null)
            {
                ddlNewl.Items.Clear();
                ddlNewl.SelectedValue = "";
                ddlNewl.CurrentValue = "";
            }
        }
        // The path is the earlier levels plus the new value, URL-decoded. Level 2 set to "Printer"
        // under "Hardware" gives "Hardware/Printer"; choosing the blank at level 2 leaves
        // "Hardware", and the blank at level 1 leaves "", which ends the handler after clearing
        // the hidden field.
        string strPK = GetParentReqType(nDepth);
        if (e.NewValue.ToString() != "")
        {
            if (strPK != "")
                strPK += "/";
            strPK += HttpUtility.UrlDecode(e.NewValue.ToString());
        }
        sys_requesttype_idH.Text = strPK;//the final node value
        if (strPK == "")    //the last node label
            return;
        ReqTypeChgRelated(strPK);
        //reset the value
        ddlNewl = (Infragistics.Web.UI.ListControls.WebDropDown)objForm.FindControl("ddsys_requesttype_id" + (nDepth + 1).ToString());
        if (ddlNewl != null)
        {
            ddlNewl.Items.Clear();
            DataSet theDS = RequestDA.GetReqTypeByClassParent(strReqClass, strPK);
            if (theDS != null && theDS.Tables.Count > 0)
            {
               
                // A leading blank item is added only when the first row is allowed (denycount
                // "0"); rows with any other denycount are not listed.
                if (theDS.Tables[0].Rows.Count > 0 && theDS.Tables[0].Rows[0]["denycount"].ToString() == "0")
                {
                    Infragistics.Web.UI.ListControls.DropDownItem newItem = new Infragistics.Web.UI.ListControls.DropDownItem("", "");
                    ddlNewl.Items.Add(newItem);
                }
                foreach (DataRow dr in theDS.Tables[0].Rows)
                {
                    if (dr["denycount"].ToString() == "0")
                    {
                        string strId = dr["sys_requesttype_id"].ToString();
                        string strParent = dr["sys_requesttypeparent_id"].ToString();
                        string strDis = strId;
                        // The display text drops the parent prefix and the slash: id
                        // "Hardware/Printer" with parent "Hardware" shows "Printer".
                        if (strParent != "")
                            strDis = strId.Substring(strParent.Length + 1);
                        Infragistics.Web.UI.ListControls.DropDownItem newItem = new Infragistics.Web.UI.ListControls.DropDownItem(strDis, strDis);
                        ddlNewl.Items.Add(newItem);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills one level of the cascade during LoadCtrl and selects its segment of the stored path.
    /// Level 1 lists the class's top-level types; deeper levels list children of the path chosen in
    /// the levels already on the form, and are left unchanged when that path is empty. The path is
    /// split once per request from the first call's value, so later calls use that split. Example:
    /// "Hardware/Printer/Toner" selects "Printer" at level 2, and a level beyond the path's length
    /// gets no selection.
    /// </summary>
    private void SetDDReqType(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal, int nDepth)
    {
        DataSet theDS = null;
        if (nDepth == 1)
            theDS = RequestDA.GetReqTypeByClassParent(strReqClass, "");
        else
        {
            string strPK = GetParentReqType(nDepth);
            if(strPK != "")
                theDS = RequestDA.GetReqTypeByClassParent(strReqClass, strPK);
        }
        if (theDS != null && theDS.Tables.Count > 0)
        {
            dd.Items.Clear();
            if (theDS.Tables[0].Rows.Count > 0 && theDS.Tables[0].Rows[0]["denycount"].ToString() == "0")
            {
                Infragistics.Web.UI.ListControls.DropDownItem newItem = new Infragistics.Web.UI.ListControls.DropDownItem("", "");
                dd.Items.Add(newItem);
            }
			foreach (DataRow dr in theDS.Tables[0].Rows)
            {
                if (dr["denycount"].ToString() == "0")
                {
                    string strId = dr["sys_requesttype_id"].ToString();
                    string strParent = dr["sys_requesttypeparent_id"].ToString();
                    string strDis = strId;
                    if (strParent != "")
                        strDis = strId.Substring(strParent.Length + 1);
                    Infragistics.Web.UI.ListControls.DropDownItem newItem = new Infragistics.Web.UI.ListControls.DropDownItem(strDis, strDis);
                    dd.Items.Add(newItem);
                }
            }
        }
        if (strReqTypeArray == null)
        {
            strReqTypeArray = strVal.Split('/');
        }
        if (strReqTypeArray.Length > nDepth - 1)
        {
            dd.SelectedValue = strReqTypeArray[nDepth - 1];
        }
    }

    private void SetDDPriority(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal)
    {
        //load with the accesiable criteria
        string strRtn = GetUserVal("sys_priorityaccesssite");        
        DataSet theDS;
        // A user whose sys_priorityaccesssite is "0" sees every priority; any other value limits
        // the list to priorities of the user's sites. Text and value are both the priority id, and
        // selection is left to the caller.
        if (strRtn == "0")
            theDS = LibPriorityDA.GetPriorityInfo("");
        else
            theDS = LibPriorityDA.GetUserSitePri(Session["User"].ToString());
        Infragistics.Web.UI.ListControls.DropDownItem newItem = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
		dd.Items.Add(newItem);
        if (theDS != null && theDS.Tables.Count > 0)
        {            
            foreach (DataRow dr in theDS.Tables[0].Rows)
            {
                newItem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_priority_id"].ToString(), dr["sys_priority_id"].ToString());
                dd.Items.Add(newItem);
            }
        }
    }

    private void SetDDImpact(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal)
    {
        // Lists all impact levels, name as text and id as value, after "(None)" valued ""; an
        // empty stored value selects "(None)", otherwise the stored id.
        DataSet theDS = LibImpactDA.GetItemInfo("");
        Infragistics.Web.UI.ListControls.DropDownItem newItem = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        dd.Items.Add(newItem);
        if (theDS != null && theDS.Tables.Count > 0)
        {
            foreach (DataRow dr in theDS.Tables[0].Rows)
            {
                newItem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_impact"].ToString(), dr["sys_impact_id"].ToString());
                dd.Items.Add(newItem);
            }
        }
        if (strVal == "")
            dd.SelectedItemIndex = 0;
        else
            dd.SelectedValue = strVal;
    }

    private void SetDDUrgency(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal)
    {
        // Same pattern as SetDDImpact, for urgency names and ids.
        DataSet theDS = LibUrgencyDA.GetItemInfo("");
        Infragistics.Web.UI.ListControls.DropDownItem newItem = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        dd.Items.Add(newItem);
        if (theDS != null && theDS.Tables.Count > 0)
        {
            foreach (DataRow dr in theDS.Tables[0].Rows)
            {
                newItem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_urgency"].ToString(), dr["sys_urgency_id"].ToString());
                dd.Items.Add(newItem);
            }
        }
        if (strVal == "")
            dd.SelectedItemIndex = 0;
        else
            dd.SelectedValue = strVal;
    }

    private void SetDDITService(Infragistics.Web.UI.ListControls.WebDropDown dd, string strVal)
    {
        // Same pattern as SetDDImpact, for IT service names and ids.
        DataSet theDS = LibITServiceDA.GetItemInfo("");
        Infragistics.Web.UI.ListControls.DropDownItem newItem = new Infragistics.Web.UI.ListControls.DropDownItem("(None)", "");
        dd.Items.Add(newItem);
        if (theDS != null && theDS.Tables.Count > 0)
        {
            foreach (DataRow dr in theDS.Tables[0].Rows)
            {
                newItem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_itservice"].ToString(), dr["sys_itservice_id"].ToString());
                dd.Items.Add(newItem);
            }
        }
        if (strVal == "")
            dd.SelectedItemIndex = 0;
        else
            dd.SelectedValue = strVal;
    }

    /// <summary>
    /// Reads one column of the logged-in user's row; a missing row or column yields "", the latter
    /// because the lookup's exception is caught.
    /// </summary>
    public string GetUserVal(string strField)
    {
        if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
        {
            try
            {
	            return dsUser.Tables[0].Rows[0][strField].ToString();
            }
            catch
            {
                return "";
            }
        }
        else
            return "";
    }
    /// <summary>
    /// Value to show for a bound column. With no stored row it returns new-template defaults: a
    /// "(New ...)" id label, owner and assignee from the auto-populate settings (the current user
    /// for "true", the configured user for "spec" when that user exists), the assignee's default
    /// group, the default priority, and a parent id from ViewState; any other column gets "". With
    /// a stored row it returns the column as text, blanking both minute totals and formatting time
    /// spent. A missing column returns "".
    /// </summary>
    public string GetValue(string strField)
    {
        if (dsOldValue == null || dsOldValue.Tables.Count <= 0 || dsOldValue.Tables[0].Rows.Count <= 0)
        {
            string strRtn = "";
            switch (strField)
            {
                case "sys_request_id":
					strRtn = "(New " + Application["apprequestterm"] + ")";
					break;
                case "sys_ownedby":
                    {
                        string autoPopOwned = SysDA.GetSettingValue("appautopopulateownedby", Application);
                        if (autoPopOwned == "true")
                            strRtn = Session["User"].ToString();
                        else if (autoPopOwned == "spec" && SysDA.GetSettingValue("appautopopulateownedbyspec", Application) != "" && UserDA.CheckExistUser(SysDA.GetSettingValue("appautopopulateownedbyspec", Application)))
                            strRtn = SysDA.GetSettingValue("appautopopulateownedbyspec", Application);
                        //didn't found , set to null
                    }
					break;                
                case "sys_assignedto":
                    {
                        string autoPopOwned = SysDA.GetSettingValue("appautopopulateassignedto", Application);
                        if (autoPopOwned == "true")
                            strRtn = Session["User"].ToString();
                        else if (autoPopOwned == "spec" && SysDA.GetSettingValue("appautopopulateassignedtospec", Application) != "" && UserDA.CheckExistUser(SysDA.GetSettingValue("appautopopulateassignedtospec", Application)))
                            strRtn = SysDA.GetSettingValue("appautopopulateassignedtospec", Application);
                    }
                    break;
                case "sys_assignedtoanalgroup":
                    {
                        string autoPopOwned = SysDA.GetSettingValue("appautopopulateassignedto", Application);
                        // The group follows the assignee setting: the current user's default group
                        // for "true", or the configured user's default group for "spec".
                        if (autoPopOwned == "true")
                            strRtn = UserDA.GetUserDefGrp(Session["User"].ToString());
                        else if (autoPopOwned == "spec" && SysDA.GetSettingValue("appautopopulateassignedtospec", Application) != "" )
                            strRtn = UserDA.GetUserDefGrp(SysDA.GetSettingValue("appautopopulateassignedtospec", Application));
                    }
                    break;
                case "sys_requestpriority":  
                    strRtn = SysDA.GetSettingValue("appdefaultpriority", Application);
                    break;
				case "sys_requestparent_id":
					if (ViewState["sys_requestparent_id"] != null)
						strRtn = ViewState["sys_requestparent_id"].ToString();
					break;
                default:
                    strRtn = "";
                    break;
            }
            return strRtn;
        }
        try
        {
            DataRow dr = dsOldValue.Tables[0].Rows[0];
            string strRtn = dr[strField].ToString();
            if(strField == "sys_request_hdmins")
                strRtn = "";
            else if(strField == "sys_request_24mins")
                strRtn = "";  
			else if(strField == "sys_request_timespent")
			{
                //format minute to display to  hourminute
				string strTimeDis = SysDA.GetSettingValue("statsdurationdisplay", Application);
				strRtn = RequestDA.Mins2Time(strRtn, strTimeDis);
			}
            return strRtn;
        }
        catch
        {
            return "";
        }
    }


	/// <summary>
	/// When user change the location of tab, save this information to formstore, save the position of tab("ontaborder") 
	/// so that the diplay order can be remain the same even the caption title is changed.
	/// </summary>
    private void tab_TabItemsMoved(object sender, System.EventArgs e)
    {        
        // Relies on AddTabs having rebuilt htTabOrders during this request's Page_Load, before the
        // event is raised.
        Infragistics.Web.UI.LayoutControls.WebTab theTab = (Infragistics.Web.UI.LayoutControls.WebTab)sender;
		foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
		{
			if (LayUtil.GetAttribute(child, "ontab") == "true")
			{
				foreach (Infragistics.Web.UI.LayoutControls.ContentTabItem tabpanel in theTab.Tabs)
				{
					if (tabpanel.ImageAltText == child.Name)
					{
                        // Each tab element takes the slot that belonged to its new position.
                        // Example: slots 0, 2 and 5 with the last tab moved to the front give it
                        // "0", the former first tab "2" and the former second "5". A position
                        // outside htTabOrders falls back to the tab's Index.
                        if (tabpanel.VisibleIndex >=0 && tabpanel.VisibleIndex < htTabOrders.Count)
                            LayUtil.SetAttribute(child, "ontaborder", htTabOrders[tabpanel.VisibleIndex.ToString()].ToString());
                        else
                            LayUtil.SetAttribute(child, "ontaborder", htTabOrders[tabpanel.Index.ToString()].ToString());
                    }
				}
			}
		}
		// The updated XML is saved so the next render orders the tabs the new way.
		SaveXML();//save the vaues to xml	        
    }

	/// <summary>
	/// save the form xml for the current user and request class
	/// </summary>
	private bool SaveXML()
	{
		// Link type "1" saves to the spawn form store; anything else saves the normal per-user
		// form for this class.
		if (strReqLinkType == "1")	//spawn process
			return FormDesignerBR.SaveUserSpawnReqForm(Session["User"].ToString(), strReqClass, xmlForm.InnerXml);
		return FormDesignerBR.SaveUserReqForm(Session["User"].ToString(), strReqClass, xmlForm.InnerXml);	
	}

	/// <summary>
	/// load the tab control,there are two special tab, problem descrption and solution desciption.
	/// create a ctrl[],html when eidtor attribute is true
	/// </summary>
    public RadEditor edtProblem;
    public RadEditor edtSolution;
    public StringBuilder sbTxt;	//track the id of control on the form that has the columns of request tbl
    /// <summary>
    /// Next free index into the script arrays, shared by LoadCtrl and AddTabs.
    /// </summary>
    public int nLen;
	/// <summary>
	/// Creates one tab per filled slot in htTabNode, lowest slot first, using a byte counter that
	/// scans slots 0 to 254 and stops once every stored slot has been visited. Non-numeric slot
	/// keys or keys above 254 are never reached. Example: slots 0, 2 and 5 become tabs 0, 1 and 2,
	/// and htTabOrders records 0 to "0", 1 to "2", 2 to "5".
	/// </summary>
	private void AddTabs(Infragistics.Web.UI.LayoutControls.WebTab tab)
	{
		int nCount = 0;
		Byte bInx = 0;
		htTabOrders = new Hashtable();
		htTabs = new Hashtable();
		htTabName = new Hashtable();
		while (nCount < htTabNode.Count && bInx < 255)//the same as below
		{
			if (htTabNode[bInx.ToString()] == null)
			{
				bInx++;
				continue;
			}
			XmlNode child = (XmlNode)htTabNode[bInx.ToString()];

            // The sys_button14 tab is left out unless apprpclevel is "true"; it still counts as
            // visited so the loop can end.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true" && child.Name == "sys_button14")
            {                
                bInx++;                
                nCount++;
                continue;
            }

			// The key is the tab's position before it is added, so it equals the new tab's index.
			htTabOrders[tab.Tabs.Count.ToString()] = bInx.ToString();
			Infragistics.Web.UI.LayoutControls.ContentTabItem tabpanel = new Infragistics.Web.UI.LayoutControls.ContentTabItem();
			tab.Tabs.Add(tabpanel);
			tabpanel.ScrollBars = Infragistics.Web.UI.ContentOverflow.Hidden;
			// Problem and solution descriptions become editable content tabs with scrolling,
			// holding an HTML editor or a multi-line text box; other elements become caption or
			// image tabs without inputs.
			if (child.InnerText == "sys_problemdesc" || child.InnerText == "sys_solutiondesc")
			{
				tabpanel.ScrollBars = Infragistics.Web.UI.ContentOverflow.Auto;
				tabpanel.Text = LayUtil.GetAttribute(child, "caption");

				string strTxtValue = GetValue(child.InnerText);
                if (LayUtil.GetAttribute(child, "htmleditor") == "true")
                {
                    #region add the title and style and Wordbutton combinediv to body element holder
                    // A one-column table puts a show/hide-tools link in the top row and the editor
                    // in the row below.
                    HtmlTable theStyTab = new HtmlTable();
                    HtmlTableRow theStyTR = new HtmlTableRow();
                    HtmlTableCell theStyTD = new HtmlTableCell();
                    theStyTab.Width = "100%";
                    theStyTab.Controls.Add(theStyTR);
                    theStyTR.Controls.Add(theStyTD);
                    HyperLink theHLAdv = new HyperLink();
                    theHLAdv.ImageUrl = "~/Application_Images/16x16/icons_edit_16px.png";
                    theHLAdv.ToolTip = "Show/Hide Tools";
                    theHLAdv.ID = "hl" + child.Name;
                    theStyTD.Align = "right";
                    theStyTD.Height = "16px";
                    theStyTD.Controls.Add(theHLAdv);

                    //purpose to hold the content of displayed comments
                    theStyTR = new HtmlTableRow();
                    theStyTD = new HtmlTableCell();
                    theStyTD.Width = "100%";
                    theStyTR.Controls.Add(theStyTD);
                    RadEditor theEditor = LayUtil.CreateHTMLEditorInTab(this.Page, child);                    

                    theEditor.Content = strTxtValue;//need to resize the height                    
                    theEditor.OnClientCommandExecuting = "OnClientCommandExecuting";
                    theEditor.EnableResize = false;
                    theStyTD.VAlign = "top";
                    theStyTD.Controls.Add(theEditor);
                    theStyTab.Controls.Add(theStyTR);
                    tabpanel.Controls.Add(theStyTab);
                    //record the ctrl id
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(child.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(theEditor.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("HTML");
                    sbTxt.Append("';");
                    //for control size text area has addition 1px on all side so minus 1 to control sice to get toal content size
                    sbTxt.Append("arrCtrlSize[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(htColSize[child.InnerText].ToString());
                    sbTxt.Append("';");
                    nLen++;
                    // The editors are also kept in the public edtProblem and edtSolution fields.
                    if (child.InnerText == "sys_problemdesc")
                        edtProblem = theEditor;
                    else if (child.InnerText == "sys_solutiondesc")
                        edtSolution = theEditor;

                    // The link toggles the editor's tools through Show_HTMLTools, using the
                    // editor's client id read after it is inside the tab.
                    theHLAdv.NavigateUrl = "javascript:Show_HTMLTools(this, '" + theEditor.ClientID + "')";

                    #endregion
                }
                else
                {
                    #region write the codes to
                    TextBox theTxt = new TextBox();
                    theTxt.ID = "text" + child.Name;
                    theTxt.Font.Name = LayUtil.GetAttribute(child, "font-family");
                    theTxt.Font.Size = new FontUnit(LayUtil.GetAttribute(child, "font-size") + "px");
                    theTxt.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(child, "color"));
					theTxt.Width = new Unit("99.5%");
                    theTxt.TextMode = TextBoxMode.MultiLine;
                    // The text area is 32px shorter than the tab control: a 200px tab gives a
                    // 168px box, at 99.5% of the tab's width.
                    theTxt.Height = new Unit((tab.Height.Value - 32).ToString() + "px");
                    theTxt.Style["overflow"] = "auto";  //add property "auto" to textarea so that  the  property "overflow-x" would appear as oldapperance
                    theTxt.Style["position"] = "relative";
                    string strSize = htColSize[child.InnerText].ToString();
                    if (LayUtil.IsNumeric(strSize))
                    {
                        try
                        {
                            theTxt.MaxLength = int.Parse(strSize);
                        }
                        catch
                        {
                        }
                    }
                    theTxt.Text = strTxtValue;
                    tabpanel.Controls.Add(theTxt);
                    #endregion
                }
			}
			else
			{
				// Caption tabs show the inner text through RplTm, with an optional tab image whose
				// tooltip is tabimagetitle.
				tabpanel.Text = LayUtil.RplTm(Application, child.InnerText);
				string strImagePath = LayUtil.GetAttribute(child, "tabimage");
				if (strImagePath != "")
				{
					tabpanel.ImageUrl = strImagePath;			
					tabpanel.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(child, "tabimagetitle"));
				}				
			}
			tabpanel.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());//default backgroud color that is same as main form
			// ImageAltText holds the element name so GetUserInput and tab_TabItemsMoved can match
			// tabs back to XML elements.
			tabpanel.ImageAltText = child.Name;	//hold a temp var
			tab.ClientEvents.SelectedIndexChanged = "";	//clear previous value

            //next col or page
            bInx++;
            nCount++;
		}
	}
    #endregion
}
