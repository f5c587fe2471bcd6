using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Xml;

/// <summary>
/// The suspended periods of a request (the hours outside its site's working hours, and the
/// suspensions stored for it) that duration timing skips, and the check of a typed duration. One
/// copy for the request and change pages; the page keeps the working hours it read (xmlHours and
/// the open/close hashes) and passes them in.
/// </summary>
public static class SusPeriodBR
{
    /// <summary>
    /// A number in "decimal" display (empty allowed), else "&lt;h&gt;hr &lt;m&gt;m" with minutes under 60.
    /// </summary>
    public static bool CheckDuration(string strVal, string strDurationType)
    {
        if (strDurationType == "decimal")
        {
            return strVal == "" || LayUtil.IsNumeric(strVal);
        }
        string[] split = strVal.Split(new Char[] { ' ' });
        if (strVal == "" || split.Length != 2)
        {
            return false;
        }
        bool bRet = true;
        string strFirst = split[0];
        if (!(strFirst.Length >= 2 && strFirst.Substring(strFirst.Length - 2).ToLower() == "hr"
            && LayUtil.IsNumeric(strFirst.Substring(0, strFirst.Length - 2))))
        {
            bRet = false;
        }
        // Both halves are read, as the first commit's pages read them.
        string strSecond = split[1];
        if (!(strSecond.Length >= 1 && strSecond.Substring(strSecond.Length - 1).ToLower() == "m"))
        {
            return false;
        }
        string strMins = strSecond.Substring(0, strSecond.Length - 1);
        int nMins;
        if (!int.TryParse(strMins, out nMins) || nMins >= 60)
        {
            return false;
        }
        return bRet;
    }

    /// <summary>1 for Monday to 7 for Sunday, the numbers of the open/close tags of the hours XML.</summary>
    public static string GetWeekDayNum(DateTime dt)
    {
        return dt.DayOfWeek == DayOfWeek.Sunday ? "7" : ((int)dt.DayOfWeek).ToString();
    }

    /// <summary>Working hours: the site's, else its company's, else the global ones.</summary>
    public static XmlDocument LoadHoursXML(string strSiteId, string strCom)
    {
        string strXml = "";
        DataSet dsSite = UserDA.GetSitesById(strSiteId);
        if (dsSite == null || dsSite.Tables.Count <= 0 || dsSite.Tables[0].Rows.Count <= 0 ||
            dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
        {
            DataSet ds = UserDA.GetCompanyInfo(strCom);
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0 ||
                ds.Tables[0].Rows[0]["sys_workinghours_xml"].ToString() == "")
            {
                return UserDA.LoadGlobalHoursXML();
            }
            strXml = ds.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
        }
        else
        {
            strXml = dsSite.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
        }
        XmlDocument xmlHours = new XmlDocument();
        xmlHours.LoadXml(strXml);
        return xmlHours;
    }

    /// <summary>
    /// The open and close times of one set of working hours. The hashes are built from xmlHours on
    /// first use and then kept: a page that reads other hours later still uses the first ones.
    /// </summary>
    private class WorkHours
    {
        public XmlDocument xmlHours;
        public Hashtable htOpenHr;
        public Hashtable htCloseHr;

        /// <summary>
        /// Every openN and closeN tag must exist, or Item(0) is null and this throws. An empty
        /// InnerText marks a closed day.
        /// </summary>
        private void PrePareHrHash()
        {
            htOpenHr = new Hashtable();
            htCloseHr = new Hashtable();
            for (int i = 1; i < 8; i++)
            {
                string strOpenTime = "open" + i.ToString();
                string strCloseTime = "close" + i.ToString();
                htOpenHr.Add(strOpenTime, xmlHours.DocumentElement.GetElementsByTagName(strOpenTime).Item(0).InnerText);
                htCloseHr.Add(strCloseTime, xmlHours.DocumentElement.GetElementsByTagName(strCloseTime).Item(0).InnerText);
            }
        }

        public string GetOpenTime(DateTime dt)
        {
            if (htOpenHr == null)
            {
                PrePareHrHash();
            }
            object o = htOpenHr["open" + GetWeekDayNum(dt)];
            return o == null ? "" : o.ToString();
        }

        public string GetCloseTime(DateTime dt)
        {
            if (htCloseHr == null)
            {
                PrePareHrHash();
            }
            object o = htCloseHr["close" + GetWeekDayNum(dt)];
            return o == null ? "" : o.ToString();
        }

        /// <summary>A day counts as working only when it has both an open and a close time.</summary>
        public bool IsWorking(DateTime dt)
        {
            return !(GetOpenTime(dt) == "" || GetCloseTime(dt) == "");
        }

