using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

    public partial class UserDA
    {

        #region "EndUser Maintenance"

        /// <summary>
        /// get end user list
        /// </summary>
        public static DataSet GetEndUsersList(out int recordCount
            , string strCompanyId, string strDeptId, int minRowNumber, int maxRowNumber, string companylevel,string strSite)
        {
            // An empty company id means nothing is selected yet, so the caller gets a null DataSet
            // and a count of 0 instead of a query.
            if (strCompanyId == "")
            {
                recordCount = 0;
                return null;
            }

            // The string "0" means "all" for company, department and site. The eight branches
            // below cover each mix of "0" and a real value, and the order of the tests decides
            // which branch wins.
            if (strCompanyId == "0" && strDeptId == "0" && strSite == "0")
            {
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(new SqlCommand("select COUNT(*) from euser")));
                // Both bounds are exclusive. With minRowNumber 0 and maxRowNumber 11 this returns
                // rows 1 to 10, so a page of n rows needs max = min + n + 1.
                return LayUtilDA.GetDSSQL("select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser)as InnerTable WHERE RowNumber > "+ minRowNumber.ToString() + " and RowNumber < "+ maxRowNumber.ToString());
            }

            // This branch filters by company only. recordCount comes from a second query, so it is
            // the total of matching users, not the size of the returned page.
            if (strCompanyId != "0" && strSite == "0" && strDeptId == "0")
            {
                SqlCommand cmd = new SqlCommand();
                // Company is matched exactly with "=". The site branches below use LIKE with a
                // leading wildcard instead.
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser where sys_company_id=@strComId)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@strComId";
                param.Direction = ParameterDirection.Input;
                param.Value = strCompanyId;
                cmd.Parameters.Add(param);

                // Counting and paging are two separate round trips, so rows added in between can
                // make the count and the page differ by a few users.
                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_company_id =@strComId");
                cntCmd.Parameters.AddWithValue("@strComId", strCompanyId);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }

            // This branch filters by site only. The "%" prefix matches any sys_siteid that ends
            // with strSite. For "12", both "12" and "A12" match, but "120" does not.
            if (strCompanyId == "0" && strSite != "0" && strDeptId == "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser where [sys_siteid] like @sys_siteid)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.CommandType = CommandType.Text;
                // The wildcard goes into the parameter value, not the SQL text, so strSite itself
                // is still sent as data.
                cmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);

                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_siteid like @sys_siteid");
                cntCmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }
            
            // This branch runs when company is "0" and both site and department are given.
            if(strCompanyId =="0" && strSite != "0" && strDeptId != "0")
            {
                SqlCommand cmd = new SqlCommand();
                string site = strSite + "%";
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser WHERE sys_company_id like @site and sys_eclient_id = @sys_eclient_id)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.Parameters.AddWithValue("@site", site);
                cmd.CommandType = CommandType.Text;  
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@sys_eclient_id";
                param.Direction = ParameterDirection.Input;
                param.Value = strDeptId;
                cmd.Parameters.Add(param);

                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_eclient_id like @site and sys_siteid like @sys_siteid");
                cntCmd.Parameters.AddWithValue("@site", site);
                cntCmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }

            // This branch filters by company and department with no site filter.
            if (strCompanyId != "0" && strSite == "0" && strDeptId != "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser WHERE sys_company_id =@strComId and sys_eclient_id=@sys_eclient_id)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.CommandType = CommandType.Text;
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@strComId";
                param.Direction = ParameterDirection.Input;
                param.Value = strCompanyId;
                cmd.Parameters.Add(param);
                param = new SqlParameter();
                param.ParameterName = "@sys_eclient_id";
                param.Direction = ParameterDirection.Input;
                param.Value = strDeptId;
                cmd.Parameters.Add(param);
                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_eclient_id =@sys_eclient_id and sys_company_id like @strComId");
                cntCmd.Parameters.AddWithValue("@sys_eclient_id", strDeptId);
                cntCmd.Parameters.AddWithValue("@strComId", strCompanyId);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));

                return LayUtilDA.GetDSCMD(cmd);
            }
            // This branch filters by department only. sys_eclient_id is compared exactly.
            if (strCompanyId == "0" && strSite == "0" && strDeptId != "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser WHERE sys_eclient_id=@sys_eclient_id)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.CommandType = CommandType.Text;
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@sys_eclient_id";
                param.Direction = ParameterDirection.Input;
                param.Value = strDeptId;
                cmd.Parameters.Add(param);

                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_eclient_id =@sys_eclient_id");
                cntCmd.Parameters.AddWithValue("@sys_eclient_id", strDeptId);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }
            // This branch filters by company and by a site whose id ends with strSite.
            if (strCompanyId != "0" && strSite != "0" && strDeptId == "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser where sys_company_id=@strComId and sys_siteid like @sys_siteid)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                cmd.CommandType = CommandType.Text;
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@strComId";
                param.Direction = ParameterDirection.Input;
                param.Value = strCompanyId;
                cmd.Parameters.Add(param);

                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_company_id =@strComId and sys_siteid like @sys_siteid");
                cntCmd.Parameters.AddWithValue("@strComId", strCompanyId);
                cntCmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }
            // When all three filters are given, companylevel decides whether the page query also
            // restricts by company.
            if (strCompanyId != "0" && strSite != "0" && strDeptId != "0")
            {
                SqlCommand cmd = new SqlCommand();
                // Only the exact string "true" adds the company condition. Any other value,
                // including null or "True", takes the else branch.
                if (companylevel == "true")
                {
                    cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser WHERE sys_company_id =@strComId and sys_siteid like @sys_siteid and sys_eclient_id=@sys_eclient_id)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                    cmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                    cmd.CommandType = CommandType.Text;
                    SqlParameter param = new SqlParameter();
                    param.ParameterName = "@strComId";
                    param.Direction = ParameterDirection.Input;
                    param.Value = strCompanyId;
                    cmd.Parameters.Add(param);
                    param = new SqlParameter();
                    param.ParameterName = "@sys_eclient_id";
                    param.Direction = ParameterDirection.Input;
                    param.Value = strDeptId;
                    cmd.Parameters.Add(param);

                }
                else

                {
                    // Without company level, users of any company who share the site suffix and
                    // department are listed.
                    cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser WHERE sys_siteid like @sys_siteid and sys_eclient_id=@sys_eclient_id)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                    cmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                    cmd.CommandType = CommandType.Text;
                    SqlParameter param = new SqlParameter();
                    param.ParameterName = "@sys_eclient_id";
                    param.Direction = ParameterDirection.Input;
                    param.Value = strDeptId;
                    cmd.Parameters.Add(param);
                }

                // The count here always includes the company condition, whichever page query was
                // chosen above.
                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_eclient_id =@sys_eclient_id and sys_siteid like @sys_siteid and sys_company_id =@strComId");
                cntCmd.Parameters.AddWithValue("@sys_eclient_id", strDeptId);
                cntCmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                cntCmd.Parameters.AddWithValue("@strComId", strCompanyId);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }
            // This is reached only by mixes the branches above do not cover. It returns null with
            // a count of 0, the same as the empty-company case.
            recordCount = 0;
            return null;
        }

        /// <summary>
        /// This returns the unpaged user list for a company and department. It keeps the same "0" =
        /// all and "" = none rules as the paged version.
        /// </summary>
        public static DataSet GetEndUsers(string strCompanyId, string strDeptId)
        {
            // An empty company id gives null rather than an empty DataSet, so callers must check
            // for null.
            if (strCompanyId == "")
            {
                return null;
            }

            // When both ids are "0", every end user is returned with no filter.
            if (strCompanyId == "0" && strDeptId == "0")
            {
                
                return LayUtilDA.GetDSSQL("SELECT * FROM euser");
            }

            // The department is tested after Trim, so a whitespace-only department counts as "not
            // given" here and the list is filtered by company alone.
            if (strCompanyId != "0" && strDeptId.Trim() == "")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "SELECT * FROM euser WHERE sys_company_id=@strComId";
                cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@strComId";
                param.Direction = ParameterDirection.Input;
                param.Value = strCompanyId;
                cmd.Parameters.Add(param);
                return LayUtilDA.GetDSCMD(cmd);
            }

            // When a department is given, only sys_eclient_id is used. The company id is not part
            // of this query.
            if (strCompanyId != "0" && strDeptId != "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "SELECT * FROM euser WHERE sys_eclient_id=@sys_eclient_id";
                cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@sys_eclient_id";
                param.Direction = ParameterDirection.Input;
                param.Value = strDeptId;
                cmd.Parameters.Add(param);
                return LayUtilDA.GetDSCMD(cmd);
            }
            // Company "0" with a real department, or company set with department "0", falls
            // through to null.
            return null;
        }
        #endregion

        #region "OutsideUser Maintenance"

        /// <summary>
        /// This overload is for outside users. It has no company filter, only department and site,
        /// with the same "0" = all convention and the same exclusive row bounds.
        /// </summary>
        public static DataSet GetEndUsersList(out int recordCount
            , string strDeptId, int minRowNumber, int maxRowNumber, string strSite)
        {
            // The "0" tests come before the empty-string test. A blank department with site "0"
            // therefore lands in this branch, not in the null return further down.
            if(strDeptId !="0" && strSite == "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser where sys_eclient_id= @sys_eclient_id )as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@sys_eclient_id";
                param.Direction = ParameterDirection.Input;
                param.Value = strDeptId;
                cmd.Parameters.Add(param);

                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_eclient_id =@sys_eclient_id");
                cntCmd.Parameters.AddWithValue("@sys_eclient_id", strDeptId);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }

            // The site is matched by suffix, as in the end-user list. "%" + strSite matches ids
            // ending with strSite.
            if(strDeptId =="0" && strSite != "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser where sys_siteid like @sys_siteid)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);

                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_siteid like @sys_siteid");
                cntCmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }

            // When both filters are given, department must match exactly and site by suffix, in
            // both the page and the count.
            if(strDeptId !="0" && strSite != "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser where sys_eclient_id= @sys_eclient_id and sys_siteid like @sys_siteid)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.CommandType = CommandType.Text;
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@sys_eclient_id";
                param.Direction = ParameterDirection.Input;
                param.Value = strDeptId;
                cmd.Parameters.Add(param);
                cmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);

                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_eclient_id =@sys_eclient_id and sys_siteid like @sys_siteid");
                cntCmd.Parameters.AddWithValue("@sys_eclient_id", strDeptId);
                cntCmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }

            // Only when both values are empty strings does this return null with a count of 0.
            if(strDeptId == "" && strSite == "")
            {
                recordCount = 0;
                return null;
            }
            // Anything left, such as both "0", lists every end user. Here too the count and the
            // page are separate queries.
            recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(new SqlCommand("select COUNT(*) from euser")));
            return LayUtilDA.GetDSSQL("select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser)as InnerTable WHERE RowNumber > "+ minRowNumber.ToString() + " and RowNumber < "+ maxRowNumber.ToString());
        }

        /// <summary>
        /// Department "0" returns all end users and "" returns null. Any other value is treated as
        /// a department id and matched exactly.
        /// </summary>
        public static DataSet GetEndUsers(string strDeptId)
        {
            // The "0" check comes first, so "0" never reaches the parameterised query.
            if (strDeptId == "0")
            {
                return LayUtilDA.GetDSSQL("SELECT * FROM euser");
            }

            if(strDeptId == "")
            {
                return null;
            }

            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT * FROM euser WHERE sys_eclient_id=@sys_eclient_id";
            cmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_eclient_id";
            param.Direction = ParameterDirection.Input;
            param.Value = strDeptId;
            cmd.Parameters.Add(param);
            return LayUtilDA.GetDSCMD(cmd);
        }

        /// <summary>
        /// Unlike the list methods, the site id here is matched exactly, with no wildcard. "12"
        /// does not match "A12".
        /// </summary>
        public static DataSet GetSiteEUsers(string strSiteId)
        {
            // An empty site id gives null instead of running the query.
            if(strSiteId == "")
            {
                return null;
            }

            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT * FROM euser WHERE sys_siteid=@sys_siteid";
            cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_siteid";
            param.Direction = ParameterDirection.Input;
            param.Value = strSiteId;
            cmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(cmd);

        }
        #endregion

        #region "User & Request Class Assign"
        /// <summary>
        /// This returns the request-class rows linked to one end user. An unknown user gives an
        /// empty table, not null, as far as this code goes.
        /// </summary>
        public static DataSet GetEndUserReqClass(string strEUser)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT * FROM enduserrequestclass WHERE sys_eusername=@sys_eusername";
            cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_eusername";
            param.Direction = ParameterDirection.Input;
            param.Value = strEUser;
            cmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(cmd);
        }

        /// <summary>
        /// The inner join drops users whose sys_eclient_id has no matching eclient row, so such
        /// users get an empty result.
        /// </summary>
        public static DataSet GetDeptByEUser(string strEUser)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT eclient.* FROM eclient INNER JOIN euser ON eclient.sys_eclient_id = euser.sys_eclient_id WHERE sys_eusername=@sys_eusername";

            cmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_eusername";
            param.Direction = ParameterDirection.Input;
            param.Value = strEUser;
            cmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(cmd);

        }

        /// <summary>
        /// The INSERT lists no columns, so the values must follow the table's column order: user
        /// name first, then request class id.
        /// </summary>
        public static bool AddReqClass2EndUser(string strUser, string strReqClass)
        {
            SqlCommand cmd = new SqlCommand();
            // Nothing here checks for an existing pair. Calling this twice for the same user and
            // class tries to insert the same row again.
            cmd.CommandText = "INSERT INTO enduserrequestclass values(@strUser,@strReqClass)";
            cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strUser;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strReqClass";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqClass;
            cmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(cmd);
        }

        /// <summary>
        /// This gives a new end user every request class that LibReqClassDA marks for new users. A
        /// null table means there is nothing to assign.
        /// </summary>
        public static void AddReqClass2NewEndUser(string strEndUser)
        {
            DataTable dt = LibReqClassDA.GetReqClass2NewEUser();
            if (dt == null)
                return;
            // Each class is inserted with its own command. There is no shared transaction, so
            // classes already added stay if a later insert fails.
            foreach (DataRow dr in dt.Rows)
            {
                // sys_requestclass_id is turned into a string because AddReqClass2EndUser takes
                // string ids.
                AddReqClass2EndUser(strEndUser, dr["sys_requestclass_id"].ToString());
            }
        }

        /// <summary>
        /// This removes every request class of the user at once. It is used before a full
        /// reassignment, and AddReqClass2EndUser can then add the new set.
        /// </summary>
        public static bool ClearEuserReqClass(string strUser)
        {

            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "DELETE FROM enduserrequestclass WHERE sys_eusername=@strUser";
            cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strUser;
            cmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(cmd);

        }

        /// <summary>
        /// Both the user and the class must match, so only that one link is removed.
        /// </summary>
        public static bool RmvReqClassFrmEndUser(string strUser, string strReqClass)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "DELETE FROM enduserrequestclass WHERE sys_eusername=@strUser AND sys_requestclass_id=@strReqClass";
            cmd.CommandType = CommandType.Text; //  1) SqlCommand Property
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strUser;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strReqClass";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqClass;
            cmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(cmd);
        }

        #endregion


        #region “Password Maintenance”
        public static bool UpdEndUserPass(string strEUser, string strPass)
        {
            SqlCommand sqlcmd = new SqlCommand();
            sqlcmd.CommandText = "sp_updateEuserPwd";
            sqlcmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@uid";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strEUser;
            sqlcmd.Parameters.Add(sqlparam);

            sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@pwd";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strPass;
            sqlcmd.Parameters.Add(sqlparam);

            return LayUtilDA.RunSqlCmd(sqlcmd);
        }


        /// <summary>
        /// This checks a user password with sp_verifyUserPwd, which returns its result in a column
        /// named validpwd.
        /// </summary>
        public static bool ChkUserPass(string strUser, string strPass)
        {
            SqlCommand sqlcmd = new SqlCommand();
            sqlcmd.CommandText = "sp_verifyUserPwd";
            sqlcmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@uname";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strUser;
            sqlcmd.Parameters.Add(sqlparam);

            sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@pwd";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strPass;
            sqlcmd.Parameters.Add(sqlparam);

            DataSet ds = LayUtilDA.GetDSCMD(sqlcmd);

            // No DataSet, no table or no row all count as a failed check, so a failed call and a
            // wrong password look the same to the caller.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the text "1" counts as a match. Any other value, including DBNull, gives
                // false.
                if (ds.Tables[0].Rows[0]["validpwd"].ToString() == "1")
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This does the same as UpdEndUserPass but for [user] rows, through sp_updateUserPwd.
        /// </summary>
        public static bool UpdUserPass(string strUser, string strPass)
        {
            SqlCommand sqlcmd = new SqlCommand();
            sqlcmd.CommandText = "sp_updateUserPwd";
            sqlcmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@uid";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strUser;
            sqlcmd.Parameters.Add(sqlparam);

            sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@pwd";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strPass;
            sqlcmd.Parameters.Add(sqlparam);

            return LayUtilDA.RunSqlCmd(sqlcmd);
        }

        /// <summary>
        /// The parameters are bound by name, so the order they are added in does not matter.
        /// </summary>
        public static bool UpdUserEmailSignature(string strUser, string strBody)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "UPDATE [user] SET sys_emailsignature=@sys_emailsignature WHERE sys_username=@sys_username";
            cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
            cmd.Parameters.AddWithValue("@sys_username", strUser);
            cmd.Parameters.AddWithValue("@sys_emailsignature", strBody);
            return LayUtilDA.RunSqlCmd(cmd);
        }

        /// <summary>
        /// This is the end-user twin of ChkUserPass. It uses sp_verifyEuserPwd and the same rule
        /// that validpwd must be "1".
        /// </summary>
        public static bool ChkEUserPass(string strUser, string strPass)
        {
            SqlCommand sqlcmd = new SqlCommand();
            sqlcmd.CommandText = "sp_verifyEuserPwd";
            sqlcmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@uname";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strUser;
            sqlcmd.Parameters.Add(sqlparam);

            sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@pwd";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strPass;
            sqlcmd.Parameters.Add(sqlparam);

            DataSet ds = LayUtilDA.GetDSCMD(sqlcmd);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows[0]["validpwd"].ToString() == "1")
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region “User Disable Function”
        /// <summary>
        /// A user who cannot be found, or a failed lookup, is reported as disabled, so an unknown
        /// name is never treated as active.
        /// </summary>
        public static bool IsEndUserDisable(string strEndUser)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT * FROM euser WHERE sys_eusername=@strEndUser";
            cmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strEndUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strEndUser;
            cmd.Parameters.Add(param);

            DataSet ds = LayUtilDA.GetDSCMD(cmd);

            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                return true;
            }
            else if (ds.Tables[0].Rows[0]["sys_disabled"].ToString() == "1")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The flag is written as the string "1" or "0", which matches what IsEndUserDisable
        /// compares against.
        /// </summary>
        public static bool DisableEUser(string strEndUser, bool bDisable)
        {
            SqlCommand cmd = new SqlCommand();
            // CommandType is not set here and defaults to Text. An unknown user name updates no
            // rows.
            cmd.CommandText = "UPDATE [euser] SET sys_disabled=@sys_disabled WHERE sys_eusername=@sys_eusername";
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_eusername";
            param.Direction = ParameterDirection.Input;
            param.Value = strEndUser;
            cmd.Parameters.Add(param);
            param = new SqlParameter();
            param.ParameterName = "@sys_disabled";
            param.Direction = ParameterDirection.Input;
            if (bDisable == true)
            {
                param.Value = "1";
            }
            else
            {
                param.Value = "0";
            }
            cmd.Parameters.Add(param);
            return LayUtilDA.RunSqlCmd(cmd);
        }

        /// <summary>
        /// This sets the same flag on staff rows in [user] instead of end users in [euser].
        /// </summary>
        public static bool DisableUser(string strUser, bool bDisable)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "UPDATE [user] SET sys_disabled=@sys_disabled WHERE sys_username=@sys_username";
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_username";
            param.Direction = ParameterDirection.Input;
            param.Value = strUser;
            cmd.Parameters.Add(param);
            param = new SqlParameter();
            param.ParameterName = "@sys_disabled";
            param.Direction = ParameterDirection.Input;
            if (bDisable == true)
            {
                param.Value = "1";
            }
            else
            {
                param.Value = "0";
            }
            cmd.Parameters.Add(param);
            return LayUtilDA.RunSqlCmd(cmd);
        }
        #endregion

        #region "Move User"

        //Action under action view for permanent move selected
        public static bool ActionEUser(string strEndUser, bool bAction)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "UPDATE [euser] SET sys_action=@sys_action WHERE sys_eusername=@sys_eusername";
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_eusername";
            param.Direction = ParameterDirection.Input;
            param.Value = strEndUser;
            cmd.Parameters.Add(param);
            param = new SqlParameter();
            param.ParameterName = "@sys_action";
            param.Direction = ParameterDirection.Input;
            if (bAction == true)
            {
                param.Value = "1";
            }
            else
            {
                param.Value = "0";
            }
            cmd.Parameters.Add(param);
            return LayUtilDA.RunSqlCmd(cmd);
        }

        //Action under update for permanent move selected
        public static bool ActionUpdateEUser(string strEndUser, bool bAction)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "UPDATE [euser] SET sys_selectedaction=@sys_action WHERE sys_eusername=@sys_eusername";
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_eusername";
            param.Direction = ParameterDirection.Input;
            param.Value = strEndUser;
            cmd.Parameters.Add(param);
            param = new SqlParameter();
            param.ParameterName = "@sys_action";
            param.Direction = ParameterDirection.Input;
            if (bAction == true)
            {
                param.Value = "1";
            }
            else
            {
                param.Value = "0";
            }
            cmd.Parameters.Add(param);
            return LayUtilDA.RunSqlCmd(cmd);
        }
        #endregion
        #region “User Delete Function”
        /// <summary>
        /// This counts the requests raised by an end user. It loads the ids and returns the row
        /// count rather than running COUNT(*).
        /// </summary>
        public static int GetEndUserDepReq(string strEndUser)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT sys_request_id FROM [request] WHERE sys_eusername=@strEndUser";
            cmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strEndUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strEndUser;
            cmd.Parameters.Add(param);

            DataSet ds = LayUtilDA.GetDSCMD(cmd);

            // No DataSet, no table and no rows all give 0, so a failed query looks the same as a
            // user with no requests.
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                return 0;
            }
            else
            {
                return ds.Tables[0].Rows.Count;
            }
        }

        /// <summary>
        /// This does the same as GetEndUserDepReq, but for rows in [change]. It also returns 0 on
        /// failure or when there are none.
        /// </summary>
        public static int GetEndUserDepChgReq(string strEndUser)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT sys_change_id FROM [change] WHERE sys_eusername=@strEndUser";
            cmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strEndUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strEndUser;
            cmd.Parameters.Add(param);

            DataSet ds = LayUtilDA.GetDSCMD(cmd);

            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                return 0;
            }
            else
            {
                return ds.Tables[0].Rows.Count;
            }
        }
        #endregion

    }
