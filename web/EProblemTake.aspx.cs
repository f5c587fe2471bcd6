// Taking a problem from the end user's problem list (EProblemTake.aspx), which the first commit lacks: the
// list's "Take Assignment" link on an unassigned problem opens it (option=assign&sys_problem_id=). Take
// assigns the problem to the signed-in user, as the analysts' ProblemTake does, and returns to the list.
using System;
using System.Data;

public partial class EProblemTake : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginEUser(Session, Response);
        if (!LayUtil.IsNumeric(LayUtil.GetQueryString(Request, "sys_problem_id")))
            Response.End();
        hlBack.NavigateUrl = Back();
        LayUtil.SetFont(form1, Application);
    }

    protected void btnTake_Click(object sender, EventArgs e)
    {
        DataSet ds = ProblemDA.GetProblemById(LayUtil.GetQueryString(Request, "sys_problem_id"));
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            lbMsg.Text = "The problem does not exist.";
            return;
        }
        if (ds.Tables[0].Rows[0]["sys_assignedto"].ToString() != "")
        {
            lbMsg.Text = "The problem is assigned already.";
            return;
        }
        ProblemDA.SetProblemAssignment(Session["User"].ToString(), "", LayUtil.GetQueryString(Request, "sys_problem_id"));
        Response.Redirect(Back());
    }

    private string Back()
    {
        return Session["ProblemList"] == null || Session["ProblemList"].ToString() == "" ? "EUserProblem.aspx" : Session["ProblemList"].ToString();
    }
}
