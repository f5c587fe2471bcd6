/*
 * Loads change records by id, either alone, joined to the assigned user, or joined to the euser
 * row, and builds the query for one comment with its change and both users. Each id-based loader
 * first returns null for ids that LayUtilDA.IsNumeric rejects. Otherwise it binds the id as a
 * named input parameter, hands the command to LayUtilDA.GetDSCMD and returns its DataSet. The
 * comment query is only built and returned, so the caller must execute it.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace CyleLia
{
    class ChangeDA
    {
        public static DataSet GetChangeById(String strId)
        {
            // An id that fails the check yields null rather than an empty DataSet, so callers must
            // test for null before reading tables.
            if (!LayUtilDA.IsNumeric(strId))
            {
                return null;
            }
            SqlCommand mySelectCommand = new SqlCommand();
            mySelectCommand.CommandText = "SELECT * FROM [change] WHERE sys_change_id=@sys_change_id";
            mySelectCommand.CommandType = CommandType.Text;
            SqlParameter mySqlParameter = new SqlParameter();
            mySqlParameter.ParameterName = "@sys_change_id";
            mySqlParameter.Direction = ParameterDirection.Input;
            mySqlParameter.Value = strId;
            mySelectCommand.Parameters.Add(mySqlParameter);
            return LayUtilDA.GetDSCMD(mySelectCommand);
        }

        public static DataSet GetChgByIdWithUser(String strChgId)
        {
            if (!LayUtilDA.IsNumeric(strChgId))
            {
                return null;
            }
            SqlCommand mySelectCommand = new SqlCommand();
            // The LEFT JOIN keeps the change row when sys_assignedto matches no sys_username; the
            // user columns then come back as DBNull.
            mySelectCommand.CommandText = "SELECT * FROM [change] LEFT JOIN [user] on [change].sys_assignedto=[user].sys_username WHERE sys_change_id=@strChgId";
            mySelectCommand.CommandType = CommandType.Text;
            SqlParameter mySqlParameter = new SqlParameter();
            mySqlParameter.ParameterName = "@strChgId";
            mySqlParameter.Direction = ParameterDirection.Input;
            mySqlParameter.Value = strChgId;
            mySelectCommand.Parameters.Add(mySqlParameter);
            return LayUtilDA.GetDSCMD(mySelectCommand);
        }

        public static DataSet GetChgByIdWithEUser(String strChgId)
        {
            if (!LayUtilDA.IsNumeric(strChgId))
            {
                return null;
            }
            SqlCommand mySelectCommand = new SqlCommand();
            // As with the user join, a change whose sys_eusername has no euser row is still
            // returned, with null euser columns.
            mySelectCommand.CommandText = "SELECT * FROM [change] LEFT JOIN [euser] on [change].sys_eusername=[euser].sys_eusername WHERE sys_change_id=@strChgId";
            mySelectCommand.CommandType = CommandType.Text;
            SqlParameter mySqlParameter = new SqlParameter();
            mySqlParameter.ParameterName = "@strChgId";
            mySqlParameter.Direction = ParameterDirection.Input;
            mySqlParameter.Value = strChgId;
            mySelectCommand.Parameters.Add(mySqlParameter);
            return LayUtilDA.GetDSCMD(mySelectCommand);
        }
        /// <summary>
        /// Unlike the loaders above, this method does not check the comment id with IsNumeric.
        /// </summary>
        public static SqlCommand GetChgCommentsMailCmd(String strCommentId)
        {
            SqlCommand mySelectCommand = new SqlCommand();
            // The RIGHT JOIN keeps the comment even when its change row is missing. The aliased
            // forename, surname and email columns keep the two users' same-named fields apart, and
            // [user].* and [euser].* repeat those fields after them.
            mySelectCommand.CommandText = "SELECT change.*,[comments].*, [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email ,euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [user].*, [euser].* FROM [change] RIGHT JOIN [comments] ON [change].sys_change_id = [comments].sys_change_id left join [user] on change.sys_assignedto=[user].sys_username left join [euser] on change.sys_eusername=[euser].sys_eusername WHERE [comments].sys_comment_id=@strId";

            mySelectCommand.CommandType = CommandType.Text;
            SqlParameter mySqlParameter = new SqlParameter();
            mySqlParameter.ParameterName = "@strId";
            mySqlParameter.Direction = ParameterDirection.Input;
            mySqlParameter.Value = strCommentId;
            mySelectCommand.Parameters.Add(mySqlParameter);
            return mySelectCommand;
        }
    }
}
