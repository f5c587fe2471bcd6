/*
 * Shows one comment of a change for adding or editing, and on save stores it, sends notification
 * emails and returns to the page it came from. Page_Load runs InitCtrl once on first load.
 * InitCtrl keeps the query values in ViewState and fills the form from an existing comment, from
 * an incoming mail, or with defaults for a new comment. It also copies the author, group and
 * change id into hidden fields, which imgSave_Click reads back on postback. imgSave_Click then
 * inserts or updates the comment, mails the assigned analyst, the end user and any extra
 * recipients, and for a mail-in comment copies its attachments before redirecting.
 */
using System;
using System.Data;
using System.Web.UI;
using Telerik.Web.UI;
using Infragistics.Web.UI.ListControls;

public partial class ChangeCommtInfo : System.Web.UI.Page
{
    public static String dtID = "";

    #region
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before anything else, so a visitor who is not logged in never reaches the setup or
        // save code.
        LayUtil.CheckLoginUser(Session, Response);

        // The form is only set up on the first request; on postbacks the controls and ViewState
        // keep what the user entered.
        if (!IsPostBack)
        {
            // When the apprpclevel setting is not "true" the response stops here with an empty
            // page, and the form is never set up.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }

            InitCtrl();

            // Pre-fills the date of a new comment only, that is when no sys_comment_id came in the
            // query string. With applocaltime on, Session["UtcTimeset"] is a signed number of
            // minutes added to the server time. For example, "-60" turns 14:30 into 13:30, and
            // Session["strculture"] is then used as the format string.
            if (ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "true")
            {
                DateTime dt = DateTime.Now.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                string curCulDateTimeStr = dt.ToString(Session["strculture"].ToString());
                textDate.Text = curCulDateTimeStr;
            }

            // With applocaltime off, the date is the server's local time in the default format,
            // with no offset.
            if (ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "false")
            {
                textDate.Text = DateTime.Now.ToString();
            }
        }
    }

    #region
    private void InitCtrl()
    {
        // Keeps the message dialog closed until ShowMsg opens it.
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // These query values live in ViewState so that imgSave_Click can still read them after the
        // postback, when Request no longer carries them.
        ViewState["sys_comment_id"] = LayUtil.GetQueryString(Request, "sys_comment_id");
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        ViewState["sys_mail_id"] = LayUtil.GetQueryString(Request, "sys_mail_id");
        ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");
        ViewState["from"] = LayUtil.GetQueryString(Request, "from");
        ViewState["field"] = LayUtil.GetQueryString(Request, "field");

        // Chooses the back link in this order: the change page, then the inline caller saved in
        // Session["ButtonBack"], then the incoming mail, then the change's comment list.
        // imgSave_Click redirects by the same order.
        if (ViewState["from"].ToString() == "change")
        {
            hlBack.NavigateUrl = "ChangeInfo.aspx?field=" + ViewState["field"] + "&sys_change_id=" + ViewState["sys_change_id"];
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
            hlBack.NavigateUrl = "ChangeComment.aspx?sys_change_id=" + ViewState["sys_change_id"] + "&sys_username=" + ViewState["sys_username"];
        }

        // Every RadEditor file manager gets the same upload size limit, so no dialog accepts
        // larger files than another.
        htmlComment.DocumentManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.MediaManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.ImageManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.FlashManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.SilverlightManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.TemplateManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;

        // Links inserted in the editor are made absolute, so they still resolve when the comment
        // is shown in an email.
        htmlComment.EnableFilter(EditorFilters.MakeUrlsAbsolute);

        // The labels use the terms for users, end users and comments held in Application state,
        // which AppBR.LoadGlobal fills from the configuration.
        lbTTL.Text = "Edit " + Application["appcommentterm"];
        lbChangeId.Text = "Change ID";
        lbComment.Text = Application["appcommentterm"].ToString();
        lbAuthor.Text = Application["appuserterm"].ToString() + " Author";
        imgSelUser.AlternateText = imgSelUser.ToolTip = "Select " + Application["appuserterm"];
        imgSelGrp.AlternateText = imgSelGrp.ToolTip = "Select " + Application["appuserterm"] + " Group";
        lbResGrp.Text = "Restrict To " + Application["appuserterm"] + " Group";
        lbEUserAuthor.Text = Application["appenduserterm"].ToString() + " Author";

        // The logged-in analyst's record decides two things: whether they may choose between
        // public and private (sys_comment_pubpriv) and whether they may edit existing comments
        // (sys_comment_edit).
        DataSet dsImport = UserDA.GetUserInfo(Session["User"].ToString());
        string appCommentPubPriv = dsImport.Tables[0].Rows[0]["sys_comment_pubpriv"].ToString();

        // Unless sys_comment_pubpriv is "0", both choices are listed with Private at index 0 and
        // Public at index 1. When it is "0", the list stays empty here and each branch below adds
        // only the single allowed item.
        if (appCommentPubPriv != "0")
        {
            DropDownItem ddItem = new DropDownItem("Private (All " + Application["appuserterm"] + "s)", "0");
            ddPublic.Items.Add(ddItem);

            ddItem = new DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s)", "1");
            ddPublic.Items.Add(ddItem);
        }

        textChangeId.Text = ViewState["sys_change_id"].ToString();
        sys_change_idH.Text = textChangeId.Text;
        // The default is Public. If the list holds only one item, the branches below set the index
        // back to 0.
        ddPublic.SelectedItemIndex = 1;

        string commentId = ViewState["sys_comment_id"].ToString();

        LayUtil.SetHtmlEditorPath(this.Page, htmlComment);

        // There are three ways in. A numeric sys_comment_id edits that comment; otherwise a
        // numeric sys_mail_id turns an incoming mail into a new comment; otherwise a blank comment
        // is started.
        if (LayUtil.IsNumeric(commentId))
        {
            DataSet dsComment = RequestDA.GetCommentById(commentId);

            if (dsComment != null && dsComment.Tables.Count > 0 && dsComment.Tables[0].Rows.Count > 0)
            {
                System.Data.DataRow dr = dsComment.Tables[0].Rows[0];
                if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                {
                    // The offset stays 0 when the session offset is "+0" or empty; any other value
                    // is read as whole minutes and added to the stored date.
                    int iTimeSet = 0;
                    string sTimeSet = Convert.ToString(Session["UtcTimeset"]);
                    if (sTimeSet != "+0" && sTimeSet != "")
                    {
                        iTimeSet = Convert.ToInt32(Session["UtcTimeset"]);
                    }
                    // An empty stored date leaves the text box blank instead of failing in
                    // Convert.ToDateTime.
                    if (dr["sys_commentdate"].ToString() != "")
                    {
                        DateTime myTimeset = Convert.ToDateTime(dr["sys_commentdate"]).AddMinutes(iTimeSet);
                        string curCulDateTimeStr = myTimeset.ToString(Session["strculture"].ToString());
                        textDate.Text = curCulDateTimeStr;
                    }
                }
                else
                {
                    textDate.Text = dr["sys_commentdate"].ToString();
                }
                textSubject.Text = dr["sys_commentsubject"].ToString();
                htmlComment.Content = dr["sys_comment"].ToString();
                textAuthor.Text = dr["sys_comment_user"].ToString();
                textResGrp.Text = dr["sys_analgroup"].ToString();
                textEUserAuthor.Text = dr["sys_comment_euser"].ToString();

                if (dsComment != null && dsComment.Tables.Count > 0)
                {
                    // Each comma-separated address in sys_additionalEmail becomes a list item
                    // whose value carries an "E" prefix. For example, "a@x,b@y," gives the values
                    // "Ea@x", "Eb@y" and a final empty value, which the save loops skip.
                    rlbUserNotification.DataSource = dsComment;
                    foreach (DataRow drcomment in dsComment.Tables[0].Rows)
                    {
                        string[] emailArray = Convert.ToString(drcomment["sys_additionalEmail"]).Split(',');
                        foreach (string email in emailArray)
                        {
                            rlbUserNotification.Items.Add(new RadListBoxItem(email, email == "" ? "" : "E" + email));
                        }
                    }
                }

                // If the analyst may choose, the stored visibility picks the item: "1" selects
                // Public, anything else selects Private. If not, the list gets only the item
                // matching the stored visibility, so the current choice cannot be changed.
                if (appCommentPubPriv != "0")
                {
                    if (dr["sys_visible_euser"].ToString() == "1")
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
                    if (dr["sys_visible_euser"].ToString() == "1")
                    {
                        DropDownItem ddItem = new DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s", "1");
                        ddPublic.Items.Add(ddItem);
                    }
                    else
                    {
                        DropDownItem ddItem = new DropDownItem("Private (All " + Application["appuserterm"] + "s", "0");
                        ddPublic.Items.Add(ddItem);
                    }

                    ddPublic.SelectedItemIndex = 0;
                }

                // The hidden fields carry the stored author, group, end-user author and change id
                // to imgSave_Click, which reads them instead of the visible text boxes.
                sys_userH.Text = textAuthor.Text;
                sys_usergroupH.Text = textResGrp.Text;
                sys_eusernameH.Text = textEUserAuthor.Text;
                sys_change_idH.Text = textChangeId.Text;
            }

            // An analyst whose sys_comment_edit is "0" sees an existing comment read-only: the
            // subject is locked, the editor only previews, and the user and group pickers are
            // hidden.
            if (dsImport.Tables[0].Rows[0]["sys_comment_edit"].ToString() == "0")
            {
                textSubject.ReadOnly = true;
                htmlComment.EditModes = EditModes.Preview;
                htmlComment.ToolbarMode = EditorToolbarMode.Floating;
                imgSelUser.Visible = false;
                imgSelGrp.Visible = false;
            }

            // Opening an existing comment marks it as read for the current analyst. New comments
            // get the same mark after they are inserted on save.
            RequestDA.SetCommentRead(commentId, Session["User"].ToString());
        }
        else
        {
            string mailId = ViewState["sys_mail_id"].ToString();
            if (LayUtil.IsNumeric(mailId))
            {
                DataSet dsMailIn = MailDA.LoadMailInById(mailId);
                if (dsMailIn != null && dsMailIn.Tables.Count > 0 && dsMailIn.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataRow drMailIn = dsMailIn.Tables[0].Rows[0];
                    // The change id is taken from the mail subject and fills both the visible box
                    // and the hidden field that the save uses.
                    string changeIdFrmSubject = MailDA.GetIdFrmText(drMailIn["sys_mail_subject"].ToString(), "Change", "c");
                    textChangeId.Text = changeIdFrmSubject;
                    sys_change_idH.Text = textChangeId.Text;
                    textDate.Text = drMailIn["sys_mail_date"].ToString();
                    textSubject.Text = drMailIn["sys_mail_subject"].ToString();
                    // Plain-text mail bodies get their line breaks turned into <br /> tags so they
                    // look the same in the HTML editor. "\r\n" is replaced first, so a Windows
                    // line end becomes one break and not two.
                    if (drMailIn["sys_mail_html"].ToString() == "false")
                    {
                        htmlComment.Content = drMailIn["sys_mail_body"].ToString().Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
                    }
                    else
                    {
                        htmlComment.Content = drMailIn["sys_mail_body"].ToString();
                    }
                    // The sender's address is matched against end users first, and only then
                    // against analysts. So an address known as both becomes the end-user author.
                    DataSet dsUser = UserDA.GetEUserInfoByEmail(drMailIn["sys_mail_fromemail"].ToString());
                    if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                    {
                        textEUserAuthor.Text = dsUser.Tables[0].Rows[0]["sys_eusername"].ToString();
                        sys_eusernameH.Text = textEUserAuthor.Text;
                    }
                    else
                    {
                        DataSet dsEUser = UserDA.GetUserInfoByEmail(drMailIn["sys_mail_fromemail"].ToString());
                        if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
                        {
                            textAuthor.Text = dsEUser.Tables[0].Rows[0]["sys_username"].ToString();
                            sys_userH.Text = textAuthor.Text;
                        }
                    }

                    // Without an existing comment, the commentdefaultpublicprivate setting decides
                    // the visibility. Only the exact value "private" selects or offers Private;
                    // any other value means Public.
                    if (appCommentPubPriv != "0")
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
                            DropDownItem ddItem = new DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s", "1");
                            ddPublic.Items.Add(ddItem);
                        }
                        else
                        {
                            DropDownItem ddItem = new DropDownItem("Private (All " + Application["appuserterm"] + "s", "0");
                            ddPublic.Items.Add(ddItem);
                        }

                        ddPublic.SelectedItemIndex = 0;
                    }
                }
            }
            else
            {
                // A blank new comment gets a default subject naming the change, and the current
                // analyst as author.
                textSubject.Text = "Change " + ViewState["sys_change_id"];
                // When the analyst may choose, the list already holds both items with Public
                // selected, so only the single-item case needs handling here.
                if (appCommentPubPriv == "0")
                {
                    if (SysDA.GetSettingValue("commentdefaultpublicprivate", Application) != "private")
                        ddPublic.Items.Add(new DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s", "1"));
                    else
                        ddPublic.Items.Add(new DropDownItem("Private (All " + Application["appuserterm"] + "s", "0"));
                    ddPublic.SelectedItemIndex = 0;
                }
                htmlComment.Content = "";
                textAuthor.Text = Session["User"].ToString();
                sys_userH.Text = textAuthor.Text;
                sys_usergroupH.Text = textResGrp.Text;
                sys_change_idH.Text = textChangeId.Text;
            }
        }

        lbSelUser.Text = "Select " + Application["appuserterm"];
        lbSelEUser.Text = "Select " + Application["appenduserterm"];

        // All extra-recipient controls start hidden. Each is shown only when its notification
        // setting is "true", and the list box is shown when any of the three settings is on.
        rlbUserNotification.Visible = false;
        lbUserNotification.Visible = false;
        hlSelUser.Visible = false;
        lbSelUser.Visible = false;
        hlSelEUser.Visible = false;
        lbSelEUser.Visible = false;
        tbFreeInputEmail.Visible = false;
        imgAddFreeInputEmail.Visible = false;
        lbFreeInputEmail.Visible = false;

        if (SysDA.GetSettingValue("appemailchangeadditionaluserusercomment", Application) == "true" || SysDA.GetSettingValue("appemailchangeadditionalenduserusercomment", Application) == "true" || SysDA.GetSettingValue("appemailchangeadditionalexternalusercomment", Application) == "true")
        {
            rlbUserNotification.Visible = true;
            lbUserNotification.Visible = true;
            if (SysDA.GetSettingValue("appemailchangeadditionaluserusercomment", Application) == "true")
            {
                hlSelUser.ToolTip = "Select additonal " + Application["appuserterm"] + "s to notify";

                // The change's sys_siteid is passed as the third argument to the client-side
                // selectuser script. It stays empty when the change id is not numeric or the
                // change is not found.
                string siteId = "";
                if (LayUtil.IsNumeric(sys_change_idH.Text))
                {
                    DataSet dsChg = ChangeDA.GetChangeById(sys_change_idH.Text);
                    if (dsChg != null && dsChg.Tables.Count > 0 && dsChg.Tables[0].Rows.Count > 0)
                    {
                        System.Data.DataRow drChg = dsChg.Tables[0].Rows[0];
                        siteId = drChg["sys_siteid"].ToString();
                    }
                }

                // The client scripts add the chosen people to rlbUserNotification, whose item
                // values imgSave_Click then reads by their first character.
                hlSelUser.NavigateUrl = "javascript:selectuser('" + rlbUserNotification.ClientID + "','additionaluser','" + siteId + "');";
                hlSelUser.Visible = true;
                lbSelUser.Visible = true;
            }

            if (SysDA.GetSettingValue("appemailchangeadditionalenduserusercomment", Application) == "true")
            {
                hlSelEUser.ToolTip = "Select additonal " + Application["appenduserterm"] + "s to notify";
                hlSelEUser.NavigateUrl = "javascript:selectenduser('" + rlbUserNotification.ClientID + "','','','additionaleuser');";
                hlSelEUser.Visible = true;
                lbSelEUser.Visible = true;
            }

            if (SysDA.GetSettingValue("appemailchangeadditionalexternalusercomment", Application) == "true")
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
    #endregion

    #endregion

    #region
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // The change id in the hidden field must match an existing change. Otherwise nothing is
        // saved and no mail is sent.
        DataSet dsChg = ChangeDA.GetChangeById(sys_change_idH.Text);

        if (dsChg == null || dsChg.Tables.Count <= 0 || dsChg.Tables[0].Rows.Count <= 0)
        {
            ShowMsg("Change id is not correct!");
            return;
        }

        System.Data.DataRow drChg = dsChg.Tables[0].Rows[0];

        string commentId = ViewState["sys_comment_id"].ToString();
        string mailId = ViewState["sys_mail_id"].ToString();
        string strNotifyEmail = "";

        // Builds the comma-separated list of extra addresses. Values starting with e, u, E or U
        // lose that first character, and other values are kept whole. For example, "uA@x", "Eb@y"
        // and "c@z" give "A@x,b@y,c@z,", with a trailing comma.
        foreach (RadListBoxItem item in rlbUserNotification.Items)
        {
            string itemValue = item.Value;
            if (itemValue == "")
            {
                //no need to do
            }
            else
            {
                if (itemValue[0] == 'e' || itemValue[0] == 'u' || itemValue[0] == 'E' || itemValue[0] == 'U')
                {
                    strNotifyEmail = strNotifyEmail + item.Value.Substring(1) + ",";
                }
                else
                    strNotifyEmail = strNotifyEmail + itemValue + ",";
            }
        }

        if (LayUtil.IsNumeric(commentId))
        {
            // If a kept copy of the comment exists for this analyst, its subject, body, author and
            // group replace what was posted before the update.
            System.Data.DataRow drOld = RequestDA.GetCommentKeptFromEdit(Session["User"].ToString(), commentId);
            if (drOld != null)
            {
                textSubject.Text = drOld["sys_commentsubject"].ToString();
                htmlComment.Content = drOld["sys_comment"].ToString();
                sys_userH.Text = drOld["sys_comment_user"].ToString();
                sys_usergroupH.Text = drOld["sys_analgroup"].ToString();
            }
            // An update stamps the comment with the current server time, while an insert below
            // parses the date typed on the form with the session culture.
            ChangeDA.UpdCommentAdditionalNotify(commentId, sys_change_idH.Text, DateTime.Now, textSubject.Text, htmlComment.Content, sys_userH.Text, "", sys_usergroupH.Text, ddPublic.SelectedValue, strNotifyEmail);
        }
        else
        {
            // commentId now holds the new comment's id, which the mail commands and the read mark
            // below need.
            commentId = ChangeDA.InsCommentAdditionalNotify(sys_change_idH.Text, LayUtil.ParseCommentDate(textDate.Text, Session["strculture"]), textSubject.Text, htmlComment.Content, sys_userH.Text, "", sys_usergroupH.Text, ddPublic.SelectedValue, strNotifyEmail);

            RequestDA.InsCommentRead(commentId, Session["User"].ToString());
        }

        #region //notify assigned user
        // The assigned analyst is mailed only when appemailchangecomment is "true", the change is
        // assigned to someone other than the current analyst, and that analyst has an email
        // address.
        if (SysDA.GetSettingValue("appemailchangecomment", Application) == "true")
        {
            if (drChg["sys_assignedto"].ToString() != "")
            {
                if (drChg["sys_assignedto"].ToString() != Session["User"].ToString())
                {
                    DataSet dsToUser = UserDA.GetUserInfo(drChg["sys_assignedto"].ToString());
                    if (dsToUser != null && dsToUser.Tables.Count > 0 && dsToUser.Tables[0].Rows.Count > 0)
                    {
                        System.Data.DataRow drToUser = dsToUser.Tables[0].Rows[0];
                        if (drToUser["sys_email"].ToString() != "")
                        {
                            LayUtil.SendOutEmail(Application, "commentchange_add_notify", drToUser["sys_email"].ToString(), "", drChg["sys_assignedto"].ToString(), "change", sys_change_idH.Text, "", ChangeDA.GetChgCommentsMailCmd(commentId));
                        }
                    }
                }
            }
        }
        #endregion

        #region//notify end user
        // The change's end user is mailed only for a public comment ("1") that has no end-user
        // author, so an end user's own comment from mail is not sent back to them.
        if (SysDA.GetSettingValue("appemailchangecomment", Application) == "true" && sys_eusernameH.Text == "")
        {
            if (ddPublic.SelectedValue == "1")
            {
                DataSet dsChgManage = ChangeDA.GetChangeFullInfoById(sys_change_idH.Text);
                string endUserName = "";
                if (dsChgManage != null && dsChgManage.Tables.Count > 0 && dsChgManage.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataRow drChgManage = dsChgManage.Tables[0].Rows[0];
                    endUserName = drChgManage["sys_eusername"].ToString();
                }
                if (endUserName != "")
                {
                    DataSet dsToEndUser = UserDA.GetEUserInfo(endUserName);
                    if (dsToEndUser != null && dsToEndUser.Tables.Count > 0 && dsToEndUser.Tables[0].Rows.Count > 0)
                    {
                        System.Data.DataRow drToEndUser = dsToEndUser.Tables[0].Rows[0];
                        if (drToEndUser["sys_email"].ToString() != "")
                        {
                            string siteSupport = "";
                            // With the signature setting on, the current analyst's name is passed
                            // to SendOutEmail as the last argument.
                            if (SysDA.GetSettingValue("appemailchangecommentsignature", Application) == "true")
                            {
                                siteSupport = Session["User"].ToString();
                            }
                            LayUtil.SendOutEmail(Application, "commentchange_add_notify", drToEndUser["sys_email"].ToString(), "", endUserName, "change", "", "", ChangeDA.GetChgCommentsMailCmd(commentId), siteSupport);
                        }
                    }
                }
            }
        }
        #endregion

        #region//notify additional user
        string changeId = sys_change_idH.Text;
        // Each list item is routed by its first character. "u" items, with the prefix removed, get
        // the additional-user mail. "e" items, with the prefix removed, get the
        // additional-end-user mail. "U" and "E" items, with the prefix removed, and values without
        // a prefix, taken whole, fall to the external mail. Each kind is sent only while its own
        // setting is "true".
        foreach (RadListBoxItem item in rlbUserNotification.Items)
        {
            string itemValue = item.Value;
            if (itemValue == "")
            {
                //no need to do
            }
            else
            {
                string itemType = itemValue.Substring(0, 1);
                string itemEmail = item.Value.ToString();

                if (itemType == "u" || itemType == "U")
                {
                    itemEmail = item.Value.Substring(1);
                }

                if (itemType == "u")
                {
                    if (SysDA.GetSettingValue("appemailchangeadditionaluserusercomment", Application) == "true")
                    {
                        string siteSupport = "";
                        if (SysDA.GetSettingValue("appemailchangeadditionaluserusercommentsignature", Application) == "true")
                        {
                            siteSupport = Session["User"].ToString();
                        }
                        LayUtil.SendOutEmail(Application, "commentchange_add_notify_additional_user", itemEmail, "", "", "change", changeId, "", ChangeDA.GetChgCommentsMailCmd4AddtionalUser(commentId, itemEmail), siteSupport);
                    }
                }

                if (itemType == "e" || itemType == "E")
                {
                    itemEmail = item.Value.Substring(1);
                }

                // Only lowercase "e" gets the end-user template. An "E" item, such as those loaded
                // from a stored comment, reaches the external branch below.
                if (itemType == "e")
                {
                    itemEmail = item.Value.Substring(1);
                    if (SysDA.GetSettingValue("appemailchangeadditionalenduserusercomment", Application) == "true")
                    {
                        string siteSupport = "";
                        if (SysDA.GetSettingValue("appemailchgadditionalenduserusercommentsignature", Application) == "true")
                        {
                            siteSupport = Session["User"].ToString();
                        }
                        LayUtil.SendOutEmail(Application, "commentchange_add_notify_additional_enduser", itemEmail, "", "", "change", changeId, "", ChangeDA.GetChgCommentsMailCmd4AddtionalEndUser(commentId, itemEmail), siteSupport);
                    }
                }
                else if (itemType != "u")
                {
                    if (SysDA.GetSettingValue("appemailchangeadditionalexternalusercomment", Application) == "true")
                    {
                        string siteSupport = "";
                        if (SysDA.GetSettingValue("appemailchgadditionalexternalusercommentsignature", Application) == "true")
                        {
                            siteSupport = Session["User"].ToString();
                        }
                        LayUtil.SendOutEmail(Application, "commentchange_add_notify_additional_external", itemEmail, "", "", "change", changeId, "", ChangeDA.GetChgCommentsMailCmd(commentId), siteSupport);
                    }
                }
            }
        }
        #endregion

        #region//copy attachement from mail in
        // For a comment made from an incoming mail, the mail is deleted only after all its
        // attachments were copied to the change. If copying fails, the message is shown and the
        // page stays, though the comment is already saved and the mails are sent.
        if (LayUtil.IsNumeric(mailId))
        {
            if (ChangeDA.CopyAttachFrmMail(mailId, sys_change_idH.Text))
            {
                MailDA.DelMailIn(mailId);
            }
            else
            {
                ShowMsg("Failed to copy all attachements!");
                return;
            }
            // Returns to the mail list kept in Session["MailList"], or to the pending-mail page.
            // Response.Redirect ends the response, so the redirects below are not reached.
            string nextPage;
            if (Session["MailList"] != null)
            {
                nextPage = Session["MailList"].ToString();
            }
            else
            {
                nextPage = "UserEMailPending.aspx?back=true";
            }
            Response.Redirect(nextPage);
        }
        #endregion

        // Same order as the back link set in InitCtrl, leaving out the mail case handled above.
        if (ViewState["from"].ToString() == "change")
        {
            Response.Redirect("ChangeInfo.aspx?field=" + ViewState["field"] + "&sys_change_id=" + ViewState["sys_change_id"]);
        }
        else if (ViewState["inline"].ToString() != "")
        {
            Response.Redirect(Session["ButtonBack"].ToString());
        }
        else
        {
            Response.Redirect("ChangeComment.aspx?sys_change_id=" + ViewState["sys_change_id"] + "&sys_username=" + ViewState["sys_username"]);
        }

    }
    #endregion

    #region
    /// <summary>
    /// Shows a message in the centered dialog that InitCtrl hid. The page is not redirected, so the
    /// user can correct the input and save again.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
    #endregion
}
