using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Drawing.Design;
using System.Drawing;
using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Serialization.JSON;
using System.Runtime.Serialization;
using Infragistics.Web.UI.Framework.Attributes;
using System.Diagnostics;

namespace Infragistics.Web.UI.NavigationControls
{
	#region WebExplorerBar

	/// <summary>
	/// WebExplorerBar is based on the stylish Windows Navigation Pane UI pattern. It is a navigation component that consists of groups of items, allowing for the best possible usability when there are a large number of groups and items.
	/// </summary>
	[PersistChildren(false)]
	[DefaultProperty("GroupExpandBehavior")]
	[DefaultEvent("ItemClick")]
	[ParseChildren(true)]
	[ToolboxData("<{0}:WebExplorerBar runat=\"server\" Width=\"250px\"></{0}:WebExplorerBar>")]
	[Designer("Infragistics.Web.UI.Design.ExplorerBarDesigner,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	[Infragistics.Web.UI.Framework.UltraLicense("WebExplorerBar")]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	public class WebExplorerBar : Infragistics.Web.UI.Framework.Data.HierarchicalDataBoundControlMain
	{
		#region Const

		internal const int MaxGroupHeightDefault = 0;
		internal const int ItemIndentDefault = 10;
		internal const string _expandImageNormalDefault = "igeb_ExpanderNormal.png";
		internal const string _expandImageHoverDefault = "igeb_ExpanderNormalHover.png";
		internal const string _collapseImageNormalDefault = "igeb_ExpanderExpanded.png";
		internal const string _collapseImageHoverDefault = "igeb_ExpanderExpandedHover.png";
		private const string ItemSelectedID = "ItemSelected";
		private const string ItemBoundID = "ItemBound";
		private const string GroupBoundID = "GroupBound";
		private const string ItemClickID = "ItemClick";
		private const string GroupClickID = "GroupClick";
		private const string ItemCollapsedID = "ItemCollapsed";
		private const string ItemExpandedID = "ItemExpanded";
		/// <summary>
		/// This key's value differs from its name, unlike the other event keys.
		/// </summary>
		private const string ItemPopulateID = "ItemPopulateID";

		#endregion // Const

		#region Members

		private WebDataTree _tree;
		private ExplorerBarGroupCollection _groups;
		private ExplorerBarAutoPostBackFlags _autoPostBackFlags;
		private ExplorerBarDataBindingCollection _bindings;
		private ExplorerBarExpandButton _expandButton;
		private ExplorerBarCollapseButton _collapseButton;
		private ITemplate _itemTemplate;
		private object _controlState;

		#endregion //Members

		#region Events

		#region ItemClick Event

		/// <summary>
		/// Occurs when a <b>WebExplorerBarItem</b> is clicked.
		/// </summary>
		[LocalizedDescription("LD_WEB_E_ItemClick")]
		[LocalizedCategory("LC_Data")]
		public event ExplorerBarItemClickEventHandler ItemClick
		{
			add
			{
				Events.AddHandler(ItemClickID, value);
			}
			remove
			{
				Events.RemoveHandler(ItemClickID, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="ItemClick"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ExplorerBarItemClickEventArgs"/> containing the event data.</param>
		protected internal virtual void OnItemClick(ExplorerBarItemClickEventArgs e)
		{
			ExplorerBarItemClickEventHandler onItemClick = Events[ItemClickID] as ExplorerBarItemClickEventHandler;
			if (onItemClick != null)
				onItemClick(this, e);
		}

		#endregion //ItemClick Event

		#region ItemSelected Event

		/// <summary>
		/// Occurs when a <b>WebExplorerBarItem</b> or <see cref="WebExplorerBarGroup"/> is selected.
		/// A <b>WebExplorerBarItem</b> or <see cref="WebExplorerBarGroup"/> is selected when its Selected property is set to true.
		/// </summary>
		[LocalizedDescription("LD_WEB_E_ItemSelected")]
		[LocalizedCategory("LC_Data")]
		public event ExplorerBarItemSelectedEventHandler ItemSelected
		{
			add
			{
				Events.AddHandler(ItemSelectedID, value);
			}
			remove
			{
				Events.RemoveHandler(ItemSelectedID, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="ItemSelected"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ExplorerBarItemSelectedEventArgs"/> containing the event data.</param>
		protected internal virtual void OnItemSelected(ExplorerBarItemSelectedEventArgs e)
		{
			ExplorerBarItemSelectedEventHandler onSelected = Events[ItemSelectedID] as ExplorerBarItemSelectedEventHandler;
			if (onSelected != null)
				onSelected(this, e);
		}

		#endregion //ItemSelected Event

		#region GroupBound Event

		/// <summary>
		/// Occurs when a <see cref="WebExplorerBarGroup"/> is bound to a data source.
		/// </summary>
		[LocalizedDescription("LD_WEB_E_GroupBound")]
		[LocalizedCategory("LC_Data")]
		public event ExplorerBarGroupEventHandler GroupBound
		{
			add
			{
				Events.AddHandler(GroupBoundID, value);
			}
			remove
			{
				Events.RemoveHandler(GroupBoundID, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="GroupBound"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ExplorerBarGroupEventArgs"/> containing the event data.</param>
		protected internal virtual void OnGroupBound(ExplorerBarGroupEventArgs e)
		{
			ExplorerBarGroupEventHandler onGroupBound = Events[GroupBoundID] as ExplorerBarGroupEventHandler;
			if (onGroupBound != null)
				onGroupBound(this, e);
		}

		#endregion //GroupBound Event

		#region ItemBound Event

		/// <summary>
		/// Occurs when a <see cref="WebExplorerBarItem"/> is bound to a data source.
		/// </summary>
		[LocalizedDescription("LD_WEB_E_ItemBound")]
		[LocalizedCategory("LC_Data")]
		public event ExplorerBarItemEventHandler ItemBound
		{
			add
			{
				Events.AddHandler(ItemBoundID, value);
			}
			remove
			{
				Events.RemoveHandler(ItemBoundID, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="ItemBound"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ExplorerBarItemEventArgs"/> containing the event data.</param>
		protected internal virtual void OnItemBound(ExplorerBarItemEventArgs e)
		{
			ExplorerBarItemEventHandler onItemBound = Events[ItemBoundID] as ExplorerBarItemEventHandler;
			if (onItemBound != null)
				onItemBound(this, e);
		}

		#endregion //ItemBound Event

		#endregion //Events

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="WebExplorerBar"/> class.
		/// </summary>
		public WebExplorerBar()
			: base()
		{
			// The tree is the control's only child. Every visual property of the bar is forwarded
			// to it.
			Controls.Add(InternalTree);

			// Hook into internal tree events.
			InternalTree.NodeBound += InternalTree_NodeBound;
			InternalTree.NodeClick += InternalTree_NodeClick;
			InternalTree.SelectionChanged += InternalTree_SelectionChanged;
			InternalTree.DataBinding += InternalTree_DataBinding;
			InternalTree.DataBound += InternalTree_DataBound;
		}

		#endregion //Constructor

		#region Methods

		#region Private Methods

		/// <summary>
		/// Initializes the templates if the groups are created declaratively.
		/// </summary>
		/// <param name="listGroups">The groups collection.</param>
		internal void InitializeGroups(ExplorerBarGroupCollection listGroups)
		{
			foreach (ExplorerBarGroup g in listGroups)
				InitializeNodeTemplate(g);
		}

		/// <summary>
		/// Initializes the template for the group or items if the are being populated declaratively.
		/// </summary>
		/// <param name="listItems">The items collection.</param>
		/// <param name="parentNode">The parent node.</param>
		private void InitializeItems(ExplorerBarItemCollection listItems, DataTreeNode parentNode)
		{
			foreach (ExplorerBarItemBase item in listItems)
			{
				InitializeNodeTemplate(item);
			}
		}

		/// <summary>
		/// Sets the template to the group/item when they are declared.
		/// There is internaly no other way to intercept the creation of groups/items via the client UI.
		/// </summary>
		/// <param name="item">The individual item.</param>
		internal void InitializeNodeTemplate(ExplorerBarItemBase item)
		{
			DataTreeNode node = (DataTreeNode)item;
			// A built-in template is set only when no template ID, no control-wide ItemTemplate
			// and no template of the node's own is present. Any of these takes priority over the
			// default.
			if (node.TemplateId == string.Empty && ItemTemplate == null && item.Template == null)
			{
				// Level 0 nodes are groups and get the header template. Deeper nodes are items and
				// get the inner item template.
				if (item.Level == 0)
				{
					// If the group exists as the WebExplorerBar is created.
					node.Template = new CompiledTemplateBuilder(BuildHeaderTemplate);
				}
				else
				{
					// If the item exists as the WebExplorerBar is created.
					node.Template = new CompiledTemplateBuilder(BuildInnerItemTemplate);
				}
			}

			if (item.Items.Count > 0)
				InitializeItems(item.Items, node);
		}

		/// <summary>
		/// Initializes the nodes templates.
		/// </summary>
		/// <param name="dataTreeNodeCollection">The node collection.</param>
		internal void InitializeNodeTemplates(DataTreeNodeCollection dataTreeNodeCollection, bool isRoot)
		{
			foreach (DataTreeNode node in dataTreeNodeCollection)
			{
				if (node.TemplateId == string.Empty && ItemTemplate == null && node.Template == null)
				{
					// Nodes passed with isRoot set are groups. The recursive call always passes
					// false, so every nested node gets the item template.
					if (isRoot)
					{
						// Reinitialize the groups if a post back occurs.
						node.Template = new CompiledTemplateBuilder(BuildHeaderTemplate);
					}
					else
					{
						// Reinitialize the items if a post back occurs.
						node.Template = new CompiledTemplateBuilder(BuildInnerItemTemplate);
					}
				}

				if (node.Nodes.Count > 0)
					InitializeNodeTemplates(node.Nodes, false);
			}
		}

		#endregion //Private Methods			
    
		#region Base Class Overrides

		/// <summary>
		/// Overrides the OnLoad method to reinitalize the templates.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			SetupItemStyles();
			// Templates are delegates and are not kept in view state. On postback every restored
			// node has to be given its default template again, before base.OnLoad lets child
			// controls use them.
			if (this.Page.IsPostBack) InitializeNodeTemplates(InternalTree.Nodes, true); //rebind templates (not stored in viewstate)

			// On the first request, declared groups get their templates here. On postbacks the
			// tree nodes were already handled by the call above.
			if (Groups.Count > 0 && !this.Page.IsPostBack)
				InitializeGroups(Groups);

			base.OnLoad(e);
		}

		/// <summary>
		/// Raises the Init event of the WebExplorerBar control.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			
			// Control state is registered outside design mode only, so group heights come back on
			// postback even when view state is off.
			if (this.Page != null && !this.DesignMode)
				this.Page.RegisterRequiresControlState(this);
		}

		/// <summary>
		/// Tracks the view state changes to the control's properties.
		/// </summary>
		protected override void TrackViewState() 
		{
			base.TrackViewState();
			((IStateManager)Groups).TrackViewState();
			if (_autoPostBackFlags != null)
				((IStateManager)_autoPostBackFlags).TrackViewState();
		}

		/// <summary>
		/// Loads the controls view state from the provided params.
		/// </summary>
		/// <param name="savedState">The previously saved control state objects.</param>
		protected override void LoadViewState(object savedState)
		{
			object baseState = null;
			object[] myState = null;

			if (savedState != null) 
			{
				myState = (object[])savedState;
				// Only a two-element array is read as base state plus groups state. Any other
				// shape gives the base a null state, while element 1 is still read below.
				if (myState.Length == 2)
					baseState = myState[0];
			}

			base.LoadViewState(baseState);

			if (myState != null && myState[1] != null)
			{
				((IStateManager)Groups).LoadViewState(myState[1]);
			}
		}

		/// <summary>
		/// Saves the controls view state.
		/// </summary>
		/// <returns>The object that represents the controls changed state.</returns>
		protected override object SaveViewState() 
		{
			object baseState = base.SaveViewState();
			object groupsState = null;
			// An empty Groups collection saves null in the groups slot, so LoadViewState leaves
			// the groups alone on the next request.
			if (Groups.Count > 0)
			{
				groupsState = ((IStateManager)Groups).SaveViewState();
			}
            // State is saved when either the base or the groups produced some. LoadViewState
            // then restores each part that is not null.
            if (baseState != null || groupsState != null)
            {
                return new object[] { baseState, groupsState };
            }
            return null;
		}

		/// <summary>
		/// Raises the PreRender event of the WebExplorerBar control.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			SetupItemStyles();
			// Templates are applied again just before render, because nodes added or bound after
			// OnLoad would otherwise have none.
			InitializeNodeTemplates(InternalTree.Nodes, true);

			// Only nodes with a custom template get their group CSS defaults here. Nodes with the
			// built-in header template get them inside BuildHeaderTemplate.
			foreach (DataTreeNode node in InternalTree.AllNodes)
			{
				if (ItemTemplate != null || !string.IsNullOrEmpty(node.TemplateId) || node.IsUserDefinedTemplate)
					InitCssStyles(node);
			}

			// BEHAVIORS	//
			// GroupExpandBehavior
			if (GroupExpandBehavior == GroupExpandBehavior.AllExpanded)
            {
				Groups.ExpandAll();
            }
			else if (GroupExpandBehavior == GroupExpandBehavior.SingleExpanded)
			{
				Groups.EnsureSingleExpanded();
			}
		}
		#endregion //Base Class Overrides

		#endregion //Methods

		#region Properties

		#region Protected Properties

		/// <summary>
		/// Returns a value determining if the control has handled <see cref="ItemClick"/> event.
		/// </summary>
		protected internal bool HasItemClick
		{
			get
			{
                return this.Events[ItemClickID] != null;
			}
		}
		#endregion Protected Properties

		#region Public Properties

		/// <summary>
		/// Returns or sets how groups should be expanded when a group expand element is clicked.
		/// </summary>
		///
		[LocalizedDescription("LD_WEB_P_BehaveMode")]
		[LocalizedCategory("LC_Behavior")]
		[Browsable(true)]
		[DefaultValue(GroupExpandBehavior.AnyExpandable)]
		public GroupExpandBehavior GroupExpandBehavior
		{
			get
			{
				return (GroupExpandBehavior)this.RunBot.GetValue(2, (int)GroupExpandBehavior.AnyExpandable);
			}
			set
			{
				RunBot.SetValue(2, value);
				SetupSingleBranchExpand();
			}
		}

		[DefaultValue(0)]
		[Browsable(false)]
		internal int SingleExpandExpanded
		{
			get
			{
				return RunBot.GetValue(6, 0);
			}
			set
			{
				RunBot.SetValue(6, value);
			}
		}

		/// <summary>
		/// Returns or sets the expand mode for the <see cref="WebExplorerBar"/>.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_ExpandMode")]
		[LocalizedCategory("LC_Behavior")]
		[Browsable(true)]
		[DefaultValue(GroupExpandAction.HeaderClick)]
		public GroupExpandAction GroupExpandAction
		{
			get
			{
				return (GroupExpandAction)this.RunBot.GetValue(3, (int)GroupExpandAction.HeaderClick);
			}
			set
			{
				this.RunBot.SetValue(3, value);
			}
		}

		/// <summary>
		/// Specifies whether selection of the <see cref="WebExplorerBarItem"/>'s is enabled.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_EnableSelection")]
		[LocalizedCategory("LC_Behavior")]
		[Browsable(true)]
		[DefaultValue(true)]
		public bool EnableSelection
		{
			get
			{
				return (InternalTree.SelectionType == NodeSelectionTypes.Single);
			}
			set
			{
				InternalTree.SelectionType = (value) ? NodeSelectionTypes.Single : NodeSelectionTypes.None;
			}
		}

		/// <summary>
		/// Gets the selected item, provided the EnableSelection setting is true.  
		/// If the EnableSelection setting is false, null is always returned.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_SelectedItem")]
		[LocalizedCategory("LC_Behavior")]
		[Browsable(false)]
		public ExplorerBarItemBase SelectedItem
		{
			get
			{
				// Only the first selected node is used, because selection is single or none. With
				// selection disabled the list is empty and null is returned.
				if (InternalTree.SelectedNodes.Count != 0)
				{
					return Groups.FindItemByAddress(InternalTree.SelectedNodes[0].FullAddress);
				}
				return null;
			}
		}

		/// <summary>
		/// Specifies whether hot tracking of the <see cref="WebExplorerBar"/> is enabled. Hot tracking is a feature that highlights the nodes as you
		/// hover over them.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_EnableHotTracking")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(true)]
		public bool EnableHotTracking
		{
			get
			{
				return InternalTree.EnableHotTracking;
			}
			set
			{
				InternalTree.EnableHotTracking = value;
			}
		}

		/// <summary>
		/// Indents the items a specified amount. To indent a group, set ContentsIndent property. You can also use the CSS property padding-left in the template to indent items/groups.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_ItemIndent")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(typeof(Unit), "10")]
		public Unit ItemIndent
		{
			get
			{
				return (Unit)RunBot.GetValue("ebIndent", ItemIndentDefault);
			}
			set
			{
				// Only the number is stored, so the unit type is lost and the value is always read
				// back as pixels. For example, 2em is stored as 2.
				RunBot.SetValue("ebIndent", (int)value.Value);
			}
		}

		/// <summary>
		/// Specifies the maximum height of any <see cref="WebExplorerBarGroup"/>. Once this threshold is reached a scrollbar will appear.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_MaxGroupHeight")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(typeof(Unit), "0")]
		public Unit MaxGroupHeight
		{
			get
			{
				return (Unit)RunBot.GetValue(5, MaxGroupHeightDefault);
			}
			set
			{
				RunBot.SetValue(5, (int)value.Value);
			}
		}

		/// <summary>
		/// Returns or sets the height of an expanding group.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_GroupContentsHeight")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(typeof(Unit), "0")]
		[PersistenceMode(PersistenceMode.Attribute)]
		public Unit GroupContentsHeight
		{
			get
			{
				// This reaches _tree directly, which the constructor always creates through
				// InternalTree.
				return _tree.NodeContentsHeight;
			}
			set
			{
				_tree.NodeContentsHeight = value;
			}
		}

		/// <summary>
		/// Allows you to attach JavaScript code to the WebExplorerBar.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_ClientEvents")]
		[LocalizedCategory("LC_Behavior")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual ExplorerBarClientEvents ClientEvents
		{
			get
			{
				return (ExplorerBarClientEvents)GetClientEventsObject();
			}
		}

		/// <summary>
		/// Returns a custom object that holds the Client-side events for the WebExplorerBar.
		/// </summary>
		/// <returns></returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			return new ExplorerBarClientEvents(this, IsTrackingViewState);
		}

		/// <summary>
		/// Determines if the ClientEvents collection should be serialized.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeClientEvents()
		{
			return !this.ClientEvents.IsEmpty;
		}

		/// <summary>
		/// Specifies whether group expand image will render in html when Layout is set to CSS based layout.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_EnableExpandImages")]
		[LocalizedCategory("LC_Behavior")]
		[Browsable(true)]
		[DefaultValue(true)]
		public bool EnableExpandButtons
		{
			get { return this.RunBot.GetValue(4, true); }
			set { this.RunBot.SetValue(4, value); }
		}

		/// <summary>
		/// Provides a more sophisticated way to configure the Expand button.  For example you can specify Width and Height, as well as ImageUrl, etc.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_ExpandButton")]
		[LocalizedCategory("LC_Appearance")]
		[PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerBarExpandButton ExpandButton
		{
			get 
			{
				if (_expandButton == null)
				{
					_expandButton = new ExplorerBarExpandButton(this.RunBot, String.Empty, SR.GetString("LS_WEB_EXPB_DefaultImageAlt"));
					_expandButton.SetupDefaultImages(WebExplorerBar._expandImageNormalDefault, _expandImageHoverDefault, string.Empty);
				}
  				return _expandButton; 
			}
		}

		/// <summary>
		/// Provides a more sophisticated way to configure the Collapse button.  For example you can specify Width and Height, as well as ImageUrl, etc.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_CollapseButton")]
		[LocalizedCategory("LC_Appearance")]
		[PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerBarCollapseButton CollapseButton
		{
			get 
			{
				if (_collapseButton == null)
				{
					_collapseButton = new ExplorerBarCollapseButton(this.RunBot, String.Empty, SR.GetString("LS_WEB_CLPSB_DefaultImageAlt"));
					_collapseButton.SetupDefaultImages(WebExplorerBar._collapseImageNormalDefault, _collapseImageHoverDefault, string.Empty);
				}
				return _collapseButton; 
			}
		}

		/// <summary>
		/// Helper method to enable or disable single branch expanding when GroupExpandBehavior is changed.
		/// </summary>
		internal void SetupSingleBranchExpand()
		{
			// Single branch expand is limited to level 0, so only one group stays open. Level -1
			// is used for every other behaviour.
			InternalTree.EnableSingleBranchExpand = GroupExpandBehavior == GroupExpandBehavior.SingleExpanded;
			InternalTree.SingleBranchExpandLevel = (this.GroupExpandBehavior != GroupExpandBehavior.SingleExpanded) ? -1 : 0;
		}

		#region Data Events

		/// <summary>
		/// Handles DataBound event of the internal tree to reset the tree when unbound.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void InternalTree_DataBound(object sender, EventArgs e)
		{
			// Signal that the explorer bar has been databound.
			MarkAsDataBound();
			OnDataBound(e);
		}

		/// <summary>
		/// Handles DataBinding event of the internal tree to wire in control's DataBinding event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void InternalTree_DataBinding(object sender, EventArgs e)
		{
			OnDataBinding(e);
		}

		/// <summary>
		/// Add the NodeBound event to add items.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void InternalTree_NodeBound(object sender, DataTreeNodeEventArgs e)
		{
			// Level 0 tree nodes become groups. Every deeper node becomes an item under the group
			// or item found by its parent's address.
			if (e.Node.Level < 1)
			{
				ExplorerBarGroup exGroup = new ExplorerBarGroup(e.Node);
				Groups.AddOnNodeBound(exGroup);
				OnGroupBound(new ExplorerBarGroupEventArgs(exGroup));
				// GroupBound handlers run before the default template is chosen, so a handler that
				// sets a template on the group stops the built-in one from being used.
				if (string.IsNullOrEmpty(e.Node.TemplateId) && ItemTemplate == null && exGroup.Template == null)
					e.Node.Template = new CompiledTemplateBuilder(BuildHeaderTemplate);
			}
			else
			{
				ExplorerBarItem exItem = new ExplorerBarItem(e.Node);
				// The parent has to be in Groups already, which holds because the tree binds a
				// parent before its children. This is also why DataBind clears Groups before
				// binding.
				ExplorerBarItemBase group = Groups.FindItemByAddress(e.Node.ParentNode.FullAddress);
				group.Items.AddOnNodeBound(exItem);
				OnItemBound(new ExplorerBarItemEventArgs(exItem));

				// As with groups, an ItemBound handler can supply a template before the default is
				// set.
				if (string.IsNullOrEmpty(e.Node.TemplateId) && ItemTemplate == null && exItem.Template == null)
					e.Node.Template = new CompiledTemplateBuilder(BuildInnerItemTemplate);
			}
		}

		/// <summary>
		/// Add the a listener for the selection changed to relay it to a user.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void InternalTree_SelectionChanged(object sender, DataTreeSelectionEventArgs e)
		{
			ExplorerBarItemBase oldItem = (e.OldSelectedNodes != null && e.OldSelectedNodes.Count > 0) ? Groups.FindItemByAddress(e.OldSelectedNodes[0].FullAddress) : null;
			ExplorerBarItemBase newItem = (e.NewSelectedNodes != null && e.NewSelectedNodes.Count > 0) ? Groups.FindItemByAddress(e.NewSelectedNodes[0].FullAddress) : null;
			// The level comes from the new selection, or from the old one when the selection was
			// cleared. It is -1 when neither exists, and GetItemType maps that to Unknown.
			int level = (e.NewSelectedNodes != null && e.NewSelectedNodes.Count > 0) ? e.NewSelectedNodes[0].Level : ((e.OldSelectedNodes != null && e.OldSelectedNodes.Count > 0) ? e.OldSelectedNodes[0].Level : -1);

			OnItemSelected(new ExplorerBarItemSelectedEventArgs(oldItem, newItem, GetItemType(level)));
		}

		/// <summary>
		/// Add the a listener for the node click to relay it to a user object model and JavaScript.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void InternalTree_NodeClick(object sender, DataTreeNodeClickEventArgs e)
		{
			ExplorerBarItemBase item = Groups.FindItemByAddress(e.Node.FullAddress);

			OnItemClick(new ExplorerBarItemClickEventArgs(item, GetItemType(e.Node.Level)));
		}

		/// <summary>
		/// Returns the ExplorerBarItemType value specified in the Level
		/// </summary>
		/// <param name="level">Collection depth</param>
		/// <returns>ExplorerBarItemType</returns>
		internal ExplorerBarItemType GetItemType(int level)
		{
			// Negative levels mean no node. Level 0 is a group, and level 1 or deeper is an item.
			if (level < 0) return ExplorerBarItemType.Unknown;
			if (level >= 1) return ExplorerBarItemType.ExplorerBarItem;
			return ExplorerBarItemType.ExplorerBarGroup;
		}
		#endregion //Data Events

		#region Internal Properties

		/// <summary>
		/// Contains all the information about the <see cref="WebExplorerBar"/> and its content.
		/// </summary>
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal WebDataTree InternalTree
		{
			get
			{
				if (null == _tree)
					CreateTree();

				return _tree;
			}
		}

		private void CreateTree()
		{
			if (null == _tree)
			{
				_tree = new WebDataTree();

				_tree.ID = this.ID + "tree";
				// Width and Height are copied when the tree is built, because nodes read them from
				// the tree. This runs from the constructor, while ID is usually still unset.
				_tree.Width = this.Width; //need to set up initially as this will be used by nodes
				_tree.Height = this.Height;
				_tree.EnableConnectorLines = false;
				_tree.EnableExpandImages = false;
				_tree.EnableExpandOnClick = true;
				_tree.SelectionType = NodeSelectionTypes.Single;
				_tree.AnimationDuration = 500;
				_tree.EnableHotTracking = true;
				_tree.AnimationEquationType = AnimationEquationTypes.EaseInOut;
				_tree.NodeIndent = 0;
				// EnableSelection reads SelectionType from _tree, which is already assigned here,
				// so this keeps the Single value set a few lines above.
				_tree.SelectionType = (EnableSelection) ? NodeSelectionTypes.Single : NodeSelectionTypes.None;
				_tree.Style.Add(HtmlTextWriterStyle.OverflowX, "hidden");
				_tree.IsInternalControl = true;
				_tree.EnableRenderingTemplatesInTables = false;
			}
		}

		/// <summary>
		/// Setup the tree node settings based.
		/// </summary>
		internal void SetupItemStyles()
		{
			InternalTree.NodeSettings.ActiveCssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.ItemActive);
			InternalTree.NodeSettings.SelectedCssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.ItemSelected);
			InternalTree.NodeSettings.DisabledCssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.ItemDisabled);
			InternalTree.NodeSettings.HoverCssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.ItemHover);
			InternalTree.NodeSettings.CssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.Item);
			InternalTree.NodeSettings.GroupCssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.ItemGroup);
			InternalTree.NodeSettings.HolderCssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.GroupContainer);
			InternalTree.NodeSettings.NodeParentCssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.GroupExpandable);
			InternalTree.CssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.ExplorerBar);
		}

		/// <summary>
		/// Access the groups and its items.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_Groups")]
		[LocalizedCategory("LC_Behavior")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Editor("Infragistics.Web.UI.Design.HierarchicalCollectionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerBarGroupCollection Groups
		{
			get
			{
				if (null == _groups)
					_groups = new ExplorerBarGroupCollection(this);

				return _groups;
			}
		}

		#endregion //Internal Properties

		#region Overridden Properties

		/// <summary>
		/// Returns or sets the non-<b>null</b> object from which the <see cref="WebExplorerBar"/> control retrieves its list of data.
		/// </summary>
		public override object DataSource
		{
			get
			{
				return InternalTree.DataSource;
			}
			set
			{
				InternalTree.DataSource = value;
			}
		}

		/// <summary>
		/// Returns or sets the ID of the first in a series of data controls from which the <see cref="WebExplorerBar"/> retrieves its list of data.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_DataSourceID")]
		[LocalizedCategory("LC_Data")]
		[Browsable(true)]
		[DefaultValue("")]
		public override string DataSourceID
		{
			get
			{
				return InternalTree.DataSourceID;
			}
			set
			{
				InternalTree.DataSourceID = value;
			}
		}

		/// <summary>
		/// Declaratively specifies your bindings. There are three primary sources of data, <b>DataSource</b>, <b>DataSourceID</b>, or <b>DataBindings</b>. DataBindings allows you to specify a 
		/// <see cref="HierarchicalDataBinding"/> object which specifies a <b>DataSource</b>, <b>DataSourceID</b> or <b>DataMember</b> 
		/// for a specific depth. There are some limitations to this approach as it may be limiting to some complex forms of data 
		/// because there is a 1-1 relationship between a depth and a collection of data. For example, you can not bind 1 field from say a sql based 
		/// data source and another field from an xml based data source at the same depth. For situations like that you must populate the Nodes collection
		/// (the nodes must store references to the underlying objects and the designer will handle that automatically for you.).
		/// </summary>
		[LocalizedDescription("LD_WEB_P_DataBindings")]
		[LocalizedCategory("LC_Data")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public override Infragistics.Web.UI.Framework.Data.DataBindingCollection DataBindings
		{
			get
			{
				if (null == this._bindings)
					this._bindings = new ExplorerBarDataBindingCollection(this);

				return this._bindings;
			}
		}

		/// <summary>
		/// Specifies how many items to bind initially when binding when the Depth is not specified.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_InitialDataBindDepth")]
		[LocalizedCategory("LC_Data")]
		[DefaultValue(-1)]
		public int InitialDataBindDepth
		{
			get
			{
				return InternalTree.InitialDataBindDepth;
			}
			set
			{
				InternalTree.InitialDataBindDepth = value;
			}
		}

		/// <summary>
		/// Returns or sets the width of the rendered <see cref="WebExplorerBar"/>.
		/// </summary>
		public override Unit Width
		{
			get
			{
				return InternalTree.Width;
			}
			set
			{
				InternalTree.Width = value;
			}
		}

		/// <summary>
		/// Returns or sets the height of the rendered <see cref="WebExplorerBar"/>.
		/// </summary>
		public override Unit Height
		{
			get
			{
				return InternalTree.Height;
			}
			set
			{
				InternalTree.Height = value;
			}
		}

		/// <summary>
		/// Returns or sets an integer representing the amount of time for the animation to complete in milliseconds. Default is 500.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_AnimationDuration")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(500)]
		public int AnimationDuration
		{
			get
			{
				return InternalTree.AnimationDuration;
			}
			set
			{
				InternalTree.AnimationDuration = value;
			}
		}

		/// <summary>
		/// Returns or sets an integer representing the equation to use for animating the tree.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_AnimationEquationType")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(AnimationEquationTypes.EaseInOut)]
		public AnimationEquationTypes AnimationEquationType
		{
			get
			{
				return InternalTree.AnimationEquationType;
			}
			set
			{
				InternalTree.AnimationEquationType = value;
			}
		}

		/// <summary>
		/// Returns or sets a value indicating whether the <see cref="WebExplorerBar"/> control is enabled.
		/// Disabling the parent disables all child controls and client-side script.
		/// </summary>
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;

				InternalTree.Enabled = value;
			}
		}

		/// <summary>
		/// Returns or sets the access key that allows you to quickly navigate to the web server control.
		/// </summary>
		public override string AccessKey
		{
			get
			{
				return InternalTree.AccessKey;
			}
			set
			{
				InternalTree.AccessKey = value;
			}
		}

		/// <summary>
		/// Returns or sets the foreground color (typically the color of the text) of the <see cref="WebExplorerBar"/>.
		/// </summary>
		public override Color ForeColor
		{
			get
			{
				return InternalTree.ForeColor;
			}
			set
			{
				InternalTree.ForeColor = value;
			}
		}

		/// <summary>
		/// Returns or sets the background color of the <see cref="WebExplorerBar"/>.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return InternalTree.BackColor;
			}
			set
			{
				InternalTree.BackColor = value;
			}
		}


		/// <summary>
		/// Returns or sets the BorderColor of the <see cref="WebExplorerBar"/>.
		/// </summary>
		public override Color BorderColor
		{
			get
			{
				return InternalTree.BorderColor;
			}
			set
			{
				InternalTree.BorderColor = value;
			}
		}

		/// <summary>
		/// Returns or sets the BorderStyle of the <see cref="WebExplorerBar"/>.
		/// </summary>
		public override BorderStyle BorderStyle
		{
			get
			{
				return InternalTree.BorderStyle;
			}
			set
			{
				InternalTree.BorderStyle = value;
			}
		}

		/// <summary>
		/// Returns or sets the BorderWidth of the <see cref="WebExplorerBar"/>.
		/// </summary>
		public override Unit BorderWidth
		{
			get
			{
				return InternalTree.BorderWidth;
			}
			set
			{
				InternalTree.BorderWidth = value;
			}
		}

		/// <summary>
		/// Returns or sets a value indicating whether the <see cref="WebExplorerBar"/> should save its view state.
		/// </summary>		
		public override bool EnableViewState
		{
			get
			{
				return base.EnableViewState;
			}
			set
			{
				base.EnableViewState = value;
				InternalTree.EnableViewState = value;
			}
		}

		/// <summary>
		/// Returns or sets a value indicating whether themes apply to this <see cref="WebExplorerBar"/>.
		/// </summary>
		public override bool EnableTheming
		{
			get
			{
				return base.EnableTheming;
			}
			set
			{
				base.EnableTheming = value;
				InternalTree.EnableTheming = value;
			}
		}

		/// <summary>
		/// Returns or sets the tab index of the WebExplorerBar.
		/// </summary>
		public override short TabIndex
		{
			get
			{
				return InternalTree.TabIndex;
			}
			set
			{
				InternalTree.TabIndex = value;
			}
		}

		/// <summary>
		/// Returns or sets the skin ID of the <see cref="WebExplorerBar"/>.
		/// </summary>
		public override string SkinID
		{
			get
			{
				return base.SkinID;
			}
			set
			{
				base.SkinID = value;
				InternalTree.SkinID = value;
			}
		}

		/// <summary>
		/// Returns or sets the ToolTip text to display over the <see cref="WebExplorerBar"/>.
		/// </summary>
		public override string ToolTip
		{
			get
			{
				return InternalTree.ToolTip;
			}
			set
			{
				InternalTree.ToolTip = value;
			}
		}

		/// <summary>
		/// Returns or sets whether client side script is rendered embedded or as an external file.
		/// </summary>
		public override bool EnableEmbeddedJavaScript
		{
			get
			{
				return base.EnableEmbeddedJavaScript;
			}
			set
			{
				base.EnableEmbeddedJavaScript = value;
				InternalTree.EnableEmbeddedJavaScript = value;
			}
		}

		/// <summary>
		/// Returns or sets the name of the CSS style class used to apply styling information to the control.
		/// The string may contain more than one space-delimited style class.
		/// </summary>
		public override string CssClass
		{
			get
			{
				return InternalTree.CssClass;
			}
			set
			{
				InternalTree.CssClass = value;
			}
		}

		/// <summary>
		/// Returns or sets the font information of the <see cref="WebExplorerBar"/>.
		/// </summary>
		public override FontInfo Font
		{
			get
			{
				return InternalTree.Font;
			}
		}

		/// <summary>
		/// Creates and returns the run-bot for the control. Subclasses should override this method 
		/// and return an extended bot.
		/// </summary>
		/// <returns>An <see cref="RunBot"/> object.</returns>
		protected override RunBot CreateRunBot()
		{
			return new ExplorerBarBot(this);
		}

		/// <summary>
		/// Returns the renderer to use for the control. Subclasses should override this method and return
		/// an alternative renderer.
		/// </summary>
		/// <returns>A <see cref="RendererBase"/> object.</returns>
		protected override RendererBase CreateRenderer()
		{
			return new ExplorerBarRenderer();
		}

		/// <summary>
		/// Add the css class if it does not exist.
		/// </summary>
		/// <param name="cssClass">Current css class.</param>
		/// <param name="addClass">Css class to add.</param>
        /// <param name="format">The format string to add..</param>
		private void AddCssClass(ref string cssClass, string addClass, string format)
		{
			// Contains does a substring test, so a class whose name is part of another class
			// already present counts as present and is not added.
			if (!cssClass.Contains(addClass))
				cssClass += string.Format(format, addClass);
		}

		/// <summary>
		/// Remove the css class if it exists.
		/// </summary>
		/// <param name="cssClass">Current css class.</param>
		/// <param name="removeClass">Css class to remove.</param>
		/// <param name="format">The format string to remove..</param>
		private void RemoveCssClass(ref string cssClass, string removeClass, string format)
		{
			if (cssClass.Contains(removeClass))
				cssClass = cssClass.Replace(string.Format(format, removeClass), string.Empty);
		}

		/// <summary>
		/// Add or remove the css class depending on the opposite state class.
		/// </summary>
		/// <param name="cssClass">Current css class.</param>
		/// <param name="appliedCssClass">Css class to apply.</param>
		/// <param name="oppositeCssClass">Css class to remove.</param>
		/// <param name="format">The format string need to customize the way class is added or removed.</param>
		private void ApplyCssClass(ref string cssClass, string appliedCssClass, string oppositeCssClass, string format)
		{
			// Nothing changes unless both class names are non-empty.
			if (string.IsNullOrEmpty(appliedCssClass) || string.IsNullOrEmpty(oppositeCssClass)) return;

			AddCssClass(ref cssClass, appliedCssClass, format);
			RemoveCssClass(ref cssClass, oppositeCssClass, format);
		}

		/// <summary>
		/// Resolves the code class addition and removal when the states change.
		/// </summary>
		/// <param name="node">The node to resolve the ccs class for.</param>
		/// <returns>Resolved css class.</returns>
		private string ResolveCssClass(DataTreeNode node)
		{
			string cssClass = node.CssClass;

			// A node not attached to a tree gets no classes at all.
			if (node.DataTree == null) return string.Empty;

			// If CssClass setting is not set add the default.
			if (string.IsNullOrEmpty(cssClass))
			{
				cssClass = node.DataTree.NodeSettings.CssClass;
				// Adding the class to a copy of itself does nothing, because Contains is already
				// true. The default class is therefore used exactly as given.
				AddCssClass(ref cssClass, cssClass, " {0}");
			}

			// If disabled css class is not set add the default.
			string disabledCssClass = node.DisabledCssClass;
			if (string.IsNullOrEmpty(disabledCssClass))
				disabledCssClass = node.DataTree.NodeSettings.DisabledCssClass;

			// If the item is disable apply the disable class, else remove it.
			if (!node.Enabled)
				AddCssClass(ref cssClass, disabledCssClass, " {0}");
			else
				RemoveCssClass(ref cssClass, disabledCssClass, " {0}");

			// If selected css class is not set add the default.
			string selectedCssClass = node.SelectedCssClass;
			if (string.IsNullOrEmpty(selectedCssClass))
				selectedCssClass = node.DataTree.NodeSettings.SelectedCssClass;

			// If the item is selected apply the selected class, else remove it.
			if (node.Selected)
				AddCssClass(ref cssClass, selectedCssClass, " {0}");
			else
				RemoveCssClass(ref cssClass, selectedCssClass, " {0}");

			// Add the extra parent css class to any item that has items.
			if (node.HasChildren || node.IsEmptyParent)
            {
                // The parent class goes only on items that have or may have children. Groups at
                // level 0 show their expandable state through the chevron instead.
                if (node.Level > 0)
				    AddCssClass(ref cssClass, node.DataTree.NodeSettings.NodeParentCssClass, " {0}");
            }

			return cssClass;
		}

		/// <summary>
		/// Initialize the css class default values.
		/// </summary>
		/// <param name="node">The node to init.</param>
		private void InitCssStyles(DataTreeNode node)
		{
			// Set the selected css class to its default setting (just G or Group type).
			if (string.IsNullOrEmpty(node.SelectedCssClass) || node.SelectedCssClass.Contains(ExplorerBarRoles.GroupSelected.ToString()))
			{
				if (node.Level < 1)
					node.SelectedCssClass = StyleBot.GetStyleClassString((int)(ExplorerBarStyles.GroupSelected));
			}
			// Set the active css class to its default setting (just G or Group type).
			if (string.IsNullOrEmpty(node.ActiveCssClass) || node.ActiveCssClass.Contains(ExplorerBarRoles.GroupActive.ToString()))
			{
				if (node.Level < 1)
					node.ActiveCssClass = StyleBot.GetStyleClassString((int)(ExplorerBarStyles.GroupActive));
			}
			// Set the hover css class to its default setting (just G or Group type).
			if (string.IsNullOrEmpty(node.HoverCssClass) || node.HoverCssClass.Contains(ExplorerBarRoles.GroupHover.ToString()))
			{
				if (node.Level < 1)
					node.HoverCssClass = StyleBot.GetStyleClassString((int)(ExplorerBarStyles.GroupHover));
			}
			// Set the css class to its default setting (just G or Group type).
			if (string.IsNullOrEmpty(node.CssClass) || node.CssClass.Contains(ExplorerBarRoles.Group.ToString()))
			{
				if (node.Level < 1)
					node.CssClass = StyleBot.GetStyleClassString((int)(ExplorerBarStyles.Group));
			}
			// Set the disabled css class to its default setting (just G or Group type).
			if (string.IsNullOrEmpty(node.DisabledCssClass) || node.DisabledCssClass.Contains(ExplorerBarRoles.GroupDisabled.ToString()))
			{
				if (node.Level < 1)
					node.DisabledCssClass = StyleBot.GetStyleClassString((int)(ExplorerBarStyles.GroupDisabled));
			}
		}

		/// <summary>
		/// Builds the default group header template.
		/// </summary>
		/// <param name="container"></param>
		private void BuildHeaderTemplate(Control container)
		{
			TemplateContainer node = container as TemplateContainer;
			if (node == null) return;

			InitCssStyles(node.Item);

			HyperLink hLink = null;
			IGDiv hdrContainer = new IGDiv();
			hdrContainer.ID = "hdr";
			hdrContainer.Attributes["class"] = ResolveCssClass(node.Item);

			// Create the other methods for the holder template.
			Label innerText = new Label();
            innerText.ControlStyle.CssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.GroupText);
            // Text and tooltip are set at data binding, so they reflect the node's values when the
            // template is bound rather than when it is built.
            innerText.DataBinding += delegate(object sender, EventArgs e)
			{

				innerText.Text = node.Item.Text;
				innerText.ToolTip = node.Item.ToolTip;
			};

			IGImage icon = null;
			if (!string.IsNullOrEmpty(node.Item.ImageUrl))
			{
				icon = new IGImage();
				icon.Style.Add("float", "left");
				icon.Style.Add("border-width", "0px");
				icon.DataBinding += delegate(object sender, EventArgs e)
				{
					icon.ImageUrl = StyleBot.ResolveImageUrl(node.Item.ImageUrl);
					icon.ToolTip = node.Item.ImageToolTip;
					icon.AlternateText = node.Item.ImageAltText;
				};
			}

			IGImage chevronImage = null;
			if (this.EnableExpandButtons)
			{
				// The flag passed in is true when the chevron shows the expand image, meaning the
				// group is collapsed and not forced open by AllExpanded.
				chevronImage = new IGImage(!node.Item.Expanded && !(GroupExpandBehavior == GroupExpandBehavior.AllExpanded));

				if (node.Item.Expanded || GroupExpandBehavior == GroupExpandBehavior.AllExpanded)
				{
					// If the group is expanded set the collapse button.
					chevronImage.AlternateText = this.CollapseButton.AltText;
					chevronImage.ToolTip = this.CollapseButton.ToolTip;
					chevronImage.ImageUrl = GetResolvedNormalImageUrl(this.CollapseButton);
				}
				else
				{
					// If the group is collapsed set the expand button.
					chevronImage.AlternateText = this.ExpandButton.AltText;
					chevronImage.ToolTip = this.ExpandButton.ToolTip;
					chevronImage.ImageUrl = GetResolvedNormalImageUrl(this.ExpandButton);
				}

				chevronImage.CssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.GroupExpand);
			}

			hLink = new HyperLink();
			// A tabindex of -1 keeps the inner link out of the tab order, so focus stays with the
			// tree.
			hLink.Attributes.Add("tabindex", "-1");
			hLink.CssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.GroupItem);
			hLink.DataBinding += delegate(object sender, EventArgs e)
			{
				// With no NavigateUrl the link points to "#" and its onclick does not navigate: it
				// shows or hides the group's items (the list after the header) in the browser.
				hLink.NavigateUrl = (string.IsNullOrEmpty(node.Item.NavigateUrl)) ? "#" : node.Item.NavigateUrl;
				if (string.IsNullOrEmpty(node.Item.NavigateUrl))
					hLink.Attributes.Add("onclick", "var u=this.parentNode.nextElementSibling;if(u)u.style.display=u.style.display=='none'?'':'none';return false;");
				hLink.Target = node.Item.Target;
			};

			// Put all the templates together in one container.
			if (icon != null)
			{
				icon.CssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.ItemImage);
				hLink.Controls.Add(icon);
			}

			hLink.Controls.Add(innerText);
			if (chevronImage != null)
			{
				// The chevron is added only to groups that have child nodes or are marked as empty
				// parents.
				if (node.Item.Nodes.Count > 0 || node.Item.IsEmptyParent)
					hdrContainer.Controls.Add(chevronImage);
			}
			hdrContainer.Controls.Add(hLink);
			container.Controls.Add(hdrContainer);
		}

