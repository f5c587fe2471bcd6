/*
 * Reads and writes cost records in a SQL Server database by building parameterized SqlCommand
 * objects and passing them to LayUtilDA, which runs them and hands back DataSets, booleans or
 * scalar results. Three tables are used: costsummary rows link to a request, problem or change id;
 * costtransaction rows link to one costsummary id and are typed 'Labour' or 'Item'; costitem is a
 * catalogue keyed by name. Totals build upward: GetCostSummaryTotalCost sums one summary's
 * transaction totals, UpdCostTotal can store a figure in that summary's sys_cost_value, and the
 * request, problem and change totals sum sys_cost_value across summaries. No method keeps state,
 * and nothing in this class joins two calls into one transaction.
 */
using System;
using System.Web;
using System.Net.Sockets;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

/// <summary>
/// Every member is static, so callers use the class name directly and the empty constructor serves
/// no purpose in these calls.
/// </summary>
public class CostDA
{
    public CostDA()
    {
    }

    /// <summary>
    /// Returns every costsummary row for the request, newest sys_cost_date first. Rows written by
    /// InsProblemCost or InsChangeCost do not set sys_request_id, so they are not among them.
    /// </summary>
    public static DataSet GetReqCost(string strReqId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        // The id goes in as a named parameter instead of being spliced into the SQL text, so
        // quotes or other characters in it are compared literally.
        sqlCmd.CommandText = "SELECT * FROM [costsummary] Where sys_request_id=@strReqId Order by sys_cost_date desc";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strReqId";
        sqlPart.Direction = ParameterDirection.Input;
        // A string Value makes ADO.NET infer an nvarchar parameter, and the server converts it to
        // the column's type when comparing.
        sqlPart.Value = strReqId;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Returns the whole catalogue sorted by name in ascending order, using the database collation
    /// for the comparison.
    /// </summary>
    public static DataSet GetCostItemsList()
    {
        return LayUtilDA.GetDSSQL("Select * From costitem ORDER BY sys_costitem asc");
    }

    /// <summary>
    /// Matches the exact stored name, so case handling follows the column's collation.
    /// CheckCostItemExist is built on this lookup.
    /// </summary>
    public static DataSet GetCostItemByName(string strCostItem)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT * FROM [costitem] Where sys_costitem=@strCostItem";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostItem";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostItem;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Same query shape as GetReqCost, filtered on sys_problem_id, newest first. Only rows written
    /// by InsProblemCost set that column here.
    /// </summary>
    public static DataSet GetProblemCost(string strProblemId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT * FROM [costsummary] Where sys_problem_id=@strProblemId Order by sys_cost_date desc";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strProblemId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strProblemId;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Same query shape as GetReqCost, filtered on sys_change_id, newest first. Only rows written
    /// by InsChangeCost set that column here.
    /// </summary>
    public static DataSet GetChangeCost(string strChangeId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT * FROM [costsummary] Where sys_change_id=@strChangeId Order by sys_cost_date desc";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strChangeId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strChangeId;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Returns one row whose CostTotal is the sum of sys_cost_value over the request's summaries.
    /// For example, summaries of 10.00 and 5.50 give 15.50. When no summary matches, SQL SUM yields
    /// NULL, so the row still exists and CostTotal holds DBNull rather than 0.
    /// </summary>
    public static DataSet GetReqTotalCost(string strReqId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT SUM(sys_cost_value) AS CostTotal FROM [costsummary] Where sys_request_id=@strReqId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strReqId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strReqId;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Problem counterpart of GetReqTotalCost. It has the same single CostTotal row and gives
    /// DBNull when no summary matches.
    /// </summary>
    public static DataSet GetProblemTotalCost(string strProblemId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT SUM(sys_cost_value) AS CostTotal FROM [costsummary] Where sys_problem_id=@strProblemId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strProblemId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strProblemId;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Change counterpart of GetReqTotalCost. It has the same single CostTotal row and gives DBNull
    /// when no summary matches.
    /// </summary>
    public static DataSet GetChangeTotalCost(string strChangeId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT SUM(sys_cost_value) AS CostTotal FROM [costsummary] Where sys_change_id=@strChangeId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strChangeId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strChangeId;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Sums sys_costtransaction_total over one summary's transactions of both types, because no
    /// type filter is applied. For example, a Labour total of 80 plus an Item total of 20 gives
    /// 100. With no transactions, CostTotal is DBNull, not 0. This is the figure that UpdCostTotal
    /// can write into costsummary.
    /// </summary>
    public static DataSet GetCostSummaryTotalCost(string strCostId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT SUM(sys_costtransaction_total) AS CostTotal FROM [costtransaction] Where sys_cost_id=@strCostId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostId;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Fetches one summary by its id. An id that matches nothing leaves the query with zero rows.
    /// </summary>
    public static DataSet GetCostInfoById(string strCostId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT * FROM [costsummary] Where sys_cost_id=@strCostId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostId;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Returns the largest sys_cost_id as text, for example "57". The "0" default survives only if
    /// the DataSet is null or has no table or row. On an empty costsummary table, MAX still returns
    /// one row holding NULL, and DBNull.ToString() gives "", so the result there is "" rather than
    /// "0".
    /// </summary>
    public static string GetMaxCostId()
    {
        string strReturn = "0";
        DataSet dsTemp = new DataSet();
        dsTemp = LayUtilDA.GetDSSQL("SELECT max(sys_cost_id) as id FROM [costsummary]");
        if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
        {
            strReturn = dsTemp.Tables[0].Rows[0]["id"].ToString();
        }
        return strReturn;
    }

    /// <summary>
    /// Fetches one transaction by its own id, whatever its type.
    /// </summary>
    public static DataSet GetCostTransactionInfoById(string strCostTransactionId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT * FROM [costtransaction] Where sys_costtransaction_id=@strCostTransactionId ";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostTransactionId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostTransactionId;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.GetDSCMD(sqlCmd);
    }



    /// <summary>
    /// This sets only sys_request_id. The problem and change id columns take their column defaults,
    /// and GetProblemCost and GetChangeCost will not return this row. It returns the new row's id,
    /// or "" when the insert fails.
    /// </summary>
    public static string InsReqCost(string strReqId, DateTime dt, string strDesc, string strVal)
    {
        SqlCommand sqlCmd = new SqlCommand();
        // The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the scalar read back is the
        // identity created by this insert in this scope. It is not one created by a trigger or by
        // another session.
        sqlCmd.CommandText = "Insert INTO [costsummary](sys_request_id, sys_cost_date, sys_cost_description, sys_cost_value) Values(@sys_request_id, @sys_cost_date, @sys_cost_description, @sys_cost_value); SELECT SCOPE_IDENTITY()";

        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_request_id";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strReqId;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_cost_date";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = dt;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_cost_description";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strDesc;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_cost_value";
        sqlPart.Direction = ParameterDirection.Input;
        // The value is sent as text, and nothing here checks that it is a number. Any conversion
        // to the column's type happens on the server.
        sqlPart.Value = strVal;
        sqlCmd.Parameters.Add(sqlPart);


        // SCOPE_IDENTITY() returns a numeric value, so a new id of 42 comes back as the text "42".
        // Convert.ToString turns a null or DBNull scalar into "".
        return Convert.ToString(LayUtilDA.ExecuteCommandString_ExecuteScalar(sqlCmd));
    }

    /// <summary>
    /// Changes only the date and description of one summary. Its request, problem or change link
    /// and its sys_cost_value stay as they were, so no total moves.
    /// </summary>
    public static bool UpdCost(string strCostId, DateTime dt, string strDesc)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE [costsummary] SET sys_cost_date=@sys_cost_date, sys_cost_description=@sys_cost_description WHERE sys_cost_id=@sys_cost_id";

        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        // SqlClient binds parameters by name, so adding @sys_cost_id before the SET parameters, in
        // a different order from the SQL text, does not matter.
        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_cost_id";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostId;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_cost_date";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = dt;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_cost_description";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strDesc;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// Overwrites sys_cost_value for one summary with the given text. Nothing here recomputes it
    /// from the transactions, so it keeps this value until called again, even after transactions
    /// are added, changed or deleted.
    /// </summary>
    public static bool UpdCostTotal(string strCostId, string strVal)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE [costsummary] SET sys_cost_value=@sys_cost_value WHERE sys_cost_id=@sys_cost_id";

        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_cost_id";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostId;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_cost_value";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strVal;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// Problem counterpart of InsReqCost. Only sys_problem_id is set, so the row shows up in
    /// GetProblemCost and GetProblemTotalCost but not in the request or change queries. The same
    /// batch returns the new id as text.
    /// </summary>
    public static string InsProblemCost(string strProblemId, DateTime dt, string strDesc, string strVal)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "Insert INTO [costsummary](sys_problem_id, sys_cost_date, sys_cost_description, sys_cost_value) Values(@sys_problem_id, @sys_cost_date, @sys_cost_description, @sys_cost_value); SELECT SCOPE_IDENTITY()";

        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_problem_id";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strProblemId;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_cost_date";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = dt;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_cost_description";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strDesc;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_cost_value";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strVal;
        sqlCmd.Parameters.Add(sqlPart);


        return Convert.ToString(LayUtilDA.ExecuteCommandString_ExecuteScalar(sqlCmd));
    }

    /// <summary>
    /// Change counterpart of InsReqCost. Only sys_change_id is set, so the row shows up in
    /// GetChangeCost and GetChangeTotalCost but not in the request or problem queries. The same
    /// batch returns the new id as text.
    /// </summary>
    public static string InsChangeCost(string strChangeId, DateTime dt, string strDesc, string strVal)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "Insert INTO [costsummary](sys_change_id, sys_cost_date, sys_cost_description, sys_cost_value) Values(@sys_change_id, @sys_cost_date, @sys_cost_description, @sys_cost_value); SELECT SCOPE_IDENTITY()";

        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_change_id";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strChangeId;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_cost_date";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = dt;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_cost_description";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strDesc;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@sys_cost_value";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strVal;
        sqlCmd.Parameters.Add(sqlPart);


        return Convert.ToString(LayUtilDA.ExecuteCommandString_ExecuteScalar(sqlCmd));
    }

    /// <summary>
    /// Deletes the summary row only. The costtransaction rows that carry the same sys_cost_id are
    /// removed by DelCostTransactions, which is a separate command.
    /// </summary>
    public static bool DelCost(string strCostId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM [costsummary] Where sys_cost_id=@strCostId";
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostId;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// Deletes every transaction of both types for one summary. Because this and DelCost are
    /// separate commands, one can run without the other if a caller stops between them.
    /// </summary>
    public static bool DelCostTransactions(string strCostId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM [costtransaction] Where sys_cost_id=@strCostId";
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostId;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }
    /// <summary>
    /// Removes one transaction, but the parent summary's sys_cost_value is not touched. A stored
    /// total keeps including this row until UpdCostTotal is called with a new figure.
    /// </summary>
    public static bool DelCostTransactionById(string strCostTransactionId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM [costtransaction] Where sys_costtransaction_id=@strCostTransactionId";
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostTransactionId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostTransactionId;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// Returns true when GetCostItemByName yields at least one row. It returns false on no match,
    /// and also when the DataSet is null or has no tables, so a failed query reads the same as an
    /// absent name.
    /// </summary>
    public static bool CheckCostItemExist(string strName)
    {
        bool bReturn = false;
        DataSet dsTemp = new DataSet();
        dsTemp = CostDA.GetCostItemByName(strName);
        if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
        {
            bReturn = true;
        }
        return bReturn;
    }

    /// <summary>
    /// Inserts a catalogue entry without looking for an existing name. CheckCostItemExist is the
    /// separate lookup for that.
    /// </summary>
    public static bool InsCostItem(string strName, string strDesc, string strVal)
    {
        SqlCommand sqlCmd = new SqlCommand();
        // Name, description and value are all bound as text parameters. Any conversion of the
        // value happens on the server.
        sqlCmd.CommandText = "INSERT INTO [costitem](sys_costitem, sys_costitem_description, sys_costitem_value) VALUES(@strName, @strDesc, @strVal)";
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strName";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strName;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strDesc";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strDesc;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strVal";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strVal;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// Renames as well as edits: WHERE finds the row by the old name and SET writes the new one, so
    /// passing the same name twice changes only description and value. Transactions store the item
    /// name in their own sys_costtransaction column, and this statement does not change them.
    /// </summary>
    public static bool UpdCostItem(string strOldName, string strNewName, string strDesc, string strVal)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE [costitem] SET sys_costitem=@strNewName, sys_costitem_description=@strDesc, sys_costitem_value=@strVal WHERE sys_costitem=@strOldName";
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlPart = new SqlParameter();
        
        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strOldName";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strOldName;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strNewName";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strNewName;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strDesc";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strDesc;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strVal";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strVal;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// Deletes the catalogue entry whose name matches exactly. Transactions that already carry that
    /// name in sys_costtransaction keep it.
    /// </summary>
    public static bool DelCostItem(string strName)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM [costitem] Where sys_costitem=@strName";
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strName";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strName;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// Only rows whose type is the literal 'Labour', as written by InsCostLabourTransaction, are
    /// returned. There is no ORDER BY, so row order is left to the server.
    /// </summary>
    public static DataSet GetCostLabourTransaction(string strCostId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT * FROM [costtransaction] Where sys_cost_id=@strCostId AND sys_costtransaction_type='Labour'";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostId;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Only rows whose type is the literal 'Item', as written by InsCostItemTransaction, are
    /// returned. There is no ORDER BY, so row order is left to the server.
    /// </summary>
    public static DataSet GetCostItemTransaction(string strCostId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT * FROM [costtransaction] Where sys_cost_id=@strCostId AND sys_costtransaction_type='Item'";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostId;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// 'Labour' is fixed in the SQL text, not passed in, and this is the one method here that
    /// writes rows GetCostLabourTransaction returns. Start and finish times are stored, while
    /// sys_costtransaction_quantity is not set. strTotal is stored as given, and nothing here
    /// derives it from the value and the two times.
    /// </summary>
    public static bool InsCostLabourTransaction(string strCostId, string strCostItem, string strDesc, string strValue, DateTime dtCostStart, DateTime dtFinish, string strTotal)
    {
        SqlCommand sqlCmd = new SqlCommand();
        // The fragments are joined with no separator of their own, so each piece must carry its
        // own comma or space. Otherwise two column names would run together in the final
        // statement.
        sqlCmd.CommandText = "INSERT INTO  [costtransaction]" +
            "( sys_cost_id," +
            "sys_costtransaction_type," +
            "sys_costtransaction," +
            "sys_costtransaction_description, " +
            "sys_costtransaction_value," +
            "sys_costtransaction_starttime, " +
            "sys_costtransaction_finishtime," +
            "sys_costtransaction_total) " +
            " VALUES(" +
            "@strCostId,'Labour', @strCostItem, @strDesc,@strValue,@dtCostStart,@dtFinish,@strTotal)";


        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlPart = new SqlParameter();


        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostId;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostItem";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostItem;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strDesc";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strDesc;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strValue";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strValue;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@dtCostStart";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = dtCostStart;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@dtFinish";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = dtFinish;
        sqlCmd.Parameters.Add(sqlPart);


        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strTotal";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strTotal;
        sqlCmd.Parameters.Add(sqlPart);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }
    /// <summary>
    /// Updates one transaction in place by its id. The type and sys_cost_id are not in the SET
    /// list, so the row keeps its type and its summary. The WHERE matches on the id alone, without
    /// checking the type.
    /// </summary>
    public static bool UpdCostLabourTransaction(string strCostTransactionId, string strCostItem, string strDesc, string strValue, DateTime dtCostStart, DateTime dtFinish, string strTotal)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE [costtransaction] SET sys_costtransaction=@strCostItem,sys_costtransaction_description=@strDesc, sys_costtransaction_value=@strValue,sys_costtransaction_starttime=@dtCostStart, sys_costtransaction_finishtime=@dtFinish,sys_costtransaction_total=@strTotal WHERE sys_costtransaction_id=@strCostTransactionId";

        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostTransactionId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostTransactionId;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostItem";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostItem;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strDesc";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strDesc;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strValue";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strValue;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@dtCostStart";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = dtCostStart;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@dtFinish";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = dtFinish;
        sqlCmd.Parameters.Add(sqlPart);


        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strTotal";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strTotal;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// The 'Item' type is fixed in the SQL text. Quantity is stored, while the start and finish
    /// times are not set. The total is stored as given: a caller might send value "25", quantity
    /// "4" and total "100", but nothing here checks the product.
    /// </summary>
    public static bool InsCostItemTransaction(string strCostId, string strCostItem, string strDesc, string strValue, string strQty,  string strTotal)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "INSERT INTO  [costtransaction]" +
            "( sys_cost_id," +
            "sys_costtransaction_type," +
            "sys_costtransaction," +
            "sys_costtransaction_description, " +
            "sys_costtransaction_value," +
            "sys_costtransaction_quantity," +
            "sys_costtransaction_total) " +
            " VALUES(" +
            "@strCostId,'Item', @strCostItem, @strDesc,@strValue,@strQty,@strTotal)";


        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlPart = new SqlParameter();


        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostId;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostItem";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostItem;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strDesc";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strDesc;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strValue";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strValue;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strQty";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strQty;
        sqlCmd.Parameters.Add(sqlPart);


        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strTotal";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strTotal;
        sqlCmd.Parameters.Add(sqlPart);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }
    /// <summary>
    /// The item counterpart of UpdCostLabourTransaction sets quantity instead of the two times. It
    /// matches on the id alone, and it leaves the type and sys_cost_id unchanged.
    /// </summary>
    public static bool UpdCostItemTransaction(string strCostTransactionId, string strCostItem, string strDesc, string strValue, string strQty, string strTotal)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE [costtransaction] SET sys_costtransaction=@strCostItem,sys_costtransaction_description=@strDesc, sys_costtransaction_value=@strValue,sys_costtransaction_quantity=@strQty ,sys_costtransaction_total=@strTotal WHERE sys_costtransaction_id=@strCostTransactionId";

        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlPart = new SqlParameter();

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostTransactionId";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostTransactionId;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strCostItem";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strCostItem;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strDesc";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strDesc;
        sqlCmd.Parameters.Add(sqlPart);

        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strValue";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strValue;
        sqlCmd.Parameters.Add(sqlPart);


        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strQty";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strQty;
        sqlCmd.Parameters.Add(sqlPart);


        sqlPart = new SqlParameter();
        sqlPart.ParameterName = "@strTotal";
        sqlPart.Direction = ParameterDirection.Input;
        sqlPart.Value = strTotal;
        sqlCmd.Parameters.Add(sqlPart);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// Builds a currency prefix followed by a two-decimal figure. For example, 12.5 with "$" gives
    /// "$12.50", and 3.14159 gives "$3.14", when LayUtil.IsNumeric accepts the text. obj.ToString()
    /// runs without a null check, so a C# null throws NullReferenceException.
    /// </summary>
    public static string FormatCost(object obj, string strCurrency)
    {
        string strReturn = obj.ToString();
        // A DBNull, such as a CostTotal from a sum over no rows, turns into "" and is then judged
        // by LayUtil.IsNumeric. Any text it rejects yields the prefix plus "0.00", so "$" gives
        // "$0.00".
        if (!LayUtil.IsNumeric(strReturn))
        {
            return strCurrency +  "0.00";
        }

        // Both decimal.Parse and the F2 format follow the current thread culture. The decimal
        // separator in the input and in the output therefore depends on the request culture.
        return strCurrency + string.Format("{0:F2}", decimal.Parse(strReturn));
    }

}
