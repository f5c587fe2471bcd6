/*
 * Builds a page that lists the requests of one site, laid out from a stored XML form definition.
 * Every request runs the same path: Page_Load checks the login and keeps the site id from the
 * query string, MyInit loads the layout, CheckColsChange applies any column resize or move the
 * browser reported through hidden text boxes and saves the layout back, and LoadCtrl creates one
 * control per layout element. An element whose name starts with "result" becomes a paged grid
 * whose rows are first filtered against the user's request-access and site-access settings. Each
 * grid cell is drawn by the nested RequestCell template, which resolves class descriptions and
 * shortened type ids through two lazily filled caches on the page.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;
using Telerik.Web.UI;
using System.Xml;
using Infragistics.WebUI.UltraWebTab;
using Infragistics.WebUI.UltraWebChart;

/// <summary>
/// Page code-behind whose visible content under phCtrls is created entirely in code, so the whole
/// layout is rebuilt on every request, postbacks included, and nothing depends on controls
/// surviving from the previous request.
/// </summary>
public class QukInfoSiteReq : System.Web.UI.Page
{
    /// <summary>
    /// Layout document loaded by MyInit and shared by CheckColsChange, LoadCtrl and GenDG; GenDG
    /// also reads the maxrows attribute of its first "resultset" element.
    /// </summary>
    public XmlDocument xmlForm;
    protected ScriptManager ScriptManager1;
    protected PlaceHolder phCtrls;
    protected HtmlGenericControl StyleArea;
    protected UpdatePanel UpdatePanel1;
    /// <summary>
    /// Column-change values sent from the browser: textColNameH and textColWidthH carry a resized
    /// column and its new width, and textMoveColH and textTargetIndexH carry a moved column and its
    /// drop position. CheckColsChange reads them on each request and clears the name boxes once it
    /// has applied them.
    /// </summary>
    protected TextBox textColNameH;
    protected TextBox textColWidthH;
    protected TextBox textMoveColH;
    protected TextBox textTargetIndexH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected HtmlForm form1;

    public XmlNode dgNode = null;
    /// <summary>
    /// Request class id to description, built on the first GetReqClassDesc call and reused for
    /// every later grid cell of this page instance.
    /// </summary>
    private System.Collections.Hashtable htReqClass = null;
    /// <summary>
    /// Request type id to parent type id, built on the first GetReqTypeShort call and reused for
    /// later cells.
    /// </summary>
    private System.Collections.Hashtable htReqType = null;

    private void Page_Init()
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before anything else because GenDGControl later reads Session["User"] and calls
        // ToString on it.
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            // Stored only on the first request; later postbacks read the site id from ViewState,
            // where GenDGControl looks for it.
            ViewState["sys_siteid"] = LayUtil.GetQueryString(Request, "sys_siteid");
        }

        // Called on postbacks too, since every control is dynamic and must exist again before its
        // events and posted values are handled.
        MyInit();
    }

    private void MyInit()
    {
        xmlForm = new XmlDocument();
        // The layout is stored under the key "siteqilistview". When the stored string is empty the
        // document stays without a root element, and LoadCtrl reads DocumentElement
        // unconditionally, so a stored layout is required for the page to render.
        string strXML = FormDesignerDA.LoadQukInfoFormXML("siteqilistview");
        if (strXML != "")
            xmlForm.LoadXml(strXML);

        // Column changes are applied and saved before LoadCtrl runs, so the grid built in this
        // same request already shows the new width or order.
        CheckColsChange();
        LoadCtrl();
        
    }

    /// <summary>
    /// Applies at most one resize and one move to the first top-level element whose name starts
    /// with "result" (case-insensitive), then saves the whole layout. Columns are matched by the
    /// inner text of the grid element's children, which is the data field name. When both name text
    /// boxes are empty nothing is touched and nothing is saved.
    /// </summary>
    private void CheckColsChange()
    {
        string strColName = textColNameH.Text;
        string strColWidth = textColWidthH.Text;
        string strColMove = textMoveColH.Text;
        string strTargetIndex = textTargetIndexH.Text;
        if (strColName != "" || strColMove != "")
        {
            foreach (XmlNode elmDg in xmlForm.DocumentElement.ChildNodes)
            {
                if (elmDg.Name.Length >= 6 && elmDg.Name.Substring(0, 6).ToLower() == "result")
                {
                    if (strColName != "")
                    {
                        foreach (XmlElement elmChild in elmDg.ChildNodes)
                        {
                            if (elmChild.InnerText == strColName)
                            {
                                // The width is expected to end in a two-character unit that is cut
                                // off: "120px" is stored as width="120". Every child with that
                                // field name gets the same width.
                                elmChild.SetAttribute("width", strColWidth.Substring(0, strColWidth.Length - 2));
                            }
                        }
                        // Cleared so that the next postback does not apply the same resize again;
                        // this only happens when a "result" element exists.
                        textColNameH.Text = "";
                    }

                    if (strColMove != "")
                    {
                        // A target index of "0" means the column was dropped in front of all
                        // others, so it becomes the first child.
                        if (strTargetIndex == "0")
                        {
                            foreach (XmlElement elmChild in elmDg.ChildNodes)
                            {
                                if (elmChild.InnerText == strColMove)
                                {
                                    elmDg.RemoveChild(elmChild);
                                    // Removing and reinserting changes the child list being
                                    // enumerated, so the loop stops right after the move.
                                    elmDg.InsertBefore(elmChild, elmDg.ChildNodes[0]);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // The target is resolved to a node before anything is removed, so it
                            // refers to a column and not a position. With index "3" the target is
                            // ChildNodes[2] and the moved column ends up directly after the third
                            // column.
                            XmlNode nodeTarget = elmDg.ChildNodes[int.Parse(strTargetIndex) - 1];
                            foreach (XmlElement elmChild in elmDg.ChildNodes)
                            {
                                if (elmChild.InnerText == strColMove)
                                {
                                    // Dropping a column after itself is skipped: once removed, it
                                    // could no longer serve as the reference node for InsertAfter.
                                    if (nodeTarget != elmChild)
                                    {
                                        elmDg.RemoveChild(elmChild);
                                        elmDg.InsertAfter(elmChild, nodeTarget);
                                    }
                                    break;
                                }
                            }
                        }
                        textMoveColH.Text = "";
                    }
                    // Only the first "result" element is edited, even when the layout holds
                    // several grids.
                    break;
                }
            }
            // Saved whenever a name box was filled, even if no column matched the given name.
            FormDesignerDA.SaveQukInfoFormXML("siteqilistview", xmlForm.InnerXml);
        }
    }

    protected void dgResult_ColumnResized(object sender, ColumnResizingEventArgs e) { }
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
    }
    /// <summary>
    /// Creates a grid without view state, so it is rebuilt and rebound on every request. Paging,
    /// column resizing and column moving are enabled, and the named client handlers receive resize
    /// and drop events in the browser. Columns come only from the child elements of the passed
    /// element, with automatic column generation turned off.
    /// </summary>
    private WebDataGrid GenDG(XmlElement child)
    {
        WebDataGrid dg = new WebDataGrid();
        dg.EnableViewState = false;

        dg.AutoGenerateColumns = false;
        dg.Behaviors.CreateBehavior<Paging>();
        dg.Behaviors.CreateBehavior<ColumnResizing>();
        dg.Behaviors.CreateBehavior<ColumnMoving>();
        dg.Behaviors.ColumnMoving.ColumnMovingClientEvents.HeaderDropped = "dgResult_ColDropped";
        dg.Behaviors.ColumnResizing.ColumnResizingClientEvents.ColumnResized = "dgResult_ColResized";
        // A resize posts back at once, which lets the next request's CheckColsChange pick up the
        // values from the hidden text boxes; a column drop only triggers the client handler here.
        dg.Behaviors.ColumnResizing.AutoPostBackFlags.ColumnResized = true;

        dg.InitializeRow += dg_InitializeRow;
        // The page size comes from the first "resultset" element anywhere in the layout, not from
        // the element passed in. A non-numeric or missing maxrows falls back to
        // LayUtil.ResSetDefPageSize.
        string strMaxRows = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "maxrows");
        
        if (LayUtil.IsNumeric(strMaxRows))
        {
            dg.Behaviors.Paging.PageSize = int.Parse(strMaxRows);
        }
        else
            dg.Behaviors.Paging.PageSize = LayUtil.ResSetDefPageSize;

        // Font family, pixel size and colour come from application-wide entries; if any of these
        // entries is missing, ToString on null throws.
        dg.Font.Name = Application["appfont"].ToString();
        dg.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dg.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());


        // The loop casts every child to XmlElement, so a comment or text node among the columns
        // would throw InvalidCastException.
        foreach (XmlElement nodeChild in child.ChildNodes)
        {
            AddColumn(nodeChild, dg);
        }


        dg.Style["Top"] = child.GetAttribute("top") + "px";
        dg.Style["Left"] = child.GetAttribute("left") + "px";
        dg.Style["Position"] = "absolute";

        return dg;
    }

    /// <summary>
    /// Builds the grid, loads the site's requests, removes every row the current user may not view,
    /// and binds what is left.
    /// </summary>
    private void GenDGControl(XmlElement child, System.Web.UI.Control ctrlRoot)
    {
        
        WebDataGrid dg = GenDG(child);
        

        string sys_siteid = "";
        if (ViewState["sys_siteid"] != null)
        {
            sys_siteid = ViewState["sys_siteid"].ToString(); 
        }

        // The default sort is newest request id first; a non-empty sort string kept in Session
        // replaces it.
        string sortString = "sys_request_id desc";
        if (Session["sort_enduser_request_qi_listview"] != null && Session["sort_enduser_request_qi_listview"].ToString() != "")
        {
            sortString = Session["sort_enduser_request_qi_listview"].ToString();
        }
        DataSet ds = RequestDA.GetSiteReq(sys_siteid, sortString);

        //security fix
        string sys_reqaccess = "0";
        // Both access levels stay "0" when no user row is found. With both at "0" every request
        // remains visible.
        string sys_reqaccesssite = "0";
        DataSet dtUser = UserDA.GetUserInfo(Session["User"].ToString());
        if (dtUser != null && dtUser.Tables.Count > 0 && dtUser.Tables[0].Rows.Count > 0)
        {
            DataRow dtRowUser = dtUser.Tables[0].Rows[0];
            sys_reqaccess = dtRowUser["sys_reqaccess"].ToString();
            sys_reqaccesssite = dtRowUser["sys_reqaccesssite"].ToString();
        }

        if (ds != null && ds.Tables.Count > 0)
        {
            //get the list of Analyst Groups that the enduser belongs
            DataSet dtUserGrps = UserDA.GetUserGrps(Session["User"].ToString());
            // Group names of the user, used only for access level "2". Hashtable.Add throws on a
            // duplicate group name.
            Hashtable ht = new Hashtable();
            if (dtUserGrps != null && dtUserGrps.Tables.Count > 0)
            {
                foreach (DataRow rowUserGrps in dtUserGrps.Tables[0].Rows)
                {
                    ht.Add(rowUserGrps["sys_analgroup"].ToString(), "true");
                }
            }

            //get the list of Sites that the enduser is assigned to
            DataSet dtUserSites = UserDA.GetUserSites(Session["User"].ToString());
            // Sites assigned to the user, used only when site access is "1"; a duplicate site id
            // also makes Add throw.
            Hashtable htSites = new Hashtable();
            if (dtUserSites != null && dtUserSites.Tables.Count > 0)
            {
                foreach (DataRow rowUserSites in dtUserSites.Tables[0].Rows)
                {
                    htSites.Add(rowUserSites["sys_siteid"].ToString(), "true");
                }
            }

            // No increment in the header: the index only advances when a row is kept, because
            // RemoveAt shifts the following rows down into the current position.
            for (int i = 0; i < ds.Tables[0].Rows.Count; )
            {

                DataRow row = ds.Tables[0].Rows[i];

                bool isOwner = false;
                string sys_ownedby = row["sys_ownedby"].ToString();
                // A request with no owner counts as owned by everyone, so an empty sys_ownedby
                // always keeps the row.
                if (sys_ownedby == "" || sys_ownedby == Session["User"].ToString())
                {
                    isOwner = true;
                }

                bool isAssign = false;
                string sys_assignedto = row["sys_assignedto"].ToString();
                // Level "1" accepts requests assigned to nobody or directly to the user. At level
                // "0" isAssign never becomes true.
                if (sys_reqaccess == "1")
                {
                    if (sys_assignedto == "" || sys_assignedto == Session["User"].ToString())
                    {
                        isAssign = true;
                    }
                }
                else if (sys_reqaccess == "2")
                {
                    //if enduser belongs to the ag that the request is assigned to, show it, else, check if it is assigned to the enduser.
                    bool isAssignToUserGrps = false;
                    // Level "2" also accepts requests whose assigned analyst group is one of the
                    // user's groups, even when they are assigned to another person.
                    if (ht[row["sys_assignedtoanalgroup"].ToString()] != null &&
                        ht[row["sys_assignedtoanalgroup"].ToString()].ToString() == "true")
                    {
                        isAssignToUserGrps = true;
                    }
                    if (isAssignToUserGrps || sys_assignedto == "" || sys_assignedto == Session["User"].ToString())
                    {
                        isAssign = true;
                    }
                }

                bool isRightSite = false;
                // The site check only applies when sys_reqaccesssite is "1"; a request with an
                // empty site id passes it.
                if (sys_reqaccesssite == "1")
                {
                    if (row["sys_siteid"].ToString() == "" ||
                        (htSites[row["sys_siteid"].ToString()] != null && htSites[row["sys_siteid"].ToString()].ToString() == "true"))
                    {
                        isRightSite = true;
                    }
                }

                // Owners always see the row. For non-owners who are not assigned: at level "0" the
                // row is hidden only when the site check is on and fails; at any other level it is
                // hidden. Example: level "2", user in group G, row owned by someone else, assigned
                // to another person and to group G, so it stays visible.
                bool canview = true;
                if (!isOwner)
                {
                    if (!isAssign)
                    {
                        if (sys_reqaccess == "0")
                        {
                            if (sys_reqaccesssite == "1")
                            {
                                if (!isRightSite)
                                {
                                    canview = false;
                                }
                            }
                        }
                        else
                        {
                            if (!isAssign)
                            {
                                canview = false;
                            }
                        }
                    }
                }
                if (!canview)
                {
                    // The row is removed from the DataTable itself, so the bound grid and its
                    // paging only ever see the permitted rows.
                    ds.Tables[0].Rows.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }
        ctrlRoot.Controls.Add(dg);
        // Binding happens after the grid is in the control tree; a null DataSet from GetSiteReq is
        // bound as it is.
        dg.DataSource = ds;
        dg.DataBind();
    }



    private void ReqClassTab_TabClick(object sender, WebTabEvent e)
    {
    }

    //Looping Through the Elements
    private void LoadCtrl()
    {
        // Elements are dispatched by case-insensitive name prefix in this order: result, label,
        // readonlyfield, hyperlink, field, image, sys_b, sys_. Testing "sys_b" before "sys_"
        // matters, because every button name would otherwise fall into the general sys_ branch.
        // Elements matching no prefix produce nothing.
        System.Web.UI.Control ctrlRoot = phCtrls;
        // Collects CSS that LayUtil.GetDropDownFontCss builds for each drop-down; it is closed and
        // written into StyleArea after the loop.
        StringBuilder strStyleDynamic = new StringBuilder("<style type=\"text/css\">");
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // Starts empty for every element; only the sys_allowedit and Decimal branches change
            // it, so branches that depend on a value take their empty-value path.
            string strControlValue = "";

            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "result")
            {
                GenDGControl(child, ctrlRoot);
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label")
            {
                Label label = new Label();
                
                label.Text = LayUtil.RplTm(Application,child.InnerText);

                // Control IDs are a type prefix plus the element name, which keeps controls of
                // different types for the same element name apart.
                label.ID = "lb" + child.Name;
                label.Style["Top"] = child.GetAttribute("top") + "px";
                label.Style["Left"] = child.GetAttribute("left") + "px";
                label.Style["Position"] = "absolute";

                label.Font.Name = child.GetAttribute("font-family");
                // The font-size attribute is a plain number that gets "px" appended, so "12"
                // becomes a 12-pixel font.
                label.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                label.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                if (child.GetAttribute("font-bold") == "true")
                {
                    label.Font.Bold = true;
                }
                ctrlRoot.Controls.Add(label);

                // The element with tabindex "1" receives the initial focus when the page loads.
                if (child.GetAttribute("tabindex") == "1")
                {
                    label.Focus();
                }

            }
            else if (child.Name.Length >= 13 && child.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                Label label = new Label();
                // Read-only fields show strControlValue, which is still empty at this point.
                label.Text = strControlValue;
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
            }
            else if (child.Name.Length >= 9 && child.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink hyplnk = new HyperLink();
                hyplnk.Target = child.GetAttribute("target");
                hyplnk.NavigateUrl = child.GetAttribute("url");

                // With an image attribute the link shows the image, with imagealt as tooltip;
                // otherwise it shows the element's text with its own font settings.
                if (child.GetAttribute("image") != "")
                {
                    hyplnk.ImageUrl = child.GetAttribute("image");
                    hyplnk.ToolTip = LayUtil.RplTm(Application,child.GetAttribute("imagealt"));
                }
                else
                {
                    hyplnk.Text = LayUtil.RplTm(Application,child.InnerText);
                    hyplnk.Font.Name = child.GetAttribute("font-family");
                    hyplnk.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    hyplnk.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                }

                hyplnk.ID = "hl" + child.Name;
                hyplnk.Style["Top"] = child.GetAttribute("top") + "px";
                hyplnk.Style["Left"] = child.GetAttribute("left") + "px";
                hyplnk.Style["Position"] = "absolute";
                ctrlRoot.Controls.Add(hyplnk);
                if (child.GetAttribute("tabindex") == "1")
                {
                    hyplnk.Focus();
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
            {
                // Names starting with "fieldc" become drop-downs; no items are added here, so a
                // selected value is only set when strControlValue is non-empty.
                if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DDDefWidth;

                    dd.Width = new Unit(strWidth + "px");
                    strStyleDynamic.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    // Z-index falls as the top offset grows: top 100 gives 19900 and top 300 gives
                    // 19700, so a drop-down placed higher on the page lies above those below it. A
                    // non-numeric top keeps 20000.
                    string strZ = "20000";
                    string strTop = child.GetAttribute("top");
                    int intTop = 0;
                    if (int.TryParse(strTop, out intTop))
                    {
                        strZ = (20000 - intTop).ToString();
                    }

                    dd.Style["Z-Index"] = strZ;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    // The container starts at 0px and can grow up to LayUtil.DropDownMaxHeight.
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    if (strControlValue != "")
                    {
                        dd.SelectedValue = strControlValue;
                    }
                    ctrlRoot.Controls.Add(dd);

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else
                {
                    // The field type is looked up in the "site" table by the element's text; an
                    // empty type skips the element completely, so no control is created for it.
                    string strFieldType = DataDesignDA.GetFieldType("site", child.InnerText);
                    if (strFieldType == "")
                    {
                        continue;
                    }

                    // The HTML editor is wrapped in an absolutely positioned div, which carries
                    // the layout's top and left offsets for it.
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        RadEditor htmlEditor = LayUtil.CreateHTMLEditor(Page, child);
                        htmlEditor.Content = strControlValue;
                        HtmlGenericControl divContainer = new HtmlGenericControl("div");
                        divContainer.Style["Top"] = child.GetAttribute("top") + "px";
                        divContainer.Style["Left"] = child.GetAttribute("left") + "px";
                        divContainer.Style["Position"] = "absolute";
                        divContainer.Controls.Add(htmlEditor);
                        ctrlRoot.Controls.Add(divContainer);
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            htmlEditor.Focus();
                        }
                    }
                    else if (strFieldType == "DateTime")
                    {
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                            strWidth = LayUtil.DatePickerDefWidth;

                        Infragistics.Web.UI.EditorControls.WebDatePicker dtPicker = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                        dtPicker.Width = new Unit(strWidth + "px");
                        dtPicker.ID = "datepicker" + child.Name;
                        // "g" is the general short date plus short time pattern of the current
                        // culture, used for both display and editing.
                        dtPicker.DisplayModeFormat = "g";
                        dtPicker.EditModeFormat = "g";
                        dtPicker.Font.Name = child.GetAttribute("font-family");
                        dtPicker.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        dtPicker.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        dtPicker.Style["Top"] = child.GetAttribute("top") + "px";
                        dtPicker.Style["Left"] = child.GetAttribute("left") + "px";
                        dtPicker.Style["Position"] = "absolute";

                        dtPicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                        if (strControlValue != "")
                        {
                            DateTime dtValue = DateTime.Parse(strControlValue);
                            dtPicker.Value = dtValue;
                        }
                        else
                        {
                            // With no value, autopopulate="true" fills in the current server time;
                            // otherwise the picker is made nullable and left empty.
                            if (child.GetAttribute("autopopulate") == "true")
                            {
                                DateTime dtValue = DateTime.Now;
                                dtPicker.Value = dtValue;
                            }
                            else
                            {
                                dtPicker.Nullable = true;
                                dtPicker.Value = null;
                            }
                        }

                        ctrlRoot.Controls.Add(dtPicker);

                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            dtPicker.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                        }

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            dtPicker.Focus();
                        }
                    }
                    else
                    {
                        TextBox tb = new TextBox();
                        tb.ID = "text" + child.Name;

                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                        }

                        tb.Style["Top"] = child.GetAttribute("top") + "px";
                        tb.Style["Left"] = child.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";

                        tb.Font.Name = child.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                            strWidth = LayUtil.TextDefWidth;
                        tb.Width = new Unit(strWidth + "px");

                        string strHeight = child.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            // The height attribute counts text rows at 16 pixels each: height "3"
                            // makes a 48px multi-line box.
                            tb.Height = new Unit((int.Parse(strHeight) * 16).ToString() + "px");
                        }

                        if (strFieldType == "Decimal")
                        {
                            if (LayUtil.IsNumeric(strControlValue))
                            {
                                // Numeric Decimal values are shown with two decimals, so "3.5"
                                // becomes "3.50".
                                strControlValue = string.Format("{0:F2}", float.Parse(strControlValue));
                            }
                        }

                        tb.Text = strControlValue;
                        ctrlRoot.Controls.Add(tb);

                        if (child.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }
                    }
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "image")
            {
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
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "sys_b")
            {

                // Buttons marked hide="true" are skipped entirely. sys_button1 posts back to this
                // page, while every other sys_b button posts to LibPriority.aspx.
                if (LayUtil.GetAttribute(child, "hide") == "true")
                {
                    continue;
                }

                if (child.Name == "sys_button1")
                {
                    ImageButton btn = new ImageButton();
                    btn.ImageUrl = child.GetAttribute("image");
                    btn.ToolTip = LayUtil.RplTm(Application,child.GetAttribute("imagealt"));
                    btn.AlternateText = LayUtil.RplTm(Application,child.GetAttribute("imagealt"));

                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = child.GetAttribute("top") + "px";
                    btn.Style["Left"] = child.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(btn);

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }
                }
                else
                {
                    ImageButton btn = new ImageButton();
                    btn.ImageUrl = child.GetAttribute("image");
                    btn.PostBackUrl = "LibPriority.aspx";
                    btn.ToolTip = LayUtil.RplTm(Application,child.GetAttribute("imagealt"));
                    btn.AlternateText = LayUtil.RplTm(Application,child.GetAttribute("imagealt"));

                    btn.Style["cursor"] = "hand";
                    btn.Style["Top"] = child.GetAttribute("top") + "px";
                    btn.Style["Left"] = child.GetAttribute("left") + "px";
                    btn.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(btn);

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        btn.Focus();
                    }
                }
            }
            else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
            {
                // The auto-resolve and auto-escalation assignee fields show a disabled text box
                // plus a picker link; the value is chosen in the browser and not typed.
                if (child.InnerText == "sys_autoresolve_assignto" ||
                    child.InnerText == "sys_autores_assignto" ||
                    child.InnerText == "sys_autoesc1_assignto" ||
                    child.InnerText == "sys_autoesc2_assignto" ||
                    child.InnerText == "sys_autoesc3_assignto")
                {
                    TextBox tb = new TextBox();
                    tb.Text = strControlValue;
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
                    ctrlRoot.Controls.Add(tb);

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }
                    HyperLink hlsys = new HyperLink();
                    // ClientID is read after the text box has been added to the page, so it
                    // includes the naming-container prefix that the client script needs to find
                    // the box.
                    hlsys.NavigateUrl = "javascript:selectuser('" + tb.ClientID + "','sys_requesttype_id');";
                    hlsys.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hlsys.ToolTip = "Select " + Application["appuserterm"];

                    hlsys.ID = "hl" + child.Name;
                    hlsys.Style["Top"] = child.GetAttribute("top") + "px";
                     // The picker icon sits right of the text box: left 100, width 150 and
                     // LayUtil.PixelSpace give 250 plus PixelSpace. int.Parse throws when the left
                     // attribute is not numeric.
                     hlsys.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                    hlsys.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(hlsys);
                }
                else if (
                    child.InnerText == "sys_autoresolve_assigntogroup" ||
                    child.InnerText == "sys_autoesc1_assigntogroup" ||
                    child.InnerText == "sys_autoesc2_assigntogroup" ||
                    child.InnerText == "sys_autoesc3_assigntogroup" ||
                    child.InnerText == "sys_autores_assigntogroup")
                {
                    TextBox tb = new TextBox();
                    tb.Text = strControlValue;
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
                    ctrlRoot.Controls.Add(tb);

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }
                    HyperLink hlsys = new HyperLink();
                    // Same layout as the assignee picker, but it opens the analyst group selector.
                    hlsys.NavigateUrl = "javascript:selectanalgroup('" + tb.ClientID + "','sys_requesttype_id');";
                    hlsys.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hlsys.ToolTip = "Select " + Application["appuserterm"] + " Group";

                    hlsys.ID = "hl" + child.Name;
                    hlsys.Style["Top"] = child.GetAttribute("top") + "px";
                     hlsys.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                    hlsys.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(hlsys);
                }
                else if (child.InnerText == "sys_allowedit")
                {
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                        strWidth = LayUtil.DDDefWidth;
                    dd.Width = new Unit(strWidth + "px");
                    strStyleDynamic.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    string strZ = "20000";
                    string strTop = child.GetAttribute("top");
                    int intTop = 0;
                    if (int.TryParse(strTop, out intTop))
                    {
                        strZ = (20000 - intTop).ToString();
                    }

                    dd.Style["Z-Index"] = strZ;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    // Fixed choices: "No" with value "0" and "Yes" with value "1".
                    DropDownItem yesItem = new DropDownItem("No", "0");
                    dd.Items.Add(yesItem);

                    yesItem = new DropDownItem("Yes", "1");
                    dd.Items.Add(yesItem);

                    // An empty value selects "No".
                    if (strControlValue == "")
                    {
                        strControlValue = "0";
                    }

                    dd.SelectedValue = strControlValue;
                    
                    ctrlRoot.Controls.Add(dd);

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else
                {
                    // Any other sys_ element becomes an editable text box at its layout position.
                    TextBox tb = new TextBox();
                    tb.Text = strControlValue;
                    tb.ID = "text" + child.Name;

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = short.Parse(child.GetAttribute("tabindex"));
                    }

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
                    ctrlRoot.Controls.Add(tb);

                    if (child.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }
                }
            }



        }
        strStyleDynamic.AppendLine("</style>");
        // The style block is written even when no drop-down added CSS.
        StyleArea.InnerHtml = strStyleDynamic.ToString();
    }

    /// <summary>
    /// Adds or updates the grid column keyed by the element's field name. A new column gets its
    /// header text and alignment classes from the element; both new and existing columns then get a
    /// fresh cell template and width. If the layout lists the same field twice, the later element's
    /// template and width win.
    /// </summary>
    private void AddColumn(XmlElement node, WebDataGrid dgResult)
    {
        string colName = node.InnerText;
        //find if column exist in the grid, add if not exist

        TemplateDataField col = (TemplateDataField)dgResult.Columns[colName];
        if (col == null)
        {
            TemplateDataField fld = new TemplateDataField();
            fld.Key = colName;
            fld.Header.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
            string strAlign = LayUtil.GetAttribute(node, "align");
            string strHAlign = LayUtil.GetAttribute(node, "headingalign");

            // Anything other than "left" or "right", including a missing align attribute, gives
            // centred cells; the header alignment follows the same rule.
            string strClass = "Col_Center";
            if (strAlign == "left")
            {
                strClass = "Col_Left";
            }
            else if (strAlign == "right")
            {
                strClass = "Col_Right";
            }

            fld.CssClass = strClass;

            string strHeaderClass = "Col_Center";
            if (strHAlign == "left")
            {
                strHeaderClass = "Col_Left";
            }
            else if (strHAlign == "right")
            {
                strHeaderClass = "Col_Right";
            }

            fld.Header.CssClass = strHeaderClass;
            dgResult.Columns.Add(fld);
        }

        // Fetched again so that the template and width below are applied whether the column was
        // just created or already existed.
        col = (TemplateDataField)dgResult.Columns[colName];
        // Each column gets its own RequestCell, which holds the layout element that decides how
        // the cell is drawn.
        col.ItemTemplate = new RequestCell(this, node);

        string strWidth = LayUtil.GetAttribute(node, "width");
        // A numeric width such as "120" gives a 120-pixel column; anything else falls back to 50
        // pixels.
        if (LayUtil.IsNumeric(strWidth))
            col.Width = new Unit(int.Parse(strWidth));
        else
            col.Width = new Unit(50);
    }

    /// <summary>
    /// Cell template created once per column and instantiated once per row. It reads the row's
    /// DataRowView from the Infragistics template container and draws labels styled with the column
    /// element's font attributes, and it calls back into the page for the class and type lookups.
    /// </summary>
    private class RequestCell : ITemplate
    {
        QukInfoSiteReq ParentPage;
        private XmlElement node;
        public RequestCell(QukInfoSiteReq pPage, XmlElement child)
        {
            ParentPage = pPage;
            node = child;
        }
        public void InstantiateIn(Control container)
        {
            string controlType = node.Name;

            // Only elements whose names start with "field" produce content; cells of any other
            // column type stay empty.
            if (controlType.Length >= 5 && controlType.Substring(0, 5).ToLower() == "field")
            {
                if (node.InnerText == "sys_request_id")
                {
                    Label label = new Label();
                    // Cell values are HTML-encoded after LayUtil.RplTm, so markup stored in a
                    // request is shown as text.
                    label.Text = HttpUtility.HtmlEncode(LayUtil.RplTm(ParentPage.Application, ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))[node.InnerText].ToString()));
                    
                    label.Font.Name = node.GetAttribute("font-family");
                    label.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    label.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    label.ID = "lb" + node.Name;

                    container.Controls.Add(label);

                    string strSpawnCount = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))["spawncount"].ToString();
                    string strLinkCount = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))["linkcount"].ToString();
                    string strSpawnChk = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))["sys_requestparent_id"].ToString();

                    // The request id is followed by at most one marker, checked in order: "SP"
                    // when spawncount is positive, else "LNK" when linkcount is positive, else for
                    // a request with a parent id "sp" when sys_requestlinktype is "1" and "lnk"
                    // otherwise.
                    if (LayUtil.IsNumeric(strSpawnCount) && int.Parse(strSpawnCount) > 0)
                    {
                        Label label2 = new Label();
                        label2.Text = "SP";
                        label2.Font.Name = node.GetAttribute("font-family");
                        label2.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        label2.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        
                        label2.ID = "hl" + node.Name;
                        
                        container.Controls.Add(label2);
                    }
                    else if (LayUtil.IsNumeric(strLinkCount) && int.Parse(strLinkCount) > 0)
                    {
                        Label label2 = new Label();
                        label2.Text = "LNK";
                        label2.Font.Name = node.GetAttribute("font-family");
                        label2.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        label2.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        
                        label2.ID = "hl" + node.Name;
                      
                        container.Controls.Add(label2);
                    }
                    else if (strSpawnChk != "")
                    {
                        string strLinkType = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))["sys_requestlinktype"].ToString();
                        if (strLinkType == "1")
                        {
                            Label label2 = new Label();
                            label2.Text = "sp";
                            label2.Font.Name = node.GetAttribute("font-family");
                            label2.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                            label2.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                            label2.ID = "hl" + node.Name;
                            
                            container.Controls.Add(label2);
                        }
                        else
                        {
                            Label label2 = new Label();
                            label2.Text = "lnk";
                            label2.Font.Name = node.GetAttribute("font-family");
                            label2.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                            label2.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                            label2.ID = "hl" + node.Name;
                            
                            container.Controls.Add(label2);
                        }
                    }
                }
                else if (node.InnerText == "sys_requeststatus")
                {
                    Label label = new Label();
                    label.Text = HttpUtility.HtmlEncode(LayUtil.RplTm(ParentPage.Application, ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))[node.InnerText].ToString()));
                    label.Font.Name = node.GetAttribute("font-family");
                    label.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    label.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    label.ID = "hl" + node.Name;

                    container.Controls.Add(label);

                    string strReqStatus = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))["sys_requeststatus"].ToString();
                    // A numeric status above 0 shows the row's "status" text in place of the raw
                    // value; 0, negative or non-numeric values show "Closed".
                    if (LayUtil.IsNumeric(strReqStatus) && int.Parse(strReqStatus) > 0)
                    {
                        label.Text = HttpUtility.HtmlEncode(((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))["status"].ToString());
                    }
                    else
                    {
                        label.Text = "Closed";
                    }
                }
                else if (node.InnerText == "sys_assignedto")
                {
                    string sys_assignedto = ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))["sys_assignedto"].ToString();
                    // Unassigned requests get an empty cell.
                    if (sys_assignedto == "")
                    {
                        //no need to show anything
                    }
                    else
                    {
                        Label label = new Label();
                        label.Text = HttpUtility.HtmlEncode(LayUtil.RplTm(ParentPage.Application, ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))[node.InnerText].ToString()));
                        label.Font.Name = node.GetAttribute("font-family");
                        label.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        label.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        label.ID = "hl" + node.Name;

                        container.Controls.Add(label);
                    }
                }
                else if (node.InnerText == "sys_requestclass_id")
                {
                    Label label = new Label();
                    label.Text = HttpUtility.HtmlEncode(ParentPage.GetReqClassDesc(((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))[node.InnerText].ToString()));
                    label.Font.Name = node.GetAttribute("font-family");
                    label.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    label.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    label.ID = "hl" + node.Name;

                    container.Controls.Add(label);
                }
                else if (node.InnerText == "sys_requesttype_id")
                {
                    Label label = new Label();
                    // With the setting "apptruncatereqtype" set to "true" the type id is shortened
                    // by its parent prefix; otherwise it goes through GetReqClassDesc, which
                    // returns the value unchanged unless it equals a request class id.
                    if (SysDA.GetSettingValue("apptruncatereqtype", ParentPage.Application) == "true")
                    {
                        label.Text = HttpUtility.HtmlEncode(ParentPage.GetReqTypeShort(((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))[node.InnerText].ToString()));
                    }
                    else
                    {
                        label.Text = HttpUtility.HtmlEncode(ParentPage.GetReqClassDesc(((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))[node.InnerText].ToString()));
                    }
                    label.Font.Name = node.GetAttribute("font-family");
                    label.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    label.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    label.ID = "hl" + node.Name;

                    container.Controls.Add(label);
                }
                else
                {
                    Label label = new Label();
                    label.Text = HttpUtility.HtmlEncode(LayUtil.RplTm(ParentPage.Application, ((System.Data.DataRowView)(((Infragistics.Web.UI.TemplateContainer)(container)).DataItem))[node.InnerText].ToString()));
                    label.Font.Name = node.GetAttribute("font-family");
                    label.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    label.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    label.ID = "hl" + node.Name;

                    container.Controls.Add(label);
                }
            }
        }
    }
    /// <summary>
    /// Returns the description for a request class id, falling back to the id itself when it is
    /// unknown. The cache is filled from LibReqClassBR on the first call; Hashtable.Add throws if
    /// the list holds a duplicate id.
    /// </summary>
    private string GetReqClassDesc(string strReqClassId)
    {
        if (htReqClass == null)
        {
            htReqClass = new System.Collections.Hashtable();
            DataSet ds = LibReqClassBR.GetReqClassList();
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    htReqClass.Add(row["sys_requestclass_id"].ToString(), row["sys_requestclass_desc"].ToString());
                }
            }
        }
        if(htReqClass[strReqClassId] != null)
        {
            return htReqClass[strReqClassId].ToString();
        }
        return strReqClassId;
    }

    /// <summary>
    /// Strips the parent type id and one separator character from a type id. Example: type "HW-PRN"
    /// with parent "HW" gives Substring(3), which is "PRN". Types without a parent, or missing from
    /// the cache, come back unchanged.
    /// </summary>
    private string GetReqTypeShort(string strReqType)
    {
        if (htReqType == null)
        {
            htReqType = new System.Collections.Hashtable();
            DataSet ds = LibReqTypeDA.GetReqTypeInfo("");
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Assignment through the indexer lets a repeated type id overwrite the earlier
                    // entry instead of throwing.
                    htReqType[row["sys_requesttype_id"].ToString()] = row["sys_requesttypeparent_id"].ToString();
                }
            }
        }
        if (htReqType[strReqType] != null && htReqType[strReqType].ToString() != "")
        {
            string strParentId = htReqType[strReqType].ToString();
            // Substring throws when the type id is not longer than its parent id, because the
            // start index would lie past the end of the string.
            return strReqType.Substring(strParentId.Length + 1);
        }
        return strReqType;
    }
}
