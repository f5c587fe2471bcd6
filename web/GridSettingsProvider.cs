/*
 * Declares a flag set of grid setting kinds and numbered status codes for stock items and agents.
 */
using System.Web.UI;

[System.Flags]
public enum GridSettingsType
{
    Paging = 1,
    Sorting = 2,
    Filtering = 4,
    Grouping = 8,
    ColumnSettings = 16,
    All = 32,
}

public enum STOCKSTATUS
{
    stock = 0,
    inuse = 1,
    pendingdisposal=2,
    disposed=3

}

public enum AGENTSTATUS
{
    notdeployed=0,
    deployed=1,
    Running=2

}
