/*
 * Shows a ticket's comments in a hierarchical grid. Inputs come through the constructor or the
 * public fields and must be set before load. Page_Load binds both data views of the source to one
 * data set. The formatting helpers build links to ProblemCommtInfo.aspx, pick the author, label
 * visibility and decide deletion from the two flags alone. Filling a row's child islands marks
 * that comment read for the session user.
 */
using System;
using System.Collections;
using System.Data;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.ListControls;
using Brironix.HelpDesk;
public partial class ProblemHdgCommt : System.Web.UI.UserControl
{
    public bool bDelComment = false;
    public bool bClosed = false;
    public string strId = "";
    public Hashtable htTabName = null;
    public DataSet ds = null;

    public ProblemHdgCommt()
    {
    }
    /// <summary>
    /// Page_Load binds ds and GetCommntUrl reads htTabName and strId, so set these before the
    /// control loads.
    /// </summary>
    public ProblemHdgCommt(string reqid, Hashtable ht, DataSet dsPass, bool closed, bool del)
    {
        strId = reqid;
        htTabName = ht;
        ds = dsPass;
        bClosed = closed;
        bDelComment = del;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Both views share one data set, so the grid's levels draw on the same tables.
        hdsCommnt.DataViews[0].DataSource = ds;
        hdsCommnt.DataViews[1].DataSource = ds;
        hdgCommntData.DataSource = hdsCommnt;
        hdgCommntData.DataBind();
    }
    protected void hdgData_RowIslandsPopulated(System.Object sender, Infragistics.Web.UI.GridControls.ContainerRowEventArgs e)
    {
        // The cast chain reaches the row's DataRowView and throws if the grid item wraps another
        // type.
        System.Data.DataRowView RowData = (System.Data.DataRowView)(((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)(((Infragistics.Web.UI.Framework.CollectionUIObject)(e.Row)).DataItem)).Item);

        string sId = RowData["sys_comment_id"].ToString();

        //set read
        RequestDA.SetCommentRead(sId, Session["User"].ToString());
    }

    #region Formatting
    /// <summary>
    /// Marks the origin as from=req and takes the field name from htTabName["comment"], which must
    /// not be null.
    /// </summary>
    public string GetCommntUrl(object obj)
    {
        return "ProblemCommtInfo.aspx?from=req&field=" + htTabName["comment"] + "&inline=&sys_comment_id=" + obj.ToString() + "&sys_problem_id=" + strId;
    }
    /// <summary>
    /// Uses the second author only when the first is an empty string.
    /// </summary>
    public string GetCommntAuthor(object objUser, object objEUser)
    {
        string sUser = objUser.ToString();
        if (sUser != "")
            return sUser;
        else
            return objEUser.ToString();
    }
    /// <summary>
    /// Only "1" means Public; any other value is Private.
    /// </summary>
    public string GetCommntVisibleText(object obj)
    {
        if (obj.ToString() == "1")
        {
            return "Public";
        }
        else
            return "Private";
    }
    /// <summary>
    /// Unlike the end-user variant, no application setting is checked here.
    /// </summary>
    public bool GetCommntDelete()
    {
        //Cannot delete comments if the ticket is closed
        if ((bDelComment)&&(!bClosed))
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Adds "s" to the configured term, so "Note" gives "No Notes".
    /// </summary>
    public string GetNoCommntText()
    {
        return "No "+Application["appcommentterm"]+"s";
    }
    #endregion
}
