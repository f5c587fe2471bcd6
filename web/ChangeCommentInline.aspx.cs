/*
 * Shows the comments on one change inside an inline frame as a hierarchical grid. It marks a
 * comment as read when its row is expanded and lets the user delete a comment. The page runs only
 * when the "apprpclevel" setting is "true". The list is reloaded on every request, and the delete
 * handler relies on that because it checks the id against the freshly loaded data.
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

public partial class ChangeCommentInline : System.Web.UI.Page
{
    public DataSet ds = new DataSet();
    public bool bDelComment = false;

    /// <summary>
    /// Event handlers run after Page_Load, so UpdateList has already filled ds when btnDel_Click
    /// checks it.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            String sRequestComment = SysDA.GetSettingValue("apprpclevel", Application);
            if (sRequestComment != "true")
            {
                // Ends the response on the first request when comments are turned off, so nothing
                // is rendered.
                Response.End();
                return;
            }

            InitMyCtrl();
        }
        UpdateList();
    }

    private void InitMyCtrl()
    {
        // ViewState keeps the change id and inline flag across postbacks, because the query string
        // isn't read again after the first load.
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");

        // An empty comment id gives the "new comment" link; it opens in the parent frame so the
        // editor isn't confined to this inline frame.
        hlAdd.Target = "_parent";
        hlBack.Visible = false;
        hlAdd.NavigateUrl = GetURL("");
        hlBack.NavigateUrl = Session["ButtonBack"].ToString();

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        hdgData.EmptyRowsTemplate = new MyEmptyRowsTemplate("No " + Application["appcommentterm"] + "s");
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        String sLevel = "1";
        DataSet dsU = UserDA.GetUserInfo(Session["User"].ToString());

        if(sLevel == "1"){
            ds = ChangeDA.GetCommentByChangeIdWithGrpRes(ViewState["sys_change_id"].ToString(), Session["User"].ToString());
        }else{
            ds = ChangeDA.GetCommentByChangeIdUser(ViewState["sys_change_id"].ToString(), Session["User"].ToString());
        }
        // Both views of the hierarchical source use the same DataSet, so parent rows and child
        // islands come from one query.
        hds.DataViews[0].DataSource = ds;
        hds.DataViews[1].DataSource = ds;

        hdgData.DataSource = hds;
        hdgData.DataBind();
    }

    /// <summary>
    /// The row handler is attached on every request, before load, so it also fires on postback
    /// rebinds.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        //////////////////////////////////////////////
        // Assign Delegates
        //////////////////////////////////////////////
        hdgData.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Builds the comment detail URL from the inline flag and change id held in ViewState, so it
    /// works only after InitMyCtrl has run.
    /// </summary>
    public String GetURL(Object obj)
    {
        return "ChangeCommtInfo.aspx?inline=" + ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_change_id=" + ViewState["sys_change_id"];
    }
    /// <summary>
    /// Returns the first author value that isn't empty. DBNull turns into an empty string, so a
    /// missing first value falls back to the second.
    /// </summary>
    public String GetAuthor(object objUser, object objEUser){
        String sUserName;

        sUserName = objUser.ToString();
        if(sUserName != null && sUserName != ""){
            return sUserName;
        }
        sUserName = objEUser.ToString();
        return sUserName;
    }
    /// <summary>
    /// Only the string "1" counts as public; any other value, DBNull included, is shown as private.
    /// </summary>
    public String GetVisibleText(Object obj){
        if(obj.ToString() == "1"){
            return "Public";
        }
        return "Private";
    }
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        String sValH = textNameH.Text;
        // Deletes only when the posted id belongs to a comment in the list just loaded for this
        // user, so ids outside that list are ignored.
        if (!LayUtil.ListsValue(ds, "sys_comment_id", sValH))
        {
            return;
        }
        RequestDA.DelComment(sValH);
        // The old rows are cleared before rebinding, so the deleted comment doesn't stay in the
        // grid.
        hdgData.Rows.Clear();
        UpdateList();
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }
    protected void hdgData_RowIslandsPopulated(object sender, Infragistics.Web.UI.GridControls.ContainerRowEventArgs e)
    {
        // The variable holds the comment id of the expanded row, which is marked as read for the
        // session user.
        DataRowView dr = (DataRowView)(((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)(((Infragistics.Web.UI.Framework.CollectionUIObject)(e.Row)).DataItem)).Item);
        String sCommentType = dr["sys_comment_id"].ToString();
        RequestDA.SetCommentRead(sCommentType, Session["User"].ToString());
    }
}
