/*
 * Fetches the stored XML of one resultset profile by id through LayUtilDA.GetDSCMD and returns it
 * as text.
 */
using System.Data;
using System.Data.SqlClient;

namespace CyleLia
{
    class FormDesignerDA
    {
        /// <summary>
        /// Load Resultset Profile XML From Database
        /// </summary>
        public static string LoadRessetFormFromProfile(string strProfileId)
        {
            SqlCommand mySelectCommand = new SqlCommand();
            mySelectCommand.CommandText = "SELECT sys_resultsetprofile_xml FROM [resultsetprofile] WHERE sys_resultsetprofile_id=@sys_resultsetprofile_id";
            mySelectCommand.CommandType = CommandType.Text;
            SqlParameter mySqlParameter = new SqlParameter();
            mySqlParameter.ParameterName = "@sys_resultsetprofile_id";
            mySqlParameter.Direction = ParameterDirection.Input;
            // The profile id is bound as given, without an IsNumeric check.
            mySqlParameter.Value = strProfileId;
            mySelectCommand.Parameters.Add(mySqlParameter);
            var myDS = LayUtilDA.GetDSCMD(mySelectCommand);

            // A null DataSet, no tables or no rows all return an empty string. Otherwise the first
            // column of the first row is returned, and a DBNull there also becomes "" through
            // ToString.
            if (myDS != null && myDS.Tables.Count > 0 && myDS.Tables[0].Rows.Count > 0)
            {
                return myDS.Tables[0].Rows[0][0].ToString();
            }
            else
            {
                return "";
            }
        }
    }
}
