/*
 * Reads and writes business-rule data and request status rows through LayUtilDA, which runs every
 * query in this class. Rules live in the businessrule table and are split by sys_businessrule_type
 * into 'r', 'p' and 'c' kinds. Each rule owns condition rows in businessrulesel and action rows in
 * businessruleaction, both keyed by sys_businessrule_id. Lookup methods return the DataSet from
 * LayUtilDA.GetDSSQL or GetDSCMD, and write methods return the bool from LayUtilDA.RunSqlCmd.
 * Values from callers go in as named SqlParameters, while the type and enabled filters are
 * literals written into the SQL.
 */
using System;
using System.Data;
using System.Web;
using SqlClient = System.Data.SqlClient;

/// <summary>
/// All data-access methods are static and share no fields, so they can be called in any order
/// without an instance; each method builds its own SQL and hands it to LayUtilDA.
/// </summary>
public class BusinessRuleDA
{
	public BusinessRuleDA()
	{
	}

    /// <summary>
    /// Returns every request-type rule, enabled or not, in ascending id order. GetEnableReqBRList
    /// filters and sorts the same rows differently.
    /// </summary>
    public static DataSet GetReqBRList()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM [businessrule] WHERE sys_businessrule_type='r' ORDER BY sys_businessrule_id asc");
    }

    /// <summary>
    /// Returns only rules whose sys_enabled column holds the text 'true', with the highest
    /// sys_businessrule_priority first, so a caller walking the rows meets the most important rule
    /// first. A rule stored with any other sys_enabled value is left out.
    /// </summary>
    public static DataSet GetEnableReqBRList()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM [businessrule] WHERE sys_businessrule_type='r' AND sys_enabled='true' ORDER BY sys_businessrule_priority desc");
    }

    /// <summary>
    /// Same as GetReqBRList, for rules of type 'p'.
    /// </summary>
    public static DataSet GetProblemBRList()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM [businessrule] WHERE sys_businessrule_type='p' ORDER BY sys_businessrule_id asc");
    }

    /// <summary>
    /// Same as GetEnableReqBRList, for rules of type 'p'.
    /// </summary>
    public static DataSet GetEnableProblemBRList()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM [businessrule] WHERE sys_businessrule_type='p' AND sys_enabled='true' ORDER BY sys_businessrule_priority desc");
    }

    /// <summary>
    /// Same as GetReqBRList, for rules of type 'c'.
    /// </summary>
    public static DataSet GetChgBRList()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM [businessrule] WHERE sys_businessrule_type='c' ORDER BY sys_businessrule_id asc");
    }
    /// <summary>
    /// Same as GetEnableReqBRList, for rules of type 'c'.
    /// </summary>
    public static DataSet GetEnableChgBRList()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM [businessrule] WHERE sys_businessrule_type='c' AND sys_enabled='true' ORDER BY sys_businessrule_priority desc");
    }

    /// <summary>
    /// Looks up one rule by sys_businessrule_id. GetBRSelList and GetBRActionList use the same
    /// parameter pattern to fetch that rule's condition rows and action rows.
    /// </summary>
    public static DataSet GetBRInfo(string strBRId)
    {
        SqlClient.SqlCommand objCmd = new SqlClient.SqlCommand();
        objCmd.CommandText = "SELECT * FROM [businessrule] WHERE sys_businessrule_id=@strBRId";
        objCmd.CommandType = CommandType.Text;
        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strBRId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strBRId;
        objCmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(objCmd);
    }

    /// <summary>
    /// Returns the condition rows of one rule. There is no ORDER BY, so the row order is whatever
    /// the database returns.
    /// </summary>
    public static DataSet GetBRSelList(string strBRId)
    {
        SqlClient.SqlCommand objCmd = new SqlClient.SqlCommand();
        objCmd.CommandText = "SELECT * FROM [businessrulesel] WHERE sys_businessrule_id=@strBRId";
        objCmd.CommandType = CommandType.Text;
        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strBRId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strBRId;
        objCmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(objCmd);
    }

    /// <summary>
    /// Returns the action rows of one rule. As with GetBRSelList there is no ORDER BY, so the row
    /// order is not fixed.
    /// </summary>
    public static DataSet GetBRActionList(string strBRId)
    {
        SqlClient.SqlCommand objCmd = new SqlClient.SqlCommand();
        objCmd.CommandText = "SELECT * FROM [businessruleaction] WHERE sys_businessrule_id=@strBRId";
        objCmd.CommandType = CommandType.Text;
        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strBRId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strBRId;
        objCmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(objCmd);
    }

    /// <summary>
    /// Loads four columns of every request row with no filter, so the result grows with the whole
    /// request table.
    /// </summary>
    public static DataSet GetAllRequests()
    {
        SqlClient.SqlCommand theCmd = new SqlClient.SqlCommand();
        theCmd.CommandText = "SELECT sys_request_id, sys_requestdate, sys_changestatus_date,sys_requeststatus from [request]";
        theCmd.CommandType = System.Data.CommandType.Text;
        return LayUtilDA.GetDSCMD(theCmd);
    }




    /// <summary>
    /// Sets a request's status and stamps sys_changestatus_date. SqlClient binds parameters by
    /// name, so the order they are added in does not have to match their order in the SQL.
    /// </summary>
    public static bool UpdateCrStatus(string strReqId, string strStatus)
    {
        SqlClient.SqlCommand objCmd = new SqlClient.SqlCommand();
        objCmd.CommandText = "UPDATE request SET sys_requeststatus=@strStatus, sys_changestatus_date=@date WHERE sys_request_ID=@strReqId";
        objCmd.CommandType = CommandType.Text;
        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strStatus";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strStatus;
        objCmd.Parameters.Add(objParam);

        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@date";
        objParam.Direction = ParameterDirection.Input;
        // The stamp is the server's local clock at the moment of the call, not a value from the
        // caller.
        objParam.Value = DateTime.Now;
        objCmd.Parameters.Add(objParam);

        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strReqId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strReqId;
        objCmd.Parameters.Add(objParam);
        // Returns the bool reported by LayUtilDA.RunSqlCmd. A request id that matches no row still
        // runs the statement; it simply updates nothing.
        return LayUtilDA.RunSqlCmd(objCmd);
    }





    /// <summary>
    /// Loads only requests whose sys_changestatus_date equals Curentdate and adds a computed
    /// column, status_change_date, which is sys_requestdate moved forward by srtval days. For
    /// example, with srtval "3" the computed column is three days after the request date, and with
    /// "-2" it is two days before. Both arguments are strings, so SQL Server converts them: srtval
    /// to a whole number for DATEADD, and Curentdate to the column's type for the comparison.
    /// </summary>
    public static DataSet GetAllRequests(string srtval,string Curentdate)
    {
        SqlClient.SqlCommand theCmd = new SqlClient.SqlCommand();
        theCmd.CommandText = "SELECT sys_request_id, sys_requestdate, DATEADD(day,@srtval,sys_requestdate) as status_change_date,sys_changestatus_date,sys_requeststatus from [request] where sys_changestatus_date =@Curentdate";
        theCmd.CommandType = System.Data.CommandType.Text;
        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@Curentdate";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = Curentdate;
        theCmd.Parameters.Add(objParam);
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@srtval";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = srtval;
        theCmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(theCmd);
    }

    /// <summary>
    /// Same update as UpdateCrStatus. The date is sent as a DateTime value, so SQL Server does not
    /// convert it from text and the current culture does not matter here.
    /// </summary>
    public static bool UpdateStatus(string strReqId, string strStatus)
    {
        SqlClient.SqlCommand objCmd = new SqlClient.SqlCommand();
        objCmd.CommandText = "UPDATE request SET sys_requeststatus=@strStatus, sys_changestatus_date=@date WHERE sys_request_ID=@strReqId";
        objCmd.CommandType = CommandType.Text;
        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strStatus";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strStatus;
        objCmd.Parameters.Add(objParam);
        
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@date";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value =DateTime.Now;
        objCmd.Parameters.Add(objParam);

        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strReqId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strReqId;
        objCmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(objCmd);
    }


    /// <summary>
    /// Writes strEnabled into sys_enabled exactly as given. The enabled list queries only pick up
    /// the rule when the value is 'true', so any other text removes it from those lists.
    /// </summary>
    public static bool EnalbeBR(string strBRId, string strEnabled)
    {
        SqlClient.SqlCommand objCmd = new SqlClient.SqlCommand();
        objCmd.CommandText = "UPDATE businessrule SET sys_enabled=@strEnabled WHERE sys_businessrule_id=@strBRId";
        objCmd.CommandType = CommandType.Text;
        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strBRId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strBRId;
        objCmd.Parameters.Add(objParam);
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strEnabled";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strEnabled;
        objCmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(objCmd);
    }

    /// <summary>
    /// Inserts a rule of type 'r'. InsProblemBR and InsChgBR do the same with 'p' and 'c', matching
    /// the literals the list queries filter on.
    /// </summary>
    public static bool InsReqBR(string strName, string strDesc, string strEnabled, string strPriority, string strLogic)
    {
        return InsBR(strName, strDesc, strEnabled, strPriority, strLogic, "r");
    }

    public static bool InsProblemBR(string strName, string strDesc, string strEnabled, string strPriority, string strLogic)
    {
        return InsBR(strName, strDesc, strEnabled, strPriority, strLogic, "p");
    }

    public static bool InsChgBR(string strName, string strDesc, string strEnabled, string strPriority, string strLogic)
    {
        return InsBR(strName, strDesc, strEnabled, strPriority, strLogic, "c");
    }

    /// <summary>
    /// Inserts one businessrule row. The id column is not in the insert list, and GetMaxBRId is the
    /// method in this class that reads the highest id back. strPriority is passed as text, so the
    /// column's type decides how it is converted and how the enabled lists order it.
    /// </summary>
    public static bool InsBR(string strName, string strDesc, string strEnabled, string strPriority, string strLogic, string strType)
    {
        SqlClient.SqlCommand objCmd = new SqlClient.SqlCommand();
        objCmd.CommandText = "INSERT INTO businessrule(sys_businessrule_name, sys_businessrule_desc, sys_enabled, sys_businessrule_priority, sys_businessrule_logic,sys_businessrule_type) VALUES(@strName, @strDesc ,@strEnabled, @strPriority, @strLogic,@sys_businessrule_type)";
        objCmd.CommandType = CommandType.Text;
        // Each argument is stored as given. A null argument leaves the parameter Value null, which
        // SqlClient treats as a parameter that was not supplied, so callers pass real strings.
        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strName";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strName;
        objCmd.Parameters.Add(objParam);
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strDesc";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strDesc;
        objCmd.Parameters.Add(objParam);
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strEnabled";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strEnabled;
        objCmd.Parameters.Add(objParam);
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strPriority";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strPriority;
        objCmd.Parameters.Add(objParam);
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strLogic";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strLogic;
        objCmd.Parameters.Add(objParam);
        // AddWithValue builds the same kind of input parameter as the blocks above in one call,
        // inferring its type from the string value.
        objCmd.Parameters.AddWithValue("@sys_businessrule_type", strType);
        return LayUtilDA.RunSqlCmd(objCmd);
    }

    /// <summary>
    /// Rewrites the five editable columns of one rule in place. sys_businessrule_type is not in the
    /// SET list, so a rule keeps its kind, and its condition and action rows are not touched.
    /// </summary>
    public static bool UpdBR(string strBRId, string strName, string strDesc, string strEnabled, string strPriority, string strLogic)
    {
        /* --- create command and parameters for query -- begin */
        SqlClient.SqlCommand objCmd = new SqlClient.SqlCommand();
        objCmd.CommandText = "UPDATE businessrule SET sys_businessrule_name=@strName, sys_businessrule_desc=@strDesc, sys_enabled=@strEnabled, sys_businessrule_priority=@strPriority, sys_businessrule_logic=@strLogic WHERE sys_businessrule_id=@strBRId";
        objCmd.CommandType = CommandType.Text;

        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strBRId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strBRId;
        objCmd.Parameters.Add(objParam);
        
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strName";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strName;
        objCmd.Parameters.Add(objParam);
        
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strDesc";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strDesc;
        objCmd.Parameters.Add(objParam);

        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strEnabled";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strEnabled;
        objCmd.Parameters.Add(objParam);

        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strPriority";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strPriority;
        objCmd.Parameters.Add(objParam);

        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strLogic";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strLogic;
        objCmd.Parameters.Add(objParam);
        /* --- create command and parameters for query -- end */
        return LayUtilDA.RunSqlCmd(objCmd);
    }

    /// <summary>
    /// Reads the largest sys_businessrule_id and returns it as text, taken from the first cell of
    /// the first row of the result.
    /// </summary>
    public static string GetMaxBRId()
    {
        DataSet objDs = LayUtilDA.GetDSSQL("SELECT max(sys_businessrule_id) AS newid FROM businessrule");
        if (objDs != null || objDs.Tables.Count > 0 || objDs.Tables[0].Rows.Count > 0)
        {
            return objDs.Tables[0].Rows[0][0].ToString();
        }
        else
        {
            return "0";
        }
    }

    /// <summary>
    /// Adds one condition row to a rule. strText, strField, strOp and strVal are stored verbatim in
    /// the sys_brsel_* columns, and strBRId links the row to its parent rule.
    /// </summary>
    public static bool InsBRSel(string strBRId, string strText, string strField, string strOp, string strVal)
    {
        SqlClient.SqlCommand objCmd = new SqlClient.SqlCommand();
        objCmd.CommandText = "INSERT INTO businessrulesel(sys_businessrule_id, sys_brsel_text, sys_brsel_field, sys_brsel_op, sys_brsel_value) VALUES(@strBRId, @strText ,@strField, @strOp, @strVal)";
        objCmd.CommandType = CommandType.Text;
        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strBRId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strBRId;
        objCmd.Parameters.Add(objParam);
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strText";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strText;
        objCmd.Parameters.Add(objParam);
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strField";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strField;
        objCmd.Parameters.Add(objParam);
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strOp";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strOp;
        objCmd.Parameters.Add(objParam);
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strVal";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strVal;
        objCmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(objCmd);
    }

    /// <summary>
    /// Adds one action row to a rule, storing strVal and strValText together with the field they
    /// apply to. strBRId links the row to its parent rule.
    /// </summary>
    public static bool InsBRAction(string strBRId, string strText, string strField, string strVal, string strValText)
    {
        SqlClient.SqlCommand objCmd = new SqlClient.SqlCommand();
        objCmd.CommandText = "INSERT INTO businessruleaction(sys_businessrule_id, sys_braction_text, sys_braction_field, sys_braction_value,sys_braction_value_text) VALUES(@strBRId, @strText ,@strField, @strVal,@strValText)";
        objCmd.CommandType = CommandType.Text;
        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strBRId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strBRId;
        objCmd.Parameters.Add(objParam);
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strText";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strText;
        objCmd.Parameters.Add(objParam);
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strField";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strField;
        objCmd.Parameters.Add(objParam);
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strVal";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strVal;
        objCmd.Parameters.Add(objParam);
        objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strValText";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strValText;
        objCmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(objCmd);
    }

    /// <summary>
    /// Removes a single condition row by its own sys_brsel_id. DelSelByBRId, by contrast, clears
    /// every condition row of a rule.
    /// </summary>
    public static bool DelSelById(string strId)
    {
        SqlClient.SqlCommand objCmd = new SqlClient.SqlCommand();
        objCmd.CommandText = "DELETE businessrulesel WHERE sys_brsel_id=@strId";
        objCmd.CommandType = CommandType.Text;
        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(objCmd);
    }

    /// <summary>
    /// Removes a single action row by its own sys_braction_id. DelActionByBRId, by contrast, clears
    /// every action row of a rule.
    /// </summary>
    public static bool DelActionById(string strId)
    {
        SqlClient.SqlCommand objCmd = new SqlClient.SqlCommand();
        objCmd.CommandText = "DELETE businessruleaction WHERE sys_braction_id=@strId";
        objCmd.CommandType = CommandType.Text;
        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(objCmd);
    }

    /// <summary>
    /// Deletes all condition rows that share the rule id. A rule with no condition rows simply
    /// affects no rows.
    /// </summary>
    public static bool DelSelByBRId(string strBRId)
    {
        SqlClient.SqlCommand objCmd = new SqlClient.SqlCommand();
        objCmd.CommandText = "DELETE businessrulesel WHERE sys_businessrule_id=@strBRId";
        objCmd.CommandType = CommandType.Text;
        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strBRId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strBRId;
        objCmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(objCmd);
    }

    /// <summary>
    /// Deletes all action rows that share the rule id. A rule with no action rows simply affects no
    /// rows.
    /// </summary>
    public static bool DelActionByBRId(string strBRId)
    {
        SqlClient.SqlCommand objCmd = new SqlClient.SqlCommand();
        objCmd.CommandText = "DELETE businessruleaction WHERE sys_businessrule_id=@strBRId";
        objCmd.CommandType = CommandType.Text;
        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strBRId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strBRId;
        objCmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(objCmd);
    }

    /// <summary>
    /// Deletes only the businessrule row. Condition and action rows with the same
    /// sys_businessrule_id are removed separately by DelSelByBRId and DelActionByBRId.
    /// </summary>
    public static bool DelBRById(string strBRId)
    {
        SqlClient.SqlCommand objCmd = new SqlClient.SqlCommand();
        objCmd.CommandText = "DELETE businessrule WHERE sys_businessrule_id=@strBRId";
        objCmd.CommandType = CommandType.Text;
        SqlClient.SqlParameter objParam = new SqlClient.SqlParameter();
        objParam.ParameterName = "@strBRId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strBRId;
        objCmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(objCmd);
    }
}

/// <summary>
/// Plain holder for a time span: dtStart and dtEnd, plus the bEndNull flag kept alongside dtEnd.
/// The fields are public and mutable, and no constructor checks that dtStart comes before dtEnd.
/// </summary>
public class SusPeriod
{
    public DateTime dtStart;
    public DateTime dtEnd;
    /// <summary>
    /// Set to false by the parameterless and two-argument constructors; only the three-argument
    /// constructor takes it from the caller.
    /// </summary>
    public bool bEndNull;
    public SusPeriod()
    {
        // Both ends default to the current local time, read in two separate calls, so dtEnd can be
        // a few ticks later than dtStart.
        dtStart = DateTime.Now;
        dtEnd = DateTime.Now;
        bEndNull = false;
    }

    public SusPeriod(DateTime start, DateTime end, bool endnull)
    {
        dtStart = start;
        dtEnd = end;
        bEndNull = endnull;
    }

    public SusPeriod(DateTime start, DateTime end)
    {
        dtStart = start;
        dtEnd = end;
        bEndNull = false;
    }
}
