namespace Infragistics.Web.UI.NavigationControls
{
	using System.Web.UI;
	using System.Collections.Generic;
	using System;
	using System.Web.UI.WebControls;
	using Infragistics.Web.UI.Framework.Data;
	using DataBindingCollection = Infragistics.Web.UI.Framework.Data.DataBindingCollection;
	using Infragistics.Web.UI.Framework;
	using Infragistics.Shared;
	#region Using...


	using System.ComponentModel;

	#endregion //Using...

	#region Assembly js references
	internal class WebDataTreeAssemblyRef
	{
		internal const string WebDataTree = "igWebDataTree.js";
		internal const string WebDataTreeNode = "igWebDataTreeNode.js";

		internal const string WebDataTreeFolder = "Infragistics.Web.UI.NavigationControls.WebDataTree.js";
		internal const string WebDataTreeFolder_release = "Infragistics.Web.UI.NavigationControls.WebDataTree.js_obf";
	}

	#endregion //Assembly js references

	#region DataTreeAutoPostBackFlags

	/// <summary>
	/// Flags for ajax events.
	/// </summary>

	public class DataTreeAutoPostBackFlags : ObjectBase
	{
		#region Constants

		/// <summary>
		/// Each flag is kept under a one-letter key; the keys must stay distinct, or two flags
		/// would share one value.
		/// </summary>
		private const string NodeClickID = "A";
		private const string NodeEditingTextChangedID = "B";
		private const string SelectionChangedID = "C";
		private const string NodeExpandedID = "D";
		private const string NodeCollapsedID = "E";
		private const string CheckBoxSelectionChangedID = "F";
		private const string NodeAddedID = "G";
		private const string NodeRemovedID = "H";
		private const string NodeDroppedID = "I";

		#endregion //Constants

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DataTreeAutoPostBackFlags"/> object.
		/// </summary>
		public DataTreeAutoPostBackFlags(bool trackViewState)
			: base(trackViewState)
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataTreeAutoPostBackFlags"/> object.
		/// </summary>
		public DataTreeAutoPostBackFlags()
			: base()
		{

		}

		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Specifies whether the control will post back to the server when a node is clicked.
		/// </summary>
		[DefaultValue( typeof( AutoPostBackFlag ), "Off" )]
		[LocalizedDescription("LD_DT_APF_P_NodeClick")]
		[NotifyParentProperty(true)]
		public AutoPostBackFlag NodeClick
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( NodeClickID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( NodeClickID, (int)value );
			}
		}

