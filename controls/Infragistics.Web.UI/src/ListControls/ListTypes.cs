// Missing list-control types written from their callers: enums, event delegates, auto post back flags, caption area,
// item templates and the property indexes of list items.
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.ListControls
{
	/// <summary>
	/// Declares the list controls' enums and event delegates along with small supporting types.
	/// These include the image viewer's style roles, renderer and scroll animation settings, the
	/// index constants for list item values, the drop-down's post back flags and caption area, and
	/// an interface for client rendering. In the Framework namespace it adds named item templates
	/// and their collection. ImageViewerRenderer holds the only real logic: it writes the header
	/// caption, a scrolling div of the visible image items, then the footer caption. The settings
	/// classes keep their values in the ObjectBase GetValue/SetValue store under short keys, with
	/// defaults supplied by the getters.
	/// </summary>
	public enum DropDownDisplayMode { DropDown = 0, DropDownList = 1, ReadOnlyList = 2, Standard = 3, ReadOnly = 4 }
	public enum DropDownMultipleSelectionType { Checkbox = 0, Keyboard = 1, Text = 2 }
	public enum DropDownOrientation { BottomLeft = 0, BottomRight = 1, TopLeft = 2, TopRight = 3 }
	public enum DropDownValueDisplayType { Simple = 0, Templated = 1 }
	public enum DropDownAnimationTypes { Linear = 0, EaseIn = 1, EaseOut = 2, Bounce = 3 }
	public enum DropDownAutoFilterSortOrder { None = 0, Ascending = 1, Descending = 2 }
	public enum AutoFiltering { Off = 0, Client = 1, Server = 2 }
	public enum AutoFilterQueryTypes { StartsWith = 0, EndsWith = 1, Contains = 2, DoesNotContain = 3, Equals = 4, DoesNotEqual = 5 }
	public enum EmptyFilterBehavior { CompleteItemsList = 0, EmptyList = 1 }
	public enum PagerMode { Numeric = 0, NextPrevious = 1, NumericFirstLast = 2, NextPreviousFirstLast = 3 }

	/// <summary>Style roles of the image viewer (class = prefix + name).</summary>
	public enum AppStyleRoleIndex
	{
		/// <summary>
		/// The values are implicit, counted from Control = 0 in declaration order, so inserting a
		/// member renumbers every role after it.
		/// </summary>
		Control, HeaderPadding, HeaderContentArea, HeaderContentLeft, HeaderContent, HeaderContentRight, HeaderArea, FooterPadding,
		FooterContentArea, FooterContentLeft, FooterContent, FooterContentRight, FooterArea, EdgeTop, EdgeLeft, EdgeBottom, EdgeRight,
		CornerTopLeft, CornerTopRight, CornerBottomLeft, CornerBottomRight, PrevButtonArea, PrevButton, NextButtonArea, NextButton,
		ImageAreaContainer, Image, Image_Vert, ImageSelected, ImageSelected_Vert, ImageDisabled, ImageDisabled_Vert, OtherImageHover,
		OtherImageHover_Vert
	}

	/// <summary>Renders the image viewer: header, the row (or column) of images, footer.</summary>
	public class ImageViewerRenderer : RendererBase
	{
		/// <summary>
		/// Writes an outer div with the control's attributes, then the header caption, an
		/// overflow:auto div holding the items, and the footer caption. Horizontal orientation
		/// leaves images inline in a row; any other orientation sets display:block on each so they
		/// stack.
		/// </summary>
		protected internal override void RenderContents(System.Web.UI.HtmlTextWriter writer)
		{
			WebImageViewer viewer = (WebImageViewer)Control;
			bool horizontal = viewer.Orientation == System.Web.UI.WebControls.Orientation.Horizontal;
			AddStandardPropertiesToRender(writer);
			if (viewer.CssClass.Length > 0)
				writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, viewer.CssClass);
			AddStyleAttributeToRender(writer);
			AddStandardAttributesToRender(writer);
			writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Div);
			RenderCaption(writer, viewer.Header);
			writer.AddStyleAttribute("overflow", "auto");
			writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Div);
			foreach (ImageItem item in viewer.Items)
			{
				// Invisible items are skipped entirely and leave no empty slot.
				if (!item.Visible)
					continue;
				if (!horizontal)
					writer.AddStyleAttribute("display", "block");
				writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Src, viewer.ResolveClientUrl(item.ImageUrl));
				writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Alt, item.AltText);
				if (item.ToolTip.Length > 0)
					writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Title, item.ToolTip);
				if (item.NavigateUrl.Length > 0)
				{
					writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Href, viewer.ResolveClientUrl(item.NavigateUrl));
					if (item.Target.Length > 0)
						writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Target, item.Target);
					writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.A);
				}
				writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Img);
				writer.RenderEndTag();
				// The anchor is closed only when one was opened, by the same NavigateUrl test used
				// above.
				if (item.NavigateUrl.Length > 0)
					writer.RenderEndTag();
			}
			writer.RenderEndTag();
			RenderCaption(writer, viewer.Footer);
			writer.RenderEndTag();
		}

		/// <summary>
		/// Renders nothing for a null caption. A template takes precedence and is rendered through
		/// its container whether or not the caption is Visible. Otherwise the text is written
		/// HTML-encoded in a div, but only when the caption is visible and the text is not empty.
		/// </summary>
		private static void RenderCaption(System.Web.UI.HtmlTextWriter writer, CaptionArea caption)
		{
			if (caption == null)
				return;
			if (caption.HasTemplate)
				caption.TemplateContainer.RenderControl(writer);
			else if (caption.Visible && caption.Text.Length > 0)
			{
				writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Div);
				writer.WriteEncodedText(caption.Text);
				writer.RenderEndTag();
			}
		}
	}

	public delegate void ImageItemEventHandler(object sender, ImageItemEventArgs e);

	/// <summary>Scroll animation settings of the image viewer.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ScrollAnimations : ObjectBase
	{
		/// <summary>
		/// Passes false as the trackViewState argument, so these settings start without tracking.
		/// </summary>
		public ScrollAnimations() : base(false) { }

		[DefaultValue(500), NotifyParentProperty(true)]
		public int Duration { get { return GetValue<int>("D", 500); } set { SetValue("D", value); } }
	}

	public delegate void DropDownValueChangedEventHandler(object sender, DropDownValueChangedEventArgs e);
	public delegate void DropDownSelectionChangedEventHandler(object sender, DropDownSelectionChangedEventArgs e);
	public delegate void DropDownItemsRequestedEventHandler(object sender, DropDownItemsRequestedEventArgs e);
	public delegate void DropDownItemAddedEventHandler(object sender, DropDownItemAddedEventArgs e);
	public delegate void DropDownItemRemovedEventHandler(object sender, DropDownItemRemovedEventArgs e);
	public delegate void DropDownItemInsertedEventHandler(object sender, DropDownItemInsertedEventArgs e);
	public delegate void DropDownItemBoundEventHandler(object sender, DropDownItemBoundEventArgs e);

	/// <summary>Indexes of the values a list item keeps.</summary>
	internal static class Props
	{
		/// <summary>
		/// Each constant is the position of one of a list item's stored values, so changing a
		/// number moves where that property is read and written. No constant here uses 2.
		/// </summary>
		internal const int Key = 0, ToolTip = 1, NavigateUrl = 3, Target = 4, Text = 5, Value = 6, Disabled = 7, Selected = 8,
			IsCustom = 9, Active = 10;
	}

	/// <summary>Post back settings of the drop-down: which client actions post the page back.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class DropDownAutoPostBackFlags : ObjectBase
	{
		/// <summary>
		/// Short keys under which the two flags are stored.
		/// </summary>
		private const string ValueChangedID = "VC", SelectionChangedID = "SC";

		public DropDownAutoPostBackFlags(bool trackViewState) : base(trackViewState) { }

		[DefaultValue(AutoPostBackFlag.Off), NotifyParentProperty(true)]
		public AutoPostBackFlag ValueChanged
		{
			get { return GetValue<AutoPostBackFlag>(ValueChangedID, AutoPostBackFlag.Off); }
			set { SetValue(ValueChangedID, value); }
		}

		[DefaultValue(AutoPostBackFlag.Off), NotifyParentProperty(true)]
		public AutoPostBackFlag SelectionChanged
		{
			get { return GetValue<AutoPostBackFlag>(SelectionChangedID, AutoPostBackFlag.Off); }
			set { SetValue(SelectionChangedID, value); }
		}

		public override bool IsEmpty
		{
			// True only while both flags are Off, their default, so a flags object that was never
			// set counts as empty.
			get { return ValueChanged == AutoPostBackFlag.Off && SelectionChanged == AutoPostBackFlag.Off; }
		}
	}

	/// <summary>A header, footer or loading-message area of the drop-down, with its template.</summary>
	public class DropDownCaptionArea : UIObject
	{
		public DropDownCaptionArea() : base(false) { }

		/// <summary>
		/// Shows "(Template)" when a template is assigned and an empty string otherwise.
		/// </summary>
		public override string ToString() { return Template == null ? string.Empty : "(Template)"; }
	}

	/// <summary>A control that can render its items on the client.</summary>
	public interface ISupportClientRendering
	{
		bool EnableClientRendering { get; set; }
	}
}

namespace Infragistics.Web.UI.Framework
{
	/// <summary>A named item template.</summary>
	[ToolboxItem(false)]
	public class ItemTemplate : Control
	{
		private ITemplate _template;

		[DefaultValue("")]
		public string TemplateID { get; set; }

		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TemplateContainer))]
		public ITemplate Template
		{
			get { return _template; }
			set { _template = value; }
		}

		public void InstantiateIn(Control container)
		{
			// Does nothing when no template has been assigned.
			if (_template != null)
				_template.InstantiateIn(container);
		}
	}

	/// <summary>The named item templates of a list control.</summary>
	public class ItemTemplateCollection : CollectionBase
	{
		private readonly object _owner;

		public ItemTemplateCollection(object owner) { _owner = owner; }

		/// <summary>
		/// Casts the stored entry back to ItemTemplate, so every entry must be one.
		/// </summary>
		public ItemTemplate this[int index] { get { return (ItemTemplate)List[index]; } }
		public int Add(ItemTemplate template) { return List.Add(template); }
		public void Remove(ItemTemplate template) { List.Remove(template); }
	}
}
