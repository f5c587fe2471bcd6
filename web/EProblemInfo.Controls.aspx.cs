/*
 * Builds the problem record's edit form at run time from an XML layout. Each child of xmlForm's
 * root element becomes an absolutely positioned control in phCtrls. The control kind is chosen by
 * the element name's prefix and, for "sys_" elements, by the column named in the node text. Values
 * come from GetValue, column types and sizes from htCols and htColSize, and
 * ViewState["sys_problem_id"] separates a stored record from a new one. As it goes, LoadCtrl fills
 * hidden key fields on first load, collects drop-down CSS into StyleArea, writes a script of
 * parallel control arrays into txtArray, and wires toolbar buttons, request type drop-downs and
 * the tab to the page's handlers. The controls are created in code, so their posted values and
 * events reach the page only on requests where LoadCtrl builds them again.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using System.Text;
using System.Data;

using Telerik.Web.UI;

public partial class EProblemInfo : System.Web.UI.Page
{
    /// <summary>
    /// Builds every control of the page from the children of the layout root, in document order.
    /// Alongside the controls it collects two scripts. One is a CSS block for drop-down fonts. The
    /// other is a set of parallel JavaScript arrays that client code uses to find each data control
    /// by column name, client ID and kind.
    /// </summary>
    private void LoadCtrl()
    {
        // Every generated control is added to this placeholder. Positions come from the layout's
        // top and left attributes, which assume a single absolutely positioned container.
        System.Web.UI.Control panelCtrl = this.phCtrls;
        // The four arrays declared here share one index, nLen. An entry at position n in
        // arrCtrlID, arrClientID and arrCtrlType describes the same control. arrCtrlSize is only
        // filled for HTML editors, so it has gaps at the other indexes.
        sbTxt = new StringBuilder();
        // Each declaration is appended with no line break, so the finished script is one long line
        // of statements. Every later append keeps that form and ends with a semicolon, which keeps
        // the script valid when it is joined together. sbTxt is replaced here on each call, so
        // arrays from an earlier build never leak into this one.
        sbTxt.Append("var arrCtrlID = new Array();");
        sbTxt.Append("var arrClientID = new Array();");
        sbTxt.Append("var arrCtrlType = new Array();");
        sbTxt.Append("var arrCtrlSize = new Array();");

        // Drop-down branches append their font CSS here. The block is closed and written into
        // StyleArea after the loop, so every branch must append only complete rules.
        System.Text.StringBuilder sb = new System.Text.StringBuilder("<style type=\"text/css\">");

        // This counter numbers the request type drop-downs in layout order, starting at 1. It
        // makes each one's ID unique and is stored in its Index attribute, so the first is
        // "ddsys_requesttype_id1", the second "ddsys_requesttype_id2".
        int nCntDDReqTy = 1;

        // The node's element name picks the control kind, and its inner text names the data
        // column. Prefixes are tested in a fixed order. "fieldc" is tested inside "field", and
        // "sys_b" before "sys_", so a toolbar button is never treated as a data field.
        foreach (System.Xml.XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // The value of the column named by the node's text. It is read once per node and used
            // by whichever branch builds the control.
            string strValue = GetValue(node.InnerText);

            // get new request details
            if (!IsPostBack)
            {
                // The comparison uses the column name in the node text, not the element name, so
                // several layout elements bound to the same column all write the same hidden
                // field.
                string nodeCtrlID = node.InnerText;
                // These assignments run only on the first load. On a postback the hidden fields
                // keep whatever the browser sent back, which may include values that client
                // pop-ups wrote into them. The branches below then read them back, for example
                // sys_solution_idH for the solution text box and sys_requesttype_idH for the
                // single request type box.
                if (nodeCtrlID == "sys_siteid")
                {
                    // A layout with no sys_siteid element leaves this hidden field untouched, so
                    // it holds whatever the markup or view state gave it.
                    this.sys_siteidH.Text = strValue;
                }
                else if (nodeCtrlID == "sys_solution_id")
                {
                    this.sys_solution_idH.Text = strValue;
                }
                else if (nodeCtrlID == "sys_requesttype_id")
                {
                    // The request type hidden field is the source of the single request type text
                    // box on postback. The drop-down path further down reads strValue instead.
                    this.sys_requesttype_idH.Text = strValue;
                }
                else if (nodeCtrlID == "sys_assignedto")
                {
                    this.sys_assignedtoH.Text = strValue;
                }
                else if (nodeCtrlID == "sys_loggedby")
                {
                    this.sys_loggedbyH.Text = strValue;
                }
                else if (nodeCtrlID == "sys_assignedtoanalgroup")
                {
                    this.sys_assignedtoanalgroupH.Text = strValue;
                }
            }

            // A tab element only produces a control when bShowTab is set; otherwise the node is
            // skipped without output.
            if (node.Name == "tab")
            {
                // bShowTab is a page field set before LoadCtrl runs. When it is false, the tab,
                // its resize extender, textTabCIdH and AddTabs are all skipped together.
                if (bShowTab)
                {
                    // View state is turned off and the tab collection cleared because AddTabs
                    // fills the tabs again on every request.
                    Infragistics.Web.UI.LayoutControls.WebTab webTab1 = new Infragistics.Web.UI.LayoutControls.WebTab();
                    webTab1.Tabs.Clear();
                    webTab1.EnableViewState = false;
                    string strWidth = node.GetAttribute("width");
                    string strHeight = node.GetAttribute("height");
                    // A non-numeric width or height falls back to 200 by 100 pixels, so an
                    // incomplete layout still renders a visible tab.
                    if (LayUtil.IsNumeric(strWidth))
                    {
                        // The attribute is numeric here, so a width of "600" becomes the unit
                        // string "600px". The height below works the same way.
                        webTab1.Width = new Unit(strWidth + "px");
                    }
                    else
                    {
                        webTab1.Width = new Unit("200px");
                    }
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        webTab1.Height = new Unit(strHeight + "px");
                    }
                    else
                    {
                        webTab1.Height = new Unit("100px");
                    }
                    // The final pixel height is kept as text for later use. For a height attribute
                    // of "350" it holds "350".
                    strTabHeight = webTab1.Height.Value.ToString();
                    // The caption attribute is used only as a hover tooltip for the whole tab
                    // control. It is not used as the title of any tab item.
                    webTab1.ToolTip = node.GetAttribute("caption");
                    webTab1.Font.Name = node.GetAttribute("font-family");
                    // The font size is built from the attribute text plus "px", so a font-size of
                    // "12" gives a 12-pixel font. The same pattern is repeated for every control
                    // kind below.
                    webTab1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    // Top and left are copied as text without a numeric check. Whatever the layout
                    // holds goes straight into the inline CSS.
                    webTab1.Style["Top"] = node.GetAttribute("top") + "px";
                    webTab1.Style["Left"] = node.GetAttribute("left") + "px";
                    webTab1.Style["Position"] = "absolute";
                    // The colour attribute is turned into a Color by LayUtil.GetColorFrmStr. Every
                    // branch below uses the same helper, so every control reads colours in the
                    // same format.
                    webTab1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    // Only the layout node with tabindex "1" takes initial focus. If several nodes
                    // carry it, the last Focus call in this loop decides.
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        webTab1.Focus();
                    }
                    // The fixed ID is the one the resizing extender targets. Renaming it would
                    // detach the resize handle.
                    webTab1.ID = "tabMain";
                    // Overlapping tabs are turned on for the look of the tab strip. This setting
                    // does not affect how tabs are filled or moved.
                    webTab1.EnableOverlappingTabs = true;
                    // Users cannot drag tabs, yet a tab move still posts back and raises
                    // tab_TabItemsMoved. A move started by code therefore still reaches the
                    // server.
                    webTab1.TabMoving.Enabled = false;
                    webTab1.AutoPostBackFlags.TabMoved = Infragistics.Web.UI.AutoPostBackFlag.On;
                    // The handler is attached each time the tab is built. A control created in
                    // code carries no event wiring from one request to the next, so the
                    // tab_TabItemsMoved postback only lands when this line runs again.
                    webTab1.TabItemsMoved += new Infragistics.Web.UI.LayoutControls.TabItemsMovedEventHandler(this.tab_TabItemsMoved);

                    // The resizing extender is a separate control that attaches to its target by
                    // ID. It therefore needs no reference to webTab1, only the same "tabMain"
                    // string.
                    Infragistics.WebUI.WebResizingExtender r1 = new Infragistics.WebUI.WebResizingExtender();
                    r1.TargetControlID = "tabMain";
                    // These two client functions must exist on the page; the extender calls them
                    // by name while resizing and after it.
                    r1.OnClientResize = "myResizeFnc";
                    r1.OnClientResizing = "myResizingFnc";
                    // "hand0" is the CSS class given to the resize grip. The stylesheet supplies
                    // its look.
                    r1.HandleClass = "hand0";

                    // The tab and its extender are added next to each other in the same
                    // placeholder. This lets the extender's TargetControlID find the tab within
                    // the same naming container.
                    panelCtrl.Controls.Add(webTab1);
                    panelCtrl.Controls.Add(r1);
                    // The client ID is only known once the tab is added to the placeholder. That
                    // is why it is read after the Add calls and stored for scripts.
                    this.textTabCIdH.Text = webTab1.ClientID;
                    // AddTabs runs last, after the tab is in the control tree and its client ID
                    // has been saved. Tab items are therefore created under a tab that is already
                    // placed on the page.
                    AddTabs(webTab1);
                }
            }
            //label control
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "label")
            {
                // Any element whose name starts with "label", such as "label3", makes a static
                // text label. The node text is the caption itself, not a column name, even though
                // strValue was already looked up for it.
                System.Web.UI.WebControls.Label lbl1 = new System.Web.UI.WebControls.Label();
                // LayUtil.RplTm is given the application state together with the caption. The
                // label shows the text it returns.
                lbl1.Text = LayUtil.RplTm(Application, node.InnerText);
                // The ID comes from the element name, so label elements must have distinct names
                // or the page will hold duplicate control IDs.
                lbl1.ID = "lb" + node.Name;
                lbl1.Style["Top"] = node.GetAttribute("top") + "px";
                lbl1.Style["Left"] = node.GetAttribute("left") + "px";
                lbl1.Style["Position"] = "absolute";
                lbl1.Font.Name = node.GetAttribute("font-family");
                lbl1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                lbl1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                // Only the exact text "true" makes the label bold. Any other value, or a missing
                // attribute, leaves normal weight.
                if (node.GetAttribute("font-bold") == "true")
                {
                    lbl1.Font.Bold = true;
                }
                panelCtrl.Controls.Add(lbl1);
                // Focus is requested after the label joins the placeholder. The tabindex "1" check
                // is a plain string compare, so "01" does not match.
                if (node.GetAttribute("tabindex") == "1")
                {
                    lbl1.Focus();
                }
            }
            //readonlyfield control
            else if (node.Name.Length >= 13 && node.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                // A readonlyfield shows the record's value as plain text in a Label. It posts
                // nothing back and is not added to the script arrays, so client code cannot find
                // it by column name.
                System.Web.UI.WebControls.Label lbl1 = new System.Web.UI.WebControls.Label();
                // The status column is the only one that is translated through htStatus. That
                // table is keyed by the stored status value, and its entries give the text to
                // display.
                if (node.InnerText == "sys_problem_status" )
                {
                    // Without a saved problem ID the record is new and the status shows blank. For
                    // an existing record, a status code missing from htStatus is shown as
                    // "Closed".
                    if ((ViewState["sys_problem_id"] != null) && (ViewState["sys_problem_id"].ToString() != "" ) )
                    {
                        if (htStatus[strValue] != null)
                        {
                            // For a stored value of "2", the label shows whatever htStatus["2"]
                            // holds. The lookup and the display both use the raw value as it came
                            // back from GetValue.
                            lbl1.Text = htStatus[strValue].ToString();
                        }
                        else
                        {
                            lbl1.Text = "Closed";
                        }                       
                    }
                    else
                    {
                        lbl1.Text = "";              
                    }
                }
                else if (node.InnerText == "sys_problem_24mins" || node.InnerText == "sys_problem_hdmins")
                {
                    // The duration columns hold a count of minutes. RequestDA.Mins2Time formats
                    // that count using the "statsdurationdisplay" setting, which is read again for
                    // each such node.
                    string strDurationSetting = SysDA.GetSettingValue("statsdurationdisplay", Application);
                    lbl1.Text = RequestDA.Mins2Time(strValue,strDurationSetting);
                }
                else if (node.InnerText == "sys_forename")
                {
                    string strTabNameAttr = node.GetAttribute("displaytable");
                    string strTableLinkAttr = node.GetAttribute("displaytablelink");
                    string strMasterTableLink = node.GetAttribute("mastertablelink");
                    string strUserTable = node.InnerText;
                    // The user's name can come from either of the two joined user rows. Only when
                    // displaytable is "user" does mastertablelink choose one: "sys_assignedto"
                    // reads "assignedto_forename" and "sys_loggedby" reads "loggedby_forename".
                    // Any other combination reads "sys_forename" itself.
                    if (strTabNameAttr == "user")
                    {
                        if (strMasterTableLink == "sys_assignedto")
                        {
                            strUserTable = "assignedto_forename";
                        }
                        else if (strMasterTableLink == "sys_loggedby")
                        {
                            strUserTable = "loggedby_forename";
                        }
                    }
                    // This second GetValue call reads the joined column chosen above. The strValue
                    // read at the top of the loop is not used in this branch.
                    lbl1.Text = GetValue(strUserTable);
                }
                else if (node.InnerText == "sys_surname")
                {
                    string strTabNameAttr = node.GetAttribute("displaytable");
                    string strTableLinkAttr = node.GetAttribute("displaytablelink");
                    string strMasterTableLink = node.GetAttribute("mastertablelink");
                    string strUserTable = node.InnerText;
                    // Surnames follow the same rule as forenames. For example, mastertablelink
                    // "sys_loggedby" reads "loggedby_surname".
                    if (strTabNameAttr == "user")
                    {
                        if (strMasterTableLink == "sys_assignedto")
                        {
                            strUserTable = "assignedto_surname";
                        }
                        else if (strMasterTableLink == "sys_loggedby")
                        {
                            strUserTable = "loggedby_surname";
                        }
                    }
                    lbl1.Text = GetValue(strUserTable);
                }
                else
                {
                    // Any other read-only column shows its stored text unchanged. There is no
                    // formatting for dates or numbers on this path.
                    lbl1.Text = strValue;
                }
                
                // The styling here matches the label branch, except that font-bold is not read. A
                // readonlyfield is therefore never shown in bold.
                lbl1.ID = "lb" + node.Name;
                lbl1.Style["Top"] = node.GetAttribute("top") + "px";
                lbl1.Style["Left"] = node.GetAttribute("left") + "px";
                lbl1.Style["Position"] = "absolute";
                lbl1.Font.Name = node.GetAttribute("font-family");
                lbl1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                lbl1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                panelCtrl.Controls.Add(lbl1);
                if (node.GetAttribute("tabindex") == "1")
                {
                    lbl1.Focus();
                }            
            }
            //hyperlink control
            else if (node.Name.Length >= 9 && node.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                // Hyperlinks are built from the layout alone. They are not added to the script
                // arrays and hold no record value, apart from what RplDataVal puts into the URL.
                HyperLink hyp1 = new HyperLink();
                // The target attribute is copied as written. An empty value leaves the HyperLink's
                // Target empty, so the link opens in the same window.
                hyp1.Target = node.GetAttribute("target");
                // The URL attribute may contain placeholders that RplDataVal fills from
                // dsOldValue, the record's stored values, so links can carry the record's own
                // data.
                hyp1.NavigateUrl = LayUtil.RplDataVal(node.GetAttribute("url"), dsOldValue);
                // A non-empty image attribute turns the link into an image link. Its alt text
                // becomes the tooltip, and the font and colour attributes are then ignored.
                if (node.GetAttribute("image") != "")
                {
                    // With an image set, the node text is not used at all. Only the image URL and
                    // the translated alt text describe the link.
                    hyp1.ImageUrl = node.GetAttribute("image");
                    hyp1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                }
                else
                {
                    hyp1.Text = LayUtil.RplTm(Application, node.InnerText);
                    hyp1.Font.Name = node.GetAttribute("font-family");
                    hyp1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hyp1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                }
                // The ID is "hl" followed by the element name, so "hyperlink2" becomes
                // "hlhyperlink2". Two elements with the same name would clash.
                hyp1.ID = "hl" + node.Name;
                // Tab index is only set when the attribute is numeric. Int16.Parse still throws
                // for a numeric value outside the Int16 range.
                if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                {
                    hyp1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                }
                hyp1.Style["Top"] = node.GetAttribute("top") + "px";
                hyp1.Style["Left"] = node.GetAttribute("left") + "px";
                hyp1.Style["Position"] = "absolute";
                panelCtrl.Controls.Add(hyp1);
                if (node.GetAttribute("tabindex") == "1")
                {
                    hyp1.Focus();
                }
            }
            //field control
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "field")
            {
                //direactivedropdown
                if (node.Name.Length >= 6 && node.Name.Substring(0, 6).ToLower() == "fieldc")
                {                    
                    Infragistics.Web.UI.ListControls.WebDropDown ddl1 = new Infragistics.Web.UI.ListControls.WebDropDown();
                    // The drop-down's ID prefixes the element name with "dd", so "fieldc5" becomes
                    // "ddfieldc5". It is the element name, not the column, that must be unique.
                    ddl1.ID = "dd" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ddl1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWIn = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWIn))
                    {
                        // LayUtil.DDDefWidth is a text width used when the layout gives none. It
                        // is joined with "px" the same way as a width from the layout.
                        strWIn = LayUtil.DDDefWidth;
                    }
                    ddl1.Width = new Unit(strWIn + "px");
                    ddl1.Style["Top"] = node.GetAttribute("top") + "px";
                    ddl1.Style["Left"] = node.GetAttribute("left") + "px";
                    ddl1.Style["Position"] = "absolute";
                    // Drop-downs stack higher the nearer they are to the top of the form, with
                    // z-index 20000 minus the top position. A drop-down at top 120 gets 19880, one
                    // at top 300 gets 19700, so an open list overlaps the fields below it. A
                    // non-numeric top keeps 20000.
                    string strZIndex = "20000";
                    string strTop = node.GetAttribute("top");
                    int nT = 0;
                    if (Int32.TryParse(strTop, out nT))
                    {
                        strZIndex = (20000 - nT).ToString();
                    }
                    ddl1.Style["Z-Index"] = strZIndex; 
                    // LayUtil.DropDownMaxHeight limits how tall the open list can grow before it
                    // scrolls.
                    ddl1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    // The open list starts at zero height and is capped by
                    // LayUtil.DropDownMaxHeight.
                    ddl1.DropDownContainerHeight = new Unit("0px");
                    ddl1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    // Web drop-downs take their font from CSS emitted per control rather than from
                    // Font properties, so the rule goes into the shared style block.
                    sb.Append(LayUtil.GetDropDownFontCss(ddl1, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));
                    ddl1.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    ddl1.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    // A field the layout marks "userreq" gets no empty choice; any other field can
                    // be left blank.
                    bool bDDAllowNull = false;
                    if (node.GetAttribute("userreq") != "true")
                    {
                        bDDAllowNull = true;
                    }
                    // The choices come from the node's "values" attribute, not from a database
                    // table. SetDropDown builds the items and adds the empty choice when
                    // bDDAllowNull is true.
                    SetDropDown(ddl1, node.GetAttribute("values"), bDDAllowNull);
                    // An empty value leaves the default selection from SetDropDown in place
                    // instead of selecting a missing item.
                    if (strValue != "")
                    {
                        // The stored value is selected after the items exist. If it matches no
                        // item, the drop-down's own behaviour decides what shows.
                        ddl1.SelectedValue = strValue;
                    }
                    // The drop-down is added to the placeholder before its ClientID is read for
                    // the script below. This keeps the recorded ID the same as the one rendered.
                    panelCtrl.Controls.Add(ddl1);


                    //javascript
                    sbTxt.Append("arrCtrlID[");
                    // For a column at nLen 2, the three statements emit arrCtrlID[2]='<column>';
                    // arrClientID[2]='<client id>'; arrCtrlType[2]='DD'. The column and the client
                    // ID are written between single quotes exactly as they are.
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");

                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(ddl1.ClientID);
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    // nLen is advanced only after all three arrays are written, so one index
                    // covers one control. It is a page field and is not reset in this method.
                    nLen++;

                    // A read-only drop-down is disabled, so its value is not posted back.
                    if (UserReadOnly(node))
                    {
                        ddl1.Enabled = false;
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        ddl1.Focus();
                    }

                    

                   //end of javascript
                }
                //htmleditorrequest and normal text editor
                else if (htCols[node.InnerText] != null)
                {
                    // Inside the field branch, the column must be listed in htCols. Nodes whose
                    // column is missing there produce no control and no script entry.
                    if (node.GetAttribute("htmleditor") == "true")
                    {
                        // HTML editing is chosen by the "htmleditor" attribute, not by the column
                        // type.
                        RadEditor Editor01 = LayUtil.CreateHTMLEditor(this.Page, node);
                        // The stored value becomes the editor content as it is, so HTML held in
                        // the column is shown formatted.
                        Editor01.Content = strValue;
                        // javascript function for keyboard event of html editor
                        Editor01.OnClientCommandExecuting = "OnClientCommandExecuting";
                        // The editor is wrapped in an absolutely positioned div, which carries the
                        // layout's top and left.
                        HtmlGenericControl div1 = new HtmlGenericControl("div");
                        div1.Style["Top"] = node.GetAttribute("top") + "px";
                        div1.Style["Left"] = node.GetAttribute("left") + "px";
                        div1.Style["Position"] = "absolute";
                        // The editor sits in the div and the div sits in the placeholder.
                        // Editor01.ClientID is read only after both Add calls, so it includes the
                        // container prefixes.
                        div1.Controls.Add(Editor01);
                        panelCtrl.Controls.Add(div1);

                        //javascript
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(Editor01.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("HTML");
                        sbTxt.Append("';");

                        // The column size goes to arrCtrlSize so client code can limit the editor
                        // content. A plain text box gets the same limit through MaxLength instead.
                        sbTxt.Append("arrCtrlSize[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        // The column is expected in htColSize as well as htCols, because ToString
                        // is called on the lookup result. The size is written as a quoted string,
                        // such as '4000'.
                        sbTxt.Append(htColSize[node.InnerText].ToString());
                        sbTxt.Append("';");
                        // After this increment the editor's index has entries in all four arrays.
                        // Text boxes and drop-downs leave arrCtrlSize empty at their indexes.
                        nLen++;

                        if (UserReadOnly(node))
                        {
                            Editor01.Enabled = false;
                        }

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            Editor01.Focus();
                        }
                        //end of javascript
                    }
                    else
                    {
                        // htCols maps the column name to its type name. Only "DateTime" and
                        // "Decimal" change the control built below; every other type gets a text
                        // box.
                        String sDbColType = htCols[node.InnerText].ToString();
                        // The type name matches the text form of the column's .NET type, so only a
                        // "DateTime" column becomes a date picker.
                        if (sDbColType == "DateTime")
                        {
                            //datepicker
                            string sWIn = node.GetAttribute("width");
                            if (!LayUtil.IsNumeric(sWIn))
                            {
                                // LayUtil.DatePickerDefWidth is used as the width text when the
                                // layout gives none or a non-numeric width.
                                sWIn = LayUtil.DatePickerDefWidth;
                            }
                            Infragistics.Web.UI.EditorControls.WebDatePicker webDatePicker = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                            webDatePicker.Width = new Unit(sWIn+"px");
                            // The ID is "datepicker" followed by the element name, so "field12"
                            // becomes "datepickerfield12".
                            webDatePicker.ID = "datepicker" + node.Name;
                            // "g" is the general short date and time pattern of the current
                            // culture, such as 3/14/2024 2:05 PM in en-US.
                            webDatePicker.DisplayModeFormat = "g";
                            webDatePicker.EditModeFormat = "g";
                            // Spin buttons are placed to the left of the date text.
                            webDatePicker.Buttons.SpinButtonsDisplay = Infragistics.Web.UI.EditorControls.ButtonDisplay.OnLeft;
                            // When the "applocaltime" setting is on, the display format comes from
                            // the session's "strculture" value. Only the display format changes;
                            // edit mode keeps "g".
                            if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                            {
                                // Session["strculture"] must be set whenever "applocaltime" is on.
                                // Its text is used directly as the display format pattern, and
                                // ToString fails if the session entry is missing.
                                webDatePicker.DisplayModeFormat = Session["strculture"].ToString(); 
                            }
                            webDatePicker.Font.Name = node.GetAttribute("font-family");
                            webDatePicker.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                            webDatePicker.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                            webDatePicker.Style["Top"] = node.GetAttribute("top") + "px";
                            webDatePicker.Style["Left"] = node.GetAttribute("left") + "px";
                            webDatePicker.Style["Position"] = "absolute";
                            // The calendar opens downward from the picker.
                            webDatePicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                            // A stored date is shown as is. An empty date is filled with the
                            // server's current time only if the node asks for autopopulate.
                            // Otherwise the picker is made nullable so it can stay empty.
                            if (strValue != "")
                            {
                                // DateTime.Parse uses the server's current culture, so the stored
                                // text must be in a form that culture accepts.
                                DateTime dt = DateTime.Parse(strValue);
                                webDatePicker.Value = dt;
                            }
                            else if (node.GetAttribute("autopopulate") == "true")
                            {
                                // The autopopulated time is the server's local clock with no
                                // session offset applied, unlike the problem date further down.
                                DateTime dt = DateTime.Now;
                                webDatePicker.Value = dt;
                            }
                            else
                            {
                                // Nullable is set only on this path. A picker filled from a stored
                                // or autopopulated value keeps the control's default for Nullable.
                                webDatePicker.Nullable = true;
                                webDatePicker.Value = null;
                            }
                            // The date picker is not added to the script arrays, so client code
                            // cannot find date fields through arrCtrlID.
                            panelCtrl.Controls.Add(webDatePicker);
                            

                            if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                            {
                                webDatePicker.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                            }
                            if (node.GetAttribute("tabindex") == "1")
                            {
                                webDatePicker.Focus();
                            }

                            if (UserReadOnly(node))
                            {
                                // ReadOnly is used here rather than Enabled. The user cannot edit
                                // the date, but the control is still in the page.
                                webDatePicker.ReadOnly= true;
                            }
                            //end of datepicker
                        }
                        else
                        {
                            //normal text editor
                            TextBox txt1 = new TextBox();
                            // Text boxes take the "text" prefix, so "field7" becomes "textfield7".
                            // The "datepicker", "dd" and "hl" prefixes keep controls for the same
                            // element name apart.
                            txt1.ID = "text" + node.Name;
                            if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                            {
                                txt1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                            }
                            txt1.Style["Top"] = node.GetAttribute("top") + "px";
                            txt1.Style["Left"] = node.GetAttribute("left") + "px";
                            txt1.Style["Position"] = "absolute";
                            txt1.Font.Name = node.GetAttribute("font-family");
                            txt1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                            txt1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                            string sWIn = node.GetAttribute("width");
                            if (!LayUtil.IsNumeric(sWIn))
                            {
                                // LayUtil.TextDefWidth is the default width for every plain text
                                // box and list in this method.
                                sWIn = LayUtil.TextDefWidth;
                            }
                            txt1.Width = new Unit(sWIn + "px");
                            // A numeric height turns the box into a multi-line text area; without
                            // one it stays single-line.
                            String strHe = node.GetAttribute("height");
                            if (LayUtil.IsNumeric(strHe))
                            {
                                // Only the height switches the mode. A numeric height of "60"
                                // gives a 60-pixel multi-line area, and the same column without a
                                // height stays single-line.
                                txt1.TextMode = TextBoxMode.MultiLine;
                                txt1.Height = new Unit(strHe + "px");
                            }
                            // Decimal columns are shown with two decimals: "3.5" becomes "3.50",
                            // and "12" becomes "12.00".
                            if ((sDbColType == "Decimal") && (LayUtil.IsNumeric(strValue)))
                            {
                                strValue = String.Format("{0:F2}", decimal.Parse(strValue));
                            }
                            txt1.Text = strValue;
                           
                            //txtbox max. length
                            String strColVal = htColSize[node.InnerText].ToString();
                            if (LayUtil.IsNumeric(strColVal))
                            {
                                try
                                {
                                    // A size that IsNumeric accepts but Int32.Parse rejects, such
                                    // as one beyond the Int32 range, ends in the empty catch.
                                    // MaxLength is then left unset, with no error.
                                    txt1.MaxLength = Int32.Parse(strColVal);
                                }
                                catch
                                {
                                }
                            }
                            // The control is added before its ClientID is read below, so the ID
                            // includes the naming container prefix.
                            panelCtrl.Controls.Add(txt1);

                            //javascript
                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(node.InnerText);
                            sbTxt.Append("';");

                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            // The text box client ID is recorded with type "TEXTBOX", and client
                            // code tells kinds apart by that string.
                            sbTxt.Append(txt1.ClientID);
                            sbTxt.Append("';");

                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append("TEXTBOX");
                            sbTxt.Append("';");
                            nLen++;

                            // A read-only text box stays enabled, so its value is still posted
                            // back but cannot be edited.
                            if (UserReadOnly(node))
                            {
                                txt1.ReadOnly = true;
                            }

                            if (node.GetAttribute("tabindex") == "1")
                            {
                                txt1.Focus();
                            }
                            //end of javascript
                            //end of text editor
                        }
                    }
                }
            }
            //image control
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "image")
            {
                // An element whose name starts with "image" shows a plain HTML image. Its node
                // text is the image path, not a column name.
                HtmlImage img1 = new HtmlImage();
                img1.Src = node.InnerText;
                img1.Border = 0;
                // "!important" stops page-wide cursor rules from overriding this image.
                img1.Style["Cursor"] = "auto !important";
                img1.Style["Top"] = node.GetAttribute("top") + "px";
                img1.Style["Left"] = node.GetAttribute("left") + "px";
                img1.Style["Position"] = "absolute";
                // A non-numeric width or height leaves that dimension to the image's own size.
                if (LayUtil.IsNumeric(node.GetAttribute("width")))
                {
                    // Width and height are parsed as whole pixels. A width attribute of "48" sets
                    // the image to 48 pixels wide.
                    img1.Width = Int32.Parse(node.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(node.GetAttribute("height")))
                {
                    img1.Height = Int32.Parse(node.GetAttribute("height"));
                }
                panelCtrl.Controls.Add(img1);
                if (node.GetAttribute("tabindex") == "1")
                {
                    img1.Focus();
                }
            }
            //toolbar buttons
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "sys_b")
            {  
                // A button with hide "true" produces nothing at all. A button with ontab "true" is
                // not placed in the main area by this loop.
                string strHide = LayUtil.GetAttribute(node, "hide");
                if (strHide != "true")
                {
                    string strOnTab = LayUtil.GetAttribute(node, "ontab");
                    if (strOnTab != "true")
                    {                     
                        // Each button is matched by its exact element name. A "sys_b..." name not
                        // listed below produces nothing.
                        if (node.Name == "sys_button3")
                        {
                            string strImg = node.GetAttribute("image");
                            //open req task
                            int nItmCnt = 0;
                            // A new record has an empty problem ID. It shows the plain image with
                            // "(0 items)" and does not query tasks.
                            if (this.ViewState["sys_problem_id"].ToString() != "" )
                            {
                                // ProblemDA.GetProblemTaskCnt is called with the problem ID as
                                // text. The count then feeds both the image choice and the "(n
                                // items)" suffix.
                                nItmCnt = ProblemDA.GetProblemTaskCnt(this.ViewState["sys_problem_id"].ToString());
                                if (nItmCnt > 0)
                                {
                                    // The "hasitemsimage" image replaces the normal one only when
                                    // tasks exist and the attribute is set.
                                    if (node.GetAttribute("hasitemsimage") != "")
                                    {
                                        strImg = node.GetAttribute("hasitemsimage");
                                    }
                                }
                            }

                            ImageButton imgbtn = new ImageButton();
                            // Each toolbar button's ID is "imgbtn" followed by the element name.
                            // __doPostBack(this.name) posts that name back, so the button can be
                            // found again when it is rebuilt.
                            imgbtn.ID = "imgbtn" + node.Name;
                            imgbtn.ImageUrl = strImg;
                            // Users who may change the record get a server round trip.
                            // __doPostBack posts under this button's name so its Click handler
                            // runs, and "return false" stops the image button's own submit so only
                            // one postback happens.
                            if (bAllowChange)
                            {
                                imgbtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                                // sys_button3_Click is attached only for users who may change the
                                // record. For other users, a postback from this button would find
                                // no handler.
                                imgbtn.Click += new ImageClickEventHandler(this.sys_button3_Click);
                            }
                            else
                            {
                                // Other users get CheckAllowed followed by direct navigation to
                                // the task page for this problem. No server event is wired for
                                // them.
                                imgbtn.OnClientClick = "CheckAllowed(this);document.location='UserTask.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "'; return false;";
                            }
                            // The count is added to the tooltip and alt text, so "Tasks" with 3
                            // tasks reads "Tasks (3 items)".
                            imgbtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nItmCnt.ToString() + " items)";
                            imgbtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nItmCnt.ToString() + " items)";
                            imgbtn.Style["cursor"] = "hand";
                            imgbtn.Style["Top"] = node.GetAttribute("top") + "px";
                            imgbtn.Style["Left"] = node.GetAttribute("left") + "px";
                            imgbtn.Style["Position"] = "absolute";
                            panelCtrl.Controls.Add(imgbtn);
                            if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                            {
                                imgbtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                            }
                            if (node.GetAttribute("tabindex") == "1")
                            {
                                imgbtn.Focus();
                            }
                        }
                        else if (node.Name == "sys_button4")
                        {
                            // sys_button4 is built as a HyperLink, not an ImageButton, so it has
                            // no Click event and no bAllowChange check.
                            String strImg = node.GetAttribute("image");
                            HyperLink hyl = new HyperLink();
                            // GetListURL supplies the return target, so this button is a plain
                            // link with no postback.
                            hyl.NavigateUrl = GetListURL();
                            hyl.ImageUrl = strImg;
                            hyl.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                            hyl.Style["cursor"] = "hand";
                            hyl.Style["Top"] = node.GetAttribute("top") + "px";
                            hyl.Style["Left"] = node.GetAttribute("left") + "px";
                            hyl.Style["Position"] = "absolute";
                            panelCtrl.Controls.Add(hyl);
                            if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                            {
                                hyl.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                            }
                            if (node.GetAttribute("tabindex") == "1")
                            {
                                hyl.Focus();
                            }
                        }
                        else if (node.Name == "sys_button6")
                        {
                            string strImg = node.GetAttribute("image");
                            //attachment
                            int nItmCnt = ProblemDA.GetProblemAttchCnt(this.ViewState["sys_problem_id"].ToString());
                            if (nItmCnt > 0)
                            {
                                if (node.GetAttribute("hasitemsimage") != "")
                                {
                                    strImg = node.GetAttribute("hasitemsimage");
                                }
                            }
                            ImageButton imgbtn = new ImageButton();
                            imgbtn.ID = "imgbtn" + node.Name;
                            imgbtn.ImageUrl = strImg;
                            if (bAllowChange)
                            {
                                imgbtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";

                                // sys_button6_Click handles the postback for permitted users.
                                // Other users go to ProblemAttach.aspx for the same problem ID.
                                imgbtn.Click += new ImageClickEventHandler(this.sys_button6_Click);
                            }
                            else
                            {
                                imgbtn.OnClientClick = "CheckAllowed(this);document.location='ProblemAttach.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "'; return false;";
                            }
                            imgbtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"))  + " (" + nItmCnt.ToString() + " items)";
                            imgbtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nItmCnt.ToString() + " items)";
                            imgbtn.Style["cursor"] = "hand";
                            imgbtn.Style["Top"] = node.GetAttribute("top") + "px";
                            imgbtn.Style["Left"] = node.GetAttribute("left") + "px";
                            imgbtn.Style["Position"] = "absolute";
                            panelCtrl.Controls.Add(imgbtn);
                            if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                            {
                                imgbtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                            }
                            if (node.GetAttribute("tabindex") == "1")
                            {
                                imgbtn.Focus();
                            }
                        }
                        else if (node.Name == "sys_button7")
                        {
                            //comment
                            nodeComment = node;
                            // nodeComment is stored before this check, so the comment node stays
                            // available even when the layout root sets "commentsinline" to "true".
                            // In that case no comment button is drawn here.
                            if (xmlForm.DocumentElement.GetAttribute("commentsinline") != "true")
                            {
                                string strImg = node.GetAttribute("image");
                                int nItmCnt = 0;
                                int nItmRdCnt = 0;
                                if (this.ViewState["sys_problem_id"].ToString() != "")
                                {
                                    nItmCnt = ProblemDA.GetCommentCntByProblemId(this.ViewState["sys_problem_id"].ToString());
                                    // Read comments are counted for the current session user. The
                                    // image shows unread when the total exceeds the user's read
                                    // count, and read otherwise. With no comments the base image
                                    // stays.
                                    nItmRdCnt = ProblemDA.GetCommentReadCntByUserProblemId(this.ViewState["sys_problem_id"].ToString(), Session["User"].ToString());
                                    if (nItmCnt > 0)
                                    {
                                        // Example: 5 comments with 3 read shows the unread image;
                                        // 5 with 5 read shows "hasitemsimage".
                                        if (nItmCnt > nItmRdCnt)
                                        {
                                            // has unread items
                                            if (node.GetAttribute("buttonhasunreaditemsimg") != "")
                                            {
                                                strImg = node.GetAttribute("buttonhasunreaditemsimg");
                                            }
                                        }
                                        else
                                        {
                                            // has read items
                                            if (node.GetAttribute("hasitemsimage") != "")
                                            {
                                                strImg = node.GetAttribute("hasitemsimage");
                                            }
                                        }
                                    }
                                }

                                ImageButton imgbtn = new ImageButton();
                                imgbtn.ID = "imgbtn" + node.Name;
                                imgbtn.ImageUrl = strImg;
                                if (bAllowChange)
                                {
                                    imgbtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                                    // The same postback pattern as the other buttons is used here,
                                    // with sys_button7_Click as the handler.
                                    imgbtn.Click += new ImageClickEventHandler(this.sys_button7_Click);
                                }
                                else
                                {
                                    // Users without change rights are sent to EProblemComment.aspx
                                    // with the problem ID in the query string.
                                    imgbtn.OnClientClick = "CheckAllowed(this);document.location='EProblemComment.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "'; return false;";
                                }
                                imgbtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nItmCnt.ToString() + " items)";
                                imgbtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nItmCnt.ToString() + " items)";
                                imgbtn.Style["cursor"] = "hand";
                                imgbtn.Style["Top"] = node.GetAttribute("top") + "px";
                                imgbtn.Style["Left"] = node.GetAttribute("left") + "px";
                                imgbtn.Style["Position"] = "absolute";
                                panelCtrl.Controls.Add(imgbtn);
                                if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                                {
                                    imgbtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                                }
                                if (node.GetAttribute("tabindex") == "1")
                                {
                                    imgbtn.Focus();
                                }
                            }
                        }
                        else if (node.Name == "sys_button9")
                        {
                            //template request
                            String strImg = node.GetAttribute("image");

                            // This button posts nothing to the server. Permitted users run the
                            // client selecttemplate function; others only get CheckAllowed.
                            ImageButton imgbtn = new ImageButton();                           
                            // No ID is assigned to this button, so the framework generates one. It
                            // is not needed, because the button never posts to a Click handler.
                            imgbtn.ImageUrl = strImg;
                            if (bAllowChange)
                            {
                                imgbtn.OnClientClick = "selecttemplate();return false;";
                            }
                            else
                            {
                                imgbtn.OnClientClick = "CheckAllowed(this);return false;";
                            }
                            imgbtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                            imgbtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                            imgbtn.Style["cursor"] = "hand";
                            imgbtn.Style["Top"] = node.GetAttribute("top") + "px";
                            imgbtn.Style["Left"] = node.GetAttribute("left") + "px";
                            imgbtn.Style["Position"] = "absolute";
                            panelCtrl.Controls.Add(imgbtn);
                            if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                            {
                                imgbtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                            }
                            if (node.GetAttribute("tabindex") == "1")
                            {
                                imgbtn.Focus();
                            }

                        }
                        else if (node.Name == "sys_button10")
                        {
                            //add copy request button only when setting set to true
                            if (SysDA.GetSettingValue("showcopyrequest", Application) == "true")
                            {
                                String strImg = node.GetAttribute("image");
                                ImageButton imgbtn = new ImageButton();
                                imgbtn.ID = "imgbtn" + node.Name;
                                imgbtn.ImageUrl = strImg;
                                if (bAllowChange)
                                {
                                    imgbtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                                    imgbtn.Click += new ImageClickEventHandler(this.sys_button10_Click);
                                }
                                else
                                {
                                    // Users without change rights get only the CheckAllowed call.
                                    // There is no page to navigate to, so nothing else happens.
                                    imgbtn.OnClientClick = "CheckAllowed(this);return false;";
                                }
                                imgbtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                                imgbtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                                imgbtn.Style["cursor"] = "hand";
                                imgbtn.Style["Top"] = node.GetAttribute("top") + "px";
                                imgbtn.Style["Left"] = node.GetAttribute("left") + "px";
                                imgbtn.Style["Position"] = "absolute";
                                panelCtrl.Controls.Add(imgbtn);
                                if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                                {
                                    imgbtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                                }
                                if (node.GetAttribute("tabindex") == "1")
                                {
                                    imgbtn.Focus();
                                }
                            }
                        }
                        else if (node.Name == "sys_button11")
                        {
                            //merge button control
                            String strImg = node.GetAttribute("image");
                            ImageButton imgbtn = new ImageButton();
                            imgbtn.ID = "imgbtn" + node.Name;
                            imgbtn.ImageUrl = strImg;
                            if (bAllowChange)
                            {
                                imgbtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                                // sys_button11_Click receives the postback. Users without change
                                // rights only get CheckAllowed and stay on the page.
                                imgbtn.Click += new ImageClickEventHandler(this.sys_button11_Click);
                            }
                            else
                            {
                                imgbtn.OnClientClick = "CheckAllowed(this);return false;";
                            }
                            imgbtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                            imgbtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                            imgbtn.Style["cursor"] = "hand";
                            imgbtn.Style["Top"] = node.GetAttribute("top") + "px";
                            imgbtn.Style["Left"] = node.GetAttribute("left") + "px";
                            imgbtn.Style["Position"] = "absolute";
                            panelCtrl.Controls.Add(imgbtn);
                            if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                            {
                                imgbtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                            }
                            if (node.GetAttribute("tabindex") == "1")
                            {
                                imgbtn.Focus();
                            }
                        }
                        else if (node.Name == "sys_button13")
                        {
                            //cost
                            String strImg = node.GetAttribute("image");
                            ImageButton imgbtn = new ImageButton();
                            imgbtn.ID = "imgbtn" + node.Name;
                            imgbtn.ImageUrl = strImg;
                            if (bAllowChange)
                            {
                                imgbtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                                // sys_button13_Click handles permitted users. Its tooltip has no
                                // item count, unlike the task, attachment and comment buttons.
                                imgbtn.Click += new ImageClickEventHandler(this.sys_button13_Click);
                            }
                            else
                            {
                                // Users who may not change the record are sent straight to the
                                // cost page for this problem.
                                imgbtn.OnClientClick = "CheckAllowed(this);document.location='ProblemCost.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "'; return false;";
                            }
                            imgbtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                            imgbtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                            imgbtn.Style["cursor"] = "hand";
                            imgbtn.Style["Top"] = node.GetAttribute("top") + "px";
                            imgbtn.Style["Left"] = node.GetAttribute("left") + "px";
                            imgbtn.Style["Position"] = "absolute";
                            panelCtrl.Controls.Add(imgbtn);
                            if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                            {
                                imgbtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                            }
                            if (node.GetAttribute("tabindex") == "1")
                            {
                                imgbtn.Focus();
                            }
                        }
                        else if (node.Name == "sys_button14")
                        {
                            //link
                            String strImg = node.GetAttribute("image");
                            ImageButton imgbtn = new ImageButton();
                            imgbtn.ID = "imgbtn" + node.Name;
                            imgbtn.ImageUrl = strImg;
                            if (bAllowChange)
                            {
                                imgbtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                                // sys_button14_Click handles permitted users. Others go directly
                                // to ProblemLink.aspx for this problem.
                                imgbtn.Click += new ImageClickEventHandler(this.sys_button14_Click);
                            }
                            else
                            {
                                imgbtn.OnClientClick = "CheckAllowed(this);document.location='ProblemLink.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "'; return false;";
                            }
                            imgbtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                            imgbtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                            imgbtn.Style["cursor"] = "hand";
                            imgbtn.Style["Top"] = node.GetAttribute("top") + "px";
                            imgbtn.Style["Left"] = node.GetAttribute("left") + "px";
                            imgbtn.Style["Position"] = "absolute";
                            panelCtrl.Controls.Add(imgbtn);
                            if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                            {
                                imgbtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                            }
                            if (node.GetAttribute("tabindex") == "1")
                            {
                                imgbtn.Focus();
                            }
                        }
                    }
                }
            }
            else if (node.Name.Length >= 4 && node.Name.Substring(0, 4).ToLower() == "sys_")
            {
                //textbox(Starts) - Text Descrip, Solution Descrip, Cause Descrip
                if (node.InnerText == "sys_problem_description" || node.InnerText == "sys_problem_cause"
                    || node.InnerText == "sys_problem_solution")
                {
                    // This branch is entered by the element's "sys_" prefix, but every test inside
                    // it uses the column in the node text. For the three description columns,
                    // ontab "true" makes continue skip to the next node with nothing built.
                    string strOnTab = LayUtil.GetAttribute(node, "ontab");
                    if (strOnTab == "true")
                    {
                        continue;
                    }
                }
                //textbox(end)

                //textbox(start) - Request ID
                if (node.InnerText == "sys_problem_id")
                {
                    // The problem ID box is filled from strValue on every request, not from a
                    // hidden field, because the ID cannot be changed on this page.
                    TextBox txt1 = new TextBox();
                    txt1.Text = strValue;
                    txt1.ID = "text" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string sWIn = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(sWIn))
                    {
                        sWIn = LayUtil.TextDefWidth;
                    }
                    txt1.Width = new Unit(sWIn + "px");
                    txt1.Font.Name = node.GetAttribute("font-family");
                    txt1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    // A disabled input is not submitted with the form, so the ID is not posted
                    // back. It is also missing from the script arrays.
                    txt1.Enabled = false;
                    txt1.Style["Top"] = node.GetAttribute("top") + "px";
                    txt1.Style["Left"] = node.GetAttribute("left") + "px";
                    txt1.Style["Position"] = "absolute";
                    String strHe = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHe))
                    {
                        txt1.TextMode = TextBoxMode.MultiLine;
                        txt1.Height = new Unit(strHe + "px");
                    }

                    //txtbox max. length
                    String strColVal = htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strColVal))
                    {
                        try
                        {
                            txt1.MaxLength = Int32.Parse(strColVal);
                        }
                        catch
                        {
                        }
                    }
                    panelCtrl.Controls.Add(txt1);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        txt1.Focus();
                    }
                }
                //datepicker(Starts) - Client Date, Close Date
                else if (node.InnerText == "sys_problemdate")
                {
                    string sWIn = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(sWIn))
                    {
                        sWIn = LayUtil.DatePickerDefWidth;
                    }
                    Infragistics.Web.UI.EditorControls.WebDatePicker webDatePicker = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                    webDatePicker.Width = new Unit(sWIn + "px"); 
                    webDatePicker.ID = "datepicker" + node.Name;
                    // Nullable is false, so this picker always holds a date, either the stored one
                    // or the current time.
                    webDatePicker.Nullable = false;
                    webDatePicker.DisplayModeFormat = "g";
                    webDatePicker.EditModeFormat = "g";
                    webDatePicker.Buttons.SpinButtonsDisplay = Infragistics.Web.UI.EditorControls.ButtonDisplay.OnLeft;
                    if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                    {
                        webDatePicker.DisplayModeFormat = Session["strculture"].ToString(); 
                    }
                    webDatePicker.Font.Name = node.GetAttribute("font-family");
                    webDatePicker.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    webDatePicker.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    webDatePicker.Style["Top"] = node.GetAttribute("top") + "px";
                    webDatePicker.Style["Left"] = node.GetAttribute("left") + "px";
                    webDatePicker.Style["Position"] = "absolute";
                    webDatePicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                    
                    if (strValue != "")
                    {
                        // With "applocaltime" on, the stored time is moved by the session's
                        // UtcTimeset in minutes before display. An offset of "+330" turns 10:00
                        // into 15:30. "+0" means no shift.
                        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                        {
                            // Convert.ToDateTime reads the stored text using the server culture,
                            // in the same way as DateTime.Parse below.
                            DateTime LocalDate = Convert.ToDateTime(strValue);
                            if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                            {
                                // Convert.ToInt32 accepts a leading plus sign, so "+330" becomes
                                // 330 minutes and "-60" moves the time back one hour.
                                LocalDate = LocalDate.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                            }

                            // The shifted time goes back through text so the shared parse below
                            // handles both paths; the round trip uses the server culture.
                            strValue = Convert.ToString(LocalDate);
                        }

                        DateTime dt = DateTime.Parse(strValue);
                        webDatePicker.Value = dt;
                    }
                    else
                    {
                          // With local time on, the default "now" is also moved by the session
                          // offset so new records match the displayed stored dates.
                          if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                          {
                              DateTime LocalDate = DateTime.Now;
                              // Here the offset is added without the checks used above.
                              // Convert.ToInt32 turns a null session value into zero, and "+0"
                              // also becomes zero, so in both cases the current time stays
                              // unchanged.
                              DateTime dt = LocalDate.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                              webDatePicker.Value = dt;
                          }
                          else
                          {
                              DateTime dt = DateTime.Now;
                              webDatePicker.Value = dt;
                          }
                                        
                    }
                    // The problem date picker is kept out of the script arrays, like the other
                    // date pickers.
                    panelCtrl.Controls.Add(webDatePicker);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        webDatePicker.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        webDatePicker.Focus();
                    }
                    if (UserReadOnly(node))
                    {
                        webDatePicker.ReadOnly = true;
                    }
                }
                else if (node.InnerText == "sys_problem_closedate")
                {
                    // The close date gets no session offset and no autopopulate check. An empty
                    // close date is filled with the server's current time.
                    string sWIn = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(sWIn))
                    {
                        sWIn = LayUtil.DatePickerDefWidth;
                    }
                    Infragistics.Web.UI.EditorControls.WebDatePicker webDatePicker = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                    webDatePicker.Width = new Unit(sWIn + "px");
                    webDatePicker.ID = "datepicker" + node.Name;
                    webDatePicker.Nullable = false;
                    webDatePicker.DisplayModeFormat = "g";
                    webDatePicker.EditModeFormat = "g";
                    webDatePicker.Buttons.SpinButtonsDisplay = Infragistics.Web.UI.EditorControls.ButtonDisplay.OnLeft;
                    if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                    {
                        webDatePicker.DisplayModeFormat = Session["strculture"].ToString(); 
                    }
                    webDatePicker.Font.Name = node.GetAttribute("font-family");
                    webDatePicker.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    webDatePicker.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    webDatePicker.Style["Top"] = node.GetAttribute("top") + "px";
                    webDatePicker.Style["Left"] = node.GetAttribute("left") + "px";
                    webDatePicker.Style["Position"] = "absolute";
                    webDatePicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                    if (strValue != "")
                    {
                        DateTime dt = DateTime.Parse(strValue);
                        webDatePicker.Value = dt;
                    }
                    else
                    {
                        DateTime dt = DateTime.Now;
                        webDatePicker.Value = dt;
                    }
                    panelCtrl.Controls.Add(webDatePicker);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        webDatePicker.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        webDatePicker.Focus();
                    }
                    if (UserReadOnly(node))
                    {
                        webDatePicker.ReadOnly = true;
                    }
                }
                //textbox(Starts) 
                else if (node.InnerText == "sys_solution_id" )
                {
                    TextBox txt1 = new TextBox();

                    // On first load the box shows the stored solution ID. On a postback it shows
                    // the hidden field, which may hold a choice made in the selection pop-up.
                    if (!IsPostBack)
                    {
                        txt1.Text = strValue;
                    }
                    else
                    {
                        txt1.Text = sys_solution_idH.Text;
                    }

                    txt1.ID = "text" + node.Name;
                    string sWIn = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(sWIn))
                    {
                        sWIn = LayUtil.TextDefWidth;
                    }
                    txt1.Width = new Unit(sWIn + "px");
                    txt1.Font.Name = node.GetAttribute("font-family");
                    txt1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    // ReadOnly stops typing but still posts the value, so a solution chosen
                    // through the pop-up reaches the server.
                    txt1.ReadOnly = true;
                    txt1.Style["Top"] = node.GetAttribute("top") + "px";
                    txt1.Style["Left"] = node.GetAttribute("left") + "px";
                    txt1.Style["Position"] = "absolute";
                    String strHe = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHe))
                    {
                        txt1.TextMode = TextBoxMode.MultiLine;
                        txt1.Height = new Unit(strHe + "px");
                    }

                    //txtbox max. length
                    String strColVal = htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strColVal))
                    {
                        try
                        {
                            txt1.MaxLength = Int32.Parse(strColVal);
                        }
                        catch
                        {
                        }
                    }

                    panelCtrl.Controls.Add(txt1);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        txt1.Focus();
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");

                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(txt1.ClientID);
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;

                    // The selection icon appears only for editable users and sits just right of
                    // the box, at left plus width plus PixelSpace. With left 100, width 150 and a
                    // spacing of 4 it lands at 254px.
                    if (!UserReadOnly(node))
                    {
                        HyperLink hyl = new HyperLink();
                        // selectsolution receives the text box's client ID and the fixed name
                        // 'sys_solutiondesc'. It is a client function on the page.
                        hyl.NavigateUrl = "javascript:selectsolution('" + txt1.ClientID + "','sys_solutiondesc');";
                        hyl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hyl.ToolTip = "Select Solution";
                        hyl.ID = "hl" + node.Name;
                        hyl.Style["Top"] = node.GetAttribute("top") + "px";
                        // Int32.Parse is used here, so a non-numeric left attribute throws, even
                        // though it was only appended as text above.
                        hyl.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWIn) + LayUtil.PixelSpace).ToString() + "px";
                        hyl.Style["Position"] = "absolute";
                        panelCtrl.Controls.Add(hyl);
                    }
                }
                else if (node.InnerText == "sys_requesttype_id")
                {
                    // With exactly one request type control the value is a read-only text box
                    // filled by a pop-up. Any other count gives a cascading drop-down per node.
                    if (nReqTypeCtrlCnt == 1)
                    {
                        TextBox txt = new TextBox();
                       
                        if (!IsPostBack)
                        {
                            txt.Text = strValue;
                            // The first-load request type is kept in view state for later
                            // postbacks.
                            ViewState["sys_requesttype_id"] = strValue;
                        }
                        else
                        {
                            // On postback the text comes from sys_requesttype_idH, which the
                            // selectrequesttype pop-up can change on the client.
                            txt.Text = sys_requesttype_idH.Text;
                        }

                        txt.ID = "text" + node.Name;
                        string sWIn = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWIn))
                        {
                            sWIn = LayUtil.TextDefWidth;
                        }
                        txt.Width = new Unit(sWIn + "px");
                        txt.Font.Name = node.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        // The request type can only be changed through the pop-up icon, never by
                        // typing, because the box is read-only.
                        txt.ReadOnly = true;
                        txt.Style["Top"] = node.GetAttribute("top") + "px";
                        txt.Style["Left"] = node.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";
                        string strHe = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHe))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(strHe + "px");
                        }

                        //txtbox max. length
                        String strColVal = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(strColVal))
                        {
                            try
                            {
                                txt.MaxLength = Int32.Parse(strColVal);
                            }
                            catch
                            {
                            }
                        }
                        panelCtrl.Controls.Add(txt);
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(txt.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");
                        nLen++;

                        if (!UserReadOnly(node))
                        {
                            HyperLink hyl = new HyperLink();
                            // selectrequesttype receives the box's client ID so the pop-up can
                            // write its choice back into this text box.
                            hyl.NavigateUrl = "javascript:selectrequesttype('" + txt.ClientID + "');";
                            hyl.ImageUrl = "Application_Images/16x16/select_16px.png";
                            // The tooltip uses the application's "apprequesttypeterm" value, so
                            // the wording follows the configured term.
                            hyl.ToolTip = "Select " + Application["apprequesttypeterm"];
                            hyl.ID = "hl" + node.Name;
                            hyl.Style["Top"] = node.GetAttribute("top") + "px";
                            hyl.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWIn) + LayUtil.PixelSpace).ToString() + "px";
                            hyl.Style["Position"] = "absolute";
                            panelCtrl.Controls.Add(hyl);
                        }
                    }
                    else
                    {
                        Infragistics.Web.UI.ListControls.WebDropDown ddl1 = new Infragistics.Web.UI.ListControls.WebDropDown();
                        // For the drop-down path the ID uses the column name plus the level
                        // counter, not the element name, so two request type elements never share
                        // an ID.
                        ddl1.ID = "dd" +  node.InnerText + nCntDDReqTy ;
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            ddl1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        string strWIn = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWIn))
                        {
                            strWIn = LayUtil.DDDefWidth;
                        }
                        ddl1.Width = new Unit(strWIn + "px");
                        ddl1.Style["Top"] = node.GetAttribute("top") + "px";
                        ddl1.Style["Left"] = node.GetAttribute("left") + "px";
                        ddl1.Style["Position"] = "absolute";
                        string strZIndex = "20000";
                        string strTop = node.GetAttribute("top");
                        int nT = 0;
                        if (Int32.TryParse(strTop, out nT))
                        {
                            strZIndex = (20000 - nT).ToString();
                        }
                        ddl1.Style["Z-Index"] = strZIndex; 
                        ddl1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        ddl1.DropDownContainerHeight = new Unit("0px");
                        ddl1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        sb.Append(LayUtil.GetDropDownFontCss(ddl1, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));
                        ddl1.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                        // The Index attribute lets ReqTypeSel_ValueChanged tell which level of the
                        // request type drop-downs changed.
                        ddl1.Attributes["Index"] = nCntDDReqTy.ToString();
                        // SetDDReqType fills this level from the current value and its position.
                        // It must run before the counter is incremented.
                        SetDDReqType(ddl1, strValue, nCntDDReqTy);
                        nCntDDReqTy++;

                        // ReqTypeSel_ValueChanged is attached on each build, like the tab handler,
                        // so that value changes from any level reach the page.
                        ddl1.ValueChanged += new Infragistics.Web.UI.ListControls.DropDownValueChangedEventHandler(this.ReqTypeSel_ValueChanged);
                        // Each change posts back so the following levels can be refilled by
                        // ReqTypeSel_ValueChanged.
                        ddl1.AutoPostBack = true;
                        panelCtrl.Controls.Add(ddl1);

                        //javascript
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");

                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(ddl1.ClientID);
                        sbTxt.Append("';");

                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("DD");
                        sbTxt.Append("';");
                        nLen++;
                        //end of javascript

                        if (UserReadOnly(node))
                        {
                            // A disabled level still shows the value chosen by SetDDReqType, but
                            // the user cannot change it.
                            ddl1.Enabled = false;
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            ddl1.Focus();
                        }
                    }
                   
                }
                else if (node.InnerText == "sys_siteid")
                {
                    TextBox txt = new TextBox();
                    if (!IsPostBack)
                    {
                        // The site box follows the same first-load and postback rule as the
                        // solution box, reading sys_siteidH on postback.
                        txt.Text = strValue;
                    }
                    else
                    {
                        txt.Text = sys_siteidH.Text;
                    }
                    txt.ID = "text" + node.Name;
                    string sWIn = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(sWIn))
                    {
                        sWIn = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(sWIn + "px");
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    txt.ReadOnly = true;
                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    string strHe = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHe))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(strHe + "px");
                    }
                    //txtbox max. length
                    String strColVal = htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strColVal))
                    {
                        try
                        {
                            txt.MaxLength = Int32.Parse(strColVal);
                        }
                        catch
                        {
                        }
                    }
                    panelCtrl.Controls.Add(txt);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }

                    //javascript
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");

                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(txt.ClientID);
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    //end of javascript

                    if (UserReadOnly(node))
                    {
                       HyperLink hyl = new HyperLink();
                       // quickinfosite receives the box's client ID and reads the site from the
                       // box on the client.
                       hyl.NavigateUrl = "javascript:quickinfosite('" + txt.ClientID + "')";
                       hyl.ImageUrl = "Application_Images/16x16/Info_16px.png";
                       hyl.ToolTip = "Quick Info on " + Application["appsiteterm"];
                       hyl.ID = "hl" + node.Name;
                       hyl.Style["Top"] = node.GetAttribute("top") + "px";
                       hyl.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWIn) + LayUtil.PixelSpace).ToString() + "px";
                       hyl.Style["Position"] = "absolute";
                       panelCtrl.Controls.Add(hyl);
                    }
                    else
                    {
                       HyperLink hyl = new HyperLink();
                       hyl.NavigateUrl = "javascript:selectsite('" + txt.ClientID + "');";
                       hyl.ImageUrl = "Application_Images/16x16/select_16px.png";
                       hyl.ToolTip = "Select " + Application["appsiteterm"]; 
                       // The suffixes keep the two icon IDs distinct within one node.
                       hyl.ID = "hl" + node.Name + "selsite";
                       hyl.Style["Top"] = node.GetAttribute("top") + "px";
                       hyl.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWIn) + LayUtil.PixelSpace).ToString() + "px";
                       hyl.Style["Position"] = "absolute";
                       panelCtrl.Controls.Add(hyl);

                        
                       hyl = new HyperLink();
                       hyl.NavigateUrl = "javascript:quickinfosite('" + txt.ClientID + "')";
                       hyl.ImageUrl = "Application_Images/16x16/Info_16px.png";
                       hyl.ToolTip = "Quick Info on " + Application["appsiteterm"];
                       hyl.ID = "hl" + node.Name + "quksite";
                       hyl.Style["Top"] = node.GetAttribute("top") + "px";
                       // The second icon is pushed one icon width and one more gap further right:
                       // left + width + PixelSpace + SmallIconSize + PixelSpace.
                       hyl.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWIn) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString() + "px";
                       hyl.Style["Position"] = "absolute";
                       panelCtrl.Controls.Add(hyl);
                    }
                }
                else if (node.InnerText == "sys_assignedto")
                {
                    TextBox txt = new TextBox();
                    
                    if (!IsPostBack)
                    {
                        txt.Text = strValue;
                    }
                    else
                    {
                        // On postback the assignee text comes from sys_assignedtoH, which the
                        // selectuser pop-up can update.
                        txt.Text = sys_assignedtoH.Text;
                    }

                    txt.ID = "text" + node.Name;
                    string sWIn = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(sWIn))
                    {
                        sWIn = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(sWIn + "px");
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    txt.ReadOnly = true;
                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    string strHe = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHe))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(strHe + "px");
                    }

                    //txtbox max. length
                    String strColVal = htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strColVal))
                    {
                        try
                        {
                            txt.MaxLength = Int32.Parse(strColVal);
                        }
                        catch
                        {
                        }
                    }

                    panelCtrl.Controls.Add(txt);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");

                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(txt.ClientID);
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;

                    // The assign picker is offered only when the current user's
                    // "sys_requestassign" value is "0" and the field is editable.
                    string sAssignType = GetUserVal("sys_requestassign");
                    if ((!UserReadOnly(node))&&(sAssignType == "0"))
                    {
                        HyperLink hyl = new HyperLink();
                        // The second argument to selectuser is the fixed text 'no'. Both the
                        // assignee and logged-by pickers pass it.
                        hyl.NavigateUrl = "javascript:selectuser('" + txt.ClientID + "','no');";
                        hyl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hyl.ToolTip = "Select " + Application["appuserterm"];
                        hyl.ID = "hl" + node.Name;
                        hyl.Style["Top"] = node.GetAttribute("top") + "px";
                        hyl.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWIn) + LayUtil.PixelSpace).ToString() + "px";
                        hyl.Style["Position"] = "absolute";
                        panelCtrl.Controls.Add(hyl);
                    }
                }
                else if (node.InnerText == "sys_loggedby")
                {
                    TextBox txt = new TextBox();

                    if (!IsPostBack)
                    {
                        txt.Text = strValue;
                    }
                    else
                    {
                        // The logged-by box reads sys_loggedbyH on postback, matching the hidden
                        // field written on first load.
                        txt.Text = sys_loggedbyH.Text;
                    }
                    txt.ID = "text" + node.Name;
                    string sWIn = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(sWIn))
                    {
                        sWIn = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(sWIn + "px");
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    txt.ReadOnly = true;
                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    string strHe = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHe))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(strHe + "px");
                    }

                    //txtbox max. length
                    String strColVal = htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strColVal))
                    {
                        try
                        {
                            txt.MaxLength = Int32.Parse(strColVal);
                        }
                        catch
                        {
                        }
                    }

                    panelCtrl.Controls.Add(txt);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }

                    //javascript
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");

                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(txt.ClientID);
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    //end of javascript

                    if (!UserReadOnly(node))
                    {                        
                        HyperLink hyl = new HyperLink();
                        hyl.NavigateUrl = "javascript:selectuser('" + txt.ClientID + "','no');";
                        hyl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hyl.ToolTip = "Select " + Application["appuserterm"];
                        hyl.ID = "hl" + node.Name;
                        hyl.Style["Top"] = node.GetAttribute("top") + "px";
                        hyl.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWIn) + LayUtil.PixelSpace).ToString() + "px";
                        hyl.Style["Position"] = "absolute";
                        panelCtrl.Controls.Add(hyl);
                    }
                }
                else if (node.InnerText == "sys_assignedtoanalgroup")
                {
                    TextBox txt = new TextBox();

                    if (!IsPostBack)
                    {
                        txt.Text = strValue;
                    }
                    else
                    {
                        // The analyst group box reads sys_assignedtoanalgroupH on postback.
                        txt.Text = sys_assignedtoanalgroupH.Text;
                    }

                    txt.ID = "text" + node.Name;
                    string sWIn = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(sWIn))
                    {
                        sWIn = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(sWIn + "px");
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    txt.ReadOnly = true;
                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    string strHe = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHe))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(strHe + "px");
                    }

                    //txtbox max. length
                    String strColVal = htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strColVal))
                    {
                        try
                        {
                            txt.MaxLength = Int32.Parse(strColVal);
                        }
                        catch
                        {
                        }
                    }

                    panelCtrl.Controls.Add(txt);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");

                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(txt.ClientID);
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    if (!UserReadOnly(node))
                    {
                        HyperLink hyl = new HyperLink();
                        hyl.NavigateUrl = "javascript:selectanalgroup('" + txt.ClientID + "');";
                        hyl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        // The tooltip is the configured user term followed by " Group".
                        hyl.ToolTip = "Select " + Application["appuserterm"] + " Group";
                        hyl.ID = "hl" + node.Name;
                        hyl.Style["Top"] = node.GetAttribute("top") + "px";
                        hyl.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWIn) + LayUtil.PixelSpace).ToString() + "px";
                        hyl.Style["Position"] = "absolute";
                        panelCtrl.Controls.Add(hyl);
                    }
                }
                //DDs(start) - wrkprio, impact, urgency
                else if (node.InnerText == "sys_priority")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown ddl1 = new Infragistics.Web.UI.ListControls.WebDropDown();
                    ddl1.ID = "dd" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ddl1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWIn = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWIn))
                    {
                        strWIn = LayUtil.DDDefWidth;
                    }
                    ddl1.Width = new Unit(strWIn + "px");
                    ddl1.Style["Top"] = node.GetAttribute("top") + "px";
                    ddl1.Style["Left"] = node.GetAttribute("left") + "px";
                    ddl1.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string strTop = node.GetAttribute("top");
                    int nT = 0;
                    if (Int32.TryParse(strTop, out nT))
                    {
                        strZIndex = (20000 - nT).ToString();
                    }
                    ddl1.Style["Z-Index"] = strZIndex; 
                    ddl1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ddl1.DropDownContainerHeight = new Unit("0px");
                    ddl1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    sb.Append(LayUtil.GetDropDownFontCss(ddl1, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));
                    ddl1.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    // SetDDPriority receives the stored value along with the drop-down, so it can
                    // take the current value into account while filling the list.
                    SetDDPriority(ddl1, strValue);
                    // The stored value is selected only when it is non-empty, leaving the helper's
                    // default otherwise.
                    if (strValue != "")
                    {
                        ddl1.SelectedValue = strValue;
                    }
                    panelCtrl.Controls.Add(ddl1);


                    //javascript
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");

                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(ddl1.ClientID);
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    if (UserReadOnly(node))
                    {
                        ddl1.Enabled = false;
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        ddl1.Focus();
                    }
                }
                else if (node.InnerText == "sys_impact")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown ddl1 = new Infragistics.Web.UI.ListControls.WebDropDown();
                    ddl1.ID = "dd" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ddl1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWIn = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWIn))
                    {
                        strWIn = LayUtil.DDDefWidth;
                    }
                    ddl1.Width = new Unit(strWIn + "px");
                    ddl1.Style["Top"] = node.GetAttribute("top") + "px";
                    ddl1.Style["Left"] = node.GetAttribute("left") + "px";
                    ddl1.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string strTop = node.GetAttribute("top");
                    int nT = 0;
                    if (Int32.TryParse(strTop, out nT))
                    {
                        strZIndex = (20000 - nT).ToString();
                    }
                    ddl1.Style["Z-Index"] = strZIndex; 
                    ddl1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ddl1.DropDownContainerHeight = new Unit("0px");
                    ddl1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    sb.Append(LayUtil.GetDropDownFontCss(ddl1, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));
                    ddl1.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    // SetDDImpact fills the impact list in the same way, and the stored value is
                    // selected afterwards when it is not empty.
                    SetDDImpact(ddl1, strValue);
                    if (strValue != "")
                    {
                        ddl1.SelectedValue = strValue;
                    }
                    panelCtrl.Controls.Add(ddl1);



                    //javascript
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");

                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(ddl1.ClientID);
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    if (UserReadOnly(node))
                    {
                        ddl1.Enabled = false;
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        ddl1.Focus();
                    }
                }
                else if (node.InnerText == "sys_urgency")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown ddl1 = new Infragistics.Web.UI.ListControls.WebDropDown();
                    ddl1.ID = "dd" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ddl1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWIn = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWIn))
                    {
                        strWIn = LayUtil.DDDefWidth;
                    }
                    ddl1.Width = new Unit(strWIn + "px");
                    ddl1.Style["Top"] = node.GetAttribute("top") + "px";
                    ddl1.Style["Left"] = node.GetAttribute("left") + "px";
                    ddl1.Style["Position"] = "absolute";
                    string strZIndex = "20000";
                    string strTop = node.GetAttribute("top");
                    int nT = 0;
                    if (Int32.TryParse(strTop, out nT))
                    {
                        strZIndex = (20000 - nT).ToString();
                    }
                    ddl1.Style["Z-Index"] = strZIndex; 
                    ddl1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    ddl1.DropDownContainerHeight = new Unit("0px");
                    ddl1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    sb.Append(LayUtil.GetDropDownFontCss(ddl1, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));
                    ddl1.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    // SetDDUrgency fills the urgency list. The selection and script entry then
                    // follow the same pattern as priority and impact.
                    SetDDUrgency(ddl1, strValue);
                    if (strValue != "")
                    {
                        ddl1.SelectedValue = strValue;
                    }
                    panelCtrl.Controls.Add(ddl1);
                    //javascript
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");

                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(ddl1.ClientID);
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;
                    if (UserReadOnly(node))
                    {
                        ddl1.Enabled = false;
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        ddl1.Focus();
                    }
                }
                //DD(end)

                //list(start) - Asset Affected, IT Service
                else if (node.InnerText == "sys_assetsaffected")
                {
                    Telerik.Web.UI.RadListBox raddl = new Telerik.Web.UI.RadListBox();
                    // The list box ID is "lb" plus the column name, giving "lbsys_assetsaffected".
                    // Only one asset list can exist on the form.
                    raddl.ID = "lb" + node.InnerText;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        raddl.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWIn = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWIn))
                    {
                        strWIn = LayUtil.TextDefWidth;
                    }
                    raddl.Width = new Unit(strWIn + "px");
                    string strHe = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHe))
                    {
                        raddl.Height = new Unit(strHe + "px");
                    }
                    raddl.Style["Top"] = node.GetAttribute("top") + "px";
                    raddl.Style["Left"] = node.GetAttribute("left") + "px";
                    raddl.Style["Position"] = "absolute";
                    raddl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                  
                    // View state stays on here, unlike the tab. Items added by client pop-ups can
                    // then survive postbacks.
                    raddl.EnableViewState = true;
                    // A new record has a non-numeric or empty problem ID, so its list starts empty
                    // and no query runs.
                    if (LayUtil.IsNumeric(this.ViewState["sys_problem_id"].ToString()))
                    {
                        // ProblemDA.GetAssets returns the assets linked to this problem. A null
                        // result or an empty first table leaves the list empty.
                        DataSet dsAssets = ProblemDA.GetAssets(this.ViewState["sys_problem_id"].ToString());
                        if (dsAssets != null)
                        {
                            if ((dsAssets.Tables.Count > 0) && (dsAssets.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow row in dsAssets.Tables[0].Rows)
                                {
                                    // RadListBoxItem takes text then value. Here the text is the
                                    // asset ID and the value is the asset type.
                                    RadListBoxItem rItem = new RadListBoxItem(row["sys_asset_id"].ToString(), row["sys_assettype"].ToString());                                    
                                    raddl.Items.Add(rItem);
                                }
                            }
                        }
                    }
                    panelCtrl.Controls.Add(raddl);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        raddl.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        raddl.Focus();
                    }

                    //javascript
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");

                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(raddl.ClientID);
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    // The list box is recorded with type "DD", so client code treats it as a
                    // drop-down in the arrays.
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        raddl.Focus();
                    }

                    if (!UserReadOnly(node))
                    {
                        HyperLink hyl = new HyperLink();
                        // The pop-up is given the list's client ID and a "problem" key, such as
                        // "problem42", so it knows which list and record to update.
                        hyl.NavigateUrl = "javascript:selassetaffected('" + raddl.ClientID + "','problem" + this.ViewState["sys_problem_id"] + "');";
                        hyl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hyl.ToolTip = "Select Assets affected";
                        hyl.ID = "hl" + node.Name + "selassets";
                        hyl.Style["Top"] = node.GetAttribute("top") + "px";
                        // The select icon sits at left plus width plus PixelSpace, using the
                        // list's own width text, which is the default when the layout gives none.
                        hyl.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(strWIn) + LayUtil.PixelSpace).ToString() + "px";
                        hyl.Style["Position"] = "absolute";
                        panelCtrl.Controls.Add(hyl);
                    }
                    // The asset info icon is always shown, even for read-only users, one icon
                    // width right of the select icon's slot.
                    HyperLink hyl2 = new HyperLink();
                    hyl2.NavigateUrl = "javascript:quickinfoasset('" +raddl.ClientID + "')";
                    hyl2.ImageUrl = "Application_Images/16x16/Info_16px.png";
                    hyl2.ToolTip = "Quick Info on Asset";
                    hyl2.ID = "hlq" + node.Name;
                    hyl2.Style["Top"] = node.GetAttribute("top") + "px";
                    hyl2.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(strWIn) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString() + "px";
                    hyl2.Style["Position"] = "absolute";
                    panelCtrl.Controls.Add(hyl2);
                }
                else if (node.InnerText == "sys_itservice")
                {
                    Telerik.Web.UI.RadListBox raddl = new Telerik.Web.UI.RadListBox();
                    // The IT service list is named from its column like the asset list, giving
                    // "lbsys_itservice".
                    raddl.ID = "lb" + node.InnerText;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        raddl.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWIn = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWIn))
                    {
                        strWIn = LayUtil.TextDefWidth;
                    }
                    raddl.Width = new Unit(strWIn + "px");
                    string strHe = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHe))
                    {
                        raddl.Height = new Unit(strHe + "px");
                    }
                    raddl.Style["Top"] = node.GetAttribute("top") + "px";
                    raddl.Style["Left"] = node.GetAttribute("left") + "px";
                    raddl.Style["Position"] = "absolute";
                    raddl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    // View state stays on here as well, so services added by the pop-up can
                    // survive postbacks.
                    raddl.EnableViewState = true;
                    if (LayUtil.IsNumeric(this.ViewState["sys_problem_id"].ToString()))
                    {
                        // ProblemDA.GetItServices returns the services linked to this problem,
                        // read only when the problem ID is numeric.
                        DataSet dsItService = ProblemDA.GetItServices(this.ViewState["sys_problem_id"].ToString());
                        if (dsItService != null)
                        {
                            if ((dsItService.Tables.Count > 0) && (dsItService.Tables[0].Rows.Count > 0))
                            {
                                foreach (DataRow row in dsItService.Tables[0].Rows)
                                {
                                    // Here the text is the service name and the value its ID, the
                                    // reverse order of the asset list.
                                    RadListBoxItem rItem = new RadListBoxItem(row["sys_itservice"].ToString(), row["sys_itservice_id"].ToString());
                                    raddl.Items.Add(rItem);
                                }
                            }
                        }
                    }

                    panelCtrl.Controls.Add(raddl);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        raddl.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        raddl.Focus();
                    }

                   //javascript
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");

                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(raddl.ClientID);
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;
                    //end of javascript
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        raddl.Focus();
                    }
                    if (!UserReadOnly(node))
                    {
                        HyperLink hyl = new HyperLink();
                        // selitservice receives the list's client ID and "problem" followed by the
                        // problem ID, the same key form used for assets.
                        hyl.NavigateUrl = "javascript:selitservice('" + raddl.ClientID + "','problem" + this.ViewState["sys_problem_id"]   + "');";
                        hyl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hyl.ToolTip = "Select Services affected";
                        hyl.ID = "hl" + node.Name + "selitservice";
                        hyl.Style["Top"] = node.GetAttribute("top") + "px";
                        hyl.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(strWIn) + LayUtil.PixelSpace).ToString() + "px";
                        hyl.Style["Position"] = "absolute";
                        // Unlike the asset list, the IT service list has no quick-info icon.
                        // Read-only users see the list alone.
                        panelCtrl.Controls.Add(hyl);
                    }
                }
                //dynamic text editor
                else if (node.GetAttribute("htmleditor") == "true")
                {
                    // Any other "sys_" node with htmleditor "true" becomes an HTML editor. Its
                    // content and script entries match the editor in the field branch, including
                    // the arrCtrlSize entry.
                    RadEditor Editor01 = LayUtil.CreateHTMLEditor(this.Page, node);
                    Editor01.Content = strValue;
                    HtmlGenericControl div1 = new HtmlGenericControl("div");
                    div1.Style["Top"] = node.GetAttribute("top") + "px";
                    div1.Style["Left"] = node.GetAttribute("left") + "px";
                    div1.Style["Position"] = "absolute";
                    div1.Controls.Add(Editor01);
                    panelCtrl.Controls.Add(div1);

                    // javascript function for keyboard event of html editor
                    Editor01.OnClientCommandExecuting = "OnClientCommandExecuting";


                    //javascript
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");

                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(Editor01.ClientID);
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("HTML");
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlSize[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    // The column must have an htColSize entry here too, because ToString is called
                    // on the lookup result.
                    sbTxt.Append(htColSize[node.InnerText].ToString());
                    sbTxt.Append("';");
                    nLen++;
                    //end of javascript

                    if (UserReadOnly(node))
                    {
                        Editor01.Enabled = false;
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        Editor01.Focus();
                    }
                }
                else
                {
                    //normal text editor
                    TextBox txt1 = new TextBox();
                    // This fallback builds a text box for any other "sys_" column. It takes the
                    // value on every request and does not check htCols for the column type.
                    txt1.Text = strValue;
                    txt1.ID = "text" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string sWIn = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(sWIn))
                    {
                        sWIn = LayUtil.TextDefWidth;
                    }
                    txt1.Width = new Unit(sWIn + "px");
                    txt1.Style["Top"] = node.GetAttribute("top") + "px";
                    txt1.Style["Left"] = node.GetAttribute("left") + "px";
                    txt1.Style["Position"] = "absolute";
                    txt1.Font.Name = node.GetAttribute("font-family");
                    txt1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    String strHe = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHe))
                    {
                        txt1.TextMode = TextBoxMode.MultiLine;
                        txt1.Height = new Unit(strHe + "px");
                    }

                    //txtbox max. length
                    String strColVal = htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strColVal))
                    {
                        try
                        {
                            txt1.MaxLength = Int32.Parse(strColVal);
                        }
                        catch
                        {
                        }
                    }
                    panelCtrl.Controls.Add(txt1);

                    //javascript
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");

                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(txt1.ClientID);
                    sbTxt.Append("';");

                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("TEXTBOX");
                    sbTxt.Append("';");
                    nLen++;
                    //end of javascript

                    if (UserReadOnly(node))
                    {
                        // Here a read-only field is disabled, not made ReadOnly as in the field
                        // branch. A disabled box is not submitted with the form.
                        txt1.Enabled = false;
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        txt1.Focus();
                    }
                }
            }
        }
        // The style block is closed only after the loop, so every branch's CSS ends up in one
        // element.
        sb.AppendLine("</style>");

        // The block written into StyleArea holds one rule per drop-down built in this pass, since
        // sb starts fresh on each call.
        StyleArea.InnerHtml = sb.ToString();
        
        // ctrlno holds the number of registered controls, so client loops can run from 0 to ctrlno
        // - 1 across the parallel arrays.
        sbTxt.Append("var ctrlno=");
        // ctrlno equals nLen after the loop, so with three registered controls it is 3 and the
        // valid indexes are 0 to 2.
        sbTxt.Append(nLen.ToString());
        sbTxt.Append(";");
        // The whole script is written as text into txtArray for the page to emit; it is rebuilt on
        // every request.
        this.txtArray.Text = sbTxt.ToString();
    }
}
