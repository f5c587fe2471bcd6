using System;
using System.ComponentModel;


using System.Web.UI;
using System.Web;
using System.Web.UI.WebControls;


using Infragistics.Web.UI;
using Infragistics.Web.UI.ListControls;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Class representing the drag drop settings for a WebDataTree control.
    /// </summary>
    public class DragDropSettings
    {
        #region constants

        /// <summary>
        /// These short keys name the slots in the tree's RunBot store where each setting lives, so
        /// renaming one changes which stored value is read and written.
        /// </summary>
        private const string AllowDropID = "T14";
        private const string EnableDragDropID = "T13";
        private const string EnableExpandOnDropID = "D01";
        private const string ExpandDelayID = "D02";
        private const string DragMarkupCssClassID = "D03";
        private const string DropTargetCssClassID = "D04";

        #endregion //constants

        #region Private Members

        /// <summary>
        /// The indicator is created once in the constructor and shared for the life of this object,
        /// and the DropIndicator property only returns it, so callers always edit this same
        /// instance.
        /// </summary>
        private DropIndicator _dropIndicator;
        private WebDataTree _control;
        #endregion //Private Members

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="control">The tree that created this object.</param>
        public DragDropSettings(WebDataTree control)
        {
            // No state is held here; every property reads and writes through the tree's RunBot, so
            // two DragDropSettings built on the same tree see the same values.
            _control = control;
            // The indicator gets the same tree so its settings land in the same RunBot store as
            // the ones here.
            _dropIndicator = new DropIndicator(control);
        }

        #endregion //Constructor

        #region Public Properties

        #region EnableDragDrop

        /// <summary>
        /// Determines if drag and drop capabilities are turned on.
        /// </summary>
        [LocalizedDescription("LD_DT_P_EnableDragDrop")]
        [LocalizedCategory("LC_Behavior")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue(false)]
        public bool EnableDragDrop
        {
            get
            {
                // The second argument is the value returned when nothing has been stored, and it
                // has to match the DefaultValue attribute and the check in IsEmpty.
                return _control.RunBot.GetValue(EnableDragDropID, false);
            }
            set
            {
                _control.RunBot.SetValue(EnableDragDropID, value);
            }
        }

        #endregion // EnableDragDrop

        #region AllowDrop

        /// <summary>
        /// Determines if this tree will accept tree nodes being dropped into it.
        /// </summary>
        [LocalizedDescription("LD_DT_P_AllowDrop")]
        [LocalizedCategory("LC_Behavior")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue(false)]
        public bool AllowDrop
        {
            get
            {
                return _control.RunBot.GetValue(AllowDropID, false);
            }
            set
            {
                _control.RunBot.SetValue(AllowDropID, value);
            }
        }

        #endregion // AllowDrop

        #region EnableDropInsertion

        /// <summary>
        /// Indicates whether the node being dragged over the tree can be inserted
        /// above or below a node rather than having to be dropped directly onto a node.
        /// </summary>
        [LocalizedDescription("LD_DT_P_EnableDropInsertion")]
        [LocalizedCategory("LC_Behavior")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue(true)]
        public bool EnableDropInsertion
        {
            get
            {
                // This setting and DragDropMode are keyed by a numeric TreePropertyIDs value
                // instead of a string constant like the other settings here.
                return _control.RunBot.GetValue((int)TreePropertyIDs.EnableDropInsertion, true);
            }
            set
            {
                _control.RunBot.SetValue((int)TreePropertyIDs.EnableDropInsertion, value);
            }
        }

        #endregion // EnableDropInsertion

        #region EnableExpandOnDrop

        /// <summary>
        /// Indicates whether a node being dragged over a collapsed node will expand a node.
        /// </summary>
        [LocalizedDescription("LD_DT_P_EnableExpandOnDrop")]
        [LocalizedCategory("LC_Behavior")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue(true)]
        public bool EnableExpandOnDrop
        {
            get
            {
                // Unlike EnableDragDrop and AllowDrop, this defaults to true, so IsEmpty expects
                // true here.
                return _control.RunBot.GetValue(EnableExpandOnDropID, true);
            }
            set
            {
                _control.RunBot.SetValue(EnableExpandOnDropID, value);
            }
        }

        #endregion // EnableExpandOnDrop

        #region DragDropMode

        /// <summary>
        /// Indicates whether the tree should support moving nodes or copying nodes (or both) during a drag drop operation.
        /// </summary>
        [LocalizedDescription("LD_DT_P_DragMode")]
        [LocalizedCategory("LC_Behavior")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue(DragDropMode.Default)]
        public DragDropMode DragDropMode
        {
            get
            {
                // The stored value is cast back to DragDropMode, so the value kept under this key
                // must be of that enum type.
                return (DragDropMode)_control.RunBot.GetValue((int)TreePropertyIDs.DragMode, DragDropMode.Default);
            }
            set
            {
                _control.RunBot.SetValue((int)TreePropertyIDs.DragMode, value);
            }
        }

        #endregion // DragDropMode

        #region DragMarkupCssClass

        /// <summary>
        /// Gets or sets the name of the cascading style sheet (CSS) class that will be used to style the drag mark up that is shown when the mouse moves over the table and includes styles for setting the foreground and background colors, font styles, and element alignment. 
        /// </summary>
        [LocalizedDescription("LD_DT_DDS_P_DragMarkupCssClass")]
        [LocalizedCategory("LC_Appearance")]
        [Browsable(true)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue("")]
        public string DragMarkupCssClass
        {
            get
            {
                // The default is String.Empty rather than null, and IsEmpty compares against
                // string.Empty, so a class stored as null would make IsEmpty false.
                return _control.RunBot.GetValue(DragMarkupCssClassID, String.Empty);
            }
            set
            {
                _control.RunBot.SetValue(DragMarkupCssClassID, value);
            }
        }

        #endregion // DragMarkupCssClass

        #region DropTargetCssClass

        /// <summary>
        /// Gets or sets the name of the cascading style sheet (CSS) class that will be used to style the drop target and includes styles for setting the background colors,.
        /// </summary>
        [LocalizedDescription("LD_DT_DDS_P_DropTargetCssClass")]
        [LocalizedCategory("LC_Appearance")]
        [Browsable(true)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue("")]
        public string DropTargetCssClass
        {
            get
            {
                return _control.RunBot.GetValue(DropTargetCssClassID, String.Empty);
            }
            set
            {
                _control.RunBot.SetValue(DropTargetCssClassID, value);
            }
        }

        #endregion // DropTargetCssClass

        #region ExpandDelay

        /// <summary>
        /// Gets or sets the delay in milliseconds until when hovering over a node until it expands.  The default is 1000 milliseconds (1 second).
        /// </summary>
        [LocalizedDescription("LD_DT_DDS_P_ExpandDelay")]
        [LocalizedCategory("LC_Appearance")]
        [Browsable(true)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue(1000)]
        public int ExpandDelay
        {
            get
            {
                // The 1000 here has to stay equal to the DefaultValue attribute and to the 1000 in
                // IsEmpty; if one of them changes alone, a delay left at its default is no longer
                // reported as empty.
                return _control.RunBot.GetValue(ExpandDelayID, 1000);
            }
            set
            {
                _control.RunBot.SetValue(ExpandDelayID, value);
            }
        }

        #endregion // ExpandDelay

        #region DropIndicator

        /// <summary>
        /// Gets the DropIndicator containing settings that control how the drop target is displayed.
        /// </summary>
        [LocalizedDescription("LD_DT_P_DropIndicator")]
        [LocalizedCategory("LC_Behavior")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public DropIndicator DropIndicator
        {
            get 
            { 
                return _dropIndicator; 
            }
        }

        #endregion // DropIndicator

        #region IsEmpty

        /// <summary>
        /// Returns true if all the properties of this object have been set to their default value.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // Each default checked here must match the getter's fallback and its DefaultValue
                // attribute. With these, a newly built object reports empty and ToString returns
                // an empty string, and any changed setting, including one inside DropIndicator,
                // makes it non-empty.
                return
                    EnableDragDrop == false &&
                    AllowDrop == false &&
                    EnableDropInsertion == true &&
                    EnableExpandOnDrop == true &&
                    DragDropMode == DragDropMode.Default &&
                    DragMarkupCssClass == string.Empty &&
                    DropTargetCssClass == string.Empty &&
                    ExpandDelay == 1000 &&
                    DropIndicator.IsEmpty;
            }
        }

        #endregion // IsEmpty

        #endregion // Public Properties

        #region Methods

        #region Overrides

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        public override string ToString()
        {
            // An empty string is returned when all settings are at their defaults, and a localized
            // "has data" text otherwise, so a property grid can show whether anything was set.
            if (this.IsEmpty)
                return string.Empty;

            return SR.GetString("LD_HasData");
        }

        #endregion //Overrides

        #endregion // Methods
    }


    /// <summary>
    /// Class representing the drag drop indicator settings for a WebDataTree control.
    /// </summary>
    public class DropIndicator
    {
        #region constants

        /// <summary>
        /// The keys start with "DI" so they stay apart from the parent settings' keys in the shared
        /// RunBot store, because both classes write into the same tree.
        /// </summary>
        private const string VisibleID = "DI01";
        private const string InsertBeforeTextFormatStringID = "DI02";
        private const string InsertAfterTextFormatStringID = "DI03";
        private const string InsertBetweenTextFormatStringID = "DI04";
        private const string MoveToTextFormatStringID = "DI05";
        private const string CopyToTextFormatStringID = "DI06";
        private const string CssClassID = "DI07";

        #endregion // constants

        #region Private Members

        private WebDataTree _control;
        
        #endregion //Private Members

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="control">The tree that created this object.</param>
        public DropIndicator(WebDataTree control)
        {
            _control = control;
        }

        #endregion //Constructor

        #region Public Properties

        #region Visible

        /// <summary>
        /// Indicates whether the drop target should be displayed while dragging a node over a tree.
        /// </summary>
        [LocalizedDescription("LD_DT_DDS_P_ShowDropIndicator")]
        [LocalizedCategory("LC_Appearance")]
        [Browsable(true)]
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return _control.RunBot.GetValue(VisibleID, true);
            }
            set
            {
                _control.RunBot.SetValue(VisibleID, value);
            }
        }

        #endregion // Visible

        #region CssClass

        /// <summary>
        /// Gets or sets the name of the cascading style sheet (CSS) class that will be used to style the drop marker and includes styles for setting the foreground and background colors, font styles, and element alignment. 
        /// </summary>
        [LocalizedDescription("LD_DT_DDS_P_DropIndicatorCssClass")]
        [LocalizedCategory("LC_Appearance")]
        [Browsable(true)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue("")]
        public string CssClass
        {
            get
            {
                return _control.RunBot.GetValue(CssClassID, String.Empty);
            }
            set
            {
                _control.RunBot.SetValue(CssClassID, value);
            }
        }

        #endregion // CssClass

        #region InsertBeforeTextFormatString

        /// <summary>
        /// Gets or sets the format of the message displayed as the drop target when inserting a node before another node.

        /// </summary>
        [LocalizedDescription("LD_DT_DI_D_InsertBeforeTextFormatString")]
        [LocalizedCategory("LC_Appearance")]
        [Browsable(true)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [LocalizedDefaultValue("LD_DT_DD_P_DropIndicatorInsertBeforeTextFormatString")]
        public string InsertBeforeTextFormatString
        {
            get
            {
                // The fallback is a localized resource string, so the default text depends on the
                // current culture and is read again on every get.
                return _control.RunBot.GetValue(InsertBeforeTextFormatStringID, SR.GetString("LD_DT_DD_P_DropIndicatorInsertBeforeTextFormatString"));
            }
            set
            {
                _control.RunBot.SetValue(InsertBeforeTextFormatStringID, value);
            }
        }

        #endregion // InsertBeforeTextFormatString

        #region InsertAfterTextFormatString

        /// <summary>
        /// Gets or sets the format of the message displayed as the drop target when inserting a node after another node.
        /// </summary>
        [LocalizedDescription("LD_DT_DI_D_InsertAfterTextFormatString")]
        [LocalizedCategory("LC_Appearance")]
        [Browsable(true)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [LocalizedDefaultValue("LD_DT_DD_P_DropIndicatorInsertAfterTextFormatString")]
        public string InsertAfterTextFormatString
        {
            get
            {
                return _control.RunBot.GetValue(InsertAfterTextFormatStringID, SR.GetString("LD_DT_DD_P_DropIndicatorInsertAfterTextFormatString"));
            }
            set
            {
                _control.RunBot.SetValue(InsertAfterTextFormatStringID, value);
            }
        }

        #endregion // InsertAfterTextFormatString

        #region InsertBetweenTextFormatString

        /// <summary>
        /// Gets or sets the format of the message displayed as the drop target when inserting a node between two nodes.
        /// </summary>
        [LocalizedDescription("LD_DT_DI_D_InsertBetweenTextFormatString")]
        [LocalizedCategory("LC_Appearance")]
        [Browsable(true)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [LocalizedDefaultValue("LD_DT_DD_P_DropIndicatorInsertBetweenTextFormatString")]
        public string InsertBetweenTextFormatString
        {
            get
            {
                return _control.RunBot.GetValue(InsertBetweenTextFormatStringID, SR.GetString("LD_DT_DD_P_DropIndicatorInsertBetweenTextFormatString"));
            }
            set
            {
                _control.RunBot.SetValue(InsertBetweenTextFormatStringID, value);
            }
        }

        #endregion // InsertBetweenTextFormatString

        #region MoveToTextFormatString

        /// <summary>
        /// Gets or sets the format of the message displayed as the drop target when dropping a node onto another node as a move operation.
        /// </summary>
        [LocalizedDescription("LD_DT_DI_D_MoveToTextFormatString")]
        [LocalizedCategory("LC_Appearance")]
        [Browsable(true)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [LocalizedDefaultValue("LD_DT_DD_P_DropIndicatorMoveToTextFormatString")]
        public string MoveToTextFormatString
        {
            get
            {
                return _control.RunBot.GetValue(MoveToTextFormatStringID, SR.GetString("LD_DT_DD_P_DropIndicatorMoveToTextFormatString"));
            }
            set
            {
                _control.RunBot.SetValue(MoveToTextFormatStringID, value);
            }
        }

        #endregion // MoveToTextFormatString

        #region CopyToTextFormatString

        /// <summary>
        /// Gets or sets the format of the message displayed as the drop target when dropping a node onto another node as a copy operation.
        /// </summary>
        [LocalizedDescription("LD_DT_DI_D_CopyToTextFormatString")]
        [LocalizedCategory("LC_Appearance")]
        [Browsable(true)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [LocalizedDefaultValue("LD_DT_DD_P_DropIndicatorCopyToTextFormatString")]
        public string CopyToTextFormatString
        {
            get
            {
                return _control.RunBot.GetValue(CopyToTextFormatStringID, SR.GetString("LD_DT_DD_P_DropIndicatorCopyToTextFormatString"));
            }
            set
            {
                _control.RunBot.SetValue(CopyToTextFormatStringID, value);
            }
        }

        #endregion // CopyToTextFormatString

        #region IsEmpty

        /// <summary>
        /// Returns true if all the properties of this object have been set to their default value.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // Each default text is compared with the resource string read at the time of the
                // call, so a value stored under one culture can count as non-empty under another.
                // Visible must be true for this to return true.
                return 
                    Visible &&
                    CssClass == string.Empty &&
                    InsertBeforeTextFormatString == SR.GetString("LD_DT_DD_P_DropIndicatorInsertBeforeTextFormatString") &&
                    InsertAfterTextFormatString == SR.GetString("LD_DT_DD_P_DropIndicatorInsertAfterTextFormatString") &&
                    InsertBetweenTextFormatString == SR.GetString("LD_DT_DD_P_DropIndicatorInsertBetweenTextFormatString") &&
                    MoveToTextFormatString == SR.GetString("LD_DT_DD_P_DropIndicatorMoveToTextFormatString") && 
                    CopyToTextFormatString == SR.GetString("LD_DT_DD_P_DropIndicatorCopyToTextFormatString");
            }
        }

        #endregion // IsEmpty

        #endregion // Public Properties

        #region Methods

        #region Overrides

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        public override string ToString()
        {
            if (this.IsEmpty)
                return string.Empty;
            
            return SR.GetString("LD_HasData");
        }

        #endregion //Overrides

        #endregion // Methods
    }
}
