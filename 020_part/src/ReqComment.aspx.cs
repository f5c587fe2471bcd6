/*
 * Lists the comments on one request in a hierarchical grid and lets the user delete them and mark
 * them read. On first load InitMyCtrl copies the query string into ViewState and sets the
 * CommentHTML flag. The flag comes from the query string, or else from the request form's XML, and
 * GetURL passes it on to the comment edit page. UpdateList runs on every request: it works out
 * whether the request is open, which comment query applies to the user and whether they may
 * delete. It then shifts comment dates to local time and binds. A deletion needs the delete right,
 * an open request and a comment id among those just listed.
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
using System.Xml;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.Framework;

public partial class Analyst_ReqComment : System.Web.UI.Page
{
    public DataSet ds;
    /// <summary>
    /// Set from the user's sys_comment_delete flag in UpdateList and combined with bClosed in
    /// GetDelete.
    /// </summary>
    public bool bDelComment = false;
    /// <summary>
    /// Starts true and becomes false only when the request's status is in the open set, so a
    /// request that is not found counts as closed.
    /// </summary>
    public bool bClosed = true;
    /// <summary>
    /// Filled only in InitMyCtrl on the first load; the field is not persisted, so on postbacks it
    /// is empty again.
    /// </summary>
    private string strCommentHtml = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!this.IsPostBack)
        {
            InitMyCtrl();
        }
        // Runs on postbacks too, so bDelComment, bClosed and ds are rebuilt before any click
        // handler reads them.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        // Query values are kept in ViewState so postbacks still know which request they act on.
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");
        ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
        ViewState["sys_requestparent_id"] = LayUtil.GetQueryString(Request, "sys_requestparent_id");
        ViewState["templateid"] = LayUtil.GetQueryString(Request, "templateid");

        // A CommentHTML value in the query string wins; only an empty one triggers the form XML
        // lookup, which reads the ViewState values stored just above.
        strCommentHtml = LayUtil.GetQueryString(Request, "CommentHTML").ToString();
        if (strCommentHtml == "")
        {
            strCommentHtml = GetCommentHtmlValueFromXML();
        }

        if (LayUtil.IsNumeric(ViewState["sys_request_id"].ToString()) == false)
        {
            // A non-numeric request id ends the response here, before the title, links or
            // empty-grid text are set.
            Response.End();
            return;
        }

        lbTTL.Text = "Manage " + Application["apprequestterm"] + " " + Application["appcommentterm"];
        hlAdd.NavigateUrl = GetURL("");
        // Session["ButtonBack"] must already hold a URL; ToString on a missing entry throws.
        hlBack.NavigateUrl = Session["ButtonBack"].ToString();

        hdgData.EmptyRowsTemplate = new MyEmptyRowsTemplate("No " + Application["appcommentterm"] + "s");
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {

        // Set of open status ids, keyed by the id as text; the stored value is only a marker, and
        // Add throws if the same id comes back twice.
        Hashtable htOpList = new Hashtable();
        DataSet dsOpera = RequestDA.GetOpenStatus();
        if ((dsOpera != null) && (dsOpera.Tables.Count > 0))
        {
            foreach (DataRow drOpera in dsOpera.Tables[0].Rows)
                htOpList.Add(drOpera["sys_status_ID"].ToString(), "true");

        }

        //Get request data
        DataSet dsReq = RequestDA.GetReqById(ViewState["sys_request_id"].ToString());
        if ((dsReq != null) && (dsReq.Tables.Count > 0) && (dsReq.Tables[0].Rows.Count > 0))
        {
            // The Hashtable indexer returns null for a missing key, so any status outside the open
            // set leaves bClosed true.
            if (htOpList[dsReq.Tables[0].Rows[0]["sys_requeststatus"].ToString()] != null)
                bClosed = false;
        }

        // Defaults to "1" when no user row is found; "1" selects GetCommentByReqIdWithGrpRes and
        // any other value selects GetCommentByReqIdUser.
        string strGroupPriv = "1";
        DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        if ((dsUser != null) && (dsUser.Tables.Count > 0) && (dsUser.Tables[0].Rows.Count > 0))
        {
            strGroupPriv = dsUser.Tables[0].Rows[0]["sys_comment_grouppriv"].ToString();
            if (dsUser.Tables[0].Rows[0]["sys_comment_delete"].ToString() == "1")
            {
                bDelComment = true;
            }
        }
        if (strGroupPriv == "1")
        {
            ds = RequestDA.GetCommentByReqIdWithGrpRes(ViewState["sys_request_id"].ToString(), Session["User"].ToString());
        }
        else
        {
            ds = RequestDA.GetCommentByReqIdUser(ViewState["sys_request_id"].ToString(), Session["User"].ToString());
        }



        //Time zone
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {
            if ((null != ds) && (ds.Tables.Count > 0))
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    int ioffset = 0;
                    // The offset is read as whole minutes from Session["UtcTimeset"], and "+0",
                    // empty or missing leave it at zero. For example, "-300" moves a 14:00 comment
                    // date back to 09:00.
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    {
                        ioffset = Convert.ToInt32(Session["UtcTimeset"]);
                    }
                    // The shifted date is written only into the in-memory DataSet that is bound
                    // next.
                    dr["sys_commentdate"] = Convert.ToDateTime(dr["sys_commentdate"]).AddMinutes(ioffset);
                }
            }

        }


        // Both views of hds are fed the same DataSet, and the grid binds through hds.
        hds.DataViews[0].DataSource = ds;
        hds.DataViews[1].DataSource = ds;
        hdgData.DataSource = hds;

        hdgData.DataBind();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.hdgData.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1,Application);
    }
    #region UserMethod


    public string GetURL(object obj)
    {
        // obj is the comment id, which is empty for a new comment as hlAdd uses it; the inline
        // flag, request id and CommentHTML flag are passed along.
        return "ReqCommtInfo.aspx?inline=" + ViewState["inline"] +
            "&sys_comment_id=" + obj.ToString() + "&sys_request_id=" + ViewState["sys_request_id"] + "&CommentHTML=" + strCommentHtml;
    }

    public string GetAuthor(object objUser, object objEUser)
    {
        string strRetVal = objUser.ToString();
        // Falls back to the second name when the first is empty.
        if (strRetVal != "") return strRetVal;
        else return objEUser.ToString();
    }

    public string GetVisibleText(object obj)
    {
        // Only "1" means public; every other value, including empty, shows as Private.
        if (obj.ToString() == "1") return "Public";
        else return "Private";
    }

    public bool GetDelete()
    {
        if ((bDelComment == true) && (bClosed == false))
            return true;
        else return false;
    }
    #endregion

    #region Event
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        ImageButton btnEdit = (ImageButton)sender;
        string com_id = btnEdit.CommandArgument;

        // The delete goes ahead only if the id is among the comments bound for this user on this
        // request; the list is rebound either way.
        if (GetDelete() && IsListedComment(com_id))
        {
            RequestDA.DelComment(com_id);
        }
        UpdateList();
    }

    private bool IsListedComment(string strCommentId)
    {
        // Searches the rows of ds as last bound by UpdateList; it returns false when nothing was
        // bound.
        if ((ds == null) || (ds.Tables.Count <= 0))
            return false;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            if (dr["sys_comment_id"].ToString() == strCommentId)
                return true;
        }
        return false;
    }
    #endregion

    protected void hdgData_RowIslandsPopulated(object sender, ContainerRowEventArgs e)
    {
        Infragistics.Web.UI.DataSourceControls.WebHierarchyData dataR = (Infragistics.Web.UI.DataSourceControls.WebHierarchyData)((CollectionUIObject)(e.Row)).DataItem;
        System.Data.DataRowView dv = (DataRowView)dataR.Item;
        String strCommentId = dv["sys_comment_id"].ToString();

        // Expanding a comment row to show its child rows marks that comment read for the current
        // user.
        RequestDA.SetCommentRead(strCommentId, Session["User"].ToString());
    }

    private string GetCommentHtmlValueFromXML()
    {

        string strRequestID = "";
        string strReqClassID = "(Defalut)";
        string strIsMail = "";
        string strCommentHTMLEditor = "";

        strRequestID = ViewState["sys_request_id"].ToString();
        // The class comes first from the query string, then from the template if a numeric
        // template id is given, and last from the request itself; each later source overrides the
        // earlier one.
        strReqClassID = ViewState["reqclass"].ToString();
        string strTemplateId = ViewState["templateid"].ToString();

        if (LayUtil.IsNumeric(strTemplateId))
        {
            DataSet dTpl = LibReqTemplateDA.GetTemplateInfoById(strTemplateId);
            if ((dTpl != null) && (dTpl.Tables.Count > 0) && (dTpl.Tables[0].Rows.Count > 0))
            {
                strReqClassID = dTpl.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
            }
        }


        //Create a hashtable that contains all Open satatus id's.

        Hashtable htOpList = new Hashtable();
        DataSet dsOpera = RequestDA.GetOpenStatus();
        if ((dsOpera != null) && (dsOpera.Tables.Count > 0))
        {
            foreach (DataRow drOpera in dsOpera.Tables[0].Rows)
                htOpList.Add(drOpera["sys_status_ID"].ToString(), "true");
        }

        DataSet dsReq;
        if (strRequestID != "")
        {
            dsReq = RequestDA.GetReqById(strRequestID);
            if ((dsReq != null) && (dsReq.Tables.Count > 0) && (dsReq.Tables[0].Rows.Count > 0))
            {
                strReqClassID = dsReq.Tables[0].Rows[0]["sys_requestclass_id"].ToString();

                // The request's link type is used only if the request is open or applockuserclose
                // is not "true"; otherwise strIsMail stays empty and the non-spawn form sources
                // are used.
                if ((htOpList[dsReq.Tables[0].Rows[0]["sys_requeststatus"].ToString()] != null) || (Application["applockuserclose"].ToString() != "true"))
                {

                    strIsMail = dsReq.Tables[0].Rows[0]["sys_requestlinktype"].ToString();
                }
            }

        }

        if (ViewState["sys_requestparent_id"] != null)
        {
            // Any non-empty parent request id forces the spawn branch, whatever the link type.
            if (ViewState["sys_requestparent_id"].ToString() != "")
            {
                strIsMail = "1";
            }
        }

        string strXML = "";
        // "1" reads the user's spawn form from FormDesignerDA if one exists, else the class's
        // sys_requestclass_xmluserformspawn column; other values use the matching non-spawn
        // sources.
        if (strIsMail == "1")
        {
            if (FormDesignerDA.ExistUserSpawnReqForm(Session["User"].ToString(), strReqClassID))
            {
                DataSet dsForm = FormDesignerDA.GetUserSpawnReqForm(Session["User"].ToString(), strReqClassID);
                strXML = dsForm.Tables[0].Rows[0]["formxml"].ToString();
            }
            else
            {
                DataSet dsData = LibReqClassDA.GetReqClassAllInfo(strReqClassID);
                if (dsData != null)
                    if ((dsData.Tables.Count > 0) && (dsData.Tables[0].Rows.Count > 0))
                    {
                        strXML = dsData.Tables[0].Rows[0]["sys_requestclass_xmluserformspawn"].ToString();
                    }
            }
        }
        else
        {
            if (FormDesignerDA.ExistUserReqForm(Session["User"].ToString(), strReqClassID))
            {
                DataSet dsForm = FormDesignerDA.GetUserReqForm(Session["User"].ToString(), strReqClassID);
                strXML = dsForm.Tables[0].Rows[0]["formxml"].ToString();
            }
            else
            {
                DataSet dsData = LibReqClassDA.GetReqClassAllInfo(strReqClassID);
                if (dsData != null)
                    if ((dsData.Tables.Count > 0) && (dsData.Tables[0].Rows.Count > 0))
                    {
                        strXML = dsData.Tables[0].Rows[0]["sys_requestclass_xmluserform"].ToString();
                    }
            }

        }
        // Only direct children of the root element are scanned, and the last sys_button7 found
        // sets the result; with no XML or no such element, the result stays empty.
        if (strXML != "")
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(strXML);
            foreach (XmlElement xNode in xDoc.DocumentElement.ChildNodes)
            {
                if (xNode.Name == "sys_button7")
                {
                    strCommentHTMLEditor = LayUtil.GetAttribute(xNode, "commenthtmleditor");
                }
            }
        }
        return strCommentHTMLEditor;
    }
}
