/*
 * Renders a preview of a designed form for admins: it loads the form XML and turns its child
 * elements into live controls, namely rich-text editors, a sample tree and a tab strip. Page_Load
 * checks the admin login and then calls MyInit on every request, while InitCtrl sets the back
 * button's target only on the first load. MyInit sorts the XML children into htmlNodes, treeNode,
 * tabNode and the tab slot table, and then calls AddHtml. AddHtml builds the editors and tree, and
 * AddTabs turns the slot table into tab items in slot order. IsDataField separately checks whether
 * a search form column holds dates.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using System.Xml;

using Infragistics.WebUI.Misc;
using Infragistics.WebUI.UltraWebChart;

using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Layout;

using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ProviderControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.DataSourceControls;
using Infragistics.WebUI.WebDataInput;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.WebUI;
using Infragistics.Web.UI.MiscControls;

public class Admin_FormEditPrv : System.Web.UI.Page
{
    protected global::System.Web.UI.WebControls.PlaceHolder phHtml0;
    protected global::System.Web.UI.WebControls.PlaceHolder phHtml1;
    protected global::System.Web.UI.WebControls.PlaceHolder phHtml2;
    protected global::System.Web.UI.WebControls.PlaceHolder phHtml3;
    protected global::System.Web.UI.WebControls.PlaceHolder phHtml4;
    protected global::System.Web.UI.WebControls.PlaceHolder phTree;
    protected global::System.Web.UI.WebControls.PlaceHolder phTab;
    protected global::System.Web.UI.WebControls.ImageButton imgBack;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.HtmlControls.HtmlForm aspnetForm;

    /// <summary>
    /// Form definition loaded in MyInit; the children of its document element drive every control
    /// the page builds.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Holds HTML-editor elements that are not on a tab, keyed "0", "1", ... in document order, so
    /// AddHtml can pair key i with placeholder phHtml i.
    /// </summary>
    public Hashtable htmlNodes;
    /// <summary>
    /// Holds the last child element named "tree", or null when there is none; AddHtml builds the
    /// tree only when this is set.
    /// </summary>
    public XmlNode treeNode = null;
    /// <summary>
    /// Set when any child has ontab="true"; the tab strip is built only when this flag is true and
    /// tabNode is also set.
    /// </summary>
    public bool bTab = false;
    /// <summary>
    /// Holds the last child element named "tab"; it supplies the tab strip's size, caption and
    /// font.
    /// </summary>
    public XmlNode tabNode = null;
    public WebTab tab = null;
    /// <summary>
    /// Holds tab-bound elements keyed by their ontaborder string. By the end of MyInit, duplicates
    /// have been moved into free slots, so AddTabs can walk the keys "0", "1", ... upward.
    /// </summary>
    public Hashtable htTabNode = null;
    // new hashtable to assign tab orders
    public Hashtable htTabOrders = null;
    // store tab node with inv tab!=#
    public Hashtable htTabNodeWithInvIndex = null;
    /// <summary>
    /// Copied from the application value "appbackimg"; stays null when that value is missing or
    /// empty.
    /// </summary>
    public string strBackImg;

    new protected global::System.Web.Profile.DefaultProfile Profile
    {
        get { return (global::System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected global::ASP.global_asax ApplicationInstance
    {
        get
        {
            return (global::ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // The login check runs first. MyInit runs on postbacks too because dynamically added
        // controls must be recreated on each request for their state and events to be restored.
        // The back URL is set only once, and the button's view state keeps it.
        LayUtil.CheckLoginAdmin(Session, Response);
        MyInit();
        if (!IsPostBack)
        {
            InitCtrl();
        }
    }
    private void InitCtrl()
    {
        // The query keys are checked in this order, and the first non-empty one wins; a resultset
        // request leaves the back URL as it is. Example: ?form=x&reqclass=2&brand=b gives
        // FormDesigner.aspx?form=x&reqclass=2&brand=b.
        if (LayUtil.GetQueryString(Request, "resultset") != "")
        {
        }
        else if (LayUtil.GetQueryString(Request, "quickinfo") != "")
        {
            imgBack.PostBackUrl = "FormDesignerQuk.aspx?quickinfo=" + LayUtil.GetQueryString(Request, "quickinfo");
        }
        else if (LayUtil.GetQueryString(Request, "form") != "")
        {
            imgBack.PostBackUrl = "FormDesigner.aspx?form=" + LayUtil.GetQueryString(Request, "form") + "&reqclass=" + LayUtil.GetQueryString(Request, "reqclass") + "&brand=" + LayUtil.GetQueryString(Request, "brand");
        }
        else if (LayUtil.GetQueryString(Request, "searchform") != "")
        {
            imgBack.PostBackUrl = "FormDesignerSrch.aspx?searchform=" + LayUtil.GetQueryString(Request, "searchform");
        }
    }
    private void MyInit()
    {
        // Needs Session["User"] to be set, because calling ToString on a missing value throws.
        xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());

        if (Application["appbackimg"] != null && Application["appbackimg"].ToString() != "")
        {
            strBackImg = Application["appbackimg"].ToString();
            if (LayUtil.GetAttribute(xmlForm.DocumentElement, "backimg") != "")
                strBackImg = Application["appbackimg"].ToString();
        }
        
        htmlNodes = new Hashtable();
        htTabNode = new Hashtable();
        htTabNodeWithInvIndex= new Hashtable();
        int htCount = 0;
        string strTabOrder;
        
        // One child can land in several collections. With htmleditor="true" and ontab not "true"
        // it goes to htmlNodes; with ontab="true" it goes to the tab slots. The tree and tab
        // checks by element name run independently of both.
        foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
        {
            if (LayUtil.GetAttribute(node, "htmleditor") == "true" && LayUtil.GetAttribute(node, "ontab") != "true")
            {
                htmlNodes.Add(htmlNodes.Count.ToString(), node);
            }
            if (LayUtil.GetAttribute(node, "ontab") == "true")
            {
                bTab = true;
                strTabOrder = LayUtil.GetAttribute(node, "ontaborder");
                // A tab element without an ontaborder attribute never enters htTabNode, so it
                // produces no tab.
                if (strTabOrder != "")// assume key from 0 ~ tab counting
                {
                    // The first element to claim a slot keeps it; later elements with the same
                    // order get keys "1", "2", ... in the overflow table.
                    if( htTabNode[strTabOrder]==null)
                        htTabNode[strTabOrder] = node;
                    else
                    {// use another hashtable to store duplicate tab node, inverted with index 
                        htCount++;
                        htTabNodeWithInvIndex[htCount.ToString()] = node;
                    }
                }                   
            }
            if (node.Name == "tree")
            {
                treeNode = node;
            }
            if (node.Name == "tab")
            {
                tabNode = node;
            }
        }
        
        // Each duplicate moves into the lowest free slot from 0 to 99. Example: orders 0, 0, 2
        // give slots {0:A, 2:C} and overflow {1:B}; B then fills slot 1. With several duplicates,
        // placement follows Hashtable enumeration order, not document order. If slots 0 to 99 are
        // all taken, the duplicate is dropped.
        if (htCount > 0)
        {
            foreach (string itrkey in htTabNodeWithInvIndex.Keys)
            {
                // find a blank slot
                for (int j = 0; j < 100; j++)
                {
                    if (htTabNode[j.ToString()] == null)
                    {
                        htTabNode[j.ToString()] = htTabNodeWithInvIndex[itrkey];
                        break;
                    }
                }
            }
        }
       
        // Runs last, because it reads every collection filled above.
        AddHtml();
    }
    /// <summary>
    /// Builds the editors, tree and tab strip from the collections MyInit filled, adding each to
    /// its placeholder when that placeholder is found.
    /// </summary>
    private void AddHtml()
    {
        int i = 0;
        // Editor i goes into the placeholder named phHtml i; if no such placeholder exists, the
        // editor is created but never added to the page.
        for (; i < htmlNodes.Count; i++)
        {
            RadEditor redit = LayUtil.CreateHTMLEditor(this.Page, (XmlNode)htmlNodes[i.ToString()]);
            PlaceHolder ph = (PlaceHolder)aspnetForm.FindControl("phHtml" + i.ToString());
            if (ph != null)
            {
                ph.Controls.Add(redit);
                // For the endusersolution form the editors are shown disabled.
                if (LayUtil.GetQueryString(Request, "form") == "endusersolution")
                {
                    redit.Enabled = false; 
                }
            }
        }
        if (treeNode != null)
        {
            Infragistics.Web.UI.NavigationControls.WebDataTree tree = new Infragistics.Web.UI.NavigationControls.WebDataTree();
            // Width and height are passed straight from the tree element's attributes as Unit
            // strings, such as "300px" or "50%".
            tree.Width = new Unit(LayUtil.GetAttribute(treeNode, "width"));
            tree.Height   = new Unit(LayUtil.GetAttribute(treeNode, "height")); 
            tree.ID = "tree";
            // The tree gets 15 fixed nodes, labelled with the application's solution term plus
            // "Category 0" through "Category 14".
            for ( i = 0; i < 15; i++)
            {
                Infragistics.Web.UI.NavigationControls.DataTreeNode node = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
                node.Text = Application["appsolutionterm"] + " Category " + i.ToString();
                tree.Nodes.Add(node);
            }
            PlaceHolder ph = (PlaceHolder)aspnetForm.FindControl("phTree");
            if (ph != null)
            {
                ph.Controls.Add(tree);
            }
        }
        if (bTab && tabNode != null)
        {
            tab = new WebTab();
            // new solution tab size

            string strTabSize = LayUtil.GetQueryString(Request, "ele_tabsize");
            string strTabWidth = "";
            string strTabHeight = "";
            // The "ele_tabsize" query value has the form "width,height", so "400,300" gives width
            // "400" and height "300". When it is absent, the tab element's width and height
            // attributes are used.
            if (strTabSize != "")
            {
                 strTabWidth = strTabSize.Substring(0, strTabSize.IndexOf(","));
                 strTabHeight = strTabSize.Substring(strTabSize.IndexOf(",") + 1);
            }
            else
            {
                strTabWidth = LayUtil.GetAttribute(tabNode, "width");
                strTabHeight = LayUtil.GetAttribute(tabNode, "height");
            }
            // Numeric values get a px suffix; anything else, including an empty value, falls back
            // to 200px wide and 100px high.
            if( LayUtil.IsNumeric(strTabWidth))
                tab.Width = new Unit(strTabWidth + "px");
            else
                tab.Width = new Unit("200px");
            if (LayUtil.IsNumeric(strTabHeight))
                tab.Height = new Unit(strTabHeight + "px");
            else
                tab.Height = new Unit("100px");
            tab.ToolTip = LayUtil.GetAttribute(tabNode, "caption");
            tab.Font.Name  = LayUtil.GetAttribute(tabNode, "font-family");
            // font-size is read as a number of pixels, so "12" becomes 12px.
            tab.Font.Size  = new FontUnit(LayUtil.GetAttribute(tabNode, "font-size") + "px");

            tab.ID = "tab";
            tab.EnableOverlappingTabs = true;
            tab.TabMoving.Enabled = false;

            // The tab strip must exist before this call, because AddTabs appends items to tab.Tabs
            // and records their indexes.
            AddTabs();

            Infragistics.WebUI.WebResizingExtender ext = new Infragistics.WebUI.WebResizingExtender();
            // The extender finds the strip by its ID "tab", so this value must match the ID set
            // above.
            ext.TargetControlID = "tab";

            PlaceHolder ph = (PlaceHolder)aspnetForm.FindControl("phTab");
            if (ph != null)
            {
                ph.Controls.Add(tab);
                ph.Controls.Add(ext);
                // Focus needs the tab on the page, with its ID.
                if( LayUtil.GetAttribute(tabNode, "tabindex") == "1")
                    tab.Focus();
            }
        }
    }
    /// <summary>
    /// Returns true only when the current search form's table has a column named strField whose
    /// ColType is "DateTime". It returns false for an empty searchform, a missing column or any
    /// other type. enduserrequest maps to the table type request, searchselectenduser maps to
    /// euser, and any other name is used unchanged.
    /// </summary>
    public bool IsDataField(string strField)
    {
        string strForm = LayUtil.GetQueryString(Request, "searchform");
        if (strForm == "")
            return false;
        
            string strType = strForm;
            if (strForm == "enduserrequest")
            {
                strType = "request";
            }
            else if(strForm == "searchselectenduser")
            {
                strType = "euser";
            }
            DataSet ds = DataDesignDA.GetTblCol(strType);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (dr["ColName"].ToString() == strField)
                {
                    if (dr["ColType"].ToString() == "DateTime")
                        return true;

                    return false;
                }
            }
            return false;
    }

    // add tabs to control
    private void AddTabs() 
    { 
        // Walks the slot keys "0", "1", ... upward and skips empty slots. ctCount counts the
        // entries used up, so the walk stops right after the last occupied slot; the byte counter
        // also stops it at 255.
        int ctCount = 0 ; 
        byte tabOrder = 0; // use a tab order    
        htTabOrders = new Hashtable();//check asign order if exist in design xml 
        while (ctCount < htTabNode.Count && tabOrder < 255)
        {
            // not every value in the collection are set
            if (htTabNode[tabOrder.ToString()]== null)
            {
                tabOrder++;
                continue;
            }
            XmlNode node = (XmlNode)htTabNode[tabOrder.ToString()] ;
            {
                ContentTabItem item = new ContentTabItem();
                HyperLink linkbutton = new HyperLink() ;

                string strForm = LayUtil.GetQueryString(Request, "form");
                string strReqClass = LayUtil.GetQueryString(Request, "reqclass");
                string strBrand = LayUtil.GetQueryString(Request, "brand");

                // For request, problem and change forms, elements whose inner text names a system
                // description field take their label from the caption and link to
                // FormEditSysField.aspx. Every other element is labelled with its inner text,
                // links to FormEditBtnInTab.aspx and may carry an image with a tooltip.
                if (strForm == "userrequest" || strForm == "userspawnedrequest" || strForm == "enduserrequest")
                {
                    if (node.InnerText == "sys_problemdesc" || node.InnerText == "sys_solutiondesc")
                    {
                        item.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "caption"));
                        linkbutton.NavigateUrl = "FormEditSysField.aspx?form=" + strForm + "&reqclass=" + strReqClass + "&brand=" + strBrand + "&element=" + node.Name;
                    }
                    else
                    {
                        // sys_button14 is left out unless the setting "apprpclevel" is "true". The
                        // skipped slot still counts toward ctCount, so the loop's end check stays
                        // correct.
                        if (node.Name == "sys_button14")
                        {
                            if (SysDA.GetSettingValue("apprpclevel", Application) != "true") 
                            {
                                tabOrder++;
                                ctCount++;
                                continue;
                            }
                        }
                        item.Text = LayUtil.RplTm(Application, node.InnerText);
                        linkbutton.NavigateUrl = "FormEditBtnInTab.aspx?form=" + strForm + "&reqclass=" + strReqClass + "&brand=" + strBrand + "&element=" + node.Name;

                        string strImageURL = LayUtil.GetAttribute(node, "tabimage");
                        if (strImageURL != "")
                        {
                            item.ImageUrl = strImageURL;
                            item.ToolTip  = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "tabimagetitle"));
                        }
                    }
                }
                else if (strForm == "problem") 
                {
                    if (node.InnerText == "sys_problem_description" || node.InnerText == "sys_problem_cause" || node.InnerText == "sys_problem_solution")
                    {
                        item.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "caption")); 
                        linkbutton.NavigateUrl = "FormEditSysField.aspx?form=" + strForm + "&reqclass=" + strReqClass + "&brand=" + strBrand + "&element=" + node.Name;
                    }
                    else
                    {
                        item.Text = LayUtil.RplTm(Application, node.InnerText);
                        linkbutton.NavigateUrl = "FormEditBtnInTab.aspx?form=" + strForm + "&reqclass=" + strReqClass + "&brand=" + strBrand + "&element=" + node.Name;
                        string strImageURL = LayUtil.GetAttribute(node, "tabimage");
                        if (strImageURL != "")
                        {
                            item.ImageUrl = strImageURL;
                            item.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "tabimagetitle"));
                        }
                    }
                }
                else if (strForm == "change")
                {
                    if (node.InnerText == "sys_change_description" || node.InnerText == "sys_change_impact" || node.InnerText == "sys_change_implementation" || node.InnerText == "sys_change_rollback")
                    {
                        item.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "caption"));
                        linkbutton.NavigateUrl = "FormEditSysField.aspx?form=" + strForm + "&reqclass=" + strReqClass + "&brand=" + strBrand + "&element=" + node.Name;
                    }
                    else
                    {
                        item.Text = LayUtil.RplTm(Application, node.InnerText);
                        linkbutton.NavigateUrl = "FormEditBtnInTab.aspx?form=" + strForm + "&reqclass=" + strReqClass + "&brand=" + strBrand + "&element=" + node.Name;
                        string strImageURL = LayUtil.GetAttribute(node, "tabimage");
                        if (strImageURL != "")
                        {
                            item.ImageUrl = strImageURL;
                            item.ToolTip = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "tabimagetitle"));
                        }
                    }
                }
                else if (strForm == "solution" ||strForm == "endusersolution")
                {
                    // For solution forms only the two description elements get text and a link;
                    // every other element still becomes a tab item, with no text set here.
                    if (node.InnerText == "sys_problemdesc" || node.InnerText == "sys_solutiondesc")
                    {
                        item.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "caption"));
                        linkbutton.NavigateUrl = "FormEditSysField.aspx?form=" + strForm + "&reqclass=" + strReqClass + "&brand=" + strBrand + "&element=" + node.Name;
                    }
                }
                // Every item carries its element name as ImageAltText.
                item.ImageAltText = node.Name;

                // The slot is recorded before the item is added, so the key equals the item's
                // index once it is in tab.Tabs.
                htTabOrders[tab.Tabs.Count.ToString()] = tabOrder.ToString();
                tab.Tabs.Add(item);
                tabOrder++;
                ctCount++;
            }
            
        }
    }
}
