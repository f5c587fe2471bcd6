using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Text;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Globalization;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI;


namespace Infragistics.Web.UI.LayoutControls {
	/// <summary>
	/// Style properties for the content pane of the WebTab
	/// </summary>
	public class TabContentPane {

		#region String constants
		/// <summary>
		/// Keys into the owner's sub-value store. Reset and IsEmpty build them as "CP" plus an
		/// index, so they must stay numbered CP0 to CP7 without gaps.
		/// </summary>
		private const string CssClassID = "CP0";
		private const string HolderCssClassID = "CP1";
		private const string MaxWidthID = "CP2";
		private const string MinWidthID = "CP3";
		private const string MaxHeightID = "CP4";
		private const string MinHeightID = "CP5";
		private const string AutoSizeID = "CP6";
		private const string HolderInnerCssClassID = "CP7";
		/// <summary>
		/// Must equal the number of CP keys. A key outside 0 to NumberOfProps - 1 would be skipped
		/// by Reset and IsEmpty.
		/// </summary>
		private const int NumberOfProps = 8;
		#endregion //String constants

		#region Member variables
		/// <summary>
		/// Values are held in the owner's state. With a null owner, reads give defaults and writes
		/// are ignored.
		/// </summary>
		private WebTab _owner;
		/// <summary>
		/// Created on first access only. Until then the rounded background counts as empty and is
		/// not serialized.
		/// </summary>
		private TabRoundedBackground _roundedBackground;
		#endregion //Member variables

		#region Constructor
		internal TabContentPane( WebTab owner ) {
			this._owner = owner;
		}
		#endregion //Constructor

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="TabContentPane"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="TabContentPane"/>.</returns>
		public override string ToString( ) {
			// Blank for an untouched pane. Otherwise the localized "has data" text is returned, or
			// the literal fallback if the resource is missing.
			if ( IsEmpty ) {
				return String.Empty;
			}
            string val = SR.GetString("LD_HasData");
            if ( val != null && val.Length != 0 ) {
                return val;
            }
            return "(Has Data)";
		}

