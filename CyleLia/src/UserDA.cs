/*
 * Reads and writes rows for users, companies, group membership, statuses and request classes. Each
 * method sends one parameterized statement through LayUtilDA. Lookups return the DataSet or
 * DataTable that LayUtilDA gives back, the existence checks reduce that to whether any row came
 * back, and the writes return LayUtilDA's bool. DisableUser and DisableEUser set the sys_disabled
 * flag that GetUserInGrpFullInfo filters on.
 */
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace CyleLia
{
	/// <summary>
	/// UserDA 的摘要说明。
	/// </summary>
	internal class UserDA
	{
		/// <summary>
		/// 取用户信息
		/// </summary>
		/// <param name="strName"></param>
		/// <returns></returns>
		public static DataSet GetUserInfo( string strName )
		{
			// An empty name returns null without touching the database, so callers must handle
			// null as well as an empty result.
			if( strName== "" )
			{
				return null;
			}
			SqlCommand cmdl = new SqlCommand();
			cmdl.CommandText = "SELECT * FROM [user] WHERE [sys_username]=@sys_username";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@sys_username";
			param.Direction = ParameterDirection.Input;
			param.Value = strName;
			cmdl.Parameters.Add(param);
			
			return LayUtilDA.GetDSCMD( cmdl );
		}

		/// <summary>
		/// 取公司信息
		/// </summary>
		/// <param name="strComId"></param>
		/// <returns></returns>
		public static DataSet GetCompanyInfo( string strComId )
		{
			// An empty company id returns null in the same way as GetUserInfo.
			if( strComId== "" )
			{
				return null;
			}
			SqlCommand cmdl = new SqlCommand();
			cmdl.CommandText = "SELECT * FROM [company] WHERE [sys_company_id]=@strComId";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strComId";
			param.Direction = ParameterDirection.Input;
			param.Value = strComId;
			cmdl.Parameters.Add(param);
			
			return LayUtilDA.GetDSCMD( cmdl );
		}

		/// <summary>
		/// 检查公司是否存在
		/// </summary>
		/// <param name="strName"></param>
		/// <returns></returns>
		public static bool CheckExistCom( string strName )
		{
			// The id is passed through unchanged, so an empty id gets null from GetCompanyInfo and
			// this returns false.
			DataSet ds = GetCompanyInfo( strName );

			if( ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 )
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// 新增公司
		/// </summary>
		/// <param name="strCompanyId"></param>
		/// <returns></returns>
		public static bool InsCompany (string strCompanyId)
		{
			// An empty id is refused with false before any insert is tried.
			if( strCompanyId == "" )
			{
				return false;
			}
			SqlCommand cmdl = new SqlCommand();
			cmdl.CommandText = "INSERT INTO company(sys_company_id) VALUES(@sys_company_id)";
			cmdl.CommandType = CommandType.Text;
			cmdl.Parameters.AddWithValue( "@sys_company_id", strCompanyId );

			return LayUtilDA.RunSqlCmd( cmdl );
		}
      

		/// <summary>
		/// 检查某人是否在某组
		/// </summary>
		/// <param name="strUser"></param>
		/// <param name="strGrp"></param>
		/// <returns></returns>
		public static bool IfUserInGrp(string strUser, string strGrp)
		{
			SqlCommand cmdl = new SqlCommand();
			cmdl.CommandText = "SELECT * FROM [useranalgroup] WHERE sys_username=@sys_username AND sys_analgroup=@sys_analgroup";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@sys_username";
			param.Direction = ParameterDirection.Input;
			param.Value = strUser;
			cmdl.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@sys_analgroup";
			param.Direction = ParameterDirection.Input;
			param.Value = strGrp;
			cmdl.Parameters.Add(param);

			// Membership is true when at least one row matches both the user and the group.
			DataTable dt= LayUtilDA.GetDTCMD( cmdl );

			if( dt != null && dt.Rows.Count > 0 )
				return true;
			else
				return false;			
		}

		/// <summary>
		/// 新添请求分类
		/// </summary>
		/// <param name="strUser"></param>
		/// <param name="strReqClass"></param>
		/// <returns></returns>
		public static bool AddReqClass2EndUser( string strUser, string strReqClass )
		{
			SqlCommand cmdl = new SqlCommand();
			// The two parameters fill the first two columns of enduserrequestclass in table order,
			// so any change to that table's columns affects this insert.
			cmdl.CommandText = "INSERT INTO enduserrequestclass values(@strUser,@strReqClass)";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strUser";
			param.Direction = ParameterDirection.Input;
			param.Value = strUser;
			cmdl.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@strReqClass";
			param.Direction = ParameterDirection.Input;
			param.Value = strReqClass;
			cmdl.Parameters.Add(param);

			return LayUtilDA.RunSqlCmd( cmdl );
		}
		/// <summary>
		/// 新添请求分类
		/// </summary>
		/// <param name="strUser"></param>
		/// <param name="strReqClass"></param>
		/// <returns></returns>
		public static bool AddReqClass2User( string strUser, string strReqClass )
		{
			SqlCommand cmdl = new SqlCommand();
			// Same positional insert as AddReqClass2EndUser, but into userrequestclass.
			cmdl.CommandText = "INSERT INTO userrequestclass values(@strUser,@strReqClass)";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strUser";
			param.Direction = ParameterDirection.Input;
			param.Value = strUser;
			cmdl.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@strReqClass";
			param.Direction = ParameterDirection.Input;
			param.Value = strReqClass;
			cmdl.Parameters.Add(param);

			return LayUtilDA.RunSqlCmd( cmdl );
		}
		/// <summary>
		/// 通过组名取得组用户列表
		/// </summary>
		/// <param name="strGrp"></param>
		/// <returns></returns>
		public static DataSet GetUserInGrpFullInfo(string strGrp)
		{
			SqlCommand cmdl = new SqlCommand();
            // Users whose flag is NULL are kept here, as sys_disabled <> 1 alone is not true for NULL.
            cmdl.CommandText = "SELECT * FROM [user], useranalgroup WHERE [user].sys_username=useranalgroup.sys_username AND ([user].sys_disabled IS NULL OR [user].sys_disabled <> 1) AND [sys_analgroup]=@sys_analgroup";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@sys_analgroup";
			param.Direction = ParameterDirection.Input;
			param.Value = strGrp;
			cmdl.Parameters.Add(param);
			
			return LayUtilDA.GetDSCMD( cmdl );
		}
		/// <summary>
		/// 通过状态ID取得状态信息
		/// </summary>
		/// <param name="strstVal"></param>
		/// <returns></returns>
		public static DataSet Getstatus(string strstVal)
		{
			SqlCommand cmdl = new SqlCommand();
			cmdl.CommandText = "SELECT * FROM [status] WHERE [sys_status_id]= @sys_stValue";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@sys_stValue";
			param.Direction = ParameterDirection.Input;
			param.Value = strstVal;
			cmdl.Parameters.Add(param);
			
			return LayUtilDA.GetDSCMD( cmdl );
		}
		

		/// <summary>
		/// 禁用用户
		/// </summary>
		/// <param name="strUser"></param>
		/// <param name="bDisable"></param>
		/// <returns></returns>
		public static bool DisableUser( string strUser, bool bDisable )
		{
			SqlCommand cmdl = new SqlCommand();
			// CommandType is left at its default, Text. The flag is sent as the string 1 or 0, and
			// SQL Server converts it to the column's type.
			cmdl.CommandText = "UPDATE [user] SET sys_disabled=@sys_disabled WHERE sys_username=@sys_username";

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@sys_username";
			param.Direction = ParameterDirection.Input;
			param.Value = strUser;
			cmdl.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@sys_disabled";
			param.Direction = ParameterDirection.Input;
			if( bDisable )
			{
				param.Value = "1";
			}
			else
			{
				param.Value = "0";
			}
			cmdl.Parameters.Add(param);

			return LayUtilDA.RunSqlCmd( cmdl );
		}
		/// <summary>
		/// 禁用终端用户
		/// </summary>
		/// <param name="strEndUser"></param>
		/// <param name="bDisable"></param>
		/// <returns></returns>
		public static bool DisableEUser( string strEndUser, bool bDisable )
		{
			SqlCommand cmdl = new SqlCommand();
			// Same as DisableUser, but against the euser table, keyed by sys_eusername.
			cmdl.CommandText = "UPDATE [euser] SET sys_disabled=@sys_disabled WHERE sys_eusername=@sys_eusername";

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@sys_eusername";
			param.Direction = ParameterDirection.Input;
			param.Value = strEndUser;
			cmdl.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@sys_disabled";
			param.Direction = ParameterDirection.Input;
			if( bDisable )
			{
				param.Value = "1";
			}
			else
			{
				param.Value = "0";
			}
			cmdl.Parameters.Add(param);

			return LayUtilDA.RunSqlCmd( cmdl );
		}

	}
}
