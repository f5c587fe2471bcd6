// Missing names the tree and menu bots and renderers use: their style roles, property ids, and the flag helper that
// packs an item's UI flags.
using System;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>Style roles of the tree (class = prefix + role name).</summary>
	public enum RoleIDs
	{
		Control, ControlActive, ControlDisabled, DataLoadingContainer, DataLoadingMessage, NodeGroup, NodeHolder, NodeImage, Node,
		NodeRoot, NodeParent, NodeSelected, NodeActive, NodeHover, NodeDisabled, InternalNodeEditor, DragMarkup, DropIndicator,
		DropTarget, DropInsertLine, NodeGroupDragDrop, NodeHolderDragDrop
	}

	/// <summary>Classes the tree renderer applies (class = prefix + name).</summary>
	public enum StyleClass
	{
		Container, DataLoadingMessage, DataLoadingMessageContent, DefaultNodeClass, DefaultNodeClassAlert, Disabled, Group, GroupDrag,
		Image, Node, NodeDrag, NodeParent, Selected
	}

	/// <summary>Indexes of tree values kept on its bot.</summary>
	internal static class TreePropertyIDs
	{
		internal const int DragMode = 20, EnableDropInsertion = 21;
	}

	/// <summary>Positional client properties of the tree bot.</summary>
	internal static class DataTreeBotProps
	{
		internal const int IsClientStateDirty = 0, PropCount = 1;
	}

}

namespace Infragistics.Web.UI.Framework
{
	/// <summary>Style roles of the menu (class = prefix + name).</summary>
	public enum ControlStyle
	{
		CssClass, MenuGroupHorizontal, MenuGroupHorizontalRoot, MenuGroupVertical, MenuGroupVerticalRoot, MenuHorizontalActive,
		MenuHorizontalDisabled, MenuItemHorizontal, MenuItemHorizontalActive, MenuItemHorizontalDisabled, MenuItemHorizontalHover,
		MenuItemHorizontalIcon, MenuItemHorizontalLink, MenuItemHorizontalParent, MenuItemHorizontalParentLink, MenuItemHorizontalRoot,
		MenuItemHorizontalRootActive, MenuItemHorizontalRootDisabled, MenuItemHorizontalRootHover, MenuItemHorizontalRootLink,
		MenuItemHorizontalRootSelected, MenuItemHorizontalSelected, MenuItemVertical, MenuItemVerticalActive, MenuItemVerticalDisabled,
		MenuItemVerticalHover, MenuItemVerticalIcon, MenuItemVerticalLink, MenuItemVerticalParent, MenuItemVerticalParentLink,
		MenuItemVerticalRoot, MenuItemVerticalRootActive, MenuItemVerticalRootDisabled, MenuItemVerticalRootHover,
		MenuItemVerticalRootLink, MenuItemVerticalRootSelected, MenuItemVerticalSelected, MenuVerticalActive, MenuVerticalDisabled
	}

	/// <summary>Packs and reads the UI flags of an item (two bits per flag: not set, true, false).</summary>
	public static class StateBot
	{
		public static int CalculateFlags(params object[] flags)
		{
			int result = 0;
			for (int i = 0; i < flags.Length; i++)
			{
				int v = 0;
				if (flags[i] is DefaultableBoolean)
					v = (int)(DefaultableBoolean)flags[i];
				else if (flags[i] is bool)
					v = (bool)flags[i] ? (int)DefaultableBoolean.True : (int)DefaultableBoolean.False;
				result |= (v & 3) << (i * 2);
			}
			return result;
		}

		public static bool CheckBoolFlag(int flags, ClientUIFlags flag)
		{
			return ((flags >> ((int)flag * 2)) & 3) == (int)DefaultableBoolean.True;
		}
	}
}
