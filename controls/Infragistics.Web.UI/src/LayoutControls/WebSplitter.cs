// Missing splitter control written from its callers (splitter panes, their collection, client events and the pages):
// panes laid out side by side (or stacked) at their sizes, rendered as a plain table.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Defines the WebSplitter control and the renderer that lays out its panes. The control holds
	/// its panes, orientation, post back flags and client events, and SplitterRenderer places the
	/// panes in a table. The pane collection is created on demand and tied to the control. Its
	/// state is saved and restored through the control's additional view state, so pane settings
	/// survive post backs. The four events only store their handlers in Events under private keys.
	/// </summary>
	public delegate void SplitterBarPositionChangedEventHandler(object sender, SplitterBarPositionChangedEventArgs e);
	public delegate void SplitterPaneCollapsedEventHandler(object sender, SplitterPaneCollapsedEventArgs e);
	public delegate void SplitterPaneExpandedEventHandler(object sender, SplitterPaneExpandedEventArgs e);
	public delegate void SplitterPaneSizeChangedEventHandler(object sender, SplitterPaneSizeChangedEventArgs e);

	/// <summary>Panes separated by splitter bars.</summary>
	[ParseChildren(true), PersistChildren(false)]
	[ToolboxData("<{0}:WebSplitter runat=\"server\"></{0}:WebSplitter>")]
	[LicenseProvider(typeof(UltraLicenseProvider)), UltraLicense("WebSplitter")]
	public class WebSplitter : LayoutControl
	{
		/// <summary>
		/// Keys into the Events list. Each event keeps its handlers under its own object, so the
		/// keys only need to be distinct instances.
		/// </summary>
		private static readonly object EventBarPositionChanged = new object(), EventCollapsed = new object(), EventExpanded = new object(), EventChanged = new object();
		private SplitterPaneCollection _panes;
		private SplitterAutoPostBackFlags _autoPostBackFlags;

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SplitterPaneCollection Panes
		{
			get
			{
				if (_panes == null)
				{
					_panes = new SplitterPaneCollection();
					_panes.InitializeReferences(this, this);
					// A collection created after tracking has begun starts tracking at once, so it
					// records changes just like one created earlier.
					if (IsTrackingViewState)
						((IStateManager)_panes).TrackViewState();
				}
				return _panes;
			}
		}

		[DefaultValue(Orientation.Vertical)]
		public Orientation Orientation
		{
			// Stored in the run bot under the key "OR". Vertical, the default, makes the renderer
			// lay panes out as columns.
			get { return RunBot.GetValue<Orientation>("OR", Orientation.Vertical); }
			set { RunBot.SetValue("OR", value); }
		}

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SplitterAutoPostBackFlags AutoPostBackFlags
		{
			// Created on first access with the control's current tracking state.
			get { return _autoPostBackFlags ?? (_autoPostBackFlags = new SplitterAutoPostBackFlags(IsTrackingViewState)); }
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public SplitterClientEvents ClientEvents { get { return (SplitterClientEvents)GetClientEventsObject(); } }

		protected override ClientEventsBase CreateClientEvents() { return new SplitterClientEvents(this, IsTrackingViewState); }

		protected internal override LayoutPane CreateLayoutPane() { return new SplitterPane(); }

		protected override RendererBase CreateRenderer() { return new SplitterRenderer(); }

		public override void EnsureTemplates()
		{
			// Instantiates each pane's template once. Panes that already have child controls are
			// skipped, so repeated calls don't duplicate template content.
			foreach (SplitterPane pane in Panes)
				if (pane.Template != null && !pane.HasControls())
					RunBot.InstantiateTemplate(pane, pane.Template);
		}

		protected override object SaveAdditionalViewState()
		{
			// Returns null when the panes were never touched, so an unused collection adds nothing
			// to view state.
			return _panes == null ? null : ((IStateManager)_panes).SaveViewState();
		}

		protected override void LoadAdditionalViewState(object savedState)
		{
			// Reading Panes creates the collection if needed, so saved pane state is loaded even
			// if no code has used Panes yet.
			if (savedState != null)
				((IStateManager)Panes).LoadViewState(savedState);
		}

		protected override void TrackViewState()
		{
			// Reading Panes here creates the collection and starts its tracking. After this call,
			// the getter's branch for late creation never runs.
			base.TrackViewState();
			((IStateManager)Panes).TrackViewState();
		}

		public event SplitterBarPositionChangedEventHandler BarPositionChanged { add { Events.AddHandler(EventBarPositionChanged, value); } remove { Events.RemoveHandler(EventBarPositionChanged, value); } }
		public event SplitterPaneCollapsedEventHandler ExpandAreaCollapsed { add { Events.AddHandler(EventCollapsed, value); } remove { Events.RemoveHandler(EventCollapsed, value); } }
		public event SplitterPaneExpandedEventHandler ExpandAreaExpanded { add { Events.AddHandler(EventExpanded, value); } remove { Events.RemoveHandler(EventExpanded, value); } }
		public event SplitterPaneSizeChangedEventHandler ExpandAreaChanged { add { Events.AddHandler(EventChanged, value); } remove { Events.RemoveHandler(EventChanged, value); } }
	}

	/// <summary>Renders the panes in a table: columns for vertical bars, rows for horizontal bars.</summary>
	internal class SplitterRenderer : RendererBase
	{
		/// <summary>
		/// Vertical orientation renders one row with a cell per pane; Horizontal renders one row
		/// per pane, each with a single cell. Each pane's Size becomes the cell's width or height,
		/// and an empty Size leaves that dimension to the table.
		/// </summary>
		protected internal override void RenderContents(HtmlTextWriter writer)
		{
			WebSplitter splitter = (WebSplitter)Control;
			bool columns = splitter.Orientation == Orientation.Vertical;
			AddStandardPropertiesToRender(writer);
			if (splitter.CssClass.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, splitter.CssClass);
			AddStyleAttributeToRender(writer);
			AddStandardAttributesToRender(writer);
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			// In column mode the single row opens before the loop and closes after it. In row mode
			// each pane opens and closes its own row, so the tags stay balanced either way.
			if (columns)
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			foreach (SplitterPane pane in splitter.Panes)
			{
				if (!columns)
					writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				Unit size = pane.Size;
				// Example: a pane with Size 200px in vertical orientation gets the cell style
				// width:200px.
				if (!size.IsEmpty)
					writer.AddStyleAttribute(columns ? "width" : "height", size.ToString(CultureInfo.InvariantCulture));
				writer.AddStyleAttribute("vertical-align", "top");
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				pane.RenderControl(writer);
				writer.RenderEndTag();
				if (!columns)
					writer.RenderEndTag();
			}
			if (columns)
				writer.RenderEndTag();
			writer.RenderEndTag();
		}
	}
}
