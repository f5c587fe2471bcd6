/*
 * Holds a report definition: naming, master table, grouping and sorting, trend and date range
 * settings, chart options, the selected and filter field lists, and a per-field summary map. It
 * can be built three ways: with defaults, from a stored database row, or from an XML document. The
 * row constructor decodes the field lists from base64 BinaryFormatter data through
 * StringListBinder, which admits only string list types. The XML constructor reads settings from
 * root attributes and the field lists from the detail and filter elements. The properties are
 * plain get/set with no checks.
 */
using System;
using System.Data;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;

public class Report
{
    string _name, _group;
    string _masterTableName, _groupByField, _sortByField, _sortDirection;
    string _type;
    string _trendField, _timePeriod;
    string _daterngtype, _daterngval1, _daterngval2;
    string _chartType, _chartOrientation;
    bool   _showSummaryGrid;
    /// <summary>
    /// Field texts in the form "table.field" that the report filters on.
    /// </summary>
    List<string> _filterFields;
    List<string> _selectedFields;
    /// <summary>
    /// Maps each selected field text to its summary attribute string; only the default and XML
    /// constructors create it.
    /// </summary>
    Hashtable htSummary;
    
    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    public string Group
    {
        get { return _group; }
        set { _group = value; }
    }

    public string MasterTableName
    {
        get { return _masterTableName; }
        set { _masterTableName = value; }
    }
        
    public string GroupByField
    {
        get { return _groupByField; }
        set { _groupByField = value; }
    }
        
    public string SortByField
    {
        get { return _sortByField; }
        set { _sortByField = value; }
    }
        
    public string SortDirection
    {
        get { return _sortDirection; }
        set { _sortDirection = value; }
    }
            
    public string Type
    {
        get { return _type; }
        set { _type = value; }
    }

    public string TrendField
    {
        get { return _trendField; }
        set { _trendField = value; }
    }

    public string TimePeriod
    {
        get { return _timePeriod; }
        set { _timePeriod = value; }
    }

    public string DateRangeType 
    {
        get { return _daterngtype; }
        set { _daterngtype = value; }
    }

    public string DateRangeValue1
    {
        get { return _daterngval1; }
        set { _daterngval1 = value; }
    }
    
    public string DateRangeValue2
    {
        get { return _daterngval2; }
        set { _daterngval2 = value; }
    }
    
    public string ChartType
    {
        get { return _chartType; }
        set { _chartType = value; }
    }

    public string ChartOrientation
    {
        get { return _chartOrientation; }
        set { _chartOrientation = value; }
    }
        
    public bool ShowSummaryGrid
    {
        get { return _showSummaryGrid; }
        set { _showSummaryGrid = value; }
    }

    public List<string> FilterFields
    {
        get { return _filterFields; }
        set { _filterFields = value; }
    }

    public List<string> SelectedFields
    {
        get { return _selectedFields; }
        set { _selectedFields = value; }
    }

    public Hashtable FieldsSummary
    {
        get { return htSummary; }
        set { htSummary = value; }
    }

    public Report()
    {
        _name = "";
        // New reports default to the "request" group, while the other constructors take the group
        // from the XML or leave it unset.
        _group = "request";
        _masterTableName = "";

        _groupByField = "";
        _sortByField = "";
        _sortDirection = "";

        _type = "";
        _trendField = "";
        _timePeriod = "";
        _daterngtype = "";
        _daterngval1 = "";
        _daterngval2 = "";
        _chartType = "";
        _chartOrientation = "";
        _showSummaryGrid = false;

        _filterFields = new List<string>();
        _selectedFields = new List<string>();

        htSummary = new Hashtable(); 
    }

