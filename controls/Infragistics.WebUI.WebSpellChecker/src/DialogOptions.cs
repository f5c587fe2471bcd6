using System;

namespace Infragistics.WebUI.WebSpellChecker
{
    using System.ComponentModel;
     using Infragistics.WebUI.Shared;

    /// <summary>
    /// Contains the dialog box options of the Infragistics spell checker control
    /// </summary>
    public class DialogOptions : WebObjectBase
    {
        /// <summary>
        /// Keys passed to GetValue and SetValue. Each property is read back only under the same key
        /// it was written with.
        /// </summary>
        const string WindowHeightId = "WindowHeight";
        const string WindowWidthId = "WindowWidth";
        const string WindowXId = "WindowX";
        const string WindowYId = "WindowY";
        const string ModalId = "Modal";
        const string ShowFinishedMessageId = "ShowFinishedMessage";
        const string ShowNoErrorsMessageId = "ShowNoErrorsMessage";
        const string SpellCheckTextId = "SpellCheckText";
        const string PostBackOnFinishId = "PostBackOnFinish";
        const string AllowMultipleDialogsId = "AllowMultipleDialogs";

        /// <summary>
        /// These defaults must agree with each property's DefaultValue attribute. IsEmpty compares
        /// against these fields while the designer reads the attribute, so a mismatch makes the two
        /// disagree about whether a value needs saving.
        /// </summary>
        bool ModalDefault = false;
        bool ShowNoErrorsMessageDefault = false;
        int WindowWidthDefault = 360;
        int WindowHeightDefault = 400;
        int WindowXDefault = 100;
        int WindowYDefault = 100;
        string SpellCheckTextDefault = "Spell Checking Document...";
        bool ShowFinishedMessageDeafult = true;
        bool AllowMultipleDialogsDefault = true;
         
        /// <summary>
        /// Initialize new instance of <see cref="DialogOptions"/> class
        /// </summary>
        internal DialogOptions()
        {
        }

        /// <summary>
        ///Gets or sets the width of the spell dialog window.
        ///<p class="body">This value is measured in pixels to be used with the client ScreenX coordinate of the user's
        ///current active window to determine where to display the spell check dialog. </p>
        ///<p class="body">This property only applies when the <b>DialogStyle </b>is set to <b>Window</b>.
        ///</p>
        /// </summary>
        [DefaultValue(360)]
        [LocalizedDescription("LD_DialogOptions_P_WindowWidth")]
        [NotifyParentProperty(true)]
        public int WindowWidth
        {
            // Width and height are stored as given, with no range check, so zero or negative
            // values are accepted.
            get { return this.GetValue(WindowWidthId, WindowWidthDefault); }
            set { this.SetValue(WindowWidthId, value); }
        }

        /// <summary>
        ///Gets or sets the height of the spell dialog window.
        ///<p class="body">This value is measured in pixels to be used with the client ScreenX coordinate of the user's
        ///current active window to determine where to display the spell check dialog. </p>
        ///<p class="body">This property only applies when the <b>DialogStyle </b>is set to <b>Window</b>.
        ///</p>
        /// </summary>
        [DefaultValue(400)]
        [LocalizedDescription("LD_DialogOptions_P_WindowHeight")]
        [NotifyParentProperty(true)]
        public int WindowHeight
        {
            get { return this.GetValue(WindowHeightId, WindowHeightDefault); }
            set { this.SetValue(WindowHeightId, value); }
        }

        /// <summary>
        ///Gets or sets a value specifying the "screenX" coordinate of the client window to display the spell checking
        ///dialog in.
        ///<p class="body">
        ///This value indicates the position the spell check dialog will display relative to the left side
        ///of the user?s current active window.This value is measured in pixels.</p>
        ///<p class="body">This property only applies when the <b>DialogStyle </b>is set to <b>Window</b>.</p>
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(100)]
        [LocalizedDescription("LD_DialogOptions_P_WindowX")]
        public int WindowX
        {
            // X and Y are stored as given, with no range check.
            get { return this.GetValue(WindowXId, WindowXDefault); }
            set { this.SetValue(WindowXId, value); }
        }

