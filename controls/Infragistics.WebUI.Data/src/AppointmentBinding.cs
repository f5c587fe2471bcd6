using System;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.WebSchedule;
using System.ComponentModel;

namespace Infragistics.WebUI.Data
{
    /// <summary>
    /// Holds the data binding settings for the <see cref="Appointment"/> duck type.
    /// </summary>
    public class AppointmentBinding : ActivityBinding
    {
        #region Property ids

        /// <summary>
        /// The id of the <see cref="P:Infragistics.WebUI.WebSchedule.Appointment.Subject"/> property
        /// </summary>
        public const string SubjectId = "Subject";

        /// <summary>
        /// The id of the <see cref="P:Infragistics.WebUI.WebSchedule.Appointment.Description"/> property
        /// </summary>
        public const string DescriptionId = "ActivityDescription";

        /// <summary>
        /// The id of the <see cref="P:Infragistics.WebUI.WebSchedule.Appointment.Location"/> property
        /// </summary>
        public const string LocationId = "Location";

        #endregion  //Property ids

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <b>AppointmentBinding</b> class.
        /// </summary>
        protected internal AppointmentBinding()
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
            // Overrides the base method so the data provider builds an Appointment instead of a
            // plain Activity.
            Appointment instance = new Appointment(base.WebScheduleInfo);

            return instance;
        }

        /// <summary>
        /// Sets the data key property.
        /// </summary>
        /// <param name="instance">The instance of the duck type.</param>
        /// <param name="keyValue">The value for the key that will be set to the <see cref="P:Infragistics.WebUI.WebSchedule.Appointment.DataKey"/> property.</param>
        protected internal override void SetDataKeyProperty(object instance, object[] keyValue)
        {
            // An Activity that is not an Appointment is ignored here. Only the first key value is
            // used, and an empty array throws IndexOutOfRangeException.
            Appointment apt = instance as Appointment;
            if (apt != null)
                apt.DataKey = keyValue[0];
        }
        #endregion //Base overrides

        #region SubjectMember

        /// <summary>
        /// Gets/sets the member used to set a value to the Subject property of the 
        /// instance of the the underlying type.
        /// </summary>
		[LocalizedDescription("LD_AppointmentsDataBinding_P_SubjectMember")]
        [WebScheduleDataBinding(typeof(Appointment), SubjectId, typeof(String))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(SubjectId)]
        [NotifyParentProperty(true)]
        public virtual string SubjectMember
        {
            get { return GetValue(SubjectId, SubjectId); }
            // The same constant is the storage key, the default column name and the bound property
            // name in the attribute, so renaming it changes all three.
            set { SetValue(SubjectId, value); }
        }
        /// <summary>
        /// Determines whether the <b>SubjectMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>SubjectMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeSubjectMember()
        {
            // Throws NullReferenceException if SubjectMember was set to null.
            return (!this.SubjectMember.Equals(SubjectId));
        }
        #endregion //SubjectMember

        #region DescriptionMember

        /// <summary>
        /// Gets/sets the member used to set a value to the Description property of the 
        /// instance of the the underlying type.
        /// </summary>
		[LocalizedDescription("LD_AppointmentsDataBinding_P_DescriptionMember")]
        [WebScheduleDataBinding(typeof(Appointment), "Description", typeof(String))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(DescriptionId)]
        [NotifyParentProperty(true)]
        public virtual string DescriptionMember
        {
            // The default column is "ActivityDescription", not "Description", while the bound
            // property named in the attribute is "Description".
            get { return GetValue(DescriptionId, DescriptionId); }
            set { SetValue(DescriptionId, value); }
        }
        /// <summary>
        /// Determines whether the <b>DescriptionMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>DescriptionMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeDescriptionMember()
        {
            return (!this.DescriptionMember.Equals(DescriptionId));
        }
        #endregion //DescriptionMember

        #region LocationMember

        /// <summary>
        /// Gets/sets the member used to set a value to the Location property of the 
        /// instance of the the underlying type.
        /// </summary>
		[LocalizedDescription("LD_AppointmentsDataBinding_P_LocationMember")]
        [WebScheduleDataBinding(typeof(Appointment), LocationId, typeof(String))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(LocationId)]
        [NotifyParentProperty(true)]
        public virtual string LocationMember
        {
            get { return GetValue(LocationId, LocationId); }
            set { SetValue(LocationId, value); }
        }        
        /// <summary>
        /// Determines whether the <b>LocationMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>LocationMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeLocationMember()
        {
            return (!this.LocationMember.Equals(LocationId));
        }
        #endregion //LocationMember

        #region ShouldSerializeOverride
        /// <summary>
        /// Determines whether the binding should be persisted.
        /// </summary>
        /// <returns>True, if the binding should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override bool ShouldSerialize()
        {
            // These three are added to the activity checks from the base class; a new member on
            // this class has to be added here to make the binding persist by itself.
            return base.ShouldSerialize() ||
                ShouldSerializeDescriptionMember() ||
                ShouldSerializeLocationMember() ||
                ShouldSerializeSubjectMember();
        }
        #endregion //ShouldSerializeOverride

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
                // Must stay consistent with CreateInstance, which returns an Appointment.
                return typeof(Appointment);
            }
        }
        #endregion //UnderlyingType
        #endregion //Properties      
    }
}
