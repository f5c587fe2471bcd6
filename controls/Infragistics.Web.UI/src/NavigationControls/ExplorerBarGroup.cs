/*
 * Wraps an explorer-bar group around a DataTreeNode and keeps no state of its own: every value it
 * sets or gets is read from or written to that node. It adds a group content height setting and an
 * implicit conversion that hands back the wrapped node.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Resources;

namespace Infragistics.Web.UI.NavigationControls
{
	public class ExplorerBarGroup : ExplorerBarItemBase
	{
		#region Constructor
		public ExplorerBarGroup()
		{
		}

		public ExplorerBarGroup(string text)
            : base(text)
		{
			
		}

		public ExplorerBarGroup(string text, string value)
            : base(text, value)
		{
			
		}

		public ExplorerBarGroup(string text, string value, string navigateUrl, string imageUrl)
            : base(text, value, navigateUrl, imageUrl)
		{
			
		}

		/// <summary>
		/// Wraps an existing node as-is, while the other constructors go through the base class,
		/// which creates a fresh DataTreeNode.
		/// </summary>
		internal ExplorerBarGroup(DataTreeNode node)
            : base(node)
		{

		}
		#endregion //Constructor

		#region Properties

		#region GroupContentsHeight

		/// <summary>
		/// Gets or sets the height of the group content.
		/// </summary>
		[DefaultValue(typeof(Unit),"0")]
		[LocalizedDescription("LD_WEB_G_P_GroupContentsHeight")]
		[LocalizedCategory("LC_Appearance")]
		[PersistenceMode(PersistenceMode.Attribute)]
		public Unit GroupContentsHeight
		{
			get
			{
				// Stored on the node, so the height follows the node rather than this wrapper
				// object.
				return this.TreeNode.NodeContentsHeight;
			}
			set
			{
				this.TreeNode.NodeContentsHeight = value;				
			}
		}
		#endregion //GroupContentsHeight

		#endregion //Properties

		#region BackWardsCompat

		#region operator DataTreeNode

		/// <summary>
		/// Returns a DataTreeNode from the specified item.
		/// </summary>
		/// <param name="grp">ExplorerBarGroup object.</param>
		/// <returns>DataTreeNode</returns>
		public static implicit operator DataTreeNode(ExplorerBarGroup grp)
		{
			// Dereferences grp, so converting a null group throws NullReferenceException instead
			// of yielding null.
			return grp.TreeNode;
		}
		#endregion //operator DataTreeNode
		
		#endregion //BackWardsCompat
	}
}
