using System;
using System.Data;

/// <summary>
/// One row of an asset's audited or user data as the asset pages list it. The row's type column
/// (_TYPE in the asset audit database) says what the entry holds; GetTypeDescription gives its text
/// for the grid.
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
        foreach (string strCol in new string[] { "_TYPE", "Type" })
        {
            if (row.Table.Columns.Contains(strCol))
            {
                return row[strCol].ToString();
            }
        }
        return "";
    }
}
