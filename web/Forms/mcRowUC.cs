namespace Forms
{

	/// <summary>
	/// Typed list of mcRow items. Items live in the base class's inner list (rows), so the indexer,
	/// Count and the inherited enumerator all read the same list.
	/// </summary>
	public class mcRows : System.Collections.CollectionBase
	{
		/// <summary>
		/// Add new mcRow.
		/// </summary>
		/// <param name="r">Row object reference.</param>
		/// <returns>Row object reference.</returns>
		public mcRow Add(mcRow r)
		{
			this.rows.Add(r);
			// Reads back the element just appended, so the caller gets the same reference it
			// passed in.
			return (mcRow)this.rows[this.rows.Count-1];
		}

		/// <summary>
		/// Strong typed accessor by index.
		/// </summary>
		public mcRow this[int index]
		{
			get
			{
                return (mcRow)this.rows[index];
			}
		}

		/// <summary>
		/// Count of items in the collection.
		/// </summary>
		public int Count
		{
			get 
			{
				return this.rows.Count;
			}

		}

		private System.Collections.ArrayList rows { get { return this.InnerList; } }
						
	}

	public class mcRow
	{
		private string c1text;
		private string c2text;
		private string c3text;
		private int index;

		/// <summary>
		/// Client id of the row.
		/// </summary>
		public string ClientId
		{
			get
			{
				// Built from Index, so Index 3 gives "MCROW_3". A row whose Index is never set
				// gets "MCROW_0".
				return "MCROW_" + this.index;
			}
		}

		/// <summary>
		/// Text of the first column.
		/// </summary>
		public string C1Text
		{
			get
			{
				return this.c1text;
			}
			set
			{
				this.c1text = value;
			}
		}

		/// <summary>
		/// Text of the second column.
		/// </summary>
		public string C2Text
		{
			get
			{
				return this.c2text;
			}
			set
			{
				this.c2text = value;
			}
		}

		/// <summary>
		/// Text of the third column.
		/// </summary>
		public string C3Text
		{
			get
			{
				return this.c3text;
			}
			set
			{
				this.c3text = value;
			}
		}

		/// <summary>
		/// Index of the row.
		/// </summary>
		public int Index
		{
			get
			{
				return this.index;
			}
			set
			{
				this.index = value;
			}
		}
	}
}
