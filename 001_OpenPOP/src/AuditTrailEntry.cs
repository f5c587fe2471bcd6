using System;
using System.Data;

/// <summary>
/// One row of an asset's audited or user data as the asset pages list it. The row's type column
/// (a number) says what the entry records; GetTypeDescription gives its text for the grid.
/// </summary>
public class AuditTrailEntry
{
    private DataRow row;

    public AuditTrailEntry(DataRow dr)
    {
        row = dr;
    }

    public string GetTypeDescription()
    {
        string strType = "";
        foreach (string strCol in new string[] { "Type", "sys_type", "EntryType" })
        {
            if (row.Table.Columns.Contains(strCol))
            {
                strType = row[strCol].ToString();
                break;
            }
        }
        switch (strType)
        {
            case "0": return "Added";
            case "1": return "Changed";
            case "2": return "Removed";
            default: return strType;
        }
    }
}
