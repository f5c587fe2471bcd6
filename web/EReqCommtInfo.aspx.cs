/*
 * Lets a logged-in end user open one comment on a request read-only or write a new one, then saves
 * it and sends notices. On first load, InitCtrl copies the query string into ViewState, fills the
 * controls and marks an existing comment as read. It also picks the back link. When the save
 * button posts back, imgSave_Click reads those ViewState values to insert or update the comment
 * and stamp the request's comment date. It may email the assignee and may reopen the request
 * through SendEmailRequestStatusChangeNotification, then redirects to the same target the back
 * link uses.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;

public partial class EReqCommtInfo : System.Web.UI.Page
{
    /// <summary>
    /// Static, so a single value is shared by every request and user in the application rather than
    /// held per page instance.
    /// </summary>
    public static string dtID = "";
    /// <summary>
    /// The save handler declares local variables with this same name, and inside those blocks they
    /// hide this field.
    /// </summary>
    public string HTMLBody = string.Empty;

    /// <summary>
    /// Checks the end-user login first, then builds the page once; on postbacks the controls and
    /// ViewState keep what the first load set.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        // Runs before InitCtrl, which reads Session["User"] for the ownership check and the
        // default author.
        LayUtil.CheckLoginEUser(Session, Response);
        if (!IsPostBack)
        {

            
            InitCtrl();


            // These blocks fill a default date for a page opened without a comment id; only the
            // exact setting values "true" and "false" choose a branch, so any other value leaves
            // textDate as InitCtrl set it.
            if (this.ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "true")
            {
                DateTime now = DateTime.Now;
                // The session offset is in minutes: with UtcTimeset "-300", a server time of 15:00
                // is shown as 10:00, formatted with the session's culture string as the format.
                now = now.AddMinutes((System.Convert.ToInt32(Session["UtcTimeset"])));
                string formattedDate = now.ToString(Session["strculture"].ToString());
                textDate.Text = formattedDate;
            }
            if (this.ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "false") 
            {
                
                // Server local time in the default format, with no offset applied.
                textDate.Text = System.DateTime.Now.ToString();
            }
        }

        
    }

    #region Private Methods

    /// <summary>
    /// Reads the page's parameters into ViewState and sets the labels, the back link and the
    /// comment fields, choosing between viewing an existing comment and starting a new one.
    /// </summary>
    private void InitCtrl()
    {
        lbTTL.Text = "Edit " + Application["appcommentterm"];
        lbReqId.Text = Application["apprequestterm"] + " ID";
        lbComment.Text = Application["appcommentterm"].ToString();
        lbEUserAuthor.Text = Application["appenduserterm"].ToString() + " Author";
        
        // Held in ViewState because imgSave_Click runs on a postback and needs the same ids,
        // origin and editor mode that the first request carried.
        this.ViewState["sys_comment_id"] = LayUtil.GetQueryString(Request, "sys_comment_id");
        this.ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        this.ViewState["from"] = LayUtil.GetQueryString(Request, "from");
        this.ViewState["field"] = LayUtil.GetQueryString(Request, "field");
        this.ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");
        this.ViewState["CommentHTML"] = LayUtil.GetQueryString(Request, "CommentHTML");
       
        // Only the exact text "false" selects the plain text box; any other value, including an
        // absent parameter, shows the HTML editor.
        if (this.ViewState["CommentHTML"].ToString() == "false")
        {
            HideEditorControls(false);
            
        }
        else
        {
            HideEditorControls(true);
        }
       
        textReqId.Text = this.ViewState["sys_request_id"].ToString();
        string strCommtId = this.ViewState["sys_comment_id"].ToString();
        // A from value of "req" takes precedence over inline, and a non-empty inline uses the URL
        // held in Session["ButtonBack"]; imgSave_Click redirects with the same order after a save.
        if (this.ViewState["from"].ToString() == "req")
            hlBack.NavigateUrl = "EReqInfo.aspx?field=" + this.ViewState["field"] + "&sys_request_id=" + this.ViewState["sys_request_id"];
        else if (this.ViewState["inline"].ToString() != "")
            hlBack.NavigateUrl = Session["ButtonBack"].ToString();
        else
            hlBack.NavigateUrl = "EReqComment.aspx?sys_request_id=" + this.ViewState["sys_request_id"] + "&sys_username=" + this.ViewState["sys_username"];

        // A numeric comment id opens that comment read-only; anything else, such as an empty id,
        // prepares a new comment for the request in the query string.
        if (LayUtil.IsNumeric(strCommtId))
        {
            DataSet ds = RequestDA.GetCommentById(strCommtId);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {

                DataRow dr = ds.Tables[0].Rows[0];
                //Only a comment of a request the end user raised is shown.
                if (!RequestDA.IsEUserReq(dr["sys_request_id"].ToString(), Session["User"].ToString()))
                {
                    // Ends the response before any field is filled, so the page sends no comment
                    // data for a request the user did not raise.
                    Response.End();
                    return;
                }
                if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                {
                    // The converted value is discarded; the offset actually applied is converted
                    // again below.
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    {
                        Convert.ToInt32(Session["UtcTimeset"]);
                    }

                    // An empty stored date leaves textDate blank, because converting an empty
                    // string to a date would throw.
                    if (dr["sys_commentdate"].ToString() != "") 
                    {
                        // A stored 09:30 with UtcTimeset "+120" becomes 11:30 before formatting
                        // with the session culture string.
                        DateTime lastupdate = Convert.ToDateTime(dr["sys_commentdate"]).AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));

                        string formattedDate = lastupdate.ToString(Session["strculture"].ToString());
                        textDate.Text = formattedDate;
                    }
                    
                }
                else 
                {
                    // Without local time the stored value is shown as the database returned it,
                    // with no offset or culture format.
                    textDate.Text = dr["sys_commentdate"].ToString();
                }
               
                textSubject.Text = dr["sys_commentsubject"].ToString();

                // The body goes into whichever of the two editors HideEditorControls left visible.
                if (this.ViewState["CommentHTML"].ToString() == "false")
                {
                    textComments.Text = dr["sys_comment"].ToString();
                }
                else
                {
                    htmlComment.Content = dr["sys_comment"].ToString();
                }

                textEUserAuthor.Text = dr["sys_comment_euser"].ToString();
                // The hidden field carries the author's name to imgSave_Click, which passes it to
                // the insert or update call.
                sys_eusernameH.Text = textEUserAuthor.Text;
            }
            // Runs whether or not a row was found, so an existing comment id always gives a page
            // that cannot be edited or saved.
            textSubject.ReadOnly = true;
            htmlComment.Enabled = false;
            textComments.ReadOnly = true;
            imgSave.Visible = false;

            // Records the current end user as having read this comment each time the page opens
            // it.
            RequestDA.SetCommentEUserRead(strCommtId, Session["User"].ToString());
        }
        else
        {
            // A new comment's subject defaults to the request term and id, for example "Request
            // 42" when the term is "Request" and the id is 42.
            textSubject.Text = Application["apprequestterm"] + " " + this.ViewState["sys_request_id"];
            htmlComment.Content = ""; 
            textEUserAuthor.Text = Session["User"].ToString();
            sys_eusernameH.Text = textEUserAuthor.Text;
        }


        // Applies the font settings to every control in form1 after the fields are filled.
        LayUtil.SetFont(form1, Application);

    }


    #endregion

    #region Control Event Handler

    /// <summary>
    /// Saves the comment and stamps the request's comment date, then sends any configured notices
    /// and returns to the page the user came from.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // The ownership check below uses textReqId, which InitCtrl filled from the query string,
        // and it ends the response before any write is made.
        string strId = this.ViewState["sys_comment_id"].ToString();

        //A comment is saved only on a request the end user raised.
        if (!RequestDA.IsEUserReq(textReqId.Text, Session["User"].ToString()))
        {
            Response.End();
            return;
        }

        // A numeric id updates that comment with the current server time; otherwise a new comment
        // is inserted with the date typed in textDate, parsed with the session culture.
        if (LayUtil.IsNumeric(strId))
        {
            if (this.ViewState["CommentHTML"].ToString() == "false")
            {
                RequestDA.UpdComment(strId, textReqId.Text, DateTime.Now, textSubject.Text, textComments.Text, 
                                    sys_userH.Text, sys_eusernameH.Text, "1", sys_usergroupH.Text);
                // Every save also sets the request's own comment date to the current server time.
                RequestDA.UpdCommentdate(textReqId.Text, System.DateTime.Now);
            }
            else
            {
                string HTMLBody = htmlComment.Content;
                // When the HTML contains "<base href=" after its first character, every "<base"
                // tag opening is rewritten to "<a" before storing.
                if (HTMLBody.IndexOf("<base href=") > 0) {
                    HTMLBody = HTMLBody.Replace("<base", "<a");
                }

                RequestDA.UpdComment(strId, textReqId.Text, DateTime.Now, textSubject.Text, HTMLBody,
                                   sys_userH.Text, sys_eusernameH.Text, "1", sys_usergroupH.Text);
                RequestDA.UpdCommentdate(textReqId.Text, System.DateTime.Now);
            }
        }
        else
        {
            if (this.ViewState["CommentHTML"].ToString() == "false")
            {
                // The insert returns the new comment's id, which replaces strId so the read mark
                // and the mail lookups below refer to the saved comment.
                strId = RequestDA.InsComment(textReqId.Text, LayUtil.ParseCommentDate(textDate.Text, Session["strculture"]), textSubject.Text, textComments.Text,
                                    sys_userH.Text, sys_eusernameH.Text, "1", sys_usergroupH.Text);
                RequestDA.UpdCommentdate(textReqId.Text, System.DateTime.Now);
            }
            else
            {
                string HTMLBody = htmlComment.Content;
                if (HTMLBody.IndexOf("<base href=") > 0)
                {
                    HTMLBody = HTMLBody.Replace("<base", "<a");
                }

                strId = RequestDA.InsComment(textReqId.Text, LayUtil.ParseCommentDate(textDate.Text, Session["strculture"]), textSubject.Text, HTMLBody,
                                    sys_userH.Text, sys_eusernameH.Text, "1", sys_usergroupH.Text);
                RequestDA.UpdCommentdate(textReqId.Text, System.DateTime.Now);
            }

     
            // Marks the new comment as read by its author.
            RequestDA.InsCommentEUserRead(strId, Session["User"].ToString());
          
        }

        // Shared by the two blocks below so the comment's full request row is loaded at most once
        // per save.
        DataSet ds = null;

        // When enabled, the user the request is assigned to is emailed, but only if both the
        // assignment and that user's email address are non-empty.
        if (SysDA.GetSettingValue("appemailuserendusercomment", Application) == "true")
        {
            if (ds == null)
            {
                ds = RequestDA.GetReqCommFullInfo(strId);
            }

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                if (dr["sys_assignedto"].ToString() != "")
                {
                    DataSet dsnu = UserDA.GetUserInfo(dr["sys_assignedto"].ToString());
                    if (dsnu != null && dsnu.Tables.Count > 0 && dsnu.Tables[0].Rows.Count > 0)
                    {
                        DataRow drnu = dsnu.Tables[0].Rows[0];
                        if (drnu["sys_email"].ToString() != "")
                        {
                            LayUtil.SendOutEmail(Application, "comment_add_notify_user", drnu["sys_email"].ToString(),
                                                dr["sys_assignedto"].ToString(), "", "request", this.ViewState["sys_request_id"].ToString(), 
                                                dr["sys_requestclass_id"].ToString(),
                                                RequestDA.GetReqCommentsMailCmd(strId));
                        }
                    }
                }
            }
        }


        // The setting holds the status to reopen to; an empty value or "Off" turns the reopen step
        // off.
        string strReqClosedStatus = SysDA.GetSettingValue("closedreqchgstatusoncomment", Application);
        if (!string.IsNullOrEmpty(strReqClosedStatus) && strReqClosedStatus != "Off") 
        {
            if (ds == null)
            {
                ds = RequestDA.GetReqCommFullInfo(strId);
            }


            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {

                DataRow dr = ds.Tables[0].Rows[0];

                string strRequestId = Convert.ToString(dr["sys_request_id"]);

                // A request is reopened only when its current status has a suspend value of 2, the
                // same value the notification method handles as its close case.
                if (RequestDA.GetReqStatusSuspend(strRequestId) == 2)
                {
                    RequestDA.ReOpenReq(strRequestId, SysDA.GetSettingValue("closedreqchgstatusoncomment", Application)); 
                    
                    // dr was loaded before ReOpenReq ran, so its sys_requeststatus still holds the
                    // status the request had before reopening, which the notification method
                    // compares against.
                    SendEmailRequestStatusChangeNotification(dr, SysDA.GetSettingValue("closedreqchgstatusoncomment", Application));
                }
            }
        }
              

        // Same precedence as the back link in InitCtrl: from=req first, then a non-empty inline,
        // then the comment list.
        if (this.ViewState["from"].ToString() == "req")
            Response.Redirect("EReqInfo.aspx?field=" + this.ViewState["field"] + "&sys_request_id=" + this.ViewState["sys_request_id"]);
        else if (this.ViewState["inline"].ToString() != "")
            Response.Redirect(Session["ButtonBack"].ToString());
        else
           Response.Redirect("EReqComment.aspx?sys_request_id=" + this.ViewState["sys_request_id"]+"&sys_username="+this.ViewState["sys_username"]);            
    }
    #endregion

    /// <summary>
    /// True shows the HTML editor and false shows the plain text box, so exactly one of the two is
    /// visible at a time.
    /// </summary>
    private void HideEditorControls(bool bValue)
    {
        textComments.Visible = !bValue;
        htmlComment.Visible = bValue;
    }

    /// <summary>
    /// Looks up newStatus and emails group members, the end user and the owner, each behind its own
    /// application flag, using close templates when that status has suspend "2" and change
    /// templates otherwise.
    /// </summary>
    private void SendEmailRequestStatusChangeNotification(DataRow drRequest, string newStatus)
    {
        string strOldStatus = Convert.ToString(drRequest["sys_requeststatus"]);

        string strReqId = Convert.ToString(drRequest["sys_request_id"]);
        string strTypeId = Convert.ToString(drRequest["sys_requestclass_id"]);

        // Without a row for the new status nothing is sent at all.
        DataSet dsCheck = LibReqStatusDA.GetReqStatusById(newStatus);

        if (dsCheck != null && dsCheck.Tables.Count > 0 && dsCheck.Tables[0].Rows.Count > 0)
        {
            string strReqSuspend = Convert.ToString(dsCheck.Tables[0].Rows[0]["sys_suspend"]);
            if (strReqSuspend == "2")
            {
                // Every member of the assigned analyst group with a non-empty email gets a
                // separate message.
                if (Application["appemailcloseusergroupflag"].ToString() == "true")
                {
                    string strGroupId = drRequest["sys_assignedtoanalgroup"].ToString();
                    if (strGroupId != "")
                    {
                        DataSet ds = UserDA.GetUserInGrpFullInfo(strGroupId);
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in ds.Tables[0].Rows)
                            {
                                string strEmail = Convert.ToString(dr["sys_email"]);
                                if (!string.IsNullOrEmpty(strEmail))
                                {
                                    LayUtil.SendOutEmail(Application, "req_close_usergroup", strEmail,
                                                        dr["sys_username"].ToString(), "", "request", strReqId, strTypeId,
                                                        RequestDA.GetReqMailCmd(strReqId));
                                }
                            }
                        }
                    }

                }

                // When the signature flag is "true", the current session user's name is passed as
                // the extra last argument; otherwise an empty string is passed.
                if (Application["appemailcloseenduserflag"].ToString() == "true")
                {
                    string strEndUser = drRequest["sys_eusername"].ToString();
                    if (strEndUser != "")
                    {
                        DataSet ds = UserDA.GetEUserInfo(strEndUser);
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            string strEmail = Convert.ToString(ds.Tables[0].Rows[0]["sys_email"]);
                            if (!string.IsNullOrEmpty(strEmail))
                            {
                                string strUserName = "";
                                if (Application["appemailcloseenduserflagsignature"].ToString() == "true") {
                                    strUserName = Session["User"].ToString();
                                }

                                LayUtil.SendOutEmail(Application, "req_close_enduser", strEmail, "",
                                                     strEndUser, "request", strReqId, strTypeId,
                                                   RequestDA.GetReqMailCmd(strReqId), strUserName);
                            }
                        }
                    }
                }

                // The owner's address comes from the user table, looked up by the sys_ownedby
                // name.
                if (Application["appemailcloseownerflag"].ToString() == "true")
                {
                    string strOwner = drRequest["sys_ownedby"].ToString();
                    if (strOwner != "")
                    {
                        DataSet ds = UserDA.GetUserInfo(strOwner);
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            string strEmail = Convert.ToString(ds.Tables[0].Rows[0]["sys_email"]);
                            if (!string.IsNullOrEmpty(strEmail))
                            {
                                LayUtil.SendOutEmail(Application, "req_close_requestowner", strEmail, "",
                                                     strOwner, "request", strReqId, strTypeId,
                                                     RequestDA.GetReqMailCmd(strReqId));
                            }
                        }
                    }
                }
                
                
                
            }
            else if (strOldStatus != newStatus)
            {
                // Reached only when the new status is not a suspend "2" status and differs from
                // the old one as an exact string match, so a request whose status is unchanged
                // gets no change notices.
                if (Application["appemailchangestatususergroupflag"].ToString() == "true")
                {
                    string strGroupId = Convert.ToString(drRequest["sys_assignedtoanalgroup"]);
                    if (strGroupId != "")
                    {
                        DataSet ds = UserDA.GetUserInGrpFullInfo(strGroupId);
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in ds.Tables[0].Rows)
                            {
                                string strEmail = Convert.ToString(dr["sys_email"]);
                                if (!string.IsNullOrEmpty(strEmail))
                                {
                                    LayUtil.SendOutEmail(Application, "req_changestatus_usergroup", strEmail,
                                                         dr["sys_username"].ToString(), "", "request", strReqId, strTypeId,
                                                         RequestDA.GetReqMailCmd(strReqId));
                                }
                            }
                        }
                    }

                }

                if (Application["appemailchangestatusenduserflag"].ToString() == "true")
                {
                    // The end user is emailed only when the new status row's sys_status_value
                    // reads exactly "True", in addition to the flag being on.
                    string strOpenEmail = dsCheck.Tables[0].Rows[0]["sys_status_value"].ToString();
                    if (strOpenEmail == "True")
                    {
                        string strEndUser = Convert.ToString(drRequest["sys_eusername"]);
                        if (!string.IsNullOrEmpty(strEndUser))
                        {
                            DataSet ds = UserDA.GetEUserInfo(strEndUser);
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                            {
                                string strEmail = Convert.ToString(ds.Tables[0].Rows[0]["sys_email"]);
                                if (!string.IsNullOrEmpty(strEmail))
                                {
                                    string strUserName = "";
                                    if (Application["appemailchangestatusenduserflagsignature"].ToString() == "true")
                                    {
                                        strUserName = Session["User"].ToString();
                                    }

                                    LayUtil.SendOutEmail(Application, "req_changestatus_enduser", strEmail, "",
                                                        strEndUser, "request", strReqId, strTypeId,
                                                        RequestDA.GetReqMailCmd(strReqId), strUserName);
                                }
                            }
                        }
                    }
                }

                if (Application["appemailchangestatusrequestownerflag"].ToString() == "true")
                {
                    // The owner is emailed only when the new status row's sys_status_ownervalue
                    // reads exactly "True", in addition to the flag being on.
                    string strOpenOwnerEmail = dsCheck.Tables[0].Rows[0]["sys_status_ownervalue"].ToString();
                    if (strOpenOwnerEmail == "True")
                    {
                        string strOwner = Convert.ToString(drRequest["sys_ownedby"]);
                        if (!string.IsNullOrEmpty(strOwner))
                        {
                            DataSet dsOwner = UserDA.GetUserInfo(strOwner);
                            if (dsOwner != null && dsOwner.Tables.Count > 0 && dsOwner.Tables[0].Rows.Count > 0)
                            {
                                string strEmail = Convert.ToString(dsOwner.Tables[0].Rows[0]["sys_email"]);
                                if (!string.IsNullOrEmpty(strEmail))
                                {
                                    LayUtil.SendOutEmail(Application, "req_changestatus_requestowner", strEmail,
                                                        strOwner, "", "request", strReqId, strTypeId,
                                                        RequestDA.GetReqMailCmd(strReqId));
                                }
                            }
                        }
                    }
                }
                
            }
        }
    }

    
}
