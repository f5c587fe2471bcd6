using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using Independentsoft.Webdav.Exchange;

public partial class UserDA
{
    /// <summary>
    /// 获取创建些循环周期的suspension
    /// </summary>
    public static DataSet GetSuspension(string strReqId, string strSiteId, string strCompanyId, DateTime dtBegin, DateTime dtEnd)
    {
        // A suspension row is returned when it belongs to this request, site or company, or when
        // it is global. A global row has every scope column (request, problem, change, eclient,
        // site, company) NULL.
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT * FROM suspend WHERE ((sys_request_id=@strReqId) OR (sys_siteid=@strSiteId) OR (sys_company_id=@strCompanyId) OR (sys_request_id is NULL AND sys_problem_id IS NULL AND sys_change_id IS NULL AND sys_eclient_id IS NULL AND sys_siteid is NULL AND sys_company_id is NULL)) " +
            "AND ( (sys_suspend_end IS NULL OR sys_suspend_end > @strBegin) AND (sys_suspend_begin < @dtEnd)) ORDER BY sys_suspend_begin";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strReqId";
        param.Direction = ParameterDirection.Input;
        // Any request id that fails LayUtil.IsNumeric is sent as -1 instead of the raw string. The
        // site, company and global branches of the WHERE still apply.
        if (LayUtil.IsNumeric(strReqId))
        {
            param.Value = strReqId;
        }
        else
        {
            param.Value = -1;
        }
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        // In SQL, sys_siteid=NULL never matches. A missing site therefore falls back to company
        // and global rows only. Pass DBNull.Value, not null: a null parameter Value is treated by
        // SqlClient as not supplied.
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strCompanyId";
        param.Direction = ParameterDirection.Input;
        param.Value = strCompanyId;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strBegin";
        param.Direction = ParameterDirection.Input;
        param.Value = dtBegin;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@dtEnd";
        param.Direction = ParameterDirection.Input;
        param.Value = dtEnd;
        sqlCmd.Parameters.Add(param);
        // Rows come back ordered by start time. Callers walking the periods in sequence rely on
        // that order.
        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// 获取全局suspension
    /// </summary>
    public static DataSet GetGlobalSuspensionReq(DateTime dtBegin)
    {
        SqlCommand sqlCmd = new SqlCommand();
        // The global test names the same six scope columns as the scoped queries, in a different
        // order. A row with any one of them set is excluded.
        sqlCmd.CommandText = "SELECT * FROM suspend WHERE sys_request_id IS NULL AND sys_problem_id IS NULL AND sys_change_id IS NULL AND sys_siteid IS NULL AND sys_eclient_id IS NULL AND sys_company_id IS NULL " +
            "AND ( (sys_suspend_end IS NULL OR sys_suspend_end > @strBegin)) ORDER BY sys_suspend_begin";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strBegin";
        param.Direction = ParameterDirection.Input;
        param.Value = dtBegin;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// This is the problem-ticket counterpart of GetSuspension. strId is matched against
    /// sys_problem_id instead of sys_request_id, and the window and global rules are the same.
    /// </summary>
    public static DataSet GetProblemSuspension(string strId, string strSiteId, string strCompanyId, DateTime dtBegin, DateTime dtEnd)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT * FROM suspend WHERE ((sys_problem_id=@strId) OR (sys_siteid=@strSiteId) OR (sys_company_id=@strCompanyId) OR (sys_request_id is NULL AND sys_problem_id IS NULL AND sys_change_id IS NULL AND sys_siteid is NULL AND sys_eclient_id IS NULL AND sys_company_id is NULL)) " +
            "AND ( (sys_suspend_end IS NULL OR sys_suspend_end > @strBegin) AND (sys_suspend_begin < @dtEnd)) ORDER BY sys_suspend_begin";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        // A non-numeric problem id is replaced by -1, as in GetSuspension.
        if (LayUtil.IsNumeric(strId))
        {
            param.Value = strId;
        }
        else
        {
            param.Value = -1;
        }
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strCompanyId";
        param.Direction = ParameterDirection.Input;
        param.Value = strCompanyId;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strBegin";
        param.Direction = ParameterDirection.Input;
        param.Value = dtBegin;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@dtEnd";
        param.Direction = ParameterDirection.Input;
        param.Value = dtEnd;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// This returns at most the rows whose sys_suspend_id equals strSusId. The ORDER BY only
    /// matters if that id is not unique.
    /// </summary>
    public static DataSet GetCPSus(string strSusId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT * FROM suspend WHERE sys_suspend_id=@strSusId ORDER BY sys_suspend_begin";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSusId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSusId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// This writes a site-scoped period: sys_siteid is set and sys_eclient_id is NULL.
    /// sys_company_id is not listed, so it takes the column default.
    /// </summary>
    public static bool InsertSiteCPSus(string strSiteId, DateTime start, DateTime end, string strUser)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "INSERT INTO suspend(sys_suspend_begin, sys_suspend_end, sys_suspend_begin_user, sys_suspend_end_user, sys_siteid, sys_eclient_id) VALUES " +
        "(@start,@end,@startuser,@enduser,@strSiteId,@strDeptId)";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@start";
        param.Direction = ParameterDirection.Input;
        param.Value = start;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@end";
        param.Direction = ParameterDirection.Input;
        param.Value = end;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@startuser";
        param.Direction = ParameterDirection.Input;
        // The same user is recorded as both starter and ender, because the whole period is entered
        // at once.
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@enduser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strDeptId";
        param.Direction = ParameterDirection.Input;
        // The department column is written as NULL explicitly. Otherwise the row would also count
        // as department-scoped.
        param.Value = DBNull.Value;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This writes a company-scoped period. Site and department are NULL, so only the company
    /// branch of the read queries matches it.
    /// </summary>
    public static bool InsertCompanyCPSus(string strComId, DateTime start, DateTime end, string strUser)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "INSERT INTO suspend(sys_suspend_begin, sys_suspend_end, sys_suspend_begin_user, sys_suspend_end_user, sys_siteid, sys_eclient_id,sys_company_id) VALUES " +
        "(@start,@end,@startuser,@enduser,@strSiteId,@strDeptId,@strComId)";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@start";
        param.Direction = ParameterDirection.Input;
        param.Value = start;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@end";
        param.Direction = ParameterDirection.Input;
        param.Value = end;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@startuser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@enduser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = DBNull.Value;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strDeptId";
        param.Direction = ParameterDirection.Input;
        param.Value = DBNull.Value;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strComId";
        param.Direction = ParameterDirection.Input;
        param.Value = strComId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// A row is global only if every scope column the read queries test is NULL. Here site and
    /// department are written as NULL, and the request, problem, change and company columns are not
    /// listed.
    /// </summary>
    public static bool InsertGlobalCPSus(DateTime start, DateTime end, string strUser)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "INSERT INTO suspend(sys_suspend_begin, sys_suspend_end, sys_suspend_begin_user, sys_suspend_end_user, sys_siteid, sys_eclient_id) VALUES " +
        "(@start,@end,@startuser,@enduser,@strSiteId,@strDeptId)";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@start";
        param.Direction = ParameterDirection.Input;
        param.Value = start;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@end";
        param.Direction = ParameterDirection.Input;
        param.Value = end;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@startuser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@enduser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = DBNull.Value;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strDeptId";
        param.Direction = ParameterDirection.Input;
        param.Value = DBNull.Value;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This rewrites both ends and both user columns on one period. The scope columns are left
    /// untouched, so a period cannot move between site, department, company and global here.
    /// </summary>
    public static bool UpdCPSus(string strSusId, DateTime start, DateTime end, string strUser)
    {
        SqlCommand sqlCmd = new SqlCommand();
        // No row is affected when strSusId matches nothing. What comes back from RunSqlCmd in that
        // case depends on LayUtilDA.
        sqlCmd.CommandText = "UPDATE suspend SET sys_suspend_begin=@start, sys_suspend_end=@end, sys_suspend_begin_user=@startuser, sys_suspend_end_user=@enduser WHERE sys_suspend_id=@strSusId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@start";
        param.Direction = ParameterDirection.Input;
        param.Value = start;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@end";
        param.Direction = ParameterDirection.Input;
        param.Value = end;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@startuser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@enduser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strSusId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSusId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This writes a department-scoped period: the department id goes into sys_eclient_id and the
    /// site is NULL.
    /// </summary>
    public static bool InsertDeptCPSus(string strDeptId, DateTime start, DateTime end, string strUser)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "INSERT INTO suspend(sys_suspend_begin, sys_suspend_end, sys_suspend_begin_user, sys_suspend_end_user, sys_siteid, sys_eclient_id) VALUES " +
        "(@start,@end,@startuser,@enduser,@strSiteId,@strDeptId)";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@start";
        param.Direction = ParameterDirection.Input;
        param.Value = start;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@end";
        param.Direction = ParameterDirection.Input;
        param.Value = end;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@startuser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@enduser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = DBNull.Value;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strDeptId";
        param.Direction = ParameterDirection.Input;
        param.Value = strDeptId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This counts the requests tied to a site before the site is deleted or merged. The same
    /// pattern serves the other GetSiteDep* and GetSiteEUser counters.
    /// </summary>
    public static int GetSiteDepReq(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_request_id FROM request WHERE sys_siteid=@strSiteId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        // Every row is pulled just to take Rows.Count. For example, 250 requests on the site gives
        // 250.
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        // A null DataSet, a DataSet with no tables, and an empty table all yield 0. A failed query
        // is therefore indistinguishable from a site with no dependents.
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    /// <summary>
    /// This counts request templates on the site. The selected column is irrelevant; only the row
    /// count is used.
    /// </summary>
    public static int GetSiteDepReqTempl(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_siteid FROM [requesttemplate] WHERE sys_siteid=@strSiteId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    public static int GetSiteDepProblem(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_siteid FROM [problem] WHERE sys_siteid=@strSiteId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    public static int GetSiteDepChg(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_siteid FROM [change] WHERE sys_siteid=@strSiteId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    public static int GetSiteEUser(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_siteid FROM [euser] WHERE sys_siteid=@strSiteId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    public static int GetSiteDepAnalGrp(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_siteid FROM analgroupsite WHERE sys_siteid=@strSiteId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    /// <summary>
    /// Site-scoped suspensions count as dependents too. Deleting the site without moving them would
    /// leave rows pointing at a site that no longer exists.
    /// </summary>
    public static int GetSiteDepSuspention(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_siteid FROM [suspend] WHERE sys_siteid=@strSiteId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    /// <summary>
    /// This detaches end users from the site instead of moving them. Afterwards GetSiteEUser
    /// returns 0 for that site.
    /// </summary>
    public static bool UpdSiteEUser(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE [euser] SET sys_siteid=NULL WHERE sys_siteid=@strSiteId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This moves every row of the given table from the old site to the new one, for merges. The
    /// table name cannot be a parameter, so it is bracket-quoted with each ']' doubled, keeping it
    /// one identifier. For example, "a]b" becomes [a]]b].
    /// </summary>
    public static bool UpdSiteId(string strTbl, string strOldSiteId, string strNewSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        // Only sys_siteid is touched. The table must have that column, or the statement fails.
        sqlCmd.CommandText = "UPDATE [" + (strTbl ?? "").Replace("]", "]]") + "] SET sys_siteid=@strNewSiteId WHERE sys_siteid=@strOldSiteId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strOldSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strOldSiteId;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strNewSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strNewSiteId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool UpdDeptId(string strTbl, string strOldDeptId, string strNewDeptId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        // The department lives in sys_eclient_id. The table passed in must have that column.
        sqlCmd.CommandText = "UPDATE [" + (strTbl ?? "").Replace("]", "]]") + "] SET sys_eclient_id=@strNewDeptId WHERE sys_eclient_id=@strOldDeptId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strOldDeptId";
        param.Direction = ParameterDirection.Input;
        param.Value = strOldDeptId;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strNewDeptId";
        param.Direction = ParameterDirection.Input;
        param.Value = strNewDeptId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool UpdComId(string strTbl, string strOldComId, string strNewComId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        // Rows already carrying the new company id are unaffected. After the update, no row in the
        // table keeps the old id.
        sqlCmd.CommandText = "UPDATE [" + (strTbl ?? "").Replace("]", "]]") + "] SET sys_company_id=@strNewComId WHERE sys_company_id=@strOldComId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strOldComId";
        param.Direction = ParameterDirection.Input;
        param.Value = strOldComId;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strNewComId";
        param.Direction = ParameterDirection.Input;
        param.Value = strNewComId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This removes the site's analyst links outright instead of reassigning them.
    /// </summary>
    public static bool DelSiteAnalSite(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM analsite WHERE sys_siteid=@strSiteId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool DelSiteAnalGrpSite(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM [analgroupsite] WHERE sys_siteid=@strSiteId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool DelSitePriorityAvail(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM priorityavail WHERE sys_siteid=@strSiteId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool DelSiteWhiteBoard(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM whiteboard WHERE sys_siteid=@strSiteId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// Dependent rows have to be moved, cleared or deleted first, since this removes only the site
    /// row itself.
    /// </summary>
    public static bool DelSite(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM site WHERE sys_siteid=@strSiteId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This deletes only the company row. Records holding its sys_company_id need UpdComId first.
    /// </summary>
    public static bool DelCompany(string strCompanyId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM company WHERE sys_company_id=@sys_company_id";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@sys_company_id";
        param.Direction = ParameterDirection.Input;
        param.Value = strCompanyId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This deletes one period by its id. An unknown id deletes nothing.
    /// </summary>
    public static bool DelSus(string strSusId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM suspend WHERE sys_suspend_id=@strSusId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSusId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSusId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This counts end users in a department before it is deleted. It returns 0 on a null or empty
    /// result, like the site counters.
    /// </summary>
    public static int GetDetpDepEUser(string strDeptId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_eusername FROM euser WHERE sys_eclient_id=@sys_eclient_id";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@sys_eclient_id";
        param.Direction = ParameterDirection.Input;
        param.Value = strDeptId;
        sqlCmd.Parameters.Add(param);
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    /// <summary>
    /// This deletes only the eclient row. End users still pointing at it must be moved first with
    /// UpdDeptId.
    /// </summary>
    public static bool DelDept(string strDeptId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM eclient WHERE sys_eclient_id=@sys_eclient_id";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@sys_eclient_id";
        param.Direction = ParameterDirection.Input;
        param.Value = strDeptId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }
}
