/*
 * Builds the change form at run time from an XML layout. LoadCtrl walks the child elements of the
 * xmlForm root and creates labels, links, text boxes, date pickers, drop-downs, list boxes, HTML
 * editors, images and image buttons inside phCtrls. The element name and element text choose the
 * kind of control, and each control is placed absolutely from its top and left attributes. Values
 * come from GetValue and from page state such as htCols, htColSize, htStatus, dsOldValue and the
 * sys_change_id entry in ViewState. As it goes, it builds a client script of parallel arrays that
 * map column names to rendered client ids and control types, plus a style block of drop-down font
 * CSS, and it stores both in txtArray and StyleArea at the end.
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
using System.Xml;
using System.Text;
using Telerik.Web.UI;
public partial class EChangeInfo : System.Web.UI.Page
{  
    #region LoadCtrl
    /// <summary>
    /// Load all the given controls in the XML configuration file
    /// </summary>
    private void LoadCtrl()
    {
        //================Loading Controls====================
        Control ctrl = phCtrls;

        // The script text starts by declaring four client arrays. Each control the scripts must
        // reach adds one entry at index nLen in arrCtrlID (the field name), arrClientID (the
        // rendered id) and arrCtrlType, and then increments nLen. The three arrays therefore stay
        // parallel. arrCtrlSize is filled only for HTML editors, so its indexes have gaps.
        sbTxt = new StringBuilder();
        sbTxt.Append("var arrCtrlID = new Array();");
        sbTxt.Append("var arrClientID = new Array();");
        sbTxt.Append("var arrCtrlType = new Array();");
        sbTxt.Append("var arrCtrlSize = new Array();");
        // nLen is a field, so it is reset on every build. Without the reset, a second call would
        // keep counting from the previous total and leave holes at the start of the arrays.
        nLen = 0;

        // The style block is opened here and closed after the loop. Every drop-down branch appends
        // its font CSS to it, so the closing tag and the write to StyleArea must stay after the
        // loop.
        StringBuilder strStyle = new StringBuilder("<style type=\"text/css\">");
        // Each child element of the layout root becomes at most one control, except where an
        // element also adds a companion control. The element name decides the kind of control,
        // checked as a case-insensitive prefix in the order tab, label, readonlyfield, hyperlink,
        // field, image, sys_b, sys_. The first match wins, so "sys_b..." elements never reach the
        // general "sys_" branch.
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // The element text names the data column. myValue is that column's current value and
            // is reused by most branches as the initial content.
            string myValue = GetValue(node.InnerText);

            //========== Put the value in the assigned hidden field ==============
            if (!IsPostBack)
            {
                // strName is the column named by the element text, not the element name. The copy
                // into a hidden box therefore happens whatever kind of element names one of these
                // columns, and it happens before the branches below build that element's control.
                // On postback nothing is written here, so the hidden boxes keep the value the page
                // restores for them.
                string strName = node.InnerText;
                if (strName == "sys_siteid")
                {
                    // sys_siteidH is read back by the sys_siteid text box further down whenever
                    // the request is a postback. That lets the site box show the hidden value
                    // instead of the stored one.
                    sys_siteidH.Text = myValue;
                }
                else if (strName == "sys_assignedto")
                {
                    // The assignee, requester and group copies are only written here. The text
                    // boxes for those columns show myValue on every request and do not read these
                    // hidden boxes.
                    sys_assignedtoH.Text = myValue;
                }
                else if (strName == "sys_requestedby")
                {
                    sys_requestedbyH.Text = myValue;
                }
                else if (strName == "sys_change_requesttype")
                {
                    // The request type copy is what the sys_change_requesttype text box shows on
                    // postback, in the same way as the site box.
                    sys_change_requesttypeH.Text = myValue;
                }
                else if (strName == "sys_assignedtoanalgroup")
                {
                    sys_assignedtoanalgroupH.Text = myValue;
                }
                else if (strName == "sys_assignedtocabgroup")
                {
                    // Columns other than these six get no hidden copy. The chain of comparisons is
                    // exact and case-sensitive, so "SYS_SITEID" would not match.
                    sys_assignedtocabgroupH.Text = myValue;
                }
            }
            //========== Tab control ===============
            if (node.Name == "tab")
            {
                // When bShowTab is false, a tab element produces nothing at all: no tab, no
                // resizing extender and no tab client id.
                if (bShowTab)
                {
                    // The tab control is recreated on every request. Its view state is turned off
                    // just below, so its pages and settings come only from this code and AddTabs,
                    // never from the previous round trip.
                    Infragistics.Web.UI.LayoutControls.WebTab tab = new Infragistics.Web.UI.LayoutControls.WebTab();
                    tab.Tabs.Clear();
                    tab.EnableViewState = false;
                    // Both attributes are plain pixel counts without a unit. For example, width
                    // "600" and height "350" give a 600px by 350px tab control.
                    string strTabWidth = node.GetAttribute("width");
                    string strTabHeight = node.GetAttribute("height");
                    // A missing or non-numeric width falls back to 200px, and a missing or
                    // non-numeric height falls back to 100px.
                    if (LayUtil.IsNumeric(strTabWidth))
                    {
                        // What counts as numeric is decided by LayUtil.IsNumeric. Only when it
                        // accepts the text is the attribute value used.
                        tab.Width = new Unit(strTabWidth + "px");
                    }
                    else
                    {
                        tab.Width = new Unit("200px");
                    }
                    if (LayUtil.IsNumeric(strTabHeight))
                    {
                        tab.Height = new Unit(strTabHeight + "px");
                    }
                    else
                    {
                        tab.Height = new Unit("100px");
                    }
                    // Only the numeric part of the height is kept, for example "100" for 100px, so
                    // other code can do arithmetic with it.
                    this.strTabHeight = tab.Height.Value.ToString();
                    // The caption attribute becomes the tooltip of the tab control as a whole.
                    tab.ToolTip = node.GetAttribute("caption");
                    tab.Font.Name = node.GetAttribute("font-family");
                    // This reads the attribute "font-sizepx" as given, with no "px" appended,
                    // unlike the other controls that read "font-size".
                    tab.Font.Size = new FontUnit(node.GetAttribute("font-sizepx"));
                    // Top and left are appended with "px" exactly as given.
                    // XmlElement.GetAttribute returns an empty string for a missing attribute, so
                    // a missing top gives the style value "px" alone. The same holds for every
                    // control positioned this way below.
                    tab.Style["Top"] = node.GetAttribute("top") + "px";
                    tab.Style["Left"] = node.GetAttribute("left") + "px";
                    tab.Style["Position"] = "absolute";
                    tab.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    // Focus is requested only when tabindex is exactly the string "1". A value
                    // such as "01" does not count here, even where it sets TabIndex to 1.
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        // Focus only records this control as the page's focus target, and the
                        // focus script is emitted when the page renders. If several elements ask
                        // for focus, the last one built wins, because the page keeps a single
                        // target.
                        tab.Focus();
                    }
                    // The fixed ID "tabMain" must match extender.TargetControlID below. Renaming
                    // one without the other detaches the resize handles.
                    tab.ID = "tabMain";
                    tab.EnableOverlappingTabs = true;
                    tab.TabMoving.Enabled = false;
                    // Tab moving is disabled on the client, but a TabMoved event would still post
                    // back and raise tab_TabItemsMoved.
                    tab.AutoPostBackFlags.TabMoved = Infragistics.Web.UI.AutoPostBackFlag.On;
                    // The handler is attached on every build because the tab is recreated each
                    // time. ASP.NET can raise the event only on a control that exists, with its
                    // handler, when postback events are processed.
                    tab.TabItemsMoved += new Infragistics.Web.UI.LayoutControls.TabItemsMovedEventHandler(tab_TabItemsMoved);
                    // The extender is added right after the tab as a sibling in phCtrls and finds
                    // the tab by its server ID. The client functions myResizingFnc and myResizeFnc
                    // run during and after a resize.
                    Infragistics.WebUI.WebResizingExtender extender = new Infragistics.WebUI.WebResizingExtender();
                    extender.TargetControlID = "tabMain";
                    extender.OnClientResize = "myResizeFnc";
                    extender.OnClientResizing = "myResizingFnc";
                    // HandleClass names the CSS class used for the resize handles.
                    extender.HandleClass = "hand0";
                    ctrl.Controls.Add(tab);
                    ctrl.Controls.Add(extender);
                    // textTabCIdH is read after the tab has been added to the tree, so it holds
                    // the rendered client id.
                    textTabCIdH.Text = tab.ClientID;
                    // The tab pages are filled only after the tab itself is in the control tree.
                    AddTabs(tab);
                }
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "label")
            {
                //===================Get Label============
                Label lb = new Label();
                // Label text comes from the element text, not from the record. The label therefore
                // shows fixed layout wording after it passes through RplTm.
                lb.Text = LayUtil.RplTm(Application, node.InnerText); ;
                // The label ID is "lb" followed by the element name. For example, element label3
                // gives lblabel3. Element names must differ, because IDs inside phCtrls must be
                // unique.
                lb.ID = "lb" + node.Name;
                lb.Style["Top"] = node.GetAttribute("top") + "px";
                lb.Style["Left"] = node.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = node.GetAttribute("font-family");
                // font-size is a pixel count with "px" appended. For example, "12" gives a 12px
                // font.
                lb.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                // Only the exact string "true" makes the label bold. "True" or "yes" leaves it
                // normal.
                if (node.GetAttribute("font-bold") == "true")
                {
                    lb.Font.Bold = true;
                }

                // Plain labels are not written to the client arrays, so client scripts cannot look
                // them up by column name.
                ctrl.Controls.Add(lb);
                if (node.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }

            }
            else if (node.Name.Length >= 13 && node.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                // Read-only fields render as labels. Labels post nothing back, and none of these
                // branches registers them in the client arrays.
                Label lb = new Label();
                // The status label shows the mapped status name only when the change already has
                // an id. A status value that is not in htStatus is shown as "Closed". A new change
                // with no id shows an empty label.
                if (node.InnerText == "sys_change_status")
                {
                    // A missing ViewState entry and an empty string both count as a new change.
                    if(this.ViewState["sys_change_id"] != null && this.ViewState["sys_change_id"].ToString() !="")
                    {
                        // htStatus maps a stored status value to a display name. For example, if
                        // it maps "1" to "Open", a stored "1" shows "Open".
                        if (this.htStatus[myValue] != null)
                        {
                            lb.Text = this.htStatus[myValue].ToString();
                        }
                        else
                        {
                            lb.Text = "Closed";
                        }
                    }
                    else
                    {
                        lb.Text = "";
                    }
                }
                else if (node.InnerText == "sys_forename")
                {
                    // Which forename is shown depends on displaytable and mastertablelink. euser
                    // gives euser_forename. user with sys_assignedto gives assignedto_forename,
                    // and user with sys_requestedby gives requestedby_forename. Any other
                    // combination keeps the plain sys_forename column.
                    string strTable = node.GetAttribute("displaytable");
                    string strLinkTable = node.GetAttribute("displaytablelink");
                    string strRelation = node.GetAttribute("mastertablelink");
                    string text = node.InnerText;
                    if (strTable == "euser")
                    {
                        text = "euser_forename";
                    }
                    else if (strTable == "user")
                    {
                        if (strRelation == "sys_assignedto")
                        {
                            text = "assignedto_forename";
                        }
                        else if (strRelation == "sys_requestedby")
                        {
                            text = "requestedby_forename";
                        }
                    }
                    // GetValue is called again with the chosen column name, because myValue holds
                    // the value of the plain column named by the element text.
                    lb.Text = GetValue(text);
                }
                else if (node.InnerText == "sys_surname")
                {
                    // The surname uses the same mapping as the forename with _surname columns. For
                    // example, displaytable user with mastertablelink sys_requestedby reads
                    // requestedby_surname.
                    string strTable = node.GetAttribute("displaytable");
                    string strLinkTable = node.GetAttribute("displaytablelink");
                    string strRelation = node.GetAttribute("mastertablelink");
                    string text = node.InnerText;
                    if (strTable == "euser")
                    {
                        text = "euser_surname";
                    }
                    else if (strTable == "user")
                    {
                        if (strRelation == "sys_assignedto")
                        {
                            text = "assignedto_surname";
                        }
                        else if (strRelation == "sys_requestedby")
                        {
                            text = "requestedby_surname";
                        }
                    }
                    lb.Text = GetValue(text);
                }
                else
                {
                    // Any other read-only column shows its stored value unchanged.
                    lb.Text = myValue;
                }
                // The same "lb" prefix as plain labels is used. A label element and a read-only
                // field element therefore need different names to avoid an ID clash.
                lb.ID = "lb" + node.Name;
                lb.Style["Top"] = node.GetAttribute("top") + "px";
                lb.Style["Left"] = node.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = node.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                ctrl.Controls.Add(lb);
                if (node.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }
            else if (node.Name.Length >= 9 && node.Name.Substring(0,9).ToLower() == "hyperlink")
            {
                // An empty target attribute renders no target, so the link opens in the same
                // window.
                HyperLink lk = new HyperLink();
                  lk.Target = node.GetAttribute("target");
                  // Placeholders in the url attribute are filled from the loaded record
                  // (dsOldValue), so the link can point at data of the current change.
                  lk.NavigateUrl = LayUtil.RplDataVal(node.GetAttribute("url"),this.dsOldValue);
                  // When an image is given, the link shows the image with imagealt as its tooltip,
                  // and the element text and font settings are ignored.
                  if (node.GetAttribute("image") != "")
                  {
                      // The image path is used as given. imagealt goes through RplTm in the same
                      // way as label text.
                      lk.ImageUrl = node.GetAttribute("image");
                      lk.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                  }
                  else
                  {
                      lk.Text = LayUtil.RplTm(Application, node.InnerText);
                      lk.Font.Name = node.GetAttribute("font-family");
                      lk.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                      lk.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                  }
                  // Hyperlink IDs use the "hl" prefix. For example, element hyperlink2 gives
                  // hlhyperlink2.
                  lk.ID = "hl" + node.Name;
                  // TabIndex is set only when LayUtil.IsNumeric accepts the attribute. Int16.Parse
                  // then needs a whole number from -32768 to 32767.
                  if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                  {
                      lk.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                  }
                  lk.Style["Top"] = node.GetAttribute("top") + "px";
                  lk.Style["Left"] = node.GetAttribute("left") + "px";
                  lk.Style["Position"] = "absolute";

                  // Links are not registered in the client arrays. Only input-like controls get an
                  // nLen entry.
                  ctrl.Controls.Add(lk);
                  if (node.GetAttribute("tabindex") == "1")
                  {
                      lk.Focus();
                  }
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0,5).ToLower() == "field")
            {
                //=========================Get textBox=====================

                if (node.Name.Length >= 6 && node.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    // Elements whose name starts with "fieldc" always become drop-downs, whatever
                    // the column type, and they need no htCols entry. Other field elements are
                    // built only when htCols has an entry for their column. Without one, the
                    // element adds nothing at all.
                    Infragistics.Web.UI.ListControls.WebDropDown dd;
                    dd = new Infragistics.Web.UI.ListControls.WebDropDown();
                    // The drop-down ID is "dd" plus the element name. For example, fieldc1 gives
                    // ddfieldc1.
                    dd.ID = "dd" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    // A missing or non-numeric width falls back to LayUtil.DDDefWidth, which gets
                    // "px" appended like a given width.
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    dd.Style["Top"] = node.GetAttribute("top") + "px";
                    dd.Style["Left"] = node.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    // Drop-downs that sit higher on the page get a larger z-index, so their open
                    // list draws over controls placed below them. For example, top 150 gives 20000
                    // - 150 = 19850. A top that does not parse as an integer keeps 20000.
                    string zindex = "20000";
                    string strTop = node.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strTop, out nTop))
                    {
                        int z = 20000 - nTop;
                        zindex = z.ToString();
                    }

                    dd.Style["Z-Index"] = zindex;
                    // DropDownMaxHeight from LayUtil caps how tall the open list can grow.
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    // The container height is set to 0px, and the list is limited only by
                    // DropDownContainerMaxHeight.
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    // The drop-down's font is not set through its Font property. The text
                    // GetDropDownFontCss returns for this control goes into the shared style block
                    // instead.
                    strStyle.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                    dd.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    // bUserReq is true when the userreq attribute is anything other than "true",
                    // including when it is absent. It is passed to SetDropDown that way.
                    bool bUserReq = false;
                    if (node.GetAttribute("userreq") != "true")
                    {
                        bUserReq = true;
                    }
                    // The values attribute is passed to SetDropDown as given, along with bUserReq.
                    SetDropDown(dd, node.GetAttribute("values"),bUserReq);

                    // An empty stored value leaves the selection as SetDropDown set it.
                    if (myValue != "")
                    {
                        // SelectedValue is set after SetDropDown has filled the items, so the
                        // stored value can match one of them.
                        dd.SelectedValue = myValue;
                    }
                    // The drop-down joins the tree before dd.ClientID is read for the client
                    // arrays. Read earlier, the client id would not reflect the control's place
                    // under phCtrls.
                    ctrl.Controls.Add(dd);

                    // For example, with nLen at 3 the script gains arrCtrlID[3]='column',
                    // arrClientID[3]='client id' and arrCtrlType[3]='DD', and nLen becomes 4. Both
                    // values are written inside single quotes with no escaping, so column names
                    // must not contain a quote character.
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(dd.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    // UserReadOnly decides per element. The drop-down has no read-only mode here,
                    // so it is disabled instead.
                    if (UserReadOnly(node))
                    {
                        dd.Enabled = false;
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else if (this.htCols[node.InnerText] != null)
                {
                    // htCols maps a column name to its type name. "DateTime" gets a date picker,
                    // and every other non-editor type gets a text box.
                    string strType = this.htCols[node.InnerText].ToString();
                    //============ Is it an html editor?
                    if (node.GetAttribute("htmleditor") == "true")
                    {

                        //======== Get Basic HTML Editor Attributes
                        RadEditor radEditor = LayUtil.CreateHTMLEditor(this.Page, node);
                        // An HTML editor is placed inside an absolutely positioned div instead of
                        // being positioned itself, because the editor opens its own dialogs.
                        radEditor.Content = myValue;
                        //========== Stick the html editor in a div as the editor spawns dialogs and the page one has no s***
                        System.Web.UI.HtmlControls.HtmlGenericControl htmlGenericContainer = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
                        // The div takes the element's position, and the editor sits inside it at
                        // the div's top-left corner.
                        htmlGenericContainer.Style["Top"] = node.GetAttribute("top") + "px";
                        htmlGenericContainer.Style["Left"] = node.GetAttribute("left") + "px";
                        htmlGenericContainer.Style["Position"] = "absolute";
                        htmlGenericContainer.Controls.Add(radEditor);
                        // The div joins phCtrls after the editor is inside it. radEditor.ClientID,
                        // read below, therefore reflects the editor's place under the div.
                        ctrl.Controls.Add(htmlGenericContainer);
                        // OnClientCommandExecuting names a client function that the editor calls
                        // before it runs each command.
                        radEditor.OnClientCommandExecuting = "OnClientCommandExecuting";
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(radEditor.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("HTML");
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlSize[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        // arrCtrlSize is written only for HTML editors. It holds the column size
                        // from htColSize, which client scripts can check against the editor
                        // content length.
                        sbTxt.Append(this.htColSize[node.InnerText].ToString());
                        sbTxt.Append("';");
                        // nLen goes up only after all four array entries for this index are
                        // written. arrCtrlSize therefore shares the index of the other three.
                        nLen++;
                        // An editor the user may not change is disabled.
                        if (UserReadOnly(node))
                        {
                            radEditor.Enabled = false;
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            radEditor.Focus();
                        }
                    }
                    else if (strType == "DateTime")
                    {

                        // A missing or non-numeric width falls back to LayUtil.DatePickerDefWidth.
                        string strWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.DatePickerDefWidth;
                        }
                        Infragistics.Web.UI.EditorControls.WebDatePicker datepicker = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                        datepicker.Width = new Unit(strWidth + "px");
                        // Date picker IDs use the "datepicker" prefix plus the element name.
                        datepicker.ID = "datepicker" + node.Name;
                        // "g" is the general short date and short time pattern. When applocaltime
                        // is on, the display format is replaced by the culture string in the
                        // session, while the edit format stays "g".
                        datepicker.DisplayModeFormat = "g";
                        datepicker.EditModeFormat = "g";
                        // The spin buttons are drawn on the left side of the picker.
                        datepicker.Buttons.SpinButtonsDisplay = Infragistics.Web.UI.EditorControls.ButtonDisplay.OnLeft;
                        if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
                        {
                            // Session["strculture"] must be set whenever applocaltime is on,
                            // because ToString is called on it directly.
                            datepicker.DisplayModeFormat = Session["strculture"].ToString();
                        }
                        datepicker.Font.Name = node.GetAttribute("font-family");
                        datepicker.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        datepicker.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        datepicker.Style["Top"] = node.GetAttribute("top") + "px";
                        datepicker.Style["Left"] = node.GetAttribute("left") + "px";
                        datepicker.Style["Position"] = "absolute";
                        // The calendar opens by sliding down from the picker.
                        datepicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;

                        // With applocaltime on, the stored value is shifted by
                        // Session["UtcTimeset"] minutes before display. For example, 10:00 with
                        // "60" shows 11:00. An offset of "+0" or empty leaves the value unchanged.
                        if (myValue != "")
                        {
                            if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
                            {
                                // Convert.ToDateTime reads the stored text with the current
                                // culture.
                                DateTime convertdate = Convert.ToDateTime(myValue);
                                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Convert.ToString(Session["UtcTimeset"]) != "" && Session["UtcTimeset"] != null)
                                {
                                    // The offset is a whole number of minutes and can be negative.
                                    // For example, "-300" moves 15:00 back to 10:00.
                                    convertdate = convertdate.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                                }
                                // The shifted date goes back through a string with the current
                                // culture and is parsed again below. The format written and the
                                // format read must therefore match.
                                myValue = Convert.ToString(convertdate);
                            }
                            // DateTime.Parse also uses the current culture, so it reads the text
                            // that Convert.ToString just wrote. That round trip keeps the time to
                            // the second, and milliseconds are dropped.
                            DateTime da = DateTime.Parse(myValue);
                            datepicker.Value = da;
                        }
                        else
                        {
                            // An empty date either defaults to now, shifted by the session offset
                            // when applocaltime is on, or stays blank and nullable, depending on
                            // autopopulate.
                            if (node.GetAttribute("autopopulate") == "true")
                            {
                                DateTime setDate;
                                if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
                                {
                                    // Here the offset is added to the server's local clock,
                                    // DateTime.Now. For example, with offset 120 and a server
                                    // clock of 09:00, the picker shows 11:00.
                                    DateTime utcdate = DateTime.Now;
                                    // This path converts Session["UtcTimeset"] with no check for
                                    // empty. Convert.ToInt32 turns a null into 0 but throws on an
                                    // empty or non-numeric string.
                                    DateTime date = utcdate.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                                    setDate = date;
                                }
                                else
                                {
                                    // Without applocaltime the picker defaults to the server's
                                    // local time unchanged.
                                    setDate = DateTime.Now;
                                }
                                datepicker.Value = setDate;
                            }
                            else
                            {
                                // Without autopopulate the picker must allow no value, and a null
                                // Value leaves it blank.
                                datepicker.Nullable = true;
                                datepicker.Value = null;
                            }
                        }
                        // The picker is added before its TabIndex is set. That still works because
                        // TabIndex is rendered later with the page.
                        ctrl.Controls.Add(datepicker);
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            datepicker.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            datepicker.Focus();
                        }
                        // Date pickers are made read-only rather than disabled.
                        if (UserReadOnly(node))
                        {
                            datepicker.ReadOnly = true;
                        }
                    }
                    else
                    {

                        // This branch covers every htCols column that is neither an HTML editor
                        // nor "DateTime".
                        TextBox txt = new TextBox();

                        // Text box IDs are "text" plus the element name. For example, field7 gives
                        // textfield7.
                        txt.ID = "text" + node.Name;
                        //============ Tab order
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        txt.Style["Top"] = node.GetAttribute("top") + "px";
                        txt.Style["Left"] = node.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";
                        txt.Font.Name = node.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        // A missing or non-numeric width falls back to LayUtil.TextDefWidth.
                        string strWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        txt.Width = new Unit(strWidth + "px");

                        // Any numeric height turns the text box into a multi-line area of that
                        // height. Without a height it stays single-line.
                        string strHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            // In multi-line mode the box renders as a text area.
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(strHeight + "px");
                        }
                        // Decimal columns are shown with two decimals. For example, "12.5" becomes
                        // "12.50". Values that are not numeric are shown as stored.
                        if (strType == "Decimal" && LayUtil.IsNumeric(myValue))
                        {
                            // The text is parsed with the current culture. Float allows a sign, a
                            // decimal point and an exponent, and AllowThousands allows group
                            // separators. For example, under a culture using commas for thousands,
                            // "1,234.5" shows as "1234.50", because F2 writes no group separators.
                            myValue = string.Format("{0:F2}", decimal.Parse(myValue, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands));
                        }
                        // Non-decimal columns show myValue exactly as GetValue returned it.
                        txt.Text = myValue;
                        
                        // MaxLength follows the column size from htColSize. A non-numeric size, or
                        // one that int.Parse rejects, leaves the length unlimited.
                        string strMaxLen = this.htColSize[node.InnerText].ToString();
                        if (LayUtil.IsNumeric(strMaxLen))
                        {
                            try
                            {
                                // For a multi-line box ASP.NET does not render MaxLength, so the
                                // size limit reaches the browser only for single-line boxes.
                                // htColSize must have an entry for the column, because ToString is
                                // called on it.
                                txt.MaxLength = int.Parse(strMaxLen);
                            }
                            catch { }
                        }
                        // The box joins the tree before txt.ClientID is read for the arrays.
                        ctrl.Controls.Add(txt);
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
                        // A read-only text box still shows its value, but ASP.NET ignores client
                        // changes to it on postback.
                        if (UserReadOnly(node))
                        {
                            txt.ReadOnly = true;
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }
                    }
                }
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "image")
            {
                // The image source is the element text itself, not a column value.
                System.Web.UI.HtmlControls.HtmlImage imgCtrl = new System.Web.UI.HtmlControls.HtmlImage();
                imgCtrl.Src = node.InnerText;
                imgCtrl.Border = 0;
                // "auto !important" keeps the pointer from being overridden by other cursor
                // styles.
                imgCtrl.Style["Cursor"] = "auto !important";
                imgCtrl.Style["Top"] = node.GetAttribute("top") + "px";
                imgCtrl.Style["Left"] = node.GetAttribute("left") + "px";
                imgCtrl.Style["Position"] = "absolute";
                // Width and height are set as whole-pixel HTML attributes, so int.Parse must
                // accept the attribute as an integer.
                if (LayUtil.IsNumeric(node.GetAttribute("width")))
                {
                    imgCtrl.Width = int.Parse(node.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(node.GetAttribute("height")))
                {
                    imgCtrl.Height = int.Parse(node.GetAttribute("height"));
                }
                ctrl.Controls.Add(imgCtrl);
                // An image can receive the page focus target like any other control.
                if (node.GetAttribute("tabindex") == "1")
                {
                    imgCtrl.Focus();
                }
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                //=================Get Button=======================
                if (LayUtil.GetAttribute(node, "hide") == "true")
                {
                    // continue skips the rest of this element, so a hidden button adds nothing to
                    // the page.
                    continue;
                }

                // When sys_button4 is marked ontab, the page-level button is skipped, so that it
                // is not shown both on the tab and on the page.
                if (node.Name == "sys_button4")
                {
                    string strOntab = LayUtil.GetAttribute(node, "ontab");
                    if (strOntab == "true")
                    {
                        continue;
                    }
                }
                // Each sys_button name maps to one fixed kind of button. Only sys_button1 disables
                // itself on click before posting back.
                if (node.Name == "sys_button1")
                {
                    //============= Save Update Button ==================
                    ImageButton imgBtn = new ImageButton();
                    // Button IDs are "imgbtn" plus the element name. For example, sys_button1
                    // gives imgbtnsys_button1. __doPostBack uses the rendered name of this
                    // control.
                    imgBtn.ID = "imgbtn" + node.Name;
                    imgBtn.ImageUrl = node.GetAttribute("image");
                    // The save button first calls disablebuttonaftersavee and then posts back
                    // itself. Returning false stops the browser's own image submit, so the server
                    // Click comes only from __doPostBack.
                    string strOnClientClick = @"javascript:disablebuttonaftersavee(this);javascript:__doPostBack(this.name,'');return false;";
                    imgBtn.OnClientClick = strOnClientClick;
                    // The Click handler is attached on every build. ASP.NET can route the postback
                    // to sys_button1_Click only if the button, with the same ID, exists again when
                    // events are raised.
                    imgBtn.Click += new ImageClickEventHandler(sys_button1_Click);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        // TabIndex is assigned here and again after the button is added, and both
                        // use the same attribute value.
                        imgBtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    imgBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    // cursor "hand" shows a pointing hand over the image.
                    imgBtn.Style["cursor"] = "hand";
                    imgBtn.Style["Top"] = node.GetAttribute("top") + "px";
                    imgBtn.Style["Left"] = node.GetAttribute("left") + "px";
                    imgBtn.Style["Position"] = "absolute";

                    ctrl.Controls.Add(imgBtn);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        imgBtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        imgBtn.Focus();
                    }
                }
                else if (node.Name == "sys_button2")
                {
                    //============= Update Button ==================
                    ImageButton imgBtn = new ImageButton();
                    imgBtn.ID = "imgbtn" + node.Name;
                    imgBtn.ImageUrl = node.GetAttribute("image");
                    // This button posts back with the same script as the save button, without
                    // calling disablebuttonaftersavee first.
                    string strOnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    imgBtn.OnClientClick = strOnClientClick;
                    // The update button's postback is handled by sys_button2_Click.
                    imgBtn.Click += new ImageClickEventHandler(sys_button2_Click);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        imgBtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    imgBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.Style["cursor"] = "hand";
                    imgBtn.Style["Top"] = node.GetAttribute("top") + "px";
                    imgBtn.Style["Left"] = node.GetAttribute("left") + "px";
                    imgBtn.Style["Position"] = "absolute";

                    ctrl.Controls.Add(imgBtn);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        imgBtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        imgBtn.Focus();
                    }
                }
                else if (node.Name == "sys_button3")
                {
                    // AddTaskButton builds the sys_button3 control from the element and adds it to
                    // the same container.
                    AddTaskButton(node, ctrl);
                }
                else if (node.Name == "sys_button4")
                {
                    //============= Go to parent page Button ==================
                    HyperLink imgBtn = new HyperLink();
                    // The parent-page button is a plain link to the list URL. It does not post
                    // back, so no server handler runs.
                    imgBtn.NavigateUrl = GetListURL(true);

                    // The link gets no ID, so ASP.NET assigns an automatic one when it renders.
                    imgBtn.ImageUrl = node.GetAttribute("image");
                    imgBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.Style["cursor"] = "hand";
                    imgBtn.Style["Top"] = node.GetAttribute("top") + "px";
                    imgBtn.Style["Left"] = node.GetAttribute("left") + "px";
                    imgBtn.Style["Position"] = "absolute";

                    ctrl.Controls.Add(imgBtn);
                    // TabIndex is applied after the link is added, and an attribute rejected by
                    // IsNumeric leaves the default.
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        imgBtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        imgBtn.Focus();
                    }
                }
                else if (node.Name == "sys_button5")
                {
                    //============= Histroy Button ==================
                    ImageButton imgBtn = new ImageButton();
                    imgBtn.ID = "imgbtn" + node.Name;
                    imgBtn.ImageUrl = node.GetAttribute("image");
                    string strOnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    imgBtn.OnClientClick = strOnClientClick;
                    // The history button posts back to sys_button5_Click. It is the only posting
                    // image button here whose TabIndex is set only after it is added.
                    imgBtn.Click += new ImageClickEventHandler(sys_button5_Click);
                    imgBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.Style["cursor"] = "hand";
                    imgBtn.Style["Top"] = node.GetAttribute("top") + "px";
                    imgBtn.Style["Left"] = node.GetAttribute("left") + "px";
                    imgBtn.Style["Position"] = "absolute";

                    ctrl.Controls.Add(imgBtn);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        imgBtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        imgBtn.Focus();
                    }
                }
                else if (node.Name == "sys_button6")
                {
                    //============= Attachments Button ==================
                    String imageurl = node.GetAttribute("image");
                    // The attachment count is read for the current change id and shown in the
                    // tooltip, for example "Attachments (3 items)". When there is at least one
                    // item and hasitemsimage is set, that image replaces the default.
                    int itemcnt=ChangeDA.GetChangeAttchCnt(this.ViewState["sys_change_id"].ToString());
                    // The id comes from ViewState through ToString, so the entry must exist. The
                    // count is fetched even when the id is empty, and an empty hasitemsimage
                    // attribute keeps the default image.
                    if(itemcnt > 0 && node.GetAttribute("hasitemsimage") !="")
                    {
                        imageurl=node.GetAttribute("hasitemsimage");
                    }
                    ImageButton imgBtn = new ImageButton();
                    imgBtn.ID = "imgbtn" + node.Name;
                    imgBtn.ImageUrl = imageurl;
                    string strOnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    imgBtn.OnClientClick = strOnClientClick;
                    imgBtn.Click += new ImageClickEventHandler(sys_button6_Click);
                    // The same count is appended to both the tooltip and the alternate text.
                    imgBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"))+" ("+itemcnt.ToString()+" items)";
                    imgBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"))+" ("+itemcnt.ToString()+" items)";
                    imgBtn.Style["cursor"] = "hand";
                    imgBtn.Style["Top"] = node.GetAttribute("top") + "px";
                    imgBtn.Style["Left"] = node.GetAttribute("left") + "px";
                    imgBtn.Style["Position"] = "absolute";

                    ctrl.Controls.Add(imgBtn);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        imgBtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        imgBtn.Focus();
                    }
                }
                else if (node.Name == "sys_button7")
                {
                    // nodeComment is stored before either skip below, so it is set even when no
                    // button is built.
                    nodeComment = node;
                    // With inline comments and a new change (empty id), no comments button is
                    // built. With inline comments and an existing change, its comment list shows
                    // in the button's place.
                    if (xmlForm.DocumentElement.GetAttribute("commentsinline") == "true")
                    {
                        if (this.ViewState["sys_change_id"].ToString() == "")
                        {
                            continue;
                        }
                        // InlineComments receives the element, the comment page name, this page's
                        // name, the key column, the change id and the session, and returns a
                        // control that is added in the button's place.
                        ctrl.Controls.Add(FormPageBR.InlineComments(node, "EChgComment.aspx", "EChangeInfo.aspx", "sys_change_id", ViewState["sys_change_id"].ToString(), Session));
                    }
                    else
                    {
                        String imageurl = node.GetAttribute("image");
                        // Both counts start at 0. A new change with an empty id therefore shows
                        // "(0 items)" and the default image.
                        int commentcnt=0;
                        int readcnt=0;
                        if (this.ViewState["sys_change_id"].ToString() != "")
                        {
                            //=========== work out what button image to display
                            commentcnt = ChangeDA.GetCommentCntByChangeId(this.ViewState["sys_change_id"].ToString());
                            // The read count is per user, keyed by Session["User"], which must be
                            // set because ToString is called on it.
                            readcnt = ChangeDA.GetCommentReadCntByUserChangeId(this.ViewState["sys_change_id"].ToString(), Session["User"].ToString());
                            // Image choice: when there are more comments than this user has read,
                            // buttonhasunreaditemsimg is used. When all comments are read,
                            // hasitemsimage is used. With no comments, or an empty id, the default
                            // image is used. An empty attribute keeps the previous image.
                            if (commentcnt > 0)
                            {
                                // For example, 5 comments with 3 read picks
                                // buttonhasunreaditemsimg, and 4 comments with 4 read picks
                                // hasitemsimage.
                                if (commentcnt > readcnt)
                                {
                                    if (node.GetAttribute("buttonhasunreaditemsimg") != "")
                                    {
                                        imageurl = node.GetAttribute("buttonhasunreaditemsimg");
                                    }
                                }
                                else
                                {
                                    if (node.GetAttribute("hasitemsimage") != "")
                                    {
                                        imageurl = node.GetAttribute("hasitemsimage");
                                    }
                                }
                            }
                        }
                        ImageButton imgBtn = new ImageButton();
                        imgBtn.ID = "imgbtn" + node.Name;


                      
                        // imageurl is the image attribute unless one of the count rules above
                        // replaced it.
                        imgBtn.ImageUrl = imageurl;
                        string strOnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgBtn.OnClientClick = strOnClientClick;
                        imgBtn.Click += new ImageClickEventHandler(sys_button7_Click);
                        // The tooltip shows the total comment count, not the unread count.
                        imgBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + commentcnt.ToString() + " items)"; ;
                        imgBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + commentcnt.ToString() + " items)";
                        imgBtn.Style["cursor"] = "hand";
                        imgBtn.Style["Top"] = node.GetAttribute("top") + "px";
                        imgBtn.Style["Left"] = node.GetAttribute("left") + "px";
                        imgBtn.Style["Position"] = "absolute";


                        ctrl.Controls.Add(imgBtn);
                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            imgBtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                        }
                        if (node.GetAttribute("tabindex") == "1")
                        {
                            imgBtn.Focus();
                        }
                    }
                }
                else if (node.Name == "sys_button9")
                {
                    //============= Choose Template ==================
                    ImageButton imgBtn = new ImageButton();
                    // This button has no ID and no server Click handler. Both client scripts end
                    // with return false, so it never submits the form.
                    imgBtn.ImageUrl = node.GetAttribute("image");
                    // When changes are not allowed, the button calls CheckAllowed on the client
                    // instead of opening the template picker. Neither path posts back.
                    if (this.bAllowChange)
                    {
                        // selecttemplate runs on the client to start choosing a template.
                        imgBtn.OnClientClick = "selecttemplate();return false;";
                    }
                    else
                    {
                        imgBtn.OnClientClick = "CheckAllowed(this);return false;";

                    }
                    imgBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.Style["cursor"] = "hand";
                    imgBtn.Style["Top"] = node.GetAttribute("top") + "px";
                    imgBtn.Style["Left"] = node.GetAttribute("left") + "px";
                    imgBtn.Style["Position"] = "absolute";

                    ctrl.Controls.Add(imgBtn);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        imgBtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        imgBtn.Focus();
                    }
                }
                else if (node.Name == "sys_button12")
                {
                    //============= Submit for approval Button ==================
                    ImageButton imgBtn = new ImageButton();
                    // The submit-for-approval button posts back to sys_button12_Click.
                    imgBtn.ID = "imgbtn" + node.Name;
                    imgBtn.ImageUrl = node.GetAttribute("image");
                    string strOnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    imgBtn.OnClientClick = strOnClientClick;
                    imgBtn.Click += new ImageClickEventHandler(sys_button12_Click);
                    imgBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.Style["cursor"] = "hand";
                    imgBtn.Style["Top"] = node.GetAttribute("top") + "px";
                    imgBtn.Style["Left"] = node.GetAttribute("left") + "px";
                    imgBtn.Style["Position"] = "absolute";


                    ctrl.Controls.Add(imgBtn);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        imgBtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        imgBtn.Focus();
                    }
                }
                else if (node.Name == "sys_button13")
                {
                    //============= Cancel Change Button ==================
                    ImageButton imgBtn = new ImageButton();
                    imgBtn.ID = "imgbtn" + node.Name;
                    imgBtn.ImageUrl = node.GetAttribute("image");
                    string strOnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    imgBtn.OnClientClick = strOnClientClick;
                    // The cancel button posts back to sys_button13_Click.
                    imgBtn.Click += new ImageClickEventHandler(sys_button13_Click);
                    imgBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.Style["cursor"] = "hand";
                    imgBtn.Style["Top"] = node.GetAttribute("top") + "px";
                    imgBtn.Style["Left"] = node.GetAttribute("left") + "px";
                    imgBtn.Style["Position"] = "absolute";


                    ctrl.Controls.Add(imgBtn);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        imgBtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        imgBtn.Focus();
                    }
                }
                else if (node.Name == "sys_button14")
                {
                    ImageButton imgBtn = new ImageButton();
                    imgBtn.ID = "imgbtn" + node.Name;
                    imgBtn.ImageUrl = node.GetAttribute("image");
                    string strOnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    imgBtn.OnClientClick = strOnClientClick;
                    // sys_button14 posts back to its own handler, sys_button14_Click.
                    imgBtn.Click += new ImageClickEventHandler(sys_button14_Click);
                    imgBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.Style["cursor"] = "hand";
                    imgBtn.Style["Top"] = node.GetAttribute("top") + "px";
                    imgBtn.Style["Left"] = node.GetAttribute("left") + "px";
                    imgBtn.Style["Position"] = "absolute";


                    ctrl.Controls.Add(imgBtn);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        imgBtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        imgBtn.Focus();
                    }
                }
                else
                {
                    //============= Send Reminder Button ==================
                    ImageButton imgBtn = new ImageButton();
                    // Every sys_b element name not matched above ends here, for example
                    // sys_button8 or sys_button10.
                    imgBtn.ID = "imgbtn" + node.Name;
                    imgBtn.ImageUrl = node.GetAttribute("image");
                    if (this.bAllowChange)
                    {
                        string strOnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgBtn.OnClientClick = strOnClientClick;
                        // When changes are allowed, this button posts back to sys_button1_Click,
                        // the same handler as the save button.
                        imgBtn.Click += new ImageClickEventHandler(sys_button1_Click);

                    }
                    else
                    {
                        // When changes are not allowed, only CheckAllowed runs on the client and
                        // no postback happens.
                        imgBtn.OnClientClick = "CheckAllowed(this);return false;";

                    }
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        imgBtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    imgBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    imgBtn.Style["cursor"] = "hand";
                    imgBtn.Style["Top"] = node.GetAttribute("top") + "px";
                    imgBtn.Style["Left"] = node.GetAttribute("left") + "px";
                    imgBtn.Style["Position"] = "absolute";

                    ctrl.Controls.Add(imgBtn);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        imgBtn.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        imgBtn.Focus();
                    }
                }
            }
            else if (node.Name.Length >= 4 && node.Name.Substring(0, 4).ToLower() == "sys_")
            {

                // These four text columns are skipped when they are marked ontab, so they are not
                // drawn twice.
                if (node.InnerText == "sys_change_description" || node.InnerText == "sys_change_impact" || node.InnerText == "sys_change_implementation" || node.InnerText == "sys_change_rollback" )
                {
                    string strOntab = LayUtil.GetAttribute(node, "ontab");
                    if (strOntab =="true")
                    {
                        continue;
                    }
                }
                // The change id box is disabled. A disabled input is not posted back, so the id
                // cannot be edited from this box.
                if (node.InnerText == "sys_change_id")
                {
                    // The change id box always shows the stored id, on first load and on postback
                    // alike.
                    TextBox txt = new TextBox();
                    txt.Text = myValue;
                    txt.ID = "text" + node.Name;
                    //============ Tab order
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(strWidth + "px");
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    txt.Enabled = false;

                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(strHeight + "px");
                    }

                    ctrl.Controls.Add(txt);
                    // htColSize must contain sys_change_id, because ToString is called on its
                    // entry.
                    string strMaxLen = this.htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strMaxLen))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(strMaxLen);
                        }
                        catch { }

                    }
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }
                }
                else if (node.InnerText == "sys_completedate")
                {
                   
                    //========= Date time picker ============

                    string strWidth = node.GetAttribute("width");

                    // A missing or non-numeric width falls back to LayUtil.DatePickerDefWidth.
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DatePickerDefWidth;
                    }
                    Infragistics.Web.UI.EditorControls.WebDatePicker datepicker = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                    datepicker.Width = new Unit(strWidth + "px");
                    datepicker.ID = "datepicker" + node.Name;
                    // Complete, start and finish dates are nullable and shown as stored, with no
                    // offset shift. The change date is not nullable and always gets a value.
                    datepicker.Nullable = true;
                    datepicker.DisplayModeFormat = "g";
                    datepicker.EditModeFormat = "g";
                    datepicker.Buttons.SpinButtonsDisplay = Infragistics.Web.UI.EditorControls.ButtonDisplay.OnLeft;
                    if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
                    {
                        datepicker.DisplayModeFormat = Session["strculture"].ToString();
                    }
                    datepicker.Font.Name = node.GetAttribute("font-family");
                    datepicker.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    datepicker.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    datepicker.Style["Top"] = node.GetAttribute("top") + "px";
                    datepicker.Style["Left"] = node.GetAttribute("left") + "px";
                    datepicker.Style["Position"] = "absolute";
                    datepicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                    // An empty stored value leaves the nullable picker blank.
                    if (myValue != "")
                    {
                        // The text is parsed with the current culture, so the stored form must be
                        // one that culture reads.
                        datepicker.Value = DateTime.Parse(myValue);
                    }
                    ctrl.Controls.Add(datepicker);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        datepicker.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        datepicker.Focus();
                    }
                    // Like the other date pickers, a read-only complete date becomes ReadOnly
                    // rather than disabled.
                    if (UserReadOnly(node))
                    {
                        datepicker.ReadOnly = true;
                    }
                }
                else if (node.InnerText == "sys_changedate")
                {
                   
                    //======== Date time picker ==========

                   
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DatePickerDefWidth;
                    }
                    Infragistics.Web.UI.EditorControls.WebDatePicker datepicker = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                    datepicker.Width = new Unit(strWidth + "px");
                    datepicker.ID = "datepicker" + node.Name;
                    datepicker.Nullable = false;
                    datepicker.DisplayModeFormat = "g";
                    datepicker.EditModeFormat = "g";
                    datepicker.Buttons.SpinButtonsDisplay = Infragistics.Web.UI.EditorControls.ButtonDisplay.OnLeft;
                    if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
                    {
                        datepicker.DisplayModeFormat = Session["strculture"].ToString();
                    }
                    datepicker.Font.Name = node.GetAttribute("font-family");
                    datepicker.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    datepicker.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    datepicker.Style["Top"] = node.GetAttribute("top") + "px";
                    datepicker.Style["Left"] = node.GetAttribute("left") + "px";
                    datepicker.Style["Position"] = "absolute";
                    datepicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                    // da gets a value on every path: the stored date, or the current time when the
                    // value is empty.
                    DateTime da;
                    if (myValue != "")
                    {
                        if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
                        {
                            DateTime convertdate = Convert.ToDateTime(myValue);
                            if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Convert.ToString(Session["UtcTimeset"]) != "" && Session["UtcTimeset"] != null)
                            {
                                // The same offset rule applies as for date columns from htCols:
                                // "+0", empty or null leaves the value unchanged.
                                convertdate = convertdate.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                            }
                            myValue = Convert.ToString(convertdate);
                        }
                        da = DateTime.Parse(myValue);
                    }else{
                    if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
                    {
                        DateTime utcdate = DateTime.Now;
                        // Convert.ToInt32 turns a missing session entry into 0, so the current
                        // time is then used unchanged.
                        DateTime date = utcdate.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                        da = date;
                    }
                    else
                    {
                        da = DateTime.Now;
                    }

                    }
                    // Value is set on every path, which the non-nullable picker relies on.
                    datepicker.Value = da;
                    ctrl.Controls.Add(datepicker);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        datepicker.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        datepicker.Focus();
                    }
                    if (UserReadOnly(node))
                    {
                        datepicker.ReadOnly = true;
                    }
                }
                else if (node.InnerText == "sys_startdate" || node.InnerText == "sys_finishdate")
                {
                   
                    //======== Date time picker ==========
                   
                    string strWidth = node.GetAttribute("width");
                    // Start and finish dates share one branch, and each element still gets its own
                    // ID from its element name.
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DatePickerDefWidth;
                    }
                    Infragistics.Web.UI.EditorControls.WebDatePicker datepicker = new Infragistics.Web.UI.EditorControls.WebDatePicker();
                    datepicker.Width = new Unit(strWidth + "px");
                    datepicker.ID = "datepicker" + node.Name;
                    datepicker.Nullable = true;
                    datepicker.DisplayModeFormat = "g";
                    datepicker.EditModeFormat = "g";
                    datepicker.Buttons.SpinButtonsDisplay = Infragistics.Web.UI.EditorControls.ButtonDisplay.OnLeft;
                    if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
                    {
                        datepicker.DisplayModeFormat = Session["strculture"].ToString();
                    }
                    datepicker.Font.Name = node.GetAttribute("font-family");
                    datepicker.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    datepicker.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    datepicker.Style["Top"] = node.GetAttribute("top") + "px";
                    datepicker.Style["Left"] = node.GetAttribute("left") + "px";
                    datepicker.Style["Position"] = "absolute";
                    datepicker.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                    if (myValue != "")
                    {
                        // Start and finish dates are parsed as stored, with the current culture
                        // and no session offset.
                        datepicker.Value = DateTime.Parse(myValue);
                    }
                    ctrl.Controls.Add(datepicker);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        datepicker.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        datepicker.Focus();
                    }
                    if (UserReadOnly(node))
                    {
                        datepicker.ReadOnly = true;
                    }
                }
                else if (node.InnerText == "sys_eusername")
                {
                    TextBox txt = new TextBox();
                    // The end user box is editable, unlike the assignee and requester boxes below.
                    txt.Text = myValue;
                    // The end user name is mirrored into sys_eusernameH on every build, not only
                    // on the first request.
                    sys_eusernameH.Text = myValue;
                    txt.ID = "text" + node.Name;
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(strWidth + "px");
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    //============ Tab order
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(strHeight + "px");
                    }
                    // The box joins the tree before its client id is read for the blur script and
                    // the arrays.
                    ctrl.Controls.Add(txt);
                    string strMaxLen = this.htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strMaxLen))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(strMaxLen);
                        }
                        catch { }
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }
                    // Leaving the box runs verify_enduser with this box's client id.
                    txt.Attributes["onblur"] = "javascript:verify_enduser('" + txt.ClientID + "','','');return false;";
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

                    // docstatus is cleared on every build and set to "DocStatusOpen" only when end
                    // users may add documents.
                    Session["docstatus"] = "";
                    // Session["docstatus"] is cleared for each build that reaches the end user
                    // box, so the value always reflects the current setting.
                    if (SysDA.GetSettingValue("appenduserallowadddoc", Application) == "true")
                    {
                        Session["docstatus"] = "DocStatusOpen";
                        //================Euser Attachment Icon======================
                        int attachcnt = RequestDA.GetEuserAttchCnt(sys_eusernameH.Text);
                        // itemimageurl is still unset here, so each inner check passes and only
                        // the count picks the icon.
                        string itemimageurl = "";
                        if (attachcnt > 0)
                        {
                            if (itemimageurl == "")
                            {
                                // For example, a count of 2 gives attachhasitems_icon_16px.png and
                                // a count of 0 gives attach_icon_16px.png.
                                itemimageurl = "Application_Images/16x16/attachhasitems_icon_16px.png";
                            }
                        }
                        else
                        {
                            if (itemimageurl == "")
                            {
                                itemimageurl = "Application_Images/16x16/attach_icon_16px.png";
                            }
                        }

                        //============= Attachments Button ==================
                        HyperLink imgBtn = new HyperLink();
                        // These session values are set as a side effect while the form is built.
                        // Removing the setting appenduserallowadddoc leaves them unset.
                        Session["EuserDocAttach"] = "EuserDocument";
                        // The link runs enduserattachment on the client with the end user box's
                        // client id, and it does not post back.
                        imgBtn.NavigateUrl = "javascript:enduserattachment('" + txt.ClientID + "');";
                        imgBtn.ImageUrl = itemimageurl;
                        // The tooltip joins the application term for end users with " Documents".
                        // A missing term gives just " Documents".
                        imgBtn.ToolTip = Application["appenduserterm"] + " Documents";
                        imgBtn.ID = "h2" + node.Name + "seleuser";
                        // attachID stores the server ID of the link, not its rendered client id.
                        Session["attachID"] = imgBtn.ID;

                        imgBtn.Style["Top"] = node.GetAttribute("top") + "px";
                        // The attachment icon sits just to the right of the text box. For example,
                        // left 100 plus width 200 plus PixelSpace gives its left edge. A
                        // non-numeric left attribute makes int.Parse throw here.
                        int hidden = int.Parse(node.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace;
                        // hidden2 holds the same number as hidden, converted through a string and
                        // back.
                        int hidden2 = System.Convert.ToInt32(hidden.ToString());
                        imgBtn.Style["Left"] = hidden2 + "px";
                        imgBtn.Style["Position"] = "absolute";

                        ctrl.Controls.Add(imgBtn);
                    }
                }
                else if (node.InnerText == "sys_assignedto")
                {
                    TextBox txt = new TextBox();
                    // The assignee box shows the stored value on every request, including
                    // postbacks.
                    txt.Text = myValue;
                    txt.ID = "text" + node.Name;
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(strWidth + "px");
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    // Assignee, requester, group, site and request type boxes are read-only. Their
                    // values are set elsewhere and mirrored into the hidden fields.
                    txt.ReadOnly = true;

                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(strHeight + "px");
                    }
                    //============ Tab order
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    ctrl.Controls.Add(txt);
                    // htColSize must contain sys_assignedto, because ToString is called on the
                    // entry.
                    string strMaxLen = this.htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strMaxLen))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(strMaxLen);
                        }
                        catch { }
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }

                    // Read-only boxes are still registered, so client scripts can find them by
                    // column name.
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
                }
                else if (node.InnerText == "sys_requestedby")
                {
                    TextBox txt = new TextBox();
                    // The requester box shows the stored value on every request, like the assignee
                    // box.
                    txt.Text = myValue;
                    txt.ID = "text" + node.Name;
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(strWidth + "px");
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    // Client changes to this read-only box are ignored by ASP.NET on postback.
                    txt.ReadOnly = true;
                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(strHeight + "px");
                    }
                    ctrl.Controls.Add(txt);
                    //============ Tab order
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strMaxLen = this.htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strMaxLen))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(strMaxLen);
                        }
                        catch { }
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
                }
                else if (node.InnerText == "sys_assignedtoanalgroup")
                {
                    TextBox txt = new TextBox();
                    // The analyst group box shows myValue on every request and does not read its
                    // hidden copy.
                    txt.Text = myValue;
                    txt.ID = "text" + node.Name;
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(strWidth + "px");
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    // The box is read-only and registered in the client arrays like the assignee
                    // box.
                    txt.ReadOnly = true;

                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(strHeight + "px");
                    }


                    ctrl.Controls.Add(txt);
                    string strMaxLen = this.htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strMaxLen))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(strMaxLen);
                        }
                        catch { }
                    }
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
                }
                else if (node.InnerText == "sys_siteid")
                {
                    TextBox txt = new TextBox();
                    // On postback the site box shows the hidden field value, so a site chosen on
                    // the client survives the round trip.
                    if (!IsPostBack)
                    {
                        // On the first request the site box shows the stored site, which was also
                        // copied into sys_siteidH earlier in this iteration.
                        txt.Text = myValue;
                    }
                    else
                    {
                        // sys_siteidH is a separate control, so a value the client writes into it
                        // reaches the server even though this box is read-only.
                        txt.Text = sys_siteidH.Text;
                    }
                    txt.ID = "text" + node.Name;
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(strWidth + "px");
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    txt.ReadOnly = true;

                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(strHeight + "px");
                    }
                    //============ Tab order
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    ctrl.Controls.Add(txt);
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }
                    string strMaxLen = this.htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strMaxLen))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(strMaxLen);
                        }
                        catch { }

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
                }
                else if (node.InnerText == "sys_impact")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown dd;
                    dd = new Infragistics.Web.UI.ListControls.WebDropDown();
                    // The impact drop-down is built like a fieldc drop-down, except for how its
                    // items are filled.
                    dd.ID = "dd" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    dd.Style["Top"] = node.GetAttribute("top") + "px";
                    dd.Style["Left"] = node.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    string zindex = "20000";
                    string strTop = node.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strTop, out nTop))
                    {
                        int z = 20000 - nTop;
                        zindex = z.ToString();
                    }

                    dd.Style["Z-Index"] = zindex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    strStyle.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                    dd.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    // SetDDImpact fills the items and applies the stored value, instead of a
                    // values attribute and SelectedValue.
                    this.SetDDImpact(dd, myValue);
                    ctrl.Controls.Add(dd);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(dd.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    // A read-only impact drop-down is disabled.
                    if (UserReadOnly(node))
                    {
                        dd.Enabled = false;
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else if (node.InnerText == "sys_change_requesttype")
                {
                    // The request type box follows the site pattern: the stored value on first
                    // load, the hidden copy on postback.
                    TextBox txt = new TextBox();
                    if (!IsPostBack)
                    {
                        txt.Text = myValue;
                        // The first-load request type is also kept in ViewState, so later requests
                        // can compare against the original value.
                        this.ViewState["sys_change_requesttype"] = myValue;
                    }
                    else
                    {
                        // sys_change_requesttypeH carries the request type across postbacks,
                        // because this read-only box does not take client changes.
                        txt.Text = sys_change_requesttypeH.Text;
                    }
                    txt.ID = "text" + node.Name;
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(strWidth + "px");
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    txt.ReadOnly = true;

                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(strHeight + "px");
                    }
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    ctrl.Controls.Add(txt);
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }



                    // htColSize must contain sys_change_requesttype, because ToString is called on
                    // the entry.
                    string strMaxLen = this.htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strMaxLen))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(strMaxLen);
                        }
                        catch { }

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
                }
                else if (node.InnerText == "sys_urgency")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown dd;
                    dd = new Infragistics.Web.UI.ListControls.WebDropDown();
                    // The urgency drop-down uses the same z-index rule as the other positioned
                    // drop-downs. For example, top 300 gives 19700.
                    dd.ID = "dd" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    dd.Style["Top"] = node.GetAttribute("top") + "px";
                    dd.Style["Left"] = node.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    string zindex = "20000";
                    string strTop = node.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strTop,out nTop))
                    {
                        int z = 20000 - nTop;
                        zindex = z.ToString();
                    }
                    
                    dd.Style["Z-Index"] = zindex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    strStyle.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                    dd.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    // SetDDUrgency fills the urgency items and applies the stored value.
                    this.SetDDUrgency(dd, myValue); 
                    ctrl.Controls.Add(dd);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(dd.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    // A read-only urgency drop-down is disabled.
                    if (UserReadOnly(node))
                    {
                        dd.Enabled = false;
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else if (node.InnerText == "sys_assetsaffected")
                {
                    Telerik.Web.UI.RadListBox listbox;

                    listbox = new Telerik.Web.UI.RadListBox();


                    // The asset list keeps its items in view state. It is loaded only when the
                    // change id is numeric, so a new change starts empty.
                    listbox.ID = "lbsys_assetsaffected";
                    // The asset list gets no UserReadOnly check, so it is never disabled here.
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        listbox.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    listbox.Width = new Unit(strWidth + "px");

                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        listbox.Height = new Unit(strHeight + "px");
                    }

                    listbox.Style["Top"] = node.GetAttribute("top") + "px";
                    listbox.Style["Left"] = node.GetAttribute("left") + "px";
                    listbox.Style["Position"] = "absolute";

                    listbox.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    listbox.EnableViewState = true;
                    if (LayUtil.IsNumeric(this.ViewState["sys_change_id"].ToString()))
                    {
                        DataSet dsAssets = ChangeDA.GetAssets(this.ViewState["sys_change_id"].ToString());
                        // The loop runs only when the first table has rows. A null DataSet, or one
                        // with no tables, leaves the list empty.
                        if (dsAssets != null && dsAssets.Tables.Count > 0 && dsAssets.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow drow in dsAssets.Tables[0].Rows)
                            {
                                // Item text is the asset id and the value is the asset type.
                                RadListBoxItem it = new RadListBoxItem(drow["sys_asset_id"].ToString(), drow["sys_assettype"].ToString());
                                listbox.Items.Add(it);
                            }
                        }
                    }
                    // The list box joins the tree before its client id is read for the arrays.
                    ctrl.Controls.Add(listbox);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        listbox.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        listbox.Focus();
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(listbox.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    // The list boxes are registered with type "DD", the same as drop-downs, so
                    // client scripts treat them alike.
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        listbox.Focus();
                    }
                }
                else if (node.InnerText == "sys_itservice")
                {
                    Telerik.Web.UI.RadListBox listbox;

                    listbox = new Telerik.Web.UI.RadListBox();

                    // Both list boxes use fixed IDs rather than the element name, so each of these
                    // columns can appear at most once in the layout without an ID clash.
                    listbox.ID = "lbsys_itservice";
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        listbox.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        // The service list falls back to LayUtil.TextDefWidth, while the asset
                        // list falls back to LayUtil.DDDefWidth.
                        strWidth = LayUtil.TextDefWidth;
                    }
                    listbox.Width = new Unit(strWidth + "px");

                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        listbox.Height = new Unit(strHeight + "px");
                    }
                    
                    listbox.Style["Top"] = node.GetAttribute("top") + "px";
                    listbox.Style["Left"] = node.GetAttribute("left") + "px";
                    listbox.Style["Position"] = "absolute";

                    listbox.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    listbox.EnableViewState = true;
                    if (LayUtil.IsNumeric(this.ViewState["sys_change_id"].ToString()))
                    {
                         // The service query uses the same numeric id check as the asset query. A
                         // new change therefore shows an empty list.
                         DataSet ds = ChangeDA.GetItServices(this.ViewState["sys_change_id"].ToString());
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in ds.Tables[0].Rows)
                            {
                                // Here the item text is the service name and the value is its id,
                                // the opposite of the asset list order.
                                RadListBoxItem it = new RadListBoxItem(dr["sys_itservice"].ToString(), dr["sys_itservice_id"].ToString());
                                listbox.Items.Add(it);
                            }
                        }
                    }
                    // Like the asset list, the service list has no UserReadOnly check.
                    ctrl.Controls.Add(listbox);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        listbox.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        listbox.Focus();
                    }

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(listbox.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        listbox.Focus();
                    }
                }
                else if (node.InnerText == "sys_change_type")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown dd;
                    dd = new Infragistics.Web.UI.ListControls.WebDropDown();
                    // The change type drop-down's ID is "dd" plus the element name, like the other
                    // drop-downs.
                    dd.ID = "dd" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    dd.Style["Top"] = node.GetAttribute("top") + "px";
                    dd.Style["Left"] = node.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    // The change type drop-down keeps a fixed z-index of 20000 and has no maximum
                    // list height, unlike the other drop-downs.
                    dd.Style["Z-Index"] = "20000";
                    // A container height of 0 is given as a number here rather than as the string
                    // "0px" used elsewhere.
                    dd.DropDownContainerHeight = new Unit(0);

                    dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    strStyle.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                    dd.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    // SetDDChangeType fills the change type items and applies the stored value.
                    SetDDChangeType(dd, myValue);
                    ctrl.Controls.Add(dd);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(dd.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    // A read-only change type drop-down is disabled.
                    if (UserReadOnly(node))
                    {
                        dd.Enabled = false;
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else if (node.InnerText == "sys_approval_status")
                {
                    Infragistics.Web.UI.ListControls.WebDropDown dd;
                    dd = new Infragistics.Web.UI.ListControls.WebDropDown();
                    // The approval status drop-down can be disabled by either of two checks, and
                    // either one is enough.
                    dd.ID = "dd" + node.Name;
                    // The approval status can be changed only by users whose
                    // sys_setchgapprovalstatus value is "1". Any other value disables it, in
                    // addition to the read-only check below.
                    if (GetUserVal("sys_setchgapprovalstatus") != "1")
                    {
                        dd.Enabled = false;
                    }
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    dd.Style["Top"] = node.GetAttribute("top") + "px";
                    dd.Style["Left"] = node.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    string zindex = "20000";
                    string strTop = node.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strTop, out nTop))
                    {
                        int z = 20000 - nTop;
                        zindex = z.ToString();
                    }

                    dd.Style["Z-Index"] = zindex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");

                    dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    strStyle.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                    dd.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
                    // SetDDApprovalStatus fills the approval status items and applies the stored
                    // value.
                    this.SetDDApprovalStatus(dd, myValue);
                    ctrl.Controls.Add(dd);

                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(dd.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("DD");
                    sbTxt.Append("';");
                    nLen++;

                    // The approval status drop-down never asks for focus, even with tabindex "1".
                    if (UserReadOnly(node))
                    {
                        dd.Enabled = false;
                    }
                }
                else if (node.GetAttribute("htmleditor") == "true")
                {

                    //======== Get Basic HTML Editor Attributes
                    RadEditor radEditor = LayUtil.CreateHTMLEditor(this.Page, node);
                    // This editor branch handles sys_ columns not matched above that set
                    // htmleditor to "true". Unlike the field branch, it does not consult htCols.
                    radEditor.Content = myValue;

                    //========== Stick the html editor in a div as the editor spawns dialogs and the page one has no s***
                    System.Web.UI.HtmlControls.HtmlGenericControl htmlGenericContainer = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
                    htmlGenericContainer.Style["Top"] = node.GetAttribute("top") + "px";
                    htmlGenericContainer.Style["Left"] = node.GetAttribute("left") + "px";
                    htmlGenericContainer.Style["Position"] = "absolute";
                    htmlGenericContainer.Controls.Add(radEditor);
                    // The div goes into phCtrls before the editor's client id is read for the
                    // arrays.
                    ctrl.Controls.Add(htmlGenericContainer);
                    radEditor.OnClientCommandExecuting = "OnClientCommandExecuting";
                    sbTxt.Append("arrCtrlID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(node.InnerText);
                    sbTxt.Append("';");
                    sbTxt.Append("arrClientID[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append(radEditor.ClientID);
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlType[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    sbTxt.Append("HTML");
                    sbTxt.Append("';");
                    sbTxt.Append("arrCtrlSize[");
                    sbTxt.Append(nLen.ToString());
                    sbTxt.Append("]='");
                    // htColSize must contain the column, because ToString is called on its entry
                    // for arrCtrlSize.
                    sbTxt.Append(this.htColSize[node.InnerText].ToString());
                    sbTxt.Append("';");
                    nLen++;
                    if (UserReadOnly(node))
                    {
                        radEditor.Enabled = false;
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        radEditor.Focus();
                    }
                }
                else
                {
                    // This is the catch-all for other sys_ columns. There is no htCols type check,
                    // so dates get no picker and decimals get no two-place formatting.
                    TextBox txt = new TextBox();
                    txt.Text = myValue;
                    txt.ID = "text" + node.Name;
                    //============ Tab order
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(strWidth + "px");

                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";
                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(strHeight + "px");
                    }



                    // The box joins the tree before txt.ClientID is read below.
                    ctrl.Controls.Add(txt);

                    // A non-numeric or unparsable size leaves MaxLength at its default of no
                    // limit.
                    string strMaxLen = this.htColSize[node.InnerText].ToString();
                    if (LayUtil.IsNumeric(strMaxLen))
                    {
                        try
                        {
                            txt.MaxLength = int.Parse(strMaxLen);
                        }
                        catch { }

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

                    // Generic text boxes are disabled, not made read-only, when the user may not
                    // edit. Their values are then not posted back.
                    if (UserReadOnly(node))
                    {
                        txt.Enabled = false;
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }
                }
            }
        }
        // The closing tag is added once, after every drop-down in the loop has added its CSS.
        strStyle.AppendLine("</style>");
        // InnerHtml replaces whatever StyleArea held, so the block carries only this build's CSS.
        this.StyleArea.InnerHtml = strStyle.ToString();
        // ctrlno is written last, so it equals the final nLen. Client loops can run from 0 to
        // ctrlno - 1 over the parallel arrays. With no registered controls it is 0 and the arrays
        // are empty.
        sbTxt.Append("var ctrlno=");
        // For example, with three registered controls the script ends with "var ctrlno=3;",
        // covering indexes 0 to 2.
        sbTxt.Append(nLen.ToString());
        sbTxt.Append(";");
        // The whole script goes into txtArray.Text in one assignment, after every control has been
        // added to the tree. That order matters because the ClientID values appended above depend
        // on each control's position in the tree.
        txtArray.Text = sbTxt.ToString();
    }
    #endregion
}
