namespace Infragistics.WebUI.UltraWebToolbar
{
    using System;
	using System.ComponentModel;
	using System.Web.UI;
	using Infragistics.WebUI.Shared;
	using Infragistics.WebUI.Design;
	using System.Drawing.Design;
    using System.Web.UI.WebControls;
    using ImageAlign = System.Web.UI.WebControls.ImageAlign;
    
	/// <summary>
	/// Represents a TBarButton
	/// </summary>	
	public class TBarButton : TBFocusable, IStateManager, ITBarButton
	{
        // The style objects.
        //
        internal Style style;
        internal Style hoverStyle;
        internal Style selectedStyle;
		protected EventFactory eventFactory;
        bool defaultImageSpecified;
        bool selectedImageSpecified;
        bool hoverImageSpecified;
        bool disabledImageSpecified;
        private IButtonImagePropertyProvider mBippImpl;
        private ButtonImageUrls _images;
        private bool _imagesResolverAssigned;
        internal string DefaultClassName;
        internal string HoverClassName;
        internal string SelectedClassName;
        
        #region SharePoint Designer
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IButtonImagePropertyProvider bippImpl
        {
            get { return this.mBippImpl; }
			// reset the changeTracker when bippIpl is set. This way if the developer changes bippIpl midway, the
        	// change tracker is accurate based on the impl being referenced.
			set 
			{ 
				 // When the provider requires change indicators, it gets a snapshot of the four
				 // "specified" flags. Setting an image URL afterwards does not update the
				 // snapshot, so set this after the images are configured.
				 mBippImpl = value; 
				 if ( mBippImpl != null && mBippImpl.RequiresChangeIndicators)
				 {
				 	mBippImpl.SpecifiedFlags = new SpecifiedFlagProvider(this.defaultImageSpecified, 
				        this.selectedImageSpecified, this.hoverImageSpecified, this.disabledImageSpecified);
				 }
			}
        }

        /// <summary>
        /// Holds an immutable copy of which image URLs were set explicitly when bippImpl was
        /// assigned.
        /// </summary>
        class SpecifiedFlagProvider : IButtonImagePropertySpecifiedFlagProvider
        {
            bool		 mDefaultImageSpecified;
            bool		 mSelectedImageSpecified;
            bool		 mHoverImageSpecified;
            bool		 mDisabledImageSpecified;
        	
            public SpecifiedFlagProvider(bool defaultImageSpecified, bool selectedImageSpecified, bool hoverImageSpecified, bool disabledImageSpecified)
            {
                mDefaultImageSpecified = defaultImageSpecified;
                mSelectedImageSpecified = selectedImageSpecified;
                mHoverImageSpecified = hoverImageSpecified;
                mDisabledImageSpecified = disabledImageSpecified;
            }
			
            public bool IsDefaultImageSpecified { get { return mDefaultImageSpecified; } }
            public bool IsSelectedImageSpecified { get { return mSelectedImageSpecified; } }
            public bool IsHoverImageSpecified { get { return mHoverImageSpecified; } }
            public bool IsDisabledImageSpecified { get { return mDisabledImageSpecified; } }
        }
        #endregion

