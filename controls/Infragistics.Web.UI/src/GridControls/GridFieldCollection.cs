/*
 * Holds a grid's column definitions and keeps the owning WebDataGrid in step as columns are added,
 * inserted, removed or cleared. Each change goes to the base collection first. The collection then
 * subscribes to or unsubscribes from the field's change event, and usually clears the grid's
 * cached Fields collection. For unbound columns it also adds or removes a matching data field, by
 * Key, in the grid's UnboundFields list. Field change events are funnelled into one
 * collection-level event. Saved settings are reapplied to existing columns matched by Key, and
 * unmatched saved columns are created from their stored type name.
 */
using System;
using System.Collections.Generic;
using System.Data;


using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using DateTime = System.DateTime;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Persistence;

namespace Infragistics.Web.UI.GridControls
{
	public class GridFieldCollection : FieldCollection, ISupportPersistence
	{
       #region Members
        internal IBand _band;
        #endregion
        #region constructors and construction

        public GridFieldCollection() : base() { }

        /// <summary>
        /// Besides handing the grid to the base class, stores it as ControlMain for code that
        /// resolves the owning control through that property.
        /// </summary>
        public GridFieldCollection(BaseGrid ownerGrid) : base(ownerGrid) {
            this.ControlMain = ownerGrid;
        }
        #endregion
        #region Properties
         /// <summary>
         /// Null when the owner is not a WebDataGrid, in which case every grid synchronisation step
         /// in this class is skipped and only the base collection changes.
         /// </summary>
         private WebDataGrid Grid
        {
            get
            {
                return base.Grid as WebDataGrid;
            }
        }

         internal IBand Band
         {
             get
             {
                    return _band;
             }
             set
             {
                 _band = value;
             }
         }

        #region Public Methods
        /// <summary>
        /// These typed overloads are picked by the argument's compile-time type and skip the type
        /// check done in Add(GridField). Subscribing makes a change to the field raise this
        /// collection's GridFieldChanged, and clearing the grid's Fields makes it rebuild from the
        /// new column list.
        /// </summary>
        public int Add(BoundDataField item)
        {
            int result = base.Add(item);
            item.GridFieldChanged += new EventHandler(item_GridFieldChanged);
            if (Grid != null)
            {
                // Clear the fields
                Grid.Fields.Clear();
            }
            return result;
        }

        public int Add(TemplateDataField item)
        {
            int result = base.Add(item);
            item.GridFieldChanged += new EventHandler(item_GridFieldChanged);
            if (Grid != null)
            {
                Grid.Fields.Clear();
            }
            return result;
        }

        /// <summary>
        /// Besides the common steps, registers a server-side DataField under the column's Key
        /// unless one with that key already exists, so adding two unbound columns with the same key
        /// yields one data field.
        /// </summary>
        public int Add(UnboundField item)
        {
            int result = base.Add(item);
            item.GridFieldChanged += new EventHandler(item_GridFieldChanged);
            if (Grid != null)
            {
                // Clear the fields
                Grid.Fields.Clear();
                if (Grid.UnboundFields.Find(item.Key, false) == null)
                {
                    Grid.UnboundFields.Add(new Infragistics.Web.UI.Framework.Data.DataField(item.Key, item.Type, null, true));
                }
            }
            return result;
        }

        /// <summary>
        /// Like the unbound overload, but the registered data field is an UnboundCheckboxDataField
        /// that copies the column's header checked state, header checkbox mode and WasSetTrue flag.
        /// </summary>
        public int Add(UnboundCheckBoxField item)
        {
            int result = base.Add(item);
            item.GridFieldChanged += new EventHandler(item_GridFieldChanged);

            if (Grid != null)
            {
                // Clear the fields
                Grid.Fields.Clear();
                if (Grid.UnboundFields.Find(item.Key, false) == null)
                {
                    Infragistics.Web.UI.Framework.Data.UnboundCheckboxDataField df = new
                        Infragistics.Web.UI.Framework.Data.UnboundCheckboxDataField(item.Key, item.Type, null, true);
                    df.HeaderChecked = item.HeaderCheckedInternal;
                    df.HeaderCheckBoxMode = item.HeaderCheckBoxMode;
                    df.WasSetTrue = item.WasSetTrue;
                    Grid.UnboundFields.Add(df);
                }
            }
            return result;
        }

