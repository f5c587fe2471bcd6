using Infragistics.Web.UI.Framework;
using System.ComponentModel;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Represents column settings, that specify if a column will be fixed.
    /// </summary>
    public class ColumnFixingSetting : ColumnSetting
    {
        /// <summary>
        /// ViewState keys for the client-only flags; FixLocation uses slot 0 instead.
        /// </summary>
        private const string ENABLE = "P0";
        private const string SHOWFIXBUTTON = "P1";
        private const string FIXBUTTONALIGNMENT = "P2";

        /// <summary>
        /// Initializes a new instance of a column fixing setting.
        /// </summary>
        public ColumnFixingSetting(WebDataGrid grid)
            : base(grid)
        { }

        /// <summary>
        /// Initializes a new instance of a column fixing setting for the specified column.
        /// </summary>
        public ColumnFixingSetting(WebDataGrid grid, string columnKey)
            : base(grid)
        {
            ColumnKey = columnKey;
        }

        /// <summary>
        /// Initializes a new instance of a column fixing setting.
        /// </summary>
        public ColumnFixingSetting()
            : base()
        { }

        /// <summary>
        /// Gets or sets if the column can be fixed.
        /// </summary>
        [LocalizedDescription("LD_P_CFixS_Enabled")]
        [DefaultValue(true)]
        public bool EnableFixing
        {
            // Fixing is enabled unless turned off; a false value makes
            // FixedColumnInfoCollection.Add skip the column.
            get { return GetValue<bool>(ENABLE, true); }
            set
            {
                SetValue(ENABLE, value);
            }
        }

        /// <summary>
        /// Gets or sets the side the column is fixed to.
        /// </summary>
        [LocalizedDescription("LD_P_CFixS_FixLocation")]
        [DefaultValue(Infragistics.Web.UI.GridControls.FixLocation.Left)]
        public FixLocation FixLocation
        {
            // Stored in slot 0, the one property counted by PropCount; defaults to left.
            get { return (FixLocation)GetValue(0, (object)Infragistics.Web.UI.GridControls.FixLocation.Left); }
            set
            {
                SetValue(0, value);
            }
        }

        /// <summary>
        /// Gets or sets if the fix button is shown in the column header.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_P_CFixS_ShowFixButton")]
        public bool ShowFixButton
        {
            get { return GetValue<bool>(SHOWFIXBUTTON, true); }
            set
            {
                SetValue(SHOWFIXBUTTON, value);
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the fix button in the column header.
        /// </summary>
        [DefaultValue(HeaderButtonAlignment.Right)]
        [LocalizedDescription("LD_P_CFixS_ButtonAlignment")]
        public HeaderButtonAlignment FixButtonAlignment
        {
            get { return (HeaderButtonAlignment)GetValue(FIXBUTTONALIGNMENT, (object)HeaderButtonAlignment.Right); }
            set
            {
                SetValue(FIXBUTTONALIGNMENT, value);
            }
        }

        #region overrides

        #region PropCount
        /// <summary>
        /// Gets the PropCount, indicating the number of properties in this object
        /// </summary>
        protected override int PropCount
        {
            // Only FixLocation is counted; the other flags live under string keys.
            get { return 1; }
        }
        #endregion //PropCount

        #region SaveClientProperties
        /// <summary>
        /// Saves client properties.
        /// </summary>
        protected override void SaveClientProperties()
        {
            // These values go only to the client; the base call then writes the column key.
            WriteClientOnlyProperty("cfse", EnableFixing);
            WriteClientOnlyProperty("cfsba", FixButtonAlignment);
            WriteClientOnlyProperty("cfssfb", ShowFixButton);
            base.SaveClientProperties();
        }
        #endregion //SaveClientProperties

        #endregion //overrides
    }
}