        public DateTime Open(DateTime dt)
        {
            return DateTime.Parse(dt.ToShortDateString() + " " + GetOpenTime(dt));
        }

        public DateTime Close(DateTime dt)
        {
            return DateTime.Parse(dt.ToShortDateString() + " " + GetCloseTime(dt));
        }
    }

    /// <summary>
    /// The non-working periods from strBegin to now plus the "appescalationlimit" months: before
    /// opening, after closing, whole closed days, and the suspensions stored for the request (a
    /// numeric strReqId; else the global ones), merged and sorted. xmlHours is set to the site's
    /// hours; htOpenHr/htCloseHr are the page's cache of them (see WorkHours). strBegin must not be
    /// empty.
    /// </summary>
    public static List<SusPeriod> LoadSus(string strReqId, string strSiteId, string strBegin, HttpApplicationState app,
        ref XmlDocument xmlHours, ref Hashtable htOpenHr, ref Hashtable htCloseHr)
    {
        string strCom = UserDA.GetComNameFrmSiteId(strSiteId);
        xmlHours = LoadHoursXML(strSiteId, strCom);
        WorkHours hours = new WorkHours();
        hours.xmlHours = xmlHours;
        hours.htOpenHr = htOpenHr;
        hours.htCloseHr = htCloseHr;

        List<SusPeriod> listSus = new List<SusPeriod>();
        DateTime ReqBegin = DateTime.Parse(strBegin);
        DateTime ReqEnd;
        try
        {
            // int.Parse throws if the setting is not an integer.
            ReqEnd = DateTime.Now.AddMonths(int.Parse(SysDA.GetSettingValue("appescalationlimit", app)));
            AddHoursGaps(listSus, hours, ReqBegin, ReqEnd);
        }
        finally
        {
            htOpenHr = hours.htOpenHr;
            htCloseHr = hours.htCloseHr;
        }

        DataSet dsSus = null;
        if (LayUtil.IsNumeric(strReqId))
        {
            dsSus = UserDA.GetSuspension(strReqId, strSiteId, strCom, ReqBegin, DateTime.Now);
        }
        else
        {
            dsSus = UserDA.GetGlobalSuspensionReq(ReqBegin);
        }
        if (dsSus != null && dsSus.Tables.Count > 0)
        {
            foreach (DataRow dr in dsSus.Tables[0].Rows)
            {
                DateTime dtBegin = DateTime.Parse(dr["sys_suspend_begin"].ToString());
                if (dr["sys_suspend_end"].ToString() == "")
                {
                    // A suspension with no end is permanent: its end is set 1000 years past the
                    // window and it is flagged, so merging keeps it open-ended.
                    listSus.Add(new SusPeriod(dtBegin, ReqEnd.AddYears(1000), true));
                }
                else
                {
                    listSus.Add(new SusPeriod(dtBegin, DateTime.Parse(dr["sys_suspend_end"].ToString())));
                }
            }
        }

        MergeSusPrdList(listSus);
        return listSus;
    }

