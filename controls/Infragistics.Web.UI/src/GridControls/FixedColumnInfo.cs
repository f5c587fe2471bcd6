using Infragistics.Web.UI.Framework;
using System;
using Infragistics.Web.UI.LayoutControls;
namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Holds info about a fixed column (ColumnKey, FixLocation)
    /// </summary>
    public class FixedColumnInfo : ObjectBase
    {
        private WebDataGrid _grid;
        /// <summary>
        /// -1 means no side was given, so FixLocation falls back to the column setting, then the
        /// behavior default.
        /// </summary>
        private int _direction = -1;

        /// <summary>
        /// Initializes a new instance of a fixed columnn info
        /// </summary>
        /// <param name="columnKey"></param>
        /// <param name="direction"></param>
        public FixedColumnInfo(string columnKey, FixLocation direction)
        {
            // Slot 0 holds the column key; PropCount is 2 so slot 1 is also reserved.
            SetValue(0, columnKey);
            _direction = (int)direction;
        }
        /// <summary>
        /// Initializes a new instance of a fixed columnn info
        /// </summary>
        /// <param name="columnKey"></param>
        public FixedColumnInfo(string columnKey)
        {
            // Leaves the side unset, so it is resolved from the settings on each read.
            SetValue(0, columnKey);
        }

        #region Properties
        internal protected WebDataGrid Grid
        {
            get { return _grid; }
            set
            {
                _grid = value;
            }
        }
        #endregion //Properties

        #region Overrides

        #region PropCount
        /// <summary>
        /// Gets the PropCount, indicating the number of properties in this object
        /// </summary>
        protected override int PropCount
        {
            get { return 2; }
        }
        #endregion //PropCount

        #endregion //Overrides

        #region Public Properties

          /// <summary>
        /// Gets or sets the ColumnKey.
        /// </summary>
        public string ColumnKey
        {
            get { return GetValue<string>(0, ""); }
            set
            {
                SetValue(0, value);
            }
        }

        /// <summary>
        /// Gets or sets the FixLocation.
        /// </summary>
        public FixLocation FixLocation
        {
            get
            {
                // An explicit side always wins over the column setting and the behavior default.
                if (_direction != -1)
                {
                    return (FixLocation)_direction;
                }
                else
                {
                    if (this.Grid != null)
                    {
                        ColumnFixing f = this.Grid.Behaviors.ColumnFixing;
                        // A per-column setting overrides the behavior's FixLocation; keys are
                        // matched exactly, as in ColumnSettingCollection.Contains.
                        if (f.ColumnSettings.Contains(this.ColumnKey))
                            return f.ColumnSettings[this.ColumnKey].FixLocation;
                        else
                            return f.FixLocation;
                    }
                }

                // With no explicit side and no grid attached, the column counts as fixed to the
                // left.
                return Infragistics.Web.UI.GridControls.FixLocation.Left;
            }
            set
            {
                _direction = (int)value;
            }
        }
        
        /// <summary>
        /// Returns the GridField that corresponds to the ColumnKey
        /// </summary>
        public GridField Column
        {
            get 
            {
                // Returns null when no grid is attached or the key matches no field; callers that
                // set VisibleIndex need both.
                if (Grid != null && Grid.Fields != null)
                    return Grid.Fields.FromKey(ColumnKey) as GridField;


                return null;
            }
        }
        
        #endregion //Public Properties
    }
}
