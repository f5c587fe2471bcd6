/*
 * Exports one request record, whose id arrives in the session, as a single row into a table in an
 * external SQL Server database, following a stored field mapping. On first load the id is checked
 * and the request is read. The request is then either exported at once or, if it is already
 * flagged as exported, held behind a confirmation dialog whose button runs the same export
 * routine. The export builds a parameterized INSERT from the mapping rows, with bracket-quoted
 * table and column names, and runs it over a connection string built from application settings.
 * Only after the insert succeeds is the request marked as exported locally.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Web;
using System.Web.UI;

public partial class UtlExportReqDB : System.Web.UI.Page
{
  protected void Page_Load(Object sender, EventArgs e)
  {
    LayUtil.CheckLoginAdmin(Session, Response);

    if (!IsPostBack)
    {
      // The id is copied into ViewState because the confirmation postback reads it from there, not
      // from the session.
      ViewState["sys_request_id"] = Session["requestexportid"].ToString();
      // The dialog starts hidden; only the already-exported branch of ExportRequestExternalDB
      // makes it visible.
      dialogRepeatConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
      string strReqId = ViewState["sys_request_id"].ToString();
      // An empty or non-numeric id stops the page before any database access, and the label names
      // the record with the configured request term.
      if (strReqId == "")
      {
        lbResMsg.Text = Application["apprequestterm"] + " id is empty.";
        return;
      }
      if (!LayUtil.IsNumeric(strReqId))
      {
        lbResMsg.Text = Application["apprequestterm"] + " id is not correct.";
        return;
      }
      // An empty result means the confirmation dialog was opened, which leaves the result label
      // blank.
      string strInfo = ExportRequestExternalDB(strReqId);
      lbResMsg.Text = strInfo;
      LayUtil.SetFont(this.form1, Application);
    }

  }

  // =========================================================================== 
  private string ExportRequestExternalDB(string strReqId)
  {
    // Returns a status text rather than throwing: a null dataset or one with no tables is reported
    // as an internal error, and zero rows as a missing request.
    DataSet ds;
    ds = RequestDA.GetReqById(strReqId);
    if (ds == null || ds.Tables.Count <= 0)
    {
      return "LSD database internal error. Please check log file.";
    }
    if (ds.Tables[0].Rows.Count <= 0)
    {
      return "The " + Application["apprequestterm"] + " doesn't exist." ;
    }
    DataRow drReq = ds.Tables[0].Rows[0];

    // check whether request has been exported
    if (drReq["sys_exported"].ToString() == "true")  {
      // Only a stored flag whose text is exactly "true" leads here; any other value exports
      // immediately.
      lbMSG.Text = "This " + Application["apprequestterm"] +" has already been exported into the receiving database. Export may create duplicate entry. Please confirm.";
      dialogRepeatConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal ;
      return "";
    }

    return ExportRequest(strReqId, drReq);
  }

  // =========================================================================== 
  private string ExportRequest(string strReqId, DataRow drReq)
  {
    // Both the first export and the confirmed re-export end here; drReq must be the request row so
    // the mapped fields can be read from it.
    DataTable dt;
    dt = UtlDA.GetExportExternalDBMapping();
    if (dt == null)
    {
      return "LSD database internal error. Please check log file.";
    }
    if (dt.Rows.Count <= 0)
    {
      return "Please define field mapping first.";
    }
    // Each dot-separated part is quoted on its own, so "dbo.Export" becomes "[dbo].[Export]" and
    // the dot still separates schema and table.
    string strExtTable = GetExternalDBTable(Application).Trim();

    // parse schema
    string[] strTable = strExtTable.Split(new char[] { '.' });
    StringBuilder sbTable = new StringBuilder();
    bool blnFirst = true;
    foreach (string strItem in strTable)  {
      if (!blnFirst) {
        sbTable.Append(".");
      }  else {
        blnFirst = false;
      } 
      sbTable.Append(QuoteName(strItem));
    }
    string strTblName = "request";
    
    Hashtable htColType;
    Hashtable htColSize;

    // get request table and field info
    htColType = new Hashtable();
    htColSize = new Hashtable();
    // Local column types are collected only to decide which values are parsed as dates; if the
    // lookup returns nothing, every value is sent as text.
    DataSet ds = DataDesignDA.GetTblCol(strTblName);
    if (ds != null && ds.Tables.Count > 0) {
      foreach (DataRow dr in ds.Tables[0].Rows) {
        htColType[dr["ColName"].ToString()] = dr["ColType"].ToString();
        htColSize[dr["ColName"].ToString()] = dr["ColSize"].ToString();
      }
    }
    
    // prepare command    
    SqlCommand cmdSQL = new SqlCommand();
    cmdSQL.CommandText = "";
    cmdSQL.CommandType = CommandType.Text;
    StringBuilder sbSql = new StringBuilder();
    StringBuilder sbValue = new StringBuilder();
    // The column list and the VALUES list grow in step, so the nth mapped column always pairs with
    // the nth parameter.
    sbSql.Append("INSERT INTO " + sbTable.ToString() + "(");
    sbValue.Append(" VALUES(");
    blnFirst = true;
    foreach (DataRow dr in dt.Rows)  {
      if (!blnFirst) {
        sbSql.Append(",");
        sbValue.Append(",");
      } else {
        blnFirst = false;
      }
      string strExtField = dr["sys_external_field"].ToString();
      string strLSDField = dr["sys_lsd_field"].ToString();
      // Every mapping row adds exactly one parameter, so the names run @p0, @p1, @p2 in mapping
      // order.
      string strParam = "@p" + cmdSQL.Parameters.Count.ToString();
      sbSql.Append(QuoteName(strExtField));
      sbValue.Append(strParam);
      string strValue = "";
      try
      {
        // When the external field is "id" (in any case) and a procedure name setting is present,
        // the value comes from that procedure's @P_NEXT_ID output on the external database. In
        // every other case it is read from the request column named by sys_lsd_field.
        if (strExtField.ToLower() == "id" && SysDA.GetSettingValue("customizepmsiexportidspname", Application) != "") {
          string strIDSP = SysDA.GetSettingValue("customizepmsiexportidspname", Application);
          string strTableName = SysDA.GetSettingValue("customizepmsiexportidsptableparam", Application);

          SqlCommand cmdSelect = new SqlCommand();
          cmdSelect.CommandText = strIDSP;
          cmdSelect.CommandType = CommandType.StoredProcedure;

          SqlParameter pTable = new SqlParameter();
          pTable.ParameterName = "@P_TABLE_NAME";
          pTable.SqlDbType = SqlDbType.NVarChar;
          pTable.Size = 100;
          pTable.Direction = ParameterDirection.Input;
          pTable.Value = strTableName;
          cmdSelect.Parameters.Add(pTable);

          SqlParameter pNewID = new SqlParameter();
          pNewID.ParameterName = "@P_NEXT_ID";
          pNewID.SqlDbType = SqlDbType.Int;
          pNewID.Direction = ParameterDirection.Output;
          cmdSelect.Parameters.Add(pNewID);

          // If the procedure call fails, strValue stays empty and the id column is sent as NULL.
          if (RunSqlCmd(cmdSelect, GetExternalDBConnectionStr(Application))) {
            strValue = cmdSelect.Parameters["@P_NEXT_ID"].Value.ToString();
          }
        } else {
          strValue = drReq[strLSDField].ToString();
        }
      }
      catch (Exception eee) {
        // A failed read, for example a mapped column missing from the request row, is only logged;
        // the value stays empty, so the column goes out as NULL and the export continues.
        LayUtil.LogInfo(LayUtil.LogType.APPERR, "UtlExportReqDB::ExportRequest::" + eee.Source, 
          eee.Message + "\r\nField '" + dr["sys_lsd_field"].ToString() +
          "' doesn't exist in Request table\r\n" + eee.Data + "\r\n", DateTime.Now);
      }
      // Empty text becomes DBNull, a local DateTime column is parsed into a DateTime, and anything
      // else is passed as a string.
      if (strValue == "")
      {
        cmdSQL.Parameters.AddWithValue(strParam, System.DBNull.Value);
      }
      else if (htColType[strLSDField]!=null && htColType[strLSDField].ToString() == "DateTime") {
        cmdSQL.Parameters.AddWithValue(strParam, DateTime.Parse(strValue));
      } else {
        cmdSQL.Parameters.AddWithValue(strParam, strValue);
      }
    } // foreach datarow

    sbSql.Append(")");
    sbValue.Append(")");
    // With three mapping rows this yields "INSERT INTO [dbo].[T]([a],[b],[c])
    // VALUES(@p0,@p1,@p2)".
    cmdSQL.CommandText = sbSql.ToString() + sbValue.ToString();
    
    bool blnSuccess = RunSqlCmd(cmdSQL, GetExternalDBConnectionStr(Application));
    if (blnSuccess) {
      // The exported flag is set only after a successful insert; if setting it fails, the next run
      // shows no confirmation even though the row already exists externally.
      bool blnUpd = RequestDA.UpdReqExported(strReqId);
      if (blnUpd) {
        return "Data successfully exported.";
      } else {
        return "Data successfully exported but failed to update as exported.";
      }
    } else {
      return "Failed to insert into external database. Please check log file.";
    }
  }

  // =========================================================================== 
  private static string QuoteName(string strName)
  {
    // One outer bracket pair is stripped and its doubled "]]" undone, then the name is re-escaped.
    // An already quoted "[a]]b]" therefore stays "[a]]b]" instead of being wrapped twice, and a
    // bare "x]y" becomes "[x]]y]".
    if (strName.Length >= 2 && strName.StartsWith("[") && strName.EndsWith("]")) {
      strName = strName.Substring(1, strName.Length - 2).Replace("]]", "]");
    }
    return "[" + strName.Replace("]", "]]") + "]";
  }

  // =========================================================================== 
  protected void btnExport_Click(Object sender, ImageClickEventArgs e)
  {
    // Runs from the confirmation dialog. It re-reads the request from the id in ViewState and
    // skips the exported check, so the export proceeds. Read errors show in the dialog label,
    // while the export result goes to the page label.
    string strReqId = ViewState["sys_request_id"].ToString();
    DataSet ds;
    ds = RequestDA.GetReqById(strReqId);
    if (ds == null || ds.Tables.Count <= 0) {
      lbMSG.Text = "LSD database internal error. Please check log file.";
      return;
    }
    if (ds.Tables[0].Rows.Count <= 0) {
      lbMSG.Text = "The " + Application["apprequestterm"] + " doesn't exist.";
      return;
    }
    DataRow drReq = ds.Tables[0].Rows[0];
    lbResMsg.Text = ExportRequest(strReqId, drReq);
    dialogRepeatConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
  }

  // =========================================================================== 
  public string GetExternalDBConnectionStr(HttpApplicationState app)
  {
    // The server comes from appexportodbc and the catalog from appexportdb. A blank appexportdbuid
    // selects Windows integrated security; otherwise the user id and password settings are
    // appended.
    StringBuilder sb = new StringBuilder();
    sb.Append("Data Source=");
    sb.Append(app["appexportodbc"]);
    sb.Append(";Initial Catalog=");
    sb.Append(app["appexportdb"]);
    if (app["appexportdbuid"].ToString().Trim().Length == 0) {
      sb.Append(";integrated security=SSPI");
    } else {
      sb.Append(";uid=");
      sb.Append(app["appexportdbuid"]);
      sb.Append(";pwd=");
      sb.Append(app["appexportdbpwd"]);
    }
    return sb.ToString();
  }

  // =========================================================================== 
  public string GetExternalDBTable(HttpApplicationState app)
  {
    return app["appexportdbtable"].ToString();
  }

  // **************************************************************************** 
  public static bool RunSqlCmd(SqlCommand cmdSQL, string strConnectString)
  {
    // Each call opens its own connection and attaches it to the command, so a caller can read
    // output parameters after a true result. Any exception is logged with its stack trace and
    // command text and returned as false.
    try
    {
      using (SqlConnection conn = new SqlConnection(strConnectString))
      {
        cmdSQL.Connection = conn;
        conn.Open();
        cmdSQL.ExecuteNonQuery();
        conn.Close();
      }
    }
    catch (Exception eee) {
        LayUtil.LogInfo(LayUtil.LogType.APPERR, "UtlExportReqDB::RunSqlCmd::" + eee.Source,
          eee.Message + "\r\n" + eee.StackTrace + "\r\n" + eee.Data + 
          "\r\n" + cmdSQL.CommandText , DateTime.Now);
      return false;
    } // catch
    return true;
  }

} // public partial class UtlExportReqDB : System.Web.UI.Page
