/*
 * Shows, uploads and deletes the attachments of one request whose id comes from the sys_request_id
 * query string. On the first load InitCtrl copies the query values into ViewState, where every
 * later handler reads them, and picks which client script the add link runs. UpdateList runs on
 * every request, including postbacks: it gives the AttachDate and FileName columns a RequestCell
 * template and rebinds the grid from RequestDA. btnUpload_Click and btnDel_Click change the files
 * through RequestDA, hide their dialogs and rebind, so the grid shows the result in the same
 * response.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.GridControls;
using ASP;


/// <summary>
/// Analyst_ReqAttach
/// </summary>
public class Analyst_ReqAttach : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    
    protected global::System.Web.UI.WebControls.Label lbTTL;
    
    protected global::System.Web.UI.WebControls.HyperLink h2Add;
    
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgAttach;
    
    protected global::System.Web.UI.WebControls.Label lbDelMSG;
    
    protected global::System.Web.UI.WebControls.ImageButton btnDel;
    
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    
    protected global::System.Web.UI.WebControls.Label Label1;
    
    protected global::System.Web.UI.WebControls.FileUpload fuMain;
    
    protected global::System.Web.UI.WebControls.Label lbMSG;
    
    protected global::System.Web.UI.WebControls.ImageButton btnUpload;
    
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    
    protected global::System.Web.UI.WebControls.TextBox textNameH;
    
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    protected void Page_Load(object sender, System.EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
        }
        // Runs after InitCtrl on the first load, so ViewState already holds the request id.
        // Templates assigned in code are not kept between requests, so the columns are
        // re-templated and the grid rebound every time.
        UpdateList();
    }

    private void InitCtrl()
    {
        this.ViewState["sys_request_id"] = LayUtil.GetQueryString(Request, "sys_request_id");
        this.ViewState["field"] = LayUtil.GetQueryString(Request, "field");
        this.ViewState["requeststatus"] = LayUtil.GetQueryString(Request, "requeststatus");
       
        // A non-numeric or missing id ends the response here, before any dialog, font or link is
        // set up.
        if (!LayUtil.IsNumeric(this.ViewState["sys_request_id"].ToString()))
        {
            Response.End();
        }
        this.dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LayUtil.SetFont(this.form1, Application);
        //-- add/upd function
        string strValue = SysDA.GetSettingValue("applockenduserclose", Application);
        // A closed request runs FileUp only when applockenduserclose is exactly "false"; any other
        // value, an empty one included, picks CheckAllowed. Open requests always get FileUp.
        if (this.ViewState["requeststatus"].ToString() == "Closed")
        {
            if (strValue == "false")
                this.h2Add.Attributes.Add("onClick", "FileUp(this)");
            else
                this.h2Add.Attributes.Add("onClick", "CheckAllowed(this);");
        }
        else
        {
            this.h2Add.Attributes.Add("onClick", "FileUp(this)");
        }

    }
    #region Update List
    private void UpdateList()
    {
        DataSet ds;

        this.dgAttach.ClearDataSource();
        string strRequestID = this.ViewState["sys_request_id"].ToString();
        //-- add column
        
        this.AddColumn(this.dgAttach, "AttachDate");
        this.AddColumn(this.dgAttach, "FileName");

        // End users lose the Delete column when appenduserattachdelete is "false". btnDel_Click
        // checks the same rule again before deleting anything.
        if ((Convert.ToString(Session["Role"]) == "enduser") && (SysDA.GetSettingValue("appenduserattachdelete", this.Application) == "false"))
        {
            TemplateDataField delCol = (TemplateDataField)this.dgAttach.Columns["Delete"];
            if (delCol != null)
                this.dgAttach.Columns.Remove(delCol);
        }
        
        ds = RequestDA.GetReqAttachment(strRequestID);

        if ((SysDA.GetSettingValue("applocaltime", this.Application) == "true"))
        {
            if ((ds != null) && (ds.Tables.Count > 0))
            {
                int UtcTimeset;
                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    UtcTimeset = 0;
                    // A UtcTimeset of "+0", an empty one or a missing one leaves the offset at 0.
                    // Otherwise it is taken as minutes, so "-300" turns 10:00 into 05:00.
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Convert.ToString(Session["UtcTimeset"]) != "" && Session["UtcTimeset"] != null)
                    {
                        UtcTimeset = Convert.ToInt32(Session["UtcTimeset"]);
                    }
                    DateTime time = Convert.ToDateTime(dr["AttachDate"]).AddMinutes(UtcTimeset);
                    // The shifted time is written back as text, formatted with the session's
                    // strculture value used as a format string.
                    dr["AttachDate"] = time.ToString(Session["strculture"].ToString());
                }
            }
        }

        this.dgAttach.DataSource = ds;
        this.dgAttach.DataBind();
    }
    
    /// <summary>
    /// Item template for both grid columns. Each cell becomes a link to GetAttachment.aspx for the
    /// row's file, with the column's own value as its text, so the date and the name link to the
    /// same file.
    /// </summary>
    private class RequestCell : System.Web.UI.ITemplate
    {
        private string strField;
        private string strReqId;
        private Analyst_ReqAttach ParentPage;

        public RequestCell(string field, string reqid, Analyst_ReqAttach page)
        {
            this.strField = field;
            this.strReqId = reqid;
            this.ParentPage = page;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // The file name is URL-encoded only for the query string. The request id is appended
            // as it is, read from ViewState after the numeric check in InitCtrl.
            string strFilename = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["FileName"].ToString();  //-- for file name, don't encode html

            HyperLink newHyper = new HyperLink();            
            newHyper.NavigateUrl = "~/GetAttachment.aspx?fn=" + this.ParentPage.Server.UrlEncode(strFilename)
                + "&sys_request_id=" + this.strReqId;
            newHyper.Text = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[this.strField].ToString();
                        
            string ext = LayUtil.GetFileExt(strFilename).ToLower();
            switch (ext)
            {
                case "txt":
                case "doc":
                case "xls":
                case "pdf":
                case "htm":
                case "bmp":
                case "jpg":
                case "jpeg":
                case "gif":
                case "mht":
                    // Only these extensions open in a new window; any other file opens in the
                    // current one.
                    newHyper.Target = "_blank";
                    break;
            }
            container.Controls.Add(newHyper);
        }
    }
    #endregion

    #region Grid
    private void AddColumn(Infragistics.Web.UI.GridControls.WebDataGrid dgResult, string strField)
    {
        // When the column already exists, only its template is replaced. Otherwise it is created
        // first with the field name as its key and then looked up again, so both paths share the
        // template assignment.
        TemplateDataField col = (TemplateDataField)dgResult.Columns[strField];
        if (col == null)
        {
            TemplateDataField newCol = new TemplateDataField();
            newCol.Key = strField;

            dgResult.Columns.Add(newCol);
        }

        //Build field           
        col = (TemplateDataField)dgResult.Columns[strField];
        col.ItemTemplate = new RequestCell(strField, this.ViewState["sys_request_id"].ToString(), this);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dgAttach.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    /// <summary>
    /// Every row the grid initializes reapplies the configured font to the whole form.
    /// </summary>
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }
    protected void btnUpload_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Everything but letters, digits, hyphens and dots is stripped before any check, so "my
        // report (1).pdf" is saved as "myreport1.pdf" and no slash or backslash remains.
        string strFilename = this.fuMain.FileName;

        //-- eliminate invalid chars in FileName
        strFilename = System.Text.RegularExpressions.Regex.Replace(strFilename, @"[^0-9a-zA-Z-.]+", "", System.Text.RegularExpressions.RegexOptions.Compiled);

        // The extension is lowercased, so "EXE" is refused like "exe". A refused file is never
        // saved.
        string ext = LayUtil.GetFileExt(strFilename).ToLower();
        if (ext == "dll" 
            || ext == "hta"
            || ext == "exe"
            || ext == "vbs"
            || ext == "asp"
            || ext == "aspx"
            || ext == "js"
            || ext == "ashx" || ext == "asmx" || ext == "asa" || ext == "cer" || ext == "cdx" || ext == "ascx"
            || ext == "master" || ext == "axd" || ext == "svc" || ext == "soap" || ext == "rem" || ext == "config"
            || ext == "cshtml" || ext == "vbhtml" || ext == "shtml" || ext == "shtm" || ext == "stm" || ext == "asax")
        {
            lbMSG.Text = "You are not permitted to upload illegal file types.";
            return;
        }
        // Overwriting is refused only when all three conditions hold: the file exists, the user is
        // an end user, and the appenduserattachoverwrite application value is "false". Other roles
        // may always overwrite.
        if (RequestDA.ReqFileExist(this.ViewState["sys_request_id"].ToString(), strFilename) //-- exist
            && Session["Role"].ToString() == "enduser"                                      //-- user
            && Application["appenduserattachoverwrite"].ToString() == "false" //-- setting no overwrite
            )
        {
            lbMSG.Text = "You are not permitted to overwrite attachments.";
            return;
        }
        // Any exception while building the path or saving leaves the upload dialog shown, with a
        // message, and the grid unchanged.
        try
        {
            this.fuMain.SaveAs(RequestDA.GetReqFileFullPath(this.ViewState["sys_request_id"].ToString(), strFilename));
            this.dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            this.UpdateList();
        }
        catch
        { //-- to trap 'path not found' error
            lbMSG.Text = "Failed to upload attachment.";
        }
    }
    #endregion

    protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // GetFileName drops any directory part of the posted name, so "..\x.txt" becomes "x.txt".
        // Empty names, "." and ".." are then refused, as are end users barred by
        // appenduserattachdelete.
        string deleteFileName = System.IO.Path.GetFileName(this.textNameH.Text);
        if (!string.IsNullOrEmpty(deleteFileName) && deleteFileName != "." && deleteFileName != ".."
            && !((Convert.ToString(Session["Role"]) == "enduser") && (SysDA.GetSettingValue("appenduserattachdelete", this.Application) == "false")))
        {
            RequestDA.DelReqFile(this.ViewState["sys_request_id"].ToString(), deleteFileName);
        }
        // The confirm dialog is hidden and the grid rebound even when nothing was deleted.
        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.UpdateList();
    }
    
    /// <summary>
    /// Gets the typed user profile.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    /// <summary>
    /// Gets the strongly typed application object. 
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
}
