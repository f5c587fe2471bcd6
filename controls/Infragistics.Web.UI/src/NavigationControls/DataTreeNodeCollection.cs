#region Using directives

using System;
using System.Web.UI;
using Infragistics.Web.ClientUI.Framework;
using Infragistics.Web.ClientUI.NavigationControls.DataObjectsModel;
using Infragistics.Web.UI.Framework;

#endregion // Using directives

namespace Infragistics.Web.UI.NavigationControls
{	
    /// <summary>
    /// Collection that holds DataTreeNode objects. 
    /// </summary>
    public class DataTreeNodeCollection : NavItemCollection
    {
		#region Properties


		
		#region Misc....

		/// <summary>
		/// Returns the <b>WebDataTree</b> object.
		/// </summary>
		internal WebDataTree DataTree
		{
			get { return this.NavControl as WebDataTree; }
	    }
		    
		#endregion //Misc....

        #endregion //Properties
		
		#region Methods

		#region Public Methods
		
        #region Add

        #region Overloaded

        /// <summary>
        /// Adds a DataTreeNode to the collection. 
        /// </summary>
        /// <param name="text">Value of the <b>DataTreeNode.Text</b> property.</param>
        /// <returns>Returns the added <b>DataTreeNode</b> instance.</returns>
        public DataTreeNode Add(string text)
        {
            DataTreeNode node = (DataTreeNode)this.CreateItem();
            // The node is added before Text and Key are set, so those assignments happen with it
            // already in the collection.
            Add(node);
            node.Text = text;
            return node;
        }

        /// <summary>
        /// Adds a DataTreeNode to the collection.
        /// </summary>
        /// <param name="text">Value of the <b>DataTreeNode.Text</b> property.</param>
        /// <param name="key">Value of the <b>DataTreeNode.Key</b> property.</param>
        /// <returns>Returns the added <b>DataTreeNode</b> instance.</returns>
        public DataTreeNode Add(string text, string key)
        {
            DataTreeNode node = (DataTreeNode)this.CreateItem();
            Add(node);
            node.Text = text;
            node.Key = key;
            return node;
        }

        /// <summary>
        /// Adds a <b>DataTreeNode</b> to the current collection.
        /// </summary>
        /// <param name="item">DataTreeNode to be added.</param>
        public void Add(DataTreeNode item)
        {
            this.InternalAdd(item);

            // References are set here only while view state is tracked. Before that, the added
            // node's ControlMain and Owner are not set in this method.
            if (((System.Web.UI.IStateManager)this).IsTrackingViewState)
            {
                // Relinks the whole subtree of the node to this collection's control.
                this.InitializeReferences(item);
            }
        }

        #endregion //Overloaded

        #region CreateItem

		/// <summary>
		/// Default implementation of the <see cref="NavItemCollection.CreateItem()">NavItemCollection.CreateItem</see> method.
		/// </summary>
		/// <returns>An object of type DataTreeNode</returns>
		protected internal override HierarchicalUIObject CreateItem()
        {
            // A collection not attached to a control creates plain nodes itself instead of using
            // the base factory.
            if( this.ControlMain == null )
            {
                return new DataTreeNode();
            }

			return base.CreateItem();
        }

        #endregion //CreateItem

		#region InitializeReferences

		/// <summary>
		/// Prepares the node for use.
		/// </summary>
		/// <param name="node">The node for which to set property values.</param>
		internal void InitializeReferences(DataTreeNode node)
		{
            node.ControlMain = ControlMain;

			node.Owner = this;

			if ( node.HasChildren )
			{                
				// Sets the child collection's control before the loop, so its recursive calls hand
				// that control to every descendant.
				node.Nodes.ControlMain = ControlMain;

				// While journaling, a "c" record goes in first and then one "t" record per child
				// with its index, so the added subtree is written to view state after the record
				// list begins.
				if ( node.Nodes._trackingJournal )
					node.Nodes.ViewStateJournal.AddRecord( -1, "c", null );

				foreach ( DataTreeNode childNode in node.Nodes )
				{
                    node.Nodes.InitializeReferences( childNode );

					if ( node.Nodes._trackingJournal )
						node.Nodes.ViewStateJournal.AddRecord( childNode.Index, "t", childNode );
				}
			}
		}
		#endregion //InitializeReferences

