namespace Infragistics.Web.UI.DisplayControls {
    using System;
    using Infragistics.Web.UI.Framework;
    using Infragistics.Web.UI.Framework.Licensing;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a collection of <see cref="VideoPlayerEmbeddedCommercial"/>
    /// </summary>
    public class VideoPlayerEmbeddedCommercialCollection : ClientObjectCollection {

        /// <summary>
        /// Represents an instance of <see cref="VideoPlayerEmbeddedCommercialCollection"/>
        /// </summary>
        public VideoPlayerEmbeddedCommercialCollection() { }

        /// <summary>
        /// Represents an instance of <see cref="VideoPlayerEmbeddedCommercialCollection"/>
        /// </summary>
        public VideoPlayerEmbeddedCommercialCollection(WebVideoPlayer owner)
            : base((ClientControlMain)owner) {

        }


        /// <summary>
        /// Adds a specified <see cref="VideoPlayerEmbeddedCommercial"/> object to the collection.
        /// </summary>
        /// <param name="item"></param>
        public void Add(VideoPlayerEmbeddedCommercial item) {
            // Typed wrappers for embedded commercials over the base collection.
            base.Add(item);
        }
        /// <summary>
        /// Searches for the specified <see cref="VideoPlayerEmbeddedCommercial"/> object and returns the zero-based index of the first occurrence within the collection.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int IndexOf(VideoPlayerEmbeddedCommercial item) {
            return base.IndexOf(item);
        }
        /// <summary>
        /// Inserts <see cref="VideoPlayerEmbeddedCommercial"/> object in the collection at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Insert(int index, VideoPlayerEmbeddedCommercial item) {
            base.Insert(index, item);
        }
        /// <summary>
        /// Checks whether specified <see cref="VideoPlayerEmbeddedCommercial"/> exists in the collection.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(VideoPlayerEmbeddedCommercial item) {
            return base.Contains(item);
        }
        /// <summary>
        /// Removes specified <see cref="VideoPlayerEmbeddedCommercial"/> from the collection.
        /// </summary>
        /// <param name="item"></param>
        public void Remove(VideoPlayerEmbeddedCommercial item) {
            base.Remove(item);
        }

        /// <summary>
        /// Gets or sets <see cref="VideoPlayerEmbeddedCommercial"/> object at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public new VideoPlayerEmbeddedCommercial this[int index] {
            get {
                // The cast assumes that only embedded commercials were added through the typed
                // methods.
                return (VideoPlayerEmbeddedCommercial)this.List[index];
            }
            set {
                // Replacing an item means removing and then inserting it, so the base collection's
                // add and remove handling runs. An invalid index throws before any insert happens.
                this.RemoveAt(index);
                this.Insert(index, value);
            }
        }
        
    }

}
