/*
 * Lists the attachment files of one solution in a grid and lets users upload and delete them. The
 * solution id taken from the query string is kept in ViewState. On every request the grid columns
 * get a template that renders each cell as a link to the attachment download page. Uploads are
 * refused for blocked extensions, and, for end users under a setting, when they would overwrite a
 * file; deletion by end users is gated by its own setting. Every change is followed by a rebuild
 * of the list.
 */
using System;
using System.Data;
using System.IO;
using System.Web.UI;

public partial class UserSolutnAttach : System.Web.UI.Page
{
  /// <summary>
  /// Cell template that renders a data row as a hyperlink. It keeps the column key, the solution id
  /// and the page, whose Server object encodes the file name.
  /// </summary>
  private class RequestCell : System.Web.UI.ITemplate
  {
    private string strField;
    private string strReqId;
    private UserSolutnAttach ParentPage;

    public RequestCell(string field, string reqid, UserSolutnAttach page)
    {
      strField = field;
      strReqId = reqid;
      ParentPage = page;
    }

    public void InstantiateIn(System.Web.UI.Control container)
    {
      // The link target is always built from the FileName column, so the date column links to the
      // same file as the name column.
      string strFn = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["FileName"].ToString();

      System.Web.UI.WebControls.HyperLink lnk = new System.Web.UI.WebControls.HyperLink();
      // The file name is URL-encoded; the solution id is appended unencoded.
      lnk.NavigateUrl = "~/GetAttachment.aspx?fn=" + ParentPage.Server.UrlEncode(strFn) +
        "&sys_solution_id=" + strReqId;
      lnk.Text = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[strField].ToString();

      // open specified file types in new window
      string strExt = LayUtil.GetFileExt(strFn).ToLower();
      // Only these extensions open in a new browser window; all other files open in the current
      // one.
      if (strExt == "txt" || strExt == "doc" || strExt == "xls" || strExt == "pdf" ||
        strExt == "htm" || strExt == "bmp" || strExt == "jpg" || strExt == "jpeg" ||
        strExt == "gif" || strExt == "mht")
      {
        lnk.Target = "_blank";
      }
      container.Controls.Add(lnk);
    } // InstantiateIn()
  } // private class RequestCell : System.Web.UI.ITemplate

  protected void Page_Load(Object sender, EventArgs e)
  {
    LayUtil.CheckLogin(Session, Response);
    if (!IsPostBack)
    {
      InitCtrl();
    }

    // UpdateList runs on every request after the first-load setup, so the ViewState id exists
    // before it is read, and columns and data are rebuilt on each postback.
    UpdateList();

  } // Page_Load()

  // =========================================================================
  private void InitCtrl()
  {
    ViewState["sys_solution_id"] = LayUtil.GetQueryString(Request, "sys_solution_id");
    ViewState["field"] = LayUtil.GetQueryString(Request, "field");

    dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    LayUtil.SetFont(this.form1, Application);
  }

  // =========================================================================
  private void UpdateList()
  {
    dgAttach.ClearDataSource();

    string strReqId = ViewState["sys_solution_id"].ToString();

    AddColumn(dgAttach, "AttachDate");
    AddColumn(dgAttach, "FileName");

    // remote file delete
    if ((Session["Role"] as string) == "enduser" && SysDA.GetSettingValue("appenduserattachdelete", Application) == "false")
    {
      Infragistics.Web.UI.GridControls.TemplateDataField col = (Infragistics.Web.UI.GridControls.TemplateDataField)dgAttach.Columns["Delete"];
      if (col != null)
      {
        dgAttach.Columns.Remove(col);
      }
    }

    dgAttach.DataSource = SolutionDA.GetSolutionAttachment(strReqId);
    dgAttach.DataBind();
  } // UpdateList()

