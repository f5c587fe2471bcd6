/*
 * Runs an admin designer page for a form layout stored as XML. Each request loads the form XML
 * and, for a few form names, patches the stored row in the formprofile table directly. It then
 * sorts the XML's child nodes into the shared fields and adds HTML editors, a preview tree and a
 * tab control to placeholders. On postback, element positions and the tab size from the query
 * string are written into the XML, which is saved by one of three FormDesignerBR calls. Dragging a
 * tab posts back, and the tab_TabItemsMoved handler rewrites each tab element's ontaborder using
 * the position map that AddTabs recorded, then saves again.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Web.SessionState;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;
using Telerik.Web.UI;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class Admin_FormDesigner : System.Web.UI.Page
{
    /// <summary>
    /// Loaded in MyInit. PrepareXML and tab_TabItemsMoved change it in place, and SaveXML stores
    /// its InnerXml.
    /// </summary>
    public XmlDocument xmlForm = null;
    /// <summary>
    /// HTML-editor nodes that are not on a tab, keyed "0", "1", ... in document order. AddHtml
    /// relies on these dense keys to pair node i with placeholder phHtml{i}.
    /// </summary>
    public Hashtable htmlNodes = null;
    /// <summary>
    /// The last child named "tree". If there are several, the later one replaces the earlier.
    /// </summary>
    public XmlNode treeNode = null;
    /// <summary>
    /// Set when any child has ontab="true", even one without an ontaborder. The tab control is
    /// built only when this flag and tabNode are both set.
    /// </summary>
    public bool bTab = false;
    /// <summary>
    /// The last child named "tab". Its attributes supply the size, caption and font of the tab
    /// control.
    /// </summary>
    public XmlNode tabNode = null;
    /// <summary>
    /// Created in AddHtml before AddTabs runs, so AddTabs and the TabItemsMoved handler can assume
    /// it exists.
    /// </summary>
    public Infragistics.Web.UI.LayoutControls.WebTab tab = null;
    /// <summary>
    /// Tab nodes keyed by their ontaborder text. The first node seen for an order keeps the key,
    /// and later duplicates are moved into free numeric keys at the end of MyInit.
    /// </summary>
    public Hashtable htTabNode = null;
    /// <summary>
    /// Maps a tab item's position (Tabs.Count as text when it was added) to the htTabNode key it
    /// came from. tab_TabItemsMoved uses it to turn a new position back into an ontaborder value.
    /// </summary>
    public Hashtable htTabOrders = null;
    /// <summary>
    /// Tab nodes whose ontaborder was already taken, keyed "1", "2", ... by a running count.
    /// </summary>
    public Hashtable htTabNodeWithInvIndex = null;
    /// <summary>
    /// Controls are rebuilt on every request, postbacks included, because dynamically added
    /// controls such as the tab must exist again before their events are raised. Click and
    /// TabItemsMoved handlers run after Page_Load, so a tab move saves once here and again in its
    /// handler.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        MyInit();
        InitCtrl();
        if (IsPostBack)
        {
            // Positions must be copied into xmlForm before SaveXML, or the saved XML would keep
            // the old layout.
            PrepareXML();
            SaveXML();
        }
    }

    /// <summary>
    /// Picks which of the four grid-switch buttons shows the snap state for this form. For example,
    /// "adminbanner" gives imgGridSwitch2, and any unlisted name, including an empty one, gives
    /// imgGridSwitch4.
    /// </summary>
    private ImageButton GetImgButton()
    {
        this.ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        string formName = this.ViewState["form"].ToString();
        ImageButton switchImg;
        if (formName == "loginuser" || formName == "standaloneloginuser" || formName == "standaloneloginenduser")
        {
            switchImg = imgGridSwitch1;
        } else if (formName == "banner" || formName == "adminbanner")
        {
            switchImg = imgGridSwitch2;
        } else if (formName == "monitor")
        {
            switchImg = imgGridSwitch3;
        } else
        {
            switchImg = imgGridSwitch4;
        }
        return switchImg;

    }

    /// <summary>
    /// Only the chosen button has its image refreshed here. All four share the Click handler, and
    /// that handler updates whichever button was clicked.
    /// </summary>
    private void InitCtrl()
    {
        ImageButton switchImg = GetImgButton();
        SetSnapImg(switchImg);

        imgGridSwitch1.Click += new ImageClickEventHandler(Snap2Grid_Click);
        imgGridSwitch2.Click += new ImageClickEventHandler(Snap2Grid_Click);
        imgGridSwitch3.Click += new ImageClickEventHandler(Snap2Grid_Click);
        imgGridSwitch4.Click += new ImageClickEventHandler(Snap2Grid_Click);

    }

    /// <summary>
    /// A missing value or "false" counts as off, and any other value counts as on. The tooltip
    /// states the current mode.
    /// </summary>
    private void SetSnapImg(ImageButton img)
    {
        if (Session["SnapGrid"] == null || Session["SnapGrid"].ToString() == "false")
        {
            img.ImageUrl = "Application_Images/32x32/snap_to_grid_on.png";
            img.ToolTip = "Snap to Grid OFF";
        } else
        {
            img.ImageUrl = "Application_Images/32x32/snap_to_grid_off.png";
            img.ToolTip = "Snap to Grid ON";
        }
    }

    /// <summary>
    /// Flips the session flag, so the first click after a missing value turns snapping on. It runs
    /// after InitCtrl, so the image set during Page_Load is replaced by the new state.
    /// </summary>
    protected void Snap2Grid_Click(object sender, ImageClickEventArgs e)
    {
        if (Session["SnapGrid"] == null || Session["SnapGrid"].ToString() == "false")
        {
            Session["SnapGrid"] = "true";
        }
        else 
        {
            Session["SnapGrid"] = "false";
        }

        SetSnapImg((ImageButton)sender);

    }

    /// <summary>
    /// Loads the XML and applies the per-form patches, which change the database row but not the
    /// xmlForm already in memory for this request. It then fills the node tables and calls AddHtml,
    /// so every shared field is ready before InitCtrl and the event handlers run.
    /// </summary>
    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadXML(Request);
        this.ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        // For the enduser form, when no sys_button3 text appears anywhere, a sys_button3 element
        // is added just before the closing user tag. If that closing tag is missing, nothing is
        // written.
        if (this.ViewState["form"].ToString() == "enduser")
        {
            String xml = xmlForm.InnerXml;
            if (!xml.Contains("sys_button3"))
            {
                int intEndIndex = xml.IndexOf("</user>");
                if (intEndIndex != -1)
                {
                    // Cuts the string at the closing tag, dropping that tag and anything after it.
                    // The UPDATE text appends the closing tag back.
                    xml = xml.Remove(intEndIndex);
                    String top = "400";
                    String left = "400";
                    // The new button is placed 145px to the right of sys_button2 at the same top,
                    // falling back to 400,400. The top is read at a fixed offset, four characters
                    // from index 16, and the left from its own attribute up to the closing quote.
                    // Example: in `sys_button2 top="120" left="300"`, index 16 gives `"120` and the
                    // left attribute gives `300`. After the quotes and backslashes are stripped, top
                    // is 120 and left is 300 + 145 = 445. Convert.ToInt32 throws if the text is not a
                    // number.
                    if (xml.Contains("sys_button2 top="))
                    {
                        int intStartIndex = xml.IndexOf("sys_button2 top=");
                        String subxml = xml.Substring(intStartIndex, 22);
                        top = subxml.Substring(16, 4);
                        top = top.Replace("\\", "").Replace("\"", "");
                        top = top.Trim();

                        int intLeftIndex = xml.IndexOf("left=\"", intStartIndex) + 6;
                        left = xml.Substring(intLeftIndex, xml.IndexOf("\"", intLeftIndex) - intLeftIndex);
                        left = left.Replace("\\", "").Replace("\"", "");
                        left = left.Trim();
                        int l = Convert.ToInt32(left) + 145;
                        left = Convert.ToString(l);

                    }
                    String elementName = "<sys_button3 top=\"" + top + "\" left=\"" + left + "\" font-family=\"Verdana\" font-size=\"13\" color=\"#000000\" image=\"Application_Images/24x24/attach_icon_24px.png\" imagealt=\"{{enduser}} Document\" hasitemsimage=\"\" inactiveimage=\"\" hide=\"false\">Document</sys_button3>";
                    // Single quotes are doubled so the XML fits inside a SQL string literal. The
                    // row updated is the one whose id equals the form name.
                    String strSQL = "UPDATE [formprofile] SET sys_formprofile_xml='" + (xml + elementName).Replace("'", "''") + "</user>'WHERE sys_formprofile_id ='" + this.ViewState["form"].ToString() + "'";
                    LayUtilDA.GetDSSQL(strSQL);
                }
            }
        }
        // The site form gets the same sys_button3 patch, using the same placement rule and the
        // same element text, written to the "site" row.
        if (this.ViewState["form"].ToString() == "site")
        {
            String xml = xmlForm.InnerXml;
            if (!xml.Contains("sys_button3"))
            {
                int intEndIndex = xml.IndexOf("</user>");
                if (intEndIndex != -1)
                {
                    xml = xml.Remove(intEndIndex);
                    String top = "400";
                    String left = "400";
                    if (xml.Contains("sys_button2 top="))
                    {
                        int intStartIndex = xml.IndexOf("sys_button2 top=");
                        String subxml = xml.Substring(intStartIndex, 22);
                        top = subxml.Substring(16, 4);
                        top = top.Replace("\\", "").Replace("\"", "");
                        top = top.Trim();

                        int intLeftIndex = xml.IndexOf("left=\"", intStartIndex) + 6;
                        left = xml.Substring(intLeftIndex, xml.IndexOf("\"", intLeftIndex) - intLeftIndex);
                        left = left.Replace("\\", "").Replace("\"", "");
                        left = left.Trim();
                        int l = Convert.ToInt32(left) + 145;
                        left = Convert.ToString(l);

                    }
                    String elementName = "<sys_button3 top=\"" + top + "\" left=\"" + left + "\" font-family=\"Verdana\" font-size=\"13\" color=\"#000000\" image=\"Application_Images/24x24/attach_icon_24px.png\" imagealt=\"{{enduser}} Document\" hasitemsimage=\"\" inactiveimage=\"\" hide=\"false\">Document</sys_button3>";
                    String strSQL = "UPDATE [formprofile] SET sys_formprofile_xml='" + (xml + elementName).Replace("'", "''") + "</user>'WHERE sys_formprofile_id ='" + this.ViewState["form"].ToString() + "'";
                    LayUtilDA.GetDSSQL(strSQL);
                }
            }
        }
        // Re-reads the form name. ViewState already holds this value from the line above.
        this.ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        // For the action form, any empty htmleditorheight or htmleditorwidth inside field1 is set
        // to 175 or 600. The text is split into the part before field1, field1 itself, and
        // everything from "</field1>" on, so nothing outside field1 is touched. The row is
        // rewritten whenever field1 has a closing tag, even if nothing changed.
        if (this.ViewState["form"].ToString() == "action")
        {
            String xml = xmlForm.InnerXml;
            // The field1 rewrite runs only when the text "actiondesc" appears somewhere in the
            // XML.
            if (xml.Contains("actiondesc"))
            {
                if (xml.Contains("<field1 ") && xml.Contains("</field1>"))
                {
                    int intStartIndex = xml.IndexOf("<field1 ");
                    int intEndIndex = xml.IndexOf("</field1>");
                    String beginxml = xml.Substring(0, intStartIndex);
                    String midxml = "";
                    String endxml = "";
                    // If "</field1>" comes before the start tag, midxml stays empty
                    // and that element's text is dropped from the rebuilt string.
                    int intTempLength = intEndIndex - intStartIndex;
                    if (intTempLength > 0)
                    {
                        midxml = xml.Substring(intStartIndex, intTempLength);
                        if (midxml != "")
                        {
                            // Replace changes every empty htmleditorheight inside field1, not only
                            // the first one.
                            if (midxml.Contains("htmleditorheight=\"\""))
                            {
                                midxml = midxml.Replace("htmleditorheight=\"\"", "htmleditorheight=\"175\"");
                            }
                        }
                        if (midxml != "")
                        {
                            if (midxml.Contains("htmleditorwidth=\"\""))
                            {
                                midxml = midxml.Replace("htmleditorwidth=\"\"", "htmleditorwidth=\"600\"");
                            }
                        }
                    }

                    intTempLength = xml.Length - intEndIndex;
                    if (intTempLength > 0)
                    {
                        endxml = xml.Substring(intEndIndex, intTempLength);
                    }

                    // No closing user tag is appended here, because endxml already holds the rest
                    // of the original text.
                    String strSQL = "UPDATE [formprofile] SET sys_formprofile_xml='" + (beginxml + midxml + endxml).Replace("'", "''") + "'WHERE sys_formprofile_id ='" + this.ViewState["form"].ToString() + "'";
                    LayUtilDA.GetDSSQL(strSQL);
                    
                }
            }
        }

        // The tables are rebuilt on every request, so nothing from an earlier request carries
        // over.
        htmlNodes = new Hashtable();
        htTabNode = new Hashtable();
        htTabNodeWithInvIndex = new Hashtable();
        // Counts duplicate-order tab nodes. Its value after each increment becomes that node's key
        // in htTabNodeWithInvIndex.
        int iHexadecimalExtCnt = 0;
        foreach (XmlNode xmlNode in xmlForm.DocumentElement.ChildNodes)
        {
            // Editor nodes that are on a tab get no editor from AddHtml.
            if (LayUtil.GetAttribute(xmlNode, "htmleditor") == "true" && LayUtil.GetAttribute(xmlNode, "ontab") != "true")
            {
                htmlNodes[htmlNodes.Count.ToString()] = xmlNode;
            }
            if (LayUtil.GetAttribute(xmlNode, "ontab") == "true")
            {
                bTab = true;
                string stabOrder = LayUtil.GetAttribute(xmlNode, "ontaborder");
                // A tab node with an empty ontaborder still sets bTab, but it goes into neither
                // table and so gets no tab item.
                if (stabOrder != "")
                {
                    if (htTabNode[stabOrder] == null)
                    {
                        htTabNode[stabOrder] = xmlNode;
                    } else
                    {
                        iHexadecimalExtCnt++;
                        htTabNodeWithInvIndex[iHexadecimalExtCnt.ToString()] = xmlNode;
                    }
                }
            }
            if (xmlNode.Name == "tree")
            {
                treeNode = xmlNode;
            }
            if (xmlNode.Name == "tab")
            {
                tabNode = xmlNode;
            }
        }
        // Each parked duplicate takes the lowest free key from "0" to "99". Example: orders "0",
        // "0", "2" store the first node at "0", park the second, then place it at "1", giving tabs
        // 0, 1, 2. Parked nodes are visited in Hashtable order, which need not match the order
        // they were found. A node finds no slot if keys 0 to 99 are all taken.
        if (iHexadecimalExtCnt > 0)
        {
            foreach (string sKey in htTabNodeWithInvIndex.Keys)
            {
                for (int j = 0; j < 100; j++)
                {
                    if (htTabNode[j.ToString()] == null)
                    {
                        htTabNode[j.ToString()] = htTabNodeWithInvIndex[sKey];
                        break;
                    }
                }
            }
        }

        AddHtml();
    }

    /// <summary>
    /// Builds the editors, the tree and the tab from the tables MyInit filled. An editor whose
    /// phHtml placeholder is not found is created but never added to the page.
    /// </summary>
    private void AddHtml()
    {
        for (int i = 0; i < htmlNodes.Count; i++)
        {
            RadEditor fck = LayUtil.CreateHTMLEditor(this.Page, (XmlNode)htmlNodes[i.ToString()]);
            PlaceHolder ph = (PlaceHolder)aspnetForm.FindControl("phHtml" + i.ToString());
            if (ph != null)
            {
                ph.Controls.Add(fck);

                // On the endusersolution form the editors are shown but disabled.
                if (LayUtil.GetQueryString(Request, "form") == "endusersolution")
                {
                    fck.Enabled = false;
                }
            }
        }



        if (treeNode != null)
        {
            Infragistics.Web.UI.NavigationControls.WebDataTree tree = new Infragistics.Web.UI.NavigationControls.WebDataTree();
            String strWidth = LayUtil.GetAttribute(treeNode, "width");
            // A numeric width gets "px" added. Anything else falls back to 200px wide, and the
            // height falls back to 100px.
            if (LayUtil.IsNumeric(strWidth))
            {
                tree.Width = new Unit(strWidth + "px");
            } else
            {
                tree.Width = new Unit("200px");
            }
            String strHeight = LayUtil.GetAttribute(treeNode, "height");
            if (LayUtil.IsNumeric(strHeight))
            {
                tree.Height = new Unit(strHeight + "px");
            } else
            {
                tree.Height = new Unit("100px");
            }


            tree.ToolTip = LayUtil.GetAttribute(treeNode, "caption");
            tree.ID = "tree";
            tree.Font.Name = LayUtil.GetAttribute(treeNode, "font-family");
            tree.Font.Size = new FontUnit(LayUtil.GetAttribute(treeNode, "font-size") + "px");

            if (LayUtil.GetAttribute(treeNode, "tabindex") == "1")
            {
                tree.Focus();
            }

            // The tree holds fifteen placeholder category nodes labelled with the application
            // term. It is only a preview and no node is bound to data.
            for (int i = 0; i < 15; i++)
            {
                Infragistics.Web.UI.NavigationControls.DataTreeNode childNode = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
                childNode.Text = Application["appsolutionterm"] + " Category " + i.ToString();
                tree.Nodes.Add(childNode);
            }
            tree.BackColor = System.Drawing.Color.Gray;
            PlaceHolder ph = (PlaceHolder)aspnetForm.FindControl("phTree");
            if (ph != null)
            {
                ph.Controls.Add(tree);
            }



        }

        if (bTab && tabNode != null)
        {

            tab = new Infragistics.Web.UI.LayoutControls.WebTab();
            // A posted ele_tabsize of "width,height" overrides the XML attributes. For example,
            // "640,300" gives 640px by 300px. The value must contain a comma, or Substring
            // receives -1 and throws.
            String strSize = LayUtil.GetQueryString(Request, "ele_tabsize");
            String strWidth = "";
            String strHeight = "";
            if (strSize != "")
            {
                strWidth = strSize.Substring(0, strSize.IndexOf(","));
                strHeight = strSize.Substring(strSize.IndexOf(",") + 1);
            } else
            {
                strWidth = LayUtil.GetAttribute(tabNode, "width");
                strHeight = LayUtil.GetAttribute(tabNode, "height");

            }
            if (LayUtil.IsNumeric(strWidth))
            {
                tab.Width = new Unit(strWidth + "px");
            } else
            {
                tab.Width = new Unit("200px");
            }
            if (LayUtil.IsNumeric(strHeight))
            {
                tab.Height = new Unit(strHeight + "px");
            } else
            {
                tab.Height = new Unit("100px");
            }


            tab.ToolTip = LayUtil.GetAttribute(tabNode, "caption");
            tab.Font.Name = LayUtil.GetAttribute(tabNode, "font-family");
            tab.Font.Size = new FontUnit(LayUtil.GetAttribute(tabNode, "font-size") + "px");

            if (LayUtil.GetAttribute(tabNode, "tabindex") == "1")
            {
                tab.Focus();
            }

            tab.ID = "tab";

            // With tab moving and a TabMoved postback turned on, dragging a tab posts back and
            // raises TabItemsMoved against the tab rebuilt during Page_Load.
            tab.EnableOverlappingTabs = true;

            tab.TabMoving.Enabled = true;
            tab.AutoPostBackFlags.TabMoved = Infragistics.Web.UI.AutoPostBackFlag.On;
            tab.TabItemsMoved += new Infragistics.Web.UI.LayoutControls.TabItemsMovedEventHandler(tab_TabItemsMoved);
            // AddTabs fills htTabOrders while it adds the items, which the move handler needs.
            AddTabs();

            // The resizing extender targets the control by the ID "tab" set above and calls the
            // client function myResizeFnc.
            Infragistics.WebUI.WebResizingExtender resizing = new Infragistics.WebUI.WebResizingExtender();
            resizing.TargetControlID = "tab";
            resizing.OnClientResize = "myResizeFnc";
            PlaceHolder ph = (PlaceHolder)aspnetForm.FindControl("phTab");


            if (ph != null)
            {
                ph.Controls.Add(tab);
                ph.Controls.Add(resizing);
            }

        }
    }

    /// <summary>
    /// For each on-tab element, finds the tab item whose ImageAltText equals the element name and
    /// maps its new VisibleIndex through htTabOrders to an order key. Example: tabs built from keys
    /// "0", "1", "3" give the map {0→"0", 1→"1", 2→"3"}. Dragging the "3" tab to the front sets its
    /// order to "0", and the others become "1" and "3". Elements that AddTabs skipped have no item,
    /// so their ontaborder is left as it was.
    /// </summary>
    private void tab_TabItemsMoved(Object sender, EventArgs e)
    {
        Infragistics.Web.UI.LayoutControls.WebTab CurrentTabControl = (Infragistics.Web.UI.LayoutControls.WebTab)sender;
        foreach (XmlElement xmlNode in xmlForm.DocumentElement.ChildNodes)
        {
            if (LayUtil.GetAttribute(xmlNode, "ontab") == "true")
            {
                foreach (Infragistics.Web.UI.LayoutControls.ContentTabItem cti in CurrentTabControl.Tabs)
                {
                    if (cti.ImageAltText == xmlNode.Name)
                    {
                        if (cti.VisibleIndex >= 0 && cti.VisibleIndex < htTabOrders.Count)
                        {
                            // VisibleIndex is used when it falls inside the map. Otherwise Index
                            // is tried, and "10" is the last fallback.
                            LayUtil.SetAttribute(xmlNode, "ontaborder", htTabOrders[cti.VisibleIndex.ToString()].ToString());
                        } else if (cti.Index >= 0)
                        {
                            LayUtil.SetAttribute(xmlNode, "ontaborder", htTabOrders[cti.Index.ToString()].ToString());
                        } else
                        {
                            LayUtil.SetAttribute(xmlNode, "ontaborder", "10");
                        }
                    }
                }
            }
        }

        // Saves straight away, because this handler runs after Page_Load's own save.
        this.SaveXML();
    }

    /// <summary>
    /// Walks keys "0" to "254" in order, skipping gaps. i counts the nodes used up, so the loop
    /// ends once every table entry is consumed or j reaches 255. Keys that are not plain numbers in
    /// that range are never reached, and the loop then runs to 255.
    /// </summary>
    private void AddTabs()
    {
        int i = 0;
        byte j = 0;
        htTabOrders = new Hashtable();
        while (i < htTabNode.Count && j < 255)
        {
            if (htTabNode[j.ToString()] == null)
            {
                j++;
                continue;
            }

            XmlNode xmlNode = (XmlNode)htTabNode[j.ToString()];

            Infragistics.Web.UI.LayoutControls.ContentTabItem tabItem = new Infragistics.Web.UI.LayoutControls.ContentTabItem();
            HyperLink hl = new HyperLink();
            String strForm = LayUtil.GetQueryString(Request, "form");
            String strClass = LayUtil.GetQueryString(Request, "reqclass");
            String strBrand = LayUtil.GetQueryString(Request, "brand");

            // System description fields take their caption and link to the system-field editor.
            // Other tab elements take their inner text and link to the button editor. For forms
            // not listed, the item and link get no text or URL.
            if (strForm == "userrequest" || strForm == "userspawnedrequest" || strForm == "enduserrequest")
            {
                if (xmlNode.InnerText == "sys_problemdesc" || xmlNode.InnerText == "sys_solutiondesc")
                {
                    tabItem.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(xmlNode, "caption"));
                    hl.NavigateUrl = "FormEditSysField.aspx?form=" + strForm + "&reqclass=" + strClass + "&brand=" + strBrand + "&element=" + xmlNode.Name;
                } else
                {
                    if (xmlNode.Name == "sys_button14")
                    {
                        // sys_button14 gets no tab unless the apprpclevel setting is "true". i is
                        // still incremented so the loop can end.
                        if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
                        {
                            j++;
                            i++;
                            continue;
                        }
                    }

                    tabItem.Text = LayUtil.RplTm(Application, xmlNode.InnerText);
                    hl.NavigateUrl = "FormEditBtnInTab.aspx?form=" + strForm + "&reqclass=" + strClass + "&brand=" + strBrand + "&element=" + xmlNode.Name;
                    String strTmpImage = LayUtil.GetAttribute(xmlNode, "tabimage");
                    if (strTmpImage != "")
                    {
                        tabItem.ImageUrl = strTmpImage;
                        tabItem.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(xmlNode, "tabimagetitle"));
                    }

                }
            } else if (strForm == "problem")
            {
                if (xmlNode.InnerText == "sys_problem_description" || xmlNode.InnerText == "sys_problem_cause" || xmlNode.InnerText == "sys_problem_solution")
                {
                    tabItem.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(xmlNode, "caption"));
                    hl.NavigateUrl = "FormEditSysField.aspx?form=" + strForm + "&reqclass=" + strClass + "&brand=" + strBrand + "&element=" + xmlNode.Name;
                } else
                {
                    tabItem.Text = LayUtil.RplTm(Application, xmlNode.InnerText);
                    hl.NavigateUrl = "FormEditBtnInTab.aspx?form=" + strForm + "&reqclass=" + strClass + "&brand=" + strBrand + "&element=" + xmlNode.Name;
                    String strTmpImage = LayUtil.GetAttribute(xmlNode, "tabimage");
                    if (strTmpImage != "")
                    {
                        tabItem.ImageUrl = strTmpImage;
                        tabItem.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(xmlNode, "tabimagetitle"));
                    }
                }

            } else if (strForm == "change")
            {
                if (xmlNode.InnerText == "sys_change_description" || xmlNode.InnerText == "sys_change_impact" || xmlNode.InnerText == "sys_change_implementation" || xmlNode.InnerText == "sys_change_rollback")
                {
                    tabItem.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(xmlNode, "caption"));
                    hl.NavigateUrl = "FormEditSysField.aspx?form=" + strForm + "&reqclass=" + strClass + "&brand=" + strBrand + "&element=" + xmlNode.Name;
                } else
                {
                    tabItem.Text = LayUtil.RplTm(Application, xmlNode.InnerText);
                    hl.NavigateUrl = "FormEditBtnInTab.aspx?form=" + strForm + "&reqclass=" + strClass + "&brand=" + strBrand + "&element=" + xmlNode.Name;
                    String strTmpImage = LayUtil.GetAttribute(xmlNode, "tabimage");
                    if (strTmpImage != "")
                    {
                        tabItem.ImageUrl = strTmpImage;
                        tabItem.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(xmlNode, "tabimagetitle"));
                    }
                }
            } else if (strForm == "solution" || strForm == "endusersolution")
            {

                // On solution forms, elements other than these fields and sys_button6 keep empty
                // text and no link.
                if (xmlNode.InnerText == "sys_problemdesc" || xmlNode.InnerText == "sys_solutiondesc")
                {
                    tabItem.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(xmlNode, "caption"));
                    hl.NavigateUrl = "FormEditSysField.aspx?form=" + strForm + "&reqclass=" + strClass + "&brand=" + strBrand + "&element=" + xmlNode.Name;
                } else if (xmlNode.Name == "sys_button6")
                {
                    tabItem.Text = LayUtil.RplTm(Application, xmlNode.InnerText);
                    hl.NavigateUrl = "FormEditBtnInTab.aspx?form=" + strForm + "&reqclass=" + strClass + "&brand=" + strBrand + "&element=" + xmlNode.Name;
                    String strTmpImage = LayUtil.GetAttribute(xmlNode, "tabimage");
                    if (strTmpImage != "")
                    {
                        tabItem.ImageUrl = strTmpImage;
                        tabItem.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(xmlNode, "tabimagetitle"));
                    }
                }

            }


            hl.Text = tabItem.Text + " Setting";
            LayUtil.SetFont(hl, Application);
            tabItem.Controls.Add(hl);

            // The element name is the key tab_TabItemsMoved matches on to find this item after a
            // move.
            tabItem.ImageAltText = xmlNode.Name;
            // Recorded before Add, so Tabs.Count is the index the new item will take.
            htTabOrders[tab.Tabs.Count.ToString()] = j.ToString();
            tab.Tabs.Add(tabItem);


            j++;
            i++;
        }
    }


    /// <summary>
    /// The query string chooses the save call. reqclass takes precedence over brand, and with
    /// neither set the plain form save is used. Page_Load ignores the returned result.
    /// </summary>
    private bool SaveXML()
    {


        bool saved = true;
        if (LayUtil.GetQueryString(Request, "reqclass").Length == 0)
        {
            if (LayUtil.GetQueryString(Request, "brand").Length == 0)
            {
                saved = FormDesignerBR.SaveFormXML(LayUtil.GetQueryString(Request, "form"), xmlForm.InnerXml);
            } else
            {
                saved = FormDesignerBR.SaveBannerFormXML(LayUtil.GetQueryString(Request, "form"), LayUtil.GetQueryString(Request, "brand"), xmlForm.InnerXml);
            }
        } else
        {
            saved = FormDesignerBR.SaveClassFormXML(LayUtil.GetQueryString(Request, "form"), LayUtil.GetQueryString(Request, "reqclass"), xmlForm.InnerXml);
        }
        return saved;
    }

    /// <summary>
    /// Normalises a coordinate. Null or empty gives "1". Text containing "px" loses its last two
    /// characters, and a parsed value below 1 becomes "1". Examples: "12px" gives "12", "-5px"
    /// gives "1", and text that does not parse, such as "auto", is returned unchanged.
    /// </summary>
    private string CheckPos(string strLoc)
    {
        if (strLoc == null || strLoc == string.Empty)
            return "1";
        else
        {
            // Check for the units, cannot do anything if it is not px
            if (strLoc.ToLower().IndexOf("px") != -1)
            {
                strLoc = strLoc.Substring(0, strLoc.Length - 2);
            }
            try
            {
                int iInter = int.Parse(strLoc);
                if (iInter < 1)
                    return "1";

            } catch { }
            return strLoc;
        }
    }

    /// <summary>
    /// Copies the posted "top,left" pairs into the XML: the toolbox pair goes onto the root
    /// element, and each pair named ele_ plus the element name goes onto that element. Example:
    /// ele_sys_button2 = "120px,300px" sets top="120" and left="300". Each non-empty value must
    /// contain a comma. The method always returns true.
    /// </summary>
    private bool PrepareXML()
    {
        String strValues = LayUtil.GetQueryString(Request, "ele_toolbox");
        String strTop = strValues.Substring(0, strValues.IndexOf(","));
        String strLeft = strValues.Substring(strValues.IndexOf(",") + 1);

        // Check Toolbox start point
        strTop = CheckPos(strTop);
        strLeft = CheckPos(strLeft);

        LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxtop", strTop);
        LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxleft", strLeft);

        String strElementSizes = LayUtil.GetQueryString(Request, "ele_tabsize");

        foreach (XmlElement xmlNode in xmlForm.DocumentElement.ChildNodes)
        {

            String strOnTab = LayUtil.GetAttribute(xmlNode, "ontab");

            // Elements placed on a tab are skipped, because their place comes from ontaborder and
            // not from coordinates.
            if (strOnTab == "true")
            {
                continue;
            }

            strValues = LayUtil.GetQueryString(Request, "ele_" + xmlNode.Name);
            if (strValues != "")
            {
                strTop = strValues.Substring(0, strValues.IndexOf(","));
                strLeft = strValues.Substring(strValues.IndexOf(",") + 1);
                strTop = CheckPos(strTop);
                strLeft = CheckPos(strLeft);
                xmlNode.SetAttribute("top", strTop);
                xmlNode.SetAttribute("left", strLeft);
            }

            // Unlike AddHtml, the tab size is written without a numeric check, so the raw text is
            // saved as posted.
            if (xmlNode.Name == "tab")
            {
                if (strElementSizes != "")
                {
                    String strWidth = strElementSizes.Substring(0, strElementSizes.IndexOf(","));
                    String strHeight = strElementSizes.Substring(strElementSizes.IndexOf(",") + 1);
                    xmlNode.SetAttribute("width", strWidth);
                    xmlNode.SetAttribute("height", strHeight);
                }
            }

        }

        return true;
    }
}
