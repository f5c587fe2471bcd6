/*
 * Lists the end-user comments of one request in a hierarchical grid and builds the link for adding
 * a comment. On first load InitMyCtrl copies query-string values into ViewState, and every later
 * method reads them from there, so it must run before UpdateList on that request. UpdateList runs
 * on every request: it reloads the comments, shifts their dates by the session's offset when local
 * time is on, and rebinds the grid. When no CommentHTML value arrives, GetCommentHtmlValueFromXML
 * works out which form definition applies and reads its commenthtmleditor setting, which GetURL
 * appends to the non-inline link. Expanding a row marks that comment read for the session user,
 * and the delete button removes a comment and rebinds.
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
using System.DirectoryServices;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using System.Xml;
public partial class EReqComment : System.Web.UI.Page
{
    /// <summary>
    /// Refilled by UpdateList on every request, including postbacks.
    /// </summary>
    public DataSet ds;
    public bool bDelComment;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs before any query value is read or any data is bound.
        LayUtil.CheckLoginEUser(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // Runs on postbacks too, so the grid is always bound to current data.
        UpdateList();

    }

    private void InitMyCtrl()
    {
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        ViewState["inline"] = LayUtil.GetQueryString(Request, "inline");
        ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass"); 
        ViewState["sys_requestparent_id"] = LayUtil.GetQueryString(Request, "sys_requestparent_id");
        ViewState["templateid"] = LayUtil.GetQueryString(Request, "templateid");
        ViewState["reqcommtstatus"] = LayUtil.GetQueryString(Request, "reqcommtstatus");
        // This value is kept in a field, not in ViewState, so it only holds during the first-load
        // request.
        strCommentHtml = LayUtil.GetQueryString(Request, "CommentHTML").ToString();
        if (strCommentHtml == "")
        {
            strCommentHtml = GetCommentHtmlValueFromXML();
        }
        lbTTL.Text = "Manage " + Application["apprequestterm"] + " " + Application["appcommentterm"];
        string strClosedAllowed = SysDA.GetSettingValue("applockenduserclose", Application);

        // The request counts as closed if either the query status or the status already kept in
        // session is "Closed". Session["reqstatus"] must already be set, because its ToString is
        // called.
        if ((ViewState["reqcommtstatus"].ToString() == "Closed") || (Session["reqstatus"].ToString()=="Closed"))
        {
            Session["reqstatus"]= "Closed";
            // When the setting is "false", the add link opens the normal comment page. Otherwise
            // it reloads this page and runs the client CheckAllowed script on click.
            if (strClosedAllowed == "false")
            {
                hlAdd.NavigateUrl = GetURL("");

            }
            else
            {
                hlAdd.Attributes.Add("onClick", "CheckAllowed(this);");
                hlAdd.NavigateUrl = "EReqComment.aspx?sys_request_id=" + ViewState["sys_request_id"].ToString() + "&sys_requestparent_id=" + ViewState["sys_requestparent_id"].ToString() ;
            }
        }
        else
        {
            // Clears the closed flag so a request that was closed earlier does not stay marked in
            // the session.
            Session["reqstatus"]="";
            hlAdd.NavigateUrl = GetURL("");
        }
        hdgData.EmptyRowsTemplate = new MyEmptyRowsTemplate("No " + Application["appcommentterm"] + "s");
        LayUtil.SetFont(this.form1, Application);
    }
    private void UpdateList()
    {

        ds = RequestDA.GetEUserCommentByReqId(ViewState["sys_request_id"].ToString());
        
        // Dates are converted only when the setting is "true" and the DataSet has at least one
        // table.
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds !=null && ds.Tables.Count>0)
        {
            Int32 intutc;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                intutc = 0;
                // The offset is a count of minutes taken from the session. "+0", an empty value or
                // a missing value leave it at 0. For example, "-300" moves 14:00 back to 09:00.
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                {
                    intutc = Convert.ToInt32(Session["UtcTimeset"]);
                }
                // Only the in-memory rows change, before binding; the stored dates stay as they
                // are.
                dr["sys_commentdate"] = (Convert.ToDateTime(dr["sys_commentdate"])).AddMinutes(intutc);
            }
        }
        // Both hds views get the same DataSet before the grid binds to hds.
        hds.DataViews[0].DataSource = ds;
        hds.DataViews[1].DataSource = ds;
        hdgData.DataSource = hds;
        hdgData.DataBind();

    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // The handler is attached in OnInit so it is in place before Page_Load binds the grid.
        hdgData.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);       
    }
    /// <summary>
    /// When inline is "true", the link goes to the inline page without CommentHTML. Otherwise it
    /// goes to EReqCommtInfo.aspx with CommentHTML. Passing "" gives an empty sys_comment_id, which
    /// is how the add link is built.
    /// </summary>
    public string GetURL(object obj)
    {
        if (ViewState["inline"].ToString() == "true")
        {
            return "EReqCommtInfoInLine.aspx?inline=" + ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_request_id=" + ViewState["sys_request_id"];
        }
        return "EReqCommtInfo.aspx?inline=" + ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_request_id=" + ViewState["sys_request_id"] + "&CommentHTML=" + strCommentHtml;
    }
    /// <summary>
    /// Returns the user name when it is non-empty, and otherwise the end-user name.
    /// </summary>
    public string GetAuthor(object objUser, object objEUser)
    {
        string strUser = objUser.ToString();
        if (strUser != "")
        {
            return strUser;

        }
        else
        {
            return objEUser.ToString();
        }
    }
    /// <summary>
    /// Only "1" gives "Public"; any other value, including "0" or "", gives "Private".
    /// </summary>
    public string GetVisibleText(object obj)
    {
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
        else
        {
            return false;
        }
    }
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {

        ImageButton button = ((ImageButton)(sender));

        // CommandArgument carries the comment id. The list is rebound after deleting so the
        // removed comment disappears.
        String strID = button.CommandArgument ;
        RequestDA.DelComment(strID);
        UpdateList();
     
    }
    protected void hdgData_RowIslandsPopulated(object sender, Infragistics.Web.UI.GridControls.ContainerRowEventArgs e)
    { 
        // The grid row's DataItem is unwrapped to reach the bound DataRowView.
        System.Data.DataRowView drv = 
             (System.Data.DataRowView)((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)((Infragistics.Web.UI.Framework.CollectionUIObject)e.Row).DataItem).Item;
        string strCommentID = drv["sys_comment_id"].ToString();
        // Marks the comment read for the session user when the row's child rows are filled.
        RequestDA.SetCommentEUserRead(strCommentID, Session["User"].ToString());

    }
    string strCommentHtml = "";
    /// <summary>
    /// Starts from the "(Defalut)" class. A numeric template id replaces it with the template's
    /// class, and an existing request then replaces it again, so the request's class wins.
    /// </summary>
    private string GetCommentHtmlValueFromXML()
    {
        string strReqId = "";
        string strReqClassId = "(Defalut)";
        string strLinkType = "";
        string strcommenthtmleditor = "";
        strReqId = ViewState["sys_request_id"].ToString();
        strReqClassId = ViewState["reqclass"].ToString();
        string strtemplateid = ViewState["templateid"].ToString();
        if (LayUtil.IsNumeric(strtemplateid))
        {
            DataSet dsrtpinfo = LibReqTemplateDA.GetTemplateInfoById(strtemplateid);
            if (dsrtpinfo != null && dsrtpinfo.Tables.Count > 0 && dsrtpinfo.Tables[0].Rows.Count > 0)
            {
                strReqClassId = dsrtpinfo.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
            }
        }
        // Keys are open status ids. Only whether a key is present is tested.
        Hashtable htOpenReqStatus = new Hashtable();
        DataSet dsOpenReqStatus = RequestDA.GetOpenStatus();
        if (dsOpenReqStatus != null && dsOpenReqStatus.Tables.Count > 0)
        {
            foreach (DataRow dr in dsOpenReqStatus.Tables[0].Rows)
            {
                htOpenReqStatus.Add(dr["sys_status_ID"].ToString(), "true");
            }
        }
        if (strReqId != "")
        {
            DataSet dsreq = RequestDA.GetReqById(strReqId);
            if (dsreq != null && dsreq.Tables.Count > 0 && dsreq.Tables[0].Rows.Count > 0)
            {
                strReqClassId = dsreq.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
            }
            // The link type is taken only if the request's status is open or applockuserclose is
            // not "true"; otherwise it stays "".
            if (dsreq != null && dsreq.Tables.Count > 0 && dsreq.Tables[0].Rows.Count > 0 && (htOpenReqStatus[dsreq.Tables[0].Rows[0]["sys_requeststatus"].ToString()] != null || (Application["applockuserclose"].ToString() != "true")))
            {
                strLinkType = dsreq.Tables[0].Rows[0]["sys_requestlinktype"].ToString();
            }
        }
        // A parent request id always selects the spawn form ("1"), whatever the request row says.
        if (ViewState["sys_requestparent_id"] != null && ViewState["sys_requestparent_id"].ToString() != "")
        {
            strLinkType = "1";
        }
        string strxmlformdefine = "";
        if (strLinkType == "1")
        {
            // For spawn, a user-specific form is used first, then the class's spawn form XML.
            if (FormDesignerDA.ExistUserSpawnReqForm(Session["User"].ToString(), strReqClassId)) //check if exist user specific form
            {
                DataSet dsuserform = FormDesignerDA.GetUserSpawnReqForm(Session["User"].ToString(), strReqClassId);
                strxmlformdefine = dsuserform.Tables[0].Rows[0]["formxml"].ToString();

            }
            else
            {
                DataSet dsForm = LibReqClassDA.GetReqClassAllInfo(strReqClassId);
                if (dsForm != null && dsForm.Tables.Count > 0 && dsForm.Tables[0].Rows.Count > 0)
                {
                    strxmlformdefine = dsForm.Tables[0].Rows[0]["sys_requestclass_xmlenduserformspawn"].ToString();
                }
            }
        }
        else if (FormDesignerDA.ExistUserReqForm(Session["User"].ToString(), strReqClassId)) //check if exist user specific form
            {
                DataSet dsuserform = FormDesignerDA.GetUserReqForm(Session["User"].ToString(), strReqClassId);
                strxmlformdefine = dsuserform.Tables[0].Rows[0]["formxml"].ToString();

            }
            else
            {
                DataSet dsForm = LibReqClassDA.GetReqClassAllInfo(strReqClassId);
                if (dsForm != null && dsForm.Tables.Count > 0 && dsForm.Tables[0].Rows.Count > 0)
                {
                    strxmlformdefine = dsForm.Tables[0].Rows[0]["sys_requestclass_xmlenduserform"].ToString();
                }
            }
        // With no form definition, the method returns "".
        if (strxmlformdefine != "")
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(strxmlformdefine);
            // Only top-level children are scanned. If several are named sys_button7, the last one
            // wins.
            foreach (XmlElement node in xmlDoc.DocumentElement.ChildNodes)
            {
                if (node.Name == "sys_button7")
                {
                    strcommenthtmleditor = LayUtil.GetAttribute(node, "commenthtmleditor");
                }
            }
        }
        return strcommenthtmleditor;
    }
}