    /// <summary>
    /// The name, type and master table columns are cast directly, so a DBNull there throws
    /// InvalidCastException. The nullable columns become "" or false. This constructor leaves
    /// group, sort, date range fields and htSummary null, so FieldsSummary returns null for reports
    /// built from a row.
    /// </summary>
    public Report(DataRow row)
    {
        this._name = (string)row["sys_report_name"];
        this._type = (string)row["sys_report_type"];
        this._masterTableName = (string)row["sys_report_mastertable"];
        this._groupByField = row.IsNull("sys_report_groupbyfield") ? string.Empty : (string)row["sys_report_groupbyfield"];
        this._trendField = row.IsNull("sys_report_trendfield") ? string.Empty : (string)row["sys_report_trendfield"];
        this._timePeriod = row.IsNull("sys_report_timeperiod") ? string.Empty : (string)row["sys_report_timeperiod"];
        this._timePeriod = row.IsNull("sys_report_timeperiod") ? string.Empty : (string)row["sys_report_timeperiod"];
        this._timePeriod = row.IsNull("sys_report_timeperiod") ? string.Empty : (string)row["sys_report_timeperiod"];

        this._chartType = row.IsNull("sys_report_charttype") ? string.Empty : (string)row["sys_report_charttype"];
        this._chartOrientation = row.IsNull("sys_report_chartorientation") ? string.Empty : (string)row["sys_report_chartorientation"];
        this._showSummaryGrid = row.IsNull("sys_report_summarygrid") ? false : (bool)row["sys_report_summarygrid"];

        // The column holds base64 text of a BinaryFormatter stream; an empty column becomes a new
        // empty list, so the field lists are never null after this constructor.
        if (!row.IsNull("sys_report_filterfields"))
        {
            BinaryFormatter b = new BinaryFormatter();
            // The binder stops deserialization with an exception if the stream names any type
            // other than List<string>, string or string[].
            b.Binder = new StringListBinder();
            MemoryStream m = new MemoryStream(Convert.FromBase64String((string)row["sys_report_filterfields"]));
            this._filterFields = (List<string>)b.Deserialize(m);
        }
        else
        {
            this._filterFields = new List<string>();
        }

        if (!row.IsNull("sys_report_selectedfields"))
        {
            BinaryFormatter b = new BinaryFormatter();
            b.Binder = new StringListBinder();
            MemoryStream m = new MemoryStream(Convert.FromBase64String((string)row["sys_report_selectedfields"]));
            this._selectedFields = (List<string>)b.Deserialize(m);
        }
        else
        {
            this._selectedFields = new List<string>();
        }
    }

    public Report(XmlDocument xml)
    {
        // GetAttribute returns "" for a missing attribute, so absent settings become empty strings
        // rather than null.
        this._name = xml.DocumentElement.GetAttribute("name");
        this._group = xml.DocumentElement.GetAttribute("group");
        this._type = xml.DocumentElement.GetAttribute("type");
        this._masterTableName = xml.DocumentElement.GetAttribute("mastertable");
        this._groupByField = xml.DocumentElement.GetAttribute("groupbyfield");
        this._sortByField = xml.DocumentElement.GetAttribute("sortbyfield");
        this._sortDirection = xml.DocumentElement.GetAttribute("sortdirection");
        this._trendField = xml.DocumentElement.GetAttribute("trendfield");
        this._timePeriod = xml.DocumentElement.GetAttribute("timeperiod");
        this._daterngtype = xml.DocumentElement.GetAttribute("trenddaterangetype");
        this._daterngval1 = xml.DocumentElement.GetAttribute("trenddaterangevalue1");
        this._daterngval2 = xml.DocumentElement.GetAttribute("trenddaterangevalue2");
        this._chartType = xml.DocumentElement.GetAttribute("charttype");
        this._chartOrientation = xml.DocumentElement.GetAttribute("chartorientation");
        // Only the exact lowercase text "true" turns the summary grid on; "True" or "1" leave it
        // off.
        if (xml.DocumentElement.GetAttribute("showsummarygrid") == "true")
        {
            this._showSummaryGrid = true;
        }
        else
        {
            this._showSummaryGrid = false;
        }

        this._filterFields = new List<string>();
        this._selectedFields = new List<string>();
        htSummary = new Hashtable();

        XmlNode xn;
        // The document must contain a detail element whose children are all elements: Item(0) is
        // null when it is absent, and the XmlElement cast in foreach fails on comment or text
        // nodes.
        xn = xml.GetElementsByTagName("detail").Item(0);
        foreach (XmlElement node in xn.ChildNodes)
        {
            // Field text is expected as "table.field"; fields whose second part is "LNK" are
            // skipped, and a value with no dot is kept.
            string[] aryText = node.InnerText.Split('.');
            if (aryText.Length < 2 || aryText[1] != "LNK")
            {
                // Child names are matched case-insensitively on a "field" prefix, so "field1" and
                // "FIELD2" count; the length test stops Substring from throwing on shorter names
                // such as "col". A repeated field text is listed twice, but its summary entry
                // keeps only the last value.
                if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "field")
                {
                    this._selectedFields.Add(node.InnerText);
                    htSummary[node.InnerText] = node.GetAttribute("summary");
                }
            }
        }

        // Same preconditions as the detail element. Here any child whose name starts with "filter"
        // is kept, including texts whose second part is "LNK".
        xn = xml.GetElementsByTagName("filter").Item(0);
        foreach (XmlElement node in xn.ChildNodes)
        {
            if (node.Name.Length >= 6 && node.Name.Substring(0, 6).ToLower() == "filter")
            {
                this._filterFields.Add(node.InnerText);
            }
        }

    }

    /// <summary>
    /// Limits what BinaryFormatter may create when reading stored field lists.
    /// </summary>
    private sealed class StringListBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            // With throwOnError false, an unknown type name gives null, which fails the comparison
            // below and reaches the exception.
            System.Type t = System.Type.GetType(typeName + ", " + assemblyName, false);
            if (t == typeof(List<string>) || t == typeof(string) || t == typeof(string[]))
                return t;
            throw new SerializationException("Unexpected type in stored field list: " + typeName);
        }
    }
}
