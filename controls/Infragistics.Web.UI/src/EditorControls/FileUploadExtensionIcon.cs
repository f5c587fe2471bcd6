using System;
using System.Linq;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.Web.UI;
using System.Collections;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// An icon css class associated with a group of file extensions
    /// </summary>
    public class FileUploadExtensionIcon : ClientObjectBase
    {
        #region Members
        /// <summary>
        /// The collection is created lazily by the Extensions property. Its state is saved and
        /// loaded separately from this object's own view state.
        /// </summary>
        private FileUploadExtensionCollection _extensions;
        private String CSS_PROP = "ei0";
        private String DEFAULT_PROP = "ei1";
        #endregion Members

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FileUploadExtensionIcon"/> class.
        /// </summary>
        public FileUploadExtensionIcon()
            : base()
        { } // ctor.
        #endregion Constructor

        #region Event Handling
        /// <summary>
        /// The child items collection is part of the view state, and will be restored upon ASP.Net post back. 
        /// Starts tracking the view state of the extensions collection once it has been created.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();

            // A collection that has not been created yet starts tracking later, inside the
            // Extensions getter.
            if (_extensions != null)
            {
                ((IStateManager)_extensions).TrackViewState();
            }
        } // TrackViewState		

        /// <summary>
        /// This function should collect the current state of all modified (tracked) properties and eventually put them into ViewState 
        /// (View state is a standard ASP.NET mechanism for passing the control-specific state to the page that is rendered), 
        /// and returns this state. 
        /// </summary>
        protected override object SaveViewState()
        {
            // The saved state is always a two-element list: this object's own state at index 0 and
            // the extensions' state at index 1. LoadViewState reads the same positions, so the
            // order must match on both sides.
            ArrayList query = new ArrayList
            {
                base.SaveViewState(),
                _extensions != null ? ((IStateManager)_extensions).SaveViewState() : null
            };

            return query;
        } // SaveViewState

        /// <summary>
        /// During this stage you may have to restore the state of properties from the previously stored state.
        /// </summary>
        /// <param name="savedState"></param>
        protected override void LoadViewState(object savedState)
        {
            ArrayList query = savedState as ArrayList;

            // The cast yields null for anything that is not an ArrayList, and the indexing just
            // below assumes a list that SaveViewState produced.
            base.LoadViewState(query[0]);
            if (query[1] != null)
            {
                ((IStateManager)this.Extensions).LoadViewState(query[1]);
            }
        } // LoadViewState
        #endregion 

        #region Public Properties
        /// <summary>
        /// Gets the collection of extensions associated with the icon
        /// </summary>
        [Editor("Infragistics.Web.UI.jQuery.Design.ExtensionItemCollectionEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_P_UF_EI_Extensions")]
        [LocalizedCategory("LC_Behavior")]
        public FileUploadExtensionCollection Extensions
        {
            get
            {
                if (_extensions == null)
                {
                    _extensions = new FileUploadExtensionCollection();

                    // A collection created after tracking has begun must start tracking at once,
                    // or changes made to it would not be saved.
                    if (((IStateManager)this).IsTrackingViewState)
                        ((IStateManager)_extensions).TrackViewState();
                }

                return _extensions;
            }
        }

        /// <summary>
        /// Gets or sets the css
        /// </summary>
        /// <value>The CSS.</value>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_P_UF_EI_CSS")]
        [LocalizedCategory("LC_Appearance")]
        public String CSS
        {
            get
            {
                return GetValue<String>(CSS_PROP, "");
            }
            set
            {
                SetValue(CSS_PROP, value);
            }
        }

        /// <summary>
        /// Use when no other extension are specified
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        [LocalizedDescription("LD_P_UF_EI_Default")]
        public bool Default
        {
            get
            {
                return GetValue<bool>(DEFAULT_PROP, false);
            }
            set
            {
                SetValue(DEFAULT_PROP, value);
            }
        }
        #endregion // Public Properties

        #region Overrides
        /// <summary>
        /// Overridden. Serializes JS Contract
        /// </summary>
        protected override string ToOption()
        {
            string result = "{";

            // When the icon has no extensions, it is sent as the 'default' key instead of an empty
            // list.
            if (this.Extensions.Count == 0)
            {
                result += "ext:'default',";
            }
            else
            {
                // The collection writes its own option text for the ext value.
                result += string.Format("ext:{0},",((IJQueryOption)this.Extensions).ToOption());
            }

            // The css value is always written, even when empty, and it is placed inside quotes
            // encoded as a script string.
            result += "css:'" + EncodeJsString(this.CSS) + "'";

            // The def flag is written only when it is true, so for example {ext:'default',css:'i'}
            // carries no def key.
            if (this.Default)
            {
                result += ",def:true";
            }

            result += "}";

            return result;
        } // ToOption
        #endregion //Overrides
    }
}
