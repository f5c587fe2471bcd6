/*
 * Data access for directory import, departments, sites, flat-file auto-import and setting updates,
 * all sent through LayUtilDA. Directory servers are read from [directory] and split by sys_foruser
 * into user servers and end-user servers; a NULL sys_foruser matches neither query. Each server's
 * last import time is kept in [scheduledevents] under the key LDAPImport plus the server id,
 * shared by GetLastRun, CheckExistSchdl and UpdADImportSchdl. FlatFileImported and
 * InsFlatFileImportHistory work as a pair, so a file is imported once per name and last-write
 * time.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace CyleLia
{
	/// <summary>
	/// UtlDA 的摘要说明。
	/// </summary>
	internal class UtlDA
	{
		#region LDAP APIs
		/// <summary>
		/// 取区终端用户AD服务器设置
		/// </summary>
		/// <returns></returns>
		public static DataSet GetEUserAD()
		{
			// AD dir
            return LayUtilDA.GetDSSQL("SELECT * FROM [directory] WHERE sys_foruser<>'user' ORDER BY sys_ldap_id");
		}
        /// <summary>
        /// 取得人员的AD服务器设置
        /// </summary>
        /// <returns></returns>
        public static DataSet GetUserAD()
        {
            // AD dir
            return LayUtilDA.GetDSSQL("SELECT * FROM [directory] WHERE sys_foruser='user' ORDER BY sys_ldap_id");
        }
		/// <summary>
		/// 取最近运行时间
		/// </summary>
		/// <param name="strId"></param>
		/// <returns></returns>
		public static string GetLastRun( string strId )
		{
			SqlCommand cmdl = new SqlCommand();
			cmdl.CommandText = "SELECT * FROM [scheduledevents] WHERE sys_scheduleditem=@sys_scheduleditem";
			cmdl.CommandType = CommandType.Text;
			// The key is LDAPImport followed by the server id, so id 3 gives LDAPImport3. Returns
			// the first matching row's last execution as text, or an empty string when there is no
			// row or the value is NULL.
			cmdl.Parameters.AddWithValue( "@sys_scheduleditem", "LDAPImport"+strId );

			DataSet ds = LayUtilDA.GetDSCMD( cmdl );

			if( ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 )
				return ds.Tables[0].Rows[0]["sys_lastexecution"].ToString();
			else
				return "";
		}

		/// <summary>
		/// 取指定的终端用户AD配置
		/// </summary>
		/// <param name="strId"></param>
		/// <returns></returns>
		public static DataSet GetLDAPInfo( string strId )
		{
			SqlCommand cmdl = new SqlCommand();
			// Looks up a directory row by id, whether it is for users or for end users.
			cmdl.CommandText = "SELECT * FROM [directory] WHERE sys_ldap_id=@strId";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strId";
			param.Direction = ParameterDirection.Input;
			param.Value = strId;
			cmdl.Parameters.Add(param);

			return LayUtilDA.GetDSCMD( cmdl );
		}

		/// <summary>
		/// 取得指定的LDAP服务器的字段映射
		/// </summary>
		/// <param name="strId"></param>
		/// <returns></returns>
		public static DataSet GetEUserADMapping( string strId )
		{
			SqlCommand cmdl = new SqlCommand();
			// Returns every field-mapping row configured for the given directory server.
			cmdl.CommandText = "SELECT * FROM [directorymapping] WHERE sys_ldap_id=@strId";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strId";
			param.Direction = ParameterDirection.Input;
			param.Value = strId;
			cmdl.Parameters.Add(param);
			
			return LayUtilDA.GetDSCMD( cmdl );
		}
	
		/// <summary>
		/// 取得所有的终端用户
		/// </summary>
		/// <returns></returns>
		public static DataSet GetAllEUser()
		{
			return LayUtilDA.GetDSSQL( "SELECT * FROM euser" );
		}

		/// <summary>
		/// 取得指定的LDAP服务器的搜索类型
		/// </summary>
		/// <param name="strId"></param>
		/// <returns></returns>
		public static DataSet GetEUserADSel( string strId )
		{
			SqlCommand cmdl = new SqlCommand();
			// The key column here is sys_ldapserver_id, not sys_ldap_id as in the other directory
			// tables.
			cmdl.CommandText = "SELECT * FROM directoryincl WHERE sys_ldapserver_id=@strId";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strId";
			param.Direction = ParameterDirection.Input;
			param.Value = strId;
			cmdl.Parameters.Add(param);
			
			return LayUtilDA.GetDSCMD( cmdl );
		}

		/// <summary>
		/// 检查定时器是否存在
		/// </summary>
		/// <param name="strId"></param>
		/// <returns></returns>
		public static bool CheckExistSchdl( string strId )
		{
			SqlCommand cmdl = new SqlCommand();
			cmdl.CommandText = "SELECT * FROM [scheduledevents] WHERE sys_scheduleditem=@sys_scheduleditem";
			cmdl.CommandType = CommandType.Text;
			// Uses the same LDAPImport key as GetLastRun, so both see the same row.
			cmdl.Parameters.AddWithValue( "@sys_scheduleditem", "LDAPImport"+strId );

			DataSet ds = LayUtilDA.GetDSCMD( cmdl );

			if( ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 )
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// 更新AD定时器（若无，则新建）
		/// </summary>
		/// <param name="strId"></param>
		/// <returns></returns>
		public static bool UpdADImportSchdl( string strId)
		{
			SqlCommand cmdl = new SqlCommand();
			// One query decides between UPDATE and INSERT, and a second statement does the write.
			// The INSERT names no columns, so it relies on [scheduledevents] having the item key
			// and last execution as its columns, in that order.
			if( CheckExistSchdl(strId) )
			{
				cmdl.CommandText = "UPDATE [scheduledevents] SET sys_lastexecution=@dtNow WHERE sys_scheduleditem=@sys_scheduleditem";
			}
			else
			{
				cmdl.CommandText = "INSERT INTO [scheduledevents] VALUES(@sys_scheduleditem, @dtNow)";
			}
			cmdl.Parameters.AddWithValue( "@sys_scheduleditem", "LDAPImport"+strId );
			
			SqlParameter param = new SqlParameter();
			param.ParameterName = "@dtNow";
			param.Direction = ParameterDirection.Input;
			// The timestamp comes from the local clock of the machine running this code, not from
			// SQL Server's GETDATE.
			param.Value = DateTime.Now;
			cmdl.Parameters.Add( param );

			return LayUtilDA.RunSqlCmd( cmdl );
		}
	
		/// <summary>
		/// 通过部门ID来取得部门
		/// </summary>
		/// <param name="strDeptId"></param>
		/// <returns></returns>
		public static DataSet GetDeptsById(string strDeptId ) 
		{
			SqlCommand cmdl;
			// An empty id asks for every department, ordered by id, rather than for none.
			if( strDeptId=="")
			{
				cmdl = new SqlCommand();
				cmdl.CommandText = "SELECT * FROM eclient ORDER BY sys_eclient_id";
				cmdl.CommandType = CommandType.Text;
			}
			else
			{
				cmdl = new SqlCommand();
				cmdl.CommandText = "SELECT * FROM eclient WHERE [sys_eclient_id]=@sys_eclient_id";
				cmdl.CommandType = CommandType.Text;

				SqlParameter param = new SqlParameter();
				param.ParameterName = "@sys_eclient_id";
				param.Direction = ParameterDirection.Input;
				param.Value = strDeptId;
				cmdl.Parameters.Add(param);
			}

			return LayUtilDA.GetDSCMD( cmdl );
		}
		/// <summary>
		/// 部门是否存在
		/// </summary>
		/// <param name="strDeptId"></param>
		/// <returns></returns>
		public static bool CheckExistDeptById( string strDeptId )
		{
			// Because an empty id lists all departments, an empty id returns true whenever any
			// department exists.
			DataSet ds = GetDeptsById( strDeptId );

			if( ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 )
			{
				return true;
			}
			return false;
		}




		/// <summary>
		/// 通过站点ID来取得站点
		/// </summary>
		/// <param name="strSiteId"></param>
		/// <returns></returns>
		public static DataSet GetSitesById(string strSiteId ) 
		{
			// Unlike GetDeptsById, an empty id returns null here, so CheckExistSiteById reports
			// false for it.
			if( strSiteId=="")
			{
				return null;
			}
			SqlCommand cmdl;
			cmdl = new SqlCommand();
			cmdl.CommandText = "SELECT * FROM site WHERE [sys_siteid]=@sys_siteid ORDER BY sys_siteid";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@sys_siteid";
			param.Direction = ParameterDirection.Input;
			param.Value = strSiteId;
			cmdl.Parameters.Add(param);

			return LayUtilDA.GetDSCMD( cmdl );
		}
		/// <summary>
		/// 站点是否存在
		/// </summary>
		/// <param name="strSiteId"></param>
		/// <returns></returns>
		public static bool CheckExistSiteById( string strSiteId )
		{
			// False when the id is empty or when no site row has this id.
			DataSet ds = GetSitesById( strSiteId );

			if( ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 )
			{
				return true;
			}
			return false;
		}



		/// <summary>
		/// 新建站点
		/// </summary>
		/// <param name="strName"></param>
		/// <param name="strCom"></param>
		/// <returns></returns>
		public static bool InsSite( string strName, string strCom )
		{
			SqlCommand cmdl = new SqlCommand();
			cmdl.CommandText = "INSERT INTO site(sys_siteid,sys_company_id) VALUES(@strName, @strCom)";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strName";
			param.Direction = ParameterDirection.Input;
			param.Value = strName;
			cmdl.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@strCom";
			param.Direction = ParameterDirection.Input;
			// An empty company id is stored as NULL rather than an empty string, leaving the new
			// site with no company.
			if( strCom !="")
				param.Value = strCom;
			else
				param.Value = System.DBNull.Value;
			cmdl.Parameters.Add(param);

			return LayUtilDA.RunSqlCmd( cmdl );
		}

		/// <summary>
		/// 新建部门
		/// </summary>
		/// <param name="strName"></param>
		/// <param name="strCom"></param>
		/// <returns></returns>
		public static bool InsDept( string strName, string strCom )
		{
			SqlCommand cmdl = new SqlCommand();
			cmdl.CommandText = "INSERT INTO eclient(sys_eclient_id, sys_company_id) VALUES(@strName, @strCom)";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strName";
			param.Direction = ParameterDirection.Input;
			param.Value = strName;
			cmdl.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@strCom";
			param.Direction = ParameterDirection.Input;
			// Same rule as InsSite: an empty company id is stored as NULL.
			if( strCom !="")
				param.Value = strCom;
			else
				param.Value = System.DBNull.Value;
			cmdl.Parameters.Add(param);

			return LayUtilDA.RunSqlCmd( cmdl );
		}

		/// <summary>
		/// 更改终端用户密码
		/// </summary>
		/// <param name="strEUser"></param>
		/// <param name="strPass"></param>
		/// <returns></returns>
		public static bool UpdEndUserPass( string strEUser, string strPass )
		{
			SqlCommand cmdl = new SqlCommand();
			// The stored procedure receives the end-user name as @uid and the new password as
			// @pwd. How the password is stored is decided inside the procedure.
			cmdl.CommandText = "sp_updateEuserPwd";
			cmdl.CommandType = CommandType.StoredProcedure;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@uid";
			param.Direction = ParameterDirection.Input;
			param.Value = strEUser;
			cmdl.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@pwd";
			param.Direction = ParameterDirection.Input;
			param.Value = strPass;
			cmdl.Parameters.Add(param);
		
			return LayUtilDA.RunSqlCmd( cmdl );
		}
		#endregion

		#region Sync People APIs

		/// <summary>
		/// 取出users表内容
		/// </summary>
		/// <returns></returns>
		public static DataSet GetUsers()
		{
			// Returns every user row, sorted by user name.
			return LayUtilDA.GetDSSQL( "SELECT * FROM [user] ORDER BY sys_username");
		}

		/// <summary>
		/// 更改人员密码
		/// </summary>
		/// <param name="strUser"></param>
		/// <param name="strPass"></param>
		/// <returns></returns>
		public static bool UpdUserPass( string strUser,  string strPass )
		{
			SqlCommand cmdl = new SqlCommand();
			// Same call shape as UpdEndUserPass, sent to the procedure for users.
			cmdl.CommandText = "sp_updateUserPwd";
			cmdl.CommandType = CommandType.StoredProcedure;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@uid";
			param.Direction = ParameterDirection.Input;
			param.Value = strUser;
			cmdl.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@pwd";
			param.Direction = ParameterDirection.Input;
			param.Value = strPass;
			cmdl.Parameters.Add(param);
		
			return LayUtilDA.RunSqlCmd( cmdl );
		}
		#endregion

        #region Import External File
        /// <summary>
        /// 取得所有自动导入有关的文件
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAutoImpExternalFlatFileList()
        {
            // A file is auto-imported unless its flag is exactly 'false'; NULL counts as enabled.
            // Files come back in sys_run_order, with the file id breaking ties.
            return LayUtilDA.GetDTSQL("SELECT * FROM importexternalflatfile WHERE sys_auto_imp IS NULL OR sys_auto_imp<>'false' ORDER BY sys_run_order,sys_flatfile_id");
        }

        /// <summary>
        /// 根据ID取得某一文件配置信息
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public static DataTable GetExternalFlatFileInfoById(string strId)
        {
            SqlCommand cmdl = new SqlCommand();
            cmdl.CommandText = "SELECT * FROM [importexternalflatfile] WHERE sys_flatfile_id=@sys_flatfile_id";
            cmdl.CommandType = CommandType.Text;
            cmdl.Parameters.AddWithValue("@sys_flatfile_id", strId);

            return LayUtilDA.GetDTCMD(cmdl);
        }
        /// <summary>
        /// 根据FlatFileID取得某一文件字段配置信息列表
        /// </summary>
        /// <param name="strFlatFileId"></param>
        /// <returns></returns>
        public static DataTable GetExternalFlatFileMapping(string strFlatFileId)
        {
            SqlCommand cmdl = new SqlCommand();
            // Returns the field-mapping rows for one file, sorted by sys_order.
            cmdl.CommandText = "SELECT * FROM [importexternalflatfilemapping] WHERE sys_flatfile_id=@sys_flatfile_id ORDER BY sys_order";
            cmdl.CommandType = CommandType.Text;
            cmdl.Parameters.AddWithValue("@sys_flatfile_id", strFlatFileId);

            return LayUtilDA.GetDTCMD(cmdl);
        }

        /// <summary>
        /// 检查某一文件是否被导入过了。这里的判断依据是最后修改时间相同的、文件名相同的文件，则认为是同一文件
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="dtLastWrite"></param>
        /// <returns></returns>
        public static bool FlatFileImported(string strFileName, DateTime dtLastWrite)
        {
            SqlCommand cmdl = new SqlCommand();
            // A file counts as already imported only when both the name and the last-write time
            // match a history row. A file rewritten under the same name, and so carrying a new
            // timestamp, is therefore imported again.
            cmdl.CommandText = "SELECT * FROM [importexternalflatfilehistory] WHERE sys_file_name=@sys_file_name AND sys_file_lastwritetime=@sys_file_lastwritetime";
            cmdl.CommandType = CommandType.Text;
            cmdl.Parameters.AddWithValue("@sys_file_name", strFileName);
            cmdl.Parameters.AddWithValue("@sys_file_lastwritetime", dtLastWrite);

            DataTable dt = LayUtilDA.GetDTCMD(cmdl);

            if (dt != null && dt.Rows.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Insert import history
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="dtLastWrite"></param>
        /// <returns></returns>
        public static bool InsFlatFileImportHistory(string strFileName, DateTime dtLastWrite)
        {
            SqlCommand cmdl = new SqlCommand();
            // Writes the row that FlatFileImported looks for. The import time comes from SQL
            // Server's clock, and the importer is recorded as the fixed text Auto Import.
            cmdl.CommandText = "INSERT INTO [importexternalflatfilehistory](sys_file_name,sys_file_lastwritetime,sys_import_time,sys_import_by) VALUES(@sys_file_name,@sys_file_lastwritetime, GETDATE(),'Auto Import')";
            cmdl.CommandType = CommandType.Text;
            cmdl.Parameters.AddWithValue("@sys_file_name", strFileName);
            cmdl.Parameters.AddWithValue("@sys_file_lastwritetime", dtLastWrite);

            return LayUtilDA.RunSqlCmd(cmdl);
        }
        #endregion

        /// <summary>
        /// 更改系统设置
        /// </summary>
        /// <param name="strSetting"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static bool SaveSettingValue(string strSetting, string strValue)
        {
            SqlCommand cmdl = new SqlCommand();
            // This only updates. If no row has this setting name, nothing is written and no row is
            // added.
            cmdl.CommandText = "UPDATE [setting] SET sys_setting_value=@strValue WHERE sys_setting_name=@strSetting";
            cmdl.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strSetting";
            param.Direction = ParameterDirection.Input;
            param.Value = strSetting;
            cmdl.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strValue";
            param.Direction = ParameterDirection.Input;
            param.Value = strValue;
            cmdl.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(cmdl);
        }
	}
}
