using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using System.Web.Script.Serialization;
using System.Text;
using System.Data;
using Infragistics.Collections;

namespace Infragistics.Web.UI.GridControls
{

	#region EditingCore Class
	/// <summary>
	/// The EditingCore Class is used as the base class for all other Editing Behaviors
	/// it provides handling for CRUD (Create, Read, Update, Delete) events, exposes the events
	/// for these operations, and also provides helper methods for building updatable
	/// (upsert) and creating records.
	/// </summary>
	[LocalizedDescription("BHVRD_EditingCore")]
	[Infragistics.Web.UI.Framework.LocalizedDisplayName("BHVR_EditingCore")]
	public class EditingCore : GridBehaviorContainer, IEditingBehavior, IBehaviorInterface, IInheritableBehavior, IHierarchicalBehavior, IEmptyRowIslands
	{
		internal const string BehaviorName = "EditingCore";

		#region Properties

		#region Data Properties
		/// <summary>
		/// Gets or sets a value indicating whether AutoCRUD is enabled. The Editing Behavior is set to autogenerate the typical CRUD (Create Read Update Delete) lifecycle
		/// on records. Although it is set to ON by default, there may be times when a user wants to explicitly define the behavior for these interactions. 
		/// </summary>
		/// <value>
		///   <c>true</c> if [enable automatic operations]; otherwise, <c>false</c>.
		/// </value>
        [LocalizedCategory("LC_Data")]
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
		[LocalizedDescription("LD_WDG_P_AutoCrud")]
        public bool AutoCRUD
        {
            get
            {
                return GetValue<bool>(AUTO_CRUD, true);
            }
            set
            {
                this.SetValue(AUTO_CRUD, value);
            }
        }
        #endregion data Properties

        #region Internal Properties



