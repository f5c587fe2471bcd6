/*
 * Holds the grid's rows and creates, finds and clears them. New rows come from the owning grid's
 * CreateRecord and are tied back to this collection, which owns the per-row tag table. Rows are
 * found by data key, comparing values one by one and comparing dates through the grid's client
 * date strings, or by an ID pair that falls back to the row index. A cell is found by combining a
 * row ID pair with a field ID pair. When a row's view state loads, the row is bound to its data
 * unless the grid defers data loading, and clearing removes the cells' template containers from
 * the grid first.
 */
using System;
using System.Collections.Generic;


using System.Web.UI;
using System.Web.UI.WebControls;

using DateTime = System.DateTime;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    [ObjectCollectionItemType(typeof(GridRecord))]
    public class GridRecordCollection : ControlDataRecordCollection
    {
        #region Members
        /// <summary>
        /// Sets the class attribute to the grid's item style class combined with ItemCssClass,
        /// replacing any class the base produced; the owner must be a WebDataGrid.
        /// </summary>
        protected override void GenerateAttributes(System.Collections.Hashtable/* of String, string */ attributes)
        {
            base.GenerateAttributes(attributes);

            WebDataGrid grid = this.ControlMain as WebDataGrid;

            attributes["class"] = grid.RunBot.StyleBot.GetStyleClassString( (int)GridStyleClass.Item, grid.ItemCssClass );

            
        }

        #endregion
        #region Indexers
        public GridRecord this[int index]
        {
            get
            {
                return GetItem( index ) as GridRecord;
            }
        }
        #endregion

        #region Overridable and overriden methods
        /// <summary>
        /// The grid decides the concrete record type. The new row gets this collection's
        /// ControlMain and is made owned by this collection, which its Tag property relies on.
        /// </summary>
        public override ControlDataRecord CreateRecord()
        {
            GridRecord result = Grid.CreateRecord() as GridRecord;
            result.ControlMain = this.ControlMain;
            ( (Infragistics.Web.UI.Framework.CollectionUIObject)result ).Owner = this;
            return result;
        }

        /// <summary>
        /// The object type name is ignored; every object this collection creates is a record from
        /// CreateRecord.
        /// </summary>
        protected internal override ICollectionObject CreateCollectionObject(string objectType)
        {
            return CreateRecord();
        }
        #endregion

		#region Private Properties
		protected WebDataGrid Grid
		{
			get
			{
                return ControlMain as WebDataGrid;
			}
		}
		#endregion

        #region Public Methods
		#region FromKey
		/// <summary>
		/// Scans every row in order and returns the first whose data key has the same length and
		/// whose values all compare equal; a null key gives null. Example: a stored key {5, "A"}
		/// against {5, "B"} stops at the second value, so that row is skipped.
		/// </summary>
		public GridRecord FromKey(object[] dataKey)
		{
			if (dataKey == null)
				return null;
            for (int i = 0; i < base.Count; i++)
			{
                GridRecord gr = this[i];
                if (gr != null)
                {
                    object[] DataKeyValues = gr.DataKey;
                    if (DataKeyValues != null && DataKeyValues.Length == dataKey.Length)
                    {
                        int k = 0;
                        for (; k < DataKeyValues.Length; k++)
                        {
                            try
                            {
                                // When a stored key value is a date, both values are turned into
                                // the grid's client date strings and those strings are compared,
                                // so the given value must also be a DateTime. If it is not, the
                                // cast throws InvalidCastException and the whole search returns
                                // null instead of moving on to the next row.
                                if ((DataKeyValues[k] != null && (DataKeyValues[k] is System.DateTime || DataKeyValues[k] is System.Nullable<System.DateTime>)))
                                {
                                    if ((Infragistics.Web.UI.Framework.Data.DataBot.Compare(Grid.ConvertServerDateToClientString((System.DateTime)DataKeyValues[k]),
                                        Grid.ConvertServerDateToClientString((System.DateTime)dataKey[k]))) == 0)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }

                                if (Infragistics.Web.UI.Framework.Data.DataBot.Compare(DataKeyValues[k], dataKey[k]) != 0)
                                {
                                    break;
                                }

                            }
                            catch (System.InvalidCastException)
                            {
                                //parameters are passed from code and types might not be the same
                                return null;
                            }
                        }
                        // The loop index reaches the key length only when no value broke out, so
                        // every position matched.
                        if (k == DataKeyValues.Length)
                        {
                            return gr;
                        }
                    }
                }
			}
            return null;
		}
		#endregion

		#region FromIDPair
		/// <summary>
		/// A non-empty key takes priority. Without one, an index of -1 means no row, and any other
		/// index is used directly through the indexer.
		/// </summary>
		public GridRecord FromIDPair(IDPair idPair)
		{
			object[] KeyArray = idPair.Key;
			if (KeyArray != null && KeyArray.Length > 0)
				return FromKey(KeyArray);
			else
			{
				if (idPair.Index != -1)
					return this[idPair.Index];
				else
					return null;
			}
		}
		#endregion

		#region GetCellFromIDPair
		/// <summary>
		/// The row comes from the record ID pair and the column from the grid's Fields via the
		/// field ID pair. The cell is the row item at the field's index, or null if either lookup
		/// fails.
		/// </summary>
		public GridRecordItem GetCellFromIDPair(ItemIDPair idPair)
		{
            if (idPair == null)
                return null;

			GridRecord row = FromIDPair(idPair.RecordIDPair);
			ControlDataField field = Grid.Fields.FromIDPair(idPair.FieldIDPair);
			if (row != null && field != null)
				return row.Items[field.Index];
			else
				return null;
		}
		#endregion

		

		#endregion

        #region Protected Methods

        
        
		#region OnItemViewStateLoaded
		/// <summary>
		/// Rows restored from view state are rebound to their data at the same index right away,
		/// unless the grid is set to defer data loading.
		/// </summary>
		protected override void OnItemViewStateLoaded(int index, ICollectionObject item)
		{
			base.OnItemViewStateLoaded(index, item);
			GridRecord gr = item as GridRecord;

            if (gr != null && !((GridBot)Grid.RunBot).DeferDataLoading )
            {
                Grid.DataBot.BindRow(gr, index);
            }
		}
        
		#endregion

        #endregion

        #region Private Properties

        /// <summary>
        /// Lazily created table of row tags keyed by a row's key string; GridRecord.Tag reads and
        /// writes it.
        /// </summary>
        internal System.Collections.Hashtable Tags{get{
                if (_tags == null)
                {
                    _tags = new System.Collections.Hashtable();
                }
                return _tags;
            }
        }
        
        private System.Collections.Hashtable /*of object*/ _tags;
        #endregion

        /// <summary>
        /// Template cleanup only runs when the grid has a data source and some column has an item
        /// template; otherwise there are no cell templates to remove.
        /// </summary>
        protected virtual void ClearChildControls()
        {
            if (Grid != null && Grid.HasDataSource && Grid.Columns.HasItemTemplates)
            {
                //We should now clear the templates.
                for (int i = 0; i < InnerList.Count; i++)
                {
                    ClearTemplates((GridRecord)InnerList[i]);
                }

            }
        }

        /// <summary>
        /// Takes each templated cell's container out of the grid's TemplateContainerControl so it
        /// is no longer rendered there after the rows go away.
        /// </summary>
        protected void ClearTemplates(GridRecord row)
        {
            if (Grid == null)
                return;

            for (int i = 0; i < row.Items.Count; i++)
            {

                GridRecordItem item = row.Items[i];
                if (item != null && item.HasTemplate)
                {
                    Grid.TemplateContainerControl.Controls.Remove(item.TemplateContainer);
                }
            }
        }

        	#region Clear
		/// <summary>
		/// Clears the Items collection.
		/// </summary>
		public override void Clear()
		{
            // Templates are removed first, while the rows are still in the inner list to walk
            // through.
            ClearChildControls();
			base.Clear();
		}
		#endregion
    }
}
