/*
 * Admin page for the customer name, customer ID and licence key, which also shows licence limits
 * and the database schema and application versions. On the first request it fills the fields and
 * labels from stored settings and admin rows. Saving always stores the customer name. When both
 * customer ID and key are given, they are saved only if the key validates and both enabled-user
 * counts fit the key's limits. After saving, the click handler reloads global application values
 * through AppBR.LoadGlobal.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.WebUI.UltraWebNavigator;
using System.EnterpriseServices;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using System.Data.SqlClient;
using Telerik.Web.UI;
 

public partial class SysLics : System.Web.UI.Page
{
    #region "Init Form Values"
    protected void Page_Load(object sender, EventArgs e)
    {
            LayUtil.CheckLoginAdmin(Session, Response);

            if (!IsPostBack)
            {
                InitCtrl();

                LoadSettingValue();
            }
            
    }

    private void InitCtrl()
    {
        lbEUserLimitLB.Text = Application["appenduserterm"] + " Limit";
        lbUserLimitLB.Text = Application["appuserterm"] + " Limit";

        LayUtil.SetFont(form1, Application);
    }

    private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        // Adds "Off" with value "false", then "On" with value "true", in that order.
        Infragistics.Web.UI.ListControls.DropDownItem ti = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
        dd.Items.Add(ti);

        ti = new Infragistics.Web.UI.ListControls.DropDownItem("On", "true");
        dd.Items.Add(ti);

    }

    #endregion



    #region "Load Setting Values"
    private void LoadSettingValue()
    {
        textCustomerName.Text = SysDA.GetSettingValue("appcustname", Application);
        textCustomerID.Text = SysDA.GetSettingValue("appcustid", Application);
        textLicenceKey.Text = SysDA.GetSettingValue("applicencekey", Application);

        string euserlimit = SysDA.GetSettingValue("EUserLimit", Application);
        // A stored "-1" leaves the label as it is, "0" shows "Unlimited", and any other value is
        // shown with the enabled count. For example, "50" with 12 enabled gives "50 (12 in use)".
        if (euserlimit != "-1")
        {
            if (euserlimit == "0")
            {
                lbEUserLimit.Text = "Unlimited";
            }
            else
            {
                //get user cnt
                string ucnt = UserDA.GetEnableEUserCnt().ToString();

                lbEUserLimit.Text = euserlimit + " (" + ucnt + " in use)";
            }
        }

        string userlimit = SysDA.GetSettingValue("UserLimit", Application);
        if (userlimit != "-1")
        {
            if (userlimit == "0")
            {
                lbUserLimit.Text = "Unlimited";
            }
            else
            {
                //get user cnt
                string ucnt = UserDA.GetEnableUserCnt().ToString();

                lbUserLimit.Text = userlimit + " (" + ucnt + " in use)";
            }
        }

        DataSet ds = SysDA.GetAdminVal();
        if (ds != null && ds.Tables.Count > 0)
        {
           
            string db_major="";
            string db_minor="";
            string db_revision="";
   

            // Only the four listed admin IDs are used; other rows are ignored.
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                switch (r["sys_admin_id"].ToString())
                {
                    case "db_schema_major":
                        db_major=r["sys_admin_value"].ToString();
                        break;
                    case "db_schema_minor":
                        db_minor=r["sys_admin_value"].ToString();
                        break;
                  
                    case "db_schema_revision":
                        db_revision=r["sys_admin_value"].ToString();
                        break;
                    case "db_compatible_app":
                        lbAppVer.Text = r["sys_admin_value"].ToString();
                        break;
                }
               
            }
            // Parts missing from the admin rows stay empty, so a missing minor and revision shows
            // as "3..".
            lbDBVer.Text = db_major + "." + db_minor + "." + db_revision;
        }
    }
    #endregion


    #region "Save Setting"


    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();
        AppBR br = new AppBR();
        // Runs after saving so values held in application state reflect the new settings.
        br.LoadGlobal(Application);
    }

    private bool SaveSetting()
    {

        //save setting to db
        SysDA.SaveSettingValue("appcustname", textCustomerName.Text, Application);


        lbEUserLimit.Text = "";
        lbUserLimit.Text = "";
        lbMsg.Text = "Saved.";

        // Both values are trimmed before the emptiness test. Whitespace-only input counts as empty
        // and is saved without validation.
        string custid = textCustomerID.Text.Trim();
        string lickey = textLicenceKey.Text.Trim();

        if (custid != "" && lickey != "")
        {
            
            lbEUserLimit.Text = "";
            lbUserLimit.Text = "";

            // A null result means the key and customer ID did not validate. The limit labels stay
            // blank, ID and key are not saved, and only the message changes.
            LSDKey k=LicenseDA.ValidateKey(lickey, custid);
            if (k != null)
            {


               // The user count is checked before the end-user count, so when both exceed their
               // limits only the user message is shown.
               if(LicenseDA.ValidateUserCnt(k))
               { 
                    if (LicenseDA.ValidateEUserCnt(k))
                    {
                        // Reached only when the key is valid and both counts fit. Only this path
                        // stores the ID and key and shows the key's limits.
                        LicenseDA.SetValidApp(k, Application);

                        SysDA.SaveSettingValue("appcustid", textCustomerID.Text, Application);
                        SysDA.SaveSettingValue("applicencekey", textLicenceKey.Text, Application);

                        lbMsg.Text = "Saved.";

                        lbEUserLimit.Text = k.EUserCnt.ToString();
                        lbUserLimit.Text = k.UserCnt.ToString();
                    }
                    else
                    { 
                        lbMsg.Text = "Cannot register because the number(" + UserDA.GetEnableEUserCnt() + ") of " 
                            + Application["appenduserterm"] + " exceeds the number(" + k.EUserCnt
                            + ") allowed in the license. Please try again after delete some " + Application["appenduserterm"] + " accounts.";
                        // On a count failure the application is marked invalid and the previously
                        // stored ID and key are left unchanged.
                        LicenseDA.SetInvalidApp(Application);
                    }
               }
               else
               {
                   lbMsg.Text = "Cannot register because the number(" + UserDA.GetEnableUserCnt() + ") of "
                            + Application["appuserterm"] + " exceeds the number(" + k.UserCnt
                            + ") allowed in the license. Please try again after delete some " + Application["appuserterm"] + " accounts.";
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
            // When either field is empty, both trimmed values are stored as given and the licence
            // state is not touched.
            SysDA.SaveSettingValue("appcustid", custid, Application);
            SysDA.SaveSettingValue("applicencekey", lickey, Application);
        }

        return true;
        
    }



    #endregion

        
    #region "Navigation"
    private void NavigateBack()
    {
    }

    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
       NavigateBack();
    }

       

    
    #endregion
}
