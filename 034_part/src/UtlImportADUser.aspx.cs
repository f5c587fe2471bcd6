/*
 * Shows the Active Directory containers that hold users, groups or persons as a checkable tree,
 * saves which nodes are selected, and imports the users under the checked nodes into the user
 * table. Every request first checks for an admin login and loads the LDAP settings row into
 * htSetting and g_strId. The first request builds the tree from the directory and from the saved
 * selections. On postback the save and import handlers read the check states back from the tree.
 * An import loads the field mapping and the existing usernames into hashtables, walks the checked
 * nodes down to single user entries, inserts or updates each user, and writes every outcome to a
 * new log file.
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
using System.Xml;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;
using System.IO;
using System.DirectoryServices;

public partial class UtlImpADUser : System.Web.UI.Page
{
    /// <summary>
    /// Directory paths of the saved selected nodes, each mapped to "true"; filled by LoadUserTree
    /// and read by LoadTree.
    /// </summary>
    private Hashtable htADSel;
    /// <summary>
    /// Lowercased usernames already in the user table. ImportUser adds each name it creates, so a
    /// user met again in the same run, for example through a second group, takes the update path.
    /// </summary>
    private Hashtable htUser;
    /// <summary>
    /// Maps a user-table column name to the directory attribute it is read from.
    /// </summary>
    private Hashtable htMapFld;
    /// <summary>
    /// Lowercased usernames seen in the directory during this import, compared afterwards against
    /// the users that existed before it.
    /// </summary>
    private Hashtable htADUser;

    /// <summary>
    /// LDAP settings keyed by column name; GetSetting fills it on every request before any other
    /// method reads it.
    /// </summary>
    private Hashtable htSetting;
    /// <summary>
    /// Mapping rows kept so ImportUser can build its column lists in row order.
    /// </summary>
    DataSet dsMapping;
    /// <summary>
    /// Per-import counters, reset by ImgLdapUser. nTotal counts every entry that reaches
    /// ImportUser; the others count one outcome each.
    /// </summary>
    private int nTotal;
    private int nFilteredUser;
    private int nLicUser;
    private int nInsUser;
    private int nUpdUser;
    private int nUsername;
    private int nError;

    /// <summary>
    /// Id of the settings row; it keys the saved selections, the mapping, the schedule update and
    /// the log file name.
    /// </summary>
    public string g_strId;

    /// <summary>
    /// Log file. fsFile is set only when an existing file is opened; otherwise swFile owns the file
    /// itself.
    /// </summary>
    private FileInfo fiFile;
    private FileStream fsFile;
    private StreamWriter swFile;
    /// <summary>
    /// Script timeout from before this request, restored in Page_Unload.
    /// </summary>
    private int timeOut;
    /// <summary>
    /// Raises the script timeout to 3600 seconds (one hour) for this request so a long directory
    /// walk or import is not cut off. The old value is kept in timeOut.
    /// </summary>
    private void Page_Init(object sender, System.EventArgs e)
    {
        timeOut = Server.ScriptTimeout;
        Server.ScriptTimeout = 3600;
    }

    private void Page_Unload(object sender, System.EventArgs e)
    {
        Server.ScriptTimeout = timeOut;
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin check runs before any setting is read or any control is touched.
        LayUtil.CheckLoginAdmin(Session, Response);
        // Runs on postbacks as well, because the save and import handlers need g_strId and
        // htSetting.
        GetSetting();
        if (!IsPostBack)
        {
            // The tree is built only on the first request; postback handlers read the nodes and
            // check states that the tree control restores.
            InitCtrl();

        }
    }
    private void GetSetting()
    {
        htSetting = new Hashtable();
        // When no settings row exists, a default Active Directory row is inserted, and the highest
        // id is taken as its id.
        DataSet dsDefInfo = UtlDA.GetUserAD();
        if (dsDefInfo == null || dsDefInfo.Tables.Count <= 0 || dsDefInfo.Tables[0].Rows.Count <= 0)
        {
            UtlDA.InsServer("", "user", "Active Directory", "", "true", "0", "", "", "", "", "");
            g_strId = UtlDA.GetMaxId();
            // Without an id the response is ended and nothing more runs.
            if (g_strId == "")
            {
                Response.End();
                return;
            }
            // Defaults for a new row: empty-email filtering is on and the server is empty, which
            // makes InitCtrl send the user to the settings page.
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
            DataRow drDefInfo = dsDefInfo.Tables[0].Rows[0];
            htSetting["sys_filter_emptyemail"] = drDefInfo["sys_filter_emptyemail"].ToString();
            htSetting["sys_ldap_server"] = drDefInfo["sys_ldap_server"].ToString();
            htSetting["sys_ldap_user"] = drDefInfo["sys_ldap_user"].ToString();
            htSetting["sys_ldap_pass"] = drDefInfo["sys_ldap_pass"].ToString();
            htSetting["sys_company_id"] = drDefInfo["sys_company_id"].ToString();
            htSetting["sys_def_pass"] = drDefInfo["sys_def_pass"].ToString();

            htSetting["sys_base_dn"] = drDefInfo["sys_base_dn"].ToString();
            g_strId = drDefInfo["sys_ldap_id"].ToString();
        }
    }
    private void InitCtrl()
    {
        // The page title uses the application's configured term for a user.
        lbTTL.Text = "Active Directory Import " + Application["appuserterm"];
        lbMsg.Text = "";
        string strServer = htSetting["sys_ldap_server"].ToString();
        // The tree is loaded only when a server is configured; a COMException from the directory
        // becomes an on-page message.
        if (strServer != "")
        {
            try
            {
                LoadUserTree();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                lbMsg.Text = "Cannot connect to LDAP Server'" + strServer + "'. Please check.";
            }
        }
        else
        {
            // Response.Redirect ends the response, so the browser goes to the settings page for
            // settings row 1.
            Response.Redirect(@"UtlImportADUserSetting.aspx?sys_ldap_id=1");
            lbMsg.Text = "The 'LDAP Active Directory' option is not configured";
        }

        imgImport.ToolTip = "Import " + Application["appuserterm"] + "s";
        imgImport.AlternateText = "Import " + Application["appuserterm"] + "s";

        // Both dialogs start hidden; ImgLdapUser or ShowMsg opens them.
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogMsg.WindowState = DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }
    private void LoadUserTree()
    {
        // When a base DN is set, the root path is combined from the server and the DN by
        // FormUtil.GetFullOUPath.
        string strRootDC = htSetting["sys_ldap_server"].ToString();
        string strLDAPUser = htSetting["sys_ldap_user"].ToString();
        string strLDAPPass = htSetting["sys_ldap_pass"].ToString();
        string strBaseDN = htSetting["sys_base_dn"].ToString();

        if (strBaseDN != "")
        {
            strRootDC = FormUtil.GetFullOUPath(strRootDC, strBaseDN);
        }

        DirectoryEntry rootEntry;
        // With no LDAP user configured the tree is read through an anonymous bind.
        if (strLDAPUser == "")
        {
            rootEntry = new DirectoryEntry(strRootDC, "", "", AuthenticationTypes.Anonymous);
        }
        else
        {
            rootEntry = new DirectoryEntry(strRootDC, strLDAPUser, strLDAPPass);
        }

        try
        {
            // Reading NativeObject forces the bind, so a failed connection raises its COMException
            // here, and the message is set.
            Object obj = rootEntry.NativeObject;
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            lbMsg.Text = "Cannot connect to LDAP Server'" + strRootDC + "'. Please check.";
        }

        // Saved selections are keyed by directory path, the same value LoadTree stores in
        // node.Value.
        htADSel = new Hashtable();
        DataSet ds = UserDA.GetUserADSel(g_strId);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                htADSel[dr["sys_userou_id"].ToString()] = "true";
            }
        }

        DataTreeNode rootNode = new DataTreeNode();
        rootNode.Text = strRootDC;
        // The node value holds the directory path so it can match saved selections and be bound
        // again by ImportNode.
        rootNode.Value = rootEntry.Path;
        treeADUsers.Nodes.Add(rootNode);

        // The root starts with bInc false; LoadTree adds the whole subtree below it.
        LoadTree(rootNode, rootEntry, false);
        rootNode.Expanded = true;
    }

    /// <summary>
    /// Recursively adds the child containers and entries under node and returns a code for the
    /// parent: 2 for unchecked, 0 when all children report 0, and 1 otherwise, including a node
    /// checked through bInc. Example: an unsaved container with two unsaved users gets 2 from each
    /// user, so it is unchecked and returns 2. If that container is saved, its users get bInc, are
    /// checked and return 1. Its unsaved parent, with another unsaved sibling returning 2, sees
    /// both 1 and 2, so it becomes Partial and returns 1.
    /// </summary>
    private int LoadTree(DataTreeNode node, DirectoryEntry entry, bool bInc)
    {
        int nRet = 1;
        bool bChildInss = false;
        bool bChildNoOUs = false;
        bool bChildAllD = false;

        // A saved path checks this node, and because bInc is passed down, it also checks every
        // node below it.
        if (htADSel.ContainsKey(node.Value))
        {
            bInc = true;
        }


        DataTreeNode item;
        foreach (DirectoryEntry child in entry.Children)
        {
            // Only children with a user, group or person somewhere below them get a node, so empty
            // containers never show.
            if (OUHasUser(child))
            {
                item = new DataTreeNode();
                // Drops the three-character prefix of the relative name, so "OU=Sales" shows as
                // "Sales".
                item.Text = child.Name.Substring(3);
                node.Nodes.Add(item);
                item.Value = child.Path;
                int nTmp = LoadTree(item, child, bInc);
                if (nTmp == 0)
                {
                    bChildAllD = true;
                }
                else if (nTmp == 1)
                {
                    bChildNoOUs = true;
                }
                else
                {
                    bChildInss = true;
                }
            }
        }

        // A node with no qualifying children sets no flag, so an unsaved leaf falls into the
        // branch where none are set.
        if (bInc)
        {
            node.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
        }
        else if (bChildInss && !bChildNoOUs && !bChildAllD)
        {
            nRet = 2;
            node.CheckState = Infragistics.Web.UI.CheckBoxState.Unchecked;
        }
        else if (!bChildInss && !bChildNoOUs && bChildAllD)
        {
            nRet = 0;
            node.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
        }
        else if (!bChildInss && !bChildNoOUs && !bChildAllD)
        {
            if (htADSel.ContainsKey(node.Value))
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

        // Nodes with children get the container icon. Leaves get the user icon, and that includes
        // a group, because a group's members are not added as children.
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
    /// Returns true for a user, group or organizationalPerson entry. Otherwise it searches the
    /// children depth-first and stops at the first match. An empty container is searched to its
    /// bottom, and because LoadTree and ImportNodeUsers call it for each child, subtrees are read
    /// more than once.
    /// </summary>
    private bool OUHasUser(DirectoryEntry de)
    {
        if (de.SchemaClassName.ToLower() == "user" ||
            de.SchemaClassName.ToLower() == "group" ||
            de.SchemaClassName.ToLower() == "organizationalperson")
        {
            return true;
        }
        foreach (DirectoryEntry child in de.Children)
        {
            if (OUHasUser(child))
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Saves the topmost checked nodes only. Their descendants are not stored, because on the next
    /// load bInc checks them again from the saved ancestor. Unchecked nodes are skipped, and
    /// Partial nodes are searched below.
    /// </summary>
    private void SaveTreeSel(DataTreeNode node)
    {
        if (node.CheckState == Infragistics.Web.UI.CheckBoxState.Checked)
        {
            UserDA.InsUserADSel(g_strId.ToString(), node.Value);
            return;
        }
        if (node.CheckState == Infragistics.Web.UI.CheckBoxState.Unchecked)
        {
            return;
        }
        foreach (DataTreeNode child in node.Nodes)
        {
            SaveTreeSel(child);
        }
    }
    protected void imgSaveSel_Click(object sender, ImageClickEventArgs e)
    {
        // All selections for this settings row are deleted first, so the stored set matches the
        // current tree exactly.
        UserDA.DelUserADSel(g_strId.ToString());
        if (treeADUsers.Nodes.Count > 0)
        {
            SaveTreeSel(treeADUsers.Nodes[0]);
        }
        lbOpMsg.Text = "Saved.";
    }

    protected void imgViewLog_Click(object sender, ImageClickEventArgs e)
    {
    }

    protected void imgImport_Click(object sender, ImageClickEventArgs e)
    {
        // Imports with the settings row loaded by GetSetting on this request.
        ImgLdapUser(g_strId);
    }

    /// <summary>
    /// Runs the whole import. It loads the mapping and the existing users, opens a log file,
    /// imports the checked subtrees, counts the users no longer in the directory, and then writes
    /// the totals to the log and the page labels.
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
        if (dsMapping != null && dsMapping.Tables.Count > 0 && dsMapping.Tables.Count > 0)
        {
            // If two rows map the same column, the later row wins in htMapFld, but ImportUser
            // still goes through every row of dsMapping.
            foreach (DataRow dr in dsMapping.Tables[0].Rows)
            {
                htMapFld[dr["sys_euser_attribute"].ToString()] = dr["sys_ad_attribute"].ToString();
            }
        }


        htUser = new Hashtable();
        DataSet dsUser = UserDA.GetUsers();
        if (dsUser != null && dsUser.Tables.Count > 0)
        {
            foreach (DataRow dr in dsUser.Tables[0].Rows)
            {
                // Usernames are lowercased here and at every lookup, so matching ignores case.
                htUser[dr["sys_username"].ToString().ToLower()] = "true";
            }
        }

        htADUser = new Hashtable();

        // Any open file is closed before a new one is opened. The name includes the tick count, so
        // each run logs to its own file.
        CloseADFile();
        OpenADFile();

        WriteImportLog("Active Directory " + Application["appuserterm"] + " Import Begin At: " + DateTime.Now.ToString());
        WriteImportLog("Begun By:" + Session["User"]);
        WriteImportLog("");

        // Only the checked nodes under the root and their subtrees are imported.
        ImportNode(treeADUsers.Nodes[0]);

        EUserDA.UpdADImportSchdl(strId);

        // dsUser is the snapshot taken before the import, so users created in this run are never
        // reported here. Users who are missing from the directory are only logged and counted;
        // nothing is deleted. Example: if the table had jdoe and asmith and only jdoe was met,
        // asmith is logged and nDel is 1.
        int nDel = 0;
        string strUserName;
        if (dsUser != null && dsUser.Tables.Count > 0)
        {
            foreach (DataRow dr in dsUser.Tables[0].Rows)
            {
                strUserName = dr["sys_username"].ToString();
                if (htADUser[strUserName.ToLower()] == null)
                {
                    WriteImportLog(Application["appuserterm"] + ": '" + strUserName + "'  no longer in Active Directory");
                    nDel++;
                }
            }
        }
        if (nDel > 0)
        {
            WriteImportLog(nDel.ToString() + " " + Application["appuserterm"] + " Identified As No Longer In Active Directory");
            WriteImportLog("");
            WriteImportLog("");
        }

        // The log summary gives every counter except nTotal and nError.
        WriteImportLog(nUsername.ToString() + " " + Application["appuserterm"] + " omitted because they have a blank Username");
        WriteImportLog(nUpdUser.ToString() + " " + Application["appuserterm"] + " updated as Username is already Present");
        WriteImportLog(nLicUser.ToString() + " " + Application["appuserterm"] + " omitted because because of License limitations");
        WriteImportLog(nInsUser.ToString() + " " + Application["appuserterm"] + " imported sucessfully");
        WriteImportLog(nFilteredUser.ToString() + " " + Application["appuserterm"] + " filtered out because of empty email");
        WriteImportLog("");
        WriteImportLog("Active Directory Import Complete At: " + DateTime.Now.ToString());

        // Closing the writer flushes the summary to the file.
        CloseADFile();

        lbNullPK.Text = nUsername.ToString() + " " + Application["appuserterm"] + " omitted because they have a blank Username";
        lbInvalidPK.Text = nUpdUser.ToString() + " " + Application["appuserterm"] + " updated as Username is already Present";
        lbLicense.Text = nLicUser + " omitted because because of Licence limitations";
        lbValid.Text = nInsUser.ToString() + " " + Application["appuserterm"] + " imported sucessfully";
        lbFilterout.Text = nFilteredUser.ToString() + " " + Application["appuserterm"] + " filtered out because of empty email";
        // nTotal is zero when no entry reached ImportUser, so a message is shown instead of the
        // results dialog.
        if (nTotal == 0)
        {
            ShowMsg("No " + Application["appuserterm"] + "s are selected in the filter.");
            return;
        }

        dialogInfo.WindowState = DialogWindowState.Normal;
    }
    /// <summary>
    /// The folder comes from mapping DataCommon.ExportFolder, and the file name joins "AD_User",
    /// the settings id and the current ticks.
    /// </summary>
    private void OpenADFile()
    {
        string strFileName = "AD_User" + g_strId + DateTime.Now.Ticks.ToString() + ".txt";

        string strFolder = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder);

        fiFile = new FileInfo(strFolder + strFileName);
        if (!fiFile.Exists)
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

    /// <summary>
    /// Closes the writer, then the stream if one was opened directly. Both fields are reset to
    /// null, so calling it again does nothing.
    /// </summary>
    private void CloseADFile()
    {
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
    /// Goes through the tree the same way SaveTreeSel does. A checked node is bound by its path and
    /// its whole subtree is imported; unchecked nodes are skipped, and Partial nodes are searched
    /// below. With no LDAP user, DirectoryEntry(path) binds with default credentials rather than
    /// anonymously.
    /// </summary>
    private void ImportNode(DataTreeNode node)
    {
        if (node.CheckState == Infragistics.Web.UI.CheckBoxState.Checked)
        {
            string strLDAPUser = htSetting["sys_ldap_user"].ToString();
            string strLDAPPass = htSetting["sys_ldap_pass"].ToString();

            DirectoryEntry rootEntry;
            if (strLDAPUser == "")
            {
                rootEntry = new DirectoryEntry(node.Value);
            }
            else
            {
                rootEntry = new DirectoryEntry(node.Value, strLDAPUser, strLDAPPass);
            }

            try
            {
                // A failed bind is logged and only this node is skipped; the walk goes on with its
                // siblings.
                Object obj = rootEntry.NativeObject;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                WriteImportLog("Cannot connect to:" + node.Value);
                return;
            }
            ImportNodeUsers(rootEntry);

            return;
        }
        if (node.CheckState == Infragistics.Web.UI.CheckBoxState.Unchecked)
        {
            return;
        }
        foreach (DataTreeNode child in node.Nodes)
        {
            ImportNode(child);
        }
    }
    private static string GetProperty(Object obj)
    {
        string strResult = string.Empty;
        if (obj is PropertyValueCollection)
        {
            foreach (Object o in (PropertyValueCollection)obj)
            {
                string str = GetProperty(o);
                if (!String.IsNullOrEmpty(str))
                {
                    strResult = strResult + (String.IsNullOrEmpty(strResult) ? "" : ",") + str;
                }
            }
        }
        else if (obj != null)
        {
            strResult = obj.ToString();
        }
        return strResult;
    }
    /// <summary>
    /// A user or organizationalPerson entry is imported directly. The members of a group are read
    /// through the directory's Members call, and each member goes straight to ImportUser, whatever
    /// its class. Any other entry is searched through the children that hold users. A user reached
    /// twice, for example as a direct child and through a group, passes through ImportUser twice.
    /// </summary>
    private void ImportNodeUsers(DirectoryEntry deNode)
    {
        if (deNode.SchemaClassName.ToLower() == "user" ||
            deNode.SchemaClassName.ToLower() == "organizationalperson")
        {
            ImportUser(deNode);
            return;
        }
        else if (deNode.SchemaClassName.ToLower() == "group")
        {
            Object members = deNode.Invoke("Members", null);
            foreach (object member in (IEnumerable)members)
            {
                DirectoryEntry child = new DirectoryEntry(member);
                ImportUser(child);
            }
        }
        else
        {
            foreach (DirectoryEntry child in deNode.Children)
            {
                if (OUHasUser(child))
                {
                    ImportNodeUsers(child);
                }
            }
        }

    }
    /// <summary>
    /// When the company-level setting is "true" and a company id is set, the department id gets the
    /// company prefix, for example company "C1" and "Sales" give "C1/Sales". The department is
    /// created if it is missing, and the prefixed id is returned for storage.
    /// </summary>
    private string CheckDept(string strDept)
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
            UserDA.InsDept(strDept, strCompanyId);
        }
        return strDept;
    }

    /// <summary>
    /// Same rule as CheckDept, for sites: for example company "C1" and site "North" give
    /// "C1/North", and the site is created if it is missing.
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
    /// Returns "" when the column is not mapped, its mapping is empty, or the entry lacks the
    /// attribute; otherwise it returns the attribute's value as a string.
    /// </summary>
    private string GetFldVal(DirectoryEntry entry, string strFld)
    {
        if (htMapFld[strFld] == null || htMapFld[strFld].ToString() == "")
        {
            return "";
        }
        string strMapFld = htMapFld[strFld].ToString();

        if (entry.Properties[strMapFld].Value == null)
        {
            return "";
        }
        return entry.Properties[strMapFld].Value.ToString();
    }
    /// <summary>
    /// Imports a single entry. The checks run in this order, and each one counts its own skip:
    /// licence limit, then empty email, then empty username. A known username is updated; otherwise
    /// a new row is inserted.
    /// </summary>
    private void ImportUser(DirectoryEntry entry)
    {
        nTotal++;
        Convert.ToString(entry.Properties["samAccountName"].Value);

        // The licence check runs for every entry, including ones that will only be updated.
        if (!LicenseDA.AddNewUser(Application))
        {
            WriteImportLog("User: '" + entry.Path + "' couldn't be Created From Active Directory Because " + Application["appuserterm"] + " Limit Is Reached");
            nLicUser++;
            return;
        }

        string strFilterEmpty = htSetting["sys_filter_emptyemail"].ToString();
        // Entries are filtered only when the setting is exactly "true".
        if (strFilterEmpty == "true")
        {
            if (entry.Properties["mail"].Value == null || entry.Properties["mail"].Value.ToString() == "")
            {
                WriteImportLog("User: '" + entry.Path + "' was filtered out for empty email.");
                nFilteredUser++;
                return;
            }
        }

        // The username is read from samAccountName unless sys_username is mapped to another
        // attribute.
        string strUserNameFld = "samAccountName";
        if (htMapFld["sys_username"] != null && htMapFld["sys_username"].ToString() != "")
        {
            strUserNameFld = htMapFld["sys_username"].ToString();
        }


        string strUserName = "";
        if (entry.Properties[strUserNameFld].Value == null || entry.Properties[strUserNameFld].Value.ToString() == "")
        {
            WriteImportLog("Username of '" + entry.Path + "' was empty.");
            nUsername++;
            return;
        }
        strUserName = entry.Properties[strUserNameFld].Value.ToString();

        // The name is marked as seen before any write, so a failed update or insert still counts
        // as present in the directory.
        htADUser[strUserName.ToLower()] = "true";

        // The department and site are resolved, and created if missing, before the insert or
        // update decision.
        string strClient = GetFldVal(entry, "sys_eclient_id");
        string strSiteId = GetFldVal(entry, "sys_siteid");
        string strTmp = "";
        if (strClient != "")
        {
            strClient = CheckDept(strClient);
        }
        if (strSiteId != "")
        {
            strSiteId = CheckSite(strSiteId);
        }

        if (htUser[strUserName.ToLower()] != null)
        {
            WriteImportLog("Updating " + Application["appuserterm"] + ": " + strUserName);
            // When nothing is mapped, or only the username is, there is no column to set; the user
            // is still counted as updated.
            if (htMapFld.Count == 0 || (htMapFld.Count == 1 && htMapFld["sys_username"] != null))
            {
                nUpdUser ++;
                WriteImportLog(Application["appuserterm"] + ": '" + strUserName + "' Updated From Active Directory.");
                WriteImportLog("No fields are mapped to be updated.");
                return;
            }


            bool bUpdatePass = false;
            string strPassword = "";

            // Builds the SET list from the mapping rows in order; empty values become NULL.
            // Example: sys_eclient_id resolved to "C1/Sales" and sys_siteid empty give "UPDATE
            // [user] SET sys_eclient_id='C1/Sales', sys_siteid=NULL WHERE sys_username='jdoe'".
            string strSql = "UPDATE [user] SET ";
            bool bFldIns = true;
            if (dsMapping != null && dsMapping.Tables.Count > 0)
            {
                foreach (DataRow dr in dsMapping.Tables[0].Rows)
                {
                    strTmp = dr["sys_euser_attribute"].ToString();

                    // The read value is replaced by the resolved ids for department and site
                    // below. The username is skipped because it is used in the WHERE clause, and
                    // the password is saved separately.
                    string strStrVal = GetFldVal(entry, strTmp);

                    if (strTmp == "sys_username")
                    {
                        continue;
                    }
                    if (strTmp == "sys_userpwd")
                    {
                        bUpdatePass = true;
                        strPassword = strStrVal;
                        continue;
                    }
                    if (strTmp == "sys_eclient_id")
                    {
                        strStrVal = strClient;
                    }
                    if (strTmp == "sys_siteid")
                    {
                        strStrVal = strSiteId;
                    }
                    // A comma goes before every column except the first; bFldIns stays true until
                    // a column is written.
                    if (!bFldIns)
                    {
                        strSql += ", ";
                    }

                    bFldIns = false;
                    if (strStrVal == "")
                    {
                        strSql += strTmp + "=NULL";
                    }
                    else
                    {
                        strSql += strTmp + "='" + strStrVal.Replace("'", "''") + "'";
                    }
                }
            }
            // Single quotes in the username are doubled inside the literal.
            strSql += " WHERE sys_username='" + strUserName.Replace("'", "''") + "'";
            // With only the username and password mapped there is no column to set.
            if (bFldIns || UserDA.UpdUserInfo(strSql))
            {
                nUpdUser ++;
                WriteImportLog(Application["appuserterm"] + ": '" + strUserName + "' Updated From Active Directory ");
            }
            else
            {
                nError++;
                WriteImportLog("Error during updating " + Application["appuserterm"] + ": '" + strUserName + "' ");
            }
            WriteImportLog("");

            // The password update runs after the row update, whatever that update returned.
            if (bUpdatePass)
            {
                UserDA.UpdUserPass(strUserName, strPassword);
            }

            return;
        }
        WriteImportLog("Creating " + Application["appuserterm"] + ": " + strUserName);

        // sys_autologin and sys_ntlmlogin are always set to 1. The username column is added here
        // only when it is not mapped; when it is mapped, the loop below adds it with strUserName.
        string strSql1 = @"INSERT INTO [user] (sys_autologin, sys_ntlmlogin";
        if (htMapFld["sys_username"] == null)
        {
            strSql1 = @"INSERT INTO [user] (sys_autologin, sys_ntlmlogin,sys_username";
        }

        bool bInsPass = false;
        string strPassword1 = "";
        string strVal = "";
        // Non-empty values are bound as @ins_val0, @ins_val1 and so on, numbered by their position
        // in alInsVal. Empty values become a NULL literal and use no number. Example: rows A="x",
        // B="", C="y" give the columns ", A, B, C" and the values ",@ins_val0,NULL,@ins_val1".
        ArrayList alInsVal = new ArrayList();
        if (dsMapping != null && dsMapping.Tables.Count > 0)
        {
            foreach (DataRow dr in dsMapping.Tables[0].Rows)
            {
                strTmp = dr["sys_euser_attribute"].ToString();

                string strStrVal = GetFldVal(entry, strTmp);

                if (strTmp == "sys_userpwd")
                {
                    bInsPass = true;
                    strPassword1 = strStrVal;
                    continue;
                }
                strSql1 += ", ";
                if (strTmp == "sys_username")
                {
                    strStrVal = strUserName;
                }
                if (strTmp == "sys_eclient_id")
                {
                    strStrVal = strClient;
                }
                if (strTmp == "sys_siteid")
                {
                    strStrVal = strSiteId;
                }

                strSql1 += strTmp;
                if (strStrVal == "")
                {
                    strVal += ",NULL";
                }
                else
                {
                    strVal += ",@ins_val" + alInsVal.Count.ToString();
                    alInsVal.Add(strStrVal);
                }
            }
        }

        // Seven XML columns are added to every new user, each filled from a named form profile.
        strSql1 += ", sys_request_resultset_xml, sys_action_resultset_xml, sys_survey_resultset_xml, sys_selectenduser_resultset_xml, sys_enduserqirequest_xml,sys_problem_resultset_xml,sys_change_resultset_xml";
        strVal += ", @sys_request_resultset_xml, @sys_action_resultset_xml, @sys_survey_resultset_xml, @sys_selectenduser_resultset_xml, @sys_enduserqirequest_xml,@sys_problem_resultset_xml,@sys_change_resultset_xml";


        // The leading 1,1 fill sys_autologin and sys_ntlmlogin; @ins_username sits in the place of
        // the sys_username column added above.
        if (htMapFld["sys_username"] == null)
        {
            strSql1 += ") VALUES(1,1" + ",@ins_username" + strVal + ")";
        }
        else
        {
            strSql1 += ") VALUES(1,1" + strVal + ")";
        }

        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
        cmd.CommandText = strSql1;
        cmd.CommandType = System.Data.CommandType.Text;
        if (htMapFld["sys_username"] == null)
        {
            cmd.Parameters.AddWithValue("@ins_username", strUserName);
        }
        for (int i = 0; i < alInsVal.Count; i++)
        {
            cmd.Parameters.AddWithValue("@ins_val" + i.ToString(), alInsVal[i]);
        }
        System.Data.SqlClient.SqlParameter newParam = new System.Data.SqlClient.SqlParameter();
        newParam.ParameterName = "@sys_request_resultset_xml";
        newParam.Direction = ParameterDirection.Input;
        newParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultrequest");


        cmd.Parameters.Add(newParam);


        newParam = new System.Data.SqlClient.SqlParameter();
        newParam.ParameterName = "@sys_action_resultset_xml";
        newParam.Direction = ParameterDirection.Input;
        newParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultaction");

        cmd.Parameters.Add(newParam);

        newParam = new System.Data.SqlClient.SqlParameter();
        newParam.ParameterName = "@sys_survey_resultset_xml";
        newParam.Direction = ParameterDirection.Input;
        newParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultsurvey");

        cmd.Parameters.Add(newParam);

        newParam = new System.Data.SqlClient.SqlParameter();
        newParam.ParameterName = "@sys_selectenduser_resultset_xml";
        newParam.Direction = ParameterDirection.Input;
        newParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultselectenduser");

        cmd.Parameters.Add(newParam);
        {
            
            // The end-user request XML is the default request profile with every child of each
            // "resultset" element whose name ends in "link" removed. Children are removed from
            // last to first, so a removal never shifts one not yet visited. An empty profile
            // leaves the document empty, so "" is stored.
            string strXml1 = FormDesignerDA.LoadRessetFormFromProfile("defaultrequest");
            XmlDocument xmlResultset1 = new XmlDocument();
            if (strXml1 != "")
            {
                xmlResultset1.LoadXml(strXml1);

                foreach (XmlElement elem in xmlResultset1.DocumentElement.ChildNodes)
                {
                    if (elem.Name != "resultset")
                    {
                        continue;
                    }
                    for (int nChild = elem.ChildNodes.Count - 1; nChild >= 0; nChild--)
                    {
                        XmlElement staff = (XmlElement)elem.ChildNodes[nChild];
                        string strName = staff.Name;
                        if (strName.Substring(strName.Length - 4) == "link")
                        {
                            elem.RemoveChild(staff);
                        }
                    }
                }
            }
            newParam = new System.Data.SqlClient.SqlParameter();
            newParam.ParameterName = "@sys_enduserqirequest_xml";
            newParam.Direction = ParameterDirection.Input;
            newParam.Value = xmlResultset1.InnerXml;

            cmd.Parameters.Add(newParam);
        }

        newParam = new System.Data.SqlClient.SqlParameter();
        newParam.ParameterName = "@sys_problem_resultset_xml";
        newParam.Direction = ParameterDirection.Input;
        newParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultproblem");

        cmd.Parameters.Add(newParam);

        newParam = new System.Data.SqlClient.SqlParameter();
        newParam.ParameterName = "@sys_change_resultset_xml";
        newParam.Direction = ParameterDirection.Input;
        newParam.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultchange");
        
        cmd.Parameters.Add(newParam);

        // On success the name goes into htUser, so a later encounter in this run updates instead
        // of inserting again.
        if (LayUtilDA.RunSqlCmd(cmd))
        {
            nInsUser++;
            htUser[strUserName.ToLower()] = "true";
            WriteImportLog(Application["appuserterm"] + ": '" + strUserName + "' Created From Active Directory ");
        }
        else
        {
            nError++;
            WriteImportLog(Application["appuserterm"] + ": '" + strUserName + "' Couldn't be Created From Active Directory");
        }
        WriteImportLog("");

        // The password is set after the insert attempt. It is the mapped value when sys_userpwd is
        // mapped, and the default password from the settings otherwise.
        if (!bInsPass)
        {
            strPassword1 = htSetting["sys_def_pass"].ToString();
        }
        UserDA.UpdUserPass(strUserName, strPassword1);

        return;
    }


    /// <summary>
    /// Does nothing while no file is open, so messages before OpenADFile or after CloseADFile are
    /// dropped.
    /// </summary>
    private void WriteImportLog(string strMsg)
    {
        if (swFile != null)
        {
            swFile.WriteLine(strMsg);
        }
    }

    /// <summary>
    /// Shows the message in the centred message dialog, which does not follow the page scroll.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg2.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }
}
