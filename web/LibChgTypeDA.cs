/*
 * Static data-access helpers for change types, for the approver rows in each type's approval
 * template, and for the dependency pairs between those approvers. Each method builds its own
 * parameterized SqlCommand and hands it to LayUtilDA: reads go through GetDSCMD and return a
 * DataSet, and writes go through RunSqlCmd and return its bool. No state is shared between calls.
 * Removing an approver takes two calls: DeleteApproverDep clears the dependency rows that mention
 * the id, and DeleteApprover removes the template row itself.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

/// <summary>
/// Has no fields and an empty constructor; every member is static.
/// </summary>
public class LibChgTypeDA
{
	public LibChgTypeDA()
	{
	}

	#region ChangeType

    /// <summary>
    /// An empty string returns every change type, sorted by sys_changetype, through a plain SQL
    /// call. Any other value is bound as a parameter and matched exactly, so GetList("") gives all
    /// rows while a specific code gives zero or one row.
    /// </summary>
    public static DataSet GetList(string strType)
    {
        // Only the empty string takes this branch; a null strType does not equal "" and falls
        // through to the parameterized query.
        if (strType == "")
        {
            return LayUtilDA.GetDSSQL("SELECT * FROM changetype ORDER BY sys_changetype");
        }

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM changetype WHERE [sys_changetype]=@sys_changetype";
        cmd.CommandType = CommandType.Text;

        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@sys_changetype";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strType;
        cmd.Parameters.Add(paratype);

        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// Returns true when at least one changetype row has this exact code and false when none match.
    /// </summary>
    public static bool CheckExist(string strType)
    {        
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM changetype WHERE [sys_changetype]=@sys_changetype";
        cmd.CommandType = CommandType.Text;

        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@sys_changetype";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strType;
        cmd.Parameters.Add(paratype);

        DataSet ds = LayUtilDA.GetDSCMD(cmd);

        // Assumes GetDSCMD returned a DataSet with at least one table; unlike CheckUserInApproval,
        // there is no guard for a null DataSet or an empty Tables collection.
        if (ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// No CommandType is set, so the SqlCommand default of Text applies. The bool result is
    /// whatever RunSqlCmd reports for the insert.
    /// </summary>
    public static bool Insert(string strType, string strTypeDesc)
    {
        
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO changetype(sys_changetype, sys_changeType_description) VALUES (@sys_changetype, @sys_changetype_description)";

        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@sys_changetype";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strType;
        cmd.Parameters.Add(paratype);

        paratype = new SqlParameter();
        paratype.ParameterName = "@sys_changetype_description";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strTypeDesc;
        cmd.Parameters.Add(paratype);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Can rename a type as well as change its description: Update("A", "B", "desc") finds the row
    /// keyed "A" and rewrites its key to "B". Rows in other tables that still hold "A" are not
    /// touched here.
    /// </summary>
    public static bool Update(string strOldType, string strType, string strTypeDesc)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE changeType SET sys_changetype=@sys_changetype, sys_changetype_description=@sys_changetype_description WHERE sys_changetype=@sys_changetype_old";

        // The parameters are added in a different order than they appear in the SQL; SqlClient
        // binds them by name, so the order does not matter.
        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@sys_changetype_old";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strOldType;
        cmd.Parameters.Add(paratype);

        paratype = new SqlParameter();
        paratype.ParameterName = "@sys_changetype";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strType;
        cmd.Parameters.Add(paratype);

        paratype = new SqlParameter();
        paratype.ParameterName = "@sys_changetype_description";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strTypeDesc;
        cmd.Parameters.Add(paratype);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Counts the change rows whose sys_change_type equals this type, by returning the row count of
    /// the result. For example, if three changes use the type, the result is 3. Zero means no
    /// change row refers to it.
    /// </summary>
    public static int CheckDependant(string strType)
    {
        SqlCommand cmd = new SqlCommand();
        // Selects just the one column, because only the number of rows is used.
        cmd.CommandText = "SELECT sys_change_type FROM change WHERE sys_change_type=@sys_change_type";
        cmd.CommandType = CommandType.Text;

        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@sys_change_type";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strType;
        cmd.Parameters.Add(paratype);

        DataSet ds = LayUtilDA.GetDSCMD(cmd);

        return ds.Tables[0].Rows.Count;
    }

    /// <summary>
    /// Deletes only the changetype row; it does not consult CheckDependant, and it leaves the
    /// approval template rows for the type in place.
    /// </summary>
    public static bool Delete(string strType)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM changetype WHERE sys_changetype=@sys_changetype";

        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@sys_changetype";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strType;
        cmd.Parameters.Add(paratype);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Returns the template approvers for one change type in ascending sys_changeapproval_id order.
    /// </summary>
    public static DataSet GetChgTypeApprovalTemplate(string strChgType)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM changeapprovaltemplate WHERE sys_changetype=@sys_changetype ORDER BY sys_changeapproval_id ASC";
        cmd.CommandType = CommandType.Text;

        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@sys_changetype";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strChgType;
        cmd.Parameters.Add(paratype);

        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// True only when the template for this change type already has a row for this user. A null
    /// DataSet, a DataSet with no tables, or zero rows all give false.
    /// </summary>
    public static bool CheckUserInApproval(string strChgType, string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM changeapprovaltemplate WHERE sys_changetype=@sys_changetype AND sys_username=@strUser";
        cmd.CommandType = CommandType.Text;

        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@sys_changetype";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strChgType;
        cmd.Parameters.Add(paratype);

        paratype = new SqlParameter();
        paratype.ParameterName = "@strUser";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strUser;
        cmd.Parameters.Add(paratype);

        DataSet ds = LayUtilDA.GetDSCMD(cmd);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Adds one approver to a change type's template. Each new row starts in the state
    /// LayUtil.idChgApprvState_NotYetReq.
    /// </summary>
    public static bool InsChgApprover(string strChgType, string strUser, string strGrp)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO changeapprovaltemplate(sys_changetype, sys_username,sys_cab, sys_approval_state) VALUES(@sys_changetype,@strUser,@strCab,@strState)";
        cmd.CommandType = CommandType.Text;

        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@sys_changetype";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strChgType;
        cmd.Parameters.Add(paratype);

        paratype = new SqlParameter();
        paratype.ParameterName = "@strUser";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strUser;
        cmd.Parameters.Add(paratype);

        paratype = new SqlParameter();
        paratype.ParameterName = "@strCab";
        paratype.Direction = ParameterDirection.Input;
        // An empty group name is stored as a database NULL in sys_cab rather than as an empty
        // string.
        if (strGrp != "")
        {
            paratype.Value = strGrp;
        }
        else
        {
            paratype.Value = DBNull.Value;
        }
        cmd.Parameters.Add(paratype);

        paratype = new SqlParameter();
        paratype.ParameterName = "@strState";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = LayUtil.idChgApprvState_NotYetReq;
        cmd.Parameters.Add(paratype);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Removes every dependency pair that mentions this approver id, first where it is the
    /// dependent side and then where it is the side depended on. The results of both RunSqlCmd
    /// calls are discarded, so nothing reports whether either delete succeeded.
    /// </summary>
    public static void DeleteApproverDep(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM changeapprovaltemplatedepend WHERE sys_changeapproval_id=@strId";
        cmd.CommandType = CommandType.Text;

        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@strId";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strId;
        cmd.Parameters.Add(paratype);

        LayUtilDA.RunSqlCmd(cmd);


        // A fresh command is built for the second delete, with its own parameter object.
        cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM changeapprovaltemplatedepend WHERE sys_changeapprovaldependson_id=@strId";
        cmd.CommandType = CommandType.Text;

        paratype = new SqlParameter();
        paratype.ParameterName = "@strId";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strId;
        cmd.Parameters.Add(paratype);

        LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Deletes only the template row; dependency pairs that refer to the id are left for
    /// DeleteApproverDep.
    /// </summary>
    public static bool DeleteApprover(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM changeapprovaltemplate WHERE sys_changeapproval_id=@strId";
        cmd.CommandType = CommandType.Text;

        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@strId";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strId;
        cmd.Parameters.Add(paratype);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Looks up one template approver row by its id; the DataSet holds no rows when the id is
    /// unknown.
    /// </summary>
    public static DataSet GetApprovalById(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM changeapprovaltemplate WHERE sys_changeapproval_id=@strId";
        cmd.CommandType = CommandType.Text;

        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@strId";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strId;
        cmd.Parameters.Add(paratype);

        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// Sets only sys_approval_state for the given approver row; no date column is written, whatever
    /// the method name suggests.
    /// </summary>
    public static bool UpdApprvlStateDate(string strId, string strState)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE [changeapprovaltemplate] SET sys_approval_state=@strState" +
                                " WHERE sys_changeapproval_id=@strId";
        cmd.CommandType = CommandType.Text;

        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@strId";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strId;
        cmd.Parameters.Add(paratype);

        paratype = new SqlParameter();
        paratype.ParameterName = "@strState";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strState;
        cmd.Parameters.Add(paratype);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Returns the pairs where this approver is in the sys_changeapproval_id column, that is, the
    /// approvers it is recorded as depending on.
    /// </summary>
    public static DataSet GetDependedApprvl(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [changeapprovaltemplatedepend] WHERE [sys_changeapproval_id]=@strId";
        cmd.CommandType = CommandType.Text;

        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@strId";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strId;
        cmd.Parameters.Add(paratype);

        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// Lists every approver of the same change type except the given one, ordered by id. This gives
    /// the other approvers of that type that the given one could be paired with.
    /// </summary>
    public static DataSet GetOtherApprvl(string strChgType, string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [changeapprovaltemplate] WHERE sys_changetype=@sys_changetype AND sys_changeapproval_id<>@strId ORDER BY sys_changeapproval_id";
        cmd.CommandType = CommandType.Text;

        // The @strId parameter is added before @sys_changetype; binding is by name, so this order
        // has no effect.
        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@strId";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strId;
        cmd.Parameters.Add(paratype);

        paratype = new SqlParameter();
        paratype.ParameterName = "@sys_changetype";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strChgType;
        cmd.Parameters.Add(paratype);

        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// The INSERT has no column list, so the two values fill the table's columns in their declared
    /// order. RmvDependFrmId and GetDependedApprvl match strId against sys_changeapproval_id and
    /// strDepend against sys_changeapprovaldependson_id. Nothing here checks for an existing
    /// identical pair before inserting.
    /// </summary>
    public static bool AddDepend2Id(string strId, string strDepend)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO changeapprovaltemplatedepend values(@strId,@strDepend)";
        cmd.CommandType = CommandType.Text;

        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@strId";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strId;
        cmd.Parameters.Add(paratype);

        paratype = new SqlParameter();
        paratype.ParameterName = "@strDepend";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strDepend;
        cmd.Parameters.Add(paratype);

        return LayUtilDA.RunSqlCmd(cmd);

    }

    /// <summary>
    /// Removes one specific pair, matching both columns, so other dependencies of the same approver
    /// stay. It is the counterpart of AddDepend2Id when called with the same two arguments.
    /// </summary>
    public static bool RmvDependFrmId(string strId, string strDepend)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM changeapprovaltemplatedepend WHERE sys_changeapproval_id=@strId AND sys_changeapprovaldependson_id=@strDepend";
        cmd.CommandType = CommandType.Text;

        SqlParameter paratype = new SqlParameter();
        paratype.ParameterName = "@strId";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strId;
        cmd.Parameters.Add(paratype);

        paratype = new SqlParameter();
        paratype.ParameterName = "@strDepend";
        paratype.Direction = ParameterDirection.Input;
        paratype.Value = strDepend;
        cmd.Parameters.Add(paratype);

        return LayUtilDA.RunSqlCmd(cmd);
    }

	#endregion



}
