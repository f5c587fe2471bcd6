// The UltraWebGrid control: binds bands/columns/rows from its data source (DataSource or DataSourceID),
// raises InitializeLayout/InitializeRow/InitializeFooter/DataBound, keeps its rows in view state and renders
// them as a plain html table; paging and row selection post back through ASP.NET's own post-back.
namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Data;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Infragistics.WebUI.Shared;

	/// <summary>
	/// The grid owns one UltraGridLayout that holds the bands, top-level rows and selection; Bands,
	/// Rows and Columns all delegate to it.
	/// </summary>
	[LicenseProvider(typeof(UltraLicenseProvider))]
	[UltraLicense("UltraWebGrid")]
	[ToolboxData("<{0}:UltraWebGrid runat=server></{0}:UltraWebGrid>")]
	[DefaultEvent("InitializeLayout"), DefaultProperty("DisplayLayout")]
	public class UltraWebGrid : BaseDataList, INamingContainer, IPostBackEventHandler, IUltraLicensedComponent
	{
		private UltraGridLayout displayLayout;
		private UltraLicense license;
		private GridWebAgent webAgent;
		private ClientInfo client;
		/// <summary>
		/// Plain fields such as browser and imageDirectory are not in view state and reset on each
		/// request; the properties backed by ViewState survive post-backs.
		/// </summary>
		private BrowserLevel browser = BrowserLevel.Default;
		private bool isRendertime;
		private string boundDataSourceID;
		internal string imageDirectory = string.Empty;
		internal int rowToStart;
		internal int indexToStart;
		internal int serverRowsLength;

		public UltraWebGrid()
		{
			this.displayLayout = new UltraGridLayout();
			this.displayLayout.Grid = this;
			// LicenseManager.Validate throws a LicenseException when no valid license is granted.
			// The cast yields null if the granted license is not an UltraLicense.
			this.license = LicenseManager.Validate(typeof(UltraWebGrid), this) as UltraLicense;
		}

		public UltraWebGrid(string id) : this()
		{
			this.ID = id;
		}

		UltraLicense IUltraLicensedComponent.License { get { return this.license; } }

		#region Properties

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
		public UltraGridLayout DisplayLayout
		{
			get { return this.displayLayout; }
		}

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BandsCollection Bands
		{
			get { return this.displayLayout.Bands; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RowsCollection Rows
		{
			get { return this.displayLayout.Rows; }
		}

		/// <summary>The columns of the first band (the band is made when there is none).</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColumnsCollection Columns
		{
			get
			{
				// Even a read of Columns adds a band when there is none, so this getter can change
				// Bands.
				if (this.Bands.Count == 0)
					this.Bands.Add(new UltraGridBand());
				return this.Bands[0].Columns;
			}
		}

		[Browsable(false)]
		public GridWebAgent WebAgent
		{
			get { return this.webAgent ?? (this.webAgent = new GridWebAgent(this)); }
		}

		[Browsable(false)]
		public ClientInfo Client
		{
			get { return this.client ?? (this.client = new ClientInfo(this.Context)); }
		}

		[DefaultValue(BrowserLevel.Default)]
		public BrowserLevel Browser
		{
			get { return this.browser; }
			set { this.browser = value; }
		}

		[DefaultValue(RenderDtdType.NotSet)]
		public RenderDtdType DocumentType
		{
			// An unset entry reads as NotSet; only a set value is stored in ViewState.
			get { object o = ViewState["DocumentType"]; return o == null ? RenderDtdType.NotSet : (RenderDtdType)o; }
			set { ViewState["DocumentType"] = value; }
		}

		[Browsable(false)]
		public bool DropDownCombo { get; set; }

		[DefaultValue(null)]
		public string JavaScriptFileNameCommon
		{
			get { return (string)ViewState["JavaScriptFileNameCommon"]; }
			set { ViewState["JavaScriptFileNameCommon"] = value; }
		}

		[DefaultValue("")]
		public string ImageDirectory
		{
			// Routes to ImageUrls.ImageDirectory once the layout has an ImageUrls object, and to
			// the local field otherwise.
			get { return this.displayLayout.HasImageUrls ? this.displayLayout.ImageUrls.ImageDirectory : this.imageDirectory; }
			set
			{
				if (this.displayLayout.HasImageUrls)
					this.displayLayout.ImageUrls.ImageDirectory = value;
				else
					this.imageDirectory = value ?? string.Empty;
			}
		}

		[DefaultValue(DefaultableBoolean.NotSet)]
		public DefaultableBoolean EnableAppStyling
		{
			get { object o = ViewState["EnableAppStyling"]; return o == null ? DefaultableBoolean.NotSet : (DefaultableBoolean)o; }
			set { ViewState["EnableAppStyling"] = value; }
		}

		[Browsable(false)]
		public bool EnableAppStylingResolved
		{
			get { return this.WebAgent.EnableAppStylingResolved; }
		}

		[DefaultValue("")]
		public string StyleSetName
		{
			get { object o = ViewState["StyleSetName"]; return o == null ? string.Empty : (string)o; }
			set { ViewState["StyleSetName"] = value; }
		}

		[DefaultValue("")]
		public string StyleSetPath
		{
			get { object o = ViewState["StyleSetPath"]; return o == null ? string.Empty : (string)o; }
			set { ViewState["StyleSetPath"] = value; }
		}

		/// <summary>The id of the data source control the grid was bound through (kept when DataSourceID is cleared).</summary>
		[Browsable(false)]
		public string BoundDataSourceID
		{
			// Falls back to the current DataSourceID when no id was recorded.
			get { return this.boundDataSourceID ?? this.DataSourceID; }
			set { this.boundDataSourceID = value; }
		}

		[Browsable(false)]
		public string DesignDataSourceID
		{
			get { object o = ViewState["DesignDataSourceID"]; return o == null ? string.Empty : (string)o; }
			set { ViewState["DesignDataSourceID"] = value; }
		}

		[Browsable(false)]
		public bool IsDesign
		{
			// True when either the control's own DesignMode or its site reports design mode.
			get { return this.DesignMode || (this.Site != null && this.Site.DesignMode); }
		}

		[Browsable(false)]
		public bool IsRendertime
		{
			get { return this.isRendertime; }
		}

		/// <summary>True for an out-of-band (xml http) request of this grid; the grid posts back normally, so never.</summary>
		[Browsable(false)]
		public bool IsXmlHttpRequest
		{
			get { return false; }
		}

		public bool IsWebCrawler()
		{
			// Needs an HTTP context; outside a request it returns false without creating
			// ClientInfo.
			return this.Context != null && this.Client.IsWebCrawler;
		}

		internal static bool IsNullOrEmpty(string s)
		{
			return string.IsNullOrEmpty(s);
		}

		#endregion

		#region Events

		/// <summary>
		/// Keys into the control's Events list; each handler list is found by the identity of these
		/// objects.
		/// </summary>
		private static readonly object EventInitializeLayout = new object();
		private static readonly object EventInitializeRow = new object();
		private static readonly object EventInitializeFooter = new object();
		private static readonly object EventInitializeDataSource = new object();
		private static readonly object EventPageIndexChanged = new object();
		private static readonly object EventXmlHTTPRequest = new object();
		private static readonly object EventDataBound = new object();

		public event InitializeLayoutEventHandler InitializeLayout { add { Events.AddHandler(EventInitializeLayout, value); } remove { Events.RemoveHandler(EventInitializeLayout, value); } }
		public event InitializeRowEventHandler InitializeRow { add { Events.AddHandler(EventInitializeRow, value); } remove { Events.RemoveHandler(EventInitializeRow, value); } }
		public event InitializeFooterEventHandler InitializeFooter { add { Events.AddHandler(EventInitializeFooter, value); } remove { Events.RemoveHandler(EventInitializeFooter, value); } }
		public event InitializeDataSourceEventHandler InitializeDataSource { add { Events.AddHandler(EventInitializeDataSource, value); } remove { Events.RemoveHandler(EventInitializeDataSource, value); } }
		public event PageIndexChangedEventHandler PageIndexChanged { add { Events.AddHandler(EventPageIndexChanged, value); } remove { Events.RemoveHandler(EventPageIndexChanged, value); } }
		public event XmlHTTPRequestEventHandler XmlHTTPRequest { add { Events.AddHandler(EventXmlHTTPRequest, value); } remove { Events.RemoveHandler(EventXmlHTTPRequest, value); } }
		public event EventHandler DataBound { add { Events.AddHandler(EventDataBound, value); } remove { Events.RemoveHandler(EventDataBound, value); } }

		/// <summary>Raises InitializeDataSource; returns true when a handler cancelled the binding.</summary>
		public bool OnInitializeDataSource()
		{
			// No handler means false, so binding goes ahead. All handlers share one args object,
			// so the Cancel value left by the last handler decides.
			InitializeDataSourceEventHandler h = (InitializeDataSourceEventHandler)Events[EventInitializeDataSource];
			if (h == null)
				return false;
			UltraGridEventArgs e = new UltraGridEventArgs();
			h(this, e);
			return e.Cancel;
		}

		protected virtual void OnInitializeLayout(LayoutEventArgs e)
		{
			InitializeLayoutEventHandler h = (InitializeLayoutEventHandler)Events[EventInitializeLayout];
			if (h != null) h(this, e);
		}

		protected internal virtual void OnInitializeRow(RowEventArgs e)
		{
			InitializeRowEventHandler h = (InitializeRowEventHandler)Events[EventInitializeRow];
			if (h != null) h(this, e);
		}

		protected virtual void OnInitializeFooter(FooterEventArgs e)
		{
			InitializeFooterEventHandler h = (InitializeFooterEventHandler)Events[EventInitializeFooter];
			if (h != null) h(this, e);
		}

		protected virtual void OnPageIndexChanged(PageEventArgs e)
		{
			PageIndexChangedEventHandler h = (PageIndexChangedEventHandler)Events[EventPageIndexChanged];
			if (h != null) h(this, e);
		}

		protected virtual void OnDataBound(EventArgs e)
		{
			EventHandler h = (EventHandler)Events[EventDataBound];
			if (h != null) h(this, e);
		}

		/// <summary>Tells a designer host that the grid changed.</summary>
		internal void RaiseComponentChanged()
		{
			// Without a site or a change service this does nothing.
			System.ComponentModel.Design.IComponentChangeService svc = this.Site == null ? null :
				(System.ComponentModel.Design.IComponentChangeService)this.Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
			if (svc != null)
				svc.OnComponentChanged(this, null, null, null);
		}

		#endregion

		#region Data binding

		protected override void CreateChildControls()
		{
			// The grid renders its rows itself; it has no child control hierarchy.
		}

		/// <summary>
		/// Only a bind request (useDataSource true) builds rows; otherwise nothing is built here
		/// and the rows come from view state through LoadRows.
		/// </summary>
		protected override void CreateControlHierarchy(bool useDataSource)
		{
			if (useDataSource)
				this.BindRows(this.ResolveData());
		}

		protected override void PrepareControlHierarchy()
		{
		}

		private IEnumerable ResolveData()
		{
			// With DataSourceID set, the data comes from the data source control through GetData.
			if (this.IsBoundUsingDataSourceID)
				return this.GetData();
			object source = this.DataSource;
			if (source == null)
				return null;
			if (source is IListSource)
			{
				IList list = ((IListSource)source).GetList();
				// A source holding lists, such as a DataSet, is resolved through its item
				// properties: DataMember selects a property by name (case-insensitive), or the
				// first property is used when DataMember is empty. The value is read from the
				// list's first item. Any missing piece returns null.
				if (((IListSource)source).ContainsListCollection)
				{
					ITypedList typed = list as ITypedList;
					PropertyDescriptorCollection props = typed == null ? null : typed.GetItemProperties(new PropertyDescriptor[0]);
					if (props == null || props.Count == 0)
						return null;
					PropertyDescriptor pd = string.IsNullOrEmpty(this.DataMember) ? props[0] : props.Find(this.DataMember, true);
					if (pd == null || list.Count == 0)
						return null;
					return pd.GetValue(list[0]) as IEnumerable;
				}
				return list;
			}
			// Any other source must itself be IEnumerable; otherwise null, and no rows are bound.
			return source as IEnumerable;
		}

		/// <summary>Builds the first band's columns (when it has none) and its rows from the data.</summary>
		internal void BindRows(IEnumerable data)
		{
			// Only band 0 is bound; child bands are not populated.
			if (this.Bands.Count == 0)
				this.Bands.Add(new UltraGridBand());
			UltraGridBand band = this.Bands[0];
			// Rows and row selection are cleared first, so a rebind replaces rather than appends.
			this.Rows.Clear();
			this.DisplayLayout.SelectedRows.Clear();

			DataView view = data as DataView;
			// SelectWhere and SelectSort filter and order a DataView by building a new view over
			// the same table with current rows only.
			if (view != null && (band.SelectWhere.Length > 0 || band.SelectSort.Length > 0))
				data = new DataView(view.Table, band.SelectWhere, band.SelectSort, DataViewRowState.CurrentRows);

			if (data != null)
			{
				PropertyDescriptorCollection props = null;
				// Field descriptors come from ITypedList when available, or else from the first
				// item. Items are copied into a list so the data is enumerated once. With no items
				// and no ITypedList, props stays null and no columns are generated.
				if (data is ITypedList)
					props = ((ITypedList)data).GetItemProperties(new PropertyDescriptor[0]);
				if (data is DataView && string.IsNullOrEmpty(band.BaseTableName))
					band.BaseTableName = ((DataView)data).Table.TableName;

				ArrayList items = new ArrayList();
				foreach (object item in data)
				{
					if (props == null)
						props = TypeDescriptor.GetProperties(item);
					items.Add(item);
				}

				bool boundOnly = true;
				foreach (UltraGridColumn c in band.Columns)
					if (!c.IsBound) { boundOnly = false; break; }
				// Columns are generated when the band has none, or when its only column is bound
				// and has no base column name. Such a single column is replaced by one column per
				// field, e.g. three fields give three columns keyed and captioned by field name.
				if (props != null && (band.Columns.Count == 0 || (boundOnly && band.Columns.Count == 1 && string.IsNullOrEmpty(band.Columns[0].BaseColumnName))))
				{
					band.Columns.Clear();
					foreach (PropertyDescriptor pd in props)
					{
						UltraGridColumn col = new UltraGridColumn(pd.Name, pd.Name);
						col.BaseColumnName = pd.Name;
						// Stores the type's full name, which ResolvedType later turns back into a
						// Type.
						col.DataType = pd.PropertyType.FullName;
						col.IsBound = true;
						band.Columns.Add(col);
					}
				}

				// Raised after the columns are known but before any row exists, so handlers can
				// change the columns that the row loop below uses.
				this.OnInitializeLayout(new LayoutEventArgs(this.DisplayLayout));

				foreach (object item in items)
				{
					UltraGridRow row = new UltraGridRow();
					row.DataItem = item;
					this.Rows.Add(row);
					foreach (UltraGridColumn col in band.Columns)
					{
						UltraGridCell cell = new UltraGridCell();
						// One cell is added per band column in column order, so cell index equals
						// column index, which UltraGridCell.Column relies on.
						row.Cells.Add(cell);
						// The field is the base column name, or the key when that is empty, found
						// case-insensitively. A column with no matching field keeps a null value,
						// and DBNull is stored as null.
						string field = string.IsNullOrEmpty(col.BaseColumnName) ? col.Key : col.BaseColumnName;
						PropertyDescriptor pd = props == null || string.IsNullOrEmpty(field) ? null : props.Find(field, true);
						if (pd != null)
						{
							object v = pd.GetValue(item);
							cell.Value = v is DBNull ? null : v;
						}
					}
					if (!string.IsNullOrEmpty(band.DataKeyField) && props != null)
					{
						PropertyDescriptor kp = props.Find(band.DataKeyField, true);
						if (kp != null)
							row.DataKey = kp.GetValue(item);
					}
					// Raised once each row has all its cells and its data key.
					this.OnInitializeRow(new RowEventArgs(row));
				}
			}
			else
				this.OnInitializeLayout(new LayoutEventArgs(this.DisplayLayout));

			// Footer and DataBound events are raised on every bind, after all rows.
			this.OnInitializeFooter(new FooterEventArgs(band));
			this.OnDataBound(EventArgs.Empty);
		}

		#endregion

		#region View state

		protected override void TrackViewState()
		{
			base.TrackViewState();
			this.displayLayout.TrackViewState();
		}

		protected override object SaveViewState()
		{
			// Three slots: base state, layout state, rows. LoadViewState reads these same
			// positions.
			return new object[] { base.SaveViewState(), this.displayLayout.SaveViewState(), this.SaveRows() };
		}

		protected override void LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			// A saved value that is not an array goes to the base class only.
			if (state == null)
			{
				base.LoadViewState(savedState);
				return;
			}
			base.LoadViewState(state[0]);
			this.displayLayout.LoadViewState(state[1]);
			this.LoadRows(state[2] as object[]);
		}

		/// <summary>Saves the first band's columns and the rows' cell values (and selection) for the next request.</summary>
		private object SaveRows()
		{
			// Saves only band 0 and its top-level rows. Each column is an eight-element array;
			// unlike ColumnsCollection's saved state it has no NullText.
			if (this.Bands.Count == 0)
				return null;
			UltraGridBand band = this.Bands[0];
			object[] cols = new object[band.Columns.Count];
			for (int i = 0; i < cols.Length; i++)
			{
				UltraGridColumn c = band.Columns[i];
				cols[i] = new object[] { c.Key, c.BaseColumnName, c.Header.Caption, c.Hidden, c.DataType, c.Format, c.IsBound, c.Width };
			}
			ArrayList rows = new ArrayList();
			foreach (UltraGridRow r in this.Rows)
			{
				object[] vals = new object[r.Cells.Count];
				for (int i = 0; i < vals.Length; i++)
				{
					object v = r.Cells[i].Value;
					// Null, strings, primitives, DateTime, decimal and Guid are kept as they are;
					// anything else is saved as its ToString, so e.g. a TimeSpan comes back as a
					// string after a post-back.
					vals[i] = v == null || v is string || v.GetType().IsPrimitive || v is DateTime || v is decimal || v is Guid ? v : v.ToString();
				}
				// Each row is saved as [values, selected, data key]. The key is kept only when it
				// is a string or primitive; otherwise its string form is saved, so a Guid key
				// returns as a string.
				rows.Add(new object[] { vals, r.Selected, r.DataKey is string || (r.DataKey != null && r.DataKey.GetType().IsPrimitive) ? r.DataKey : (r.DataKey == null ? null : r.DataKey.ToString()) });
			}
			// Order read by LoadRows: table name, band key, columns, rows.
			return new object[] { band.BaseTableName, band.Key, cols, rows.ToArray() };
		}

		private void LoadRows(object[] state)
		{
			if (state == null)
				return;
			if (this.Bands.Count == 0)
				this.Bands.Add(new UltraGridBand());
			UltraGridBand band = this.Bands[0];
			band.BaseTableName = (string)state[0];
			band.Key = (string)state[1];
			object[] cols = (object[])state[2];
			// Columns are reused by position when the count matches and rebuilt otherwise; either
			// way each one is then overwritten from the saved entry.
			if (band.Columns.Count != cols.Length)
			{
				band.Columns.Clear();
				foreach (object[] c in cols)
					band.Columns.Add(new UltraGridColumn());
			}
			for (int i = 0; i < cols.Length; i++)
			{
				object[] c = (object[])cols[i];
				UltraGridColumn col = band.Columns[i];
				col.Key = (string)c[0];
				col.BaseColumnName = (string)c[1];
				col.Header.Caption = (string)c[2];
				col.Hidden = (bool)c[3];
				col.DataType = (string)c[4];
				col.Format = (string)c[5];
				col.IsBound = (bool)c[6];
				col.Width = (Unit)c[7];
			}
			// Rows are rebuilt from saved values only, so DataItem is null after a post-back.
			this.Rows.Clear();
			this.DisplayLayout.SelectedRows.Clear();
			foreach (object[] r in (object[])state[3])
			{
				UltraGridRow row = new UltraGridRow();
				this.Rows.Add(row);
				foreach (object v in (object[])r[0])
				{
					UltraGridCell cell = new UltraGridCell();
					row.Cells.Add(cell);
					cell.Value = v;
				}
				row.DataKey = r[2];
				// Selection is restored by adding the row back to the layout's SelectedRows.
				if ((bool)r[1])
					this.DisplayLayout.SelectedRows.Add(row);
			}
		}

		#endregion

		#region Post back

		/// <summary>Handles the grid's own post-backs: "Page:n" (page change) and "Row:n" (row selection).</summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			// Expects "command:number". A missing colon or a non-numeric part, e.g. "Page:x", is
			// ignored.
			if (string.IsNullOrEmpty(eventArgument))
				return;
			int sep = eventArgument.IndexOf(':');
			if (sep < 0)
				return;
			string cmd = eventArgument.Substring(0, sep);
			int n;
			if (!int.TryParse(eventArgument.Substring(sep + 1), out n))
				return;
			if (cmd == "Page")
			{
				Pager pager = this.DisplayLayout.Pager;
				int old = pager.CurrentPageIndex;
				// Page numbers run from 1 to PageCount, and choosing the current page raises
				// nothing. For example, "Page:3" on page 1 of 5 sets page 3 and raises
				// PageIndexChanged with (3, 1).
				if (n < 1 || n > pager.PageCount || n == old)
					return;
				pager.CurrentPageIndex = n;
				this.OnPageIndexChanged(new PageEventArgs(n, old));
			}
			else if (cmd == "Row" && n >= 0 && n < this.Rows.Count)
			{
				this.DisplayLayout.SelectedRows.Clear();
				this.DisplayLayout.SelectedRows.Add(this.Rows[n]);
				this.DisplayLayout.ActiveRow = this.Rows[n];
			}
		}

		#endregion

		#region Rendering

		private RenderDHTMLGrid renderer;

		internal GridRendererBase getRenderer(bool create)
		{
			// A true create always makes a new renderer, and Render passes true, so each render
			// starts fresh.
			if (this.renderer == null || create)
				this.renderer = new RenderDHTMLGrid(this);
			return this.renderer;
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// IsRendertime is true only inside Render; the finally resets it even when rendering
			// throws.
			this.isRendertime = true;
			try
			{
				// The agent is cleared before the styles are set up, so only this render's
				// registrations remain.
				this.WebAgent.Clear();
				((IParticipateInAppStyling)this.DisplayLayout).InitializeStyles();
				((RenderDHTMLGrid)this.getRenderer(true)).Render(writer);
			}
			finally
			{
				this.isRendertime = false;
			}
		}

		#endregion

		/// <summary>Walks the grid's rows through an exporter: each row, then its child rows, as the exporter's parameters allow.</summary>
		public void Export(IUltraGridExporter exporter)
		{
			if (exporter == null)
				throw new ArgumentNullException("exporter");
			exporter.BeginExport(this.DisplayLayout, this.Rows);
			// EndExport receives true when any row asked to terminate.
			bool cancelled = !this.ExportRows(exporter, this.Rows);
			exporter.EndExport(cancelled);
		}

		private bool ExportRows(IUltraGridExporter exporter, RowsCollection rows)
		{
			// The walk is depth-first: each row, then its child rows, then the next sibling.
			// Hidden rows are skipped together with their descendants. Terminate ends the whole
			// walk, even from a nested level, because false is passed up. SkipSiblings ends only
			// the current level, after that row's children. New parameters are made for each row,
			// so flags never carry over.
			foreach (UltraGridRow row in rows)
			{
				if (row.Hidden)
					continue;
				ProcessRowParams p = new ProcessRowParams();
				exporter.ProcessRow(row, p);
				if (p.TerminateExport)
					return false;
				if (!p.SkipDescendants && row.HasChildRows && !this.ExportRows(exporter, row.Rows))
					return false;
				if (p.SkipSiblings)
					break;
			}
			return true;
		}
	}

	/// <summary>Receives the grid's rows when the grid is exported.</summary>
	public interface IUltraGridExporter
	{
		void BeginExport(UltraGridLayout layout, RowsCollection rows);
		void ProcessRow(UltraGridRow row, ProcessRowParams processRowParams);
		void EndExport(bool cancelled);
	}

	/// <summary>What the exporter asks after a row: skip its child rows, its later siblings, or stop.</summary>
	public class ProcessRowParams
	{
		/// <summary>
		/// All three flags start false, so an exporter that sets nothing visits every visible row.
		/// </summary>
		public bool SkipDescendants { get; set; }
		public bool SkipSiblings { get; set; }
		public bool TerminateExport { get; set; }
	}
}
