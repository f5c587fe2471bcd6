/*
 * Shows a form for adding or editing one callback attached to a request. The request comes from
 * the sys_request_id query value, and an optional sys_callback_id selects an existing callback. On
 * first load the query values go into ViewState, the interval list is filled, and LoadVal either
 * fills in defaults or reads the stored row through RequestDA. When the applocaltime setting is
 * on, the session's minute offset is added when a time is shown and subtracted before saving, so
 * the stored time stays unshifted. Saving validates the fields, then inserts or updates depending
 * on whether a callback id exists. It redirects back on success and shows a message dialog on
 * failure.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;

public partial class Analyst_ReqCallbackInfo : System.Web.UI.Page
{
    /// <summary>
    /// The login check runs on every request. The form is built only on the first load, because on
    /// postbacks the controls and ViewState keys restore themselves.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void InitCtrl()
    {
        // ViewState keeps the query values across postbacks. An empty callback id later means add
        // mode, and a non-empty one means edit mode.
        this.ViewState["sys_callback_id"] = LayUtil.GetQueryString(Request, "sys_callback_id");
        this.ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        this.ViewState["sys_username"] = LayUtil.GetQueryString(Request, "sys_username");
        // Without a request id there is nothing to attach a callback to, so the response is ended
        // before any control is set up.
        if (this.ViewState["sys_request_id"].ToString() == "")
        {
            Response.End();
            return;
        }

        // The message dialog stays hidden until ShowMsg opens it.
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        lbReq.Text = Application["apprequestterm"].ToString() + " ID";

        DropDownItem ddItem;
        // Each item value is the label's length in seconds, for example "1 hour" is 3600. The
        // selected value is passed to RequestDA as a string on save.
        ddItem = new DropDownItem("0 minutes", "0");
        ddIntvl.Items.Add(ddItem);
        ddItem = new DropDownItem("5 minutes", "300");
        ddIntvl.Items.Add(ddItem);
        ddItem = new DropDownItem("10 minutes", "600");
        ddIntvl.Items.Add(ddItem);
        ddItem = new DropDownItem("15 minutes", "900");
        ddIntvl.Items.Add(ddItem);
        ddItem = new DropDownItem("30 minutes", "1800");
        ddIntvl.Items.Add(ddItem);
        ddItem = new DropDownItem("1 hour", "3600");
        ddIntvl.Items.Add(ddItem);
        ddItem = new DropDownItem("2 hours", "7200");
        ddIntvl.Items.Add(ddItem);
        ddItem = new DropDownItem("4 hours", "14400");
        ddIntvl.Items.Add(ddItem);
        ddItem = new DropDownItem("8 hours", "28800");
        ddIntvl.Items.Add(ddItem);
        ddItem = new DropDownItem("0.5 days", "43200");
        ddIntvl.Items.Add(ddItem);
        ddItem = new DropDownItem("1 day", "86400");
        ddIntvl.Items.Add(ddItem);
        ddItem = new DropDownItem("2 days", "172800");
        ddIntvl.Items.Add(ddItem);
        ddIntvl.SelectedItemIndex = 0;

        textNote.Style["overflow"] = "auto";

        // LoadVal can replace the selection at index 0 with 300 for a new callback or with the
        // stored interval.
        LoadVal();
        hlBack.NavigateUrl = GetBackUrl();

        LayUtil.SetFont(form1, Application);
    }

    private void LoadVal()
    {
        string strId = this.ViewState["sys_callback_id"].ToString();

        int utc;

        if (strId == "")
        {
            lbTTL.Text = "Add New Callback";
            textID.Text = "(New)";
            textReqID.Text = this.ViewState["sys_request_id"].ToString();
            // With local time on, the default date is now shifted by the session offset in
            // minutes. For example, UtcTimeset "+60" gives now plus 60 minutes, while "+0" leaves
            // the offset at 0.
            if (SysDA.GetSettingValue("applocaltime", Application) == "true")
            {
                utc = 0;
                if ((Convert.ToString(Session["UtcTimeset"]) != "+0") && (Session["UtcTimeset"] != "") && (Session["UtcTimeset"] != null))
                {
                    utc = Convert.ToInt32(Session["UtcTimeset"]);
                }

                dateCallback.Value = DateTime.Now.AddMinutes(utc);

                dateCallback.DisplayModeFormat = (Session["strculture"].ToString());
            }
            else
            {
                dateCallback.Value = DateTime.Now;
            }
            textUser.Text = Session["User"].ToString();
            // The hidden field mirrors the user box, and both save paths read the user from the
            // hidden field rather than from textUser.
            sys_usernameH.Text = textUser.Text;
            chkReminder.Checked = true;
            // A new callback starts with the reminder on and the 300-second interval, which is the
            // "5 minutes" item.
            ddIntvl.SelectedValue = "300";
        }
        else
        {
            lbTTL.Text = "Edit Callback";
            textID.Text = strId;
            textReqID.Text = this.ViewState["sys_request_id"].ToString();
           
            DataSet ds;
            ds = RequestDA.GetCallbackById(strId);
            // Each nested check guards against a missing result, table or row. If any of them is
            // absent, the fields keep their blank values, although the title still reads "Edit
            // Callback".
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr;
                        dr = ds.Tables[0].Rows[0];

                        string callbackDate = "";

                        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                        {
                            if (strId != "")
                            {
                                utc = 0;
                                if ((Convert.ToString(Session["UtcTimeset"]) != "+0") && (Session["UtcTimeset"] != "") && (Session["UtcTimeset"] != null))
                                {
                                    utc = Convert.ToInt32(Session["UtcTimeset"]);
                                }

                                // The stored time is shifted and written back into the row, then
                                // turned into a string that is parsed again below. For example, a
                                // stored 09:00 with offset 60 is shown as 10:00.
                                dr["sys_callback_datetime"] = (Convert.ToDateTime(dr["sys_callback_datetime"]).AddMinutes(utc));
                                callbackDate = dr["sys_callback_datetime"].ToString();
                            }


                            dateCallback.DisplayModeFormat = (Session["strculture"].ToString());
                        }
                        else
                        {
                            callbackDate = dr["sys_callback_datetime"].ToString();
                        }

                        // The date control is set only when a date string was produced. Otherwise
                        // it keeps whatever value it had.
                        if (callbackDate != "")
                        {
                            dateCallback.Value = DateTime.Parse(callbackDate);
                        }
                        textNote.Text = dr["sys_callback_note"].ToString();
                        textUser.Text = dr["sys_username"].ToString();
                        sys_usernameH.Text = textUser.Text;

                        string reminderEnableStatus=dr["sys_EnableReminder"].ToString();
                        // The comparison ignores case, so "True" or "true" checks the box. Any
                        // other value clears it, including a DBNull, whose string form is empty.
                        if (dr["sys_EnableReminder"].ToString().ToLower()=="true")
                        {
                            chkReminder.Checked = true; 
                        }
                        else
                        {
                            chkReminder.Checked = false;
                        } 
                        ddIntvl.SelectedValue = dr["sys_ReminderInterval"].ToString();
                    }
                }
            }
        }
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // A non-empty id from ViewState leads to an update, and an empty one leads to an insert.
        // Both happen only after validation passes.
        string strId = this.ViewState["sys_callback_id"].ToString();

        if (!CheckInput())
        {
            return;
        }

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
    /// The checks run in order and stop at the first failure, so only one message is shown at a
    /// time.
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
        if (dateCallback.Value == null)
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
            int utc = 0;
            if ((Convert.ToString(Session["UtcTimeset"]) != "+0") && (Session["UtcTimeset"] != "") && (Session["UtcTimeset"] != null))
            {
                utc = Convert.ToInt32(Session["UtcTimeset"]);
            }

            dtCallback = (DateTime)dateCallback.Value;
            // Subtracting the offset undoes the shift added when the form was loaded. For example,
            // a displayed 10:00 with offset 60 is saved as 09:00.
            dtCallback = dtCallback.AddMinutes(-utc);
        }
        else
        {
            dtCallback = (DateTime)dateCallback.Value;
        }

        // On failure the page stays as it is with the entered values and shows the dialog. Only a
        // successful save redirects.
        if (!RequestDA.UpdCallback(strId, this.ViewState["sys_request_id"].ToString(),
            dtCallback, textNote.Text, sys_usernameH.Text, chkReminder.Checked, ddIntvl.SelectedValue))
        {
            ShowMsg("Failed to save data.");
            return;
        }

        NavBack();
    }

    private void InsCallback()
    {
        DateTime dtCallback;
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {
            int utc = 0;
            if ((Convert.ToString(Session["UtcTimeset"]) != "+0") && (Session["UtcTimeset"] != "") && (Session["UtcTimeset"] != null))
            {
                utc = Convert.ToInt32(Session["UtcTimeset"]);
            }

            dtCallback = (DateTime)dateCallback.Value;
            // This is the same reversal of the display offset as in UpdCallback, so inserted times
            // are stored unshifted as well.
            dtCallback = dtCallback.AddMinutes(-utc);
        }
        else
        {
            dtCallback = (DateTime)dateCallback.Value;
        }

        // These are the same fields as the update except the callback id, since the record does
        // not exist yet.
        if (!RequestDA.InsCallback(this.ViewState["sys_request_id"].ToString(),
            dtCallback, textNote.Text, sys_usernameH.Text, chkReminder.Checked, ddIntvl.SelectedValue))
        {
            ShowMsg("Failed to save data.");
            return;
        }

        NavBack();
    }

    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;

        // Setting the window state to Normal reveals the hidden dialog. It opens centred and does
        // not follow the page when it scrolls.
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    private string GetBackUrl()
    {
        string urlBack;
        // A return URL stored in the session takes precedence over the default callback list page.
        // That default page is built from the request id and user name in ViewState.
        if (Session["CallbackBack"] != null)
        {
            urlBack = Session["CallbackBack"].ToString();
        }
        else
        {
            urlBack = "ReqCallback.aspx?sys_request_id=" + this.ViewState["sys_request_id"] + "&sys_username=" + this.ViewState["sys_username"];
        }
        return urlBack;
    }

    private void NavBack()
    {
        // Response.Redirect ends the current response, so nothing runs after a successful save.
        Response.Redirect(GetBackUrl());
    }
}
