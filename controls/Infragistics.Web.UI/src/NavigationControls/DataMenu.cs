// Missing menu types written from their callers: item events, auto post back flags, client events, the menu's data
// binding manager and its renderer (nested lists whose items post back "ItemClick:<address>").
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using DataBindingCollection = Infragistics.Web.UI.Framework.Data.DataBindingCollection;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// Declares the menu's item event types, post back flags and client events, the binding manager
	/// that builds menu items from hierarchical data, and the menu renderer. The binding manager
	/// adds each new item to the collection it is given: the menu's Items for top-level data, or a
	/// parent item's Items below that. The renderer walks the same tree recursively as nested ul/li
	/// lists. An enabled item with no url gets a post back link whose argument is "ItemClick:"
	/// followed by the item's FullAddress.
	/// </summary>
	public class DataMenuItemEventArgs : EventArgs
	{
		public DataMenuItemEventArgs(DataMenuItem item) { Item = item; }
		public DataMenuItem Item { get; private set; }
	}

	public delegate void DataMenuItemEventHandler(object sender, DataMenuItemEventArgs e);

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class DataMenuAutoPostBackFlags : ObjectBase
	{
		public DataMenuAutoPostBackFlags(bool trackViewState) : base(trackViewState) { }

		[DefaultValue(AutoPostBackFlag.Off), NotifyParentProperty(true)]
		public AutoPostBackFlag ItemClick { get { return GetValue<AutoPostBackFlag>("IC", AutoPostBackFlag.Off); } set { SetValue("IC", value); } }

		[DefaultValue(AutoPostBackFlag.Off), NotifyParentProperty(true)]
		public AutoPostBackFlag ItemSelected { get { return GetValue<AutoPostBackFlag>("IS", AutoPostBackFlag.Off); } set { SetValue("IS", value); } }
	}

	public class DataMenuClientEvents : ClientEventsBase
	{
		public DataMenuClientEvents(WebControl owner, bool trackViewState) : base(owner, trackViewState) { }
	}

	/// <summary>Binds the menu's items to hierarchical data.</summary>
	public class DataMenuBindingManager : HierarchicalBindingManager
	{
		private readonly WebDataMenu _menu;

		/// <summary>
		/// The as-cast leaves _menu null for any other control, and both collection methods below
		/// rely on _menu.
		/// </summary>
		public DataMenuBindingManager(WebControl control) : base(control) { _menu = control as WebDataMenu; }

		protected override NavItemBinding CreateNavItemBinding() { return new DataMenuItemBinding(); }

		private DataBindingCollection _bindings;
		/// <summary>
		/// Created on first access and reused afterwards.
		/// </summary>
		public override DataBindingCollection DataBindings { get { return _bindings ?? (_bindings = new DataBindingCollection()); } }

		protected internal override System.Collections.IList CreateCollection(IDataObject parent)
		{
			// A null parent, or one that isn't a menu item, means the root level, so the menu's
			// own Items is returned.
			DataMenuItem item = parent as DataMenuItem;
			return item != null ? (System.Collections.IList)item.Items : _menu.Items;
		}

		protected internal override IDataObject CreateWebObject(System.Collections.IList collection)
		{
			// The item comes from the menu's CallCreateItem and is added to the collection before
			// it is returned, so the binder always fills an item already in the tree. The
			// collection must be a DataMenuItemCollection, as CreateCollection returns.
			DataMenuItem item = (DataMenuItem)_menu.CallCreateItem();
			((DataMenuItemCollection)collection).Add(item);
			return item;
		}
	}

	/// <summary>Renders the menu as nested lists; an item links to its url or posts back its click.</summary>
	internal class DataMenuRenderer : RendererBase
	{
		protected internal override void RenderContents(HtmlTextWriter writer)
		{
			WebDataMenu menu = (WebDataMenu)Control;
			AddStandardPropertiesToRender(writer);
			if (menu.CssClass.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, menu.CssClass);
			AddStyleAttributeToRender(writer);
			AddStandardAttributesToRender(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			RenderItems(writer, menu, menu.Items);
			writer.RenderEndTag();
		}

		internal void Initialize(HtmlTextWriter writer) { }

		internal void RenderContainer(DataMenuItemCollection items, HtmlTextWriter writer)
		{
			RenderItems(writer, (WebDataMenu)Control, items);
		}

		/// <summary>
		/// Renders only the item's children, as a nested list; the item itself is not written. A
		/// null item, or one without children, renders nothing.
		/// </summary>
		internal void RenderItem(DataMenuItem item, object parent, HtmlTextWriter writer, bool root)
		{
			if (item != null && item.HasChildren)
				RenderItems(writer, (WebDataMenu)Control, item.Items);
		}

		/// <summary>
		/// Each item with children opens a nested ul inside its own li, so depth in the output
		/// follows depth in Items. An invisible item is skipped together with its whole subtree.
		/// </summary>
		private void RenderItems(HtmlTextWriter writer, WebDataMenu menu, DataMenuItemCollection items)
		{
			writer.RenderBeginTag(HtmlTextWriterTag.Ul);
			foreach (DataMenuItem item in items)
			{
				if (!item.Visible)
					continue;
				writer.RenderBeginTag(HtmlTextWriterTag.Li);
				// Separators and templated items get no anchor; a separator writes only an hr.
				if (item.IsSeparator)
					writer.Write("<hr />");
				else if (item.HasTemplate)
					item.TemplateContainer.RenderControl(writer);
				else
				{
					// A disabled item or a disabled menu gets an anchor with no href, so it
					// renders as a link that cannot be followed.
					if (item.Enabled && menu.Enabled)
					{
						if (item.NavigateUrl.Length > 0)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Href, item.ResolvedNavigateUrl);
							// No target attribute is written for a url starting with
							// "javascript:", compared without regard to case.
							if (item.Target.Length > 0 && !item.NavigateUrl.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
								writer.AddAttribute(HtmlTextWriterAttribute.Target, item.Target);
						}
						else if (menu.Page != null)
							writer.AddAttribute(HtmlTextWriterAttribute.Href, menu.Page.ClientScript.GetPostBackClientHyperlink(menu, "ItemClick:" + item.FullAddress));
					}
					if (item.ToolTip.Length > 0)
						writer.AddAttribute(HtmlTextWriterAttribute.Title, item.ToolTip);
					writer.RenderBeginTag(HtmlTextWriterTag.A);
					if (item.ImageUrl.Length > 0)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Src, menu.ResolveClientUrl(item.ImageUrl));
						writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
						writer.RenderBeginTag(HtmlTextWriterTag.Img);
						writer.RenderEndTag();
					}
					writer.WriteEncodedText(item.Text);
					writer.RenderEndTag();
				}
				if (item.HasChildren)
					RenderItems(writer, menu, item.Items);
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
		}
	}
}
