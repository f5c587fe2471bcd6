// Stands in for Telerik.Web.UI's scheduler and its time picker: the scheduler is a data-bound control
// that lists the appointments of its data source (subject, start, end) in a table, raising
// AppointmentDataBound for each; its views, resources and working hours are kept as settings. The
// advanced insert/edit form of the original is client script and is not part of the stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum SchedulerFormMode { Hidden, Insert, Edit, AdvancedInsert, AdvancedEdit }

    public class Appointment
    {
        public object ID { get; set; }
        public string Subject { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public object DataItem { get; set; }
        public Color BackColor { get; set; }
    }

    public class SchedulerFormContainer : Control
    {
        public SchedulerFormMode Mode { get; set; }
        public Appointment Appointment { get; set; }
    }

    public class SchedulerEventArgs : EventArgs
    {
        public SchedulerEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; private set; }
    }

    public class SchedulerFormCreatedEventArgs : EventArgs
    {
        public SchedulerFormCreatedEventArgs(SchedulerFormContainer container) { Container = container; }
        public SchedulerFormContainer Container { get; private set; }
    }

    public class SchedulerCancelEventArgs : SchedulerEventArgs
    {
        public SchedulerCancelEventArgs(Appointment appointment) : base(appointment) { }
        public bool Cancel { get; set; }
    }

    public class AppointmentInsertEventArgs : SchedulerCancelEventArgs { public AppointmentInsertEventArgs(Appointment a) : base(a) { } }
    public class AppointmentUpdateEventArgs : SchedulerCancelEventArgs
    {
        public AppointmentUpdateEventArgs(Appointment a) : base(a) { }
        public Appointment ModifiedAppointment { get { return Appointment; } }
    }
    public class AppointmentCreatedEventArgs : SchedulerEventArgs { public AppointmentCreatedEventArgs(Appointment a) : base(a) { } }

    public delegate void SchedulerEventHandler(object sender, SchedulerEventArgs e);
    public delegate void SchedulerFormCreatedEventHandler(object sender, SchedulerFormCreatedEventArgs e);
    public delegate void AppointmentInsertEventHandler(object sender, AppointmentInsertEventArgs e);
    public delegate void AppointmentUpdateEventHandler(object sender, AppointmentUpdateEventArgs e);
    public delegate void AppointmentCreatedEventHandler(object sender, AppointmentCreatedEventArgs e);

    public class ResourceType
    {
        public ResourceType() { }
        public ResourceType(string name) { Name = name; }
        public string Name { get; set; }
        public object DataSource { get; set; }
        public string KeyField { get; set; }
        public string TextField { get; set; }
        public string ForeignKeyField { get; set; }
    }

    public class ResourceTypeCollection : List<ResourceType> { }

    public class BaseMultiDayViewSettings
    {
        public string HeaderDateFormat { get; set; }
    }

    public class DayViewSettings : BaseMultiDayViewSettings { }
    public class WeekViewSettings : BaseMultiDayViewSettings { }

    public class TimelineViewSettings
    {
        public string ColumnHeaderDateFormat { get; set; }
        public string HeaderDateFormat { get; set; }
    }

    public class RadScheduler : DataBoundControl
    {
        readonly List<Appointment> appointments = new List<Appointment>();

        public RadScheduler()
        {
            ResourceTypes = new ResourceTypeCollection { new ResourceType() };
            DayView = new DayViewSettings();
            WeekView = new WeekViewSettings();
            TimelineView = new TimelineViewSettings();
        }

        public string DataKeyField { get; set; } = "ID";
        public string DataSubjectField { get; set; } = "Subject";
        public string DataStartField { get; set; } = "Start";
        public string DataEndField { get; set; } = "End";
        public string GroupBy { get; set; }
        public TimeSpan TimeZoneOffset { get; set; }
        public TimeSpan DayStartTime { get; set; }
        public TimeSpan DayEndTime { get; set; }
        public TimeSpan WorkDayStartTime { get; set; }
        public TimeSpan WorkDayEndTime { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ResourceTypeCollection ResourceTypes { get; private set; }
        public DayViewSettings DayView { get; private set; }
        public WeekViewSettings WeekView { get; private set; }
        public TimelineViewSettings TimelineView { get; private set; }
        public List<Appointment> Appointments { get { return appointments; } }

        public event SchedulerEventHandler AppointmentDataBound;
        public event SchedulerFormCreatedEventHandler FormCreated;
        public event AppointmentInsertEventHandler AppointmentInsert;
        public event AppointmentUpdateEventHandler AppointmentUpdate;
        public event AppointmentCreatedEventHandler AppointmentCreated;

        /// <summary>Reads the appointments from the data source again.</summary>
        public void Rebind() { RequiresDataBinding = true; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RequiresDataBinding = true;
        }

        protected override void PerformDataBinding(IEnumerable data)
        {
            appointments.Clear();
            if (data == null) return;
            foreach (object item in data)
            {
                Appointment a = new Appointment { DataItem = item };
                a.ID = DataBinder.Eval(item, DataKeyField);
                a.Subject = Convert.ToString(DataBinder.Eval(item, DataSubjectField));
                object s = DataBinder.Eval(item, DataStartField), en = DataBinder.Eval(item, DataEndField);
                if (s is DateTime) a.Start = (DateTime)s;
                if (en is DateTime) a.End = (DateTime)en;
                appointments.Add(a);
                if (AppointmentCreated != null) AppointmentCreated(this, new AppointmentCreatedEventArgs(a));
                if (AppointmentDataBound != null) AppointmentDataBound(this, new SchedulerEventArgs(a));
            }
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Table; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (Appointment a in appointments)
            {
                if (!a.BackColor.IsEmpty) writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(a.BackColor));
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                foreach (string cell in new[] { a.Subject, a.Start.ToString("g"), a.End.ToString("g") })
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.WriteEncodedText(cell ?? "");
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
        }
    }

    public class TimeViewSettings
    {
        public TimeSpan StartTime { get; set; }
        public TimeSpan Interval { get; set; }
        public TimeSpan EndTime { get; set; }
        public int Columns { get; set; }
        public DataList DataList { get; } = new DataList();
    }

    /// <summary>A time of day typed into a text box.</summary>
}
