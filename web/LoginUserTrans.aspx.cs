/*
 * Runs after a successful sign-in to settle the trial state and record the site's base URL. When
 * Application["KeyValid"] is "false", Page_Load reads the first-run date from the admin table. It
 * either starts the trial or checks the stored date against its validation key and a 30-day
 * window, setting bTrialExpired, bFirstTime and Application["TrialLeft"]. It then calls
 * UpdServerPathInRegistry, and on a first run without imported sample data it redirects to
 * UtlImpSampleData.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class LoginUserTrans : System.Web.UI.Page
{
    public bool bTrialExpired = false;
    public bool bFirstTime = false;

    public bool bKeepInframe = false;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the value "true", after trimming, turns on bKeepInframe.
        if (LayUtil.GetQueryString(Request, "KeepInframe").Trim() == "true")
        {
            bKeepInframe = true;
        }

        string strSampleImported = LayUtil.GetQueryString(Request, "sampleimported");

        // Application["KeyValid"] must be set, since ToString on a missing entry throws. Any value
        // other than "false" skips the trial checks.
        if (Application["KeyValid"].ToString() == "false")
        {
            // trial period

            string strRegDate = LayUtilDA.GetRecFromTbl("admin", "ap_firstrun", "sys_admin_id", "sys_admin_value").Trim();

            // A stored value equal to this literal, or a request with sampleimported=true, starts
            // the trial, and today's date is saved as the first-run date.
            if (strRegDate == "lsa=l4sa-0./,n,mlweori.szi421lmdoi50jlfafdlvm.xc" || strSampleImported == "true")
            {
                strRegDate = DateTime.Today.ToShortDateString();
                LayUtilDA.UpdRecToTbl("admin", "ap_firstrun", "sys_admin_id", "sys_admin_value", strRegDate);

                // set check for validation

                LSDKey objKeyVal = new LSDKey();
                // A key built from that date is saved in ap_firstrunvalidate, and later requests
                // check the date against it with ValidKey.
                string strValidateKey = objKeyVal.CreateKey(strRegDate, 1, 1);
                LayUtilDA.UpdRecToTbl("admin", "ap_firstrunvalidate", "sys_admin_id", "sys_admin_value", strValidateKey);

                bTrialExpired = false;
                bFirstTime = true;

                Application["TrialLeft"] = "30";
            }
            else if (strRegDate == "")
            {
                // expired

                bTrialExpired = true;
            }
            else
            {
                try
                {
                    // compare time, more than 30 days

                    DateTime dtRegDate = DateTime.Parse(strRegDate);
                    string strValidCheck = LayUtilDA.GetRecFromTbl("admin", "ap_firstrunvalidate", "sys_admin_id", "sys_admin_value").Trim();
                    LSDKey objKeyVal = new LSDKey();

                    // A date that does not match its stored key counts as expired.
                    if (objKeyVal.ValidKey(strRegDate, strValidCheck))
                    {
                        // valid

                        dtRegDate = dtRegDate.AddDays(30);

                        // Worked example: a first run on the 1st gives a limit of the 31st. The
                        // trial expires only once today is later than that, and on the 11th
                        // TrialLeft becomes "20".
                        if (DateTime.Compare(dtRegDate, DateTime.Today) < 0)
                        {
                            // more than 30 days

                            bTrialExpired = true;
                        }
                        else
                        {
                            // trial period

                            bTrialExpired = false;

                            Application["TrialLeft"] = dtRegDate.Subtract(DateTime.Today).TotalDays.ToString();
                        }
                    }
                    else
                    {
                        // invalid, trial expired

                        bTrialExpired = true;
                    }
                }
                catch
                {
                    // Any failure, such as an unparsable date, counts as expired.
                    bTrialExpired = true;
                }
            }
        }

        UpdServerPathInRegistry();

        // The first-run redirect is skipped when sample data has just been imported.
        if (bFirstTime && strSampleImported != "true")
        {
            Response.Redirect("UtlImpSampleData.aspx");
        }
    }

    /// <summary>
    /// Saves the site's base URL to ap_serverpath, but only when the stored value is empty,
    /// contains localhost, or is exactly "http:/".
    /// </summary>
    private void UpdServerPathInRegistry()
    {
        string strServerPath = LayUtilDA.GetRecFromTbl("admin", "ap_serverpath", "sys_admin_id", "sys_admin_value").Trim();
        string strApplicationPath = Request.ApplicationPath.ToLower();
        string strTargetUrl = Request.Url.OriginalString.ToLower();
        strTargetUrl = strTargetUrl.Substring(0, strTargetUrl.IndexOf("/loginusertrans.aspx"));

        if (strServerPath == ""
            || strServerPath.IndexOf("localhost") != -1
            || strServerPath == "http:/")
        {
            LayUtilDA.UpdRecToTbl("admin", "ap_serverpath", "sys_admin_id", "sys_admin_value", strTargetUrl);
        }
    }

}
