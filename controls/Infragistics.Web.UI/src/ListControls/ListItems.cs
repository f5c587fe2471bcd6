namespace Infragistics.Web.UI.ListControls{
using Infragistics.Web.UI;using Infragistics.Web.UI.Framework; using System;
using System.Collections;using System.Collections.Generic;using System.Web.UI;using System.ComponentModel; 

	#region ListItem Class - 

	/// <summary>
	/// Base class for items in the <see cref="ListControl.Items"/> collection of a <see cref="ListControl"/> control. This class should not be created directly.
	/// </summary>
	/// <remarks><see cref="ListItem"/> objects should be instantiated using the <see cref="ListControl.CreateItem"/> method on the parent <see cref="ListControl"/> control.</remarks>
	[PersistenceMode(PersistenceMode.InnerProperty)]
	[ToolboxItem(false)]
	[PersistChildren(false)]
	public class ListItem : 
		CollectionUIObject, 
		ICloneable,
		IStateManager
	{
		#region Constants
	
		internal const string TEMPLATEID			= "N2";
		internal const string ACCESSKEY				= "N7";

		#endregion

		#region Public properties

		
		#region ToolTip

		/// <summary>
		/// Returns or sets the text that displays when the mouse pointer hovers over the item.
		/// </summary>
		[LocalizedDescription("LD_P_ToolTip")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Bindable(true)]
		[LocalizedCategory("LC_Accessibility")]
		public string ToolTip
		{
			get
			{
				return this.GetValue( Props.ToolTip, string.Empty );
			}
			set
			{
				this.SetValue( Props.ToolTip, value );
			}
		}

		#endregion

		#region Property Enabled

		/// <summary>
		/// Determines whether the item is in an enabled state.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_P_Enabled")]
		[NotifyParentProperty(true)]
		[Bindable(true)]
		[DefaultValue(true)]
		public bool Enabled
		{
			get
			{
				return this.GetValue( ClientUIFlags.Enabled, true, ClientUIFlagType.DefaultableBoolean );
			}
			set
			{
				// Stored as a DefaultableBoolean, so assigning true or false replaces the
				// defaulted state and always stores an explicit value.
				if ( value )
					this.SetValue( ClientUIFlags.Enabled, DefaultableBoolean.True );
				else
					this.SetValue( ClientUIFlags.Enabled, DefaultableBoolean.False );
			}
		}

		#endregion Property Enabled

		#region Property Visible
		/// <summary>
		/// Determines whether the item is visible.		
		/// </summary>
		[LocalizedDescription("LD_P_Visible")]
		[Bindable(true)]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool Visible
		{
			get
			{
				return this.GetValue( ClientUIFlags.Visible, true, ClientUIFlagType.DefaultableBoolean );
			}
			set
			{
				if ( value )
					this.SetValue( ClientUIFlags.Visible, DefaultableBoolean.True );
				else
					this.SetValue( ClientUIFlags.Visible, DefaultableBoolean.False );
			}
		}
		#endregion #region Property Visible 

		#endregion #region Public properties
		
		#region Public methods
		#region Property Key
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_Key")]
		public string Key
		{
			get
			{
				return this.GetValue( Props.Key, string.Empty );
			}
			set
			{
				this.SetValue( Props.Key, value );
			}
		}
		#endregion #region Property Key
		
		#region Property NavigateUrl
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_NavigateUrl")]
		[System.ComponentModel.Editor("Infragistics.Web.UI.Design.CollectionObjectUrlEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public string NavigateUrl
		{
			get
			{
				return this.GetValue( Props.NavigateUrl, string.Empty );
			}
			set
			{
				this.SetValue( Props.NavigateUrl, value );
			}
		}
		#endregion #region Property NavigateUrl
	

		#region Property Target
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_Target")]
		public string Target
		{
			get
			{
				return this.GetValue( Props.Target, string.Empty );
			}
			set
			{
				this.SetValue( Props.Target, value );
			}
		}		
		#endregion #region Property Target
				
		#region ListControl
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ListControl ListControl
		{
			get
			{
				// The setter is empty on purpose: the property stays writable so persistence can
				// write it, while the owner is always taken from ControlMain.
				return this.ControlMain as ListControl;
			}
			set
			{
				// Do nothing. Hook up necessary for persistence.
			}
		}

		#endregion //ListControl

		#endregion #region Public methods

		#region IClonable Implementation

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Creates a clone of the <see cref="ListItem"/> object.
		/// </summary>
		/// <returns>A <see cref="ListItem"/> that represents a clone of the object.</returns>
		public ListItem Clone()
		{
			// The clone comes from the owning ListControl, so cloning an item with no parent
			// control throws NullReferenceException. Visible, Key and TemplateId are not copied.
			ListItem item = this.ListControl.CreateItem() as ListItem;
			item.ToolTip = this.ToolTip;
			item.Enabled = this.Enabled;
			item.NavigateUrl = this.NavigateUrl;
			item.Target = this.Target;
			return item;
		}

		#endregion //IClonable Implementation

		#region Public Properties

		#region TemplateId

		[DefaultValue("")]
		public string TemplateId
		{
			get
			{
				return this.GetValue( TEMPLATEID, string.Empty );
			}
			set
			{
				this.SetValue( TEMPLATEID, value );
			}
		}

		#endregion //TemplateId

		#endregion //Public Properties

		#region Public Methods

		#region EnsureTemplate

		public void EnsureTemplate( )
		{
			// Needs an owning ListControl; the control builds this item's template from
			// TemplateId.
			this.ListControl.InstantiateTemplate( this );
		}

		#endregion //EnsureTemplate

		#endregion //Public Methods

		#region Base class overrides

		#region PropCount

		/// <summary>
		/// Overridden. Returns the number of properties persisted for this object. Can be used internally to initialize the size of collections.
		/// </summary>
		protected override int PropCount
		{
			get
			{
				// This count sizes the internal property storage and has to grow with the number
				// of persisted ListItem properties.
				return 5;
			}
		}

		#endregion //PropCount

		#region EnsureFlags

		protected override void EnsureFlags()
		{
			base.EnsureFlags();
			// These flags default to true for every list item after the base defaults are applied;
			// settings made explicitly are kept by EnsureFlag.
			this.EnsureFlag( ClientUIFlags.Hoverable, DefaultableBoolean.True );
			this.EnsureFlag( ClientUIFlags.Selectable, DefaultableBoolean.True );
			this.EnsureFlag( ClientUIFlags.Draggable, DefaultableBoolean.True );
			this.EnsureFlag( ClientUIFlags.Droppable, DefaultableBoolean.True );
		}
		#endregion // EnsureFlags

		#endregion //Base class overrides
	}
	#endregion //ListItem Class


    #region DropDownItem Class-Begin

	/// <summary>
	/// This is the object that is part of the DropDownItemCollection and represents an item that will appear in the drop down control.
	/// </summary>
	public class DropDownItem : ListItem, INamingContainer, ICloneable
	{
		private const string CssClassID = "DDI1";
		private const string ActiveCssClassID = "DDI2";
		private const string HoverCssClassID = "DDI3";
		private const string SelectedCssClassID = "DDI4";
		private const string DisabledCssClassID = "DDI5";

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public DropDownItem()
		{
		}

		/// <summary>
		/// Constructor for DropDownItem that takes in a text value.
		/// </summary>
		/// <param name="text">The text property to be used for the new item.</param>
		public DropDownItem( string text )
		{
			Text = text;
		}

		/// <summary>
		/// Constructor for DropDownItem that takes in the text and value.
		/// </summary>
		/// <param name="text">The text to be used for this item.</param>
		/// <param name="value">The value to be used for this item.</param>
		public DropDownItem( string text, string value )
		{
			Text = text;
			Value = value;
		}

		/// <summary>
		/// Constructor for DropDownItem that takes in the text, value and navigateUrl.
		/// </summary>
		/// <param name="text">The text to be used for this item.</param>
		/// <param name="value">The value to be used for this item.</param>
		/// <param name="navigateUrl">The navigateUrl to be used for this item.</param>
		public DropDownItem( string text, string value, string navigateUrl )
		{
			Text = text;
			Value = value;
			NavigateUrl = navigateUrl;
		}
		public DropDownItem( string text, string value, string navigateUrl, string tooltip )
		{
			Text = text;
			Value = value;
			NavigateUrl = navigateUrl;
			ToolTip = tooltip;
		}
		#endregion

		#region Base Class Overrides

		#region Text
		/// <summary>
		/// Gets or sets the text property for the item.
		/// </summary>
		[DefaultValue( "" )]
		[LocalizedDescription( "LD_P_ItemText" )]
		public string Text
		{
			get
			{
				return this.GetValue( Props.Text, string.Empty );
			}
			set
			{
				this.SetValue( Props.Text, value );
			}
		}
		
		#endregion

		#region Value
		/// <summary>
		/// Gets or sets the value property of the item.
		/// </summary>
		[LocalizedDescription("LD_P_ItemValue")]
		public string Value
		{
			get
			{
				return this.GetValue( Props.Value, string.Empty );
			}
			set
			{
				this.SetValue( Props.Value, value );
			}
		}
		
		#endregion

		#region Disabled
		/// <summary>
		/// Sets whether the item is disabled or not.
		/// </summary>
		[DefaultValue( false )]
		[LocalizedDescription( "LD_P_ItemDisabled" )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Disabled
		{
			get
			{
				return this.GetValue( Props.Disabled, false );
			}
			set
			{
				this.SetValue( Props.Disabled, value );
			}
		}
		#endregion

		#region Enabled
		/// <summary>
		/// Returns whether the item is enabled or not.
		/// </summary>
		[LocalizedDescription( "LD_P_ItemEnabled" )]
		public bool Enabled
		{
			// Enabled is derived from the Disabled flag and hides ListItem.Enabled; a reference
			// typed as ListItem reads the separate client UI flag instead, so the two can
			// disagree.
			get
			{
				return !Disabled;
			}
			set
			{
				Disabled = !value;
			}
		}
		
		#endregion

		#region Selected
		/// <summary>
		/// Gets or sets whether the item is selected.
		/// </summary>
		[LocalizedDescription( "LD_P_ItemSelected" )]
		public bool Selected
		{
			get
			{
				return this.GetValue( Props.Selected, false );
			}
			set
			{
				this.SetValue( Props.Selected, value );
			}
		}
		
		#endregion

		#region Activated
		/// <summary>
		/// Gets whether the item is activated or not.
		/// </summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[LocalizedDescription( "LD_P_ItemActivated" )]
		[DefaultValue( false )]
		public bool Activated
		{
			get
			{
				return this.GetValue( Props.Active, false );
			}
		}
		
		#endregion

		#region IsCustom
		/// <summary>
		/// Gets or sets if this object should be persisted as custom HTML.
		/// </summary>		
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[LocalizedDescription( "LD_P_ItemIsCustom" )]
		[DefaultValue( false )]
		public bool IsCustom
		{
			get
			{
				return this.GetValue( Props.IsCustom, false );
			}
			set
			{
				this.SetValue( Props.IsCustom, value );
			}
		}
		
		#endregion

		#region Index
		/// <summary>
		/// Returns the items index with in the collection.  Returns -1 if item is not currently part of a collection.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[LocalizedDescription( "LD_P_ItemIndex" )]
		[Browsable( false )]
		public int Index
		{
			get
			{
				// Index is computed by a linear search on every read, so FullAddress costs O(n)
				// per item; an item with no DropDownItemCollection owner reports -1.
				DropDownItemCollection Collection = Owner as DropDownItemCollection;
				if ( Collection != null )
					return Collection.IndexOf( this );
				return ( -1 );
			}
		}		
		#endregion

		#region FullAddress
		/// <summary>
		/// Gets the address that will be used by clientside code to find this object.
		/// </summary>
		[LocalizedDescription( "LD_P_ItemFullAddress" )]
		protected internal override string FullAddress
		{
			get
			{
				// The client address is just the item's current position, so it changes when
				// earlier items are inserted or removed; an item not in a collection gets "-1".
				return Index.ToString( System.Globalization.CultureInfo.InstalledUICulture );
			}
		}
		
		#endregion

		#region NavigateUrl
		/// <summary>
		/// Gets/sets url of the destination page to display in a new window or frameif/when the hyperlink is clicked.
		/// </summary>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_NavigateUrl")]
		public string NavigateUrl
		{
			get
			{
				return this.GetValue( Props.NavigateUrl, string.Empty );
			}
			set
			{
				this.SetValue( Props.NavigateUrl, value );
			}
		}
		#endregion

		internal void LoadCallbackProps( Dictionary<string, object> list )
		{
			this.LoadClientPropsTransactionList( list );
		}

		#endregion	
        
		#region SaveClientProperties

		/// <summary>
		/// Saves properties needed by client object
		/// </summary>
		protected override void SaveClientProperties( )
		{
			base.SaveClientProperties();
		    
			// if delayed css properties are set
			if ( !string.IsNullOrEmpty( this.CssClass ) )
				this.WriteClientOnlyProperty( "cssClass", this.CssClass );
			if ( !string.IsNullOrEmpty( this.ActiveCssClass ) )
				this.WriteClientOnlyProperty( "activeCssClass", this.ActiveCssClass );
			if ( !string.IsNullOrEmpty( this.DisabledCssClass ) )
				this.WriteClientOnlyProperty( "disabledCssClass", this.DisabledCssClass );
			if ( !string.IsNullOrEmpty( this.SelectedCssClass ) )
				this.WriteClientOnlyProperty( "selectedCssClass", this.SelectedCssClass );
			if ( !string.IsNullOrEmpty( this.HoverCssClass ) )
				this.WriteClientOnlyProperty( "hoverCssClass", this.HoverCssClass );
		}
		#endregion // SaveClientProperties
    
        #region PropCount

		/// <summary>
		/// Overrriden. Returns the number of properties persisted for this object. Can be used internally to initialize the size of collections.
		/// </summary>
		protected override int PropCount
		{
			get
			{
				// Covers the ListItem properties plus the DropDownItem ones; update it when
				// persisted properties are added.
				return 11;
			}
		}
		#endregion // PropCount        
        
		#region Floating text

		#region CssClass
		[DefaultValue("")]
		[LocalizedDescription( "LD_P_CssClass" )]
		[LocalizedCategory("LC_Appearance")]
		public string CssClass
		{
			get
			{
				return GetValue(DropDownItem.CssClassID, string.Empty);
			}
			set
			{
				SetValue(DropDownItem.CssClassID, value);
			}
		}
		#endregion // CssClass

		#region FloatingActiveCssClass
		[DefaultValue("")]
		[LocalizedDescription( "LD_P_ActiveCssClass" )]
		[LocalizedCategory("LC_Appearance")]
		public string ActiveCssClass
		{
			get
			{
				return GetValue(DropDownItem.ActiveCssClassID, string.Empty);
			}
			set
			{
				SetValue(DropDownItem.ActiveCssClassID, value);
			}
		}
		#endregion // FloatingActiveCssClass

		#region FloatingHoverCssClass
		/// <summary>
		/// Gets or Sets FloatingHoverCssClass
		/// </summary>
		/// <value>String that contains css class name</value>
		/// <returns>String that contains css class name</returns>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_P_HoverCssClass")]
		[DefaultValue("")]
		public string HoverCssClass
		{
			get
			{
				return GetValue(DropDownItem.HoverCssClassID, string.Empty);
			}
			set
			{
				SetValue(DropDownItem.HoverCssClassID, value);
			}
		}
		#endregion // FloatingHoverCssClass

		#region FloatingSelectedCssClass
		/// <summary>
		/// Gets or Sets FloatingSelectedCssClass
		/// </summary>
		/// <value>String that contains css class name</value>
		/// <returns>String that contains css class name</returns>
		[DefaultValue("")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_P_SelectedCssClass")]
		public string SelectedCssClass
		{
			get
			{
				return GetValue(DropDownItem.SelectedCssClassID, string.Empty);
			}
			set
			{
				SetValue(DropDownItem.SelectedCssClassID, value);
			}
		}
		#endregion // FloatingSelectedCssClass

		#region FloatingDisabledCssClass
		/// <summary>
		/// Gets or Sets FloatingDisabledCssClass
		/// </summary>
		/// <value>String that contains css class name</value>
		/// <returns>String that contains css class name</returns>
		[DefaultValue("")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_P_DisabledCssClass")]
		public string DisabledCssClass
		{
			get
			{
				return GetValue(DropDownItem.DisabledCssClassID, string.Empty);
			}
			set
			{
				SetValue(DropDownItem.DisabledCssClassID, value);
			}
		}
		#endregion // FloatingDisabledCssClass
		#endregion // Floating text

        #region ToString

		/// <summary>
		/// Overridden. Returns the string representation of the object.
		/// </summary>
		/// <returns>A string representation of the object. In the case of a <see cref="DropDownItem"/>, this method returns the <see cref="Text"/> property if it is set.</returns>
		public override string ToString()
		{
			// Text never returns null because GetValue falls back to string.Empty, so this branch
			// always returns and the resource text is not reached by the shown getter.
			if ( this.Text != null )
				return this.Text;
			return SR.GetString( "DropDownItemText" );
		}
		#endregion //ToString
    }

	#endregion //DropDownItem Class-End
}

namespace Infragistics.Web.UI.Framework.Data {using Infragistics.Web.UI.Framework;using System.ComponentModel;using System.Web.UI;

	public class DataBinding : ObjectBase, IDataSourceViewSchemaAccessor, IDataBinding
	{
		#region Constants

		protected const string DATASOURCE_VIEW_SCHEMA	= "W2";
		private const string DEPTH						= "b1";
		private const string DATAMEMBER					= "b2";
		private const string KEYTAG						= "b3";

		#endregion

		#region Properties

		#region DataMember

		[DefaultValue( "" )]
		[LocalizedCategory( "LC_DataCriteria" )]
		[LocalizedDescription( "WebBinding_DataMember" )]
		public virtual string DataMember
		{
			get
			{
				return this.GetValue( DATAMEMBER, string.Empty );
			}
			set
			{
				this.SetValue( DATAMEMBER, value );
			}
		}

		#endregion //DataMember

		#region Depth

		[DefaultValue( -1 )]
		[LocalizedCategory( "LC_DataCriteria" )]
		[LocalizedDescription( "WebBinding_Depth" )]
		public virtual int Depth
		{
			get
			{
				return this.GetValue( DEPTH, -1 );
			}
			set
			{
				this.SetValue( DEPTH, value );
			}
		}

		#endregion //Depth

		#region KeyField

		[LocalizedDescription("WebBinding_KeyField")]
		[TypeConverter( "System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" )]
		[DefaultValue( "" )]		
		public virtual string KeyField
		{
			get
			{
				return this.GetValue( KEYTAG, string.Empty );
			}
			set
			{
				this.SetValue( KEYTAG, value );
			}
		}

		#endregion //KeyField

		#region Descriptors

		private PropertyDescriptorCollection _descriptors;
		protected PropertyDescriptorCollection Descriptors
		{
			get
			{
				return this._descriptors;
			}
		}

		#endregion //Descriptors

		#endregion //Properties

		#region IDataBinding Members

		void IDataBinding.PreBind( PropertyDescriptorCollection descriptors )
		{
			// The descriptors are stored before the virtual PreBind runs, so overrides and later
			// BindValue calls can read them through Descriptors.
			this._descriptors = descriptors;
			this.PreBind( descriptors );
		}

		protected virtual void PreBind( PropertyDescriptorCollection descriptors )
		{
		}

		void IDataBinding.BindValue( IDataObject webObject, object value )
		{
			this.BindValue( webObject, value );
		}

		protected virtual void BindValue( IDataObject webObject, object value )
		{
		}

		bool IDataBinding.ShouldBindToNextLevel(  IHierarchicalDataObject webObject, System.Web.UI.IHierarchyData hierarchyData )
		{
			return this.ShouldBindToNextLevel( webObject, hierarchyData );
		}

		/// <summary>
		/// The default lets hierarchical binding always descend to child levels; subclasses
		/// override this to stop the descent.
		/// </summary>
		protected virtual bool ShouldBindToNextLevel( IHierarchicalDataObject webObject, IHierarchyData hierarchyData )
		{
			return true;
		}
		#endregion

		#region IDataSourceViewSchemaAccessor Members

		object IDataSourceViewSchemaAccessor.DataSourceViewSchema
		{
			get
			{
				return this.ViewState[ DATASOURCE_VIEW_SCHEMA ];
			}
			set
			{
				this.ViewState[ DATASOURCE_VIEW_SCHEMA ] = value;
			}
		}

		#endregion
	}
}

namespace Infragistics.Web.UI.ListControls{using Infragistics.Web.UI;using Infragistics.Web.UI.Framework;using System;using System.Collections;using System.ComponentModel; using Infragistics.Web.UI.Framework.Data;

	#region ListItemBinding Class

	/// <summary>
	/// Class used for data binding.
	/// </summary>
	public class ListItemBinding : DataBinding
	{
		#region Constants

		private const string NAVIGATEURLFORMATSTRING	= "n1";
		private const string NAVIGATEURL				= "n2";
		private const string TARGET						= "n3";
		private const string KEYTAG						= "n4";
		private const string FORMATSTRING				= "n5";
		private const string TOOLTIP					= "N12";
		private const string ENABLED					= "N13";
		private const string VISIBLE					= "N14";
		private const string ACCESSKEY					= "N15";

		#endregion

		private PropertyDescriptor _targetDescriptor;
		private PropertyDescriptor _toolTipDescriptor;
		private PropertyDescriptor _keyDescriptor;
		private ArrayList _navigateUrlDescriptors;

		#region Public properties

		#region DataMember

		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public new string DataMember
		{
			get
			{
				return string.Empty;
			}
			set
			{
				// Do nothing. Overridden to ensure that DataBinding default behaviors do not come through.
			}
		}

		#endregion //DataMember

		#region Depth

		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public new int Depth
		{
			get
			{
				return -1;
			}
			set
			{
				// Do nothing. Overridden to ensure that DataBinding default behaviors do not come through.
			}
		}
		#endregion //Depth

		#region NavigateUrlFormatString

		/// <summary>
		/// Gets or sets a formatting string that defines how the elements of data from NavigateUrlFields are used to construct the URL value.
		/// </summary>
		[DefaultValue( "" )]
		[LocalizedDescription( "LD_P_NavigateUrlFormatString" )]
		[NotifyParentProperty(true)]
		public string NavigateUrlFormatString
		{
			get
			{
				return this.GetValue( NAVIGATEURLFORMATSTRING, string.Empty );
			}
			set
			{
				this.SetValue( NAVIGATEURLFORMATSTRING, value );
			}
		}
		#endregion

		#region NavigateUrlField

		/// <summary>
		/// Gets or sets the comma-delimited list of field names in the data source to bind to the NavigateUrl property of the items in the <see cref="ListControl.Items"/> collection.
		/// </summary>
		[DefaultValue( "" )]
		[LocalizedDescription( "LD_P_NavigateUrlField" )]
		[NotifyParentProperty(true)]
		[TypeConverter( "System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" )]
		public string NavigateUrlFields
		{
			get
			{
				return this.GetValue( NAVIGATEURL, string.Empty );
			}
			set
			{
				this.SetValue( NAVIGATEURL, value );
			}
		}

		#endregion

		#region TargetField

		/// <summary>
		/// Gets or sets the field name from the data source that provides the value of the Target property of the <see cref="ListControl.Items"/> collection.
		/// </summary>
		[DefaultValue( "" )]
		[LocalizedDescription( "LD_P_TargetField" )]
		[NotifyParentProperty(true)]
		[TypeConverter( "System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" )]
		public string TargetField
		{
			get
			{
				return this.GetValue( TARGET, string.Empty );
			}
			set
			{
				this.SetValue( TARGET, value );
			}
		}

		#endregion

		#region ToolTipField

		/// <summary>
		/// Gets or sets the field name from the data source that provides the value of the ToolTip property of the <see cref="ListControl.Items"/> collection.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_P_ToolTipField")]
		[NotifyParentProperty(true)]
		[TypeConverter( "System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" )]
		public string ToolTipField
		{
			get
			{
				return this.GetValue( TOOLTIP, string.Empty );
			}
			set
			{
				this.SetValue( TOOLTIP, value );
			}
		}

		#endregion

		#region KeyField

		/// <summary>
		/// Gets or sets the field name from the data source that provides the value for the ListItem Key property for the <see cref="ListControl.Items"/> collection.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_P_KeyField")]
		[NotifyParentProperty(true)]
		[TypeConverter( "System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" )]
		public new string KeyField
		{
			get
			{
				return this.GetValue( KEYTAG, string.Empty );
			}
			set
			{
				this.SetValue( KEYTAG, value );
			}
		}

		#endregion //KeyField

		#endregion

		#region Base class overrides

		#region PreBind
		protected override void PreBind( PropertyDescriptorCollection descriptors )
		{
			// Descriptors are cached once per bind pass so BindValue does no name lookup for each
			// row; a field left empty keeps whatever descriptor an earlier PreBind stored.
			if ( !string.IsNullOrEmpty( this.TargetField ) )
				this._targetDescriptor = descriptors.Find( this.TargetField, true );
			if ( !string.IsNullOrEmpty( this.ToolTipField ) )
				this._toolTipDescriptor = descriptors.Find( this.ToolTipField, true );
			if ( !string.IsNullOrEmpty( this.KeyField ) )
				this._keyDescriptor = descriptors.Find( this.KeyField, true );

			// Split on an empty NavigateUrlFields returns one empty element, never an empty array,
			// so this branch always runs and the list is always created; the empty name simply
			// finds no descriptor.
			string[] navUrlSplit = this.NavigateUrlFields.Split( ',' );
			if ( navUrlSplit.Length > 0 )
			{
				// Capacity 2 is only an initial size hint; the list grows if more fields are
				// named.
				this._navigateUrlDescriptors = new ArrayList( 2 );
				foreach ( string element in navUrlSplit )
				{
					// Names are trimmed, so "Id, Name" looks up "Name" without the leading space;
					// unmatched names are dropped, which shifts the
					// positions of later values in the format string.
					PropertyDescriptor descriptor = descriptors.Find( element.Trim(), true );
					if ( descriptor != null )
						this._navigateUrlDescriptors.Add( descriptor );

				}
			}
		}

		#endregion //PreBind

		#region BindValue

		protected override void BindValue( IDataObject webObject, object value )
		{
			ListItem listItem = (ListItem)webObject;
			if ( this._targetDescriptor != null )
				listItem.Target = (string)this._targetDescriptor.GetValue( value );
			if ( this._toolTipDescriptor != null )
				listItem.ToolTip = (string)this._toolTipDescriptor.GetValue( value );
			if ( this._keyDescriptor != null )
				listItem.Key = (string)this._keyDescriptor.GetValue( value );
			if ( this._navigateUrlDescriptors != null )
			{
				ArrayList values = new ArrayList( 2 );
				foreach ( PropertyDescriptor desc in this._navigateUrlDescriptors )
				{
					values.Add( desc.GetValue( value ) );
				}

				if ( !string.IsNullOrEmpty( this.NavigateUrlFormatString ) )
				{
					// Values go to the format string in the order their fields were listed and
					// found. For example, NavigateUrlFormatString "page.aspx?id={0}&cat={1}" with
					// field values 7 and "A" gives "page.aspx?id=7&cat=A". A placeholder index
					// beyond the number of found fields makes string.Format throw a
					// FormatException.
					listItem.NavigateUrl = string.Format( System.Globalization.CultureInfo.CurrentCulture, this.NavigateUrlFormatString, values.ToArray() );
				}
				else
				{
					// Without a format string, a URL is set only when exactly one field was found
					// and its value is a string; several fields, or a non-string value such as a
					// number, leave NavigateUrl unchanged.
					if ( values.Count == 1 && values[ 0 ] is string )
						listItem.NavigateUrl = (string)values[ 0 ];
				}
			}
		}

		#endregion //BindValue

		#region ToString
		/// <summary>
		/// Returns an empty string, so designers and collection editors show no caption for a
		/// binding entry.
		/// </summary>
		public override string ToString()
		{
			return string.Empty;
		}

		#endregion

		#endregion
	}

	#endregion //ListItemBinding Class

    #region DropDownItemBinding Class-Begin

	/// <summary>
	/// Class used for all data binding.
	/// </summary>
    public class DropDownItemBinding : ListItemBinding
	{
		private const string TEXT = "dd_b1";
		private const string VALUE = "dd_b2";

		private WebDropDown _dropDown;

		private PropertyDescriptor _textDescriptor;
		private PropertyDescriptor _valueDescriptor;	

		#region Constructors

		/// <summary>
		/// Constructor to bind a drop down to a datasource.
		/// </summary>
		public DropDownItemBinding( WebDropDown control )
			: base()
		{
			_dropDown = control;
		}

		#endregion

		#region Base Class Overrides

		#region TextField
		/// <summary>
		/// Gets or sets the text field.
		/// </summary>
		[LocalizedDescription( "LD_P_TextField" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[TypeConverter( "System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" )]
		public string TextField
		{
			get
			{
				return this.GetValue( TEXT, string.Empty );
			}
			set
			{
				this.SetValue( TEXT, value );
			}
		}

		#endregion

		#region ValueField
		/// <summary>
		/// Gets or sets the value field.
		/// </summary>
		[LocalizedDescription( "LD_P_ValueField" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[TypeConverter( "System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" )]
		public string ValueField
		{
			get
			{
				return this.GetValue( VALUE, string.Empty );
			}
			set
			{
				this.SetValue( VALUE, value );
			}
		}

		#endregion

		#region PreBind
		protected override void PreBind( PropertyDescriptorCollection descriptors )
		{
			// The base PreBind resolves the ListItemBinding descriptors; the text and value fields
			// are resolved afterwards because they may first be filled in from the owning
			// WebDropDown.
			base.PreBind( descriptors );

			// An empty TextField or ValueField on the binding inherits the control-level field, so
			// a binding only has to name what differs from the control. Once copied, the value is
			// stored on the binding and stays there for later binds even if the control's field
			// changes.
			if ( TextField.Equals( string.Empty ) )
				TextField = _dropDown.TextField;
			if ( ValueField.Equals( string.Empty ) )
				ValueField = _dropDown.ValueField;

			// Find with ignoreCase true matches "name" to a "Name" column; an unknown field name
			// leaves the descriptor null and that property is silently skipped in BindValue.
			if ( !String.IsNullOrEmpty( this.TextField ) )
				_textDescriptor = descriptors.Find( this.TextField, true );
			if ( !String.IsNullOrEmpty( this.ValueField ) )
				_valueDescriptor = descriptors.Find( this.ValueField, true );
		}

		#endregion

		#region BindValue

		protected override void BindValue( IDataObject webObject, object value )
		{			
			// The base call runs first so Target, ToolTip, Key and NavigateUrl are set before Text
			// and Value; neither step reads what the other writes, so the order only matters if an
			// override starts to.
			base.BindValue( webObject, value );
			DropDownItem listItem = (DropDownItem)webObject;
			// ToString is called on the raw field value, so a DBNull value gives its own text (an
			// empty string) while a null value throws; the base ListItemBinding instead casts to
			// string.
			if ( _textDescriptor != null )
				listItem.Text = _textDescriptor.GetValue( value ).ToString();
			if ( _valueDescriptor != null )
				listItem.Value = _valueDescriptor.GetValue( value ).ToString();
			else if ( _valueDescriptor == null && _textDescriptor != null )
				listItem.Value = listItem.Text;
			else if ( _textDescriptor == null )
				listItem.Text = value.ToString();
		}

		#endregion
		#endregion
	}

	#endregion //DropDownItemBinding Class - End

}

namespace Infragistics.Web.UI.ListControls{ using Infragistics.Web.UI.Framework;using System.Web.UI;

	public class ListItemCollection : ObjectCollection, IStateManager
	{
		#region Properties


		#region ListControl

		protected internal virtual ListControl ListControl
		{
			get
			{
				return this.ControlMain as ListControl;
			}
		}

		#endregion //ListControl


		#endregion

		#region Methods

		protected internal override ICollectionObject CreateCollectionObject( string objectType )
		{
			return this.CreateItem();
		}

		protected internal ListItem CreateItem()
		{
			// Items always come from the owning ListControl's factory, so a collection with no
			// ListControl throws NullReferenceException here.
			return this.ListControl.CreateItem() as ListItem;
		}
		
		protected internal ListItem Add()
		{
			ListItem item = this.CreateItem();
			this.InternalAdd( item );
			return item;
		}
		
		protected internal ListItem Move( ListItem item, int index )
		{
			this.InternalMove( item, index );
			return item;
		}

		protected internal ListItem Insert( int index )
		{
			ListItem item = this.CreateItem();
			base.InternalInsert(index, item);
			return item;
		}		
		
		public void Remove( ListItem item )
		{
			// IndexOf gives -1 for an item not in the collection, so RemoveAt then throws rather
			// than ignoring the call.
			this.RemoveAt( IndexOf( item ) );
		}

		protected override void OnInsertComplete(int index, object insertedItem)
		{
			base.OnInsertComplete(index, insertedItem);
			// Every inserted ListItem has its Owner set to this collection; DropDownItem.Index and
			// FullAddress depend on Owner to find their position.
			ListItem li = insertedItem as ListItem;
			if (li != null)
				li.Owner = this;
		}

		public new void RemoveAt( int index )
		{
			base.RemoveAt(index);		
		}

		public new ListItem this[ int index ]
		{
			get
			{
				// An index at or past the end returns null instead of throwing; a negative index
				// is passed through to List and throws.
				if ( index < this.List.Count )
					return (ListItem)this.List[ index ];
				return null;
			}
			set
			{
				this.List[ index ] = value;	
			}
		}
		#endregion
	}
}

namespace Infragistics.Web.UI.ListControls {using Infragistics.Web.UI.Framework;using System;

    #region DropDownItemCollection Class - Begin

    /// <summary>
    /// Collection class holding instances of <see>DropDownItem</see>
    /// </summary>
    public class DropDownItemCollection : ListItemCollection
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
        public DropDownItemCollection()
			: base()
		{

		}

		#endregion

		#region New Members
		#region Add
		/// <summary>
		/// Adds a DropDownItem.
		/// </summary>
		/// <param name="item"><see>DropDownItem</see> that is to be added to the collection</param>
		public void Add( DropDownItem item )
		{
			this.InternalAdd( item );

			// Marking the collection dirty only while view state is tracked keeps items added
			// before tracking starts (for example from markup) out of the saved state.
			if (((System.Web.UI.IStateManager)this).IsTrackingViewState)
				this.SetDirty();
		}

		#endregion

		#region IndexOf
		/// <summary>
		/// Returns the integer index for the specified <see>DropDownItem</see> instance.  If the item is not found
		/// the method returns -1.
		/// </summary>
		/// <param name="item"><see>DropDownItem</see> to find the index of.</param>
		/// <returns>Integer index of the DropDownItem within the collection, -1 if not found.</returns>
		public int IndexOf( DropDownItem item )
		{
			return base.IndexOf( item );
		}

		#endregion
		#region Insert
		/// <summary>
		/// Adds a <see>DropDownItem</see> to the collection at the specified location.
		/// </summary>
		/// <param name="index">The index in the collection to insert the item.</param>
		/// <param name="item">The item to be inserted.</param>
		public void Insert( int index, DropDownItem item )
		{
			// Unlike Add, Insert and Remove do not mark the collection dirty, so their changes
			// rely on the base collection to be carried in view state.
			base.InternalInsert(index, item);
		}
		#endregion
		#region Contains
		/// <summary>
		/// Checks if the specified <see>DropDownItem</see> instance is in the collection.
		/// </summary>
		/// <param name="item">The item to be checked for.</param>
		/// <returns><see>true</see> if the item exists in the collection, <see>false</see> if not.</returns>
		public bool Contains( DropDownItem item )
		{
			return base.Contains( item );
		}
		#endregion

		#region Remove
		/// <summary>
		/// Removes a item bound used the specified <see>DropDownItem</see> value.
		/// </summary>
		/// <param name="item"><see>DropDownItem</see> identifying item that is to be removed.</param>
		public void Remove( DropDownItem item )
		{
			this.InternalRemove( item );
		}

		#endregion

		#region FindItemByValue

		/// <summary>
		/// Returns the DropDownItem object that contains a given value
		/// </summary>
		/// <returns>Returns the DropDownItem</returns>
		public DropDownItem FindItemByValue(string value)
		{
			for( int i = 0;i < this.Count; i++ )
			{
				// Matching ignores case, so "ABC" finds an item whose Value is "abc"; the first
				// match in index order wins when values repeat. A null argument never matches.
				if( ((DropDownItem)this[i]).Value.Equals(value, StringComparison.InvariantCultureIgnoreCase) )
				{
					return (DropDownItem)this[i];
				}
			}
			return null;
		}
		#endregion

		#endregion

		#region ObjectCollection members overriden

		#region this[int index]
		/// <summary>
		/// Property indexer.
		/// </summary>
		/// <param name="index">The index of the item to retrieve from the collection.</param>
		/// <returns>A <see>DropDownItem</see> instance.</returns>
		public new DropDownItem this[int index]
		{
			get
			{
				// The cast throws InvalidCastException if a ListItem that is not a DropDownItem
				// was placed in the collection; an index past the end returns null through the
				// base indexer.
				return (DropDownItem)base[index];
			}
			set
			{
				base[index] = value;
			}
		}
		#endregion

		#endregion

	}

	#endregion //DropDownItemCollection Class - End
}

namespace Infragistics.Web.UI.ListControls{using Infragistics.Web.UI;using Infragistics.Web.UI.Framework;using System;using System.ComponentModel;


	#region DropDownValueDisplay

	/// <summary>
	/// Serializable class used by <see cref="WebDropDown"/> to describe the editor element
	/// used to display the selected items.
	/// </summary>
	public class DropDownValueDisplay :
		UIObject
	{
		#region Private Members

		/// <summary>
		/// Held in a plain field and not in view state, so ReadOnly is not kept across postbacks by
		/// this class.
		/// </summary>
		private bool _readOnly;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		internal DropDownValueDisplay(bool trackViewState) : base(trackViewState)
		{
		}

		#endregion
		#region Public members
		#region ReadOnly
		/// <summary>
		/// Readonly property.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return this._readOnly;
			}

			set
			{
				this._readOnly = value;
			}
		}
		#endregion
		#endregion

	}
	#endregion DropDownValueDisplay

	#region DropDownValueListContainer

	/// <summary>
	/// Master Panel element of the editor
	/// </summary>
	public class DropDownValueListContainer :
		ObjectCollection
	{
		#region Private Members

		/// <summary>
		/// Plain fields, not view state, so ReadOnly and Disabled have to be set again on each
		/// request.
		/// </summary>
		private bool _readOnly;
		private bool _disabled;

		#endregion

		#region public members

		#region ReadOnly

		public bool ReadOnly
		{
			get
			{
				return this._readOnly;
			}

			set
			{
				this._readOnly = value;

			}
		}

		#endregion

		#region Disabled
		public bool Disabled
		{
			get
			{
				return _disabled;
			}
			set
			{
				_disabled = value;
			}
		}

		#endregion
		#endregion

		#region Public Methods


		#region Add
		/// <summary>
		/// Adds a DropDownItem.
		/// </summary>
		/// <param name="item"><see>DropDownItem</see> that is to be added to the collection</param>
		public void Add( DropDownItem item )
		{
			this.InternalAdd( item );

			if ( ((System.Web.UI.IStateManager)this).IsTrackingViewState )
				this.SetDirty();
		}

		#endregion

		#region IndexOf
		/// <summary>
		/// Returns the integer index for the specified <see>DropDownItem</see> instance.  If the item is not found
		/// the method returns -1.
		/// </summary>
		/// <param name="item"><see>DropDownItem</see> to find the index of.</param>
		/// <returns>Integer index of the DropDownItem within the collection, -1 if not found.</returns>
		public int IndexOf( DropDownItem item )
		{
			return base.IndexOf( item );
		}

		#endregion
		#region Insert
		/// <summary>
		/// Adds a <see>DropDownItem</see> to the collection at the specified location.
		/// </summary>
		/// <param name="index">The index in the collection to insert the item.</param>
		/// <param name="item">The item to be inserted.</param>
		public void Insert( int index, DropDownItem item )
		{
			base.InternalInsert( index, item );
		}
		#endregion
		#region Contains
		/// <summary>
		/// Checks if the specified <see>DropDownItem</see> instance is in the collection.
		/// </summary>
		/// <param name="item">The item to be checked for.</param>
		/// <returns><see>true</see> if the item exists in the collection, <see>false</see> if not.</returns>
		public bool Contains( DropDownItem item )
		{
			return base.Contains( item );
		}
		#endregion

		#region Remove
		/// <summary>
		/// Removes a item bound used the specified <see>DropDownItem</see> value.
		/// </summary>
		/// <param name="item"><see>DropDownItem</see> identifying item that is to be removed.</param>
		public void Remove( DropDownItem item )
		{
			this.InternalRemove( (ICollectionObject)item );
		}

		#endregion



		#endregion



		#region Protected methods

		#region CreateCollectionObject
		/// <summary>
		/// Internal method to create a new child object.
		/// </summary>
		/// <param name="objectType">String identifying the type of object to create.</param>
		/// <returns>Always null.</returns>
		protected internal override ICollectionObject CreateCollectionObject( string objectType )
		{
			// This container never builds items itself; entries restored from state cannot be
			// recreated here, so items are added only through Add or Insert.
			return null;
		}
		#endregion

		#endregion
	}

	#endregion DropDownValueListContainer
}

namespace Infragistics.Web.UI.ListControls{using System;


	#region DropDownItemEventArgs Class - Begin

	/// <summary>
	/// Event arg class for holding an item
	/// </summary>
	public class DropDownItemEventArgs : EventArgs
	{
		#region Private members

		private DropDownItem _item;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
        public DropDownItemEventArgs( DropDownItem item )
		{
			_item = item;
		}

		#endregion

		#region Public members

		#region Item
		/// <summary>
		/// Gets the item.
		/// </summary>
        public DropDownItem Item
		{
			get
			{
				return _item;
			}
		}
		#endregion

		#endregion

	}

	#endregion //DropDownItemEventArgs Class - End

	#region DropDownValueChangedEventArgs Class

	/// <summary>
	/// Event arg class for holding value changed information.
	/// </summary>
	public class DropDownValueChangedEventArgs : System.EventArgs
	{
		#region Private members

		private object _newValue;
		private object _oldValue;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="newValue">New value.</param>
		/// <param name="oldValue">Old value.</param>
		internal DropDownValueChangedEventArgs( object newValue, object oldValue )
		{
			this._newValue = newValue;
			this._oldValue = oldValue;
		}

		#endregion

		#region public members

		#region OldValue

		/// <summary>
		/// Gets the old value.
		/// </summary>
		public object OldValue
		{
			get
			{
				return _oldValue;
			}
		}

		#endregion

		#region NewValue

		/// <summary>
		/// Gets the new value.
		/// </summary>
		public object NewValue
		{
			get
			{
				return _newValue;
			}
		}

		#endregion
		
		#endregion
	}

	#endregion
		
	#region DropDownSelectionChangedEventArgs Class

	/// <summary>
	/// Event arg class for holding the selection changed information.
	/// </summary>
	public class DropDownSelectionChangedEventArgs : System.EventArgs
	{
		#region Private members

		private object _newValue;
		private object _oldValue;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="newValue">New value.</param>
		/// <param name="oldValue">Old value.</param>
		internal DropDownSelectionChangedEventArgs( object newValue, object oldValue )
		{
			this._newValue = newValue;
			this._oldValue = oldValue;
		}

		#endregion

		#region public members
		#region OldValue
		/// <summary>
		/// Gets the old value.
		/// </summary>
		public object OldSelection
		{
			// Returns the value passed as oldValue; the names differ from those of
			// DropDownValueChangedEventArgs, but the order of the constructor arguments, new then
			// old, is the same.
			get
			{
				return this._oldValue;
			}
		}

		#endregion

		#region NewValue
		/// <summary>
		/// Gets the new value.
		/// </summary>
		public object NewSelection
		{
			get
			{
				return this._newValue;
			}
		}
		#endregion
		#endregion
	}

	#endregion

	#region DropDownValueDoesNotExistEventArgs Class

	/// <summary>
	/// Event arg class for holding value that was requested.
	/// </summary>
	public class DropDownValueDoesNotExistEventArgs : System.EventArgs
	{
		#region Private members

		private object _value;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="value">Requested value.</param>
		internal DropDownValueDoesNotExistEventArgs( object value )
		{
			this._value = value;
		}
		#endregion

		#region public members

		#region Value

		/// <summary>
		/// Gets the value that was not found.
		/// </summary>
		public object Value
		{
			get
			{
				return this._value;
			}
		}

		#endregion

		#endregion
	}

	#endregion

	#region DropDownAutoCompleteStartEventArgs Class

	/// <summary>
	/// Event arg class for holding the value of autocompleted values.
	/// </summary>
	public class DropDownAutoCompleteStartEventArgs : System.EventArgs
	{
		#region Private members

		private object _value;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="value">New value.</param>
		internal DropDownAutoCompleteStartEventArgs( object value )
		{
			this._value = value;
		}

		#endregion

		#region public members

		#region Value

		/// <summary>
		/// Gets the autocompleted value.
		/// </summary>
		public object Value
		{
			get
			{
				return this._value;
			}
		}

		#endregion

		#endregion
	}

	#endregion
	
	#region DropDownItemsRequestedEventArgs Class

	/// <summary>
	/// Event arg class for holding DropDownItemsRequestedEventArgs
	/// </summary>
	public class DropDownItemsRequestedEventArgs : System.EventArgs
	{
		#region Private members

		private object _value;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="value">Value.</param>
		internal DropDownItemsRequestedEventArgs( object value )
		{
			this._value = value;
		}

		#endregion

		#region public members

		#region Value

		/// <summary>
		/// Gets the value.
		/// </summary>
		public object Value
		{
			get
			{
				return this._value;
			}
		}

		#endregion

		#endregion
	}

	#endregion

	#region DropDownItemAddedEventArgs Class

	/// <summary>
	/// Event arg class for holding DropDownItemAddedEventArgs information.
	/// </summary>
	public class DropDownItemAddedEventArgs : System.EventArgs
	{
		#region Private members

		private object _value;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="value">Requested value.</param>
		internal DropDownItemAddedEventArgs( object value )
		{
			this._value = value;
		}
		#endregion

		#region public members

		#region Value

		/// <summary>
		/// Gets the new value that was added.
		/// </summary>
		public object Value
		{
			get
			{
				return this._value;
			}
		}

		#endregion

		#endregion
	}

	#endregion

	#region DropDownItemRemovedEventArgs Class

	/// <summary>
	/// Event arg class for holding information about a removed item.
	/// </summary>
	public class DropDownItemRemovedEventArgs : System.EventArgs
	{
		#region Private members

		private object _value;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="value">Requested value.</param>
		internal DropDownItemRemovedEventArgs( object value )
		{
			this._value = value;
		}
		#endregion

		#region public members

		#region Value

		/// <summary>
		/// Gets the item that was removed.
		/// </summary>
		public object Value
		{
			get
			{
				return this._value;
			}
		}

		#endregion

		#endregion
	}

	#endregion

	#region DropDownItemInsertedEventArgs Class

	/// <summary>
	/// Event Arg class for DropDownItemInsertedEventArgs information.
	/// </summary>
	public class DropDownItemInsertedEventArgs : System.EventArgs
	{
		#region Private members

		private object _value;
		private int _index;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="value">Inserted <see>DropDownItem</see> object.</param>
		/// <param name="index">Index of the DropDownItem.</param>
		internal DropDownItemInsertedEventArgs( object value, int index )
		{
			this._value = value;
			this._index = index;
		}
		#endregion

		#region public members
		#region Value
		/// <summary>
		/// Gets the item that is to be inserted.
		/// </summary>
		public object Value
		{
			get
			{
				return this._value;
			}
		}

		#endregion

		#region Index
		/// <summary>
		/// Gets the index of the item that is being inserted.
		/// </summary>
		public object Index
		{
			// The index is stored as an int but handed out boxed as object, so callers must unbox
			// it to use it as a number.
			get
			{
				return this._index;
			}
		}
		#endregion
		#endregion
	}

	#endregion

	#region DropDownItemBoundEventArgs Class

	/// <summary>
	/// Event arg class for holding the item that was bound.
	/// </summary>
	public class DropDownItemBoundEventArgs : System.EventArgs
	{
		#region Private members

		private object _value;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="value">Bound value.</param>
		internal DropDownItemBoundEventArgs( object value )
		{
			this._value = value;
		}
		#endregion

		#region public members

		#region Value

		/// <summary>
		/// Gets the value that was bound.
		/// </summary>
		public object Value
		{
			get
			{
				return this._value;
			}
		}

		#endregion

		#endregion
	}

	#endregion

	#region DropDownItemsBoundEventArgs Class

	/// <summary>
	/// Event arg class for holding the collection that was bound.
	/// </summary>
	public class DropDownItemsBoundEventArgs : System.EventArgs
	{
		#region Private members

		private object _value;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="value">Bound value.</param>
		internal DropDownItemsBoundEventArgs( object value )
		{
			this._value = value;
		}
		#endregion

		#region public members

		#region Value

		/// <summary>
		/// Gets the value that was bound.
		/// </summary>
		public object Value
		{
			get
			{
				return this._value;
			}
		}

		#endregion
		#endregion

	}

	#endregion
}
