/*
 * Shows the comments on one change record as a hierarchical grid, taking the change id from the
 * query string on the first request and keeping it in ViewState for postbacks. Each load calls
 * UpdateList, which decides from the change's status whether the change is still open, reads the
 * user's comment privileges, loads the comments the user may see, shifts their dates by the
 * session's time offset and binds them. Deleting needs both the delete privilege and an open
 * change, and the id must be among the comments just loaded. Expanding a row marks that comment as
 * read for the current user.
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

public partial class ChangeComment : System.Web.UI.Page
{
    public DataSet ds;
    /// <summary>
    /// Starts true and becomes false only when UpdateList finds the change in an open status.
    /// </summary>
    public bool bClosed = true;
    public bool bDelComment = false;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            // On the first request the page writes nothing more unless the "apprpclevel" setting
            // is exactly "true".
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }
            InitMyCtrl();
        }
        // Runs on every request, postbacks included, so ds, bClosed and bDelComment are set before
        // any click handler runs.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        // Both values are kept in ViewState because UpdateList and GetURL read them on later
        // postbacks, when the query string may not be available.
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");

        lbTTL.Text = "Manage Change " + Application["appcommentterm"];

        // An empty comment id makes the link open the comment page without an existing comment.
        hlAdd.NavigateUrl = GetURL("");

        hdgData.EmptyRowsTemplate = new MyEmptyRowsTemplate("No " + Application["appcommentterm"] + "s");

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        Hashtable htOS = new Hashtable();
        DataSet dsOS = ChangeDA.GetOpenStatus();
        if (dsOS != null && dsOS.Tables.Count > 0)
        {
            foreach (DataRow dr in dsOS.Tables[0].Rows)
            {
                // The table serves as a set of open status ids; Hashtable.Add throws if the same
                // id appears twice.
                htOS.Add(dr["sys_change_status_id"].ToString(), "true");
            }
        }

        DataSet dsChange = ChangeDA.GetChangeById(ViewState["sys_change_id"].ToString());
        // If the change is missing or its status is not in the open set, bClosed stays true.
        if (dsChange != null && dsChange.Tables.Count > 0 && dsChange.Tables[0].Rows.Count > 0 && htOS[dsChange.Tables[0].Rows[0]["sys_change_status"].ToString()] != null)
        {
            bClosed = false;
        }

        {

            // The default "1" is used when no user row is found.
            string strUserGrpPriv = "1"; //0 only record user 1 greater record group user

            //check user group privilege
            DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
            if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
            {
                strUserGrpPriv = dsUser.Tables[0].Rows[0]["sys_comment_grouppriv"].ToString();

                if (dsUser.Tables[0].Rows[0]["sys_comment_delete"].ToString() == "1")
                {
                    bDelComment = true;
                }
            }

            // "1" loads comments together with the user's group; any other value loads only the
            // user's own comments.
            if (strUserGrpPriv == "1")
            {
                ds = ChangeDA.GetCommentByChangeIdWithGrpRes(ViewState["sys_change_id"].ToString(), Session["User"].ToString());
            }
            else
            {
                ds = ChangeDA.GetCommentByChangeIdUser(ViewState["sys_change_id"].ToString(), Session["User"].ToString());
            }


            if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    int iTublemins = 0;

                    // The offset is read as minutes, so "-300" moves each date back five hours;
                    // "+0" leaves it unchanged.
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    {
                        iTublemins = Convert.ToInt32(Session["UtcTimeset"]);
                    }

                    // Only the loaded rows are changed, before binding.
                    dr["sys_commentdate"] = Convert.ToDateTime(dr["sys_commentdate"]).AddMinutes(iTublemins);

                }
            }
            hds.DataViews[0].DataSource = ds;
            // The same DataSet feeds both the parent view and the detail view.
            hds.DataViews[1].DataSource = ds;  //detail
            hdgData.DataSource = hds;
            hdgData.DataBind();
        }
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // The handler is attached in OnInit so that it applies to every request, postbacks
        // included.
        hdgData.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    public string GetURL(Object obj)
    {
        // Example: comment 42 with inline "true" gives
        // ChangeCommtInfoInLine.aspx?inline=true&sys_comment_id=42&sys_change_id= followed by the
        // stored change id.
        if (ViewState["inline"].ToString() == "true")
        {
            return "ChangeCommtInfoInLine.aspx?inline=" + ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_change_id=" + ViewState["sys_change_id"];
        }
        else
        {
            return "ChangeCommtInfo.aspx?inline=" + ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_change_id=" + ViewState["sys_change_id"];
        }
    }

    public string GetAuthor(Object objUser, Object objEUser)
    {
        string strVal = objUser.ToString();
        if (strVal != "")
        {
            return strVal;
        }

        // Used when the first author value is an empty string.
        return objEUser.ToString();
    }

    public string GetVisibleText(Object obj)
    {
        // Only "1" counts as public; an empty value or any other value shows "Private".
        if (obj.ToString() == "1")
        {
            return "Public";
        }
        else
        {
            return "Private";
        }
    }

    public bool GetDelete()
    {
        if(bDelComment && !bClosed)
        {
            return true;
        }
        return false;
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        ImageButton btn = (ImageButton)sender;
        string strID = btn.CommandArgument;
        // ds was loaded by Page_Load earlier in this request with the user's own visibility rules,
        // so an id outside that list is not deleted.
        if (GetDelete() && LayUtil.ListsValue(ds, "sys_comment_id", strID))
        {
            RequestDA.DelComment(strID);
        }
        // Reloads and rebinds the grid so that it no longer shows a deleted comment.
        UpdateList();
    }

    protected void hdgData_RowIslandsPopulated(object sender, Infragistics.Web.UI.GridControls.ContainerRowEventArgs e)
    {
        // Unwraps the grid row into the DataRowView it was bound from.
        System.Data.DataRowView dr = (System.Data.DataRowView)((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)((Infragistics.Web.UI.Framework.CollectionUIObject)e.Row).DataItem).Item;

        string strcomment_id = dr["sys_comment_id"].ToString();

        RequestDA.SetCommentRead(strcomment_id, Session["User"].ToString());

    }
}
