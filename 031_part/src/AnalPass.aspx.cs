/*
 * Lets a logged-in user change their own password. The old password is checked first. The new
 * password must then meet a configured minimum length before it is stored. Each outcome is
 * reported in lbMsg.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class AnalPass : System.Web.UI.Page {
    protected void Page_Load(object sender, EventArgs e){
		LayUtil.CheckLoginUser(Session, Response);
		
        if (!IsPostBack){
            InitCtrl();
        }
    }

    private void InitCtrl(){
        LayUtil.SetFont(form1, Application);
    }
    
    protected void imgSave_Click(object sender, ImageClickEventArgs e){
        string userName = Session["User"].ToString(); 
        DataSet ds = UserDA.GetUserInfo(userName);
        // verify old password
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0){ 
            lbMsg.Text = "Database error.";
            return;
        }
        // A user with no stored password passes by leaving the old-password box empty; every other
        // case is decided by UserDA.ChkUserPass.
        bool bPass = (ds.Tables[0].Rows[0]["sys_userpwd"].ToString() == "" && textOldPass.Text == "") || UserDA.ChkUserPass(userName, textOldPass.Text);
        if(!bPass){
            lbMsg.Text = "You have specified a incorrect old password";
            return;
        }

        // Stays 0 when the setting is missing or not numeric, and then any new password is
        // accepted, even an empty one; with a setting of "6", a 3-character password is rejected.
        int iLength = 0;
        string strLength = SysDA.GetSettingValue("appminuserpwdlength", Application);
        if (LayUtil.IsNumeric(strLength)) {
            iLength = int.Parse(strLength);
        }

        if (textNewPass.Text.Length < iLength) {
            lbMsg.Text = "You must specify a password with at least " + strLength + " characters";
			return;
        }
        if(UserDA.UpdUserPass(Session["User"].ToString(), textNewPass.Text))
			lbMsg.Text = "The password has been changed.";
		else 
			lbMsg.Text = "Error updating database.";
    
    }

}
