/*
 * Manages a list of external database definitions and runs an import of directory users into the
 * euser table. The grid, the edit dialog and the delete and import confirmations share the
 * selected record id through textIDH and the add-or-update mode through textOP. An import starts
 * at btnImp_Click and runs through ImgLdapEUser, which loads settings, field mappings and existing
 * usernames into page fields before walking each selected directory path via ImportNode,
 * ImportNodeUsers and ImportUser. Each user is written with generated INSERT or UPDATE SQL, every
 * step is logged to a text file, and page-level counters feed the summary labels.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Profile;
using Infragistics.Web.UI.TabControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using System.DirectoryServices;
using System.IO;

public partial class UtlImportExternalDB : System.Web.UI.Page
{
    private Hashtable htADSel = null;
    /// <summary>
    /// Lowercased usernames already in euser before the import starts, each mapped to "true";
    /// ImportUser checks it to choose UPDATE over INSERT.
    /// </summary>
    private Hashtable htEUser = null;
    /// <summary>
    /// Maps an euser column name to the directory attribute that supplies it, filled from the
    /// mapping rows of the selected database.
    /// </summary>
    private Hashtable htMapFld = null;
    /// <summary>
    /// Lowercased usernames seen in the directory during this run; after the walk, existing users
    /// missing from it are reported as no longer present.
    /// </summary>
    private Hashtable htADEUser = null;
    /// <summary>
    /// Per-run settings read from the first row of GetLDAPInfo: credentials, empty-email filter
    /// flag, default company id and default password.
    /// </summary>
    private Hashtable htSetting = null;
    /// <summary>
    /// Mapping rows kept for ImportUser, which builds its column list by iterating them in row
    /// order.
    /// </summary>
    private System.Data.DataSet dsMapping = null;
    /// <summary>
    /// Run counters, reset at the start of each import and shown in the summary labels and the log.
    /// </summary>
    private int nTotal;
    private int nFilteredUser;
    private int nLicUser;
    private int nInsUser;
    private int nUpdUser;
    private int nEUsername;
    private int nError;
    /// <summary>
    /// Log file state; OpenADFile sets these and CloseADFile releases them, and WriteImportLog
    /// writes nothing while swFile is null.
    /// </summary>
    private System.IO.FileInfo fiFile = null;
    private System.IO.FileStream fsFile = null;
    private System.IO.StreamWriter swFile = null;

    /// <summary>
    /// Holds the script timeout in force before this request so Page_Unload can restore it.
    /// </summary>
    int timeOut;
    /// <summary>
    /// Raises the script timeout to 3600 seconds for this request so a long directory import is not
    /// cut off.
    /// </summary>
    private void Page_Init(object sender, System.EventArgs e) {
        timeOut = Server.ScriptTimeout;
        Server.ScriptTimeout = 3600;
    }

    private void Page_Unload(object sender, System.EventArgs e) {
        Server.ScriptTimeout = timeOut;
    }

    /// <summary>
    /// The admin login check runs first on every request; the dropdown and dialogs are set up only
    /// on the first request, while the grid is rebound on every request, postbacks included.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e) {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack) {
            InitMyCtrl();
        }
        UpdateList();
    }

    /// <summary>
    /// Attaches the row handler before the grid binds so the font is reapplied to each row as it is
    /// initialised.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Hides all dialogs and fills the import interval dropdown: "0" for never, "h" for hourly and
    /// "d0" to "d23" for daily runs, so "Daily at 5:00" has the value "d5". These values are saved
    /// as sys_auto_imp and selected again in btnEditPre_Clicked.
    /// </summary>
    private void InitMyCtrl() {
        dialogRes.WindowState = DialogWindowState.Hidden;
        dialogImpConfirm.WindowState = DialogWindowState.Hidden;
        dialogMsg.WindowState = DialogWindowState.Hidden;
        lbTTL.Text = "External Database List";
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        dialogInfo.WindowState = DialogWindowState.Hidden;

        WebDropDown dd = this.ddDBImpIntvl;
        DropDownItem ddi = new DropDownItem("(Never)", "0");
        dd.Items.Add(ddi);
        ddi = new DropDownItem("Hourly", "h");
        dd.Items.Add(ddi);
        for (int i = 0; i < 24; i++)
        {
            ddi = new DropDownItem("Daily at " + i.ToString() + ":00", "d" + i.ToString());
            dd.Items.Add(ddi);
        }

        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Adds two items, "Off" with value "false" and "On" with value "true", to the given dropdown.
    /// </summary>
    private void SetDropDownOnOff(WebDropDown dd)
    {
        DropDownItem ddi = new DropDownItem("Off", "false");
        dd.Items.Add(ddi);
        ddi = new DropDownItem("On", "true");
        dd.Items.Add(ddi);
    }

    /// <summary>
    /// Clears the grid first; if the list query returns null, the grid stays empty rather than
    /// showing stale rows.
    /// </summary>
    private void UpdateList() {
        dg.ClearDataSource();
        System.Data.DataTable dt = UtlDA.GetExternalDBList();
        if (dt == null) return;
        dg.DataSource = dt;
        dg.DataBind();
    }

    private void UpdatePage() {
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    /// <summary>
    /// The record id from the link's CommandArgument goes into textIDH, which btnUpdate_Click,
    /// btnDel_Click and btnImp_Click later read. If no row is found, the method returns before the
    /// dialog opens.
    /// </summary>
    protected void btnEditPre_Clicked(object sender, EventArgs e) {
        lbMSG.Text = "";
        LinkButton lnk = (LinkButton)sender;
        string id = lnk.CommandArgument;
        textIDH.Text = id;
        System.Data.DataTable dt = UtlDA.GetExternalDBInfoById(id);
        if (dt == null || dt.Rows.Count == 0) return;
        DataRow dr = dt.Rows[0];
        tbName.Text = dr["sys_name"].ToString();
        tbDBServer.Text = dr["sys_db_server"].ToString();
        tbDBName.Text = dr["sys_db_name"].ToString();
        tbTableName.Text = dr["sys_dbtable_name"].ToString();
        tbUser.Text = dr["sys_user"].ToString();
        tbLSDTableName.Text = dr["sys_lsd_tablename"].ToString();
        // The password is set through the Value attribute rather than Text so that it appears in
        // the field.
        tbPass.Attributes.Add("Value", dr["sys_pass"].ToString());
        tbRunOrder.Text = dr["sys_run_order"].ToString();
        ddDBImpIntvl.SelectedValue = dr["sys_auto_imp"].ToString();
        // "Update" sends btnUpdate_Click down its update branch; the add path uses "Add".
        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit External Database";
        dialogInfo.WindowState = DialogWindowState.Normal;
    }

    /// <summary>
    /// Validates that the name is present and that run order, when given, is numeric, then inserts
    /// or updates depending on textOP. Only a successful save hides the dialog and refreshes the
    /// list.
    /// </summary>
    protected void btnUpdate_Click(Object sender, System.Web.UI.ImageClickEventArgs e) {
        if (tbName.Text.Trim() == "") {
            lbMSG.Text = "Name cannot be empty";
            return;
        }
        if (this.tbRunOrder.Text.Trim() != "") {
            if (!LayUtil.IsNumeric(this.tbRunOrder.Text.Trim())) {
                this.lbMSG.Text = "Run Order should be number.";
                return;
            }
        }

        string strOP = textOP.Text;
        string strId = textIDH.Text;
        if (strOP == "Add") {
            bool success = UtlDA.InsExternalDB(tbName.Text.Trim(), tbDBServer.Text.Trim(), tbDBName.Text.Trim(), tbTableName.Text.Trim(), tbUser.Text.Trim(), tbPass.Text.Trim(), tbLSDTableName.Text.Trim(), ddDBImpIntvl.SelectedValue, this.tbRunOrder.Text.Trim());
            if (!success) {
                lbMSG.Text = "Database error.";
                return;
            }
            // The highest database id is taken to be the row just inserted, and the user is sent
            // on to its mapping page; if no id comes back, the dialog simply closes.
            string strMaxId = UtlDA.GetMaxDBId();
            if (strMaxId != "") {
                Response.Redirect("UtlImportExternalDBMapping.aspx?sys_db_id=" + strMaxId + "&sys_name=" + Server.UrlEncode(tbName.Text.Trim()));
            }
        } else if (strOP == "Update") {
            bool success = UtlDA.UpdExternalDB(strId, tbName.Text.Trim(), tbDBServer.Text.Trim(), tbDBName.Text.Trim(), tbTableName.Text.Trim(), tbUser.Text.Trim(), tbPass.Text.Trim(), tbLSDTableName.Text.Trim(), ddDBImpIntvl.SelectedValue, this.tbRunOrder.Text.Trim());
            if (!success) {
                lbMSG.Text = "Database error.";
                return;
            }
        }
        dialogInfo.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }


    /// <summary>
    /// Deletes the record whose id was stored in textIDH when it was selected, then closes the
    /// confirmation and reloads the grid.
    /// </summary>
    protected void btnDel_Click(Object sender, System.Web.UI.ImageClickEventArgs e) {
        string strId = textIDH.Text;
        UtlDA.DelExternalDB(strId);
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    /// <summary>
    /// Runs the import for the database id stored in textIDH; the result or message dialog is
    /// opened inside ImgLdapEUser.
    /// </summary>
    protected void btnImp_Click(Object sender, System.Web.UI.ImageClickEventArgs e) {
        string strId = textIDH.Text;
        ImgLdapEUser(strId);
        dialogImpConfirm.WindowState = DialogWindowState.Hidden;
    }

    /// <summary>
    /// The order matters: settings, mappings and existing usernames must be loaded and the log
    /// opened before any user is imported. If no settings row exists, only the failure text is
    /// shown and nothing is imported or logged.
    /// </summary>
    private void ImgLdapEUser(string strId) {
        htSetting = new Hashtable();
        System.Data.DataSet ds = UtlDA.GetLDAPInfo(strId);
        DataRow dr;
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
            dr = ds.Tables[0].Rows[0];
            htSetting["sys_filter_emptyemail"] = dr["sys_filter_emptyemail"].ToString();
            htSetting["sys_ldap_server"] = dr["sys_ldap_server"].ToString();
            htSetting["sys_ldap_user"] = dr["sys_ldap_user"].ToString();
            htSetting["sys_ldap_pass"] = dr["sys_ldap_pass"].ToString();
            htSetting["sys_company_id"] = dr["sys_company_id"].ToString();
            htSetting["sys_def_pass"] = dr["sys_def_pass"].ToString();
            htSetting["sys_ldap_id"] = dr["sys_ldap_id"].ToString();
            htSetting["sys_ldap_name"] = dr["sys_ldap_name"].ToString();
        } else {
            lbTotal.Text = "Failed to load server settings.";
            dialogRes.WindowState = DialogWindowState.Normal;
            return;
        }

        // Counters are page fields, so they are reset here for each run.
        nTotal = 0;
        nFilteredUser = 0;
        nLicUser = 0;
        nInsUser = 0;
        nUpdUser = 0;
        nEUsername = 0;
        nError = 0;
        htMapFld = new Hashtable();
        dsMapping = UserDA.GetEUserADMapping(strId);
        if (dsMapping != null && dsMapping.Tables.Count > 0) {
            foreach (DataRow dr2 in dsMapping.Tables[0].Rows) {
                htMapFld[dr2["sys_euser_attribute"].ToString()] = dr2["sys_ad_attribute"].ToString();
            }
        }
        htEUser = new Hashtable();
        System.Data.DataSet dsEUser = UserDA.GetAllEUser();

        if (dsEUser != null && dsEUser.Tables.Count > 0) {
            foreach (DataRow dr2 in dsEUser.Tables[0].Rows) {
                // Keys are lowercased, so "JSmith" in the table and "jsmith" in the directory
                // count as the same user.
                htEUser[dr2["sys_eusername"].ToString().ToLower()] = "true";
            }
        }
        htADEUser = new Hashtable();
        // Any writer left open is closed first, so OpenADFile always starts with no other log
        // open.
        CloseADFile();
        OpenADFile(strId);
        WriteImportLog("Active Directory " + Application["appenduserterm"] + " Import Begin At: " + DateTime.Now.ToString());
        WriteImportLog("Begun By:" + Session["User"]);
        WriteImportLog("");
        System.Data.DataSet dsAD = UserDA.GetEUserADSel(strId);

        if (dsAD != null && dsAD.Tables.Count > 0) {
            foreach (DataRow dr2 in dsAD.Tables[0].Rows) {
                // Each selected row's sys_userou_id is used directly as a directory path to bind
                // to.
                ImportNode(dr2["sys_userou_id"].ToString());
            }
        }

        // The import schedule is updated after the walk, whether or not any user was imported.
        UserDA.UpdADImportSchdl(strId);
        // Users missing from the directory are only counted and logged here; no rows are removed.
        int nDelUser = 0;
        if (dsEUser != null && dsEUser.Tables.Count > 0) {
            foreach (DataRow dr2 in dsEUser.Tables[0].Rows) {
                string eusername = dr2["sys_eusername"].ToString();
                if (htADEUser[eusername.ToLower()] == null) {
                    WriteImportLog(Application["appenduserterm"] + ": '" + eusername + "'  no longer in Active Directory");
                    nDelUser++;
                }
            }
        }
        if (nDelUser > 0) {
            WriteImportLog(nDelUser.ToString() + " " + Application["appenduserterm"] + " Identified As No Longer In Active Directory");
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
        lbNullPK.Text=nEUsername.ToString()+" "+Application["appenduserterm"] + " omitted because they have a blank Username";
        lbInvalidPK.Text=nUpdUser.ToString()+" "+Application["appenduserterm"] + " updated as Username is already Present";
        lbLicense.Text=nLicUser.ToString()+" omitted because because of Licence limitations";
        lbValid.Text=nInsUser.ToString()+" "+Application["appenduserterm"] + " imported sucessfully";
        lbFilterout.Text=nFilteredUser.ToString()+" "+Application["appenduserterm"] + " filtered out because of empty email";
        // The labels are set in both cases; with no users reached at all, a message dialog is
        // shown instead of the result dialog.
        if (nTotal == 0) {
            ShowMsg("No "+Application["appenduserterm"]+"s are selected in the filter.");
            return;
        } else {
            dialogRes.WindowState=DialogWindowState.Normal;
        }
    }

    /// <summary>
    /// The file name joins the database id and the current tick count, so id 3 gives a name like
    /// "AD_EUser3" followed by the ticks and ".txt". The mapped export folder is joined by plain
    /// concatenation, so that path must end with a separator. An existing file is opened for
    /// writing from its start without being truncated.
    /// </summary>
    private void OpenADFile(string strId) {
        string strFileName = "AD_EUser" + strId + System.DateTime.Now.Ticks.ToString() + ".txt";
        string s = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder);
        fiFile = new System.IO.FileInfo(s + strFileName);
        if (!fiFile.Exists) {
            swFile = fiFile.CreateText();
            fsFile = null;
        } else {
            fsFile = fiFile.OpenWrite();
            swFile = new System.IO.StreamWriter(fsFile);
        }
    }

    /// <summary>
    /// Closing the writer flushes the log; both fields are reset to null so later WriteImportLog
    /// calls do nothing.
    /// </summary>
    private void CloseADFile() {
        if (swFile != null) {
            swFile.Close();
            swFile = null;
        }
        if (fsFile != null) {
            fsFile.Close();
            fsFile = null;
        }
    }

    /// <summary>
    /// Binds with the configured account when a directory user is set, otherwise with the default
    /// credentials. RefreshCache forces the bind; a failure that BindFailed recognises is logged
    /// and the path is skipped, while other exceptions propagate.
    /// </summary>
    private void ImportNode(string strPath) {
        string UserName, Password;
        UserName = htSetting["sys_ldap_user"].ToString();
        Password = htSetting["sys_ldap_pass"].ToString();
        DirectoryEntry entry;
        if (UserName == "") {
            entry = new DirectoryEntry(strPath);
        } else {
            entry = new DirectoryEntry(strPath, UserName, Password);
        }
        try {
            entry.RefreshCache();
        } catch (Exception ex) when (LdapAuthentication.BindFailed(ex)) {
            WriteImportLog("Cannot connect to:" + strPath);
            return;
        }

        ImportNodeUsers(entry);
    }

    /// <summary>
    /// Users and organizationalPerson entries are imported directly. For a group, each "member"
    /// value is resolved to an entry and imported as a user. For any other container, only children
    /// whose subtree holds at least one user are walked.
    /// </summary>
    private void ImportNodeUsers(System.DirectoryServices.DirectoryEntry deNode) {
        if (deNode.SchemaClassName.ToLower() == "user" || deNode.SchemaClassName.ToLower() == "organizationalperson") {
            ImportUser(deNode);
        } else {
            if (deNode.SchemaClassName.ToLower() == "group") {
                object sets = deNode.Properties["member"];
                foreach (object member in (System.Collections.IEnumerable)sets) {
                    DirectoryEntry x = LdapAuthentication.MemberEntry(deNode, member, htSetting["sys_ldap_pass"].ToString());
                    ImportUser(x);
                }
            } else {
                foreach (System.DirectoryServices.DirectoryEntry child in deNode.Children)
                {
                    if (OUHasUser(child))
                    {
                        ImportNodeUsers(child);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Depth-first search that returns true at the first user or organizationalPerson entry found
    /// anywhere below de.
    /// </summary>
    private bool OUHasUser(System.DirectoryServices.DirectoryEntry de) {
        if (de.SchemaClassName.ToLower() == "user" || de.SchemaClassName.ToLower() == "organizationalperson")
            return true;
        else {
            foreach (System.DirectoryServices.DirectoryEntry child in de.Children) {
                if (OUHasUser(child)) return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Creates the company when it is not found; the id is returned unchanged.
    /// </summary>
    private string CheckCompanyId(string strCompanyId) {
        if (!UserDA.CheckExistCom(strCompanyId)) {
            UserDA.InsCompany(strCompanyId);
        }
        return strCompanyId;
    }

    /// <summary>
    /// With company level on and a company given, the department id becomes "company/dept", so "C1"
    /// and "Sales" give "C1/Sales". The department is created if missing, and the id it ends up
    /// with is returned for the SQL.
    /// </summary>
    private string CheckDept(string strCom, string strDept) {
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true") {
            if (strCom != "") {
                strDept = strCom + "/" + strDept;
            }
        }
        if (!UserDA.CheckExistDeptById(strDept)) {
            UserDA.InsDept(strDept, strCom);
        }
        return strDept;
    }

    /// <summary>
    /// Same prefixing and create-if-missing rule as CheckDept, applied to sites.
    /// </summary>
    private string CheckSite(string strCom, string strSite) {
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true") {
            if (strCom != "") {
                strSite = strCom + "/" + strSite;
            }
        }
        if (!UserDA.CheckExistSiteById(strSite)) {
            UserDA.InsSite(strSite, strCom);
        }
        return strSite;
    }

    /// <summary>
    /// Returns "" when the column has no mapping, the mapping is blank, or the entry has no value
    /// for the mapped attribute; otherwise returns the trimmed value.
    /// </summary>
    private string GetFldVal(System.DirectoryServices.DirectoryEntry entry, string strFld) {
        if (htMapFld[strFld] == null || htMapFld[strFld].ToString() == "") {
            return "";
        }
        string s = htMapFld[strFld].ToString();
        s = s.Trim();
        if (entry.Properties[s] == null || entry.Properties[s].Value == null)
            return "";
        return entry.Properties[s].Value.ToString().Trim();
    }

    /// <summary>
    /// Checks run in this order: license limit, empty email filter, blank username. Each one that
    /// fails logs, increments its own counter and stops. All users reaching this method count
    /// toward nTotal.
    /// </summary>
    private void ImportUser(System.DirectoryServices.DirectoryEntry entry) {
        nTotal = nTotal + 1;
        string strUid = Convert.ToString(entry.Properties["samAccountName"].Value);

        if (!LicenseDA.AddNewEUser(Application)) {
            WriteImportLog("User: '" + entry.Path + "' couldn't be Created From Active Directory Because "+Application["appenduserterm"]+" Limit Is Reached");
            nLicUser = nLicUser + 1;
            return;
        }

        //Filter
        string strFilterEmptyEmail = htSetting["sys_filter_emptyemail"].ToString();
        if (strFilterEmptyEmail == "true" && (entry.Properties["mail"].Value == null || entry.Properties["mail"].Value.ToString() == "")) {
            WriteImportLog("User: '" + entry.Path + "' was filtered out for empty email.");
            nFilteredUser++;
            return;
        }

        // Usernames come from samAccountName unless the mapping supplies another attribute for
        // sys_eusername.
        string sEUser = "samAccountName";
        if (htMapFld["sys_eusername"] != null && htMapFld["sys_eusername"].ToString() != "") {
            sEUser = htMapFld["sys_eusername"].ToString();
        }
        string strEUser = "";
        if (entry.Properties[sEUser].Value == null || entry.Properties[sEUser].Value.ToString() == "") {
            WriteImportLog("Username of '" + entry.Path + "' was empty.");
            nEUsername++;
            return;
        }
        strEUser = entry.Properties[sEUser].Value.ToString();
        // Users stopped by an earlier check never reach this line, so the end-of-run check reports
        // them as no longer in the directory.
        htADEUser[strEUser.ToLower()] = "true";

        string strCompanyId = "";
        // The company id is used only when company level is on; a mapped attribute takes
        // precedence over the default from the settings.
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true") {
            if (htMapFld["sys_company_id"] != null) {
                strCompanyId = GetFldVal(entry, "sys_company_id");
            } else {
                strCompanyId = htSetting["sys_company_id"].ToString().Trim();
            }
        }

        if (strCompanyId != "") {
            CheckCompanyId(strCompanyId);
        }

        string strDept = GetFldVal(entry, "sys_eclient_id");
        string strSite = GetFldVal(entry, "sys_siteid");
        if (strDept != "") {
            strDept = CheckDept(strCompanyId, strDept);
        }
        if (strSite != "") {
            strSite = CheckSite(strCompanyId, strSite);
        }
        // Builds the SET list from the mapping rows. The username is skipped because it is the
        // WHERE key, and the password is held back and applied through UpdEndUserPass afterward.
        // Department, site and company columns take the resolved ids. An empty value becomes NULL,
        // and single quotes are doubled, so "O'Neil" is written as 'O''Neil'.
        if (htEUser[strEUser.ToLower()] != null)  //update
        {
            WriteImportLog("Updating " + Application["appenduserterm"] + ": " + strEUser);
            bool bPass = false;
            string strPass = "";
            string strsql = "UPDATE [euser] SET ";
            bool bStart = true, bDept = false, bComId = false;
            if (dsMapping != null && dsMapping.Tables.Count > 0) {
                foreach (DataRow dr2 in dsMapping.Tables[0].Rows) {
                    string strFld = dr2["sys_euser_attribute"].ToString();
                    string strVal = GetFldVal(entry, strFld);
                    if (strFld == "sys_eusername") {
                        continue;
                    }

                    if (strFld == "sys_euserpwd") {
                        bPass = true;
                        strPass = strVal;
                        continue;
                    }
                    if (strFld == "sys_eclient_id") {
                        strVal = strDept;
                        bDept = true;
                    }
                    if (strFld == "sys_siteid") {
                        strVal = strSite;
                        bDept = true;
                    }
                    if (strFld == "sys_company_id") {
                        strVal = strCompanyId;
                        bComId = true;
                    }
                    if (!bStart) {
                        strsql += ", ";
                    }
                    bStart = false;
                    if (strVal == "") {
                        strsql = strsql + strFld + "=NULL";
                    } else {
                        strsql = strsql + strFld + "='" + strVal.Replace("'", "''") + "'";
                    }
                }
            }
            // When a department or site was mapped but company was not, the company id is still
            // written so the prefixed ids stay consistent with it.
            if (strCompanyId != "" && !bComId && bDept) {
                if (!bStart) {
                    strsql += ", ";
                }
                bStart = false;
                strsql = strsql + "sys_company_id='" + strCompanyId.Replace("'","''") + "'";
            }

            strsql = strsql + " WHERE sys_eusername='" + strEUser.Replace("'", "''") + "'";

            if (LayUtilDA.RunSqlCmd(strsql)) {
                nUpdUser = nUpdUser + 1;
                WriteImportLog(Application["appenduserterm"] + ": '" + strEUser + "' Updated From Active Directory ");
            } else {
                nError = nError + 1;
                WriteImportLog("Error during updating "+Application["appenduserterm"] + ": '" + strEUser + "' ");
            }
            WriteImportLog("");
            if (bPass) {
                UserDA.UpdEndUserPass(strEUser, strPass);
            }
        } else {
            // sys_ntlmlogin is always set to 1. When no mapping supplies sys_eusername, that
            // column and the username value are added explicitly. The password mapping is skipped;
            // the default password from the settings is applied after the insert.
            WriteImportLog("Creating " + Application["appenduserterm"] + ": " + strEUser);
            string strsql = "INSERT INTO [euser] (sys_ntlmlogin";
            if (htMapFld["sys_eusername"] == null) {
                strsql = "INSERT INTO [euser] (sys_ntlmlogin,sys_eusername";
            }
            string strVals = "";
            bool bStart = true, bDept = false, bComId = false;
            if (dsMapping != null && dsMapping.Tables.Count > 0) {
                foreach (DataRow dr2 in dsMapping.Tables[0].Rows) {
                    string strFld = dr2["sys_euser_attribute"].ToString();
                    string strVal = GetFldVal(entry, strFld);
                    if (strFld == "sys_euserpwd") {
                        continue;
                    }
                    // The column list already starts with sys_ntlmlogin, so every mapped column
                    // gets a leading comma. The value list gets a comma only after its first
                    // entry, because the VALUES clause adds "1," in front of it.
                    strsql += ", ";
                    if (!bStart) {
                        strVals += ", ";
                    }

                    if (strFld == "sys_eusername") strVal = strEUser;
                    if (strFld == "sys_eclient_id") {
                        strVal = strDept;
                        bDept = true;
                    }
                    if (strFld == "sys_siteid") {
                        strVal = strSite;
                        bDept = true;
                    }
                    if (strFld == "sys_company_id") {
                        strVal = strCompanyId;
                        bComId = true;
                    }
                    strsql += strFld;
                    if (strVal == "") {
                        strVals += "NULL";
                    } else {
                        strVals = strVals + "'" + strVal.Replace("'", "''") + "'";
                    }
                    bStart = false;
                }
            }

            // Mapping rows for sys_eusername and sys_eclient_id, with company "C1", department
            // "C1/Sales" and no company mapping, give: INSERT INTO [euser] (sys_ntlmlogin,
            // sys_eusername, sys_eclient_id, sys_company_id) VALUES(1,'jsmith', 'C1/Sales', 'C1').
            if (strCompanyId != "" && !bComId && bDept) {
                if (!bStart) {
                    strsql += ", ";
                    strVals += ", ";
                }
                bStart = false;
                strsql += "sys_company_id";
                strVals = strVals + "'" + strCompanyId.Replace("'", "''") + "'";
            }

            if (htMapFld["sys_eusername"] == null) {
                strsql = strsql + ") VALUES(1,'" + strEUser.Replace("'", "''") + "'," + strVals + ")";
            } else {
                strsql = strsql + ") VALUES(1," + strVals + ")";
            }
            if (LayUtilDA.RunSqlCmd(strsql)) {
                nInsUser++;
                WriteImportLog(Application["appenduserterm"]+ ": '" + strEUser + "' Created From Active Directory ");
            } else {
                nError = nError + 1;
                WriteImportLog(Application["appenduserterm"]+ ": '" + strEUser + "' Couldn't be Created From Active Directory");
            }
            WriteImportLog("");
            string strPass = htSetting["sys_def_pass"].ToString();
            UserDA.UpdEndUserPass(strEUser, strPass);
        }
    }

    /// <summary>
    /// Writes nothing unless a log file is open.
    /// </summary>
    private void WriteImportLog(string strMsg) {
        if (swFile != null) {
            swFile.WriteLine(strMsg);
        }
    }

    /// <summary>
    /// Builds the link to the mapping page from a database id and name.
    /// </summary>
    public string GetMapUrl(object obj, object obj2) {
        return "UtlImportExternalDBMapping.aspx?sys_db_id=" + obj.ToString() + "&sys_name=" + obj2.ToString();
    }

    /// <summary>
    /// Builds the link to the import log page from a database id and name.
    /// </summary>
    public string GetLogUrl(object obj, object obj2) {
        return "UtlImportExternalDBVWLog.aspx?sys_db_id=" + obj.ToString() + "&sys_name=" + obj2.ToString();
    }

    /// <summary>
    /// Shows a message in the general message dialog.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg2.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
    }
}
