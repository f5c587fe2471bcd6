/*
 * Lets a logged-in user take assignment of one change, picked by sys_change_id in the query
 * string, under one of the user's groups. On the first request InitCtrl checks the apprpclevel
 * setting and the id, keeps the id in view state, fills the group list and back link, and hides
 * the message dialog. imgTake_Click later reads that id and checks the user's sys_changeassign
 * flag and the change. It then assigns the change and redirects to the stored change list or
 * Home.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;

public partial class ChangeTake : System.Web.UI.Page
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
        // Unless apprpclevel is "true" the response ends and nothing is rendered.
        if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
        {
            Response.End();
            return;
        }

        // Kept in view state so imgTake_Click can read it on the postback, when InitCtrl does not
        // run.
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        if (LayUtil.IsNumeric(ViewState["sys_change_id"].ToString()) == false)
        {
            Response.End();
            return;
        }
        string strAssign = "assignment";
        lbTTL.Text = "Take Change";
        lbInfo.Text = "Do you wish to take " + strAssign + " of this Change";
        lbGrp.Text = "Under " + Application["appuserterm"] + " Group:";
        DataSet ds = UserDA.GetUserGrps(Session["User"].ToString());
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DropDownItem ddi;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The group name is both text and value, so ddGrp.SelectedValue later passes the
                // group name to SetChangeAssignment.
                ddi = new DropDownItem(dr["sys_analgroup"].ToString(), dr["sys_analgroup"].ToString());
                ddGrp.Items.Add(ddi);
            }
            // The first group is preselected whenever the user has any groups.
            ddGrp.SelectedItemIndex = 0;
        }
        // The back link goes to the change list URL held in session, or to Home.aspx when that is
        // absent or empty; imgTake_Click redirects the same way.
        if (Session["ChangeList"] != null && Session["ChangeList"].ToString() != "")
        {
            hlBack.NavigateUrl = Session["ChangeList"].ToString();
        }
        else
        {
            hlBack.NavigateUrl = "Home.aspx";
        }

        dialogMsg.WindowState = DialogWindowState.Hidden;   //Closed

        LayUtil.SetFont(form1, Application);
    }
   
    protected void imgTake_Click(object sender, ImageClickEventArgs e)
    {
        DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0)
        {
            Response.End();
            return;
        }

        bool AssignPreventing = true;
        // A sys_changeassign value of "1" blocks the take: the message dialog opens and nothing is
        // assigned. Any other value lets the take go ahead.
        if (dsUser.Tables[0].Rows[0]["sys_changeassign"].ToString() == "1")
        {
            AssignPreventing = false;
        }

        if (AssignPreventing == false)
        {
            ShowMsg("You are prevented from taking assignment of Changes.");
            return;
        }

        // The change must still exist; otherwise the response ends before any assignment.
        DataSet dsReq = ChangeDA.GetChangeById(ViewState["sys_change_id"].ToString());
        if (dsReq == null || dsReq.Tables.Count <= 0 || dsReq.Tables[0].Rows.Count <= 0)
        {
            Response.End();
            return;
        }

        string strNewChg = ViewState["sys_change_id"].ToString();
        string strOldAssignTo = dsReq.Tables[0].Rows[0]["sys_assignedto"].ToString();
        ChangeDA.SetChangeAssignment(Session["User"].ToString(),ddGrp.SelectedValue, strNewChg);
        if (Session["ChangeList"] != null && Session["ChangeList"].ToString() != "")
        {
            Response.Redirect(Session["ChangeList"].ToString());
        }
        else
        {
            Response.Redirect("Home.aspx");
        }
    }

    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        // Opening the dialog centered makes the message visible after the postback.
        dialogMsg.WindowState = DialogWindowState.Normal;   //Opened
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }
}