    /// <summary>
    /// Adds the periods outside working hours between ReqBegin and ReqEnd. Over several days the
    /// current gap runs from one day's close to the next working day's open, so a request at 18:00
    /// Friday with hours 09:00-17:00 on weekdays gives one period from 18:00 Friday to 09:00 Monday.
    /// </summary>
    private static void AddHoursGaps(List<SusPeriod> listSus, WorkHours hours, DateTime ReqBegin, DateTime ReqEnd)
    {
        if (DateTime.Compare(ReqBegin.Date, ReqEnd.Date) == 0)
        {// the same day: only that day's open and close times decide
            if (!hours.IsWorking(ReqBegin))
            {
                listSus.Add(new SusPeriod(ReqBegin, ReqEnd));
                return;
            }
            DateTime dtOpen = hours.Open(ReqBegin);
            DateTime dtClose = hours.Close(ReqBegin);
            if (DateTime.Compare(ReqBegin, dtOpen) < 0)
            {// earlier than open
                if (DateTime.Compare(ReqEnd, dtOpen) < 0)
                {
                    listSus.Add(new SusPeriod(ReqBegin, ReqEnd));
                }
                else
                {
                    listSus.Add(new SusPeriod(ReqBegin, dtOpen));
                    if (DateTime.Compare(ReqEnd, dtClose) > 0)
                    {
                        listSus.Add(new SusPeriod(dtClose, ReqEnd));
                    }
                }
            }
            else if (DateTime.Compare(ReqBegin, dtClose) < 0)
            {// between open and close
                if (DateTime.Compare(ReqEnd, dtClose) > 0)
                {
                    listSus.Add(new SusPeriod(dtClose, ReqEnd));
                }
            }
            else
            {// later than close
                listSus.Add(new SusPeriod(ReqBegin, ReqEnd));
            }
            return;
        }

        // dtSusBegin carries the start of the current gap forward.
        DateTime dtSusBegin = ReqBegin;
        if (hours.IsWorking(ReqBegin))
        {
            DateTime dtOpen = hours.Open(ReqBegin);
            DateTime dtClose = hours.Close(ReqBegin);
            if (DateTime.Compare(ReqBegin, dtOpen) < 0)
            {// earlier than open: the morning gap now, the next from this day's close
                listSus.Add(new SusPeriod(ReqBegin, dtOpen));
                dtSusBegin = dtClose;
            }
            else if (DateTime.Compare(ReqBegin, dtClose) < 0)
            {
                dtSusBegin = dtClose;
            }
        }

        // Days strictly between the first and last day; closed days stay inside the open gap.
        int days = (ReqEnd.Date - ReqBegin.Date).Days;
        for (int i = 1; i < days; i++)
        {
            DateTime dtT = ReqBegin.AddDays(i);
            if (!hours.IsWorking(dtT))
            {
                continue;
            }
            DateTime dtOpen = hours.Open(dtT);
            DateTime dtClose = hours.Close(dtT);
            listSus.Add(new SusPeriod(dtSusBegin, dtOpen));
            dtSusBegin = dtClose;
        }

        // The last day closes the open gap: at the end if that day is closed or the end is before
        // opening, else at opening, and after closing a period from close to the end follows.
        if (!hours.IsWorking(ReqEnd))
        {
            listSus.Add(new SusPeriod(dtSusBegin, ReqEnd));
            return;
        }
        DateTime dtEndOpen = hours.Open(ReqEnd);
        DateTime dtEndClose = hours.Close(ReqEnd);
        if (DateTime.Compare(ReqEnd, dtEndOpen) < 0)
        {
            listSus.Add(new SusPeriod(dtSusBegin, ReqEnd));
        }
        else
        {
            listSus.Add(new SusPeriod(dtSusBegin, dtEndOpen));
            if (DateTime.Compare(ReqEnd, dtEndClose) >= 0)
            {
                listSus.Add(new SusPeriod(dtEndClose, ReqEnd));
            }
        }
    }

    /// <summary>
    /// Two periods overlap when neither ends before the other starts; periods that only touch count
    /// too, so back-to-back periods are joined.
    /// </summary>
    public static bool SPOverlapped(SusPeriod spA, SusPeriod spB)
    {
        return !(DateTime.Compare(spA.dtStart, spB.dtEnd) > 0 || DateTime.Compare(spA.dtEnd, spB.dtStart) < 0);
    }

    /// <summary>
    /// The earlier start and the later end. A permanent suspension (bEndNull) wins over any fixed
    /// end: the result keeps its (far) end and stays permanent.
    /// </summary>
    public static SusPeriod MergeSP(SusPeriod spA, SusPeriod spB)
    {
        SusPeriod result = new SusPeriod();
        if (spA.bEndNull || spB.bEndNull)
        {
            result.bEndNull = true;
            result.dtEnd = spA.bEndNull ? spA.dtEnd : spB.dtEnd;
        }
        else
        {
            result.dtEnd = DateTime.Compare(spA.dtEnd, spB.dtEnd) < 0 ? spB.dtEnd : spA.dtEnd;
            result.bEndNull = false;
        }
        result.dtStart = DateTime.Compare(spA.dtStart, spB.dtStart) < 0 ? spA.dtStart : spB.dtStart;
        return result;
    }

    private static int CompareSP(SusPeriod spA, SusPeriod spB)
    {
        return DateTime.Compare(spA.dtStart, spB.dtStart);
    }

    /// <summary>
    /// Folds overlapping periods together until no two touch, then sorts by start. After a merge
    /// the scan stays at index i, because the merged period is appended at the end and may overlap
    /// earlier entries; every merge shrinks the list by one, so the loop ends.
    /// </summary>
    public static void MergeSusPrdList(List<SusPeriod> listSus)
    {
        for (int i = 0; i < listSus.Count; )
        {
            SusPeriod sp1 = listSus.ElementAt(i);
            bool bMerged = false;
            for (int j = i + 1; j < listSus.Count; j++)
            {
                SusPeriod sp2 = listSus.ElementAt(j);
                if (SPOverlapped(sp1, sp2))
                {
                    SusPeriod spNew = MergeSP(sp1, sp2);
                    listSus.Remove(sp1);
                    listSus.Remove(sp2);
                    listSus.Add(spNew);
                    bMerged = true;
                    break;
                }
            }
            if (!bMerged)
            {
                i++;
            }
        }
        listSus.Sort(CompareSP);
    }
}
