/*
 * Lists the attachments of one solution in a grid and lets the user upload or delete them.
 * Page_Load checks the login, and on the first load it stores the numeric solution id and the
 * field from the query string in ViewState. It then rebuilds the grid through UpdateList on every
 * request. UpdateList adds template columns whose cells are built by RequestCell, which turns each
 * row into a link to GetAttachment.aspx, and for end users it can drop the Delete column. The
 * upload and delete handlers act on the files kept under the ViewState id, then call UpdateList
 * again so the grid shows the change.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class UserSolutnAttach : System.Web.UI.Page
{
    /// <summary>
    /// Builds one grid cell as a hyperlink. The link always points at the row's FileName, while the
    /// shown text comes from this column's own field, so the AttachDate cell also links to the
    /// file.
    /// </summary>
    private class RequestCell : ITemplate
    {
        private string strField;
        private string strReqId;
        /// <summary>
        /// Used only for Server.UrlEncode when the link is built.
        /// </summary>
        private UserSolutnAttach ParentPage;
        public RequestCell(string field, string reqid, UserSolutnAttach page)
        {
            strField = field;
            strReqId = reqid;
            ParentPage = page;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // The container's data item is a DataRowView from the attachment data source, and
            // FileName is read from it whichever column this cell belongs to.
            string strFn = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["FileName"].ToString();

            HyperLink hlLink = new HyperLink();
            // The file name is URL-encoded so that spaces and ampersands survive in the query
            // string; the solution id is appended as stored, since InitCtrl has already required
            // it to be numeric.
            hlLink.NavigateUrl = "~/GetAttachment.aspx?fn=" + ParentPage.Server.UrlEncode(strFn) + "&sys_solution_id=" + strReqId;
            hlLink.Text = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[strField].ToString();

            // The extension is lower-cased before the comparison, so REPORT.PDF gives pdf and
            // opens in a new browser window; any type not listed keeps the default target.
            string strExt = LayUtil.GetFileExt(strFn).ToLower();
            if (strExt == "txt" ||  strExt == "doc" ||  strExt == "xls" ||  strExt == "pdf" ||  strExt == "htm" ||
                strExt == "bmp" ||  strExt == "jpg" ||  strExt == "jpeg" ||  strExt == "gif" ||  strExt == "mht")
                hlLink.Target = "_blank";

            container.Controls.Add(hlLink);
        }
    }

    protected void  Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);
        if (!IsPostBack)
        {
            this.InitCtrl();
        }
        // Runs on postbacks too, so the columns and data are rebuilt on each request before
        // handlers such as btnUpload_Click run and rebind again.
        this.UpdateList();
    }
    private void InitCtrl()
    {
        ViewState["sys_solution_id"] = LayUtil.GetQueryString(Request, "sys_solution_id");
        // A missing or non-numeric id ends the response before any control is set up, so later
        // code can rely on ViewState holding a numeric id.
        if (!LayUtil.IsNumeric(ViewState["sys_solution_id"].ToString()))
            Response.End();
        ViewState["field"] = LayUtil.GetQueryString(Request, "field");

        // Both dialogs start hidden, and the handlers hide them again after a successful action.
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

	private void UpdateList()
	{
        // Cleared first so that the DataBind below works on a fresh source each time the list is
        // refreshed.
        dgAttach.ClearDataSource();

        string strReqId = ViewState["sys_solution_id"].ToString();

        this.AddColumn(dgAttach, "AttachDate");
        this.AddColumn(dgAttach, "FileName");

        if (Session["Role"] == "enduser")
        {
            if (SysDA.GetSettingValue("appenduserattachdelete", Application) == "false")
            {
                // When the setting forbids end-user deletes, the Delete template column is removed
                // if present, so no delete control is rendered.
                Infragistics.Web.UI.GridControls.TemplateDataField tfDel = (Infragistics.Web.UI.GridControls.TemplateDataField)dgAttach.Columns["Delete"];
                if (tfDel != null)
                    dgAttach.Columns.Remove(tfDel);
            }
        }
		
        dgAttach.DataSource = SolutionDA.GetSolutionAttachment(strReqId);
        dgAttach.DataBind();
	}

    private void AddColumn(Infragistics.Web.UI.GridControls.WebDataGrid dgResult, string strField)
    {
        // Reuses an existing template column with the same key or adds a new one, then always
        // assigns a fresh RequestCell template, so calling this on every request does not
        // duplicate columns.
        Infragistics.Web.UI.GridControls.TemplateDataField tf = (Infragistics.Web.UI.GridControls.TemplateDataField)dgResult.Columns[strField];
        if (tf == null)
        {
            tf = new Infragistics.Web.UI.GridControls.TemplateDataField();
            tf.Key = strField;
            dgResult.Columns.Add(tf);
        }
        tf = (Infragistics.Web.UI.GridControls.TemplateDataField)dgResult.Columns[strField];
        tf.ItemTemplate = new RequestCell(strField, ViewState["sys_solution_id"].ToString(), this);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dgAttach.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);

    }
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    protected void btnUpload_Click(object sender, ImageClickEventArgs e)
    {
        // GetFileName strips any directory part sent by the client, so only the bare name is used
        // to build the storage path.
        string physicalFileName = System.IO.Path.GetFileName(fuMain.FileName);
        string ext = LayUtil.GetFileExt(physicalFileName);
        // The null check guards the ToLower call; a null extension matches none of the blocked
        // names below, so the upload goes on.
        if (ext != null)
            ext = ext.ToLower();
        // Rejects executable files and server-side script or configuration extensions before
        // anything is written.
        if (ext == "dll" || ext == "hta" || ext == "exe" || ext == "vbs" || ext == "asp" || ext == "aspx" || ext == "js"
            || ext == "asa" || ext == "asax" || ext == "ascx" || ext == "ashx" || ext == "asmx" || ext == "axd" || ext == "cdx"
            || ext == "cer" || ext == "config" || ext == "cshtml" || ext == "master" || ext == "rem" || ext == "shtm" || ext == "shtml"
            || ext == "soap" || ext == "stm" || ext == "svc" || ext == "vbhtml" || ext == "xamlx")
        {
            lbMSG.Text = "You are not permitted to upload illegal file types.";
            return;
        }

        // SaveAs would replace an existing file of the same name; only end users are stopped, and
        // only when the overwrite setting is false.
        if (SolutionDA.SolutionFileExist(ViewState["sys_solution_id"].ToString(), physicalFileName))
        {
            if (Session["Role"].ToString() == "enduser" && Application["appenduserattachoverwrite"].ToString() == "false")
            {
                lbMSG.Text = "You are not permitted to overwrite attachments.";
                return;
            }
        }

        try
        {
            // The grid is refreshed only after a successful save; any failure in saving or
            // refreshing goes to the catch and shows a generic message.
            fuMain.SaveAs(SolutionDA.GetSolutionFileFullPath(ViewState["sys_solution_id"].ToString(), physicalFileName));
            dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            this.UpdateList();
        }
        catch
        {
            lbMSG.Text = "Failed to upload attachment.";
        }
    }

    protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Applies the end-user delete rule again on the server, since hiding the Delete column
        // does not stop a delete that is posted anyway.
        if (Session["Role"] != null && Session["Role"].ToString() == "enduser" && SysDA.GetSettingValue("appenduserattachdelete", Application) == "false")
            return;
        // textNameH holds the name of the file chosen for deletion, and GetFileName keeps only its
        // last path segment before it goes to DelSoluFile.
        string strFileName = System.IO.Path.GetFileName(textNameH.Text);
        SolutionDA.DelSoluFile(ViewState["sys_solution_id"].ToString(), strFileName);

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.UpdateList();
    }
}
