/*
 * Exports one request row, identified by an id taken from the session, into a table of an external
 * SQL Server database whose server, catalog, login and table name come from application state. On
 * first load, Page_Load checks the id, and ExportRequestExternalDB loads the row. If the row is
 * not flagged as exported, it runs ExportRequest at once; otherwise it opens a confirmation dialog
 * and leaves the result message empty. btnExport_Click reloads the row using the id kept in view
 * state and calls ExportRequest without the exported check. ExportRequest builds a parameterized
 * INSERT from the field mapping table, runs it through RunSqlCmd and then flags the request as
 * exported.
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
using System.Text;
using System.Data.SqlClient;

public class UtlExportReqDB : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label lbResMsg;
    protected Label lbMSG;
    protected ImageButton btnExport;
    /// <summary>
    /// Hidden on first load and after btnExport_Click; shown only when the request is already
    /// flagged as exported.
    /// </summary>
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogRepeatConfirm;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if ( !IsPostBack )
        {
            // The session id is copied into view state so that btnExport_Click can still read it
            // on postback.
            ViewState["sys_request_id"] = Session["requestexportid"].ToString();

            dialogRepeatConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

            string strReqId = ViewState["sys_request_id"].ToString();
            // Empty and non-numeric ids stop here with a message, so ExportRequestExternalDB only
            // receives ids that LayUtil.IsNumeric accepts.
            if ( strReqId == "" )
            {
                lbResMsg.Text = Application["apprequestterm"] + " id is empty.";
            }
            else if ( !LayUtil.IsNumeric(strReqId) )
            {
                lbResMsg.Text = Application["apprequestterm"] + " id is not correct.";
            }
            else
            {
                string strRes = ExportRequestExternalDB(strReqId);

                lbResMsg.Text = strRes;

                LayUtil.SetFont(form1, Application);
            }


        }
    }

    /// <summary>
    /// Returns the status text for lbResMsg, or an empty string when the export waits for
    /// confirmation in the dialog.
    /// </summary>
    private string ExportRequestExternalDB(string strReqId)
    {
        DataSet ds = RequestDA.GetReqById(strReqId);
        if ( ds == null || ds.Tables.Count <= 0 )
        {
            return "LSD database internal error. Please check log file.";
        }
        if ( ds.Tables[0].Rows.Count <= 0 )
        {
            return "The " + Application["apprequestterm"] + " doesn't exist.";
        }

        DataRow drReq = ds.Tables[0].Rows[0];
        
        // check whether have been exported and confirmed
        if ( drReq["sys_exported"].ToString() == "true" )
        {
            // Instead of exporting, the warning goes into the dialog's label and the dialog is
            // shown; returning "" leaves lbResMsg blank.
            lbMSG.Text = "This " + Application["apprequestterm"] + " has already been exported into the receiving database. Export may create duplicate entry. Please confirm.";
            dialogRepeatConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            return "";
        }
        
        return ExportRequest(strReqId, drReq);
    }

    private string ExportRequest(string strReqId, DataRow drReq)
    {
        DataTable dtMapping = UtlDA.GetExportExternalDBMapping();
        if ( dtMapping == null )
        {
            return "LSD database internal error. Please check log file.";
        }
        if ( dtMapping.Rows.Count <= 0 )
        {
            return "Please define field mapping first.";
        }

        // The table name is split on '.' so that each part is bracketed separately. Parts already
        // wrapped in brackets are kept as they are, and in other parts ']' is doubled. For
        // example, "dbo.My]Tbl" becomes "[dbo].[My]]Tbl]".
        string strTableName = GetExternalDBTable(Application).Trim();
        string[] strArrayTxt = (strTableName).Split('.');
        StringBuilder strTableNameEscape = new StringBuilder();
        bool blnFirst = true;
        foreach ( string strWord in strArrayTxt )
        {
            if ( blnFirst )
            {
                blnFirst = false;
            }
            else
            {
                strTableNameEscape.Append(".");
            }
            if ( strWord.StartsWith("[") && strWord.EndsWith("]") )
                strTableNameEscape.Append(strWord);
            else
            {
                strTableNameEscape.Append("[");
                strTableNameEscape.Append(strWord.Replace("]", "]]"));
                strTableNameEscape.Append("]");
            }
        }
        // strTableNameEscape is the table name escape quoted,
        // now we need to use it to insert into the external table.

        // get field's data type
        string strTblName = "request";
        // Maps request column names to their types, used only to decide DateTime conversion below.
        // If the lookup returns nothing, the tables stay empty and every value is passed as a
        // string.
        Hashtable htTblColType = new Hashtable();
        Hashtable htTblColSize = new Hashtable();
        DataSet ds = DataDesignDA.GetTblCol(strTblName);
        if ( ds != null && ds.Tables.Count > 0 )
        {
            foreach ( DataRow dr in ds.Tables[0].Rows )
            {
                htTblColType[dr["ColName"].ToString()] = dr["ColType"].ToString();
                htTblColSize[dr["ColName"].ToString()] = dr["ColSize"].ToString();
            }
        }

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;

        StringBuilder strCmdInsert = new StringBuilder();
        StringBuilder strCmdValues = new StringBuilder();
        strCmdInsert.Append("INSERT INTO " + strTableNameEscape.ToString() + "(");
        strCmdValues.Append(" VALUES(");
        blnFirst = true;
        // Parameter names follow the mapping order. For example, two mappings a and b give "INSERT
        // INTO [t]([a],[b]) VALUES(@P0,@P1)".
        int nParam = 0;
        foreach ( DataRow dr in dtMapping.Rows )
        {
            if ( blnFirst )
            {
                blnFirst = false;
            }
            else
            {
                strCmdInsert.Append(",");
                strCmdValues.Append(",");
            }

            string strExternalField = dr["sys_external_field"].ToString();
            string strLsdField = dr["sys_lsd_field"].ToString();
            string strParamName = "@P" + nParam;
            nParam++;
            // Column names get the same bracket rule as the table name parts.
            if ( strExternalField.StartsWith("[") && strExternalField.EndsWith("]") )
                strCmdInsert.Append(strExternalField);
            else
                strCmdInsert.Append("[" + strExternalField.Replace("]", "]]") + "]");
            strCmdValues.Append(strParamName);

            // handle customizePMSI export ID
            string strExportValue = "";
            try
            {
                // For an external column named id (any case), when the stored procedure setting is
                // non-empty, the value comes from that procedure on the external database, and the
                // mapped request field is ignored.
                if ( strExternalField.ToLower() == "id" 
                    && SysDA.GetSettingValue("customizepmsiexportidspname",Application) != "" )
                {
                    string strSpName = SysDA.GetSettingValue("customizepmsiexportidspname", Application);
                    string strSpTable = SysDA.GetSettingValue("customizepmsiexportidsptableparam", Application);
                    SqlCommand cmdGetId = new SqlCommand();
                    cmdGetId.CommandText = strSpName;
                    cmdGetId.CommandType = CommandType.StoredProcedure;
                    SqlParameter prmGetId;
                    prmGetId = new SqlParameter();
                    prmGetId.ParameterName = "@P_TABLE_NAME";
                    prmGetId.SqlDbType = SqlDbType.NVarChar;
                    prmGetId.Size = 100;
                    prmGetId.Direction = ParameterDirection.Input;
                    prmGetId.Value = strSpTable;
                    cmdGetId.Parameters.Add(prmGetId);

                    prmGetId = new SqlParameter();
                    prmGetId.ParameterName = "@P_NEXT_ID";
                    prmGetId.SqlDbType = SqlDbType.Int;
                    prmGetId.Direction = ParameterDirection.Output;
                    cmdGetId.Parameters.Add(prmGetId);

                    // If the procedure call fails, strExportValue stays "" and the id column is
                    // inserted as NULL.
                    if ( RunSqlCmd(cmdGetId, GetExternalDBConnectionStr(Application)) )
                    {
                        strExportValue = cmdGetId.Parameters["@P_NEXT_ID"].Value.ToString();
                    }
                }
                else
                {
                    strExportValue = drReq[strLsdField].ToString();
                }
            }
            catch ( Exception exGetVal )
            {
                LayUtil.LogInfo(LayUtil.LogType.DB_ERROR, "UtlExportReqDB::ExportRequest::" + exGetVal.Source,
                    exGetVal.Message + "\r\nField '" + dr["sys_lsd_field"].ToString()
                    + "' doesn't exist in Request table" + "\r\n" + exGetVal.Data 
                    + "\r\n", DateTime.Now);
            }

            // Empty text and failed lookups are both sent as DBNull, so the external column
            // receives NULL, not an empty string.
            if ( strExportValue == "" )
            {
                cmd.Parameters.AddWithValue(strParamName, DBNull.Value);
            }
            else if ( htTblColType[strLsdField] != null &&
                htTblColType[strLsdField].ToString() == "DateTime" )
            {
                // Only request columns typed DateTime are converted, parsed with DateTime.Parse
                // under the current culture.
                cmd.Parameters.AddWithValue(strParamName, DateTime.Parse(strExportValue));
            }
            else
            {
                cmd.Parameters.AddWithValue(strParamName, strExportValue);
            }
        }

        strCmdInsert.Append(")");
        strCmdValues.Append(")");

        cmd.CommandText = strCmdInsert.ToString() + strCmdValues.ToString();

        // The request is flagged through UpdReqExported only after the insert succeeds, which
        // gives three possible result messages.
        bool blnRes = RunSqlCmd(cmd, GetExternalDBConnectionStr(Application));
        if ( blnRes )
        {
            if ( RequestDA.UpdReqExported(strReqId) )
            {
                return "Data successfully exported.";
            }
            else
            {
                return "Data successfully exported but failed to update as exported.";
            }
        }
        else
        {
            return "Failed to insert into external database. Please check log file.";
        }
    }

    protected void btnExport_Click(object sender, ImageClickEventArgs e)
    {
        // This relies on the id that Page_Load stored; it is not checked again here.
        string strReqId = ViewState["sys_request_id"].ToString();
        DataSet ds = RequestDA.GetReqById(strReqId);
        if ( ds == null || ds.Tables.Count <= 0 )
        {
            lbMSG.Text = "LSD database internal error. Please check log file.";
            return ;
        }
        if ( ds.Tables[0].Rows.Count <= 0 )
        {
            lbMSG.Text = "The " + Application["apprequestterm"] + " doesn't exist.";
            return ;
        }

        DataRow drReq = ds.Tables[0].Rows[0];

        // The sys_exported check is skipped, so a confirmed export inserts another row into the
        // external table.
        lbResMsg.Text = ExportRequest(strReqId, drReq);
        dialogRepeatConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }


    /// <summary>
    /// When the user id is blank, Windows integrated security is used; otherwise SQL login
    /// credentials are used. For example, server srv, catalog db and a blank uid give "Data
    /// Source=srv;Initial Catalog=db;integrated security=SSPI".
    /// </summary>
    public string GetExternalDBConnectionStr(HttpApplicationState app )
    {
        StringBuilder strConBud = new StringBuilder();

        strConBud.Append( "Data Source=" );
        strConBud.Append( app["appexportodbc"] );
        strConBud.Append( ";Initial Catalog=" );
        strConBud.Append( app["appexportdb"] );
        if ( app["appexportdbuid"].ToString().Trim().Length == 0 )
        {
            strConBud.Append(";integrated security=SSPI");
        }
        else
        {
            strConBud.Append(";uid=");
            strConBud.Append(app["appexportdbuid"]);
            strConBud.Append(";pwd=");
            strConBud.Append(app["appexportdbpwd"]);
        }
        
        return strConBud.ToString();
    }

    /// <summary>
    /// Returns the raw setting; ExportRequest trims and brackets it.
    /// </summary>
    public string GetExternalDBTable(HttpApplicationState app)
    {
        return app["appexportdbtable"].ToString();
    }

    public static bool RunSqlCmd(SqlCommand cmdSQL, string strConnectString)
    {
        try
        {
            using (SqlConnection con = new SqlConnection(strConnectString))
            {
                cmdSQL.Connection = con;
                con.Open();
                cmdSQL.ExecuteNonQuery();
                con.Close();
            }
            return true;
        }
        catch (Exception exc)
        {
            LayUtil.LogInfo(LayUtil.LogType.DB_ERROR, "UtlExportReqDB::RunSqlCmd::" + exc.Source,
                exc.Message + "\r\n" + exc.StackTrace + "\r\n" + exc.Data + "\r\n" + cmdSQL.CommandText, DateTime.Now);
            return false;
        }
    }
}
