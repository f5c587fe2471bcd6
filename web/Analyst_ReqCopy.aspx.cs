/*
 * Copies an existing request. The id comes from the query string, and the three check boxes choose
 * whether comments, attachments and actions are copied with it. Saving creates the copy and opens
 * it. The id is held in view state so the save postback still has it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Analyst_ReqCopy : System.Web.UI.Page
{
    protected Label lbTTL;
    protected Label Label1;
    protected CheckBox chkComm;
    protected Label Label2;
    protected CheckBox chkAttch;
    protected Label lbCpAction;
    protected CheckBox chkAction;
    protected ImageButton imgSave;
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
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");

        // A missing or non-numeric id ends the response before any label is filled.
        if (!LayUtil.IsNumeric(ViewState["sys_request_id"].ToString()))
        {
            Response.End();
            return;
        }

        lbTTL.Text = "Copy " + Application["apprequestterm"] + " " + ViewState["sys_request_id"];

        lbCpAction.Text = "Copy " + Application["appactionterm"];

        LayUtil.SetFont(form1, Application);
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        string reqId = ViewState["sys_request_id"].ToString();

        // The copy is made in the session user's name, and the page then redirects to the id it
        // returns.
        string newReqId = RequestDA.CopyReq(reqId, chkComm.Checked,
            chkAttch.Checked, chkAction.Checked, Session["User"].ToString());

        Response.Redirect("ReqInfo.aspx?sys_request_id=" + newReqId);
    }
}
