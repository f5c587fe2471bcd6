// Smaller grid objects: pager, group-by box, activation object, the layout's strings, the calc reference,
// image urls, browser/client information and the grid's event arguments and delegates.
namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	public enum BrowserLevel { Default, Auto, UpLevel, DownLevel, Xml }
	public enum RenderDtdType { NotSet, HTML4Transitional, Xhtml10Transitional, Xhtml11Strict }
	public enum LayoutStyles { Control = 50, Row = 100, AltItem = 150, Header = 200, Footer = 250, HighlightRow = 300, DropDown = 350, SelectedRow = 400 }

	/// <summary>State-kept sub-object of the layout (base of pager, strings and activation object).</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class GridStateObject : IStateManager, IDisposable
	{
		/// <summary>
		/// Made only on first access; while it is null nothing has been stored, and SaveViewState
		/// returns null.
		/// </summary>
		private StateBag viewState;
		private bool tracking;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected StateBag ViewState
		{
			get
			{
				if (viewState == null)
				{
					viewState = new StateBag();
					// A bag made after tracking has begun must start tracking at once, or the
					// changes made to it first would not be saved.
					if (tracking) ((IStateManager)viewState).TrackViewState();
				}
				return viewState;
			}
		}

		/// <summary>
		/// Returns def when the key is missing or holds a value of another type. Example:
		/// Get("PageSize", 10) with nothing stored gives 10. Reading creates the bag.
		/// </summary>
		internal T Get<T>(string key, T def) { object o = ViewState[key]; return o is T ? (T)o : def; }

		protected void CopyStateFrom(GridStateObject s)
		{
			// Does nothing for a null source, for itself, or for a source with nothing stored;
			// otherwise copies entry by entry, overwriting keys that are already here and keeping
			// the others.
			if (s == null || s == this || s.viewState == null) return;
			foreach (string key in s.viewState.Keys)
				ViewState[key] = s.viewState[key];
		}

		/// <summary>
		/// Drops every stored value; the next access makes a new bag, which tracks at once if
		/// tracking has begun.
		/// </summary>
		public virtual void Reset() { viewState = null; }
		[Browsable(false)]
		public bool IsTrackingViewState { get { return tracking; } }
		public virtual void TrackViewState() { tracking = true; if (viewState != null) ((IStateManager)viewState).TrackViewState(); }
		public virtual object SaveViewState() { return viewState == null ? null : ((IStateManager)viewState).SaveViewState(); }
		/// <summary>
		/// Goes through ViewState, so the bag is made here if needed before the state is loaded
		/// into it.
		/// </summary>
		public virtual void LoadViewState(object state) { if (state != null) ((IStateManager)ViewState).LoadViewState(state); }
		public virtual void Dispose() { }
		bool IStateManager.IsTrackingViewState { get { return tracking; } }
		void IStateManager.TrackViewState() { TrackViewState(); }
		object IStateManager.SaveViewState() { return SaveViewState(); }
		void IStateManager.LoadViewState(object state) { LoadViewState(state); }
		public override string ToString() { return string.Empty; }
	}

	/// <summary>Changes made to the grid's rows since the view state was saved.</summary>
	public class StateChanges : CollectionBase
	{
	}

	/// <summary>Paging of the grid's rows.</summary>
	public class Pager : GridStateObject
	{
		private UltraGridLayout lo;
		private GridItemStyle pagerStyle;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraGridLayout Lo { get { return lo; } set { lo = value; } }

		[DefaultValue(false), NotifyParentProperty(true)]
		public virtual bool AllowPaging { get { return Get("AllowPaging", false); } set { ViewState["AllowPaging"] = value; } }

		[DefaultValue(10), NotifyParentProperty(true)]
		public int PageSize { get { return Get("PageSize", 10); } set { ViewState["PageSize"] = value; } }

		[DefaultValue(1), NotifyParentProperty(true)]
		public int CurrentPageIndex { get { return Get("CurrentPageIndex", 1); } set { ViewState["CurrentPageIndex"] = value; } }

		[DefaultValue(10), NotifyParentProperty(true)]
		public int PageCount
		{
			get
			{
				// Gives 1 when there is no layout, paging is off or PageSize is not positive, so
				// the division below never has a zero divisor.
				if (lo == null || !AllowPaging || PageSize <= 0) return 1;
				int count = lo.Rows.Count;
				// Rounds up: 25 rows with PageSize 10 give (25 + 9) / 10 = 3 pages, and 0 rows
				// give Max(1, 0) = 1.
				return Math.Max(1, (count + PageSize - 1) / PageSize);
			}
		}

		/// <summary>
		/// The style is made on first read with the current tracking state; HasStyle tells whether
		/// it exists without making it.
		/// </summary>
		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridItemStyle PagerStyle { get { return pagerStyle ?? (pagerStyle = new GridItemStyle(IsTrackingViewState)); } }

		[Browsable(false)]
		public bool HasStyle { get { return pagerStyle != null; } }

		public void CopyFrom(Pager source)
		{
			CopyStateFrom(source);
			// The style is copied only if the source has one, so the copy does not make an empty
			// style on the source.
			if (source != null && source.HasStyle) PagerStyle.CopyFrom(source.PagerStyle);
		}

		public override void Reset() { base.Reset(); pagerStyle = null; }
		public override void Dispose() { lo = null; pagerStyle = null; }

		public override object SaveViewState()
		{
			object a = base.SaveViewState(), b = pagerStyle == null ? null : ((IStateManager)pagerStyle).SaveViewState();
			// State is the pair [base state, style state], or null when both parts are empty so
			// that nothing is saved.
			return a == null && b == null ? null : new object[] { a, b };
		}

		public override void LoadViewState(object state)
		{
			object[] s = state as object[];
			// Only the two-slot array from SaveViewState is read; any other state is ignored.
			if (s == null) return;
			base.LoadViewState(s[0]);
			// The style is made only when there is saved style state to load into it.
			if (s[1] != null) ((IStateManager)PagerStyle).LoadViewState(s[1]);
		}
	}

	/// <summary>The box above the grid into which columns are dragged to group rows.</summary>
	public class GroupByBox : SpecialBoxBase
	{
		private GridItemStyle bandLabelStyle;

		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridItemStyle BandLabelStyle
		{
			get
			{
				// Made on first read; when the layout is already known it is pre-registered for
				// app styling with the GroupBandLabel role and priority 300, and a style made
				// before that gets no pre-registration.
				if (bandLabelStyle == null)
				{
					bandLabelStyle = new GridItemStyle(IsTrackingViewState);
					if (lo != null) lo.AppStylingParticipant.PreRegisterStyle(bandLabelStyle, null, GridStyleRole.GroupBandLabel, 300);
				}
				return bandLabelStyle;
			}
		}

		[Browsable(false)]
		public bool HasBandLabelStyle { get { return bandLabelStyle != null; } }

		public override void Reset() { base.Reset(); bandLabelStyle = null; }
	}

	/// <summary>How the active cell or row is marked (border styles around it).</summary>
	public class ActivationObject : GridStateObject
	{
		private UltraGridLayout lo;
		private GridItemStyle tb, l, r;

		internal void setLayout(UltraGridLayout layout) { lo = layout; }

		[DefaultValue(true), NotifyParentProperty(true)]
		public bool AllowActivation { get { return Get("AllowActivation", true); } set { ViewState["AllowActivation"] = value; } }

		/// <summary>
		/// An empty color is the default; Make draws the borders black in that case.
		/// </summary>
		[DefaultValue(typeof(System.Drawing.Color), ""), NotifyParentProperty(true)]
		public System.Drawing.Color BorderColor { get { return Get("BorderColor", System.Drawing.Color.Empty); } set { ViewState["BorderColor"] = value; } }

		[DefaultValue(BorderStyle.Dotted), NotifyParentProperty(true)]
		public BorderStyle BorderStyle { get { return Get("BorderStyle", BorderStyle.Dotted); } set { ViewState["BorderStyle"] = value; } }

		[DefaultValue(typeof(Unit), "1px"), NotifyParentProperty(true)]
		public Unit BorderWidth { get { return Get("BorderWidth", Unit.Pixel(1)); } set { ViewState["BorderWidth"] = value; } }

		/// <summary>
		/// The top flag sets both the top and the bottom border; left and right each set one more
		/// side.
		/// </summary>
		private GridItemStyle Make(bool top, bool left, bool right)
		{
			GridItemStyle s = new GridItemStyle(lo == null ? null : lo.Grid);
			System.Drawing.Color c = BorderColor.IsEmpty ? System.Drawing.Color.Black : BorderColor;
			if (top) { s.BorderDetails.StyleTop = s.BorderDetails.StyleBottom = BorderStyle; s.BorderDetails.WidthTop = s.BorderDetails.WidthBottom = BorderWidth; s.BorderDetails.ColorTop = s.BorderDetails.ColorBottom = c; }
			if (left) { s.BorderDetails.StyleLeft = BorderStyle; s.BorderDetails.WidthLeft = BorderWidth; s.BorderDetails.ColorLeft = c; }
			if (right) { s.BorderDetails.StyleRight = BorderStyle; s.BorderDetails.WidthRight = BorderWidth; s.BorderDetails.ColorRight = c; }
			return s;
		}

		/// <summary>
		/// Each style is built on first read and then cached, so changes to the border properties
		/// after that show only after Reset: TB has top and bottom, L adds a left border and R a
		/// right one.
		/// </summary>
		internal GridItemStyle RenderStyleTB { get { return tb ?? (tb = Make(true, false, false)); } }
		internal GridItemStyle RenderStyleL { get { return l ?? (l = Make(true, true, false)); } }
		internal GridItemStyle RenderStyleR { get { return r ?? (r = Make(true, false, true)); } }

		/// <summary>
		/// Drops the cached border styles along with the stored values, so the next read builds
		/// them again.
		/// </summary>
		public override void Reset() { base.Reset(); tb = l = r = null; }
		public override void Dispose() { lo = null; tb = l = r = null; }
	}

	/// <summary>Text strings that the grid shows (localizable).</summary>
	public class Strings : GridStateObject
	{
		internal UltraGridLayout lo;
	}

	/// <summary>The grid as seen by a calculation manager (formula reference); the layout only holds one.</summary>
	public class GridReference
	{
	}

	/// <summary>Browser capabilities of the requesting client, read from the request.</summary>
	public class ClientInfo
	{
		private readonly string agent;
		private readonly string browser;
		private readonly int major;

		public ClientInfo(HttpContext context)
		{
			HttpRequest req = null;
			// With no context, or when reading Request throws HttpException, the agent is empty
			// and the version 0, so every Is property below is false.
			try { req = context == null ? null : context.Request; } catch (HttpException) { }
			this.agent = req == null ? string.Empty : (req.UserAgent ?? string.Empty);
			this.browser = req == null || req.Browser == null ? string.Empty : req.Browser.Browser ?? string.Empty;
			this.major = req == null || req.Browser == null ? 0 : req.Browser.MajorVersion;
		}

		/// <summary>
		/// True when the browser caps report IE, or when the agent holds "MSIE" or "Trident"; the
		/// token search is ordinal and case-sensitive.
		/// </summary>
		public bool IsIE { get { return browser == "IE" || browser == "InternetExplorer" || agent.IndexOf("MSIE", StringComparison.Ordinal) >= 0 || agent.IndexOf("Trident", StringComparison.Ordinal) >= 0; } }
		public bool IsIE6 { get { return IsIE && major == 6; } }
		public bool IsIE7 { get { return IsIE && major == 7; } }
		/// <summary>
		/// Uses the major version from the browser caps: an IE with version 11 is both IE10Plus and
		/// IEStandards, while version 8 is only IEStandards.
		/// </summary>
		public bool IsIE10Plus { get { return IsIE && major >= 10; } }
		public bool IsIEStandards { get { return IsIE && major >= 8; } }
		public bool IsFirefox { get { return agent.IndexOf("Firefox", StringComparison.Ordinal) >= 0; } }
		public bool IsNetscape { get { return agent.IndexOf("Netscape", StringComparison.Ordinal) >= 0; } }
		/// <summary>
		/// Case-insensitive substring test on the lower-cased agent, so "SomeBot/1.0" matches, and
		/// so does any agent that merely contains "bot", such as "robot".
		/// </summary>
		public bool IsWebCrawler { get { string a = agent.ToLowerInvariant(); return a.Contains("bot") || a.Contains("crawler") || a.Contains("spider"); } }
	}

	public class UltraGridEventArgs : EventArgs
	{
		/// <summary>
		/// Public field that event handlers set.
		/// </summary>
		public bool Cancel;
	}

	public class LayoutEventArgs : UltraGridEventArgs
	{
		private readonly UltraGridLayout layout;
		public LayoutEventArgs(UltraGridLayout layout) { this.layout = layout; }
		public UltraGridLayout Layout { get { return layout; } }
	}

	public class RowEventArgs : UltraGridEventArgs
	{
		private readonly UltraGridRow row;
		public RowEventArgs(UltraGridRow row) { this.row = row; }
		public UltraGridRow Row { get { return row; } }
		/// <summary>
		/// Null when the event has no row.
		/// </summary>
		public object Data { get { return row == null ? null : row.DataItem; } }
	}

	public class FooterEventArgs : UltraGridEventArgs
	{
		private readonly UltraGridBand band;
		public FooterEventArgs(UltraGridBand band) { this.band = band; }
		public UltraGridBand Band { get { return band; } }
	}

	public class PageEventArgs : UltraGridEventArgs
	{
		private readonly int newIndex, oldIndex;
		public PageEventArgs(int newPageIndex, int oldPageIndex) { newIndex = newPageIndex; oldIndex = oldPageIndex; }
		public int NewPageIndex { get { return newIndex; } }
		public int OldPageIndex { get { return oldIndex; } }
	}

	public enum XmlHttpRequestType { NotSet, ChildRows, MoreRows, Paging, Sort, Filter, Custom }

	public class XmlHTTPRequestEventArgs : UltraGridEventArgs
	{
		private readonly XmlHttpRequestType type;
		private readonly object data;
		public XmlHTTPRequestEventArgs(XmlHttpRequestType type, object data) { this.type = type; this.data = data; }
		public XmlHttpRequestType Type { get { return type; } }
		public object Data { get { return data; } }
	}

	public delegate void InitializeLayoutEventHandler(object sender, LayoutEventArgs e);
	public delegate void InitializeRowEventHandler(object sender, RowEventArgs e);
	public delegate void InitializeFooterEventHandler(object sender, FooterEventArgs e);
	public delegate void InitializeDataSourceEventHandler(object sender, UltraGridEventArgs e);
	public delegate void PageIndexChangedEventHandler(object sender, PageEventArgs e);
	public delegate void XmlHTTPRequestEventHandler(object sender, XmlHTTPRequestEventArgs e);
}

namespace Infragistics.WebUI.UltraWebGrid.AppStyling
{
	/// <summary>Style resource ids of the grid's app-styling style set.</summary>
	public class GridAppStyling
	{
		public enum GridStyleResourceIds { FilterDropDownContainerButton = 100, FilterDropDownContainerButtonHover = 101 }
	}
}
