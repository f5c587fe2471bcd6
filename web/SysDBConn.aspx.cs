/*
 * Admin page for the database connection and backup folder settings. On first load, the text boxes
 * and summary labels are filled from the stored settings. Saving writes them back and reloads the
 * Application-wide settings through AppBR.LoadGlobal. A separate button backs the database up into
 * the configured folder.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.IO;
using System.Web.Util;
using Infragistics.Web.UI.ListControls;

public partial class SysDBConn : System.Web.UI.Page {
    protected void Page_Load(object sender, EventArgs e){
        LayUtil.CheckLoginAdmin(Session, Response);
        
        if (!IsPostBack){
            InitCtrl();
			LoadSettingValue();
        }
    }

    private void InitCtrl(){
        dialogConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

	private void SetDropDownOnOff(WebDropDown dd){
        DropDownItem di = new DropDownItem("Off", "false");
        dd.Items.Add(di);
        di = new DropDownItem("On", "true");
        dd.Items.Add(di);
	}

	private void LoadSettingValue(){
		textDBConn.Text = SysDA.GetSettingValue("appodbc", Application);
		textDBName.Text = SysDA.GetSettingValue("appdb", Application);
		textDBUser.Text = SysDA.GetSettingValue("appdbuid", Application);
		textBackupPath.Text = SysDA.GetSettingValue("appBackupPath", Application);

		lblDataBaseValue.Text = SysDA.GetSettingValue("appdb", Application);
		lblServerValue.Text = SysDA.GetSettingValue("appodbc", Application);
		lblUserValue.Text = SysDA.GetSettingValue("appdbuid", Application);
	}

    protected void btnSave_Click(object sender, ImageClickEventArgs e){
        SaveSetting();

        AppBR cAppBR = new AppBR();
        // Reloads the Application settings so later reads through Application see the saved
        // values.
        cAppBR.LoadGlobal(Application);

        dialogConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;	
	}

    private bool SaveSetting(){

        // The password box is never filled on load, so leaving it empty keeps the stored password
        // instead of saving a blank one.
        string strDBPass = textDBPass.Text;
        if (strDBPass == "")
            strDBPass = SysDA.GetSettingValue("appdbpwd", Application);

        SysDA.SaveDBConfig(textDBConn.Text, textDBName.Text, textDBUser.Text, strDBPass, Application);
		SysDA.SaveSettingValue("appBackupPath", textBackupPath.Text, Application);
        
        lbMsg.Text = "Saved.";
        return true;
    }

    private void NavigateBack(){

    }

    protected void imgBack_Click(object sender, ImageClickEventArgs e){
        NavigateBack();
    }

    protected void imgBackupDB_Click(object sender, ImageClickEventArgs e){
		if(textBackupPath.Text == ""){
			lbMsg.Text = "Backup Path cannot be empty.";
			return;
		}

		string strPath = textBackupPath.Text;
		// A trailing backslash is added if missing, then a name of lsd_ plus the current tick
		// count, so each backup gets a new name; C:\Backup, for instance, becomes C:\Backup\lsd_
		// followed by the ticks.
		if(!strPath.EndsWith(@"\"))
			strPath += @"\";
		
		strPath += "lsd_" + DateTime.Now.Ticks.ToString() ;
		
		// Backs up the database named in the text box as shown on the page, not the stored appdb
		// setting.
		if(SysDA.BackupDB(strPath, textDBName.Text)){
			lbMsg.Text = "Backup Successfully.";
		}else{
			lbMsg.Text = "Failed to backup. Please check the folder permission.";
		}
		
    }
    
}
