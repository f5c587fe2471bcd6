using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.Drawing.Design;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// Class for configuring when to autopostback the <see cref="WebTextEditor"/>.
    /// </summary>
    public class TextEditorAutoPostBackFlags : ObjectBase
    {
        #region Constants

        private const string ValueChangedID = "A";
        private const string EnterKeyDownID = "B";
        private const string CustomButtonClickID = "C";

        #endregion //Constants

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public TextEditorAutoPostBackFlags(bool trackViewState)
            : base(trackViewState)
        {
        }

        #endregion //Constructor
            
        #region Base class overrides

        #region ValueChanged

        /// <summary>
        /// Gets/sets when to autopostback based on the text value changing from the time the <see cref="WebTextEditor"/> has focus until focus is lost.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>Off</b>.
		///	</p>
        /// </remarks>
        [LocalizedDescription("LD_TextEditorAutoPostBackFlags_ValueChanged")]
        [NotifyParentProperty(true)]
        [DefaultValue(AutoPostBackFlag.Off)]
        public AutoPostBackFlag ValueChanged
        {
            get
            {
                // Enum values are stored as ints under one-letter keys, and a missing key falls
                // back to Off. Changing a key constant breaks reading of state saved under the old
                // key.
                return (AutoPostBackFlag)this.GetValue(ValueChangedID, (int)AutoPostBackFlag.Off);
            }
            set
            {
                this.SetValue(ValueChangedID, (int)value);
            }
        }

        #endregion //ValueChanged	

        #region EnterKeyDown

        /// <summary>
        /// Gets/sets when to autopostback when the enter key is pressed while the <see cref="WebTextEditor"/> has focus.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>Off</b>.
		///	</p>
        /// </remarks>
        [LocalizedDescription("LD_TextEditorAutoPostBackFlags_EnterKey")]
        [DefaultValue(AutoPostBackFlag.Off)]
        [NotifyParentProperty(true)]
        public AutoPostBackFlag EnterKeyDown
        {
            get
            {
                return (AutoPostBackFlag)this.GetValue(EnterKeyDownID, (int)AutoPostBackFlag.Off);
            }
            set
            {
                this.SetValue(EnterKeyDownID, (int)value);
            }
        }

        #endregion //EnterKeyDown	

        #region CustomButtonClick

        /// <summary>
        /// Gets/sets when to autopostback custom button is clicked.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>Off</b>.
		///	</p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TextEditorAutoPostBackFlags_CustomButton")]
        [DefaultValue(AutoPostBackFlag.Off)]
        public AutoPostBackFlag CustomButtonClick
        {
            get
            {
                return (AutoPostBackFlag)this.GetValue(CustomButtonClickID, (int)AutoPostBackFlag.Off);
            }
            set
            {
                this.SetValue(CustomButtonClickID, (int)value);
            }
        }

        #endregion //CustomButtonClick	
    
        #region IsEmpty	

        /// <summary>
        /// Returns a boolean indicating if there are any user-assigned properties set on this object
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return (this.ValueChanged == AutoPostBackFlag.Off &&
                    this.EnterKeyDown == AutoPostBackFlag.Off &&
                    this.CustomButtonClick == AutoPostBackFlag.Off);
            }
        }

        #endregion //IsEmpty	
        
        #region ToString

        /// <summary>
        /// Returns a string that represents the state of the object
        /// </summary>
        public override string ToString()
        {
            // Any non-Off flag makes the object non-empty, and its display text then becomes the
            // localized "has data" marker instead of an empty string.
            if (this.IsEmpty)
                return string.Empty;

            return SR.GetString("LD_HasData");
        }

        #endregion // ToString

        #endregion //Base class overrides	
    }

    /// <summary>
    /// Class for configuring special and custom buttons of the <see cref="WebTextEditor"/>.
    /// </summary>
    public class TextEditorButtons : ObjectBase
    {
        #region Constants

        /// <summary>
        /// These one-letter keys name the stored values and must stay unique within this class.
        /// Letters are not in property order, so check for collisions when adding one.
        /// </summary>
        private const string SpinButtonsDisplayID = "A";
        private const string EnsureFocusID = "B";
        private const string SpinOnArrowKeysID = "D";
        private const string SpinDelayID = "E";
        private const string SpeedUpRateID = "F";
        private const string SpinOnReadOnlyID = "G";
        private const string ButtonImgCssClassID = "L";
        private const string InlineRenderingID = "I";
        private const string ButtonCssClassID = "J";
        private const string ButtonFocusCssClassID = "M";
        private const string ButtonHoverCssClassID = "N";
        private const string ButtonPressedCssClassID = "O";
        private const string ButtonDisabledCssClassID = "P";
        private const string SpinWrapID = "Q";
        private const string CellSpacingID = "R";
        private const string ListOfValuesID = "S";
        private const string ButtonSizeCssClassID = "T";
        private const string CustomButtonDisplayID = "U";
        private const string CustomButtonHotKeysID = "Y";
        private const string InnerCssClassID = "V";
        private const string InnerFocusCssClassID = "W";
        private const string InnerHoverCssClassID = "Z";
        private const int DefSpinDelay = 200;
        private const string DefCustomButtonHotKeys = "Ctrl+UpArrow,Ctrl+DownArrow,Ctrl+Space";

        #endregion // Constants
     
        #region Constructor

        /// <summary>
        /// Creates a new instance of the TextEditorButtons class bound to the optional <see cref="WebTextEditor"/> object.
        /// </summary>
        /// <param name="owner">The optional 'owner' for the <see cref="TextEditorButtons"/> object.</param>
        /// <param name="trackViewState">
        /// Boolean value indicating whether to track view state changes.
        /// </param>
        internal TextEditorButtons(WebTextEditor owner, bool trackViewState)
            : base(trackViewState)
        {
            this.owner = owner;
        }

        #endregion //Constructor
        
        #region Private members

        /// <summary>
        /// Set by the owning editor to choose the CustomButtonDisplay value that counts as unset
        /// for serialization and IsEmpty.
        /// </summary>
        internal ButtonDisplay DefaultCustomButtonDisplay;
        internal WebTextEditor owner;

        private TextImageButton _upperSpinButton;
        private TextImageButton _lowerSpinButton;
        private TextImageButton _customButton;

        #endregion //Private mebers

        #region Properties

        #region Public Properties

        #region ButtonCssClass

        /// <summary>
        /// Gets/sets a CSS class to apply to the Editor's extra buttons.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>an empty string - ""</b>.
		///	</p>
        /// <p class="note">
		///		<b>Note:</b> The control has a number of properties for setting the style of the drop 
        ///     down buttons - both for special buttons, like the spin and custom buttons, and for 
        ///     the dropdown button used with <see cref="Mask"/> EditAsType masks and the
        ///     <see cref="WebCalendar"/> and <see cref="InputType.Custom"/>. Those properties 
        ///     provide enough flexibility for over 99% of the cases, however not necessarily for 
        ///     all of them. There are times when you would need to set different values for the 
        ///     normal, pressed, hover and disabled states of the button. The previously mentioned 
        ///     properties might fall a bit short when you exceed the overall framework for the control 
        ///     and fiddle down the inner levels and the rendering itself. In such cases you would need
        ///     to also set the <see cref="ButtonHoverCssClass"/>, <see cref="ButtonPressedCssClass"/> 
        ///     and <see cref="ButtonDisabledCssClass"/> in comination with the rest.
		///	</p>
        /// <p class="note">
        ///     <b>Note:</b> The <b>TextEditorButtons</b> class is also used by the
        ///     <see cref="WebDateTimeEditor"/> control. 
        /// </p>
		/// </remarks>
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_ButtonCssClass")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string ButtonCssClass
        {
            get
            {
                return this.GetValue(ButtonCssClassID, string.Empty);
            }
            set
            {
                // CSS class setters pass the value through WebTextEditor.ValidateCss before
                // storing it. ButtonSizeCssClass and ListOfValues store their values as given.
                this.SetValue(ButtonCssClassID, WebTextEditor.ValidateCss(value));
            }
        }

        #endregion //ButtonCssClass	
        
        #region ButtonFocusCssClass

        /// <summary>
        /// Gets/sets a CSS class to apply to the Editor's extra buttons when they have focus.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>an empty string - ""</b>.
		///	</p>
        /// </remarks>
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_ButtonFocusCssClass")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string ButtonFocusCssClass
        {
            get
            {
                return this.GetValue(ButtonFocusCssClassID, string.Empty);
            }
            set
            {
                this.SetValue(ButtonFocusCssClassID, WebTextEditor.ValidateCss(value));
            }
        }

        #endregion //ButtonFocusCssClass	
        
        #region ButtonHoverCssClass

        /// <summary>
        /// Gets/sets a CSS class to apply to the Editor's extra buttons when the mouse cursor hovers over them.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>an empty string - ""</b>.
		///	</p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_ButtonHoverCssClass")]
        public string ButtonHoverCssClass
        {
            get
            {
                return this.GetValue(ButtonHoverCssClassID, string.Empty);
            }
            set
            {
                this.SetValue(ButtonHoverCssClassID, WebTextEditor.ValidateCss(value));
            }
        }

        #endregion //ButtonHoverCssClass	
        
        #region ButtonPressedCssClass

        /// <summary>
        /// Gets/sets a CSS class to apply to the Editor's extra buttons when they are pressed by the user.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>an empty string - ""</b>.
		///	</p>
        /// </remarks>
        [DefaultValue("")]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_ButtonPressedCssClass")]
        [NotifyParentProperty(true)]
        public string ButtonPressedCssClass
        {
            get
            {
                return this.GetValue(ButtonPressedCssClassID, string.Empty);
            }
            set
            {
                this.SetValue(ButtonPressedCssClassID, WebTextEditor.ValidateCss(value));
            }
        }

        #endregion //ButtonPressedCssClass	

        #region ButtonDisabledCssClass

        /// <summary>
        /// Gets/sets a CSS class to apply to the Editor's extra buttons when they are disabled.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>an empty string - ""</b>.
		///	</p>
        /// </remarks>
        [DefaultValue("")]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_ButtonDisabledCssClass")]
        [NotifyParentProperty(true)]
        public string ButtonDisabledCssClass
        {
            get
            {
                return this.GetValue(ButtonDisabledCssClassID, string.Empty);
            }
            set
            {
                this.SetValue(ButtonDisabledCssClassID, WebTextEditor.ValidateCss(value));
            }
        }

        #endregion //ButtonDisabledCssClass	
        
        #region SpinWrap

        /// <summary>
        /// Gets/sets if to wrap the value when the editor is spun on the configured min and max values.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>false</b>.
		///	</p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_SpinWrap")]
        public bool SpinWrap
        {
            get
            {
                return this.GetValue(SpinWrapID, false);
            }
            set
            { 
                this.SetValue(SpinWrapID, value); 
            }
        }

        #endregion //SpinWrap	
        
        #region CellSpacing

        /// <summary>
        /// Gets/sets the spacing between the Editor and its extra buttons.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>0</b>.
		///	</p>
        /// </remarks>
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_CellSpacing")]
        [NotifyParentProperty(true)]
        [DefaultValue(0)]
        public int CellSpacing
        {
            get
            {
                return this.GetValue(CellSpacingID, 0);
            }
            set
            {
                this.SetValue(CellSpacingID, value);
            }
        }

        #endregion //CellSpacing	
        
        #region ListOfValues

        /// <summary>
        /// This property is NOT supported. It will be removed in future releases. Use the items/itemsSource +  jump keys/displayModeKey on the editor instead.
        /// list of values used for extended list selection
        /// </summary>
        [Editor("Infragistics.Web.UI.Design.StringListWithPipesUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_ListOfValues")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string ListOfValues
        {
            get
            {
                return this.GetValue(ListOfValuesID, string.Empty);
            }
            set
            {
                this.SetValue(ListOfValuesID, value );
            }
        }

        #endregion // ListOfValues	

        #region CustomButtonHotKeys

        /// <summary>
        /// Gets/sets the hotkeys for the custom button.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        ///     The <see cref="CustomButtonHotKeys"/> is a comma-separated list of key combinations, where 
        ///     key combinations are string representations of Web Browser KeyCode (in the format 
        ///     "Ctrl+Shift+Mouse1").
        /// </p>
		/// <p class="body">
		///		The default value is <b>"Ctrl+UpArrow,Ctrl+DownArrow,Ctrl+Space"</b>.
		///	</p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue(DefCustomButtonHotKeys)]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_CustomButtonHotKeys")]
        public string CustomButtonHotKeys
        {
            get
            {
                return this.GetValue(CustomButtonHotKeysID, DefCustomButtonHotKeys);
            }
            set
            {
                this.SetValue(CustomButtonHotKeysID, value);
            }
        }

        #endregion //CustomButtonHotKeys	

        #region InnerCssClass

        /// <summary>
        /// Gets/sets a CSS class to apply to the editor that is nested inside a larger editor. This only applies when <b>InlineRendering</b> is set to <b>true</b>.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>an empty string - ""</b>.
		///	</p>
        /// </remarks>
        [DefaultValue("")]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_InnerCssClass")]
        [NotifyParentProperty(true)]
        public string InnerCssClass
        {
            get
            {
                return this.GetValue(InnerCssClassID, string.Empty);
            }
            set
            {
                this.SetValue(InnerCssClassID, WebTextEditor.ValidateCss(value));
            }
        }

        #endregion //InnerCssClass	
        
        #region InnerFocusCssClass	

        /// <summary>
        /// Gets/sets a CSS class to apply to the editor that is nested inside a larger editor when it has focus. This only applies when <b>InlineRendering</b> is set to <b>true</b>.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>an empty string - ""</b>.
		///	</p>
        /// </remarks>
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_InnerFocusCssClass")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string InnerFocusCssClass
        {
            get
            {
                return this.GetValue(InnerFocusCssClassID, string.Empty);
            }
            set
            {
                this.SetValue(InnerFocusCssClassID, WebTextEditor.ValidateCss(value));
            }
        }
   
        #endregion // InnerFocusCssClass

        #region InnerHoverCssClass

        /// <summary>
        /// Gets/sets a CSS class to apply to the editor that is nested inside a larger editor when the mouse cursor hovers over the control. This only applies when <b>InlineRendering</b> is set to <b>true</b>.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>an empty string - ""</b>.
		///	</p>
        /// </remarks>
        [DefaultValue("")]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_InnerHoverCssClass")]
        [NotifyParentProperty(true)]
        public string InnerHoverCssClass
        {
            get
            {
                return this.GetValue(InnerHoverCssClassID, string.Empty);
            }
            set
            {
                this.SetValue(InnerHoverCssClassID, WebTextEditor.ValidateCss(value));
            }
        }
        
        #endregion //InnerHoverCssClass	
        
        #region ButtonSizeCssClass

        /// <summary>
        /// Gets/sets the size of the Editor's extra buttons. It is the CSS class that applies to the same aspects as the <b>ButtonSizeCssClass</b> property.
        /// </summary>
        /// <seealso cref="WebDataInput.ButtonSizeCssClass"/>
        /// <seealso cref="WebDateTimeEditor.ButtonSizeCssClass"/>
        /// <seealso cref="WebCalendar.ButtonSizeCssClass"/>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>an empty string - ""</b>.
		///	</p>
        /// <p class="note">
		///		<b>Note:</b> The control has a number of properties for setting the style of the drop 
        ///     down buttons - both for special buttons, like the spin and custom buttons, and for 
        ///     the dropdown button used with <see cref="Mask"/> EditAsType masks and the
        ///     <see cref="WebCalendar"/> and <see cref="InputType.Custom"/>. Those properties 
        ///     provide enough flexibility for over 99% of the cases, however not necessarily for 
        ///     all of them. There are times when you would need to set different values for the 
        ///     normal, pressed, hover and disabled states of the button. The previously mentioned 
        ///     properties might fall a bit short when you exceed the overall framework for the control 
        ///     and fiddle down the inner levels and the rendering itself. In such cases you would need
        ///     to also set the <see cref="ButtonHoverCssClass"/>, <see cref="ButtonPressedCssClass"/> 
        ///     and <see cref="ButtonDisabledCssClass"/> in comination with the rest.
		///	</p>
        /// <p class="note">
        ///     <b>Note:</b> The <b>TextEditorButtons</b> class is also used by the
        ///     <see cref="WebDateTimeEditor"/> control. 
        /// </p>
		/// </remarks>
        [DefaultValue("")]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_ButtonSizeCssClass")]
        [NotifyParentProperty(true)]
        public string ButtonSizeCssClass
        {
            get
            {
                return this.GetValue(ButtonSizeCssClassID, string.Empty);
            }
            set
            {
                this.SetValue(ButtonSizeCssClassID, value);
            }
        }

        #endregion //ButtonSizeCssClass	
        
        #region ButtonImgCssClass

        /// <summary>
        /// This property is not supported.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_ButtonImgCssClass")]
        public string ButtonImgCssClass
        {
            get
            {
                return this.GetValue(ButtonImgCssClassID, string.Empty);
            }
            set
            {
                this.SetValue(ButtonImgCssClassID, WebTextEditor.ValidateCss(value));
            }
        }

        #endregion //ButtonImgCssClass	
        
        #region SpinButtonsDisplay

        /// <summary>
        /// Gets/sets if the special automatic spin buttons are to be displayed,
        /// if so, was are they located on the Editor and which of them - the upper (up in the browser) or the lower (down in the browser).
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>None</b>.
		///	</p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue(ButtonDisplay.None)]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_SpinButtonsDisplay")]
        public ButtonDisplay SpinButtonsDisplay
        {
            get
            {
                return (ButtonDisplay)this.GetValue(SpinButtonsDisplayID, (int)ButtonDisplay.None);
            }
            set
            {
                this.SetValue(SpinButtonsDisplayID, (int)value);
            }
        }

        #endregion //SpinButtonsDisplay	
      
        #region CustomButtonDisplay
  
        /// <summary>
        /// Gets/sets where the custom button is to be displayed
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>Right</b>.
		///	</p>
        /// </remarks>
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_CustomButtonDisplay")]
        [NotifyParentProperty(true)]
        public ButtonDisplay CustomButtonDisplay
        {
            get
            {
                // When nothing is stored, the getter returns None regardless of
                // DefaultCustomButtonDisplay. A reset writes the owner default explicitly, so it
                // is stored rather than read back as missing.
                return (ButtonDisplay)this.GetValue(CustomButtonDisplayID, (int)ButtonDisplay.None );
            }
            set
            {
                this.SetValue(CustomButtonDisplayID, (int)value);
            }
        }

        /// <summary>
        /// Returns true if the should be serialized
        /// </summary>
        /// <returns>True if the property set by the user, otherwise false.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeCustomButtonDisplay()
        {
            // The baseline here is the owner-supplied DefaultCustomButtonDisplay field, not the
            // None the getter falls back to, so designer serialization follows the owner's
            // default.
            return this.CustomButtonDisplay != this.DefaultCustomButtonDisplay;
        }

        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ResetCustomButtonDisplay()
        {
            // When an owner is present, the designer is notified after the reset so the "Buttons"
            // property is refreshed in the design surface.
            this.CustomButtonDisplay = DefaultCustomButtonDisplay;
            if (this.owner != null)
                WebTextEditor.UpdateDesigner(this.owner, "Buttons");
        }

        #endregion // CustomButtonDisplay

        #region SpinDelay
        
        /// <summary>
        /// Gets/sets the number of milliseconds a mouse button will be kept pressed on any of the spin
        /// &quot;normal&quot; (that is - not with accelerated speed) spin buttons to start the continuous spin of the
        /// Editor after the first spin.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>200</b> milliseconds. Specify a value of -1 to meen never.
		///	</p>
        /// </remarks>
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_SpinDelay")]
        [DefaultValue(DefSpinDelay)]
        [NotifyParentProperty(true)]
        public int SpinDelay
        {
            get
            {
                // A value of -1 is documented as meaning the continuous spin never starts; the
                // value is not range-checked here.
                return this.GetValue(SpinDelayID, DefSpinDelay);
            }
            set
            {
                this.SetValue(SpinDelayID, value);
            }
        }

        #endregion //SpinDelay	
        
        #region SpeedUpRate

        /// <summary>
        /// Gets/sets how fast will be the continuous spin of the
        /// Editor after the first spin when a continuous spin from the regular (not accelerated) spin buttons starts.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>3</b> spins per second. Range: -3...6.
		///	</p>
        /// </remarks>
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_SpeedUpRate")]
        [NotifyParentProperty(true)]
        [DefaultValue(3)]
        public int SpeedUpRate
        {
            get
            {
                return this.GetValue(SpeedUpRateID, 3);
            }
            set
            {
                // Values are clamped into -3..6 instead of rejected, e.g. 10 is stored as 6 and -5
                // as -3, so assignments never throw.
                if (value < -3)
                    value = -3;

                if (value > 6)
                    value = 6;

                this.SetValue(SpeedUpRateID, value);
            }
        }

        #endregion //SpeedUpRate	
        
        #region SpinOnArrowKeys
        
        /// <summary>
        /// Gets/sets if to spin the Editor when the user presses the up/down arrows on the keyboard while an <b>Editor</b> displaying an editable content has focus.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>true</b>.
		///	</p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_SpinOnArrowKeys")]
        public bool SpinOnArrowKeys
        {
            get
            {
                return this.GetValue(SpinOnArrowKeysID, true);
            }
            set
            { 
                this.SetValue(SpinOnArrowKeysID, value); 
            }
        }

        #endregion //SpinOnArrowKeys	
       
        #region SpinOnReadOnly

        /// <summary>
        /// Gets/sets if spinning to be enabled even when the Editors are in read-only mode.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>false</b>.
		///	</p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_SpinOnReadOnly")]
        [DefaultValue(false)]
        public bool SpinOnReadOnly
        {
            get
            {
                return this.GetValue(SpinOnReadOnlyID, false);
            }
            set
            { 
                this.SetValue(SpinOnReadOnlyID, value); 
            }
        }

        #endregion //SpinOnReadOnly	
                
        #region EnsureFocus

        /// <summary>
        /// Gets/sets if to ensure that the actual Editor has focus when a spin button is clicked.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>false</b>.
		///	</p>
        /// </remarks>
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_EnsureFocus")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        public bool EnsureFocus
        {
            get
            {
                return this.GetValue(EnsureFocusID, false);
            }
            set
            { 
                this.SetValue(EnsureFocusID, value); 
            }
        }

        #endregion //EnsureFocus	
        
        #region InlineRendering

        /// <summary>
        /// Gets/sets if to render the Editor (with all of its buttons) not as one whole block, but inline inside the text.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>false</b>.
		///	</p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_InlineRendering")]
        [DefaultValue(false)]
        public bool InlineRendering
        {
            get
            {
                return this.GetValue(InlineRenderingID, false);
            }
            set
            { 
                this.SetValue(InlineRenderingID, value); 
            }
        }

        #endregion //InlineRendering	
        
        #region UpperSpinButton

        /// <summary>
        /// Gets the object that stores the configurable appearance of the upper spin button.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_UpperSpinButton")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TextImageButton UpperSpinButton
        {
            get
            {
                if (null == this._upperSpinButton)
                {
                    // The child inherits the parent's current tracking state, so a button first
                    // touched after TrackViewState still records its changes into view state.
                    _upperSpinButton = new TextImageButton(this.IsTrackingViewState);
                }

                return _upperSpinButton;
            }
        }

        /// <summary>
        /// Returns true if the UpperSpinButton should be serialized
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeUpperSpinButton()
        {
            // Only a created, non-empty button is serialized, so checking never forces the button
            // to be created.
            return null != this._upperSpinButton && false == this._upperSpinButton.IsEmpty;
        }

        /// <summary>
        /// Resets the object it assigns to UpperSpinButton
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetUpperSpinButton()
        {
            // Reset runs only when the button already holds data, which avoids creating the child
            // just to clear it.
            if (this.ShouldSerializeUpperSpinButton())
                this.UpperSpinButton.Reset();
        }

        #endregion //UpperSpinButton	
        
        #region LowerSpinButton

        /// <summary>
        /// Gets the object that stores the configurable appearance of the lower spin button.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_LowerSpinButton")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TextImageButton LowerSpinButton
        {
            get
            {
                if (null == _lowerSpinButton)
                {
                    _lowerSpinButton = new TextImageButton(IsTrackingViewState);
                }

                return _lowerSpinButton; 
            }
        }
        /// <summary>
        /// Returns true if the ustomButton should be serialized
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeLowerSpinButton()
        {
            return null != _lowerSpinButton && false == _lowerSpinButton.IsEmpty;
        }

        /// <summary>
        /// Resets the object it assigns to LowerSpinButton
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetLowerSpinButton()
        {
            if (ShouldSerializeLowerSpinButton())
                LowerSpinButton.Reset();
        }

        #endregion //LowerSpinButton	
        
        #region CustomButton	

        /// <summary>
        /// Gets the object that stores the configurable appearance of the custom button.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedDescription("LD_TextEditor_TextEditorButtons_CustomButton")]
        public TextImageButton CustomButton
        {
            get
            {
                if (null == _customButton)
                    _customButton = new TextImageButton(IsTrackingViewState);

                return _customButton;
            }
        }

        /// <summary>
        /// Returns true if the CustomButton should be serialized
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeCustomButton()
        {
            return null != _customButton && false == _customButton.IsEmpty;
        }

        /// <summary>
        /// Resets the object it assigns to CustomButton
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetCustomButton()
        {
            if (ShouldSerializeCustomButton())
                CustomButton.Reset();
        }

        #endregion //CustomButton	
        
        #endregion //Public Properties

        #endregion //Properties	

        #region List of Values Support

        /// <summary>
        /// Slices and returns a specific value of the configured phrases. Returns null if the configured phrases are not an array or the index is bigger than the number of configured phrases.
        /// </summary>
        /// <param name="index">The index of the phrase to return.</param>
        public string GetListValueAtIndex(int index)
        {
            string working = ListOfValues;

            if (working.Length == 0)
                return null;

            // Pipes separate items; a literal pipe inside an item is stored as "&pipe;" and
            // restored on read. An empty string is handled above, because Split would otherwise
            // yield one empty item.
            string[] phrases = working.Split('|');

            if (index >= phrases.Length || index < 0) 
                return null;

            // The "&pipe;" token is decoded only on read. An item that literally contains the text
            // "&pipe;" comes back as "|".
            return phrases [index].Replace("&pipe;", "|");
        }

        /// <summary>
        /// Sets a new value to the specific item inside a collection of pipe-separated values. Returns true if the operation is successfull. Returns false if the existing value is empty, 0-length string or the value is not an array or the index is bigger than the number of configured phrases.
        /// </summary>
        /// <param name="index">The index of the phrase to set.</param>
        /// <param name="value">The new value of the specified phrase.</param>
        public bool SetListValueAtIndex(int index, string value)
        {
            string working = ListOfValues;

            if (working.Length == 0)
                return false;

            string[] phrases = working.Split('|');

            if (index >= phrases.Length || index < 0)
                return false;

            // Encodes literal pipes so the list keeps the same item count after rejoining. A null
            // value is appended as nothing, leaving an empty item in that slot.
            phrases [index] = value == null ? null : value.Replace("|", "&pipe;");

			StringBuilder temp = new StringBuilder();
			bool needPipe = false;

            // The list is rebuilt with one pipe between items and no trailing pipe, so the item
            // count is unchanged, e.g. "a|b|c" with index 1 set to "x" gives "a|x|c".
            for (int i = 0; i < phrases.Length; i++)
            {
				if (needPipe)
					temp.Append('|');

				needPipe = true;

				temp.Append(phrases[i]);
            }

			ListOfValues = temp.ToString();

            return true;
        }

        /// <summary>
        /// Slices and returns a specific value of the configured phrases. Returns null if the configured phrases are not an array or the index is bigger than the number of configured phrases.
        /// </summary>
        /// <param name="index">The index of the phrase to return.</param>
        /// <param name="value">The value to insert at the specified position.</param>
        public void InsertListValueAtIndex(int index, string value)
        {
            // Value must be non-null, since Replace is called on it before any check.
            value = value.Replace("|", "&pipe;");

            string working = ListOfValues;

            // On an empty list the value becomes the single item, whatever the index.
            if (working.Length == 0)
            {
                ListOfValues = value;
                return;
            }

            string[] phrases = working.Split('|');

            int count = phrases.Length;

            // A negative index means append at the end, the same as any index at or beyond the
            // count.
            if (index < 0)
                index = count;

            StringBuilder output = new StringBuilder();

			bool needPipe = false;
            for (int i = 0; i < count; i++)
            {
                if ( needPipe )
					output.Append('|');
                
				needPipe = true;
				
				// The new item goes before the existing item at that index, e.g. inserting "x" at
				// 1 into "a|b" gives "a|x|b".
				if ( i == index )
				{
					output.Append(value);
					output.Append('|');
				}

                output.Append(phrases[i]);
            }

            // An index at or past the end appends after the last item, e.g. inserting "x" at 5
            // into "a|b" gives "a|b|x". needPipe is true here because count is at least 1.
            if (index >= count)
            {
                if (needPipe)
					output.Append('|');

                output.Append(value);
            }

			ListOfValues = output.ToString();
        }

        /// <summary>
        /// Removes a value at specific position from a collection of pipe-separated values. Returns true if the operation is successfull. Returns false if the existing value is empty, 0-length string or the value is not an array or the index is bigger than the number of configured phrases.
        /// </summary>
        /// <param name="index">The index of the phrase to remove.</param>
        public bool RemoveListValueAtIndex(int index)
        {
            string working = ListOfValues;

            if (working.Length == 0)
                return false;

            string[] phrases = working.Split('|');

            if (index >= phrases.Length || index < 0)
                return false;

            StringBuilder output = new StringBuilder();
			bool needPipe = false;

            for (int i = 0; i < phrases.Length; i++)
            {
                // Skipping the removed item while keeping needPipe false until the first kept item
                // means removing index 0 does not leave a leading pipe, e.g. "a|b" becomes "b".
                if (i != index)
                {
					if ( needPipe )
						output.Append('|');

					needPipe = true;

					output.Append(phrases[i]);
                }
            }

			// Removing the only item leaves an empty string, which the other list methods treat as
			// no list.
			ListOfValues = output.ToString();

            return true;
        }

        /// <summary>
        /// Removes all occurances of some value from a collection of pipe-separated values. The matching is done on fully case sensitive basis. Returns the number of occurances of the value that were removed from the list. Returns -1 if the existing value is empty, 0-length string or the value is not an array.
        /// </summary>
        /// <param name="value">The value to remove from the list of values.</param>
        public int RemoveListValue(string value)
        {
            string working = ListOfValues;
            
            // An empty list returns 0 here, even though the summary says -1.
            if (working.Length == 0)
                return 0;

            string[] phrases = working.Split('|');

            // Value must be non-null. It is encoded the same way as the stored items so an item
            // containing a pipe can match. The comparison is ordinal and case-sensitive.
            value = value.Replace("|", "&pipe;");

            int removalCount = 0;
            StringBuilder output = new StringBuilder();
			bool needPipe = false;

            for (int i = 0; i < phrases.Length; i++)
            {
                if (phrases[i].Equals(value))
                {
                    removalCount++;
                    continue;
                }
                
				if ( needPipe )
					output.Append('|');

				needPipe = true;

				output.Append(phrases[i]);
			}

			// The list is written back only when something was removed, so a miss does not store
			// the value or mark it as changed.
			if (removalCount > 0)
                ListOfValues = output.ToString();

            return removalCount;
        }
    
        #endregion // List of Values Support

		#region ToString

        /// <summary>
        /// Returns a string that represents the state of the object
        /// </summary>
        public override string ToString()
        {
            string str = SR.GetString("LS_TextEditor_TextEditorButtons_ToString");
            
            // The localized format is applied only when both placeholders are present, so a
            // translated resource without them is returned as is and never throws FormatException.
            if (str.IndexOf("{0}") >= 0 && str.IndexOf("{1}") >= 0)
                str = string.Format(str, 
                    this.SpinButtonsDisplay.ToString(),
                    this.CustomButtonDisplay.ToString());

            return str;
        }

		#endregion //ToString

        #region IsEmpty
        /// <summary>
        /// Returns a boolean indicating if there are any user-assigned properties set on this object
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // A configured spin button makes the whole object non-empty even when
                // IsDataPossible is false, so that check only applies to the parent's own values.
                if (this.ShouldSerializeUpperSpinButton() || this.ShouldSerializeLowerSpinButton())
                    return false;

                if ( !this.IsDataPossible )
                    return true;

                // Every default named here must match the getter defaults and DefaultValue
                // attributes above. If a new property is added without being listed here, the
                // object can report empty while holding data.
                return this.SpinDelay == DefSpinDelay &&
                    this.SpeedUpRate == 3 &&
                    this.SpinOnArrowKeys && !this.SpinOnReadOnly &&
                    !this.EnsureFocus && this.SpinButtonsDisplay == ButtonDisplay.None &&
                    !this.InlineRendering && !this.SpinWrap &&
                    this.CellSpacing == 0 &&
                    this.ButtonCssClass.Length <= 0 && this.ButtonHoverCssClass.Length <= 0 &&
                    this.ButtonPressedCssClass.Length <= 0 && this.ButtonDisabledCssClass.Length <= 0 &&
                    this.ButtonSizeCssClass.Length <= 0 && this.ButtonFocusCssClass.Length <= 0 && 
                    this.InnerCssClass.Length <= 0 && this.InnerHoverCssClass.Length <= 0 && 
                    this.InnerFocusCssClass.Length <= 0 && this.ListOfValues.Length <= 0 &&
                    this.CustomButtonDisplay == this.DefaultCustomButtonDisplay &&
                    this.CustomButtonHotKeys.Equals(DefCustomButtonHotKeys);
            }
        } 
        #endregion //IsEmpty

        #region Save/Load View State

        #region SaveViewState

        /// <summary>
        /// Returns an object that represents the current state of Web Scroll Panel class
        /// </summary>
        protected override object SaveViewState()
        {
            object value = base.SaveViewState();

            // Slot layout: 0 is the base state, 1 the upper spin button, 2 the lower spin button,
            // 3 the custom button. LoadViewState reads the same indexes, so both methods must
            // change together.
            object[] state = new object[4];
            bool hasState = false;

            // Only buttons that were already created are saved; reading the public property here
            // would create empty children just to save them.
            if (null != this._upperSpinButton)
            {
                state[1] = ((IStateManager)this._upperSpinButton).SaveViewState();

                if (null != state[1])
                    hasState = true;
            }

            if (null != this._lowerSpinButton)
            {
                state[2] = ((IStateManager)this._lowerSpinButton).SaveViewState();

                if (null != state[2])
                    hasState = true;
            }

            if (null != this._customButton)
            {
                state[3] = ((IStateManager)this._customButton).SaveViewState();

                if (null != state[3])
                    hasState = true;
            }

            // When no child button produced state, the plain base state is returned unwrapped,
            // which keeps view state small for the common case of untouched buttons. LoadViewState
            // depends on this exact shape.
            if (!hasState)
                return value;

            state[0] = value;

            return state;
        }

        #endregion //SaveViewState

        #region LoadViewState

        /// <summary>
        /// This method restores the object's state
		/// </summary>
		/// <param name="savedState"></param>
		/// <returns>N/A</returns>
        protected override void LoadViewState(object savedState)
        {
            // A null saved state means nothing was stored for this object or its buttons, so the
            // base state is left untouched.
            if (null == savedState)
                return;

            object value = savedState;

            object[] state = savedState as object[];

            // SaveViewState returns a four-slot array only when at least one child button had
            // state; otherwise it returns the base state alone. The length check tells the two
            // shapes apart, so a base state that is itself a four-element object array would be
            // read as the combined form.
            if (null != state && state.Length == 4)
            {
                // Slot 0 holds the base state and may be null when only child buttons had changes;
                // the null check below skips the base load in that case.
                value = state[0];

                // Reading the UpperSpinButton property creates the child on demand, so a button
                // that carried state on the previous request is recreated before its state is
                // applied.
                if (null != state[1])
                    ((IStateManager)UpperSpinButton).LoadViewState(state[1]);
                
                if (null != state[2])
                    ((IStateManager)LowerSpinButton).LoadViewState(state[2]);

                if (null != state[3])
                    ((IStateManager)CustomButton).LoadViewState(state[3]);
            }

            if (null != value)
                base.LoadViewState(value);
        }

        #endregion //LoadViewState

        #region TrackViewState

        /// <summary>
        /// Tells this class's ViewState object to track its changes.
        /// </summary>
        protected override void TrackViewState()
        {
            // Tracking the children goes through the public properties, so all three buttons are
            // created here even if never configured. Buttons created later still start tracking,
            // because they take IsTrackingViewState at creation.
            base.TrackViewState();

            ((IStateManager)UpperSpinButton).TrackViewState();
            ((IStateManager)LowerSpinButton).TrackViewState();
            ((IStateManager)this.CustomButton).TrackViewState();
        }

        #endregion //TrackViewState

        #endregion //Save/Load View State
    }

    /// <summary>
    /// Class that configures the appearance of the spin and custom buttons.
    /// </summary>
    public class TextImageButton : DisabledImageButton
    {
        #region Constants

        /// <summary>
        /// This key shares the store with keys used by the DisabledImageButton base, so it must not
        /// collide with them.
        /// </summary>
        private const string TextID = "A2";

        #endregion //Constants

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        internal TextImageButton(bool trackViewState)
            : base(trackViewState)
        {
        }

        #endregion //Constructor

		#region Properties

		#region Public Properties

        #region Text

        /// <summary>
        /// Gets/sets the caption of the Editor's extra button are not rendered if this property is set.
        /// </summary>
        /// <remarks>
        /// <p class="body">
		///		The default value is <b>an empty string - ""</b>.
		///	</p>
        /// </remarks>
        [LocalizedDescription("LD_TextEditor_SpinButton_Text")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string Text
        {
            get
            {
                return this.GetValue(TextID, string.Empty);
            }
            set
            {
                this.SetValue(TextID, value);
            }
        }

        #endregion // Text

		#region Visible

		/// <summary>
		/// Returns or sets a value indicating whether a Web server control is visible to browsers (requesting earlier versions than 4.0 and not w/in an Html Editor).
		/// </summary>
		/// <remarks>
		/// <param name="Valid for rendering down-level (earlier browser versions and Html Editor)">
		/// <p class="body">
		///		The default value is <b>true</b>.
		///	</p>
		/// </param>
		/// </remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{			
				base.Visible = value;			
			}
		}

		#endregion //Visible	

		#endregion //Public Properties

		#endregion //Properties	
  
        #region IsEmpty	

        /// <summary>
        /// Returns a boolean indicating if there are any user-assigned properties set on this object
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // When no data can be stored, the button always counts as empty, whatever its
                // Text.
                if (false == this.IsDataPossible)
                    return true;

                return base.IsEmpty && 
					this.Text.Length <= 0;
            }
        }

		#endregion //IsEmpty
    }
}