        /// <summary>
        /// Rejects anything that is not a bound, template or unbound field with
        /// NotSupportedException, then routes through Add(GridField) so the unbound handling is
        /// chosen by the runtime type rather than the compile-time one.
        /// </summary>
        public override int Add(ControlDataField item)
        {
            if (!(item is BoundDataField || item is TemplateDataField || item is UnboundField))
                throw new NotSupportedException(string.Format(SR.GetString("WDG_ColAddBadType"), item.GetType().FullName));

            return Add((GridField)item);
        }

        public int Add(GridField item)
        {
            return Add(item, true);
        }

        /// <summary>
        /// With clearFields false the grid's cached Fields collection is left as is, and only the
        /// event subscription and unbound data field registration happen.
        /// </summary>
        public int Add(GridField item, bool clearFields)
        {
            if (!(item is BoundDataField || item is TemplateDataField || item is UnboundField))
                throw new NotSupportedException(string.Format(SR.GetString("WDG_ColAddBadType"), item.GetType().FullName));

            int result = base.Add(item);
            item.GridFieldChanged += new EventHandler(item_GridFieldChanged);
            if (Grid != null && clearFields)
            {
                // Clear the fields
                Grid.Fields.Clear();
            }

            // The checkbox test comes before the general unbound test so checkbox columns get a
            // data field that carries their header state.
            if (item is UnboundCheckBoxField)
            {
                if (Grid != null && Grid.UnboundFields.Find(item.Key, false) == null)
                {
                    Infragistics.Web.UI.Framework.Data.UnboundCheckboxDataField df = new
                        Infragistics.Web.UI.Framework.Data.UnboundCheckboxDataField(item.Key, item.Type, null, true);
                    df.HeaderChecked = ((UnboundCheckBoxField)item).HeaderCheckedInternal;
                    df.HeaderCheckBoxMode = ((UnboundCheckBoxField)item).HeaderCheckBoxMode;
                    df.WasSetTrue = ((UnboundCheckBoxField)item).WasSetTrue;
                    Grid.UnboundFields.Add(df);
                }
            }
            else if (item is UnboundField)
            {
                // We need to add the unbound column to the serverdatasource as well
                if (Grid != null && Grid.UnboundFields.Find(item.Key, false) == null)
                {
                    Grid.UnboundFields.Add(new Infragistics.Web.UI.Framework.Data.DataField(item.Key, item.Type, null, true));
                }
            }
            return result;
        }

        /// <summary>
        /// Runs Add(item, clearFields) with _trackingJournal temporarily set to track, then puts
        /// back the previous value; for example, with tracking on and track false, only this one
        /// add runs untracked.
        /// </summary>
        internal int Add(GridField item, bool clearFields, bool track)
        {
            bool wasTracking = _trackingJournal;
            _trackingJournal = track;

            int value = Add(item, clearFields);
            _trackingJournal = wasTracking;

            return value;
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Scans the columns and stops at the first TemplateDataField whose ItemTemplate is set;
        /// columns of other types never count, so an empty collection gives false.
        /// </summary>
        public override bool HasItemTemplates
        {
            get
            {
                foreach (GridField gf in this)
                {
                    TemplateDataField tgf = gf as TemplateDataField;
                    if (tgf != null && tgf.ItemTemplate != null)
                        return true;
                }
                return false;
            }
        }
        #endregion
        #region Indexers
        /// <summary>
        /// Both indexers cast with "as", so they give null instead of throwing when the stored item
        /// is not a GridField or, for the key form, when FromKey finds nothing.
        /// </summary>
        public GridField this[int index]
		{
			get
			{
                return base[index] as GridField;
            }
		}

        public GridField this[string key]
        {
            get
            {
                return FromKey(key) as GridField;
            }
        }
        #endregion
        #endregion
        #region Operations

        /// <summary>
        /// The reference check keeps Clear from calling itself when the grid's Fields is this very
        /// collection, and the grid's Fields is only cleared once its view state has loaded. All
        /// server-side unbound data fields are dropped, since no columns remain.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            if (Grid != null && Grid.IsViewStateLoaded && Grid.Fields != this)
            {
                Grid.Fields.Clear();
            }
            if (Grid != null)
            {
                // Remove only unbound columns
                Grid.UnboundFields.Clear();
            }
        }

