using System;
using System.Data;

/// <summary>
/// One row of an asset's audit trail (hb_audittrail_getassethistory, the audited data lists): the
/// pages show its type through GetTypeDescription.
/// </summary>
public class AuditTrailEntry
{
    public string Type;

    public AuditTrailEntry(DataRow dataRow)
    {
        Type = dataRow.Table.Columns.Contains("_TYPE") ? dataRow["_TYPE"].ToString() : "";
    }

    public string GetTypeDescription()
    {
        return Type;
    }
}
