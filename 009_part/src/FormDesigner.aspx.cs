/*
 * Builds an admin page for laying out a form definition stored as XML, and writes the edited
 * layout back. On every request the XML is loaded, a few stored forms are patched directly in the
 * database, child elements are sorted into HTML editor, tree and tab collections, and matching
 * controls are built into placeholders. On postback, positions and the tab size arrive as request
 * values named ele_<element>, ele_toolbox and ele_tabsize. They are written onto the XML nodes,
 * and the whole document is saved according to the form, brand and reqclass request values. Moving
 * a tab triggers a second save after the orders are rewritten, using a position-to-order table
 * built while the tabs were created. A snap-to-grid flag is toggled in session state, separately
 * from the XML.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Collections.Generic;

using ActiveUp.Net.Mail;

using Infragistics.Web.UI;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.Framework;
using Infragistics.WebUI;

using System.Net.Mail;
using System.Net.Mime;

using System.Drawing;
using System.Drawing.Drawing2D;


public class Admin_FormDesigner : System.Web.UI.Page
{
    /// <summary>
    /// Form definition loaded in MyInit on every request. PrepareXML and tab_TabItemsMoved modify
    /// it, and SaveXML persists its InnerXml.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// HTML editor nodes not placed on a tab, keyed by sequence number as a string ("0", "1", ...),
    /// so that AddHtml can pair entry n with placeholder phHtml n.
    /// </summary>
    public Hashtable htmlNodes;
    /// <summary>
    /// Last child element named tree. When it is null, no tree is built.
    /// </summary>
    public XmlNode treeNode;

    /// <summary>
    /// Set when any child has ontab="true". The tab control is built only if this flag is set and a
    /// tab element also exists.
    /// </summary>
    public bool bTab = false;
    /// <summary>
    /// Last child element named tab. It supplies the default size, caption and font for the tab
    /// control.
    /// </summary>
    public XmlNode tabNode;
    public WebTab tab;
    /// <summary>
    /// Tab nodes keyed by their ontaborder string. AddTabs reads keys "0" to "254" in numeric order
    /// to fix the tab sequence.
    /// </summary>
    public Hashtable htTabNode;
    /// <summary>
    /// Maps a tab's position in the control, as a string, to the htTabNode key it came from. It is
    /// built in AddTabs and read back in tab_TabItemsMoved.
    /// </summary>
    public Hashtable htTabOrders;

    // For multi UI controls assigned tab index
    public Hashtable htTabNodeWithInvIndex;

    protected PlaceHolder phHtml0;
    protected PlaceHolder phHtml1;
    protected PlaceHolder phHtml2;
    protected PlaceHolder phHtml3;
    protected PlaceHolder phHtml4;
    protected PlaceHolder phTree;
    protected PlaceHolder phTab;
    protected ImageButton imgGridSwitch1;
    protected ImageButton imgGridSwitch2;
    protected ImageButton imgGridSwitch3;
    protected ImageButton imgGridSwitch4;
    protected ScriptManager ScriptManager1;
    protected HtmlForm aspnetForm;

    /// <summary>
    /// Order matters here. MyInit must load xmlForm and build the controls before PrepareXML writes
    /// posted positions into it and SaveXML stores it. Control events such as Snap2Grid_Click and
    /// TabItemsMoved are raised after Load, so they see the state built here.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        MyInit();
        InitCtrl();

        if (IsPostBack)
        {
            // Set Size and Position
            PrepareXML();
            // Save XML
            SaveXML();
        }
    }

    private ImageButton GetImgButton()
    {
        // Writes the form request value to ViewState. MyInit has already written the same entry
        // from the same request value.
        ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        string strForm = ViewState["form"].ToString();
        ImageButton imgButton;
        // Each form family has its own snap button. The loginuser forms use the first, banner
        // forms the second, monitor the third, and every other form the fourth.
        if (strForm == "loginuser" || strForm == "standaloneloginuser" || strForm == "standaloneloginenduser") 
        {
            imgButton = imgGridSwitch1;
        }
        else if (strForm == "banner" || strForm == "adminbanner")
        {
            imgButton = imgGridSwitch2;
        }
        else if (strForm == "monitor")
        {
            imgButton = imgGridSwitch3;
        }
        else
        {
            imgButton = imgGridSwitch4;
        }

        return imgButton;
    }

    private void InitCtrl()
    {
        // snap
        ImageButton imgButton = GetImgButton();
        // Only the chosen button gets its image and tooltip set here, but all four buttons are
        // wired to the same click handler below.
        SetSnapImg(imgButton);

        // image
        imgGridSwitch1.Click += new ImageClickEventHandler(Snap2Grid_Click);
        imgGridSwitch2.Click += new ImageClickEventHandler(Snap2Grid_Click);
        imgGridSwitch3.Click += new ImageClickEventHandler(Snap2Grid_Click);
        imgGridSwitch4.Click += new ImageClickEventHandler(Snap2Grid_Click);
    }

    private void SetSnapImg(ImageButton img)
    {
        // A missing session entry counts as snap off, so a new session starts with snapping
        // disabled.
        if (Session["SnapGrid"] == null || Session["SnapGrid"].ToString() == "false")
        {
            img.ImageUrl = "Application_Images/32x32/snap_to_grid_on.png";
            img.ToolTip = "Snap to Grid OFF";
        }
        else
        {
            img.ImageUrl = "Application_Images/32x32/snap_to_grid_off.png";
            img.ToolTip = "Snap to Grid ON";
        }
    }

    protected void Snap2Grid_Click(object sender, ImageClickEventArgs e)
    {
        // Flips the session flag. Any stored value other than null or "false" counts as on and
        // becomes "false".
        if (Session["SnapGrid"] == null || Session["SnapGrid"].ToString() == "false")
        {
            Session["SnapGrid"] = "true";
        }
        else
        {
            Session["SnapGrid"] = "false";
        }

        // Refreshes only the clicked button, replacing the image that InitCtrl set earlier in this
        // request.
        SetSnapImg((ImageButton)sender);
    }

    private void MyInit()
    {
        // Loaded fresh on each request. Every method below works on this instance.
        xmlForm = FormXMLUtil.LoadXML(Request);


        // Get End user field from XML and add document button if not exist.
        ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        // For enduser and site forms, a Document button element sys_button3 is added when the XML
        // lacks one. The change goes straight to the formprofile row through an UPDATE. xmlForm
        // itself stays as loaded, so the button appears only when the XML is next loaded.
        if (ViewState["form"].ToString() == "enduser" || ViewState["form"].ToString() == "site")
            {
                string xmlFormContent = xmlForm.InnerXml;
                if (!(xmlFormContent.Contains("sys_button3")))
                {
                    // The root must close with </user>. Remove drops that tag and everything after
                    // it, and the tag is appended again after the new element. If the tag is
                    // absent, nothing is changed.
                    int iPos = xmlFormContent.IndexOf("</user>");
                    if (iPos != -1) {
                        xmlFormContent = xmlFormContent.Remove(iPos);

                        // Position used for the new button when sys_button2 is absent.
                        string vtop2="400";
                        string vleft2="400";
                        
                        //Check if button2 exist.
                        if (xmlFormContent.Contains("sys_button2 top="))
                        {
                            int bLoc = xmlFormContent.IndexOf("sys_button2 top=");

                            // Reads fixed offsets after the match of "sys_button2 top=" (16
                            // characters): four characters from offset 16 hold the top value with
                            // its quote, so the top value is parsed only up to four characters
                            // wide; the left value is read from its own attribute up to the
                            // closing quote. Quotes and backslashes are stripped before the
                            // number is used.
                            string temp = xmlFormContent.Substring(bLoc, 22);
                            // Example: for sys_button2 top="120" left="300", the four characters
                            // are a quote followed by 120, which gives top 120 once the quote is
                            // stripped.
                            vtop2 = temp.Substring(16, 4);
                            vtop2 = vtop2.Replace("\\", "").Replace("\"", "");
                            vtop2 = vtop2.Trim();
                            // Finds the first left=" after sys_button2, so the left attribute must
                            // follow top within that element. The +6 skips the six characters of
                            // left=".
                            int lLoc = xmlFormContent.IndexOf("left=\"", bLoc) + 6;
                            vleft2 = xmlFormContent.Substring(lLoc, xmlFormContent.IndexOf("\"", lLoc) - lLoc);
                            vleft2 = vleft2.Replace("\\", "").Replace("\"", "");
                            vleft2 = vleft2.Trim(); 
                            // Places the new button 145 pixels right of sys_button2, so left 300
                            // becomes 445. A left value that is not a whole number makes
                            // Convert.ToInt32 throw.
                            int i = Convert.ToInt32(vleft2) + 145;
                            vleft2 = Convert.ToString(i);
                        }
                        
                        string sDocument = "<sys_button3 top=\"" + vtop2 + "\" left=\"" + vleft2 + "\" font-family=\"Verdana\" font-size=\"13\" color=\"#000000\" image=\"Application_Images/24x24/attach_icon_24px.png\" imagealt=\"{{enduser}} Document\" hasitemsimage=\"\" inactiveimage=\"\" hide=\"false\">Document</sys_button3>";
                        // Single quotes are doubled so that the XML and the form name fit inside
                        // SQL string literals.
                        string editValue = "UPDATE [formprofile] SET sys_formprofile_xml='" + (xmlFormContent + sDocument + "</user>").Replace("'", "''") + "'" + 
                                           "WHERE sys_formprofile_id ='" + ViewState["form"].ToString().Replace("'", "''") + "'";
                        LayUtilDA.GetDSSQL(editValue);
                    }
                    
                    
                }
            }


        ViewState["form"] = LayUtil.GetQueryString(Request, "form");
        // For the action form, empty htmleditorheight and htmleditorwidth attributes inside the
        // field1 element are set to 175 and 600. The result is written back to formprofile only,
        // not to xmlForm.
        if (ViewState["form"].ToString() == "action")
        {
            string xmlFormContent = xmlForm.InnerXml;


            if (xmlFormContent.Contains("actiondesc") && xmlFormContent.Contains("<field1 "))
            {
                
                int idPrioField = xmlFormContent.IndexOf("<field1 ");
                int idPrioEndField = xmlFormContent.IndexOf("</field1>");
                // With no closing tag, the end index equals the start index. sMain then stays
                // empty, sBefore plus sEnd rebuild the content unchanged, and the UPDATE still
                // runs.
                if (idPrioEndField == -1)
                    idPrioEndField = idPrioField;
                string sBefore = xmlFormContent.Substring(0, idPrioField);
                string sMain = "";
                string sEnd = "";

                // sMain spans from <field1 up to, but not including, </field1>. The closing tag
                // stays at the start of sEnd.
                int sMainlength = idPrioEndField - idPrioField;
                if (sMainlength > 0)
                {
                    sMain = xmlFormContent.Substring(idPrioField, sMainlength);
                    // update htmleditor size
                    if (sMain != "" && sMain.Contains("htmleditorheight=\"\""))
                    {
                        sMain = sMain.Replace("htmleditorheight=\"\"", "htmleditorheight=\"175\"");
                    }
                    if (sMain != "" && sMain.Contains("htmleditorwidth=\"\""))
                    {
                        sMain = sMain.Replace("htmleditorwidth=\"\"", "htmleditorwidth=\"600\"");
                    }
                }

                int sEndlength = xmlFormContent.Length - idPrioEndField;
                if (sEndlength > 0)
                {
                    sEnd = xmlFormContent.Substring(idPrioEndField, sEndlength);
                }
                string editValue = "UPDATE [formprofile] SET sys_formprofile_xml='" + (sBefore + sMain + sEnd).Replace("'", "''") +
                                   "'WHERE sys_formprofile_id ='" + ViewState["form"].ToString().Replace("'", "''") + "'";
                LayUtilDA.GetDSSQL(editValue);
            }



                    
        }

        
        

        // Get Html Editor
        htmlNodes = new Hashtable();

        // Get Tab setting
        htTabNode = new Hashtable();
        // For multi UI controls assigned tab index
        htTabNodeWithInvIndex = new Hashtable();
        // Counts tab nodes whose ontaborder is already taken. Each count becomes a key in
        // htTabNodeWithInvIndex.
        int nInvTabIndex = 0;

        foreach (XmlNode itemNode in xmlForm.DocumentElement.ChildNodes)
        {
            // HTML editors placed on a tab belong to the tab, not to a phHtml placeholder.
            if (LayUtil.GetAttribute(itemNode, "htmleditor") == "true" && LayUtil.GetAttribute(itemNode, "ontab") != "true")
            {
                htmlNodes[htmlNodes.Count.ToString()] = itemNode;
            }

            if (LayUtil.GetAttribute(itemNode, "ontab") == "true")
            {
                bTab = true;

                string sTabOrder = LayUtil.GetAttribute(itemNode, "ontaborder");
                // Tab nodes with an empty ontaborder are not stored and never become tabs.
                if (sTabOrder != "")
                {
                    // The first node to claim an order keeps it. Later claimants are set aside and
                    // given a free order below.
                    if (htTabNode[sTabOrder] == null)
                    {
                        htTabNode[sTabOrder] = itemNode;
                    }
                    else
                    {
                        nInvTabIndex++;
                        // For multi UI controls assigned tab index
                        htTabNodeWithInvIndex[nInvTabIndex.ToString()] = itemNode;
                    }
                }
            }

            if (itemNode.Name == "tree")
            {
                treeNode = itemNode;
            }

            if (itemNode.Name == "tab")
            {
                tabNode = itemNode;
            }

        }

        // For multi UI controls assigned tab index
        if (nInvTabIndex > 0)
        {
            // Each set-aside node takes the lowest free key from "0" to "99". Example: orders 0, 0
            // and 2 move the second 0 to key 1. Hashtable enumeration order is unspecified, so
            // several set-aside nodes may take the free keys in any order. A node that finds no
            // free key below 100 is not stored.
            foreach (String key in htTabNodeWithInvIndex.Keys)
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

        // Controls are built during Load on every request, so the dynamically created tab exists
        // when its postback event is raised.
        AddHtml();
    }

    private void AddHtml()
    {
        // Editor n goes into placeholder phHtml n. An editor whose placeholder is not found is
        // created but not added to the page.
        for (int i = 0; i < htmlNodes.Count; i++)
        {

            Telerik.Web.UI.RadEditor mHtmlEditor = LayUtil.CreateHTMLEditor(Page, (XmlNode)htmlNodes[i.ToString()]); 

            PlaceHolder pHtml = (PlaceHolder)aspnetForm.FindControl("phHtml" + i.ToString());
            if (pHtml != null)
            {
                pHtml.Controls.Add(mHtmlEditor);

                // Editors on the endusersolution form are shown but disabled.
                if (LayUtil.GetQueryString(Request, "form") == "endusersolution")
                    mHtmlEditor.Enabled = false;
            }

        }



        // Add tree
        if (treeNode != null)
        {
            WebDataTree tree = new WebDataTree();

            // Width and height fall back to 200px and 100px when the attribute is not numeric.
            if (LayUtil.IsNumeric(LayUtil.GetAttribute(treeNode, "width")))
                tree.Width = new Unit(LayUtil.GetAttribute(treeNode, "width") + "px");
            else
                tree.Width = new Unit("200px");


            if (LayUtil.IsNumeric(LayUtil.GetAttribute(treeNode, "height")))
                tree.Height = new Unit(LayUtil.GetAttribute(treeNode, "height") + "px");
            else
                tree.Height = new Unit("100px");


            tree.ToolTip = LayUtil.GetAttribute(treeNode, "caption");
            tree.ID = "tree";


            tree.Font.Name = LayUtil.GetAttribute(treeNode, "font-family");
            tree.Font.Size = new FontUnit(LayUtil.GetAttribute(treeNode, "font-size") + "px");



            // A tabindex of exactly "1" gives the tree the initial focus.
            if (LayUtil.GetAttribute(treeNode, "tabindex") == "1")
                tree.Focus();

            // Fills the preview with 15 fixed sample nodes, labelled from
            // Application["appsolutionterm"] plus " Category " and an index from 0 to 14.
            for (int i = 0; i < 15; i++)
            {
                DataTreeNode node = new DataTreeNode();
                node.Text = Application["appsolutionterm"] + " Category " + i.ToString();
                tree.Nodes.Add(node);
            }

            tree.BackColor = Color.Gray;

            PlaceHolder pTree = (PlaceHolder)aspnetForm.FindControl("phTree");
            if (pTree != null)
            {
                pTree.Controls.Add(tree);
            }
        }




        // add tab and tabpage
        if (bTab == true && tabNode != null)
        {

            tab = new WebTab();


            // use querystring to escalate the tab dialog
            string sElementSize = LayUtil.GetQueryString(Request, "ele_tabsize");
            String width = "";
            String height = "";
            // ele_tabsize is expected as "width,height", for example "640,480". A non-empty value
            // without a comma makes IndexOf return -1, and Substring then throws.
            if(sElementSize != "")
            {
                width = sElementSize.Substring(0, sElementSize.IndexOf(","));
                height = sElementSize.Substring(sElementSize.IndexOf(",")+1);
            }
            else
            {
                width = LayUtil.GetAttribute(tabNode, "width");
                height = LayUtil.GetAttribute(tabNode, "height");
            }


            // Non-numeric sizes fall back to 200px by 100px, as for the tree.
            if (LayUtil.IsNumeric(width))
                tab.Width = new Unit(width + "px");
            else
                tab.Width = new Unit("200px");


            if (LayUtil.IsNumeric(height))
                tab.Height = new Unit(height + "px");
            else
                tab.Height = new Unit("100px");


            tab.ToolTip = LayUtil.GetAttribute(tabNode, "caption");

            tab.Font.Name = LayUtil.GetAttribute(tabNode, "font-family");
            tab.Font.Size = new FontUnit(LayUtil.GetAttribute(tabNode, "font-size") + "px");

            if (LayUtil.GetAttribute(tabNode, "tabindex") == "1")
                tab.Focus();

            // The ID "tab" is the name the resizing extender below targets.
            tab.ID = "tab";



            tab.EnableOverlappingTabs = true;


            //  Tab item moving
            tab.TabMoving.Enabled = true;
            //  Enable auto post back
            tab.AutoPostBackFlags.TabMoved = AutoPostBackFlag.On;
            //  Tab moved event
            tab.TabItemsMoved += new TabItemsMovedEventHandler(tab_TabItemsMoved);


            // AddTabs requires tab to exist already. It fills htTabOrders, which tab_TabItemsMoved
            // relies on after a move postback.
            AddTabs();



            WebResizingExtender resizeEx = new WebResizingExtender();
            resizeEx.TargetControlID = "tab";
            // Runs the client-side function myResizeFnc whenever the tab is resized.
            resizeEx.OnClientResize = "myResizeFnc";




            PlaceHolder pTabs = (PlaceHolder)aspnetForm.FindControl("phTab");
            if (pTabs != null)
            {
                pTabs.Controls.Add(tab);
                pTabs.Controls.Add(resizeEx);
            }
        }



    }

    
    // Postback event from WebTab.
    private void tab_TabItemsMoved(object sender, EventArgs e)
    {
        // Tab items are matched to XML elements through ImageAltText, which AddTabs sets to the
        // element name.
        WebTab mwebtab = (WebTab)sender;

        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            if (LayUtil.GetAttribute(node, "ontab") == "true")
            {
                foreach (ContentTabItem tabitem in mwebtab.Tabs)
                {
                    if (tabitem.ImageAltText == node.Name)
                    {
                        // The item's new position is looked up in htTabOrders, so the existing
                        // order numbers are dealt out again by position. Example: tabs with orders
                        // 0, 2 and 5 give htTabOrders {0:0, 1:2, 2:5}. Moving the order-5 tab to
                        // the front gives it order 0, the former first tab order 2, and the next
                        // tab order 5.
                        if (tabitem.VisibleIndex >= 0 && tabitem.VisibleIndex < htTabOrders.Count)
                        {
                            // Get ontaborder from the order.
                            LayUtil.SetAttribute(node, "ontaborder", htTabOrders[tabitem.VisibleIndex.ToString()].ToString());
                        }
                        // For multi UI controls assigned tab index
                        else if (tabitem.Index >= 0)
                        {
                            LayUtil.SetAttribute(node, "ontaborder", htTabOrders[tabitem.Index.ToString()].ToString());
                        }
                        else
                        {
                            LayUtil.SetAttribute(node, "ontaborder", "10");  
                        }   

                    }
                }
            }
        }

        // Page_Load has already saved once on this postback. This second save records the
        // rewritten orders.
        SaveXML();
    }

    private void AddTabs()
    {
        // i counts handled tab nodes while num walks keys "0" to "254" in order. The loop stops
        // once every htTabNode entry is handled or num reaches 255, so keys outside that numeric
        // range are never shown.
        int i = 0;

        byte num = 0;

        htTabOrders = new Hashtable();

        while (i < htTabNode.Count && num < 255)
        {
            if (htTabNode[num.ToString()] != null)
            {
                XmlNode itemNode = (XmlNode)htTabNode[num.ToString()];


                ContentTabItem tabItem = new ContentTabItem();

                HyperLink hLink = new HyperLink();

                string sform = LayUtil.GetQueryString(Request, "form");
                string sreqclass = LayUtil.GetQueryString(Request, "reqclass");
                string sbrand = LayUtil.GetQueryString(Request, "brand");

                // For each form family, elements whose text names a description system field show
                // their caption and link to FormEditSysField.aspx. Other elements show their inner
                // text, link to FormEditBtnInTab.aspx, and may show tabimage with tabimagetitle as
                // the tooltip.
                if (sform == "userrequest" || sform == "userspawnedrequest" || sform == "enduserrequest")
                {
                    if (itemNode.InnerText == "sys_problemdesc" || itemNode.InnerText == "sys_solutiondesc")
                    {
                        tabItem.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(itemNode, "caption"));
                        hLink.NavigateUrl = "FormEditSysField.aspx?form=" + sform + "&reqclass=" + sreqclass + "&brand=" + sbrand + "&element=" + itemNode.Name;
                    }
                    else
                    {
                        // sys_button14 is left out unless the apprpclevel setting is "true". Both
                        // counters still advance, and no tab position is used, so htTabOrders
                        // stays aligned with the tabs.
                        if (itemNode.Name == "sys_button14" && SysDA.GetSettingValue("apprpclevel", Application) != "true")
                        {
                            num++;
                            i++;
                            continue;
                        }

                        tabItem.Text = LayUtil.RplTm(Application, itemNode.InnerText);
                        hLink.NavigateUrl = "FormEditBtnInTab.aspx?form=" + sform + "&reqclass=" + sreqclass + "&brand=" + sbrand + "&element=" + itemNode.Name;


                        string sTabImage = LayUtil.GetAttribute(itemNode, "tabimage");
                        if (sTabImage != "")
                        {
                            tabItem.ImageUrl = sTabImage;
                            tabItem.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(itemNode, "tabimagetitle"));
                        }
                    }
                }
                else if (sform == "problem")
                {
                    if (itemNode.InnerText == "sys_problem_description" || itemNode.InnerText == "sys_problem_cause" || itemNode.InnerText == "sys_problem_solution")
                    {
                        tabItem.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(itemNode, "caption"));
                        hLink.NavigateUrl = "FormEditSysField.aspx?form=" + sform + "&reqclass=" + sreqclass + "&brand=" + sbrand + "&element=" + itemNode.Name;
                    }
                    else
                    {
                        tabItem.Text = LayUtil.RplTm(Application, itemNode.InnerText);
                        hLink.NavigateUrl = "FormEditBtnInTab.aspx?form=" + sform + "&reqclass=" + sreqclass + "&brand=" + sbrand + "&element=" + itemNode.Name;

                        string sTabImage = LayUtil.GetAttribute(itemNode, "tabimage");
                        if (sTabImage != "")
                        {
                            tabItem.ImageUrl = sTabImage;
                            tabItem.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(itemNode, "tabimagetitle"));
                        }
                    }
                }
                else if (sform == "change")
                {
                    if (itemNode.InnerText == "sys_change_description" || itemNode.InnerText == "sys_change_impact" || itemNode.InnerText == "sys_change_implementation" || itemNode.InnerText == "sys_change_rollback")
                    {
                        tabItem.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(itemNode, "caption"));
                        hLink.NavigateUrl = "FormEditSysField.aspx?form=" + sform + "&reqclass=" + sreqclass + "&brand=" + sbrand + "&element=" + itemNode.Name;
                    }
                    else
                    {
                        tabItem.Text = LayUtil.RplTm(Application, itemNode.InnerText);
                        hLink.NavigateUrl = "FormEditBtnInTab.aspx?form=" + sform + "&reqclass=" + sreqclass + "&brand=" + sbrand + "&element=" + itemNode.Name;

                        string sTabImage = LayUtil.GetAttribute(itemNode, "tabimage");
                        if (sTabImage != "")
                        {
                            tabItem.ImageUrl = sTabImage;
                            tabItem.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(itemNode, "tabimagetitle"));
                        }
                    }
                }
                else if (sform == "solution" || sform == "endusersolution" )
                {
                    // On solution forms, only the description fields and sys_button6 get text and
                    // a link. Any other tab node here, like any node on a form not listed above,
                    // gets empty text and a link with no URL.
                    if (itemNode.InnerText == "sys_problemdesc" || itemNode.InnerText == "sys_solutiondesc" )
                    {
                        tabItem.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(itemNode, "caption"));
                        hLink.NavigateUrl = "FormEditSysField.aspx?form=" + sform + "&reqclass=" + sreqclass + "&brand=" + sbrand + "&element=" + itemNode.Name;
                    }
                    else if (itemNode.Name == "sys_button6") 
                    {
                        tabItem.Text = LayUtil.RplTm(Application, itemNode.InnerText);
                        hLink.NavigateUrl = "FormEditBtnInTab.aspx?form=" + sform + "&reqclass=" + sreqclass + "&brand=" + sbrand + "&element=" + itemNode.Name;

                        string sTabImage = LayUtil.GetAttribute(itemNode, "tabimage");
                        if (sTabImage != "")
                        {
                            tabItem.ImageUrl = sTabImage;
                            tabItem.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(itemNode, "tabimagetitle"));
                        }
                    }
                }

                // The link text is the tab text plus " Setting", so a tab with empty text shows
                // only " Setting".
                hLink.Text = tabItem.Text + " Setting";
                LayUtil.SetFont(hLink, Application);

                tabItem.Controls.Add(hLink);


                // Stores the element name so that tab_TabItemsMoved can find the node again.
                tabItem.ImageAltText = itemNode.Name;

                // Records this tab's position (the count before Add) against its htTabNode key.
                // For example, keys 0, 2 and 5 get positions 0, 1 and 2.
                htTabOrders[tab.Tabs.Count.ToString()] = num.ToString();

                tab.Tabs.Add(tabItem);

                num++;
                i++;
            }
            else
            {
                num++;
            }
        }

    }


    /// <summary>
    /// Chooses the store from request values. With no reqclass and no brand, the plain form is
    /// saved. With a brand only, the banner variant is saved. With any reqclass, the request-class
    /// variant is saved and brand is ignored. Returns the result of that save.
    /// </summary>
    private bool SaveXML()
    {
        bool bFlag = true;

        if (LayUtil.GetQueryString(Request, "reqclass").Length == 0)
        {
            if (LayUtil.GetQueryString(Request, "brand").Length == 0)
            {
                // save it to db.
                bFlag = FormDesignerBR.SaveFormXML(LayUtil.GetQueryString(Request, "form"), xmlForm.InnerXml);
            }
            else
            {
                // save it to db for banner
                bFlag = FormDesignerBR.SaveBannerFormXML(LayUtil.GetQueryString(Request, "form"), LayUtil.GetQueryString(Request, "brand"), xmlForm.InnerXml);
            }

        }

        // save it to db for different request class 
        else
        {
            bFlag = FormDesignerBR.SaveClassFormXML(LayUtil.GetQueryString(Request, "form"), LayUtil.GetQueryString(Request, "reqclass"), xmlForm.InnerXml);
        }

        return bFlag;
    }


    /// <summary>
    /// Normalizes a coordinate. Null or empty becomes "1". If "px" appears anywhere, the last two
    /// characters are cut. A whole number below 1 becomes "1", and a value that does not parse is
    /// returned as cut. Examples: "35px" gives "35", "-4" gives "1", "12.5px" gives "12.5".
    /// </summary>
    private string CheckPos(string strLoc)
    {
        if (strLoc == null || strLoc == string.Empty)
        {
            return "1";
        }
        if (strLoc.ToLower().IndexOf("px") != -1)
        {
            strLoc = strLoc.Substring(0, strLoc.Length - 2);
        }
        try
        {
            int iLoc = int.Parse(strLoc);
            if (iLoc < 1)
            {
                return "1";
            }
        }
        catch
        {
        }
        return strLoc;
    }



    private bool PrepareXML()
    {
        // set toolbox position
        string sLoc = LayUtil.GetQueryString(Request, "ele_toolbox");
        // ele_toolbox must be present as "top,left" on every postback. An empty value or one
        // without a comma makes Substring throw.
        string top = sLoc.Substring(0, sLoc.IndexOf(","));
        string left = sLoc.Substring(sLoc.IndexOf(",") + 1);
        top = CheckPos(top);
        left = CheckPos(left);
        LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxtop", top);
        LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxleft", left);

        // Set size
        string sElementSize = LayUtil.GetQueryString(Request, "ele_tabsize");

        // Set position and size
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // Elements on a tab take their place from the tab, so posted positions for them are
            // ignored.
            string sOnTab = LayUtil.GetAttribute(node, "ontab");
            if (sOnTab == "true")
            {
                continue;
            }

            // Every other element reads its own request value, ele_<element name>, also as
            // "top,left". Elements without a value keep their stored position.
            sLoc = LayUtil.GetQueryString(Request, "ele_" + node.Name);
            if (sLoc != "")
            {
                top = sLoc.Substring(0, sLoc.IndexOf(","));
                left = sLoc.Substring(sLoc.IndexOf(",") + 1);
                top = CheckPos(top);
                left = CheckPos(left);
                node.SetAttribute("top", top);
                node.SetAttribute("left", left);


            }

            // Tab UI size
            if (node.Name == "tab" && sElementSize != "")
            {
                string width = sElementSize.Substring(0, sElementSize.IndexOf(","));
                string height = sElementSize.Substring(sElementSize.IndexOf(",") + 1);
                node.SetAttribute("width", width);
                node.SetAttribute("height", height);
            }
        }

        return true;
    }
}
