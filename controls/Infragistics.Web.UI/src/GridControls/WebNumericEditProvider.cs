using System;
using System.ComponentModel;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.EditorControls;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// An Editor which uses a WebNumericEdit control to edit numeric values.
    /// </summary>
    [Obsolete("This class is obsolete. Use the NumericEditorProvider instead.")]
    public class WebNumericEditProvider : WebDataInputProviderBase
	{	
        #region Class Specific

        #region Constructor
		/// <summary>
		/// Constructor creates a new instance of a WebNumericEdit object.
		/// </summary>
		public WebNumericEditProvider()
			: base()
		{			
		}

		/// <summary>
		/// Constructor creates a new instance of a WebNumericEdit object and sets the ID property from the argument passed in.
		/// </summary>
		public WebNumericEditProvider( string id )
			: base()
		{
            if (id != null && id.Length > 0)
            {
                this.ID = id;
            }
		}
		#endregion

		#region Methods

		#region CanEditType
		/// <summary>
        /// Returns true if the editor is compatible with editing a column of the specified type.
		/// </summary>
        /// <param name="t">Type of the column to be edited.</param>
		/// <returns></returns>
		protected override bool CanEditType( Type t )
		{
			// Accepts the listed integral, floating and decimal types only; SByte and nullable
			// numeric types are not listed, so they return false.
			System.String typeName = t.FullName;
			switch (typeName)
			{
				case "System.Int16":
				case "System.Int32":
				case "System.Int64":
				case "System.UInt16":
				case "System.UInt32":
				case "System.UInt64":
				case "System.Decimal":
				case "System.Double":
				case "System.Single":
				case "System.Byte":
                    return true;
				default:
					return false;
			}
		}
		#endregion
		#endregion

		#region Properties

        #region Base Class Overrides

        #region Name

        /// <summary>
        /// Used to set the Name of the editor
        /// </summary>
        public override string Name
        {
            get
            {
                return "WebNumericEdit"; 
            }
        }
        #endregion //Name

        #region HorizontalAlign
        /// <summary>
        /// Gets/sets the horizontal alignment of the content within the element.
        /// </summary>
        /// <value>A <see cref="HorizontalAlign"/> enumeration value.</value>
        [DefaultValue(HorizontalAlign.Right)]
        public override HorizontalAlign HorizontalAlign
        {
            get
            {
                object val = this.GetEditorProp("HorizontalAlign");

                     if (val is HorizontalAlign)
                     {
                         return (HorizontalAlign)val;
                     }

                     // Numeric editors default to right alignment when nothing is stored,
                     // overriding the base default of NotSet.
                     return HorizontalAlign.Right;
            }
            set
            {
                // Storing through the base setter writes the same "HorizontalAlign" editor
                // property this getter reads.
                base.HorizontalAlign = value;
            }
        }
        #endregion //HorizontalAlign

        #endregion //Base Class Overrides

		#region MaxValue

		/// <summary>
		/// The maximum value that may be entered. If the value entered exceeds the maximum it is reset to the  maximum value.
		/// </summary>
		[DefaultValue( Double.NaN )]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WNEP_P_MaxValue")]
        public double MaxValue
		{
			get
			{
				object val = this.GetEditorProp("MaxValue");

				if (val is Double)
				{
					return (Double)val;
				}
				// NaN means no limit; an unset maximum reads as NaN.
				return Double.NaN;
			}
			set
			{
                this.SetEditorProp(value, "MaxValue");
			}
		}
		#endregion //MaxValue

		#region MinValue
		/// <summary>
		/// The minimum value that may be entered. If the value entered is below the minimum it is reset to the minimum value.
		/// </summary>
		[DefaultValue(Double.NaN)]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WNEP_P_MinValue")]
        public double MinValue
		{
			get
			{
				object val = this.GetEditorProp("MinValue");

				if (val is Double)
				{
					return (Double)val;
				}
				// As with MaxValue, NaN means no minimum.
				return Double.NaN;
			}
			set
			{
                SetEditorProp(value, "MinValue");
			}
		}
		#endregion //MinValue

		#region DataMode

		/// <summary>
		/// Determines the conversions into and out of the textbox.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(NumericDataMode.Double)]
        [LocalizedDescription("LD_WDG_WNEP_P_DataMode")]
        public NumericDataMode DataMode
		{
			get
			{
				object val = this.GetEditorProp("DataMode");

				if (val != null)
				{
                    // The stored value is an enum of the editor's own type; unboxing it to int and
                    // casting maps it by numeric value, so both enums must keep the same
                    // underlying values.
                    return (NumericDataMode)(int)val;
				}
				return NumericDataMode.Double;
			}
			set
			{
                // The setter reads the current value first so it can learn the editor's own enum
                // type.
                object val = base.GetEditorProp("DataMode");

                // Don't set it the editor teype is other
                if (val == null)
                {
                    // When the editor holds no DataMode, the assignment is silently ignored.
                    return;
                }

                // Converts by member name, so a name missing from the editor's enum makes
                // Enum.Parse throw.
                object convVal = System.Enum.Parse(val.GetType(), value.ToString());
                base.SetEditorProp(convVal, "DataMode");
			}
		}
		#endregion //DataMode

		#region MinDecimalPlaces

		/// <summary>
		/// Specifies the minimum number of digits to display after the decimal point during edit mode.
		/// </summary>
		[DefaultValue(MinDecimalPlaces.None)]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WNEP_P_MinDecimalPlaces")]
        public MinDecimalPlaces MinDecimalPlaces
		{
			get
			{
				object val = this.GetEditorProp("MinDecimalPlaces");

				if (val != null)
				{
                    // Same numeric mapping as DataMode; member values must line up between the two
                    // enums.
                    return (MinDecimalPlaces)(int)val;
				}
				return MinDecimalPlaces.None;
			}
			set
			{
                object val = base.GetEditorProp("MinDecimalPlaces");

                // Don't set it the editor teype is other
                if (val == null)
                {
                    return;
                }

                // Converted by name into the editor's enum type; a name with no match throws.
                object convVal = System.Enum.Parse( val.GetType(), value.ToString());
				base.SetEditorProp(convVal, "MinDecimalPlaces" ) ;
			}
		}
		#endregion //MinDecimalPlaces

		#region Culture
		/// <summary>
		/// Gets/Sets the System.Globalization.CultureInfo for this instance.
		/// </summary>
		/// <value><see cref="CultureInfo"/> specifying the numeric display format.</value>
		[NotifyParentProperty( true )]
		[Editor( typeof( System.Drawing.Design.UITypeEditor ), typeof( System.ComponentModel.CultureInfoConverter ) )]
		[LocalizedDescription( "LD_WDG_WNEP_P_Culture" )]
		public System.Globalization.CultureInfo Culture
		{
			get
			{
				object val = this.GetEditorProp("Culture");
				if ( val is System.Globalization.CultureInfo )
				{
					return (System.Globalization.CultureInfo)val;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if ( value != null )
				{
					// A culture equal to the thread culture is stored as null, so it tracks the
					// thread culture at run time.
					if ( value.Equals( System.Threading.Thread.CurrentThread.CurrentCulture ) )
					{
						value = null;
					}
				}

				this.SetEditorProp( value, "Culture" );
			}
		}

		#region ShouldSerializeCulture
        /// <summary>
        /// Determines whether the <b>Culture</b> property should be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable( EditorBrowsableState.Never ) ]
        protected bool ShouldSerializeCulture()
        {
            System.Globalization.CultureInfo ci = this.Culture;

            // Serialized only when set to a culture other than the current thread's.
            if ( ci == null || ci.Equals( System.Threading.Thread.CurrentThread.CurrentCulture ) )
            {
                return false;
            }

            return true;
        }
		#endregion //ShouldSerializeCulture	

		#region ResetCulture
/// <summary>
/// Resets the <b>Culture</b> property to its default value.
/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never ) ]
		public void ResetCulture( )
		{
			this.SetEditorProp( null, "Culture" );
		}
        #endregion //ResetCulture	

		#endregion //Culture	

		#region SpinButtonsDisplay
		/// <summary>
		/// Determines when to show the spin buttons.
		/// </summary>
		[DefaultValue(SpinButtonDisplay.None)]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WNEP_P_SpinButtonDisplay")]
        public SpinButtonDisplay SpinButtonsDisplay
		{
			get
			{
				object val = this.GetEditorProp("SpinButtons","Display");

				if (val != null)
				{
					// Same numeric mapping; returns None when the SpinButtons/Display entry is
					// absent.
					return (SpinButtonDisplay)(int)val;
				}
				return SpinButtonDisplay.None;
			}
			set
			{
                // If the editor has no spin-button display entry, the assignment is silently
                // ignored.
                object val = base.GetEditorProp("SpinButtons","Display");

                // Don't set it the editor teype is other
                if (val == null)
                {
                    return;
                }

                object convVal = System.Enum.Parse( val.GetType(), value.ToString());
                base.SetEditorProp(convVal, "SpinButtons", "Display");
			}
		}
		#endregion //SpinButtonsDisplay

		#region SpinButtonsDelta
		/// <summary>
		/// The amount spin buttons should increment and decrement the value of the control.
		/// </summary>
		[DefaultValue( 1d )]
		[NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WNEP_P_SpinButtonDelta")]
        public double SpinButtonsDelta
		{
			get
			{
				object val = this.GetEditorProp( "SpinButtons", "Delta" );

				if (val is Double)
				{
					return (Double)val;
				}
				// A delta of 1 is returned when unset, matching DefaultValue(1d).
				return 1d;
			}
			set
			{								
                this.SetEditorProp(value, "SpinButtons","Delta");
			}
		}
		#endregion //SpinButtonsDelta

		#region SpinButtonsWidth
		/// <summary>
		/// The width of the spin buttons.
		/// </summary>
		[DefaultValue( typeof( Unit ), @"" )]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_WNEP_P_SpinButtonWidth")]
        public Unit SpinButtonsWidth
		{
			get
			{
				object val = this.GetEditorProp("SpinButtons", "Width"); 
				if ( val is System.Web.UI.WebControls.Unit )
				{
					return (System.Web.UI.WebControls.Unit)val;
				}
				else
				{
					return System.Web.UI.WebControls.Unit.Empty;
				}

			}
			set
			{
                SetEditorProp(value, "SpinButtons", "Width");
			}

        }
        #endregion // SpinButtonsWidth

        #endregion //Properties

        #endregion
    }
}
