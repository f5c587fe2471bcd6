using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Web.UI.GridControls
{
    #region Row Adding Event Args

    /// <summary>
    /// Provides information about a RowAdding event.
    /// </summary>
    public class RowAddingEventArgs : EditingEventArgs
    {
        private Hashtable _values;
        private Dictionary<string, object> _unboundVals;

        /// <summary>
        /// Constructor. Creates a new instance of the <see cref="RowAddingEventArgs"/>.
        /// </summary>
        /// <param name="values">Hashtable of values, using column keys of the row's cell values as the keys.</param>
        public RowAddingEventArgs( Hashtable values )
            : base(null)
        {
            // Without an unbound dictionary argument, an empty one is created, so UnboundValues is
            // never null for this form.
            this._values = values;

            this._unboundVals = new Dictionary<string, object>();
        }

        /// <summary>
        /// Constructor. Creates a new instance of the <see cref="RowAddingEventArgs"/>.
        /// </summary>
        /// <param name="values">Hashtable of values, using column keys of the row's cell values as the keys.</param>
        /// <param name="unboundValues">Collection of the unbound cell values keyed by the column key.</param>
        public RowAddingEventArgs(Hashtable values, Dictionary<string, object> unboundValues)
            : base(null)
        {
            // The caller's Hashtable and dictionary are kept by reference; edits a handler makes
            // to Values or UnboundValues are what the caller sees. Null is stored as given.
            this._values = values;
            this._unboundVals = unboundValues;
        }

        /// <summary>
        /// Gets the Hashtable of values for the row being added.
        /// </summary>
        public Hashtable Values
        {
            get
            {
                return this._values;
            }
        }

        /// <summary>
        /// Gets the collection of unbound values for the row being added. Note a value of DBNull.Value is used if the value
        /// for a column is null.
        /// </summary>
        public Dictionary<string, object> UnboundValues
        {
            get { return this._unboundVals; }
        }
    }

    #endregion //Row Adding Event Args
}
