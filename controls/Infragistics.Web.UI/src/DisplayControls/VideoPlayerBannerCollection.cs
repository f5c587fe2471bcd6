namespace Infragistics.Web.UI.DisplayControls
{
	/// <summary>
    /// Represents a collection of VideoPlayerBanner objects
	/// </summary>
	/// <remarks>
	/// 	<para class="body">The <see cref="VideoPlayerBannerCollection"/> is a strongly-typed
	///		collection that contains the <see cref="VideoPlayerBanner"/> objects.</para>	
    /// </remarks>
    /// <seealso cref="WebVideoPlayer.Banners"/>
    /// <seealso cref="VideoPlayerBanner"/>
    /// <seealso cref="VideoPlayerLinkedSourceCollection"/>
    public class VideoPlayerBannerCollection : Framework.ClientObjectCollection
	{
		/// <summary>
        /// Initializes a new instance of the <see cref="VideoPlayerBannerCollection"/> class.
		/// </summary>
        public VideoPlayerBannerCollection()
			: base() 
		{

		}

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoPlayerBannerCollection"/> class.
        /// </summary>
        public VideoPlayerBannerCollection(WebVideoPlayer owner)
            : base(owner) { }


        #region Methods

        #region Add
        /// <summary>
        /// Adds a banner to the collection.
        /// </summary>
        /// <param name="item">Specifies the <see cref="VideoPlayerBanner"/> to add in the collection.</param>
        public void Add(VideoPlayerBanner item){
            // Typed overload; the base Add still sets owner and control and handles dirty
            // tracking.
            base.Add(item);
        }
        #endregion //Add

        #region IndexOf
        /// <summary>
        /// Returns the zero-based index of the first occurrence of a value.
        /// </summary>
        /// <param name="item">The <see cref="VideoPlayerBanner"/> to locate in the collection.  The value can be null.</param>
        /// <returns>Returns the zero-based index of the first occurrence of a value in the list.</returns>
        public int IndexOf(VideoPlayerBanner item)
        {
            return base.IndexOf(item);
        }
        #endregion //IndexOf

        #region Insert
        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the item should be inserted.</param>
        /// <param name="item">Specifies the<see cref="VideoPlayerBanner"/> to add in the collection.</param>
        public void Insert(int index, VideoPlayerBanner item){
            base.Insert(index, item);
        }
        #endregion //Insert

        #region Contains

        /// <summary>
        /// Determines whether a VideoPlayerBanner item is in the collection.
        /// </summary>
        /// <param name="item">The VideoPlayerBanner item to locate in the collection. The element can be null.</param>
        /// <returns>true if item is found in the collection; otherwise, false.</returns>
        public bool Contains(VideoPlayerBanner item)
        {
            return base.Contains(item);
        }
        #endregion //Contains

        #region Remove

        /// <summary>
        /// Removes the first occurrence of a specific VideoPlayerBanner item from this collection.
        /// </summary>
        /// <param name="item">The object to remove from the collection.</param>
        public void Remove(VideoPlayerBanner item)
        {
            base.Remove(item);
        }
        #endregion //Remove

        #endregion //Methods

        #region indexers
        /// <summary>
        /// Gets or sets the item at the specified index.         
        /// </summary>
        /// <param name="index">The zero-based index location of the item to retrieve.</param>
        public new VideoPlayerBanner this[int index]
        {
            get
            {
                // Unlike the base indexer, this reads the list directly, so a bad index throws and
                // a non-banner item fails the cast.
                return (VideoPlayerBanner)this.List[index];
            }
            set
            {
                // Replacing goes through remove and insert so the full-save flag is set and the
                // new item is attached and tracked.
                this.RemoveAt(index);
                // If the value is null, the base Insert throws after the old item has already been
                // removed.
                this.Insert(index, value);
            }
        }
        #endregion //indexers
    }
}
