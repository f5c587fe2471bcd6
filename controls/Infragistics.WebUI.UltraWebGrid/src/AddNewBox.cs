using System;
using System.ComponentModel;
using System.Web.UI;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Prompt, Location, View and Hidden live in ViewState, while ButtonStyle and its merged copy
	/// are fields created on first read.
	/// </summary>
	public class AddNewBox : SpecialBoxBase
	{
		internal const string promptDefault = "Add...";

		public AddNewBox()
		{
			// A localized prompt that equals the default is left unstored, so Prompt keeps reading
			// its default and SaveViewState has nothing to save for it.
			string tempProptVal = SR.GetString( "IV_AddNewBox_P_Prompt" );
			if ( tempProptVal != promptDefault )
				this.Prompt = tempProptVal;
		}

#region Base Class Overrides
		#region Prompt
		/// <summary>
		/// Gets or sets the string that will appear inside the AddNewBox element.  The default is "Add...".
		/// </summary>
		[ NotifyParentProperty( true ) ]
		[ Localizable( true ) ]
		[ DefaultValue( promptDefault ) ]
		[ LocalizedDescriptionAttribute("LD_AddNewBox_P_Prompt") ]
		public string Prompt
		{
			get
			{
				object a = ViewState["Prompt"];
				// An unset Prompt reads as "Add..." whatever the localized string is.
				return ( a == null ) ? promptDefault : (string)a;
			}
			set
			{
				ViewState["Prompt"] = value;
			}
		}
		#endregion //Prompt

		#region Location
		/// <summary>
		/// Gets or sets a value that determines where the AddNewBox element will appear in relation to the rows and headers.
		/// </summary>
		[ NotifyParentProperty( true ) ]
		[ DefaultValue( BoxLocation.Bottom ) ]
		[ LocalizedDescriptionAttribute("LD_AddNewBox_P_Location") ]
		public BoxLocation Location
		{
			get
			{
				object a = ViewState["Location"];
				return ( a == null ) ? BoxLocation.Bottom : (BoxLocation)a;
			}
			set
			{
				ViewState["Location"] = value;
			}
		}
		#endregion //Location

		#region ButtonStyle
		private GridItemStyle buttonStyle;
		private GridItemStyle buttonStyleMerged;

		/// <summary>
		/// Gets a GridStyle object that describes the style to be used when AddNewBox element is rendered.
		/// </summary>
		[ NotifyParentProperty( true ) ]
		[ LocalizedDescriptionAttribute("LD_AddNewBox_P_ButtonStyle") ]
		[ PersistenceMode(PersistenceMode.InnerProperty) ]
		[ System.ComponentModel.Editor("Infragistics.WebUI.Design.StyleEditor, " + AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor)) ]
		[ System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
		public GridItemStyle ButtonStyle
		{
			get
			{	
				if ( this.buttonStyle == null )
				{
					// The style starts tracking only if this box is already tracking, so edits
					// made before tracking begins are not saved to view state.
					this.buttonStyle = new GridItemStyle( this.IsTrackingViewState );
					// Reading ButtonStyle creates the style, which sets HasButtonStyle to true for
					// good until Reset or Dispose.
					this.lo.AppStylingParticipant.PreRegisterStyle( this.buttonStyle, null, GridStyleRole.AddNewBtn, 300 );
				}
				return this.buttonStyle;
			}
		}


		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ System.ComponentModel.Browsable(false) ]
		internal GridItemStyle ButtonStyleMerged
		{
			get
			{
				// The merged style is built once and cached, so later changes to ButtonStyle or
				// the header style are not seen until this is set to null.
				if ( ( null == this.buttonStyleMerged ) )
				{
					this.buttonStyleMerged = new GridItemStyle();
					// HasButtonStyle is tested first so that building the merged style never
					// creates an empty ButtonStyle.
					if ( this.HasButtonStyle )
						this.buttonStyleMerged.CopyFrom( this.ButtonStyle );
					// The header style is merged in after the copy, so values set on ButtonStyle
					// win over it.
					if ( this.lo.MergeStyles )
						this.buttonStyleMerged.MergeWith( this.lo.HeaderStyleMerged );
				}
				return this.buttonStyleMerged;
			}
			set{this.buttonStyleMerged = value;}
		}

		/// <summary>
		/// Returns true if the ButtonStyle has been created.
		/// </summary>
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		[ System.ComponentModel.Browsable(false) ]
		public bool HasButtonStyle
		{
			get { return this.buttonStyle != null; }
		}
		#endregion //ButtonStyle

		#region Hidden
		/// <summary>
		/// Gets or sets a value indicating whether the special box will be visible or hidden.
		/// </summary>
		[ DefaultValue( true ) ]
		[ LocalizedDescriptionAttribute("LD_AddNewBox_P_Hidden") ]
		[ NotifyParentProperty( true ) ]
		public bool Hidden
		{
			get
			{
				object a = ViewState["Hidden"];
				// A Hidden value that was never stored reads as true, so the box stays hidden
				// until it is set to false.
				return ( a == null ) ? true : (bool)a;
			}
			set
			{
				// With a layout whose ReadOnly is not NotSet, only true is stored and a request to
				// show the box is dropped. With no layout, any value is stored.
				if ( this.lo != null && this.lo.ReadOnly == Infragistics.WebUI.UltraWebGrid.ReadOnly.NotSet || this.lo == null || value )
					ViewState["Hidden"] = value;
			}

		}
		#endregion //Hidden

		#region View
		/// <summary>
		/// Returns or sets a value that determines the relative position of the AddNewBox element.
		/// </summary>
		[ NotifyParentProperty( true ) ]
		[ LocalizedDescriptionAttribute("LD_AddNewBox_P_View") ]
		[ DefaultValue( AddNewBoxView.Full ) ]
		public AddNewBoxView View
		{
			get
			{
				object newboxView = ViewState["View"];
				return ( newboxView == null ) ? AddNewBoxView.Full : (AddNewBoxView)newboxView;
			}
			set
			{
				ViewState["View"] = value;
			}
		}
		#endregion //View

		#region Reset
		/// <summary>
		/// Resets the SpecialBox and its sub-styles to their default settings
		/// </summary>
		public override void Reset()
		{
			base.Reset ();
			// The style is dropped rather than reset, so the next read of ButtonStyle creates and
			// registers a new one.
			this.buttonStyle = null;
		}
		#endregion //Reset

		#region CopyFrom
		/// <summary>
		/// Copies the specified source object
		/// </summary>
		/// <param name="passin">Source object whose property values will be copied.</param>
		/// <returns>Reference to the object.</returns>
		public override SpecialBoxBase CopyFrom( SpecialBoxBase passin )
		{
			// Any source that is not an AddNewBox gives null and leaves this box unchanged.
			if (!(passin is AddNewBox))
				return null;

			if (passin == this)
				return this;

			AddNewBox source = (AddNewBox)passin;

			base.CopyFrom( passin );

			// Copy the properties we wish to preserve....
			if ( this.HasButtonStyle )
				this.ButtonStyle.Reset();

			if ( source.HasButtonStyle )
				this.ButtonStyle.CopyFrom( source.ButtonStyle );
			this.View = source.View;
			// Hidden passes through its own setter, so under a read-only layout a false from the
			// source is not copied.
			this.Hidden = source.Hidden;
			this.Prompt = source.Prompt;
			this.Location = source.Location;

			return this;

		}
		#endregion //CopyFrom

		#region ToString 
		/// <summary>
		/// Converts values to a string representation.
		/// </summary>
		public override string ToString()
		{
			return "";
		}
		#endregion //ToString  

		#region TrackViewState

		/// <summary>
		/// Used internaly by the TrackViewState. If this object contains any other StateManageObject&apos;s, they should be
		/// tracked as well.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		[ Browsable(false) ]
		public override void TrackViewState()
		{
			base.TrackViewState ();
			// A style made after this call tracks already, since the ButtonStyle getter passes
			// IsTrackingViewState on creation.
			if ( this.HasButtonStyle )
				((IStateManager)this.buttonStyle).TrackViewState();
		}
		#endregion // TrackViewState

		#region LoadViewState
		/// <summary>
		/// Used to restore view state. Inheriting classes should call base object LoadViewState and pass in
		/// a savedState for this object. Implementor will need to pass that array of objects back to the base
		/// object implementation.
		/// </summary>
		/// <param name="savedState">An object previously returned from the SaveViewState method</param>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		[ Browsable(false) ]
		public override void LoadViewState(object savedState)
		{
			object[] state = null;
			object baseState = null; 
			if ( savedState != null )
			{
				state = (object[])savedState;
				// Saved state must be the two-item array from SaveViewState: base state first,
				// then the button style state.
				if (state.Length != 2)
					throw new ArgumentException(SR.GetString("LE_InvalidViewstate"));
				baseState = state[0];
			}

			// The base is called even when savedState is null, so it always gets a chance to load.
			base.LoadViewState(baseState);
			
			// Reading ButtonStyle here creates the style when saved state holds one.
			if ( state != null && state[1] != null )
				((IStateManager)this.ButtonStyle).LoadViewState( state[1] );
		}
		#endregion // LoadViewState

		#region SaveViewState

		/// <summary>
		/// Captures the state of change performed on any of the members
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		[ Browsable(false) ]
		public override object SaveViewState()
		{
			object[] state = null;
			object baseState = null; 
			object ubuttonStyleState = null; 

			baseState = base.SaveViewState();

			if ( this.HasButtonStyle )
				ubuttonStyleState = ((IStateManager)this.buttonStyle).SaveViewState(); 

			// Null is returned when neither part holds state, so an untouched box adds nothing to
			// view state.
			if ( baseState != null || ubuttonStyleState != null )
			{
				state = new object[2];
				state[0] = baseState;
				state[1] = ubuttonStyleState;
			}

			return state; 
		}
		#endregion //SaveViewState
		#endregion //Base Class Overrides

		#region IStyle & BackupableSrting Interface Impl
		/// <summary>
		/// Returns true if any properties have been changed.
		/// </summary>
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		[ Browsable(false) ]
		public override bool HasChanges
		{
			get
			{
				// Without a button style only the base changes count, and ButtonStyle is not
				// created just to check.
				return base.HasChanges || this.HasButtonStyle && this.ButtonStyle.HasChanges;
			}
		}

		/// <summary>
		/// Creates a backup of current state.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		public override void CreateBackup()
		{
			base.CreateBackup();
			// Backup, commit and rollback reach the button style only if it exists, and each calls
			// the base first.
			if ( this.HasButtonStyle )
				this.ButtonStyle.CreateBackup();
		}

		/// <summary>
		/// Merges changes
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		public override void Commit()
		{
			base.Commit();
			if ( this.HasButtonStyle )
				this.ButtonStyle.Commit();
		}

		/// <summary>
		/// Reverts any changes performed to the values of properties after the last call to CreateBackup
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		public override void Rollback()
		{
			base.Rollback();
			if ( this.HasButtonStyle )
				this.ButtonStyle.Rollback();
		}
		#endregion //IStyle & BackupableSrting Interface Impl

		#region Dispose
		/// <summary>
		/// Released resources before the object is reclaimed by the Garbage Collector. Releases the buttonStyle and buttonStyleMerged properties.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose ();
			this.buttonStyle = null;
			this.buttonStyleMerged = null;
		}
		#endregion Dispose
	}
}
