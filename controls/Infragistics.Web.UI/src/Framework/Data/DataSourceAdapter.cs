using System;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework.Data;
using System.Collections.Generic;
using Infragistics.Web.UI.GridControls;

namespace Infragistics.Web.UI.Framework.Data
{
	#region DataSourceAdapter

	/// <summary>
	/// DataSourceAdapter is an abstract base class used by the <see cref="DataSourceObjectView"/> to acquire a a DataSource. 
	/// Developers should override this class and implement their own data adapters that can provider views for their own type of IEnumerables.
	/// </summary>
	public abstract class DataSourceAdapter : IDataSourceAdapter, IStateManager
	{
		#region Members

		private DataSourceObjectView owner;
		private object source;

		private bool _enableDataSummarization = false;

		private bool _useSortableRecords = false;

		private bool _customBinding = false;

		private Hashtable _unboundValues;

		private DataFieldCollection _unboundFields;

		// if an IEmuerable was passed as DataSource
		private bool _isEnumerableITypeList = false;

		private DataFieldCollection _schema;
		private DataRecordCollection _records;
		/// <summary>
		/// Stays -1 until a count is set; GetRecordViewCount treats -1 as unknown.
		/// </summary>
		internal int _recordCount = -1;

		private List<string> _summaryFields;
		private bool _enableSummariesFilter = true;

		private DataField[] primaryKey;
		private FilterRecord filterRecord;

		private StateBag _viewState;

		#endregion //Members


		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="DataSourceAdapter"/> class.
		/// </summary>
		public DataSourceAdapter() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="DataSourceAdapter"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="source">The source.</param>
		/// <param name="enableDataSum">if set to <c>true</c> [enable data sum].</param>
		public DataSourceAdapter(DataSourceObjectView owner, object source, bool enableDataSum)
		{
			this.owner = owner;
			this.Source = source;
			this._enableDataSummarization = enableDataSum;
		}

		#endregion //Constructor

		#region Public Properties

		#region OwnerView

		/// <summary>
		/// Gets or sets the <see cref="DataSourceObjectView"/> that owns this DataSourceAdapter.
		/// </summary>
		/// <value>The owner view.</value>
		public DataSourceObjectView OwnerView
		{
			get { return this.owner; }
			set { this.owner = value; }
		}

		#endregion //OwnerView

		#region Source

		/// <summary>
		/// Gets or sets the source.
		/// </summary>
		/// <value>The source.</value>
		public virtual object Source
		{
			get
			{
				return this.source;
			}
			set
			{
				this.source = value;

				// Any new source, null included, drops the old schema. The new one starts tracking
				// at once when the adapter is already tracking, so its changes reach view state.
				this._schema = new DataFieldCollection();
				if (((IStateManager)this).IsTrackingViewState)
					((IStateManager)_schema).TrackViewState();
			}
		}

		#endregion //Source

		#region RowFilter

		/// <summary>
		/// Gets a value that is used to filter the <see cref="Records"/>.
		/// </summary>
		/// <value>The row filter.</value>
		public virtual string RowFilter
		{
			get
			{
				// When data summarization is NOT enabled we need to delegate the RowFilter 
				// property to the LDS instance who's Filter property will already have been set by the owning DatasSourceControl
				if (this.OwnerView != null && 
					this.OwnerView.OwnerDataSource != null &&
					!this.EnableDataSummarization)
					return this.OwnerView.OwnerDataSource.RowFilter;

				return string.Empty;
			}
		}
		#endregion //RowFilter

		#region UpdateParameters

		/// <summary>
		/// Gets the update parameters.
		/// </summary>
		/// <value>The update parameters.</value>
		public virtual ParameterCollection UpdateParameters
		{
			get { return null; }
		}

		#endregion //UpdateParameters

		#region DeleteParameters

		/// <summary>
		/// Gets the delete parameters.
		/// </summary>
		/// <value>The delete parameters.</value>
		public virtual ParameterCollection DeleteParameters
		{
			get { return null; }
		}

		#endregion //DeleteParameters

		#region InsertParameters

