using System;
using System.Collections.Generic;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;

using Infragistics.Web.UI;
using Infragistics.Web.UI.ListControls;

#region eventargs

namespace Infragistics.Web.UI.NavigationControls
{
    #region DataTreeNodeEventArgs

    /// <summary>
    /// The event argument for events where a node is passed.
    /// </summary>
    public class DataTreeNodeEventArgs : EventArgs
    {
        /// <summary>
        /// The node is set only in the constructor and has no setter, so handlers cannot swap the
        /// node.
        /// </summary>
        private DataTreeNode _node;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="node">The node triggering this event.</param>
        public DataTreeNodeEventArgs( DataTreeNode node )
        {
            _node = node;
        }

        /// <summary>
        /// The node triggering this event.
        /// </summary>
        public DataTreeNode Node
        {
            get
            {
                return _node;
            }
        }
    }

    #endregion //DataTreeNodeEventArgs

    #region DataTreeNodeClickEventArgs

    /// <summary>
    /// The event argument for events where a node and a 'button' clicked is passed.
    /// </summary>
    public class DataTreeNodeClickEventArgs : DataTreeNodeEventArgs
    {
        /// <summary>
        /// The -1 initializer is always overwritten by the constructor; Button is just the value
        /// the caller passed.
        /// </summary>
        private int _button = -1;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="node">The node triggering this event.</param>
        /// <param name="button">the button triggering this event.</param>
        public DataTreeNodeClickEventArgs(DataTreeNode node, int button)
            : base(node)
        {
            _button = button;
        }

        /// <summary>
        /// The 'button' triggering this event.
        /// </summary>
        public int Button
        {
            get
            {
                return _button;
            }
        }
    }
    #endregion // DataTreeNodeClickEventArgs

    #region DataTreeSelectionEventArgs

    /// <summary>
    /// The event arguments for event where a node's selection state is being changed.
    /// </summary>
    public class DataTreeSelectionEventArgs : EventArgs
    {
        /// <summary>
        /// These lists are internal fields so the tree can fill them after construction; both start
        /// empty and never null.
        /// </summary>
        internal List<DataTreeNode> _oldSelectedNodes;
        internal List<DataTreeNode> _newSelectedNodes;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DataTreeSelectionEventArgs()
        {
            _oldSelectedNodes = new List<DataTreeNode>();
            _newSelectedNodes = new List<DataTreeNode>();
        }

        /// <summary>
        /// This returns the live list rather than a copy, so changes a handler makes are seen by
        /// whoever raised the event.
        /// </summary>
        public List<DataTreeNode> OldSelectedNodes
        {
            get
            {
                return _oldSelectedNodes;
            }
        }

        public List<DataTreeNode> NewSelectedNodes
        {
            get
            {
                return _newSelectedNodes;
            }
        }
    }

    #endregion //DataTreeSelectionEventArgs

    #region DataTreeCheckBoxSelectionEventArgs

    /// <summary>
    /// The event argument for the event where a node's check state is being changed.
    /// </summary>
    public class DataTreeCheckBoxSelectionEventArgs : EventArgs
    {
        /// <summary>
        /// As with selection, both lists start empty and are filled by the tree through the
        /// internal fields.
        /// </summary>
        internal List<DataTreeNode> _oldCheckedNodes;
        internal List<DataTreeNode> _newCheckedNodes;

        /// <summary>
        /// COnstructor.
        /// </summary>
        public DataTreeCheckBoxSelectionEventArgs()
        {
            _oldCheckedNodes = new List<DataTreeNode>();
            _newCheckedNodes = new List<DataTreeNode>();
        }

        public List<DataTreeNode> OldCheckedNodes
        {
            get
            {
                return _oldCheckedNodes;
            }
        }

        public List<DataTreeNode> NewCheckedNodes
        {
            get
            {
                return _newCheckedNodes;
            }
        }
    }

    #endregion //DataTreeCheckBoxSelectionEventArgs

    #region DataTreeNodeDroppedEventArgs

    /// <summary>
    /// The event argument for the event where a node is dropped and completed. 
    /// </summary>
    public class DataTreeNodeDroppedEventArgs : EventArgs
    {

