#region Using Directives

using System;
using System.ComponentModel;

#endregion

#region Tab Settings

namespace Infragistics.Web.UI.LayoutControls
{
	#region TabItemStates
	/// <summary>
	/// Base class for TabItemStates. 
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// The <b>TabItemStates</b> class is serialized as part of the control and then desererialized and used by the associated JavaScript library to enable and disable the hover and selected functionalities of a Tab item. 
	/// This class does not extend Object as a performance optimization.  See the notes on the base class Object for more information.
	/// </p>
	/// </remarks>
	[Utilities.SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "Object base class uses it and its virtual method.")] 
	public class TabItemStates 
	{
		/// <summary>
		/// Every flag here defaults to true and is stored inverted: an empty sub-value means
		/// enabled and "1" means disabled. That way an untouched control stores nothing and IsEmpty
		/// stays true.
		/// </summary>
		private const string EnableHoverID = "TIS0"; // const
		private const string EnableSelectedID = "TIS1"; // const
		private const string EnableDisabledID = "TIS2"; // const
		private const string EnableActiveID = "TIS3"; // const

		/// <summary>
		/// This must equal the count of "TISn" keys above, because Reset and IsEmpty loop over
		/// exactly this many indexes.
		/// </summary>
		private const int NumberOfProps = 4;

		private WebTab _owner;		

		/// <summary>
		/// The owner holds the storage. With a null owner, reads fall back to the defaults and
		/// writes are silently dropped.
		/// </summary>
		internal TabItemStates(WebTab owner)
		{
			this._owner = owner;
		}

		/// <summary>
		/// Returns a string representation of the <b>TabItemStates</b> class.
		/// </summary>
		/// <returns>Returns an empty string when no property is set, otherwise a text indicating that data is present</returns>
		public override string ToString()
		{
			// The text only signals whether anything is stored, not what is stored. If the
			// resource lookup yields null or empty, a literal fallback is used.
			if (this.IsEmpty == true) 
				return String.Empty;
			else 
			{
				string text = Infragistics.Web.UI.SR.GetString("LD_HasData");
				if (text != null && text.Length != 0)
					return text;
				return "(Has Data)";
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use the HoverCssClass for the tabs, by default.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TabItemStates_P_EnableHover")]
        [System.ComponentModel.DefaultValue(true)]
		public bool EnableHover
		{ 
			get
			{
				// An empty sub-value reads as true. Any non-empty value, not just "1", reads as
				// false.
				return GetValue(TabItemStates.EnableHoverID).Length == 0;					
			}
			set
			{
				// Writing the default stores an empty string rather than "1", so IsEmpty can treat
				// it as unset.
				SetValue(TabItemStates.EnableHoverID, value ? string.Empty : "1");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use Selected Css Class for the tabs, by default.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TabItemStates_P_EnableSelected")]
        [System.ComponentModel.DefaultValue(true)]
        public bool EnableSelected
		{ 
			get
			{
				return GetValue(TabItemStates.EnableSelectedID).Length == 0;				
			}
			set
			{
				SetValue(TabItemStates.EnableSelectedID, value ? string.Empty : "1");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to have Css class applied when the tab item or the tab pane is disabled.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TabItemStates_P_EnableDisabled")]
        [System.ComponentModel.DefaultValue(true)]
		public bool EnableDisabled
		{ 
			get
			{
				return GetValue(TabItemStates.EnableDisabledID).Length == 0;				
			}
			set
			{
				SetValue(TabItemStates.EnableDisabledID, value ? string.Empty : "1");
			}
		}	

		/// <summary>
		/// Gets or sets a value indicating whether Active Css Class should be applied to the tab item.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TabItemStates_P_EnableActive")]
        [System.ComponentModel.DefaultValue(true)]
        public bool EnableActive
		{ 
			get
			{
				return GetValue(TabItemStates.EnableActiveID).Length == 0;				
			}
			set
			{
				SetValue(TabItemStates.EnableActiveID, value ? string.Empty : "1");
			}
		}

		/// <summary>
		/// Returns an empty string when there is no owner, which every getter interprets as its
		/// default value.
		/// </summary>
		internal string GetValue(string id)
		{
			if (this._owner == null) 
				return String.Empty; 
			else 
                return this._owner.GetSubValue(id, string.Empty);
		}

		internal void SetValue(string id, string val)
		{
			if (this._owner == null)
				return;

            this._owner.SetSubValue(id, val);
		}


		/// <summary>
		/// Resets all internal values to undefined
		/// </summary>
		public void Reset()
		{
			
			if (this._owner == null) 
				return;
			// Key names are rebuilt as "TIS" plus an index, so the ID constants must stay numbered
			// 0 to NumberOfProps - 1 with no gaps. A property added without bumping NumberOfProps
			// is never cleared here or seen by IsEmpty.
			for (int i = 0; i < NumberOfProps; i++)
			{
				// Only keys that currently hold data are written. Already-empty entries are left
				// untouched.
				if (this.GetValue("TIS" + i.ToString()).Length > 0)
					this.SetValue("TIS" + i.ToString(), string.Empty);
			}

		}

		/// <summary>
		/// Returns 'true' if the all the properties are empty.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
        [Utilities.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "It is a property")]
        public bool IsEmpty
		{
			get
			{
				// loop through the properties and see if is all empty
				if (this._owner == null) 
					return true; 
				// Is true only when all NumberOfProps keys hold an empty string, meaning every
				// property is at its default.
				for (int i = 0; i < NumberOfProps; i++)
				{
					if (this.GetValue("TIS" + i.ToString()).Length > 0)
						return false;
				}
				return true;
			}
		}
	}
	#endregion // TabItemStates

	#region TabMoving
	/// <summary>
	/// Base class for TabMoving. 
	/// </summary>
	/// <remarks>
	/// <p class="body">The <b>TabMoving</b> class is serialized as part of the control and then desererialized and used by the associated JavaScript library to enable and disable the advanced tab functionality.  This class does not extend Object as a performance optimization.  See the notes on the base class Object for more information.</p>
	/// </remarks>
	[Utilities.SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "Base Object class uses it anyway")] 
	public class TabMoving
	{
		/// <summary>
		/// These keys must stay numbered TM0 to TM(NumberOfProps - 1), because Reset and IsEmpty
		/// build them as "TM" plus an index.
		/// </summary>
		private const string EnabledID = "TM0"; // const
		private const string CssClassID = "TM1"; // const
		private const string MarkUpCssClassID = "TM2"; // const

		/// <summary>
		/// Must match the number of "TMn" keys, or Reset and IsEmpty will skip or miss a property.
		/// </summary>
		private const int NumberOfProps = 3;

		private WebTab _owner;		

		internal TabMoving(WebTab owner)
		{
			this._owner = owner;
		}

		/// <summary>
		/// Returns a string representation of the <b>TabMoving</b> class.
		/// </summary>
		/// <returns>Returns an empty string when no property is set, otherwise a text indicating that data is present</returns>
		public override string ToString()
		{
			if (this.IsEmpty == true) 
				return String.Empty; 
			else
			{
				string text = Infragistics.Web.UI.SR.GetString("LD_HasData");
				if (text != null && text.Length != 0)
					return text;
				return "(Has Data)";
			}
		}		

		/// <summary>
		/// Gets or sets a value that determines whether tabs can be moved by the user.
		/// </summary>
		/// <remarks>
		/// When this property is set to <b>true</b>, tabs can be moved between multiple TabPanes and within the tab headers pane by dragging.
		/// </remarks>
		[LocalizedDescription("LD_TabMoving_P_Enabled")]
        [DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool Enabled
		{ 
			// Enabled defaults to false, so here presence means true: any non-empty value enables
			// moving.
			get
			{
				return GetValue(TabMoving.EnabledID).Length > 0;				
			}
			set
			{
				SetValue(TabMoving.EnabledID, value ? "1" : "");
			}
		}
		
		/// <summary>
		/// Gets or sets the Css class applied to a tab while it is being moved around.  
		/// </summary>
		/// <remarks>
		/// By default, the Css &quot;ui-state-default ui-tab&quot; is applied.
		/// </remarks>
		[LocalizedDescription("LD_TabMoving_P_CssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string CssClass
		{ 
			get
			{
				// The class name is stored as given. An empty string is both the default and the
				// "unset" state, so setting "" counts toward IsEmpty.
				return GetValue(TabMoving.CssClassID);				
			}
			set
			{
				SetValue(TabMoving.CssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the Css class to apply to the markup that is used to show where the tab will be moved when dropped.
		/// </summary>
		/// <remarks>
		/// By default, there is no css class applied to the mark up so you should take care to set this property.
		/// </remarks>
		[LocalizedDescription("LD_TabMoving_P_MarkUpCssClass")]
		[NotifyParentProperty(true)]
        [DefaultValue("")]
		public string MarkUpCssClass
		{ 
			get
			{
				return GetValue(TabMoving.MarkUpCssClassID);				
			}
			set
			{
				SetValue(TabMoving.MarkUpCssClassID, value);
			}
		}
		internal string GetValue(string id)
		{
			if (this._owner == null) 
				return String.Empty; 
			else 
				return this._owner.GetSubValue(id, string.Empty);
		}

		internal void SetValue(string id, string val)
		{
			if (this._owner == null)
				return;

			this._owner.SetSubValue(id, val);
		}

		/// <summary>
		/// Resets all internal values to undefined.
		/// </summary>
		public void Reset()
		{
			if (this._owner == null) 
				return;
			// Clears TM0 to TM2 by index, so a new key outside this numbered range would survive a
			// Reset.
			for (int i = 0; i < NumberOfProps; i++)
			{
				if (this.GetValue("TM" + i.ToString()).Length > 0)
					this.SetValue("TM" + i.ToString(), string.Empty);
			}

		}

		/// <summary>
		/// Returns 'true' if the all the properties are empty. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
        [Utilities.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "It is a property")]
        public bool IsEmpty
		{
			get
			{
				if (this._owner == null) 
					return true; 
				for (int i = 0; i < NumberOfProps; i++)
				{
					if (this.GetValue("TM" + i.ToString()).Length > 0)
						return false;
				}
				return true;
			}
		}
	}

	#endregion // TabMoving

	#region TabPostBackOptions
	/// <summary>
	/// Base class for TabPostBackOptions. 
	/// </summary>
	/// <remarks>
	/// <p class="body">The <b>TabPostBackOptions</b> class is serialized as part of the control and then deserialized and used by the associated JavaScript library
	/// to enable and disable the async postback functionality and other related functionalities.
	/// This class does not extend Object as a performance optimization.  
	/// See the notes on the base class Object for more information.
	/// </p>
	/// </remarks>
	[Utilities.SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes" , Justification = "Object base class has the same override")]
	public class TabPostBackOptions 
	{
		/// <summary>
		/// The keys must run AO0 to AO(NumberOfProps - 1) with no gaps, because Reset and IsEmpty
		/// address them as "AO" plus an index.
		/// </summary>
		private const string EnableAjaxID = "AO0"; 
		private const string EnableDynamicUpdatePanelsID = "AO1"; 
		private const string EnableAsyncUpdateAllTabsID = "AO2"; 
		private const string EnableReloadingUnselectedTabID = "AO3"; 
		private const string EnableReloadingOnTabClickID = "AO4"; 
		private const string EnableLoadOnDemandID = "AO5";
		private const string EnableLoadOnDemandUrlID = "AO6";
		private const string EnableLoadOnDemandViewStateID = "AO7";

		/// <summary>
		/// Must equal the eight "AOn" keys above. Adding an option without raising this leaves it
		/// out of Reset and IsEmpty.
		/// </summary>
		private const int NumberOfProps = 8;

		private WebTab _owner;		

		internal TabPostBackOptions(WebTab owner)
		{
			this._owner = owner;
		}

		/// <summary>
		/// Returns a string representation of the <b>TabPostBackOptions</b> class.
		/// </summary>
		/// <returns>Returns an empty string when no property is set, otherwise a text indicating that data is present</returns>
		public override string ToString()
		{
			if (this.IsEmpty == true) 
				return String.Empty;
			else 
			{
				string text = Infragistics.Web.UI.SR.GetString("LD_HasData");
				if (text != null && text.Length != 0)
					return text;
				return "(Has Data)";
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether AJAX will be enabled.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TabPostBackOptions_P_EnableAjax")]
		[DefaultValue(false)]
		public bool EnableAjax
		{ 
			get
			{
				return GetValue(TabPostBackOptions.EnableAjaxID).Length > 0;				
			}
			set
			{
				// The value is written and the owner's templates rechecked only on an actual
				// change, so assigning the current value does not trigger CheckTemplates.
				if (this.EnableAjax != value)
				{
					this.SetValue(TabPostBackOptions.EnableAjaxID, value == true ? "1" : "");

					// SetValue already ignores a null owner, but CheckTemplates is a direct call
					// on the owner and needs its own guard.
					if (this._owner != null)
						this._owner.CheckTemplates();
				}				
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether Ajax will be done using update panels.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TabPostBackOptions_P_EnableDynamicUpdatePanels")]
		[DefaultValue(true)]
		public bool EnableDynamicUpdatePanels
		{ 
			get
			{
				// Inverted storage: the value is empty when the option is enabled (the default)
				// and "1" when it is disabled.
				return GetValue(TabPostBackOptions.EnableDynamicUpdatePanelsID).Length == 0;				
			}
			set
			{
				// Like EnableAjax, this option affects templates, so a real change triggers
				// CheckTemplates on the owner.
				if (this.EnableDynamicUpdatePanels != value)
				{
					this.SetValue(TabPostBackOptions.EnableDynamicUpdatePanelsID, value == true ? "" : "1");

					if (this._owner != null)
						this._owner.CheckTemplates();
				}				
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether all panes should be updated asynchronously (valid only if AsyncPostBackType is set to ByTab)
		/// </summary>
		/// <remarks>
		/// <p class="body">If this property is set to false, only the currently selected pane will be updated when
		/// a user clicks on a tab. Setting this property may have an impact on performance because constantly colecting data from a tab and
		/// refreshing all panes asynchronously may be much slower than just updaiting selected pane.
		/// </p>
		/// </remarks>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TabPostBackOptions_P_EnableAsyncUpdateAllTabs")]
		[DefaultValue(false)]
		public bool EnableAsyncUpdateAllTabs
		{ 
			get
			{
				return GetValue(TabPostBackOptions.EnableAsyncUpdateAllTabsID).Length > 0;				
			}
			set
			{
				// Unlike the template-affecting options, this one writes without a change check
				// and never calls CheckTemplates.
				SetValue(TabPostBackOptions.EnableAsyncUpdateAllTabsID, value ? "1" : "");
			}
		}		

		/// <summary>
		/// Gets or sets a value indicating whether each time the unselected tab will be reloaded when user clicks the tab title.
		/// </summary>
		/// <remarks>
		/// <p class="body">If the property is set to <b>true</b>, each time a user clicks 
		/// on the title of an unselected tab an asynchronous postback will be started. Then the tab contents will be reloaded 
		/// from the server. If set to <b>false</b>, only the selected tab contents can be reloaded (via the
		/// control's API but not through an explicit user action).</p> 
		/// </remarks>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TabPostBackOptions_P_EnableReloadingUnselectedTab")]
		[DefaultValue(false)]
		public bool EnableReloadingUnselectedTab
		{ 
			get
			{
				return GetValue(TabPostBackOptions.EnableReloadingUnselectedTabID).Length > 0;				
			}
			set
			{
				// This toggle also triggers CheckTemplates, and only when the stored value
				// actually changes.
				if (this.EnableReloadingUnselectedTab != value)
				{
					this.SetValue(TabPostBackOptions.EnableReloadingUnselectedTabID, value == true ? "1" : "");

					if (this._owner != null)
						this._owner.CheckTemplates();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the tabs contents is reloaded upon every click on the title.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TabPostBackOptions_P_EnableReloadingOnTabClick")]
        [DefaultValue(false)]
		public bool EnableReloadingOnTabClick
		{ 
			get
			{
				return GetValue(TabPostBackOptions.EnableReloadingOnTabClickID).Length > 0;				
			}
			set
			{
				SetValue(TabPostBackOptions.EnableReloadingOnTabClickID, value ? "1" : "");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the contents of a tab will be reloaded when a user clicks on a tab.
		/// </summary>
		/// <remarks>
		/// <p class="body">The full load on demand requires a valid Path set on each tab item or the TargetUrl property
		/// specified for the entire control. The EnableLoadOnDemandURL property should be also set to true in addition to EnableLoadOnDemand.</p>
		/// </remarks>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TabPostBackOptions_P_EnableLoadOnDemand")]
		[DefaultValue(false)]
		public bool EnableLoadOnDemand
		{ 
			get
			{
				return GetValue(TabPostBackOptions.EnableLoadOnDemandID).Length > 0;				
			}
			set
			{
				// A change to load-on-demand rechecks the owner's templates.
				// EnableLoadOnDemandUrl, which is set separately, does not.
				if (this.EnableLoadOnDemand != value)
				{
					this.SetValue(TabPostBackOptions.EnableLoadOnDemandID, value ? "1" : "");

					if (this._owner != null)
						this._owner.CheckTemplates();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to enable navigation to URLs stored in the content pane templates.
		/// </summary>
		/// <remarks>
		/// <p class="body">If set to <b>true</b>, when an asynchronous postback occurs due to a tab click, the content pane will be reloaded
		/// from an URL stored in the content pane's template (starting with version 8.1.20081.1000). This feature should only be enabled
		/// for local URLs since they are secure from Cross Site Scripting (XSS) attacks</p>
		/// </remarks>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TabPostBackOptions_P_EnableLoadOnDemandUrl")]
		[DefaultValue(false)]
		public bool EnableLoadOnDemandUrl
		{ 
			get
			{
				return GetValue(TabPostBackOptions.EnableLoadOnDemandUrlID).Length > 0;				
			}
			set
			{
				SetValue(TabPostBackOptions.EnableLoadOnDemandUrlID, value ? "1" : "");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the ViewState of the loaded content must be restored if loaded asynchronously.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_TabPostBackOptions_P_EnableLoadOnDemandViewState")]
		[DefaultValue(true)]
		public bool EnableLoadOnDemandViewState
		{ 
			get
			{
				// Defaults to true, so an empty sub-value means the view state is restored and "1"
				// turns that off.
				return GetValue(TabPostBackOptions.EnableLoadOnDemandViewStateID).Length == 0;				
			}
			set
			{
				SetValue(TabPostBackOptions.EnableLoadOnDemandViewStateID, value ? "" : "1");
			}
		}

		internal string GetValue(string id)
		{
			if (this._owner == null) 
				return String.Empty; 
			else 
                return this._owner.GetSubValue(id, string.Empty);
		}

		internal void SetValue(string id, string val)
		{
			if (this._owner == null)
				return;
            
			this._owner.SetSubValue(id, val);
		}


		/// <summary>
		/// Resets all internal values to undefined
		/// </summary>
		public void Reset()
		{
			
			if (this._owner == null) 
				return;
			for (int i = 0; i < NumberOfProps; i++)
			{
				// Clears only the keys that hold data, so every option returns to its default.
				if (this.GetValue("AO" + i.ToString()).Length > 0)
					this.SetValue("AO" + i.ToString(), string.Empty);
			}

		}

		/// <summary>
		/// Returns 'true' if the all the properties are empty
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
        [Utilities.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "It is a property")]
        public bool IsEmpty
		{
			get
			{
				// loop through the properties and see if is all empty
				if (this._owner == null) 
					return true; 
				for (int i = 0; i < NumberOfProps; i++)
				{
					if (this.GetValue("AO" + i.ToString()).Length > 0)
						return false;
				}
				return true;
			}
		}
	}
	#endregion // TabPostBackOptions

	#region TabAutoPostBackFlags

	/// <summary>
	/// A collection of flags that determine weither it should cause a postback when one of several operations (usually done through the client UI) occur.
	/// </summary>
	[Infragistics.Web.UI.TypeConverter_Internal(typeof(Infragistics.Web.UI.Framework.ExpandableConverter))]
    public class TabAutoPostBackFlags : Infragistics.Web.UI.Framework.ObjectBase
	{
		/// <summary>
		/// These keys live in the ObjectBase storage of this object rather than in the owner's
		/// sub-values used by the classes above.
		/// </summary>
		private const string SelectedIndexChangedID = "TI";
		private const string TabAddedID = "TA";
		private const string TabClosedID = "TC";

		private const string TabMovedID = "TM";

		/// <summary>
		/// Constructor for TabAutoPostBackFlags object
		/// </summary>
		/// <param name="trackViewState">Flag that determines whether we need to track the view state for this instance</param>
		public TabAutoPostBackFlags(bool trackViewState) :
			base(trackViewState)
		{}

		/// <summary>
		/// Overriden string conversion method
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			if (this.IsEmpty)
				return String.Empty;
			else
			{
				string text = Infragistics.Web.UI.SR.GetString("LD_HasData");
				if (text != null && text.Length != 0)
					return text;
				return "(Has Data)";
			}
		}

		#region Public methods and Properties

		/// <summary>
		/// Flag indicating whether to cause a postback if the selected tab changes. 
		/// </summary>
		[LocalizedDescription("LD_TabAutoPostBackFlags_P_SelectedIndexChanged")]
		[DefaultValue(AutoPostBackFlag.Off)]
		[NotifyParentProperty(true)]
		public AutoPostBackFlag SelectedIndexChanged
		{
			get
			{
				// An unset key reads as 0 and is cast directly to AutoPostBackFlag.
				return (AutoPostBackFlag)(base.GetValue(SelectedIndexChangedID, 0));
			}
			set
			{
				// The enum is stored as its integer value. The getter casts it back without
				// checking the range.
				base.SetValue(SelectedIndexChangedID, (int)value);
			}
		}


		/// <summary>
		/// Flag indicating whether to cause a postback when a new tab is added. 
		/// </summary>
		[LocalizedDescription("LD_TabAutoPostBackFlags_P_TabAdded")]
		[DefaultValue(AutoPostBackFlag.Off)]
		[NotifyParentProperty(true)]
		public AutoPostBackFlag TabAdded
		{
			get
			{
				return (AutoPostBackFlag)(base.GetValue(TabAddedID, 0));
			}
			set
			{
				base.SetValue(TabAddedID, (int)value);
			}
		}


		/// <summary>
		/// Flag indicating whether to cause a postback when a tab is moved around.
		/// </summary>
		[LocalizedDescription("LD_TabAutoPostBackFlags_P_TabMoved")]
		[DefaultValue(AutoPostBackFlag.Off)]
		[NotifyParentProperty(true)]
		public AutoPostBackFlag TabMoved
		{
			get
			{
				return (AutoPostBackFlag)(base.GetValue(TabMovedID, 0));
			}
			set
			{
				base.SetValue(TabMovedID, (int)value);
			}
		}


		/// <summary>
		/// Flag indicating whether to cause a postback when a tab is closed.
		/// </summary>
		[LocalizedDescription("LD_TabAutoPostBackFlags_P_TabClosed")]
		[DefaultValue(AutoPostBackFlag.Off)]
		[NotifyParentProperty(true)]
		public AutoPostBackFlag TabClosed
		{
			get
			{
				return (AutoPostBackFlag)(base.GetValue(TabClosedID, 0));
			}
			set
			{
				base.SetValue(TabClosedID, (int)value);
			}
		}

		#endregion Public methods and Properties        
		
		#region Base class overrides and properties

		/// <summary>
		/// Determines if the object has any usefull data set
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				// When IsDataPossible is false, the object reports empty without reading any flag.
				if (this.IsDataPossible == false)
					return true;
				// The object is empty only when all four flags hold the integer value 0, which is
				// also the value returned when a key is unset. A flag added to this class must
				// also be added here, or setting it alone leaves IsEmpty true.
				return (this.SelectedIndexChanged == 0) && 
                       (this.TabAdded == 0) &&
                       (this.TabClosed == 0) &&
                       (this.TabMoved == 0);
			}
		}

		#endregion Base class overrides and properties
	}
	#endregion // TabAutoPostBackFlags
}

#endregion //Tab Settings