        /// <summary>
        ///Gets or sets a value specifying the "screenY" coordinate of the client window to display the spell checking
        ///dialog in.
        ///<p class="body">
        ///This value indicates the position the spell check dialog will display relative to the top of
        ///the user?s current active window.This value is measured in pixels.</p>
        ///<p class="body">This property only applies when the <b>DialogStyle </b>is set to <b>Window</b>.</p>
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(100)]
        [LocalizedDescription("LD_DialogOptions_P_WindowY")]
        public int WindowY
        {
            get { return this.GetValue(WindowYId, WindowYDefault); }
            set { this.SetValue(WindowYId, value); }
        }


        /// <summary>
        ///Gets or sets a value indicating whether the spell dialog to show as modal or modeless
        /// <p class="body">
        /// If set to true spellchecker dialog will be shown as Modal.If set to false modeless dialog
        /// will be displayed.Not applicable for SplitPane style dialog.
        /// </p> 
        /// </summary>
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DialogOptions_P_Modal")]
        public bool Modal
        {
            get { return this.GetValue(ModalId, ModalDefault); }
            set { this.SetValue(ModalId, value); }
        }

        /// <summary>
        /// Gets or sets a value specifying text to display in the caption of the spell checking dialog pane. 
        /// </summary>
        /// <remarks>This property value should be initialized only in Spoton object Environment.</remarks>
        /// <example>
        ///<list>
        ///<item>
        ///Set the <i>SpellCheckText</i> property:
        ///<code>
        ///WebSpellChecker1.Settings.DialogOptions.SpellCheckText = "Please wait..."; 
        ///</code>
        ///</item>
        /// 
        ///</list>
        /// </example>
        [LocalizedDescription("LD_DialogOptions_P_SpellCheckText")]
        [NotifyParentProperty(true)]
        [DefaultValue("Spell Checking Document...")]
        public string SpellCheckText
        {
            // A null value is stored as given. Because null differs from the default text, IsEmpty
            // then returns false.
            get { return this.GetValue(SpellCheckTextId, SpellCheckTextDefault); }
            set { this.SetValue(SpellCheckTextId, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a dialog box confirming the end of the spell check 
        /// should be displayed. 
        /// </summary>
        /// <remarks>This property value should be initialized only in Splitpane dialog style.</remarks>
        /// <example>
        ///<list>
        ///<item>
        ///Set the <i>ShowFinishedMessage</i> property:
        ///<code>
        ///WebSpellChecker1.Settings.DialogOptions.ShowFinishedMessage = true; 
        ///</code>
        ///</item>
        /// 
        ///</list>
        /// </example>
        [LocalizedDescription("LD_DialogOptions_P_ShowFinishedMessage")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        public bool ShowFinishedMessage
        {
            get { return this.GetValue(ShowFinishedMessageId, ShowFinishedMessageDeafult); }
            set { this.SetValue(ShowFinishedMessageId, value); }
        }

        /// <summary>
        ///Gets or sets a value indicating whether to show a dialog box when spell check returns no errors.
        ///<p class="body">If enabled, the user is prompted with a dialog box and a <b>Close</b> button as the only
        ///option.</p>
        ///</summary>
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        [LocalizedDescription("LD_DialogOptions_P_ShowNoErrorsMessage")]
        public bool ShowNoErrorsMessage
        {
            get { return this.GetValue(ShowNoErrorsMessageId, ShowNoErrorsMessageDefault); }
            set { this.SetValue(ShowNoErrorsMessageId, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show multiple instances of spell dialog.
        /// </summary>
        /// <example>
        ///Set the <i>AllowMultipleDialogs</i> property:
        ///<code>
        ///WebSpellChecker1.Settings.DialogOptions.AllowMultipleDialogs = false; 
        ///</code>
        /// </example>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DialogOptions_P_AllowMultipleDialogs")]
        [DefaultValue(true)]
        public bool AllowMultipleDialogs
        {
            get { return this.GetValue(AllowMultipleDialogsId, AllowMultipleDialogsDefault); }
            set { this.SetValue(AllowMultipleDialogsId, value); }
        }


        #region ICompoundViewState Members
        /// <summary>
        /// True if no state is defined because the object is using only default values or not defined
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsEmpty
        {
            get
            {
                // Each value is read through its getter, so a value explicitly set equal to its
                // default still counts as empty. String == compares text, not references. A
                // property left out of this list is never seen, so changing only that property
                // leaves IsEmpty true and Settings.ShouldSerializeDialogOptions false.
                bool result = AllowMultipleDialogs == AllowMultipleDialogsDefault
                    && Modal == ModalDefault
                    && ShowFinishedMessage == ShowFinishedMessageDeafult
                    && ShowNoErrorsMessage == ShowNoErrorsMessageDefault
                    && SpellCheckText == SpellCheckTextDefault
                    && WindowHeight == WindowHeightDefault
                    && WindowWidth == WindowWidthDefault
                    && WindowX == WindowXDefault
                    && WindowY == WindowYDefault;

                return result;
            }
        }
        #endregion

        /// <summary>
        ///Gets the string representation of this object
        ///</summary>
        ///<returns>
        ///A System.String that represents the current Object.
        ///</returns>
        public override string ToString()
        {
            // Returns empty text when every option holds its default and "(Has Data)" otherwise.
            // This is the text shown for the object when it is collapsed.
            string result = string.Empty;
            if (!this.IsEmpty)
            {
                try
                {
                    result = "(Has Data)";
                }
                catch (System.Resources.MissingManifestResourceException)
                {
                }
            }
            return result;
        }

    }
}
