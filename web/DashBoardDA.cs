/*
 * Builds the data sets behind dashboard breakdowns of open requests, problems and changes. Each
 * method counts open items per row of a lookup table: users, analyst groups, departments, sites,
 * priorities, companies, statuses, impacts, urgencies or change types. An item counts as open when
 * its status row has a suspend flag other than 2. Most methods then run a second query for open
 * items with no value in that grouping, and append the result as a labelled row at the end of the
 * first table. The overloads that take a request class apply the same filter to both queries
 * through a parameter.
 */
using System;
using System.Data;

using System.Data.SqlClient;


/// <summary>
/// Summary description for DashBoardDA.
/// </summary>

public class DashboardDA
{
    /// <summary>
    /// The constructor does nothing, and every method is static, so no instance state is shared
    /// between calls.
    /// </summary>
    public DashboardDA()
    {
    
    }


    #region Dashboard Stuff

    /// <summary>
    /// Returns one row per user whose sys_disabled is 0, with the number of open requests assigned
    /// to them, plus a final row for open requests assigned to nobody. For example, with users a (2
    /// open) and b (0 open), 4 unassigned requests and strUserTerm "Agent", the table holds a/2,
    /// b/0 and "No Agent"/4.
    /// </summary>
    public static DataSet GetReqByUser(String strUserTerm)
    {
        // The count is a correlated subquery, so a user with no open requests still gets a row
        // with 0 rather than being dropped.
        var dsOriginal = LayUtilDA.GetDSSQL("SELECT [user].sys_username, (SELECT count(sys_request_id) FROM request WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_assignedto = [user].sys_username) AS CountOfOpen FROM [user] where [user].sys_disabled = 0 ORDER BY sys_username");
        // A NULL or an empty sys_assignedto both count as unassigned. COUNT with no GROUP BY
        // returns exactly one row, so Rows[0][0] below always has a value when the query succeeds.
        var dsActual = LayUtilDA.GetDSSQL("SELECT count(sys_request_id) FROM request WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND (sys_assignedto IS NULL OR sys_assignedto='')");
        DataRow dr;
        dr=dsOriginal.Tables[0].NewRow ();
        // The label goes into the sys_username column, so callers can bind this row like any real
        // user row.
        dr["sys_username"] = "No "+strUserTerm;
        // The count is written as its string form, and the column keeps whatever type the first
        // query gave it.
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();
        
        // The row is added after the query's ORDER BY has run, so the "No ..." row always comes
        // last, whatever its label.
        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }

    /// <summary>
    /// Same result as the one-argument overload, limited to requests whose sys_requestclass_id
    /// equals strReqClass. The class is passed as a parameter, not spliced into the SQL text.
    /// </summary>
    public static DataSet GetReqByUser(String strUserTerm, string strReqClass)
    {
        var cmd = new SqlCommand();

        // The class filter sits inside the correlated count, so users with no requests of that
        // class still appear with 0.
        cmd.CommandText = "SELECT [user].sys_username, (SELECT count(sys_request_id) FROM request WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_assignedto = [user].sys_username AND sys_requestclass_id=@sys_requestclass_id) AS CountOfOpen FROM [user] where [user].sys_disabled = 0 ORDER BY sys_username";
        cmd.CommandType = CommandType.Text;
        // AddWithValue infers the parameter type from the .NET string, so the class id is sent as
        // a string parameter.
        cmd.Parameters.AddWithValue("@sys_requestclass_id", strReqClass);

        var dsOriginal = LayUtilDA.GetDSCMD(cmd);

        // A new command gives the second query its own parameter collection, so it carries exactly
        // one @sys_requestclass_id.
        cmd = new SqlCommand();
        cmd.CommandText = "SELECT count(sys_request_id) FROM request WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND (sys_assignedto IS NULL OR sys_assignedto='') AND sys_requestclass_id=@sys_requestclass_id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requestclass_id", strReqClass);

        var dsActual = LayUtilDA.GetDSCMD(cmd);