        /// <summary>
        /// The unbound data field is registered before the column is inserted, using the same rules
        /// as Add(GridField).
        /// </summary>
        public override int Insert(int index, ControlDataField item)
		{

            if (!(item is BoundDataField || item is TemplateDataField || item is UnboundField))
                throw new NotSupportedException(string.Format(SR.GetString("WDG_ColAddBadType"), item.GetType().FullName));

            if (item is UnboundCheckBoxField)
            {
                if (Grid != null && Grid.UnboundFields.Find(item.Key, false) == null)
                {
                    Infragistics.Web.UI.Framework.Data.UnboundCheckboxDataField df = new
                        Infragistics.Web.UI.Framework.Data.UnboundCheckboxDataField(item.Key, item.Type, null, true);
                    df.HeaderChecked = ((UnboundCheckBoxField)item).HeaderCheckedInternal;
                    df.HeaderCheckBoxMode = ((UnboundCheckBoxField)item).HeaderCheckBoxMode;
                    df.WasSetTrue = ((UnboundCheckBoxField)item).WasSetTrue;
                    Grid.UnboundFields.Add(df);
                }
            }
            else if (item is UnboundField)
            {
                // We need to add the unbound column to the serverdatasource as well
                if (Grid != null && Grid.UnboundFields.Find(item.Key, false) == null)
                {
                    Grid.UnboundFields.Add(new Infragistics.Web.UI.Framework.Data.DataField(item.Key, item.Type, null, true));
                }
            }

            // Each existing column's visible index is saved by position and then reset to -1.
            // usesVisibleIndex records whether any column had an explicit one, that is, one other
            // than -1.
            List<int> visibleIndexes = new List<int>();
            bool usesVisibleIndex = false;
            foreach (ControlDataField cdf in this)
            {
                if (cdf.VisibleIndex != -1)
                    usesVisibleIndex = true;

                visibleIndexes.Add(cdf.VisibleIndex);
                ((IVisibleItem)cdf).VisibleIndex = -1;
            }

            // Inserting the new item's visible index at the same position keeps the saved list
            // aligned with positions after base.Insert. Example: saved [1, 0], inserting at 0 an
            // item with visible index 2 gives [2, 1, 0] for the three columns.
            visibleIndexes.Insert(index, item.VisibleIndex);
            int toReturn = base.Insert(index, item);
            // Only when some column had a visible index is the visible-order enumerator
            // invalidated and the saved values reapplied by position; entries of -1 stay unset.
            // When none had one, every column is left at -1.
            if (usesVisibleIndex)
            {
                ((IVisibleItemsEnumerable)this).GetEnumerator().Invalidate();

                for (int j = 0; j < Count; j++)
                {
                    if (visibleIndexes[j] != -1)
                        this[j].VisibleIndex = visibleIndexes[j];
                }
            }
			((GridField)item).GridFieldChanged += new EventHandler(item_GridFieldChanged);
			if (Grid != null)
			{
				// Clear the cached Fields collection
				Grid.Fields.Clear();
			}
           
            return toReturn;
        }

