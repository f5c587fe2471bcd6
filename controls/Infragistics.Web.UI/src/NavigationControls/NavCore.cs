// Missing navigation-control core written from its callers: the navigation item (tree node / menu item base), its
// collection and data binding, and the navigation control base with item lookup by address.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using DataBinding = Infragistics.Web.UI.Framework.Data.DataBinding;
using DataBindingCollection = Infragistics.Web.UI.Framework.Data.DataBindingCollection;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// Defines the item model that the tree and menu controls share. A NavItem keeps its properties
	/// in its object state under numeric or short string ids, and it reaches its owning NavControl
	/// through ControlMain. Both items and child collections are made by the control, so an item
	/// can only get children once it knows its control. NavItemCollection stamps the control and
	/// owner on each item as it is inserted and searches the whole hierarchy depth first, while
	/// NavItemBinding copies data fields onto items during binding. NavControl builds its top-level
	/// collection on first use, turns dotted index addresses into items, instantiates item
	/// templates and carries the collection through view state.
	/// </summary>
	public enum DragDropPoint { On = 0, Before = 1, After = 2 }
	public enum DragDropEffect { None = 0, Move = 1, Copy = 2 }
	public enum DragDropMode { Default = 0, Following = 1 }
	public enum DataTreeNodeEditableProps { Auto = 0, Yes = 1, No = 2 }
	public enum ExpandDirection { Auto = 0, Up = 1, Down = 2, Left = 3, Right = 4 }
	public enum ScrollingSpeed { Slow = 0, Normal = 1, Fast = 2 }
	public enum AnimationType { None = 0, OpacityAnimation = 1, SlideAnimation = 2 }

	/// <summary>Indexes of tree node values and ids of tree node events.</summary>
	internal static class DataTreeNodeProps
	{
		/// <summary>
		/// Expanded and IsExpanded share index 9, so both names read and write the same value.
		/// </summary>
		internal const int Text = 0, Expanded = 9, IsExpanded = 9, Selected = 100, CheckState = 101, Clicked = 102;
	}

	/// <summary>Menu item values and events.</summary>
	public enum DataMenuItemProps { Bools = 11, Clicked = 102 }

	/// <summary>An item of a navigation control: text, value, key, link, image and child items.</summary>
	public abstract class NavItem : HierarchicalUIObject
	{
		// Above the indexes that DataMenuItem (Text 4, ClientLevel 10, IsSeparator 12) and the tree
		// nodes keep their own values under.
		private const int TextID = 0, ValueID = 41, KeyID = 42, NavigateUrlID = 43, TargetID = 44, ToolTipID = 45, ImageUrlID = 46,
			ImageToolTipID = 47, EnabledID = 48, VisibleID = 50;

		protected NavItem() { }

		/// <summary>
		/// Unset string properties read as an empty string, never null, so callers can test Length
		/// without a null check.
		/// </summary>
		[DefaultValue(""), NotifyParentProperty(true)]
		public virtual string Text { get { return GetValue<string>(TextID, string.Empty); } set { SetValue(TextID, value); } }

		[DefaultValue(""), NotifyParentProperty(true)]
		public virtual string Value { get { return GetValue<string>(ValueID, string.Empty); } set { SetValue(ValueID, value); } }

		[DefaultValue(""), NotifyParentProperty(true)]
		public virtual string Key { get { return GetValue<string>(KeyID, string.Empty); } set { SetValue(KeyID, value); } }

		[DefaultValue(""), NotifyParentProperty(true)]
		public virtual string NavigateUrl { get { return GetValue<string>(NavigateUrlID, string.Empty); } set { SetValue(NavigateUrlID, value); } }

		[DefaultValue(""), NotifyParentProperty(true)]
		public virtual string Target { get { return GetValue<string>(TargetID, string.Empty); } set { SetValue(TargetID, value); } }

		[DefaultValue(""), NotifyParentProperty(true)]
		public virtual string ToolTip { get { return GetValue<string>(ToolTipID, string.Empty); } set { SetValue(ToolTipID, value); } }

		[DefaultValue(""), NotifyParentProperty(true)]
		public virtual string ImageUrl { get { return GetValue<string>(ImageUrlID, string.Empty); } set { SetValue(ImageUrlID, value); } }

		[DefaultValue(""), NotifyParentProperty(true)]
		public virtual string ImageToolTip { get { return GetValue<string>(ImageToolTipID, string.Empty); } set { SetValue(ImageToolTipID, value); } }

		/// <summary>
		/// Enabled and Visible fall back to true when nothing was stored, so a newly created item
		/// is shown and enabled.
		/// </summary>
		[DefaultValue(true), NotifyParentProperty(true)]
		public virtual bool Enabled { get { return GetValue<bool>(EnabledID, true); } set { SetValue(EnabledID, value); } }

		[DefaultValue(true), NotifyParentProperty(true)]
		public virtual bool Visible { get { return GetValue<bool>(VisibleID, true); } set { SetValue(VisibleID, value); } }

		/// <summary>
		/// These properties are keyed by short string ids instead of the numeric indexes used
		/// above.
		/// </summary>
		[DefaultValue(""), NotifyParentProperty(true)]
		public string TemplateId { get { return GetValue<string>("TI", string.Empty); } set { SetValue("TI", value); } }

		[DefaultValue(""), NotifyParentProperty(true)]
		public virtual string ImageAltText { get { return GetValue<string>("IA", string.Empty); } set { SetValue("IA", value); } }

		/// <summary>True once the children of an on-demand item were loaded.</summary>
		[Browsable(false)]
		public bool Populated { get { return GetValue<bool>("PO", false); } set { SetValue("PO", value); } }

		/// <summary>
		/// Created on the first read of Attributes and backed by a private case-insensitive
		/// StateBag, so an item that never uses attributes allocates none.
		/// </summary>
		private System.Web.UI.AttributeCollection _attributes;

		/// <summary>Extra HTML attributes of the item's element.</summary>
		[Browsable(false)]
		public System.Web.UI.AttributeCollection Attributes { get { return _attributes ?? (_attributes = new System.Web.UI.AttributeCollection(new StateBag(true))); } }

		/// <summary>The navigation control that owns the item.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual NavControl NavControl
		{
			// The owner is whatever ControlMain holds, cast to NavControl, so this is null for a
			// detached item or when ControlMain is some other kind of control.
			get { return ControlMain as NavControl; }
			set { ControlMain = value; }
		}

		/// <summary>The link resolved against the control (~/ paths).</summary>
		internal string ResolvedNavigateUrl
		{
			get
			{
				string url = NavigateUrl;
				// An empty link or a detached item returns NavigateUrl unchanged; otherwise
				// ResolveClientUrl turns an app-relative path such as "~/a.aspx" into one the
				// browser can use from the page.
				return url.Length == 0 || ControlMain == null ? url : ControlMain.ResolveClientUrl(url);
			}
		}

		/// <summary>True when the item was created to be filled on demand and has no children yet.</summary>
		public bool IsEmptyParent
		{
			get { return GetValue<bool>("EP", false); }
			set { SetValue("EP", value); }
		}

		internal bool HasVisibleChildren
		{
			get
			{
				// Checks HasChildren first so a leaf returns false without reading InnerItems; one
				// visible child is enough, and a parent whose children are all hidden reports
				// false.
				if (!HasChildren)
					return false;
				foreach (NavItem i in InnerItems)
					if (i.Visible)
						return true;
				return false;
			}
		}

		/// <summary>
		/// The control decides the collection type, so an item with no NavControl yet gets null and
		/// cannot hold children until it is attached.
		/// </summary>
		protected override HierarchicalObjectCollection CreateInnerItems()
		{
			NavControl nc = NavControl;
			return nc == null ? null : nc.CreateItemsCollection(this);
		}

		/// <summary>Connects a child collection to the control and this item.</summary>
		protected void InitializeReferences(ObjectCollection collection, NavControl control, NavItem owner)
		{
			collection.InitializeReferences(control, owner);
		}

		/// <summary>Instantiates the item's template (its own, the named one, or the control's item template).</summary>
		public void EnsureTemplate()
		{
			// Delegates to the control's EnsureTemplates; a detached item does nothing.
			NavControl nc = NavControl;
			if (nc != null)
				nc.EnsureTemplates();
		}

		/// <summary>The texts of the item and its parents, from the top, joined by a delimiter.</summary>
		public string GetFullPath(string delimiter)
		{
			// Recurses up through NavItem parents and stops at the first parent that is not a
			// NavItem. For example, "Inbox" under "Mail" with delimiter "/" gives "Mail/Inbox".
			HierarchicalUIObject p = ParentItem;
			string own = Text;
			return p is NavItem ? ((NavItem)p).GetFullPath(delimiter) + delimiter + own : own;
		}

		/// <summary>A control in the item's template.</summary>
		public Control FindControl(string id)
		{
			// Returns null when the item has no template instead of searching the page.
			return HasTemplate ? TemplateContainer.FindControl(id) : null;
		}

		/// <summary>
		/// Lets internal callers reach the explicit IClientState implementation.
		/// </summary>
		internal void CallLoadClientProperties(object[] props)
		{
			((IClientState)this).LoadClientProperties(props);
		}

		public override string ToString() { return Text; }
	}

	/// <summary>A collection of navigation items.</summary>
	public abstract class NavItemCollection : HierarchicalObjectCollection
	{
		protected NavItemCollection() { }

		public NavControl NavControl { get { return ControlMain as NavControl; } }

		/// <summary>
		/// The indexer hides the base one to return NavItem. The setter writes InnerList directly
		/// and skips InternalInsert, so the assigned item's ControlMain and Owner stay as they
		/// were.
		/// </summary>
		public new NavItem this[int index]
		{
			get { return (NavItem)GetItem(index); }
			set { InnerList[index] = value; }
		}

		/// <summary>Creates an item of the kind the control uses.</summary>
		protected internal virtual HierarchicalUIObject CreateItem()
		{
			// The control chooses the item type, so the tree and menu each get their own kind;
			// without a control the result is null and nothing is assigned.
			NavControl nc = NavControl;
			HierarchicalUIObject item = nc == null ? null : nc.CreateItem();
			if (item != null)
				item.ControlMain = nc;
			return item;
		}

		/// <summary>
		/// objectType is ignored, so every object created through the collection is the control's
		/// item kind.
		/// </summary>
		protected internal override ICollectionObject CreateCollectionObject(string objectType)
		{
			return CreateItem();
		}

		protected internal override int InternalInsert(int index, ICollectionObject collectionObject)
		{
			// Objects that are not NavItems go straight to the base insert. A NavItem takes the
			// control only when this collection knows it, but its Owner is always set to this
			// collection.
			NavItem item = collectionObject as NavItem;
			if (item != null)
			{
				if (ControlMain != null)
					item.ControlMain = ControlMain;
				item.Owner = this;
			}
			return base.InternalInsert(index, collectionObject);
		}

		/// <summary>
		/// These searches cover the whole hierarchy below this collection, not just one level, and
		/// return the first match in depth-first order.
		/// </summary>
		public NavItem FindNavItemByKey(string key) { return Find(this, i => i.Key == key); }
		public NavItem FindNavItemByValue(string value) { return Find(this, i => i.Value == value); }
		public NavItem FindNavItemByText(string text) { return Find(this, i => i.Text == text); }

		private static NavItem Find(NavItemCollection items, Predicate<NavItem> match)
		{
			// An item is tested before its children, and its children before its next sibling.
			// With top items A and B and A's child A1, the order is A, A1, B, so a key repeated at
			// several levels matches the copy met first on that walk.
			foreach (NavItem i in items)
			{
				if (match(i))
					return i;
				if (i.HasChildren)
				{
					NavItem found = Find((NavItemCollection)i.InnerItems, match);
					if (found != null)
						return found;
				}
			}
			return null;
		}
	}

	/// <summary>Binds the text, value, link, tool tip and image of navigation items to data fields.</summary>
	public class NavItemBinding : ListControls.ListItemBinding
	{
		private const string TextFieldID = "nt", ValueFieldID = "nv", ImageUrlFieldID = "ni", TextFormatStringID = "nf";
		/// <summary>
		/// Descriptors are looked up once in PreBind and reused by BindValue for every record; each
		/// is null when its field name is empty, starts with '#', or is not found.
		/// </summary>
		private PropertyDescriptor _text, _value, _image;

		private readonly HierarchicalDataBoundControlMain _control;

		public NavItemBinding() { }

		public NavItemBinding(HierarchicalDataBoundControlMain control) { _control = control; }

		/// <summary>The control whose items this binding fills.</summary>
		protected HierarchicalDataBoundControlMain BoundControl { get { return _control; } }

		[DefaultValue(""), NotifyParentProperty(true)]
		public string TextField { get { return GetValue<string>(TextFieldID, string.Empty); } set { SetValue(TextFieldID, value); } }

		[DefaultValue(""), NotifyParentProperty(true)]
		public string ValueField { get { return GetValue<string>(ValueFieldID, string.Empty); } set { SetValue(ValueFieldID, value); } }

		[DefaultValue(""), NotifyParentProperty(true)]
		public string ImageUrlField { get { return GetValue<string>(ImageUrlFieldID, string.Empty); } set { SetValue(ImageUrlFieldID, value); } }

		[DefaultValue(""), NotifyParentProperty(true)]
		public string DefaultText { get { return GetValue<string>("ndt", string.Empty); } set { SetValue("ndt", value); } }

		[DefaultValue(""), NotifyParentProperty(true)]
		public string TextFormatString { get { return GetValue<string>(TextFormatStringID, string.Empty); } set { SetValue(TextFormatStringID, value); } }

		/// <summary>
		/// These hide the base members and store their values under their own ids; a Depth of -1 is
		/// the default.
		/// </summary>
		[DefaultValue(-1)]
		public new int Depth { get { return GetValue<int>("b1", -1); } set { SetValue("b1", value); } }

		[DefaultValue("")]
		public new string DataMember { get { return GetValue<string>("b2", string.Empty); } set { SetValue("b2", value); } }

		protected override void PreBind(PropertyDescriptorCollection descriptors)
		{
			// PreBind must run before BindValue; until it does the descriptors stay null and only
			// the fallback Text assignment can happen.
			_text = Find(descriptors, TextField);
			_value = Find(descriptors, ValueField);
			_image = Find(descriptors, ImageUrlField);
		}

		private static PropertyDescriptor Find(PropertyDescriptorCollection d, string name)
		{
			// A name starting with '#', such as "#Name", is a pseudo-field with no property behind
			// it; real names are matched ignoring case.
			return string.IsNullOrEmpty(name) || name[0] == '#' ? null : d.Find(name, true);
		}

		protected override void BindValue(IDataObject webObject, object value)
		{
			NavItem item = webObject as NavItem;
			if (item == null)
				return;
			IHierarchyData hd = value as IHierarchyData;
			// When no text descriptor was found and TextField is empty or "#Name", the text is the
			// record itself converted to a string; any other unmatched name leaves Text unchanged.
			if (_text != null)
			{
				// With TextFormatString "Item {0}" and a field value of 7, Text becomes "Item 7";
				// without a format the value is converted in the current culture.
				object v = _text.GetValue(value);
				item.Text = TextFormatString.Length > 0 ? string.Format(CultureInfo.CurrentCulture, TextFormatString, v) : Convert.ToString(v, CultureInfo.CurrentCulture);
			}
			else if (TextField == "#Name" || TextField.Length == 0)
				item.Text = Convert.ToString(value, CultureInfo.CurrentCulture);
			// Value and ImageUrl are converted with the invariant culture, so they don't vary with
			// the user's locale; fields that are not bound leave the item's values untouched.
			if (_value != null)
				item.Value = Convert.ToString(_value.GetValue(value), CultureInfo.InvariantCulture);
			if (_image != null)
				item.ImageUrl = Convert.ToString(_image.GetValue(value), CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Base of the navigation controls (tree, menu): a hierarchy of NavItems, found by address ("0.2.1").
	/// </summary>
	public abstract class NavControl : HierarchicalDataBoundControlMain
	{
		/// <summary>
		/// Stays null until Items is first read.
		/// </summary>
		private NavItemCollection _items;

		/// <summary>The top-level items.</summary>
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		protected internal NavItemCollection Items
		{
			get
			{
				// The collection is built with no owner item and then wired to this control as
				// both control and owner. If view-state tracking has already started, the new
				// collection starts tracking too, so its later changes are saved.
				if (_items == null)
				{
					_items = (NavItemCollection)CreateItemsCollection(null);
					_items.InitializeReferences(this, this);
					if (IsTrackingViewState)
						((IStateManager)_items).TrackViewState();
				}
				return _items;
			}
		}

		/// <summary>All items, depth first.</summary>
		[Browsable(false)]
		public ArrayList AllItems
		{
			get
			{
				ArrayList list = new ArrayList();
				// A new list is built on every read, so changing it does not change the control's
				// items.
				Collect(Items, list);
				return list;
			}
		}

		private static void Collect(NavItemCollection items, ArrayList list)
		{
			foreach (NavItem i in items)
			{
				list.Add(i);
				if (i.HasChildren)
					Collect((NavItemCollection)i.InnerItems, list);
			}
		}

		/// <summary>The item at an address of indexes separated by '.'.</summary>
		protected internal NavItem ResolveItem(string fullAddress)
		{
			if (string.IsNullOrEmpty(fullAddress))
				return null;
			NavItemCollection items = Items;
			NavItem item = null;
			foreach (string part in fullAddress.Split('.'))
			{
				int index;
				// A step that isn't an integer, is out of range, or goes below a leaf returns null
				// rather than throwing. For example, "0.2.1" takes top item 0, then its child 2,
				// then that child's child 1; "0.5" returns null when item 0 has three children.
				if (items == null || !int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out index) || index < 0 || index >= items.Count)
					return null;
				item = (NavItem)items.GetItem(index);
				// A leaf sets items to null, so any further address part fails the check above.
				items = item.HasChildren ? (NavItemCollection)item.InnerItems : null;
			}
			return item;
		}

		protected override void ClearDataItems()
		{
			Items.Clear();
		}

		/// <summary>Instantiates the template of an item into its template container.</summary>
		protected internal void InstantiateTemplate(NavItem item, ITemplate template)
		{
			// Items that already have a template are skipped, so calling this twice does not
			// create duplicate controls.
			if (template == null || item.HasTemplate)
				return;
			TemplateContainer tc = new TemplateContainer(item, item.DataItem, item.Index);
			// The address with dots replaced gives each container its own ID, so "0.2.1" becomes
			// "0_2_1".
			tc.ID = item.FullAddress.Replace('.', '_');
			template.InstantiateIn(tc);
			item.TemplateContainer = tc;
			TemplateContainerControl.Controls.Add(tc);
			// Data binding runs last, once the container is linked to the item and added to the
			// control tree.
			tc.DataBind();
		}

		protected override object SaveAdditionalViewState()
		{
			// Nothing is saved when the collection was never created.
			return _items == null ? null : ((IStateManager)_items).SaveViewState();
		}

		protected override void LoadAdditionalViewState(object savedState)
		{
			// Reading Items here creates the collection if needed before the saved state is loaded
			// into it.
			if (savedState != null)
				((IStateManager)Items).LoadViewState(savedState);
		}

		protected override void TrackViewState()
		{
			// Reading Items here creates the collection if needed, so the top-level items always
			// track view state together with the control.
			base.TrackViewState();
			((IStateManager)Items).TrackViewState();
		}
	}
}