		/// <summary>
		/// Gets the insert parameters.
		/// </summary>
		/// <value>The insert parameters.</value>
		public virtual ParameterCollection InsertParameters
		{
			get { return null; }
		}

		#endregion //InsertParameters

		#region OldValuesParameterFormatString

		/// <summary>
		/// Gets a format-specifier string to apply to all old-value parameters.
		/// </summary>
		/// <value>A string containing a format-specifier parameter.</value>
		public virtual string OldValuesParameterFormatString
		{
			get
			{
				return "{0}";
			}
		}

		#endregion //OldValuesParameterFormatString

		#region EnableDataSummarization

		/// <summary>
		/// If set the adapter will internally will enable internal summarization services that are able to summarize the underlying DataSource directly on its server proxies level. 
		/// This is possible when the underlying DataSource proxies objects can provide an IDbCommand implementation that we can use as a source for summarization.
		/// </summary>
		/// <value><c>true</c> if [enable data summarization]; otherwise, <c>false</c>.</value>
		public bool EnableDataSummarization
		{
			get
			{
				return this._enableDataSummarization;
			}
			set
			{
				this._enableDataSummarization = value;
			}
		}
		#endregion // EnableDataSummarization

		#region RequireSortableCollection

		/// <summary>
		/// Indicates if the <see cref="Records"/> should be backed by a sortable collection that implements <see cref="IBindingList"/>.
		/// </summary>
		public bool RequireSortableCollection
		{
			get
			{
				return this._useSortableRecords;
			}
			set
			{
				this._useSortableRecords = value;
			}
		}
		#endregion //RequireSortableCollection

		#region CustomBinding

		/// <summary>
		/// Gets or sets an indicator whether custom databind operations should be handled by the controls bound to this data source. 
		/// </summary>
		public bool CustomBinding
		{
			get
			{
				return this._customBinding;
			}
			set
			{
				this._customBinding = value;
			}
		}
		#endregion //CustomBinding

		#region UnboundValues

		/// <summary>
		/// Gets or sets the unbound values.
		/// </summary>
		public Hashtable UnboundValues
		{
			get
			{
				if (this._unboundValues == null)
				{
					this._unboundValues = new Hashtable();
				}
				return this._unboundValues;
			}
			set
			{
				this._unboundValues = value;
			}
		}
		#endregion //UnboundValues

		#region UnboundFields

		/// <summary>
		/// Gets or sets the unbound fields.
		/// </summary>
		public DataFieldCollection UnboundFields
		{
			get
			{
				if (this._unboundFields == null)
				{
					this._unboundFields = new DataFieldCollection();
				}
				return this._unboundFields;
			}
			set
			{
				this._unboundFields = value;
			}
		}
		#endregion //UnboundFields

		#region IsEnumerableITypeList

		/// <summary>
		/// Gets or sets whether we have a simple property list item.
		/// </summary>
		protected bool IsEnumerableITypeList
		{
			get
			{
				return this._isEnumerableITypeList;
			}
			set
			{
				this._isEnumerableITypeList = value;
			}
		}
		#endregion //IsEnumerableITypeList
		#endregion //Public Properties

		#region Public Methods

		#region GetRecordCount

		/// <summary>
		/// Returns the total of the records in the datasource (not filtered)
		/// </summary>
		/// <returns>The total count</returns>
		public virtual int GetRecordCount()
		{
			return this._recordCount;
		}
		#endregion //GetRecordCount

        #region GetRecordViewCount
        /// <summary>
        /// Gets a count of the records that are viewable.
        /// </summary>
        /// <returns>Returns the filtered out set of records.</returns>
        public virtual int GetRecordViewCount()
        {
            if (this.Records == null || this.GetRecordCount() == -1)
            {
                return -1;
            }

            int recordCount = this.GetRecordCount();
            if ( this.Source != null && this.Records.SelectArguments != null && this.Records.SelectArguments.MaximumRows > 0 )
            {
                // Paging clamps to the rows left. For example, 25 records with StartRowIndex 20
                // and MaximumRows 10 give 5, not 10.
                if ( this.Records.SelectArguments.StartRowIndex + this.Records.SelectArguments.MaximumRows > recordCount )
                {
                    return recordCount - this.Records.SelectArguments.StartRowIndex;
                }
                else
                {
                    return this.Records.SelectArguments.MaximumRows;
                }
            }
            else if ( this.FilterRecord != null )
            {
                // With a filter and no paging the count comes from the filtered records and not
                // from the total.
                return this.Records.Count;
            }
            else
            {
                return recordCount;
            }
        }
        #endregion