        /// <summary>
        /// Any object that is not one of the three supported field types raises
        /// NotSupportedException. For an unbound column, its data field is removed from the grid's
        /// UnboundFields by key before the column leaves this collection.
        /// </summary>
        public override void Remove(ICollectionObject collectionObject)
        {
            GridField item = collectionObject as GridField;
            if (!(item is BoundDataField || item is TemplateDataField || item is UnboundField))
                throw new NotSupportedException(string.Format(SR.GetString("WDG_ColRemoveBadType"), item.GetType().FullName));

            if(item is UnboundField && Grid != null){ // Remove the unbound column from the ServerDataSource also if it's present there
                Grid.UnboundFields.Remove(Grid.UnboundFields[item.Key]);
            }
            base.Remove(collectionObject);
            // Detaching with a new delegate works because delegate equality compares target and
            // method, so it removes the handler added in Add or Insert.
            item.GridFieldChanged -= new EventHandler(item_GridFieldChanged);
            if (Grid != null)
            {
                Grid.ClearFields();
            }
        }

        /// <summary>
        /// For an unbound column, the matching server-side data field is removed by key first,
        /// while this[index] still refers to that column.
        /// </summary>
        public override void RemoveAt(int index)
        {
            if (this[index] is UnboundField && Grid != null)
            {// Remove the unbound column from the ServerDataSource also if it's present there
                Grid.UnboundFields.Remove(Grid.UnboundFields[this[index].Key]);
            }
            
            // The removed column's visible index is kept so the others can close the gap it
            // leaves.
            int currentVisibleIndex = this[index].VisibleIndex;
            base.RemoveAt(index);
            List<int> visibleIndexes = new List<int>();
            for (int i = 0; i < Count; i++)
            {
                GridField cdf = this[i];
                int currentCdfVisibleIndex = cdf.VisibleIndex;
                // Visible indexes above the removed one move down by one. Example: with visible
                // indexes [2, 0, 1], removing position 1 (visible 0) leaves [2, 1], which become
                // [1, 0].
                if (currentCdfVisibleIndex > currentVisibleIndex)
                    currentCdfVisibleIndex--;
                visibleIndexes.Add(currentCdfVisibleIndex);
                ((IVisibleItem)cdf).VisibleIndex = -1;
            }
            ((IVisibleItemsEnumerable)this).GetEnumerator().Invalidate();

            // After the enumerator is invalidated, the adjusted indexes are reapplied by position.
            // Every column gets a value here, including -1 if it had none.
            for (int j = 0; j < Count; j++)
            {
                this[j].VisibleIndex = visibleIndexes[j];
            }
            
            if (Grid != null)
            {
                // Clear the cached Fields collection
                Grid.Fields.Clear();
                // After a removal the grid also resets its XML data, besides clearing the cached
                // Fields.
                Grid.ResetXmlDueToColumnChanges();
            }
        }
        #endregion
        #region Events and Handlers
        /// <summary>
        /// Handlers for GridFieldChanged are stored here under the string key "GridFieldChanged"
        /// instead of in a delegate field.
        /// </summary>
        private EventHandlerList gridFieldCollectionEvents = new EventHandlerList();
        /// <summary>
        /// Raises GridFieldChanged with this collection as sender; it does nothing when no handler
        /// is registered.
        /// </summary>
        protected internal void OnFieldChanged()
        {
            if (gridFieldCollectionEvents["GridFieldChanged"] != null)
            {
                EventHandler EventHandle = (EventHandler)gridFieldCollectionEvents["GridFieldChanged"];
                EventHandle(this, EventArgs.Empty);
            }
        }

        protected internal event EventHandler GridFieldChanged
        {
            add { this.gridFieldCollectionEvents.AddHandler("GridFieldChanged", value); }
            remove { this.gridFieldCollectionEvents.RemoveHandler("GridFieldChanged", value); }
        }

