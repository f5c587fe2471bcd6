/*
 * Builds a preview of a designed form from its XML definition for an admin. MyInit loads the XML
 * and sorts its child elements into four groups: HTML-editor nodes, tab nodes keyed by tab order,
 * the tree element and the tab element. AddHtml then creates the matching controls and puts them
 * into named placeholders. AddTabs fills the tab strip from htTabNode and records in htTabOrders
 * which order key each tab came from. Controls are rebuilt on every request, while InitCtrl sets
 * the back link only on first load, and IsDataField checks column types for the search form.
 */
using System;
using System.Data;
using System.Collections;
using System.Xml;
using Infragistics.Web.UI;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.WebUI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;


public partial class Admin_FormEditPrv : System.Web.UI.Page
{
    public XmlDocument xmlForm;
    /// <summary>
    /// HTML-editor elements that are not on a tab, keyed "0", "1", ... in document order; AddHtml
    /// reads them back by these keys to pair element n with placeholder phHtml{n}.
    /// </summary>
    public Hashtable htmlNodes;
    public string strBackImg;
    /// <summary>
    /// Last root child named tree; when set, AddHtml adds a sample tree control.
    /// </summary>
    public XmlNode treeNode;
    /// <summary>
    /// Set once any child has ontab="true"; a tab strip is built only when this is true and tabNode
    /// is also set.
    /// </summary>
    public bool bTab;
    public XmlNode tabNode;
    public WebTab tab;
    /// <summary>
    /// Tab-marked elements keyed by their ontaborder string; AddTabs scans the keys "0" to "254" in
    /// numeric order.
    /// </summary>
    public Hashtable htTabNode;
    /// <summary>
    /// Maps each tab's position in the strip to the htTabNode key it came from, so with keys "0"
    /// and "2" position "1" maps to "2".
    /// </summary>
    public Hashtable htTabOrders;
    /// <summary>
    /// Tab elements whose ontaborder key was already taken, keyed "1", "2", ...; MyInit later moves
    /// them into free htTabNode slots.
    /// </summary>
    public Hashtable htTabNodeWithInvIndex;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        // Dynamic controls are recreated on every request, postbacks included, so they exist again
        // when the page posts back.
        MyInit();

