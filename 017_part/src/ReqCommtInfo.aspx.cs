/*
 * Builds and saves the form for one comment on a request. InitCtrl copies query-string values into
 * ViewState, then fills the form in one of three ways: from an existing comment, from an incoming
 * mail, or with defaults for a new comment. imgSave_Click writes the comment back, sends
 * notification mails and redirects. The two halves share state through ViewState keys and the
 * hidden boxes ending in H, which save reads in place of the visible author, group and request
 * fields. Page_Load must run InitCtrl on the first request, since save reads ViewState entries
 * that InitCtrl sets.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Analyst_ReqCommtInfo : System.Web.UI.Page
{
	/// <summary>
	/// Static, so one value is shared by every request in the application rather than held per
	/// page; IsiPhone sets it to 1 or 0.
	/// </summary>
	public static int m_iIPhone = 0;

	public static string dtID = "";
	/// <summary>
	/// Working copy of the HTML editor content during save; rettemplateBody holds that text after
	/// anchor ids are rewritten.
	/// </summary>
	public string templateBody = string.Empty;
	public string rettemplateBody = string.Empty;
	/// <summary>
	/// Number appended to rewritten anchor ids in imgSave_Click; while it is 0 every matched id
	/// becomes id="A0".
	/// </summary>
	public static int i= 0;

	/// <summary>
	/// Treats any device that the browser capabilities report as mobile as an iPhone, and records
	/// the result in m_iIPhone.
	/// </summary>
	private bool IsiPhone()
	{
		if (Request.Browser.IsMobileDevice)
		{
			m_iIPhone = 1;
			return true;
		}
		else
		{
			m_iIPhone = 0;
			return false;
		}
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		LayUtil.CheckLoginUser(Session, Response);
		// Only the first request fills the form; postbacks keep control state and ViewState from
		// that load.
		if (!IsPostBack)
		{
			// Mobile devices get the plain text box and others the HTML editor. InitCtrl then
			// calls HideEditorControls again from the CommentHTML query value, so that later call
			// decides which editor shows.
			if (IsiPhone())
			{
				HideEditorControls(false);
			}
			else
			{
				HideEditorControls(true);
			}
			InitCtrl();

			// For a new comment the date box gets the current server time shifted by the session
			// UtcTimeset minutes, formatted with the session strculture value; e.g. 14:00 with -60
			// shows 13:00. With applocaltime false it gets the unshifted server time.
			if (SysDA.GetSettingValue("applocaltime", Application) == "true")
			{
				if (ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "true")
				{
					DateTime currentUtTime;
					string modStartTime;

					currentUtTime = DateTime.Now;
					DateTime localTime = currentUtTime.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
					modStartTime = localTime.ToString(Session["strculture"].ToString());

					textDate.Text = modStartTime;
				}
			}
			if (ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "false")
			{
				textDate.Text = DateTime.Now.ToString();
			}
		}
	}

	private void InitCtrl()
	{
		// Every later step, including save on postback, reads these query values back from
		// ViewState and calls ToString on them.
		ViewState["sys_comment_id"] = LayUtil.GetQueryString(Request, "sys_comment_id");
		ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
		ViewState["sys_mail_id"] = LayUtil.GetQueryString(Request, "sys_mail_id");
		ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");
		ViewState["from"] = LayUtil.GetQueryString(Request, "from");
		ViewState["field"] = LayUtil.GetQueryString(Request, "field");
		ViewState["CommentHTML"] = LayUtil.GetQueryString(Request, "CommentHTML");
		
		// Only the exact value false selects the plain text box; any other value selects the HTML
		// editor.
		if (ViewState["CommentHTML"].ToString() == "false")
		{
			HideEditorControls(false);
		}
		else
		{
			HideEditorControls(true);
		}

		// All six editor dialogs share one upload size limit.
		htmlComment.DocumentManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
		htmlComment.MediaManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
		htmlComment.ImageManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
		htmlComment.FlashManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
		htmlComment.SilverlightManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
		htmlComment.TemplateManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;

		// MakeUrlsAbsolute makes the editor store links with absolute URLs.
		htmlComment.EnableFilter(Telerik.Web.UI.EditorFilters.MakeUrlsAbsolute);

		dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

		//Set return link
		if (this.ViewState["from"].ToString()=="req")
		{
			// Back link priority: from=req returns to the request page, then any inline value uses
			// the session ButtonBack URL, then a mail id returns to that mail, else the link goes
			// to the request's comment list.
			hlBack.NavigateUrl = "ReqInfo.aspx?field=" + this.ViewState["field"] + "&sys_request_id=" + this.ViewState["sys_request_id"];
		}
		else if (this.ViewState["inline"].ToString() != "")
		{
			hlBack.NavigateUrl = Session["ButtonBack"].ToString();
		}
		else if (this.ViewState["sys_mail_id"].ToString() != "")
		{
			hlBack.NavigateUrl = "InMailInfo.aspx?sys_mail_id=" + this.ViewState["sys_mail_id"].ToString();
		}
		else
		{
			hlBack.NavigateUrl = "ReqComment.aspx?sys_request_id=" + this.ViewState["sys_request_id"] 
				+ "&sys_username=" + this.ViewState["sys_username"];
		}

		//Set title
		lbTTL.Text = "Edit " + Application["appcommentterm"];
		lbReqId.Text = Application["apprequestterm"] + " ID";
		lbComment.Text = Application["appcommentterm"].ToString();
		//Call helpdesk user author
		lbAuthor.Text = Application["appuserterm"].ToString() + " Author";
		//Call enduser author
		lbEUserAuthor.Text = Application["appenduserterm"].ToString() + " Author";

		//Set button link
		imgSelUser.ToolTip = imgSelUser.AlternateText = "Select " + Application["appuserterm"];
		imgSelEUser.ToolTip = imgSelEUser.AlternateText = "Select " + Application["appenduserterm"];
		imgSelGrp.ToolTip = imgSelGrp.AlternateText = "Select " + Application["appuserterm"] + " Group"; 

		//Get current user's public/private setting
		DataSet userDs = UserDA.GetUserInfo(Session["User"].ToString());
		// Only the first row is read; a sys_comment_pubpriv value other than 0 lets this user
		// choose the comment's visibility.
		string strPubPriv = userDs.Tables[0].Rows[0]["sys_comment_pubpriv"].ToString();

		//Set pulic/private dropdown
		Infragistics.Web.UI.ListControls.DropDownItem newItemPP;
		// With a choice allowed, both items are added in fixed order: index 0 is Private (value 0)
		// and index 1 is Public (value 1), so the SelectedItemIndex settings below map straight to
		// values. With pubpriv 0 the list stays empty here; each branch below then adds only the
		// item matching the stored or default visibility and selects index 0.
		if (strPubPriv != "0")
		{
			newItemPP = new Infragistics.Web.UI.ListControls.DropDownItem("Private (All " + Application["appuserterm"] + "s)", "0");
			ddPublic.Items.Add(newItemPP);
			newItemPP = new Infragistics.Web.UI.ListControls.DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s)", "1");
			ddPublic.Items.Add(newItemPP);
		}

		lbResGrp.Text = "Restrict To " + Application["appuserterm"] + " Group";

		textReqId.Text = this.ViewState["sys_request_id"].ToString();
		string strCommentId = this.ViewState["sys_comment_id"].ToString();

		//Inatialize HTML comment
		LayUtil.SetHtmlEditorPath(this.Page, htmlComment);

		// A numeric comment id loads that comment for editing. Otherwise a numeric mail id turns
		// an incoming mail into a new comment, and with neither the form starts with defaults.
		if (LayUtil.IsNumeric(strCommentId))
		{
			DataSet ds = RequestDA.GetCommentById(strCommentId);
			if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
			{
				DataRow row = ds.Tables[0].Rows[0];

				//Date time
				if (SysDA.GetSettingValue("applocaltime", Application) == "true")
				{
					int utcTimeset = 0;
					// The offset is applied only when the session value is set and is not "+0";
					// e.g. a stored 10:00 with offset 330 displays as 15:30.
					if ((Convert.ToString(Session["UtcTimeset"]) != "+0") &&
					(Convert.ToString(Session["UtcTimeset"]) != "") && (Session["UtcTimeset"] != null))
					{
						utcTimeset = Convert.ToInt32(Session["UtcTimeset"]);
					}

					if (row["sys_commentdate"].ToString() != "")
					{
						DateTime dtNow = Convert.ToDateTime(row["sys_commentdate"]).AddMinutes(utcTimeset);
						String dateNow = dtNow.ToString(Session["strculture"].ToString());
						textDate.Text = dateNow;
					}
				}
				else
				{
					// Without local time the stored date is shown exactly as the database value
					// converts to text.
					textDate.Text = row["sys_commentdate"].ToString();
				}
				textSubject.Text = row["sys_commentsubject"].ToString(); 
				if (this.ViewState["CommentHTML"].ToString() == "false")
				{
					textComments.Text = row["sys_comment"].ToString();
				}
				else
				{
					htmlComment.Content = row["sys_comment"].ToString();
				}
				textAuthor.Text = row["sys_comment_user"].ToString();
				textEUserAuthor.Text = row["sys_comment_euser"].ToString();
				if (strPubPriv != "0")
				{
					// A stored sys_visible_euser of 1 means public and selects index 1; any other
					// value selects Private.
					if (row["sys_visible_euser"].ToString() == "1")
					{
						ddPublic.SelectedItemIndex = 1;
					}
					else
					{
						ddPublic.SelectedItemIndex = 0;
					}
				}
				else
				{
					if (row["sys_visible_euser"].ToString() == "1")
					{
						newItemPP = new Infragistics.Web.UI.ListControls.DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s", "1");
						ddPublic.Items.Add(newItemPP);
					}
					else
					{
						newItemPP = new Infragistics.Web.UI.ListControls.DropDownItem("Private (All " + Application["appuserterm"] + "s", "0");
						ddPublic.Items.Add(newItemPP);
					}
					ddPublic.SelectedItemIndex = 0;
				}
				textResGrp.Text = row["sys_analgroup"].ToString();

				// The hidden copies are what imgSave_Click saves, so they must be filled wherever
				// the visible fields are.
				sys_userH.Text = textAuthor.Text;
				sys_eusernameH.Text = textEUserAuthor.Text;
				sys_usergroupH.Text = textResGrp.Text;
				sys_request_idH.Text = textReqId.Text;

				if (ds != null && ds.Tables.Count > 0)
				{
					rlbUserNotification.DataSource = ds;
					foreach (DataRow rw in ds.Tables[0].Rows)
					{
						string s = Convert.ToString(rw["sys_additionalEmail"]);
						string[] items = s.Split(',');
						foreach (var item in items)
						{
							rlbUserNotification.Items.Add(new Telerik.Web.UI.RadListBoxItem(item, item == "" ? "" : "E" + item));
						}
					}
				}

				// Opening an existing comment marks it read for the current user.
				RequestDA.SetCommentRead(strCommentId, Session["User"].ToString());
			}

			//Disabled and hide certain functionality to enduser:
			if (userDs.Tables[0].Rows[0]["sys_comment_edit"].ToString() == "0")
			{
				// Users whose sys_comment_edit is 0 get a read-only view, but only for existing
				// comments; new comments and mail conversions stay editable for them.
				textSubject.ReadOnly = true;
				htmlComment.EditModes = Telerik.Web.UI.EditModes.Preview;
				htmlComment.ToolbarMode = Telerik.Web.UI.EditorToolbarMode.Floating;
				imgSelUser.Visible = false;
				imgSelEUser.Visible = false;
				imgSelGrp.Visible = false;
			 }
		}
		else
		{
			string strMailId = this.ViewState["sys_mail_id"].ToString();
			if (LayUtil.IsNumeric(strMailId))
			{
				DataSet ds = MailDA.LoadMailInById(strMailId);
				if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					DataRow row = ds.Tables[0].Rows[0];

					// The request id is taken from the mail subject text, using the configured
					// request term.
					string strRequestId = MailDA.GetIdFrmText(row["sys_mail_subject"].ToString()
						, Application["apprequestterm"].ToString(), "r");
					textReqId.Text = strRequestId;
					sys_request_idH.Text = textReqId.Text;
					textDate.Text = row["sys_mail_date"].ToString();
					textSubject.Text = row["sys_mail_subject"].ToString(); 
					if (row["sys_mail_html"].ToString() == "false")
					{
						// CRLF is replaced before LF and CR, so each Windows line break becomes
						// one break. For example, "a\r\nb" becomes "a<br />b"; replacing LF first
						// would leave "a\r<br />b" and produce two breaks.
						htmlComment.Content = row["sys_mail_body"].ToString().Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
					}
					else
					{
						htmlComment.Content = row["sys_mail_body"].ToString();
					}

					// The sender address is matched to an end user first and to a helpdesk user
					// only if that fails, so at most one author field is filled.
					DataSet eUserDs = UserDA.GetEUserInfoByEmail(row["sys_mail_fromemail"].ToString());
					if (eUserDs != null && eUserDs.Tables.Count > 0 && eUserDs.Tables[0].Rows.Count > 0)
					{
						textEUserAuthor.Text = eUserDs.Tables[0].Rows[0]["sys_eusername"].ToString();
						sys_eusernameH.Text = textEUserAuthor.Text;
					}
					else
					{
						DataSet userDs1 = UserDA.GetUserInfoByEmail(row["sys_mail_fromemail"].ToString());
						if (userDs1 != null && userDs1.Tables.Count > 0 && userDs1.Tables[0].Rows.Count > 0)
						{
							textAuthor.Text = userDs1.Tables[0].Rows[0]["sys_username"].ToString();
							sys_userH.Text = textAuthor.Text;
						}
					}

					//Set pulic/private dropdown
					if (strPubPriv != "0")
					{
						// With a choice allowed, the commentdefaultpublicprivate setting picks the
						// starting item: private selects index 0, anything else selects Public.
						if (SysDA.GetSettingValue("commentdefaultpublicprivate", Application) == "private")
						{
							ddPublic.SelectedItemIndex = 0;
						 }
						else
						{
							ddPublic.SelectedItemIndex = 1;
						}
					}
					else
					{
					  if (SysDA.GetSettingValue("commentdefaultpublicprivate", Application) != "private")
					  { 
							newItemPP = new Infragistics.Web.UI.ListControls.DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s", "1");
							ddPublic.Items.Add(newItemPP);
					  }
					  else
					  {
						newItemPP = new Infragistics.Web.UI.ListControls.DropDownItem("Private (All " + Application["appuserterm"] + "s", "0");
						ddPublic.Items.Add(newItemPP);
					  }
						ddPublic.SelectedItemIndex = 0;
					}
				}
			}
			else
			{
				// A new comment gets the default subject of request term plus id, and the current
				// user becomes the end-user or helpdesk author according to the session role.
				textSubject.Text = Application["apprequestterm"] + " " + this.ViewState["sys_request_id"];
				htmlComment.Content = "";
				if (Session["Role"].ToString() == "enduser")
				{
					textEUserAuthor.Text = Session["User"].ToString();
				}
				else
				{
					textAuthor.Text = Session["User"].ToString();
				}
				sys_userH.Text = textAuthor.Text;
				sys_eusernameH.Text = textEUserAuthor.Text;
				// The group box is still empty on this path, so the hidden group starts empty.
				sys_usergroupH.Text = textResGrp.Text;
				sys_request_idH.Text = textReqId.Text;
				//Set pulic/private dropdown
				if (strPubPriv != "0")
				{
					if (SysDA.GetSettingValue("commentdefaultpublicprivate", Application) == "private")
					{
							ddPublic.SelectedItemIndex = 0;
					}
					else
					{
							ddPublic.SelectedItemIndex = 1;
					}
				}
				else
				{
				  if (SysDA.GetSettingValue("commentdefaultpublicprivate", Application) != "private")
				  {
						newItemPP = new Infragistics.Web.UI.ListControls.DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s", "1");
						ddPublic.Items.Add(newItemPP);
				  }
				  else
				  {
						newItemPP = new Infragistics.Web.UI.ListControls.DropDownItem("Private (All " + Application["appuserterm"] + "s", "0");
						ddPublic.Items.Add(newItemPP);
				  }
					ddPublic.SelectedItemIndex = 0;
				}
			}
		}

		//Call link label
		lbSelUser.Text = "Select " + Application["appuserterm"];
		lbSelEUser.Text = "Select " + Application["appenduserterm"];

	   
		//Set visibility
		rlbUserNotification.Visible = false;
		lbUserNotification.Visible = false;
		hlSelUser.Visible = false;
		lbSelUser.Visible = false;
		hlSelEUser.Visible = false;
		lbSelEUser.Visible = false;

		//Free Input Email
		tbFreeInputEmail.Visible = false;
		imgAddFreeInputEmail.Visible = false;
		lbFreeInputEmail.Visible = false;

		// The notification list shows when any of the three additional-mail settings is true; each
		// setting then reveals its own picker or free-input controls.
		if (SysDA.GetSettingValue("appemailadditionaluserusercomment", Application) == "true"
			|| SysDA.GetSettingValue("appemailadditionalenduserusercomment", Application) == "true"
			|| SysDA.GetSettingValue("appemailadditionalexternalusercomment", Application) == "true")
		{ 
			rlbUserNotification.Visible = true;
			lbUserNotification.Visible = true;
			if (SysDA.GetSettingValue("appemailadditionaluserusercomment", Application) == "true")
			{
				hlSelUser.ToolTip = "Select additonal " + Application["appuserterm"] + "s" + " to notify";

				// The request's site id is passed to the user picker; it stays empty when the
				// request id is not numeric or matches no request.
				string reqsiteid = "";
				if (LayUtil.IsNumeric(sys_request_idH.Text))
				{
					DataSet ds = RequestDA.GetReqById(sys_request_idH.Text);
					if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
					{
						DataRow row = ds.Tables[0].Rows[0];
						reqsiteid = row["sys_siteid"].ToString();
					}
						
				}
				hlSelUser.NavigateUrl = "javascript:selectuser('" + rlbUserNotification.ClientID + "','additionaluser','" + reqsiteid + "');";
				hlSelUser.Visible = true;
				lbSelUser.Visible = true;
			}
			if (SysDA.GetSettingValue("appemailadditionalenduserusercomment", Application) == "true")
			{
				hlSelEUser.ToolTip = "Select additonal " + Application["appenduserterm"] + "s" + " to notify";
				hlSelEUser.NavigateUrl = "javascript:selectenduser('" + rlbUserNotification.ClientID + "','','','additionaleuser');";
				hlSelEUser.Visible = true;
				lbSelEUser.Visible = true;
			}
			if (SysDA.GetSettingValue("appemailadditionalexternalusercomment", Application) == "true")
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
	/// A bValue of true shows the HTML editor and hides the text box, and false does the reverse,
	/// so exactly one of them is visible.
	/// </summary>
	private void HideEditorControls(Boolean bValue)
	{
		textComments.Visible = !bValue;
		htmlComment.Visible = bValue;
	}

	protected void imgSave_Click(object sender, ImageClickEventArgs e)
	{
		// The subject length is checked before any database work; 256 characters or more are
		// rejected.
		if (textSubject.Text.Length > 255)
		{
			ShowMsg("Subject cannot have more than 255 characters.");
			return;
		}

		// The request must exist, and its row (rowReq) is reused later for the responded flag, the
		// assignee and the request class.
		DataSet ds = RequestDA.GetReqById(sys_request_idH.Text);
		if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
		{
		}
		else
		{
			ShowMsg(Application["apprequestterm"] + " id is not correct!");
			return;                    
		}
		DataRow rowReq = ds.Tables[0].Rows[0];

		string strCommentId = this.ViewState["sys_comment_id"].ToString();
		string strMailId = this.ViewState["sys_mail_id"].ToString();

		//Generate additional email list
		string strUserNotification = "";
		foreach (Telerik.Web.UI.RadListBoxItem li in rlbUserNotification.Items)
		{
			string val = li.Value;
			if (val != "")
			{
				//Enduser or Helpdesk user
				if (val[0] == 'e' || val[0] == 'u' || val[0] == 'E' || val[0] == 'U')
				{
					strUserNotification = strUserNotification + li.Value.Substring(1) + ",";
				}
				//External email
				else
				{
					strUserNotification = strUserNotification + val + ",";
				}
			}
		}

		if (LayUtil.IsNumeric(strCommentId))
		{
			// Without the edit right the stored subject, text and authors are kept; visibility and
			// notifications are still saved.
			DataSet dsUser_sec = UserDA.GetUserInfo(Session["User"].ToString());
			// GetCommentById is queried only for users whose sys_comment_edit is 0, so for
			// everyone else dsOldComment is null and the submitted values stand.
			DataSet dsOldComment = dsUser_sec.Tables[0].Rows[0]["sys_comment_edit"].ToString() == "0" ? RequestDA.GetCommentById(strCommentId) : null;
			if (dsOldComment != null && dsOldComment.Tables.Count > 0 && dsOldComment.Tables[0].Rows.Count > 0)
			{
				DataRow drOld = dsOldComment.Tables[0].Rows[0];
				textSubject.Text = drOld["sys_commentsubject"].ToString();
				textComments.Text = drOld["sys_comment"].ToString();
				htmlComment.Content = drOld["sys_comment"].ToString();
				sys_userH.Text = drOld["sys_comment_user"].ToString();
				sys_eusernameH.Text = drOld["sys_comment_euser"].ToString();
				sys_usergroupH.Text = drOld["sys_analgroup"].ToString();
			}
			// Plain text mode saves the text box; HTML mode saves the editor content after the
			// base and id rewrites below.
			if (this.ViewState["CommentHTML"].ToString() == "false")
			{
				RequestDA.UpdCommentAdtNotify(strCommentId, sys_request_idH.Text
					, DateTime.Now, textSubject.Text, textComments.Text
					, sys_userH.Text, sys_eusernameH.Text, ddPublic.SelectedValue, sys_usergroupH.Text, strUserNotification);                    
			}
			else
			{
				templateBody = htmlComment.Content.ToString();
				// IndexOf > 0 leaves content alone when a base tag sits at position 0. Otherwise
				// every "<base" becomes "<a", turning the tag into an anchor.
				if (templateBody.IndexOf("<base href=") > 0)
				{
					templateBody = templateBody.Replace("<base", "<a");
				}
				// The lazy pattern matches each id="..." up to its first closing quote, including
				// the tail of attributes such as data-id. Replace rewrites every occurrence of
				// that text, so id="top" and id="x" both become id="A" plus i.
				var anchorRegex = new System.Text.RegularExpressions.Regex("id=\".*?\"");
				var anchorMatches = anchorRegex.Matches(templateBody);
				string AchorString;
				if (anchorMatches.Count > 0)
				{
					foreach (var anchorMatch in anchorMatches)
					{
						AchorString = "id=\"" + "A" + i + "\"";
						templateBody = templateBody.Replace((anchorMatch.ToString()), (AchorString));
					}
					rettemplateBody = templateBody;
				}
				else
				{
                    rettemplateBody = templateBody;
                }
				RequestDA.UpdCommentAdtNotify(strCommentId, sys_request_idH.Text, DateTime.Now, textSubject.Text, rettemplateBody
				, sys_userH.Text, sys_eusernameH.Text, ddPublic.SelectedValue, sys_usergroupH.Text, strUserNotification);
			}

			// After an edit the request's comment date is also set to the current time.
			RequestDA.UpdCommentdate(sys_request_idH.Text, DateTime.Now);
		}
		else
		{
			if (this.ViewState["CommentHTML"].ToString() == "false")
			{
				// Inserting returns the new comment id, which the read mark and all mails below
				// use.
				strCommentId = RequestDA.InsCommentAdtNotify(sys_request_idH.Text
					, DateTime.Now, textSubject.Text, textComments.Text
					, sys_userH.Text, sys_eusernameH.Text, ddPublic.SelectedValue, sys_usergroupH.Text, strUserNotification);				 
			}
			else
			{
				templateBody = htmlComment.Content.ToString();
                if (templateBody.IndexOf("<base href=") > 0)
				{ 
					templateBody = templateBody.Replace("<base", "<a");
				}
				var anchorRegex = new System.Text.RegularExpressions.Regex("id=\".*?\"");
				var anchorMatches = anchorRegex.Matches(templateBody);
				string AchorString;
				if (anchorMatches.Count > 0)
				{
					foreach (var anchorMatch in anchorMatches)
					{
						AchorString = "id=\"" + "A" + i + "\"";
						templateBody = templateBody.Replace((anchorMatch.ToString()), (AchorString));
					}
					rettemplateBody = templateBody;
				}
				else
				{
                    rettemplateBody = templateBody;
                }
				strCommentId = RequestDA.InsCommentAdtNotify(sys_request_idH.Text
					, DateTime.Now, textSubject.Text, rettemplateBody
					, sys_userH.Text, sys_eusernameH.Text, ddPublic.SelectedValue, sys_usergroupH.Text, strUserNotification);
			}
			
			//self marked
			if (SysDA.GetSettingValue("responsemarkwhen", Application) == "2"
				|| (ddPublic.SelectedValue == "1" && SysDA.GetSettingValue("responsemarkwhen", Application) == "1"))
			{
				// The new comment's author marks the request responded when responsemarkwhen is 2,
				// or when it is 1 and the comment is public. This happens only if the request has
				// no responded value yet and the comment does not come from a mail; edits never
				// mark it.
				if (rowReq["sys_responded"].ToString()=="" && !LayUtil.IsNumeric(strMailId))
				{
					// This uses the query-string request id, not sys_request_idH.
					RequestDA.SetReqResponded(this.ViewState["sys_request_id"].ToString(), sys_userH.Text, DateTime.Now);
				}
			}

			// The author's own new comment starts as read.
			RequestDA.InsCommentRead(strCommentId, Session["User"].ToString());

			RequestDA.UpdCommentdate(sys_request_idH.Text, DateTime.Now);
		}

		//Email assigned user
		if (SysDA.GetSettingValue("appemailuserendusercomment", Application) == "true" 
			&& rowReq["sys_assignedto"].ToString() != "" && rowReq["sys_assignedto"].ToString() != Session["User"].ToString() )
		{
			// The assignee is mailed only when the setting is on, someone is assigned and that
			// user is not the one saving; a blank address stops the mail.
			DataSet userDs = UserDA.GetUserInfo(rowReq["sys_assignedto"].ToString());
			if (userDs != null && userDs.Tables.Count > 0 && userDs.Tables[0].Rows.Count > 0)
			{
				string strEmail = userDs.Tables[0].Rows[0]["sys_email"].ToString();
				if (strEmail != "")
				{
					LayUtil.SendOutEmail(Application, "comment_add_notify_user", strEmail, rowReq["sys_assignedto"].ToString(), "", "request", sys_request_idH.Text, rowReq["sys_requestclass_id"].ToString(),
						RequestDA.GetReqCommentsMailCmd(strCommentId));
				}
			}
		}

		//Email end user
		DataSet ds2 = null;
		// The end-user mail goes only for public comments with no end-user author, to the end user
		// named in row2, and only if that user has an address.
		if (SysDA.GetSettingValue("appemailenduserusercomment", Application) == "true"
			&& sys_eusernameH.Text == ""  && ddPublic.SelectedValue == "1")
		{               
			// ds2 is loaded at most once and reused by the additional-notification loop below.
			if (ds2 == null)
			{
				ds2 = RequestDA.GetReqCommFullInfo(strCommentId);
			}
			if (ds2 != null && ds2.Tables.Count > 0 && ds2.Tables[0].Rows.Count > 0)
			{
				DataRow row2 = ds2.Tables[0].Rows[0];
				if (row2["sys_eusername"].ToString() != "")
				{
					DataSet eUserDs = UserDA.GetEUserInfo(row2["sys_eusername"].ToString());
					if (eUserDs != null && eUserDs.Tables.Count > 0 && eUserDs.Tables[0].Rows.Count > 0)
					{
						DataRow euserrow = eUserDs.Tables[0].Rows[0];
						if (euserrow["sys_email"].ToString() != "")
						{
							string signName = "";
							if (SysDA.GetSettingValue("appemailenduserusercommentsignature", Application) == "true")
							{
								signName = Session["User"].ToString();
							}

							if (ddPublic.SelectedValue == "1")
							{
								LayUtil.SendOutEmail(Application, "comment_add_notify_enduser", euserrow["sys_email"].ToString(), "", row2["sys_eusername"].ToString(), "request", sys_request_idH.Text, rowReq["sys_requestclass_id"].ToString(),
									RequestDA.GetReqCommentsMailCmd(strCommentId), signName);
							}
						}
					}
				}
			}
		}

		if (ds2 == null)
		{
			ds2 = RequestDA.GetReqCommFullInfo(strCommentId);
		}
		if (ds2 != null && ds2.Tables.Count > 0 && ds2.Tables[0].Rows.Count > 0)
		{
			DataRow row2 = ds2.Tables[0].Rows[0];

			foreach (Telerik.Web.UI.RadListBoxItem li in rlbUserNotification.Items)
			{
				string val = li.Value;
				if (val != "")
				{
					//Helpdesk User
					string sign = val.Substring(0, 1);

					string email = li.Value.ToString();
					string sUse = "";
					if (sign == "u" || sign == "U")
					{
						email = li.Value.Substring(1);
					}
					if (sign == "u" && SysDA.GetSettingValue("appemailadditionaluserusercomment", Application) == "true")
					{
						string signName = "";
						if (SysDA.GetSettingValue("appemailadditionaluserusercommentsignature", Application) == "true")
						{
							signName = Session["User"].ToString();
						}
						// sUse remembers the address just mailed as a helpdesk user, so the
						// external branch below does not mail it twice.
						sUse = email;
						LayUtil.SendOutEmail(Application, "comment_add_notify_additional_user", email, "", "", "request", sys_request_idH.Text, row2["sys_requestclass_id"].ToString(),
							RequestDA.GetReqCommentsMailCmd4AdditionalUser(strCommentId, email), signName);
					}

					//Enduser
					if (sign == "e" || sign == "E")
					{
						email = li.Value.Substring(1);
					}
					if (sign == "e")
					{
						if (SysDA.GetSettingValue("appemailadditionalenduserusercomment", Application) == "true")
						{
							string signName = "";
							if (SysDA.GetSettingValue("appemailadditionalenduserusercommentsignature", Application) == "true")
							{
								signName = Session["User"].ToString();
							}

							LayUtil.SendOutEmail(Application, "comment_add_notify_additional_enduser", email, "", "", "request", sys_request_idH.Text, row2["sys_requestclass_id"].ToString(),
								RequestDA.GetReqCommentsMailCmd4AdditionalEndUser(strCommentId, email), signName);
						}
					}
					else
					{
						if (SysDA.GetSettingValue("appemailadditionalexternalusercomment", Application) == "true")
						{
							string signName = "";
							if (SysDA.GetSettingValue("appemailadditionalexternalusercommentsignature", Application) == "true")
							{
								signName = Session["User"].ToString();
							}

							//Skip an address already notified as additional helpdesk user
							if (sUse != email)
							{
								LayUtil.SendOutEmail(Application, "comment_add_notify_additional_external", email, "", "", "request", sys_request_idH.Text, row2["sys_requestclass_id"].ToString(),
								RequestDA.GetReqCommentsMailCmd(strCommentId), signName);
							}
						}
					}
				}
			}
		}

		//Copy attachements from email to request
		if (LayUtil.IsNumeric(strMailId))
		{
			// The sender of the source mail gets an acknowledgement only when the setting is on
			// and the comment has an end-user author who matches the sender's address.
			if (SysDA.GetSettingValue("inemailcommentacknowledge", Application) == "true" && sys_eusernameH.Text != "")
			{
				DataSet mailDs = MailDA.LoadMailInById(strMailId);
				if (mailDs != null && mailDs.Tables.Count > 0 && mailDs.Tables[0].Rows.Count > 0)
				{
					DataRow mailrow = mailDs.Tables[0].Rows[0];
					DataSet eUserDs = UserDA.GetEUserInfoByEmail(mailrow["sys_mail_fromemail"].ToString());
					if (eUserDs != null && eUserDs.Tables.Count > 0 && eUserDs.Tables[0].Rows.Count > 0)
					{
						DataRow euserrow = eUserDs.Tables[0].Rows[0];

						LayUtil.SendOutEmail(Application, "commentacknow", mailrow["sys_mail_fromemail"].ToString(), "", euserrow["sys_eusername"].ToString(), "request", sys_request_idH.Text, rowReq["sys_requestclass_id"].ToString(),
							RequestDA.GetReqCommentsMailCmd(strCommentId));
					}
				}
			}

			//Copy attahement from mail to request
			if (RequestDA.CopyAttachFrmMail(strMailId, sys_request_idH.Text))
			{
				// The mail is deleted only when every attachment copy succeeds. On failure the
				// comment and its mails are already saved, and the page stays open showing the
				// message.
				MailDA.DelMailIn(strMailId);
			}
			else
			{
				ShowMsg("Failed to copy all attachements!");
				return;
			}
			string strBackUrl;
			// The return goes to the mail list URL kept in session, else to the pending mail page.
			if (Session["MailList"] != null)
			{
				strBackUrl = Session["MailList"].ToString();
			}
			else
			{
				strBackUrl = "UserEMailPending.aspx?back=true"; ;
			}
			// Comments converted from mail return here and skip the redirects below.
			Response.Redirect(strBackUrl);
			return;
		}

		if (this.ViewState["from"].ToString()=="req")
		{
			// Same order as the back link in InitCtrl, without the mail branch, which returned
			// above.
			Response.Redirect("ReqInfo.aspx?field=" + this.ViewState["field"] + "&sys_request_id=" + this.ViewState["sys_request_id"]);
		}
		else if (this.ViewState["inline"].ToString() != "")
		{
			Response.Redirect(Session["ButtonBack"].ToString());
		}
		else
		{
			Response.Redirect("ReqComment.aspx?sys_request_id=" + this.ViewState["sys_request_id"] 
						+ "&sys_username=" + this.ViewState["sys_username"]);
		}
	}

	// ShowMsg: show validation
	void ShowMsg(String strMsg)
	{
		// The dialog starts hidden in InitCtrl; setting it to Normal and centred shows the message
		// on the returned page.
		lbMsg.Text = strMsg;
		dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
		dialogMsg.MaintainLocationOnScroll = false;
		dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
	}



}
