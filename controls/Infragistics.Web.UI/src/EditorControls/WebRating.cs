using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// WebRating server control displays a customized rating which visitors can select.
    /// </summary>
    /// <remarks>
    /// <h3>Tag Prefix</h3>
    /// The <see cref="WebRating"/> must be registered before use.  To do this, use the <b>@Register</b> directive on the .aspx page where you will be using the control like so:
    /// <code  lang='ASPX'>
    ///		  <%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.v11.1" %>
    /// </code>
    /// <p class="body">
    /// Once the control is registered and the assembly referenced, it can be used on the page like any other.  If we wanted to create a <see cref="WebRating"/> which used all the default behaviors and appearance default visual settings with five items, the markup might look something like this:
    /// </p>
    /// <code  lang='ASPX'>
    ///		<ig:WebRating id="ratingControl" runat="server" ItemCount="5"> 
    ///		</ig:WebRating> 
    /// </code>  
    /// <p class="body"> 
    ///	When the user clicks a value the rating will show a new value.
    ///	</p>
    /// <h3>Client-side Events</h3>  
    /// <p>WebRating client events are exposed through the <see cref="RatingClientEvents"/> class.</p>
    /// </remarks>
    [Infragistics.Web.UI.Framework.UltraLicenseAttribute("WebRating")]
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [ToolboxData("<{0}:WebRating runat=\"server\" ></{0}:WebRating>")]
    [ParseChildren(true)]
    [PersistChildren(false)]
    [Designer("Infragistics.Web.UI.Design.WebRatingDesigner,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
    public class WebRating : ControlMain
    {
        #region Control States

        /// <summary>
        /// Keys under which the control's settings are stored in RunBot. Values such as Value,
        /// Average and VoteCount use integer keys instead, so a new string key must not clash with
        /// any existing key.
        /// </summary>
        private const string OrientationID = "R0"; // 0
        private const string ItemCountID = "R1"; // 1
        private const string ImageHeightID = "R2"; // 2
        private const string ImageWidthID = "R3"; // 3
        private const string FillDirectionID = "R4"; // 4
        private const string MinValueID = "R5"; // 5
        private const string EnableAnimationsID = "R6"; // 6
        private const string EnableFocusOnClickID = "R7"; // 7
        private const string EnableHtml5ID = "R8";
        /// <summary>
        /// Key under which Rated handlers are stored in the Events list. It only needs to be unique
        /// among the keys used with Events.
        /// </summary>
        private const string RatedEventID = "R9"; // EVENT ID 

        #endregion // Control States


        // internal defaults
        internal const int DefaultImageHeight = 20;
        internal const int DefaultImageWidth = 20;
        internal const double DefaultValue = 0;
        internal const int DefaultItemCount = 5;
        internal const string DefaultEmptyImage = "igr_Empty.png";
        internal const string DefaultSelectedImage = "igr_Selected.png";
        internal const string DefaultHoveredImage = "igr_Hovered.png";

        /// <summary>
        /// Created on first access by their properties, so a page that never touches them saves no
        /// view state for them.
        /// </summary>
        private RatingAutoPostBackFlags _autoPostBackFlags = null;
        private RatingBaseImage _baseImage = null;
        private WebRatingImageCollection _images;

        /// <summary>
        /// Creates a new <see cref="WebRating"/> control.
        /// </summary>
        public WebRating()
        {
            // Orientation starts out written into RunBot state rather than left to the getter's
            // default.
            this.Orientation = Orientation.Horizontal;
        }

        /// <summary>
        /// Returns/Sets the <see cref="Orientation"/> of the <see cref="WebRating"/>
        /// </summary>
        [LocalizedCategory("LC_Layout")]
        [LocalizedDescription("LD_WR_P_Orientation")]
        [DefaultValue(Orientation.Horizontal)]
        public Orientation Orientation
        {
            get
            {
                // Falls back to Horizontal when no value has been stored under OrientationID.
                return (Orientation)this.RunBot.GetValue(OrientationID, Orientation.Horizontal);
            }
            set
            {
                this.RunBot.SetValue(OrientationID, value);
            }
        }

        /// <summary>
        /// Returns/Sets the ItemCount which is the count of images in the RatingItems collection
        /// </summary>
        [DefaultValue(DefaultItemCount)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WR_P_ItemCount")]
        public int ItemCount
        {
            get
            {
                // This count is used only when CustomImages is empty; with custom images,
                // ItemCountResolved uses the image count instead.
                return (int)this.RunBot.GetValue(ItemCountID, DefaultItemCount);
            }
            set
            {
                this.RunBot.SetValue(ItemCountID, value);
            }
        }

        /// <summary>
        /// Returns/sets the Value of the WebRating
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_WR_P_Value")]
        [DefaultValue(DefaultValue)]
        public double Value
        {
            get
            {
                // Stored under integer key 1, not a named string constant. Average, VoteCount,
                // ReadOnly, Precision and the other options also use integer keys, so changing any
                // of them changes where the value is kept.
                return (double)this.RunBot.GetValue(1, DefaultValue);
            }
            set
            {
                this.RunBot.SetValue(1, value);
            }
        }

        /// <summary>
        /// Returns/sets the Average Value of the <see cref="WebRating"/>
        /// </summary>
        [LocalizedDescription("LD_WR_P_Average")]
        [DefaultValue(0d)]
        [LocalizedCategory("LC_Data")]
        public double Average
        {
            get
            {
                return (double)this.RunBot.GetValue(3, 0d);
            }
            set
            {
                this.RunBot.SetValue(3, value);
            }
        }

        /// <summary>
        /// Gets/sets the number of votes applied to the <see cref="WebRating"/> control
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_WR_P_VoteCount")]
        [DefaultValue(0)]
        public int VoteCount
        {
            get
            {
                return (int)this.RunBot.GetValue(4, 0);
            }
            set
            {
                this.RunBot.SetValue(4, value);
            }
        }

        #region ValueForLength
        /// <summary>
        /// Returns the 'value' used to determine the width/height of the element representing the value.
        /// </summary>
        protected internal double ValueForLength
        {
            get
            {
                // Converts Value into a fill length measured in whole images. Without custom
                // images this is the offset from MinimumValue. For example, MinimumValue 1 and
                // Value 3.5 give 2.5.
                double ValueForLength = 0;
                
                // Calculate the default/standard/non-custom value for length
                if (!this.IsCustom)
                    ValueForLength = this.Value - this.MinimumValue;
                
                // Look through all the custom images to see if the value needs to be adjusted since it may not be linear
                for (int i = 0; i < this.CustomImages.Count; i++)
                {
                    // Each custom image spans from the previous image's Value (or MinimumValue for
                    // the first) up to its own Value, so the spans may have different widths. For
                    // example, with MinimumValue 0 and image values 1, 2, 10, a Value of 6 falls
                    // in span 2 and gives 2 + (6-2)/(10-2) = 2.5.
                    double valueMin = i == 0 ? this.MinimumValue : this.CustomImages[i - 1].Value;
                    double valueMax = this.CustomImages[i].Value;

                    // Uses the first span whose range contains Value, so a value sitting on a
                    // boundary counts as the full end of the lower span.
                    if (this.Value >= valueMin &&
                        this.Value <= valueMax)
                    {
                        // If two adjacent values are equal, or MinimumValue equals the first
                        // image's Value, this divides by zero. The result is then NaN, which the
                        // clamps below do not catch.
                        double subValue = (this.Value - valueMin) / (valueMax - valueMin);
                        ValueForLength = i + subValue;
                        break;
                    }
                }

                // Make sure that the value falls within [0, ItemCountResolved]
                if (ValueForLength < 0)
                    ValueForLength = 0;

                if (ValueForLength > this.ItemCountResolved)
                    ValueForLength = this.ItemCountResolved;

                return ValueForLength;
            }
        }
        #endregion

        #region Precision
        /// <summary>
        /// Returns/sets the Precision of the <see cref="WebRating"/>
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(RatingPrecision.Whole)]
        [LocalizedDescription("LD_WR_P_Precision")]
        public RatingPrecision Precision
        {
            get
            {
                return (RatingPrecision)this.RunBot.GetValue(5, RatingPrecision.Whole);
            }
            set
            {
                this.RunBot.SetValue(5, value);
            }
        }
        #endregion // Precision

        #region EnableContinuousSelection

        /// <summary>
        /// Returns/sets whether the Value can equal notches other than the ticks (default is true)
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(true)]
        [LocalizedDescription("LD_WR_P_EnableContinuousSelection")]
        public bool EnableContinuousSelection
        {
            get
            {
                return (bool)this.RunBot.GetValue(6, true);
            }
            set
            {
                this.RunBot.SetValue(6, value);
            }
        }
        #endregion // EnableContinuousSelection

        #region EnableShowSelectionOnHover

        /// <summary>
        /// Returns/Sets whether to show the selected text and images on hover of the WebRating (default is true)
        /// </summary>
        [DefaultValue(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WR_P_SelectionOnHover")]
        public bool EnableShowSelectionOnHover
        {
            get
            {
                return (bool)this.RunBot.GetValue(7, true);
            }
            set
            {
                this.RunBot.SetValue(7, value);
            }
        }
        #endregion // EnableShowSelectionOnHover

        #region EnableFocusOnCLick

        /// <summary>
        /// Returns/sets whether the WebRatingcontrol will recieve the focus when a user clicks on the control (default is false)
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WR_P_EnableFocusOnClick")]
        [DefaultValue(false)]
        public bool EnableFocusOnClick
        {
            get
            {
                return (bool)this.RunBot.GetValue(EnableFocusOnClickID, false);
            }
            set
            {
                this.RunBot.SetValue(EnableFocusOnClickID, value);
            }
        }

        #endregion // EnableFocusOnCLick

        #region ReadOnly

        /// <summary>
        /// Returns/sets whether the <see cref="WebRating"/>is read-only and will not register user clicks
        /// </summary>
        [LocalizedDescription("LD_WR_P_ReadOnly")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return (bool)this.RunBot.GetValue(2, false);
            }
            set
            {
                this.RunBot.SetValue(2, value);
            }
        }

        #endregion // ReadOnly

        #region EnableAnimations

        /// <summary>
        /// Returns/sets whether animations are enabled for the <see cref="WebRating"/>.  The default is false.
        /// </summary>
        [DefaultValue(false)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WR_P_EnableAnimation")]
        public bool EnableAnimations
        {
            get
            {
                return (bool)this.RunBot.GetValue(EnableAnimationsID, false);
            }
            set
            {
                this.RunBot.SetValue(EnableAnimationsID, value);
            }
        }

        #endregion // EnableAnimations

        #region MinimumValue

        /// <summary>
        /// Returns/sets the minimum value of the <see cref="WebRating"/>.
        /// </summary>
        [DefaultValue(0d)]
        [LocalizedDescription("LD_WR_P_MinimumValue")]
        [LocalizedCategory("LC_Data")]
        public double MinimumValue
        {
            get
            {
                return (double)this.RunBot.GetValue(MinValueID, 0d);
            }
            set
            {
                this.RunBot.SetValue(MinValueID, value);
            }
        }

        #endregion // MinimumValue

        #region MaximumValue

        /// <summary>
        /// Returns the Maximum value of the <see cref="WebRating"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double MaximumValue
        {
            get
            {
                if (IsCustom)
                {
                    // The last custom image holds the largest value, assuming the values rise from
                    // image to image.
                    double runningValue = this.CustomImages[this.CustomImages.Count - 1].Value;

                    // A NaN value means the image has no explicit Value. RecalculateValues fills
                    // every NaN entry from CalculatedValue, and the last entry is then read again.
                    if (double.IsNaN(runningValue))
                    {
                        CustomImages.RecalculateValues();
                        runningValue = this.CustomImages[this.CustomImages.Count - 1].Value;
                    }

                    return runningValue;
                }
                else
                {
                    // Without custom images, each item adds one unit above MinimumValue. For
                    // example, MinimumValue 0 with 5 items gives a maximum of 5.
                    return this.MinimumValue + this.ItemCount;
                }
            }
        }

        #endregion // MaximumValue

        #region ImageHeight

        /// <summary>
        /// Returns/Sets the height of the custom images
        /// </summary>
        [LocalizedDescription("LD_WR_P_ImageHeight")]
        [DefaultValue(DefaultImageHeight)]
        [LocalizedCategory("LC_Layout")]
        public int ImageHeight
        {
            get
            {
                return (int)this.RunBot.GetValue(ImageHeightID, DefaultImageHeight);
            }
            set
            {
                this.RunBot.SetValue(ImageHeightID, value);
            }
        }
        #endregion //ImageHeight

        #region ImageWidth

        /// <summary>
        /// Returns/Sets the width of the ratings images
        /// </summary>
        [DefaultValue(DefaultImageWidth)]
        [LocalizedDescription("LD_WR_P_ImageWidth")]
        [LocalizedCategory("LC_Layout")]
        public int ImageWidth
        {
            get
            {
                return (int)this.RunBot.GetValue(ImageWidthID, DefaultImageWidth);
            }
            set
            {
                this.RunBot.SetValue(ImageWidthID, value);
            }
        }

        #endregion // ImageWidth

        #region FillDirection

        /// <summary>
        /// Returns/Sets the direction in which the custom images will fill.
        /// </summary>
        [DefaultValue(RatingFillDirection.FromLeftOrTop)]
        [LocalizedDescription("LD_WR_P_FillDirection")]
        [LocalizedCategory("LC_Layout")]
        public RatingFillDirection FillDirection
        {
            get
            {
                return (RatingFillDirection)this.RunBot.GetValue(FillDirectionID, RatingFillDirection.FromLeftOrTop);
            }
            set
            {
                this.RunBot.SetValue(FillDirectionID, value);
            }
        }

        #endregion // FillDirection

        #region Ratingimages

        /// <summary>
        /// Returns the <see cref="RatingBaseImage"/> used for the basic image functionality
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_WR_P_BaseImage")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public RatingBaseImage RatingImage
        {
            get
            {
                if (_baseImage == null)
                {
                    _baseImage = new RatingBaseImage();
                    // An object created after tracking has started must begin tracking itself.
                    // Otherwise changes made to it now would not be saved in view state.
                    if (this.IsTrackingViewState)
                        ((IStateManager)_baseImage).TrackViewState();
                }

                return _baseImage;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeCustomImages()
        {
            // The designer persists the collection only when it holds at least one image. Checking
            // the field avoids creating an empty collection just to ask.
            return _images != null && _images.Count > 0;
        }

        /// <summary>
        /// Returns the <see cref="WebRatingImageCollection"/> which is the collection of custom images used to present the value.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_WR_P_Items")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor("Infragistics.Web.UI.Design.CustomRatingImagesItemCollectionEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [LocalizedCategory("LC_Appearance")]
        public WebRatingImageCollection CustomImages
        {
            get
            {
                if (_images == null)
                {
                    _images = new WebRatingImageCollection(this);
                    // Starts tracking at once for the same reason as RatingImage, so items added
                    // later in the page life cycle are saved.
                    if (this.IsTrackingViewState)
                        ((IStateManager)_images).TrackViewState();
                }

                return _images;
            }
        }
        #endregion // ImageRatings

        #region ItemCountResolved

        /// <summary>
        /// Returns the number of ratingimage items actually being rendered
        /// </summary>
        protected internal int ItemCountResolved
        {
            get
            {
                // Custom images, when there are any, set the rendered count; ItemCount is then
                // ignored.
                if (this.IsCustom)
                    return this.CustomImages.Count;
                else
                    return this.ItemCount;
            }
        }

        #endregion //ItemCountResolved

        #region IsCusom

        /// <summary>
        /// Returns a bool indicating whether this <see cref="WebRating"/> is using 'image' values
        /// </summary>
        protected internal bool IsCustom
        {
            get
            {
                // Having any custom image switches the whole control into custom mode. Calling
                // this creates the collection if it does not exist yet.
                return (this.CustomImages != null && this.CustomImages.Count > 0);
            }
        }
        #endregion // IsCusotm

        #region Height

        /// <summary>
        /// Returns/Sets the Height of the <see cref="WebRating"/> control
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Unit Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }
        #endregion //Height 

        #region Width

        /// <summary>
        /// Returns/Sets the Width of the <see cref="WebRating"/> control
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Unit Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }
        #endregion //Width

        #region ShouldSerializeAutoPostBackFlags
        /// <summary>
        /// Returns whether the AutoPostBackFlags contain values
        /// </summary>
        /// <returns>Whether the browsable sub properties contain non-default values</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeAutoPostBackFlags()
        {
            // Lets the designer skip writing the flags when none of them are set.
            return this._autoPostBackFlags != null && !this._autoPostBackFlags.IsEmpty;
        }
        #endregion //ShouldSerializeAutoPostBackFlags

        #region AutoPostBackFlags

        /// <summary>
        /// Returns/sets which ClientEvents will cause a postback
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_WR_P_AutoPostBackFlags")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RatingAutoPostBackFlags AutoPostBackFlags
        {
            get
            {
                if (_autoPostBackFlags == null)
                    _autoPostBackFlags = new RatingAutoPostBackFlags(this.IsTrackingViewState);

                return _autoPostBackFlags;
            }
            set
            {
                // An object assigned from outside is not told to start tracking here. It is
                // tracked only when TrackViewState next runs.
                _autoPostBackFlags = value;
            }
        }
        #endregion // AutoPostBackFlags              

        #region EnableHtml5Rending
        
        /// <summary>
        /// Returns/Sets whether percise html5 rendering should be used
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(false)]
        [LocalizedDescription("LD_WR_P_Html5")]
        public bool EnableHtml5Rendering
        {
            get
            {
                return (bool)this.RunBot.GetValue(EnableHtml5ID, false);
            }
            set
            {
                this.RunBot.SetValue(EnableHtml5ID, value);
            }
        }

        internal bool EnableHtml5RenderingResolved
        {
            get
            {
                // Internet Explorer versions before 9 always get the non-HTML5 rendering, whatever
                // EnableHtml5Rendering is set to.
                if (this.RunBot.UserAgent.IsIE && !this.RunBot.UserAgent.IsIE9)
                    return false;

                return this.EnableHtml5Rendering;
            }
        }

        #endregion // EnableHtml5Rendering

        #region Client_Events

        #region Events
        #region Rated

        /// <summary>
        /// Occurs when the <see cref="WebRating"/> value has been changed
        /// </summary>
        [LocalizedDescription("LD_WR_E_Rated")]
        public event RatingRatedEventHandler Rated
        {
            add
            {
                this.Events.AddHandler(RatedEventID, value);
            }
            remove
            {
                this.Events.RemoveHandler(RatedEventID, value);
            }
        }
        protected internal virtual void OnRated(RatingRatedEventArgs e)
        {
            // Handlers are stored in the shared Events list under RatedEventID. When none are
            // attached, nothing is raised.
            RatingRatedEventHandler handler = this.Events[RatedEventID] as RatingRatedEventHandler;
            if (handler != null)
                handler(this, e);
        }
        #endregion //Rated

        #endregion //Events

        #region ClientEvents

        /// <summary>
        /// Returns the wrapper class for the client events of the <see cref="WebRating"/>.
        /// </summary>
        /// <remarks>
        /// These strings are used to generate a meaningful function call that is written to the client if the end developer attempts to add an event handler.
        /// These calls are then interpretted on the client and added as event handlers.
        /// </remarks>
        /// <value>A RatingClientEvents object.</value>
        [LocalizedCategory("LC_Behavior")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_ClientEvents")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RatingClientEvents ClientEvents
        {
            get
            {
                // The base class creates this object lazily through CreateClientEvents.
                return (RatingClientEvents)this.GetClientEventsObject();
            }
        }

        /// <summary>
        /// Returns a Separate RatingClientEvents Utility Object regardless of state 
        /// </summary>
        protected override ClientEventsBase CreateClientEvents()
        {
            // Passes the current tracking state so that client event settings made after Init are
            // kept in view state.
            return new RatingClientEvents(this, this.IsTrackingViewState);
        }

        #endregion //ClientEvents

        #endregion //Client_Events

        #region RunBot
        protected override RunBot CreateRunBot()
        {
            return new RatingBot(this);
        }

        protected override RendererBase CreateRenderer()
        {
            return new RatingRenderer();
        }
        #endregion //RunBot

        #region Callback

        #region CallbackRender
        /// <summary>
        /// Render <see cref="WebRating"/> information to callbackObject
        /// </summary>
        /// <param name="callbackObject"><see cref="CallbackObject"/></param>
        protected override void CallbackRender(CallbackObject callbackObject)
        {
            //Value
            callbackObject.ReturnList.Add(this.Value);
            //ImageCssClass
            callbackObject.ReturnList.Add(this.RatingImage.ImageCssClass);
            //SelectedImageCssClass
            callbackObject.ReturnList.Add(this.RatingImage.SelectedImageCssClass);
            //HoveredImageCssClass
            callbackObject.ReturnList.Add(this.RatingImage.HoveredImageCssClass);
            //Average
            callbackObject.ReturnList.Add(this.Average);
            // VoteCount
            callbackObject.ReturnList.Add(this.VoteCount);
            //ReadOnly
            callbackObject.ReturnList.Add(this.ReadOnly);                                    
        }
        #endregion // CallbackRender

        #endregion // Callback

        #region TrackViewState

        /// <summary>
        /// we need to override IStateManager.TrackViewState because we need to track the collections objects in the viewstate
        /// </summary>
        protected override void TrackViewState() 
        { 
            // let the base do its thing
            base.TrackViewState();

            // track the view state of the Images and RatingImage
            if (_baseImage != null)
                ((IStateManager)_baseImage).TrackViewState();
            if (_images != null)
                ((IStateManager)_images).TrackViewState();            
            if (_autoPostBackFlags != null)
                ((IStateManager)_autoPostBackFlags).TrackViewState();
        }
        #endregion // TrackViewState

        #region SaveViewState

        /// <summary>
        /// we need to override IStateManager.SaveViewState because we need to save the collections in the viewstate
        /// </summary>
        protected override object SaveViewState()
        {            
            // the order in which you add the values in Array list is very important
            // LoadViewState() expects them in same order
            ArrayList statesList = new ArrayList()
            {
                base.SaveViewState(),
                _images != null ? ((IStateManager)this.CustomImages).SaveViewState() : null,
                _baseImage != null ? ((IStateManager)this.RatingImage).SaveViewState() : null,
                _autoPostBackFlags != null ? ((IStateManager)this.AutoPostBackFlags).SaveViewState() : null
            };

            return statesList;
        }
        #endregion // SaveViewState

        #region LoadViewState

        /// <summary>
        /// we need to override IStateManager.LoadViewState() because we need to load the collections in the viewstate
        /// </summary>
        /// <param name="savedState"></param>
        protected override void LoadViewState(object savedState)
        {
            // Expects the four-slot list written by SaveViewState. Any other shape of saved state
            // throws.
            ArrayList states = (ArrayList)savedState;
            
            // load the view state of the base control
            base.LoadViewState(states[0]);

            // load the view state of the images and the rating image
            if (states[1] != null)
                ((IStateManager)this.CustomImages).LoadViewState(states[1]);
            if (states[2] != null)
                ((IStateManager)this.RatingImage).LoadViewState(states[2]);
            if (states[3] != null)
                ((IStateManager)this.AutoPostBackFlags).LoadViewState(states[3]);
        }

        #endregion //LoadViewState
    }
}
