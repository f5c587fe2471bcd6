/*
 * Builds an asset record from one DataRow by copying each known column into a public field. Every
 * read goes through ToInt or ToStr, and both check that the column exists before reading it.
 * Because of that, the same class works for result sets that return only some of the columns.
 */
using System;
using System.Data;

/// <summary>
/// An asset of the asset audit database, read from a row of the hb_asset_* procedures. A
/// column that a procedure does not return leaves its field at the default value.
/// </summary>
public class AssetObj
{
    public int _assetID;
    public int _parentAssetID;
    public int _assetTypeID;
    public string _assetTypeName = "";
    public string _name = "";
    public string _assetTag = "";
    public string _icon = "";
    public string _fullLocation = "";
    public string _domain = "";
    public string _ipaddress = "";
    public string _macAddress = "";
    public string _make = "";
    public string _model = "";
    public string _serial = "";
    public string _agentVersion = "";
    public bool _auditable;
    public DateTime _lastAudit = DateTime.MinValue;
    public STOCKSTATUS _stockStatus = STOCKSTATUS.stock;

    /// <summary>
    /// Some column names differ from the field names (FULLLOCATIONNAME, _PARENTID, _SERIAL_NUMBER).
    /// A column that is renamed or absent yields the default value rather than an error.
    /// </summary>
    public AssetObj(DataRow row)
    {
        _assetID = ToInt(row, "_ASSETID");
        _parentAssetID = ToInt(row, "_PARENTID");
        _assetTypeID = ToInt(row, "_ASSETTYPEID");
        _assetTypeName = ToStr(row, "_ASSETTYPENAME");
        _name = ToStr(row, "_NAME");
        _assetTag = ToStr(row, "_ASSETTAG");
        _icon = ToStr(row, "_ICON");
        _fullLocation = ToStr(row, "FULLLOCATIONNAME");
        _domain = ToStr(row, "_DOMAINNAME");
        _ipaddress = ToStr(row, "_IPADDRESS");
        _macAddress = ToStr(row, "_MACADDRESS");
        _make = ToStr(row, "_MAKE");
        _model = ToStr(row, "_MODEL");
        _serial = ToStr(row, "_SERIAL_NUMBER");
        _agentVersion = ToStr(row, "_AGENT_VERSION");
        // Any nonzero value counts as auditable.
        _auditable = ToInt(row, "_AUDITABLE") != 0;
        // The cast accepts any integer, so a missing or null column gives the STOCKSTATUS value 0,
        // and the field initializer is always overwritten here.
        _stockStatus = (STOCKSTATUS)ToInt(row, "_STOCKSTATUS");
        // The last audit time stays at DateTime.MinValue when the column is absent or holds a
        // database null.
        if (row.Table.Columns.Contains("_LASTAUDIT") && row["_LASTAUDIT"] != DBNull.Value)
            _lastAudit = Convert.ToDateTime(row["_LASTAUDIT"]);
    }

    private static int ToInt(DataRow row, string column)
    {
        // A missing column and a database null both give 0.
        return row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? Convert.ToInt32(row[column]) : 0;
    }

    private static string ToStr(DataRow row, string column)
    {
        // A missing column gives an empty string, and so does a database null, because DBNull
        // converts to an empty string.
        return row.Table.Columns.Contains(column) ? row[column].ToString() : "";
    }
}
