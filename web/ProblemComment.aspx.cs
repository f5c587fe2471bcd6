/*
 * Lists one problem's comments in a hierarchical grid and lets permitted users delete them. The
 * problem id and inline flag are read from the query string once and kept in view state.
 * UpdateList runs on every request: it re-reads open statuses, user rights and comments, rebinds
 * the grid and sets the flags that GetDelete reads. Expanding a row marks that comment read for
 * the session user.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ProblemComment : System.Web.UI.Page
{
    /// <summary>
    /// Filled and bound by UpdateList. bClosed starts true, so a problem that can't be loaded, or
    /// whose status is not open, blocks deletion.
    /// </summary>
    public DataSet ds;
    public bool bClosed = true;
    public bool bDelComment = false;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            // Without the apprpclevel setting the response is ended before any controls are set
            // up.
            if (SysDA.GetSettingValue("apprpclevel", this.Application) != "true")
            {
                Response.End();
                return;
            }

            InitMyCtrl();
        }

        // Runs on postbacks too, so bClosed and bDelComment are current before btnDel_Click reads
        // them.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");

        lbTTL.Text = "Manage Problem " + this.Application["appcommentterm"];

        // GetURL with an empty id builds the add link; when inline is "true" it points at the
        // in-line info page.
        hlAdd.NavigateUrl = GetURL("");

        hdgData.EmptyRowsTemplate = new MyEmptyRowsTemplate("No " + this.Application["appcommentterm"] + "s");
        LayUtil.SetFont(this.form1, this.Application);
    }



    private void UpdateList()
    {
        // Holds the open status ids as keys; the problem counts as open only if its status appears
        // here.
        Hashtable ht = new Hashtable();
        DataSet dsStatus = ProblemDA.GetOpenStatus();
        if (dsStatus != null && dsStatus.Tables.Count > 0)
        {
            foreach (DataRow dr in dsStatus.Tables[0].Rows)
            {
                ht.Add(dr["sys_problem_status_id"].ToString(), "true");
            }
        }

        DataSet dsProblem = ProblemDA.GetProblemById(ViewState["sys_problem_id"].ToString());
        if (dsProblem != null && dsProblem.Tables.Count > 0 && dsProblem.Tables[0].Rows.Count > 0
            && ht[dsProblem.Tables[0].Rows[0]["sys_problem_status"].ToString()] != null)
        {
            bClosed = false;
        }

        // Defaults to "1", so a user without a profile row gets the group-restricted comment
        // query.
        string strsys_comment_grouppriv = "1";

        DataSet dsUser = UserDA.GetUserInfo((string)Session["User"]);
        if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
        {
            strsys_comment_grouppriv = dsUser.Tables[0].Rows[0]["sys_comment_grouppriv"].ToString();
            if (dsUser.Tables[0].Rows[0]["sys_comment_delete"].ToString() == "1")
            {
                bDelComment = true;
            }
        }

        if (strsys_comment_grouppriv == "1")
            ds = ProblemDA.GetCommentByProblemIdWithGrpRes(ViewState["sys_problem_id"].ToString(), (string)Session["User"]);
         else
            ds = ProblemDA.GetCommentByProblemIdUser(ViewState["sys_problem_id"].ToString(), (string)Session["User"]);

        //Apply the user's time offset on commentdate

            if (SysDA.GetSettingValue("applocaltime", Application) == "true") // local time is enabled
            {
                if (ds != null && ds.Tables.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        int offset = 0;
                        // UtcTimeset is read as minutes. "+0", empty or null leave dates
                        // unchanged, while "-300" moves 14:00 to 09:00.
                        if (System.Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                        {
                            offset = System.Convert.ToInt32(Session["UtcTimeset"]);
                        }
                        dr["sys_commentdate"] = (System.Convert.ToDateTime(dr["sys_commentdate"])).AddMinutes(offset);
                    }
                }
            }

            this.hds.DataViews[0].DataSource = ds;
            this.hds.DataViews[1].DataSource = ds;
            this.hdgData.DataSource = this.hds;
            this.hdgData.DataBind();
    }

    /// <summary>
    /// Hooks row initialization so that each grid row gets the application font.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        hdgData.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(Object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, this.Application);
    }

    public string GetURL(Object obj)
    {
        if (ViewState["inline"].ToString() == "true")
            return "ProblemCommtInfoInLine.aspx?inline=" + ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_problem_id=" + ViewState["sys_problem_id"];
        return "ProblemCommtInfo.aspx?inline=" + ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_problem_id=" + ViewState["sys_problem_id"];
    }

    public string GetAuthor(Object objUser, Object objEUser)
    {
        // Returns the staff user name when it is non-empty, otherwise the end-user name.
        string res = objUser.ToString();
        if (res != "")
            return res;
        return objEUser.ToString();
    }

    public string GetVisibleText(Object obj)
    {
        // "1" means Public; any other value, including empty, reads Private.
        if (obj.ToString() == "1")
            return "Public";
        return "Private";
    }

    public bool GetDelete()
    {
        // Deletion needs both the user's delete right and an open problem.
        if (bDelComment && !bClosed)
            return true;
        return false;
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // Rechecked on the server, so a postback cannot delete when the user lacks the right or
        // the problem is closed.
        if (!GetDelete())
            return;

        ImageButton btn = (ImageButton)sender;
        // The button's CommandArgument carries the comment id; the list is rebound afterwards so
        // the deleted row disappears.
        string strCommentId = btn.CommandArgument;
        RequestDA.DelComment(strCommentId);

        UpdateList();
    }

    protected void hdgData_RowIslandsPopulated(object sender, Infragistics.Web.UI.GridControls.ContainerRowEventArgs e)
    {
        // Unwraps the populated row's data item down to its DataRowView to read the comment id.
        DataRowView drv = (DataRowView)((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)(((Infragistics.Web.UI.Framework.CollectionUIObject)e.Row).DataItem)).Item;
        string strCommentId = drv["sys_comment_id"].ToString();

        RequestDA.SetCommentRead(strCommentId, (string)Session["User"]);
    }
}
