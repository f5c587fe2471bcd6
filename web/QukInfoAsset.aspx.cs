/*
 * Builds a navigation tree for the one asset named by the sys_asset_id query string, with each
 * node linking to a detail page in the AssetInfo target. Page_Load checks the login and, on the
 * first request only, InitCtrl looks up the asset and LoadAssetTree adds it as the root. Building
 * is eagerly recursive: group, asset, sub and user-data nodes carry a NodeInfo as their DataItem
 * and are passed straight to LoadSubTree, which reads that NodeInfo to decide which children to
 * add. The whole tree is therefore built in a single pass, with audited categories, file-system
 * folders, user-data categories and child assets hung under each asset node.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

using System.Data.SqlClient;  
using System.Drawing;

using Telerik.Web.UI;

using Infragistics.WebUI.UltraWebTab;
using Infragistics.Web.UI.NavigationControls;

public partial class QukInfoAsset : System.Web.UI.Page
{
    /// <summary>
    /// Values are positional (0 to 3) because CreateAssetMainNode casts the asset's integer
    /// _stockStatus straight to this enum; a number outside 0 to 3 matches no case and gives no
    /// icon suffix.
    /// </summary>
    public enum STOCKSTATUS {stock = 0 , inuse, pendingdisposal, disposed};
    /// <summary>
    /// Each CreateAssetMainNode call overwrites this, so after the tree is built it holds the ID of
    /// the last asset node created, not necessarily the root's.
    /// </summary>
    public int n_assetID = 0; 
    public string strAsset = "";
    /// <summary>
    /// Lazy cache of asset type ID to parent type ID, both as strings, filled on the first
    /// GetAssetParentType call; it is an instance field, so it is rebuilt for every request.
    /// </summary>
    public System.Collections.Hashtable htAssetType;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The setting chooses which of the two login checks guards the page; only the exact string
        // "true" selects CheckLogin.
        if (SysDA.GetSettingValue("appallowenduserviewasset", Application) == "true")
        {
            LayUtil.CheckLogin(this.Session, this.Response);
        }
        else
        {
            LayUtil.CheckLoginUser(this.Session, this.Response);
        }

        // The tree is built only on the first request; postbacks do not rebuild it.
        if (!this.IsPostBack)
        {
            InitCtrl();
            LayUtil.SetFont(form1, Application); 
        }
    }

    private void InitCtrl()
    {

        // Also stored in the strAsset field, although LoadAssetTree reads the value from its
        // parameter, which shadows the field.
        strAsset = LayUtil.GetQueryString(Request, "sys_asset_id");
        LoadAssetTree(strAsset);

    }

    private void LoadAssetTree(string strAsset)
    {

        treeAsset.Nodes.Clear();

        // Only the first matching row is used; when nothing matches, the tree stays empty and the
        // lbNo label is shown.
        DataSet ds = AssetDA.GetAssetByExactName(strAsset);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            AssetObj n_asset = new AssetObj(ds.Tables[0].Rows[0]);

            DataTreeNode pnode = CreateAssetMainNode(n_asset);
            treeAsset.Nodes.Add(pnode);
            pnode.Expanded = true;

            // Expanding the whole subtree here builds every descendant before the page renders.
            LoadSubTree(pnode);
            lbNo.Visible = false;
        }
        else
        {
            lbNo.Visible = true;
        }
    }

    /// <summary>
    /// Central dispatcher for the recursion, driven by the NodeInfo in the node's DataItem. Group
    /// nodes get child groups, then assets. Asset nodes branch on their subtype. Subtypes without a
    /// case (Application, History, UserData, SubAsset) and the all-assets node type get no
    /// children, which is what ends the recursion.
    /// </summary>
    private void LoadSubTree(DataTreeNode pNode)
    {
        NodeInfo nInfo = (NodeInfo)(pNode.DataItem);

        if (nInfo.nodeType == NodeInfo.NODETYPE.NODE_GROUP)
        {
            LoadGrpGrp(pNode);
            LoadGrpAsset(pNode);
        }
        else if (nInfo.nodeType == NodeInfo.NODETYPE.NODE_ASSET)
        {
            switch (nInfo.assetSubType)
            {
                case NodeInfo.ASSETSUBTYPE.Asset_Asset:
                    LoadAssetAsset(pNode);
                    break;
                case NodeInfo.ASSETSUBTYPE.Asset_Hardware:
                case NodeInfo.ASSETSUBTYPE.Asset_System:
                case NodeInfo.ASSETSUBTYPE.Asset_Internet:
                    // Hardware, System and Internet all run the same audited-data load, which
                    // attaches categories under the asset node rather than under the sub node
                    // itself.
                    LoadAssetAudit(pNode);
                    break;
                case NodeInfo.ASSETSUBTYPE.Asset_FileSystem:
                    LoadAssetFileSystem(pNode);
                    break;
                
            }
        }

    }

    /// <summary>
    /// Adds a child labelled &lt;All Assets&gt; (the text is HTML-escaped) whose key embeds the
    /// group's ID so it stays unique per group; its node type has no case in LoadSubTree, so the
    /// recursive call adds nothing.
    /// </summary>
    private void LoadGrpAllAsset(DataTreeNode pNode)
    {
         NodeInfo nInfo = (NodeInfo)(pNode.DataItem);

        DataTreeNode node = new DataTreeNode();
        node.Text = "&lt;All Assets&gt;";
        node.Key = "&lt;All Assets&gt;" + nInfo.strNodeID;
        node.ImageUrl = "~/Application_Images/AWIcons/allassets_16.png";
       
        NodeInfo n_NodeInfo = new NodeInfo();
        n_NodeInfo.strNodeID = nInfo.strNodeID;
        n_NodeInfo.nodeType = NodeInfo.NODETYPE.NODE_ALL_ASSET;
        n_NodeInfo.allassetSubType = NodeInfo.ALLASSETSUBTYPE.AllAsset_All;

        node.DataItem = n_NodeInfo;
        pNode.Nodes.Add(node);
        LoadSubTree(node);
    }

    private void LoadGrpGrp(DataTreeNode pNode)
    {
        NodeInfo nInfo = (NodeInfo)(pNode.DataItem);

        // AssetDA.bDomain switches between domain and location grouping; it picks the ID column
        // used for both the key and the NodeInfo below.
        DataSet ds = AssetDA.GetGroups(AssetDA.bDomain, nInfo.strNodeID);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DataTreeNode node = new DataTreeNode();
                node.Text = dr["_NAME"].ToString();
                // The link always uses the _LocationID column, whichever grouping mode is active.
                node.NavigateUrl = "AWGrpInfo.aspx?AssetGroup=" + dr["_LocationID"];
                node.Target = "AssetInfo";
                if (AssetDA.bDomain)
                {
                    // The key prefix is "Domain" in both modes; only the ID column differs.
                    node.Key = "Domain" + dr["_DOMAINID"].ToString();
                    node.ImageUrl = "~/Application_Images/AWIcons/domain16.png";
                }
                else
                {
                    node.Key = "Domain" + dr["_LOCATIONID"].ToString();
                    node.ImageUrl = "~/Application_Images/AWIcons/location_16.png";
                }
                NodeInfo itemInfo = new NodeInfo();
                if (AssetDA.bDomain)
                    itemInfo.strNodeID = dr["_DOMAINID"].ToString();
                else
                    itemInfo.strNodeID = dr["_LOCATIONID"].ToString();
                
                itemInfo.nodeType = NodeInfo.NODETYPE.NODE_GROUP;

                node.DataItem = itemInfo;
                pNode.Nodes.Add(node);
                // Recursing on a group loads its subgroups and their assets in turn, so the whole
                // hierarchy beneath the group is built.
                LoadSubTree(node);
            }
        }
    }
    private void LoadGrpAsset(DataTreeNode pNode)
    {
        NodeInfo nInfo = (NodeInfo)(pNode.DataItem);

        DataSet ds = AssetDA.GetAssets(AssetDA.bDomain, nInfo.strNodeID);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                AssetObj asset = new AssetObj(dr);

                CreateAssetMainNode(pNode, asset);
            }
        }
    }
    /// <summary>
    /// Which sub nodes appear depends on the audit state. Auditable and audited: Applications,
    /// Hardware, System, Internet, FileSystem, History. Audited but not auditable, with a parent
    /// asset: System, Hardware, FileSystem, History. Never audited, with a parent asset: Hardware
    /// and FileSystem only. The order matters, because each of Hardware, System and Internet
    /// triggers an audited-data load as soon as it is added.
    /// </summary>
    private void LoadAssetAsset(DataTreeNode pNode)
    {
        NodeInfo nInfo = (NodeInfo)(pNode.DataItem);
        AssetObj asset = nInfo.asset;
        
        if (asset._auditable && asset._lastAudit != DateTime.MinValue)
        {
            CreateAssetSubNode(pNode,"Applications","application_16.png", NodeInfo.ASSETSUBTYPE.Asset_Application);
            CreateAssetSubNode(pNode, "Hardware", "hardware.png", NodeInfo.ASSETSUBTYPE.Asset_Hardware);
        
        }

        if (asset._lastAudit != DateTime.MinValue)
        {
            CreateAssetSubNode(pNode, "System", "system_16.png", NodeInfo.ASSETSUBTYPE.Asset_System);
        }

        if (asset._auditable && asset._lastAudit != DateTime.MinValue)
        {
            CreateAssetSubNode(pNode, "Internet", "internet_explorer.png", NodeInfo.ASSETSUBTYPE.Asset_Internet);
            CreateAssetSubNode(pNode, "FileSystem", "filesystem_16.png", NodeInfo.ASSETSUBTYPE.Asset_FileSystem);
        }
        else if (asset._parentAssetID != 0) {
            // Without a completed audit, only an asset that has a parent asset (_parentAssetID not
            // 0) gets these two nodes.
            CreateAssetSubNode(pNode, "Hardware", "hardware.png", NodeInfo.ASSETSUBTYPE.Asset_Hardware);
            CreateAssetSubNode(pNode, "FileSystem", "filesystem_16.png", NodeInfo.ASSETSUBTYPE.Asset_FileSystem); 
        }

        if (asset._lastAudit != DateTime.MinValue)
        {
            CreateAssetSubNode(pNode, "History", "history_16.png", NodeInfo.ASSETSUBTYPE.Asset_History);
        }

        // user data nodes
        DataSet ds = AssetDA.GetUserDataDefinitions();

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Only top-level user-data definitions become nodes; rows with a _ParentId are
                // skipped.
                if(dr.IsNull("_ParentId"))
                {
                    // Applicability is tested against the asset's type ID, not its asset ID.
                    if (AppliedToAsset((int)dr["_APPLIESTO"],asset._assetTypeID ))
                    {
                        string strIcon = "userdata.png";
                        // An empty _ICON falls back to userdata.png.
                        if (dr["_ICON"].ToString() != "")
                        {
                            strIcon = dr["_ICON"].ToString();

                        }
                        CreateAssetUserData(pNode, dr["_Name"].ToString(), strIcon, NodeInfo.ASSETSUBTYPE.UserData, dr["_UserDefId"].ToString());
                    }
                }
            }
        }

        //for community app child assets
        DataSet ds1 = AssetDA.GetChildAssets(nInfo.asset._assetID);

        if (ds1 != null && ds1.Tables.Count > 0)
        {
            foreach (DataRow dr in ds1.Tables[0].Rows)
            {
                AssetObj childAsset = new AssetObj(dr);
                // Child assets get full asset nodes, with their own sub nodes and children,
                // through the same recursion.
                CreateAssetMainNode(pNode, childAsset);
            }
        }

    }

    private void LoadAssetAudit(DataTreeNode pNode)
    {
        NodeInfo nInfo = (NodeInfo)(pNode.DataItem);
        // The empty filter argument is passed through to AssetDA unchanged; how it is used there
        // is not visible from this page.
        DataSet ds = AssetDA.GetAssetAuditedData(nInfo.asset._assetID, "");


        if (ds != null && ds.Tables.Count > 0)
        {

            AuditedItemList itemList = new AuditedItemList(ds.Tables[0]);

            foreach (AuditedItem item in itemList)
            {
                // Categories are added to the parent asset node. Because this runs once for each
                // of the Hardware, System and Internet nodes, items skipped on an earlier run
                // (their top node did not exist yet) are picked up on a later run, and key lookups
                // stop repeats.
                AddCategory(pNode.ParentNode, nInfo.asset, item);
            } 

       }

    }

    /// <summary>
    /// Walks or creates one node per category level, with keys built as the asset key plus "|" and
    /// each level. Example: asset key "PC01|42" and category "Hardware|Disk" give keys
    /// "PC01|42|Hardware" and "PC01|42|Hardware|Disk"; the first matches the existing Hardware sub
    /// node, so Disk is created beneath it.
    /// </summary>
    protected void AddCategory(DataTreeNode assetNode, AssetObj expandingAsset, AuditedItem item)
    {
        DataTreeNode node = assetNode;

        List<string> listLevels = LayUtil.ListFromString(item.Category, '|', true);

        string key = assetNode.Key;
        string strGrouped = "false";

        // For a grouped item, the last level is dropped from the tree and Grouped=true is passed
        // to the detail page instead; RemoveAt needs at least one level here.
        if (item.Grouped)
        {
            listLevels.RemoveAt(listLevels.Count - 1);
            strGrouped = "true";
        }

        for (int i = 0; i < listLevels.Count; i++)
        {
            string level = listLevels[i];

            key += "|" + level;

            if (node.Nodes.FindNodeByKey(key) != null)
                node = node.Nodes.FindNodeByKey(key);
            else
            {
                // A missing level named System, Hardware or Internet abandons the whole item
                // rather than creating a duplicate of those sub nodes; it is added later if that
                // sub node then exists.
                if (level == "System" || level == "Hardware" || level == "Internet")
                {
                    return; //duplicate of specific app nodes
                    
                }

                DataTreeNode childNode = new DataTreeNode();

                childNode.Key = key;
                childNode.Text = level;
                childNode.ImageUrl = "~/Application_Images/AWIcons/" + item.Icon;
                string strNodeInfo = string.Format("{0}|{1}", expandingAsset._name, expandingAsset._assetID);
                int nodeInfoloc = key.IndexOf(strNodeInfo);
                // The itemKey is the key with the asset's "name|id" prefix and the following
                // separator removed. Example: key "PC01|42|Hardware|Disk" gives itemKey
                // "Hardware|Disk".
                childNode.NavigateUrl = "AWAssetAuditedData.aspx?AssetID=" + expandingAsset._assetID + "&itemKey=" + key.Substring(nodeInfoloc + strNodeInfo.Length + 1) + "&Grouped=" + strGrouped ;
                childNode.Target = "AssetInfo";

                NodeInfo nInfo = new NodeInfo();
                nInfo.strNodeID = expandingAsset._assetID.ToString();
                nInfo.nodeType = NodeInfo.NODETYPE.NODE_ASSET;
                // The SubAsset subtype has no case in LoadSubTree; these nodes are never passed to
                // it here.
                nInfo.assetSubType = NodeInfo.ASSETSUBTYPE.Asset_SubAsset;
                nInfo.asset = expandingAsset;

                childNode.DataItem = nInfo;
                node.Nodes.Add(childNode);

                node = childNode;

            }

        }
    }

    private void LoadAssetFileSystem(DataTreeNode pNode)
    {

        NodeInfo nInfo = (NodeInfo)(pNode.DataItem);
        
        DataSet dsFolders = AssetDA.GetAssetFSFolder(nInfo.asset._assetID);

        DataSet dsFiles = AssetDA.GetAssetFSFile(nInfo.asset._assetID);

        // Both datasets must have a table, otherwise no folders are shown; the files table is
        // consumed only by the FileSystemFolderList constructor.
        if (dsFolders != null && dsFolders.Tables.Count > 0 &&
            dsFiles != null && dsFiles.Tables.Count > 0)
        {
            FileSystemFolderList folderList = new FileSystemFolderList(dsFolders.Tables[0], dsFiles.Tables[0]);

            AddFileSystem(pNode, folderList);
        }

    }
    /// <summary>
    /// Adds folder nodes only, recursing through each folder's FoldersList. These nodes get no
    /// NodeInfo and are not passed to LoadSubTree. Keys append "Folder|" plus the display name
    /// directly to the parent key, with no separator before "Folder".
    /// </summary>
    private void AddFileSystem(DataTreeNode expandingNode, List<FileSystemFolder> listFolders)
    {
        foreach (FileSystemFolder folder in listFolders)
        {
            string fsKey = expandingNode.Key + "Folder|" + folder.DisplayName;

            DataTreeNode childNode = new DataTreeNode();

            childNode.Key = fsKey;
            childNode.Text = folder.DisplayName;
            childNode.ImageUrl = "~/Application_Images/AWIcons/folder_16.png";
            childNode.Target = "AssetInfo";
            childNode.NavigateUrl = "AWAssetFS.aspx?FolderId=" + folder.FolderID;

            expandingNode.Nodes.Add(childNode);

            AddFileSystem(childNode, folder.FoldersList);

        }
    }

    private string GetAssetParentType(string strType)
    {
        if (htAssetType == null)
        {
            htAssetType = new Hashtable();
            DataSet ds = AssetDA.GetAssetType();

            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Hashtable.Add throws if the type table returns the same _ASSETTYPEID twice.
                    htAssetType.Add(dr["_ASSETTYPEID"].ToString(), dr["_PARENTID"].ToString());
                }
            }
        }

        // The Hashtable indexer returns null for a missing key, so an unknown type yields "".
        if (htAssetType[strType] != null)
            return htAssetType[strType].ToString();

        return "";
    }
    /// <summary>
    /// Despite its name, nAssetId receives an asset type ID. A category of 0 applies to every type.
    /// Otherwise the category must equal the type, or equal the type's immediate parent, and only
    /// one level up is checked. Example: category 5 and type 12 with parent 5 gives true; the same
    /// type with parent 3 gives false.
    /// </summary>
    private bool AppliedToAsset(int nCategoryId, int nAssetId)
    {

        if (nCategoryId != 0)
        {
            if (nCategoryId != nAssetId)
            {
                string strParentTypeId = GetAssetParentType(nAssetId.ToString());

                if (strParentTypeId == "" || strParentTypeId != nCategoryId.ToString())
                {
                    return false;
                }
            }
        }

        return true;

    }

    private void CreateAssetMainNode(DataTreeNode pNode, AssetObj obj)
    {
        DataTreeNode node = CreateAssetMainNode(obj);

        pNode.Nodes.Add(node);
        LoadSubTree(node);
    }
    private DataTreeNode CreateAssetMainNode(AssetObj obj)
    {
        DataTreeNode node = new DataTreeNode();
        node.Text = obj._name;
        // The "name|id" key format is what AddCategory searches for when it builds itemKey.
        node.Key = node.Text + "|" + obj._assetID;

        string strIcon = obj._icon;

        // Only these four icons get stock-status variants; the suffix goes before the
        // four-character ".png". Example: laptop.png in stock becomes laptop_stock.png, and in use
        // it stays laptop.png.
        if (strIcon == "computer.png" ||
            strIcon == "laptop.png" ||
            strIcon == "domaincontroller.png" ||
            strIcon == "server.png")
        {
            string strStatus = "";
            STOCKSTATUS nStatus = (STOCKSTATUS)obj._stockStatus;

            switch (nStatus)
            {
                case STOCKSTATUS.disposed:
                    strStatus = "_disposed";
                    break;
                case STOCKSTATUS.inuse:
                    break;
                case STOCKSTATUS.pendingdisposal:
                    strStatus = "_pending";
                    break;
                case STOCKSTATUS.stock:
                    strStatus = "_stock";
                    break;
            }

            strIcon = strIcon.Substring(0, strIcon.Length - 4) + strStatus + ".png";

            DateTime dteAudit = obj._lastAudit;
            // Only reachable for an in-use computer, because in-use adds no suffix and leaves the
            // name as computer.png; a never-audited one becomes computer_notaudited.png.
            if (dteAudit == DateTime.MinValue && nStatus == STOCKSTATUS.inuse && strIcon == "computer.png")
            {
                strIcon = strIcon.Substring(0, strIcon.Length - 4) + "_notaudited.png";
            }
 
        }

        node.ImageUrl = "~/Application_Images/AWIcons/" + strIcon;
        node.Target = "AssetInfo";
        node.NavigateUrl = "AWAssetInfo.aspx?AssetID=" + obj._assetID + "&sys_asset_id=" + obj._name;

        n_assetID = obj._assetID;

        NodeInfo nInfo = new NodeInfo();
        nInfo.strNodeID = obj._assetID.ToString();
        nInfo.nodeType = NodeInfo.NODETYPE.NODE_ASSET;
        nInfo.assetSubType = NodeInfo.ASSETSUBTYPE.Asset_Asset;
        nInfo.asset = obj;

        node.DataItem = nInfo;

        return node;
    }
    private void CreateAssetSubNode(DataTreeNode pNode, string strText, string strIcon, NodeInfo.ASSETSUBTYPE type)
    {
        NodeInfo pInfo = (NodeInfo)(pNode.DataItem);

        AssetObj asset = pInfo.asset;

        DataTreeNode node = new DataTreeNode();
        node.Text = strText;

        // Sub-node keys extend the parent asset key, so AddCategory's lookups, built from the same
        // parent key, land on these nodes.
        node.Key = pNode.Key + "|" + node.Text;

        node.ImageUrl = "~/Application_Images/AWIcons/" + strIcon;

        node.Target = "AssetInfo";
        
        if (type == NodeInfo.ASSETSUBTYPE.Asset_Application)
        {
            node.NavigateUrl = "AWAssetAppInfo.aspx?AssetID=" + asset._assetID;
        }
        else if (type == NodeInfo.ASSETSUBTYPE.Asset_History)
        {
            // With the setting at "false", the method returns before the node is added, so no
            // History node appears.
            if (SysDA.GetSettingValue("appallowviewinternethistory", Application) == "false")
                return;

            node.NavigateUrl = "AWAssetHis.aspx?AssetID=" + asset._assetID;
        }
        else if (type == NodeInfo.ASSETSUBTYPE.Asset_SubAsset ||
            type == NodeInfo.ASSETSUBTYPE.Asset_Hardware ||
            type == NodeInfo.ASSETSUBTYPE.Asset_Internet ||
            type == NodeInfo.ASSETSUBTYPE.Asset_System)
        {
            node.NavigateUrl = "AWAssetAuditedData.aspx?AssetID=" + asset._assetID;
        }
        else if (type == NodeInfo.ASSETSUBTYPE.Asset_FileSystem)
        {
            node.NavigateUrl = "AWAssetFS.aspx?AssetID=" + asset._assetID;
        }

        NodeInfo nInfo = new NodeInfo();
        nInfo.strNodeID = pInfo.strNodeID;
        nInfo.nodeType = NodeInfo.NODETYPE.NODE_ASSET;
        nInfo.assetSubType = type;
        nInfo.asset = asset;

        node.DataItem = nInfo;
        pNode.Nodes.Add(node);
        LoadSubTree(node);
    }
    
    /// <summary>
    /// Like CreateAssetSubNode, but every node links to the user-data page and carries the
    /// definition ID in its NodeInfo; the UserData subtype has no LoadSubTree case, so the node
    /// stays a leaf.
    /// </summary>
    private void CreateAssetUserData(DataTreeNode pNode, string strText, string strIcon, NodeInfo.ASSETSUBTYPE type, string strUserDataId)
    {

        NodeInfo pInfo = (NodeInfo)(pNode.DataItem);
        AssetObj asset = pInfo.asset;

        DataTreeNode node = new DataTreeNode();
        node.Text = strText;

        // Two definitions with the same name would produce the same key under one asset.
        node.Key = pNode.Key + "|" + node.Text;

        node.ImageUrl = "~/Application_Images/AWIcons/" + strIcon;
        node.NavigateUrl = "AWAssetUserData.aspx?AssetID=" + asset._assetID + "&CatID=" + strUserDataId;
        node.Target = "AssetInfo";

        NodeInfo nInfo = new NodeInfo();
        nInfo.strNodeID = pInfo.strNodeID;
        nInfo.nodeType = NodeInfo.NODETYPE.NODE_ASSET;
        nInfo.assetSubType = type;
        nInfo.asset = asset;
        nInfo.strUserDataId = strUserDataId;

        node.DataItem = nInfo;
        pNode.Nodes.Add(node);
        LoadSubTree(node);
    }

    private void LoadAllAssetRoot(DataTreeNode pNode)
    {
        
    }

}
