using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Web.UI.EditorControls;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// The base for all grid editors based on the WebDataInput controls.
	/// </summary>
	public abstract class WebDataInputProviderBase : ExternalEditorProvider
	{
		#region Class Specific

		#region Properties

		#region Public

		#region Name
        /// <summary>
        /// The name of the editor.
        /// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ] 
        [Browsable(false)] 
		public abstract string Name { get; }
		#endregion //Name

		#region AssemblyName
		/// <summary>
		/// Retuns the name of the assemlby with the client side object equivalent
		/// </summary>
		public override string AssemblyName
		{
			get
			{
                return "Infragistics.WebUI.WebDataInput";
			}
		}
		#endregion //AssemblyName

		#region QualifiedAssemblyName
		/// <summary>
		/// Returns the AssemblyName including version, culture and publicToken information.
		/// </summary>
		public override string QualifiedAssemblyName
		{
			get
			{
				// Must agree with the deployed WebDataInput assembly's version and key.
				return this.AssemblyName + ", Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
			}
		}
		#endregion //QualifiedAssemblyName

		#region TypeName

		/// <summary>
		/// Returns the name of the client component to use for this UIElement
		/// </summary>
		public override string TypeName
		{
			get
			{
				// The client type is built from Name, so a Name of "WebNumericEdit" gives
				// "Infragistics.WebUI.WebDataInput.WebNumericEdit".
				return "Infragistics.WebUI.WebDataInput." + this.Name;
			}
		}
		#endregion //TypeName
		#endregion //Public

		#region Protected

		#region ClientObjectClassName

		/// <summary>
		/// Returns the name of the javascript type that the client-side component should use
		/// to create the client-side equivalent to this object when serialized over.
		/// </summary>
		protected override String ClientObjectClassName
		{
			get
			{
				// All WebDataInput-based providers share this single client class name.
				return "Infragistics.Web.UI.TextEditProvider";
			}
		}
		#endregion //ClientObjectClassName

        #endregion //Protected

		#region Private
		#region BackColor
		/// <summary>
		/// Gets/Sets the background color for this instance.
		/// </summary>
		/// <value>The background color of the element.</value>
		[DefaultValue( typeof( Color ), @"" )]
		[Editor( "Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WDIPB_P_BackColor" )]
		public Color BackColor
		{
			get
			{
				// Appearance properties here sit at the root of the editor path; a missing value
				// reads as Color.Empty.
				object val = this.GetEditorProp( "BackColor" );
				if ( val is Color )
				{
					return (Color)val;
				}
				else
				{
					return Color.Empty;
				}

			}
			set
			{
				this.SetEditorProp( value, "BackColor" );
			}

		}
		#endregion // BackColor

		#region ForeColor
		/// <summary>
		/// Gets/Sets the foreground color for this instance.
		/// </summary>
		/// <value>The foreground color of the element.</value>
		[DefaultValue( typeof( Color ), @"" )]
		[Editor( "Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WDIPB_P_ForeColor" )]
		public Color ForeColor
		{
			get
			{
				object val = this.GetEditorProp( "ForeColor" );
				if ( val is Color )
				{
					return (Color)val;
				}
				else
				{
					return Color.Empty;
				}
			}
			set
			{
				this.SetEditorProp( value, "ForeColor" );
			}

		}
		#endregion // ForeColor

		#region BorderColor
		/// <summary>
		/// Gets/Sets the border color for this instance.
		/// </summary>
		/// <value>The border color of the element.</value>
		[DefaultValue( typeof( Color ), @"" )]
		[NotifyParentProperty( true )]
		[Editor( "Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[LocalizedDescription( "LD_WDG_WDIPB_P_BorderColor" )]
		public Color BorderColor
		{
			get
			{
				object val = this.GetEditorProp( "BorderColor" );
				if ( val is Color )
				{
					return (Color)val;
				}
				else
				{
					return Color.Empty;
				}


			}
			set
			{
				this.SetEditorProp( value, "BorderColor" );
			}

		}
		#endregion // BorderColor

		#region BorderWidth
		/// <summary>
		/// Gets/Sets the border width for the element
		/// </summary>
		/// <value>The border width of the element.</value>
		[DefaultValue( typeof( Unit ), @"" )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WDIPB_P_BorderWidth" )]
		public Unit BorderWidth
		{
			get
			{
				object val = this.GetEditorProp( "BorderWidth" );
				if ( val is Unit )
				{
					return (Unit)val;
				}
				else
				{
					return Unit.Empty;
				}
			}
			set
			{
				this.SetEditorProp( value, "BorderWidth" );
			}

		}
		#endregion // BorderWidth

		#region BorderStyle
		/// <summary>
		/// Gets/Sets the border style for this instance.
		/// </summary>
		/// <value>The <see cref="BorderStyle"/> of the element.</value>
		[DefaultValue( typeof( BorderStyle ), @"NotSet" )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WDIPB_P_BorderStyle" )]
		public BorderStyle BorderStyle
		{
			get
			{
				object val = this.GetEditorProp( "BorderStyle" );
				if ( val is BorderStyle )
				{
					return (BorderStyle)val;
				}
				else
				{
					return BorderStyle.NotSet;
				}
			}
			set
			{
				this.SetEditorProp( value, "BorderStyle" );
			}

		}
		#endregion // BorderStyle

		#region FontSize
		/// <summary>
		/// Gets/Sets the font size of the input element.
		/// </summary>
		/// <value><see cref="FontUnit"/> of the element.</value>
		[DefaultValue( typeof( FontUnit ), @"" )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WDIPB_P_FontSize" )]
		public FontUnit FontSize
		{
			get
			{
				// Font settings are nested under "Font", so the path is Font then Size.
				object val = this.GetEditorProp("Font", "Size");
				if ( val is FontUnit )
				{
					return (FontUnit)val;
				}
				else
				{
					return FontUnit.Empty;
				}

			}
			set
			{
				this.SetEditorProp( value, "Font", "Size" );
			}

		}
		#endregion // FontSize

		#region FontName
		/// <summary>
		/// Gets/Sets the font name of the input element.
		/// </summary>
		/// <value>Font name string of the element.</value>
		[DefaultValue( @"" )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WDIPB_P_FontName" )]
		public string FontName
		{
			get
			{
				object val = this.GetEditorProp( "Font", "Name" );
				if ( val is String )
				{
					return (string)val;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				this.SetEditorProp( value, "Font", "Name" );
			}

		}
		#endregion // FontName

		#region FontBold
		/// <summary>
		/// Gets/Sets the font bold setting of the input element.
		/// </summary>
		/// <value>True if the element font is bold.</value>
		[DefaultValue( false )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WDIPB_P_FontBold" )]
		public bool FontBold
		{
			get
			{
				object val = this.GetEditorProp( "Font", "Bold" );
				if ( val is Boolean )
				{
					return (bool)val;
				}
				else
				{
					return false;
				}
			}
			set
			{
				this.SetEditorProp( value, "Font", "Bold" );
			}

		}
		#endregion // FontBold

		#region FontItalic
		/// <summary>
		/// Gets/Sets the font italic setting of the input element.
		/// </summary>
		/// <value>True if the element font is italic.</value>
		[DefaultValue( false )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WDIPB_P_FontItalic" )]
		public bool FontItalic
		{
			get
			{
				object val = this.GetEditorProp( "Font", "Italic" );
				if ( val is Boolean )
				{
					return (bool)val;
				}
				else
				{
					return false;
				}
			}
			set
			{
				this.SetEditorProp( value, "Font", "Italic" );
			}

		}
		#endregion // FontItalic

		#region HorizontalAlign
		/// <summary>
		/// Gets/sets the horizontal alignment of the content within the element.
		/// </summary>
		/// <value>A <see cref="HorizontalAlign"/> enumeration value.</value>
		[DefaultValue( HorizontalAlign.NotSet )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WDIPB_P_HorizontalAlign" )]
		public virtual HorizontalAlign HorizontalAlign
		{
			get
			{
				// This is virtual so derived editors can report a different default when nothing
				// is stored.
				object val = this.GetEditorProp( "HorizontalAlign" );

				if ( val is HorizontalAlign )
				{
					return (HorizontalAlign)val;
				}

				// NotSet is returned when unset, matching DefaultValue(HorizontalAlign.NotSet).
				return HorizontalAlign.NotSet;

			}
			set
			{
				this.SetEditorProp( value, "HorizontalAlign" );
			}
		}
		#endregion // HorizontalAlign


		#endregion //Private
		#endregion //Properties

		#endregion //Class Specific
	}
}
