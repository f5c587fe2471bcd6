/*
 * Typed list of VideoPlayerSource items, used as the Sources of a related video. Each member works
 * through ClientObjectCollection, so the element type is the only thing added over the base.
 */
using System;
using System.Collections.Generic;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.DisplayControls
{
    public class VideoPlayerSourceCollection : ClientObjectCollection
    {
        /// <summary>
        /// Used by VideoPlayerRelatedVideo.Sources, which creates the collection without an owner.
        /// </summary>
        public VideoPlayerSourceCollection() { }

        /// <summary>
        /// Like the other collections, this constructor passes the owner to the base
        /// class.
        /// </summary>
        public VideoPlayerSourceCollection(WebVideoPlayer owner) : base(owner) {  }

        public void Add(VideoPlayerSource item)
        {
            base.Add(item);
        }

        public int IndexOf(VideoPlayerSource item)
        {
            return base.IndexOf(item);
        }

        public void Insert(int index, VideoPlayerSource item)
        {
            base.Insert(index, item);
        }

        public bool Contains(VideoPlayerSource item)
        {
            return base.Contains(item);
        }

        public void Remove(VideoPlayerSource item)
        {
            base.Remove(item);
        }

        public VideoPlayerSource this[int index]
        {
            get
            {
                return ((VideoPlayerSource)List[index]);                
            }
            set
            {
                // Replacing an item removes the one at index and inserts the new one at the same
                // position, leaving the rest in place.
                RemoveAt(index);
                Insert(index, value);
            }
        }
    }
}
