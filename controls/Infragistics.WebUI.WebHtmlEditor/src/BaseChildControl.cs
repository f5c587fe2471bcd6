using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace Infragistics.WebUI.WebHtmlEditor
{
    /// <remarks>
    /// This class should be used as baseclass for rendering to the client.  This control will delegate
    /// the rendering to the appropriate subclass
    /// </remarks>
	[
		ToolboxItem(false)
	]
	public class BaseChildControl  : WebControl, System.Web.UI.INamingContainer
	{
		/// <summary>
		/// When set, this editor takes priority over the parent walk in OwnerEditor.
		/// </summary>
		private WebHtmlEditor _ownerEditor;
		internal string _dialogID = string.Empty;

		public BaseChildControl() : base()
		{
		}
		
		internal BaseChildControl (WebHtmlEditor owner) : base ( )
		{
			_ownerEditor = owner;
		}
			
		#region Properties
		/// <summary>
		/// Gets/Sets the Name of the control.
		/// </summary>
		[
		NotifyParentProperty	(true),
		LocalizedDescription("LD_BaseChildControl_P_Key"),
		DefaultValue		(""),
		]
		public virtual string Key
		{
			get
			{
				// A missing or non-string entry reads as empty, so Key is never null unless null
				// is stored.
				object o = ViewState[ "Key" ];
				if ( o is string )	return (string)o;
				else return string.Empty;
			}
			set
			{
				ViewState[ "Key" ] = value;
			}
		}

		/// <summary>
		/// Returns the client-side key name for the item 
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable (false),
		EditorBrowsable (EditorBrowsableState.Never)
		]
		public virtual string ActName
		{
			get
			{
				// A non-empty Key overrides the action name, so two items with the same Key share
				// one client name.
				string name = Key;
				if ( name.Length > 0 )
					return name;
				return Act.ToString ( );
			}
		}

		
		/// <summary>
		/// Gets/sets the type of action this control represents
		/// </summary>
		[
		DefaultValue	( ActionType.None ),
		DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		Browsable (false)
		]
		public virtual ActionType Act
		{
			get
			{
				// Also accepts an int in view state, so a value stored as a plain number still
				// reads back as the action.
				object o = ViewState[ "Act" ];
				if ( o is ActionType )
					return (ActionType)o;
				else if ( o is int )
					return (ActionType)(int)o;
				else return ActionType.None;
			}
			set
			{
				ViewState[ "Act" ] = value;
			}
		}

		[
		Browsable (false),
		DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		EditorBrowsable (EditorBrowsableState.Never)
		]
		public virtual string DialogID
		{
			get
			{
				return _dialogID;
			}
		}

		/// <summary>
		/// Returns or sets the ToolTip text for the control.
		/// </summary>
		[
		NotifyParentProperty (true)
		]
		public override string ToolTip
		{
			get 
			{
				return base.ToolTip;
			}
			set 
			{
				base.ToolTip = value;
			}
		}


		/// <summary>
		/// Determines whether the control is visible
		/// </summary>
		[
		Browsable (false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable (EditorBrowsableState.Never)
		]
		public override bool Visible
		{
			get 
			{
				WebHtmlEditor we = OwnerEditor;
				// With no owner found, this reports visible. In design mode it ignores the
				// editor's own visibility. The setter discards every value.
				return we == null || we.IsDesignMode || we.Visible;
			}
			set 
			{
			}
		}

		/// <summary>
		/// Not applicable to this control
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable (EditorBrowsableState.Never),
		Browsable (false)
		]
		public override string AccessKey
		{
			get 
			{
				return base.AccessKey;
			}
			set 
			{
				base.AccessKey = value;
			}
		}

		/// <summary>
		/// Not applicable to this control
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable (EditorBrowsableState.Never),
		Browsable (false)
		]
		public override short TabIndex
		{
			get 
			{
				return base.TabIndex;
			}
			set 
			{
				base.TabIndex = value;
			}
		}

		/// <summary>
		/// Determines whether the control is enabled
		/// </summary>
		[
		NotifyParentProperty	    ( true )
		]
		public override bool Enabled
		{
			get 
			{
				return base.Enabled;
			}
			set 
			{
				base.Enabled = value;
			}
		}
		
		/// <summary>
		/// Determines enablement state in ViewState
		/// </summary>
		[
		EditorBrowsable (EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable (false)
		]
		public override bool EnableViewState
		{
			get 
			{
				return base.EnableViewState;
			}
			set 
			{
				base.EnableViewState = value;
			}
		}
		
		/// <summary>
		/// Gets/Sets the Background Color of the control.
		/// </summary>
		[
		NotifyParentProperty	    ( true )
		]
		public override System.Drawing.Color BackColor
		{
			get
			{
				// If the base getter throws, this returns Color.Empty instead. BorderColor,
				// ForeColor, Height and Width use the same fallback.
				try
				{
					return base.BackColor;
				}
				catch {}
				return System.Drawing.Color.Empty;
			}
			set 
			{
				base.BackColor = value;
			}
		}

		/// <summary>
		/// Gets/Sets the Border Color of the control.
		/// </summary>
		[
		NotifyParentProperty	    ( true )
		]
		public override System.Drawing.Color BorderColor
		{
			get
			{
				try
				{
					return base.BorderColor;
				}
				catch { }
				return System.Drawing.Color.Empty;
			}
			set 
			{
				base.BorderColor = value;
			}
		}

		/// <summary>
		/// Gets/Sets the BorderStyle of the control.
		/// </summary>
		[
		NotifyParentProperty	    ( true )
		]
		public override System.Web.UI.WebControls.BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set 
			{
				base.BorderStyle = value;
			}
		}

		/// <summary>
		/// Gets/Sets the BorderWidth of the control.
		/// </summary>
		[
		NotifyParentProperty	    ( true )
		]
		public override Unit BorderWidth
		{
			get
			{
				return base.BorderWidth;
			}
			set 
			{
				base.BorderWidth = value;
			}
		}

		/// <summary>
		/// Sets/Gets the control's CssClass name
		/// </summary>
		[
		NotifyParentProperty	    ( true )
		]
		public override System.String CssClass
		{
			get 
			{
				return base.CssClass;
			}
			set 
			{
				base.CssClass = value;
			}
		}

		/// <summary>
		/// Gets/Sets the control's Font.
		/// </summary>
		[
		NotifyParentProperty	    ( true )
		]
		public override System.Web.UI.WebControls.FontInfo Font
		{
			get
			{
				return base.Font;
			}
		}

		/// <summary>
		/// Gets/Sets the Font Color of the control.
		/// </summary>
		[
		NotifyParentProperty	    ( true )
		]
		public override System.Drawing.Color ForeColor
		{
			get
			{
				try
				{
					return base.ForeColor;
				}
				catch {}
				return System.Drawing.Color.Empty;
			}
			set 
			{
				base.ForeColor = value;
			}
		}

		/// <summary>
		/// Gets/Sets the Height of the control.
		/// </summary>
		[
		NotifyParentProperty	    ( true )
		]
		public override Unit Height
		{
			get
			{
				try
				{
					return base.Height;
				}
				catch {}
				return Unit.Empty;
			}
			set 
			{
				base.Height = value;
			}
		}

		/// <summary>
		/// Gets/Sets the Width of the control.
		/// </summary>
		[
		NotifyParentProperty	    ( true )
		]
		public override Unit Width
		{
			get
			{
				try
				{
					return base.Width;
				}
				catch {}
				return Unit.Empty;
			}
			set 
			{
				base.Width = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the control ID.  This is for internal use.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable (false),
		EditorBrowsable (EditorBrowsableState.Never)
		]
		public override string ID
		{
			get 
			{
				return base.ID;
			}
			set 
			{
				base.ID = value;
			}
		}

		internal LocalizationResolver Resolver
		{
			get 
			{ 
				// Falls back to the shared dummy resolver when there is no editor or it has no
				// resolver, so the result is never null.
				LocalizationResolver rh = null;
				WebHtmlEditor we = OwnerEditor;

				if(we!=null)
				{
					rh = we.Resolver;
				}

				if(rh==null)
				{
					rh = Shared.GetDummyResolver();
				}

				return rh;
			}
		}

		// this is an attempt at blocking through the hierarchy to find the editor - the logic is
		// that we can have toolbars and possible contentblock containers if this function is called
		// other than at init and load time (when declared in the templates)
		//
		internal WebHtmlEditor OwnerEditor
		{
			get 
			{
				// An explicitly set owner wins. Otherwise only four ancestor levels are searched,
				// so an editor further up is never found and the result is null.
				if ( _ownerEditor != null )
					return _ownerEditor;
				Control ctl = this;
				for ( int i = 0; i < 4; i++ )
				{
					if ( ( ctl = ctl.Parent ) == null )
						return null;
					if ( ctl is WebHtmlEditor )
						return (WebHtmlEditor)ctl;
				}
				return null;
			}
			set 
			{
				_ownerEditor = value;
			}
		}

		internal Toolbar OwnerToolbar
		{
			get
			{
				// Checks the parent and then the grandparent, which covers items inside a
				// drop-down list. After that it uses the Toolbar of the explicitly set owner only,
				// not one found by the parent walk.
				Control ctl = this.Parent;
				Toolbar tb = ctl as Toolbar;
				if ( tb == null && ctl != null )    // for items in drop down list
					tb = ctl.Parent as Toolbar;
				if ( tb == null  && _ownerEditor != null )
					tb = _ownerEditor.Toolbar;
				return tb;
			}
		}
		
		#endregion //Properties
				
		#region Base class overrides

		/// <summary>
		/// Returns a string representation of the item.
		/// </summary>
		/// <returns>Returns a string representation of the item.</returns>
		public override string ToString()
		{
			return Act.ToString();
		}
		
		#endregion //Base clas  overrides

		/// <summary>
		/// Returns this control if its key matches the specified key or its action matches the specified action.
		/// </summary>
		/// <param name="action">The action to look for; ActionType.None matches no action.</param>
		/// <param name="key">The key to look for.</param>
		/// <returns>This control when it matches, otherwise null.</returns>
		public virtual BaseChildControl FindByKeyOrType( ActionType action, string key )
		{
			// Key.Equals throws if Key returns null. ActionType.None never matches by action, so
			// with None only the key is compared.
			if ( Key.Equals( key ) || ( action != ActionType.None && Act == action ) )
				return this;
			return null;
		}

		#region CopyProps
		/// <summary>
		/// Copies the properties of the specified control.
		/// </summary>
        /// <param name="src">The control to copy from.</param>
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never),System.ComponentModel.Browsable (false)]
		public virtual void CopyProps( System.Web.UI.WebControls.WebControl src )
		{
			if (null == src )
				return;
			
			// Style, base attributes, Enabled and ToolTip are copied from any WebControl. Action,
			// key, owner and dialog ID are copied only from another BaseChildControl.
			WebHtmlEditor.CopyStyle(this, src);
			CopyBaseAttributes( src );
			Enabled     = src.Enabled;
			ToolTip		= src.ToolTip;
			
			BaseChildControl  rootControl = src as BaseChildControl ;
			if (null == rootControl )
				return;

			Act			= rootControl.Act;
			Key			= rootControl.Key;
			_ownerEditor= rootControl._ownerEditor;
			_dialogID	= rootControl._dialogID;
		}
		#endregion //CopyProps

		/// <summary>
		/// Starts tracking only when it is not already on, so tracking is never turned on twice.
		/// </summary>
		internal void TrackViewStateInternal()
		{
			// to counter style which is turned on by default
			if( this.IsTrackingViewState == false )
			{
				base.TrackViewState();
			}
		}

		internal void WriteScript(HtmlTextWriter writer, WebHtmlEditor owner, string script, bool button )
		{
			// A non-empty script becomes the onclick attribute. Without one, a button is rendered
			// disabled, except in design mode. The script must not be null.
			if ( script.Length > 0 )
				writer.AddAttribute ( "onclick", script );
			else
				if ( button && !owner.IsDesignMode )
				writer.AddAttribute ( HtmlTextWriterAttribute.Disabled, "disabled" );
		}

		// allows child control to provide field values based on their own properties - this could have
		// been a switch on the type - but we are going to start using virtual methods
		internal virtual string SaveItemViewState ( string act, int index  )
		{
			return string.Format ( System.Globalization.CultureInfo.InvariantCulture, "{0}{1}{2}{1}{3}{1}{4}{1}{5}{1}{6}{1}{7}{1}{8}{1}{9}{1}{10}{1}{11}", 
										act , 
										'\u0004', 
										index,
										(int)Act,
										Key,
										ToolTip,
										BackColor.IsEmpty						? string.Empty : BackColor.ToArgb().ToString( System.Globalization.CultureInfo.InvariantCulture ),
										BorderColor.IsEmpty						? string.Empty : BorderColor.ToArgb().ToString( System.Globalization.CultureInfo.InvariantCulture ),
										BorderWidth.IsEmpty						? string.Empty : BorderWidth.ToString( System.Globalization.CultureInfo.InvariantCulture ),
										Width.IsEmpty							? string.Empty : Width.ToString( System.Globalization.CultureInfo.InvariantCulture ),
										Height.IsEmpty							? string.Empty : Height.ToString( System.Globalization.CultureInfo.InvariantCulture ),
										BorderStyle == BorderStyle.NotSet		? string.Empty : ((int)BorderStyle).ToString( System.Globalization.CultureInfo.InvariantCulture )
				);
		}
		/// <summary>
		/// Expects the split form with the first element removed, so index 3 is Key and index 10 is
		/// BorderStyle. At least 11 elements are required. Empty fields leave the current value
		/// unchanged, and a bad number throws.
		/// </summary>
		internal virtual void LoadItemViewState ( string[] flags )
		{
			Key							= flags[3];
			ToolTip						= flags[4];
			if ( flags[5].Length > 0 ) BackColor	= System.Drawing.Color.FromArgb( int.Parse( flags[5], System.Globalization.CultureInfo.InvariantCulture ) );
			if ( flags[6].Length > 0 ) BorderColor	= System.Drawing.Color.FromArgb( int.Parse( flags[6], System.Globalization.CultureInfo.InvariantCulture ) );
			if ( flags[7].Length > 0 ) BorderWidth	= Unit.Parse( flags[7], System.Globalization.CultureInfo.InvariantCulture );
			if ( flags[8].Length > 0 ) Width	= Unit.Parse( flags[8], System.Globalization.CultureInfo.InvariantCulture );
			if ( flags[9].Length > 0 ) Height	= Unit.Parse( flags[9], System.Globalization.CultureInfo.InvariantCulture );
			if ( flags[10].Length > 0 ) BorderStyle	= (BorderStyle)int.Parse( flags[10], System.Globalization.CultureInfo.InvariantCulture );
		}
	}
}
