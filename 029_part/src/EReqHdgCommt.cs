/// <summary>
/// Shows a request's comments in a two-level hierarchical grid and marks each comment read when its
/// row is expanded. The six-argument constructor stores the request id, a tab-name table, the data
/// set and the closed/delete flags. Page_Load points both data views at that one data set and binds
/// the grid. The public Get helpers turn row values and those stored flags into a detail link, an
/// author name, visibility text and a delete permission.
/// </summary>
public class EReqHdgCommt : System.Web.UI.UserControl {
    protected Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid hdgCommntData;
    protected Infragistics.Web.UI.DataSourceControls.DataView dvMain;
    protected Infragistics.Web.UI.DataSourceControls.DataView dvDetail;
    protected Infragistics.Web.UI.DataSourceControls.WebHierarchicalDataSource hdsCommnt;
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance {
        get {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
    public string strId = "";
    public string strCommentHTMLEditor = "";
    public EReqHdgCommt() {
    }
    /// <summary>
    /// The stored fields are read later: ds by Page_Load, htTabName and strId by GetCommntUrl, and
    /// bClosed with bDelComment by GetCommntDelete.
    /// </summary>
    public EReqHdgCommt(string reqid, System.Collections.Hashtable ht, System.Data.DataSet dsPass, bool closed, bool del, string strCommentHTML) {
        strId = reqid;
        htTabName = ht;
        ds = dsPass;
        bClosed = closed;
        bDelComment = del;
        strCommentHTMLEditor = strCommentHTML;
    }
    protected void Page_Load(object sender, System.EventArgs e) {
        // Both views must be given the data set before the grid binds below.
        hdsCommnt.DataViews[0].DataSource = ds;
        hdsCommnt.DataViews[1].DataSource = ds;
        hdgCommntData.DataSource = hdsCommnt;
        hdgCommntData.DataBind();
    }
    public string GetCommntUrl(object obj) {
        // For example, obj 42 and strId "7" end the link with
        // "&sys_comment_id=42&sys_request_id=7"; the field name comes from htTabName["comment"].
        return "EReqCommtInfo.aspx?from=req&field=" + htTabName["comment"] + "&CommentHTML=" + strCommentHTMLEditor + "&inline=&sys_comment_id=" + obj.ToString() + "&sys_request_id=" + strId;
    }
    /// <summary>
    /// Falls back to objEUser only when objUser's text is empty, so ("", "x") gives "x".
    /// </summary>
    public string GetCommntAuthor(object objUser, object objEUser) {
        string strReturn = objUser.ToString();
        if (strReturn != "")
            return strReturn;
        else
            return objEUser.ToString();
    }
    /// <summary>
    /// Only the exact text "1" counts as public; "0", "true" or anything else gives "Private".
    /// </summary>
    public string GetCommntVisibleText(object obj) {
        if (obj.ToString() == "1")
            return "Public";
        else
            return "Private";
    }
    /// <summary>
    /// Deleting is allowed only when bDelComment is set and the request is not closed.
    /// </summary>
    public bool GetCommntDelete() {
        if (bDelComment == true && bClosed != true)
            return true;
        else
            return false;
    }
    /// <summary>
    /// Unwraps the expanded row's data item down to its DataRowView to read the comment id, then
    /// records that comment as read for the name held in Session["User"].
    /// </summary>
    protected void hdgData_RowIslandsPopulated(object sender, Infragistics.Web.UI.GridControls.ContainerRowEventArgs e) {
        System.Data.DataRowView drv = (System.Data.DataRowView)((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)((Infragistics.Web.UI.Framework.CollectionUIObject)e.Row).DataItem).Item;
        string sys_comment_id = drv["sys_comment_id"].ToString();
        RequestDA.SetCommentEUserRead(sys_comment_id, Session["User"].ToString());
    }
    public string GetNoCommntText() {
        // Pluralises the application's comment term, so "Note" gives "No Notes".
        return "No " + Application["appcommentterm"] + "s";
    }
    public bool bDelComment;
    public bool bClosed;
    public System.Collections.Hashtable htTabName;
    public System.Data.DataSet ds;
}
