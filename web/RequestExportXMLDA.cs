/*
 * Reads, adds and deletes rows of the requestexportxml table, where each row pairs an XML tag name
 * with a request data field. Every method runs one parameterized statement through LayUtilDA.
 */
using System;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// The tags of a request's XML export: each row names an XML tag and the request field it carries.
/// </summary>
public class RequestExportXMLDA
{
    /// <summary>
    /// Rows come back in id order, so tags keep the order in which they were added. The method
    /// returns null when the query yields no table.
    /// </summary>
    public static DataTable GetTagList()
    {
        SqlCommand objCommand = new SqlCommand();
        objCommand.CommandText = "SELECT * FROM [requestexportxml] ORDER BY sys_requestexportxml_id";
        objCommand.CommandType = CommandType.Text;
        DataSet ds = LayUtilDA.GetDSCMD(objCommand);
        if (ds == null || ds.Tables.Count <= 0) return null;
        return ds.Tables[0];
    }

    /// <summary>
    /// Stores one tag and field pair. The id column is not written.
    /// </summary>
    public static bool InsTag(string strTag, string strField)
    {
        SqlCommand objCommand = new SqlCommand();
        objCommand.CommandText = "INSERT INTO [requestexportxml] (sys_xmltagname, sys_datafield) VALUES (@strTag, @strField)";
        objCommand.CommandType = CommandType.Text;
        objCommand.Parameters.AddWithValue("@strTag", strTag);
        objCommand.Parameters.AddWithValue("@strField", strField);
        return LayUtilDA.RunSqlCmd(objCommand);
    }

    /// <summary>
    /// Deletes one tag row by id. An unknown id removes nothing.
    /// </summary>
    public static bool DelTag(string strId)
    {
        SqlCommand objCommand = new SqlCommand();
        objCommand.CommandText = "DELETE FROM [requestexportxml] WHERE sys_requestexportxml_id=@strId";
        objCommand.CommandType = CommandType.Text;
        objCommand.Parameters.AddWithValue("@strId", strId);
        return LayUtilDA.RunSqlCmd(objCommand);
    }
}
