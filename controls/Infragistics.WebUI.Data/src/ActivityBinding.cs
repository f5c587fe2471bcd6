namespace Infragistics.WebUI.Data
{
    using System;
    using Infragistics.WebUI.Shared;
    using Infragistics.WebUI.WebSchedule;
    using System.ComponentModel;
    
    /// <summary>
    /// Represents the holder of the binding settings for the <see cref="Activity"/> duck type.
    /// </summary>
    public class ActivityBinding : ScheduleDataBinding
    {
        #region Private constants

        /// <summary>
        /// The default column name for the data key differs from the key "DataKey" under which the
        /// setting is stored, so the stored key and the fallback name must be kept apart here;
        /// every other member uses one constant for both.
        /// </summary>
        private const string DEFAULT_DATAKEY = "ActivityID";

        #endregion Private constants

        #region Property ids

        /// <summary>
        /// These ids serve both as the storage keys passed to GetValue and SetValue and, except for
        /// DataKeyId, as the default column names; renaming one changes both the storage key and
        /// the column expected in the data source.
        /// </summary>
        private const string DataKeyId = "DataKey";
        private const string StartDateTimeUtcId = "StartDateTimeUtc";
        private const string DurationId = "Duration";
        private const string AllDayEventId = "AllDayEvent";
        private const string EnableReminderId = "EnableReminder";
        private const string ReminderIntervalId = "ReminderInterval";
        private const string ShowTimeAsId = "ShowTimeAs";
        private const string ImportanceId = "Importance";
        /// <summary>
        /// ReminderEnabledId is not read by any member of this class.
        /// </summary>
        private const string ReminderEnabledId = "ReminderEnabled";
        private const string StatusId = "Status";
        /// <summary>
        /// The storage key and default column for the resource key is "ResourceID", while DataKeyId
        /// stays "DataKey".
        /// </summary>
        private const string ResourceKeyId = "ResourceID";
        private const string RecurrencePatternId = "RecurrencePattern";
        private const string RecurrenceKeyId = "RecurrenceID";
        private const string VarianceKeyId = "VarianceID";
        /// <summary>
        /// This id is internal rather than private, so other classes in the assembly can use the
        /// same storage key and default column name.
        /// </summary>
        internal const string OriginalStartDateTimeUtcId = "OriginalStartDateTimeUtc";

        #endregion  //Property ids

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <b>ActivityBinding</b> class.
        /// </summary>
        protected ActivityBinding()
        {
        }

        #endregion // Ctor

        #region Base

        #region Base overrides

        /// <summary>
        /// Returns an instance of the duck type.
        /// </summary>
        protected internal override object CreateInstance()
        {
            // The new activity receives the base class's WebScheduleInfo, so a binding is expected
            // to be attached to one before it creates instances.
            Activity instance = new Activity(base.WebScheduleInfo);
            return instance;
        }

        /// <summary>
        /// Sets the data key property.
        /// </summary>
        /// <param name="instance">The instance of the duck type.</param>
        /// <param name="keyValue">The value for the key that will be set to the <see cref="P:Infragistics.WebUI.WebSchedule.Activity.DataKey"/> property.</param>
        protected internal override void SetDataKeyProperty(object instance, object[] keyValue)
        {
            // An instance of another type is ignored without error; only the first key value is
            // used, so a composite key contributes only its first column, and an empty array
            // throws IndexOutOfRangeException.
            Activity act = instance as Activity;
            if (act != null)
                act.DataKey = keyValue[0];
        }

        #endregion //Base overrides - Methods

        #region DataKeyMember

        /// <summary>
        /// Gets/sets the member that will be used to set a value to the <see cref="P:Infragistics.WebUI.WebSchedule.Activity.DataKey"/> property.
        /// </summary>
        [LocalizedDescription("LD_DataBinding_P_DataKeyMember")]
        [WebScheduleDataBinding(typeof(WebDataObject), "Key", typeof(int))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(DEFAULT_DATAKEY)]
        [NotifyParentProperty(true)]
        public override string DataKeyMember
        {
            // When nothing has been set, the stored key "DataKey" falls back to the column
            // "ActivityID".
            get { return GetValue(DataKeyId, DEFAULT_DATAKEY); }
            set { this.SetValue(DataKeyId, value); }
        }
        /// <summary>
        /// Determines whether the <b>DataKeyMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>DataKeyMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override bool ShouldSerializeDataKeyMember()
        {
            // String.Compare is ordinal-aware and case-sensitive here, so "activityid" counts as a
            // change and is persisted.
            return (String.Compare(this.DataKeyMember, DEFAULT_DATAKEY) != 0);
        }
        /// <summary>
        /// Resets the value of the <b>DataKeyMember</b> property to the default one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ResetDataKeyMember()
        {
            // Reset assigns the default instead of clearing the stored value, so afterwards
            // GetValue returns the stored "ActivityID"; ShouldSerialize then reports false because
            // it compares values, not whether a value is present.
            this.DataKeyMember = DEFAULT_DATAKEY;
        }

        #endregion //DataKeyMember

        #region ResourceKeyMember

        /// <summary>
        /// Gets/sets the member that will be used to set a value to the ResourceKey property of the 
        /// instance of the the underlying type.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// A resource is a person or a thing or location that can be reserved for an appointment. It could be a person, room, piece of
        /// equipment, a billing acount or perhaps a custom field. The resource keys are stored in a column called Resources as a comma 
        /// delimited list of keys (which may be Alphabetical or Numeric).
        /// The concept of tracking appointments against "resources" allows the end user to pick tasks per resource and also to reassign an 
        /// appointment to a resource. The ResourceKeyMember property specifies the column that contains the resource keys.
        /// </p>
        /// </remarks>
        [LocalizedDescription("LD_DataBinding_P_ResourceKeyMember")]
        [WebScheduleDataBinding(typeof(Appointment), "ResourceKey", typeof(int))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(ResourceKeyId)]
        [NotifyParentProperty(true)]
        public string ResourceKeyMember
        {
            get
            {
                // With nothing stored, the column name defaults to "ResourceID", the same text as
                // the storage key.
                return GetValue(ResourceKeyId, ResourceKeyId);
            }

            set
            {
                this.SetValue(ResourceKeyId, value);
            }
        }
        /// <summary>
        /// Determines whether the <b>ResourceKeyMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>ResourceKeyMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeResourceKeyMember()
        {
            // Unlike the other members this method is not virtual; ShouldSerialize below calls it,
            // so a changed ResourceKeyMember alone makes the whole binding persist.
            return (String.Compare(this.ResourceKeyMember, ResourceKeyId) != 0);
        }

        #endregion //ResourceKeyMember

        #region RecurrencePatternMember

        /// <summary>
        /// Gets/sets the member used to set a value to the RecurrencePattern property of the 
        /// instance of the the underlying type.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// The <b>Recurrence Pattern</b> is a string that represents the recurrence pattern. When this string is assigned
        /// to the <see cref="P:Infragistics.WebUI.WebSchedule.Appointment.RecurrencePattern"/> property of the <b>Appointment</b> instance,
        /// the <see cref="P:Infragistics.WebUI.WebSchedule.Appointment.RecurrencePattern"/> creates the recurrence structure for this appointment.
        /// </p>
        /// </remarks>
        /// <seealso cref="P:Infragistics.WebUI.WebSchedule.Appointment.RecurrencePattern"/>
		[LocalizedDescription("LD_DataBinding_P_RecurrencePatternMember")]
        [WebScheduleDataBinding(typeof(Appointment), "RecurrencePattern", typeof(string))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(RecurrencePatternId)]
        [NotifyParentProperty(true)]
        public string RecurrencePatternMember
        {
            get { return GetValue(RecurrencePatternId, RecurrencePatternId); }
            set { SetValue(RecurrencePatternId, value); }
        }
        /// <summary>
        /// Determines whether the <b>RecurrencePatternMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>RecurrencePatternMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeRecurrencePatternMember()
        {
            // Included in ShouldSerialize.
            return (String.Compare(this.RecurrencePatternMember, RecurrencePatternId) != 0);
        }

        #endregion //RecurrencePatternMember

        #region StartDateTimeUtcMember

        /// <summary>
        /// Gets/sets the member used to set a value to the StartDateTimeUtc property of the 
        /// instance of the the underlying type.
        /// </summary>
		[LocalizedDescription("LD_AppointmentsDataBinding_P_StartDateTimeMember")]
        [WebScheduleDataBinding(typeof(Appointment), "StartDateTimeUtc", typeof(DateTime))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(StartDateTimeUtcId)]
        [NotifyParentProperty(true)]
        public virtual string StartDateTimeUtcMember
        {
            get { return base.GetValue(StartDateTimeUtcId, StartDateTimeUtcId); }
            set { SetValue(StartDateTimeUtcId, value); }
        }
        /// <summary>
        /// Determines whether the <b>StartDateTimeUtcMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>StartDateTimeUtcMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeStartDateTimeUtcMember()
        {
            // Equals is called on the current value, so a stored null makes this throw
            // NullReferenceException, whereas the String.Compare checks above treat null as
            // differing from the default.
            return (!this.StartDateTimeUtcMember.Equals(StartDateTimeUtcId));
        }
        #endregion //StartDateTimeUtcMember

        #region DurationMember

        /// <summary>
        /// Gets/sets the member used to set a value to the Duration property of the 
        /// instance of the the underlying type.
        /// </summary>
		[LocalizedDescription("LD_AppointmentsDataBinding_P_DurationMember")]
        [WebScheduleDataBinding(typeof(Appointment), "Duration", typeof(int))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(DurationId)]
        [NotifyParentProperty(true)]
        public virtual string DurationMember
        {
            get { return GetValue(DurationId, DurationId); }
            set { SetValue(DurationId, value); }
        }
        /// <summary>
        /// Determines whether the <b>DurationMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>DurationMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeDurationMember()
        {
            // Throws NullReferenceException if DurationMember was set to null.
            return (!this.DurationMember.Equals(DurationId));
        }
        #endregion //DurationMember

        #region AllDayEventMember

        /// <summary>
        /// Gets/sets the member used to set a value to the AllDayEvent property of the 
        /// instance of the the underlying type.
        /// </summary>
		[LocalizedDescription("LD_AppointmentsDataBinding_P_AllDayEventMember")]
        [WebScheduleDataBinding(typeof(Appointment), "AllDayEvent", typeof(bool))]
        [DefaultValue(AllDayEventId)]
        [LocalizedCategory("LC_Data")]
        [NotifyParentProperty(true)]
        public virtual string AllDayEventMember
        {
            get { return GetValue(AllDayEventId, AllDayEventId); }
            set { SetValue(AllDayEventId, value); }
        }
        /// <summary>
        /// Determines whether the <b>AllDayEventMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>AllDayEventMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeAllDayEventMember()
        {
            return (!this.AllDayEventMember.Equals(AllDayEventId));
        }
        #endregion //AllDayEventMember

        #region EnableReminderMember

        /// <summary>
        /// Gets/sets the member used to set a value to the EnableReminder property of the 
        /// instance of the the underlying type.
        /// </summary>
		[LocalizedDescription("LD_AppointmentsDataBinding_P_EnableReminder")]
        [WebScheduleDataBinding(typeof(Appointment), "EnableReminder", typeof(bool))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(EnableReminderId)]
        [NotifyParentProperty(true)]
        public virtual string EnableReminderMember
        {
            get { return GetValue(EnableReminderId, EnableReminderId); }
            set { SetValue(EnableReminderId, value); }
        }
        /// <summary>
        /// Determines whether the <b>EnableReminderMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>EnableReminderMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeEnableReminderMember()
        {
            return (!this.EnableReminderMember.Equals(EnableReminderId));
        }
        #endregion //EnableReminderMember

        #region ReminderIntervalMember

        /// <summary>
        /// Gets/sets the member used to set a value to the ReminderInterval property of the 
        /// instance of the the underlying type.
        /// </summary>
		[LocalizedDescription("LD_AppointmentsDataBinding_P_ReminderInterval")]
        [WebScheduleDataBinding(typeof(Appointment), "ReminderInterval", typeof(int))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(ReminderIntervalId)]
        [NotifyParentProperty(true)]
        public virtual string ReminderIntervalMember
        {
            get { return GetValue(ReminderIntervalId, ReminderIntervalId); }
            set { SetValue(ReminderIntervalId, value); }
        }
        /// <summary>
        /// Determines whether the <b>ReminderIntervalMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>ReminderIntervalMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeReminderIntervalMember()
        {
            return (!this.ReminderIntervalMember.Equals(ReminderIntervalId));
        }
        #endregion //ReminderIntervalMember

        #region ShowTimeAsMember

        /// <summary>
        /// Gets/sets the member used to set a value to the ShowTimeAs property of the 
        /// instance of the the underlying type.
        /// </summary>
		[LocalizedDescription("LD_AppointmentsDataBinding_P_ShowTimeAs")]
        [WebScheduleDataBinding(typeof(Appointment), "ShowTimeAs", typeof(int))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(ShowTimeAsId)]
        [NotifyParentProperty(true)]
        public virtual string ShowTimeAsMember
        {
            get { return GetValue(ShowTimeAsId, ShowTimeAsId); }
            set { SetValue(ShowTimeAsId, value); }
        }
        /// <summary>
        /// Determines whether the <b>ShowTimeAsMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>ShowTimeAsMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeShowTimeAsMember()
        {
            return (!this.ShowTimeAsMember.Equals(ShowTimeAsId));
        }
        #endregion //ShowTimeAsMember

        #region ImportanceMember

        /// <summary>
        /// Gets/sets the member used to set a value to the Importance property of the 
        /// instance of the the underlying type.
        /// </summary>
		[LocalizedDescription("LD_AppointmentsDataBinding_P_Importance")]
        [WebScheduleDataBinding(typeof(Appointment), "Importance", typeof(int))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(ImportanceId)]
        [NotifyParentProperty(true)]
        public virtual string ImportanceMember
        {
            get { return GetValue(ImportanceId, ImportanceId); }
            set { SetValue(ImportanceId, value); }
        }
        /// <summary>
        /// Determines whether the <b>ImportanceMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>ImportanceMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeImportanceMember()
        {
            return (!this.ImportanceMember.Equals(ImportanceId));
        }
        #endregion //ImportanceMember

        #region StatusMember

        /// <summary>
        /// Gets/sets the member used to set a value to the Status property of the 
        /// instance of the the underlying type.
        /// </summary>
		[LocalizedDescription("LD_AppointmentsDataBinding_P_StatusMember")]
        [WebScheduleDataBinding(typeof(Appointment), "Status", typeof(int))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(StatusId)]
        [NotifyParentProperty(true)]
        public virtual string StatusMember
        {
            get { return base.GetValue(StatusId, StatusId); }
            set { SetValue(StatusId, value); }
        }
        /// <summary>
        /// Determines whether the <b>StatusMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>StatusMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeStatusMember()
        {
            return (!this.StatusMember.Equals(StatusId));
        }
        #endregion //StatusMember

        #region RecurrenceKeyMember

        /// <summary>
        /// Gets/sets the member used to set a value to the RecurrenceKey property of the 
        /// instance of the the underlying type.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// The Recurrence Key is a unique identifier for all appointments that belong to a single recurrence series.
        /// For example, each appointment that is part of a series occurring every Monday at 9:00 om will have the same recurrence ID.
        /// </p>
        /// <p class="body">
        /// Using the recurrence key mapping instead of doing the recurrence calculations directly gives us the advantage that we might
        /// just load from the database different appointments that are part of a single recurrence
        /// series which are different than what is calculated by the schedule. This feature is used by the Outlook.
        /// There, when the user moves an appointment that is part of series the other appointments are not changed,
        /// and we have different appointments loaded from the database with the same recurrence ID.
        /// </p>
        /// </remarks>
		[LocalizedDescription("LD_AppointmentsDataBinding_P_RecurrenceKeyMember")]
        [WebScheduleDataBinding(typeof(Activity), "RecurrenceKey", typeof(int))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(RecurrenceKeyId)]
        [NotifyParentProperty(true)]
        public virtual string RecurrenceKeyMember
        {
            get { return GetValue(RecurrenceKeyId, RecurrenceKeyId); }
            set { SetValue(RecurrenceKeyId, value); }
        }
        /// <summary>
        /// Determines whether the <b>RecurrenceKeyMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>RecurrenceKeyMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeRecurrenceKeyMember()
        {
            // Included in ShouldSerialize.
            return (!this.RecurrenceKeyMember.Equals(RecurrenceKeyId));
        }
        #endregion //RecurrenceKeyMember

        #region VarianceKeyMember

        /// <summary>
        /// Gets/sets the member used to set a value to the VarianceKey property of the 
        /// instance of the the underlying type.
        /// </summary>
        [LocalizedDescription("LD_AppointmentsDataBinding_P_VarianceKeyMember")]
        [WebScheduleDataBinding(typeof(Activity), "VarianceKey", typeof(Guid))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(VarianceKeyId)]
        [NotifyParentProperty(true)]
        public virtual string VarianceKeyMember
        {
            get { return GetValue(VarianceKeyId, VarianceKeyId); }
            set { SetValue(VarianceKeyId, value); }
        }
        /// <summary>
        /// Determines whether the <b>VarianceKeyMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>VarianceKeyMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeVarianceKeyMember()
        {
            // Included in ShouldSerialize.
            return (!this.VarianceKeyMember.Equals(VarianceKeyId));
        }
        #endregion //VarianceKeyMember

        #region OriginalStartDateTimeMember

        /// <summary>
        /// Gets/sets the member used to set a value to the OriginalStartDateTimeUtc property of the 
        /// instance of <see cref="P:Infragistics.WebUI.WebSchedule.Appointment.VarianceInfo"/> property.
        /// </summary>
		[LocalizedDescription("LD_AppointmentsDataBinding_P_OriginalStartDateTimeUtcMember")]
        [WebScheduleDataBinding(typeof(AppointmentVariance), "OriginalStartDateTimeUtc", typeof(DateTime))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(OriginalStartDateTimeUtcId)]
        [NotifyParentProperty(true)]
        public virtual string OriginalStartDateTimeUtcMember
        {
            get { return GetValue(OriginalStartDateTimeUtcId, OriginalStartDateTimeUtcId); }
            set { SetValue(OriginalStartDateTimeUtcId, value); }
        }
        /// <summary>
        /// Determines whether the <b>OriginalStartDateTimeMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>OriginalStartDateTimeMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeOriginalStartDateTimeUtcMember()
        {
            return (!this.OriginalStartDateTimeUtcMember.Equals(OriginalStartDateTimeUtcId));
        }
        #endregion //OriginalStartDateTimeMember
        
        #region ShouldSerialize

        /// <summary>
        /// Determines whether the binding should be persisted.
        /// </summary>
        /// <returns>True, if the binding should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override bool ShouldSerialize()
        {
            // The binding persists when the base reports a change or any member listed here
            // differs from its default. The || stops at the first true, so later checks, and any null exceptions they
            // would throw, are skipped.
            return base.ShouldSerialize() ||
                ShouldSerializeAllDayEventMember() ||
                ShouldSerializeDurationMember() ||
                ShouldSerializeEnableReminderMember() ||
                ShouldSerializeImportanceMember() ||
                ShouldSerializeReminderIntervalMember() ||
                ShouldSerializeShowTimeAsMember() ||
                ShouldSerializeRecurrenceKeyMember() ||
                ShouldSerializeOriginalStartDateTimeUtcMember() ||
                ShouldSerializeStartDateTimeUtcMember() ||
                ShouldSerializeStatusMember() ||
                ShouldSerializeVarianceKeyMember() ||
                ShouldSerializeResourceKeyMember() ||
                ShouldSerializeRecurrencePatternMember();
        }
        #endregion //ShouldSerialize

        #endregion //BaseClass stuff

        #region Properties

        #region UnderlyingType

        /// <summary>
        /// The type of duck this object represents.
        /// </summary>
        protected internal override Type UnderlyingType
        {
            get
            {
                // Must match the type built by CreateInstance; subclasses override both together.
                return typeof(Activity);
            }
        }
        #endregion //UnderlyingType
        
        #endregion //Properties      
    }

}
