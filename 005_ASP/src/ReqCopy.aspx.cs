/*
 * Copies one existing request, named by the numeric sys_request_id in the query string. On first
 * load the id is checked and kept in ViewState, and the title labels are filled from application
 * terms. The save click copies that request with the options ticked in the three check boxes, then
 * redirects to the new request's page.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Analyst_ReqCopy : System.Web.UI.Page
{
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
        // A non-numeric id ends the response before any label is set, so no copy form is rendered
        // for it.
        if (!LayUtil.IsNumeric(ViewState["sys_request_id"].ToString()))
        {
            Response.End();
            return;
        }

        lbTTL.Text = "Copy " +  Application["apprequestterm"] + " " + ViewState["sys_request_id"].ToString() ;
        lbCpAction.Text = "Copy " + Application["appactionterm"];
        LayUtil.SetFont(form1, Application);
    }


    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        String sreqid = ViewState["sys_request_id"].ToString();
        // The three check box values decide which extra parts go with the copy, and the current
        // session user is passed along with them.
        String strNewReqID = RequestDA.CopyReq(sreqid, chkComm.Checked, chkAttch.Checked, chkAction.Checked, Session["User"].ToString());
        Response.Redirect("ReqInfo.aspx?sys_request_id=" + strNewReqID);
    }
}