		/// <summary>
		/// Gets/Sets the CssClass style of the inner element for the content pane.
		/// </summary>
		[LocalizedDescription( "LD_TabContentPane_P_CssClass" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string CssClass {
			get {
				return GetValue( CssClassID );
			}
			set {
				SetValue( CssClassID, value );
			}
		}

		/// <summary>
		/// Gets/Sets the CssClass style of the outer element for the content pane.
		/// </summary>
		[LocalizedDescription( "LD_TabContentPane_P_HolderCssClass" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string HolderCssClass {
			get {
				return GetValue( HolderCssClassID );
			}
			set {
				SetValue( HolderCssClassID, value );
			}
		}

		/// <summary>
		/// Gets/Sets the CssClass style of the intermediate element (if rounded corners) for the content pane.
		/// </summary>
		[LocalizedDescription( "LD_TabContentPane_P_HolderInnerCssClass" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string HolderInnerCssClass {
			get {
				return GetValue( HolderInnerCssClassID );
			}
			set {
				SetValue( HolderInnerCssClassID, value );
			}
		}

		/// <summary>
		/// Gets/Sets the CSS style for the MaxWidth on the content area.
		/// </summary>
		[LocalizedDescription( "LD_TabContentPane_P_MaxWidth" )]
		[DefaultValue( 0 )]
		[NotifyParentProperty( true )]
		public int MaxWidth {
			get {
				string val = GetValue( MaxWidthID );

				// An empty stored value means 0, which is the unset default. The invariant culture
				// keeps parsing in step with the setter.
				if ( val.Length > 0 ) {
					return int.Parse( val, CultureInfo.InvariantCulture );
				}

				return 0;
			}
			set {
				string toSave = String.Empty;

				// Negative sizes are saved as 0. Zero is stored as an empty string so the default
				// leaves no entry; for example, -10 reads back as 0.
				if ( value < 0 ) {
					value = 0;
				}

				if ( value != 0 ) {
					toSave = value.ToString( CultureInfo.InvariantCulture );
				}

				SetValue( MaxWidthID, toSave );
			}
		}

		/// <summary>
		/// Gets/Sets the CSS style for the MinWidth on the content area.
		/// </summary>
		[LocalizedDescription( "LD_TabContentPane_P_MinWidth" )]
		[DefaultValue( 0 )]
		[NotifyParentProperty( true )]
		public int MinWidth {
			get {
				string val = GetValue( MinWidthID );

				// An empty stored value means the unset default of 0.
				if ( val.Length > 0 ) {
					return int.Parse( val, CultureInfo.InvariantCulture );
				}

				return 0;
			}
			set {
				string toSave = String.Empty;

				// Negative values become 0, and 0 is stored as an empty string.
				if ( value < 0 ) {
					value = 0;
				}

				if ( value != 0 ) {
					toSave = value.ToString( CultureInfo.InvariantCulture );
				}

				SetValue( MinWidthID, toSave );
			}
		}

		/// <summary>
		/// Gets/Sets the CSS style for the MaxHeight on the content area.
		/// </summary>
		[LocalizedDescription( "LD_TabContentPane_P_MaxHeight" )]
		[DefaultValue( 0 )]
		[NotifyParentProperty( true )]
		public int MaxHeight {
			get {
				string val = GetValue( MaxHeightID );

				// An empty stored value means the unset default of 0.
				if ( val.Length > 0 ) {
					return int.Parse( val, CultureInfo.InvariantCulture );
				}

				return 0;
			}
			set {
				string toSave = String.Empty;

				// Negative values become 0, and 0 is stored as an empty string.
				if ( value < 0 ) {
					value = 0;
				}

				if ( value != 0 ) {
					toSave = value.ToString( CultureInfo.InvariantCulture );
				}

				SetValue( MaxHeightID, toSave );
			}
		}

		/// <summary>
		/// Gets/Sets the CSS style for the MinHeight on the content area.
		/// </summary>
		[LocalizedDescription( "LD_TabContentPane_P_MinHeight" )]
		[DefaultValue( 0 )]
		[NotifyParentProperty( true )]
		public int MinHeight {
			get {
				string val = GetValue( MinHeightID );

				// An empty stored value means the unset default of 0.
				if ( val.Length > 0 ) {
					return int.Parse( val, CultureInfo.InvariantCulture );
				}

				return 0;
			}
			set {
				string toSave = String.Empty;

				// Negative values become 0, and 0 is stored as an empty string.
				if ( value < 0 ) {
					value = 0;
				}

				if ( value != 0 ) {
					toSave = value.ToString( CultureInfo.InvariantCulture );
				}

				SetValue( MinHeightID, toSave );
			}
		}

		/// <summary>
		/// Gets/Sets a value indicating if the contentpane will automatically change the size 
		/// based on the content that is displayed in the contentpane. Default value is false.
		/// </summary>
		[LocalizedDescription( "LD_TabContentPane_P_AutoSize" )]
		[DefaultValue( false )]
		[NotifyParentProperty( true )]
		public bool AutoSize {
			get {
				// Stored as "1" for true and as an empty string for false.
				return ( GetValue( AutoSizeID ).Length > 0 );
			}
			set {
				SetValue( AutoSizeID, ( ( value ) ? ( "1" ) : ( "" ) ) );
			}
		}


		/// <summary>
		/// Gets the background to apply rounded corners on the content
		/// </summary>
		[LocalizedDescription( "LD_TabContentPane_P_RoundedBackground" )]
		[LocalizedCategory( "LC_Behavior" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[NotifyParentProperty( true )]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		public TabRoundedBackground RoundedBackground {
			get {
				if ( this._roundedBackground == null ) {
					// Shares this pane's owner, so its values sit in the same state store.
					this._roundedBackground = new TabRoundedBackground( this._owner );
				}
				return this._roundedBackground;
			}
		}

		/// <exclude />
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeRoundedBackground( ) {
			// Checks the field instead of the property, so the designer's check never creates the
			// object as a side effect.
			return ( this._roundedBackground != null && !this._roundedBackground.IsEmpty );
		}

		/// <exclude />
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetRoundedBackground( ) {
			// Skips the reset when the object was never created or holds nothing. This avoids
			// allocating it just to clear it.
			if ( this.ShouldSerializeRoundedBackground( ) ) {
				this.RoundedBackground.Reset( );
			}
		}

		internal string GetValue( string id ) {
			if ( this._owner == null ) {
				return String.Empty;
			}
			return this._owner.GetSubValue( id, String.Empty );
		}
		internal void SetValue( string id, string val ) {
			if ( this._owner == null ) {
				return;
			}
			this._owner.SetSubValue( id, val );
		}

		/// <summary>
		/// Clears all the set style properties.
		/// </summary>
		public void Reset( ) {
			if ( this._owner == null ) {
				return;
			}
			// Rebuilds each key as "CP" plus the index and clears only the keys that hold a value.
			for ( int i = 0; i < TabContentPane.NumberOfProps; i++ ) {
				if ( this.GetValue( "CP" + i.ToString() ).Length > 0 ) {
					this.SetValue( "CP" + i.ToString(), String.Empty );
				}
			}
			// The rounded background keeps its own values and is cleared separately after the CP
			// keys.
			this.ResetRoundedBackground( );
		}

		/// <summary>
		/// Returns true if no properties contain any values. Otherwise returns false.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool IsEmpty {
			get {
				if ( this._owner == null ) {
					return true;
				}
				// The pane is empty only when every CP key is blank and the rounded background has
				// nothing to serialize.
				for ( int i = 0; i < TabContentPane.NumberOfProps; i++ ) {
					if ( this.GetValue( "CP" + i.ToString() ).Length > 0 ) {
						return false;
					}
				}
				if ( this.ShouldSerializeRoundedBackground( ) ) {
					return false;
				}
				return true;
			}
		}

	}
}
