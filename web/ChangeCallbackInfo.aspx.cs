/*
 * Adds or edits one callback reminder tied to a change. Page_Load checks the login and, on the
 * first load only, ends the response unless apprpclevel is on. InitCtrl then requires
 * sys_change_id and fills the interval list, and LoadVal fills the form in add or edit mode
 * depending on whether sys_callback_id is empty. When applocaltime is on, the session offset in
 * minutes is added to dates for display and subtracted again in UpdCallback and InsCallback.
 * Saving validates the form, writes through ChangeDA and on success redirects to GetBackUrl.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Web;
using System.Web.Mail;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.Win32;
using System.Net.Mail;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;


public partial class ChangeCallbackInfo : System.Web.UI.Page
{
	protected void Page_Load(object sender, EventArgs e)
	{
		LayUtil.CheckLoginUser(Session, Response);
		if (!IsPostBack)
		{
			string strAppLevel = SysDA.GetSettingValue("apprpclevel", Application);
			if (strAppLevel != "true")
			{
				Response.End() ;
				return ;
			}
			InitCtrl();
		}
    }

    private void InitCtrl()
    {
		ViewState["sys_callback_id"] = LayUtil.GetQueryString(Request, "sys_callback_id");
		ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
		ViewState["sys_username"] = LayUtil.GetQueryString(Request, "sys_username");

        if (ViewState["sys_change_id"].ToString() == "")
        {
            Response.End();
            return;
        }

        dialogMsg.WindowState = DialogWindowState.Hidden;

		lbChangeID.Text = "Change ID";

		// Item values are in seconds, e.g. "2 hours" is 7200 = 2 × 3600, and a stored
		// sys_ReminderInterval must equal one of these values to be selected.
		Infragistics.Web.UI.ListControls.DropDownItem item;
		item = new Infragistics.Web.UI.ListControls.DropDownItem("0 minutes", "0");
		ddIntvl.Items.Add(item);
		item = new Infragistics.Web.UI.ListControls.DropDownItem("5 minutes", "300");
		ddIntvl.Items.Add(item);
		item = new Infragistics.Web.UI.ListControls.DropDownItem("10 minutes", "600");
		ddIntvl.Items.Add(item);
		item = new Infragistics.Web.UI.ListControls.DropDownItem("15 minutes", "900");
		ddIntvl.Items.Add(item);
		item = new Infragistics.Web.UI.ListControls.DropDownItem("30 minutes", "1800");
		ddIntvl.Items.Add(item);
		item = new Infragistics.Web.UI.ListControls.DropDownItem("1 hour", "3600");
		ddIntvl.Items.Add(item);
		item = new Infragistics.Web.UI.ListControls.DropDownItem("2 hours", "7200");
		ddIntvl.Items.Add(item);
		item = new Infragistics.Web.UI.ListControls.DropDownItem("4 hours", "14400");
		ddIntvl.Items.Add(item);
		item = new Infragistics.Web.UI.ListControls.DropDownItem("8 hours", "28800");
		ddIntvl.Items.Add(item);
		item = new Infragistics.Web.UI.ListControls.DropDownItem("0.5 days", "43200");
		ddIntvl.Items.Add(item);
		item = new Infragistics.Web.UI.ListControls.DropDownItem("1 day", "86400");
		ddIntvl.Items.Add(item);
		item = new Infragistics.Web.UI.ListControls.DropDownItem("2 days", "172800");
		ddIntvl.Items.Add(item);
		ddIntvl.SelectedItemIndex = 0;

        LoadVal();
        hlBack.NavigateUrl = GetBackUrl();
        LayUtil.SetFont(form1, Application);
    }

    private void LoadVal()
    {
        int iUTCOffset;
		string strId = ViewState["sys_callback_id"].ToString();
        if (strId == "")
        {
			lbTTL.Text = "Add New Callback";
			textID.Text = "(New)";
			textChangeID.Text = ViewState["sys_change_id"].ToString();

			if (SysDA.GetSettingValue("applocaltime", Application) == "true")
			{
				iUTCOffset = 0;
				// The offset stays 0 when UtcTimeset is "+0", empty or missing; e.g. "+60" gives
				// 60, so a server time of 10:00 shows as 11:00.
				if ((Convert.ToString(Session["UtcTimeset"]) != "+0") && (Session["UtcTimeset"] != "") && (Session["UtcTimeset"] != null))
				{
				   iUTCOffset = Convert.ToInt32(Session["UtcTimeset"]);
				}
				dateCallback.Value = DateTime.Now.AddMinutes(iUTCOffset);
				// The date display follows the session culture string only in local-time mode.
				dateCallback.DisplayModeFormat = Session["strculture"].ToString();
			}
			else
			{
				dateCallback.Value = DateTime.Now;
			}
			// sys_usernameH mirrors the user, and it is the value the save methods send, not
			// textUser.
			textUser.Text = Session["User"].ToString();
			sys_usernameH.Text = textUser.Text;
			chkReminder.Checked = true;
			// New callbacks default to the reminder being on, with the 300-second (5 minutes)
			// interval.
			ddIntvl.SelectedValue = "300";
        }
        else
        {
			lbTTL.Text = "Edit Callback";
			textID.Text = strId;
			textChangeID.Text = ViewState["sys_change_id"].ToString();
        	DataSet ds = RequestDA.GetCallbackById(strId);
			if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
			{ 
				DataRow dr = ds.Tables[0].Rows[0];
				string strDateTime = "";
				if (SysDA.GetSettingValue("applocaltime", Application) == "true")
				{
					if (strId != "")
					{
						iUTCOffset = 0;
						if ((Convert.ToString(Session["UtcTimeset"]) != "+0") && (Session["UtcTimeset"] != "") && (Session["UtcTimeset"] != null))
						{
						   iUTCOffset = Convert.ToInt32(Session["UtcTimeset"]);
						}
						// The shifted time is written back into the row and read out as text, then
						// parsed again below, so both the formatting and the parse use the current
						// culture.
						dr["sys_callback_datetime"] = Convert.ToDateTime(dr["sys_callback_datetime"]).AddMinutes(iUTCOffset);
						strDateTime = dr["sys_callback_datetime"].ToString();
					}
					dateCallback.DisplayModeFormat = Session["strculture"].ToString();
				}
				else
				{
					strDateTime = dr["sys_callback_datetime"].ToString();
				}
				// An empty value, such as a database null, skips parsing and leaves the date
				// control as it was.
				if (strDateTime != "")
				{
					dateCallback.Value = DateTime.Parse(strDateTime);
				}

				textNote.Text = dr["sys_callback_note"].ToString();
				textUser.Text = dr["sys_username"].ToString();
	            sys_usernameH.Text = textUser.Text;
				string strFlag = dr["sys_EnableReminder"].ToString();
				// Any flag text other than "true", in any case, unchecks the reminder.
				if (dr["sys_EnableReminder"].ToString().ToLower() == "true")
					chkReminder.Checked = true;
				else
					chkReminder.Checked = false;
				ddIntvl.SelectedValue = dr["sys_ReminderInterval"].ToString();
			}
        }
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
    	string strId = ViewState["sys_callback_id"].ToString();

		// Validation runs first; whether sys_callback_id is present then decides between update
		// and insert.
		if (!CheckInput())
			return;

        if (strId != "")
        {
            UpdCallback(strId);
        }
        else
        {
            InsCallback();
        }
    }

    private bool CheckInput()
    {
        // The checks stop at the first missing field, so only one message shows at a time.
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

		// This test guards the (DateTime) casts in UpdCallback and InsCallback, which would throw
		// on any other value.
		if (!(dateCallback.Value is DateTime))
		{
			ShowMsg("You must specify a callback date.");
			return false;
		}

        return true;
    }

	private void UpdCallback(string strId)
	{
		DateTime dtDate;
		if (SysDA.GetSettingValue("applocaltime", Application) == "true")
		{
			int iUTCOffset = 0;
			if ((Convert.ToString(Session["UtcTimeset"]) != "+0") && (Session["UtcTimeset"] != "") && (Session["UtcTimeset"] != null))
			{
			   iUTCOffset = Convert.ToInt32(Session["UtcTimeset"]);
			}
			dtDate = (DateTime)dateCallback.Value;
			// Reverses the display shift: with an offset of 60, a chosen 11:00 is saved as 10:00.
			dtDate = dtDate.AddMinutes(-iUTCOffset);
		}
		else
		{
			dtDate = (DateTime)dateCallback.Value;
		}

		// On failure the form stays open with the message dialog; on success NavBack redirects
		// away.
		if (!ChangeDA.UpdCallback(strId, ViewState["sys_change_id"].ToString(), dtDate, textNote.Text, sys_usernameH.Text,chkReminder.Checked, ddIntvl.SelectedValue))
    	{
      		ShowMsg("Failed to save data.");
   		}
    	else
        	NavBack();
  	}

	private void InsCallback()
	{
		DateTime dtDate;
		if (SysDA.GetSettingValue("applocaltime", Application) == "true")
		{
			int iUTCOffset = 0;
			if ((Convert.ToString(Session["UtcTimeset"]) != "+0") && (Session["UtcTimeset"] != "") && (Session["UtcTimeset"] != null))
			{
			   iUTCOffset = Convert.ToInt32(Session["UtcTimeset"]);
			}
			dtDate = (DateTime)dateCallback.Value;
			dtDate = dtDate.AddMinutes(-iUTCOffset);
		}
		else
		{
			dtDate = (DateTime)dateCallback.Value;
		}

		// Uses the same date conversion as UpdCallback, and the change ID from ViewState ties the
		// new callback to its change.
		if (!ChangeDA.InsCallback(ViewState["sys_change_id"].ToString(), dtDate, textNote.Text, sys_usernameH.Text,chkReminder.Checked, ddIntvl.SelectedValue))
		{
			ShowMsg("Failed to save data.");
		}
		else
			NavBack(); 
	}

    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        // Shows the message in a centered dialog that does not follow scrolling.
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
		dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }

    private string GetBackUrl()
    {
    	string strUrl ;
    	// A back URL left in Session["CallbackBack"] by a list page such as Analyst_ReqCallback
    	// takes precedence; otherwise the link returns to ChangeCallback.aspx with the change and
    	// user IDs.
    	if (Session["CallbackBack"] != null)
        {
            strUrl = Session["CallbackBack"].ToString();
        }
        else
        {
            strUrl = "ChangeCallback.aspx?"
                   + "sys_change_id=" + ViewState["sys_change_id"]
                   + "&sys_username=" + ViewState["sys_username"];
        }

        return strUrl ;
    }

    private void NavBack()
    {
        // Response.Redirect ends this response, so nothing after a successful save call runs.
        Response.Redirect(GetBackUrl());
    }
}
