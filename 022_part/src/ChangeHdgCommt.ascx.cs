/*
 * Displays the comments of one change in a hierarchical grid and marks each comment read when its
 * row is expanded. The constructor with arguments stores the change id, a name table, the data set
 * and two flags. Page_Load binds the grid to that data set. The public helper methods build each
 * comment's link, author name, visibility text and delete permission from those stored values.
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

public partial class ChangeHdgCommt : System.Web.UI.UserControl
{
    public bool bDelComment;
    public bool bClosed;
    protected Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid hdgCommntData;
    protected Infragistics.Web.UI.DataSourceControls.DataView dvMain;
    protected Infragistics.Web.UI.DataSourceControls.DataView dvDetail;
    protected Infragistics.Web.UI.DataSourceControls.WebHierarchicalDataSource hdsCommnt;
    public string strId = "";
    public Hashtable htTabName = null;
    public DataSet ds = null;

    public ChangeHdgCommt() { }

    public ChangeHdgCommt(string chgid, Hashtable ht, DataSet dsPass, bool closed, bool del)
    {
        strId = chgid;
        htTabName = ht;
        ds = dsPass;
        bClosed = closed;
        bDelComment = del;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Both data views read the same DataSet; after the parameterless constructor, ds stays
        // null.
        hdsCommnt.DataViews[0].DataSource = ds;
        hdsCommnt.DataViews[1].DataSource = ds;

        hdgCommntData.DataSource = hdsCommnt;
        hdgCommntData.DataBind();
    }

    public string GetCommntUrl(object obj)
    {
        // If the table has no "comment" key, the field parameter is empty. For example, comment 42
        // on change "7" ends with sys_comment_id=42&sys_change_id=7.
        return "ChangeCommtInfo.aspx?from=change&field="+htTabName["comment"]+"&inline=&sys_comment_id=" + obj.ToString() + "&sys_change_id=" + strId;
    }

    public string GetCommntAuthor(object objUser, object objEUser)
    {
        string strUser = objUser.ToString();
        // The second value is used only when the first is an empty string.
        if (strUser != "")
            return strUser;
        else
            return objEUser.ToString();
    }

    public string GetCommntVisibleText(object obj)
    {
        // Only "1" means Public; any other value, such as "0", gives Private.
        if (obj.ToString()=="1") {
            return "Public";
        } else {
            return "Private";
        }
    }

    public bool GetCommntDelete()
    {
        // Deletion is offered only when it is allowed and the change is not closed.
        if (bDelComment && !bClosed) {
            return true;
        } else {
            return false;
        }
    }

    protected void hdgData_RowIslandsPopulated(object sender, Infragistics.Web.UI.GridControls.ContainerRowEventArgs e)
    {
        // The row's data item wraps a DataRowView, which holds the comment id.
        DataRowView dv = (DataRowView)((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)((Infragistics.Web.UI.Framework.CollectionUIObject)e.Row).DataItem).Item;
        String commentId = dv["sys_comment_id"].ToString();
        RequestDA.SetCommentRead(commentId, Session["User"].ToString());
    }

    public string GetNoCommntText()
    {
        // For example, the term "Note" gives "No Notes".
        return "No " + Application["appcommentterm"] + "s";
    }
}
