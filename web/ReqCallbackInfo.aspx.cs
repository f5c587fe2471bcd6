/*
 * Shows a form to add or edit one callback reminder tied to a request. On the first view, the
 * callback id, request id and username from the query string are kept in ViewState and the
 * interval list is filled. LoadVal then fills the fields, with defaults when the callback id is
 * empty or from the stored row otherwise. On save, imgSave_Click validates the input, updates or
 * inserts depending on whether an id exists, and redirects back on success. When the applocaltime
 * setting is "true", dates are shifted by the minutes in Session["UtcTimeset"] for display and
 * shifted back before storing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.EditorControls;

/// <summary>
///  Callback Info
/// </summary>
public partial class Analyst_ReqCallbackInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    /// <summary>
    /// Init controls
    /// </summary>
    private void InitCtrl()
    {
        // ViewState keeps these values across postbacks, because InitCtrl runs only on the first
        // view.
        ViewState["sys_callback_id"] = LayUtil.GetQueryString(Request, "sys_callback_id");
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        ViewState["sys_username"] = LayUtil.GetQueryString(Request, "sys_username");

        // Without a request id the response ends here, before any control is set up.
        if (ViewState["sys_request_id"].ToString() == "")
            Response.End();

        dialogMsg.WindowState = DialogWindowState.Hidden;

        lbReq.Text = Application["apprequestterm"].ToString() + " ID";

        // Each item's value is the interval in seconds. For example, 300 is 5 × 60, 3600 is one
        // hour and 86400 is one day.
        DropDownItem rm10m = new DropDownItem("0 minutes", "0");
        ddIntvl.Items.Add(rm10m);
        rm10m = new DropDownItem("5 minutes", "300");
        ddIntvl.Items.Add(rm10m);
        rm10m = new DropDownItem("10 minutes", "600");
        ddIntvl.Items.Add(rm10m);
        rm10m = new DropDownItem("15 minutes", "900");
        ddIntvl.Items.Add(rm10m);
        rm10m = new DropDownItem("30 minutes", "1800");
        ddIntvl.Items.Add(rm10m);

        DropDownItem rm1h = new DropDownItem("1 hour", "3600");
        ddIntvl.Items.Add(rm1h);
        DropDownItem rm2h = new DropDownItem("2 hours", "7200");
        ddIntvl.Items.Add(rm2h);
        DropDownItem rm4h = new DropDownItem("4 hours", "14400");
        ddIntvl.Items.Add(rm4h);
        DropDownItem rm8h = new DropDownItem("8 hours", "28800");
        ddIntvl.Items.Add(rm8h);
        DropDownItem rm12h = new DropDownItem("0.5 days", "43200");
        ddIntvl.Items.Add(rm12h);

        DropDownItem rm1d = new DropDownItem("1 day", "86400");
        ddIntvl.Items.Add(rm1d);
        DropDownItem rm2d = new DropDownItem("2 days", "172800");
        ddIntvl.Items.Add(rm2d);

        ddIntvl.SelectedItemIndex = 0;

        textNote.Style["overflow"] = "auto";

        LoadVal();

        hlBack.NavigateUrl = GetBackUrl();

        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Load values
    /// </summary>
    private void LoadVal()
    {
        string strId = ViewState["sys_callback_id"].ToString();

        if (strId == "")
        {
            lbTTL.Text = "Add New Callback";
            textID.Text = "(New)";
            textReqID.Text = ViewState["sys_request_id"].ToString();

            // With local time on, the default is the server time plus the session offset in
            // minutes. A missing offset or "+0" leaves the shift at 0. For example, UtcTimeset
            // "120" shows a server time of 10:00 as 12:00.
            if (SysDA.GetSettingValue("applocaltime", Application) == "true")
            {
                int intTzMin = 0;

                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    intTzMin = Convert.ToInt32(Session["UtcTimeset"]);

                dateCallback.Value = DateTime.Now.AddMinutes(intTzMin);
                // Session["strculture"] must be set whenever local time is on, or ToString on null
                // throws.
                dateCallback.DisplayModeFormat = Session["strculture"].ToString();
            }
            else
            {
                dateCallback.Value = DateTime.Now;
            }

            textUser.Text = Session["User"].ToString();
            sys_usernameH.Text = textUser.Text;
            chkReminder.Checked = true;
            // A new callback starts with the reminder on and the 300-second (5 minute) interval.
            ddIntvl.SelectedValue = "300";
        }
        else
        {
            lbTTL.Text = "Edit Callback";
            textID.Text = strId;
            textReqID.Text = ViewState["sys_request_id"].ToString();

            DataSet ds = RequestDA.GetCallbackById(strId);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow rdr = ds.Tables[0].Rows[0];
                string strDate = "";

                // Time zone
                if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                {
                    if (strId != "")
                    {
                        int intTzMin = 0;
                        if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                            intTzMin = Convert.ToInt32(Session["UtcTimeset"]);

                        // The offset is written into the DataRow field itself and then read back
                        // as text. strDate is later parsed with DateTime.Parse under the current
                        // culture.
                        rdr["sys_callback_datetime"] = Convert.ToDateTime(rdr["sys_callback_datetime"]).AddMinutes(intTzMin);
                        strDate = rdr["sys_callback_datetime"].ToString();
                    }

                    dateCallback.DisplayModeFormat = Session["strculture"].ToString();
                }
                else
                {
                    strDate = rdr["sys_callback_datetime"].ToString();
                }


                // A database null reads as an empty string, which leaves the date control unset.
                if (strDate != "")
                {
                    dateCallback.Value = DateTime.Parse(strDate);
                }

                textNote.Text = rdr["sys_callback_note"].ToString();
                textUser.Text = rdr["sys_username"].ToString();
                sys_usernameH.Text = textUser.Text;

                if (rdr["sys_EnableReminder"].ToString().ToLower() == "true")
                {
                    chkReminder.Checked = true;
                }
                else
                {
                    chkReminder.Checked = false;
                }
                // The stored value is expected to be one of the second counts in the list.
                ddIntvl.SelectedValue = rdr["sys_ReminderInterval"].ToString();                
            }
        }
    }

    /// <summary>
    ///  Save callback
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        string strId = ViewState["sys_callback_id"].ToString();

        // Nothing is saved when validation fails; CheckInput has already shown the message.
        if (!CheckInput())
            return;

        // Update
        if (strId != "")
        {
            UpdCallback(strId);
        }
        // Insert
        else
        {
            InsCallback();
        }
    }

    /// <summary>
    /// Check input
    /// </summary>
    private bool CheckInput()
    {
        // Checking stops at the first missing field, so only one message is shown at a time. The
        // date check passes only when the control's Value is a DateTime.
        if (textNote.Text == "")
        {
            ShowMsg("You must specify a callback note.");
            return false;
        }
        else if (textUser.Text == "")
        {
            ShowMsg("You must specify a user to remind.");
            return false;
        }
        else if (!(dateCallback.Value is DateTime))
        {
            ShowMsg("You must specify a callback date.");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Update
    /// </summary>
    /// <param name="strId">Callback Id</param>
    private void UpdCallback(string strId)
    {
        DateTime dtm;

        // Reverses the display shift by storing the entered time minus the session offset. With
        // offset 120, an entry of 12:00 is stored as 10:00, matching the shift LoadVal adds.
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {
            int intTzMin2 = 0;
            if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                intTzMin2 = Convert.ToInt32(Session["UtcTimeset"]);
            dtm = (DateTime)dateCallback.Value;
            dtm = dtm.AddMinutes(-intTzMin2);
        }
        else
        {
            dtm = (DateTime)dateCallback.Value;
        }


        // The username saved comes from sys_usernameH, not from textUser.
        if (!RequestDA.UpdCallback(strId, ViewState["sys_request_id"].ToString(), dtm,
                            textNote.Text, sys_usernameH.Text, chkReminder.Checked, ddIntvl.SelectedValue))
        {
            ShowMsg("Failed to save data.");
        }
        else
        {
            NavBack();
        }
    }

    /// <summary>
    /// Insert
    /// </summary>
    private void InsCallback()
    {
        DateTime dtm;

        // Applies the same offset reversal as UpdCallback, so inserted and updated times are
        // stored on the same basis.
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {
            int intTzMin2 = 0;
            if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                intTzMin2 = Convert.ToInt32(Session["UtcTimeset"]);
            dtm = (DateTime)dateCallback.Value;
            dtm = dtm.AddMinutes(-intTzMin2);
        }
        else
        {
            dtm = (DateTime)dateCallback.Value;
        }

        // No callback id is passed, because the insert creates a new record for the request.
        if (!RequestDA.InsCallback(ViewState["sys_request_id"].ToString(), dtm, textNote.Text, sys_usernameH.Text, chkReminder.Checked, ddIntvl.SelectedValue))
        {
            ShowMsg("Failed to save data.");
        }
        else
        {
            NavBack();
        }
    }

    /// <summary>
    /// Show msg
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        // Shows the dialog that InitCtrl hid on the first view, centered and not following the
        // scroll.
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }

    /// <summary>
    /// Get the return page url.
    /// </summary>
    /// <returns>Url</returns>
    private string GetBackUrl()
    {
        string name;
        // A return URL stored in Session["CallbackBack"] takes priority. Otherwise the URL is
        // built from the request id and username kept in ViewState.
        if (Session["CallbackBack"] != null)
            name = Session["CallbackBack"].ToString();
        else
            name = "ReqCallback.aspx?sys_request_id=" + ViewState["sys_request_id"] + "&sys_username=" + ViewState["sys_username"];

        return name;
    }

    private void NavBack()
    {
        Response.Redirect(GetBackUrl());
    }
}
