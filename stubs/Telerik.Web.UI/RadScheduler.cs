// Stands in for Telerik.Web.UI's scheduler and its time picker: the scheduler is a data-bound control
// that lists the appointments of its data source (subject, start, end) in a table, raising
// AppointmentDataBound for each; its views and working hours are kept as settings. Its insert and edit
// form is a plain one that posts back (subject, start and end date and time, a list of each resource
// type, kept in view state); saving it raises AppointmentInsert/AppointmentUpdate and, unless cancelled,
// writes the appointment through the data source.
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

    public class SchedulerFormContainer : Control, INamingContainer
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
        /// <summary>
        /// In this stub ModifiedAppointment returns the same object as Appointment, which is built
        /// from the form's posted values. In Telerik's scheduler, Appointment holds the original
        /// appointment and ModifiedAppointment holds the changed one.
        /// </summary>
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
        public string DataSourceID { get; set; }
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

    /// <summary>
    /// This stub renders a plain table with one row per appointment (subject, start, end).
    /// Telerik's scheduler renders calendar views instead, and the DayView, WeekView and
    /// TimelineView header formats are never read here.
    /// </summary>
    public class RadScheduler : DataBoundControl, INamingContainer, IPostBackEventHandler
    {
        readonly List<Appointment> appointments = new List<Appointment>();

        public RadScheduler()
        {
            ResourceTypes = new ResourceTypeCollection();
            DayView = new DayViewSettings();
            WeekView = new WeekViewSettings();
            TimelineView = new TimelineViewSettings();
        }

        public string DataKeyField { get; set; } = "ID";
        public string DataSubjectField { get; set; } = "Subject";
        public string DataStartField { get; set; } = "Start";
        public string DataEndField { get; set; } = "End";
        /// <summary>
        /// GroupBy and the time settings below it are only stored in this stub, and binding and
        /// rendering never read them. Telerik's scheduler groups by resource and applies these
        /// offsets and day limits to the times it shows.
        /// </summary>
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
            if (ViewState["Form"] != null) CreateForm((SchedulerFormMode)ViewState["Form"], null);
        }

        SchedulerFormContainer form;

        /// <summary>Builds the form (again on each post back while it is open) and raises FormCreated.</summary>
        void CreateForm(SchedulerFormMode mode, Appointment a)
        {
            if (form != null) Controls.Remove(form);
            form = new SchedulerFormContainer { ID = "Form", Mode = mode, Appointment = a };
            form.Controls.Add(new LiteralControl("Subject "));
            form.Controls.Add(new TextBox { ID = "Subject", Text = a != null ? a.Subject : "" });
            DateTime start = a != null ? a.Start : DateTime.Today, end = a != null ? a.End : DateTime.Today.AddDays(1);
            form.Controls.Add(new LiteralControl(" Start "));
            form.Controls.Add(new RadDatePicker { ID = "StartDate", SelectedDate = start });
            form.Controls.Add(new RadTimePicker { ID = "StartTime", SelectedDate = start });
            form.Controls.Add(new LiteralControl(" End "));
            form.Controls.Add(new RadDatePicker { ID = "EndDate", SelectedDate = end });
            form.Controls.Add(new RadTimePicker { ID = "EndTime", SelectedDate = end });
            for (int i = 0; i < ResourceTypes.Count; i++)
            {
                Triplet r = ViewState["R" + i] as Triplet;
                if (r == null) continue;
                RadComboBox cb = new RadComboBox { ID = "Res" + r.First };
                cb.Items.Add(new RadComboBoxItem("-", ""));
                string[] keys = (string[])r.Second, texts = (string[])r.Third;
                string value = a != null ? Convert.ToString(DataBinder.Eval(a.DataItem, ResourceTypes[i].ForeignKeyField)) : null;
                for (int k = 0; k < keys.Length; k++)
                    cb.Items.Add(new RadComboBoxItem(texts[k], keys[k]) { Selected = keys[k] == value });
                form.Controls.Add(new LiteralControl(" " + r.First + " "));
                form.Controls.Add(cb);
            }
            Controls.Add(form);
            ViewState["Form"] = mode;
            if (FormCreated != null) FormCreated(this, new SchedulerFormCreatedEventArgs(form));
        }

        /// <summary>"insert" and "edit:ID" open the form, "save" and "cancel" close it.</summary>
        public void RaisePostBackEvent(string argument)
        {
            if (argument == "insert") CreateForm(SchedulerFormMode.AdvancedInsert, null);
            else if (argument.StartsWith("edit:"))
            {
                EnsureDataBound();
                Appointment a = appointments.Find(x => Convert.ToString(x.ID) == argument.Substring(5));
                if (a != null) { ViewState["FormID"] = a.ID; CreateForm(SchedulerFormMode.AdvancedEdit, a); }
            }
            else if (argument == "save" && form != null)
            {
                Func<string, DateTime> at = n => ((RadDatePicker)form.FindControl(n + "Date")).SelectedDate.GetValueOrDefault().Date + ((RadTimePicker)form.FindControl(n + "Time")).SelectedDate.GetValueOrDefault().TimeOfDay;
                Appointment a = new Appointment { ID = ViewState["FormID"], Subject = ((TextBox)form.FindControl("Subject")).Text, Start = at("Start"), End = at("End") };
                var values = new System.Collections.Specialized.OrderedDictionary { { DataSubjectField, a.Subject }, { DataStartField, a.Start }, { DataEndField, a.End } };
                for (int i = 0; i < ResourceTypes.Count; i++)
                {
                    RadComboBox cb = ViewState["R" + i] != null ? (RadComboBox)form.FindControl("Res" + ((Triplet)ViewState["R" + i]).First) : null;
                    if (cb != null) values[ResourceTypes[i].ForeignKeyField] = cb.SelectedIndex > 0 ? cb.SelectedValue : null;
                }
                SchedulerCancelEventArgs args;
                if (form.Mode == SchedulerFormMode.AdvancedInsert)
                {
                    AppointmentInsertEventArgs ins = new AppointmentInsertEventArgs(a);
                    if (AppointmentInsert != null) AppointmentInsert(this, ins);
                    if (!ins.Cancel) GetData().Insert(values, delegate { return true; });
                    args = ins;
                }
                else
                {
                    AppointmentUpdateEventArgs upd = new AppointmentUpdateEventArgs(a);
                    if (AppointmentUpdate != null) AppointmentUpdate(this, upd);
                    if (!upd.Cancel) GetData().Update(new System.Collections.Specialized.OrderedDictionary { { DataKeyField, a.ID } }, values, null, delegate { return true; });
                    args = upd;
                }
                if (!args.Cancel) CloseForm();
            }
            else if (argument == "cancel") CloseForm();
        }

        void CloseForm()
        {
            if (form != null) Controls.Remove(form);
            form = null;
            ViewState.Remove("Form");
            ViewState.Remove("FormID");
            Rebind();
        }

        /// <summary>The rows of a resource type's data source (a DataSet's first table), or null when it has none.</summary>
        IEnumerable ResourceData(ResourceType r)
        {
            if (r.DataSource is System.Data.DataSet) return ((System.Data.DataSet)r.DataSource).Tables[0].DefaultView;
            if (r.DataSource is IEnumerable) return (IEnumerable)r.DataSource;
            IDataSource ds = string.IsNullOrEmpty(r.DataSourceID) ? null : NamingContainer.FindControl(r.DataSourceID) as IDataSource;
            IEnumerable rows = null;
            if (ds != null) ds.GetView("").Select(DataSourceSelectArguments.Empty, data => rows = data);
            return rows;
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
            // The resources are kept in view state: the page gives their data on its first request only.
            for (int i = 0; i < ResourceTypes.Count; i++)
            {
                IEnumerable rows = ResourceData(ResourceTypes[i]);
                if (rows == null) continue;
                List<string> keys = new List<string>(), texts = new List<string>();
                foreach (object row in rows)
                {
                    keys.Add(Convert.ToString(DataBinder.Eval(row, ResourceTypes[i].KeyField)));
                    texts.Add(Convert.ToString(DataBinder.Eval(row, ResourceTypes[i].TextField)));
                }
                ViewState["R" + i] = new Triplet(ResourceTypes[i].Name, keys.ToArray(), texts.ToArray());
            }
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Table; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // The Insert link appears only while an AppointmentInsert handler is attached, and
            // each Edit link only while an AppointmentUpdate handler is. Telerik's scheduler
            // decides this by its AllowInsert and AllowEdit settings, not by attached handlers.
            if (AppointmentInsert != null && form == null)
                writer.Write("<tr><td><a href=\"" + Page.ClientScript.GetPostBackClientHyperlink(this, "insert") + "\">Insert</a></td></tr>");
            if (form != null)
            {
                writer.Write("<tr><td colspan=\"4\">");
                form.RenderControl(writer);
                writer.Write(" <a href=\"" + Page.ClientScript.GetPostBackClientHyperlink(this, "save") + "\">Save</a> <a href=\"" + Page.ClientScript.GetPostBackClientHyperlink(this, "cancel") + "\">Cancel</a></td></tr>");
            }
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
                if (AppointmentUpdate != null)
                    writer.Write("<td><a href=\"" + Page.ClientScript.GetPostBackClientHyperlink(this, "edit:" + a.ID) + "\">Edit</a></td>");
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
