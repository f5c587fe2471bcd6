/*
 * Lets an administrator choose which directory containers or users are imported for one LDAP
 * configuration. On the first request it reads that configuration by the numeric sys_ldap_id from
 * the query string and binds to the server. It then builds a tree of only those entries that are,
 * or contain, users, groups or organizationalperson objects, checking nodes from the paths already
 * saved. Saving deletes the stored selection for this id and writes back every topmost fully
 * checked node. The script timeout is raised to 3600 seconds while the page runs.
 */
using System;
using System.Data;
using System.DirectoryServices;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.NavigationControls;

public class UtlImpADFilter : System.Web.UI.Page
{
    /// <summary>
    /// Saved selection paths for this LDAP id, keyed by sys_userou_id. LoadUserTree fills it before
    /// LoadTree reads it.
    /// </summary>
    private Hashtable htADSel;
    /// <summary>
    /// LDAP settings read in InitCtrl and used by LoadUserTree; it is filled only on the first
    /// request.
    /// </summary>
    private Hashtable htSetting;
    private Hashtable UserUncheck;
    private int timeOut;

    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected Label lbMsg;
    protected HyperLink hlBack;
    protected ImageButton imgSaveSel;
    protected WebDataTree treeADUsers;
    protected Label lbOpMsg;
    protected Label lbTotal;
    protected Label lbValid;
    protected Label lbNullPK;
    protected Label lbInvalidPK;
    protected Label lbFilterout;
    protected Label lbLicense;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected Label lblMsg;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialoMsg;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    private void Page_Init(object sender, EventArgs e)
    {
        // The previous timeout is kept so Page_Unload can put it back.
        timeOut = Server.ScriptTimeout;
        Server.ScriptTimeout = 3600;
    }

