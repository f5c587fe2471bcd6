/// <summary>
/// EProblemHdgCommt class.
/// </summary>
public class EProblemHdgCommt : global::System.Web.UI.UserControl {
    
    /// <summary>
    /// hdgCommntData control.
    /// </summary>
    protected global::Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid hdgCommntData;
    
    /// <summary>
    /// dvMain control.
    /// </summary>
    protected global::Infragistics.Web.UI.DataSourceControls.DataView dvMain;
    
    /// <summary>
    /// dvDetail control.
    /// </summary>
    protected global::Infragistics.Web.UI.DataSourceControls.DataView dvDetail;
    
    /// <summary>
    /// hdsCommnt control.
    /// </summary>
    protected global::Infragistics.Web.UI.DataSourceControls.WebHierarchicalDataSource hdsCommnt;
    
    /// <summary>
    /// Both flags feed GetCommntDelete, which offers deletion only when bDelComment is true and
    /// bClosed is false.
    /// </summary>
    public bool bDelComment;
    public bool bClosed;
    /// <summary>
    /// Must hold a "comment" key, whose value becomes the field parameter in GetCommntUrl.
    /// </summary>
    public global::System.Collections.Hashtable htTabName;
    public global::System.Data.DataSet SourceData;
    
    /// <summary>
    /// Profile property.
    /// </summary>
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// ApplicationInstance property.
    /// </summary>
    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    /// <summary>
    /// The problem id added to each comment link. It stays empty when the parameterless constructor
    /// is used.
    /// </summary>
    public string strId = "";
    
    public EProblemHdgCommt() {
    }
    
    /// <summary>
    /// Fills the state that Page_Load and the Get helpers read. With the parameterless constructor,
    /// SourceData and htTabName stay null.
    /// </summary>
    public EProblemHdgCommt(string reqid, global::System.Collections.Hashtable ht, global::System.Data.DataSet dsPass, bool closed, bool del) {
        strId = reqid;
        htTabName = ht;
        SourceData = dsPass;
        bClosed = closed;
        bDelComment = del;
    }
    
    /// <summary>
    /// Both data views of the hierarchical source share one DataSet, so that set must hold the
    /// parent and child tables and their relation. Binding runs on every load, postbacks included.
    /// </summary>
    protected void Page_Load(object sender, global::System.EventArgs e) {
        hdsCommnt.DataViews[0].DataSource = SourceData;
        hdsCommnt.DataViews[1].DataSource = SourceData;
        hdgCommntData.DataSource = hdsCommnt;
        hdgCommntData.DataBind();
    }
    
    public string GetCommntUrl(object obj) {
        return "EProblemCommtInfo.aspx?from=problem&field=" + htTabName["comment"]
            + "&inline=&sys_comment_id=" + obj.ToString()
            + "&sys_problem_id=" + strId;
    }
    
    /// <summary>
    /// Falls back to the second value when the first is an empty string. For example, "" and "B"
    /// give "B".
    /// </summary>
    public string GetCommntAuthor(object objUser, object objEUser) {
        string strUser = objUser.ToString();
        if (strUser != "") {
            return strUser;
        }
        return objEUser.ToString();
    }
    
    /// <summary>
    /// Only the exact string "1" maps to Public. Any other value, including "0" or empty, maps to
    /// Private.
    /// </summary>
    public string GetCommntVisibleText(object obj) {
        if (obj.ToString() == "1") {
            return "Public";
        }
        return "Private";
    }
    
    public bool GetCommntDelete() {
        // Deletion also needs the "appenduserviewproblems" setting to differ from exactly "true",
        // so a value such as "True" still allows it.
        if (bDelComment && !bClosed && SysDA.GetSettingValue("appenduserviewproblems", Application) != "true") {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// When a grid row's child rows are filled, marks that row's comment as read for the session
    /// user. Session["User"] must be set.
    /// </summary>
    protected void hdgData_RowIslandsPopulated(object sender, global::Infragistics.Web.UI.GridControls.ContainerRowEventArgs e) {
        global::System.Data.DataRowView drv = (global::System.Data.DataRowView)((global::Infragistics.Web.UI.DataSourceControls.WebHierarchyData)e.Row.DataItem).Item;
        string strCommentId = drv["sys_comment_id"].ToString();
        RequestDA.SetCommentRead(strCommentId, Session["User"].ToString());
    }
    
    /// <summary>
    /// Forms the plural by adding "s", so the term "Note" gives "No Notes".
    /// </summary>
    public string GetNoCommntText() {
        return "No " + Application["appcommentterm"] + "s";
    }
}
