/*
 * Admin page that keeps a list of directory (LDAP / Active Directory) server entries, lets an
 * administrator add, edit and delete them, and runs an end-user import from one of them. Page_Load
 * checks the admin login, fills the dropdowns on the first request, rebinds the grid on every
 * request, and loads the request classes given to new end users. The import button calls
 * ImgLdapEUser. It loads settings and field mappings into hashtables, then walks each selected
 * directory node twice through ImportNode: first to collect usernames for disabling, then to
 * insert or update [euser] rows. Progress goes to a text log held open in swFile for the run. The
 * per-run state (counters and hashtables) is rebuilt at the start of ImgLdapEUser, so ImportNode
 * and ImportUser depend on it having run first.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.DataSource;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using Lanvaren;

using System.Text;
using System.DirectoryServices;

public partial class UtlImpEUserADList : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Lowercased usernames of existing end users, each mapped to "true". A successful insert adds
    /// its name here, so the same user met again in this run takes the update branch.
    /// </summary>
    private Hashtable htEUser;
    /// <summary>
    /// Maps a local end-user column name to the directory attribute it is read from, filled from
    /// the server's mapping rows. When two rows share a local column, the later row wins.
    /// </summary>
    private Hashtable htMapFld;
    /// <summary>
    /// Lowercased usernames found in the first pass, used to decide which imported end users are
    /// disabled.
    /// </summary>
    private Hashtable htADEUser;
    private List<string> ADEUsers;
    /// <summary>
    /// Copy of the chosen server's settings row. ImportNode and ImportUser read credentials,
    /// company, default password and the email filter from here.
    /// </summary>
    private Hashtable htSetting;
    /// <summary>
    /// Mapping rows for the server. Their order sets the column order in the generated UPDATE and
    /// INSERT statements.
    /// </summary>
    private DataSet dsMapping;
    /// <summary>
    /// Counts every user that reaches ImportUser, including those later skipped. It stays 0 when no
    /// node yields any user in the second pass.
    /// </summary>
    private int nTotal;
    private int nFilteredUser;
    private int nLicUser;
    private int nInsUser;
    private int nUpdUser;
    private int nEUsername;
    private int nError;
    /// <summary>
    /// Script timeout saved in Page_Init and restored in Page_Unload.
    /// </summary>
    private int timeOut;
    /// <summary>
    /// Set only by a first-pass bind failure. While true, no end user is disabled or counted as
    /// missing.
    /// </summary>
    private bool bNodeBindFailed;
    #region member 
    /// <summary>
    /// One entry per user handled in the update or insert branch, with UpdateOrInsert 1 for update
    /// and 2 for insert.
    /// </summary>
    private List<UsersDTO> UsersList = new List<UsersDTO>();
    #endregion member

    /// <summary>
    /// Typed view of the request's profile, cast from Context.Profile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    /// <summary>
    /// Typed view of the application instance, cast from Context.ApplicationInstance.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    private System.IO.FileInfo fiFile = null;
    /// <summary>
    /// Holds a stream only when OpenADFile opened an existing file; otherwise swFile owns the file
    /// by itself.
    /// </summary>
    private System.IO.FileStream fsFile = null;
    private System.IO.StreamWriter swFile = null;
    /// <summary>
    /// Set from sys_firstrun during ImgLdapEUser and read by btnImp_Click after the import returns.
    /// </summary>
    private bool IsFirstRun = false;
    /// <summary>
    /// Request classes given to every newly inserted end user. Loaded in Page_Load, which runs
    /// before the click handlers that import.
    /// </summary>
    private DataTable dtReqClass2NewEUser = null;

    /// <summary>
    /// Raises the script timeout to 3600 seconds for this request, so a long directory walk is not
    /// cut short.
    /// </summary>
    private void Page_Init(System.Object sender, System.EventArgs e)
    {
        timeOut = Server.ScriptTimeout;
        Server.ScriptTimeout = 3600;
    }

    private void Page_Unload(System.Object sender, System.EventArgs e)
    {
        Server.ScriptTimeout = timeOut;
    }

    /// <summary>
    /// The grid is rebound on postbacks too, not only on the first request. Controls filled in
    /// InitMyCtrl keep their items through view state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        UpdateList();
        dtReqClass2NewEUser = LibReqClassDA.GetReqClass2NewEUser();
    }

    protected override void OnInit(System.EventArgs e)
    {
        base.OnInit(e);
        // Hooks the grid's row event so each row initialisation re-applies the site font to the
        // form.
        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    private void InitMyCtrl()
    {
        // Every dialog starts hidden; handlers later set WindowState to Normal to show one.
        dialogRes.WindowState = DialogWindowState.Hidden;
        dialogImpConfirm.WindowState = DialogWindowState.Hidden;
        dialogMsg.WindowState = DialogWindowState.Hidden;

        lbTTL.Text = "Manage " + Application["appenduserterm"] + " Import LDAP(Active Directory) List";

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        dialogInfo.WindowState = DialogWindowState.Hidden;

        // The server type dropdown has only one choice, whose value matches what is stored in
        // sys_ldap_type.
        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("Active Directory", "Active Directory");
        this.ddLDAP.Items.Add(item);
        this.ddLDAP.SelectedItemIndex = 0;


        lbFilterUserEmpEmail.Text = "Filter " + Application["appenduserterm"] + "s With Empty Email";
        SetDropDownOnOff(ddFilterUserEmpEmail);

        lbDefPassImpEUser.Text = "Imported AD " + Application["appenduserterm"] + " Default Password";

        // Interval values are "0" for never, "h" for hourly, and "d0" to "d23" for daily at that
        // hour. They are stored in sys_auto_imp and selected again in btnEditPre_Clicked.
        item = new Infragistics.Web.UI.ListControls.DropDownItem("(Never)", "0");
        this.ddLDAPUserImpIntvl.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("Hourly", "h");
        this.ddLDAPUserImpIntvl.Items.Add(item);

        for (int i = 0; i < 24; i++)
        {
            item = new Infragistics.Web.UI.ListControls.DropDownItem("Daily at " + i.ToString() + ":00", "d" + i.ToString());
            this.ddLDAPUserImpIntvl.Items.Add(item);
        }


        

        // With the company-level setting on, the company picker is shown and wired to a
        // client-side select script; otherwise all three company controls are hidden.
        if (Lanvaren.SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            lbCompany.Text = Application["appcompanyterm"].ToString();
            imgSelCom.OnClientClick = "selectcom('" + textCompany.ClientID + "');return false;";
        }
        else
        {
            lbCompany.Visible = false;
            textCompany.Visible = false;
            imgSelCom.Visible = false;
        }
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Adds Off/"false" and On/"true". These values are stored as sys_filter_emptyemail, and
    /// ImportUser compares that setting with "true".
    /// </summary>
    private void SetDropDownOnOff(WebDropDown dd)
    {
        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
        dd.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("On", "true");
        dd.Items.Add(item);
    }

    /// <summary>
    /// Clears the grid first; it is rebound only when the data access call returns at least one
    /// table, so a null result leaves an empty grid.
    /// </summary>
    private void UpdateList()
    {
        dg.ClearDataSource();

        DataSet ds = UtlDA.GetEUserAD();
        if (ds != null && ds.Tables.Count > 0)
        {
            dg.DataSource = ds;
            dg.DataBind();
        }
    }
    private void UpdatePage()
    {
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }
    /// <summary>
    /// Loads one server into the edit dialog. The id from the row's CommandArgument goes into the
    /// hidden textIDH box, which the update, delete and import handlers read later.
    /// </summary>
    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";
        LinkButton btnEdit = (LinkButton)sender;
        string strId = btnEdit.CommandArgument;
        textIDH.Text = strId;
        DataSet ds = UtlDA.GetLDAPInfo(strId);


        // With no matching row the handler returns quietly and the dialog stays hidden.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            return;

        DataRow dr = ds.Tables[0].Rows[0];
        textName.Text = dr["sys_ldap_name"].ToString();

        ddLDAP.SelectedValue = dr["sys_ldap_type"].ToString();
        textLDAPServer.Text = dr["sys_ldap_server"].ToString();

       
        ddFilterUserEmpEmail.SelectedValue = dr["sys_filter_emptyemail"].ToString();

        ddLDAPUserImpIntvl.SelectedValue = dr["sys_auto_imp"].ToString();
        textDefPassImpEUser.Text = dr["sys_def_pass"].ToString();

        textLDAPUser.Text = dr["sys_ldap_user"].ToString();
        // The stored password is never sent back to the page. An empty password field on save
        // means keep the stored one, as btnUpdate_Click does.
        textLDAPPass.Attributes.Remove("Value");
        textCompany.Text = dr["sys_company_id"].ToString();
        sys_company_idH.Text = textCompany.Text;
        textNameBaseDN.Text = dr["sys_base_dn"].ToString();    
        // textOP selects the Update branch in btnUpdate_Click; the add path sets "Add".
        textOP.Text = "Update";

        dialogInfo.Header.CaptionText = "Edit LDAP Server";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    /// <summary>
    /// Saves the dialog as a new server ("Add") or changes the server in textIDH ("Update"). An
    /// empty server field stops the save with a message and leaves the dialog open.
    /// </summary>
    protected void btnUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (textLDAPServer.Text == "")
        {
            lbMSG.Text = "LDAP Server cannot be empty";

            return;
        }
        string strOp = textOP.Text;
        string strId = textIDH.Text;

        if (strOp == "Add")
        {
            // Default field mappings are added only when the insert reports success and GetMaxId
            // returns a non-empty id, which is taken as the new server's id.
            if (UtlDA.InsServer(textName.Text, "euser", ddLDAP.SelectedValue, textLDAPServer.Text, ddFilterUserEmpEmail.SelectedValue, ddLDAPUserImpIntvl.SelectedValue, textDefPassImpEUser.Text, textLDAPUser.Text, textLDAPPass.Text, sys_company_idH.Text, textNameBaseDN.Text))
            {
                string strMaxId = UtlDA.GetMaxId();
                if (strMaxId != "")
                {
                    // Four starting mappings: username from samaccountname, email from mail,
                    // forename from givenname, surname from sn.
                    EUserDA.InsEUserFldMapping(strMaxId, "sys_eusername", "samaccountname");
                    EUserDA.InsEUserFldMapping(strMaxId, "sys_email", "mail");
                    EUserDA.InsEUserFldMapping(strMaxId, "sys_forename", "givenname");
                    EUserDA.InsEUserFldMapping(strMaxId, "sys_surname", "sn");
                }
            }
        }
        else if (strOp == "Update")
        {
            string strPass = textLDAPPass.Text;
            // A blank password field keeps the stored password, read again from the server row
            // before the update.
            if (strPass == "")
            {
                DataSet dsOld = UtlDA.GetLDAPInfo(strId);
                if (dsOld != null && dsOld.Tables.Count > 0 && dsOld.Tables[0].Rows.Count > 0)
                    strPass = dsOld.Tables[0].Rows[0]["sys_ldap_pass"].ToString();
            }
            UtlDA.UpdServer(strId, textName.Text, ddLDAP.SelectedValue, textLDAPServer.Text, ddFilterUserEmpEmail.SelectedValue, ddLDAPUserImpIntvl.SelectedValue, textDefPassImpEUser.Text, textLDAPUser.Text, strPass, sys_company_idH.Text, textNameBaseDN.Text);
        }
        dialogInfo.WindowState = DialogWindowState.Hidden;

        UpdateList();
    }
    /// <summary>
    /// Removes the server in textIDH. Its mapping rows and Incl rows are deleted before the server
    /// row itself.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string strId = textIDH.Text;
        UtlDA.DelServerMapping(strId);
        UtlDA.DelServerIncl(strId);
        UtlDA.DelServer(strId);
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }
    protected void btnImp_Click(object sender, ImageClickEventArgs e)
    {
        string strId = textIDH.Text;
        // IsFirstRun is set inside ImgLdapEUser, so the check below must follow this call.
        ImgLdapEUser(strId);
        //--not firstrun
       
        if(IsFirstRun)
        {
            int nLdapId;
            // sys_firstrun is cleared only when the id parses as an integer, and the parsed
            // number, not the raw text, goes into the SQL.
            if (int.TryParse(strId, out nLdapId))
            {
                string updSql = "UPDATE [directory] SET sys_firstrun=0 Where sys_ldap_id=" + nLdapId.ToString();
                if (LayUtilDA.RunSqlCmd(updSql))
                {

                }
            }
                
        }

        dialogImpConfirm.WindowState = DialogWindowState.Hidden;

    }

    /// <summary>
    /// Joins one field of each entry with ", ". For example, users "a" and "b" give "a, b"; any
    /// other field name gives "".
    /// </summary>
    private string ConcatenateItems(List<UsersDTO> MyList, string FieldName)
    {
        string MyString = "";
        if (FieldName == "UserName")
        {
            MyString = string.Join(", ", MyList.Select(item => item.UserName));
        }
        else if (FieldName == "Email")
        {
            MyString = string.Join(", ", MyList.Select(item => item.Email));
        }

        return MyString;
    }

    /// <summary>
    /// Quotes each entry's UserName and joins them with commas, dropping the trailing comma. For
    /// example, "a" and "b" give 'a','b', and no entries give "".
    /// </summary>
    private string ConcatenateItemsL(List<UsersDTO> MyList, string FieldName)
    {
        StringBuilder sb = new StringBuilder();

        UsersDTO v;
        if (FieldName == "UserName")
        {
            foreach (var item in UsersList)
            {
                v = item;
                sb.AppendFormat("'{0}',", v.UserName);
            }
        }
        else if (FieldName == "Email")
        {
            foreach (var item in UsersList)
            {
                v = item;
                sb.AppendFormat("'{0}',", v.UserName);
            }
        }

        string str = sb.ToString();
        if (str != "")
        {
            str = str.Substring(0, str.Length - 1);
        }

        return str;
    }

    /// <summary>
    /// Runs one import for a directory server: loads its settings and field mappings, does a first
    /// pass that only collects usernames found in the selected nodes, disables local end users that a
    /// directory import created (sys_manualcreate 0) missing from that set, then does a second pass
    /// that inserts or updates users. Counters are reset per run and feed both the log file and the
    /// summary labels.
    /// </summary>
    private void ImgLdapEUser(string strId)
    {
        htSetting = new Hashtable();
        DataSet ds = UtlDA.GetLDAPInfo(strId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];

            htSetting["sys_filter_emptyemail"] = dr["sys_filter_emptyemail"].ToString();
            htSetting["sys_ldap_server"] = dr["sys_ldap_server"].ToString();
            htSetting["sys_ldap_user"] = dr["sys_ldap_user"].ToString();
            htSetting["sys_ldap_pass"] = dr["sys_ldap_pass"].ToString();
            htSetting["sys_company_id"] = dr["sys_company_id"].ToString();
            htSetting["sys_def_pass"] = dr["sys_def_pass"].ToString();
            htSetting["sys_ldap_id"] = dr["sys_ldap_id"].ToString();
            htSetting["sys_ldap_name"] = dr["sys_ldap_name"].ToString();
            // IsFirstRun changes only when the settings row has a sys_firstrun column; otherwise
            // it keeps its current value.
            if(ds.Tables[0].Columns.Contains("sys_firstrun"))
            {
                htSetting["sys_firstrun"] = dr["sys_firstrun"].ToString();
                IsFirstRun = Convert.ToBoolean(dr["sys_firstrun"].ToString());
            }
              
        }
        else
        {

            // A missing server row shows this message in the result dialog and returns before any
            // counter, mapping or log file is touched.
            lbTotal.Text = "Failed to load server settings.";
            dialogRes.WindowState = DialogWindowState.Normal;

            return;
        }

        // Counters are reset here so that each run's log and labels show only that run.
        nTotal = 0;
        nFilteredUser = 0;
        nLicUser = 0;
        nInsUser = 0;
        nUpdUser = 0;
        nEUsername = 0;
        nError = 0;

        htMapFld = new Hashtable();

        dsMapping = EUserDA.GetEUserADMapping(strId);
        if (dsMapping != null && dsMapping.Tables.Count > 0)
        {
            foreach (DataRow dr in dsMapping.Tables[0].Rows)
            {
                htMapFld[dr["sys_euser_attribute"].ToString()] = dr["sys_ad_attribute"].ToString();
            }
        }

        htEUser = new Hashtable();
        DataSet dsEUser = EUserDA.GetAllEUser();
        if (dsEUser != null && dsEUser.Tables.Count > 0)
        {
            foreach (DataRow dr in dsEUser.Tables[0].Rows)
            {
                // Keys are lowercased so matching against directory names ignores case.
                htEUser[dr["sys_eusername"].ToString().ToLower()] = "true";
            }
        }

        htADEUser = new Hashtable();
        ADEUsers = new List<string>();
        // Closes any writer left from an earlier call before opening this run's log file.
        CloseADFile();
        OpenADFile(strId);
        WriteImportLog("Active Directory " + Application["appenduserterm"] + " Import Begin At: " + System.DateTime.Now.ToString());
        WriteImportLog("Begun By:" + Session["User"]);
        WriteImportLog("");

        // Each selected row's sys_userou_id is used as a directory path and bound by ImportNode.
        DataSet dset = EUserDA.GetEUserADSel(strId);
        bNodeBindFailed = false;

        if (dset != null && dset.Tables.Count > 0)
        {
            foreach (DataRow dr in dset.Tables[0].Rows)
            {
                // First pass: only records usernames in htADEUser and may set bNodeBindFailed; it
                // writes nothing to [euser].
                ImportNode(dr["sys_userou_id"].ToString(), true);
            }
            // Matching is case-insensitive: both sides are lowercased. If any node cannot be bound,
            // nothing is disabled in this run. End users not created by a directory import are kept.
            if (!bNodeBindFailed && dsEUser != null && dsEUser.Tables.Count > 0)
            {
                foreach (DataRow dr in dsEUser.Tables[0].Rows)
                {
                    string strUsername = dr["sys_eusername"].ToString();
                    if (htADEUser[strUsername.ToLower()] == null && dr["sys_manualcreate"].ToString() == "0")
                    {
                        WriteImportLog("Disabled end user :" + strUsername);
                        UserDA.DisableEUser(strUsername, true);
                    }
                }
            }
            WriteImportLog("");
            WriteImportLog("");

            // Second pass inserts or updates users. A node that fails to bind here is only logged
            // and skipped.
            foreach (DataRow dr in dset.Tables[0].Rows)
            {
                ImportNode(dr["sys_userou_id"].ToString());
            }

        }

        EUserDA.UpdADImportSchdl(strId);

        // Counted only when no user hit the licence limit and no node failed to bind, using the
        // same test as the disable loop above.
        int nForceDisableUser = 0;
        if (nLicUser <= 0 && !bNodeBindFailed)
        {
            if (dsEUser != null && dsEUser.Tables.Count > 0)
            {
                foreach (DataRow dr in dsEUser.Tables[0].Rows)
                {
                    string strUsername = dr["sys_eusername"].ToString();
                    if (htADEUser[strUsername.ToLower()] == null && dr["sys_manualcreate"].ToString() == "0")
                    {
                        WriteImportLog(Application["appenduserterm"] + ": '" + strUsername + "'  no longer in Active Directory");
                        nForceDisableUser++;
                    }
                }
            }
        }

        if (nForceDisableUser > 0)
        {
            WriteImportLog(nForceDisableUser.ToString() + " " + Application["appenduserterm"] + " Identified As No Longer In Active Directory");
            WriteImportLog("");
            WriteImportLog("");
        }

        // The summary is written to the log before the file is closed; the labels below repeat the
        // same counts for the result dialog.
        WriteImportLog(nEUsername.ToString() + " " + Application["appenduserterm"] + " omitted because they have a blank Username");
        WriteImportLog(nUpdUser.ToString() + " " + Application["appenduserterm"] + " updated as Username is already Present");
        WriteImportLog(nLicUser.ToString() + " " + Application["appenduserterm"] + " omitted because because of License limitations");
        WriteImportLog(nInsUser.ToString() + " " + Application["appenduserterm"] + " imported sucessfully");
        WriteImportLog(nFilteredUser.ToString() + " " + Application["appenduserterm"] + " filtered out because of empty email");
        WriteImportLog("");

        WriteImportLog("Active Directory Import Complete At: " + System.DateTime.Now.ToString());
        CloseADFile();

        lbNullPK.Text = nEUsername.ToString() + " " + Application["appenduserterm"] + " omitted because they have a blank Username";
        lbInvalidPK.Text = nUpdUser.ToString() + " " + Application["appenduserterm"] + " updated as Username is already Present";
        lbLicense.Text = nLicUser.ToString() + " omitted because of Licence limitations";
        lbValid.Text = nInsUser.ToString() + " " + Application["appenduserterm"] + " imported sucessfully";
        lbFilterout.Text = nFilteredUser.ToString() + " " + Application["appenduserterm"] + " filtered out because of empty email";
        lbdisabled.Text = nForceDisableUser.ToString() + " " + Application["appenduserterm"] + " disabled as they are Identified As No Longer In Active Directory";

        // When no user reached ImportUser, a link to this server's filter page goes into hfURL and
        // a message is shown instead of the result dialog.
        if (nTotal == 0)
        {
            hfURL.Value = GetFilterUrl(htSetting["sys_ldap_id"].ToString(), htSetting["sys_ldap_name"]);
            ShowMsg("No " + Application["appenduserterm"] + "s are selected in the filter.");
        }
        else
        {
            dialogRes.WindowState = DialogWindowState.Normal;
        }
    }
    /// <summary>
    /// Names the log "AD_EUser" + server id + current ticks + ".txt", for example AD_EUser7
    /// followed by the tick count. The file sits in the mapped export folder; a new file is created
    /// through CreateText, and an existing one is opened for writing.
    /// </summary>
    private void OpenADFile(string strId)
    {
        string strFile = "AD_EUser" + strId + System.DateTime.Now.Ticks.ToString() + ".txt";
        string strAbsoluteFolderPath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder);
        fiFile = new System.IO.FileInfo(strAbsoluteFolderPath + strFile);

        if (!fiFile.Exists)
        {
            swFile = fiFile.CreateText();
            fsFile = null;
        }
        else
        {
            fsFile = fiFile.OpenWrite();
            swFile = new System.IO.StreamWriter(fsFile);
        }
    }

    /// <summary>
    /// Closes the writer, which flushes it, and then the stream if OpenADFile opened one. Both are
    /// nulled so WriteImportLog stops writing and a second call does nothing.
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
     /// Binds one directory path and hands it to the first-pass walk (isdisable true) or the import
     /// walk. An empty stored user means the entry is opened without explicit credentials.
     /// </summary>
     private void ImportNode(string strPath, bool isdisable = false)
    {
        string strLDAPUser = htSetting["sys_ldap_user"].ToString();
        string strLDAPPass = htSetting["sys_ldap_pass"].ToString();

        DirectoryEntry dsRoot;
        if (strLDAPUser == "")
        {
            dsRoot = new DirectoryEntry(strPath);
        }
        else
        {
            dsRoot = new DirectoryEntry(strPath, strLDAPUser, strLDAPPass);
        }

        try
        {
            // Reading NativeObject forces the bind, so bad paths or credentials fail here as a
            // COMException rather than during the walk.
            object nativeObject = dsRoot.NativeObject;
        }
        catch (System.Runtime.InteropServices.COMException excep)
        {
            string r = excep.ToString();
            WriteImportLog("Cannot connect to:" + strPath);
            // Only a first-pass failure blocks disabling; a second-pass failure just skips the
            // node.
            if (isdisable) bNodeBindFailed = true;
            return;
        }
        if (!isdisable) ImportNodeUsers(dsRoot);
        else ImportNodeUsersForDisable(dsRoot);  
       
    }

    /// <summary>
    /// Imports the node itself if it is a user or organizationalPerson. For a group, each member is
    /// imported directly, whatever its class, with no walk into nested groups. For any other class,
    /// it recurses into children whose subtree holds a user.
    /// </summary>
    private void ImportNodeUsers(DirectoryEntry deNode)
    {
        if (deNode.SchemaClassName.ToLower() == "user" || deNode.SchemaClassName.ToLower() == "organizationalperson")
        {
            ImportUser(deNode);
        }
        else if (deNode.SchemaClassName.ToLower() == "group")
        {

            // Members is called through ADSI; each returned native object is wrapped in a
            // DirectoryEntry.
            Object members = deNode.Invoke("Members", null);
            foreach (object member in (System.Collections.IEnumerable)members)
            {

                DirectoryEntry x = new DirectoryEntry(member);
                ImportUser(x);
            }

        }
        else
        {
            foreach (DirectoryEntry de in deNode.Children)
            {
                if (OUHasUser(de))
                {
                    ImportNodeUsers(de);
                }

            }
        }
    }

    /// <summary>
    /// Same walk as ImportNodeUsers, but it only adds each non-empty username (mapped attribute or
    /// samAccountName) to htADEUser; entries with no username are passed over.
    /// </summary>
    private void ImportNodeUsersForDisable(DirectoryEntry deNode)
    {
        StringBuilder sb = new StringBuilder();

        if (deNode.SchemaClassName.ToLower() == "user" || deNode.SchemaClassName.ToLower() == "organizationalperson")
        {
            string strFld = "samAccountName";

            if (htMapFld["sys_eusername"] != null && htMapFld["sys_eusername"].ToString() != "")
            {
                strFld = htMapFld["sys_eusername"].ToString();
            }

            string strUserName = "";
            if (deNode.Properties[strFld].Value == null || deNode.Properties[strFld].Value.ToString() == "")
            {
                return;
            }

            strUserName = deNode.Properties[strFld].Value.ToString();

            htADEUser[strUserName.ToLower()] = "true";

        }
        else if (deNode.SchemaClassName.ToLower() == "group")
        {

            Object members = deNode.Invoke("Members", null);
            foreach (object member in (System.Collections.IEnumerable)members)
            {

                DirectoryEntry x = new DirectoryEntry(member);
                string strFld = "samAccountName";

                if (htMapFld["sys_eusername"] != null && htMapFld["sys_eusername"].ToString() != "")
                {
                    strFld = htMapFld["sys_eusername"].ToString();
                }

                string strUserName = "";
                if (x.Properties[strFld].Value == null || x.Properties[strFld].Value.ToString() == "")
                {
                    continue;
                }

                strUserName = x.Properties[strFld].Value.ToString();

                htADEUser[strUserName.ToLower()] = "true";

            }

        }
        else
        {
            foreach (DirectoryEntry de in deNode.Children)
            {
                if (OUHasUser(de))
                {
                    ImportNodeUsersForDisable(de);
                }

            }
        }
    }

    /// <summary>
    /// Depth-first search that returns true at the first user or organizationalPerson found. A
    /// subtree without users is walked in full, and callers walk the same subtree again when it
    /// does hold a user.
    /// </summary>
    private bool OUHasUser(DirectoryEntry de)
    {
        if (de.SchemaClassName.ToLower() == "user" || de.SchemaClassName.ToLower() == "organizationalperson")
            return true;

        foreach (DirectoryEntry entry in de.Children)
        {
            if (OUHasUser(entry))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Creates the company row when it does not exist, and returns the id unchanged.
    /// </summary>
    private string CheckCompanyId(string strCompanyId)
    {
        if (!UserDA.CheckExistCom(strCompanyId))
        {
            UserDA.InsCompany(strCompanyId);
        }

        return strCompanyId;
    }

    /// <summary>
    /// With the company-level setting on and a company known, the department id is prefixed with
    /// it: company "C1" and department "Sales" give "C1/Sales". The department is created under
    /// that company if missing.
    /// </summary>
    private string CheckDept(string strCom, string strDept)
    {
        if (Lanvaren.SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            if (strCom != "")
            {
                strDept = strCom + "/" + strDept;
            }
        }

        if (!UserDA.CheckExistDeptById(strDept))
        {
            UserDA.InsDept(strDept, strCom);
        }

        return strDept;
    }

    /// <summary>
    /// Same prefixing and create-if-missing rule as CheckDept, applied to sites: "C1" and "HQ" give
    /// "C1/HQ".
    /// </summary>
    private string CheckSite(string strCom, string strSite)
    {
        if (Lanvaren.SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            if (strCom != "")
            {
                strSite = strCom + "/" + strSite;
            }
        }

        if (!UserDA.CheckExistSiteById(strSite))
        {
            UserDA.InsSite(strSite, strCom);
        }

        return strSite;
    }

    /// <summary>
    /// Returns the mapped attribute's value trimmed, or "" when the column has no mapping or the
    /// entry has no value.
    /// </summary>
    private string GetFldVal_Old_17092019(DirectoryEntry entry, string strFld)
    {
        if (htMapFld[strFld] == null || htMapFld[strFld].ToString() == "")
        {
            return "";
        }

        string strLdapFld = htMapFld[strFld].ToString().Trim();
        if (entry.Properties[strLdapFld] == null || entry.Properties[strLdapFld].Value == null)
            return "";
        else
            return entry.Properties[strLdapFld].Value.ToString().Trim();
    }
    
    /// <summary>
    /// Returns "" when the local column has no mapping. For mail, or an attribute literally named
    /// sys_email, a missing value raises an exception, and the value falls back to
    /// userPrincipalName. Other attributes give "" when they have no value.
    /// </summary>
    private string GetFldVal(DirectoryEntry entry, string strFld)
    {
        string strVal = "";
        if (htMapFld[strFld] == null || htMapFld[strFld].ToString() == "")
        {
            return "";
        }

        string strLdapFld = htMapFld[strFld].ToString();
        if (strLdapFld == "mail" || strLdapFld == "sys_email")
        {
            try
            {
                strVal = entry.Properties[strLdapFld].Value.ToString();
            }
            catch(Exception es)
            {
                string gg = es.ToString();
                strVal = entry.Properties["userPrincipalName"].Value.ToString();
            }
            }
        else
        {
            if (entry.Properties[strLdapFld].Value == null)
            {
                return "";
            }

            strVal = entry.Properties[strLdapFld].Value.ToString();
        }

        return strVal;
    }

    /// <summary>
    /// Handles one directory entry in this order: licence check, empty-email filter, username,
    /// userPrincipalName, company, department and site. Each check that fails logs the entry's path
    /// and returns. An existing username is then updated, and any other is inserted.
    /// </summary>
    private void ImportUser(DirectoryEntry entry)
    {
        #region member 
        UsersDTO v = new UsersDTO();
        #endregion member

        nTotal++;

        // The licence check comes first, so entries later filtered or skipped still count toward
        // nLicUser when the limit is reached.
        if (!LicenseDA.AddNewEUser(Application))
        {
            int nEnableEUserCnt = UserDA.GetEnableEUserCnt();
            WriteImportLog("User: '" + entry.Path + "' couldn't be Created From Active Directory Because " + Application["appenduserterm"] + " Limit Is Reached. In [euser] table has alredy " + nEnableEUserCnt + " users are in active");
            nLicUser++;
            return;
        }

        string strFilterEmptyEmail = htSetting["sys_filter_emptyemail"].ToString();

        // The filter always reads the mail attribute directly, not the mapped email attribute.
        if (strFilterEmptyEmail == "true" && (entry.Properties["mail"].Value == null || entry.Properties["mail"].Value.ToString() == ""))
        {
            WriteImportLog("User: '" + entry.Path + "' was filtered out for empty email.");
            nFilteredUser++;
            return;
        }

        string strField = "samAccountName";

        if (htMapFld["sys_eusername"] != null && htMapFld["sys_eusername"].ToString() != "")
        {
            strField = htMapFld["sys_eusername"].ToString();
        }

        string strUserName = "";
        if (entry.Properties[strField].Value == null || entry.Properties[strField].Value.ToString() == "")
        {
            WriteImportLog("Username of '" + entry.Path + "' was empty.");
            nEUsername++;
            return;
        }

        strUserName = entry.Properties[strField].Value.ToString();


        string strEmail = "";
        // An entry without userPrincipalName is logged and skipped without adding to any counter.
        if (entry.Properties["userPrincipalName"].Value == null || entry.Properties["userPrincipalName"].Value.ToString() == "")
        {
            {
                WriteImportLog("Useremail of '" + entry.Path + "' was empty.");
            }
            return;
        }

        strEmail = entry.Properties["userPrincipalName"].Value.ToString();


        string strCom = "";
        // With the company-level setting on, a sys_company_id mapping reads the company from the
        // entry; without one, the server's configured company is used.
        if (Lanvaren.SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            if (htMapFld["sys_company_id"] != null)
            {
                strCom = GetFldVal(entry, "sys_company_id");
            }
            else
            {
                strCom = htSetting["sys_company_id"].ToString().Trim();
            }
        }
        if (strCom != "")
        {
            CheckCompanyId(strCom);
        }


        string strDept = GetFldVal(entry, "sys_eclient_id");
        string strSite = GetFldVal(entry, "sys_siteid");

        if (strDept != "")
        {
            strDept = CheckDept(strCom, strDept);
        }

        if (strSite != "")
        {
            strSite = CheckSite(strCom, strSite);
        }

        string strSql;

        string strFld;
        string strVal;
        // Keys in htEUser are lowercased, so a directory name that differs only in case updates
        // the existing user.
        if (htEUser[strUserName.ToLower()] != null)
        {
            //id is there,update
            WriteImportLog("Updating " + Application["appenduserterm"] + ": " + strUserName);
            bool isPwdSet = false;
            String sPwd = "";

            // Builds SET col='value' pairs from the mapping rows, doubling single quotes and
            // writing NULL for empty values. Example: email from mail and forename from givenname
            // give UPDATE [euser] SET [sys_email]='a@x', [sys_forename]='Ann' WHERE
            // sys_eusername='ann'.
            strSql = "UPDATE [euser] SET ";
            bool isFirst = true;

            bool isClient = false;
            bool isCompany = false;
            if (dsMapping != null && dsMapping.Tables.Count > 0)
            {
                foreach (DataRow dr in dsMapping.Tables[0].Rows)
                {
                    strFld = dr["sys_euser_attribute"].ToString();
                    strVal = GetFldVal(entry, strFld);

                    // The username is the WHERE key, so it is never set. The password is held back
                    // and stored through UpdEndUserPass after the update.
                    if (strFld == "sys_eusername")
                        continue;
                    if (strFld == "sys_euserpwd")
                    {
                        isPwdSet = true;
                        sPwd = strVal;
                        continue;
                    }

                    // Department, site and company columns take the values already resolved and
                    // created above, not the raw attribute values.
                    if (strFld == "sys_eclient_id")
                    {
                        strVal = strDept;
                        isClient = true;
                    }

                    if (strFld == "sys_siteid")
                    {
                        strVal = strSite;
                        isClient = true;
                    }

                    if (strFld == "sys_company_id")
                    {
                        strVal = strCom;
                        isCompany = true;
                    }
                    if (!isFirst)
                    {
                        strSql += ", ";
                    }

                    isFirst = false;

                    if (strVal == "")
                    {
                        strSql += QuoteColumn(strFld) + "=NULL";
                    }
                    else
                    {
                        strSql += QuoteColumn(strFld) + "='" + strVal.Replace("'", "''") + "'";
                    }
                }

            }
            // The company column is added only when a company is known, it was not mapped, and a
            // department or site column was written.
            if (strCom != "" && !isCompany && isClient)
            {
                if (!isFirst)
                {
                    strSql += ", ";
                }
                isFirst = false;
                strSql += "sys_company_id='" + strCom.Replace("'", "''") + "'";

            }
            strSql = strSql + " WHERE sys_eusername='" + strUserName.Replace("'", "''") + "'";


            if (LayUtilDA.RunSqlCmd(strSql))
            {
                nUpdUser++;
                WriteImportLog(Application["appenduserterm"] + ": '" + strUserName + "' Updated From Active Directory ");
            }
            else
            {
                nError++;
                WriteImportLog("Error during updating " + Application["appenduserterm"] + ": '" + strUserName + "'  Update query is failed: " + strSql);
            }
            WriteImportLog("");


            // The mapped password is applied whether or not the UPDATE succeeded.
            if (isPwdSet)
            {
                UserDA.UpdEndUserPass(strUserName, sPwd);
            }

            #region member 
            // Records the updated user in UsersList with UpdateOrInsert 1.
            v = new UsersDTO();
            v.UserName = strUserName;
            v.Email = strEmail;
            v.ManualCreate = false;
            v.IsLDAP = true;
            v.UpdateOrInsert = 1;
            UsersList.Add(v);
            #endregion member
        }
        else
        {
            WriteImportLog("Creating " + Application["appenduserterm"] + ": " + strUserName);
            // Every inserted row gets sys_manualcreate 0 and sys_ntlmlogin 1. The username column
            // is listed here only when there is no username mapping; otherwise the mapping loop
            // supplies it. Example: with no username mapping and email from mail, the statement is
            // INSERT INTO [euser] (sys_manualcreate,sys_ntlmlogin,sys_eusername, [sys_email])
            // VALUES(0,1,'ann','a@x').
            strSql = "INSERT INTO [euser] (sys_manualcreate,sys_ntlmlogin";
            if (htMapFld["sys_eusername"] == null)
            {
                strSql = "INSERT INTO [euser] (sys_manualcreate,sys_ntlmlogin,sys_eusername";
            }
            string strSql1 = "";
            bool isFirst = true;

            bool isClient = false;
            bool isCompany = false;

            if (dsMapping != null && dsMapping.Tables.Count > 0)
            {
                foreach (DataRow dr in dsMapping.Tables[0].Rows)
                {
                    // Both separators are appended after the password check, so a skipped
                    // password column adds neither.
                    strFld = dr["sys_euser_attribute"].ToString();
                    strVal = GetFldVal(entry, strFld);

                    if (strFld == "sys_euserpwd")
                        continue;

                    // Each column needs a leading separator because the fixed columns already open
                    // the list. The values need one only between mapped values, because the fixed
                    // values are added later in VALUES.
                    strSql += ", ";
                    if (!isFirst)
                    {
                        strSql1 += ", ";
                    }

                    // A mapped username column takes the name already read, so it always matches
                    // the htEUser key and the log.
                    if (strFld == "sys_eusername") strVal = strUserName;

                    if (strFld == "sys_eclient_id")
                    {
                        strVal = strDept;
                        isClient = true;
                    }
                    if (strFld == "sys_siteid")
                    {
                        strVal = strSite;
                        isClient = true;
                    }

                    if (strFld == "sys_company_id")
                    {
                        strVal = strCom;
                        isCompany = true;
                    }

                    strSql += QuoteColumn(strFld);

                    if (strVal == "")
                    {
                        strSql1 += "NULL";
                    }
                    else
                    {
                        strSql1 = strSql1 + "'" + strVal.Replace("'", "''") + "'";
                    }

                    isFirst = false;
                }

            }
            if (strCom != "" && !isCompany && isClient)
            {
                // A department or site column must already have been written for this block to
                // run, so isFirst is false here and both separators are added.
                if (!isFirst)
                {
                    strSql += ", ";
                    strSql1 += ", ";
                }
                isFirst = false;
                strSql += "sys_company_id";
                strSql1 = strSql1 + "'" + strCom.Replace("'", "''") + "'";

            }

            if (htMapFld["sys_eusername"] == null)
            {
                strSql = strSql + ") VALUES(0,1,'" + strUserName.Replace("'", "''") + "'," + strSql1 + ")";
            }
            else
            {
                strSql = strSql + ") VALUES(0,1," + strSql1 + ")";
            }

            if (LayUtilDA.RunSqlCmd(strSql))
            {
                nInsUser++;
                // Only a successful insert is added to htEUser, so a failed insert is tried again
                // if the user appears in another node.
                htEUser[strUserName.ToLower()] = "true";
                WriteImportLog(Application["appenduserterm"] + ": '" + strUserName + "' Created From Active Directory ");
            }
            else
            {
                nError++;
                WriteImportLog(Application["appenduserterm"] + ": '" + strUserName + "' Couldn't be Created From Active Directory Insert query is failed: " + strSql);
            }

            #region member 
            // Records the user with UpdateOrInsert 2 after the insert attempt, whatever its
            // result.
            v = new UsersDTO();
            v.UserName = strUserName;
            v.Email = strEmail;
            v.ManualCreate = false;
            v.IsLDAP = true;
            v.UpdateOrInsert = 2;
            UsersList.Add(v);
            #endregion member

            WriteImportLog("");

            // New users get the server's default password. The mapped password column is skipped
            // on insert.
            strFld = htSetting["sys_def_pass"].ToString();
            UserDA.UpdEndUserPass(strUserName, strFld);

            // Every request class listed for new end users is attached to the newly inserted user.
            if(dtReqClass2NewEUser !=null)
            {
                foreach(DataRow dr in dtReqClass2NewEUser.Rows)
                {
                    UserDA.AddReqClass2EndUser(strUserName, dr["sys_requestclass_id"].ToString());
                }
            }
        }
    }

    /// <summary>
    /// Wraps a column name in brackets and doubles any closing bracket, so "a]b" becomes "[a]]b]".
    /// </summary>
    private static string QuoteColumn(string strColumn)
    {
        return "[" + strColumn.Replace("]", "]]") + "]";
    }

    /// <summary>
    /// Writes only while a log file is open; messages outside an import run are dropped.
    /// </summary>
    private void WriteImportLog(string strMsg)
    {
        if (swFile != null)
        {
            swFile.WriteLine(strMsg);
        }
    }
    /// <summary>
    /// Builds the mapping page link from the server id and name; both values are turned into text
    /// with ToString and appended as they are.
    /// </summary>
    public string GetMapUrl(object obj, object obj2)
    {
        return "UtlImportADEUserMapping.aspx?sys_ldap_id=" + obj.ToString() + "&sys_ldap_name=" + obj2.ToString();
    }
    /// <summary>
    /// Filter page link for end users of the given server; ImgLdapEUser also uses it when no users
    /// were selected.
    /// </summary>
    public string GetFilterUrl(object obj, object obj2)
    {
        return "UtlImpADFilter.aspx?type=euser&sys_ldap_id=" + obj.ToString() + "&sys_ldap_name=" + obj2.ToString();
    }
    public string GetLogUrl(object obj, object obj2)
    {
        return "UtlImportADEUserVWLog.aspx?sys_ldap_id=" + obj.ToString() + "&sys_ldap_name=" + obj2.ToString();
    }
    
    /// <summary>
    /// Shows a message in the message dialog, which InitMyCtrl starts hidden.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg2.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
    }
}
