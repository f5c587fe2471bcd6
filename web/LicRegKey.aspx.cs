/*
 * Registers a customer id and license key for the application. On save, the trimmed id and key
 * must both be present, and ValidateKey must return a key object. The key's user limit and
 * end-user limit are then checked in that order. Only when all checks pass is the application
 * marked valid, the three settings stored, and the user redirected. Every other outcome leaves a
 * message in lbMsg, and a failed limit also marks the application invalid.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Data.Series;
using Infragistics.UltraChart.Data.UltraChartWebControl;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;

public partial class LicRegKey : System.Web.UI.Page {

    protected void Page_Load(object sender, EventArgs e) {
        if (!IsPostBack) {
            LayUtil.SetFont(form1, Application);
        }
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e) {
        // On success, Response.Redirect ends the request, so this reload of application-wide
        // values runs only when registration was refused.
        SaveSetting();
        AppBR ab = new AppBR();
        ab.LoadGlobal(Application);
    }

    private bool SaveSetting() {

        string strCustomerID = textCustomerID.Text.Trim();
        string strLicenceKey = textLicenceKey.Text.Trim();
        // Both fields must be non-empty after trimming, else no validation is attempted.
        if (strCustomerID != "" && strLicenceKey != "") {
            LSDKey lsdkey = LicenseDA.ValidateKey(strLicenceKey, strCustomerID);
            if (lsdkey != null) {
                // The user limit is tested first, so when both limits are exceeded only the user
                // message appears.
                if (LicenseDA.ValidateUserCnt(lsdkey)) {
                    if (LicenseDA.ValidateEUserCnt(lsdkey)) {
                        LicenseDA.SetValidApp(lsdkey, Application);
                        SysDA.SaveSettingValue("appcustid", textCustomerID.Text, Application);
                        SysDA.SaveSettingValue("applicencekey", textLicenceKey.Text, Application);
                        SysDA.SaveSettingValue("appcustname", textCustomerName.Text, Application);
                        lbMsg.Text = "Saved.";
                        Response.Redirect("Trn2Login.aspx?regvalidate=true");
                    }
                    else {
                        // The message shows the current count of enabled end users next to the
                        // licensed number, e.g. 12 enabled against 10 allowed.
                        lbMsg.Text = "Cannot register because the number(" + UserDA.GetEnableEUserCnt() + ") of " + Application["appenduserterm"] + " exceeds the number(" + lsdkey.EUserCnt + ") allowed in the license. Please try again after delete some " + Application["appenduserterm"] + " accounts.";
                        LicenseDA.SetInvalidApp(Application);
                    }
                }
                else {
                    lbMsg.Text = "Cannot register because the number(" + UserDA.GetEnableUserCnt() + ") of " + Application["appuserterm"] + " exceeds the number(" + lsdkey.UserCnt + ") allowed in the license. Please try again after delete some " + Application["appuserterm"] + " accounts.";
                    LicenseDA.SetInvalidApp(Application);
                }
            }
            else {
                // An unrecognized key sets only the message and leaves the application's valid or
                // invalid state as it was.
                lbMsg.Text = "The Key is not valid.";
            }
        }
        else {
            lbMsg.Text = "Please input the Customer ID and License Key.";
        }
        // Returns true on every path.
        return true;
    }
}
