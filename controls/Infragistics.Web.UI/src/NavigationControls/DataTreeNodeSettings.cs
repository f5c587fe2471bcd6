#region Using directives

using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

using DA_Class = Infragistics.Web.UI.Framework.DataAccess;


#endregion

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// A class that specifies appearance modifiers. 
    /// </summary>
    [DefaultProperty("CssClass")]
    public class DataTreeNodeSettings: ObjectBase
    {
        #region Properties


        #region Appearance

        #region CssClass

        /// <summary>
        /// Gets/sets the css class name that will be applied to node
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DT_NS_P_CssClass")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string CssClass
        {
            get
            {
                return GetValue(0, string.Empty);
            }
            set
            {
                SetValue(0, value);
            }
        }

        #endregion //CssClass

        #region DisabledCssClass

        /// <summary>
        /// Gets/sets the css class name that will be applied when a node is disabled
        /// </summary>
        [LocalizedDescription("LD_DT_NS_P_DisabledCssClass")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string DisabledCssClass
        {
            get
            {
                return GetValue(1, string.Empty);
            }
            set
            {
                SetValue(1, value);
            }
        }

        #endregion //DisabledCssClass

        #region ActiveCssClass

        /// <summary>
        /// Gets/sets the css class name that will be applied when a node is active
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_DT_NS_P_ActiveCssClass")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        public string ActiveCssClass
        {
            get
            {
                return GetValue(2, string.Empty);
            }
            set
            {
                SetValue(2, value);
            }
        }

        #endregion //ActiveCssClass

        #region HoverCssClass

        /// <summary>
        /// Gets/sets the css class name that will be applied when the mouse is moved over a node.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_NS_P_HoverCssClass")]
        public string HoverCssClass
        {
            get
            {
                return GetValue(3, string.Empty);
            }
            set
            {
                SetValue(3, value);
            }
        }

        #endregion //HoverCssClass

        #region ImageUrl

        /// <summary>
        /// Gets/sets the image URL that will be used within each node
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_NS_P_ImageUrl")]
        [Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ImageUrl
        {
            get
            {
                return GetValue(4, string.Empty);
            }
            set
            {
                SetValue(4, value);
            }
        }

        #endregion //ImageUrl

        #region ImageToolTip

        /// <summary>
        /// Gets/sets the ToolTip text that will be used when the mouse hovers over the image that was specified to all nodes that have children.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DT_NS_P_ImageToolTip")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string ImageToolTip
        {
            get
            {
                // Slots are not in declaration order. The tooltips use 17 to 19 and
                // NodeParentCssClass uses 20, so any new property must take a free slot and raise
                // PropCount.
                return GetValue(17, string.Empty);
            }
            set
            {
                SetValue(17, value);
            }
        }

        #endregion //ImageToolTip

        #region LeafNodeImageUrl

        /// <summary>
        /// Gets/sets the URL of the image to display for nodes that have no children of their own.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DT_NS_P_LeafNodeImageUrl")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string LeafNodeImageUrl
        {
            get
            {
                return GetValue(5, string.Empty);
            }
            set
            {
                SetValue(5, value);
            }
        }

        #endregion //LeafNodeImageUrl

        #region LeafNodeImageToolTip

        /// <summary>
        /// Gets/sets the tooltip text that will appear when the mouse hovers over the image that was specified
        /// to leafs.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_NS_P_LeafNodeImageToolTip")]
        public string LeafNodeImageToolTip
        {
            get
            {
                return GetValue(18, string.Empty);
            }
            set
            {
                SetValue(18, value);
            }
        }

        #endregion //LeafNodeImageToolTip

        #region Target

        /// <summary>
        /// Gets/sets the target in which the page specified by the Url should be shown when its clicked
        /// </summary>
        [LocalizedDescription("LD_DT_NS_P_Target")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string Target
        {
            get
            {
                return GetValue(6, string.Empty);
            }
            set
            {
                SetValue(6, value);
            }
        }

        #endregion //Target

        #region NavigateUrl

        /// <summary>
        /// Gets/sets the URL to go to when a node is clicked.
        /// </summary>
        [LocalizedDescription("LD_DT_NS_P_NavigateUrl")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string NavigateUrl
        {
            get
            {
                return GetValue(7, string.Empty);
            }
            set
            {
                SetValue(7, value);
            }
        }

        /// <summary>
        /// Gets the resolved url for a node
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal string ResolvedNavigateUrl
        {
            get
            {
                // Only URLs starting with "~/" after trimming are made application-absolute, e.g.
                // "~/a.aspx" becomes "/app/a.aspx" under an /app root; all others pass through
                // unchanged.
                if (this.NavigateUrl != null && this.NavigateUrl.Trim().IndexOf("~/") == 0)
                {
                    // Leading whitespace is removed before the value is passed, so the argument
                    // starts with "~/".
                    return System.Web.VirtualPathUtility.ToAbsolute(this.NavigateUrl.TrimStart());
                }
                else
                    return this.NavigateUrl;
            }
        }

        #endregion //NavigateUrl

        #region ParentNodeImageUrl

        /// <summary>
        /// Gets/sets the URL of the image to display for nodes that have children.
        /// </summary>
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DT_NS_P_ParentNodeImageUrl")]
        [NotifyParentProperty(true)]
        [Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ParentNodeImageUrl
        {
            get
            {
                return GetValue(8, string.Empty);
            }
            set
            {
                SetValue(8, value);
            }
        }


        #endregion //ParentNodeImageUrl

        #region ParentNodeImageToolTip

        /// <summary>
        /// Gets/sets the tooltip text that will appear when the mouse hovers over the image that was specified
        /// to nodes that have children.
        /// </summary>
        [LocalizedDescription("LD_DT_NS_P_ParentNodeImageToolTip")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        public string ParentNodeImageToolTip
        {
            get
            {
                return GetValue(19, string.Empty);
            }
            set
            {
                SetValue(19, value);
            }
        }

        #endregion // ParentNodeImageToolTip

		#region SelectedCssClass

		/// <summary>
		/// Gets/sets the css class name that will be applied when a node is selected
		/// </summary>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_DT_NS_P_SelectedCssClass")]
		public string SelectedCssClass
		{
			get
			{
				return GetValue(9, string.Empty);
			}
			set
			{
				SetValue(9, value);
			}
		}

		#endregion //SelectedCssClass

        #region ImageCssClass

        /// <summary>
        /// Gets/sets the css class name that will be applied when a node has a checkbox inside
        /// </summary>
        [LocalizedDescription("LD_DT_NS_P_ImageCssClass")]
        [LocalizedCategory("LC_Appearance")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string ImageCssClass
        {
            get
            {
                return GetValue(13, string.Empty);
            }
            set
            {
                SetValue(13, value);
            }
        }

		#endregion //ImageCssClass

		#region HolderCssClass

		/// <summary>
		/// Gets/sets the css class name that will be applied to the span HTML element that holds the text of the node
		/// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DT_NS_P_HolderCssClass")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
		public string HolderCssClass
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

        #endregion //HolderCssClass
        
        #region GroupCssClass

        /// <summary>
		/// Gets/sets the css class name that will be applied to the table element that hold the image
		/// and the header element
		/// </summary>
		[LocalizedDescription("LD_DT_NS_P_GroupCssClass")]
		[DefaultValue("")]
		[LocalizedCategory("LC_Appearance")]
		[NotifyParentProperty(true)]
		public string GroupCssClass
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

		#endregion //GroupCssClass

        #region NodeParentCssClass

        /// <summary>
		/// Gets/sets the css class that will be applied to the table element that hold the entire node 
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_DT_NS_P_NodeParentCssClass")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string NodeParentCssClass
		{
			get
			{
				return GetValue(20, string.Empty);
			}
			set
			{
				SetValue(20, value);
			}
		}

		#endregion //NodeParentCssClass
        
        #endregion // Appearance

        #endregion //Properties

        #region Methods

        #region Constructor

        /// <summary>
        /// Creates an instance of <b>DataTreeNodeSettings</b> class.
        /// </summary>
        public DataTreeNodeSettings()
            : base()
        {
        }
        #endregion //Constructor

        #endregion //Methods

        #region Protected/Internal

        /// <summary>
        /// Increments the PropCount member by the number of new properties that are added.
        /// </summary>
        /// <remarks>
        /// The property count is used to ensure collections of properties have the correct number
        /// of available indexes for storage.
        /// </remarks>
        protected override int PropCount
        {
            get
            {
                // Slot 20 (NodeParentCssClass) is the highest in use, so the count is 21. Slots 10
                // to 12 and 14 are free.
                return 21;
            }
        }
        #endregion //Protected/Internal
    }
}