        // The unassigned count is appended as the last row, as in the overload above.
        var dr = dsOriginal.Tables[0].NewRow();
        dr["sys_username"] = "No " + strUserTerm;
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }

    /// <summary>
    /// Counts open requests per analyst group, plus a final "No Group" row for open requests with
    /// no group assigned. Unlike the user method, every analgroup row is listed, because that table
    /// is not filtered on any flag.
    /// </summary>
    public static DataSet GetReqByUserGrp()
    {
        var dsOriginal = LayUtilDA.GetDSSQL("SELECT analgroup.sys_analgroup, (SELECT count(sys_request_id) FROM request WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_assignedtoanalgroup=analgroup.sys_analgroup) AS CountOfOpen FROM [analgroup] ORDER BY analgroup.sys_analgroup");
        // An empty string is treated as no group, the same as NULL.
        var dsActual = LayUtilDA.GetDSSQL("SELECT count(sys_request_id) FROM request WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='')");
        DataRow dr;
        dr = dsOriginal.Tables[0].NewRow();
        // The label is fixed text here, not built from a parameter.
        dr["sys_analgroup"] = "No Group";
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }

    /// <summary>
    /// Class-filtered form of the group breakdown. Both queries compare sys_requestclass_id with
    /// the same parameter value.
    /// </summary>
    public static DataSet GetReqByUserGrp(string strReqClass)
    {
        var cmd = new SqlCommand();

        // The class condition is part of each group's correlated count, so groups with no matching
        // requests show 0.
        cmd.CommandText = "SELECT analgroup.sys_analgroup, (SELECT count(sys_request_id) FROM request WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_assignedtoanalgroup=analgroup.sys_analgroup AND sys_requestclass_id=@sys_requestclass_id) AS CountOfOpen FROM [analgroup] ORDER BY analgroup.sys_analgroup";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requestclass_id", strReqClass);

        var dsOriginal = LayUtilDA.GetDSCMD(cmd);

        cmd = new SqlCommand();
        cmd.CommandText = "SELECT count(sys_request_id) FROM request WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND sys_requestclass_id=@sys_requestclass_id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requestclass_id", strReqClass);

        var dsActual = LayUtilDA.GetDSCMD(cmd);

        var dr = dsOriginal.Tables[0].NewRow();
        dr["sys_analgroup"] = "No Group";
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }

    /// <summary>
    /// Counts open requests per eclient row, which is labelled a department here. A request maps to
    /// a department through its end user: request.sys_eusername joins to euser, and
    /// euser.sys_eclient_id must equal the department id.
    /// </summary>
    public static DataSet GetReqByDept()
    {
        // The INNER JOIN means requests whose sys_eusername matches no euser row are never counted
        // under any department.
        var dsOriginal = LayUtilDA.GetDSSQL("SELECT sys_eclient_id, (SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (euser.sys_eclient_id = eclient.sys_eclient_id AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)))) AS CountOfOpen FROM [eclient] ORDER BY sys_eclient_id");
        // The LEFT JOIN keeps requests with no matching euser row. Their euser.sys_eclient_id
        // comes back NULL, so they are counted here along with requests that have no end user or
        // whose end user has no department.
        var dsActual = LayUtilDA.GetDSSQL("SELECT count(request.sys_request_id) FROM request LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_eclient_id IS NULL OR euser.sys_eclient_id='')) AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))");

        DataRow dr;
        dr = dsOriginal.Tables[0].NewRow();
        dr["sys_eclient_id"] = "No Department";
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }

    /// <summary>
    /// Class-filtered department breakdown. The two queries use the same join and NULL-or-empty
    /// rules as the overload above.
    /// </summary>
    public static DataSet GetReqByDept(string strReqClass)
    {
        var cmd = new SqlCommand();

        // sys_requestclass_id is unqualified here. Of the joined tables it comes from request, and
        // it sits inside the correlated count, so each department is filtered individually.
        cmd.CommandText = "SELECT sys_eclient_id, (SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (euser.sys_eclient_id = eclient.sys_eclient_id AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))) AND sys_requestclass_id=@sys_requestclass_id) AS CountOfOpen FROM [eclient] ORDER BY sys_eclient_id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requestclass_id", strReqClass);

        var dsOriginal = LayUtilDA.GetDSCMD(cmd);

        cmd = new SqlCommand();

        // A new command is built before this query, so it carries its own single
        // @sys_requestclass_id.
        cmd.CommandText = "SELECT count(request.sys_request_id) FROM request LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_eclient_id IS NULL OR euser.sys_eclient_id='')) AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_requestclass_id=@sys_requestclass_id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requestclass_id", strReqClass);

        var dsActual = LayUtilDA.GetDSCMD(cmd);
        DataRow dr;
        dr = dsOriginal.Tables[0].NewRow();
        dr["sys_eclient_id"] = "No Department";
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }

    /// <summary>
    /// Counts open requests per site by matching request.sys_siteid to site.sys_siteid. A final row
    /// labelled "No " plus strSiteTerm holds open requests with a NULL or empty site.
    /// </summary>
    public static DataSet GetReqBySite(String strSiteTerm)
    {
        var dsOriginal = LayUtilDA.GetDSSQL("SELECT site.sys_siteid, (SELECT count(sys_request_id) FROM request WHERE request.sys_siteid = site.sys_siteid AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))) AS CountOfOpen FROM [site] ORDER BY site.sys_siteid");
        // Only the site column on the request is checked, and no join to site is made. A request
        // whose sys_siteid names a site that does not exist is counted in neither row.
        var dsActual = LayUtilDA.GetDSSQL("SELECT count(sys_request_id) FROM request WHERE (sys_siteid IS NULL OR sys_siteid='') AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))");
        DataRow dr = dsOriginal.Tables[0].NewRow();
        dr["sys_siteid"] = "No "+strSiteTerm;
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }
    /// <summary>
    /// Class-filtered site breakdown. The same strReqClass value goes to both commands.
    /// </summary>
    public static DataSet GetReqBySite(String strSiteTerm, string strReqClass)
    {
        var cmd = new SqlCommand();
        cmd.CommandText = "SELECT site.sys_siteid, (SELECT count(sys_request_id) FROM request WHERE request.sys_siteid = site.sys_siteid AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_requestclass_id=@sys_requestclass_id) AS CountOfOpen FROM [site] ORDER BY site.sys_siteid";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requestclass_id", strReqClass);

        var dsOriginal = LayUtilDA.GetDSCMD(cmd);

        cmd = new SqlCommand();
        cmd.CommandText = "SELECT count(sys_request_id) FROM request WHERE (sys_siteid IS NULL OR sys_siteid='') AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_requestclass_id=@sys_requestclass_id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requestclass_id", strReqClass);

        var dsActual = LayUtilDA.GetDSCMD(cmd);

        var dr = dsOriginal.Tables[0].NewRow();
        dr["sys_siteid"] = "No " + strSiteTerm;
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }

    /// <summary>
    /// Counts open requests per priority through request.sys_requestpriority. A final row labelled
    /// "No " plus strPriorityTerm is added, and priorities are listed in sys_priority_id order.
    /// </summary>
    public static DataSet GetReqByPriority(String strPriorityTerm)
    {
        var dsOriginal = LayUtilDA.GetDSSQL("SELECT priority.sys_priority_id, (SELECT count(sys_request_id) FROM request WHERE request.sys_requestpriority = priority.sys_priority_id AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))) AS CountOfOpen FROM [priority] ORDER BY priority.sys_priority_id");
        // Comparing sys_requestpriority with an empty string treats blank text and NULL alike as
        // having no priority.
        var dsActual = LayUtilDA.GetDSSQL("SELECT count(sys_request_id) FROM request WHERE (request.sys_requestpriority IS NULL OR request.sys_requestpriority='') AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))");
        DataRow dr = dsOriginal.Tables[0].NewRow();
        // The label goes into sys_priority_id, the key column of the first query.
        dr["sys_priority_id"] = "No " + strPriorityTerm;
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }
    /// <summary>
    /// Class-filtered priority breakdown, built the same way as the site and user overloads.
    /// </summary>
    public static DataSet GetReqByPriority(String strPriorityTerm, string strReqClass)
    {
        var cmd = new SqlCommand();
        cmd.CommandText = "SELECT priority.sys_priority_id, (SELECT count(sys_request_id) FROM request WHERE request.sys_requestpriority = priority.sys_priority_id AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_requestclass_id=@sys_requestclass_id) AS CountOfOpen FROM [priority] ORDER BY priority.sys_priority_id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requestclass_id", strReqClass);

        var dsOriginal = LayUtilDA.GetDSCMD(cmd);

        cmd = new SqlCommand();
        cmd.CommandText = "SELECT count(sys_request_id) FROM request WHERE (request.sys_requestpriority IS NULL OR request.sys_requestpriority='') AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_requestclass_id=@sys_requestclass_id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requestclass_id", strReqClass);

        var dsActual = LayUtilDA.GetDSCMD(cmd);

        var dr = dsOriginal.Tables[0].NewRow();
        dr["sys_priority_id"] = "No " + strPriorityTerm;
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }

    /// <summary>
    /// Counts requests per status and lists only statuses whose sys_suspend is not 2. The statuses
    /// define which requests are open, so no "No status" row is appended.
    /// </summary>
    public static DataSet GetReqByStatus()
    {
        // Filtering the status table in the outer query drops suspend-2 statuses completely,
        // rather than listing them with 0.
        return LayUtilDA.GetDSSQL("SELECT [status].sys_status, (SELECT count(sys_request_id) FROM request WHERE request.sys_requeststatus = [status].sys_status_ID) AS CountOfOpen FROM [status] WHERE sys_suspend<>2 ORDER BY [status].sys_status");
    }

    /// <summary>
    /// Class-filtered status breakdown. Statuses with no requests of the class still appear with 0.
    /// </summary>
    public static DataSet GetReqByStatus(string strReqClass)
    {
        var cmd = new SqlCommand();
        // This is a single query, so unlike the other class overloads only one command is built.
        cmd.CommandText = "SELECT [status].sys_status, (SELECT count(sys_request_id) FROM request WHERE request.sys_requeststatus = [status].sys_status_ID AND sys_requestclass_id=@sys_requestclass_id) AS CountOfOpen FROM [status] WHERE sys_suspend<>2 ORDER BY [status].sys_status";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requestclass_id", strReqClass);
        
        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// Counts open requests per company through the request's end user. A request counts toward a
    /// company when the end user's own sys_company_id matches, or when the end user's eclient
    /// belongs to that company.
    /// </summary>
    public static DataSet GetReqByCompany(String strCompanyTerm)
    {
        // The OR lets an end user who is linked only through a department still add to the company
        // count.
        var dsOriginal = LayUtilDA.GetDSSQL("SELECT sys_company_id, (SELECT count(request.sys_request_id) FROM request LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((euser.sys_company_id = company.sys_company_id OR euser.sys_eclient_id IN (SELECT sys_eclient_id FROM eclient WHERE eclient.sys_company_id=company.sys_company_id)) AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)))) AS CountOfOpen FROM [company] ORDER BY sys_company_id");
        // A request lands here if it has no end user, or its end user has no company, or has no
        // department. Each blank test checks NULL and the empty string.
        var dsActual = LayUtilDA.GetDSSQL("SELECT count(request.sys_request_id) FROM request LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_company_id IS NULL OR euser.sys_company_id='') OR (euser.sys_eclient_id IS NULL OR euser.sys_eclient_id='')) AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))");
        DataRow dr = dsOriginal.Tables[0].NewRow();
        dr["sys_company_id"] = "No " + strCompanyTerm;
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }
    /// <summary>
    /// Class-filtered company breakdown. The class test sits inside the correlated count and in the
    /// unassigned query alike.
    /// </summary>
    public static DataSet GetReqByCompany(String strCompanyTerm,string strReqClass)
    {
        var cmd = new SqlCommand();

        cmd.CommandText = "SELECT sys_company_id, (SELECT count(request.sys_request_id) FROM request LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((euser.sys_company_id = company.sys_company_id OR euser.sys_eclient_id IN (SELECT sys_eclient_id FROM eclient WHERE eclient.sys_company_id=company.sys_company_id)) AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))) AND sys_requestclass_id=@sys_requestclass_id) AS CountOfOpen FROM [company] ORDER BY sys_company_id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requestclass_id", strReqClass);

        var dsOriginal = LayUtilDA.GetDSCMD(cmd);

        cmd = new SqlCommand();
        cmd.CommandText = "SELECT count(request.sys_request_id) FROM request LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_company_id IS NULL OR euser.sys_company_id='') OR (euser.sys_eclient_id IS NULL OR euser.sys_eclient_id='')) AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_requestclass_id=@sys_requestclass_id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requestclass_id", strReqClass);

        var dsActual = LayUtilDA.GetDSCMD(cmd);

        var dr = dsOriginal.Tables[0].NewRow();
        dr["sys_company_id"] = "No " + strCompanyTerm;
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }
    #region Problem Dashboard DA

    /// <summary>
    /// The user breakdown applied to problems. Open is judged from
    /// problemstatus.sys_problem_suspend, and only users with sys_disabled 0 are listed, followed
    /// by a "No " plus strUserTerm row.
    /// </summary>
    public static DataSet GetProblemByUser(String strUserTerm)
    {
        // Problems use their own status table, so a value of 2 in the request status table has no
        // effect here.
        var dsOriginal = LayUtilDA.GetDSSQL("SELECT [user].sys_username, (SELECT count(sys_problem_id) FROM problem WHERE (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) AND sys_assignedto = [user].sys_username) AS CountOfOpen FROM [user] where [user].sys_disabled = 0 ORDER BY sys_username");
        var dsActual = LayUtilDA.GetDSSQL("SELECT count(sys_problem_id) FROM problem WHERE (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) AND (sys_assignedto IS NULL OR sys_assignedto='')");
        DataRow dr;
        dr = dsOriginal.Tables[0].NewRow();
        dr["sys_username"] = "No " + strUserTerm;
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }
    /// <summary>
    /// Counts open problems per analyst group, plus a "No Group" row for problems with a NULL or
    /// empty group.
    /// </summary>
    public static DataSet GetProblemByUserGrp()
    {
        var dsOriginal = LayUtilDA.GetDSSQL("SELECT analgroup.sys_analgroup, (SELECT count(sys_problem_id) FROM problem WHERE (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) AND sys_assignedtoanalgroup=analgroup.sys_analgroup) AS CountOfOpen FROM [analgroup] ORDER BY analgroup.sys_analgroup");
        var dsActual = LayUtilDA.GetDSSQL("SELECT count(sys_problem_id) FROM problem WHERE (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='')");
        DataRow dr;
        dr = dsOriginal.Tables[0].NewRow();
        dr["sys_analgroup"] = "No Group";
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }
    /// <summary>
    /// Counts open problems per site, plus a row labelled "No " plus strSiteTerm for problems with
    /// no site.
    /// </summary>
    public static DataSet GetProblemBySite(String strSiteTerm)
    {
        var dsOriginal = LayUtilDA.GetDSSQL("SELECT site.sys_siteid, (SELECT count(sys_problem_id) FROM problem WHERE problem.sys_siteid = site.sys_siteid AND (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))) AS CountOfOpen FROM [site] ORDER BY site.sys_siteid");
        var dsActual = LayUtilDA.GetDSSQL("SELECT count(sys_problem_id) FROM problem WHERE (sys_siteid IS NULL OR sys_siteid='') AND (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))");
        DataRow dr = dsOriginal.Tables[0].NewRow();
        dr["sys_siteid"] = "No " + strSiteTerm;
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);
        return dsOriginal;
    }
    /// <summary>
    /// Counts open problems per priority. Problems keep their priority in sys_priority, not the
    /// request column name.
    /// </summary>
    public static DataSet GetProblemByPriority(String strPriorityTerm)
    {
        // Priorities are listed in sys_priority_id order, and the "No " row is appended after
        // them.
        var dsOriginal = LayUtilDA.GetDSSQL("SELECT priority.sys_priority_id, (SELECT count(sys_problem_id) FROM problem WHERE problem.sys_priority = priority.sys_priority_id AND (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))) AS CountOfOpen FROM [priority] ORDER BY priority.sys_priority_id");
        var dsActual = LayUtilDA.GetDSSQL("SELECT count(sys_problem_id) FROM problem WHERE (problem.sys_priority IS NULL OR problem.sys_priority='') AND (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))");
        DataRow dr= dsOriginal.Tables[0].NewRow();
        dr["sys_priority_id"] = "No " + strPriorityTerm;
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }

    /// <summary>
    /// Lists every problem status with its count of open problems, and appends no "No" row. A
    /// status whose suspend flag is 2 still gets a row, but fails the inner IN test, so its count
    /// is always 0.
    /// </summary>
    public static DataSet GetProblemByStatus()
    {
        // Both the outer status and the inner IN list read problemstatus, so a problem counts only
        // when its own status is one of the open ones.
        var dsOriginal = LayUtilDA.GetDSSQL("SELECT [problemstatus].sys_problem_status, (SELECT count(sys_problem_id) FROM problem WHERE problem.sys_problem_status = [problemstatus].sys_problem_status_id AND (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))) AS CountOfOpen FROM [problemstatus] ORDER BY [problemstatus].sys_problem_status");//Made to display all statuses
        return dsOriginal;
    }
    /// <summary>
    /// Counts open problems per impact and appends a "No Impact" row for problems with a NULL or
    /// empty impact.
    /// </summary>
    public static DataSet GetProblemByImpact()
    {
        // Rows are ordered by the impact's display text sys_impact, not by its id.
        var dsOriginal = LayUtilDA.GetDSSQL("SELECT [impact].sys_impact, (SELECT count(sys_problem_id) FROM problem WHERE problem.sys_impact = [impact].sys_impact_id AND (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))) AS CountOfOpen FROM [impact] ORDER BY [impact].sys_impact");
        var dsActual = LayUtilDA.GetDSSQL("SELECT count(sys_problem_id) FROM problem WHERE (problem.sys_impact IS NULL OR problem.sys_impact='') AND (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))");

        DataRow dr;
        dr = dsOriginal.Tables[0].NewRow();
        dr["sys_impact"] = "No Impact";
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }
    /// <summary>
    /// Counts open problems per urgency, ordered by the urgency text, and ends with a "No Urgency"
    /// row for problems without one.
    /// </summary>
    public static DataSet GetProblemByUrgency()
    {
        var dsOriginal = LayUtilDA.GetDSSQL("SELECT [urgency].sys_urgency, (SELECT count(sys_problem_id) FROM problem WHERE problem.sys_urgency = [urgency].sys_urgency_id AND (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))) AS CountOfOpen FROM [urgency] ORDER BY [urgency].sys_urgency");
        var dsActual = LayUtilDA.GetDSSQL("SELECT count(sys_problem_id) FROM problem WHERE (problem.sys_urgency IS NULL OR problem.sys_urgency='') AND (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))");
        DataRow dr;
        dr = dsOriginal.Tables[0].NewRow();
        dr["sys_urgency"] = "No Urgency";
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }
    #endregion

    #region ChgDashBoardDA

    /// <summary>
    /// The user breakdown for changes. Open is judged from changestatus.sys_change_suspend, only
    /// users with sys_disabled 0 are listed, and the "No " plus strUserTerm row is appended last.
    /// </summary>
    public static DataSet GetChgByUser(String strUserTerm)
    {
        DataSet dsOriginal = LayUtilDA.GetDSSQL("SELECT [user].sys_username, (SELECT count(sys_change_id) FROM change WHERE (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2)) AND sys_assignedto = [user].sys_username) AS CountOfOpen FROM [user] where [user].sys_disabled = 0 ORDER BY sys_username");
        DataSet dsActual = LayUtilDA.GetDSSQL("SELECT count(sys_change_id) FROM change WHERE (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2)) AND (sys_assignedto IS NULL OR sys_assignedto='')");
        DataRow dr;
        dr = dsOriginal.Tables[0].NewRow();
        dr["sys_username"] = "No " + strUserTerm;
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }
    /// <summary>
    /// Counts open changes per analyst group, followed by a "No Group" row for changes with a NULL
    /// or empty group.
    /// </summary>
    public static DataSet GetChgByUserGrp()
    {
        DataSet dsOriginal = LayUtilDA.GetDSSQL("SELECT analgroup.sys_analgroup, (SELECT count(sys_change_id) FROM change WHERE (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2)) AND sys_assignedtoanalgroup=analgroup.sys_analgroup) AS CountOfOpen FROM [analgroup] ORDER BY analgroup.sys_analgroup");
        DataSet dsActual = LayUtilDA.GetDSSQL("SELECT count(sys_change_id) FROM change WHERE (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2)) AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='')");
        DataRow dr;
        dr = dsOriginal.Tables[0].NewRow();
        dr["sys_analgroup"] = "No Group";
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }
    /// <summary>
    /// Lists every change status with its count of open changes, and adds no "No" row.
    /// </summary>
    public static DataSet GetChgByStatus()
    {
        // As with problem statuses, a status whose suspend flag is 2 is listed but always counts
        // 0, because the inner IN excludes it.
        return LayUtilDA.GetDSSQL("SELECT [changestatus].sys_change_status, (SELECT count(sys_change_id) FROM change WHERE change.sys_change_status = [changestatus].sys_change_status_id AND (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))) AS CountOfOpen FROM [changestatus] ORDER BY [changestatus].sys_change_status");
    }
    /// <summary>
    /// Counts open changes per impact, ordered by impact text, and ends with a "No Impact" row.
    /// </summary>
    public static DataSet GetChgByImpact()
    {
        DataSet dsOriginal = LayUtilDA.GetDSSQL("SELECT [impact].sys_impact, (SELECT count(sys_change_id) FROM change WHERE change.sys_impact = [impact].sys_impact_id AND (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))) AS CountOfOpen FROM [impact] ORDER BY [impact].sys_impact");
        DataSet dsActual = LayUtilDA.GetDSSQL("SELECT count(sys_change_id) FROM change WHERE (change.sys_impact IS NULL OR change.sys_impact='') AND (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))");

        DataRow dr;
        dr = dsOriginal.Tables[0].NewRow();
        dr["sys_impact"] = "No Impact";
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }
    /// <summary>
    /// Counts open changes per urgency, ordered by urgency text, and ends with a "No Urgency" row.
    /// </summary>
    public static DataSet GetChgByUrgency()
    {
        DataSet dsOriginal = LayUtilDA.GetDSSQL("SELECT [urgency].sys_urgency, (SELECT count(sys_change_id) FROM change WHERE change.sys_urgency = [urgency].sys_urgency_id AND (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))) AS CountOfOpen FROM [urgency] ORDER BY [urgency].sys_urgency");
        DataSet dsActual = LayUtilDA.GetDSSQL("SELECT count(sys_change_id) FROM change WHERE (change.sys_urgency IS NULL OR change.sys_urgency='') AND (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))");

        DataRow dr;
        dr = dsOriginal.Tables[0].NewRow();
        dr["sys_urgency"] = "No Urgency";
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);

        return dsOriginal;
    }
    /// <summary>
    /// Counts open changes per change type. The match is change.sys_change_type against
    /// changetype.sys_changetype_id, and rows are ordered by the type's text.
    /// </summary>
    public static DataSet GetChgByType()
    {
        // The correlated count gives 0 for types with no open changes, so every type appears.
        DataSet dsOriginal = LayUtilDA.GetDSSQL("SELECT [changetype].sys_changetype, (SELECT count(sys_change_id) FROM change WHERE change.sys_change_type = [changetype].sys_changetype_id AND (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))) AS CountOfOpen FROM [changetype] ORDER BY [changetype].sys_changetype");
        DataSet dsActual = LayUtilDA.GetDSSQL("SELECT count(sys_change_id) FROM change WHERE (change.sys_change_type IS NULL OR change.sys_change_type='') AND (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))");

        DataRow dr;
        dr = dsOriginal.Tables[0].NewRow();
        // The label goes into the sys_changetype text column, so it shows alongside the real type
        // names.
        dr["sys_changetype"] = "No Type";
        dr["CountOfOpen"] = dsActual.Tables[0].Rows[0][0].ToString();

        dsOriginal.Tables[0].Rows.Add(dr);


        // The returned set keeps the first query's table, with the "No Type" row as its last row.
        return dsOriginal;
    }
    #endregion
    #endregion
}