        /// <summary>
        /// Forwards a change in any member field as a change of the whole collection; the original
        /// field sender is not passed on.
        /// </summary>
        protected void item_GridFieldChanged(object sender, EventArgs e)
        {
            OnFieldChanged();
        }
        #endregion

        #region State Management and Personalization


        /// <summary>
        /// Saves the columns through the persistence manager under the property name "Columns".
        /// </summary>
        public Infragistics.Web.UI.Framework.Persistence.ControlData SaveSettings()
        {
            return Infragistics.Web.UI.Framework.Persistence.PersistenceManager.GetInstance().SaveCollectionProperty(this, "Columns");
        }

        /// <summary>
        /// When the saved data has no more entries than there are columns, each entry is only
        /// applied to the existing column with the same Key. Entries without a match are ignored,
        /// and the collection is marked dirty in every case.
        /// </summary>
        public void LoadSettings(Infragistics.Web.UI.Framework.Persistence.ControlData data)
        {
            if (data.ChildControls.Count <= Count)
            {
                foreach (ControlData cd in data.ChildControls)
                {
                    this.LoadExistingGridFieldItemFromControlData(cd);
                }
                SetDirty();
                return;
            }

            // The copy starts with every saved entry, and each one that matched an existing column
            // is taken out, so only new columns remain. Example: 3 columns and 5 saved entries
            // with 3 matching keys leave 2 to create.
            List<ControlData> newFieldData = new List<ControlData>(data.ChildControls);
            foreach (ControlData cd in data.ChildControls)
            {
                GridField existing = this.LoadExistingGridFieldItemFromControlData(cd);
                if (existing != null)
                {
                    newFieldData.Remove(cd);
                }
            }

            // Each remaining entry is created from its stored type name. If the type cannot be
            // resolved or instantiated, the exception is swallowed and the entry skipped. Created
            // fields get the saved properties and are then added through Add(GridField), which
            // also registers unbound data fields.
            foreach (ControlData cd in newFieldData)
            {
                string typeName = cd.ControlTypeName;
                object gf = null;
                try
                {
                    gf = Activator.CreateInstance(Type.GetType(typeName));
                }
                catch
                {
                    gf = null;
                }
                if (gf != null)
                {
                    Infragistics.Web.UI.Framework.Persistence.PersistenceManager.GetInstance().LoadControl(gf, cd);
                    Add((GridField)gf);
                }
            }

            // Dirty is set whenever unmatched entries existed, even if none of them could be
            // created.
            if (newFieldData.Count > 0)
            {
                SetDirty();
            }
        }

        /// <summary>
        /// Returns the first saved property named exactly "Key" (a case-sensitive comparison), or
        /// null if there is none.
        /// </summary>
        private Infragistics.Web.UI.Framework.Persistence.PropertyData GetKeyPropertyData(Infragistics.Web.UI.Framework.Persistence.ControlData data)
        {

            foreach (Infragistics.Web.UI.Framework.Persistence.PropertyData pd in data.Properties)
            {
                if (pd.Name.Equals("Key"))
                    return pd;
            }
            return null;
        }


        /// <summary>
        /// Gives null when the saved entry has no Key property or no column has that key. Otherwise
        /// it loads the saved properties onto the existing column in place and returns it.
        /// </summary>
        private GridField LoadExistingGridFieldItemFromControlData(Infragistics.Web.UI.Framework.Persistence.ControlData cd)
        {
            Infragistics.Web.UI.Framework.Persistence.PropertyData pd = GetKeyPropertyData(cd);
            if(pd == null){
                return null;
            }
            object gf = FromKey((string)pd.Value);
            if (gf == null)
            {
                return null;
            }

            Infragistics.Web.UI.Framework.Persistence.PersistenceManager.GetInstance().LoadControl(gf, cd);
            return (GridField)gf;
        }

        #endregion
	}
}
