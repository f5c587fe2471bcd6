/*
 * Binds a data set of change comments to a hierarchical grid and offers public helpers that format
 * each comment's link, author, visibility and delete flag. The caller sets the public fields, or
 * uses the constructor that takes parameters, before Page_Load points both data-source views at
 * the data set. When a row's child island is populated, the comment is marked read for the
 * session's user through RequestDA.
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
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.DataSourceControls;
using System.Web.Mail;

public partial class ChangeHdgCommt : System.Web.UI.UserControl
{
    public bool bDelComment = false;
    public bool bClosed = false;
    public Hashtable htTabName;
    public DataSet ds;
    public string strId = "";

    public ChangeHdgCommt()
    { }

    public ChangeHdgCommt(String chgid, Hashtable ht, DataSet dsPass, Boolean closed, Boolean del)
    {
        strId = chgid;
        htTabName = ht;
        ds = dsPass;
        bClosed = closed;
        bDelComment = del;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Both views read the same data set, so ds must be assigned before load.
        hdsCommnt.DataViews[0].DataSource = ds;
        hdsCommnt.DataViews[1].DataSource = ds;
        hdgCommntData.DataSource = hdsCommnt;
        hdgCommntData.DataBind();
    }

    public string GetCommntUrl(Object obj)
    {
        // The link joins the "comment" table name, the comment id and the change id held in strId.
        return "ChangeCommtInfo.aspx?from=change&field=" + htTabName["comment"] + "&inline=&sys_comment_id=" + obj.ToString() + "&sys_change_id=" + strId;
    }

    public string GetCommntAuthor(Object objUser, Object objEUser)
    {
        // Uses the second value only when the first renders as empty; for example "" and "x" give
        // "x".
        string str = objUser.ToString();
        if (str != "")
        { return str; }
        return objEUser.ToString();
    }

    public string GetCommntVisibleText(Object obj)
    {
        // Only an exact "1" counts as Public; every other value gives Private.
        if (obj.ToString() == "1")
        { return "Public"; }
        return "Private";
    }

    public bool GetCommntDelete()
    {
        // Deleting is allowed only while deletion is permitted and the change is not closed.
        if (bDelComment == true && bClosed == false)
        { return true; }
        return false;
    }

    protected void hdgData_RowIslandsPopulated(Object sender, ContainerRowEventArgs e)
    {
        DataRowView DataRowView = (DataRowView)((WebHierarchyData)e.Row.DataItem).Item;

        string strCommentId = DataRowView["sys_comment_id"].ToString();
        // Needs Session["User"] to be set when a row's child island is populated.
        RequestDA.SetCommentRead(strCommentId, Session["User"].ToString());
    }

    public string GetNoCommntText()
    {
        // With a term such as "Note", this returns "No Notes".
        return "No " + Application["appcommentterm"] + "s";
    }
}
