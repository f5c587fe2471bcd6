/*
 * Lets a user pick affected assets by dragging them from a tree of groups and assets into a
 * destination list box. The list starts with items passed as pipe-separated seltext and selval
 * query strings, and assets with those names are left out of the tree. LoadAssetTree builds root
 * groups (domains or locations, depending on AssetDA.bDomain) and recurses through LoadSubTree,
 * LoadGrpGrp and LoadGrpAsset. When the user's record restricts site access, Init fills site and
 * company tables that filter the top levels. These tables and htItem are plain fields, so they
 * exist only in the request that builds them, and the drop handler rebuilds them before loading
 * assets.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Telerik.Web.UI;
using System.Collections;

using System.Data.SqlClient;

public class SelAssetAffected : System.Web.UI.Page
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lbTTL;
    protected System.Web.UI.WebControls.Label Label1;
    protected Telerik.Web.UI.RadTreeView treeAsset;
    protected Telerik.Web.UI.RadListBox RadListBoxDestination;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Set to false by Init when the user's sys_assetaccesssite is "0"; while true, the top levels
    /// of the tree are filtered by site and company.
    /// </summary>
    public bool bResSite = true;

    /// <summary>
    /// Values 0 to 3 follow declaration order and are cast from the asset's stock status to choose
    /// an icon suffix.
    /// </summary>
    public enum STOCKSTATUS
    {
        stock,
        inuse,
        pendingdisposal,
        disposed
    }
    DataRow drUser;

    public bool bRefresh;

    public Hashtable htAssetType;
    /// <summary>
    /// Used as sets: a key mapped to "true" means allowed, or already selected in the case of
    /// htItem.
    /// </summary>
    public Hashtable htUserSite;
    public Hashtable htUserCompany;
    public Hashtable htItem;
    /// <summary>
    /// Set from the setting appcompanylevel; when true, root groups are matched against company
    /// names and sites sit one level below them.
    /// </summary>
    public bool bCom;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["EUserAsstAffect"] == "EUserSelAsstAffected")
        {
            LayUtil.CheckLoginEUser(Session, Response);
        }
        else
        {
            LayUtil.CheckLoginUser(Session, Response);
        }


        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            bCom = true;
        }
        // The tree and list are built only on the first request.
        if (!IsPostBack)
        {
            LoadItems();
            LayUtil.SetFont(this.form1, Application);
        }

    }

    /// <summary>
    /// Needs at least one row for the user, because the restriction flag is read from the first
    /// row. Each row adds its sys_siteid to htUserSite and the company name for that site to
    /// htUserCompany. Later checks look these up by group name or by a "Company/Site" path.
    /// </summary>
    public void Init()
    {
        DataSet ds = UserDA.GetUserInfoAndSite(Session["User"].ToString());
        if (ds.Tables[0].Rows[0]["sys_assetaccesssite"].ToString() == "0")
        {
            bResSite = false;
        }
        if (bResSite)
        {
            htUserSite = new Hashtable();

            htUserCompany = new Hashtable();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                htUserSite[dr["sys_siteid"].ToString()] = "true";
                String strComName = UserDA.GetComNameFrmSiteId(dr["sys_siteid"].ToString());
                if (htUserCompany[strComName] == null)
                {
                    htUserCompany[strComName] = "true";
                }
            }
        }
    }

    public void LoadItems()
    {
        ViewState["seltext"] = LayUtil.GetQueryString(Request, "seltext");
        ViewState["selval"] = LayUtil.GetQueryString(Request, "selval");
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");

        htItem = new Hashtable();
        // Texts and values are paired by index and empty values are skipped; for example seltext
        // "PC1|PC2" with selval "7|9" gives two items. This relies on seltext having an entry for
        // each non-empty value.
        string[] selText = ViewState["seltext"].ToString().Split('|');

        string[] selVal = ViewState["selval"].ToString().Split('|');

        for (int i = 0; i < selVal.Length; i++)
        {
            if (selVal[i] != "")
            {
                RadListBoxItem item = new RadListBoxItem(selText[i], selVal[i]);
                RadListBoxDestination.Items.Add(item);
                htItem[selText[i]] = "true";
            }
        }

        // The tree is loaded after htItem is filled so already chosen assets are hidden.
        LoadAssetTree();
    }

    private void LoadAssetTree()
    {
        treeAsset.Nodes.Clear();
        // Init runs before any group is read so the site and company tables exist for filtering.
        Init();

        // Parent value "0" fetches the root groups.
        DataSet dsMain = AssetDA.GetGroups(AssetDA.bDomain, "0");
        if (dsMain != null && dsMain.Tables.Count > 0 && dsMain.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in dsMain.Tables[0].Rows)
            {
                // With companies on and access restricted, roots not in the user's company table
                // are skipped.
                if (bCom && bResSite && htUserCompany[dr["_NAME"].ToString()] == null)
                {
                    continue;
                }
                RadTreeNode node = new RadTreeNode();
                node.Text = dr["_NAME"].ToString();
                if (AssetDA.bDomain)
                {
                    node.Value = "Domain" + dr["_DOMAINID"].ToString();// _DOMAINID or _LOCATIONID
                    node.ImageUrl = "~/Application_Images/AWIcons/domain16.png";
                }
                else
                {
                    node.Value = "Domain" + dr["_LOCATIONID"].ToString();// _DOMAINID or _LOCATIONID
                    node.ImageUrl = "~/Application_Images/AWIcons/location_16.png";
                }

                NodeInfo customerInfo = new NodeInfo();
                if (AssetDA.bDomain)
                {
                    customerInfo.strNodeID = dr["_DOMAINID"].ToString();
                }
                else
                {
                    customerInfo.strNodeID = dr["_LOCATIONID"].ToString();
                }
                customerInfo.nodeType = NodeInfo.NODETYPE.node;
                // This plain id replaces the "Domain" value set above, and child groups and assets
                // are fetched with it.
                node.Value = customerInfo.strNodeID;
                // The NodeInfo type tells LoadSubTree whether the node can have child groups and
                // assets.
                node.DataItem = customerInfo;

                treeAsset.Nodes.Add(node);
                node.Expanded = true;

                LoadSubTree(node);
            }
        }
    }

    /// <summary>
    /// Only group nodes are expanded; asset nodes also pass through here but load nothing, which
    /// ends the recursion.
    /// </summary>
    private void LoadSubTree(RadTreeNode pNode)
    {
        NodeInfo pNodeInfo = (NodeInfo)pNode.DataItem;
        if (pNodeInfo.nodeType == NodeInfo.NODETYPE.node)
        {
            LoadGrpGrp(pNode);
            LoadGrpAsset(pNode);
        }
    }

    private void LoadGrpGrp(RadTreeNode pNode)
    {
        // With access restricted and viewassetinsubloc empty or "enduser", site nodes get no child
        // groups: level 1 under companies, level 0 without them. Their assets are still listed.
        if (bResSite)
        {
            if (SysDA.GetSettingValue("viewassetinsubloc", Application) == "" || SysDA.GetSettingValue("viewassetinsubloc", Application) == "enduser")
            {
                if (bCom && pNode.Level == 1 || !bCom && pNode.Level == 0)
                {
                    return;
                }
            }
        }

        DataSet ds = AssetDA.GetGroups(AssetDA.bDomain, pNode.Value);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Only children of a root are filtered: by name without companies, or by path with
                // them, so root "CompA" and child "Site1" are checked as "CompA/Site1". Deeper
                // groups are not checked again.
                if (!bCom)
                {
                    if (pNode.ParentNode == null && bResSite)
                    {
                        String strSiteName = dr["_NAME"].ToString();
                        if (htUserSite[strSiteName] == null)
                        {
                            continue;
                        }
                    }
                }
                else
                {
                    if (pNode.ParentNode == null && bResSite)
                    {
                        String strLocation = pNode.Text + @"/" + dr["_NAME"].ToString();
                        if (htUserSite[strLocation] == null)
                        {
                            continue;
                        }
                    }
                }

                RadTreeNode node = new RadTreeNode();
                node.Text = dr["_NAME"].ToString();
                if (AssetDA.bDomain)
                {
                    node.Value = "Domain" + dr["_DOMAINID"].ToString();// _DOMAINID or _LOCATIONID
                    node.ImageUrl = "~/Application_Images/AWIcons/domain16.png";
                }
                else
                {
                    node.Value = "Domain" + dr["_LOCATIONID"].ToString();// _DOMAINID or _LOCATIONID
                    node.ImageUrl = "~/Application_Images/AWIcons/location_16.png";
                }

                NodeInfo customerInfo = new NodeInfo();
                if (AssetDA.bDomain)
                {
                    customerInfo.strNodeID = dr["_DOMAINID"].ToString();
                }
                else
                {
                    customerInfo.strNodeID = dr["_LOCATIONID"].ToString();
                }
                node.Value = customerInfo.strNodeID;
                customerInfo.nodeType = NodeInfo.NODETYPE.node;
                node.DataItem = customerInfo;
                pNode.Nodes.Add(node);

                LoadSubTree(node);
            }
        }
    }

    private void LoadGrpAsset(RadTreeNode pNode)
    {
        DataSet ds = AssetDA.GetAssets(AssetDA.bDomain, pNode.Value);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                AssetObj obj = new AssetObj(dr);
                // The match uses the asset name because htItem is keyed by list text.
                if (htItem[obj._name] == null)  // hide asset that is already in the destination list
                {
                    if (bResSite)
                    {
                        if (!bCom)
                        {
                            // Without companies, assets directly under a root are checked against
                            // the site taken from their full location.
                            if (pNode.ParentNode == null)
                            {
                                String strSiteName = GetSiteFrmLoc(obj._fullLocation);
                                if (htUserSite[strSiteName] == null)
                                {
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            // With companies on, no assets are listed directly under a company
                            // root. Assets under a site are checked against "Company/Site".
                            if (pNode.ParentNode == null)
                            {
                                continue;
                            }
                            else if (pNode.ParentNode.ParentNode == null)
                            {
                                String strLocation = pNode.ParentNode.Text + @"/" + pNode.Text;
                                if (htUserSite[strLocation] == null)
                                {
                                    continue;
                                }
                            }
                        }
                    }
                    CreateAssetMainNode(pNode, obj);
                }
            }
        }
    }

    /// <summary>
    /// Backslashes become slashes before splitting; for example "\Root\Site\Room" splits into "",
    /// "Root", "Site", "Room" and gives "Root/Site", while a path with at most two parts is
    /// returned whole.
    /// </summary>
    private String GetSiteFrmLoc(String strLoc)
    {
        String strReturn = strLoc.Replace('\\', '/');
        String[] split = strReturn.Split('/');
        if (split.Length <= 2)
        {
            return (strReturn);
        }
        else
        {
            return (split[1] + "/" + split[2]);
        }
    }

    private void CreateAssetMainNode(RadTreeNode pNode, AssetObj obj)
    {
        RadTreeNode nodeA = new RadTreeNode();

        nodeA.Text = obj._name;
        nodeA.Value = nodeA.Text + "|" + obj._assetID;
        string strIcon = obj._icon;

        // Only these four icons have stock-status variants; for example "server.png" in stock
        // becomes "server_stock.png", while in use keeps "server.png". A status outside the enum
        // matches no case and leaves the suffix empty.
        if (strIcon == "computer.png" || strIcon == "laptop.png" || strIcon == "domaincontroller.png" || strIcon == "server.png")
        {
            string strSuffix = "";
            SelAssetAffected.STOCKSTATUS s = (SelAssetAffected.STOCKSTATUS)obj._stockStatus;
            switch (s)
            {
                case SelAssetAffected.STOCKSTATUS.disposed:
                    strSuffix = "_disposed";
                    break;
                case SelAssetAffected.STOCKSTATUS.pendingdisposal:
                    strSuffix = "_pending";
                    break;
                case SelAssetAffected.STOCKSTATUS.stock:
                    strSuffix = "_stock";
                    break;
            }
            // The last four characters, ".png", are cut off before the suffix is added.
            strIcon = strIcon.Substring(0, strIcon.Length - 4) + strSuffix + ".png";

            DateTime t = obj._lastAudit;
            // Only an in-use computer, whose icon is still "computer.png", with no audit date
            // becomes "computer_notaudited.png".
            if (t == DateTime.MinValue && s == STOCKSTATUS.inuse && strIcon == "computer.png")
            {
                strIcon = strIcon.Substring(0, strIcon.Length - 4) + "_notaudited.png";
            }
        }
        
        // Every asset node ends with the value "asset"; its id is kept in NodeInfo.strNodeID.
        nodeA.Value = "asset";
        nodeA.ImageUrl = "~/Application_Images/AWIcons/" + strIcon;

        NodeInfo assetInfo = new NodeInfo();
        assetInfo.strNodeID = obj._assetID.ToString();
        assetInfo.nodeType = NodeInfo.NODETYPE.asset;
        assetInfo.assetSubType = NodeInfo.ASSETSUBTYPE.main;
        assetInfo.asset = obj;
        nodeA.DataItem = assetInfo;

        pNode.Nodes.Add(nodeA);

        LoadSubTree(nodeA);
    }

    protected void treeAsset_NodeDrop(object sender, RadTreeNodeDragDropEventArgs e)
    {
        // When nodes are dropped on the list box and an item is selected, they are inserted after
        // it in drag order; x keeps that order, so with index 2 selected three nodes go to 3, 4
        // and 5. With no selection they are appended. Each node is removed from the tree.
        if (e.HtmlElementID == RadListBoxDestination.ClientID)
        {
            int x = 0;
            foreach (RadTreeNode sourceNode in e.DraggedNodes)
            {
                RadListBoxItem item = new RadListBoxItem();
                item.Text = sourceNode.Text;
                item.Value = sourceNode.Value;
                if (RadListBoxDestination.SelectedIndex > -1)
                {
                    RadListBoxDestination.Items.Insert(RadListBoxDestination.SelectedIndex + x + 1, item);
                }
                else
                {
                    RadListBoxDestination.Items.Add(item);
                }

                sourceNode.Remove();
                x = x + 1;

            }
        }
        else
        {
            // A drop anywhere else moves the nodes under the target node.
            foreach (RadTreeNode sourceNode in e.DraggedNodes)
            {
                sourceNode.Remove();
                e.DestDragNode.Nodes.Add(sourceNode);//target node of drop
            }
        }
    }

    protected void RadListBoxDestination_ItemDropped(object sender, RadListBoxDroppedEventArgs e)
    {
        // Items dropped on the tree go under the selected node; nothing happens without a selected
        // node.
        if (e.HtmlElementID == treeAsset.ClientID && treeAsset.SelectedNode != null)
        {
            foreach (RadListBoxItem sourceItem in e.SourceDragItems)
            {

                RadTreeNode node = new RadTreeNode(sourceItem.Text);
                treeAsset.SelectedNode.Nodes.Add(node);

                node.Value = sourceItem.Value;

                // A numeric value is treated as a group id, and that group's assets are loaded
                // under the new node.
                if (LayUtil.IsNumeric(sourceItem.Value))
                {
                    Init();
                    // On a postback htItem is not yet built, so it is rebuilt from the list's
                    // current texts to hide assets that are still selected.
                    if (htItem == null)
                    {
                        htItem = new Hashtable();
                        foreach (RadListBoxItem listItem in RadListBoxDestination.Items)
                        {
                            htItem[listItem.Text] = "true";
                        }
                    }
                    LoadGrpAsset(node);
                }


                // The item leaves the list once it has been placed in the tree.
                sourceItem.Remove();
            }
        }
    }
}
