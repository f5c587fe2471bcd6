/*
 * Lists the comments on one problem in a hierarchical grid and marks which ones the signed-in user
 * may delete. Page_Load checks the login on every request. On the first request it stops unless
 * the "apprpclevel" setting is "true", then stores the problem id and inline flag in ViewState.
 * UpdateList then rebinds the grid on every request, reading that ViewState. It also sets the
 * shared fields bClosed and bDelComment, which GetDelete combines when rows bind. Deleting a
 * comment rebinds the grid, and expanding a row marks that comment read for the current user.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing.Printing;
using Infragistics.Web.UI.DataSourceControls;
using Infragistics.Web.UI.GridControls;

public partial class ProblemComment : System.Web.UI.Page {
    /// <summary>
    /// Holds the comment rows from the latest UpdateList call; both data views of hds point at it.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// Becomes true only when the user's sys_comment_delete value is "1".
    /// </summary>
    public bool bDelComment = false;
    /// <summary>
    /// Starts true and is cleared only when the problem's status is in the open-status list, so a
    /// problem that cannot be found counts as closed.
    /// </summary>
    public bool bClosed = true;

    protected void Page_Load(object sender, EventArgs e) {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack) {
            // Any value other than exactly "true" ends the response on the first request, before
            // InitMyCtrl stores the problem id.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true") {
                Response.End();
                return;
            }

            InitMyCtrl();
        }
        // Runs on postbacks too, so the grid is rebuilt on every request from
        // ViewState["sys_problem_id"] set on the first one.
        UpdateList();
    }

    private void InitMyCtrl() {
        ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");

        lbTTL.Text = "Manage Problem " + Application["appcommentterm"];
        // An empty comment id yields the link for adding a new comment.
        hlAdd.NavigateUrl = GetURL("");
        hdgData.EmptyRowsTemplate = new MyEmptyRowsTemplate("No " + Application["appcommentterm"] + "s");

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList() {
        // problem closed?
        Hashtable hashOpenStatus = new Hashtable();
        DataSet dsOpenStatus = ProblemDA.GetOpenStatus();
        if (dsOpenStatus != null && dsOpenStatus.Tables.Count > 0) {
            foreach (DataRow dr in dsOpenStatus.Tables[0].Rows) {
                // Hashtable.Add throws ArgumentException if the same status id comes back twice.
                hashOpenStatus.Add(dr["sys_problem_status_id"].ToString(), "true");
            }
        }
        DataSet dsPrb = ProblemDA.GetProblemById(ViewState["sys_problem_id"].ToString());
        if (dsPrb != null && dsPrb.Tables.Count > 0 && dsPrb.Tables[0].Rows.Count > 0) {
            // The Hashtable indexer returns null for a missing key, so a status outside the open
            // list leaves bClosed true.
            if (hashOpenStatus[dsPrb.Tables[0].Rows[0]["sys_problem_status"].ToString()] != null) {
                bClosed = false;
            }
        }

        // Defaults to "1", so a user with no info row gets the group-restricted query.
        string grpCmt = "1";
        DataSet dsUsr = UserDA.GetUserInfo(Session["User"].ToString());
        if (dsUsr != null && dsUsr.Tables.Count > 0 && dsUsr.Tables[0].Rows.Count > 0) {
            grpCmt = dsUsr.Tables[0].Rows[0]["sys_comment_grouppriv"].ToString();

            if (dsUsr.Tables[0].Rows[0]["sys_comment_delete"].ToString() == "1") {
                bDelComment = true;
            }
        }

        // sys_comment_grouppriv "1" selects the group query; any other value, including empty,
        // selects the per-user query.
        if (grpCmt == "1") {
            ds = ProblemDA.GetCommentByProblemIdWithGrpRes(ViewState["sys_problem_id"].ToString(), Session["User"].ToString());
        }
        else {
            ds = ProblemDA.GetCommentByProblemIdUser(ViewState["sys_problem_id"].ToString(), Session["User"].ToString());
        }

        // convert to local time
        if (SysDA.GetSettingValue("applocaltime", Application) == "true") {
            if (ds != null && ds.Tables.Count > 0) {
                foreach (DataRow dr in ds.Tables[0].Rows) {
                    int localMin = 0;
                    // The offset stays 0 when UtcTimeset is "+0", empty or absent; otherwise it is
                    // read as minutes, e.g. "+60" turns 14:00 into 15:00 and "-300" turns it into
                    // 09:00.
                    if(Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null){
                        localMin = Convert.ToInt32(Session["UtcTimeset"]);
                    }
                    // Only the in-memory DataSet is changed before binding.
                    dr["sys_commentdate"] = Convert.ToDateTime(dr["sys_commentdate"]).AddMinutes(localMin);
                }
            }
        }

        hds.DataViews[0].DataSource = ds;
        // Both levels of the hierarchical grid read from the same DataSet.
        hds.DataViews[1].DataSource = ds;
        hdgData.DataSource = hds;
        hdgData.DataBind();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Attached in OnInit so the handler exists before the DataBind in Page_Load.
        hdgData.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, RowEventArgs e) {
        LayUtil.SetFont(form1, Application);
    }

    public string GetURL(Object obj) {
        // obj is the comment id; an inline flag of "true" selects the inline detail page, and the
        // flag is passed on either way.
        if (ViewState["inline"].ToString() == "true") {
            return "ProblemCommtInfoInLine.aspx?inline=" + ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_problem_id=" + ViewState["sys_problem_id"];
        }
        else {
            return "ProblemCommtInfo.aspx?inline=" + ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_problem_id=" + ViewState["sys_problem_id"];
        }
    }

    public string GetAuthor(Object objUser, Object objEUser) {
        string author = objUser.ToString();
        // Falls back to the second name when the first is empty.
        if (author != "") return author;
        else return objEUser.ToString();
    }

    public string GetVisibleText(Object obj) {
        // Only "1" is shown as Public; everything else, including empty, is Private.
        if (obj.ToString() == "1") {
            return "Public";
        }
        else return "Private";
    }

    public bool GetDelete() {
        // Deleting needs both the delete right and an open problem.
        if (bDelComment && !bClosed) {
            return true;
        }
        return false;
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e) {
        ImageButton btn = (ImageButton) sender;
        // The comment id travels in the clicked button's CommandArgument.
        string id = btn.CommandArgument;

        RequestDA.DelComment(id);
        // Page_Load has already bound the grid on this postback, so this second bind is what drops
        // the deleted row.
        UpdateList();
    }

    protected void hdgData_RowIslandsPopulated(object sender, ContainerRowEventArgs e) {
        // Fires when a row's child island is filled on expand; the row's DataItem is unwrapped to
        // reach the comment's DataRowView.
        DataRowView drv = (DataRowView) ((Infragistics.Web.UI.DataSourceControls.WebHierarchyData) ((Infragistics.Web.UI.Framework.CollectionUIObject) e.Row).DataItem).Item;
        string id = drv["sys_comment_id"].ToString();
        RequestDA.SetCommentRead(id, Session["User"].ToString());
    }
}
