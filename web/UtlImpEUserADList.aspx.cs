/*
 * Manages directory servers used to import end users: it lists them in a grid, adds, edits and
 * deletes them through dialogs, and runs an import. An import in ImgLdapEUser loads the server's
 * settings and attribute mapping into hashtables and indexes existing end users by lower-cased
 * username. It then walks each selected directory path twice through ImportNode. The first pass
 * only records directory usernames, so that import-created users missing from the directory can be
 * disabled. The second pass inserts or updates each user row with SQL built from the mapping.
 * Counters kept in fields during the run feed a text log file and the result dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Data;
using System.Runtime.InteropServices;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Hosting;
using System.IO;
using System.Text;
using System.Linq;


public partial class UtlImpEUserADList : System.Web.UI.Page
{
    /// <summary>
    /// Lower-cased usernames of every end user already in the database, each mapped to "true".
    /// ImportUser checks it to choose between update and insert. It also adds each newly inserted
    /// name, so a user reached twice in one run is inserted once and then updated.
    /// </summary>
    private Hashtable htEUser;
    /// <summary>
    /// End-user column name mapped to directory attribute name, filled from the server's mapping
    /// rows. GetFldVal reads it, and so does ImportUser when it picks the attribute that holds the
    /// username.
    /// </summary>
    private Hashtable htMapFld;
    /// <summary>
    /// Lower-cased usernames seen in the directory during the presence pass. A database user absent
    /// here whose sys_manualcreate is "0" is treated as gone from the directory.
    /// </summary>
    private Hashtable htADEUser;
    /// <summary>
    /// Scratch flag, reset for each row in the disable loop of ImgLdapEUser.
    /// </summary>
    private bool IsUserDisabled = false;

    List<string> ADEUsers = new List<string>();

    /// <summary>
    /// Settings of the server being imported, copied from its row as strings. ImportNode,
    /// ImportUser and the end of ImgLdapEUser read it, so it must be filled before any of them run.
    /// </summary>
    Hashtable htSetting;
    /// <summary>
    /// Raw mapping rows of the server. The insert and update builders iterate them in stored order,
    /// and that order sets the column order of the generated SQL.
    /// </summary>
    private DataSet dsMapping;
    /// <summary>
    /// Run counters, zeroed at the start of each import. nTotal counts every user entry reached,
    /// and the other counters each count one outcome of ImportUser.
    /// </summary>
    private int nTotal;
    private int nFilteredUser;
    private int nLicUser;
    private int nInsUser;
    private int nUpdUser;
    private int nEUsername;
    private int nError;

    /// <summary>
    /// Log file handles. OpenADFile sets swFile, and sets fsFile too when it reopens an existing
    /// file. CloseADFile releases both, and WriteImportLog writes nothing while swFile is null.
    /// </summary>
    private FileInfo fiFile;
    private FileStream fsFile;
    private StreamWriter swFile;
    /// <summary>
    /// Set from the server row's sys_firstrun column. After an import, btnImp_Click clears that
    /// column when this is true.
    /// </summary>
    private bool IsFirstRun = false;
    /// <summary>
    /// Set when a path fails to bind during the presence pass. Disabling is then skipped, so users
    /// are not disabled just because their path could not be read.
    /// </summary>
    private bool bPresenceFailed = false;
    /// <summary>
    /// Script timeout that was in effect before Page_Init raised it; Page_Unload restores it.
    /// </summary>
    private int timeOut;
    /// <summary>
    /// Request classes given to each newly inserted end user. Page_Load fills it, and Page_Load
    /// runs before the click handler that starts an import.
    /// </summary>
    private DataTable dtReqClass2NewEUser;

    /// <summary>
    /// One entry per user inserted or updated during the run. UpdateOrInsert is 1 for an update and
    /// 2 for an insert.
    /// </summary>
    private List<UsersDTO> UsersList = new List<UsersDTO>();

    //########################  WebForm_PageLoad #############################
    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin check comes before any control is set up or any data is loaded.
        LayUtil.CheckLoginAdmin(Session, Response);

        // Dropdown items and labels are added only on the first request, since postbacks restore
        // them from view state and adding them again would duplicate the items.
        if (!this.IsPostBack)
        {
            InitMyCtrl();
        }

        // The grid is rebound on every request. Handlers that change servers call UpdateList
        // again, because they run after Page_Load.
        UpdateList();

        // Loaded on every request, so the table is ready when btnImp_Click reaches ImportUser
        // later in the same postback.
        dtReqClass2NewEUser = LibReqClassDA.GetReqClass2NewEUser();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Wires the grid's row-initialize event to dg_InitializeRow.
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        // Reapplies the form font as each grid row is initialized.
        LayUtil.SetFont(form1, Application);
    }

    //###############  InitMyCtrl  ##################
    private void InitMyCtrl()
    {
        // All dialogs start hidden; handlers show one by setting its state to Normal.
        dialogRes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogImpConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        lbTTL.Text = "Manage " + Application["appenduserterm"] + " Import LDAP(Active Directory) List";

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        Infragistics.Web.UI.ListControls.DropDownItem oItem;
        oItem = new Infragistics.Web.UI.ListControls.DropDownItem("Active Directory", "Active Directory");
        ddLDAP.Items.Add(oItem);
        ddLDAP.SelectedItemIndex = 0;

        lbFilterUserEmpEmail.Text = "Filter " + Application["appenduserterm"] + "s With Empty Email";
        SetDropDownOnOff(ddFilterUserEmpEmail);


        lbDefPassImpEUser.Text = "Imported AD " + Application["appenduserterm"] + " Default Password";

        // Interval values are "0" for never, "h" for hourly and "d" followed by an hour 0 to 23
        // for daily. For example "d7" means daily at 7:00. The value is saved as sys_auto_imp, and
        // btnEditPre_Clicked selects it again by this value.
        oItem = new Infragistics.Web.UI.ListControls.DropDownItem("(Never)", "0");
        ddLDAPUserImpIntvl.Items.Add(oItem);
        oItem = new Infragistics.Web.UI.ListControls.DropDownItem("Hourly", "h");
        ddLDAPUserImpIntvl.Items.Add(oItem);
        for (int j = 0; j < 24; j++)
        {
            oItem = new Infragistics.Web.UI.ListControls.DropDownItem("Daily at " + j.ToString() + ":00", "d" + j.ToString());
            ddLDAPUserImpIntvl.Items.Add(oItem);
        }

        // Company fields are shown only when the company-level setting is "true". The picker
        // passes textCompany's client id to the client-side selectcom function.
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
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
    /// "false" and "true" are the values saved in sys_filter_emptyemail, and ImportUser compares
    /// against "true".
    /// </summary>
    private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        Infragistics.Web.UI.ListControls.DropDownItem oItem;
        oItem = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
        dd.Items.Add(oItem);
        oItem = new Infragistics.Web.UI.ListControls.DropDownItem("On", "true");
        dd.Items.Add(oItem);
    }

    //########################  UpdateList #############################
    private void UpdateList()
    {
        // The grid is cleared first, so a failed or empty load leaves no stale rows.
        dg.ClearDataSource();

        DataSet dsList = UtlDA.GetEUserAD();
        if (dsList == null || dsList.Tables.Count <= 0)
        {
            return;
        }

        dg.DataSource = dsList;
        dg.DataBind();
    }

    //########################  UpdatePage #############################
    private void UpdatePage()
    {
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        //refresh tables
        UpdateList();
    }

    /// <summary>
    /// Loads the clicked server into the edit dialog. The id is kept in textIDH so that the save,
    /// delete or import handler on a later postback acts on the same server. If no row is found,
    /// the dialog is not opened.
    /// </summary>
    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";

        LinkButton btnDel = (LinkButton)sender;
        string strId = btnDel.CommandArgument;
        textIDH.Text = strId;

        DataSet dsEUser;
        DataRow row;

        dsEUser = UtlDA.GetLDAPInfo(strId);
        if (dsEUser == null || dsEUser.Tables.Count == 0 || dsEUser.Tables[0].Rows.Count == 0)
        {
            return;
        }

        row = dsEUser.Tables[0].Rows[0];

        textName.Text = row["sys_ldap_name"].ToString();
        ddLDAP.SelectedValue = row["sys_ldap_type"].ToString();
        textLDAPServer.Text = row["sys_ldap_server"].ToString();
        ddFilterUserEmpEmail.SelectedValue = row["sys_filter_emptyemail"].ToString();
        ddLDAPUserImpIntvl.SelectedValue = row["sys_auto_imp"].ToString();
        textDefPassImpEUser.Text = row["sys_def_pass"].ToString();
        textLDAPUser.Text = row["sys_ldap_user"].ToString();
        // The password box is left empty rather than filled; saving with it empty keeps the stored
        // password, as btnUpdate_Click shows.
        textLDAPPass.Attributes.Remove("Value");

        textCompany.Text = row["sys_company_id"].ToString();
        // Hidden copy of the company id; the save handler reads this field, not textCompany.
        sys_company_idH.Text = textCompany.Text;
        textNameBaseDN.Text = row["sys_base_dn"].ToString();

        // textOP tells btnUpdate_Click whether to insert or update.
        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit LDAP Server";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;

    }


    /// <summary>
    /// Saves the dialog: "Add" inserts a new server and "Update" rewrites the server row whose id
    /// is in textIDH. With any other textOP nothing is saved, but the dialog still closes and the
    /// grid is refreshed.
    /// </summary>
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
            if (UtlDA.InsServer(textName.Text, "euser", ddLDAP.SelectedValue, textLDAPServer.Text, ddFilterUserEmpEmail.SelectedValue, ddLDAPUserImpIntvl.SelectedValue, textDefPassImpEUser.Text, textLDAPUser.Text, textLDAPPass.Text, sys_company_idH.Text, textNameBaseDN.Text))
            {
                // The new server's id is taken as the highest id after the insert. The four
                // default mappings link username to samaccountname, email to mail, forename to
                // givenname and surname to sn. No mapping is added if the insert fails or no id
                // comes back.
                string strMaxId = UtlDA.GetMaxId();
                if (strMaxId != "")
                {
                    EUserDA.InsEUserFldMapping(strMaxId, "sys_eusername", "samaccountname");
                    EUserDA.InsEUserFldMapping(strMaxId, "sys_email", "mail");
                    EUserDA.InsEUserFldMapping(strMaxId, "sys_forename", "givenname");
                    EUserDA.InsEUserFldMapping(strMaxId, "sys_surname", "sn");
                }
            }
        }
        else if (strOP == "Update")
        {
            // An empty password box means keep the current password, so it is read back from the
            // stored row before the update.
            string strPass = textLDAPPass.Text;
            if (strPass == "")
            {
                DataSet dsOld = UtlDA.GetLDAPInfo(strId);
                if (dsOld != null && dsOld.Tables.Count > 0 && dsOld.Tables[0].Rows.Count > 0)
                    strPass = dsOld.Tables[0].Rows[0]["sys_ldap_pass"].ToString();
            }
            UtlDA.UpdServer(strId, textName.Text, ddLDAP.SelectedValue, textLDAPServer.Text, ddFilterUserEmpEmail.SelectedValue, ddLDAPUserImpIntvl.SelectedValue, textDefPassImpEUser.Text, textLDAPUser.Text, strPass, sys_company_idH.Text, textNameBaseDN.Text);
        }


        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdateList();
    }

    protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string strId = textIDH.Text;

        // The server's mappings and inclusion entries are deleted before the server row itself.
        UtlDA.DelServerMapping(strId);
        UtlDA.DelServerIncl(strId);
        UtlDA.DelServer(strId);

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdateList();
    }

    protected void btnImp_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Runs a full import for the server whose id was stored in textIDH.
        string strId = textIDH.Text;

        ImgLdapEUser(strId);

        // Only when the imported server was flagged as a first run is the flag cleared. The id is
        // parsed to an int before it goes into the SQL, and a non-numeric id skips the update.
        if (IsFirstRun)
        {
            int nId;
            if (int.TryParse(strId, out nId))
            {
                string strSQL;
                strSQL = "UPDATE [directory] SET sys_firstrun=0 Where sys_ldap_id=" + nId.ToString();
                LayUtilDA.RunSqlCmd(strSQL);
            }
        }

        dialogImpConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }


    /// <summary>
    /// Joins one field from each user with ", "; for example users a and b give "a, b". An unknown
    /// FieldName gives "".
    /// </summary>
    private string ConcatenateItems(List<UsersDTO> MyList, string FieldName)
    {
        string strList = "";
        if (FieldName == "UserName")
        {
            strList = string.Join(", ", MyList.Select(item => item.UserName));
        }
        else if (FieldName == "Email")
        {
            strList = string.Join(", ", MyList.Select(item => item.Email));
        }

        return strList;
    }

    /// <summary>
    /// Builds a quoted, comma-separated list from the page's UsersList field; for example users a
    /// and b give "'a','b'". The trailing comma is cut off, and an empty list or an unknown
    /// FieldName gives "".
    /// </summary>
    private string ConcatenateItemsL(List<UsersDTO> MyList, string FieldName)
    {
        var sb = new StringBuilder();

        if (FieldName == "UserName")
        {
            foreach (UsersDTO item in this.UsersList)
            {
                sb.AppendFormat("'{0}',", item.UserName);
            }

        }
        else if (FieldName == "Email")
        {
            foreach (UsersDTO item in this.UsersList)
            {
                sb.AppendFormat("'{0}',", item.Email);
            }
        }

        var result = sb.ToString();
        if (result != "")
        {
            result = result.Substring(0, result.Length - 1);
        }

        return result;
    }

    //########################  ImgLdapEUser #############################
    private void ImgLdapEUser(string strId)
    {
        // The server settings are loaded first; everything after depends on htSetting.
        htSetting = new Hashtable();

        DataSet dsSetting;
        DataRow Row;

        dsSetting = UtlDA.GetLDAPInfo(strId);
        if (dsSetting != null && dsSetting.Tables.Count > 0 && dsSetting.Tables[0].Rows.Count > 0)
        {
            Row = dsSetting.Tables[0].Rows[0];

            htSetting["sys_filter_emptyemail"] = Row["sys_filter_emptyemail"].ToString();
            htSetting["sys_ldap_server"] = Row["sys_ldap_server"].ToString();
            htSetting["sys_ldap_user"] = Row["sys_ldap_user"].ToString();
            htSetting["sys_ldap_pass"] = Row["sys_ldap_pass"].ToString();
            htSetting["sys_company_id"] = Row["sys_company_id"].ToString();
            htSetting["sys_def_pass"] = Row["sys_def_pass"].ToString();
            htSetting["sys_ldap_id"] = Row["sys_ldap_id"].ToString();
            htSetting["sys_ldap_name"] = Row["sys_ldap_name"].ToString();

            // sys_firstrun is read only when the column exists, and its string form goes through
            // Convert.ToBoolean.
            if (dsSetting.Tables[0].Columns.Contains("sys_firstrun"))
            {
                htSetting["sys_firstrun"] = Row["sys_firstrun"].ToString();
                IsFirstRun = Convert.ToBoolean(Row["sys_firstrun"].ToString());
            }
        }
        else
        {
            // Without server settings no import can run, so the result dialog reports the failure
            // and the method returns before any log file is opened.
            lbTotal.Text = "Failed to load server settings.";
            dialogRes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            return;
        }


        nTotal = 0;
        nFilteredUser = 0;
        nLicUser = 0;
        nInsUser = 0;
        nUpdUser = 0;
        nEUsername = 0;
        nError = 0;


        htMapFld = new Hashtable();

        DataRow rowMapping;

        dsMapping = EUserDA.GetEUserADMapping(strId);
        if (dsMapping != null && dsMapping.Tables.Count > 0)
        {
            for (int i = 0; i <= dsMapping.Tables[0].Rows.Count - 1; i++)
            {

                rowMapping = dsMapping.Tables[0].Rows[i];

                // If two mapping rows name the same end-user column, the later row wins.
                htMapFld[rowMapping["sys_euser_attribute"].ToString()] = rowMapping["sys_ad_attribute"].ToString();

            }
        }
        htEUser = new Hashtable();

        DataSet ds;
        DataRow Row1;
        string strUserId;

        ds = EUserDA.GetAllEUser();
        if (ds != null && ds.Tables.Count > 0)
        {
            for (int i = 0; i <= ds.Tables[0].Rows.Count - 1; i++)
            {

                Row = ds.Tables[0].Rows[i];

                // Keys are lower-cased so that lookups by directory username ignore case.
                htEUser[Row["sys_eusername"].ToString().ToLower()] = "true";

            }
        }

        htADEUser = new Hashtable();
        ADEUsers = new List<string>();

        // Closes any writer left open on this page instance before opening a new log file.
        CloseADFile();
        OpenADFile(strId);

        object[] AdInfo;
        AdInfo = new object[] { "Active Directory ", Application["appenduserterm"], " Import Begin At: ", DateTime.Now.ToString() };
        WriteImportLog(String.Concat(AdInfo));

        WriteImportLog(String.Concat("Begun By:", Session["User"]));
        WriteImportLog("");

        DataSet dsUserOU;
        DataRow RowUserOU;

        // Each selected row's sys_userou_id is a directory path handed to DirectoryEntry. With no
        // rows, neither pass runs and nothing is disabled.
        dsUserOU = EUserDA.GetEUserADSel(strId);
        // Reset before the presence pass, which is the only place that sets it.
        bPresenceFailed = false;

        if (dsUserOU != null && dsUserOU.Tables.Count > 0 && dsUserOU.Tables[0].Rows.Count > 0)
        {
            for (int i = 0; i <= dsUserOU.Tables[0].Rows.Count - 1; i++)
            {

                RowUserOU = dsUserOU.Tables[0].Rows[i];

                // Presence pass: only records usernames in htADEUser and writes no rows.
                ImportNode(RowUserOU["sys_userou_id"].ToString(), true);
            }

            // Disabling runs only if every path bound during the presence pass. It disables each
            // database user that is absent from htADEUser, has sys_manualcreate "0" and is not
            // already disabled ("1").
            if (ds != null && ds.Tables.Count > 0 && !bPresenceFailed)
            {
                for (int i = 0; i <= ds.Tables[0].Rows.Count - 1; i++)
                {

                    Row = ds.Tables[0].Rows[i];

                    strUserId = Row["sys_eusername"].ToString();
                    // Only end users a directory import created (sys_manualcreate 0) are disabled.
                    if (htADEUser[strUserId.ToLower()] == null && Row["sys_manualcreate"].ToString() == "0")
                    {
                        if (Row["sys_disabled"] != null)
                        {
                            IsUserDisabled = false;
                            if (Row["sys_disabled"].ToString() == "1")
                            {
                                IsUserDisabled = true;
                            }

                            if (IsUserDisabled == false)
                            {
                                WriteImportLog("Disabled end user :" + strUserId);
                                UserDA.DisableEUser(strUserId, true);
                            }
                        }
                    }

                }
            }

            WriteImportLog("");
            WriteImportLog("");

            // Import pass over the same paths, now inserting or updating rows through ImportUser.
            for (int i = 0; i <= dsUserOU.Tables[0].Rows.Count - 1; i++)
            {

                RowUserOU = dsUserOU.Tables[0].Rows[i];

                ImportNode(RowUserOU["sys_userou_id"].ToString());
            }
        }

        // Records the import against the server's schedule, even when no paths were selected.
        EUserDA.UpdADImportSchdl(strId);

        int nDissabled;
        nDissabled = 0;

        // Counting runs only when no user hit the license limit. It repeats the test from the
        // disable loop, but here it only logs and counts.
        if (nLicUser <= 0 && ds != null && ds.Tables.Count > 0)
        {
            for (int i = 0; i <= ds.Tables[0].Rows.Count - 1; i++)
            {
                Row1 = ds.Tables[0].Rows[i];

                strUserId = Row1["sys_eusername"].ToString();
                if (htADEUser[strUserId.ToLower()] == null && Row1["sys_manualcreate"].ToString() == "0")
                {
                    WriteImportLog(String.Concat(Application["appenduserterm"], ": '", strUserId, "'  no longer in Active Directory"));
                    ++nDissabled;
                }
            }
        }

        if (nDissabled > 0)
        {
            WriteImportLog(nDissabled.ToString() + " " + Application["appenduserterm"] + " Identified As No Longer In Active Directory");
            WriteImportLog("");
            WriteImportLog("");
        }

        WriteImportLog(nEUsername.ToString() + " " + Application["appenduserterm"] + " omitted because they have a blank Username");
        WriteImportLog(nUpdUser.ToString() + " " + Application["appenduserterm"] + " updated as Username is already Present");
        WriteImportLog(nLicUser.ToString() + " " + Application["appenduserterm"] + " omitted because because of License limitations");
        WriteImportLog(nInsUser.ToString() + " " + Application["appenduserterm"] + " imported sucessfully");
        WriteImportLog(nFilteredUser.ToString() + " " + Application["appenduserterm"] + " filtered out because of empty email");
        WriteImportLog("");
        WriteImportLog("Active Directory Import Complete At: " + DateTime.Now.ToString());

        CloseADFile();

        // The labels repeat the summary lines written to the log.
        lbNullPK.Text = nEUsername.ToString() + " " + Application["appenduserterm"] + " omitted because they have a blank Username";
        lbInvalidPK.Text = nUpdUser.ToString() + " " + Application["appenduserterm"] + " updated as Username is already Present";
        lbLicense.Text = nLicUser.ToString() + " omitted because of Licence limitations";
        lbValid.Text = nInsUser.ToString() + " " + Application["appenduserterm"] + " imported sucessfully";
        lbFilterout.Text = nFilteredUser.ToString() + " " + Application["appenduserterm"] + " filtered out because of empty email";
        lbdisabled.Text = nDissabled.ToString() + " " + Application["appenduserterm"] + " disabled as they are Identified As No Longer In Active Directory";

        // nTotal is zero when no user entry was reached. In that case the filter page link is put
        // in hfURL and a message is shown instead of the result dialog.
        if (nTotal == 0)
        {
            hfURL.Value = GetFilterUrl(htSetting["sys_ldap_id"].ToString(), htSetting["sys_ldap_name"]);

            ShowMsg("No " + Application["appenduserterm"] + "s are selected in the filter.");
            return;
        }

        dialogRes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    /// <summary>
    /// Opens the run's log file in the export folder. Its name is "AD_EUser", then the server id,
    /// then the current tick count, then ".txt"; for server 3 that is AD_EUser3 followed by digits.
    /// </summary>
    private void OpenADFile(string strId)
    {
        string strFileName, strPath;

        strFileName = "AD_EUser" + strId + DateTime.Now.Ticks.ToString() + ".txt";
        strPath = HostingEnvironment.MapPath(DataCommon.ExportFolder);
        fiFile = new FileInfo(strPath + strFileName);

        // A new file is created with CreateText. An existing file is opened with OpenWrite, which
        // starts writing at the beginning of the file.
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

    private void CloseADFile()
    {
        // Each handle is closed and nulled, so calling this twice is harmless.
        if (swFile != null) { swFile.Close(); swFile = null; }
        if (fsFile != null) { fsFile.Close(); fsFile = null; }
    }

    /// <summary>
    /// Binds to one directory path and hands it to the chosen walk. The stored credentials are used
    /// when a username is set, and the default credentials when it is empty.
    /// </summary>
    private void ImportNode(string strPath, bool isdisable = false)
    {
        string strUser, strPass;

        strUser = htSetting["sys_ldap_user"].ToString();
        strPass = htSetting["sys_ldap_pass"].ToString();

        DirectoryEntry deNode;

        if (strUser == "")
        {
            deNode = new DirectoryEntry(strPath);
        }
        else
        {
            deNode = new DirectoryEntry(strPath, strUser, strPass);
        }

        try
        {
            // RefreshCache makes the bind happen now. Only exceptions that
            // LdapAuthentication.BindFailed accepts are caught and logged; any other exception
            // leaves the method.
            deNode.RefreshCache();
        }
        catch (Exception ex) when (LdapAuthentication.BindFailed(ex))
        {
            string strMessageDetails;
            strMessageDetails = ex.ToString();

            WriteImportLog("Cannot connect to:" + strPath);
            // Only a failure in the presence pass blocks disabling; a failure in the import pass
            // only skips that path.
            if (isdisable) bPresenceFailed = true;

            return;
        }

        if (!isdisable)
        {
            ImportNodeUsers(deNode);
        }
        else
        {
            ImportNodeUsersForDisable(deNode);
        }
    }

    /// <summary>
    /// Chooses what to do by schema class, compared in lower case. A user or organizationalPerson
    /// is imported directly. For a group, each member value is resolved through MemberEntry and
    /// imported with no further class check. For anything else, the walk goes down into each child
    /// that has a user somewhere below it.
    /// </summary>
    private void ImportNodeUsers(DirectoryEntry deNode)
    {
        if (deNode.SchemaClassName.ToLower() == "user" || deNode.SchemaClassName.ToLower() == "organizationalperson")
        {
            ImportUser(deNode);
        }
        else if (deNode.SchemaClassName.ToLower() == "group")
        {
            Object oMembers = deNode.Properties["member"];

            foreach (object member in (IEnumerable)oMembers)
            {
                DirectoryEntry child = LdapAuthentication.MemberEntry(deNode, member, htSetting["sys_ldap_pass"].ToString());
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
    /// Walks the tree the same way as ImportNodeUsers, but only adds each entry's lower-cased
    /// username to htADEUser. Entries with a missing or empty username are skipped.
    /// </summary>
    private void ImportNodeUsersForDisable(DirectoryEntry deNode)
    {
        if (deNode.SchemaClassName.ToLower() == "user" || deNode.SchemaClassName.ToLower() == "organizationalperson")
        {
            // The username attribute is samAccountName unless the mapping gives a non-empty
            // attribute for sys_eusername; ImportUser uses the same rule.
            string strLdapUserId = "samAccountName";

            if (htMapFld["sys_eusername"] != null && htMapFld["sys_eusername"].ToString() != "")
            {
                strLdapUserId = htMapFld["sys_eusername"].ToString();
            }

            string strUserName = "";
            if (deNode.Properties[strLdapUserId].Value == null || deNode.Properties[strLdapUserId].Value.ToString() == "")
            {
                return;
            }
            else
            {
                strUserName = deNode.Properties[strLdapUserId].Value.ToString();
                htADEUser[strUserName.ToLower()] = "true";
            }
            return;
        }
        else if (deNode.SchemaClassName.ToLower() == "group")
        {
            Object oMembers = deNode.Properties["member"];

            foreach (object member in (IEnumerable)oMembers)
            {
                DirectoryEntry child = LdapAuthentication.MemberEntry(deNode, member, htSetting["sys_ldap_pass"].ToString());

                string strLdapUserId = "samAccountName";

                if (htMapFld["sys_eusername"] != null && htMapFld["sys_eusername"].ToString() != "")
                {
                    strLdapUserId = htMapFld["sys_eusername"].ToString();
                }

                string strUserName = "";
                if (child.Properties[strLdapUserId].Value == null || child.Properties[strLdapUserId].Value.ToString() == "")
                {
                    continue;
                }
                else
                {
                    strUserName = child.Properties[strLdapUserId].Value.ToString();
                    htADEUser[strUserName.ToLower()] = "true";
                }
            }
        }
        else
        {
            foreach (DirectoryEntry child in deNode.Children)
            {
                if (OUHasUser(child))
                {
                    ImportNodeUsersForDisable(child);
                }
            }
        }
    }

    /// <summary>
    /// Depth-first search that returns true at the first user or organizationalPerson found. It may
    /// walk a whole subtree, which the caller then walks again.
    /// </summary>
    private bool OUHasUser(DirectoryEntry de)
    {
        if (de.SchemaClassName.ToLower() == "user" || de.SchemaClassName.ToLower() == "organizationalperson")
        {
            return true;
        }
        else
        {
            foreach (DirectoryEntry child in de.Children)
            {
                if (OUHasUser(child))
                {
                    return true;
                }
            }
            return false;
        }
    }

    private string CheckCompanyId(string strCompanyId)
    {
        bool IsExist;
        // Creates the company if it does not exist and returns the id unchanged.
        IsExist = UserDA.CheckExistCom(strCompanyId);
        if (IsExist == false)
        {
            UserDA.InsCompany(strCompanyId);
        }
        return strCompanyId;
    }

    private string CheckDept(string strCom, string strDept)
    {
        // With company level on and a company given, the id is prefixed with the company; for
        // example company C1 and department Sales give "C1/Sales". The department is created if
        // missing, and the possibly prefixed id is returned, which ImportUser writes to the row.
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true" && strCom != "")
        {
            strDept = strCom + "/" + strDept;
        }

        bool IsExist;
        IsExist = UserDA.CheckExistDeptById(strDept);
        if (IsExist == false)
        {
            UserDA.InsDept(strDept, strCom);
        }
        return strDept;
    }

    private string CheckSite(string strCom, string strSite)
    {
        // Same rule as CheckDept but for sites; for example C1 and London give "C1/London".
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true" && strCom != "")
        {
            strSite = strCom + "/" + strSite;
        }

        bool IsExist;
        IsExist = UserDA.CheckExistSiteById(strSite);
        if (IsExist == false)
        {
            UserDA.InsSite(strSite, strCom);
        }
        return strSite;
    }

    // strFld is e.g. sys_email
    private string GetFldVal_Old_17092019(DirectoryEntry entry, string strFld)
    {
        // Returns the trimmed value of the mapped attribute, or "" when the column has no mapping
        // or the attribute has no value.
        if (htMapFld[strFld] == null || htMapFld[strFld].ToString() == "")
        {
            return "";
        }
        String strMap = htMapFld[strFld].ToString().Trim();

        if (entry.Properties[strMap] == null || entry.Properties[strMap].Value == null)
        {
            return "";
        }

        return entry.Properties[strMap].Value.ToString().Trim();
    }

    /// <summary>
    /// Returns the first value of the directory attribute mapped to the given end-user column,
    /// untrimmed. It returns "" when the column is unmapped or, outside the email case, when the
    /// attribute has no value.
    /// </summary>
    private string GetFldVal(DirectoryEntry entry, string strFld)
    {
        string strValue = "";

        if (htMapFld[strFld] == null || htMapFld[strFld].ToString() == "")
        {
            return "";
        }
        string strLDAPValue = htMapFld[strFld].ToString();

        // For "mail" or "sys_email", a missing value makes ToString throw on null, and the catch
        // falls back to userPrincipalName instead.
        if (strLDAPValue == "mail" || strLDAPValue == "sys_email")
        {
            try
            {
                strValue = entry.Properties[strLDAPValue].Value.ToString();
            }
            catch (System.Exception ex)
            {
                ex.ToString();
                strValue = entry.Properties["userPrincipalName"].Value.ToString();
            }
        }
        else
        {
            if (entry.Properties[strLDAPValue].Value == null)
            {
                return "";
            }

            strValue = entry.Properties[strLDAPValue].Value.ToString();
        }

        return strValue;
    }

    /// <summary>
    /// Checks run in order, and each can end early: license limit, then empty mail when filtering
    /// is on, then empty username, then empty userPrincipalName. After that the company, department
    /// and site are resolved, and the user is updated or inserted.
    /// </summary>
    private void ImportUser(DirectoryEntry entry)
    {
        UsersDTO oUsers = new UsersDTO();

        string strSQL;

        int nMax;

        // Counted before any check, so entries skipped later still count toward nTotal.
        nTotal = nTotal + 1;

        // The license check runs for each user, so once the limit is reached every remaining entry
        // is counted in nLicUser.
        if (LicenseDA.AddNewEUser(Application) == false)
        {
            nMax = UserDA.GetEnableEUserCnt();
            WriteImportLog("User: '" + entry.Path + "' couldn't be Created From Active Directory Because " + Application["appenduserterm"] + " Limit Is Reached. In [euser] table has alredy " + nMax + " users are in active");
            ++nLicUser;
            return;
        }

        string strFilterEmptyemail = htSetting["sys_filter_emptyemail"].ToString();

        // The filter tests the "mail" attribute itself, not the attribute mapped to the email
        // column.
        if (strFilterEmptyemail == "true")
        {
            if (entry.Properties["mail"].Value == null || entry.Properties["mail"].Value.ToString() == "")
            {
                WriteImportLog("User: '" + entry.Path + "' was filtered out for empty email.");
                ++nFilteredUser;
                return;
            }
        }

        string strExpr;
        string strValue;
        string strLdapUserId;

        strLdapUserId = "samAccountName";

        if (htMapFld["sys_eusername"] != null && htMapFld["sys_eusername"].ToString() != "")
        {
            strLdapUserId = htMapFld["sys_eusername"].ToString();
        }

        string strUserName = "";
        if (entry.Properties[strLdapUserId].Value == null || entry.Properties[strLdapUserId].Value.ToString() == "")
        {
            WriteImportLog("Username of '" + entry.Path + "' was empty.");
            ++nEUsername;
            return;
        }
        else
        {
            strUserName = entry.Properties[strLdapUserId].Value.ToString();
        }

        string strUserEmail = "";
        // Entries without a userPrincipalName are logged and skipped without touching any counter
        // except nTotal.
        if (entry.Properties["userPrincipalName"].Value == null || entry.Properties["userPrincipalName"].Value.ToString() == "")
        {
            WriteImportLog("Useremail of '" + entry.Path + "' was empty.");
            return;
        }
        else
        {
            strUserEmail = entry.Properties["userPrincipalName"].Value.ToString();
        }

        string strCompanyId;

        // With company level on, the company comes from the mapped attribute if sys_company_id is
        // mapped, and otherwise from the server's default company.
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            if (htMapFld["sys_company_id"] != null)
            {
                strCompanyId = GetFldVal(entry, "sys_company_id");
            }
            else
            {
                strCompanyId = htSetting["sys_company_id"].ToString().Trim();
            }
        }
        else
        {
            strCompanyId = "";
        }

        // The company is created first, because CheckDept and CheckSite use it as the prefix of
        // the ids they create.
        if (strCompanyId != "")
        {
            CheckCompanyId(strCompanyId);
        }

        string strDeptId;
        string strSiteId;

        strDeptId = GetFldVal(entry, "sys_eclient_id");
        strSiteId = GetFldVal(entry, "sys_siteid");

        if (strDeptId != "")
        {
            strDeptId = CheckDept(strCompanyId, strDeptId);
        }
        if (strSiteId != "")
        {
            strSiteId = CheckSite(strCompanyId, strSiteId);
        }

        // Update branch: the username is already in htEUser.
        if (htEUser[strUserName.ToLower()] != null)
        {
            //update
            WriteImportLog("Updating " + Application["appenduserterm"] + ": " + strUserName);

            bool IsPassReset;
            string strPass;

            IsPassReset = false;
            strPass = "";
            strSQL = "UPDATE [euser] SET ";
            bool IsEmpty = true;
            bool IsDept = false;
            bool IsCom = false;


            // Builds "UPDATE [euser] SET ... WHERE sys_eusername=...". Username rows are skipped,
            // and the password is kept for a separate call. Department, site and company take
            // their resolved ids, empty values become NULL and quotes are doubled. For example,
            // email mapped to mail "a@x" and an empty surname give "SET sys_email='a@x',
            // sys_surname=NULL".
            if (dsMapping != null && dsMapping.Tables.Count > 0)
            {
                for (int i = 0; i <= dsMapping.Tables[0].Rows.Count - 1; i++)
                {
                    DataRow RowMapping = dsMapping.Tables[0].Rows[i];

                    strExpr = RowMapping["sys_euser_attribute"].ToString();

                    strValue = GetFldVal(entry, strExpr);
                    if (strExpr == "sys_eusername")
                    {
                        continue;
                    }
                    else if (strExpr == "sys_euserpwd")
                    {
                        IsPassReset = true;
                        strPass = strValue;
                        continue;
                    }
                    else
                    {
                        if (strExpr == "sys_eclient_id")
                        {
                            strValue = strDeptId;
                            IsDept = true;
                        }
                        if (strExpr == "sys_siteid")
                        {
                            strValue = strSiteId;
                            // Site sets IsDept too, so a written department or site column brings
                            // in the company below.
                            IsDept = true;
                        }
                        if (strExpr == "sys_company_id")
                        {
                            strValue = strCompanyId;
                            IsCom = true;
                        }

                        if (!IsEmpty) { strSQL += ", "; }
                        IsEmpty = false;

                        if (strValue == "")
                        {
                            strSQL = strSQL + strExpr + "=NULL";
                        }
                        else
                        {
                            strSQL += strExpr + "='" + strValue.Replace("'", "''") + "'";
                        }
                    }
                }
            }

            // When a company is known but not mapped, sys_company_id is added only if a department
            // or site column was written.
            if (strCompanyId != "" && !IsCom)
            {
                if (IsDept)
                {
                    if (!IsEmpty) { strSQL += ", "; }
                    IsEmpty = false;

                    strSQL = strSQL + "sys_company_id='" + strCompanyId.Replace("'", "''") + "'";
                }
            }


            strSQL = strSQL + " WHERE sys_eusername='" + strUserName.Replace("'", "''") + "'";
            // With only the username and password mapped there is no column to set.
            if (IsEmpty || LayUtilDA.RunSqlCmd(strSQL))
            {
                // Counted as updated even when no statement ran because nothing was mapped.
                ++nUpdUser;

                WriteImportLog(Application["appenduserterm"] + ": '" + strUserName + "' Updated From Active Directory ");
            }
            else
            {
                ++nError;

                WriteImportLog("Error during updating " + Application["appenduserterm"] + ": '" + strUserName + "'  Update query is failed: " + strSQL);
            }

            WriteImportLog("");

            // The mapped password is applied whether or not the update statement succeeded.
            if (IsPassReset == true) { UserDA.UpdEndUserPass(strUserName, strPass); }

            oUsers = new UsersDTO();
            oUsers.UserName = strUserName;
            oUsers.Email = strUserEmail;

            oUsers.ManualCreate = false;
            oUsers.IsLDAP = true;
            oUsers.UpdateOrInsert = 1;

            this.UsersList.Add(oUsers);

        }
        else
        {
            //insert
            WriteImportLog("Creating " + Application["appenduserterm"] + ": " + strUserName);

            // Insert branch. The fixed columns sys_manualcreate and sys_ntlmlogin always get 0 and
            // 1. When the username is not mapped, sys_eusername becomes a third fixed column.
            strSQL = "INSERT INTO [euser] (sys_manualcreate,sys_ntlmlogin";
            if (htMapFld["sys_eusername"] == null)
            {
                strSQL = "INSERT INTO [euser] (sys_manualcreate,sys_ntlmlogin,sys_eusername";
            }

            string strSQLVal;

            strSQLVal = "";
            bool IsEmpty;
            bool IsDept;
            bool IsCom;

            IsEmpty = true;
            IsDept = false;
            IsCom = false;

            if (dsMapping != null && dsMapping.Tables.Count > 0)
            {
                for (int i = 0; i <= dsMapping.Tables[0].Rows.Count - 1; i++)
                {
                    DataRow RowMapping = dsMapping.Tables[0].Rows[i];

                    strExpr = RowMapping["sys_euser_attribute"].ToString();

                    if (strExpr == "sys_euserpwd")
                    {
                        //ignore as the default password is set below
                        continue;
                    }

                    // The column list already holds the fixed columns, so every mapped column adds
                    // a comma there. The value list adds one only after its first value, since its
                    // fixed values are joined later. For example, user jdoe with email j@x gives
                    // "(sys_manualcreate,sys_ntlmlogin, sys_eusername, sys_email)
                    // VALUES(0,1,'jdoe', 'j@x')".
                    strSQL += ", ";
                    if (!IsEmpty) { strSQLVal += ", "; }

                    strValue = GetFldVal(entry, strExpr);

                    if (strExpr == "sys_eusername")
                    {
                        strValue = strUserName;
                    }
                    if (strExpr == "sys_eclient_id")
                    {
                        strValue = strDeptId;
                        IsDept = true;
                    }
                    if (strExpr == "sys_siteid")
                    {
                        strValue = strSiteId;
                        IsDept = true;
                    }
                    if (strExpr == "sys_company_id")
                    {
                        strValue = strCompanyId;
                        IsCom = true;
                    }

                    strSQL += strExpr;

                    if (strValue == "")
                    {
                        strSQLVal += "NULL";
                    }
                    else
                    {
                        strSQLVal = strSQLVal + "'" + strValue.Replace("'", "''") + "'";
                    }

                    IsEmpty = false;
                }
            }

            if (strCompanyId != "" && !IsCom)
            {
                if (IsDept)
                {
                    if (!IsEmpty) { strSQL += ", "; strSQLVal += ", "; }
                    IsEmpty = false;

                    strSQL += "sys_company_id";
                    strSQLVal = strSQLVal + "'" + strCompanyId.Replace("'", "''") + "'";
                }
            }

            // The fixed values 0 and 1, and the username when it is not mapped, come before the
            // built value list.
            if (htMapFld["sys_eusername"] == null) { strSQL = strSQL + ") VALUES(0,1,'" + strUserName.Replace("'", "''") + "'," + strSQLVal + ")"; }
            else { strSQL = strSQL + ") VALUES(0,1," + strSQLVal + ")"; }

            if (LayUtilDA.RunSqlCmd(strSQL))
            {
                ++nInsUser;
                // Registered so that a later entry with the same name in this run is updated, not
                // inserted again.
                htEUser[strUserName.ToLower()] = "true";

                WriteImportLog(Application["appenduserterm"] + ": '" + strUserName + "' Created From Active Directory ");
            }
            else
            {
                ++nError;

                WriteImportLog(Application["appenduserterm"] + ": '" + strUserName + "' Couldn't be Created From Active Directory Insert query is failed: " + strSQL);
            }

            // The user is recorded with UpdateOrInsert 2 even when the insert failed.
            oUsers = new UsersDTO();
            oUsers.UserName = strUserName;
            oUsers.Email = strUserEmail;

            oUsers.ManualCreate = false;
            oUsers.IsLDAP = true;
            oUsers.UpdateOrInsert = 2;

            this.UsersList.Add(oUsers);

            WriteImportLog("");

            //reset password
            string strPass;
            // The server's default password is set after each insert attempt, and then each
            // request class from dtReqClass2NewEUser is added to the user.
            strPass = htSetting["sys_def_pass"].ToString();
            UserDA.UpdEndUserPass(strUserName, strPass);

            if (this.dtReqClass2NewEUser != null)
            {
                //insert UserReqClass
                foreach (DataRow RowMpTmp in this.dtReqClass2NewEUser.Rows)
                {
                    UserDA.AddReqClass2EndUser(strUserName, RowMpTmp["sys_requestclass_id"].ToString());
                }
            }
        }
    }

    private void WriteImportLog(string strMsg)
    {
        // Writes nothing when no log file is open, such as after CloseADFile.
        if (swFile != null)
        {
            swFile.WriteLine(strMsg);
        }
    }

    public string GetMapUrl(object obj, object obj2)
    {
        // Builds relative links with each value appended through ToString; for example id 3 and
        // name X give "...?sys_ldap_id=3&sys_ldap_name=X".
        return "UtlImportADEUserMapping.aspx?sys_ldap_id=" + obj.ToString() + "&sys_ldap_name=" + obj2.ToString();
    }

    public string GetFilterUrl(object obj, object obj2)
    {
        // ImgLdapEUser also uses this to fill hfURL when the filter selected no users.
        return "UtlImpADFilter.aspx?type=euser" + "&sys_ldap_id=" + obj.ToString() + "&sys_ldap_name=" + obj2.ToString();
    }

    public string GetLogUrl(object obj, object obj2)
    {
        return "UtlImportADEUserVWLog.aspx?sys_ldap_id=" + obj.ToString() + "&sys_ldap_name=" + obj2.ToString();
    }


    private void ShowMsg(string strMsg)
    {
        // Shows a message in the general message dialog.
        lbMsg2.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;

    }

    private void Page_Init(object sender, EventArgs e)
    {
        // Saves the current timeout, then allows up to 3600 seconds for a long directory import.
        this.timeOut = this.Server.ScriptTimeout;
        this.Server.ScriptTimeout = 3600;
    }

    private void Page_Unload(object sender, EventArgs e)
    {
        // Puts back the timeout saved in Page_Init.
        this.Server.ScriptTimeout = this.timeOut;
    }
}