    private void Page_Unload(object sender, EventArgs e)
    {
        // Restores the saved timeout, or uses 3600 when no value above zero was recorded.
        if (timeOut > 0)
        {
            Server.ScriptTimeout = timeOut;
        }
        else
        {
            Server.ScriptTimeout = 3600;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void InitCtrl()
    {
        ViewState["sys_ldap_id"] = LayUtil.GetQueryString(Request, "sys_ldap_id");
        // The name is HTML-encoded before it appears in the title.
        ViewState["sys_ldap_name"] = HttpUtility.HtmlEncode(Convert.ToString(LayUtil.GetQueryString(Request, "sys_ldap_name")));

        // "type=user" selects the user list as the back link and the user term. Any other value
        // selects the end-user list and term.
        if (LayUtil.GetQueryString(Request, "type") == "user")
        {
            hlBack.NavigateUrl = "UtlImpUserADList.aspx";
            lbTTL.Text = "Import " + Application["appuserterm"] + ": Filters for " + ViewState["sys_ldap_name"];
        }
        else
        {            
            hlBack.NavigateUrl = "UtlImpEUserADList.aspx";
            lbTTL.Text = "Import " + Application["appenduserterm"] + ": Filters for " + ViewState["sys_ldap_name"];
        }

        Boolean bEndUser;
        String strLdapID = ViewState["sys_ldap_id"].ToString();
        // A non-numeric id ends the response before any lookup.
        if (!LayUtil.IsNumeric(strLdapID))
        {
            Response.End();
            return;
        }

        htSetting = new Hashtable();
        
        DataSet ds = UtlDA.GetLDAPInfo(strLdapID);
        if ((ds != null) && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
        {
            DataRow row = ds.Tables[0].Rows[0];
            htSetting["sys_filter_emptyemail"] = row["sys_filter_emptyemail"].ToString();
            htSetting["sys_ldap_server"] = row["sys_ldap_server"].ToString();
            htSetting["sys_ldap_user"] = row["sys_ldap_user"].ToString();
            htSetting["sys_ldap_pass"] = row["sys_ldap_pass"].ToString();
            htSetting["sys_base_dn"] = row["sys_base_dn"].ToString();
        }
        else
        {
            Response.End();
            return;
        }

        lbMsg.Text = "";
        bEndUser = (htSetting["sys_filter_emptyemail"].ToString() == "1");
        String strLDAPServer = htSetting["sys_ldap_server"].ToString();
        // The tree loads only when a server is configured. Any exception during loading leaves a
        // short message instead of the tree.
        if (strLDAPServer != "")
        {
            try
            {
                LoadUserTree();
            }
            catch (Exception)
            {
                lbMsg.Text = "Failed to load data from LDAP Server.";
            }
        }
        else
        {
            lbMsg.Text = "The 'LDAP Active Directory' option is not configured";
        }

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LayUtil.SetFont(form1, Application);
    }

    private void LoadUserTree()
    {

        String strLDAPServer = htSetting["sys_ldap_server"].ToString();
        String strLDAPUser = htSetting["sys_ldap_user"].ToString();
        String strLDAPPass = htSetting["sys_ldap_pass"].ToString();
        String strBaseDN = htSetting["sys_base_dn"].ToString();
        if (strBaseDN != "")
        {
            strLDAPServer = FormUtil.GetFullOUPath(strLDAPServer, strBaseDN);
        }

        // With no bind user the entry is opened anonymously; otherwise it uses the stored user
        // name and password.
        DirectoryEntry root;
        if (strLDAPUser == "")
        {
            root = new DirectoryEntry(strLDAPServer, "", "", AuthenticationTypes.Anonymous);
        }
        else
        {
            root = new DirectoryEntry(strLDAPServer, strLDAPUser, strLDAPPass);
        }

        object nativeObject;
        try
        {
            // Reading NativeObject forces the bind, so an unreachable server or a rejected login
            // surfaces here as a COMException and no tree is built.
            nativeObject = root.NativeObject;
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            lbMsg.Text = "Cannot connect to LDAP Server'" + strLDAPServer + "'. Please check.";
            return;
        }

        htADSel = new Hashtable();
        string sys_ldap_id = ViewState["sys_ldap_id"].ToString();
        DataSet ds = EUserDA.GetEUserADSel(sys_ldap_id);
        if ((ds != null) && (ds.Tables.Count > 0))
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                htADSel[dr["sys_userou_id"].ToString()] = "true";
            }
        }

        // The root shows the server string (with base DN when set). Its value is the entry path,
        // the same form SaveTreeSel stores and htADSel is keyed by.
        DataTreeNode rootNode = new DataTreeNode();
        rootNode.Text = strLDAPServer;
        rootNode.Value = root.Path;
        treeADUsers.Nodes.Add(rootNode);
        UserUncheck = new Hashtable();
        int st = LoadTree(rootNode, root, false);

        rootNode.Expanded = true;
    }

    /// <summary>
    /// Adds a child node for each entry OUHasUser accepts, recursing into it, and returns this
    /// node's state: 0 checked, 1 partial (or checked through a saved ancestor), 2 unchecked. bInc
    /// turns true once this node or any ancestor has a saved path, and then every node below is
    /// checked.
    /// </summary>
    private int LoadTree(DataTreeNode node, DirectoryEntry entry, Boolean bInc)
    {
        int ret = 1; // 0--Check, 1--Partially Check, 2--Uncheck
        bool bInList = false;
        bool bUnChkList = false;
        bool bChkList = false;
        string uName = string.Empty;

        // A saved node forces its whole subtree to checked.
        if (htADSel.ContainsKey(node.Value))
        {
            bInc = true;
            uName = node.Value.Substring(3);
        }
        foreach (DirectoryEntry de in entry.Children)
        {
            if (OUHasUser(de))
            {
                DataTreeNode nd = new DataTreeNode();
                // The display text drops the first three characters of the entry name.
                nd.Text = de.Name.Substring(3);
                uName = nd.Text; 
                node.Nodes.Add(nd);
                nd.Value = de.Path;
                int chk = LoadTree(nd, de, bInc);
                // A child result of 0 sets bUnChkList, 1 sets bChkList and 2 sets bInList; the
                // node's own state follows from which flags are set.
                if (chk == 0)
                {
                    bUnChkList = true;
                }
                else if (chk == 1)
                {
                    bChkList = true;
                }
                else
                {
                    bInList = true;
                }
            }
        }

        // A node checked through bInc keeps ret at 1, so a saved child makes its unsaved parent
        // Partial.
        if (bInc)
        {
            node.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
        }
        else
        {
            // If every shown child is unchecked, the node is unchecked (2); if every one is
            // checked, the node is checked (0). A leaf is checked only when its own path is saved,
            // and any mix is Partial (1). For example, an OU with one checked and one unchecked
            // child returns 1.
            if ((bInList == true) &&
                (bChkList == false) &&
                (bUnChkList == false))
            {
                ret = 2;
                node.CheckState = Infragistics.Web.UI.CheckBoxState.Unchecked;
            }
            else if (((bInList == false) && (bChkList == false)) &&
                    (bUnChkList == true))
            {
                ret = 0;
                node.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
            }
            else if ((bInList == false) &&
                (bChkList == false) &&
                (bUnChkList == false))
            {
                if (htADSel.ContainsKey(node.Value))
                {
                    ret = 0;
                    node.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
                }
                else
                {
                    ret = 2;
                    node.CheckState = Infragistics.Web.UI.CheckBoxState.Unchecked;
                    // Each unchecked leaf is recorded in UserUncheck under uName.
                    UserUncheck[uName] = true;
                }
            }
            else
            {
                ret = 1;
                node.CheckState = Infragistics.Web.UI.CheckBoxState.Partial;
            }
        }

        // Nodes with children get the OU icon; leaves get the end-user icon.
        if (node.Nodes.Count > 0)
        {
            node.ImageUrl = "~/Application_Images/16x16/Ou.png";
        }
        else
        {
            node.ImageUrl = "~/Application_Images/16x16/end_user.png";
        }
        return ret;
    }

    /// <summary>
    /// Returns true when the entry is a user, group or organizationalperson, or when any descendant
    /// is. Otherwise the whole subtree is searched before returning false.
    /// </summary>
    private Boolean OUHasUser(DirectoryEntry de)
    {
        if ((de.SchemaClassName.ToLower() == "user") || (de.SchemaClassName.ToLower() == "group") || (de.SchemaClassName.ToLower() == "organizationalperson"))
            return true;
        foreach (DirectoryEntry cde in de.Children)
        {
            if (OUHasUser(cde))
                return true;
        }
        return false;
    }


    /// <summary>
    /// Stores a checked node's path without visiting its children, skips unchecked nodes, and
    /// descends into Partial ones. For a Partial OU whose only checked child is one user, just that
    /// user's path is stored.
    /// </summary>
    private void SaveTreeSel(DataTreeNode node)
    {
        if (node.CheckState == Infragistics.Web.UI.CheckBoxState.Checked)
        {
            EUserDA.InsEUserADSel(ViewState["sys_ldap_id"].ToString(), node.Value);
        }
        else if (node.CheckState == Infragistics.Web.UI.CheckBoxState.Unchecked)
        {
            return;
        }
        else
        {
            foreach (DataTreeNode nd in node.Nodes)
            {
                SaveTreeSel(nd);
            }
        }
    }

    

    protected void imgSaveSel_Click(object sender, ImageClickEventArgs e)
    {
        // Saving with nothing checked is refused with a dialog, so the stored selection is not
        // wiped.
        if (treeADUsers.CheckedNodes.Count <= 0)
        {
            lblMsg.Text = "Please select a record from list before save.";
            dialoMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            return;
        }

        // The previous selection for this id is removed first, so the stored set matches exactly
        // what the tree shows now.
        EUserDA.DelEUserADSel(ViewState["sys_ldap_id"].ToString());
        if (treeADUsers.Nodes.Count > 0)
        {
            // Nodes[0] is the single root node added by LoadUserTree.
            SaveTreeSel(treeADUsers.Nodes[0]);
        }
        lbOpMsg.Text = "Saved.";
    }

    protected void imgViewLog_Click(object sender, ImageClickEventArgs e)
    {
    }
}
