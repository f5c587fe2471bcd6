using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class RequestDA
{
    //check if action is prefined, if so check to see if all preceeding tasks have been completed
    //If yes, return true, if no, return false
    public static bool ActionPreFined(string strActionId)
    {
        //fnd request & actions in the actions table
        SqlCommand cmdSQL = new SqlCommand();
        // Depends counts every task this action depends on. DependsComplete counts only those with
        // a completed date, so the two are equal once every prerequisite is done.
        cmdSQL.CommandText = "SELECT *, (SELECT COUNT(actiondepend.sys_action_id) FROM actiondepend WHERE actiondepend.sys_action_id = action.sys_action_id) AS [Depends], (SELECT COUNT(actiondepend.sys_action_id) FROM actiondepend INNER JOIN action AS [action2] ON actiondepend.sys_actiondependson_id = action2.sys_action_id WHERE actiondepend.sys_action_id = action.sys_action_id AND action2.sys_actioncompleteddate IS NOT NULL) AS [DependsComplete] FROM action WHERE sys_action_id=@strActionId";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strActionId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strActionId;
        cmdSQL.Parameters.Add(pm);

        DataSet ds = LayUtilDA.GetDSCMD(cmdSQL);
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow drTemp = ds.Tables[0].Rows[0];
                    // The counts come back as numbers and are parsed from their string form. COUNT
                    // never yields null, so this parse has a value to work on.
                    int intHasDependCnt = int.Parse(drTemp["depends"].ToString());
                    int intDependCptDone = int.Parse(drTemp["dependscomplete"].ToString());

                    // The method returns false only when at least one prerequisite is still open.
                    // An unknown action id, or no result at all, falls through to true.
                    if (intHasDependCnt > intDependCptDone)
                    {
                        return false;
                    }
                }
            }
        }
        //default
        return true;
    }

    //===========================================================================
    // returns the value in minutes between the inputs taking into account the suspension timings
    // strFrom can be blank where it returns 0
    //===========================================================================
    public static double GetReqDuration(string strFrom, System.DateTime dtEnd, List<SusPeriod> list)
    {
        // The start is parsed here and again inside GetReqDuration24Min; a blank or unparseable
        // strFrom returns 0 here, before any suspension is looked at.
        System.DateTime dtStart;
        //get the start time
        try
        {
            dtStart = System.DateTime.Parse(strFrom);
        }
        catch
        {
            return 0;
        }

        //Get the span between the two dates
        double dblMins = GetReqDuration24Min(strFrom, dtEnd);

        //no suspensions merely return the span
        if (list == null || list.Count == 0)
        {
            return dblMins;
        }

        //work with the timespan in minutes to compare with the suspension
        TimeSpan spanIn = new TimeSpan(0, (int)dblMins, 0);
        //now loop through the suspensions taking any time away that should not have been counted.
        TimeSpan spanSuspended;
        spanSuspended = new TimeSpan();
        int intSuspLoc = -1;
        // The list is taken to be ordered by start time. The loop stops at the first suspension
        // that starts at or after dtEnd, so any later entry is never counted, even one that starts
        // earlier.
        for (int intCounter = 0; intCounter <= list.Count - 1; intCounter++)
        {
            SusPeriod data = list.ElementAt(intCounter);
            if (System.DateTime.Compare(data.dtStart, dtEnd) >= 0)
            {
                break;
            }

            //get the total suspension time within this the suspension time
            spanSuspended = spanSuspended + data.dtEnd.Subtract(data.dtStart);
            // This remembers the last period that was counted, so that its overrun past dtEnd can
            // be removed afterwards.
            intSuspLoc = intCounter;
        }

        // Only the first suspension is checked for starting before the request began. It is the
        // only period whose overlap before dtStart is taken off.
        SusPeriod dataFirst = list.ElementAt(0);
        if (System.DateTime.Compare(dataFirst.dtStart, dtStart) < 0)
        {
            // For example, with a request open 09:00 to 17:00 (480 minutes) and a suspension from
            // 08:00 to 10:00, 120 minutes are added and 60 are taken off here, which leaves 420
            // minutes counted.
            spanSuspended = spanSuspended - dtStart.Subtract(dataFirst.dtStart);
        }

        if (intSuspLoc != -1)
        {
            SusPeriod data = list.ElementAt(intSuspLoc);
            // If the last counted suspension is still running after dtEnd, the part beyond dtEnd
            // is removed. For example, a suspension from 16:00 to 18:00 against an end of 17:00
            // counts only 60 minutes.
            if (System.DateTime.Compare(data.dtEnd, dtEnd) > 0)
            {
                spanSuspended = spanSuspended - data.dtEnd.Subtract(dtEnd);
            }
        }

        dblMins = (spanIn - spanSuspended).TotalMinutes;
        // The result is clamped at zero, so overlapping or oversized suspensions can never produce
        // a negative duration from this overload.
        if (dblMins < 0)
        {
            dblMins = 0;
        }

        return dblMins;
    }

    //===========================================================================
    // returns the value in minutes between the inputs taking into account the suspension timings
    //===========================================================================
    public static double GetReqDuration(System.DateTime dtFrom, System.DateTime dtEnd, List<SusPeriod> list)
    {
        //Get the span between the two dates, give me any og beginning or end outside the current suspension period
        double dblMins = GetReqDuration24Min(dtFrom.ToString(), dtEnd);

        //no suspensions merely return the span
        if (list == null || list.Count == 0)
        {
            return dblMins;
        }

        //work with the timespan in minutes to compare with the suspension
        TimeSpan spanIn = new TimeSpan(0, (int)dblMins, 0);
        //now loop through the suspensions taking any time away that should not have been counted.
        TimeSpan spanSuspended;
        spanSuspended = new TimeSpan();
        for (int intCounter = 0; intCounter <= list.Count - 1; intCounter++)
        {
            SusPeriod data = list.ElementAt(intCounter);
            // Only periods that SusWithin accepts for this range are added in full. The partial
            // overlaps at either end are handled below.
            if (SusWithin(dtFrom, dtEnd, data) == true)
            {
                //add on this period
                spanSuspended = spanSuspended + data.dtEnd.Subtract(data.dtStart);
            }
        }

        //check the start and end dates
        SusPeriod dataMatch = DateInSuspension(dtFrom, list);
        if (dataMatch != null)
        {
            spanSuspended = spanSuspended - dtFrom.Subtract(dataMatch.dtStart);
        }
        // The same is done at the other end. If dtEnd falls inside a suspension, the part after
        // dtEnd is removed.
        dataMatch = DateInSuspension(dtEnd, list);
        if (dataMatch != null)
        {
            spanSuspended = spanSuspended - dataMatch.dtEnd.Subtract(dtEnd);
        }

        // There is no clamp here, so the caller can receive a negative value.
        dblMins = (spanIn - spanSuspended).TotalMinutes;
        return dblMins;
    }

    //===========================================================================
    // returns the value in minutes between the two dates
    //===========================================================================
    public static double GetReqDuration24Min(string strFrom, System.DateTime dtEnd)
    {
        // A blank start means no duration, and 0 is returned instead of an exception.
        if (strFrom == "")
        {
            return 0;
        }

        //dates may be sent as string
        try
        {
            // Parsing uses the current culture, so the string must be in a format the server's
            // culture accepts. Any parse failure returns 0.
            System.DateTime dtStart = System.DateTime.Parse(strFrom);

            //Get the span between the two dates
            TimeSpan span = dtEnd.Subtract(dtStart);
            //working 24 shift mins
            return span.TotalMinutes;
        }
        catch
        {
            return 0;
        }
    }

    //get the max existing request
    public static string GetMaxReqId()
    {
        DataSet ds = LayUtilDA.GetDSSQL("SELECT max(sys_request_id) AS newid FROM request");
        //always return a value, even if it is not accurate (would be better to use the sql property in cmd object, but couldnt make it work
        if (ds != null || ds.Tables.Count > 0 || ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0][0].ToString();
        }
        else
        {
            return "1";
        }
    }

    //get the max existing action
    public static string GetMaxActionId()
    {
        DataSet ds = LayUtilDA.GetDSSQL("SELECT max(sys_action_id) AS newid FROM action");
        //always return a value, even if it is not accurate (would be better to use the sql property in cmd object, but couldnt make it work
        if (ds != null || ds.Tables.Count > 0 || ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0][0].ToString();
        }
        else
        {
            return "1";
        }
    }

    //get the max existing comment
    public static string GetMaxCommentId()
    {
        DataSet ds = LayUtilDA.GetDSSQL("SELECT max(sys_comment_id) AS newid FROM comments");
        //always return a value, even if it is not accurate (would be better to use the sql property in cmd object, but couldnt make it work
        if (ds != null || ds.Tables.Count > 0 || ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0][0].ToString();
        }
        else
        {
            return "1";
        }
    }


    //strActionId - get request id that actionid is attached to
    public static DataSet GetReqActionInfo(string strActionId)
    {
        //fnd request & actions in the actions table
        SqlCommand cmdSQL = new SqlCommand();
        // The RIGHT JOIN means the action row is returned even when it has no matching request. In
        // that case the request columns are null.
        cmdSQL.CommandText = "SELECT [action].*, [request].* FROM [request] RIGHT JOIN [action] ON [request].sys_request_id = [action].sys_request_id WHERE sys_action_id=@strActionId";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strActionId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strActionId;
        cmdSQL.Parameters.Add(pm);

        DataSet ds = LayUtilDA.GetDSCMD(cmdSQL);
        return ds;
    }

    //strReqId - is request in suspension
    public static bool ReqInSus(string strReqId)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // The LEFT JOIN keeps the request when its status row is missing. sys_suspend is then
        // null, and the request reads as not suspended.
        cmdSQL.CommandText = "SELECT request.sys_request_id, request.sys_requestdate, status.sys_status, status.sys_suspend FROM request LEFT JOIN status ON request.sys_requeststatus = status.sys_status_ID WHERE sys_request_id=@strReqId";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        DataSet ds = LayUtilDA.GetDSCMD(cmdSQL);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // The flag is compared as text, so only a value whose string form is "1" counts as
            // suspended.
            if (ds.Tables[0].Rows[0]["sys_suspend"].ToString() == "1")
            {
                //yes it is
                return true;
            }
        }
        //no am not
        return false;
    }

    //insert the start of a suspension for the request
    public static bool ReqInsertSus(string strReqId, string strBegin, string strUser)
    {
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "INSERT INTO [suspend] (sys_request_id, sys_suspend_begin, sys_suspend_begin_user) VALUES (@strReqId,@strBegin,@strUser)";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strBegin";
        pm.Direction = ParameterDirection.Input;
        // strBegin is parsed with no blank check, so an empty or invalid start throws instead of
        // being stored as null.
        pm.Value = System.DateTime.Parse(strBegin);
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strUser";
        pm.Direction = ParameterDirection.Input;
        // An empty user name is stored as NULL rather than as an empty string.
        if (strUser != "")
        {
            pm.Value = strUser;
        }
        else
        {
            pm.Value = System.DBNull.Value;
        }
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    //insert a full suspension period for the request, blank values are stored as null
    public static bool ReqInsertSus(string strReqId, string strBegin, string strEnd, string strBeginUser, string strEndUser)
    {
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "INSERT INTO [suspend] (sys_request_id, sys_suspend_begin,sys_suspend_end, sys_suspend_begin_user,sys_suspend_end_user) VALUES (@sys_request_id, @sys_suspend_begin,@sys_suspend_end, @sys_suspend_begin_user,@sys_suspend_end_user)";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@sys_request_id";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@sys_suspend_begin";
        pm.Direction = ParameterDirection.Input;
        // Here a blank begin is stored as NULL. This differs from the three-argument overload,
        // which always parses the begin time.
        if (strBegin != "")
        {
            pm.Value = System.DateTime.Parse(strBegin);
        }
        else
        {
            pm.Value = System.DBNull.Value;
        }
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@sys_suspend_end";
        pm.Direction = ParameterDirection.Input;
        // A blank end is stored as NULL, which leaves the suspension recorded as still open.
        if (strEnd != "")
        {
            pm.Value = System.DateTime.Parse(strEnd);
        }
        else
        {
            pm.Value = System.DBNull.Value;
        }
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@sys_suspend_begin_user";
        pm.Direction = ParameterDirection.Input;
        if (strBeginUser != "")
        {
            pm.Value = strBeginUser;
        }
        else
        {
            pm.Value = System.DBNull.Value;
        }
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@sys_suspend_end_user";
        pm.Direction = ParameterDirection.Input;
        if (strEndUser != "")
        {
            pm.Value = strEndUser;
        }
        else
        {
            pm.Value = System.DBNull.Value;
        }
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    //returns true if:-
    //worked, return false if not
    public static bool UpdReqEsc(string strReqId)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // This clears the resolve and all three escalation times for the request.
        cmdSQL.CommandText = "UPDATE [request] SET sys_resolve = NULL, sys_escalate1 = NULL, sys_escalate2 = NULL, sys_escalate3 = NULL WHERE sys_request_id=@strReqId";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    //returns true if:-
    //worked, return false if not
    public static bool UpdReqRespond(string strReqId, System.DateTime dt, string strAssignedTo)
    {
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "UPDATE [request] SET sys_responded=@dt,sys_respondedby=@strAssignedTo WHERE sys_request_id=@strReqId";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strAssignedTo";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strAssignedTo;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@dt";
        pm.Direction = ParameterDirection.Input;
        pm.Value = dt;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    //returns true if:-
    //worked, return false if not
    public static bool UpdReqEmail(string strReqId)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // This resets the sent flags for the resolve and escalation emails to 0.
        cmdSQL.CommandText = "UPDATE request SET sys_resolve_emailed = 0, sys_escalate1_emailed = 0, sys_escalate2_emailed = 0, sys_escalate3_emailed = 0 WHERE sys_request_id=@strReqId";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    //returns true if:-
    //worked, return false if not
    public static bool InsReqAudit(string strReqId, System.DateTime dt, string strUser, string strSummary, string strField, string strFrm, string strTo)
    {
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "INSERT INTO auditrequest (sys_request_id, sys_Timestamp, sys_user, sys_changesummary, sys_changedfield, sys_changedfrom, sys_changedto) VALUES (@strReqId, @dt,@strUser,@strSummary,@strField,@strFrm,@strTo)";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@dt";
        pm.Direction = ParameterDirection.Input;
        pm.Value = dt;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strUser";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strUser;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strSummary";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strSummary;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strField";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strField;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strFrm";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strFrm;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strTo";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strTo;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    //returns true if:-
    //worked, return false if not
    public static bool InsReqAuditEUser(string strReqId, System.DateTime dt, string strEUser, string strSummary, string strField, string strFrm, string strTo)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // This is the same insert as InsReqAudit, except that the actor is written to sys_enduser
        // instead of sys_user.
        cmdSQL.CommandText = "INSERT INTO auditrequest (sys_request_id, sys_Timestamp, sys_enduser, sys_changesummary, sys_changedfield, sys_changedfrom, sys_changedto) VALUES (@strReqId, @dt,@strEUser,@strSummary,@strField,@strFrm,@strTo)";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@dt";
        pm.Direction = ParameterDirection.Input;
        pm.Value = dt;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strEUser";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strEUser;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strSummary";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strSummary;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strField";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strField;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strFrm";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strFrm;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strTo";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strTo;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    //returns a dataset of the user in this analyst group
    public static DataSet GetReqGrpEMail(string strGrpId)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // Absence counts the user's unavailability entries of status type 1 that cover the
        // database server's current time. Users with group email blocked, and disabled users, are
        // left out.
        cmdSQL.CommandText = "SELECT [user].sys_username, [user].sys_email, (SELECT count(sys_userunavail_id) FROM userunavail WHERE userunavail.sys_username = [user].sys_username AND [userunavail].sys_status_id IN (SELECT sys_status_id FROM [userunavailstatus] WHERE sys_status_type=1) AND (getdate() BETWEEN sys_userunavail_startdatetime AND sys_userunavail_enddatetime)) AS [Absence] FROM [user] INNER JOIN (analgroup INNER JOIN useranalgroup ON analgroup.sys_analgroup = useranalgroup.sys_analgroup) ON [user].sys_username = useranalgroup.sys_username WHERE sys_blockgroupemail = 0 AND [user].sys_disabled <> 1 AND useranalgroup.sys_analgroup=@strGrpId";
        cmdSQL.CommandType = CommandType.Text;

        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strGrpId";
        pm.Direction = ParameterDirection.Input;
        // An empty group id is sent as NULL. The equality test then matches no rows, so the result
        // is an empty set.
        if (strGrpId != "")
        {
            pm.Value = strGrpId;
        }
        else
        {
            pm.Value = System.DBNull.Value;
        }
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //only allow column names, commas, brackets and sort directions in an order by clause
    private static string SanitizeOrderBy(string strOrder)
    {
        // The allowed characters are word characters, whitespace, commas, dots and square
        // brackets. A null clause, or one with any other character, is replaced by the default
        // sort on sys_request_id.
        if (strOrder == null || !Regex.IsMatch(strOrder, @"^[\w\s,\.\[\]]+$"))
        {
            return "sys_request_id";
        }
        return strOrder;
    }

    //returns a dataset of the requests for this end user
    public static DataSet GetEUserReq(string strEUser, string strOrder)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // The order clause is appended as text because ORDER BY cannot take a parameter, so it
        // must go through SanitizeOrderBy. spawncount counts child requests with link type 1, and
        // linkcount counts those with no link type.
        cmdSQL.CommandText = "SELECT *, (SELECT Sys_Status FROM [status] WHERE sys_status_id = sys_requeststatus) As Status, (SELECT Sys_StatusForceColor FROM [status] WHERE sys_status_id = sys_requeststatus) As StatusForceColor, (SELECT Sys_StatusColor FROM [status] WHERE sys_status_id = sys_requeststatus) As StatusColor, (SELECT Count(sys_action_id) FROM [action] WHERE action.sys_request_id = request.sys_request_id) As [ActionCount], (SELECT Count(sys_comment_id) FROM [comments] WHERE comments.sys_request_id = request.sys_request_id) As [CommentCount], (SELECT count(sys_request_id) FROM request AS [request2] WHERE request2.sys_requestparent_id = request.sys_request_id AND request2.sys_requestlinktype = 1) AS [spawncount], (SELECT count(sys_request_id) FROM request AS [request2] WHERE request2.sys_requestparent_id = request.sys_request_id AND request2.sys_requestlinktype is null) AS [linkcount] FROM request WHERE sys_eusername=@strEUser ORDER BY " + SanitizeOrderBy(strOrder);
        cmdSQL.CommandType = CommandType.Text;

        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strEUser";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strEUser;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //returns a dataset of the requests for the site
    public static DataSet GetSiteReq(string strSite, string strOrder)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // This uses the same projection and ordering rules as GetEUserReq, filtered by site
        // instead of by end user.
        cmdSQL.CommandText = "SELECT *, (SELECT Sys_Status FROM [status] WHERE sys_status_id = sys_requeststatus) As Status, (SELECT Sys_StatusForceColor FROM [status] WHERE sys_status_id = sys_requeststatus) As StatusForceColor, (SELECT Sys_StatusColor FROM [status] WHERE sys_status_id = sys_requeststatus) As StatusColor, (SELECT Count(sys_action_id) FROM [action] WHERE action.sys_request_id = request.sys_request_id) As [ActionCount], (SELECT Count(sys_comment_id) FROM [comments] WHERE comments.sys_request_id = request.sys_request_id) As [CommentCount], (SELECT count(sys_request_id) FROM request AS [request2] WHERE request2.sys_requestparent_id = request.sys_request_id AND request2.sys_requestlinktype = 1) AS [spawncount], (SELECT count(sys_request_id) FROM request AS [request2] WHERE request2.sys_requestparent_id = request.sys_request_id AND request2.sys_requestlinktype is null) AS [linkcount] FROM request WHERE sys_siteid=@strSite ORDER BY " + SanitizeOrderBy(strOrder);
        cmdSQL.CommandType = CommandType.Text;

        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strSite";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strSite;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //returns only the tasks for this request
    public static DataSet GetReqTasks(string strReqId)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // Depends and DependsComplete are computed here as in ActionPreFined, so the caller can
        // tell for each task whether its prerequisites are done.
        cmdSQL.CommandText = "SELECT *, (SELECT COUNT(actiondepend.sys_action_id) FROM actiondepend WHERE actiondepend.sys_action_id = action.sys_action_id) AS [Depends], (SELECT COUNT(actiondepend.sys_action_id) FROM actiondepend INNER JOIN action AS [action2] ON actiondepend.sys_actiondependson_id = action2.sys_action_id WHERE actiondepend.sys_action_id = action.sys_action_id AND action2.sys_actioncompleteddate IS NOT NULL) AS [DependsComplete] FROM action WHERE action.sys_request_id=@strReqId ORDER BY sys_action_id, sys_actiondate DESC";
        cmdSQL.CommandType = CommandType.Text;

        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //Get the request templates for this request class
    public static DataSet GetReqTemplateByClass(string strReqClass)
    {
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "SELECT * FROM requesttemplate WHERE sys_requestclass_id=@strReqClass ORDER BY sys_requesttemplate";
        cmdSQL.CommandType = CommandType.Text;

        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqClass";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqClass;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //Get the request details from template id
    public static DataSet GetReqTemplateById(string strTemplateId)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // The template is matched on sys_request_id within the requesttemplate table.
        cmdSQL.CommandText = "SELECT * FROM requesttemplate WHERE sys_request_id=@strTemplateId ORDER BY sys_request_id";
        cmdSQL.CommandType = CommandType.Text;

        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strTemplateId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strTemplateId;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //get comment by id, should never return multiple rows
    public static DataSet GetCommentById(string strId)
    {
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "SELECT * from comments where sys_comment_id=@strId";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();

        pm = new SqlParameter();
        pm.ParameterName = "@strId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strId;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //get comments by Request_Id
    public static DataSet GetCommentByReqId(string strReqId)
    {
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "SELECT * from comments where sys_request_id=@strReqId ORDER BY sys_comment_id desc";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();

        pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //get comments by Request_Id that are visible to end user
    public static DataSet GetEUserCommentByReqId(string strReqId)
    {
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "SELECT * FROM comments WHERE sys_visible_euser = 1 AND sys_request_id=@strReqId ORDER BY sys_commentdate desc";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();

        pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //get # comments read by username & Request_Id
    public static DataSet GetCommentReadByUserReqId(string strReqId, string strUser)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // The result has one row per comment and viewing record for this user, so the row count is
        // the number of comments this user has viewed.
        cmdSQL.CommandText = "SELECT * FROM comments INNER JOIN commentsviewed ON comments.sys_comment_id = commentsviewed.sys_comment_id WHERE commentsviewed.sys_username=@strUser AND comments.sys_request_id=@strReqId ORDER BY comments.sys_comment_id desc";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();

        pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strUser";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strUser;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //<Comment> get # comments by Request_Id
    public static int GetCommentCntByReqId(string strReqId)
    {
        // The count comes from fetching every comment row. No SQL COUNT is used here, so the cost
        // grows with the number of comments.
        DataSet ds = GetCommentByReqId(strReqId);
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                return ds.Tables[0].Rows.Count;
            }
        }
        // A null result, or a result with no table, gives 0.
        return 0;
    }

    //<Comment> get # comments read by username & Request_Id
    public static int GetCommentReadCntByUserReqId(string strReqId, string strUser)
    {
        DataSet ds = GetCommentReadByUserReqId(strReqId, strUser);
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                return ds.Tables[0].Rows.Count;
            }
        }
        return 0;
    }

    //get comments by Request_Id restricted to the user's analyst groups, with who has read them
    public static DataSet GetCommentByReqIdWithGrpRes(string strReqId, string strUser)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // A comment with no analyst group is visible to everyone. Others are shown only if the
        // user belongs to that group. readby is null when this user has not viewed the comment.
        cmdSQL.CommandText = "SELECT comments.*, (SELECT top 1 sys_username FROM commentsviewed WHERE comments.sys_comment_id = commentsviewed.sys_comment_id AND commentsviewed.sys_username=@strUser) AS [readby] FROM comments WHERE (sys_analgroup IS NULL OR sys_analgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser)) AND sys_request_id=@strReqId ORDER BY sys_commentdate desc";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();

        pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strUser";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strUser;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //get comments by Request_Id, with who has read them
    public static DataSet GetCommentByReqIdUser(string strReqId, string strUser)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // This returns the same readby column without the group restriction, so every comment on
        // the request is returned.
        cmdSQL.CommandText = "SELECT comments.*, (SELECT top 1 sys_username FROM commentsviewed WHERE comments.sys_comment_id = commentsviewed.sys_comment_id AND commentsviewed.sys_username=@strUser) AS [readby] FROM comments WHERE sys_request_id=@strReqId ORDER BY sys_commentdate desc";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();

        pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strUser";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strUser;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }
}
