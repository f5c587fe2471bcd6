using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

  public partial class RequestDA
    {
        public static DataSet GetLinkedProblem(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // The inner join leaves out change-only link rows, since their sys_problem_id is NULL.
            // Newest problems come first.
            sqlCmd.CommandText = "SELECT * FROM [req_problem_change] INNER JOIN [problem] on [problem].sys_problem_id=[req_problem_change].sys_problem_id WHERE sys_request_id=@strReqId ORDER BY [req_problem_change].sys_problem_id desc";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        public static DataSet GetLinkedChange(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // The inner join leaves out problem-only link rows. Newest changes come first.
            sqlCmd.CommandText = "SELECT * FROM [req_problem_change] INNER JOIN [change] on [change].sys_change_id=[req_problem_change].sys_change_id  Where sys_request_id=@strReqId  ORDER BY [req_problem_change].sys_change_id desc ";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.GetDSCMD(sqlCmd);


        }

        public static DataSet GetUnLinkedProblem(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // This lists open problems (suspend not 2) that are not yet linked to the request. IS
            // NOT NULL in the subquery is needed because NOT IN against a NULL value matches no
            // rows, and the change-only links leave sys_problem_id NULL.
            sqlCmd.CommandText = "SELECT * FROM problem WHERE (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) AND sys_problem_id NOT IN (SELECT sys_problem_id FROM req_problem_change WHERE sys_request_id=@strReqId AND sys_problem_id IS NOT NULL) ORDER BY sys_problem_id desc ";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        public static DataSet GetUnLinkedChange(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // This is the same as the unlinked-problem query, for changes. The problem-only links
            // leave sys_change_id NULL.
            sqlCmd.CommandText = "SELECT * FROM change WHERE (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2)) AND sys_change_id NOT IN (SELECT sys_change_id FROM req_problem_change WHERE sys_request_id=@strReqId AND sys_change_id IS NOT NULL) ORDER BY sys_change_id desc ";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.GetDSCMD(sqlCmd);

        }

        public static bool LinkReq2Problem(string strReqId, string strProblemId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Each link row carries either a problem id or a change id, and the other column stays
            // NULL. The unlinked and linked queries rely on that.
            sqlCmd.CommandText = "INSERT INTO [req_problem_change](sys_request_id,sys_problem_id) VALUES(@strReqId, @strProblemId)";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);
            sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strProblemId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strProblemId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        public static bool DeLinkReq2Problem(string strReqId, string strProblemId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // This deletes every link row for this request and problem pair, including any
            // duplicate rows.
            sqlCmd.CommandText = "DELETE FROM [req_problem_change] WHERE sys_request_id=@strReqId AND sys_problem_id=@strProblemId";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);
            sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strProblemId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strProblemId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }
        public static bool LinkReq2Change(string strReqId, string strChangeId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // This writes a change-only link row, the counterpart of the problem link above. The
            // unlinked query excludes it by its non-null sys_change_id.
            sqlCmd.CommandText = "INSERT INTO [req_problem_change](sys_request_id,sys_change_id) VALUES(@strReqId, @strChangeId)";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);
            sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strChangeId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strChangeId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        public static bool DeLinkReq2Change(string strReqId, string strChangeId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "DELETE FROM [req_problem_change] WHERE sys_request_id=@strReqId AND sys_change_id=@strChangeId";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);
            sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strChangeId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strChangeId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }
        public static bool CopySol2Req(string strSol, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // This overwrites the request's solution text and does not append to it.
            sqlCmd.CommandText = "UPDATE request SET sys_solutiondesc=@strSol WHERE sys_request_id=@strReqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strSol";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strSol;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Returns 0 when the query yields no DataSet or no table.
        /// </summary>
        public static int GetLinkedOpenProblemCnt(string strReqId)
        {
            DataSet dsProblem = GetLinkedOpenProblem(strReqId);
            if (dsProblem != null && dsProblem.Tables.Count > 0)
            {
                return dsProblem.Tables[0].Rows.Count;
            }
            return 0;
        }
        public static DataSet GetLinkedOpenProblem(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Only links to problems whose status has sys_problem_suspend other than 2 are
            // returned. Change-only links drop out because their NULL sys_problem_id joins
            // nothing.
            sqlCmd.CommandText = "SELECT [req_problem_change].* FROM [req_problem_change], [problem],[problemstatus] Where [req_problem_change].sys_request_id=@strReqId AND [req_problem_change].sys_problem_id=[problem].sys_problem_id AND [problem].sys_problem_status=[problemstatus].sys_problem_status_id AND [problemstatus].sys_problem_suspend<>2";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// Copies the attachments from a mailed-in message's folder into the request's attachment
        /// folder, creating that folder when it does not exist.
        /// </summary>
        public static bool CopyAttachFrmMail(string strMailId, string strReqId)
        {
            // Both folders are mapped from the hosting environment. MapPath resolves virtual paths
            // against the running web application.
            string strDestPath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.AttachFolder + strReqId);
            string strSourePath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.MailInFolder + strMailId);
            try
            {
                // A mail with no folder has nothing to attach, so this returns true rather than
                // reporting a failure.
                if (!System.IO.Directory.Exists(strSourePath))
                {
                    return true;
                }
                string[] subdirs = System.IO.Directory.GetDirectories(strSourePath);
                if (!System.IO.Directory.Exists(strDestPath))
                {
                    System.IO.Directory.CreateDirectory(strDestPath);
                }
                System.IO.DirectoryInfo fod = new System.IO.DirectoryInfo(strSourePath);
                System.IO.DirectoryInfo[] fsubdirs = fod.GetDirectories();
                string strSourTopFolder = fod.FullName;
                System.IO.FileInfo[] fs = fod.GetFiles();
                foreach (System.IO.FileInfo f in fs)
                {
                    // body.htm is skipped so the mail body is not copied as an attachment. The
                    // comparison ignores case.
                    if (f.Name.ToLower() == "body.htm")
                        continue;
                    string strSourFile = f.FullName;
                    string strTail = f.Extension.TrimStart('.').ToLower();
                    // Files with these extensions are never copied into the attachment folder. The
                    // check lowercases the extension and drops its leading dot.
                    if (strTail == "dll" || strTail == "hta" || strTail == "exe" || strTail == "vbs" || strTail == "asp" || strTail == "aspx" || strTail == "js")
                        continue;
                    // The destination path is made by swapping the source folder prefix for the
                    // destination folder. Only top-level files are copied, so each target lands
                    // directly in the request's attachment folder.
                    string strDestFile = strSourFile.Replace(strSourTopFolder, strDestPath);
                    try
                    {
                        // overwrite is false, so a file that already exists in the request folder
                        // makes this copy throw. The inner catch logs it and moves on, so one
                        // failed file does not stop the rest.
                        f.CopyTo(strDestFile, false);
                    }
                    catch (Exception excp2)
                    {
                        LayUtil.LogInfo(LayUtil.LogType.Error, "CopyAttachFrmMail", excp2.Message, DateTime.Now);
                    }
                }

            }
            catch (Exception excp)
            {
                // Failures outside the per-file copy, such as mapping, listing or creating a
                // directory, are logged and reported as false. Per-file copy failures still return
                // true.
                LayUtil.LogInfo(LayUtil.LogType.Error, "CopyAttachFrmMail", excp.Message, DateTime.Now);
                return false;
            }
            return true;

        }



        public static SqlCommand GetReqMailCmd(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Aliased name and email columns are selected ahead of [user].* and [euser].*. This
            // keeps the assignee and end-user fields apart, because both tables have sys_forename,
            // sys_surname and sys_email. The command is returned unexecuted, and the caller runs
            // it.
            sqlCmd.CommandText = "SELECT request.*,[user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email ,euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [user].*, [euser].* FROM [request] left join [user] on request.sys_assignedto=[user].sys_username left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            return sqlCmd;
        }
        public static SqlCommand GetReqCommentsMailCmd(string strCommentId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // The RIGHT JOIN from comments keeps the comment row even when no request matches,
            // leaving the request columns NULL.
            sqlCmd.CommandText = "SELECT request.*,[comments].*, [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email ,euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [user].*, [euser].* FROM [request] RIGHT JOIN [comments] ON [request].sys_request_id = [comments].sys_request_id left join [user] on request.sys_assignedto=[user].sys_username left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE [comments].sys_comment_id=@strId";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strCommentId;
            sqlCmd.Parameters.Add(sqlPara);

            return sqlCmd;
        }

        public static SqlCommand GetReqCommentsMailCmd4AdditionalUser(string strCommentId, string strUserEmail)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // The comma join with [user] pairs the comment's request with every user whose email
            // matches. Each matching user yields its own row, and no match yields no rows.
            sqlCmd.CommandText = "SELECT [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email, euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, request.*,[comments].*, [user].*, [euser].* FROM [user], [request] RIGHT JOIN [comments] ON [request].sys_request_id = [comments].sys_request_id left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE [comments].sys_comment_id=@strId and [user].sys_email=@strUserEmail";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strCommentId;
            sqlCmd.Parameters.Add(sqlPara);
            sqlCmd.Parameters.AddWithValue("@strUserEmail", strUserEmail);
            return sqlCmd;
        }

        public static SqlCommand GetReqCommentsMailCmd4AdditionalEndUser(string strCommentId, string strEndUserEmail)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // This mirrors the additional-user query above, but selects end users by email, and
            // [user] is joined on the assignee.
            sqlCmd.CommandText = "SELECT [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email, euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, request.*,[comments].*, [user].*, [euser].* FROM [euser], [request] RIGHT JOIN [comments] ON [request].sys_request_id = [comments].sys_request_id left join [user] on request.sys_assignedto=[user].sys_username WHERE [comments].sys_comment_id=@strId and [euser].sys_email=@strEndUserEmail";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strCommentId;
            sqlCmd.Parameters.Add(sqlPara);
            sqlCmd.Parameters.AddWithValue("@strEndUserEmail", strEndUserEmail);
            return sqlCmd;
        }

        public static SqlCommand GetReqActionMailCmd(string strActionId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // The [user] columns here come from the user who logged the action, not from the
            // request's assignee.
            sqlCmd.CommandText = "SELECT request.*,[action].*, [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email ,euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [user].*, [euser].* FROM [request] RIGHT JOIN [action] ON [request].sys_request_id = [action].sys_request_id left join [user] on [action].sys_username=[user].sys_username left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE [action].sys_action_id=@strId";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strActionId;
            sqlCmd.Parameters.Add(sqlPara);

            return sqlCmd;
        }

        public static SqlCommand GetReqSurveyMailCmd(string strSurveyId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // The [user] columns here come from the request's assignee, as in the request mail
            // query.
            sqlCmd.CommandText = "SELECT request.*,[survey].*, [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email ,euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [user].*, [euser].* FROM [request] RIGHT JOIN [survey] ON [request].sys_request_id = [survey].sys_request_id left join [user] on request.sys_assignedto=[user].sys_username left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE [survey].sys_survey_id=@strId";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strSurveyId;
            sqlCmd.Parameters.Add(sqlPara);

            return sqlCmd;
        }

        /// <summary>
        /// Removes every action on the request along with its dependency rows. The two statements
        /// run as separate commands, so they are not atomic.
        /// </summary>
        public static bool ClearReqTasks(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Rows in actiondepend are deleted first, because they refer to the actions removed
            // next. The result of this statement is not used; only the second delete decides the
            // return value.
            sqlCmd.CommandText = "DELETE FROM [actiondepend] WHERE sys_action_id IN (SELECT sys_action_id FROM action WHERE sys_request_id=@strReqId)";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);
            LayUtilDA.RunSqlCmd(sqlCmd);

            sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "DELETE FROM [action] WHERE sys_request_id=@strReqId";
            sqlCmd.CommandType = CommandType.Text;
            sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        public static DataSet GetReqLogged(DateTime dtStart, DateTime dtEnd)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // BETWEEN includes both ends. A request stamped exactly at dtEnd is counted, and a
            // request at the boundary between two adjacent ranges is counted in both.
            sqlCmd.CommandText = "SELECT * FROM request WHERE sys_requestdate BETWEEN @dtStart AND @dtEnd";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@dtStart";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = dtStart;
            sqlCmd.Parameters.Add(sqlPara);

            sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@dtEnd";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = dtEnd;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        public static int GetReqLoggedCnt(DateTime dtStart, DateTime dtEnd, int nDays)
        {
            DataSet dsReq = GetReqLogged(dtStart, dtEnd);
            if (dsReq != null && dsReq.Tables.Count > 0)
            {
                // This is the average number logged per day, rounded half up. Adding 0.5 before
                // truncating to int rounds the result: 17 requests over 5 days is 3.4, plus 0.5 is
                // 3.9, so 3; 18 over 5 days is 3.6, plus 0.5 is 4.1, so 4. nDays is expected to be
                // positive.
                return (int)(((double)dsReq.Tables[0].Rows.Count) / nDays + 0.5);
            }
            return 0;
        }

        public static DataSet GetUnassignedReq()
        {
            // Only requests whose status has sys_suspend other than 2 are counted. The same filter
            // appears in each of the dashboard queries below.
            string strClosedReq = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";


            // Both NULL and an empty string count as unassigned.
            return LayUtilDA.GetDSSQL("SELECT * FROM request WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND " + strClosedReq);

        }

        public static int GetUnassignedReqCnt()
        {
            DataSet dsReq = GetUnassignedReq();
            if (dsReq != null && dsReq.Tables.Count > 0)
            {
                return dsReq.Tables[0].Rows.Count;
            }
            return 0;
        }

        public static DataSet GetMissResponseReq()
        {
            string strClosedReq = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";


            // A request is overdue when it has a respond-by time that has passed, measured by the
            // SQL Server clock, and no responded time yet.
            return LayUtilDA.GetDSSQL("SELECT * FROM request WHERE sys_responded IS NULL AND sys_respond IS NOT NULL AND GetDate() > sys_respond AND " + strClosedReq);

        }

        public static int GetMissResponseReqCnt()
        {
            DataSet dsReq = GetMissResponseReq();
            if (dsReq != null && dsReq.Tables.Count > 0)
            {
                return dsReq.Tables[0].Rows.Count;
            }
            return 0;
        }
        public static DataSet GetGrpQue()
        {

            string strClosedReq = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
            string strClosedProblem = "(sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))";

            string strClosedChg = " (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))";



            // There is one row per analyst group, with six correlated counts. Each count splits
            // open requests, problems and changes into unassigned and assigned, treating both NULL
            // and '' as unassigned.
            DataSet dsATotal = LayUtilDA.GetDSSQL("SELECT sys_analgroup, (SELECT COUNT(sys_request_id) FROM request WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND sys_assignedtoanalgroup=sys_analgroup AND " + strClosedReq + " ) AS UnAssgnReq, (SELECT COUNT(sys_request_id) FROM request WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND sys_assignedtoanalgroup=sys_analgroup AND " + strClosedReq + " ) AS AssgnReq, (SELECT COUNT(sys_problem_id) FROM problem WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND sys_assignedtoanalgroup=sys_analgroup AND " + strClosedProblem + " ) AS UnAssgnProblem, (SELECT COUNT(sys_problem_id) FROM problem WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND sys_assignedtoanalgroup=sys_analgroup AND " + strClosedProblem + " ) AS AssgnProblem, (SELECT COUNT(sys_change_id) FROM change WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND sys_assignedtoanalgroup=sys_analgroup AND " + strClosedChg + " ) AS UnAssgnChg, (SELECT COUNT(sys_change_id) FROM change WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND sys_assignedtoanalgroup=sys_analgroup AND " + strClosedChg + " ) AS AssgnChg FROM analgroup order by sys_analgroup");



            // These six queries count the same things for items whose group is NULL or empty.
            // Those items match no row in analgroup.
            DataSet dsUnAssgnReq = LayUtilDA.GetDSSQL("SELECT COUNT(sys_request_id) AS UnAssgnReq FROM request WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strClosedReq);
            DataSet dsAssgnReq = LayUtilDA.GetDSSQL("SELECT COUNT(sys_request_id) AS AssgnReq FROM request WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strClosedReq);
            DataSet dsUnAssgnProblem = LayUtilDA.GetDSSQL("SELECT COUNT(sys_problem_id) AS UnAssgnProblem FROM problem WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strClosedProblem);
            DataSet dsAssgnProblem = LayUtilDA.GetDSSQL("SELECT COUNT(sys_problem_id) AS AssgnProblem FROM problem WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strClosedProblem);
            DataSet dsUnAssgnChg = LayUtilDA.GetDSSQL("SELECT COUNT(sys_change_id) AS UnAssgnChg FROM change WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strClosedChg);
            DataSet dsAssgnChg = LayUtilDA.GetDSSQL("SELECT COUNT(sys_change_id) AS AssgnChg FROM change WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strClosedChg);

            

            // The "No Group" row collects the items with no analyst group, which the per-group
            // query above cannot reach. Each count falls back to "0" when its query returns
            // nothing, so every column in this row always holds a value.
            DataRow drow = dsATotal.Tables[0].NewRow();
            drow["sys_analgroup"] = "No Group";
            if (dsUnAssgnReq != null && dsUnAssgnReq.Tables.Count > 0 && dsUnAssgnReq.Tables[0].Rows.Count>0)
            {
                drow["UnAssgnReq"] = dsUnAssgnReq.Tables[0].Rows[0]["UnAssgnReq"].ToString();
            }
            else
            {
                drow["UnAssgnReq"] = "0";
            }
            if (dsAssgnReq != null && dsAssgnReq.Tables.Count > 0 && dsAssgnReq.Tables[0].Rows.Count > 0)
            {
                drow["AssgnReq"] = dsAssgnReq.Tables[0].Rows[0]["AssgnReq"].ToString();
            }
            else
            {
                drow["AssgnReq"] = "0";
            }
            if (dsUnAssgnProblem != null && dsUnAssgnProblem.Tables.Count > 0 && dsUnAssgnProblem.Tables[0].Rows.Count > 0)
            {
                drow["UnAssgnProblem"] = dsUnAssgnProblem.Tables[0].Rows[0]["UnAssgnProblem"].ToString();
            }
            else
            {
                drow["UnAssgnProblem"] = "0";
            }
            if (dsAssgnProblem != null && dsAssgnProblem.Tables.Count > 0 && dsAssgnProblem.Tables[0].Rows.Count > 0)
            {
                drow["AssgnProblem"] = dsAssgnProblem.Tables[0].Rows[0]["AssgnProblem"].ToString();
            }
            else
            {
                drow["AssgnProblem"] = "0";
            }
            if (dsUnAssgnChg != null && dsUnAssgnChg.Tables.Count > 0 && dsUnAssgnChg.Tables[0].Rows.Count > 0)
            {
                drow["UnAssgnChg"] = dsUnAssgnChg.Tables[0].Rows[0]["UnAssgnChg"].ToString();
            }
            else
            {
                drow["UnAssgnChg"] = "0";
            }
            if (dsAssgnChg != null && dsAssgnChg.Tables.Count > 0 && dsAssgnChg.Tables[0].Rows.Count > 0)
            {
                drow["AssgnChg"] = dsAssgnChg.Tables[0].Rows[0]["AssgnChg"].ToString();
            }
            else
            {
                drow["AssgnChg"] = "0";
            }
            // Insert at index 0 so "No Group" is the first row, ahead of the named groups, which
            // the query sorts by sys_analgroup.
            dsATotal.Tables[0].Rows.InsertAt(drow, 0);
            return dsATotal;

        }




    }
