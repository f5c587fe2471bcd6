/*
 * Lets a user enter a renewal date and key. The date must parse, LSDKey must accept the pair, and
 * the 30-day period from that date must not have ended. Only then does the page record the days
 * left in Application state, store both values in the admin table and redirect to Trn2Login.aspx.
 */
using System;
using System.Web.UI;

public partial class LicTrialKey : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LayUtil.SetFont(form1, Application);
        }
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        string strDate = textDate.Text.Trim();
        string strKey = textKey.Text.Trim();
        if (strDate != "" && strKey != "")
        {
            DateTime dtFrom = DateTime.MinValue;
            try
            {
                dtFrom = DateTime.Parse(strDate);
            }
            catch
            {
                lbMsg.Text = "The Renewal From is not correct.";
                return;
            }

            LSDKey key = new LSDKey();
            if (!key.ValidKey(strDate, strKey))
            {
                lbMsg.Text = "The Key is not valid.";
                return;
            }

            // The trial lasts 30 days from Renewal From. A date 10 days before today expires 20
            // days ahead and stores TrialLeft "20". An expiry of today still passes, because only
            // strictly earlier dates are rejected.
            DateTime dtExpire = dtFrom.AddDays(30d);
            if (DateTime.Compare(dtExpire, DateTime.Today) < 0)
            {
                lbMsg.Text = "This key expires on " + dtExpire.ToShortDateString() + ".";
                return;
            }

            Application["TrialLeft"] = dtExpire.Subtract(DateTime.Today).TotalDays.ToString();
            LayUtilDA.UpdRecToTbl("admin", "ap_firstrun", "sys_admin_id", "sys_admin_value", strDate);
            LayUtilDA.UpdRecToTbl("admin", "ap_firstrunvalidate", "sys_admin_id", "sys_admin_value", strKey);
            lbMsg.Text = "Saved.";
            Response.Redirect("Trn2Login.aspx?regvalidate=true");
            return;
        }
        lbMsg.Text = "Please input the Renewal From and Key.";
    }
}
