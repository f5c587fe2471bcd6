using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;

using System.Data;
using System.Data.SqlClient;

namespace CyleLia
{
    /// <summary>
    /// This class is used to keep / manage a report object
    /// </summary>
    public class Report
    {
        // Private Variables
        private string _name;
        private string _group;

        private string _masterTableName;
        private string _groupByField;
        private string _type;
        private string _trendField;
        private string _timePeriod;
        private string _chartType;
        private string _chartOrientation;
        private string _daterngtype;
        private string _daterngval1;
        private string _daterngval2;
        private bool _showSummaryGrid;

        private List<string> _filterFields;
        private List<string> _selectedFields;

        private Hashtable htSummary;

        // Public Property

        /// <summary>
        /// Name of the Report, default is empty string
        /// </summary>
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }

        /// <summary>
        /// Category of the Report, default is "request"
        /// </summary>
        public string Group
        {
            set { _group = value; }
            get { return _group; }
        }

        /// <summary>
        /// Table name of the master table, default is empty string
        /// </summary>
        public string MasterTableName
        {
            set { _masterTableName = value; }
            get { return _masterTableName; }
        }

        /// <summary>
        /// Table field name of the Group By Field, default is empty string
        /// </summary>
        public string GroupByField
        {
            set { _groupByField = value; }
            get { return _groupByField; }
        }

        /// <summary>
        /// Type of the Report, default is empty string, other value "chart", "trend"
        /// </summary>
        public string Type
        {
            set { _type = value; }
            get { return _type; }
        }

        /// <summary>
        /// Table field name of the Trend Field, default is empty string
        /// </summary>
        public string TrendField
        {
            set { _trendField = value; }
            get { return _trendField; }
        }

        /// <summary>
        /// Grouping time period, default is empty string, other value "Year", "Month", "Weekday"
        /// </summary>
        public string TimePeriod
        {
            set { _timePeriod = value; }
            get { return _timePeriod; }
        }

        /// <summary>
        /// Grouping Date Range Type, default is empty string, other value "Year", "Month", "DateRange"
        /// </summary>
        public string DateRangeType
        {
            set { _daterngtype = value; }
            get { return _daterngtype; }
        }

        /// <summary>
        /// Grouping date range value start point
        /// </summary>
        public string DateRangeValue1
        {
            set { _daterngval1 = value; }
            get { return _daterngval1; }
        }

        /// <summary>
        /// Grouping date range value end point
        /// </summary>
        public string DateRangeValue2
        {
            set { _daterngval2 = value; }
            get { return _daterngval2; }
        }

        /// <summary>
        /// Type of the chart, default is empty string, other value "Bar", "Pie", "Column"
        /// </summary>
        public string ChartType
        {
            set { _chartType = value; }
            get { return _chartType; }
        }

        /// <summary>
        /// Orientation of the chart, default is empty string, other value "Horizontal", "Vertical"
        /// </summary>
        public string ChartOrientation
        {
            set { _chartOrientation = value; }
            get { return _chartOrientation; }
        }

        /// <summary>
        /// Whether to show summary grid in the report, default is false
        /// </summary>
        public bool ShowSummaryGrid
        {
            set { _showSummaryGrid = value; }
            get { return _showSummaryGrid; }
        }

        /// <summary>
        /// All table field names used as Filter, default is new List<string>();
        /// </summary>
        public List<string> FilterFields
        {
            set { _filterFields = value; }
            get { return _filterFields; }
        }

        /// <summary>
        /// All table field names used to display in the Results part, default is new List<string>();
        /// </summary>
        public List<string> SelectedFields
        {
            set { _selectedFields = value; }
            get { return _selectedFields; }
        }
        
        /// <summary>
        /// Maps each selected field name to its summary setting; only the XML constructor fills it.
        /// </summary>
        public Hashtable FieldsSummary
        {
            get { return htSummary; }
            set { htSummary = value; }
        }