        #region AddRange

        /// <summary>
        /// Adds a range of DataTreeNode objects to the current collection.
        /// </summary>
        /// <param name="items">Array that holds the items to be added.</param>
        public void AddRange(DataTreeNode[] items)
        {
            // A null array adds nothing; each item goes through Add, so reference setup happens
            // per node.
            if (items != null)
            {
                foreach (DataTreeNode node in items)
                {
                    this.Add(node);
                }
            }
        }

        #endregion //AddRange

        #endregion //Add

        #region Insert

        /// <summary>
        /// Inserts a DataTreeNode at the specified position in the collection.
        /// </summary>
        /// <param name="index">Index of the node where it should be inserted at.</param>
        /// <param name="item">DataTreeNode to insert.</param>
        public void Insert(int index, DataTreeNode item)
        {
            // Like Add, this calls InitializeReferences only while view state is tracked.
            this.InternalInsert(index, item);

            if (((System.Web.UI.IStateManager)this).IsTrackingViewState)
            {
                this.InitializeReferences(item);
            }
        }

		#endregion //Insert

		#region Move

		/// <summary>
		/// Moves the DataTreeNode at the specified collection position to within the collection.
		/// </summary>
		/// <param name="item">DataTreeNode to move.</param>
		/// <param name="index">Index of the node where it should be moved to.</param>
		public void Move(DataTreeNode item, int index)
		{
			this.InternalMove(item, index);
		}

		#endregion //Move

        #region IndexOf

        /// <summary>
        /// Gets the index of the specified object in the collection.
        /// </summary>
        /// <param name="item">DataTreeNode object whose index should be returned.</param>
        public int IndexOf(DataTreeNode item)
        {
            return base.IndexOf(item);
        }

        #endregion //IndexOf

        #region Contains

        /// <summary>
        /// Checks to see if the specified DataTreeNode is inside the collection.
        /// </summary>
        /// <param name="item">DataTreeNode object that is checked for.</param>
        public bool Contains(DataTreeNode item)
        {
            // Null returns false without reaching the base lookup.
            return item != null && base.Contains(item);
        }

        #endregion //Contains

        #region Remove

        /// <summary>
        /// Remove the specified object from the collection.
        /// </summary>
        /// <param name="item">DataTreeNode object that is to be removed.</param>
        public void Remove(DataTreeNode item)
        {
            // Null is ignored rather than passed to the base removal.
            if (item != null)
            {
                this.InternalRemove(item);
            }
        }

        #endregion //Remove

        #region Indexer

        /// <summary>
        /// Gets or sets the DataTreeNode at the specified index.
        /// </summary>
        public DataTreeNode this[int index]
        {
            get
            {
                return (DataTreeNode)base[index];
            }
            set
            {
                // Replacing is a removal and an insertion, so the new node is attached, tracked
                // and journaled like an inserted one.
                this.Remove(this[index]);
                this.Insert(index, value);
            }
        }

        #endregion //Indexer

        #region Find Methods

        #region FindNodeByText

        /// <summary>
        /// Returns the node with the specified text.
        /// </summary>
        public DataTreeNode FindNodeByText(string text)
        {
            // The cast throws if the base lookup returns an item that is not a DataTreeNode; a
            // null result passes through as null.
            return (DataTreeNode)this.FindNavItemByText(text);
        }

        #endregion //FindNodeByText

        #region FindNodeByValue

        /// <summary>
        /// Returns the node with the specified value.
        /// </summary>
        public DataTreeNode FindNodeByValue(string value)
        {
            return (DataTreeNode)this.FindNavItemByValue(value);
        }

        #endregion //FindNodeByValue

        #region FindNodeByKey

        /// <summary>
        /// Returns the node with the specified key.
        /// </summary>
        public DataTreeNode FindNodeByKey(string key)
        {
            return (DataTreeNode)this.FindNavItemByKey(key);
        }

        #endregion //FindNodeByKey

        #endregion //Find Methods
 
		#endregion //Public Methods
      
		#endregion //Methods
    }
}
