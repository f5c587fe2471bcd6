/*
 * Lets an administrator choose which Active Directory containers feed a user import, for one LDAP
 * configuration given by the query string. On the first request InitCtrl reads the LDAP settings
 * and the saved selections, then LoadUserTree binds to the directory and LoadTree builds a
 * checkbox tree of every container that holds users, groups or persons. Saved selections are
 * container paths: LoadTree marks them checked, and the save handler writes back only the highest
 * fully checked nodes. The LDAP id lives in ViewState so the save postback can reach it, while the
 * hashtables are rebuilt on every load and only live for one request.
 */
using System;
using System.Collections;
using System.Data;
using ASP;

/// <summary>
/// UtlImpADFilter
/// </summary>
public class UtlImpADFilter : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// Keys are saved container paths for this LDAP id; LoadTree compares them with each node's
    /// Value, which holds the entry Path.
    /// </summary>
    private Hashtable htADSel;
    /// <summary>
    /// LDAP settings read from the database row in InitCtrl and used by LoadUserTree within the
    /// same request.
    /// </summary>
    private Hashtable htSetting;
    private Hashtable UserUncheck;
    /// <summary>
    /// ScriptTimeout in force before Page_Init raised it, so Page_Unload can put it back.
    /// </summary>
    private int timeOut;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    
    protected global::System.Web.UI.WebControls.Label lbTTL;
    
    protected global::System.Web.UI.WebControls.Label lbMsg;
    
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    
    protected global::System.Web.UI.WebControls.ImageButton imgSaveSel;
    
    protected global::Infragistics.Web.UI.NavigationControls.WebDataTree treeADUsers;
    
    protected global::System.Web.UI.WebControls.Label lbOpMsg;
    
    protected global::System.Web.UI.WebControls.Label lbTotal;
    
    protected global::System.Web.UI.WebControls.Label lbValid;
    
    protected global::System.Web.UI.WebControls.Label lbNullPK;
    
    protected global::System.Web.UI.WebControls.Label lbInvalidPK;
    
    protected global::System.Web.UI.WebControls.Label lbFilterout;
    
    protected global::System.Web.UI.WebControls.Label lbLicense;
    
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    
    protected global::System.Web.UI.WebControls.Label lblMsg;
    
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialoMsg;
    
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    private void Page_Init(object sender, System.EventArgs e)
    {
        this.timeOut = Server.ScriptTimeout;
        // Allows up to 3600 seconds (one hour) because walking a large directory recursively can
        // take a long time.
        Server.ScriptTimeout = 3600 * 1;
    }
    
    private void Page_Unload(object sender, System.EventArgs e)
    {
        // Restores the saved timeout only if it was positive, otherwise leaves the one-hour value.
        if (this.timeOut > 0)
            Server.ScriptTimeout = this.timeOut;
        else
            Server.ScriptTimeout = 3600 * 1;
    }
    
    protected void Page_Load(object sender, System.EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
        }
    }
    
    private void InitCtrl()
    {
        // Kept in ViewState so imgSaveSel_Click can still read the id on postback, when InitCtrl
        // does not run.
        this.ViewState["sys_ldap_id"] = LayUtil.GetQueryString(Request, "sys_ldap_id");
        // HTML-encoded because the name is placed directly into the title label text.
        this.ViewState["sys_ldap_name"] = System.Web.HttpUtility.HtmlEncode(LayUtil.GetQueryString(Request, "sys_ldap_name"));
        if (LayUtil.GetQueryString(Request, "type") == "user")
        {
            this.hlBack.NavigateUrl = "UtlImpUserADList.aspx";
            this.lbTTL.Text = "Import " + Application["appuserterm"] + ": Filters for " + this.ViewState["sys_ldap_name"];
        }
        else
        {
            this.hlBack.NavigateUrl = "UtlImpEUserADList.aspx";
            this.lbTTL.Text = "Import " + Application["appenduserterm"] + ": Filters for " + this.ViewState["sys_ldap_name"];
        }
        string LDAPID = this.ViewState["sys_ldap_id"].ToString();
        // A non-numeric id ends the response before any database lookup is made.
        if (!LayUtil.IsNumeric(LDAPID))
        {
            Response.End();
            return;
        }
        //-- retrieval LDAP setting from db
        this.htSetting = new Hashtable();
        DataSet ds = UtlDA.GetLDAPInfo(LDAPID);
        if ((ds != null) && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0)) {
            DataRow dr = ds.Tables[0].Rows[0];            
            this.htSetting["sys_filter_emptyemail"] = dr["sys_filter_emptyemail"].ToString();
            this.htSetting["sys_ldap_server"] = dr["sys_ldap_server"].ToString();
            this.htSetting["sys_ldap_user"] = dr["sys_ldap_user"].ToString();
            this.htSetting["sys_ldap_pass"] = dr["sys_ldap_pass"].ToString();
            this.htSetting["sys_base_dn"] = dr["sys_base_dn"].ToString();
        }
        else
        {
            // No LDAP row for this id also ends the response, so the lookups into htSetting below
            // always find their keys.
            Response.End();
            return;
        }

        this.lbMsg.Text = "";

        string FilterMailEmpty = htSetting["sys_filter_emptyemail"].ToString();

        //-- check ldap config
        string LDAPServer = htSetting["sys_ldap_server"].ToString();
        if (LDAPServer != "")
        {
            //-- load ad user tree
            try
            {                
                // Any exception other than a failed bind, which LoadUserTree handles itself, ends
                // up here as a generic message.
                LoadUserTree();
            }
            catch (Exception)
            {
                this.lbMsg.Text = ("Failed to load data from LDAP Server.");
            }
        }
        else
            this.lbMsg.Text = ("The 'LDAP Active Directory' option is not configured");
        this.dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LayUtil.SetFont(this.form1, Application);
    }
    
    private void LoadUserTree()
    {
        string LDAPServer = htSetting["sys_ldap_server"].ToString();
        string sys_ldap_user = htSetting["sys_ldap_user"].ToString();
        string sys_ldap_pass = htSetting["sys_ldap_pass"].ToString();
        string BaseDN = this.htSetting["sys_base_dn"].ToString();

        if (BaseDN != "")
        {
            // When a base DN is set, the server path is combined with it, so the tree starts at
            // that container.
            LDAPServer = FormUtil.GetFullOUPath(LDAPServer, BaseDN);
        }
        System.DirectoryServices.DirectoryEntry rootEntry;
        // An empty user name selects an anonymous bind; otherwise the stored user name and
        // password are used.
        if (sys_ldap_user == "")
            rootEntry = new System.DirectoryServices.DirectoryEntry(LDAPServer, "",
                "", System.DirectoryServices.AuthenticationTypes.Anonymous);
        else
            rootEntry = new System.DirectoryServices.DirectoryEntry(LDAPServer, sys_ldap_user, sys_ldap_pass);
        try
        {
            // Forces the bind now, so connection or credential problems show up here rather than
            // while the tree is walked.
            rootEntry.RefreshCache();
        }
        catch (Exception ex) when (LdapAuthentication.BindFailed(ex))
        {
            this.lbMsg.Text = ("Cannot connect to LDAP Server'" + LDAPServer + "'. Please check.");
            return;
        }

        //-- check existing selected records
        this.htADSel = new Hashtable();
        
        string LDAPID = this.ViewState["sys_ldap_id"].ToString();
        DataSet ds = EUserDA.GetEUserADSel(LDAPID);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The value is never read; only the presence of the key matters.
                this.htADSel[dr["sys_userou_id"].ToString()] = "true";
            }
        }

        //-- create root node
        Infragistics.Web.UI.NavigationControls.DataTreeNode rootNode = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
        rootNode.Text = LDAPServer;
        rootNode.Value = rootEntry.Path;
        this.treeADUsers.Nodes.Add(rootNode);

        this.UserUncheck = new Hashtable(); //-- store leaves unchecked
        // The root starts with bInc false, so nothing is checked except what the saved paths
        // imply.
        LoadTree(rootNode, rootEntry, false);
        rootNode.Expanded = true;
    }

    private int LoadTree(Infragistics.Web.UI.NavigationControls.DataTreeNode node, System.DirectoryServices.DirectoryEntry entry, bool bInc)
    {
        // Returns the node's state to its parent: 0 when all user-bearing children are included, 2
        // when none are, 1 for a mix.
        int result = 1; //-- 0=inc, 1=mix, 2=non
        bool inc = false; bool non = false; bool mix = false;
        string OU = "";
        if (this.htADSel.ContainsKey(node.Value))
        {
            // A saved path checks this node and, through bInc, every node below it, whatever the
            // children report.
            bInc = true;
            OU = node.Value.Substring(3);
        }

        //-- child node
        foreach (System.DirectoryServices.DirectoryEntry childEntry in entry.Children)
        {
            // Children holding no users anywhere in their subtree are left out, so leaves are
            // users, groups or persons, or containers that lead to them.
            if (OUHasUser(childEntry))
            {
                Infragistics.Web.UI.NavigationControls.DataTreeNode childNode = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
                // Drops the first three characters of the name, such as the prefix in "OU=Sales",
                // leaving "Sales" as the label.
                childNode.Text = childEntry.Name.Substring(3);
                OU = childNode.Text;
                node.Nodes.Add(childNode);
                childNode.Value = childEntry.Path;

                // Recursing builds the whole subtree before this node's own state is worked out
                // from its children's results.
                int childResult = LoadTree(childNode, childEntry, bInc);
                switch(childResult)
                {
                    case 0: inc = true; break;
                    case 1: mix = true; break;
                    default: non = true; break;
                }
            }
        }

        //-- current node checkbox state        
        if (bInc)
        {
            node.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
        }
        else if (non && !mix && !inc)
        {
            result = 2;
            node.CheckState = Infragistics.Web.UI.CheckBoxState.Unchecked;
        }
        else if (!non && !mix && inc)
        {
            result = 0;
            node.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
        }
        else if (!non && !mix && !inc)
        {
            if (this.htADSel.ContainsKey(node.Value))
            {
                result = 0;
                node.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
            }
            else
            {
                result = 2;
                node.CheckState = Infragistics.Web.UI.CheckBoxState.Unchecked;
                // Records the unchecked leaf under the current value of OU.
                this.UserUncheck[OU] = true;
            }
        }
        else
        {
            result = 1;
            node.CheckState = Infragistics.Web.UI.CheckBoxState.Partial;
        }

        //-- set node image 
        if (node.Nodes.Count > 0)
            node.ImageUrl = "~/Application_Images/16x16/Ou.png";
        else
            node.ImageUrl = "~/Application_Images/16x16/end_user.png";

        return result;
    }
    
    private bool OUHasUser(System.DirectoryServices.DirectoryEntry de)
    {
        // A user, group or organizationalPerson entry counts by itself; the name is lower-cased,
        // so the match ignores case.
        if (de.SchemaClassName.ToLower() == "user"
            || de.SchemaClassName.ToLower() == "group"
            || de.SchemaClassName.ToLower() == "organizationalperson")
            return true;
        else
        {
            // Otherwise searches the children depth first and stops at the first match, so a
            // container with a user deep inside still counts.
            foreach(System.DirectoryServices.DirectoryEntry childEntry in de.Children)
            {
                if (OUHasUser(childEntry))
                    return true;
            }
            return false;
        }
    }
    
    private void SaveTreeSel(Infragistics.Web.UI.NavigationControls.DataTreeNode node)
    {
        //-- save to DB
        if (node.CheckState == Infragistics.Web.UI.CheckBoxState.Checked)
        {
            // A checked node is saved as a single path and its children are not visited, because a
            // saved path checks its whole subtree on the next load.
            EUserDA.InsEUserADSel(this.ViewState["sys_ldap_id"].ToString(), node.Value); 
            return;
        }
        else if (node.CheckState == Infragistics.Web.UI.CheckBoxState.Unchecked)
        {
            return;
        }
        else
        {
            // Partial nodes are walked further. Example: root partial with child A checked and
            // child B unchecked saves only A's path.
            foreach (Infragistics.Web.UI.NavigationControls.DataTreeNode childNode in node.Nodes)
            {
                SaveTreeSel(childNode);
            }
        }
    }
    
    protected void imgSaveSel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Saving needs at least one checked node; otherwise a dialog is shown and the stored
        // selections stay as they are.
        if (this.treeADUsers.CheckedNodes.Count > 0)
        {
            //-- save selected records to DB
            EUserDA.DelEUserADSel(this.ViewState["sys_ldap_id"].ToString());
            if (this.treeADUsers.Nodes.Count > 0)
            {
                // Walking starts at the single root node that LoadUserTree added.
                this.SaveTreeSel(this.treeADUsers.Nodes[0]);
            }
            this.lbOpMsg.Text = ("Saved.");
        }
        else
        {
            lblMsg.Text = "Please select a record from list before save.";
            dialoMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        }
    }
    
    protected void imgViewLog_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
    }

    /// <summary>
    /// Gets the typed user profile.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            // Hides the base Profile member with a version typed as DefaultProfile by casting the
            // context profile.
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    /// <summary>
    /// Gets the strongly typed application object. 
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            // Hides the base ApplicationInstance member with a version cast to the site's
            // global_asax type.
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
}
