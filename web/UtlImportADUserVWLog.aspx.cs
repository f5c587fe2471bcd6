/*
 * Shows an administrator the log files written for one directory import source and lets them be
 * deleted. On every request the export folder is scanned, and files whose names match that
 * source's prefix and expected length become rows of an in-memory table bound to the grid. A
 * delete button passes the file name and triggers a rescan.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class UtlImportADUserVWLog : System.Web.UI.Page
{
  public DataSet ds;

  protected void Page_Load(Object Sender, EventArgs E)
  {
    LayUtil.CheckLoginAdmin(Session, Response);

    // UpdateList runs before InitMyCtrl on every request, which is why PrepareData reads
    // sys_ldap_id from the query string itself.
    UpdateList();

    if (!IsPostBack)
    {
      InitMyCtrl();
    }
  } // Page_Load()

  // =========================================================================
  private void InitMyCtrl()
  {
    ViewState["sys_ldap_id"] = LayUtil.GetQueryString(Request, "sys_ldap_id");
    string strLDAPId = ViewState["sys_ldap_id"].ToString();
    ViewState["sys_ldap_name"] = LayUtil.GetQueryString(Request, "sys_ldap_name");
    // A non-numeric id ends the response; the source name shown in the title is HTML-encoded.
    if (!LayUtil.IsNumeric(strLDAPId))
    {
      Response.End();
      return;
    }
    lbTTL.Text = "Import " + Application["appuserterm"] + ": Logs for " + HttpUtility.HtmlEncode(Convert.ToString(ViewState["sys_ldap_name"]));
  }

  // =========================================================================
  private void UpdateList()
  {
    dg.ClearDataSource();
    ds = PrepareData();
    if (ds == null || ds.Tables.Count <= 0)
    {
      return;
    }
    dg.DataSource = ds;
    dg.DataBind();
    LayUtil.SetFont(this.form1, Application);
  }

  // ================================================================ 
  private DataSet PrepareData()
  {
    DataSet ds = new DataSet();
    // Both columns hold strings, so CreationTime is displayed as formatted text and not as a date
    // value.
    DataTable dt = new DataTable("FileList");
    DataColumn dc = new DataColumn();
    dc.DataType = System.Type.GetType("System.String");
    dc.ColumnName = "FileName";
    dc.AutoIncrement = false;
    dc.Caption = "FileName";
    dc.ReadOnly = true;
    dc.Unique = false;
    dt.Columns.Add(dc);

    dc = new DataColumn();
    dc.DataType = System.Type.GetType("System.String");
    dc.ColumnName = "CreationTime";
    dc.AutoIncrement = false;
    dc.Caption = "CreationTime";
    dc.ReadOnly = true;
    dc.Unique = false;
    dt.Columns.Add(dc);

    ds.Tables.Add(dt);

    DataRow dr;

    ViewState["sys_ldap_id"] = LayUtil.GetQueryString(Request, "sys_ldap_id");
    string strLDAPId = ViewState["sys_ldap_id"].ToString();
    string strPref = "AD_User" + strLDAPId;

    DirectoryInfo di = new DirectoryInfo(System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder));
    FileInfo[] fis = di.GetFiles();
    foreach (FileInfo fi in fis)
    {
      // A matching name has the prefix, then as many characters as the current tick count has
      // digits, then ".txt". For id 3 and an 18-digit tick count that makes 8 + 18 + 4 = 30
      // characters.
      if (fi.Name.StartsWith(strPref) && fi.Name.Length == strPref.Length + DateTime.Now.Ticks.ToString().Length + ".txt".Length)
      {
        dr = dt.NewRow();
        dr["FileName"] = fi.Name;
        dr["CreationTime"] = fi.CreationTime.ToString();
        dt.Rows.Add(dr);
      }
    }

    return ds;
  }

  // =========================================================================
  protected void btnDel_Click(Object Sender, ImageClickEventArgs E)
  {
    ImageButton img1 = (ImageButton)Sender;
    string strFn = img1.CommandArgument;
    
    string strDir = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder);
    // The button's CommandArgument is appended directly to the mapped folder path; the list is
    // rebuilt after the delete.
    File.Delete(strDir + strFn);
    UpdateList();
  }
} // public partial class UtlImportADUserVWLog : System.Web.UI.Page