        if (!IsPostBack)
            InitCtrl();
    }
    private void InitCtrl()
    {
        // Only the first non-empty value of resultset, quickinfo, form and searchform decides the
        // back link; with resultset, or with none of them, PostBackUrl is left as it is.
        if (LayUtil.GetQueryString(Request, "resultset") != "")
        {
        }
        else if (LayUtil.GetQueryString(Request, "quickinfo") != "")
        {
            this.imgBack.PostBackUrl = "FormDesignerQuk.aspx?quickinfo=" + LayUtil.GetQueryString(Request, "quickinfo");
        }
        else if (LayUtil.GetQueryString(Request, "form") != "")
        {
            // Passes reqclass and brand back along with form so the designer opens with the same
            // query values.
            this.imgBack.PostBackUrl = "FormDesigner.aspx?form=" + LayUtil.GetQueryString(Request, "form")
                + "&reqclass=" + LayUtil.GetQueryString(Request, "reqclass")
                + "&brand=" + LayUtil.GetQueryString(Request, "brand");
        }
        else if (LayUtil.GetQueryString(Request, "searchform") != "")
        {
            this.imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + LayUtil.GetQueryString(Request, "searchform");
        }
    }
    private void MyInit()
    {
        // Loaded with the session's User value, so Session["User"] must be set before this page
        // runs; every later step reads this document.
        this.xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
        //add AwayScene background image
        if (Application["appbackimg"] != null && Application["appbackimg"].ToString() != "")
        {
            this.strBackImg = Application["appbackimg"].ToString();
            if (LayUtil.GetAttribute(this.xmlForm.DocumentElement, "backimg") != "")
            {
                this.strBackImg = Application["appbackimg"].ToString();
            }
        }

        this.htmlNodes = new Hashtable();
        this.htTabNode = new Hashtable();
        this.htTabNodeWithInvIndex = new Hashtable();
        int tabNodeCount = 0;
        // Only direct children of the root are examined, and one element can land in several
        // groups, e.g. an ontab element named tab is both a tab node and tabNode.
        foreach (XmlNode nodeHtml in this.xmlForm.DocumentElement.ChildNodes)
        {
            if (LayUtil.GetAttribute(nodeHtml, "htmleditor") == "true" && LayUtil.GetAttribute(nodeHtml, "ontab") != "true")
            {
                this.htmlNodes.Add(this.htmlNodes.Count.ToString(), nodeHtml);
            }
            if (LayUtil.GetAttribute(nodeHtml, "ontab") == "true" )
            {
                this.bTab = true;
                string strtaborder = LayUtil.GetAttribute(nodeHtml,"ontaborder");
                if (strtaborder != "")
                {
                    // The first element with a given order keeps the key; later ones with the same
                    // order go to the overflow table, and ontab elements with no ontaborder get no
                    // tab.
                    if (this.htTabNode[strtaborder] == null)
                    {
                        this.htTabNode[strtaborder] = nodeHtml;
                    }
                    else
                    {
                        tabNodeCount++;
                        this.htTabNodeWithInvIndex[tabNodeCount.ToString()] = nodeHtml;
                    }
                }
            }
            if (nodeHtml.Name == "tree")
            {
                this.treeNode = nodeHtml;
            }
            if (nodeHtml.Name == "tab")
            {
                this.tabNode = nodeHtml;
            }
        }
        // Each overflow element takes the lowest free key from "0" to "99"; e.g. orders "0", "0",
        // "2" put the second "0" element under key "1". Several overflow elements fill gaps in
        // Hashtable enumeration order, and one finding no free key below 100 is left out.
        if (tabNodeCount >0)
        {
            foreach (string tabInvIndex in this.htTabNodeWithInvIndex.Keys)
            {
                for (int i = 0; i < 100; i++)
                {
                    if (this.htTabNode[i.ToString()] == null)
                    {
                        this.htTabNode[i.ToString()] = this.htTabNodeWithInvIndex[tabInvIndex];
                        break;
                    }
                }
            }
        }
        AddHtml();
    }
    private void AddHtml()
    {
        // Editor n goes into placeholder phHtml{n}; without such a placeholder the editor is
        // created but never added to the page. For the endusersolution form each placed editor is
        // disabled.
        for (int i = 0; i < this.htmlNodes.Count; i++)
        {
            RadEditor htmleditor = LayUtil.CreateHTMLEditor(this.Page, (XmlNode)(this.htmlNodes[i.ToString()]));

            PlaceHolder p = (PlaceHolder)this.aspnetForm.FindControl("phHtml" + i.ToString());
            if (p != null)
            {
                p.Controls.Add(htmleditor);
                if (LayUtil.GetQueryString(Request, "form") == "endusersolution")
                    htmleditor.Enabled = false;
            }
        }
        if (this.treeNode != null)
        {
            Infragistics.Web.UI.NavigationControls.WebDataTree thetree = new Infragistics.Web.UI.NavigationControls.WebDataTree();
            thetree.Width = new Unit(LayUtil.GetAttribute(this.treeNode, "width"));
            thetree.Height = new Unit(LayUtil.GetAttribute(this.treeNode, "height"));
            thetree.ID = "tree";

            // The preview fills the tree with 15 sample nodes, labelled with the application's
            // solution term followed by "Category 0" to "Category 14".
            for (int i = 0; i < 15; i++)
            {
                Infragistics.Web.UI.NavigationControls.DataTreeNode dtn = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
                dtn.Text = Application["appsolutionterm"] + " Category " + i.ToString();
                thetree.Nodes.Add(dtn);
            }

            PlaceHolder p = (PlaceHolder)this.aspnetForm.FindControl("phTree");
            if (p != null)
            {
                p.Controls.Add(thetree);
            }
        }
        // Needs both a tab-marked element and a tab element; without the tab element the collected
        // tab nodes are never shown.
        if (this.bTab && this.tabNode != null)
        {
            this.tab = new WebTab();

            // ele_tabsize is read as "width,height": the text before the first comma is the width,
            // e.g. "300,150" gives 300px by 150px.
            string tabsize = LayUtil.GetQueryString(Request, "ele_tabsize");
            string width = "";
            string height = "";
            if (tabsize != "")
            {
                width = tabsize.Substring(0, tabsize.IndexOf(","));
                height = tabsize.Substring(tabsize.IndexOf(",") + 1);
            }
            else//use design size when open tab from drag n drop menu
            {
                width = LayUtil.GetAttribute(this.tabNode, "width");
                height = LayUtil.GetAttribute(this.tabNode, "height");
            }
            // An empty or non-numeric size falls back to 200px wide and 100px high.
            if (LayUtil.IsNumeric(width))
            {
                this.tab.Width = new Unit(width + "px");
            }
            else
            { this.tab.Width = new Unit("200px"); }

            if (LayUtil.IsNumeric(height))
            {
                this.tab.Height = new Unit(height + "px");
            }
            else
            { this.tab.Height = new Unit("100px"); }

            this.tab.ToolTip = LayUtil.GetAttribute(this.tabNode, "caption");
            this.tab.Font.Name = LayUtil.GetAttribute(this.tabNode, "font-family");
            // The font-size attribute is taken as a pixel value.
            this.tab.Font.Size = new FontUnit(LayUtil.GetAttribute(this.tabNode, "font-size") + "px");

            this.tab.ID = "tab";
            this.tab.EnableOverlappingTabs = true;
            this.tab.TabMoving.Enabled = false;

            // Tabs are added before the strip goes into the placeholder, and the resizing extender
            // finds the strip through the ID "tab" set above.
            AddTabs();
            WebResizingExtender wr = new WebResizingExtender();
            wr.TargetControlID = "tab";

            PlaceHolder p = (PlaceHolder)this.aspnetForm.FindControl("phTab");
            if (p != null)
            {
                p.Controls.Add(this.tab);
                p.Controls.Add(wr);
                // Focus needs the tab on the page, with its ID.
                if (LayUtil.GetAttribute(this.tabNode, "tabindex") == "1")
                {
                    this.tab.Focus();
                }
            }
        }
    }
    /// <summary>
    /// Walks htTabNode in key order: i scans "0", "1", ... and j counts the elements found, so gaps
    /// in the order are skipped. The loop ends once all Count entries are seen or i reaches 255, so
    /// keys outside "0" to "254" never become tabs. Each tab's caption, link and image depend on
    /// the form query value and on whether the element's text names a system field.
    /// </summary>
    private void AddTabs()
    {
        int j = 0;
        int i = 0;
        this.htTabOrders = new Hashtable();
        while (j < this.htTabNode.Count && i < 255)
        {
            if (this.htTabNode[i.ToString()] == null)
            { i++; continue; }
            XmlNode nodeTab = (XmlNode)this.htTabNode[i.ToString()];
            ContentTabItem tabitem = new ContentTabItem();
            HyperLink tabLink = new HyperLink();
            String _form = LayUtil.GetQueryString(Request, "form");
            String _reqclass = LayUtil.GetQueryString(Request, "reqclass");
            String _brand = LayUtil.GetQueryString(Request, "brand");
            // On request forms the two system description fields use their caption attribute;
            // other elements use their own text as caption and may carry an image with a tooltip.
            if (_form == "userrequest" || _form == "userspawnedrequest" || _form == "enduserrequest")
            {
                if (nodeTab.InnerText == "sys_problemdesc" || nodeTab.InnerText == "sys_solutiondesc")
                {
                    tabitem.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(nodeTab, "caption"));
                    tabLink.NavigateUrl = "FormEditSysField.aspx?form=" + _form
                                      + "&reqclass=" + _reqclass
                                      + "&brand=" + _brand
                                      + "&element=" + nodeTab.Name;


                }
                else if (nodeTab.Name == "sys_button14" && SysDA.GetSettingValue("apprpclevel", Application) != "true")
                {
                    // sys_button14 gets no tab unless the apprpclevel setting is "true"; j still
                    // advances so the count of seen elements matches htTabNode.Count.
                    i++; j++;
                    continue;
                   
                }
                else
                {
                    tabitem.Text = LayUtil.RplTm(Application, nodeTab.InnerText);
                    tabLink.NavigateUrl = "FormEditBtnInTab.aspx?form=" + _form
                                      + "&reqclass=" + _reqclass
                                      + "&brand=" + _brand
                                      + "&element=" + nodeTab.Name;

                    string tabimage = LayUtil.GetAttribute(nodeTab, "tabimage");
                    if (tabimage != "")
                    {
                        tabitem.ImageUrl = tabimage;
                        tabitem.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(nodeTab, "tabimagetitle"));
                    }

                }
            }
            else if (_form == "problem")
            {
                // Problem forms treat three system fields as caption-based tabs; all other
                // elements follow the same text-and-image path as on request forms.
                if (nodeTab.InnerText == "sys_problem_description" || nodeTab.InnerText == "sys_problem_cause" || nodeTab.InnerText == "sys_problem_solution")
                {
                    tabitem.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(nodeTab, "caption"));
                    tabLink.NavigateUrl = "FormEditSysField.aspx?form=" + _form
                                      + "&reqclass=" + _reqclass
                                      + "&brand=" + _brand
                                      + "&element=" + nodeTab.Name;

                }
                else
                {
                    tabitem.Text = LayUtil.RplTm(Application, nodeTab.InnerText);
                    tabLink.NavigateUrl = "FormEditBtnInTab.aspx?form=" + _form
                                     + "&reqclass=" + _reqclass
                                     + "&brand=" + _brand
                                     + "&element=" + nodeTab.Name;
                    string tabimage = LayUtil.GetAttribute(nodeTab, "tabimage");
                    if (tabimage != "")
                    {
                        tabitem.ImageUrl = tabimage;
                        tabitem.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(nodeTab, "tabimagetitle"));
                    }
                }
            }
            else if (_form == "change")
            {
                // Change forms do the same with four system fields.
                if (nodeTab.InnerText == "sys_change_description" || nodeTab.InnerText == "sys_change_impact" || nodeTab.InnerText == "sys_change_implementation" || nodeTab.InnerText == "sys_change_rollback")
                {
                    tabitem.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(nodeTab, "caption"));
                    tabLink.NavigateUrl = "FormEditSysField.aspx?form=" + _form
                                      + "&reqclass=" + _reqclass
                                      + "&brand=" + _brand
                                      + "&element=" + nodeTab.Name;

                }
                else
                {
                    tabitem.Text = LayUtil.RplTm(Application, nodeTab.InnerText);
                    tabLink.NavigateUrl = "FormEditBtnInTab.aspx?form=" + _form
                                     + "&reqclass=" + _reqclass
                                     + "&brand=" + _brand
                                     + "&element=" + nodeTab.Name;
                    string tabimage = LayUtil.GetAttribute(nodeTab, "tabimage");
                    if (tabimage != "")
                    {
                        tabitem.ImageUrl = tabimage;
                        tabitem.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(nodeTab, "tabimagetitle"));
                    }
                }
            }
            else if (_form == "solution" || _form =="endusersolution")
            {
                // On solution forms only the two system fields get text here; any other element
                // still becomes a tab, with no text set.
                if (nodeTab.InnerText == "sys_problemdesc" || nodeTab.InnerText == "sys_solutiondesc")
                {
                    tabitem.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(nodeTab, "caption"));
                    tabLink.NavigateUrl = "FormEditSysField.aspx?form=" + _form
                                      + "&reqclass=" + _reqclass
                                      + "&brand=" + _brand
                                      + "&element=" + nodeTab.Name;

                }
            }

            // Each tab keeps the element name in its alt text, whichever branch ran.
            tabitem.ImageAltText = nodeTab.Name;

            // Records the position before adding, e.g. keys "0" and "3" give entries "0"→"0" and
            // "1"→"3"; a skipped sys_button14 leaves no entry.
            this.htTabOrders[this.tab.Tabs.Count.ToString()] = i.ToString();
            this.tab.Tabs.Add(tabitem);
            i++; j++;
        }
    }
    /// <summary>
    /// Returns true only when a searchform is given and the column named strField in that form's
    /// data category has type DateTime; any other type, an unknown column or no searchform give
    /// false.
    /// </summary>
    public bool IsDataField(string strField)
    {
        string _form = LayUtil.GetQueryString(Request, "searchform");
        if (_form == "")
        { return false; }

        string strDataCategory = _form;
        // Two search forms read the columns of a different data category than their own name.
        if (_form == "enduserrequest")
        {
            strDataCategory = "request";
        }
        else if (_form == "searchselectenduser")
        {
            strDataCategory = "euser";
        }

        DataSet ds = DataDesignDA.GetTblCol(strDataCategory);
        // The first row whose ColName matches decides the result.
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            if (dr["ColName"].ToString() == strField)
            {
                if (dr["ColType"].ToString() == "DateTime")
                { return true; }
                else
                { return false; }
            }
        }
        return false;
    }
}