        public Report()
        {
            _name = "";
            _group = "request";

            _masterTableName = "";
            _groupByField = "";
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
        /// Builds a report from a stored row. Name, type and master table must be non-null or the
        /// casts throw; other text columns become empty strings on null.
        /// </summary>
        public Report(DataRow row)
        {
            _name = (string)row["sys_report_name"];
            _type = (string)row["sys_report_type"];

            _masterTableName = (string)row["sys_report_mastertable"];
            // Group, the date range values and FieldsSummary are not set here; Group and the date
            // range fields stay null and FieldsSummary is null.
            _groupByField = row.IsNull("sys_report_groupbyfield") ? string.Empty : (string)row["sys_report_groupbyfield"];

            _trendField = row.IsNull("sys_report_trendfield") ? string.Empty : (string)row["sys_report_trendfield"];

            _timePeriod = row.IsNull("sys_report_timeperiod") ? string.Empty : (string)row["sys_report_timeperiod"];
            _timePeriod = row.IsNull("sys_report_timeperiod") ? string.Empty : (string)row["sys_report_timeperiod"];
            _timePeriod = row.IsNull("sys_report_timeperiod") ? string.Empty : (string)row["sys_report_timeperiod"];

            _chartType = row.IsNull("sys_report_charttype") ? string.Empty : (string)row["sys_report_charttype"];
            _chartOrientation = row.IsNull("sys_report_chartorientation") ? string.Empty : (string)row["sys_report_chartorientation"];

            // A null summary grid column means false; a non-null value must be a SQL bit or the
            // cast throws.
            _showSummaryGrid = row.IsNull("sys_report_summarygrid") ? false : (bool)row["sys_report_summarygrid"];

            // Field lists are stored as base64 of a BinaryFormatter graph; the binder limits what
            // the graph may contain to strings and string lists.
            if (!row.IsNull("sys_report_filterfields"))
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                binFormatter.Binder = new StringListBinder();
                MemoryStream memStream = new MemoryStream(Convert.FromBase64String((string)row["sys_report_filterfields"]));
                _filterFields = (List<string>)binFormatter.Deserialize(memStream);
            }
            else
                _filterFields = new List<string>();

            if (!row.IsNull("sys_report_selectedfields"))
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                binFormatter.Binder = new StringListBinder();
                MemoryStream memStream = new MemoryStream(Convert.FromBase64String((string)row["sys_report_selectedfields"]));
                _selectedFields = (List<string>)binFormatter.Deserialize(memStream);
            }
            else
                _selectedFields = new List<string>();
        }

        /// <summary>
        /// Builds a report from saved XML. Missing attributes read as empty strings, but the detail
        /// and filter elements must exist or Item(0) is null and the loops throw.
        /// </summary>
        public Report(System.Xml.XmlDocument xml)
        {
            _name = xml.DocumentElement.GetAttribute("name");
            _group = xml.DocumentElement.GetAttribute("group");

            _type = xml.DocumentElement.GetAttribute("type");

            _masterTableName = xml.DocumentElement.GetAttribute("mastertable");
            _groupByField = xml.DocumentElement.GetAttribute("groupbyfield");
            _trendField = xml.DocumentElement.GetAttribute("trendfield");
            _timePeriod = xml.DocumentElement.GetAttribute("timeperiod");
            _daterngtype = xml.DocumentElement.GetAttribute("trenddaterangetype");
            _daterngval1 = xml.DocumentElement.GetAttribute("trenddaterangevalue1");
            _daterngval2 = xml.DocumentElement.GetAttribute("trenddaterangevalue2");

            _chartType = xml.DocumentElement.GetAttribute("charttype");
            _chartOrientation = xml.DocumentElement.GetAttribute("chartorientation");

            // Only the exact lowercase text "true" turns the summary grid on.
            if (xml.DocumentElement.GetAttribute("showsummarygrid") == "true")
                _showSummaryGrid = true;
            else
                _showSummaryGrid = false;


            _filterFields = new List<string>();
            _selectedFields = new List<string>();
            htSummary = new Hashtable();

            foreach (System.Xml.XmlElement xmlele in xml.GetElementsByTagName("detail").Item(0).ChildNodes)
            {
                // Skip lookup link fields, keep the summary setting of each selected field
                string[] aryText = xmlele.InnerText.Split('.');
                if (xmlele.Name.Length >= 5 && xmlele.Name.Substring(0, 5).ToLower() == "field" && (aryText.Length < 2 || aryText[1] != "LNK"))
                {
                    _selectedFields.Add(xmlele.InnerText);
                    // A repeated field is listed twice in SelectedFields but keeps only its last
                    // summary value here.
                    htSummary[xmlele.InnerText] = xmlele.GetAttribute("summary");
                }
            }

            foreach (System.Xml.XmlElement xmlele in xml.GetElementsByTagName("filter").Item(0).ChildNodes)
            {
                // Only children whose element name starts with "filter", in any case, are taken as
                // filter fields.
                if (xmlele.Name.Length >= 6 && xmlele.Name.Substring(0, 6).ToLower() == "filter")
                    _filterFields.Add(xmlele.InnerText);
            }

        }

        /// <summary>
        /// Only allows a list of strings to be read from the stored field lists
        /// </summary>
        private sealed class StringListBinder : SerializationBinder
        {
            public override System.Type BindToType(string assemblyName, string typeName)
            {
                // Matches a generic list of strings by the start of its full type name, whatever
                // assembly version follows.
                if (typeName != null && typeName.StartsWith("System.Collections.Generic.List`1[[System.String,", StringComparison.Ordinal))
                    return typeof(List<string>);
                if (typeName == "System.String")
                    return typeof(string);
                if (typeName == "System.String[]")
                    return typeof(string[]);
                throw new SerializationException("Unexpected type in report field list: " + typeName);
            }
        }
    }
}
