/*
 * Shows one incoming mail and lets the user turn it into a request of a chosen class or a request
 * comment. When the apprpclevel setting is true, it can also become a problem, a change or a
 * comment on either. The mail id comes from the query string and is kept in view state, and the
 * sender is matched to an end user by email address. Every drop-down entry carries its target page
 * URL as its value, so choosing one redirects there with the mail id.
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

public class InMailInfo : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected HyperLink hlBack;
    protected Label lbSelReq;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddReqClass;
    protected Label Label1;
    protected Label lbFromName;
    protected Label lbFromEmail;
    protected Label lbEUser;
    protected Label lbNoEUser;
    protected HyperLink hlHBEUser;
    protected Label Label2;
    protected Label lbDate;
    protected Label Label4;
    protected Label lbSubject;
    protected Label Label6;
    protected Telerik.Web.UI.RadEditor edtMsg;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void InitCtrl()
    {
        ViewState["sys_mail_id"] = LayUtil.GetQueryString(Request, "sys_mail_id");
        string sys_mail_id = ViewState["sys_mail_id"].ToString();

        // A missing or non-numeric mail id ends the response before anything loads.
        if (!LayUtil.IsNumeric(sys_mail_id))
        {
            Response.End();
            return;
        }

        // This is set before LoadMail fills the editor, so scripts are filtered out of the mail
        // content.
        edtMsg.ContentFilters = Telerik.Web.UI.EditorFilters.RemoveScripts;

        LoadMail();

        // The back link returns to the mail list stored in the session if there is one, otherwise
        // to the pending mail list.
        if (Session["MailList"] != null)
        {
            hlBack.NavigateUrl = Session["MailList"].ToString();
        }
        else
        {
            hlBack.NavigateUrl = "UserEmailPending.aspx?back=true";
        }

        //select action
        lbSelReq.Text = "Convert to";

        DataSet dsClass = LibReqClassBR.GetReqClassList();
        // The drop-down and its label are shown only when the class list loads, and the list then
        // always ends with the request comment entry.
        if ((dsClass != null) && (dsClass.Tables.Count > 0))
        {
            Infragistics.Web.UI.ListControls.DropDownItem emptyItem;
            // A blank first entry is selected by default, so picking any real entry changes the
            // value and triggers the redirect.
            emptyItem = new Infragistics.Web.UI.ListControls.DropDownItem("", "");
            ddReqClass.Items.Add(emptyItem);

            foreach (DataRow dr in dsClass.Tables[0].Rows)
            {
                Infragistics.Web.UI.ListControls.DropDownItem item;
                // For example, mail 12 and class 3 give the value
                // ReqInfo.aspx?sys_mail_id=12&reqclass=3.
                item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_requestclass_desc"].ToString(),
                    "ReqInfo.aspx?sys_mail_id=" + sys_mail_id + "&reqclass=" + dr["sys_requestclass_id"].ToString());
                ddReqClass.Items.Add(item);
                item.ToolTip = "Conver to " + Application["apprequestterm"] + " class '" +
                                dr["sys_requestclass_desc"].ToString() + "'";
            }

            Infragistics.Web.UI.ListControls.DropDownItem item2;
            item2 = new Infragistics.Web.UI.ListControls.DropDownItem(Application["apprequestterm"] + " " + Application["appcommentterm"],
                "ReqCommtInfo.aspx?sys_mail_id=" + sys_mail_id);
            ddReqClass.Items.Add(item2);
            item2.ToolTip = "Convert to " + Application["apprequestterm"] + " " + Application["appcommentterm"];

            // The setting must be exactly the string true for the problem and change entries to
            // appear.
            if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
            {
                item2 = new Infragistics.Web.UI.ListControls.DropDownItem("Problem",
                    "ProblemInfo.aspx?sys_mail_id=" + sys_mail_id);
                ddReqClass.Items.Add(item2);
                item2.ToolTip = "Convert to Problem";

                item2 = new Infragistics.Web.UI.ListControls.DropDownItem("Problem " + Application["appcommentterm"],
                    "ProblemCommtInfo.aspx?sys_mail_id=" + sys_mail_id);
                ddReqClass.Items.Add(item2);
                item2.ToolTip = "Convert to Problem " + Application["appcommentterm"];

                item2 = new Infragistics.Web.UI.ListControls.DropDownItem("Change",
                    "ChangeInfo.aspx?sys_mail_id=" + sys_mail_id);
                ddReqClass.Items.Add(item2);
                item2.ToolTip = "Convert to Change";

                item2 = new Infragistics.Web.UI.ListControls.DropDownItem("Change " + Application["appcommentterm"],
                    "ChangeCommtInfo.aspx?sys_mail_id=" + sys_mail_id);
                ddReqClass.Items.Add(item2);
                item2.ToolTip = "Convert to Change " + Application["appcommentterm"];
            }

            ddReqClass.SelectedItemIndex = 0;
            lbSelReq.Visible = true;
            ddReqClass.Visible = true;
        }

        LayUtil.SetFont(form1, Application);
    }

    private void LoadMail()
    {
        string sys_mail_id = ViewState["sys_mail_id"].ToString();

        DataSet ds = MailDA.LoadMailInById(sys_mail_id);
        // With no matching mail, the fields stay empty and EUserInfoBack is not set.
        if ((ds == null) || (ds.Tables.Count <= 0) ||
            (ds.Tables[0].Rows.Count <= 0))
        {
            return;
        }

        DataRow dr = ds.Tables[0].Rows[0];

        lbFromName.Text = dr["sys_mail_fromname"].ToString();
        // The email is wrapped in parentheses only when a sender name is shown beside it.
        if (lbFromName.Text != "")
        {
            lbFromEmail.Text = "(" + dr["sys_mail_fromemail"].ToString() + ")";
        }
        else
        {
            lbFromEmail.Text = dr["sys_mail_fromemail"].ToString();
        }

        lbDate.Text = dr["sys_mail_date"].ToString();
        lbSubject.Text = dr["sys_mail_subject"].ToString();


        // Only the value false is treated as plain text. That body is HTML-encoded and its line
        // breaks become <br />, with \r\n replaced first so that a\r\nb yields a<br />b and not
        // two breaks.
        if (dr["sys_mail_html"].ToString() == "false")
        {
            edtMsg.Content = HttpUtility.HtmlEncode(dr["sys_mail_body"].ToString()).Replace("\r\n", "<br />")
                .Replace("\n", "<br />").Replace("\r", "<br />");
        }
        else
        {
            edtMsg.Content = dr["sys_mail_body"].ToString();
        }

        lbEUser.Text = Application["appenduserterm"].ToString();
        DataSet dsEUser = UserDA.GetEUserInfoByEmail(dr["sys_mail_fromemail"].ToString());

        // The first end user with this email is linked to its profile; if there is none, a
        // no-match message replaces the link.
        if ((dsEUser != null) && (dsEUser.Tables.Count > 0) &&
            (dsEUser.Tables[0].Rows.Count > 0))
        {
            hlHBEUser.Text = dsEUser.Tables[0].Rows[0]["sys_eusername"].ToString();
            hlHBEUser.NavigateUrl = "EUserInfoUser.aspx?sys_eusername=" +
                dsEUser.Tables[0].Rows[0]["sys_eusername"].ToString();
            hlHBEUser.Visible = true;
            lbNoEUser.Visible = false;
        }
        else
        {
            hlHBEUser.Visible = false;
            lbNoEUser.Text = "No Matching " + Application["appenduserterm"];
            lbNoEUser.Visible = true;
        }

        // Lets the end user page return here with the same query string.
        Session["EUserInfoBack"] = "InMailInfo.aspx?" + Request.QueryString.ToString();
    }

    protected void ddReqClass_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        // The selected value is the target URL built in InitCtrl.
        Response.Redirect(ddReqClass.SelectedValue);
    }
}
