/*
 * Holds a start and end time and a flag marking the end as absent; only the three-argument
 * constructor can set that flag.
 */
using System;

public class SusPeriod
{
    public DateTime dtStart;
    public DateTime dtEnd;
    public bool bEndNull;

    public SusPeriod()
    {
        dtStart = DateTime.Now;
        dtEnd = DateTime.Now;
        bEndNull = false;
    }

    public SusPeriod(DateTime start, DateTime end, bool endnull)
    {
        dtStart = start;
        dtEnd = end;
        bEndNull = endnull;
    }

    public SusPeriod(DateTime start, DateTime end)
    {
        dtStart = start;
        dtEnd = end;
        bEndNull = false;
    }
}
