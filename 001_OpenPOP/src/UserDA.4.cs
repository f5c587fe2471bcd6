#region NameSpaces

using System;
using System.Data;
using System.Data.SqlClient;

#endregion

/// <summary>
/// ASP.NET Data Access Layer for table user
/// </summary>
public partial class UserDA
{
    
    #region [Absence]

    /// <summary>
    /// Counts the rows in [userunavail] where strUser is the approver of an absence. It returns 0
    /// when the query yields no DataSet, no table or no rows, so 0 means both "none found" and
    /// "nothing came back".
    /// </summary>
    public static int GetAbsenceApprover(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        // Only the matching column is selected because just the row count is used. A user who
        // approves several absences is counted once per absence.
        sqlcmdType.CommandText = "SELECT sys_approver FROM [userunavail] WHERE sys_approver=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        // strUser is passed through without a null guard. A SqlParameter whose Value is null is
        // treated by ADO.NET as not supplied, so the command fails instead of matching nothing.
        // The Selct methods below avoid this with "?? string.Empty".
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsAbsence = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsAbsence != null && dsAbsence.Tables.Count > 0 && dsAbsence.Tables[0].Rows.Count > 0)
        {
            return dsAbsence.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Request Type Assigned To User]

    /// <summary>
    /// Counts the request types that are assigned to strUser. A nonzero result shows that the user
    /// is still referenced by request types.
    /// </summary>
    public static int GetDepReqTypeAssignTo(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT sys_requesttype_assignto FROM [requesttype] WHERE sys_requesttype_assignto=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsReqTypeAssignTo = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsReqTypeAssignTo != null && dsReqTypeAssignTo.Tables.Count > 0 && dsReqTypeAssignTo.Tables[0].Rows.Count > 0)
        {
            return dsReqTypeAssignTo.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [User Comment]

    /// <summary>
    /// Counts the comments written by strUser, with one row for each comment.
    /// </summary>
    public static int GetDepComm(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT sys_comment_id FROM [comments] WHERE sys_comment_user=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);
        
        DataSet dsComm = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsComm != null && dsComm.Tables.Count > 0 && dsComm.Tables[0].Rows.Count > 0)
        {
            return dsComm.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Request Template]

    /// <summary>
    /// Counts the request templates that refer to strUser in any of three roles. The OR returns
    /// each template once, even when the user fills two or three roles on it. For example, a
    /// template that is assigned to, owned by and responded by the same user adds 1, not 3.
    /// </summary>
    public static int GetDepReqTempl(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        // The single @strUser parameter is referenced three times. SQL Server binds it by name, so
        // one parameter covers all three comparisons.
        sqlcmdType.CommandText = "SELECT sys_request_id FROM [requesttemplate] WHERE sys_assignedto=@strUser OR sys_ownedby=@strUser OR sys_respondedby=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);
        
        DataSet dsReqTemp = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsReqTemp != null && dsReqTemp.Tables.Count > 0 && dsReqTemp.Tables[0].Rows.Count > 0)
        {
            return dsReqTemp.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Action Template]

