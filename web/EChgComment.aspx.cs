/*
 * Lists one change's comments for a logged-in end user, lets a comment be deleted, and marks a
 * comment read when its grid row loads its child rows. On the first load, the query-string values
 * are kept in ViewState and the title, the add link and the empty-grid text are set. On every load
 * the comments are read again into both views of the hierarchical data source, with dates shifted
 * by a session offset in minutes when local time is on. Grid templates call the public Get helpers
 * for each row. A separate helper picks a request form XML by class and user and reads the comment
 * editor setting from it.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
public partial class EChgComment : System.Web.UI.Page
{
    /// <summary>
    /// Set only during the first load, so on postbacks it is empty and URLs built then pass an
    /// empty CommentHTML.
    /// </summary>
    private string strCommentHtml = "";
    public DataSet ds;
    /// <summary>
    /// GetDelete returns this value, which stays false unless something sets it.
    /// </summary>
    public bool bDelComment;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before anything else on every request, postbacks included.
        LayUtil.CheckLoginEUser(Session, Response);
        // ViewState carries the ids across postbacks, so this setup runs only once.
        if (!IsPostBack)
        {
            this.InitMyCtrl();
        }

        // Rebinding on every request keeps the grid filled after postbacks; the delete handler
        // rebinds again after it changes data.
        this.UpdateList();
    }

    private void InitMyCtrl()
    {
        // UpdateList and GetURL both read this on every later postback.
        this.ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        //for inline new table.
        ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");

        strCommentHtml = LayUtil.GetQueryString(Request, "CommentHTML").ToString();

       
        lbTTL.Text = "Manage Change " + Application["appcommentterm"];
        // An empty comment id makes the link open the info page for a new comment.
        hlAdd.NavigateUrl = GetURL("");
        hdgData.EmptyRowsTemplate = new MyEmptyRowsTemplate("No " + Application["appcommentterm"] + "s");
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        // The same DataSet feeds both the parent and child views of the hierarchical source.
        ds = ChangeDA.GetEUserCommentByChgId(this.ViewState["sys_change_id"].ToString());
        hds.DataViews[0].DataSource = ds;
        hds.DataViews[1].DataSource = ds;

        //for localtime.
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {
            if (ds != null && ds.Tables.Count > 0)
            {
                int UTCTime;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    UTCTime = 0;
                    // The offset is used only when the session value is present and not "+0";
                    // otherwise it stays 0. For example, "-300" turns 14:00 into 09:00.
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    {
                        UTCTime = Convert.ToInt32(Session["UtcTimeset"]);
                    }
                    // Only the in-memory row changes; nothing is written back.
                    dr["sys_commentdate"] = Convert.ToDateTime(dr["sys_commentdate"]).AddMinutes(UTCTime);
                }
            }
        }

        hdgData.DataSource = hds;
        hdgData.DataBind();
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Attached during init so the handler is in place before Page_Load binds the grid.
        hdgData.InitializeRow += new InitializeRowEventHandler(this.dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    public string GetURL(Object obj)
    {
        // Values are joined into the query string as they are, with no encoding.
        return "EChgCommtInfo.aspx?inline=" + ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_change_id=" + this.ViewState["sys_change_id"] + "&CommentHTML=" + this.strCommentHtml;
    }
    public string GetAuthor(Object objUser, Object objEUser)
    {
        // The user id wins, and the other value is used only when the user id is empty.
        string strUserID = objUser.ToString();
        if (strUserID != "")
        {
            return strUserID;
        }
        else
        { 
            return objEUser.ToString();
        }
    }
    public string GetVisibleText(Object obj)
    {
        // Only "1" is public; any other value, including empty, shows as private.
        if (obj.ToString() == "1")
        {
            return "Public";
        }
        else
        {
            return "Private";
        }
    }
    public bool GetDelete()
    {
        if (bDelComment)
        {
            return true;
        }

        return false;
    }
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        ImageButton btn = (ImageButton)(sender);

        // The button's CommandArgument carries the id of the comment to delete.
        string sys_comment_id = btn.CommandArgument;
        RequestDA.DelComment(sys_comment_id);
        // Rebinds so the deleted row is gone in the same response.
        UpdateList();
    }

    protected void hdgData_RowIslandsPopulated(object sender, ContainerRowEventArgs e)
    {
        // DataItem is a hierarchy wrapper, and its Item is the DataRowView of the parent comment
        // row.
        DataRowView drView = (DataRowView)((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)e.Row.DataItem).Item;
        string strID = drView["sys_comment_id"].ToString();

        // Marks the comment read for the current session user each time its child rows are
        // populated.
        RequestDA.SetCommentEUserRead(strID, Session["User"].ToString());
    }

    private string GetCommentHtmlValueFromXML()
    {
        string strReqId = "";
        // This outline stays in place unless the request's link type or the spawned check below
        // replaces it.
        string strOutLine = "(Defalut)";
        string strCommentHtml = "";
        Hashtable htOpenSts = new Hashtable();
        //get the lib status ids of open.

        string strClsID = "";
        // These ViewState keys must already be set, or ToString throws on null.
        strReqId = this.ViewState["sys_request_id"].ToString();
        strClsID = this.ViewState["reqclass"].ToString();
        DataSet dsLibInfo;
        string strTemplateId = "";
        strTemplateId = this.ViewState["templateid"].ToString();
        // A numeric template id replaces the class with the template's own class.
        if (LayUtil.IsNumeric(strTemplateId))
        {

            dsLibInfo = LibReqTemplateDA.GetTemplateInfoById(strTemplateId);
            if (dsLibInfo != null && dsLibInfo.Tables.Count > 0 && dsLibInfo.Tables[0].Rows.Count > 0)
            {
                strClsID = dsLibInfo.Tables[0].Rows[0]["sys_requestclass_id"].ToString();

            }
        }
        DataSet dsOpenSts = RequestDA.GetOpenStatus();
        if (dsOpenSts != null && dsOpenSts.Tables.Count > 0)
        {
            foreach (DataRow dr in dsOpenSts.Tables[0].Rows)
            {
                // The Hashtable serves as a set of open status ids, and Add throws if an id
                // appears twice.
                htOpenSts.Add(dr["sys_status_ID"].ToString(), "true");
            }
        }

        //request existed, update 
        if (strReqId != "")
        {
            DataSet ds = RequestDA.GetReqById(strReqId);
            if (ds != null || ds.Tables.Count > 0 || ds.Tables[0].Rows.Count > 0)
            {
                strClsID = ds.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
            }

            // The request's link type is used when the status is open or when closed requests are
            // not locked.
            if (htOpenSts[ds.Tables[0].Rows[0]["sys_requeststatus"].ToString()] != null || Application["applockuserclose"].ToString() != "true")
            {
                  strOutLine = ds.Tables[0].Rows[0]["sys_requestlinktype"].ToString();
            }

        }
        //is spawned.
        if (this.ViewState["sys_requestparent_id"] != null && this.ViewState["sys_requestparent_id"].ToString() != "")
        {
            // A parent id forces the spawn form, whatever the request's link type is.
            strOutLine = "1";
        }


        //to get the form defined by class.
        string strXMLformname = "";
        // "1" selects spawn forms, and in both branches a form the user has defined is preferred
        // over the class default.
        if (strOutLine == "1")
        {
            if (FormDesignerDA.ExistUserSpawnReqForm(Session["User"].ToString(), strClsID))
            {
                DataSet dsCls = FormDesignerDA.GetUserSpawnReqForm(Session["User"].ToString(), strClsID);
                strXMLformname = dsCls.Tables[0].Rows[0]["formxml"].ToString();
            }
            else
            {
                DataSet dsCls = LibReqClassDA.GetReqClassAllInfo(strClsID);
                if (dsCls != null || dsCls.Tables.Count > 0 || dsCls.Tables[0].Rows.Count > 0)
                {
                    strXMLformname = dsCls.Tables[0].Rows[0]["sys_requestclass_xmlenduserformspawn"].ToString();
                }
            }
        }
        else
        {
            if (FormDesignerDA.ExistUserReqForm(Session["User"].ToString(), strClsID))
            {
                DataSet dsCls = FormDesignerDA.GetUserReqForm(Session["User"].ToString(), strClsID);
                strXMLformname = dsCls.Tables[0].Rows[0]["formxml"].ToString();
            }
            else
            {
                DataSet dsCls = LibReqClassDA.GetReqClassAllInfo(strClsID);
                if (dsCls != null || dsCls.Tables.Count > 0 || dsCls.Tables[0].Rows.Count > 0)
                {
                    strXMLformname = dsCls.Tables[0].Rows[0]["sys_requestclass_xmlenduserform"].ToString();
                }
            }
        }


        //XML checking would be first. if has form def, display the form, if not dispaly default.
        if (strXMLformname != "")
        {
            System.Xml.XmlDocument xmlDoc;
            xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.LoadXml(strXMLformname);
            // Only direct children of the root are scanned, so a later sys_button7 overwrites an
            // earlier one.
            foreach (System.Xml.XmlElement xeNode in xmlDoc.DocumentElement.ChildNodes)
            {
                if (xeNode.Name == "sys_button7")
                {
                    strCommentHtml = LayUtil.GetAttribute(xeNode, "commenthtmleditor");
                }
            }
        }

        // Empty when there is no form XML or no sys_button7 element.
        return strCommentHtml;
    }
}
