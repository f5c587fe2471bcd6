/*
 * Lets a signed-in user change their own password. Page_Load checks the login on every request and
 * applies the configured font only on the first load. imgSave_Click runs its checks in order and
 * stops at the first failure, leaving a message in lbMsg: the page validators, the user's row from
 * UserDA, the old password, then the minimum length from the appminuserpwdlength setting. Only
 * when all of them pass does UpdUserPass write the new password.
 */
using System.Data;
using ASP;

/// <summary>
/// AnalPass
/// </summary>
public class AnalPass : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    
    protected global::System.Web.UI.WebControls.Label lbTTL;
    
    protected global::System.Web.UI.WebControls.Label Label1;
    
    protected global::System.Web.UI.WebControls.TextBox textOldPass;
    
    protected global::System.Web.UI.WebControls.Label Label2;
    
    protected global::System.Web.UI.WebControls.TextBox textNewPass;
    
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    
    protected global::System.Web.UI.WebControls.Label Label3;
    
    protected global::System.Web.UI.WebControls.TextBox textNewPass2;
    
    protected global::System.Web.UI.WebControls.CompareValidator CompareValidator1;
    
    protected global::System.Web.UI.WebControls.Label lbMsg;
    
    protected global::System.Web.UI.WebControls.ImageButton imgSave;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    /// <summary>
    /// Gets the typed user profile.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// Gets the strongly typed application object. 
    /// </summary>
    protected new ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    protected void Page_Load(object sender, System.EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void InitCtrl()
    {
        LayUtil.SetFont(this.form1, Application);
    }
    
    protected void imgSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // IsValid reflects the page's validators, so nothing is read or written while any of them
        // fails.
        if (!IsValid) return;
        string useraccount = Session["User"].ToString();

        // A null result, no tables or no rows all count as a database error, because the stored
        // password is read from the first row below.
        DataSet ds = UserDA.GetUserInfo(useraccount);
        if (ds == null || (ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0))
        {
            this.lbMsg.Text = "Database error.";
            return;
        }

        // A user whose stored password is empty passes by leaving the old-password box empty; in
        // every other case UserDA.ChkUserPass decides.
        bool SourcePassCheck = (ds.Tables[0].Rows[0]["sys_userpwd"].ToString() == "" && textOldPass.Text == "") ||
            UserDA.ChkUserPass(useraccount, textOldPass.Text);
        if (!SourcePassCheck)
        {
            this.lbMsg.Text = "You have specified a incorrect old password";
            return;
        }

        // The minimum stays 0 when the setting is not numeric, so any length passes, even an empty
        // one; with a setting of "8", a new password "abc" (3 characters) is rejected.
        int iLimitNumberOfCharacter = 0;
        string LimitNumberOfCharacter = SysDA.GetSettingValue("appminuserpwdlength", this.Application);
        if (LayUtil.IsNumeric(LimitNumberOfCharacter))
            iLimitNumberOfCharacter = int.Parse(LimitNumberOfCharacter);

        if (textNewPass.Text.Length < iLimitNumberOfCharacter)
        {
            this.lbMsg.Text = "You must specify a password with at least " + LimitNumberOfCharacter + " characters";
            return;
        }

        if (UserDA.UpdUserPass(Session["User"].ToString(), textNewPass.Text))
        {
            this.lbMsg.Text = "The password has been changed.";
        }
        else
        {
            this.lbMsg.Text = "Error updating database.";
        }
    }
}