        #region GetValue

        /// <summary>
		/// Returns the value specified field for a record.
		/// </summary>
		/// <param name="record">The <see cref="DataRecord"/></param>
		/// <param name="fieldName">The name of the field.</param>
		/// <returns>The value.</returns>
		public virtual object GetValue(DataRecord record, string fieldName)
		{
			if (record == null || record.DataItem == null)
				return null;

			PropertyDescriptor pd = null;

			// Typed lists take their descriptors from the cached schema and build it on first use;
			// other items are described through TypeDescriptor by their runtime type.
			if (this.Source != null &&
				(this.Source is ITypedList || this.IsEnumerableITypeList))
			{
				if (this.Schema == null ||
					this.Schema != null && this.Schema.OriginalSchema == null)
					this.InitSchemaFromEnumerable((IEnumerable)this.Source);

				pd = ((PropertyDescriptorCollection)this.Schema.OriginalSchema)[fieldName];
			}
			else
				pd = TypeDescriptor.GetProperties(record.DataItem)[fieldName];

			if (pd == null)
			{
				// most likely this is an unbound field
				string dataKeyString = "";
				// Unbound values are kept per record under a key made by joining the DataKey
				// parts, each with "~$~" in front; keys 3 and "A" give "~$~3~$~A". A record
				// without a DataKey uses the empty string, so all such records share one bag.
				int l = record.DataKey != null ? record.DataKey.Length : 0;

				for (int i = 0; i < l; i++)
					dataKeyString += "~$~" + record.DataKey[i];

				Dictionary<string, object> valuesBag = this.UnboundValues[dataKeyString] as Dictionary<string, object>;

				UnboundCheckboxDataField chkBoxUnboundField = this.UnboundFields.Find(fieldName, false) as UnboundCheckboxDataField;
				if (chkBoxUnboundField != null)
				{
					// A header checkbox that has been set explicitly overrides the value of every
					// row.
					if (chkBoxUnboundField.HeaderChecked != DefaultableBoolean.Default && chkBoxUnboundField.HeaderCheckBoxMode != CheckBoxMode.Off)
					{
						return chkBoxUnboundField.HeaderChecked == DefaultableBoolean.True;
					}

					if (valuesBag != null && valuesBag.ContainsKey(fieldName))
						return valuesBag[fieldName];
					else 
					{
						// With no stored value the mode decides: Off gives false and BiState or
						// TriState give WasSetTrue. Any other mode falls through to the general
						// lookup below.
						switch(chkBoxUnboundField.HeaderCheckBoxMode)
						{
				
							case CheckBoxMode.Off:
								return false;
							case CheckBoxMode.BiState:
							case CheckBoxMode.TriState:
								return chkBoxUnboundField.WasSetTrue;
							

						}
					}
					
				}

				if (valuesBag != null && valuesBag.ContainsKey(fieldName))
					return valuesBag[fieldName];

				return null;
			}
			try
			{
				//  Special check for the typeconvertor when the column is sorted.  That happens because
				//  the itemlist created for sorting is of type Infragistics.Web.UI.GridControls.WHDGListNode<DataSourceTest.GridDeclaredTableSchemaPropertyToArrayList>
				if (record.DataItem is Infragistics.Web.UI.GridControls.WHDGListNodeITyped)
				{
					return pd.GetValue(((Infragistics.Web.UI.GridControls.WHDGListNodeITyped)record.DataItem).Item);
				}

				return pd.GetValue(record.DataItem);
			}
			catch (Exception ex)
			{
			}
			return null;
		}

		#endregion //GetValue

		#region SaveExtraViewStateForRecord