		/// <summary>
		/// Builds the default item template.
		/// </summary>
		/// <param name="container"></param>
		private void BuildInnerItemTemplate(Control container)
		{
			TemplateContainer node = container as TemplateContainer;
			if (node == null)
				return;

			IGDiv divContainer = new IGDiv();
			divContainer.ID = "hdr";
			divContainer.Attributes["class"] = ResolveCssClass(node.Item);

			// Indent the item if needed.
			if (ItemIndent.Value > 0)
			{
				// Indent grows with depth and counts one extra step, so the left padding is
				// ItemIndent * (Level + 1). With the default of 10, a level 1 item gets 20px and a
				// level 2 item gets 30px.
				int paddingLeft = (int)ItemIndent.Value + (int)ItemIndent.Value * node.Item.Level;
				divContainer.Style.Add(HtmlTextWriterStyle.PaddingLeft, string.Format("{0}px", paddingLeft));
			}

			// Create the other methods for the holder template.
			Label innerText = new Label();
			innerText.CssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.ItemText);
			innerText.DataBinding += delegate(object sender, EventArgs e)
			{
				innerText.Text = node.Item.Text;
				innerText.ToolTip = node.Item.ToolTip;
			};

			IGImage icon = null;
			if (!string.IsNullOrEmpty(node.Item.ImageUrl))
			{
				icon = new IGImage();
				icon.Style.Add("float", "left");
				icon.Style.Add("border-width", "0px");
				icon.DataBinding += delegate(object sender, EventArgs e)
				{
					icon.ImageUrl = StyleBot.ResolveImageUrl(node.Item.ImageUrl);
					icon.ToolTip = node.Item.ImageToolTip;
					icon.AlternateText = node.Item.ImageAltText;
				};
			}

