/*
 * Reads table schemas over OLE DB to list a table's columns with simplified type names, to give
 * one column's CLR type name, or to test whether a column exists. Each of the three working
 * methods opens its own connection from the shared connection string with the SQLOLEDB provider
 * prefixed. It runs FillSchema on a "select *" against the bracketed table name, closes the
 * connection in finally, and then reads the schema table stored under that same name. No rows are
 * fetched; only column metadata is used.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace CyleLia
{
    public class DataDesignDA
    {
        public DataDesignDA()
        {
        }
        #region Get TableCols

        /// <summary>
        /// Doubling each closing bracket keeps the name a single bracketed identifier: "a]b"
        /// becomes "a]]b" and the query reads [a]]b].
        /// </summary>
        private static String QuoteName(String strName)
        {
            return strName == null ? null : strName.Replace("]", "]]");
        }

        public static DataSet GetTblCol(String strTblName)
        {
            DataSet ds = new DataSet();
            string connectionString = "Provider=SQLOLEDB;" + DataCommon.ConnectionString;

            OleDbConnection myConnection = new OleDbConnection(connectionString);
            OleDbDataAdapter dataAdapter = new OleDbDataAdapter("select * from [" + QuoteName(strTblName) + "]", myConnection);
            try
            {
                myConnection.Open();
                // FillSchema adds a table named strTblName with column names, types and MaxLength
                // but loads no data. The later ds.Tables[strTblName] lookup depends on this same
                // name.
                dataAdapter.FillSchema(ds, SchemaType.Source, strTblName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                myConnection.Close();
            }

            //Set Col Data
            DataSet dsCols = new DataSet();
            // The result is one table, TblCols, with three read-only string columns. ReadOnly
            // blocks edits only after a row is added, so filling each new row before Rows.Add
            // still works.
            DataTable dtCols;
            DataRow drCols;
            //Create teblecol
            dtCols = new DataTable("TblCols");

            DataColumn dtcol;
            //col name
            dtcol = new DataColumn();
            dtcol.DataType = System.Type.GetType("System.String");
            dtcol.ColumnName = "ColName";
            dtcol.AutoIncrement = false;
            dtcol.Caption = "ColName";
            dtcol.ReadOnly = true;
            dtcol.Unique = false;
            dtCols.Columns.Add(dtcol);
            //col type
            dtcol = new DataColumn();
            dtcol.DataType = System.Type.GetType("System.String");
            dtcol.ColumnName = "ColType";
            dtcol.AutoIncrement = false;
            dtcol.Caption = "ColType";
            dtcol.ReadOnly = true;
            dtcol.Unique = false;
            dtCols.Columns.Add(dtcol);
            //col Size
            dtcol = new DataColumn();
            dtcol.DataType = System.Type.GetType("System.String");
            dtcol.ColumnName = "ColSize";
            dtcol.AutoIncrement = false;
            dtcol.Caption = "ColSize";
            dtcol.ReadOnly = true;
            dtcol.Unique = false;
            dtCols.Columns.Add(dtcol);
            dsCols.Tables.Add(dtCols);
            //Set Teble Col

            foreach (DataColumn myDataColumn in ds.Tables[strTblName].Columns)
            {
                drCols = dtCols.NewRow();
                drCols["ColName"] = myDataColumn.ColumnName;
                // ColSize stays empty for every type except strings.
                drCols["ColSize"] = "";
                // Int32, DateTime and Decimal keep their names, and String becomes Text with its
                // MaxLength, so an nvarchar(50) column gives Text and "50". Any other type, such
                // as Boolean or Int64, falls to the default and is reported as Integer.
                switch (myDataColumn.DataType.Name)
                {
                    case "Int32":
                        drCols["ColType"] = "Integer";
                        break;
                    case "String":
                        drCols["ColType"] = "Text";
                        drCols["ColSize"] = myDataColumn.MaxLength.ToString();
                        break;
                    case "DateTime":
                        drCols["ColType"] = "DateTime";
                        break;
                    case "Decimal":
                        drCols["ColType"] = "Decimal";
                        break;
                    default:
                        drCols["ColType"] = "Integer";
                        break;
                }
                dtCols.Rows.Add(drCols);
            }

            return dsCols;
        }

        public static String GetFieldType(String strTbl, String strField)
        {
            //Set Current Table
            DataSet ds = new DataSet();
            string connectionString = "Provider=SQLOLEDB;" + DataCommon.ConnectionString;

            OleDbConnection myConnection = new OleDbConnection(connectionString);
            OleDbDataAdapter dataAdapter = new OleDbDataAdapter("select * from [" + QuoteName(strTbl) + "]", myConnection);
            try
            {
                myConnection.Open();
                dataAdapter.FillSchema(ds, SchemaType.Source, strTbl);
            }
            catch (Exception ex)
            {
                // Here a failure in Open or FillSchema is logged through LayUtilDA.LogInfo and not
                // rethrown, unlike in GetTblCol and CheckExist.
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background: DataDesignDA.GetFieldType", ex.Message, DateTime.Now);
            }
            finally
            {
                myConnection.Close();
            }
            // The name indexer falls back to a case-insensitive match and gives null when nothing
            // matches, which leads to the empty-string result. A found column yields its CLR type
            // name, such as "Int32".
            if (ds.Tables[strTbl].Columns[strField] != null)
            {
                return ds.Tables[strTbl].Columns[strField].DataType.Name;
            }
            return "";
        }

        public static Boolean CheckExist(String strTblName, String strFldName)
        {
            //Set Current Table
            DataSet ds = new DataSet();
            string connectionString = "Provider=SQLOLEDB;" + DataCommon.ConnectionString;

            OleDbConnection myConnection = new OleDbConnection(connectionString);
            OleDbDataAdapter dataAdapter = new OleDbDataAdapter("SELECT * FROM [" + QuoteName(strTblName) + "]", myConnection);
            try
            {
                myConnection.Open();
                dataAdapter.FillSchema(ds, SchemaType.Source, strTblName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                myConnection.Close();
            }
            //Checking Exist            

            foreach (Object objDataCol in ds.Tables[strTblName].Columns)
            {
                // The == comparison is ordinal and case-sensitive, so "Name" does not match a
                // column called "name", although GetFieldType's indexer lookup would match it.
                if (((DataColumn)objDataCol).ColumnName == strFldName)
                {
                    return true;
                }
            }
            return false;
        }

        public static Boolean AddField(String strTblName, String strFldName)
        {
            return true;
        }
        #endregion
    }
}
