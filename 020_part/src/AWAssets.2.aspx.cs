/*
 * Builds a lazily expanded asset tree in a RadTreeView and offers a form that creates a sample
 * database when none is configured. Every node's Value is a generated key, and two hashtables kept
 * in session map that key to a NodeInfo (htDataItem) and to a pipe-separated path string (htKey),
 * so later requests can tell what a node stands for. Group nodes are loaded recursively down to
 * their assets. Asset nodes get category, audited-data and file-system children either straight
 * away on a postback or when expanded. When the user is limited to certain sites, the sets filled
 * by LoadSetting filter the groups and assets shown; the import button creates a database, runs a
 * script split at GO lines, saves the settings and rebuilds the tree.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Security.Principal;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Hosting;

using Telerik.Web.UI;



public partial class AWAssets : System.Web.UI.Page
{
    /// <summary>
    /// Cache of asset type id to parent type id, both as strings, filled on the first
    /// GetAssetParentType call. It is not stored in session, so each request builds it again.
    /// </summary>
    public Hashtable htAssetType;

    /// <summary>
    /// Keys are the user's sys_siteid values. LoadGrpGrp and LoadGrpAsset compare them with group
    /// names or "Parent/Child" strings. Created only when bResSite is true, so it is null
    /// otherwise.
    /// </summary>
    public Hashtable htUserSite;
    /// <summary>
    /// Company names resolved from the user's site ids. LoadAssetTree checks root group names
    /// against them when both bCom and bResSite are true.
    /// </summary>
    public Hashtable htUserCompany;
    /// <summary>
    /// Set to false when the user's sys_assetaccesssite column is "0"; while true, every group and
    /// asset loader applies the site filters.
    /// </summary>
    public bool bResSite = true;

    /// <summary>
    /// Node key to NodeInfo. Saved as Session["AssetsTreeDataItem"] so the expand handler can look
    /// up a node built in an earlier request.
    /// </summary>
    public Hashtable htDataItem;
    /// <summary>
    /// Node key to a path string. Sub-node creators extend the parent's path with "|" segments, and
    /// AddCategory and AddFileSystem build item keys from it. Saved as Session["AssetsTreeKey"].
    /// </summary>
    public Hashtable htKey;

    /// <summary>
    /// Set again on every request from the appcompanylevel setting. When true the roots are
    /// companies, which moves the Level and ParentNode checks in the filters down by one tree
    /// level.
    /// </summary>
    public bool bCom = false;

    /// <summary>
    /// CreateAssetMainNode uses this to pick an icon suffix; inuse adds none.
    /// </summary>
    public enum STOCKSTATUS
    {
        stock = 0,
        inuse = 1,
        pendingdisposal = 2,
        disposed = 3
    }

    /// <summary>
    /// Order matters: LoadSetting runs on every request so the filters exist for expand events,
    /// InitCtrl builds the tree only on the first request, and the hashtables are then taken from
    /// session for the handlers that follow.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        // Only the exact string "true" turns on the company level.
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            bCom = true;
        }

        LoadSetting();
        
        if (!IsPostBack)
        {
            InitCtrl();

            LayUtil.SetFont(form1, Application);
        }
        // On a first request InitCtrl has just stored fresh tables, so these lines read back the
        // same objects. A missing entry gives an empty table.
        if (Session["AssetsTreeDataItem"] == null)
        {
            htDataItem = new Hashtable();
        }
        else
        {
            htDataItem = (Hashtable)Session["AssetsTreeDataItem"];
        }
        if (Session["AssetsTreeKey"] == null)
        {
            htKey = new Hashtable();
        }
        else
        {
            htKey = (Hashtable)Session["AssetsTreeKey"];
        }
    }

    /// <summary>
    /// Reads one row per site of the current user. It needs Session["User"] and at least one row,
    /// because Rows[0] decides whether site filtering applies.
    /// </summary>
    private void LoadSetting()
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

            // Each row adds its site id. The company of each site is looked up, and each company
            // name is stored once.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                htUserSite[row["sys_siteid"].ToString()] = "true";

                string strComName = UserDA.GetComNameFrmSiteId(row["sys_siteid"].ToString());
                if (htUserCompany[strComName] == null)
                {
                    htUserCompany[strComName] = "true";
                }

            }
        }


    }    
    /// <summary>
    /// Runs only on the first request. It hides both dialogs, then either shows the database form
    /// or rebuilds the tree.
    /// </summary>
    private void InitCtrl()
    {
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        // If the feature setting is not exactly "true", the response ends here and nothing else is
        // rendered.
        if (SysDA.GetSettingValue("appawenabled", Application) != "true")
        {
            Response.End();
            return;
        }

        string strAWDBPath = SysDA.GetSettingValue("appawdbpath", Application);
        string strAWDBName = SysDA.GetSettingValue("appawdbname", Application);
        // If either the server or the database name setting is empty, the import form is shown
        // instead of the tree. It is prefilled with the application's own server and user id.
        if (strAWDBPath == "" || strAWDBName == "")
        {
            pnlNoDbInfo.Visible = true;
            tbDBServer.Text = Application["appodbc"].ToString();
            tbUser.Text = Application["appdbuid"].ToString();


            // Administrators get the texts with the two hyperlinks shown after them; other roles
            // get the menu path spelled out in the text and the links hidden.
            if (Session["Role"].ToString() == "administrator")
            {
                lbLinkAdmin1.Text = "If you already use AuditWizard you can connect to your own AuditWizard database. Go to ";
                hlLinkAdmin1.Visible = true;
                lbLinkAdmin2.Text = "If you do not wish to use Assets, you can disable this tab from appearing by turning off assets in the ";
                hlLinkAdmin2.Visible = true;
            }
            else
            {
                lbLinkAdmin1.Text = "If you already use AuditWizard you can connect to your own AuditWizard database. Go to Administration > System Settings > AuditWizard.";
                hlLinkAdmin1.Visible = false;
                lbLinkAdmin2.Text = "If you do not wish to use Assets, you can disable this tab from appearing by turning off assets in the Administration > System Settings > AuditWizard > Asset Tab Enabled.";
                hlLinkAdmin2.Visible = false;
            }
        }
        else
        {
            // Old session tables are dropped so that keys from an earlier visit do not mix with
            // the ones built now.
            if (Session["AssetsTreeDataItem"] != null)
            {
                Session.Remove("AssetsTreeDataItem");
            }
            if (Session["AssetsTreeKey"] != null)
            {
                Session.Remove("AssetsTreeKey");
            }
            htDataItem = new Hashtable();
            htKey = new Hashtable();
            LoadAssetTree();
            Session["AssetsTreeDataItem"] = htDataItem;
            Session["AssetsTreeKey"] = htKey;
        }
    }

    /// <summary>
    /// Builds the root level from the groups whose parent is "0". AssetDA.bDomain picks domain or
    /// location columns for ids, icons and links. Each root is expanded and filled through
    /// LoadSubTree, which recurses through all subgroups and their assets.
    /// </summary>
    private void LoadAssetTree()
    {
        treeAsset.Nodes.Clear();

        DataSet ds = AssetDA.GetGroups(AssetDA.bDomain, "0");
        if (ds != null)
        {
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                RadTreeNode treeNode;
                string key;
                NodeInfo nodeInfo;

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // With both company level and site filtering, root rows are companies, and any
                    // name missing from htUserCompany is skipped.
                    if (bCom && bResSite)
                    {
                        string strCompany = row["_NAME"].ToString();
                        if (htUserCompany[strCompany] == null)
                        {
                            continue;
                        }
                    }
                    // The no-site label is hidden as soon as one root passes the filter; if none
                    // passes, it keeps its markup state.
                    lbNoSite.Visible = false;

                    treeNode = new RadTreeNode();
                    treeNode.Text = row["_NAME"].ToString();

                    // The key is the node text followed by the current tick count; for example
                    // "Sales" with ticks 6380000000000 gives "Sales6380000000000".
                    key = treeNode.Text + DateTime.Now.Ticks.ToString();
                    if (AssetDA.bDomain)
                    {
                        // Group paths always start with "Domain", whichever id column bDomain
                        // selects.
                        htKey[key] = "Domain" + row["_DOMAINID"].ToString();
                        treeNode.ImageUrl = "~/Application_Images/AWIcons/domain16.png";
                    }
                    else
                    {
                        htKey[key] = "Domain" + row["_LOCATIONID"].ToString();
                        treeNode.ImageUrl = "~/Application_Images/AWIcons/location_16.png";
                    }

                    // DataRow lookup by name falls back to a case-insensitive match, so
                    // "_LocationID" reaches the same column as "_LOCATIONID" above.
                    treeNode.NavigateUrl = "AWGrpInfo.aspx?AssetGroup=" + (AssetDA.bDomain ? row["_DOMAINID"] : row["_LocationID"]);
                    treeNode.Target = "AssetInfo";

                    nodeInfo = new NodeInfo();
                    if (AssetDA.bDomain)
                    {
                        nodeInfo.strNodeID = row["_DOMAINID"].ToString();
                    }
                    else
                    {
                        nodeInfo.strNodeID = row["_LOCATIONID"].ToString();
                    }
                    nodeInfo.nodeType = NodeInfo.NODETYPE.nodeGroup;

                    treeNode.Value = key;
                    htDataItem[key] = nodeInfo;

                    // The same table objects are assigned again, so session keeps pointing at the
                    // tables being filled.
                    Session["AssetsTreeDataItem"] = htDataItem;
                    Session["AssetsTreeKey"] = htKey;

                    treeAsset.Nodes.Add(treeNode);
                    // Only root nodes are set as expanded; nested groups keep the default state.
                    treeNode.Expanded = true;

                    LoadSubTree(treeNode);
                }

            }
        }
    }

    /// <summary>
    /// Fills a node from its NodeInfo. Group nodes always get subgroups first and then assets, so
    /// group loading recurses through the whole hierarchy. Asset nodes are filled only on a
    /// postback. On the first request their children wait for expansion; after the import button
    /// they are built at once, recursively through child assets.
    /// </summary>
    private void LoadSubTree(RadTreeNode pNode)
    {
        NodeInfo ni = (NodeInfo)htDataItem[pNode.Value];
        if (ni.nodeType == NodeInfo.NODETYPE.nodeGroup)
        {
            LoadGrpGrp(pNode);

            LoadGrpAsset(pNode);
        }
        else if (ni.nodeType == NodeInfo.NODETYPE.nodeAsset)
        {
            if (IsPostBack)
            {
                if (ni.assetSubType == NodeInfo.ASSETSUBTYPE.assetSubAsset)
                {
                    LoadAssetAsset(pNode);
                }
                else if (ni.assetSubType == NodeInfo.ASSETSUBTYPE.assetAudit ||
                         ni.assetSubType == NodeInfo.ASSETSUBTYPE.assetHardware ||
                         ni.assetSubType == NodeInfo.ASSETSUBTYPE.assetInternet)
                {
                    LoadAssetAudit(pNode);
                }
                else if (ni.assetSubType == NodeInfo.ASSETSUBTYPE.assetFileSystem)
                {
                    LoadAssetFileSystem(pNode);
                }
            }
        }
    }

    /// <summary>
    /// Adds an "&lt;All Assets&gt;" child, with the brackets HTML-escaped, that copies the parent's
    /// id. LoadSubTree has no branch for nodeAllAsset, so the call at the end adds nothing.
    /// </summary>
    private void LoadGrpAllAsset(RadTreeNode pNode)
    {
        NodeInfo ni = (NodeInfo)htDataItem[pNode.Value];

        RadTreeNode treeNode = new RadTreeNode();
        treeNode.Text = "&lt;All Assets&gt;";

        string key = treeNode.Text + DateTime.Now.Ticks.ToString();
        htKey[key] = "&lt;All Assets&gt;" + ni.strNodeID;
        treeNode.ImageUrl = "~/Application_Images/AWIcons/allassets_16.png";
        
        NodeInfo nodeInfo = new NodeInfo();
        nodeInfo.strNodeID = ni.strNodeID;
        nodeInfo.nodeType = NodeInfo.NODETYPE.nodeAllAsset;
        nodeInfo.allassetSubType = NodeInfo.ALLASSETSUBTYPE.allAsset;

        treeNode.Value = key;
        htDataItem[key] = nodeInfo;

        Session["AssetsTreeDataItem"] = htDataItem;
        Session["AssetsTreeKey"] = htKey;

        pNode.Nodes.Add(treeNode);

        LoadSubTree(treeNode);
    }

    /// <summary>
    /// Adds child groups of pNode, each filled at once through LoadSubTree.
    /// </summary>
    private void LoadGrpGrp(RadTreeNode pNode)
    {
        NodeInfo ni = (NodeInfo)htDataItem[pNode.Value];

        if (bResSite)
        {
            string sub = SysDA.GetSettingValue("viewassetinsubloc", Application);

            // When site filtering is on and viewassetinsubloc is empty or "enduser", groups stop
            // at the site level. That is level 1 under a company root, or level 0 without
            // companies, and such nodes get no subgroups.
            if (sub == "" || sub == "enduser")
            {
                if (bCom && pNode.Level == 1 || !bCom && pNode.Level == 0)
                {
                    return;
                }
            }
        }
        
        DataSet ds = AssetDA.GetGroups(AssetDA.bDomain, ni.strNodeID);
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                RadTreeNode treeNode;
                string key;
                NodeInfo nodeInfo;
                string strName;
                string strLoc;

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Without companies, children of a root are kept only if their own name is in
                    // htUserSite. With companies, children of a company root must match
                    // "Company/Child"; for example parent "North" and row "Depot" give
                    // "North/Depot". Deeper levels are not filtered.
                    if (!bCom && pNode.ParentNode == null)
                    {
                        if (bResSite)
                        {
                            strName = row["_NAME"].ToString();
                            if (htUserSite[strName] == null)
                            {
                                continue;
                            }
                        }
                    }
                    else
                    {
                        if (bCom && pNode.ParentNode == null && bResSite)
                        {
                            strLoc = pNode.Text + "/" + row["_NAME"].ToString();
                            if (htUserSite[strLoc] == null)
                            {
                                continue;
                            }
                        }
                    }

                    treeNode = new RadTreeNode();
                    treeNode.Text = row["_NAME"].ToString();

                    key = treeNode.Text + DateTime.Now.Ticks.ToString();
                    if (AssetDA.bDomain)
                    {
                        htKey[key] = "Domain" + row["_DOMAINID"].ToString();
                        treeNode.ImageUrl = "~/Application_Images/AWIcons/domain16.png";
                    }
                    else
                    {
                        htKey[key] = "Domain" + row["_LOCATIONID"].ToString();
                        treeNode.ImageUrl = "~/Application_Images/AWIcons/location_16.png";
                    }

                    treeNode.NavigateUrl = "AWGrpInfo.aspx?AssetGroup=" + (AssetDA.bDomain ? row["_DOMAINID"] : row["_LocationID"]);
                    treeNode.Target = "AssetInfo";

                    nodeInfo = new NodeInfo();
                    if (AssetDA.bDomain)
                    {
                        nodeInfo.strNodeID = row["_DOMAINID"].ToString();
                    }
                    else
                    {
                        nodeInfo.strNodeID = row["_LOCATIONID"].ToString();
                    }
                    nodeInfo.nodeType = NodeInfo.NODETYPE.nodeGroup;

                    treeNode.Value = key;
                    htDataItem[key] = nodeInfo;

                    Session["AssetsTreeDataItem"] = htDataItem;
                    Session["AssetsTreeKey"] = htKey;

                    // Marks the node as expandable on demand even though its children are also
                    // loaded here.
                    treeNode.ExpandMode = TreeNodeExpandMode.WebService;
                    pNode.Nodes.Add(treeNode);
                    LoadSubTree(treeNode);
                }
            }
        }
    }

    /// <summary>
    /// Adds the assets directly in group pNode as full asset nodes, with the same site rules as the
    /// subgroups.
    /// </summary>
    private void LoadGrpAsset(RadTreeNode pNode)
    {
        NodeInfo ni = (NodeInfo)htDataItem[pNode.Value];

        DataSet ds = AssetDA.GetAssets(AssetDA.bDomain, ni.strNodeID);
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                AssetObj obj;
                string strSite;
                string strCom;

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    obj = new AssetObj(row);

                    if (bResSite)
                    {
                        // Without companies, an asset under a root is kept only if the site taken
                        // from its full location by GetSiteFrmLoc is in htUserSite.
                        if (!bCom && pNode.ParentNode == null)
                        {
                            strSite = GetSiteFrmLoc(obj._fullLocation);
                            if (htUserSite[strSite] == null)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // With companies, assets placed directly under a company root are
                            // never shown. Assets one level below must have "Company/Location" in
                            // htUserSite.
                            if (bCom && pNode.ParentNode == null)
                            {
                                continue;
                            }
                            if (bCom && pNode.ParentNode != null && pNode.ParentNode.ParentNode == null)
                            {
                                strCom = pNode.ParentNode.Text + "/" + pNode.Text;
                                if (htUserSite[strCom] == null)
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
    /// Builds the children of an asset node. The fixed category nodes come first, then user-data
    /// categories, then child assets. A _lastAudit of DateTime.MinValue is read as never audited.
    /// </summary>
    private void LoadAssetAsset(RadTreeNode pNode)
    {
        NodeInfo ni = (NodeInfo)htDataItem[pNode.Value];
        AssetObj obj = ni.asset;

        string strIcon;

        // Auditable and audited assets get Applications, Hardware, System, Internet, FileSystem
        // and History in that order. Audited but non-auditable assets get System and History.
        // Unaudited assets that have a parent asset get Hardware and FileSystem.
        if (obj._auditable && obj._lastAudit != DateTime.MinValue)
        {
            CreateAssetSubNode(pNode, "Applications", "application_16.png", NodeInfo.ASSETSUBTYPE.assetApplication);
            CreateAssetSubNode(pNode, "Hardware", "hardware.png", NodeInfo.ASSETSUBTYPE.assetHardware);
        }
        if (obj._lastAudit != DateTime.MinValue)
        {
            CreateAssetSubNode(pNode, "System", "system_16.png", NodeInfo.ASSETSUBTYPE.assetAudit);
        }

        if (obj._auditable && obj._lastAudit != DateTime.MinValue)
        {
            CreateAssetSubNode(pNode, "Internet", "internet_explorer.png", NodeInfo.ASSETSUBTYPE.assetInternet);
            CreateAssetSubNode(pNode, "FileSystem", "filesystem_16.png", NodeInfo.ASSETSUBTYPE.assetFileSystem);
        }
        else if(obj._parentAssetID != 0)
        {
            CreateAssetSubNode(pNode, "Hardware", "hardware.png", NodeInfo.ASSETSUBTYPE.assetHardware);
            CreateAssetSubNode(pNode, "FileSystem", "filesystem_16.png", NodeInfo.ASSETSUBTYPE.assetFileSystem);
        }
        if (obj._lastAudit != DateTime.MinValue)
        {
            CreateAssetSubNode(pNode, "History", "history_16.png", NodeInfo.ASSETSUBTYPE.assetHistory);
        }

        

        DataSet dsCat = AssetDA.GetUserDataDefinitions();
        if (dsCat != null)
        {
            if (dsCat.Tables.Count > 0)
            {
                foreach (DataRow row in dsCat.Tables[0].Rows)
                {
                    // Only top-level definitions (null _ParentId) are used, and only those whose
                    // _APPLIESTO matches the asset type as AppliedToAsset decides. An empty _ICON
                    // falls back to userdata.png.
                    if (row.IsNull("_ParentId") && AppliedToAsset((int)row["_APPLIESTO"], obj._assetTypeID))
                    {
                        strIcon = "userdata.png";
                        if (row["_ICON"].ToString() != "")
                        {
                            strIcon = row["_ICON"].ToString();

                        }
                        CreateAssetUserData(pNode, row["_Name"].ToString(), strIcon, NodeInfo.ASSETSUBTYPE.assetUserData, row["_UserDefId"].ToString());
                    }
                }
            }
        }

        // Child assets become full asset nodes, which recurse through LoadSubTree in turn.
        DataSet ds = AssetDA.GetChildAssets(obj._assetID);
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                AssetObj objT;

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    objT = new AssetObj(row);
                    CreateAssetMainNode(pNode, objT);
                }
            }
        }
    }

    /// <summary>
    /// Runs for the System, Hardware and Internet nodes. Every audited item is attached from the
    /// asset node (pNode.ParentNode), so AddCategory finds the fixed category node by its text.
    /// </summary>
    private void LoadAssetAudit(RadTreeNode pNode)
    {
        NodeInfo ni = (NodeInfo)htDataItem[pNode.Value];

        DataSet ds = AssetDA.GetAssetAuditedData(ni.asset._assetID, "");
        if (ds == null || ds.Tables.Count <= 0)
        {
            return;
        }

        AuditedItemList list = new AuditedItemList(ds.Tables[0]);
        foreach (AuditedItem item in list)
        {
            AddCategory(pNode.ParentNode, ni.asset, item);
        }

    }

    /// <summary>
    /// Walks the item's '|'-separated category path down from the asset node, reusing children with
    /// the same text and creating the missing ones. key starts as the asset's path "Name|ID", and
    /// each segment is added to it. New nodes link to the audited-data page with the part of key
    /// after "Name|ID|". For example, asset "PC1" id 42 and category "Hardware|Display" give key
    /// "PC1|42|Hardware|Display" and itemKey "Hardware|Display".
    /// </summary>
    protected void AddCategory(RadTreeNode assetNode, AssetObj expandingAsset, AuditedItem item)
    {
        RadTreeNode currentNode = assetNode;
        List<String> listCategories = LayUtil.ListFromString(item.Category, '|', true);
        string key = htKey[assetNode.Value].ToString();

        //determine if this item will be grouped
        string grouped = "false";
        if (item.Grouped)
        {
            // A grouped item drops its last segment, so it lands on its parent category and the
            // link carries Grouped=true.
            listCategories.RemoveAt(listCategories.Count - 1);
            grouped = "true";
        }

        for (int j = 0; j < listCategories.Count; j++)
        {
            string category = listCategories[j];
            // When internet history viewing is turned off, the Internet segment is skipped and the
            // walk goes on with the following segments.
            if ((SysDA.GetSettingValue("appallowviewinternethistory", Application) == "false") && (category == "Internet"))
            {
                continue;
            }

            key += "|" + category;

            if (currentNode.Nodes.FindNodeByText(category) != null)
            {
                currentNode = currentNode.Nodes.FindNodeByText(category);
            }
            else
            {
                // System and Hardware are created only by LoadAssetAudit's caller. If they are
                // missing under this node, the walk stops without creating anything.
                if ((category == "System") || (category == "Hardware"))
                {
                    break;
                }

                if (category == "Internet")
                {
                    return;
                }

                RadTreeNode newNode = new RadTreeNode();
                newNode.Text = category;

                string newNodeKey = newNode.Text + DateTime.Now.Ticks.ToString();
                htKey[newNodeKey] = key;

                newNode.ImageUrl = "~/Application_Images/AWIcons/" + item.Icon;

                //create the navigate url
                string expandCategoryString = String.Format("{0}|{1}", expandingAsset._name, expandingAsset._assetID);
                // Position of "Name|ID" in key. The +1 below skips the '|' after it, so the item
                // key begins at the first category.
                int expandingPosition = key.IndexOf(expandCategoryString);
                string navUrl = "AWAssetAuditedData.aspx?AssetID=" + expandingAsset._assetID + "&itemKey=" + key.Substring(expandingPosition + expandCategoryString.Length + 1) +  "&Grouped=" + grouped;
                newNode.NavigateUrl = navUrl;

                newNode.Target = "AssetInfo";

                NodeInfo nodeInfo = new NodeInfo();
                nodeInfo.strNodeID = expandingAsset._assetID.ToString();
                nodeInfo.nodeType = NodeInfo.NODETYPE.nodeAsset;
                // Created nodes are marked assetSoftware, which no expansion branch loads, so
                // their children come only from later AddCategory calls.
                nodeInfo.assetSubType = NodeInfo.ASSETSUBTYPE.assetSoftware;
                nodeInfo.asset = expandingAsset;

                newNode.Value = newNodeKey;
                htDataItem[newNodeKey] = nodeInfo;

                Session["AssetsTreeDataItem"] = htDataItem;
                Session["AssetsTreeKey"] = htKey;

                currentNode.Nodes.Add(newNode);
                currentNode = newNode;
            }
        }
    }

    /// <summary>
    /// Both the folder and the file tables must be present, or nothing is added.
    /// </summary>
    private void LoadAssetFileSystem(RadTreeNode pNode)
    {
        NodeInfo ni = (NodeInfo)htDataItem[pNode.Value];

        DataSet dsFolder = AssetDA.GetAssetFSFolder(ni.asset._assetID);
        DataSet dsFile = AssetDA.GetAssetFSFile(ni.asset._assetID);

        if (dsFolder != null && dsFolder.Tables.Count > 0 &&
            dsFile != null && dsFile.Tables.Count > 0)
        {
            FileSystemFolderList folders = new FileSystemFolderList(dsFolder.Tables[0], dsFile.Tables[0]);
            AddFileSystem(pNode, folders);
        }
    }

    /// <summary>
    /// Adds each folder under expandingNode and recurses into its subfolders, so the whole folder
    /// tree is built in one pass. Folder nodes get an htKey entry but no NodeInfo. The folder path
    /// is the parent path with "Folder|" and the name appended directly; for example
    /// "PC1|42|FileSystem" and "Docs" give "PC1|42|FileSystemFolder|Docs".
    /// </summary>
    private void AddFileSystem(RadTreeNode expandingNode, List<FileSystemFolder> listFolders)
    {
        foreach (FileSystemFolder fld in listFolders)
        {
            string folderKey = htKey[expandingNode.Value] + "Folder|" + fld.DisplayName;

            RadTreeNode newNode = new RadTreeNode();
            newNode.Text = fld.DisplayName;
            string newKey = newNode.Text + DateTime.Now.Ticks.ToString();
            htKey[newKey] = folderKey;
            newNode.Value = newKey;
            newNode.ImageUrl = "~/Application_Images/AWIcons/folder_16.png";

            newNode.Target = "AssetInfo";

            newNode.NavigateUrl = "AWAssetFS.aspx?FolderId=" + fld.FolderID;

            expandingNode.Nodes.Add(newNode);


            AddFileSystem(newNode, fld.FoldersList);  //recursive
        }
    }
    
    /// <summary>
    /// Returns the parent type id of strType, or "" when the type is unknown. The table is loaded
    /// once per page instance, and Hashtable.Add throws if the source has the same type id twice.
    /// </summary>
    private string GetAssetParentType(string strType)
    {
        if (htAssetType == null)
        {
            htAssetType = new Hashtable();

            DataSet ds = AssetDA.GetAssetType();
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        htAssetType.Add(row["_ASSETTYPEID"].ToString(), row["_PARENTID"].ToString());
                    }
                }
            }
        }

        if (htAssetType[strType] != null)
        {
            return htAssetType[strType].ToString();
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// A category applies when its id is 0 (all types), equals the asset type, or equals that
    /// type's direct parent. For example, category 5 and type 12 whose parent is 5 give true; a
    /// grandparent is not checked.
    /// </summary>
    private bool AppliedToAsset(int nCategoryId, int nAssetId)
    {
        if (nCategoryId == 0)
        {
            return true;
        }

        if (nCategoryId == nAssetId)
        {
            return true;
        }

        string strParentId = GetAssetParentType(nAssetId.ToString());
        if (strParentId == "" || strParentId != nCategoryId.ToString())
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Adds one asset node under pNode and registers its NodeInfo with subtype assetSubAsset. The
    /// last Value written is key, and htKey maps it to "Name|ID".
    /// </summary>
    private void CreateAssetMainNode(RadTreeNode pNode, AssetObj obj)
    {
        RadTreeNode treeNode = new RadTreeNode();
        treeNode.Text = obj._name;

        {
            string key = treeNode.Text + DateTime.Now.Ticks.ToString();

            htKey[key] = treeNode.Text + "|" + obj._assetID.ToString();
            treeNode.Value = treeNode.Text + "|" + obj._assetID.ToString();

            treeNode.ExpandMode = TreeNodeExpandMode.WebService;

            string strIcon = obj._icon;
            // Only these four icons have stock variants: ".png" is cut off and the suffix added,
            // so "laptop.png" with disposed becomes "laptop_disposed.png", while inuse leaves it
            // unchanged.
            if (strIcon == "computer.png" || strIcon == "laptop.png" || strIcon == "domaincontroller.png" || strIcon == "server.png")
            {
                string strStockPic = "";
                STOCKSTATUS stock = obj._stockStatus;
                switch (stock)
                {
                    case STOCKSTATUS.inuse:

                        break;
                    case STOCKSTATUS.disposed:
                        strStockPic = "_disposed";
                        break;
                    case STOCKSTATUS.pendingdisposal:
                        strStockPic = "_pending";
                        break;
                    case STOCKSTATUS.stock:
                        strStockPic = "_stock";
                        break;
                    default:
                        break;
                }
                strIcon = strIcon.Substring(0, strIcon.Length - 4) + strStockPic + ".png";

                DateTime dt = obj._lastAudit;
                // After the suffix step only an in-use computer still reads "computer.png". If it
                // was never audited it becomes "computer_notaudited.png".
                if (dt == DateTime.MinValue && stock == STOCKSTATUS.inuse && strIcon == "computer.png")
                {
                    strIcon = strIcon.Substring(0, strIcon.Length - 4) + "_notaudited.png";
                }
            }

            treeNode.ImageUrl = "~/Application_Images/AWIcons/" + strIcon;
            treeNode.Target = "AssetInfo";

            // The apprpclevel setting chooses which details page the node links to.
            if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
            {
                treeNode.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + obj._assetID + "&sys_asset_id=" + obj._name;
            }
            else
            {
                treeNode.NavigateUrl = "AWAssetInfo.aspx?AssetID=" + obj._assetID + "&sys_asset_id=" + obj._name;
            }

            NodeInfo nodeInfo = new NodeInfo();
            nodeInfo.strNodeID = obj._assetID.ToString();
            nodeInfo.nodeType = NodeInfo.NODETYPE.nodeAsset;
            nodeInfo.assetSubType = NodeInfo.ASSETSUBTYPE.assetSubAsset;
            nodeInfo.asset = obj;

            treeNode.Value = key;
            htDataItem[key] = nodeInfo;

            Session["AssetsTreeDataItem"] = htDataItem;
            Session["AssetsTreeKey"] = htKey;

            pNode.Nodes.Add(treeNode);
            // On the first request this adds nothing, because asset children wait for expansion.
            // On a postback it builds the categories and child assets at once.
            LoadSubTree(treeNode);
        }
    }

    /// <summary>
    /// Adds a fixed category node under an asset node, copying the parent's asset and id. A Guid
    /// makes the key unique, and the path extends the parent's, for example "PC1|42" to
    /// "PC1|42|Hardware". The link target depends on the subtype, and LoadSubTree may load audited
    /// or file-system children on a postback.
    /// </summary>
    private void CreateAssetSubNode(RadTreeNode pNode, string strText, string strIcon, NodeInfo.ASSETSUBTYPE type)
    {
        NodeInfo niParent = (NodeInfo)htDataItem[pNode.Value];
        AssetObj obj = niParent.asset;

        RadTreeNode treeNode = new RadTreeNode();
        treeNode.Text = strText;

        string key = treeNode.Text + Guid.NewGuid().ToString();

        htKey[key] = htKey[pNode.Value] + "|" + treeNode.Text;


        treeNode.ImageUrl = "~/Application_Images/AWIcons/" + strIcon;
        treeNode.Target = "AssetInfo";

        if (type == NodeInfo.ASSETSUBTYPE.assetApplication)
        {
            treeNode.NavigateUrl = "AWAssetAppInfo.aspx?AssetID=" + obj._assetID.ToString();
        }
        else if (type == NodeInfo.ASSETSUBTYPE.assetHistory)
        {
            treeNode.NavigateUrl = "AWAssetHis.aspx?AssetID=" + obj._assetID.ToString();
        }
        else if (type == NodeInfo.ASSETSUBTYPE.assetSoftware || type == NodeInfo.ASSETSUBTYPE.assetAudit || type == NodeInfo.ASSETSUBTYPE.assetFileSystem || type == NodeInfo.ASSETSUBTYPE.assetHardware || type == NodeInfo.ASSETSUBTYPE.assetInternet)
        {
            if (type == NodeInfo.ASSETSUBTYPE.assetSoftware || type == NodeInfo.ASSETSUBTYPE.assetAudit || type == NodeInfo.ASSETSUBTYPE.assetHardware || type == NodeInfo.ASSETSUBTYPE.assetInternet)
            {
                treeNode.NavigateUrl = "AWAssetAuditedData.aspx?AssetID=" + obj._assetID.ToString();
            }
            else if (type==NodeInfo.ASSETSUBTYPE.assetFileSystem)
            {
                treeNode.NavigateUrl = "AWAssetFS.aspx?AssetID=" + obj._assetID.ToString();
            }
        }

        NodeInfo nodeInfo = new NodeInfo();
        nodeInfo.strNodeID = niParent.strNodeID;

        nodeInfo.nodeType = NodeInfo.NODETYPE.nodeAsset;
        nodeInfo.assetSubType = type;

        nodeInfo.asset = obj;

        treeNode.Value = key;
        htDataItem[key] = nodeInfo;

        Session["AssetsTreeDataItem"] = htDataItem;
        Session["AssetsTreeKey"] = htKey;

        pNode.Nodes.Add(treeNode);
        LoadSubTree(treeNode);
    }

    /// <summary>
    /// Same as CreateAssetSubNode but for a user-data category. It stores strUserDataId and links
    /// with it as CatID, and LoadSubTree adds no children for this subtype.
    /// </summary>
    private void CreateAssetUserData(RadTreeNode pNode, string strText, string strIcon, NodeInfo.ASSETSUBTYPE type, string strUserDataId)
    {
        NodeInfo niParent = (NodeInfo)htDataItem[pNode.Value];
        AssetObj obj = niParent.asset;

        RadTreeNode treeNode = new RadTreeNode();
        treeNode.Text = strText;

        string key = treeNode.Text + Guid.NewGuid().ToString();

        htKey[key] = htKey[pNode.Value] + "|" + treeNode.Text;


        treeNode.ImageUrl = "~/Application_Images/AWIcons/" + strIcon;

        treeNode.NavigateUrl = "AWAssetUserData.aspx?AssetID=" + obj._assetID + "&CatID=" + strUserDataId;

        treeNode.Target = "AssetInfo";


        NodeInfo nodeInfo = new NodeInfo();
        nodeInfo.strNodeID = niParent.strNodeID;

        nodeInfo.nodeType = NodeInfo.NODETYPE.nodeAsset;
        nodeInfo.assetSubType = type;

        nodeInfo.asset = obj;
        nodeInfo.strUserDataId = strUserDataId;

        treeNode.Value = key;
        htDataItem[key] = nodeInfo;

        Session["AssetsTreeDataItem"] = htDataItem;
        Session["AssetsTreeKey"] = htKey;

        pNode.Nodes.Add(treeNode);
        LoadSubTree(treeNode);
    }

    private void LoadAllAssetRoot(RadTreeNode pNode)
    {        
    }

    /// <summary>
    /// Turns backslashes into slashes and returns the second and third path segments joined by '/'.
    /// For example "Root\North\Depot\Room" gives "North/Depot". With two or fewer segments the
    /// whole converted string is returned.
    /// </summary>
    private string GetSiteFrmLoc(string strLoc)
    {
        string strReplaced = strLoc.Replace('\\', '/');
        string[] items = strReplaced.Split(new char[] {'/'});

        if (items.Length <= 2)
        {
            return strReplaced;
        }
        else
        {
            return items[1] + "/" + items[2];
        }
    }

    /// <summary>
    /// Loads children for an expanded node from its NodeInfo, found through the key in htDataItem
    /// that Page_Load took from session. Unlike LoadSubTree it does not check IsPostBack.
    /// </summary>
    protected void treeAsset_NodeExpanded(object sender, RadTreeNodeEventArgs e)
    {
        RadTreeNode rNode = e.Node;
        
        // A node that already has children was filled during building, and loading again would add
        // duplicates.
        if (rNode.Nodes.Count > 0)
        {
            return;
        }

        NodeInfo ni = (NodeInfo)htDataItem[rNode.Value];
        if (ni.nodeType == NodeInfo.NODETYPE.nodeGroup)
        {
            LoadGrpGrp(rNode);

            LoadGrpAsset(rNode);
        }
        else if (ni.nodeType == NodeInfo.NODETYPE.nodeAsset)
        {
            if (ni.assetSubType == NodeInfo.ASSETSUBTYPE.assetSubAsset)
            {
                LoadAssetAsset(rNode);
            }
            else if (ni.assetSubType == NodeInfo.ASSETSUBTYPE.assetAudit ||
                     ni.assetSubType == NodeInfo.ASSETSUBTYPE.assetHardware ||
                     ni.assetSubType == NodeInfo.ASSETSUBTYPE.assetInternet)
            {
                LoadAssetAudit(rNode);
            }
            else if (ni.assetSubType == NodeInfo.ASSETSUBTYPE.assetFileSystem)
            {
                LoadAssetFileSystem(rNode);
            }
        }

        rNode.Expanded = true;
    }

    /// <summary>
    /// Only the administrator role can run this. It creates the database on the given server
    /// through master, runs the sample script into it, saves the connection settings, points
    /// AssetDA at the new database and rebuilds the tree.
    /// </summary>
    protected void btnImpAWDB_Click(object sender, ImageClickEventArgs e)
    {
        if (Session["Role"].ToString() != "administrator")
        {
            return;
        }

        string cn = tbDBServer.Text;

        if (cn == "")
        {
            lbInfo.Text = "Server cannot be empty.";
            return;
        }
        string dbn = tbDBName.Text;
        if (dbn == "")
        {
            // An empty name falls back to AuditWizardSample.
            dbn = "AuditWizardSample";
        }

        string uid = tbUser.Text;
        string pwd = tbPass.Text;
        // An empty password with the application's own user id reuses the stored application
        // password.
        if (pwd == "" && uid != "" && uid == Convert.ToString(Application["appdbuid"]))
        {
            pwd = SysDA.GetSettingValue("appdbpwd", Application);
        }

        SqlConnectionStringBuilder connBuilder = new SqlConnectionStringBuilder();
        connBuilder.DataSource = cn;
        connBuilder.InitialCatalog = "master";
        // No user id means Windows integrated security; otherwise SQL login.
        if (uid == "")
        {
            connBuilder.IntegratedSecurity = true;
        }
        else
        {
            connBuilder.UserID = uid;
            connBuilder.Password = pwd;
        }
        string strSqlConn = connBuilder.ConnectionString;

        String dbPath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.DataFolder + @"SampleData\");

        // Closing brackets are doubled inside the bracketed name, so "my]db" becomes "[my]]db]".
        // CREATE DATABASE fails if the name already exists, and the error reaches the label.
        if (!RunSqlCmd("create database [" + dbn.Replace("]", "]]") + "]", strSqlConn))
        {
            lbInfo.Text = "Failed to create new database. Make sure you have enough permission and the database does not already exist.";
            return;
        }

        // The script runs against the new database, not master.
        connBuilder.InitialCatalog = dbn;
        strSqlConn = connBuilder.ConnectionString;


        string strSampleDB = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.DataFolder + @"SampleData\AuditWizardSample.sql");

        string strInfo = "";
        if(!RunSciptFile(strSampleDB, strSqlConn, out strInfo))
        {
            lbInfo.Text = strInfo;
            return;
        }

        // The server and user are saved as typed, but the name is saved after the default was
        // applied and the password after any reuse.
        SysDA.SaveSettingValue("appawdbpath", tbDBServer.Text, Application);
        SysDA.SaveSettingValue("appawdbname", dbn, Application);
        SysDA.SaveSettingValue("appawsqluser", tbUser.Text, Application);
        SysDA.SaveSettingValue("appawsqlpwd", pwd, Application);

        // Later AssetDA calls in this request, including the rebuild below, use the new database.
        AssetDA.ConnectionString = strSqlConn;

        ShowMsg("Successfully imported the data.");

        pnlNoDbInfo.Visible = false;
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

		// Fresh tables are needed because LoadAssetTree adds keys to whatever tables it finds.
		htDataItem = new Hashtable();
        htKey = new Hashtable();
        LoadAssetTree();
        Session["AssetsTreeDataItem"] = htDataItem;
        Session["AssetsTreeKey"] = htKey;


    }

    /// <summary>
    /// Runs a script file batch by batch on one open connection. A batch ends at a line that reads
    /// GO after trimming, in any case, and each batch has a 10-minute timeout. For example "CREATE
    /// TABLE t(a int)", " go ", "INSERT ..." make two batches. The first exception stops the run
    /// and returns false with its text. A close failure replaces strInfo but does not change the
    /// returned value.
    /// </summary>
    public bool RunSciptFile(string strFile, string strConnectionString, out string strInfo)
    {
        // Open the connection outside of the usings, because we need it to clean up in finally.
        SqlConnection connection = null;
        try
        {
            // Read the file batch by batch, split at GO lines
            using (var reader = new StreamReader(strFile))
            {
                // Create new connection and command
                connection = new System.Data.SqlClient.SqlConnection(strConnectionString);
                connection.Open();

                while (!reader.EndOfStream)
                {
                    StringBuilder builder = new StringBuilder();
                    SqlCommand cmd = connection.CreateCommand();

                    while (!reader.EndOfStream)
                    {
                        string line = reader.ReadLine();
                        // The GO line is not added to any batch.
                        if (line != null && line.ToUpper().Trim().Equals("GO"))
                            break;

                        builder.AppendLine(line);
                    }

                    cmd.CommandText = builder.ToString();
                    cmd.CommandTimeout = 10 * 60; //10 min timeout.
                    cmd.ExecuteNonQuery();
                }
                strInfo = "Successfully imported.";
                return true;
            }
        }
        catch (Exception ex)
        {
            strInfo = string.Format("An error occured: {0}", ex.ToString());
        }
        finally
        {
            // Guarantee the connection is returned to the pool
            if (connection != null)
            {
                try
                {
                    connection.Close();
                    connection.Dispose();
                }
                catch (Exception cex)
                {
                    strInfo = string.Format("Could not close the connection.  Error was {0}", cex.ToString());
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Runs one statement on a new connection. Any exception is logged with the statement text and
    /// reported as false, never rethrown.
    /// </summary>
    public static bool RunSqlCmd(string strSQL, string strConnString)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = strSQL;
        cmd.CommandType = CommandType.Text;

        try
        {

            using (SqlConnection connDB = new SqlConnection(strConnString))
            {
                cmd.Connection = connDB;

                connDB.Open();
                cmd.ExecuteNonQuery();
                connDB.Close();
            }

        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.LOGTYPE_ERROR, "AWAssets::RunSqlCmd::" + e.Source, e.Message + "\r\n" + e.StackTrace + "\r\n" + e.Data + "\r\n" + cmd.CommandText, DateTime.Now);

            return false;
        }
        return true;
    }

    /// <summary>
    /// Shows strMsg in the message dialog, centered and fixed in place on scroll.
    /// </summary>
    public void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
}