        /// <summary>
		/// Constructor
		/// </summary>
		public TBarButton() : base()
		{
            Initialize( );
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="text">Text displayed as the button caption.
		/// </param>
		public TBarButton(string text) : base() 
		{
			// Tracking starts before Text is assigned, so the caption is marked dirty and saved
			// with view state. The parameterless constructor does not start tracking.
			this.TrackViewState();
			this.Text = text;
			Initialize( );
		}
        private void Initialize( )
        {
           
            eventFactory = Infragistics.WebUI.UltraWebToolbar.EventFactory.CreateFactory( typeof(ButtonEvent) );

            // Auto-create the styles so that validators can work with them.
            Style style = this.DefaultStyle;
            Style style2 = this.HoverStyle;
            Style style3 = this.SelectedStyle;
        }

        #region AutoProperties

		
		#region Pressed method
		/// <summary>
		/// Method is used to press (or release) the button.
		/// </summary>
		/// <param name="state">Pass true to press the button, pass false to
		/// release (un-press) the button.
		/// </param>
		public void Pressed( bool state ) 
		{
            this.Selected = state;
		}
		#endregion Pressed method
		
		#region AutoPostback

		/// <summary>
		/// Determines, whether or not a button should cause postback when clicked.
		/// </summary>
		[ DefaultValue(true)]
		[ LocalizedDescription("LD_UltraWebToolbar_P_Button_AutoPostback") ]
		[ LocalizedCategory("LC_Behavior") ]
		[NotifyParentProperty(true)]
		public bool AutoPostBack
		{
			get
			{
				object val = ViewState["AutoPost"];
				// A missing entry means true. The stored value is a boxed bool, so any other type
				// would throw on the cast.
				return ( null == val ) || ( (bool)val );
			}
			set
			{
				ViewState["AutoPost"] = value;
			}
		}

		#endregion AutoPostBack

		#region Enabled

		/// <summary>
		/// Determines whether or not the button is enabled, or disabled.
		/// </summary>
		[ DefaultValue(true)]
		[ LocalizedDescription("LD_UltraWebToolbar_P_Enabled") ]
		[ LocalizedCategory("LC_Behavior") ]
		[ NotifyParentProperty(true)]
		public bool Enabled
		{
			get
			{
				object val = ViewState["Enabled"];
				return ( null == val ) || ( (bool)val );
			}
			set
			{
				UltraWebToolbar tb = this.ToolBar;

				// if the toolbar or any of its ancestors is Enabled = false,
				// don't allow enabling this button
				if ( tb != null && !tb.HasNotInitialized  && 
					( tb.Site == null || !tb.Site.DesignMode ) &&
					value && !tb.Enabled )
					throw new System.InvalidOperationException( SR.GetString("LE_V2_EnableItemOnDisabledToolBar") );
								
				ViewState["Enabled"] = value;
			}
		}


		/// <summary>
		/// Remembers the current Enabled value under "oldEnabled" and then disables the button.
		/// Setting false never triggers the toolbar check above.
		/// </summary>
		internal void SaveEnabled( )
		{
			this.ViewState["oldEnabled"] = this.Enabled;
			this.Enabled = false;
		}

		/// <summary>
		/// Writes directly to ViewState instead of going through the setter, so restoring true is
		/// not blocked by a toolbar that is still disabled. "oldEnabled" is cleared so that a
		/// second call does nothing.
		/// </summary>
		internal void LoadEnabled( )
		{
			object val = this.ViewState["oldEnabled"];
			if ( val != null )
			{
				this.ViewState["Enabled"] = (bool)val;
				this.ViewState["oldEnabled"] = null;
			}
		}
		#endregion Enabled

		#region Selected

		/// <summary>
		/// Determines whether or not the button is selected (toggle button)
		/// </summary>
		[ DefaultValue(false)]
		[ LocalizedDescription("LD_UltraWebToolbar_P_Selected") ]
		[ LocalizedCategory("LC_Behavior") ]
		[ NotifyParentProperty(true)]
		public bool Selected   
		{
			// Any non-bool value, including a missing entry, reads as false. Group logic removes
			// the "C" key from the other buttons rather than storing false.
			get
			{
				object val = ViewState["C"];
                if (!(val is bool))
                    return false;
				return (bool)val;
			}
			set
			{
				// needSet is taken before the write, so the group and post-change work below runs
				// only when the value actually changes. Setting the same value again leaves the
				// other buttons in the group untouched.
				bool  needSet = value != this.Selected;

				ViewState["C"] = value;

				// Done here when the button's Pressed method is called so that the
				// change to the toolbar is tracked.
				if ( Parent is TBButtonGroup )
				{
					TBButtonGroup  bg     = (TBButtonGroup)Parent;
					UltraWebToolbar         tb     = this.ToolBar;

					if  ( needSet && bg != null && tb != null )
					{
						if ( value )
						{
							// Pressing one button in a group clears "C" on every other button in
							// that group, so at most one stays selected. Releasing a button does
							// not touch its siblings.
							foreach ( TBarButton _btn1  in bg.Buttons )
							{
								if ( _btn1 != this ) 
								{
									_btn1.ViewState.Remove("C");
								}
							}
						}
	                
						// If toolbar has postchangevalidate then this button's change is posted-back.
						if ( PostChange.On == tb.postChangeValidate   )
						{
							tb.postChangeState = bg.postChangeState = PostChange.On;
							postChangeState    = value ? PostChange.WasTrue: PostChange.WasFalse;
						}
					}
				}
                else if ( needSet )
                {
                    // A button outside a group has no siblings to clear, but its change is still
                    // flagged for post-change validation in the same way.
                    UltraWebToolbar tb = this.ToolBar;
                    if ( null != tb && PostChange.On == tb.postChangeValidate )
                    {
                        tb.postChangeState = PostChange.On;
                        postChangeState = value ? PostChange.WasTrue : PostChange.WasFalse;
                    }
                }
			}
		}
		#endregion Selected

        #region Text

		/// <summary>Text associated with this button.</summary>
		/// <remarks>
		/// <para class="body">This property can be set to a string, which will be displayed
		/// on the button and/or its tooltip.</para>
		/// </remarks>
		[ DefaultValue("")]
		[ Localizable(true)]
		[ LocalizedDescription("LD_UltraWebToolbar_P_Text") ]
		[ LocalizedCategory("LC_Appearance") ]
		[ NotifyParentProperty(true)]
		public string Text
		{
			get
			{
				object val = ViewState["Text"];

				if ( val != null )
					return (string) val;
				else
					return string.Empty;
			}
			set
			{
				ViewState["Text"] = value;
			}
		}

        #endregion Text

		#region Image

		/// <summary>URL of the default button image.</summary>
		/// <remarks>
		/// <para class="body">This property should provide the URL of the image you want to
		/// display as the toolbar button image when the button is inactive.  (Note that
		/// you must specify both a <b>Width</b> and <b>Height</b> to have the image appear
		/// on the button.)</para>
		/// </remarks>
		[ Browsable(false)]
		[ Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)) ]
		[ FileEditorType(FileTypes.Image) ]
		[ LocalizedDescription("LD_UltraWebToolbar_P_Image") ]
		[ LocalizedCategory("LC_Images") ]
		[ NotifyParentProperty(true)]
		[ UrlProperty() ]
		public string Image
		{
			get { return this.Images.DefaultImage.Url; }
			set 
			{
				// Marks the URL as explicitly set even when the value is null or empty. ResetImage
				// is the only thing that clears the flag.
				this.defaultImageSpecified = true;
				this.Images.DefaultImage.Url = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetImage()
		{
			defaultImageSpecified = false;
			Images.DefaultImage.Reset();
		}

		#endregion Image

		#region NEW RESET METHODS

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDisabledImage()
		{
			disabledImageSpecified = false;
			Images.DisabledImage.Reset();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSelectedImage()
		{
			selectedImageSpecified = false;
			Images.SelectedImage.Reset();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHoverImage()
		{
			hoverImageSpecified = false;
			Images.HoverImage.Reset();
		}

        #endregion

		#region TargetFrame

		/// <summary>Specifies the target window (or frame) for the TargetURL.</summary>
		/// <remarks>
		/// <para class="body">Use this property to specify where you want to target the mainpage
		/// that the TargetURL is pointing to. For example, in a frameset, you can specify
		/// which frame the browser should use to display the URL.</para>
		/// </remarks>
		[ LocalizedDescription("LD_UltraWebToolbar_P_TargetFrame") ]
		[ LocalizedCategory("LC_Behavior") ]
		public string TargetFrame
		{
			get
			{
				object val = ViewState["TargetFrame"];

				if ( val != null )
					return (string)val;
				else
					return null;
			}
			set
			{
				ViewState["TargetFrame"] = value;
			}
		}

		#endregion TargetFrame

		#region TargetURL

		/// <summary>Specifies the URL to which the button points.</summary>
		/// <remarks>
		/// <para class="body">This property can be set to a valid URL to enable redirection
		/// to that URL when the button is pressed.  Once the button  is clicked, the
		/// UltraWebToolbar will redirect the browser to the page indicated by this 
		/// property.</para>
		/// </remarks>
		[ LocalizedDescription("LD_UltraWebToolbar_P_TargetURL") ]
		[ LocalizedCategory("LC_Behavior") ]
		public string TargetURL
		{
			get
			{
				object val = ViewState["TargetURL"];
				if ( val != null )
					return (string)val;
				else
					return null;
			}
			set
			{
				ViewState["TargetURL"] = value;
			}
		}
		#endregion TargetURL

		#region DisabledImage

		/// <summary>URL of the button image to be shown when button is inactive.</summary>
		/// <remarks>
		/// <para class="body">This property should provide the URL of the image you want to
		/// display as the toolbar button image when the button is disabled (i.e., its
		/// <b>Enabled</b> property is set to false).  (Note that you must specify both
		/// a <b>Width</b> and <b>Height</b> to have the image appear on the button.)</para>
		/// </remarks>
		[ Browsable(false)]
		[ Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)) ]
		[ FileEditorType(FileTypes.Image) ]
		[ LocalizedDescription("LD_UltraWebToolbar_P_DisabledImage") ]
		[ LocalizedCategory("LC_Images") ]
		[ NotifyParentProperty(true)]
		[ UrlProperty() ]
		public string DisabledImage
		{
			get { return this.Images.DisabledImage.Url; }
			set 
			{
				disabledImageSpecified = true;
				Images.DisabledImage.Url = value;
			}
		}
		#endregion DisabledImage
        
		#region HoverImage

		/// <summary>URL of the button image to be shown when the mouse hovers over the
		/// button.</summary>
		/// <remarks>
		/// <para class="body">This property should provide the URL of the image you want to
		/// display as the toolbar button image when the button is hovered over--that is,
		/// when the mouse is over the button.  (Note that you must specify both a <b>Width</b>
		/// and <b>Height</b> to have the image appear on the button.)</para>
		/// </remarks>
		[ Browsable(false)]
		[ Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)) ]
		[ FileEditorType(FileTypes.Image) ]
		[ LocalizedDescription("LD_UltraWebToolbar_P_HoverImage") ]
		[ LocalizedCategory("LC_Images") ]
		[ NotifyParentProperty(true)]
		[ UrlProperty() ]
		public string HoverImage
		{
			get { return this.Images.HoverImage.Url; }
			set 
			{
				hoverImageSpecified = true;
				Images.HoverImage.Url = value;
			}
		}
		#endregion HoverImage

