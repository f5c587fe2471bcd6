using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// Specifies a collection of file upload extension definitions
    /// </summary>
    public class FileUploadExtensionCollection : ClientObjectCollection
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FileUploadExtensionCollection"/> class.
        /// </summary>
        public FileUploadExtensionCollection()
            : base()
        {
        } // FileUploadExtensionCollection


        /// <summary>
        /// Initializes a new instance of the <see cref="FileUploadExtensionCollection"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public FileUploadExtensionCollection(WebUpload owner)
            : base(owner)
        {
        } // FileUploadExtensionCollection
        #endregion

        #region Methods

        #region Add
        /// <summary>
        /// Adds an Extension object to the collection.
        /// </summary>
        /// <param name="item">The Extension object to add.</param>
        public void Add(FileUploadExtension item)
        {
            // This typed wrapper limits what can be added to FileUploadExtension items. The
            // storing and state handling are done by ClientObjectCollection.
            base.Add(item);
        } // Add
        #endregion // Add

        #region IndexOf
        /// <summary>
        /// Searches for the specified Extension object and returns the zero-based index of the first occurrence within the entire collection.
        /// </summary>
        /// <param name="item">The Extension object to locate. The value can be null.</param>
        public int IndexOf(FileUploadExtension item)
        {
            // This returns the index of the first match, as the summary above states.
            return base.IndexOf(item);
        } // IndexOf
        #endregion // IndexOf

        #region Insert
        /// <summary>
        /// Inserts a Extension object into the collection.
        /// </summary>
        /// <param name="index">The zero-based index location where item should be inserted.</param>
        /// <param name="item">The Extension object to insert. The value can be null.</param>
        public void Insert(Int32 index, FileUploadExtension item)
        {
            // Passing a null item is allowed here, and a null item would then be stored in the
            // collection.
            base.Insert(index, item);
        } // Insert
        #endregion // Insert

        #region Contains
        /// <summary>
        /// Determines whether an element is in the Systems.Collections.IList.
        /// </summary>
        /// <param name="item">The object to locate in the List. The value can be null.</param>
        public bool Contains(FileUploadExtension item)
        {
            return base.Contains(item);
        } // Contains
        #endregion // Contains

        #region Remove
        /// <summary>
        /// Removes the first occurrence of a specific object from the Systems.Collections.IList.
        /// </summary>
        /// <param name="item">The Extension object to remove from the List.</param>
        public void Remove(FileUploadExtension item)
        {
            base.Remove(item);
        } // Remove
        #endregion // Remove


        #endregion // Methods

        #region Items
        /// <summary>
        /// Gets or sets the object at the specified index.
        /// </summary>
        public new FileUploadExtension this[Int32 index]
        {
            get
            {
                // This cast would fail if an item of any other type had been placed in the
                // underlying list.
                return (FileUploadExtension)List[index];
            }
            set
            {
                // The setter replaces an item by removing it and then inserting the new one at the
                // same index, so the base collection sees a removal followed by an insertion. An
                // index that is out of range fails at the RemoveAt call.
                base.RemoveAt(index);
                base.Insert(index, value);
            }
        }
        #endregion // Items

        

    }
}
