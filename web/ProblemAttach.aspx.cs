/*
 * Lists, uploads and deletes the attachments of one problem. Which login check runs depends on
 * Session["EuserAttach"]. On the first load the page ends unless "apprpclevel" is "true" and the
 * query-string problem id is numeric, and that id is kept in ViewState for postbacks. UpdateList
 * binds ProblemDA.GetProblemAttachment through two template columns whose cells link to
 * GetAttachment.aspx, optionally moving the dates by a per-session minute offset. Upload cleans
 * the file name and rejects the listed extensions before saving, and delete removes the file named
 * in textNameH; both rebind the list afterwards.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;

public partial class ProblemAttach : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["EuserAttach"] == "ProbAttachment")
        {
            LayUtil.CheckLoginEUser(Session, Response);
        }
        else
        {
            LayUtil.CheckLoginUser(Session, Response);
        }
        if (!IsPostBack)
        {
            // The setting is checked only on the first load, and postbacks rely on the id already
            // held in ViewState.
            if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
            {
                Response.End();
                return;
            }
            InitCtrl();
        };
        // Runs on every load, so each postback rebuilds the columns and rebinds before any button
        // handler runs.
        UpdateList();
    }
    private void InitCtrl()
    {
        ViewState["sys_problem_id"] = LayUtil.GetQueryString(Request, "sys_problem_id");
        if (!LayUtil.IsNumeric(ViewState["sys_problem_id"].ToString()))
        {
            // Ends the response, so the id stored for later use has passed LayUtil.IsNumeric.
            Response.End();               
        }
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        dgAttach.ClearDataSource();

        string StrPid = ViewState["sys_problem_id"].ToString();
        if (StrPid == "")
        {
            return;
        }
    
        // AddColumn creates each column only once but reassigns its template on every call, which
        // repeat binds on postbacks rely on.
        AddColumn(dgAttach, "AttachDate");
        AddColumn(dgAttach, "FileName");

        DataSet ds;
        ds = ProblemDA.GetProblemAttachment(StrPid);
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")  //Use Local Time
        {
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dataRow in ds.Tables[0].Rows)
                {
                    int utc;
                    utc = 0;
                    // The offset is used only when it is set and not "+0". For example, "-300"
                    // moves 14:00 back to 09:00.
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                    {
                        utc = Convert.ToInt32(Session["UtcTimeset"]);
                    }
                
                    DateTime dtCol4Val = Convert.ToDateTime(dataRow["AttachDate"]).AddMinutes(utc);
                    // The date cell is replaced by text, with Session["strculture"] passed as the
                    // DateTime format string.
                    dataRow["AttachDate"] = dtCol4Val.ToString(Session["strculture"].ToString());
                }
            }
        }

        dgAttach.DataSource = ds;
        dgAttach.DataBind();
    }

    private void AddColumn(Infragistics.Web.UI.GridControls.WebDataGrid dgResult, string strField)
    {
        // A null lookup by key means the column does not exist yet, so it is created with that
        // key.
        if ((Infragistics.Web.UI.GridControls.TemplateDataField)dgResult.Columns[strField] == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField tdf1 = new Infragistics.Web.UI.GridControls.TemplateDataField();
            tdf1.Key = strField;
            dgResult.Columns.Add(tdf1);
        }

        // Each call builds a new RequestCell with the current problem id.
        TemplateDataField tdf = (Infragistics.Web.UI.GridControls.TemplateDataField)dgResult.Columns[strField];
        // Assign the templates
        tdf.ItemTemplate = new RequestCell(strField, ViewState["sys_problem_id"].ToString(), this);

    }

    /// <summary>
    /// Template that renders each grid cell as a link to the attachment. It keeps the page so it
    /// can call Server.UrlEncode.
    /// </summary>
    private class RequestCell: ITemplate
    {
        private string strField;
        private string strProblemId;
        private ProblemAttach ParentPage;

        public RequestCell(string field, string id, ProblemAttach page)
        {
            strField = field;
            strProblemId = id;
            ParentPage = page;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            string FN;
            // The link target always comes from FileName, so the AttachDate and FileName cells of
            // a row open the same file.
            FN = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["FileName"].ToString();
            System.Web.UI.WebControls.HyperLink newhl;
            newhl = new System.Web.UI.WebControls.HyperLink();
            // Only the file name is URL-encoded, and the problem id is appended as it was stored.
            newhl.NavigateUrl = "~/GetAttachment.aspx?fn=" + ParentPage.Server.UrlEncode(FN) + "&sys_problem_id=" + strProblemId;
            newhl.Text = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[strField].ToString();

            string ext = LayUtil.GetFileExt(FN).ToLower();

            // Open txt and doc files in a different window
            if (ext == "txt" || ext == "doc" || ext == "xls" || ext == "pdf" ||
                ext == "htm" || ext == "bmp" || ext == "jpg" || ext == "jpeg" ||
                ext == "gif" || ext == "mht")
            {
                // Only these extensions open in a new window; others open in the current one.
                newhl.Target = "_blank";
            }

            container.Controls.Add(newhl);
        }
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        this.dgAttach.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }
     private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    protected void btnUpload_Click(object sender, ImageClickEventArgs e)
    {
        // Strip illegal characters from file name
        string fn = System.Text.RegularExpressions.Regex.Replace(fuMain.FileName, @"[^0-9a-zA-Z-.]+", "", 
                    System.Text.RegularExpressions.RegexOptions.Compiled);
        
        // The extension is read after cleaning the name. For example, "my report.aspx" becomes
        // "myreport.aspx", which gives "aspx" and is rejected.
        string ext = LayUtil.GetFileExt(fn).ToLower();
        // The extension was lowercased, so "ASPX" is rejected just like "aspx".
        if (ext == "dll" || ext == "hta" || ext == "exe" || ext == "vbs" || ext == "asp" || ext == "aspx"
            || ext == "js"
            || ext == "ashx" || ext == "asmx" || ext == "asa" || ext == "cer" || ext == "cdx" || ext == "ascx"
            || ext == "master" || ext == "axd" || ext == "svc" || ext == "soap" || ext == "rem" || ext == "config"
            || ext == "cshtml" || ext == "vbhtml" || ext == "shtml" || ext == "shtm" || ext == "stm" || ext == "asax")
        {
            lbMSG.Text = "You are not permitted to upload illegal file types.";
            return;
        }
        
        try
        {
            // Any failure in building the path or saving lands in the catch, which shows a message
            // and leaves the list as it was.
            fuMain.SaveAs(ProblemDA.GetProblemFileFullPath(ViewState["sys_problem_id"].ToString(), fn));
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
        string strFileName;
        // The name to delete comes from the posted textNameH box, not from the grid.
        strFileName = textNameH.Text;
         
        ProblemDA.DelProblemFile(ViewState["sys_problem_id"].ToString(), strFileName);
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        // The list was bound in Page_Load before this handler ran, so it is bound again to drop
        // the deleted file.
        UpdateList();

    }
}