  // =========================================================================
  private void AddColumn(Infragistics.Web.UI.GridControls.WebDataGrid dgResult, string strField)
  {
    Infragistics.Web.UI.GridControls.TemplateDataField col =
      (Infragistics.Web.UI.GridControls.TemplateDataField)dgResult.Columns[strField];
    if (col == null)
    {
      Infragistics.Web.UI.GridControls.TemplateDataField colAdd =
        new Infragistics.Web.UI.GridControls.TemplateDataField();
      colAdd.Key = strField;
      dgResult.Columns.Add(colAdd);
    }
    col = (Infragistics.Web.UI.GridControls.TemplateDataField)dgResult.Columns[strField];
    col.ItemTemplate = new RequestCell(strField, ViewState["sys_solution_id"].ToString(), this);
  }

  // =========================================================================
  protected override void OnInit(System.EventArgs e)
  {
    base.OnInit(e);
    this.dgAttach.InitializeRow +=
      new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
  }

  // =========================================================================
  private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
  {
    // Reapplies the configured fonts to the whole form each time a grid row is initialized.
    LayUtil.SetFont(this.form1, Application);
  }

  // =========================================================================
  protected void btnUpload_Click(object sender, ImageClickEventArgs e)
  {
    // Path.GetFileName keeps only the name part of the client-supplied file name, and an empty
    // name or a non-numeric solution id stops the upload.
    string strFn = Path.GetFileName(fuMain.FileName);
    string strSolId = ViewState["sys_solution_id"].ToString();
    if (strFn == "" || !LayUtil.IsNumeric(strSolId))
    {
      lbMSG.Text = "Failed to upload attachment.";
      return;
    }
    
    // Prevent upload from dangerous file types. 04-30-07
    string strExt = LayUtil.GetFileExt(strFn).ToLower();
    if ( strExt == "dll" || strExt == "hta" || strExt == "exe" || strExt == "vbs" || 
         strExt == "asp" || strExt == "aspx"|| strExt == "js"
         || strExt == "ashx" || strExt == "asmx" || strExt == "asa" || strExt == "cer" || strExt == "cdx" || strExt == "ascx"
         || strExt == "master" || strExt == "axd" || strExt == "svc" || strExt == "soap" || strExt == "rem" || strExt == "config"
         || strExt == "cshtml" || strExt == "vbhtml" || strExt == "shtml" || strExt == "shtm" || strExt == "stm" || strExt == "asax") {
      lbMSG.Text = "You are not permitted to upload illegal file types." ;
      return ;
    }
    
    // Overwriting is refused only when all three hold: the file already exists, the role is
    // enduser, and appenduserattachoverwrite is "false".
    if (SolutionDA.SolutionFileExist(strSolId, strFn) &&
      Session["Role"].ToString() == "enduser" && Application["appenduserattachoverwrite"].ToString() == "false")
    {
      lbMSG.Text = "You are not permitted to overwrite attachments.";
      return;
    }

    try
    {
      // SaveAs writes to the path returned by SolutionDA; any failure shows the generic upload
      // message and leaves the list as it was.
      fuMain.SaveAs(SolutionDA.GetSolutionFileFullPath(strSolId, strFn));
      dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
      UpdateList();
    }
    catch
    {
      lbMSG.Text = "Failed to upload attachment.";
    }
  } // protected void btnUpload_Click(object sender, ImageClickEventArgs e)

  // =========================================================================
  protected void btnDel_Click(object sender, ImageClickEventArgs e)
  {
    // The name comes from a hidden text box and is cut to its name part. Deletion is skipped
    // without a message when the name is empty, the id is non-numeric or end-user deletion is off,
    // but the dialog is still hidden and the list rebuilt.
    string strFn = Path.GetFileName(textNameH.Text);
    string strSolId = ViewState["sys_solution_id"].ToString();
    if (strFn != "" && LayUtil.IsNumeric(strSolId) &&
      !((Session["Role"] as string) == "enduser" && SysDA.GetSettingValue("appenduserattachdelete", Application) == "false"))
    {
      SolutionDA.DelSoluFile(strSolId, strFn);
    }
    dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    UpdateList();
  } // protected void btnDel_Click(object sender, ImageClickEventArgs e)

} // public partial class UserSolutnAttach : System.Web.UI.Page