			HyperLink hLink = new HyperLink();
			hLink.CssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.ItemLink);
			hLink.Attributes.Add("tabindex", "-1");
			hLink.DataBinding += delegate(object sender, EventArgs e)
			{
				if (!string.IsNullOrEmpty(node.Item.NavigateUrl))
				{
					hLink.NavigateUrl = node.Item.NavigateUrl;
					hLink.Target = node.Item.Target;
				}
				else
				{
					// Prevent navigation if navigation is empty.
					hLink.NavigateUrl = "#";
					hLink.Attributes.Add("onclick", "{return false;}");
				}
			};

			// Put all the templates together in one container.
			if (icon != null)
			{
				icon.CssClass = StyleBot.GetStyleClassString((int)ExplorerBarStyles.ItemImage);
				divContainer.Controls.Add(icon);
			}

			hLink.Controls.Add(innerText);
			divContainer.Controls.Add(hLink);

			container.Controls.Add(divContainer);
		}

		/// <summary>
		/// Retrieve group and item templates, set them up before render.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("LD_P_Templates")]
		[Browsable(false)]
		public ItemTemplateCollection Templates
		{
			get
			{
				// This uses _tree directly and not InternalTree. It relies on the constructor
				// having created the tree.
				return this._tree.Templates;
			}
		}

		/// <summary>
		/// Find the template by its ID.
		/// </summary>
		/// <param name="templateId">The ID of the template to search by.</param>
		/// <returns>null is not found.</returns>
		public ItemTemplate FindTemplateById(string templateId)
		{
			foreach (ItemTemplate template in this.Templates)
			{
				if (template.TemplateID == templateId)
					return template;
			}

			return null;
		}

		/// <summary>
		/// An instance of the <see cref="System.Web.UI.CompiledTemplateBuilder"/> class, whose
		/// <see cref="System.Web.UI.CompiledTemplateBuilder.Build() "/> method iss used to create
		/// the item <see cref="System.Web.UI.ITemplate"/>.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TemplateContainer))]
		[Bindable(false)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual ITemplate ItemTemplate
		{
			get
			{
				return this._tree.ItemTemplate;
			}
			set
			{
				this._tree.ItemTemplate = value;
			}
		}
		#endregion //Overridden Properties

		#region ControlState

		/// <summary>
		/// Gets the value of the saved control state or restores the defined settings.
		/// </summary>
		protected internal object ControlState
		{
			get { return _controlState; }
		}

		/// <summary>
		/// Loads any saved control state.
		/// </summary>
		/// <param name="savedState">Saved control state object.</param>
		protected override void LoadControlState(object savedState)
		{
			_controlState = savedState;

			// Control state is a Pair written by SaveControlState: the control-wide
			// GroupContentsHeight, then a list of (group address, height) pairs.
			Pair controlState = (Pair)_controlState;
			if (controlState != null)
			{
				// An empty saved height leaves the current GroupContentsHeight as it is.
				if (!((Unit)controlState.First).IsEmpty)
					this.GroupContentsHeight = (Unit)controlState.First;

				List<Pair> listGroupHeights = (List<Pair>)controlState.Second;
				foreach (Pair pGroupState in listGroupHeights)
				{
					ExplorerBarGroup group = (ExplorerBarGroup)this.Groups.FindItemByAddress((string)pGroupState.First);
					// Saved addresses whose group no longer exists are skipped.
					if (group != null)
						group.GroupContentsHeight = (Unit)pGroupState.Second;
				}
			}
		}

		/// <summary>
		/// Saves any control state changes that have occurred since the time the page was posted back to the server.
		/// </summary>
		/// <returns>Control state changes.</returns>
		protected override object SaveControlState()
		{
			Pair controlState = new Pair(
				this.GroupContentsHeight,
				new List<Pair>());

			foreach (ExplorerBarGroup group in this.Groups)
			{
				// Only groups with an explicit height are saved. Groups left empty keep the
				// control-wide height.
				if (!group.GroupContentsHeight.IsEmpty)
					((List<Pair>)controlState.Second).Add(new Pair(group.FullAddress, group.GroupContentsHeight));
			}

			return controlState;
		}
		#endregion //ControlState

		/// <summary>
		/// Gets the resolved normal image URL for the button.
		/// </summary>
		/// <param name="button">The button.</param>
		/// <returns>The resolved URL.</returns>
		internal string GetResolvedNormalImageUrl(Infragistics.Web.UI.Framework.ImageButton button)
		{
			if (!string.IsNullOrEmpty(button.ImageUrl))
				return StyleBot.ResolveImageUrl(button.ImageUrl);

			// With no style bot, the bare default file name is returned without being resolved. A
			// custom ImageUrl is checked first and is always resolved through StyleBot.
			if (StyleBot == null)
			{
				if (button is ExplorerBarExpandButton)
					return _expandImageNormalDefault;

				if (button is ExplorerBarCollapseButton)
					return _collapseImageNormalDefault;

				System.Diagnostics.Trace.Assert(false, "Unknown image button.");
				return string.Empty;
			}

			if (button is ExplorerBarExpandButton)
				return StyleBot.ResolveImageUrl(_expandImageNormalDefault);

			if (button is ExplorerBarCollapseButton)
				return StyleBot.ResolveImageUrl(_collapseImageNormalDefault);

			System.Diagnostics.Trace.Assert(false, "Unknown image button.");
			return string.Empty;
		}

		/// <summary>
		/// Gets the custom resolved hover image URL for the button or the default image URL if no custom URL was assigned.
		/// </summary>
		/// <param name="button">The button to retrieve the image for.</param>
		/// <returns>The URL of the custom or default image.</returns>
		internal string GetResolvedHoverImageUrl(Infragistics.Web.UI.Framework.ImageButton button)
		{
			if (!string.IsNullOrEmpty(button.HoverImageUrl))
				return StyleBot.ResolveImageUrl(button.HoverImageUrl);

			if (StyleBot == null)
			{
				if (button is ExplorerBarExpandButton)
					return _expandImageHoverDefault;

				if (button is ExplorerBarCollapseButton)
					return _collapseImageHoverDefault;

				System.Diagnostics.Trace.Assert(false, "Unknown image button.");
				return string.Empty;
			}

			if (button is ExplorerBarExpandButton)
				return StyleBot.ResolveImageUrl(_expandImageHoverDefault);

			if (button is ExplorerBarCollapseButton)
				return StyleBot.ResolveImageUrl(_collapseImageHoverDefault);

			System.Diagnostics.Trace.Assert(false, "Unknown image button.");
			return string.Empty;
		}

		#region DataTree integration methods

		/// <summary>
		/// Returns the control associated with the data aspect of this data bound control
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal DataTreeBindingManager DataBindingManager
		{
			get { return this.InternalTree.DataBindingManager; }
		}

		/// <summary>
		/// Called when an attempt is made to perform a databind.
		/// </summary>
		public override void DataBind()
		{
			object source = this.GetDataSource();

			// With no data source the control stops asking for a bind and leaves the existing
			// Groups untouched.
			if (source == null)
			{
				this.RequiresDataBinding = false;
				return;
			}

			if (this.DataBindings == null)
				return;

			// Groups are cleared before the tree binds, because NodeBound adds a new group or item
			// for every bound node. Without this, rebinding would duplicate them.
			this.Groups.Clear();

			//perform the databind on the tree object, which will cause the template classes to be invoked to create
			//the groups and items collections.
			// Will cause OnDataBinding to be called.
			this.InternalTree.DataBind();
		}
		#endregion //DataTree integration methods

		/// <summary>
		/// Determines if the AutoPostBackFlags should be serialized.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAutoPostBackFlags()
		{
			return this._autoPostBackFlags != null && !this._autoPostBackFlags.IsEmpty;
		}

		/// <summary>
		/// Returns the <see cref="ExplorerBarAutoPostBackFlags"/> object that wraps the members 
		/// used to configure automatic postback behaviors at design-time.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[LocalizedDescription("LD_EB_P_AutoPostBackFlags")]
		[LocalizedCategory("LC_Behavior")]
		public ExplorerBarAutoPostBackFlags AutoPostBackFlags
		{
			get
			{
				if (this._autoPostBackFlags == null)
				{
					this._autoPostBackFlags = new ExplorerBarAutoPostBackFlags(this.IsTrackingViewState);
					this._autoPostBackFlags.Owner = this;
					// The tree's postback flags are copied once, when the flags object is created
					// or replaced. Later changes on this object reach the tree only through its
					// owner.
					InternalTree.AutoPostBackFlags.NodeClick = this._autoPostBackFlags.ItemClick;
					InternalTree.AutoPostBackFlags.SelectionChanged = this._autoPostBackFlags.ItemSelected;
				}
				return this._autoPostBackFlags;
			}
			set
			{
				this._autoPostBackFlags = value;
				this._autoPostBackFlags.Owner = this;
				InternalTree.AutoPostBackFlags.NodeClick = this._autoPostBackFlags.ItemClick;
				InternalTree.AutoPostBackFlags.SelectionChanged = this._autoPostBackFlags.ItemSelected;
			}
		}

		/// <summary>
		/// Returns whether the collections state of the control can be optimized.
		/// </summary>
		protected internal override bool IsOptimizeCollectionsStateSupported
		{
			get { return true; }
		}
		#endregion //Public Properties
		#endregion //Properties
	}

	#endregion //WebExplorerBar
}
