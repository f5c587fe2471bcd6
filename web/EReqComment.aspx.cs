/*
 * Lists the comments on one request for a logged-in end user, in a hierarchical grid. The first
 * request copies the query parameters into ViewState. It works out which comment editor setting to
 * pass on and sets the add-comment link from the request's closed status. UpdateList then reloads
 * and rebinds the comments on every request. Delete clicks remove a comment and rebind. Expanding
 * a row marks that comment as read by the session user.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using Infragistics.Web.UI.GridControls;

public partial class EReqComment : System.Web.UI.Page
{
    public DataSet ds;
    public bool bDelComment=false;
    /// <summary>
    /// Set only during the first request, from the query string or from the request form XML. Being
    /// an instance field, it is empty again on postbacks.
    /// </summary>
    private string strCommentHtml = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginEUser(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        UpdateList();
    }

    private void InitMyCtrl()
    {
        this.ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        this.ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");
        this.ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
        this.ViewState["sys_requestparent_id"] = LayUtil.GetQueryString(Request, "sys_requestparent_id");
        this.ViewState["templateid"] = LayUtil.GetQueryString(Request, "templateid");
        this.ViewState["reqcommtstatus"] = LayUtil.GetQueryString(Request, "reqcommtstatus");
        // An explicit CommentHTML query value wins. Only when it is empty is the form XML
        // searched.
        strCommentHtml = LayUtil.GetQueryString(Request, "CommentHTML").ToString();
        
        if (strCommentHtml == "")
        {
            strCommentHtml = GetCommentHtmlValueFromXML(); 
        }
        
        lbTTL.Text = "Manage " + Application["apprequestterm"] + " " + Application["appcommentterm"];

        string strAppLockEClosed;
        strAppLockEClosed = SysDA.GetSettingValue("applockenduserclose", Application);
        //Check the request status
        if (this.ViewState["reqcommtstatus"].ToString() == "Closed" || Convert.ToString(Session["reqstatus"]) == "Closed")
        {
            Session["reqstatus"] = "Closed";
            // Only the exact string "false" unlocks adding to a closed request. Any other setting
            // value adds the CheckAllowed click handler and points the link back to this page.
            if (strAppLockEClosed == "false")
            {
                // An empty comment id gives the add link an empty sys_comment_id, so the info page
                // opens a new comment.
                hlAdd.NavigateUrl = GetURL("");
            }
            else
            {
                hlAdd.Attributes.Add("onClick", "CheckAllowed(this);");
                hlAdd.NavigateUrl = "EReqComment.aspx?sys_request_id=" + this.ViewState["sys_request_id"].ToString() + "&sys_requestparent_id=" + this.ViewState["sys_requestparent_id"].ToString();
            }
        }
        else
        {
            Session["reqstatus"] = "";
            hlAdd.NavigateUrl = GetURL("");
        }

        
        hdgData.EmptyRowsTemplate = new MyEmptyRowsTemplate("No " + Application["appcommentterm"] + "s");
        LayUtil.SetFont(this.form1, Application);
    }

    /// <summary>
    /// Runs on every request, including after a delete, so the grid always shows current data. Both
    /// data views of the hierarchical source get the same DataSet.
    /// </summary>
    private void UpdateList()
    {
        ds = RequestDA.GetEUserCommentByReqId(this.ViewState["sys_request_id"].ToString());
        int iTimeZoneOffSet;

        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        iTimeZoneOffSet = 0;
                        // The session offset is in minutes, and "+0" means none. For example, a
                        // stored "-300" moves a 14:00 comment date to 09:00. The rows are changed
                        // in the DataSet before binding, not in storage.
                        if ((Convert.ToString(Session["UtcTimeset"]) != "+0") && (Session["UtcTimeset"] != "") && (Session["UtcTimeset"] != null))
                        {
                            iTimeZoneOffSet = Convert.ToInt32(Session["UtcTimeset"]);
                        }

                        dr["sys_commentdate"] = Convert.ToDateTime(dr["sys_commentdate"]).AddMinutes(iTimeZoneOffSet);
                    }
                }
            }
        }
        hds.DataViews[0].DataSource = ds;
        hds.DataViews[1].DataSource = ds;
        hdgData.DataSource = hds;
        hdgData.DataBind();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        hdgData.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }

    public string GetURL(object obj)
    {
        
        // Inline mode opens the inline info page and leaves out CommentHTML. The other page gets
        // strCommentHtml appended unencoded.
        if (this.ViewState["inline"].ToString() == "true")
        {
            return "EReqCommtInfoInLine.aspx?inline=" + this.ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_request_id=" + this.ViewState["sys_request_id"];
        }
        else
        {
            return "EReqCommtInfo.aspx?inline=" + this.ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_request_id=" + this.ViewState["sys_request_id"] + "&CommentHTML=" + strCommentHtml  ;
        }
    }

    /// <summary>
    /// Shows the user author when set and otherwise the end-user author.
    /// </summary>
    public string GetAuthor(object objUser, object objEUser)
    {
        string strUser = objUser.ToString();
        if (strUser != "") return strUser;
        return objEUser.ToString();
    }

    /// <summary>
    /// Only a visibility value of "1" counts as public.
    /// </summary>
    public string GetVisibleText(object obj)
    {
        if (obj.ToString() == "1")
        {
            return "Public";
        }
        return "Private";
    }

    public bool GetDelete()
    {
        if (bDelComment)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The comment id comes from the button's CommandArgument, set in the grid markup. The list is
    /// rebound afterwards, so the deleted row disappears.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        ImageButton ib = (ImageButton)sender;
        string strId = ib.CommandArgument;
        RequestDA.DelComment(strId);
        UpdateList();
    }

    protected void hdgData_RowIslandsPopulated(object sender, Infragistics.Web.UI.GridControls.ContainerRowEventArgs e)
    {

        // Unwraps the expanded row's data item to its DataRowView to read the comment id.
        DataRowView drv = (DataRowView)((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)((Infragistics.Web.UI.Framework.CollectionUIObject)e.Row).DataItem).Item;

        string sys_commentid = drv["sys_comment_id"].ToString();
        RequestDA.SetCommentEUserRead(sys_commentid, Session["User"].ToString());
    }

    /// <summary>
    /// Finds the form XML for this request and returns the "commenthtmleditor" attribute of its
    /// sys_button7 element, or "" when there is none. The class comes from the query string, then
    /// from a numeric template id, then from the stored request. Later sources override earlier
    /// ones.
    /// </summary>
    private string GetCommentHtmlValueFromXML()
    {
        string strReqId = "";
        string strReqClass = "(Defalut)";
        string strReqLinkType = "";
        string strCommentDisplay = "";
        XmlDocument xmlForm = new XmlDocument();
        DataSet ds ;

        strReqId = this.ViewState["sys_request_id"].ToString();
        strReqClass = this.ViewState["reqclass"].ToString();
        string strTemplateId = this.ViewState["templateid"].ToString();

        if (LayUtil.IsNumeric(strTemplateId)) 
        {
            ds=LibReqTemplateDA.GetTemplateInfoById(strTemplateId);
            if (ds!=null && ds.Tables.Count>0 && ds.Tables[0].Rows.Count>0)
            {
                strReqClass = ds.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
            }
        }

        Hashtable htOpen = new Hashtable();
        // Status ids that count as open. Add throws on a repeated id.
        DataSet ds1 = RequestDA.GetOpenStatus();
        if (ds1 != null && ds1.Tables.Count > 0)
        {
            foreach (DataRow dr1 in ds1.Tables[0].Rows)
            {
                htOpen.Add(dr1["sys_status_ID"].ToString(), "true");
            }
        }

        if (strReqId != "")
        {
            ds = RequestDA.GetReqById(strReqId);
            if (ds != null && ds.Tables.Count>0 && ds.Tables[0].Rows.Count>0)
            {
                strReqClass  = ds.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
            }
            
            // The link type is read only when the request exists and is open, or when the close
            // lock is not "true". Otherwise it stays "" and the normal form is used.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0 || (htOpen[ds.Tables[0].Rows[0]["sys_requeststatus"].ToString()] == null && Application["applockuserclose"].ToString() == "true"))
            {
            }
            else
            {
                strReqLinkType = ds.Tables[0].Rows[0]["sys_requestlinktype"].ToString();
            }

        }

        // Any parent id forces link type "1", so a spawned request uses the spawn form.
        if (this.ViewState["sys_requestparent_id"] != null && this.ViewState["sys_requestparent_id"].ToString() != "")
        {
            strReqLinkType = "1";
        }

        DataSet ds2;
        string strXml = "";

        // A user-specific form for the class is preferred. Without one, the class's end-user form
        // column is used, or its spawn column for link type "1".
        if (strReqLinkType == "1")
        {
            if (FormDesignerDA.ExistUserSpawnReqForm(Session["User"].ToString(), strReqClass))
            {
                ds2 = FormDesignerDA.GetUserSpawnReqForm(Session["User"].ToString(), strReqClass);
                strXml = ds2.Tables[0].Rows[0]["formxml"].ToString();
            }
            else
            {
                ds2 = LibReqClassDA.GetReqClassAllInfo(strReqClass);
                if (ds2 != null && ds2.Tables.Count > 0 && ds2.Tables[0].Rows.Count > 0)
                {
                    strXml = ds2.Tables[0].Rows[0]["sys_requestclass_xmlenduserformspawn"].ToString();
                }
            }
        }
        else
        {
            if (FormDesignerDA.ExistUserReqForm(Session["User"].ToString(), strReqClass))
            {
                ds2 = FormDesignerDA.GetUserReqForm(Session["User"].ToString(), strReqClass);
                strXml = ds2.Tables[0].Rows[0]["formxml"].ToString();
            }
            else
            {
                ds2 = LibReqClassDA.GetReqClassAllInfo(strReqClass);
                if (ds2 != null && ds2.Tables.Count > 0 && ds2.Tables[0].Rows.Count > 0)
                {
                    strXml = ds2.Tables[0].Rows[0]["sys_requestclass_xmlenduserform"].ToString();
                }
            }
        }

        // Only direct children of the root are searched. If several are named sys_button7, the
        // last one's attribute wins.
        if (strXml != "")
        {
            xmlForm.LoadXml(strXml);
            foreach (XmlElement nGeneral in xmlForm.DocumentElement.ChildNodes)
            {
                if (nGeneral.Name == "sys_button7")
                {
                    strCommentDisplay = LayUtil.GetAttribute(nGeneral, "commenthtmleditor");
                }
            }
        }

        return strCommentDisplay;
    }
}
