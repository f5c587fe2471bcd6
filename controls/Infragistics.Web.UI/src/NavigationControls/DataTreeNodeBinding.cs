#region Using directives

using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;

#endregion // Using directives

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Defines properties that can be bound to node data items. 
    /// </summary>
    /// <seealso cref="NavItemBinding"/>
    [DefaultProperty("Text")]
    public class DataTreeNodeBinding : NavItemBinding
    {
        #region Private Vars

        /// <summary>
        /// ID of the ImageUrlField property.
        /// </summary>
        /// <remarks>
        /// IDs must be unique across all binding objects that derive from HierarchicalDataBoundControlMain.
        /// </remarks>
        private const string ImageUrlFieldID = "node1";

        private PropertyDescriptor _imageUrlDescriptor = null;

        #endregion //Private Vars

        #region Constructor
		
		/// <summary>
		/// Constructs <b>DataTreeNodeBinding</b> object.
		/// </summary>
		/// <param name="control">The data-bound WebDataTree.</param>
        public DataTreeNodeBinding(HierarchicalDataBoundControlMain control)
            : base(control) { }

        /// <summary>
        /// Constructs <b>DataTreeNodeBinding</b> object with default values.
        /// </summary>
        public DataTreeNodeBinding()
            : base()
        { }
            
        #endregion //Constructor
		
        #region Public Properties

        #region Appearance

        /// <summary>
        /// Specifies the property of the object in the DataSource to which the DataTreeNode.ImageUrl should be bound.
        /// </summary>
        [DefaultValue("")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string ImageUrlField
        {
            get
            {
                return GetValue(ImageUrlFieldID, string.Empty);
            }
            set
            {
                SetValue(ImageUrlFieldID, value);
            }
        }

        #endregion // Appearance

        #endregion //Public Properties
		
        #region Methods
		
        #region Overridden

        /// <summary>
        /// Returns the descriptors that will be used to bind.
        /// </summary>
        /// <param name="descriptors">Descriptors of the data item properties.</param>
        protected override void PreBind(PropertyDescriptorCollection descriptors)
        {
            base.PreBind(descriptors);

            // An empty field name means no image binding. A name that matches no property also
            // leaves the descriptor unset.
            if (string.IsNullOrEmpty(this.ImageUrlField) == false)
                _imageUrlDescriptor = descriptors.Find(this.ImageUrlField, true);
        }

        /// <summary>
        /// Binds the object in the DataTree with the corresponding properties
        /// of the DataSource item.
        /// </summary>
        /// <param name="webObject">Object in the data bound control.</param>
        /// <param name="value">Data item in the DataSource.</param>
        protected override void BindValue(IDataObject webObject, object value)
        {
            DataTreeNode node = (DataTreeNode)webObject;

            if (_imageUrlDescriptor != null)
            {
                object imageUrl = _imageUrlDescriptor.GetValue(value);
                // A null data value clears ImageUrl; anything else is stored as its ToString text.
                node.ImageUrl = imageUrl != null ? imageUrl.ToString() : null;
            }

            // The image is assigned first, so fields bound by the base class are applied after it.
            base.BindValue(webObject, value);
        }

        /// <summary>
        /// When overridden in the derived class, determines whether the node should be bound to next level items.
        /// </summary>
        /// <param name="webObject">The HierarchicalObject to bind to its child items.</param>
        /// <param name="hierarchyData">A <see cref="IHierarchyData"/> object corresponding to web object data item.</param>
        /// <returns>A value indicating whether the object should be bound to its child items.</returns>
        protected override bool ShouldBindToNextLevel(IHierarchicalDataObject webObject, IHierarchyData hierarchyData)
        {
            DataTreeNode node = (DataTreeNode)webObject;
            WebDataTree tree = (WebDataTree)node.NavControl;

            #region Handle Restrictive Values for Depth and Expand

            // The tree is expanded no deeper than it is bound, e.g. bind depth 2 with expand depth
            // 3 throws. A bind depth of -1 means unlimited, so any expand depth is allowed then.
            if (tree.InitialDataBindDepth != -1 && tree.InitialExpandDepth > tree.InitialDataBindDepth)
                throw new System.Exception(SR.GetString("DT_DTNB_Exception"));

            #endregion // Handle Restrictive Values for Depth and Expand

            // At the maximum bind depth the node is marked as having no children to load, so no
            // load-on-demand request is made for it. For example, a depth of 2 stops binding at
            // level 2.
            if (tree.MaxDataBindDepth > -1 && node.Level >= tree.MaxDataBindDepth)
            {
                node.IsEmptyParent = false;
                return false;
            }  
            
            #region Initial Nodes are not Expanded
            
            if (tree.EnableAjax)
            {
                System.Web.UI.IHierarchicalEnumerable iHierarchicalEnumerable = hierarchyData.GetChildren();
                System.Collections.IEnumerator ie = iHierarchicalEnumerable.GetEnumerator();

                // A data item with no children is never marked as an empty parent.
                if (ie.MoveNext() == false)
                    return false;

                // Assumes the children will be loaded on demand until a rule below binds them now.
                node.IsEmptyParent = true;

                // This is skipped only during the tree's own data binding inside a callback; there
                // the expanded state is not rebuilt, and the method returns false.
                if (!tree.IsInsideCallback
                    || !tree.IsInternalDataBinding)
                {
                    // Within the initial bind depth, children bind now. Nodes shallower than the
                    // expand depth open, e.g. expand depth 1 opens only level 0. Deeper nodes stay
                    // closed and keep the on-demand marker.
                    if (tree.InitialDataBindDepth == -1
                        || tree.InitialDataBindDepth > node.Level)
                    {
                        if (node.Level < tree.InitialExpandDepth)
                        {
                            node.Expanded = true;
                            node.IsEmptyParent = false;
                        }
                        else
                        {
                            node.Expanded = false;
                            node.IsEmptyParent = true;
                        }

                        return true;
                    }

                    #region Expanded State From Control State
                    // Beyond the initial depth, a node still binds if saved state marks it
                    // expanded. That state is a list of (address, expanded) pairs in the first
                    // half of control state.
                    if (tree.ControlState != null)
                    {
                        System.Web.UI.Pair pair = (System.Web.UI.Pair)tree.ControlState;
                        System.Collections.Generic.List<System.Web.UI.Pair> list = (System.Collections.Generic.List<System.Web.UI.Pair>)pair.First;

                        foreach (System.Web.UI.Pair obj in list)
                        {
                            // If we've recorded that this node is supposed to be selected..
                            if (node.FullAddress == (string)obj.First && (bool)obj.Second)
                            {
                                return true;
                            }
                        }

                        // If expanding a node triggered a transaction (i.e. through the render onexpand event, this node isn't
                        // in the state we're pulling from, so get the transaction list if there is one.
                        DataTreeBot tb = ((IControlMain)tree).RunBot as DataTreeBot;
                        // Reads a pending client change: property key 9 (Expanded) with value 1 on
                        // this node's address also makes the node bind. Each entry is (owner
                        // address, property key, value).
                        if (tb.TransactionListsInternal != null)
                        {
                            object[] dict = (object[])tb.TransactionListsInternal[1];
                            System.Collections.Generic.Dictionary<string, object> dictList = (System.Collections.Generic.Dictionary<string, object>)dict[0];
                            System.Collections.IEnumerator ienum = dictList.GetEnumerator();
                            while (ienum.MoveNext())
                            {
                                
                                object[] _arr = (object[])((System.Collections.Generic.KeyValuePair<string, object>)ienum.Current).Value;

                                string _owner = (string)_arr[0];
                                int _key = (int)_arr[1];
                                if (_key == 9)
                                {
                                    if (node.FullAddress == _owner)
                                    {
                                        int propVal = (int)_arr[2];
                                        if (propVal == 1)
                                            return true;
                                    }
                                }
                            }
                        }

                    }

                    #endregion // Expanded State From Control State
                }

                // Any other AJAX case leaves the children for a later callback.
                return false;
            }

            #endregion // Initial Nodes are not Expanded

            // Without AJAX, every node binds its children; nodes shallower than a positive expand
            // depth also open.
            if (tree.InitialExpandDepth > 0 && 
                node.Level < tree.InitialExpandDepth)
            {
                node.Expanded = true;
            }

            return true;
        }

        #endregion //Overridden

        #endregion //Methods
    }
}
