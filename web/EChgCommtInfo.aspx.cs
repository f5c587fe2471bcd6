/*
 * Lets an end user view an existing comment on a change or write a new one. Page_Load checks the
 * end-user login, and on first load InitCtrl copies the query values into ViewState. InitCtrl then
 * chooses between a plain text box and an HTML editor, sets the back link, and either shows a
 * stored comment read-only or fills in defaults for a new one. imgSave_Click reads the same
 * ViewState keys to update or insert the comment, optionally emails the change's assigned user,
 * and then redirects along the same three routes as the back link.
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

public class EChgCommtInfo : System.Web.UI.Page
{
    public static string dtID = "";

    protected HiddenField hdnSomeField;
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected Label lbChgId;
    protected TextBox textChgId;
    protected Label Label1;
    protected TextBox textDate;
    protected Label Label3;
    protected TextBox textSubject;
    protected Label lbComment;
    protected Telerik.Web.UI.RadEditor htmlComment;
    protected TextBox textComments;
    protected Label lbEUserAuthor;
    protected TextBox textEUserAuthor;
    protected HyperLink hlBack;
    protected ImageButton imgSave;
    protected TextBox sys_eusernameH;
    protected TextBox sys_userH;
    protected TextBox sys_usergroupH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs on every request, postbacks included, before any control is filled.
        LayUtil.CheckLoginEUser(Session,Response);

        if (!IsPostBack)
        {
            // InitCtrl runs only on first load. ViewState keeps its query values across the
            // postback, where imgSave_Click reads them.
            InitCtrl();

            // The date is the server clock shifted by the session's UtcTimeset in minutes, then
            // formatted with the session culture. For example, 10:00 with "+60" shows as 11:00.
            if (this.ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "true")
            {
                DateTime dtw;
                string dt;

                // Convert.ToInt32 accepts a signed string such as "+60" and gives 60, and it gives
                // 0 for a null session value.
                dtw = DateTime.Now.AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                dt = dtw.ToString(Session["strculture"].ToString());

                textDate.Text = dt;
            }

            // With local time switched off, the unshifted server time in its default format is
            // shown.
            if (this.ViewState["sys_comment_id"] == "" && SysDA.GetSettingValue("applocaltime", Application) == "false")
            {
                textDate.Text = DateTime.Now.ToString();
            }
        }
    }

    private void InitCtrl()
    {
        lbTTL.Text = "Edit " + Application["appcommentterm"];
        lbChgId.Text = "Change ID";
        lbComment.Text = Application["appcommentterm"].ToString();
        lbEUserAuthor.Text = Application["appenduserterm"].ToString() + " Author";

        // Every later branch and the save handler read these keys with ToString, so they must be
        // set here first.
        this.ViewState["sys_comment_id"] = LayUtil.GetQueryString(Request, "sys_comment_id");
        this.ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        this.ViewState["from"] = LayUtil.GetQueryString(Request, "from");
        this.ViewState["field"] = LayUtil.GetQueryString(Request, "field");
        this.ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");

        this.ViewState["CommentHTML"] = LayUtil.GetQueryString(Request, "CommentHTML");

        // Only the exact value "false" selects the plain text box. Any other value, including an
        // empty one, selects the HTML editor.
        if (this.ViewState["CommentHTML"].ToString() == "false")
        {
            HideEditorControls(false);
        }
        else
        {
            HideEditorControls(true);
        }

        textChgId.Text = this.ViewState["sys_change_id"].ToString();

        string sId = this.ViewState["sys_comment_id"].ToString();

        // back url
        if (this.ViewState["from"].ToString() == "change")
        {
            // Routes are checked in order. From=change returns to the change page, a non-empty
            // inline value returns to Session["ButtonBack"], and anything else goes to the comment
            // list. imgSave_Click redirects in the same order.
            hlBack.NavigateUrl = "EChangeInfo.aspx?field=" + this.ViewState["field"] + "&sys_change_id=" + this.ViewState["sys_change_id"];
        }
        else if (this.ViewState["inline"].ToString() != "")
        {
            hlBack.NavigateUrl = Session["ButtonBack"].ToString();
        }
        else
        {
            hlBack.NavigateUrl = "EChgComment.aspx?sys_change_id=" + this.ViewState["sys_change_id"] + "&sys_username=" + this.ViewState["sys_username"];
        }

        // A numeric comment id means an existing comment is viewed. Any other value, including an
        // empty one, starts a new comment.
        if (LayUtil.IsNumeric(sId))
        {
            DataSet ds = RequestDA.GetCommentById(sId);

            // If no row comes back, the fields stay empty, but the page still becomes read-only
            // and the comment is still marked read.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];

                if (SysDA.GetSettingValue("applocaltime", Application) == "true")
                {
                    if ((Convert.ToString(Session["UtcTimeset"]) != "+0") && (Convert.ToString(Session["UtcTimeset"]) != "" && Convert.ToString(Session["UtcTimeset"]) != null))
                    {
                        Convert.ToInt32(Session["UtcTimeset"]);
                    }

                    if (dr["sys_commentdate"].ToString() != "")
                    {
                        DateTime dtw;
                        string dt;

                        // The stored date is shifted by UtcTimeset minutes. For example, a stored
                        // 09:30 with "-120" shows as 07:30.
                        dtw = Convert.ToDateTime(dr["sys_commentdate"]).AddMinutes(Convert.ToInt32(Session["UtcTimeset"]));
                        dt = dtw.ToString(Session["strculture"].ToString());

                        textDate.Text = dt;
                    }
                }
                else
                {
                    // Without local time, the stored value is shown unchanged.
                    textDate.Text = dr["sys_commentdate"].ToString();
                }

                textSubject.Text = dr["sys_commentsubject"].ToString();

                // The text goes into whichever control HideEditorControls left visible.
                if (this.ViewState["CommentHTML"].ToString() == "false")
                {
                    textComments.Text = dr["sys_comment"].ToString();
                }
                else
                {
                    htmlComment.Content = dr["sys_comment"].ToString();
                }

                textEUserAuthor.Text = dr["sys_comment_euser"].ToString();
                // The hidden field carries the author to imgSave_Click, which saves sys_eusernameH
                // rather than the visible box.
                sys_eusernameH.Text = textEUserAuthor.Text;
            }

            // show only mode
            textSubject.ReadOnly = true;
            // With the save button hidden, an existing comment can only be viewed from this page.
            htmlComment.Enabled = false;
            textComments.ReadOnly = true;
            imgSave.Visible = false;

            // update record read as user = Session["User"].ToString()
            RequestDA.SetCommentEUserRead(sId, Session["User"].ToString());
        }
        else
        {
            // For a new comment the subject defaults to "Change " plus the id, for example "Change
            // 42", and the author is the session user.
            textDate.Text = DateTime.Now.ToString();
            textSubject.Text = "Change " + this.ViewState["sys_change_id"];
            htmlComment.Content = "";
            textEUserAuthor.Text = Session["User"].ToString();
            sys_eusernameH.Text = textEUserAuthor.Text;
        }

        // Fonts are applied after all labels and fields have been set.
        LayUtil.SetFont(form1, Application);
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // The same numeric test as in InitCtrl decides between an update and an insert.
        string sId = this.ViewState["sys_comment_id"].ToString();

        if (LayUtil.IsNumeric(sId))
        {
            if (this.ViewState["CommentHTML"].ToString() == "false")
            {
                // An update stamps the current server time rather than the date in textDate.
                ChangeDA.UpdComment(sId, textChgId.Text, System.DateTime.Now, textSubject.Text, textComments.Text, "",
                    sys_eusernameH.Text, "", "1");
            }
            else
            {
                ChangeDA.UpdComment(sId, textChgId.Text, System.DateTime.Now, textSubject.Text, htmlComment.Content, "",
                    sys_eusernameH.Text, "", "1");
            }
        }
        else
        {
            if (this.ViewState["CommentHTML"].ToString() == "false")
            {
                // An insert parses textDate with the session culture through
                // LayUtil.ParseCommentDate. The saved date is therefore the one shown on the page,
                // and InsComment returns the new id into sId.
                sId = ChangeDA.InsComment(textChgId.Text, LayUtil.ParseCommentDate(textDate.Text, Session["strculture"]),
                    textSubject.Text, textComments.Text, "", sys_eusernameH.Text, "", "1");
            }
            else
            {
                sId = ChangeDA.InsComment(textChgId.Text, LayUtil.ParseCommentDate(textDate.Text, Session["strculture"]),
                    textSubject.Text, htmlComment.Content, "", sys_eusernameH.Text, "", "1");
            }

            // update for user as Session["User"].ToString(), or else will show as 'Unread'
            RequestDA.InsCommentEUserRead(sId, Session["User"].ToString());
        }

        // The comment details are fetched only when the notification setting is "true".
        DataSet dsChgComment = null;

        // notification email for new comment - end user - be across to new op user
        if (SysDA.GetSettingValue("appemailuserenduserchangecomment", Application) == "true")
        {
            if (dsChgComment == null)
            {
                // After an insert, sId holds the new id, so this lookup finds the comment that was
                // just created.
                dsChgComment = ChangeDA.GetChgCommFullInfo(sId);
            }

            if (dsChgComment != null && dsChgComment.Tables.Count > 0 && dsChgComment.Tables[0].Rows.Count > 0)
            {
                DataRow dr = dsChgComment.Tables[0].Rows[0];

                // Mail goes out only when the change has an assignee whose user record has a
                // non-empty email address.
                if (dr["sys_assignedto"].ToString() != "")
                {
                    // if assigned user email is not empty
                    DataSet ds = UserDA.GetUserInfo(dr["sys_assignedto"].ToString());

                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow drUser = ds.Tables[0].Rows[0];

                        if (drUser["sys_email"].ToString() != "")
                        {
                            try
                            {
                                // Any exception from sending is caught and ignored, so the save
                                // still ends in the redirect below.
                                LayUtil.SendOutEmail(Application, "commentchange_add_notify_user", drUser["sys_email"].ToString(), dr["sys_assignedto"].ToString(), Session["User"].ToString(),
                                   "change", this.ViewState["sys_change_id"].ToString(),
                                   "", ChangeDA.GetChgCommentsMailCmd(sId));
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
        }

        // The redirect follows the same three routes as the back link set in InitCtrl.
        if (this.ViewState["from"].ToString() == "change")
        {
            Response.Redirect("EChangeInfo.aspx?field=" + this.ViewState["field"] + "&sys_change_id=" + this.ViewState["sys_change_id"]);
        }
        else if (this.ViewState["inline"].ToString() != "")
        {
            Response.Redirect(Session["ButtonBack"].ToString());
        }
        else
        {
            Response.Redirect("EChgComment.aspx?sys_change_id=" + this.ViewState["sys_change_id"] + "&sys_username=" + this.ViewState["sys_username"]);
        }
    }

    /// <summary>
    /// True shows the HTML editor and hides the text box, and false does the reverse, so exactly
    /// one of the two is visible.
    /// </summary>
    private void HideEditorControls(Boolean bValue)
    {
        textComments.Visible = !bValue;
        htmlComment.Visible = bValue;
    }
}
