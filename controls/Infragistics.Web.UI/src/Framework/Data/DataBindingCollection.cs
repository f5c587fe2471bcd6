using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;




namespace Infragistics.Web.UI.Framework.Data
{
	/// <summary>
	/// Internal class
	/// </summary>
	public class DataBindingCollection : CollectionBase
	{
		#region Constructor

		/// <summary>
		/// Constructor/default Constructor
		/// </summary>
		public DataBindingCollection()
		{
		}

		/// <summary>
		/// Sets an internal variable for the capacity
		/// </summary>
		/// <param name="capacity"></param>
		public DataBindingCollection( int capacity ) : base( capacity )
		{
		}
		#endregion Constructor
		
		#region Methods

		#region Add

		/// <summary>
		/// Adds a DataBinding to the internal collection
		/// </summary>
		/// <param name="binding"></param>
		public virtual void Add( DataBinding binding )
		{
			// No check for duplicates or null.
			InnerList.Add( binding );
		}
		#endregion //Add

        #region Remove

        /// <summary>
        /// Removes the specified databinding.
        /// </summary>
        /// <param name="binding">The data binding to remove.</param>
        public virtual void Remove(DataBinding binding)
        {
            InnerList.Remove(binding);
        } 

        #endregion //Remove

		#endregion //Methods

		#region Properties
		/// <summary>
		/// Gets or sets the DataBinding at the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public DataBinding this[ int index ]
		{
			get
			{   
				return (DataBinding)InnerList[ index ];
			}
			set
			{
				InnerList[ index ] = value;
			}
		} 
		/// <summary>
		/// Returns the databinding based on the KeyField
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public DataBinding this[ string key ]
		{
			get
			{
				// Returns the first binding whose KeyField matches exactly (case-sensitive); null
				// if none matches.
				foreach ( DataBinding dataBinding in InnerList)
				{
					if ( dataBinding.KeyField == key )
					{
						return dataBinding;
					}
				}
			
				return null;
			}
			set
			{
				// Replaces every binding with a matching KeyField; adds nothing when no binding
				// matches.
				for (int j = 0; j < this.Count; j++)
				{
					if (this[j].KeyField == key)
					{
						this[j] = value;
					}
				}
			}
		}
		#endregion //Properties
	}
}