		#region SelectedImage

		/// <summary>URL of the button image to be shown when the button is marked as
		/// selected.</summary>
		/// <remarks>
		/// <para class="body">This property should provide the URL of the image you want to
		/// display as the toolbar button image when the button is selected--that is,
		/// when its <b>Select</b> property is set to true.  (Note that you must
		/// specify both a <b>Width</b> and <b>Height</b> to have the image appear
		/// on the button.)</para>
		/// </remarks>
		[ Browsable(false)]
		[ Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)) ]
		[ FileEditorType(FileTypes.Image) ]
		[ LocalizedDescription("LD_UltraWebToolbar_P_SelectedImage") ]
		[ LocalizedCategory("LC_Images") ]
		[ NotifyParentProperty(true)]
		[ UrlProperty() ]
		public string SelectedImage
		{
			get { return this.Images.SelectedImage.Url; }
			set 
			{ 
				selectedImageSpecified = true;
				Images.SelectedImage.Url = value;
			}
		}
		#endregion SelectedImage

        #region Images

		/// <summary>
		/// Specifies all the image urls associated with the button.
		/// </summary>
		[ LocalizedDescription("LD_TBarButton_P_Images") ]
		[ LocalizedCategory("LC_Images") ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[ DefaultValue("") ]
		[ NotifyParentProperty(true)]
		[ PersistenceMode(PersistenceMode.InnerProperty) ]
		[ TypeConverter( typeof( ExpandableObjectConverter ) ) ]
#pragma warning disable 1591, 618
		public ButtonImageUrls Images
#pragma warning restore 1591, 618
		{
			get 
			{
				// Created lazily with the current tracking state. SaveViewState and TrackViewState
				// check the field rather than this getter, so they do not build it.
				if ( null == _images )
				{
					_images = new ButtonImageUrls(IsTrackingViewState);
				}
				return _images; 
			}

		}

		/// <summary>Specifies the tooltip for this button.</summary>
		/// <remarks>
		/// <para class="body">You can use this property to set the tooltip for the button.
		/// The tooltip is typically a descriptive name of the button, or other string
		/// indicating the button's function.  The tooltip appears when the user hovers the
		/// mouse cursor over the button.</para>
		/// </remarks>
		[ Localizable(true)]
		[ LocalizedDescription("LD_UltraWebToolbar_P_ToolTip") ]
		[ LocalizedCategory("LC_Behavior") ]
		[NotifyParentProperty(true)]
		public virtual string ToolTip
		{
			get
			{
				object val = ViewState[ "ToolTip" ];
				if ( null != val )
					return (string)val;
				else
					return null;
			}
			set
			{
				ViewState["ToolTip"] = value;
			}
		}

		#endregion ToolTip

		#region ImageAlign

		/// <summary>Specifies the alignment of the image in the button relative to its text.</summary>
		/// <remarks>
		/// <para class="body">Use this property, which can be set to one of the
		/// <b>ImageAlign</b> enumeration members, to align images (within button bounds)
		/// relative to the text on the button.  (Note: for this property to work
		/// properly, you also must specify values for <b>Width</b> and <b>Height</b>.)</para>
		/// </remarks>
		[ DefaultValue(ImageAlign.AbsMiddle)]
		[ LocalizedDescription("LD_UltraWebToolbar_P_ImageAlign") ]
		[ LocalizedCategory("LC_Appearance") ]
		[ NotifyParentProperty(true)]
		public ImageAlign ImageAlign
		{
			get
			{
				object val = ViewState["ImageAlign"];
				if ( val != null )
					return (ImageAlign)val;
				else
					return ImageAlign.AbsMiddle;
			}
			set
			{
				ViewState["ImageAlign"] = value;
			}
		}

		#endregion ImageAlign

		#region ToggleButton

		/// <summary>Determines whether or not the button is a toggle button.</summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> If the <b>ToggleButton</b> property is not set
		/// to true, the button will always act as plain button.</para>
		/// </remarks>
		[ DefaultValue(false)]
		[ LocalizedDescription("LD_UltraWebToolbar_P_ToggleButton") ]
		[ LocalizedCategory("LC_Behavior") ]
		public bool ToggleButton
		{
			get
			{
				object oVal = this.ViewState[ "ToggleButton" ];
				// A missing entry means false, which gives a plain, non-toggle button.
				return null != oVal && (bool) oVal;
			}
			set
			{
				this.ViewState[ "ToggleButton" ] = value;
			}
		}

		#endregion ToggleButton

		#region TargetUrlTriggerMode

		/// <summary>Specifies when the button triggers the <b>TargetURL</b> redirect.</summary>
		/// <remarks>
		/// <para class="body">This property, which can be set to any of the
		/// <b>TargetUrlTriggerMode</b> enumeration members, specifies the situation in
		/// which this button's <b>TargetURL</b> is triggered.  If set to
		/// <b>OnToggleSelectOff</b>, the URL is triggered when the button is not a toggle
		/// button, or when it is a toggle button and is de-selected (i.e., it was previously,
		/// selected, possibly for another button URL).  If set to
		/// <b>OnToggleSelectOn</b>, the URL is triggered only when the button is a toggle
		/// button and it is selected.</para>
		/// </remarks>
		[ DefaultValue(TargetUrlTriggerMode.OnToggleSelectOff)]
		[ LocalizedDescription("LD_UltraWebToolbar_P_TargetUrlTriggerMode") ]
		[ LocalizedCategory("LC_Behavior") ]
		public TargetUrlTriggerMode TargetUrlTriggerMode
		{
			get
			{
				object oVal = this.ViewState[ "TargetTrigger" ];

				if ( null != oVal )
					return (TargetUrlTriggerMode)oVal;
				else
					return TargetUrlTriggerMode.OnToggleSelectOff;
			}
			set
			{
				this.ViewState[ "TargetTrigger" ] = value;
			}
		}

		#endregion TargetUrlTriggerMode
							
        #endregion AutoProperties


        #region INTERFACE IMPLEMENTATION
 
        TBarButton ITBarButton.Button
        {
            get
            {
                return this;
            }
        }

        #endregion INTERFACE IMPLEMENTATION


        #region VIRTUAL OVERRIDES of TBFOCUSABLE

        protected internal override bool HasDefaultImage
        {
            get { return this.Image != null && this.Image.Length > 0; }
        }

        protected internal override bool HasHoverImage
        {
            get { return this.HoverImage != null && this.HoverImage.Length > 0; }
        }

        protected internal override bool HasSelectedImage
        {
            get { return this.SelectedImage != null && this.SelectedImage.Length > 0; }
        }

        protected internal bool HasDisabledImage
        {
            get { return this.DisabledImage != null && this.DisabledImage.Length > 0; }
        }

        /// <summary>
        /// When a bippImpl is assigned, it supplies every state image and the URL properties are
        /// ignored. Note that HasDefaultImage and the other Has checks still test the URL
        /// properties.
        /// </summary>
        protected internal override string GetDefaultImage()
        {
            if (this.bippImpl != null)
                return this.bippImpl.GetDefaultImage();
            return Image;
        }
        protected internal override string GetSelectedImage()
        {
            if (this.bippImpl != null)
                return this.bippImpl.GetSelectedImage();
            return this.SelectedImage;
        }
        protected internal override string GetHoverImage()
        {
            if (this.bippImpl != null)
                return this.bippImpl.GetHoverImage();
            return this.HoverImage;
        }
        protected internal virtual string GetDisabledImage()
        {
            if (this.bippImpl != null)
                return this.bippImpl.GetDisabledImage();
            return this.DisabledImage;
        }


        #region Styles

		// Style Properties ////

		#region DefaultStyle

		/// <summary>Specifies the default style (appearance properties) for this button.</summary>
		/// <remarks>
		/// <para class="body">Use this property to specify the button's appearance (the button
		/// style attributes) when the button is not hovered over or selected.</para>
		/// </remarks>
        [Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ LocalizedDescription("LD_UltraWebToolbar_P_DefaultStyle") ]
		[ LocalizedCategory("LC_Appearance") ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[ PersistenceMode(PersistenceMode.InnerProperty) ]
		[ NotifyParentProperty(true)]
        [ TypeConverter( typeof( ExpandableObjectConverter ) ) ]
        public Style DefaultStyle
		{
			get
			{
				if (this.style == null)
				{
					this.style = new Style();					
					if ( ( (IStateManager)this ).IsTrackingViewState ) 
						( (IStateManager)this.style ).TrackViewState();
				}
				return this.style;
            
			}
			set
			{
				style = value;
			}
		}

		#endregion DefaultStyle

		#region HoverStyle

		/// <summary>Specifies the hover style (appearance properties) for this button.</summary>
		/// <remarks>
		/// <para class="body">Use this property to specify the button's appearance (the button
		/// style attributes) when the mouse is positioned over the button.</para>
		/// </remarks>
		[LocalizedDescription("LD_UltraWebToolbar_P_HoverStyle")]
		[ Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)) ]
		[ LocalizedCategory("LC_Appearance") ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[ PersistenceMode(PersistenceMode.InnerProperty) ]
		[ NotifyParentProperty(true)]
		[ TypeConverter( typeof( ExpandableObjectConverter ) ) ]
		public Style HoverStyle
		{
			get
			{
				if (this.hoverStyle == null)
				{
					this.hoverStyle = new Style();
					if ( ( (IStateManager)this ).IsTrackingViewState ) 
						( (IStateManager)this.hoverStyle ).TrackViewState();
				}
				return this.hoverStyle;
			}
			set
			{
				hoverStyle = value;
			}
		}
		#endregion HoverStyle

		#region SelectedStyle

		/// <summary>Specifies the style (appearance properties) for this button when in its
		/// selected state.</summary>
		/// <remarks>
		/// <para class="body">Use this property to specify the button's appearance (the button
		/// style attributes) when the button has been selected by the user.</para>
		/// </remarks>
		[ LocalizedDescription("LD_UltraWebToolbar_P_SelectedStyle") ]
		[ Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)) ]
		[ LocalizedCategory("LC_Appearance") ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[ PersistenceMode(PersistenceMode.InnerProperty) ]
		[ NotifyParentProperty(true)]
		[ TypeConverter( typeof( ExpandableObjectConverter ) ) ]
		public Style SelectedStyle
		{
			get
			{
				if (this.selectedStyle == null)
				{
					this.selectedStyle = new Style();
					if ( ( (IStateManager)this ).IsTrackingViewState ) 
						( (IStateManager)this.selectedStyle ).TrackViewState();

				}
				return this.selectedStyle;
			}
			set
			{
				selectedStyle = value;
			}
		}

		#endregion SelectedStyle

		// VIRTUAL OVERRIDES of TBFOCUSABLE
		protected internal override bool HasSelectedStyle
		{
			// A style counts as present if any attribute is set or it has a non-empty CssClass.
			// Each Has check reads the backing field, so the check itself never creates a style.
			get { return this.selectedStyle != null && 
				  ( !this.selectedStyle.IsEmpty() || ( this.selectedStyle.CssClass != null && this.selectedStyle.CssClass.Length > 0 ) ); }
		}

		protected internal override bool HasDefaultStyle
		{
			get { return this.style != null && 
				  ( !this.style.IsEmpty() || ( this.style.CssClass != null && this.style.CssClass.Length > 0 ) ); }
		}
        
		protected internal override bool HasHoverStyle
		{
			get { return this.hoverStyle != null && 
				  ( !this.hoverStyle.IsEmpty() || ( this.hoverStyle.CssClass != null && this.hoverStyle.CssClass.Length > 0 ) ); }
		}
		
		/// <summary>
		/// Prefixes "igtb_Button " unless dontMergeDefaultClsName is set. For example, "MyCls"
		/// becomes "igtb_Button MyCls". A null input gives an empty string, not the prefix on its
		/// own.
		/// </summary>
		private string MergeWithDefaultClsName( string initialClassName )
		{
			if ( null != initialClassName )
			{
				if ( !dontMergeDefaultClsName )
					return String.Format( "igtb_Button {0}", initialClassName );
				else
					return initialClassName;
			}
			return String.Empty;
		}

		// VIRTUAL OVERRIDES of TBFOCUSABLE
		protected internal override string GetDefStyleClsName()
		{
			if ( this.HasDefaultStyle )
			{
				if ( null != this.DefaultStyle.CssClass && this.DefaultStyle.CssClass.Length > 0 )
					return this.MergeWithDefaultClsName( this.DefaultStyle.CssClass );
				else
				{
					if ( Parent is TBButtonGroup )
					{
						TBButtonGroup bg = (TBButtonGroup)Parent;
						// The cast assumes the group's parent is the toolbar itself. Any other
						// parent makes this throw.
						UltraWebToolbar toolBar = (UltraWebToolbar)bg.Parent;
						// For a grouped button the name is ClientID, then the group's item index,
						// then the button's index in the group, then "def". For example, toolbar
						// "tb1", group 2, button 0 gives "tb120def", wrapped by both merge steps.
						// Indexes are concatenated without a separator, so "1"+"12" and "11"+"2"
						// produce the same name.
						return bg.MergeWithDefaultClsName( this.MergeWithDefaultClsName( toolBar.ClientID + toolBar.Items.Index(bg).ToString() + bg.Buttons.Index(this).ToString() + "def" ) );
					}
					else
					{
						UltraWebToolbar toolBar = (UltraWebToolbar)Parent;
						return this.MergeWithDefaultClsName( toolBar.ClientID + toolBar.Items.Index(this).ToString() + "def" );
					}
				}
			}
			else if ( Parent is TBButtonGroup )
				return this.MergeWithDefaultClsName( ((TBButtonGroup)Parent).GetDefStyleClsName() );
			else
				return this.MergeWithDefaultClsName( ((UltraWebToolbar)Parent).GetDefStyleClsName() );
		}
		// VIRTUAL OVERRIDES of TBFOCUSABLE
		protected internal override string GetHovStyleClsName()
		{
			if ( this.HasHoverStyle )
			{
				if ( null != this.HoverStyle.CssClass && this.HoverStyle.CssClass.Length > 0 )
					return this.MergeWithDefaultClsName( this.HoverStyle.CssClass );
				else
				{
					if ( Parent is TBButtonGroup )
					{
						TBButtonGroup bg = (TBButtonGroup)Parent;
						UltraWebToolbar toolBar = (UltraWebToolbar)bg.Parent;
						return bg.MergeWithDefaultClsName( this.MergeWithDefaultClsName( toolBar.ClientID + toolBar.Items.Index(bg).ToString() + bg.Buttons.Index(this).ToString() + "hov" ) );
					}
					else
					{
						UltraWebToolbar toolBar = (UltraWebToolbar)Parent;
						return this.MergeWithDefaultClsName( toolBar.ClientID + toolBar.Items.Index(this).ToString() + "hov" );
					}
				}
			}
			else if ( Parent is TBButtonGroup )
				return this.MergeWithDefaultClsName( ((TBButtonGroup)Parent).GetHovStyleClsName() );
			else
				return this.MergeWithDefaultClsName( ((UltraWebToolbar)Parent).GetHovStyleClsName() );
		}
		// VIRTUAL OVERRIDES of TBFOCUSABLE
		protected internal override string GetSelStyleClsName()
		{
			if ( this.HasSelectedStyle )
			{
				if ( null != this.SelectedStyle.CssClass && this.SelectedStyle.CssClass.Length > 0 )
					return this.MergeWithDefaultClsName( this.SelectedStyle.CssClass );
				else
				{
					if ( Parent is TBButtonGroup )
					{
						TBButtonGroup bg = (TBButtonGroup)Parent;
						UltraWebToolbar toolBar = (UltraWebToolbar)bg.Parent;
						return bg.MergeWithDefaultClsName( this.MergeWithDefaultClsName( toolBar.ClientID + toolBar.Items.Index(bg).ToString() + bg.Buttons.Index(this).ToString() + "sel" ) );
					}
					else
					{
						UltraWebToolbar toolBar = (UltraWebToolbar)Parent;
						return this.MergeWithDefaultClsName( toolBar.ClientID + toolBar.Items.Index(this).ToString() + "sel" );
					}
				}
			}
			else if ( Parent is TBButtonGroup )
				return this.MergeWithDefaultClsName( ((TBButtonGroup)Parent).GetSelStyleClsName() );
			else
				return this.MergeWithDefaultClsName( ((UltraWebToolbar)Parent).GetSelStyleClsName() );
		}

		// VIRTUAL OVERRIDES of TBFOCUSABLE
		protected internal override string WriteDefaultStyle( ToolBarRendererBase renderer,
			string newline )
		{
			string imageDirectory = Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory(
				ToolBar.rp.ImageDirectory, ToolBar );

			if ( this.HasDefaultStyle )
			{
				// The flag is set only for the duration of the default-style write. If writeStyles
				// throws, the flag stays true, because there is no try/finally.
				renderer.IsRenderingButton = true;
				string results = renderer.writeStyles( this.DefaultStyleMerged, newline, 
					imageDirectory );
				renderer.IsRenderingButton = false;
				return results;
			}
			else
				return "";
		}

		// VIRTUAL OVERRIDES of TBFOCUSABLE
		protected internal override string WriteSelectedStyle( ToolBarRendererBase renderer,
			string newline )
		{
			string imageDirectory = Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory(
				ToolBar.rp.ImageDirectory, ToolBar );

			if ( this.HasSelectedStyle )
				return renderer.writeStyles( this.SelectedStyleMerged, newline,
					imageDirectory );
			else
				return "";
		}
		// VIRTUAL OVERRIDES of TBFOCUSABLE
		protected internal override string WriteHoverStyle( ToolBarRendererBase renderer,
			string newline )
		{
			string imageDirectory = Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory(
				ToolBar.rp.ImageDirectory, ToolBar );

			if ( this.HasHoverStyle )
				return renderer.writeStyles( this.HoverStyleMerged, newline,
					imageDirectory );
			else
				return "";
		}
		[ Browsable(false)]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal Style DefaultStyleMerged
		{
			get
			{
				Style newDef = new Style();
				if ( this.HasDefaultStyle )
					newDef.CopyFrom( this.DefaultStyle );
				// The button's own settings are copied first. MergeWith only fills attributes that
				// are still unset, so toolbar defaults never override the button's values.
				newDef.MergeWith( this.ToolBar.DefaultStyle, true );
				return newDef;
			}
		}
		[ Browsable(false)]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal Style HoverStyleMerged
		{
			get
			{
				// Merge order is hover, then the button's default style, then the toolbar's merged
				// hover style, with earlier sources winning. The button's default is applied only
				// when the button has its own hover style.
				Style hoverStyle = new Style();
				if (this.HasHoverStyle)
				{
					hoverStyle.CopyFrom(this.HoverStyle);
					if( this.HasDefaultStyle )
						hoverStyle.MergeWith( this.DefaultStyle, true );
				}
				hoverStyle.MergeWith(this.ToolBar.HoverStyleMerged, true);
				return hoverStyle;
			}
		}
        
        [ Browsable(false)]
        [ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Style SelectedStyleMerged
        {
            get
            {
                // Same precedence as hover: selected, then the button's default style, then the
                // toolbar's merged selected style.
                Style selStylec = new Style();
                if (this.HasSelectedStyle)
                {
                    selStylec.CopyFrom(this.SelectedStyle);
                    if( this.HasDefaultStyle )
                        selStylec.MergeWith( this.DefaultStyle, true );
                }
                selStylec.MergeWith( this.ToolBar.SelectedStyleMerged, true);
                return selStylec;
            }
        }
        #endregion
        #endregion

		[PersistenceMode(PersistenceMode.Attribute)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedDescription("LD_UltraWebToolbar_Button_P_Visible")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool Visible
		{
			// Visible is stored inverted. A missing "Viz" entry means true, and the only value
			// ever stored is false, so visible buttons add nothing to view state.
			get 
			{
				object val = ViewState[ "Viz" ];
				if (null == val)
					return true;
				else
					return false;
			}
			set 
			{
				bool cancel = false;

				if (this.ToolBar != null)
				{
					// Compares against the stored state, not the getter, and asks the toolbar only
					// on a real change. If OnVisibleChanging returns false, the value is left as
					// it was.
					bool currentValue = ViewState["Viz"] == null;

					if (value != currentValue)
						cancel = !this.ToolBar.OnVisibleChanging(this, value);
				}

				if (!cancel)
				{
					ViewState["Viz"] = value == true ? null : (object)false;
				}
			}
		}

        #region OBJECT OVERRIDES

		/// <summary>
		/// Style getters create styles on demand, so these null checks always pass and the clone
		/// always receives fresh Style copies. Clone also assigns every image URL, so all four
		/// "specified" flags are true on the copy.
		/// </summary>
		public object Clone()
		{
			TBarButton nb = (TBarButton)base.Clone();
	
			if (this.DefaultStyle != null)
			{
				nb.DefaultStyle = new Style();
				nb.DefaultStyle.CopyFrom( this.DefaultStyle );
			}
			if (this.SelectedStyle != null)
			{
				nb.SelectedStyle = new Style();
				nb.SelectedStyle.CopyFrom( this.SelectedStyle );
			}
			if (this.HoverStyle != null)
			{
				nb.HoverStyle = new Style();
				nb.HoverStyle.CopyFrom( this.HoverStyle );
			}

			nb.DisabledImage = (this.DisabledImage != null) ? string.Copy(this.DisabledImage) : null ;
			nb.HoverImage = (this.HoverImage != null) ? string.Copy(this.HoverImage) : null ;
			nb.Image = (this.Image != null) ? string.Copy(this.Image) : null ;
			nb.SelectedImage = (this.SelectedImage != null) ? string.Copy(this.SelectedImage) : null ;
			nb.TargetFrame = (this.TargetFrame != null) ? string.Copy(this.TargetFrame) : null ;
			nb.TargetURL = (this.TargetURL != null) ? string.Copy(this.TargetURL) : null ;
    	    // Text never returns null, so a clone always receives a string for Text, never null.
    	    nb.Text = (this.Text != null) ? string.Copy(this.Text) : null ;
			nb.ToolTip = (this.ToolTip != null) ? string.Copy(this.ToolTip) : null ;
			nb.Tag = this.Tag;
			nb.Enabled = this.Enabled;
			nb.ImageAlign = this.ImageAlign;
			// Selected is assigned through its setter. If the clone already has a parent group at
			// this point, selecting it clears its siblings.
			nb.Selected = this.Selected;
			nb.TabIndex = this.TabIndex;
			nb.AutoPostBack = this.AutoPostBack;
			nb.AccessKey = this.AccessKey;
			return nb;
		}

		/// <summary>
		/// Returns the string representation of the object.
		/// </summary>		
		public override string ToString() 
		{
			return "Button (\"" + this.Text + "\")";
		}

        #endregion OBJECT OVERRIDES

        #region IStateManager
        bool IStateManager.IsTrackingViewState
		{
			get
			{
				return this.IsTrackingViewState;
			}
		}

		/// <summary>
		/// Reads the five-slot array written by SaveViewState: [0] base state, [1] default style,
		/// [2] selected style, [3] hover style, [4] image URLs. A null savedState still calls the
		/// base LoadViewState with null, and any other array length throws.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			object[] sa = null;
			object inheritedSavedState = null;
			if (savedState != null)
			{
				sa = (object[])savedState;
				if (sa.Length != 5)
				{
					throw new ArgumentException(
						SR.GetString("LE_V2_Exception_3"));
				}
				inheritedSavedState = sa[0];					
			}
			// Base state is loaded before the styles. The style getters create their Style objects
			// on demand and only start tracking when this button is already tracking.
			LoadViewState(inheritedSavedState);
			if (sa != null && (sa[1] != null ))
					((IStateManager)this.DefaultStyle).LoadViewState(sa[1]);
			if (sa != null && (sa[2] != null ))
					((IStateManager)this.SelectedStyle).LoadViewState(sa[2]);
			if (sa != null && ( sa[3] != null ))
					((IStateManager)this.HoverStyle).LoadViewState(sa[3]);
			// Touching Images here creates the ButtonImageUrls object if it was never built, so
			// the saved URLs have somewhere to load into.
			if (sa != null && sa[4] != null )
				( (IStateManager)this.Images ).LoadViewState( sa[4] );
		}

		/// <summary>
		/// Returns null when no slot has anything to save, so a button left entirely at its
		/// defaults adds nothing to the page's view state. Otherwise it returns a five-element
		/// array whose order must match LoadViewState.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			object inheritedState;
			object styleState;
			object selectedStyleState;
			object hoverStyleState;
			object imagesState;

			inheritedState = this.SaveViewState();

			styleState = null;
			// A style is saved only when HasXxxStyle is true, meaning it has non-empty settings or
			// a CssClass. A style object that exists but is empty leaves its slot null.
			if (this.HasDefaultStyle)
			{
				styleState = ((IStateManager)this.DefaultStyle).SaveViewState();
			}

			selectedStyleState = null;
			if (this.HasSelectedStyle)
			{
				selectedStyleState = ((IStateManager)this.SelectedStyle).SaveViewState();
			}

			hoverStyleState = null;
			if (this.HasHoverStyle)
			{
				hoverStyleState = ((IStateManager)this.HoverStyle).SaveViewState();
			}

			imagesState = null;
			// Checks the backing field so that saving never creates the images object as a side
			// effect.
			if ( null != this._images )
				imagesState = ( (IStateManager)this._images ).SaveViewState( );

            object[] _ret = null;
            
			// All five slots are kept even when only one is non-null, because LoadViewState
			// rejects any length other than 5. Adding a slot means changing both methods and that
			// length check.
			if (inheritedState != null ||
				styleState != null ||
				selectedStyleState != null ||
					hoverStyleState != null ||
					imagesState != null )
			{
				// NOTE: Increment state array size above everytime more
				// properties are added to this class.
				object[] _ret1 = {inheritedState,
								 styleState,
                                 selectedStyleState,
								 hoverStyleState,
							 imagesState };
                _ret = _ret1;
            }
			return _ret;
                         
		}

		/// <summary>
		/// The three styles are reached through their getters, which create them if needed, so
		/// every style is tracked after this call. Images only tracks if it has already been
		/// created, since its constructor receives IsTrackingViewState when it is built later.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			this.TrackViewState();
             ((IStateManager)this.DefaultStyle).TrackViewState();
             ((IStateManager)this.SelectedStyle).TrackViewState();
          ((IStateManager)this.HoverStyle).TrackViewState();

			if ( null != this._images )
				( (IStateManager)this._images ).TrackViewState();
		}

        #endregion

    }
}
