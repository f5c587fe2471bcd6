using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Globalization;
using Infragistics.Web.UI.Framework.AppStyling;

namespace Infragistics.Web.UI.DisplayControls
{
	/// <summary>
	/// The web ProgressBar displays various types of values using its progress fill element combined with an glass overlay and all subject to a CSS skinning and styling model.
	/// </summary>
	[ParseChildren(true)]
	[UltraLicense("WebProgressBar")]
	[PersistChildren(false)]
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [Designer("Infragistics.Web.UI.Design.WebProgressBarDesigner,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]	
	public class WebProgressBar : ControlMain
    {
		
		#region Member Variables
		/// <summary>
		/// Maps the localized "{Name}" placeholders to numeric slots "{0}"-"{5}", matching the
		/// order of the arguments Format passes to string.Format.
		/// </summary>
		private ListDictionary _tokens = new ListDictionary();
		#endregion //Member Variables

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="WebProgressBar"/> class.
		/// </summary>
		public WebProgressBar() : base()
		{			
			// Each key is later used as a regex pattern, so characters in the localized name are
			// matched as regex syntax.
			_tokens.Add("{" + SR.GetString("LD_ProgressValue") + "}", "{0}");
			_tokens.Add("{" + SR.GetString("LD_PercentProgress") + "}", "{1}");
			_tokens.Add("{" + SR.GetString("LD_RemainingProgress") + "}", "{2}");
			_tokens.Add("{" + SR.GetString("LD_PercentageRemaining") + "}", "{3}");
			_tokens.Add("{" + SR.GetString("LD_Min") + "}", "{4}");
			_tokens.Add("{" + SR.GetString("LD_Max") + "}", "{5}");
			// The defaults of 30x100 px match the DefaultValue attributes on Height and Width.
			Height = Unit.Pixel( 30 );
			Width =  Unit.Pixel( 100 );

			// set the default orientation
			this.Orientation = Orientation.Horizontal;
		}
		#endregion //Constructor
		#region Public Properties
		#region Behavior

		
        #region Orientation
        /// <summary>
        /// Gets or sets the how the progress bar will be laid out
        /// </summary>
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_P_Orientation")]
        [DefaultValue(Orientation.Horizontal)]
        public Orientation Orientation
		{
            // Slot numbers 1-15 each belong to one property; reusing a number would mix two values
            // in the RunBot.
            get { return (Orientation)this.RunBot.GetValue(1, Orientation.Horizontal); }
            set { this.RunBot.SetValue(1, value); }
        }		
		#endregion //Orientation

		#region FillDirection
		/// <summary>
		/// Gets or sets the FillDirection of ProgressFill element
		/// </summary>
		[LocalizedCategory("LC_Layout")]
		[LocalizedDescription("LD_P_FillDirection")]
        [DefaultValue(ProgressBarFillDirection.FromLeftOrTop)]
		public ProgressBarFillDirection FillDirection
		{
			get { return (ProgressBarFillDirection)RunBot.GetValue(2,ProgressBarFillDirection.FromLeftOrTop); }
			set { RunBot.SetValue(2, value); }
		}
		#endregion //FillDirection
		#region LabelFormatString
		/// <summary>
		/// Indicates the text and format string for percentage complete label within the Web UI ProgressBar. The placeholders like "{2}" can be used. "{0}" is the number of Value, "{1}" is the percentage of value, "{2}" is the number of Remaining, "{3}" is the percentage of remaining, "{4}" is the minimum and "{5}" is the maximum. The default display label is in form of {1}%, "10%". To change the displayed label format, assign this property with a format string. "Minimum:{4}, Maximum:{5}, Value:{0}" label text is looking like "Minimum:0, Maximum:100 ,Value:20".
		/// </summary>
		[LocalizedDescription("LD_P_LabelFormatString")]		
		[LocalizedCategory("LC_Label")]
        [DefaultValue("{1}%")]
		public string LabelFormatString
		{
			get { return RunBot.GetValue(3, "{1}%"); }
			// Both the raw string (slot 3) and its tokenized form (slot 4) are stored, but the
			// getters re-tokenize from slot 3.
			set { RunBot.SetValue( 3, value ); RunBot.SetValue(4, TokenizeFormatString( value ));  }
		}
		/// <summary>
		/// Gets the text and format string for that would be displayed including the percentage complete label within the Web UI ProgressBar
		/// </summary>
		[Browsable( false )]
		public string FormattedLabel
		{
			get 
			{
				// The label is rebuilt from the current Value, Minimum and Maximum each time it is
				// read.
				return Format( this.TokenizedLabelFormatString );
			}
		}

        [DefaultValue("{1}%")]
        [Browsable(false)]
        private string TokenizedLabelFormatString
        {
            get {
                // The tokenized form is recomputed on every read rather than taken from slot 4.
                return TokenizeFormatString(RunBot.GetValue(3, "{1}%"));
            }
        }
		/// <summary>
		/// Formats the specified format.
		/// </summary>
		/// <param name="tokenizedFormatString">A string with tokens.</param>
		/// <returns></returns>
		protected string Format(string tokenizedFormatString)
		{
			string formatString = tokenizedFormatString;
			
			double max  = this.Maximum;
			double min = this.Minimum;
			double val = FixedValue;
			// Truncated toward zero, for example min 0, max 200, value 55 gives (int)27.5 = 27.
			// When max equals min the division gives NaN or infinity, and the cast to int gives an
			// undefined result.
			int valPercentage = (int)(100.0 * ( val - min ) / ( max - min ));
			double remaining = max - val;
			// The two percentages always add up to 100, so with 27 here the remaining percentage
			// is 73.
			int remainingPercentage = 100 - valPercentage;
			// Format with the current culture; a brace in the text that is not a valid index
			// throws FormatException.
			formatString = string.Format(System.Globalization.CultureInfo.CurrentCulture, formatString, 
				val, 
				valPercentage, 
				remaining, 
				remainingPercentage,
				min,
				max );
			return formatString;
		}
		/// <summary>
		/// Tokenizes the format string.
		/// </summary>
		/// <param name="originalFormatString">A format string.</param>
		/// <returns></returns>
		private string TokenizeFormatString(string originalFormatString)
		{
			// Tokens are replaced case-insensitively, in the order they were added.
			string result = originalFormatString;
			Regex regex;
			foreach (DictionaryEntry entry in _tokens)
			{
				// A new Regex is built for each token on every call.
				regex = new Regex(entry.Key.ToString(), RegexOptions.IgnoreCase);
				result = regex.Replace(result, entry.Value.ToString());
			}
			return result;
		}		
		#endregion //LabelFormatString

		#region Tooltip
		/// <summary>
		/// Gets or sets the tooltip which reports the progress of loading the file.
		/// </summary>
		[LocalizedDescription("LC_ToolTip")]
		[LocalizedCategory("LC_Label")]
        [DefaultValue("{1}%")]
		public override string ToolTip
		{
			get { return RunBot.GetValue(14, "{1}%"); }
			// Slot 14 holds the raw tooltip and slot 15 its tokenized form.
			set { RunBot.SetValue( 14, value ); RunBot.SetValue( 15, TokenizeFormatString( value ));  }
		}

        [Browsable(false)]
        private string TokenizedTooltipFormatString
        {
            get
            {
                // The default here is empty, not the "{1}%" used by the ToolTip getter, so a
                // tooltip that was never set formats as empty.
                return TokenizeFormatString(RunBot.GetValue(14, ""));
            }
        }
		/// <summary>
		/// Gets the tooltip format string for that would be displayed including the percentage complete label within the Web UI ProgressBar
		/// </summary>
		[Browsable( false )]
		public string FormattedTooltip
		{
			get 
			{
				return Format( this.TokenizedTooltipFormatString );
			}
		}
		#endregion //Tooltip

		#region LabelAlignment
		/// <summary>
		/// Gets or sets the LabelAlignment of percent complete inside the progress bar
		/// </summary>
		[LocalizedDescription("LD_P_InnerLabelAlignment")]		
		[LocalizedCategory("LC_Label")]
        [DefaultValue(ProgressBarLabelAlignment.LeftOrTop)]
		public ProgressBarLabelAlignment LabelAlignment
		{
			get { return  (ProgressBarLabelAlignment)RunBot.GetValue(5,ProgressBarLabelAlignment.LeftOrTop); }
			set { RunBot.SetValue(5, value); }          
		}
		#endregion //LabelAlignment
		#endregion //Behavior

		#region Data

		#region Value
		/// <summary>
		/// Gets or sets the Value of the progressbar
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_P_Value")]
		[DefaultValue(0d)]
		public double Value
		{
			// The stored value is not clamped; FixedValue clamps it.
			get { return (double)RunBot.GetValue(6, 0d); }
			set { RunBot.SetValue(6, value); }			
		}
		#endregion //Value
	
		internal double FixedValue
		{
			get
			{
				double v = this.Value;
				// Clamped to [Minimum, Maximum], for example value 150 with max 100 gives 100; if
				// Minimum is greater than Maximum, Minimum wins.
				return Math.Max(Minimum, Math.Min( Maximum, v ) );
			}
		}
		
		#region Minimum
		/// <summary>
		/// Gets or sets the minimum value of ProgressBar
		/// </summary>		
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_P_Minimum")]
		[DefaultValue(0d)]
		public double Minimum
		{
			get { return (double)RunBot.GetValue(7, 0d); }
			set { RunBot.SetValue(7, value); }			
		}
		#endregion //Minimum
	
		#region Maximum
		/// <summary>
		/// Gets or sets the maximum value of progressbar
		/// </summary>		
		[LocalizedDescription("LD_P_Maximum")]		
		[LocalizedCategory("LC_Data")]
		[DefaultValue(100d)]
		public double Maximum
		{
			get { return (double)RunBot.GetValue(8, 100d); }
			set { RunBot.SetValue(8, value); }			
		}
		#endregion //Maximum
		#endregion //Data

		#region Layout

		#region Width Properties		

		/// <summary>
		/// Gets or sets the height of progressbar
		/// </summary>
		[LocalizedCategory("LC_Layout")]
		[LocalizedDescription("LD_P_Height")]
		[DefaultValue(typeof(Unit), "30")]
		public override Unit Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
			}
		}		

		/// <summary>
		/// Gets or sets the width of progressbar
		/// </summary>
		[LocalizedDescription("LD_P_Width")]		
		[LocalizedCategory("LC_Layout")]
		[DefaultValue(typeof(Unit), "100")]
	    public override Unit Width
		{
			get	{return base.Width;}
			set	{base.Width = value;}
		}

		#endregion //Width Properties

		#region SnapInterval
		/// <summary>
		/// Gets or sets the snap interval size
		/// </summary>
		[LocalizedDescription("LD_P_SnapInterval")]
		[LocalizedCategory("LC_Data")]
		[DefaultValue(typeof(Unit), "0")]
		public Unit SnapInterval
		{
			// The default is 0px, parsed with the current culture.
			get { return (Unit)RunBot.GetValue(9,Unit.Parse("0px", CultureInfo.CurrentCulture)); }
			set { RunBot.SetValue(9, value); }
		}
		#endregion //SnapInterval
		#region FillMode
		/// <summary>
		/// Gets or sets the loading the progress bar animation fill type
		/// </summary>
		[LocalizedCategory("LC_Layout")]
		[LocalizedDescription("LD_P_FillMode")]
		[DefaultValue(ProgressBarFillMode.Expose)]
		public ProgressBarFillMode FillMode
		{
			get { return (ProgressBarFillMode)RunBot.GetValue(10,ProgressBarFillMode.Expose); }
			set { RunBot.SetValue(10, value); }
		}
		#endregion //FillMode
		#endregion //Layout

		#region Animation
		/// <summary>
		/// Gets or sets threshold value for animation. "5" means that value has to update more than %5 in order to play animation.
		/// </summary>
		[DefaultValue(5d)]		
		[LocalizedCategory("LC_Animation")]
		[LocalizedDescription("LD_P_AnimationThreshold")]
		public double AnimationThreshold
		{
			// The stored double is cast to int, so 7.9 reads back as 7.
			get { return (int)RunBot.GetValue(11, 5d); }
			set { RunBot.SetValue(11, value); }
		}
		#region Type
		/// <summary>
		/// Indicates the ease type of animation. The default value is easein.
		/// </summary>
        [LocalizedDescription("LD_P_AnimationType")]
		[LocalizedCategory("LC_Animation")]
        [DefaultValue(AnimationEquationType.EaseIn)]
        public AnimationEquationType AnimationType
		{
            get { return (AnimationEquationType)RunBot.GetValue(12, AnimationEquationType.EaseIn); }
            set { RunBot.SetValue(12, value); }
		}
		#endregion //Type
		#region Duration
		/// <summary>
		/// Gets or sets the duration of the animation in milliseconds.
		/// </summary>
		[DefaultValue(200)]		
		[LocalizedDescription("LD_P_AnimationDuration")]
		[LocalizedCategory("LC_Animation")]
		public int AnimationDuration
		{
			get { return RunBot.GetValue(13,200); }
			set { RunBot.SetValue(13, value); }
		}
	
		#endregion //Duration

		#endregion //Animation
		
		#region ClientEvents

		/// <summary>
		/// Gets or sets the ClientEvents for the Progress bar
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_ClientEvents")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Behavior")]
		public ProgressBarClientEvents ClientEvents
		{
			get { return	(ProgressBarClientEvents)this.GetClientEventsObject() ; }			
		}

		protected override ClientEventsBase CreateClientEvents()
		{
			// Tracking starts at once when the control is already tracking view state, so changes
			// made later are saved.
			return new ProgressBarClientEvents(this, IsTrackingViewState);
		}

		#endregion //ClientEvents
		#region Misc

		protected override RunBot CreateRunBot()
		{
			// Every property of this control is stored in this bot through the numbered slots.
			return new ProgressBarBot(this);
		}

		protected override RendererBase CreateRenderer()
		{
			return new ProgressBarRenderer();
		}
		#endregion
		#endregion //Public Properties

		
	}
}
