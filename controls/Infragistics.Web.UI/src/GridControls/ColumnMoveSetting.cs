using Infragistics.Web.UI.Framework;
using System.ComponentModel;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Represents column settings, that specify if a column can be moved.
    /// </summary>
    public class ColumnMoveSetting : ColumnSetting
    {
        /// <summary>
        /// ViewState key the EnableMove value is copied under on save and read back from on load.
        /// </summary>
        private string ENABLE_MOVE_PROP = "ms0";

        public ColumnMoveSetting(WebDataGrid grid)
            : base(grid)
        { }

        public ColumnMoveSetting()
            : base()
        { }

        /// <summary>
        /// Gets or sets if the user can move the column.
        /// </summary>
        [LocalizedDescription("LD_P_EnableMove")]
        [DefaultValue(true)]
        public bool EnableMove
        {
            // Moving is allowed unless the setting turns it off.
            get { return GetValue<bool>(0, true); }
            set
            {
                SetValue(0, value);
            }
        }

        #region overrides

        #region PropCount
        /// <summary>
        /// Gets the PropCount, indicating the number of properties in this object
        /// </summary>
        protected override int PropCount
        {
            get { return 1; }
        }
        #endregion //PropCount

        #region SaveViewState

        /// <summary>
        /// Saves the viewState of the ColumnMoveSetting
        /// </summary>
        /// <returns></returns>
        protected override object SaveViewState()
        {
            // Copied into ViewState before the base save so the value goes out with it.
            ViewState[ENABLE_MOVE_PROP] = EnableMove;
            return base.SaveViewState();
        }
        #endregion //SaveViewState
        
        #region LoadViewState
        /// <summary>
        /// Loads the viewState of the ColumnMoveSetting
        /// </summary>
        /// <returns></returns>
        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            // A missing entry leaves EnableMove at its current value, true by default.
            if (ViewState[ENABLE_MOVE_PROP] != null)
            {
                EnableMove = (bool)ViewState[ENABLE_MOVE_PROP];
            }
        }
        #endregion //LoadViewState
        #endregion //overrides
    }
}
