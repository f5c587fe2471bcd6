/*
 * Lets a logged-in end user change their own password, and only while the setting
 * appenduserallowmypwd is "true". Page_Load guards every request. btnSavePass_Click then checks
 * the old password, the confirmation and the minimum length in that order. It stops at the first
 * failure with a message in lbPassMsg, and only after all three checks does UpdEndUserPass write
 * the new password.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;

public partial class EUserPass : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginEUser(Session, Response);
        // A postback is refused as well when the setting is off, so a form opened before the
        // setting changed cannot still submit a new password.
        if (IsPostBack && SysDA.GetSettingValue("appenduserallowmypwd", Application) != "true")
            Response.End();
        if (!IsPostBack)
        { 
			if( SysDA.GetSettingValue("appenduserallowmypwd", Application) != "true" )
			{
				Response.End();
				return;
			}
           LayUtil.SetFont(this.form1, Application);
		}
    }

    protected void btnSavePass_Click(object sender, ImageClickEventArgs e)
    {
        String strUserid = Session["User"].ToString();
        DataSet objDs = UserDA.GetEUserInfo(strUserid);
        if (objDs == null || objDs.Tables.Count <= 0 || objDs.Tables[0].Rows.Count <= 0)
        {
            lbPassMsg.Text = "Database error.";
            return;
        }
        
        bool isOk = false;
        // An account with no stored password passes only when the old-password box is also left
        // empty; in every other case ChkEUserPass must accept the typed old password.
        if ((objDs.Tables[0].Rows[0]["sys_euserpwd"].ToString() == "") && (textOld.Text == ""))
        {
            isOk = true;
        }
        else if (UserDA.ChkEUserPass(strUserid,textOld.Text))
        {
            isOk = true;
        }
        
        if (!isOk)
        {
            lbPassMsg.Text = "Old Password is not correct.";
            return;
        }

        if (textPass.Text != textRePass.Text)
        {
            lbPassMsg.Text = "Passwords don't match.";
            return;
        }

        // The minimum is enforced only when appminenduserpwdlength is numeric; with a value of
        // "6", a five-character new password is rejected.
        if( LayUtil.IsNumeric( Application["appminenduserpwdlength"].ToString() ) )
        {  
            int iMinLen = int.Parse(Application["appminenduserpwdlength"].ToString());
            if (textPass.Text.Length < iMinLen)
            {
                lbPassMsg.Text = "You must specify a new password with at least "+Application["appminenduserpwdlength"]+" characters";
                return;
            }
        }

        if (UserDA.UpdEndUserPass(Session["User"].ToString(), textPass.Text))
        {
            lbPassMsg.Text = "Password updated.";
        }
        else
        {
            lbPassMsg.Text = "Failed to update Password.";
        }
    }
}
