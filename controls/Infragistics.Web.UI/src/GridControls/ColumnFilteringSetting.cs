#region Using directives

using System.Text;
using System.Web.UI;
using System.ComponentModel;
using Infragistics.Shared;
using Infragistics.Web.UI.GridControls.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Security.Permissions;
using Infragistics.Web.UI.LayoutControls.ComponentModel;
using Infragistics.Web.UI.GridControls.GroupBy;

#endregion // Using directives

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Class that maps a column with its associated filter behavior.
    /// </summary>
    public class ColumnFilteringSetting : ColumnEditSetting
    {
        #region Member Variables

        private string _beforeFilterAppliedImageUrl;
        private string _beforeFilterAppliedAltText;
        private string _afterFilterAppliedImageUrl;

        #endregion Member Variables

        #region Constructor

        /// <summary>
        /// Creates an instance of ColumnFilterSetting.
        /// </summary>
        public ColumnFilteringSetting() { }

        /// <summary>
        /// Creates an instance of ColumnFilterSetting.
        /// </summary>
        /// <param name="grid"><see cref="WebDataGrid"> that is the owner of the ColumnFilterSetting</see> object.</param>
        public ColumnFilteringSetting(WebDataGrid grid)
            : base(grid)
        { }

        /// <summary>
        /// Creates an instance of ColumnFilterSetting.
        /// </summary>
        /// <param name="grid"><see cref="WebDataGrid"> that is the owner of the ColumnFilterSetting</see> object.</param>
        /// <param name="columnKey">The column key in the columnsetting is creted.</param>
        public ColumnFilteringSetting(WebDataGrid grid, string columnKey)
            : base(grid)
        {
            this.ColumnKey = columnKey;
        }

        #endregion Constructor

        #region Properties

        #region Public Properties

        #region Enabled

        /// <summary>
        /// Gets/Sets whether to enable the filtering for the given column
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_P_CFS_Enabled")]
        public bool Enabled
        {
            // Enabled is the inverse of ReadOnly and stores nothing of its own. The two properties
            // always hold opposite values.
            get { return !this.ReadOnly; }
            set
            {
                this.ReadOnly = !value;
            }
        }
        #endregion //Enabled

        #region ReadOnly [Override]
        /// <summary>
        /// Gets or sets the value indicating if the given item is the read-only state.
        /// </summary>
        /// <seealso cref="Infragistics.Web.UI.GridControls.ColumnSetting.ReadOnly"/>
        /// <remarks>Overridden. <seealso cref="Infragistics.Web.UI.GridControls.ColumnSetting.ReadOnly" path="PgLvl2/subSec[@id='P_ReadOnly']" />.</remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("LD_P_ReadOnly")]
        public override bool ReadOnly
        {
            get
            {
                return base.ReadOnly;
            }
            set
            {
                // This only delegates to the base. It is overridden so it can be hidden from the
                // designer and from serialization, with Enabled exposed instead.
                base.ReadOnly = value;
            }
        }
        #endregion //ReadOnly

        #region BeforeFilterAppliedImageUrl

        /// <summary>
        /// Gets/sets the Url of the image to be displayed next to the column header when the filter conditions are not applied.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("igg_Filter.gif")]
        [LocalizedDescription("LD_P_BeforeFilterAppliedImageUrl")]
        public string BeforeFilterAppliedImageUrl
        {
            get
            {
                // Length is never below zero, so only null brings back the default; an empty
                // string is kept as it is.
                if (this._beforeFilterAppliedImageUrl == null || this._beforeFilterAppliedImageUrl.Length < 0)
                    this._beforeFilterAppliedImageUrl = "igg_Filter.gif";
                return this._beforeFilterAppliedImageUrl;
            }
            set { this._beforeFilterAppliedImageUrl = value; }
        }
        #endregion //BeforeFilterAppliedImageUrl

        #region BeforeFilterAppliedAltText

        /// <summary>
        /// Gets/sets the tooltip of the image to be displayed next to the column header when the filter conditions are not applied.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("Filter Not Applied")]
        [LocalizedDescription("LD_P_BeforeFilterAppliedAltText")]
        public string BeforeFilterAppliedAltText
        {
            get
            {
                // Only null gets the localized tooltip; an empty string stays empty. The default
                // is cached in the field on first read.
                if (this._beforeFilterAppliedAltText == null || this._beforeFilterAppliedAltText.Length < 0)
                    this._beforeFilterAppliedAltText = SR.GetString("LD_P_FilterNotAppToolTip");
                return this._beforeFilterAppliedAltText;
            }
            set { this._beforeFilterAppliedAltText = value; }
        }
        #endregion //BeforeFilterAppliedAltText

        #region AfterFilterAppliedImageUrl

        /// <summary>
        /// Gets/sets the Url of the image to be displayed next to the column header when the filter conditions are applied.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("igg_FilterApplied.gif")]
        [LocalizedDescription("LD_P_AfterFilterAppliedImageUrl")]
        public string AfterFilterAppliedImageUrl
        {
            get
            {
                // Only null is replaced with the default image name; an empty string is returned
                // unchanged.
                if (this._afterFilterAppliedImageUrl == null || this._afterFilterAppliedImageUrl.Length < 0)
                    this._afterFilterAppliedImageUrl = "igg_FilterApplied.gif";
                return this._afterFilterAppliedImageUrl;
            }
            set { this._afterFilterAppliedImageUrl = value; }
        }
        #endregion //AfterFilterAppliedImageUrl

        #region DisabledCssClass

        /// <summary>
        /// Gets/sets the CSS class that renders the disabled css class for the filter font.
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_P_CFS_DisabledCssClass")]
        public string DisabledCssClass
        {
            get
            {
                // The key P0 is separate from ColumnFilter's P0 because each object has its own
                // property store.
                return (string)GetValue(FILTERSETTINGSDISABLEDCSSCLASS, "");
            }
            set
            {
                SetValue(FILTERSETTINGSDISABLEDCSSCLASS, value);
            }
        }
        #endregion//DisabledCssClass


        #endregion Public Properties

        #endregion Properties

        #region Methods

        #region Internal

        #region SaveClientProperties [Overrided]
        /// <summary>
        /// Builds the client serialization.
        /// </summary>
        protected override void SaveClientProperties()
        {
            // Enabled is always sent. The image values are sent only when the grid renders on the
            // client.
            this.WriteClientOnlyProperty("fse", this.Enabled);

            if (this.Grid != null && this.Grid.EnableClientRendering)
            {
                this.WriteClientOnlyProperty("aftImg", this.Grid.RunBot.StyleBot.ResolveImageUrl(this.AfterFilterAppliedImageUrl));
                this.WriteClientOnlyProperty("befImg", this.Grid.RunBot.StyleBot.ResolveImageUrl(this.BeforeFilterAppliedImageUrl));
                // The tooltip text is plain text and is written as it is, unlike the two image
                // URLs.
                this.WriteClientOnlyProperty("befAlt", this.BeforeFilterAppliedAltText);
            }
            base.SaveClientProperties();
        }
        #endregion //SaveClientProperties[

        #endregion //Internal

        #endregion Methods

        #region Constants
        private const string FILTERSETTINGSDISABLEDCSSCLASS = "P0";
        #endregion

    }
}
