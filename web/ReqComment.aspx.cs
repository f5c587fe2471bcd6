/*
 * Lists one request's comments in a hierarchical grid and lets the user open, add or delete them.
 * On the first load, InitMyCtrl copies the query values into view state and resolves the comment
 * HTML flag, from the query or from the request class form XML. UpdateList then runs on every
 * request: it works out whether the request is open and whether the user may delete comments,
 * loads the comments the user may see and rebinds the grid. The delete handler relies on that
 * rebind having already set ds and the flags. Expanding a row marks that comment as read for the
 * user.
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
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Layout;
using Infragistics.Web.UI.Framework.Filter;
using Infragistics.Web.UI.DataSourceControls;
using System.Xml;

public class Analyst_ReqComment : System.Web.UI.Page
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    protected global::System.Web.UI.WebControls.HiddenField hdexpandall;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
    protected global::System.Web.UI.WebControls.HyperLink hlAdd;
    protected global::Infragistics.Web.UI.GridControls.WebHierarchicalDataGrid hdgData;
    protected global::Infragistics.Web.UI.DataSourceControls.DataView dvMain;
    protected global::Infragistics.Web.UI.DataSourceControls.DataView dvDetail;
    protected global::Infragistics.Web.UI.DataSourceControls.WebHierarchicalDataSource hds;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Holds the comments currently bound to the grid and is reloaded by each UpdateList call; the
    /// delete handler checks comment ids against it.
    /// </summary>
    public DataSet ds;

    new protected global::System.Web.Profile.DefaultProfile Profile
    {
        get { return (global::System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected global::ASP.global_asax ApplicationInstance
    {
        get
        {
            return (global::ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
    
    protected void Page_Load(object sender, EventArgs e)
    {        
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();           
        }
        // Load runs before postback event handlers, so btnDel_Click sees bDelComment, bClosed and
        // ds already computed for this request.
        UpdateList();
    }
    private void InitMyCtrl()
    {
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");
        ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
        ViewState["sys_requestparent_id"] = LayUtil.GetQueryString(Request, "sys_requestparent_id");
        ViewState["templateid"] = LayUtil.GetQueryString(Request, "templateid");
        // A CommentHTML value in the query wins; otherwise the value comes from the form XML.
        strCommentHtml = LayUtil.GetQueryString(Request, "CommentHTML").ToString();
        if (strCommentHtml == "") 
        {
            strCommentHtml = GetCommentHtmlValueFromXML();
        }
        // A non-numeric or empty request id ends the response here, so nothing more is rendered.
        if (!(LayUtil.IsNumeric(ViewState["sys_request_id"].ToString())))
        {
            Response.End();
        }
        lbTTL.Text = "Manage " + Application["apprequestterm"] + " " + Application["appcommentterm"];
        // An empty comment id makes this link open the detail page for a new comment.
        hlAdd.NavigateUrl = GetURL("");
        // Needs Session["ButtonBack"] to be set, because ToString on a missing value throws.
        hlBack.NavigateUrl = Session["ButtonBack"].ToString();
        hdgData.EmptyRowsTemplate = new MyEmptyRowsTemplate("No " + Application["appcommentterm"] + "s");
        LayUtil.SetFont(form1, Application);
    }
    private void UpdateList()
    {    
        // Holds the ids of open statuses, used only as a set.
        Hashtable statustable = new Hashtable();
        DataSet statusds = RequestDA.GetOpenStatus();
        if (statusds != null && statusds.Tables.Count > 0)
        {
            foreach (DataRow statusdr in statusds.Tables[0].Rows) 
            {
                statustable.Add(statusdr["sys_status_ID"].ToString(), "true");
            }
        }
        
        DataSet ds0 = RequestDA.GetReqById(ViewState["sys_request_id"].ToString());
        if (ds0 != null && ds0.Tables.Count > 0 && ds0.Tables[0].Rows.Count > 0)
        {
            // bClosed stays true unless the request is found and its status is an open one, so a
            // missing request blocks deletion.
            if (statustable[ds0.Tables[0].Rows[0]["sys_requeststatus"].ToString()] != null)
            {
                bClosed = false;
            }
        }
        // Defaults to "1" when no user row is found, which selects the group-access query below.
        string strCommentGroupPriv = "1";
        DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
        {
            strCommentGroupPriv = dsUser.Tables[0].Rows[0]["sys_comment_grouppriv"].ToString();
            if (dsUser.Tables[0].Rows[0]["sys_comment_delete"].ToString() == "1")
            {
                bDelComment = true;
            }
        }
        if (strCommentGroupPriv == "1")
        {
            ds = RequestDA.GetCommentByReqIdWithGrpRes(ViewState["sys_request_id"].ToString(), Session["User"].ToString());
        }
        else
        {
            ds = RequestDA.GetCommentByReqIdUser(ViewState["sys_request_id"].ToString(), Session["User"].ToString());
        }

        // then converts GMT to local time.
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {// if local date compling feature is enabled
            //iterate whereever has a local date candidate for converting
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Session["UtcTimeset"] holds an offset in minutes: "-300" moves each comment
                    // date back five hours, while "+0" or a missing value leaves it unchanged.
                    // Only the in-memory rows change, before they are bound.
                    int nDiffMinutes = 0;
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"]!= null)
                    {// may zero
                        nDiffMinutes = Convert.ToInt32(Session["UtcTimeset"]);
                    }
                    dr["sys_commentdate"] = Convert.ToDateTime(dr["sys_commentdate"]).AddMinutes(nDiffMinutes);
                }
            }
        }

        // Both data views are given the same DataSet, so the grid's parent and child levels read
        // from one source.
        this.hds.DataViews[0].DataSource = ds;
        this.hds.DataViews[1].DataSource = ds;
        this.hdgData.DataSource = this.hds;
        this.hdgData.DataBind();
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // The handler is attached in OnInit, so it is in place before the grid binds during
        // Page_Load.
        hdgData.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }
    /// <summary>
    /// Reapplies the application font settings to the whole form each time a grid row is
    /// initialized.
    /// </summary>
    void dg_InitializeRow(object sender, RowEventArgs e)
    {
        // after the row is initialized
        LayUtil.SetFont(form1, Application);        
    }
    /// <summary>
    /// Builds the comment detail link from the view state values and the resolved HTML flag. For
    /// example, comment 7 on request 12 gives
    /// ReqCommtInfo.aspx?inline=...&amp;sys_comment_id=7&amp;sys_request_id=12&amp;CommentHTML=...
    /// </summary>
    public string GetURL(object obj)
    {
        return "ReqCommtInfo.aspx?inline=" + ViewState["inline"] + 
            "&sys_comment_id=" + obj.ToString() + "&sys_request_id=" + ViewState["sys_request_id"] + "&CommentHTML=" + strCommentHtml;
    }
    /// <summary>
    /// Shows the user author when that value is non-empty; otherwise shows the end-user author.
    /// </summary>
    public string GetAuthor(object objUser, object objEUser)
    {
        string strUser = objUser.ToString();
        if (strUser != "")
            return strUser;
            
        return objEUser.ToString();
    }
    /// <summary>
    /// "1" shows Public; any other value, including an empty one, shows Private.
    /// </summary>
    public string GetVisibleText(object obj)
    {
        if (obj.ToString() == "1")
        {
            return "Public";
        }
        return "Private";
    }
    /// <summary>
    /// True only when the user has the delete right and the request is in an open status.
    /// </summary>
    public bool GetDelete()
    {
        if (bDelComment && bClosed == false)
        {
            return true;
        }
        return false;
    }
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        System.Web.UI.WebControls.ImageButton img = (System.Web.UI.WebControls.ImageButton)sender;
        // The button's CommandArgument carries the comment id. The delete runs only if permission
        // still holds and the id belongs to a comment in the currently loaded list; the list is
        // then rebound.
        string strCommentId = img.CommandArgument;
        if (!GetDelete() || !LayUtil.ListsValue(ds, "sys_comment_id", strCommentId))
        {
            return;
        }
        RequestDA.DelComment(strCommentId);
        UpdateList();
    }
    protected void hdgData_RowIslandsPopulated(object sender, ContainerRowEventArgs e)
    {
        // Runs when a row's child rows are populated; the row's data item wraps the comment row,
        // which is then marked as read for the current user.
        DataRowView dv = (DataRowView)((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)e.Row.DataItem).Item;
        string strCommentId = dv["sys_comment_id"].ToString();
        RequestDA.SetCommentRead(strCommentId, Session["User"].ToString());     
    }
    /// <summary>
    /// Set by UpdateList when the user's sys_comment_delete value is "1".
    /// </summary>
    public bool bDelComment = false;
    /// <summary>
    /// Starts true and becomes false only when UpdateList finds the request in an open status.
    /// </summary>
    public bool bClosed = true;
    /// <summary>
    /// Set only on the first load, in InitMyCtrl.
    /// </summary>
    private string strCommentHtml = "";
    /// <summary>
    ///  for comment html force redirect
    /// </summary>
    /// <returns></returns>
    private string GetCommentHtmlValueFromXML()
    {
        // Works out which request class applies and picks the parent or spawned form XML for it.
        // Returns the commenthtmleditor attribute of the form's sys_button7 element, or an empty
        // string when there is none.
        string strCommentHtmlValueFromXML = "";
        
            string strRequestId = "";
            string strReqClassId = "(Defalut)";
            string strXMLvalue ="";
            string strHTML = "";
            strRequestId = ViewState["sys_request_id"].ToString();
            strReqClassId = ViewState["reqclass"].ToString();
            string strTemplateId = ViewState["templateid"].ToString();
            DataSet ds;
            // The class starts from view state, is replaced by the template's class when
            // templateid is numeric, and then by the request's own class when the request is
            // found, so the request's class wins.
            if (LayUtil.IsNumeric(strTemplateId))
            {
                // convert template to request class
                ds = LibReqTemplateDA.GetTemplateInfoById(strTemplateId);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    strReqClassId = ds.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
                }
            }
            // requeststatus hashtable comparision
            Hashtable statustable = new Hashtable();
            DataSet statusds = RequestDA.GetOpenStatus();
            if (statusds != null && statusds.Tables.Count > 0)
            {
                foreach (DataRow statusdr in statusds.Tables[0].Rows)
                {
                    statustable.Add(statusdr["sys_status_ID"].ToString(), "true");
                }
            }
            if (strRequestId != "")
            {
                // pull a req info
                ds = RequestDA.GetReqById(strRequestId);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    strReqClassId = ds.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
                    // If the request is not open and applockuserclose is "true", the link type is
                    // ignored and the parent form is used.
                    if ((statustable[ds.Tables[0].Rows[0]["sys_requeststatus"].ToString()] == null) && (Application["applockuserclose"].ToString()=="true"))
                    {
                    }
                    else
                    {
                        strHTML = ds.Tables[0].Rows[0]["sys_requestlinktype"].ToString();
                    }
                }
            }
            // A parent id in view state always selects the spawned form.
            if (ViewState["sys_requestparent_id"] != null && ViewState["sys_requestparent_id"].ToString() != "")
            {
                strHTML = "1";
            }
            string strXml = "";
            if (strHTML == "1") // (grand) child req
            {
                
                // A user-specific form is preferred; otherwise the request class's default form
                // XML column is read.
                if (FormDesignerDA.ExistUserSpawnReqForm(Session["User"].ToString(), strReqClassId))
                {
                    ds = FormDesignerDA.GetUserSpawnReqForm(Session["User"].ToString(), strReqClassId);
                    strXml = ds.Tables[0].Rows[0]["formxml"].ToString();
                }
                else
                {
                    ds = LibReqClassDA.GetReqClassAllInfo(strReqClassId);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        strXml = ds.Tables[0].Rows[0]["sys_requestclass_xmluserformspawn"].ToString();
                    }
                }
            }
            else // parent req
            {
                if (FormDesignerDA.ExistUserReqForm(Session["User"].ToString(), strReqClassId))
                {
                    ds = FormDesignerDA.GetUserReqForm(Session["User"].ToString(), strReqClassId);
                    strXml = ds.Tables[0].Rows[0]["formxml"].ToString();
                }
                else
                {
                    ds = LibReqClassDA.GetReqClassAllInfo(strReqClassId);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        strXml = ds.Tables[0].Rows[0]["sys_requestclass_xmluserform"].ToString();
                    }
                }
            }
            if (strXml != "") // parsing attribute
            {
                XmlDocument xmlform = new XmlDocument();
                // A null resolver stops the parser from fetching external DTDs or entities.
                xmlform.XmlResolver = null;
                xmlform.LoadXml(strXml);
                // If several sys_button7 elements exist, the last one's value is returned.
                foreach (XmlElement elem in xmlform.DocumentElement.ChildNodes)
                {
                    if (elem.Name == "sys_button7")
                    {
                        strCommentHtmlValueFromXML = LayUtil.GetAttribute(elem, "commenthtmleditor");
                    }
                }
             }
        return strCommentHtmlValueFromXML;
    }
}