        private WebDataTree _sourceTree;
        private List<DataTreeNode> _sourceNodes;
        private DataTreeNode _destNode;
        private DragDropEffect _dragDropEffect;
        private DragDropPoint _dropPoint;

        /// <summary>
        /// COnstructor.
        /// </summary>
        /// <param name="sourceTree">The source tree where the drag operation started.</param>
        /// <param name="sourceNodes">The original nodes being dragged</param>
        /// <param name="destNode">The destination node that the drag data was dropped onto.</param>
        /// <param name="dragDropEffect">The drag effect being performed on the drag data, i.e. copy or move.</param>
        /// <param name="dropPoint">A drop point enumeration value that indicates where the drop took place in relation to the DestNode.</param>
        public DataTreeNodeDroppedEventArgs(
            WebDataTree sourceTree,
            List<DataTreeNode> sourceNodes,
            DataTreeNode destNode,
            DragDropEffect dragDropEffect,
            DragDropPoint dropPoint
            )
        {
            _sourceTree = sourceTree;
            // The caller's list is kept as it is, not copied, so later changes to it show through
            // SourceNodes.
            _sourceNodes = sourceNodes;

            _destNode = destNode;

            _dragDropEffect = dragDropEffect;
            _dropPoint = dropPoint;
        }

        /// <summary>
        /// The source tree where the drag started.
        /// </summary>
        public WebDataTree SourceTree
        {
            get
            {
                return _sourceTree;
            }
        }

        /// <summary>
        /// The nodes that were dragged and dropped
        /// </summary>
        public List<DataTreeNode> SourceNodes
        {
            get
            {
                return _sourceNodes;
            }
        }

        /// <summary>
        /// The dest node where the drag data was dropped.
        /// </summary>
        public DataTreeNode DestNode
        {
            get
            {
                return _destNode;
            }
        }

        /// <summary>
        /// A drag drop effect enumeration value that indicates the drag drop effect that was performed on the drag data, i.e. copy or move.
        /// </summary>
        public DragDropEffect DragDropEffect
        {
            get 
            { 
                return _dragDropEffect; 
            }
        }

        /// <summary>
        /// A drop point enumeration value that indicates where the drop took place in relation to the DestNode.
        /// </summary>
        public DragDropPoint DragDropPoint
        {
            get
            {
                return _dropPoint;
            }
        }
    }

    #endregion // DataTreeNodeDroppedEventArgs

    #region DataTreeCommandEventArgs

    /// <summary>
    /// The event argument for the command event that may be triggered for a node.
    /// </summary>
    public class DataTreeCommandEventArgs : CommandEventArgs
    {
        private object commandSource;
        private DataTreeNode node;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="node">The data tree node that raised the event.</param>
        /// <param name="commandSource">The source of the event.</param>
        /// <param name="originalArgs">The original event args for this command.</param>
        public DataTreeCommandEventArgs(DataTreeNode node, object commandSource, CommandEventArgs originalArgs)
            : base(originalArgs)
        {
            this.node = node;
            this.commandSource = commandSource;
        }

        /// <summary>
        /// The source of the event.
        /// </summary>
        public object CommandSource
        {
            get
            {
                return this.commandSource;
            }
        }

        /// <summary>
        /// The data tree node that raised the event.
        /// </summary>
        public DataTreeNode Node
        {
            get
            {
                return this.node;
            }
        }
    }

    #endregion // DataTreeCommandEventArgs

    #region DataTreeNodeRangeEventArgs

    /// <summary>
    /// The event arguments for events that provide a set of nodes.
    /// </summary>
    public class DataTreeNodeRangeEventArgs : EventArgs
    {
        private DataTreeNodeCollection _nodes;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodes">The nodes triggering the event.</param>
        public DataTreeNodeRangeEventArgs(DataTreeNodeCollection nodes)
        {
            // The collection is stored as given and may be null if the caller passes null.
            _nodes = nodes;
        }

        /// <summary>
        /// The nodes triggering the event.
        /// </summary>
        public DataTreeNodeCollection Nodes
        {
            get
            {
                return _nodes;
            }
        }
    }

    #endregion // DataTreeNodeRangeEventArgs
}
#endregion // eventargs
