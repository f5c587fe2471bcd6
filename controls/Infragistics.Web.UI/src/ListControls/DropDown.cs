// Missing drop-down classes written from their callers: the bot that takes the posted selection and raises the value
// and selection changed events, the renderer (a plain select, or a text box when the editable drop-down has no items),
// and the binding manager that creates items from data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using DataBinding = Infragistics.Web.UI.Framework.Data.DataBinding;

namespace Infragistics.Web.UI.ListControls
{
	/// <summary>Base bot of the list controls.</summary>
	public class ListBot : RunBot
	{
		public ListBot(IControlMain controlMain) : base(controlMain) { }

		/// <summary>The item at an address of the list control.</summary>
		protected ListItem ResolveItem(string address)
		{
			ListControl lc = Control as ListControl;
			return lc == null ? null : lc.ResolveItem(address);
		}

		/// <summary>Lets a list bot react to a client change of an item value; true applies it.</summary>
		protected virtual bool FormatCollectionEvent(ListItem item, int propIndex, object value)
		{
			return true;
		}
	}

	/// <summary>Run bot of the drop-down: applies the posted selection.</summary>
	public class DropDownBot : ListBot
	{
		private readonly WebDropDown _dropDown;
		private string _oldValue;
		private List<int> _oldSelection;

		public DropDownBot(IControlMain controlMain) : base(controlMain)
		{
			_dropDown = controlMain as WebDropDown;
		}

		/// <summary>Name of the posted field: the control's unique id.</summary>
		internal static bool UsesTextBox(WebDropDown dd)
		{
			return dd.DisplayMode == DropDownDisplayMode.DropDown && dd.Items.Count == 0 && !dd.EnableMultipleSelection;
		}

		private List<int> Selection()
		{
			List<int> list = new List<int>();
			for (int i = 0; i < _dropDown.Items.Count; i++)
				if (_dropDown.Items[i].Selected)
					list.Add(i);
			return list;
		}

		protected internal override bool HandleLoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			WebDropDown dd = _dropDown;
			string[] posted = postCollection.GetValues(dd.UniqueID);
			if (posted == null || !dd.Enabled || dd.DisplayMode == DropDownDisplayMode.ReadOnly || dd.DisplayMode == DropDownDisplayMode.ReadOnlyList)
				return false;
			_oldValue = dd.CurrentValue;
			_oldSelection = Selection();
			if (UsesTextBox(dd))
			{
				string text = posted[0] ?? string.Empty;
				if (text == (_oldValue ?? string.Empty))
					return false;
				dd.CurrentValue = text;
				EventList.Add(new Pair("value", null));
				return true;
			}
			List<int> selected = new List<int>();
			foreach (string p in posted)
				for (int i = 0; i < dd.Items.Count; i++)
					if (dd.Items[i].Value == p)
					{
						selected.Add(i);
						break;
					}
			bool same = selected.Count == _oldSelection.Count;
			for (int i = 0; same && i < selected.Count; i++)
				same = selected[i] == _oldSelection[i];
			if (same)
				return false;
			if (dd.EnableMultipleSelection)
			{
				for (int i = 0; i < dd.Items.Count; i++)
					dd.Items[i].Selected = selected.Contains(i);
				List<string> texts = new List<string>();
				foreach (int i in selected)
					texts.Add(dd.Items[i].Text);
				dd.CurrentValue = string.Join(dd.MultiSelectValueDelimiter, texts.ToArray());
			}
			else
				dd.SelectedItemIndex = selected.Count == 0 ? -1 : selected[0];
			EventList.Add(new Pair("selection", null));
			if (dd.CurrentValue != _oldValue)
				EventList.Add(new Pair("value", null));
			return true;
		}

