/*
 * Lets a logged-in end user change their own password, but only while the application setting
 * appenduserallowmypwd is "true"; otherwise every request ends with an empty response. Saving
 * checks the old password, that the two new entries match and the minimum length, in that order,
 * and then stores the new password, reporting the outcome in lbPassMsg.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class EUserPass : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label Label1;
    protected TextBox textOld;
    protected Label Label2;
    protected TextBox textPass;
    protected Label Label3;
    protected TextBox textRePass;
    protected Label lbPassMsg;
    protected ImageButton btnSavePass;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginEUser(Session, Response);

        if (SysDA.GetSettingValue("appenduserallowmypwd", Application) != "true")
        {
            Response.End();
        }

        if (!IsPostBack)
        {
            if (SysDA.GetSettingValue("appenduserallowmypwd", Application) != "true")
            {
                Response.End();
            }
            else
                LayUtil.SetFont(form1, Application);
            
        }
    }

    /// <summary>
    /// Each failed check sets a message and returns before the password is updated.
    /// </summary>
    protected void btnSavePass_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string strEUser = Session["User"].ToString(); 

        DataSet ds = UserDA.GetEUserInfo(strEUser);
        if ((ds == null) || (!(ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)))
        {
            lbPassMsg.Text = "Database error.";
            return;
        }

        bool bChkPass = true;
        DataRow rwUser = ds.Tables[0].Rows[0];
        // The old password is checked only when one is stored or the user typed one, so a user
        // with no stored password can set one with the old field left blank.
        if ((rwUser["sys_euserpwd"].ToString() != "") || (textOld.Text != ""))
        {
            bChkPass = UserDA.ChkEUserPass(strEUser, textOld.Text);
            if (!bChkPass)
            {
                lbPassMsg.Text = "Old Password is not correct.";
                return;
            }
        }
        if (textPass.Text != textRePass.Text)
        {
            lbPassMsg.Text = "Passwords don't match."; 
            return;
        }
        //check password length
        if (LayUtil.IsNumeric(Application["appminenduserpwdlength"].ToString()))
        {
            int iMinLen = int.Parse(Application["appminenduserpwdlength"].ToString());
            if (textPass.Text.Length < iMinLen)
            {
                lbPassMsg.Text = "You must specify a new password with at least " + Application["appminenduserpwdlength"] + " characters";
                return; 
            }
        }
        //update user pass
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
