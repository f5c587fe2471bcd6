using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using System.Collections.Generic;
using System.Linq;

namespace CyleLia
{
    /// <summary>
    /// The class has no fields. Every member is static and builds its own command on each call, so
    /// calls share nothing but the database rows they read and write.
    /// </summary>
    internal class ReqDA
    {
        #region EndUser

        /// <summary>
        /// Looks up end users by an exact sys_email match. Nothing in the query enforces one row,
        /// so duplicate emails give several rows in no set order, and callers reading row 0 get
        /// whichever the server returns first.
        /// </summary>
        public static DataSet GetEUserInfoByEmail(string strEmail)
        {
            // An empty email returns null at once. Callers must test for null before reading
            // tables.
            if (strEmail == "")
                return null;

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM [euser] WHERE [sys_email]=@sys_email";
            sqlCmd.CommandType = CommandType.Text;

            // The email is bound as a parameter, so its text is compared as a value and never
            // becomes part of the SQL.
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_email";
            param.Direction = ParameterDirection.Input;
            param.Value = strEmail;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// Same lookup as GetEUserInfoByEmail, but an end user is kept only when sys_disabled is
        /// NULL or 0. Any other value, such as 1, leaves the row out.
        /// </summary>
        public static DataSet GetEnabledEUserInfoByEmail(string strEmail)
        {
            // As in the unfiltered lookup, an empty email gives null rather than an empty data
            // set.
            if (strEmail == "")
                return null;

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM [euser] WHERE [sys_email]=@sys_email AND (sys_disabled IS NULL OR sys_disabled=0)";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_email";
            param.Direction = ParameterDirection.Input;
            param.Value = strEmail;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// Returns every matching request with only the asset id and location columns, not just the
        /// newest one. Rows whose asset id is NULL or the empty string are filtered out in SQL, so
        /// a blank asset on a later request never hides an earlier real one.
        /// </summary>
        public static DataSet GetEUserReqLastAssetDS(string strEUser)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Newest request first, so row 0 holds the end user's most recent non-empty asset.
            sqlCmd.CommandText = "SELECT sys_asset_id, sys_asset_location FROM request WHERE sys_eusername=@strEUser AND sys_asset_id IS NOT NULL AND sys_asset_id<>'' ORDER BY sys_request_id desc";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strEUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strEUser;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        #endregion

        /// <summary>
        /// CheckReqTypeExist calls this method. Because an empty id lists every type, that check
        /// returns true for an empty id whenever at least one request type exists.
        /// </summary>
        public static DataSet GetReqTypeInfo(string strReqTypeId)
        {
            // An empty id returns every request type, not an empty result.
            if (strReqTypeId == "")
                return LayUtilDA.GetDSSQL("SELECT * FROM [requesttype]");

            // A non-empty id matches only the exact sys_requesttype_id, so the result holds zero
            // or one row per stored id.
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM [requesttype] WHERE [sys_requesttype_id]=@sys_requesttype_id";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_requesttype_id";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqTypeId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// The keyword is compared exactly. Callers get either the one keyword row or, for an empty
        /// name, the whole list in sys_keyword order.
        /// </summary>
        public static DataSet GetItemInfo(string strName)
        {
            // An empty keyword returns all keywords, sorted.
            if (strName == "")
                return LayUtilDA.GetDSSQL("SELECT * FROM emailkeywords ORDER BY sys_keyword");

            // The single-keyword branch has no ORDER BY, since it filters on one keyword value.
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM emailkeywords WHERE sys_keyword=@sys_keyword";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_keyword";
            param.Direction = ParameterDirection.Input;
            param.Value = strName;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// Returns a user name rather than a data set. The SQL makes the whole choice, and the C#
        /// part only reads sys_username from the first row.
        /// </summary>
        public static string GetReqTypeSuggestedUserSiteRes(string strReqType, string strSiteId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Picks the least-loaded analyst for a request type at a given site. The candidate
            // must have auto-assign on, must not be disabled, and must have no unavailability of
            // status type 1 covering the current time. Load is the count of assigned requests
            // whose status has sys_suspend other than 2, sorted ascending. Unlike the load-only
            // pickers, this one does not require sys_assign = 1.
            sqlCmd.CommandText = "SELECT userrequesttype.sys_requesttype_id, analsite.sys_siteid, [user].sys_username, [user].sys_assign, [user].sys_autoassign, (SELECT Count(sys_request_id) FROM request WHERE sys_assignedto = [user].sys_username AND (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))) AS CountOfsys_request_id FROM (([user] LEFT JOIN request ON [user].sys_username = request.sys_assignedto) RIGHT JOIN userrequesttype ON [user].sys_username = userrequesttype.sys_username) LEFT JOIN analsite ON [user].sys_username = analsite.sys_username GROUP BY userrequesttype.sys_requesttype_id, analsite.sys_siteid, [user].sys_username, [user].sys_assign, [user].sys_autoassign, [user].sys_disabled HAVING (userrequesttype.sys_requesttype_id =@strReqType AND analsite.sys_siteid =@strSiteId AND [user].sys_autoassign = 1 AND [user].sys_disabled = 0) AND (SELECT count(sys_userunavail_id) FROM userunavail WHERE userunavail.sys_username=[user].sys_username AND [userunavail].sys_status_id IN (SELECT sys_status_id FROM [userunavailstatus] WHERE sys_status_type=1) AND (GETDATE() BETWEEN sys_userunavail_startdatetime AND sys_userunavail_enddatetime)) = 0 ORDER BY (SELECT Count(sys_request_id) FROM request WHERE sys_assignedto = [user].sys_username AND (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)))";
            sqlCmd.CommandType = CommandType.Text;

            // Both filters are exact. There is no fallback to other sites or to other types when
            // nobody matches; the empty string return is the only signal of that.
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqType";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqType;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strSiteId";
            param.Direction = ParameterDirection.Input;
            param.Value = strSiteId;
            sqlCmd.Parameters.Add(param);

            // The ORDER BY sorts on the same subquery as CountOfsys_request_id. For example,
            // candidates holding 3, 0 and 1 counted requests come back in the order 0, 1, 3, and
            // the analyst with 0 is returned.
            DataSet ds = LayUtilDA.GetDSCMD(sqlCmd);

            // An empty string means no analyst qualified. The first row is the lowest load; ties
            // fall in the order the server returns them.
            string strUser = "";
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                strUser = ds.Tables[0].Rows[0]["sys_username"].ToString();

            return strUser;
        }

        /// <summary>
        /// Requests whose status has sys_suspend = 2 are not part of the load. An analyst holding
        /// many such requests can therefore still come first.
        /// </summary>
        public static string GetReqTypeSuggestedUser(string strReqType)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Same choice as the site-restricted picker, without the site filter. Only analysts
            // linked to the request type through userrequesttype are candidates.
            sqlCmd.CommandText = "SELECT userrequesttype.sys_requesttype_id, [user].sys_username, [user].sys_assign, [user].sys_autoassign, (SELECT Count(sys_request_id) FROM request WHERE sys_assignedto = [user].sys_username AND (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))) AS CountOfsys_request_id FROM ([user] LEFT JOIN request ON [user].sys_username = request.sys_assignedto) RIGHT JOIN userrequesttype ON [user].sys_username = userrequesttype.sys_username GROUP BY userrequesttype.sys_requesttype_id, [user].sys_username, [user].sys_assign, [user].sys_autoassign, [user].sys_disabled HAVING (userrequesttype.sys_requesttype_id =@strReqType AND [user].sys_autoassign = 1 AND [user].sys_disabled = 0) AND (SELECT count(sys_userunavail_id) FROM userunavail WHERE userunavail.sys_username = [user].sys_username AND [userunavail].sys_status_id IN (SELECT sys_status_id FROM [userunavailstatus] WHERE sys_status_type=1) AND (GETDATE() BETWEEN sys_userunavail_startdatetime AND sys_userunavail_enddatetime)) = 0 ORDER BY (SELECT Count(sys_request_id) FROM request WHERE sys_assignedto = [user].sys_username AND (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)))";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqType";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqType;
            sqlCmd.Parameters.Add(param);

            // An empty string comes back both when no analyst qualifies and when no data set is
            // returned.
            DataSet ds = LayUtilDA.GetDSCMD(sqlCmd);

            string strUser = "";
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                strUser = ds.Tables[0].Rows[0]["sys_username"].ToString();

            return strUser;
        }

        /// <summary>
        /// The inner join to analsite limits candidates to analysts with at least one site link.
        /// The HAVING test then keeps only the row for strSiteId, so an analyst linked to several
        /// sites is judged once per site, and only the matching site's row survives.
        /// </summary>
        public static string GetLoadSuggestedUserSiteRes(string strSiteId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Least-loaded analyst at a site, with no request-type condition. It requires
            // sys_assign = 1 and sys_autoassign = 1, not disabled, and not in an active type-1
            // unavailability.
            sqlCmd.CommandText = "SELECT [user].sys_username, [user].sys_assign, [user].sys_autoassign, analsite.sys_siteid, (SELECT Count(sys_request_id) FROM request WHERE sys_assignedto = [user].sys_username AND (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))) AS CountOfsys_request_id FROM ([user] LEFT JOIN request ON [user].sys_username = request.sys_assignedto) INNER JOIN analsite ON [user].sys_username = analsite.sys_username GROUP BY [user].sys_username, [user].sys_assign, [user].sys_autoassign, analsite.sys_siteid, [user].sys_disabled HAVING ([user].sys_assign = 1 AND [user].sys_autoassign = 1 AND [user].sys_disabled = 0 AND analsite.sys_siteid = @strSiteId) AND (SELECT count(sys_userunavail_id) FROM userunavail WHERE userunavail.sys_username = [user].sys_username AND [userunavail].sys_status_id IN (SELECT sys_status_id FROM [userunavailstatus] WHERE sys_status_type=1) AND (GETDATE() BETWEEN sys_userunavail_startdatetime AND sys_userunavail_enddatetime)) = 0 ORDER BY (SELECT Count(sys_request_id) FROM request WHERE sys_assignedto = [user].sys_username AND (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)));";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strSiteId";
            param.Direction = ParameterDirection.Input;
            param.Value = strSiteId;
            sqlCmd.Parameters.Add(param);

            // The first row is the lowest load. Ties fall in whatever order the server returns
            // them.
            DataSet ds = LayUtilDA.GetDSCMD(sqlCmd);

            string strUser = "";
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                strUser = ds.Tables[0].Rows[0]["sys_username"].ToString();

            return strUser;
        }

        /// <summary>
        /// There is no analsite join here, so analysts without any site link are candidates too.
        /// There is also no request-type link, unlike GetReqTypeSuggestedUser.
        /// </summary>
        public static string GetLoadSuggestedUser()
        {
            // Least-loaded analyst across all sites, with the same conditions as the site version.
            DataSet ds = LayUtilDA.GetDSSQL("SELECT [user].sys_username, [user].sys_assign, [user].sys_autoassign, (SELECT Count(sys_request_id) FROM request WHERE sys_assignedto = [user].sys_username AND (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))) AS CountOfsys_request_id FROM [user] LEFT JOIN request ON [user].sys_username = request.sys_assignedto GROUP BY [user].sys_username, [user].sys_assign, [user].sys_autoassign, [user].sys_disabled HAVING ([user].sys_assign = 1 AND [user].sys_autoassign = 1 AND [user].sys_disabled = 0) AND (SELECT count(sys_userunavail_id) FROM userunavail WHERE userunavail.sys_username = [user].sys_username AND [userunavail].sys_status_id IN (SELECT sys_status_id FROM [userunavailstatus] WHERE sys_status_type=1) AND (GETDATE() BETWEEN sys_userunavail_startdatetime AND sys_userunavail_enddatetime)) = 0 ORDER BY (SELECT Count(sys_request_id) FROM request WHERE sys_assignedto = [user].sys_username AND (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)));");

            // Because of the null and empty checks, a missing data set and an empty one both give
            // the empty string.
            string strUser = "";
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                strUser = ds.Tables[0].Rows[0]["sys_username"].ToString();

            return strUser;
        }

        /// <summary>
        /// Group with the fewest requests among the groups linked to the request type. This count
        /// includes requests in every status, unlike the analyst pickers, which leave out statuses
        /// with sys_suspend = 2.
        /// </summary>
        public static string GetReqTypeSuggestedGrp(string strReqType)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // The right join keeps every group linked to the type through requesttypeanalgroup.
            // The left join to request gives a linked group with no requests a count of 0, so it
            // sorts first. For example, linked groups holding 5, 0 and 2 requests give the one
            // with 0. No availability or auto-assign test applies to groups.
            sqlCmd.CommandText = "SELECT requesttypeanalgroup.sys_requesttype_id, analgroup.sys_analgroup, COUNT(request.sys_request_id) FROM (analgroup LEFT JOIN request ON analgroup.sys_analgroup = request.sys_assignedtoanalgroup) RIGHT JOIN requesttypeanalgroup ON analgroup.sys_analgroup = requesttypeanalgroup.sys_analgroup GROUP BY requesttypeanalgroup.sys_requesttype_id, analgroup.sys_analgroup HAVING (((requesttypeanalgroup.sys_requesttype_id)=@strReqType)) ORDER BY COUNT(request.sys_request_id)";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqType";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqType;
            sqlCmd.Parameters.Add(param);

            // Only sys_analgroup is read from row 0. An empty string means the type has no linked
            // group.
            DataSet ds = LayUtilDA.GetDSCMD(sqlCmd);

            string strGrp = "";
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                strGrp = ds.Tables[0].Rows[0]["sys_analgroup"].ToString();

            return strGrp;
        }

        /// <summary>
        /// Returns the site's overflow notification group, or "" when the site has no row.
        /// </summary>
        public static string GetReqNotifyGrpBySite(string strSiteID)
        {
            // Looks up the site by exact id. The result is the raw column value as text.
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT sys_requestsovernotifygroup FROM [site] WHERE sys_siteid=@strSiteID";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strSiteID";
            param.Direction = ParameterDirection.Input;
            param.Value = strSiteID;
            sqlCmd.Parameters.Add(param);

            // A NULL sys_requestsovernotifygroup also gives "", because DBNull converts to an
            // empty string.
            DataSet ds = LayUtilDA.GetDSCMD(sqlCmd);

            string strGrp = "";
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                strGrp = ds.Tables[0].Rows[0]["sys_requestsovernotifygroup"].ToString();

            return strGrp;
        }

        /// <summary>
        /// Unlike GetReqTypeSuggestedGrp, every group in analgroup is a candidate, with no link to
        /// a request type required.
        /// </summary>
        public static string GetLoadSuggestedGrp()
        {
            // Group with the fewest requests of any status. Groups with none still appear with a
            // count of 0, through the left join.
            DataSet ds = LayUtilDA.GetDSSQL("SELECT analgroup.sys_analgroup, Count(request.sys_request_id) AS CountOfsys_request_id FROM analgroup LEFT JOIN request ON analgroup.sys_analgroup = request.sys_assignedtoanalgroup GROUP BY analgroup.sys_analgroup ORDER BY Count(request.sys_request_id)");

            // Groups with equal counts are ordered by the server, as with the analyst pickers.
            string strGrp = "";
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                strGrp = ds.Tables[0].Rows[0]["sys_analgroup"].ToString();

            return strGrp;
        }

        /// <summary>
        /// CheckExistPri relies on this method and screens out the empty id first, so the list-all
        /// branch is never taken as proof that one priority exists.
        /// </summary>
        public static DataSet GetPriorityInfo(string strPriority)
        {
            // An empty priority returns all of them, sorted by service level and then by id.
            if (strPriority == "")
                return LayUtilDA.GetDSSQL("SELECT * FROM priority ORDER BY sys_prioritysla, sys_priority_id");

            // A non-empty id returns only rows with that exact sys_priority_id.
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM priority WHERE sys_priority_id=@sys_priority_id";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_priority_id";
            param.Direction = ParameterDirection.Input;
            param.Value = strPriority;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// Takes the part before the first "/": "A/B" gives "A". An id without "/" has no company
        /// part and gives "". A null argument throws.
        /// </summary>
        public static string GetComNameFrmSiteId(object objSiteId)
        {
            // ToString is called on the object, so a DBNull argument gives "", which has no slash
            // and so also returns "".
            string strSiteId = objSiteId.ToString();
            // IndexOf finds the first slash only. For example, "A/B/C" gives "A".
            if (strSiteId.IndexOf(@"/") == -1)
                return "";
            else
                return strSiteId.Substring(0, strSiteId.IndexOf(@"/"));
        }

        /// <summary>
        /// Takes the part after the first "/": "A/B" gives "B". An id without "/" is returned
        /// whole.
        /// </summary>
        public static string GetSiteNameFrmSiteId(object objSiteId)
        {
            // Everything after the first slash is kept. For example, "A/B/C" gives "B/C", and a
            // trailing slash as in "A/" gives "".
            string sId = objSiteId.ToString();

            // With no slash the whole id is treated as the site name, so plain ids pass through
            // unchanged.
            if (sId.IndexOf(@"/") == -1)
                return sId;
            else
                return sId.Substring(sId.IndexOf(@"/") + 1);
        }

        /// <summary>
        /// An empty id returns null rather than an empty data set. Because the filter is an
        /// equality, every returned row has the same id, and the ORDER BY does not change which
        /// rows match.
        /// </summary>
        public static DataSet GetSitesById(string strSiteId)
        {
            if (strSiteId == "")
                return null;

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM site WHERE [sys_siteid]=@sys_siteid ORDER BY sys_siteid";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_siteid";
            param.Direction = ParameterDirection.Input;
            param.Value = strSiteId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// An empty company id returns null at once. Any other id is matched exactly against
        /// sys_company_id.
        /// </summary>
        public static DataSet GetCompanyInfo(string strComId)
        {
            if (strComId == "")
                return null;

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM [company] WHERE [sys_company_id]=@strComId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strComId";
            param.Direction = ParameterDirection.Input;
            param.Value = strComId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// Reads ConfigXML\config_hours.xml under the data folder beside the executable. Load
        /// throws if the file is missing or malformed; nothing here catches it.
        /// </summary>
        public static XmlDocument LoadGlobalHoursXML()
        {
            // BaseDirectory is the folder the process loaded from, so the data folder is resolved
            // next to the program rather than against the current working directory.
            string strBaseDir = System.AppDomain.CurrentDomain.BaseDirectory;
            // Adds the trailing separator so the path join below stays valid whatever form
            // BaseDirectory has.
            if (!strBaseDir.EndsWith(@"\"))
                strBaseDir += @"\";

            //Load global settings
            string xmlFile = strBaseDir + DataCommon.DataFolder + "\\ConfigXML\\config_hours.xml";

            XmlDocument xmlDom = new XmlDocument();
            // GetFullPath turns the joined string into one absolute path and resolves any relative
            // parts inside DataCommon.DataFolder before Load opens the file.
            xmlDom.Load(System.IO.Path.GetFullPath(xmlFile));

            return xmlDom;
        }

        /// <summary>
        /// Moves a start time forward by a service-level span, skipping time that falls inside
        /// suspension periods, and returns the end time as a string. It returns "" when strFrom
        /// cannot be parsed, or when the end lands inside the last suspension in the list and that
        /// suspension has no end. The list is expected in ascending start order, as GetSuspension
        /// and GetProblemSuspension return it.
        /// </summary>
        public static string GetDurationTime(string strFrom, TimeSpan ts, List<SusPeriod> list) 
        {
            // dtFrom is parsed in the current culture, so strFrom must be written in a form that
            // culture reads.
            DateTime dtFrom;
            try
            {
                // A parse failure is reported as "" rather than thrown, so callers must treat ""
                // as "no deadline could be worked out".
                dtFrom = DateTime.Parse(strFrom);
            }
            catch
            {
                return "";
            }
            DateTime dtTmp = dtFrom;//dtTmp used for compare with suspension period
            DateTime dtRes = dtFrom;//result
            // Each pass pushes the end out by the span still owed and measures how many working
            // minutes that stretch really held. Suspended minutes are not counted, so the loop
            // repeats until the owed span is used up. With no suspensions the first pass uses the
            // whole span and ends the loop: from 09:00 with 60 minutes gives 10:00.
            while (ts.TotalMinutes >= 1)
            {
                // Example with a suspension from 09:30 to 09:50, starting at 09:00 with 60
                // minutes. Pass one goes to 10:00 and counts 40 working minutes, leaving 20. Pass
                // two goes from 10:00 to 10:20 and counts all 20, so the loop ends with 10:20.
                dtRes = dtTmp + ts;//SLA end

                // The (int) cast drops any seconds in each pass, so spans are settled in whole
                // minutes only. A remainder of less than a minute, which such a pass can never
                // count, ends the loop instead of repeating it.
                TimeSpan tsTmp = new TimeSpan(0, (int)GetReqDuration(dtTmp, dtRes, list), 0);
                // ts can go to zero or below. Either value fails the loop test, so the last dtRes
                // stands as the result.
                ts -= tsTmp;

                // The next pass starts where this one ended. If a pass lies wholly inside a closed
                // suspension it counts 0, and the loop steps forward by the full owed span again
                // until it passes that suspension's end.
                dtTmp = dtRes;

                // If the end falls in an open-ended final suspension, no amount of extension can
                // finish the span, so the method gives up with "" instead of looping.
                if (DTInLastNull(dtRes, list))	//SLA ends in the last suspension period which is not closed(no end datetime)
                    return "";
            }
            // The result may sit on the edge of a suspension, or inside the last one that has an
            // end.
            return dtRes.ToString();//SLA end will be the point inside last calc-able sus or on the edge of sus
        }

        /// <summary>
        /// Returns the first suspension in list order whose span holds dt, counting both edges. A
        /// suspension with no end holds every time from its start onward. Returns null when none
        /// holds dt.
        /// </summary>
        private static SusPeriod DateInSuspension(DateTime dt, List<SusPeriod> list)
        {
            // The list is walked from the front, so with overlapping suspensions the one listed
            // first wins, which in a start-sorted list is the earliest start.
            for (int i = 0; i < list.Count; i++)
            {
                SusPeriod sp = list.ElementAt(i);

                if (DateTime.Compare(sp.dtStart, dt) <= 0)
                    if (sp.bEndNull || DateTime.Compare(dt, sp.dtEnd) <= 0)
                        return sp;
            }
            return null;
        }

        /// <summary>
        /// True only when the suspension overlaps the open interval (dtBegin, dtEnd). A suspension
        /// that just touches either edge does not count.
        /// </summary>
        private static bool SusWithin(DateTime dtBegin, DateTime dtEnd, SusPeriod sp)
        {
            // Both comparisons are strict. For example, a suspension from 10:00 to 11:00 tested
            // against 09:00 to 10:00 gives false, because 10:00 is not before 10:00.
            if (DateTime.Compare(sp.dtStart, dtEnd) < 0 && DateTime.Compare(sp.dtEnd, dtBegin) > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Only the last entry is checked. This relies on the list being sorted by start, so that
        /// an open-ended suspension can only be last.
        /// </summary>
        private static bool DTInLastNull(DateTime dt, List<SusPeriod> list)
        {
            // An empty list can hold no open suspension, so false comes back without reading any
            // element.
            if (list.Count > 0)
            {
                SusPeriod sp = list.ElementAt(list.Count - 1);
                // Example: a last entry with no end that starts at 14:00 gives true for 14:00 or
                // any later time, and false for 13:59.
                if (sp.bEndNull && DateTime.Compare(sp.dtStart, dt) <= 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Minutes between dtFrom and dtEnd, less the time covered by suspensions. Each suspension
        /// that overlaps is added in full, then trimmed where it sticks out before dtFrom or after
        /// dtEnd. For example, 09:00 to 12:00 with a suspension from 10:00 to 11:00 gives 180 - 60
        /// = 120. Starting at 10:30 inside that suspension and ending at 12:00 gives 90 - (60 - 30)
        /// = 60.
        /// </summary>
        public static double GetReqDuration(DateTime dtFrom, DateTime dtEnd, List<SusPeriod> list)
        {
            // The wall-clock minutes come from the string form of dtFrom, so they go through a
            // format-and-parse round trip in the current culture.
            double dblMin = GetReqDuration24Min(dtFrom.ToString(), dtEnd);

            // With no suspensions the wall-clock minutes are returned unchanged.
            if (list == null || list.Count == 0) return dblMin;

            // The (int) cast drops fractional minutes before the suspended time is taken away.
            TimeSpan ts24 = new TimeSpan(0, (int)dblMin, 0);
            TimeSpan tsSus = new TimeSpan();
            // Every overlapping suspension adds its full length first. Two suspensions of 30 and
            // 20 minutes inside the window bring tsSus to 50 before the edge trims.
            for (int i = 0; i < list.Count; i++)
            {
                SusPeriod sp = list.ElementAt(i);
                if (SusWithin(dtFrom, dtEnd, sp))
                    tsSus += sp.dtEnd.Subtract(sp.dtStart);
            }

            // If the start lies inside a suspension, the part of that suspension before the start
            // was counted above and is taken back out here.
            SusPeriod spTmp = DateInSuspension(dtFrom, list);
            // Only the first suspension that holds dtFrom is trimmed. If two listed suspensions
            // both hold dtFrom, the second keeps its full length.
            if (spTmp != null)
                tsSus -= dtFrom.Subtract(spTmp.dtStart);

            // Likewise, the part of a suspension that runs past dtEnd is taken back out.
            spTmp = DateInSuspension(dtEnd, list);
            if (spTmp != null)
                tsSus -= spTmp.dtEnd.Subtract(dtEnd);

            // ts24 holds whole minutes while tsSus can hold seconds, so the result can be
            // fractional when suspension edges fall between minutes.
            dblMin = (ts24 - tsSus).TotalMinutes;

            return dblMin;
        }

        /// <summary>
        /// String-start variant. Returns 0 if strFrom cannot be parsed. Unlike the DateTime
        /// overload, it adds every suspension that starts before dtEnd, in list order, without
        /// testing overlap with the start. So the list must be sorted by start and should hold only
        /// suspensions that reach past the start.
        /// </summary>
        public static double GetReqDuration(string strFrom, DateTime dtEnd, List<SusPeriod> list)
        {
            // A parse failure returns 0 without calling GetReqDuration24Min, which would also give
            // 0 for that input.
            DateTime dtFrom;
            try
            {
                dtFrom = DateTime.Parse(strFrom);
            }
            catch
            {
                return 0;
            }

            double dblMin = GetReqDuration24Min(strFrom, dtEnd);

            if (list == null || list.Count == 0) return dblMin;

            TimeSpan ts24 = new TimeSpan(0, (int)dblMin, 0);
            TimeSpan tsSus = new TimeSpan();

            int iLastSus = -1;
            // The loop relies on start order. A suspension that began long before strFrom and
            // ended before it is still added here, and only the first entry is corrected below.
            for (int i = 0; i < list.Count; i++)
            {
                SusPeriod sp = list.ElementAt(i);
                // Stops at the first suspension that begins at or after dtEnd. With an ascending
                // list, none after it can count either.
                if (DateTime.Compare(sp.dtStart, dtEnd) >= 0)
                    break;
                // dtEnd - dtStart is used as it stands, so each entry's dtEnd must hold a real end
                // time for this sum to mean anything.
                tsSus += sp.dtEnd.Subtract(sp.dtStart);
                iLastSus = i;
            }
            // Only the first suspension is trimmed back to dtFrom, or taken off up to its end when
            // it ended before dtFrom. Any others that end before dtFrom stay fully counted.
            SusPeriod spTmp = list.ElementAt(0);
            // Example: from 09:00 to 12:00 with suspensions from 08:00 to 09:30 and from 10:00 to
            // 11:00. The loop adds 90 + 60 = 150. The first entry started before 09:00, so 09:00 -
            // 08:00 = 60 comes off, leaving 90. The last entry ends before 12:00, so nothing more
            // is trimmed. 180 - 90 = 90 working minutes.
            if (DateTime.Compare(spTmp.dtStart, dtFrom) < 0)
                tsSus -= (DateTime.Compare(spTmp.dtEnd, dtFrom) < 0 ? spTmp.dtEnd : dtFrom).Subtract(spTmp.dtStart);

            // iLastSus stays -1 when every suspension starts at or after dtEnd, and then there is
            // nothing to trim at the end.
            if (iLastSus != -1)
            {
                spTmp = list.ElementAt(iLastSus);
                // Trims the last counted suspension where it runs past dtEnd.
                if (DateTime.Compare(spTmp.dtEnd, dtEnd) > 0)
                    tsSus -= spTmp.dtEnd.Subtract(dtEnd);
            }

            dblMin = (ts24 - tsSus).TotalMinutes;

            // The result is whole wall-clock minutes less suspended time, and it can be fractional
            // when suspension edges carry seconds.
            return dblMin;
        }

        /// <summary>
        /// Plain wall-clock minutes from strFrom to dtEnd, ignoring suspensions. The result is
        /// negative when dtEnd is earlier. An empty or unparseable start gives 0.
        /// </summary>
        public static double GetReqDuration24Min(string strFrom, DateTime dtEnd)
        {
            // The empty-string test returns before any parse is tried. Other unreadable text
            // reaches the catch instead.
            if (strFrom == "")
                return 0;

            try
            {
                DateTime dtFrom = DateTime.Parse(strFrom);
                TimeSpan ts = dtEnd.Subtract(dtFrom);

                // Seconds are kept here. For example, 09:00:00 to 09:01:30 gives 1.5. It is the
                // callers that cut to whole minutes.
                return ts.TotalMinutes;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// When the table is empty, MAX gives a single row holding NULL, so this returns "". The
        /// "1" fallback is only reached when no data set comes back at all.
        /// </summary>
        public static string GetMaxReqId()
        {
            // The value is the current maximum, not the maximum plus one. It is returned as text
            // exactly as ToString renders the column.
            DataSet ds = LayUtilDA.GetDSSQL("SELECT max(sys_request_id) AS newid FROM request");

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0][0].ToString();

            return "1";
        }

        /// <summary>
        /// Returns the suspensions that apply to a request. These are ones tied to the request, its
        /// site or its company, plus global ones with none of the three set. Each must overlap the
        /// window: it has no end or ends after dtBegin, and it begins before dtEnd. Rows come back
        /// sorted by begin, which the duration methods depend on.
        /// </summary>
        public static DataSet GetSuspension(string strReqId, string strSiteId, string strCompanyId, DateTime dtBegin, DateTime dtEnd)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // A suspension that ends exactly at dtBegin, or starts exactly at dtEnd, is left out,
            // because both window tests are strict.
            sqlCmd.CommandText = "SELECT * FROM suspend WHERE ((sys_request_id=@strReqId) OR (sys_siteid=@strSiteId) OR (sys_company_id=@strCompanyId) OR (sys_request_id is NULL AND sys_siteid is NULL AND sys_company_id is NULL)) AND ( (sys_suspend_end IS NULL OR sys_suspend_end > @strBegin) AND (sys_suspend_begin < @dtEnd)) ORDER BY sys_suspend_begin";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            // A non-numeric request id becomes -1, so it matches no request while the site,
            // company and global rules still apply.
            if (LayUtilDA.IsNumeric(strReqId))
                param.Value = strReqId;
            else
                param.Value = -1;

            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strSiteId";
            param.Direction = ParameterDirection.Input;
            // A null site id is sent as DBNull. Equality against NULL never matches, so only the
            // request, company and global rules remain.
            param.Value = (object)strSiteId ?? DBNull.Value;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strCompanyId";
            param.Direction = ParameterDirection.Input;
            param.Value = strCompanyId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strBegin";
            param.Direction = ParameterDirection.Input;
            // Both window bounds are bound as DateTime values, so no text date format is involved
            // in the comparison.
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
        /// True only when the request's status has sys_suspend equal to "1". A missing request or a
        /// status without a match gives false.
        /// </summary>
        public static bool ReqInSus(string strReqId)
        {
            // Only the value 1 counts. Statuses with sys_suspend = 2, which the load and
            // escalation queries leave out, give false here.
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT request.sys_request_id, request.sys_requestdate, status.sys_status, status.sys_suspend FROM request LEFT JOIN status ON request.sys_requeststatus = status.sys_status_ID WHERE sys_request_id=@strReqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            // Only the first row's status is read. A request id matching several rows would be
            // judged by whichever the server returns first.
            DataSet ds = LayUtilDA.GetDSCMD(sqlCmd);

            if(ds != null && ds.Tables.Count>0 && ds.Tables[0].Rows.Count >0)
                if (ds.Tables[0].Rows[0]["sys_suspend"].ToString() == "1")
                    return true;

            return false;
        }
        
        /// <summary>
        /// Opens a suspension row with no end. An empty strBegin means now; any other value must
        /// parse, or DateTime.Parse throws.
        /// </summary>
        public static bool ReqInsertSus(string strReqId, string strBegin)
        {
            // sys_suspend_end is not written, so the row stays open. GetSuspension then matches it
            // for every window that ends after its begin, and if it sorts last, GetDurationTime
            // can return "" for deadlines that fall after its start.
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "INSERT INTO [suspend] (sys_request_id, sys_suspend_begin) VALUES (@strReqId,@strBegin)";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            // DateTime.Now is the local clock of this process, not the database server's clock
            // that the GETDATE sweeps compare against.
            param.ParameterName = "@strBegin";
            param.Direction = ParameterDirection.Input;

            //Insert a suspension record
            if (strBegin == "")
                param.Value = DateTime.Now;
            else
                param.Value = DateTime.Parse(strBegin);

            sqlCmd.Parameters.Add(param);

            // The insert's outcome is reported through the bool from LayUtilDA.RunSqlCmd.
            return LayUtilDA.RunSqlCmd(sqlCmd);
        }
        
        /// <summary>
        /// Clears the resolve and all three escalation deadlines, so the missed-deadline queries no
        /// longer pick this request until they are set again.
        /// </summary>
        public static bool UpdReqEsc(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // The emailed and assigned flags are left as they are. The deadlines alone are
            // cleared.
            sqlCmd.CommandText = "UPDATE [request] SET sys_resolve = NULL, sys_escalate1 = NULL, sys_escalate2 = NULL, sys_escalate3 = NULL WHERE sys_request_id=@strReqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Writes one audit row per changed field, with old and new values given as strings.
        /// </summary>
        public static bool InsReqAudit(string strReqId, DateTime dt, string strUser, string strSummary, string strField, string strFrm, string strTo)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "INSERT INTO auditrequest (sys_request_id, sys_Timestamp, sys_user, sys_changesummary, sys_changedfield, sys_changedfrom, sys_changedto) VALUES (@strReqId, @dt,@strUser,@strSummary,@strField,@strFrm,@strTo)";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@dt";
            param.Direction = ParameterDirection.Input;
            // The timestamp comes from the caller rather than from GETDATE, so several rows
            // written for one change can carry the same time.
            param.Value = dt;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strUser;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strSummary";
            param.Direction = ParameterDirection.Input;
            param.Value = strSummary;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strField";
            param.Direction = ParameterDirection.Input;
            param.Value = strField;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strFrm";
            param.Direction = ParameterDirection.Input;
            param.Value = strFrm;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strTo";
            param.Direction = ParameterDirection.Input;
            param.Value = strTo;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }
        
        public static DataSet GetEUserInfo(string strName)
        {
            // Unlike the email lookups, an empty name is not screened out here and is sent to the
            // query as it is.
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM [euser] WHERE [sys_eusername]=@sys_eusername";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_eusername";
            param.Direction = ParameterDirection.Input;
            param.Value = strName;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// Empty names return null. CheckExistUser turns that null into false.
        /// </summary>
        public static DataSet GetUserInfo(string strName)
        {
            if (strName == "")
                return null;

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM [user] WHERE [sys_username]=@sys_username";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_username";
            param.Direction = ParameterDirection.Input;
            param.Value = strName;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// sys_blockgroupemail must be exactly 0, so a NULL there fails the test and leaves the
        /// member out. A NULL sys_disabled, by contrast, counts as enabled.
        /// </summary>
        public static DataSet GetReqGrpEMail(string strGrpId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Members of a group who have not blocked group mail and are not disabled. The Absence
            // column is above 0 when the member has a type-1 unavailability covering the current
            // time; rows are not filtered on it.
            sqlCmd.CommandText = "SELECT [user].sys_username, [user].sys_email, (SELECT count(sys_userunavail_id) FROM userunavail WHERE userunavail.sys_username = [user].sys_username AND [userunavail].sys_status_id IN (SELECT sys_status_id FROM [userunavailstatus] WHERE sys_status_type=1) AND (getdate() BETWEEN sys_userunavail_startdatetime AND sys_userunavail_enddatetime)) AS [Absence] FROM [user] INNER JOIN (analgroup INNER JOIN useranalgroup ON analgroup.sys_analgroup = useranalgroup.sys_analgroup) ON [user].sys_username = useranalgroup.sys_username WHERE sys_blockgroupemail = 0 AND ([user].sys_disabled IS NULL OR [user].sys_disabled <> 1) AND useranalgroup.sys_analgroup=@strGrpId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strGrpId";
            param.Direction = ParameterDirection.Input;

            // An empty group id becomes NULL, and an equality test against NULL matches no rows,
            // so the result is empty.
            if (strGrpId != "")
                param.Value = strGrpId;
            else
                param.Value = System.DBNull.Value;

            // The returned rows carry name, email and Absence. Choosing whether absent members
            // still get mail is not done in this query.
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        public static DataSet GetReqById(string strReqId)
        {
            // Non-numeric ids return null without reaching the database. Callers must check for
            // null as well as for empty tables.
            if (!LayUtilDA.IsNumeric(strReqId))
                return null;

            SqlCommand sqlCmd = new SqlCommand();
            // IsNumeric has already passed, so the id reaches the query as text that the server
            // converts for the comparison.
            sqlCmd.CommandText = "SELECT * FROM [request] WHERE sys_request_id=@strReqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// Same guard as GetReqById. The left join keeps the request when no end user matches, and
        /// the euser columns are then null.
        /// </summary>
        public static DataSet GetReqByIdWithEUser(string strReqId)
        {
            if (!LayUtilDA.IsNumeric(strReqId))
                return null;

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM [request] LEFT JOIN [euser] on [request].sys_eusername=[euser].sys_eusername WHERE sys_request_id=@strReqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// Same guard again. The assignee's user row is joined through sys_assignedto, so a request
        /// held only by a group comes back with null user columns.
        /// </summary>
        public static DataSet GetReqByIdWithUser(string strReqId)
        {
            if (!LayUtilDA.IsNumeric(strReqId))
                return null;

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM [request] LEFT JOIN [user] on [request].sys_assignedto=[user].sys_username WHERE sys_request_id=@strReqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// Same pattern as GetMaxReqId: "" on an empty table, "1" only when no data set comes back.
        /// </summary>
        public static string GetMaxCommentId()
        {
            // Reads the largest comment id only. Nothing is inserted or reserved.
            DataSet ds = LayUtilDA.GetDSSQL("SELECT max(sys_comment_id) AS newid FROM comments");

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0][0].ToString();

            return "1";
        }

        //Mail
        public static SqlCommand GetReqMailCmd(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // The request columns come first. Fixed aliases sys_user_* and sys_euser_* keep the
            // assigned analyst's and end user's names and emails apart before [user].* and
            // [euser].* repeat overlapping column names.
            sqlCmd.CommandText = "SELECT request.*,[user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email ,euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [user].*, [euser].* FROM [request] left join [user] on request.sys_assignedto=[user].sys_username left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            // The command is returned unexecuted and has no connection set, so whoever runs it
            // must supply one.
            return sqlCmd;
        }

        public static SqlCommand GetReqCommentsMailCmd(string strCommentId)
        {
            SqlCommand sqlCmd = new SqlCommand();

            // The right join keeps the comment row even when its request is missing; the request
            // columns are then null.
            sqlCmd.CommandText = "SELECT request.*,[comments].*, [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email ,euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [user].*, [euser].* FROM [request] RIGHT JOIN [comments] ON [request].sys_request_id = [comments].sys_request_id left join [user] on request.sys_assignedto=[user].sys_username left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE [comments].sys_comment_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strCommentId;
            sqlCmd.Parameters.Add(param);

            // As with the request mail command, the caller must attach a connection before running
            // it.
            return sqlCmd;
        }

        /// <summary>
        /// Retrieves the commenting analyst's email for automatic analyst comments
        /// </summary>
        /// <param name="strCommentId"></param>
        /// <returns></returns>
        public static SqlCommand GetReqCommentsMailCmdAnylest(string strCommentId)
        {
            SqlCommand sqlCmd = new SqlCommand();

            // Joins [user] on the comment's author instead of the request's assignee, so the
            // sys_user_* fields describe whoever wrote the comment.
            sqlCmd.CommandText = "SELECT request.*,[comments].*, [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email ,euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [user].*, [euser].* FROM [request] RIGHT JOIN [comments] ON [request].sys_request_id = [comments].sys_request_id left join [user] on [comments].sys_comment_user=[user].sys_username left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE [comments].sys_comment_id=@strId";
            // Only the analyst side changes from GetReqCommentsMailCmd. The end-user fields still
            // follow the request.
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strCommentId;
            sqlCmd.Parameters.Add(param);

            return sqlCmd;
        }


        public static SqlCommand GetReqActionMailCmd(string strActionId)
        {
            SqlCommand sqlCmd = new SqlCommand();

            // The analyst fields come from the task's own user, not the request's assignee.
            sqlCmd.CommandText = "SELECT request.*,[action].*, [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email ,euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [user].*, [euser].* FROM [request] RIGHT JOIN [action] ON [request].sys_request_id = [action].sys_request_id left join [user] on [action].sys_username=[user].sys_username left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE [action].sys_action_id=@strId";
            // The right join keeps the task row when it has no request, just as the comment
            // commands keep orphan comments.
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strActionId;
            sqlCmd.Parameters.Add(param);

            return sqlCmd;
        }

        public static SqlCommand GetReqCallbackMailCmd(string strCallbackId)
        {
            SqlCommand sqlCmd = new SqlCommand();

            // The analyst fields come from the callback's user.
            sqlCmd.CommandText = "SELECT request.*,[callback].*, [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email ,euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [user].*, [euser].* FROM [request] RIGHT JOIN [callback] ON [request].sys_request_id = [callback].sys_request_id left join [user] on callback.sys_username=[user].sys_username left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE [callback].sys_callback_id=@strId";
            // A callback with no request still returns one row, with the request and end-user
            // columns null.
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strCallbackId;
            sqlCmd.Parameters.Add(param);

            return sqlCmd;
        }

        public static SqlCommand GetReqSurveyMailCmd(string strSurveyId)
        {
            SqlCommand sqlCmd = new SqlCommand();

            // The analyst fields come from the request's assignee.
            sqlCmd.CommandText = "SELECT request.*,[survey].*, [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email ,euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [user].*, [euser].* FROM [request] RIGHT JOIN [survey] ON [request].sys_request_id = [survey].sys_request_id left join [user] on request.sys_assignedto=[user].sys_username left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE [survey].sys_survey_id=@strId";
            // The survey's request provides both the analyst and the end-user fields, so a survey
            // with no request gets nulls for both.
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strSurveyId;
            sqlCmd.Parameters.Add(param);

            return sqlCmd;
        }

        public static DataSet GetEscMissReslv()
        {
            // Requests past their resolve deadline that still need either the email or the
            // automatic assignment. Statuses with sys_suspend = 2 are left out. The joined user is
            // the priority's automatic resolve assignee, or null when none is set. The two
            // subqueries give the email routing flags of the current analyst and group.
            DataSet ds = LayUtilDA.GetDSSQL("SELECT request.*, priority.*, [user].sys_username, [user].sys_email, (SELECT [user].sys_resolveemail FROM [user] WHERE [user].sys_username = request.sys_assignedto) AS resolveuserroute, (SELECT [analgroup].sys_resolveemail FROM [analgroup] WHERE [analgroup].sys_analgroup = request.sys_assignedtoanalgroup) AS resolvegrouproute FROM [user] RIGHT JOIN (priority INNER JOIN request ON priority.sys_priority_id = request.sys_requestpriority) ON [user].sys_username = priority.sys_autoresolve_assignto WHERE (isnull(request.sys_resolve_emailed,0) = 0 OR request.sys_resolve_assigned = 0) AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_resolve <=GetDate()");

            // A row drops out only when sys_resolve_emailed is nonzero and sys_resolve_assigned is
            // no longer 0. UpdReqReslvEMailed sets the first, and UpdReqAuReslvAssgn or
            // UpdReqAuReslvAssgnGrp sets the second. A NULL sys_resolve_assigned makes its test
            // unknown, so such a row depends on the email flag alone.
            return ds;
        }

        /// <summary>
        /// Sets only the email flag. The row keeps coming back from GetEscMissReslv while
        /// sys_resolve_assigned is still 0.
        /// </summary>
        public static bool UpdReqReslvEMailed(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_resolve_emailed = 1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// With an empty assignee only the flag is set, so the request is not picked again.
        /// Otherwise the request also moves to that analyst, and its group is cleared so only one
        /// owner is left.
        /// </summary>
        public static bool UpdReqAuReslvAssgn(string strAssgnTo, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_resolve_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            // The command text is replaced, not extended, so the assignee version sets
            // sys_resolve_assigned = 1 on its own. @strId was added earlier and stays bound to the
            // new text.
            if (strAssgnTo != "")
            {
                sqlCmd.CommandText = "UPDATE request SET sys_assignedto=@strAssgnTo, sys_assignedtoanalgroup=NULL, sys_resolve_assigned=1 WHERE request.sys_request_id=@strId";

                param = new SqlParameter();
                param.ParameterName = "@strAssgnTo";
                param.Direction = ParameterDirection.Input;
                param.Value = strAssgnTo;
                sqlCmd.Parameters.Add(param);
            }

            // On both branches the flag ends at 1, so GetEscMissReslv no longer needs the
            // assignment for this request.
            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// With an empty group only the flag is set. Otherwise the request moves to the group and
        /// its analyst is cleared.
        /// </summary>
        public static bool UpdReqAuReslvAssgnGrp(string strAssgnToGrp, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_resolve_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            // Same branch pattern as the analyst version. Only the group parameter is added when a
            // group is given.
            if (strAssgnToGrp != "")
            {
                sqlCmd.CommandText = "UPDATE request SET sys_assignedtoanalgroup=@sys_assignedtoanalgroup, sys_assignedto=NULL, sys_resolve_assigned=1 WHERE request.sys_request_id=@strId";

                param = new SqlParameter();
                param.ParameterName = "@sys_assignedtoanalgroup";
                param.Direction = ParameterDirection.Input;
                param.Value = strAssgnToGrp;
                sqlCmd.Parameters.Add(param);
            }

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        public static DataSet GetEscMissRespd()
        {
            // Missed first response: no response recorded, a response deadline set and passed, and
            // the email or the assignment still to do. The joined user is the priority's
            // first-escalation assignee.
            DataSet ds = LayUtilDA.GetDSSQL("SELECT request.*, priority.*, [user].sys_username, [user].sys_email, (SELECT sys_respondemail FROM [user] WHERE [user].sys_username = request.sys_assignedto) AS escalate0userroute, (SELECT sys_respondemail FROM [analgroup] WHERE [analgroup].sys_analgroup = request.sys_assignedtoanalgroup) AS escalate0grouproute FROM [user] RIGHT JOIN (priority INNER JOIN request ON priority.sys_priority_id = request.sys_requestpriority) ON [user].sys_username = priority.sys_autoesc1_assignto WHERE sys_responded IS NULL AND sys_respond IS NOT NULL AND (IsNull(request.sys_respond_emailed,0) = 0 OR request.sys_respond_assigned = 0) AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_respond <=GetDate()");

            // Writing sys_responded through UpdReqRespond removes the row from this sweep even if
            // neither flag was ever set, since the first test needs sys_responded to be NULL.
            return ds;
        }

        /// <summary>
        /// Sets only the response email flag. The response sweep keeps returning the row until
        /// sys_respond_assigned is no longer 0 as well.
        /// </summary>
        public static bool UpdReqRespdEMailed(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_respond_emailed = 1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Marks the first escalation as assigned, not the response flag. The flag value comes from
        /// the caller as text.
        /// </summary>
        public static bool UpdReqRespdAssgn(string strAssgnTo, string strEsc1Assgn, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // The response sweep tests sys_respond_assigned, which this update leaves alone. The
            // one-argument overload sets that flag.
            sqlCmd.CommandText = "UPDATE request SET sys_assignedto=@strAssgnTo, sys_assignedtoanalgroup=NULL, sys_escalate1_assigned=@strEsc1Assgn WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strAssgnTo";
            param.Direction = ParameterDirection.Input;
            param.Value = strAssgnTo;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strEsc1Assgn";
            param.Direction = ParameterDirection.Input;
            // The flag value is passed through as the caller gives it and converted by the server
            // for the column.
            param.Value = strEsc1Assgn;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Sets only the response-assigned flag. It leaves the owner alone.
        /// </summary>
        public static bool UpdReqRespdAssgn(string strReqId)
        {
            // Pairs with GetEscMissRespd: once this and UpdReqRespdEMailed have both run, the
            // request stops appearing there.
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_respond_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Moves the request to a group, clears the analyst, and marks the first escalation as
        /// assigned.
        /// </summary>
        public static bool UpdReqRespdAssgnGrp(string strAssgnToGrp, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Like the analyst overload with three arguments, this leaves sys_respond_assigned as
            // it was.
            sqlCmd.CommandText = "UPDATE request SET sys_assignedtoanalgroup=@strAssgnToGrp, sys_assignedto=NULL, sys_escalate1_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strAssgnToGrp";
            param.Direction = ParameterDirection.Input;
            param.Value = strAssgnToGrp;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Runs the same SQL as the one-argument UpdReqRespdAssgn, so either can follow an analyst
        /// or a group route.
        /// </summary>
        public static bool UpdReqRespdAssgnGrp(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_respond_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// A NULL sys_escalate1 never passes the &lt;= test, so requests without that deadline
        /// never appear here.
        /// </summary>
        public static DataSet GetReqMissEsc1()
        {
            // Missed first escalation. The email and assignment flags are checked on their own, so
            // a row keeps coming back until both are done.
            return LayUtilDA.GetDSSQL("SELECT request.*, priority.*, [user].sys_username, [user].sys_email, (SELECT sys_escalate1email FROM [user] WHERE [user].sys_username = request.sys_assignedto) AS escalate1userroute, (SELECT sys_escalate1email FROM [analgroup] WHERE [analgroup].sys_analgroup = request.sys_assignedtoanalgroup) AS escalate1grouproute FROM [user] RIGHT JOIN (priority INNER JOIN request ON priority.sys_priority_id = request.sys_requestpriority) ON [user].sys_username = priority.sys_autoesc1_assignto WHERE (IsNull(request.sys_escalate1_emailed,0) = 0 OR request.sys_escalate1_assigned = 0) AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_escalate1 <=GetDate()");
        }

        /// <summary>
        /// Sets only the email half. The row keeps coming back until sys_escalate1_assigned is also
        /// no longer 0.
        /// </summary>
        public static bool UpdReqEsc1EMailed(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_escalate1_emailed=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Moving to an analyst clears the group, so the request never has both owners.
        /// </summary>
        public static bool UpdReqEsc1Assgn(string strAssgnTo, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // The assignee replaces any analyst already set, and sys_escalate1_assigned becomes 1
            // in the same statement.
            sqlCmd.CommandText = "UPDATE request SET sys_assignedto=@strAssgnTo, sys_assignedtoanalgroup=NULL, sys_escalate1_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strAssgnTo";
            param.Direction = ParameterDirection.Input;
            param.Value = strAssgnTo;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Marks the first escalation as assigned without changing the owner, for when no automatic
        /// assignee applies.
        /// </summary>
        public static bool UpdReqEsc1Assgn(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_escalate1_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Moving to a group clears the analyst.
        /// </summary>
        public static bool UpdReqEsc1AssgnGrp(string strAssgnToGrp, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // sys_escalate1_assigned becomes 1 in the same update that moves ownership to the
            // group.
            sqlCmd.CommandText = "UPDATE request SET sys_assignedtoanalgroup=@strAssgnToGrp, sys_assignedto=NULL, sys_escalate1_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strAssgnToGrp";
            param.Direction = ParameterDirection.Input;
            param.Value = strAssgnToGrp;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Runs the same SQL as the one-argument UpdReqEsc1Assgn.
        /// </summary>
        public static bool UpdReqEsc1AssgnGrp(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_escalate1_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// A NULL sys_escalate2 never passes the &lt;= test, so requests without a second deadline
        /// never appear.
        /// </summary>
        public static DataSet GetReqMissEsc2()
        {
            // Missed second escalation, with the same conditions as the first, using the
            // priority's second-level assignee.
            return LayUtilDA.GetDSSQL("SELECT request.*, priority.*, [user].sys_username, [user].sys_email, (SELECT sys_escalate2email FROM [user] WHERE [user].sys_username = request.sys_assignedto) AS escalate2userroute, (SELECT sys_escalate2email FROM [analgroup] WHERE [analgroup].sys_analgroup = request.sys_assignedtoanalgroup) AS escalate2grouproute FROM [user] RIGHT JOIN (priority INNER JOIN request ON priority.sys_priority_id = request.sys_requestpriority) ON [user].sys_username = priority.sys_autoesc2_assignto WHERE (IsNull(request.sys_escalate2_emailed,0) = 0 OR request.sys_escalate2_assigned=0) AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_escalate2 <= GetDate()");
        }

        /// <summary>
        /// Sets only the second-escalation email flag. The assigned flag is tracked on its own.
        /// </summary>
        public static bool UpdReqEsc2EMailed(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_escalate2_emailed=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Moves the request to the analyst, clears the group and marks the second escalation as
        /// assigned, all in one statement.
        /// </summary>
        public static bool UpdReqEsc2Assgn(string strAssgnTo, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_assignedto=@strAssgnTo, sys_assignedtoanalgroup=NULL, sys_escalate2_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strAssgnTo";
            param.Direction = ParameterDirection.Input;
            param.Value = strAssgnTo;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Flag only. The owner stays as it is.
        /// </summary>
        public static bool UpdReqEsc2Assgn(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_escalate2_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Moves the request to the group, clears the analyst and marks the second escalation as
        /// assigned.
        /// </summary>
        public static bool UpdReqEsc2AssgnGrp(string strAssgnToGrp, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_assignedtoanalgroup=@strAssgnToGrp, sys_assignedto=NULL, sys_escalate2_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strAssgnToGrp";
            param.Direction = ParameterDirection.Input;
            param.Value = strAssgnToGrp;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Runs the same SQL as the one-argument UpdReqEsc2Assgn.
        /// </summary>
        public static bool UpdReqEsc2AssgnGrp(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_escalate2_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// A NULL sys_escalate3 never passes the &lt;= test, so such requests are skipped.
        /// </summary>
        public static DataSet GetReqMissEsc3()
        {
            // Missed third escalation, with the same conditions, using the priority's third-level
            // assignee.
            return LayUtilDA.GetDSSQL("SELECT request.*, priority.*, [user].sys_username, [user].sys_email, (SELECT sys_escalate3email FROM [user] WHERE [user].sys_username = request.sys_assignedto) AS escalate3userroute, (SELECT sys_escalate3email FROM [analgroup] WHERE [analgroup].sys_analgroup = request.sys_assignedtoanalgroup) AS escalate3grouproute FROM [user] RIGHT JOIN (priority INNER JOIN request ON priority.sys_priority_id = request.sys_requestpriority) ON [user].sys_username = priority.sys_autoesc3_assignto WHERE (IsNull(request.sys_escalate3_emailed,0) = 0 OR request.sys_escalate3_assigned = 0) AND (request.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_escalate3 <=GetDate()");
        }

        /// <summary>
        /// Sets only the third-escalation email flag. The row stays in GetReqMissEsc3 until the
        /// assigned flag is set too.
        /// </summary>
        public static bool UpdReqEsc3EMailed(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_escalate3_emailed=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Moves the request to the analyst, clears the group and marks the third escalation as
        /// assigned.
        /// </summary>
        public static bool UpdReqEsc3Assgn(string strAssgnTo, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_assignedto=@strAssgnTo, sys_assignedtoanalgroup=NULL, sys_escalate3_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strAssgnTo";
            param.Direction = ParameterDirection.Input;
            param.Value = strAssgnTo;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Flag only, with the owner unchanged.
        /// </summary>
        public static bool UpdReqEsc3Assgn(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_escalate3_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Moves the request to the group, clears the analyst and marks the third escalation as
        /// assigned.
        /// </summary>
        public static bool UpdReqEsc3AssgnGrp(string strAssgnToGrp, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_assignedtoanalgroup=@strAssgnToGrp, sys_assignedto=NULL, sys_escalate3_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strAssgnToGrp";
            param.Direction = ParameterDirection.Input;
            param.Value = strAssgnToGrp;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Runs the same SQL as the one-argument UpdReqEsc3Assgn.
        /// </summary>
        public static bool UpdReqEsc3AssgnGrp(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE request SET sys_escalate3_assigned=1 WHERE request.sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }
        #region Task

        public static DataSet GetTaskMissReslv()
        {
            // Open tasks (sys_actionstatus = 0) past their resolve deadline whose email has not
            // gone out. The priority comes from the task itself. The left join keeps tasks with no
            // request, and their sys_requestclass_id is then null.
            DataSet ds = LayUtilDA.GetDSSQL("SELECT action.*, priority.*, sys_requestclass_id, (SELECT [user].sys_resolveemail FROM [user] WHERE [user].sys_username = action.sys_username) AS resolveuserroute FROM priority INNER JOIN (action LEFT JOIN request ON action.sys_request_id = request.sys_request_id) ON priority.sys_priority_id = action.sys_actionpriority WHERE isnull(action.sys_resolve_emailed,0) = 0 AND action.sys_actionstatus = 0 AND action.sys_resolve <=GETDATE()");

            // Only the task's email flag is tested, with no assigned flag, so UpdTaskReslv alone
            // removes a task from later sweeps. A task whose priority id has no match is dropped
            // by the inner join.
            return ds;
        }

        /// <summary>
        /// The user table is joined twice under aliases, so the problem's logger and assignee come
        /// back as separate sys_loggedby_* and sys_assignedto_* name columns.
        /// </summary>
        public static SqlCommand GetProblemActionMailCmd(string strActionId)
        {
            SqlCommand sqlCmd = new SqlCommand();

            sqlCmd.CommandText = "SELECT problem.*,[action].*, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [loggedbyuser].sys_forename as sys_loggedby_forename, [loggedbyuser].sys_surname as sys_loggedby_surname FROM [problem] RIGHT JOIN [action] ON [problem].sys_problem_id = [action].sys_problem_id left join [user] as loggedbyuser on problem.sys_loggedby=[loggedbyuser].sys_username left join [user] as assignedtouser on problem.sys_assignedto=[assignedtouser].sys_username WHERE [action].sys_action_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strActionId;
            sqlCmd.Parameters.Add(param);

            return sqlCmd;
        }

        /// <summary>
        /// Same alias pattern as the problem task command. The right join keeps a callback with no
        /// problem, and the problem columns are then null.
        /// </summary>
        public static SqlCommand GetProblemCallbackMailCmd(string strCallbackId)
        {
            SqlCommand sqlCmd = new SqlCommand();

            sqlCmd.CommandText = "SELECT problem.*,[callback].*, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [loggedbyuser].sys_forename as sys_loggedby_forename, [loggedbyuser].sys_surname as sys_loggedby_surname FROM [problem] RIGHT JOIN [callback] ON [problem].sys_problem_id = [callback].sys_problem_id left join [user] as loggedbyuser on problem.sys_loggedby=[loggedbyuser].sys_username left join [user] as assignedtouser on problem.sys_assignedto=[assignedtouser].sys_username WHERE [callback].sys_callback_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strCallbackId;
            sqlCmd.Parameters.Add(param);

            return sqlCmd;
        }

        /// <summary>
        /// The change's requester and assignee are joined under separate aliases, giving
        /// sys_requestedby_* and sys_assignedto_* name columns.
        /// </summary>
        public static SqlCommand GetChgActionMailCmd(string strActionId)
        {
            SqlCommand sqlCmd = new SqlCommand();

            sqlCmd.CommandText = "SELECT change.*, [action].*, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [requestedbyuser].sys_forename as sys_requestedby_forename, [requestedbyuser].sys_surname as sys_requestedby_surname FROM [change] RIGHT JOIN [action] ON [change].sys_change_id = [action].sys_change_id left join [user] as requestedbyuser on change.sys_requestedby=[requestedbyuser].sys_username left join [user] as assignedtouser on change.sys_assignedto=[assignedtouser].sys_username WHERE [action].sys_action_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strActionId;
            sqlCmd.Parameters.Add(param);

            return sqlCmd;
        }

        /// <summary>
        /// Same as the change task command, keyed on a callback id.
        /// </summary>
        public static SqlCommand GetChgCallbackMailCmd(string strCallbackId)
        {
            SqlCommand sqlCmd = new SqlCommand();

            sqlCmd.CommandText = "SELECT change.*, [callback].*, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [requestedbyuser].sys_forename as sys_requestedby_forename, [requestedbyuser].sys_surname as sys_requestedby_surname FROM [change] RIGHT JOIN [callback] ON [change].sys_change_id = [callback].sys_change_id left join [user] as requestedbyuser on change.sys_requestedby=[requestedbyuser].sys_username left join [user] as assignedtouser on change.sys_assignedto=[assignedtouser].sys_username WHERE [callback].sys_callback_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strCallbackId;
            sqlCmd.Parameters.Add(param);

            return sqlCmd;
        }

        /// <summary>
        /// Writing the flag is what keeps the task out of GetTaskMissReslv next time.
        /// </summary>
        public static bool UpdTaskReslv(string strActionId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE action SET sys_resolve_emailed = 1 WHERE action.sys_action_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strActionId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// The priority again comes from the task, and its inner join drops tasks whose priority id
        /// has no match.
        /// </summary>
        public static DataSet GetTaskMissEsc1()
        {
            // Same selection for the first escalation of a task.
            DataSet ds = LayUtilDA.GetDSSQL("SELECT action.*, priority.*, sys_requestclass_id, (SELECT [user].sys_escalate1email FROM [user] WHERE [user].sys_username = action.sys_username) AS esc1userroute FROM priority INNER JOIN (action LEFT JOIN request ON action.sys_request_id = request.sys_request_id) ON priority.sys_priority_id = action.sys_actionpriority WHERE isnull(action.sys_escalate1_emailed,0) = 0 AND action.sys_actionstatus = 0 AND action.sys_escalate1<=GETDATE()");

            return ds;
        }

        public static bool UpdTaskEsc1(string strActionId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE action SET sys_escalate1_emailed = 1 WHERE action.sys_action_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strActionId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Second-escalation version of the task sweep, leaving out tasks whose status is not 0 or
        /// whose email has gone out.
        /// </summary>
        public static DataSet GetTaskMissEsc2()
        {
            DataSet ds = LayUtilDA.GetDSSQL("SELECT action.*, priority.*, sys_requestclass_id, (SELECT [user].sys_escalate2email FROM [user] WHERE [user].sys_username = action.sys_username) AS esc2userroute FROM priority INNER JOIN (action LEFT JOIN request ON action.sys_request_id = request.sys_request_id) ON priority.sys_priority_id = action.sys_actionpriority WHERE isnull(action.sys_escalate2_emailed,0) = 0 AND action.sys_actionstatus = 0 AND action.sys_escalate2<=GETDATE()");

            return ds;
        }

        /// <summary>
        /// Sets the flag that GetTaskMissEsc2 tests, so the task is not selected again.
        /// </summary>
        public static bool UpdTaskEsc2(string strActionId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE action SET sys_escalate2_emailed = 1 WHERE action.sys_action_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strActionId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Third-escalation version of the task sweep, with the same selection rules.
        /// </summary>
        public static DataSet GetTaskMissEsc3()
        {
            DataSet ds = LayUtilDA.GetDSSQL("SELECT action.*, priority.*, sys_requestclass_id, (SELECT [user].sys_escalate3email FROM [user] WHERE [user].sys_username = action.sys_username) AS esc3userroute FROM priority INNER JOIN (action LEFT JOIN request ON action.sys_request_id = request.sys_request_id) ON priority.sys_priority_id = action.sys_actionpriority WHERE isnull(action.sys_escalate3_emailed,0) = 0 AND action.sys_actionstatus = 0 AND action.sys_escalate3<=GETDATE()");

            return ds;
        }

        /// <summary>
        /// Sets the flag that GetTaskMissEsc3 tests.
        /// </summary>
        public static bool UpdTaskEsc3(string strActionId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE action SET sys_escalate3_emailed = 1 WHERE action.sys_action_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strActionId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        public static DataSet GetTaskDue()
        {
            // Tasks with reminders on and not yet reminded, whose reminder time plus
            // sys_ReminderInterval seconds has passed. For example, a reminder at 10:00 with an
            // interval of 300 fires from 10:05.
            DataSet ds = LayUtilDA.GetDSSQL("SELECT sys_email, action.*, (SELECT sys_requestclass_id FROM request WHERE request.sys_request_id = action.sys_request_id) AS [requestclass] FROM [user] INNER JOIN [action] ON [user].sys_username = action.sys_username WHERE sys_action_notifybeforedue_done IS NULL AND sys_action_notifybeforedue<=dateadd(ss,-sys_ReminderInterval,GetDate()) AND sys_EnableReminder=1");

            // The inner join to user drops tasks whose sys_username has no analyst row, and
            // sys_email is that analyst's address.
            return ds;
        }

        public static bool UpdTaskDue(string strActionId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Stamping the time keeps the task out of GetTaskDue from now on.
            sqlCmd.CommandText = "UPDATE action SET sys_action_notifybeforedue_done=GetDate() WHERE action.sys_action_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strActionId;
            sqlCmd.Parameters.Add(param);

            // Once the stamp is written, the IS NULL test in GetTaskDue fails for this task.
            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        #endregion

        #region Callback

        public static bool UpdCallbackDue(string strCallbackId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Marking the callback as triggered keeps it out of GetCallbackDue.
            sqlCmd.CommandText = "UPDATE [callback] SET sys_callback_triggered=1 WHERE sys_callback_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strCallbackId;
            sqlCmd.Parameters.Add(param);

            // GetCallbackDue selects only sys_callback_triggered = 0, so after this call the
            // callback is not returned again.
            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        public static DataSet GetCallbackDue()
        {
            // Callbacks due now or earlier that have not fired. The inner joins drop callbacks
            // whose request or analyst is missing.
            DataSet ds = LayUtilDA.GetDSSQL("SELECT * FROM (callback INNER JOIN [request] ON [callback].sys_request_id = [request].sys_request_id) INNER JOIN [user] ON [callback].sys_username=[user].sys_username WHERE sys_callback_triggered = 0 AND sys_callback_datetime <=GetDate()");

            // SELECT * over three tables can repeat column names such as sys_username, so readers
            // of this data set must know which copy they get.
            return ds;
        }

        #endregion

        #region OverFlow

        /// <summary>
        /// No threshold test is made in SQL. Every analyst with at least one counted request comes
        /// back, whether or not reqcount is above sys_requestsover.
        /// </summary>
        public static DataSet GetUserReqOverflow()
        {
            // Open request count per analyst, with statuses having sys_suspend = 2 left out.
            // Analysts with no such requests get no row at all. The triggered date and frequency
            // come along so the caller can decide whether to notify again.
            return LayUtilDA.GetDSSQL("SELECT Count(sys_request_id) AS [reqcount], sys_username, sys_requestsover, sys_requestsovernotifygroup, sys_requestsovernotifyfreq, sys_requestsovertriggereddate FROM [request] INNER JOIN [user] ON [user].sys_username = [request].sys_assignedto WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) GROUP BY sys_username, sys_requestsover, sys_requestsovernotifygroup, sys_requestsovernotifyfreq, sys_requestsovertriggereddate");
        }

        /// <summary>
        /// The alias columns sys_user_forename and sys_user_surname sit beside the full user row,
        /// using the same names as the request mail commands.
        /// </summary>
        public static SqlCommand GetUserReqOverflowCmd(string strUser)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT *, sys_forename AS sys_user_forename, sys_surname AS sys_user_surname FROM [user] WHERE sys_username=@strUser";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strUser;
            sqlCmd.Parameters.Add(param);

            return sqlCmd;
        }

        public static bool UpdUserOF(string strUser)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Records when the overflow notice was sent. The Null variant clears it again.
            sqlCmd.CommandText = "UPDATE [user] SET sys_requestsovertriggereddate=GetDate() WHERE [user].sys_username=@strUser";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strUser;
            sqlCmd.Parameters.Add(param);

            // The stamp uses the database server's clock, as the sweep queries do.
            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Setting the date back to NULL is the reset used once an analyst no longer needs overflow
        /// notices.
        /// </summary>
        public static bool UpdUserOFNull(string strUser)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE [user] SET sys_requestsovertriggereddate=NULL WHERE [user].sys_username=@strUser";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strUser;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        public static DataSet GetSiteReqOverflow()
        {
            // Open request count per site, with the same status filter as the analyst version.
            DataSet ds = LayUtilDA.GetDSSQL("SELECT Count(sys_request_id) AS [reqcount], site.sys_siteid, sys_requestsover, sys_requestsovernotifygroup, sys_requestsovertriggereddate, sys_requestsovernotifyfreq FROM [request] INNER JOIN [site] ON [site].sys_siteid = [request].sys_siteid WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) GROUP BY site.sys_siteid, sys_requestsover, sys_requestsovernotifygroup, sys_requestsovertriggereddate, sys_requestsovernotifyfreq");

            // Sites with no counted requests get no row, just as with analysts.
            return ds;
        }

        /// <summary>
        /// Stamps the site's overflow notice time with the server clock.
        /// </summary>
        public static bool UpdSiteOF(string strSite)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE [site] SET sys_requestsovertriggereddate=GetDate() WHERE [site].sys_siteid=@strSite";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strSite";
            param.Direction = ParameterDirection.Input;
            param.Value = strSite;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Clears the site's overflow notice time.
        /// </summary>
        public static bool UpdSiteOFNull(string strSite)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE [site] SET sys_requestsovertriggereddate=NULL WHERE [site].sys_siteid=@strSite";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strSite";
            param.Direction = ParameterDirection.Input;
            param.Value = strSite;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Unexecuted command for one site row. The caller must supply the connection.
        /// </summary>
        public static SqlCommand GetSiteReqOverflowCmd(string strSiteId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM [site] WHERE sys_siteid=@strSiteId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strSiteId";
            param.Direction = ParameterDirection.Input;
            param.Value = strSiteId;
            sqlCmd.Parameters.Add(param);

            return sqlCmd;
        }

        public static DataSet GetGrpReqOverflow()
        {
            // Counts only requests held by the group with no analyst set. Requests already taken
            // by a member are not counted.
            DataSet ds = LayUtilDA.GetDSSQL("SELECT Count(sys_request_id) AS [reqcount], sys_analgroup, sys_requestsover, sys_requestsovernotifygroup, sys_requestsovertriggereddate, sys_requestsovernotifyfreq FROM [request] INNER JOIN [analgroup] ON [analgroup].sys_analgroup = [request].sys_assignedtoanalgroup WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND [request].sys_assignedto IS NULL GROUP BY sys_analgroup, sys_requestsover, sys_requestsovernotifygroup, sys_requestsovertriggereddate, sys_requestsovernotifyfreq");

            // As with the other overflow counts, groups with no such requests get no row.
            return ds;
        }

        /// <summary>
        /// Stamps the group's overflow notice time with the server clock.
        /// </summary>
        public static bool UpdGrpOF(string strGrp)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE [analgroup] SET sys_requestsovertriggereddate=GetDate() WHERE [analgroup].sys_analgroup=@strGrp";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strGrp";
            param.Direction = ParameterDirection.Input;
            param.Value = strGrp;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Clears the group's overflow notice time.
        /// </summary>
        public static bool UpdGrpOFNull(string strGrp)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE [analgroup] SET sys_requestsovertriggereddate=NULL WHERE [analgroup].sys_analgroup=@strGrp";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strGrp";
            param.Direction = ParameterDirection.Input;
            param.Value = strGrp; ;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Unexecuted command for one group row, used like the analyst and site overflow commands.
        /// </summary>
        public static SqlCommand GetGrpReqOverflowCmd(string strGrp)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM [analgroup] WHERE sys_analgroup=@strGrp";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strGrp";
            param.Direction = ParameterDirection.Input;
            param.Value = strGrp;
            sqlCmd.Parameters.Add(param);

            return sqlCmd;
        }

        /// <summary>
        /// An empty name counts as logged in, so callers treat "no user" the same as present.
        /// </summary>
        public static bool UserLoggedIn(string strUser)
        {
            if (strUser == "")
                return true;

            // Any row in userloggin for the name counts. None of the row's values are read.
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM userloggin WHERE sys_username=@strUser";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strUser;
            sqlCmd.Parameters.Add(param);

            DataSet ds = LayUtilDA.GetDSCMD(sqlCmd);

            // A missing data set and an empty one both give false for a non-empty name.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return true;

            return false;
        }

        #endregion

        /// <summary>
        /// Problem version of GetSuspension. The global clause still tests sys_request_id IS NULL,
        /// not the problem id column.
        /// </summary>
        public static DataSet GetProblemSuspension(string strId, string strSiteId, string strCompanyId, DateTime dtBegin, DateTime dtEnd)
        {
            // Same window and ordering rules as GetSuspension, with rows tied to the problem id
            // instead of a request id.
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM suspend WHERE ((sys_problem_id=@strId) OR (sys_siteid=@strSiteId) OR (sys_company_id=@strCompanyId) OR (sys_request_id is NULL AND sys_siteid is NULL AND sys_company_id is NULL)) AND ( (sys_suspend_end IS NULL OR sys_suspend_end > @strBegin) AND (sys_suspend_begin < @dtEnd)) ORDER BY sys_suspend_begin";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            // A non-numeric id becomes -1, so only the site, company and global rules can match.
            if (LayUtilDA.IsNumeric(strId))
                param.Value = strId;
            else
                param.Value = -1;

            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strSiteId";
            param.Direction = ParameterDirection.Input;
            // A null site is sent as DBNull, so it can match no site row, as in GetSuspension.
            param.Value = (object)strSiteId ?? DBNull.Value;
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
        /// Writes dt into sys_lastcommentdate. GetLastCmtReq and GetAllRequestWithlastCommentDate
        /// read that column.
        /// </summary>
        public static bool UpdReqstatusdate(string strReqId, DateTime dt)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE [request] SET sys_lastcommentdate=@dt WHERE sys_request_id=@strReqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@dt";
            param.Direction = ParameterDirection.Input;
            param.Value = dt;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Sets the request type only. No assignment or deadline is recalculated in this statement.
        /// </summary>
        public static bool UpdReqType(string strReqType, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE [request] SET sys_requesttype_id=@strReqType WHERE sys_request_id=@strReqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strReqType";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqType;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Sets the request class only, passing the id through as given.
        /// </summary>
        public static bool UpdReqClass(string strReqClass, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE [request] SET sys_requestclass_id=@strReqClass WHERE sys_request_id=@strReqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strReqClass";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqClass;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Changes only sys_requeststatus and leaves sys_changestatus_date as it was, so
        /// GetAllRequestWithUpdatedStatus and the last-comment comparison do not see this as a
        /// status change.
        /// </summary>
        public static bool UpdReqstatus(string strReqStatus, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "UPDATE [request] SET sys_requeststatus=@strReqStatus WHERE sys_request_id=@strReqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strReqStatus";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqStatus;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        public static bool UpdReqRespond(string strReqId, DateTime dt, string strAssignedTo)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Records when the request was responded to and by whom. The caller passes the analyst
            // name.
            sqlCmd.CommandText = "UPDATE [request] SET sys_responded=@dt,sys_respondedby=@strAssignedTo WHERE sys_request_id=@strReqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strAssignedTo";
            param.Direction = ParameterDirection.Input;
            param.Value = strAssignedTo;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@dt";
            param.Direction = ParameterDirection.Input;
            param.Value = dt;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Same split as GetComNameFrmSiteId, applied to a department id.
        /// </summary>
        public static string GetComNameFrmDeptId(object objDeptId)
        {
            // For example, "A/B" gives "A" and "B" gives "". A null argument throws at ToString.
            string deptId = objDeptId.ToString();
            if (deptId.IndexOf(@"/") == -1)
                return "";
            else
                return deptId.Substring(0, deptId.IndexOf(@"/"));
        }

        /// <summary>
        /// An empty name gives false, because GetUserInfo returns null without running a query.
        /// </summary>
        public static bool CheckExistUser(string strName)
        {
            DataSet ds = GetUserInfo(strName);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// There is no empty check here, so an empty group name reaches the query and gives true
        /// only if a group with that exact name exists.
        /// </summary>
        public static bool CheckExistAnaGrp(string strGrp)
        {
            DataSet ds = GetAnaGroupInfo(strGrp);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return true;

            return false;
        }

        public static DataSet GetAnaGroupInfo(string strGrp)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM analgroup WHERE [sys_analgroup]=@sys_analgroup";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_analgroup";
            param.Direction = ParameterDirection.Input;
            param.Value = strGrp;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// An empty type makes GetReqTypeInfo list every type, so this returns true for "" whenever
        /// the table has any row.
        /// </summary>
        public static bool CheckReqTypeExist(string strType)
        {
            DataSet ds = GetReqTypeInfo(strType);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// There is no empty-id guard here. CheckExistReqStatusId screens empty ids before calling
        /// it.
        /// </summary>
        public static DataSet GetReqStatusById(string strStatusId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM status WHERE [sys_status_ID]=@sys_status_ID";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_status_ID";
            param.Direction = ParameterDirection.Input;
            param.Value = strStatusId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// Only four named columns are returned, not the whole row. An empty id returns null.
        /// </summary>
        public static DataSet GetReqClassById(string strClassId)
        {
            if (strClassId == "")
                return null;

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT [sys_requestclass_id], [sys_requestclass_desc], [sys_requestclass_neweuser], [sys_requestclass_closeontaskscomplete] FROM [requestclass] WHERE [sys_requestclass_id]=@sys_requestclass_id";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_requestclass_id";
            param.Direction = ParameterDirection.Input;
            param.Value = strClassId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

       

        /// <summary>
        /// All requests, four columns each, with no filter and no ORDER BY.
        /// </summary>
        public static DataSet GetAllRequests()
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT sys_request_id, sys_requestdate, sys_changestatus_date,sys_requeststatus from [request]";
            sqlCmd.CommandType = CommandType.Text;
            return LayUtilDA.GetDSCMD(sqlCmd);
        }
        public static DataSet GetAllRequestWithUpdatedStatus()
        {

            SqlCommand sqlCmd = new SqlCommand();
            // Requests that have changed status at least once. Rows whose status has no match give
            // a null sys_suspend, which fails the <> 2 test, so they are left out.
            sqlCmd.CommandText = @"select r.* from request r 
                                left outer join [status] s on r.sys_requeststatus = s.sys_status_ID
                                where sys_changestatus_date is not null 
                                and s.sys_suspend <> 2";
            sqlCmd.CommandType = CommandType.Text;
            return LayUtilDA.GetDSCMD(sqlCmd);
        }
        /// <summary>
        /// Lists the requests currently in one status, with the request date, status change date
        /// and last comment date for each.
        /// </summary>
        public static DataSet GetAllStatusRequests(string srtval)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT sys_request_id,sys_requestdate,sys_changestatus_date,sys_requeststatus,sys_lastcommentdate from [request] where sys_requeststatus=@srtval";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@srtval";
            param.Direction = ParameterDirection.Input;
            param.Value = srtval;
            sqlCmd.Parameters.Add(param);
            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        public static bool GetLastCmtReq(DateTime lstchgdt, DateTime currentdt, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // True when the request's last comment falls between the two times, both ends
            // included.
            sqlCmd.CommandText = "select sys_changestatus_date, sys_lastcommentdate from request where sys_lastcommentdate >= @lstchgdt and sys_lastcommentdate <= @currentdt and sys_request_id = @strReqId";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@lstchgdt";
            param.Direction = ParameterDirection.Input;
            param.Value = lstchgdt;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@currentdt";
            param.Direction = ParameterDirection.Input;
            param.Value = currentdt;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input; ;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            DataSet ds = LayUtilDA.GetDSCMD(sqlCmd);
            // The selected columns are never read. Only whether a row came back matters.
            if (ds != null && ds.Tables.Count > 0 )
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }
        public static int GetReqStatusSuspend(string reqId)
        { 
            SqlCommand sqlCmd = new SqlCommand();
            // Convert.ToInt32 turns a null scalar into 0; a non-numeric value throws.
            sqlCmd.CommandText = "SELECT sys_suspend from [status] where sys_status_ID = (select sys_requeststatus from request where sys_request_id = @sys_requestId)";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_requestId";
            param.Direction = ParameterDirection.Input;
            param.Value = reqId;
            sqlCmd.Parameters.Add(param);
            return Convert.ToInt32(LayUtilDA.RunSqlCmdScalar(sqlCmd));
        }
        public static bool UpdateCrStatus(string strReqId, string strStatus)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Writes the new status and stamps the change date with the local time of the service.
            sqlCmd.CommandText = "UPDATE request SET sys_requeststatus=@strStatus, sys_changestatus_date=@date WHERE sys_request_ID=@strReqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();

            param = new SqlParameter();
            param.ParameterName = "@strStatus";
            param.Direction = ParameterDirection.Input;
            param.Value = strStatus;
            sqlCmd.Parameters.Add(param);
            
            param = new SqlParameter();
            param.ParameterName = "@date";
            param.Direction = ParameterDirection.Input;
            param.Value = DateTime.Now;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        public static DataSet GetAllRequests(string srtval, string Curentdate)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // status_change_date is the request date plus srtval days. The server converts srtval
            // to a number and Curentdate to a date.
            sqlCmd.CommandText = "SELECT sys_request_id, sys_requestdate, DATEADD(day,@srtval,sys_requestdate) as status_change_date,sys_changestatus_date,sys_requeststatus from [request] where sys_changestatus_date =@Curentdate";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@Curentdate";
            param.Direction = ParameterDirection.Input;
            // Curentdate is compared with '=' against sys_changestatus_date, so only rows whose
            // stored value equals it exactly, time included, come back.
            param.Value = Curentdate;
            sqlCmd.Parameters.Add(param);
            param = new SqlParameter();
            param.ParameterName = "@srtval";
            param.Direction = ParameterDirection.Input;
            param.Value = srtval;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        public static bool UpdateStatus(string strReqId, string strStatus)
        {

            SqlCommand sqlCmd = new SqlCommand();
            // Same update as UpdateCrStatus. The date is sent as a DateTime value, so the server
            // does not convert it from text and the current culture does not matter.
            sqlCmd.CommandText = "UPDATE request SET sys_requeststatus=@strStatus, sys_changestatus_date=@date WHERE sys_request_ID=@strReqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();

            param = new SqlParameter();
            param.ParameterName = "@strStatus";
            param.Direction = ParameterDirection.Input;
            param.Value = strStatus;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@date";
            param.Direction = ParameterDirection.Input;
            param.Value = DateTime.Now;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        public static bool UpdateRequest(string strReqId, string strField, string strValue)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // strField goes into the command text as is, not as a parameter. It must be a column
            // name of request; only the value is parameterized.
            sqlCmd.CommandText = string.Format("UPDATE [request] SET {0}=@strValue WHERE sys_request_ID=@strReqId", strField);
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();

            param = new SqlParameter();
            param.ParameterName = "@strValue";
            param.Direction = ParameterDirection.Input;
            param.Value = strValue;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Reads one status display name through LayUtilDA.RunSqlCmdScalar. The urgency and impact
        /// lookups below have the same shape.
        /// </summary>
        public static string GetRequestStatusNameById(string strStatusId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT sys_status FROM status WHERE [sys_status_Id]=@sys_status_Id";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_status_Id";
            param.Direction = ParameterDirection.Input;
            param.Value = strStatusId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmdScalar(sqlCmd);
        }

        /// <summary>
        /// Reads one urgency name by id through the scalar helper.
        /// </summary>
        public static string GetRequestUrgencyNameById(string strUrgencyId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT sys_urgency FROM urgency WHERE [sys_urgency_Id]=@sys_urgency_Id";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_urgency_Id";
            param.Direction = ParameterDirection.Input;
            param.Value = strUrgencyId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmdScalar(sqlCmd);
        }

        /// <summary>
        /// Reads one impact name by id through the scalar helper.
        /// </summary>
        public static string GetRequestImpactNameById(string strImpactId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT sys_impact FROM impact WHERE [sys_impact_Id]=@sys_impact_Id";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_impact_Id";
            param.Direction = ParameterDirection.Input;
            param.Value = strImpactId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmdScalar(sqlCmd);
        }
        public static DataSet GetAllRequestWithlastCommentDate()
        {

            SqlCommand sqlCmd = new SqlCommand();
            // Requests commented on since their last status change. The 1900 default lets requests
            // that never changed status qualify through any comment.
            sqlCmd.CommandText = @"select r.* from request r 
                                left outer join [status] s on r.sys_requeststatus = s.sys_status_ID
                                where sys_lastcommentdate is not null 
                                and sys_lastcommentdate > ISNULL(sys_changestatus_date, '01-01-1900')
                                and s.sys_suspend <> 2";
            sqlCmd.CommandType = CommandType.Text;
            return LayUtilDA.GetDSCMD(sqlCmd);
        }
        /// <summary>
        /// An empty id returns false before GetReqClassById is called.
        /// </summary>
        public static bool CheckExistReqClassId(string strClassId)
        {
            if (strClassId == "")
                return false;

            // GetReqClassById returns null for an empty id; the check above keeps that from being
            // dereferenced here.
            if (GetReqClassById(strClassId).Tables[0].Rows.Count > 0)
                return true;

            return false;
        }

        public static bool CheckExistReqStatusId(string strStatusId)
        {
            if (strStatusId == "")
                return false;

            // The check above keeps an empty id from reaching this line.
            if (GetReqStatusById(strStatusId).Tables[0].Rows.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Without this check, GetPriorityInfo's list-all branch would make an empty priority look
        /// like an existing one.
        /// </summary>
        public static bool CheckExistPri(string strPriority)
        {
            if (strPriority == "")
                return false;

            // A data set with at least one row for this id gives true.
            DataSet ds = GetPriorityInfo(strPriority);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// An empty id returns null. Any other id is matched exactly against sys_urgency_id.
        /// </summary>
        public static DataSet GetUrgencyInfoById(string strId)
        {
            if (strId == "")
                return null;

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM urgency WHERE sys_urgency_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// True when at least one urgency row has this id.
        /// </summary>
        public static bool CheckExistUrgencyId(string strId)
        {
            if (strId == "")
                return false;

            // GetUrgencyInfoById returns null on an empty id; the check above rules that out.
            if (GetUrgencyInfoById(strId).Tables[0].Rows.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// An empty id returns null. Any other id is matched exactly against sys_itservice_id.
        /// </summary>
        public static DataSet GetItServieInfoById(string strId)
        {
            if (strId == "")
                return null;

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM itservice WHERE sys_itservice_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        public static bool CheckExistItServiceId(string strId)
        {
            if (strId == "")
                return false;

            // The check above rules out the null return.
            if (GetItServieInfoById(strId).Tables[0].Rows.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// An empty id returns null. Any other id is matched exactly against sys_impact_id.
        /// </summary>
        public static DataSet GetImpactInfoById(string strId)
        {
            if (strId == "")
                return null;

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM impact WHERE sys_impact_id=@strId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        public static bool CheckExistImpactId(string strId)
        {
            if (strId == "")
                return false;

            // The check above rules out the null return.
            if (GetImpactInfoById(strId).Tables[0].Rows.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Returns a data set holding a single count cell. GetEnableUserCnt parses it. A NULL
        /// sys_disabled counts as enabled.
        /// </summary>
        public static DataSet GetEnableUsers()
        {
            return LayUtilDA.GetDSSQL("SELECT COUNT(*) FROM [user] WHERE sys_disabled IS NULL OR sys_disabled=0");
        }

        public static DataSet GetEnableEUsers()
        {
            return LayUtilDA.GetDSSQL("SELECT COUNT(*) FROM [euser] WHERE sys_disabled IS NULL OR sys_disabled=0");
        }

        /// <summary>
        /// COUNT(*) always yields one row, so 0 comes back from the fallback only when no data set
        /// or table is returned.
        /// </summary>
        public static int GetEnableUserCnt()
        {
            DataSet ds = GetEnableUsers();

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return int.Parse(ds.Tables[0].Rows[0][0].ToString());

            return 0;
        }

        /// <summary>
        /// Same parsing as GetEnableUserCnt, applied to the end-user count.
        /// </summary>
        public static int GetEnableEUserCnt()
        {
            DataSet ds = GetEnableEUsers();

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return int.Parse(ds.Tables[0].Rows[0][0].ToString());

            return 0;
        }

        /// <summary>
        /// DISTINCT collapses several userloggin rows for one name into one, so the row count is
        /// the number of distinct names.
        /// </summary>
        public static DataSet GetUsersInSession()
        {
            return LayUtilDA.GetDSSQL("SELECT DISTINCT(sys_username) FROM userloggin");
        }

        /// <summary>
        /// Same query as GetReqClass2NewEUser, returned as a DataSet rather than a DataTable.
        /// </summary>
        public static DataSet GetEUserNewReqClass()
        {
            return LayUtilDA.GetDSSQL("SELECT sys_requestclass_id FROM requestclass where sys_requestclass_neweuser=1");
        }

        public static bool InsEUserReqClass(string strEUsername, string strReqClassId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // The insert gives no column list, so the values must follow enduserrequestclass's
            // column order: user, then class.
            sqlCmd.CommandText = "INSERT INTO enduserrequestclass values(@strUser,@strReqClass)";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strEUsername;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strReqClass";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqClassId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        public static DataSet GetUserByEmailId(string emailId)
        { 
            // Null or empty input returns null without a query.
            if(!string.IsNullOrEmpty(emailId))
            {
                SqlCommand sqlCmd = new SqlCommand();
                sqlCmd.CommandText = "SELECT * FROM [user] where sys_email=@emailId";
                sqlCmd.CommandType = CommandType.Text;

                SqlParameter param = new SqlParameter();
                param.ParameterName = "@emailId";
                param.Direction = ParameterDirection.Input;
                param.Value = emailId;
                sqlCmd.Parameters.Add(param);

                return LayUtilDA.GetDSCMD(sqlCmd);
            }

            return null;
        }

        /// <summary>
        /// Same lookup as GetUserByEmailId, but an analyst is kept only when sys_disabled is NULL
        /// or 0.
        /// </summary>
        public static DataSet GetEnabledUserByEmailId(string emailId)
        {
            if (!string.IsNullOrEmpty(emailId))
            {
                SqlCommand sqlCmd = new SqlCommand();
                sqlCmd.CommandText = "SELECT * FROM [user] where sys_email=@emailId AND (sys_disabled IS NULL OR sys_disabled=0)";
                sqlCmd.CommandType = CommandType.Text;

                SqlParameter param = new SqlParameter();
                param.ParameterName = "@emailId";
                param.Direction = ParameterDirection.Input;
                param.Value = emailId;
                sqlCmd.Parameters.Add(param);

                return LayUtilDA.GetDSCMD(sqlCmd);
            }

            return null;
        }

        /// <summary>
        /// Null or empty ids return null. There is no numeric check, unlike GetReqById.
        /// </summary>
        public static DataSet GetRequestDetailsById(string requestId)
        {
            if (!string.IsNullOrEmpty(requestId))
            {
                SqlCommand sqlCmd = new SqlCommand();
                sqlCmd.CommandText = "SELECT * FROM request  where sys_request_id=@requestId";
                sqlCmd.CommandType = CommandType.Text;

                SqlParameter param = new SqlParameter();
                param.ParameterName = "@requestId";
                param.Direction = ParameterDirection.Input;
                param.Value = requestId;
                sqlCmd.Parameters.Add(param);

                return LayUtilDA.GetDSCMD(sqlCmd);
            }

            return null;
        }

        /// <summary>
        /// Null or empty ids return null. Any other id is matched exactly against sys_problem_id.
        /// </summary>
        public static DataSet GetProblemDetailsById(string problemId)
        {
            if (!string.IsNullOrEmpty(problemId))
            {
                SqlCommand sqlCmd = new SqlCommand();
                sqlCmd.CommandText = "SELECT * FROM problem  where sys_problem_id=@problemId";
                sqlCmd.CommandType = CommandType.Text;

                SqlParameter param = new SqlParameter();
                param.ParameterName = "@problemId";
                param.Direction = ParameterDirection.Input;
                param.Value = problemId;
                sqlCmd.Parameters.Add(param);

                return LayUtilDA.GetDSCMD(sqlCmd);
            }

            return null;
        }

        /// <summary>
        /// Null or empty ids return null. Any other id is matched exactly against sys_change_id.
        /// </summary>
        public static DataSet GetChangeDetailsById(string changeId)
        {
            if (!string.IsNullOrEmpty(changeId))
            {
                SqlCommand sqlCmd = new SqlCommand();
                sqlCmd.CommandText = "SELECT * FROM change  where sys_change_id=@changeId";
                sqlCmd.CommandType = CommandType.Text;

                SqlParameter param = new SqlParameter();
                param.ParameterName = "@changeId";
                param.Direction = ParameterDirection.Input;
                param.Value = changeId;
                sqlCmd.Parameters.Add(param);

                return LayUtilDA.GetDSCMD(sqlCmd);
            }

            return null;
        }

        public static DataSet GetReqClassAllInfo(string strClass)
        {
            // An empty class returns every request class.
            if (strClass == "")
                return LayUtilDA.GetDSSQL("SELECT * FROM [requestclass]");

            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT * FROM [requestclass] WHERE [sys_requestclass_id]=@sys_requestclass_id";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_requestclass_id";
            param.Direction = ParameterDirection.Input;
            param.Value = strClass;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// Classes flagged with sys_requestclass_newuser = 1, returned as a DataTable of ids only.
        /// </summary>
        public static DataTable GetReqClass2NewUser()
        {
            return LayUtilDA.GetDTSQL("SELECT [sys_requestclass_id] FROM [requestclass] WHERE sys_requestclass_newuser=1 ");
        }

        /// <summary>
        /// Classes flagged for new end users, as ids only.
        /// </summary>
        public static DataTable GetReqClass2NewEUser()
        {
            return LayUtilDA.GetDTSQL("SELECT [sys_requestclass_id] FROM [requestclass] WHERE sys_requestclass_neweuser=1 ");
        }

        /// <summary>
        /// Same rows as GetReqClassAllInfo for a non-empty id, but an empty id is queried here
        /// rather than listing every class.
        /// </summary>
        public static DataSet Getreqclass(string strReqClass)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT *from requestclass where sys_requestclass_id=@strReqClass";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqClass";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqClass;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// Statuses whose sys_changestatus is anything but the exact text 'No Change'. A NULL
        /// sys_changestatus fails the &lt;&gt; test and is left out.
        /// </summary>
        public static DataSet Getchgstatus()
        {
            return LayUtilDA.GetDSSQL("SELECT *from [status] where sys_changestatus<>'No Change'");
        }

        /// <summary>
        /// Every request currently in the given status, with all columns.
        /// </summary>
        public static DataSet GetRequestdata(string statusID)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT *from request where sys_requeststatus=@statusID";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@statusID";
            param.Direction = ParameterDirection.Input;
            param.Value = statusID;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        public static bool AutoStatusChange(string reqId, DateTime closeddate, string strReqSolution)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Closes the request by setting status 0, and writes the close date and current status
            // date from the same value.
            sqlCmd.CommandText = "UPDATE [request] SET sys_requeststatus = 0,sys_requestclosedate =@closeddate,sys_solutiondesc=@strReqSolution,sys_currentstatusdate =@closeddate WHERE sys_request_id=@reqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();

            param = new SqlParameter();
            param.ParameterName = "@reqId";
            param.Direction = ParameterDirection.Input;
            param.Value = reqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strReqSolution";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqSolution;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@closeddate";
            param.Direction = ParameterDirection.Input;
            param.Value = closeddate;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// Every status row with all columns, in server order.
        /// </summary>
        public static DataSet Getstatus()
        {
            return LayUtilDA.GetDSSQL("SELECT * FROM [status]");
        }

        public static DataSet GetAllReq2Close(string strReqId, bool bChildIncluded)
        {
            SqlCommand sqlCmd = new SqlCommand();

            // With children included, both the request and every request whose parent is strReqId
            // are returned.
            if (bChildIncluded)
                sqlCmd.CommandText = "SELECT request.*, (SELECT sys_status FROM status WHERE sys_status_ID = request.sys_requeststatus) as [StatusName] FROM request WHERE sys_request_id=@strReqId OR sys_requestparent_id=@strReqId";
            else
                sqlCmd.CommandText = "SELECT request.*, (SELECT sys_status FROM status WHERE sys_status_ID = request.sys_requeststatus) as [StatusName] FROM request WHERE sys_request_id=@strReqId";

            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            // One parameter fills both places in the OR, so the parent id and the request id are
            // always the same value.
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        /// <summary>
        /// Returns the full request row for one id, with no empty or numeric check.
        /// </summary>
        public static DataSet GetRequestDesc(string ReqID)
        {
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "SELECT *from request where sys_request_id=@ReqID";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@ReqID";
            param.Direction = ParameterDirection.Input;
            param.Value = ReqID;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        public static bool AutoStatusChangeWithoutDesc(string reqId, DateTime closeddate)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Same close as AutoStatusChange, leaving the solution text as it is.
            sqlCmd.CommandText = "UPDATE [request] SET sys_requeststatus = 0,sys_requestclosedate =@closeddate,sys_currentstatusdate =@closeddate WHERE sys_request_id=@reqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();

            param = new SqlParameter();
            param.ParameterName = "@reqId";
            param.Direction = ParameterDirection.Input;
            param.Value = reqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@closeddate";
            param.Direction = ParameterDirection.Input;
            param.Value = closeddate;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        /// <summary>
        /// The reopen time comes from the server's GETDATE, while the close methods take their date
        /// from the caller.
        /// </summary>
        public static bool ReOpenReq(string strReqId, string strNewStatus)
        {
            SqlCommand sqlCmd = new SqlCommand();

            // Reopening clears the close date and the on-schedule flag and adds one to the reopen
            // count (the column starts at 0).
            sqlCmd.CommandText = "UPDATE request SET sys_requeststatus=@strNewStatus, sys_requestclosedate = Null, sys_closedonschedule = 0, sys_requestdatereopened=GETDATE(), sys_requestcountreopened = sys_requestcountreopened + 1 WHERE sys_request_id=@strReqId";

            sqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strReqId";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqId;
            sqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strNewStatus";
            param.Direction = ParameterDirection.Input;
            param.Value = strNewStatus;
            sqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }
    }
}
