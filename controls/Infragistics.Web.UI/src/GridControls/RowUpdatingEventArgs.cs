using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Web.UI.GridControls
{
    #region Row Updating Event Args

    /// <summary>
    /// Provides information about a RowUpdating event.
    /// </summary>
    public class RowUpdatingEventArgs : EditingEventArgs
    {
        private GridRecord _row;
        private Hashtable _values;
        private Hashtable _oldValues;
        private Dictionary<string, object> _unboundVals;
        private Dictionary<string, object> _oldUnboundVals;

        /// <summary>
        /// Constructor. Creates a new instance of the <see cref="RowUpdatingEventArgs"/>.
        /// </summary>
        /// <param name="row">Row instance being edited.</param>
        /// <param name="values">Hashtable of values, using column keys of the row's cell values as the keys.</param>
        /// <param name="oldValues">Hashtable of values, using column keys of the row's cell values as the keys.</param>
        public RowUpdatingEventArgs(GridRecord row, Hashtable values, Hashtable oldValues) : base(row.IDPair)
        {
            // row must not be null, because the base constructor call reads row.IDPair before this
            // body runs.
            this._row = row;
            this._values = values;
            this._oldValues = oldValues;

            // The short form supplies empty unbound dictionaries, so UnboundValues and
            // OldUnboundValues are never null here.
            this._unboundVals = new Dictionary<string, object>();
            this._oldUnboundVals = new Dictionary<string, object>();
        }

        /// <summary>
        /// Constructor. Creates a new instance of the <see cref="RowUpdatingEventArgs"/>.
        /// </summary>
        /// <param name="row">Row instance being edited.</param>
        /// <param name="values">Hashtable of values, using column keys of the row's cell values as the keys.</param>
        /// <param name="oldValues">Hashtable of values, using column keys of the row's cell values as the keys.</param>
        /// <param name="unboundValues">Collection of the updated values for the unbound columns.</param>
        /// <param name="oldUnboundValues">Collection of the old values for the unbound columns.</param>
        public RowUpdatingEventArgs(GridRecord row, Hashtable values, Hashtable oldValues, Dictionary<string, object> unboundValues, Dictionary<string, object> oldUnboundValues)
            : base(row.IDPair)
        {
            this._row = row;
            this._values = values;
            this._oldValues = oldValues;

            // The long form stores the caller's dictionaries as given, and they may be null.
            // Handler changes to them are visible to the caller, since the same instances are
            // kept.
            this._unboundVals = unboundValues;
            this._oldUnboundVals = oldUnboundValues;
        }

        /// <summary>
        /// Returns the instance of the row being edited.
        /// </summary>
        public GridRecord Row
        {
            get { return this._row; }
        }

        /// <summary>
        /// Gets the Hashtable of values for the row being updated.
        /// </summary>
        public Hashtable Values
        {
            get
            {
                return this._values;
            }
        }


        /// <summary>
        /// Gets the Hashtable of old values for the row being updated.
        /// </summary>
        public Hashtable OldValues
        {
            get
            {
                return this._oldValues;
            }
        }

        /// <summary>
        /// Gets the collection of unbound values for the row being updated. Note a value of DBNull.Value is used if the value
        /// for a column is null.
        /// </summary>
        public Dictionary<string, object> UnboundValues
        {
            get { return this._unboundVals; }
        }

        /// <summary>
        /// Gets the collection of old unbound values for the row being updated. Note a value of DBNull.Value is used if the value
        /// for a column is null.
        /// </summary>
        public Dictionary<string, object> OldUnboundValues
        {
            get { return this._oldUnboundVals; }
        }
    }

    #endregion //Row Updating Event Args
}
