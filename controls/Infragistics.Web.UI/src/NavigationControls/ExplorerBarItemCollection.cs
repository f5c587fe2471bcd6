using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Shared;
using Infragistics.Web.UI.Resources;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// A strongly typed collection of ExplorerBarItem objects.
	/// </summary>
	public class ExplorerBarItemCollection : ExplorerBarItemBaseCollection
	{
		#region Constructor
		public ExplorerBarItemCollection(ExplorerBarItemBase owner)
		{
			_owner = owner;
		} 
		#endregion //Constructor

		#region Properties
		[Browsable(false)]
		public ExplorerBarItemBase Owner
		{
			get
			{
				// Returns null when the stored owner is not an ExplorerBarItemBase.
				return _owner as ExplorerBarItemBase;
			}
		}

		/// <summary>
		/// Returns the item at the specified index.
		/// </summary>
		public new ExplorerBarItem this[int index]
		{
			get
			{
				return (ExplorerBarItem)base[index];
			}
			set
			{
				base[index] = value;
			}
		}
		#endregion //Properties

		#region Methods

		#region Add(ExplorerBarItem)
		/// <summary>
		/// Appends an item to the end of the collection.
		/// </summary>
		/// <param name="item">ExplorerBarItem instance is a child of the Items of another WebExplorerBarItem</param>
		public void Add(ExplorerBarItem item)
		{
			// The node is attached to the owner's tree first, then the wrapper is listed, so the
			// tree and the collection keep the same children; an item whose node is already in a
			// tree is attached again by this call.
			this.Owner.TreeNode.Nodes.Add(item.TreeNode);
			base.Add(item);
		}

		#endregion //Add(ExplorerBarItem)

		#region Add( 3 overloads )

		/// <summary>
		/// Adds a new item to this collection.
		/// </summary>
		public ExplorerBarItem Add( string text )
		{
			ExplorerBarItem item = new ExplorerBarItem( text );
			this.Add( item );
			return item;
		}

        /// <summary>
        /// Initializes a new instance of the ExplorerBarItem class with the specified text and value.
        /// and adds it to this collection.
        /// </summary>
        /// <param name="text">Text Display value of the ExplorerBarItemBase.</param>
        /// <param name="value">ExplorerBarItemBase's Value property.</param>
		public ExplorerBarItem Add( string text, string value )
		{
			ExplorerBarItem item = new ExplorerBarItem( text, value );
			this.Add( item );
			return item;
		}

        /// <summary>
        /// Initializes a new instance of the ExplorerBarItem class with the specified text, value, navigated url and item image url
        /// properties and adds it to this collection.
        /// </summary>
        /// <param name="text">Text Display value of the WebExplorerBarItem.</param>
        /// <param name="value">WebExplorerBarItem's Value property.</param>
        /// <param name="navigateUrl">URL to use when the WebExplorerBarItem is clicked.</param>
        /// <param name="imageUrl">URL to the image that is to be displayed on the WebExplorerBarItem.</param>
        public ExplorerBarItem Add( string text, string value, string navigateUrl, string imageUrl )
		{
			ExplorerBarItem item = new ExplorerBarItem( text, value, navigateUrl, imageUrl );
			this.Add( item );
			return item;
		} 
		#endregion //Add( overloads )

		#region Remove

		/// <summary>
		/// Removes this ExplorerBarItem from the collection.
		/// </summary>
		/// <param name="item">ExplorerBarItem instance.</param>
		public override bool Remove(ExplorerBarItemBase item)
		{
			// The node is detached before the wrapper is removed, mirroring Add; this runs even
			// when the item is not in this collection.
			this.Owner.TreeNode.Nodes.Remove( item.TreeNode );
			return base.Remove(item);
		} 

		#endregion //Remove

		/// <summary>
		/// Lists the wrapper without touching the tree, for a node that is already attached during
		/// data binding; adding it through Add would attach the node a second time.
		/// </summary>
		internal void AddOnNodeBound( ExplorerBarItem item )
		{
			base.Add( item );
		}

		#endregion //methods
	}
}
