/*
 * Lets an administrator keep a list of directory-server import settings and run a user import from
 * one of them. Page_Load checks the admin login, fills the controls on the first request and
 * rebinds the list on every request. The edit, update and delete handlers read and write stored
 * server rows, and they share the selected id through textIDH. The import button calls
 * ImgLdapUser. It loads the server settings, field mapping and existing usernames into hashtables.
 * It then walks the selected directory units twice: the first pass records which accounts are
 * present, and the second inserts or updates users. Every step is written to a per-run log file
 * through swFile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Xml.XPath;

using System.IO;
using System.Data.SqlClient;

using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;
using System.DirectoryServices;

public partial class UtlImpUserADList : System.Web.UI.Page
{
	#region "My Variable"

	/// <summary>
	/// Lower-cased usernames already in the user table, used only as a presence set. ImportUser
	/// adds each user it inserts, so the same account reached twice in one run is updated the
	/// second time instead of inserted again.
	/// </summary>
	private Hashtable htUser;
	/// <summary>
	/// Keyed by the user-table column name, with the directory attribute name as the value. Filled
	/// from the mapping rows in ImgLdapUser, then read by GetFldVal and by the username lookups.
	/// </summary>
	private Hashtable htMapFld;
	/// <summary>
	/// Lower-cased usernames found in the directory during the first pass. Any user-table account
	/// missing from it is disabled, then reported as no longer present.
	/// </summary>
	private Hashtable htADUser;
	/// <summary>
	/// String copies of the selected server row. ImportNode, ImportUser, CheckDept and CheckSite
	/// read its keys, so ImgLdapUser must fill it before any node is walked.
	/// </summary>
	private Hashtable htSetting;

	/// <summary>
	/// Mapping rows in table order. This order fixes the column order of the INSERT and UPDATE
	/// statements that ImportUser builds.
	/// </summary>
	private DataSet dsMapping;

	/// <summary>
	/// Counts every ImportUser call, including users that are later skipped. A run that ends at
	/// zero shows the "none selected" message instead of the result dialog.
	/// </summary>
	private int nTotal;
	private int nFilteredUser;
	private int nLicUser;
	private int nInsUser;
	private int nUpdUser;
	private int nUsername;
	/// <summary>
	/// Counts insert or update statements that RunSqlCmd reported as failed.
	/// </summary>
	private int nError;

	// Excute Timeout
	private int timeOut;

	/// <summary>
	/// Log-file handles. fsFile is non-null only when the log file already existed and was opened
	/// for writing rather than created.
	/// </summary>
	FileInfo fiFile = null;
	FileStream fsFile = null;
	StreamWriter swFile = null;
    /// <summary>
    /// Set from sys_firstrun by ImgLdapUser when that column exists. btnImp_Click reads it after
    /// the import to clear the stored flag.
    /// </summary>
    bool IsFirstRun = false;

    /// <summary>
    /// Loaded in Page_Load, which runs before the click handlers, so it is filled by the time an
    /// import creates users. Each row's request class is attached to every newly created user.
    /// </summary>
    private DataTable dtReqClass2NewUser = null;

	/// <summary>
	/// Set when a unit cannot be bound during the presence pass. The disabling step is then
	/// skipped, because the users of an unreachable unit would otherwise look absent and be
	/// disabled.
	/// </summary>
	private bool bPresenceFailed = false;

	#endregion

	#region EVENT HANDLER

	/// <summary>
	/// Stores the current timeout so Page_Unload can restore it, then allows one hour (the value is
	/// in seconds) for a long import.
	/// </summary>
	private void Page_Init(object sender, System.EventArgs e)
	{
		// Support bulk import
		timeOut = Server.ScriptTimeout;
		Server.ScriptTimeout = 3600;
	}

	private void Page_Unload(object sender, System.EventArgs e)
	{
		// Reset back to the original time off
		Server.ScriptTimeout = timeOut;
	}

	// Page_Load
	protected void Page_Load(Object sender, EventArgs e)
	{			
		// check login
		LayUtil.CheckLoginAdmin(Session, Response);		
				
		// init
		if(!IsPostBack){InitMyCtrl();}

		// Runs on every request, postbacks included, before the click handlers fire. Handlers that
		// change rows call UpdateList again so the list shows their change.
		UpdateList();

        dtReqClass2NewUser = LibReqClassDA.GetReqClass2NewUser();
	}

	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);
		// The row-initialize handler reapplies the page font for each row as it is bound.
		dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
	}

	private void dg_InitializeRow(object sender, RowEventArgs e)
	{
		LayUtil.SetFont(form1, Application);
	}
	#endregion

	#region "Data Bind & Init Page"

	/// <summary>
	/// Runs only on the first, non-postback request. It hides every dialog and fills the drop-downs
	/// whose values the edit handler later selects.
	/// </summary>
	private void InitMyCtrl()
	{
		// set dialog state
		dialogRes.WindowState = DialogWindowState.Hidden;
		dialogImpConfirm.WindowState = DialogWindowState.Hidden; 
		dialogMsg.WindowState = DialogWindowState.Hidden;

		lbTTL.Text = "Manage "+Application["appuserterm"]+" Import LDAP(Active Directory) List";
	
		dialogDelConfirm.WindowState = DialogWindowState.Hidden;
		dialogHidden.WindowState = DialogWindowState.Hidden;		
		dialogInfo.WindowState = DialogWindowState.Hidden;

		// build data
		DropDownItem item= new DropDownItem("Active Directory","Active Directory");
		// This is the only type option, so its value "Active Directory" is what every saved row
		// holds in sys_ldap_type.
		ddLDAP.Items.Add(item);
		ddLDAP.SelectedItemIndex = 0;

		lbFilterUserEmpEmail.Text = "Filter "+Application["appuserterm"]+"s With Empty Email";
		SetDropDownOnOff(ddFilterUserEmpEmail);

		lbDefPassImpEUser.Text = "Imported AD "+Application["appuserterm"]+" Default Password";
		// The interval values stored in sys_auto_imp are "0" for never, "h" for hourly and "d0" to
		// "d23" for daily. For example, i=9 adds "Daily at 9:00" with the value "d9".
		item = new DropDownItem("(Never)", "0");
		ddLDAPUserImpIntvl.Items.Add(item);

		item = new DropDownItem("Hourly", "h");
		ddLDAPUserImpIntvl.Items.Add(item);

		for(int i=0;i<24;i++)
		{
			item = new DropDownItem("Daily at "+i.ToString()+":00", "d"+i.ToString());
			ddLDAPUserImpIntvl.Items.Add(item);
		}

		LayUtil.SetFont(form1, Application);
	}

	/// <summary>
	/// The values are the strings "false" and "true". ImportUser compares the stored
	/// sys_filter_emptyemail setting with "true" exactly.
	/// </summary>
	private void SetDropDownOnOff(WebDropDown dd)
	{
		DropDownItem item = new DropDownItem("Off","false");
		dd.Items.Add(item);
		
		item = new DropDownItem("On","true");
		dd.Items.Add(item);
	}	

	#endregion
	
	#region "Data Process"

	/// <summary>
	/// Clears the bound source first. If the query returns null or no tables, the list is left
	/// empty instead of showing stale rows.
	/// </summary>
	private void UpdateList()
	{
		dg.ClearDataSource ();
		DataSet ds = UtlDA.GetUserAD();
		if(ds == null || ds.Tables.Count<=0) return;
		dg.DataSource = ds;
		dg.DataBind();
	}

	/// <summary>
	/// Hides the delete confirmation and rebinds the list.
	/// </summary>
	private void UpdatePage()
	{
		// hide all
		dialogDelConfirm.WindowState = DialogWindowState.Hidden;
		UpdateList();
	}
	#endregion

	#region "User Event Trigger"

	protected void btnEditPre_Clicked(object sender, System.EventArgs e)
	{
		lbMSG.Text = "";
		// The clicked row's CommandArgument holds the server id. Keeping it in textIDH lets the
		// later Update, Delete and Import postbacks act on the same row.
		LinkButton btn = (LinkButton)sender;
		string strID = btn.CommandArgument;
		textIDH.Text = strID;

		DataSet ds = UtlDA.GetLDAPInfo(strID);
		// If no row is found, the dialog stays hidden, but textIDH already holds the new id.
		if(ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return;

		DataRow dr= ds.Tables[0].Rows[0];
		textName.Text = dr["sys_ldap_name"].ToString();
		// SelectedValue must match an item added in InitMyCtrl for a stored value to be shown as
		// selected.
		ddLDAP.SelectedValue = dr["sys_ldap_type"].ToString();
		textLDAPServer.Text = dr["sys_ldap_server"].ToString();

		ddFilterUserEmpEmail.SelectedValue = dr["sys_filter_emptyemail"].ToString();
		ddLDAPUserImpIntvl.SelectedValue = dr["sys_auto_imp"].ToString();
		textDefPassImpEUser.Text = dr["sys_def_pass"].ToString();
	
		textLDAPUser.Text = dr["sys_ldap_user"].ToString();
		// The password box is left blank; btnUpdate_Click keeps the stored password when it is
		// still blank on save.
		textLDAPPass.Attributes.Remove("Value");
		textNameBaseDN.Text = dr["sys_base_dn"].ToString();

		// textOP picks the Add or Update branch in btnUpdate_Click.
		textOP.Text = "Update";
		dialogInfo.Header.CaptionText = "Edit LDAP Server";
		dialogInfo.WindowState = DialogWindowState.Normal;
	}	
	
	protected void btnUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
	{
		// The server is the only field checked. The other fields are saved as entered, including
		// empty ones.
		if(textLDAPServer.Text == "")
		{
			lbMSG.Text = "LDAP Server cannot be empty";
			return;
		}

		string strOP = textOP.Text;
		string strId = textIDH.Text;
			
		// Add
		if(strOP == "Add")
		{
			// After a successful insert, the new row's id is looked up and given four default
			// mappings: username to samaccountname, email to mail, forename to givenname and
			// surname to sn.
			if(UtlDA.InsServer (
				textName.Text,
				"user",
				ddLDAP.SelectedValue,
				textLDAPServer.Text,
				ddFilterUserEmpEmail.SelectedValue,
				ddLDAPUserImpIntvl.SelectedValue,
				textDefPassImpEUser.Text,
				textLDAPUser.Text,
				textLDAPPass.Text,
				"",
				textNameBaseDN.Text)) 
			{
				// create new LDAP mapping
				string strMaxId = UtlDA.GetMaxId();
				// With an empty id no mapping is written. ImportUser then falls back to
				// samAccountName for the username, and GetFldVal returns "" for every field.
				if(strMaxId != "")
				{
					EUserDA.InsEUserFldMapping(strMaxId, "sys_username", "samaccountname");
					EUserDA.InsEUserFldMapping(strMaxId, "sys_email", "mail");
					EUserDA.InsEUserFldMapping(strMaxId, "sys_forename", "givenname");
					EUserDA.InsEUserFldMapping(strMaxId, "sys_surname", "sn");
				}
			}
		}
		// Mod
		else if(strOP == "Update")
		{
			// an empty password box keeps the stored password
			string strPass = textLDAPPass.Text;
			if(strPass == "")
			{
				// Reloads the row only to fetch the stored password. If the row is gone, the empty
				// text from the box is saved.
				DataSet dsOld = UtlDA.GetLDAPInfo(strId);
				if(dsOld != null && dsOld.Tables.Count > 0 && dsOld.Tables[0].Rows.Count > 0)
				{
					strPass = dsOld.Tables[0].Rows[0]["sys_ldap_pass"].ToString();
				}
			}
			UtlDA.UpdServer (
				strId,
				textName.Text,
				ddLDAP.SelectedValue,
				textLDAPServer.Text,
				ddFilterUserEmpEmail.SelectedValue,
				ddLDAPUserImpIntvl.SelectedValue,
				textDefPassImpEUser.Text,
				textLDAPUser.Text,
				strPass,
				"",
				textNameBaseDN.Text);
		}

		// The dialog closes after either branch, even when InsServer returned false.
		dialogInfo.WindowState = DialogWindowState.Hidden;
		UpdateList();
	}
	

	protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
	{
		// del info from database	
		string strId = textIDH.Text;
		// The mapping and include rows that belong to the server are deleted before the server row
		// itself.
		UtlDA.DelServerMapping (strId);
		UtlDA.DelServerIncl (strId);		
		UtlDA.DelServer (strId);

		dialogDelConfirm.WindowState = DialogWindowState.Hidden;
		UpdateList();
	}	

	protected void btnImp_Click(object sender, System.Web.UI.ImageClickEventArgs e)
	{
		string strId = textIDH.Text;
		// ImgLdapUser sets IsFirstRun, so the flag is only meaningful after this call.
		ImgLdapUser(strId);
        if (IsFirstRun)
        {
            // Runs only when sys_firstrun existed and was true, clearing it for this id through a
            // parameter. The result of RunSqlCmd is not acted on.
            string strCmd = "UPDATE [directory] SET sys_firstrun=0 Where sys_ldap_id=@sys_ldap_id";
            SqlCommand sqlcmd = new SqlCommand(strCmd);
            sqlcmd.CommandType = CommandType.Text;
            sqlcmd.Parameters.AddWithValue("@sys_ldap_id", strId);
            if (LayUtilDA.RunSqlCmd(sqlcmd))
            {
            }
        }
        dialogImpConfirm.WindowState = DialogWindowState.Hidden;
	}

	/// <summary>
	/// The steps must run in this order: settings, counters, mapping, existing users, log open,
	/// presence pass, disabling, import pass, schedule stamp, report, log close. Each later step
	/// reads the hashtables filled by the earlier ones.
	/// </summary>
	public void ImgLdapUser(string strId)
	{
		htSetting = new Hashtable();

		DataSet ds = UtlDA.GetLDAPInfo(strId);
		if(ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) 
		{
			// load settings
			DataRow dr= ds.Tables[0].Rows[0];
			htSetting["sys_filter_emptyemail"] = dr["sys_filter_emptyemail"].ToString();			
			htSetting["sys_ldap_server"] = dr["sys_ldap_server"].ToString();
			htSetting["sys_ldap_user"] = dr["sys_ldap_user"].ToString();
			htSetting["sys_ldap_pass"] = dr["sys_ldap_pass"].ToString();
			htSetting["sys_def_pass"] = dr["sys_def_pass"].ToString();

			// for AD import log
			htSetting["sys_ldap_id"] = dr["sys_ldap_id"].ToString();
			htSetting["sys_ldap_name"] = dr["sys_ldap_name"].ToString();
			// The company id is optional. When the column is missing it becomes "", and CheckDept
			// and CheckSite then add no prefix.
			htSetting["sys_company_id"] = ds.Tables[0].Columns.Contains("sys_company_id") ? dr["sys_company_id"].ToString() : "";
            if (ds.Tables[0].Columns.Contains("sys_firstrun"))
            {
                htSetting["sys_firstrun"] = dr["sys_firstrun"].ToString();
                // Convert.ToBoolean parses the text, so a bit column's "True" or "False" maps
                // directly onto the flag.
                IsFirstRun = Convert.ToBoolean(dr["sys_firstrun"].ToString());
            }
		}
		else
		{
			// Returns before the counters are reset or the log is opened, so nothing is imported
			// or written.
			lbTotal.Text = "Failed to load server settings.";
			dialogRes.WindowState = DialogWindowState.Normal;
			return;
		}

		nTotal = 0;
		nFilteredUser = 0;
		nLicUser = 0;
		nInsUser = 0;
		nUpdUser = 0;
		nUsername = 0;
		nError = 0;	

		// load user field mapping
		htMapFld = new Hashtable();
		dsMapping = UserDA.GetUserADMapping(strId);
		if(dsMapping != null && dsMapping.Tables.Count > 0 && dsMapping.Tables.Count > 0) 
		{
			foreach(DataRow dr in dsMapping.Tables[0].Rows)
			{
				// A later mapping row for the same user column overwrites an earlier one in the
				// hashtable. dsMapping still keeps both rows for the statement builders.
				htMapFld[dr["sys_euser_attribute"].ToString()] = dr["sys_ad_attribute"].ToString();
			}			
		}

		// load user list
		htUser = new Hashtable();
		DataSet dsUser = UserDA.GetUsers();		
		if(dsUser != null && dsUser.Tables.Count >0)
		{
			foreach(DataRow dr in dsUser.Tables[0].Rows)
			{
				// Lower-casing makes every username match case-insensitive. For example, "JSmith"
				// in the table and "jsmith" in the directory are the same account.
				htUser[dr["sys_username"].ToString().ToLower()] = "true";
			}		
		}

		// re-compute active directory
		htADUser = new Hashtable();
		// Closes any writer left from an earlier run before opening the new file.
		CloseADFile ();
		OpenADFile (strId);
        // WriteImportLog writes only while swFile is open, so these lines must come after
        // OpenADFile.
        WriteImportLog("Active Directory " + Application["appuserterm"] + " Import Begin At: " + DateTime.Now.ToString());
        WriteImportLog("Begun By:" + Session["User"]);
		WriteImportLog("");

		// Each selected row's sys_userou_id is used as a DirectoryEntry path.
		DataSet ds1 = UserDA.GetUserADSel(strId);
		bPresenceFailed = false;
		// With no selected units, both passes and the disabling are skipped. nTotal stays 0, and
		// because htADUser is empty, every existing user is still reported below as no longer
		// present.
		if(ds1 != null && ds1.Tables.Count >0 && ds1.Tables[0].Rows.Count > 0)
		{
			//to retrieve users in each directory and then disable it.
			foreach(DataRow dr in ds1.Tables[0].Rows)
			{
				// Presence pass: isdisable true only fills htADUser and creates or changes
				// nothing.
				ImportNode(dr["sys_userou_id"].ToString(), true);
			}

			// Disabling runs only if every unit bound during the presence pass.
			if(dsUser != null && dsUser.Tables.Count >0 && !bPresenceFailed)
			{
				// disable users not in AD
				foreach(DataRow dr in dsUser.Tables[0].Rows)
				{
					string strUsername = dr["sys_username"].ToString();
					if(htADUser[strUsername.ToLower()] == null)
					{
						// can't disable admin
						if(strUsername.ToLower() != "admin")
						{
							UserDA.DisableUser(strUsername, true);
							WriteImportLog("Disabled User :"+strUsername);
						}										
					}
				}

				WriteImportLog("");
				WriteImportLog("");
			}
			
			//to retrieve users in each directory to be imported.
			foreach(DataRow dr in ds1.Tables[0].Rows)
			{
				// Second pass: each unit is bound again, and its users are inserted or updated.
				ImportNode(dr["sys_userou_id"].ToString());
			}
		}

		// save last import time
		EUserDA.UpdADImportSchdl(strId);

		// list not in as deleted
		int i = 0;
		// htADUser is not changed by the second pass, so this lists the same accounts the
		// disabling step saw. They are listed even when disabling was skipped.
		if(dsUser != null && dsUser.Tables.Count >0)
		{
			foreach(DataRow dr in dsUser.Tables[0].Rows)
			{
				string strUsername = dr["sys_username"].ToString();
				if(htADUser[strUsername.ToLower()] == null)
				{
					WriteImportLog(Application["appuserterm"] + ": '" + strUsername + "'  no longer in Active Directory");
					i++;
				}
			}
		}

		if(i > 0)
		{
            WriteImportLog(i.ToString() + " " + Application["appuserterm"] + " Identified As No Longer In Active Directory");
			WriteImportLog("");
			WriteImportLog("");
		}

        WriteImportLog(nUsername.ToString() + " " + Application["appuserterm"] + " omitted because they have a blank Username");
        WriteImportLog(nUpdUser.ToString() + " " + Application["appuserterm"] + " updated as Username is already Present");
        WriteImportLog(nLicUser.ToString() + " " + Application["appuserterm"] + " omitted because because of License limitations");
        WriteImportLog(nInsUser.ToString() + " " + Application["appuserterm"] + " imported sucessfully");
        WriteImportLog(nFilteredUser.ToString() + " " + Application["appuserterm"] + " filtered out because of empty email");

		WriteImportLog("");
		WriteImportLog("Active Directory Import Complete At: " + DateTime.Now.ToString());
		
		CloseADFile ();
	
		// display result
        lbNullPK.Text = nUsername.ToString() + " " + Application["appuserterm"] + " omitted because they have a blank Username";
        lbInvalidPK.Text = nUpdUser.ToString() + " " + Application["appuserterm"] + " updated as Username is already Present";
        lbLicense.Text = nLicUser + " omitted because because of Licence limitations";
        lbValid.Text = nInsUser.ToString() + " " + Application["appuserterm"] + " imported sucessfully";
        lbFilterout.Text = nFilteredUser.ToString() + " " + Application["appuserterm"] + " filtered out because of empty email";

        // With nothing processed, the result dialog stays hidden, but the log file has already
        // been written.
        if (nTotal == 0)
        {
            ShowMsg("No " + Application["appuserterm"] + "s are selected in the filter.");
        }
        else
        {
            dialogRes.WindowState = DialogWindowState.Normal;
        }
	}

	/// <summary>
	/// The file name joins the id and the current tick count; id 5 gives "AD_User5" followed by the
	/// tick digits and ".txt". The mapped folder is joined by plain concatenation, so it must end
	/// in a separator.
	/// </summary>
	private void OpenADFile(string strId)
	{
		string strFile = "AD_User" + strId + DateTime.Now.Ticks.ToString() + ".txt";
		string strPath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder);
	
		fiFile = new FileInfo(strPath + strFile);
		// Usually the file does not exist and CreateText makes it. If it does exist, OpenWrite
		// writes from the start without truncating the old content.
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
	/// Closing the StreamWriter flushes the pending lines. The fields are set to null, so a second
	/// call does nothing and WriteImportLog stops writing.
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
		

	// ImportNode
	private void ImportNode(string strPath, bool isdisable = false)
	{
		// With an empty stored user name, the entry binds with the process's own credentials;
		// otherwise the stored name and password are used.
		string strLDAPUser = htSetting["sys_ldap_user"].ToString();
		string strLDAPPass = htSetting["sys_ldap_pass"].ToString();
		DirectoryEntry deNode;
		if(strLDAPUser =="")
		{
			deNode = new DirectoryEntry(strPath);
		}
		else
		{
			deNode = new DirectoryEntry(strPath, strLDAPUser, strLDAPPass);
		}
		
		try
		{
			// RefreshCache forces the bind, so a bad path or bad credentials show up here
			// as a COMException (under Mono, the LDAP library's LdapException). The unit is then
			// logged and skipped, and the other units still run.
			deNode.RefreshCache();
		}
		catch (Exception ex) when (LdapAuthentication.BindFailed(ex))
		{
			string strError = ex.ToString();
			// Only the presence pass sets the failure flag. A bind failure in the import pass just
			// skips that unit.
			WriteImportLog("Cannot connect to:"+ strPath);
			if(isdisable) bPresenceFailed = true;
			return;
		}
		if(!isdisable)
			ImportNodeUsers(deNode);
		else
			ImportNodeUsersDisable(deNode);
	}

	/// <summary>
	/// Wraps a mapped column name in brackets and doubles any closing bracket, so "a]b" becomes
	/// "[a]]b]". Column names are built into the SQL text, while values always travel as
	/// parameters.
	/// </summary>
	private static string QuoteColumn(string strColumn)
	{
		return "[" + strColumn.Replace("]", "]]") + "]";
	}

	/// <summary>
	/// Flattens a value collection recursively into one comma-joined string and drops empty items.
	/// For example, "a", "" and "b" give "a,b", and null gives "".
	/// </summary>
	private static string GetProperty(object obj)
	{
		string value = string.Empty;
		if (obj is PropertyValueCollection)
		{
			foreach (object item in (PropertyValueCollection)obj)
			{
				string itemValue = GetProperty(item);
				if (!string.IsNullOrEmpty(itemValue))
				{
					value += (string.IsNullOrEmpty(value) ? "" : ",") + itemValue;
				}
			}
		}
		else if (obj != null)
		{
			value = obj.ToString();
		}
		return value;
	}

	// Import All Users from node
	private void ImportNodeUsers(DirectoryEntry deNode)
	{
		// Class names are compared in lower case. A user entry is imported directly, with no
		// children walked.
		if(deNode.SchemaClassName.ToLower () == "user" || deNode.SchemaClassName.ToLower () == "organizationalperson")
		{
			ImportUser(deNode);			
		}
		else if (deNode.SchemaClassName.ToLower() == "group")
		{
			object members = deNode.Properties["member"];
			// Members are the DNs of the group's member attribute. Nested groups are not expanded,
			// and each member is treated as a user.
			foreach (object member in (IEnumerable)members)
			{
				DirectoryEntry dUser = LdapAuthentication.MemberEntry(deNode, member, htSetting["sys_ldap_pass"].ToString());
				ImportUser(dUser);
			}
		}
		else
		{
			// Any other class, such as a unit or container, recurses only into the children whose
			// subtree holds a user or group.
			foreach(DirectoryEntry dChild in deNode.Children)
			{	
				if(OUHasUser(dChild))
				{
						ImportNodeUsers(dChild); 
				}
			}
		}		
	}
	// Mark all users from node as present in AD
	private void ImportNodeUsersDisable(DirectoryEntry deNode)
	{
		if(deNode.SchemaClassName.ToLower () == "user" || deNode.SchemaClassName.ToLower () == "organizationalperson")
		{
			// The username attribute is samAccountName unless the mapping names another one for
			// sys_username.
			string strUsernameFld = "samAccountName";
			if(htMapFld["sys_username"] != null && htMapFld["sys_username"].ToString () != "")
			{
				strUsernameFld = htMapFld["sys_username"].ToString ();
			}

			string strUsername = "";

			// An entry without a username is skipped without a log line or a counter in this pass.
			if( (deNode.Properties[strUsernameFld].Value == null) || (deNode.Properties[strUsernameFld].Value.ToString() == "") )
			{
				return;
			}
			else
			{
				strUsername = deNode.Properties[strUsernameFld].Value.ToString();			
			}

			htADUser[strUsername.ToLower()] = "true";			
		}
		else if (deNode.SchemaClassName.ToLower() == "group")
		{
			object members = deNode.Properties["member"];
			foreach (object member in (IEnumerable)members)
			{
				DirectoryEntry dUser = LdapAuthentication.MemberEntry(deNode, member, htSetting["sys_ldap_pass"].ToString());
				string strUsernameFld = "samAccountName";
				if(htMapFld["sys_username"] != null && htMapFld["sys_username"].ToString () != "")
				{
					strUsernameFld = htMapFld["sys_username"].ToString ();
				}

				string strUsername = "";

				// A group member without a username is skipped, and the loop goes on with the next
				// member.
				if( (dUser.Properties[strUsernameFld].Value == null) || (dUser.Properties[strUsernameFld].Value.ToString() == "") )
				{
					continue;
				}
				else
				{
					strUsername = dUser.Properties[strUsernameFld].Value.ToString();			
				}

				htADUser[strUsername.ToLower()] = "true";
			}
		}
		else
		{
			foreach(DirectoryEntry dChild in deNode.Children)
			{	
				if(OUHasUser(dChild))
				{
						ImportNodeUsersDisable(dChild); 
				}
			}
		}		
	}

	// Check if dept exist
	private string CheckDept(string strDept)
	{		
		// Adds a company prefix only when the company-level setting is "true" and the server has a
		// company id. For example, company "C1" and department "Sales" give "C1/Sales". The
		// department is created if missing, and the prefixed id is returned for storing on the
		// user.
		string strCompanyId = "";
		if(SysDA.GetSettingValue("appcompanylevel",Application) == "true")
		{
			// check prefix
			strCompanyId = htSetting["sys_company_id"].ToString ();
			if(strCompanyId != "")
			{				
				strDept = strCompanyId + "/" +  strDept;
			}
		}

		if(!UserDA.CheckExistDeptById(strDept))
		{
			UserDA.InsDept(strDept, strCompanyId);
		}

		return strDept;
	}


	// Check if site exist
	private string CheckSite(string strSite)
	{		
		// Same rule as CheckDept, applied to sites: for example, "C1" and "HQ" give "C1/HQ", which
		// is created if missing and returned.
		string strCompanyId = "";
		if(SysDA.GetSettingValue("appcompanylevel",Application) == "true")
		{
			// check prefix
			strCompanyId = htSetting["sys_company_id"].ToString ();
			if(strCompanyId != "")
			{				
				strSite = strCompanyId + "/" +  strSite;
			}
		}

		if(!UserDA.CheckExistSiteById(strSite))
		{
			UserDA.InsSite(strSite, strCompanyId);
		}

		return strSite;
	}

	// Get Fld Val
	private string GetFldVal(DirectoryEntry entry, string strFld)
	{
		string strVal = "";
		// An unmapped or blank-mapped field returns "", so it is written as NULL by the statement
		// builders.
		if(htMapFld[strFld] == null || htMapFld[strFld].ToString () == "")
		{
			return "";
		}
		else
		{
			// get value
			string strADFld = htMapFld[strFld].ToString();

			if(strADFld == "mail" || strADFld == "sys_email") // use AD value if exists
			{
				// Reading a null mail value throws on ToString. The catch then falls back to
				// userPrincipalName, so a user with no mail still gets an email.
				try
				{
					strVal = entry.Properties[strADFld].Value.ToString ();
				}
				catch(Exception e)
				{
					string strEx = e.ToString ();
					strVal = entry.Properties["userPrincipalName"].Value.ToString ();
				}
			}
			else
			{
				// Any other attribute with no value gives "".
				if(entry.Properties[strADFld].Value == null){return "";}
				strVal = entry.Properties[strADFld].Value.ToString ();
			}

		}
		return strVal;
	}

	// ImportUser 
	private void ImportUser(DirectoryEntry entry)
	{
		// Counted before any check, so skipped users also count toward nTotal.
		nTotal++;
		
		// The license check runs for every user, including those that already exist and would only
		// be updated.
		if (!LicenseDA.AddNewUser(Application))
		{
            WriteImportLog("User: '" + entry.Path + "' couldn't be Created From Active Directory Because " + Application["appuserterm"] + " Limit Is Reached");
			nLicUser++;
			return;
		}

		// check if the user is filtered out due to empty email
		string strFilter = htSetting["sys_filter_emptyemail"].ToString();
		// The empty-email filter reads the "mail" attribute directly, whatever the mapping says.
		if(strFilter == "true" && (entry.Properties["mail"].Value == null || entry.Properties["mail"].Value.ToString () == "") )
		{
			WriteImportLog("User: '" + entry.Path + "' was filtered out for empty email.");
			nFilteredUser++;
			return;
		}

		// get username
		string strUsernameFld = "samAccountName";
		if(htMapFld["sys_username"] != null && htMapFld["sys_username"].ToString () != "")
		{
			strUsernameFld = htMapFld["sys_username"].ToString ();
		}

		string strUsername = "";

		// A missing username is logged and counted in nUsername.
		if( (entry.Properties[strUsernameFld].Value == null) || (entry.Properties[strUsernameFld].Value.ToString() == "") )
		{
            WriteImportLog("Username of '" + entry.Path + "' was empty.");
			nUsername++;
			return;
		}
		else
		{
			strUsername = entry.Properties[strUsernameFld].Value.ToString();			
		}

		// build password	
		string strPass = "";

		// get User Email, for ldap create.		
		string strEmail = "";
		// An entry without userPrincipalName is logged and skipped without any counter.
		if( (entry.Properties["userPrincipalName"].Value == null) || (entry.Properties["userPrincipalName"].Value.ToString() == "") )
		{
			WriteImportLog("Useremail of '" + entry.Path + "' was empty.");			
			return;
		}
		else
		{
			strEmail = entry.Properties["userPrincipalName"].Value.ToString();		
		}

		// get ECLient ID
		string strECLient = GetFldVal(entry, "sys_eclient_id");

		// get site id 
		string strSiteId = GetFldVal(entry, "sys_siteid");

		// Check if Dept & site exist
		if(strECLient != "")
		{
			// Department and site are resolved before the insert-or-update split, so both branches
			// store the prefixed ids.
			strECLient = CheckDept(strECLient);
		}

		if(strSiteId != "")
		{
			strSiteId = CheckSite(strSiteId);
		}

		// check if the user with same username already exist		
		if(htUser[strUsername.ToLower()] != null)
		{
            WriteImportLog("Updating " + Application["appuserterm"] + ": " + strUsername);
            // if no none mapping exist in the mapping, the user is updated
            if (htMapFld.Count == 0 || ( htMapFld.Count == 1 &&  htMapFld["sys_username"] != null) )
			{
				nUpdUser++;                
				WriteImportLog(Application["appuserterm"] + ": '" + strUsername + "' Updated From Active Directory.");
				WriteImportLog("No fields are mapped to be updated.");
			}
			else
			{
                // Update user credentials
				bool isUPwd = false;
				string strPwd = "";

				// build quary
				string strQuary = "UPDATE [user] SET ";

				// bInsFirst stays true while no column has been added to SET. If only username or
				// password is mapped, the statement is never run.
				bool bInsFirst = true;

				SqlCommand sqlUpd = new SqlCommand();
				int nParam = 0;

				if(dsMapping != null && dsMapping.Tables.Count>0)
				{
					foreach(DataRow dr in dsMapping.Tables[0].Rows)
					{
						string strEUserFld = dr["sys_euser_attribute"].ToString ();

						// information from AD
						string strVal = GetFldVal(entry, strEUserFld);

						// do not change username
						if(strEUserFld == "sys_username")
						{

						}
						// change password
						else if(strEUserFld == "sys_userpwd")
						{
							isUPwd = true;
							strPwd = strVal;
						}
						// other attributes
						else
						{
							// replaced with deptid or site id
							if(strEUserFld == "sys_eclient_id") strVal = strECLient;
							if(strEUserFld == "sys_siteid") strVal = strSiteId;

							if(!bInsFirst)
							{
								strQuary += ", ";
							}
							bInsFirst = false;

							// An empty value is written as NULL with no parameter, and nParam
							// advances only for real parameters. For example, email "a@b" and an
							// empty forename give "[sys_email]=@fld0, [sys_forename]=NULL".
							if(strVal == "")
							{
								strQuary += QuoteColumn(strEUserFld) + "=NULL";
							}
							else
							{
								string strParam = "@fld" + nParam.ToString();
								nParam++;
								strQuary += QuoteColumn(strEUserFld) + "=" + strParam;
								sqlUpd.Parameters.AddWithValue(strParam, strVal);
							}
						}						
					}
				}

				strQuary += " WHERE sys_username=@sys_username";
				sqlUpd.Parameters.AddWithValue("@sys_username", strUsername);
				sqlUpd.CommandText = strQuary;
				sqlUpd.CommandType = CommandType.Text;

				// update user credentials; with no mapped column there is nothing to write
				if(bInsFirst || LayUtilDA.RunSqlCmd(sqlUpd))
				{
					nUpdUser++;
					WriteImportLog(Application["appuserterm"] + ": '" + strUsername + "' Updated From Active Directory ");
				}
				else
				{
					nError++;
					WriteImportLog("Error during updating " + Application["appuserterm"] + ": '" + strUsername + "' ");
				}				
				WriteImportLog("");

				// update password
				if(isUPwd)
				{
					// The password comes from the mapped directory attribute and is set even when
					// the UPDATE failed.
					UserDA.UpdUserPass(strUsername, strPwd);
				}
			}
		}
		// if not exist, the username is created
		else
		{			
			WriteImportLog("Creating " + Application["appuserterm"] + ": " + strUsername);
			// user's username is mapped					
			string strQuary = "INSERT INTO [user] (sys_manualcreate,sys_autologin, sys_ntlmlogin"; 

			// user's username is not mapped
			if(htMapFld["sys_username"] == null)
			{
				strQuary = "INSERT INTO [user] (sys_manualcreate,sys_autologin, sys_ntlmlogin,sys_username";	
			}
			
			// build value quary clause
			string strVQuary = "";

			SqlCommand sqlcmd = new SqlCommand();
			int nParam = 0;

			if(dsMapping != null && dsMapping.Tables.Count>0)
			{
				foreach(DataRow dr in dsMapping.Tables[0].Rows)
				{
					string strEUserFld = dr["sys_euser_attribute"].ToString ();

					// user attributes
					string strVal = GetFldVal(entry, strEUserFld);

					// password is not inserted here
					if(strEUserFld == "sys_userpwd")
					{
					}
					// others
					else
					{
						// Each non-password mapping adds one column here and one value to
						// strVQuary, which keeps both lists aligned. For example, username and
						// email mapped give "..., [sys_username], [sys_email]" with
						// ",@fld0,@fld1".
						strQuary = strQuary + ", ";
									
						// username
						if(strEUserFld == "sys_username") strVal = strUsername;
						// replaced with deptid or site id
						if(strEUserFld == "sys_eclient_id") strVal = strECLient;
						if(strEUserFld == "sys_siteid") strVal = strSiteId;

						strQuary = strQuary + QuoteColumn(strEUserFld) ;
														
						if(strVal == "")
						{
							strVQuary = strVQuary + ",NULL";
						}
						else
						{
							string strParam = "@fld" + nParam.ToString();
							nParam++;
							strVQuary = strVQuary + "," + strParam;
							sqlcmd.Parameters.AddWithValue(strParam, strVal);
						}
					}
				}
			}

			// Seven layout columns are appended to both lists in the same order as their
			// parameters.
			strQuary = strQuary + ", sys_request_resultset_xml, sys_action_resultset_xml, sys_survey_resultset_xml, sys_selectenduser_resultset_xml, sys_enduserqirequest_xml,sys_problem_resultset_xml,sys_change_resultset_xml";
			strVQuary = strVQuary + ", @sys_request_resultset_xml, @sys_action_resultset_xml, @sys_survey_resultset_xml, @sys_selectenduser_resultset_xml, @sys_enduserqirequest_xml,@sys_problem_resultset_xml,@sys_change_resultset_xml";
			
			// user's username is not mapped
			if(htMapFld["sys_username"] == null)
			{
				strQuary = strQuary + ") VALUES(0,1,1,@sys_username" + strVQuary + ")";
				sqlcmd.Parameters.AddWithValue("@sys_username", strUsername);
			}
			else
			{
				strQuary = strQuary + ") VALUES(0,1,1" + strVQuary + ")";
			}

			sqlcmd.CommandText = strQuary;			
			sqlcmd.CommandType = CommandType.Text;

			SqlParameter p;

			p = new SqlParameter();
			p.ParameterName = "@sys_request_resultset_xml";
			p.Direction = ParameterDirection.Input;
			p.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultrequest");
			sqlcmd.Parameters.Add(p);

			p = new SqlParameter();
			p.ParameterName = "@sys_action_resultset_xml";
			p.Direction = ParameterDirection.Input;
			p.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultaction");					
			sqlcmd.Parameters.Add(p);

			p = new SqlParameter();
			p.ParameterName = "@sys_survey_resultset_xml";
			p.Direction = ParameterDirection.Input;
			p.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultsurvey");					
			sqlcmd.Parameters.Add(p);

			p = new SqlParameter();
			p.ParameterName = "@sys_selectenduser_resultset_xml";
			p.Direction = ParameterDirection.Input;
			p.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultselectenduser");					
			sqlcmd.Parameters.Add(p);

            // end-user request layout without link fields
            string strReq = FormDesignerDA.LoadRessetFormFromProfile("defaultrequest");
            XmlDocument xmldoc = new XmlDocument();
            // An empty layout leaves the document empty, so InnerXml stores "".
            if (strReq != "")
            {
                xmldoc.LoadXml(strReq);
                foreach (System.Xml.XmlElement node1 in xmldoc.DocumentElement.ChildNodes)
                {
                    if (node1.Name == "resultset")
                    {
                        List<XmlNode> linkNodes = new List<XmlNode>();
                        foreach (System.Xml.XmlElement node2 in node1.ChildNodes)
                        {
                            string linkname = node2.Name;
                            if (linkname.EndsWith("link"))
                            {
                                linkNodes.Add(node2);
                            }
                        }
                        foreach (XmlNode linkNode in linkNodes)
                        {
                            node1.RemoveChild(linkNode);
                        }
                    }
                }
            }
            p = new SqlParameter();
            p.ParameterName = "@sys_enduserqirequest_xml";
            p.Direction = ParameterDirection.Input;
            p.Value = xmldoc.InnerXml;
			sqlcmd.Parameters.Add(p);

			p = new SqlParameter();
			p.ParameterName = "@sys_problem_resultset_xml";
			p.Direction = ParameterDirection.Input;
			p.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultproblem");					
			sqlcmd.Parameters.Add(p);

			p = new SqlParameter();
			p.ParameterName = "@sys_change_resultset_xml";
			p.Direction = ParameterDirection.Input;
			p.Value = FormDesignerDA.LoadRessetFormFromProfile("defaultchange");					
			sqlcmd.Parameters.Add(p);

			// add user information into database
			if(LayUtilDA.RunSqlCmd(sqlcmd))
			{
				nInsUser++;
				// Recording the username lets a later occurrence of the same account in this run
				// take the update branch.
				htUser[strUsername.ToLower()] = "true";
                WriteImportLog(Application["appuserterm"] + ": '" + strUsername + "' Created From Active Directory ");
			}
			else
			{
				nError++;
                WriteImportLog(Application["appuserterm"] + ": '" + strUsername + "' Couldn't be Created From Active Directory");
			}
			WriteImportLog("");

			// get default password
			strPass = htSetting["sys_def_pass"].ToString ();			
			UserDA.UpdUserPass(strUsername, strPass);

            // default requests
            if (dtReqClass2NewUser != null)
            {
                foreach (DataRow dr in dtReqClass2NewUser.Rows)
                {
                    UserDA.AddReqClass2User(strUsername, dr["sys_requestclass_id"].ToString());
                }
            }
		}
	}
	
	private void WriteImportLog(string strMsg)
	{		
		// Messages sent before OpenADFile or after CloseADFile are dropped.
		if (swFile != null)
		{
			swFile.WriteLine(strMsg);
		}
	}

	// Check if OU has user
	private bool OUHasUser(DirectoryEntry de)
	{
		// Returns true at the first user, group or organizationalperson entry found depth-first,
		// and false for a subtree without any. A unit holding only an empty sub-unit gives false.
		if (de.SchemaClassName.ToLower () == "user" || de.SchemaClassName.ToLower () == "group" || de.SchemaClassName.ToLower () == "organizationalperson") return true;
		foreach(DirectoryEntry dChild in de.Children)
		{
			if(OUHasUser(dChild)) return true;
		}	
		return false;
	}

	// show message box
	private void ShowMsg(string strMsg)
	{
		// Shows the message dialog centred, without keeping its place while the page scrolls.
		lbMsg2.Text = strMsg;
		dialogMsg.WindowState = DialogWindowState.Normal;
		dialogMsg.MaintainLocationOnScroll = false;
		dialogMsg.InitialLocation = DialogWindowPosition.Center;
	}
	#endregion

    #region
    /// <summary>
    /// Each of these methods builds a relative link that carries the server id and name as query
    /// values.
    /// </summary>
    public string GetMapUrl(object obj, object obj2)
    {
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
    #endregion
}
