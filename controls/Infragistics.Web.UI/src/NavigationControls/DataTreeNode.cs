#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using DA_Class = Infragistics.Web.UI.Framework.DataAccess;
using Infragistics.Shared;
using UIFlags = Infragistics.Web.UI.Shared.CommonClientUIFlags;
using Infragistics.Web.UI.Framework;
using Infragistics.Shared.CssBuilder;
using Infragistics.Web.ClientUI.Framework;
using Infragistics.Web.ClientUI.NavigationControls.DataObjectsModel;
using Infragistics.Web.Shared;
using Utils = Infragistics.Web.UI.Shared.CommonUtils;

#endregion //Using directives

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Class for nodes within the DataTree.
    /// </summary>
    public class DataTreeNode: NavItem, INamingContainer
    {
        #region Members

        /// <summary>
        /// Created lazily by the CheckBox property; CheckState pushes new values into it only once
        /// it exists.
        /// </summary>
        private ImageCheckBox _checkBox;

        private bool _isUserDefinedTemplate = false;

        /// <summary>
        /// Unit.Empty until set, even though the designer default below is declared as "0".
        /// </summary>
        private System.Web.UI.WebControls.Unit _nodeContentsHeight = System.Web.UI.WebControls.Unit.Empty;

        #endregion //Members

        #region Constructor

        /// <summary>
        /// Creates an instance of <b>DataTreeNode</b> class.
        /// </summary>
        public DataTreeNode()
            : base()
        { }

        #endregion //Constructor

        #region Properties


        #region Appearance


        /// <summary>
        /// Gets/sets the style to be applied to the node normal image and text.
        /// <seealso cref="DataTreeNode.SelectedCssClass"/>
        /// <seealso cref="DataTreeNode.ActiveCssClass"/>
        /// <seealso cref="DataTreeNode.HoverCssClass"/>
        /// <seealso cref="DataTreeNode.DisabledCssClass"/>
        /// </summary>
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DTN_P_CssClass")]
        public string CssClass
        {
            get
            {
                // Slot 13 is one of the PropCount (20) storage indexes; every node property must
                // use a distinct slot below 20.
                return GetValue(13, string.Empty);

            }
            set
            {
                SetValue(13, value);
            }
        }

        /// <summary>
        /// Gets/sets the style to be applied to the node normal image and text when it is selected.
        /// <seealso cref="DataTreeNode.CssClass"/>
        /// <seealso cref="DataTreeNode.SelectedCssClass"/>
        /// <seealso cref="DataTreeNode.ActiveCssClass"/>
        /// <seealso cref="DataTreeNode.HoverCssClass"/>
        /// <seealso cref="DataTreeNode.DisabledCssClass"/>
        /// </summary>
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DTN_P_SelectedCssClass")]
        public string SelectedCssClass
        {
            get
            {
                return GetValue(14, string.Empty);

            }
            set
            {
                SetValue(14, value);
            }
        }

        /// <summary>
        /// Gets/sets the style that will be applied to the node normal image and text while the node has focus.
        /// <seealso cref="DataTreeNode.CssClass"/>
        /// <seealso cref="DataTreeNode.SelectedCssClass"/>
        /// <seealso cref="DataTreeNode.ActiveCssClass"/>
        /// <seealso cref="DataTreeNode.HoverCssClass"/>
        /// <seealso cref="DataTreeNode.DisabledCssClass"/>
        /// </summary>
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DTN_P_ActiveCssClass")]
        public string ActiveCssClass
        {
            get
            {
                return GetValue(15, string.Empty);

            }
            set
            {
                SetValue(15, value);
            }
        }

        /// <summary>
        /// Gets/sets the style that will be applied when the mouse is over the node.
        /// <seealso cref="DataTreeNode.CssClass"/>
        /// <seealso cref="DataTreeNode.SelectedCssClass"/>
        /// <seealso cref="DataTreeNode.ActiveCssClass"/>
        /// <seealso cref="DataTreeNode.HoverCssClass"/>
        /// <seealso cref="DataTreeNode.DisabledCssClass"/>
        /// </summary>
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DTN_P_HoverCssClass")]
        public string HoverCssClass
        {
            get
            {
                return GetValue(16, string.Empty);

            }
            set
            {
                SetValue(16, value);
            }
        }

        /// <summary>
        /// Gets/sets the style that will be applied to the node normal image and text when it is disabled.
        /// <seealso cref="DataTreeNode.CssClass"/>
        /// <seealso cref="DataTreeNode.SelectedCssClass"/>
        /// <seealso cref="DataTreeNode.ActiveCssClass"/>
        /// <seealso cref="DataTreeNode.HoverCssClass"/>
        /// <seealso cref="DataTreeNode.DisabledCssClass"/>
        /// </summary>
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DTN_P_DisabledCssClass")]
        public string DisabledCssClass
        {
            get
            {
                return GetValue(17, string.Empty);

            }
            set
            {
                SetValue(17, value);
            }
        }

        #endregion // Appearance

        #region Behavior

        /// <summary>
        /// Gets/sets whether the node is expanded. Children of the node are displayed when the node is expanded. False by default.
        /// </summary>
        [DefaultValue(false)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_DTN_P_Expanded")]
        public bool Expanded
        {
            get
            {
                return GetValue(9, false);
            }
            set
            {
                // The value is stored before any sibling is touched, so the recursive collapse
                // below never re-enters this node.
                SetValue(9, value);

                if (this.DataTree != null)
                {
                    #region EnableSingleBranchExpand
	
                    // With single-branch expand, opening a node collapses every sibling in the
                    // same collection. A level limit of -1 applies this at every depth; otherwise
                    // only at levels up to the limit, so with a limit of 1 the siblings of a level
                    // 2 node stay open.
                    if (this.DataTree.EnableSingleBranchExpand)
                    {
                        if (value == true)
                        {
                            if (this.DataTree.SingleBranchExpandLevel == -1
                                || this.Level <= this.DataTree.SingleBranchExpandLevel)
                            {
                                // Root nodes have no parent node, so their siblings come from the
                                // tree's top-level Nodes.
                                DataTreeNodeCollection col = this.ParentNode == null ? this.DataTree.Nodes : this.ParentNode.Nodes;
                                foreach (DataTreeNode expNode in col)
                                {
                                    // Setting a sibling to false goes back through this setter,
                                    // which runs the collapse branch for that sibling.
                                    if (expNode != this)
                                        expNode.Expanded = false;
                                }
                            }
                        }
                    }

                    #endregion //EnableSingleBranchExpand

                    // Collapsing can hide the active node inside this branch, so the tree is asked
                    // to move the active node to a visible one.
                    if (value == false)
                        this.DataTree.EnsureActiveVisible(this);
                }
            }
        }

        #region Selected

        /// <summary>
        /// Gets/sets whether the node is selected. False by default.
        /// </summary>
        [DefaultValue(false)]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_DTN_P_Selected")]
        public bool Selected
        {
            get
            {
                return GetValue(ClientUIFlags.Selected, false, ClientUIFlagType.Boolean);
            }
            set
            {
				// An unchanged value returns early, so no state entry is written for a no-op
				// assignment.
				if (this.Selected == value)
					return;
                
                SetValue(ClientUIFlags.Selected, value);
            }
        }

        #endregion //Selected

        /// <summary>
        /// Gets/sets the check state of the node. Only applicable when DataTree.Editing.EnableCheckbox property is set to true.
        /// </summary>
        [DefaultValue(CheckBoxState.Unchecked)]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_DTN_P_CheckState")]
        public CheckBoxState CheckState
        {
            get
            {
                return (CheckBoxState)GetValue(18, CheckBoxState.Unchecked);
            }
            set
            {
				SetValue(18, value);
				
				// Keeps an already-built check box in step; if none exists yet, the CheckBox
				// getter copies the state when it builds one.
				if (_checkBox != null)
					_checkBox.State = value;
            }
        }

        /// <summary>
        /// This property sets/gets whether this node can be edited by itself.
        /// </summary>
        [DefaultValue(DataTreeNodeEditableProps.Auto)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_DTN_P_Editable")]
        public DataTreeNodeEditableProps Editable
        {
            get
            {
                return (DataTreeNodeEditableProps)GetValue(12, DataTreeNodeEditableProps.Auto);
            }
            set
            {
                SetValue( 12, value );
            }
        }

        /// <summary>
        /// This property sets/gets whether this node can be dragged.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_DTN_P_Draggable")]
        public bool Draggable
        {
            get
            {
                // Stored as a DefaultableBoolean, so an unset flag reads as true, which matches
                // the declared default.
                return GetValue(ClientUIFlags.Draggable, true, ClientUIFlagType.DefaultableBoolean);
            }
            set
            {                
                // Setting the value it already has writes nothing, so an untouched node keeps the
                // default instead of an explicit True.
                if(this.Draggable == value)
                    return;

                SetValue(ClientUIFlags.Draggable, value ? DefaultableBoolean.True : DefaultableBoolean.False);
            }
        }

        /// <summary>
        /// This property sets/gets whether this node can be dropped.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_DTN_P_Droppable")]
        public bool Droppable
        {
            get
            {
                return GetValue(ClientUIFlags.Droppable, true, ClientUIFlagType.DefaultableBoolean);
            }
            set
            {                
                if(this.Droppable == value)
                    return;

                SetValue(ClientUIFlags.Droppable, value ? DefaultableBoolean.True : DefaultableBoolean.False);
            }
        }

        #endregion

        #region Misc

        /// <summary>
        /// Gets the check box used for displaying the CheckState value of the DataTreeNode. 
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal ImageCheckBox CheckBox
        {
            get
            {
                if (_checkBox == null)
                {
                    // Needs DataTree to be non-null, so the node must already belong to a
                    // WebDataTree before this is read.
                    _checkBox = new ImageCheckBox(this, this.DataTree.RunBot, "check", "");
                    _checkBox.State = this.CheckState;
                }
                return _checkBox;
            }
        }

        // Gets a value identifying the NavControl of which the NavItem is part.
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WebDataTree DataTree
        {
            get
            {
                return this.NavControl as WebDataTree;
            }
        }

        /// <summary>
        /// Indicates the previous DataTreeNode that shares the same parent node. Returns null if this node instance
        /// is the first child of the parent node.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTreeNode PreviousNode
        {
            get
            {
                int index = this.Index;
                DataTreeNodeCollection nodes;

                // Root nodes use the control's item collection; the cast yields null if that
                // collection is not a DataTreeNodeCollection.
                if (this.ParentNode != null)
                    nodes = this.ParentNode.Nodes;
                else
                    nodes = this.NavControl.Items as DataTreeNodeCollection;

                // Index 0 is the first child, so it has no previous sibling.
                if (index > 0)
                    return nodes[index - 1];

                return null;
            }
        }

        internal DataTreeNode PreviousVisibleNode
        {
            get
            {
                DataTreeNode node = this.PreviousNode;

                // Hidden siblings are skipped one by one; this returns null when every earlier
                // sibling is hidden.
                while (node != null && !node.Visible)
                    node = node.PreviousNode;

                return node;
            }
        }

        /// <summary>
        /// Indicates the next DataTreeNode that shares the same parent node. Returns null if this is the last node
        /// in the parent control's collection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTreeNode NextNode
        {
            get
            {
                int index = this.Index;
                DataTreeNodeCollection nodes;

                if (this.ParentNode != null)
                    nodes = this.ParentNode.Nodes;
                else
                    nodes = this.NavControl.Items as DataTreeNodeCollection;

                // The last index is Count - 1, so the final sibling returns null.
                if (index < nodes.Count - 1)
                    return nodes[index + 1];

                return null;
            }
        }

        internal DataTreeNode NextVisibleNode
        {
            get
            {
                DataTreeNode node = this.NextNode;

                while (node != null && !node.Visible)
                    node = node.NextNode;

                return node;
            }
        }

        /// <summary>
        /// Indicates the node that is the parent of this node.
        /// </summary>		
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTreeNode ParentNode
        {
            get
            {
                return this.ParentItem as DataTreeNode;
            }
        }

        /// <summary>
        /// Gets a collection of DataTreeNode objects that represent the child nodes of the current DataTreeNode.
        /// </summary>		
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public DataTreeNodeCollection Nodes
        {
            get
            {
                // A node not yet attached to a control builds its own child collection lazily.
                // Once attached, it returns whatever InnerItems holds.
                if (NavControl == null)
                {
                    // Exit if items already initialized.
                    if (base.InnerItemsInitialized)
                        return (DataTreeNodeCollection)InnerItems;

                    // otherwise, initialize the items.
                    DataTreeNodeCollection col = new DataTreeNodeCollection();
                    // NavControl is null at this point, so the new collection is linked to this
                    // node as its parent with no control yet.
                    this.InitializeReferences(col, this.NavControl, this);
                    this.InnerItems = col;
                }

                return (DataTreeNodeCollection)InnerItems;
            }
        }

        /// <summary>
        /// Gets/sets the height of the node contents.
        /// </summary>		
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(typeof(System.Web.UI.WebControls.Unit), "0")]
        internal System.Web.UI.WebControls.Unit NodeContentsHeight
        {
            get
            {
                return this._nodeContentsHeight;
            }
            set
            {
                this._nodeContentsHeight = value;
            }
        }

        #endregion //Misc

        #endregion //Properties

        #region Methods

        #region Public


        /// <summary>Explicitly expands the node and its children.</summary>
        public void ExpandChildren()
        {
            // Each node is expanded before its children. With single-branch expand on, each later
            // child collapses its earlier siblings, so only the last branch at each limited level
            // stays open.
            Expanded = true;
            foreach (DataTreeNode node in Nodes)
            {
                node.ExpandChildren();
            }
        }

        /// <summary>Explicitly expands the anscestors nodes.</summary>
        public void ExpandAnscestors()
        {
            if (ParentNode != null)
            {
                ParentNode.Expanded = true;
                ParentNode.ExpandAnscestors();
            }
        }

        /// <summary>
        /// Explicitly collapses the node and its children.
        /// </summary>
        public void CollapseChildren()
        {
            // Collapsing goes through the Expanded setter, so each collapsed node also calls
            // EnsureActiveVisible on the tree.
            Expanded = false;
            foreach (DataTreeNode node in Nodes)
            {
                node.CollapseChildren();
            }
        }

        /// <summary>Explicitly collapses the anscestors nodes.</summary>
        public void CollapseAncestors()
        {
            if (ParentNode != null)
            {
                ParentNode.Expanded = false;
                ParentNode.CollapseAncestors();
            }
        }

        /// <summary>
        /// This method removes this instance from the Owner collection.
        /// </summary>
        public void Remove()
        {
            // Starts true so that, if every remaining sibling is checked, the parent
            // becomes Checked.
            bool hasChildChecked = true;
            if (this.ParentNode != null)
            {
                // The parent is captured first because ParentNode is derived from the owner, which
                // removal changes.
                DataTreeNode parentNode = this.ParentNode;
                ParentNode.Nodes.Remove(this);

                for (int i = 0; i < parentNode.Nodes.Count; i++)
                {
                    // One sibling that is not fully checked is enough to leave the parent's state
                    // alone; it is never cleared here.
                    if (parentNode.Nodes[i].CheckState != CheckBoxState.Checked)
                    {
                        hasChildChecked = false;
                        break;
                    }
                }
                // A parent left with no children keeps its current check state.
                if (hasChildChecked && parentNode.Nodes.Count != 0)
                {
                    parentNode.CheckState = CheckBoxState.Checked;
                }
            }
            else
            {
                ((WebDataTree)this.ControlMain).Nodes.Remove(this);
            }
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Gets the address of the object in the hierarchy.
        /// </summary>
		protected internal override string FullAddress
		{
			get
			{
                // Outside a request there is no callback context, so the normal hierarchical
                // address is used.
                if (System.Web.HttpContext.Current == null)
					return base.FullAddress;

                // An item declared in markup has no owning tree yet while its template is made.
                if (this.Owner == null || !(this.Owner.ControlMain is WebDataTree))
                    return base.FullAddress;

                // Short callback-relative addresses are used only during a callback with view
                // state turned off; every other case uses the base address.
                // Nodes of other navigation controls (the explorer bar's groups and items) have no
                // tree callbacks and use the base address.
                WebDataTree tree = this.Owner.ControlMain as WebDataTree;
                if (tree == null || tree.IsInsideCallback == false)
                    return base.FullAddress;

                if (((WebDataTree)this.Owner.ControlMain).EnableViewStateInternal == true)
					return base.FullAddress;

				int index = Index;

				// Top-level nodes are addressed by their index alone. Deeper nodes get the
				// callback parent's address as a prefix, e.g. "0.2" plus "." and 1 gives "0.2.1".
				if (this.Level == 0)
					return index.ToString();

				return ((WebDataTree)this.Owner.ControlMain).CallbackNodeAddress + "." + index;
			}
		}

        #endregion //Protected Properties

        #region Public

        /// <summary>
        /// Clones the current dataTreeNode
        /// </summary>        
        public override System.Object Clone()
        {
            // Fails with a null reference if this node has no NavControl, because the clone comes
            // from the control's item factory.
            DataTreeNode clone = this.NavControl.CreateItem() as DataTreeNode;
            clone.Value = this.Value;
            clone.Text = this.Text;
            clone.ToolTip = this.ToolTip;
            clone.Enabled = this.Enabled;
            clone.NavigateUrl = this.NavigateUrl;
            clone.Target = this.Target;
            clone.CssClass = this.CssClass;
            // DataItem is copied by reference, so the clone and the source share one data item.
            clone.DataItem = this.DataItem;
            clone.DataPath = this.DataPath;
            // The clone is not yet in any collection, so the single-branch logic in the Expanded
            // setter finds no siblings to collapse.
            clone.Expanded = this.Expanded;
            clone.HoverCssClass = this.HoverCssClass;
            clone.SelectedCssClass = this.SelectedCssClass;
            clone.DisabledCssClass = this.DisabledCssClass;
            clone.ActiveCssClass = this.ActiveCssClass;
            clone.ImageUrl = this.ImageUrl;
            clone.ImageToolTip = this.ImageToolTip;
            clone.Key = this.Key;
            clone.NavigateUrl = this.NavigateUrl;
            clone.Selected = this.Selected;            
            clone.CheckState = this.CheckState;
            clone.Editable = this.Editable;
            clone.Visible = this.Visible;
            clone.TemplateId = this.TemplateId;
            ((IStateManager)clone).TrackViewState();
            // Draggable and Droppable are set only after tracking starts, and their setters skip
            // values equal to the default true.
            clone.NavControl = this.NavControl;
            clone.Draggable = this.Draggable;
            clone.Droppable = this.Droppable;
            clone.ImageAltText = this.ImageAltText;

            return clone;
        }

        /// <summary>
        /// Clones the current datatreenode
        /// </summary>
        /// <param name="deepClone">Whether the child nodes are cloned too.</param>
        public virtual DataTreeNode Clone(bool deepClone)
        {
            DataTreeNode clone = (DataTreeNode)this.Clone();

            // A shallow clone has no child nodes at all; children are never shared with the
            // source.
            if (deepClone && this.HasChildren)
            {
                foreach (DataTreeNode node in this.Nodes)
                {
                    DataTreeNode cloneChild = node.Clone(deepClone);

                    // The child is added first, then its owner and control are pointed at the
                    // clone's collection, which the Add call may not do.
                    clone.Nodes.Add(cloneChild);

                    cloneChild.Owner = clone.Nodes;
                    clone.Nodes.ControlMain = clone.ControlMain;
                }
            }
            return clone;
        }

        #endregion //Public

        #region Protected Methods

        /// <summary>
        /// Ensures that the state common flags of the object are set with respect to the object
        /// properties.
        /// </summary>
        protected override void EnsureFlags()
        {
            base.EnsureFlags();

            // Flags are rewritten from the current property values every time, so a flag changed
            // directly is overwritten here.
            if (Selected == true)
                EnsureFlag(ClientUIFlags.Selected, true);
            else
                EnsureFlag(ClientUIFlags.Selected, false);

            if (Draggable == true)
                EnsureFlag(ClientUIFlags.Draggable, DefaultableBoolean.True);
            else
                EnsureFlag(ClientUIFlags.Draggable, DefaultableBoolean.False);

            if (Droppable == true)
                EnsureFlag(ClientUIFlags.Droppable, DefaultableBoolean.True);
            else
                EnsureFlag(ClientUIFlags.Droppable, DefaultableBoolean.False);
        }

        #endregion //Protected Methods

        #endregion //Methods

        #region Internal Methods

        /// <summary>
        /// Returns the number of properties of the node.
        /// </summary>
        /// <remarks>
        /// The property count is used to ensure collections of properties have the correct number
        /// of available indexes for storage.
        /// </remarks>
        protected override int PropCount
        {
            get
            {
                // Must exceed the highest storage slot any property uses; slot 18 (CheckState) is
                // the largest used here.
                return 20;
            }
        }

        /// <summary>
        /// Gets/sets whether the node has been copied from a user-defined templated node.
        /// </summary>
        protected internal bool IsUserDefinedTemplate
        {
            get { return _isUserDefinedTemplate; }
            set { _isUserDefinedTemplate = value; }
        }

        internal void CallLoadClientProperties( object[] values )
        {
            this.LoadClientProperties( values );
        }

        internal void CallLoadClientBindingProperties(object[] item)
        {
            // This new array is replaced on the next line, so the 20-slot size has no effect.
            object[] valuesLoadClientBindingProperties = new object[20];

            valuesLoadClientBindingProperties = item;

            // The item array is wrapped as the single element of an outer array before it goes to
            // LoadClientProperties.
            this.CallLoadClientProperties(new object[] { valuesLoadClientBindingProperties });
        }

        #endregion
    }

    /// <summary>
    /// Class that represents a calllback parent node used to request child nodes. This node is not
    /// rendered and exists only for the purpose of providing context.
    /// </summary>
    public class CallbackParentNode: DataTreeNode
    {

        #region Private Members

        private WebDataTree _dataTree;

        #endregion //Private Members

        #region Constructor

        /// <summary>
        /// Creates <b>CallbackParentNode</b> object.
        /// </summary>
        /// <param name="dataTree"><see cref="WebDataTree"/> to which the node belongs.</param>
        public CallbackParentNode( WebDataTree dataTree ) : base()
        {
            _dataTree = dataTree;
        }

        #endregion // Constructor

        #region Overridden Properties

        #region FullAddress

        /// <summary>
        /// Overridden. With respect to scripting purposes the parentNode will always produce an empty FullAddress string.
        /// </summary>
        protected internal override string FullAddress
        {
            get
            {
                // Addresses built from the callback parent are relative, so this node adds nothing
                // to them.
                return "";
            }
        }

        #endregion //FullAddress

        #region Level
        
        /// <summary>
        /// Overridden. Returns 0 since the actual callback parentnode is used only for internal storage of callback information.
        /// </summary>
        public override int Level
        {
            get
            {
                // Fixed at 0 so nodes requested in a callback get a level relative to this context
                // node.
                return 0;
            }
        }

        #endregion //Level

        #region NavControl

        /// <summary>
        /// Gets/Sets the associated <see cref="WebDataTree"/> for this node.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new virtual NavControl NavControl
        {
            get
            {
                return _dataTree;
            }
            set
            {
                // Throws InvalidCastException for a NavControl that is not a WebDataTree;
                // ControlMain is kept in step with it.
                _dataTree = (WebDataTree)value;
                this.ControlMain = value;
            }
        }

        #endregion //NavControl

        #endregion //Overrided Properties
    }
}
