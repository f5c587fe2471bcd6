/*
 * Code-behind for a page that edits an existing comment on a problem record or creates a new one,
 * either blank or prefilled from an incoming mail. Page_Load checks the login on every request
 * and, on the first request only, calls InitCtrl, which copies query-string values into ViewState,
 * fills the form and shows only the notification controls that settings allow. imgSave_Click later
 * reads those ViewState values and the hidden text boxes to save the comment. It then mails the
 * assignee, the end user and every listed extra recipient, cleans up an imported mail and
 * redirects. ShowMsg reports failures in a dialog instead of redirecting.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class ProblemCommtInfo : System.Web.UI.Page
{
    /// <summary>
    /// Static, so a single value is shared by every request and every user of this page type, not
    /// held per page instance.
    /// </summary>
    public static string dtID = "";

    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected HyperLink hlBack;
    protected ImageButton imgSave;
    protected Label lbProblemId;
    protected TextBox textProblemId;
    protected ImageButton imgSelProblemId;
    protected Label Label1;
    protected TextBox textDate;
    protected Label Label3;
    protected TextBox textSubject;
    protected Label lbComment;
    protected Telerik.Web.UI.RadEditor htmlComment;
    protected Label lbAuthor;
    protected TextBox textAuthor;
    protected ImageButton imgSelUser;
    protected Label lbUserNotification;
    protected Telerik.Web.UI.RadListBox rlbUserNotification;
    protected Label lbResGrp;
    protected TextBox textResGrp;
    protected ImageButton imgSelGrp;
    protected Label lbSelUser;
    protected HyperLink hlSelUser;
    protected Label Label2;
    protected Label Label5;
    protected Label lbSelEUser;
    protected HyperLink hlSelEUser;
    protected Label Label4;
    protected Label Label6;
    protected Label lbFreeInputEmail;
    protected TextBox tbFreeInputEmail;
    protected ImageButton imgAddFreeInputEmail;
    protected Label lbMsg;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    /// <summary>
    /// Hidden boxes carry the values that imgSave_Click saves (author, group, problem id), whatever
    /// the visible boxes show; sys_eusernameH must be empty for the end-user notification to be
    /// sent.
    /// </summary>
    protected TextBox sys_eusernameH;
    protected TextBox sys_userH;
    protected TextBox sys_usergroupH;
    protected TextBox sys_problem_idH;
    protected TextBox UserFieldH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected HtmlForm form1;

    /// <summary>
    /// Typed access to the request's profile, cast to the default profile type.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// Typed access to the running application instance, cast to the site's global application
    /// class.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// The login check runs before anything else on every request, postbacks included; form setup
    /// happens only on the first request, so user edits survive a postback.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        
        if (!IsPostBack)
        {
            // When the setting is anything but "true", Response.End stops the request and sends an
            // empty page.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }

            // InitCtrl must run first, because the date logic below reads the sys_comment_id value
            // it stores in ViewState.
            InitCtrl();

            if (ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "true")
            {
                // The session's minute offset shifts the server's current time, and the session's
                // culture format string formats it; for example, an offset of "-300" shows a time
                // five hours earlier.
                System.DateTime t = System.DateTime.Now.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                string strTime = t.ToString(Session["strculture"].ToString());
                textDate.Text = strTime;
            }

            if (ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "false")
            {
                textDate.Text = System.DateTime.Now.ToString();
            }
        }
    }

    /// <summary>
    /// Stores the request's parameters in ViewState so imgSave_Click can read them on postback. It
    /// then loads the form in one of three modes: an existing comment (numeric comment id), a new
    /// comment from an incoming mail (numeric mail id), or a blank new comment.
    /// </summary>
    private void InitCtrl()
    {
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        ViewState["sys_comment_id"] = LayUtil.GetQueryString(Request, "sys_comment_id");
        ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        ViewState["sys_mail_id"] = LayUtil.GetQueryString(Request, "sys_mail_id");
        ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");
        ViewState["from"] = LayUtil.GetQueryString(Request, "from");
        ViewState["field"] = LayUtil.GetQueryString(Request, "field");

        // The back link is chosen in priority order: the problem page, then the session's stored
        // back URL for inline use, then the mail page, then the problem's comment list.
        if (ViewState["from"].ToString() == "problem")
        {
            hlBack.NavigateUrl = "ProblemInfo.aspx?field=" + ViewState["field"] + "&sys_problem_id=" + ViewState["sys_problem_id"];
        }
        else if (ViewState["inline"].ToString() != "")
        {
            hlBack.NavigateUrl = Session["ButtonBack"].ToString();
        }
        else if (ViewState["sys_mail_id"].ToString() != "")
        {
            hlBack.NavigateUrl = "InMailInfo.aspx?sys_mail_id=" + ViewState["sys_mail_id"].ToString();
        }
        else
        {
            hlBack.NavigateUrl = "ProblemComment.aspx?sys_problem_id=" + ViewState["sys_problem_id"] + "&sys_username=" + ViewState["sys_username"];
        }

        // Every upload manager of the editor gets the same size limit, and URLs in the content are
        // made absolute.
        htmlComment.DocumentManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.MediaManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.ImageManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.FlashManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.SilverlightManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.TemplateManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.EnableFilter(Telerik.Web.UI.EditorFilters.MakeUrlsAbsolute);

        // Label texts use the application-wide terms for "comment" and "user", so the page follows
        // the site's configured wording.
        lbTTL.Text = "Edit " + Application["appcommentterm"] ;
        lbProblemId.Text = "Problem ID" ;
        lbComment.Text = Application["appcommentterm"].ToString();
        lbAuthor.Text = Application["appuserterm"].ToString() + " Author" ;
        imgSelUser.AlternateText = imgSelUser.ToolTip = "Select " + Application["appuserterm"];
        imgSelGrp.AlternateText = imgSelGrp.ToolTip = "Select " + Application["appuserterm"] + " Group";
        lbResGrp.Text = "Restrict To " + Application["appuserterm"] + " Group";

        textProblemId.Text = ViewState["sys_problem_id"].ToString();
        sys_problem_idH.Text = textProblemId.Text;

        string strId = ViewState["sys_comment_id"].ToString();

        // The current user's record is loaded here; its sys_comment_edit column decides below
        // whether an existing comment can be edited.
        System.Data.DataSet sds2 = UserDA.GetUserInfo(Session["User"].ToString());
        LayUtil.SetHtmlEditorPath(this.Page, htmlComment);

        if (LayUtil.IsNumeric(strId))
        {
            System.Data.DataSet sds = RequestDA.GetCommentById(strId);
            if (sds != null && sds.Tables.Count > 0 && sds.Tables[0].Rows.Count > 0)
            {
                System.Data.DataRow sdr = sds.Tables[0].Rows[0];
                if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                {
                    int offminute = 0;
                    // The offset stays 0 when the session value is "+0", empty or missing;
                    // otherwise the stored comment date is shifted by that many minutes before
                    // display.
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] !="" && Session["UtcTimeset"] != null)
                    {
                        offminute = Convert.ToInt32(Session["UtcTimeset"]);
                    }
                    if (sdr["sys_commentdate"].ToString() != "")
                    {
                        System.DateTime t = System.Convert.ToDateTime(sdr["sys_commentdate"]).AddMinutes(offminute);
                        string strTime = t.ToString(Session["strculture"].ToString());
                        textDate.Text = strTime;
                    }
                }
                else
                {
                    // Without local time, the stored date is shown exactly as the database returns
                    // it.
                    textDate.Text = sdr["sys_commentdate"].ToString();
                }
                textSubject.Text = sdr["sys_commentsubject"].ToString();
                htmlComment.Content = sdr["sys_comment"].ToString();
                textAuthor.Text = sdr["sys_comment_user"].ToString();
                textResGrp.Text = sdr["sys_analgroup"].ToString();
                sys_userH.Text = textAuthor.Text;
                sys_usergroupH.Text = textResGrp.Text;
                // The list gets one item per address in sys_additionalEmail. Text is the address,
                // and the value is "E" plus the address, or "" for an empty piece. For example,
                // "a@x,b@y" gives values "Ea@x" and "Eb@y", and an empty column gives one item
                // with an empty value, which the save skips.
                if (sds != null && sds.Tables.Count > 0)
                {
                    rlbUserNotification.DataSource = sds;
                    foreach (System.Data.DataRow dr in sds.Tables[0].Rows)
                    {
                        string[] onNotif = Convert.ToString(dr["sys_additionalEmail"]).Split(',');

                        foreach (string notif in onNotif)
                        {
                            rlbUserNotification.Items.Add(new Telerik.Web.UI.RadListBoxItem(notif, notif == "" ? "" : "E" + notif));
                        }
                    }
                }
            }

            // A value of "0" makes the subject read-only, switches the editor to preview and hides
            // the author and group pickers. imgSave_Click separately keeps the stored values for
            // users without the edit right.
            if (sds2.Tables[0].Rows[0]["sys_comment_edit"].ToString() == "0")
            {
                textSubject.ReadOnly = true;
                htmlComment.EditModes = Telerik.Web.UI.EditModes.Preview;
                htmlComment.ToolbarMode = Telerik.Web.UI.EditorToolbarMode.Floating;
                imgSelUser.Visible = false;
                imgSelGrp.Visible = false;
            }

            // Opening an existing comment marks it as read for the current user.
            RequestDA.SetCommentRead(strId, Session["User"].ToString());
        }
        else
        {
            string strMail = ViewState["sys_mail_id"].ToString();
            if (LayUtil.IsNumeric(strMail))
            {
                System.Data.DataSet sds = MailDA.LoadMailInById(strMail);
                if (sds != null && sds.Tables.Count > 0 && sds.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataRow sdr = sds.Tables[0].Rows[0];
                    // The problem id is taken from the mail subject by MailDA.GetIdFrmText; the
                    // problem id box and its hidden copy are overwritten with the result.
                    string strReqId = MailDA.GetIdFrmText(sdr["sys_mail_subject"].ToString(), "Problem", "p");
                    textProblemId.Text = strReqId;
                    sys_problem_idH.Text = textProblemId.Text;
                    textDate.Text = sdr["sys_mail_date"].ToString();

                    textSubject.Text = sdr["sys_mail_subject"].ToString();
                    if (sdr["sys_mail_html"].ToString() == "false")
                    {
                        // Plain-text bodies get HTML line breaks. "\r\n" is replaced first, so a
                        // Windows line end becomes one break rather than two.
                        htmlComment.Content = sdr["sys_mail_body"].ToString().Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
                    }
                    else
                    {
                        htmlComment.Content = sdr["sys_mail_body"].ToString();
                    }

                    // The author is filled only when the sender's address matches a user record;
                    // otherwise the author stays empty.
                    System.Data.DataSet sds1 = UserDA.GetUserInfoByEmail(sdr["sys_mail_fromemail"].ToString());
                    if (sds1 != null && sds1.Tables.Count > 0 && sds1.Tables[0].Rows.Count > 0)
                    {
                        textAuthor.Text = sds1.Tables[0].Rows[0]["sys_username"].ToString();
                        sys_userH.Text = textAuthor.Text;
                    }
                }
            }
            else
            {
                // A blank new comment gets a default subject, for example "Problem 42" for problem
                // id 42, and the current user as author.
                textSubject.Text = "Problem " + ViewState["sys_problem_id"];
                htmlComment.Content = "";
                textAuthor.Text = Session["User"].ToString();
                sys_userH.Text = textAuthor.Text;
                sys_usergroupH.Text = textResGrp.Text;
                sys_problem_idH.Text = textProblemId.Text;
            }
        }

        // All notification controls are hidden first; each setting below then shows only the parts
        // it enables. The list and its label appear if any of the three settings is "true".
        lbSelUser.Text = "Select " + Application["appuserterm"];
        lbSelEUser.Text = "Select " + Application["appenduserterm"];
        rlbUserNotification.Visible = false;
        lbUserNotification.Visible = false;
        hlSelUser.Visible = false;
        lbSelUser.Visible = false;
        hlSelEUser.Visible = false;
        lbSelEUser.Visible = false;
        tbFreeInputEmail.Visible = false;
        imgAddFreeInputEmail.Visible = false;
        lbFreeInputEmail.Visible = false;
        if (SysDA.GetSettingValue("appemailproblemadditionaluserusercomment", Application) == "true" || SysDA.GetSettingValue("appemailproblemadditionalenduserusercomment", Application) == "true" || SysDA.GetSettingValue("appemailproblemadditionalexternalusercomment", Application) == "true")
        {
            rlbUserNotification.Visible = true;
            lbUserNotification.Visible = true;

            if (SysDA.GetSettingValue("appemailproblemadditionaluserusercomment", Application) == "true")
            {
                hlSelUser.ToolTip = "Select additonal " + Application["appuserterm"] + "s to notify";
                // The problem's site id is passed to the client-side user picker, so the picker
                // can use the problem's site. It stays empty when the problem id isn't numeric or
                // no problem row is found.
                string strSiteId = "";
                if (LayUtil.IsNumeric(sys_problem_idH.Text))
                {
                    System.Data.DataSet sds;
                    sds = ProblemDA.GetProblemById(sys_problem_idH.Text);
                    if (sds != null && sds.Tables.Count > 0 && sds.Tables[0].Rows.Count > 0)
                    {
                        System.Data.DataRow sdr = sds.Tables[0].Rows[0];
                        strSiteId = sdr["sys_siteid"].ToString();
                    }
                }
                
                hlSelUser.NavigateUrl = "javascript:selectuser('" + rlbUserNotification.ClientID + "','additionaluser','" + strSiteId + "');";
                hlSelUser.Visible = true;
                lbSelUser.Visible = true;
            }

            if (SysDA.GetSettingValue("appemailproblemadditionalenduserusercomment", Application) == "true")
            {
                hlSelEUser.ToolTip = "Select additonal " + Application["appenduserterm"] + "s to notify";
                // The picker adds chosen end users to the notification list by its client id, and
                // imgSave_Click later reads that list.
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

        // The application's font setting is applied to the whole form last, after all controls
        // have been set up.
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Saves the comment only when the hidden problem id matches an existing problem. It then sends
    /// notifications, handles an imported mail and redirects. Failures at the start or during the
    /// attachment copy stop it, with a message shown on the page.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        System.Data.DataSet sds = ProblemDA.GetProblemById(sys_problem_idH.Text);

        if (sds == null || sds.Tables.Count <= 0 || sds.Tables[0].Rows.Count <= 0)
        {
            ShowMsg("Problem id is not correct!");
            return;
        }

        System.Data.DataRow dr = sds.Tables[0].Rows[0];

        string strId = ViewState["sys_comment_id"].ToString();
        string strMailId = ViewState["sys_mail_id"].ToString();
        string strNotification = "";

        // Builds the comma-separated address list stored with the comment. A leading e, u, E or U
        // is stripped, empty values are skipped and a trailing comma remains; for example, values
        // "Ea@x" and "ub" give "a@x,b,".
        foreach (Telerik.Web.UI.RadListBoxItem rlbi in rlbUserNotification.Items)
        {
            string onNotif = rlbi.Value;

            if (onNotif == "")
            {
                continue;
            }
            else if (onNotif[0] =='e' || onNotif[0] =='u' || onNotif[0] =='E' || onNotif[0] =='U')
            {
                strNotification += rlbi.Value.Substring(1) + ",";
            }
            else
                strNotification += onNotif+",";
        }

        if (LayUtil.IsNumeric(strId))
        {
            // Without the edit right the stored subject, text and authors are kept; the
            // notifications are still saved.
            System.Data.DataRow drOld = RequestDA.GetCommentKeptFromEdit(Session["User"].ToString(), strId);
            if (drOld != null)
            {
                textSubject.Text = drOld["sys_commentsubject"].ToString();
                htmlComment.Content = drOld["sys_comment"].ToString();
                sys_userH.Text = drOld["sys_comment_user"].ToString();
                sys_usergroupH.Text = drOld["sys_analgroup"].ToString();
            }
            // The date saved is the server's current time, not the content of the date box.
            ProblemDA.UpdComment(strId, sys_problem_idH.Text, System.DateTime.Now, textSubject.Text, htmlComment.Content, sys_userH.Text, sys_usergroupH.Text, strNotification);
        }
        else
        {
            // The insert returns the new comment's id, which the read mark and every mail command
            // below use.
            strId = ProblemDA.InsComment(sys_problem_idH.Text, System.DateTime.Now, textSubject.Text, htmlComment.Content, sys_userH.Text, sys_usergroupH.Text, strNotification);
            RequestDA.InsCommentRead(strId, Session["User"].ToString());
        }

        string strProblemId = sys_problem_idH.Text;

        // The assignee is mailed only when one is set, is not the current user, has a user record
        // and has a non-empty email address.
        if (SysDA.GetSettingValue("appemailproblemuserendusercomment", Application) == "true")
        {
            if (dr["sys_assignedto"].ToString() != "")
            {
                if (dr["sys_assignedto"].ToString() != Session["User"].ToString())
                {
                    System.Data.DataSet sds4 = UserDA.GetUserInfo(dr["sys_assignedto"].ToString());
                    if (sds4 != null && sds4.Tables.Count > 0 && sds4.Tables[0].Rows.Count > 0)
                    {
                        string strEmail = sds4.Tables[0].Rows[0]["sys_email"].ToString();
                        if (strEmail != "")
                        {
                            LayUtil.SendOutEmail(Application, "commentproblem_add_notify_enduser", strEmail, dr["sys_assignedto"].ToString(), "", "problem", sys_problem_idH.Text, "", ProblemDA.GetProblemCommentsMailCmd(strId));
                        }
                    }
                }
            }
        }

        // The problem's end user is mailed only when the setting is on, the hidden end-user box is
        // empty and the end user's record has an email address. The current user is added as
        // signature only when the signature setting is on.
        if (SysDA.GetSettingValue("appemailproblemenduserusercomment", Application) == "true" && sys_eusernameH.Text=="")
        {
            if (sds != null && sds.Tables.Count > 0 && sds.Tables[0].Rows.Count > 0)
            {
                System.Data.DataRow sdr = sds.Tables[0].Rows[0];
                if (sdr["sys_eusername"].ToString() != "")
                {
                    System.Data.DataSet sds1 = UserDA.GetEUserInfo(sdr["sys_eusername"].ToString());
                    if (sds1 != null && sds1.Tables.Count > 0 && sds1.Tables[0].Rows.Count > 0)
                    {
                        System.Data.DataRow sdr1 = sds1.Tables[0].Rows[0];
                        if (sdr1["sys_email"].ToString() != "")
                        {
                            string strSignUser = "";
                            if (SysDA.GetSettingValue("appemailproblemenduserusercommentsignature", Application) == "true")
                            {
                                strSignUser = Session["User"].ToString();
                            }
                            LayUtil.SendOutEmail(Application, "commentproblem_add_notify_enduser", sdr1["sys_email"].ToString(), "", sdr["sys_eusername"].ToString(), "problem", sys_problem_idH.Text, "", ProblemDA.GetProblemCommentsMailCmd(strId), strSignUser);
                        }
                    }
                }
            }
        }

        // Each list value is routed by its first character. Lowercase "u" goes to the
        // additional-user mail, and lowercase "e" goes to the additional-end-user mail, each with
        // the prefix stripped. Any other value goes to the external mail: "E" and "U" are stripped
        // first, and a value with no known prefix is sent as it stands. A value "Ea@x" loaded from
        // storage is therefore mailed as an external address to "a@x".
        foreach (Telerik.Web.UI.RadListBoxItem rlbi in rlbUserNotification.Items)
        {
            string onNotif = rlbi.Value;

            if (onNotif == "")
                continue;

            string mode = onNotif.Substring(0, 1);

            string notif = rlbi.Value.ToString();
            if (mode == "u" || mode == "U")
            {
                notif = rlbi.Value.Substring(1);
            }

            if (mode == "u")
            {

                if (SysDA.GetSettingValue("appemailproblemadditionaluserusercomment", Application) == "true")
                {
                    string strSignUser = "";
                    if (SysDA.GetSettingValue("appemailproblemadditionaluserusercommentsignature", Application) == "true")
                    {
                        strSignUser = Session["User"].ToString();
                    }
                    // The additional-user mail also needs its own setting to be "true"; the
                    // signature setting only controls whether the current user's name is attached.
                    LayUtil.SendOutEmail(Application, "commentproblem_add_notify_additional_user", notif, "", "", "problem", strProblemId, "", ProblemDA.GetProblemCommentsMailCmd4AdditionalUser(strId, notif), strSignUser);
                }
            }
            if (mode == "e" || mode == "E")
            {
                notif = rlbi.Value.Substring(1);
            }

            if (mode == "e")
            {
                if (SysDA.GetSettingValue("appemailproblemadditionalenduserusercomment", Application) == "true")
                {
                    string strSignUser = "";
                    if (SysDA.GetSettingValue("appemailprbmadditionalenduserusercommentsignature", Application) == "true")
                    {
                        strSignUser = Session["User"].ToString();
                    }
                    LayUtil.SendOutEmail(Application, "commentproblem_add_notify_additional_enduser", notif, "", "", "problem", strProblemId, "", ProblemDA.GetProblemCommentsMailCmd4AdditionalEndUser(strId, notif), strSignUser);
                }
            }
            else if (mode != "u")
            {
                //external email address
                if (SysDA.GetSettingValue("appemailproblemadditionalexternalusercomment", Application) == "true")
                {
                    string strSignUser = "";
                    if (SysDA.GetSettingValue("appemailprbmadditionalexternalusercommentsignature", Application) == "true")
                    {
                        strSignUser = Session["User"].ToString();
                    }
                    // External recipients get the general comment mail command, while additional
                    // users and end users get commands built for their own address.
                    LayUtil.SendOutEmail(Application, "commentproblem_add_notify_additional_external", notif, "", "", "problem", strProblemId, "", ProblemDA.GetProblemCommentsMailCmd(strId), strSignUser);
                }
            }
        }

        // For a comment created from a mail, the attachments are copied to the problem and the
        // mail is then deleted. If the copy fails, the comment is already saved, but the mail is
        // kept and the page stays open with a message.
        if (LayUtil.IsNumeric(strMailId))
        {
            if (ProblemDA.CopyAttachFrmMail(strMailId, sys_problem_idH.Text))
            {
                MailDA.DelMailIn(strMailId);
            }
            else
            {
                ShowMsg("Failed to copy all attachements!");
                return;
            }

            string strUrl;
            // After a mail import, the user returns to the mail list URL stored in the session, or
            // to the pending-mail page when none is stored.
            if (Session["MailList"] != null)
            {
                strUrl = Session["MailList"].ToString();
            }
            else
            {
                strUrl = "UserEMailPending.aspx?back=true";
            }
            Response.Redirect(strUrl);
        }
        else
        {
            // Without a mail, the redirect follows the same order as the back link: the problem
            // page (also chosen by the session's reqcmmt value), then the inline back URL, then
            // the comment list.
            if (ViewState["from"].ToString() == "problem" || Session["reqcmmt"] == "CommentInfo" )
            {
                Response.Redirect("ProblemInfo.aspx?field=" + ViewState["field"] + "&sys_problem_id=" + ViewState["sys_problem_id"]);
            }
            else if (ViewState["inline"].ToString() != "")
            {
                Response.Redirect(Session["ButtonBack"].ToString());
            }
            else
            {
                Response.Redirect("ProblemComment.aspx?sys_problem_id=" + ViewState["sys_problem_id"] + "&sys_username=" + ViewState["sys_username"]);
            }
        }
    }

    /// <summary>
    /// Shows the text in the message dialog, which InitCtrl hides on the first load, opened centred
    /// and not following page scroll.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
}
