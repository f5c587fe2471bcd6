using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using System.Web;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Providers;
using Infragistics.Web.UI.Framework.Rendering;
using Infragistics.Web.UI;
using System.Web.Script.Serialization;


namespace Infragistics.Web.UI.LayoutControls {
	/// <summary>
	/// Object representing the close button for the WebTab.
	/// </summary>
	public class TabCloseButton {
		/// <summary>
		/// Upper bound, in the same units as AnimationDuration, that the setter clamps to. A value
		/// of 2000 is stored as 1500.
		/// </summary>
		private const int MaxAnimationDuration = 1500;
		#region String constants
		/// <summary>
		/// Keys into the owner's shared sub-value store. Reset and IsEmpty rebuild the first six
		/// keys as "TCB" plus an index, so these must stay numbered TCB0 to TCB5 in order.
		/// </summary>
		private const string EnabledID = "TCB0";
		private const string CssClassID = "TCB1";
		private const string SizeCssClassID = "TCB2";
		private const string ImageUrlID = "TCB3";
		private const string HoverImageUrlID = "TCB4";
		private const string AnimationDurationID = "TCB5";
		/// <summary>
		/// The last two keys use the TBS prefix. For that reason Reset and IsEmpty handle indexes 6
		/// and 7 by name instead of building "TCB6" or "TCB7".
		/// </summary>
		private const string ImageAltTextID = "TBS6";
		private const string ToolTipID = "TBS7";

		/// <summary>
		/// Must equal the number of keys above. Reset and IsEmpty loop over indexes 0 to
		/// NumberOfProps - 1.
		/// </summary>
		private const int NumberOfProps = 8;
		#endregion //String constants

		#region Member variables
		/// <summary>
		/// Every value lives in the owner's state, not in this object. With a null owner, reads
		/// return defaults and writes are dropped.
		/// </summary>
		private WebTab _owner;
		#endregion //Member variables

		#region Constructor
		internal TabCloseButton( WebTab owner ) {
			this._owner = owner;
		}
		#endregion //Constructor

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="TabCloseButton"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="TabCloseButton"/>.</returns>
		public override string ToString( ) {
			// An empty string makes an untouched object show blank in a property grid. Otherwise
			// the localized "has data" text is shown, with a literal fallback if the resource is
			// missing.
			if ( IsEmpty ) {
				return String.Empty;
			}
			string val = SR.GetString( "LD_HasData" );
			if ( val != null && val.Length != 0 ) {
				return val;
			}
			return "(Has Data)";
		}

		/// <summary>
		/// Gets/Sets a value indicating whether a close button will be provided to close the
		/// tab. Default value is false.
		/// </summary>
		[LocalizedDescription( "LD_TabCloseButton_P_Enabled" )]
		[NotifyParentProperty( true )]
		[DefaultValue( false )]
		public bool Enabled {
			// Stored as "1" for true and as an empty string for false. Any non-empty stored value
			// reads as true.
			get {
				return ( GetValue( EnabledID ).Length > 0 );
			}
			set {
				SetValue( EnabledID, ( ( value ) ? ( "1" ) : ( String.Empty ) ) );
			}
		}

		/// <summary>
		/// Gets/Sets the CSS class that will be applied to the close button.
		/// The class will always be applied to the same element independant of the element receiving the SizeCssClass.
		/// </summary>
		[LocalizedDescription( "LD_TabCloseButton_P_CssClass" )]
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		public string CssClass {
			get {
				return GetValue( CssClassID );
			}
			set {
				SetValue( CssClassID, value );
			}
		}

		/// <summary>
		/// Gets/Sets the CSS class that will be applied to the 
		/// inner element (button) inside the main element of the close button.
		/// </summary>
		[LocalizedDescription( "LD_TabCloseButton_P_SizeCssClass" )]
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		public string SizeCssClass {
			get {
				return GetValue( SizeCssClassID );
			}
			set {
				SetValue( SizeCssClassID, value );
			}
		}

		/// <summary>
		/// Gets/Sets the image that will be displayed for the close button.
		/// </summary>
		[LocalizedDescription( "LD_TabCloseButton_P_ImageUrl" )]
		[NotifyParentProperty( true )]
		[UrlProperty( )]
		[DefaultValue( "" )]
		[Editor( typeof( System.Web.UI.Design.UrlEditor ), typeof( UITypeEditor ) )]
		public string ImageUrl {
			get {
				return GetValue( ImageUrlID );
			}
			set {
				SetValue( ImageUrlID, value );
			}
		}

		/// <summary>
		/// Gets/Sets the image that will be displayed for the close button on hover.
		/// </summary>
		[DefaultValue( "" )]
		[LocalizedDescription( "LD_TabCloseButton_P_HoverImageUrl" )]
		[NotifyParentProperty( true )]
		[UrlProperty( )]
		[Editor( typeof( System.Web.UI.Design.UrlEditor ), typeof( UITypeEditor ) )]
		public string HoverImageUrl {
			get {
				return GetValue( HoverImageUrlID );
			}
			set {
				SetValue( HoverImageUrlID, value );
			}
		}

