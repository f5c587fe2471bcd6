using System;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.WebSchedule;
using System.ComponentModel;

namespace Infragistics.WebUI.Data
{
    /// <summary>
    /// Represents the holder of the binding settings for the <see cref="Resource"/> duck type.
    /// </summary>
    public class ResourceBinding : ScheduleDataBinding
    {
        #region Private constants

        /// <summary>
        /// As in ActivityBinding, the default column "ResourceID" differs from the storage key
        /// "DataKey".
        /// </summary>
        private const string DEFAULT_DATAKEY = "ResourceID";

        #endregion Private constants

        #region Property ids

        private const string DataKeyId = "DataKey";
        /// <summary>
        /// The default column names "ResourceName" and "ResourceDescription" are prefixed, while
        /// the bound Resource properties are Name and Description.
        /// </summary>
        private const string NameId = "ResourceName";
        private const string EmailAddressId = "EmailAddress";
        private const string DescriptionId = "ResourceDescription";
        private const string EnableEmailRemindersId = "EnableEmailReminders";

        #endregion //Property ids

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <b>ResourceBinding</b> class.
        /// </summary>
        protected internal ResourceBinding()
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
            // Unlike the activity bindings, no WebScheduleInfo is passed to the resource.
            return new Resource();
        }

        /// <summary>
        /// Sets the data key property.
        /// </summary>
        /// <param name="instance">The instance of the duck type.</param>
        /// <param name="keyValue">The value for the key that will be set to the DataKey property.</param>
        protected internal override void SetDataKeyProperty(object instance, object[] keyValue)
        {
            // Instances that are not a Resource are skipped; only the first key value is used, and
            // an empty array throws IndexOutOfRangeException.
            Resource res = instance as Resource;
            if (res != null)
                res.DataKey = keyValue[0];
        }

        #endregion //Base overrides - Methods

        #region DataKeyMember

        /// <summary>
        /// Gets/sets the member that will be used to set a value to the <see cref="P:Infragistics.WebUI.WebSchedule.Resource.DataKey"/> property.
        /// </summary>
        [LocalizedDescription("LD_DataBinding_P_DataKeyMember")]
        [WebScheduleDataBinding(typeof(WebDataObject), "Key", typeof(int))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(DEFAULT_DATAKEY)]
        [NotifyParentProperty(true)]
        public override string DataKeyMember
        {
            // When nothing has been stored under "DataKey", the column "ResourceID" is returned.
            get { return GetValue(DataKeyId, DEFAULT_DATAKEY); }
            set { SetValue(DataKeyId, value); }
        }
        /// <summary>
        /// Determines whether the <b>DataKeyMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>DataKeyMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override bool ShouldSerializeDataKeyMember()
        {
            return (String.Compare(this.DataKeyMember, DEFAULT_DATAKEY) != 0);
        }
        /// <summary>
        /// Resets the value of the <b>DataKeyMember</b> proeprty to the default one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ResetDataKeyMember()
        {
            // Stores the default explicitly; ShouldSerializeDataKeyMember then returns false
            // because it compares values.
            this.DataKeyMember = DEFAULT_DATAKEY;
        }

        #endregion //DataKeyMember

        #region NameMember

        /// <summary>
        /// Gets/sets the member used to set a value to the Name property of the 
        /// instance of the the underlying type.
        /// </summary>
		[LocalizedDescription("LD_ResourcesDataBinding_P_NameMember")]
        [WebScheduleDataBinding(typeof(Resource), "Name", typeof(string))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(NameId)]
        [NotifyParentProperty(true)]
        public virtual string NameMember
        {
            get { return GetValue(NameId, NameId); }
            set { SetValue(NameId, value); }
        }
        /// <summary>
        /// Determines whether the <b>NameMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>NameMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeNameMember()
        {
            return (!this.NameMember.Equals(NameId));
        }
        #endregion //NameMember

        #region EmailAddressMember

        /// <summary>
        /// Gets/sets the member used to set a value to the EmailAddress property of the 
        /// instance of the the underlying type.
        /// </summary>
		[LocalizedDescription("LD_ResourcesDataBinding_P_EmailAddressMember")]
        [WebScheduleDataBinding(typeof(Resource), EmailAddressId, typeof(string))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(EmailAddressId)]
        [NotifyParentProperty(true)]
        public virtual string EmailAddressMember
        {
            get { return GetValue(EmailAddressId, EmailAddressId); }
            set { SetValue(EmailAddressId, value); }
        }
        /// <summary>
        /// Determines whether the <b>EmailAddressMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>EmailAddressMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeEmailAddressMember()
        {
            return (!this.EmailAddressMember.Equals(EmailAddressId));
        }
        #endregion //EmailAddressMember

        #region DescriptionMember

        /// <summary>
        /// Gets/sets the member used to set a value to the Description property of the 
        /// instance of the the underlying type.
        /// </summary>
		[LocalizedDescription("LD_ResourcesDataBinding_P_DescriptionMember")]
        [WebScheduleDataBinding(typeof(Resource), "Description", typeof(string))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(DescriptionId)]
        [NotifyParentProperty(true)]
        public virtual string DescriptionMember
        {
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

        #region EnableEmailRemindersMember

        /// <summary>
        /// Gets/sets the member used to set a value to the EnableEmailReminders property of the 
        /// instance of the the underlying type.
        /// </summary>
		[LocalizedDescription("LD_ResourcesDataBinding_P_EnableEmailRemindersMember")]
        [WebScheduleDataBinding(typeof(Resource), EnableEmailRemindersId, typeof(int))]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(EnableEmailRemindersId)]
        [NotifyParentProperty(true)]
        public virtual string EnableEmailRemindersMember
        {
            // The default column name is the same text as the storage key, and the attribute
            // declares the column type as int.
            get { return GetValue(EnableEmailRemindersId, EnableEmailRemindersId); }
            set { SetValue(EnableEmailRemindersId, value); }
        }
        /// <summary>
        /// Determines whether the <b>EnableEmailRemindersMember</b> property should be persisted.
        /// </summary>
        /// <returns>True, if the value of the <b>EnableEmailRemindersMember</b> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeEnableEmailRemindersMember()
        {
            // Throws NullReferenceException if EnableEmailRemindersMember was set to null.
            return (!this.EnableEmailRemindersMember.Equals(EnableEmailRemindersId));
        }
        #endregion //EnableEmailRemindersMember

        #region ShouldSerialize

        /// <summary>
        /// Determines whether the binding should be persisted.
        /// </summary>
        /// <returns>True, if the binding should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override bool ShouldSerialize()
        {
            // All four resource members are checked, so any one of them differing from its default
            // makes the binding persist; evaluation stops at the first true.
            return base.ShouldSerialize() ||
                ShouldSerializeDescriptionMember() ||
                ShouldSerializeEmailAddressMember() ||
                ShouldSerializeEnableEmailRemindersMember() ||
                ShouldSerializeNameMember();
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
                return typeof(Resource);
            }
        }
        #endregion //UnderlyingType
        #endregion //Properties      
    }
}
