using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Text;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI;


namespace Infragistics.Web.UI.LayoutControls {
	/// <summary>
	/// Style properties for the elements of the WebTab
	/// </summary>
	public class TabCssClasses {

		#region String constants
		/// <summary>
		/// Keys into the owner's sub-value store. Reset and IsEmpty build them as "CSS" plus an
		/// index, so they must stay numbered CSS0 to CSS5 without gaps.
		/// </summary>
		private const string CssClassID = "CSS0";
		private const string HeaderHolderCssClassID = "CSS1";
		private const string TabsHolderWithoutScrollCssClassID = "CSS2";
		private const string TabsHolderWithScrollCssClassID = "CSS3";
		private const string TabsHolderInnerWithScrollCssClassID = "CSS4";
		private const string OverlappingTabsCssClassID = "CSS5";
		/// <summary>
		/// Must equal the number of CSS keys. The Reset and IsEmpty loops run from 0 to
		/// NumberOfProps - 1.
		/// </summary>
		private const int NumberOfProps = 6;
		#endregion //String constants

		#region Member variables
		/// <summary>
		/// Every class name is held in the owner's state. Without an owner, reads return an empty
		/// string and writes are dropped.
		/// </summary>
		private WebTab _owner;		
		#endregion //Member variables

		#region Constructor
		internal TabCssClasses( WebTab owner ) {
			this._owner = owner;
		}
		#endregion //Constructor

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="TabCssClasses"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="TabCssClasses"/>.</returns>
		public override string ToString( ) {
			// Blank for an untouched object. Otherwise the localized "has data" text is returned,
			// or the literal fallback if the resource is missing.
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
		/// Gets/Sets the custom CSS class to add to the root element on the control.
		/// </summary>
		[LocalizedDescription( "LD_TabCssClasses_P_CssClass" )]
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
		/// Gets/Sets the CSS class to add to the root element on the all the headers.
		/// </summary>
		[LocalizedDescription( "LD_TabCssClasses_P_HeaderHolderCssClass" )]
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		public string HeaderHolderCssClass {
			get {

				return GetValue( HeaderHolderCssClassID );
			}
			set {
				SetValue( HeaderHolderCssClassID, value );
			}
		}

		/// <summary>
		/// Gets/Sets the CSS class to add to the element containing the headers when there is no scrolling.
		/// </summary>
		[LocalizedDescription( "LD_TabCssClasses_P_TabsHolderWithoutScrollCssClass" )]
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		public string TabsHolderWithoutScrollCssClass {
			get {

				return GetValue( TabsHolderWithoutScrollCssClassID );
			}
			set {
				SetValue( TabsHolderWithoutScrollCssClassID, value );
			}
		}

		/// <summary>
		/// Gets/Sets the CSS class to add to the element containing the headers when scrolling is active.
		/// </summary>
		[LocalizedDescription( "LD_TabCssClasses_P_TabsHolderWithScrollCssClass" )]
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		public string TabsHolderWithScrollCssClass {
			get {
				return GetValue( TabsHolderWithScrollCssClassID );
			}
			set {
				SetValue( TabsHolderWithScrollCssClassID, value );
			}
		}

		/// <summary>
		/// Gets/Sets the CSS class to add to the inner element containing the headers when scrolling is active.
		/// </summary>
		[LocalizedDescription( "LD_TabCssClasses_P_TabsHolderInnerWithScrollCssClass" )]
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		public string TabsHolderInnerWithScrollCssClass {
			get {

				return GetValue( TabsHolderInnerWithScrollCssClassID );
			}
			set {
				SetValue( TabsHolderInnerWithScrollCssClassID, value );
			}
		}

		/// <summary>
		/// Gets/Sets the CSS class to add to the headers when Overlap > 0.
		/// </summary>
		[LocalizedDescription( "LD_TabCssClasses_P_OverlappingTabsCssClassID" )]
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		public string OverlappingTabsCssClass {
			get {

				return GetValue( OverlappingTabsCssClassID );
			}
			set {
				SetValue( OverlappingTabsCssClassID, value );
			}
		}


		/// <summary>
		/// Returns an empty string when there is no owner, so callers can compare Length without a
		/// null check.
		/// </summary>
		internal string GetValue( string id ) {
			if ( this._owner == null ) {
				return String.Empty;
			}
			return this._owner.GetSubValue( id, String.Empty );
		}
		/// <summary>
		/// Without an owner the value is discarded.
		/// </summary>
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
			// Clears only the keys that hold a value, so entries that are already empty are left
			// alone.
			for ( int i = 0; i < TabCssClasses.NumberOfProps; i++ ) {
				if ( this.GetValue( "CSS" + i.ToString() ).Length > 0 ) {
					this.SetValue( "CSS" + i.ToString(), String.Empty );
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
				if ( this._owner == null ) {
					return true;
				}
				// Any non-empty CSS key makes the object non-empty. It is empty only when all
				// NumberOfProps keys are blank.
				for ( int i = 0; i < TabCssClasses.NumberOfProps; i++ ) {
					if ( this.GetValue( "CSS" + i.ToString() ).Length > 0 ) {
						return false;
					}
				}
				return true;
			}
		}

	}
}
