/*
 * Connects framework data binding to the image viewer, so that bound records become ImageItem
 * objects in the viewer's own Items collection. The overrides supply that collection as the target
 * list and create each item through the viewer before adding it there. They also forward the
 * item-bound notification to the viewer, wrapped in ImageItemEventArgs, and return the viewer's
 * ImageItemBinding as the default mapping.
 */
using System.Collections;
using System.Web.UI.WebControls;
using System.Diagnostics.CodeAnalysis;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using DataBinding = Infragistics.Web.UI.Framework.Data.DataBinding;

namespace Infragistics.Web.UI.ListControls
{
    public class ImageViewerDataBindingManager : Infragistics.Web.UI.Framework.Data.DataBindingManager
    {
		#region Member Variables

        private WebImageViewer _imageViewer;
		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ImageViewerDataBindingManager"/> instance.
		/// </summary>
		/// <param name="control">The web control.</param>
        public ImageViewerDataBindingManager( System.Web.UI.WebControls.WebControl control )
            : base(control) 
        {
            // The as cast leaves this null for any other WebControl. Every override below
            // dereferences it, so the control passed in must be a WebImageViewer.
            _imageViewer = control as WebImageViewer;
        }
        #endregion //Constructor

        #region Base Class Overrides




        protected internal override IList CreateCollection(IDataObject parent)
        {
            // The parent is ignored, so every item lands in the one flat Items collection.
            return _imageViewer.Items;
        }

        protected internal override IDataObject CreateWebObject(IList collection)
        {
            // The collection must be an ImageItemCollection, such as the Items list returned by
            // CreateCollection; otherwise this is null and the Add below throws.
            ImageItemCollection imageItemCollection = collection as ImageItemCollection;

            CollectionUIObject dataObject = _imageViewer.CallCreateItem();
            imageItemCollection.Add(dataObject as ImageItem);

            return dataObject;
        }

        protected internal override void OnItemBound(IDataObject dataObject)
        {
            _imageViewer.CallOnItemBound(new ImageItemEventArgs(dataObject as ImageItem));
        }


        public override DataBinding GetDefaultBinding()
        {
            return _imageViewer.ImageItemBinding;
        }

        #endregion
    }
}
