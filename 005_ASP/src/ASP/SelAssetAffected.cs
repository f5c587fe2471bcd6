/*
 * Builds a tree of asset groups (domains or locations, depending on AssetDA.bDomain) with their
 * assets, next to a destination list of selected assets. Drag and drop moves entries between the
 * tree and the list. LoadItems first fills the list and the htItem table from the query string,
 * then builds the tree, so assets already selected are left out of it. Init loads the user's sites
 * and companies into the htUserSite and htUserCompany tables. The tree builders then use these
 * tables, together with bCom and bResSite, to filter the tree. All of these fields are rebuilt on
 * each request, so on postbacks they stay empty unless a handler calls Init.
 */
namespace ASP
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Compilation;
    using System.Web.Profile;
    using System.Web.Hosting;
    using System.Web.UI;
    using System.Web.SessionState;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Data;
    using Telerik.Web.UI;

    public class SelAssetAffected : Page, IRequiresSessionState
    {

        private DataRow drUser;
        public bool bRefresh = false;
        /// <summary>
        /// Defaults to true. Init sets it to false when the user's sys_assetaccesssite value is
        /// "0", and after that no site or company filtering is applied.
        /// </summary>
        public bool bResSite = true;
        public Hashtable htAssetType;
        /// <summary>
        /// Holds a "true" entry for each sys_siteid value in the user's rows. A missing key causes
        /// a group or asset to be skipped.
        /// </summary>
        public Hashtable htUserSite;
        /// <summary>
        /// Keyed by the company names that UserDA.GetComNameFrmSiteId returns for the user's sites.
        /// LoadAssetTree checks top-level group names against it.
        /// </summary>
        public Hashtable htUserCompany;
        /// <summary>
        /// Keyed by the display texts of the preselected items. LoadGrpAsset skips any asset whose
        /// name is a key here.
        /// </summary>
        public Hashtable htItem;

        /// <summary>
        /// When true, top-level groups are treated as companies and site names are built as
        /// "company/site".
        /// </summary>
        public bool bCom = false;
        protected ScriptManager ScriptManager1;
        protected Label lbTTL;
        protected Label Label1;
        protected RadTreeView treeAsset;
        protected RadListBox RadListBoxDestination;
        protected HtmlForm form1;

        /// <summary>
        /// The login check follows the session flag. bCom is set on every request, but the list and
        /// tree are built only on the first request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["EUserAsstAffect"] == "EUserSelAsstAffected")
            {
                LayUtil.CheckLoginEUser(Session, Response);
            }
            else
                LayUtil.CheckLoginUser(Session, Response);
            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {
                bCom = true;
            }
            if ((!this.IsPostBack))
            {
                LoadItems();
                LayUtil.SetFont(this.form1, Application);
            }
        }

        /// <summary>
        /// Reads the current user's rows. The first row's sys_assetaccesssite decides whether site
        /// restriction applies. When it does, every row adds its site id and its company name, and
        /// repeated companies simply map to the same key.
        /// </summary>
        public void Init()
        {
            DataSet adsTemp = UserDA.GetUserInfoAndSite(Session["User"].ToString());
            if (adsTemp.Tables[0].Rows[0]["sys_assetaccesssite"].ToString() == "0")
                bResSite = false;
            if (bResSite)
            {
                htUserSite = new Hashtable();
                htUserCompany = new Hashtable();
                foreach (DataRow dr in adsTemp.Tables[0].Rows)
                {
                    htUserSite[dr["sys_siteid"].ToString()] = "true";
                    string strComName = UserDA.GetComNameFrmSiteId(dr["sys_siteid"].ToString());
                    if (htUserCompany[strComName] == null)
                    {
                        htUserCompany[strComName] = "true";
                    }

                }
            }
        }

        /// <summary>
        /// seltext and selval are parallel lists separated by "|". Both are indexed by the position
        /// in selval, so they need the same number of entries. For example, "PC1|PC2" with "12|15"
        /// adds the items PC1/12 and PC2/15 and puts PC1 and PC2 into htItem. Positions with an
        /// empty value are skipped.
        /// </summary>
        public void LoadItems()
        {
            this.ViewState["seltext"] = LayUtil.GetQueryString(Request, "seltext");
            this.ViewState["selval"] = LayUtil.GetQueryString(Request, "selval");
            this.ViewState["element"] = LayUtil.GetQueryString(Request, "element");
            htItem = new Hashtable();
            string[] strSelIDs = this.ViewState["seltext"].ToString().Split('|');
            string[] strSelVals = this.ViewState["selval"].ToString().Split('|');
            for (int i = 0; i < strSelVals.Length; i++)
            {
                if (strSelVals[i] != "")
                {
                    RadListBoxItem rlbItem = new RadListBoxItem(strSelIDs[i], strSelVals[i]);
                    this.RadListBoxDestination.Items.Add(rlbItem);
                    htItem[strSelIDs[i]] = "true";
                }
            }
            // The tree is built only after htItem is filled, so preselected assets are already
            // excluded.
            LoadAssetTree();
        }

        /// <summary>
        /// Builds the root level from the groups whose parent is "0". Init runs first so the site
        /// and company tables are ready for the filters.
        /// </summary>
        private void LoadAssetTree()
        {
            treeAsset.Nodes.Clear();

            Init();
            DataSet ds = AssetDA.GetGroups(AssetDA.bDomain, "0");
            if (((ds != null) 
                        && ((ds.Tables.Count > 0) 
                        && (ds.Tables[0].Rows.Count > 0))))
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // A root group is skipped only when companies are on, restriction is on, and
                    // its name is not in htUserCompany.
                    if ((((bCom == true) 
                                && ((bResSite == true) 
                                && (htUserCompany[dr["_NAME"].ToString()] == null))) == false))
                    {
                        RadTreeNode nodeTemp;
                        nodeTemp = new RadTreeNode();
                        nodeTemp.Text = dr["_NAME"].ToString();
                        if (AssetDA.bDomain == true)
                        {
                            nodeTemp.Value = "Domain" + dr["_DOMAINID"].ToString();
                            nodeTemp.ImageUrl = "~/Application_Images/AWIcons/domain16.png";
                        }
                        else
                        {
                            nodeTemp.Value = "Domain" + dr["_LOCATIONID"].ToString();
                            nodeTemp.ImageUrl = "~/Application_Images/AWIcons/location_16.png";
                        }
                        NodeInfo ni = new NodeInfo();
                        if (AssetDA.bDomain == true)
                        {
                            ni.strNodeID = dr["_DOMAINID"].ToString();
                        }
                        else
                        {
                            ni.strNodeID = dr["_LOCATIONID"].ToString();
                        }
                        // The node value ends up as the bare group id. LoadGrpGrp and LoadGrpAsset
                        // pass this value as the parent id when they load children.
                        nodeTemp.Value = ni.strNodeID;
                        ni.nodeType = NodeInfo.NODETYPE.group;
                        nodeTemp.DataItem = ni;
                        treeAsset.Nodes.Add(nodeTemp);
                        nodeTemp.Expanded = true;
                        this.LoadSubTree(nodeTemp);
                    }
                }
            }
        }

        /// <summary>
        /// Stock states used by CreateAssetMainNode to pick an icon suffix.
        /// </summary>
        public enum STOCKSTATUS
        {
            stock,
            inuse,
            pendingdisposal,
            disposed
        }        

        /// <summary>
        /// Only group nodes get children. Asset nodes stop the recursion, so the tree's depth
        /// follows the group hierarchy.
        /// </summary>
        private void LoadSubTree(RadTreeNode pNode)
        {
            NodeInfo ni = (NodeInfo)pNode.DataItem;
            if (ni.nodeType == NodeInfo.NODETYPE.group)
            {
                this.LoadGrpGrp(pNode);
                this.LoadGrpAsset(pNode);
            }
        }

        private void LoadGrpGrp(RadTreeNode pNode)
        {
            // Child groups are loaded when restriction is off, or when "viewassetinsubloc" holds a
            // value other than "" or "enduser", or when the node is not at the site level. The
            // site level is Level 1 with companies and Level 0 without. For example, a restricted
            // user with the setting empty and no companies gets only assets, and no sub-groups,
            // under each root node.
            if (!(bResSite) || ((SysDA.GetSettingValue("viewassetinsubloc", Application) != "") 
                        && (SysDA.GetSettingValue("viewassetinsubloc", Application) != "enduser"))
                    || ((bCom == true) 
                    && pNode.Level != 1)
                    || ((bCom == false) 
                    && pNode.Level != 0))
            {
                DataSet ds = AssetDA.GetGroups(AssetDA.bDomain, pNode.Value);
                if (((ds != null) 
                            && (ds.Tables.Count > 0)))
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Only children of a root node are checked against htUserSite. Without
                        // companies the key is the child's name. With companies it is
                        // "parent/child", for example "North/Plant1".
                        if ((bCom == false))
                        {
                            if (((pNode.ParentNode == null) 
                                        && (bResSite == true)))
                            {
                                string strSiteName = dr["_NAME"].ToString();
                                if ((htUserSite[strSiteName] == null))
                                {
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            if (((pNode.ParentNode == null) 
                                        && (bResSite == true)))
                            {
                                string strSiteName = pNode.Text + ("/" + dr["_NAME"].ToString());
                                if ((htUserSite[strSiteName] == null))
                                {
                                    continue;
                                }
                            }
                        }
                        RadTreeNode nodeTemp;
                        nodeTemp = new RadTreeNode();
                        nodeTemp.Text = dr["_NAME"].ToString();
                        if (AssetDA.bDomain == true)
                        {
                            nodeTemp.Value = "Domain" + dr["_DOMAINID"].ToString();
                            nodeTemp.ImageUrl = "~/Application_Images/AWIcons/domain16.png";
                        }
                        else
                        {
                            nodeTemp.Value = "Domain" + dr["_LOCATIONID"].ToString();
                            nodeTemp.ImageUrl = "~/Application_Images/AWIcons/location_16.png";
                        }
                        NodeInfo ni;
                        ni = new NodeInfo();
                        if (AssetDA.bDomain == true)
                        {
                            ni.strNodeID = dr["_DOMAINID"].ToString();
                        }
                        else
                        {
                            ni.strNodeID = dr["_LOCATIONID"].ToString();
                        }
                        nodeTemp.Value = ni.strNodeID;
                        ni.nodeType = NodeInfo.NODETYPE.group;
                        nodeTemp.DataItem = ni;
                        pNode.Nodes.Add(nodeTemp);
                        this.LoadSubTree(nodeTemp);
                    }
                }
            }
        }

        private void LoadGrpAsset(RadTreeNode pNode)
        {
            // Loads the assets under a group. Assets whose name is in htItem are skipped; htItem
            // is null on postbacks, so nothing is skipped then.
            DataSet ds = AssetDA.GetAssets(AssetDA.bDomain, pNode.Value);
            if (((ds != null) 
                        && (ds.Tables.Count > 0)))
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    AssetObj obj;
                    obj = new AssetObj(dr);
                    if ((htItem != null) && (htItem[obj._name]) != null)
                    {
                        continue;
                    }
                    // With restriction on and no companies, an asset directly under a root node is
                    // kept only if the site taken from its full location is in htUserSite. With
                    // companies, assets directly under a root node are always skipped, and assets
                    // under a site node need "company/site" in htUserSite. Deeper levels are not
                    // checked.
                    if (bResSite)
                    {
                        string strSiteName;
                        if (bCom == false)
                        {
                            if ((pNode.ParentNode == null))
                            {
                                strSiteName = GetSiteFrmLoc(obj._fullLocation);
                                if ((htUserSite[strSiteName] == null))
                                {
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            if ((pNode.ParentNode == null))
                            {
                                continue;
                            }
                            if ((pNode.ParentNode.ParentNode == null))
                            {
                                strSiteName = pNode.ParentNode.Text + ("/" + pNode.Text);
                                if ((htUserSite[strSiteName] == null))
                                {
                                    continue;
                                }
                            }
                        }
                    }
                    this.CreateAssetMainNode(pNode, obj);
                }
            }
        }

        /// <summary>
        /// Backslashes become slashes, and then the second and third segments are joined. For
        /// example, "\North\Plant1\Room3" splits into "", "North", "Plant1", "Room3" and gives
        /// "North/Plant1". A path with two segments or fewer, such as "\North", is returned whole
        /// as "/North".
        /// </summary>
        private string GetSiteFrmLoc(string strLoc)
        {
            string strFullLoc = strLoc.Replace('\\', '/');
            string[] tempLoc = strFullLoc.Split(new char[] {
                        '/'});
            if ((tempLoc.Length <= 2))
            {
                return strFullLoc;
            }
            else
            {
                return tempLoc[1] + ("/" + tempLoc[2]);
            }
        }

        private void CreateAssetMainNode(RadTreeNode pNode, AssetObj obj)
        {
            RadTreeNode nodeTemp = new RadTreeNode();
            nodeTemp.Text = obj._name;
            nodeTemp.Value = nodeTemp.Text + ("|" + obj._assetID);

            string icon = obj._icon;
            // Only these four device icons get a stock-state suffix. In-use keeps the base name,
            // and any status outside the switch also adds nothing. For example, "laptop.png" with
            // status disposed becomes "laptop_disposed.png".
            if (((((icon == "computer.png") 
                        || (icon == "laptop.png")) 
                        || (icon == "domaincontroller.png")) 
                        || (icon == "server.png")))
            {
                string addon = "";
                STOCKSTATUS stockStatus = obj._stockStatus;
                switch (stockStatus)
                {
                    case STOCKSTATUS.disposed:
                        addon = "_disposed";
                        break;
                    case STOCKSTATUS.inuse:
                        break;
                    case STOCKSTATUS.pendingdisposal:
                        addon = "_pending";
                        break;
                    case STOCKSTATUS.stock:
                        addon = "_stock";
                        break;
                }
                icon = icon.Substring(0, (icon.Length - 4)) + (addon + ".png");
                DateTime dtLastAudit = obj._lastAudit;
                // The not-audited icon applies only to in-use computers whose last audit is
                // DateTime.MinValue. The name is still "computer.png" here because in-use adds no
                // suffix.
                if (((dtLastAudit == DateTime.MinValue) 
                            && ((stockStatus == STOCKSTATUS.inuse) 
                            && (icon == "computer.png"))))
                {
                    icon = icon.Substring(0, (icon.Length - 4)) + "_notaudited.png";
                }
            }
            // Every asset node gets the value "asset", which replaces the value set earlier. The
            // asset id is kept in NodeInfo.strNodeID instead.
            nodeTemp.Value = "asset";
            nodeTemp.ImageUrl = "~/Application_Images/AWIcons/" + icon;
            NodeInfo ni = new NodeInfo();
            ni.strNodeID = obj._assetID.ToString();
            ni.nodeType = NodeInfo.NODETYPE.asset;
            ni.assetSubType = NodeInfo.ASSETSUBTYPE.main;
            ni.asset = obj;
            nodeTemp.DataItem = ni;
            pNode.Nodes.Add(nodeTemp);
            this.LoadSubTree(nodeTemp);
        }

        /// <summary>
        /// Nodes dropped on the list box become items with the same text and value, and are removed
        /// from the tree. If a list item is selected, the nodes are inserted after it in drag
        /// order: with index 2 selected, three nodes land at 3, 4 and 5. Otherwise they are
        /// appended. A drop anywhere else moves the nodes under the destination node.
        /// </summary>
        protected void treeAsset_NodeDrop(object sender, RadTreeNodeDragDropEventArgs e)
        {
            RadTreeNode sourceNode;
            if ((e.HtmlElementID == RadListBoxDestination.ClientID))
            {
                int intShift;
                intShift = 0;
                foreach (RadTreeNode it in e.DraggedNodes)
                {
                    sourceNode = it;
                    RadListBoxItem lbItem;
                    lbItem = new RadListBoxItem();
                    lbItem.Text = sourceNode.Text;
                    lbItem.Value = sourceNode.Value;
                    if ((RadListBoxDestination.SelectedIndex > -1))
                    {
                        RadListBoxDestination.Items.Insert(RadListBoxDestination.SelectedIndex + intShift + 1, lbItem);
                    }
                    else
                    {
                        this.RadListBoxDestination.Items.Add(lbItem);
                    }
                    sourceNode.Remove();
                    intShift = intShift + 1;
                }
            }
            else
            {
                foreach (RadTreeNode it in e.DraggedNodes)
                {
                    sourceNode = it;
                    sourceNode.Remove();
                    e.DestDragNode.Nodes.Add(sourceNode);
                }
            }
        }

        protected void RadListBoxDestination_ItemDropped(object sender, RadListBoxDroppedEventArgs e)
        {
            // Runs only when the items are dropped on the tree and a tree node is selected. Each
            // item becomes a child of that node and is then removed from the list.
            if ((e.HtmlElementID == treeAsset.ClientID)
                        && (this.treeAsset.SelectedNode != null))
            {
                RadTreeNode node;
                foreach (RadListBoxItem dragedItem in e.SourceDragItems)
                {
                    node = new RadTreeNode(dragedItem.Text);
                    this.treeAsset.SelectedNode.Nodes.Add(node);
                    node.Value = dragedItem.Value;
                    // A numeric value is treated as a group id. Init rebuilds the site tables for
                    // this postback, and then that group's assets are loaded under the new node.
                    if (LayUtil.IsNumeric(dragedItem.Value))
                    {
                        this.Init();
                        LoadGrpAsset(node);
                    }
                    dragedItem.Remove();
                }
            }
        }

        /// <summary>
        /// These two members return typed views of the current context's profile and application
        /// instance, and hide the base members of the same name.
        /// </summary>
        protected new DefaultProfile Profile
        {
            get
            {
                return ((DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected new global_asax ApplicationInstance
        {
            get
            {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
    }
}