		/// <summary>
		/// Specifies whether the control will post back to the server when the edit text of the tree node is changed.
		/// </summary>
		[DefaultValue( typeof( AutoPostBackFlag ), "Off" )]
		[LocalizedDescription("LD_DT_APF_P_NodeEditingTextChanged")]
		[NotifyParentProperty(true)]
		public AutoPostBackFlag NodeEditingTextChanged
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( NodeEditingTextChangedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( NodeEditingTextChangedID, (int)value );
			}
		}

		/// <summary>
		/// Specifies whether the control will post back to the server when the selection of a node is changed.
		/// </summary>
		[DefaultValue( typeof( AutoPostBackFlag ), "Off" )]
		[LocalizedDescription("LD_DT_APF_P_SelectionChanged")]
		[NotifyParentProperty(true)]
		public AutoPostBackFlag SelectionChanged
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( SelectionChangedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( SelectionChangedID, (int)value );
			}
		}

		/// <summary>
		/// Specifies whether the control will post back to the server when the selection of a check box is changed.
		/// </summary>
		[DefaultValue( typeof( AutoPostBackFlag ), "Off" )]
		[LocalizedDescription("LD_DT_APF_P_CheckBoxSelectionChanged")]
		[NotifyParentProperty(true)]
		public AutoPostBackFlag CheckBoxSelectionChanged
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( CheckBoxSelectionChangedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( CheckBoxSelectionChangedID, (int)value );
			}
		}

		/// <summary>
		/// Specifies whether the control will post back to the server when a node is expanded.
		/// </summary>
		[DefaultValue( typeof( AutoPostBackFlag ), "Off" )]
		[LocalizedDescription("LD_DT_APF_P_NodeExpanded")]
		[NotifyParentProperty(true)]
		public AutoPostBackFlag NodeExpanded
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( NodeExpandedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( NodeExpandedID, (int)value );
			}
		}

		/// <summary>
		/// Specifies whether the control will post back to the server when a node is collapsed.
		/// </summary>
		[DefaultValue( typeof( AutoPostBackFlag ), "Off" )]
		[LocalizedDescription("LD_DT_APF_P_NodeCollapsed")]
		[NotifyParentProperty(true)]
		public AutoPostBackFlag NodeCollapsed
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( NodeCollapsedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( NodeCollapsedID, (int)value );
			}
		}

		/// <summary>
		/// Specifies whether the control will post back to the server when a node is added.
		/// </summary>
		[DefaultValue( typeof( AutoPostBackFlag ), "Off" )]
		[LocalizedDescription("LD_DT_APF_P_NodeAdded")]
		[NotifyParentProperty(true)]
		public AutoPostBackFlag NodeAdded
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( NodeAddedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( NodeAddedID, (int)value );
			}
		}

		/// <summary>
		/// Specifies whether the control will post back to the server when a node is removed.
		/// </summary>
		[DefaultValue( typeof( AutoPostBackFlag ), "Off" )]
		[LocalizedDescription("LD_DT_APF_P_NodeRemoved")]
		[NotifyParentProperty(true)]
		public AutoPostBackFlag NodeRemoved
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( NodeRemovedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( NodeRemovedID, (int)value );
			}
		}
		/// <summary>
		/// Specifies whether the control will post back to the server when a node is dropped.
		/// </summary>
		[DefaultValue( typeof( AutoPostBackFlag ), "Off" )]
		[LocalizedDescription("LD_DT_APF_P_DragDrop")]
		[NotifyParentProperty(true)]
		public AutoPostBackFlag NodeDropped
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( NodeDroppedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				this.SetValue( NodeDroppedID, (int)value );
			}
		}

		/// <summary>
		/// Gets a value indicating whether any of the flags are turned on.  
		/// If none is, then true is returned, otherwise false is returned.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				// True only when all nine flags are Off; this decides whether the flags are
				// serialized.
				if ( NodeClick == AutoPostBackFlag.Off && NodeEditingTextChanged == AutoPostBackFlag.Off && SelectionChanged == AutoPostBackFlag.Off &&
					NodeExpanded == AutoPostBackFlag.Off && NodeCollapsed == AutoPostBackFlag.Off && CheckBoxSelectionChanged == AutoPostBackFlag.Off && NodeAdded == AutoPostBackFlag.Off &&
					NodeRemoved == AutoPostBackFlag.Off && this.NodeDropped == AutoPostBackFlag.Off )
					return true;
				else
					return false;
			}
		}

		#endregion //Properties
	}


	#endregion //DataTreeAutoPostBackFlags

	#region DataTreeBindingManager

	/// <summary>
	/// Manages data bindings within a DataTree control used to enable communication 
	/// between the control and its data source.
	/// </summary>
	public class DataTreeBindingManager : HierarchicalBindingManager
	{
		private WebDataTree _dataTree;

		/// <summary>
		/// Constructor passing in control
		/// </summary>
		/// <param name="control"></param>
		public DataTreeBindingManager(WebControl control)
			: base(control)
		{
			// Null when the control is not a WebDataTree, which makes every later member here
			// throw.
			this._dataTree = control as WebDataTree;
		}

		/// <summary>
		/// Create a NavItemBinding object
		/// </summary>
		/// <returns></returns>
		protected override NavItemBinding CreateNavItemBinding()
		{
			return new DataTreeNodeBinding(this._dataTree);
		}

		/// <summary>
		/// Gets the <see cref="DataBindingCollection"/> containing all the data bindings of the tree.
		/// </summary>
		public override DataBindingCollection DataBindings 
		{
			get
			{
				return this._dataTree.DataBindings;
			}
		}

		/// <summary>
		/// Implement data binding
		/// </summary>
		/// <param name="dataSource"></param>
		public override void DataBind(object dataSource)
		{
			bool hasPage = false;
			bool isPostBack = false;

			if (this._dataTree.Page != null)
			{
				hasPage = true;
				isPostBack = this._dataTree.Page.IsPostBack;
			}

            // A tree already bound, with Ajax and view state on, gets its nodes back from view
            // state on a normal postback, so binding again is skipped; callbacks and forced
            // binding still bind.
            if (this._dataTree.IsDataBound && !this._dataTree.ForceDataBinding)
            {
                if (this._dataTree.EnableAjax && this._dataTree.EnableViewState)
                {
                    if (hasPage && isPostBack && !this._dataTree.IsInsideCallback)
                        return;
                }
            }

			this.EnableAjax = this._dataTree.EnableAjax;

			// The root is set only once, so a root already assigned is kept on later binds.
			if (this.RootWebObject == null)
				this.RootWebObject = this._dataTree.RootItem;

			base.DataBind(dataSource);
		}

		/// <summary>
		/// Implement creating collection
		/// </summary>
		/// <param name="parent"></param>
		/// <returns></returns>
		protected internal override System.Collections.IList CreateCollection(IDataObject parent)
		{
			// A null parent or the root item maps to the tree's top-level nodes.
			if (parent == null || parent is RootItem)
				return this._dataTree.Nodes;
			DataTreeNode node =  parent as DataTreeNode;
			return node.Nodes;
		}

		/// <summary>
		/// Implement creating webobject
		/// </summary>
		/// <param name="collection"></param>
		/// <returns></returns>
		protected internal override IDataObject CreateWebObject(System.Collections.IList collection)
		{
			DataTreeNodeCollection dNodeCol = collection as DataTreeNodeCollection;
			// The node is added to its collection before it is returned, so it is already in the
			// tree when the binding fills it.
			IDataObject newItem = this._dataTree.CallCreateItem();
			dNodeCol.Add(newItem as DataTreeNode);
			return newItem;
		}

		/// <summary>
		/// Implement onItembound event
		/// </summary>
		/// <param name="dataObject"></param>
		protected internal override void OnItemBound(IDataObject dataObject)
		{
			// Each node bound from the data source raises NodeBound on the tree.
			this._dataTree.OnNodeBound(new DataTreeNodeEventArgs(dataObject as DataTreeNode));
		}
	}
	#endregion //DataTreeBindingManager
}
