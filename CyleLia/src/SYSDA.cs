/*
 * Builds the database connection string from an XML config file and reads rows of the [setting]
 * table. LoadConnStr stores its result in DataCommon.ConnectionString. GetSettingValue and
 * GetAllSettingValue send their queries through LayUtilDA.
 */
using System;
using System.Xml;
using System.Collections;
using System.Text;

using System.Data;
using System.Data.SqlClient;

namespace CyleLia
{
	/// <summary>
	/// SysDA 的摘要说明。
	/// </summary>
	internal class SysDA
	{
		public static bool LoadConnStr()
		{
			string strFile = "";
			// When HBThread.TestAppMode is set, the config file is read from a path relative to
			// the current working directory. Otherwise it is read from under the application base
			// and DataCommon.DataFolder.
			if( HBThread.TestAppMode )
			{
				strFile= @"..\..\..\HelpBoxV6\HB_Data\ConfigXML\config.xml";
			}
			else
			{
				strFile = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + DataCommon.DataFolder + @"ConfigXML\config.xml";
			}

			XmlDocument oXmlDoc = new XmlDocument();
			oXmlDoc.Load( strFile );

			Hashtable htbItems = new Hashtable( );

			// Comments and other non-element nodes under the root are skipped.
			foreach( XmlNode oEle in oXmlDoc.DocumentElement.ChildNodes )
			{
				// Only element children whose name starts with app, in any letter case, are kept.
				// For a repeated name the first element wins, because later ones find the key
				// already set. Keys keep their original case, so the lookups below match only
				// names written in lowercase.
				if( oEle.NodeType == XmlNodeType.Element && oEle.Name.Substring(0, 3).ToLower() == "app" &&
					htbItems[ oEle.Name ]== null )
				{
					htbItems[ oEle.Name ]= oEle.InnerText;
				}
			}

			// If any of the four keys is missing, the method returns false and leaves
			// DataCommon.ConnectionString as it was. An element that is present but empty still
			// counts as present.
			if (htbItems[ "appodbc" ] == null || htbItems[ "appdb" ] == null || 
				htbItems[ "appdbuid" ] == null || htbItems[ "appdbpwd" ] == null )
				return false;

			StringBuilder sbConn = new StringBuilder( );
			sbConn.Append( "Data Source=" );
			sbConn.Append( htbItems[ "appodbc" ].ToString() );
			sbConn.Append( ";Initial Catalog=" );
			sbConn.Append( htbItems[ "appdb" ].ToString( ) );
			// An empty user id selects Windows authentication, and the password is then not used.
			// For example, appodbc=srv, appdb=hb and an empty appdbuid give Data
			// Source=srv;Initial Catalog=hb;integrated security=SSPI.
			if (htbItems["appdbuid"].ToString().Length == 0)
				sbConn.Append(";integrated security=SSPI");
			else
			{
				sbConn.Append( ";uid=" );
				sbConn.Append( htbItems[ "appdbuid" ].ToString() );
				sbConn.Append( ";pwd=" );
				sbConn.Append( htbItems[ "appdbpwd" ].ToString() );
			}

			DataCommon.ConnectionString = sbConn.ToString();
			return true;
		}


		/// <summary>
		/// 得到一个设置的值
		/// </summary>
		/// <param name="strSetting"></param>
		/// <returns></returns>
		public static string GetSettingValue(string strSetting)
		{
			SqlCommand cmdl = new SqlCommand();
			cmdl.CommandText = "SELECT * FROM [setting] WHERE sys_setting_name=@strSetting";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strSetting";
			param.Direction = ParameterDirection.Input;
			param.Value = strSetting;
			cmdl.Parameters.Add(param);
			DataSet ds = LayUtilDA.GetDSCMD(cmdl);
	
			// A missing row gives an empty string, and so does a NULL setting value through
			// ToString. If several rows share the name, the first row returned is used.
			if (ds == null || ds.Tables.Count ==0 || ds.Tables[0].Rows.Count == 0)
				return "";
			else
				return ds.Tables[0].Rows[0]["sys_setting_value"].ToString();
		}

        /// <summary>
        /// 得到所有的设置名称和值，返回dataset
        /// </summary>
        /// <returns></returns>
        public static DataSet GetAllSettingValue()
        {
            return LayUtilDA.GetDSSQL( "SELECT * FROM [setting]");
        }
	}
}
