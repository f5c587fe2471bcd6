using System;
using System.Data;

/// <summary>
/// One row of the asset audit trail (AUDITTRAIL: _NAME, _OLDVALUE, _NEWVALUE, ...), as the asset
/// history pages bind it.
/// </summary>
public class AuditTrailEntry
{
    private DataRow drEntry;

    public AuditTrailEntry(DataRow dr)
    {
        drEntry = dr;
    }

    /// <summary>
    /// What the entry records: an item added (no old value), removed (no new value) or changed.
    /// </summary>
    public string GetTypeDescription()
    {
        string strOld = drEntry.Table.Columns.Contains("_OLDVALUE") ? drEntry["_OLDVALUE"].ToString() : "";
        string strNew = drEntry.Table.Columns.Contains("_NEWVALUE") ? drEntry["_NEWVALUE"].ToString() : "";
        if (strOld == "")
        {
            return "Added";
        }
        if (strNew == "")
        {
            return "Removed";
        }
        return "Changed";
    }
}
