using System;
using System.Data;

/// <summary>
/// One audited value of an asset, as hb_auditeditems_enumerate returns it: the category path
/// ("Hardware|Disk"), the item name, its value and display units, whether the last category
/// segment names a grouped item, and the icon of its category.
/// </summary>
public class AuditedItem
{
    public string Category;
    public string Name;
    public string Value;
    public string DisplayUnits;
    public bool Grouped;
    public string Icon;

    public AuditedItem(DataRow dataRow)
    {
        Category = dataRow["_CATEGORY"].ToString();
        Name = dataRow["_NAME"].ToString();
        Value = dataRow["_VALUE"].ToString();
        DisplayUnits = dataRow["_DISPLAYUNITS"].ToString();
        Grouped = dataRow["_GROUPED"] != DBNull.Value && Convert.ToBoolean(dataRow["_GROUPED"]);
        Icon = dataRow["_ICON"].ToString();
    }
}
