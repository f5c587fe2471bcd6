/*
 * Typed list of VideoPlayerRelatedVideo items for a WebVideoPlayer, built on
 * ClientObjectCollection. Each member works through the base collection, so the only thing added
 * is that callers pass and receive VideoPlayerRelatedVideo items. Storage, ownership and
 * serialization come from the base.
 */
using System;
using System.Collections.Generic;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.DisplayControls
{
    public class VideoPlayerRelatedVideoCollection : ClientObjectCollection
    {
        public VideoPlayerRelatedVideoCollection() { }

        public VideoPlayerRelatedVideoCollection(WebVideoPlayer owner) : base(owner) { }

        public void Add(VideoPlayerRelatedVideo item)
        {
            base.Add(item);
        }

        public int IndexOf(VideoPlayerRelatedVideo item)
        {
            return base.IndexOf(item);
        }

        public void Insert(int index, VideoPlayerRelatedVideo item)
        {
            base.Insert(index, item);
        }

        public bool Contains(VideoPlayerRelatedVideo item)
        {
            return base.Contains(item);
        }

        public void Remove(VideoPlayerRelatedVideo item)
        {
            base.Remove(item);
        }

        public VideoPlayerRelatedVideo this[int index]
        {
            get
            {
                return ((VideoPlayerRelatedVideo)List[index]);                
            }
            set
            {
                // Replacing an item removes the one at index and inserts the new one at the same
                // position, so the other items keep their places.
                RemoveAt(index);
                Insert(index, value);
            }
        }
    }
}
