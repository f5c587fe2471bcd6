/*
 * Binds a grid column to a data value and shows it as a three-state checkbox image. CalculateState
 * turns a cell value into Checked, Unchecked or Partial through the field's IBooleanConverter, or
 * through a shared DefaultBooleanConverter when none is set. CalculateImageUrl and
 * CalculateImageAlt then map that state to the GridCheckBox image and the matching tooltip. The
 * tooltip, text and converter setters also copy their value to the field with the same Key in the
 * grid's Fields collection. SaveClientProperties sends the image URLs, tooltips and default
 * true/false values to the client, and SaveViewState and LoadViewState keep the checkbox and any
 * custom converter across postbacks in a fixed list order.
 */
using System;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Persistence;
using System.ComponentModel;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Represents a <see cref="Field"/> for displaying a 3-state boolean indicator.
    /// </summary>
    public class BoundCheckBoxField : BoundDataField, ICheckBoxField
    {
        /// <summary>
        /// Keys into the field's property store; the ToolTip getters fall back to localized default
        /// strings when nothing has been stored under them.
        /// </summary>
        private const string CHECKED_CELLTOOLTIP_PROP = "BCBF0";
        private const string UNCHECKED_CELLTOOLTIP_PROP = "BCBF1";
        private const string PARTCHECKED_CELLTOOLTIP_PROP = "BCBF2";
        private const string TEXT_PROP = "BCBF3";

        /// <summary>
        /// Created on first read of CheckBox and replaced by each InitializeCheckbox call, which
        /// carries the three image URLs over to the new instance.
        /// </summary>
        private GridCheckBox _checkbox = null;

        /// <summary>
        /// When null, CalculateState and SaveClientProperties use the shared _boolConverter
        /// instead.
        /// </summary>
        private IBooleanConverter _converter = null;

        public BoundCheckBoxField()
            : base()
        {
        }

        public BoundCheckBoxField(bool trackViewState)
            : base(trackViewState)
        {
        }

        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_CBF_CheckBox")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedCategory("LC_Appearance")]
        public GridCheckBox CheckBox
        {
            get
            {
                // Because creation is lazy, a field that never reads CheckBox has no checkbox for
                // TrackViewState to track.
                if (_checkbox == null)
                    this.InitializeCheckbox();

                return _checkbox;
            }
        }

        /// <summary>
        /// Builds a new checkbox against the current RunBot, so a field that has since joined a
        /// grid picks up the grid's RunBot. Only CheckedImageUrl, UncheckedImageUrl and
        /// PartialImageUrl are copied from any earlier instance; no other checkbox state carries
        /// over.
        /// </summary>
        private void InitializeCheckbox()
        {
            // Taken for a field that has no grid yet, belongs to a collection, and whose
            // collection has no Band.
            if (this.Grid == null && this.OwnerCollection != null && ((GridFieldCollection)this.OwnerCollection).Band == null)
            {
                // create the runbot for the checkbox
                GridCheckBox newCheckbox = new GridCheckBox(new RunBot(this.Grid));

                // preserve the images if set
                if (_checkbox != null)
                {
                    newCheckbox.CheckedImageUrl = _checkbox.CheckedImageUrl;
                    newCheckbox.UncheckedImageUrl = _checkbox.UncheckedImageUrl;
                    newCheckbox.PartialImageUrl = _checkbox.PartialImageUrl;
                }

                _checkbox = newCheckbox;
            }
            else
            {
                GridCheckBox newCheckbox;
                // Without a grid the checkbox is built with a null RunBot.
                if (this.Grid != null)
                {
                    newCheckbox = new GridCheckBox(this.Grid.RunBot);
                }
                else
                    newCheckbox = new GridCheckBox((RunBot)null);
                
                // preserve the images if set
                if (_checkbox != null)
                {
                    newCheckbox.CheckedImageUrl = _checkbox.CheckedImageUrl;
                    newCheckbox.UncheckedImageUrl = _checkbox.UncheckedImageUrl;
                    newCheckbox.PartialImageUrl = _checkbox.PartialImageUrl;
                }

                _checkbox = newCheckbox;
            }
        }

        [LocalizedDefaultValue("LDV_WDG_CBF_ToolTipChecked")]
        [LocalizedDescription("LD_WDG_CBF_ToolTipChecked")]
        [LocalizedCategory("LC_Appearance")]
        public string ToolTipChecked
        {
            get { return GetValue(CHECKED_CELLTOOLTIP_PROP, SR.GetString("LDV_WDG_CBF_ToolTipChecked")); }
            set
            {
                // After storing the value, copies it onto the field in Grid.Fields that has the
                // same Key, but only when this field is one of Grid.Columns and Fields is not
                // empty. The copy is skipped when that lookup does not yield a BoundCheckBoxField.
                SetValue(CHECKED_CELLTOOLTIP_PROP, value);
                if (this.Grid != null && this.Grid.Columns.Contains( this ) && this.Grid.Fields.Count > 0)
                {
                    BoundCheckBoxField cloneField = this.Grid.Fields.FromKey(this.Key) as BoundCheckBoxField;
                    if (cloneField != null)
                        cloneField.ToolTipChecked = value;
                }
            }
        }

        [LocalizedDescription("LD_WDG_CBF_ToolTipPartial")]
        [LocalizedDefaultValue("LDV_WDG_CBF_ToolTipPartial")]
        [LocalizedCategory("LC_Appearance")]
        public string ToolTipPartial
        {
            get { return GetValue(PARTCHECKED_CELLTOOLTIP_PROP, SR.GetString("LDV_WDG_CBF_ToolTipPartial")); }
            set
            {
                SetValue(PARTCHECKED_CELLTOOLTIP_PROP, value);
                if (this.Grid != null && this.Grid.Columns.Contains(this) && this.Grid.Fields.Count > 0)
                {
                    BoundCheckBoxField cloneField = this.Grid.Fields.FromKey(this.Key) as BoundCheckBoxField;
                    if (cloneField != null)
                        cloneField.ToolTipPartial = value;
                }
            }
        }

        [LocalizedDefaultValue("LDV_WDG_CBF_ToolTipUnchecked")]
        [LocalizedDescription("LD_WDG_CBF_ToolTipUnchecked")]
        [LocalizedCategory("LC_Appearance")]
        public string ToolTipUnchecked
        {
            get { return GetValue(UNCHECKED_CELLTOOLTIP_PROP, SR.GetString("LDV_WDG_CBF_ToolTipUnchecked")); }
            set
            {
                SetValue(UNCHECKED_CELLTOOLTIP_PROP, value);
                if (this.Grid != null && this.Grid.Columns.Contains(this) && this.Grid.Fields.Count > 0)
                {
                    BoundCheckBoxField cloneField = this.Grid.Fields.FromKey(this.Key) as BoundCheckBoxField;
                    if (cloneField != null)
                        cloneField.ToolTipUnchecked = value;
                }
            }
        }

        [LocalizedDescription("LD_WDG_CBF_Text")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string CellText
        {
            get { return GetValue(TEXT_PROP, string.Empty); }
            set
            {
                SetValue(TEXT_PROP, value, string.Empty);
                if (this.Grid != null && this.Grid.Columns.Contains(this) && this.Grid.Fields.Count > 0)
                {
                    BoundCheckBoxField cloneField = this.Grid.Fields.FromKey(this.Key) as BoundCheckBoxField;
                    if (cloneField != null)
                        cloneField.CellText = value;
                }
            }
        }

        [DefaultValue(null)]
        [LocalizedDescription("LD_WDG_CBF_Converter")]
        [PersistenceIgnore()]
        [LocalizedCategory("LC_Appearance")]
        [Browsable(false)]
        public IBooleanConverter ValueConverter
        {
            get { return _converter; }
            set
            {
                // This value is kept outside the property store. SaveViewState records only the
                // converter's Type and, if it implements IStateManager, its own state. The clone
                // receives the converter straight into its field, not through its setter.
                _converter = value;
                if (this.Grid != null && this.Grid.Columns.Contains(this) && this.Grid.Fields.Count > 0)
                {
                    BoundCheckBoxField cloneField = this.Grid.Fields.FromKey(this.Key) as BoundCheckBoxField;
                    if (cloneField != null)
                        cloneField._converter = value;
                }
            }
        }

        /// <summary>
        /// Always returns an empty format string whatever was set, and is hidden from the designer
        /// and from IntelliSense.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string DataFormatString
        {
            get
            {
                return "";
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool HtmlEncode
        {
            // Always reports true; hidden from the designer and from IntelliSense.
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override  bool EnableMultiline
        {
            get { return base.EnableMultiline; }
            set { base.EnableMultiline = value; }
        }

        /// <summary>
        /// IsTrue is checked before IsFalse, so a converter that accepts a value as both yields
        /// Checked, and a value that neither accepts stays Partial. With the default converter,
        /// true or "True" gives Checked, "false" gives Unchecked, and null, DBNull or "yes" give
        /// Partial.
        /// </summary>
        public CheckBoxState CalculateState(object value)
        {
            CheckBoxState state = CheckBoxState.Partial;

            IBooleanConverter converter = _converter != null ? _converter : _boolConverter;
            if (converter.IsTrue(value))
            {
                state = CheckBoxState.Checked;
            }
            else if (converter.IsFalse(value))
            {
                state = CheckBoxState.Unchecked;
            }

            return state;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CalculateImageUrl(CheckBoxState state)
        {
            return this.CheckBox.GetRenderImageUrl(state);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CalculateImageAlt(CheckBoxState state)
        {
            // Any value outside the three named states falls through to an empty alt text.
            switch (state)
            {
                case CheckBoxState.Checked:
                    return ToolTipChecked;
                case CheckBoxState.Unchecked:
                    return ToolTipUnchecked;
                case CheckBoxState.Partial:
                    return ToolTipPartial;
            }

            return "";
        }

        public override void CopyPropertiesTo(ControlDataField field)
        {
            base.CopyPropertiesTo(field);

            BoundCheckBoxField cbf = field as BoundCheckBoxField;
            if (cbf != null)
            {
                cbf.ToolTipChecked = ToolTipChecked;
                cbf.ToolTipUnchecked = ToolTipUnchecked;
                cbf.ToolTipPartial = ToolTipPartial;
                cbf.CellText = CellText;
                // The checkbox is rebuilt against this field's current grid before it is handed
                // over.
                this.InitializeCheckbox();
                // Both fields now share one GridCheckBox instance, so a later image change on
                // either field shows on the other.
                cbf._checkbox = _checkbox;
                cbf.ValueConverter = ValueConverter;
            }
        }

        protected override void SaveClientProperties()
        {
            base.SaveClientProperties();

            // Writes chk=1, then the image URL and alt text for each of the three states under
            // fixed short keys.
            WriteClientOnlyProperty("chk", "1");
            WriteClientOnlyProperty("chkcu", CalculateImageUrl(CheckBoxState.Checked));
            WriteClientOnlyProperty("chkuu", CalculateImageUrl(CheckBoxState.Unchecked));
            WriteClientOnlyProperty("chkpu", CalculateImageUrl(CheckBoxState.Partial));
            WriteClientOnlyProperty("chkca", CalculateImageAlt(CheckBoxState.Checked));
            WriteClientOnlyProperty("chkua", CalculateImageAlt(CheckBoxState.Unchecked));
            WriteClientOnlyProperty("chkpa", CalculateImageAlt(CheckBoxState.Partial));

            // Uses the same fallback as CalculateState so the client's default values match the
            // server's converter; with the default converter they serialize as true and false.
            IBooleanConverter converter = _converter != null ? _converter : _boolConverter;

            WriteClientOnlyProperty("chkdt", BaseGrid.JavaScriptSerializer.Serialize(converter.DefaultTrueValue));
            WriteClientOnlyProperty("chkdf", BaseGrid.JavaScriptSerializer.Serialize(converter.DefaultFalseValue));
        }

        /// <summary>
        /// List layout: [0] base state, [1] checkbox state, then only when a converter is set, [2]
        /// its Type and, if it implements IStateManager, [3] its own state. Reading CheckBox here
        /// forces a checkbox to exist.
        /// </summary>
        protected override object SaveViewState()
        {
            ArrayList list = new ArrayList();
            list.Add(base.SaveViewState());
            list.Add(((IStateManager)this.CheckBox).SaveViewState());
            if (_converter != null)
            {
                list.Add(_converter.GetType());
                if (_converter is IStateManager)
                {
                    list.Add(((IStateManager)_converter).SaveViewState());
                }
            }
            return list;
        }

        protected override void LoadViewState(object savedState)
        {
            // Relies on the SaveViewState layout: a Count above 2 means a converter Type was
            // saved, and a Count above 3 means its state follows.
            ArrayList list = (ArrayList)savedState;

            base.LoadViewState(list[0]);
            if (list[1] != null)
            {
                ((IStateManager)this.CheckBox).LoadViewState(list[1]);
            }

            if (list.Count > 2)
            {
                Type vcType = list[2] as Type;
                // The converter is re-created through its parameterless constructor, so a custom
                // converter needs one. Assigning through ValueConverter also copies it onto the
                // grid's same-keyed field.
                this.ValueConverter = Activator.CreateInstance(vcType) as IBooleanConverter;
                if (list.Count > 3)
                {
                    ((IStateManager)this.ValueConverter).LoadViewState(list[3]);
                }
            }
        }

        protected override void TrackViewState()
        {
            base.TrackViewState();

            // Only a checkbox that already exists is tracked, because reading CheckBox here would
            // create one.
            if (_checkbox != null)
                ((IStateManager)_checkbox).TrackViewState();

            if (_converter != null && _converter is IStateManager)
            {
                ((IStateManager)_converter).TrackViewState();
            }
        }

        /// <summary>
        /// One instance shared by every BoundCheckBoxField that has no converter of its own; it
        /// holds no state.
        /// </summary>
        static DefaultBooleanConverter _boolConverter = new DefaultBooleanConverter();
    }

    /// <summary>
    /// Default boolean converter that interprets values as booleans.
    /// </summary>
    public class DefaultBooleanConverter : IBooleanConverter
    {
        /// <summary>
        /// Gets a boolean indicating whether the specified object corresponds to a 'true' state.
        /// </summary>
        public bool IsTrue(object value)
        {
            bool val;
            // Goes through ToString, so true, "TRUE" or " true " parse, because bool.TryParse
            // ignores case and surrounding whitespace. The number 1, "yes" and null all return
            // false.
            if (value != null && bool.TryParse(value.ToString(), out val))
                return val;

            return false;
        }

        /// <summary>
        /// Gets a boolean indicating whether the specified object corresponds to a 'false' state.
        /// </summary>
        public bool IsFalse(object value)
        {
            bool val;
            // True only for a value that parses to false, so null or unparseable input is neither
            // true nor false, and CalculateState shows it as Partial.
            return value != null && bool.TryParse(value.ToString(), out val) && !val;
        }

        /// <summary>
        /// Gets the default value to be assigned to indicate a true.
        /// </summary>
        public object DefaultTrueValue
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the default value to be assigned to indicate a false.
        /// </summary>
        public object DefaultFalseValue
        {
            get
            {
                return false;
            }
        }
    }
}
