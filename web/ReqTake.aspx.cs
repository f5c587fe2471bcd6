/*
 * Runs a confirmation page on which a logged-in user takes assignment of the request whose id is
 * in the query string. The first load checks the id, lists the user's groups and sets the back
 * link. The Take button first checks the user's assign restriction. It then assigns the request to
 * the user under the chosen group and writes audit rows. Depending on settings it also fills an
 * empty owner, marks the first response and emails the end user. Finally it redirects either to
 * the saved list or to the request, according to the radio choice kept in Session["TakeAssign"].
 */
using System;
using System.Web.Profile;
using ASP;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Shared;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Data.Series;
using Infragistics.UltraChart.Core.Data;
using Infragistics.UltraChart.Resources.Appearance;

public partial class Analyst_ReqTake : System.Web.UI.Page
{
    new protected DefaultProfile Profile
    {
        get { return HttpContext.Current.Profile as DefaultProfile; }
    }

    new protected global_asax ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance as global_asax;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (IsPostBack) return;

        InitCtrl();
    }

    /*init ctrl*/
    private void InitCtrl()
    {
        // The request id is kept in view state so the Take postback uses the id from the first
        // load.
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");

        if (rbnlistView.Checked == true)
        {
            Session["TakeAssign"] = "OpenList";
        }
        else
        {
            Session["TakeAssign"] = null;
        }
        
        // A non-numeric id ends the response, leaving the page empty.
        if (LayUtil.IsNumeric(ViewState["sys_request_id"].ToString()) == false)
        {
            Response.End();
            return;
        }

        string strAssgnTo = "assignment";

        lbTTL.Text = "Take " + Application["apprequestterm"];

        lbInfo.Text = "Do you wish to take " + strAssgnTo + " of this " + Application["apprequestterm"] + "?";

        lbGrp.Text = "Under " + Application["appuserterm"] + " Group:";

        DataSet ds = UserDA.GetUserGrps(Session["User"].ToString());
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            Infragistics.Web.UI.ListControls.DropDownItem dItem;

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                dItem = new Infragistics.Web.UI.ListControls.DropDownItem(row["sys_analgroup"].ToString(), row["sys_analgroup"].ToString());
                ddGrp.Items.Add(dItem);
            }
            // The first group is preselected; a user with no groups gets an empty dropdown.
            ddGrp.SelectedItemIndex = 0;
        }

        // Session["ReqList"] holds the URL of the list the user came from; without it the back
        // link goes to Home.aspx.
        if (Session["ReqList"] != null && Session["ReqList"].ToString() != "")
        {
            hlBack.NavigateUrl = Session["ReqList"].ToString();
        }
        else
        {
            hlBack.NavigateUrl = "Home.aspx";
        }

        dialogMsg.WindowState = DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

    protected void imgTake_Click(object sender, ImageClickEventArgs e)
    {
        string strReqId = ViewState["sys_request_id"].ToString();

        DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            Response.End();
            return;
        }


        //check role permission
        bool bCanEdit = true;
        // A sys_requestassign value of "1" on the user record blocks taking assignments, and a
        // message is shown instead.
        if (ds.Tables[0].Rows[0]["sys_requestassign"].ToString() == "1") bCanEdit = false;

        if (!bCanEdit)
        {
            ShowMsg("You are prevented from taking assignment of " + Application["apprequestterm"] + "s.");
            return;
        }

        DataSet ds2 = RequestDA.GetReqById(ViewState["sys_request_id"].ToString());
        if (ds2 == null || ds2.Tables.Count <= 0 || ds2.Tables[0].Rows.Count <= 0)
        {
            Response.End();
            return;
        }
        strReqId = ViewState["sys_request_id"].ToString();

        //set assignment, and audit trail
        string strAssignedToId = ds2.Tables[0].Rows[0]["sys_assignedto"].ToString();
        // strAssignedToId was read before reassigning, so the audit row records the previous
        // assignee alongside the current user.
        RequestDA.SetReqAssignment(Session["User"].ToString(), ddGrp.SelectedValue, strReqId);
        RequestDA.InsReqAudit(strReqId, System.DateTime.Now,
            Session["User"].ToString(), "'Edited'", "sys_assignedto", strAssignedToId, Session["User"].ToString());


        //check and set ownedby
        string strOwnedByName = ds2.Tables[0].Rows[0]["sys_ownedby"].ToString();
        // An owner is filled only when the request has none. The "spec" setting uses a configured
        // user, "true" uses the current user, and any other value leaves the owner empty.
        if (strOwnedByName == "")
        {
            string strOwnedById = "";
            string strAppAutoOwnedByFlag = SysDA.GetSettingValue("appautopopulateownedby", Application);
            if (strAppAutoOwnedByFlag == "spec")
            {
                strOwnedById = SysDA.GetSettingValue("appautopopulateownedbyspec", Application);
            }
            else if (strAppAutoOwnedByFlag == "true")
            {
                strOwnedById = Session["User"].ToString();
            }

            if (strOwnedById != "")
            {
                RequestDA.SetReqOwnedBy(strReqId, strOwnedById);
                RequestDA.InsReqAudit(strReqId, System.DateTime.Now,
                    Session["User"].ToString(), "'Edited'", "sys_ownedby", "", strOwnedById);
            }
        }


        //check reesponse mark
        bool bSetResponseFlag = false;
        // A responsemarkwhen setting of "0" marks the response on take. The mark is set only when
        // sys_responded is still empty, so an earlier response time is kept.
        if (SysDA.GetSettingValue("responsemarkwhen", Application) == "0") bSetResponseFlag = true;

        //set response
        if (bSetResponseFlag && ds2.Tables[0].Rows[0]["sys_responded"].ToString() == "")
        {
            RequestDA.SetReqResponded(strReqId, Session["User"].ToString(), System.DateTime.Now);
        }


        //email end user when assigned to someone
        if (SysDA.GetSettingValue("appemailassignenduserflag", Application) == "true")
        {
            string strEndUsername = ds2.Tables[0].Rows[0]["sys_eusername"].ToString();
            if (strEndUsername != "")
            {
                DataSet dseu = UserDA.GetEUserInfo(strEndUsername);
                // No email is sent when the end-user lookup returns no row.
                string strEmailTo = "";
                if (dseu != null && dseu.Tables.Count > 0 && dseu.Tables[0].Rows.Count > 0)
                    strEmailTo = dseu.Tables[0].Rows[0]["sys_email"].ToString();
                // The email uses the "req_assign_enduser" template and passes the request's class
                // and mail data.
                if (strEmailTo != "")
                {
                    LayUtil.SendOutEmail(Application, "req_assign_enduser", strEmailTo, "", strEndUsername, "request",
                        strReqId, ds2.Tables[0].Rows[0]["sys_requestclass_id"].ToString(), RequestDA.GetReqMailCmd(strReqId));
                }
            }
        }

        // With a saved list URL, the "OpenList" choice returns to that list and any other choice
        // opens the request. Without a saved URL the page always goes to Home.aspx.
        if (Session["ReqList"] != null && Session["ReqList"].ToString() != "")
        {
            if (Session["TakeAssign"] == "OpenList")
                Response.Redirect(Session["ReqList"].ToString());
            else
                Response.Redirect("ReqInfo.aspx?sys_request_id=" + strReqId);
        }
        else
        {
            Response.Redirect("Home.aspx");
        }
    }
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    } 

    /// <summary>
    /// The two radio buttons uncheck each other by hand and record the chosen redirect target in
    /// the session.
    /// </summary>
    protected void checked_OpenList(Object sender, EventArgs e)
    {
        Session["TakeAssign"] = "OpenList";
        rbnOpenRq.Checked = false;
    }

    protected void checked_Request(Object sender, EventArgs e)
    {
        Session["TakeAssign"] = "OpenRequest";
        rbnlistView.Checked = false;
    }
}
