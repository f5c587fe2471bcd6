/*
 * Serves as the server-side script bridge for the WebDataTree host. On render it registers the
 * client scripts, fills the script descriptor, and writes client-only settings such as drag-drop
 * options, CSS classes, image URLs and selected and checked addresses, plus a JSON node tree when
 * client rendering is on. On postback, LoadClientData applies the posted node collections and
 * additional state, replays the client's change log through the nested CommandExecuter, then
 * applies the transaction list while queuing (key, args) pairs in EventList.
 * RaisePostDataChangedEvent later raises those pairs on the tree in queue order. _scrollState and
 * _changeLog are filled from posted state; _scrollState is echoed back on the next render.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;
using Infragistics.WebUI.Shared;

// ------------------------------------------------------------------ PUBLIC CLASSES

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
    /// This class is an IClientBot impl for the WebDataTree control.
	/// </summary>
	public class DataTreeBot : NavBot
	{
		/// <summary>
		/// Initializes a new instance of the DataTreeBot class.
		/// </summary>
        /// <param name="iControlMain"></param>
		public DataTreeBot( IControlMain iControlMain )
			: base( iControlMain )
		{
			// The `as` cast yields null for any other host type, and almost every member below
			// dereferences _dataTree without a check, so this bot needs a WebDataTree host.
			this._dataTree = iControlMain as WebDataTree;
		}

        /// <summary>
        /// Returns the host as a WebDataTree.
        /// </summary>
		protected WebDataTree DataTree
		{
			get { return this._dataTree; }
		}

		#region Overrides and Methods

        /// <summary>
        /// See <see cref="Infragistics.Web.UI.NavigationControls.NavBot.PopulateScriptDescriptor(ScriptBehaviorDescriptor)"/>
        /// </summary>
        /// <param name="descriptor"></param>
		protected internal override void PopulateScriptDescriptor(System.Web.UI.ScriptBehaviorDescriptor descriptor)
		{
            // Base runs first so that the Name and Type assignments below replace whatever it set;
            // Type names the client class that the descriptor instantiates.
            base.PopulateScriptDescriptor(descriptor);

            descriptor.Name = this.Control.ID;
			descriptor.Type = "Infragistics.Web.UI.WebDataTree";
		}

        /// <summary>
        /// See <see cref="Infragistics.Web.UI.ControlBot.RegisterScripts(List&lt;ScriptReference&gt;)"/>
        /// </summary>
        /// <param name="scriptReferences"></param>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            base.RegisterScripts(scriptReferences);

            // Get the shared scripts.
            String sharedScriptsAssemblyName = typeof( WebDataTree ).Assembly.FullName;

            // The animation script is added on every render, and the drag-drop script is added
            // only when either dragging or dropping is enabled, matching the condition
            // SaveClientProperties uses for its drag-drop settings.
            scriptReferences.Add( ControlBot.ResolveScriptReference( "Infragistics.Web.UI.SharedScripts", "Infragistics.Web.UI.SharedScripts_obf", "igAnimation.js" ) );
            if ( this._dataTree.DragDropSettings.EnableDragDrop || this._dataTree.DragDropSettings.AllowDrop ) 
            {

                scriptReferences.Add( ControlBot.ResolveScriptReference( "Infragistics.Web.UI.SharedScripts", "Infragistics.Web.UI.SharedScripts_obf", "igDragDrop.js" ) );
            }
            // Register the data tree scripts that are embeded in the control assembly.
            scriptReferences.Add( ControlBot.ResolveScriptReference( "Infragistics.Web.UI.NavigationControls.WebDataTree.js", "Infragistics.Web.UI.NavigationControls.WebDataTree.js_obf", "igWebDataTree.js" ) );
            // The tree script and the node script come from the same pair of resource names and
            // are appended after the shared scripts.
            scriptReferences.Add( ControlBot.ResolveScriptReference( "Infragistics.Web.UI.NavigationControls.WebDataTree.js", "Infragistics.Web.UI.NavigationControls.WebDataTree.js_obf", "igWebDataTreeNode.js" ) );
        }


		#region Client Side Serialization

        /// <summary>
        /// Serialize Client Property values into the client side construction code.
        /// </summary>
        /// <param name="builder"></param>
		protected internal void WriteClientProperties(StringBuilder builder)
		{
			base.WriteClientProperties( builder );
		}

        /// <summary>
        /// This method allows you to save the collections to be 
        /// used in client side instantiation code.
        /// </summary>
        /// <param name="collectionList">IList of collections to serialize 
        /// and associate with the control bot</param>
        protected override void SaveClientCollections( System.Collections.ArrayList collectionList )
		{
			// The full flat node list from AllNodes is appended as a single entry after whatever
			// collections the base adds.
			base.SaveClientCollections( collectionList );

			// Add the entire ITEMS collection
			ArrayList items = this._dataTree.AllNodes;
			collectionList.Add( items );
		}

		#endregion

		#region Load Client Data

		/// <summary>
		/// Walks the posted item tree depth-first. Each element must be a Dictionary&lt;String,
		/// object&gt; holding a "FullAddress" key that ResolveItem maps to a DataTreeNode, and the
		/// walk descends only into "Nodes" arrays that have at least one element.
		/// </summary>
		private void LoadNodePropsRecursive( object[] items )
		{
			for (int index = 0; index < items.Length; index++)
			{
				Dictionary<String, object> item = (Dictionary<String, object>)items[index];
				DataTreeNode node = (DataTreeNode)this.ResolveItem( item[ "FullAddress" ] as String );

				if ( item.ContainsKey( "Nodes" ) && (((object[])item[ "Nodes" ]).Length > 0 ) )
					this.LoadNodePropsRecursive( (object[])item["Nodes"] );
			}
		}


        /// <summary>
        /// See <see cref="Infragistics.Web.UI.NavigationControls.NavBot.LoadClientData()"/>
        /// </summary>
		public override void LoadClientData(  )
		{
			// The body runs at most once per bot, because the flag is set after the block whether
			// or not it ran, so any later call does nothing.
			if ( !_loadClientDataCalled )
			{
				if ( this.CollectionData != null )
					this.LoadClientCollections( this.CollectionData );

				// This must come before ExecuteChangeLog, because LoadAdditionalClientState is
				// what fills _changeLog and _scrollState.
				if ( this.AdditionalClientState != null )
					this.LoadAdditionalClientState( this.AdditionalClientState );

				// The change log is replayed only when the client reports dirty state, which
				// happens only when the posted dirty property is exactly 1.
				if ( this.IsClientStateDirty )
					this.ExecuteChangeLog(  );

				// Keep track of original selection as a snapshot.
				this._oldSelectedNodes = this._dataTree.SelectedNodes;
				// These lists are captured after the change log is applied but before the
				// transaction list is loaded. RaisePostDataChangedEvent passes them as the "old"
				// lists in the selection and check events.
				this._oldCheckedNodes = this._dataTree.CheckedNodes;

				// The value is cached here, and the same value decides below whether the
				// transaction list load is deferred.
				this._deferLoadPostDataProcessing = this.DeferLoadPostDataProcessing;

				this.LoadTransactionList( this._deferLoadPostDataProcessing );  // The load needs to be deferred in case there are utility sites loaded after this site.

				// Keep only the newly selected node selected in single selection mode.
				if ( this._dataTree.SelectionType == NodeSelectionTypes.Single && this._dataTree.SelectedNodes.Count > 1 && this._oldSelectedNodes.Count > 0 ) 
				{
					// This runs only in single selection mode when more than one node is selected
					// after loading and a pre-load selection existed. The first node of the
					// pre-load snapshot is deselected, so the node the client picked stays
					// selected. For example, a snapshot of [A] followed by a client pick of B
					// leaves only B selected.
					this._oldSelectedNodes[ 0 ].Selected = false;
				}
			}
			this._loadClientDataCalled = true;
		}


        /// <summary>
        /// Replays the client's structural edits. _changeLog[0] is the command array and
        /// _changeLog[1] is a dictionary of property arrays keyed by address. A single executer
        /// serves all commands, so source nodes and the drop context gathered by Add, Move and Copy
        /// carry over until a NodeDropped command consumes them.
        /// </summary>
        private void ExecuteChangeLog()
		{
            DataTreeNodeCollection addedNodes = new DataTreeNodeCollection();
            DataTreeNodeCollection removedNodes = new DataTreeNodeCollection();
            object[] commands = this._changeLog[0] as object[];
            Dictionary<String, object> items = this._changeLog[1] as Dictionary<String, object>;
            CommandExecuter executer = new CommandExecuter(this);
			foreach ( object command in commands )
            {
			    // do ops
                executer.Command = command as string;

                // Execute returns null for NodeDropped and for unresolved removals. Move and Copy
                // do return nodes, but only Add and Remove results are collected below, and clones
                // are stored rather than the live tree nodes.
                DataTreeNode node = executer.Execute(items);
                if (node != null)
                {
                    if (executer.Operation == CommandExecuter.NodeOperation.Add)
                    {
                        addedNodes.Add((DataTreeNode)node.Clone());
                    }
                    else if (executer.Operation == CommandExecuter.NodeOperation.Remove)
                    {
                        removedNodes.Add((DataTreeNode)node.Clone());
                    }
                }
            }

            // Additions and removals are each reported as one range event for the whole postback,
            // and no event is queued when a list is empty.
            if (addedNodes.Count > 0)
            {
                DataTreeNodeRangeEventArgs addedArgs = new DataTreeNodeRangeEventArgs(addedNodes);
                this.EventList.Add(new Pair(NodeAddedID, addedArgs));
            }
            if (removedNodes.Count > 0)
            {
                DataTreeNodeRangeEventArgs removedArgs = new DataTreeNodeRangeEventArgs(removedNodes);
                this.EventList.Add(new Pair(NodeRemovedID, removedArgs));
            }
        }

        /// <summary>
        /// The posted state must be an object array with the scroll and expand state at index 0 and
        /// the change log array at index 1. The base implementation consumes the state first.
        /// </summary>
        protected override void LoadAdditionalClientState(object state)
        {
            base.LoadAdditionalClientState(state);

            object[] states = state as object[];
            this._scrollState = states[0];
            this._changeLog = states[1] as object[];
        }

        /// <summary>
        /// See <see cref="Infragistics.Web.UI.NavigationControls.NavBot.LoadClientCollections(object[])"/>
        /// </summary>
        /// <param name="data"></param>
        protected override void LoadClientCollections(object[] data)
        {
            // Two posted formats are handled. With server rendering, the keys of data[0] are node
            // addresses, and keys containing a comma are property entries that are skipped. With
            // client rendering, each value is an array whose element 0 holds the values loaded
            // through the binding path.
            if (!DataTree.EnableClientRendering)
            {
                Dictionary<String, object> items = data[0] as Dictionary<String, object>;
                foreach (KeyValuePair<String, object> item in items)
                {
                    // Check for property key and exclude it.
                    if (!item.Key.Contains(","))
                    {
                        DataTreeNode node = (DataTreeNode)this.ResolveItem(item.Key);

                        // The snapshot records each address the client sent. ExecuteChangeLog and
                        // the executer later read and update these entries by address.
                        if (IsClientStateDirty)
                        {
                            // client has fetched some nodes to initialize itself. we use the opportunity to get a snapshot of those nodes.
                            DataTree.AllNodesSnapshot.Add(item.Key, node);
                        }

                        if (node != null)
                            node.CallLoadClientProperties(item.Value as object[]);

                    }
                }
            }
            else
            {
                Dictionary<String, object> items = data[0] as Dictionary<String, object>;
                foreach (KeyValuePair<String, object> item in items)
                {
                    // No comma filter is applied in this branch, so every key in data[0] is
                    // resolved as a node address.
                    DataTreeNode node = (DataTreeNode)this.ResolveItem(item.Key);

                    if (IsClientStateDirty)
                    {
                        // client has fetched some nodes to initialize itself. we use the opportunity to get a snapshot of those nodes.
                        DataTree.AllNodesSnapshot.Add(item.Key, node);
                    }

                    if (node != null)
                    {
                        object[] valAndMeta = item.Value as object[];
                        object[] vals = valAndMeta[0] as object[];
                        node.CallLoadClientBindingProperties(vals);
                    }
                }
            }
        }


        /// <summary>
        /// See <see cref="Infragistics.Web.UI.NavigationControls.NavBot.IsClientStateDirty"/>
        /// </summary>
        protected override bool IsClientStateDirty
        {
            get
            {
                // Only a boxed int equal to 1 counts as dirty. A missing property, or any other
                // integer such as 0 or 2, yields false.
                object dirty = base.PreFetchPositionalClientProperty(DataTreeBotProps.IsClientStateDirty);
                if (dirty != null)
                {
                    int boolVal = (int)dirty;
                    if (boolVal != 1)
                        return false;
                    else
                        return true;
                }
                else
                {
                  return false;
                }
            }
        }

        /// <summary>
        /// See <see cref="Infragistics.Web.UI.NavigationControls.NavBot.WriteClientCollections(StringBuilder, ArrayList)"/>
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="collections"></param>
		protected override void WriteClientCollections( StringBuilder builder, ArrayList collections )
		{
			base.WriteClientCollections( builder, collections );
		}

		#endregion Client Side Serialization


		#region APP STYLING

        /// <summary>
        /// This method allows you to save all the objects that expose client side state so
        /// that they can be represented by state.
        /// </summary>
        /// <param name="propertyObjectList">IList of property objects to serialize 
        /// and associate with the control bot
        /// </param>
        protected override void SaveClientObjects( ArrayList propertyObjectList )
        {
            // NodeSettings and NodeEditing are registered ahead of the objects the base adds.
            propertyObjectList.Add( this._dataTree.NodeSettings );
            propertyObjectList.Add( this._dataTree.NodeEditing );
            base.SaveClientObjects( propertyObjectList );
        }


        #region Client Side Rendering
        /// <summary>
        /// Save client properties that are used once and are not
        /// being stored and restored to/from state.
        /// </summary>
        protected override void SaveClientProperties()
        {
            #region drag drop client props
            // Both flags are written explicitly as True or False on every render, so the client
            // always sees the current settings. EnsureFlags only supplies False as a default.
            if (this._dataTree.DragDropSettings.EnableDragDrop)
                this.SetValue<DefaultableBoolean>(ClientUIFlags.Draggable, DefaultableBoolean.True);
            else
                this.SetValue<DefaultableBoolean>(ClientUIFlags.Draggable, DefaultableBoolean.False);

            if (this._dataTree.DragDropSettings.AllowDrop)
                this.SetValue<DefaultableBoolean>(ClientUIFlags.Droppable, DefaultableBoolean.True);
            else
                this.SetValue<DefaultableBoolean>(ClientUIFlags.Droppable, DefaultableBoolean.False);

            // The drag-drop settings are sent only when dragging or dropping is enabled. For each
            // CSS class, a class set on DragDropSettings wins, and otherwise the app-style role
            // class is used.
            if (this.DataTree.DragDropSettings.EnableDragDrop || this.DataTree.DragDropSettings.AllowDrop)
            {

                if (!String.IsNullOrEmpty(this.DataTree.DragDropSettings.DragMarkupCssClass))
                    this.WriteClientOnlyProperty("dragMarkupCssClass", this.DataTree.DragDropSettings.DragMarkupCssClass);
                else
                    this.WriteClientOnlyProperty("dragMarkupCssClass", this.StyleBot.GetStyleClassString(RoleIDs.DragMarkup));
                
                if (!String.IsNullOrEmpty(this.DataTree.DragDropSettings.DropIndicator.CssClass))
                    this.WriteClientOnlyProperty("dropIndicatorCssClass", this.DataTree.DragDropSettings.DropIndicator.CssClass);
                else
                    this.WriteClientOnlyProperty("dropIndicatorCssClass", this.StyleBot.GetStyleClassString(RoleIDs.DropIndicator));
                
                if (!String.IsNullOrEmpty(this.DataTree.DragDropSettings.DropTargetCssClass))
                    this.WriteClientOnlyProperty("dropTargetCssClass", this.DataTree.DragDropSettings.DropTargetCssClass);
                else
                    this.WriteClientOnlyProperty("dropTargetCssClass", this.StyleBot.GetStyleClassString(RoleIDs.DropTarget));

                // The insert-line class has no override on DragDropSettings and always comes from
                // its style role.
                this.WriteClientOnlyProperty("dropInsertLineCssClass", this.StyleBot.GetStyleClassString(RoleIDs.DropInsertLine));

                this.WriteClientOnlyProperty("enableExpandOnDrop", this._dataTree.DragDropSettings.EnableExpandOnDrop);

                // The move and copy drop images are resolved through StyleBot from the file-name
                // constants declared at the end of the class.
                this.WriteClientOnlyProperty("dropImageMove", this.StyleBot.ResolveImageUrl(ARROW_DROP_IMAGE));
                this.WriteClientOnlyProperty("dropImageCopy", this.StyleBot.ResolveImageUrl(PLUS_DROP_IMAGE));

                // The dd_ keys pass the expand delay and the drop indicator visibility and text
                // format strings through unchanged.
                this.WriteClientOnlyProperty("dd_expandDelay", this._dataTree.DragDropSettings.ExpandDelay);
                this.WriteClientOnlyProperty("dd_divisible", this.DataTree.DragDropSettings.DropIndicator.Visible);
                this.WriteClientOnlyProperty("dd_diibfs", this.DataTree.DragDropSettings.DropIndicator.InsertBeforeTextFormatString);
                this.WriteClientOnlyProperty("dd_diiafs", this.DataTree.DragDropSettings.DropIndicator.InsertAfterTextFormatString);
                this.WriteClientOnlyProperty("dd_diibetfs", this.DataTree.DragDropSettings.DropIndicator.InsertBetweenTextFormatString);
                this.WriteClientOnlyProperty("dd_dimttfs", this.DataTree.DragDropSettings.DropIndicator.MoveToTextFormatString);
                this.WriteClientOnlyProperty("dd_dicttfs", this.DataTree.DragDropSettings.DropIndicator.CopyToTextFormatString);
            }
            #endregion
            #region common client prop
            // The three node images are resolved through StyleBot before they are written.
            this.WriteClientOnlyProperty("ns_parentImg", this.StyleBot.ResolveImageUrl(this.DataTree.NodeSettings.ParentNodeImageUrl));
            this.WriteClientOnlyProperty("ns_leafImg", this.StyleBot.ResolveImageUrl(this.DataTree.NodeSettings.LeafNodeImageUrl));
            this.WriteClientOnlyProperty("ns_img", this.StyleBot.ResolveImageUrl(this.DataTree.NodeSettings.ImageUrl));
            this.WriteClientOnlyProperty("nodeIndent", this.DataTree.NodeIndent);

            // "~" resolves to the application root as a client URL, giving the client script a
            // base path.
            this.WriteClientOnlyProperty("res", this.Control.Page.ResolveClientUrl("~"));

            this.WriteClientOnlyProperty("cssControl", this.StyleBot.GetStyleClassString( RoleIDs.Control ));
            this.WriteClientOnlyProperty("cssControlActive", this.StyleBot.GetStyleClassString( RoleIDs.ControlActive ));
            this.WriteClientOnlyProperty("cssControlDisabled", this.StyleBot.GetStyleClassString( RoleIDs.ControlDisabled ));
            // The node classes below follow one rule: a non-empty class from NodeSettings is used,
            // and otherwise the class of the matching style role is used.
            String css = this.DataTree.NodeSettings.CssClass;
            if (String.IsNullOrEmpty(css))
                css = this.StyleBot.GetStyleClassString( RoleIDs.Node );
            this.WriteClientOnlyProperty("cssNode", css);
            // When no group class is set, the fallback role depends on the renderer's
            // IsAppliedDragDropCss flag, choosing the drag-drop group role or the plain group
            // role.
            css = this.DataTree.NodeSettings.GroupCssClass;
            if (String.IsNullOrEmpty(css))
				css = ((DataTreeRenderer)this._dataTree.Renderer).IsAppliedDragDropCss ? this.StyleBot.GetStyleClassString( RoleIDs.NodeGroupDragDrop ) : this.StyleBot.GetStyleClassString( RoleIDs.NodeGroup );
            this.WriteClientOnlyProperty("cssNodeGroup", css);

            // The root node class always comes from its style role, because NodeSettings offers no
            // override for it.
            this.WriteClientOnlyProperty("cssNodeRoot", this.StyleBot.GetStyleClassString( RoleIDs.NodeRoot ));
            css = this.DataTree.NodeSettings.NodeParentCssClass;
            if (String.IsNullOrEmpty(css))
                css = this.StyleBot.GetStyleClassString( RoleIDs.NodeParent );
            this.WriteClientOnlyProperty("cssNodeParent", css);

            css = this.DataTree.NodeSettings.ActiveCssClass;
            if (String.IsNullOrEmpty(css))
                css = this.StyleBot.GetStyleClassString( RoleIDs.NodeActive );
            this.WriteClientOnlyProperty("cssNodeActive", css);
            css = this.DataTree.NodeSettings.HoverCssClass;
            if (String.IsNullOrEmpty(css))
                css = this.StyleBot.GetStyleClassString( RoleIDs.NodeHover );
            this.WriteClientOnlyProperty("cssNodeHover", css);
            css = this.DataTree.NodeSettings.SelectedCssClass;
            if (String.IsNullOrEmpty(css))
                css = this.StyleBot.GetStyleClassString( RoleIDs.NodeSelected );
            this.WriteClientOnlyProperty("cssNodeSelected", css);
            css = this.DataTree.NodeSettings.DisabledCssClass;
            if (String.IsNullOrEmpty(css))
                css = this.StyleBot.GetStyleClassString( RoleIDs.NodeDisabled );
            this.WriteClientOnlyProperty("cssNodeDisabled", css);

            // The internal editor class comes only from its style role.
            css = this.StyleBot.GetStyleClassString(RoleIDs.InternalNodeEditor);
            this.WriteClientOnlyProperty("cssInternalNodeEditor", css);
            this.WriteClientOnlyProperty("collapseImageToolTip", this.DataTree.CollapseImageToolTip);
            this.WriteClientOnlyProperty("expandImageToolTip", this.DataTree.ExpandImageToolTip);
            // The check-box mode is sent as its integer value. The check-box images and checked
            // addresses follow only when the mode is not None.
            this.WriteClientOnlyProperty("checkBoxMode", (int)this.DataTree.CheckBoxMode);
            if ( (int)this.DataTree.CheckBoxMode != (int)NodeCheckBoxMode.None ) 
            {
                this.WriteClientOnlyProperty("uncheckedImageURL", this.StyleBot.ResolveImageUrl("ig_checkbox_off.gif"));
                this.WriteClientOnlyProperty("checkedImageURL", this.StyleBot.ResolveImageUrl("ig_checkbox_on.gif"));
                this.WriteClientOnlyProperty("partialImageURL", this.StyleBot.ResolveImageUrl("ig_checkbox_partial.gif"));

                // The checked nodes' FullAddress values are joined with commas. For example, nodes
                // at "0.2" and "1" give "0.2,1", and no checked nodes give an empty string.
                List<DataTreeNode> checkedNodes = this.DataTree.CheckedNodes;
                string[] addresses = new string[ checkedNodes.Count ];
		        for ( int n = 0; n < checkedNodes.Count; n ++) 
                    addresses[ n ] = checkedNodes[ n ].FullAddress;

                this.WriteClientOnlyProperty("checkedNodesAdr", String.Join( ",", addresses ) );
            }
            // The selected addresses are sent the same way, but only when selection is enabled at
            // all.
            if ( (int)this.DataTree.SelectionType != (int)NodeSelectionTypes.None ) 
            {
                List<DataTreeNode> selectedNodes = this.DataTree.SelectedNodes;
                string[] addresses = new string[ selectedNodes.Count ];
                for (int n = 0; n < selectedNodes.Count; n++)
                    addresses[n] = selectedNodes[n].FullAddress;

                this.WriteClientOnlyProperty("selectedNodesAdr", String.Join(",", addresses));
            }
            #endregion

            //collapse / expand state
            if (this._scrollState != null)
            {
                // The scroll and expand state posted back in LoadAdditionalClientState is echoed
                // to the client. Each key becomes a client-only property whose value is its
                // ToString form.
                Dictionary<string, object> items = this._scrollState as Dictionary<string, object>;
                foreach (KeyValuePair<string, object> item in items)
                    this.WriteClientOnlyProperty(item.Key.ToString(), item.Value.ToString());
            }

            // Base runs last, after all tree-specific client-only properties have been written.
            base.SaveClientProperties();
        }

        /// <summary>
        /// See <see cref="Infragistics.Web.UI.NavigationControls.NavBot.WriteAdditionalClientProperties(StringBuilder)"/>
        /// </summary>
        /// <param name="builder"></param>
        protected override void WriteAdditionalClientProperties(StringBuilder builder)
        {
            // When client rendering is on, a comma and the JSON array of root nodes are appended
            // after the base output, so the node array follows the base properties as one more
            // element.
            base.WriteAdditionalClientProperties(builder);

            // optimize marking up datatree nodes as a JSON object
            if (DataTree.EnableClientRendering)
            {
                builder.Append(",");

                WriteDataTreeJSON(builder, DataTree.Nodes);
            }
        }

        /// <summary>
        /// Writes "[", the nodes separated by commas, then "]". An empty collection gives "[]".
        /// Recursion through WriteDataTreeNodeJSON nests the children, so two roots where the
        /// second has one child give [{...},{...,Nodes:[{...}]}].
        /// </summary>
        internal void WriteDataTreeJSON(StringBuilder builder, DataTreeNodeCollection nodes)
        {
            builder.Append("[");
            for (int i = 0, count = nodes.Count; i < count; i++)
            {
                WriteDataTreeNodeJSON(builder, nodes[i]);
                if (i < count - 1)
                    builder.Append(",");
            }
            builder.Append("]");
        }

        private void WriteDataTreeNodeJSON(StringBuilder builder, DataTreeNode node)
        {
            // Writes one object literal with unquoted keys. Flags, Text and FullAddress are always
            // present, and every other key appears only when its value is non-empty or true. Flags
            // packs node visibility and enablement, whether the tree allows selection, the node's
            // selection, node editing, drag and drop into one value through
            // StateBot.CalculateFlags.
            builder.Append("{");

            // flags
            builder.AppendFormat("Flags:{0},",
                StateBot.CalculateFlags(
                    node.Visible ? DefaultableBoolean.True : DefaultableBoolean.False,
                    node.Enabled ? DefaultableBoolean.True : DefaultableBoolean.False,
                    this._dataTree.SelectionType > 0 ? DefaultableBoolean.True : DefaultableBoolean.False,
                    node.Selected, DefaultableBoolean.True, false,
                    this._dataTree.NodeEditing.Enabled ? DefaultableBoolean.True : DefaultableBoolean.False,
                    DefaultableBoolean.True, false,
                    this._dataTree.DragDropSettings.EnableDragDrop ? DefaultableBoolean.True : DefaultableBoolean.False,
                    this._dataTree.DragDropSettings.AllowDrop ? DefaultableBoolean.True : DefaultableBoolean.False,
                    DefaultableBoolean.True
                    ));

            // text
            builder.AppendFormat("Text:\"{0}\",", EncodeJsString(node.Text));

            // value
            if (!String.IsNullOrEmpty(node.Value))
                builder.AppendFormat("Value:\"{0}\",", EncodeJsString(node.Value));

            // key
            if (!String.IsNullOrEmpty(node.Key))
                builder.AppendFormat("Key:\"{0}\",", EncodeJsString(node.Key));

            // Expanded appears only for expanded nodes, so a missing key means the node is not
            // expanded.
            if (node.Expanded)
                builder.Append("Expanded:1,");

            // full address
            builder.AppendFormat("FullAddress:\"{0}\"", EncodeJsString(node.FullAddress));

            // FullAddress is written without a trailing comma, so each key after it starts with a
            // comma while each key before it ends with one. This keeps the literal free of stray
            // commas whichever optional keys appear.
            if (!String.IsNullOrEmpty(node.DataPath))
                builder.AppendFormat(",DataPath:\"{0}\"", EncodeJsString(node.DataPath));

            if (!String.IsNullOrEmpty(node.CssClass))
                builder.AppendFormat(",CssClass:\"{0}\"", EncodeJsString(node.CssClass));

            if (node.Selected)
                builder.Append(",Selected:1");

            // The resolved URL is sent rather than the raw NavigateUrl property.
            String navigateUrl = node.ResolvedNavigateUrl;
            if (!String.IsNullOrEmpty(navigateUrl))
                builder.AppendFormat(",NavigateUrl:\"{0}\"", EncodeJsString(navigateUrl));

            if (!string.IsNullOrEmpty(node.ImageUrl))
                builder.AppendFormat(",ImageUrl:\"{0}\"", EncodeJsString(node.ImageUrl));

            if (!string.IsNullOrEmpty(node.ImageToolTip))
                builder.AppendFormat(",ImageToolTip:\"{0}\"", EncodeJsString(node.ImageToolTip));

            // IsEmptyParent and Populated appear only when true and carry the value 1.
            if (node.IsEmptyParent)
                builder.Append(",IsEmptyParent:1");

			if (node.Populated)
				builder.Append(",Populated:1");

            // child nodes
            if (node.Nodes.Count > 0)
            {
                builder.Append(",Nodes:");
                WriteDataTreeJSON(builder, node.Nodes);
            }

            builder.Append("}");
        }

        private static string EncodeJsString(string value)
        {
            if (value == null)
                return String.Empty;
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '"': sb.Append("\\\""); break;
                    default:
                        // JavaScript treats U+2028 and U+2029 as line terminators, so they are
                        // escaped along with the control characters so that the string literal
                        // stays on one line.
                        if (c < ' ' || c == '<' || c == '>' || c == '&' || c == '\'' || c == '\u2028' || c == '\u2029')
                            sb.AppendFormat("\\u{0:x4}", (int)c);
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }



        #endregion


		protected override void LoadClientCollectionsTransactionList( object[] collections )
		{
			base.LoadClientCollectionsTransactionList( collections );
		}

        /// <summary>
        /// See <see cref="Infragistics.Web.UI.NavigationControls.NavBot.FormatCollectionEvent(NavItem, int, object)"/>
        /// </summary>
        /// <param name="item"></param>
        /// <param name="propIndex"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override bool FormatCollectionEvent(NavItem item, int propIndex, object value)
        {
            // text changed
            if (propIndex == 4)
            {
                // The text change is queued under propIndex itself, and returning true means the
                // base implementation is not called for this property.
                DataTreeNodeEventArgs textArgs = new DataTreeNodeEventArgs(item as DataTreeNode);
                this.EventList.Add(new Pair(propIndex, textArgs));
                return true;
            }

            // expanded / collapsed
            if (propIndex == 9)
            {
                // Expand and collapse share this single case. RaisePostDataChangedEvent later
                // chooses between the two events from the node's Expanded value.
                DataTreeNodeEventArgs expandArgs = new DataTreeNodeEventArgs(item as DataTreeNode);
                this.EventList.Add(new Pair(propIndex, expandArgs));
                return true;
            }

            // check state
            if (propIndex == 18)
            {
                // The posted state is applied only when it differs from the node's current state.
                // All check changes in one postback share a single
                // DataTreeCheckBoxSelectionEventArgs, found by scanning EventList for key 18 or
                // created and queued once. True is returned whether or not anything changed.
                DataTreeNode checkNode = (DataTreeNode)item;
                if (checkNode.CheckState != (CheckBoxState)value)
                {
                    checkNode.CheckState = (CheckBoxState)value;
                    DataTreeCheckBoxSelectionEventArgs checkArgs = null;
                    foreach (Pair pair in this.EventList)
                    {
                        if ((int)pair.First == 18)
                        {
                            checkArgs = pair.Second as DataTreeCheckBoxSelectionEventArgs;
                            break;
                        }
                    }
                    if (checkArgs == null)
                    {
                        checkArgs = new DataTreeCheckBoxSelectionEventArgs();
                        this.EventList.Add(new Pair(DataTreeNodeProps.CheckState, checkArgs));
                    }
                }
                return true;
            }

            // node click
            if (propIndex == 19)
            {
                // The mouse button comes from __EVENTARGUMENT, captured in HandleLoadPostData,
                // when that value splits on ':' into at least three parts and starts with
                // "NodeClick". For example, "NodeClick:x:2" gives 2, and any other or missing
                // argument leaves -1.
                DataTreeNode clickedNode = (DataTreeNode)item;
                int button = -1;
                if (this.PostArguments != null)
                {
                    string[] postArgs = this.PostArguments.Split(new char[] { ':' });
                    if (postArgs.Length >= 3 && postArgs[0] == "NodeClick")
                        button = Int32.Parse(postArgs[2]);
                }
                DataTreeNodeClickEventArgs clickArgs = new DataTreeNodeClickEventArgs(clickedNode, button);
                this.EventList.Add(new Pair(DataTreeNodeProps.Clicked, clickArgs));

                // The server click event is registered for raising only when the tree has a
                // NodeClick handler and __EVENTTARGET is present, and the target must be this
                // control or NodeClick auto-postback must not be Off. The click case does not
                // return and falls through to the base call.
                string eventTarget = this.Control.Page.Request["__EVENTTARGET"];
                WebDataTree tree = (WebDataTree)this.Control;
                if (tree.HasNodeClick && eventTarget != null && (eventTarget == this.Control.ClientID || tree.AutoPostBackFlags.NodeClick != AutoPostBackFlag.Off))
                    this.Control.Page.RegisterRequiresRaiseEvent(this.Control as IPostBackEventHandler);
            }
            // flags ( selection )
            else if (propIndex == 0)
            {
                // The Selected bit is decoded from the posted flag integer and applied only when
                // it differs from the node. As with check state, one shared selection args object
                // is found by scanning for key 11 or created once.
                DataTreeNode selectedNode = (DataTreeNode)item;
                bool selected = StateBot.CheckBoolFlag((int)value, ClientUIFlags.Selected);
                if (selectedNode.Selected != selected)
                {
                    selectedNode.Selected = selected;
                    DataTreeSelectionEventArgs selectionArgs = null;
                    foreach (Pair pair in this.EventList)
                    {
                        if ((int)pair.First == 11)
                        {
                            selectionArgs = pair.Second as DataTreeSelectionEventArgs;
                            break;
                        }
                    }
                    if (selectionArgs == null)
                    {
                        selectionArgs = new DataTreeSelectionEventArgs();
                        this.EventList.Add(new Pair(DataTreeNodeProps.Selected, selectionArgs));
                    }
                }
            }

            return base.FormatCollectionEvent(item, propIndex, value);
        }


        /// <summary>
        /// See <see cref="Infragistics.Web.UI.NavigationControls.NavBot.AppStyleInfo"/>
        /// </summary>
        /// <returns></returns>
		protected override AppStyleInfo AppStyleInfo()
		{
			// Declares the style roles for the control with the "igdt_" class prefix and the
			// ig_datatree.css file. Only Control has spot style 0, and every other role uses -1.
			return new AppStyleInfo( "WebDataTree", "ig_datatree.css", "igdt_", new RoleInfo[] {

				//	ROLE NAME					SPOT STYLE IMG INDEX
				//	------------------------------------------------------------------------------------
				new RoleInfo( "Control", 0, null, 0 ),
				new RoleInfo( "ControlActive", -1, null, 0 ),
				new RoleInfo( "ControlDisabled", -1, null, 0 ),

				new RoleInfo( "DataLoadingContainer", -1, null, 0 ),
				new RoleInfo( "DataLoadingMessage", -1, null, 0 ),

				new RoleInfo( "NodeGroup", -1, null, 0 ),
				new RoleInfo( "NodeHolder", -1, null, 0 ),
				new RoleInfo( "NodeImage", -1, null, 0 ),
					
				new RoleInfo( "Node", -1, null, 0 ),
				new RoleInfo( "NodeRoot", -1, null, 0 ),
				new RoleInfo( "NodeParent", -1, null, 0 ),
					
				new RoleInfo( "NodeSelected", -1, null, 0 ),
				new RoleInfo( "NodeActive", -1, null, 0 ),
				new RoleInfo( "NodeHover", -1, null, 0 ),
				new RoleInfo( "NodeDisabled", -1, null, 0 ),
					
				new RoleInfo( "InternalNodeEditor", -1, null, 0 ),

                new RoleInfo( "DragMarkup", -1, null, 0 ),
                new RoleInfo( "DropIndicator", -1, null, 0 ),
                new RoleInfo( "DropTarget", -1, null, 0 ),
                new RoleInfo( "DropInsertLine", -1, null, 0 ),
                new RoleInfo( "NodeGroupDragDrop", -1, null, 0 ),
                new RoleInfo( "NodeHolderDragDrop", -1, null, 0 )
				} );
		}

        /// <summary>
        /// Determines whether to show the default ajax indicator when doing an ajax call to postback the control's state. Will return false if a custom template or custom text has been set for the loading indicator.
        /// </summary>
        protected override bool SupportsAjaxIndicator
        {
            get
            {
                // The default indicator is used only when neither a loading message nor a loading
                // template is set.
                if (String.IsNullOrEmpty(this._dataTree.DataLoadingMessage) && this._dataTree.DataLoadingTemplate == null)
                    return true;
                else
                    return false;
            }
        }


		#endregion APP STYLING

		#region State and Event Processing

        /// <summary>
        /// These are the pre-load selected and checked lists captured in LoadClientData and handed
        /// to the events as the old lists.
        /// </summary>
        private List<DataTreeNode> _oldSelectedNodes;
        private List<DataTreeNode> _oldCheckedNodes;
        /// <summary>
        /// This holds the raw __EVENTARGUMENT from the current postback, and only the node click
        /// case reads it.
        /// </summary>
        private string PostArguments = null;

        /// <summary>
        /// These keys label the added, removed and dropped events in EventList, next to the
        /// property-index keys used by FormatCollectionEvent.
        /// </summary>
        private const int NodeAddedID = 21;
        private const int NodeRemovedID = 22;
        private const int NodeDroppedID = 23;


        /// <summary>
        /// See <see cref="Infragistics.Web.UI.NavigationControls.NavBot.RaisePostDataChangedEvent()"/>
        /// </summary>
		protected override void RaisePostDataChangedEvent()
		{
			// Raises the queued events in the order they were added. The selection and check
			// events receive the old snapshots and the tree's lists as they stand at raise time,
			// and pairs whose key matches none of the branches are not raised here.
			foreach ( Pair pair in this.EventList ) 
            {
                if ( (int)pair.First == DataTreeNodeProps.IsExpanded )
                {
                    DataTreeNodeEventArgs args = (DataTreeNodeEventArgs)pair.Second;
                    // Expanded and collapsed share one queued entry, and the node's state at raise
                    // time decides which event fires.
                    if ( args.Node.Expanded )
						_dataTree.OnNodeExpanded(pair.Second as DataTreeNodeEventArgs);
                    else
						_dataTree.OnNodeCollapsed(pair.Second as DataTreeNodeEventArgs);
                }
                else if ( (int)pair.First == DataTreeNodeProps.Text )
                {
                    DataTreeNodeEventArgs args = (DataTreeNodeEventArgs)pair.Second;
					this._dataTree.OnTextChanged( args );
                }
                else if ( (int)pair.First == DataTreeNodeProps.Selected )
                {
                    DataTreeSelectionEventArgs args = pair.Second as DataTreeSelectionEventArgs;
                    args._oldSelectedNodes = this._oldSelectedNodes;
                    args._newSelectedNodes = this._dataTree.SelectedNodes;
					this._dataTree.OnSelectionChanged( args );
                }
                else if ( (int)pair.First == DataTreeNodeProps.CheckState )
                {
                    DataTreeCheckBoxSelectionEventArgs args = pair.Second as DataTreeCheckBoxSelectionEventArgs;
                    args._oldCheckedNodes = this._oldCheckedNodes;
                    args._newCheckedNodes = this._dataTree.CheckedNodes;
                    this._dataTree.OnCheckBoxSelectionChanged( args );
                }
                else if ((int)pair.First == NodeAddedID)
                {
                    DataTreeNodeRangeEventArgs args = pair.Second as DataTreeNodeRangeEventArgs;
                    this.DataTree.OnNodeAdded(args);
                }
                else if ((int)pair.First == NodeRemovedID)
                {
                    DataTreeNodeRangeEventArgs args = pair.Second as DataTreeNodeRangeEventArgs;
                    this.DataTree.OnNodeRemoved(args);
                }
                else if ((int)pair.First == NodeDroppedID)
                {
                    DataTreeNodeDroppedEventArgs args = pair.Second as DataTreeNodeDroppedEventArgs;
                    this.DataTree.OnNodeDropped(args);
                }
			}
		}

		/// <summary>
		/// Determines whether the framework should defer firing the value changed events until
		/// the postback is complete. By default, value changed events are fired during the LoadPostData method. 
		/// </summary>
		protected override bool DeferLoadPostDataProcessing
		{
			get
			{
                // Processing is deferred when view state has not been loaded and the tree has no
                // nodes yet, or when the tree's initialization has not run. In every other case it
                // is not deferred.
                if ((!LoadViewStateCalled && _dataTree.Nodes.Count == 0) || !_dataTree._initCalled)
					return true;

				return false;
			}
		}

        /// <summary>
        /// Invoked by the framework when the data changed event is raised.
        /// </summary>
        protected internal override void HandleRaisePostDataChangedEvent()
        {
            base.HandleRaisePostDataChangedEvent();
        }

        protected internal override bool HandleLoadPostData( string postDataKey, NameValueCollection postCollection ) 
        {
            // The event argument is stored before base processing so that the node click case in
            // FormatCollectionEvent can read the mouse button.
            this.PostArguments = postCollection.Get( "__EVENTARGUMENT" );

            return base.HandleLoadPostData( postDataKey, postCollection );
        }




        /// <summary>
        /// Returns the number of client properties.
        /// </summary>
        protected override int PropCount
        {
            get
			{
				return DataTreeBotProps.PropCount;
			}
        }

		#endregion
		#endregion Overrides and Methods

		#region Utility Methods
		/// <summary>
		/// Called by the SAVE_TO_CLIENT_PROPERTIES goup of methods to make sure that important things
		/// like the flag property default values are being taken care of.
		/// </summary>
		protected override void EnsureFlags()
		{
			// Call Base Impl.
			base.EnsureFlags();

			// Draggable and Droppable default to False unless SaveClientProperties sets them.
			this.EnsureFlag(ClientUIFlags.Draggable, DefaultableBoolean.False );
			this.EnsureFlag(ClientUIFlags.Droppable, DefaultableBoolean.False );
		}





		#endregion Utility Methods

		#region Instance Variables
		private WebDataTree _dataTree;
		#endregion Instance Variables

        #region Internal Business

        /// <summary>
        /// These expose the base EventList and TransactionLists to other internal code.
        /// </summary>
        internal System.Collections.Generic.List<System.Web.UI.Pair> EventListInternal
        {
            get { return this.EventList; }
        }

        internal object[] TransactionListsInternal
        {
            get { return this.TransactionLists; }
        }

        #endregion Internal Business
		#region Instance variables
        /// <summary>
        /// Filled by LoadAdditionalClientState: index 0 holds the command strings and index 1 the
        /// dictionary of per-address property arrays read by Add.
        /// </summary>
        private object[] _changeLog;
        /// <summary>
        /// This is the posted scroll and expand dictionary that SaveClientProperties writes back.
        /// </summary>
        private object _scrollState;
		#endregion Instance variables

        private const string ARROW_DROP_IMAGE = "ig_tree_move.gif";
        private const string PLUS_DROP_IMAGE = "ig_tree_copy.gif";

        /// <summary>
        /// Parses one colon-separated command at a time through Command and applies it to the tree
        /// and to AllNodesSnapshot through Execute. The source node list, drop context and source
        /// tree persist across commands until a NodeDropped command turns them into a dropped event
        /// and clears them.
        /// </summary>
        class CommandExecuter
        {
            public enum NodeOperation
            { 
                None, Add, Remove, Move, Copy, NodeDropped
            }

            /// <summary>
            /// Records the parent and siblings of the first node placed by a drop sequence,
            /// captured right after that node is inserted, so GetDestNode can find the drop target.
            /// </summary>
            private class DropContext
            {
                public DropContext() { }
                public DropContext(DataTreeNode parent, DataTreeNode previous, DataTreeNode next, DataTreeNode node)
                {
                    ParentNodeRef = parent;
                    PreviousNodeRef = previous;
                    NextNodeRef = next;
                    NodeRef = node;
                }
                public DataTreeNode ParentNodeRef { get; set; }
                public DataTreeNode PreviousNodeRef { get; set; }
                public DataTreeNode NextNodeRef { get; set; }
                public DataTreeNode NodeRef { get; set; }
            }

            DataTreeBot _bot;
            DataTreeBot.CommandExecuter.DropContext _droppedNodeContext;
            WebDataTree _sourceTree;
            DragDropEffect _dropEffect;
            DragDropPoint _dropPoint;
            
            string _fromAdr;
            string _toAdr;
            string _cmd;

            /// <summary>
            /// Collects the nodes affected by Add, Move and Copy commands until a NodeDropped
            /// command copies them into its event args.
            /// </summary>
            List<DataTreeNode> _sourceNodesList = new List<DataTreeNode>();

            public CommandExecuter(DataTreeBot bot)
            {
                this._bot = bot;
            }

            /// <summary>
            /// The setter does more than store a value: it parses the command and sets Operation
            /// and the addresses that Execute uses.
            /// </summary>
            public string Command 
            {
                get
                {
                    return this._cmd;
                }
                set 
                {
                    ParseCommand(value);
                }
            }

            public NodeOperation Operation { get; set; }

            public DataTreeNode Execute(Dictionary<String, object> items)
            {
                DataTreeNode node = null;
                switch (Operation)
                {
                    // _toAdr must contain a comma. The text before the first comma, such as "0.2"
                    // in "0.2,...", is the insert address, while the whole string keys both the
                    // snapshot entry and the property array in items.
                    case NodeOperation.Add:
                        node = new DataTreeNode();
                        _bot._dataTree.AllNodesSnapshot.Add(_toAdr, node);
                        AddItemByAddress(node, _toAdr.Substring(0, _toAdr.IndexOf(',')));
                        node.CallLoadClientProperties(items[_toAdr] as object[]);
                        _sourceNodesList.Add(node);
                        if (_droppedNodeContext == null)
                        {
                            // Only the first node placed since the last drop fills the context, so
                            // GetDestNode measures from that node.
                            _droppedNodeContext = new DataTreeBot.CommandExecuter.DropContext(node.ParentNode, node.PreviousNode, node.NextNode, node);
                        }
                        break;
                    case NodeOperation.Remove:
                        // An unresolved address returns null and changes nothing. Otherwise the
                        // node leaves the tree and its snapshot entry is removed.
                        node = (DataTreeNode)_bot.ResolveItem(_fromAdr);
                        if (node != null)
                        {
                            node.Remove();
                            _bot._dataTree.AllNodesSnapshot.Remove(_fromAdr);
                        }
                        break;
                    case NodeOperation.Move:
                        DataTreeNode sourceNode = (DataTreeNode)_bot.ResolveItem(_fromAdr);
                        if (sourceNode != null)
                        {
                            // need to clone nodes after removal and keep references to nodes coming from client in _bot._allNodesSnapshot
                            // in order to keep references valid, otherwise on ViewState saving the future, snapshot mismatch will happen issue
                            node = sourceNode.Clone(true);

                            // Repoint the snapshot to the clone of the item being moved.
                            this.UpdateReferences(sourceNode, node); 

                            _sourceNodesList.Add(node);

                            sourceNode.Remove();
                            // add after remove so indexes wont be broken
                            AddItemByAddress(node, _toAdr);

                            if (_droppedNodeContext == null)
                            {
                                _droppedNodeContext = new DataTreeBot.CommandExecuter.DropContext(node.ParentNode, node.PreviousNode, node.NextNode, node);
                            }
                        }
                        break;
                    case NodeOperation.Copy:
                        // The source is taken from the snapshot when its address is recorded
                        // there, and otherwise from the live tree. Unlike Move, the original node
                        // goes into the source list, and the clone is stored in the snapshot under
                        // _toAdr, replacing any earlier entry.
                        if (_bot._dataTree.AllNodesSnapshot.ContainsKey(_fromAdr))
                            node = _bot._dataTree.AllNodesSnapshot[_fromAdr];
                        else
                            node = (DataTreeNode)_bot.ResolveItem(_fromAdr);
                        if (node != null)
                        {
                            _sourceNodesList.Add(node);
                            node = node.Clone(true);
                            
                            // we want to store the new node snapshot for the further communication between layers.
                            if (_bot._dataTree.AllNodesSnapshot.ContainsKey(_toAdr))
                                _bot._dataTree.AllNodesSnapshot[_toAdr] = node;
                            else
                                _bot._dataTree.AllNodesSnapshot.Add(_toAdr, node);

                            AddItemByAddress(node, _toAdr);

                            if (_droppedNodeContext == null)
                            {
                                _droppedNodeContext = new DataTreeBot.CommandExecuter.DropContext(node.ParentNode, node.PreviousNode, node.NextNode, node);
                            }
                        }
                        break;
                    case NodeOperation.NodeDropped:
                        // The destination is derived from the context of the first node placed in
                        // this drop sequence.
                        DataTreeNode destNode = this.GetDestNode();

                        // The event gets its own copy of the source list, because the shared list
                        // is cleared right after.
                        DataTreeNode[] sourceNodesCopy = new DataTreeNode[_sourceNodesList.Count];
                        _sourceNodesList.CopyTo(sourceNodesCopy);
                        List<DataTreeNode> nodesList = new List<DataTreeNode>(sourceNodesCopy);
                        DataTreeNodeDroppedEventArgs args = new DataTreeNodeDroppedEventArgs(_sourceTree, nodesList, destNode, _dropEffect, _dropPoint);
                        this._bot.EventList.Add(new Pair(NodeDroppedID, args));

                        // The drop state is reset so that the next sequence of Move, Copy or Add
                        // commands starts a new context. The effect and point are not reset here
                        // but are overwritten when the next NodeDropped command is parsed.
                        this._sourceNodesList.Clear();
                        this._droppedNodeContext = null;
                        this._sourceTree = null;
                        break;
                }
                return node;
            }

            /// <summary>
            /// Repoints the first snapshot entry that holds sourceDtn to dtn, then recurses over
            /// the children pairwise by index. This relies on the clone having the same children in
            /// the same order, so child i of the source maps to child i of the clone.
            /// </summary>
            private void UpdateReferences(DataTreeNode sourceDtn, DataTreeNode dtn)
            {
                if (sourceDtn == null || dtn == null)
                {
                    return;
                }

                foreach (KeyValuePair<string, DataTreeNode> item in _bot._dataTree.AllNodesSnapshot)
                {
                    if (item.Value == sourceDtn)
                    {
                        _bot._dataTree.AllNodesSnapshot[item.Key] = dtn;

                        // no need to continue since it's a dictionary.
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
            /// Maps the drop point to the neighbour of the first placed node. On gives its parent,
            /// Before gives its next sibling (the node it was dropped before), After gives its
            /// previous sibling, and any other point gives null.
            /// </summary>
            private DataTreeNode GetDestNode()
            {
                DataTreeNode node = null;
                if (_droppedNodeContext != null)
                {
                    switch (this._dropPoint)
                    {
                        case DragDropPoint.On:
                            node = this._droppedNodeContext.ParentNodeRef;
                            break;
                        case DragDropPoint.Before:
                            node = this._droppedNodeContext.NextNodeRef;
                            break;
                        case DragDropPoint.After:
                            node = this._droppedNodeContext.PreviousNodeRef;
                            break;
                        default:
                            break;
                    }
                }
                return node;
            }

            /// <summary>
            /// The address is a list of dot-separated indexes. A single index inserts at that
            /// position among the root nodes. For "1.0.3", the walk goes to root 1, then its child
            /// 0, and inserts at index 3. An empty address does nothing.
            /// </summary>
            private void AddItemByAddress( DataTreeNode node, string address )
            {
                if (string.IsNullOrEmpty(address))
                    return;
                string[] adr = address.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                if (adr.Length == 1)
                    _bot.DataTree.Nodes.Insert(Int32.Parse(adr[0]), node);
				else if ( adr.Length > 1 ) 
                {
                    HierarchicalObjectCollection items = _bot.DataTree.Nodes;
                    DataTreeNode targetDtn = null;
 
                    for (int n = 0; n < adr.Length - 1; n++)
                    {
                        int i = Int32.Parse(adr[n]);
                        // An out-of-range index stops the walk, so the node is inserted into the
                        // last node reached. If the first index is already out of range, targetDtn
                        // stays null and nothing is inserted.
                        if (i >= items.Count)
                            break;
                        targetDtn = items[i] as DataTreeNode;
                        items = targetDtn.InnerItems;
                    }

                    if (targetDtn != null)
                    {
                        int index = Int32.Parse(adr[adr.Length - 1]);
                        targetDtn.Nodes.Insert(index, node);
                    }
                }
            }

            /// <summary>
            /// Maps the command codes "a", "r", "m", "c" and "NodeDropped" to operations. Any other
            /// code gives None, for which Execute does nothing and returns null.
            /// </summary>
            private NodeOperation GetOperation(string op)
            {
                NodeOperation opr = NodeOperation.None;

                if (op == "a")
                    opr = NodeOperation.Add;
                else if (op == "r")
                    opr = NodeOperation.Remove;
                else if (op == "m")
                    opr = NodeOperation.Move;
                else if (op == "c")
                    opr = NodeOperation.Copy;
                else if (op == "NodeDropped")
                    opr = NodeOperation.NodeDropped;

                return opr;
            }

            /// <summary>
            /// The formats are "a:to", "r:from", "m:from:to" and "c:from:to". A NodeDropped command
            /// reads only part 2 as the source tree's client ID, part 4 as the drop effect name and
            /// part 5 as the drop point name, and both names parse case-insensitively. Any
            /// unrecognized code also reaches the from and to reads at the end.
            /// </summary>
            private void ParseCommand(string command)
            {
                if (!String.IsNullOrEmpty(command))
                {
                    _cmd = command;
                    String[] cmds = command.Split(new char[] { ':' });
                    Operation = GetOperation(cmds[0]);
                    if (Operation == NodeOperation.Add)
                    {
                        _toAdr = cmds[1];
                        return;
                    }
                    else if (Operation == NodeOperation.Remove)
                    {
                        _fromAdr = cmds[1];
                        return;
                    }
                    else if (Operation == NodeOperation.NodeDropped)
                    {
                        // The source tree is looked up by ClientID across the whole page, so a
                        // drag can come from another WebDataTree on the same page.
                        _sourceTree = (WebDataTree)FindControlRecursive(this._bot.DataTree.Page, cmds[2]);
                        this._dropEffect = (DragDropEffect)Enum.Parse(typeof(DragDropEffect), cmds[4], true);
                        this._dropPoint = (DragDropPoint)Enum.Parse(typeof(DragDropPoint), cmds[5], true);
                        return;
                    }

                    _fromAdr = cmds[1];
                    _toAdr = cmds[2];
                }
            }

            /// <summary>
            /// Searches depth-first for a control whose ClientID matches. When a child's own
            /// subtree yields nothing, a WebSplitter's panes or a WebDialogWindow's content pane
            /// are searched explicitly, and null is returned when nothing matches.
            /// </summary>
            private Control FindControlRecursive(Control root, string id)
            {
                if (root.ClientID == id)
                {
                    return root;
                }
                else
                {
                    foreach (Control ctrl in root.Controls)
                    {
                        Control ctrlFound = FindControlRecursive(ctrl, id);
                        if (ctrlFound != null)
                            return ctrlFound;
                        else if (ctrl is Infragistics.Web.UI.LayoutControls.WebSplitter)
                        {
                            Infragistics.Web.UI.LayoutControls.SplitterPaneCollection col = ((Infragistics.Web.UI.LayoutControls.WebSplitter)ctrl).Panes;

                            // The call is in the for increment, so after each empty pass it
                            // searches pane i and then advances i. The loop stops at the first
                            // match or after the last pane.
                            for (int i = 0; i < col.Count && ctrlFound == null; ctrlFound = FindControlRecursive(col[i], id), i++)
                            { }
                        }
                        else if (ctrl is Infragistics.Web.UI.LayoutControls.WebDialogWindow)
                            ctrlFound = FindControlRecursive(((Infragistics.Web.UI.LayoutControls.WebDialogWindow)ctrl).ContentPane, id);

                        if (ctrlFound != null)
                            return ctrlFound;
                    }
                }
                return null;
            }
        }
	}
}
