/*
 * A logged-in end user uses this page to view, create or edit a comment on a problem, or to turn
 * an incoming mail into such a comment. Page_Load checks the login and the "apprpclevel" setting,
 * then on the first request picks a path by the comment id in the query string. With no id it
 * opens an editable form through InitCtrl; with an id it opens a read-only view through
 * InitCtrlViewPrb. Both init methods copy query-string values into ViewState, and the hidden text
 * boxes hold the problem id and author. imgSave_Click reads these on postback to save, notify,
 * move mail attachments and redirect.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web;

public partial class EProblemCommtInfo : System.Web.UI.Page
{
    /// <summary>
    /// Because the field is static, one value is shared by every request and every user of this
    /// page in the application, not kept per session.
    /// </summary>
    public static string dtID = "";


    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs on every request, postbacks included, before anything else on the
        // page is touched.
        LayUtil.CheckLoginEUser(this.Session, Response);

        if (!IsPostBack)
        {
            // Any setting value other than "true" stops the response here, so nothing on the page
            // is rendered or filled.
            if(SysDA.GetSettingValue("apprpclevel", this.Application) !="true")
            {
                Response.End();
            }
            else
            {
                // The id is kept in ViewState because imgSave_Click reads it from there on
                // postback to choose between update and insert.
                this.ViewState["sys_comment_id"] = LayUtil.GetQueryString(Request, "sys_comment_id");
                // An empty id means a new comment: editor controls are set up for input and
                // InitCtrl fills the default values; otherwise the read-only view is built.
                if (this.ViewState["sys_comment_id"].ToString() == "")
                {
                    UnHideEditorControls(true);
                    InitCtrl();
                    if (this.ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", this.Application) == "true")
                    {
                        //添加或删除分钟获得客户
                        DateTime dtCust = System.DateTime.Now.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                        // The session value "strculture" is passed to DateTime.ToString as a
                        // format string. Convert.ToInt32 turns a null "UtcTimeset" into 0, so the
                        // server time is then shown unshifted; with "-60", a server time of 10:00
                        // shows as 09:00.
                        string strDtCust = dtCust.ToString(Session["strculture"].ToString());
                        textDate.Text = strDtCust;
                    }
                    // For a setting value other than "true" or "false", neither branch runs and
                    // textDate keeps whatever InitCtrl put there.
                    if (this.ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", this.Application) == "false")
                    {
                        textDate.Text = System.DateTime.Now.ToString();
                    }

                }
                else
                {
                    HideEditorControls(true);
                    InitCtrlViewPrb();
                }

            }


        }
    }

    /// <summary>
    /// Builds the read-only view of an existing comment. It reads the query values, sets the back
    /// link and labels, loads the comment row, shows its date shifted to client time when that is
    /// enabled, and marks the comment read for the session user.
    /// </summary>
    private void InitCtrlViewPrb()
    {
        this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        this.ViewState["sys_comment_id"] = LayUtil.GetQueryString(Request, "sys_comment_id");
        this.ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        this.ViewState["sys_mail_id"] = LayUtil.GetQueryString(Request, "sys_mail_id");
        this.ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");
        this.ViewState["from"] = LayUtil.GetQueryString(Request, "from");
        this.ViewState["field"] = LayUtil.GetQueryString(Request, "field");
        this.ViewState["CommentHTML"] = LayUtil.GetQueryString(Request, "CommentHTML");


        // The back link checks from=problem first, then inline (which uses the URL saved in
        // Session "ButtonBack"), and falls back to the problem's comment list; this view has no
        // mail branch.
        if (this.ViewState["from"].ToString() == "problem")
        {
            this.hlBack.NavigateUrl = "EProblemInfo.aspx?field=" + this.ViewState["field"]  + "&sys_problem_id=" + this.ViewState["sys_problem_id"];
        }
        else if (this.ViewState["inline"].ToString() != "")
        {
            this.hlBack.NavigateUrl = Session["ButtonBack"].ToString();
        }
        else
        {
            this.hlBack.NavigateUrl = "EProblemComment.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "&sys_username=" + this.ViewState["sys_username"];
        }
        

        // Labels come from application-wide terms: for example, an "appcommentterm" of "Note"
        // gives the title "Edit Note".
        this.lbTTL.Text = "Edit " + this.Application["appcommentterm"];            
        lbProblemId.Text = "Problem ID";
        lbComment.Text = this.Application["appcommentterm"].ToString();
        lbAuthor.Text = this.Application["appuserterm"].ToString() + " Author";

        
        this.textProblemId.Text = this.ViewState["sys_problem_id"].ToString();
        // The hidden sys_problem_idH copy is the one imgSave_Click validates and saves against.
        this.sys_problem_idH.Text = this.textProblemId.Text;

        string intKey = this.ViewState["sys_comment_id"].ToString();
        DataSet dsCall = UserDA.GetEUserInfo(Session["User"].ToString());
        // Only a numeric key loads the row and marks it read; otherwise the fields stay empty.
        if (LayUtil.IsNumeric(intKey))
        {

            DataSet ds = RequestDA.GetCommentById(intKey);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                //Only a problem's comment is shown; a request's comment is its end user's.
                if (dr["sys_problem_id"].ToString() == "")
                {
                    // A comment with no problem id belongs to a request, so the response stops
                    // without showing it.
                    Response.End();
                    return;
                }

                if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
                {
                    //UTC offset Client minus Server time
                    int minOffset = 0;
                    // The offset stays 0 when "UtcTimeset" is "+0", empty or null. A value of
                    // "330" moves a stored 08:00 to 13:30.
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    {
                        minOffset = Convert.ToInt32(Session["UtcTimeset"]);
                    }
                    // An empty stored date leaves textDate blank instead of passing "" to
                    // Convert.ToDateTime.
                    if (dr["sys_commentdate"].ToString() != "")
                    {
                        DateTime dt = Convert.ToDateTime (dr["sys_commentdate"]).AddMinutes(minOffset);
                        string strDt = dt.ToString(Session["strculture"].ToString());
                        this.textDate.Text = strDt;
                    }
                }
                else
                {
                    this.textDate.Text = dr["sys_commentdate"].ToString();
                }

                this.textSubject.Text = dr["sys_commentsubject"].ToString();
                // Only the exact query value "false" shows the plain text box and hides the rich
                // editor; any other value, empty included, puts the body into the HTML editor.
                if (this.ViewState["CommentHTML"].ToString() == "false")
                {
                    this.textComments.Text = dr["sys_comment"].ToString();
                    this.textComments.Visible = true;
                    this.htmlComment.Visible = false;
                }
                else
                {
                    this.htmlComment.Content = dr["sys_comment"].ToString();
                }

                this.textAuthor.Text = dr["sys_comment_user"].ToString();

            }
            // These lock the view even when no comment row was found.
            this.textSubject.ReadOnly = true;
            this.htmlComment.Enabled = false;
            this.imgSave.Visible = false;

            RequestDA.SetCommentRead(intKey, this.Session["User"].ToString());
        }

        LayUtil.SetFont(form1, this.Application);
    }

    /// <summary>
    /// Builds the editable form. It uses the same query state and back link as the view, plus a
    /// mail branch, and sets the editor's upload limits and URL filter. Fields are then filled from
    /// an existing comment, from an incoming mail, or with defaults.
    /// </summary>
    private void InitCtrl()
    {

        this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        this.ViewState["sys_comment_id"] = LayUtil.GetQueryString(Request, "sys_comment_id");
        this.ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        this.ViewState["sys_mail_id"] = LayUtil.GetQueryString(Request, "sys_mail_id");
        this.ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");
        this.ViewState["from"] = LayUtil.GetQueryString(Request, "from");
        this.ViewState["field"] = LayUtil.GetQueryString(Request, "field");
        this.ViewState["CommentHTML"] = LayUtil.GetQueryString(Request, "CommentHTML");


        if (this.ViewState["from"].ToString() == "problem")
        {
            this.hlBack.NavigateUrl = "EProblemInfo.aspx?field=" + this.ViewState["field"]  + "&sys_problem_id=" + this.ViewState["sys_problem_id"];
        }
        else if (this.ViewState["inline"].ToString() != "")
        {
            this.hlBack.NavigateUrl = Session["ButtonBack"].ToString();
        }
        else if (this.ViewState["sys_mail_id"].ToString() != "")
        {
            // The mail list link is used only when neither from=problem nor inline applies.
            this.hlBack.NavigateUrl = "InMailInfo.aspx?sys_mail_id=" + this.ViewState["sys_mail_id"].ToString();
        }
        else
        {
            this.hlBack.NavigateUrl = "EProblemComment.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "&sys_username=" + this.ViewState["sys_username"];
        }
        

        // Every file manager of the rich editor gets the same upload cap from
        // LayUtil.RadEditorMaxUploadFileSize.
        htmlComment.DocumentManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.MediaManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.ImageManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.FlashManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.SilverlightManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.TemplateManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        // The MakeUrlsAbsolute filter rewrites relative links in the editor content as absolute
        // URLs.
        htmlComment.EnableFilter(Telerik.Web.UI.EditorFilters.MakeUrlsAbsolute);


        this.lbTTL.Text = "Edit " + this.Application["appcommentterm"];            
        lbProblemId.Text = "Problem ID";
        lbComment.Text = this.Application["appcommentterm"].ToString();
        lbAuthor.Text = this.Application["appuserterm"].ToString() + " Author";

        this.textProblemId.Text = this.ViewState["sys_problem_id"].ToString();
        this.sys_problem_idH.Text = this.textProblemId.Text;

        string intKey = this.ViewState["sys_comment_id"].ToString();
        DataSet dsU = UserDA.GetEUserInfo(Session["User"].ToString());

        LayUtil.SetHtmlEditorPath(this.Page, htmlComment);

        // A numeric key loads an existing comment's date, subject and author, and switches the
        // editor to Preview with the toolbar shown only on focus.
        if (LayUtil.IsNumeric(intKey))
        {
            //Update
            DataSet ds = RequestDA.GetCommentById(intKey);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];

                if (SysDA.GetSettingValue("applocaltime", this.Application) == "true")
                {
                    //UTC offset Client minus Server time
                    int minOffset = 0;
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    {
                        minOffset = Convert.ToInt32(Session["UtcTimeset"]);
                    }
                    if (dr["sys_commentdate"].ToString() != "")
                    {
                        DateTime dt = Convert.ToDateTime (dr["sys_commentdate"]).AddMinutes(minOffset);
                        string strDt = dt.ToString(Session["strculture"].ToString());
                        this.textDate.Text = strDt;
                    }
                }
                else
                {
                    this.textDate.Text = dr["sys_commentdate"].ToString();
                }
                this.textSubject.Text = dr["sys_commentsubject"].ToString();

                this.textAuthor.Text = dr["sys_comment_user"].ToString();
                // sys_userH carries the author across the postback next to the visible textAuthor.
                this.sys_userH.Text = this.textAuthor.Text;

            }
            this.textSubject.ReadOnly = true;
            htmlComment.EditModes = Telerik.Web.UI.EditModes.Preview;
            htmlComment.ToolbarMode = Telerik.Web.UI.EditorToolbarMode.ShowOnFocus;

            RequestDA.SetCommentRead(intKey, this.Session["User"].ToString());

        }
        else
        {
            //Create From Email

            string sys_mail_id = this.ViewState["sys_mail_id"].ToString();
            // A numeric mail id turns an incoming mail into a new comment. The problem id is taken
            // from the mail subject by MailDA.GetIdFrmText, and the date, subject and body are
            // copied.
            if (LayUtil.IsNumeric(sys_mail_id))
            {
                DataSet dsEmail = MailDA.LoadMailInById(sys_mail_id);
                if (dsEmail != null && dsEmail.Tables.Count > 0 && dsEmail.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = dsEmail.Tables[0].Rows[0];

                    //Problem
                    string strPID = MailDA.GetIdFrmText(dr["sys_mail_subject"].ToString(), "Problem", "p");

                    this.textProblemId.Text = strPID;
                    this.sys_problem_idH.Text = this.textProblemId.Text;

                    this.textDate.Text = dr["sys_mail_date"].ToString();
                    this.textSubject.Text = dr["sys_mail_subject"].ToString();

                    if (dr["sys_mail_html"].ToString() == "false")
                    {
                        // "\r\n" is replaced first so that a Windows line break becomes one "<br
                        // />" and not two: "a\r\nb" becomes "a<br />b", and lone "\n" or "\r" are
                        // then converted the same way.
                        this.htmlComment.Content = dr["sys_mail_body"].ToString().Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
                    }
                    else
                    {
                        this.htmlComment.Content = dr["sys_mail_body"].ToString();
                    }
                }

                // The author is the session user even when no mail row was found.
                this.textAuthor.Text = this.Session["User"].ToString();
                this.sys_userH.Text = this.textAuthor.Text;
            }
            else
            {
                // With neither a comment nor a mail, the subject defaults to "Problem " plus the
                // query id; for id 42 that is "Problem 42".
                this.textSubject.Text = "Problem " + this.ViewState["sys_problem_id"];
                this.htmlComment.Content = "";


                this.textAuthor.Text = this.Session["User"].ToString();
                this.sys_userH.Text = this.textAuthor.Text;

                this.sys_problem_idH.Text = this.textProblemId.Text;
            }

        }

        LayUtil.SetFont(form1, this.Application);

    }

    /// <summary>
    /// Saves the form. It first checks the problem id in the hidden field, then updates or inserts
    /// the comment and notifies the assigned user. A mail-based comment then has its attachments
    /// copied, its mail deleted and the user sent to the mail list; otherwise the user returns to
    /// where the page was opened from.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {


        DataSet dsPrb = ProblemDA.GetProblemById(this.sys_problem_idH.Text);

        // An unknown problem id stops here with a dialog message, and nothing is saved.
        if (dsPrb == null || dsPrb.Tables.Count <= 0 || dsPrb.Tables[0].Rows.Count <= 0)
        {
            ShowMsg("Problem id is not correct!");
            return;
        }

        string intKey = this.ViewState["sys_comment_id"].ToString();
        string sys_mail_id = this.ViewState["sys_mail_id"].ToString();

        DataSet dsPCom = null;
        DataRow drPCom = null;

        //sys_orginalcomment
        string sOC = "";
        // An update stamps the current server time, while an insert parses textDate with the
        // session's "strculture". The insert returns the new id, which is used for the read mark
        // and the notification.
        if (LayUtil.IsNumeric(intKey))
        {
            ProblemDA.EuserUpdComment(intKey, this.sys_problem_idH.Text, System.DateTime.Now, this.textSubject.Text, this.htmlComment.Content, this.textAuthor.Text, sOC);
        }
        else
        {
            intKey = ProblemDA.EuserInsComment(this.sys_problem_idH.Text, LayUtil.ParseCommentDate(this.textDate.Text, Session["strculture"]), this.textSubject.Text, this.htmlComment.Content, this.textAuthor.Text, sOC);
            RequestDA.InsCommentEUserRead(intKey, this.Session["User"].ToString());
        }


        //Notify the assigned user by email
        string sPid = this.sys_problem_idH.Text;
        // dsPCom is still null at this point, so the full comment info is always loaded for the
        // saved id.
        if (dsPCom == null)
        {
            dsPCom = ProblemDA.GetPrbCommFullInfo(intKey);
        }
        // Mail goes out only when the setting is "true", the comment row exists, it has an
        // assignee, and that user has an email address. Errors from SendOutEmail are caught and
        // ignored, so the save still redirects.
        if (SysDA.GetSettingValue("appemailproblemuserendusercomment", this.Application) == "true")
        {
            if (dsPCom != null && dsPCom.Tables.Count > 0 && dsPCom.Tables[0].Rows.Count > 0)
            {
                drPCom = dsPCom.Tables[0].Rows[0];
                if (drPCom["sys_assignedto"].ToString() != "")
                {
                    DataSet userDS = UserDA.GetUserInfo(drPCom["sys_assignedto"].ToString());
                    if (userDS != null && userDS.Tables.Count > 0 && userDS.Tables[0].Rows.Count > 0)
                    {
                        DataRow userDR = userDS.Tables[0].Rows[0];
                        if (userDR["sys_email"].ToString() != "")
                        {
                            try
                            {
                                LayUtil.SendOutEmail(this.Application, "commentproblem_add_notify_user", userDR["sys_email"].ToString(), "", "", "problem", sPid, "", ProblemDA.GetProblemCommentsMailCmd(intKey));
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
        }



        //Move attachements
        if (LayUtil.IsNumeric(sys_mail_id))
        {
            // If the copy fails, the message is shown and the mail is kept, although the comment
            // is already saved. The mail is deleted only after a successful copy.
            if(!ProblemDA.CopyAttachFrmMail(sys_mail_id, this.sys_problem_idH.Text))
            {
                ShowMsg("Failed to copy all attachements!");
                return;
                
            }
            else
            {
                //Delete mail
                MailDA.DelMailIn(sys_mail_id);
            }

            string sMailList;
            if (Session["MailList"] != null)
            {
                sMailList = Session["MailList"].ToString();
            }
            else
            {
                sMailList = "UserEMailPending.aspx?back=true";
            }
            // Response.Redirect(string) ends the response, so on the mail path the back redirects
            // below are not reached.
            Response.Redirect(sMailList);

        }

        //goto back
        if (this.ViewState["from"].ToString() == "problem")
        {
            Response.Redirect("EProblemInfo.aspx?field=" + this.ViewState["field"] + "&sys_problem_id=" + this.ViewState["sys_problem_id"]);
        }
        else if (this.ViewState["inline"].ToString() != "")
        {
            Response.Redirect(Session["ButtonBack"].ToString());
        }
        else
        {
            Response.Redirect("EProblemComment.aspx?sys_problem_id=" + this.ViewState["sys_problem_id"] + "&sys_username=" + this.ViewState["sys_username"]);
        }


    }



    /// <summary>
    /// Puts the text into lbMsg and opens the dialog centred on the page; InitCtrl and
    /// InitCtrlViewPrb hide it again on first load.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        this.lbMsg.Text = strMsg;
        this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        this.dialogMsg.MaintainLocationOnScroll = false;
        this.dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    /// <summary>
    /// With true this sets read mode: the rich editor is shown, the plain text box is hidden, the
    /// subject is read-only, and the save and problem-picker buttons are hidden; false reverses
    /// each setting.
    /// </summary>
    private void HideEditorControls(bool bValue)
    {
        //for read
        this.textComments.Visible = !bValue;
        this.htmlComment.Visible = bValue;

        this.textSubject.ReadOnly = bValue;

        this.imgSave.Visible = !bValue;
        this.imgSelProblemId.Visible = !bValue;

    }

    /// <summary>
    /// Sets the same three properties as HideEditorControls but leaves the save and problem-picker
    /// buttons as they are. With true the editor is visible and the subject is read-only.
    /// </summary>
    private void UnHideEditorControls(bool bValue)
    {
        //for creating
        this.textComments.Visible = !bValue;
        this.htmlComment.Visible = bValue;

        this.textSubject.ReadOnly = bValue;

    }

}
