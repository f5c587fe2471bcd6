/*
 * Lets a logged-in end user view one comment on a request or write a new one. On first load,
 * InitCtrl copies the query-string values into ViewState and chooses the plain-text box or the
 * HTML editor. It then either loads an existing comment read-only, when sys_comment_id is numeric,
 * or fills in defaults for a new comment. The save handler checks that the request belongs to the
 * end user and inserts or updates the comment. It then stamps the request's comment date, may
 * email the assigned user, and may reopen a closed request and send status notices before
 * redirecting back. ViewState carries the query values from the first load to the postback that
 * saves.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class EReqCommtInfo : System.Web.UI.Page {
    public static string dtID = "";

    /// <summary>
    /// The login check runs on every request, including postbacks, but the controls and the default
    /// date are set only on the first load, so values the user typed survive the save postback.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {
        LayUtil.CheckLoginEUser(Session, Response);
        
        if (!IsPostBack){
            InitCtrl();

            // default current date time
            if (ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "true") {
                DateTime dt = DateTime.Now;
                dt = dt.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                string sFulldate = dt.ToString(Session["strculture"].ToString());
                    
                textDate.Text = sFulldate;
            }
            // With the setting "false" the unshifted server time is shown in the default format;
            // any other setting value leaves the date box empty.
            if (ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "false") {
                textDate.Text = DateTime.Now.ToString();
            }
        }       
    }
    
    /// <summary>
    /// Must run before imgSave_Click can work, because it fills the ViewState keys and the
    /// textReqId box that the save handler reads back on postback.
    /// </summary>
    private void InitCtrl(){
        lbTTL.Text = "Edit " + Application["appcommentterm"];
        lbReqId.Text = Application["apprequestterm"] + " ID";
        lbComment.Text = Application["appcommentterm"].ToString();
        lbEUserAuthor.Text = Application["appenduserterm"].ToString() + " Author"; 

		// Stored in ViewState because the query string is read only on the first load, while the
		// postback handler still needs these values.
		ViewState["sys_comment_id"] = LayUtil.GetQueryString(Request, "sys_comment_id");
		ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
		ViewState["from"] = LayUtil.GetQueryString(Request, "from");
		ViewState["field"] = LayUtil.GetQueryString(Request, "field");
		ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");

		ViewState["CommentHTML"] = LayUtil.GetQueryString(Request, "CommentHTML");
		// Only the exact text "false" selects the plain-text box; any other value, including an
		// empty or missing parameter, selects the HTML editor.
		if(ViewState["CommentHTML"].ToString() == "false")
			HideEditorControls(false);
		else
			HideEditorControls(true);


		textReqId.Text = ViewState["sys_request_id"].ToString();

        string sync = ViewState["sys_comment_id"].ToString();



        // get back to correct path
        if (ViewState["from"].ToString() == "req"){
            hlBack.NavigateUrl = "EReqInfo.aspx?field=" + ViewState["field"] + "&sys_request_id=" + ViewState["sys_request_id"];
        } else {        
            if (ViewState["inline"].ToString() != ""){
                hlBack.NavigateUrl = Session["ButtonBack"].ToString();
            } else {
                hlBack.NavigateUrl = "EReqComment.aspx?sys_request_id=" + ViewState["sys_request_id"] + "&sys_username=" + ViewState["sys_username"];
            }
        }

        // A numeric id means an existing comment is shown; anything else, such as an empty id,
        // means a new comment is being written.
        if (LayUtil.IsNumeric(sync)) {
			DataSet ds = RequestDA.GetCommentById(sync);
			if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
				DataRow dr = ds.Tables[0].Rows[0];
                // only a comment of a request the end user raised is shown
                if (!RequestDA.IsEUserReq(dr["sys_request_id"].ToString(), Session["User"].ToString())) {
                    Response.End();
                    return;
                }
                if (SysDA.GetSettingValue("applocaltime", Application) == "true") {
                    int utcTimeset = 0;
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null) {
                        utcTimeset = Convert.ToInt32(Session["UtcTimeset"]);
                    }

                    // The stored date is shifted by the session offset in minutes and formatted
                    // with the session format string; an empty stored date leaves the box as it
                    // was.
                    if (dr["sys_commentdate"].ToString() != "") {
                        DateTime dt = Convert.ToDateTime(dr["sys_commentdate"]).AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                        string sFulldate = dt.ToString(Session["strculture"].ToString());

                        textDate.Text = sFulldate;
                    }
                } else {
                    textDate.Text = dr["sys_commentdate"].ToString();
                }
				textSubject.Text = dr["sys_commentsubject"].ToString();
				// The body goes into whichever editor HideEditorControls made visible, so the
				// stored text and the editor type match.
				if(ViewState["CommentHTML"].ToString() == "false")
					textComments.Text = dr["sys_comment"].ToString();
				else
					htmlComment.Content = dr["sys_comment"].ToString();

                textEUserAuthor.Text = dr["sys_comment_euser"].ToString(); 
                // The hidden field, not the visible box, is what imgSave_Click passes as the
                // end-user author.
                sys_eusernameH.Text = textEUserAuthor.Text;
			}

			// Existing comments are displayed only: all editors are locked and Save is hidden,
			// even when the row lookup returned nothing.
			textSubject.ReadOnly = true;
			htmlComment.Enabled = false;
			textComments.ReadOnly = true;

			imgSave.Visible = false;

            // Each view of an existing comment marks it as read by the session user.
            RequestDA.SetCommentEUserRead(sync, Session["User"].ToString());
        } else {
            // New comment defaults: the subject is the request term plus the id, for example
            // "Request 42" when the term is "Request", and the author is the session user.
            textSubject.Text = Application["apprequestterm"] + " " + ViewState["sys_request_id"];
            htmlComment.Content = "";
            textEUserAuthor.Text = Session["User"].ToString();
            sys_eusernameH.Text = textEUserAuthor.Text;
        }

        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// The ownership check uses textReqId, which was filled from the query string on the first load
    /// and comes back with the postback.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e){
        string sync = ViewState["sys_comment_id"].ToString();
        // a comment is saved only on a request the end user raised
        if (!RequestDA.IsEUserReq(textReqId.Text, Session["User"].ToString())) {
            Response.End();
            return;
        }
        // The update path stores DateTime.Now as the comment date, whereas the insert path parses
        // the date shown in textDate.
        if (LayUtil.IsNumeric(sync)) {
			if(ViewState["CommentHTML"].ToString() == "false"){
				RequestDA.UpdComment(sync, textReqId.Text, DateTime.Now, textSubject.Text, textComments.Text, sys_userH.Text, sys_eusernameH.Text, "1", sys_usergroupH.Text);
				// Every save, on either path, also stamps the request itself with the current time
				// as its latest comment date.
				RequestDA.UpdCommentdate(textReqId.Text, DateTime.Now); // update comment date
			}else{
				RequestDA.UpdComment(sync, textReqId.Text, DateTime.Now, textSubject.Text, htmlComment.Content, sys_userH.Text, sys_eusernameH.Text, "1", sys_usergroupH.Text);
				RequestDA.UpdCommentdate(textReqId.Text, DateTime.Now); // update comment date
			}
        } else {
			if(ViewState["CommentHTML"].ToString() == "false"){
				sync = RequestDA.InsComment(textReqId.Text, ParseCommentDate(textDate.Text), textSubject.Text, textComments.Text, sys_userH.Text, sys_eusernameH.Text, "1",  sys_usergroupH.Text);
				RequestDA.UpdCommentdate(textReqId.Text, DateTime.Now); // update comment date
			}else{
				sync = RequestDA.InsComment(textReqId.Text, ParseCommentDate(textDate.Text), textSubject.Text, htmlComment.Content, sys_userH.Text, sys_eusernameH.Text, "1", sys_usergroupH.Text);
				RequestDA.UpdCommentdate(textReqId.Text, DateTime.Now); // update comment date
			}

			// InsComment returns the new comment's id into sync, so the read marker and the later
			// GetReqCommFullInfo and GetReqCommentsMailCmd calls all refer to the new comment.
			RequestDA.InsCommentEUserRead(sync, Session["User"].ToString());
		}

        // Loaded lazily and shared by the email step and the reopen step, so the request lookup
        // runs at most once per save.
        DataSet dsReqInfo = null;
        if(SysDA.GetSettingValue("appemailuserendusercomment", Application) == "true") {
            if (dsReqInfo == null) {
                dsReqInfo = RequestDA.GetReqCommFullInfo(sync);
            }
            if (dsReqInfo != null && dsReqInfo.Tables.Count > 0 && dsReqInfo.Tables[0].Rows.Count > 0) {
                DataRow dr = dsReqInfo.Tables[0].Rows[0];
                // Mail goes only when the request has an assignee and that user's record has a
                // non-empty email.
                if (dr["sys_assignedto"].ToString() != "") {
                    DataSet dsUserinfo = UserDA.GetUserInfo(dr["sys_assignedto"].ToString());
                    if (dsUserinfo != null && dsUserinfo.Tables.Count > 0 && dsUserinfo.Tables[0].Rows.Count > 0) {
                        DataRow dr1 = dsUserinfo.Tables[0].Rows[0];
                        if (dr1["sys_email"].ToString() != "") {
                            LayUtil.SendOutEmail(Application, "comment_add_notify_user", dr1["sys_email"].ToString(), dr["sys_assignedto"].ToString(), "",
                                                    "request", ViewState["sys_request_id"].ToString(), dr["sys_requestclass_id"].ToString(), RequestDA.GetReqCommentsMailCmd(sync));
                        }
                    }
                }
            }
        }

        // Reopen closed requests by comment?
        string reopenReqByComment = SysDA.GetSettingValue("closedreqchgstatusoncomment", Application);
        // The setting holds the status id given to a reopened request; an empty value or "Off"
        // turns reopening off.
        if (!string.IsNullOrEmpty(reopenReqByComment) && reopenReqByComment != "Off") {
            if (dsReqInfo == null) {
                dsReqInfo = RequestDA.GetReqCommFullInfo(sync);
            }
            if (dsReqInfo != null && dsReqInfo.Tables.Count > 0 && dsReqInfo.Tables[0].Rows.Count > 0) {
                DataRow dr = dsReqInfo.Tables[0].Rows[0];
                string sReqId = Convert.ToString(dr["sys_request_id"]);
                
                // A suspend value of 2 marks a closed request; only then is the request reopened
                // and the notices sent.
                if (RequestDA.GetReqStatusSuspend(sReqId) == 2) {    // closed request
                    RequestDA.ReOpenReq(sReqId, SysDA.GetSettingValue("closedreqchgstatusoncomment", Application));
                    SendEmailRequestStatusChangeNotification(dr, SysDA.GetSettingValue("closedreqchgstatusoncomment", Application));
                }
            }
        }
        
        
		// The redirect choice is checked in order: "from" = "req" takes precedence over a
		// non-empty inline value, and the comment list is the last resort.
		if(ViewState["from"].ToString() == "req"){
			Response.Redirect("EReqInfo.aspx?field=" + ViewState["field"] + "&sys_request_id=" + ViewState["sys_request_id"]);
			return;
		}

        if(ViewState["inline"].ToString()!=""){
			Response.Redirect(Session["ButtonBack"].ToString());
			return;
        }

        Response.Redirect("EReqComment.aspx?sys_request_id=" + ViewState["sys_request_id"] + "&sys_username=" + ViewState["sys_username"]);
	}

	/// <summary>
	/// Passing true shows the HTML editor and hides the plain-text box, and false does the reverse,
	/// so exactly one editor is visible.
	/// </summary>
	private void HideEditorControls (bool bValue){
		textComments.Visible = !bValue;
		htmlComment.Visible = bValue;
	}

	/// <summary>
	/// Tries an exact parse with the session format string, the same one used to write the default
	/// date, under the current culture; if that fails or the format is missing, it falls back to
	/// Convert.ToDateTime, which throws on text it cannot parse.
	/// </summary>
	private DateTime ParseCommentDate(string s){
		DateTime dt;
		if (Session["strculture"] != null && DateTime.TryParseExact(s, Session["strculture"].ToString(), System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out dt))
			return dt;
		return Convert.ToDateTime(s);
	}


    /// <summary>
    /// Looks up the new status. When its sys_suspend is "2", it sends close notices; otherwise it
    /// sends change notices only if the status differs from the request's previous one. Each
    /// recipient group is gated by its own Application flag equal to "true" and is skipped when the
    /// name or the email is empty.
    /// </summary>
    private void SendEmailRequestStatusChangeNotification(DataRow drRequest, string newStatus) {
        // if newStatus = 2 (closed request), send notification to the usergroup and end user
        // if newStatus not = 2 (closed request), send status change notification to the usergroup, end user, and request owner for the selected request status option.
        string strPrevReqStatus = Convert.ToString(drRequest["sys_requeststatus"]);
        // drRequest was read before ReOpenReq ran, so the sys_requeststatus value above still
        // holds the status from before reopening; the comparison with newStatus is a plain string
        // test, for example "5" against "3" sends notices.
        string reqId = Convert.ToString(drRequest["sys_request_id"]);
        string reqClassId = Convert.ToString(drRequest["sys_requestclass_id"]);

        // If the status id has no row, the method returns without sending anything.
        DataSet ds = LibReqStatusDA.GetReqStatusById(newStatus);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {

            if (Convert.ToString(ds.Tables[0].Rows[0]["sys_suspend"]) == "2") {
                // closed request
                // send out email notification to the usergroup
                if (Application["appemailcloseusergroupflag"].ToString() == "true") {
                    string strUserGp = drRequest["sys_assignedtoanalgroup"].ToString();
                    if (strUserGp != "") {
                        DataSet dsUserInGp = UserDA.GetUserInGrpFullInfo(strUserGp);
                        if (dsUserInGp != null && dsUserInGp.Tables.Count > 0 && dsUserInGp.Tables[0].Rows.Count > 0) {
                            // Every member of the group with an email gets their own message;
                            // members without an email are skipped.
                            foreach (DataRow dr in dsUserInGp.Tables[0].Rows) {
                                string userHeaderEmail = Convert.ToString(dr["sys_email"]);
                                if (!string.IsNullOrEmpty(userHeaderEmail)) {
                                    LayUtil.SendOutEmail(Application, "req_close_usergroup", userHeaderEmail, dr["sys_username"].ToString(), "",
                                                        "request", reqId, reqClassId, RequestDA.GetReqMailCmd(reqId));
                                }
                            }
                        }
                    }
                }

                // send out email notification to the end user
                if (Application["appemailcloseenduserflag"].ToString() == "true") {
                    string strEUser = drRequest["sys_eusername"].ToString();
                    if (strEUser != "") {
                        DataSet dsEUser = UserDA.GetEUserInfo(strEUser);
                        if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0) {
                            string eUserHeaderEmail = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_email"]);
                            if (!string.IsNullOrEmpty(eUserHeaderEmail)) {
                                string strSignatureContent = "";
                                // The signature is the session user's name when the signature flag
                                // is on, and empty otherwise.
                                if (Application["appemailcloseenduserflagsignature"].ToString() == "true") {
                                    strSignatureContent = Session["User"].ToString();
                                }
                                LayUtil.SendOutEmail(Application, "req_close_enduser", eUserHeaderEmail, "", strEUser,
                                                    "request", reqId, reqClassId, RequestDA.GetReqMailCmd(reqId), strSignatureContent);
                            }
                        }
                    }
                }

                // send out email notification to the request owner
                if (Application["appemailcloseownerflag"].ToString() == "true") {
                    // Only the single user named in sys_ownedby is looked up, and only the first
                    // row's email is used.
                    string strUserGp = drRequest["sys_ownedby"].ToString();
                    if (strUserGp != "") {
                        DataSet dsUser = UserDA.GetUserInfo(strUserGp);
                        if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0) {
                            string userHeaderEmail = Convert.ToString(dsUser.Tables[0].Rows[0]["sys_email"]);
                            if (!string.IsNullOrEmpty(userHeaderEmail)) {
                                LayUtil.SendOutEmail(Application, "req_close_requestowner", userHeaderEmail, "", strUserGp,
                                                    "request", reqId, reqClassId, RequestDA.GetReqMailCmd(reqId));
                            }
                        }
                    }
                }
            } else {
                // new status is not closed status
                // if new status different than old status, send status change notification to the usergroup, end user, and request owner for the selected request status option.
                if (strPrevReqStatus != newStatus) {
                    // email usergroup
                    if (Application["appemailchangestatususergroupflag"].ToString() == "true") {
                        string strUserGp = Convert.ToString(drRequest["sys_assignedtoanalgroup"]);
                        if (strUserGp != "") {
                            DataSet dsUserInGp = UserDA.GetUserInGrpFullInfo(strUserGp);
                            if (dsUserInGp != null && dsUserInGp.Tables.Count > 0 && dsUserInGp.Tables[0].Rows.Count > 0) {
                                foreach (DataRow dr in dsUserInGp.Tables[0].Rows) {
                                    string userHeaderEmail = Convert.ToString(dr["sys_email"]);
                                    if (!string.IsNullOrEmpty(userHeaderEmail)) {
                                        LayUtil.SendOutEmail(Application, "req_changestatus_usergroup", userHeaderEmail, dr["sys_username"].ToString(), "",
                                                            "request", reqId, reqClassId, RequestDA.GetReqMailCmd(reqId));
                                    }
                                }
                            }
                        }
                    }

                    // email enduser
                    if (Application["appemailchangestatusenduserflag"].ToString() == "true") {
                        string sStatus = ds.Tables[0].Rows[0]["sys_status_value"].ToString();
                        // The end user gets a change notice only when the new status row's
                        // sys_status_value reads "True".
                        if (sStatus == "True") {
                            string strEUser = Convert.ToString(drRequest["sys_eusername"]);
                            if (strEUser != "") {
                                DataSet dsEUser = UserDA.GetEUserInfo(strEUser);
                                if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0) {
                                    string eUserHeaderEmail = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_email"]);
                                    if (!string.IsNullOrEmpty(eUserHeaderEmail)) {
                                        string strSignatureContent = "";
                                        if (Application["appemailchangestatusenduserflagsignature"].ToString() == "true") {
                                            strSignatureContent = Session["User"].ToString();
                                        }
                                        LayUtil.SendOutEmail(Application, "req_changestatus_enduser", eUserHeaderEmail, "", strEUser,
                                                            "request", reqId, reqClassId, RequestDA.GetReqMailCmd(reqId), strSignatureContent);
                                    }
                                }
                            }
                        }
                    }

                    // email request owner
                    if (Application["appemailchangestatusrequestownerflag"].ToString() == "true") {
                        string ddlValue = ds.Tables[0].Rows[0]["sys_status_ownervalue"].ToString();
                        // The owner gets a change notice only when the new status row's
                        // sys_status_ownervalue reads "True".
                        if (ddlValue == "True") {
                            string strOwner = Convert.ToString(drRequest["sys_ownedby"]);
                            if (strOwner != "") {
                                DataSet dsUser = UserDA.GetUserInfo(strOwner);
                                if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0) {
                                    string userHeaderEmail = Convert.ToString(dsUser.Tables[0].Rows[0]["sys_email"]);
                                    if (!string.IsNullOrEmpty(userHeaderEmail)) {
                                        LayUtil.SendOutEmail(Application, "req_changestatus_requestowner", userHeaderEmail, strOwner, "",
                                                            "request", reqId, reqClassId, RequestDA.GetReqMailCmd(reqId));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
