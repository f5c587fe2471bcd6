/*
 * Builds a tree of asset groups, assets and each asset's audit, file-system and user-data nodes,
 * limited to the sites and companies the logged-in user may see. When no asset database is
 * configured, it instead lets an administrator create one and fill it from a SQL script. Page_Load
 * checks the login, reads the access settings and restores two session hashtables; on the first
 * load InitCtrl either shows the setup panel or rebuilds the tree from the root groups. Every tree
 * node's Value is a generated key that indexes htDataItem (a NodeInfo saying what to load beneath
 * it) and htKey (a pipe-joined path string). Both tables are written back to session after each
 * node is added, so later server-side expand callbacks can resolve the node. Expansion runs
 * through treeAsset_NodeExpanded, which dispatches on node type to the same loaders used by
 * LoadSubTree.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using Infragistics.Web.UI.EditorControls;
using Telerik.Web.UI;

public partial class AWAssets : System.Web.UI.Page
{
    /// <summary>
    /// Lazily built cache of asset type id to parent type id, both as strings; it is not kept in
    /// session, so it is rebuilt once per request that needs it.
    /// </summary>
    public Hashtable htAssetType;
    /// <summary>
    /// Set of site names the user belongs to, each mapped to "true". It is allocated only when
    /// bResSite is true, so every reader checks bResSite first.
    /// </summary>
    public Hashtable htUserSite;
    /// <summary>
    /// Set of company names owning the user's sites; it filters root groups when company level is
    /// on.
    /// </summary>
    public Hashtable htUserCompany;
    /// <summary>
    /// Maps each node's generated key to its NodeInfo. It is persisted as
    /// Session["AssetsTreeDataItem"] so expand callbacks on later postbacks can find what a node
    /// represents.
    /// </summary>
    public Hashtable htDataItem;
    /// <summary>
    /// Maps each node's generated key to a path string that child nodes extend with "|" segments;
    /// AddCategory and AddFileSystem derive item keys from it.
    /// </summary>
    public Hashtable htKey;
    /// <summary>
    /// Becomes false when the user's sys_assetaccesssite is "0"; while true, groups and assets are
    /// filtered against htUserSite and htUserCompany.
    /// </summary>
    public bool bResSite = true;
    /// <summary>
    /// With company level on, root rows are companies and sites sit one level below, so site checks
    /// use "company/site" names.
    /// </summary>
    public bool bCom = false;
    /// <summary>
    /// Compared to AssetObj._stockStatus by casting the stored integer, so the member order fixes
    /// the values 0 to 3; it chooses the icon suffix in CreateAssetMainNode.
    /// </summary>
    public enum STOCKSTATUS
    {
        stock = 0,
        inuse,
        pendingdisposal,
        disposed
    };

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs first because LoadSetting reads Session["User"].
        LayUtil.CheckLoginUser(Session, Response);

        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            bCom = true;

        // Runs on every request because bResSite and the site tables are plain fields that are not
        // kept between requests.
        LoadSetting();

        if (!IsPostBack)
        {
            InitCtrl();
            LayUtil.SetFont(this.form1, Application);
        }

        // On a first load this picks up the tables InitCtrl just stored. On a postback the tables
        // come only from session, and without them node lookups find nothing.
        if (Session["AssetsTreeDataItem"] == null)
            htDataItem = new Hashtable();
        else
            htDataItem = (Hashtable)Session["AssetsTreeDataItem"];

        if (Session["AssetsTreeKey"] == null)
            htKey = new Hashtable();
        else
            htKey = (Hashtable)Session["AssetsTreeKey"];
    }

    private void LoadSetting()
    {
        // The user's rows are read one per site, as the loop below assumes. Only the first row
        // decides whether access is restricted, and Rows[0] is read without a count check.
        DataSet ds = UserDA.GetUserInfoAndSite(Session["User"].ToString());
        if (ds.Tables[0].Rows[0]["sys_assetaccesssite"].ToString() == "0")
            bResSite = false;

        // get all user site
        // htUserSite -- site, true
        // htUserCompany -- company, true
        if (bResSite)
        {
            htUserSite = new Hashtable();
            htUserCompany = new Hashtable();

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Company names are collected from every site, so several sites of one company
                // produce a single key.
                htUserSite[row["sys_siteid"].ToString()] = "true";
                string strCom = UserDA.GetComNameFrmSiteId(row["sys_siteid"].ToString());
                if (htUserCompany[strCom] == null)
                    htUserCompany[strCom] = "true";
            }
        }
    }

    private void InitCtrl()
    {
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;

        // Response.End stops the page entirely when the asset tab is disabled.
        if (SysDA.GetSettingValue("appawenabled", Application) != "true")
            Response.End();
        else if (SysDA.GetSettingValue("appawdbpath", Application) == "" ||
            SysDA.GetSettingValue("appawdbname", Application) == "")
        {
            // The setup panel appears when either the server or the database name setting is
            // empty, and the tree is not loaded.
            pnlNoDbInfo.Visible = true;

            // load server, user, pass
            tbDBServer.Text = Application["appodbc"].ToString();
            tbUser.Text = Application["appdbuid"].ToString();
            // the stored password is applied on import when the password box is left blank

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
            // Clears tables from an earlier visit so stale keys don't mix with the rebuilt tree.
            if (Session["AssetsTreeDataItem"] != null)
                Session.Remove("AssetsTreeDataItem");
            if (Session["AssetsTreeKey"] != null)
                Session.Remove("AssetsTreeKey");

            htDataItem = new Hashtable();
            htKey = new Hashtable();
            // LoadAssetTree already writes the tables into session node by node; the assignments
            // after it store the same instances again.
            LoadAssetTree();
            Session["AssetsTreeDataItem"] = htDataItem;
            Session["AssetsTreeKey"] = htKey;
        }

    }


    private void LoadAssetTree()
    {
        treeAsset.Nodes.Clear();
        // Root groups have parent "0". AssetDA.bDomain selects whether groups are domains or
        // locations, and that in turn selects the id column read below.
        DataSet ds = AssetDA.GetGroups(AssetDA.bDomain, "0");

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            string comp;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                if (bCom)
                {
                    // Only in company mode with restricted access are root rows treated as
                    // companies and dropped when the user has no site in them. Without company
                    // mode, sites are filtered one level down in LoadGrpGrp.
                    if (bResSite)
                    {
                        comp = row["_NAME"].ToString();
                        if (htUserCompany[row["_NAME"].ToString()] == null)
                            continue;
                    }
                }

                // The "no site" label is hidden only once a root group passes the filter, so it
                // stays visible when every row is filtered out or none are returned.
                lbNoSite.Visible = false;
                RadTreeNode node = new RadTreeNode();
                node.Text = row["_NAME"].ToString();
                // The node key is the display name followed by the current tick count; for a group
                // named "Sales" it is "Sales" plus the digits of DateTime.Now.Ticks.
                string strRan = node.Text + DateTime.Now.Ticks.ToString();

                if (AssetDA.bDomain)
                {
                    // In both the domain and the location branch the path string starts with
                    // "Domain" followed by the id.
                    htKey[strRan] = "Domain" + row["_DOMAINID"].ToString();
                    node.ImageUrl = "~/Application_Images/AWIcons/domain16.png";
                }
                else
                {
                    htKey[strRan] = "Domain" + row["_LOCATIONID"].ToString(); ;
                    node.ImageUrl = "~/Application_Images/AWIcons/location_16.png";
                }
                node.NavigateUrl = "AWGrpInfo.aspx?AssetGroup=" + (AssetDA.bDomain ? row["_DOMAINID"] : row["_LocationID"]);
                node.Target = "AssetInfo";

                NodeInfo info = new NodeInfo();
                if (AssetDA.bDomain)
                    info.strNodeID = row["_DOMAINID"].ToString();
                else
                    info.strNodeID = row["_LOCATIONID"].ToString();

                info.nodeType = NodeInfo.NODETYPE.node_group;
                node.Value = strRan;
                htDataItem[strRan] = info;
                Session["AssetsTreeDataItem"] = htDataItem;
                Session["AssetsTreeKey"] = htKey;

                treeAsset.Nodes.Add(node);
                // Set before LoadSubTree, which recursively loads the whole group hierarchy under
                // this root.
                node.Expanded = true;
                LoadSubTree(node);
            }
        }
    }

    private void LoadSubTree(RadTreeNode pNode)
    {
        // Sends group nodes to the group and asset loaders, and asset nodes to a loader chosen by
        // their sub-type.
        NodeInfo nodeInfo = (NodeInfo)htDataItem[pNode.Value];

        if (nodeInfo.nodeType == NodeInfo.NODETYPE.node_group)
        {
            LoadGrpGrp(pNode);
            LoadGrpAsset(pNode);
        }
        else if (nodeInfo.nodeType == NodeInfo.NODETYPE.node_asset)
        {
            // load on postback only
            if (!IsPostBack)
                return;

            // Application, history, user-data and audited-data sub-types have no case here, so
            // they never receive children from this method.
            switch (nodeInfo.assetSubType)
            {
                case NodeInfo.ASSETSUBTYPE.node_assetchild:
                    LoadAssetAsset(pNode);
                    break;
                case NodeInfo.ASSETSUBTYPE.node_hardaudit:
                case NodeInfo.ASSETSUBTYPE.node_systemaudit:
                case NodeInfo.ASSETSUBTYPE.node_inetaudit:
                    LoadAssetAudit(pNode);
                    break;
                case NodeInfo.ASSETSUBTYPE.node_filesys:
                    LoadAssetFileSystem(pNode);
                    break;
            }
        }
    }

    private void LoadGrpAllAsset(RadTreeNode pNode)
    {
        NodeInfo nodeInfo = (NodeInfo)htDataItem[pNode.Value];

        RadTreeNode node = new RadTreeNode();
        // The text is HTML-escaped angle brackets, so the tree shows "<All Assets>". Its
        // node_allassets type matches neither branch of LoadSubTree, so the call below adds
        // nothing.
        node.Text = "&lt;All Assets&gt;";
        string strRan = node.Text + DateTime.Now.Ticks.ToString();
        htKey[strRan] = "&lt;All Assets&gt;" + nodeInfo.strNodeID;
        node.ImageUrl = "~/Application_Images/AWIcons/allassets_16.png";

        NodeInfo info = new NodeInfo();
        info.strNodeID = nodeInfo.strNodeID;
        info.nodeType = NodeInfo.NODETYPE.node_allassets;
        info.allassetSubType = NodeInfo.ALLASSETSUBTYPE.node_allassetroot;
        node.Value = strRan;
        htDataItem[strRan] = info;
        Session["AssetsTreeDataItem"] = htDataItem;
        Session["AssetsTreeKey"] = htKey;

        pNode.Nodes.Add(node);

        LoadSubTree(node);
    }

    private void LoadGrpGrp(RadTreeNode pNode)
    {
        // With restricted access and the viewassetinsubloc setting empty or "enduser", child
        // groups are not listed for a level-1 node in company mode or a level-0 node otherwise.
        // The node's own assets are still loaded by LoadGrpAsset.
        if (bResSite && (SysDA.GetSettingValue("viewassetinsubloc", Application) == "" ||
                        SysDA.GetSettingValue("viewassetinsubloc", Application) == "enduser"))
        {
            if (bCom && pNode.Level == 1)
                return;
            if (!bCom && pNode.Level == 0)
                return;
        }

        NodeInfo nodeInfo = (NodeInfo)htDataItem[pNode.Value];
        DataSet ds = AssetDA.GetGroups(AssetDA.bDomain, nodeInfo.strNodeID);

        if (ds != null && ds.Tables.Count > 0)
        {
            string comp;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Site filtering applies only to children of a root node; deeper groups are not
                // filtered because their ancestor site has already passed.
                if (!bCom)
                {
                    if (pNode.ParentNode == null)
                    {
                        if (bResSite)
                        {
                            comp = row["_NAME"].ToString();
                            if (htUserSite[row["_NAME"].ToString()] == null)
                                continue;
                        }
                    }
                }
                else
                {
                    if (pNode.ParentNode == null)
                    {
                        if (bResSite)
                        {
                            // In company mode a site is identified as company and site name, e.g.
                            // root "Acme" and row "London" are checked as "Acme/London".
                            comp = pNode.Text + "/" + row["_NAME"].ToString();
                            if (htUserSite[comp] == null)
                                continue;
                        }

                    }
                }


                RadTreeNode node = new RadTreeNode();
                node.Text = row["_NAME"].ToString();
                string strRan = node.Text + DateTime.Now.Ticks.ToString();

                if (AssetDA.bDomain)
                {
                    htKey[strRan] = "Domain" + row["_DOMAINID"].ToString();
                    node.ImageUrl = "~/Application_Images/AWIcons/domain16.png";
                }
                else
                {
                    htKey[strRan] = "Domain" + row["_LOCATIONID"].ToString(); ;
                    node.ImageUrl = "~/Application_Images/AWIcons/location_16.png";
                }
                node.NavigateUrl = "AWGrpInfo.aspx?AssetGroup=" + (AssetDA.bDomain ? row["_DOMAINID"] : row["_LocationID"]);
                node.Target = "AssetInfo";

                NodeInfo info = new NodeInfo();
                if (AssetDA.bDomain)
                    info.strNodeID = row["_DOMAINID"].ToString();
                else
                    info.strNodeID = row["_LOCATIONID"].ToString();

                info.nodeType = NodeInfo.NODETYPE.node_group;
                node.Value = strRan;
                htDataItem[strRan] = info;
                Session["AssetsTreeDataItem"] = htDataItem;
                Session["AssetsTreeKey"] = htKey;

                // Set to ServerSideCallBack so expanding on the client asks the server for
                // children. LoadSubTree below fills child groups right away, and the expand
                // handler skips nodes that already have children.
                node.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                pNode.Nodes.Add(node);
                // should load the subgroup
                LoadSubTree(node);
            }
        }
    }

    private void LoadGrpAsset(RadTreeNode pNode)
    {
        NodeInfo nodeInfo = (NodeInfo)htDataItem[pNode.Value];
        // Loads the assets that sit directly in this group.
        DataSet ds = AssetDA.GetAssets(AssetDA.bDomain, nodeInfo.strNodeID);

        if (ds != null && ds.Tables.Count > 0)
        {
            AssetObj aObj;
            string strSite;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                aObj = new AssetObj(row);
                if (bResSite)
                {
                    // check fullloc. if site is in site.  load 
                    if (!bCom)
                    {
                        // Without company mode, assets directly under a root node are kept only
                        // when the site derived from their full location is one of the user's
                        // sites.
                        if (pNode.ParentNode == null)
                        {
                            strSite = GetSiteFrmLoc(aObj._fullLocation);
                            if (htUserSite[strSite] == null)
                                continue;
                        }
                    }
                    else
                    {
                        // In company mode, assets directly under a company root are always hidden.
                        // Assets under a site node (whose parent is a root) must belong to an
                        // allowed "company/site", and deeper levels are not checked.
                        if (pNode.ParentNode == null)
                        {
                            continue;
                        }
                        else
                        {
                            if (pNode.ParentNode.ParentNode == null)
                            {
                                strSite = pNode.ParentNode.Text + "/" + pNode.Text;
                                if (htUserSite[strSite] == null)
                                    continue;
                            }
                        }
                    }
                }

                CreateAssetMainNode(pNode, aObj);
            }
        }
    }

    private void LoadAssetAsset(RadTreeNode pNode)
    {
        NodeInfo nodeInfo = (NodeInfo)htDataItem[pNode.Value];
        // _lastAudit equal to DateTime.MinValue means the asset has never been audited, and
        // _auditable separates audited machines from other items.
        AssetObj obj = nodeInfo.asset;

        // 1.  calculate the sub node
        if (obj._auditable && obj._lastAudit != DateTime.MinValue)
        {
            CreateAssetSubNode(pNode, "Applications", "application_16.png", NodeInfo.ASSETSUBTYPE.node_appaudit);
            CreateAssetSubNode(pNode, "Hardware", "hardware.png", NodeInfo.ASSETSUBTYPE.node_hardaudit);
        }

        if (obj._lastAudit != DateTime.MinValue)
        {
            CreateAssetSubNode(pNode, "System", "system_16.png", NodeInfo.ASSETSUBTYPE.node_systemaudit);
        }

        if (obj._auditable && obj._lastAudit != DateTime.MinValue)
        {
            CreateAssetSubNode(pNode, "Internet", "internet_explorer.png", NodeInfo.ASSETSUBTYPE.node_inetaudit);
            CreateAssetSubNode(pNode, "FileSystem", "filesystem_16.png", NodeInfo.ASSETSUBTYPE.node_filesys);
        }
        else if (obj._parentAssetID != 0)
        {
            // for component with no audits
            CreateAssetSubNode(pNode, "Hardware", "hardware.png", NodeInfo.ASSETSUBTYPE.node_hardaudit);
            CreateAssetSubNode(pNode, "FileSystem", "filesystem_16.png", NodeInfo.ASSETSUBTYPE.node_filesys);
        }

        if (obj._lastAudit != DateTime.MinValue)
        {
            CreateAssetSubNode(pNode, "History", "history_16.png", NodeInfo.ASSETSUBTYPE.node_assethistory);
        }

        DataSet ds = AssetDA.GetUserDataDefinitions();
        DataRow row;
        string strIcon;

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                row = dr;

                // Only top-level user-data categories (null _ParentId) become nodes, and only when
                // their _APPLIESTO matches the asset's type or that type's parent.
                if (row.IsNull("_ParentId"))
                {
                    // only show applicable user data to asset
                    if (AppliedToAsset((int)row["_APPLIESTO"], obj._assetTypeID))
                    {
                        // Uses the default icon when the category's _ICON is empty.
                        strIcon = "userdata.png";
                        if (row["_ICON"].ToString() != "")
                            strIcon = row["_ICON"].ToString();

                        CreateAssetUserData(pNode, row["_Name"].ToString(), strIcon, NodeInfo.ASSETSUBTYPE.node_userdata, row["_UserDefId"].ToString());
                    }
                }
            }
        }

        // 2. load sub component
        DataSet ds1 = AssetDA.GetChildAssets(obj._assetID);
        if (ds1 != null && ds1.Tables.Count > 0)
        {
            AssetObj aObj;
            foreach (DataRow dr in ds1.Tables[0].Rows)
            {
                row = dr;
                aObj = new AssetObj(row);
                CreateAssetMainNode(pNode, aObj);
            }
        }
    }

    private void LoadAssetAudit(RadTreeNode pNode)
    {
        NodeInfo nodeInfo = (NodeInfo)htDataItem[pNode.Value];

        // An empty second argument is passed, so all audited data for the asset is loaded.
        DataSet dsAudit = AssetDA.GetAssetAuditedData(nodeInfo.asset._assetID, "");

        if (dsAudit == null || dsAudit.Tables.Count <= 0)
        {
            // place holder
            return;
        }

        AuditedItemList listAuditedItem = new AuditedItemList(dsAudit.Tables[0]);
        foreach (AuditedItem item in listAuditedItem)
        {
            // Categories are attached to the asset node (the parent of this Hardware, System or
            // Internet node), not to this node. A path such as "Hardware|CPU" finds the existing
            // "Hardware" sub-node by text and nests beneath it. Each of the three audit sub-nodes
            // repeats this, and existing nodes are reused rather than duplicated.
            AddCategory(pNode.ParentNode, nodeInfo.asset, item);
        }
    }

    protected void AddCategory(RadTreeNode assetNode, AssetObj expandingAsset, AuditedItem item)
    {
        // Walks down from the asset node one category segment at a time, reusing children found by
        // text and creating the missing ones.
        RadTreeNode lastNode = assetNode;	// last node found

        // split
        List<string> cats = LayUtil.ListFromString(item.Category, '|', true);
        // The asset node's path is "name|id", as stored by CreateAssetMainNode, and each category
        // segment is appended to it.
        string strAuditItemKey = htKey[assetNode.Value].ToString();
        string strGroup = "false";

        // if grouped, don't show last one
        if (item.Grouped == true)
        {
            // A grouped item drops its last segment, so its entries share one node and the page is
            // told Grouped=true.
            cats.RemoveAt(cats.Count - 1);
            strGroup = "true";
        }

        for (int i = 0; i < cats.Count; i++)
        {
            string strCat = cats[i];
            // When Internet history viewing is off, the "Internet" segment is skipped before it is
            // appended, so it appears in neither the tree nor the key.
            if ((SysDA.GetSettingValue("appallowviewinternethistory", Application) == "false") && strCat == "Internet")
            {
                continue;
            }

            string strKey = assetNode.Value;

            strAuditItemKey += "|" + strCat;

            if (lastNode.Nodes.FindNodeByText(strCat) != null)
            {
                lastNode = lastNode.Nodes.FindNodeByText(strCat);
            }
            else
            {

                // avoid duplicate with child assets
                if (strCat == "System" || strCat == "Hardware" || strCat == "Internet")
                    return;

                RadTreeNode node = new RadTreeNode();
                node.Text = strCat;
                string strRan = node.Text + DateTime.Now.Ticks.ToString();
                htKey[strRan] = strAuditItemKey;
                node.ImageUrl = "~/Application_Images/AWIcons/" + item.Icon;

                string strParentAssets = String.Format("{0}|{1}", expandingAsset._name, expandingAsset._assetID);
                // The itemKey is the path after "name|id|". For asset "PC1" with id 42 the key
                // "PC1|42|Hardware|CPU" contains "PC1|42" at 0, and Substring(0 + 6 + 1) gives
                // "Hardware|CPU".
                int nIndex = strAuditItemKey.IndexOf(strParentAssets);

                node.NavigateUrl = "AWAssetAuditedData.aspx?AssetID=" + expandingAsset._assetID.ToString()
                    + "&itemKey=" + strAuditItemKey.Substring(nIndex + strParentAssets.Length + 1) +
                    "&Grouped=" + strGroup;

                node.Target = "AssetInfo";
                NodeInfo info = new NodeInfo();
                info.strNodeID = expandingAsset._assetID.ToString();
                info.nodeType = NodeInfo.NODETYPE.node_asset;
                info.assetSubType = NodeInfo.ASSETSUBTYPE.node_auditeddata;
                info.asset = expandingAsset;
                node.Value = strRan;
                htDataItem[strRan] = info;
                Session["AssetsTreeDataItem"] = htDataItem;
                Session["AssetsTreeKey"] = htKey;

                lastNode.Nodes.Add(node);
                // Moving lastNode to the new node makes the next segment a child of it.
                lastNode = node;
            }
        }
    }


    private void LoadAssetFileSystem(RadTreeNode pNode)
    {
        NodeInfo nodeInfo = (NodeInfo)htDataItem[pNode.Value];
        DataSet ds = AssetDA.GetAssetFSFolder(nodeInfo.asset._assetID);
        DataSet dsFile = AssetDA.GetAssetFSFile(nodeInfo.asset._assetID);

        // File-system nodes are added only when both the folder table and the file table were
        // returned.
        if (ds != null && ds.Tables.Count > 0 && dsFile != null && dsFile.Tables.Count > 0)
        {
            FileSystemFolderList list = new FileSystemFolderList(ds.Tables[0], dsFile.Tables[0]);
            AddFileSystem(pNode, list);
        }
    }

    /// <summary>
    /// Adds every folder and all of its subfolders depth-first in one pass. Folder nodes get an
    /// htKey entry but no NodeInfo in htDataItem.
    /// </summary>
    private void AddFileSystem(RadTreeNode expandingNode, List<FileSystemFolder> listFolders)
    {
        //get the NODE at Start, so we can add to it
        foreach (FileSystemFolder folder in listFolders)
        {

            // No separator is inserted before "Folder", e.g. parent path "PC1|42|FileSystem" and
            // folder "Windows" give "PC1|42|FileSystemFolder|Windows".
            string strKey = htKey[expandingNode.Value] + "Folder|" + folder.DisplayName;

            RadTreeNode node = new RadTreeNode();
            node.Text = folder.DisplayName;
            string strRan = node.Text + DateTime.Now.Ticks.ToString();
            htKey[strRan] = strKey;
            node.Value = strRan;
            node.ImageUrl = "~/Application_Images/AWIcons/folder_16.png";
            node.Target = "AssetInfo";
            node.NavigateUrl = "AWAssetFS.aspx?FolderId=" + folder.FolderID;

            expandingNode.Nodes.Add(node);

            AddFileSystem(node, folder.FoldersList);
        }
    }

    private string GetAssetParentType(string strType)
    {
        // Built on first call and reused for the rest of the request. Hashtable.Add throws if the
        // type table repeats an id.
        if (this.htAssetType == null)
        {
            // build hashtable
            this.htAssetType = new Hashtable();
            DataSet ds = AssetDA.GetAssetType();
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    this.htAssetType.Add(row["_ASSETTYPEID"].ToString(), row["_PARENTID"].ToString());
                }
            }
        }

        // Unknown type ids return "", which AppliedToAsset treats as having no parent.
        if (this.htAssetType[strType] != null)
        {
            return this.htAssetType[strType].ToString();
        }
        else
            return "";
    }


    /// <summary>
    /// The second argument receives an asset type id. The result is true for category 0 (all
    /// types), an exact match, or a category equal to the type's direct parent: category 5 with
    /// type 12 whose parent is 5 gives true, but grandparents are not checked.
    /// </summary>
    private bool AppliedToAsset(int nCategoryId, int nAssetId)
    {
        if (nCategoryId == 0 || nCategoryId == nAssetId)
        {
            return true;
        }
        else
        {
            string strAssPtypeId = GetAssetParentType(nAssetId.ToString());
            if (strAssPtypeId != "" && strAssPtypeId == nCategoryId.ToString())
            {
                return true;
            }
        }

        return false;
    }


    private void CreateAssetMainNode(RadTreeNode pNode, AssetObj obj)
    {
        RadTreeNode node = new RadTreeNode();
        // Shown text is HTML-encoded, while the htKey path below keeps the raw name so AddCategory
        // can find "name|id" in it.
        node.Text = HttpUtility.HtmlEncode(obj._name);
        string strRan = node.Text + DateTime.Now.Ticks.ToString();
        htKey[strRan] = obj._name + "|" + obj._assetID;

        node.Value = node.Text + "|" + obj._assetID;
        node.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;

        //set icon
        string strIcon = obj._icon;
        // Only these four machine icons get stock-status variants; other icons are used as stored.
        if (strIcon == "computer.png" || strIcon == "laptop.png" || strIcon == "domaincontroller.png" ||
            strIcon == "server.png")
        {
            string strStkStatus = "";
            // disposed gives "_disposed", pendingdisposal "_pending" and stock "_stock". inuse, or
            // any value outside the enum, leaves the name unchanged, so "laptop.png" pending
            // disposal becomes "laptop_pending.png".
            switch ((STOCKSTATUS)obj._stockStatus)
            {
                case STOCKSTATUS.disposed:
                    strStkStatus = "_disposed";
                    break;
                case STOCKSTATUS.inuse:
                    break;
                case STOCKSTATUS.pendingdisposal:
                    strStkStatus = "_pending";
                    break;
                case STOCKSTATUS.stock:
                    strStkStatus = "_stock";
                    break;
            }

            // Removes the four characters ".png" before adding the suffix.
            strIcon = strIcon.Substring(0, strIcon.Length - 4) + strStkStatus + ".png";

            // An in-use computer keeps "computer.png" after the step above, so only an in-use,
            // never-audited computer becomes "computer_notaudited.png".
            if ((obj._lastAudit == DateTime.MinValue)
                && ((STOCKSTATUS)obj._stockStatus == STOCKSTATUS.inuse)
                && (strIcon == "computer.png"))
            {
                strIcon = strIcon.Substring(0, strIcon.Length - 4) + "_notaudited" + ".png";
            }
        }

        node.ImageUrl = "~/Application_Images/AWIcons/" + strIcon;

        node.Target = "AssetInfo";
        // The application term decides which asset info page the node opens.
        if (LayUtil.GetAppTerm(Application) == "AssetAuditpro(GS)")
        {
            node.NavigateUrl = "AWAssetInfoRPC.aspx?AssetID=" + obj._assetID +
            "&sys_asset_id=" + obj._name;
        }
        else
        {
            node.NavigateUrl = "AWAssetInfo.aspx?AssetID=" + obj._assetID +
            "&sys_asset_id=" + obj._name;
        }
        NodeInfo info = new NodeInfo();
        info.strNodeID = obj._assetID.ToString();
        info.nodeType = NodeInfo.NODETYPE.node_asset;
        info.assetSubType = NodeInfo.ASSETSUBTYPE.node_assetchild;
        info.asset = obj;
        node.Value = strRan;
        htDataItem[strRan] = info;
        Session["AssetsTreeDataItem"] = htDataItem;
        Session["AssetsTreeKey"] = htKey;


        pNode.Nodes.Add(node);
        // On the first load this returns at once for asset nodes, and their children arrive
        // through the expand callback.
        LoadSubTree(node);
    }

    private void CreateAssetSubNode(RadTreeNode pNode, string strText, string strIcon, NodeInfo.ASSETSUBTYPE type)
    {
        NodeInfo parentNodeInfo = (NodeInfo)htDataItem[pNode.Value];
        AssetObj obj = parentNodeInfo.asset;

        RadTreeNode node = new RadTreeNode();
        node.Text = strText;
        // The GUID suffix gives every sub-node a distinct key, even when several siblings are
        // created in quick succession.
        string strRan = node.Text + Guid.NewGuid().ToString();
        // Extends the parent's path, e.g. "PC1|42" becomes "PC1|42|Hardware".
        htKey[strRan] = htKey[pNode.Value] + "|" + node.Text;

        node.ImageUrl = "~/Application_Images/AWIcons/" + strIcon;
        node.Target = "AssetInfo";
        // Only these types set a target page; other types are left without a NavigateUrl.
        if (type == NodeInfo.ASSETSUBTYPE.node_appaudit)
            node.NavigateUrl = "AWAssetAppInfo.aspx?AssetID=" + obj._assetID.ToString();
        else if (type == NodeInfo.ASSETSUBTYPE.node_assethistory)
            node.NavigateUrl = "AWAssetHis.aspx?AssetID=" + obj._assetID.ToString();
        else if (type == NodeInfo.ASSETSUBTYPE.node_auditeddata || type == NodeInfo.ASSETSUBTYPE.node_hardaudit || type == NodeInfo.ASSETSUBTYPE.node_systemaudit || type == NodeInfo.ASSETSUBTYPE.node_inetaudit)
            node.NavigateUrl = "AWAssetAuditedData.aspx?AssetID=" + obj._assetID.ToString();
        else if (type == NodeInfo.ASSETSUBTYPE.node_filesys)
            node.NavigateUrl = "AWAssetFS.aspx?AssetID=" + obj._assetID.ToString();

        NodeInfo info = new NodeInfo();
        // The sub-node keeps the parent's id and AssetObj so the audit and file-system loaders can
        // reach nodeInfo.asset.
        info.strNodeID = parentNodeInfo.strNodeID;
        info.nodeType = NodeInfo.NODETYPE.node_asset;
        info.assetSubType = type;
        info.asset = obj;
        node.Value = strRan;
        htDataItem[strRan] = info;
        Session["AssetsTreeDataItem"] = htDataItem;
        Session["AssetsTreeKey"] = htKey;


        pNode.Nodes.Add(node);
        // For Hardware, System and Internet on a postback this loads audit categories at once, and
        // they attach to the parent asset node.
        LoadSubTree(node);
    }

    private void CreateAssetUserData(RadTreeNode pNode, string strText, string strIcon, NodeInfo.ASSETSUBTYPE type, string strUserDataId)
    {
        NodeInfo parentNodeInfo = (NodeInfo)htDataItem[pNode.Value];
        AssetObj obj = parentNodeInfo.asset;

        RadTreeNode node = new RadTreeNode();
        node.Text = strText;
        string strRan = node.Text + Guid.NewGuid().ToString();
        htKey[strRan] = htKey[pNode.Value] + "|" + node.Text;

        node.ImageUrl = "~/Application_Images/AWIcons/" + strIcon;
        // The category id goes both into the URL and into NodeInfo.strUserDataId. The
        // node_userdata type has no loader, so LoadSubTree adds nothing beneath it.
        node.NavigateUrl = "AWAssetUserData.aspx?AssetID=" + obj._assetID + "&CatID=" + strUserDataId;
        node.Target = "AssetInfo";

        NodeInfo info = new NodeInfo();
        info.strNodeID = parentNodeInfo.strNodeID;
        info.nodeType = NodeInfo.NODETYPE.node_asset;
        info.assetSubType = type;
        info.asset = obj;
        info.strUserDataId = strUserDataId;
        node.Value = strRan;
        htDataItem[strRan] = info;
        Session["AssetsTreeDataItem"] = htDataItem;
        Session["AssetsTreeKey"] = htKey;

        pNode.Nodes.Add(node);
        LoadSubTree(node);
    }

    private void LoadAllAssetRoot(RadTreeNode pNode)
    {
    }


    private string GetSiteFrmLoc(string strLoc)
    {
        // Backslashes become slashes and the second and third segments form the site:
        // "\Root\London" splits into "", "Root" and "London" and gives "Root/London".
        string strSite = strLoc.Replace('\\', '/');
        string[] ss = strSite.Split('/');

        // With two segments or fewer the whole normalized string is returned, e.g. "Root/London"
        // stays "Root/London".
        if (ss.Length <= 2)
            return strSite;
        return ss[1] + "/" + ss[2];
    }

    protected void treeAsset_NodeExpanded(object sender, RadTreeNodeEventArgs e)
    {
        RadTreeNode node = e.Node;
        // Nodes already filled during an earlier load are not loaded again.
        if (node.Nodes.Count > 0)
            return;

        // The key in node.Value resolves against the htDataItem restored from session in
        // Page_Load.
        NodeInfo nodeInfo = (NodeInfo)htDataItem[node.Value];

        if (nodeInfo.nodeType == NodeInfo.NODETYPE.node_group)
        {
            LoadGrpGrp(node);
            LoadGrpAsset(node);
        }
        else if (nodeInfo.nodeType == NodeInfo.NODETYPE.node_asset)
        {
            // The same dispatch as LoadSubTree. IsPostBack is true during a callback, so
            // everything below the expanded node is loaded.
            switch (nodeInfo.assetSubType)
            {
                case NodeInfo.ASSETSUBTYPE.node_assetchild:
                    LoadAssetAsset(node);
                    break;
                case NodeInfo.ASSETSUBTYPE.node_hardaudit:
                case NodeInfo.ASSETSUBTYPE.node_systemaudit:
                case NodeInfo.ASSETSUBTYPE.node_inetaudit:
                    LoadAssetAudit(node);
                    break;
                case NodeInfo.ASSETSUBTYPE.node_filesys:
                    LoadAssetFileSystem(node);
                    break;
            }
        }

        node.Expanded = true;

    }
    protected void btnImpAWDB_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Non-administrators get no response, and nothing is created.
        if (Session["Role"].ToString() != "administrator")
            return;

        string strServer = tbDBServer.Text;
        if (strServer == "")
        {
            lbInfo.Text = "Server cannot be empty.";
            return;
        }

        string strDB = tbDBName.Text;
        // A blank name falls back to a default sample database name.
        if (strDB == "")
            strDB = "AuditWizardSample";

        string strUser = tbUser.Text;
        string strPass = tbPass.Text;
        // A blank password with the application's own user name reuses the stored application
        // password; any other user with a blank password connects with an empty one.
        if (strPass == "" && strUser == Application["appdbuid"].ToString())
            strPass = SysDA.GetSettingValue("appdbpwd", Application);

        StringBuilder sbConn = new StringBuilder();
        sbConn.Append("Data Source=");
        sbConn.Append(strServer);
        sbConn.Append(";Initial Catalog=");
        sbConn.Append("master");

        // An empty user name switches to Windows integrated security.
        if (strUser == "")
            sbConn.Append(";integrated security=SSPI");
        else
        {
            sbConn.Append(";uid=");
            sbConn.Append(strUser);
            sbConn.Append(";pwd=");
            sbConn.Append(strPass);
        }

        string strConDB = sbConn.ToString();
        string strCodePath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.DataFolder + @"SampleData\");

        // create the database
        if (RunSqlCmd("create database [" + strDB.Replace("]", "]]") + "]", strConDB) == false)
        {
            lbInfo.Text = "Failed to create new database. Make sure you have enough permission and the database does not already exist.";
            return;
        }

        // The second connection targets the new database with the same server, user and resolved
        // password.
        sbConn = new StringBuilder();
        sbConn.Append("Data Source=");
        sbConn.Append(tbDBServer.Text);
        sbConn.Append(";Initial Catalog=");
        sbConn.Append(strDB);

        if (tbUser.Text == "")
            sbConn.Append(";integrated security=SSPI");
        else
        {
            sbConn.Append(";uid=");
            sbConn.Append(tbUser.Text);
            sbConn.Append(";pwd=");
            sbConn.Append(strPass);
        }

        strConDB = sbConn.ToString();
        string strFile = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.DataFolder + @"SampleData\AuditWizardSample.sql");

        string strInfo = "";
        // A script failure leaves the new database in place with the batches already run, and no
        // settings are saved.
        if (RunSciptFile(strFile, strConDB, out strInfo) == false)
        {
            lbInfo.Text = strInfo;
            return;
        }

        // save data
        SysDA.SaveSettingValue("appawdbpath", tbDBServer.Text, Application);
        SysDA.SaveSettingValue("appawdbname", strDB, Application);
        SysDA.SaveSettingValue("appawsqluser", tbUser.Text, Application);
        SysDA.SaveSettingValue("appawsqlpwd", strPass, Application);

        // Data access is switched to the new database before the tree is rebuilt from it.
        AssetDA.ConnectionString = sbConn.ToString();

        ShowMsg("Successfully imported the data.");

        // reload tree
        pnlNoDbInfo.Visible = false;
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;

        // Fresh tables replace the session ones, because keys from the empty setup view have
        // nothing to match.
        htDataItem = new Hashtable();
        htKey = new Hashtable();

        LoadAssetTree();
        Session["AssetsTreeDataItem"] = htDataItem;
        Session["AssetsTreeKey"] = htKey;
    }

    /// <summary>
    /// Runs a script file as batches separated by lines that read "GO" in any case after trimming,
    /// all on one open connection. Each batch has a 600-second timeout.
    /// </summary>
    public bool RunSciptFile(string strFile, string strConnectionString, out string strInfo)
    {
        SqlConnection objConnection = null;

        try
        {
            using (StreamReader sr = new StreamReader(strFile))
            {
                objConnection = new SqlConnection(strConnectionString);
                objConnection.Open();

                while (!sr.EndOfStream)
                {
                    StringBuilder strSQL = new StringBuilder();
                    SqlCommand scExcute = objConnection.CreateCommand();

                    while (!sr.EndOfStream)
                    {
                        string strLine = sr.ReadLine();

                        // The separator line is not sent; "CREATE TABLE t ..." then "go" then
                        // "INSERT ..." becomes two batches, and text after the last separator runs
                        // as the final batch.
                        if (strLine != null &&
                            strLine.ToUpper().Trim().Equals("GO"))
                            break;
                        strSQL.AppendLine(strLine);
                    }

                    scExcute.CommandText = strSQL.ToString();
                    scExcute.CommandTimeout = 600;
                    // A failing batch raises an exception that skips the rest. Earlier batches are
                    // not rolled back, because no transaction is used.
                    scExcute.ExecuteNonQuery();
                }

                strInfo = "Successfully imported.";
                return true;
            }
        }
        catch (Exception ex)
        {
            // The full exception text, stack included, is returned for display.
            strInfo = string.Format("An error occured: {0}", ex.ToString());
        }
        finally
        {
            if (objConnection != null)
            {
                try
                {
                    objConnection.Close();
                    objConnection.Dispose();
                }
                catch (Exception cleanupProblem)
                {
                    // A failure while closing replaces the message already in strInfo.
                    strInfo = string.Format("Could not close the connection.  Error was {0}", cleanupProblem.ToString());
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Runs one statement on its own connection and returns false instead of throwing. The error is
    /// logged together with the command text.
    /// </summary>
    public static bool RunSqlCmd(string strSQL, string strConnString)
    {
        SqlCommand cmdSetUserColors = new SqlCommand();
        cmdSetUserColors.CommandText = strSQL;
        cmdSetUserColors.CommandType = CommandType.Text;
        try
        {
            using (SqlConnection scNewConnection = new SqlConnection(strConnString))
            {
                cmdSetUserColors.Connection = scNewConnection;
                scNewConnection.Open();
                cmdSetUserColors.ExecuteNonQuery();
                scNewConnection.Close();
            }
        }
        catch (Exception ex)
        {
            LayUtil.LogInfo(LayUtil.LogType.log_error, "AWAssets::RunSqlCmd::" + ex.Source,
                ex.Message + "\r\n" + ex.StackTrace + "\r\n" + ex.Data + "\r\n" + cmdSetUserColors.CommandText,
                DateTime.Now);

            return false;
        }

        return true;
    }


    /// <summary>
    /// Shows the message dialog centred on the page.
    /// </summary>
    public void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
}