		/// <summary>
		/// Called when saving viewstate for a <see cref="DataRecord"/> to allow for saving additional state information.
		/// </summary>
		/// <param name="record">The <see cref="DataRecord"/> for which the viewstate is being saved</param>
		/// <param name="viewState">The <see cref="StateBag"/> in which to save the bref</param>
		public virtual void SaveExtraViewStateForRecord(DataRecord record, StateBag viewState)
		{
		}

		#endregion //SaveExtraViewStateForRecord

		#region SetValue

		/// <summary>
		/// Sets the value for the specified cell in the <see cref="Records"/> collection.
		/// </summary>
		/// <param name="record">The <see cref="DataRecord"/></param>
		/// <param name="fieldName">The name of the field.</param>
		/// <param name="value">The value to set.</param>
		public virtual void SetValue(DataRecord record, string fieldName, object value)
		{
			if (record == null || record.DataItem == null)
				return;

			PropertyDescriptorCollection pdc = null;

			// Unlike GetValue, this path never builds the schema; it falls back to TypeDescriptor
			// when the schema is not ready.
			if (this.Source != null &&
				(this.Source is ITypedList || IsEnumerableITypeList) &&
				this.Schema != null && this.Schema.OriginalSchema != null)
				pdc = (PropertyDescriptorCollection)this.Schema.OriginalSchema;
			else
				pdc = TypeDescriptor.GetProperties(record.DataItem);

			if (pdc == null || pdc[fieldName] == null)
			{
				// most likely this is an unbound field
				string dataKeyString = "";
				int l = record.DataKey != null ? record.DataKey.Length : 0;

				for (int i = 0; i < l; i++)
					dataKeyString += "~$~" + record.DataKey[i];

				// Each record's bag is created the first time it is written and the field value is
				// then added or replaced, so repeated sets keep one entry per field.
				if (!this.UnboundValues.ContainsKey(dataKeyString))
					this.UnboundValues.Add(dataKeyString, new Dictionary<string, object>());

				if (((Dictionary<string, object>)this.UnboundValues[dataKeyString]).ContainsKey(fieldName))
					((Dictionary<string, object>)this.UnboundValues[dataKeyString])[fieldName] = value;
				else
					((Dictionary<string, object>)this.UnboundValues[dataKeyString]).Add(fieldName, value);
			}

			// When the field is unbound, pdc[fieldName] is null here, and the exception that
			// follows is swallowed, so the value ends up only in the unbound bag.
			try
			{
				pdc[fieldName].SetValue(record.DataItem, value);

			}
			catch (Exception ex)
			{
			}
		}

		#endregion //SetValue

		#region DataFieldFromName

		/// <summary>
		/// Returns a <see cref="DataField"/> with a specific name if one exists in the list of unbound fields 
		/// or if there is a field with the specified name in the data source.
		/// </summary>
		/// <param name="fieldName">The name of the field.</param>
		/// <returns>A <see cref="DataField"/></returns>
		public DataField DataFieldFromName(string fieldName)
		{
			// Bound schema fields win over unbound fields that have the same name.
			DataField field = this.Schema[fieldName];

			if (field == null)
			{
				field = this.UnboundFields[fieldName];
			}

			return field;
		}

		#endregion //DataFieldFromName

		#endregion //Public Methods

		#region Internal Properties

		#region Schema

		/// <summary>
		/// Returns a collection of <see cref="DataField"/> describes the data source.
		/// </summary>
		/// <value>The schema.</value>
		public virtual DataFieldCollection Schema
		{
			get
			{
				return this._schema;
			}
		}

		#endregion //Schema

        #region SetSchema
        /// <summary>
        /// Sets the schema.
        /// </summary>
        /// <param name="schema">The schema.</param>
        protected internal virtual void SetSchema(DataFieldCollection schema)
        {
            _schema = schema;
        }
        #endregion // SetSchema

        #region Records

        /// <summary>
		/// Returns a collection of <see cref="DataRecord"/> that describes the data in the source.
		/// </summary>
		/// <value>The records.</value>
		public virtual DataRecordCollection Records
		{
			get
			{
				return this._records;
			}
		}
		#endregion // Records

		#region AddSummaryField


