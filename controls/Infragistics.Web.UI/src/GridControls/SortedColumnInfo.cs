using System;



using Infragistics.Web.UI.Framework;


namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Represents an instance of sorted column that bypass ColumnSorting and SortChanging events
    /// </summary>
    public class SortedColumnInfo
    {
        #region Data Members

        private SortDirection _sortDirection;
        private FieldCollection _fields;
        private IDPair _columnID;
        #endregion //Data Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SortedColumnInfo class with specified collection of <see cref="GridField"/>.
        /// </summary>
        /// <param name="fieldCollection">Collection of <see cref="GridField"/>.</param>
        /// <param name="columnID">An identifier of the column.</param>
        /// <param name="direction">Specifies the sorting direction for column specified in this instance</param>
        public SortedColumnInfo(FieldCollection fieldCollection, IDPair columnID, SortDirection direction)
        {
            // The field collection is held so Column can be resolved later from the ID.
            _fields = fieldCollection;
            _columnID = columnID;
            _sortDirection = direction;
        }
        #endregion //Constructor

        #region Properties

        /// <summary>
        /// Gets and sets sorting direction for column specified in this instance
        /// </summary>

        public SortDirection SortDirection
        {
            get { return _sortDirection; }
            set { _sortDirection = value; }
        }

		/// <summary>
		/// Gets and sets an idenitifier of the column.
		/// </summary>
        public IDPair ColumnID
        {
            get { return _columnID; }
            set { _columnID = value; }
        }

        /// <summary>
        /// Gets a key of the column.
        /// </summary>
        public string ColumnKey
        {
            // Only the first element of the ID pair's key is read; a key that is not a string
            // yields null, and a missing ID yields an empty string.
            get { return (_columnID != null) ? _columnID.Key[0] as string : string.Empty; }
        }

        /// <summary>
        /// Gets an index of the column.
        /// </summary>
        public int ColumnIndex
        {
            // Returns -1 when no ID is set, which is also the index stored for infos created from
            // a key alone.
            get { return (_columnID != null) ? _columnID.Index : -1; }
        }

		/// <summary>
		/// Gets a <see cref="GridField"/> based on current <see cref="ColumnID"/>.
		/// </summary>
        public GridField Column
        {
            // Resolved through the field collection on every read, so it returns null when the
            // collection or ID is missing or the ID matches no field.
            get { return (_fields != null && _columnID != null) ? _fields.FromIDPair(_columnID) as GridField : null; }
        }

        #endregion //Properties
    }
}
