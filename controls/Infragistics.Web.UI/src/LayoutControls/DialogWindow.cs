// Missing layout-control types written from their callers: dialog window parts (header, content pane, resizer,
// rounded corners), its renderer, the layout pane collection and the small enums and event types.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Defines the dialog window's state and position enums, its event argument and delegate types,
	/// and the parts that WebDialogWindow renders: a header with a caption, an image and a close
	/// link, a content pane, resize and rounded-corner settings stored under short keys, a pane
	/// collection and a renderer. The renderer reads WindowState, Modal, InitialLocation and the
	/// window's style. It writes an optional page-covering background, then the window div with the
	/// header and, unless the window is minimized, the content pane, and then the client state
	/// field. The header's close link ties into that output: it writes a Hidden state into the
	/// field named from the window's ClientID and hides both the window div and the "_modal"
	/// element the renderer emits.
	/// </summary>
	public enum DialogWindowState { Normal = 0, Minimized = 1, Maximized = 2, Hidden = 3, Closed = 4 }
	/// <summary>
	/// Center shares the value of Centered, so the renderer's check against Centered also matches
	/// Center.
	/// </summary>
	public enum DialogWindowPosition { Manual = 0, Centered = 1, Center = Centered }
	public enum CollapseDirection { None = 0, PreviousPane = 1, NextPane = 2 }

	/// <summary>
	/// Holds the window's position before and after a move; the private setters mean only the
	/// constructor assigns them.
	/// </summary>
	public class DialogWindowMovedEventArgs : EventArgs
	{
		public DialogWindowMovedEventArgs(Unit oldLeft, Unit oldTop, Unit newLeft, Unit newTop)
		{
			OldLeft = oldLeft; OldTop = oldTop; NewLeft = newLeft; NewTop = newTop;
		}
		public Unit OldLeft { get; private set; }
		public Unit OldTop { get; private set; }
		public Unit NewLeft { get; private set; }
		public Unit NewTop { get; private set; }
	}

	public delegate void DialogWindowMovedEventHandler(object sender, DialogWindowMovedEventArgs e);
	public delegate void DialogWindowResizedEventHandler(object sender, DialogWindowResizedEventArgs e);
	public delegate void DialogWindowStateChangedEventHandler(object sender, DialogWindowStateChangedEventArgs e);

	/// <summary>Header of a layout control: caption text, image and buttons.</summary>
	[ToolboxItem(false)]
	public class LayoutHeader : ControlObject
	{
		/// <summary>
		/// These short keys are the names the values are stored under through GetValue and
		/// SetValue, so renaming one leaves a previously stored value unread.
		/// </summary>
		private const string CaptionTextID = "CT", ImageUrlID = "IU", CaptionAlignmentID = "CA";

		public LayoutHeader() : base(HtmlTextWriterTag.Div) { }

		[DefaultValue(""), NotifyParentProperty(true)]
		public string CaptionText
		{
			get { return GetValue<string>(CaptionTextID, string.Empty); }
			set { SetValue(CaptionTextID, value); }
		}

		[DefaultValue(""), NotifyParentProperty(true)]
		public string ImageUrl
		{
			get { return GetValue<string>(ImageUrlID, string.Empty); }
			set { SetValue(ImageUrlID, value); }
		}

		[DefaultValue(HorizontalAlign.NotSet), NotifyParentProperty(true)]
		public HorizontalAlign CaptionAlignment
		{
			get { return GetValue<HorizontalAlign>(CaptionAlignmentID, HorizontalAlign.NotSet); }
			set { SetValue(CaptionAlignmentID, value); }
		}

		/// <summary>
		/// The optional image is written first, then the caption in a span, then any child
		/// controls; the caption is HTML-encoded, so markup in CaptionText appears as text.
		/// </summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (ImageUrl.Length > 0)
			{
				// ResolveClientUrl turns an app-relative path such as "~/img/icon.png" into a URL
				// the browser can load from the current page.
				writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(ImageUrl));
				// An empty alt marks the image as decorative beside the caption text.
				writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
				writer.RenderBeginTag(HtmlTextWriterTag.Img);
				writer.RenderEndTag();
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			writer.WriteEncodedText(CaptionText);
			writer.RenderEndTag();
			base.RenderContents(writer);
		}
	}

	/// <summary>Header of the dialog window.</summary>
	[ToolboxItem(false)]
	public class DialogWindowHeader : LayoutHeader
	{
		/// <summary>
		/// Keys for the flags, kept separate from the base header's CT, IU and CA keys.
		/// </summary>
		private const string MaximizableID = "MX", MinimizableID = "MN", MoveableID = "MV", PinableID = "PN", CloseBoxID = "CB";

		[DefaultValue(false), NotifyParentProperty(true)]
		public bool Maximizable { get { return GetValue<bool>(MaximizableID, false); } set { SetValue(MaximizableID, value); } }

		[DefaultValue(false), NotifyParentProperty(true)]
		public bool Minimizable { get { return GetValue<bool>(MinimizableID, false); } set { SetValue(MinimizableID, value); } }

		[DefaultValue(true), NotifyParentProperty(true)]
		public bool Moveable { get { return GetValue<bool>(MoveableID, true); } set { SetValue(MoveableID, value); } }

		[DefaultValue(false), NotifyParentProperty(true)]
		public bool Pinable { get { return GetValue<bool>(PinableID, false); } set { SetValue(PinableID, value); } }

		[DefaultValue(true), NotifyParentProperty(true)]
		public bool CloseBox { get { return GetValue<bool>(CloseBoxID, true); } set { SetValue(CloseBoxID, value); } }

		/// <summary>Buttons of the header as the client script expects them (flags separated by '|').</summary>
		internal string GetButtonScript()
		{
			// Flags are appended in a fixed order (close, maximize, minimize, pin), each followed
			// by '|'; for example, CloseBox and Pinable alone give "c|p|", which the trim reduces
			// to "c|p", and no flags give an empty string.
			StringBuilder sb = new StringBuilder();
			if (CloseBox) sb.Append("c|");
			if (Maximizable) sb.Append("x|");
			if (Minimizable) sb.Append("n|");
			if (Pinable) sb.Append("p|");
			return sb.ToString().TrimEnd('|');
		}

		/// <summary>The close box posts back and hides the window.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			// The close link is written after the caption and image, and its right float moves it
			// to the end of the header line.
			base.RenderContents(writer);
			WebDialogWindow dw = ControlMain as WebDialogWindow;
			// The link needs the owning WebDialogWindow and its Page to build the ids in its
			// script; without them, or with CloseBox off, no link is written.
			if (CloseBox && dw != null && dw.Page != null)
			{
				// Hides the window now and posts its new state in the bot's client state form
				// ("new state,old state,left,top,,,event id"; event 1 is a state change).
				string id = dw.ClientID;
				// For a window in the Normal state (0) the field receives "3,0,,,,,1", because
				// Hidden is 3. The script then hides the window div and, if present, the modal
				// background, and returning false stops the browser from following the "#" href.
				string script = "document.getElementById('" + id + RendererBase.ClientStateIDSuffix + "').value='"
					+ ((int)DialogWindowState.Hidden).ToString(CultureInfo.InvariantCulture) + "," + ((int)dw.WindowState).ToString(CultureInfo.InvariantCulture) + ",,,,,1"
					+ "';document.getElementById('" + id + "').style.display='none';var m=document.getElementById('" + id + "_modal');if(m)m.style.display='none';return false;";
				writer.AddStyleAttribute("float", "right");
				writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
				writer.AddAttribute(HtmlTextWriterAttribute.Onclick, script);
				writer.AddAttribute(HtmlTextWriterAttribute.Title, "Close");
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				// The entity renders as a multiplication sign used as the close glyph.
				writer.Write("&#215;");
				writer.RenderEndTag();
			}
		}
	}

	/// <summary>Content pane of the dialog window.</summary>
	[ToolboxItem(false)]
	public class DialogWindowContentPane : ContentPane
	{
	}

	/// <summary>Resize settings of the dialog window.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Resizer : ObjectBase
	{
		public Resizer(bool trackViewState) : base(trackViewState) { }

		[DefaultValue(false), NotifyParentProperty(true)]
		public bool Enabled { get { return GetValue<bool>("E", false); } set { SetValue("E", value); } }
		[DefaultValue(""), NotifyParentProperty(true)]
		public string CssClass { get { return GetValue<string>("C", string.Empty); } set { SetValue("C", value); } }
		[DefaultValue(""), NotifyParentProperty(true)]
		public string ImageUrl { get { return GetValue<string>("I", string.Empty); } set { SetValue("I", value); } }
		[DefaultValue(""), NotifyParentProperty(true)]
		public string ToolTip { get { return GetValue<string>("T", string.Empty); } set { SetValue("T", value); } }
		[DefaultValue(0), NotifyParentProperty(true)]
		public int MinWidth { get { return GetValue<int>("MW", 0); } set { SetValue("MW", value); } }
		[DefaultValue(0), NotifyParentProperty(true)]
		public int MinHeight { get { return GetValue<int>("MH", 0); } set { SetValue("MH", value); } }
		[DefaultValue(0), NotifyParentProperty(true)]
		public int MaxWidth { get { return GetValue<int>("XW", 0); } set { SetValue("XW", value); } }
		[DefaultValue(0), NotifyParentProperty(true)]
		public int MaxHeight { get { return GetValue<int>("XH", 0); } set { SetValue("XH", value); } }

		internal string GetToolTip() { return ToolTip; }
	}

	/// <summary>Rounded-corner colours of the dialog window.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class DialogWindowRoundedCorners : ObjectBase
	{
		public DialogWindowRoundedCorners(bool trackViewState) : base(trackViewState) { }

		[NotifyParentProperty(true)]
		public Color BackColor { get { return GetValue<Color>("B", Color.Empty); } set { SetValue("B", value); } }
		[NotifyParentProperty(true)]
		public Color BorderColor { get { return GetValue<Color>("R", Color.Empty); } set { SetValue("R", value); } }
	}

	/// <summary>Collection of layout panes; the owner control holds the panes as child controls.</summary>
	public abstract class LayoutPaneCollection : ObjectCollection
	{
		protected LayoutPane CreateLayoutPane()
		{
			LayoutControl lc = ControlMain as LayoutControl;
			// When the owner is not a LayoutControl, a plain LayoutPane is created instead of the
			// owner's own pane type.
			return lc != null ? lc.CreateLayoutPane() : new LayoutPane();
		}

		/// <summary>
		/// The objectType argument is ignored, so every restored item becomes the pane type that
		/// CreateLayoutPane returns.
		/// </summary>
		protected internal override ICollectionObject CreateCollectionObject(string objectType)
		{
			return CreateLayoutPane();
		}

		public LayoutPane this[int index]
		{
			get { return (LayoutPane)GetItem(index); }
			set { InnerList[index] = value; }
		}
	}

	/// <summary>
	/// Renders the dialog window as plain HTML: a box with header and content, hidden (display:none) unless its
	/// WindowState is Normal, Minimized or Maximized; a modal window also gets a page-covering background, which it stands above.
	/// </summary>
	public class DialogWindowRenderer : RendererBase
	{
		protected internal override void RenderContents(HtmlTextWriter writer)
		{
			WebDialogWindow dw = (WebDialogWindow)Control;
			DialogWindowState state = dw.WindowState;
			// Only Hidden and Closed count as not shown.
			bool shown = state == DialogWindowState.Normal || state == DialogWindowState.Maximized || state == DialogWindowState.Minimized;
			// The background is skipped in design mode so it does not cover the designer surface.
			if (shown && dw.Modal && !DesignMode)
			{
				// This id matches the "_modal" element that the header's close script looks up and
				// hides.
				writer.AddAttribute(HtmlTextWriterAttribute.Id, dw.ClientID + "_modal");
				if (dw.ModalBackgroundCssClass.Length > 0)
					writer.AddAttribute(HtmlTextWriterAttribute.Class, dw.ModalBackgroundCssClass);
				writer.AddStyleAttribute("position", "fixed");
				writer.AddStyleAttribute("left", "0px");
				writer.AddStyleAttribute("top", "0px");
				writer.AddStyleAttribute("width", "100%");
				writer.AddStyleAttribute("height", "100%");
				// The background sits at 10000 and the window later gets 10001, so the window
				// stays clickable above the background.
				writer.AddStyleAttribute("z-index", "10000");
				writer.AddStyleAttribute("background-color", "rgba(0,0,0,0.3)");
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				writer.RenderEndTag();
			}
			AddStandardPropertiesToRender(writer);
			if (dw.CssClass.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, dw.CssClass);
			AddStyleAttributeToRender(writer);
			// Design mode always shows the window so it can be edited, whatever its state.
			if (!shown && !DesignMode)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			if (dw.InitialLocation == DialogWindowPosition.Centered)
			{
				// Fixed position with a -50% translate centres the box in the viewport whatever
				// its size, and Left and Top are then ignored.
				writer.AddStyleAttribute("position", "fixed");
				writer.AddStyleAttribute("left", "50%");
				writer.AddStyleAttribute("top", "50%");
				writer.AddStyleAttribute("transform", "translate(-50%,-50%)");
			}
			else if (!dw.Left.IsEmpty || !dw.Top.IsEmpty)
			{
				writer.AddStyleAttribute("position", "absolute");
				// Invariant culture keeps the decimal separator a dot, so a value such as 10.5px
				// stays valid CSS under any server culture.
				if (!dw.Left.IsEmpty) writer.AddStyleAttribute("left", dw.Left.ToString(CultureInfo.InvariantCulture));
				if (!dw.Top.IsEmpty) writer.AddStyleAttribute("top", dw.Top.ToString(CultureInfo.InvariantCulture));
			}
			else if (dw.Modal)
				writer.AddStyleAttribute("position", "relative");
			if (dw.Modal || dw.InitialLocation == DialogWindowPosition.Centered)
				writer.AddStyleAttribute("z-index", "10001");
			// The white background and grey border are fallbacks, applied only when neither a
			// CssClass nor an explicit BackColor or BorderStyle supplies them.
			if (dw.BackColor.IsEmpty && dw.CssClass.Length == 0)
				writer.AddStyleAttribute("background-color", "white");
			if (dw.BorderStyle == BorderStyle.NotSet && dw.CssClass.Length == 0)
				writer.AddStyleAttribute("border", "1px solid #888");
			AddStandardAttributesToRender(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			if (dw.Header.Visible)
				dw.Header.RenderControl(writer);
			// A minimized window keeps its header but omits the content pane.
			if (state != DialogWindowState.Minimized)
				dw.ContentPane.RenderControl(writer);
			writer.RenderEndTag();
			// The client state field is written after the window div closes, and it is written
			// even when the window is hidden.
			RenderClientStateField(writer);
		}
	}
}
