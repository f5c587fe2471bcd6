/*
 * Shows one change's comments in a hierarchical grid bound to a DataSet given through the
 * constructor, together with public helpers that build each comment's link, author, visibility
 * text and delete flag. The constructor must fill the id, tab names, DataSet and flags before
 * Page_Load binds the grid. Expanding a grid row marks that comment as read for the session user.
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

using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.DataSourceControls;


public partial class EChgHdgCommt : System.Web.UI.UserControl
{
    public string strId = "";
    public bool bDelComment;
    public bool bClosed;
    public Hashtable htTabName;
    public string strCommentHTMLEditor = "";
    public DataSet ds;

    public EChgHdgCommt()
    {

    }

    /// <summary>
    /// With the parameterless constructor, ds stays null when Page_Load binds it.
    /// </summary>
    public EChgHdgCommt(string chgid, Hashtable ht, DataSet dsPass, bool closed, bool del, string strCommentHTML)
    {
        strId = chgid;
        htTabName = ht;
        ds = dsPass;
        bClosed = closed;
        bDelComment = del;
        strCommentHTMLEditor = strCommentHTML;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Both views read the same DataSet, so the parent and child levels come from its tables.
        hdsCommnt.DataViews[0].DataSource = ds;
        hdsCommnt.DataViews[1].DataSource = ds;

        hdgCommntData.DataSource = hdsCommnt;
        hdgCommntData.DataBind();
    }

    public string GetCommntUrl(object obj)
    {
        return "EChgCommtInfo.aspx?from=change&field=" + htTabName["comment"] + "&CommentHTML=" + strCommentHTMLEditor + "&inline=&sys_comment_id=" + obj.ToString() + "&sys_change_id=" + strId;
    }

    public string GetCommntAuthor(object objUser, object objEUser)
    { 
        string strUser = objUser.ToString();

        // An empty first value falls back to the second.
        if (strUser != "")
        {
            return strUser;
        }

        return objEUser.ToString();
        
    }

    public string GetCommntVisibleText(object obj)
    {
        // Only the exact string "1" counts as public, so "0", "" or "true" all give Private.
        if (obj.ToString() == "1")
        {
            return "Public";
        }

        return "Private";
    }

    public bool GetCommntDelete()
    {
        // Deleting is offered only when it is allowed and the change is not closed.
        if (bDelComment && !bClosed)
        {
            return true;
        }

        return false;
    }

    protected void hdgData_RowIslandsPopulated(object sender, ContainerRowEventArgs e)
    {
        // The row's DataItem wraps the DataRowView that holds the comment id.
        DataRowView drv = (DataRowView)((WebHierarchyData)e.Row.DataItem).Item;

        string strCommentId = drv["sys_comment_id"].ToString();

        RequestDA.SetCommentEUserRead(strCommentId, Session["User"].ToString());
    }

    public string GetNoCommntText()
    {
        // For example, a term of "Note" gives "No Notes".
        return "No " + Application["appcommentterm"] + "s";
    }
}
