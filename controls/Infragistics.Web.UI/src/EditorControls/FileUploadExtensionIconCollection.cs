using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// Specifies a collection of file upload extension icon definitions
    /// </summary>
    public class FileUploadExtensionIconCollection : ClientObjectCollection
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FileUploadExtensionIconCollection"/> class.
        /// </summary>
        public FileUploadExtensionIconCollection()
            : base()
        {
        } // FileUploadExtensionIconCollection


        /// <summary>
        /// Initializes a new instance of the <see cref="FileUploadExtensionIconCollection"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public FileUploadExtensionIconCollection(WebUpload owner)
            : base(owner)
        {
        } // FileUploadExtensionIconCollection
        #endregion

        #region Methods

        #region Add
        /// <summary>
        /// Adds an extension icon object to the collection.
        /// </summary>
        /// <param name="item">The extension icon object to add.</param>
        public void Add(FileUploadExtensionIcon item)
        {
            // This typed wrapper accepts only FileUploadExtensionIcon items. Storage and state
            // handling are done by ClientObjectCollection.
            base.Add(item);
        } // Add
        #endregion // Add

        #region IndexOf
        /// <summary>
        /// Searches for the specified extension icon object and returns the zero-based index of the first occurrence within the entire collection.
        /// </summary>
        /// <param name="item">The extension icon object to locate. The value can be null.</param>
        public int IndexOf(FileUploadExtensionIcon item)
        {
            return base.IndexOf(item);
        } // IndexOf
        #endregion // IndexOf

        #region Insert
        /// <summary>
        /// Inserts an extension icon object into the collection.
        /// </summary>
        /// <param name="index">The zero-based index location where item should be inserted.</param>
        /// <param name="item">The extension icon object to insert. The value can be null.</param>
        public void Insert(Int32 index, FileUploadExtensionIcon item)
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
        public bool Contains(FileUploadExtensionIcon item)
        {
            return base.Contains(item);
        } // Contains
        #endregion // Contains

        #region Remove
        /// <summary>
        /// Removes the first occurrence of a specific object from the Systems.Collections.IList.
        /// </summary>
        /// <param name="item">The extension icon object to remove from the List.</param>
        public void Remove(FileUploadExtensionIcon item)
        {
            base.Remove(item);
        } // Remove
        #endregion // Remove


        #endregion // Methods

        #region Items
        /// <summary>
        /// Gets or sets the object at the specified index.
        /// </summary>
        public new FileUploadExtensionIcon this[Int32 index]
        {
            get
            {
                // This cast would fail if an item of any other type had been placed in the
                // underlying list.
                return (FileUploadExtensionIcon)List[index];
            }
            set
            {
                // The setter replaces an item by removing it and then inserting the new one at the
                // same index. An index that is out of range fails at the RemoveAt call, before
                // anything is inserted.
                base.RemoveAt(index);
                base.Insert(index, value);
            }
        }
        #endregion // Items



    }
}
