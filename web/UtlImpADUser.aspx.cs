/*
 * Builds a checkbox tree of Active Directory containers, saves which branches an administrator
 * ticked, and imports the users under those branches into the user table. Each request reloads the
 * LDAP settings in GetSetting. On first load, InitCtrl and LoadUserTree walk the directory and set
 * each node's check state from the saved selection in htADSel. Saving and importing both walk the
 * tree the same way: they stop at fully checked nodes and descend through partial ones. ImportUser
 * updates or inserts a row per user through the field mapping, and every step is written to a text
 * log whose counts fill the result labels.
 */
using System;
using Infragistics.Web.UI.NavigationControls;
using System.Collections;
using System.Data;
using System.DirectoryServices;
using System.Data.SqlClient;
using System.IO;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

public class UtlImpADUser : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected Label lbMsg;
    protected Label lbOpMsg;
    protected ImageButton imgSaveSel;
    protected ImageButton imgImport;
    protected WebDataTree treeADUsers;
    protected Label lbTotal;
    protected Label lbValid;
    protected Label lbNullPK;
    protected Label lbInvalidPK;
    protected Label lbFilterout;
    protected Label lbLicense;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected Label lbMsg2;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// hashtable of selected AD node
    /// </summary>
    private Hashtable htADSel;

    /// <summary>
    /// all current user
    /// </summary>
    private Hashtable htUser;

    /// <summary>
    /// mapped fields for AD and eWin
    /// </summary>
    private Hashtable htMapFld;

    /// <summary>
    /// Lower-cased usernames met in this import; after the walk, any existing user missing from
    /// here is reported as no longer in the directory.
    /// </summary>
    private Hashtable htADUser;

    /// <summary>
    /// Filled from the settings row on every request, so it is ready for postback handlers as well
    /// as first load.
    /// </summary>
    private Hashtable htSetting;
    private DataSet dsMapping;

    /// <summary>
    /// Result counters; ImgLdapUser resets them to zero before each import so the labels reflect
    /// one run only.
    /// </summary>
    private int nTotal = 0;

    private int nFilteredUser = 0;
    private int nLicUser = 0;
    private int nInsUser = 0;
    private int nUpdUser = 0;
    private int nUsername=0;
    private int nError = 0;

    /// <summary>
    /// Log file handles; swFile is the only writer used, and fsFile is kept only when an existing
    /// file was opened so CloseADFile can close it too.
    /// </summary>
    private FileInfo fiFile = null;
    private FileStream fsFile = null;
    private StreamWriter swFile = null;
    /// <summary>
    /// Id of the Active Directory settings record; it keys the saved selection, the field mapping,
    /// the import schedule and the log file name.
    /// </summary>
    public string g_strId;

    private int timeOut;
    /// <summary>
    /// The import can walk a large directory, so the request time limit is raised to 3600 seconds
    /// and the previous value is kept for Page_Unload to restore.
    /// </summary>
    private void Page_Init(object sender, EventArgs e)
    {
        timeOut = Server.ScriptTimeout;
        Server.ScriptTimeout = 3600;
    }

    private void Page_Unload(object sender, EventArgs e)
    {
        Server.ScriptTimeout = timeOut;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
         // The admin check runs before anything else; settings are read on every request because
         // postback handlers need g_strId and htSetting.
         LayUtil.CheckLoginAdmin(Session, Response);
        GetSetting();
        if (!IsPostBack)
        {
            InitCtrl();
        }        
    }

    private void GetSetting()
    {
        // When no settings row exists, one is created with empty LDAP values and its id is taken
        // from GetMaxId; an empty id ends the response, since nothing later can work without it.
        htSetting = new Hashtable();

        DataSet ds = UtlDA.GetUserAD();
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            UtlDA.InsServer("", "user", "Active Directory", "", "true", "0", "", "", "", "", "");
            g_strId = UtlDA.GetMaxId();
            if (g_strId == "")
            {
                Response.End();
            }
            // Empty server here sends InitCtrl to the settings page, because no tree can be built.
            htSetting["sys_filter_emptyemail"] = "true";
            htSetting["sys_ldap_server"] = "";
            htSetting["sys_ldap_user"] = "";
            htSetting["sys_ldap_pass"] = "";
            htSetting["sys_company_id"] = "";
            htSetting["sys_def_pass"] = "";
            htSetting["sys_base_dn"] = "";
        }
        else
        {
            DataRow drSetting = ds.Tables[0].Rows[0];

            htSetting["sys_filter_emptyemail"] = drSetting["sys_filter_emptyemail"].ToString();
            htSetting["sys_ldap_server"] = drSetting["sys_ldap_server"].ToString();
            htSetting["sys_ldap_user"] = drSetting["sys_ldap_user"].ToString();
            htSetting["sys_ldap_pass"] = drSetting["sys_ldap_pass"].ToString();
            htSetting["sys_company_id"] = drSetting["sys_company_id"].ToString();
            htSetting["sys_def_pass"] = drSetting["sys_def_pass"].ToString();
            htSetting["sys_base_dn"] = drSetting["sys_base_dn"].ToString();

            g_strId = drSetting["sys_ldap_id"].ToString();
        }
    }

    private void InitCtrl()
    {
        lbTTL.Text = "Active Directory Import " + (string)Application["appuserterm"];
        lbMsg.Text = "";

        string strFilter = htSetting["sys_filter_emptyemail"].ToString();
        string strLdapServer = htSetting["sys_ldap_server"].ToString();
        // The tree is built only on first load; later postbacks read the nodes and check states as
        // the control brings them back.
        if (strLdapServer != "")
        {
            try
            {
                LoadUserTree();
            }
             catch (Exception ex) when (LdapAuthentication.BindFailed(ex))
            {
                lbMsg.Text = "Cannot connect to LDAP Server'" + strLdapServer + "'. Please check.";
            }
        }
        else
        {
            // Redirect ends this request, so the message below is not what the user sees; the
            // settings page opens for id 1.
            Response.Redirect("UtlImportADUserSetting.aspx?sys_ldap_id=1");
            lbMsg.Text ="The 'LDAP Active Directory' option is not configured";
        }
        imgImport.ToolTip = "Import " + Application["appuserterm"] + "s";
        imgImport.AlternateText = "Import " + Application["appuserterm"] + "s";
        // Both dialogs start hidden; ImgLdapUser shows one of them after an import.
        this.dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LayUtil.SetFont(form1, Application);
    }

    private void LoadUserTree()
    {
        string strADServer = htSetting["sys_ldap_server"].ToString();
        string strUser = htSetting["sys_ldap_user"].ToString();
        string strPass = htSetting["sys_ldap_pass"].ToString();
        string strBaseDN = htSetting["sys_base_dn"].ToString();

        if (strBaseDN != "")
        {
            // A non-empty base DN narrows the root to that container, so the tree starts below it.
            strADServer = FormUtil.GetFullOUPath(strADServer, strBaseDN);
        }

        DirectoryEntry rootEntry;
        // With no bind user configured, the directory is opened anonymously; otherwise the stored
        // user and password are used.
        if (strUser == "")
        {
            rootEntry = 
                new DirectoryEntry(strADServer, "", "", AuthenticationTypes.Anonymous);
        }
        else
        {
            rootEntry = new DirectoryEntry(strADServer, strUser, strPass);
        }
        
        try
        {
            // A failed bind is reported, but loading still continues with the unbound entry.
            // Enumerating its children then throws COMException (under Mono, LdapException), which InitCtrl catches.
            rootEntry.RefreshCache();
        }
        catch (Exception ex) when (LdapAuthentication.BindFailed(ex))
        {
            lbMsg.Text = "Cannot connect to LDAP Server'" + strADServer + "'. Please check.";
        }

        // Saved selection for this settings record, read before LoadTree so each node can look
        // itself up by path.
        htADSel = new Hashtable();
        DataSet ds = UserDA.GetUserADSel(g_strId);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                htADSel[dr["sys_userou_id"].ToString()] = "true";
            }
        }

        // The root node shows the server string but stores the entry's path, which is the same
        // form of key that child nodes and htADSel use.
        DataTreeNode ctn = new DataTreeNode();
        ctn.Text = strADServer;
        ctn.Value = rootEntry.Path;
        treeADUsers.Nodes.Add(ctn);

        int treeCheck = LoadTree(ctn, rootEntry, false);
        ctn.Expanded = true;
    }

    /// <summary>
    /// Builds the children of node recursively and sets its check state; the return code tells the
    /// parent what lies below: 2 means nothing selected, 1 a selection somewhere or the node itself
    /// included, 0 a fully checked branch not itself included. For example, with child A saved and
    /// child B not, A returns 1 and B returns 2, so the unsaved parent becomes Partial and returns
    /// 1.
    /// </summary>
    private int LoadTree(DataTreeNode node, DirectoryEntry entry,bool bInc)
    {
        int nRet = 1;

        bool bHasUser = false;
        bool bNoSel = false;
        bool bHasSel = false;

        // Once a node is saved, bInc passes true to every descendant, so the whole subtree shows
        // checked.
        if ( htADSel.ContainsKey(node.Value) )
        {
            bInc = true;
        }

        int nChildTreeChk;
        foreach (DirectoryEntry childOUEntry in entry.Children)
        {
            // Only containers that hold a user, group or organizational person somewhere below get
            // a node, so empty branches never appear.
            if (OUHasUser(childOUEntry))
            {
                DataTreeNode ctn = new DataTreeNode();
                // Drops the three-character attribute prefix of the relative name, so "OU=Sales"
                // shows as "Sales" and "CN=Ann" as "Ann".
                ctn.Text = childOUEntry.Name.Substring(3);
                node.Nodes.Add(ctn);
                ctn.Value = childOUEntry.Path;
                nChildTreeChk = LoadTree(ctn, childOUEntry, bInc);
                if (nChildTreeChk == 0)
                {
                    bNoSel = true;
                }
                else if (nChildTreeChk == 1)
                {
                    bHasSel = true;
                }
                else
                {
                    bHasUser = true;
                }
            }
        }

        // An included node returns the initial 1, so a parent that is not itself included shows
        // Partial above it.
        if (bInc)
        {
            node.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
        }
        else
        {
            // Children all unselected leave this node unchecked; children all fully checked make
            // it checked; any mix becomes Partial.
            if (bHasUser && !bHasSel && !bNoSel)
            {
                nRet = 2;
                node.CheckState = Infragistics.Web.UI.CheckBoxState.Unchecked;
            }
            else if (!bHasUser && !bHasSel && bNoSel)
            {
                nRet = 0;
                node.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
            }
            else if ( !bHasUser && !bHasSel && !bNoSel )
            {
                if ( htADSel.ContainsKey(node.Value) )
                {
                    nRet = 0;
                    node.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
                }
                else
                {
                    nRet = 2;
                    node.CheckState = Infragistics.Web.UI.CheckBoxState.Unchecked;
                }
            }
            else
            {
                nRet = 1;
                node.CheckState = Infragistics.Web.UI.CheckBoxState.Partial;
            }
        }

        // The icon shows a container when the node has children and a single person otherwise.
        if (node.Nodes.Count > 0)
        {
            node.ImageUrl = "~/Application_Images/16x16/Ou.png";
        }
        else
        {
            node.ImageUrl = "~/Application_Images/16x16/end_user.png";
        }

        return nRet;
    }

    /// <summary>
    /// Depth-first search that returns true at the first user, group or organizational person,
    /// comparing class names in lower case; LoadTree calls it for each child at each level, so
    /// subtrees are walked again at every depth.
    /// </summary>
    private bool OUHasUser(DirectoryEntry de)
    {
        if (de.SchemaClassName.ToLower() == "user" || de.SchemaClassName.ToLower() == "group" || de.SchemaClassName.ToLower() == "organizationalperson") return true;

        foreach (DirectoryEntry childOUEntry in de.Children)
        {
            if (OUHasUser(childOUEntry)) return true;
        }
        return false;
    }

    /// <summary>
    /// Stores only the topmost checked nodes: a checked node is saved and its children skipped,
    /// since bInc checks them on reload; a partial node is descended, and an unchecked one ends the
    /// branch.
    /// </summary>
    private void SaveTreeSel(DataTreeNode node)
    {
        if (node.CheckState == Infragistics.Web.UI.CheckBoxState.Checked)
        {
            UserDA.InsUserADSel(g_strId.ToString(), node.Value);
        }
        else if (node.CheckState == Infragistics.Web.UI.CheckBoxState.Unchecked)
        {
            return;
        }
        else
        {
            foreach (DataTreeNode childNode in node.Nodes)
            {
                SaveTreeSel(childNode);
            }
        }
    }

    #region event handler

    protected void imgSaveSel_Click(object sender, ImageClickEventArgs e)
    {
        // The old selection is deleted first, so the saved set matches the tree exactly instead of
        // adding to earlier saves.
        UserDA.DelUserADSel(g_strId.ToString());
        if (this.treeADUsers.Nodes.Count > 0)
        {
            SaveTreeSel(this.treeADUsers.Nodes[0]);
        }
        lbOpMsg.Text = "Saved.";
    }

    protected void imgViewLog_Click(object sender, ImageClickEventArgs e)
    {

    }

    protected void imgImport_Click(object sender, ImageClickEventArgs e)
    {
        ImgLdapUser(g_strId);
    }    
    #endregion

    /// <summary>
    /// Runs one full import: loads the mapping and existing users, opens a new log, imports checked
    /// branches, updates the schedule, reports users absent from the directory, then writes the
    /// totals to the log and the labels.
    /// </summary>
    public void ImgLdapUser(string strId)
    {
        nTotal = 0;
        nFilteredUser = 0;
        nLicUser = 0;
        nInsUser = 0;
        nUpdUser = 0;
        nUsername = 0;
        nError = 0;

        htMapFld = new Hashtable();
        dsMapping = UserDA.GetUserADMapping(strId);
        if ( dsMapping != null && dsMapping.Tables.Count > 0 && dsMapping.Tables.Count > 0)
        {
            foreach ( DataRow dr in dsMapping.Tables[0].Rows )
            {
                // When several mapping rows share a user column, the last row's AD attribute is
                // the one GetFldVal reads.
                htMapFld[dr["sys_euser_attribute"].ToString()] = dr["sys_ad_attribute"].ToString();
            }
        }
        htUser = new Hashtable();

        DataSet ds = UserDA.GetUsers();
        if ( ds != null && ds.Tables.Count > 0 )
        {
            foreach ( DataRow dr in ds.Tables[0].Rows )
            {
                // Usernames are lower-cased so matching against directory values ignores case,
                // e.g. "JSmith" and "jsmith" are the same user.
                htUser[dr["sys_username"].ToString().ToLower()] = "true";
            }
        }

        htADUser = new Hashtable();

        // Closing first releases any writer left over from an earlier call before a new file is
        // opened.
        CloseADFile();
        OpenADFile();

        WriteImportLog("Active Directory " + (string)Application["appuserterm"] + " Import Begin At: " + System.DateTime.Now.ToString());
        WriteImportLog("Begun By:" + Session["User"]);
        WriteImportLog("");

        // The import starts at the root node; its check state decides whether the whole directory
        // or only parts of it are read.
        ImportNode(treeADUsers.Nodes[0]);

        EUserDA.UpdADImportSchdl(strId);

        int nDeleted = 0;
        // Users are only logged here, not removed; a user skipped for license, empty email or
        // blank username is never added to htADUser, so it is listed as well.
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strUsername = dr["sys_username"].ToString();
                if (htADUser[strUsername.ToLower()] == null)
                {
                    WriteImportLog( (string)Application["appuserterm"] + ": '" + strUsername + "'  no longer in Active Directory" );
                    nDeleted++;
                }
            }
        }
        
        if (nDeleted > 0)
        {
            WriteImportLog(nDeleted.ToString() + " " + Application["appuserterm"] + " Identified As No Longer In Active Directory");
            WriteImportLog("");
            WriteImportLog("");
        }

        WriteImportLog(nUsername.ToString() + " " + Application["appuserterm"] + " omitted because they have a blank Username");
        WriteImportLog(nUpdUser.ToString() + " " + Application["appuserterm"] + " updated as Username is already Present");
        WriteImportLog(nLicUser.ToString() + " " + Application["appuserterm"] + " omitted because because of License limitations");
        WriteImportLog(nInsUser.ToString() + " " + Application["appuserterm"] + " imported sucessfully");
        WriteImportLog(nFilteredUser.ToString() + " " + Application["appuserterm"] + " filtered out because of empty email");
        WriteImportLog("");
        WriteImportLog("Active Directory Import Complete At: " + System.DateTime.Now.ToString());

        CloseADFile();

        lbNullPK.Text = nUsername.ToString() + " " + Application["appuserterm"] + " omitted because they have a blank Username";
        lbInvalidPK.Text = nUpdUser.ToString() + " " + Application["appuserterm"] + " updated as Username is already Present";
        lbLicense.Text = nLicUser + " omitted because because of Licence limitations";
        lbValid.Text = nInsUser.ToString() + " " + Application["appuserterm"] + " imported sucessfully";
        lbFilterout.Text = nFilteredUser.ToString() + " " + Application["appuserterm"] + " filtered out because of empty email";

        // No user reached ImportUser at all, so a message dialog replaces the result dialog.
        if (nTotal == 0)
        {
            ShowMsg("No " + Application["appuserterm"] + "s are selected in the filter.");
        }
        else
        {
            this.dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        }
    }

    private void OpenADFile()
    {
        // The tick count makes each name distinct, e.g. id "3" and ticks "1234" give
        // "AD_User31234.txt".
        string strFileName = "AD_User" + g_strId + DateTime.Now.Ticks.ToString() + ".txt";
        string strPath = HostingEnvironment.MapPath(DataCommon.ExportFolder);
                
        fiFile = new FileInfo(strPath + strFileName);

        // A new file gets a text writer directly; an existing one is opened for writing from its
        // start through a file stream that CloseADFile must also close.
        if ( !fiFile.Exists )
        {
            swFile = fiFile.CreateText();
            fsFile = null;
        }
        else
        {
            fsFile = fiFile.OpenWrite();
            swFile = new StreamWriter(fsFile);
        }        
    }

    private void CloseADFile()
    {
        // The writer is closed before its stream so buffered lines are flushed; the fields are
        // nulled so WriteImportLog stops writing and a second call does nothing.
        if (swFile != null)
        {
            swFile.Close();
            swFile = null;
        }
        
        if (fsFile != null)
        {
            fsFile.Close();
            fsFile = null;
        }
    }

    /// <summary>
    /// Mirrors SaveTreeSel: a checked node is imported whole, a partial one is descended, and an
    /// unchecked branch is skipped.
    /// </summary>
    private void ImportNode(DataTreeNode node)
    {
        if (node.CheckState == Infragistics.Web.UI.CheckBoxState.Checked)
        {
            string strUser = htSetting["sys_ldap_user"].ToString();
            string strPass = htSetting["sys_ldap_pass"].ToString();

            DirectoryEntry deNode;
            if (strUser == "")
            {
                // Without a stored bind user the entry is opened with no explicit credentials at
                // the saved path.
                deNode = new DirectoryEntry(node.Value);
            }
            else
            {
                deNode = new DirectoryEntry(node.Value, strUser, strPass);
            }
            
            try
            {
                // RefreshCache forces the bind, so an unreachable node is logged and
                // skipped instead of failing later during enumeration.
                deNode.RefreshCache();
            }
            catch (Exception ex) when (LdapAuthentication.BindFailed(ex))
            {
                WriteImportLog("Cannot connect to:" + node.Value);
                return;
            }
            ImportNodeUsers(deNode);
        }
        else
        {
            if (node.CheckState == Infragistics.Web.UI.CheckBoxState.Unchecked)
            {
                return;
            }

            foreach (DataTreeNode nChildNode in node.Nodes)
            {
                ImportNode(nChildNode);
            }
        }
    }

    /// <summary>
    /// Flattens an attribute value to text: each member of a PropertyValueCollection is converted
    /// in turn and non-empty ones are joined with commas, so values "a", "" and "b" give "a,b";
    /// null gives an empty string.
    /// </summary>
    private static string GetProperty(object obj)
    {
        string str = string.Empty;

        if (obj is PropertyValueCollection)
        {
            foreach (object o in (PropertyValueCollection)obj)
            {
                string value = GetProperty(o);
                if (!string.IsNullOrEmpty(value))
                {
                    str += (string.IsNullOrEmpty(str) ? "" : ",") + value;
                }
            }
        }
        else if (obj != null)
        {
            str = obj.ToString();
        }

        return str;
    }

    private void ImportNodeUsers(DirectoryEntry deNode)
    {
        // Class names are compared in lower case, so user and organizationalPerson entries import
        // as single users and a container is searched.
        if (deNode.SchemaClassName.ToLower() == "user" || deNode.SchemaClassName.ToLower() == "organizationalperson")
        {
            ImportUser(deNode);
            return;
        }
        else if (deNode.SchemaClassName.ToLower() == "group")
        {
            // For a group, the direct members (the DNs of its member attribute) are imported. Each
            // member goes straight to ImportUser, so a nested group is counted and treated as if
            // it were a user.
            object members = deNode.Properties["member"];
            foreach (object member in (IEnumerable)members)
            {
                // MemberEntry builds an entry for the member value from the group entry and the
                // stored LDAP password.
                DirectoryEntry childEntry = LdapAuthentication.MemberEntry(deNode, member, htSetting["sys_ldap_pass"].ToString());
                ImportUser(childEntry);
            }
        }
       else
        {
            // Containers are walked recursively, and only children holding a user somewhere below
            // are visited.
            foreach (DirectoryEntry childOUEntry in deNode.Children)
            {
                if (OUHasUser(childOUEntry))
                {
                    ImportNodeUsers(childOUEntry);
                }
            }
            return;
        }
    }

    /// <summary>
    /// Returns the stored department key, creating the department if missing; with company level
    /// enabled and a company id set, the key is prefixed, e.g. "Sales" with company "C1" becomes
    /// "C1/Sales".
    /// </summary>
    private string CheckDept(string strDept )
    {
        string strCompanyId = "";
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            strCompanyId = htSetting["sys_company_id"].ToString();
            if (strCompanyId != "")
            {
                strDept = strCompanyId + "/" + strDept;
            }
        }

        if (!UserDA.CheckExistDeptById(strDept))
        {
            UserDA.InsDept(strDept,strCompanyId);
        }

        return strDept;
    }

    /// <summary>
    /// Same rules as CheckDept applied to sites: prefixed with the company id under company level,
    /// created when no site with that key exists.
    /// </summary>
    private string CheckSite(string strSite)
    {
        string strCompanyId = "";
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            strCompanyId = htSetting["sys_company_id"].ToString();
            if (strCompanyId != "")
            {
                strSite = strCompanyId + "/" + strSite;
            }
        }

        if (!UserDA.CheckExistSiteById(strSite))
        {
            UserDA.InsSite(strSite, strCompanyId);
        }
        return strSite;
    }

    /// <summary>
    /// Returns the AD value mapped to a user column as text, or an empty string when the column has
    /// no mapping or the attribute is absent; callers treat empty as NULL.
    /// </summary>
    private string GetFldVal(DirectoryEntry entry,string strFld)
    {
        if ( htMapFld[strFld] == null || htMapFld[strFld].ToString() == "")
        {
            return "";
        }

        string strADField = htMapFld[strFld].ToString();
        if (entry.Properties[strADField].Value == null) return "";
        return entry.Properties[strADField].Value.ToString();
    }
    /// <summary>
    /// Checks run in order (license, empty email, blank username), and each failing check logs,
    /// bumps its counter and returns before anything is written.
    /// </summary>
    private void ImportUser(DirectoryEntry entry)
    {
        nTotal++;

        // This value is read before any check and is not used afterwards.
        string strUsername = Convert.ToString(entry.Properties["samAccountName"].Value);
        if ( !LicenseDA.AddNewUser(Application) )
        {
            WriteImportLog("User: '" + entry.Path + "' couldn't be Created From Active Directory Because " +
                (string)Application["appuserterm"] + " Limit Is Reached");
            nLicUser++;
            return;
        }

        string strFilter = htSetting["sys_filter_emptyemail"].ToString();
        // Only with the filter set to "true"; a missing or empty mail attribute then skips the
        // user.
        if (strFilter == "true" && (entry.Properties["mail"].Value == null || entry.Properties["mail"].Value.ToString() == ""))
        {
            WriteImportLog("User: '" + entry.Path + "' was filtered out for empty email.");
            nFilteredUser++;
            return;
        }

        string strPKFldName = "samAccountName";
        if (htMapFld["sys_username"] != null && htMapFld["sys_username"].ToString() != "")
        {
            strPKFldName = htMapFld["sys_username"].ToString();
        }

        string strUserId = "";
        if (entry.Properties[strPKFldName].Value == null || entry.Properties[strPKFldName].Value.ToString() == "")
        {
            WriteImportLog( "Username of '" + entry.Path + "' was empty.");
            nUsername++;
            return;
        }

        strUserId = entry.Properties[strPKFldName].Value.ToString();
        // Recorded before the insert or update so the absence report sees the user even if the
        // write fails.
        htADUser[strUserId.ToLower()] = "true";

        string strDept = GetFldVal(entry,"sys_eclient_id");
        string strSite = GetFldVal(entry,"sys_siteid");
        // Department and site are resolved once, before the update or insert, so their mapped
        // columns receive the prefixed key and the rows exist.
        if ( strDept != "")
        {
            strDept = CheckDept(strDept);
        }
        if ( strSite != "" )
        {
            strSite = CheckSite(strSite);
        }
        if (htUser[strUserId.ToLower()] != null)
        {
            WriteImportLog("Updating " + (string)Application["appuserterm"] + ": " + strUserId);
   
            // With no mapping, or only the username mapped, there is nothing to write, so the user
            // counts as updated without a query.
            if (htMapFld.Count == 0 || (htMapFld.Count == 1 && htMapFld["sys_username"] != null))
            {
                nUpdUser++;
                WriteImportLog((string)Application["appuserterm"] + ": '" + strUserId + "' Updated From Active Directory.");
                WriteImportLog("No fields are mapped to be updated.");
            }
            else
            {
                bool bUpdPass = false;
                string strPass = "";

                string strSQL = "UPDATE [user] SET ";
                bool bFirstFld = true;
                if (dsMapping != null && dsMapping.Tables.Count > 0)
                {
                    foreach (DataRow dr in dsMapping.Tables[0].Rows)
                    {
                        string strFld = dr["sys_euser_attribute"].ToString();
                        string strVal = GetFldVal(entry, strFld);
                        // The username is the WHERE key and is not set; the password goes to
                        // UpdUserPass rather than the UPDATE.
                        if (strFld == "sys_username")
                        {
                            continue;
                        }
                        else if ( strFld == "sys_userpwd")
                        {
                            bUpdPass = true;
                            strPass = strVal;
                        }
                        else
                        {
                            if (strFld == "sys_eclient_id") strVal = strDept;
                            if (strFld == "sys_siteid") strVal = strSite;

                            if (!bFirstFld)
                            {
                                strSQL += ", ";
                            }

                            bFirstFld = false;

                            // An empty AD value clears the column to NULL; other values are quoted
                            // with single quotes doubled, so "O'Brien" becomes 'O''Brien'.
                            if (strVal == "")
                            {
                                strSQL += strFld + "=NULL";
                            }
                            else
                            {
                                strSQL += strFld + "='" + strVal.Replace("'","''") + "'";
                            }
                        }
                    }
                }
                strSQL += " WHERE sys_username='" + strUserId.Replace("'", "''") + "'";

                // With only the username and password mapped there is no column to set.
                if (bFirstFld || UserDA.UpdUserInfo(strSQL))
                {
                    nUpdUser++;
                    WriteImportLog( (string)Application["appuserterm"] + ": '" + strUserId + "' Updated From Active Directory ");
                }
                else
                {
                    nError++;
                    WriteImportLog("Error during updating " + (string)Application["appuserterm"] + ": '" + strUserId  + "' ");
                }
                WriteImportLog("");

                // The password is written after the UPDATE, whether or not the UPDATE succeeded.
                if ( bUpdPass )
                {
                    UserDA.UpdUserPass(strUserId, strPass);
                }
            }
        }
        else
        {
            WriteImportLog("Creating " + (string)Application["appuserterm"] + ": " + strUserId);

            // sys_autologin and sys_ntlmlogin are always inserted as 1; sys_username is added here
            // only when it is not mapped, since a mapped username comes in through the loop
            // instead.
            string strSQL = "INSERT INTO [user] (sys_autologin, sys_ntlmlogin";
            if (htMapFld["sys_username"] == null)
            {
                strSQL = "INSERT INTO [user] (sys_autologin, sys_ntlmlogin,sys_username";
            }
            bool bUpdPass = false;
            string strPass = "";
            
            string strFields = "";
            ArrayList alValues = new ArrayList();
            if (dsMapping != null && dsMapping.Tables.Count > 0)
            {
                foreach (DataRow dr in dsMapping.Tables[0].Rows)
                {
                    string strFld = dr["sys_euser_attribute"].ToString();
                    string strVal = GetFldVal(entry,strFld);
                    // Mapped values become numbered parameters in list order, so @fld0 is
                    // alValues[0]; e.g. mail "a@b" and an empty phone add ", sys_email, sys_phone"
                    // to the columns and ",@fld0,NULL" to the values.
                    if ( strFld == "sys_userpwd") 
                    {
                        bUpdPass = true;
                        strPass = strVal;
                    }
                    else
                    {
                        strSQL += ", ";
                        if (strFld == "sys_username") strVal = strUserId;
                        if (strFld == "sys_eclient_id") strVal = strDept;
                        if (strFld == "sys_siteid") strVal = strSite;

                        strSQL += strFld;

                        if (strVal == "")
                        {
                            strFields += ",NULL";
                        }
                        else
                        {
                            strFields += ",@fld" + alValues.Count.ToString();
                            alValues.Add(strVal);
                        }
                    }
                }
            }

            // The seven result-set XML columns are appended in the same order as their parameters
            // so columns and values line up.
            strSQL += ", sys_request_resultset_xml, sys_action_resultset_xml, sys_survey_resultset_xml, sys_selectenduser_resultset_xml, sys_enduserqirequest_xml,sys_problem_resultset_xml,sys_change_resultset_xml";
            strFields += ", @sys_request_resultset_xml, @sys_action_resultset_xml, @sys_survey_resultset_xml, @sys_selectenduser_resultset_xml, @sys_enduserqirequest_xml,@sys_problem_resultset_xml,@sys_change_resultset_xml";

            if (htMapFld["sys_username"] == null)
            {
                strSQL += ") VALUES(1,1,@sys_username" + strFields + ")";
            }
            else
            {
                strSQL += ") VALUES(1,1" + strFields + ")";
            }

            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = strSQL;
            cmd.CommandType = CommandType.Text;

            if (htMapFld["sys_username"] == null)
            {
                cmd.Parameters.AddWithValue("@sys_username", strUserId);
            }
            for (int i = 0; i < alValues.Count; i++)
            {
                cmd.Parameters.AddWithValue("@fld" + i.ToString(), alValues[i]);
            }

            SqlParameter p = new SqlParameter();
            p.ParameterName = "@sys_request_resultset_xml";
            p.Direction = ParameterDirection.Input;
            p.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultrequest");
            cmd.Parameters.Add(p);
            
            p = new SqlParameter();
            p.ParameterName = "@sys_action_resultset_xml";
            p.Direction = ParameterDirection.Input;
            p.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultaction");
            cmd.Parameters.Add(p);

            p = new SqlParameter();
            p.ParameterName = "@sys_survey_resultset_xml";
            p.Direction = ParameterDirection.Input;
            p.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultsurvey");
            cmd.Parameters.Add(p);

            p = new SqlParameter();
            p.ParameterName = "@sys_selectenduser_resultset_xml";
            p.Direction = ParameterDirection.Input;
            p.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultselectenduser");
            cmd.Parameters.Add(p);

            // The request form from the profile is loaded again to build the end-user request
            // form.
            string strQIForm = FormDesignerDA.LoadRessetFormFromProfile("defaultrequest");

            XmlDocument doc = new XmlDocument();
            // A null resolver stops the parser from fetching any external resource named in the
            // XML.
            doc.XmlResolver = null;
            if (strQIForm != "")
            {
                doc.LoadXml(strQIForm);
                foreach (XmlElement ele in doc.DocumentElement.ChildNodes)
                {
                    if (ele.Name == "resultset")
                    {
                        ArrayList alLinks = new ArrayList();
                        // Child elements whose names end in "link" are collected first and removed
                        // afterwards, because removing them while enumerating ChildNodes would
                        // disturb the loop.
                        foreach (XmlElement childEle in ele.ChildNodes)
                        {
                            string strName = childEle.Name;
                            if (strName.EndsWith("link", StringComparison.Ordinal))
                            {
                                alLinks.Add(childEle);
                            }
                        }
                        foreach (XmlElement childEle in alLinks)
                        {
                            ele.RemoveChild(childEle);
                        }
                    }
                }
            }

            p = new SqlParameter();
            p.ParameterName = "@sys_enduserqirequest_xml";
            p.Direction = ParameterDirection.Input;
            // With no profile form the document stays empty and an empty string is stored.
            p.Value = doc.InnerXml;
            cmd.Parameters.Add(p);

             p = new SqlParameter();
            p.ParameterName = "@sys_problem_resultset_xml";
            p.Direction = ParameterDirection.Input;
            p.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultproblem");
            cmd.Parameters.Add(p);

            p = new SqlParameter();
            p.ParameterName = "@sys_change_resultset_xml";
            p.Direction = ParameterDirection.Input;
            p.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultchange");
            cmd.Parameters.Add(p);            

            if (LayUtilDA.RunSqlCmd(cmd))
            {
                nInsUser++;
                // Adding the new name makes a later hit on the same user in this run, such as
                // through a second group, take the update path.
                htUser[strUserId.ToLower()] = "true";
                WriteImportLog( (string)Application["appuserterm"] + ": '" + strUserId + "' Created From Active Directory ");
            }
            else
            {
                nError++;
                WriteImportLog( (string)Application["appuserterm"] + ": '" + strUserId + "' Couldn't be Created From Active Directory");
            }
            WriteImportLog("");

            // A new user gets the mapped AD password or, when none is mapped, the configured
            // default; this runs after either outcome of the insert.
            if ( !bUpdPass )
            {
                strPass = htSetting["sys_def_pass"].ToString();
            }
            UserDA.UpdUserPass(strUserId, strPass);
        }
    }

    /// <summary>
    /// Writes nothing when no log file is open, so logging calls outside an import are harmless.
    /// </summary>
    private void WriteImportLog(string strMsg)
    {
        if (swFile != null)
        {
            swFile.WriteLine(strMsg);
        }

    }

    /// <summary>
    /// Shows the text in the centered message dialog, which does not follow the page on scroll.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg2.Text = strMsg;
        this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        this.dialogMsg.MaintainLocationOnScroll = false;
        this.dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
} // Class
