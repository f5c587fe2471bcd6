// The schedule data providers, written from their callers (the calendar pages, WebScheduleSqlClient-
// and WebScheduleOleDbProvider): a provider attaches itself to the WebScheduleInfo named by its
// WebScheduleInfoID, loads resources and activities through its bindings and stores changes.
// WebScheduleGenericDataProvider works on data sets the page supplies (changes are made in memory);
// WebScheduleDbProvider reads and writes the schedule tables of a database with parameterized SQL.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web.UI;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.WebSchedule;

namespace Infragistics.WebUI.Data
{
    /// <summary>Common part of the schedule data providers.</summary>
    [NonVisualControl, ParseChildren(true), PersistChildren(false)]
    public abstract class WebScheduleDataProviderBase : Control, IDataFetch, IDataUpdate
    {
        /// <summary>
        /// Both bindings are created on first access by their properties below.
        /// </summary>
        private AppointmentBinding appointmentBinding;
        private ResourceBinding resourceBinding;

        public event InitializeActivityEventHandler InitializeActivity;
        public event InitializeResourceEventHandler InitializeResource;
        /// <summary>
        /// Raised by OnError so the page can inspect a failure and mark it handled.
        /// </summary>
        public event DataProviderErrorEventHandler DataProviderError;

        /// <summary>ID of the WebScheduleInfo this provider serves.</summary>
        [DefaultValue(""), IDReferenceProperty(typeof(WebScheduleInfo))]
        public string WebScheduleInfoID
        {
            get { return ViewState["WebScheduleInfoID"] as string ?? string.Empty; }
            set { ViewState["WebScheduleInfoID"] = value; }
        }

        /// <summary>Columns of the activity (appointment) records.</summary>
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AppointmentBinding AppointmentBinding
        {
            get { if (appointmentBinding == null) appointmentBinding = new AppointmentBinding(); return appointmentBinding; }
        }

        /// <summary>Columns of the resource records.</summary>
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ResourceBinding ResourceBinding
        {
            get { if (resourceBinding == null) resourceBinding = new ResourceBinding(); return resourceBinding; }
        }

        protected WebScheduleInfo FindScheduleInfo()
        {
            // An empty id gives null. The search starts at the provider's naming container and
            // walks outward, so an info control in an enclosing container is found when it is not
            // beside the provider.
            if (WebScheduleInfoID.Length == 0) return null;
            for (Control c = NamingContainer; c != null; c = c.NamingContainer)
            {
                WebScheduleInfo info = c.FindControl(WebScheduleInfoID) as WebScheduleInfo;
                if (info != null) return info;
            }
            return null;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // The provider registers itself with the info control during Init; when none is found,
            // nothing is registered and no error is raised.
            WebScheduleInfo info = FindScheduleInfo();
            if (info != null) info.DataProvider = this;
        }

        /// <summary>Reports an error; rethrows unless a handler marked it handled.</summary>
        protected void OnError(ErrorCondition condition, Exception ex)
        {
            DataProviderErrorEventArgs e = new DataProviderErrorEventArgs(condition, ex);
            if (DataProviderError != null) DataProviderError(this, e);
            // Handlers run first, and the exception is thrown again unless one of them set
            // Handled; with no handler attached it is always thrown.
            if (!e.Handled) throw ex;
        }

        /// <summary>Adds the resources of a table to the schedule.</summary>
        protected void LoadResources(WebScheduleInfo info, DataTable table)
        {
            if (table == null) return;
            // The binding is given the info control before any resource is created from a row.
            ResourceBinding.WebScheduleInfo = info;
            foreach (DataRow row in table.Rows)
            {
                // Deleted rows are skipped because reading the current values of a deleted DataRow
                // throws.
                if (row.RowState == DataRowState.Deleted) continue;
                Resource r = (Resource)ResourceBinding.CreateFromRow(row);
                // A resource without a Key takes its data key as trimmed text, so data key 42
                // gives Key "42".
                if (r.Key == null && r.DataKey != null) r.Key = r.DataKey.ToString().Trim();
                // Handlers see each resource together with its source row before it is added, so
                // they can change it.
                if (InitializeResource != null) InitializeResource(this, new InitializeResourceEventArgs(r, row));
                // A resource whose key is already among VisibleResources is not added again, so
                // repeated fetches don't duplicate resources.
                if (info.VisibleResources.GetResourceFromKey(r.Key) == null) info.VisibleResources.Add(r);
            }
        }