		/// <summary>
		/// Adds the name of the summary field.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		public void AddSummaryField(string fieldName)
		{
			if (this._summaryFields == null)
				this._summaryFields = new List<string>();

			// Field names are not duplicated. Fields added before the records exist are applied to
			// them later by SetRecords.
			if (!this._summaryFields.Contains( fieldName ))
				this._summaryFields.Add( fieldName );

			if ( this.Records != null && this.Records is FilterableRecordsCollection )
				((FilterableRecordsCollection)this.Records).AddSummaryField(fieldName);

		}

		/// <summary>
		/// Returns if hasSummaryField is true or not.
		/// </summary>
		public bool HasSummaryFields
		{
			get
			{
				return null != this._summaryFields;
			}
		}
		#endregion //AddSummaryField

		#region EnableSummariesFilter

		/// <summary>
		/// Gets or sets if summaries (during filter) to be enabled.
		/// </summary>
		/// <value>The enable summaries filter.</value>
		public bool EnableSummariesFilter
		{
			get
			{
				return this._enableSummariesFilter;
			}
			set
			{
				this._enableSummariesFilter = value;

				if (this.Records != null && this.Records is FilterableRecordsCollection)
					((FilterableRecordsCollection)this.Records).EnableSummariesFilter = value;
			}
		}
		#endregion //EnableSummariesFilter

		#region SetRecords

		/// <summary>
		/// Sets the <see cref="Records"/> collection.
		/// </summary>
		/// <param name="records"><see cref="DataRecordCollection"/></param>
		protected virtual void SetRecords(DataRecordCollection records)
		{
			this._records = records;
			// Summary fields and the filter flag kept on the adapter are replayed onto a newly set
			// filterable collection so that they survive a change of collection.
			if (records is FilterableRecordsCollection)
			{
				if (this._summaryFields != null)
					foreach (string s in this._summaryFields)
						((FilterableRecordsCollection)records).AddSummaryField(s);

				((FilterableRecordsCollection)records).EnableSummariesFilter = this.EnableSummariesFilter;

			}
		}

		#endregion SetRecords

		#region PrimaryKey


		/// <summary>
		/// Returns the primary key for use when used in conjunction with a IDataSource-like control.
		/// </summary>
		public DataField[] PrimaryKey
		{
			get { return primaryKey; }
			set
			{
				// Fields from the previous key lose their key flag before the new key is applied.
				if (primaryKey != null)
				{
					for (int i = 0; i < primaryKey.Length; ++i)
						primaryKey[i].IsDataKeyField = false;
				}

				primaryKey = value;

				if (primaryKey != null)
				{
					for (int i = 0; i < primaryKey.Length; ++i)
					{
						DataField field = primaryKey[i];

						// Every key field must belong to the current schema. A failure throws
						// after the earlier fields have already been flagged and after primaryKey
						// has been replaced.
						if (!this.Schema.Contains(field))
							throw new InvalidOperationException(SR.GetString("DataSourceAdapter_InvalidDataKeyField"));
						field.IsDataKeyField = true;
					}
				}
			}
		}

		#endregion //PrimaryKey

		#region Select

		/// <summary>
		/// Selects a collection of records.
		/// </summary>
		public virtual DataRecordCollection Select(DataSourceSelectArguments arguments)
		{
			if (this.Source != null)
			{
				InitSchema(arguments);

				// DataKeyFields is split on commas and each name is trimmed and may be wrapped in
				// brackets, so "[Id], Name" gives the keys Id and Name.
				if (!String.IsNullOrEmpty(this.OwnerView.DataKeyFields) && this.Schema.Count > 0)
				{
					String[] keys = this.OwnerView.DataKeyFields.Split(new char[] { ',' });

					DataField[] newPrimaryKey = new DataField[keys.Length];

					for (int i = 0; i < newPrimaryKey.Length; ++i)
					{
						String key = keys[i].Trim();

						if (key.StartsWith("["))
							key = key.Substring(1);

						if (key.EndsWith("]"))
							key = key.Substring(0, key.Length - 1);

						DataField keyField = this.Schema[key];
						if (keyField == null)
							throw new InvalidOperationException(SR.GetString("DataSourceAdapter_InvalidDataKeyField"));

						newPrimaryKey[i] = keyField;
					}

					this.PrimaryKey = newPrimaryKey;
				}

				// populate any -record-level- filters for use in initializing the records.
                filterRecord = CreateFilterRecord();

				InitRecords(arguments);

				if (arguments != null && arguments.RetrieveTotalRowCount)
				{
					arguments.TotalRowCount = this.GetRecordCount();
				}
			}
			else if (this.Records != null)
			{
				this.InitRecordCount(this.Records.SelectArguments.TotalRowCount);

				if (arguments != null && arguments.RetrieveTotalRowCount)
				{
					arguments.TotalRowCount = this.GetRecordCount();
				}
			}
			return this.Records;
		}

