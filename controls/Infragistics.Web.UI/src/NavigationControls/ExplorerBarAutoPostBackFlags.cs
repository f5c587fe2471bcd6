using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Class that allows to set the AutoPostBack behavior for each client event in a WebExplorerBar.
    /// </summary>
    #region Exposed By
    [HasDefinedEnumValue(typeof(AutoPostBackFlag), "Onclick")]
    #endregion
    public class ExplorerBarAutoPostBackFlags : ObjectBase 
    {
        #region Fields

        /// <summary>
        /// View-state keys for the two flags; renaming them loses flags saved by earlier requests.
        /// </summary>
        const string ItemClickID = "A";        
        const string ItemSelectedID = "B";

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the PostBackFlags class
        /// </summary>
        /// <param name="trackViewState">Whether or not to track changes to the flags</param>
        public ExplorerBarAutoPostBackFlags(bool trackViewState) 
            : base(trackViewState)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PostBackFlags class
        /// </summary>
        public ExplorerBarAutoPostBackFlags()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PostBackFlags class
        /// </summary>
        /// <param name="itemClick">The behavior for the ItemClick client event.</param>
        /// <param name="itemSelected">The behavior for the ItemSelected client event.</param>
        public ExplorerBarAutoPostBackFlags(AutoPostBackFlag itemClick,
                                            AutoPostBackFlag itemSelected) 
        {
            // Routed through the setters so the internal tree is updated too, once an owner is
            // set.
            ItemClick = itemClick;
            ItemSelected = itemSelected;            
        }
        #endregion // Constructor(s)

        #region Properties

        #region Public Methods

        #region ItemClick
        /// <summary>
        /// Gets/sets the AutoPostBack flag for the ItemClick client event
        /// </summary>
        #region Resources Used
        [LocalizedDescription("LD_EB_APF_P_ItemClick")]
        #endregion // Resources Used
        [DefaultValue(AutoPostBackFlag.Off)]
        [NotifyParentProperty(true)]
        public AutoPostBackFlag ItemClick
        {
            get
            {
                // Returns Off until a value has been stored.
                return (AutoPostBackFlag)GetValue(ItemClickID, (int)AutoPostBackFlag.Off);
            }
            set
            {
                // The value is stored here first, then copied to the tree, which holds the setting
                // actually used.
                SetValue(ItemClickID, (int)value);
                
                // It doesn't raise an error, when set at design time, it 
                // changes the value of the tree control.
                if (this.Owner != null)
                {
                    // ItemClick maps to the tree's NodeClick flag.
                    this.Owner.InternalTree.AutoPostBackFlags.NodeClick = value;
                }
            }
        }
        #endregion // ItemClick

        #region ItemSelected
        /// <summary>
        ///    Gets/sets the AutoPostBack flag for the ItemSelected client event
        /// </summary>
        #region Resources Used
        [LocalizedDescription("LD_EB_APF_P_ItemSelected")]
        #endregion // Resources Used
        [DefaultValue(AutoPostBackFlag.Off)]
        [NotifyParentProperty(true)]
        public AutoPostBackFlag ItemSelected
        {
            get
            {
                return (AutoPostBackFlag)GetValue(ItemSelectedID, (int)AutoPostBackFlag.Off);
            }
            set
            {
                SetValue(ItemSelectedID, (int)value);

                // It doesn't raise an error, when set at design time, it 
                // changes the value of the tree control.
                if (this.Owner != null)
                {
                    // ItemSelected maps to the tree's SelectionChanged flag.
                    this.Owner.InternalTree.AutoPostBackFlags.SelectionChanged = value;
                }
            }
        }
        #endregion // ItemSelected

        #endregion // Public Methods

        #region Base class overrides

        #region IsEmpty
        /// <summary>
        /// Determines if all the properties are set with their default values.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // Must list every flag with its default; a flag left out here would be dropped
                // when the object reports itself empty.
                return this.ItemClick == AutoPostBackFlag.Off &&
                       this.ItemSelected == AutoPostBackFlag.Off;
            }
        }

        #endregion // IsEmpty

        #endregion // Base class overrides

        #region Internal Properties
        /// <summary>
        /// Internal property that tracks which was the owner
        /// </summary>
        internal WebExplorerBar Owner { get; set; }

        #endregion // Internal Properties

        #endregion // Properties
    }
}
