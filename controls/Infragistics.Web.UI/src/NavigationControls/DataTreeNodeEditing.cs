using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.Web.UI;
using DA_Class = Infragistics.Web.UI.Framework.DataAccess;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Class that controls the behavior of the DataTreeNode in edit mode.
    /// </summary>
    public class DataTreeNodeEditing: ObjectBase
    {
        #region Private Members

        /// <summary>
        /// Set only by the tree constructor; the parameterless constructor leaves it null.
        /// </summary>
        private WebDataTree _dataTree;

        #endregion //Private Members

        #region Public

        #region Parameterless Constructor

        /// <summary>
        /// Creates a new instance of the <b>DataTreeNodeEditing</b> class.
        /// </summary>
        public DataTreeNodeEditing()
        { }

        #endregion // Parameterless Constructor

        #region Other

        #region Constructor

        /// <summary>
        /// Creates a new instance of the <b>DataTreeNodeEditing</b> class.
        /// </summary>
        /// <param name="tree"><seealso cref="WebDataTree"/> control to which the editing operations settings belongs.</param>
        public DataTreeNodeEditing(WebDataTree tree) 
            : base()
        {
            _dataTree = tree;
        }
		#endregion //Constructor	

        #region Properties

        #region Behavior

        #region Enabled

        /// <summary>
        /// Indicates whether the Editing of the nodes is enabled.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        [LocalizedDescription("LD_DT_NE_Enabled")]
        public bool Enabled
        {
            get
            {
                // Slots 0 to 3 are used, matching a PropCount of 4; a new property needs slot 4
                // and a larger count.
                return GetValue(0, false);
            }
            set
            {
                SetValue(0, value);
            }
        }

        #endregion //Enabled

        #region EnableOnF2

        /// <summary>
        /// Allows/prevents initiating editing of the node by pressing F2 while the node is in the active mode.
        /// </summary>
        [LocalizedDescription("LD_DT_NE_EnableOnF2")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        public bool EnableOnF2
        {
            get
            {
                return GetValue(1, false);
            }
            set
            {
                SetValue(1, value);
            }
        }

        #endregion //EnableOnF2

        #region EnableOnDoubleClick

        /// <summary>
        /// Allows/prevents initiating edit of the node as a result of double-click action.
        /// </summary>
        [LocalizedDescription("LD_DT_NE_EnableOnDoubleClick")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        public bool EnableOnDoubleClick
        {
            get
            {
                return GetValue(2, false);
            }
            set
            {
                SetValue(2, value);
            }
        }

        #endregion //EnableOnDoubleClick
		
        #endregion //Behavior

        #region Appearance

        #region InternalEditorCssClass

        /// <summary>
        /// Gets/sets the css class name of the internal editor control that is rendered when edit of a node is initiated.
        /// </summary>
        [LocalizedDescription("LD_DT_NE_InternalEditorCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string InternalEditorCssClass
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

        #endregion //InternalEditorCssClass

        #endregion //Appearance

        #endregion //Properties
        #endregion //Other

        #endregion //Public

        #region Protected/Internal

        #region PropCount

        /// <summary>
        /// Returns the maximum number of properties.
        /// </summary>
        protected override int PropCount
        {
            get
            {
                // One more than the highest slot used (3, InternalEditorCssClass).
                return 4;
            }
        }

        #endregion //PropCount

        #endregion //Protected/Internal
    }
}
