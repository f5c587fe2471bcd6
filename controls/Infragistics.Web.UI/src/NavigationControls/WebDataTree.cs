// Missing tree control written from its callers (the tree's bot, renderer, nodes and settings, and the pages): the
// WebDataTree with its nodes, selection, check boxes, data binding and server events. Node clicks post back through
// the page (__doPostBack with "NodeClick:<address>") and select the node.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using DataBindingCollection = Infragistics.Web.UI.Framework.Data.DataBindingCollection;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// Defines a server tree control. Its nodes live in the base item collection, and its scalar
	/// settings are read and written through RunBot under short keys, with a default returned when
	/// a key is unset. Rendering goes through ServerDataTreeRenderer, which takes the base
	/// renderer's HTML and rewrites it so that node text and expander images post back to the tree.
	/// On post back, LoadPostDataCore applies the posted check boxes and remembers the previously
	/// checked nodes, RaisePostDataChangedEvent turns that into CheckBoxSelectionChanged, and
	/// RaisePostBackEvent handles the "NodeClick" and "Toggle" arguments. Server events are kept in
	/// the control's Events list and raised only when a handler is attached.
	/// </summary>
	public enum NodeSelectionTypes { None = 0, Single = 1, Multiple = 2 }
	public enum NodeCheckBoxMode { None = 0, BiState = 1, TriState = 2 }
	public enum CheckBoxMode { Off = 0, BiState = 1, TriState = 2 }

	public delegate void DataTreeNodeEventHandler(object sender, DataTreeNodeEventArgs e);
	public delegate void DataTreeNodeClickEventHandler(object sender, DataTreeNodeClickEventArgs e);
	public delegate void DataTreeSelectionEventHandler(object sender, DataTreeSelectionEventArgs e);
	public delegate void DataTreeCheckBoxSelectionEventHandler(object sender, DataTreeCheckBoxSelectionEventArgs e);
	public delegate void DataTreeNodeDroppedEventHandler(object sender, DataTreeNodeDroppedEventArgs e);
	public delegate void DataTreeNodeRangeEventHandler(object sender, DataTreeNodeRangeEventArgs e);

	/// <summary>
	/// The tree renderer made usable without the library's client script: the tree is shown (the script would have
	/// shown it), a node's text posts back "NodeClick:&lt;address&gt;" and its expander posts back "Toggle:&lt;address&gt;".
	/// </summary>
	internal class ServerDataTreeRenderer : DataTreeRenderer
	{
		/// <summary>
		/// Group 1 runs from a node's opening li tag to its first placeholder link, and the lazy
		/// match cannot cross another "&lt;li ", so it stays inside one node. Group 2 is the node's
		/// address. The whole href and onclick pair is matched, so the replacement drops the
		/// onclick that returned false, which would otherwise cancel the new link.
		/// </summary>
		private static readonly System.Text.RegularExpressions.Regex NodeLink = new System.Text.RegularExpressions.Regex(
			"(<li adr=\"([^\"]*)\"[^>]*>(?:(?!<li ).)*?)href=\"#\" onclick=\"\\{return false;\\}\"",
			System.Text.RegularExpressions.RegexOptions.Singleline);
		// A node's expander image comes after its connector-line space images (classes 0 blank and 16 line).
		private static readonly System.Text.RegularExpressions.Regex Expander = new System.Text.RegularExpressions.Regex(
			"(<li adr=\"([^\"]*)\"[^>]*>(?:<img [^>]*class=\"(?:0|16)\" />)*)(<img [^>]*class=\"\\d+\" />)", System.Text.RegularExpressions.RegexOptions.Singleline);

		/// <summary>
		/// Renders the base markup into a string first so it can be rewritten before it reaches the
		/// real writer. The rewrite needs Page for post back references, so at design time or
		/// without a Page the base markup is written unchanged.
		/// </summary>
		protected internal override void RenderContents(HtmlTextWriter writer)
		{
			WebDataTree tree = (WebDataTree)Control;
			System.IO.StringWriter sw = new System.IO.StringWriter(CultureInfo.InvariantCulture);
			base.RenderContents(new HtmlTextWriter(sw));
			string html = sw.ToString();
			if (!DesignMode && tree.Page != null)
			{
				// Only the first "visibility:hidden;" is removed (count 1), which shows the tree;
				// any later occurrences stay.
				html = new System.Text.RegularExpressions.Regex("visibility:hidden;").Replace(html, string.Empty, 1);
				// Every node's placeholder link becomes a post back hyperlink whose argument is
				// "NodeClick:" plus that node's address, the form RaisePostBackEvent parses.
				html = NodeLink.Replace(html, m => m.Groups[1].Value + "href=\"" + tree.Page.ClientScript.GetPostBackClientHyperlink(tree, "NodeClick:" + m.Groups[2].Value) + "\"");
				// Group 1 is the node's opening tag plus its leading connector images, group 2 the
				// address, and group 3 the image that follows them, which is wrapped in a toggle
				// link.
				html = Expander.Replace(html, m =>
				{
					DataTreeNode node = tree.ResolveItem(m.Groups[2].Value) as DataTreeNode;
					// Addresses that resolve to no node, and nodes with no children that are not
					// empty parents, keep their markup, so leaves get no toggle link.
					if (node == null || !(node.HasChildren || node.IsEmptyParent))
						return m.Value;
					return m.Groups[1].Value + "<a href=\"" + tree.Page.ClientScript.GetPostBackClientHyperlink(tree, "Toggle:" + m.Groups[2].Value) + "\">" + m.Groups[3].Value + "</a>";
				});
			}
			// Whether or not it was rewritten, the buffered markup is written exactly once.
			writer.Write(html);
		}

		/// <summary>A real check box posted under the tree's name with the node's address; partial nodes are marked.</summary>
		protected override void RenderNodeCheckBox(DataTreeNode node, HtmlTextWriter writer)
		{
			WebDataTree tree = (WebDataTree)Control;
			string address = node.FullAddress;
			// All of the tree's boxes share one name, so the browser posts one value for each
			// ticked box: that node's address. Unticked boxes post nothing, and LoadPostDataCore
			// reads the absence as unchecked.
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, tree.UniqueID + WebDataTree.CheckBoxFieldSuffix);
			writer.AddAttribute(HtmlTextWriterAttribute.Value, address);
			if (node.CheckState == CheckBoxState.Checked)
				writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
			// A disabled input is not posted by browsers, which is why LoadPostDataCore skips
			// disabled nodes instead of reading them as unchecked.
			if (!node.Enabled || !tree.Enabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
			// A check box can post only on or off, so a partial node also writes a hidden field
			// holding its address; LoadPostDataCore keeps the partial state only when this comes
			// back and the box was not ticked.
			if (node.CheckState == CheckBoxState.Partial)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
				writer.AddAttribute(HtmlTextWriterAttribute.Name, tree.UniqueID + WebDataTree.PartialFieldSuffix);
				writer.AddAttribute(HtmlTextWriterAttribute.Value, address);
				writer.RenderBeginTag(HtmlTextWriterTag.Input);
				writer.RenderEndTag();
			}
		}
	}

	/// <summary>A tree of nodes.</summary>
	[ToolboxData("<{0}:WebDataTree runat=\"server\"></{0}:WebDataTree>")]
	[LicenseProvider(typeof(UltraLicenseProvider)), UltraLicense("WebDataTree")]
	public class WebDataTree : NavControl, IPostBackEventHandler
	{
		/// <summary>
		/// Distinct key objects under which each event's handlers are stored in the control's
		/// Events list.
		/// </summary>
		private static readonly object EventNodeClick = new object(), EventSelectionChanged = new object(), EventNodeExpanded = new object(),
			EventNodeCollapsed = new object(), EventCheckBoxSelectionChanged = new object(), EventNodeDropped = new object(),
			EventNodeAdded = new object(), EventNodeRemoved = new object(), EventNodeBound = new object(), EventTextChanged = new object();

		/// <summary>
		/// Created lazily by AutoPostBackFlags; saved in view state only once it exists.
		/// </summary>
		private DataTreeAutoPostBackFlags _autoPostBackFlags;
		private DataTreeNodeSettings _nodeSettings;
		private DragDropSettings _dragDropSettings;
		private DataTreeNodeEditing _nodeEditing;
		/// <summary>
		/// Filled on first read of AllNodesSnapshot and not refreshed when nodes change; assigning
		/// null makes the next read rebuild it.
		/// </summary>
		private Dictionary<string, DataTreeNode> _allNodesSnapshot;
		private TemplateContainer _noNodesContainer, _dataLoadingContainer;
		private ITemplate _itemTemplate, _noNodesTemplate, _dataLoadingTemplate;
		private readonly ItemTemplateCollection _templates;

		public WebDataTree()
		{
			_templates = new ItemTemplateCollection(this);
		}

		#region Nodes and items
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataTreeNodeCollection Nodes { get { return (DataTreeNodeCollection)Items; } }

		/// <summary>
		/// The collection's owner is the given item, or the tree itself when item is null, which is
		/// the case for the root collection behind Nodes.
		/// </summary>
		protected internal override HierarchicalObjectCollection CreateItemsCollection(HierarchicalUIObject item)
		{
			DataTreeNodeCollection c = new DataTreeNodeCollection();
			c.InitializeReferences(this, (object)item ?? this);
			return c;
		}

		/// <summary>
		/// ControlMain is set on every new node so it can reach this tree.
		/// </summary>
		protected internal override HierarchicalUIObject CreateItem()
		{
			DataTreeNode node = new DataTreeNode();
			node.ControlMain = this;
			return node;
		}

		internal IDataObject CallCreateItem() { return (IDataObject)CreateItem(); }


		[Browsable(false)]
		public ArrayList AllNodes { get { return AllItems; } }

		/// <summary>
		/// Builds a new typed copy of AllItems in the same order on each call; the cast throws if
		/// an item is not a DataTreeNode.
		/// </summary>
		private List<DataTreeNode> NodeList()
		{
			List<DataTreeNode> list = new List<DataTreeNode>();
			foreach (NavItem i in AllItems)
				list.Add((DataTreeNode)i);
			return list;
		}

		/// <summary>Nodes by address, filled while client changes are applied.</summary>
		[Browsable(false)]
		public Dictionary<string, DataTreeNode> AllNodesSnapshot
		{
			get
			{
				if (_allNodesSnapshot == null)
				{
					_allNodesSnapshot = new Dictionary<string, DataTreeNode>();
					// Keyed by FullAddress; if two nodes share an address, the later one in
					// NodeList wins.
					foreach (DataTreeNode n in NodeList())
						_allNodesSnapshot[n.FullAddress] = n;
				}
				return _allNodesSnapshot;
			}
			set { _allNodesSnapshot = value; }
		}

		[Browsable(false)]
		public List<DataTreeNode> SelectedNodes { get { return NodeList().FindAll(n => n.Selected); } }

		[Browsable(false)]
		public List<DataTreeNode> CheckedNodes { get { return NodeList().FindAll(n => n.CheckState == CheckBoxState.Checked); } }

		[Browsable(false)]
		public DataTreeNode SelectedNode
		{
			get
			{
				List<DataTreeNode> s = SelectedNodes;
				// The first selected node in NodeList order, or null when none is selected.
				return s.Count == 0 ? null : s[0];
			}
		}

		public DataTreeNode FindNodeByValue(string value) { return (DataTreeNode)Nodes.FindNavItemByValue(value); }
		public DataTreeNode FindNodeByText(string text) { return (DataTreeNode)Nodes.FindNavItemByText(text); }
		public DataTreeNode FindNodeByKey(string key) { return (DataTreeNode)Nodes.FindNavItemByKey(key); }

		/// <summary>
		/// Sets Expanded on every node, leaves included; CollapseAllNodes does the same with false.
		/// </summary>
		public void ExpandAllNodes() { foreach (DataTreeNode n in NodeList()) n.Expanded = true; }
		public void CollapseAllNodes() { foreach (DataTreeNode n in NodeList()) n.Expanded = false; }

		/// <summary>Expands the ancestors of a node so it can be seen.</summary>
		internal void EnsureActiveVisible(DataTreeNode node)
		{
			// A null node is ignored.
			if (node != null)
				node.ExpandAnscestors();
		}
		#endregion

		#region Settings
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataTreeAutoPostBackFlags AutoPostBackFlags
		{
			// Created with the current tracking state, so flags made after TrackViewState record
			// their changes; TrackViewState also forces creation.
			get { return _autoPostBackFlags ?? (_autoPostBackFlags = new DataTreeAutoPostBackFlags(IsTrackingViewState)); }
		}

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataTreeNodeSettings NodeSettings { get { return _nodeSettings ?? (_nodeSettings = new DataTreeNodeSettings()); } }

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DragDropSettings DragDropSettings { get { return _dragDropSettings ?? (_dragDropSettings = new DragDropSettings(this)); } }

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataTreeNodeEditing NodeEditing { get { return _nodeEditing ?? (_nodeEditing = new DataTreeNodeEditing(this)); } }

		[Browsable(false)]
		public DataTreeNodeEditing Editing { get { return NodeEditing; } }


		/// <summary>
		/// Each setting below is stored through RunBot under its key, and its getter returns the
		/// given default when nothing has been set.
		/// </summary>
		[DefaultValue(NodeSelectionTypes.None)]
		public NodeSelectionTypes SelectionType { get { return RunBot.GetValue<NodeSelectionTypes>("ST", NodeSelectionTypes.None); } set { RunBot.SetValue("ST", value); } }

		[DefaultValue(CheckBoxMode.Off)]
		public CheckBoxMode CheckBoxMode { get { return RunBot.GetValue<CheckBoxMode>("CB", CheckBoxMode.Off); } set { RunBot.SetValue("CB", value); } }

		[DefaultValue(0)]
		public int NodeIndent { get { return RunBot.GetValue<int>("NI", 0); } set { RunBot.SetValue("NI", value); } }

		[DefaultValue(-1)]
		public int InitialExpandDepth { get { return RunBot.GetValue<int>("IE", -1); } set { RunBot.SetValue("IE", value); } }

		[DefaultValue(-1)]
		public int InitialDataBindDepth { get { return RunBot.GetValue<int>("ID", -1); } set { RunBot.SetValue("ID", value); } }

		[DefaultValue(-1)]
		public int MaxDataBindDepth { get { return RunBot.GetValue<int>("MD", -1); } set { RunBot.SetValue("MD", value); } }

		[DefaultValue(-1)]
		public int SingleBranchExpandLevel { get { return RunBot.GetValue<int>("SB", -1); } set { RunBot.SetValue("SB", value); } }

		[DefaultValue(false)]
		public bool EnableConnectorLines { get { return RunBot.GetValue<bool>("CL", false); } set { RunBot.SetValue("CL", value); } }
		[DefaultValue(true)]
		public bool EnableExpandImages { get { return RunBot.GetValue<bool>("EI", true); } set { RunBot.SetValue("EI", value); } }
		[DefaultValue(false)]
		public bool EnableAjax { get { return RunBot.GetValue<bool>("EA", false); } set { RunBot.SetValue("EA", value); } }
		[DefaultValue(false)]
		public bool EnableClientRendering { get { return RunBot.GetValue<bool>("ECR", false); } set { RunBot.SetValue("ECR", value); } }
		[DefaultValue(false)]
		public bool EnableRenderingTemplatesInTables { get { return RunBot.GetValue<bool>("RT", false); } set { RunBot.SetValue("RT", value); } }
		[DefaultValue(false)]
		public bool EnableSingleBranchExpand { get { return RunBot.GetValue<bool>("SBE", false); } set { RunBot.SetValue("SBE", value); } }
		[DefaultValue(true)]
		public bool EnableHotTracking { get { return RunBot.GetValue<bool>("HT", true); } set { RunBot.SetValue("HT", value); } }
		[DefaultValue(false)]
		public bool EnableExpandOnClick { get { return RunBot.GetValue<bool>("EC", false); } set { RunBot.SetValue("EC", value); } }
		[DefaultValue("")]
		public string ExpandImageToolTip { get { return RunBot.GetValue<string>("ET", string.Empty); } set { RunBot.SetValue("ET", value); } }
		[DefaultValue("")]
		public string CollapseImageToolTip { get { return RunBot.GetValue<string>("CT", string.Empty); } set { RunBot.SetValue("CT", value); } }
		[DefaultValue("")]
		public string DataLoadingMessage { get { return RunBot.GetValue<string>("DL", string.Empty); } set { RunBot.SetValue("DL", value); } }
		[DefaultValue("")]
		public string DataLoadingMessageCssClass { get { return RunBot.GetValue<string>("DLC", string.Empty); } set { RunBot.SetValue("DLC", value); } }
		[DefaultValue(AnimationEquationTypes.EaseInOut)]
		public AnimationEquationTypes AnimationEquationType { get { return RunBot.GetValue<AnimationEquationTypes>("AE", AnimationEquationTypes.EaseInOut); } set { RunBot.SetValue("AE", value); } }

		/// <summary>
		/// The cast holds because CreateDataBindingManager always returns a DataTreeBindingManager.
		/// </summary>
		internal new DataTreeBindingManager DataBindingManager { get { return (DataTreeBindingManager)base.DataBindingManager; } }
		[DefaultValue(200)]
		public int AnimationDuration { get { return RunBot.GetValue<int>("AD", 200); } set { RunBot.SetValue("AD", value); } }
		[DefaultValue(false)]
		public bool ForceDataBinding { get { return RunBot.GetValue<bool>("FD", false); } set { RunBot.SetValue("FD", value); } }

		/// <summary>
		/// False when the control has no Page.
		/// </summary>
		internal bool IsInsideCallback { get { return Page != null && Page.IsCallback; } }
		internal bool _initCalled;
		internal bool EnableViewStateInternal { get { return EnableViewState; } }
		internal string CallbackNodeAddress { get; set; }

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Set only after base initialization has finished.
			_initCalled = true;
		}
		internal bool IsInternalDataBinding { get; set; }
		internal bool IsInternalControl { get; set; }
		internal object ControlState { get; set; }
		/// <summary>
		/// True when at least one NodeClick handler is attached.
		/// </summary>
		internal bool HasNodeClick { get { return Events[EventNodeClick] != null; } }
		internal new bool IsDataBound { get { return base.IsDataBound; } }
		internal System.Web.UI.WebControls.Unit NodeContentsHeight { get; set; }
		#endregion

		#region Templates
		[Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(TemplateContainer))]
		public ITemplate ItemTemplate { get { return _itemTemplate; } set { _itemTemplate = value; } }

		[Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(TemplateContainer))]
		public ITemplate NoNodesTemplate { get { return _noNodesTemplate; } set { _noNodesTemplate = value; } }

		[Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(TemplateContainer))]
		public ITemplate DataLoadingTemplate { get { return _dataLoadingTemplate; } set { _dataLoadingTemplate = value; } }

		[Browsable(false), PersistenceMode(PersistenceMode.InnerProperty)]
		public ItemTemplateCollection Templates { get { return _templates; } }

		/// <summary>
		/// Both containers are created on first use with the fixed IDs "nonodes" and "loading".
		/// </summary>
		internal TemplateContainer NoNodesTemplateContainer { get { return _noNodesContainer ?? (_noNodesContainer = new TemplateContainer(this) { ID = "nonodes" }); } }
		internal TemplateContainer DataLoadingTemplateContainer { get { return _dataLoadingContainer ?? (_dataLoadingContainer = new TemplateContainer(this) { ID = "loading" }); } }

		/// <summary>
		/// For each node, a template is chosen in order: the node's own Template, then an entry in
		/// Templates whose TemplateID equals the node's TemplateId, then ItemTemplate. The loop
		/// does not stop at the first match, so with duplicate IDs the last entry wins.
		/// InstantiateTemplate is called even when no template was found.
		/// </summary>
		public override void EnsureTemplates()
		{
			foreach (DataTreeNode node in NodeList())
			{
				ITemplate t = node.Template;
				if (t == null && node.TemplateId.Length > 0)
					foreach (ItemTemplate it in _templates)
						if (it.TemplateID == node.TemplateId)
							t = it.Template;
				if (t == null)
					t = _itemTemplate;
				InstantiateTemplate(node, t);
			}
		}
		#endregion

		#region Run bot, renderer, data binding
		protected override RunBot CreateRunBot() { return new DataTreeBot(this); }

		protected override RendererBase CreateRenderer()
		{
			// Always the server renderer, so node clicks and expanders post back instead of
			// relying on client script.
			return new ServerDataTreeRenderer();
		}

		protected override DataBindingManager CreateDataBindingManager(WebControl control) { return new DataTreeBindingManager(control); }

		protected override ClientEventsBase CreateClientEvents() { return new DataTreeClientEvents(this, IsTrackingViewState); }

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public DataTreeClientEvents ClientEvents { get { return (DataTreeClientEvents)GetClientEventsObject(); } }

		/// <summary>
		/// Templates are instantiated after binding so that nodes created by the bind get their
		/// templates.
		/// </summary>
		public override void DataBind()
		{
			base.DataBind();
			EnsureTemplates();
		}

		/// <summary>
		/// Pairs the base item state with the flags' state, and returns null when both are null so
		/// nothing is stored; flags that were never created are not saved.
		/// </summary>
		protected override object SaveAdditionalViewState()
		{
			object items = base.SaveAdditionalViewState();
			object flags = _autoPostBackFlags == null ? null : ((IStateManager)_autoPostBackFlags).SaveViewState();
			return items == null && flags == null ? null : new Pair(items, flags);
		}

		/// <summary>
		/// Anything other than a Pair is ignored. Reading AutoPostBackFlags creates the flags if
		/// needed before loading their state.
		/// </summary>
		protected override void LoadAdditionalViewState(object savedState)
		{
			Pair p = savedState as Pair;
			if (p == null)
				return;
			base.LoadAdditionalViewState(p.First);
			if (p.Second != null)
				((IStateManager)AutoPostBackFlags).LoadViewState(p.Second);
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			((IStateManager)AutoPostBackFlags).TrackViewState();
		}
		#endregion

		#region Post back
		/// <summary>"NodeClick:&lt;address&gt;" selects the node and raises NodeClick; "Toggle:&lt;address&gt;" expands or collapses it.</summary>
		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			// The argument splits at the first colon only, so an address may itself contain
			// colons. An argument with no colon, or an address that resolves to no node, does
			// nothing.
			if (string.IsNullOrEmpty(eventArgument))
				return;
			int colon = eventArgument.IndexOf(':');
			string kind = colon < 0 ? eventArgument : eventArgument.Substring(0, colon);
			DataTreeNode node = colon < 0 ? null : ResolveItem(eventArgument.Substring(colon + 1)) as DataTreeNode;
			if (node == null)
				return;
			if (kind == "Toggle")
			{
				// Flips Expanded and raises NodeExpanded or NodeCollapsed according to the new
				// state.
				node.Expanded = !node.Expanded;
				if (node.Expanded) OnNodeExpanded(new DataTreeNodeEventArgs(node)); else OnNodeCollapsed(new DataTreeNodeEventArgs(node));
				return;
			}
			if (kind != "NodeClick")
				return;
			// Selection changes only when selection is enabled and the node is not already
			// selected; clicking a selected node raises NodeClick alone. For example, with Single
			// and A selected, clicking B captures old as [A], clears A, selects B, and reports new
			// as [B]. With Multiple, B is added and A stays selected.
			if (SelectionType != NodeSelectionTypes.None && !node.Selected)
			{
				List<DataTreeNode> old = SelectedNodes;
				if (SelectionType == NodeSelectionTypes.Single)
					foreach (DataTreeNode n in old)
						n.Selected = false;
				node.Selected = true;
				DataTreeSelectionEventArgs sel = new DataTreeSelectionEventArgs();
				sel._oldSelectedNodes = old;
				sel._newSelectedNodes = SelectedNodes;
				OnSelectionChanged(sel);
			}
			// Raised for every resolved click, whatever the selection type.
			OnNodeClick(new DataTreeNodeClickEventArgs(node, 0));
		}

		/// <summary>
		/// Appended to UniqueID to name the posted check box and partial-marker fields.
		/// </summary>
		internal const string CheckBoxFieldSuffix = "$chk", PartialFieldSuffix = "$partial";
		/// <summary>
		/// Set by LoadPostDataCore only when some box changed, and consumed and cleared by
		/// RaisePostDataChangedEvent.
		/// </summary>
		private List<DataTreeNode> _oldChecked;

		/// <summary>
		/// Applies the posted node check boxes (a checked box posts its node's address; a partial node keeps its state
		/// unless it was checked), then the tree's own posted data.
		/// </summary>
		protected override bool LoadPostDataCore(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			bool changed = false;
			// Runs only when check boxes are on and the tree's client-state field was posted;
			// otherwise the absent box values would be read as unchecked for every node.
			if (CheckBoxMode != CheckBoxMode.Off && postCollection[ClientID + RendererBase.ClientStateIDSuffix] != null)
			{
				// GetValues returns null when no field of that name was posted, so empty arrays
				// stand in.
				HashSet<string> checkedAddresses = new HashSet<string>(postCollection.GetValues(UniqueID + CheckBoxFieldSuffix) ?? new string[0]);
				HashSet<string> partial = new HashSet<string>(postCollection.GetValues(UniqueID + PartialFieldSuffix) ?? new string[0]);
				// Captured before any change so the event can report the prior checked set.
				List<DataTreeNode> old = CheckedNodes;
				foreach (DataTreeNode node in NodeList())
				{
					if (!node.Enabled)
						continue;
					string address = node.FullAddress;
					// A ticked box gives Checked. An unticked box gives Partial only when the
					// hidden marker came back and the node is still Partial on the server;
					// otherwise it gives Unchecked. For example, a Checked node whose box was
					// unticked becomes Unchecked.
					CheckBoxState state = checkedAddresses.Contains(address) ? CheckBoxState.Checked
						: partial.Contains(address) && node.CheckState == CheckBoxState.Partial ? CheckBoxState.Partial : CheckBoxState.Unchecked;
					if (state != node.CheckState)
					{
						node.CheckState = state;
						changed = true;
					}
				}
				// The library's script shows an unchecked node above a checked or partial one as partial (TriState): so
				// here, children before their parents.
				List<DataTreeNode> nodes = NodeList();
				// The loop stops at once unless the mode is TriState. Going backwards, a node that
				// is checked or partial marks its unchecked parent Partial. Whenever a parent sits
				// earlier in the list, one pass carries the mark up several levels: a checked
				// grandchild makes its parent Partial, and that parent, visited later, makes the
				// grandparent Partial. These promotions do not set changed.
				for (int i = nodes.Count - 1; i >= 0 && CheckBoxMode == CheckBoxMode.TriState; i--)
					if (nodes[i].CheckState != CheckBoxState.Unchecked && nodes[i].ParentNode != null && nodes[i].ParentNode.CheckState == CheckBoxState.Unchecked)
						nodes[i].ParentNode.CheckState = CheckBoxState.Partial;
				// A partial promotion alone does not record old, so it raises no
				// CheckBoxSelectionChanged.
				if (changed)
					_oldChecked = old;
			}
			// Returns true when either the base data or the check boxes changed, which leads to
			// RaisePostDataChangedEvent being called.
			return base.LoadPostDataCore(postDataKey, postCollection) | changed;
		}

		protected override void RaisePostDataChangedEvent()
		{
			// The old list comes from LoadPostDataCore and the new one is computed now; the field
			// is cleared before raising so the event fires once per post back.
			if (_oldChecked != null)
			{
				DataTreeCheckBoxSelectionEventArgs args = new DataTreeCheckBoxSelectionEventArgs();
				args._oldCheckedNodes = _oldChecked;
				args._newCheckedNodes = CheckedNodes;
				_oldChecked = null;
				OnCheckBoxSelectionChanged(args);
			}
			base.RaisePostDataChangedEvent();
		}

		/// <summary>The post back reference that clicks a node.</summary>
		internal string GetNodeClickReference(DataTreeNode node)
		{
			// Produces the same "NodeClick:" argument that RaisePostBackEvent parses; without a
			// Page it returns an empty string.
			return Page == null ? string.Empty : Page.ClientScript.GetPostBackClientHyperlink(this, "NodeClick:" + node.FullAddress);
		}
		#endregion

		#region Events
		/// <summary>
		/// Each event stores its handlers in Events under its own key; any number of handlers may
		/// be attached.
		/// </summary>
		public event DataTreeNodeClickEventHandler NodeClick { add { Events.AddHandler(EventNodeClick, value); } remove { Events.RemoveHandler(EventNodeClick, value); } }
		public event DataTreeSelectionEventHandler SelectionChanged { add { Events.AddHandler(EventSelectionChanged, value); } remove { Events.RemoveHandler(EventSelectionChanged, value); } }
		public event DataTreeNodeEventHandler NodeExpanded { add { Events.AddHandler(EventNodeExpanded, value); } remove { Events.RemoveHandler(EventNodeExpanded, value); } }
		public event DataTreeNodeEventHandler NodeCollapsed { add { Events.AddHandler(EventNodeCollapsed, value); } remove { Events.RemoveHandler(EventNodeCollapsed, value); } }
		public event DataTreeCheckBoxSelectionEventHandler CheckBoxSelectionChanged { add { Events.AddHandler(EventCheckBoxSelectionChanged, value); } remove { Events.RemoveHandler(EventCheckBoxSelectionChanged, value); } }
		public event DataTreeNodeDroppedEventHandler NodeDropped { add { Events.AddHandler(EventNodeDropped, value); } remove { Events.RemoveHandler(EventNodeDropped, value); } }
		public event DataTreeNodeRangeEventHandler NodeAdded { add { Events.AddHandler(EventNodeAdded, value); } remove { Events.RemoveHandler(EventNodeAdded, value); } }
		public event DataTreeNodeRangeEventHandler NodeRemoved { add { Events.AddHandler(EventNodeRemoved, value); } remove { Events.RemoveHandler(EventNodeRemoved, value); } }
		public event DataTreeNodeEventHandler NodeBound { add { Events.AddHandler(EventNodeBound, value); } remove { Events.RemoveHandler(EventNodeBound, value); } }
		public event DataTreeNodeEventHandler NodeEditingTextChanged { add { Events.AddHandler(EventTextChanged, value); } remove { Events.RemoveHandler(EventTextChanged, value); } }

		/// <summary>
		/// Looks up the handlers for the key; when none are attached nothing happens. Otherwise
		/// call casts the delegate to its concrete handler type and invokes it with this tree as
		/// sender.
		/// </summary>
		private void Raise<T>(object key, T e, Action<Delegate, T> call) where T : EventArgs
		{
			Delegate d = Events[key];
			if (d != null)
				call(d, e);
		}

		/// <summary>
		/// Each raiser is virtual, so a subclass can override it; calling the base version still
		/// raises the event.
		/// </summary>
		protected internal virtual void OnNodeClick(DataTreeNodeClickEventArgs e) { Raise(EventNodeClick, e, (d, a) => ((DataTreeNodeClickEventHandler)d)(this, a)); }
		protected internal virtual void OnSelectionChanged(DataTreeSelectionEventArgs e) { Raise(EventSelectionChanged, e, (d, a) => ((DataTreeSelectionEventHandler)d)(this, a)); }
		protected internal virtual void OnNodeExpanded(DataTreeNodeEventArgs e) { Raise(EventNodeExpanded, e, (d, a) => ((DataTreeNodeEventHandler)d)(this, a)); }
		protected internal virtual void OnNodeCollapsed(DataTreeNodeEventArgs e) { Raise(EventNodeCollapsed, e, (d, a) => ((DataTreeNodeEventHandler)d)(this, a)); }
		protected internal virtual void OnCheckBoxSelectionChanged(DataTreeCheckBoxSelectionEventArgs e) { Raise(EventCheckBoxSelectionChanged, e, (d, a) => ((DataTreeCheckBoxSelectionEventHandler)d)(this, a)); }
		protected internal virtual void OnNodeDropped(DataTreeNodeDroppedEventArgs e) { Raise(EventNodeDropped, e, (d, a) => ((DataTreeNodeDroppedEventHandler)d)(this, a)); }
		protected internal virtual void OnNodeAdded(DataTreeNodeRangeEventArgs e) { Raise(EventNodeAdded, e, (d, a) => ((DataTreeNodeRangeEventHandler)d)(this, a)); }
		protected internal virtual void OnNodeRemoved(DataTreeNodeRangeEventArgs e) { Raise(EventNodeRemoved, e, (d, a) => ((DataTreeNodeRangeEventHandler)d)(this, a)); }
		protected internal virtual void OnNodeBound(DataTreeNodeEventArgs e) { Raise(EventNodeBound, e, (d, a) => ((DataTreeNodeEventHandler)d)(this, a)); }
		protected internal virtual void OnTextChanged(DataTreeNodeEventArgs e) { Raise(EventTextChanged, e, (d, a) => ((DataTreeNodeEventHandler)d)(this, a)); }
		#endregion
	}
}
