/*
 * Data access for business rules kept in three tables: businessrule holds each rule, and
 * businessrulesel and businessruleaction hold that rule's condition and action rows, linked by
 * sys_businessrule_id. Each method builds one SQL statement, or one SqlCommand with named input
 * parameters, and hands it to LayUtilDA: reads return its DataSet, and writes return the bool from
 * RunSqlCmd. InsBR does not return the new rule's id. GetMaxBRId reads the highest id so condition
 * and action rows can be attached afterwards. Deleting a rule takes three separate calls, one for
 * each table.
 */
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace CyleLia
{
	/// <summary>
	/// Holds no state, and every member is static, so the empty constructor is never needed to
	/// reach the queries.
	/// </summary>
	public class BusinessRuleDA
	{
		public BusinessRuleDA()
		{
		}


		/// <summary>
		/// Returns every rule, enabled or not, in ascending id order, with all columns.
		/// </summary>
		public static DataSet GetBRList() 
		{
			return LayUtilDA.GetDSSQL("SELECT * FROM [businessrule] ORDER BY sys_businessrule_id asc");
		}

		/// <summary>
		/// Matches only rows whose sys_enabled equals the text 'true', so any other value stored
		/// through EnalbeBR, InsBR or UpdBR leaves the rule out. Rows come highest priority first.
		/// </summary>
		public static DataSet GetEnableBRList()
		{
			return LayUtilDA.GetDSSQL("SELECT * FROM [businessrule] WHERE sys_enabled='true' ORDER BY sys_businessrule_priority desc");
		}

		/// <summary>
		/// Same filter and order as GetEnableBRList, narrowed further to rows whose
		/// sys_businessrule_type is 'r'.
		/// </summary>
		public static DataSet GetEnableReqBRList()
		{
			return LayUtilDA.GetDSSQL("SELECT * FROM [businessrule] WHERE sys_businessrule_type='r' AND sys_enabled='true' ORDER BY sys_businessrule_priority desc");
		}


		/// <summary>
		/// Looks up one rule by id. The id is bound as a parameter rather than joined into the SQL
		/// text, so quotes or other characters in strBRId are sent as data.
		/// </summary>
		public static DataSet GetBRInfo(string strBRId)
		{
			SqlCommand myCommand = new SqlCommand();

			myCommand.CommandText = "SELECT * FROM [businessrule] WHERE sys_businessrule_id=@strBRId";
			myCommand.CommandType = CommandType.Text;

			// No SqlDbType is set, so SqlClient infers the type from the string value. A null C#
			// string leaves the parameter without a value, which SqlClient reports as not
			// supplied, so callers must pass a string.
			SqlParameter myParameter = new SqlParameter();
			myParameter.ParameterName = "@strBRId";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strBRId;
			myCommand.Parameters.Add(myParameter);

			return LayUtilDA.GetDSCMD(myCommand);		
		}

		/// <summary>
		/// Returns the condition rows belonging to one rule. They are unordered, because the query
		/// has no ORDER BY.
		/// </summary>
		public static DataSet GetBRSelList(string strBRId)
		{
			SqlCommand myCommand = new SqlCommand();

			myCommand.CommandText = "SELECT * FROM [businessrulesel] WHERE sys_businessrule_id=@strBRId";
			myCommand.CommandType = CommandType.Text;

			SqlParameter myParameter = new SqlParameter();
			myParameter.ParameterName = "@strBRId";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strBRId;
			myCommand.Parameters.Add(myParameter);

			return LayUtilDA.GetDSCMD(myCommand);		
		}

		/// <summary>
		/// Returns the action rows belonging to one rule, in no guaranteed order.
		/// </summary>
		public static DataSet GetBRActionList(string strBRId)
		{
			SqlCommand myCommand = new SqlCommand();

			myCommand.CommandText = "SELECT * FROM [businessruleaction] WHERE sys_businessrule_id=@strBRId";
			myCommand.CommandType = CommandType.Text;

			SqlParameter myParameter = new SqlParameter();
			myParameter.ParameterName = "@strBRId";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strBRId;
			myCommand.Parameters.Add(myParameter);

			return LayUtilDA.GetDSCMD(myCommand);		
		}

		/// <summary>
		/// Writes strEnabled exactly as given. The rule appears in the enabled lists only when the
		/// stored value compares equal to 'true'.
		/// </summary>
		public static bool EnalbeBR(string strBRId, string strEnabled)
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.CommandText = "UPDATE businessrule SET sys_enabled=@strEnabled WHERE sys_businessrule_id=@strBRId";
			myCommand.CommandType = CommandType.Text;

			SqlParameter myParameter = new SqlParameter();

			// Parameters are matched to the SQL by name, so adding @strBRId before @strEnabled,
			// the reverse of their order in the text, is harmless.
			myParameter.ParameterName = "@strBRId";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strBRId;
			myCommand.Parameters.Add(myParameter);

			// A new object is needed for each parameter. Reusing the first instance would only
			// overwrite the one already in the collection.
			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strEnabled";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strEnabled;
			myCommand.Parameters.Add(myParameter);

			return LayUtilDA.RunSqlCmd(myCommand);
		}

		/// <summary>
		/// Inserts one rule from five values and lets the database assign sys_businessrule_id. The
		/// id is not returned, so GetMaxBRId is the way this class offers to learn it before
		/// calling InsBRSel or InsBRAction.
		/// </summary>
		public static bool InsBR(string strName, string strDesc, string strEnabled, string strPriority, string strLogic)
		{
			SqlCommand myCommand = new SqlCommand();
			// The priority and enabled values arrive as strings, and the server converts them to
			// the column types on insert.
			myCommand.CommandText = "INSERT INTO businessrule(sys_businessrule_name, sys_businessrule_desc, sys_enabled, sys_businessrule_priority, sys_businessrule_logic) VALUES(@strName, @strDesc ,@strEnabled, @strPriority, @strLogic)";
			myCommand.CommandType = CommandType.Text;

			SqlParameter myParameter = new SqlParameter();

			myParameter.ParameterName = "@strName";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strName;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strDesc";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strDesc;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strEnabled";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strEnabled;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strPriority";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strPriority;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strLogic";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strLogic;
			myCommand.Parameters.Add(myParameter);

			return LayUtilDA.RunSqlCmd(myCommand);
		}


		/// <summary>
		/// Overwrites all five editable columns of the rule at once, so callers must pass the
		/// current values for any field they do not mean to change.
		/// </summary>
		public static bool UpdBR(string strBRId, string strName, string strDesc, string strEnabled, string strPriority, string strLogic)
		{

			SqlCommand myCommand = new SqlCommand();
			myCommand.CommandText = "UPDATE businessrule SET sys_businessrule_name=@strName, sys_businessrule_desc=@strDesc, sys_enabled=@strEnabled, sys_businessrule_priority=@strPriority, sys_businessrule_logic=@strLogic WHERE sys_businessrule_id=@strBRId";
			myCommand.CommandType = CommandType.Text;

			SqlParameter myParameter = new SqlParameter();

			// Added first although it appears last in the SQL; binding is by name, not position.
			myParameter.ParameterName = "@strBRId";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strBRId;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strName";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strName;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strDesc";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strDesc;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strEnabled";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strEnabled;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strPriority";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strPriority;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strLogic";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strLogic;
			myCommand.Parameters.Add(myParameter);

			return LayUtilDA.RunSqlCmd(myCommand);
		}


		/// <summary>
		/// Reads the largest existing rule id as text. After InsBR it gives the newest rule's id
		/// only if no other insert happened in between.
		/// </summary>
		public static string GetMaxBRId()
		{
			DataSet rtnValue = LayUtilDA.GetDSSQL("SELECT max(sys_businessrule_id) AS newid FROM businessrule");

			// max() over an empty table still yields one row holding NULL, so that case returns
			// DBNull's text, not "0". The "0" branch is reached only when no DataSet or no row
			// comes back.
			if (rtnValue != null && rtnValue.Tables.Count >0 && rtnValue.Tables[0].Rows.Count >0)
				return rtnValue.Tables[0].Rows[0][0].ToString();
			else 
				return "0";
		}

		/// <summary>
		/// Adds one condition row to the rule strBRId. The text, field, operator and value are
		/// stored exactly as given, and nothing here checks that the rule exists.
		/// </summary>
		public static bool InsBRSel(string strBRId, string strText, string strField, string strOp, string strVal)
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.CommandText = "INSERT INTO businessrulesel(sys_businessrule_id, sys_brsel_text, sys_brsel_field, sys_brsel_op, sys_brsel_value) VALUES(@strBRId, @strText ,@strField, @strOp, @strVal)";
			myCommand.CommandType = CommandType.Text;

			SqlParameter myParameter = new SqlParameter();

			myParameter.ParameterName = "@strBRId";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strBRId;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strText";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strText;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strField";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strField;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strOp";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strOp;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strVal";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strVal;
			myCommand.Parameters.Add(myParameter);

			return LayUtilDA.RunSqlCmd(myCommand);
		}

		/// <summary>
		/// Adds one action row to the rule strBRId with a display text, a target field and a value.
		/// There is no operator column, unlike InsBRSel.
		/// </summary>
		public static bool InsBRAction(string strBRId, string strText, string strField, string strVal)
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.CommandText = "INSERT INTO businessruleaction(sys_businessrule_id, sys_braction_text, sys_braction_field, sys_braction_value) VALUES(@strBRId, @strText ,@strField, @strVal)";
			myCommand.CommandType = CommandType.Text;

			SqlParameter myParameter = new SqlParameter();

			myParameter.ParameterName = "@strBRId";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strBRId;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strText";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strText;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strField";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strField;
			myCommand.Parameters.Add(myParameter);

			myParameter = new SqlParameter();
			myParameter.ParameterName = "@strVal";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strVal;
			myCommand.Parameters.Add(myParameter);

			return LayUtilDA.RunSqlCmd(myCommand);
		}

		/// <summary>
		/// Removes a single condition by its own sys_brsel_id, not by the rule id. Compare
		/// DelSelByBRId, which clears them all.
		/// </summary>
		public static bool DelSelById(string strId)
		{
			SqlCommand myCommand = new SqlCommand();
			// T-SQL accepts DELETE without FROM, so this removes the matching businessrulesel
			// rows.
			myCommand.CommandText = "DELETE businessrulesel WHERE sys_brsel_id=@strId";
			myCommand.CommandType = CommandType.Text;

			SqlParameter myParameter = new SqlParameter();

			myParameter.ParameterName = "@strId";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strId;
			myCommand.Parameters.Add(myParameter);
			
			return LayUtilDA.RunSqlCmd(myCommand);
		}

		/// <summary>
		/// Removes a single action by its own sys_braction_id.
		/// </summary>
		public static bool DelActionById(string strId)
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.CommandText = "DELETE businessruleaction WHERE sys_braction_id=@strId";
			myCommand.CommandType = CommandType.Text;

			SqlParameter myParameter = new SqlParameter();

			myParameter.ParameterName = "@strId";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strId;
			myCommand.Parameters.Add(myParameter);
			
			return LayUtilDA.RunSqlCmd(myCommand);
		}

		/// <summary>
		/// Removes every condition row of the rule. UpdBR does not touch conditions, so this must
		/// be called to clear them before re-adding them.
		/// </summary>
		public static bool DelSelByBRId(string strBRId)
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.CommandText = "DELETE businessrulesel WHERE sys_businessrule_id=@strBRId";
			myCommand.CommandType = CommandType.Text;

			SqlParameter myParameter = new SqlParameter();

			myParameter.ParameterName = "@strBRId";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strBRId;
			myCommand.Parameters.Add(myParameter);
			
			return LayUtilDA.RunSqlCmd(myCommand);
		}

		/// <summary>
		/// Removes every action row of the rule.
		/// </summary>
		public static bool DelActionByBRId(string strBRId)
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.CommandText = "DELETE businessruleaction WHERE sys_businessrule_id=@strBRId";
			myCommand.CommandType = CommandType.Text;

			SqlParameter myParameter = new SqlParameter();

			myParameter.ParameterName = "@strBRId";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strBRId;
			myCommand.Parameters.Add(myParameter);
			
			return LayUtilDA.RunSqlCmd(myCommand);
		}

		/// <summary>
		/// Deletes only the businessrule row. Its condition and action rows stay unless
		/// DelSelByBRId and DelActionByBRId are also called with the same id.
		/// </summary>
		public static bool DelBRById(string strBRId)
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.CommandText = "DELETE businessrule WHERE sys_businessrule_id=@strBRId";
			myCommand.CommandType = CommandType.Text;

			SqlParameter myParameter = new SqlParameter();

			myParameter.ParameterName = "@strBRId";
			myParameter.Direction = ParameterDirection.Input;
			myParameter.Value = strBRId;
			myCommand.Parameters.Add(myParameter);
			
			return LayUtilDA.RunSqlCmd(myCommand);
		}
	}
}
