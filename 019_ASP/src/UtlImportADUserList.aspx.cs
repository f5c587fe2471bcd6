/*
 * Admin page that lists directory servers, edits and deletes them, and imports their users into
 * the application's user table. An import loads the server's settings, field mappings and existing
 * usernames into hashtables. It then walks each selected directory path twice. The first pass
 * collects the usernames present and, if every path bound, disables local users not found (except
 * admin); the second inserts new users or updates existing ones from mapped attributes. Progress
 * goes to a ticks-stamped text file, and the counters fill the result dialog; the hidden id box
 * carries the server id to the save, delete and import handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Xml;

public partial class UtlImpUserADList : System.Web.UI.Page
{
    // htADUser: to remember whether a user has already appeared in the current imported option unit

    Hashtable htUser;
    /// <summary>
    /// Maps an application user column name (key) to the directory attribute read for it (value),
    /// built from the mapping rows of the server being imported.
    /// </summary>
    Hashtable htMapFld;
    Hashtable htADUser;
    /// <summary>
    /// Settings of the server being imported, copied as strings from its row so the recursive
    /// import methods can read them without requerying.
    /// </summary>
    Hashtable htSetting;
    /// <summary>
    /// The raw mapping rows; the update and insert builders iterate these rows, in their stored
    /// order, to choose columns.
    /// </summary>
    DataSet dsMapping;
    /// <summary>
    /// Counters reset at the start of each import and reported in both the log file and the result
    /// labels; nTotal counts every ImportUser call in the import pass, whatever its outcome.
    /// </summary>
    int nTotal;
    int nFilteredUser;
    int nLicUser;
    int nInsUser;
    int nUpdUser;
    int nUsername;
    int nError;
    /// <summary>
    /// Log file handles: swFile is the writer WriteImportLog uses, and fsFile is only set when an
    /// existing file is opened rather than created.
    /// </summary>
    FileInfo fiFile;
    FileStream fsFile;
    StreamWriter swFile;
    /// <summary>
    /// Set from the server row when it has a sys_firstrun column; btnImp_Click reads it after the
    /// import to clear that flag.
    /// </summary>
    bool IsFirstRun;
    /// <summary>
    /// Set when any path fails to bind during the presence pass, which turns off disabling of users
    /// missing from htADUser.
    /// </summary>
    bool bPresenceFailed;
    /// <summary>
    /// Holds the script timeout in force before Page_Init raised it, so Page_Unload can put it
    /// back.
    /// </summary>
    int timeOut;
    /// <summary>
    /// Request classes given to each newly created user; loaded in Page_Load, which runs before the
    /// button handlers that import.
    /// </summary>
    private DataTable dtReqClass2NewUser;

    private void Page_Init(object sender, System.EventArgs e)
    {
        // The timeout is in seconds, so 3600 lets a long import run for an hour before the request
        // is aborted.
        timeOut = Server.ScriptTimeout;
        Server.ScriptTimeout = 3600;
    }

    private void Page_Unload(object sender, System.EventArgs e)
    {
        Server.ScriptTimeout = timeOut;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Admin check runs on every request, including postbacks from the import and delete
        // buttons.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            
            // Dropdown items are added only on the first request; on postback they come back from
            // view state, and adding them again would duplicate them.
            InitMyCtrl();
        }
        // The grid is rebound on every request, and the save and delete handlers rebind it again
        // after they change data.
        UpdateList();

        dtReqClass2NewUser = LibReqClassDA.GetReqClass2NewUser();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // The font is reapplied whenever a grid row is initialised.
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    private void InitMyCtrl()
    {
        // All dialogs start hidden; handlers show one by setting its state to Normal.
        dialogRes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogImpConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        ((Label)lbTTL).Text = "Manage " + Application["appuserterm"] + " Import LDAP(Active Directory) List";

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        Infragistics.Web.UI.ListControls.DropDownItem ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Active Directory", "Active Directory");
        ddLDAP.Items.Add(ddItem);
        // Only one directory type is offered, so the selection is fixed at index 0.
        ddLDAP.SelectedItemIndex = 0;

        lbFilterUserEmpEmail.Text = "Filter " + Application["appuserterm"] + "s With Empty Email";
        SetDropDownOnOff(ddFilterUserEmpEmail);

        lbDefPassImpEUser.Text = "Imported AD " + Application["appuserterm"] + " Default Password";

        // Interval codes: "0" never, "h" hourly, "d" plus an hour for daily; the loop adds 24
        // daily items, so for i = 9 the item reads "Daily at 9:00" with value "d9", giving 26
        // items in all.
        ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("(Never)", "0");
        ddLDAPUserImpIntvl.Items.Add(ddItem);
        ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Hourly", "h");
        ddLDAPUserImpIntvl.Items.Add(ddItem);

        for (int i = 0; i < 24; i++)
        {
            ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Daily at " + i.ToString() + ":00", "d" + i.ToString());
            ddLDAPUserImpIntvl.Items.Add(ddItem);
        }

        LayUtil.SetFont(form1, Application);
    }

    private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        // Values are the strings "false" and "true", which the import compares with when filtering
        // empty emails.
        Infragistics.Web.UI.ListControls.DropDownItem ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
        dd.Items.Add(ddItem);

        ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("On", "true");
        dd.Items.Add(ddItem);
    }

    private void UpdateList()
    {
        // The grid is cleared first so that, when the server list is missing, it shows nothing
        // rather than old rows.
        dg.ClearDataSource();

        DataSet ds = UtlDA.GetUserAD();

        if (ds == null || ds.Tables.Count == 0)
        {
            return;
        }

        this.dg.DataSource = ds;
        this.dg.DataBind();
    }

    private void UpdatePage()
    {
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdateList();
    }

    protected void btnEditPre_Clicked(Object sender, EventArgs e)
    {
        lbMSG.Text = "";

        LinkButton ibUpd = (LinkButton)sender;
        // The row's key arrives as the link's command argument and is kept in the hidden box,
        // where the save, delete and import handlers read it.
        string strKey = ibUpd.CommandArgument;

        textIDH.Text = strKey;

        DataSet ds = UtlDA.GetLDAPInfo(strKey);

        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return;
        }

        DataRow dr = ds.Tables[0].Rows[0];

        textName.Text = dr["sys_ldap_name"].ToString();
        // Selected values are set from the stored strings, so they must match the item values
        // built in InitMyCtrl, for example "d9" or "true".
        ddLDAP.SelectedValue = dr["sys_ldap_type"].ToString();
        textLDAPServer.Text = dr["sys_ldap_server"].ToString();
        ddFilterUserEmpEmail.SelectedValue = dr["sys_filter_emptyemail"].ToString();
        ddLDAPUserImpIntvl.SelectedValue = dr["sys_auto_imp"].ToString();
        textDefPassImpEUser.Text = dr["sys_def_pass"].ToString();
        textLDAPUser.Text = dr["sys_ldap_user"].ToString();
        // The stored password is not written into the page. An empty password box keeps it when
        // the dialog is saved.
        textLDAPPass.Attributes.Remove("Value");
        textNameBaseDN.Text = dr["sys_base_dn"].ToString();
        // Tells btnUpdate_Click to take its Update branch rather than Add.
        textOP.Text = "Update";

        dialogInfo.Header.CaptionText = "Edit LDAP Server";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void btnUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (textLDAPServer.Text == "")
        {
            lbMSG.Text = "LDAP Server cannot be empty";
            return;
        }

        string strOP = textOP.Text;
        string strId = textIDH.Text;

        if (strOP == "Add")
        {
            // The "user" argument and the empty string go to the data layer as fixed values for
            // this page.
            if (UtlDA.InsServer(textName.Text, "user", ddLDAP.SelectedValue, textLDAPServer.Text, ddFilterUserEmpEmail.SelectedValue, ddLDAPUserImpIntvl.SelectedValue, textDefPassImpEUser.Text, textLDAPUser.Text, textLDAPPass.Text, "", textNameBaseDN.Text))
            {
                // The new server's id is taken as the highest id after the insert succeeds, and
                // the four default mappings below are attached to it.
                string strMaxId = UtlDA.GetMaxId();

                if (strMaxId != "")
                {
                    //id, att_name, att_val
                    EUserDA.InsEUserFldMapping(strMaxId, "sys_username", "samaccountname");
                    EUserDA.InsEUserFldMapping(strMaxId, "sys_email", "mail");
                    EUserDA.InsEUserFldMapping(strMaxId, "sys_forename", "givenname");
                    EUserDA.InsEUserFldMapping(strMaxId, "sys_surname", "sn");
                }
            }
        }
        else if (strOP == "Update")
        {
            // A blank password box means keep the stored one, so it is reread from the server row
            // before saving.
            string strPass = textLDAPPass.Text;
            if (strPass == "")
            {
                DataSet dsOld = UtlDA.GetLDAPInfo(strId);
                if (dsOld != null && dsOld.Tables.Count > 0 && dsOld.Tables[0].Rows.Count > 0)
                {
                    strPass = dsOld.Tables[0].Rows[0]["sys_ldap_pass"].ToString();
                }
            }
            UtlDA.UpdServer(strId, textName.Text, ddLDAP.SelectedValue, textLDAPServer.Text, ddFilterUserEmpEmail.SelectedValue, ddLDAPUserImpIntvl.SelectedValue, textDefPassImpEUser.Text, textLDAPUser.Text, strPass, "", textNameBaseDN.Text);
        }

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdateList();
    }

    protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string strId = textIDH.Text;

        // Mappings and included paths are deleted before the server row that they refer to.
        UtlDA.DelServerMapping(strId);
        UtlDA.DelServerIncl(strId);
        UtlDA.DelServer(strId);

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdateList();
    }

    protected void btnImp_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string strId = textIDH.Text;

        // Runs the whole import synchronously in this request, relying on the raised script
        // timeout.
        ImgLdapUser(strId);

        if (IsFirstRun)
        {
            // Parameterised update that clears the first-run flag, so it only runs once a run has
            // started with the flag set.
            SqlCommand cmd = new SqlCommand("UPDATE [directory] SET sys_firstrun=0 Where sys_ldap_id=@sys_ldap_id");
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@sys_ldap_id", strId);
            LayUtilDA.RunSqlCmd(cmd);
        }

        dialogImpConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    public void ImgLdapUser(string strId)
    {
        // Settings are reloaded from the database on each import, not taken from the edit form.
        htSetting = new Hashtable();

        DataSet ds = UtlDA.GetLDAPInfo(strId);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];

            htSetting["sys_filter_emptyemail"] = dr["sys_filter_emptyemail"].ToString();
            htSetting["sys_ldap_server"] = dr["sys_ldap_server"].ToString();
            htSetting["sys_ldap_user"] = dr["sys_ldap_user"].ToString();
            htSetting["sys_ldap_pass"] = dr["sys_ldap_pass"].ToString();
            htSetting["sys_def_pass"] = dr["sys_def_pass"].ToString();
            htSetting["sys_ldap_id"] = dr["sys_ldap_id"].ToString();
            htSetting["sys_ldap_name"] = dr["sys_ldap_name"].ToString();
            htSetting["sys_company_id"] = dr["sys_company_id"].ToString();

            if (ds.Tables[0].Columns.Contains("sys_firstrun"))
            {
                htSetting["sys_firstrun"] = dr["sys_firstrun"].ToString();
                // Convert.ToBoolean accepts "True" or "False" text here; a value such as "1" would
                // throw.
                IsFirstRun = System.Convert.ToBoolean(dr["sys_firstrun"].ToString());
            }
        }
        else
        {
            lbTotal.Text = "Failed to load server settings.";

            dialogRes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;

            return;
        }

        nTotal = 0;
        nFilteredUser = 0;
        nLicUser = 0;
        nInsUser = 0;
        nUpdUser = 0;
        nUsername = 0;
        nError = 0;

        htMapFld = new Hashtable();
        // Rows pair sys_euser_attribute (application column) with sys_ad_attribute (directory
        // attribute).
        dsMapping = UserDA.GetUserADMapping(strId);

        if (dsMapping != null && dsMapping.Tables.Count > 0 && dsMapping.Tables.Count > 0)
        {
            foreach (DataRow dr in dsMapping.Tables[0].Rows)
            {
                htMapFld[dr["sys_euser_attribute"].ToString()] = dr["sys_ad_attribute"].ToString();
            }
        }

        htUser = new Hashtable();

        DataSet dsUsers = UserDA.GetUsers();

        if (dsUsers != null && dsUsers.Tables.Count > 0)
        {
            foreach (DataRow dr in dsUsers.Tables[0].Rows)
            {
                // Existing usernames are keyed in lower case so matches against directory names
                // ignore case.
                htUser[dr["sys_username"].ToString().ToLower()] = "true";
            }
        }

        htADUser = new Hashtable();

        // Any writer left open is closed before the new log file is opened.
        CloseADFile();
        OpenADFile(strId);

        {
            WriteImportLog("Active Directory " + Application["appuserterm"] + " Import Begin At: " + System.DateTime.Now.ToString());
            WriteImportLog("Begun By:" + Session["User"]);
            WriteImportLog("");

            // Each row is one selected directory path (sys_userou_id) to walk.
            DataSet dsAD = UserDA.GetUserADSel(strId);
            bPresenceFailed = false;

            if (dsAD != null && dsAD.Tables.Count > 0 && dsAD.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsAD.Tables[0].Rows)
                {
                    // Presence pass: only records usernames into htADUser and changes no users.
                    ImportNode(dr["sys_userou_id"].ToString(), true);
                }

                // A path that could not be bound left its users out of htADUser; nobody is
                // disabled then.
                if (dsUsers != null && dsUsers.Tables.Count > 0 && !bPresenceFailed)
                {
                    foreach (DataRow dr in dsUsers.Tables[0].Rows)
                    {
                        string strUserName = dr["sys_username"].ToString();

                        // A local user is disabled when no selected path holds their username; the
                        // "admin" account is never disabled.
                        if (htADUser[strUserName.ToLower()] == null && strUserName.ToLower() != "admin")
                        {
                            UserDA.DisableUser(strUserName, true);

                            WriteImportLog("Disabled User :" + strUserName);
                        }
                    }

                    WriteImportLog("");
                    WriteImportLog("");
                }

                foreach (DataRow dr in dsAD.Tables[0].Rows)
                {
                    // Import pass over the same paths, inserting or updating users.
                    ImportNode(dr["sys_userou_id"].ToString());
                }
            }

            // Runs whether or not any paths were selected.
            EUserDA.UpdADImportSchdl(strId);

            int nAbsent = 0;
            if (dsUsers != null && dsUsers.Tables.Count > 0)
            {
                foreach (DataRow dr in dsUsers.Tables[0].Rows)
                {
                    string strUserName = dr["sys_username"].ToString();

                    // htADUser is only filled in the presence pass, so with no selected paths
                    // every existing user is logged as absent, although none were disabled.
                    if (htADUser[strUserName.ToLower()] == null)
                    {
                        WriteImportLog(Application["appuserterm"] + ": '" + strUserName + "'  no longer in Active Directory");
                        nAbsent++;
                    }
                }
            }

            if (nAbsent > 0)
            {
                WriteImportLog(nAbsent.ToString() + " " + Application["appuserterm"] + " Identified As No Longer In Active Directory");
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
        }

        // Result labels repeat the counters written to the log; the error count is not shown here.
        lbNullPK.Text = nUsername.ToString() + " " + Application["appuserterm"] + " omitted because they have a blank Username";
        lbInvalidPK.Text = nUpdUser.ToString() + " " + Application["appuserterm"] + " updated as Username is already Present";
        lbLicense.Text = nLicUser.ToString() + " omitted because because of Licence limitations";
        lbValid.Text = nInsUser.ToString() + " " + Application["appuserterm"] + " imported sucessfully";
        lbFilterout.Text = nFilteredUser.ToString() + " " + Application["appuserterm"] + " filtered out because of empty email";

        // With no users reached, a message is shown in place of the result dialog.
        if (nTotal == 0)
        {
            ShowMsg("No " + Application["appuserterm"] + "s are selected in the filter.");

            return;
        }

        dialogRes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    private void OpenADFile(string strId)
    {
        string strTime = DateTime.Now.Ticks.ToString();
        // The tick count makes each run's file name unique, for example id "3" gives "AD_User3"
        // followed by the ticks and ".txt".
        string strFileName = "AD_User" + strId + strTime + ".txt";
        // The export folder path is resolved to a physical path on the server.
        string strPath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder);
         
        fiFile = new FileInfo(strPath + strFileName);

        if (!fiFile.Exists)
        {
            // CreateText makes a new file and returns its writer; no separate stream is kept.
            swFile = fiFile.CreateText();
            fsFile = null;
        }
        else
        {
            // For an existing file, OpenWrite starts writing at the beginning of it without
            // truncating.
            fsFile = fiFile.OpenWrite();
            swFile = new StreamWriter(fsFile);
        }
    }

    private void CloseADFile()
    {
        // The writer is closed before the stream, and both are nulled so WriteImportLog stops
        // writing.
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

    private void ImportNode(string strPath, bool isdisable = false)
    {
        // With no bind user stored, the entry binds with the process's own credentials; otherwise
        // with the stored user and password.
        string strUser = htSetting["sys_ldap_user"].ToString();
        string strPass = htSetting["sys_ldap_pass"].ToString();

        DirectoryEntry myLdapConnection;

        if (strUser == "")
        {
            myLdapConnection = new DirectoryEntry(strPath);
        }
        else
        {
            myLdapConnection = new DirectoryEntry(strPath, strUser, strPass);
        }

        try
        {
            // Reading NativeObject forces the bind, so a bad path or login surfaces here as a
            // COMException rather than later during the walk.
            object obj = myLdapConnection.NativeObject;
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
            string strErr = ex.ToString();
            WriteImportLog("Cannot connect to:" + strPath);
            // Only a failure in the presence pass blocks disabling; a failure in the import pass
            // just logs and skips that path.
            if (isdisable) bPresenceFailed = true;
            return;
        }

        if (!isdisable)
        {
            ImportNodeUsers(myLdapConnection);
        }
        else
        {
            ImportNodeUsersDisable(myLdapConnection);
        }
    }

    /// <summary>
    /// Flattens a property value into text: a PropertyValueCollection becomes its non-empty items
    /// joined by commas, for example {"a", "", "b"} gives "a,b"; null gives an empty string.
    /// </summary>
    private static string GetProperty(Object obj)
    {
        string x = string.Empty;

        if (obj is PropertyValueCollection)
        {
            foreach (object i in (PropertyValueCollection)obj)
            {
                string x1 = GetProperty(i);
                if (!string.IsNullOrEmpty(x1))                    x += (string.IsNullOrEmpty(x) ? "" : ",") + x1;
            }
        }
        else if (obj != null)
        {
            x = obj.ToString();
        }

        return x;
    }

    private void ImportNodeUsers(DirectoryEntry deNode)
    {
        // Class names are compared in lower case, so "User" and "organizationalPerson" both count
        // as users.
        if (deNode.SchemaClassName.ToLower() == "user" || deNode.SchemaClassName.ToLower() == "organizationalperson")
        {
            ImportUser(deNode);
        }
        else
        {
            if (deNode.SchemaClassName.ToLower() == "group")
            {
                // For a group, the ADSI Members method returns its members, and each one is
                // wrapped in a DirectoryEntry and passed to ImportUser.
                object members = deNode.Invoke("Members", null);

                foreach (object m in (System.Collections.IEnumerable)members)
                {
                    DirectoryEntry dEntry = new DirectoryEntry(m);
                    ImportUser(dEntry);
                }
            }
            else
            {
                foreach (DirectoryEntry deChild in deNode.Children)
                {
                    // Children are only entered when OUHasUser finds a user or group somewhere
                    // beneath them.
                    if (OUHasUser(deChild))
                    {
                        ImportNodeUsers(deChild);
                    }
                }
            }
        }
    }

    private void ImportNodeUsersDisable(DirectoryEntry deNode)
    {
        if (deNode.SchemaClassName.ToLower() == "user" || deNode.SchemaClassName.ToLower() == "organizationalperson")
        {
            // The username attribute is the mapped one when set, otherwise samAccountName,
            // matching the attribute ImportUser reads.
            string strFldUserName = "samAccountName";

            if (htMapFld["sys_username"] != null && htMapFld["sys_username"].ToString() != "")
            {
                strFldUserName = htMapFld["sys_username"].ToString();
            }

            string strUserName = "";

            // Entries without a username are skipped silently here; the import pass counts them.
            if (deNode.Properties[strFldUserName].Value == null || deNode.Properties[strFldUserName].Value.ToString() == "")
            {
                return;
            }

            strUserName = deNode.Properties[strFldUserName].Value.ToString();

            // Lower-cased to match the keys in htUser.
            htADUser[strUserName.ToLower()] = "true";
        }
        else
        {
            if (deNode.SchemaClassName.ToLower() == "group")
            {
                object members = deNode.Invoke("Members", null);

                foreach (object m in (System.Collections.IEnumerable)members)
                {
                    DirectoryEntry dEntry = new DirectoryEntry(m);

                    string strFldUserName = "samAccountName";
                    if (htMapFld["sys_username"] != null && htMapFld["sys_username"].ToString() != "")
                    {
                        strFldUserName = htMapFld["sys_username"].ToString();
                    }

                    string strUserName = "";

                    if (dEntry.Properties[strFldUserName].Value == null || dEntry.Properties[strFldUserName].Value.ToString() == "")
                    {
                        continue;
                    }

                    strUserName = dEntry.Properties[strFldUserName].Value.ToString();

                    htADUser[strUserName.ToLower()] = "true";
                }
            }
            else
            {
                foreach (DirectoryEntry deChild in deNode.Children)
                {
                    if (OUHasUser(deChild))
                    {
                        ImportNodeUsersDisable(deChild);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Makes sure a department exists and returns the id to store. When the company-level setting
    /// is "true" and the server has a company id, the name is prefixed, so company "C1" and
    /// department "Sales" give "C1/Sales"; a missing department is created under that company.
    /// </summary>
    private string CheckDept(string strDept)
    {
        string strCurCompanyId = "";

        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            strCurCompanyId = htSetting["sys_company_id"].ToString();

            if (strCurCompanyId != "")
            {
                strDept = strCurCompanyId + "/" + strDept;
            }
        }

        if (!UserDA.CheckExistDeptById(strDept))
        {
            UserDA.InsDept(strDept, strCurCompanyId);
        }

        return strDept;
    }

    /// <summary>
    /// Same as CheckDept but for sites, for example "C1" and "London" give "C1/London".
    /// </summary>
    private string CheckSite(string strSite)
    {
        string strCurCompanyId = "";

        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            strCurCompanyId = htSetting["sys_company_id"].ToString();

            if (strCurCompanyId != "")
            {
                strSite = strCurCompanyId + "/" + strSite;
            }
        }

        if (!UserDA.CheckExistSiteById(strSite))
        {
            UserDA.InsSite(strSite, strCurCompanyId);
        }

        return strSite;
    }

    private string GetFldVal(DirectoryEntry entry, string strFld)
    {
        string strValue = "";

        // Unmapped columns give an empty string, which the SQL builders write as NULL.
        if (htMapFld[strFld] == null || htMapFld[strFld].ToString() == "")
        {
            return "";
        }

        string strOldFld = htMapFld[strFld].ToString();

        // For the email attribute a missing value throws on ToString, and the catch falls back to
        // userPrincipalName.
        if (strOldFld == "mail" || strOldFld == "sys_email")
        {
            try
            {
                strValue = entry.Properties[strOldFld].Value.ToString();
            }
            catch (Exception ex)
            {
                string strErr = ex.ToString();
                strValue = entry.Properties["userPrincipalName"].Value.ToString();
            }
        }
        else
        {
            if (entry.Properties[strOldFld].Value == null)
            {
                return "";
            }

            strValue = entry.Properties[strOldFld].Value.ToString();
        }

        return strValue;
    }

    private void ImportUser(DirectoryEntry entry)
    {
        // nTotal counts every user reached in the import pass, including those later skipped.
        nTotal++;

        // The licence check runs before any filtering, so users that would be filtered still count
        // against the limit.
        if (!LicenseDA.AddNewUser(Application))
        {
            WriteImportLog("User: '" + entry.Path + "' couldn't be Created From Active Directory Because " + Application["appuserterm"] + " Limit Is Reached");
            nLicUser++;
            return;
        }

        string strFiltered = htSetting["sys_filter_emptyemail"].ToString();

        if (strFiltered == "true")
        {
            // The empty-email filter always checks the "mail" attribute, whatever attribute is
            // mapped to email.
            if (entry.Properties["mail"].Value == null || entry.Properties["mail"].Value.ToString() == "")
            {
                WriteImportLog("User: '" + entry.Path + "' was filtered out for empty email.");
                nFilteredUser++;
                return;
            }
        }

        string strFldUserName = "samAccountName";

        if (htMapFld["sys_username"] != null && htMapFld["sys_username"].ToString() != "")
        {
            strFldUserName = htMapFld["sys_username"].ToString();
        }

        string strUserName = "";

        if (entry.Properties[strFldUserName].Value == null || entry.Properties[strFldUserName].Value.ToString() == "")
        {
            WriteImportLog("Username of '" + entry.Path + "' was empty.");
            nUsername++;
            return;
        }

        strUserName = entry.Properties[strFldUserName].Value.ToString();

        // Entries without a userPrincipalName are logged and skipped without any counter.
        if (entry.Properties["userPrincipalName"].Value ==null || entry.Properties["userPrincipalName"].Value.ToString() == "")
        {
            WriteImportLog("Useremail of '" + entry.Path+ "' was empty.");
            return;
        }

        string strUserEmail = entry.Properties["userPrincipalName"].Value.ToString();

        // Department and site are resolved once here so the update and insert branches both use
        // the resolved ids.
        string strDeptName = GetFldVal(entry, "sys_eclient_id");
        string strSiteName = GetFldVal(entry, "sys_siteid");

        if (strDeptName != "")
        {
            strDeptName = CheckDept(strDeptName);
        }

        if (strSiteName != "")
        {
            strSiteName = CheckSite(strSiteName);
        }

        // Existing usernames, including ones created earlier in this run, are updated rather than
        // inserted.
        if (htUser[strUserName.ToLower()] != null)
        {
            bool bNeedPass = false;
            string strNewPass = "";

            WriteImportLog("Updating " + Application["appuserterm"] + ": " + strUserName);

            // With no mappings, or only the username mapped, there is nothing to update, but the
            // user still counts as updated.
            if (htMapFld.Count == 0 || (htMapFld.Count == 1 && htMapFld["sys_username"] != null))
            {
                nUpdUser++;

                WriteImportLog(Application["appuserterm"] + ": '" + strUserName + "' Updated From Active Directory.");
                WriteImportLog("No fields are mapped to be updated.");
                return;
            }

            string strSql = "UPDATE [user] SET ";
            bool bFirst = true;
            List<SqlParameter> lstUpdParams = new List<SqlParameter>();

            if (dsMapping != null && dsMapping.Tables.Count > 0)
            {
                foreach (DataRow dr in dsMapping.Tables[0].Rows)
                {
                    string strEUserFld = dr["sys_euser_attribute"].ToString();
                    // Each mapped column becomes a SET clause. For example, rows for username,
                    // email and forename with an empty forename give "UPDATE [user] SET
                    // sys_email=@val0, sys_forename=NULL WHERE sys_username=@sys_username".
                    string strVal = GetFldVal(entry, strEUserFld);

                    if (strEUserFld == "sys_username")
                    {
                        continue;
                    }

                    if (strEUserFld == "sys_userpwd")
                    {
                        // The password is held back and set through UpdUserPass after the update
                        // rather than written as a column.
                        bNeedPass = true;
                        strNewPass = strVal;
                        continue;
                    }

                    if (strEUserFld == "sys_eclient_id")
                    {
                        strVal = strDeptName;
                    }

                    if (strEUserFld == "sys_siteid")
                    {
                        strVal = strSiteName;
                    }
                    
                    if (!bFirst)
                    {
                        strSql += ", ";
                    }
                    bFirst = false;

                    if (strVal == "")
                    {
                        strSql += strEUserFld + "=NULL";
                    }
                    else
                    {
                        // Parameter names count up from @val0 in the order values are added, so
                        // each one is unique within the command.
                        string strParamName = "@val" + lstUpdParams.Count.ToString();
                        strSql += strEUserFld + "=" + strParamName;
                        lstUpdParams.Add(new SqlParameter(strParamName, strVal));
                    }
                }
            }

            strSql += " WHERE sys_username=@sys_username";
            lstUpdParams.Add(new SqlParameter("@sys_username", strUserName));

            SqlCommand cmdUpd = new SqlCommand();
            cmdUpd.CommandText = strSql;
            cmdUpd.CommandType = CommandType.Text;

            foreach (SqlParameter updPara in lstUpdParams)
            {
                cmdUpd.Parameters.Add(updPara);
            }

            // With only the username and password mapped there is no column to set.
            if (bFirst || LayUtilDA.RunSqlCmd(cmdUpd))
            {
                nUpdUser++;
                WriteImportLog(Application["appuserterm"] + ": '" + strUserName + "' Updated From Active Directory ");
            }
            else
            {
                nError++;
                WriteImportLog("Error during updating " + Application["appuserterm"] + ": '" + strUserName + "' ");
            }
            WriteImportLog("");

            // The mapped password is applied even when the column update failed or had nothing to
            // set.
            if (bNeedPass)
            {
                UserDA.UpdUserPass(strUserName, strNewPass);
            }
        }
        else
        {
            WriteImportLog("Creating " + Application["appuserterm"] + ": " + strUserName);

            // Fixed columns are set to 0, 1 and 1; when the username is not mapped, its column is
            // added here and filled from the @sys_username parameter.
            string strSql = "INSERT INTO [user] (sys_manualcreate,sys_autologin, sys_ntlmlogin";

            if (htMapFld["sys_username"] == null)
            {
                strSql = "INSERT INTO [user] (sys_manualcreate,sys_autologin, sys_ntlmlogin,sys_username";
            }

            string strValList = "";
            List<SqlParameter> lstValParams = new List<SqlParameter>();
            
            if (dsMapping != null && dsMapping.Tables.Count > 0)
            {
                foreach (DataRow dr in dsMapping.Tables[0].Rows)
                {
                    string strEUserFld = dr["sys_euser_attribute"].ToString();
                    string strVal = GetFldVal(entry, strEUserFld);

                    if (strEUserFld == "sys_userpwd")
                    {
                        continue;
                    }

                    // Each mapped column adds a comma to both lists, so the column list and value
                    // list stay the same length.
                    strSql += ", ";

                    if (strEUserFld == "sys_username")
                    {
                        // The username value comes from the attribute already read, so it matches
                        // the key used in htUser.
                        strVal = strUserName;
                    }

                    if (strEUserFld == "sys_eclient_id")
                    {
                        strVal = strDeptName;
                    }

                    if (strEUserFld == "sys_siteid")
                    {
                        strVal = strSiteName;
                    }

                    strSql += strEUserFld;

                    if (strVal == "")
                    {
                        strValList += ",NULL";
                    }
                    else
                    {
                        string strParamName = "@val" + lstValParams.Count.ToString();
                        strValList += "," + strParamName;
                        lstValParams.Add(new SqlParameter(strParamName, strVal));
                    }
                }
            }

            // Seven profile XML columns are appended to both lists in the same order as their
            // parameters.
            strSql += ", sys_request_resultset_xml, sys_action_resultset_xml, sys_survey_resultset_xml, sys_selectenduser_resultset_xml, sys_enduserqirequest_xml,sys_problem_resultset_xml,sys_change_resultset_xml";
            strValList += ", @sys_request_resultset_xml, @sys_action_resultset_xml, @sys_survey_resultset_xml, @sys_selectenduser_resultset_xml, @sys_enduserqirequest_xml,@sys_problem_resultset_xml,@sys_change_resultset_xml";


            if (htMapFld["sys_username"] == null)
            {
                strSql += ") VALUES(0,1,1,@sys_username" + strValList + ")";
                lstValParams.Add(new SqlParameter("@sys_username", strUserName));
            }
            else
            {
                strSql += ") VALUES(0,1,1" + strValList + ")";
            }

            SqlCommand cmd = new SqlCommand();

            cmd.CommandText = strSql;
            cmd.CommandType = CommandType.Text;

            foreach (SqlParameter valPara in lstValParams)
            {
                cmd.Parameters.Add(valPara);
            }

            SqlParameter oupara = new SqlParameter();
            oupara.ParameterName = "@sys_request_resultset_xml";
            oupara.Direction = ParameterDirection.Input;
            oupara.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultrequest");
            cmd.Parameters.Add(oupara);

            oupara = new SqlParameter();
            oupara.ParameterName = "@sys_action_resultset_xml";
            oupara.Direction = ParameterDirection.Input;
            oupara.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultaction");
            cmd.Parameters.Add(oupara);

            oupara = new SqlParameter();
            oupara.ParameterName = "@sys_survey_resultset_xml";
            oupara.Direction = ParameterDirection.Input;
            oupara.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultsurvey");
            cmd.Parameters.Add(oupara);

            oupara = new SqlParameter();
            oupara.ParameterName = "@sys_selectenduser_resultset_xml";
            oupara.Direction = ParameterDirection.Input;
            oupara.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultselectenduser");
            cmd.Parameters.Add(oupara);

            string strformdefine = FormDesignerDA.LoadRessetFormFromProfile("defaultrequest");
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the XML load from fetching external resources.
            doc.XmlResolver = null;

            if (strformdefine != "")
            {
                doc.LoadXml(strformdefine);
                foreach (XmlElement result in doc.DocumentElement.ChildNodes)
                {
                    if (result.Name == "resultset")
                    {
                        // The children are copied to a list first because removing nodes from the
                        // live ChildNodes list while iterating it would skip elements.
                        foreach (XmlElement childnode in result.ChildNodes.Cast<XmlElement>().ToList())
                        {
                            string childname = childnode.Name;

                            // Every resultset child whose element name ends in "link" is dropped
                            // from this copy of the default request layout.
                            if (childname.EndsWith("link", StringComparison.Ordinal))
                            {
                                result.RemoveChild(childnode);
                            }
                        }
                    }
                }
            }

            oupara = new SqlParameter();
            oupara.ParameterName = "@sys_enduserqirequest_xml";
            oupara.Direction = ParameterDirection.Input;
            // When the profile is empty nothing is loaded, and InnerXml is an empty string.
            oupara.Value = doc.InnerXml;
            cmd.Parameters.Add(oupara);

            oupara = new SqlParameter();
            oupara.ParameterName = "@sys_problem_resultset_xml";
            oupara.Direction = ParameterDirection.Input;
            oupara.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultproblem");
            cmd.Parameters.Add(oupara);

            oupara = new SqlParameter();
            oupara.ParameterName = "@sys_change_resultset_xml";
            oupara.Direction = ParameterDirection.Input;
            oupara.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultchange");
            cmd.Parameters.Add(oupara);

            if (LayUtilDA.RunSqlCmd(cmd))
            {
                nInsUser++;
                // Recording the name makes a later occurrence in another path or group an update
                // rather than a second insert.
                htUser[strUserName.ToLower()] = "true";
                WriteImportLog(Application["appuserterm"] + ": '" + strUserName + "' Created From Active Directory ");
            }
            else
            {
                nError++;
                WriteImportLog(Application["appuserterm"] + ": '" + strUserName + "' Couldn't be Created From Active Directory");
            }

            WriteImportLog("");

            string strDefPass = htSetting["sys_def_pass"].ToString();
            // The default password and the request classes are set after the insert in either
            // outcome.
            UserDA.UpdUserPass(strUserName, strDefPass);

            if (dtReqClass2NewUser != null)
            {
                foreach (DataRow dr in dtReqClass2NewUser.Rows)
                {
                    UserDA.AddReqClass2User(strUserName, dr["sys_requestclass_id"].ToString());
                }
            }
        }
    }

    private void WriteImportLog(string strMsg)
    {
        // Messages are dropped while no log file is open.
        if (swFile != null)
        {
            swFile.WriteLine(strMsg);
        }
    }

    private bool OUHasUser(DirectoryEntry de)
    {
        // True when the entry itself is a user, group or organizationalPerson, otherwise when any
        // descendant is; the search is depth-first and stops at the first match, so an empty
        // branch is walked in full.
        if (de.SchemaClassName.ToLower() == "user" || de.SchemaClassName.ToLower() == "group" || de.SchemaClassName.ToLower() == "organizationalperson")
        {
            return true;
        }

        foreach (DirectoryEntry deSub in de.Children)
        {
            if (OUHasUser(deSub))
            {
                return true;
            }
        }

        return false;
    }

    private void ShowMsg(string strMsg)
    {
        lbMsg2.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        // The message dialog is centred and does not follow the page as it scrolls.
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    public string GetMapUrl(object obj, object obj2)
    {
        // Link targets pass the server id and name as query-string values.
        return "UtlImportADUserMapping.aspx?sys_ldap_id=" + obj.ToString() + "&sys_ldap_name=" + obj2.ToString();
    }

    public string GetFilterUrl(object obj, object obj2)
    {
        return "UtlImpADFilter.aspx?type=user&sys_ldap_id=" + obj.ToString() + "&sys_ldap_name=" + obj2.ToString();
    }
    public string GetLogUrl(object obj, object obj2)
    {
        return "UtlImportADUserVWLog.aspx?sys_ldap_id=" + obj.ToString() + "&sys_ldap_name=" + obj2.ToString();
    }
}
