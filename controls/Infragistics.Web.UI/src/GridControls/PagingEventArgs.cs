using System;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// EventArgs that contain data related to the paging behavior of the <see cref="Infragistics.Web.UI.GridControls.WebDataGrid"/>
    /// </summary>
    public class PagingEventArgs : EventArgs
    {
        /// <summary>
        /// -1 is the default; the constructor always overwrites it, so any index, even -1, comes
        /// only from the caller.
        /// </summary>
        private int _oldPageIndex = -1;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oldPageIndex">The index of the page that was active before the paging event is handled.</param>
        public PagingEventArgs(int oldPageIndex)
            : base()
        {
            _oldPageIndex = oldPageIndex;
        }

        /// <summary>
        /// Gets the index of the page that was active before the paging event is handled.
        /// </summary>
        public int OldPageIndex
        {
            // Read-only, so handlers see the page index as it was before paging.
            get { return _oldPageIndex; }
        }
    }
}
