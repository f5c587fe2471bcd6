/*
 * Shows a ticket's comments in a hierarchical grid. The caller passes the ticket id, a field-name
 * table, the data set and the closed and delete flags through the constructor or the public fields
 * before load. Page_Load points both data views of the hierarchical source at that one data set
 * and binds the grid. Public helpers turn each row's values into a link, an author, a visibility
 * label and a delete flag. When a row's child islands are filled, that comment is marked read for
 * the session user.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using Brironix.HelpDesk;
public partial class EProblemHdgCommt : System.Web.UI.UserControl
{
    public bool bDelComment = false;
    public bool bClosed = false;
    public string strId = "";
    public Hashtable htTabName = null;
    public DataSet ds = null;

    public EProblemHdgCommt()
    {
    }
    /// <summary>
    /// Page_Load and the helpers read these fields, so they must be set before the control loads.
    /// </summary>
    public EProblemHdgCommt(string reqid, Hashtable ht, DataSet dsPass, bool closed, bool del)
    {
        strId = reqid;
        htTabName = ht;
        ds = dsPass;
        bClosed = closed;
        bDelComment = del;
        
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        hdsCommnt.DataViews[0].DataSource = ds;
        hdsCommnt.DataViews[1].DataSource = ds;
        hdgCommntData.DataSource = hdsCommnt;
        hdgCommntData.DataBind();
    }

    #region Formatting
    /// <summary>
    /// Uses the "comment" entry of htTabName as the field name, so the table must be set. For
    /// example, comment 7 on ticket 42 links with sys_comment_id=7 and sys_problem_id=42.
    /// </summary>
    public string GetCommntUrl(object obj)
    {
        //If this is an HTML email and clicks on no more box. They have no permissions to edit/view. There ProblemCommtInfo.aspx doesnt show.. so Browser_height missing
       return "EProblemCommtInfo.aspx?from=problem&field=" + htTabName["comment"] + "&inline=&sys_comment_id=" + obj.ToString() + "&sys_problem_id=" + strId; 
       
    }
    /// <summary>
    /// Falls back to the second author when the first is an empty string, so "" and "bob" gives
    /// "bob".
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
    /// Only "1" yields Public; "0", empty or any other value yields Private.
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
    /// Deletion needs the delete flag, an open ticket, and the appenduserviewproblems setting not
    /// being exactly "true".
    /// </summary>
    public bool GetCommntDelete()
    {
        //Cannot delete comments if the ticket is closed
        if ((bDelComment) && (!bClosed) && (SysDA.GetSettingValue("appenduserviewproblems", Application) != "true"))
        {
            return true;
        }
        else
            return false;
    }
    protected void hdgData_RowIslandsPopulated(System.Object sender, Infragistics.Web.UI.GridControls.ContainerRowEventArgs e)
    {
        // Unwraps the grid row to its underlying DataRowView; the casts throw if the data item is
        // of another type.
        System.Data.DataRowView RowData = (System.Data.DataRowView)(((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)(((Infragistics.Web.UI.Framework.CollectionUIObject)(e.Row)).DataItem)).Item);

        string sId = RowData["sys_comment_id"].ToString();

        //set read
        RequestDA.SetCommentRead(sId, Session["User"].ToString());
     }

    /// <summary>
    /// Pluralises the configured term by adding "s", so "Note" gives "No Notes".
    /// </summary>
    public string GetNoCommntText()
    {
        return "No " + Application["appcommentterm"] + "s";
    }
    #endregion
}