        /// <summary>Adds the activities of a table that start within the range to the schedule.</summary>
        protected void LoadActivities(WebScheduleInfo info, DataTable table, DateTime fromUtc, DateTime toUtc)
        {
            if (table == null) return;
            AppointmentBinding.WebScheduleInfo = info;
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;
                Activity a = (Activity)AppointmentBinding.CreateFromRow(row);
                if (a.Key == null && a.DataKey != null) a.Key = a.DataKey.ToString().Trim();
                DateTime start = a.StartDateTimeUtc.Value;
                // Keeps activities that overlap the range. For the range 9:00 to 17:00, an
                // activity from 8:00 lasting 30 minutes ends at 8:30 and is skipped. One from
                // 16:30 lasting two hours is kept, one ending exactly at 9:00 is kept, and one
                // starting exactly at 17:00 is skipped.
                if (start + a.Duration < fromUtc || start >= toUtc) continue;
                if (InitializeActivity != null) InitializeActivity(this, new InitializeActivityEventArgs(a, row));
                info.Activities.Add(a);
            }
        }

        public abstract void FetchResources(WebScheduleInfo info);
        public abstract void FetchActivities(WebScheduleInfo info, DateTime fromUtc, DateTime toUtc);
        public abstract void AddActivity(Activity activity);
        public abstract void UpdateActivity(Activity activity);
        public abstract void RemoveActivity(Activity activity);

