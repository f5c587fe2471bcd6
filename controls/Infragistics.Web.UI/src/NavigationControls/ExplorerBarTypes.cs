// Missing explorer bar types written from their callers: enums, event delegates, the groups collection (each group is
// a top-level node of the bar's internal tree) and the design-time marker attributes.
using System;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.NavigationControls
{
	public enum ExplorerBarItemType { Unknown = 0, ExplorerBarGroup = 1, ExplorerBarItem = 2 }
	public enum GroupExpandBehavior { AnyExpandable = 0, SingleExpanded = 1, AllExpanded = 2 }
	public enum GroupExpandAction { HeaderClick = 0, ExpandButtonClick = 1 }
	public enum AnimationEquationTypes { Linear = 0, EaseIn = 1, EaseOut = 2, EaseInOut = 3, Bounce = 4 }

	public delegate void ExplorerBarItemClickEventHandler(object sender, ExplorerBarItemClickEventArgs e);
	public delegate void ExplorerBarItemSelectedEventHandler(object sender, ExplorerBarItemSelectedEventArgs e);
	public delegate void ExplorerBarGroupEventHandler(object sender, ExplorerBarGroupEventArgs e);
	public delegate void ExplorerBarItemEventHandler(object sender, ExplorerBarItemEventArgs e);

	/// <summary>The groups of an explorer bar; each group is a top-level node of the bar's internal tree.</summary>
	public class ExplorerBarGroupCollection : ExplorerBarItemBaseCollection
	{
		private readonly WebExplorerBar _bar;

		public ExplorerBarGroupCollection(WebExplorerBar owner)
		{
			_bar = owner;
			_owner = owner;
			Control = owner;
		}

		public new ExplorerBarGroup this[int index]
		{
			get { return (ExplorerBarGroup)base[index]; }
			set { base[index] = value; }
		}

		public void Add(ExplorerBarGroup group)
		{
			_bar.InternalTree.Nodes.Add(group.TreeNode);
			base.Add(group);
		}

		public ExplorerBarGroup Add(string text)
		{
			ExplorerBarGroup g = new ExplorerBarGroup(text);
			Add(g);
			return g;
		}

		public ExplorerBarGroup Add(string text, string value)
		{
			ExplorerBarGroup g = new ExplorerBarGroup(text, value);
			Add(g);
			return g;
		}

		/// <summary>Adds a group whose node the tree already created while binding.</summary>
		internal void AddOnNodeBound(ExplorerBarGroup group)
		{
			base.Add(group);
		}

		/// <summary>True when a group is expanded.</summary>
		internal bool IsExpandedGroupAdded
		{
			get
			{
				foreach (ExplorerBarItemBase g in this)
					if (g.Expanded)
						return true;
				return false;
			}
		}

		/// <summary>Leaves only the first expanded group expanded.</summary>
		internal void EnsureSingleExpanded()
		{
			bool found = false;
			foreach (ExplorerBarItemBase g in this)
			{
				if (g.Expanded && found)
					g.Expanded = false;
				else if (g.Expanded)
					found = true;
			}
		}

		internal void ExpandFirstEnabledGroup()
		{
			foreach (ExplorerBarItemBase g in this)
				if (g.Enabled)
				{
					g.Expanded = true;
					return;
				}
		}
	}

	/// <summary>Style roles of the explorer bar groups (class = prefix + name).</summary>
	public enum ExplorerBarRoles { Group, GroupActive, GroupDisabled, GroupHover, GroupSelected }

	/// <summary>Classes the explorer bar applies (class = prefix + name).</summary>
	public enum ExplorerBarStyles
	{
		ExplorerBar, Group, GroupActive, GroupContainer, GroupDisabled, GroupExpand, GroupExpandable, GroupHover, GroupItem, GroupSelected,
		GroupText, Item, ItemActive, ItemDisabled, ItemGroup, ItemHover, ItemImage, ItemLink, ItemSelected, ItemText
	}

	/// <summary>Template container of tree nodes: its Item is the node.</summary>
	[ToolboxItem(false)]
	public class TemplateContainer : Infragistics.Web.UI.TemplateContainer
	{
		public TemplateContainer() { }
		public TemplateContainer(object owner) : base(owner) { }
		public TemplateContainer(object owner, object dataItem, int index) : base(owner, dataItem, index) { }

		public new DataTreeNode Item { get { return base.Item as DataTreeNode; } }
	}

	public enum InvocationType { EventDelegate = 0, Method = 1 }

	/// <summary>Design-time description of an event the designer can wire quickly.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class HasQuickDefinedEventAttribute : Attribute
	{
		public HasQuickDefinedEventAttribute(string eventName, string category, string handlerType, string argsType)
		{
			EventName = eventName; Category = category; HandlerType = handlerType; ArgsType = argsType;
		}
		public string EventName { get; private set; }
		public string Category { get; private set; }
		public string HandlerType { get; private set; }
		public string ArgsType { get; private set; }
		public int Iteration { get; set; }
		public InvocationType InvocationType { get; set; }
		public string LocalizationIdDescription { get; set; }
	}

	/// <summary>Design-time marker: an enum value the property also accepts.</summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public sealed class HasDefinedEnumValueAttribute : Attribute
	{
		public HasDefinedEnumValueAttribute(Type enumType, string value) { EnumType = enumType; Value = value; }
		public Type EnumType { get; private set; }
		public string Value { get; private set; }
	}
}
