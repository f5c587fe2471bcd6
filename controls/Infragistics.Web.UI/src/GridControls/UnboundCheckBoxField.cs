/*
 * A grid column of nullable boolean cells drawn as checkboxes, with an optional header checkbox
 * that sums up the column. It counts checked cells and partial (null) cells against a total row
 * count. Setting CheckedCount or PartialCount recomputes the header's checked flag and its
 * displayed state, and AdjustCheckedCountsFromRow turns one cell's change into those count
 * updates. Most setters also copy their value to the field with the same Key in Grid.Fields when
 * this instance is one of Grid.Columns, and some also copy it to the UnboundCheckboxDataField of
 * that Key in Grid.UnboundFields. SaveClientProperties sends image URLs, alt texts and header data
 * to the client, and view state carries the checkbox plus both counts.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.LayoutControls;
using System.Web;
using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Persistence;

namespace Infragistics.Web.UI.GridControls
{
    /// <seealso cref="WebDataGrid.UnboundFields"/>
    public class UnboundCheckBoxField : UnboundField, ICheckBoxField
    {
        #region Member Variables
        /// <summary>
        /// Named keys into the base property store. The header state, the checked flag and the two
        /// counts use the numeric slots 3 to 6 instead.
        /// </summary>
        const string CHECKED_CELLTOOLTIP_PROP   = "UC0";        // CELLTOOLTIP PROPERTIES AS NAMED ARE IDENTICAL IN WEBKIDGRIDCHECKBOXFIELD - DO NOT CHANGE
        const string UNCHECKED_CELLTOOLTIP_PROP = "UC1";
        const string PARTCHECKED_CELLTOOLTIP_PROP = "UC2";
        const string TEXT_PROP = "UC3";

        const string CHECK_BOX_MODE_PROP = "UC4"; // HEADER CHECKBOX PROPERTIES AS NAMED ARE IDENTICAL IN WEBKIDGRIDCHECKBOXFIELD - DO NOT CHANGE
        const string TOTAL_ROWS_PROP = "UC5";
        const string WAS_TRUE_PROP = "UC6";

        /// <summary>
        /// Created on first read of CheckBox through InitializeCheckbox, and built again by
        /// CopyPropertiesTo before it is shared with the target field.
        /// </summary>
        GridCheckBox _checkbox;


        #endregion
        #region Constructors
        public UnboundCheckBoxField()
        {
        }

        public UnboundCheckBoxField(bool trackViewState)
            :
            base(trackViewState)
        {
        }
        #endregion

        #region Properties
        [PersistenceMode (PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        LocalizedDescription("LD_CBF_CheckBox"),
        LocalizedCategory("LC_Appearance"),
        TypeConverter(typeof(ExpandableObjectConverter))]
        public GridCheckBox CheckBox
        {
            get
            {
                if (_checkbox == null)
                {
                    InitializeCheckbox();
                }
                return _checkbox;
            }
        }


        /// <summary>
        /// Builds a new GridCheckBox on every call. Without a grid it wraps a new RunBot made from
        /// the null Grid, and otherwise it uses the grid's RunBot. From a previous checkbox only
        /// the three image URLs are carried over.
        /// </summary>
        private void InitializeCheckbox()
        {
            if (this.Grid == null)
            {
                var selfChk = new GridCheckBox(new RunBot(this.Grid));

                if (_checkbox != null)
                {
                    selfChk.CheckedImageUrl = _checkbox.CheckedImageUrl;
                    selfChk.UncheckedImageUrl = _checkbox.UncheckedImageUrl;
                    selfChk.PartialImageUrl = _checkbox.PartialImageUrl;
                }

                _checkbox = selfChk;
            }
            else
            {
                GridCheckBox fromGridChk = new GridCheckBox(this.Grid.RunBot);

                if (_checkbox != null)
                {
                    fromGridChk.CheckedImageUrl = _checkbox.CheckedImageUrl;
                    fromGridChk.UncheckedImageUrl = _checkbox.UncheckedImageUrl;
                    fromGridChk.PartialImageUrl = _checkbox.PartialImageUrl;
                }

                _checkbox = fromGridChk;
            }
        }

        /// <summary>
        /// Specifies the mode for the checkbox rendered in the header of this column.
        /// </summary>
        [LocalizedDescription("LD_WDG_CBF_HeaderCheckBoxMode"),
        LocalizedCategory("LC_Appearance"),
        DefaultValue(CheckBoxMode.BiState)]
        public CheckBoxMode HeaderCheckBoxMode
        {
            get
            {
                // Reads BiState until a mode is stored.
                return (CheckBoxMode)GetValue(CHECK_BOX_MODE_PROP, CheckBoxMode.BiState);
            }
            set
            {
                SetValue(CHECK_BOX_MODE_PROP, value);
                // This is the mirroring pattern used throughout the class. It runs only when a
                // grid exists, this instance is in Grid.Columns and Grid.Fields is not empty. The
                // value then goes to the Fields entry found by Key, if that entry is an
                // UnboundCheckBoxField.
                if (Grid != null && Grid.Columns.Contains(this) && Grid.Fields.Count > 0)
                {
                    UnboundCheckBoxField forInstance = Grid.Fields.FromKey(Key) as UnboundCheckBoxField;
                    if (forInstance != null)
                    {
                        forInstance.HeaderCheckBoxMode = value;
                    }
                }
                //need to also set the underlying databinder
                UnboundCheckboxDataField field = Grid != null ? Grid.UnboundFields.Find(Key, false) as UnboundCheckboxDataField : null;
                if (field != null)
                {
                    field.HeaderCheckBoxMode = value;
                }
            }
        }

        [
        LocalizedDescription("LD_WDG_CBF_ToolTipChecked"),
        LocalizedDefaultValue("LDV_WDG_CBF_ToolTipChecked"),
        LocalizedCategory("LC_Appearance")]
        public string ToolTipChecked
        {
            get
            {
                // Falls back to a localized resource string until a tooltip is stored.
                // ToolTipPartial and ToolTipUnchecked work the same way.
                return GetValue(CHECKED_CELLTOOLTIP_PROP, SR.GetString("LDV_WDG_CBF_ToolTipChecked"));
            }
            set
            {
                SetValue(CHECKED_CELLTOOLTIP_PROP, value);

                if (Grid != null && Grid.Columns.Contains(this) && Grid.Fields.Count > 0)
                {
                    UnboundCheckBoxField forInstance = Grid.Fields.FromKey(Key) as UnboundCheckBoxField;
                    if (forInstance != null)
                    {
                        forInstance.ToolTipChecked = value;
                    }
                }
            }
        }

        [
        LocalizedDefaultValue("LDV_WDG_CBF_ToolTipPartial"),
        LocalizedCategory("LC_Appearance"),
        LocalizedDescription("LD_WDG_CBF_ToolTipPartial")]
        public string ToolTipPartial
        {
            get
            {
                return GetValue(PARTCHECKED_CELLTOOLTIP_PROP, SR.GetString("LDV_WDG_CBF_ToolTipPartial"));
            }
            set
            {
                SetValue(PARTCHECKED_CELLTOOLTIP_PROP, value);

                if (Grid != null && Grid.Columns.Contains(this) && Grid.Fields.Count > 0)
                {
                    UnboundCheckBoxField forInstance = Grid.Fields.FromKey(Key) as UnboundCheckBoxField;
                    if (forInstance != null)
                    {
                        forInstance.ToolTipPartial = value;
                    }
                }
            }
        }

        [
        LocalizedCategory("LC_Appearance"),
        LocalizedDefaultValue("LDV_WDG_CBF_ToolTipUnchecked"),
        LocalizedDescription("LD_WDG_CBF_ToolTipUnchecked")]
        public string ToolTipUnchecked
        {
            get
            {
                return GetValue(UNCHECKED_CELLTOOLTIP_PROP,  SR.GetString("LDV_WDG_CBF_ToolTipUnchecked") );
            }
            set
            {
                SetValue(UNCHECKED_CELLTOOLTIP_PROP, value);

                if ( Grid != null && Grid.Columns.Contains(this) && Grid.Fields.Count > 0 )
                {
                    UnboundCheckBoxField field = Grid.Fields.FromKey(Key) as UnboundCheckBoxField;
                    if (field != null)
                    {
                        field.ToolTipUnchecked = value;
                    }
                }
            }
        }            

        [
        LocalizedCategory("LC_Appearance"),
        DefaultValue(""),
        LocalizedDescription("LD_WDG_CBF_Text")]        
        public string CellText
        {
		    get 
		    {
                return GetValue(TEXT_PROP, string.Empty);
		    }
		    set 
		    {
                SetValue(TEXT_PROP, value, string.Empty);
                
                if ( this.Grid != null && this.Grid.Columns.Contains(this) && this.Grid.Fields.Count > 0 )
                {
                    UnboundCheckBoxField field = this.Grid.Fields.FromKey(Key) as UnboundCheckBoxField;
                    if (field != null)
                    {
                        field.CellText = value;
                    }
                }
		    }
        }

        [Browsable(false)]
        public CheckBoxState HeaderCheckBoxState
        {
            get
            {
                // Slot 3 reads Unchecked by default. The setter is internal, so outside code
                // changes the header state only through HeaderChecked or the counts.
                return (CheckBoxState)GetValue(3, CheckBoxState.Unchecked);
            }
            internal set
            {
                SetValue(3, value);
                
                if (this.Grid != null && Grid.Columns.Contains(this) && Grid.Fields.Count > 0)
                {
                    UnboundCheckBoxField forInstance = Grid.Fields.FromKey(Key) as UnboundCheckBoxField;
                    if (forInstance != null)
                    {
                        forInstance.HeaderCheckBoxState = value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns whether all the cells rendered in this column are checked
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Returns true if all the cells are checked in this column; otherwise, returns false.
        /// </para>
        /// </remarks>
        /// <seealso cref="HeaderCheckBoxMode"/>
        [PersistenceIgnore]
        public bool HeaderChecked
        {
            // Only True counts as checked. Both False and NotSet (the mixed or unset case) read as
            // false.
            get
            {
                return this.HeaderCheckedInternal == DefaultableBoolean.True;
            }
            set
            {
                // The order matters. For example, with TotalRows 10 and a previous PartialCount of
                // 3, setting false makes CheckedCount 0, and the recompute then sees 3 partial
                // cells and sets NotSet. The following PartialCount = 0 sees both counts at zero
                // and restores False and Unchecked. Setting true with TotalRows 10 makes
                // CheckedCount 10, which equals the total and gives True and Checked.
                this.HeaderCheckedInternal = value ? DefaultableBoolean.True : DefaultableBoolean.False;
                this.HeaderCheckBoxState = value ? CheckBoxState.Checked : CheckBoxState.Unchecked;
                this.CheckedCount = value ? TotalRows : 0;
                this.PartialCount = 0;
                this.WasSetTrue = value;
            }
        }

        /// <summary>
        /// Slot 4 is a three-valued flag that defaults to NotSet. The counts set it to NotSet while
        /// the column is mixed.
        /// </summary>
        internal DefaultableBoolean HeaderCheckedInternal
        {
            get
            {
                return this.GetValue(4, DefaultableBoolean.NotSet);
            }
            set
            {
                SetValue(4, value);
                                
                if ( this.Grid != null && Grid.Columns.Contains(this) && Grid.Fields.Count > 0 )
				{
                    UnboundCheckBoxField forInstance = Grid.Fields.FromKey(Key) as UnboundCheckBoxField;
                    if (forInstance != null)
                    {
                        forInstance.HeaderCheckedInternal = value;
                    }
                }
                
                // Pushed to the data field's HeaderChecked as the three-valued flag.
                UnboundCheckboxDataField field = Grid != null ? Grid.UnboundFields.Find(Key, false) as UnboundCheckboxDataField : null;
                if (field != null)
                {
                    field.HeaderChecked = value;
                }
            }
        }

        /// <summary>
        /// Slot 5, default 0. The setter recomputes the header from the stored count. With
        /// TotalRows 5: a count of 5 gives True and Checked. A count of 2 with no partial cells
        /// gives NotSet, shown as Partial in TriState mode and as Unchecked otherwise. A count of 0
        /// with no partial cells gives False and Unchecked. A count above TotalRows leaves the
        /// header untouched.
        /// </summary>
        internal int CheckedCount
        {
            get
            {
                return this.GetValue(5, 0);
            }
            set
            {
                SetValue(5, value);
                
                // When TotalRows is still -1 (never set), a count of 0 is above it, so no branch
                // runs.
                if (CheckedCount == TotalRows) 
                {
                    HeaderCheckedInternal = DefaultableBoolean.True;
                    HeaderCheckBoxState = CheckBoxState.Checked;
                } 
                else if (CheckedCount <= TotalRows) 
                {
                    if (CheckedCount + PartialCount == 0) 
                    {
                        HeaderCheckedInternal = DefaultableBoolean.False;
                        HeaderCheckBoxState = CheckBoxState.Unchecked;
                    }
                    else 
                    {
                        HeaderCheckedInternal = DefaultableBoolean.NotSet;
                        if (HeaderCheckBoxMode == CheckBoxMode.TriState)
                        {
                            HeaderCheckBoxState = CheckBoxState.Partial;
                        }
                        else 
                        {
                            HeaderCheckBoxState = CheckBoxState.Unchecked;
                        }
                    }
                }   
                
                if ( this.Grid != null && Grid.Columns.Contains(this) && Grid.Fields.Count > 0 )
				{
                    UnboundCheckBoxField forInstance = Grid.Fields.FromKey(Key) as UnboundCheckBoxField;
                    if (forInstance != null)
                    {
                        forInstance.CheckedCount = value;
                    }
                }
            }
        }

        /// <summary>
        /// Slot 6, default 0. Any non-zero count makes the flag NotSet, and the state becomes
        /// Partial only in TriState mode, so BiState keeps its previous state. A count of zero
        /// changes the header only when CheckedCount is also zero.
        /// </summary>
        internal int PartialCount
        {
            get
            {
                return this.GetValue(6, 0);
            }
            set
            {
                SetValue(6, value);

                if (PartialCount != 0) 
                {
                    if (HeaderCheckBoxMode == CheckBoxMode.TriState)
                    {
                        HeaderCheckBoxState = CheckBoxState.Partial;
                    }
                    HeaderCheckedInternal = DefaultableBoolean.NotSet;
                }
                else if (PartialCount == 0 && CheckedCount == 0) 
                {
                    HeaderCheckBoxState = CheckBoxState.Unchecked;
                    HeaderCheckedInternal = DefaultableBoolean.False;
                }

                if ( this.Grid != null && Grid.Columns.Contains(this) && Grid.Fields.Count > 0 )
                {
                    UnboundCheckBoxField forInstance = Grid.Fields.FromKey(Key) as UnboundCheckBoxField;
                    if (forInstance != null)
                    {
                        forInstance.PartialCount = value;
                    }
                }   
            }
        }

        /// <summary>
        /// Reads -1 until a total is stored. When the header is checked and the mode is not
        /// BiState, the setter writes the counts straight into slots 5 and 6 as all checked. Doing
        /// so skips the count setters' recompute and mirroring, but the new total is still
        /// mirrored.
        /// </summary>
        internal int TotalRows
        {
            get
            {
                return GetValue(TOTAL_ROWS_PROP, -1);
            }
            set
            {
                SetValue(TOTAL_ROWS_PROP, value);
                
                if (HeaderChecked && HeaderCheckBoxMode != CheckBoxMode.BiState)
                {
                    // For example, with the header checked in TriState mode and a new total of 12,
                    // CheckedCount becomes 12 and PartialCount becomes 0.
                    SetValue(5, value);
                    SetValue(6, 0);
                }

                if (this.Grid != null && Grid.Columns.Contains(this) && Grid.Fields.Count > 0)
				{
                    UnboundCheckBoxField forInstance = Grid.Fields.FromKey(Key) as UnboundCheckBoxField;
                    if (forInstance != null)
                    {
                        forInstance.TotalRows = value;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the store directly, so the TotalRows setter's count sync does not run. The
        /// mirrored field then gets the same one-step change. A total of -1 drops to -2 here.
        /// </summary>
        internal void DecrementTotalRows()
        {
            SetValue(TOTAL_ROWS_PROP, TotalRows - 1);       
         
            if (Grid != null && Grid.Columns.Contains(this) && Grid.Fields.Count > 0)
            {
                UnboundCheckBoxField forInstance = Grid.Fields.FromKey(Key) as UnboundCheckBoxField;
                if (forInstance != null)
                {
                    forInstance.DecrementTotalRows();
                }
            }
        }

        internal void IncrementTotalRows()
        {
            // Adds one to the stored total, so an unset total of -1 becomes 0. The mirrored field
            // then gets the same one-step change.
            SetValue(TOTAL_ROWS_PROP, TotalRows + 1);
            
            if ( this.Grid != null && Grid.Columns.Contains(this) && Grid.Fields.Count > 0 )
            {
                UnboundCheckBoxField forInstance = Grid.Fields.FromKey(Key) as UnboundCheckBoxField;
                if (forInstance != null)
                {
                    forInstance.IncrementTotalRows();
                }

            }
        }

        /// <summary>
        /// A null value means a partial cell. The changes are: null to true gives partial -1 and
        /// checked +1; false to true gives checked +1; true to false gives checked -1; true to null
        /// gives checked -1 and partial +1; false to null gives partial +1; null to false gives
        /// partial -1; an unchanged value does nothing. Each step goes through a setter, so the
        /// header is recomputed after every step. With TotalRows 3, checked 2 and partial 1, a null
        /// cell turning true gives partial 0 and then checked 3, and the header becomes True and
        /// Checked.
        /// </summary>
        internal void AdjustCheckedCountsFromRow(bool? oldValue, bool? newValue) 
        {
            if (newValue.HasValue && newValue.Value == true) 
            {
                if (oldValue.HasValue == false || oldValue.Value == false) 
                {
                    if (oldValue.HasValue == false) 
                    {
                        PartialCount--;
                    }
                    CheckedCount++;
                }
            } 
            else if (oldValue.HasValue && oldValue.Value == true) 
            {
                if (newValue.HasValue == false || newValue.Value == false) 
                {
                    CheckedCount--;
                    if (newValue.HasValue == false) 
                    {
                        PartialCount++;
                    }
                }
            }
            else if (oldValue.HasValue && oldValue.Value == false && newValue.HasValue == false) 
            {
                // This test always holds, because the enclosing condition already requires
                // newValue to be null.
                if (newValue.HasValue == false) 
                {
                    PartialCount++;
                }
            }
            else if (oldValue.HasValue == false && newValue.HasValue && newValue.Value == false) 
            {
                PartialCount--;
            }
        }



        /// <summary>
        /// Stored under its named key with a default of false. HeaderChecked sets it, and like the
        /// other header values it goes both to the Fields entry and to the data field of the same
        /// Key.
        /// </summary>
        internal bool WasSetTrue
        {
            get
            {
                return GetValue(WAS_TRUE_PROP, false);
            }
            set
            {
                SetValue(WAS_TRUE_PROP, value);
                
                if ( this.Grid != null && Grid.Columns.Contains(this) && Grid.Fields.Count > 0 )
				{
                    UnboundCheckBoxField forInstance = Grid.Fields.FromKey(Key) as UnboundCheckBoxField;
                    if (forInstance != null)
                    {
                        forInstance.WasSetTrue = value;
                    }
                }
                
                UnboundCheckboxDataField field = Grid != null ? Grid.UnboundFields.Find(Key, false) as UnboundCheckboxDataField : null;
                if (field != null)
                {
                    field.WasSetTrue = value;
                }
            }
        }
        #endregion Properties

        #region Overrides

        #region Overriden Style Handling Properties

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override string DataFormatString
        {
            get
            {
				// Always empty, so UnboundField.FormatValue never applies a format string to this
				// column.
				return "";
            }
        }

   

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), PersistenceIgnore]
        public override string DataType
        {
            get
            {
                // Reports the full name of Nullable<bool> when there is no grid or outside design
                // mode. In design mode it is empty, and Type then falls back to Nullable<bool>
                // directly.
                if (Grid == null || !Grid.IsDesignMode)
                {
                    return typeof(Nullable<bool>).FullName;
                }
                return string.Empty;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override bool EnableMultiline
        {
            get {
                return base.EnableMultiline;
            }
            set {
                base.EnableMultiline = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override bool HtmlEncode
        {
            get
            {
                // Always true, so the text built by UnboundField.FormatValue is always
                // HTML-encoded.
                return true;
            }
        }

        #endregion

        protected override int PropCount
        {
            get
            {
                return 7;
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// A null value is shown as a partial check. A boxed bool gives Checked or Unchecked, and
        /// any other runtime type throws an ArgumentException that names the type.
        /// </summary>
        public CheckBoxState CalculateState(object value)
        {
            if (value == null) 
            {
                return CheckBoxState.Partial;
            }

            if (value.GetType() != typeof(System.Nullable<bool>) && value.GetType() != typeof(System.Boolean))
            {
                throw new ArgumentException(string.Format(SR.GetString("WDG_UnboundCheckboxBoolException"), value.GetType()));
            }

            return ((bool) value) ? CheckBoxState.Checked : CheckBoxState.Unchecked;
        }

		/// <param name="state">A<see cref="CheckBoxState"/>specifying the state</param>
		/// <returns>A <see cref="System.String"/>specifying the url of the checkbox transparent gif.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CalculateImageUrl(CheckBoxState state)
        {
            // Reading CheckBox creates the checkbox on first use, so this never works on a null
            // checkbox.
            return CheckBox.GetRenderImageUrl(state);
        }

		/// <param name="state">A<see cref="CheckBoxState"/>specifying the state</param>
		/// <returns>A <see cref="System.String"/>specifying the alt string of the checkbox transparent gif.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CalculateImageAlt(CheckBoxState state)
        {
            // A state outside these three gets an empty alt text.
            switch (state)
            {
                case CheckBoxState.Checked:
                    return ToolTipChecked;
                case CheckBoxState.Unchecked:
                    return ToolTipUnchecked;
                case CheckBoxState.Partial:
                    return ToolTipPartial;
                default:
                    return "";
            }
        }
              
        /// <summary>
        /// Tooltips and cell text are copied. The checkbox is rebuilt here, keeping its image URLs,
        /// and the target then shares the same instance instead of a copy of it.
        /// </summary>
        public override void CopyPropertiesTo(ControlDataField controlDataField)
        {            
            base.CopyPropertiesTo(controlDataField);

            var chkField = controlDataField as UnboundCheckBoxField;
            if ( chkField != null )
            {                
                chkField.ToolTipChecked = ToolTipChecked;
                chkField.ToolTipUnchecked = ToolTipUnchecked;
                chkField.ToolTipPartial = ToolTipPartial;
                chkField.CellText = CellText;
                InitializeCheckbox();
                chkField._checkbox = _checkbox;

                // All values are read before any target setter runs, because those setters
                // recompute header state and mirror into other fields by key.
                var cc = this.CheckedCount;
                var pc = this.PartialCount;
                var wst = this.WasSetTrue;
                var tr = this.TotalRows;
                var hci = this.HeaderCheckedInternal;
                var hcs = this.HeaderCheckBoxState;
                var mode = this.HeaderCheckBoxMode;

                // TotalRows goes first so that the count setters compare against the right total.
                // HeaderCheckedInternal, HeaderCheckBoxState and WasSetTrue come last, so their
                // copied values win over whatever the count recompute produced.
                chkField.TotalRows = tr;
                chkField.CheckedCount = cc;
                chkField.PartialCount = pc;
                chkField.HeaderCheckBoxMode = mode;
                chkField.HeaderCheckedInternal = hci;
                chkField.HeaderCheckBoxState = hcs;
                chkField.WasSetTrue = wst;
            }
        }

        /// <summary>
        /// This is called to write the properties which are only on the client, but not on the server.
        /// </summary>
        protected override void SaveClientProperties()
        {
           
            base.SaveClientProperties();
        
            // Marks the column as a checkbox column on the client.
            this.WriteClientOnlyProperty("chk", "1");        

			//cell image urls
            this.WriteClientOnlyProperty("chkcu", CalculateImageUrl(CheckBoxState.Checked));        
            this.WriteClientOnlyProperty("chkuu", CalculateImageUrl(CheckBoxState.Unchecked));
            this.WriteClientOnlyProperty("chkpu", CalculateImageUrl(CheckBoxState.Partial));

			//cell image alt/titles
			this.WriteClientOnlyProperty("chkca", CalculateImageAlt(CheckBoxState.Checked));        
			this.WriteClientOnlyProperty("chkua", CalculateImageAlt(CheckBoxState.Unchecked));        
			this.WriteClientOnlyProperty("chkpa", CalculateImageAlt(CheckBoxState.Partial));        

			//storage states for true/false on client - used for setting checkboxes programmatically - serialized JSON
			this.WriteClientOnlyProperty("chkdt", BaseGrid.JavaScriptSerializer.Serialize(true));
			this.WriteClientOnlyProperty("chkdf", BaseGrid.JavaScriptSerializer.Serialize(false));

			//header checkbox stuff
            this.WriteClientOnlyProperty("tr", this.TotalRows);
			this.WriteClientOnlyProperty("tri", this.HeaderCheckBoxMode == CheckBoxMode.TriState);
        }
        
		/// <summary>
		/// A four-item list: base state, the checkbox's own state, CheckedCount and PartialCount.
		/// Reading CheckBox here creates the checkbox if it does not exist yet. LoadViewState reads
		/// the items back by these positions.
		/// </summary>
		protected override object SaveViewState()
        {
            return new System.Collections.ArrayList
            {
                base.SaveViewState(),
                ((IStateManager)CheckBox).SaveViewState(),
                CheckedCount,
                PartialCount
            };
        }
        
        protected override void LoadViewState(object savedState)
        {
            System.Collections.ArrayList list = (System.Collections.ArrayList)savedState;
            base.LoadViewState(list[0]);
            // The counts are restored through their setters, checked before partial, so the header
            // state is recomputed from them as each one loads.
            if (list[1] != null)
                ((IStateManager)CheckBox).LoadViewState(list[1]);
            if (list[2] != null)
                CheckedCount = (int)list[2];
            if (list[3] != null)
                PartialCount = (int)list[3];
        }

        /// <summary>
        /// Starts tracking only when the checkbox already exists. A checkbox created later through
        /// CheckBox is not tracked by this call.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();
            if (_checkbox != null)
            {
                ((IStateManager)_checkbox).TrackViewState();
            }
        }

        protected override void OnPropertyChange(string id, object value)
        {
            // Changes to TotalRows never reach the base property-change handling. Every other key
            // goes on to the base class.
            if (id == TOTAL_ROWS_PROP)
            {
                return;
            }
            base.OnPropertyChange(id, value);
        }

        public override Type Type
        {
            get
            {
                // DataType is empty only in design mode, and then the type is still
                // Nullable<bool>. Otherwise the base class resolves the type name that DataType
                // gives.
                if (string.IsNullOrEmpty(DataType))
                {
                    return typeof(Nullable<bool>);
                }
                return base.Type;
            }
        }
        #endregion 
    }
}
