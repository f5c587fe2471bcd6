/*
 * Runs a page that edits a stored request comment, turns an incoming mail into a comment, or
 * writes a new comment for a request. On first load InitCtrl copies the query values into
 * ViewState and fills the fields from the stored comment, the mail or the session user. It also
 * copies author, end-user author, group and request id into hidden text fields that imgSave_Click
 * reads back later. Saving updates or inserts the comment, may mark the request responded, and
 * mails the assignee, the request's end user and each entry in the notification list. For a
 * mail-based comment it then copies the attachments and deletes the mail before redirecting. The
 * ViewState keys set by InitCtrl on the first load must exist before a postback can save.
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
using System.Text.RegularExpressions;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;

public partial class Analyst_ReqCommtInfo : System.Web.UI.Page
{
    /// <summary>
    /// Static, so every page instance in the application domain shares this value; IsiPhone sets it
    /// to 1 for a mobile browser and 0 otherwise.
    /// </summary>
    public static int m_iIPhone = 0;
    public static string dtID = "";
    public string templateBody = string.Empty;
    public string rettemplateBody = string.Empty;
    /// <summary>
    /// Static counter used to build the replacement id attributes when HTML comment content is
    /// saved; the code shown never changes it, so it stays at its starting value of 0.
    /// </summary>
    public static int i = 0;
    /// <summary>
    /// Decides from the browser capabilities alone, so any device the browser definition marks as
    /// mobile counts, not only an iPhone.
    /// </summary>
    private bool IsiPhone()
    {
        if (Request.Browser.IsMobileDevice == true)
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
        // Runs before anything else so that a request without a logged-in user is dealt with
        // before any session values are read.
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            // On a mobile device the plain text box is shown and on others the HTML editor.
            // InitCtrl runs right after and sets the editor visibility again from the CommentHTML
            // query value, so that second choice is the one that takes effect.
            if (IsiPhone() == true)
            {
                HideEditorControls(false);
            }
            else
            {
                HideEditorControls(true);
            }
            // InitCtrl must run before the date defaults below, because those checks read the
            // sys_comment_id entry that it writes into ViewState.
            InitCtrl();
            if (SysDA.GetSettingValue("applocaltime", Application) == "true")
            {

                // Applies only when the stored comment id equals an empty string. The default date
                // becomes the server time shifted by UtcTimeset minutes, e.g. a setting of 60
                // turns 09:00 into 10:00, formatted with the session culture string.
                if (this.ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "true")
                {
                    DateTime dt1 = DateTime.Now.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                    string ss2 = dt1.ToString(Session["strculture"].ToString());
                    textDate.Text = ss2;
                }

            }
            // With local time switched off, a comment without an id gets the plain server time as
            // its default date.
            if (this.ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "false")
            {
                textDate.Text = Convert.ToString(DateTime.Now);
            }
        }
    }

    /// <summary>
    /// Reads every query value into ViewState so that imgSave_Click can still use them on postback.
    /// It then builds the back link, the visibility dropdown and the fields for one of three cases:
    /// a numeric sys_comment_id edits a stored comment, a numeric sys_mail_id converts a mail, and
    /// otherwise a new comment is started.
    /// </summary>
    private void InitCtrl()
    {
        this.ViewState["sys_comment_id"] = LayUtil.GetQueryString(Request, "sys_comment_id");
        this.ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        this.ViewState["sys_mail_id"] = LayUtil.GetQueryString(Request, "sys_mail_id");
        this.ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");
        this.ViewState["from"] = LayUtil.GetQueryString(Request, "from");
        this.ViewState["field"] = LayUtil.GetQueryString(Request, "field");
        this.ViewState["CommentHTML"] = LayUtil.GetQueryString(Request, "CommentHTML");

        // Any CommentHTML value other than "false", including an empty one, selects the HTML
        // editor.
        if (this.ViewState["CommentHTML"].ToString() == "false")
        {
            HideEditorControls(false);
        }
        else
        {
            HideEditorControls(true);
        }

        // Every editor file manager gets the same upload limit taken from LayUtil.
        htmlComment.DocumentManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.MediaManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.ImageManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.FlashManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.SilverlightManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.TemplateManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.EnableFilter(Telerik.Web.UI.EditorFilters.MakeUrlsAbsolute);
        // The message dialog starts hidden; ShowMsg opens it again.
        dialogMsg.WindowState = DialogWindowState.Hidden;

        //back
        if (this.ViewState["from"].ToString() == "req")
        {
            // The back link is picked in priority order: a "req" origin goes back to the request
            // page with its field, an inline call goes to the URL stored in the session, a mail id
            // goes back to the mail, and everything else goes to the comment list.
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
            // sys_username is read from ViewState as it stands; InitCtrl does not set that key.
            hlBack.NavigateUrl = "ReqComment.aspx?sys_request_id=" + this.ViewState["sys_request_id"] + "&sys_username=" + this.ViewState["sys_username"];
        }

        lbTTL.Text = "Edit " + Application["appcommentterm"];
        lbReqId.Text = Application["apprequestterm"] + " ID";
        lbComment.Text = Application["appcommentterm"].ToString();
        lbAuthor.Text = Application["appuserterm"].ToString() + " Author";
        lbEUserAuthor.Text = Application["appenduserterm"].ToString() + " Author";

        //load Private/Public
        imgSelUser.AlternateText = imgSelUser.ToolTip = "Select " + Application["appuserterm"];
        imgSelEUser.AlternateText = imgSelEUser.ToolTip = "Select " + Application["appenduserterm"];
        imgSelGrp.AlternateText = imgSelGrp.ToolTip = "Select " + Application["appuserterm"] + " Group";

        // The current user's row supplies both the visibility right (sys_comment_pubpriv) and the
        // edit right (sys_comment_edit) that are checked further down.
        DataSet dsUser_sec = UserDA.GetUserInfo(Session["User"].ToString());
        string strpriv = dsUser_sec.Tables[0].Rows[0]["sys_comment_pubpriv"].ToString();
        // A user with the visibility right gets both choices, Private at index 0 with value "0"
        // and Public at index 1 with value "1". That ordering is why SelectedItemIndex 1 means
        // public in the branches below.
        if (strpriv != "0")
        {
            DropDownItem ddiPrivate = new DropDownItem("Private (All " + Application["appuserterm"] + "s)", "0");
            ddPublic.Items.Add(ddiPrivate);
            DropDownItem ddiPublic = new DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s)", "1");
            ddPublic.Items.Add(ddiPublic);
        }

        //Restict to user group
        lbResGrp.Text = "Restrict To " + Application["appuserterm"] + " Group";

        textReqId.Text = this.ViewState["sys_request_id"].ToString();
        string strCommentId = this.ViewState["sys_comment_id"].ToString();
        LayUtil.SetHtmlEditorPath(this.Page, htmlComment);
        // A numeric comment id means an existing comment is being edited.
        if (LayUtil.IsNumeric(strCommentId))
        {
            DataSet dscomment;
            dscomment = RequestDA.GetCommentById(strCommentId);
            if (dscomment != null && dscomment.Tables.Count > 0 && dscomment.Tables[0].Rows.Count > 0)
            {
                DataRow drComment = dscomment.Tables[0].Rows[0];
                if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                {
                    int localbool = 0;
                    // UtcTimeset holds an offset in minutes. "+0" and empty values leave it at 0;
                    // for example "-300" moves a stored 15:00 back to 10:00.
                    if ((Convert.ToString(Session["UtcTimeset"]) != "+0") && (Convert.ToString(Session["UtcTimeset"]) != "") && (Session["UtcTimeset"] != null))
                    {
                        localbool = Convert.ToInt32(Session["UtcTimeset"]);
                    }
                    if (drComment["sys_commentdate"].ToString() != "")
                    {
                        DateTime dt = Convert.ToDateTime(drComment["sys_commentdate"]).AddMinutes(localbool);
                        string ss1 = dt.ToString(Session["strculture"].ToString());
                        textDate.Text = ss1;
                    }

                }
                else
                    textDate.Text = drComment["sys_commentdate"].ToString();
                textSubject.Text = drComment["sys_commentsubject"].ToString();
                // The stored text goes into whichever editor is visible; this check must match the
                // one in InitCtrl and imgSave_Click, or the text would be loaded into a hidden
                // control.
                if (this.ViewState["CommentHTML"].ToString() == "false")
                {
                    textComments.Text = drComment["sys_comment"].ToString();
                }
                else
                {
                    htmlComment.Content = drComment["sys_comment"].ToString();
                }

                textAuthor.Text = drComment["sys_comment_user"].ToString();
                textEUserAuthor.Text = drComment["sys_comment_euser"].ToString();
                // Without the visibility right, only one item is added, matching the stored
                // visibility, and it is selected at index 0, so the user cannot switch between
                // private and public.
                if (strpriv != "0")
                {
                    if (drComment["sys_visible_euser"].ToString() == "1")
                        ddPublic.SelectedItemIndex = 1;
                    else
                        ddPublic.SelectedItemIndex = 0;
                }
                else
                {
                    if (drComment["sys_visible_euser"].ToString() == "1")
                    {
                        DropDownItem ddiPublic = new DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s", "1");
                        ddPublic.Items.Add(ddiPublic);
                    }
                    else
                    {
                        DropDownItem ddiPrivate = new DropDownItem("Private (All " + Application["appuserterm"] + "s", "0");
                        ddPublic.Items.Add(ddiPrivate);
                    }
                    ddPublic.SelectedItemIndex = 0;
                }
                textResGrp.Text = drComment["sys_analgroup"].ToString();
                // These hidden fields carry author, end-user author, group and request id across
                // the postback; imgSave_Click saves from them, not from the visible text boxes.
                sys_userH.Text = textAuthor.Text;
                sys_eusernameH.Text = textEUserAuthor.Text;
                sys_usergroupH.Text = textResGrp.Text;
                sys_request_idH.Text = textReqId.Text;

                if (dscomment != null && dscomment.Tables.Count > 0)
                {
                    rlbUserNotification.DataSource = dscomment;
                    foreach (DataRow drAdditionalUser in dscomment.Tables[0].Rows)
                    {
                        string strTO = Convert.ToString(drAdditionalUser["sys_additionalEmail"]);
                        string[] splitTO = strTO.Split(',');
                        foreach (string abc in splitTO)
                        {
                            rlbUserNotification.Items.Add(new Telerik.Web.UI.RadListBoxItem(abc, abc == "" ? "" : "E" + abc));
                        }
                    }
                }
                // Opening the comment for editing marks it as read for the current user.
                RequestDA.SetCommentRead(strCommentId, Session["User"].ToString());
            }

            // A user whose sys_comment_edit is "0" can only view the stored comment: the subject
            // becomes read-only, the editor switches to preview and the three pickers are hidden.
            // This check runs only when an existing comment is opened.
            if (dsUser_sec.Tables[0].Rows[0]["sys_comment_edit"].ToString() == "0")
            {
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
            DataSet dsMailIn;
            if (LayUtil.IsNumeric(strMailId))
            {
                dsMailIn = MailDA.LoadMailInById(strMailId);
                if (dsMailIn != null && dsMailIn.Tables.Count > 0 && dsMailIn.Tables[0].Rows.Count > 0)
                {
                    DataRow drMail = dsMailIn.Tables[0].Rows[0];
                    // The request id is taken from the mail subject by MailDA.GetIdFrmText, using
                    // the request term and the "r" argument.
                    string strSole = MailDA.GetIdFrmText(drMail["sys_mail_subject"].ToString(), Application["apprequestterm"].ToString(), "r");
                    textReqId.Text = strSole;
                    sys_request_idH.Text = textReqId.Text;
                    textDate.Text = drMail["sys_mail_date"].ToString();
                    textSubject.Text = drMail["sys_mail_subject"].ToString();
                    if (drMail["sys_mail_html"].ToString() == "false")
                    {
                        // "\r\n" is replaced first so that a Windows line break becomes a single
                        // <br />. If "\n" were replaced first, "a\r\nb" would keep its "\r" and
                        // end up with two breaks.
                        htmlComment.Content = drMail["sys_mail_body"].ToString().Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
                    }
                    else
                    {
                        htmlComment.Content = drMail["sys_mail_body"].ToString();
                    }
                    // The sender address is looked up first as an end user and only if that fails
                    // as a user, so an address known as both counts as the end-user author.
                    DataSet dsEUser = UserDA.GetEUserInfoByEmail(drMail["sys_mail_fromemail"].ToString());
                    if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
                    {
                        textEUserAuthor.Text = dsEUser.Tables[0].Rows[0]["sys_eusername"].ToString();
                        sys_eusernameH.Text = textEUserAuthor.Text;
                    }
                    else
                    {
                        DataSet dsUser = UserDA.GetUserInfoByEmail(drMail["sys_mail_fromemail"].ToString());
                        if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                        {
                            textAuthor.Text = dsUser.Tables[0].Rows[0]["sys_username"].ToString();
                            sys_userH.Text = textAuthor.Text;
                        }
                    }
                    if (strpriv != "0")
                    {
                        if (SysDA.GetSettingValue("commentdefaultpublicprivate", Application) == "private")
                            ddPublic.SelectedItemIndex = 0;
                        else
                            ddPublic.SelectedItemIndex = 1;
                    }
                    else
                    {
                        if (SysDA.GetSettingValue("commentdefaultpublicprivate", Application) != "private")
                        {

                            DropDownItem ddiPublic = new DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s", "1");
                            ddPublic.Items.Add(ddiPublic);
                        }
                        else
                        {

                            DropDownItem ddiPrivate = new DropDownItem("Private (All " + Application["appuserterm"] + "s", "0");
                            ddPublic.Items.Add(ddiPrivate);
                        }
                        ddPublic.SelectedItemIndex = 0;
                    }
                }
            }
            else
            {
                // A new comment gets the request term and id as its default subject, e.g. "Request
                // 42" when the request term is "Request".
                textSubject.Text = Application["apprequestterm"] + " " + this.ViewState["sys_request_id"];
                htmlComment.Content = "";

                // The session user becomes the end-user author or the user author, depending on
                // the session role.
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
                sys_usergroupH.Text = textResGrp.Text;
                sys_request_idH.Text = textReqId.Text;
                if (strpriv != "0")
                {
                    if (SysDA.GetSettingValue("commentdefaultpublicprivate", Application) == "private")
                        ddPublic.SelectedItemIndex = 0;
                    else
                        ddPublic.SelectedItemIndex = 1;
                }
                else
                {
                    if (SysDA.GetSettingValue("commentdefaultpublicprivate", Application) != "private")
                    {

                        DropDownItem ddiPublic = new DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s", "1");
                        ddPublic.Items.Add(ddiPublic);
                    }
                    else
                    {
                        DropDownItem ddiPrivate = new DropDownItem("Private (All " + Application["appuserterm"] + "s", "0");
                        ddPublic.Items.Add(ddiPrivate);
                    }
                    ddPublic.SelectedItemIndex = 0;
                }
            }
        }

        lbSelUser.Text = "Select " + Application["appuserterm"];
        lbSelEUser.Text = "Select " + Application["appenduserterm"];

        // All notification controls are hidden first, and each of the three settings below shows
        // only its own part. The list and its label appear if any one of the settings is on.
        rlbUserNotification.Visible = false;
        lbUserNotification.Visible = false;
        hlSelUser.Visible = false;
        lbSelUser.Visible = false;
        hlSelEUser.Visible = false;
        lbSelEUser.Visible = false;
        tbFreeInputEmail.Visible = false;
        imgAddFreeInputEmail.Visible = false;
        lbFreeInputEmail.Visible = false;
        

        if ((SysDA.GetSettingValue("appemailadditionaluserusercomment", Application) == "true") || (SysDA.GetSettingValue("appemailadditionalenduserusercomment", Application) == "true") || (SysDA.GetSettingValue("appemailadditionalexternalusercomment", Application) == "true"))
        {
            rlbUserNotification.Visible = true;
            lbUserNotification.Visible = true;
            if (SysDA.GetSettingValue("appemailadditionaluserusercomment", Application) == "true")
            {
                hlSelUser.ToolTip = "Select additonal " + Application["appuserterm"] + "s to notify";
                string _systemid = "";
                // The site id of the request is passed to the client-side picker; it stays empty
                // when the request id is not numeric or the request is not found.
                if (LayUtil.IsNumeric(sys_request_idH.Text))
                {
                    DataSet dsReq_tem = RequestDA.GetReqById(sys_request_idH.Text);
                    if (dsReq_tem != null && dsReq_tem.Tables.Count > 0)
                    {
                        if (dsReq_tem.Tables[0].Rows.Count > 0)
                        {
                            _systemid = dsReq_tem.Tables[0].Rows[0]["sys_siteid"].ToString();
                        }
                    }
                }
                hlSelUser.NavigateUrl = "javascript:selectuser('" + rlbUserNotification.ClientID + "','additionaluser','"+_systemid+"');";
                hlSelUser.Visible = true;
                lbSelUser.Visible = true;
            }
            if (SysDA.GetSettingValue("appemailadditionalenduserusercomment", Application) == "true")
            {
                hlSelEUser.ToolTip = "Select additonal " + Application["appenduserterm"] + "s to notify";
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

    private void HideEditorControls(bool bValue)
    {
        textComments.Visible = !bValue;
        htmlComment.Visible = bValue;
    }

    /// <summary>
    /// Runs on postback and relies on the ViewState keys and hidden fields that InitCtrl filled. It
    /// saves the comment first, then sends notifications, then either finishes the mail conversion
    /// or redirects back. A failed check shows the message dialog and stops before anything is
    /// written.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        //Get request
        if (textSubject.Text.Length > 255)
        {
            ShowMsg("Subject cannot have more than 255 characters.");
            return;
        }
        // The request must exist; its row supplies the responded state, the assignee and the
        // request class used for the mails further down.
        DataSet dsReq = RequestDA.GetReqById(sys_request_idH.Text);
        if (dsReq == null || dsReq.Tables.Count == 0 || dsReq.Tables[0].Rows.Count == 0)
        {
            ShowMsg(Application["apprequestterm"] + " id is not correct!");
            return;
        }
        DataRow drReq = dsReq.Tables[0].Rows[0];

        //without db
        string strCommentId = this.ViewState["sys_comment_id"].ToString();
        string strMailId = this.ViewState["sys_mail_id"].ToString();

        //add addition user
        string additionaluserlist = "";
        foreach (Telerik.Web.UI.RadListBoxItem rli in rlbUserNotification.Items)
        {
            string strDr = rli.Value;
            if (strDr == "")
            {
                continue;
            }
            else if (strDr[0] == 'e' || strDr[0] == 'u' || strDr[0] == 'E' || strDr[0] == 'U')
            {
                additionaluserlist += rli.Value.Substring(1) + ",";
            }
            else
                additionaluserlist += strDr + ",";
        }


        if (LayUtil.IsNumeric(strCommentId))
        {
            // Without the edit right the stored subject, text and authors are kept; visibility and
            // notifications are still saved.
            DataRow drOld = RequestDA.GetCommentKeptFromEdit(Session["User"].ToString(), strCommentId);
            // A row comes back only when the stored content has to be kept. That content
            // overwrites the form fields and hidden fields before the update.
            if (drOld != null)
            {
                textSubject.Text = drOld["sys_commentsubject"].ToString();
                textComments.Text = drOld["sys_comment"].ToString();
                htmlComment.Content = drOld["sys_comment"].ToString();
                sys_userH.Text = drOld["sys_comment_user"].ToString();
                sys_eusernameH.Text = drOld["sys_comment_euser"].ToString();
                sys_usergroupH.Text = drOld["sys_analgroup"].ToString();
            }
            //update comment
            if (this.ViewState["CommentHTML"].ToString() == "false")
            {
                RequestDA.UpdCommentAdtNotify(strCommentId, sys_request_idH.Text, DateTime.Now, textSubject.Text, textComments.Text,
                    sys_userH.Text, sys_eusernameH.Text, ddPublic.SelectedValue, sys_usergroupH.Text, additionaluserlist);
            }
            else
            {
                templateBody = htmlComment.Content.ToString();
                // Each id="..." attribute in the HTML is replaced with id="A" followed by the
                // static counter i. Since i is not changed here, id="x" and id="y" both become
                // id="A0". The non-greedy pattern stops each match at its first closing quote.
                Regex pattern = new Regex("id=\".*?\"");
                MatchCollection matches = pattern.Matches(templateBody);

               
                if (matches.Count > 0)
                {
                    foreach (var match in matches)
                    {
                        var skip = match;
                        var spanId = string.Format("id=\"{0}\"", "A" + i);
                        templateBody = templateBody.Replace(skip.ToString(), spanId);
                    }
                    rettemplateBody = templateBody;
                }
                else
                {
                    rettemplateBody = templateBody;
                }
                RequestDA.UpdCommentAdtNotify(strCommentId, sys_request_idH.Text, DateTime.Now, textSubject.Text, rettemplateBody,
                    sys_userH.Text, sys_eusernameH.Text, ddPublic.SelectedValue, sys_usergroupH.Text, additionaluserlist);
            
            }
            //update request date
            RequestDA.UpdCommentdate(sys_request_idH.Text, DateTime.Now);
        }
        else
        {
            if (this.ViewState["CommentHTML"].ToString() == "false")
            {
                //save comment
                strCommentId = RequestDA.InsCommentAdtNotify(sys_request_idH.Text, DateTime.Now, textSubject.Text, textComments.Text,
                    sys_userH.Text, sys_eusernameH.Text, ddPublic.SelectedValue, sys_usergroupH.Text, additionaluserlist);
            }
            else
            {
                templateBody = htmlComment.Content.ToString();
                Regex pattern = new Regex("id=\".*?\"");
                MatchCollection matches = pattern.Matches(templateBody);


                if (matches.Count > 0)
                {
                    foreach (var match in matches)
                    {
                        var skip = match;
                        var spanId = string.Format("id=\"{0}\"", "A" + i);
                        templateBody = templateBody.Replace(skip.ToString(), spanId);
                    }
                    rettemplateBody = templateBody;
                }
                else
                {
                    rettemplateBody = templateBody;
                }

                strCommentId = RequestDA.InsCommentAdtNotify(sys_request_idH.Text, DateTime.Now, textSubject.Text, rettemplateBody,
                       sys_userH.Text, sys_eusernameH.Text, ddPublic.SelectedValue, sys_usergroupH.Text, additionaluserlist);
            
            }
            // With responsemarkwhen set to "2", any new comment marks a request that has not yet
            // been responded to. With "1", only a public comment does. Comments created from a
            // mail never mark it.
            if (SysDA.GetSettingValue("responsemarkwhen", Application) == "2")
            {
                if (drReq["sys_responded"].ToString() == "")
                {
                    if (!LayUtil.IsNumeric(strMailId))
                    {
                        RequestDA.SetReqResponded(this.ViewState["sys_request_id"].ToString(), sys_userH.Text, DateTime.Now);
                    }
                }
            }
            else
            {
                if (ddPublic.SelectedValue == "1" && SysDA.GetSettingValue("responsemarkwhen", Application) == "1")
                {
                    if (drReq["sys_responded"].ToString() == "")
                    {
                        if (!LayUtil.IsNumeric(strMailId))
                        {
                            RequestDA.SetReqResponded(this.ViewState["sys_request_id"].ToString(), sys_userH.Text, DateTime.Now);
                        }
                    }
                }
            }
            // The author's own new comment is recorded as read by them.
            RequestDA.InsCommentRead(strCommentId, Session["User"].ToString());
            //update request date
            RequestDA.UpdCommentdate(sys_request_idH.Text, DateTime.Now);
        }

        //notify assigned to if email is setup per user
        if (SysDA.GetSettingValue("appemailuserendusercomment", Application) == "true")
        {
            // The assignee is mailed only when there is one, they are not the current user, and
            // their stored address is not empty.
            if (drReq["sys_assignedto"].ToString() != "")
            {
                if (drReq["sys_assignedto"].ToString() != Session["User"].ToString())
                {
                    DataSet dsUser_req = UserDA.GetUserInfo(drReq["sys_assignedto"].ToString());
                    if (dsUser_req != null && dsUser_req.Tables.Count > 0 && dsUser_req.Tables[0].Rows.Count > 0)
                    {
                        string useremailto = dsUser_req.Tables[0].Rows[0]["sys_email"].ToString();
                        if (useremailto != "")
                        {
                            LayUtil.SendOutEmail(Application, "comment_add_notify_user", useremailto, drReq["sys_assignedto"].ToString(), "", "request", sys_request_idH.Text, drReq["sys_requestclass_id"].ToString(),
                                RequestDA.GetReqCommentsMailCmd(strCommentId));
                        }
                    }
                }
            }
        }

        //notify end user
        DataSet dsFullCom = null;
        if (SysDA.GetSettingValue("appemailenduserusercomment", Application) == "true")
        {
            // The request's end user is mailed only for a public comment written without an
            // end-user author, i.e. one written on the user side.
            if (sys_eusernameH.Text == "" && ddPublic.SelectedValue == "1")
            {
                if (dsFullCom == null)
                {
                    // dsFullCom is loaded only on demand and kept for the additional-recipient
                    // loop below, so the comment details are read at most once.
                    dsFullCom = RequestDA.GetReqCommFullInfo(strCommentId);
                }
                if (dsFullCom != null && dsFullCom.Tables.Count > 0 && dsFullCom.Tables[0].Rows.Count > 0)
                {
                    DataRow drFullCom = dsFullCom.Tables[0].Rows[0];
                    if (drFullCom["sys_eusername"].ToString() != "")
                    {
                        DataSet dsEUser = UserDA.GetEUserInfo(drFullCom["sys_eusername"].ToString());
                        if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
                        {
                            DataRow dr = dsEUser.Tables[0].Rows[0];
                            if (dr["sys_email"].ToString() != "")
                            {
                                //show full username
                                string strSignatureUser = "";
                                // When the signature setting is on, the current user's name is
                                // passed as the signature; otherwise an empty string is passed.
                                if (SysDA.GetSettingValue("appemailenduserusercommentsignature", Application) == "true")
                                {
                                    strSignatureUser = Session["User"].ToString();
                                }

                                if (ddPublic.SelectedValue == "1")

                                    LayUtil.SendOutEmail(Application, "comment_add_notify_enduser", dr["sys_email"].ToString(), "", drFullCom["sys_eusername"].ToString(),
                                        "request", sys_request_idH.Text, drReq["sys_requestclass_id"].ToString(),
                                        RequestDA.GetReqCommentsMailCmd(strCommentId), strSignatureUser);
                            }
                        }
                    }
                }
            }
        }

        //additional users and emails
        if (dsFullCom == null)
        {
            dsFullCom = RequestDA.GetReqCommFullInfo(strCommentId);
        }
        if (dsFullCom != null && dsFullCom.Tables.Count > 0 && dsFullCom.Tables[0].Rows.Count > 0)
        {
            DataRow drFullCom = dsFullCom.Tables[0].Rows[0];
            // Each list value is routed by its first character. Lowercase "u" mails a user,
            // lowercase "e" mails an end user, and everything else, including "U" and "E", goes to
            // the external-address branch. Items loaded from a stored comment carry "E", so they
            // are mailed as external addresses with the prefix removed.
            foreach (Telerik.Web.UI.RadListBoxItem rli in rlbUserNotification.Items)
            {
                string strDr = rli.Value;
                if (strDr == "")
                {
                    continue;
                }
                string strprefix = strDr.Substring(0, 1);
                string straddr = ((Telerik.Web.UI.RadListBoxItem)(rli)).Value;


                string tamp = "";
                // Both cases of u lose their first character, so "Ujdoe" is mailed to "jdoe"
                // through the external branch, while "ujdoe" goes to the user branch.
                if (strprefix == "u" || strprefix == "U")
                {
                    straddr = ((Telerik.Web.UI.RadListBoxItem)(rli)).Value.Substring(1);
                }

                //u + user name
                if (strprefix == "u")
                {
                    if (SysDA.GetSettingValue("appemailadditionaluserusercomment", Application) == "true")
                    {
                        string strSignatureUser = "";
                        if (SysDA.GetSettingValue("appemailadditionaluserusercommentsignature", Application) == "true")
                        {
                            strSignatureUser = Session["User"].ToString();
                        }

                        // tamp is set only when the user mail is actually sent. The external
                        // branch below compares against it, so the same "u" entry is not mailed a
                        // second time.
                        tamp = straddr;
                        LayUtil.SendOutEmail(Application, "comment_add_notify_additional_user", straddr, "", "",
                               "request", sys_request_idH.Text, drFullCom["sys_requestclass_id"].ToString(),
                               RequestDA.GetReqCommentsMailCmd4AdditionalUser(strCommentId, straddr), strSignatureUser);
                    }
                }

                // Both cases of e lose their first character here; only lowercase "e" reaches the
                // end-user branch.
                if (strprefix == "e" || strprefix == "E")
                {
                    straddr = ((Telerik.Web.UI.RadListBoxItem)(rli)).Value.Substring(1);
                }

                //e + enduser name
                if (strprefix == "e")
                {
                    if (SysDA.GetSettingValue("appemailadditionalenduserusercomment", Application) == "true")
                    {
                        string strSignatureUser = "";
                        if (SysDA.GetSettingValue("appemailadditionalenduserusercommentsignature", Application) == "true")
                        {
                            strSignatureUser = Session["User"].ToString();
                        }

                        LayUtil.SendOutEmail(Application, "comment_add_notify_additional_enduser", straddr, "", "",
                               "request", sys_request_idH.Text, drFullCom["sys_requestclass_id"].ToString(),
                               RequestDA.GetReqCommentsMailCmd4AdditionalEndUser(strCommentId, straddr), strSignatureUser);
                    }
                }
                else
                {
                    if (SysDA.GetSettingValue("appemailadditionalexternalusercomment", Application) == "true")
                    {
                        string strSignatureUser = "";
                        if (SysDA.GetSettingValue("appemailadditionalexternalusercommentsignature", Application) == "true")
                        {
                            strSignatureUser = Session["User"].ToString();
                        }

                        if (tamp != straddr)
                        {
                            LayUtil.SendOutEmail(Application, "comment_add_notify_additional_external", straddr, "", "",
                                   "request", sys_request_idH.Text, drFullCom["sys_requestclass_id"].ToString(),
                                   RequestDA.GetReqCommentsMailCmd(strCommentId), strSignatureUser);

                        }
                    }
                }
            }

        }
        //if reqid is from mail, then finished
        if (LayUtil.IsNumeric(strMailId))
        {
            // When acknowledgements are enabled and the comment has an end-user author, the mail's
            // sender is looked up again and sent an acknowledgement for the new comment.
            if (SysDA.GetSettingValue("inemailcommentacknowledge", Application) == "true" && sys_eusernameH.Text != "")
            {
                DataSet dsMailIn = MailDA.LoadMailInById(strMailId);
                if (dsMailIn != null && dsMailIn.Tables.Count > 0 && dsMailIn.Tables[0].Rows.Count > 0)
                {
                    DataRow drMailIn = dsMailIn.Tables[0].Rows[0];
                    DataSet dsEUser = UserDA.GetEUserInfoByEmail(drMailIn["sys_mail_fromemail"].ToString());
                    if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr = dsEUser.Tables[0].Rows[0];
                        LayUtil.SendOutEmail(Application, "commentacknow", drMailIn["sys_mail_fromemail"].ToString(), "", dr["sys_eusername"].ToString(),
                               "request", sys_request_idH.Text, drReq["sys_requestclass_id"].ToString(),
                               RequestDA.GetReqCommentsMailCmd(strCommentId));
                    }
                }
            }
            // The mail is deleted only if all its attachments were copied to the request. On
            // failure the comment is already saved, but the mail stays and the page shows a
            // message instead of redirecting.
            if (RequestDA.CopyAttachFrmMail(strMailId, sys_request_idH.Text))
            {
                MailDA.DelMailIn(strMailId);
            }
            else
            {
                ShowMsg("Failed to copy all attachements!");
                return;
            }

            string strback;
            // The stored mail list URL is preferred; without it the pending-mail page is opened
            // with back=true.
            if (Session["MailList"] != null)
            {
                strback = Session["MailList"].ToString();
            }
            else
            {
                strback = "UserEMailPending.aspx?back=true";
            }
            Response.Redirect(strback);
        }
        else
        {
            // Follows the same priority order as the back link set in InitCtrl, minus the mail
            // case, which is handled above.
            if (this.ViewState["from"].ToString() == "req")
            {
                Response.Redirect("ReqInfo.aspx?field=" + this.ViewState["field"] + "&sys_request_id=" + this.ViewState["sys_request_id"]);
            }
            else if (this.ViewState["inline"].ToString() != "")
            {
                Response.Redirect(Session["ButtonBack"].ToString());
            }
            else
            {
                Response.Redirect("ReqComment.aspx?sys_request_id=" + this.ViewState["sys_request_id"] + "&sys_username=" + this.ViewState["sys_username"]);
            }
        }
    }

    /// <summary>
    /// Shows a message in the dialog that InitCtrl hides, opening it centred and not following the
    /// page scroll.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
}
