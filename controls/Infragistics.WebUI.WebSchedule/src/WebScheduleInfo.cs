// The schedule controls: WebScheduleInfo (the non-visual schedule state: active day and resource,
// work-day hours, resources and activities loaded from a data provider, and the activity events),
// the day, week and month views that render its activities as html tables, and WebDateChooser, a
// date input posted back with the form.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.WebSchedule
{
    /// <summary>The state of a schedule shared by its views and data provider.</summary>
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("WebScheduleInfo")]
    [ToolboxData("<{0}:WebScheduleInfo runat=server></{0}:WebScheduleInfo>")]
    [NonVisualControl]
    public class WebScheduleInfo : Control, IUltraLicensedComponent
    {
        /// <summary>
        /// Holds the result of the validation in the constructor and is returned through
        /// IUltraLicensedComponent.License. It is null when validation threw a
        /// NullReferenceException or returned something that is not an UltraLicense.
        /// </summary>
        private UltraLicense license;
        /// <summary>
        /// Filled by the provider's FetchResources during EnsureResources. Only Refresh clears it,
        /// so a second fetch would add to what is already there.
        /// </summary>
        private ResourcesCollection visibleResources = new ResourcesCollection();
        /// <summary>
        /// Cache of the activities around the active day. EnsureActivities clears and reloads it
        /// whenever activitiesFetched is false. AddActivity and DeleteActivity change it in step
        /// with the provider.
        /// </summary>
        private ActivitiesCollection activities = new ActivitiesCollection();
        /// <summary>
        /// Lazy-load flags. They are plain fields and not view state, so every request loads the
        /// data again on first use. The ActiveDayUtc and ActiveResourceName setters reset
        /// activitiesFetched, and Refresh resets both flags.
        /// </summary>
        private bool resourcesFetched, activitiesFetched;

        public WebScheduleInfo()
        {
            // Only a NullReferenceException is caught here, which leaves license null. Any other
            // exception from validation leaves the constructor.
            try { license = LicenseManager.Validate(typeof(WebScheduleInfo), this) as UltraLicense; }
            catch (NullReferenceException) { }
        }

        UltraLicense IUltraLicensedComponent.License { get { return license; } }

        /// <summary>
        /// ActivityAdding, ActivityUpdating, ActivityDeleting and VarianceAdding are raised before
        /// the provider is called. A handler that sets Cancel stops the operation, and the method
        /// then returns false with nothing stored. The Added, Updated and Deleted events are raised
        /// only after the provider call.
        /// </summary>
        public event CancelableActivityEventHandler ActivityAdding;
        public event ActivityEventHandler ActivityAdded;
        public event CancelableActivityEventHandler ActivityUpdating;
        public event ActivityEventHandler ActivityUpdated;
        public event CancelableActivityEventHandler ActivityDeleting;
        public event ActivityEventHandler ActivityDeleted;
        public event CancelableActivityEventHandler VarianceAdding;
        /// <summary>
        /// Raised after every fetch of resources, even when no IDataFetch provider is set and
        /// nothing was loaded.
        /// </summary>
        public event EventHandler ResourcesFetched;
        /// <summary>
        /// Raised only by DismissReminder. No provider is told.
        /// </summary>
        public event ReminderEventHandler ReminderDismissed;

        /// <summary>The provider that loads and stores the schedule's data (set by the provider itself).</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object DataProvider { get; set; }

        /// <summary>The day the views show, in UTC.</summary>
        public SmartDate ActiveDayUtc
        {
            // When nothing is stored, the getter returns today's UTC date without saving it, so
            // the default follows the clock. The setter stores the raw DateTime and marks the
            // activities stale, so the next read of Activities loads the window around the new
            // day.
            get { object o = ViewState["ActiveDayUtc"]; return o == null ? new SmartDate(DateTime.UtcNow.Date) : new SmartDate((DateTime)o); }
            set { ViewState["ActiveDayUtc"] = value.Value; activitiesFetched = false; }
        }

        /// <summary>The name of the resource whose activities are shown and added.</summary>
        [DefaultValue("")]
        public string ActiveResourceName
        {
            // An unset name reads as empty. A change marks the activities stale, because
            // GetActivitiesOnDay filters by the active resource.
            get { return ViewState["ActiveResourceName"] as string ?? string.Empty; }
            set { ViewState["ActiveResourceName"] = value; activitiesFetched = false; }
        }

        /// <summary>
        /// When unset, the getter returns 8:00 of today's local date. That default is rebuilt on
        /// every read and never written to view state.
        /// </summary>
        public SmartDate WorkDayStartTime
        {
            get { object o = ViewState["WorkDayStartTime"]; return o == null ? new SmartDate(DateTime.Today.AddHours(8)) : new SmartDate((DateTime)o); }
            set { ViewState["WorkDayStartTime"] = value.Value; }
        }

        public SmartDate WorkDayEndTime
        {
            // When unset, the getter returns 17:00 of today's local date, built the same way as
            // WorkDayStartTime.
            get { object o = ViewState["WorkDayEndTime"]; return o == null ? new SmartDate(DateTime.Today.AddHours(17)) : new SmartDate((DateTime)o); }
            set { ViewState["WorkDayEndTime"] = value.Value; }
        }

        /// <summary>
        /// Reading this triggers the one-time resource fetch.
        /// </summary>
        [Browsable(false)]
        public ResourcesCollection VisibleResources { get { EnsureResources(); return visibleResources; } }

        /// <summary>The activities loaded for the active resource around the active day.</summary>
        [Browsable(false)]
        public ActivitiesCollection Activities { get { EnsureActivities(); return activities; } }

        /// <summary>The resource named by ActiveResourceName, or null.</summary>
        [Browsable(false)]
        public Resource ActiveResource { get { return VisibleResources.GetResourceFromName(ActiveResourceName); } }

        /// <summary>
        /// The flag is set before the provider is called. If FetchResources or a ResourcesFetched
        /// handler reads VisibleResources again, it returns at once instead of fetching
        /// recursively.
        /// </summary>
        private void EnsureResources()
        {
            if (resourcesFetched) return;
            resourcesFetched = true;
            IDataFetch fetch = DataProvider as IDataFetch;
            if (fetch != null) fetch.FetchResources(this);
            if (ResourcesFetched != null) ResourcesFetched(this, EventArgs.Empty);
        }

        /// <summary>
        /// The flag is set first for the same reason as in EnsureResources. The cache is cleared
        /// before the fetch, so with no IDataFetch provider Activities stays empty.
        /// </summary>
        private void EnsureActivities()
        {
            if (activitiesFetched) return;
            activitiesFetched = true;
            activities.Clear();
            IDataFetch fetch = DataProvider as IDataFetch;
            if (fetch == null) return;
            // The window runs from 7 days before the first of the active day's month to 7 days
            // after the first of the next month. For a 31-day month that is 7 + 31 + 7 = 45 days.
            // This covers every cell the month grid draws, since the grid starts at most 6 days
            // before the first and ends at most 6 days after the month.
            DateTime day = ActiveDayUtc.Value.Date;
            DateTime first = new DateTime(day.Year, day.Month, 1);
            fetch.FetchActivities(this, first.AddDays(-7), first.AddMonths(1).AddDays(7));
        }

        /// <summary>Drops the loaded data so it is loaded again from the provider.</summary>
        public void Refresh()
        {
            // Clearing the flags makes the next read of VisibleResources or Activities fetch from
            // the provider again.
            resourcesFetched = activitiesFetched = false;
            visibleResources.Clear();
            activities.Clear();
        }

        /// <summary>
        /// Loads resources before rendering, so the provider fetch and ResourcesFetched happen even
        /// when no view read VisibleResources.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            EnsureResources();
        }

        /// <summary>The activities of the active resource that fall on the given local day.</summary>
        public List<Activity> GetActivitiesOnDay(DateTime localDay)
        {
            // ActiveResource is read once, which may trigger the resource fetch before the
            // activity loop.
            List<Activity> result = new List<Activity>();
            Resource active = ActiveResource;
            foreach (Activity a in Activities)
            {
                // An activity is skipped only when there is an active resource and its ResourceKey
                // matches neither that resource's Key nor its Name, compared case-insensitively.
                // Activities without a ResourceKey, and all activities when no resource is active,
                // are kept.
                if (active != null && a.ResourceKey != null && !string.Equals(a.ResourceKey, active.Key, StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(a.ResourceKey, active.Name, StringComparison.OrdinalIgnoreCase)) continue;
                // The activity shows on every date from its start date to the date of start plus
                // duration, both inclusive. A 60-minute activity starting at 23:30 appears on both
                // days. One starting at 23:00 and lasting exactly an hour also appears on the next
                // day, because its end falls at midnight.
                DateTime start = a.StartDateTime.Date, end = (a.StartDateTime + a.Duration).Date;
                if (start <= localDay.Date && localDay.Date <= end) result.Add(a);
            }
            // Ordered by UTC start. List.Sort is not stable, so activities with equal starts can
            // come out in any order.
            result.Sort((x, y) => x.StartDateTimeUtc.Value.CompareTo(y.StartDateTimeUtc.Value));
            return result;
        }

        /// <summary>Adds an activity: raises ActivityAdding, stores it through the provider, raises ActivityAdded.</summary>
        public bool AddActivity(Activity activity)
        {
            // The owner is set before ActivityAdding, so handlers already see the activity
            // attached.
            activity.WebScheduleInfo = this;
            CancelableActivityEventArgs e = new CancelableActivityEventArgs(activity);
            if (ActivityAdding != null) ActivityAdding(this, e);
            if (e.Cancel) return false;
            IDataUpdate update = DataProvider as IDataUpdate;
            if (update != null) update.AddActivity(activity);
            // Adds to the field, not through Activities. If the cache has not been loaded yet in
            // this request, the next read of Activities clears it and reloads from the provider.
            activities.Add(activity);
            if (ActivityAdded != null) ActivityAdded(this, new ActivityEventArgs(activity));
            return true;
        }

        /// <summary>Adds a variance (changed occurrence) of a recurring activity.</summary>
        public bool AddVariance(Activity activity)
        {
            // Follows AddActivity through the provider's AddActivity, but leaves the Activities
            // cache alone and raises no Added event.
            activity.WebScheduleInfo = this;
            CancelableActivityEventArgs e = new CancelableActivityEventArgs(activity);
            if (VarianceAdding != null) VarianceAdding(this, e);
            if (e.Cancel) return false;
            IDataUpdate update = DataProvider as IDataUpdate;
            if (update != null) update.AddActivity(activity);
            return true;
        }

        /// <summary>
        /// Does not touch the cache. An activity taken from Activities is the cached instance
        /// itself, so the cache already shows the caller's changes.
        /// </summary>
        public bool UpdateActivity(Activity activity)
        {
            CancelableActivityEventArgs e = new CancelableActivityEventArgs(activity);
            if (ActivityUpdating != null) ActivityUpdating(this, e);
            if (e.Cancel) return false;
            IDataUpdate update = DataProvider as IDataUpdate;
            if (update != null) update.UpdateActivity(activity);
            if (ActivityUpdated != null) ActivityUpdated(this, new ActivityEventArgs(activity));
            return true;
        }

        /// <summary>
        /// Removes the activity from the provider first and from the cache second. Both steps are
        /// skipped when ActivityDeleting cancels.
        /// </summary>
        public bool DeleteActivity(Activity activity)
        {
            CancelableActivityEventArgs e = new CancelableActivityEventArgs(activity);
            if (ActivityDeleting != null) ActivityDeleting(this, e);
            if (e.Cancel) return false;
            IDataUpdate update = DataProvider as IDataUpdate;
            if (update != null) update.RemoveActivity(activity);
            activities.Remove(activity);
            if (ActivityDeleted != null) ActivityDeleted(this, new ActivityEventArgs(activity));
            return true;
        }

        /// <summary>Dismisses the reminder of the activity with the given data key.</summary>
        public void DismissReminder(object dataKey)
        {
            // Only raises ReminderDismissed, passing the key through unchanged.
            if (ReminderDismissed != null) ReminderDismissed(this, new ReminderEventArgs(dataKey));
        }

        /// <summary>
        /// Renders nothing, so the control adds no markup to the page.
        /// </summary>
        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>Base of the schedule views: finds the WebScheduleInfo, and moves the active day by post back.</summary>
    public abstract class WebScheduleViewBase : WebControl, IPostBackEventHandler
    {
        /// <summary>
        /// Every view renders as a div wrapping its navigation, table and form.
        /// </summary>
        protected WebScheduleViewBase() : base(HtmlTextWriterTag.Div) { }

        /// <summary>ID of the WebScheduleInfo whose activities the view shows.</summary>
        [DefaultValue(""), IDReferenceProperty(typeof(WebScheduleInfo))]
        public string WebScheduleInfoID
        {
            // An unset ID reads as empty, and then WebScheduleInfo returns null and the views
            // render nothing.
            get { return ViewState["WebScheduleInfoID"] as string ?? string.Empty; }
            set { ViewState["WebScheduleInfoID"] = value; }
        }

        /// <summary>The schedule the view shows.</summary>
        [Browsable(false)]
        public WebScheduleInfo WebScheduleInfo
        {
            get
            {
                // With no ID there is nothing to look for.
                if (WebScheduleInfoID.Length == 0) return null;
                // Searches from the view's own naming container outward. A WebScheduleInfo in the
                // same template or user control wins over one with the same ID further out. The
                // loop stops once the Page has been searched.
                for (Control c = NamingContainer; c != null; c = c.NamingContainer)
                {
                    WebScheduleInfo info = c.FindControl(WebScheduleInfoID) as WebScheduleInfo;
                    if (info != null) return info;
                    if (c == Page) break;
                }
                // Fallback when the loop found nothing, for example when the view has no naming
                // container. It returns null without a Page.
                return Page != null ? Page.FindControl(WebScheduleInfoID) as WebScheduleInfo : null;
            }
        }

        /// <summary>Days the previous/next links move the active day.</summary>
        protected abstract int StepDays { get; }

        /// <summary>
        /// The arguments come from the links and button written by RenderNavigation ("prev",
        /// "today", "next"), RenderDays ("day:"), RenderActivity ("del:") and RenderAddForm
        /// ("add"). An unknown argument or a missing WebScheduleInfo does nothing.
        /// </summary>
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            WebScheduleInfo info = WebScheduleInfo;
            if (info == null || eventArgument == null) return;
            DateTime day = info.ActiveDayUtc.Value;
            // A StepDays of 31 means calendar months. AddMonths clamps to the target month's
            // length, so the 31st minus one month in a 30-day month becomes the 30th. Every change
            // goes through the setter, which marks the activities stale.
            if (eventArgument == "prev") info.ActiveDayUtc = new SmartDate(StepDays == 31 ? day.AddMonths(-1) : day.AddDays(-StepDays));
            else if (eventArgument == "next") info.ActiveDayUtc = new SmartDate(StepDays == 31 ? day.AddMonths(1) : day.AddDays(StepDays));
            else if (eventArgument == "today") info.ActiveDayUtc = new SmartDate(DateTime.UtcNow.Date);
            else if (eventArgument.StartsWith("day:"))
            {
                DateTime d;
                // Parsed exactly with the invariant culture, matching the "yyyy-MM-dd" text
                // RenderDays writes. A malformed date is ignored and leaves the active day
                // unchanged.
                if (DateTime.TryParseExact(eventArgument.Substring(4), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) info.ActiveDayUtc = new SmartDate(d);
            }
            else if (eventArgument.StartsWith("del:"))
            {
                // The rest of the argument is the trimmed DataKey text written by RenderActivity.
                // Nothing happens when no activity matches.
                Activity a = info.Activities.GetActivityFromDataKey(eventArgument.Substring(4));
                if (a != null) info.DeleteActivity(a);
            }
            else if (eventArgument == "add") AddFromForm(info);
        }

        /// <summary>Adds the activity described by the add form of the view (subject, time, minutes, location, description).</summary>
        private void AddFromForm(WebScheduleInfo info)
        {
            // Reads the fields RenderAddForm names UniqueID + "$" + suffix. The browser submits
            // them with the "add" post back.
            System.Collections.Specialized.NameValueCollection form = Page.Request.Form;
            string subject = (form[UniqueID + "$subj"] ?? string.Empty).Trim();
            // A blank or missing subject adds nothing.
            if (subject.Length == 0) return;
            DateTime time, start = info.ActiveDayUtc.Value.Date;
            // The time field only sets the time of day on the active day: "14:30" gives 14:30 on
            // that date. NoCurrentDateDefault keeps a bare time from taking today's date, but only
            // TimeOfDay is used. If the field does not parse, the activity starts at midnight.
            if (DateTime.TryParse(form[UniqueID + "$time"], CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out time)) start = start.Add(time.TimeOfDay);
            int minutes;
            // A missing, non-numeric, zero or negative length becomes 30 minutes.
            if (!int.TryParse(form[UniqueID + "$dur"], out minutes) || minutes <= 0) minutes = 30;
            Appointment a = new Appointment(info);
            a.Subject = subject;
            a.Location = (form[UniqueID + "$loc"] ?? string.Empty).Trim();
            a.Description = (form[UniqueID + "$desc"] ?? string.Empty).Trim();
            // The date and time are treated as server-local and converted to UTC for storage.
            a.StartDateTimeUtc = new SmartDate(DateTime.SpecifyKind(start, DateTimeKind.Local).ToUniversalTime());
            a.Duration = TimeSpan.FromMinutes(minutes);
            // Every activity added from the form gets a fixed 15-minute reminder.
            a.ReminderInterval = TimeSpan.FromMinutes(15);
            Resource r = info.ActiveResource;
            // Uses the active resource's Key when it resolves, and otherwise the raw name.
            // GetActivitiesOnDay matches either form.
            a.ResourceKey = r != null ? r.Key : info.ActiveResourceName;
            // AddActivity's result is not used, so a cancelled add just leaves the view unchanged.
            info.AddActivity(a);
        }

        /// <summary>The add form of the view: subject, start time, minutes, location and description.</summary>
        protected void RenderAddForm(HtmlTextWriter writer)
        {
            // Needs the Page to build the post-back reference, so nothing is rendered without one.
            if (Page == null) return;
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            // Each triple is the field suffix, its label and its size. The suffixes must match the
            // names AddFromForm reads. The inputs are written empty on every render.
            foreach (string[] f in new[] { new[] { "subj", "Subject", "20" }, new[] { "time", "Time", "6" }, new[] { "dur", "Minutes", "4" }, new[] { "loc", "Location", "12" }, new[] { "desc", "Description", "20" } })
            {
                writer.WriteEncodedText(f[1] + " ");
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
                writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$" + f[0]);
                writer.AddAttribute(HtmlTextWriterAttribute.Size, f[2]);
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
                writer.Write(" ");
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "button");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, "Add");
            // The button posts back with "add", and RaisePostBackEvent sends that to AddFromForm.
            writer.AddAttribute(HtmlTextWriterAttribute.Onclick, Page.ClientScript.GetPostBackEventReference(this, "add"));
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        /// <summary>
        /// Writes the prev, today and next links followed by the bold caption. Without a Page the
        /// anchors are written with no href.
        /// </summary>
        protected void RenderNavigation(HtmlTextWriter writer, string caption)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            foreach (string arg in new[] { "prev", "today", "next" })
            {
                // The post-back links carry the plain argument names RaisePostBackEvent compares
                // against.
                if (Page != null) writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, arg));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.Write(arg == "prev" ? "&lt;" : arg == "next" ? "&gt;" : "Today");
                writer.RenderEndTag();
                writer.Write("&nbsp;");
            }
            writer.RenderBeginTag(HtmlTextWriterTag.B);
            writer.WriteEncodedText(caption);
            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        /// <summary>
        /// The description becomes the div's tooltip. The start time is shown only when withTime is
        /// set and the activity is not all-day.
        /// </summary>
        protected void RenderActivity(HtmlTextWriter writer, Activity a, bool withTime)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Title, a.Description ?? string.Empty);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            // "t" is the short time pattern of the current culture.
            if (withTime && !a.AllDayEvent) writer.WriteEncodedText(a.StartDateTime.ToString("t", CultureInfo.CurrentCulture) + " ");
            writer.WriteEncodedText(a.Subject ?? string.Empty);
            if (!string.IsNullOrEmpty(a.Location)) writer.WriteEncodedText(" (" + a.Location + ")");
            // A delete link is written only when there is a Page and the activity has a DataKey.
            // Its argument is "del:" plus the trimmed key text, which RaisePostBackEvent looks up
            // again.
            if (Page != null && a.DataKey != null)
            {
                writer.Write(" ");
                writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, "del:" + a.DataKey.ToString().Trim()));
                writer.AddAttribute(HtmlTextWriterAttribute.Title, "Delete");
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.Write("&times;");
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }

        /// <summary>Renders a table of days, a column per day, rows of weeks.</summary>
        protected void RenderDays(HtmlTextWriter writer, WebScheduleInfo info, DateTime first, int count, int perRow, DateTime? month)
        {
            // The table spans the view's width, with one cell per day.
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "1");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "2");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            // Draws count cells starting at first, perRow to a row. For the month grid, count 35
            // and perRow 7 give 5 rows.
            for (int i = 0; i < count; i++)
            {
                // A row opens at every multiple of perRow.
                if (i % perRow == 0) writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                DateTime day = first.AddDays(i);
                writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
                // Days outside the given month are greyed. Comparing only the month number is
                // enough, because the grid reaches at most 6 days past either end of the month.
                if (month.HasValue && day.Month != month.Value.Month) writer.AddStyleAttribute(HtmlTextWriterStyle.Color, "gray");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                // Multi-day views make each day's header a link that posts back "day:" with the
                // invariant date. The single-day view (perRow 1) shows a plain long date.
                if (perRow > 1 && Page != null)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, "day:" + day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                }
                // The long date is used in the day view, "d" (day of month) in the month grid, and
                // "ddd d" (weekday and day) in the week view.
                writer.WriteEncodedText(perRow == 1 ? day.ToLongDateString() : day.ToString(month.HasValue ? "d" : "ddd d", CultureInfo.CurrentCulture));
                if (perRow > 1 && Page != null) writer.RenderEndTag();
                writer.RenderEndTag();
                // Each cell lists the active resource's activities for that date, sorted by start,
                // with times.
                foreach (Activity a in info.GetActivitiesOnDay(day)) RenderActivity(writer, a, true);
                writer.RenderEndTag();
                // The row closes on its last cell or on the final cell, so a count that is not a
                // multiple of perRow still ends with a closed row.
                if (i % perRow == perRow - 1 || i == count - 1) writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }

    /// <summary>Shows the activities of the active day.</summary>
    [ToolboxData("<{0}:WebDayView runat=server></{0}:WebDayView>")]
    public class WebDayView : WebScheduleViewBase
    {
        /// <summary>
        /// Prev and next move the active day one day at a time.
        /// </summary>
        protected override int StepDays { get { return 1; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            WebScheduleInfo info = WebScheduleInfo;
            if (info == null) return;
            // The view shows the UTC date of the active day.
            DateTime day = info.ActiveDayUtc.Value.Date;
            RenderNavigation(writer, day.ToLongDateString());
            // A single one-cell table. Only the day view adds the add form after it.
            RenderDays(writer, info, day, 1, 1, null);
            RenderAddForm(writer);
        }
    }

    /// <summary>Shows the activities of the week of the active day.</summary>
    [ToolboxData("<{0}:WebWeekView runat=server></{0}:WebWeekView>")]
    public class WebWeekView : WebScheduleViewBase
    {
        /// <summary>
        /// Prev and next move one week.
        /// </summary>
        protected override int StepDays { get { return 7; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            WebScheduleInfo info = WebScheduleInfo;
            if (info == null) return;
            DateTime day = info.ActiveDayUtc.Value.Date;
            // The week starts on Sunday, because DayOfWeek numbers Sunday as 0. A Wednesday (3)
            // goes back 3 days.
            DateTime first = day.AddDays(-(int)day.DayOfWeek);
            RenderNavigation(writer, first.ToShortDateString() + " - " + first.AddDays(6).ToShortDateString());
            RenderDays(writer, info, first, 7, 7, null);
        }
    }

    /// <summary>Shows the activities of the month of the active day.</summary>
    [ToolboxData("<{0}:WebMonthView runat=server></{0}:WebMonthView>")]
    public class WebMonthView : WebScheduleViewBase
    {
        /// <summary>
        /// 31 makes RaisePostBackEvent step by calendar months instead of by 31 days.
        /// </summary>
        protected override int StepDays { get { return 31; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            WebScheduleInfo info = WebScheduleInfo;
            if (info == null) return;
            DateTime day = info.ActiveDayUtc.Value.Date;
            DateTime month = new DateTime(day.Year, day.Month, 1);
            // The grid starts on the Sunday on or before the first of the month.
            DateTime first = month.AddDays(-(int)month.DayOfWeek);
            // Full weeks needed from the grid start to the first of the next month. A 31-day month
            // starting on Saturday spans 6 + 31 = 37 days, which rounds up to 6 weeks (42 cells).
            // A 28-day month starting on Sunday needs exactly 4.
            int weeks = (int)Math.Ceiling(((month.AddMonths(1) - first).TotalDays) / 7.0);
            // "Y" is the current culture's year-month pattern.
            RenderNavigation(writer, month.ToString("Y", CultureInfo.CurrentCulture));
            // Passing the month greys the days that belong to the neighbouring months.
            RenderDays(writer, info, first, weeks * 7, 7, month);
        }
    }

    /// <summary>A date input: the value is shown as a date text and read back from the post.</summary>
    [ToolboxData("<{0}:WebDateChooser runat=server></{0}:WebDateChooser>")]
    [ValidationProperty("Text")]
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("WebDateChooser")]
    public class WebDateChooser : WebControl, IPostBackDataHandler
    {
        /// <summary>
        /// Filled by the same license validation as WebScheduleInfo, and null when that threw a
        /// NullReferenceException.
        /// </summary>
        private UltraLicense license;

        /// <summary>
        /// The control renders as a single input element.
        /// </summary>
        public WebDateChooser() : base(HtmlTextWriterTag.Input)
        {
            try { license = LicenseManager.Validate(typeof(WebDateChooser), this) as UltraLicense; }
            catch (NullReferenceException) { }
        }

        /// <summary>Raised on post back when the posted date differs from the previous value.</summary>
        public event EventHandler ValueChanged;

        /// <summary>The chosen date (DateTime), or null when none is chosen.</summary>
        [Bindable(true), DefaultValue(null)]
        public object Value
        {
            get { return ViewState["Value"]; }
            // A DateTime is stored as is, and null or DBNull clears the value. Anything else goes
            // through Convert.ToDateTime with the current culture, which throws for values it
            // cannot convert.
            set { ViewState["Value"] = value is DateTime ? value : (value == null || value is DBNull ? null : (object)Convert.ToDateTime(value, CultureInfo.CurrentCulture)); }
        }

        /// <summary>Whether an empty value is allowed (shown as NullDateLabel).</summary>
        [DefaultValue(true)]
        public bool AllowNull
        {
            // Nulls are allowed unless set otherwise. LoadPostData uses this flag to reject a
            // cleared field.
            get { object o = ViewState["AllowNull"]; return o == null || (bool)o; }
            set { ViewState["AllowNull"] = value; }
        }

        [DefaultValue("")]
        public string NullDateLabel
        {
            get { return ViewState["NullDateLabel"] as string ?? string.Empty; }
            set { ViewState["NullDateLabel"] = value; }
        }

        /// <summary>Format of the date text (short date by default).</summary>
        [DefaultValue("d")]
        public string DisplayFormat
        {
            // The format is used only to write Text, and "d" is the short date pattern.
            get { return ViewState["DisplayFormat"] as string ?? "d"; }
            set { ViewState["DisplayFormat"] = value; }
        }

        /// <summary>
        /// The date is written with DisplayFormat and read back with a current-culture TryParse.
        /// Posted text is accepted only in forms that this parse understands.
        /// </summary>
        [Browsable(false)]
        public string Text
        {
            get { object v = Value; return v is DateTime ? ((DateTime)v).ToString(DisplayFormat, CultureInfo.CurrentCulture) : string.Empty; }
            set
            {
                DateTime d;
                // Empty text clears the value, and text that does not parse leaves Value
                // unchanged.
                if (string.IsNullOrEmpty(value)) Value = null;
                else if (DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)) Value = d;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Registering makes ASP.NET call LoadPostData on every post back. A disabled input is
            // not posted by browsers, so it is not registered.
            if (Page != null && Enabled) Page.RegisterRequiresPostBack(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            // Naming the input UniqueID makes its posted field arrive under postDataKey.
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            if (!Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            base.AddAttributesToRender(writer);
        }

        /// <summary>
        /// A missing field means no change and no ValueChanged.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null) return false;
            object old = Value;
            Text = posted.Trim();
            // A cleared field is reverted to the old value when nulls are not allowed.
            if (Value == null && !AllowNull) Value = old;
            // Equals compares the boxed dates by value, and two nulls count as no change. A true
            // result makes ASP.NET call RaisePostDataChangedEvent.
            return !Equals(old, Value);
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
        }
    }
}
