/*
 * Shows one incoming mail message, chosen by the sys_mail_id query value, and offers a drop-down
 * of pages that turn the mail into a request of a chosen class or a request comment. When the
 * apprpclevel setting is "true", the drop-down also offers a problem, a change, or a comment on
 * either. On first load InitCtrl puts the id in ViewState, checks that it is numeric, then calls
 * LoadMail, which reads the mail and looks up an end user matching the sender address. The id has
 * to be in ViewState before LoadMail runs, because LoadMail reads it from there. Picking a
 * drop-down entry redirects to the URL held as that entry's value.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.ShellControls;

public partial class InMailInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs on every request, postbacks included, before any control is filled.
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
        }
    }

    private void InitCtrl()
    {
        // Keeping the id in ViewState lets LoadMail and the later postbacks read the same id
        // without going back to the query string.
        ViewState["sys_mail_id"] = LayUtil.GetQueryString(Request, "sys_mail_id");

        string strR = ViewState["sys_mail_id"].ToString();

        // When LayUtil.IsNumeric rejects the id, the response ends here, so neither the mail
        // lookup nor the drop-down build runs.
        if (LayUtil.IsNumeric(strR) == false)
        {
            Response.End();
            return;
        }

        // The filter is set before LoadMail fills the editor, so the script removal applies to the
        // body it loads.
        edtMsg.ContentFilters = Telerik.Web.UI.EditorFilters.RemoveScripts;

        LoadMail();

        // The Back link goes to the mail list URL saved in session, or to the pending list with
        // back=true when none is saved.
        if (Session["MailList"] != null)
        {
            hlBack.NavigateUrl = Session["MailList"].ToString();
        }
        else
        {
            hlBack.NavigateUrl = "UserEmailPending.aspx?back=true";
        }

        lbSelReq.Text = "Convert to";

        DataSet ds = LibReqClassBR.GetReqClassList();

        if (ds != null && ds.Tables.Count > 0)
        {
            // A blank first entry is selected at index 0 below, so choosing any real entry changes
            // the value and raises ValueChanged.
            DropDownItem item = new DropDownItem("", "");
            ddReqClass.Items.Add(item);
            
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Each entry's value is its target URL, so for mail 42 and class 3 it becomes
                // "ReqInfo.aspx?sys_mail_id=42&reqclass=3".
                item = new DropDownItem(dr["sys_requestclass_desc"].ToString(), "ReqInfo.aspx?sys_mail_id=" + strR + "&reqclass=" + dr["sys_requestclass_id"].ToString());
                ddReqClass.Items.Add(item);
                item.ToolTip = "Conver to " + Application["apprequestterm"] + " class '" + dr["sys_requestclass_desc"].ToString() + "'";
            }
            // The comment entry is added whenever the class query returned a table, even one with
            // zero rows.
            item = new DropDownItem(Application["apprequestterm"] + " " + Application["appcommentterm"], "ReqCommtInfo.aspx?sys_mail_id=" + strR);
            ddReqClass.Items.Add(item);
            item.ToolTip = "Convert to " + Application["apprequestterm"] + " " + Application["appcommentterm"];

            string appLevel = SysDA.GetSettingValue("apprpclevel", Application);

            // The problem and change entries appear only when the stored setting is exactly the
            // string "true".
            if (appLevel == "true")
            {
                // ------------ problem

                item = new DropDownItem("Problem", "ProblemInfo.aspx?sys_mail_id=" + strR);
                ddReqClass.Items.Add(item);
                item.ToolTip = "Convert to Problem";

                item = new DropDownItem("Problem " + Application["appcommentterm"], "ProblemCommtInfo.aspx?sys_mail_id=" + strR);
                ddReqClass.Items.Add(item);
                item.ToolTip = "Convert to Problem " + Application["appcommentterm"];

                // ---------- change

                item = new DropDownItem("Change", "ChangeInfo.aspx?sys_mail_id=" + strR);
                ddReqClass.Items.Add(item);
                item.ToolTip = "Convert to Change";

                item = new DropDownItem("Change " + Application["appcommentterm"], "ChangeCommtInfo.aspx?sys_mail_id=" + strR);
                ddReqClass.Items.Add(item);
                item.ToolTip = "Convert to Change " + Application["appcommentterm"];
            }

            ddReqClass.SelectedItemIndex = 0;

            // The label and drop-down are shown only when the class query returned a table.
            lbSelReq.Visible = true;
            ddReqClass.Visible = true;
        }

        LayUtil.SetFont(form1, Application);
    }

    private void LoadMail()
    {
        string strR = ViewState["sys_mail_id"].ToString();

        DataSet ds = MailDA.LoadMailInById(strR);

        // With no matching row the method returns early, leaving the labels unset, skipping the
        // end-user lookup and not setting EUserInfoBack.
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            return;
        }

        DataRow dr = ds.Tables[0].Rows[0];

        lbFromName.Text = dr["sys_mail_fromname"].ToString();

        // When a display name exists, the address is shown after it in parentheses; otherwise the
        // bare address fills the name label's place.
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

        // For plain-text bodies the text is HTML-encoded and line breaks become <br />. CRLF is
        // replaced before LF and CR, so one CRLF yields one break rather than two.
        if (dr["sys_mail_html"].ToString() == "false")
        {
            edtMsg.Content = HttpUtility.HtmlEncode(dr["sys_mail_body"].ToString()).Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />");
        }
        else
        {
            // Any flag value other than "false" is treated as HTML and passed to the editor
            // unchanged.
            edtMsg.Content = dr["sys_mail_body"].ToString();
        }

        lbEUser.Text = Application["appenduserterm"].ToString();

        // The end user is matched on the sender address, and only the first returned row is used.
        DataSet dsUser = UserDA.GetEUserInfoByEmail(dr["sys_mail_fromemail"].ToString());

        // HYPERLINK TO EUSER 2010/07/19
        if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
        {
            hlHBEUser.Text = dsUser.Tables[0].Rows[0]["sys_eusername"].ToString();
            hlHBEUser.NavigateUrl = "EUserInfoUser.aspx?sys_eusername=" + dsUser.Tables[0].Rows[0]["sys_eusername"].ToString();
            hlHBEUser.Visible = true;

            lbNoEUser.Visible = false;
        }
        else
        {
            hlHBEUser.Visible = false;

            lbNoEUser.Text = "No Matching " + Application["appenduserterm"];
            lbNoEUser.Visible = true;
        }

        // Saves this page's URL with its full query so the end-user page can link back here.
        Session["EUserInfoBack"] = "InMailInfo.aspx?" + Request.QueryString.ToString();
    }

    protected void ddReqClass_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        // The selected value is a URL built in InitCtrl, so this redirect opens the chosen
        // conversion page.
        Response.Redirect(ddReqClass.SelectedValue);
    }
}