		/// <summary>
		/// Gets/Sets the animation duration of the close button when hover occurs.
		/// Default value is 0. In case the value is bigger than 1500, the value 1500 is used.
		/// </summary>
		[LocalizedDescription( "LD_TabCloseButton_P_AnimationDuration" )]
		[NotifyParentProperty( true )]
		[DefaultValue( 0 )]
		public int AnimationDuration {
			get {
				string value = GetValue( AnimationDurationID );
				// An empty stored value means the default of 0. The value is written with the
				// invariant culture, so it parses back the same under any thread culture.
				if ( value.Length > 0 ) {
					return int.Parse( value, CultureInfo.InvariantCulture );
				}
				return 0;
			}
			set {
				string toSave = String.Empty;
				// Clamps the value to 0..MaxAnimationDuration. For example, -5 is saved as 0 and
				// 2000 is saved as 1500.
				if ( value < 0 ) {
					value = 0;
				}
				if ( value > TabCloseButton.MaxAnimationDuration ) {
					value = TabCloseButton.MaxAnimationDuration;
				}
				// Zero is stored as an empty string, so the default leaves no entry and IsEmpty
				// stays true.
				if ( value != 0 ) {
					toSave = value.ToString( CultureInfo.InvariantCulture );
				}
				SetValue( AnimationDurationID, toSave );
			}
		}

		/// <summary>
		/// Gets/Sets the Alt attribute of the image rendered for the close button.
		/// </summary>
		[LocalizedDescription( "LD_TabCloseButton_P_ImageAltText" )]
		[NotifyParentProperty( true )]
		[DefaultValue( "[Default]" )]
		public string ImageAltText {
			get {
				// "[Default]" is a marker, not display text. GetAltText swaps it for the localized
				// alt text.
				return GetValue( ImageAltTextID, "[Default]" );
			}
			set {
				SetValue( ImageAltTextID, value );
			}
		}

		/// <summary>
		/// Gets/Sets the tooltop to be shown for the close button.
		/// </summary>
		[LocalizedDescription( "LD_TabCloseButton_P_ToolTip" )]
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		public string ToolTip {
			get {
				return GetValue( ToolTipID );
			}
			set {
				SetValue( ToolTipID, value );
			}
		}

		/// <summary>
		/// Returns an empty string when there is no owner, so callers can test Length without a
		/// null check.
		/// </summary>
		internal string GetValue( string id ) {
			if ( this._owner == null ) {
				return String.Empty;
			}
			return this._owner.GetSubValue( id, String.Empty );
		}
		/// <summary>
		/// Same as GetValue, but falls back to def when the owner is null or nothing is stored.
		/// </summary>
		internal string GetValue( string id, string def ) {
			if ( this._owner == null ) {
				return def;
			}
			return this._owner.GetSubValue( id, def );
		}
		internal void SetValue( string id, string val ) {
			if ( this._owner == null ) {
				return;
			}
			this._owner.SetSubValue( id, val );
		}

		/// <summary>
		/// A user-set value wins. The "[Default]" marker resolves to the localized resource, and
		/// then to "Close" if the resource is missing or empty.
		/// </summary>
		internal string GetAltText() {
			string val = this.ImageAltText;
			if ( !val.Equals( "[Default]" ) ) {
				return val;
			}
			val = SR.GetString( "LD_TabCloseButton_AltText" );
			if ( val != null && val.Length != 0 ) {
				return val;
			}
			return "Close";
		}

		/// <summary>
		/// Clears all the set style properties.
		/// </summary>
		public void Reset( ) {
			// Without an owner there is no state to clear.
			if ( this._owner == null ) {
				return;
			}
			for ( int i = 0; i < TabCloseButton.NumberOfProps; i++ ) {
				// Index 6 is ImageAltText. Its default is the "[Default]" marker, not an empty
				// string, so it is reset through the property.
				if ( i == 6 ) {
					//imageAltText
					if ( !this.ImageAltText.Equals( "[Default]" ) ) {
						this.ImageAltText = "[Default]";
					}
					continue;
				}
				// Index 7 is ToolTip. Its key is TBS7, which the "TCB" + i pattern would miss.
				if ( i == 7 ) {
					//toolTip
					if ( this.GetValue( ToolTipID ).Length > 0 ) {
						this.SetValue( ToolTipID, String.Empty );
					}
					continue;
				}
				// Writes only when something is set, so keys that are already clear are not
				// touched.
				if ( this.GetValue( "TCB" + i.ToString() ).Length > 0 ) {
					this.SetValue( "TCB" + i.ToString(), String.Empty );
				}
			}
		}

		/// <summary>
		/// Returns true if no properties contain any values. Otherwise returns false.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool IsEmpty {
			get {
				// With no owner nothing can be stored, so the button counts as empty.
				if ( this._owner == null ) {
					return true;
				}
				for ( int i = 0; i < TabCloseButton.NumberOfProps; i++ ) {
					// ImageAltText counts as set only when it differs from the "[Default]" marker.
					if ( i == 6 ) {
						//imageAltText default
						if ( !this.ImageAltText.Equals( "[Default]" ) ) {
							return false;
						}
						continue;
					}
					if ( i == 7 ) {
						//toolTip
						if ( this.GetValue( ToolTipID ).Length > 0 ) {
							return false;
						}
						continue;
					}
					if ( this.GetValue( "TCB" + i.ToString() ).Length > 0 ) {
						return false;
					}
				}
				return true;
			}
		}

	}
}
