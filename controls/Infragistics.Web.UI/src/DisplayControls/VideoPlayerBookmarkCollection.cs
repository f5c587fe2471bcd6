namespace Infragistics.Web.UI.DisplayControls {
    using System;
    using Infragistics.Web.UI.Framework;
    using Infragistics.Web.UI.Framework.Licensing;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a collection of  <see cref="VideoPlayerBookmark"/>  objects.
    /// </summary>
    public class VideoPlayerBookmarkCollection : ClientObjectCollection {

        /// <summary>
        /// Represents an instance of <see cref="VideoPlayerBookmarkCollection"/>.
        /// </summary>
        public VideoPlayerBookmarkCollection() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoPlayerBookmarkCollection"/> with the specified owner.
        /// </summary>
        public VideoPlayerBookmarkCollection(WebVideoPlayer owner)
            : base(owner) {

        }


        /// <summary>
        /// Adds a specified <see cref="VideoPlayerBookmark"/> object to the collection.
        /// </summary>
        /// <param name="item"></param>
        public void Add(VideoPlayerBookmark item) {
            // These typed wrappers limit the designer and callers to bookmarks. All storage and
            // state handling stays in the base collection.
            base.Add(item);
        }
        /// <summary>
        /// Searches for the specified <see cref="VideoPlayerBookmark"/> object and returns the zero-based index of the first occurrence within the collection.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int IndexOf(VideoPlayerBookmark item) {
            return base.IndexOf(item);
        }
        /// <summary>
        /// Inserts <see cref="VideoPlayerBookmark"/> object in the collection at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Insert(int index, VideoPlayerBookmark item) {
            base.Insert(index, item);
        }
        /// <summary>
        /// Checks whether specified <see cref="VideoPlayerBookmark"/> exists in the collection.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(VideoPlayerBookmark item) {
            return base.Contains(item);
        }
        /// <summary>
        /// Removes specified <see cref="VideoPlayerBookmark"/> from the collection.
        /// </summary>
        /// <param name="item"></param>
        public void Remove(VideoPlayerBookmark item) {
            base.Remove(item);
        }

        /// <summary>
        /// Gets or sets <see cref="VideoPlayerBookmark"/> object at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public new VideoPlayerBookmark this[int index] {
            get {
                // The cast assumes that only bookmarks were added. The typed Add and Insert
                // enforce this, but anything reaching the base list directly does not.
                return (VideoPlayerBookmark)this.List[index];
            }
            set {
                // Replacing an item is done as remove then insert, so the base collection's own
                // add and remove handling runs for the new item. An index out of range fails at
                // RemoveAt, before anything is inserted.
                this.RemoveAt(index);
                this.Insert(index, value);
            }
        }



    }

}
