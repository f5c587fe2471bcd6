/*
 * Lists the files attached to the request named by the sys_request_id query value, and lets the
 * user upload or delete them. Page_Load checks the login, and on first load copies the query
 * values into ViewState and wires the add button's client script. On every request it then
 * rebuilds the grid from RequestDA through UpdateList. The nested RequestCell template renders
 * each grid cell as a link to GetAttachment.aspx that carries the file name and request id. The
 * upload and delete handlers filter the file name, apply role-based settings, change the stored
 * files through RequestDA and then rebuild the list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using System.IO;
using Infragistics.Web.UI.GridControls;

public partial class Analyst_ReqAttach : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);

        if (!IsPostBack)
        {
            // Query values are read only on first load and kept in ViewState, so postback handlers
            // use the same request id without reading the query string again.
            InitCtrl();
        }

        // Runs on postbacks too, so the grid's template columns and their RequestCell templates
        // exist on every request; the upload and delete handlers call it again after changing
        // files.
        UpdateList();
    }

    private void InitCtrl()
    {
        ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        ViewState["field"] = LayUtil.GetQueryString(Request, "field");
        ViewState["requeststatus"] = LayUtil.GetQueryString(Request, "requeststatus");
        // A non-numeric id ends the response before any control is set up; postbacks skip this
        // check and trust the id already in ViewState.
        if (!LayUtil.IsNumeric(ViewState["sys_request_id"].ToString()))
        {
            Response.End();
        }

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LayUtil.SetFont(this.form1, Application);
        
        string strAppLockEndUserClose = SysDA.GetSettingValue("applockenduserclose", Application);
        // For a Closed request, the add button calls CheckAllowed unless the applockenduserclose
        // setting is "false"; every other status always uses FileUp.
        if (ViewState["requeststatus"].ToString() == "Closed")
        {
            if (strAppLockEndUserClose == "false")
            {
                h2Add.Attributes.Add("onClick", "FileUp(this)");
            }
            else
            {
                h2Add.Attributes.Add("onClick", "CheckAllowed(this);");
            }
        }
        else
        {
            h2Add.Attributes.Add("onClick", "FileUp(this)");
        }
    }

    private void UpdateList()
    {
        dgAttach.ClearDataSource();
        string strId = ViewState["sys_request_id"].ToString();
        AddColumn(dgAttach, "AttachDate");
        AddColumn(dgAttach, "FileName");
        // End users lose the Delete column when appenduserattachdelete is "false"; if the column
        // is already gone, nothing is removed.
        if (Convert.ToString(Session["Role"]) == "enduser" && SysDA.GetSettingValue("appenduserattachdelete", Application) == "false")
        {
            TemplateDataField tp = (TemplateDataField)dgAttach.Columns["Delete"];
            if (tp != null)
            {
                dgAttach.Columns.Remove(tp);
            }
        }

        DataSet ds = RequestDA.GetReqAttachment(strId);
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    int iTimeAdjust = 0;
                    // UtcTimeset is a minute offset added to AttachDate; for example, "120" turns
                    // 10:00 into 12:00, while "+0" or an empty value leaves it unchanged.
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                        iTimeAdjust = Convert.ToInt32(Session["UtcTimeset"]);
                    DateTime dtTemp = (Convert.ToDateTime(dr["AttachDate"])).AddMinutes(iTimeAdjust);
                    // The shifted date is written back as text, using the session's strculture
                    // value as the format string.
                    dr["AttachDate"] = dtTemp.ToString(Session["strculture"].ToString());
                }
            }
        }

        dgAttach.DataSource = ds;
        dgAttach.DataBind();
    }

    private void AddColumn(Infragistics.Web.UI.GridControls.WebDataGrid dgResult, string strField)
    {
        // The column is created only when it is missing, but it always receives a fresh
        // RequestCell, so the template carries the current request id.
        TemplateDataField tp = ((TemplateDataField)dgResult.Columns[strField]);
        if (tp == null)
        {
            TemplateDataField tc = new TemplateDataField();
            tc.Key = strField;
            dgResult.Columns.Add(tc);
        }

        tp = ((TemplateDataField)dgResult.Columns[strField]);
        tp.ItemTemplate = new RequestCell(strField, ViewState["sys_request_id"].ToString(), this);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // The handler is attached in OnInit so that it is in place before the grid binds in
        // Page_Load.
        dgAttach.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }
    
    private void dg_InitializeRow(Object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }

    protected void btnUpload_Click(object sender, ImageClickEventArgs e)
    {
        string strOriFileName = fuMain.FileName;
        // Removes every character except letters, digits, hyphen and dot; for example, "my report
        // (v2).pdf" becomes "myreportv2.pdf". This cleaned name is used for the extension check,
        // the existence check and the save path.
        string strFileName = Regex.Replace(strOriFileName, "[^0-9a-zA-Z-.]+", "", RegexOptions.Compiled);
        string strFileExt = LayUtil.GetFileExt(strFileName).ToLower();
        // The extension is compared in lowercase after cleaning; a blocked type shows a message
        // and nothing is saved.
        if (strFileExt == "dll" || strFileExt == "hta" || strFileExt == "exe" || strFileExt == "vbs" || strFileExt == "asp" || strFileExt == "aspx" || strFileExt == "js"
            || strFileExt == "asa" || strFileExt == "asax" || strFileExt == "ascx" || strFileExt == "ashx" || strFileExt == "asmx" || strFileExt == "axd" || strFileExt == "cdx"
            || strFileExt == "cer" || strFileExt == "config" || strFileExt == "cshtml" || strFileExt == "master" || strFileExt == "rem" || strFileExt == "shtm" || strFileExt == "shtml"
            || strFileExt == "soap" || strFileExt == "stm" || strFileExt == "svc" || strFileExt == "vbhtml" || strFileExt == "xamlx")
        {
            lbMSG.Text = "You are not permitted to upload illegal file types.";
            return;
        }
        if (RequestDA.ReqFileExist(ViewState["sys_request_id"].ToString(), strFileName))
        {
            // If a file with the same name exists, end users may replace it only when
            // appenduserattachoverwrite is not "false"; other roles always replace it.
            if (Session["Role"].ToString() == "enduser" && Application["appenduserattachoverwrite"].ToString() == "false")
            {
                lbMSG.Text = "You are not permitted to overwrite attachments.";
                return;
            }
        }
        try
        {
            // Any exception while saving shows the failure message, and the list is rebuilt only
            // after a successful save.
            fuMain.SaveAs(RequestDA.GetReqFileFullPath(ViewState["sys_request_id"].ToString(), strFileName));
            dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            UpdateList();
        }
        catch
        {
            lbMSG.Text = "Failed to upload attachment.";
        }

    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string strFileName = textNameH.Text; ;
        // The name comes from a hidden text box; names with invalid file-name characters, "." or
        // "..", or an end user without delete rights only close the dialog and delete nothing.
        if (strFileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || strFileName == "." || strFileName == ".." || (Convert.ToString(Session["Role"]) == "enduser" && SysDA.GetSettingValue("appenduserattachdelete", Application) == "false"))
        {
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            return;
        }
        RequestDA.DelReqFile(ViewState["sys_request_id"].ToString(), strFileName);
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }

    private class RequestCell : ITemplate
    {
        string strField;
        string strReqId;
        Analyst_ReqAttach ParentPage;
        public RequestCell(string field, string reqid, Analyst_ReqAttach page)
        {
            strField = field;
            strReqId = reqid;
            ParentPage = page;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {
            string strAppAttachUrl = "";
            string strFileName = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["FileName"].ToString();

            // The link always targets the row's FileName, URL-encoded, while its text comes from
            // this template's own column, so the date cell also opens the file.
            strAppAttachUrl = "~/GetAttachment.aspx?fn=" + ParentPage.Server.UrlEncode(strFileName) + @"&sys_request_id=" + strReqId;
            HyperLink hl = new HyperLink();
            hl.NavigateUrl = strAppAttachUrl;
            hl.Text = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[strField].ToString();

            string strRawExt = LayUtil.GetFileExt(strFileName).ToLower();
            // These extensions open in a new window; any other file opens in the current one.
            if (strRawExt == "txt" || strRawExt == "doc" || strRawExt == "xls" || strRawExt == "pdf" || strRawExt == "htm" || strRawExt == "bmp" || strRawExt == "jpg" || strRawExt == "jpeg" || strRawExt == "gif" || strRawExt == "mht")
            {
                hl.Target = "_blank";
            }

            container.Controls.Add(hl);
        }
    }
}