		#endregion //Select

		#region CreateRecords

		/// <summary>
		/// Abstract method which need to be overriden in inheritors to return the source data.
		/// </summary>
		protected abstract void CreateRecords(DataSourceSelectArguments arguments);

		#endregion //CreateRecords

		#region CreateFilterRecord

		/// <summary>
		/// Creates the filter record.
		/// </summary>
		/// <returns>The filter record.</returns>
		protected virtual FilterRecord CreateFilterRecord()
		{
			// populate any filters for use in filtering the records
			if (this.OwnerView.OwnerDataSource.RowFilter.Length > 0)
				return new FilterRecord(this,
										this.OwnerView.OwnerDataSource.RowFilter,
										this.OwnerView.OwnerDataSource.CaseSensitive);

			return null;
		}

		#endregion //CreateFilterRecord

		#region InitRecords

		/// <summary>
		/// Initializes collection of records
		/// </summary>
		protected abstract void InitRecords(DataSourceSelectArguments arguments);
		#endregion //InitRecords

		#region InitRecordCount

		/// <summary>
		/// Initializes the record count.
		/// </summary>
		/// <param name="recordCount">The record count.</param>
		protected void InitRecordCount(int recordCount)
		{
			this._recordCount = recordCount;
		}
		#endregion // InitRecordCount

		#region InitSchema

		/// <summary>
		/// Initializes the schema.
		/// </summary>
		protected internal abstract void InitSchema(DataSourceSelectArguments arguments);

		#endregion //InitSchema

		#region FilterRecord

		/// <summary>
		/// Gets the record used to filter the records.
		/// </summary>
		public FilterRecord FilterRecord
		{
			get { return filterRecord; }
		}

		#endregion //FilterRecord

		#region Update

		/// <summary>
		/// Performs an update.
		/// </summary>
		public virtual void Update(object dataItem, IDictionary keys, IDictionary values, IDictionary oldValues, DataSourceViewOperationCallback callback)
		{
			if (this.Records != null && this.Records.InnerList != null)
			{
				object[] keyValues = new object[keys.Count];
				int j = 0;
				foreach (DictionaryEntry entry in keys)
					keyValues[j++] = entry.Value;

				DataRecord record = this.Records.FromKeyInner(keyValues);

				if (record != null)
				{
					foreach (DictionaryEntry entry in values)
					{
						// Only values present in oldValues are written back, and the != compares
						// references, so boxed values that are equal still count as changed.
						if (oldValues.Contains(entry.Key) && oldValues[entry.Key] != entry.Value)
							record.SetValue(entry.Key.ToString(), entry.Value);
					}
				}
			}
		}
		#endregion //Update

		#region Delete

		/// <summary>
		/// Performs a deletion.
		/// </summary>
		public virtual void Delete(IDictionary keys, IDictionary oldValues, DataSourceViewOperationCallback callback)
		{
			if (this.Records != null && this.Records.InnerList != null)
			{
				object[] keyValues = new object[keys.Count];
				int j = 0;
				foreach (DictionaryEntry entry in keys)
					keyValues[j++] = entry.Value;

				this.Records.RemoveInner(keyValues);

				// The enumerator is reset and the total recomputed after each change so that
				// paging and counts match the inner list.
				this.Records.SetOriginalEnumerator(this.Records.InnerList.GetEnumerator());

				this.Records.SelectArguments.TotalRowCount = this.Records.InnerList.Count;
			}
		}
		#endregion //Delete

		#region Insert

