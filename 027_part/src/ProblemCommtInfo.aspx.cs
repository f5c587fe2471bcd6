/*
 * Backs a web page that edits a comment on a problem record, creates a new one, or turns an
 * incoming mail into one, and then saves it and sends notification mail. Page_Load runs InitCtrl
 * on the first request only. InitCtrl keeps the query-string ids in ViewState, fills the form from
 * the stored comment, from the mail or from defaults, and shows the notification controls that the
 * settings allow. imgSave_Click later reads those ViewState ids and the hidden fields
 * (sys_problem_idH, sys_userH, sys_usergroupH) instead of the query string. It writes the comment,
 * mails the assigned user, the end user and any extra recipients, moves mail attachments when
 * needed, and redirects back.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class ProblemCommtInfo : System.Web.UI.Page
{
	/// <summary>
	/// Runs for every request, but the form is filled only on the first one, so the user's edits
	/// survive the postback that triggers imgSave_Click.
	/// </summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		LayUtil.CheckLoginUser(Session, Response);

		if (!IsPostBack)
		{
			// The page ends the response with no content unless the "apprpclevel" setting is
			// exactly "true".
			string strAllowRPC = SysDA.GetSettingValue("apprpclevel", Application);
			if (strAllowRPC != "true") { Response.End(); return; }

			// InitCtrl must run before the date checks below, because it is what puts
			// sys_comment_id into ViewState.
			InitCtrl();

			// Set date based on system setting
			if ((ViewState["sys_comment_id"] as string == "") && (SysDA.GetSettingValue("applocaltime", Application) == "true"))
			{
				// A new comment with local time enabled gets the server time shifted by the
				// session offset in minutes. For example, a UtcTimeset of "+60" converts to 60 and
				// moves the time forward one hour.
				DateTime LocalTime = DateTime.Now;
                LocalTime = LocalTime.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                // Session["strculture"] is passed as a DateTime format string, so it must be set
                // for every logged-in session or ToString() throws on null.
                string strLocalTime = LocalTime.ToString(Session["strculture"].ToString());
				textDate.Text = strLocalTime; 
			}

			// With local time off, a new comment shows the plain server time in its default
			// format.
			if ((ViewState["sys_comment_id"] as string == "") && (SysDA.GetSettingValue("applocaltime", Application) == "false"))
				textDate.Text = System.DateTime.Now.ToString();
		}
	}

	/// <summary>
	/// Fills every control on first load. An existing comment, a source mail or the current user
	/// supplies the values, and each setting decides which notification controls are shown.
	/// </summary>
	private void InitCtrl()
	{
		// The message dialog starts hidden. Only ShowMsg makes it visible.
		dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

		// These ViewState values are the page's memory of its query string. imgSave_Click and the
		// back and redirect links depend on them after postback.
		ViewState["sys_comment_id"] = LayUtil.GetQueryString(Request, "sys_comment_id");
		ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
		ViewState["sys_mail_id"] = LayUtil.GetQueryString(Request, "sys_mail_id");
		ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");
		ViewState["from"] = LayUtil.GetQueryString(Request, "from");
		ViewState["field"] = LayUtil.GetQueryString(Request, "field");

		// The back link follows the same priority that imgSave_Click uses when redirecting: first
		// the problem page, then the inline back URL in the session, then the source mail, and
		// last the comment list.
		if (ViewState["from"].ToString() == "problem")
            hlBack.NavigateUrl = "ProblemInfo.aspx?field=" + ViewState["field"] + "&sys_problem_id=" + ViewState["sys_problem_id"];
		else if (ViewState["inline"].ToString() != "")
			hlBack.NavigateUrl = Session["ButtonBack"].ToString();
		else if (ViewState["sys_mail_id"].ToString() != "")
			hlBack.NavigateUrl = "InMailInfo.aspx?sys_mail_id=" + ViewState["sys_mail_id"].ToString();
		else
			hlBack.NavigateUrl = "ProblemComment.aspx?sys_problem_id=" + ViewState["sys_problem_id"] + "&sys_username=" + ViewState["sys_username"];

		// Gives each upload dialog of the editor the same file size limit.
		htmlComment.DocumentManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
		htmlComment.MediaManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
		htmlComment.ImageManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
		htmlComment.FlashManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
		htmlComment.SilverlightManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
		htmlComment.TemplateManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;

		// Turns relative URLs in the editor content into absolute ones, so the links in the saved
		// HTML can work outside this page.
		htmlComment.EnableFilter(Telerik.Web.UI.EditorFilters.MakeUrlsAbsolute);

		lbTTL.Text = "Edit " + Application["appcommentterm"];

		lbProblemId.Text = "Problem ID";
		lbComment.Text = Application["appcommentterm"].ToString();
		lbAuthor.Text = Application["appuserterm"].ToString() + " Author";
		imgSelUser.ToolTip = imgSelUser.AlternateText = "Select " + Application["appuserterm"];
		imgSelGrp.ToolTip = imgSelGrp.AlternateText = "Select " + Application["appuserterm"] + " Group";
		lbResGrp.Text = "Restrict To " + Application["appuserterm"] + " Group";
		// The hidden field sys_problem_idH, not the visible textbox, is what imgSave_Click uses as
		// the problem id.
		textProblemId.Text = ViewState["sys_problem_id"].ToString();
		sys_problem_idH.Text = textProblemId.Text;

		String strId = ViewState["sys_comment_id"].ToString();
		// Loads the current user's record. Its sys_comment_edit flag is read below to lock editing
		// of existing comments.
		DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
		LayUtil.SetHtmlEditorPath(Page, htmlComment);

		// A numeric comment id means an existing comment is being edited. Otherwise the page
		// starts from a mail or from defaults.
		if (LayUtil.IsNumeric(strId))
		{
			DataSet dsComment = RequestDA.GetCommentById(strId);
			if (dsComment != null && dsComment.Tables.Count > 0 && dsComment.Tables[0].Rows.Count > 0)
			{
				DataRow drComment = dsComment.Tables[0].Rows[0];
				if (SysDA.GetSettingValue("applocaltime", Application) == "true")
				{
					int iTimeSet = 0;
					// An offset of "+0" or an empty offset leaves iTimeSet at 0. Any other value
					// is converted to minutes and added to the stored date.
					if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Convert.ToString(Session["UtcTimeset"]) != "")
						iTimeSet = Convert.ToInt32(Session["UtcTimeset"]);
					if (drComment["sys_commentdate"].ToString() != "")
					{
                        DateTime LocalTime = Convert.ToDateTime(drComment["sys_commentdate"]).AddMinutes(iTimeSet);
                        string strLocalTime = LocalTime.ToString(Session["strculture"].ToString());
						textDate.Text = strLocalTime;
					}
				}
				else
					textDate.Text = drComment["sys_commentdate"].ToString();
				textSubject.Text = drComment["sys_commentsubject"].ToString();
				htmlComment.Content = drComment["sys_comment"].ToString();
				textAuthor.Text = drComment["sys_comment_user"].ToString();
				// The hidden user and group fields copy the visible values, because the save
				// handler reads the hidden ones.
				textResGrp.Text = drComment["sys_analgroup"].ToString();
				sys_userH.Text = textAuthor.Text;
				sys_usergroupH.Text = textResGrp.Text;

				if (dsComment != null && dsComment.Tables.Count > 0)
				{
					rlbUserNotification.DataSource = dsComment;

					foreach (DataRow dataRow in dsComment.Tables[0].Rows)
					{
						string[] arrAdditionalEmail = Convert.ToString(dataRow["sys_additionalEmail"]).Split(new char[] { ',' });

						foreach (string sAdditionalEmail in arrAdditionalEmail)
						{
							rlbUserNotification.Items.Add(new Telerik.Web.UI.RadListBoxItem(sAdditionalEmail, sAdditionalEmail == "" ? "" : "E" + sAdditionalEmail));
						}
					}
				}
			}

			// If the user's sys_comment_edit flag is "0", the subject becomes read-only, the
			// editor shows a preview only, and the user and group pickers are hidden. This applies
			// only to existing comments.
			if (ds.Tables[0].Rows[0]["sys_comment_edit"].ToString() == "0")
			{
				textSubject.ReadOnly = true;
				htmlComment.EditModes = Telerik.Web.UI.EditModes.Preview;
				htmlComment.ToolbarMode = Telerik.Web.UI.EditorToolbarMode.Floating;
				imgSelUser.Visible = false;
				imgSelGrp.Visible = false;
			}

			// Marks the opened comment as read by the current user.
			RequestDA.SetCommentRead(strId, Session["User"].ToString());
		}
		else
		{
			string strmailid = ViewState["sys_mail_id"].ToString();
			if (LayUtil.IsNumeric(strmailid))
			{
				DataSet dsMailIn = MailDA.LoadMailInById(strmailid);
				if (dsMailIn != null && dsMailIn.Tables.Count > 0 && dsMailIn.Tables[0].Rows.Count > 0)
				{
					DataRow drMailIn = dsMailIn.Tables[0].Rows[0];

                    // The problem id comes from the text of the mail subject rather than from the
                    // query string.
                    string strProblemId = MailDA.GetIdFrmText(drMailIn["sys_mail_subject"].ToString(), "Problem", "p");
                    textProblemId.Text = strProblemId;
					sys_problem_idH.Text = textProblemId.Text;
					textDate.Text = drMailIn["sys_mail_date"].ToString();
					textSubject.Text = drMailIn["sys_mail_subject"].ToString();
					// Plain-text mail bodies have their line breaks turned into <br /> tags.
					// "\r\n" is replaced first so that it becomes one tag, not two. For example,
					// "a\r\nb" becomes "a<br />b".
					if (drMailIn["sys_mail_html"].ToString() == "false")
						htmlComment.Content = drMailIn["sys_mail_body"].ToString().Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
					else
						htmlComment.Content = drMailIn["sys_mail_body"].ToString();

					// The author is set only when the sender's address matches a known user.
					// Otherwise the author stays empty.
					DataSet dsUser = UserDA.GetUserInfoByEmail(drMailIn["sys_mail_fromemail"].ToString());
					if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
					{
						textAuthor.Text = dsUser.Tables[0].Rows[0]["sys_username"].ToString();
						sys_userH.Text = textAuthor.Text;
					}
				}
			}
			else
			{
                // A brand-new comment starts with the subject "Problem <id>" and the current user
                // as author.
                textSubject.Text = "Problem " + ViewState["sys_problem_id"];
				htmlComment.Content = "";
				textAuthor.Text = Session["User"].ToString();
				sys_userH.Text = textAuthor.Text;
				sys_usergroupH.Text = textResGrp.Text;
				sys_problem_idH.Text = textProblemId.Text;
			}
		}

		lbSelUser.Text = "Select " + Application["appuserterm"];
		lbSelEUser.Text = "Select " + Application["appenduserterm"];

		// Every notification control is hidden first. Each of the three settings below then shows
		// only its own controls.
		rlbUserNotification.Visible = false;
		lbUserNotification.Visible = false;
		hlSelUser.Visible = false;
		lbSelUser.Visible = false;
		hlSelEUser.Visible = false;
		lbSelEUser.Visible = false;
		tbFreeInputEmail.Visible = false;
		imgAddFreeInputEmail.Visible = false;
		lbFreeInputEmail.Visible = false;

		if ((SysDA.GetSettingValue("appemailproblemadditionaluserusercomment", Application) == "true") || (SysDA.GetSettingValue("appemailproblemadditionalenduserusercomment", Application) == "true") || (SysDA.GetSettingValue("appemailproblemadditionalexternalusercomment", Application) == "true"))
		{
			rlbUserNotification.Visible = true;
			lbUserNotification.Visible = true;

			if (SysDA.GetSettingValue("appemailproblemadditionaluserusercomment", Application) == "true")
			{
				hlSelUser.ToolTip = "Select additonal " + Application["appuserterm"] + "s to notify";
				string strsysSiteId = "";
				// The problem's site id is handed to the user picker. It stays empty when the
				// problem id is not numeric or no problem row is found.
				if (LayUtil.IsNumeric(sys_problem_idH.Text))
				{
					DataSet dsProblem = ProblemDA.GetProblemById(sys_problem_idH.Text);
					if (dsProblem != null && dsProblem.Tables.Count > 0 && dsProblem.Tables[0].Rows.Count > 0)
					{
						DataRow drProblem = dsProblem.Tables[0].Rows[0];
						strsysSiteId = drProblem["sys_siteid"].ToString();
					}
				}
				// The client-side picker receives the list box's ClientID so that it can add the
				// chosen users straight into rlbUserNotification.
				hlSelUser.NavigateUrl = "javascript:selectuser('" + rlbUserNotification.ClientID + "','additionaluser','" + strsysSiteId + "');";
				hlSelUser.Visible = true;
				lbSelUser.Visible = true;
			}

			if (SysDA.GetSettingValue("appemailproblemadditionalenduserusercomment", Application) == "true")
			{
				hlSelEUser.ToolTip = "Select additonal " + Application["appenduserterm"] + "s to notify";
				hlSelEUser.NavigateUrl = "javascript:selectenduser('" + rlbUserNotification.ClientID + "','','','additionaleuser');";
				hlSelEUser.Visible = true;
				lbSelEUser.Visible = true;
			}

			if (SysDA.GetSettingValue("appemailproblemadditionalexternalusercomment", Application) == "true")
			{
				tbFreeInputEmail.ToolTip = "Input email address to notify";
				imgAddFreeInputEmail.ToolTip = "Input email address to notify";
				tbFreeInputEmail.Visible = true;
				imgAddFreeInputEmail.Visible = true;
				lbFreeInputEmail.Visible = true;
			}
		}

		LayUtil.SetFont(form1, Application);
	}

	/// <summary>
	/// Saves the comment, sends every enabled notification, and then redirects. A problem id that
	/// cannot be found stops the save and shows a message instead.
	/// </summary>
	protected void imgSave_Click(object sender, ImageClickEventArgs e)
	{
		DataSet dsProblem = ProblemDA.GetProblemById(sys_problem_idH.Text);
		
		if (dsProblem == null || dsProblem.Tables.Count <= 0 || dsProblem.Tables[0].Rows.Count <= 0)
		{
			ShowMsg("Problem id is not correct!");
			return;
		}
		DataRow drProblem = dsProblem.Tables[0].Rows[0];

		string strCommentId = ViewState["sys_comment_id"].ToString();
		string strMailId = ViewState["sys_mail_id"].ToString();
		string strUserNotification = "";
		foreach (Telerik.Web.UI.RadListBoxItem s in rlbUserNotification.Items)
		{
			string strVal = s.Value;
			if (strVal != "")
				if ((strVal[0] == 'e') || (strVal[0] == 'u') ||
					(strVal[0] == 'E') || (strVal[0] == 'U'))
				{
					strUserNotification += s.Value.Substring(1) + ",";
				}
				else
				{
					strUserNotification += strVal + ",";
				}
		}

		// A numeric comment id updates the existing comment. Otherwise a new comment is inserted,
		// and its id replaces strCommentId for the mail commands that follow.
		if (LayUtil.IsNumeric(strCommentId))
		{
			ProblemDA.UpdComment(strCommentId, sys_problem_idH.Text, System.DateTime.Now, textSubject.Text,htmlComment.Content,
				 sys_userH.Text, sys_usergroupH.Text, strUserNotification);
		}
		else
		{
			strCommentId = ProblemDA.InsComment(sys_problem_idH.Text, System.DateTime.Now, textSubject.Text, htmlComment.Content,
				sys_userH.Text, sys_usergroupH.Text,strUserNotification);

			RequestDA.InsCommentRead(strCommentId, Session["User"].ToString());//Let current user not be in New Comment grid if he update this comment
		}

		string strId = sys_problem_idH.Text;

		//Send mail to assigned user if another user added the comment
		if ((SysDA.GetSettingValue("appemailproblemuserendusercomment", Application) == "true") &&
				 (drProblem["sys_assignedto"].ToString() != "") && (drProblem["sys_assignedto"].ToString() != Session["User"].ToString()))
		{
			DataSet ds = UserDA.GetUserInfo(drProblem["sys_assignedto"].ToString());
			if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
			{
				string strEmail = ds.Tables[0].Rows[0]["sys_email"].ToString();
				if (strEmail != "")
				{
					LayUtil.SendOutEmail(Application, "commentproblem_add_notify_enduser", strEmail, drProblem["sys_assignedto"].ToString(),
						"", "problem", sys_problem_idH.Text, "", ProblemDA.GetProblemCommentsMailCmd(strCommentId));
				}
			}
		}

		//Send Email to problem enduser if notify checked
		if ((SysDA.GetSettingValue("appemailproblemenduserusercomment", Application) == "true") &&
			(sys_eusernameH.Text == "") && dsProblem != null && dsProblem.Tables.Count > 0 && dsProblem.Tables[0].Rows.Count > 0)
		{
			DataRow dr = dsProblem.Tables[0].Rows[0];
			if (dr["sys_eusername"].ToString() != "")
			{
				DataSet user = UserDA.GetEUserInfo(dr["sys_eusername"].ToString());

				if (user != null && user.Tables.Count > 0 && user.Tables[0].Rows.Count > 0)
				{
					DataRow email = user.Tables[0].Rows[0];
					if (email["sys_email"].ToString() != "")
					{
						string strsys_userid = "";
						// When the signature setting is on, the current user's name is passed to
						// SendOutEmail. Otherwise an empty string is passed.
						if (SysDA.GetSettingValue("appemailproblemenduserusercommentsignature", Application) == "true")
						{
							strsys_userid = Session["User"].ToString();
						}
						LayUtil.SendOutEmail(Application, "commentproblem_add_notify_enduser", email["sys_email"].ToString(),
							"", dr["sys_eusername"].ToString(), "problem", sys_problem_idH.Text, "", ProblemDA.GetProblemCommentsMailCmd(strCommentId), strsys_userid);
					}
				}
			}
		}

		// Sends mail to each extra recipient according to the first letter of its value. "u" means
		// a user and "e" means an end user. Any other non-empty value, including those starting
		// with "U" or "E", goes out as an external address when that setting is on, with a "U" or
		// "E" prefix removed first.
		foreach (Telerik.Web.UI.RadListBoxItem r in rlbUserNotification.Items)
		{
			string strVal = r.Value;
			if (strVal != "")
			{
				string strType = strVal.Substring(0, 1);
				string sendto = r.Value.ToString();
				if (strType == "u" || strType == "U") sendto = r.Value.Substring(1);

				if ((strType == "u") && (SysDA.GetSettingValue("appemailproblemadditionaluserusercomment", Application) == "true"))
				{
					string strsys_userid = "";
					if (SysDA.GetSettingValue("appemailproblemadditionaluserusercommentsignature", Application) == "true")
					{
						strsys_userid = Session["User"].ToString();
					}
					LayUtil.SendOutEmail(Application, "commentproblem_add_notify_additional_user", sendto,
						"", "", "problem", strId, "", ProblemDA.GetProblemCommentsMailCmd4AdditionalUser(strCommentId, sendto), strsys_userid);
				}

				// sendto has its prefix removed here so that both the end-user branch and the
				// external branch get a bare address.
				if (strType == "e" || strType == "E") sendto = r.Value.Substring(1);
				if (strType == "e")
				{				
						if (SysDA.GetSettingValue("appemailproblemadditionalenduserusercomment", Application) == "true")
						{
							string strsys_userid = "";
							if (SysDA.GetSettingValue("appemailprbmadditionalenduserusercommentsignature", Application) == "true")
							{
								strsys_userid = Session["User"].ToString();
							}
							LayUtil.SendOutEmail(Application, "commentproblem_add_notify_additional_enduser", sendto,
								"", "", "problem", strId, "", ProblemDA.GetProblemCommentsMailCmd4AdditionalEndUser(strCommentId, sendto), strsys_userid);
						}
				}
				else if ((strType != "u") && (SysDA.GetSettingValue("appemailproblemadditionalexternalusercomment", Application) == "true"))
				{
					string strsys_userid = "";
					if (SysDA.GetSettingValue("appemailprbmadditionalexternalusercommentsignature", Application) == "true")
					{
						strsys_userid = Session["User"].ToString();
					}
					LayUtil.SendOutEmail(Application, "commentproblem_add_notify_additional_external", sendto,
						"", "", "problem", strId, "", ProblemDA.GetProblemCommentsMailCmd(strCommentId), strsys_userid);
				}
			}
		}

		//Handleing attachments
		if (LayUtil.IsNumeric(strMailId))
		{
			bool blnIsCopied = ProblemDA.CopyAttachFrmMail(strMailId, sys_problem_idH.Text);
			if (blnIsCopied)
			{
				MailDA.DelMailIn(strMailId);
			}
			else
			{
				ShowMsg("Failed to copy all attachements!");
				return;
			}

			string m_strPageFrom;
			if (Session["MailList"] != null)
				m_strPageFrom = Session["MailList"].ToString();
			else
				m_strPageFrom = "UserEMailPending.aspx?back=true";
			// Response.Redirect ends the response by default, so the redirects below do not run
			// for comments made from mail.
			Response.Redirect(m_strPageFrom);
		}

		// The "reqcmmt" session value also sends the user to the problem page, even when the page
		// was not opened from it.
		if ((ViewState["from"].ToString() == "problem") || (Session["reqcmmt"] as string == "CommentInfo"))
			Response.Redirect("ProblemInfo.aspx?field=" + ViewState["field"] + "&sys_problem_id=" + ViewState["sys_problem_id"]);
		else if (ViewState["inline"].ToString() != "")
			Response.Redirect(Session["ButtonBack"].ToString());
		else
			Response.Redirect("ProblemComment.aspx?sys_problem_id=" + ViewState["sys_problem_id"] + "&sys_username=" + ViewState["sys_username"]);

	}

	/// <summary>
	/// Shows the text in the message dialog, centered on the page, after InitCtrl has hidden it.
	/// </summary>
	private void ShowMsg(String strMsg)
	{
		lbMsg.Text = strMsg;
		dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
		dialogMsg.MaintainLocationOnScroll = false;
		dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
	}

    /// <summary>
    /// Being static, this value is shared by every request in the application domain, not by one
    /// page instance.
    /// </summary>
    public static string dtID = "";
}
