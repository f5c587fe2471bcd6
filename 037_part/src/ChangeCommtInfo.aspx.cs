/*
 * Edits or creates a comment on a change record, or turns an incoming mail into one. On first
 * load, InitCtrl fills the form from one of three sources: an existing comment, a stored mail, or
 * a blank new comment. It copies the change id, author, group and end-user author into hidden text
 * controls so the values survive to the postback. imgSave_Click reads those hidden values to
 * insert or update the comment and to email the assignee, the change's end user and any extra
 * recipients. It then sends the browser back to the page the user came from.
 */
using System;
using System.Data;
using Telerik.Web.UI;
using Infragistics.WebUI.UltraWebChart;

public partial class ChangeCommtInfo : System.Web.UI.Page
{
    public static string dtID = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs before anything else, on first loads and postbacks alike.
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            // The whole page depends on this application setting; when it is not "true", the
            // response is ended before any control is filled.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                // In classic ASP.NET, Response.End normally aborts the request thread, so the
                // return only matters if that abort does not happen.
                Response.End();
                return;
            }
            // InitCtrl must run before the date defaults below, because it stores the query values
            // in ViewState that those checks read.
            InitCtrl();
            if (ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "true")
            {
                // UtcTimeset is a minute offset added to the server's clock; for example, "60"
                // turns 09:00 into 10:00. strculture is passed to DateTime.ToString as its format
                // string.
                DateTime myDate = DateTime.Now.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                string tdatestr = myDate.ToString(Session["strculture"].ToString());
                textDate.Text = tdatestr;
            }
            if (ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "false")
            {
                // When local time is off, the server clock is shown with the thread's default date
                // format.
                textDate.Text = DateTime.Now.ToString();
            }
        }
    }

    private void InitCtrl()
    {
        // The message dialog starts hidden; ShowMsg makes it visible when save validation fails.
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // Every query value is kept in ViewState so that imgSave_Click can still read it after the
        // postback, when the query string may differ.
        ViewState["sys_comment_id"] = LayUtil.GetQueryString(Request, "sys_comment_id");
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        ViewState["sys_mail_id"] = LayUtil.GetQueryString(Request, "sys_mail_id");
        ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");
        ViewState["from"] = LayUtil.GetQueryString(Request, "from");
        ViewState["field"] = LayUtil.GetQueryString(Request, "field");

        // The back link has the same priority order as the final redirect in imgSave_Click: change
        // page, then the inline ButtonBack session URL, then the mail (back link only), then the
        // comment list.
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

        // Every RadEditor file manager gets the same upload size limit from LayUtil.
        htmlComment.DocumentManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.MediaManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.ImageManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.FlashManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.SilverlightManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.TemplateManager.MaxUploadFileSize = LayUtil.RadEditorMaxUploadFileSize;
        htmlComment.EnableFilter(EditorFilters.MakeUrlsAbsolute); 

        lbTTL.Text = "Edit "+Application["appcommentterm"];
        lbChangeId.Text = "Change ID";
        lbComment.Text = Application["appcommentterm"].ToString();
        lbAuthor.Text = Application["appuserterm"].ToString() + " Author";

        imgSelUser.ToolTip = imgSelUser.AlternateText = "Select " + Application["appuserterm"];
        imgSelGrp.ToolTip = imgSelGrp.AlternateText = "Select " + Application["appuserterm"] + " Group";
        lbResGrp.Text = "Restrict To " + Application["appuserterm"] + " Group";
        lbEUserAuthor.Text = Application["appenduserterm"].ToString() + " Author";
        // The current user's row decides two things: the public/private choices
        // (sys_comment_pubpriv) and edit rights (sys_comment_edit, checked further down).
        DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
        string pub=ds.Tables[0].Rows[0]["sys_comment_pubpriv"].ToString();
        // When pub is not "0", both options are offered: index 0 is private (value "0") and index
        // 1 is public (value "1"). When pub is "0", the list stays empty here, and a single fixed
        // option is added later in whichever branch applies.
        if (pub != "0")
        {
            Infragistics.Web.UI.ListControls.DropDownItem ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Private (All " + Application["appuserterm"] + "s)", "0");
            ddPublic.Items.Add(ddItem);
            ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s)", "1");
            ddPublic.Items.Add(ddItem);
        }

        // The hidden change id is what imgSave_Click validates and saves against. The mail branch
        // below overwrites it with the id taken from the mail subject.
        textChangeId.Text = ViewState["sys_change_id"].ToString();
        sys_change_idH.Text = textChangeId.Text;

        ddPublic.SelectedItemIndex = 1;

        string sys_comment_id = ViewState["sys_comment_id"].ToString();
        LayUtil.SetHtmlEditorPath(this.Page, htmlComment);
        // A numeric sys_comment_id means an existing comment is being edited. Otherwise the mail
        // or new-comment branch below runs.
        if (LayUtil.IsNumeric(sys_comment_id))
        {
            DataSet dsC = RequestDA.GetCommentById(sys_comment_id);
            if (dsC != null && dsC.Tables.Count > 0 && dsC.Tables[0].Rows.Count > 0)
            {
                DataRow drD = dsC.Tables[0].Rows[0];

                if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                {
                    // The stored comment date is shifted by the session's minute offset, in the
                    // same way as the new-comment default in Page_Load.
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    {
                        Convert.ToInt32(Session["UtcTimeset"]);
                    }

                    // An empty stored date leaves textDate untouched, so the box stays blank.
                    if (drD["sys_commentdate"].ToString() != "")
                    {
                        DateTime myDate = Convert.ToDateTime(drD["sys_commentdate"]).AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                        string tdatestr = myDate.ToString(Session["strculture"].ToString());
                        textDate.Text = tdatestr;
                    }
                }
                else
                {
                    textDate.Text = drD["sys_commentdate"].ToString();
                }
                textSubject.Text = drD["sys_commentsubject"].ToString();
                htmlComment.Content = drD["sys_comment"].ToString();
                textAuthor.Text = drD["sys_comment_user"].ToString();
                textResGrp.Text = drD["sys_analgroup"].ToString();
                textEUserAuthor.Text = drD["sys_comment_euser"].ToString();

                if (dsC != null && dsC.Tables.Count > 0)
                {
                    // Each comma-separated entry in sys_additionalEmail becomes one list item.
                    // Non-empty entries get an "E" prefix on the value; for example, "abc,def"
                    // gives the values "Eabc" and "Edef". An empty column still adds one item
                    // whose value is empty.
                    rlbUserNotification.DataSource = dsC;
                    foreach (DataRow drU in dsC.Tables[0].Rows)
                    {
                        string sys_username = System.Convert.ToString( drU["sys_additionalEmail"]);
                        string[] strArray = sys_username.Split(',');
                        foreach (string str in strArray)
                        {
                            rlbUserNotification.Items.Add(new Telerik.Web.UI.RadListBoxItem(str, str == "" ? "" : "E" + str));
                        }
                    }
                }

                // When the user may choose, the stored sys_visible_euser flag ("1" means public)
                // picks index 1 or 0. Otherwise only the option that matches the stored flag is
                // added, and it is selected as the sole item.
                if(pub!="0")
                {
                    if (drD["sys_visible_euser"].ToString() == "1")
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
                    if (drD["sys_visible_euser"].ToString() == "1")
                    {
                        Infragistics.Web.UI.ListControls.DropDownItem ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s", "1");
                        ddPublic.Items.Add(ddItem);
                    }
                    else
                    {
                        Infragistics.Web.UI.ListControls.DropDownItem ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Private (All " + Application["appuserterm"] + "s", "0");
                        ddPublic.Items.Add(ddItem);
                    }
                    ddPublic.SelectedItemIndex = 0;
                }
                
                
                // The hidden fields are refreshed from the loaded record so that the save writes
                // back the original author, group and change.
                sys_userH.Text = textAuthor.Text;
                sys_usergroupH.Text = textResGrp.Text;
                sys_eusernameH.Text = textEUserAuthor.Text;
                sys_change_idH.Text = textChangeId.Text;
            }

            // Users whose sys_comment_edit is "0" can only view the comment. The subject is
            // locked, the editor shows a preview, and the pickers for user and group are hidden.
            if (ds.Tables[0].Rows[0]["sys_comment_edit"].ToString() == "0")
            {
                textSubject.ReadOnly = true;
                htmlComment.EditModes = Telerik.Web.UI.EditModes.Preview;
                htmlComment.ToolbarMode = EditorToolbarMode.Floating;
                imgSelUser.Visible = false;
                imgSelGrp.Visible = false;
            }

            // Opening an existing comment records it as read by the current user. This happens
            // even when the comment row was not found above.
            RequestDA.SetCommentRead(sys_comment_id, Session["User"].ToString());
        }
        else
        {
            string sys_mail_id = ViewState["sys_mail_id"].ToString();
            if (LayUtil.IsNumeric( sys_mail_id))
            {
                DataSet dsM=MailDA.LoadMailInById(sys_mail_id);
                if (dsM != null && dsM.Tables.Count > 0 && dsM.Tables[0].Rows.Count > 0)
                {
                    DataRow drM = dsM.Tables[0].Rows[0];
                    // The change id comes from the mail subject text. If no id can be read from
                    // it, the save later fails with the "Change id is not correct!" message.
                    string chgId=MailDA.GetIdFrmText(drM["sys_mail_subject"].ToString(), "Change", "c");
                    textChangeId.Text = chgId;
                    sys_change_idH.Text = chgId;
                    textDate.Text = drM["sys_mail_date"].ToString();
                    textSubject.Text = drM["sys_mail_subject"].ToString();
                    if (drM["sys_mail_html"].ToString() == "false")
                    {
                        // Plain-text mail is turned into HTML line breaks. "\r\n" is replaced
                        // first, so a CRLF pair becomes one <br /> rather than two.
                        htmlComment.Content = drM["sys_mail_body"].ToString().Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
                    }
                    else
                    {
                        htmlComment.Content = drM["sys_mail_body"].ToString();
                    }

                    // The sender address is tried as an end user first and as a user only if no
                    // end user matches. At most one of the two author fields is filled.
                    DataSet ds1 = UserDA.GetEUserInfoByEmail(drM["sys_mail_fromemail"].ToString());
                    if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                    {
                        textEUserAuthor.Text = ds1.Tables[0].Rows[0]["sys_eusername"].ToString();
                        sys_eusernameH.Text = textEUserAuthor.Text;
                    }
                    else
                    {
                        ds1 = UserDA.GetUserInfoByEmail(drM["sys_mail_fromemail"].ToString());
                        if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                        {
                            textAuthor.Text = ds1.Tables[0].Rows[0]["sys_username"].ToString();
                            sys_userH.Text = textAuthor.Text;
                        }
                    }

                    // The default visibility comes from the commentdefaultpublicprivate setting:
                    // "private" selects index 0, and any other value selects public. When pub is
                    // "0", the same setting decides which single option is added.
                    if (pub != "0")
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
                            Infragistics.Web.UI.ListControls.DropDownItem ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s", "1");
                            ddPublic.Items.Add(ddItem);
                        }
                        else
                        {
                            Infragistics.Web.UI.ListControls.DropDownItem ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Private (All " + Application["appuserterm"] + "s", "0");
                            ddPublic.Items.Add(ddItem);
                        }
                        ddPublic.SelectedItemIndex = 0;
                    }

                }
            }
            else
            {
                // A new comment gets a default subject built from the change id; for example,
                // change 42 gives "Change 42". The current user becomes the author.
                textSubject.Text = "Change " + ViewState["sys_change_id"];
                if (pub == "0")
                {
                    if (SysDA.GetSettingValue("commentdefaultpublicprivate", Application) != "private")
                        ddPublic.Items.Add(new Infragistics.Web.UI.ListControls.DropDownItem("Public (All " + Application["appuserterm"] + "s and " + Application["appenduserterm"] + "s", "1"));
                    else
                        ddPublic.Items.Add(new Infragistics.Web.UI.ListControls.DropDownItem("Private (All " + Application["appuserterm"] + "s", "0"));
                    ddPublic.SelectedItemIndex = 0;
                }
                htmlComment.Content = "";
                textAuthor.Text = Session["User"].ToString();

                sys_userH.Text = textAuthor.Text;
                sys_usergroupH.Text = textResGrp.Text;
                sys_change_idH.Text = textChangeId.Text;
            }
        }

        // All notification controls are hidden first. Each one is shown again only if its own
        // application setting is "true".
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

        if (SysDA.GetSettingValue("appemailchangeadditionaluserusercomment", Application) == "true" ||
            SysDA.GetSettingValue("appemailchangeadditionalenduserusercomment", Application) == "true"
            || SysDA.GetSettingValue("appemailchangeadditionalexternalusercomment", Application) == "true")
        {
            rlbUserNotification.Visible = true;
            lbUserNotification.Visible = true;
            if (SysDA.GetSettingValue("appemailchangeadditionaluserusercomment", Application) == "true")
            {
                hlSelUser.ToolTip = "Select additonal " + Application["appuserterm"] + "s to notify";
                string siteID = "";
                // The change's site id is passed to the client-side user picker. It stays empty
                // when the change id is not numeric or the change is not found.
                if (LayUtil.IsNumeric(sys_change_idH.Text))
                {
                    DataSet dsc = ChangeDA.GetChangeById(sys_change_idH.Text);
                    if (dsc != null && dsc.Tables.Count > 0 && dsc.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr = dsc.Tables[0].Rows[0];
                        siteID = dr["sys_siteid"].ToString();

                    }
                }
                // The picker scripts receive the list box's client id, so the recipients they
                // select are added to rlbUserNotification.
                hlSelUser.NavigateUrl = "javascript:selectuser('" + rlbUserNotification.ClientID + "','additionaluser','" + siteID + "');";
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

        // Fonts are applied last, after all labels and visibility have been set.
        LayUtil.SetFont(form1, Application);
    }

    protected void imgSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // The change is looked up from the hidden field rather than from ViewState, so a change id
        // taken from a mail is honoured. Its sys_assignedto column is used for the assignee email
        // below.
        DataSet ds = ChangeDA.GetChangeById(sys_change_idH.Text);
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            ShowMsg("Change id is not correct!");
            return;
        }
        DataRow dr = ds.Tables[0].Rows[0];

        string sys_comment_id = ViewState["sys_comment_id"].ToString();
        string sys_mail_id = ViewState["sys_mail_id"].ToString();

        string tbggg = "";
        // The recipient list is flattened into a comma string with a trailing comma. One leading
        // e/u/E/U prefix is stripped from each value; for example, "Uabc", "Edef" and "ghi" give
        // "abc,def,ghi,". Empty values are skipped.
        foreach (RadListBoxItem item in this.rlbUserNotification.Items)
        {
            string sys_used = item.Value;
            if (sys_used != "")
            {
                if (sys_used[0] == 'e' || sys_used[0] == 'u' || sys_used[0] == 'E' || sys_used[0] == 'U')
                {
                    tbggg = tbggg + item.Value.Substring(1) + ",";
                }
                else
                {
                    tbggg = tbggg + sys_used + ",";
                }
            }
        }


        // An update stamps the comment with the current server time. An insert parses the date box
        // with Convert.ToDateTime, which throws a FormatException on text it cannot read.
        if (LayUtil.IsNumeric(sys_comment_id))
        {
            ChangeDA.UpdCommentAdditionalNotify(sys_comment_id, sys_change_idH.Text, DateTime.Now, textSubject.Text, htmlComment.Content, sys_userH.Text, "", sys_usergroupH.Text, ddPublic.SelectedValue, tbggg);
        }
        else
        {
            sys_comment_id = ChangeDA.InsCommentAdditionalNotify(sys_change_idH.Text, Convert.ToDateTime(textDate.Text), textSubject.Text, htmlComment.Content, sys_userH.Text, "", sys_usergroupH.Text, ddPublic.SelectedValue, tbggg);
            // The new comment id returned by the insert is marked read for its author. Every mail
            // below uses that same id to build its content.
            RequestDA.InsCommentRead(sys_comment_id, Session["User"].ToString());
        }

        // The assignee is emailed only when change comment mail is on, someone is assigned, that
        // person is not the current user, and their email is not blank.
        if (SysDA.GetSettingValue("appemailchangecomment", Application) == "true" && dr["sys_assignedto"].ToString() != "" && dr["sys_assignedto"].ToString() != Session["User"].ToString())
        {
            DataSet dsu = UserDA.GetUserInfo(dr["sys_assignedto"].ToString());
            if (dsu != null && dsu.Tables.Count > 0 && dsu.Tables[0].Rows.Count > 0)
            {
                DataRow dru = dsu.Tables[0].Rows[0];
                if (dru["sys_email"].ToString() != "")
                {
                    LayUtil.SendOutEmail(Application, "commentchange_add_notify", dru["sys_email"].ToString(), "", dr["sys_assignedto"].ToString(), "change", sys_change_idH.Text, "", ChangeDA.GetChgCommentsMailCmd(sys_comment_id));
                }
            }
        }

        // The change's end user is emailed only for public comments (value "1") that were not
        // written by an end user. The signature is the current user's name when the signature
        // setting is "true".
        if (SysDA.GetSettingValue("appemailchangecomment", Application) == "true" && sys_eusernameH.Text == "" && ddPublic.SelectedValue=="1")
        {
            DataSet dsChg = ChangeDA.GetChangeFullInfoById(sys_change_idH.Text);
            string enduser = "";
            if (dsChg != null && dsChg.Tables.Count > 0 && dsChg.Tables[0].Rows.Count > 0)
            {
                enduser = dsChg.Tables[0].Rows[0]["sys_eusername"].ToString();
            }
            if (enduser != "")
            {
                DataSet dseu = UserDA.GetEUserInfo(enduser);
                if (dseu != null && dseu.Tables.Count > 0 && dseu.Tables[0].Rows.Count > 0)
                {
                    DataRow dreu = dseu.Tables[0].Rows[0];
                    if (dreu["sys_email"].ToString() != "")
                    {
                        string userSignature = "";
                        if (SysDA.GetSettingValue("appemailchangecommentsignature", Application) == "true")
                        {
                            userSignature = Session["User"].ToString();
                        }
                        LayUtil.SendOutEmail(Application, "commentchange_add_notify", dreu["sys_email"].ToString(), "", enduser, "change", "", "", ChangeDA.GetChgCommentsMailCmd(sys_comment_id),userSignature);
                    }
                }
            }

        }

        string sys_change_id = ViewState["sys_change_id"].ToString();
        // Each recipient is routed by the first character of its value. Lowercase "u" gets the
        // additional-user mail. Lowercase "e" gets the additional-end-user mail. Any other value
        // reaches the external-address branch whenever that setting is "true".
        foreach (RadListBoxItem item in this.rlbUserNotification.Items)
        {
            string sys_used = item.Value;
            if (sys_used != "")
            {
                // The first character is read before the prefix is stripped. A value with no
                // prefix keeps its full text as the address.
                string str1 = sys_used.Substring(0, 1);
                string usr = item.Value.ToString();
                if (str1 == "u"||str1=="U")
                {
                    usr = item.Value.Substring(1);
                }
                if (str1 == "u" && SysDA.GetSettingValue("appemailchangeadditionaluserusercomment", Application) == "true")
                {
                    string userSignature="";
                    if (SysDA.GetSettingValue("appemailchangeadditionaluserusercommentsignature", Application) == "true")
                    {
                        userSignature = Session["User"].ToString();
                    }
                    LayUtil.SendOutEmail(Application, "commentchange_add_notify_additional_user", usr, "", "", "change", sys_change_id, "", ChangeDA.GetChgCommentsMailCmd4AddtionalUser(sys_comment_id, usr),userSignature);
                }
                // Uppercase "E" values, such as those loaded from sys_additionalEmail, have their
                // prefix stripped but do not enter the lowercase "e" branch.
                if (str1 == "e" || str1 == "E")
                    usr = item.Value.Substring(1);
                if (str1 == "e")
                {
                    usr = item.Value.Substring(1);

                    if (SysDA.GetSettingValue("appemailchangeadditionalenduserusercomment", Application) == "true")
                    {
                        string userSignature = "";
                        if (SysDA.GetSettingValue("appemailchgadditionalenduserusercommentsignature", Application) == "true")
                        {
                            userSignature = Session["User"].ToString();
                        }
                        LayUtil.SendOutEmail(Application, "commentchange_add_notify_additional_enduser", usr, "", "", "change", sys_change_id, "", ChangeDA.GetChgCommentsMailCmd4AddtionalEndUser(sys_comment_id, usr),userSignature);
                    }
                }
                else if (SysDA.GetSettingValue("appemailchangeadditionalexternalusercomment", Application) == "true")
                {
                    string userSignature = "";
                    if (SysDA.GetSettingValue("appemailchgadditionalexternalusercommentsignature", Application) == "true")
                    {
                        userSignature = Session["User"].ToString();
                    }
                    LayUtil.SendOutEmail(Application, "commentchange_add_notify_additional_external", usr, "", "", "change", sys_change_id, "", ChangeDA.GetChgCommentsMailCmd(sys_comment_id),userSignature);
                }
            }
        }

        // When the comment came from a mail, the mail's attachments are copied to the change. The
        // mail is deleted only if every copy succeeds; on failure the message is shown and the
        // comment stays saved.
        if (LayUtil.IsNumeric(sys_mail_id))
        {
            if (ChangeDA.CopyAttachFrmMail(sys_mail_id, sys_change_idH.Text))
            {
                MailDA.DelMailIn(sys_mail_id);
            }
            else
            {
                ShowMsg("Failed to copy all attachements!");
                return;
            }

            string strUrl = "";
            if (Session["MailList"] != null)
            {
                strUrl = Session["MailList"].ToString();
            }
            else
            {
                strUrl = "UserEMailPending.aspx?back=true";
            }
            // Response.Redirect with a single argument ends the response, so the change or list
            // redirects below are not reached for mail conversions.
            Response.Redirect(strUrl);
        }
        // Same priority as the back link built in InitCtrl, minus the mail case, which has already
        // redirected above.
        if (this.ViewState["from"].ToString() == "change")
        {
            Response.Redirect("ChangeInfo.aspx?field=" + ViewState["field"] + "&sys_change_id=" + ViewState["sys_change_id"]);
        }
        else if (this.ViewState["inline"].ToString() != "")
        {
            Response.Redirect(Session["ButtonBack"].ToString());
        }
        else
        {
            Response.Redirect("ChangeComment.aspx?sys_change_id=" + ViewState["sys_change_id"] + "&sys_username=" + ViewState["sys_username"]);
        }
    }

    /// <summary>
    /// Shows the text in the message dialog, centred and fixed in place on scroll. This reverses
    /// the hidden state set in InitCtrl.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
}
