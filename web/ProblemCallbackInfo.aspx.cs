/*
 * Shows a form for adding or editing one callback that belongs to a problem, and saves it through
 * ProblemDA. On the first request, Page_Load checks the login and the "apprpclevel" setting.
 * InitCtrl then copies the callback, problem and user ids from the query string into ViewState,
 * fills the interval list and calls LoadVal, which fills the fields with defaults or with the
 * stored row. On save, imgSave_Click validates with CheckInput and calls UpdCallback or
 * InsCallback depending on whether a callback id exists. A successful save redirects to the URL
 * from GetBackUrl. When "applocaltime" is "true", shown times are shifted forward by the session's
 * UtcTimeset minutes and shifted back by the same amount before saving.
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


public partial class ProblemCallbackInfo : Page
{
    /// <summary>
    /// Setup runs only on the first request, so the ViewState keys that the save path reads always
    /// come from that request's query string.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            // Any value other than "true" ends the response here, so no form is rendered.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
            }
            else
                InitCtrl();
        }
    }

    #region Methods

    private void InitCtrl()
    {
        // ViewState keeps these values across postbacks; later checks treat an empty string as
        // "not given".
        ViewState["sys_callback_id"] = LayUtil.GetQueryString(Request, "sys_callback_id");
        ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        ViewState["sys_username"] = LayUtil.GetQueryString(Request, "sys_username");

        // Without a problem id nothing can be loaded or saved, and no back URL can be built, so
        // the response ends.
        if (ViewState["sys_problem_id"].ToString() == "")
        {
            Response.End();
        }
        else
        {
            // The message dialog stays hidden until ShowMsg opens it.
            dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

            lbProblemID.Text = "Problem ID";
            // Each Value is the interval in seconds, for example "1 hour" is 3600 = 60 × 60. Saves
            // pass this string on through ddIntvl.SelectedValue.
            DropDownItem ddItem = new DropDownItem();
            ddItem.Text = "0 minutes";
            ddItem.Value = "0";
            ddIntvl.Items.Add(ddItem);
            ddItem = new DropDownItem();
            ddItem.Text = "5 minutes";
            ddItem.Value = "300";
            ddIntvl.Items.Add(ddItem);
            ddItem = new DropDownItem();
            ddItem.Text = "10 minutes";
            ddItem.Value = "600";
            ddIntvl.Items.Add(ddItem);
            ddItem = new DropDownItem();
            ddItem.Text = "15 minutes";
            ddItem.Value = "900";
            ddIntvl.Items.Add(ddItem);
            ddItem = new DropDownItem();
            ddItem.Text = "30 minutes";
            ddItem.Value = "1800";
            ddIntvl.Items.Add(ddItem);
            ddItem = new DropDownItem();
            ddItem.Text = "1 hour";
            ddItem.Value = "3600";
            ddIntvl.Items.Add(ddItem);
            ddItem = new DropDownItem();
            ddItem.Text = "2 hours";
            ddItem.Value = "7200";
            ddIntvl.Items.Add(ddItem);
            ddItem = new DropDownItem();
            ddItem.Text = "4 hours";
            ddItem.Value = "14400";
            ddIntvl.Items.Add(ddItem);
            ddItem = new DropDownItem();
            ddItem.Text = "8 hours";
            ddItem.Value = "28800";
            ddIntvl.Items.Add(ddItem);
            ddItem = new DropDownItem();
            ddItem.Text = "0.5 days";
            ddItem.Value = "43200";
            ddIntvl.Items.Add(ddItem);
            ddItem = new DropDownItem();
            ddItem.Text = "1 day";
            ddItem.Value = "86400";
            ddIntvl.Items.Add(ddItem);
            ddItem = new DropDownItem();
            ddItem.Text = "2 days";
            ddItem.Value = "172800";
            ddIntvl.Items.Add(ddItem);

            ddIntvl.SelectedItemIndex = 0;

            // LoadVal sets ddIntvl.SelectedValue, which has to match an item that already exists,
            // so the list is filled first.
            LoadVal();

            hlBack.NavigateUrl = GetBackUrl();

            LayUtil.SetFont(form1, Application);
        }
    }

    private void LoadVal()
    {
        string strCallId = ViewState["sys_callback_id"].ToString();
        // An empty callback id means add mode, and the fields get defaults instead of a database
        // row.
        if (strCallId == "")
        {
            lbTTL.Text = "Add New Callback";
            textID.Text = "(New)";
            textProblemID.Text = ViewState["sys_problem_id"].ToString();

            // UtcTimeset is read as a whole number of minutes added to server time. For example,
            // "+60" shows now plus one hour, while "+0" or a missing value adds nothing.
            if (SysDA.GetSettingValue("applocaltime", Application) == "true")
            {
                int intBiasToServer = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                {
                    intBiasToServer = Convert.ToInt32(Session["UtcTimeset"]);
                }
                dateCallback.Value = DateTime.Now.AddMinutes(intBiasToServer);
                dateCallback.DisplayModeFormat = Session["strculture"].ToString();
            }
            else
            {
                dateCallback.Value = DateTime.Now;
            }
            textUser.Text = Session["User"].ToString();
            sys_usernameH.Text = textUser.Text;
            chkReminder.Checked = true;

            // The default reminder interval is 300 seconds, which is the "5 minutes" item.
            ddIntvl.SelectedValue = "300";
        }
        else
        {
            lbTTL.Text = "Edit Callback";
            textID.Text = strCallId;
            textProblemID.Text = ViewState["sys_problem_id"].ToString();

            // In edit mode, if no row is found, only the id and problem id fields are filled.
            DataSet dsData = RequestDA.GetCallbackById(strCallId);
            if (dsData != null && dsData.Tables.Count > 0 && dsData.Tables[0].Rows.Count > 0)
            {
                DataRow drData = dsData.Tables[0].Rows[0];

                string strDateTime = "";
                if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                {
                    if (strCallId != "")
                    {
                        int intBiasToServer = 0;
                        if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                        {
                            intBiasToServer = Convert.ToInt32(Session["UtcTimeset"]);
                        }
                        // The stored time is shifted only on the in-memory row, then formatted to
                        // a string and parsed again for the date control. For example, a stored
                        // 10:00 with UtcTimeset 120 is shown as 12:00, and the saves subtract the
                        // same 120.
                        drData["sys_callback_datetime"] = Convert.ToDateTime(drData["sys_callback_datetime"]).AddMinutes(intBiasToServer);
                        strDateTime = drData["sys_callback_datetime"].ToString();
                    }
                    dateCallback.DisplayModeFormat = Session["strculture"].ToString();
                }
                else
                {
                    strDateTime = drData["sys_callback_datetime"].ToString();
                }
                // An empty date string leaves the date control's value unchanged.
                if (strDateTime != "")
                {
                    dateCallback.Value = DateTime.Parse(strDateTime);
                }

                textNote.Text = drData["sys_callback_note"].ToString();
                textUser.Text = drData["sys_username"].ToString();
                sys_usernameH.Text = textUser.Text;
                // The reminder flag is compared as lower-cased text, so "True" and "true" both
                // check the box.
                if (drData["sys_EnableReminder"].ToString().ToLower() == "true")
                {
                    chkReminder.Checked = true;
                }
                else
                {
                    chkReminder.Checked = false;
                }
                // The stored interval has to equal one of the seconds values listed in InitCtrl to
                // be selected.
                ddIntvl.SelectedValue = drData["sys_ReminderInterval"].ToString();
            }
        }

    }

    /// <summary>
    /// The callback id saved in ViewState on the first request decides between update and insert.
    /// Nothing is saved if validation fails.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        string strId = ViewState["sys_callback_id"].ToString();

        if (!CheckInput()) return;

        if (strId != "")
        {
            UpdCallback(strId);
        }
        else
        {
            InsCallback();
        }
    }

    /// <summary>
    /// The note, user and date are checked; the interval is taken as the control supplies it.
    /// </summary>
    private bool CheckInput()
    {
        if (textNote.Text == "")
        {
            ShowMsg("You must specify a callback note.");
            return false;
        }

        if (textUser.Text == "")
        {
            ShowMsg("You must specify a user to remind.");
            return false;
        }

        // This type check makes sure the (DateTime) casts in UpdCallback and InsCallback succeed.
        if (!(dateCallback.Value is DateTime))
        {
            ShowMsg("You must specify a callback date.");
            return false;
        }

        return true;
    }

    private void UpdCallback(string strId)
    {
        DateTime dtCallback;
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {
            int intBiasToServer = 0;
            if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
            {
                intBiasToServer = Convert.ToInt32(Session["UtcTimeset"]);
            }
            dtCallback = (DateTime)dateCallback.Value;
            // Subtracting the bias undoes the display shift from LoadVal. For example, 12:00
            // entered with bias 120 is saved as 10:00.
            dtCallback = dtCallback.AddMinutes(-intBiasToServer);

        }
        else
        {
            dtCallback = (DateTime)dateCallback.Value;
        }

        // The hidden user field is passed, not textUser directly. A false result opens the message
        // dialog and keeps the page. A true result redirects back.
        bool blnRtn = ProblemDA.UpdCallback(strId, ViewState["sys_problem_id"].ToString()
            , dtCallback, textNote.Text, sys_usernameH.Text,chkReminder.Checked ,ddIntvl.SelectedValue);
        if (!blnRtn)
        {
            ShowMsg("Failed to save data.");
        }
        else
        {
            NavBack();
        }
    }

    private void InsCallback()
    {
        DateTime dtCallback;
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {
            int intBiasToServer = 0;
            if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
            {
                intBiasToServer = Convert.ToInt32(Session["UtcTimeset"]);
            }
            dtCallback = (DateTime)dateCallback.Value;
            // The same bias reversal as in UpdCallback. The insert gets no callback id, only the
            // problem id from ViewState.
            dtCallback = dtCallback.AddMinutes(-intBiasToServer);

        }
        else
        {
            dtCallback = (DateTime)dateCallback.Value;
        }
        bool blnRtn = ProblemDA.InsCallback(ViewState["sys_problem_id"].ToString()
            , dtCallback, textNote.Text, sys_usernameH.Text,chkReminder.Checked,ddIntvl.SelectedValue);
        if (!blnRtn)
        {
            ShowMsg("Failed to save data.");
        }
        else
        {
            NavBack();
        }
    }

    /// <summary>
    /// This only makes the dialog visible and centered; callers must return or stop after calling
    /// it.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;

        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    private string GetBackUrl()
    {
        string strBackUrl;
        // A back URL stored in the session takes priority. Otherwise the list page URL is built
        // from the ViewState ids, which are concatenated as they are.
        if (Session["CallbackBack"] != null)
        {
            strBackUrl = Session["CallbackBack"].ToString();
        }
        else
        {
            strBackUrl = "ProblemCallback.aspx?sys_problem_id=" + ViewState["sys_problem_id"]
                + "&sys_username=" + ViewState["sys_username"];
        }

        return strBackUrl;
    }

    /// <summary>
    /// Called only after a successful save. Response.Redirect sends the browser to the same URL
    /// that hlBack shows.
    /// </summary>
    private void NavBack()
    {
        Response.Redirect(GetBackUrl());
    }


    #endregion

}