		/// <summary>
		/// Performs an insertion.
		/// </summary>
		public virtual void Insert(IDictionary values, DataSourceViewOperationCallback callback)
		{
			if (this.Records != null && this.Records.InnerList != null)
			{
				DataRecord newRecord = this.Records.AddNewInner();

				foreach (DictionaryEntry entry in values)
					newRecord.SetValue(entry.Key.ToString(), entry.Value);

				this.Records.SetOriginalEnumerator(this.Records.InnerList.GetEnumerator());

				this.Records.SelectArguments.TotalRowCount = this.Records.InnerList.Count;
			}
		}
		#endregion //Insert

		#endregion //Internal Properties

		#region Schema Initialization

		#region InitSchemaFromBindingList

		/// <summary>
		/// Initializes the schema from a <see cref="IBindingList"/> enumerable.
		/// </summary>
		/// <param name="bindingList">The <see cref="IBindingList"/></param>
		/// <returns>Returns true if we have a list ITyped enumerable.</returns>
		protected virtual bool InitSchemaFromBindingList(IBindingList bindingList)
		{
			if (bindingList == null)
				return false;

			// Enumerates the list without using the items and always returns true for a non-null
			// list.
			foreach (object item in bindingList)
			{
			}

			return true;
		}
		#endregion //InitSchemaFromBindingList

		#region InitSchemaFromEnumerable

		/// <summary>
		/// Iniatlizes the schema from a <see cref="IEnumerable"/>.
		/// </summary>
		/// <param name="enumerable">The <see cref="IEnumerable"/></param>
		protected virtual void InitSchemaFromEnumerable(IEnumerable enumerable)
		{
			IEnumerator originalEnumerator = enumerable.GetEnumerator();

			try
			{
				// Reset is attempted, and enumerators that do not support it are used from where
				// they are.
				originalEnumerator.Reset();
			}
			catch (NotSupportedException)
			{
				// enumerable doesn't support reset
			}
			catch (NotImplementedException)
			{
				// enumerable doesn't support reset
			}

			PropertyDescriptorCollection pdc = null;

			if (enumerable is ITypedList)
			{
				ITypedList typedList = (ITypedList)enumerable;
				pdc = typedList.GetItemProperties(null);
			}
			else if (originalEnumerator.MoveNext())
			{
				if (originalEnumerator.Current is ITypedList)
				{
					this.IsEnumerableITypeList = true;
					ITypedList currentItem = (ITypedList)originalEnumerator.Current;
					pdc = currentItem.GetItemProperties(null);
				}
				else
				{
					pdc = TypeDescriptor.GetProperties(originalEnumerator.Current);
				}
			}

			if (pdc != null)
			{
				this.Schema.Init(pdc);
				this.Schema.Clear();
				foreach (PropertyDescriptor pd in pdc)
				{
					// Properties that are lists or whose types are not serializable are left out,
					// because fields must be able to go into view state.
					if (!typeof(IList).IsAssignableFrom(pd.PropertyType) &&
						pd.PropertyType.IsSerializable)
						this.Schema.Add(new DataField(pd.Name, pd.PropertyType, pd, ((IStateManager)this).IsTrackingViewState));
				}
			}
		}

		#endregion //InitSchemaFromEnumerable
		#endregion //Schema Initialization

		#region State Management

		#region ViewState

		/// <summary>
		/// Gets the StateBag for managing view state.
		/// </summary>
		/// <value>The view state.</value>
		protected StateBag ViewState
		{
			get
			{
				if (_viewState == null)
				{
					_viewState = new StateBag();
				}
				return _viewState;
			}
		}

		#endregion //ViewState

