/*
 * Lets an administrator save the customer name, customer ID and licence key, and shows the user
 * limits and the database schema version. First load checks admin login, names the labels after
 * application terms and fills the form from stored settings. Save writes the name, then stores the
 * ID and key either directly when one is blank, or only after the key validates and both
 * enabled-user counts fit its limits. Global settings are then reloaded into application state
 * through AppBR.LoadGlobal.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.ListControls;

public partial class SysLics : System.Web.UI.Page
{
    #region
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
            
        if (!IsPostBack)
        {
            InitCtrl();
            LoadSettingValue();            
        }
    }
    #endregion


    #region Init
    private void InitCtrl()
    {
        lbEUserLimitLB.Text = Application["appenduserterm"] + " Limit";
        lbUserLimitLB.Text = Application["appuserterm"] + " Limit";
        
        LayUtil.SetFont(this.form1, Application);
    }
    #endregion

    /// <summary>
    /// Items are appended as Off with value false and then On with value true, so calling it twice
    /// on one list duplicates them.
    /// </summary>
    private void SetDropDownOnOff(WebDropDown dd)
    {
        DropDownItem item = new DropDownItem("Off", "false");
        dd.Items.Add(item);

        item = new DropDownItem("On", "true");
        dd.Items.Add(item);
    }

    #region FormProperty
    private void LoadSettingValue()
    {
        textCustomerName.Text = SysDA.GetSettingValue("appcustname", Application);
        textCustomerID.Text = SysDA.GetSettingValue("appcustid", Application);
        textLicenceKey.Text = SysDA.GetSettingValue("applicencekey", Application);

        // A limit of "-1" leaves the label unchanged, "0" shows Unlimited, and any other value
        // shows the limit with the enabled count, such as "50 (12 in use)".
        string strTEUserLimit = SysDA.GetSettingValue("EUserLimit", Application);
        if (strTEUserLimit != "-1")
        {
            if (strTEUserLimit == "0")
            {
                lbEUserLimit.Text = "Unlimited";
            }
            else
            {
                int iEnableEUserCnt = UserDA.GetEnableEUserCnt();
                string strEnableEUserCnt = iEnableEUserCnt.ToString();
                lbEUserLimit.Text = strTEUserLimit + " (" + strEnableEUserCnt + " in use)";
            }
        }

        string strTUserLimit = SysDA.GetSettingValue("UserLimit", Application);
        if (strTUserLimit != "-1")
        {
            if (strTUserLimit == "0")
            {
                lbUserLimit.Text = "Unlimited";
            }
            else
            {
                string strEnableEUserCnt = UserDA.GetEnableUserCnt().ToString();
                lbUserLimit.Text = strTUserLimit + " (" + strEnableEUserCnt + " in use)";
            }
        }

        // Rows are matched on sys_admin_id, and a later duplicate key overwrites an earlier one.
        DataSet dsSys = SysDA.GetAdminVal();
        if (dsSys != null && dsSys.Tables.Count > 0)
        {
            string strMajor = "";
            string strMinor = "";
            string strRevision = "";
            foreach (DataRow dr in dsSys.Tables[0].Rows)
            {
                string strAppKey = dr["sys_admin_id"].ToString();
                switch (strAppKey)
                {
                    case "db_schema_major":
                        strMajor = dr["sys_admin_value"].ToString();
                        break;
                    case "db_schema_minor":
                        strMinor = dr["sys_admin_value"].ToString();
                        break;
                    case "db_schema_revision":
                        strRevision = dr["sys_admin_value"].ToString();
                        break;
                    case "db_compatible_app":
                        lbAppVer.Text = dr["sys_admin_value"].ToString();
                        break;
                    default:
                        break;
                }
            }


            // A missing schema part stays empty, so major 3, minor 1 and no revision show as
            // "3.1.".
            lbDBVer.Text = strMajor + "." + strMinor + "." + strRevision;    
        }
    
    }
    #endregion

    #region Button

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // LoadGlobal runs even when validation failed, reloading application state from whatever
        // was saved.
        SaveSetting();

        AppBR appBR = new AppBR();
        appBR.LoadGlobal(Application);
    }

    private bool SaveSetting()
    {
        // customer name   
        SysDA.SaveSettingValue("appcustname", textCustomerName.Text, Application);
        // The limit labels are cleared and get the key's counts only on success, while "Saved." is
        // shown unless a failure message replaces it.
        lbEUserLimit.Text = "";
        lbUserLimit.Text = "";
        lbMsg.Text = "Saved.";

        // check license validation
        string strCustomerID = textCustomerID.Text.Trim();
        string strLicenceKey = textLicenceKey.Text.Trim();

        // Validation runs only when both trimmed values are non-empty; otherwise the trimmed
        // values are stored as they are.
        if (strCustomerID != "" && strLicenceKey != "")
        {
            lbEUserLimit.Text = "";
            lbUserLimit.Text = "";

            // A null key means validation failed, so nothing is stored and SetInvalidApp is not
            // called.
            LSDKey lsdKey = LicenseDA.ValidateKey(strLicenceKey, strCustomerID);

            if (lsdKey != null)
            {                
                // The user count is checked before the end-user count, and the first one over its
                // limit sets the message and marks the app invalid.
                if (LicenseDA.ValidateUserCnt(lsdKey))
                {
                    if (LicenseDA.ValidateEUserCnt(lsdKey))
                    {
                        LicenseDA.SetValidApp(lsdKey, Application);
                        SysDA.SaveSettingValue("appcustid", textCustomerID.Text, Application);
                        SysDA.SaveSettingValue("applicencekey", textLicenceKey.Text, Application);
                        lbMsg.Text = "Saved.";
                        lbEUserLimit.Text = lsdKey.EUserCnt.ToString();
                        lbUserLimit.Text = lsdKey.UserCnt.ToString();
                    }
                    else
                    {

                        // The message puts the current enabled count beside the count the licence
                        // allows.
                        lbMsg.Text = "Cannot register because the number(" + UserDA.GetEnableEUserCnt() + ") of " + Application["appenduserterm"] + " exceeds the number(" + lsdKey.EUserCnt + ") allowed in the license. Please try again after delete some " + Application["appenduserterm"] + " accounts.";
                        LicenseDA.SetInvalidApp(Application);
                    }
                }
                else
                {
                    lbMsg.Text = "Cannot register because the number(" + UserDA.GetEnableUserCnt() + ") of " + Application["appuserterm"] + " exceeds the number(" + lsdKey.UserCnt + ") allowed in the license. Please try again after delete some " + Application["appuserterm"] + " accounts.";
                    LicenseDA.SetInvalidApp(Application);
                }
            }
            else
            {
                lbMsg.Text = "The Key is not valid.";
            }

        }
        else
        {
            SysDA.SaveSettingValue("appcustid", strCustomerID, Application);
            SysDA.SaveSettingValue("applicencekey", strLicenceKey, Application);
        }

        // Every path returns true.
        return true;
    }


    private void NavigateBack()
    {
    }

    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        NavigateBack();
    }
    #endregion
}
