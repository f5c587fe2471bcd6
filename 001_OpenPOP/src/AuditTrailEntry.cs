using System;
using System.Data;

/// <summary>
/// One row of the asset audit trail (AUDITTRAIL: _CATEGORY, _NAME, _OLDVALUE, _NEWVALUE), written from
/// its callers: the asset history pages show what kind of change the row records.
/// </summary>
public class AuditTrailEntry
{
    private DataRow drEntry;

    public AuditTrailEntry(DataRow dr)
    {
        drEntry = dr;
    }

    /// <summary>
    /// "Added" when the row has no old value, "Removed" when it has no new value, else "Changed";
    /// empty for a row without the audit-trail values.
    /// </summary>
    public string GetTypeDescription()
    {
        if (drEntry == null || !drEntry.Table.Columns.Contains("_OLDVALUE") || !drEntry.Table.Columns.Contains("_NEWVALUE"))
            return "";
        string strOld = drEntry["_OLDVALUE"].ToString();
        string strNew = drEntry["_NEWVALUE"].ToString();
        if (strOld == "")
            return "Added";
        if (strNew == "")
            return "Removed";
        return "Changed";
    }
}
