/*
 * Holds audited items loaded one per DataTable row and answers lookups by category string, matched
 * either exactly or as a text prefix.
 */
using System.Collections.Generic;
using System.Data;
using System;

public class AuditedItemList : List<AuditedItem>
{
    public AuditedItemList()
    {
    }

    public AuditedItemList(DataTable dataTable)
    {
        foreach (DataRow dataRow in dataTable.Rows)
            Add(new AuditedItem(dataRow));
    }

    /// <summary>
    /// The match is exact and case-sensitive; an empty list comes back when nothing matches.
    /// </summary>
    public List<AuditedItem> GetItemsInCategory(string categoryName)
    {
        List<AuditedItem> entries = new List<AuditedItem>();

        foreach (AuditedItem entry in this)
            if (entry.Category == categoryName)
                entries.Add(entry);

        return entries;
    }
    /// <summary>
    /// The prefix match is plain text, so "Hard" also matches "Hardware". Each category is added
    /// once, in first-seen order, and categoryName itself is included if some entry has it.
    /// </summary>
    public List<string> GetChildrenInCategory(string categoryName)
    {
        List<string> entries = new List<string>();

        foreach (AuditedItem entry in this)
            if (entry.Category.StartsWith(categoryName) )
                if(!entries.Contains(entry.Category))
                    entries.Add(entry.Category);

        return entries;

    }
    /// <summary>
    /// Returns Grouped of the first prefix-matching entry whose CharCount is exactly one more than
    /// the parent's, so same-level and deeper entries are skipped; returns false if none qualifies.
    /// </summary>
    public bool IsGrouped(string categoryName)
    {
        int nParentCount = LayUtil.CharCount(categoryName, "|");
        foreach (AuditedItem entry in this)
        {
            if (entry.Category.StartsWith(categoryName))
            {
                int nChildCount = LayUtil.CharCount(entry.Category, "|");
                if (   nChildCount == nParentCount + 1)
                {
                    return entry.Grouped;
                }
            }
        }
        return false;

    }
    public AuditedItem FindItemByName(string category, string name)
    {
        foreach (AuditedItem entry in this)
            if (entry.Name == name && entry.Category == category)
                return entry;
        return null;
    }
}
