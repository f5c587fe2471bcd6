using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Windows.Forms;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Class that defines css class names for various objects.
	/// </summary>
	public class SliderTickmarkCssClasses
	{
		// data codes for css clases
		const string TickmarksHolderRightCssClassID =  "CS0";
		const string TickmarkMajorRightCssClassID =    "CS1";
		const string TickmarkMinorRightCssClassID =    "CS2";
		const string TickmarkLastRightCssClassID =     "CS3";
	
		const string TickmarksHolderTopCssClassID =    "CS4";
		const string TickmarkMajorTopCssClassID =      "CS5";
		const string TickmarkMinorTopCssClassID =      "CS6";
		const string TickmarkLastTopCssClassID =       "CS7";

		const string TickmarksHolderBottomCssClassID = "CS8";
		const string TickmarkMajorBottomCssClassID =   "CS9";
		const string TickmarkMinorBottomCssClassID =   "CS10";
		const string TickmarkLastBottomCssClassID =    "CS11";

		const string TickmarksHolderLeftCssClassID =   "CS12";
		const string TickmarkMajorLeftCssClassID =     "CS13";
		const string TickmarkMinorLeftCssClassID =     "CS14";
		const string TickmarkLastLeftCssClassID =      "CS15";
		
		const string LabelsHolderCssClassID =          "CS16";
		const string LabelTopCssClassID =              "CS17";
		const string LabelBottomCssClassID =           "CS18";
		const string LabelLeftCssClassID =             "CS19";
		const string LabelRightCssClassID =            "CS20";
		const string LabelEdgeHorizCssClassID =        "CS21";
		const string LabelEdgeVertCssClassID =         "CS22";
		const string LabelFirstCssClassID =            "CS23";
		const string LabelLastCssClassID =             "CS24";
		/// <summary>
		/// Reset and IsEmpty build ids as "CS" + index for indexes 0 up to this count, so this
		/// number must match the CS constants above.
		/// </summary>
		const int NumberOfProps = 25;

		// reference to owner object
		private SliderTickmarks _owner;

		internal SliderTickmarkCssClasses( SliderTickmarks owner )
		{
			_owner = owner;
		}


		/// <summary>
		/// Gets or sets the CSS class name for the minor tickmarks displayed above the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMinorTopCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
	
		public string TickmarkMinorTopCssClass
		{
			get
			{
				return GetValue( TickmarkMinorTopCssClassID );
			}
			set
			{
				SetValue( TickmarkMinorTopCssClassID, value );
			}
		}	  
		/// <summary>
		/// Gets or sets the CSS class name for the major tickmarks displayed above the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMajorTopCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]

		public string TickmarkMajorTopCssClass
		{
			get
			{
				return GetValue( TickmarkMajorTopCssClassID );
			}
			set
			{
				SetValue( TickmarkMajorTopCssClassID, value );
			}
		}

		/// <summary>
		/// Gets or sets the CSS class name for the last tickmark displayed above the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkLastTopCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string TickmarkLastTopCssClass
		{
			get
			{
				return GetValue( TickmarkLastTopCssClassID );
			}
			set
			{
				SetValue( TickmarkLastTopCssClassID, value );
			}
		}


		/// <summary>
		/// Gets or sets the CSS class name for the minor tickmarks displayed below the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMinorBottomCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string TickmarkMinorBottomCssClass
		{
			get
			{
				return GetValue( TickmarkMinorBottomCssClassID );
			}
			set
			{
				SetValue( TickmarkMinorBottomCssClassID, value );
			}
		}	  
		/// <summary>
		/// Gets or sets the CSS class name for the major tickmarks displayed below the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMajorBottomCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string TickmarkMajorBottomCssClass
		{
			get
			{
				return GetValue( TickmarkMajorBottomCssClassID );
			}
			set
			{
				SetValue( TickmarkMajorBottomCssClassID, value );
			}
		}
        /// <summary>
        /// Gets or sets the CSS class name for the last tickmark displayed below the slider.
        /// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkLastBottomCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string TickmarkLastBottomCssClass
		{
			get
			{
				return GetValue( TickmarkLastBottomCssClassID );
			}
			set
			{
				SetValue( TickmarkLastBottomCssClassID, value );
			}
		}



		/// <summary>
		/// Gets or sets the CSS class name for the minor tickmarks displayed to the left of the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMinorLeftCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]		
	
		public string TickmarkMinorLeftCssClass
		{
			get
			{
				return GetValue( TickmarkMinorLeftCssClassID );
			}
			set
			{
				SetValue( TickmarkMinorLeftCssClassID, value );
			}
		}	  
		/// <summary>
		/// Gets or sets the CSS class name for the major tickmarks displayed to the left of the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMajorLeftCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string TickmarkMajorLeftCssClass
		{
			get
			{
				return GetValue( TickmarkMajorLeftCssClassID );
			}
			set
			{
				SetValue( TickmarkMajorLeftCssClassID, value );
			}
		}
		
		/// <summary>
		/// Gets or sets the CSS class name for the last tickmark displayed to the left of the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkLastLeftCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
			
		public string TickmarkLastLeftCssClass
		{
			get
			{
				return GetValue( TickmarkLastLeftCssClassID );
			}
			set
			{
				SetValue( TickmarkLastLeftCssClassID, value );
			}
		}



		/// <summary>
		/// Gets or sets the CSS class name for the minor tickmarks displayed to the right of the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMinorRightCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string TickmarkMinorRightCssClass
		{
			get
			{
				return GetValue( TickmarkMinorRightCssClassID );
			}
			set
			{
				SetValue( TickmarkMinorRightCssClassID, value );
			}
		}	  
        /// <summary>
        /// Gets or sets the CSS class name for the major tickmarks displayed to the right of the slider.
        /// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMajorRightCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string TickmarkMajorRightCssClass
		{
			get
			{
				return GetValue( TickmarkMajorRightCssClassID );
			}
			set
			{
				SetValue( TickmarkMajorRightCssClassID, value );
			}
		}
        /// <summary>
        /// Gets or sets the CSS class name for the last tickmark displayed to the right of the slider.
        /// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkLastRightCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
	
		public string TickmarkLastRightCssClass
		{
			get
			{
				return GetValue( TickmarkLastRightCssClassID );
			}
			set
			{
				SetValue( TickmarkLastRightCssClassID, value );
			}
		}



		/// <summary>
		/// Gets or sets the CSS class name for the labels displayed above the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelTopCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string LabelTopCssClass
		{
			get
			{
				return GetValue( LabelTopCssClassID );
			}
			set
			{
				SetValue( LabelTopCssClassID, value );
			}
		}

		/// <summary>
		/// Gets or sets the CSS class name for the labels displayed below the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelBottomCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string LabelBottomCssClass
		{
			get
			{
				return GetValue( LabelBottomCssClassID );
			}
			set
			{
				SetValue( LabelBottomCssClassID, value );
			}
		}

		/// <summary>
		/// Gets or sets the CSS class name for the first and last labels displayed above the slider or below the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelEdgeHorizCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string LabelEdgeHorizCssClass
		{
			get
			{
				return GetValue( LabelEdgeHorizCssClassID );
			}
			set
			{
				SetValue( LabelEdgeHorizCssClassID, value );
			}
		}

		
		/// <summary>
		/// Gets or sets the CSS class name for the labels displayed to the left of the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelLeftCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string LabelLeftCssClass
		{
			get
			{
				return GetValue( LabelLeftCssClassID );
			}
			set
			{
				SetValue( LabelLeftCssClassID, value );
			}
		}
		/// <summary>
		/// Gets or sets the CSS class name for the labels displayed to the right of the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelRightCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string LabelRightCssClass
		{
			get
			{
				return GetValue( LabelRightCssClassID );
			}
			set
			{
				SetValue( LabelRightCssClassID, value );
			}
		}

		/// <summary>
		/// Gets or sets the CSS class name for the first and last labels displayed to the left of the slider or to the right of the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelEdgeVertCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]		
		
		public string LabelEdgeVertCssClass
		{
			get
			{
				return GetValue( LabelEdgeVertCssClassID );
			}
			set
			{
				SetValue( LabelEdgeVertCssClassID, value );
			}
		}

		/// <summary>
		/// Gets or sets the CSS class name for the holder tag containing all the labels.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelsHolderCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string LabelsHolderCssClass
		{
			get
			{
				return GetValue( LabelsHolderCssClassID );
			}
			set
			{
				SetValue( LabelsHolderCssClassID, value );
			}
		}

		/// <summary>
		/// Gets or sets the CSS class name for the first label of the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelFirstCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string LabelFirstCssClass
		{
			get
			{
				return GetValue( LabelFirstCssClassID );
			}
			set
			{
				SetValue( LabelFirstCssClassID, value );
			}
		}

		/// <summary>
		/// Gets or sets the CSS class name for the last label of the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelLastCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string LabelLastCssClass
		{
			get
			{
				return GetValue( LabelLastCssClassID );
			}
			set
			{
				SetValue( LabelLastCssClassID, value );
			}
		}


		

		/// <summary>
		/// Gets or sets the CSS class name for the holder tag containing the tickmarks displayed above the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarksHolderTopCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string TickmarksHolderTopCssClass
		{
			get
			{
				return GetValue( TickmarksHolderTopCssClassID );
			}
			set
			{
				SetValue( TickmarksHolderTopCssClassID, value );
			}
		}

		/// <summary>
		/// Gets or sets the CSS class name for the holder tag containing the tickmarks displayed below the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarksHolderBottomCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string TickmarksHolderBottomCssClass
		{
			get
			{
				return GetValue( TickmarksHolderBottomCssClassID );
			}
			set
			{
				SetValue( TickmarksHolderBottomCssClassID, value );
			}
		}

		/// <summary>
		/// Gets or sets the CSS class name for the holder tag containing the tickmarks displayed to the left of the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarksHolderLeftCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string TickmarksHolderLeftCssClass
		{
			get
			{
				return GetValue( TickmarksHolderLeftCssClassID );
			}
			set
			{
				SetValue( TickmarksHolderLeftCssClassID, value );
			}
		}

		/// <summary>
		/// Gets or sets the CSS class name for the holder tag containing the tickmarks displayed to the right of the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarksHolderRightCssClass") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		
		public string TickmarksHolderRightCssClass
		{
			get
			{
				return GetValue( TickmarksHolderRightCssClassID );
			}
			set
			{
				SetValue( TickmarksHolderRightCssClassID, value );
			}
		}


		/// <summary>
		/// Without an owner every class name reads as empty text. SetValue below then ignores
		/// writes, so a class name set on an object with no owner is lost.
		/// </summary>
		internal string GetValue( string id )
		{
			if ( _owner != null )
			{
				return _owner.GetSubValue(id);
			}

			return string.Empty;
		}

		internal void SetValue( string id, string val )
		{
			if ( _owner != null )
			{
				_owner.SetSubValue(id, val);
			}
		}

		/// <summary>
		/// Resets the values for this object to their defaults.
		/// </summary>
		public void Reset()
		{
			// if no owner or owner doesn't actually save props in DB, get out
			if (_owner == null || !_owner.IsDataPossible)
				return;
			
			// Walks the ids "CS0" to "CS24", which are built from the loop counter. NumberOfProps
			// must equal the count of CS constants, and the constants must stay numbered with no
			// gaps, or some classes are never reset. Only non-empty slots are written, so slots
			// that were never set are left untouched.
			for (int c=0; c<NumberOfProps; c++)
			{
				string id = "CS" + c;
				if (GetValue(id).Length > 0)
					SetValue(id, string.Empty);
			}
		}

		/// <summary>
		/// Returns a boolean which indicates whether any of the sub properties have been set to non-default values. (Read-Only)
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		[ Browsable( false ) ]
		public bool IsEmpty 
		{
			get
			{
				// if no owner or owner doesn't actually save props in DB, return true
				if (_owner == null || !_owner.IsDataPossible)
					return true;

				// Uses the same "CS" + c numbering as Reset. Any non-empty class name makes the
				// object non-empty.
				for (int c=0; c<NumberOfProps; c++)
				{
					string id = "CS" + c;
					if (GetValue(id).Length > 0)
						return false;
				}
				return true;
			}
		}

        public override string ToString()
        {
            if (IsEmpty)
                return String.Empty;

            // Uses the localized marker text when it exists and is not empty, and the fixed
            // English text otherwise.
            string versionData = SR.GetString("LD_HasData");
            if (versionData != null && versionData.Length > 0)
                return versionData;

            return "(Has Data)";
        }

	}

	/// <summary>
	/// Represent the WebSlider Tickmarks property.
	/// </summary>
	public class SliderTickmarks : Infragistics.Web.UI.Framework.ObjectBase
	{
		// data codes for properties
		private const string LocationID = "A";
		private const string LabelLocationID = "B";
		private const string NumberOfMinorTickmarksID = "C";
		private const string NumberOfMajorTickmarksID = "D";
		private const string NumberOfLabelsID = "E";
		private const string FirstTickmarkValueID = "F";
		private const string LastTickmarkValueID = "G";
		
		private const string LabelFormatStringID = "P";
		private const string TickmarkClickActionID = "K";
		private const string TickmarkDoubleClickActionID = "L";
		private const string LabelClickActionID = "M";
		private const string LabelDoubleClickActionID = "N";
		private const string CustomLabelsTextID = "O";

		private const SliderTickmarksLocation DefaultLocation = SliderTickmarksLocation.Both;

		private const SliderTickmarkLabelLocation DefaultLabelLocation = SliderTickmarkLabelLocation.BottomOrRight;
		private const SliderTickmarkClickAction DefaultTickmarkClickAction = SliderTickmarkClickAction.None;
		private const SliderTickmarkClickAction DefaultTickmarkDoubleClickAction = SliderTickmarkClickAction.MoveToTick;
		private const SliderTickmarkLabelClickAction DefaultLabelClickAction = SliderTickmarkLabelClickAction.None;
		private const SliderTickmarkLabelClickAction DefaultLabelDoubleClickAction = SliderTickmarkLabelClickAction.MoveToLabel;
		private const int DefaultNumberOfLabels = 2;
		private const int DefaultNumberOfMajorTickMarks = 3;
		private const int DefaultNumberOfMinorTickMarks = 4;

		// object that holds the info for tickmark custom css class names
		private SliderTickmarkCssClasses _cssClasses = null;
		// reference to owner object
		private WebSlider _owner;

		internal SliderTickmarks( WebSlider owner, bool trackViewState ) : base(trackViewState)
		{
			_owner = owner;
		}

		/// <summary>
		/// Gets or sets the first tickmark value.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		[ LocalizedDescription("LD_SliderTickmarks_P_FirstTickmarkValue") ]
		[ NotifyParentProperty( true ) ]
		[ TypeConverter(typeof(ValueStringConverter)) ]
		public object FirstTickmarkValue
		{
			get
			{
				// Without an owner the value reads as null, and setting it does nothing.
				if (_owner != null)
					return _owner.StringToObject(_owner.FirstTickmarkValueAsString, true);
				return null;
			}
			set
			{
				if (_owner != null)
				{
					_owner.SetStringProp("FirstTickmarkValueAsString", value, true);
				}
			}
		}

		/// <summary>
		/// Indicates whether this item should be serialized.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		protected bool ShouldSerializeFirstTickmarkValue() 
		{
			// An empty string means the value was never set. The value is kept on the owner as
			// text, so its length decides whether it is written out.
			return _owner != null && _owner.FirstTickmarkValueAsString.Length > 0;
		}

		/// <summary>
		/// Resets this item to its default value.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public void ResetFirstTickmarkValue()
		{
			if (_owner != null)
				_owner.SetStringProp("FirstTickmarkValueAsString", string.Empty, true);
		}

		/// <summary>
		/// Gets or sets the last tickmark value.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		[ TypeConverter(typeof(ValueStringConverter)) ]
		[ LocalizedDescription("LD_SliderTickmarks_P_LastTickmarkValue") ]
		[ NotifyParentProperty( true ) ]
		public object LastTickmarkValue
		{
			get
			{
				if (_owner != null)
					return _owner.StringToObject(_owner.LastTickmarkValueAsString, true);
				return null;
			}
			set
			{
				if (_owner != null)
				{
					_owner.SetStringProp("LastTickmarkValueAsString", value, true);
				}
			}
		}

		/// <summary>
		/// Indicates whether this item should be serialized.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		protected bool ShouldSerializeLastTickmarkValue() 
		{
			return _owner != null && _owner.LastTickmarkValueAsString.Length > 0;
		}

		/// <summary>
		/// Resets this item to its default value.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public void ResetLastTickmarkValue()
		{
			if (_owner != null)
				_owner.SetStringProp("LastTickmarkValueAsString", string.Empty, true);
		}


		/// <summary>
		/// Gets or sets whether tickmarks are displayed above and/or below the slider element.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarks_P_Location") ]
		[ DefaultValue( DefaultLocation ) ]
		[ NotifyParentProperty( true ) ]
		
		public SliderTickmarksLocation Location
		{
			get
			{
				return (SliderTickmarksLocation) GetValue(LocationID, (int) DefaultLocation);
			}
			set
			{
				SetValue( LocationID, (int) value);
			}
		}

		/// <summary>
		/// Gets or sets whether labels are displayed above and/or below the slider element.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarks_P_LabelLocation") ]
		[ DefaultValue( DefaultLabelLocation ) ]
		[ NotifyParentProperty( true ) ]
		
		public SliderTickmarkLabelLocation LabelLocation
		{
			get
			{
				// Falls back to the same BottomOrRight value as DefaultLabelLocation. IsEmpty
				// relies on these staying equal.
				return (SliderTickmarkLabelLocation) GetValue(LabelLocationID, (int) SliderTickmarkLabelLocation.BottomOrRight);
			}
			set
			{
				SetValue( LabelLocationID, (int) value);
			}
		}

		/// <summary>
		/// Gets or sets the formatting string to display for tickmark labels.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarks_P_LabelFormatString") ]
		[ DefaultValue("") ]
		[ NotifyParentProperty( true ) ]
		[Localizable(true)]
		public string LabelFormatString
		{
			get
			{
				return GetValue(LabelFormatStringID, string.Empty);
			}
			set
			{
				SetValue( LabelFormatStringID, value);
			}
		}



		

		/// <summary>
		/// Gets or sets the number of minor tickmarks displayed on the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarks_P_NumberOfMinorTickmarks") ]
		[ DefaultValue( DefaultNumberOfMinorTickMarks ) ]
		[ NotifyParentProperty( true ) ]
		public int NumberOfMinorTickmarks
		{
			get
			{
				return GetValue(NumberOfMinorTickmarksID, DefaultNumberOfMinorTickMarks);
			}
			set
			{
				SetValue( NumberOfMinorTickmarksID, value);
			}
		}

		/// <summary>
		/// Gets or sets the number of major tickmarks displayed on the slider.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarks_P_NumberOfMajorTickmarks") ]
		[ DefaultValue( DefaultNumberOfMajorTickMarks ) ]
		[ NotifyParentProperty( true ) ]
		public int NumberOfMajorTickmarks
		{
			get
			{
				return GetValue(NumberOfMajorTickmarksID, DefaultNumberOfMajorTickMarks);
			}
			set
			{
				SetValue( NumberOfMajorTickmarksID, value);
			}
		}
		
		/// <summary>
		/// Gets or sets the number of labels (accross all tickmarks).
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarks_P_NumberOfLabels") ]
		[ DefaultValue( DefaultNumberOfLabels ) ]
		[ NotifyParentProperty( true ) ]
		public int NumberOfLabels
		{
			get
			{
				return GetValue(NumberOfLabelsID, DefaultNumberOfLabels);
			}
			set
			{
				SetValue( NumberOfLabelsID, value);
			}
		}

		/// <summary>
		/// Gets or sets the default action used when a tick is clicked.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarks_P_TickmarkClickAction") ]
		[ DefaultValue( SliderTickmarkClickAction.None ) ]
		[ NotifyParentProperty( true ) ]
		
		public SliderTickmarkClickAction TickmarkClickAction
		{
			get
			{
				return (SliderTickmarkClickAction) GetValue(TickmarkClickActionID, (int) DefaultTickmarkClickAction);
			}
			set
			{
				SetValue( TickmarkClickActionID, (int) value);
			}
		}

		/// <summary>
		/// Gets or sets the default action used when a tick is double clicked.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarks_P_TickmarkDoubleClickAction") ]
		[ DefaultValue( SliderTickmarkClickAction.MoveToTick ) ]
		[ NotifyParentProperty( true ) ]
		
		public SliderTickmarkClickAction TickmarkDoubleClickAction
		{
			get
			{
				return (SliderTickmarkClickAction) GetValue(TickmarkDoubleClickActionID, (int) DefaultTickmarkDoubleClickAction);
			}
			set
			{
				SetValue( TickmarkDoubleClickActionID, (int) value);
			}
		}

		/// <summary>
		/// Gets or sets the default action used when a label is clicked.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarks_P_LabelClickAction") ]
		[ DefaultValue( SliderTickmarkLabelClickAction.None ) ]
		[ NotifyParentProperty( true ) ]
		
		public SliderTickmarkLabelClickAction LabelClickAction
		{
			get
			{
				return (SliderTickmarkLabelClickAction) GetValue(LabelClickActionID, (int) DefaultLabelClickAction);
			}
			set
			{
				SetValue( LabelClickActionID, (int) value);
			}
		}

		/// <summary>
		/// Gets or sets the default action used when a label is double-clicked.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarks_P_LabelDoubleClickAction") ]
		[ DefaultValue( SliderTickmarkLabelClickAction.MoveToLabel ) ]
		[ NotifyParentProperty( true ) ]
		
		public SliderTickmarkLabelClickAction LabelDoubleClickAction
		{
			get
			{
				return (SliderTickmarkLabelClickAction) GetValue(LabelDoubleClickActionID, (int) DefaultLabelDoubleClickAction);
			}
			set
			{
				SetValue( LabelDoubleClickActionID, (int) value);
			}
		}



		/// <summary>
		/// Gets or sets the labels text for the various tickmarks separated by newlines.
		/// </summary>
		[ LocalizedDescription("LD_SliderTickmarks_P_CustomLabelsText") ]
		[ DefaultValue("") ]
		[ Editor( typeof(MultilineStringEditor), typeof(UITypeEditor) ) ]
		[ NotifyParentProperty( true ) ]
		
		public string CustomLabelsText
		{
			get
			{
				return GetValue(CustomLabelsTextID, string.Empty);
			}
			set
			{
				SetValue( CustomLabelsTextID, value);
			}
		}

		

		/// <summary>
		/// Gets or sets the CSS classes to define the appearance of the WebSlider tickmarks.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
		[ LocalizedDescription("LD_SliderTickmarks_P_CssClasses") ]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public SliderTickmarkCssClasses CssClasses
		{
			// Created on first use and bound to this object. Its values are kept in this object's
			// data under the CS ids, so the tickmark and css ids must not collide.
			get
			{
				if ( _cssClasses == null )
				{
					_cssClasses = new SliderTickmarkCssClasses( this );
				}
				return _cssClasses;
			}
		}
		/// <summary>
		/// Indicates whether any of the nested properties have been set to non-default values.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		protected bool ShouldSerializeCssClasses() 
		{
			// Reads the _cssClasses field and not the CssClasses property, so checking for data
			// never creates the css object just to ask about it.
			return _cssClasses != null && !_cssClasses.IsEmpty;
		}
		/// <summary>
		/// Resets any modified nested properties to their default values.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public void ResetCssClasses()
		{
			if (ShouldSerializeCssClasses())
				CssClasses.Reset();
		}
		
		
		
		



		/// <summary>
		/// Splits CustomLabelsText into one entry per tickmark. Returns null, not an empty array,
		/// when the text is empty, so callers must check for null. Carriage returns are removed
		/// first, so "\r\n" and "\n" both count as one break. For example "Low\r\n\r\nHigh" gives {
		/// "Low", "", "High" }.
		/// </summary>
		internal string[] GetLabels()
		{
			string val = CustomLabelsText;

			// return null if empty string
			if (val.Length == 0)
				return null;

			// strip out all \r characters
			val = val.Replace("\r", "");

			// split the string and place into an array
			return val.Split(new char[] {'\n'});
		}

		/// <summary>
		/// Sets the custom label text at the specified tickmark index.
		/// </summary>
		/// <param name="label">label text</param>
		/// <param name="index">tickmark index</param>
		public void SetCustomLabelAt(string label, int index)
		{
			// get out if wrong index
			if (index<0)
				return;

			// Reads the stored labels, changes one slot, and writes the whole text back. Any index
			// not set yet turns into an empty line, so SetCustomLabelAt("X", 2) on empty text
			// stores "\n\nX".
			string[] vals = this.GetLabels();
			// create the array if none was present
			if (vals == null)
				vals = new string[index + 1];
			else if (vals.Length <= index)
			{
				// extend the array
				string[] t = new string[index+1];
				// Copies the old labels into the larger array from the end to the start. Slots
				// past the old length stay null until one is assigned.
				int c = vals.Length;
				while(c-- > 0)
					t[c] = vals[c];

				vals = t;
			}

			// insert new value
			vals[index] = label;

			// string them all together
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Joins the labels with '\n' only, never "\r\n", and adds no trailing newline. Null
			// slots are written as empty text, so the count of lines always equals the array
			// length.
			int count = vals.Length;
			for (int c=0; c != count; c++)
			{
				label = vals[c];
				sb.Append( label == null ? string.Empty : label );

				// separate with a newline character if necessary
				if (c + 1 != count)
					sb.Append( '\n');
			}

			// save the string back
			this.CustomLabelsText = sb.ToString();
		}

		/// <summary>
		/// Returns the custom label text for the tickmark at the specified index
		/// </summary>
		/// <param name="index">tickmark index</param>
		/// <returns>label text</returns>
		public string GetCustomLabelAt(int index)
		{
			// get out if index is bad
			if (index<0)
				return string.Empty;

			// get the current labels
			string[] vals = this.GetLabels();

			// return empty string if no labels or tickmark index is bad
			if (vals == null || vals.Length <= index)
				return string.Empty;

			// get the label
			string label = vals[index];

			// A null slot can only come from an array built here. GetLabels never returns null
			// entries, but this check keeps the method returning empty text in every case.
			if (label != null)
				return label;

			return string.Empty;
		}
		
		
		
		

		internal string GetSubValue(string id)
		{
			// Nested css class names share this object's data store. Missing entries read as empty
			// text.
			return GetValue(id, string.Empty);
		}

		internal void SetSubValue(string id, string val)
		{
			SetValue(id, val);
		}

		/// <summary>
		/// Returns a Boolean that is read-only. Indicates whether all of the Tickmarks properties are set to their default values.
		/// </summary>
		
		public override bool IsEmpty 
		{
			// FirstTickmarkValue and LastTickmarkValue are stored on the owning WebSlider and not
			// in this object's data. They are checked before IsDataPossible so they still count
			// when this object keeps no data of its own.
			get
			{
				// FirstTickmarkValue and LastTickmarkValue are pass through non serialized properties,
				// so they have to be checked separately
				if (ShouldSerializeFirstTickmarkValue() || ShouldSerializeLastTickmarkValue())
					return false;

				// if no owner or owner doesn't actually save props in DB, return true
				if (!this.IsDataPossible)
					return true;

				// Every property compared here has to match the value its getter falls back to and
				// its DefaultValue attribute. If a default changes in one place only, the object
				// reports data that was never set, or drops data that was set.
				return	LabelFormatString.Length == 0 &&
						Location == SliderTickmarksLocation.Both &&
						LabelLocation == SliderTickmarkLabelLocation.BottomOrRight &&
						NumberOfLabels == DefaultNumberOfLabels &&
						NumberOfMajorTickmarks == DefaultNumberOfMajorTickMarks &&
						NumberOfMinorTickmarks == DefaultNumberOfMinorTickMarks &&
						TickmarkClickAction == DefaultTickmarkClickAction &&
						TickmarkDoubleClickAction == DefaultTickmarkDoubleClickAction &&
						LabelClickAction == DefaultLabelClickAction &&
						LabelDoubleClickAction == DefaultLabelDoubleClickAction &&
						CustomLabelsText.Length == 0 &&
						!ShouldSerializeCssClasses();
			}
		}

        public override string ToString()
        {
            if (IsEmpty)
                return String.Empty;

            string versionData = SR.GetString("LD_HasData");
            if (versionData != null && versionData.Length > 0)
                return versionData;

            return "(Has Data)";
        }

	}

	/// <summary>
	/// Represent the WebSlider Track property.
	/// </summary>
	public class SliderTrack : Infragistics.Web.UI.Framework.ObjectBase
	{
		// data codes for properties
		private const string FillValueModeID = "A";
		private const string ClickActionID = "B";
		private const string DoubleClickActionID = "C";
		private const string VisibleID = "D";

		// default property values
		private const SliderTrackFillValueMode DefaultFillValueMode = SliderTrackFillValueMode.All;
		private const SliderTrackClickAction DefaultClickAction = SliderTrackClickAction.MoveToPoint;
		private const SliderTrackClickAction DefaultDoubleClickAction = SliderTrackClickAction.None;

		// object that holds the info for track custom css class names
		private SliderTrackCssClasses _cssClasses = null;

		internal SliderTrack( bool trackViewState ) : base(trackViewState)
		{
		}

		/// <summary>
		/// Gets or sets how the slider area is to be filled.
		/// </summary>
		[ LocalizedDescription("LD_SliderTrack_P_FillValueMode") ]
		[ DefaultValue( DefaultFillValueMode ) ]
		[ NotifyParentProperty( true ) ]
		
		public SliderTrackFillValueMode FillValueMode
		{
			get
			{
				return (SliderTrackFillValueMode) GetValue(FillValueModeID, (int)DefaultFillValueMode);
			}
			set
			{
				SetValue( FillValueModeID, (int) value);
			}
		}

		/// <summary>
		/// Gets or sets whether the slider area is visible.
		/// </summary>
		[ LocalizedDescription("LD_SliderTrack_P_Visible") ]
		[ DefaultValue( true) ]
		[ NotifyParentProperty( true ) ]
		public bool Visible
		{
			get
			{
				// Visible defaults to true. IsEmpty treats only true as the default value.
				return GetValue(VisibleID, true);
			}
			set
			{
				SetValue( VisibleID, value);
			}
		}

		/// <summary>
		/// Gets or sets the default action when the user single clicks on the slider area outside the slider element.
		/// </summary>
		[ LocalizedDescription("LD_SliderTrack_P_ClickAction") ]
		[ DefaultValue( DefaultClickAction ) ]
		[ NotifyParentProperty( true ) ]
		
		public SliderTrackClickAction ClickAction
		{
			get
			{
				return (SliderTrackClickAction) GetValue(ClickActionID, (int) DefaultClickAction);
			}
			set
			{
				SetValue( ClickActionID, (int) value);
			}
		}

		/// <summary>
		/// Gets or sets the default action when the user double clicks on the slider area outside the slider element.
		/// </summary>
		[ LocalizedDescription("LD_SliderTrack_P_DoubleClickAction") ]
		[ DefaultValue( DefaultDoubleClickAction ) ]
		[ NotifyParentProperty( true ) ]
		
		public SliderTrackClickAction DoubleClickAction
		{
			get
			{
				return (SliderTrackClickAction) GetValue(DoubleClickActionID, (int) DefaultDoubleClickAction);
			}
			set
			{
				SetValue( DoubleClickActionID, (int) value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS classes to define the appearance of the WebSlider track.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
		[ LocalizedDescription("LD_SliderTrack_P_CssClasses") ]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public SliderTrackCssClasses CssClasses
		{
			get
			{
				if ( _cssClasses == null )
				{
					_cssClasses = new SliderTrackCssClasses( this );
				}
				return _cssClasses;
			}
		}
		/// <summary>
		/// Indicates whether any of the nested properties have been set to non-default values.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		protected bool ShouldSerializeCssClasses() 
		{
			// Reads the field directly, so no SliderTrackCssClasses object is created just to ask
			// whether it holds data.
			return _cssClasses != null && !_cssClasses.IsEmpty;
		}
		/// <summary>
		/// Resets any modified nested properties to their default values.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public void ResetCssClasses()
		{
			if (ShouldSerializeCssClasses())
				CssClasses.Reset();
		}
		
		



		internal string GetSubValue(string id)
		{
			return GetValue(id, string.Empty);
		}

		internal void SetSubValue(string id, string val)
		{
			SetValue(id, val);
		}
		
		/// <summary>
		/// Returns a Boolean that is read-only. Indicates whether all of the Track properties are set to their default values.
		/// </summary>
		public override bool IsEmpty 
		{
			get
			{
				// if no DB, stop
				if (!this.IsDataPossible)
					return true;

				// The values compared here must stay equal to the fallback values used by the
				// getters above, or an unchanged track is treated as having data.
				return	FillValueMode == SliderTrackFillValueMode.All &&
						ClickAction == SliderTrackClickAction.MoveToPoint &&
						DoubleClickAction == SliderTrackClickAction.None &&
						Visible == true &&
						!ShouldSerializeCssClasses();
			}
		}

        public override string ToString()
        {
            if (IsEmpty)
                return String.Empty;

            string versionData = SR.GetString("LD_HasData");
            if (versionData != null && versionData.Length > 0)
                return versionData;

            return "(Has Data)";
        }

	}
}
