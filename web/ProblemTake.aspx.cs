/*
 * Lets a signed-in user take assignment of a problem under one of their groups. Page_Load checks
 * the login, and only on the first request it ends the response unless the apprpclevel setting is
 * true. InitCtrl then reads the numeric problem id into ViewState, fills the group list from the
 * user's groups and sets the back link. imgTake_Click refuses users whose sys_problemassign flag
 * is 1; for anyone else it records the assignment and returns to the saved problem list or to
 * Home.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ProblemTake : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            // Checked only on the first load; postbacks skip this check.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
                Response.End();

            this.InitCtrl();
        }
    }
    private void InitCtrl()
    {
        ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        if (!LayUtil.IsNumeric(ViewState["sys_problem_id"].ToString()))
            Response.End();

        string strItem = "assignment";
        lbTTL.Text = "Take Problem";
        lbInfo.Text = "Do you wish to take " + strItem + " of this Problem";
        lbGrp.Text = "Under " + Application["appuserterm"] + " Group:";

        DataSet ds = UserDA.GetUserGrps(Session["User"].ToString());
        // When the user has no groups, the list stays empty and no item is selected.
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_analgroup"].ToString(), dr["sys_analgroup"].ToString());
                ddGrp.Items.Add(item);
            }
            ddGrp.SelectedItemIndex = 0;
        }

        // Session ProblemList holds the list page to return to, and a missing or empty value falls
        // back to Home.aspx. imgTake_Click follows the same rule after the take.
        if (!(Session["ProblemList"] == null || Session["ProblemList"].ToString() == ""))
            hlBack.NavigateUrl = Session["ProblemList"].ToString();
        else
            hlBack.NavigateUrl = "Home.aspx";


        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

    protected void imgTake_Click(object sender, ImageClickEventArgs e)
    {
        DataSet dsRequester = UserDA.GetUserInfo(Session["User"].ToString());
        if (dsRequester == null || dsRequester.Tables.Count <= 0 || dsRequester.Tables[0].Rows.Count <= 0)
            Response.End();

        bool bTake = true;
        // A flag value of 1 blocks taking; any other value, including an empty one, allows it.
        if (dsRequester.Tables[0].Rows[0]["sys_problemassign"].ToString() == "1") bTake = false;

        if (!bTake)
        {
            this.ShowMsg("You are prevented from taking assignment of Problems.");
        }
        else
        {
            // The problem is looked up only to confirm that it exists, and the response ends if no
            // row comes back.
            DataSet ds = ProblemDA.GetProblemById(ViewState["sys_problem_id"].ToString());
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                Response.End();

            string strReqId = ViewState["sys_problem_id"].ToString();

            // update database
            ProblemDA.SetProblemAssignment(Session["User"].ToString(), ddGrp.SelectedValue, strReqId);

            if (!(Session["ProblemList"] == null || Session["ProblemList"].ToString() == ""))
                Response.Redirect(Session["ProblemList"].ToString());
            else
                Response.Redirect("Home.aspx");
        }
    }

    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;

        // Shows the dialog centred and fixed in place, so it does not follow the scroll.
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
}
