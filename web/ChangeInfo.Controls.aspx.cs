/*
 * Builds the change form at run time from the XML layout in xmlForm, placing one absolutely
 * positioned control per layout element into the phCtrls placeholder. Each element is routed first
 * by its element name (tab, label, readonlyfield, hyperlink, field, image, sys_b, sys_) and, for
 * data fields, by its inner text, which names the data column. Values come from GetValue, while
 * column types and sizes come from htCols and htColSize. The method runs on first load and on
 * postback alike. On postback it reads several hidden fields instead of the stored record, so
 * those fields must be seeded before the branches that read them. Alongside the controls it builds
 * one style block for drop-down fonts and one client script listing every data-bound control, both
 * written out once at the end.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using System.Text.RegularExpressions;
using System.Xml;
using Infragistics.Web.UI;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class ChangeInfo : System.Web.UI.Page
{
    #region members
    /// <summary>
    /// Builds the change form from the child elements of xmlForm, in document order. It adds each
    /// control to phCtrls and writes a client script that lists the data-bound controls. Each
    /// element is routed by its name: "tab", then a "label" prefix, then "readonlyfield",
    /// "hyperlink", "field", "image", "sys_b", and last the generic "sys_" prefix. Because "sys_b"
    /// is tested before "sys_", button elements never reach the generic field branch.
    /// </summary>
    private void LoadCtrl()
    {
        // Every control is added to the phCtrls placeholder. The name form1 refers only to this
        // local alias.
        System.Web.UI.Control form1 = phCtrls;

        // sbTxt accumulates the client script for the whole form and is registered once, after the
        // loop.
        sbTxt = new System.Text.StringBuilder();

        // These four arrays run in parallel, sharing one index. The same position in each
        // describes one control: its data field name, its rendered ClientID, its kind ("DD",
        // "HTML" or "TEXTBOX") and, for HTML editors only, its column size.
        sbTxt.Append("var arrCtrlID = new Array();");
        // arrClientID receives the rendered ClientID of each control. ClientID is always read
        // after the control is added to the placeholder, so the value includes the naming
        // container prefix that the browser sees.
        sbTxt.Append("var arrClientID = new Array();");
        // arrCtrlType holds one of three tags per entry: "DD" for drop-downs and list boxes,
        // "HTML" for rich editors, and "TEXTBOX" for plain text boxes. Date pickers, images,
        // labels and buttons never get an entry.
        sbTxt.Append("var arrCtrlType = new Array();");
        // arrCtrlSize is declared for every form but filled only at HTML editor indexes. For
        // example, if index 3 is an editor and indexes 0 to 2 are text boxes, only arrCtrlSize[3]
        // is assigned.
        sbTxt.Append("var arrCtrlSize = new Array();");
        // nLen is the next free index in the client arrays. It is reset on every build, so indexes
        // start at 0 on each request, and its final value is written out as ctrlno.
        nLen = 0;

        // The drop-down font rules gathered in the loop are appended to this one style block,
        // which is closed and placed into StyleArea after the loop.
        System.Text.StringBuilder sbCss = new System.Text.StringBuilder("<style type=\"text/css\">");

        // A layout with no root element skips the whole loop. The method still closes the empty
        // style block and writes ctrlno=0, so client script receives empty arrays rather than
        // none.
        if (xmlForm.DocumentElement != null)
        foreach (System.Xml.XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // The value is looked up for every element, including tabs, labels and buttons,
            // because several branches below use nodeValue.
            string nodeValue = GetValue(node.InnerText);
            //we want to know the element name for the change date
            if (!node.Name.Contains("readonlyfield"))
            {
                // The comparison is exact and case-sensitive on the inner text. A layout field
                // written as "SYS_CHANGEDATE" would not update the session entry.
                if (node.InnerText == "sys_changedate")
                {
                    // Only a non-readonly element whose text is sys_changedate records its element
                    // name in the session. A read-only display of the same field leaves the stored
                    // name alone.
                    Session["dtchgDate"] = node.Name;
                }
            }
            // The hidden fields are seeded only on the first load. On postback they keep the
            // client's value, and the sys_siteid and sys_change_requesttype branches below read
            // them back instead of the stored record.
            if (!IsPostBack)
            {
                // The inner text names the data column. It is different from node.Name, which
                // names the layout slot, for example an element "sys_f3" whose text is
                // "sys_siteid".
                string sField = node.InnerText;
                // The else-if chain lets each element seed at most one hidden field, which is
                // enough because an element's inner text names a single column.
                if (sField == "sys_siteid")
                {
                    // sys_siteidH is read back by the sys_siteid branch on postback, so a site
                    // picked on the client survives the rebuild.
                    this.sys_siteidH.Text = nodeValue;
                }
                else if (sField == "sys_assignedto")
                {
                    // The assignee hidden field is seeded only here. It is not read back anywhere
                    // in this method.
                    this.sys_assignedtoH.Text = nodeValue;
                }
                else if (sField == "sys_requestedby")
                {
                    // The requester hidden field is seeded on first load only. Its text then
                    // survives postbacks through the control's own state, not through this code.
                    this.sys_requestedbyH.Text = nodeValue;
                }
                else if (sField == "sys_change_requesttype")
                {
                    // This is the value that the sys_change_requesttype branch shows on postback
                    // instead of nodeValue.
                    this.sys_change_requesttypeH.Text = nodeValue;
                }
                else if (sField == "sys_assignedtoanalgroup")
                {
                    // The analyst group hidden field gets the stored value once. This method never
                    // reads it again.
                    this.sys_assignedtoanalgroupH.Text = nodeValue;
                }
                else if (sField == "sys_assignedtocabgroup")
                {
                    // The CAB group hidden field follows the same first-load-only rule as the
                    // other hidden fields above.
                    this.sys_assignedtocabgroupH.Text = nodeValue;
                }
            }
            //Tab        
            if (node.Name == "tab")
            {
                // When bShowTab is false, the tab element is skipped entirely: no WebTab, no
                // resizing extender and no AddTabs call.
                if (!bShowTab)
                {
                    // The skip happens after the hidden field seeding above, so a tab element
                    // still passes through those checks even when no tab is drawn.
                    continue;
                }
                // The fixed ID "tabMain" is what the resizing extender targets below. A second tab
                // element in the layout would produce a duplicate ID.
                WebTab tab1 = new WebTab();
                // A new WebTab is cleared so that AddTabs starts from an empty tab collection and
                // adds every page itself.
                tab1.Tabs.Clear();
                //we turn off viewstate for the tabs, so that disabled, hidden, overlaps 
                //are managed by javascript script only. we can have others tabs overlaps, current tab will render top position and width ok
                tab1.EnableViewState = false;

                // Width and height fall back to 200px and 100px when the layout attribute is
                // missing or not numeric.
                string sWidth = node.GetAttribute("width");
                // Width and height are read separately, so a layout can give a numeric width with
                // a missing height. For example, width "600" and no height gives 600px by 100px.
                string sHeight = node.GetAttribute("height");
                // With width "600" the tab is 600px wide. With width "auto" or a missing
                // attribute, LayUtil.IsNumeric fails and the tab falls back to 200px.
                if (LayUtil.IsNumeric(sWidth))
                {
                    tab1.Width = new Unit(sWidth + "px");
                }
                else
                {
                    tab1.Width = new Unit("200px");
                }
                if (LayUtil.IsNumeric(sHeight))
                {
                    tab1.Height = new Unit(sHeight + "px");
                }
                else
                {
                    tab1.Height = new Unit("100px");
                }
                //tab height to global
                strTabHeight = tab1.Height.Value.ToString();
                // The caption attribute becomes only a tooltip here. Tab page captions are left to
                // AddTabs.
                tab1.ToolTip = node.GetAttribute("caption");
                // An empty font-family attribute leaves the font name empty, so the browser or
                // theme default applies.
                tab1.Font.Name = node.GetAttribute("font-family");
                // The tab reads its size from the attribute "font-sizepx" and passes it to
                // FontUnit as is. Every other control appends "px" to "font-size".
                tab1.Font.Size = new FontUnit(node.GetAttribute("font-sizepx"));
                // Top and left get "px" appended with no numeric check. For example, top "40"
                // gives "40px", and a missing attribute gives just "px".
                tab1.Style["Top"] = node.GetAttribute("top") + "px";
                tab1.Style["Left"] = node.GetAttribute("left") + "px";
                // Absolute positioning is what makes the layout's top and left pixel values place
                // each control. Every branch below sets it the same way.
                tab1.Style["Position"] = "absolute";
                // Colour strings go through LayUtil.GetColorFrmStr, which every branch uses to
                // turn the layout's colour text into a Color.
                tab1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                // Focus is requested for whichever element has tabindex "1". If several elements
                // carry it, the last call made during the build determines the focus.
                if (node.GetAttribute("tabindex") == "1")
                {
                    tab1.Focus();
                }
                // The extender's TargetControlID must equal this ID, so the two must change
                // together.
                tab1.ID = "tabMain";
                // Overlapping tabs are enabled so that each tab header may overlap its neighbours,
                // which the client script manages with view state off.
                tab1.EnableOverlappingTabs = true;
                //disable tab sorting
                tab1.TabMoving.Enabled = false;
                // TabMoving is disabled above, so tab_TabItemsMoved is wired but would fire only
                // if moving were enabled again.
                tab1.AutoPostBackFlags.TabMoved = AutoPostBackFlag.On;
                // The handler is attached on every build, as dynamic controls need their events
                // wired again on each request before postback events are raised.
                tab1.TabItemsMoved += new Infragistics.Web.UI.LayoutControls.TabItemsMovedEventHandler(tab_TabItemsMoved);
                //add extender resize to the tab, since it can not be done horizontal resize
                Infragistics.WebUI.WebResizingExtender ext = new Infragistics.WebUI.WebResizingExtender();
                // The extender finds its target by this literal ID, so it must equal the tab1.ID
                // assigned above.
                ext.TargetControlID = "tabMain";
                // myResizeFnc must exist in the page's client script. It is called when a resize
                // ends.
                ext.OnClientResize = "myResizeFnc";
                // myResizingFnc is called repeatedly during the drag. Like myResizeFnc, it must be
                // defined on the page or the resize raises a script error.
                ext.OnClientResizing = "myResizingFnc";
                // "hand0" is the CSS class given to the resize handle, so the page stylesheet
                // controls how the handle looks.
                ext.HandleClass = "hand0";
                // The tab is added before the extender, so the target already exists in the
                // placeholder when the extender is added next to it.
                form1.Controls.Add(tab1);
                // The extender gets no ID of its own, so the framework generates one.
                form1.Controls.Add(ext);
                // The tab's ClientID is stored in a hidden field so client script can find the tab
                // control.
                textTabCIdH.Text = tab1.ClientID;                
                // Tab pages are filled only after the tab is in the control tree, so that
                // ClientIDs inside it are resolved under the placeholder.
                AddTabs(tab1);
            }//end tab
            //Label
            else if (node.Name.Length >= 5 && (node.Name.Substring(0, 5).ToLower() == "label"))
            {
                // Labels use the element name for their ID, so two label elements with the same
                // name would clash.
                Label lb1 = new Label();
                // Label text goes through LayUtil.RplTm with the Application state before it is
                // shown.
                lb1.Text = LayUtil.RplTm(Application, node.InnerText);
                // For example, an element "label12" gets the ID "lblabel12". Read-only fields also
                // use the "lb" prefix, but their names start with "readonlyfield", so the two
                // kinds cannot collide.
                lb1.ID = "lb" + node.Name;
                // Labels take top and left just like inputs. Missing attributes give "px", the
                // same as for the tab.
                lb1.Style["Top"] = node.GetAttribute("top") + "px";
                lb1.Style["Left"] = node.GetAttribute("left") + "px";
                lb1.Style["Position"] = "absolute";
                // Only labels, read-only fields and plain hyperlinks set the font through Font
                // properties. Drop-downs get theirs through the generated CSS instead.
                lb1.Font.Name = node.GetAttribute("font-family");
                // Here "px" is appended to font-size, for example "11" becomes "11px". The tab
                // branch reads its size from a different attribute.
                lb1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                lb1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                //bold field
                if (node.GetAttribute("font-bold") == "true")
                {
                    // Only the exact text "true" makes the label bold. "True" or "1" leave it
                    // normal.
                    lb1.Font.Bold = true;
                }

                form1.Controls.Add(lb1);

                // A label cannot take input, yet it still requests focus when its tabindex is "1",
                // the same as any other element.
                if (node.GetAttribute("tabindex") == "1")
                {
                    lb1.Focus();
                }
            }//end label
            //ReadOnly
            else if (node.Name.Length >= 13 && node.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                // Read-only fields are rendered as labels, so they post nothing back and never
                // enter the client arrays.
                Label lb1 = new Label();
                // Status text depends on whether a change is loaded. A new change (an empty or
                // missing sys_change_id) shows blank. A loaded change shows the htStatus entry for
                // the stored value, or "Closed" when the value has no entry.
                if (node.InnerText == "sys_change_status")
                {
                    // This branch checks for null before calling ToString, unlike the button and
                    // list branches further down, which call ToString on the ViewState entry
                    // directly.
                    if (this.ViewState["sys_change_id"] != null && this.ViewState["sys_change_id"].ToString() != "")
                    {
                        if (htStatus[nodeValue] != null)
                        {
                            // htStatus is keyed by the stored status value. For example, a stored
                            // "2" displays whatever text htStatus["2"] holds.
                            lb1.Text = htStatus[nodeValue].ToString();
                        }
                        else
                        {
                            // Any stored value without an htStatus entry shows as "Closed", even a
                            // value that is not a closed state.
                            lb1.Text = "Closed";
                        }
                    }
                    else
                    {
                        // A new change shows no status text at all, whatever the stored value.
                        lb1.Text = "";
                    }
                }
                else if (node.InnerText == "sys_forename")
                {
                    // sDTL is read here but not used in this branch.
                    string sDT = node.GetAttribute("displaytable");
                    string sDTL = node.GetAttribute("displaytablelink");
                    // The mastertablelink attribute decides which joined user's name is shown when
                    // displaytable is "user".
                    string sMTL = node.GetAttribute("mastertablelink");                                        
                    // sR starts as the field's own name and is only replaced for the two known
                    // display tables. For example, displaytable "user" with mastertablelink
                    // "sys_requestedby" reads "requestedby_forename". Displaytable "user" with any
                    // other link keeps "sys_forename".
                    string sR = node.InnerText;                    
                    //for enduser we use a different field, the standard one
                    if (sDT == "euser")
                    {
                        // End users always read euser_forename, whatever mastertablelink says.
                        sR = "euser_forename";                        
                    }
                    else if (sDT == "user")
                    {
                        if (sMTL == "sys_assignedto")
                        {
                            sR = "assignedto_forename";                            
                        }
                        else if (sMTL == "sys_requestedby")
                        {
                            sR = "requestedby_forename";                            
                        }                        
                    }
                    // The name is looked up through GetValue with the chosen column name, not
                    // through nodeValue, which holds the value of the sys_forename column itself.
                    lb1.Text = GetValue(sR);
                }
                else if (node.InnerText == "sys_surname")
                {
                    // Surnames follow the same routing as forenames. The displaytable and
                    // mastertablelink pair picks the column.
                    string sDT = node.GetAttribute("displaytable");
                    string sDTL = node.GetAttribute("displaytablelink");
                    string sMTL = node.GetAttribute("mastertablelink");                                        
                    string sR = node.InnerText;                    
                    //for enduser we use a different field, the standard one
                    if (sDT == "euser")
                    {
                        // For example, displaytable "euser" gives "euser_surname" regardless of
                        // the link attribute.
                        sR = "euser_surname";                        
                    }
                    else if (sDT == "user")
                    {
                        if (sMTL == "sys_assignedto")
                        {
                            sR = "assignedto_surname";
                        }
                        else if (sMTL == "sys_requestedby")
                        {
                            sR = "requestedby_surname";
                        }
                    }
                    // GetValue receives the chosen column name. It may differ from the element's
                    // inner text.
                    lb1.Text = GetValue(sR);
                }
                else
                {
                    // Every other read-only field shows the raw looked-up value with no date or
                    // decimal formatting.
                    lb1.Text = nodeValue;
                }
                // Read-only field IDs use the same "lb" prefix as labels. For example,
                // "readonlyfield2" becomes "lbreadonlyfield2".
                lb1.ID = "lb" + node.Name;
                lb1.Style["Top"] = node.GetAttribute("top") + "px";
                lb1.Style["Left"] = node.GetAttribute("left") + "px";
                lb1.Style["Position"] = "absolute";
                lb1.Font.Name = node.GetAttribute("font-family");
                lb1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                lb1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                // The label is added after all its properties are set. No ClientID is needed for
                // it because it is not registered in the client arrays.
                form1.Controls.Add(lb1);

                if (node.GetAttribute("tabindex") == "1")
                {
                    lb1.Focus();
                }
            }
            //Hyperlink
            else if (node.Name.Length >= 9 && (node.Name.Substring(0, 9).ToLower() == "hyperlink"))
            {
                // Layout hyperlinks are plain navigation links. They never post back or touch the
                // client arrays.
                HyperLink hl1 = new HyperLink();
                // An empty target attribute gives an empty Target, so the link opens in the same
                // window.
                hl1.Target = node.GetAttribute("target");
                // Placeholders in the URL are filled from dsOldValue, the stored record, not from
                // values edited on the page.
                hl1.NavigateUrl = LayUtil.RplDataVal(node.GetAttribute("url"), dsOldValue);
                // With an image the link shows the picture with imagealt as its tooltip. Without
                // one it shows the text with the layout's font and colour.
                if (node.GetAttribute("image") != "")
                {
                    // The image path is used as written in the layout.
                    hl1.ImageUrl = node.GetAttribute("image");
                    // Tooltip text comes from imagealt and goes through RplTm, like label text, so
                    // the same Application-based replacement applies to it.
                    hl1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                }
                else
                {
                    // The link text is the element's inner text after RplTm, not a looked-up data
                    // value.
                    hl1.Text = LayUtil.RplTm(Application, node.InnerText);
                    hl1.Font.Name = node.GetAttribute("font-family");
                    hl1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                }
                // For example, an element "hyperlink1" gets the ID "hlhyperlink1".
                hl1.ID = "hl" + node.Name;
                // LayUtil.IsNumeric guards Int16.Parse. A numeric value outside the Int16 range
                // would still throw.
                if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                {
                    hl1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                }
                // Hyperlinks get position styles after their tab index, but the order has no
                // effect on the result.
                hl1.Style["Top"] = node.GetAttribute("top") + "px";
                hl1.Style["Left"] = node.GetAttribute("left") + "px";
                hl1.Style["Position"] = "absolute";

                // The link is added last. Its URL was already resolved from dsOldValue before the
                // add.
                form1.Controls.Add(hl1);

                if (node.GetAttribute("tabindex") == "1")
                {
                    hl1.Focus();
                }

            }//end hyperlink
            //Field dropdown
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "field")
            {
                // The "fieldc" prefix must be tested before the plain "field" handling because
                // every "fieldc" name also starts with "field". Fieldc elements become drop-downs
                // filled from the "values" attribute.
                if (node.Name.Length >= 6 && node.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    // Fieldc drop-downs take their list from the layout itself, not from a lookup
                    // table.
                    WebDropDown dd1 = new WebDropDown();

                    // For example, "fieldc4" gets the ID "ddfieldc4".
                    dd1.ID = "dd" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        // This is the same guarded parse used everywhere below. A tabindex that
                        // passes IsNumeric but is outside the Int16 range throws here.
                        dd1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string sWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(sWidth))
                    {
                        // LayUtil.DDDefWidth is used as text and gets "px" appended, so it must
                        // hold a plain number.
                        sWidth = LayUtil.DDDefWidth;
                    }
                    // For example, width "180" gives 180px, and a missing width gives DDDefWidth
                    // followed by "px".
                    dd1.Width = new Unit(sWidth + "px");
                    dd1.Style["Top"] = node.GetAttribute("top") + "px";
                    dd1.Style["Left"] = node.GetAttribute("left") + "px";
                    dd1.Style["Position"] = "absolute";
                    // Drop-downs higher on the page get a larger z-index, so an opened list
                    // overlaps the controls below it. For example, top 120 gives 19880 and top 300
                    // gives 19700. A top value that is not an integer keeps 20000.
                    string strZindex = "20000";
                    string strTop = node.GetAttribute("top");
                    int nTop = 0;
                    if (Int32.TryParse(strTop, out nTop))
                    {
                        // Any integer top works, including negatives. For example, top -50 gives
                        // 20050, placing that list above all others.
                        strZindex = (20000 - nTop).ToString();
                    }
                    dd1.Style["Z-Index"] = strZindex;
                    // The maximum height comes from LayUtil.DropDownMaxHeight and caps how tall
                    // the opened list may grow.
                    dd1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    // The container height starts at 0 so the list sizes itself, up to
                    // DropDownMaxHeight.
                    dd1.DropDownContainerHeight = new Unit("0px");
                    // ForeColor is set on the control, but the font family and size are applied
                    // through the CSS rule added next.
                    dd1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    //font css
                    sbCss.Append(LayUtil.GetDropDownFontCss(dd1, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));
                    // DropDown display mode shows a closed box that opens a list, rather than an
                    // always-open list.
                    dd1.DisplayMode = DropDownDisplayMode.DropDown;
                    // bRequired is true unless userreq is exactly "true"; a missing attribute also
                    // gives true.
                    bool bRequired = false;
                    // For example, userreq "true" gives bRequired false, while "false", "TRUE" or
                    // a missing attribute all give true.
                    if (node.GetAttribute("userreq") != "true")
                    {
                        bRequired = true;
                    }
                    // SetDropDown builds the items from the values attribute and uses bRequired
                    // while filling them. It must run before SelectedValue is set, or there would
                    // be no items to select.
                    SetDropDown(dd1, node.GetAttribute("values"), bRequired);

                    // An empty stored value leaves whatever SetDropDown selected.
                    if (nodeValue != "")
                    {
                        // The stored value is selected by item value. A value that matches no item
                        // is passed to the control as is.
                        dd1.SelectedValue = nodeValue;
                    }
                    // The drop-down is added before its ClientID is read for the client arrays
                    // below.
                    form1.Controls.Add(dd1);
                    //we save the ctrl id and type
                    sbTxt.Append("arrCtrlID[");
                    // The current nLen is written as the index. For example, the first registered
                    // control on a form produces "arrCtrlID[0]='sys_x';".
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    // The inner text, meaning the data column name, is the key client script uses
                    // to find this control.
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    // Reading ClientID after the add gives the full rendered ID, including the
                    // placeholder's naming prefix.
                    sbTxt.Append(dd1.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    // "DD" tells client script to read this entry as a drop-down.
                    sbTxt.Append("DD");
                    sbTxt.Append("';");

                    // nLen is raised only after all three array entries are written, so the three
                    // share one index.
                    nLen++;
                    //user level readonly
                    if (UserReadOnly(node))
                    {
                        // Disabling the drop-down stops the user from changing it. In standard
                        // HTML a disabled control's value is not submitted.
                        dd1.Enabled = false;                        
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dd1.Focus();
                    }
                }//end dropdown
                else
                {
                    //here we want to know if the field has a value
                    if (htCols[node.InnerText] == null)
                    {
                        // A field whose column is missing from htCols produces no control and no
                        // array entry, so client script never sees it.
                        continue;
                    }
                    // sType is the column's type name from htCols. This code tests it against
                    // "DateTime" and "Decimal".
                    string sType = htCols[node.InnerText].ToString();
                    //if it is HTML on textarea, we do html editor
                    if (node.GetAttribute("htmleditor") == "true")
                    {                        
                        // The editor is wrapped in an absolutely positioned div; the div, not the
                        // editor, carries top and left.
                        RadEditor reHTML = LayUtil.CreateHTMLEditor(Page,node);
                        // The editor's content is the stored value as is, with no change for HTML.
                        reHTML.Content = nodeValue;
                        
                        // The wrapping div exists only to carry the position, since
                        // CreateHTMLEditor builds the editor from the node alone.
                        System.Web.UI.HtmlControls.HtmlGenericControl div = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
                        div.Style["Top"] = node.GetAttribute("top") + "px";
                        div.Style["Left"] = node.GetAttribute("left") + "px";                        
                        div.Style["Position"] = "absolute";
                        div.Controls.Add(reHTML);
                        // The div, with the editor inside it, joins the placeholder. The editor's
                        // ClientID then reflects that placement.
                        form1.Controls.Add(div);
                        // OnClientCommandExecuting names a client function that must exist on the
                        // page.
                        reHTML.OnClientCommandExecuting = "OnClientCommandExecuting";
                        //we save the ctrl id and type
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        // The editor's own ClientID is registered, not the wrapping div's.
                        sbTxt.Append(reHTML.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("HTML");
                        sbTxt.Append("';");
                        //we need to save the size for charge for validations
                        sbTxt.Append("arrCtrlSize[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        // arrCtrlSize is set only for HTML editors, so other indexes in that array
                        // stay undefined on the client. htColSize must contain the field, or
                        // ToString throws.
                        sbTxt.Append(htColSize[node.InnerText].ToString());                        
                        sbTxt.Append("';");
                        // Unlike the other kinds, an HTML editor writes four array entries before
                        // nLen is raised.
                        nLen++;
                        //user level readonly
                        if (UserReadOnly(node))
                        {
                            // Setting Enabled to false on the editor stops editing when
                            // UserReadOnly says so.
                            reHTML.Enabled = false;
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            reHTML.Focus();
                        }
                    }
                    else if (sType == "DateTime")
                    {
                        // Date pickers fall back to LayUtil.DatePickerDefWidth when the layout
                        // width is not numeric.
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.DatePickerDefWidth;
                        }
                        WebDatePicker dp1 = new WebDatePicker();
                        dp1.Width = new Unit(sWidth + "px");
                        // For example, "field7" becomes "datepickerfield7".
                        dp1.ID = "datepicker" + node.Name;
                        // "g" is the general short date with short time pattern, used both for
                        // display and while editing.
                        dp1.DisplayModeFormat = "g";
                        dp1.EditModeFormat = "g";
                        // The spin buttons appear only while the mouse is over the picker.
                        dp1.Buttons.SpinButtonsDisplay = ButtonDisplay.OnMouseEnter;
                        dp1.Font.Name = node.GetAttribute("font-family");
                        dp1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        dp1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        dp1.Style["Top"] = node.GetAttribute("top") + "px";
                        dp1.Style["Left"] = node.GetAttribute("left") + "px";
                        dp1.Style["Position"] = "absolute";
                        // The calendar slides open downwards from the picker.
                        dp1.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                        // An empty value leads either to the current time (autopopulate) or to an
                        // empty nullable picker.
                        if (nodeValue != "")
                        {
                            //gets the offset for the user                            
                            //is app local time
                            if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                            {
                                // Convert.ToDateTime parses with the current culture, so the
                                // stored value must be in a format that culture can read.
                                DateTime dtOld = Convert.ToDateTime(nodeValue);
                                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                                {
                                    // UtcTimeset holds a whole number of minutes. For example,
                                    // "-300" moves the value five hours earlier and "60" moves it
                                    // one hour later. Text that is not an integer throws in
                                    // Convert.ToInt32.
                                    dtOld = dtOld.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                                }
                                // The shifted value is turned back into a string and parsed below,
                                // so both conversions use the current culture's date format.
                                nodeValue = Convert.ToString(dtOld);
                            }
                            //we need to have local time for this date                            
                            DateTime dtVal = DateTime.Parse(nodeValue);
                            // The parsed value is assigned directly. A stored string that cannot
                            // be parsed throws here.
                            dp1.Value = dtVal;
                        }
                        else
                        {
                            if (node.GetAttribute("autopopulate") == "true")
                            {
                                // The offset for a new date is applied without the "+0" and empty
                                // checks used for stored values, so an empty UtcTimeset throws in
                                // Convert.ToInt32.
                                DateTime dtVal;
                                if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                                {
                                    //we need to have local time for this date                            
                                    dtVal = DateTime.Now.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                                }
                                else
                                {
                                    // Without app local time, the server's local clock gives the
                                    // starting value.
                                    dtVal = DateTime.Now;
                                }
                                dp1.Value = dtVal;
                            }
                            else
                            {
                                // Only this case makes the picker nullable, so a value set above
                                // cannot be cleared by the user unless the picker allows null by
                                // default.
                                dp1.Nullable = true;
                                // A null value leaves the picker blank on first display.
                                dp1.Value = null;
                            }
                        }

                        // The picker is added before its tab index and focus are set. It is not
                        // registered in the client arrays.
                        form1.Controls.Add(dp1);
                        // TabIndex is set after the picker is added to the tree. The value is the
                        // same as if it were set before.
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            dp1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            dp1.Focus();
                        }

                        //user level readonly
                        if (UserReadOnly(node))
                        {
                            // ReadOnly blocks editing but leaves the picker enabled.
                            dp1.ReadOnly = true;
                        }
                    }
                    else
                    {
                        //textbox
                        TextBox txt1 = new TextBox();
                        // For example, "field2" becomes "textfield2".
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
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.TextDefWidth;
                        }
                        txt1.Width = new Unit(sWidth + "px");
                        string sHeight = node.GetAttribute("height");
                        // Any numeric height turns the box into a multi-line textarea; without a
                        // height it stays single-line.
                        if (LayUtil.IsNumeric(sHeight))
                        {
                            // MultiLine makes the box render as a textarea. Height is the only
                            // attribute that decides this.
                            txt1.TextMode = TextBoxMode.MultiLine;
                            txt1.Height = new Unit(sHeight + "px");
                        }
                        //we need to format all decimal fields
                        if (sType == "Decimal")
                        {
                            if (LayUtil.IsNumeric(nodeValue))
                            {
                                // F2 always gives two decimals. For example, "12.5" becomes
                                // "12.50" and "3" becomes "3.00". A value that fails IsNumeric is
                                // shown unchanged.
                                nodeValue = String.Format("{0:F2}", decimal.Parse(nodeValue));
                            }
                        }
                        // The formatted text is set before MaxLength, which does not trim text
                        // already in the box.
                        txt1.Text = nodeValue;

                        //size
                        string sSize = htColSize[node.InnerText].ToString();
                        // A size that passes IsNumeric but fails Int32.Parse, such as a decimal or
                        // very large value, is ignored and MaxLength keeps its default.
                        if (LayUtil.IsNumeric(sSize))
                        {
                            try
                            {
                                txt1.MaxLength = Int32.Parse(sSize);
                            }
                            catch { }
                        }
                        // The text box is added before its ClientID is written to the arrays
                        // below.
                        form1.Controls.Add(txt1);
                        //we save the ctrl id and type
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
                        // Generic field text boxes register as "TEXTBOX" whether single-line or
                        // multi-line.
                        nLen++;
                        //user level readonly
                        if (UserReadOnly(node))
                        {
                            // The generic field text box becomes read-only, unlike the generic
                            // sys_ text box further down, which is disabled instead.
                            txt1.ReadOnly = true;
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            txt1.Focus();
                        }
                    }
                }
            }//end field dropdown
            //Image
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "image")
            {
                // Images are plain HTML img elements with no server ID and no client array entry.
                System.Web.UI.HtmlControls.HtmlImage img1 = new System.Web.UI.HtmlControls.HtmlImage();
                // The element's inner text is used directly as the image source.
                img1.Src = node.InnerText;
                // Border 0 removes the default border drawn around an image.
                img1.Border = 0;
                //the hand pointer does nothing, we have to erase it
                img1.Style["Cursor"] = "auto !important";
                img1.Style["Top"] = node.GetAttribute("top") + "px";
                img1.Style["Left"] = node.GetAttribute("left") + "px";
                img1.Style["Position"] = "absolute";
                //height,width
                if (LayUtil.IsNumeric(node.GetAttribute("width")))
                {
                    // Width and height are applied only when numeric; otherwise the image keeps
                    // its natural size.
                    img1.Width = Int32.Parse(node.GetAttribute("width"));
                }

                if (LayUtil.IsNumeric(node.GetAttribute("height")))
                {
                    // For example, height "48" gives an image 48 pixels tall. A non-numeric height
                    // is ignored.
                    img1.Height = Int32.Parse(node.GetAttribute("height"));
                }
                // The image is added last. Its focus request below only matters when its tabindex
                // is "1".
                form1.Controls.Add(img1);

                if (node.GetAttribute("tabindex") == "1")
                {
                    img1.Focus();
                }
            }
            //Button
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                //we check if hidden
                if (LayUtil.GetAttribute(node,"hide") == "true")
                {
                    // A hidden button adds nothing at all, so its handler is not wired for this
                    // request.
                    continue;
                }
                //buttons on tab
                string sOnTab = LayUtil.GetAttribute(node, "ontab");
                // Buttons marked ontab are not placed here; they are expected to be rendered with
                // the tab content.
                if (sOnTab == "true")
                {
                    continue;
                }                
                // Each known button name gets its own handler. Any other "sys_b" name falls to the
                // last branch and shares the save handler.
                if (node.Name == "sys_button1")//save
                {
                    // The save button is an ImageButton, so a click posts back with the clicked
                    // coordinates and raises Click on the server.
                    ImageButton ibtn1 = new ImageButton();
                    // For example, "sys_button1" gets the ID "imgbtnsys_button1". This fixed ID
                    // lets the same button be found again on postback so its Click event fires.
                    ibtn1.ID = "imgbtn" + node.Name;
                    ibtn1.ImageUrl = node.GetAttribute("image");
                    //we added the click for ajax call, one change will not enough for partial postback
                    ibtn1.Click += new ImageClickEventHandler(sys_button1_Click);

                    //we want to disable the button when clicked to avoid multiple actions
                    ibtn1.OnClientClick = "javascript:disablebuttonaftersavee(this);javascript:__doPostBack(this.name,'');return false;";
                    // The tab index is set before the button is added and again after the add
                    // below.
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ibtn1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    //tooltip button
                    ibtn1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    // AlternateText shows when the image fails to load, and it uses the same
                    // imagealt text as the tooltip.
                    ibtn1.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    // The cursor style "hand" is the pointer name used by older browsers. It is
                    // set on every image button in this method.
                    ibtn1.Style["cursor"] = "hand";
                    ibtn1.Style["Top"] = node.GetAttribute("top") + "px";
                    ibtn1.Style["Left"] = node.GetAttribute("left") + "px";
                    ibtn1.Style["Position"] = "absolute";
                    
                    form1.Controls.Add(ibtn1);
                    // Registering the button as a postback control makes it do a full postback
                    // even inside an UpdatePanel, so all the dynamically built controls are
                    // rebuilt from scratch.
                    ScriptManager1.RegisterPostBackControl(ibtn1);
                    // TabIndex is assigned twice with the same value, before and after the button
                    // is added, with the same result.
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ibtn1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        ibtn1.Focus();
                    }
                }
                else if (node.Name == "sys_button2")//add
                {
                    // The add button follows the same pattern as save but calls sys_button2_Click
                    // and has no client-side disabling.
                    ImageButton ibtn1 = new ImageButton();
                    ibtn1.ID = "imgbtn" + node.Name;
                    ibtn1.ImageUrl = node.GetAttribute("image");
                    // The script posts back under the button's own name and then returns false to
                    // cancel the image's default submit. This way exactly one postback happens,
                    // and the server still recognises which button raised it.
                    ibtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    // The server handler is attached on every build, so the dynamically created
                    // button can raise Click on the postback.
                    ibtn1.Click += new ImageClickEventHandler(sys_button2_Click);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ibtn1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    //tooltip button
                    ibtn1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.Style["cursor"] = "hand";
                    ibtn1.Style["Top"] = node.GetAttribute("top") + "px";
                    ibtn1.Style["Left"] = node.GetAttribute("left") + "px";
                    ibtn1.Style["Position"] = "absolute";                    
                    form1.Controls.Add(ibtn1);                    
                    ScriptManager1.RegisterPostBackControl(ibtn1);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ibtn1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        ibtn1.Focus();
                    }
                }//end add
                else if (node.Name == "sys_button3")//task
                {
                    //we first check if have o dont have items
                    string sIm = node.GetAttribute("image");
                    // nT stays 0 for a new change, which keeps the plain image and a count of zero
                    // in the tooltip.
                    int nT = 0;
                    // sys_change_id must be present in ViewState here, or ToString throws. An
                    // empty value means a new change, so no count is queried and the tooltip shows
                    // "(0 items)".
                    if (this.ViewState["sys_change_id"].ToString() != "")
                    {
                        // ChangeDA.GetChangeTaskCnt returns the number of tasks for this change
                        // id, and that number decides the image and the tooltip count.
                        nT = ChangeDA.GetChangeTaskCnt(this.ViewState["sys_change_id"].ToString());
                        // The alternative image is used only when tasks exist and hasitemsimage is
                        // set; otherwise the plain image stays.
                        if (nT > 0)
                        {
                            if (node.GetAttribute("hasitemsimage") != "")
                            {
                                sIm = node.GetAttribute("hasitemsimage");
                            }
                        }
                    }

                    ImageButton ibtn1 = new ImageButton();
                    ibtn1.ID = "imgbtn" + node.Name;
                    // sIm holds either the plain image or, when tasks exist and an alternative is
                    // configured, the hasitemsimage path.
                    ibtn1.ImageUrl = sIm;
                    ibtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    ibtn1.Click += new ImageClickEventHandler(sys_button3_Click);
                    //tooltip button
                    ibtn1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nT.ToString() + " items)";
                    // For example, imagealt "Tasks" with three tasks gives "Tasks (3 items)". The
                    // same text is used for the tooltip and the alternate text.
                    ibtn1.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + nT.ToString() + " items)";
                    ibtn1.Style["cursor"] = "hand";
                    ibtn1.Style["Top"] = node.GetAttribute("top") + "px";
                    ibtn1.Style["Left"] = node.GetAttribute("left") + "px";
                    ibtn1.Style["Position"] = "absolute";
                    form1.Controls.Add(ibtn1);                    
                    ScriptManager1.RegisterPostBackControl(ibtn1);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ibtn1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        ibtn1.Focus();
                    }
                }//end task
                else if (node.Name == "sys_button4")//copy
                {
                    // The copy button is a plain link to GetListURL(true), so clicking it
                    // navigates instead of posting back.
                    HyperLink hl1 = new HyperLink();
                    // GetListURL(true) builds the link address, so a copy needs no postback or
                    // Click handler.
                    hl1.NavigateUrl= GetListURL(true);                    
                    // The copy link shows the layout image. It has no text, so only the tooltip
                    // describes it.
                    hl1.ImageUrl = node.GetAttribute("image");
                    //tooltip button
                    hl1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    // The copy link gets no ID, so the framework generates one.
                    hl1.Style["cursor"] = "hand";
                    hl1.Style["Top"] = node.GetAttribute("top") + "px";
                    hl1.Style["Left"] = node.GetAttribute("left") + "px";
                    hl1.Style["Position"] = "absolute";
                    form1.Controls.Add(hl1);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        hl1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        hl1.Focus();
                    }
                }//end copy
                else if (node.Name == "sys_button5")//attach
                {
                    // The attach button always shows the plain image. Only the attached button
                    // below swaps images by count.
                    ImageButton ibtn1 = new ImageButton();
                    ibtn1.ID = "imgbtn" + node.Name;
                    ibtn1.ImageUrl = node.GetAttribute("image");
                    ibtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    // sys_button5_Click handles the postback. Its client script matches the other
                    // buttons that post back.
                    ibtn1.Click += new ImageClickEventHandler(sys_button5_Click);
                    //tooltip button
                    ibtn1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.Style["cursor"] = "hand";
                    ibtn1.Style["Top"] = node.GetAttribute("top") + "px";
                    ibtn1.Style["Left"] = node.GetAttribute("left") + "px";
                    ibtn1.Style["Position"] = "absolute";
                    form1.Controls.Add(ibtn1);                    
                    ScriptManager1.RegisterPostBackControl(ibtn1);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ibtn1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        ibtn1.Focus();
                    }
                }//end attach
                else if (node.Name == "sys_button6")//attached
                {
                    //we first check if have o dont have attachments
                    string sIm = node.GetAttribute("image");
                    // Unlike the task button, the attachment count is queried even when
                    // sys_change_id is empty.
                    int n = ChangeDA.GetChangeAttchCnt(this.ViewState["sys_change_id"].ToString());
                    // For example, a count of 2 with hasitemsimage set shows that image. A count
                    // of 0 keeps the plain one.
                    if (n > 0)
                    {
                        if (node.GetAttribute("hasitemsimage") != "")
                        {
                            sIm = node.GetAttribute("hasitemsimage");
                        }
                    }

                    ImageButton ibtn1 = new ImageButton();
                    ibtn1.ID = "imgbtn" + node.Name;
                    // The chosen image is applied only after the count is known, so the count
                    // query runs before the button exists.
                    ibtn1.ImageUrl = sIm;
                    ibtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    ibtn1.Click += new ImageClickEventHandler(sys_button6_Click);
                    //tooltip button
                    ibtn1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + n.ToString() + " items)";
                    // The tooltip and alternate text add the attachment count, for example "Files
                    // (0 items)" when there are none.
                    ibtn1.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + n.ToString() + " items)";
                    ibtn1.Style["cursor"] = "hand";
                    ibtn1.Style["Top"] = node.GetAttribute("top") + "px";
                    ibtn1.Style["Left"] = node.GetAttribute("left") + "px";
                    ibtn1.Style["Position"] = "absolute";
                    form1.Controls.Add(ibtn1);
                    ScriptManager1.RegisterPostBackControl(ibtn1);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ibtn1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        ibtn1.Focus();
                    }
                }//end attached
                else if (node.Name == "sys_button7")//comments
                {
                    //we need the global comments Xml
                    nodeComment = node;

                    // With inline comments on, no comment button is rendered: a saved change shows
                    // its comment list in the button's place.
                    if (xmlForm.DocumentElement.GetAttribute("commentsinline") == "true")
                    {
                        // A new change (empty id) adds nothing inline, and no comment button is
                        // drawn either.
                        if (this.ViewState["sys_change_id"].ToString() != "")
                        {
                            // FormPageBR.InlineComments receives the node, the comment and return
                            // pages, the key name, the change id and the session, and builds the
                            // control that is added here.
                            form1.Controls.Add(FormPageBR.InlineComments(node, "ChangeComment.aspx", "ChangeInfo.aspx", "sys_change_id", ViewState["sys_change_id"].ToString(), Session));
                        }
                    }
                    else
                    {
                        //we first check if have o dont have comments
                        string sIm = node.GetAttribute("image");
                        // n is the total number of comments and nRead the number this user has
                        // read. Both stay 0 for a new change.
                        int n = 0;
                        int nRead = 0;
                        if (this.ViewState["sys_change_id"].ToString() != "")
                        {
                            // ChangeDA.GetCommentCntByChangeId returns the comment count that is
                            // shown in the tooltip.
                            n = ChangeDA.GetCommentCntByChangeId(this.ViewState["sys_change_id"].ToString());

                            // nRead is the number of comments this user has read. Session["User"]
                            // must be set, or ToString throws.
                            nRead = ChangeDA.GetCommentReadCntByUserChangeId(this.ViewState["sys_change_id"].ToString(), Session["User"].ToString());
                            // For example, n 5 and nRead 3 picks the unread image. n 5 and nRead 5
                            // picks hasitemsimage. n 0 keeps the plain image. An empty attribute
                            // for the chosen case also keeps the plain image.
                            if (n > 0)
                            {
                                //we check if there are unread comments buttonhasunreaditemsimg
                                if (n > nRead)
                                {
                                    if (node.GetAttribute("buttonhasunreaditemsimg") != "")
                                    {
                                        sIm = node.GetAttribute("buttonhasunreaditemsimg");
                                    }
                                }
                                else
                                {
                                    if (node.GetAttribute("hasitemsimage") != "")
                                    {
                                        sIm = node.GetAttribute("hasitemsimage");
                                    }
                                }

                            }
                        }

                        ImageButton ibtn1 = new ImageButton();
                        ibtn1.ID = "imgbtn" + node.Name;
                        // sIm now holds one of three images chosen above: plain, unread or has
                        // items.
                        ibtn1.ImageUrl = sIm;
                        ibtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        ibtn1.Click += new ImageClickEventHandler(sys_button7_Click);
                        //tooltip button
                        ibtn1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + n.ToString() + " items)";
                        ibtn1.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + n.ToString() + " items)";
                        ibtn1.Style["cursor"] = "hand";
                        ibtn1.Style["Top"] = node.GetAttribute("top") + "px";
                        ibtn1.Style["Left"] = node.GetAttribute("left") + "px";
                        ibtn1.Style["Position"] = "absolute";
                        form1.Controls.Add(ibtn1);
                        ScriptManager1.RegisterPostBackControl(ibtn1);
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            ibtn1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            ibtn1.Focus();
                        }
                    }
                }//end comments
                else if (node.Name == "sys_button9")//template
                {
                    // The template button has no server Click handler. Its OnClientClick always
                    // returns false, so it never posts back.
                    ImageButton ibtn1 = new ImageButton();
                    // The template button gets no ID, so its ID is generated by the framework and
                    // may shift if controls are added before it.
                    ibtn1.ImageUrl = node.GetAttribute("image");
                    // Without bAllowChange the click only calls CheckAllowed on the client and
                    // never posts back.
                    if (bAllowChange)
                    {
                        // selecttemplate must exist in the page's client script. Returning false
                        // stops the image from submitting.
                        ibtn1.OnClientClick = "selecttemplate();return false;";
                    }
                    else
                    {
                        ibtn1.OnClientClick = "CheckAllowed(this);return false;";
                    }
                    //tooltip button
                    ibtn1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.Style["cursor"] = "hand";
                    ibtn1.Style["Top"] = node.GetAttribute("top") + "px";
                    ibtn1.Style["Left"] = node.GetAttribute("left") + "px";
                    ibtn1.Style["Position"] = "absolute";
                    form1.Controls.Add(ibtn1);                    
                    // The button is registered as a postback control even though its client script
                    // always cancels the submit.
                    ScriptManager1.RegisterPostBackControl(ibtn1);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ibtn1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        ibtn1.Focus();
                    }
                }//end template
                else if (node.Name == "sys_button12")//close
                {
                    // The close button posts back to sys_button12_Click with the same client
                    // pattern as add.
                    ImageButton ibtn1 = new ImageButton();
                    ibtn1.ID = "imgbtn" + node.Name;
                    ibtn1.ImageUrl = node.GetAttribute("image");
                    ibtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    // The handler is wired on every build so the postback from
                    // "imgbtnsys_button12" finds it.
                    ibtn1.Click += new ImageClickEventHandler(sys_button12_Click);
                    //tooltip button
                    ibtn1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.Style["cursor"] = "hand";
                    ibtn1.Style["Top"] = node.GetAttribute("top") + "px";
                    ibtn1.Style["Left"] = node.GetAttribute("left") + "px";
                    ibtn1.Style["Position"] = "absolute";
                    form1.Controls.Add(ibtn1);
                    ScriptManager1.RegisterPostBackControl(ibtn1);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ibtn1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        ibtn1.Focus();
                    }
                }//end close
                else if (node.Name == "sys_button13")//cancel
                {
                    // The cancel button posts back to sys_button13_Click. Nothing here checks
                    // bAllowChange.
                    ImageButton ibtn1 = new ImageButton();
                    ibtn1.ID = "imgbtn" + node.Name;
                    ibtn1.ImageUrl = node.GetAttribute("image");
                    ibtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    // sys_button13_Click runs on the server after the button-named postback.
                    ibtn1.Click += new ImageClickEventHandler(sys_button13_Click);
                    //tooltip button
                    ibtn1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.Style["cursor"] = "hand";
                    ibtn1.Style["Top"] = node.GetAttribute("top") + "px";
                    ibtn1.Style["Left"] = node.GetAttribute("left") + "px";
                    ibtn1.Style["Position"] = "absolute";
                    form1.Controls.Add(ibtn1);
                    ScriptManager1.RegisterPostBackControl(ibtn1);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ibtn1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        ibtn1.Focus();
                    }
                }//end cancel
                else if (node.Name == "sys_button14")//emailrequest
                {
                    // The email request button posts back to sys_button14_Click.
                    ImageButton ibtn1 = new ImageButton();
                    ibtn1.ID = "imgbtn" + node.Name;
                    ibtn1.ImageUrl = node.GetAttribute("image");
                    ibtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    // The handler is wired with the same fixed-ID pattern so the event can be
                    // routed on postback.
                    ibtn1.Click += new ImageClickEventHandler(sys_button14_Click);
                    //tooltip button
                    ibtn1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.Style["cursor"] = "hand";
                    ibtn1.Style["Top"] = node.GetAttribute("top") + "px";
                    ibtn1.Style["Left"] = node.GetAttribute("left") + "px";
                    ibtn1.Style["Position"] = "absolute";
                    form1.Controls.Add(ibtn1);
                    ScriptManager1.RegisterPostBackControl(ibtn1);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ibtn1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        ibtn1.Focus();
                    }
                }//end emailrequest
                else if (node.Name == "sys_button15")//emailclient
                {
                    // The email client button posts back to sys_button15_Click.
                    ImageButton ibtn1 = new ImageButton();
                    ibtn1.ID = "imgbtn" + node.Name;
                    ibtn1.ImageUrl = node.GetAttribute("image");
                    ibtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    // sys_button15_Click is attached on every request, like the other button
                    // handlers.
                    ibtn1.Click += new ImageClickEventHandler(sys_button15_Click);
                    //tooltip button
                    ibtn1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.Style["cursor"] = "hand";
                    ibtn1.Style["Top"] = node.GetAttribute("top") + "px";
                    ibtn1.Style["Left"] = node.GetAttribute("left") + "px";
                    ibtn1.Style["Position"] = "absolute";
                    form1.Controls.Add(ibtn1);
                    ScriptManager1.RegisterPostBackControl(ibtn1);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ibtn1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        ibtn1.Focus();
                    }
                }//end emailclient
                //extra button
                else
                {
                    // Any other sys_b element name, for example "sys_button20", lands here with
                    // the ID "imgbtnsys_button20".
                    ImageButton ibtn1 = new ImageButton();
                    ibtn1.ID = "imgbtn" + node.Name;
                    ibtn1.ImageUrl = node.GetAttribute("image");
                    // Extra buttons post back to the save handler only when changes are allowed;
                    // otherwise they run CheckAllowed on the client and are not wired on the
                    // server.
                    if (bAllowChange)
                    {
                        ibtn1.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        // Extra buttons reuse sys_button1_Click, so clicking one runs the same
                        // server code as the save button.
                        ibtn1.Click += new ImageClickEventHandler(sys_button1_Click);
                    }
                    else
                    {
                        ibtn1.OnClientClick = "CheckAllowed(this);return false;";
                    }
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ibtn1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    //tooltip button
                    ibtn1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    ibtn1.Style["cursor"] = "hand";
                    ibtn1.Style["Top"] = node.GetAttribute("top") + "px";
                    ibtn1.Style["Left"] = node.GetAttribute("left") + "px";
                    ibtn1.Style["Position"] = "absolute";

                    // The button is added and registered as a postback control even when it has no
                    // server handler.
                    form1.Controls.Add(ibtn1);                    
                    ScriptManager1.RegisterPostBackControl(ibtn1);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        ibtn1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        ibtn1.Focus();
                    }
                }
            }//end buttons
            else//sys
            {
                //validate textbox size, we have to get it from the table
                if (node.Name.Length >= 4 && node.Name.Substring(0, 4).ToLower() == "sys_")
                {
                    //we ignore the OnTab
                    if (node.InnerText == "sys_change_description" || node.InnerText == "sys_change_impact" || node.InnerText == "sys_change_implementation" || node.InnerText == "sys_change_rollback")
                    {
                        // The ontab check applies only to these four long text columns. Other sys_
                        // fields ignore the attribute.
                        string sOnTab = LayUtil.GetAttribute(node, "ontab");
                        if (sOnTab == "true")
                        {
                            // An ontab field is skipped here and leaves no client array entry from
                            // this loop.
                            continue;
                        }
                    }
                    // The change id box is always disabled and is not added to the client arrays,
                    // so client script cannot find it by field name.
                    if (node.InnerText == "sys_change_id")
                    {
                        // The change id box always shows the stored value, including on postback.
                        TextBox txt1 = new TextBox();
                        txt1.Text = nodeValue;
                        txt1.ID = "text" + node.Name;
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            txt1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.TextDefWidth;
                        }
                        txt1.Width = new Unit(sWidth + "px");
                        txt1.Font.Name = node.GetAttribute("font-family");
                        txt1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        txt1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        //readonly 
                        txt1.Enabled = false;
                        // Position styles are set after the box is disabled. The order does not
                        // affect rendering.
                        txt1.Style["Top"] = node.GetAttribute("top") + "px";
                        txt1.Style["Left"] = node.GetAttribute("left") + "px";
                        txt1.Style["Position"] = "absolute";
                        string sHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(sHeight))
                        {
                            txt1.TextMode = TextBoxMode.MultiLine;
                            txt1.Height = new Unit(sHeight + "px");
                        }

                        form1.Controls.Add(txt1);
                        //size
                        string sSize = htColSize[node.InnerText].ToString();
                        // The stored column size becomes MaxLength. The htColSize lookup before it
                        // throws if the column is missing.
                        if (LayUtil.IsNumeric(sSize))
                        {
                            try
                            {
                                txt1.MaxLength = Int32.Parse(sSize);
                            }
                            catch { }
                        }
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            txt1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            txt1.Focus();
                        }
                    }
                    else if (node.InnerText =="sys_completedate")
                    {
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.DatePickerDefWidth;
                        }
                        WebDatePicker dp1 = new WebDatePicker();
                        dp1.Width = new Unit(sWidth + "px");
                        dp1.ID = "datepicker" + node.Name;
                        // The complete date is nullable from the start, so an empty stored value
                        // leaves it blank.
                        dp1.Nullable = true;
                        dp1.DisplayModeFormat = "g";
                        dp1.EditModeFormat = "g";
                        dp1.Buttons.SpinButtonsDisplay = ButtonDisplay.OnMouseEnter;
                        // With app local time on, the display format comes from the session
                        // culture string, replacing "g". Session["strculture"] must be set, or
                        // ToString throws.
                        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                        {
                            dp1.DisplayModeFormat = Session["strculture"].ToString();
                        }

                        dp1.Font.Name = node.GetAttribute("font-family");
                        dp1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        dp1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        dp1.Style["Top"] = node.GetAttribute("top") + "px";
                        dp1.Style["Left"] = node.GetAttribute("left") + "px";
                        dp1.Style["Position"] = "absolute";
                        dp1.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                        // The complete date is parsed as stored, with no session offset, unlike
                        // the change date below.
                        if (nodeValue != "")
                        {
                            // DateTime.Parse uses the current culture. A stored value it cannot
                            // read throws.
                            dp1.Value = DateTime.Parse(nodeValue);
                        }

                        form1.Controls.Add(dp1);
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            dp1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            dp1.Focus();
                        }
                        //user level readonly
                        if (UserReadOnly(node))
                        {
                            // A read-only user sees the complete date but cannot change it.
                            dp1.ReadOnly = true;
                        }
                    }
                    else if (node.InnerText == "sys_changedate")
                    {
                        // The element name is kept in the session, alongside dtchgDate, so other
                        // code can locate this picker.
                        Session["chgdateID"] = node.Name;
                        // The change date picker is the only one whose element name is stored in
                        // the session here.
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.DatePickerDefWidth;
                        }
                        // The ID follows the "datepicker" plus element name rule. For example,
                        // "sys_f9" gives "datepickersys_f9".
                        WebDatePicker dp1 = new WebDatePicker();
                        dp1.Width = new Unit(sWidth + "px");
                        dp1.ID = "datepicker" + node.Name;
                        // The change date is never empty. A missing value becomes the current
                        // time, shifted by the session offset when app local time is on.
                        dp1.Nullable = false;
                        // "g" is used for editing in every case. Only the display format switches
                        // to the session culture string when app local time is on.
                        dp1.DisplayModeFormat = "g";
                        dp1.EditModeFormat = "g";
                        dp1.Buttons.SpinButtonsDisplay = ButtonDisplay.OnMouseEnter;
                        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                        {
                            // As with the complete date, Session["strculture"] must be set when
                            // app local time is on.
                            dp1.DisplayModeFormat = Session["strculture"].ToString();
                        }

                        dp1.Font.Name = node.GetAttribute("font-family");
                        dp1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        dp1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        dp1.Style["Top"] = node.GetAttribute("top") + "px";
                        dp1.Style["Left"] = node.GetAttribute("left") + "px";
                        dp1.Style["Position"] = "absolute";
                        dp1.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                        // dtVal is assigned on every path below, so the picker always gets a
                        // value.
                        DateTime dtVal;                        
                        if (nodeValue != "")
                        {
                            if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                            {
                                DateTime dtOld = Convert.ToDateTime(nodeValue);
                                // The same offset rule as the generic date field applies: "+0",
                                // empty or missing means no shift.
                                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                                {
                                    dtOld = dtOld.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                                }
                                nodeValue = Convert.ToString(dtOld);
                            }
                            // The stored value, shifted or not, is parsed with the current
                            // culture.
                            dtVal = DateTime.Parse(nodeValue);                            
                        }
                        else
                        {
                            //we set the current date
                            if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                            {
                                // For a new change the current time is shifted by the session
                                // offset. For example, "120" adds two hours to the server clock.
                                dtVal = DateTime.Now.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                            }
                            else
                            {
                                dtVal = DateTime.Now;
                            }

                        }
                        // The value is set before the picker is added to the placeholder, unlike
                        // the tab index.
                        dp1.Value = dtVal;
                        form1.Controls.Add(dp1);
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            dp1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            dp1.Focus();
                        }
                        //user level readonly
                        if (UserReadOnly(node))
                        {
                            // A read-only user still sees the filled-in change date, including the
                            // current time given to a new change.
                            dp1.ReadOnly = true;
                        }
                    }
                    else if (node.InnerText == "sys_startdate" || node.InnerText == "sys_finishdate")
                    {
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.DatePickerDefWidth;
                        }
                        // Start and finish dates share one branch and differ only by element name
                        // in their IDs.
                        WebDatePicker dp1 = new WebDatePicker();
                        dp1.Width = new Unit(sWidth + "px");
                        dp1.ID = "datepicker" + node.Name;
                        // Both pickers are nullable, so an empty stored value leaves them blank
                        // with no current-time default.
                        dp1.Nullable = true;
                        dp1.DisplayModeFormat = "g";
                        dp1.EditModeFormat = "g";
                        dp1.Buttons.SpinButtonsDisplay = ButtonDisplay.OnMouseEnter;
                        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                        {
                            // Display uses the session culture string under app local time, the
                            // same as the other sys_ date pickers.
                            dp1.DisplayModeFormat = Session["strculture"].ToString();
                        }

                        dp1.Font.Name = node.GetAttribute("font-family");
                        dp1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        dp1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        dp1.Style["Top"] = node.GetAttribute("top") + "px";
                        dp1.Style["Left"] = node.GetAttribute("left") + "px";
                        dp1.Style["Position"] = "absolute";
                        dp1.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                        // Start and finish dates are parsed without the local time offset and may
                        // stay empty.
                        if (nodeValue != "")
                        {
                            // The stored value is parsed as is, without the session offset.
                            dp1.Value = DateTime.Parse(nodeValue);
                        }

                        form1.Controls.Add(dp1);
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            dp1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            dp1.Focus();
                        }
                        //user level readonly
                        if (UserReadOnly(node))
                        {
                            // ReadOnly is the last change to the picker in this branch.
                            dp1.ReadOnly = true;
                        }
                    }
                    else if (node.InnerText == "sys_eusername")
                    {
                        // The end user name is a free text box. Unlike the assignee, it is not
                        // forced read-only.
                        TextBox txt1 = new TextBox();
                        txt1.Text = nodeValue;
                        // The username is also copied to a hidden field, which the attachment
                        // count below reads.
                        sys_eusernameH.Text = nodeValue;
                        // The ID is "text" plus the element name, and the icon IDs below add
                        // suffixes to the same name.
                        txt1.ID = "text" + node.Name;
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.TextDefWidth;
                        }
                        txt1.Width = new Unit(sWidth + "px");
                        txt1.Font.Name = node.GetAttribute("font-family");
                        txt1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        txt1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        txt1.Style["Top"] = node.GetAttribute("top") + "px";
                        txt1.Style["Left"] = node.GetAttribute("left") + "px";
                        txt1.Style["Position"] = "absolute";
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            // The tab index is set before the add in this branch.
                            txt1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        string sHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(sHeight))
                        {
                            txt1.TextMode = TextBoxMode.MultiLine;
                            txt1.Height = new Unit(sHeight + "px");
                        }

                        form1.Controls.Add(txt1);
                        //size
                        string sSize = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(sSize))
                        {
                            try
                            {
                                // MaxLength follows the end-user name column size when it parses
                                // as an Int32.
                                txt1.MaxLength = Int32.Parse(sSize);
                            }
                            catch { }
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            txt1.Focus();
                        }
                        // Leaving the box runs the client end-user check for this ClientID.
                        txt1.Attributes["onblur"] = "javascript:verify_enduser('" + txt1.ClientID + "','','');return false;";
                        //we save the ctrl id and type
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
                        // The end user box is registered as "TEXTBOX" before the icons are added,
                        // so the icons take no array slot.
                        nLen++;
                        //user level readonly
                        if (UserReadOnly(node))
                        {
                            // A read-only user gets only the quick-info icon, placed where the
                            // select icon would be. Otherwise both select and quick-info icons are
                            // shown.
                            txt1.ReadOnly = true;
                            HyperLink hl1 = new HyperLink();
                            hl1.NavigateUrl = "javascript:quickinfoenduser('" + txt1.ClientID + "')";
                            // The icon paths are fixed in code, not taken from the layout.
                            hl1.ImageUrl = "Application_Images/16x16/Info_16px.png";
                            hl1.ToolTip = @"Quick Info on " + Application["appenduserterm"];
                            // The read-only quick info link takes "hl" plus the element name. In
                            // the editable case that ID carries a "seleuser" or "qukeuser" suffix
                            // instead.
                            hl1.ID = "hl" + node.Name;
                            hl1.Style["Top"] = node.GetAttribute("top") + "px";
                            // Icons sit just right of the text box. For example, with left 100 and
                            // width 200, the first icon is at 300 + PixelSpace. The second icon
                            // adds SmallIconSize + PixelSpace more.
                            hl1.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWidth) + LayUtil.PixelSpace).ToString() + "px";
                            hl1.Style["Position"] = "absolute";
                            form1.Controls.Add(hl1);
                        }
                        else
                        {
                            HyperLink hl1 = new HyperLink();
                            // selectenduser gets the text box ClientID and two empty arguments.
                            hl1.NavigateUrl = "javascript:selectenduser('" + txt1.ClientID + "','','');";
                            hl1.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hl1.ToolTip = @"Select " + Application["appenduserterm"];
                            // For example, "sys_f5" gives "hlsys_f5seleuser".
                            hl1.ID = "hl" + node.Name + "seleuser";
                            hl1.Style["Top"] = node.GetAttribute("top") + "px";
                            hl1.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWidth) + LayUtil.PixelSpace).ToString() + "px";
                            hl1.Style["Position"] = "absolute";
                            form1.Controls.Add(hl1);
                            // docstatus is reset on every build and is set to "DocStatusOpen" only
                            // when end users may add documents.
                            Session["docstatus"] = "";
                            // The document icon appears only when the appenduserallowadddoc
                            // setting is exactly "true".
                            if (SysDA.GetSettingValue("appenduserallowadddoc", Application) == "true")
                            {
                                Session["docstatus"] = "DocStatusOpen";
                                //for new attachment icon functionality
                                int nC = RequestDA.GetEuserAttchCnt(this.sys_eusernameH.Text);
                                string sImA = "";
                                if (nC > 0)
                                {
                                    // sImA is always empty at this point, so the count alone picks
                                    // the icon. For example, nC 4 shows the has-items icon and nC
                                    // 0 the plain attach icon.
                                    if (sImA == "")
                                    {
                                        sImA = "Application_Images/16x16/attachhasitems_icon_16px.png";
                                    }
                                }
                                else
                                {
                                    if (sImA == "")
                                    {
                                        sImA = "Application_Images/16x16/attach_icon_16px.png";
                                    }
                                }
                                HyperLink hlA = new HyperLink();
                                hlA.NavigateUrl = "javascript:enduserattachment('" + txt1.ClientID + "');";
                                hlA.ImageUrl = sImA;
                                hlA.ToolTip = Application["appenduserterm"] + " Documents";
                                // The "h2" prefix keeps this ID apart from the "hl" links. For
                                // example, "sys_f5" gives "h2sys_f5seleuser".
                                hlA.ID = "h2" + node.Name + "seleuser";
                                //we require this to refresh the image later
                                Session["attachID"] = hlA.ID;
                                hlA.Style["Top"] = node.GetAttribute("top") + "px";
                                // The attachment icon is 45px further right than the first icon.
                                // For example, with left 100 and width 200, it is at 345 +
                                // PixelSpace.
                                int nlA = Convert.ToInt32((Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWidth) + LayUtil.PixelSpace).ToString()) + 45;
                                hlA.Style["Left"] = nlA + "px";
                                hlA.Style["Position"] = "absolute";
                                form1.Controls.Add(hlA);
                            }
                            // The quick info link is always added for an editable user, whether or
                            // not the document icon exists.
                            HyperLink hl2 = new HyperLink();
                            hl2.NavigateUrl = "javascript:quickinfoenduser('" + txt1.ClientID + "')";
                            hl2.ImageUrl = "Application_Images/16x16/Info_16px.png";
                            hl2.ToolTip = @"Quick Info on " + Application["appenduserterm"];
                            // For example, "sys_f5" gives "hlsys_f5qukeuser".
                            hl2.ID = "hl" + node.Name + "qukeuser";
                            hl2.Style["Top"] = node.GetAttribute("top") + "px";
                            hl2.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWidth) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString() + "px";
                            hl2.Style["Position"] = "absolute";
                            form1.Controls.Add(hl2);
                        }

                    }
                    else if (node.InnerText == "sys_assignedto")
                    {
                        // The assignee box shows the stored value, even on postback.
                        TextBox txt1 = new TextBox();
                        txt1.Text = nodeValue;
                        txt1.ID = "text" + node.Name;
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.TextDefWidth;
                        }
                        txt1.Width = new Unit(sWidth + "px");
                        txt1.Font.Name = node.GetAttribute("font-family");
                        txt1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        txt1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        // The assignee is chosen only through the select link, so the box itself
                        // is read-only.
                        txt1.ReadOnly = true;
                        txt1.Style["Top"] = node.GetAttribute("top") + "px";
                        txt1.Style["Left"] = node.GetAttribute("left") + "px";
                        txt1.Style["Position"] = "absolute";
                        string sHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(sHeight))
                        {
                            txt1.TextMode = TextBoxMode.MultiLine;
                            txt1.Height = new Unit(sHeight + "px");
                        }
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            txt1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        // The box is added before MaxLength and focus are set, and before its
                        // ClientID is written.
                        form1.Controls.Add(txt1);
                        //size
                        string sSize = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(sSize))
                        {
                            try
                            {
                                txt1.MaxLength = Int32.Parse(sSize);
                            }
                            catch { }
                        }
                        // Focus goes to the read-only box when its tabindex is "1".
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            txt1.Focus();
                        }
                        //we save the ctrl id and type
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
                        //user level readonly
                        string sV = GetUserVal("sys_requestassign");
                        // For example, an editable user with sys_requestassign "1" gets no select
                        // link, and with "0" gets one. A read-only user never does.
                        if (!UserReadOnly(node) && sV == "0")
                        {
                            HyperLink hl1 = new HyperLink();
                            // selectuser receives the text box ClientID and the literal 'no'.
                            hl1.NavigateUrl = "javascript:selectuser('" + txt1.ClientID + "','no');";
                            hl1.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hl1.ToolTip = @"Select " + Application["appuserterm"];
                            hl1.ID = "hl" + node.Name;
                            hl1.Style["Top"] = node.GetAttribute("top") + "px";
                            hl1.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWidth) + LayUtil.PixelSpace).ToString() + "px";
                            hl1.Style["Position"] = "absolute";
                            form1.Controls.Add(hl1);
                        }
                    }
                    else if (node.InnerText == "sys_requestedby")
                    {
                        // The requester box follows the assignee layout but always gets a select
                        // link.
                        TextBox txt1 = new TextBox();
                        txt1.Text = nodeValue;
                        txt1.ID = "text" + node.Name;
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.TextDefWidth;
                        }
                        txt1.Width = new Unit(sWidth + "px");
                        txt1.Font.Name = node.GetAttribute("font-family");
                        txt1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        txt1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        // The requester box is always read-only, so it changes only through
                        // selectuser.
                        txt1.ReadOnly = true;
                        txt1.Style["Top"] = node.GetAttribute("top") + "px";
                        txt1.Style["Left"] = node.GetAttribute("left") + "px";
                        txt1.Style["Position"] = "absolute";
                        string sHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(sHeight))
                        {
                            txt1.TextMode = TextBoxMode.MultiLine;
                            txt1.Height = new Unit(sHeight + "px");
                        }
                        form1.Controls.Add(txt1);
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            txt1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        //size
                        string sSize = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(sSize))
                        {
                            try
                            {
                                txt1.MaxLength = Int32.Parse(sSize);
                            }
                            catch { }
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            txt1.Focus();
                        }
                        //we save the ctrl id and type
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
                        {
                            // This block runs with no condition, so even a user that UserReadOnly
                            // marks gets the select link for the requester.
                            HyperLink hl1 = new HyperLink();
                            hl1.NavigateUrl = "javascript:selectuser('" + txt1.ClientID + "','no');";
                            hl1.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hl1.ToolTip = @"Select " + Application["appuserterm"];
                            hl1.ID = "hl" + node.Name;
                            hl1.Style["Top"] = node.GetAttribute("top") + "px";
                            hl1.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWidth) + LayUtil.PixelSpace).ToString() + "px";
                            hl1.Style["Position"] = "absolute";
                            form1.Controls.Add(hl1);
                        }
                    }
                    else if (node.InnerText == "sys_assignedtoanalgroup")
                    {
                        // The analyst group box is read-only and changes only through its select
                        // link.
                        TextBox txt1 = new TextBox();
                        txt1.Text = nodeValue;
                        txt1.ID = "text" + node.Name;
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.TextDefWidth;
                        }
                        txt1.Width = new Unit(sWidth + "px");
                        txt1.Font.Name = node.GetAttribute("font-family");
                        txt1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        txt1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        txt1.ReadOnly = true;
                        txt1.Style["Top"] = node.GetAttribute("top") + "px";
                        txt1.Style["Left"] = node.GetAttribute("left") + "px";
                        txt1.Style["Position"] = "absolute";
                        string sHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(sHeight))
                        {
                            txt1.TextMode = TextBoxMode.MultiLine;
                            txt1.Height = new Unit(sHeight + "px");
                        }
                        form1.Controls.Add(txt1);
                        //size
                        string sSize = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(sSize))
                        {
                            try
                            {
                                txt1.MaxLength = Int32.Parse(sSize);
                            }
                            catch { }
                        }
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            txt1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            txt1.Focus();
                        }
                        //we save the ctrl id and type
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

                        //user level readonly
                        if (!UserReadOnly(node))
                        {
                            HyperLink hl1 = new HyperLink();
                            // selectanalgroup receives only the text box ClientID.
                            hl1.NavigateUrl = "javascript:selectanalgroup('" + txt1.ClientID + "');";
                            hl1.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hl1.ToolTip = @"Select " + Application["appuserterm"] + " Group";
                            hl1.ID = "hl" + node.Name;
                            hl1.Style["Top"] = node.GetAttribute("top") + "px";
                            hl1.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWidth) + LayUtil.PixelSpace).ToString() + "px";
                            hl1.Style["Position"] = "absolute";
                            form1.Controls.Add(hl1);
                        }
                    }
                    else if (node.InnerText == "sys_siteid")
                    {
                        // The site box is the only text box here that switches its source between
                        // the record and a hidden field.
                        TextBox txt1 = new TextBox();
                        // On postback the site comes from the hidden field, which keeps a site
                        // picked on the client.
                        if (!IsPostBack)
                        {
                            txt1.Text = nodeValue;
                        }
                        else
                        {
                            txt1.Text = this.sys_siteidH.Text;
                        }
                        txt1.ID = "text" + node.Name;
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.TextDefWidth;
                        }
                        txt1.Width = new Unit(sWidth + "px");
                        txt1.Font.Name = node.GetAttribute("font-family");
                        txt1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        txt1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        // The site is read-only in the box and is picked through selectsite.
                        txt1.ReadOnly = true;
                        txt1.Style["Top"] = node.GetAttribute("top") + "px";
                        txt1.Style["Left"] = node.GetAttribute("left") + "px";
                        txt1.Style["Position"] = "absolute";
                        string sHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(sHeight))
                        {
                            txt1.TextMode = TextBoxMode.MultiLine;
                            txt1.Height = new Unit(sHeight + "px");
                        }
                        form1.Controls.Add(txt1);
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            txt1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            txt1.Focus();
                        }
                        //size
                        string sSize = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(sSize))
                        {
                            try
                            {
                                txt1.MaxLength = Int32.Parse(sSize);
                            }
                            catch { }
                        }
                        //we save the ctrl id and type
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
                        //if readonly we hide the select button
                        if (UserReadOnly(node))
                        {
                            HyperLink hl1 = new HyperLink();
                            // A read-only user gets only the quick info link, in the slot where
                            // the select link would go.
                            hl1.NavigateUrl = "javascript:quickinfosite('" + txt1.ClientID + "')";
                            hl1.ImageUrl = "Application_Images/16x16/Info_16px.png";
                            hl1.ToolTip = @"Quick Info on " + Application["appsiteterm"];
                            hl1.ID = "hl" + node.Name;
                            hl1.Style["Top"] = node.GetAttribute("top") + "px";
                            hl1.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWidth) + LayUtil.PixelSpace).ToString() + "px";
                            hl1.Style["Position"] = "absolute";
                            form1.Controls.Add(hl1);
                        }
                        else
                        {
                            HyperLink hl1 = new HyperLink();
                            hl1.NavigateUrl = "javascript:selectsite('" + txt1.ClientID + "');";
                            hl1.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hl1.ToolTip = @"Select " + Application["appsiteterm"];
                            // The suffixes keep the two editable links apart. For example,
                            // "sys_f6" gives "hlsys_f6selsite" and "hlsys_f6quksite".
                            hl1.ID = "hl" + node.Name + "selsite";
                            hl1.Style["Top"] = node.GetAttribute("top") + "px";
                            hl1.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWidth) + LayUtil.PixelSpace).ToString() + "px";
                            hl1.Style["Position"] = "absolute";
                            form1.Controls.Add(hl1);
                            HyperLink hl2 = new HyperLink();
                            hl2.NavigateUrl = "javascript:quickinfosite('" + txt1.ClientID + "')";
                            hl2.ImageUrl = "Application_Images/16x16/Info_16px.png";
                            hl2.ToolTip = @"Quick Info on " + Application["appsiteterm"];
                            hl2.ID = "hl" + node.Name + "quksite";
                            hl2.Style["Top"] = node.GetAttribute("top") + "px";
                            hl2.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWidth) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString() + "px";
                            hl2.Style["Position"] = "absolute";
                            form1.Controls.Add(hl2);
                        }
                    }
                    else if (node.InnerText == "sys_assignedtocabgroup")
                    {
                        // The CAB group box mirrors the analyst group box apart from the client
                        // function it calls.
                        TextBox txt1 = new TextBox();
                        txt1.Text = nodeValue;
                        txt1.ID = "text" + node.Name;
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.TextDefWidth;
                        }
                        txt1.Width = new Unit(sWidth + "px");
                        txt1.Font.Name = node.GetAttribute("font-family");
                        txt1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        txt1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        txt1.ReadOnly = true;
                        txt1.Style["Top"] = node.GetAttribute("top") + "px";
                        txt1.Style["Left"] = node.GetAttribute("left") + "px";
                        txt1.Style["Position"] = "absolute";
                        string sHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(sHeight))
                        {
                            txt1.TextMode = TextBoxMode.MultiLine;
                            txt1.Height = new Unit(sHeight + "px");
                        }
                        form1.Controls.Add(txt1);
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            txt1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            txt1.Focus();
                        }
                        //size
                        string sSize = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(sSize))
                        {
                            try
                            {
                                txt1.MaxLength = Int32.Parse(sSize);
                            }
                            catch { }
                        }
                        //we save the ctrl id and type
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

                        //user level readonly
                        if (!UserReadOnly(node))
                        {
                            HyperLink hl1 = new HyperLink();
                            // selectcabgroup receives the text box ClientID. The tooltip text is
                            // the same as the analyst group's.
                            hl1.NavigateUrl = "javascript:selectcabgroup('" + txt1.ClientID + "');";
                            hl1.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hl1.ToolTip = @"Select " + Application["appuserterm"] + " Group";
                            hl1.ID = "hl" + node.Name;
                            hl1.Style["Top"] = node.GetAttribute("top") + "px";
                            hl1.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWidth) + LayUtil.PixelSpace).ToString() + "px";
                            hl1.Style["Position"] = "absolute";
                            form1.Controls.Add(hl1);
                        }
                    }//end sys_assignedtocabgroup
                    else if (node.InnerText == "sys_impact")
                    {
                        // Impact uses a drop-down filled by SetDDImpact, not from layout values.
                        WebDropDown dd1 = new WebDropDown();
                        dd1.ID = "dd" + node.Name;
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            dd1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.DDDefWidth;
                        }
                        dd1.Width = new Unit(sWidth + "px");
                        dd1.Style["Top"] = node.GetAttribute("top") + "px";
                        dd1.Style["Left"] = node.GetAttribute("left") + "px";
                        dd1.Style["Position"] = "absolute";
                        string strZindex = "20000";
                        string strTop = node.GetAttribute("top");
                        int nTop = 0;
                        if (Int32.TryParse(strTop, out nTop))
                        {
                            // The same stacking rule as other drop-downs applies: top 120 gives
                            // z-index 19880.
                            strZindex = (20000 - nTop).ToString();
                        }
                        dd1.Style["Z-Index"] = strZindex;
                        dd1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        dd1.DropDownContainerHeight = new Unit("0px");
                        dd1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        //font css
                        sbCss.Append(LayUtil.GetDropDownFontCss(dd1, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));
                        dd1.DisplayMode = DropDownDisplayMode.DropDown;

                        // SetDDImpact fills the list and applies the stored value.
                        SetDDImpact(dd1, nodeValue);

                        form1.Controls.Add(dd1);
                        //we save the ctrl id and type
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(dd1.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("DD");
                        sbTxt.Append("';");
                        // Impact is registered as "DD" at the current index, and the index then
                        // moves on.
                        nLen++;
                        //user level readonly
                        if (UserReadOnly(node))
                        {
                            // A disabled impact drop-down still shows the value set by
                            // SetDDImpact.
                            dd1.Enabled = false;
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            dd1.Focus();
                        }
                    }//end sys_impact
                    else if (node.InnerText == "sys_change_requesttype")
                    {
                        // The request type is shown in a read-only box and changed only through
                        // the select link below.
                        TextBox txt1 = new TextBox();
                        // On first load the type is also kept in ViewState. On postback the text
                        // comes from the hidden field, which the client select may have changed.
                        if (!IsPostBack)
                        {
                            txt1.Text = nodeValue;
                            // ViewState keeps the originally loaded type across postbacks. The box
                            // itself shows the hidden field's value on postback.
                            this.ViewState["sys_change_requesttype"] = nodeValue;
                        }
                        else
                        {
                            txt1.Text = this.sys_change_requesttypeH.Text;
                        }
                        txt1.ID = "text" + node.Name;
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.TextDefWidth;
                        }
                        txt1.Width = new Unit(sWidth + "px");
                        txt1.Font.Name = node.GetAttribute("font-family");
                        txt1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        txt1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        // Read-only means the type changes only through selectchgreqtype.
                        txt1.ReadOnly = true;
                        txt1.Style["Top"] = node.GetAttribute("top") + "px";
                        txt1.Style["Left"] = node.GetAttribute("left") + "px";
                        txt1.Style["Position"] = "absolute";
                        string sHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(sHeight))
                        {
                            txt1.TextMode = TextBoxMode.MultiLine;
                            txt1.Height = new Unit(sHeight + "px");
                        }
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            txt1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }

                        form1.Controls.Add(txt1);
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            txt1.Focus();
                        }
                        //size
                        string sSize = htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(sSize))
                        {
                            try
                            {
                                txt1.MaxLength = Int32.Parse(sSize);
                            }
                            catch { }
                        }
                        //we save the ctrl id and type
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
                        //user level readonly
                        if (!UserReadOnly(node))
                        {
                            HyperLink hl1 = new HyperLink();
                            // The select call receives the type value as it was loaded for this
                            // request, not the one currently in the box.
                            hl1.NavigateUrl = "javascript:selectchgreqtype('" + txt1.ClientID + "','" + nodeValue + "');";
                            hl1.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hl1.ToolTip = @"Select Change Request Type";
                            hl1.ID = "hl" + node.Name;
                            hl1.Style["Top"] = node.GetAttribute("top") + "px";
                            hl1.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWidth) + LayUtil.PixelSpace).ToString() + "px";
                            hl1.Style["Position"] = "absolute";
                            form1.Controls.Add(hl1);
                        }
                    }
                    else if (node.InnerText == "sys_urgency")
                    {
                        // Urgency follows the same drop-down setup as impact, filled by
                        // SetDDUrgency.
                        WebDropDown dd1 = new WebDropDown();
                        dd1.ID = "dd" + node.Name;
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            dd1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.DDDefWidth;
                        }
                        dd1.Width = new Unit(sWidth + "px");
                        dd1.Style["Top"] = node.GetAttribute("top") + "px";
                        dd1.Style["Left"] = node.GetAttribute("left") + "px";
                        dd1.Style["Position"] = "absolute";
                        string strZindex = "20000";
                        string strTop = node.GetAttribute("top");
                        int nTop = 0;
                        if (Int32.TryParse(strTop, out nTop))
                        {
                            strZindex = (20000 - nTop).ToString();
                        }
                        dd1.Style["Z-Index"] = strZindex;
                        dd1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        dd1.DropDownContainerHeight = new Unit("0px");
                        dd1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));


                        //font css
                        sbCss.Append(LayUtil.GetDropDownFontCss(dd1, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));
                        dd1.DisplayMode = DropDownDisplayMode.DropDown;

                        // SetDDUrgency receives the drop-down and the stored value, and fills the
                        // list before the control is added.
                        SetDDUrgency(dd1, nodeValue);

                        form1.Controls.Add(dd1);
                        //we save the ctrl id and type
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(dd1.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("DD");
                        sbTxt.Append("';");
                        nLen++;
                        //user level readonly
                        if (UserReadOnly(node))
                        {
                            dd1.Enabled = false;
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            dd1.Focus();
                        }
                    }//end sys_urgency
                    else if (node.InnerText == "sys_assetsaffected")
                    {
                        // The assets list is a Telerik list box, registered as "DD" so client
                        // script reads it like a drop-down.
                        RadListBox cbl1 = new RadListBox();
                        // The ID is fixed rather than derived from the element name, so only one
                        // assets list can exist on the form.
                        cbl1.ID = "lbsys_assetsaffected";
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            cbl1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.DDDefWidth;
                        }
                        cbl1.Width = new Unit(sWidth + "px");
                        string sHt = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(sHt))
                        {
                            // A numeric height sets the list height. Otherwise the control keeps
                            // its default height.
                            cbl1.Height = new Unit(sHt + "px");
                        }
                        cbl1.Style["Top"] = node.GetAttribute("top") + "px";
                        cbl1.Style["Left"] = node.GetAttribute("left") + "px";
                        cbl1.Style["Position"] = "absolute";
                        cbl1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        // View state is kept on for the list, so items the client adds can persist
                        // across postbacks.
                        cbl1.EnableViewState = true;
                        // Assets are loaded only when the change id is numeric; a new change shows
                        // an empty list.
                        if (LayUtil.IsNumeric(this.ViewState["sys_change_id"].ToString()))
                        {
                            // ChangeDA.GetAssets returns the linked assets, and every row of the
                            // first table becomes one list item.
                            DataSet ds = ChangeDA.GetAssets(this.ViewState["sys_change_id"].ToString());
                            // A null result, a result with no tables or an empty table all leave
                            // the list empty.
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow dr in ds.Tables[0].Rows)
                                {
                                    // Each item's text is the asset id and its value is the asset
                                    // type.
                                    RadListBoxItem LBI = new RadListBoxItem(dr["sys_asset_id"].ToString(), dr["sys_assettype"].ToString());
                                    cbl1.Items.Add(LBI);
                                }
                            }
                        }

                        form1.Controls.Add(cbl1);
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            cbl1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            cbl1.Focus();
                        }
                        //we save the ctrl id and type
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(cbl1.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("DD");
                        sbTxt.Append("';");
                        // List boxes are registered with type "DD", so client script treats them
                        // like drop-downs.
                        nLen++;
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            cbl1.Focus();
                        }
                        if (!UserReadOnly(node))
                        {
                            HyperLink hl1 = new HyperLink();
                            // The second argument joins "change" and the change id. For example,
                            // id 42 gives 'change42', and a new change gives just 'change'.
                            hl1.NavigateUrl = "javascript:selassetaffected('" + cbl1.ClientID + "','change" + this.ViewState["sys_change_id"] + "');";
                            hl1.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hl1.ToolTip = @"Select Assets affected";
                            hl1.ID = "hl" + node.Name + "selassets";
                            hl1.Style["Top"] = node.GetAttribute("top") + "px";
                            hl1.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWidth) + LayUtil.PixelSpace).ToString() + "px";
                            hl1.Style["Position"] = "absolute";
                            form1.Controls.Add(hl1);
                        }
                        //quick info
                        HyperLink hl11 = new HyperLink();
                        // The quick info link is added for every user, including read-only ones.
                        hl11.NavigateUrl = "javascript:quickinfoasset('" + cbl1.ClientID + "')";
                        hl11.ImageUrl = "Application_Images/16x16/Info_16px.png";
                        hl11.ToolTip = @"Quick Info on Asset";
                        // The "hlq" prefix keeps this ID apart from the select link. For example,
                        // "sys_f8" gives "hlqsys_f8".
                        hl11.ID = "hlq" + node.Name;
                        hl11.Style["Top"] = node.GetAttribute("top") + "px";
                        hl11.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWidth) + LayUtil.PixelSpace + LayUtil.SmallIconSize + LayUtil.PixelSpace).ToString() + "px";
                        hl11.Style["Position"] = "absolute";
                        form1.Controls.Add(hl11);
                    }//end sys_assetsaffected
                    else if (node.InnerText == "sys_itservice")
                    {
                        // The IT service list has a fixed ID, so the form can hold only one.
                        RadListBox rlb = new RadListBox();
                        rlb.ID = "lbsys_itservice";
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            rlb.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            // This list falls back to TextDefWidth, while the assets list uses
                            // DDDefWidth.
                            sWidth = LayUtil.TextDefWidth;
                        }
                        rlb.Width = new Unit(sWidth + "px");
                        string sHt = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(sHt))
                        {
                            rlb.Height = new Unit(sHt + "px");
                        }
                        rlb.Style["Top"] = node.GetAttribute("top") + "px";
                        rlb.Style["Left"] = node.GetAttribute("left") + "px";
                        rlb.Style["Position"] = "absolute";
                        rlb.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        rlb.EnableViewState = true;
                        // As with assets, a non-numeric or empty change id leaves the list empty.
                        // The ViewState entry must exist, or ToString throws.
                        if (LayUtil.IsNumeric(this.ViewState["sys_change_id"].ToString()))
                        {
                            DataSet ds = ChangeDA.GetItServices(this.ViewState["sys_change_id"].ToString());
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow dr in ds.Tables[0].Rows)
                                {
                                    // Here the text is the service name and the value is its id,
                                    // the reverse order of the assets list.
                                    RadListBoxItem LBI = new RadListBoxItem(dr["sys_itservice"].ToString(), dr["sys_itservice_id"].ToString());
                                    rlb.Items.Add(LBI);
                                }
                            }
                        }

                        form1.Controls.Add(rlb);
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            rlb.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            rlb.Focus();
                        }
                        //we save the ctrl id and type
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(rlb.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("DD");
                        sbTxt.Append("';");
                        nLen++;
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            rlb.Focus();
                        }
                        if (!UserReadOnly(node))
                        {
                            HyperLink hl1 = new HyperLink();
                            // selitservice gets the list ClientID and the same 'change' plus id
                            // argument as the assets selector.
                            hl1.NavigateUrl = "javascript:selitservice('" + rlb.ClientID + "','change" + this.ViewState["sys_change_id"] + "');";
                            hl1.ImageUrl = "Application_Images/16x16/select_16px.png";
                            hl1.ToolTip = @"Select Services affected";
                            hl1.ID = "hl" + node.Name + "selitservice";
                            hl1.Style["Top"] = node.GetAttribute("top") + "px";
                            hl1.Style["Left"] = (Int32.Parse(node.GetAttribute("left")) + Int32.Parse(sWidth) + LayUtil.PixelSpace).ToString() + "px";
                            hl1.Style["Position"] = "absolute";
                            form1.Controls.Add(hl1);
                        }
                    }//end sys_itservice
                    else if (node.InnerText == "sys_change_type")
                    {
                        // The change type drop-down sits at a fixed z-index of 20000, whatever its
                        // top.
                        WebDropDown dd1 = new WebDropDown();
                        dd1.ID = "dd" + node.Name;
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            dd1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.DDDefWidth;
                        }
                        dd1.Width = new Unit(sWidth + "px");
                        dd1.Style["Top"] = node.GetAttribute("top") + "px";
                        dd1.Style["Left"] = node.GetAttribute("left") + "px";
                        dd1.Style["Position"] = "absolute";
                        //problem with soft labels and frames.
                        dd1.Style["Z-Index"] = "20000";

                        // Unlike the other drop-downs, no maximum container height is set.
                        dd1.DropDownContainerHeight = new Unit(0);

                        //try to change the color of the actual font in the dropdown control
                        dd1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        //font css
                        sbCss.Append(LayUtil.GetDropDownFontCss(dd1,node.GetAttribute("font-family"),node.GetAttribute("font-size") + "px"));
                        dd1.DisplayMode = DropDownDisplayMode.DropDown;

                        // SetDDChangeType fills the list and applies the stored value.
                        SetDDChangeType(dd1, nodeValue);

                        form1.Controls.Add(dd1);
                        //we save the ctrl id and type
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(dd1.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("DD");
                        sbTxt.Append("';");
                        nLen++;
                        //user level readonly
                        if (UserReadOnly(node))
                        {
                            dd1.Enabled = false;
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            dd1.Focus();
                        }
                    }//end sys_change_type
                    else if (node.InnerText == "sys_approval_status")
                    {
                        // The approval status drop-down is the only control here gated by a
                        // per-user permission value as well as UserReadOnly.
                        WebDropDown dd1 = new WebDropDown();
                        dd1.ID = "dd" + node.Name;
                        // Only users whose sys_setchgapprovalstatus value is "1" can change
                        // approval status. The user read-only rule below can disable the drop-down
                        // further but never enables it again.
                        if (GetUserVal("sys_setchgapprovalstatus") != "1")
                        {
                            // For example, sys_setchgapprovalstatus "0" or empty disables it. Only
                            // "1" leaves it enabled.
                            dd1.Enabled = false;
                        }
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            dd1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        string sWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(sWidth))
                        {
                            sWidth = LayUtil.DDDefWidth;
                        }
                        dd1.Width = new Unit(sWidth + "px");
                        dd1.Style["Top"] = node.GetAttribute("top") + "px";
                        dd1.Style["Left"] = node.GetAttribute("left") + "px";
                        dd1.Style["Position"] = "absolute";
                        string strZindex = "20000";
                        string strTop = node.GetAttribute("top");
                        int nTop = 0;
                        if (Int32.TryParse(strTop, out nTop))
                        {
                            strZindex = (20000 - nTop).ToString();
                        }
                        dd1.Style["Z-Index"] = strZindex;
                        dd1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        dd1.DropDownContainerHeight = new Unit("0px");
                        dd1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        //font css
                        sbCss.Append(LayUtil.GetDropDownFontCss(dd1, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));
                        dd1.DisplayMode = DropDownDisplayMode.DropDown;

                        // SetDDApprovalStatus fills the list and applies the stored value, even
                        // when the drop-down is disabled.
                        SetDDApprovalStatus(dd1, nodeValue);

                        form1.Controls.Add(dd1);
                        //we save the ctrl id and type
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(dd1.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("DD");
                        sbTxt.Append("';");
                        nLen++;
                        //user level readonly
                        if (UserReadOnly(node))
                        {
                            // The approval status branch makes no focus call, so tabindex "1" on
                            // it does not move focus.
                            dd1.Enabled = false;
                        }
                    }//end approval status
                    else
                    {//html editor
                        // Any other sys_ field becomes an HTML editor when its htmleditor
                        // attribute is "true", and a textbox otherwise.
                        if (node.GetAttribute("htmleditor") == "true")
                        {
                            // Generic sys_ editors are created the same way as field editors,
                            // through LayUtil.CreateHTMLEditor with the page and node.
                            RadEditor reHTML = LayUtil.CreateHTMLEditor(Page,node);
                            reHTML.Content = nodeValue;

                            System.Web.UI.HtmlControls.HtmlGenericControl div = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
                            div.Style["Top"] = node.GetAttribute("top") + "px";
                            div.Style["Left"] = node.GetAttribute("left") + "px";
                            div.Style["Position"] = "absolute";
                            div.Controls.Add(reHTML);
                            form1.Controls.Add(div);
                            reHTML.OnClientCommandExecuting = "OnClientCommandExecuting";
                            //we save the ctrl id and type
                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(node.InnerText);
                            sbTxt.Append("';");
                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(reHTML.ClientID);
                            sbTxt.Append("';");
                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append("HTML");
                            sbTxt.Append("';");
                            //we need to save the size for charge for validations
                            sbTxt.Append("arrCtrlSize[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            // The editor's column size goes into arrCtrlSize. htColSize must
                            // contain the column.
                            sbTxt.Append(htColSize[node.InnerText].ToString());
                            sbTxt.Append("';");
                            nLen++;
                            //user level readonly
                            if (UserReadOnly(node))
                            {
                                reHTML.Enabled = false;
                            }
                            if (node.GetAttribute("tabindex") == "1")
                            {
                                reHTML.Focus();
                            }
                        }
                        else
                        {//all other controls will be textboxes
                            TextBox txt1 = new TextBox();
                            // The generic sys_ text box always shows the stored value, with no
                            // decimal formatting.
                            txt1.Text = nodeValue;
                            txt1.ID = "text" + node.Name;
                            if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                            {
                                txt1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                            }
                            string sWidth = node.GetAttribute("width");
                            if (!LayUtil.IsNumeric(sWidth))
                            {
                                sWidth = LayUtil.TextDefWidth;
                            }
                            txt1.Width = new Unit(sWidth + "px");
                            txt1.Style["Top"] = node.GetAttribute("top") + "px";
                            txt1.Style["Left"] = node.GetAttribute("left") + "px";
                            txt1.Style["Position"] = "absolute";
                            txt1.Font.Name = node.GetAttribute("font-family");
                            txt1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                            txt1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                            string sHeight = node.GetAttribute("height");
                            if (LayUtil.IsNumeric(sHeight))
                            {
                                txt1.TextMode = TextBoxMode.MultiLine;
                                txt1.Height = new Unit(sHeight + "px");
                            }

                            form1.Controls.Add(txt1);
                            //size
                            string sSize = htColSize[node.InnerText].ToString();
                            if (LayUtil.IsNumeric(sSize))
                            {
                                try
                                {
                                    // The parse sits in a try block, so a size that Int32 cannot
                                    // hold leaves MaxLength unset instead of failing the page.
                                    txt1.MaxLength = Int32.Parse(sSize);
                                }
                                catch { }
                            }
                            //we save the ctrl id and type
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
                            //user level readonly
                            if (UserReadOnly(node))
                            {
                                // The generic sys_ textbox is disabled rather than made read-only,
                                // so its value is not posted back.
                                txt1.Enabled = false;
                            }

                            // This is the last possible focus request for the element. Across the
                            // whole loop, the last element with tabindex "1" wins.
                            if (node.GetAttribute("tabindex") == "1")
                            {
                                txt1.Focus();
                            }
                        }
                    }//end other fields
                }//all other fields
            }//end sys
        }
        // The style block is closed and written even when no drop-down added a rule.
        sbCss.AppendLine("</style>");
        // StyleArea receives the whole block at once, so the drop-down font rules from every
        // branch end up in one style element.
        StyleArea.InnerHtml = sbCss.ToString();
        // ctrlno tells client script how many entries the parallel arrays hold.
        sbTxt.Append("var ctrlno=");
        // ctrlno equals the number of registered controls. For example, three text boxes and two
        // drop-downs give ctrlno=5, covering indexes 0 to 4.
        sbTxt.Append(nLen.ToString());
        // The script ends with this statement. It is then registered once under the key
        // "Givenscript" with script tags added.
        sbTxt.Append(";");

        //we register this as postback to get correct view
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "Givenscript", sbTxt.ToString(), true);
    }
    #endregion members

}
