// A band of the grid (one level of the row hierarchy): its columns, styles and settings, and the bands collection.
namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class UltraGridBand : GridStateObject, IParticipateInAppStyling
	{
		/// <summary>
		/// The owning collection, set by BandsCollection Add and Insert and cleared on removal.
		/// Layout, Grid and Index are all derived from it.
		/// </summary>
		internal BandsCollection bands;
		private ColumnsCollection columns;
		private SortedColsCollection sortedColumns;
		private AddNewRow addNewRow;
		private FilterOptions filterOptions;
		private GridItemStyle rowStyle, headerStyle, footerStyle, rowAlternateStyle, selectedRowStyle, rowStyleMerged;
		internal long CurrentRowNumber;

		public UltraGridBand() { }

		/// <summary>
		/// Passing true starts view-state tracking at once, so every later setting is saved.
		/// </summary>
		public UltraGridBand(bool trackViewState) { if (trackViewState) TrackViewState(); }

		[Browsable(false)]
		public UltraGridLayout Layout { get { return bands == null ? null : bands.Lo; } }

		[Browsable(false)]
		public UltraWebGrid Grid { get { return Layout == null ? null : Layout.Grid; } }

		[Browsable(false)]
		public int Index { get { return bands == null ? -1 : bands.IndexOf(this); } }

		[DefaultValue("")]
		public string Key { get { return Get("Key", string.Empty); } set { ViewState["Key"] = value; } }

		[DefaultValue("")]
		public string BaseTableName { get { return Get("BaseTableName", string.Empty); } set { ViewState["BaseTableName"] = value; } }

		[DefaultValue("")]
		public string DataKeyField { get { return Get("DataKeyField", string.Empty); } set { ViewState["DataKeyField"] = value; } }

		/// <summary>Row filter (a DataView RowFilter expression) the band's data source is read with.</summary>
		[DefaultValue("")]
		public string SelectWhere { get { return Get("SelectWhere", string.Empty); } set { ViewState["SelectWhere"] = value; } }

		/// <summary>Sort expression the band's data source is read with.</summary>
		[DefaultValue("")]
		public string SelectSort { get { return Get("SelectSort", string.Empty); } set { ViewState["SelectSort"] = value; } }

		[DefaultValue(AllowUpdate.NotSet)]
		public AllowUpdate AllowUpdate { get { return Get("AllowUpdate", AllowUpdate.NotSet); } set { ViewState["AllowUpdate"] = value; } }

		[DefaultValue(BorderCollapse.NotSet)]
		public BorderCollapse BorderCollapse { get { return Get("BorderCollapse", BorderCollapse.NotSet); } set { ViewState["BorderCollapse"] = value; } }

		[DefaultValue(false)]
		public bool Hidden { get { return Get("Hidden", false); } set { ViewState["Hidden"] = value; } }

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ColumnsCollection Columns
		{
			get
			{
				// The collection is created on first access and starts tracking when the band
				// already tracks, so columns added later are saved.
				if (columns == null)
				{
					columns = new ColumnsCollection(this);
					if (IsTrackingViewState) ((IStateManager)columns).TrackViewState();
				}
				return columns;
			}
		}

		[Browsable(false)]
		public SortedColsCollection SortedColumns { get { return sortedColumns ?? (sortedColumns = new SortedColsCollection(this)); } }

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AddNewRow AddNewRow
		{
			get
			{
				if (addNewRow == null)
				{
					addNewRow = new AddNewRow();
					addNewRow.Band = this;
				}
				return addNewRow;
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FilterOptions FilterOptions
		{
			get
			{
				if (filterOptions == null)
				{
					filterOptions = new FilterOptions();
					filterOptions.Band = this;
				}
				return filterOptions;
			}
		}

		/// <summary>
		/// Creates the style on first access, bound to the current grid, then registers it with its
		/// role and priority. Later calls return the same instance.
		/// </summary>
		private GridItemStyle MakeStyle(ref GridItemStyle field, GridStyleRole role, int priority)
		{
			if (field == null)
			{
				field = new GridItemStyle(IsTrackingViewState, Grid);
				((IParticipateInAppStyling)this).PreRegisterStyle(field, null, role, priority);
			}
			return field;
		}

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridItemStyle RowStyle { get { return MakeStyle(ref rowStyle, GridStyleRole.Item, UltraGridLayout.PRI_ItemOverride); } }
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridItemStyle HeaderStyle { get { return MakeStyle(ref headerStyle, GridStyleRole.Header, UltraGridLayout.PRI_HeaderOverride); } }
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridItemStyle FooterStyle { get { return MakeStyle(ref footerStyle, GridStyleRole.Footer, UltraGridLayout.PRI_FooterOverride); } }
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridItemStyle RowAlternateStyle { get { return MakeStyle(ref rowAlternateStyle, GridStyleRole.Alt, UltraGridLayout.PRI_AltItemOverride); } }
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridItemStyle SelectedRowStyle { get { return MakeStyle(ref selectedRowStyle, GridStyleRole.Sel, UltraGridLayout.PRI_SelectionOverride); } }

		[Browsable(false)] public bool HasRowStyle { get { return rowStyle != null; } }
		[Browsable(false)] public bool HasHeaderStyle { get { return headerStyle != null; } }
		[Browsable(false)] public bool HasFooterStyle { get { return footerStyle != null; } }
		[Browsable(false)] public bool HasRowAlternateStyle { get { return rowAlternateStyle != null; } }
		[Browsable(false)] public bool HasSelectedRowStyle { get { return selectedRowStyle != null; } }

		/// <summary>The band's row style merged over the layout's row style.</summary>
		internal GridItemStyle RowStyleMerged
		{
			get
			{
				if (rowStyleMerged == null)
				{
					rowStyleMerged = new GridItemStyle(Grid);
					if (rowStyle != null) rowStyleMerged.CopyFrom(rowStyle);
					if (Layout != null) rowStyleMerged.MergeWith(Layout.RowStyleMerged);
				}
				return rowStyleMerged;
			}
			set { rowStyleMerged = value; }
		}

		[Browsable(false)]
		public IParticipateInAppStyling AppStylingParticipant { get { return this; } }

		/// <summary>
		/// Drops all styles, the add-new row and filter options; the columns are kept. Each is
		/// recreated on next access.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			rowStyle = headerStyle = footerStyle = rowAlternateStyle = selectedRowStyle = rowStyleMerged = null;
			addNewRow = null;
			filterOptions = null;
		}

		public override void TrackViewState()
		{
			base.TrackViewState();
			if (columns != null) ((IStateManager)columns).TrackViewState();
		}

		/// <summary>
		/// Saved as the pair [band state, column state]. Null when both are null, so an untouched
		/// band saves nothing.
		/// </summary>
		public override object SaveViewState()
		{
			object a = base.SaveViewState();
			object b = columns == null ? null : ((IStateManager)columns).SaveViewState();
			return a == null && b == null ? null : new object[] { a, b };
		}

		/// <summary>
		/// Anything other than the array from SaveViewState is ignored. Columns are created on
		/// demand when column state exists.
		/// </summary>
		public override void LoadViewState(object state)
		{
			object[] s = state as object[];
			if (s == null) return;
			base.LoadViewState(s[0]);
			if (s[1] != null) ((IStateManager)Columns).LoadViewState(s[1]);
		}

		/// <summary>
		/// Disposes the child objects and detaches the band from its collection. After this, Layout
		/// and Grid return null.
		/// </summary>
		public override void Dispose()
		{
			if (addNewRow != null) addNewRow.Dispose();
			if (filterOptions != null) filterOptions.Dispose();
			bands = null;
		}

		#region IParticipateInAppStyling

		/// <summary>
		/// An attached band passes registration on to the layout. A detached one only records role,
		/// priority and key on the style itself.
		/// </summary>
		void IParticipateInAppStyling.PreRegisterStyle(GridItemStyle style, GridItemStyle oldStyle, GridStyleRole role, int priority, string key)
		{
			if (Layout != null)
				Layout.AppStylingParticipant.PreRegisterStyle(style, oldStyle, role, priority, key);
			else if (style != null)
			{
				style.Role = role;
				style.Priority = priority;
				style.Key = key;
			}
		}

		void IParticipateInAppStyling.PreRegisterStyle(GridItemStyle style, GridItemStyle oldStyle, GridStyleRole role, int priority)
		{
			((IParticipateInAppStyling)this).PreRegisterStyle(style, oldStyle, role, priority, null);
		}

		/// <summary>
		/// Keeps the style's current role and registers it at the default priority.
		/// </summary>
		void IParticipateInAppStyling.PreRegisterStyle(GridItemStyle style, GridItemStyle oldStyle)
		{
			if (style != null)
				((IParticipateInAppStyling)this).PreRegisterStyle(style, oldStyle, style.Role, UltraGridLayout.PRI_Default);
		}

		/// <summary>
		/// Without a web agent nothing is registered. Otherwise the band's non-empty styles are
		/// registered, then each column registers its own.
		/// </summary>
		void IParticipateInAppStyling.InitializeStyles()
		{
			GridWebAgent agent = ((IParticipateInAppStyling)this).WebAgent;
			if (agent == null) return;
			foreach (GridItemStyle s in new GridItemStyle[] { rowStyle, headerStyle, footerStyle, rowAlternateStyle, selectedRowStyle })
				if (s != null && !s.IsEmpty())
					agent.RegisterStyle(s);
			foreach (UltraGridColumn c in Columns)
				c.RegisterStyles(agent);
		}

		string IParticipateInAppStyling.GetObjectRoleClassName(GridStyleRole role)
		{
			return ((IParticipateInAppStyling)this).GetObjectRoleClassName(role, true);
		}

		/// <summary>
		/// The layout's class names for the role come first, then the band's own style class,
		/// joined by a space and trimmed. For example, "a" and "b" give "a b", and neither gives
		/// "". Roles outside the switch return only the layout's names.
		/// </summary>
		string IParticipateInAppStyling.GetObjectRoleClassName(GridStyleRole role, bool withParents)
		{
			GridWebAgent agent = ((IParticipateInAppStyling)this).WebAgent;
			GridItemStyle own = null;
			switch (role)
			{
				case GridStyleRole.Item: own = rowStyle; break;
				case GridStyleRole.Header: own = headerStyle; break;
				case GridStyleRole.Footer: own = footerStyle; break;
				case GridStyleRole.Alt: own = rowAlternateStyle; break;
				case GridStyleRole.Sel: own = selectedRowStyle; break;
			}
			string parent = withParents && Layout != null ? Layout.AppStylingParticipant.GetObjectRoleClassName(role, true) : string.Empty;
			string mine = own != null && agent != null ? agent.GetClassName(own, false) : string.Empty;
			return (parent + " " + mine).Trim();
		}

		GridWebAgent IParticipateInAppStyling.WebAgent { get { return Grid == null ? null : Grid.WebAgent; } }

		#endregion
	}

	/// <summary>The bands of a grid.</summary>
	public class BandsCollection : IStateManager, IEnumerable, IDisposable, IXPathDataNavigable
	{
		private readonly ArrayList list = new ArrayList();
		private bool tracking;
		internal UltraGridLayout lo;

		[Browsable(false)]
		public UltraGridLayout Lo { get { return lo; } set { lo = value; } }

		public int Count { get { return list.Count; } }

		/// <summary>
		/// An out-of-range index returns null instead of throwing.
		/// </summary>
		public UltraGridBand this[int index] { get { return index >= 0 && index < list.Count ? (UltraGridBand)list[index] : null; } }

		/// <summary>
		/// Returns the first band whose key matches, ignoring case.
		/// </summary>
		public UltraGridBand this[string key]
		{
			get
			{
				foreach (UltraGridBand b in list)
					if (string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase)) return b;
				return null;
			}
		}

		public UltraGridBand FromKey(string key) { return this[key]; }

		/// <summary>
		/// Attaches the band, and starts its tracking when the collection already tracks. Otherwise
		/// its later changes would not be saved.
		/// </summary>
		public int Add(UltraGridBand band)
		{
			band.bands = this;
			if (tracking) band.TrackViewState();
			return list.Add(band);
		}

		/// <summary>
		/// Unlike Add, Insert does not start tracking on the new band.
		/// </summary>
		public void Insert(int index, UltraGridBand band) { band.bands = this; list.Insert(index, band); }
		public void Remove(UltraGridBand band) { list.Remove(band); band.bands = null; }
		public void RemoveAt(int index) { UltraGridBand b = (UltraGridBand)list[index]; list.RemoveAt(index); b.bands = null; }
		/// <summary>
		/// Every band is detached before the list is emptied, so none keeps pointing at this
		/// collection.
		/// </summary>
		public void Clear() { foreach (UltraGridBand b in list) b.bands = null; list.Clear(); }
		public int IndexOf(UltraGridBand band) { return list.IndexOf(band); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }

		/// <summary>
		/// Disposes every band and drops the layout reference.
		/// </summary>
		public void Dispose()
		{
			foreach (UltraGridBand b in list) b.Dispose();
			list.Clear();
			lo = null;
		}

		bool IStateManager.IsTrackingViewState { get { return tracking; } }
		void IStateManager.TrackViewState() { tracking = true; foreach (UltraGridBand b in list) b.TrackViewState(); }

		/// <summary>
		/// One slot per band, in list order, so LoadViewState can match bands by position. Null
		/// when no band has state.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			object[] s = new object[list.Count];
			bool any = false;
			for (int i = 0; i < list.Count; i++) { s[i] = ((UltraGridBand)list[i]).SaveViewState(); any |= s[i] != null; }
			return any ? s : null;
		}

		/// <summary>
		/// Missing bands are created through Add so each slot has a band. Bands beyond the saved
		/// count are left unchanged.
		/// </summary>
		void IStateManager.LoadViewState(object state)
		{
			object[] s = state as object[];
			if (s == null) return;
			for (int i = 0; i < s.Length; i++)
			{
				if (i >= list.Count) Add(new UltraGridBand());
				((UltraGridBand)list[i]).LoadViewState(s[i]);
			}
		}

		#region IXPathDataNavigable
		/// <summary>
		/// In the XPath view the collection is an element named Bands with a single attribute,
		/// count, and no children.
		/// </summary>
		string IXPathDataNavigable.GetAttribute(string name) { return name == "count" ? Count.ToString() : null; }
		int IXPathDataNavigable.GetAttributeIndex(string name) { return name == "count" ? 0 : -1; }
		string IXPathDataNavigable.GetAttribute(int index) { return index == 0 ? Count.ToString() : null; }
		string IXPathDataNavigable.GetAttributeName(int index) { return index == 0 ? "count" : null; }
		bool IXPathDataNavigable.HasAttributes { get { return true; } }
		string IXPathDataNavigable.LocalName { get { return "Bands"; } }
		string IXPathDataNavigable.Value { get { return null; } }
		System.Xml.XPath.XPathNodeType IXPathDataNavigable.GetType() { return System.Xml.XPath.XPathNodeType.Element; }
		bool IXPathDataNavigable.HasChildren { get { return false; } }
		IXPathDataNavigable IXPathDataNavigable.GetFirstSibling() { return lo; }
		/// <summary>
		/// The next sibling is the layout's row collection, and only when it has rows. The previous
		/// and first siblings are the layout.
		/// </summary>
		IXPathDataNavigable IXPathDataNavigable.GetNextSibling() { return lo != null && lo.Rows.Count > 0 ? lo.Rows : null; }
		IXPathDataNavigable IXPathDataNavigable.GetPreviousSibling() { return lo; }
		IXPathDataNavigable IXPathDataNavigable.GetParent() { return lo == null ? null : ((IXPathDataNavigable)lo).GetParent(); }
		IXPathDataNavigable IXPathDataNavigable.GetFirstChild() { return null; }
		#endregion
	}
}
