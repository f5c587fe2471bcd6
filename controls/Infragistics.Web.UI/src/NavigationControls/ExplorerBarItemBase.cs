using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Editors;
using Infragistics.Web.UI.Resources;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// Every public property is a pass-through to the wrapped DataTreeNode, so the item holds no
	/// display state of its own and two items wrapping one node always read and write the same
	/// values.
	/// </summary>
	[ParseChildren(true),
	 PersistChildren(false)]
	public class ExplorerBarItemBase : IStateManager
	{
		#region Member Vars

		protected DataTreeNode _node;
		private string _adr;
		private ExplorerBarItemBaseCollection _owner = null;
		private ExplorerBarItemCollection _items = null;
		private WebExplorerBar _control = null;
		#endregion //Member Vars

		#region Constructor

		public ExplorerBarItemBase()
			: this(new DataTreeNode())
		{

		}

		public ExplorerBarItemBase(string text)
			: this(new DataTreeNode())
		{
			this.Text = text;
		}

		public ExplorerBarItemBase(string text, string value)
			: this(text)
		{
			this.Value = value;
		}

		public ExplorerBarItemBase(string text, string value, string navigateUrl, string imageUrl)
			: this(text, value)
		{
			this.NavigateUrl = navigateUrl;
			this.ImageUrl = imageUrl;
		}

		internal ExplorerBarItemBase(DataTreeNode node)
		{
			_node = node;
		}

		#endregion //Constructor

		#region Properties


		#region Items

		/// <summary>
		/// Gets a collection of ExplorerBarItems
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]		
		[Browsable(false)]
		public ExplorerBarItemCollection Items
		{
			get
			{
				if (_items == null)
				{
					// Created on first read and handed the current control, so children added
					// later share it.
					_items = new ExplorerBarItemCollection(this);
					_items.Control = this.Control;
				}
				return _items;
			}
		} 
		#endregion	//Items

		#region NavigateUrl

		/// <summary>
		/// Gets or sets the target URL to navigate to when the item is clicked.
		/// This can be used in conjunction with Target in case a new browser window should be opened.
		/// </summary>
		[DefaultValue("")]
		[Editor("Infragistics.Web.UI.Design.ExplorerBarUrlEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[LocalizedDescription("LD_WEBI_P_NavigateUrl")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		public string NavigateUrl
		{
			get
			{
				return this.TreeNode.NavigateUrl;
			}
			set
			{
				this.TreeNode.NavigateUrl = value;
			}
		}
		#endregion //NavigateUrl

		#region ImageUrl

		/// <summary>
		/// Gets or sets the image URL that represents the item and appears on the left of each item text.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_WEBI_P_ImageUrl")]
		[Editor("Infragistics.Web.UI.Design.ExplorerBarImageUrlEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		public string ImageUrl
		{
			get
			{
				return this.TreeNode.ImageUrl;
			}
			set
			{
				this.TreeNode.ImageUrl = value;
			}
		}
		#endregion  //ImageUrl

		#region ToolTip

		/// <summary>
		/// Gets or sets the tool tip.
		/// </summary>
		[LocalizedDescription("LD_WEBI_P_ToolTip")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string ToolTip
		{
			get
			{
				return this.TreeNode.ToolTip;
			}
			set
			{
				this.TreeNode.ToolTip = value;
			}
		}
		#endregion //ToolTip

		#region ImageToolTip

		/// <summary>
		/// Gets or sets the image tool tip.
		/// </summary>
		[LocalizedDescription("LD_WEBI_P_ImageToolTip")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string ImageToolTip
		{
			get
			{
				return this.TreeNode.ImageToolTip;
			}
			set
			{
				this.TreeNode.ImageToolTip = value;
			}
		}
		#endregion //ImageToolTip

		#region ImageAltText

		/// <summary>
		/// Gets or sets the alt text used for displaying the item image.
		/// </summary>
		[LocalizedDescription("LD_WEB_P_ImageAltText")]
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string ImageAltText
		{
			get
			{
				return this.TreeNode.ImageAltText;
			}
			set
			{
				this.TreeNode.ImageAltText = value;
			}
		}
		#endregion //ImageAltText

		#region Target

		/// <summary>
		/// Gets or sets the target expression (_blank, _top) that dictates where the page represented by the NavigateUrl is displayed.
		/// </summary>
		[DefaultValue("")]
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WEBI_P_Target")]
		public string Target
		{
			get
			{
				return this.TreeNode.Target;
			}
			set
			{
				this.TreeNode.Target = value;
			}
		}
		#endregion //Target

		#region Text

		/// <summary>
		/// Gets or sets the display text for the item.
		/// </summary>
		[LocalizedDescription("LD_WEBI_P_Text")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string Text
		{
			get
			{
				return this.TreeNode.Text;
			}
			set
			{
				this.TreeNode.Text = value;
			}
		}
		#endregion //Text

		#region Value

		/// <summary>
		/// Gets or sets the value of the item.
		/// </summary>
		[LocalizedDescription("LD_WEBI_P_Value")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string Value
		{
			get
			{
				return this.TreeNode.Value;
			}
			set
			{
				this.TreeNode.Value = value;
			}
		}
		#endregion //Value

		#region Selected

		/// <summary>
		/// Gets or sets whether this item is currently selected or not.
		/// </summary>
		[LocalizedDescription("LD_WEBI_P_Selected")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool Selected
		{
			get
			{
				return this.TreeNode.Selected;
			}
			set
			{
				this.TreeNode.Selected = value;
			}
		}
		#endregion  //Selected

		#region Expanded
		/// <summary>
		/// Gets or sets whether this item is currently expanded.
		/// </summary>
		[LocalizedDescription("LD_WEBI_P_Expanded")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool Expanded
		{
			get
			{
				return this.TreeNode.Expanded;
			}
			set
			{
				this.TreeNode.Expanded = value;
			}
		}
		#endregion  //Expanded

		#region Enabled
		/// <summary>
		/// Gets or sets whether this item is available for user interaction.
		/// </summary>
		[LocalizedDescription("LD_WEBI_P_Enabled")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool Enabled
		{
			get
			{
				return this.TreeNode.Enabled;
			}
			set
			{
				this.TreeNode.Enabled = value;
			}
		}
		#endregion  //Enabled

		#region Visible
		/// <summary>
		/// Gets or sets whether this item is visible.
		/// </summary>
		[LocalizedDescription("LD_WEBI_P_Visible")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool Visible
		{
			get
			{
				return this.TreeNode.Visible;
			}
			set
			{
				this.TreeNode.Visible = value;
			}
		}
		#endregion  //Visible

		#region CssClass

		/// <summary>
		/// Gets or sets the css class name used for formatting items under normal state.
		/// </summary>
		[LocalizedDescription("LD_WEBI_P_CssClass")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string CssClass
		{
			get
			{
				return this.TreeNode.CssClass;
			}
			set
			{
				this.TreeNode.CssClass = value;
			}
		}
		#endregion //CssClass

		#region SelectedCssClass

		/// <summary>
		/// Gets or sets the css class name used for formatting selected items.
		/// </summary>
		[LocalizedDescription("LD_WEBI_P_SelectedCssClass")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string SelectedCssClass
		{
			get
			{
				return this.TreeNode.SelectedCssClass;
			}
			set
			{
				this.TreeNode.SelectedCssClass = value;
			}
		}
		#endregion //SelectedCssClass

		#region ActiveCssClass

		/// <summary>
		/// Gets or sets the css class name used for formatting active items.
		/// </summary>
		[LocalizedDescription("LD_WEBI_P_ActiveCssClass")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string ActiveCssClass
		{
			get
			{
				return this.TreeNode.ActiveCssClass;
			}
			set
			{
				this.TreeNode.ActiveCssClass = value;
			}
		}
		#endregion //ActiveCssClass

		#region HoverCssClass
		/// <summary>
		/// Gets or sets the css class name used for formatting items when 
		/// the cursor hovers over them.
		/// </summary>
		[LocalizedDescription("LD_WEBI_P_HoverCssClass")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string HoverCssClass
		{
			get
			{
				return this.TreeNode.HoverCssClass;
			}
			set
			{
				this.TreeNode.HoverCssClass = value;
			}
		}
		#endregion //HoverCssClass

		#region DisabledCssClass
		/// <summary>
		/// Gets or sets the css class name used for formatting disabled items.
		/// </summary>
		[LocalizedDescription("LD_WEBI_P_DisabledCssClass")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string DisabledCssClass
		{
			get
			{
				return this.TreeNode.DisabledCssClass;
			}
			set
			{
				this.TreeNode.DisabledCssClass = value;
			}
		}
		#endregion //DisabledCssClass

		#region Owner

		/// <summary>
		/// Returns the collection that this item belongs to.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExplorerBarItemBaseCollection Owner
		{
			get
			{
				return this._owner;
			}
			set
			{
				this._owner = value;
			}
		}
		#endregion //Owner

		#region HasChildren

		/// <summary>
		/// Returns true if this item has children.
		/// </summary>        
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasChildren
		{
			get
			{
				return this.TreeNode.HasChildren;
			}
		}
		#endregion	//HasChildren

		#region ParentItem

		/// <summary>
		/// Returns the parent of this item.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExplorerBarItemBase ParentItem
		{
			get
			{
				// Throws when the item is in no collection; for a top-level entry the owner's
				// Owner may be null rather than an item.
				return this.Owner.Owner;
			}
		}
		#endregion //ParentItem

		#region PreviousItem

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExplorerBarItemBase PreviousItem
		{
			get
			{
				// Both bounds are checked so the first item yields null rather than an index
				// error; an item with no owner throws.
				if ((this.Index - 1 >= 0) && (this.Index - 1 < this.Owner.Count))
				{
					return this.Owner[this.Index - 1];
				}
				return null;
			}
		}
		#endregion //PreviousItem

		#region NextItem

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExplorerBarItemBase NextItem
		{
			get
			{
				// The lower bound always holds for a valid index; only the upper bound against the
				// owner's count decides the result, giving null for the last item.
				if ((this.Index + 1 >= 0) && (this.Index + 1 < this.Owner.Count))
				{
					return this.Owner[this.Index + 1];
				}
				return null;
			}
		}
		#endregion //NextItem

		#region Index

		/// <summary>
		/// Returns the index of this item.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Index
		{
			get
			{
				return this.TreeNode.Index;
			}
		}
		#endregion  //Index

		#region Level

		/// <summary>
		/// Returns the level of this item.
		/// </summary>
		[Browsable(false)]
		public int Level
		{
			get
			{
				return this.TreeNode.Level;
			}
		}
		#endregion //Level

		#region TemplateId
		/// <summary>
		/// The id of the template that will be used to display this item.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[DefaultValue("")]
		[LocalizedDescription("LD_WEB_P_TemplateId")]
		public string TemplateId
		{
			get
			{
				return this.TreeNode.TemplateId;
			}
			set
			{
				this.TreeNode.TemplateId = value;
			}
		}

		#region ClearTemplate
		internal protected void ClearTemplate()
		{
			this.TreeNode.ClearTemplate();
		} 

		public void EnsureTemplate()
		{
			this.TreeNode.EnsureTemplate();
		}

		#endregion //ClearTemplate

		#region Template
		/// <summary>
		/// Returns the ITemplate that was assigned directly to this item.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
		public ITemplate Template
		{
			get { return this.TreeNode.Template; }
			set
			{
				// Marks the template as set by the user, unlike a template resolved through
				// TemplateId.
				this.TreeNode.Template = value;
				this.TreeNode.IsUserDefinedTemplate = true;
			}
		}
		#endregion //Template

		#region DataItem
		/// <summary>
		/// Returns the object that was bound to this WebExplorerBarItem.
		/// </summary>
		[Browsable(false)]
		public virtual object DataItem
		{
			get
			{
				return this.TreeNode.DataItem;
			}
			set
			{
				this.TreeNode.DataItem = value;
			}
		}
		#endregion //DataItem
		#endregion //TemplateId

		#endregion //Properties

		#region Methods

		#region Remove

		/// <summary>
		/// Removes this item from it's parent collection.
		/// </summary>
		public void Remove()
		{
			// An item in no collection is left as is, so calling this twice is harmless.
			if (this.Owner != null)
			{
				this.Owner.Remove(this);
			}
		}
		#endregion //Remove

		#region Toggle
		/// <summary>
		/// Toggles the expanded property.
		/// </summary>
		public void Toggle()
		{
			this.Expanded = !this.Expanded;
		}
		#endregion //Toggle

		#region GetFullPath

		public string GetFullPath(string delimiter)
		{
			return this.TreeNode.GetFullPath(delimiter);
		} 
		#endregion //GetFullPath
		#endregion //Methods

		#region BackWardsCompat

		#region FindControl
		/// <summary>
		/// Returns the control with the specified id found by the underlying tree node.
		/// </summary>
		public Control FindControl(string id)
		{
			return this.TreeNode.FindControl( id );
		} 
		#endregion //FindControl

		#region operator DataTreeNode

		/// <summary>
		/// Returns a DataTreeNode from the specified item.
		/// </summary>
		/// <param name="item">ExplorerBarItemBase object.</param>
		/// <returns>DataTreeNode</returns>
		public static implicit operator DataTreeNode(ExplorerBarItemBase item)
		{
			// Throws if item is null, because TreeNode is read directly.
			return item.TreeNode;
		}
		#endregion //operator DataTreeNode

		#endregion //BackWardsCompat


		#region Internal Properties

		#region Control

		internal WebExplorerBar Control
		{
			get
			{
				return this._control;
			}
			set
			{
				// The control reference is pushed down only when children exist; a collection
				// created later copies it from Control in the Items getter.
				this._control = value;
				if ( this.Items.Count > 0 )
					this.Items.Control = value;
			}
		} 
		#endregion //Control

		#region TreeNode
		internal DataTreeNode TreeNode
		{
			get
			{
				if ( _node == null )
					_node = FindNodeByAddress( _adr );
				return _node;
			}
		}
		#endregion //TreeNode 

		#region FullAddress
		/// <summary>
		/// Returns the fulladdress of the contained data tree node.
		/// </summary>
		internal protected virtual string FullAddress
		{
			get
			{
				return this.TreeNode.FullAddress;
			}
		}
		#endregion //FullAddress
		#endregion //Internal Properties

		#region Private Methods

		#region FindNodeByAddress

		/// <summary>
		/// Returns the DataTreeNode with the specified address.
		/// </summary>
		private DataTreeNode FindNodeByAddress( string adr )
		{
			if ( !string.IsNullOrEmpty(adr) )
			{
				// A linear scan over all nodes of the control's tree, so Control must be set
				// before TreeNode is first touched on a reloaded item, and each lookup costs time
				// proportional to the whole tree.
				foreach( DataTreeNode node in this.Control.InternalTree.AllNodes )
				{
					if ( node.FullAddress.Equals( adr ) )
						return node;
				}
			}
			return null;
		} 
		#endregion //FindNodeByAddress
		#endregion //Private Methods

		#region IStateManager Members

		private StateBag _viewState = null;
		private bool _isTrackingViewState = false;
		protected StateBag ViewState
		{
			get
			{
				if ( _viewState == null )
				{
					// The bag is created lazily and begins tracking at once if tracking was
					// started before it existed, so values set afterwards are saved.
					_viewState = new StateBag( false );
					if ( _isTrackingViewState )
						((IStateManager)_viewState).TrackViewState(); 
				}
				return _viewState;
			}
		}

		#region SetDirty

		/// <summary>
		/// Marks every key already in the bag as dirty so the whole bag is written on the next
		/// save; with no bag this does nothing.
		/// </summary>
		internal void SetDirty()
		{
			if ( _viewState != null )
			{
				ICollection viewKeys = _viewState.Keys;
				foreach ( string viewKey in viewKeys )
				{
					_viewState.SetItemDirty( viewKey, true );
				}
			}
		} 
		#endregion //SetDirty

		#region IStateManager.IsTrackingViewState
		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return this._isTrackingViewState;
			}
		}
		#endregion //IStateManager.IsTrackingViewState

		#region IStateManager.LoadViewState
		void IStateManager.LoadViewState( object state )
		{
			if ( state != null )
			{
				((IStateManager)this.ViewState).LoadViewState( state );

				// An empty or missing address leaves any existing _adr untouched, so a blank entry
				// in state never wipes a known address.
				string adr = (string)this.ViewState["adr"];
				if ( !string.IsNullOrEmpty( adr ) )
					this._adr = adr;

				// Child state loads through Items, which creates the collection on demand, so
				// children are restored even if Items was never read on this request.
				object items = this.ViewState["items"];
				if ( items != null )
					((IStateManager)this.Items).LoadViewState( items );
			}
		} 
		#endregion //IStateManager.LoadViewState

		#region IStateManager.SaveViewState
		object IStateManager.SaveViewState()
		{
			// The node's current full address is written only when it differs from the stored one,
			// so an unmoved item marks no new state. An item that has moved, for example from
			// index 2 to 1, stores the new address so the next load finds the right node.
			string currAddress = (string)this.ViewState["adr"];
			string currFullAddr = this.TreeNode.FullAddress;
			if (!currFullAddr.Equals(currAddress))
				this.ViewState["adr"] = currFullAddr;

			// Only a non-empty child collection contributes state; merely reading Items here
			// creates an empty collection as a side effect.
			if ( this.Items.Count > 0 )
			{
				object items = ((IStateManager)this.Items).SaveViewState();
				if ( items != null )
					this.ViewState["items"] = items;
			}

			// The bag exists by this point whenever the address was read above, so null is
			// returned only in paths where no state was ever touched.
			if ( _viewState != null )
				return ((IStateManager)_viewState).SaveViewState();
			return null;
		} 
		#endregion //IStateManager.SaveViewState

		#region IStateManager.TrackViewState
		void IStateManager.TrackViewState()
		{
			this._isTrackingViewState = true;

			// Tracking is started on the child collection once, guarded by its own flag, so a
			// second call does not restart it.
			if (!((IStateManager)Items).IsTrackingViewState)
				((IStateManager)Items).TrackViewState();

			// The bag may not exist yet; the ViewState getter starts tracking on a bag created
			// later, when _isTrackingViewState is already set.
			if ( _viewState != null )
				((IStateManager)_viewState).TrackViewState();
		} 
		#endregion //IStateManager.TrackViewState
		#endregion

	}
}