    /// <summary>
    /// Counts the action templates that belong to strUser.
    /// </summary>
    public static int GetDepActionTempl(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_action_id] FROM [actiontemplate] WHERE [sys_username]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);
        
        DataSet dsActionTemp = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsActionTemp != null && dsActionTemp.Tables.Count > 0 && dsActionTemp.Tables[0].Rows.Count > 0)
        {
            return dsActionTemp.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Problem]

    /// <summary>
    /// Counts the problems that strUser logged or is assigned to. A problem that matches both
    /// conditions is counted once.
    /// </summary>
    public static int GetDepProblem(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_problem_id] FROM [problem] WHERE [sys_loggedby]=@strUser OR [sys_assignedto]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsProblem = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsProblem != null && dsProblem.Tables.Count > 0 && dsProblem.Tables[0].Rows.Count > 0)
        {
            return dsProblem.Tables[0].Rows.Count;
        }
        return 0;
    }

    /// <summary>
    /// Returns the same problems as GetDepProblem, along with each problem's status name and id.
    /// The INNER JOIN leaves out any problem whose sys_problem_status has no matching row in
    /// [status], so this table can hold fewer rows than GetDepProblem counts.
    /// </summary>
    public static DataTable GetDepProblem1(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_problem_id], sys_status, sys_status_ID FROM [problem] inner join [status] on sys_problem_status = sys_status_ID WHERE [sys_loggedby]=@strUser OR [sys_assignedto]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        // The DataTable is handed back as GetDTCMD returns it, without a null or empty check.
        // Callers have to handle both cases.
        return LayUtilDA.GetDTCMD(sqlcmdType);
    }

    /// <summary>
    /// This is the change counterpart of GetDepProblem1, matched on requester or assignee. The
    /// INNER JOIN on [status] also drops any change whose status id has no match.
    /// </summary>
    public static DataTable GetDepChg1(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_change_id], sys_status, sys_status_ID FROM [change] inner join [status] on sys_change_status = sys_status_ID WHERE [sys_requestedby]=@strUser OR [sys_assignedto]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        return LayUtilDA.GetDTCMD(sqlcmdType);
    }
    #endregion

    #region [Change]

    /// <summary>
    /// Counts the changes that strUser requested or is assigned to. Each change counts once, even
    /// when both conditions match.
    /// </summary>
    public static int GetDepChg(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_change_id] FROM [change] WHERE [sys_requestedby]=@strUser OR [sys_assignedto]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsChange = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsChange != null && dsChange.Tables.Count > 0 && dsChange.Tables[0].Rows.Count > 0)
        {
            return dsChange.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Change Request Type Assigned To]

    /// <summary>
    /// Counts the change request types that are assigned to strUser.
    /// </summary>
    public static int GetDepChgReqType(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_change_requesttype_assignto] FROM [changerequesttype] WHERE [sys_change_requesttype_assignto]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsChangeReqTypeAssignTo = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsChangeReqTypeAssignTo != null && dsChangeReqTypeAssignTo.Tables.Count > 0 && dsChangeReqTypeAssignTo.Tables[0].Rows.Count > 0)
        {
            return dsChangeReqTypeAssignTo.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Change Approval]

    /// <summary>
    /// Counts the change approval rows for strUser. If the user is on several approvals, each one
    /// adds 1.
    /// </summary>
    public static int GetDepChgApproval(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_username] FROM [changeapproval] WHERE [sys_username]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsChangeApproval = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsChangeApproval != null && dsChangeApproval.Tables.Count > 0 && dsChangeApproval.Tables[0].Rows.Count > 0)
        {
            return dsChangeApproval.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Request Type Action]

    /// <summary>
    /// Counts the request type action rows that name strUser.
    /// </summary>
    public static int GetDepReqTypeAction(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_username] FROM [requesttypeactions] WHERE [sys_username]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsReqTypeAction = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsReqTypeAction != null && dsReqTypeAction.Tables.Count > 0 && dsReqTypeAction.Tables[0].Rows.Count > 0)
        {
            return dsReqTypeAction.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Department Manager]

    /// <summary>
    /// Counts the [eclient] rows where strUser is the named manager user.
    /// </summary>
    public static int GetDepDeptManager(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_eclient_username] FROM [eclient] WHERE [sys_eclient_username]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsDepManager = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsDepManager != null && dsDepManager.Tables.Count > 0 && dsDepManager.Tables[0].Rows.Count > 0)
        {
            return dsDepManager.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Site Manager]

    /// <summary>
    /// Counts the sites where strUser is the named manager user.
    /// </summary>
    public static int GetDepSiteManager(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_site_username] FROM [site] WHERE [sys_site_username]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsSiteManager = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsSiteManager != null && dsSiteManager.Tables.Count > 0 && dsSiteManager.Tables[0].Rows.Count > 0)
        {
            return dsSiteManager.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Suspension]

    /// <summary>
    /// Counts the suspensions that strUser began or ended. A row that matches both conditions is
    /// still counted once. Only the begin-user column is selected, because only the count is read.
    /// </summary>
    public static int GetDepSuspension(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_suspend_begin_user] FROM [suspend] WHERE [sys_suspend_begin_user]=@strUser OR sys_suspend_end_user=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsSuspension = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsSuspension != null && dsSuspension.Tables.Count > 0 && dsSuspension.Tables[0].Rows.Count > 0)
        {
            return dsSuspension.Tables[0].Rows.Count;
        }
        return 0;
    }




    #endregion

    #region [Function]

    /// <summary>
    /// The reassignment methods from here on move every row owned by strName over to strtoUser in a
    /// single UPDATE. They delete nothing and check nothing. Any rows strtoUser already had stay in
    /// place alongside the moved ones. Each call stands alone, so a caller that runs several of
    /// them gets no shared transaction across the calls.
    /// </summary>
    public static bool UpdateUserStatusAccess(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        // The C# argument strName is bound to the SQL parameter @strUser. Keep the two parameter
        // names paired when you edit this.
        sqlcmdUpdUser.CommandText = "UPDATE [statusdeny] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Moves all of strName's request class links to strtoUser. If both users already have the same
    /// class, they end up with two identical links.
    /// </summary>
    public static bool UpdateUserReqClass(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [userrequestclass] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }
    /// <summary>
    /// Returns the request class ids linked to strName. A null name becomes an empty string so that
    /// the parameter always carries a value. With an empty name, only rows whose username is empty
    /// can match.
    /// </summary>
    public static DataSet SelctReqCls(string strName)
    {
        SqlCommand sqlcmdSelect = new SqlCommand();
        sqlcmdSelect.CommandText = "SELECT [sys_requestclass_id] from [userrequestclass] where sys_username = @strName";
        sqlcmdSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strName";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strName ?? string.Empty;
        sqlcmdSelect.Parameters.Add(sqlparam);

        return LayUtilDA.GetDSCMD(sqlcmdSelect);
    }

    /// <summary>
    /// Returns the ids of the request types that are assigned to strName, using the same
    /// null-to-empty rule.
    /// </summary>
    public static DataSet SelctReqTypeTo(string strName)
    {
        SqlCommand sqlcmdSelect = new SqlCommand();
        sqlcmdSelect.CommandText = "SELECT [sys_requesttype_id] from [requesttype] where sys_requesttype_assignto = @strName";
        sqlcmdSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strName";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strName ?? string.Empty;
        sqlcmdSelect.Parameters.Add(sqlparam);

        return LayUtilDA.GetDSCMD(sqlcmdSelect);
    }

    /// <summary>
    /// Returns the request type ids in [userrequesttype] for strName. This is a different table
    /// from the assignee column that SelctReqTypeTo reads.
    /// </summary>
    public static DataSet SelctReqType(string strName)
    {
        SqlCommand sqlcmdSelect = new SqlCommand();
        sqlcmdSelect.CommandText = "SELECT [sys_requesttype_id] from [userrequesttype] where sys_username = @strName";
        sqlcmdSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strName";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strName ?? string.Empty;
        sqlcmdSelect.Parameters.Add(sqlparam);

        return LayUtilDA.GetDSCMD(sqlcmdSelect);
    }

    /// <summary>
    /// Returns the analyst groups linked to strName.
    /// </summary>
    public static DataSet SelctReqAnl(string strName)
    {
        SqlCommand sqlcmdSelect = new SqlCommand();
        sqlcmdSelect.CommandText = "SELECT [sys_analgroup] from [useranalgroup] where sys_username = @strName";
        sqlcmdSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strName";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strName ?? string.Empty;
        sqlcmdSelect.Parameters.Add(sqlparam);

        return LayUtilDA.GetDSCMD(sqlcmdSelect);
    }

    /// <summary>
    /// Returns the site ids linked to strName in [analsite].
    /// </summary>
    public static DataSet SelctReqSite(string strName)
    {
        SqlCommand sqlcmdSelect = new SqlCommand();
        sqlcmdSelect.CommandText = "SELECT [sys_siteid] from [analsite] where sys_username = @strName";
        sqlcmdSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strName";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strName ?? string.Empty;
        sqlcmdSelect.Parameters.Add(sqlparam);

        return LayUtilDA.GetDSCMD(sqlcmdSelect);
    }

    #region [Exist Check]
    /// <summary>
    /// Returns the number of [analsite] rows for this site and user pair. 0 means the pair is
    /// absent. It is meant to be checked before calling InsReqSite, because that insert does no
    /// check of its own.
    /// </summary>
    public static int SelctExistReqSite(string strSite, string strName)
    {
        SqlCommand strSelect = new SqlCommand();
        strSelect.CommandText = "SELECT [sys_siteid] from [analsite] where sys_siteid = @strSite and sys_username = @strName";
        strSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter paramSite = new SqlParameter();
        paramSite.ParameterName = "@strSite";
        paramSite.Direction = ParameterDirection.Input;
        paramSite.Value = strSite ?? string.Empty;
        strSelect.Parameters.Add(paramSite);

        paramSite = new SqlParameter();
        paramSite.ParameterName = "@strName";
        paramSite.Direction = ParameterDirection.Input;
        paramSite.Value = strName ?? string.Empty;
        strSelect.Parameters.Add(paramSite);

        DataSet dsReqSite = LayUtilDA.GetDSCMD(strSelect);

        if (dsReqSite != null && dsReqSite.Tables.Count > 0 && dsReqSite.Tables[0].Rows.Count > 0)
        {
            return dsReqSite.Tables[0].Rows.Count;
        }
        return 0;
    }

    public static bool InsReqSite(string strSite, string strName)
    {
        SqlCommand strInsert = new SqlCommand();
        // The INSERT has no column list, so the values map to the table's columns in declared
        // order: site first, then user. Changing the column order or adding a column to [analsite]
        // breaks this statement.
        strInsert.CommandText = "INSERT INTO [analsite] values(@strSite,@strName)";
        strInsert.CommandType = System.Data.CommandType.Text;

        SqlParameter paramSite = new SqlParameter();
        paramSite.ParameterName = "@strSite";
        paramSite.Direction = ParameterDirection.Input;
        // Unlike the existence checks, the insert keeps null as is. A null argument leaves the
        // parameter without a value.
        paramSite.Value = strSite;
        strInsert.Parameters.Add(paramSite);

        paramSite = new SqlParameter();
        paramSite.ParameterName = "@strName";
        paramSite.Direction = ParameterDirection.Input;
        paramSite.Value = strName;
        strInsert.Parameters.Add(paramSite);
        return LayUtilDA.RunSqlCmd(strInsert);
    }

    /// <summary>
    /// Returns the number of [useranalgroup] rows for this group and user pair. 0 means the pair is
    /// absent.
    /// </summary>
    public static int SelctExistReqAnl(string strAnlGrp, string strName)
    {
        SqlCommand strSelect = new SqlCommand();
        strSelect.CommandText = "SELECT [sys_analgroup] from [useranalgroup] where sys_analgroup = @strAnlGrp and sys_username = @strName";
        strSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter paramSite = new SqlParameter();
        paramSite.ParameterName = "@strAnlGrp";
        paramSite.Direction = ParameterDirection.Input;
        paramSite.Value = strAnlGrp ?? string.Empty;
        strSelect.Parameters.Add(paramSite);

        paramSite = new SqlParameter();
        paramSite.ParameterName = "@strName";
        paramSite.Direction = ParameterDirection.Input;
        paramSite.Value = strName ?? string.Empty;
        strSelect.Parameters.Add(paramSite);

        DataSet dsReqSite = LayUtilDA.GetDSCMD(strSelect);

        if (dsReqSite != null && dsReqSite.Tables.Count > 0 && dsReqSite.Tables[0].Rows.Count > 0)
        {
            return dsReqSite.Tables[0].Rows.Count;
        }
        return 0;
    }

    public static bool InsReqAnl(string strReqGrp, string strName)
    {
        SqlCommand strInsert = new SqlCommand();
        // Values are matched to columns by position. The group and user fill the first two
        // columns, and the literal 0 and four NULLs fill the remaining five. The table therefore
        // has to have exactly seven columns in that order.
        strInsert.CommandText = "INSERT INTO [useranalgroup] values(@strReqGrp,@strName,0,null,null,null,null)";
        strInsert.CommandType = System.Data.CommandType.Text;

        SqlParameter paramReqGrp = new SqlParameter();
        paramReqGrp.ParameterName = "@strReqGrp";
        paramReqGrp.Direction = ParameterDirection.Input;
        paramReqGrp.Value = strReqGrp;
        strInsert.Parameters.Add(paramReqGrp);

        paramReqGrp = new SqlParameter();
        paramReqGrp.ParameterName = "@strName";
        paramReqGrp.Direction = ParameterDirection.Input;
        paramReqGrp.Value = strName;
        strInsert.Parameters.Add(paramReqGrp);

        return LayUtilDA.RunSqlCmd(strInsert);
    }

    /// <summary>
    /// Returns the number of [userrequestclass] rows for this class and user pair. 0 means the pair
    /// is absent.
    /// </summary>
    public static int SelctExistReqCls(string strReqClsID, string strName)
    {
        SqlCommand strSelect = new SqlCommand();
        strSelect.CommandText = "SELECT [sys_requestclass_id] from [userrequestclass] where sys_requestclass_id = @strReqClsID and sys_username = @strName";
        strSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter paramReqCls = new SqlParameter();
        paramReqCls.ParameterName = "@strReqClsID";
        paramReqCls.Direction = ParameterDirection.Input;
        paramReqCls.Value = strReqClsID ?? string.Empty;
        strSelect.Parameters.Add(paramReqCls);

        paramReqCls = new SqlParameter();
        paramReqCls.ParameterName = "@strName";
        paramReqCls.Direction = ParameterDirection.Input;
        paramReqCls.Value = strName ?? string.Empty;
        strSelect.Parameters.Add(paramReqCls);

        DataSet dsReqGrp = LayUtilDA.GetDSCMD(strSelect);

        if (dsReqGrp != null && dsReqGrp.Tables.Count > 0 && dsReqGrp.Tables[0].Rows.Count > 0)
        {
            return dsReqGrp.Tables[0].Rows.Count;
        }
        return 0;
    }

    /// <summary>
    /// Checks whether the request type is assigned to strName. Because the id is matched as well,
    /// the result is 0 or, when ids are unique, 1.
    /// </summary>
    public static int SelctExistReqTypeto(string strReqTypeID, string strName)
    {
        SqlCommand strSelect = new SqlCommand();
        strSelect.CommandText = "SELECT [sys_requesttype_id] from [requesttype] where sys_requesttype_id = @strReqTypeID and sys_requesttype_assignto = @strName";
        strSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter paramReqCls = new SqlParameter();
        paramReqCls.ParameterName = "@strReqTypeID";
        paramReqCls.Direction = ParameterDirection.Input;
        paramReqCls.Value = strReqTypeID ?? string.Empty;
        strSelect.Parameters.Add(paramReqCls);

        paramReqCls = new SqlParameter();
        paramReqCls.ParameterName = "@strName";
        paramReqCls.Direction = ParameterDirection.Input;
        paramReqCls.Value = strName ?? string.Empty;
        strSelect.Parameters.Add(paramReqCls);

        DataSet dsReqGrp = LayUtilDA.GetDSCMD(strSelect);

        if (dsReqGrp != null && dsReqGrp.Tables.Count > 0 && dsReqGrp.Tables[0].Rows.Count > 0)
        {
            return dsReqGrp.Tables[0].Rows.Count;
        }
        return 0;
    }

    public static bool InsReqCls(string strReqClsID, string strName)
    {
        SqlCommand strInsert = new SqlCommand();
        // The values here run user first, then class id. That is the opposite of the argument
        // order and of the other inserts, and it follows the column order of [userrequestclass].
        // Do not swap the values to match the method signature.
        strInsert.CommandText = "INSERT INTO [userrequestclass] values(@strName,@strReqClsID)";
        strInsert.CommandType = System.Data.CommandType.Text;

        SqlParameter paramReqClsID = new SqlParameter();
        paramReqClsID.ParameterName = "@strReqClsID";
        paramReqClsID.Direction = ParameterDirection.Input;
        paramReqClsID.Value = strReqClsID;
        strInsert.Parameters.Add(paramReqClsID);

        paramReqClsID = new SqlParameter();
        paramReqClsID.ParameterName = "@strName";
        paramReqClsID.Direction = ParameterDirection.Input;
        paramReqClsID.Value = strName;
        strInsert.Parameters.Add(paramReqClsID);
        return LayUtilDA.RunSqlCmd(strInsert);
    }

    /// <summary>
    /// Returns the number of [userrequesttype] rows for this request type and user pair. 0 means
    /// the pair is absent.
    /// </summary>
    public static int SelctExistReqType(string strReqType, string strName)
    {
        SqlCommand strSelect = new SqlCommand();
        // No space is needed before "from", because the closing bracket ends the identifier.
        strSelect.CommandText = "SELECT [sys_requesttype_id]" +
        "from [userrequesttype] where sys_requesttype_id = @strReqType and sys_username = @strName";
        strSelect.CommandType = System.Data.CommandType.Text;

        // Parameters are bound by name, so adding @strName before @strReqType does no harm.
        SqlParameter paramType = new SqlParameter();
        paramType.ParameterName = "@strName";
        paramType.Direction = ParameterDirection.Input;
        paramType.Value = strName ?? string.Empty;
        strSelect.Parameters.Add(paramType);

        paramType = new SqlParameter();
        paramType.ParameterName = "@strReqType";
        paramType.Direction = ParameterDirection.Input;
        paramType.Value = strReqType ?? string.Empty;
        strSelect.Parameters.Add(paramType);

        DataSet dsSelctSite = LayUtilDA.GetDSCMD(strSelect);

        if (dsSelctSite != null && dsSelctSite.Tables.Count > 0 && dsSelctSite.Tables[0].Rows.Count > 0)
        {
            return dsSelctSite.Tables[0].Rows.Count;
        }
        return 0;

    }

    public static bool InsReqType(string strReqType, string strName)
    {
        SqlCommand strInsert = new SqlCommand();
        // Values are matched by position, request type first and then user. This is the reverse of
        // the order used in [userrequestclass].
        strInsert.CommandText = "INSERT INTO [userrequesttype] values(@strReqType,@strName)";
        strInsert.CommandType = System.Data.CommandType.Text;

        SqlParameter paramReqType = new SqlParameter();
        paramReqType.ParameterName = "@strReqType";
        paramReqType.Direction = ParameterDirection.Input;
        paramReqType.Value = strReqType;
        strInsert.Parameters.Add(paramReqType);

        paramReqType = new SqlParameter();
        paramReqType.ParameterName = "@strName";
        paramReqType.Direction = ParameterDirection.Input;
        paramReqType.Value = strName;
        strInsert.Parameters.Add(paramReqType);

        return LayUtilDA.RunSqlCmd(strInsert);

    }

    #endregion


    /// <summary>
    /// Moves all of strName's site links to strtoUser. If both users already have the same site,
    /// the result holds two identical pairs.
    /// </summary>
    public static bool UpdateUserSite(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [analsite] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Reassigns the absence rows that strName owns. The approver column counted by
    /// GetAbsenceApprover is left as it is.
    /// </summary>
    public static bool UpdateUserUnAval(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [userunavail] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Reassigns whiteboard entries through sys_whiteboarduser. This table does not use
    /// sys_username.
    /// </summary>
    public static bool UpdateUserWhiteBoard(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [whiteboard] SET sys_whiteboarduser=@strtoUser WHERE sys_whiteboarduser=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Moves strName's comment-viewed records to strtoUser.
    /// </summary>
    public static bool UpdateUserCommentsViewed(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [commentsviewed] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Moves authorship of every comment from strName to strtoUser. Afterwards, GetDepComm returns
    /// 0 for strName.
    /// </summary>
    public static bool UpdateUserComments(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [comments] SET sys_comment_user =@strtoUser WHERE sys_comment_user=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Moves strName's callback rows to strtoUser.
    /// </summary>
    public static bool UpdateUserCallback(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [callback] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Moves strName's [usercab] rows to strtoUser.
    /// </summary>
    public static bool UpdateUserCab(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [usercab] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Moves strName's [userqamenu] rows to strtoUser. If strtoUser already has rows there, both
    /// sets remain.
    /// </summary>
    public static bool UpdateUserQAMenu(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [userqamenu] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }


    #endregion

}
