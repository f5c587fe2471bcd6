#region Using directives

using System.ComponentModel;



#endregion // Using directives

namespace Infragistics.WebUI.UltraWebGrid
{
    /// <summary>
    /// The base class for extenders (such as UltraGridColumn) that have a Key property which identifies them within UltraGridBand.Columns colleciton.
    /// </summary>
    public abstract class KeyedObjectBase : IKeyedObject
    {
		string key;
		KeyedObjectCollectionBase primaryCollection;


		#region Constructor

		/// <summary>
		/// Initializes a new KeyedObjectBase.
		/// </summary>
		protected KeyedObjectBase()
        {
        }

        /// <summary>
        /// Initializes a new KeyedObjectBase.
        /// </summary>
        protected KeyedObjectBase( string key )
        {
			this.key = key;
        }
		#endregion // Constructor

		#region Base Class Overrides

        #region Key

        /// <summary>
        /// Specifies the key of the column.
        /// </summary>
        public virtual string Key
        {
            get
            {
			    return this.key; 
            }
            set
			{
				// A value equal to the current key is not assigned again. Equals is ordinal and
				// case-sensitive, so keys that differ only in case count as different.
				if ( ( this.Key == null && value != null ) || ( this.Key != null && !this.Key.Equals( value ) ) )
				{
					this.key = value;
				}
			}
        }


        /// <summary>
        /// Returns true if the <see cref="KeyedObjectBase.Key"/> property should be serialized.
        /// </summary>
        [ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public virtual bool ShouldSerializeKey( )
		{
			string key = this.Key;
			// Empty and null keys are both left unserialized.
			return null != key && key.Length > 0;
		}

        /// <summary>
        /// Resets the <see cref="KeyedObjectBase.Key"/> property to its default value.
        /// </summary>
        public virtual void ResetKey( )
		{
			// ResetKey goes through the Key setter, so a derived override of Key still sees the
			// reset.
			this.Key = null;
		}
		#endregion // Key

		#endregion // Base Class Overrides

		#region IColumn Members

		#region PrimaryCollection

		/// <summary>
		/// The collection (UltraGridBand.Columns) that this column belongs to. This indicates the placement of the column and to whom to defer.
		/// </summary>
		protected internal KeyedObjectCollectionBase PrimaryCollection
		{
			get { return this.primaryCollection; }
			set { this.primaryCollection = value; }
		}

		#endregion // PrimaryCollection
	


		#region OnRemovedFromCollection

		/// <summary>
		/// Called by the xxxCollection object after the item has been removed.
		/// </summary>
		protected virtual void OnRemovedFromCollection( KeyedObjectCollectionBase primaryCollection )
		{	
			// Only the owning collection can clear ownership. Removal from any other collection
			// leaves PrimaryCollection as it is.
			if( this.primaryCollection == primaryCollection )
				this.primaryCollection = null;	
		}

        #endregion // OnRemovedFromCollection

        #region OnAddedToCollection

        /// <summary>
        /// Called by the xxxCollection object when a new item has been added.
        /// </summary>
        protected virtual void OnAddedToCollection( KeyedObjectCollectionBase primaryCollection )
        {
			// The first collection to add the item owns it. Adding it to more collections later
			// does not change the owner.
			if ( null == this.primaryCollection )
				this.primaryCollection = primaryCollection;
        }

        #endregion // OnAddedToCollection
		#endregion // IColumn Members

		#region IKeyedObject Members

		/// <summary>
		/// These explicit interface members forward to the virtual methods, so derived classes
		/// override those methods rather than the interface.
		/// </summary>
		void IKeyedObject.OnAddedToCollection( KeyedObjectCollectionBase primaryCollection )
		{
			this.OnAddedToCollection( primaryCollection );
		}

		void IKeyedObject.OnRemovedFromCollection( KeyedObjectCollectionBase primaryCollection )
		{
			this.OnRemovedFromCollection( primaryCollection );
		}

		#endregion
	}
}
