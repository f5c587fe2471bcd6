// Missing tab-control types written from their callers: enums, events, add-new-item css classes, and the tab's bot
// and renderer. The tabs render as plain HTML: a row of tab headers and the tab panes; a small inline script switches
// panes and records the selected index in the hidden input the WebTab reads back (ClientID + ".i").
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Declares the tab control's enums, event arguments and delegates, plus the two classes that
	/// run a WebTab. TabBot reads the selected index back from the posted hidden input, and
	/// TabRenderer writes that input, the header links and the panes. Both find the input through
	/// GetInputID and use only the leading integer of its value: the click script writes a bare
	/// index, and the bot also accepts an "index:rest" form. A changed index is applied in
	/// HandleLoadPostData but reported later, in RaisePostDataChangedEvent, through the indexes the
	/// bot keeps between the two calls.
	/// </summary>
	public enum TabsOverflow { Reduce = 0, ScrollButtons = 1, MultiRow = 2 }
	public enum TabVerticalTextMode { LineBreaks = 0, Rotate = 1 }
	public enum TabTextOverflow { Clip = 0, Truncate = 1, Ellipsis = 2 }
	public enum TabImageAlignment { Leading = 0, Trailing = 1 }
	public enum TabDisplayMode { SingleRow = 0, MultiRow = 1, Scrollable = 2 }
	public enum TabLocation { TopLeft = 0, TopRight = 1, BottomLeft = 2, BottomRight = 3, LeftTop = 4, LeftBottom = 5, RightTop = 6, RightBottom = 7 }

	public class TabSelectedIndexChangedEventArgs : EventArgs
	{
		public TabSelectedIndexChangedEventArgs(int oldIndex, int newIndex) { OldIndex = oldIndex; NewIndex = newIndex; }
		public int OldIndex { get; private set; }
		public int NewIndex { get; private set; }
	}

	public class TabItemEventArgs : EventArgs
	{
		public TabItemEventArgs(ContentTabItem tabItem) { TabItem = tabItem; }
		public ContentTabItem TabItem { get; private set; }
	}

	public delegate void TabSelectedIndexChangedEventHandler(object sender, TabSelectedIndexChangedEventArgs e);
	public delegate void TabItemClosedEventHandler(object sender, TabItemEventArgs e);
	public delegate void TabItemAddedEventHandler(object sender, TabItemEventArgs e);
	public delegate void TabItemsMovedEventHandler(object sender, EventArgs e);

	/// <summary>Css classes of the add-new-tab item, stored with the owner under their own prefix.</summary>
	public class TabAddNewItemCssClasses : TabItemCssClasses
	{
		internal TabAddNewItemCssClasses(object owner, string id) : base(owner, id) { }
	}

	/// <summary>Run bot of the WebTab: reads the selected index posted in the hidden input.</summary>
	internal class TabBot : RunBot
	{
		private readonly WebTab _tab;
		/// <summary>
		/// Carry the change from HandleLoadPostData to RaisePostDataChangedEvent; both stay -1
		/// until a post changes the index.
		/// </summary>
		private int _oldIndex = -1, _newIndex = -1;

		public TabBot(IControlMain controlMain) : base(controlMain)
		{
			// The as-cast leaves _tab null for any control that isn't a WebTab, and every member
			// below reads _tab.
			_tab = controlMain as WebTab;
		}

		/// <summary>Location and orientation are read when rendering; nothing is cached.</summary>
		internal void ResetLocationAndOrientation() { }

		protected internal override bool HandleLoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// The key comes from GetInputID, not from postDataKey, so the value read is the hidden
			// input the renderer writes.
			string value = postCollection[_tab.GetInputID()];
			if (string.IsNullOrEmpty(value))
				return false;
			// Only the text before the first colon is parsed, so "2:abc" gives 2. A colon at
			// position 0 sends the whole value to the parse, which fails, so the method returns
			// false.
			int colon = value.IndexOf(':');
			int index;
			if (!int.TryParse(colon > 0 ? value.Substring(0, colon) : value, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
				return false;
			int old = _tab.SelectedIndex;
			// Unchanged, negative or out-of-range indexes are ignored. With 3 tabs, a posted 3 or
			// -1 returns false and leaves SelectedIndex as it was.
			if (index == old || index < 0 || index >= _tab.Tabs.Count)
				return false;
			_tab.SelectedIndex = index;
			_oldIndex = old;
			_newIndex = index;
			// Returning true reports changed post data; the "sel" marker tells
			// RaisePostDataChangedEvent which event to raise.
			EventList.Add(new Pair("sel", null));
			return true;
		}

		protected override void RaisePostDataChangedEvent()
		{
			// Raises SelectedIndexChanged once for each "sel" entry, each time with the same
			// stored old and new indexes.
			foreach (Pair p in EventList)
				if ((string)p.First == "sel")
					_tab.OnSelectedIndexChanged(new TabSelectedIndexChangedEventArgs(_oldIndex, _newIndex));
		}
	}

	/// <summary>Renders the tab headers and panes as plain HTML.</summary>
	internal class TabRenderer : RendererBase
	{
		/// <summary>
		/// Inside the control's div it writes the hidden input, then a header row of links when
		/// VisibleHeader is set, then one div per tab when VisibleContent is set. Only the pane at
		/// SelectedIndex is shown.
		/// </summary>
		protected internal override void RenderContents(HtmlTextWriter writer)
		{
			WebTab tab = (WebTab)Control;
			string id = tab.ClientID;
			int selected = tab.SelectedIndex;
			AddStandardPropertiesToRender(writer);
			if (tab.CssClass.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, tab.CssClass);
			AddStyleAttributeToRender(writer);
			AddStandardAttributesToRender(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			// The input goes out holding GetInputValue and comes back holding the clicked index,
			// which TabBot parses.
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, tab.GetInputID());
			writer.AddAttribute(HtmlTextWriterAttribute.Name, tab.GetInputID());
			writer.AddAttribute(HtmlTextWriterAttribute.Value, tab.GetInputValue());
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();

			// With post back on, a header click sets the input and posts back with the argument
			// "sel"; otherwise the click switches panes in the browser only.
			bool postBack = tab.AutoPostBackFlags.SelectedIndexChanged != AutoPostBackFlag.Off;
			if (tab.VisibleHeader)
			{
				writer.AddStyleAttribute("border-bottom", "1px solid #999");
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				for (int i = 0; i < tab.Tabs.Count; i++)
				{
					ContentTabItem item = (ContentTabItem)tab.Tabs[i];
					// Hidden tabs get no header but keep their index, so header ids and the index
					// written to the input still match positions in Tabs. Their panes are still
					// rendered below.
					if (item.Hidden)
						continue;
					// Example: for tab 2 the script sets the input to "2". The client-side branch
					// then loops k over every tab: it shows <id>_pane2 and bolds <id>_hdr2, and it
					// hides and unbolds the rest.
					string script = "var t=document.getElementById('" + id + "');var inp=document.getElementById('" + tab.GetInputID() + "');inp.value='" + i.ToString(CultureInfo.InvariantCulture) + "';";
					if (postBack && tab.Page != null)
						script += tab.Page.ClientScript.GetPostBackEventReference(tab, "sel") + ";";
					else
						script += "for(var k=0;k<" + tab.Tabs.Count.ToString(CultureInfo.InvariantCulture) + ";k++){var p=document.getElementById('" + id + "_pane'+k);if(p)p.style.display=(k==" + i.ToString(CultureInfo.InvariantCulture) + "?'':'none');var h=document.getElementById('" + id + "_hdr'+k);if(h)h.style.fontWeight=(k==" + i.ToString(CultureInfo.InvariantCulture) + "?'bold':'normal');}";
					// Returning false stops the browser from following href "#" after the script
					// runs.
					script += "return false;";
					writer.AddAttribute(HtmlTextWriterAttribute.Id, id + "_hdr" + i.ToString(CultureInfo.InvariantCulture));
					writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
					// A disabled tab or a disabled control renders the link without onclick, so
					// clicking it cannot change the selection.
					if (item.Enabled && tab.Enabled)
						writer.AddAttribute(HtmlTextWriterAttribute.Onclick, script);
					if (item.ToolTip.Length > 0)
						writer.AddAttribute(HtmlTextWriterAttribute.Title, item.ToolTip);
					writer.AddStyleAttribute("display", "inline-block");
					writer.AddStyleAttribute("padding", "3px 8px");
					writer.AddStyleAttribute("font-weight", i == selected ? "bold" : "normal");
					writer.RenderBeginTag(HtmlTextWriterTag.A);
					if (item.ImageUrl.Length > 0)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Src, tab.ResolveClientUrl(item.ImageUrl));
						writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
						writer.RenderBeginTag(HtmlTextWriterTag.Img);
						writer.RenderEndTag();
					}
					writer.WriteEncodedText(item.Text);
					writer.RenderEndTag();
				}
				writer.RenderEndTag();
			}
			if (tab.VisibleContent)
			{
				for (int i = 0; i < tab.Tabs.Count; i++)
				{
					ContentTabItem item = (ContentTabItem)tab.Tabs[i];
					writer.AddAttribute(HtmlTextWriterAttribute.Id, id + "_pane" + i.ToString(CultureInfo.InvariantCulture));
					// Every pane is rendered, the unselected ones with display:none, so the client
					// script can show any pane without a round trip.
					if (i != selected)
						writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
					writer.RenderBeginTag(HtmlTextWriterTag.Div);
					item.RenderControl(writer);
					writer.RenderEndTag();
				}
			}
			writer.RenderEndTag();
		}
	}
}
