using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Shared;

namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// SplitterPaneCollection is a collection of the SplitterPane that make up the Splitter control.
    /// </summary>
    public class SplitterPaneCollection : LayoutPaneCollection
    {
        /// <summary>
        /// The property returns null when the owning control is not a WebSplitter, because it uses
        /// "as" instead of a cast.
        /// </summary>
        internal WebSplitter WebSplitter { get { return this.ControlMain as WebSplitter; } }

        /// <summary>
        /// Adds a new <b>SplitterPane</b> to the pane collection.
        /// </summary>
        /// <returns>The newly created <b>SplitterPane</b>.</returns>
        /// <seealso cref="Clear" />
        /// <seealso cref="Remove" />
        /// <seealso cref="WebSplitter"/>.
        public SplitterPane Add()
        {
            // The cast throws InvalidCastException if CreateLayoutPane produces something other
            // than a SplitterPane.
            SplitterPane control = (SplitterPane)CreateLayoutPane();

            // The pane goes through the typed Add overload, so both Add methods share a single
            // path into InternalAdd.
            this.Add(control);

            return control;
        }

        /// <summary>
        /// Adds the specified <b>SplitterPane</b> object to the <b>SplitterPaneCollection</b> object.
        /// </summary>
        /// <param name="pane">The <b>SplitterPane</b> object to add to the collection.</param>
        /// <seealso cref="Insert"/>
        public void Add(SplitterPane pane)
        {
            this.InternalAdd(pane);
        }

        /// <summary>
        /// Insert the specified object at a given position in the collection.
        /// </summary>
        /// <param name="index">The zero-based index indicating where to insert the <b>SplitterPane</b> object.</param>
        /// <param name="pane">The <b>SplitterPane</b> object to insert.</param>
        public void Insert(int index, SplitterPane pane)
        {
            // An index is passed straight to the base insert, so any range checking is done there.
            base.InternalInsert(index, pane);
        }

        /// <summary>
        /// Removes the specified <b>SplitterPane</b> object from the <b>SplitterPaneCollection</b> object.
        /// </summary>
        /// <param name="pane">The <b>SplitterPane</b> object to remove from the collection.</param>
        public void Remove(SplitterPane pane)
        {
            base.Remove(pane);
        }

        /// <summary>
        /// Gets the index of the item specified in the collection
        /// </summary>
        /// <param name="pane">The <b>SplitterPane</b> object contained within the collection.</param>
        /// <returns>The index of the specified object.</returns>
        public int IndexOf(SplitterPane pane)
        {
            return base.IndexOf(pane);
        }

        /// <summary>
        /// Determines whether the specified item exists in the collection.
        /// </summary>
        /// <param name="pane">The <b>SplitterPane</b> object contained within the collection.</param>
        /// <returns>True if the collection contains the specified object.</returns>
        public bool Contains(SplitterPane pane)
        {
            return base.Contains(pane);
        }

        /// <summary>
        /// Gets the item at the specified index in the <see cref="SplitterPaneCollection"/>.
        /// </summary>
        /// <param name="index">A zero-based index of the element to locate in the <b>SplitterPaneCollection</b>. </param>
        /// <returns>The <b>SplitterPane</b> object positioned at the specified index within the <b>SplitterPaneCollection</b> object.</returns>
        /// <seealso cref="Count"/>
        /// <seealso cref="Remove"/>.
        public new SplitterPane this[int index]
        {
            get
            {
                // The cast throws if the slot holds a pane that is not a SplitterPane.
                return (SplitterPane)base[index];
            }
            set
            {
                base[index] = value;
            }
        }
    }
}