		#region LoadViewState
		/// <summary>
		/// Loads view state from a state object previously saved by the <see cref="SaveViewState"/> method.
		/// </summary>
		/// <param name="state">The saved state object.</param>
		protected virtual void LoadViewState(object state)
		{
			// The state is four ordered slots: view-state bag, schema, primary key indexes,
			// records. SaveViewState must write them in the same order.
			ArrayList al = state as ArrayList;

			if (al[0] != null)
				((IStateManager)this.ViewState).LoadViewState(al[0]);
			if (al[1] != null)
			{
				// The schema is rebuilt before the key indexes in slot 2 are resolved, because
				// those indexes point into it.
				SetSchema(new DataFieldCollection());

				if (((IStateManager)this).IsTrackingViewState)
					((IStateManager)Schema).TrackViewState();

				((IStateManager)Schema).LoadViewState(al[1]);
			}
			if (al[2] != null)
			{
				int[] indices = (int[])al[2];

				DataField[] childrenArray = new DataField[indices.Length];

				for (int i = 0; i < childrenArray.Length; i++)
				{
					childrenArray[i] = Schema[indices[i]];
				}

				PrimaryKey = childrenArray;
			}
			if (al[3] != null)
			{
				if (this.Records == null)
					this.SetRecords(new DataRecordCollection(this));

				((IStateManager)this.Records).LoadViewState(al[3]);

                // The count from the restored list is set first; a saved "recCount" below replaces
                // it when data view state is on.
                this.InitRecordCount(this.Records.InnerList == null ? 0 : this.Records.InnerList.Count);
			}

			if (this.OwnerView != null &&
				this.OwnerView.OwnerDataSource != null &&
				this.OwnerView.OwnerDataSource.Owner is FlatDataBoundControl &&
				((FlatDataBoundControl)this.OwnerView.OwnerDataSource.Owner).EnableDataViewStateInternal)
			{
				if (this.ViewState["recCount"] != null)
				{
					this.InitRecordCount((int)this.ViewState["recCount"]);
				}
			}

			// SaveViewState always writes "isItyped", so the unboxing cast holds for any state
			// that it produced.
			this.IsEnumerableITypeList = (bool)this.ViewState["isItyped"];
		}
		#endregion //LoadViewState

		#region SaveViewState

		/// <summary>
		/// Saves any state that was modified after the <see cref="TrackViewState"/> method was called.
		/// </summary>
		/// <returns>An object that contains the current view state of the control; otherwise, if there is no view state associated with the control, null.</returns>
		protected virtual object SaveViewState()
		{
			// These bag entries are written before the bag is saved so that they go into slot 0.
			this.ViewState["isItyped"] = this.IsEnumerableITypeList;

			if (this.OwnerView != null &&
				this.OwnerView.OwnerDataSource != null &&
				this.OwnerView.OwnerDataSource.Owner is FlatDataBoundControl &&
				((FlatDataBoundControl)this.OwnerView.OwnerDataSource.Owner).EnableDataViewStateInternal)
			{
				this.ViewState["recCount"] = this.GetRecordCount();
			}

			ArrayList al = new ArrayList();
			al.Add(((IStateManager)this.ViewState).SaveViewState());
			al.Add(Schema == null ? null : ((IStateManager)Schema).SaveViewState());
			if (PrimaryKey != null && PrimaryKey.Length > 0)
			{
				int[] indices = new int[PrimaryKey.Length];

				for (int i = 0; i < PrimaryKey.Length; i++)
				{
					// The key is saved as schema positions rather than as fields, so LoadViewState
					// can map them onto a rebuilt schema.
					indices[i] = Schema.IndexOf(PrimaryKey[i]);
				}

				al.Add(indices);
			}
			else
				al.Add(null);
			al.Add( this.Records == null 
			        ? null 
			        : ((IStateManager)this.Records).SaveViewState() );

			return al;
		}
		#endregion //SaveViewState

		#region TrackViewState

		/// <summary>
		/// Causes tracking of view state changes.
		/// </summary>
		protected virtual void TrackViewState()
		{
			((IStateManager)(this.ViewState)).TrackViewState();
			if (this.Schema != null)
				((IStateManager)(this.Schema)).TrackViewState();
		}
		#endregion //TrackViewState

		#region IStateManager Interface implementation

		bool IStateManager.IsTrackingViewState
		{
			get { return ((IStateManager)this.ViewState).IsTrackingViewState; }
		}

		void IStateManager.LoadViewState(object state)
		{
			this.LoadViewState(state);
		}

		object IStateManager.SaveViewState()
		{
			return this.SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			this.TrackViewState();
		}

		#endregion //IStateManager Interface implementation

		#endregion //State Management
	}

	#endregion //DataSourceAdapter
}