		protected override void RaisePostDataChangedEvent()
		{
			foreach (Pair p in EventList)
			{
				string id = p.First as string;
				if (id == "selection")
				{
					List<DropDownItem> oldItems = new List<DropDownItem>();
					foreach (int i in _oldSelection)
						if (i < _dropDown.Items.Count)
							oldItems.Add(_dropDown.Items[i]);
					_dropDown.OnSelectionChanged(new DropDownSelectionChangedEventArgs(_dropDown.SelectedItems, oldItems));
				}
				else if (id == "value")
					_dropDown.OnValueChanged(new DropDownValueChangedEventArgs(_dropDown.CurrentValue, _oldValue));
			}
		}
	}

	/// <summary>Renders the drop-down as a select element (or a text box) posted under the control's unique id.</summary>
	public class DropDownRenderer : RendererBase
	{
		protected WebDropDown DropDown { get { return (WebDropDown)Control; } }

		protected internal override void RenderContents(HtmlTextWriter writer)
		{
			WebDropDown dd = DropDown;
			AddStandardPropertiesToRender(writer);
			writer.AddAttribute(HtmlTextWriterAttribute.Name, dd.UniqueID);
			if (dd.CssClass.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, dd.CssClass);
			AddStyleAttributeToRender(writer);
			AddStandardAttributesToRender(writer);
			bool readOnly = dd.DisplayMode == DropDownDisplayMode.ReadOnly || dd.DisplayMode == DropDownDisplayMode.ReadOnlyList;
			if (readOnly)
				writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
			if (dd.Page != null && (dd.AutoPostBackFlags.ValueChanged != AutoPostBackFlag.Off || dd.AutoPostBackFlags.SelectionChanged != AutoPostBackFlag.Off))
				writer.AddAttribute(HtmlTextWriterAttribute.Onchange, dd.Page.ClientScript.GetPostBackEventReference(dd, string.Empty));
			if (DropDownBot.UsesTextBox(dd))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
				writer.AddAttribute(HtmlTextWriterAttribute.Value, dd.CurrentValue ?? string.Empty);
				if (!string.IsNullOrEmpty(dd.NullText))
					writer.AddAttribute("placeholder", dd.NullText);
				writer.RenderBeginTag(HtmlTextWriterTag.Input);
				writer.RenderEndTag();
				return;
			}
			if (dd.EnableMultipleSelection)
				writer.AddAttribute(HtmlTextWriterAttribute.Multiple, "multiple");
			writer.RenderBeginTag(HtmlTextWriterTag.Select);
			RenderItems(writer, false);
			writer.RenderEndTag();
		}

		/// <summary>The options; an empty first option stands for "nothing selected".</summary>
		public void RenderItems(HtmlTextWriter writer, bool onlyNew)
		{
			WebDropDown dd = DropDown;
			bool any = false;
			for (int i = 0; i < dd.Items.Count && !any; i++)
				any = dd.Items[i].Selected;
			if (!any && !dd.EnableMultipleSelection)
			{
				// Saving the control state fills an empty editor with the first item's text; the unselected
				// entry posts no item, so it shows no item's name.
				string text = dd.CurrentValue ?? dd.NullText ?? string.Empty;
				for (int i = 0; i < dd.Items.Count; i++)
					if (dd.Items[i].Text == text)
						text = string.Empty;
				writer.AddAttribute(HtmlTextWriterAttribute.Value, string.Empty);
				writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
				writer.RenderBeginTag(HtmlTextWriterTag.Option);
				writer.WriteEncodedText(text);
				writer.RenderEndTag();
			}
			for (int i = 0; i < dd.Items.Count; i++)
			{
				DropDownItem item = dd.Items[i];
				if (!item.Visible)
					continue;
				writer.AddAttribute(HtmlTextWriterAttribute.Value, item.Value);
				if (item.Selected)
					writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
				if (item.Disabled)
					writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
				if (item.ToolTip.Length > 0)
					writer.AddAttribute(HtmlTextWriterAttribute.Title, item.ToolTip);
				writer.RenderBeginTag(HtmlTextWriterTag.Option);
				writer.WriteEncodedText(item.Text);
				writer.RenderEndTag();
			}
		}

		public void RenderLoadOnDemandItems(HtmlTextWriter writer)
		{
			RenderItems(writer, true);
		}

		/// <summary>Page links of the list (only when paging is on).</summary>
		public void RenderPager(HtmlTextWriter writer)
		{
			WebDropDown dd = DropDown;
			int pages = dd.PageCount;
			for (int i = 0; i < pages; i++)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.Write((i + 1).ToString(CultureInfo.InvariantCulture));
				writer.RenderEndTag();
			}
		}
	}

	/// <summary>Client rendering of the items is not available; the server renders them.</summary>
	public class DropDownClientRenderer : DropDownRenderer
	{
	}

	/// <summary>Creates drop-down items from the data source.</summary>
	public class DropDownDataBindingManager : DataBindingManager
	{
		private readonly WebDropDown _dropDown;

		public DropDownDataBindingManager(WebControl control) : base(control)
		{
			_dropDown = control as WebDropDown;
		}

		public override DataBinding GetDefaultBinding()
		{
			return _dropDown.ItemBinding;
		}

		protected internal override IList CreateCollection(IDataObject parent)
		{
			return _dropDown.Items;
		}

		protected internal override IDataObject CreateWebObject(IList collection)
		{
			DropDownItem item = (DropDownItem)_dropDown.CallCreateItem();
			_dropDown.Items.Add(item);
			return item;
		}

		protected internal override void OnItemBound(IDataObject dataObject)
		{
			_dropDown.OnItemBound(new DropDownItemBoundEventArgs((DropDownItem)dataObject));
		}
	}
}
