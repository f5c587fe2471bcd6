using System;

using System.Resources;

using System.ComponentModel;

using System.Web.UI;

using System.Web.UI.WebControls;

using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.WebSpellChecker
{
	/// <summary>
    /// Contains the settings for the WebSpellChecker Control
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	[Serializable]
	public class Settings : WebObjectBase
	{
		#region Private Constants

        private const string SpellOptionsId = "SpellingSettings";
        private const string DialogOptionsId = "DialogSettings";
		#endregion //Private Constants

        /// <summary>
        /// The owning control, used only to notify the designer after a reset. The constructor does
        /// not check it for null, so a reset of an existing sub-object requires it to be set.
        /// </summary>
        private WebSpellChecker webSpellChecker;

        internal Settings(WebSpellChecker webSpellChecker)
		{
            this.webSpellChecker = webSpellChecker;
        }

        /// <summary>
        /// Options used to configure spell checking
        /// </summary>
        /// <example>
        ///Set the <i>SplitWords</i> property:
        ///<code>
        ///WebSpellChecker1.Settings.SpellOptions.SplitWords = true;
        ///</code>
        /// </example>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
        [NotifyParentProperty( true )]
        [TypeConverter( typeof( ExpandableObjectConverter ) )]
        [LocalizedDescription( "LD_WebSpellChecker_P_SpellOptions" )]
        public SpellOptions SpellOptions
        {
            get
            {
                // This is a direct cast, so if some other type is stored under this key it throws
                // InvalidCastException rather than creating a new object.
                SpellOptions spellOptions = (SpellOptions)this.GetSubObject( SpellOptionsId );

                // create on first access
                if ( null == spellOptions )
                {
                    // The first read of the property creates and stores the sub-object. For that
                    // reason the Reset and ShouldSerialize methods call GetSubObject directly
                    // instead of going through this getter.
                    spellOptions = new SpellOptions();
                    this.SetSubObject( SpellOptionsId, spellOptions );
                }

                return spellOptions;
            }
        }

        /// <summary>
        /// Resets the WebSpellChecker-SpellOptions property to clear all pending changes.
        /// Used by the control designer.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public void ResetSpellOptions()
        {
            // Goes around the property getter so that a reset never creates an object that did not
            // exist.
            SpellOptions spellOptions = (SpellOptions)this.GetSubObject( SpellOptionsId );

            if ( spellOptions == null )
            {
                // No sub-object was ever created, so there is nothing to reset and the designer is
                // not notified.
                return;
            }

            spellOptions.Reset();
            // The designer is notified only after the values are reset, using the same key the
            // sub-object is stored under.
            this.webSpellChecker.UpdateDesigner( SpellOptionsId );
        }

        /// <summary>
        /// Used by the VS Designer to indicate if the property value should be 
        /// serialized to the design document.  If false, the designer does not call
        /// the matching Get property, and does not add any markup to the document.
        /// </summary>
        /// <returns>True if the property should be serialized</returns>
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected bool ShouldSerializeSpellOptions()
        {
            // The as operator yields null for a missing or differently typed object, and either
            // case skips serialization. Markup is written only when some option differs from its
            // default.
            SpellOptions spellOptions = this.GetSubObject( SpellOptionsId ) as SpellOptions;
            return ( null != spellOptions ) && !spellOptions.IsEmpty;

        }

        /// <summary>
        /// Contains options for the spell checking dialog that are used to position and configure the client dialog for spell check operations.
        /// </summary>
        [NotifyParentProperty( true )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
        [TypeConverter( typeof( ExpandableObjectConverter ) )]
        [LocalizedDescription( "LD_WebSpellChecker_P_DialogOptions" )]
        public DialogOptions DialogOptions
        {
            get
            {
                // This is a direct cast, so if some other type is stored under this key it throws
                // InvalidCastException.
                DialogOptions dialogOptions = (DialogOptions)this.GetSubObject( DialogOptionsId );

                // create on first access
                if ( null == dialogOptions )
                {
                    // The first read creates and stores the sub-object, so inspecting code calls
                    // GetSubObject directly instead.
                    dialogOptions = new DialogOptions();
                    this.SetSubObject( DialogOptionsId, dialogOptions );
                }

                return dialogOptions;
            }

        }

        /// <summary>
        /// Resets the WebSpellChecker-DialogOptions property to clear all pending changes.
        /// Used by the VS Designer.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public void ResetDialogOptions()
        {
            // Goes around the property getter so that a reset never creates the sub-object.
            DialogOptions dialogOptions = (DialogOptions)this.GetSubObject( DialogOptionsId );

            if ( dialogOptions == null )
            {
                return;
            }

            dialogOptions.Reset();
            // Runs only after the values are reset, and only when a sub-object existed.
            this.webSpellChecker.UpdateDesigner( DialogOptionsId );

        }

        /// <summary>
        /// Used by the VS Designer to indicate if the property value should be 
        /// serialized to the design document.  If false, the designer does not call
        /// the matching Get property, and does not add any markup to the document.
        /// </summary>
        /// <returns>True if the property should be serialized</returns>
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected bool ShouldSerializeDialogOptions()
        {
            // Returns false both when no sub-object exists and when every dialog option holds its
            // default.
            DialogOptions dialogOptions =  this.GetSubObject( DialogOptionsId ) as DialogOptions;
            return ( null != dialogOptions ) && !dialogOptions.IsEmpty;
        }
	}
}
