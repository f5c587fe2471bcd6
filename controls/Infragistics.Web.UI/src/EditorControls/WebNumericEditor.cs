using System;
using System.ComponentModel;
using System.Data.OleDb;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Drawing.Design;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Web.UI.HtmlControls;
using System.Web.Util;
using Infragistics.Shared;
using System.Security;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using System.Globalization;
using System.Threading;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// Used for displaying server validated number's value. A read\write property Culture is used for specifying the formatting settings for the editor's value.
    /// </summary>
    [ ToolboxData( "<{0}:WebNumericEditor runat=\"server\"></{0}:WebNumericEditor>" )]
	[UltraLicense("WebNumericEditor")]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	[ValidationProperty("ValidationValueText")]
	public class WebNumericEditor : WebTextEditor
	{
		#region Private Static Vars

        // Those are all keys for the ViewState hashtable entries.
        internal const string MinimumDecimalsID = "A1";
        /// <summary>
        /// Other properties use single-letter ViewState keys such as "F", "R", "S", "B" and "N"
        /// inline, so a new key must not collide with either set.
        /// </summary>
        private const string NegativeCssClassID = "B1";
        private const string CultureID          = "D1";
        internal const string DisplayFactorID   = "E1";
        private const string NullValueID        = "F1";
        private const string MaximumDecimalsID  = "G1";
		#endregion // Private Static Vars

		#region Private Variables
        // The current culture.
        private CultureInfo culture = null;
        // The current numberformat - equivalent to culture.NumberFormat.
        private NumberFormatInfo numberFormat = null;
        // The currently used decimal separator in the textbox.
        private char dotChar = (char)0;
        // The currently used minus sign in the textbox.
        private char minusChar = (char)0;
        // The end position of the integer part in the text. Assign after converting from number to string.
        internal int endOfInteger = 0;
        // Only if working with limits.
        internal bool validateLimits = false;
		#endregion //Private Variables

		#region Constructor
		[EditorBrowsable(EditorBrowsableState.Never)]
        public WebNumericEditor( )
        {
            // SetTxt and RenderProps check _editType for 5 (currency) and 6 (percent); any other
            // value, including this 4, takes the plain number formatting.
            _editType = 4; // Numeric
        }
		#endregion //Constructor

		#region Public Properties

        /// <summary>
        /// Gets/sets whether the text will be optionally stored as floating/fixed point number. Currency and percent remain decimal.
        /// </summary>
        [LocalizedDescription("LD_NumericEditor_DataMode")]
        [DefaultValue(NumericDataMode.Double)]
        [LocalizedCategory("LC_Data")]
        [NotifyParentProperty(true)]
        public NumericDataMode DataMode
        {
            get
            {
                // An unset mode reads as Double; the mode decides which type GetFromCleanText
                // produces for Value and which branches NumberToStringNoLimit and RenderProps
                // take.
                object ret = ViewState["F"];
                return ret is NumericDataMode ? (NumericDataMode)ret : NumericDataMode.Double;
            }
            set
            {
                ViewState["F"] = value;
                UpdateDesigner(this, "Value");
            }
        }

        /// <summary>
        /// Gets or sets the value that will be used for representation of a null (empty) value in the control.
        /// </summary>
        [LocalizedDescription("LD_NumericEditor_NullValue"),
        LocalizedCategory("LC_Data"),
        NotifyParentProperty(true)]
        public double NullValue
        {
            get
            {
                object ret = ViewState[NullValueID];
                double res = ret is double ? (double)ret : double.NaN;
                // An unset or NaN NullValue means there is no substitute number: a Nullable editor
                // keeps NaN, a DataMode ordered at or after Float falls back to 0, and Double mode
                // keeps NaN. Example: Nullable false, DataMode Int and no NullValue set give 0.
                if (double.IsNaN(res))
                {
                    if (Nullable)
                        return res;
                    if (DataMode >= NumericDataMode.Float)
                        return 0;
                }
                return res;
            }
            set
            {
                ViewState[NullValueID] = value;
                UpdateDesigner();
            }
        }

        /// <summary>
        /// Used for serializing NullValue property. 
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeNullValue()
        {
            // Only a stored, non-NaN number counts as set, which matches the NaN default the
            // getter starts from.
            object ret = ViewState[NullValueID];
            return (ret is double) && !double.IsNaN((double)ret);
        }

        /// <summary>
        /// Resets the NullValue property. 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetNullValue()
        {
            // NaN is stored rather than the entry being removed; the getter and
            // ShouldSerializeNullValue both treat a stored NaN the same as an unset value.
            this.NullValue = double.NaN;
            UpdateDesigner();
        }


        /// <summary>
        /// Gets or sets the CSS class used for negative values.
        /// </summary>
        [LocalizedDescription("LD_NumericEditor_NegativeCssClass")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string NegativeCssClass
        {
            get
            {
                object ret = ViewState[NegativeCssClassID];
                return ret is string ? (string)ret : "";
            }
            set
            {
                ViewState[NegativeCssClassID] = value;
            }
        }

		/// <summary>
		/// Gets or sets a value that specifies the minimum number of decimal places that will be displayed when a value is not null (empty).
		/// </summary>
        [LocalizedDescription("LD_NumericEditor_MinDecimalPlaces")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(0)]
        [NotifyParentProperty(true)]
        public virtual int? MinDecimalPlaces
        {
            get
            {
                object ret = ViewState[MinimumDecimalsID];
                // The string "null" is stored as a marker so that an explicit null is told apart
                // from an unset value: unset reads as 0 (no padding), while null reaches
                // NumberToStringNoLimit as -1 and there pads to the full decimal count.
                if (ret is int)
                    return (int)ret;
                else if (ret is string && "null".Equals((string)ret))
                    return null;

                return 0;
            }
            set
            {
                // Mirrors the getter: a value is stored as an int, and null as the "null" marker
                // string.
                if (value.HasValue)
                    ViewState[MinimumDecimalsID] = value.Value;
                else
                    ViewState[MinimumDecimalsID] = "null";
            }
        }

		/// <summary>
		/// Gets or sets a value that specifies the maximum number of decimals that will be displayed when a value is present (not null), and the value can be rounded to the specified number of decimals.
		/// </summary>
        [LocalizedDescription("LD_NumericEditor_MaxDecimalPlaces")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(null), NotifyParentProperty(true)]
        public int? MaxDecimalPlaces
        {
            get
            {
                // Unset means no maximum, so GetTxt keeps the culture's NumberDecimalDigits; a
                // value of 0 or more replaces that count.
                object ret = ViewState[MaximumDecimalsID];
                return ret is int ? (int)ret : (int?)null;
            }
            set
            {
                if (value.HasValue)
                    ViewState[MaximumDecimalsID] = value.Value;
                else
                    ViewState[MaximumDecimalsID] = null;
            }
        }

        /// <summary>
        /// Used for conversion of ValueText from/to other integer types.
        /// </summary>
        [LocalizedDescription("LD_NumericEditor_DisplayFactor")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(1), NotifyParentProperty(true)]
        public virtual int DisplayFactor
        {
            get
            {
                object ret = ViewState[DisplayFactorID];
                return ret is int ? (int)ret : 1;
            }
            set
            {
                // The value is rounded down to a power of ten between 1 and 1000000, so 250 is
                // stored as 100 and 9 or any negative number as 1. AdjustTextForFactor depends on
                // this when it counts zeros by dividing by 10.
                if (value < 10)
                    value = 1;
                else if (value < 100)
                    value = 10;
                else if (value < 1000)
                    value = 100;
                else if (value < 10000)
                    value = 1000;
                else if (value < 100000)
                    value = 10000;
                else if (value < 1000000)
                    value = 100000;
                else
                    value = 1000000;
                ViewState[DisplayFactorID] = value;
            }
        }

        /// <summary>
        /// Gets or sets the amount added by up and down arrow spin buttons, or by pressing the up and down arrow keys.
        /// </summary>
        [LocalizedDescription("LD_NumericEditor_SpinDelta"),
		LocalizedCategory("LC_Behavior"), NotifyParentProperty(true),
		DefaultValue(1.0d)]
		public double SpinDelta
        {
            get
            {
				// The getter delegates to GetSpinDelta, and the setter writes through RunBot under
				// SpinDeltaID instead of ViewState.
				return this.GetSpinDelta();
            }
            set
            {
				this.RunBot.SetValue( SpinDeltaID, value );
            }
        }

        /// <summary>
        /// For loading and setting MaxValue. ValueDouble is relative to DisplayFactor and MaxValue is absolute.
        /// </summary>
        [LocalizedDescription("LD_NumericEditor_MaxValue")]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(double.NaN), NotifyParentProperty(true)]
        [TypeConverter(typeof(StringDoubleConverter))]
        public double MaxValue
        {
            get
            {
                // The limit is stored unscaled; ValidateRange and RenderProps multiply it by
                // DisplayFactor before comparing it with or emitting clean-text values. NaN means
                // no upper limit.
                object v = ViewState["S"];
                return v is double ? (double)v : double.NaN;
            }
            set
            {
                ViewState["S"] = value;
                UpdateDesigner();
            }
        }

        /// <summary>
        /// For loading and setting MinValue. ValueDouble is relative to DisplayFactor and MinValue is absolute.
        /// </summary>
        [LocalizedDescription("LD_NumericEditor_MinValue"),
        LocalizedCategory("LC_Data"),
        DefaultValue(double.NaN), NotifyParentProperty(true), TypeConverter(typeof(StringDoubleConverter))]
        public double MinValue
        {
            get
            {
                // Stored unscaled like MaxValue; NaN means no lower limit.
                object v = ViewState["R"];
                return v is double ? (double)v : double.NaN;
            }
            set
            {
                ViewState["R"] = value;
                UpdateDesigner();
            }
        }

        /// <summary>
        /// Gets or sets whether any entered text will be automatically selected when the web text editor gets focus.
        /// </summary>
        [LocalizedDescription("LD_TextEditor_SelectionOnFocus")]
        [DefaultValue(SelectionOnFocus.SelectAll)]
        public override SelectionOnFocus SelectionOnFocus
        {
            get
            {
                object v = ViewState["B"];
                return v is SelectionOnFocus ? (SelectionOnFocus)v : SelectionOnFocus.SelectAll;
            }
            set
            {
                ViewState["B"] = value;
            }
        }

        /// <summary>
        /// For loading and setting Horizontal alignment. Only left, right and notset are available.
        /// </summary>
        [LocalizedDescription("LD_TextEditor_HorizontalAlign"), DefaultValue(HorizontalAlign.Right)]
        public override HorizontalAlign HorizontalAlign
        {
            get
            {
                object v = ViewState["N"];
                return v is HorizontalAlign ? (HorizontalAlign)v : HorizontalAlign.Right;
            }
            set
            {
                ViewState["N"] = value;
            }
        }

        /// <summary>
        /// If null values are allowed. If set to false, empty values will not be allowed and the minimum numeric value will be used instead.
        /// </summary>
        [LocalizedDescription("LD_TextEditor_Nullable")]
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override bool Nullable
        {
            get
            {
                // The override forwards to the base unchanged and only re-declares the property as
                // browsable. The value decides whether Value may return null and whether AllowsNaN
                // yields NaN.
                return base.Nullable;
            }
            set
            {
                base.Nullable = value;
            }
        }

        /// <summary>
        /// Gets/sets whether to support keyboard input of Unicode characters with Alt+num code. No need for WebNumericEditor.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool EnableAltPlusDigits
        {
            get
            {
                // Alt plus digit entry is always reported as off, and the setter discards any
                // value.
                return false;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the type of behavior of the content of the WebTextEditor control.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override TextBoxMode TextMode
        {
            get
            {
                return base.TextMode;
            }
            // Assignments are discarded, so the base TextMode stays in effect.
            set
            {
            }
        }

        /// <summary>
        /// Returns false. Resizing the multi-line edit box is not possible with this editor.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiLine MultiLine
        {
            get
            {
                return base.MultiLine;
            }
        }

        #endregion // Public Properties

        #region Public Numeric Value Properties
        /// <summary>
        /// Gets or sets a Double expression specifying the Value.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double ValueDouble
        {
            get
            {
                // With allowNull false, empty or unparsable text resolves through AllowsNaN, so a
                // non-nullable editor gets its clamped NullValue instead of NaN.
                object val = GetFromCleanText(NumericDataMode.Double, false /* allowNull */ );
                if (val is float)
                    val = (double)(float)val;
                try
                {
                    int factor = DisplayFactor;
                    double db = (double)val;
                    // A numericFactorState of 1 is set by NumberToString to read the raw stored
                    // number; otherwise the stored number is divided by the factor. Example:
                    // DisplayFactor 100 and ValueText "250" give 2.5.
                    if (numericFactorState == 1 || factor == 1 || double.IsNaN(db))
                        return db;
                    return db / factor;
                }
                catch (InvalidCastException)
                {
                }
                return double.NaN;
            }
            set
            {
                // NaN clears the text, and the getters then treat the value as empty.
                if (double.IsNaN(value))
                {
                    ValueText = String.Empty;
                    return;
                }
                int factor = DisplayFactor;
                // Scales up before storing, so 2.5 with DisplayFactor 100 is stored as "250". The
                // text is written directly and does not pass through SetTxt.
                if (numericFactorState != 1 && factor > 1)
                    value *= factor;
                // Invariant formatting keeps the stored text readable by GetFromCleanText whatever
                // the page culture is.
                ValueText = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets or sets a Float expression specifying the Value.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Single ValueFloat
        {
            get
            {
                try
                {
                    float val = (float)GetFromCleanText(NumericDataMode.Float, false /* allowNull */ );
                    int factor = DisplayFactor;
                    // Like ValueDouble, the raw value is returned for numericFactorState 1, a
                    // factor of 1 or NaN; otherwise it is divided by the factor.
                    if (numericFactorState == 1 || factor == 1 || float.IsNaN(val))
                        return val;
                    return val / factor;
                }
                catch (InvalidCastException)
                {
                }
                return float.NaN;
            }
            set
            {
                if (float.IsNaN(value))
                {
                    ValueText = String.Empty;
                    return;
                }
                int factor = DisplayFactor;
                if (numericFactorState != 1 && factor > 1)
                    value *= factor;
                ValueText = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets or sets a Long expression specifying the Value.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Int64 ValueLong
        {
            get
            {
                try
                {
                    long val = (long)GetFromCleanText(NumericDataMode.Long, false /* allowNull */ );
                    int factor = DisplayFactor;
                    // Integer division truncates toward zero, so ValueText "1299" with
                    // DisplayFactor 100 gives 12.
                    if (numericFactorState != 1 && factor > 1)
                        val /= factor;
                    return val;
                }
                catch (InvalidCastException)
                {
                }
                return 0;
            }
            set
            {
                int factor = DisplayFactor;
                // The factor is applied only when numericFactorState is 0, and the product is
                // written as invariant text.
                if (numericFactorState == 0 && factor > 1)
                    value *= factor;
                ValueText = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets or sets a Int expression specifying the Value.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Int32 ValueInt
        {
            get
            {
                try
                {
                    int val = (int)GetFromCleanText(NumericDataMode.Int, false /* allowNull */ );
                    int factor = DisplayFactor;
                    // Same truncating division as ValueLong: "1299" with factor 100 returns 12.
                    if (numericFactorState == 0 && factor > 1)
                        val /= factor;
                    return val;
                }
                catch (InvalidCastException)
                {
                }
                return 0;
            }
            set
            {
                int factor = DisplayFactor;
                if (numericFactorState == 0 && factor > 1)
                    value *= factor;
                ValueText = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets or sets a Short expression specifying the Value.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Int16 ValueShort
        {
            get
            {
                try
                {
                    short val = (short)GetFromCleanText(NumericDataMode.Short, false /* allowNull */ );
                    int factor = DisplayFactor;
                    if (numericFactorState == 0 && factor > 1)
                        val /= (short)factor;
                    return val;
                }
                catch (InvalidCastException)
                {
                }
                return 0;
            }
            set
            {
                int factor = DisplayFactor;
                if (numericFactorState == 0 && factor > 1)
                    value *= (short)factor;
                ValueText = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets or sets a Byte expression specifying the Value.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public byte ValueByte
        {
            get
            {
                try
                {
                    byte val = (byte)GetFromCleanText(NumericDataMode.Byte, false /* allowNull */ );
                    int factor = DisplayFactor;
                    if (numericFactorState == 0 && factor > 1)
                        val /= (byte)factor;
                    return val;
                }
                catch (InvalidCastException)
                {
                }
                return 0;
            }
            set
            {
                int factor = DisplayFactor;
                if (numericFactorState == 0 && factor > 1)
                    value *= (byte)factor;
                ValueText = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets or sets a Decimal expression specifying the Value.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public decimal ValueDecimal
        {
            get
            {
                try
                {
                    decimal val = (decimal)GetFromCleanText(NumericDataMode.Decimal, false /* allowNull */ );
                    int factor = DisplayFactor;
                    // Decimal division keeps the fraction, so "1299" with factor 100 returns
                    // 12.99.
                    if (numericFactorState == 0 && factor > 1)
                        val /= factor;
                    return val;
                }
                catch (InvalidCastException)
                {
                }
                return 0;
            }
            set
            {
                int factor = DisplayFactor;
                if (numericFactorState == 0 && factor > 1)
                    value *= factor;
                ValueText = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets or sets a string expression specifying the value.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue("")]
        public string ValueText
        {
            get
            {
                // Holds the unformatted number text that GetFromCleanText parses with the
                // invariant culture; the storage itself is PersistantText.
                return this.PersistantText;
            }
            set
            {
                this.PersistantText = value;
            }
        }
        #endregion // Public Value Properties
        #region Public Text Value Properties

        /// <summary>
        /// Read-only value equal to the value, but formatted using the invariant culture.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ValidationValueText
        {
            get
            {
                double val = this.ValueDouble;
                // NaN appears when the text is empty or unparsable and no numeric NullValue
                // substitute applies, and it validates as an empty string.
                if (double.IsNaN(val))
                    return string.Empty;
                // ValueDouble is already divided by DisplayFactor and clamped; the number is
                // formatted with the thread's current culture, falling back to the invariant
                // culture.
                CultureInfo ci = Thread.CurrentThread == null ? null: Thread.CurrentThread.CurrentCulture;
                if (ci == null)
                    ci = CultureInfo.InvariantCulture;
                return val.ToString(ci);
            }
            // The setter ignores assignments because the text is derived from ValueDouble.
            set
            {
            }
        }

        /// <summary>
        /// Gets/sets the value of the editor in its native format.
        /// </summary>
        [TypeConverter(typeof(NullValueStringConverter))]
        [LocalizedDescription("LD_TextEditor_Value")]
        public override object Value
        {
            get
            {
                // With allowNull true, empty text comes back as null instead of going through
                // AllowsNaN.
                object val = GetFromCleanText(DataMode, true /* allowNull */ );
                // The substitute from GetNullValue is already clamped and is returned without
                // dividing by DisplayFactor.
                if (val == null)
                {
                    // Return null or the minimum value.
                    return this.Nullable ? (object)null : GetNullValue(DataMode, false);
                }
                int factor = DisplayFactor;
                // A raw read (numericFactorState 1) or a factor of 1 returns the parsed value
                // unchanged.
                if (numericFactorState == 1 || factor == 1)
                    return val;
                // Each branch divides in its own type, so integer modes truncate (1299 with factor
                // 100 gives 12) while double, float and decimal keep the fraction; a zero or NaN
                // double or float is returned as is.
                if (val is double)
                {
                    double vb = (double)val;
                    return vb == 0 || double.IsNaN(vb) ? vb : vb / factor;
                }
                if (val is float)
                {
                    float vb = (float)val;
                    return vb == 0 || float.IsNaN(vb) ? vb : vb / factor;
                }
                if (val is decimal)
                    return (decimal)val / factor;
                if (val is long)
                    return (long)val / factor;
                if (val is int)
                    return (int)val / factor;
                if (val is short)
                    return (short)val / factor;
                if (val is byte)
                    return (byte)val / factor;
                return val;
            }
            set
            {
                // A null value becomes NaN so that it reaches ValueDouble and clears the text.
                if (value == null)
                    value = double.NaN;
                // Each numeric type is routed to its typed setter, which applies DisplayFactor and
                // writes invariant text.
                if (value is double || value is Double?)
                {
                    ValueDouble = (double)value;
                    return;
                }
                if (value is float || value is float?)
                {
                    ValueFloat = (float)value;
                    return;
                }
                if (value is long || value is long?)
                {
                    ValueLong = (long)value;
                    return;
                }
                if (value is int || value is int?)
                {
                    ValueInt = (int)value;
                    return;
                }
                if (value is short || value is short?)
                {
                    ValueShort = (short)value;
                    return;
                }
                if (value is byte || value is byte?)
                {
                    ValueByte = (byte)value;
                    return;
                }
                if (value is decimal || value is decimal?)
                {
                    ValueDecimal = (decimal)value;
                    return;
                }
                // DBNull becomes empty text, which SetTxt turns into an empty ValueText.
                if (value == null || value is DBNull)
                    value = string.Empty;
                // Other non-string objects are first tried as a boxed decimal and otherwise
                // converted with ToString; an exception from ToString leaves empty text.
                if (!(value is string))
                {
                    try
                    {
                        ValueDecimal = (decimal)value;
                        return;
                    }
                    catch (InvalidCastException)
                    {
                    }
                    try
                    {
                        value = value.ToString();
                    } 
                    catch (SystemException) 
                    {
                        value = string.Empty;
                    }
                }
                // In design mode a non-Text editor sets bit 2 of numericFactorState, so SetTxt
                // runs AdjustTextForFactor and scales the typed text by DisplayFactor the way the
                // typed setters do.
                if (this.DesignMode && DataMode != NumericDataMode.Text)
                    numericFactorState |= 2;
                Text = (string)value;
                // Clears the design-mode bit but keeps a set 1 bit, so later SetTxt calls no
                // longer rescale.
                numericFactorState &= 1;
            }
        }

        /// <summary>
        /// For serializing purposes.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override bool ShouldSerializeValue()
        {
            // Serialized only when clean text is present, since empty text is the default state.
            return this.ValueText.Length > 0;
        }

        /// <summary>
        /// Resets the Value property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ResetValue()
        {
            // Empty clean text is the reset state, which Value reads as null or as the NullValue
            // substitute.
            ValueText = String.Empty;
            UpdateDesigner();
        }

        /// <summary>
        /// This property is ignored. Used to set ControlText. Gets the formatted value as a string.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("LD_TextEditor_Text")]
        public override string Text
        {
            get
            {
                // Returns the display text with group separators and the culture negative pattern,
                // clamped to the limits through GetTxt().
                return GetTxt();
            }
            set
            {
                // Incoming display text is cleaned by SetTxt before it is stored, so its culture
                // formatting is not kept.
                ValueText = SetTxt(value);
            }
        }

        /// <summary>
        /// Used for serializing Text property in WebAspxExport. 
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override bool ShouldSerializeText()
        {
            // Text is derived from ValueText, so both serialize under the same condition.
            return ShouldSerializeValue();
        }
        #endregion // Public Text Value Properties

        #region Public Culture settings
        /// <summary>
        /// Gets or sets the numeric formatting that will be used.
        /// </summary>
        internal NumberFormatInfo NumberFormat
        {
            get
            {
                // The format is cached until the Culture setter clears it; without a Culture, the
                // thread's current culture at first access is used and then kept.
                if (numberFormat != null)
                    return numberFormat;
                CultureInfo ci = Culture;
                if (ci == null)
                    ci = Thread.CurrentThread == null ? CultureInfo.CurrentCulture : Thread.CurrentThread.CurrentCulture;
                numberFormat = ci.NumberFormat;
                return numberFormat;
            }
        }

        /// <summary>
        /// Gets or sets the culture that determines the formatting of the value.
        /// </summary>
        [LocalizedDescription("LD_NumericEditor_Culture"),
        LocalizedCategory("LC_Appearance"), NotifyParentProperty(true),
        Editor(typeof(System.Drawing.Design.UITypeEditor), typeof(CultureInfoConverter))]
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                if (culture == null)
                {
                    // The culture is rebuilt lazily from the name in ViewState; names shorter than
                    // two characters are skipped, and an unknown name caught as ArgumentException
                    // leaves the culture null.
                    object cul = ViewState[CultureID];
                    if (cul is string && ((string)cul).Length > 1)
                    {
                        try
                        {
                            culture = new CultureInfo((string)cul);
                        }
                        catch (ArgumentException /* e */ )
                        {
                        }
                    }
                }
                return culture;
            }
            set
            {
                if (value != null)
                {
                    // Neutral cultures are rejected with an ArgumentException.
                    if (value.IsNeutralCulture)
                        throw new ArgumentException(SR.GetString("LS_WebTextEditor_NoNeutralCultureInfo"));
                    if (DesignMode)
                    {
                        // In design mode the invariant culture, detected by its English name, is
                        // treated as no culture.
                        if (value.EnglishName.StartsWith("Invariant") )
                            value = null;
                    }
                }
                culture = value;
                // In design mode a null culture removes the entry so nothing is persisted; at run
                // time an empty name is stored, which the getter skips.
                if (DesignMode && value == null)
                    ViewState.Remove(CultureID);
                else
                    ViewState[CultureID] = value == null ? string.Empty : value.Name;
                // Clears the cached NumberFormat so the next read uses the new culture; dotChar
                // and minusChar come from the invariant culture and are left alone.
                numberFormat = null;
            }
        }

        /// <summary>
        /// Used internally for serializing Culture property. 
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeCulture()
        {
            // Uses the same length test as the getter, so only a usable culture name is
            // serialized.
            object cul = ViewState[CultureID];
            return cul is string && ((string)cul).Length > 1;
        }

        /// <summary>
        /// Resets the Culture property. 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetCulture()
        {
            this.Culture = null;
            UpdateDesigner();
        }

        #endregion // Public Culture settings

        #region Validation
		/// <summary>
		/// Validates whether the specified value in on the control's range (min max)
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
        internal double ValidateRange(double value)
		{
			// Limits are stored unscaled while the value is in clean-text units, so each limit is
			// multiplied by DisplayFactor first. Example: MinValue 5, DisplayFactor 100 and value
			// 300 return 500. The minimum is checked first, so a value under MinValue returns it
			// even if MaxValue is smaller.
			double limit;
			limit = MinValue;
			// NaN limits are skipped, and a NaN value passes through unchanged because every
			// comparison with it is false.
			if (!double.IsNaN(limit))
			{
				limit *= DisplayFactor;
				if (value < limit)
					return limit;
			}
			limit = MaxValue;
			if (!double.IsNaN(limit))
			{
				limit *= DisplayFactor;
				if (value > limit)
					return limit;
			}
			return value;
		}
        #endregion // Validation

        #region GetClientText
		/// <summary>
		/// Gets the text displayed in the editor.
		/// </summary>
		/// <returns></returns>
        public override string GetClientText()
        {
            // Routes through GetTxt(), which applies the range limits before formatting.
            return this.GetTxt();
        }
        #endregion // GetClientText

        #region Private Methods
        
        /// <summary>
        /// Not taking DisplayFactor into consideration. 
        /// </summary>
        /// <param name="type"></param>
        /// <param name="dbl"></param>
        /// <returns></returns>
        private object GetNullValue(NumericDataMode type, bool dbl)
        {
            // When dbl is true, each conditional mixes 0.0 with the cast value, so C# widens the
            // result to a boxed double; AllowsNaN depends on this when it unboxes to double.
            double valValid = NullValue;
            bool isNull = double.IsNaN(valValid);

            // Only a real NullValue is clamped, and ValidateRange scales the limits by
            // DisplayFactor while NullValue itself is not scaled.
            if (!isNull)
                valValid = ValidateRange(valValid);
            switch (type)
            {
                case NumericDataMode.Double:
                    return valValid;
                case NumericDataMode.Float:
                    if (dbl)
                        return valValid;
                    // Without dbl, Float returns a float, with NaN kept as NaN.
                    return isNull ? float.NaN : (float)valValid;
                case NumericDataMode.Decimal:
                    if (dbl)
                        return isNull ? 0.0 : valValid;
                    // Decimal has no NaN, so an unset NullValue becomes 0.
                    return isNull ? new decimal(0) : (decimal)(double)valValid;
                case NumericDataMode.Text:
                    if (dbl)
                        return valValid;
                    // Without dbl, Text mode returns display text from GetTxt(object) rather than
                    // a number.
                    return isNull ? GetTxt(string.Empty) : GetTxt(valValid);
                case NumericDataMode.Long:
                    if (dbl)
                        return isNull ? 0.0 : (long)valValid;
                    return isNull ? (long)0 : (long)valValid;
                case NumericDataMode.Ulong:
                    if (dbl)
                        return isNull ? 0.0 : (ulong)valValid;
                    // Unsigned modes map negative values to 0 instead of casting them.
                    return isNull || valValid < 0 ? (ulong)0 : (ulong)valValid;
                case NumericDataMode.Int:
                    if (dbl)
                        return isNull ? 0.0 : (int)valValid;
                    // Example: NullValue 2.7 in Int mode gives 2, or 2.0 when dbl is true.
                    return isNull ? (int)0 : (int)valValid;
                case NumericDataMode.Uint:
                    if (dbl)
                        return isNull ? 0.0 : (uint)valValid;
                    return isNull || valValid < 0 ? (uint)0 : (uint)valValid;
                case NumericDataMode.Short:
                    if (dbl)
                        return isNull ? 0.0 : (short)valValid;
                    return isNull ? (short)0 : (short)valValid;
                case NumericDataMode.Ushort:
                    if (dbl)
                        return isNull ? 0.0 : (ushort)valValid;
                    return isNull || valValid < 0 ? (ushort)0 : (ushort)valValid;
                case NumericDataMode.Sbyte:
                    if (dbl)
                        return isNull ? 0.0 : (sbyte)valValid;
                    return isNull ? (sbyte)0 : (sbyte)valValid;
                case NumericDataMode.Byte:
                    if (dbl)
                        return isNull ? 0.0 : (byte)valValid;
                    return isNull || valValid < 0 ? (byte)0 : (byte)valValid;
            }
            return 0.0; // NumericDataMode.NotSet
        }

        /// <summary>
        /// Returns what the result of GetNullValue would be if DataMode is set to its default.
        /// </summary>
        internal double AllowsNaN
        {
            // Callers use NaN here to mean that an empty value may stay empty; a non-nullable
            // editor gets the clamped NullValue substitute as a double.
            get
            {
                if (Nullable) // Independent of datamode since Value property usage.
                    return double.NaN;
                // Worst case.
                return (double)GetNullValue(DataMode, true);
            }
        }

        /// <summary>
        /// Converts the current cleantext to a number using invariantculture.
        /// </summary>
        /// <param name="type"></param>
        /// <returns>Returns a numeric value or null - of the specified type.</returns>
        private object GetFromCleanText(NumericDataMode type)
        {
            // Uses the stored ValueText and allows null.
            return GetFromCleanText(this.ValueText, type, true);
        }

        /// <summary>
        /// Converts the specified string to a number using invariantculture.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="type"></param>
        /// <returns>Returns a numeric value or null - of the specified type.</returns>
		private object GetFromCleanText(string text, NumericDataMode type)
		{
			// Allows null, so empty or unparsable text returns null.
			return GetFromCleanText(text, type, true);
		}

        /// <summary>
        /// Converts the current cleantext to a number using invariantculture.
        /// </summary>
        /// <param name="type"></param>
        /// <returns>Returns a numeric value or NaN - if the target is double.</returns>
        private object GetFromCleanText(NumericDataMode type, bool allowNull)
        {
            return GetFromCleanText(this.ValueText, type, allowNull);
        }

        /// <summary>
        /// Converts the specified string to a number using invariantculture.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="type"></param>
        /// <param name="allowNull">If null is allowed. If not and how to resolve this.</param>
        /// <returns>Returns a numeric value or null/NaN - if the target is double.</returns>
        private object GetFromCleanText(string text, NumericDataMode type, bool allowNull)
        {
            // Empty text skips parsing and stays NaN. Parsing uses the invariant culture, which
            // matches how the setters write ValueText, and any caught parse failure also leaves
            // NaN.
            double dbl = double.NaN;
            if (text.Length > 0)
            {
                try
                {
                    dbl = Convert.ToDouble(text, CultureInfo.InvariantCulture);
                }
                catch (ArgumentException /* e */ )
                {
                }
                catch (FormatException /* e */ )
                {
                }
                catch (InvalidCastException /* e */ )
                {
                }
                catch (OverflowException /* e */ )
                {
                    // On overflow the value saturates: a leading minus gives double.MinValue and
                    // text without a minus gives double.MaxValue, so the integer conversions below
                    // clamp to their type limits.
                    dbl = text.IndexOf('-') > 1 ? 0 : (text.IndexOf('-') == 0 ? double.MinValue : double.MaxValue);
                }
            }
            // Without allowNull, an empty or bad value becomes the AllowsNaN substitute, which
            // stays NaN for a nullable editor.
            if (!allowNull && double.IsNaN(dbl))
            {
                dbl = AllowsNaN;
            }
            // A value that is still NaN becomes null when allowed; otherwise it becomes a typed
            // default: NaN for Double and Float, formatted empty text for Text, and zero for the
            // rest.
            if (double.IsNaN(dbl))
            {
                if (allowNull)
                    return null;
                switch (type)
                {
                    case NumericDataMode.Double: return double.NaN;
                    case NumericDataMode.Float: return float.NaN;
                    case NumericDataMode.Decimal: return new decimal(0);
                    case NumericDataMode.Text: return GetTxt(string.Empty);
                    case NumericDataMode.Long: return (long)0;
                    case NumericDataMode.Ulong: return (ulong)0;
                    case NumericDataMode.Int: return (int)0;
                    case NumericDataMode.Uint: return (uint)0;
                    case NumericDataMode.Short: return (short)0;
                    case NumericDataMode.Ushort: return (ushort)0;
                    case NumericDataMode.Sbyte: return (sbyte)0;
                    case NumericDataMode.Byte: return (byte)0;
                    default: return 0;
                }
            }
            // Clamping happens in clean-text units before any conversion, so the typed results
            // below stay within MinValue and MaxValue.
            dbl = ValidateRange(dbl);
            decimal dcm = new decimal(0);
            // For magnitudes above 0.001 and safely inside the decimal range, the original text is
            // parsed again as a decimal to keep its exact digits. Zero, tiny or huge values, and
            // exponent text, which decimal parsing rejects by default, leave dcm at 0 and take the
            // double path below.
            if ((dbl < (double)(decimal.MaxValue - 10) && dbl > 0.001) || (dbl > (double)(decimal.MinValue + 10) && dbl < -0.001))
            {
                try
                {
                    dcm = Convert.ToDecimal(text, CultureInfo.InvariantCulture);
                }
                catch (ArgumentException /* e */ )
                {
                }
                catch (FormatException /* e */ )
                {
                }
                catch (InvalidCastException /* e */ )
                {
                }
            }
            if (dcm != new decimal(0))
            {
                // The decimal came from the unclamped text, so it is range-checked again and
                // replaced by the clamped value when outside. Example: text "700", MaxValue 5 and
                // DisplayFactor 100 give 500.
                double check = ValidateRange((double)(double)dcm);
                if (check != (double)(double)dcm)
                    dcm = (decimal)(double)check;
                switch (type)
                {
                    case NumericDataMode.Double: return dbl;
                    case NumericDataMode.Float: return (float)(float)dcm;
                    // Integer conversions saturate within 100 of a type limit, which keeps the
                    // cast away from the range edge where converting a double could overflow. For
                    // example, "2147483600" in Int mode returns int.MaxValue.
                    case NumericDataMode.Long:
                        return (dbl >= long.MaxValue - 100) ? long.MaxValue :
                            (dbl <= long.MinValue + 100) ? long.MinValue : (long)dcm;
                    case NumericDataMode.Ulong:
                        return (dbl >= ulong.MaxValue - 100) ? ulong.MaxValue :
                            (dbl <= 0) ? (ulong)0 : (ulong)dcm;
                    case NumericDataMode.Int:
                        return (dbl >= (double)int.MaxValue - 100) ? int.MaxValue :
                            (dbl <= (double)int.MinValue + 100) ? int.MinValue : (int)dcm;
                    case NumericDataMode.Uint:
                        return (dbl >= (double)uint.MaxValue - 100) ? uint.MaxValue :
                            (dbl <= 0) ? (uint)0 : (uint)dcm;
                    case NumericDataMode.Short:
                        return (dbl >= short.MaxValue - 100) ? (short)short.MaxValue :
                            (dbl <= short.MinValue + 100) ? (short)short.MinValue : (short)dcm;
                    case NumericDataMode.Ushort:
                        return (dbl >= ushort.MaxValue - 100) ? (ushort)ushort.MaxValue :
                            (dbl <= 0) ? (ushort)0 : (ushort)dcm;
                    case NumericDataMode.Sbyte:
                        // Sbyte and byte clamp only at the type edge, since a margin of 100
                        // would swallow most of their range.
                        return (dbl >= sbyte.MaxValue) ? (sbyte)sbyte.MaxValue :
                            (dbl <= sbyte.MinValue) ? (sbyte)sbyte.MinValue : (sbyte)dcm;
                    case NumericDataMode.Byte:
                        return (dbl >= byte.MaxValue) ? (byte)byte.MaxValue :
                            (dbl <= 0) ? (byte)0 : (byte)dcm;
                    case NumericDataMode.Text: return GetTxt(dcm);
                }
                // Decimal mode, and any mode without a case here, returns the exact decimal.
                return dcm;
            }
            switch (type)
            {
                case NumericDataMode.Decimal:
                    // Three all-ones 32-bit parts with scale 0 form decimal.MaxValue, and with the
                    // sign set they form decimal.MinValue.
                    return (dbl >= (double)(decimal.MaxValue - 10)) ? new decimal(-1, -1, -1, false, 0) :
                            (dbl <= (double)(decimal.MinValue + 10)) ? new decimal(-1, -1, -1, true, 0) : (decimal)dbl;
                case NumericDataMode.Float:
                    return (dbl >= float.MaxValue) ? float.MaxValue :
                            (dbl <= float.MinValue) ? float.MinValue : (float)dbl;
                case NumericDataMode.Long:
                    return (dbl >= long.MaxValue - 100) ? long.MaxValue :
                        (dbl <= long.MinValue + 100) ? long.MinValue : (long)dbl;
                case NumericDataMode.Ulong:
                    return (dbl >= ulong.MaxValue - 100) ? ulong.MaxValue :
                        (dbl <= 0) ? (ulong)0 : (ulong)dbl;
                case NumericDataMode.Int:
                    return (dbl >= (double)int.MaxValue - 100) ? int.MaxValue :
                        (dbl <= (double)int.MinValue + 100) ? int.MinValue : (int)dbl;
                case NumericDataMode.Uint:
                    return (dbl >= (double)uint.MaxValue - 100) ? uint.MaxValue :
                        (dbl <= 0) ? (uint)0 : (uint)dbl;
                case NumericDataMode.Short:
                    return (dbl >= short.MaxValue - 100) ? (short)short.MaxValue :
                        (dbl <= short.MinValue + 100) ? (short)short.MinValue : (short)dbl;
                case NumericDataMode.Ushort:
                    return (dbl >= ushort.MaxValue - 100) ? (ushort)ushort.MaxValue :
                        (dbl <= 0) ? (ushort)0 : (ushort)dbl;
                case NumericDataMode.Sbyte:
                    return (dbl >= sbyte.MaxValue) ? (sbyte)sbyte.MaxValue :
                        (dbl <= sbyte.MinValue) ? (sbyte)sbyte.MinValue : (sbyte)dbl;
                case NumericDataMode.Byte:
                    return (dbl >= byte.MaxValue) ? (byte)byte.MaxValue :
                        (dbl <= 0) ? (byte)0 : (byte)dbl;
                // Text mode formats the double through GetTxt(object).
                case NumericDataMode.Text: return GetTxt(dbl);
            }
            // Double mode, and modes without a case, return the clamped double.
            return dbl;
        }

        /// <summary>
        /// Cleans the text parameter so that only valid numbers remain.
        /// </summary>
        /// <returns></returns>
        protected virtual string SetTxt(string value)
        {
            // Empty input and the NullText placeholder both clear the value.
            if (value == null || value.Length == 0 || value.Equals(this.NullText))
                return String.Empty; // Use default value instead.
            // Upper-casing lets a lower-case 'e' exponent match the 'E' checks below.
            value = value.ToUpper(CultureInfo.InvariantCulture);
            char ch;
            // dot and minus are the invariant characters from GetDot and GetMinus, the same ones
            // the clean text is parsed with.
            char dot = this.GetDot();
            char minus = this.GetMinus();
            char dot2 = dot; // For DataMode.Text
            int ix;
			NumberFormatInfo nf = this.NumberFormat;
			// Currency and percent editors remove the first occurrence of the culture symbol
			// before digits are collected.
			if (this._editType == 5) // Currency
			{
				string curSym = nf.CurrencySymbol;
				int symLen = curSym == null ? 0 : curSym.Length;
				if (symLen > 0 && (ix = value.IndexOf(curSym)) >= 0)
					value = value.Remove(ix, symLen);
			}
			if (this._editType == 6) // Percent
			{
				string curSym = nf.PercentSymbol;
				int symLen = curSym == null ? 0 : curSym.Length;
				if (symLen > 0 && (ix = value.IndexOf(curSym)) >= 0)
					value = value.Remove(ix, symLen);
			}
            string decStr;
            // In Text mode, a culture decimal separator longer than one character supplies its
            // first character as dot2; otherwise dot2 keeps the invariant dot.
            if (this.DataMode == NumericDataMode.Text)
            {
				decStr = nf.NumberDecimalSeparator; // For numbers.
				if (this._editType > 4)
					// For currency and percent editors.
					decStr = (this._editType == 5 ? nf.CurrencyDecimalSeparator : nf.PercentDecimalSeparator);
                if (decStr != null && decStr.Length > 1)
                    dot2 = decStr[0];
            }
            // An exponent counts only when 'E' is not the first character, follows a digit or dot,
            // and is followed by a digit, '+' or the minus sign. The text is then cut at the first
            // non-digit after that, so "1.5E3KG" becomes "1.5E3".
            int ePowIndex = value.IndexOf('E');
            bool ePower = ePowIndex > 0 && ePowIndex + 1 < value.Length;
            if (ePower)
            {
                ix = ePowIndex;
                ch = value[ix - 1];
                ePower = (ch >= '0' && ch <= '9') || ch == dot || ch == dot2;
                if (ePower)
                {
                    ch = value[ix = ix + 1];
                    ePower = (ch >= '0' && ch <= '9') || ch == '+' || ch == minus;
                    while (ePower && ++ix < value.Length)
                    {
                        ch = value[ix];
                        if (ch < '0' || ch > '9')
                            value = value.Substring(0, ix);
                    }
                }
            }

            // Parentheses on both sides, or a minus sign anywhere except right after the exponent
            // 'E', mark the value negative, and the sign is re-added as a leading minus after
            // cleaning. Example: "(1,234)" becomes "-1234", while "1E-3" stays positive.
            bool negative = value.IndexOf('(') >= 0 && value.IndexOf(')') >= 0;
            if (!negative)
            {
                ix = value.IndexOf(minus); // For culture settings where the minus-sign doesn't precede the number. Like nl-BE.
                if (ix-- >= 0 && (!ePower || ix < 0 || value[ix] != 'E'))
                    negative = true;
            }
            // Clean string.
            StringBuilder sb = new StringBuilder();
            bool dotUsed = false;
            // Only the first dot2 is kept; every other character that is not a digit or part of
            // the exponent is dropped, which removes group separators, spaces, signs and symbols.
            for (ix = 0; ix < value.Length; ix++)
            {
                ch = value[ix];
                if (!dotUsed && ch == dot2)
                {
                    sb.Append(ch);
                    dotUsed = true;
                    continue;
                }
                if (ch >= '0' && ch <= '9')
                {
                    sb.Append(ch);
                    continue;
                }
                if (ePower)
                {
                    // The 'E' and an exponent sign are kept only at their positions in the
                    // uncleaned value.
                    if (ix == ePowIndex || ix == (ePowIndex + 1) && (ch == minus || ch == '+'))
                    {
                        sb.Append(ch);
                        continue;
                    }
                }
            }
            // A numericFactorState above 1, as set by the design-time Value setter, rescales the
            // text by DisplayFactor before the sign is added.
            if (numericFactorState > 1)
                AdjustTextForFactor(sb, dot, dot2, ePower);
            if (negative)
                sb.Insert(0, minus);
            return sb.ToString();
        }

        /// <summary>
        /// Multiplies or divides the sb contents to match the DisplayFactor.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="dot1">Currently used dot/</param>
        /// <param name="dot2">What is truly the dot assuming syntax "123.456.789".</param>
        /// <param name="ePower"></param>
        private void AdjustTextForFactor(StringBuilder str, char dot1, char dot2, bool ePower)
        {
            int df = DisplayFactor;
            int len = str.Length;
            if (df < 10 || len < 1)
                return;   // Nothing to do...
            // Analyze dot position - dotChar.
            int exp = 0;
            // DisplayFactor is a power of ten, so exp counts its zeros: 100 gives 2.
            while (df > 1)
            {
                df /= 10;
                exp++;
            }
            // Move index to end of string or to end of base.
            int i = ePower ? 0 : len;
            while (++i < len)
            {
                if (str[i] == 'E')
                    break;
            }
            // In exponent form the factor is added to the exponent, so "1.5E3" with factor 100
            // becomes "1.5E5".
            if (i < len)
            {
                // Multiply/Divide exponent.
                int expon = int.Parse(str.ToString(i + 1, len - i - 1), CultureInfo.InvariantCulture);
                str.Length = i + 1; // Include the 'E'.
                str.Append((expon + exp).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                // Multiply/Divide value.
                int j = 0;
                // Otherwise the dot is removed, exp zeros are appended, and the dot is put back
                // exp places to the right. Example: "12.5" with factor 100 becomes "12500" and
                // then "1250.0", and "7" becomes "700".
                i = -1;
                while (++i < len)
                {
                    if (str[i] == dot1 || str[i] == dot2)
                        break;
                }
                if (i < len)
                {
                    // The character that was found is reused, so the text keeps whichever of the
                    // two dot forms it had.
                    dot1 = str[i];
                    str.Remove(i, 1);
                }
                while (j++ < exp)
                    str.Append('0');
                // No dot is put back when the text had none or ended with it.
                if (i < len - 1)
                    str.Insert(i + exp, dot1);
            }
        }

        /// <summary>
        /// The text value returned by GetTxt is consumed by to the text editors.
        /// Assumes that the this.ValueText is clean and valid. The text will be cleaned by the min and max decimals.
        /// Also used when changing the Numeric mode.
        /// </summary>
        /// <returns></returns>
        private string GetTxt()
        {
            // validateLimits makes NumberToString read ValueDouble and clamp it instead of
            // formatting the raw text, and it is cleared after the call.
            this.validateLimits = true;
            string str = GetTxt(this.ValueText);
            this.validateLimits = false;
            return str;
        }

        /// <summary>
        /// Formats a value (clean text, a number or empty) for display using the culture's number
        /// group separator, group sizes and negative pattern, with decimals limited by
        /// MaxDecimalPlaces when that is set.
        /// </summary>
        protected virtual string GetTxt(object val)
        {
            NumberFormatInfo nf = NumberFormat;
            int nart = nf.NumberNegativePattern;
            int decDig = nf.NumberDecimalDigits;
            string minus = nf.NegativeSign;
            // A missing negative sign falls back to "-", negative pattern 1 and two decimals.
            if (minus == null)
            {
                minus = "-";
                nart = 1;
                decDig = 2;
            }
            string dot = nf.NumberDecimalSeparator;
            if (dot == null)
                dot = ".";
            string comma = nf.NumberGroupSeparator;
            if (comma == null)
                comma = ",";
            int[] thou = nf.NumberGroupSizes;
            if (thou == null || thou.Length == 0)
                thou = new int[] { 3 };

            // A set MaxDecimalPlaces replaces the culture's decimal digits as the limit passed to
            // NumberToString.
            int maxDec = this.MaxDecimalPlaces.GetValueOrDefault(-1);
            if (maxDec >= 0)
                decDig = maxDec;
            StringBuilder str = NumberToString(val, decDig, dot);
            if (str == null)
                return string.Empty;
            // endOfInteger was left by NumberToStringNoLimit as the index just after the last
            // integer digit.
            int end = endOfInteger;
            // The leading minus is removed so that grouping counts only digits, and end moves back
            // by one with it.
            bool negVal = str.Length > 0 && (str[0] == this.GetMinus() || str[0] == '-');
            if (negVal)
            {
                str.Remove(0, 1);
                end--;
            }

            // Separators are inserted from the right: end walks down and a separator goes in after
            // each full group. Example: "1234567" with sizes {3} becomes "1,234,567", while sizes
            // {3,2} give "12,34,567".
            int groupBy = thou[0];
            int index = 0;
            int ct = groupBy; // Count
            if (groupBy > 0)
            {
                while (--end > 0)
                {
                    if (--ct == 0)
                    {
                        str.Insert(end, comma);
                        if (++index < thou.Length)
                        {
                            // A non-positive later size stops reading the size list by pushing
                            // index past it, and the last positive size keeps repeating.
                            if (thou[index] > 0)
                                groupBy = thou[index];
                            else
                                index = 1000;
                        }
                        ct = groupBy;
                        if (ct < 1) // So that we do not loop forever.
                            break;
                    }
                }
            }

            if (negVal)
            {
                // The sign is added back following NumberNegativePattern: 0 wraps the number in
                // parentheses, 2 adds a space after the sign, 3 and 4 put the sign at the end (4
                // with a space), and any other value prefixes it.
                switch (nart)
                {
                    case 0: str.Append(')').Insert(0, '('); break;
                    case 2: str.Insert(0, ' ').Insert(0, nf.NegativeSign); break;
                    case 3: str.Append(nf.NegativeSign); break;
                    case 4: str.Append(' ').Append(nf.NegativeSign); break;
                    default: str.Insert(0, nf.NegativeSign); break;
                }
            }
            return str.ToString();
        }

        /// <summary>
        /// Converts the passed object to a numeric string to use when rendering / Get & SetText etc.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="decPlaces"></param>
        /// <param name="dot"></param>
        /// <returns></returns>
        internal StringBuilder NumberToString(object val, int decPlaces, string dot)
        {
            if (this.validateLimits)
            {
                // In limited mode the val argument is replaced: numericFactorState 1 makes
                // ValueDouble return the stored number without dividing by DisplayFactor, and the
                // state is then set back to 0.
                this.numericFactorState = 1; // To avoid DisplayFactor during this conversion.
                double dv = this.ValueDouble;
                this.numericFactorState = 0; // Restor original settings.
                // Empty values become the AllowsNaN substitute, and real values are clamped.
                if (double.IsNaN(dv))
                    dv = this.AllowsNaN;
                else
                    dv = this.ValidateRange(dv);
                val = dv;
            }
            StringBuilder str = NumberToStringNoLimit(val, decPlaces, dot);
            if (str != null)
                return str;
            // If the value cannot be formatted, a nullable editor (AllowsNaN is NaN) shows nothing
            // and any other editor shows zero.
            if (double.IsNaN(this.AllowsNaN)) // if null value for numerictype not allowed
                return null;

            // Value is not valid.
            return NumberToStringNoLimit(0.0, decPlaces, dot);
        }

		/// <summary>
		/// Converts the passed object to a numeric string to use when rendering / Get & SetText etc.
		/// </summary>
		/// <param name="val"></param>
		/// <param name="decPlaces"></param>
		/// <param name="dot"></param>
		/// <returns></returns>
		private StringBuilder NumberToStringNoLimit(object val, int decPlaces, string dot)
		{
			// Returns the value as invariant digits, rounded and cut to decPlaces and padded to
			// MinDecimalPlaces, with the separator dot swapped in, and sets endOfInteger; null
			// means there is nothing to show.
			NumericDataMode mode = this.DataMode;
			if (val == null)
				return null;
			if (val is string)
			{
				if (((string)val).Length == 0)
					return null;
				// Text-mode strings are cleaned first and then parsed as Double; other modes parse
				// straight into their own type.
				if (this.DataMode == NumericDataMode.Text)
					val = SetTxt((string)val);
				val = GetFromCleanText((string)val, mode == NumericDataMode.Text ? NumericDataMode.Double : mode);
			}
			if ((val is double && double.IsNaN((double)val)) ||
				(val is float && float.IsNaN((float)val)) || val == null)
				return null;
			// MinDecimalPlaces raises decPlaces when it is larger; a null minimum reads as -1 and
			// changes nothing here.
			int min = this.MinDecimalPlaces.GetValueOrDefault(-1);
			if (min > decPlaces)
				decPlaces = min;
			// Text mode is formatted through the Double or Float path, depending on the parsed
			// type.
			if (mode == NumericDataMode.Text)
				mode = (val is double ? NumericDataMode.Double : NumericDataMode.Float);

			String str = string.Empty;
			// Zeros of these integer types go straight to "0".
			if ((0).Equals(val) || (0L).Equals(val) || ((short)0).Equals(val) || ((sbyte)0).Equals(val))
				str = "0";
			else
			{
				try
				{
					// Integer modes are formatted invariantly; a value of another boxed type fails
					// the unboxing cast and falls back to ToString below.
					switch (mode)
					{
						case NumericDataMode.Long: str = ((long)val).ToString(CultureInfo.InvariantCulture); break;
						case NumericDataMode.Ulong: str = ((ulong)val).ToString(CultureInfo.InvariantCulture); break;
						case NumericDataMode.Int: str = ((int)val).ToString(CultureInfo.InvariantCulture); break;
						case NumericDataMode.Uint: str = ((uint)val).ToString(CultureInfo.InvariantCulture); break;
						case NumericDataMode.Short: str = ((short)val).ToString(CultureInfo.InvariantCulture); break;
						case NumericDataMode.Ushort: str = ((ushort)val).ToString(CultureInfo.InvariantCulture); break;
						case NumericDataMode.Sbyte: str = ((sbyte)val).ToString(CultureInfo.InvariantCulture); break;
						case NumericDataMode.Byte: str = ((byte)val).ToString(CultureInfo.InvariantCulture); break;
						default:
							decimal dec = 0.0m;
							double dbl = double.NaN;
							bool lclString = false;
							// Float and double values are rounded to decPlaces; anything else is
							// tried as a decimal and rounded the same way.
							if (lclString = val is float)
								dbl = (double)(float)val;
							else if (lclString = val is double)
								dbl = (double)val;
							else
							{
								try
								{
									dec = Math.Round((decimal)val, decPlaces);
								}
								catch (InvalidCastException)
								{
									str = null;
									break;
								}
							}
							if (lclString)
							{
								if (double.IsNaN(dbl))
									break;
								dbl = Math.Round(dbl, decPlaces);
								// Values within 0.001 of zero or near the decimal limits are
								// formatted as a double, which may use the exponent form handled
								// below; all others go through decimal to get plain digits.
								if (dbl >= (double)(decimal.MaxValue - 10) || dbl <= (double)(decimal.MinValue + 10) ||
									(dbl > -0.001 && dbl < 0.001))
								{
									str = dbl.ToString(CultureInfo.InvariantCulture);
									break;
								}
								else
									dec = (decimal)(double)dbl;
							}
							str = dec.ToString(CultureInfo.InvariantCulture);
							break;
					}
				}
				catch (ArgumentException /* e */ )
				{
					// An ArgumentException, such as Math.Round rejecting the decimal count, sends
					// the value to the ToString fallback.
					str = null;
				}
				catch (FormatException /* e */ )
				{
					str = null;
				}
				catch (InvalidCastException /* e */ )
				{
					str = null;
				}
			}
			if (str == null)
			{
				try { str = val.ToString(); }
				catch (ArgumentException /* e */ ) { return null; }
				catch (FormatException /* e */ ) { return null; }
				if (str == null || str.Length == 0)
					return null;
				// Make sure the decimal separator matches current culture's info.
				str = str.Replace(dot, this.GetDot().ToString(CultureInfo.InvariantCulture));
			}
			// At this point str is parsed and (more or less) valid
			str = str.ToUpper(CultureInfo.InvariantCulture);
			bool ePower = false;
			int ePowerIndex = str.IndexOf('E');
			bool negAdd = false;
			// In exponent form a leading sign is stripped and remembered in negAdd, so the digit
			// shifting below works on the mantissa alone.
			if (ePowerIndex > 0)
			{
				negAdd = str[0] == '-';
				if (ePower = str[0] == '+' || negAdd)
				{
					str = str.Substring(1);
					ePowerIndex--;
				}
			}

			int decPlaceIndex = str.IndexOf(this.GetDot());
			StringBuilder sb = new StringBuilder(str);
			int len = sb.Length;
			// A positive exponent above 1 removes the dot and shifts the digits left, padding with
			// zeros: "1.5E+20" becomes 15 followed by 19 zeros, with no decimal part.
			if (ePowerIndex > 0)
			{
				int exponent = Convert.ToInt32(str.Substring(ePowerIndex + 1), CultureInfo.InvariantCulture);
				// When there is a positive exponent, do without a decimal point.
				if (exponent > 1)
				{
					if (decPlaceIndex < 0)
						decPlaceIndex = ePowerIndex;
					else
					{
						sb.Remove(decPlaceIndex, 1);
						ePowerIndex--;
						len--;
					}
					sb.Length = ePowerIndex;

					if (decPlaceIndex + exponent < ePowerIndex)
						sb.Length = decPlaceIndex + exponent;
					else
						while (decPlaceIndex + exponent > ePowerIndex++)
							sb.Append('0');
					decPlaceIndex = -1;
				}
				else if (exponent < 0) // Make sure value as a placeholder before dot. But don't
				{
					// take the existing decimal point placeholder into consideration - count
					// from after exponent.
					sb.Length = ePowerIndex;
					if (decPlaceIndex == 0)
						sb.Insert(0, '0');
					else if (decPlaceIndex < 0)
					{
						decPlaceIndex = sb.Length;
						sb.Append(this.GetDot());
					}
					// Negative number - move digits following dp to before.
					while (exponent++ < 0)
					{
						// A negative exponent drops the exponent part and moves the dot left once
						// per step, adding leading zeros: "1.5E-5" becomes "0.000015".
						decPlaceIndex--;
						if (decPlaceIndex > 0)
							sb.Remove(decPlaceIndex + 1, 1).Insert(decPlaceIndex, this.GetDot());
						else if (decPlaceIndex == 0 && sb[0] != '0')
							sb.Remove(1, 1).Insert(0, this.GetDot()).Insert(0, '0');
						else
							sb.Insert(2, '0');
					}
					// After the shift the dot sits at index 1, just after the single leading zero.
					decPlaceIndex = 1;
				}
			}

			len = sb.Length;
			if (decPlaceIndex >= 0) // There will always be at least 1 digit before the decimal point.
			{
				// Modes ordered after Float, and a decPlaces below 1, drop everything from the dot
				// on; otherwise digits past decPlaces are cut, since the value was already
				// rounded.
				if (mode > NumericDataMode.Float || decPlaces < 1)
					sb.Length = decPlaceIndex;
				else if (len > decPlaceIndex + decPlaces)
					sb.Length = decPlaceIndex + decPlaces + 1; // include the decimal separator.
				// The invariant dot is replaced by the dot string passed in.
				if (decPlaceIndex < sb.Length)
					sb.Remove(decPlaceIndex, 1).Insert(decPlaceIndex, dot);
				// len now marks the end of the integer digits for the grouping done in GetTxt.
				len = decPlaceIndex; // end of integer digits. This is reached if no postdigts present.
			}

			// A min of 0 adds nothing, a null MinDecimalPlaces (-1) pads to decPlaces, and a
			// positive min pads to that many decimals. Example: "12.5" with min 2 becomes "12.50".
			if (min != 0)
			{
				if (min < 0)
					min = decPlaces;
				if ((decPlaceIndex < 0 && min > 0) || sb.Length == decPlaceIndex)
				{
					sb.Append(dot);
					while (min-- > 0)
						sb.Append('0');
				}
				else
					while (sb.Length < decPlaceIndex + min + 1)
						sb.Append('0');
			}

			if (negAdd)
			{
				sb.Insert(0, '-'); // Helps in case of ePow stuff.
				// The restored sign moves the integer end by one, which GetTxt undoes when it
				// strips the minus.
				len++;
			}

			// GetTxt reads this field right after the call returns, so no other formatting may run
			// in between.
			this.endOfInteger = len;

			return sb;
		}

        /// <summary>
        /// Gets the dot/decimal separator currently used.
        /// </summary>
        /// <returns></returns>
        internal char GetDot()
        {
            // Cached after the first call and taken from invariant formatting of 2.5, with '.' as
            // the fallback, so it matches the separator used to parse ValueText.
            if (this.dotChar != (char)0)
                return dotChar;
            string str = (2.5).ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (str.Length > 2) // otherwise it cannot be deducted.
            {
                char ch = str[1];
                if (ch < '0' || ch > '9')
                    return dotChar = ch;
            }
            return dotChar = '.';
        }

        /// <summary>
        /// Gets the minus sign currently used.
        /// </summary>
        /// <returns></returns>
        internal char GetMinus()
        {
            // Cached the same way as GetDot, taken from invariant formatting of -2 with '-' as the
            // fallback.
            if (this.minusChar != (char)0)
                return minusChar;
            string str = (-2).ToString(CultureInfo.InvariantCulture);
            if (str.Length > 1) // otherwise it cannot be deducted.
            {
                char ch = str[0];
                if (ch < '0' || ch > '9')
                    return minusChar = ch;
            }
            return minusChar = '-';
        }
        #endregion // Private Methods

        #region Client Side Events
		/// <summary>
		/// Supplies the display text written first by RenderProps.
		/// </summary>
		private string GetString()
		{
			return this.GetClientText();
		}
        #endregion // Client Side Events

        #region WebNumericEditorProp
        /// <summary>
        /// Appends, in order: the quoted display text, the server and client decimal separators
        /// joined, the group separator, the minus sign, the unit symbol, the positive and negative
        /// patterns, DataMode as a number, the maximum and minimum decimals, DisplayFactor, the min
        /// limit, max limit and null value each as a 0 or "1,value" entry, NegativeCssClass and the
        /// group sizes. The client depends on this order.
        /// </summary>
        public override void RenderProps(StringBuilder str)
        {
            NumberFormatInfo nf = this.NumberFormat;
            // The client separator comes from the thread's culture, which can differ from Culture.
            NumberFormatInfo nfClient = Thread.CurrentThread == null || Thread.CurrentThread.CurrentCulture == null ? nf : Thread.CurrentThread.CurrentCulture.NumberFormat;
            if (nfClient == null)
                nfClient = nf;
            string posPattern = "n";
            string negPattern = "-n";
            string decSep = null;
            string decSepClient = null;
            string groupSep = null;
            string unitSep = string.Empty;
            int[] thou = null;
            int decDig = 2; // Default
            string minus = nf.NegativeSign;

            switch (this._editType)
            {
                case 5: // Currency
                    decSep = nf.CurrencyDecimalSeparator;
                    decSepClient = nfClient.CurrencyDecimalSeparator;
                    // Culture pattern numbers are mapped to templates in which n stands for the
                    // number and $ for the unit symbol.
                    switch (nf.CurrencyPositivePattern)
                    {
                        case 1: posPattern = "n$"; break;
                        case 2: posPattern = "$ n"; break;
                        case 3: posPattern = "n $"; break;
                        default: posPattern = "$n"; break;
                    }
                    switch (nf.CurrencyNegativePattern)
                    {
                        case 1: negPattern = "-$n"; break;
                        case 2: negPattern = "$-n"; break;
                        case 3: negPattern = "$n-"; break;
                        case 4: negPattern = "(n$)"; break;
                        case 5: negPattern = "-n$"; break;
                        case 6: negPattern = "n-$"; break;
                        case 7: negPattern = "n$-"; break;
                        case 8: negPattern = "-n $"; break;
                        case 9: negPattern = "-$ n"; break;
                        case 10: negPattern = "n $-"; break;
                        case 11: negPattern = "$ n-"; break;
                        case 12: negPattern = "$ -n"; break;
                        case 13: negPattern = "n- $"; break;
                        case 14: negPattern = "($ n)"; break;
                        case 15: negPattern = "(n $)"; break;
                        default: negPattern = "($n)"; break;
                    }
                    decDig = nf.CurrencyDecimalDigits;
                    groupSep = nf.CurrencyGroupSeparator;
                    thou = nf.CurrencyGroupSizes;
                    if ((unitSep = nf.CurrencySymbol) == null)
                        unitSep = "$";
                    break;
                case 6: // Percent
                    // Percent patterns use the same templates, with $ standing for the percent
                    // symbol.
                    switch (nf.PercentPositivePattern)
                    {
                        case 1: posPattern = "n$"; break;
                        case 2: posPattern = "$n"; break;
                        default: posPattern = "n $"; break;
                    }
                    switch (nf.PercentNegativePattern)
                    {
                        case 1: negPattern = "-n$"; break;
                        case 2: negPattern = "-$n"; break;
                        default: negPattern = "-n $"; break;
                    }
                    decDig = nf.PercentDecimalDigits;
                    decSep = nf.PercentDecimalSeparator;
                    decSepClient = nfClient.PercentDecimalSeparator;
                    groupSep = nf.PercentGroupSeparator;
                    thou = nf.PercentGroupSizes;
                    if ((unitSep = nf.PercentSymbol) == null)
                        unitSep = "%";
                    break;
                default:
                    decSep = nf.NumberDecimalSeparator;
                    decSepClient = nfClient.NumberDecimalSeparator;
                    if (decSep != null)
                    {
                        // Negative patterns not listed here, including 1, keep "-n".
                        switch (nf.NumberNegativePattern)
                        {
                            case 0: negPattern = "(n)"; break;
                            case 2: negPattern = "- n"; break;
                            case 3: negPattern = "n-"; break;
                            case 4: negPattern = "n -"; break;
                        }
                    }
                    decDig = nf.NumberDecimalDigits;
                    groupSep = nf.NumberGroupSeparator;
                    thou = nf.NumberGroupSizes;
                    break;
            }
            // Without a usable decimal separator the editor falls back to "." and two decimals.
            if (decSep == null || decSep.Length == 0)
            {
                decSep = ".";
                decDig = 2;
            }
            if (decSepClient == null || decSepClient.Length == 0)
                decSepClient = decSep;

            // With UseHiddenDivWrapper, grouping is turned off and the sign is forced to a plain
            // leading "-".
            if (UseHiddenDivWrapper)
            {
                thou = new int[] { 0 };
                minus = "-";
                negPattern = "-n";
            }
            // The '-' placeholders in the pattern are replaced by the culture sign.
            if (minus == null)
                minus = "-";
            else if (negPattern.IndexOf('-') >= 0)
                negPattern = negPattern.Replace("-", minus);
            if (groupSep == null)
                groupSep = ",";
            if (thou == null || thou.Length == 0)
                thou = new int[] { 3 };

            NumericDataMode mode = this.DataMode;
            // Plain numeric editors in modes ordered after Float show no decimals.
            if (mode > NumericDataMode.Float && this._editType == 4)
                decDig = 0;

            str.Append('\"').Append(this.ToClientString(this.GetString())).Append("\",\"");
            str.Append(this.ToClientString(decSep)).Append(this.ToClientString(decSepClient)).Append("\",\"");
            str.Append(this.ToClientString(groupSep)).Append("\",\"");
            str.Append(ToClientString(minus)).Append("\",\"");
            str.Append(this.ToClientString(unitSep)).Append("\",\"");
            str.Append(posPattern).Append("\",\"");
            str.Append(negPattern).Append("\",");
            str.Append((int)mode).Append(',');
            int min = this.MinDecimalPlaces.GetValueOrDefault(-1);
            int max = this.MaxDecimalPlaces.GetValueOrDefault(-1);
            // max is raised to min when both are set, min then raises decDig, and an unset value
            // on either side is sent as decDig.
            if (max < min && max >= 0)
                max = min;
            if (min > decDig)
                decDig = min;
            str.Append(max >= 0 ? max : decDig).Append(',');
            str.Append(min >= 0 ? min : decDig).Append(',');
            str.Append(this.DisplayFactor.ToString(CultureInfo.InvariantCulture)).Append(',');

            double limit = this.MinValue;
            if (double.IsNaN(limit))
            {
                // An unset lower limit defaults to the minimum of the DataMode type, and to 0 for
                // unsigned types.
                switch (mode)
                {
                    case NumericDataMode.Float: limit = float.MinValue; break;
                    case NumericDataMode.Decimal: limit = (double)decimal.MinValue; break;
                    case NumericDataMode.Long: limit = long.MinValue; break;
                    case NumericDataMode.Int: limit = int.MinValue; break;
                    case NumericDataMode.Short: limit = short.MinValue; break;
                    case NumericDataMode.Sbyte: limit = sbyte.MinValue; break;
                    case NumericDataMode.Ulong: case NumericDataMode.Uint: case NumericDataMode.Ushort: case NumericDataMode.Byte: limit = 0.0; break;
                }
            }
            // MaxLength limits the digit count: the lower bound becomes decs-1 nines, leaving one
            // place for the sign, and the upper bound decs nines, replacing a wider or missing
            // limit. Example: MaxLength 5 gives -9999 and 99999, and decs is capped at 17.
            int decs = this.MaxLength;
            if (decs > 17)
                decs = 17;
            long limitLong = 0;
            if (decs > 0)
            {
                if (decs > 1)
                    limitLong = 9;
                for (int ix = 2; ix < decs; ix++)
                    limitLong = (limitLong * 10) + 9;
                if (double.IsNaN(limit) || limit < -limitLong)
                    limit = -limitLong;
            }
            // Limits are sent scaled by DisplayFactor to match clean-text units, and a NaN limit
            // is sent as the flag 0.
            if (!double.IsNaN(limit))
                str.Append("1,").Append((limit * this.DisplayFactor).ToString(CultureInfo.InvariantCulture));
            else
                str.Append('0');
            str.Append(',');
            limit = this.MaxValue;
            if (double.IsNaN(limit))
            {
                // An unset upper limit defaults to the maximum of the DataMode type.
                switch (mode)
                {
                    case NumericDataMode.Float: limit = float.MaxValue; break;
                    case NumericDataMode.Decimal: limit = (double)decimal.MaxValue; break;
                    case NumericDataMode.Long: limit = long.MaxValue; break;
                    case NumericDataMode.Ulong: limit = ulong.MaxValue; break;
                    case NumericDataMode.Int: limit = int.MaxValue; break;
                    case NumericDataMode.Uint: limit = uint.MaxValue; break;
                    case NumericDataMode.Short: limit = short.MaxValue; break;
                    case NumericDataMode.Ushort: limit = ushort.MaxValue; break;
                    case NumericDataMode.Sbyte: limit = sbyte.MaxValue; break;
                    case NumericDataMode.Byte: limit = byte.MaxValue; break;
                }
            }
            if (decs > 0)
            {
                if (decs == 1) // To be able to express -0-, -00-, -000- etc...
                    limitLong = 9;
                else
                    limitLong = (limitLong * 10) + 9;
                if (double.IsNaN(limit) || limit > limitLong)
                    limit = limitLong;
            }
            if (!double.IsNaN(limit))
                str.Append("1,").Append((limit * this.DisplayFactor).ToString(CultureInfo.InvariantCulture));
            else
                str.Append('0');
            str.Append(',');
            // The null value is sent unscaled, as AllowsNaN returns it.
            limit = this.AllowsNaN;
            if (!double.IsNaN(limit))
                str.Append("1,").Append(limit.ToString(CultureInfo.InvariantCulture));
            else
                str.Append('0');
            str.Append(',');
            str.Append('\"').Append(this.NegativeCssClass).Append("\",");
            // The first group size is always written, and later sizes follow until a non-positive
            // one ends the list.
            str.Append(thou[0]);
            for (int ix = 1; ix < thou.Length; ix++)
            {
                // Ignore the rest of the numbers if negative or 0,
                // 0 means the rest of the number will be thousand grouped 100.000,000,000,000,000...
                // Negative means the (first) grouping continues to the end 1000.000.000.000.. no matter what values are specified after.
                if (thou[ix] < 1)
                    return;
                str.Append(',').Append(thou[ix]);
            }
        }
        #endregion // WebNumericEditorProp

		#region event InvalidValue
		/// <summary>
		/// An event that will be fired when an InvalidValue occurs.
		/// </summary>
		[LocalizedDescription("LD_WebNumericEditor_E_InvalidValue")]
		[LocalizedCategory("LC_Action")]
		public event InvalidValueHandler InvalidValue
		{
			add
			{
				// Handlers are kept in the control's Events list under ServerEvent_InvalidValue.
				this.Events.AddHandler(ServerEvent_InvalidValue, value);
			}
			remove
			{
				this.Events.RemoveHandler(ServerEvent_InvalidValue, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="InvalidValue"/> event
		/// </summary>
		/// <param name="e">The <see cref="InvalidNumberEventArgs"/> instance containing the event data</param>
		protected internal virtual void OnInvalidValue(InvalidNumberEventArgs e)
		{
			// A null argument is ignored; otherwise any registered handler is called at once with
			// this control as sender.
			if (e == null)
				return;
			InvalidValueHandler handler = this.Events[ServerEvent_InvalidValue] as InvalidValueHandler;
			if (handler != null)
				handler(this, e);
		}
		#endregion // event InvalidValue

		#region Base Class Overrides

		protected internal override void SetPostValue(string value)
		{
            string[] values = null;
            // A posted value may carry extra fields separated by U+001E: the clean text first,
            // then a text and an InvalidValueType number used for InvalidNumberEventArgs.
            if (value.IndexOf('\u001E') >= 0)
            {
                values = value.Split(new char[] { '\u001E' });
                value = values[0];
            }
            // The first field is stored as clean text without passing through SetTxt.
            this.ValueText = value;
            // Fewer than three fields means there is no invalid-value information.
            if (values == null || values.Length < 3)
                return;
            InvalidValueType type = InvalidValueType.Invalid;
            try
            {
                // A type field that cannot be parsed leaves InvalidValueType.Invalid.
                type = (InvalidValueType)Convert.ToInt32(values[2], CultureInfo.InvariantCulture);
            }
            catch (ArgumentException /* e */ )
            {
            }
            catch (FormatException /* e */ )
            {
            }
            // The arguments take ValueDouble, so they hold the stored value divided by
            // DisplayFactor and clamped, and they are kept in the invalidValue field.
            this.invalidValue = new InvalidNumberEventArgs(values[1], type, this.ValueDouble);


		}

		protected override string[] GetExtraPropertiesToUpdate()
		{
            // Reports ValueText and NullValue to the base class as the extra properties to update.
            return new string[] { "ValueText", "NullValue" };
		}
		#endregion //Base Class Overrides
	}
}