        /// <summary>
        /// Gets the exempted rows.
        /// </summary>
        /// <value>The exempted rows.</value>
		[BindingAccessible(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        protected List<string> ExemptedRows
        {
            get
            {
                if (_exemptedRowIDPairs == null)
                    _exemptedRowIDPairs = new List<string>();

                return _exemptedRowIDPairs;
            }
        }

        



        #endregion Internal Properties
        #endregion Properties



        #region OnLoad
        /// <summary>
        /// Performs work on Load of the Grid
        /// </summary>
        protected override void OnLoad()
        {            
            base.OnLoad();

            // initialize the Editing ClientEvents Object
            this.EditingClientEvents.Grid = this.Grid;
        }
		#endregion OnLoad

        #region Behaviors Collection
        /// <summary>
        /// Creates the behaviors.
        /// </summary>
        /// <returns></returns>
		protected override GridBehaviorCollection CreateBehaviors()
		{
			EditingBehaviorCollection behaviors = new EditingBehaviorCollection(this, this.OwnerCollection == null ? null : this.OwnerCollection.ControlMain);

			behaviors.Owner = this;
			if (this.IsTrackingViewState)
				((IStateManager)behaviors).TrackViewState();

			return behaviors;
		}

		#endregion Behaviors Collection

        #region Name
		public override string Name
		{
			get { return BehaviorName; }
		}
		#endregion Name



        #region scripts
        /// <summary>
        /// Registers the scripts.
        /// </summary>
        /// <param name="scriptReferences">The script references collectio.n</param>
		protected override void RegisterScripts(List<ScriptReference> scriptReferences)
		{
			base.RegisterScripts(scriptReferences);

			scriptReferences.Add(ControlRunBot.ResolveScriptReference("Infragistics.Web.UI.GridControls.WebDataGrid.js", "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf", "igWebDataGridEditing.js"));

			foreach (IGridBehavior behavior in Behaviors)
			{
				behavior.RegisterScripts(scriptReferences);
			}

		}
        #endregion scripts

        #region private members
		private bool _focus;
		private List<string> _exemptedRowIDPairs;
		private List<IDPair> _deletionExemptRowIDs;
        private List<IDPair> _updatedRowIDs;
		private IDPair _updatedRowID;
		private IDPair _addedRowID;
		private IDPair _deletedRowID;
		private bool _shouldFireClientSideDeletedEvent;
        private bool _shouldFireClientSideAddedEvent;
        private bool _isAjaxPostback;

        private List<IDPair> DeletionExemptRowIDs
        {
            get
            {
                if (_deletionExemptRowIDs == null)
                    _deletionExemptRowIDs = new List<IDPair>();

                return _deletionExemptRowIDs;
            }
        }

        private List<IDPair> UpdatedRowIDs
        {
            get
            {
                if (_updatedRowIDs == null)
                    _updatedRowIDs = new List<IDPair>();

                return _updatedRowIDs;
            }
        }

        private bool ShouldFireClientSideDeletedEvent
		{
			get
			{
				return _shouldFireClientSideDeletedEvent && _shouldFireClientSideDeletedEvent;
			}
		}

        private bool ShouldFireClientSideAddedEvent
        {
            get
            {
                return _shouldFireClientSideAddedEvent && _shouldFireClientSideAddedEvent;
            }
        
        }

        #endregion private members



     
		#region Event Handler

        /// <summary>
        /// Prepares the data for data source - Handling of certain C.R.U.D parmameter types is unique
        /// we override this method to guard against these cases.
        /// </summary>
        /// <param name="dataSourceView">A reference to the current data source view. The view manages the retrieval of data from the data source and should provide the parmater information.</param>
        /// <param name="parameters">The parameter object which we are cleaning up.</param>
        /// <param name="dataFieldName">Name of the data field.</param>
        /// <param name="data">The data field value.</param>
        /// <returns></returns>
        protected virtual object PrepareDataForDataSource(
            Infragistics.Web.UI.Framework.Data.DataSourceObjectView dataSourceView,
            ParameterCollection parameters,
            string dataFieldName, 
            object data)
        {

            // we need to adjust how we save guids for access database.
            if (dataSourceView != null &&
                dataSourceView.DataAdapter != null &&
                parameters != null &&
                !string.IsNullOrEmpty(dataFieldName) &&
                dataSourceView.DataAdapter.Source is AccessDataSource)
            {


                Parameter parameter = parameters[dataFieldName];
                if (parameter != null &&
                    data != null &&
                    data is Guid)
                {
                    try
                    {
                        return data.ToString();
                    }
                    catch (System.MissingMemberException)
                    {
                        if (data == null)
                            return data;
                        return data.ToString();
                    }
                }
            }

            return data;
        }

		/// <summary>
		/// Performs work on Action
		/// </summary>
		/// <param name="actionType">The action type - update, delete, add.</param>
		/// <param name="id">The id.</param>
		/// <param name="value">The value.</param>
		/// <param name="tag">The tag object holds additional details about the event</param>
		/// <exception cref="NotSupportedException">Updates Not Supported</exception>
		protected override void OnAction(string actionType, object id, object value, object tag)
		{
			bool autoCRUD = AutoCRUD;
			// The client sends one of three action strings; any other value falls through and does
			// nothing.
			if (actionType == "UpdateRow")
			{

				// Under AutoCRUD the data source update is keyed by DataKeyFields, so without them
				// there is no way to address the record and the request is rejected before
				// anything is touched.
				if (autoCRUD && String.IsNullOrEmpty(Grid.DataKeyFields))
					throw new NotSupportedException(SR.GetString("WDG_UpdatesNotSupported"));

				DataSourceObjectView view = Grid.GetCrudDataView();

				// The client sends the row id as a dictionary; a cast failure here surfaces as an
				// exception rather than a missing-row error.
				IDPair idpair = new IDPair((Dictionary<string, object>)id);
				// Date keys lose precision or format on the round trip to the browser, so the id
				// is normalised before it is used to find the row.
				if (this.Grid.HasDateDataKey)
				{
					idpair = this.Grid.FixIdPairFromClient(idpair) as IDPair;
				}

				// With data view state on, the row collection must be rebuilt from the data before
				// FromIDPair can locate the row.
				if (this.Grid.EnableDataViewState)
				{
					this.Grid.RequireDataBinding(true);
				}

				var row = Grid.Rows.FromIDPair(idpair);

				// A missing row is reported through the updated event with zero records affected;
				// only when no handler marks the exception handled is it thrown.
				if (row == null)
				{
					// save the row id in an instance memeber so that if OnRowError is called it can create an error response
					_updatedRowID = idpair;

					MissingRecordException missingRecordException = new MissingRecordException(SR.GetString("WDG_EC_E_MissingRecord"), idpair.Key);

					// let the user decide what to do by surfacing the OnRowError method
					if (false == UpdatingComplete(0, missingRecordException))
					{
						throw missingRecordException;
					}

				}// if


				// The row is still null here when a handler swallowed the missing-record error, so
				// the rest of the update is skipped.
				if (row != null)
				{                   
					// save the row id in an instance memeber so that if OnRowError is called it can create an error response
					_updatedRowID = idpair;
					// The id kept for the callback response is converted back to the client form,
					// while the local idpair stays in server form for lookups.
					if (this.Grid.HasDateDataKey)
					{
						_updatedRowID = this.Grid.FixIdPairForClient(_updatedRowID) as IDPair;
					}

                    string rowKey = row.IDPairString;

                    // On a full postback the ids are collected for the "urp" client property;
                    // during an AJAX callback the row is reported through the callback response
                    // instead.
                    if (!this._isAjaxPostback)
                    {
                        this.UpdatedRowIDs.Add(idpair);
                    }

                    //
                    // have a valid edit request
                    //
					object[] fieldValues = value as object[];
					// A value that is not an object array skips all editing, events and rebinding
					// for this action.
					if (fieldValues != null)
					{
						Hashtable values = new Hashtable(Grid.Fields.Count);
                        Dictionary<string, object> unboundValues = new Dictionary<string, object>();
                        List<string> unboundKeys = new List<string>();
                        // Only fields present in UpdateParameters are copied, so values stay
                        // aligned with what the data source command accepts.
                        ParameterCollection parameters = view.UpdateParameters;
                        bool hasBoundField = false;


                        // gets the column values from the db and/or records collection in this way we always
                        // have all possible values as a starting point
                        FillValuesOffColumns(
                            view,
                            parameters,
                            row,
                            ref values,
                            ref unboundValues);

                        // Fill off the DataItem - gets the remaining  edit columns values from the database itself.
                        // If we did not fetch values off the row, we need to get them off the row itself
                        // in the case where an edit column is not bound to the database, for example
                        // it was not in the select statement
                        if (values.Count == 0)
                        {
                            // get the data item columns where possible
                            FillValuesOffDataItem(view, parameters, row, ref values);
                        }


                        // need to serialize the state of the values collection, we'll compare it
                        // a little later to see if the data in the collection was modified.
                        Hashtable flatValues = values.Clone() as Hashtable;
                        // Same snapshot for unbound values, passed to the updating event as the
                        // old unbound values.
                        Dictionary<string, object> flatUnboundValues = new Dictionary<string, object>(unboundValues);


                        // now apply the user and settings specified on the db or records collection
                        // (user edits applied last wins)
						for (int i = 0; i < fieldValues.Length; i++)
						{

							// multiple update keyed hashtables are sent per update,
							// one key/value pair per cell value
							Dictionary<string, object> columnValues = fieldValues[i] as Dictionary<string, object>;
							if (columnValues != null)
                            {

                                // Each entry must carry a "colIdPair" key; a missing key throws
                                // KeyNotFoundException.
                                IDPair columnID = new IDPair((Dictionary<string, object>)columnValues["colIdPair"]);
                                ControlDataField column = this.Grid.Fields.FromIDPair(columnID);

                                if (column != null && column is BoundDataField)
                                {
                                    // do not copy anything into parameters if the hidden OldValues entries exist - which indicates that the parameter is not in the query.
                                    // DataBot already checks if the parameters are not present before copying into OldValues, so we simply need to follow its rule here as well.
                                    if (IsInParameters(((BoundDataField)column).DataFieldName, parameters, view.DataAdapter.OldValuesParameterFormatString))
                                    {
                                        // An empty string sent for a non-string column becomes
                                        // null, so conversion to a number or date does not fail on
                                        // "".
                                        if (column.Type != typeof(string) && columnValues["value"] is string && columnValues["value"].ToString() == String.Empty)
                                            columnValues["value"] = null;

                                        object val = columnValues["value"];

                                        // Handling the date issue where we can't pass an entire validation of DateTime data type.
                                        if (typeof(DateTime).IsAssignableFrom(column.Type) || typeof(Nullable<DateTime>).IsAssignableFrom(column.Type))
                                        {
                                            // Dates are rebuilt from "valueDateString" rather than
                                            // from "value"; an empty date string or a value
                                            // containing "null" clears the field.
                                            if (val == null || val.ToString().Contains("null") || ((string)columnValues["valueDateString"]) == "")
                                            {
                                                val = null;
                                            }
                                            else
                                            {
                                                val = this.Grid.ConvertClientStringToServerDate((string)columnValues["valueDateString"]);
                                            }
                                        }

                                        // set off the user value
                                        try
                                        {
                                            // When ChangeType throws InvalidCastException the raw
                                            // client value is stored unconverted.
                                            values[((BoundDataField)column).DataFieldName] = Infragistics.Web.UI.Framework.Data.DataBot.ChangeType(val, column.Type);
                                        }
                                        catch (System.InvalidCastException)
                                        {
                                            values[((BoundDataField)column).DataFieldName] = val;
                                            // otherwise data is likely nullable enum and we
                                            // do not have a way of converting in this framework
                                        }

                                        // Set only when a bound field was actually written; an
                                        // edit that touched only unbound columns skips the data
                                        // source update.
                                        hasBoundField = true;
                                    }
                                }
                                else if (column != null && column is UnboundField)
                                {
                                    // get the value from teh client
                                    object val = columnValues["value"];
                                    // Recorded so that only the unbound columns the client sent
                                    // are written back to the stored unbound values below.
                                    unboundKeys.Add(column.Key);

                                    // Handling the date issue where we can't pass an entire validation of DateTime data type.
                                    if (typeof(DateTime).IsAssignableFrom(column.Type) || typeof(Nullable<DateTime>).IsAssignableFrom(column.Type))
                                    {
                                        if (val == null || val.ToString().Contains("null") || ((string)columnValues["valueDateString"]) == "")
                                        {
                                            val = null;
                                        }
                                        else
                                        {
                                            val = this.Grid.ConvertClientStringToServerDate((string)columnValues["valueDateString"]);
                                        }
                                    }


                                    // transfer it off to the unbound collection
                                    try
                                    {
                                        unboundValues[column.Key] = Infragistics.Web.UI.Framework.Data.DataBot.ChangeType(val, column.Type);
                                    }
                                    catch (System.InvalidCastException)
                                    {
                                        unboundValues[column.Key] = val;
                                        // otherwise data is likely nullable enum and we
                                        // do not have a way of converting in this framework
                                    }


                                }
							}



						}


                        //
                        // at this point all the updated values are in the two editing collections 
                        // 
                        // raise any cancelable events, users can update the collections
                        // before we save changes to the db.
                        bool cancelUpdate = OnRowUpdating(
                            row,
                            values, 
                            flatValues, 
                            unboundValues, 
                            flatUnboundValues);

						// The "foc" client property is sent whenever an update request reached
						// this point, whether or not it was cancelled.
						this._focus = true;

                        // have all the values in the hashes - go get an antique pockey watch then
                        // see if something changed
                        foreach ( string vKey in values.Keys )
                        {
                            // A reference comparison: any entry a handler replaced counts as a
                            // change, even when it holds an equal value, and the data source
                            // update then runs.
                            if (values[vKey] != flatValues[vKey])
                            {
                                hasBoundField = true;
                                break;
                            }
                        }// foreach



						if (false == cancelUpdate)
						{
                            // The data source is written only under AutoCRUD or data view state;
                            // otherwise saving is left to the RowUpdating handler.
                            if (autoCRUD || this.Grid.EnableDataViewState)
                            {
                                // now have all informaiton needed to do an update.
                                if (view.CanUpdate && hasBoundField)
                                {
                                    // DataKeyFields can be other than unique id field(s)
							        string[] fields = Grid.DataKeyFields.Split(',');

                                    OrderedDictionary dataKeys = new OrderedDictionary(row.DataKey.Length);
                                    for (int i = 0; i < row.DataKey.Length; i++)
                                    {
                                        dataKeys[fields[i].Trim()] = row.DataKey[i];
                                    }

                                    // UpdatingComplete runs when the update finishes and raises
                                    // RowUpdated with the stored row id.
                                    view.Update(row.DataItem, dataKeys, values, flatValues, UpdatingComplete);
                                }
                            }

#region Unbound update values

                            if ( unboundKeys.Count > 0 )
                            {
                                // if the behavior has unbound values hashes in it, it is safe to update
                                // those values here.
                                Dictionary<string, object> unboundHash = (Dictionary<string, object>)this.Grid.GetDataView().UnboundValues[rowKey];

                                // update them
                                foreach (string vKey in unboundKeys)
                                {
                                    // Checkbox counts are adjusted only once the header check
                                    // state has been handled; otherwise the field keeps its own
                                    // counts.
                                    if (this.Grid._hasHandledHeaderChecked && this.Grid.Columns[vKey] is UnboundCheckBoxField)
                                    {
                                        UnboundCheckBoxField unboundCheckBox = this.Grid.Columns[vKey] as UnboundCheckBoxField;

                                        bool headerChecked = unboundCheckBox.HeaderChecked;
                                        DefaultableBoolean headerCheckState = unboundCheckBox.HeaderCheckedInternal;

                                        bool? oldVal = null;
                                        object newVal = unboundValues[vKey];

                                        switch (unboundCheckBox.HeaderCheckBoxMode)
                                        {
                                            case CheckBoxMode.Off:
                                                break;
                                            case CheckBoxMode.BiState:
                                                // An explicit header state wins as the old value
                                                // because it overrides every row; after that the
                                                // stored row value, then the field's WasSetTrue
                                                // default.
                                                if (headerCheckState != DefaultableBoolean.NotSet)
                                                {
                                                    oldVal = headerChecked;
                                                }
                                                else if (unboundHash != null && unboundHash.ContainsKey(vKey))
                                                {
                                                    oldVal = (bool?)unboundHash[vKey];
                                                }
                                                else
                                                {
                                                    oldVal = unboundCheckBox.WasSetTrue;
                                                }
                                                
                                                // Moves the checked and partial counts from the old
                                                // state to the new one so the header checkbox stays
                                                // in step.
                                                unboundCheckBox.AdjustCheckedCountsFromRow(oldVal, (bool?)newVal);
                                                break;
                                            case CheckBoxMode.TriState:

												if ( headerCheckState != DefaultableBoolean.NotSet )
												{
													oldVal = headerChecked;
												}
												else if ( unboundHash != null &&
													unboundHash.ContainsKey( vKey ) )
												{
													oldVal = (bool?)unboundHash[ vKey ];
												}
												else
                                                {
                                                    oldVal = unboundCheckBox.WasSetTrue;
                                                }

                                                unboundCheckBox.AdjustCheckedCountsFromRow(oldVal, (bool?)newVal);
                                                break;

                                            default:
                                                break;
                                        }
                                    }



                                    // Writes into the shared stored hash so that later reads of
                                    // the row see the edit.
                                    if (unboundHash != null)
                                        unboundHash[vKey] = unboundValues[vKey];


                                    if (this.Grid.EnableDataViewState)
                                        row.DataSourceRecord.SetValue(vKey, unboundValues[vKey]);

                                    // make column refetch the value
                                    ((UnboundGridRecordItem)row.Items.FindItemByKey(vKey)).ClearLocalValue();
                                }


                                // First unbound edit on this row: the same dictionary is
                                // registered with both the data view and the grid so that the two
                                // stay in step.
                                if (null == unboundHash)
                                {
                                    unboundHash = unboundValues;
                                    this.Grid.GetDataView().UnboundValues[rowKey] = unboundValues;
                                    this.Grid.UnboundValues[rowKey] = unboundValues;
                                }

                                // if we have unbounds layered afterwards, trip the requireRecordsClear in 
                                // the callback to do the rebind, otherwise we just signal that 
                                // a full async render is required.
                                if (!hasBoundField)
                                    OnRowUpdated(_updatedRowID, null);
                                
                                
                            }

#endregion Unbound Update values


						}
						else
						{
							// A cancelled update without AutoCRUD still clears the records so the
							// rows are rebuilt from the data and the client edit is dropped.
							if (!autoCRUD)
							{
								this.Grid.RequireRecordsClear = true;
							}
                         

                        }

                        // on a canceled update, remove the id of this row from the updated Ids
                        // otherwise the now stale ID would catch us out on the next such event
                        if (cancelUpdate)
                        {
                            // A cancelled row must not be reported to the client as updated.
                            this.UpdatedRowIDs.Remove(this._updatedRowID);
                            this._updatedRowID = null;
                        }

                        // if anyone subscribes the rowUpdated event, it comes back from their code
                        // with a dirty bit.  however there is a race condition on the client which blows away
                        // the the dirty row ids if the user has fired updates. in this case i can't verify
                        // if the row was edited on this postback prior to this bit gettting hit because
                        // we have not yet invalidated it, we just overwrite whatever is in the dataset.
                        // so what i decided to do here is rely on the rowupdated event mechanics to invalidate
                        // the dirty bit.  if not invoked the dirty bit will be removed in the collections on 
                        // subsqeuent bind calls.
                        bool cancelRowUpdated = this.Grid.BehaviorEvents.OnRowUpdated();

                        // if they didnt call for event cancel
                        // we fall through to the databind action here
                        if (!cancelRowUpdated)
                        {
                            // did a sort or filter change at all.
                            ISorting sortBehavior = this.Grid.Behaviors.GetBehaviorByInterface<ISorting>();
                            Filtering filterBehavior = this.Grid.Behaviors.GetBehavior<Filtering>();

                            SummaryRow summaryBehavior = this.Grid.Behaviors.GetBehavior<SummaryRow>();

                            // Summaries are computed from the data source, so it is invalidated
                            // whenever a summary is defined.
                            if (summaryBehavior != null && summaryBehavior.Enabled && summaryBehavior.ColumnSummaries.GetMaxSummaryCount() > 0)
                                this.Grid.NeedsDataSourceInvalidated = true;

                            // An edit may move a row out of the sort order or the filter, so rows
                            // are cleared, rebound and fully re-rendered.
                            if ((sortBehavior != null && sortBehavior.SortedColumns.Count > 0) ||
                                (filterBehavior != null && filterBehavior.ColumnFilters.Count > 0)
                                )
                            {

                                // wipe out the grid recors and force a rebind & async full response
                                // because the filtering or sorting might need to be invalidated
                                // as a result of this row update.
                                this.Grid.RequireRecordsClear = true;
                                this.Grid.DataBind();
                                this.Grid.RequestFullAsyncRender();
                            }
                        }


						}//fields != null
                    

                }//row != null



            }
			else if (actionType == "DeleteRow")
			{

				// Deletion needs the data keys as well, so the same rule as for updates applies.
				if(autoCRUD && String.IsNullOrEmpty(Grid.DataKeyFields))
					throw new NotSupportedException(SR.GetString("WDG_UpdatesNotSupported"));

                // there should be no button needed to delete
				DataSourceObjectView view = Grid.GetCrudDataView();

							
				//
				// This block retrieves deleted row information
				//
				var row = new GridRecord();
				// The value is an array of row ids; each one is processed separately, and a rebind
				// follows once after the loop.
				foreach (object deleteId in (object[])value)
				{

					var idpair = new IDPair((Dictionary<string, object>)deleteId);
					if (this.Grid.HasDateDataKey)
					{
						idpair = this.Grid.FixIdPairFromClient(idpair) as IDPair;
					}
					row = Grid.Rows.FromIDPair(idpair);

					// As with updates, a missing row is thrown only when no RowDeleted handler
					// marks the error handled, and processing then goes on to the next id.
					if (row == null)
					{
						MissingRecordException missingRecordException = new MissingRecordException(SR.GetString("WDG_EC_E_MissingRecord"), idpair.Key);

						// let the user decide what to do by surfacing the OnRowError method
						if (false == DeletingComplete(0, missingRecordException))
						{
							throw missingRecordException;
						}

					}// if row unavailable
					else if(row != null)
					{
						// save the row id in an instance memeber so that if OnRowError is called it can create an error response
						_deletedRowID = row.IDPair;
                        String rowKey = row.IDPairString;

						///
						/// The below block gets the values for the row and seralizes it for the callback to the 
						/// datamodel - as if the user is directly editing a db record.
						///
						Hashtable values = new Hashtable(Grid.Fields.Count);
                        // Key names are matched to row.DataKey by position, as in the update path.
                        string[] fields = Grid.DataKeyFields.Split(',');

                        OrderedDictionary dataKeys = new OrderedDictionary(row.DataKey.Length);
                        for (int i = 0; i < row.DataKey.Length; i++)
                        {
                            dataKeys[fields[i].Trim()] = row.DataKey[i];
                        }

                        ParameterCollection parameters = view.DeleteParameters;
                        Dictionary<string, object> unboundValues = new Dictionary<string,object>();
                        // gets the column values from the db and/or records collection in this way we always
                        // have all possible values as a starting point
                        FillValuesOffColumns(
                            view,
                            parameters,
                            row,
                            ref values,
                            ref unboundValues);

                        // Fill off the DataItem - gets the remaining  edit columns values from the database itself.
                        // If we did not fetch values off the row, we need to get them off the row itself
                        // in the case where an edit column is not bound to the database, for example
                        // it was not in the select statement
                        if (values.Count == 0)
                        {
                            // get the data item columns where possible
                            FillValuesOffDataItem(view, parameters, row, ref values);
                        }




                        //
                        // RAISE ROW DELETING EVENT - allow users to modify updated values
                        //
                        bool ignoreDelete = false;
                        // OnRowDeleting returns true when a handler cancelled; a cancelled row
                        // keeps its unbound values and checkbox counts.
                        if (false == OnRowDeleting(row))
                        {
                            if (autoCRUD || this.Grid.EnableDataViewState)
                            {
                                if (view.CanDelete)
                                {

                                    //
                                    // detach template records, row, column from the page - prior to remove.
                                    // when we clear the records this may cause control creation order issues.
                                    RemoveTemplates(ref row);


                                    // if any of the removed rows were selected, remove them from the list
                                    if ( this.Grid.Behaviors.Selection.Enabled )
                                        this.Grid.Behaviors.Selection.SelectedRows.Remove(row);

                                    // This performs the database delete in the data source itself.
                                    view.Delete(dataKeys, values, DeletingComplete);
                                    // Rows actually deleted from the data source are left out of
                                    // the exemption list sent to the client.
                                    ignoreDelete = true;

                                }
                            }

#region Unbound Delete Values

                            // clean up unbounds
                            foreach (GridField gridField in this.Grid.Columns)
                            {
                                // Each unbound checkbox column removes this row's contribution
                                // from the header counts: checked rows lower CheckedCount, null
                                // rows lower PartialCount.
                                if (gridField is UnboundCheckBoxField)
                                {
                                    UnboundCheckBoxField unboundCheckBox = gridField as UnboundCheckBoxField;

                                    // The row's cell is looked up by the field's index, so Columns
                                    // and Fields must agree on keys.
                                    bool? val = (bool?)row.Items[this.Grid.Fields.FromKey(gridField.Key).Index].Value;
                                    // if it was 100% in place still, adjust the total rows count down
                                    if (autoCRUD)
                                    {
                                        unboundCheckBox.DecrementTotalRows();
                                    }



                                    if (val.HasValue)
                                    {
                                        if (val.Value)
                                        {
                                            unboundCheckBox.CheckedCount -= 1;
                                        }
                                        else
                                        {
                                            unboundCheckBox.CheckedCount = unboundCheckBox.CheckedCount;
                                        }
                                    }
                                    else
                                    {
                                        unboundCheckBox.PartialCount -= 1;
                                        unboundCheckBox.CheckedCount = unboundCheckBox.CheckedCount;
                                    }
                                }
                            }

                            // remove the local values
                            this.Grid.UnboundValues.Remove(rowKey);

                            // if we are in a callback or update, we might need to remove the local value
                            this.Grid.GetDataView().UnboundValues.Remove(rowKey);

#endregion Unbound Delete Values

                            //We are not going to delete that record from our ds so let us be able to get it when needed.
                            if (autoCRUD || this.Grid.EnableDataViewState)
                            {
                                // With data view state the row lives in the saved rows, so it is
                                // removed here; without a data source the whole collection is
                                // cleared for a rebuild.
                                if (view.CanDelete && this.Grid.EnableDataViewState)
                                {
                                    this.Grid.Rows.RemoveAt(row.Index);
                                    if (false == this.Grid.HasDataSource)
                                        this.Grid.Rows.Clear();
                                }
                            }

                        }


                        // Rows not deleted from the data source go into the "der" list so the
                        // client keeps them.
                        if (false == ignoreDelete)
                        {
						    // save the data key
						    DeletionExemptRowIDs.Add((this.Grid.HasDateDataKey) ? this.Grid.FixIdPairForClient((IDPair)_deletedRowID) as IDPair : (IDPair)_deletedRowID);
                        }

						// Set for every row that was found, even one whose deletion was cancelled.
						_shouldFireClientSideDeletedEvent = true;
					}
				}
                SummaryRow summaryBehavior = this.Grid.Behaviors.GetBehavior<SummaryRow>();

                // force new summaries to get calculated, accomadating
                // for deletes
                if ( summaryBehavior != null && 
                    summaryBehavior.Enabled )
                    this.Grid.InvalidateDataSource();
                

                // update the data source view because we alter it during the canCrud block
                // when data is fetched but the user has not bound to it themselves
                this.Grid.RequireRecordsClear = true;
				// Always rebinds after deletes, because the view may have been altered during the
				// delete block.
				this.Grid.DataBind();
                this.Grid.RequestFullAsyncRender();


                // format the string for sending to the client side events
                if (DeletionExemptRowIDs.Count > 0)
                    DeletionExemptRowIDs.Reverse();




			}
			else if (actionType == "AddRow")
			{
				DataSourceObjectView view = Grid.GetCrudDataView();
				ParameterCollection parameters = view.InsertParameters;
                // This new record receives the cell text only in the positional value path below.
                GridRecord newRow = this.Grid.Records.CreateRecord() as GridRecord;


				Hashtable values = new Hashtable( ((object[])value).Length );
                Dictionary<string, object> unboundValues = new Dictionary<string, object>();
                // Stays empty when there are no DataKeyFields, so all unbound values for added
                // rows then share the "" key.
                string rowKey = "";

                var tagMap = tag as System.Collections.Generic.Dictionary<string, object>;



				object[] newValues = (object[])value;
				// bind
				if (!Grid.HasFields || Grid.Fields.Count == 0)
				{
					if (Grid.HasDataSource)
						Grid.DataBind();
				}

				for (int i = 0; i < newValues.Length; i++)
				{
				    // multiple update keyed hashtables are sent per update,
				    // one key/value pair per cell value
				    if (newValues[i] != null && newValues[i] is Dictionary<string, object>)
				    {


				        object newRowValue = ((Dictionary<string, object>)newValues[i])["Value"];
                        object dataField = ((Dictionary<string, object>)newValues[i])["DataKeyField"];

                        string dataKey = dataField as string;

                        ControlDataField column = Grid.Fields.FromKey(dataKey);
                        string dataFieldName = null;

                        if (column is BoundDataField)
                        {
                            Type targetType = ((BoundDataField)column).TypeResolved;
                            // The client may mark a value as a date with "IsDate" even when the
                            // field type is not a date.
                            bool isDate = ((Dictionary<string, object>)newValues[i]).ContainsKey("IsDate") ? (bool)((Dictionary<string, object>)newValues[i])["IsDate"] : false;

                            // Handling the date issue where we can't pass an entire validation of DateTime data type.
                            if (typeof(DateTime).IsAssignableFrom(targetType) || typeof(Nullable<DateTime>).IsAssignableFrom(targetType) || isDate)
                            {
                                // An empty date string becomes null. A null Value stays null.
                                if (newRowValue != null && newRowValue.ToString() != "")
                                {
                                    newRowValue = this.Grid.ConvertClientStringToServerDate((string)newRowValue);
                                }
                                else
                                {
                                    newRowValue = null;
                                }
                            }

                            dataFieldName = ((BoundDataField)column).DataFieldName;

                            // A bound field with no DataFieldName falls back to its column key.
                            if (string.IsNullOrEmpty(dataFieldName))
                            {
                                dataFieldName = dataKey;
                            }

                            // With no insert parameters every value is kept; otherwise only fields
                            // with a matching parameter are kept.
                            if (parameters == null || parameters.Count == 0 || parameters[dataFieldName] != null)
                            {
                                values[dataFieldName] = newRowValue;

                            }
                        }
                        else if (column is UnboundField)
                        {

                            Type targetType = ((UnboundField)column).Type;

                            // Handling the date issue where we can't pass an entire validation of DateTime data type.
                            if (typeof(DateTime).IsAssignableFrom(targetType) || typeof(Nullable<DateTime>).IsAssignableFrom(targetType))
                            {
                                // For unbound dates an empty string is kept as it is rather than
                                // turned into null. A null Value stays null.
                                if (newRowValue != null && newRowValue.ToString() != "")
                                {
                                    newRowValue = this.Grid.ConvertClientStringToServerDate((string)newRowValue);
                                }
                            }

                            unboundValues[dataKey] = newRowValue;

                        }

				    }
                    else
                    {
                        if (newValues[i] != null)
                        {
                            // The position in the array is taken as the field index, so the client
                            // order must match Fields.
                            ControlDataField column = this.Grid.Fields[i];

                            

                            if (((object[])value)[i] != null)
                            {
                                newRow.Items[i].Text = ((object[])value)[i].ToString();

                                var columnValue = ((object[])value)[i];

                                Type targetType = (column is BoundDataField) ? ((BoundDataField)column).TypeResolved : column.Type;
                                // Date flags for positional values come from the tag, keyed by the
                                // position as a string.
                                bool isDate = tagMap != null && tagMap.ContainsKey(i.ToString()) ? (bool)tagMap[i.ToString()] : false;

                                // Handling the date issue where we can't pass an entire validation of DateTime data type.
                                if (typeof(DateTime).IsAssignableFrom(targetType) || typeof(Nullable<DateTime>).IsAssignableFrom(targetType) || isDate)
                                {
                                    if (columnValue.ToString() != "")
                                    {
                                        if (columnValue.ToString() != "")
                                        {
                                            columnValue = this.Grid.ConvertClientStringToServerDate((string)columnValue);
                                        }
                                        else
                                        {
                                            columnValue = null;
                                        }
                                    }
                                }

                                if (column is BoundDataField)
                                {


                                    if (IsInParameters(((BoundDataField)column).DataFieldName, parameters, view.DataAdapter.OldValuesParameterFormatString))
                                    {
                                        try
                                        {
                                            values[((BoundDataField)column).DataFieldName] = Infragistics.Web.UI.Framework.Data.DataBot.ChangeType(columnValue, column.Type);
                                        }
                                        catch (System.InvalidCastException)
                                        {
                                            values[((BoundDataField)column).DataFieldName] = columnValue;
                                            // otherwise data is likely nullable enum and we
                                            // do not have a way of converting in this framework
                                        }
                                    }
                                }
                                else if (column is UnboundField)
                                {



                                    try
                                    {
                                        unboundValues[column.Key] = Infragistics.Web.UI.Framework.Data.DataBot.ChangeType(columnValue, column.Type);
                                    }
                                    catch (System.InvalidCastException)
                                    {
                                        unboundValues[column.Key] = columnValue;
                                        // otherwise data is likely nullable enum and we
                                        // do not have a way of converting in this framework
                                    }
                                }

                            }
                        }
                    }









				}

				// ok now based on info we compose a rowKey for compares with the 
				// unbound row change collection.
				object[] dataKeys = null;
				if (!String.IsNullOrEmpty(Grid.DataKeyFields))
				{
					string[] fields = Grid.DataKeyFields.Split(',');
					dataKeys = new object[fields.Length];

					// The row key joins each key value behind "~$~": keys ID=5 and Code="A" give
					// "~$~5~$~A". It must match the key that rows use for their unbound values.
					for (int i = 0; i < fields.Length; i++)
					{
						object val = values[fields[i].Trim()];
						dataKeys[i] = val;
                        rowKey = rowKey + "~$~" + val;
					}
				}

				// OnRowAdding returns true when a handler cancelled; a cancelled add returns
				// without a rebind.
				if (false == OnRowAdding(values, unboundValues))
				{
                    if (autoCRUD || this.Grid.EnableDataViewState)
                    {
                        if (view.CanInsert)
                        {
                            // The added row's id is predicted as the current row count, before the
                            // insert changes it.
                            this._addedRowID = new IDPair(dataKeys, this.Grid.Rows.Count);
                            if (this.Grid.HasDateDataKey)
                            {
                                this._addedRowID = this.Grid.FixIdPairForClient(this._addedRowID) as IDPair;
                            }
                            // AddingComplete raises RowAdded with this id when the insert
                            // finishes.
                            view.Insert(values, AddingComplete);
                            SummaryRow summaryBehavior = this.Grid.Behaviors.GetBehavior<SummaryRow>();

#region request data source invalidation if necessary

                            // force new summaries to get calculated, accomadating
                            // for deletes
                            if ((summaryBehavior != null &&
                                summaryBehavior.Enabled)
                                ||
                                (this.Grid.GetDataView() != null &&
                                this.Grid.GetDataView().RequireSortableCollection &&
                                this.Grid.HasTemplatedColumn)
                                             )
                            {
                                this.Grid.InvalidateDataSource();
                            }
#endregion request data source invalidation if necessary

                            this._shouldFireClientSideAddedEvent = true;
                        }
                    }

                    // we need to clear the rows because the row update operation may cause it to attempt to query data items
                    // which have since been edited above to reflect the update and as a result there may be type mismatch issues.
                    // for example some custom DataAdapter or some custom operation may cause the row update above to alter data items.
                    if (this.Grid.EnableDataViewState && !Grid.HasDataSource)
                    {
                        this.Grid.Rows.Clear();
                    }

                    //
                    // unbounds follow a main ado edit - it could be cancelled, though.
                    if ( unboundValues.Count > 0 )
                    {
                         // The same dictionary is stored with the grid and the data view so both
                         // resolve this row's unbound values.
                         this.Grid.UnboundValues[rowKey] = unboundValues;
                         this.Grid.GetDataView().UnboundValues[rowKey] = unboundValues;

                         // The row is assumed to be the last one in the collection.
                         GridRecord row = this.Grid.EnableDataViewState && this.Grid.Rows.Count > 0 ? this.Grid.Rows[this.Grid.Rows.Count - 1] : null;

                         foreach ( string vKey in unboundValues.Keys)
                         {
                             if (this.Grid.Columns[vKey] is UnboundCheckBoxField )
                             {
                                 UnboundCheckBoxField unboundCheckBox = this.Grid.Columns[vKey] as UnboundCheckBoxField;

                                 bool? val = (bool?)unboundValues[vKey];
                                 // if it was 100% in place still, adjust the total rows count up
                                 if (autoCRUD)
                                 {
                                     unboundCheckBox.IncrementTotalRows();
                                 }



                                 // A null value counts as partial, true adds to the checked count
                                 // and false leaves the counts alone.
                                 if (val == null)
                                 {
                                     unboundCheckBox.PartialCount += 1;
                                     unboundCheckBox.CheckedCount = unboundCheckBox.CheckedCount;
                                     
                                 }
                                 else if (val.Value)
                                 {
                                     unboundCheckBox.CheckedCount += 1;
                                 }
                                 else
                                 {
                                     unboundCheckBox.CheckedCount = unboundCheckBox.CheckedCount;
                                 }
                             }

                             if (row != null && row.DataSourceRecord != null)
                                row.DataSourceRecord.SetValue(vKey, unboundValues[vKey]);
                         }
                    }

                    this.Grid.RequireRecordsClear = true;
                    // bind once more
                    this.Grid.DataBind();
                    this.Grid.RequestFullAsyncRender();

                    return;


				}


			}


		}


        /// <summary>
        /// Determines whether [is in parameters] [the specified field name].
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="paramCollection">The param collection.</param>
        /// <param name="oldValueFormat">The old value format.</param>
        /// <returns>
        ///   <c>true</c> if [is in parameters] [the specified field name]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsInParameters(string fieldName, ParameterCollection paramCollection, string oldValueFormat)
        {
            // With no old-value format, "{0}" makes the old-value lookup repeat the plain field
            // name.
            if (String.IsNullOrEmpty(oldValueFormat))
            {
                oldValueFormat = "{0}";
            }

            // the old value parameter is checked last, so that it only matters when the earlier cases return false.
            // When the parameters collection contains other parameters than bound / unbound ones
            // we would otherwise attempt to write values into whatever these parameters are.
            if (paramCollection == null || paramCollection.Count == 0 || paramCollection[fieldName] != null || paramCollection[String.Format(oldValueFormat, fieldName)] != null)
                return true;

            return false;
        }

        /// <summary>
        /// Fills the values off the data item
        /// </summary>
        /// <param name="dataSourceView">A reference to the current data source view. The view manages the retrieval of data from the data source and should provide the parmater information.</param>
        /// <param name="paramCollection">The param collection.</param>
        /// <param name="row">The row whose values we would need to get.</param>
        /// <param name="values">The values to fill.</param>
        private void FillValuesOffDataItem(
            DataSourceObjectView dataSourceView,
            ParameterCollection paramCollection,
            GridRecord row,
            ref Hashtable values)
        {


            // we should have saved the dataItem in the records but in tree case
            // we may not because we dont handle create tables in that way.
            // also if we are not using autocrud, we dont have it either.
            if (row.DataSourceRecord == null)
                return;


            foreach (string fieldName in row.DataSourceRecord.GetFieldNames())
            {
                // Without AutoCRUD every field is read, whatever the parameters contain.
                if (!AutoCRUD || paramCollection == null || paramCollection.Count == 0 || paramCollection[fieldName] != null)
                {
                    object val = row.DataSourceRecord.GetValue(fieldName);
                    // DBNull from the data item is stored as null so parameters receive null.
                    if (val is DBNull)
                    {
                        values[fieldName] = null;
                    }
                    else
                        values[fieldName] = PrepareDataForDataSource(dataSourceView, paramCollection, fieldName, val);
                }
            }
        }


        /// <summary>
        /// Fills the values off columns.
        /// </summary>
        /// <param name="dataSourceView">A reference to the current data source view. The view manages the retrieval of data from the data source and should provide the parmater information.</param>
        /// <param name="paramCollection">The param collection.</param>
        /// <param name="row">The row whose values we would need get.</param>
        /// <param name="values">The values.</param>
        /// <param name="unboundValues">The unbound values.</param>
        private void FillValuesOffColumns(
            DataSourceObjectView dataSourceView, 
            ParameterCollection paramCollection, 
            GridRecord row, 
            ref Hashtable values,
            ref Dictionary<string, object> unboundValues)
        {


            for (int i = 0; i < this.Grid.Fields.Count; i++)
            {
                ControlDataField column = this.Grid.Fields[i];

                // get the data item first
                if (column is BoundDataField)
                {


                    if ( !AutoCRUD || paramCollection == null || paramCollection.Count == 0 || 
                        paramCollection[((BoundDataField)column).DataFieldName] != null)
                    {
                        object val = row.GetValue(column);

                        // DBNull is kept for string columns; for other types it becomes null
                        // before conversion.
                        if (
                            column.Type != typeof(string) &&
                            val is DBNull)
                        {
                            values[((BoundDataField)column).DataFieldName] = null;
                        }
                        else
                        {
                            object tmpVal = PrepareDataForDataSource(
                                dataSourceView,
                                paramCollection,
                                ((BoundDataField)column).DataFieldName,
                                val);

                            try
                            {
                                values[((BoundDataField)column).DataFieldName] = Infragistics.Web.UI.Framework.Data.DataBot.ChangeType(tmpVal, column.Type);
                            }
                            catch (System.InvalidCastException)
                            {
                                values[((BoundDataField)column).DataFieldName] = tmpVal;
                                // otherwise data is likely nullable enum and we
                                // do not have a way of converting in this framework
                            }

                        }
                    }



                }// bound handling



                // unbounds
                if (column is UnboundField)
                {

                    // Unbound columns are always read, with no check against the parameters.
                    object val = row.GetValue(column);

                    try
                    {
                        unboundValues[column.Key] = Infragistics.Web.UI.Framework.Data.DataBot.ChangeType(val, column.Type);
                    }
                    catch (System.InvalidCastException)
                    {
                        unboundValues[column.Key] = val;
                        // otherwise data is likely nullable enum and we
                        // do not have a way of converting in this framework
                    }

                }// unbound/cnum handling


            }// for i --> columns count

        }// FillValuesOffColumns


		#endregion Event Handler




		#region Callback Management



        /// <summary>
        /// Called when [callback created].
        /// </summary>
        /// <param name="callbackObject">The callback object.</param>
		protected override void OnCallbackCreated(CallbackObject callbackObject)
		{
			base.OnCallbackCreated(callbackObject);

            // Marks this request as AJAX so updated ids are not collected for client properties.
            this._isAjaxPostback = true;

		}



        /// <summary>
        /// Called when [callback render].
        /// </summary>
        /// <param name="callbackObject">The callback object.</param>
        /// <param name="responseJSONString">The response JSON string.</param>
		protected override void OnCallbackRender(CallbackObject callbackObject, StringBuilder responseJSONString)
		{
			base.OnCallbackRender(callbackObject, responseJSONString);

			// Sends the updated row's values only when that row is still present after any rebind.
			if (this._updatedRowID != null)
			{
				GridRecord editedRecord = this.Grid.Rows.FromIDPair(this._updatedRowID);

				if (editedRecord != null)
				{
					responseJSONString.Append("\"updatedRowIdPair\":");
					responseJSONString.Append(BaseGrid.JavaScriptSerializer.Serialize(this._updatedRowID));

					responseJSONString.Append(",\"updatedRowValues\":");

					Dictionary<string, object> values = new Dictionary<string, object>();
					for (int i = 0; i < editedRecord.Items.Count; i++)
					{
						GridRecordItem cell = editedRecord.Items[i];
						object value = cell.Value;

						if (value != null && value != DBNull.Value)
						{
							if (typeof(System.DateTime).IsAssignableFrom(cell.Column.Type) ||
							    typeof(Nullable<System.DateTime>).IsAssignableFrom(cell.Column.Type))
							{

								// Dates go to the client as
								// "year~month~day~hour~minute~second~millisecond", for example
								// "2020~3~4~5~6~7~8", with no zero padding.
								System.DateTime dt = (DateTime)value;
								value = String.Format("{0}~{1}~{2}~{3}~{4}~{5}~{6}",
									dt.Year.ToString(),
                                    dt.Month.ToString(),
									dt.Day.ToString(),
									dt.Hour.ToString(),
									dt.Minute.ToString(),
									dt.Second.ToString(),
									dt.Millisecond.ToString() );
							}
						}
						// Checkbox cells send their raw value plus a computed state; other cells
						// send their value and the formatted text.
						values[editedRecord.Items[i].Column.Key] =
							editedRecord.Items[i].Column is ICheckBoxField ?
								new object[] { editedRecord.Items[i].Value, (int)((ICheckBoxField)editedRecord.Items[i].Column).CalculateState(editedRecord.Items[i].Value) } :
								new object[] { value, editedRecord.Items[i].Column.FormattedString(editedRecord.Items[i].Value) };



					}

					responseJSONString.Append(BaseGrid.JavaScriptSerializer.Serialize(values));
				}
			}
		}


        /// <summary>
        /// Saves the client properties.
        /// </summary>
		protected override void SaveClientProperties()
		{
			base.SaveClientProperties();

            if (this._updatedRowIDs != null)
            {
                // Property keys "urp", "foc", "der", "fcde", "wri" and "rai" must match the names
                // the client script reads.
                WriteClientOnlyProperty("urp", BaseGrid.JavaScriptSerializer.Serialize( this.UpdatedRowIDs ));
            }

			if (this._focus)
			{
				WriteClientOnlyProperty("foc", "1");
			}

			if (this._deletionExemptRowIDs != null)
			{
				WriteClientOnlyProperty("der",
					BaseGrid.JavaScriptSerializer.Serialize(this.DeletionExemptRowIDs));
			}

			if (this._shouldFireClientSideDeletedEvent)
			{
				WriteClientOnlyProperty("fcde",
					BaseGrid.JavaScriptSerializer.Serialize(this.ShouldFireClientSideDeletedEvent));
			}


			if (this._shouldFireClientSideAddedEvent)
			{
				WriteClientOnlyProperty("wri",
					BaseGrid.JavaScriptSerializer.Serialize(this.ShouldFireClientSideAddedEvent));
				WriteClientOnlyProperty("rai",
					BaseGrid.JavaScriptSerializer.Serialize(this._addedRowID));

			}
		}
		#endregion Callback Management




		#region Editing Callbacks

        /// <summary>
        /// Handle the row updated callback to remove dirty row ids from the client.
        /// </summary>
        /// <param name="recordsAffected">The records affected.</param>
        /// <param name="exception">The exception.</param>
        /// <returns></returns>
		bool UpdatingComplete(int recordsAffected, System.Exception exception)
		{
			// Returning true tells the data layer the exception was handled and need not be
			// thrown.
			return OnRowUpdated( this._updatedRowID, exception );
		}



        /// <summary>
        /// Handle the row deleted callback to remove dirty row ids from the client.
        /// </summary>
        /// <param name="affectedRecords">The affected records.</param>
        /// <param name="exception">The exception.</param>
        /// <returns></returns>
		bool DeletingComplete(int affectedRecords, System.Exception exception)
		{
			return OnRowDeleted( this._deletedRowID, exception );
		}

        /// <summary>
        /// Handle the row added callback to remove dirty row ids from the client.
        /// </summary>
        /// <param name="affectedRecords">The affected records.</param>
        /// <param name="exception">The exception.</param>
        /// <returns></returns>
		bool AddingComplete(int affectedRecords, System.Exception exception)
		{
			return OnRowAdded( this._addedRowID, exception );
		}
		#endregion Editing Callbacks

        
        #region ClientEvents
        /// <summary>
        /// Gets the editing client events.
        /// </summary>
        /// <value>The editing client events.</value>        
        [LocalizedDescription("LD_P_ClientEvents")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        public EditingClientEvents EditingClientEvents
		{
			get { return this.ClientEvents as EditingClientEvents; }
		}

        /// <summary>
        /// Creates the client events object
        /// </summary>
        /// <returns></returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			return new EditingClientEvents( Grid, this.IsTrackingViewState );
		}
        #endregion ClientEvents

        #region Event Declarations  


        #region RowUpdating Event
        /// <summary>
        /// Event used to surface an ServerEvent when updating a row
        /// </summary>
        [Browsable(false)]
        [LocalizedDescription("LD_WDG_Updated_E_RowUpdating")]
        public event RowUpdatingHandler RowUpdating
        {
            add
            {
                Grid.RowUpdating += value;
            }
            remove
            {
                Grid.RowUpdating -= value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has row updating handled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has row updating handled; otherwise, <c>false</c>.
        /// </value>
		[BindingAccessible(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public bool HasRowUpdatingHandled
		{
			get
			{ 
				// With no grid attached, the handler is looked up on the owning hierarchical grid
				// or band.
				if ( this.Grid != null )
				{
					return ( this.Grid.GridEvents[ WebDataGrid.EventRowUpdatingID ] != null );		
				}
                else if (this.OwnerCollection != null)
                {
                    if (typeof(WebHierarchicalDataGrid).IsAssignableFrom(this.OwnerCollection.Owner.GetType()))
                    {
                        return (((WebHierarchicalDataGrid)this.OwnerCollection.Owner).GridView.GridEvents[WebDataGrid.EventRowUpdatingID] != null);
                    }                        
                    else if (this.OwnerCollection.Owner.GetType() == typeof(Band))
                    {
                        return (((Band)this.OwnerCollection.Owner).BehaviorEvents[Band.EventRowUpdatingID] != null);
                    }
                }
				return false;
			}
		}        



        /// <summary>
        /// Raises the row updating event.
        /// </summary>
        /// <param name="row">An object containing information regarding the row about to be updated.</param>
        /// <param name="values">The values populated in the row after a user update.</param>
        /// <param name="oldValues">The old values.</param>
        /// <returns></returns>
        public bool OnRowUpdating(GridRecord row, System.Collections.Hashtable values, System.Collections.Hashtable oldValues)
        {
            return this.OnRowUpdating(row, values, oldValues, new Dictionary<string, object>(), new Dictionary<string, object>());
        }

        /// <summary>
        /// Raises the row updating event.
        /// </summary>
        /// <param name="row">The record about to be updated.</param>
        /// <param name="values">The updated values for all of the columns in the record.</param>
        /// <param name="oldValues">The old values for all of the columns in the record.</param>
        /// <param name="unboundValues">The unbound values.</param>
        /// <param name="oldUnboundValues">The old unbound values.</param>
        /// <returns></returns>
        public bool OnRowUpdating(
            GridRecord row, 
            System.Collections.Hashtable values, 
            System.Collections.Hashtable oldValues,
            Dictionary<string, object> unboundValues,
            Dictionary<string, object> oldUnboundValues)
        {

            if (this.HasRowUpdatingHandled)
            {

                // Handlers receive the live hashtables, so their edits flow into the update.
                RowUpdatingEventArgs e = new RowUpdatingEventArgs(row, values, oldValues, unboundValues, oldUnboundValues);
                ((RowUpdatingHandler)this.Grid.GridEvents[WebDataGrid.EventRowUpdatingID]).Invoke(this.Grid, e);

                return e.Cancel;
            }

            return false;
        }

        #endregion RowUpdating Event

        #region RowUpdated Event
        /// <summary>
        /// Event used to surface an ServerEvent when a row has been updated
        /// </summary>
        [LocalizedDescription("LD_WDG_Updated_E_RowUpdated")]
        [Browsable(false)]
        public event RowUpdatedHandler RowUpdated
        {
            add
            {
                Grid.RowUpdated += value;
            }
            remove
            {
                Grid.RowUpdated -= value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has row updated handled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has row updated handled; otherwise, <c>false</c>.
        /// </value>
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasRowUpdatedHandled
		{
			get
			{
				if ( this.Grid != null )
				{
					return ( this.Grid.GridEvents[ WebDataGrid.EventRowUpdatedID ] != null );	
				}
                else if (this.OwnerCollection != null)
                {
                    if (typeof(WebHierarchicalDataGrid).IsAssignableFrom(this.OwnerCollection.Owner.GetType()))
                    {
                        return (((WebHierarchicalDataGrid)this.OwnerCollection.Owner).GridView.GridEvents[WebDataGrid.EventRowUpdatedID] != null);
                    }                    
                    else if (this.OwnerCollection.Owner.GetType() == typeof(Band))
                    {
                        return (((Band)this.OwnerCollection.Owner).BehaviorEvents[Band.EventRowUpdatedID] != null);
                    }
                }

				return false;
			}
		}
        

        /// <summary>
        /// Raises the row updated event.
        /// </summary>
        /// <param name="rowID">The IDPair of the row that was just updated.</param>
        /// <param name="exception">The exception.</param>
        /// <returns></returns>
        public bool OnRowUpdated(IDPair rowID, System.Exception exception)
        {
            if (this.HasRowUpdatedHandled)
            {
                RowUpdatedEventArgs e = new RowUpdatedEventArgs(rowID, exception);
                ((RowUpdatedHandler)this.Grid.GridEvents[WebDataGrid.EventRowUpdatedID]).Invoke(this.Grid, e);
                // A handler marks the exception handled to keep it from being thrown.
                return e.ExceptionHandled;
            }

            return false;
        }
        #endregion RowUpdated Event

        #region RowDeleting Event
        /// <summary>
        /// Event used to surface an ServerEvent when deleting a row
        /// </summary>
        [LocalizedDescription("LD_WDG_Deleting_E_RowDeleting")]
        [Browsable(false)]
		public event RowDeletingHandler RowsDeleting
		{
			add
			{
				Grid.RowsDeleting += value;
			}
			remove
			{
				Grid.RowsDeleting -= value;
			}
		}

        /// <summary>
        /// Gets a value indicating whether this instance has rows deleting handled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has rows deleting handled; otherwise, <c>false</c>.
        /// </value>
		[BindingAccessible(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public bool HasRowsDeletingHandled
		{
			get
			{
				if ( this.Grid != null )
				{
					return ( this.Grid.GridEvents[ WebDataGrid.EventRowDeletingID ] != null );	
				}
                else if (this.OwnerCollection != null)
                {
                    if (typeof(WebHierarchicalDataGrid).IsAssignableFrom(this.OwnerCollection.Owner.GetType()))
                    {
                        return (((WebHierarchicalDataGrid)this.OwnerCollection.Owner).GridView.GridEvents[WebDataGrid.EventRowDeletingID] != null);
                    }                        
                    else if (this.OwnerCollection.Owner.GetType() == typeof(Band))
                    {
                        return (((Band)this.OwnerCollection.Owner).BehaviorEvents[Band.EventRowDeletingID] != null);
                    }
                }

				return false;
			}
		}      


        /// <summary>
        /// Raises the row deleting event.
        /// </summary>
        /// <param name="row">An object containing information regarding the row about to be deleted.</param>
        /// <returns></returns>
        public bool OnRowDeleting(GridRecord row)
        {
            if (this.HasRowsDeletingHandled)
            {

                RowDeletingEventArgs e = new RowDeletingEventArgs(row);
                ((RowDeletingHandler)this.Grid.GridEvents[WebDataGrid.EventRowDeletingID]).Invoke(this.Grid, e);

                return e.Cancel;
            }

            return false;
        }

        /// <summary>
        /// Removes the templates.
        /// </summary>
        /// <param name="r">The record whose templates we would need to remove.</param>
		private void RemoveTemplates(ref GridRecord r)
		{
			// if the record has a template, detach it.
			if (r.HasTemplate)
			{
				this.Grid.Controls.Remove(r.TemplateContainer);
			}


			// detach templated column contents.
			foreach (GridRecordItem item in (System.Collections.IEnumerable)r.Items)
			{
				if (item != null && item.HasTemplate)
				{
					this.Grid.Controls.Remove(item.TemplateContainer);

				}
			}
		}
        #endregion RowDeleting Event			

        #region RowDeleted Event
        /// <summary>
        /// Event used to surface an ServerEvent after a row has been deleted
        /// </summary>
        [LocalizedDescription("LD_WDG_Deleted_E_RowsDeleted")]
        [Browsable(false)]
		public event RowDeletedHandler RowDeleted
		{
			add
			{
				Grid.RowDeleted += value;
			}
			remove
			{
				Grid.RowDeleted -= value;
			}
		}

        /// <summary>
        /// Gets a value indicating whether this instance has row deleted handled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has row deleted handled; otherwise, <c>false</c>.
        /// </value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public bool HasRowDeletedHandled
		{
			get
			{
				if ( this.Grid != null )
				{
					return ( this.Grid.GridEvents[ WebDataGrid.EventRowDeletedID ] != null );	
				}
                else if (this.OwnerCollection != null)
                {
                    if (typeof(WebHierarchicalDataGrid).IsAssignableFrom(this.OwnerCollection.Owner.GetType()))
                    {
                        return (((WebHierarchicalDataGrid)this.OwnerCollection.Owner).GridView.GridEvents[WebDataGrid.EventRowDeletedID] != null);
                    }                        
                    else if (this.OwnerCollection.Owner.GetType() == typeof(Band))
                    {
                        return (((Band)this.OwnerCollection.Owner).BehaviorEvents[Band.EventRowDeletedID] != null);
                    }
                }

				return false;
			}
		}


        /// <summary>
        /// Raises the row deleted event.
        /// </summary>
        /// <param name="rowID">The IDPair of the row that was just deleted.</param>
        /// <param name="exception">The exception.</param>
        /// <returns></returns>
        public bool OnRowDeleted(IDPair rowID, System.Exception exception)
        {
            if (this.HasRowDeletedHandled)
            {
                RowDeletedEventArgs e = new RowDeletedEventArgs(rowID, exception);
                ((RowDeletedHandler)this.Grid.GridEvents[WebDataGrid.EventRowDeletedID]).Invoke(this.Grid, e);
                return e.ExceptionHandled;
            }

            return false;
        }
        #endregion RowDeleted Event

        #region RowAdding Event
        /// <summary>
        /// Event used to invoke a ServerEvent when a row is being added
        /// </summary>
        [LocalizedDescription("LD_WDG_Added_E_RowAdding")]
        [Browsable(false)]
		public event RowAddingHandler RowAdding
		{
			add
			{
				Grid.RowAdding += value;
			}
			remove
			{
				Grid.RowAdding -= value;
			}
		}

        /// <summary>
        /// Gets a value indicating whether this instance has row adding handled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has row adding handled; otherwise, <c>false</c>.
        /// </value>
		[BindingAccessible(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public bool HasRowAddingHandled
		{
			get
			{
				if ( this.Grid != null )
				{
					return ( this.Grid.GridEvents[ WebDataGrid.EventRowAddingID ] != null );		
				}
                else if (this.OwnerCollection != null)
                {
                    if (typeof(WebHierarchicalDataGrid).IsAssignableFrom(this.OwnerCollection.Owner.GetType()))
                    {
                        return (((WebHierarchicalDataGrid)this.OwnerCollection.Owner).GridView.GridEvents[WebDataGrid.EventRowAddingID] != null);
                    }                        
                    else if (this.OwnerCollection.Owner.GetType() == typeof(Band))
                    {
                        return (((Band)this.OwnerCollection.Owner).BehaviorEvents[Band.EventRowAddingID] != null);
                    }
                }

				return false;
			}
		}


        /// <summary>
        /// Raises the row adding event.
        /// </summary>
        /// <param name="values">The values to add in the event handler.</param>
        /// <returns></returns>
        public bool OnRowAdding(System.Collections.Hashtable values)
        {
            return this.OnRowAdding(values, new Dictionary<string, object>());
            
        }

        /// <summary>
        /// Raises the row adding event.
        /// </summary>
        /// <param name="values">The values to add in the event handler.</param>
        /// <param name="unboundValues">The unbound values.</param>
        /// <returns></returns>
        public bool OnRowAdding(System.Collections.Hashtable values, 
            
            Dictionary<string, object> unboundValues
            )
        {
            if (this.HasRowAddingHandled)
            {
                RowAddingEventArgs e = new RowAddingEventArgs(values, unboundValues);
                ((RowAddingHandler)this.Grid.GridEvents[WebDataGrid.EventRowAddingID]).Invoke(this.Grid, e);
                return e.Cancel;
            }

            return false;
        }
        #endregion RowAdding Event

        #region RowAdded Event
        /// <summary>
        /// Event used to surface an ServerEvent when a row has been added
        /// </summary>
        [Browsable(false)]
        [LocalizedDescription("LD_WDG_Added_E_RowAdded")]
        public event RowAddedHandler RowAdded
		{
			add
			{
				Grid.RowAdded += value;
			}
			remove
			{
				Grid.RowAdded -= value;
			}
		}

        /// <summary>
        /// Gets a value indicating whether this instance has row added handled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has row added handled; otherwise, <c>false</c>.
        /// </value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public bool HasRowAddedHandled
		{
			get
			{
				if ( this.Grid != null )
				{
					return ( this.Grid.GridEvents[ WebDataGrid.EventRowAddedID ] != null );	
				}
                else if (this.OwnerCollection != null)
                {
                    if (typeof(WebHierarchicalDataGrid).IsAssignableFrom(this.OwnerCollection.Owner.GetType()))
                    {
                        return (((WebHierarchicalDataGrid)this.OwnerCollection.Owner).GridView.GridEvents[WebDataGrid.EventRowAddedID] != null);
                    }                        
                    else if (this.OwnerCollection.Owner.GetType() == typeof(Band))
                    {
                        return (((Band)this.OwnerCollection.Owner).BehaviorEvents[Band.EventRowAddedID] != null);
                    }
                }

				return false;
			}
		}


        /// <summary>
        /// Raises the row added event.
        /// </summary>
        /// <param name="rowID">The IDPair of the row that was just added.</param>
        /// <param name="exception">The exception.</param>
        /// <returns></returns>
        public bool OnRowAdded(IDPair rowID, System.Exception exception)
        {
            if (this.HasRowAddedHandled)
            {
                RowAddedEventArgs e = new RowAddedEventArgs(rowID, exception);
                ((RowAddedHandler)this.Grid.GridEvents[WebDataGrid.EventRowAddedID]).Invoke(this.Grid, e);
                return e.ExceptionHandled;
            }

            return false;
        }
        #endregion RowAdded Event

        #endregion Event Declarations  


        #region Behaviors
        /// <summary>
        /// A collection of the behaviors that are being used with the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [System.ComponentModel.Editor(typeof(System.Drawing.Design.UITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(null)]
        [MergableProperty(false)]
        [LocalizedDescription("LD_P_EditingCore_Behaviors")]
        [System.ComponentModel.TypeConverter("Infragistics.Web.UI.Design.ExpandableCollectionConverter,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
        public EditingBehaviorCollection Behaviors
        {
            get { return GetBehaviors() as EditingBehaviorCollection; }
        }
        #endregion Behaviors

        #region Inheritance
        /// <summary>
        /// EnableInheritanceID and ENABLE_AJAX_EDITING hold the same state key, so they read and
        /// write the same value.
        /// </summary>
        private const string EnableInheritanceID = "EC0";
        private const string ENABLE_AJAX_EDITING = "EC0";
        private const string AUTO_CRUD = "EC1";
        /// <summary>
        /// Gets or sets a value indicating whether children bands inherit from parent bands.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [enable inheritance]; otherwise, <c>false</c>.
        /// </value>
        [LocalizedDescription("LD_WHDG_HB_P_EnableInheritance")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        public bool EnableInheritance
        {
            get
            {
                return this.GetValue<bool>(EnableInheritanceID, false);
            }
            set
            {
                this.SetValue(EnableInheritanceID, value);
            }
        }

        void IInheritableBehavior.CopyBandEvents(IBand band)
        {
            if (band == null || this.Grid == null)
                return;
            //merge the events of the band and the response grid
            if (band is Band)
            {
                EventHandlerList bandEvents = ((Band)band).BehaviorEvents;
                EventHandlerList gridEvents = this.Grid.GridEvents;

                if (bandEvents == null || gridEvents == null)
                    return;

                // Band handlers are added alongside the grid's existing ones; repeated calls add
                // them again.
                if (bandEvents[Band.EventRowAddingID] != null)
                {
                    gridEvents.AddHandler(WebDataGrid.EventRowAddingID, bandEvents[Band.EventRowAddingID]);
                }
                if (bandEvents[Band.EventRowAddedID] != null)
                {
                    gridEvents.AddHandler(WebDataGrid.EventRowAddedID, bandEvents[Band.EventRowAddedID]);
                }
                if (bandEvents[Band.EventRowDeletingID] != null)
                {
                    gridEvents.AddHandler(WebDataGrid.EventRowDeletingID, bandEvents[Band.EventRowDeletingID]);
                }
                if (bandEvents[Band.EventRowDeletedID] != null)
                {
                    gridEvents.AddHandler(WebDataGrid.EventRowDeletedID, bandEvents[Band.EventRowDeletedID]);
                }
                if (bandEvents[Band.EventRowUpdatingID] != null)
                {
                    gridEvents.AddHandler(WebDataGrid.EventRowUpdatingID, bandEvents[Band.EventRowUpdatingID]);
                }
                if (bandEvents[Band.EventRowUpdatedID] != null)
                {
                    gridEvents.AddHandler(WebDataGrid.EventRowUpdatedID, bandEvents[Band.EventRowUpdatedID]);
                }
            }
            else if (band is WebHierarchicalDataGrid)
            {
                EventHandlerList bandEvents = ((WebHierarchicalDataGrid)band).GridView.GridEvents;
                EventHandlerList gridEvents = this.Grid.GridEvents;

                if (bandEvents == null || gridEvents == null)
                    return;

                if (bandEvents[WebDataGrid.EventRowAddingID] != null)
                {
                    gridEvents.AddHandler(WebDataGrid.EventRowAddingID, bandEvents[WebDataGrid.EventRowAddingID]);
                }
                if (bandEvents[WebDataGrid.EventRowAddedID] != null)
                {
                    gridEvents.AddHandler(WebDataGrid.EventRowAddedID, bandEvents[WebDataGrid.EventRowAddedID]);
                }
                if (bandEvents[WebDataGrid.EventRowDeletingID] != null)
                {
                    gridEvents.AddHandler(WebDataGrid.EventRowDeletingID, bandEvents[WebDataGrid.EventRowDeletingID]);
                }
                if (bandEvents[WebDataGrid.EventRowDeletedID] != null)
                {
                    gridEvents.AddHandler(WebDataGrid.EventRowDeletedID, bandEvents[WebDataGrid.EventRowDeletedID]);
                }
                if (bandEvents[WebDataGrid.EventRowUpdatingID] != null)
                {
                    gridEvents.AddHandler(WebDataGrid.EventRowUpdatingID, bandEvents[WebDataGrid.EventRowUpdatingID]);
                }
                if (bandEvents[WebDataGrid.EventRowUpdatedID] != null)
                {
                    gridEvents.AddHandler(WebDataGrid.EventRowUpdatedID, bandEvents[WebDataGrid.EventRowUpdatedID]);
                }
            }
        }

        #endregion Inheritance

		/// <summary>
		/// Copies properties from one grid to another
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="deep">if set to <c>true</c> [deep].</param>
		public override void CopyTo( Infragistics.Web.UI.Framework.ObjectBase obj, bool deep )
		{
			base.CopyTo( obj, deep );

			EditingCore c = obj as EditingCore;
			if ( c != null && c.Grid != null && this.Grid != null )
			{
				EventHandlerList dest = c.Grid.GridEvents;
				EventHandlerList source = this.Grid.GridEvents;

				if ( dest == null || source == null )
					return;

				// Handlers are added to the destination grid without removing any already there.
				if ( this.HasRowAddingHandled )
				{
					dest.AddHandler( WebDataGrid.EventRowAddingID, source[ WebDataGrid.EventRowAddingID ] );
				}
				if ( this.HasRowAddedHandled )
				{
					dest.AddHandler( WebDataGrid.EventRowAddedID, source[ WebDataGrid.EventRowAddedID ] );
				}
				if ( this.HasRowsDeletingHandled )
				{
					dest.AddHandler( WebDataGrid.EventRowDeletingID, source[ WebDataGrid.EventRowDeletingID ] );
				}
				if ( this.HasRowDeletedHandled )
				{
					dest.AddHandler( WebDataGrid.EventRowDeletedID, source[ WebDataGrid.EventRowDeletedID ] );
				}
				if ( this.HasRowUpdatingHandled )
				{
					dest.AddHandler( WebDataGrid.EventRowUpdatingID, source[ WebDataGrid.EventRowUpdatingID ] );
				}
				if ( this.HasRowUpdatedHandled )
				{
					dest.AddHandler( WebDataGrid.EventRowUpdatedID, source[ WebDataGrid.EventRowUpdatedID ] );
				}
			}
		}

        #region IEmptyRowIslands Members

        bool IEmptyRowIslands.EnablesEmptyRowIslands
        {
            get 
            {

                // only an enabled behavior can enable empty row islands
                if ( Enabled)
                    foreach (GridBehavior behavior in this.Behaviors)
                {
                    IEmptyRowIslands emptyRowIslands = behavior as IEmptyRowIslands;
                    if (emptyRowIslands != null)
                    {
                        if (emptyRowIslands.EnablesEmptyRowIslands)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        #endregion
    }
	#endregion EditingCore Class

	
}
