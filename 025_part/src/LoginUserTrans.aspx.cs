/*
 * Decides trial status when the application's KeyValid flag is "false". The stored first-run value
 * either starts a new 30-day trial, is empty (expired), or is an install date. For an install
 * date, the signed validation value is checked and the 30-day window is compared with today.
 * Results go into public flags and Application["TrialLeft"], and then the server path is recorded.
 * A first run without imported sample data is redirected to the sample-data import page.
 */
using System;
using System.Web;
using System.Web.UI;

public partial class LoginUserTrans : System.Web.UI.Page
{
    public bool bTrialExpired;
    public bool bFirstTime;
    public bool bKeepInframe;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (LayUtil.GetQueryString(Request, "KeepInframe").Trim() == "true")
            bKeepInframe = true;

        string sSampleImported = LayUtil.GetQueryString(Request, "sampleimported");
        if (Application["KeyValid"].ToString() == "false")
        {
            // ap_firstrun holds a fixed marker, an empty value, or an install date written by the
            // branch below.
            string strKey = LayUtilDA.GetRecFromTbl("admin", "ap_firstrun", "sys_admin_id", "sys_admin_value").Trim();

            // The marker or sampleimported=true starts the trial from today, and each such request
            // rewrites the install date.
            if (strKey == "lsa=l4sa-0./,n,mlweori.szi421lmdoi50jlfafdlvm.xc" || sSampleImported == "true")
            {
                string dtToday = DateTime.Today.ToShortDateString();
                LayUtilDA.UpdRecToTbl("admin", "ap_firstrun", "sys_admin_id", "sys_admin_value", dtToday);

                LSDKey objKey = new LSDKey();
                // Signs the install date with LSDKey and stores the result in ap_firstrunvalidate,
                // where ValidKey later checks the pair.
                string strResult = objKey.CreateKey(dtToday, (UInt16)1, (UInt16)1);

                LayUtilDA.UpdRecToTbl("admin", "ap_firstrunvalidate", "sys_admin_id", "sys_admin_value", strResult);

                bTrialExpired = false;
                bFirstTime = true;
                Application["TrialLeft"] = "30";
            }
            else if (strKey == "")
                bTrialExpired = true;
            else
            {
                try
                {
                    // A value that does not parse as a date lands in the expired state through the
                    // catch.
                    DateTime dtInstall = DateTime.Parse(strKey);
                    string strValidate = LayUtilDA.GetRecFromTbl("admin", "ap_firstrunvalidate", "sys_admin_id", "sys_admin_value").Trim();
                    LSDKey objKey = new LSDKey();

                    if (objKey.ValidKey(strKey, strValidate))
                    {
                        dtInstall = dtInstall.AddDays((double)30);

                        // For an install on day D the window ends at D+30. On D+30, Compare
                        // returns 0, so the trial is still active with TrialLeft "0"; from D+31 it
                        // has expired.
                        if (DateTime.Compare(dtInstall, DateTime.Today) < 0)
                            bTrialExpired = true;
                        else
                        {
                            bTrialExpired = false;
                            // Both dates are midnight values, so this is a whole number of days
                            // such as "12".
                            Application["TrialLeft"] = dtInstall.Subtract(DateTime.Today).TotalDays.ToString();
                        }
                    }
                    else
                        bTrialExpired = true;
                }
                catch
                {
                    bTrialExpired = true;
                }
            }
        }
        // Runs whatever the trial outcome was.
        UpdServerPathInRegistry();
        // bFirstTime is only set in the marker branch, so only a fresh start without
        // sampleimported=true goes to the import page.
        if (bFirstTime == true && sSampleImported != "true")
            Response.Redirect("UtlImpSampleData.aspx");
    }
    private void UpdServerPathInRegistry()
    {
        string sPath = LayUtilDA.GetRecFromTbl("admin", "ap_serverpath", "sys_admin_id", "sys_admin_value").Trim();

        string appPath = Request.ApplicationPath.ToLower();
        string rqURL = Request.Url.OriginalString.ToLower();
        // Keeps the lower-cased scheme, host and application folder that come before
        // "/loginusertrans.aspx", dropping the page name and query string.
        rqURL = rqURL.Substring(0, rqURL.IndexOf("/loginusertrans.aspx"));

        // A stored path is replaced only when it is empty, contains localhost or is just "http:/",
        // so a configured address is kept.
        if (sPath == "" || sPath.IndexOf("localhost") != -1 || sPath == "http:/")
        {
            LayUtilDA.UpdRecToTbl("admin", "ap_serverpath", "sys_admin_id", "sys_admin_value", rqURL);
        }
    }
}
