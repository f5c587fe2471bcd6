/*
 * Provides the server side of a collapsible group-and-item navigation control: two small HTML
 * controls with trimmed attribute output, a run-time bot that sends client settings and scripts, a
 * renderer that draws the markup, event argument types, and a data binding that wraps a tree-node
 * binding. The bot and the renderer each keep their own reference to the WebExplorerBar, cast from
 * the control they serve. On render, Initialize fills the renderer's fields first, design mode
 * then builds the item templates, and finally an outer div is written around the control's
 * InternalTree. The bot sends that tree's ClientID to the client as "dtID" so the client script
 * can find the rendered tree. The binding class stores nothing itself and forwards every field
 * name to one DataTreeNodeBinding.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.ComponentModel;

using System.Drawing;

using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using DataBinding = Infragistics.Web.UI.Framework.Data.DataBinding;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing.Design;

using Infragistics.Shared;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.Framework.Classes;
using Infragistics.Web.UI.Framework.Collections;
using Infragistics.Web.UI.Framework.AppStyling;
using Infragistics.Web.UI.Framework.Persistence;
using Infragistics.Web.Shared.Framework.Util;
using Infragistics.Web.UI.Framework.Util;
#endregion

namespace Infragistics.Web.UI.NavigationControls
{
	#region IG Div class
    /// <summary>
    /// A plain div element whose own attribute output is cut down to class and style.
    /// </summary>
    internal class IGDiv : HtmlGenericControl
    {
        #region constructor
        public IGDiv() : base("div")
        { }
        #endregion

        #region properties
        /// <summary>
        /// These overrides only add PersistenceIgnore, which keeps the inner content out of the
        /// framework's persistence; get and set pass straight through to the base control.
        /// </summary>
        [PersistenceIgnore]
        public override string InnerHtml
        {
            get { return base.InnerHtml; }
            set { base.InnerHtml = value; }
        }
        [PersistenceIgnore]
        public override string InnerText
        {
            get { return base.InnerText; }
            set { base.InnerText = value; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Writes only class and style, and each only when it is non-empty. Other entries in
        /// Attributes, id among them, are never written, because the base attribute rendering is
        /// not called.
        /// </summary>
        protected override void RenderAttributes(System.Web.UI.HtmlTextWriter writer)
        {
            if (String.IsNullOrEmpty(Attributes["class"]) == false) { writer.WriteAttribute("class", Attributes["class"]); }
            if (String.IsNullOrEmpty(Attributes["style"]) == false) { writer.WriteAttribute("style", Attributes["style"]); }
        }
        #endregion
    }
	#endregion

	#region IG Image class
    /// <summary>
    /// An Image that writes its own img tag. It has two modes: default-constructed "normal" images,
    /// and expand or collapse images built with the bool constructor, which get generated ids.
    /// </summary>
    internal class IGImage : System.Web.UI.WebControls.Image
    {
        #region member
        /// <summary>
        /// isExpandImage chooses between the "exp" and "clp" id prefixes. isNormalImage stays true
        /// only for the parameterless constructor.
        /// </summary>
        private bool isExpandImage = true;
        private bool isNormalImage = true;

        private const string ExpandImagePrefix = "exp";
        private const string CollapseImagePrefix = "clp";
        #endregion

        #region constructors
        /// <summary>
        /// Marks this image as an expand or collapse image, which turns on the generated ClientID
        /// below.
        /// </summary>
        public IGImage(bool isExpandImage)
        {
            this.isExpandImage = isExpandImage;
            isNormalImage = false;
        }

        public IGImage()
        { }
        #endregion

        #region properties
        /// <summary>
        /// For expand and collapse images, the id is the prefix followed by the hex form of
        /// GetHashCode of a new Guid string, for example "exp" plus up to eight hex digits. It is
        /// computed again on every read, so two reads give different values. Normal images return
        /// an empty string, and Render then writes no id attribute.
        /// </summary>
        public override string ClientID
        {
            get
            {
                if (isNormalImage == false)
                {
                    string hash = Guid.NewGuid().ToString().GetHashCode().ToString("x");
                    if (isExpandImage == false) { return CollapseImagePrefix + hash; }

                    return ExpandImagePrefix + hash;
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// The getter returns ClientID instead of the stored value, so an ID assigned through the
        /// setter is kept by the base control but never read back here.
        /// </summary>
        public override string ID
        {
            get { return ClientID; }
            set { base.ID = value; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Writes the img tag by hand instead of using the base Image rendering. src is always
        /// written, even when ImageUrl is empty. alt, class and title are written only when they
        /// are non-empty.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            #region add attributes
            if (String.IsNullOrEmpty(this.ID) == false) { writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ID); }
            writer.AddAttribute(HtmlTextWriterAttribute.Src, this.ImageUrl);
            if (String.IsNullOrEmpty(this.AlternateText) == false) { writer.AddAttribute(HtmlTextWriterAttribute.Alt, this.AlternateText); }
            if (String.IsNullOrEmpty(this.CssClass) == false) { writer.AddAttribute(HtmlTextWriterAttribute.Class, this.CssClass); }
            #endregion

            #region add tooltip
            if (String.IsNullOrEmpty(this.ToolTip) == false) { writer.AddAttribute(HtmlTextWriterAttribute.Title, this.ToolTip); }
            #endregion

            #region explicity passed down style, if any
            // Style entries are joined into one attribute. For example, width=10px and border=0
            // become "width:10px;border:0;". Nothing is written when Style is empty.
            StringBuilder sb = new StringBuilder();
            foreach (string key in this.Style.Keys)
            {
                sb.Append(key + ":" + this.Style[key] + ";");
            }
            if (sb.Length > 0) { writer.AddAttribute(HtmlTextWriterAttribute.Style, sb.ToString()); }
            #endregion

            #region render img begin tag
            // img has no content, so the end tag follows straight after the begin tag, and the
            // writer closes the element.
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            #endregion

            #region render end tag
            writer.RenderEndTag();
            #endregion
        }
        #endregion
    }
	#endregion

    #region Class:ExplorerBarBot
    /// <summary>
    /// Provides components that allow the web control to display a set of collapsable groups, each with an associated set of links inside. 
    /// </summary>
	/// <include file="IG_WebExplorerBar.xml" path='//class[@name="ExplorerBarBot"]/doc/*' />	
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2113:SecureLateBinding", Justification = "Access is to a trusted object")]
    public class ExplorerBarBot : Infragistics.Web.UI.Framework.RunBot
    {
        #region Member Variables
		/// <summary>
		/// Member variable representing the explorer bar control
		/// </summary>
		WebExplorerBar _weBar;
	
        #endregion

        #region Constructor && Properties
      
		/// <summary>
		/// Class ExplorerBarBot constructor
		/// </summary>
		public ExplorerBarBot(IControlMain iControlMain)
			: base(iControlMain)
		{
			// The as-cast leaves _weBar null when the control is not a WebExplorerBar. The members
			// below use it without a null check.
			_weBar = iControlMain as WebExplorerBar;
		}
		
		private WebExplorerBar WeBar
		{
			get { return _weBar; }
		}
        #endregion

        #region Overridden Methods

		#region PopulateScriptDescriptor
        /// <summary>
        /// Populates the client front with all client side properties, events and methods for the control
        /// </summary>
        /// <param name="descriptor"></param>
		protected internal override void PopulateScriptDescriptor( System.Web.UI.ScriptBehaviorDescriptor descriptor )
		{
			// The base descriptor is filled first, and Name and Type are then overwritten. Name
			// takes the server-side ID, not the ClientID.
			base.PopulateScriptDescriptor( descriptor );
			descriptor.Name = Control.ID;
			descriptor.Type = "Infragistics.Web.UI.WebExplorerBar";
		}
 		#endregion

        #region RegisterScripts
        /// <summary>
        /// Registers the client scripts that the control needs at run time.
        /// </summary>
        /// <param name="scriptReferences"></param>
		protected override void RegisterScripts( List<ScriptReference> scriptReferences )
		{
			// Three candidate names for the client script are passed together, and
			// ResolveScriptReference picks which one is referenced.
			scriptReferences.Add( this.ResolveScriptReference( "Infragistics.Web.UI.NavigationControls.WebExplorerBar.js", "Infragistics.Web.UI.NavigationControls.WebExplorerBar.js_obf", "igExplorerBar.js" ) );
		}
        #endregion

        #region SaveClientObjects
        /// <summary>
        /// Saves client side javascript objects needed for the client side (child level)
        /// </summary>
        /// <param name="propertyObjectList"></param>
        protected override void SaveClientObjects( System.Collections.ArrayList propertyObjectList )
        {
			// Only the Groups collection is sent as a child-level client object. Items reach the
			// client through the groups.
			propertyObjectList.Add( this._weBar.Groups );
        }
        #endregion

        #region SaveClientProperties
        /// <summary>
        /// Saves client side javascript properties needed for the client side (control level)
        /// </summary>
        protected override void SaveClientProperties()
		{
            // Gives the client the ClientID of the internal tree, which the renderer writes inside
            // the outer div, so the client script can locate it.
            WriteClientOnlyProperty("dtID", this.WeBar.InternalTree.ClientID);

            // Writes the SingleExpanded hints before the image properties and before the base
            // call.
            this.SetInitializeGroupFlagWhenSingleExpandedMode();

            // The expand and collapse image URLs, normal and hover, are always sent, whatever
            // their value.
            WriteClientOnlyProperty("expandImg", this.WeBar.GetResolvedNormalImageUrl(this.WeBar.ExpandButton));
            WriteClientOnlyProperty("expandHoverImg", this.WeBar.GetResolvedHoverImageUrl(this.WeBar.ExpandButton));
            WriteClientOnlyProperty("collapseImg", this.WeBar.GetResolvedNormalImageUrl(this.WeBar.CollapseButton));
            WriteClientOnlyProperty("collapseHoverImg", this.WeBar.GetResolvedHoverImageUrl(this.WeBar.CollapseButton));
            // Tooltips and alt texts are sent only when they are non-empty, so on the client an
            // unset value shows up as a missing key rather than an empty string.
            if (String.IsNullOrEmpty(this.WeBar.ExpandButton.ToolTip) == false) { WriteClientOnlyProperty("expToolTip", this.WeBar.ExpandButton.ToolTip); }
            if (String.IsNullOrEmpty(this.WeBar.CollapseButton.ToolTip) == false) { WriteClientOnlyProperty("clpToolTip", this.WeBar.CollapseButton.ToolTip); }
            if (String.IsNullOrEmpty(this.WeBar.CollapseButton.AltText) == false) { WriteClientOnlyProperty("clpImgAlt", this.WeBar.CollapseButton.AltText); }
            if (String.IsNullOrEmpty(this.WeBar.ExpandButton.AltText) == false) { WriteClientOnlyProperty("expImgAlt", this.WeBar.ExpandButton.AltText); }
			// The base properties are written last, after every client-only property above.
			base.SaveClientProperties();
		}

        /// <summary>
        /// Acts only in SingleExpanded mode, and covers three cases. First request with no expanded
        /// group: "exp1stGrpInSE" is written. An expanded group exists: the address of the first
        /// expanded group is written. Postback with no expanded group: nothing is written.
        /// </summary>
        private void SetInitializeGroupFlagWhenSingleExpandedMode()
        {
            if (this.WeBar.GroupExpandBehavior == GroupExpandBehavior.SingleExpanded)
            {
                // Any of a page postback, a cross-page postback, a page callback or this bot's own
                // callback counts as a postback here.
                bool isPostback = this.Control.Page.IsPostBack || this.Control.Page.IsCrossPagePostBack || this.Control.Page.IsCallback || this.IsCallback;

                // if there are no expanded groups added in SingleExpanded mode, then we must inform the client about this
                // because of a restriction in .NET, viewstate will not be populated and we cannot check for Group.Expanded == true
                // at the client during any partial render in a postback.
                if (this.WeBar.Groups.IsExpandedGroupAdded == false && isPostback == false) 
                {
                    // This branch requires isPostback to be false, so the value written is always
                    // "True".
                    WriteClientOnlyProperty("exp1stGrpInSE", (isPostback == false).ToString());
                }
                else if (this.WeBar.Groups.IsExpandedGroupAdded)
                {
                    //must inform client about the address of the expanded group (which otherwise App sees as null after the post back
                    foreach (ExplorerBarGroup group in this._weBar.Groups)
                    {
                        // Only the top-level Groups are searched, in collection order. The loop
                        // stops at the first expanded group, so later expanded groups are not
                        // reported.
                        if (group.Expanded)
                        {
                            WriteClientOnlyProperty("expGrpAddrInSE", group.FullAddress);
                            break;
                        }
                    }
                }
            }
        }

        #endregion
		#endregion

        #region RunPhase Methods

		#region LoadViewState Methods

        /// <summary>
        /// These two properties expose the protected EventList and TransactionLists of the base bot
        /// to other internal code in the assembly.
        /// </summary>
        internal List<Pair> EventListInternal
        {
            get { return EventList; }
        }

        internal object[] TransactionListsInternal
        {
            get { return TransactionLists; }
        }

        /// <summary>
        /// Returns whether LoadPostData is deferred until after the children are created.
        /// </summary>
        protected override bool DeferLoadPostDataProcessing
        {
            // Both conditions must hold for a deferral. With LoadViewState not called but three
            // groups present, this returns false and post data is handled at once.
            get
            {
                // If LoadViewState was not called before LoadPostData(which should only happen if the
                // control's life cycle was aborted), then the Groups collection (and its overhead) for
                // the explorer bar has not yet been created. However, do not defer the post data
                // processing if there are no groups in the control as this was already done in a
                // previous life cycle.
                //
                if (!this.LoadViewStateCalled && this._weBar.Groups.Count == 0)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Only forwards to the base implementation. The override exists to give it internal
        /// protected access.
        /// </summary>
        internal protected override void HandleRaisePostDataChangedEvent()
        {
            base.HandleRaisePostDataChangedEvent();
        }
		#endregion

		#endregion

		#region Overridden Methods

		#region PropCount
        /// <summary>
        /// Specifies the number of client properties for the UIElement. 
        /// </summary>
        protected override int PropCount
        {
            get
            {
                // A constant. It does not change with the optional tooltip and alt-text properties
                // that SaveClientProperties may add.
                return 7;
            }
        }
		#endregion

		#region EnsureFlags
		/// <summary>
		/// Ensures runtime flags for the explorer bar
		/// </summary>
		protected override void EnsureFlags() 
		{
			//Management of flags specific for the ExplorerBar 
			base.EnsureFlags();

			// After the base flags are set, Draggable and Droppable are ensured as False for this
			// control.
			EnsureFlag( ClientUIFlags.Draggable, DefaultableBoolean.False );
			EnsureFlag( ClientUIFlags.Droppable, DefaultableBoolean.False );
        }
		#endregion
 
		#region AppStyleInfo

        /// <summary>
        /// Defines the appearance info for this explorerBar
        /// </summary>
        protected override AppStyleInfo AppStyleInfo()
        {
            // We define the roleset 
            RoleInfo[] roles = 
            {
                // Control
                new RoleInfo("Control", 0, null, 0),
                new RoleInfo("Group", -1, null, 0),
				new RoleInfo("GroupSelected", -1, null, 0), //DummyRole selected as a StateRole
				new RoleInfo("GroupActive", -1, null, 0), //DummyRole active as a StateRole
				new RoleInfo("GroupHover", -1, null, 0), //DummyRole hover as a StateRole
				new RoleInfo("Item", -1, null, 0),
				new RoleInfo("ItemImage", -1, null, 0),
				new RoleInfo("ItemSelected", -1, null, 0), //DummyRole selected as a StateRole
				new RoleInfo("ItemActive", -1, null, 0), //DummyRole active as a StateRole
				new RoleInfo("ItemHover", -1, null, 0), //DummyRole hover as a StateRole
				new RoleInfo("ItemDisabled", -1, null, 0), //DummyRole disabled as a StateRole
				new RoleInfo("GroupContents", -1, null, 0),
				new RoleInfo("GroupLabel", -1, null, 0),
				new RoleInfo("GroupDisabled", -1, null, 0),
				new RoleInfo("GroupExpanderImage", -1, null, 0),
				new RoleInfo("ItemLabel", -1, null, 0),
				new RoleInfo("Holder", -1, null, 0),
				new RoleInfo("GroupLink", -1, null, 0),
				new RoleInfo("ItemLink", -1, null, 0),
				new RoleInfo("ItemParent", -1, null, 0)
            };

            // Combines the control name, the stylesheet file, the "igeb_" class prefix and the
            // role list. Only the Control role passes 0 as its second argument; every other role
            // passes -1.
            return new AppStyleInfo("WebExplorerBar", "ig_explorerbar.css", "igeb_", roles);
        }

        #endregion

        #endregion
    }
    #endregion

    #region Class:ExplorerBarRenderer
    /// <summary>
    /// Produces the control's markup. In design mode it first prepares styles, groups and node
    /// templates, then writes an outer div that wraps the rendered InternalTree.
    /// </summary>
    internal class ExplorerBarRenderer : RendererBase
    {
        #region Member Variables

        /// <summary>
        /// The associated explore bar for the renderer object
        /// </summary>
        WebExplorerBar _weBar;

        /// <summary>
        /// The resolved base image directory
        /// </summary>
        string _baseImageDir;

        #endregion // Member Variables

        #region Render Methods

        /// <summary>
        /// Main control rendering method
        /// </summary>
        /// <param name="writer"></param>
        protected internal override void RenderContents(HtmlTextWriter writer)
        {
            #region base.RenderContents
            // The base content is rendered first. Initialize must run before any use of _weBar,
            // because that field is only set there.
            base.RenderContents(writer);
            #endregion

            #region initialize
            this.Initialize(writer);
            #endregion

            #region prepare controls if in design mode
            // These preparation steps run only in the designer. At run time they are done
            // elsewhere, for example by DataBind.
            if (this.DesignMode)
            {
                // Item styles are set up before the groups and templates are built.
                this._weBar.SetupItemStyles();

                // Initialize the Groups directly if we are not using any data source
                // (in all other cases initialization is done by DataBind())
                if (this._weBar.Groups.Count > 0 &&
                    this._weBar.DataSource == null && this._weBar.DataSourceID == String.Empty)
                {
                    this._weBar.InitializeGroups(this._weBar.Groups);
                }

                // Each node in the tree gets its template in one of three ways. With no TemplateId
                // and no control ItemTemplate, its own Template is used. With a TemplateId, the
                // matching ItemTemplate is looked up. Otherwise, the control-wide ItemTemplate is
                // used.
                ArrayList nodeList = this._weBar.InternalTree.AllNodes;
                ItemTemplate itemTemplate;
                foreach (DataTreeNode node in nodeList)
                {

                    if (node.TemplateId == string.Empty && _weBar.ItemTemplate == null)
                    {
                        //when the DesignMode the node.TemplateContainer is null, but has to be created manually 
                        node.Template.InstantiateIn(node.TemplateContainer);
                    }
                    else if (node.TemplateId != string.Empty)
                    {
                        //instantiate the templates in the ItemTemplateContainer
                        itemTemplate = _weBar.FindTemplateById(node.TemplateId);
                        // If no template matches the id, or the match has no Template, nothing is
                        // instantiated and the node's container stays empty. The container is also
                        // added to the matching ItemTemplate's Controls.
                        if (itemTemplate != null && itemTemplate.Template != null)
                        {
                            itemTemplate.Template.InstantiateIn(node.TemplateContainer);
                            itemTemplate.Controls.Add(node.TemplateContainer);
                        }
                    }
                    else
                    {
                        _weBar.ItemTemplate.InstantiateIn(node.TemplateContainer);
                    }

                    // Each existing container is data-bound after instantiation, so binding
                    // expressions inside the template are evaluated for the design view.
                    if (node != null && node.TemplateContainer != null) { node.TemplateContainer.DataBind(); }
                }

                // In the designer, a SingleExpanded bar with no expanded group gets its first
                // enabled group expanded, so the design view shows one open group.
                if (this._weBar.GroupExpandBehavior == GroupExpandBehavior.SingleExpanded && this._weBar.Groups.IsExpandedGroupAdded == false)
                {
                    this._weBar.Groups.ExpandFirstEnabledGroup();
                }
            }
            #endregion

            #region outer div begin tag
            // The outer div carries the control's ClientID. Display block and hidden horizontal
            // overflow are always applied.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, this._weBar.ClientID);

			writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
			writer.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "hidden");            

            // Width and height are written inline only in design mode. At run time this div gets
            // no size from here.
            if (this.DesignMode)
            {
                if (this._weBar.Width.IsEmpty == false) { writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this._weBar.Width.ToString()); }
                if (this._weBar.Height.IsEmpty == false) { writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this._weBar.Height.ToString()); }
            }

            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            #endregion

            #region tree
            // The tree is rendered inside the outer div. Its ClientID is the "dtID" value the bot
            // sends to the client.
            this._weBar.InternalTree.RenderControl(writer);
            #endregion

            #region div end tag
            writer.RenderEndTag();
            #endregion
        }

        #region Initialize
        /// <summary>
        /// Initializes the rendering process by setting the underlying explore bar and the base image directory
        /// </summary>
        /// <param name="writer"></param>
        protected internal virtual void Initialize(HtmlTextWriter writer)
        {
            // Fills the fields that RenderContents relies on. The cast gives null when the control
            // is not a WebExplorerBar.
            this._weBar = this.Control as WebExplorerBar;

            this._baseImageDir = this.StyleBot.ImageDirectoryResolved();

			// With an empty NewLine, every line break the writer would emit becomes nothing, so
			// the markup contains no newline characters.
			writer.NewLine = string.Empty;
        }
        #endregion // Initialize

        #endregion // Render Methods
    }

    #endregion

    #region Class:ExplorerBarItemBaseEventArgs
    /// <summary>
    /// The base for the event arguments. It holds the item and a type tag, and the Is... checks
    /// read the tag, not the runtime type of the item.
    /// </summary>
    public class ExplorerBarItemBaseEventArgs : EventArgs
    {
        #region Member Vars

        private ExplorerBarItemBase _itemBase = null;
        /// <summary>
        /// The default is Unknown, but every constructor overwrites it with the tag it is given.
        /// </summary>
        protected ExplorerBarItemType _itemType = ExplorerBarItemType.Unknown; 

        #endregion

        #region Constructor
        public ExplorerBarItemBaseEventArgs(ExplorerBarItemBase item, ExplorerBarItemType itemType)
        {
            this._itemType = itemType;
            this._itemBase = item;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Protected, so each derived class exposes the stored item under its own name and type.
        /// </summary>
        protected ExplorerBarItemBase ExplorerBarItemBase
        {
            get { return this._itemBase; }
        }

        public ExplorerBarItemType ItemType
        {
            get { return this._itemType; }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Compares only the tag. A click argument built with a tag that does not match its item
        /// answers by the tag.
        /// </summary>
        public bool IsExplorerBarGroup() { return this._itemType == ExplorerBarItemType.ExplorerBarGroup; }

        public bool IsExplorerBarItem() { return this._itemType == ExplorerBarItemType.ExplorerBarItem; }
       
        #endregion Methods

       
    }
    #endregion ExplorerBarItemBaseEventArgs

    #region Class:ExplorerBarGroupEventArgs

    /// <summary>
    /// The constructor fixes the tag to ExplorerBarGroup. The property below casts the stored item
    /// back, which gives null only when a null group was passed.
    /// </summary>
    public class ExplorerBarGroupEventArgs : ExplorerBarItemBaseEventArgs
    {


        #region Constructor

        public ExplorerBarGroupEventArgs(ExplorerBarGroup group)
            : base(group, ExplorerBarItemType.ExplorerBarGroup)
        { }
        #endregion

        #region Properties

        public ExplorerBarGroup ExplorerBarGroup
        {
            get { return this.ExplorerBarItemBase as ExplorerBarGroup; }
        }
        #endregion 

    }
    #endregion ExplorerBarGroupEventArgs

    #region Class:ExplorerBarItemEventArgs

    /// <summary>
    /// Same pattern as the group arguments, with the tag fixed to ExplorerBarItem.
    /// </summary>
    public class ExplorerBarItemEventArgs : ExplorerBarItemBaseEventArgs
    {
        #region Constructor

        public ExplorerBarItemEventArgs(ExplorerBarItem item)
            : base(item, ExplorerBarItemType.ExplorerBarItem)
        { }

        #endregion
        #region Properties

        public ExplorerBarItem ExplorerBarItem
        {
            get { return this.ExplorerBarItemBase as ExplorerBarItem; }
        }
        #endregion 
    }

    #endregion ExplorerBarItemEventArgs

    #region Class:ExplorerBarItemClickEventArgs

    /// <summary>
    /// Unlike the group and item arguments, both the item and its tag come from the caller, so the
    /// pair must match for the Is... checks to mean anything.
    /// </summary>
    public class ExplorerBarItemClickEventArgs : ExplorerBarItemBaseEventArgs
    {
        #region Constructor
        public ExplorerBarItemClickEventArgs(ExplorerBarItemBase item,ExplorerBarItemType itemType)
            : base(item,itemType)
        { }
        #endregion

        #region Properties
        public ExplorerBarItemBase Item
        {
            get { return this.ExplorerBarItemBase; }
        }
        #endregion 


    }
    #endregion ExplorerBarItemClickEventArgs

    #region Class:ExplorerBarItemSelectedEventArgs

    /// <summary>
    /// The old selection is stored in the base item slot and the new one in its own field. The type
    /// tag describes the old value passed to the base.
    /// </summary>
    public class ExplorerBarItemSelectedEventArgs : ExplorerBarItemBaseEventArgs
    {
        #region Member Variables
        private ExplorerBarItemBase _newValue;
        #endregion Member Variables

        #region Constructor
        public ExplorerBarItemSelectedEventArgs(ExplorerBarItemBase oldValue,ExplorerBarItemBase newValue, ExplorerBarItemType itemType)
            : base(oldValue, itemType)
        {
            this._newValue = newValue;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reads the base slot, which holds the oldValue constructor argument.
        /// </summary>
        public ExplorerBarItemBase OldSelectedItem
        {
            get { return this.ExplorerBarItemBase; }
        }
        public ExplorerBarItemBase NewSelectedItem
        {
            get { return this._newValue; }
        }
        #endregion 


    }
    #endregion ExplorerBarItemSelectedEventArgs

    #region Class::ExplorerBarItemBinding

    /// <summary>
    /// Instances of this type are used to configure how WebExplorerBar relates to a particular data field.
    /// </summary>
    /// <include file='IG_WebExplorerBar.xml' path='//class[@name="ExplorerBarItemBinding"]/doc/*'/>
    public class ExplorerBarItemBinding : DataBinding
    {
        #region Members
        /// <summary>
        /// The only storage in this class. Every public property reads and writes this inner
        /// tree-node binding.
        /// </summary>
        private DataTreeNodeBinding _binding;

        /// <summary>
        /// Class ExplorerBarItemBinding constructor
        /// </summary>
        public ExplorerBarItemBinding()
        {
            // The constructor creates the inner binding, and the lazy getter below creates it
            // again if it is ever null.
            _binding = new DataTreeNodeBinding();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Creating the binding on demand keeps each property from throwing when _binding is null,
        /// for example after converting from a null tree-node binding.
        /// </summary>
        private DataTreeNodeBinding DataTreeNodeBinding
        {
            get
            {
                if (_binding == null)
                {
                    _binding = new DataTreeNodeBinding();
                }
                return _binding;
            }
        }

        /// <include file='IG_WebExplorerBar.xml' path='//class[@name="ExplorerBarItemBinding"]//property[@name="NavigateUrlField"]/doc/*'/>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_NavigateUrlFields")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DefaultValue("")]
        public string NavigateUrlField
        {
            // The singular NavigateUrlField maps onto the inner binding's NavigateUrlFields
            // property.
            get { return DataTreeNodeBinding.NavigateUrlFields; }
            set { DataTreeNodeBinding.NavigateUrlFields = value; }
        }

        /// <include file='IG_WebExplorerBar.xml' path='//class[@name="ExplorerBarItemBinding"]//property[@name="TargetField"]/doc/*'/>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_TargetField")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DefaultValue("")]
        public string TargetField
        {
            get { return DataTreeNodeBinding.TargetField; }
            set { DataTreeNodeBinding.TargetField = value; }
        }

        /// <include file='IG_WebExplorerBar.xml' path='//class[@name="ExplorerBarItemBinding"]//property[@name="TextField"]/doc/*'/>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_TextField")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DefaultValue("")]
        public string TextField
        {
            get { return DataTreeNodeBinding.TextField; }
            set { DataTreeNodeBinding.TextField = value; }
        }

        /// <include file='IG_WebExplorerBar.xml' path='//class[@name="ExplorerBarItemBinding"]//property[@name="TextFormatString"]/doc/*'/>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_TextFormatString")]
        [DefaultValue("")]
        public string TextFormatString
        {
            get { return DataTreeNodeBinding.TextFormatString; }
            set { DataTreeNodeBinding.TextFormatString = value; }
        }

        /// <include file='IG_WebExplorerBar.xml' path='//class[@name="ExplorerBarItemBinding"]//property[@name="ToolTipField"]/doc/*'/>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_ToolTipField")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DefaultValue("")]
        public string ToolTipField
        {
            get { return DataTreeNodeBinding.ToolTipField; }
            set { DataTreeNodeBinding.ToolTipField = value; }
        }

        /// <include file='IG_WebExplorerBar.xml' path='//class[@name="ExplorerBarItemBinding"]//property[@name="KeyField"]/doc/*'/>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("WebBinding_KeyField")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DefaultValue("")]
        public override string KeyField
        {
            // Overrides the base DataBinding member, so the key field lives in the inner binding
            // rather than in the base class.
            get { return DataTreeNodeBinding.KeyField; }
            set { DataTreeNodeBinding.KeyField = value; }
        }

        /// <include file='IG_WebExplorerBar.xml' path='//class[@name="ExplorerBarItemBinding"]//property[@name="ImageUrlField"]/doc/*'/>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_WEB_NIB_ImageUrlField")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DefaultValue("")]
        public string ImageUrlField
        {
            get { return DataTreeNodeBinding.ImageUrlField; }
            set { DataTreeNodeBinding.ImageUrlField = value; }
        }

        /// <include file='IG_WebExplorerBar.xml' path='//class[@name="ExplorerBarItemBinding"]//property[@name="DataMember"]/doc/*'/>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("WebBinding_DataMember")]
        [DefaultValue("")]
        public override string DataMember
        {
            // DataMember is redirected to the inner binding in the same way as KeyField.
            get { return DataTreeNodeBinding.DataMember; }
            set { DataTreeNodeBinding.DataMember = value; }
        }

        /// <include file='IG_WebExplorerBar.xml' path='//class[@name="ExplorerBarItemBinding"]//property[@name="NavigateUrlFormatString"]/doc/*'/>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_NavigateUrlFormatString")]
        [DefaultValue("")]
        public string NavigateUrlFormatString
        {
            get { return DataTreeNodeBinding.NavigateUrlFormatString; }
            set { DataTreeNodeBinding.NavigateUrlFormatString = value; }
        }

        /// <include file='IG_WebExplorerBar.xml' path='//class[@name="ExplorerBarItemBinding"]//property[@name="ValueField"]/doc/*'/>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_ValueField")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DefaultValue("")]
        public string ValueField
        {
            get { return DataTreeNodeBinding.ValueField; }
            set { DataTreeNodeBinding.ValueField = value; }
        }

        /// <include file='IG_WebExplorerBar.xml' path='//class[@name="ExplorerBarItemBinding"]//property[@name="DefaultText"]/doc/*'/>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_DefaultText")]
        [DefaultValue("")]
        public string DefaultText
        {
            get { return DataTreeNodeBinding.DefaultText; }
            set { DataTreeNodeBinding.DefaultText = value; }
        }
        #endregion

        #region Helper Methods
        /// <include file='IG_WebExplorerBar.xml' path='//class[@name="ExplorerBarItemBinding"]//method[@name="DataTreeNodeBindingToExplorerBarItemBinding"]/doc/*'/>
        public static explicit operator ExplorerBarItemBinding(DataTreeNodeBinding nodeBinding)
        {
            // Wraps the given binding as it is, without copying it. The object initializer
            // replaces the instance the constructor just created. A null argument is later
            // replaced by a new binding on first property access.
            return new ExplorerBarItemBinding { _binding = nodeBinding };
        }

        /// <include file='IG_WebExplorerBar.xml' path='//class[@name="ExplorerBarItemBinding"]//method[@name="ExplorerBarItemBindingToDataTreeNodeBinding"]/doc/*'/>
        public static explicit operator DataTreeNodeBinding(ExplorerBarItemBinding binding)
        {
            // Returns the wrapped instance itself, so changes made through either object are seen
            // by both, and a round trip gives back the same DataTreeNodeBinding. A null argument
            // throws NullReferenceException.
            return binding.DataTreeNodeBinding;
        }
        #endregion
    }
    #endregion
}
