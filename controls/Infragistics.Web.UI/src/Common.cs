// Missing types of the Infragistics.Web.UI namespace written from their callers (library parts and web pages).
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI
{
	public enum DefaultableBoolean { NotSet = 0, Default = 0, True = 1, False = 2 }

	public enum CheckBoxState { Unchecked = 0, Checked = 1, Partial = 2, Indeterminate = Partial }

	/// <summary>Names of the design-time assembly the editor attributes point to.</summary>
	internal static class AssemblyRef
	{
		internal const string ASSEMBLYREF_WEBDESIGN = "Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
		internal const string D = ASSEMBLYREF_WEBDESIGN;
	}

	public enum AnimationEquationType { Linear = 0, EaseIn = 1, EaseOut = 2, EaseInOut = 3, Bounce = 4 }

	public enum ContentOverflow { Auto = 0, Hidden = 1, Scroll = 2, Visible = 3 }

	public enum SlideDirection { Automatic = 0, Auto = 0, Down = 1, Up = 2, Left = 3, Right = 4, BottomRight = 5, TopRight = 6, BottomLeft = 7, Horizontal = 8 }

	/// <summary>
	/// Naming container into which a template is instantiated; carries the object (data item) it stands for.
	/// </summary>
	[ToolboxItem(false)]
	public class TemplateContainer : WebControl, INamingContainer, IDataItemContainer
	{
		private object _owner;
		private object _dataItem;
		private int _index;

		public TemplateContainer() : base(HtmlTextWriterTag.Div) { }

		public TemplateContainer(object owner) : this()
		{
			_owner = owner;
		}

		/// <summary>Drops the view state posted back for child controls not created yet (a grid
		/// building its rows' cell containers again from the data).</summary>
		internal void ClearPendingChildViewState()
		{
			ClearChildViewState();
		}

		public TemplateContainer(object owner, object dataItem, int index) : this(owner)
		{
			_dataItem = dataItem;
			_index = index;
		}

		/// <summary>The object the template belongs to (control, item, row ...).</summary>
		public object Item
		{
			get { return _owner; }
			set { _owner = value; }
		}

		public object Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>The data item bound to the template; falls back to the owner's DataItem when there is one.</summary>
		public virtual object DataItem
		{
			get
			{
				if (_dataItem != null)
					return _dataItem;
				if (_owner != null)
				{
					System.Reflection.PropertyInfo pi = _owner.GetType().GetProperty("DataItem");
					if (pi != null && pi.GetIndexParameters().Length == 0 && _owner != this)
						return pi.GetValue(_owner, null);
				}
				return null;
			}
			set { _dataItem = value; }
		}

		public int DataItemIndex
		{
			get { return _index; }
			set { _index = value; }
		}

		public int DisplayIndex { get { return _index; } }

		/// <summary>Renders only the template's content, no wrapping element.</summary>
		protected override void Render(HtmlTextWriter writer)
		{
			RenderContents(writer);
		}
	}
}
