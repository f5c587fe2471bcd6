/*
 * Connects a WebDataTree to its browser script. When rendering, it sends drag-and-drop settings,
 * CSS class names, and the addresses of selected and checked nodes. Under client rendering it also
 * sends the whole node tree as a script object literal. On postback, LoadClientData runs in a
 * fixed order: it loads client collections, then additional state, then replays the client's node
 * change log through the nested CommandExecuter, then captures the old selection and check lists,
 * and finally loads transactions. Node changes become Pair entries in EventList, and
 * RaisePostDataChangedEvent later dispatches them to the tree's On… methods. The change-log replay
 * and LoadClientCollections share AllNodesSnapshot, which maps client addresses to server nodes.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Text;
using Infragistics.Web.UI.NavigationControls;
using System.Collections;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.Framework.AppStyling;
using Infragistics.Web.UI.LayoutControls;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;

#endregion

namespace Infragistics.Web.UI.Framework
{
    /// <summary>
    /// Server-side helper for one WebDataTree, taken from the IControlMain given to the
    /// constructor.
    /// </summary>
    internal class DataTreeBot : NavBot
    {
        /// <summary>
        /// Replays client change-log commands one at a time. ExecuteChangeLog reuses a single
        /// instance for the whole log. Add, Move and Copy commands collect their nodes in
        /// _sourceNodesList and record where the first one landed, until a later NodeDropped
        /// command turns them into one drop event and clears that state. A NodeDropped command must
        /// therefore follow the node commands it reports on.
        /// </summary>
        class CommandExecuter
        {
            /// <summary>
            /// Picked from the first colon-separated token of a command by GetOperation. With None,
            /// Execute matches no case and returns null.
            /// </summary>
            public enum NodeOperation
            {
                None,
                Add,
                Remove,
                Move,
                Copy,
                NodeDropped,
            }

            /// <summary>
            /// Holds the parent and siblings of the first node placed in a drop, as they were right
            /// after insertion; GetDestNode chooses one of them as the drop target.
            /// </summary>
            class DropContext
            {
                public DropContext()
                { 
                }

                public DropContext(DataTreeNode parent, DataTreeNode previous, DataTreeNode next, DataTreeNode node)
                {
                    this.ParentNodeRef = parent;
                    this.PreviousNodeRef = previous;
                    this.NextNodeRef = next;
                    this.NodeRef = node;
                }

                public DataTreeNode ParentNodeRef { get; set; }
                public DataTreeNode PreviousNodeRef { get; set; }
                public DataTreeNode NextNodeRef { get; set; }
                public DataTreeNode NodeRef { get; set; }
            }

            DataTreeBot _bot;
            /// <summary>
            /// Set only by the first Add, Move or Copy since the last NodeDropped, so later nodes
            /// in a multi-node drop do not replace it.
            /// </summary>
            DropContext _droppedNodeContext;
            /// <summary>
            /// Nodes involved in the current drop; copied into the drop event and cleared by
            /// NodeDropped.
            /// </summary>
            List<DataTreeNode> _sourceNodesList = new List<DataTreeNode>();
            /// <summary>
            /// Source tree, effect and point are filled only by a NodeDropped command and read when
            /// that command executes.
            /// </summary>
            WebDataTree _sourceTree;
            DragDropEffect _dropEffect;
            DragDropPoint _dropPoint;
            /// <summary>
            /// Each command overwrites only the addresses it carries, so the other address can
            /// still hold a value from an earlier command.
            /// </summary>
            string _fromAdr, _toAdr;
            string _cmd;

            public CommandExecuter(DataTreeBot bot)
            {
                _bot = bot;
            }

            /// <summary>
            /// Setting a command parses it at once into Operation and addresses. A null or empty
            /// value is ignored, which leaves the previous command's state in place.
            /// </summary>
            public string Command
            {
                get { return _cmd; }
                set 
                { 
                    ParseCommand(value);
                   
                }
            }

            public NodeOperation Operation { get; set; }    

            /// <summary>
            /// Applies the parsed Operation and returns the node that was added, removed, moved or
            /// copied. Returns null when the source address resolves to nothing, and for
            /// NodeDropped and None. items maps each Add target key to the client property array
            /// for the new node.
            /// </summary>
            public DataTreeNode Execute(Dictionary<string, object> items)
            {
                DataTreeNode result = null;

                switch (this.Operation)
                {
                    case NodeOperation.Add:
                        result = new DataTreeNode();
                        // The new node is registered in the snapshot under the full target key,
                        // including anything after the comma, before it is placed in the tree.
                        _bot._dataTree.AllNodesSnapshot.Add(_toAdr, result);
                        // Only the text before the first comma is used as the insertion path. For
                        // example, a key beginning "1.0," inserts the node at index 0 under root
                        // node 1.
                        this.AddItemByAddress(result, _toAdr.Substring(0, _toAdr.IndexOf(',')));
                        // Client properties are loaded after insertion, looked up by the same full
                        // key that was used in the snapshot.
                        result.CallLoadClientProperties(items[_toAdr] as object[]);
                        _sourceNodesList.Add(result);
                        if (_droppedNodeContext == null)
                            _droppedNodeContext = new DropContext(result.ParentNode, result.PreviousNode, result.NextNode, result);
                        break;

                    case NodeOperation.Remove:
                        // The node is removed from the tree and its snapshot entry is deleted, so
                        // the address no longer maps to a node in AllNodesSnapshot.
                        result = _bot.ResolveItem(_fromAdr) as DataTreeNode;
                        if (result != null)
                        {
                            result.Remove();
                            _bot._dataTree.AllNodesSnapshot.Remove(_fromAdr);

                        }
                        break;

                    case NodeOperation.Move:
                        // Move replaces the original with a deep clone. UpdateReferences runs
                        // before the original is removed, so snapshot entries for the old subtree
                        // are redirected to the clone.
                        DataTreeNode node = _bot.ResolveItem(_fromAdr) as DataTreeNode;
                        if (node != null)
                        {
                            result = node.Clone(true);
                            UpdateReferences(node, result);
                            _sourceNodesList.Add(result);
                            node.Remove();
                            // Insertion happens after node.Remove(), so the indexes in _toAdr are
                            // resolved against the tree with the moved node already taken out.
                            AddItemByAddress(result, _toAdr);
                            if (_droppedNodeContext == null)
                                _droppedNodeContext = new DropContext(result.ParentNode, result.PreviousNode, result.NextNode, result);
                        }
                        break;

                    case NodeOperation.Copy:
                        // For Copy, the original node goes into the source list, while its deep
                        // clone is inserted at _toAdr and stored in the snapshot under the source
                        // address.
                        result = _bot.ResolveItem(_fromAdr) as DataTreeNode;
                        if (result != null)
                        {
                            _sourceNodesList.Add(result);
                            result = result.Clone(true);
                            _bot._dataTree.AllNodesSnapshot[_fromAdr] = result;
                            AddItemByAddress(result, _toAdr);
                            if (_droppedNodeContext == null)
                                _droppedNodeContext = new DropContext(result.ParentNode, result.PreviousNode, result.NextNode, result);
                        }
                        break;

                    // Ends a drop. The destination comes from the drop point. The source list is
                    // copied into a new list so that clearing it below does not empty the event's
                    // list. The event is queued under NodeDroppedID, and all drop state is reset
                    // for the next drop.
                    case NodeOperation.NodeDropped:
                        DataTreeNode destNode = GetDestNode();
                        DataTreeNode[] sourceNodes = new DataTreeNode[_sourceNodesList.Count];
                        _sourceNodesList.CopyTo(sourceNodes);
                        List<DataTreeNode> sourceNodesList = new List<DataTreeNode>(sourceNodes);
                        DataTreeNodeDroppedEventArgs args = new DataTreeNodeDroppedEventArgs(_sourceTree, sourceNodesList, destNode, _dropEffect, _dropPoint);
                        _bot.EventList.Add(new Pair(NodeDroppedID, args));
                        _sourceNodesList.Clear();
                        _droppedNodeContext = null;
                        _sourceTree = null;
                        break;
                }
                return result;
            }

            /// <summary>
            /// Walks the old subtree and its clone in step, pairing children by index. For each
            /// pair it replaces the first snapshot entry whose value is the old node with the
            /// clone. This relies on the clone having the same child layout as the source.
            /// </summary>
            void UpdateReferences(DataTreeNode sourceDtn, DataTreeNode dtn)
            {
                if (sourceDtn == null || dtn == null)
                    return;

                foreach (KeyValuePair<string, DataTreeNode> kv in _bot._dataTree.AllNodesSnapshot)
                {
                    // The loop stops at the first match, right after writing to the dictionary, so
                    // enumeration never continues over the changed dictionary.
                    if (kv.Value == sourceDtn)
                    {
                        _bot._dataTree.AllNodesSnapshot[kv.Key] = dtn;
                        break;
                    }
                }

                if (sourceDtn.HasChildren)
                {
                    for (int i = 0; i < sourceDtn.Nodes.Count; i++)
                    {
                        UpdateReferences(sourceDtn.Nodes[i], dtn.Nodes[i]);
                    }
                }
            }

            /// <summary>
            /// Converts the drop point into the node that was dropped onto. On gives the parent of
            /// the first placed node, Before gives its next sibling, and After gives its previous
            /// sibling. Returns null if nothing was placed since the last drop, or for any other
            /// point value.
            /// </summary>
            DataTreeNode GetDestNode()
            {
                DataTreeNode result = null;
                if (_droppedNodeContext != null)
                {
                    switch (_dropPoint)
                    { 
                        case DragDropPoint.On:
                            result = _droppedNodeContext.ParentNodeRef;
                            break;
                        case DragDropPoint.Before:
                            result = _droppedNodeContext.NextNodeRef;
                            break;
                        case DragDropPoint.After:
                            result = _droppedNodeContext.PreviousNodeRef;
                            break;
                    }
                }
                return result;
            }

            /// <summary>
            /// Inserts node at a dot-separated index path. For "0.2.1", it descends to root node 0,
            /// then to that node's child 2, and inserts at index 1 of that child's Nodes. A single
            /// segment such as "3" inserts at root index 3. A null or empty address does nothing.
            /// </summary>
            void AddItemByAddress(DataTreeNode node, string address)
            {
                if (string.IsNullOrEmpty(address))
                    return;

                string[] args = address.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                if (1 == args.Length)
                {
                    _bot.DataTree.Nodes.Insert(int.Parse(args[0]), node);
                    return;
                }

                if (1 < args.Length)
                {
                    HierarchicalObjectCollection collection = _bot.DataTree.Nodes;
                    DataTreeNode tempNode = null;
                    // Every segment except the last selects one level to descend into; the last
                    // segment is the insert index.
                    for (int i = 0; i < args.Length - 1; i++)
                    {
                        int index = int.Parse(args[i]);

                        //I don't know if we can recover from this....
                        if (index >= collection.Count)
                            break;

                        tempNode = collection[index] as DataTreeNode;
                        collection = tempNode.InnerItems;
                    }
                    if (tempNode != null)
                    {
                        int insertAt = int.Parse(args[args.Length - 1]);
                        tempNode.Nodes.Insert(insertAt, node);
                    }
                }

            }

            /// <summary>
            /// Maps single-letter codes and the literal "NodeDropped" to operations. The comparison
            /// is case-sensitive, and any other token gives None.
            /// </summary>
            NodeOperation GetOperation(string op)
            {
                NodeOperation operation = NodeOperation.None;
                if ("a" == op)
                    operation = NodeOperation.Add;
                else if ("r" == op)
                    operation = NodeOperation.Remove;
                else if ("m" == op)
                    operation = NodeOperation.Move;
                else if ("c" == op)
                    operation = NodeOperation.Copy;
                else if ("NodeDropped" == op)
                    operation = NodeOperation.NodeDropped;
                return operation;
            }

            /// <summary>
            /// Splits the command on colons. "a:&lt;to&gt;" and "r:&lt;from&gt;" carry one address.
            /// "m:&lt;from&gt;:&lt;to&gt;" and "c:&lt;from&gt;:&lt;to&gt;" carry two; for example,
            /// "m:0.1:2" sets _fromAdr to "0.1" and _toAdr to "2". For NodeDropped, token 2 is the
            /// source tree's ClientID, token 4 is the effect and token 5 is the point; tokens 4 and
            /// 5 are parsed case-insensitively.
            /// </summary>
            void ParseCommand(string command)
            {
                if (!string.IsNullOrEmpty(command))
                {
                    _cmd = command;
                    string[] operators = command.Split(':');
                    Operation = GetOperation(operators[0]);
                    if (this.Operation == NodeOperation.Add)
                    {
                        _toAdr = operators[1];
                        return;
                    }
                    else if (this.Operation == NodeOperation.Remove)
                    {
                        _fromAdr = operators[1];
                        return;
                    }
                    else if (NodeOperation.NodeDropped == this.Operation)
                    {
                        // The source tree is searched from this tree's page by ClientID, so a tree
                        // inside another control's panes can be found.
                        _sourceTree = FindControlRecursive(_bot.DataTree.Page, operators[2]) as WebDataTree;
                        _dropEffect = (DragDropEffect)System.Enum.Parse(typeof(DragDropEffect), operators[4], true);
                        _dropPoint = (DragDropPoint)System.Enum.Parse(typeof(DragDropPoint), operators[5], true);
                        return;
                    }

                    _fromAdr = operators[1];
                    _toAdr = operators[2];
                }
            }

            /// <summary>
            /// Depth-first search that compares ClientID, not ID. Besides each child's Controls, it
            /// also descends into every WebSplitter pane and into a WebDialogWindow's ContentPane.
            /// Returns null when nothing matches.
            /// </summary>
            private Control FindControlRecursive(Control root, string id)
            {
                if (root.ClientID == id)
                    return root;

                Control ctrlResult = null;
                foreach (Control child in root.Controls)
                {
                    ctrlResult = FindControlRecursive(child, id);
                    if (ctrlResult != null)
                        return ctrlResult;

                    if (child is WebSplitter)
                    {
                        SplitterPaneCollection panes = (child as WebSplitter).Panes;
                        for (int i = 0; i < panes.Count && ctrlResult == null ; i++)
                        {
                            ctrlResult = FindControlRecursive(panes[i], id);
                        }
                    }
                    else if (child is WebDialogWindow)
                    {
                        ctrlResult = FindControlRecursive((child as WebDialogWindow).ContentPane, id);
                    }

                    if (ctrlResult != null)
                        return ctrlResult;
                }
                return null;
            }
        }

        /// <summary>
        /// Keys for the Pair entries this class puts in EventList; RaisePostDataChangedEvent checks
        /// them next to the DataTreeNodeProps indexes.
        /// </summary>
        const int NodeAddedID = 21;
        const int NodeRemovedID = 22;
        const int NodeDroppedID = 23;
        /// <summary>
        /// Image file names resolved through StyleBot and sent to the client as the move and copy
        /// drop images.
        /// </summary>
        const string ArrowDropImage = "ig_tree_move.gif";
        const string PlusDropImage = "ig_tree_copy.gif";

        WebDataTree _dataTree;
        /// <summary>
        /// Captured in LoadClientData and passed as the old lists in the selection and check-state
        /// events.
        /// </summary>
        List<DataTreeNode> _oldSelectedNodes, _oldCheckedNodes;
        /// <summary>
        /// Raw __EVENTARGUMENT stored by HandleLoadPostData; read when a Clicked change is
        /// formatted.
        /// </summary>
        string PostArguments;

        /// <summary>
        /// Set by LoadAdditionalClientState: element 0 holds the command strings and element 1 the
        /// dictionary of Add properties.
        /// </summary>
        object[] _changeLog;
        /// <summary>
        /// Scroll state from the previous post; SaveClientProperties writes it back as client-only
        /// properties.
        /// </summary>
        object _scrollState;

        public DataTreeBot(IControlMain iControlMain)
            : base(iControlMain)
        {
            _dataTree = iControlMain as WebDataTree;
        }

        protected WebDataTree DataTree
        {
            get
            {
                return _dataTree;
            }
        }

        /// <summary>
        /// The client behavior is named after the control's ID and created with the WebDataTree
        /// script type.
        /// </summary>
        protected internal override void PopulateScriptDescriptor(ScriptBehaviorDescriptor descriptor)
        {
            base.PopulateScriptDescriptor(descriptor);

            descriptor.Name = this.Control.ID;
            descriptor.Type = "Infragistics.Web.UI.WebDataTree";
        }

        /// <summary>
        /// Registers required client scripts with the ScriptReferences collection.
        /// </summary>
        /// <param name="scriptReferences"></param>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            // call the base to register our base required client scripts
            base.RegisterScripts(scriptReferences);


            // The shared animation script is always registered. The drag-drop script is added only
            // when dragging or dropping is enabled. The tree and node scripts come last.
            scriptReferences.Add(ResolveScriptReference("Infragistics.Web.UI.SharedScripts", "Infragistics.Web.UI.SharedScripts_obf","igAnimation.js"));
                         
            if (_dataTree.DragDropSettings.EnableDragDrop || _dataTree.DragDropSettings.AllowDrop)
            {
                scriptReferences.Add(ResolveScriptReference("Infragistics.Web.UI.SharedScripts", "Infragistics.Web.UI.SharedScripts_obf", "igDragDrop.js"));
            }
            
            scriptReferences.Add(ResolveScriptReference("Infragistics.Web.UI.NavigationControls.WebDataTree.js", "Infragistics.Web.UI.NavigationControls.WebDataTree.js_obf", "igWebDataTree.js"));
            scriptReferences.Add(ResolveScriptReference("Infragistics.Web.UI.NavigationControls.WebDataTree.js", "Infragistics.Web.UI.NavigationControls.WebDataTree.js_obf", "igWebDataTreeNode.js"));
            
        }

        internal protected void WriteClientProperties(StringBuilder builder)
        {
            base.WriteClientProperties(builder);
        }

        /// <summary>
        /// AllNodes is appended after the base collections, so the tree's nodes travel as one
        /// client collection.
        /// </summary>
        protected override void SaveClientCollections(ArrayList collectionList)
        {
            base.SaveClientCollections(collectionList);

            ArrayList nodes = _dataTree.AllNodes;
            collectionList.Add(nodes);
        }

        private void LoadNodePropsRecursive(object[] items)
        {
            foreach (Dictionary<string, object> dict in items)
            {
                DataTreeNode dtn = ResolveItem(dict["FullAddress"] as string) as DataTreeNode;
                if (dict.ContainsKey("Nodes") && 0 < (dict["Nodes"] as object[]).Length)
                {
                    LoadNodePropsRecursive(dict["Nodes"] as object[]);
                }
            }
        }

        /// <summary>
        /// Postback entry point. The order matters: collections seed the snapshot and node
        /// properties, additional state supplies _changeLog, and the change log then runs against
        /// that snapshot.
        /// </summary>
        public override void LoadClientData()
        {

            // The flag is set after the block, so later calls skip all loading.
            if (false == _loadClientDataCalled)
            {

                if (this.CollectionData != null)
                {
                    LoadClientCollections(CollectionData);
                }



                if (this.AdditionalClientState != null)
                {
                    LoadAdditionalClientState(AdditionalClientState);
                }

                // The change log is replayed only when the client reports dirty state, and it
                // reads _changeLog set by the step above.
                if (this.IsClientStateDirty)
                {
                    this.ExecuteChangeLog();
                }

                // Captured after the change log but before the transaction list, so selection and
                // check events compare against the state before client transactions were applied.
                _oldSelectedNodes = _dataTree.SelectedNodes;
                _oldCheckedNodes = _dataTree.CheckedNodes;

                // The deferral decision is stored and passed on before the transaction list is
                // loaded.
                this._deferLoadPostDataProcessing = DeferLoadPostDataProcessing;
                this.LoadTransactionList(_deferLoadPostDataProcessing);


            } // IF LoadClientDataCalled

            _loadClientDataCalled = true;
        }

        /// <summary>
        /// Runs every command through one CommandExecuter so drop state carries from command to
        /// command. Add and Remove results are then reported as one added-range event and one
        /// removed-range event.
        /// </summary>
        void ExecuteChangeLog()
        {
            DataTreeNodeCollection nodesAdded = new DataTreeNodeCollection();
            DataTreeNodeCollection nodesRemoved = new DataTreeNodeCollection();

            object[] list = _changeLog[0] as object[];
            Dictionary<string, object> itemDict = _changeLog[1] as Dictionary<string, object>;

            CommandExecuter executer = new CommandExecuter(this);

            foreach (object str in list)
            {
                executer.Command = str as string;
                DataTreeNode node = executer.Execute(itemDict);
                if (node != null)
                {
                    // Only Add and Remove results are gathered here; moved and copied nodes are
                    // reported through the NodeDropped command instead.
                    if (executer.Operation == CommandExecuter.NodeOperation.Add)
                    {
                        nodesAdded.Add(node.Clone() as DataTreeNode);
                    }
                    else if (executer.Operation == CommandExecuter.NodeOperation.Remove)
                    {
                        nodesRemoved.Add(node.Clone() as DataTreeNode);
                    }
                }
            }


            // Add pairs so the change log can be resolved.
            if (nodesAdded.Count > 0)
            {
                DataTreeNodeRangeEventArgs argsAdded = new DataTreeNodeRangeEventArgs(nodesAdded);
                EventList.Add(new Pair(NodeAddedID, argsAdded));
            }
            if (nodesRemoved.Count > 0)
            {
                DataTreeNodeRangeEventArgs argsRemoved = new DataTreeNodeRangeEventArgs(nodesRemoved);
                EventList.Add(new Pair(NodeRemovedID, argsRemoved));
            }
        }

        /// <summary>
        /// Implement this method to load the client UI state. This is called only when Load ClientState
        /// is to be done externally and not as a result of LoadClientData. Called typically for dynamically added
        /// elements in a later request for client state loading.
        /// </summary>
        /// <param name="state">State object as output by SaveOutClientState</param>
        /// <remarks>It is possible that a user may choose to call LoadOutClientData from Page_Load at which time
        /// state object of LoadView has not been set for dynamically added elements.</remarks>
        protected override void LoadAdditionalClientState(object state)
        {
            base.LoadAdditionalClientState(state);

            // Positional state array: element 0 is the scroll state and element 1 is the change
            // log.
            object[] oList = state as object[];
            _scrollState = oList[0];
            _changeLog = oList[1] as object[];

        }

        /// <summary>
        /// Called during LoadViewState. Overrides to deserialize client collections.
        /// </summary>
        /// <param name="data">Serialized data to be deserialized.</param>
        protected override void LoadClientCollections(object[] data)
        {
            // data[0] maps node addresses to values. With server rendering, each value is a client
            // property array. With client rendering, the first element of each value is a binding
            // property array.
            if (!DataTree.EnableClientRendering)
            {
                Dictionary<string, object> dict = data[0] as Dictionary<string, object>;
                foreach (KeyValuePair<string, object> kvp in dict)
                {
                    // Keys containing a comma take the form of Add target keys, and this branch
                    // skips them.
                    if (kvp.Key.Contains(","))
                        continue;

                    object node = ResolveItem(kvp.Key);
                    // When the client state is dirty, each address is recorded in the snapshot
                    // before the change log runs. In the client-rendering branch the entry is
                    // added even when the node resolves to null.
                    if (IsClientStateDirty)
                    {
                        DataTree.AllNodesSnapshot.Add(kvp.Key, node as DataTreeNode);
                    }
                    if (node != null)
                        (node as DataTreeNode).CallLoadClientProperties(kvp.Value as object[]);
                }
            }
            else
            {
                Dictionary<string, object> dict = data[0] as Dictionary<string, object>;
                foreach (KeyValuePair<string, object> kvp in dict)
                {
                    DataTreeNode node = ResolveItem(kvp.Key) as DataTreeNode;
                    if (IsClientStateDirty)
                    {
                        DataTree.AllNodesSnapshot.Add(kvp.Key, node);
                    }
                    if (node != null)
                    {
                        object[] args = kvp.Value as object[];
                        object[] binding = args[0] as object[];
                        node.CallLoadClientBindingProperties(binding);
                    }
                }
            }
        }

        /// <summary>
        /// Returns flags indicator that the client is in a directed state thus
        /// facilitating carry forward of that state across postbacks
        /// </summary>
        protected override bool IsClientStateDirty
        {
            get
            {
                // Dirty only when the positional property is exactly 1; an absent value counts as
                // not dirty.
                object stateData = PreFetchPositionalClientProperty(24);
                if (stateData != null)
                {
                    int stateChanged = (int)stateData;
                    return (1 == stateChanged) ? true : false;
                }
                return false;
            }
        }


        /// <summary>
        /// Called during SaveViewState. Overrides to serialize client collections.
        /// </summary>
        /// <param name="builder">Collection of client collection objects to serialize</param>
        protected override void WriteClientCollections(StringBuilder builder, ArrayList collections)
        {
            base.WriteClientCollections(builder, collections);
        }

        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            // Node settings and node editing objects are queued ahead of the base class's objects.
            propertyObjectList.Add(_dataTree.NodeSettings);
            propertyObjectList.Add(_dataTree.NodeEditing);

            base.SaveClientObjects(propertyObjectList);
        }


        /// <summary>
        /// Writes the client-only properties for this render. For most CSS entries, a class set on
        /// the tree or its NodeSettings wins, and otherwise the AppStyle role class from StyleBot
        /// is used.
        /// </summary>
        protected override void SaveClientProperties()
        {
            // The Draggable and Droppable flags are reset on every render to match
            // DragDropSettings.
            if (_dataTree.DragDropSettings.EnableDragDrop == true)
            {
                SetValue(ClientUIFlags.Draggable, DefaultableBoolean.True);
            }
            else
            {
                SetValue(ClientUIFlags.Draggable, DefaultableBoolean.False);
            }

            if (_dataTree.DragDropSettings.AllowDrop == true)
            {
                SetValue(ClientUIFlags.Droppable, DefaultableBoolean.True);
            }
            else
            {
                SetValue(ClientUIFlags.Droppable, DefaultableBoolean.False);
            }

            // The drag-and-drop class names, images, expand delay and drop-indicator texts are
            // written only when dragging or dropping is enabled.
            if (_dataTree.DragDropSettings.EnableDragDrop == true || _dataTree.DragDropSettings.AllowDrop == true)
            {
                //CSS properties
                if (!string.IsNullOrEmpty(_dataTree.DragDropSettings.DragMarkupCssClass))
                {
                    this.WriteClientOnlyProperty("dragMarkupCssClass", _dataTree.DragDropSettings.DragMarkupCssClass);
                }
                else
                {
                    this.WriteClientOnlyProperty("dragMarkupCssClass", this.StyleBot.GetStyleClassString((int)DataTreeRole.DragMarkup));
                }

                if (!string.IsNullOrEmpty(_dataTree.DragDropSettings.DropIndicator.CssClass))
                {
                    this.WriteClientOnlyProperty("dropIndicatorCssClass", _dataTree.DragDropSettings.DropIndicator.CssClass);
                }
                else
                {
                    this.WriteClientOnlyProperty("dropIndicatorCssClass", this.StyleBot.GetStyleClassString((int)DataTreeRole.DropIndicator));
                }

                if (!string.IsNullOrEmpty(_dataTree.DragDropSettings.DropTargetCssClass))
                {
                    this.WriteClientOnlyProperty("dropTargetCssClass", _dataTree.DragDropSettings.DropTargetCssClass);
                }
                else
                {
                    this.WriteClientOnlyProperty("dropTargetCssClass", this.StyleBot.GetStyleClassString((int)DataTreeRole.DropTarget));
                }

                this.WriteClientOnlyProperty("dropInsertLineCssClass", this.StyleBot.GetStyleClassString((int)DataTreeRole.DropInsertLine));

                this.WriteClientOnlyProperty("enableExpandOnDrop", _dataTree.DragDropSettings.EnableExpandOnDrop);

                // Both drop images go through StyleBot.ResolveImageUrl so the client receives
                // usable URLs.
                this.WriteClientOnlyProperty("dropImageMove", StyleBot.ResolveImageUrl(ArrowDropImage));
                this.WriteClientOnlyProperty("dropImageCopy", StyleBot.ResolveImageUrl(PlusDropImage));

                this.WriteClientOnlyProperty("dd_expandDelay", _dataTree.DragDropSettings.ExpandDelay);
                this.WriteClientOnlyProperty("dd_divisible", _dataTree.DragDropSettings.DropIndicator.Visible);
                this.WriteClientOnlyProperty("dd_diibfs", _dataTree.DragDropSettings.DropIndicator.InsertBeforeTextFormatString);
                this.WriteClientOnlyProperty("dd_diiafs", _dataTree.DragDropSettings.DropIndicator.InsertAfterTextFormatString);
                this.WriteClientOnlyProperty("dd_diibetfs", _dataTree.DragDropSettings.DropIndicator.InsertBetweenTextFormatString);
                this.WriteClientOnlyProperty("dd_dimttfs", _dataTree.DragDropSettings.DropIndicator.MoveToTextFormatString);
                this.WriteClientOnlyProperty("dd_dicttfs", _dataTree.DragDropSettings.DropIndicator.CopyToTextFormatString);
            }

            this.WriteClientOnlyProperty("ns_parentImg",StyleBot.ResolveImageUrl(_dataTree.NodeSettings.ParentNodeImageUrl));
            this.WriteClientOnlyProperty("ns_leafImg",StyleBot.ResolveImageUrl(_dataTree.NodeSettings.LeafNodeImageUrl));
            this.WriteClientOnlyProperty("ns_img",StyleBot.ResolveImageUrl(_dataTree.NodeSettings.ImageUrl));
            this.WriteClientOnlyProperty("nodeIndent",DataTree.NodeIndent);

            // The application root "~" is resolved to a client URL and sent as "res".
            this.WriteClientOnlyProperty("res", this.Control.Page.ResolveClientUrl("~"));

            this.WriteClientOnlyProperty("cssControl",this.StyleBot.GetStyleClassString((int)DataTreeRole.Control));
            this.WriteClientOnlyProperty("cssControlActive",this.StyleBot.GetStyleClassString((int)DataTreeRole.ControlActive));
            this.WriteClientOnlyProperty("cssControlDisabled", this.StyleBot.GetStyleClassString((int)DataTreeRole.ControlDisabled));

            string cssClass = _dataTree.NodeSettings.CssClass;
            if (string.IsNullOrEmpty(cssClass))
            {
                cssClass = this.StyleBot.GetStyleClassString((int)DataTreeRole.Node);
            }
            this.WriteClientOnlyProperty("cssNode",cssClass);

            cssClass = _dataTree.NodeSettings.GroupCssClass;
            if (string.IsNullOrEmpty(cssClass))
            {
                // With no group class set, the fallback depends on whether the renderer applied
                // drag-drop CSS: NodeGroupDragDrop if it did, NodeGroup otherwise.
                cssClass = ((DataTreeRenderer)this.DataTree.Renderer).IsAppliedDragDropCss ?
                    this.StyleBot.GetStyleClassString((int)DataTreeRole.NodeGroupDragDrop) :
                    this.StyleBot.GetStyleClassString((int)DataTreeRole.NodeGroup);
            }
            this.WriteClientOnlyProperty("cssNodeGroup",cssClass);

            this.WriteClientOnlyProperty("cssNodeRoot",this.StyleBot.GetStyleClassString((int)DataTreeRole.NodeRoot));

            cssClass = _dataTree.NodeSettings.NodeParentCssClass;
            if (string.IsNullOrEmpty(cssClass))
            {
                cssClass = this.StyleBot.GetStyleClassString((int)DataTreeRole.NodeParent);
            }
            this.WriteClientOnlyProperty("cssNodeParent", cssClass);

            cssClass = _dataTree.NodeSettings.ActiveCssClass;
            if (string.IsNullOrEmpty(cssClass))
            {
                cssClass = this.StyleBot.GetStyleClassString((int)DataTreeRole.NodeActive);
            }
            this.WriteClientOnlyProperty("cssNodeActive", cssClass);

            cssClass = _dataTree.NodeSettings.HoverCssClass;
            if (string.IsNullOrEmpty(cssClass))
            {
                cssClass = this.StyleBot.GetStyleClassString((int)DataTreeRole.NodeHover);
            }
            this.WriteClientOnlyProperty("cssNodeHover", cssClass);

            cssClass = _dataTree.NodeSettings.SelectedCssClass;
            if (string.IsNullOrEmpty(cssClass))
            {
                cssClass = this.StyleBot.GetStyleClassString((int)DataTreeRole.NodeSelected);
            }
            this.WriteClientOnlyProperty("cssNodeSelected", cssClass);

            cssClass = _dataTree.NodeSettings.DisabledCssClass;
            if (string.IsNullOrEmpty(cssClass))
            {
                cssClass = this.StyleBot.GetStyleClassString((int)DataTreeRole.NodeDisabled);
            }
            this.WriteClientOnlyProperty("cssNodeDisabled", cssClass);

            cssClass = this.StyleBot.GetStyleClassString((int)DataTreeRole.InternalNodeEditor);
            this.WriteClientOnlyProperty("cssInternalNodeEditor", cssClass);

            this.WriteClientOnlyProperty("collapseImageToolTip", _dataTree.CollapseImageToolTip);
            this.WriteClientOnlyProperty("expandImageToolTip",_dataTree.ExpandImageToolTip);

            this.WriteClientOnlyProperty("checkBoxMode", (int)_dataTree.CheckBoxMode);
            // Checkbox images and the checked-node list are sent only when checkboxes are on.
            // Addresses are comma-joined, so nodes "0" and "1.2" give "0,1.2".
            if (_dataTree.CheckBoxMode != CheckBoxMode.None)
            {
                this.WriteClientOnlyProperty("uncheckedImageURL", StyleBot.ResolveImageUrl("ig_checkbox_off.gif"));
                this.WriteClientOnlyProperty("checkedImageURL", StyleBot.ResolveImageUrl("ig_checkbox_on.gif"));
                this.WriteClientOnlyProperty("partialImageURL", StyleBot.ResolveImageUrl("ig_checkbox_partial.gif"));

                List<DataTreeNode> nodes = _dataTree.CheckedNodes;
                string[] temp = new string[nodes.Count];
                for (int i = 0; i < nodes.Count; i++)
                {
                    temp[i] = nodes[i].FullAddress;
                }
                this.WriteClientOnlyProperty("checkedNodesAdr", string.Join(",", temp));
            }

            // Selected addresses use the same comma-joined form and are sent only when selection
            // is enabled.
            if (_dataTree.SelectionType != SelectionType.None)
            {
                List<DataTreeNode> nodes = _dataTree.SelectedNodes;
                string[] temp = new string[nodes.Count];
                for (int i = 0; i < nodes.Count; i++)
                {
                    temp[i] = nodes[i].FullAddress;
                }
                this.WriteClientOnlyProperty("selectedNodesAdr", string.Join(",", temp));
            }

            // Each scroll-state entry is echoed back with its value converted by ToString.
            if (_scrollState != null)
            {
                Dictionary<string, object> scrollState = _scrollState as Dictionary<string, object>;

                foreach (KeyValuePair<string, object> kvp in scrollState)
                {
                    this.WriteClientOnlyProperty(kvp.Key.ToString(), kvp.Value.ToString());
                }
            }

            base.SaveClientProperties();
        }

        /// <summary>
        /// Under client rendering, the complete node tree is appended after the base output,
        /// preceded by a comma.
        /// </summary>
        protected override void WriteAdditionalClientProperties(StringBuilder builder)
        {
            base.WriteAdditionalClientProperties(builder);

            if (DataTree.EnableClientRendering)
            {
                builder.Append(",");
                WriteDataTreeJSON(builder, DataTree.Nodes);
            }
        }

        /// <summary>
        /// Produces "[n1,n2]" with commas only between entries; an empty collection gives "[]".
        /// </summary>
        internal void WriteDataTreeJSON(StringBuilder builder, DataTreeNodeCollection nodes)
        {
            builder.Append("[");
            for (int i = 0, length = nodes.Count; i < length; i++)
            {
                WriteDataTreeNodeJSON(builder, nodes[i]);
                if (i < length - 1)
                    builder.Append(",");
            }
            builder.Append("]");
        }

        /// <summary>
        /// Writes one node as an object literal with bare property names. Flags, Text and
        /// FullAddress are always written, and the optional entries are added only when set.
        /// Entries before FullAddress end with a comma and entries after it begin with one, so no
        /// trailing comma appears. For example: {Flags:…,Text:"A",FullAddress:"0",Selected:1}.
        /// </summary>
        private void WriteDataTreeNodeJSON(StringBuilder builder, DataTreeNode node)
        {
            builder.Append("{");
            // Flags combine the node's visibility, enabled state and selection with tree-wide
            // selection, editing, drag and drop settings, plus fixed values.
            builder.AppendFormat("Flags:{0},",
                    StateBot.CalculateFlags(node.Visible == true ? DefaultableBoolean.True : DefaultableBoolean.False,
                                            node.Enabled == true ? DefaultableBoolean.True : DefaultableBoolean.False,
                                            this._dataTree.SelectionType > SelectionType.None ? DefaultableBoolean.True : DefaultableBoolean.False,
                                            node.Selected,
                                            DefaultableBoolean.True,
                                            false,
                                            this._dataTree.NodeEditing.Enabled == true ? DefaultableBoolean.True : DefaultableBoolean.False,
                                            DefaultableBoolean.True,
                                            false,
                                            this._dataTree.DragDropSettings.EnableDragDrop == true ? DefaultableBoolean.True : DefaultableBoolean.False,
                                            this._dataTree.DragDropSettings.AllowDrop == true ? DefaultableBoolean.True : DefaultableBoolean.False,
                                            DefaultableBoolean.True
                                            ));
            
            builder.AppendFormat("Text:{0},", ToJsonString(node.Text));
            if (!string.IsNullOrEmpty(node.Value))
                builder.AppendFormat("Value:{0},", ToJsonString(node.Value));

            if (!string.IsNullOrEmpty(node.Key))
                builder.AppendFormat("Key:{0},", ToJsonString(node.Key));

            if (node.Expanded)
                builder.Append("Expanded:1,");

            builder.AppendFormat("FullAddress:{0}", ToJsonString(node.FullAddress));

            if (!string.IsNullOrEmpty(node.DataPath))
                builder.AppendFormat(",DataPath:{0}", ToJsonString(node.DataPath));

            if (!string.IsNullOrEmpty(node.CssClass))
                builder.AppendFormat(",CssClass:{0}", ToJsonString(node.CssClass));

            if (node.Selected)
                builder.Append(",Selected:1");

            string url = node.ResolvedNavigateUrl;
            if (!string.IsNullOrEmpty(url))
                builder.AppendFormat(",NavigateUrl:{0}", ToJsonString(url));

            if (!string.IsNullOrEmpty(node.ImageUrl))
                builder.AppendFormat(",ImageUrl:{0}", ToJsonString(node.ImageUrl));

            if (!string.IsNullOrEmpty(node.ImageToolTip))
                builder.AppendFormat(",ImageToolTip:{0}", ToJsonString(node.ImageToolTip));

            if (node.IsEmptyParent)
                builder.Append(",IsEmptyParent:1");

            if (node.Populated)
                builder.Append(",Populated:1");

            // Children are nested recursively; a leaf node has no Nodes entry.
            if (node.Nodes.Count > 0)
            {
                builder.Append(",Nodes:");
                WriteDataTreeJSON(builder, node.Nodes);
            }

            builder.Append("}");
        }

        /// <summary>
        /// JavaScriptSerializer returns a quoted, escaped string literal; null is written as an
        /// empty string literal.
        /// </summary>
        private static string ToJsonString(string value)
        {
            return new JavaScriptSerializer().Serialize(value ?? string.Empty);
        }

        /// <summary>
        /// Loads client collections from request
        /// </summary>
        /// <param name="collections"></param>
        protected override void LoadClientCollectionsTransactionList(object[] collections)
        {
            base.LoadClientCollectionsTransactionList(collections);
        }

        /// <summary>
        /// Converts one changed client property into a queued server event. Expanded and Text add
        /// one event per node and return true. CheckState and selection changes update the node and
        /// keep a single shared event in EventList. Clicked and selection changes continue on to
        /// the base call.
        /// </summary>
        protected override bool FormatCollectionEvent(NavItem item, int propIndex, object value)
        {
            if (propIndex == DataTreeNodeProps.Expanded)
            {
                DataTreeNodeEventArgs args = new DataTreeNodeEventArgs(item as DataTreeNode);
                this.EventList.Add(new Pair(propIndex, args));
                return true;
            }
            else if (propIndex == DataTreeNodeProps.Text)
            {
                DataTreeNodeEventArgs args = new DataTreeNodeEventArgs(item as DataTreeNode);
                this.EventList.Add(new Pair(propIndex, args));
                return true;
            }
            else if (propIndex == DataTreeNodeProps.CheckState)
            {
                DataTreeNode node = item as DataTreeNode;
                // The node is updated, and an event considered, only when the posted check state
                // differs. Existing entries are found by comparing keys with ToString, so repeated
                // changes reuse the first event.
                if (node.CheckState != (CheckBoxState)value)
                {
                    node.CheckState = (CheckBoxState)value;

                    DataTreeCheckBoxSelectionEventArgs args = null;

                    //Just add a single event for checkstate
                    foreach (Pair p in this.EventList)
                    {
                        if (p.First.ToString() == DataTreeNodeProps.CheckState.ToString())
                        {
                            args = p.Second as DataTreeCheckBoxSelectionEventArgs;
                            break;
                        }
                    }
                    if (args == null)
                    {
                        args = new DataTreeCheckBoxSelectionEventArgs();
                        this.EventList.Add(new Pair(DataTreeNodeProps.CheckState, args));
                    }
                }

                return true;
            }
            else if (propIndex == DataTreeNodeProps.Clicked)
            {
                DataTreeNode node = item as DataTreeNode;

                // The index comes from __EVENTARGUMENT when it has the form "NodeClick:<x>:<n>"
                // with at least three parts. For example, "NodeClick:0.1:2" gives 2; otherwise the
                // index stays -1.
                int index = -1;
                if (PostArguments != null)
                {
                    string[] args = PostArguments.Split(new char[] { ':' });
                    if (args.Length >= 3 && args[0] == "NodeClick")
                    {
                        index = int.Parse(args[2]);
                    }
                }

                DataTreeNodeClickEventArgs nodeClickEventArgs = new DataTreeNodeClickEventArgs(node, index);
                this.EventList.Add(new Pair(DataTreeNodeProps.Clicked, nodeClickEventArgs));
            }
            else if (propIndex == 0)
            {
                DataTreeNode node = item as DataTreeNode;

                // Property 0 is a flags value; only its Selected bit is compared with the node and
                // copied onto it.
                if (node.Selected != this.StateBot.CheckBoolFlag((int)value, ClientUIFlags.Selected))
                {
                    node.Selected = this.StateBot.CheckBoolFlag((int)value, ClientUIFlags.Selected);

                    DataTreeSelectionEventArgs args = null;

                    //Just add a single event for selection
                    foreach (Pair p in this.EventList)
                    {
                        if (p.First.ToString() == DataTreeNodeProps.Selected.ToString())
                        {
                            args = p.Second as DataTreeSelectionEventArgs;
                            break;
                        }
                    }

                    if (args == null)
                    {
                        args = new DataTreeSelectionEventArgs();
                        this.EventList.Add(new Pair(DataTreeNodeProps.Selected, args));
                    }
                }
            }

            return base.FormatCollectionEvent(item, propIndex, value);
        }

        internal List<Pair> EventListInternal
        {
            get
            {
                return this.EventList;
            }
        }

        internal object[] TransactionListsInternal
        {
            get
            {
                return this.TransactionLists;
            }
        }

        /// <summary>
        /// Called to raise server events for the user control
        /// </summary>
        protected override void RaisePostDataChangedEvent()
        {

            // Events are raised in the order they were queued, each pair's key choosing the tree
            // method.
            foreach (Pair p in EventList)
            {
                if ((int)p.First == DataTreeNodeProps.Expanded)
                {
                    DataTreeNodeEventArgs args = (DataTreeNodeEventArgs)p.Second;
                    // Expanded and collapsed share one key; the node's current Expanded value
                    // decides which event fires.
                    if (args.Node.Expanded == true)
                    {
                        _dataTree.OnNodeExpanded(p.Second as DataTreeNodeEventArgs);
                    }
                    else
                    {
                        _dataTree.OnNodeCollapsed(p.Second as DataTreeNodeEventArgs);
                    }
                }
                else if ((int)p.First == DataTreeNodeProps.Clicked)
                {
                    DataTreeNodeClickEventArgs args = (DataTreeNodeClickEventArgs)p.Second;
                    _dataTree.OnNodeClick(args);
                }
                else if ((int)p.First == DataTreeNodeProps.Text)
                {
                    DataTreeNodeEventArgs args = (DataTreeNodeEventArgs)p.Second;
                    _dataTree.OnTextChanged(args);
                }
                else if ((int)p.First == DataTreeNodeProps.Selected)
                {
                    DataTreeSelectionEventArgs args = p.Second as DataTreeSelectionEventArgs;
                    // Old lists come from LoadClientData; new lists are read from the tree at
                    // raise time.
                    args._oldSelectedNodes = _oldSelectedNodes;
                    args._newSelectedNodes = _dataTree.SelectedNodes;
                    _dataTree.OnSelectionChanged(args);
                }
                else if ((int)p.First == DataTreeNodeProps.CheckState)
                {
                    DataTreeCheckBoxSelectionEventArgs args = p.Second as DataTreeCheckBoxSelectionEventArgs;
                    args._oldCheckedNodes = _oldCheckedNodes;
                    args._newCheckedNodes = _dataTree.CheckedNodes;
                    _dataTree.OnCheckBoxSelectionChanged(args);
                }
                else if ((int)p.First == NodeAddedID)
                {
                    DataTreeNodeRangeEventArgs args = p.Second as DataTreeNodeRangeEventArgs;

                    this.DataTree.OnNodeAdded(args);
                }
                else if ((int)p.First == NodeRemovedID)
                {
                    DataTreeNodeRangeEventArgs args = p.Second as DataTreeNodeRangeEventArgs;

                    this.DataTree.OnNodeRemoved(args);
                }
                else if ((int)p.First == NodeDroppedID)
                {
                    DataTreeNodeDroppedEventArgs args = p.Second as DataTreeNodeDroppedEventArgs;

                    this.DataTree.OnNodeDropped(args);
                }
            }
        }

        /// <summary>
        /// Defers processing when view state has not loaded and the tree has no nodes yet, or when
        /// the tree's init has not run.
        /// </summary>
        protected override bool DeferLoadPostDataProcessing
        {
            get
            {
                if ((!LoadViewStateCalled && _dataTree.Nodes.Count == 0) ||
                    !_dataTree._initCalled)
                {
                    return true;
                }
                return false;
            }
        }


        protected internal override void HandleRaisePostDataChangedEvent()
        {
            base.HandleRaisePostDataChangedEvent();
        }

        protected internal override bool HandleLoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // The event argument is stored before the base processes the post data, so the Clicked
            // branch can read it.
            PostArguments = postCollection.Get("__EVENTARGUMENT");

            return base.HandleLoadPostData(postDataKey, postCollection);
        }

        protected override int PropCount
        {
            get
            {
                return 25;
            }
        }

        protected override void EnsureFlags()
        {
            // Draggable and Droppable default to false until SaveClientProperties sets them from
            // the settings.
            base.EnsureFlags();
            EnsureFlag(ClientUIFlags.Draggable, DefaultableBoolean.False);
            EnsureFlag(ClientUIFlags.Droppable, DefaultableBoolean.False);
        }

        /// <summary>
        /// Returns the style information for the AppStyle class
        /// </summary>
        /// <returns>AppStyleInfo object that describes the AppStyle class</returns>
        protected override AppStyleInfo AppStyleInfo()
        {
            // Role names for the tree's AppStyle; the StyleBot lookups in SaveClientProperties ask
            // for classes by DataTreeRole.
            var roleInfos = new RoleInfo[] {
                new RoleInfo("Control", 0, null, 0),

                new RoleInfo("ControlActive", -1, null, 0),
                new RoleInfo("ControlDisabled", -1, null, 0),
                new RoleInfo("DataLoadingContainer", -1, null, 0),
                new RoleInfo("DataLoadingMessage", -1, null, 0),
                new RoleInfo("NodeGroup", -1, null, 0),
                new RoleInfo("NodeHolder", -1, null, 0),
                new RoleInfo("NodeImage", -1, null, 0),
                new RoleInfo("Node", -1, null, 0),
                new RoleInfo("NodeRoot", -1, null, 0),
                new RoleInfo("NodeParent", -1, null, 0),
                new RoleInfo("NodeSelected", -1, null, 0),
                new RoleInfo("NodeActive", -1, null, 0),
                new RoleInfo("NodeHover", -1, null, 0),
                new RoleInfo("NodeDisabled", -1, null, 0),
                new RoleInfo("InternalNodeEditor", -1, null, 0),
                new RoleInfo("DragMarkup", -1, null, 0),
                new RoleInfo("DropIndicator", -1, null, 0),
                new RoleInfo("DropTarget", -1, null, 0),
                new RoleInfo("DropInsertLine", -1, null, 0),
                new RoleInfo("NodeGroupDragDrop", -1, null, 0),
                new RoleInfo("NodeHolderDragDrop", -1, null, 0),
            };
            // Names the style set, its style sheet file and the class prefix used for the roles.
            return new AppStyleInfo("WebDataTree", "ig_datatree.css", "igdt_", roleInfos);
        }

        /// <summary>
        /// A custom loading message or template turns the built-in AJAX indicator off.
        /// </summary>
        protected override bool SupportsAjaxIndicator
        {
            get
            {
                if (!string.IsNullOrEmpty(_dataTree.DataLoadingMessage) ||
                    _dataTree.DataLoadingTemplate != null)
                {
                    return false;
                }

                return true;
            }
        }
    }
}
