// The data binding base of the schedule data providers, written from its callers (ActivityBinding,
// AppointmentBinding, ResourceBinding): each XxxMember property of a binding names the data column
// for the object property given by its WebScheduleDataBinding attribute; the base class builds
// activities and resources from data rows (and writes them back) through those attributes.
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Reflection;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.WebSchedule;

namespace Infragistics.WebUI.Data
{
    /// <summary>Names the property of a schedule object that a binding member fills, and the data type of its column.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class WebScheduleDataBindingAttribute : Attribute
    {
        public WebScheduleDataBindingAttribute(Type objectType, string propertyName, Type dataType)
        {
            ObjectType = objectType; PropertyName = propertyName; DataType = dataType;
        }

        public Type ObjectType { get; private set; }
        public string PropertyName { get; private set; }
        public Type DataType { get; private set; }
    }

    /// <summary>Maps the columns of a data source to the properties of a kind of schedule object.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class ScheduleDataBinding : WebObjectBase
    {
        /// <summary>The schedule the objects made by this binding belong to.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal WebScheduleInfo WebScheduleInfo { get; internal set; }

        /// <summary>The column holding the key of the object's record.</summary>
        public abstract string DataKeyMember { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ResetDataKeyMember() { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeDataKeyMember() { return false; }

        /// <summary>Whether any member differs from its default (so the binding is persisted).</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerialize() { return ShouldSerializeDataKeyMember(); }

        protected internal abstract object CreateInstance();

        protected internal abstract void SetDataKeyProperty(object instance, object[] keyValue);

        protected internal abstract Type UnderlyingType { get; }

        /// <summary>Builds an object from a data row: its data key and every bound member whose column the row has.</summary>
        internal object CreateFromRow(DataRow row)
        {
            object instance = CreateInstance();
            DataColumnCollection columns = row.Table.Columns;
            string keyColumn = DataKeyMember;
            if (!string.IsNullOrEmpty(keyColumn) && columns.Contains(keyColumn) && !(row[keyColumn] is DBNull))
                SetDataKeyProperty(instance, new object[] { row[keyColumn] });
            foreach (PropertyInfo member in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                WebScheduleDataBindingAttribute attr = (WebScheduleDataBindingAttribute)Attribute.GetCustomAttribute(member, typeof(WebScheduleDataBindingAttribute));
                if (attr == null || !attr.ObjectType.IsInstanceOfType(instance)) continue;
                string column = member.GetValue(this, null) as string;
                if (string.IsNullOrEmpty(column) || !columns.Contains(column)) continue;
                object value = row[column];
                if (value is DBNull) continue;
                PropertyInfo target = instance.GetType().GetProperty(attr.PropertyName);
                if (target != null && target.CanWrite) target.SetValue(instance, ToProperty(value, target.PropertyType), null);
            }
            return instance;
        }

        /// <summary>Writes the bound properties of an object into a data row (columns the table has).</summary>
        internal void FillRow(object instance, DataRow row)
        {
            DataColumnCollection columns = row.Table.Columns;
            foreach (PropertyInfo member in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                WebScheduleDataBindingAttribute attr = (WebScheduleDataBindingAttribute)Attribute.GetCustomAttribute(member, typeof(WebScheduleDataBindingAttribute));
                if (attr == null || !attr.ObjectType.IsInstanceOfType(instance)) continue;
                string column = member.GetValue(this, null) as string;
                if (string.IsNullOrEmpty(column) || !columns.Contains(column) || column == DataKeyMember) continue;
                PropertyInfo source = instance.GetType().GetProperty(attr.PropertyName);
                if (source == null) continue;
                object value = ToColumn(source.GetValue(instance, null), columns[column].DataType);
                row[column] = value ?? DBNull.Value;
            }
        }

        private static object ToProperty(object value, Type type)
        {
            if (type.IsInstanceOfType(value)) return value;
            if (type == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
            if (type == typeof(TimeSpan)) return TimeSpan.FromSeconds(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            if (type == typeof(SmartDate)) return new SmartDate(Convert.ToDateTime(value, CultureInfo.InvariantCulture));
            if (type == typeof(bool))
            {
                string s = value.ToString();
                return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
            }
            if (type.IsEnum) return Enum.ToObject(type, Convert.ToInt32(value, CultureInfo.InvariantCulture));
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static object ToColumn(object value, Type columnType)
        {
            if (value == null) return null;
            if (value is TimeSpan) value = ((TimeSpan)value).TotalSeconds;
            else if (value is SmartDate) value = ((SmartDate)value).Value;
            else if (value is Enum) value = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            if (columnType.IsInstanceOfType(value)) return value;
            if (columnType == typeof(Guid)) return new Guid(value.ToString());
            if (columnType == typeof(bool) && !(value is bool)) return value.ToString() == "1";
            return Convert.ChangeType(value, columnType, CultureInfo.InvariantCulture);
        }
    }

    public class InitializeActivityEventArgs : EventArgs
    {
        public InitializeActivityEventArgs(Activity activity, DataRow row) { Activity = activity; Row = row; }
        public Activity Activity { get; private set; }
        public DataRow Row { get; private set; }
    }

    public class InitializeRecurrenceEventArgs : EventArgs
    {
        public InitializeRecurrenceEventArgs(Activity activity, DataRow row) { Activity = activity; Row = row; }
        public Activity Activity { get; private set; }
        public DataRow Row { get; private set; }
    }

    public class InitializeResourceEventArgs : EventArgs
    {
        public InitializeResourceEventArgs(Resource resource, DataRow row) { Resource = resource; Row = row; }
        public Resource Resource { get; private set; }
        public DataRow Row { get; private set; }
    }

    public class DataProviderErrorEventArgs : EventArgs
    {
        public DataProviderErrorEventArgs(ErrorCondition condition, Exception exception) { Condition = condition; Exception = exception; }
        public ErrorCondition Condition { get; private set; }
        public Exception Exception { get; private set; }
        /// <summary>Set by a handler that dealt with the error, so it is not thrown.</summary>
        public bool Handled { get; set; }
    }
}
