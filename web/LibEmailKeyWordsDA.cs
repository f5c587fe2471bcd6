/*
 * Reads and writes rows of the emailkeywords table, each keyed by its sys_keyword text, plus one
 * lookup in the status table. Each method builds a parameterized SqlCommand and passes it to
 * LayUtilDA. Reads use GetDSSQL or GetDSCMD and return a DataSet; writes use RunSqlCmd and return
 * its bool. The methods keep no state between calls, so the keyword string passed in is the only
 * link between lookup, existence check, insert, rename and delete. On insert and update, an empty
 * request type or class and a request status of "-1" are stored as database NULL.
 */
using System;
using System.Data;
using System.Data.SqlClient;

public class LibEmailKeyWordsDA
{
	public LibEmailKeyWordsDA()
	{
	}

    #region Get Email keywords
    /// <summary>
    /// An empty strName returns the whole table sorted by keyword. Any other value returns only
    /// rows whose sys_keyword equals it exactly, so GetItemInfo("invoice") yields zero or more rows
    /// with that keyword.
    /// </summary>
    public static DataSet GetItemInfo(string strName)
    {
        if (strName == "")
        {
            return LayUtilDA.GetDSSQL("SELECT * FROM emailkeywords ORDER BY sys_keyword");
        }
        else
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "SELECT * FROM emailkeywords WHERE sys_keyword=@sys_keyword";
            myCommand.CommandType = CommandType.Text;
            SqlParameter myParm = new SqlParameter();
            myParm.ParameterName = "@sys_keyword";
            myParm.Direction = ParameterDirection.Input;
            myParm.Value = strName;
            myCommand.Parameters.Add(myParm);
            return LayUtilDA.GetDSCMD(myCommand);
        }
    }
    #endregion

    #region Get Status Item
    /// <summary>
    /// Queries the status table, not emailkeywords, matching sys_status_ID against strStatus. The
    /// result set is empty when no status has that id.
    /// </summary>
    public static DataSet GetStatusItem(string strStatus)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "SELECT * FROM status WHERE sys_status_ID=@strStatus";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strStatus";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strStatus;
        myCommand.Parameters.Add(myParm);
        return LayUtilDA.GetDSCMD(myCommand);
    }
    #endregion

    #region Check Exist
    /// <summary>
    /// Returns true when one or more emailkeywords rows have exactly this keyword. Whole rows are
    /// fetched only so they can be counted.
    /// </summary>
    public static bool CheckExist(string strName)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "SELECT * FROM emailkeywords WHERE [sys_keyword]=@sys_keyword";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@sys_keyword";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strName;
        myCommand.Parameters.Add(myParm);
        DataSet myDS = LayUtilDA.GetDSCMD(myCommand);
        if (myDS.Tables[0].Rows.Count > 0)
            return true;
        else
            return false;
    }
    #endregion

    #region Insert item
    public static bool InsertItem(string strName, string strReqType, string strReqClassId, string strCaseSensitive, string strReqStatus)
    {
        SqlCommand myCommand = new SqlCommand();
        // With no column list, the five values fill the table's insertable columns in their
        // declared order, so the table's column order and count must match this VALUES list.
        // Parameters bind by name, so the order in which they are added below does not matter.
        myCommand.CommandText = "INSERT INTO emailkeywords VALUES (@sys_keyword, @sys_requesttype_id, @sys_requestclass_id, @sys_casesensitive, @sys_request_status)";
        SqlParameter myParm = new SqlParameter();

        myParm = new SqlParameter();
        myParm.ParameterName = "@sys_keyword";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strName;
        myCommand.Parameters.Add(myParm);

        myParm = new SqlParameter();
        myParm.ParameterName = "@sys_requesttype_id";
        myParm.Direction = ParameterDirection.Input;
        // An empty request type is sent as NULL rather than as an empty string. Any other text is
        // passed through unchanged.
        if (strReqType != "")
        {
            myParm.Value = strReqType;
        }
        else
        {
            myParm.Value = System.DBNull.Value;
        }
        myCommand.Parameters.Add(myParm);

        myParm = new SqlParameter();
        myParm.ParameterName = "@sys_requestclass_id";
        myParm.Direction = ParameterDirection.Input;
        // Same rule as the request type: an empty class id becomes NULL.
        if (strReqClassId != "")
        {
            myParm.Value = strReqClassId;
        }
        else
        {
            myParm.Value = System.DBNull.Value;
        }
        myCommand.Parameters.Add(myParm);

        // The case-sensitivity flag is sent exactly as given, with no empty-to-NULL conversion.
        myCommand.Parameters.AddWithValue("@sys_casesensitive", strCaseSensitive);

        myParm = new SqlParameter();
        myParm.ParameterName = "@sys_request_status";
        myParm.Direction = ParameterDirection.Input;
        // The marker for "no status" here is "-1", not an empty string. So "-1" stores NULL, while
        // "" is sent unchanged.
        if (strReqStatus == "-1")
        {
            myParm.Value = System.DBNull.Value;
        }
        else
        {
            myParm.Value = strReqStatus;
        }
        myCommand.Parameters.Add(myParm);

        return LayUtilDA.RunSqlCmd(myCommand);
    }
    #endregion

    #region Update item
    /// <summary>
    /// Rewrites the row found by strOldName in one statement, including its keyword. Passing the
    /// same text for the old and new name changes only the other four columns.
    /// </summary>
    public static bool UpdateItem(string strOldName, string strNewName, string strReqType, string strReqClassId, string strCaseSensitive, string strReqStatus)
    {
        SqlCommand myCommand = new SqlCommand();
        // The WHERE clause matches on the old name, so the row is located before its sys_keyword
        // is replaced. For example, "urgent" → "urgent!" updates the row that held "urgent".
        myCommand.CommandText = "UPDATE emailkeywords SET sys_keyword=@sys_keyword_new, sys_requesttype_id=@sys_requesttype_id, sys_requestclass_id=@sys_requestclass_id, sys_casesensitive=@sys_casesensitive, sys_request_status=@sys_request_status WHERE sys_keyword=@sys_keyword_old";

        SqlParameter myParm = new SqlParameter();
        myParm = new SqlParameter();
        myParm.ParameterName = "@sys_keyword_old";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strOldName;
        myCommand.Parameters.Add(myParm);

        myParm = new SqlParameter();
        myParm = new SqlParameter();
        myParm.ParameterName = "@sys_keyword_new";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strNewName;
        myCommand.Parameters.Add(myParm);

        myParm = new SqlParameter();
        myParm.ParameterName = "@sys_requesttype_id";
        myParm.Direction = ParameterDirection.Input;
        // Empty type and class ids become NULL here, as in InsertItem.
        if (strReqType != "")
        {
            myParm.Value = strReqType;
        }
        else
        {
            myParm.Value = System.DBNull.Value;
        }
        myCommand.Parameters.Add(myParm);

        myParm = new SqlParameter();
        myParm.ParameterName = "@sys_requestclass_id";
        myParm.Direction = ParameterDirection.Input;
        if (strReqClassId != "")
        {
            myParm.Value = strReqClassId;
        }
        else
        {
            myParm.Value = System.DBNull.Value;
        }
        myCommand.Parameters.Add(myParm);

        myCommand.Parameters.AddWithValue("@sys_casesensitive", strCaseSensitive);
        // "-1" becomes NULL, as in InsertItem. The cast to object lets both branches of the
        // conditional share one type.
        myCommand.Parameters.AddWithValue("@sys_request_status", strReqStatus == "-1" ? (object)System.DBNull.Value : strReqStatus);

        return LayUtilDA.RunSqlCmd(myCommand);
    }
    #endregion

    #region Check dependent
    public static int CheckDependant(string strName)
    {
        
        return 0;
    }
    #endregion

    #region Delete item
    /// <summary>
    /// Removes every row whose keyword equals strName and returns RunSqlCmd's bool unchanged.
    /// </summary>
    public static bool DeleteItem(string strName)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM emailkeywords WHERE sys_keyword=@sys_keyword";
        SqlParameter myParm = new SqlParameter();
        myParm = new SqlParameter();
        myParm.ParameterName = "@sys_keyword";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strName;
        myCommand.Parameters.Add(myParm);

        return LayUtilDA.RunSqlCmd(myCommand);
    }
    #endregion
}