        /// <summary>
        /// Renders nothing because the provider is a non-visual control.
        /// </summary>
        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>A provider over data sets (DataSet, DataTable, DataView) the page supplies.</summary>
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("WebScheduleGenericDataProvider")]
    [ToolboxData("<{0}:WebScheduleGenericDataProvider runat=server></{0}:WebScheduleGenericDataProvider>")]
    public class WebScheduleGenericDataProvider : WebScheduleDataProviderBase, IUltraLicensedComponent
    {
        private UltraLicense license;

        public WebScheduleGenericDataProvider()
        {
            try { license = LicenseManager.Validate(typeof(WebScheduleGenericDataProvider), this) as UltraLicense; }
            catch (NullReferenceException) { }
        }

        UltraLicense IUltraLicensedComponent.License { get { return license; } }

        /// <summary>
        /// The data sources are plain properties, not view state, so the page must set them again
        /// on every request.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object ActivityDataSource { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object ResourceDataSource { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object VarianceDataSource { get; set; }

        /// <summary>Table of ActivityDataSource holding the activities (default "Appointments").</summary>
        [DefaultValue("")]
        public string ActivityDataMember
        {
            // Stored in view state; reads as an empty string when unset.
            get { return ViewState["ActivityDataMember"] as string ?? string.Empty; }
            set { ViewState["ActivityDataMember"] = value; }
        }

        /// <summary>Table of ResourceDataSource holding the resources (default "Resources").</summary>
        [DefaultValue("")]
        public string ResourceDataMember
        {
            get { return ViewState["ResourceDataMember"] as string ?? string.Empty; }
            set { ViewState["ResourceDataMember"] = value; }
        }

        /// <summary>The table of a data source: the named member, the default-named table, or the first table.</summary>
        private static DataTable ResolveTable(object source, string member, string defaultName)
        {
            // An IListSource that is neither a DataSet nor a DataTable is replaced by its list, so
            // a DataView it returns is handled below.
            if (source is IListSource && !(source is DataSet) && !(source is DataTable))
                source = ((IListSource)source).GetList();
            DataSet ds = source as DataSet;
            // The named member is used when present, then the default name, then the first table.
            // An unknown member therefore falls back silently; for example, a missing "Events"
            // with no "Appointments" table returns table 0.
            if (ds != null)
            {
                if (member.Length > 0 && ds.Tables.Contains(member)) return ds.Tables[member];
                if (ds.Tables.Contains(defaultName)) return ds.Tables[defaultName];
                return ds.Tables.Count > 0 ? ds.Tables[0] : null;
            }
            if (source is DataTable) return (DataTable)source;
            if (source is DataView) return ((DataView)source).Table;
            // Any other kind of source gives null, so fetches load nothing and the change methods
            // below do nothing.
            return null;
        }

        /// <summary>
        /// Resolved again on every access, so changes to the source or member between calls take
        /// effect.
        /// </summary>
        private DataTable ActivityTable { get { return ResolveTable(ActivityDataSource, ActivityDataMember, "Appointments"); } }

        public override void FetchResources(WebScheduleInfo info)
        {
            LoadResources(info, ResolveTable(ResourceDataSource, ResourceDataMember, "Resources"));
        }

        public override void FetchActivities(WebScheduleInfo info, DateTime fromUtc, DateTime toUtc)
        {
            LoadActivities(info, ActivityTable, fromUtc, toUtc);
        }

        private DataRow FindRow(DataTable table, Activity activity)
        {
            string key = AppointmentBinding.DataKeyMember;
            // Returns null when there is no table, the activity has no data key, or the key column
            // is absent.
            if (table == null || activity.DataKey == null || !table.Columns.Contains(key)) return null;
            foreach (DataRow row in table.Rows)
                if (row.RowState != DataRowState.Deleted && row[key].ToString().Trim() == activity.DataKey.ToString().Trim()) return row;
            return null;
        }

        public override void AddActivity(Activity activity)
        {
            DataTable table = ActivityTable;
            if (table == null) return;
            DataRow row = table.NewRow();
            string key = AppointmentBinding.DataKeyMember;
            // The key is converted to the column's type, for example "12" to Int32 12; a key that
            // cannot convert makes ChangeType throw.
            if (activity.DataKey != null && table.Columns.Contains(key))
                row[key] = Convert.ChangeType(activity.DataKey, table.Columns[key].DataType);
            AppointmentBinding.FillRow(activity, row);
            // The new row has state Added until the data set's changes are accepted or saved.
            table.Rows.Add(row);
        }

        public override void UpdateActivity(Activity activity)
        {
            DataRow row = FindRow(ActivityTable, activity);
            // An activity with no matching row is ignored.
            if (row != null) AppointmentBinding.FillRow(activity, row);
        }

        public override void RemoveActivity(Activity activity)
        {
            DataRow row = FindRow(ActivityTable, activity);
            // Delete marks the row Deleted, or removes it at once if it was Added and never
            // accepted; that is why loads and FindRow skip Deleted rows.
            if (row != null) row.Delete();
        }
    }

    /// <summary>A provider over the schedule tables of a database (Resources, Activities).</summary>
    public abstract class WebScheduleDbProvider : WebScheduleDataProviderBase
    {
        /// <summary>Version of the schedule tables this provider reads.</summary>
        public static readonly string SCHEMAVERSION = "3";

        protected internal bool _shouldUseStoredProcs;

        /// <summary>Connection string of the schedule database (ConnectionStringDefault when unset).</summary>
        [DefaultValue("")]
        public string ConnectionString
        {
            // A null or empty stored value falls back to ConnectionStringDefault.
            get { string s = ViewState["ConnectionString"] as string; return string.IsNullOrEmpty(s) ? ConnectionStringDefault : s; }
            set { ViewState["ConnectionString"] = value; }
        }

        protected abstract string ConnectionStringDefault { get; }

        protected virtual bool UseStoredProcedureDefault { get { return false; } }

        protected abstract IDbConnection CreateConnection(string connectionStr);

        /// <summary>Whether a data source control on the page can supply this provider's connection.</summary>
        protected virtual bool FilterDataSource(DataSourceControl source) { return false; }

        /// <summary>The SQL function giving the current UTC time.</summary>
        protected abstract string GetTimestampFunction();

        private DataTable Query(string sql, params object[] args)
        {
            // Each call opens and disposes its own connection. Arguments become parameters @p0,
            // @p1 and so on in the order given, and null is sent as DBNull.
            using (IDbConnection cn = CreateConnection(ConnectionString))
            using (IDbCommand cmd = cn.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; i < args.Length; i++)
                {
                    IDbDataParameter p = cmd.CreateParameter();
                    p.ParameterName = "@p" + i;
                    p.Value = args[i] ?? DBNull.Value;
                    cmd.Parameters.Add(p);
                }
                cn.Open();
                DataTable table = new DataTable();
                // All rows are loaded into the table before the reader and connection are
                // disposed, so the result stays usable afterwards.
                using (IDataReader r = cmd.ExecuteReader()) table.Load(r);
                return table;
            }
        }

        private void Execute(string sql, IList values)
        {
            using (IDbConnection cn = CreateConnection(ConnectionString))
            using (IDbCommand cmd = cn.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; i < values.Count; i++)
                {
                    IDbDataParameter p = cmd.CreateParameter();
                    p.ParameterName = "@p" + i;
                    p.Value = values[i] ?? DBNull.Value;
                    cmd.Parameters.Add(p);
                }
                cn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        public override void FetchResources(WebScheduleInfo info)
        {
            // Any failure is reported as NoConnection. If a handler marks it handled, nothing is
            // loaded and no exception escapes.
            try { LoadResources(info, Query("SELECT * FROM Resources")); }
            catch (Exception ex) { OnError(ErrorCondition.NoConnection, ex); }
        }

        public override void FetchActivities(WebScheduleInfo info, DateTime fromUtc, DateTime toUtc)
        {
            // The database filters only on start before toUtc; LoadActivities then drops the
            // activities that end before fromUtc.
            try { LoadActivities(info, Query("SELECT * FROM Activities WHERE StartDateTimeUtc < @p0", toUtc), fromUtc, toUtc); }
            catch (Exception ex) { OnError(ErrorCondition.NoConnection, ex); }
        }

        /// <summary>Column values of an activity, by column name, from the bindings.</summary>
        private DataRow ActivityRow(Activity activity, DataTable schema)
        {
            // The row is built from the schema so FillRow sees the table's columns; it is never
            // added to that table.
            DataRow row = schema.NewRow();
            AppointmentBinding.FillRow(activity, row);
            return row;
        }

        public override void AddActivity(Activity activity)
        {
            try
            {
                // The WHERE 1 = 0 condition returns no rows, only the column schema of Activities.
                DataTable schema = Query("SELECT * FROM Activities WHERE 1 = 0");
                DataRow row = ActivityRow(activity, schema);
                ArrayList names = new ArrayList(), marks = new ArrayList(), values = new ArrayList();
                foreach (DataColumn c in schema.Columns)
                {
                    // The key column and columns the binding left as DBNull are left out of the
                    // statement. With columns Id, Subject and Location, DataKeyMember Id and a
                    // null Location, the result is "INSERT INTO Activities (Subject) VALUES
                    // (@p0)".
                    if (c.ColumnName == AppointmentBinding.DataKeyMember || row[c] is DBNull) continue;
                    // Each mark is numbered by the current value count, which keeps marks and
                    // values aligned.
                    names.Add(c.ColumnName); marks.Add("@p" + values.Count); values.Add(row[c]);
                }
                Execute("INSERT INTO Activities (" + string.Join(", ", (string[])names.ToArray(typeof(string))) + ") VALUES (" + string.Join(", ", (string[])marks.ToArray(typeof(string))) + ")", values);
            }
            catch (Exception ex) { OnError(ErrorCondition.DataError, ex); }
        }

        public override void UpdateActivity(Activity activity)
        {
            try
            {
                DataTable schema = Query("SELECT * FROM Activities WHERE 1 = 0");
                DataRow row = ActivityRow(activity, schema);
                ArrayList sets = new ArrayList(), values = new ArrayList();
                foreach (DataColumn c in schema.Columns)
                {
                    if (c.ColumnName == AppointmentBinding.DataKeyMember) continue;
                    // Every column except the key is set, including null ones, which Execute sends
                    // as DBNull.
                    sets.Add(c.ColumnName + " = @p" + values.Count); values.Add(row[c]);
                }
                // The key value goes last, so its mark is the last number. Two other columns A and
                // B give "SET A = @p0, B = @p1 WHERE Id = @p2".
                values.Add(activity.DataKey);
                Execute("UPDATE Activities SET " + string.Join(", ", (string[])sets.ToArray(typeof(string))) + " WHERE " + AppointmentBinding.DataKeyMember + " = @p" + (values.Count - 1), values);
            }
            catch (Exception ex) { OnError(ErrorCondition.DataError, ex); }
        }

        public override void RemoveActivity(Activity activity)
        {
            // Deletes by data key; a key that matches no row changes nothing and raises no error.
            try { Execute("DELETE FROM Activities WHERE " + AppointmentBinding.DataKeyMember + " = @p0", new object[] { activity.DataKey }); }
            catch (Exception ex) { OnError(ErrorCondition.DataError, ex); }
        }
    }
}
