/*
 * User control that lists a request's comments in a hierarchical grid, which binds through
 * hdsCommnt to a DataSet handed in by the caller. Public helpers build each comment's
 * ReqCommtInfo.aspx link, choose its author, label it Public or Private and decide whether
 * deletion is offered. Expanding a row's child rows records that comment as read for
 * Session["User"] through RequestDA.SetCommentRead.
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

public partial class ReqHdgCommt : System.Web.UI.UserControl
{
    public string strId="";
    public Hashtable htTabName = null;
    public DataSet ds = null;
    public bool bDelComment;
    public bool bClosed;
    public string strCommentHTMLEditor = "";

    public ReqHdgCommt()
    {
    }
    /// <summary>
    /// Only stores the caller's values; Page_Load binds ds, and the helpers read the rest.
    /// </summary>
    public ReqHdgCommt(string reqid, Hashtable ht, DataSet dsPass, bool closed, bool del, string strCommentHTML)
    {
        strId = reqid;
        htTabName = ht;
        ds = dsPass;
        bClosed = closed;
        bDelComment = del;
        strCommentHTMLEditor = strCommentHTML;
    }
    protected void Page_Load(object sender, EventArgs e)
    {

        // Both data views read the one DataSet; the grid binds to hdsCommnt rather than directly
        // to ds.
        hdsCommnt.DataViews[0].DataSource = ds;
        hdsCommnt.DataViews[1].DataSource = ds;

        hdgCommntData.DataSource = hdsCommnt;
        hdgCommntData.DataBind();
    }

    public string GetCommntUrl(object obj)
    {
        // A missing comment key in htTabName adds nothing, since concatenating null gives an empty
        // string; comment 42 on request 7 ends with &sys_comment_id=42&sys_request_id=7.
        return "ReqCommtInfo.aspx?from=req&field="+htTabName["comment"]+"&CommentHTML="+strCommentHTMLEditor+"&inline=&sys_comment_id="+obj.ToString()+"&sys_request_id="+strId;
    }
    public string GetCommntAuthor(object objUser, object objEUser)
    {
        // A DBNull converts to an empty string, so a null user column falls back to objEUser.
        string str = objUser.ToString();
        if (str != "") return str;
        else   return objEUser.ToString();
    }    
    public string GetCommntVisibleText(object obj)
    {
        // Only the exact string "1" is Public; "0", an empty value or anything else is Private.
        if (obj.ToString() == "1")
        {
            return "Public";
        }
        else return "Private";
    }

    public bool GetCommntDelete()
    {
        // Deletion is offered only when it is allowed and the request is not closed.
        if (bDelComment && !bClosed)
        {
            return true;
        }
        return false;
    }
    protected void hdgData_RowIslandsPopulated(object sender, Infragistics.Web.UI.GridControls.ContainerRowEventArgs e)
    {
        // The row's data item wraps a DataRowView whose sys_comment_id names the comment;
        // Session["User"] must be set or ToString throws.
        DataRowView drvSelected = (DataRowView)((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)e.Row.DataItem).Item;
        string sKey = drvSelected["sys_comment_id"].ToString();
        RequestDA.SetCommentRead(sKey, Session["User"].ToString());
    }
    public string GetNoCommntText() {
        // With appcommentterm "Note" this gives "No Notes"; an unset term gives "No s".
        return "No " + Application["appcommentterm"] + "s";
    }    
}
