/*
 * Keeps a tree of change request types in the changerequesttype table, along with the approval
 * template rows and approval dependency rows attached to each type. The code treats each type id
 * as a slash-separated path, and a type's parent id is that path without its last segment. Every
 * method builds a parameterized SqlCommand and hands it to LayUtilDA: GetDSCMD for reads,
 * RunSqlCmd for writes. The moving methods UpdReqTypeName, DragDropSub and DragDropMerge first
 * read a node and its subtree, ordered by depth. For each row they then insert a copy under the
 * new path, re-point children and referencing rows, and delete the old row, using one transaction
 * per row. DelItemByReqType removes a type's template and action rows before it removes the type
 * row itself.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// Summary description for LibChgReqTypeDA
/// </summary>
public class LibChgReqTypeDA
{

    /// <summary>
    /// GetChgReqTypeNodes by parent type
    /// </summary>
    /// <returns></returns>
	public static DataSet GetChgReqTypeNodes(string strParentType)
    {
        // Returns the direct children of one type, or the root types when strParentType is empty.
        // The empty string is the only way to reach rows whose parent column is NULL, because an
        // equality test never matches NULL.
        SqlCommand sqlcom = new SqlCommand();

        if (strParentType == "")
        {
            // Roots have a NULL parent because InsReqType and the moving methods write DBNull
            // rather than an empty string when no parent is given.
            sqlcom.CommandText = "SELECT * FROM [changerequesttype] WHERE [sys_change_requesttypeparent_id] is NULL";
        }
        else
        {
            sqlcom.CommandText = "SELECT * FROM [changerequesttype] WHERE [sys_change_requesttypeparent_id]=@sys_change_requesttypeparent_id";
            
            SqlParameter parms = new SqlParameter();
            parms.ParameterName = "@sys_change_requesttypeparent_id";
            parms.Direction = ParameterDirection.Input;
            // The match is exact on the stored parent column, so for "A" the result holds rows
            // whose parent is "A" and not their own children such as "A/B/D".
            parms.Value = strParentType;
            sqlcom.Parameters.Add(parms);
        }
        sqlcom.CommandType = CommandType.Text;


        // Callers in this class check the returned DataSet for null and for an empty table list
        // before reading rows from it.
        return LayUtilDA.GetDSCMD(sqlcom);
    }

    /// <summary>
    /// GetReqTypeInfo
    /// </summary>
    /// <param name="strReqTypeId"></param>
    /// <returns></returns>
    public static DataSet GetReqTypeInfo(string strReqTypeId)
    {
        // An empty id does not mean "no type": it returns the whole table. As a result,
        // CheckExist("") is true whenever at least one type exists.
        if (strReqTypeId == "")
        {
            return LayUtilDA.GetDSSQL("SELECT * FROM [changerequesttype]");
        }
        // For a non-empty id, only the row with exactly that id is returned, so "A/B" does not
        // match "A/B/D".
        SqlCommand sqlcom = new SqlCommand();
        sqlcom.CommandText = "SELECT * FROM [changerequesttype] WHERE [sys_change_requesttype_id]=@sys_change_requesttype_id";
        sqlcom.CommandType = CommandType.Text;
        
         SqlParameter parms = new SqlParameter();
         parms.ParameterName = "@sys_change_requesttype_id";
         parms.Direction = ParameterDirection.Input;
         parms.Value = strReqTypeId;
         sqlcom.Parameters.Add(parms);

        return LayUtilDA.GetDSCMD(sqlcom);
    }

    /// <summary>
    /// CheckExist
    /// </summary>
    /// <param name="strType"></param>
    /// <returns></returns>
    public static bool CheckExist(string strType)
    {
        // Existence is decided purely by whether GetReqTypeInfo returns at least one row for the
        // id.
        DataSet dsNodes = GetReqTypeInfo(strType);

        // A null DataSet, a DataSet with no tables, or a table with zero rows all count as not
        // existing.
        if (dsNodes != null && dsNodes.Tables.Count > 0 && dsNodes.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// InsReqType
    /// </summary>
    /// <param name="strNewType"></param>
    /// <param name="strParent"></param>
    /// <returns></returns>
    public static bool InsReqType(string strNewType, string strParent, string strApprovalStatus, int strDepth, string strAssgnType, string strAssgnto)
    {
        // Inserts a single type row. The caller supplies the full path id, the parent path and the
        // depth, because nothing here derives one of them from the others.
        SqlCommand sqlcom = new SqlCommand(); ;
        sqlcom.CommandText = "INSERT INTO [changerequesttype]" +
            "([sys_change_requesttype_id], [sys_change_requesttypeparent_id],[sys_approvalstatus],[sys_change_requesttype_depth], [sys_change_requesttype_assigntype],[sys_change_requesttype_assignto])" +
            " VALUES(@sys_change_requesttype_id, @sys_change_requesttypeparent_id,@sys_approvalstatus, @sys_change_requesttype_depth,@sys_change_requesttype_assigntype,@sys_change_requesttype_assignto)";
        sqlcom.CommandType = CommandType.Text;

         SqlParameter parms = new SqlParameter();
         parms.ParameterName = "@sys_change_requesttype_id";
         parms.Direction = ParameterDirection.Input;
         parms.Value = strNewType;
         sqlcom.Parameters.Add(parms);

         parms = new SqlParameter();
         parms.ParameterName = "@sys_change_requesttypeparent_id";
         parms.Direction = ParameterDirection.Input;

         // An empty parent is stored as NULL, so the new row is listed among the roots by
         // GetChgReqTypeNodes("").
         if (strParent != "")
         {
             parms.Value = strParent;
         }
         else
         {
             parms.Value = DBNull.Value;             
         }
         sqlcom.Parameters.Add(parms);

         parms = new SqlParameter();
         parms.ParameterName = "@sys_change_requesttype_depth";
         parms.Direction = ParameterDirection.Input;
         // The depth is stored exactly as given. The moving methods sort their subtree by this
         // column and treat the first row as the moved node, so a child's depth needs to exceed
         // its parent's.
         parms.Value = strDepth;
         sqlcom.Parameters.Add(parms);
         
         parms = new SqlParameter();
         parms.ParameterName = "@sys_approvalstatus";
         parms.Direction = ParameterDirection.Input;
         
         // Unlike the parent and the two assignment columns, an empty approval status is written
         // as an empty string and not as NULL.
         parms.Value = strApprovalStatus;
         
         sqlcom.Parameters.Add(parms);

         parms = new SqlParameter();
         parms.ParameterName = "@sys_change_requesttype_assigntype";
         parms.Direction = ParameterDirection.Input;

         // An empty assignment type is written as NULL; the assignment target below follows the
         // same rule.
         if (strAssgnType != "")
         {
             parms.Value = strAssgnType;
         }
         else
         {
             parms.Value = DBNull.Value;
         }
         sqlcom.Parameters.Add(parms);

         parms = new SqlParameter();
         parms.ParameterName = "@sys_change_requesttype_assignto";
         parms.Direction = ParameterDirection.Input;

         if (strAssgnto != "")
         {
             parms.Value = strAssgnto;
         }
         else
         {
             parms.Value = DBNull.Value;
         }
         sqlcom.Parameters.Add(parms);

        // The boolean from RunSqlCmd is handed straight back to the caller.
        return LayUtilDA.RunSqlCmd(sqlcom);
    }


    /// <summary>
    /// UpdReqType
    /// </summary>
    /// <param name="strType"></param>
    /// <param name="strApprovalStatus"></param>
    /// <returns></returns>
    public static bool UpdReqType(string strType, string strApprovalStatus, string strAssgnType, string strAssgnto)
    {
        // Changes only the approval status and the assignment columns of one row. The id, parent,
        // depth and all descendant rows are left as they are; renaming goes through UpdReqTypeName
        // instead.
        SqlCommand sqlcom = new SqlCommand();
        sqlcom.CommandText = "UPDATE changerequesttype SET sys_approvalstatus=@sys_approvalstatus, sys_change_requesttype_assigntype=@sys_change_requesttype_assigntype, sys_change_requesttype_assignto=@sys_change_requesttype_assignto" +
            " WHERE sys_change_requesttype_id=@sys_change_requesttype_id";
        sqlcom.CommandType = CommandType.Text;

         SqlParameter parms = new SqlParameter();
         parms.ParameterName = "@sys_change_requesttype_id";
         parms.Direction = ParameterDirection.Input;
         parms.Value = strType;
         sqlcom.Parameters.Add(parms);

         parms = new SqlParameter();
         parms.ParameterName = "@sys_approvalstatus";
         parms.Direction = ParameterDirection.Input;
         // The approval status is written as given, empty string included. The two assignment
         // columns below turn "" into NULL, so passing "" clears them.
         parms.Value = strApprovalStatus;
         sqlcom.Parameters.Add(parms);

         parms = new SqlParameter();
         parms.ParameterName = "@sys_change_requesttype_assigntype";
         parms.Direction = ParameterDirection.Input;

         if (strAssgnType != "")
         {
             parms.Value = strAssgnType;
         }
         else
         {
             parms.Value = DBNull.Value;
         }
         sqlcom.Parameters.Add(parms);

         parms = new SqlParameter();
         parms.ParameterName = "@sys_change_requesttype_assignto";
         parms.Direction = ParameterDirection.Input;

         if (strAssgnto != "")
         {
             parms.Value = strAssgnto;
         }
         else
         {
             parms.Value = DBNull.Value;
         }
         sqlcom.Parameters.Add(parms);

        // When no row has the id, the update touches nothing; the result is whatever RunSqlCmd
        // reports for that.
        return LayUtilDA.RunSqlCmd(sqlcom);
    }

    /// <summary>
    /// UpdReqTypeName
    /// </summary>
    /// <param name="strNewType"></param>
    /// <param name="strOldType"></param>
    /// <returns></returns>
    public static bool UpdReqTypeName(string strNewType, string strOldType, string strParent,string strAssgnType, string strAssgnto)
    {
        // Renames a type, and moves it under strParent, by copying every row of its subtree to a
        // new id and deleting the old row. References to the old ids in children, changes, actions
        // and approval templates are rewritten to the new ids along the way.
        SqlCommand sqlcom = new SqlCommand();

        // The old id itself and every id starting with the old id plus a slash pick up the node
        // and every descendant path. Ordering by
        // depth puts the renamed node first and every parent ahead of its children, which the
        // parent derivation below relies on.
        sqlcom.CommandText = "SELECT * FROM changerequesttype WHERE (sys_change_requesttype_id=@sys_change_requesttype_id OR LEFT(sys_change_requesttype_id, LEN(@sys_change_requesttype_id) + 1)=@sys_change_requesttype_id + '/') ORDER BY sys_change_requesttype_depth";
        sqlcom.CommandType = CommandType.Text;
       
        SqlParameter parms = new SqlParameter();
        parms.ParameterName = "@sys_change_requesttype_id";
        parms.Direction = ParameterDirection.Input;
        // For old id "A/B" this matches "A/B" and "A/B/D", but not "A/BC".
        parms.Value = strOldType;

        sqlcom.Parameters.Add(parms);

        // The subtree is read once into a snapshot. Later iterations take the old ids and old
        // parent ids from this snapshot, even after earlier iterations have rewritten the
        // database.
        DataSet ds = LayUtilDA.GetDSCMD(sqlcom);

        // One connection object serves every row: it is opened at the top of each row's try block
        // and closed after that row commits.
        SqlConnection sqlcon = new SqlConnection(DataCommon.ConnectionString);
        SqlTransaction sqlTran = null;

        // If the old id matches no rows, no transaction runs and the method still returns true.
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // j counts the rows handled so far. j == 1 marks the first row, which the depth
            // ordering makes the renamed node itself.
            int j = 0;
            for (int i = 0; i < ds.Tables[0].Rows.Count; ++i)
            {
                j++;

                DataRow dr = ds.Tables[0].Rows[i];
                string strType = dr["sys_change_requesttype_id"].ToString();
                string strParentT = dr["sys_change_requesttypeparent_id"].ToString();

                // Example: old "A/B", new "A/X" and row "A/B/D/E" give str1 = "D/E" and the new id
                // "A/X/D/E".
                string strNewValue = strNewType;
                // The +1 skips the slash after the old prefix. A row with no parent, or no path
                // beyond the old id, keeps strNewType as its new id; the renamed node itself is
                // such a row.
                if (strParentT != "" && strType.Length > strOldType.Length)
                {
                    string str1 = strType.Substring(strOldType.Length + 1);

                    strNewValue = strNewType + "/" + str1;
                }

                
                string strD = "";
                string strNewParent = "";
                // The renamed node takes its parent from the caller, so it can change position in
                // the tree as well as its name.
                if (j == 1)
                {
                    strNewParent = strParent;
                }
                else if (dr["sys_change_requesttypeparent_id"].ToString() != "")
                {
                    // strD is the row's last path segment, found by cutting the old parent id plus
                    // its slash from the old id. For "A/B/D" with parent "A/B" it is "D".
                    strD = dr["sys_change_requesttype_id"].ToString().Substring(dr["sys_change_requesttypeparent_id"].ToString().Length + 1);

                    // Removing "/" plus strD from the new id gives the new parent: "A/X/D" minus
                    // "/D" is "A/X". That is the id inserted for the parent row in an earlier
                    // iteration.
                    strNewParent = strNewValue.Substring(0, strNewValue.Length - strD.Length - 1);
                }
                else
                {
                    // A row after the first one that has no parent stays a root.
                    strNewParent = "";
                }
                

                // Each row gets its own transaction. If a row fails, only that row is rolled back;
                // rows finished in earlier iterations stay committed and the remaining rows are
                // not processed.
                try
                {
                    sqlcon.Open();
                    sqlTran = sqlcon.BeginTransaction();

                    // The new row is inserted first, so that every value later re-pointed inside
                    // this transaction names a row that already exists in the table.
                    sqlcom = new SqlCommand();
                    sqlcom.CommandText = "INSERT INTO changerequesttype" +
                                            " (sys_change_requesttype_id, sys_change_requesttypeparent_id, sys_approvalstatus, sys_change_requesttype_depth, sys_change_requesttype_assigntype, sys_change_requesttype_assignto)" +
                                            " VALUES (@sys_change_requesttype_id, @sys_change_requesttypeparent_id, @sys_approvalstatus, @sys_change_requesttype_depth, @sys_change_requesttype_assigntype, @sys_change_requesttype_assignto)";

                    sqlcom.CommandType = CommandType.Text;

                     parms = new SqlParameter();
                     parms.ParameterName = "@sys_change_requesttype_id";
                     parms.Direction = ParameterDirection.Input;
                     parms.Value = strNewValue;
                     sqlcom.Parameters.Add(parms);

                     parms = new SqlParameter();
                     parms.ParameterName = "@sys_change_requesttypeparent_id";
                     parms.Direction = ParameterDirection.Input;

                     if (strNewParent!="")
                     {
                         parms.Value = strNewParent; 
                     }
                     else
                     {
                         parms.Value = DBNull.Value;
                     }
                     sqlcom.Parameters.Add(parms);

                     parms = new SqlParameter();
                     parms.ParameterName = "@sys_approvalstatus";
                     parms.Direction = ParameterDirection.Input;
                     // The approval status and the depth are copied from the old row; the depth is
                     // passed in its string form.
                     parms.Value = dr["sys_approvalstatus"].ToString();
                     sqlcom.Parameters.Add(parms);

                     parms = new SqlParameter();
                     parms.ParameterName = "@sys_change_requesttype_depth";
                     parms.Direction = ParameterDirection.Input;
                     parms.Value = dr["sys_change_requesttype_depth"].ToString();
                     sqlcom.Parameters.Add(parms);

                     parms = new SqlParameter();
                     parms.ParameterName = "@sys_change_requesttype_assigntype";
                     parms.Direction = ParameterDirection.Input;

                     // Assignment type and target come from the method arguments, not from the old
                     // row. Every row in the renamed subtree therefore gets the same assignment,
                     // and an empty argument is written as NULL.
                     if (strAssgnType != "")
                     {
                         parms.Value = strAssgnType;
                     }
                     else
                     {
                         parms.Value = DBNull.Value;
                     }
                     sqlcom.Parameters.Add(parms);

                     parms = new SqlParameter();
                     parms.ParameterName = "@sys_change_requesttype_assignto";
                     parms.Direction = ParameterDirection.Input;

                     if (strAssgnto != "")
                     {
                         parms.Value = strAssgnto;
                     }
                     else
                     {
                         parms.Value = DBNull.Value;
                     }
                     sqlcom.Parameters.Add(parms);

                     // Each command is enlisted in sqlTran and run on sqlcon, so the insert, the
                     // four updates and the delete commit or roll back together.
                     sqlcom.Transaction = sqlTran;
                     LayUtilDA.RunSqlCmd(sqlcom, sqlcon);

                    sqlcom= new SqlCommand();
                    // Direct children of the old row now point to the new id. When a child's own
                    // turn comes, it is copied again and this same update is repeated for its
                    // children.
                    sqlcom.CommandText = "UPDATE changerequesttype SET sys_change_requesttypeparent_id=@strNewType WHERE sys_change_requesttypeparent_id=@strOldType";
                    sqlcom.CommandType = CommandType.Text;

                     parms = new SqlParameter();
                     parms.ParameterName = "@strNewType";
                     parms.Direction = ParameterDirection.Input;
                     parms.Value = strNewValue;
                     sqlcom.Parameters.Add(parms);

                     parms = new SqlParameter();
                     parms.ParameterName = "@strOldType";
                     parms.Direction = ParameterDirection.Input;
                     parms.Value = strType;
                     sqlcom.Parameters.Add(parms);

                     sqlcom.Transaction = sqlTran;
                     LayUtilDA.RunSqlCmd(sqlcom,sqlcon);

                     sqlcom = new SqlCommand();
                     // Change records that use the old type id are moved to the new one.
                     sqlcom.CommandText = "UPDATE change SET sys_change_requesttype=@strNewType WHERE sys_change_requesttype=@strOldType";
                     sqlcom.CommandType = CommandType.Text;

                     parms = new SqlParameter();
                     parms.ParameterName = "@strNewType";
                     parms.Direction = ParameterDirection.Input;
                     parms.Value = strNewValue;
                     sqlcom.Parameters.Add(parms);

                     parms = new SqlParameter();
                     parms.ParameterName = "@strOldType";
                     parms.Direction = ParameterDirection.Input;
                     parms.Value = strType;
                     sqlcom.Parameters.Add(parms);

                     sqlcom.Transaction = sqlTran;
                     LayUtilDA.RunSqlCmd(sqlcom,sqlcon);

                    //Move change chgreq Type table
                    sqlcom = new SqlCommand();
                    // Request type action rows follow the renamed id.
                    sqlcom.CommandText = "UPDATE requesttypeactions SET sys_change_requesttype_id=@strNewType WHERE sys_change_requesttype_id=@strOldType";
                    sqlcom.CommandType = CommandType.Text;

                    parms = new SqlParameter();
                    parms.ParameterName = "@strNewType";
                    parms.Direction = ParameterDirection.Input;
                    parms.Value = strNewValue;
                    sqlcom.Parameters.Add(parms);

                    parms = new SqlParameter();
                    parms.ParameterName = "@strOldType";
                    parms.Direction = ParameterDirection.Input;
                    parms.Value = strType;
                    sqlcom.Parameters.Add(parms);

                    sqlcom.Transaction = sqlTran;
                    LayUtilDA.RunSqlCmd(sqlcom,sqlcon);


                    //UPD Approvaltemplate
                    sqlcom = new SqlCommand();
                    // Approval template rows follow the renamed id. Their approval ids do not
                    // change, so dependency rows keyed on those ids need no update.
                    sqlcom.CommandText = "UPDATE changeapprovaltemplate SET sys_change_requesttype_id=@strNewType WHERE sys_change_requesttype_id=@strOldType";
                    sqlcom.CommandType = CommandType.Text;

                    parms = new SqlParameter();
                    parms.ParameterName = "@strNewType";
                    parms.Direction = ParameterDirection.Input;
                    parms.Value = strNewValue;
                    sqlcom.Parameters.Add(parms);

                    parms = new SqlParameter();
                    parms.ParameterName = "@strOldType";
                    parms.Direction = ParameterDirection.Input;
                    parms.Value = strType;
                    sqlcom.Parameters.Add(parms);

                    sqlcom.Transaction = sqlTran;
                    LayUtilDA.RunSqlCmd(sqlcom,sqlcon);

                    //Del
                    sqlcom = new SqlCommand();
                    // The old row is deleted last, after its children, changes, actions and
                    // templates have been moved to the new id.
                    sqlcom.CommandText = "DELETE FROM changerequesttype WHERE sys_change_requesttype_id=@strOldType";
                    sqlcom.CommandType = CommandType.Text;

                     parms = new SqlParameter();
                     parms.ParameterName = "@strOldType";
                     parms.Direction = ParameterDirection.Input;
                     parms.Value = strType;
                     sqlcom.Parameters.Add(parms);

                     sqlcom.Transaction = sqlTran;
                     LayUtilDA.RunSqlCmd(sqlcom,sqlcon);

                    // The connection is closed after each commit so the next iteration can open it
                    // again; opening an already open SqlConnection throws.
                    sqlTran.Commit();

                    sqlcon.Close();

                }
                catch (Exception ex)
                {
                    // On any failure the current row's statements are undone, the connection is
                    // closed if it is still open, and false is returned. The exception itself is
                    // discarded.
                    if (sqlTran != null)
                    {
                        sqlTran.Rollback();
                    }
                    if(sqlcon.State!=System.Data.ConnectionState.Closed)
                    sqlcon.Close();
                    return false;
                }
            }
        }

        // The method also returns true when the old id matched nothing.
        return true;
    }


    /// <summary>
    /// DelDependByReqType
    /// </summary>
    /// <param name="strType"></param>
    /// <returns></returns>
    public static bool DelDependByReqType(string strType)
    {
        SqlCommand sqlcom = new SqlCommand();
        sqlcom.CommandType = CommandType.Text;
        sqlcom.CommandText = "DELETE FROM changeapprovaltemplate WHERE sys_change_requesttype_id=@strType";
         sqlcom.Parameters.AddWithValue("@strType", strType);

         LayUtilDA.RunSqlCmd(sqlcom);

        sqlcom = new SqlCommand();
        sqlcom.CommandType = CommandType.Text;
        sqlcom.CommandText = "DELETE FROM requesttypeactions WHERE sys_change_requesttype_id=@strType";
         sqlcom.Parameters.AddWithValue("@strType", strType);

         return LayUtilDA.RunSqlCmd(sqlcom);
    }

    /// <summary>
    /// DelItemByReqType
    /// </summary>
    /// <param name="strType"></param>
    /// <returns></returns>
    public static bool DelItemByReqType(string strType)
    {
        DelDependByReqType(strType);

        SqlCommand sqlcom = new SqlCommand();
        sqlcom.CommandType = CommandType.Text;
        
        sqlcom.CommandText = "DELETE FROM changerequesttype WHERE sys_change_requesttype_id=@strType";        
        SqlParameter parms = new SqlParameter();
        parms.ParameterName = "@strType";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strType;
        sqlcom.Parameters.Add(parms);

        return LayUtilDA.RunSqlCmd(sqlcom);
    }

    /// <summary>
    /// DragDropSub
    /// </summary>
    /// <param name="strNewType"></param>
    /// <param name="strOldType"></param>
    /// <param name="strParent"></param>
    /// <returns></returns>
    public static bool DragDropSub(string strNewType, string strOldType, string strParent)
    {
        // Moves a node and its subtree under a new path with the same per-row copy, re-point and
        // delete steps as UpdReqTypeName. Here each copied row keeps its own assignment values,
        // and only child rows and change records are re-pointed before the old row is deleted.
        SqlCommand sqlcom = new SqlCommand();
        

        // This is the same subtree query as in UpdReqTypeName: the node plus every id that starts
        // with its id and a slash, ordered by depth so parents come before children.
        sqlcom.CommandText = "SELECT * FROM changerequesttype WHERE (sys_change_requesttype_id=@sys_change_requesttype_id OR LEFT(sys_change_requesttype_id, LEN(@sys_change_requesttype_id) + 1)=@sys_change_requesttype_id + '/') ORDER BY sys_change_requesttype_depth";
        sqlcom.CommandType = CommandType.Text;

        SqlParameter parms = new SqlParameter();
        parms.ParameterName = "@sys_change_requesttype_id";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strOldType;
        sqlcom.Parameters.Add(parms);

        // The snapshot supplies the old ids and parents for every iteration, whatever earlier
        // iterations have written.
        DataSet ds = LayUtilDA.GetDSCMD(sqlcom);

        SqlConnection sqlcon = new SqlConnection(DataCommon.ConnectionString);
        SqlTransaction sqlTran = null;

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // j == 1 identifies the dragged node, which comes first because of the depth ordering.
            int j = 0;
            for (int i = 0; i < ds.Tables[0].Rows.Count; ++i)
            {
                j++;

                DataRow dr = ds.Tables[0].Rows[i];
                string strType = dr["sys_change_requesttype_id"].ToString();
                string strParentT = dr["sys_change_requesttypeparent_id"].ToString();

                // Example: dropping "A/B" as "C/B" turns row "A/B/D" into "C/B/D".
                string strNewValue = strNewType;
                if (strParentT != "" && strType.Length > strOldType.Length)
                {
                    string str1 = strType.Substring(strOldType.Length + 1);

                    strNewValue = strNewType + "/" + str1;
                }
                

                string strD = "";
                string strNewParent = "";
                if (j == 1)
                {
                    // The dragged node's new parent is taken from the strParent argument as given;
                    // an empty value makes it a root.
                    strNewParent = strParent;
                }
                else if (dr["sys_change_requesttypeparent_id"].ToString() != "")
                {
                    // strD is the row's last segment, which is its old id with the old parent id
                    // and slash removed.
                    strD = dr["sys_change_requesttype_id"].ToString().Substring(dr["sys_change_requesttypeparent_id"].ToString().Length + 1);

                    // Example: new id "C/B/D" with strD "D" gives the parent "C/B", which was
                    // inserted in an earlier iteration.
                    strNewParent = strNewValue.Substring(0, strNewValue.Length - strD.Length - 1);
                }
                else
                {
                    strNewParent = "";
                }
                


                // Each row runs in its own transaction. A failure rolls back only the current row
                // and stops the loop, leaving rows from earlier iterations committed.
                try
                {
                    sqlcon.Open();
                    sqlTran = sqlcon.BeginTransaction();

                    sqlcom = new SqlCommand();
                    sqlcom.CommandText = "INSERT INTO changerequesttype" +
                                            " (sys_change_requesttype_id, sys_change_requesttypeparent_id, sys_approvalstatus, sys_change_requesttype_depth, sys_change_requesttype_assigntype, sys_change_requesttype_assignto)" +
                                            " VALUES (@sys_change_requesttype_id, @sys_change_requesttypeparent_id, @sys_approvalstatus, @sys_change_requesttype_depth, @sys_change_requesttype_assigntype, @sys_change_requesttype_assignto)";
                    sqlcom.CommandType = CommandType.Text;

                     parms = new SqlParameter();
                     parms.ParameterName = "@sys_change_requesttype_id";
                     parms.Direction = ParameterDirection.Input;
                     parms.Value = strNewValue;
                     sqlcom.Parameters.Add(parms);

                     parms = new SqlParameter();
                     parms.ParameterName = "@sys_change_requesttypeparent_id";
                     parms.Direction = ParameterDirection.Input;

                     if (strNewParent != "")
                     {
                         parms.Value = strNewParent;
                     }
                     else
                     {
                         parms.Value = DBNull.Value;
                     }
                     sqlcom.Parameters.Add(parms);

                     parms = new SqlParameter();
                     parms.ParameterName = "@sys_approvalstatus";
                     parms.Direction = ParameterDirection.Input;
                     // The approval status and the depth are copied from the old row as strings.
                     parms.Value = dr["sys_approvalstatus"].ToString();
                     sqlcom.Parameters.Add(parms);

                     parms = new SqlParameter();
                     parms.ParameterName = "@sys_change_requesttype_depth";
                     parms.Direction = ParameterDirection.Input;
                     parms.Value = dr["sys_change_requesttype_depth"].ToString();
                     sqlcom.Parameters.Add(parms);

                     parms = new SqlParameter();
                     parms.ParameterName = "@sys_change_requesttype_assigntype";
                     parms.Direction = ParameterDirection.Input;

                     // The assignment type and target are carried over from the old row; an empty
                     // value becomes NULL.
                     if (dr["sys_change_requesttype_assigntype"].ToString() != "")
                     {
                         parms.Value = dr["sys_change_requesttype_assigntype"].ToString();
                     }
                     else
                     {
                         parms.Value = DBNull.Value;
                     }
                     sqlcom.Parameters.Add(parms);

                     parms = new SqlParameter();
                     parms.ParameterName = "@sys_change_requesttype_assignto";
                     parms.Direction = ParameterDirection.Input;

                     if (dr["sys_change_requesttype_assignto"].ToString() != "")
                     {
                         parms.Value = dr["sys_change_requesttype_assignto"].ToString();
                     }
                     else
                     {
                         parms.Value = DBNull.Value;
                     }
                     sqlcom.Parameters.Add(parms);

                     // The insert, the two updates and the delete share sqlTran and sqlcon, so
                     // they commit or roll back together.
                     sqlcom.Transaction = sqlTran;
                     LayUtilDA.RunSqlCmd(sqlcom,sqlcon);



                    sqlcom = new SqlCommand();
                    // Children of the old row are pointed at the new id before the old row is
                    // removed.
                    sqlcom.CommandText = "UPDATE changerequesttype SET sys_change_requesttypeparent_id=@strNewType WHERE sys_change_requesttypeparent_id=@strOldType";
                    sqlcom.CommandType = CommandType.Text;

                     parms = new SqlParameter();
                     parms.ParameterName = "@strNewType";
                     parms.Direction = ParameterDirection.Input;
                     parms.Value = strNewValue;
                     sqlcom.Parameters.Add(parms);

                     parms = new SqlParameter();
                     parms.ParameterName = "@strOldType";
                     parms.Direction = ParameterDirection.Input;
                     parms.Value = strType;
                     sqlcom.Parameters.Add(parms);

                     sqlcom.Transaction = sqlTran;
                     LayUtilDA.RunSqlCmd(sqlcom,sqlcon);

                    sqlcom = new SqlCommand();
                    // Change records that use the old id follow the move.
                    sqlcom.CommandText = "UPDATE change SET sys_change_requesttype=@strNewType WHERE sys_change_requesttype=@strOldType";
                    sqlcom.CommandType = CommandType.Text;

                     parms = new SqlParameter();
                     parms.ParameterName = "@strNewType";
                     parms.Direction = ParameterDirection.Input;
                     parms.Value = strNewValue;
                     sqlcom.Parameters.Add(parms);

                     parms = new SqlParameter();
                     parms.ParameterName = "@strOldType";
                     parms.Direction = ParameterDirection.Input;
                     parms.Value = strType;
                     sqlcom.Parameters.Add(parms);

                     sqlcom.Transaction = sqlTran;
                     LayUtilDA.RunSqlCmd(sqlcom,sqlcon);
                    
                    //Del
                    sqlcom = new SqlCommand();
                    // The old row is deleted after its children and change records have been
                    // re-pointed.
                    sqlcom.CommandText = "DELETE FROM changerequesttype WHERE sys_change_requesttype_id=@strOldType";
                    sqlcom.CommandType = CommandType.Text;

                     parms = new SqlParameter();
                     parms.ParameterName = "@strOldType";
                     parms.Direction = ParameterDirection.Input;
                     parms.Value = strType;
                     sqlcom.Parameters.Add(parms);

                     sqlcom.Transaction = sqlTran;
                     LayUtilDA.RunSqlCmd(sqlcom,sqlcon);


                    // Each row commits on its own, and the connection is closed so the next
                    // iteration can reopen it.
                    sqlTran.Commit();

                    sqlcon.Close();
                }
                catch (Exception ex)
                {
                    // Undoes the current row's statements, closes the connection if needed, and
                    // reports failure; the exception is dropped.
                    if (sqlTran != null)
                    {
                        sqlTran.Rollback();
                    }
                    if(sqlcon.State!=System.Data.ConnectionState.Closed)
                    sqlcon.Close();
                    return false;

                }


            }
        }

        // The method returns true when every row committed, and also when the old id matched no
        // rows.
        return true;
    }


    /// <summary>
    /// DragDropMerge - inserts a moved item only when it does not exist yet
    /// </summary>
    /// <param name="strNewType"></param>
    /// <param name="strOldType"></param>
    /// <param name="strParent"></param>
    /// <returns></returns>
    public static bool DragDropMerge(string strNewType, string strOldType, string strParent)
    {

        // Works like DragDropSub, except that a row whose new id already exists is not inserted
        // again. In that case the existing row keeps its own fields, and the old row's children
        // and change records are re-pointed to it before the old row is deleted.
        SqlCommand sqlcom = new SqlCommand();
   
        // Selects the node and its subtree, parents before children by depth, exactly as the other
        // moving methods do.
        sqlcom.CommandText = "SELECT * FROM changerequesttype WHERE (sys_change_requesttype_id=@sys_change_requesttype_id OR LEFT(sys_change_requesttype_id, LEN(@sys_change_requesttype_id) + 1)=@sys_change_requesttype_id + '/') ORDER BY sys_change_requesttype_depth";
        sqlcom.CommandType = CommandType.Text;

        SqlParameter parms = new SqlParameter();
        parms.ParameterName = "@sys_change_requesttype_id";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strOldType;
        sqlcom.Parameters.Add(parms);

        // Snapshot of the subtree; every iteration reads the old ids and old parents from it.
        DataSet ds = LayUtilDA.GetDSCMD(sqlcom);

        SqlConnection sqlcon = new SqlConnection(DataCommon.ConnectionString);
        SqlTransaction sqlTran = null;

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            int j = 0;
            for (int i = 0; i < ds.Tables[0].Rows.Count; ++i)
            {
                j++;

                DataRow dr = ds.Tables[0].Rows[i];
                string strType = dr["sys_change_requesttype_id"].ToString();
                string strParentT = dr["sys_change_requesttypeparent_id"].ToString();

                string strNewValue = strNewType;
                // Example: merging "A/B" into "C/B" maps "A/B/D" to "C/B/D", which may already
                // exist.
                if (strParentT != "" && strType.Length > strOldType.Length)
                {
                    string str1 = strType.Substring(strOldType.Length + 1);

                    strNewValue = strNewType + "/" + str1;
                }


                string strD = "";
                string strNewParent = "";
                // The first row is the dragged node and takes strParent as its parent.
                if (j == 1)
                {
                    strNewParent = strParent;
                }
                else if (dr["sys_change_requesttypeparent_id"].ToString() != "")
                {
                    // The last segment of the old id is used to cut the new parent off the new id,
                    // as in the other moving methods.
                    strD = dr["sys_change_requesttype_id"].ToString().Substring(dr["sys_change_requesttypeparent_id"].ToString().Length + 1);

                    strNewParent = strNewValue.Substring(0, strNewValue.Length - strD.Length - 1);
                }
                else
                {
                    strNewParent = "";
                }
                

                // Each row has its own transaction. A failure stops the loop with earlier rows
                // already committed.
                try
                {
                    sqlcon.Open();
                    sqlTran = sqlcon.BeginTransaction();

                    // The existence check runs through GetReqTypeInfo, which is not given sqlcon
                    // or sqlTran. When the id already exists, the insert is skipped, and the
                    // existing row's parent, status, depth and assignment stay as they were.
                    if (!CheckExist(strNewValue))
                    {
                        sqlcom = new SqlCommand();
                        sqlcom.CommandText = "INSERT INTO changerequesttype" +
                                                " (sys_change_requesttype_id, sys_change_requesttypeparent_id, sys_approvalstatus, sys_change_requesttype_depth, sys_change_requesttype_assigntype, sys_change_requesttype_assignto)" +
                                                " VALUES (@sys_change_requesttype_id, @sys_change_requesttypeparent_id, @sys_approvalstatus, @sys_change_requesttype_depth, @sys_change_requesttype_assigntype, @sys_change_requesttype_assignto)";
                        sqlcom.CommandType = CommandType.Text;

                        parms = new SqlParameter();
                        parms.ParameterName = "@sys_change_requesttype_id";
                        parms.Direction = ParameterDirection.Input;
                        parms.Value = strNewValue;
                        sqlcom.Parameters.Add(parms);

                        parms = new SqlParameter();
                        parms.ParameterName = "@sys_change_requesttypeparent_id";
                        parms.Direction = ParameterDirection.Input;
                        if (strNewParent != "")
                        {
                            parms.Value = strNewParent;
                        }
                        else
                        {
                            parms.Value = DBNull.Value;
                        }
                        sqlcom.Parameters.Add(parms);

                        parms = new SqlParameter();
                        parms.ParameterName = "@sys_approvalstatus";
                        parms.Direction = ParameterDirection.Input;
                        // Here an empty approval status is written as NULL, whereas DragDropSub
                        // writes the empty string.
                        if (dr["sys_approvalstatus"].ToString() != "")
                        {
                            parms.Value = dr["sys_approvalstatus"].ToString();
                        }
                        else
                        {
                            parms.Value = DBNull.Value;
                        }
                        sqlcom.Parameters.Add(parms);

                        parms = new SqlParameter();
                        parms.ParameterName = "@sys_change_requesttype_depth";
                        parms.Direction = ParameterDirection.Input;
                        // The depth is copied unchanged from the old row.
                        parms.Value = dr["sys_change_requesttype_depth"].ToString();
                        sqlcom.Parameters.Add(parms);

                        parms = new SqlParameter();
                        parms.ParameterName = "@sys_change_requesttype_assigntype";
                        parms.Direction = ParameterDirection.Input;

                        // The assignment type and target come from the old row; empty values
                        // become NULL.
                        if (dr["sys_change_requesttype_assigntype"].ToString() != "")
                        {
                            parms.Value = dr["sys_change_requesttype_assigntype"].ToString();
                        }
                        else
                        {
                            parms.Value = DBNull.Value;
                        }
                        sqlcom.Parameters.Add(parms);

                        parms = new SqlParameter();
                        parms.ParameterName = "@sys_change_requesttype_assignto";
                        parms.Direction = ParameterDirection.Input;

                        if (dr["sys_change_requesttype_assignto"].ToString() != "")
                        {
                            parms.Value = dr["sys_change_requesttype_assignto"].ToString();
                        }
                        else
                        {
                            parms.Value = DBNull.Value;
                        }
                        sqlcom.Parameters.Add(parms);

                        // The insert, when it runs, is part of the same transaction as the updates
                        // and the delete below.
                        sqlcom.Transaction = sqlTran;
                        LayUtilDA.RunSqlCmd(sqlcom, sqlcon);
                    }

                    sqlcom = new SqlCommand();
                    // Children are re-pointed whether or not the insert ran, so in the merge case
                    // they join the existing node.
                    sqlcom.CommandText = "UPDATE changerequesttype SET sys_change_requesttypeparent_id=@strNewType WHERE sys_change_requesttypeparent_id=@strOldType";
                    sqlcom.CommandType = CommandType.Text;

                    parms = new SqlParameter();
                    parms.ParameterName = "@strNewType";
                    parms.Direction = ParameterDirection.Input;
                    parms.Value = strNewValue;
                    sqlcom.Parameters.Add(parms);

                    parms = new SqlParameter();
                    parms.ParameterName = "@strOldType";
                    parms.Direction = ParameterDirection.Input;
                    parms.Value = strType;
                    sqlcom.Parameters.Add(parms);

                    sqlcom.Transaction = sqlTran;
                    LayUtilDA.RunSqlCmd(sqlcom, sqlcon);

                    sqlcom = new SqlCommand();
                    // Change records follow the new id in both the inserted and the merged case.
                    sqlcom.CommandText = "UPDATE change SET sys_change_requesttype=@strNewType WHERE sys_change_requesttype=@strOldType";
                    sqlcom.CommandType = CommandType.Text;

                    parms = new SqlParameter();
                    parms.ParameterName = "@strNewType";
                    parms.Direction = ParameterDirection.Input;
                    parms.Value = strNewValue;
                    sqlcom.Parameters.Add(parms);

                    parms = new SqlParameter();
                    parms.ParameterName = "@strOldType";
                    parms.Direction = ParameterDirection.Input;
                    parms.Value = strType;
                    sqlcom.Parameters.Add(parms);

                    sqlcom.Transaction = sqlTran;
                    LayUtilDA.RunSqlCmd(sqlcom, sqlcon);

                    //Del
                    sqlcom = new SqlCommand();
                    // The old row is removed last, after nothing refers to it as a parent or as a
                    // change type.
                    sqlcom.CommandText = "DELETE FROM changerequesttype WHERE sys_change_requesttype_id=@strOldType";
                    sqlcom.CommandType = CommandType.Text;

                    parms = new SqlParameter();
                    parms.ParameterName = "@strOldType";
                    parms.Direction = ParameterDirection.Input;
                    parms.Value = strType;
                    sqlcom.Parameters.Add(parms);

                    sqlcom.Transaction = sqlTran;
                    LayUtilDA.RunSqlCmd(sqlcom, sqlcon);
                    // Commits this row only, before the connection is closed for the next
                    // iteration.
                    sqlTran.Commit();

                    sqlcon.Close();
                }
                catch (Exception ex)
                {
                    // Rolls back the current row, closes the connection if it is open, and returns
                    // false without rethrowing.
                    if (sqlTran != null)
                    {
                        sqlTran.Rollback();
                    }
                    if (sqlcon.State != System.Data.ConnectionState.Closed)
                    sqlcon.Close();
                    return false;
                }
            }
        }

        // True when every row committed, or when the old id matched no rows.
        return true;
    }

    /// <summary>
    /// GetChgReqTypeApprovalTemplate
    /// </summary>
    /// <param name="strChgReqType"></param>
    /// <returns></returns>
    public static DataSet GetChgReqTypeApprovalTemplate(string strChgReqType)
    {
        // Returns the approval template rows for one type, sorted by approval id ascending.
        SqlCommand sqlcom = new SqlCommand();

        sqlcom.CommandText = "SELECT * FROM changeapprovaltemplate WHERE sys_change_requesttype_id=@strChgReqType ORDER BY sys_changeapproval_id ASC";

        sqlcom.CommandType = CommandType.Text;

        SqlParameter parms = new SqlParameter();
        parms.ParameterName = "@strChgReqType";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strChgReqType;
        sqlcom.Parameters.Add(parms);

        return LayUtilDA.GetDSCMD(sqlcom);
    }

    /// <summary>
    /// CheckUserInApproval
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool CheckUserInApproval(string strChgReqType, string strUser)
    {
        // Reports whether the user is already listed as an approver for the type. InsChgApprover
        // does not make this check itself.
        SqlCommand sqlcom = new SqlCommand();

        sqlcom.CommandText = "SELECT * FROM changeapprovaltemplate WHERE sys_change_requesttype_id=@sys_change_requesttype_id AND sys_username=@strUser";
        sqlcom.CommandType = CommandType.Text;
        SqlParameter parms = new SqlParameter();
        parms.ParameterName = "@sys_change_requesttype_id";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strChgReqType;
        sqlcom.Parameters.Add(parms);
        parms = new SqlParameter();
        parms.ParameterName = "@strUser";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strUser;
        sqlcom.Parameters.Add(parms);
        DataSet ds = LayUtilDA.GetDSCMD(sqlcom);

        // Any matching row counts, so a user listed twice still gives true.
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Ins Change approval
    /// </summary>
    /// <param name="strChgReqType"></param>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool InsChgApprover(string strChgReqType, string strUser, string strGrp)
    {
        // Adds one approver row for a type with an optional group in sys_cab, and starts its state
        // at LayUtil.idChgApprvState_NotYetReq.
        SqlCommand sqlcom = new SqlCommand();

        sqlcom.CommandText = "INSERT INTO changeapprovaltemplate(sys_change_requesttype_id, sys_username,sys_cab, sys_approval_state) VALUES(@sys_change_requesttype_id,@strUser,@strCab,@strState)";
        sqlcom.CommandType = CommandType.Text;
        SqlParameter parms = new SqlParameter();
        parms.ParameterName = "@sys_change_requesttype_id";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strChgReqType;
        sqlcom.Parameters.Add(parms);
        parms = new SqlParameter();
        parms.ParameterName = "@strUser";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strUser;
        sqlcom.Parameters.Add(parms);
        parms = new SqlParameter();
        parms.ParameterName = "@strCab";
        parms.Direction = ParameterDirection.Input;
        // An empty group is stored as NULL.
        if (strGrp != "")
        {
            parms.Value = strGrp;
        }
        else
        {
            parms.Value = DBNull.Value;
        }
        sqlcom.Parameters.Add(parms);
        parms = new SqlParameter();
        parms.ParameterName = "@strState";
        parms.Direction = ParameterDirection.Input;
        parms.Value = LayUtil.idChgApprvState_NotYetReq;
        sqlcom.Parameters.Add(parms);
        return LayUtilDA.RunSqlCmd(sqlcom);
    }

    /// <summary>
    /// DeleteApproverDep
    /// </summary>
    /// <param name="strId"></param>
    public static void DeleteApproverDep(string strId)
    {
        // Removes every dependency link that involves one approval. The results of both deletes
        // are ignored and nothing is returned.
        SqlCommand sqlcom = new SqlCommand();

        // The first delete removes links where this approval is the one that depends on others.
        sqlcom.CommandText = "DELETE FROM changeapprovaltemplatedepend WHERE sys_changeapproval_id=@strId";
        sqlcom.CommandType = CommandType.Text;
        SqlParameter parms = new SqlParameter();
        parms.ParameterName = "@strId";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strId;
        sqlcom.Parameters.Add(parms);
        LayUtilDA.RunSqlCmd(sqlcom);


        sqlcom = new SqlCommand();

        // The second delete removes links where other approvals depend on this one.
        sqlcom.CommandText = "DELETE FROM changeapprovaltemplatedepend WHERE sys_changeapprovaldependson_id=@strId";
        sqlcom.CommandType = CommandType.Text;
        parms = new SqlParameter();
        parms.ParameterName = "@strId";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strId;
        sqlcom.Parameters.Add(parms);
        LayUtilDA.RunSqlCmd(sqlcom);
    }

    /// <summary>
    /// DeleteApprover
    /// </summary>
    /// <param name="strId"></param>
    /// <returns></returns>
    public static bool DeleteApprover(string strId)
    {
        // Deletes only the template row. Its dependency links are cleared separately by
        // DeleteApproverDep.
        SqlCommand sqlcom = new SqlCommand();

        sqlcom.CommandText = "DELETE FROM changeapprovaltemplate WHERE sys_changeapproval_id=@strId";
        sqlcom.CommandType = CommandType.Text;
        SqlParameter parms = new SqlParameter();
        parms.ParameterName = "@strId";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strId;
        sqlcom.Parameters.Add(parms);

        return LayUtilDA.RunSqlCmd(sqlcom);
    }


    /// <summary>
    /// GetApprovalById
    /// </summary>
    /// <param name="strId"></param>
    /// <returns></returns>
    public static DataSet GetApprovalById(string strId)
    {
        // Returns the template row with this approval id; the result is empty when the id is
        // unknown.
        SqlCommand sqlcom = new SqlCommand();

        sqlcom.CommandText = "SELECT * FROM changeapprovaltemplate WHERE sys_changeapproval_id=@strId";
        sqlcom.CommandType = CommandType.Text;
        SqlParameter parms = new SqlParameter();
        parms.ParameterName = "@strId";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strId;
        sqlcom.Parameters.Add(parms);

        return LayUtilDA.GetDSCMD(sqlcom);
    }

    /// <summary>
    /// UpdApprvlStateDate
    /// </summary>
    /// <param name="strId"></param>
    /// <param name="strState"></param>
    /// <returns></returns>
    public static bool UpdApprvlStateDate(string strId, string strState)
    {
        // Sets only the state column of one approval row; no date column is written.
        SqlCommand sqlcom = new SqlCommand();

        sqlcom.CommandText = "UPDATE [changeapprovaltemplate] SET sys_approval_state=@strState WHERE sys_changeapproval_id=@strId";
        sqlcom.CommandType = CommandType.Text;
        SqlParameter parms = new SqlParameter();
        parms.ParameterName = "@strId";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strId;
        sqlcom.Parameters.Add(parms);
        parms = new SqlParameter();
        parms.ParameterName = "@strState";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strState;
        sqlcom.Parameters.Add(parms);

        return LayUtilDA.RunSqlCmd(sqlcom);
    }

    /// <summary>
    /// GetDependedApprvl
    /// </summary>
    /// <param name="strId"></param>
    /// <returns></returns>
    public static DataSet GetDependedApprvl(string strId)
    {
        SqlCommand sqlcom = new SqlCommand();

        // Returns the links where the given approval is the dependent side; each row's other
        // column names an approval it depends on.
        sqlcom.CommandText = "SELECT * FROM [changeapprovaltemplatedepend] WHERE [sys_changeapproval_id]=@strId";
        sqlcom.CommandType = CommandType.Text;
        SqlParameter parms = new SqlParameter();
        parms.ParameterName = "@strId";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strId;
        sqlcom.Parameters.Add(parms);

        return LayUtilDA.GetDSCMD(sqlcom);
    }

    /// <summary>
    /// GetOtherApprvl
    /// </summary>
    /// <param name="strId"></param>
    /// <returns></returns>
    public static DataSet GetOtherApprvl(string strChgReqType, string strId)
    {
        SqlCommand sqlcom = new SqlCommand();

        // Returns all approvals of the same type except strId, sorted by id. The parameters are
        // added in a different order than they appear in the SQL, but SqlClient binds them by
        // name.
        sqlcom.CommandText = "SELECT * FROM [changeapprovaltemplate] WHERE sys_change_requesttype_id=@strChgReqType AND sys_changeapproval_id<>@strId ORDER BY sys_changeapproval_id";
        sqlcom.CommandType = CommandType.Text;
        SqlParameter parms = new SqlParameter();
        parms.ParameterName = "@strId";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strId;
        sqlcom.Parameters.Add(parms);
        parms = new SqlParameter();
        parms.ParameterName = "@strChgReqType";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strChgReqType;
        sqlcom.Parameters.Add(parms);

        return LayUtilDA.GetDSCMD(sqlcom);
    }

    /// <summary>
    /// AddDepend2Id
    /// </summary>
    /// <param name="strId"></param>
    /// <param name="strDepend"></param>
    /// <returns></returns>
    public static bool AddDepend2Id(string strId, string strDepend)
    {
        SqlCommand sqlcom = new SqlCommand();

        // The positional VALUES clause relies on the table's column order being the approval id
        // followed by the depended-on id, the pair that RmvDependFrmId matches. There is no check
        // for an existing identical link.
        sqlcom.CommandText = "INSERT INTO changeapprovaltemplatedepend values(@strId,@strDepend)";
        sqlcom.CommandType = CommandType.Text;
        SqlParameter parms = new SqlParameter();
        parms.ParameterName = "@strId";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strId;
        sqlcom.Parameters.Add(parms);
        parms = new SqlParameter();
        parms.ParameterName = "@strDepend";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strDepend;
        sqlcom.Parameters.Add(parms);

        return LayUtilDA.RunSqlCmd(sqlcom);
    }

    /// <summary>
    /// RmvDependFrmId
    /// </summary>
    /// <returns></returns>
    public static bool RmvDependFrmId(string strId, string strDepend)
    {
        SqlCommand sqlcom = new SqlCommand();

        // Removes a single link between the two approvals; all other links of either approval stay
        // in place.
        sqlcom.CommandText = "DELETE FROM changeapprovaltemplatedepend WHERE sys_changeapproval_id=@strId AND sys_changeapprovaldependson_id=@strDepend";
        sqlcom.CommandType = CommandType.Text;

        SqlParameter parms = new SqlParameter();
        parms.ParameterName = "@strId";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strId;
        sqlcom.Parameters.Add(parms);

        parms = new SqlParameter();
        parms.ParameterName = "@strDepend";
        parms.Direction = ParameterDirection.Input;
        parms.Value = strDepend;
        sqlcom.Parameters.Add(parms);

        return LayUtilDA.RunSqlCmd(sqlcom);
    }
}
