/*
 * Lists one problem's comments in a hierarchical grid for inline display. It lets the user delete
 * a comment after a confirm dialog and marks a comment read for the user when its child rows are
 * populated. First load ends the response unless the apprpclevel setting is "true", then stores
 * the problem id and inline flag in ViewState. UpdateList runs on every request and refills the
 * public ds field, which the delete handler checks against.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.DataSourceControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;

using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.DataSourceControls;
using Infragistics.Web.UI.DataPresenterControls;

using System.Data.SqlClient;

public partial class ProblemCommentInline : System.Web.UI.Page
{
    public DataSet ds;

    public bool bDelComment = false;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            // The setting is checked only on first load, not on postbacks.
            if (SysDA.GetSettingValue("apprpclevel", this.Application) != "true")
            {
                Response.End();
                return;
            }
            InitMyCtrl();
        }

        // Because Page_Load runs before postback click events, rebinding here fills ds before
        // btnDel_Click reads it.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");

        hlAdd.Target = "_parent";

        hlBack.Visible = false;
        // An empty comment id gives the add URL, such as
        // "ProblemCommtInfo.aspx?inline=1&sys_comment_id=&sys_problem_id=7".
        hlAdd.NavigateUrl = GetURL("");
        hlBack.NavigateUrl = Session["ButtonBack"].ToString();

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;

        hdgData.EmptyRowsTemplate = new MyEmptyRowsTemplate("No " + Application["appcommentterm"] + "s");

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        string appEnableMenuSub = "1";

        DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());

        // With appEnableMenuSub fixed at "1", the group/resource query is the one used.
        if (appEnableMenuSub == "1")
            ds = ProblemDA.GetCommentByProblemIdWithGrpRes(ViewState["sys_problem_id"].ToString(), Session["User"].ToString());
        else
            ds = ProblemDA.GetCommentByProblemIdUser(ViewState["sys_problem_id"].ToString(), Session["User"].ToString());

        // Both data views of the hierarchical source are bound to the same DataSet.
        hds.DataViews[0].DataSource = ds;
        hds.DataViews[1].DataSource = ds;

        hdgData.DataSource = hds;
        hdgData.DataBind();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // The handler is attached in OnInit, so it is in place before Page_Load binds the grid.
        hdgData.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    public string GetURL(object obj)
    {
        return "ProblemCommtInfo.aspx?inline=" + ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_problem_id=" + ViewState["sys_problem_id"];
    }

    public string GetAuthor(object objUser, object objEUser)
    {
        string strUser = objUser.ToString();

        // The user name is used when it is non-empty; otherwise the end-user name is used.
        if (strUser != "")
            return strUser;
        else
            return objEUser.ToString();
    }

    public string GetVisibleText(object obj)
    {
        // Only the value "1" shows as Public; everything else shows as Private.
        if (obj.ToString() == "1")
        {
            return "Public";
        }
        else
            return "Private";
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string strR = textNameH.Text;

        // The id from the hidden text box reaches DelComment only when LayUtil.ListsValue finds it
        // in ds as loaded earlier in this request.
        if (LayUtil.ListsValue(ds, "sys_comment_id", strR))
            RequestDA.DelComment(strR);

        // Rows are cleared and rebound so the grid no longer shows the deleted comment.
        hdgData.Rows.Clear();
        UpdateList();

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
    }

    protected void hdgData_RowIslandsPopulated(object sender, ContainerRowEventArgs e)
    {
        // The row's DataItem wraps a DataRowView, from which the comment id is read.
        DataRowView dr = (DataRowView)((WebHierarchyData)e.Row.DataItem).Item;

        string commentid = dr["sys_comment_id"].ToString();

        RequestDA.SetCommentRead(commentid, Session["User"].ToString());
    }
}
