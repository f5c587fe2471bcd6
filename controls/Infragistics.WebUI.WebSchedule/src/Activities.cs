// The schedule's data objects: activities (appointments), resources and their collections, the enums
// of an activity, and the event arguments raised for them.
using System;
using System.Collections;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.WebSchedule
{
    /// <summary>How the time of an activity shows in the owner's availability.</summary>
    public enum ShowTimeAs
    {
        Free = 0, Tentative = 1, Busy = 2, OutOfOffice = 3
    }

    /// <summary>Importance of an activity.</summary>
    public enum Importance
    {
        Low = 0, Normal = 1, High = 2
    }

    /// <summary>State of an activity.</summary>
    public enum ActivityStatus
    {
        Normal = 0
    }

    /// <summary>An activity of the schedule: a span of time with subject, place, reminder and owner.</summary>
    [Serializable]
    public class Activity : WebDataObject
    {
        [NonSerialized] private WebScheduleInfo info;

        public Activity() { }

        public Activity(WebScheduleInfo info) { this.info = info; }

        /// <summary>The schedule the activity belongs to.</summary>
        public WebScheduleInfo WebScheduleInfo { get { return info; } set { info = value; } }

        public string Subject { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Location { get; set; } = string.Empty;
        public SmartDate StartDateTimeUtc { get; set; }
        public TimeSpan Duration { get; set; }
        public bool AllDayEvent { get; set; }
        public bool EnableReminder { get; set; }
        public TimeSpan ReminderInterval { get; set; }
        public ShowTimeAs ShowTimeAs { get; set; } = ShowTimeAs.Busy;
        public Importance Importance { get; set; } = Importance.Normal;
        public ActivityStatus Status { get; set; }
        public string ResourceKey { get; set; }
        public string RecurrenceKey { get; set; }
        public string RecurrencePattern { get; set; }
        public string VarianceKey { get; set; }

        /// <summary>The end of the activity (start plus duration).</summary>
        public SmartDate EndDateTimeUtc { get { return new SmartDate(StartDateTimeUtc.Value + Duration); } }

        /// <summary>The start in local time.</summary>
        public DateTime StartDateTime { get { return StartDateTimeUtc.Value.ToLocalTime(); } }

        public override string ToString() { return Subject; }
    }

    /// <summary>An appointment: an activity shown in the calendar views.</summary>
    [Serializable]
    public class Appointment : Activity
    {
        public Appointment() { }

        public Appointment(WebScheduleInfo info) : base(info) { }
    }

    /// <summary>A changed occurrence of a recurring appointment.</summary>
    [Serializable]
    public class AppointmentVariance : Appointment
    {
        public AppointmentVariance() { }

        public AppointmentVariance(WebScheduleInfo info) : base(info) { }

        /// <summary>The start the occurrence had in its recurrence before it was changed.</summary>
        public SmartDate OriginalStartDateTimeUtc { get; set; }
    }

    /// <summary>A person (or thing) whose activities the schedule shows.</summary>
    [Serializable]
    public class Resource : WebDataObject
    {
        public Resource() { }

        public Resource(string name) { Name = name; }

        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string EmailAddress { get; set; } = string.Empty;
        public bool EnableEmailReminders { get; set; }

        public override string ToString() { return Name; }
    }

    /// <summary>The activities of a schedule.</summary>
    public class ActivitiesCollection : CollectionBase
    {
        public Activity this[int index] { get { return (Activity)List[index]; } }

        public int Add(Activity activity) { return List.Add(activity); }

        public void Remove(Activity activity) { List.Remove(activity); }

        public bool Contains(Activity activity) { return List.Contains(activity); }

        /// <summary>The activity with the given data key, or null.</summary>
        public Activity GetActivityFromDataKey(object dataKey)
        {
            foreach (Activity a in List)
                if (a.DataKey != null && dataKey != null && a.DataKey.ToString().Trim() == dataKey.ToString().Trim()) return a;
            return null;
        }
    }

    /// <summary>The resources of a schedule.</summary>
    public class ResourcesCollection : CollectionBase
    {
        public Resource this[int index] { get { return (Resource)List[index]; } }

        public int Add(Resource resource) { return List.Add(resource); }

        public void Remove(Resource resource) { List.Remove(resource); }

        public bool Contains(Resource resource) { return List.Contains(resource); }

        /// <summary>The resource with the given name (case-insensitive), or null.</summary>
        public Resource GetResourceFromName(string name)
        {
            foreach (Resource r in List)
                if (string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase)) return r;
            return null;
        }

        /// <summary>The resource with the given key, or null.</summary>
        public Resource GetResourceFromKey(string key)
        {
            foreach (Resource r in List)
                if (string.Equals(r.Key, key, StringComparison.OrdinalIgnoreCase)) return r;
            return null;
        }
    }

    public class ActivityEventArgs : EventArgs
    {
        public ActivityEventArgs(Activity activity) { Activity = activity; }

        public Activity Activity { get; private set; }
    }

    public class CancelableActivityEventArgs : ActivityEventArgs
    {
        public CancelableActivityEventArgs(Activity activity) : base(activity) { }

        public bool Cancel { get; set; }
    }

    public class ReminderEventArgs : EventArgs
    {
        public ReminderEventArgs(object dataKey) { DataKey = dataKey; }

        public object DataKey { get; private set; }
    }

    public delegate void ActivityEventHandler(object sender, ActivityEventArgs e);

    public delegate void CancelableActivityEventHandler(object sender, CancelableActivityEventArgs e);

    public delegate void ReminderEventHandler(object sender, ReminderEventArgs e);

    /// <summary>A data provider that loads the schedule's resources and activities.</summary>
    public interface IDataFetch
    {
        void FetchResources(WebScheduleInfo info);
        void FetchActivities(WebScheduleInfo info, DateTime fromUtc, DateTime toUtc);
    }

    /// <summary>A data provider that stores changes made to the schedule's activities.</summary>
    public interface IDataUpdate
    {
        void AddActivity(Activity activity);
        void UpdateActivity(Activity activity);
        void RemoveActivity(Activity activity);
    }
}
