/*
 * Takes a trial start date and a key, checks the key against that date and, if it is valid and 30
 * days from that date have not yet passed, stores both values in the admin table and redirects to
 * the login transfer page. The whole days still left are put in application state.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Net.Mail;

public partial class LicTrialKey : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region Methods
    protected void Page_Load(object sender, EventArgs e)
    {      
        if (!IsPostBack)
        {
            LayUtil.SetFont(form1, Application);
        }
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        string strFirstrunDate = textDate.Text.Trim();
        string strFirstrunKey = textKey.Text.Trim();
        // Both fields are required; if either is blank only a message is shown.
        if (strFirstrunDate != "" && strFirstrunKey != "")
        {
            DateTime dtFirstrun = System.DateTime.MinValue;
            try
            {
                // DateTime.Parse follows the server's culture; text it cannot read as a date stops
                // here with a message.
                dtFirstrun = System.DateTime.Parse(strFirstrunDate);
            }
            catch
            {
                lbMsg.Text = "The Renewal From is not correct.";
                return;
            }
            
            LSDKey obj = new LSDKey();
            // The key is checked against the date text as typed, not against the parsed date.
            bool bRelt = obj.ValidKey(strFirstrunDate, strFirstrunKey);
            if (bRelt)
            {
                DateTime dtExpDate = dtFirstrun.AddDays(30);
                // A start date exactly 30 days ago expires today and is still accepted; one 31
                // days ago is refused.
                if (System.DateTime.Compare(dtExpDate, System.DateTime.Today) < 0)
                {
                    lbMsg.Text = "This key expires on " + dtExpDate.ToShortDateString() + ".";
                    return;
                }

                TimeSpan tsLeft = dtExpDate.Subtract(DateTime.Today);
                // Twelve days before expiry this stores "12"; on the expiry day it stores "0".
                Application["TrialLeft"] = tsLeft.TotalDays.ToString();
                
                // Date and key are stored exactly as typed, under the ap_firstrun and
                // ap_firstrunvalidate ids.
                LayUtilDA.UpdRecToTbl("admin", "ap_firstrun", "sys_admin_id", "sys_admin_value", strFirstrunDate);
                LayUtilDA.UpdRecToTbl("admin", "ap_firstrunvalidate", "sys_admin_id", "sys_admin_value", strFirstrunKey);
                                
                lbMsg.Text = "Saved.";
                Response.Redirect("Trn2Login.aspx?regvalidate=true");
            }
            else
            {
                lbMsg.Text = "The Key is not valid.";
            }
        }
        else
        {
            lbMsg.Text = "Please input the Renewal From and Key.";
        }
    }
    #endregion
}
