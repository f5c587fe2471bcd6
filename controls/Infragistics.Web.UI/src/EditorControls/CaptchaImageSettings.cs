/*
 * Holds the look and text-generation settings for a captcha image: size, noise levels, colours,
 * font, character set, text length and case rule. Every field starts from one of the defaults
 * declared at the top, and IsEmpty compares most properties against those defaults so ToString can
 * report whether anything was changed. The renderer copies the current captcha value into Text and
 * stores the whole object in Session under a per-render key, which is why the class is marked
 * Serializable. Width and Height are the only setters that reject values; CharacterSet also clears
 * Text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using WebButton = System.Web.UI.WebControls.ImageButton;
using WebButtonType = System.Web.UI.WebControls.ButtonType;
using WebButtonColumn = System.Web.UI.WebControls.ButtonColumnType;
using ImageButton = System.Web.UI.WebControls.ImageButton;
namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Class defining image settings of the Captcha image.
	/// </summary>
	[Serializable]
	public class CaptchaImageSettings
	{
		#region Members
		/// <summary>
		/// Defaults shared by field initialisers, the DefaultValue attributes and IsEmpty; changing
		/// one here without the matching attribute makes the designer treat the new default as a
		/// changed value.
		/// </summary>
		private    const            NoiseLevel          DefaultBackgroundNoise      = NoiseLevel.Medium;
		private    const			NoiseLevel          DefaultFontWarping          = NoiseLevel.Low;
		private    const			NoiseLevel          DefaultLinesNoise           = NoiseLevel.Medium;
		private    const			NoiseLevel          DefaultRotationNoise        = NoiseLevel.Low;
		private    const            FontStyle           DefaultFontStyle            = FontStyle.Bold;
		private    const            int                 DefaultFontSize             = 40;
		private    const            string              DefaultFontName             = "Comic Sans MS";
		private    const            string              DefaultCharSet              = "0123456789ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz";
		private    const            int                 DefaultTextLength           = 5;
		private    const            HatchStyle          DefaultBackgroundStyle      = HatchStyle.DashedHorizontal;
		private    const            bool                DefaultCaseSenistivity      = false;

		/// <summary>
		/// Pixel units; the DefaultValue strings "175" and "60" on Width and Height convert to
		/// these same pixel values, so a property left at its default is not persisted.
		/// </summary>
		internal static readonly    Unit                DefaultImageWidth           = Unit.Pixel(175);
		internal static readonly    Unit                DefaultImageHeight          = Unit.Pixel(60);
		private    static readonly  Color               DefaultTextColor            = Color.DarkGray;
		private    static readonly  Color               DefaultBackgroundColor      = Color.White;
		private    static readonly  Color               DefaultBackgroundStyleColor = DefaultBackgroundColor;
		/// <summary>
		/// One static generator shared by all instances and threads; it is only read inside the
		/// lock in Random.
		/// </summary>
		private    static           Random              RandomSeed                  = new Random();


		private bool       _enableRandomFonts     = false;	
		private bool       _enableCaseSensitivity = false;
		private Unit       _width                 = DefaultImageWidth;
		private Unit       _height                = DefaultImageHeight;
		private NoiseLevel _backgroundNoise       = DefaultBackgroundNoise;
		private NoiseLevel _fontWarping           = DefaultFontWarping;
		private NoiseLevel _linesNoise            = DefaultLinesNoise;
		private NoiseLevel _rotationNoise         = DefaultRotationNoise;
		private Color      _textColor             = DefaultTextColor;
		private Color      _backgroundColor       = DefaultBackgroundColor;
		/// <summary>
		/// Starts empty and is hidden from the designer; the renderer assigns the captcha value
		/// here just before saving these settings to Session.
		/// </summary>
		private string     _text                  = "";
		private string     _altText               = "";
		private string     _toolTip               = "";
		private FontStyle  _fontStyle             = DefaultFontStyle;
		private int        _fontSize              = DefaultFontSize;
		private string     _fontName              = DefaultFontName;
		private string     _charSet               = DefaultCharSet;
		private int        _length                = DefaultTextLength;
		private bool       _uniqueChars           = true;
		private HatchStyle _backgroundStyle       = DefaultBackgroundStyle;
		private Color      _backgroundStyleColor  = DefaultBackgroundStyleColor;

#endregion

		#region Constructor 
		/// <summary/>
        public CaptchaImageSettings()
        {
        }

		#endregion // Constructor 

		#region Public Properties

		/// <summary>
		/// Each call returns a new Random seeded from the shared generator, so callers get
		/// independent sequences without sharing state. The lock is needed because System.Random is
		/// not thread-safe and Next on the shared instance may run on several request threads at
		/// once.
		/// </summary>
		internal Random Random
		{
			get
			{
				lock ( RandomSeed )
				{
					return new System.Random( RandomSeed.Next() );
				}
			}
		}
		/// <summary>
		/// NotifyParentProperty makes the designer treat a change to this setting as a change to
		/// the owning control property, so the parent is marked dirty and re-serialized.
		/// </summary>
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_C_LP_Width")]
		[DefaultValue( typeof(Unit), "175" )]
		public Unit Width
		{
			get
			{
				return _width;
			}
			set
			{
				// Only the numeric Value is checked, not the unit type: Unit.Pixel(5) throws,
				// Unit.Pixel(175) passes, and Unit.Percentage(50) also passes because its Value is
				// 50.
				if (value.Value < 10 || value.Value > 1000)
					throw new Exception(SR.GetString("ImageWidthError"));
				_width = value;
			}
		}
		[LocalizedDescription("LD_C_LP_Height")]
		[DefaultValue( typeof(Unit), "60" )]
		[NotifyParentProperty( true )]
		public Unit Height
		{
			get
			{
				return _height;
			}
			set
			{
				// Same 10 to 1000 range as Width, applied to Value regardless of unit type, with
				// its own error resource key.
				if(  value.Value < 10 || value.Value > 1000 )
					throw new System.Exception( SR.GetString("LD_C_LE_HeightNotAccepted") );
				_height = value;
			}
		}
		[NotifyParentProperty( true )]
		[DefaultValue( NoiseLevel.Medium )]
		[LocalizedDescription("LD_C_LP_Noise")]
		public NoiseLevel BackgroundNoise
		{
			get
			{
				return _backgroundNoise;
			}
			set
			{
				_backgroundNoise = value;
			}
		}
		[NotifyParentProperty( true )]
		[DefaultValue( NoiseLevel.Low )]
		[LocalizedDescription("LD_C_LP_Warp")]
		public NoiseLevel FontWarping
		{
			get
			{
				return _fontWarping;
			}
			set
			{
				_fontWarping = value;
			}
		}
		[NotifyParentProperty( true )]
		[DefaultValue( NoiseLevel.Medium )]
		[LocalizedDescription("LD_C_LP_LinesNoise")]
		public NoiseLevel LinesNoise
		{
			get
			{
				return _linesNoise;
			}
			set
			{
				_linesNoise = value;
			}
		}

		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_C_LP_RotationNoise")]
		[DefaultValue( NoiseLevel.Low )]
		public NoiseLevel RotationNoise
		{
			get
			{
				return _rotationNoise;
			}
			set
			{
				_rotationNoise = value;
			}
		}
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_C_LP_TextColor")]
		[DefaultValue( typeof( Color ), "DarkGray" )]
		[Editor( "System.Drawing.Design.ColorEditor", typeof(System.Drawing.Design.UITypeEditor) )]
		[TypeConverter(typeof(WebColorConverter))]
		public Color TextColor
		{
			get
			{
				return _textColor;
			}
			set
			{
				_textColor = value;
			}
		}

		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_C_LP_BackgroundColor")]
		[DefaultValue( typeof( Color ), "White" )]
		[Editor("System.Drawing.Design.ColorEditor", typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(WebColorConverter))]
		public Color BackgroundColor
		{
			get
			{
				return _backgroundColor;
			}
			set
			{
				_backgroundColor = value;
			}
		}
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_C_LP_CaptchaText")]
		[Browsable( false )]
		[DefaultValue( "" )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
			}
		}
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_C_LP_CaptchaAltText")]
		[DefaultValue( "" )]
		public string AltText
		{
			get
			{
				return _altText;
			}
			set
			{
				_altText = value;
			}
		}
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_C_LP_CaptchaTooltip")]
		[DefaultValue( "" )]
		public string Tooltip
		{
			get
			{
				return _toolTip;
			}
			set
			{
				_toolTip = value;
			}
		}
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_C_LP_CharacterSet")]
		[DefaultValue( DefaultCharSet )]
		public string CharacterSet
		{
			get
			{
				return _charSet;
			}
			set
			{
				// Changing the character set empties Text, so whatever text was held before is
				// dropped and must be set again.
				_charSet = value;
				Text = "";
			}
		}
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_C_LP_TextLength")]
		[DefaultValue( DefaultTextLength )]
		public int TextLength
		{
			get
			{
				return _length;
			}
			set
			{
				_length = value;
			}
		}
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_C_LP_EnableUniqueChars")]
		[DefaultValue( true )]
		public bool EnableUniqueChars
		{
			get
			{
				return _uniqueChars;
			}
			set
			{
				_uniqueChars = value;
			}
		}
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_C_LP_CaptchaImageSettingsFontName")]
		[DefaultValue( DefaultFontName )]
		[Editor("System.Drawing.Design.FontNameEditor", typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(FontConverter.FontNameConverter))]
		public string FontName
		{
			get
			{
				return _fontName;
			}
			set
			{
				_fontName = value;
			}
		}
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_C_LP_CaptchaImageSettingsFontSize")]
		[DefaultValue( DefaultFontSize )]
		public int FontSize
		{
			get
			{
				return _fontSize;
			}
			set
			{
				_fontSize = value;
			}
		}
		[LocalizedDescription("LD_C_LP_CaptchaImageSettingsFontStyle")]
		[DefaultValue( DefaultFontStyle )]
		public FontStyle FontStyle
		{
			get
			{
				return _fontStyle;
			}
			set
			{
				_fontStyle = value;
			}
		}
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_C_LP_EnableRandomFonts")]
		[DefaultValue( false )]
		public bool EnableRandomFonts
		{
			get
			{
				return _enableRandomFonts;
			}
			set
			{
				_enableRandomFonts = value;
			}
		}
		[NotifyParentProperty( true )]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_P_EnableCaseSensitivity")]
		[DefaultValue( false )]
		public bool EnableCaseSensitivity
		{
			get
			{
				return _enableCaseSensitivity;
			}
			set
			{
				_enableCaseSensitivity = value;
			}
		}

		#endregion // Public Properties

		#region IsEmpty

		/// <summary/>
		public bool IsEmpty
		{
			get
			{
				// True only when each listed property equals its default and AltText and Tooltip
				// are null or empty. RotationNoise, TextLength, Text and the background hatch
				// style and colour are not compared, so changing only those still reports empty.
				return ( this.Width == DefaultImageWidth &&
					this.Height == DefaultImageHeight &&
					this.BackgroundNoise == DefaultBackgroundNoise &&
					this.LinesNoise == DefaultLinesNoise &&
					this.FontWarping == DefaultFontWarping &&
					this.TextColor == DefaultTextColor &&
					this.BackgroundColor == DefaultBackgroundColor &&
					string.IsNullOrEmpty( this.AltText ) &&
					this.CharacterSet == DefaultCharSet &&
					this.EnableCaseSensitivity == DefaultCaseSenistivity &&
					this.EnableRandomFonts == false &&
					this.EnableUniqueChars == true &&
					this.FontName  == DefaultFontName &&
					this.FontSize == DefaultFontSize &&
					this.FontStyle == DefaultFontStyle &&
					string.IsNullOrEmpty( this.Tooltip ) );
			}
		}

		#endregion // IsEmpty

		#region Overrides

		#region ToString

		/// <summary/>
		public override string ToString()
		{
			// Empty string for default settings, otherwise a localized resource string, so a
			// property grid shows text only when something was set.
			if ( this.IsEmpty )
				return string.Empty;
			return SR.GetString("LD_HasData");
		}

		#endregion //ToString
		#endregion //Overrides
	}



}
