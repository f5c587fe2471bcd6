/*
 * Reads and changes the column layout of database tables over SqlClient, using the connection
 * string held in DataCommon. The read methods each open a connection and call FillSchema on a
 * SELECT * over the bracketed table name, so only column metadata is loaded and no rows are read;
 * the connection is closed in finally. GetTblCol then reshapes that metadata into a string table
 * of name, type and size. The write methods build ALTER TABLE text and pass it to
 * LayUtilDA.RunSqlCmd, which reports failure as false rather than throwing. Table and column names
 * go through LayUtilDA.QuoteName before being placed inside brackets.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

public class DataDesignDA
{
    public DataDesignDA()
    {
    }

    // 返回字段名以及类型
    public static DataSet GetTblCol(string strTblName)
    {
        DataSet myData;
        myData = new DataSet();

        SqlConnection myConn;
        SqlDataAdapter myCmd;
        // Mono has no OLE DB provider (its OleDbConnection throws NotImplementedException, even
        // from its finalizer), so the schema is read through SqlClient with the same string.
        myConn = new SqlConnection(DataCommon.ConnectionString);
        myCmd = new SqlDataAdapter("select * from [" + LayUtilDA.QuoteName(strTblName) + "]", myConn);

        try
        {
            myConn.Open();
            // FillSchema with SchemaType.Source names the loaded table strTblName, which is why
            // the lookup further down uses that same name.
            myCmd.FillSchema(myData, SchemaType.Source, strTblName);
        }
        catch (Exception e)
        {
            // Any failure reaches the caller, after the finally block has closed the connection.
            throw (e);
        }
        finally
        {
            myConn.Close();
        }

        DataSet dsNew = new DataSet();

        // TblCols gets three string columns, ColName, ColType and ColSize, and one row per source
        // column in schema order.
        DataTable tblNew = new DataTable("TblCols");

        DataColumn dtColumnNew = new DataColumn();

        dtColumnNew.DataType = Type.GetType("System.String");
        dtColumnNew.ColumnName = "ColName";
        dtColumnNew.AutoIncrement = false;
        dtColumnNew.Caption = "ColName";
        // ReadOnly does not block the assignments below, because each row is filled while still
        // detached and is only added to the table afterwards.
        dtColumnNew.ReadOnly = true;
        dtColumnNew.Unique = false;
        tblNew.Columns.Add(dtColumnNew);

        dtColumnNew = new DataColumn();
        dtColumnNew.DataType = Type.GetType("System.String");
        dtColumnNew.ColumnName = "ColType";
        dtColumnNew.AutoIncrement = false;
        dtColumnNew.Caption = "ColType";
        dtColumnNew.ReadOnly = true;
        dtColumnNew.Unique = false;
        tblNew.Columns.Add(dtColumnNew);

        dtColumnNew = new DataColumn();
        dtColumnNew.DataType = Type.GetType("System.String");
        dtColumnNew.ColumnName = "ColSize";
        dtColumnNew.AutoIncrement = false;
        dtColumnNew.Caption = "ColSize";
        dtColumnNew.ReadOnly = true;
        dtColumnNew.Unique = false;
        tblNew.Columns.Add(dtColumnNew);

        dsNew.Tables.Add(tblNew);

        DataColumnCollection coll = myData.Tables[strTblName].Columns;
        DataRow rowNew;
        foreach (DataColumn col in coll)
        {
            rowNew = tblNew.NewRow();

            rowNew["ColName"] = col.ColumnName;
            rowNew["ColSize"] = "";
            // Maps the .NET type name to the labels AddField accepts. Any type not listed, such as
            // Int64 or Boolean, is reported as Integer. Only Text carries a size: a string column
            // whose MaxLength is 50 gives ColType Text and ColSize "50", while every other type
            // leaves ColSize as an empty string.
            switch (col.DataType.Name)
            {
                case "Int32":
                    rowNew["ColType"] = "Integer";
                    break;

                case "String":
                    rowNew["ColType"] = "Text";
                    rowNew["ColSize"] = col.MaxLength.ToString();
                    break;

                case "DateTime":
                    rowNew["ColType"] = "DateTime";
                    break;

                case "Decimal":
                    rowNew["ColType"] = "Decimal";
                    break;

                default:
                    rowNew["ColType"] = "Integer";
                    break;
            }
            tblNew.Rows.Add(rowNew);
        }

        return dsNew;
    }

    /// <summary>
    /// Returns the .NET type name of one column, such as Int32, String or DateTime, or an empty
    /// string when the table has no column by that name. A failure while loading the schema is
    /// logged rather than thrown.
    /// </summary>
    public static string GetFieldType(string strTbl, string strField)
    {
        DataSet myData;
        myData = new DataSet();

        SqlConnection myConn;
        SqlDataAdapter myCmd;
        myConn = new SqlConnection(DataCommon.ConnectionString);
        myCmd = new SqlDataAdapter("select * from [" + LayUtilDA.QuoteName(strTbl) + "]", myConn);

        try
        {
            myConn.Open();
            myCmd.FillSchema(myData, SchemaType.Source, strTbl);
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "DataDesignDA.GetFieldType", e.Message, DateTime.Now);
        }
        finally
        {
            myConn.Close();
        }

        if (myData.Tables[strTbl].Columns[strField] != null)
        {
            return myData.Tables[strTbl].Columns[strField].DataType.Name;
        }
        else
        {
            return "";
        }
    }
    // 检查表字段是否存在
    public static bool CheckExist(string strTblName, string strFldName)
    {
        DataSet myData;
        myData = new DataSet();

        SqlConnection myConn;
        SqlDataAdapter myCmd;
        myConn = new SqlConnection(DataCommon.ConnectionString);
        myCmd = new SqlDataAdapter("SELECT * FROM [" + LayUtilDA.QuoteName(strTblName) + "]", myConn);

        try
        {
            myConn.Open();
            myCmd.FillSchema(myData, SchemaType.Source, strTblName);

        }
        catch (Exception e)
        {
            throw (e);
        }
        finally
        {
            myConn.Close();
        }

        // The comparison is exact and case-sensitive, so asking for name when the column is called
        // Name returns false.
        foreach (DataColumn dc in myData.Tables[strTblName].Columns)
        {
            if (dc.ColumnName == strFldName)
            {
                return true;
            }
        }
        return false;
    }

    // 增加表字段
    public static bool AddField(string strTblName, string strFldName)
    {
        // Defaults to a Text column of size 255, which the overload below turns into
        // nvarchar(255).
        return AddField(strTblName, strFldName, "Text", "255");
    }

    /// <summary>
    /// Adds a column of one of the types GetTblCol reports (Text of a size, Integer, DateTime, Decimal).
    /// </summary>
    public static bool AddField(string strTblName, string strFldName, string strType, string strSize)
    {
        int nSize;
        string strSqlType;
        // Any strType other than the three named ones, Text included, falls to the default branch
        // and becomes an nvarchar column.
        switch (strType)
        {
            case "Integer": strSqlType = "int"; break;
            case "DateTime": strSqlType = "datetime"; break;
            case "Decimal": strSqlType = "decimal(18,2)"; break;
            // A size from 1 to 4000 becomes nvarchar(size). Anything else, such as 0, 5000 or
            // non-numeric text, becomes nvarchar(max).
            default: strSqlType = int.TryParse(strSize, out nSize) && nSize > 0 && nSize <= 4000 ? "nvarchar(" + nSize + ")" : "nvarchar(max)"; break;
        }
        // Returns false, with the error logged by RunSqlCmd, when the column cannot be added, for
        // instance because a column of that name already exists.
        return LayUtilDA.RunSqlCmd(new SqlCommand("ALTER TABLE [" + LayUtilDA.QuoteName(strTblName) + "] ADD [" + LayUtilDA.QuoteName(strFldName) + "] " + strSqlType));
    }

    // Removes a column.
    public static bool DelField(string strTblName, string strFldName)
    {
        // Returns false, with the error logged, when the column does not exist or the server
        // refuses to drop it.
        return LayUtilDA.RunSqlCmd(new SqlCommand("ALTER TABLE [" + LayUtilDA.QuoteName(strTblName) + "] DROP COLUMN [" + LayUtilDA.QuoteName(strFldName) + "]"));
    }
}
