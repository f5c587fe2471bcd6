using System.Web.UI;
using DataBinding = Infragistics.Web.UI.Framework.Data.DataBinding;
using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// Represents a collection of <see cref="ExplorerBarItemBinding"> objects</see>
	/// </summary>
	public class ExplorerBarDataBindingCollection : Infragistics.Web.UI.Framework.Data.DataBindingCollection
	{
		/// <summary>
		/// The bar whose internal tree gets a mirrored copy of every binding.
		/// </summary>
		private WebExplorerBar _weBar;

		/// <summary>
		/// Initializes the collection for the specified explorer bar.
		/// </summary>
		/// <param name="weBar">The explorer bar that owns the collection.</param>
		public ExplorerBarDataBindingCollection(WebExplorerBar weBar)
		{
			_weBar = weBar;
		}
		
		/// <summary>
		/// Adds a ExplorerBarItemBinding to an internal collection of bindings.
		/// </summary>
		/// <param name="binding">DataBinding to add</param>
		public override void Add(DataBinding binding)
		{
			// Each binding is kept in both lists; add and remove must stay paired so the two do
			// not drift apart.
			base.Add( binding );
			// The binding must be an ExplorerBarItemBinding, or this cast throws after the local
			// add has already happened.
			_weBar.InternalTree.DataBindings.Add( (DataTreeNodeBinding)(ExplorerBarItemBinding)binding );
		}

        /// <summary>
        /// Removes the specified DataBinding from the collection.
        /// </summary>
        /// <param name="binding">The DataBinding to remove</param>
        public override void Remove(DataBinding binding)
        {
            base.Remove(binding);
            // Same cast rule as in Add.
            _weBar.InternalTree.DataBindings.Remove((DataTreeNodeBinding)(ExplorerBarItemBinding)binding);
        }
	}
}
