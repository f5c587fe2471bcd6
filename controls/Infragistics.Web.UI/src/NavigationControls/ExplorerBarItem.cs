using System.Web.UI.WebControls;
using Infragistics.Web.UI.Resources;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// Represents a single WebExplorerBarItem that is a child of another WebExplorerBarItem.
	/// </summary>
	public class ExplorerBarItem : ExplorerBarItemBase
	{
		#region Constructor
		public ExplorerBarItem()
		{
			
		}

		public ExplorerBarItem(string text)
            : base(text)
		{
			
		}

		public ExplorerBarItem(string text, string value)
            : base(text, value)
		{
			
		}

		public ExplorerBarItem(string text, string value, string navigateUrl, string imageUrl)
            : base(text, value, navigateUrl, imageUrl)
		{
			
		}

		/// <summary>
		/// Public here, unlike the base constructor, so callers can wrap an existing tree node
		/// directly.
		/// </summary>
		public ExplorerBarItem(DataTreeNode node)
            : base(node)
		{
			
		}
		#endregion //Constructor

		#region BackWardsCompat

		#region operator DataTreeNode

		/// <summary>
		/// Returns a DataTreeNode from the specified item.
		/// </summary>
		/// <param name="item">ExplorerBarItem object.</param>
		/// <returns>DataTreeNode</returns>
		public static implicit operator DataTreeNode(ExplorerBarItem item)
		{
			// Lets an item be passed where a DataTreeNode is expected; a null item throws.
			return item.TreeNode;
		}
		#endregion //operator DataTreeNode

		#endregion //BackWardsCompat
	}
}
