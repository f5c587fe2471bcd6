/*
 * Typed list of VideoPlayerLinkedSource items for a WebVideoPlayer, built on
 * ClientObjectCollection. Each member works through the base collection, so the only thing added
 * is that callers can pass and get back VideoPlayerLinkedSource items. Storage, ownership and
 * serialization come from the base.
 */
using System;
using System.Collections.Generic;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.DisplayControls
{
    public class VideoPlayerLinkedSourceCollection : ClientObjectCollection
    {
        public VideoPlayerLinkedSourceCollection() { }

        public VideoPlayerLinkedSourceCollection(WebVideoPlayer owner) : base(owner) { }

        public void Add(VideoPlayerLinkedSource item)
        {
            base.Add(item);
        }

        public int IndexOf(VideoPlayerLinkedSource item)
        {
            return base.IndexOf(item);
        }

        public void Insert(int index, VideoPlayerLinkedSource item)
        {
            base.Insert(index, item);
        }

        public bool Contains(VideoPlayerLinkedSource item)
        {
            return base.Contains(item);
        }

        public void Remove(VideoPlayerLinkedSource item)
        {
            base.Remove(item);
        }

        public VideoPlayerLinkedSource this[int index]
        {
            get
            {
                return ((VideoPlayerLinkedSource)List[index]);                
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
