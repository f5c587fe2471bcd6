using System;
using System.Web.UI;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// A collection of RatingImageItem objects.
	/// </summary>

    public class WebRatingImageCollection : Infragistics.Web.UI.Framework.ObjectCollection
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of the WebRatingImageCollection class.
		/// </summary>
		public WebRatingImageCollection()
		{
		}

        /// <summary>
        /// Creates a new instance of the WebRatingImageCollection class with an owner.
        /// </summary>
        /// <param name="owner">The owner of the collection.</param>
        public WebRatingImageCollection(WebRating owner)
        {
            // Only the owner is set here; the WebControl reference stays unset.
            this.Owner = owner;
        }

        #endregion Constructors

        #region Public Methods

        #region Add

        /// <summary>
        /// Adds a RatingImageItem to the WebRatingImageCollection.
        /// </summary>
        /// <param name="item">Object to add to the collection.</param>
        /// <exception cref="NotSupportedException">The collection is read-only.</exception>
		public void Add(RatingImageItem item)
		{	           
            this.InternalAdd(item);

			// After tracking has started, the whole collection is marked dirty so that the new
			// item's state is saved.
			if (((IStateManager)this).IsTrackingViewState)
				this.SetDirty();
		}

        #endregion //Add

		#region IndexOf

		/// <summary>
		///  Determines the index of a specific item in the collection.
		/// </summary>
		/// <param name="item">The object to locate in the collection.</param>
		/// <returns>The index of value if found in the list; otherwise, -1.</returns>
		public int IndexOf(RatingImageItem item)
		{
			return base.IndexOf(item);
		}
		#endregion //IndexOf

        #region Insert

        /// <summary>
        /// Inserts a RatingImageItem to the collection.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="item">The object to insert into the collection.</param>
        /// <exception cref="NotSupportedException">The collection is read-only.</exception>
        /// <exception cref="ArgumentOutOfRangeException">index is not a valid index in the collection.</exception>
        public void Insert(int index, RatingImageItem item)
		{
			base.InternalInsert(index, item);
		}
		#endregion //Insert

		#region Contains
		/// <summary>
        /// Determines whether value is in the collection.
		/// </summary>
        /// <param name="item">The object to locate in the collection.</param>
		/// <returns>true if value is found in the collection; otherwise, false.</returns>
		public bool Contains(RatingImageItem item)
		{
			return base.Contains(item);
		}
		#endregion //Contains

		#region Remove
		/// <summary>
		/// Removes the first occurrence of a specific object from the collection.
		/// </summary>
		/// <param name="item">The value to remove from the collection.</param>
        /// <exception cref="NotSupportedException">The collection is read-only.</exception>
		public void Remove(RatingImageItem item)
		{	
            this.InternalRemove(item);
		}
		#endregion //Remove

		#endregion //Public Methods

		#region Public Properties

		#region Item

		/// <summary>
		/// The indexed property of the collection.
		/// </summary>
		public RatingImageItem this[int index]
		{
			get
			{
                return (RatingImageItem)this.InnerList[index];
			}
            set
            {
                // Replacing an item is done as a remove followed by an insert, which writes both
                // records to the journal and assigns the IDs again.
                this.RemoveAt(index);

                InternalInsert( index, value );
            }
        }
		#endregion //Item

        #endregion // Public Properties

        #region Public Methods

        public void RecalculateValues()
        {
            for (int i = 0; i < this.Count; i++)
            {
                // Only entries with a NaN value are filled in; values that were set explicitly are
                // kept.
                if( double.IsNaN( this[i].Value ) )
                    this[i].Value = this[i].CalculatedValue;
            }
        }

        #endregion // Public Methods

        #region Overrides

        #region CreateCollectionObject

        protected internal override ICollectionObject CreateCollectionObject(string objectType)
        {
            return this.CreateItem();
        }

        #endregion

        #region CreateItem

        /// <summary>
        /// Creates a new RatingImageItem
        /// </summary>
        protected internal RatingImageItem CreateItem()
        {
            return new RatingImageItem();
        }
        #endregion //CreateItem

        #endregion

        #region Internal Properties

        internal bool IsMonoIncreasing
        {
            get
            {
                // True only when every value is strictly larger than the one before it. Equal
                // neighbours return false, and an empty collection returns true.
                if( this.Count > 0 )
                {
                    double runningValue = this[0].Value;

                    for( int i = 1; i < this.Count; i++ )
                    {
                        if( this[i].Value <= runningValue )
                            return false;
                        else
                            runningValue = this[i].Value;
                    }                    
                }

                return true;
            }
        }

        #endregion //Internal Properties

        #region Methods

        #region Internal Methods

        #region ToolTips

        // takes a direction and returns all tooltips in the order of direction
        internal string ToolTips(RatingFillDirection fillDir)
        {
            string toolTips = "";

            // FromLeftOrTop walks forward from index 0; any other direction walks backward from
            // the last index.
            int index = fillDir == RatingFillDirection.FromLeftOrTop ? 0 : this.Count - 1;
            int dirOffset = fillDir == RatingFillDirection.FromLeftOrTop ? 1 : -1;

            for (int i = 0; i < this.Count; i++ )
            {
                RatingImageItem item = this[index];

                toolTips += item.ToolTipFormat;

                // Joins the entries with "|" and adds no separator at the end. For example, three
                // items give "a|b|c".
                if (i < this.Count - 1)
                    toolTips += "|";

                index += dirOffset;
            }

            return toolTips;
        }
        #endregion //ToolTips

        #region Values

        internal string Values
        {
            get
            {
                string values = "";

                int i = 0;

                foreach (RatingImageItem item in this.InnerList)
                {
                    // Values are written in collection order using the default number formatting
                    // of the current culture.
                    values += item.Value;

                    if (i++ < this.Count - 1 )
                        values += "|";
                }

                return values;
            }
        }

        #endregion //Values

        #region CssClasses

        internal string CssClasses(int state, bool enabled)
        {
            string classes = "";

            int i = 0;

            foreach (RatingImageItem item in this.InnerList)
            {
                // 0: Regular, 1: Selected, 2: Hovered
                switch (state)
                {
                    case 0: // Regular
                            if (enabled)
                                classes += item.ImageCssClass;
                            else
                                classes += item.DisabledImageCssClass;
                       
                        break;
                    case 1: // Selected
                            if (enabled)
                                classes += item.SelectedImageCssClass;
                            else
                                classes += item.DisabledSelectedImageCssClass;
                       
                        break;
                    case 2: // Hovered
                        // Hovered has no disabled variant, so the enabled flag makes no difference
                        // here. A state other than 0, 1 or 2 adds empty entries, though the
                        // separators are still written.
                        classes += item.HoveredImageCssClass;

                        break;

                }

                if (i++ < this.Count - 1)
                    classes += "|";
            }

            return classes;
        }

        #endregion CssClasses

         #endregion Internal Methods

        #endregion //Methods
    }
}
