/*
 * Lists, uploads and deletes the attachment files of one change record, whose id comes from the
 * sys_change_id query string. On the first request the page ends unless the setting apprpclevel is
 * "true", and InitCtrl keeps the id in ViewState for later postbacks. UpdateList rebinds the grid
 * on every request, and each cell is drawn by RequestCell as a link to GetAttachment.aspx. The
 * upload and delete handlers change the files through ChangeDA and then call UpdateList again, so
 * the grid shows the result at once.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text.RegularExpressions;
using Infragistics.Web.UI.GridControls;

using System.Data.SqlClient;

public class ChangeAttach : System.Web.UI.Page
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lbTTL;
    protected Infragistics.Web.UI.GridControls.WebDataGrid dgAttach;
    protected System.Web.UI.WebControls.Label lbDelMSG;
    protected System.Web.UI.WebControls.ImageButton btnDel;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.FileUpload fuMain;
    protected System.Web.UI.WebControls.Label lbMSG;
    protected System.Web.UI.WebControls.ImageButton btnUpload;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    protected System.Web.UI.WebControls.TextBox textNameH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The session key AddChg decides which login check runs, so end-user pages that open this
        // one use the end-user check.
        if (Session["AddChg"] == "AddChgByEuser")
        {
            LayUtil.CheckLoginEUser(Session, Response);
        }
        else
        {
            LayUtil.CheckLogin(Session, Response);
        }
        // The setting check and InitCtrl run only on the first request; postbacks rely on the id
        // already held in ViewState.
        if (!IsPostBack)
        {
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }
        
            InitCtrl();
        }
        // The grid is rebuilt on every request, including postbacks, so the template columns exist
        // before the click handlers run.
        UpdateList();
    }

    private void InitCtrl()
    {
        // Every later method reads the id from ViewState rather than the query string.
        ViewState["sys_change_id"] = LayUtil.GetQueryString(Request, "sys_change_id");
        // A non-numeric id ends the response before any dialog or grid setup.
        if (!LayUtil.IsNumeric(ViewState["sys_change_id"].ToString()))
        {
            Response.End();
        }
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;
        LayUtil.SetFont(this.form1, Application);
    }

    private void UpdateList()
    {
        dgAttach.ClearDataSource();

        // An empty id leaves the grid cleared and without columns.
        string strChangeId = ViewState["sys_change_id"].ToString();
        if (strChangeId == "")
            return;

        // Columns are added before binding so each field has its template when rows are created.
        AddColumn(dgAttach, "AttachDate");
        AddColumn(dgAttach, "FileName");

        DataSet ds = ChangeDA.GetChangeAttachment(strChangeId);
        // Dates are shifted only when the setting applocaltime is "true" and the query returned a
        // table.
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // When the session key UtcTimeset holds anything other than "+0", empty or null,
                // it is parsed as whole minutes; for example "-300" moves 14:00 to 09:00. The
                // result is written back as a string using the format held in the session key
                // strculture.
                int intTimeZoneOffset = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                {
                    intTimeZoneOffset = Convert.ToInt32(Session["UtcTimeset"]);
                }
                DateTime localTime = Convert.ToDateTime(dr["AttachDate"]).AddMinutes(intTimeZoneOffset);
                dr["AttachDate"] = localTime.ToString(Session["strculture"].ToString());
            }
        }

        dgAttach.DataSource = ds;
        dgAttach.DataBind();


    }

    private void AddColumn(Infragistics.Web.UI.GridControls.WebDataGrid dgResult, String strField)
    {
        // An existing column is reused, so calling this on every request adds no duplicate; the
        // template is replaced each time with the current id.
        TemplateDataField field = (TemplateDataField)dgResult.Columns[strField];
        if (field == null)
        {
            TemplateDataField fieldItem = new TemplateDataField();
            fieldItem.Key = strField;
            dgResult.Columns.Add(fieldItem);
        }
        field = (TemplateDataField)dgResult.Columns[strField];
        field.ItemTemplate = new RequestCell(strField, ViewState["sys_change_id"].ToString(), this);
    }

    /// <summary>
    /// Item template that renders a grid cell as a hyperlink to the attachment.
    /// </summary>
    private class RequestCell : ITemplate
    {
        private string strField;
        private string strChangeId;
        private ChangeAttach ParentPage;

        public RequestCell(string field, string id, ChangeAttach page)
        {
            strField = field;
            strChangeId = id;
            ParentPage = page;
        }

        public void InstantiateIn(Control container)
        {

            // The file name always comes from the FileName field, so both columns link to the same
            // file and differ only in link text.
            string strFileName = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["FileName"].ToString();

            HyperLink link = new HyperLink();
            string strLink = "~/GetAttachment.aspx?fn=" + ParentPage.Server.UrlEncode(strFileName) + "&sys_change_id=" + strChangeId;
            link.NavigateUrl = strLink;
            link.Text = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[strField].ToString();

            // Only the listed extensions open in a new window; for example "report.PDF" gives
            // "pdf" and gets target _blank.
            string ext = LayUtil.GetFileExt(strFileName).ToLower();
            if (ext == "txt" || ext == "doc" || ext == "xls" || ext == "pdf" || ext == "htm"
                || ext == "bmp" || ext == "jpg" || ext == "jpeg" || ext == "gif" || ext == "mht")
            {
                link.Target = "_blank";
            }

            container.Controls.Add(link);

        }
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // The row handler is attached in OnInit so it is in place before Page_Load binds the grid.
        this.dgAttach.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }

    protected void btnUpload_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Runs of characters outside the pattern's allowed set are dropped, so "my file(1).exe"
        // becomes "myfile1.exe" and its extension is then checked.
        string strFileName = Regex.Replace(fuMain.FileName, "[^0-9a-zA-Z-.]+", "", RegexOptions.Compiled);
        // A null extension becomes empty, and lowercasing makes "EXE" match "exe".
        string strExt = (LayUtil.GetFileExt(strFileName) ?? "").ToLower();
        if (strExt == "dll" || strExt == "hta" || strExt == "exe" || strExt == "vbs" || strExt == "asp" || strExt == "aspx" || strExt == "js"
            || strExt == "asa" || strExt == "asax" || strExt == "ascx" || strExt == "ashx" || strExt == "asmx" || strExt == "axd"
            || strExt == "cer" || strExt == "config" || strExt == "cshtml" || strExt == "vbhtml" || strExt == "svc" || strExt == "soap"
            || strExt == "rem" || strExt == "xamlx" || strExt == "shtml" || strExt == "shtm" || strExt == "stm"
            || strExt == "cdx" || strExt == "master")
        {
            lbMSG.Text = @"You are not permitted to upload illegal file types.";
            return;
        }
        try
        {
            // The target path is built from the change id and the cleaned name; any exception only
            // shows the failure message.
            fuMain.SaveAs(ChangeDA.GetChangeFileFullPath(ViewState["sys_change_id"].ToString(), strFileName));
            dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;
            UpdateList();
        }
        catch
        {
            lbMSG.Text = @"Failed to upload attachment.";
        }
    }

    protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // The name to delete is whatever was posted in the textNameH box.
        string strFN = textNameH.Text;
        // A name that fails the check is skipped, but the dialog still closes and the list is
        // refreshed.
        if (IsPlainFileName(strFN))
        {
            ChangeDA.DelChangeFile(ViewState["sys_change_id"].ToString(), strFN);
        }
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;

        UpdateList();
    }

    /// <summary>
    /// Rejects null or empty names, "." and "..", and names containing any invalid file-name
    /// character, which include the directory separator, so a name cannot point outside the
    /// change's folder.
    /// </summary>
    private static bool IsPlainFileName(string strName)
    {
        return !string.IsNullOrEmpty(strName)
            && strName != "." && strName != ".."
            && strName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
    }

  


}
