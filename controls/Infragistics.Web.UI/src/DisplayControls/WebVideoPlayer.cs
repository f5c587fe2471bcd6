/*
 * Configures a client-side igVideoPlayer widget from server-side settings. Scalar settings are
 * read and written through GetValue and SetValue under short string keys. Sources, bookmarks,
 * banners, commercials and related videos live in child objects that are created lazily by their
 * getters. WriteOptions starts from the base options and appends the option text of each child
 * that has content. SaveViewState, LoadViewState and TrackViewState carry the children through
 * view state in one fixed slot order, and each getter starts tracking a new child when the control
 * is already tracking, so children created late still record their changes.
 */
using System;
using System.Collections;
using System.Text;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.Web.UI;

using System.Web.UI.WebControls;
using System.Drawing.Design;



namespace Infragistics.Web.UI.DisplayControls
{
	/// <summary>
	/// Plays video by embedding HTML5 video player on a web page. 
	/// </summary>
	[UltraLicense("WebVideoPlayer")]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	[Designer("Infragistics.Web.UI.jQuery.Design.WebVideoPlayerDesigner,Infragistics.Web.jQuery.Design.v" + AssemblyVersion.Version + ", " + AssemblyVersion.AssemblyFull)]
	[PersistChildren(false)]
	[ParseChildren(true)]
    public class WebVideoPlayer : ClientControlMain
    {
		#region Member Variables

        /// <summary>
        /// Keys under which each scalar property is stored through GetValue and SetValue. Two
        /// properties given the same key would read and overwrite one shared stored value, so each
        /// key has to stay distinct.
        /// </summary>
        private string WIDTH_PROP = "vp0";
        private string HEIGHT_PROP = "vp1";
        private string POSTERURL_PROP = "vp2";

        private string PRELOAD_PROP = "vp3";
        
        private string AUTOPLAY_PROP = "vp4";
        private string AUTOHIDE_PROP = "vp5";

        private string VOLUME_AUTO_HIDE_DELAY_PROP = "vp6";

        private string LOOP_PROP = "vp7";
        private string FULLSCREEN_PROP = "vp9";
        private string PROGRESS_LABEL_FORMAT = "vp10";
        private string BROWSERCONTROLS_PROP = "vpa";
        private string MUTED_PROP="vpb";
        private string VOLUME_PROP="vpc";
        private string SHOWSEEKTIME_PROP = "vpd";
        private string TITLE_PROP="vpe";

        
		
        /// <summary>
        /// Backing field for Sources; it stays null until the Sources getter first runs.
        /// </summary>
        private VideoPlayerSourceCollection _sources;

		/// <summary>
		/// These child fields stay null until their getters run, so WriteOptions, SaveViewState and
		/// TrackViewState can skip them without creating empty objects.
		/// </summary>
		private VideoPlayerBookmarkCollection _bookmarks;
		private VideoPlayerBannerCollection _banners;

        /// <summary>
        /// Created on the first read of Commercials, which also gives it this player as its
        /// Control.
        /// </summary>
        private VideoPlayerCommercials _commercials;

		private VideoPlayerRelatedVideoCollection _relatedVideos;

        /// <summary>
        /// Default for ProgressLabelFormat. The getter returns it when no value is stored, and
        /// WriteOptions writes no progressLabelFormat option while the value equals it.
        /// </summary>
        string PROGRESS_LABEL_DEFAULT = "${currentTime} / ${duration}";

		#endregion Member Variables

		#region Properties


        [LocalizedDescription("LD_P_VP_VB_Height")]
        [LocalizedCategory("LC_Layout")]
        [DefaultValue(typeof(Unit), "")]
        [WidgetOption]
        public override Unit Height
        {
            // Returns Unit.Empty when no value has been stored under HEIGHT_PROP.
            get { return GetValue(HEIGHT_PROP, Unit.Empty); }
            set { SetValue(HEIGHT_PROP, value); }
        }

        [LocalizedDescription("LD_P_VP_VB_Width")]
        [LocalizedCategory("LC_Layout")]
        [DefaultValue(typeof(Unit), "")]
        [WidgetOption]
        public override Unit Width
        {
            // Stored under its own key, like Height, and returns Unit.Empty when unset.
            get { return GetValue(WIDTH_PROP, Unit.Empty); }
            set { SetValue(WIDTH_PROP, value); }
        }
        

        [LocalizedDescription("LD_P_VP_PosterUrl")]
        [WidgetOption]
        [Editor("Infragistics.Web.UI.jQuery.Design.LinkUrlEditor,Infragistics.Web.jQuery.Design.v" + AssemblyVersion.Version + ", " + AssemblyVersion.AssemblyFull, typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        public string PosterUrl
        {
            // Returns an empty string when unset, matching the DefaultValue attribute.
            get { return GetValue(POSTERURL_PROP, ""); }
            set { SetValue(POSTERURL_PROP, value); }
        }


        [WidgetOption]
        [LocalizedDescription("LD_P_VP_Preload")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(false)]
        public bool Preload
        {
            get { return GetValue(PRELOAD_PROP, false); }
            set { SetValue(PRELOAD_PROP, value); }
        }


        [WidgetOption("autoplay")]
        [LocalizedDescription("LD_P_VP_AutoPlay")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(false)]
        public bool AutoPlay
        {
            get { return GetValue(AUTOPLAY_PROP, false); }
            set { SetValue(AUTOPLAY_PROP, value); }
        }


        [WidgetOption("autohide")]
        [LocalizedDescription("LD_P_VP_AutoHide")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(true)]
        public bool AutoHide
        {
            // Defaults to true; among the boolean settings here only ShowSeekTime shares that
            // default.
            get { return GetValue(AUTOHIDE_PROP, true); }
            set { SetValue(AUTOHIDE_PROP, value); }
        }


        [WidgetOption]
        [LocalizedDescription("LD_P_VP_Loop")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(false)]
        public bool Loop
        {
            get { return GetValue(LOOP_PROP, false); }
            set { SetValue(LOOP_PROP, value); }
        }


        [WidgetOption("fullscreen")]
        [LocalizedDescription("LD_P_VP_FullScreen")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(false)]
        public bool FullScreen
        {
            get { return GetValue(FULLSCREEN_PROP, false); }
            set { SetValue(FULLSCREEN_PROP, value); }
        }




        
        [WidgetOption]
        [LocalizedDescription("LD_P_VP_BrowserControls")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(false)]
        public bool BrowserControls
        {
            get { return GetValue(BROWSERCONTROLS_PROP, false); }
            set { SetValue(BROWSERCONTROLS_PROP, value); }
        }


        [WidgetOption]
        [DefaultValue(false)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_VP_Muted")]
        public bool Muted
        {
            get { return GetValue(MUTED_PROP, false); }
            set { SetValue(MUTED_PROP, value); }
        }


        [WidgetOption]
        [DefaultValue(.5)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_VP_Volume")]
        public double Volume
        {
            get { return GetValue(VOLUME_PROP, .5); }
            // Out-of-range values are clamped into 0..1 before storing, so 1.7 is stored as 1 and
            // -0.2 as 0, while 0.3 passes unchanged. A NaN fails both comparisons and is stored as
            // given.
            set 
            {
                double minMaxedValue = value;
                if ( minMaxedValue < 0)
                {
                    minMaxedValue = 0;
                }
                if ( minMaxedValue > 1)
                {
                    minMaxedValue = 1;
                }
                SetValue(VOLUME_PROP, minMaxedValue); 
            }
        }



         [WidgetOption]
         [DefaultValue(true)]
         [LocalizedCategory("LC_Behavior")]
         [LocalizedDescription("LD_P_VP_ShowSeekTime")]
         public bool ShowSeekTime
         {
             get { return GetValue(SHOWSEEKTIME_PROP, true); }
             set { SetValue(SHOWSEEKTIME_PROP, value); }
         }



        [WidgetOption]
        [DefaultValue("")]
         [LocalizedCategory("LC_Behavior")]
         [LocalizedDescription("LD_P_VP_Title")]
         public string Title
         {
             get { return GetValue(TITLE_PROP, ""); }
             set { SetValue(TITLE_PROP, value); }
         }
         




        [WidgetOption]
        [LocalizedDescription("LD_P_VP_VolumeAutohideDelay")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(1000)]
        public int VolumeAutohideDelay
        {
            // Unlike Volume, this setter applies no range check, and any int, negative ones
            // included, is stored as given.
            get { return GetValue(VOLUME_AUTO_HIDE_DELAY_PROP, 1000); }
            set { SetValue(VOLUME_AUTO_HIDE_DELAY_PROP, value); }
        }


        /// <summary>
        /// Represents video sources for several formats of video.
        /// </summary>
        [Editor("Infragistics.Web.UI.jQuery.Design.VideoSourcesItemCollectionEditor,Infragistics.Web.jQuery.Design.v" + AssemblyVersion.Version + ", " + AssemblyVersion.AssemblyFull, typeof(System.Drawing.Design.UITypeEditor))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_P_VP_Sources")]
        [LocalizedCategory("LC_Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public VideoPlayerSourceCollection Sources
        {
            get
            {
                // Creates the collection on first access. If the control is already tracking view
                // state, the new collection starts tracking at once, because TrackViewState only
                // reached children that existed when it ran.
                if (_sources == null)
                {
                    _sources = new VideoPlayerSourceCollection();
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_sources).TrackViewState();
                    }
                }

                return _sources;
            }
          
        }




        /// <summary>
        /// Gets or sets a string that represents the format of the progress label above the progress bar.
        /// </summary>
        [DefaultValue("${currentTime} / ${duration}")]
        [LocalizedDescription("LD_P_VP_PL_ProgressLabelFromat")]
        [NotifyParentProperty(true)]
        public string ProgressLabelFormat
        {
            // An explicitly stored empty string is returned as empty, and WriteOptions then omits
            // the option just as it does for the default.
            get { return GetValue(PROGRESS_LABEL_FORMAT, PROGRESS_LABEL_DEFAULT); }
            set { SetValue(PROGRESS_LABEL_FORMAT, value); }
        }




        /// <summary>
        /// Adds points on the video progress bar that are represented by labeled marks. Clicking a bookmark will move the playback point to the same point in time.
        /// </summary>
        [LocalizedDescription("LD_P_VP_Bookmarks")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Editor("Infragistics.Web.UI.jQuery.Design.BookmarkItemCollectionEditor,Infragistics.Web.jQuery.Design.v" + AssemblyVersion.Version + ", " + AssemblyVersion.AssemblyFull, typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedCategory("LC_Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public VideoPlayerBookmarkCollection Bookmarks
        {
            get
            {
                if (_bookmarks == null)
                {
                    // Same lazy creation and tracking hand-off as Sources.
                    _bookmarks = new VideoPlayerBookmarkCollection();
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_bookmarks).TrackViewState();
                    }
                }

                return _bookmarks;
            }
           
        }

        /// <summary>
        /// Gets a list of objects that will be displayed while the banner is shown or hidden
        /// </summary>
        [LocalizedDescription("LD_P_VP_Banner")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Editor("Infragistics.Web.UI.jQuery.Design.BannerItemCollectionEditor,Infragistics.Web.jQuery.Design.v" + AssemblyVersion.Version + ", " + AssemblyVersion.AssemblyFull, typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedCategory("LC_Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public VideoPlayerBannerCollection Banners
        {
            get
            {
                if (_banners == null)
                {
                    // Same lazy creation and tracking hand-off as Sources.
                    _banners = new VideoPlayerBannerCollection();
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_banners).TrackViewState();
                    }
                }

                return _banners;
            }
            
        }



        /// <summary>
        /// Represents the commercial settings. If a single video source is provided, additional commercial banners can be inserted into the video stream.
        /// </summary>
        [LocalizedDescription("LD_P_VP_Commercials")]        
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedCategory("LC_Behavior")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public VideoPlayerCommercials Commercials
        {
            get
            {
                if (_commercials == null)
                {
                    _commercials = new VideoPlayerCommercials();
                    // The new object gets this player as its Control before view-state tracking
                    // begins.
                    _commercials.Control = this;
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_commercials).TrackViewState();
                    }
                }

                return _commercials;
            }
            
        }





        /// <summary>
        /// Gets a list of related videos that will be shown after playback complete.
        /// </summary>
        [LocalizedDescription("LD_P_VP_RelatedVideos")]        
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Editor("Infragistics.Web.UI.jQuery.Design.RelatedVideoItemCollectionEditor,Infragistics.Web.jQuery.Design.v" + AssemblyVersion.Version + ", " + AssemblyVersion.AssemblyFull, typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedCategory("LC_Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public VideoPlayerRelatedVideoCollection RelatedVideos
        {
            get
            {
                if (_relatedVideos == null)
                {
                    // Same lazy creation and tracking hand-off as Sources.
                    _relatedVideos = new VideoPlayerRelatedVideoCollection();
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_relatedVideos).TrackViewState();
                    }
                }

                return _relatedVideos;
            }
            
        }




         /// <summary>
         /// Gets the collection of client-side event handlers.
         /// </summary>
         [LocalizedDescription("LD_ClientEvents")]
         [PersistenceMode(PersistenceMode.InnerProperty)]
         [LocalizedCategory("LC_Behavior")]
         [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
         [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
         public VideoPlayerClientEvents ClientEvents
         {
             get
             {
                 // The cast relies on the events object being a VideoPlayerClientEvents, which is
                 // the type CreateClientEvents returns.
                 return (VideoPlayerClientEvents)GetClientEventsObject();
             }
         }


		#endregion // Properties

        #region Overrides

        protected override ClientControlClientEventsBase CreateClientEvents()
        {
            // Passes whether this control is already tracking view state, so the events object
            // created here can match it.
            return new VideoPlayerClientEvents(this, this.IsTrackingViewState);
        }

        #region Abstract


        protected internal override string WidgetName
        {
            get{ return "igVideoPlayer"; }
        }

        protected override string DesignTimeImgSrc
        { 
            get
            {
                // Looks up the embedded resource name for the design-time image in the string
                // table, then asks the page for a URL to that resource on this control's type.
                // Page must be set for this to work.
                return this.Page.ClientScript.GetWebResourceUrl(this.GetType(), SR.GetString( "LD_VP_DesignTimeUrl" ) ); 
            }
        }

         

        #endregion //Abstract


        protected override string WriteOptions()
        {
            // Each block below adds a comma only when ret already holds text, so no leading comma
            // appears when the base returns empty. For example, a base result of "x:1" becomes
            // "x:1,sources:" followed by the collection's option text, while an empty base gives
            // just "sources:" and that text.
            string ret= base.WriteOptions();

            #region Sources

            // Reading Sources here creates an empty collection when none exists, so this block has
            // no null guard on the field like the ones below.
            if ( Sources.Count > 0 )
            {
                if (ret.Length > 0)
                {
                    ret += ",";
                }

                ret += "sources:" +  ((IJQueryOption)Sources).ToOption();
            }

            #endregion Sources

            #region ProgressLabelFormat

            // The format is emitted only when it differs from the default, and its text is
            // appended as a quoted string.
            if ( !String.IsNullOrEmpty(ProgressLabelFormat) &&  
                ProgressLabelFormat != PROGRESS_LABEL_DEFAULT )
            {
                if (ret.Length > 0)
                {
                    ret += ",";
                }

                // JavaScriptStringEncode with true escapes quotes, backslashes and control
                // characters, then wraps the result in double quotes.
                ret += "progressLabelFormat:" + System.Web.HttpUtility.JavaScriptStringEncode(ProgressLabelFormat, true);
            }

            #endregion ProgressLabelFormat

            #region Bookmarks

            // Checking the field first avoids creating an empty collection through the getter just
            // to find it has no items.
            if (_bookmarks != null && Bookmarks.Count > 0)
            {
                if (ret.Length > 0)
                {
                    ret += ",";
                }

                ret += "bookmarks:" + ((IJQueryOption)Bookmarks).ToOption() ;
            }
        
            #endregion Bookmarks

            #region Banners

            // Same field check as for bookmarks.
            if (_banners != null && Banners.Count > 0)
            {
                if (ret.Length > 0)
                {
                    ret += ",";
                }

                ret += "banners:" + ((IJQueryOption)Banners).ToOption();
            }
        
            #endregion Banners

            #region RelatedVideos

            // Same field check as for bookmarks.
            if (_relatedVideos != null && RelatedVideos.Count > 0)
            {
                if (ret.Length > 0)
                {
                    ret += ",";
                }

                ret += "relatedVideos:" + ((IJQueryOption)RelatedVideos).ToOption();
            }
        
            #endregion RelatedVideos

            #region Commercials

            if (_commercials != null )
            {
                // The commercials option text is appended exactly as returned, with no key added
                // here, and it is skipped when it is empty.
                string op = ((IJQueryOption)Commercials).ToOption();
                if ( op != string.Empty )
                {
                    if (ret.Length > 0)
                    {
                        ret += ",";
                    }

                    ret += op ;
                }
            }
        
            #endregion Commercials


            return ret;

        }

		#region IStateManager Overrides

        /// <summary>
        /// This is a function of the IStateManager interface.
        /// </summary>
        protected override object SaveViewState()
        {
			// The slot order is fixed: 0 holds base state, 1 bookmarks, 2 banners, 3 sources, 4
			// commercials and 5 related videos. LoadViewState reads by these indexes, so
			// reordering the slots or adding a child means changing both methods together. A child
			// that was never created saves a null slot.
			ArrayList state = new ArrayList {
				base.SaveViewState(),
				_bookmarks != null ? ((IStateManager)_bookmarks).SaveViewState() : null,
				_banners != null ? ((IStateManager)_banners).SaveViewState() : null,
				_sources != null ? ((IStateManager)_sources).SaveViewState() : null,
                _commercials != null ? ((IStateManager)_commercials).SaveViewState() : null,
				_relatedVideos != null ? ((IStateManager)_relatedVideos).SaveViewState() : null
            };

            return state;
        }

        /// <summary>
        /// This is a function of the IStateManager interface.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            // Expects the six-slot list built by SaveViewState. Each non-null slot is loaded
            // through its property getter, which creates the child on demand before handing it the
            // saved state.
            ArrayList state = (ArrayList)savedState;

            base.LoadViewState(state[0]);

			if (state[1] != null)
			{
				((IStateManager)this.Bookmarks).LoadViewState(state[1]);
			}

			if (state[2] != null)
			{
				((IStateManager)this.Banners).LoadViewState(state[2]);
			}



            if (state[3] != null)
            {
                ((IStateManager)this.Sources).LoadViewState(state[3]);
            }
            
            if (state[4] != null)
            {
                ((IStateManager)this.Commercials).LoadViewState(state[4]);
            }
            
            if (state[5] != null)
			{
				((IStateManager)this.RelatedVideos).LoadViewState(state[5]);
			}


        }

        /// <summary>
        /// This is a function of the IStateManager interface.
        /// </summary>
        protected override void TrackViewState()
        {
            // Base tracking runs first, and then only children that already exist start tracking
            // here. Children created afterwards start tracking in their getters, because
            // IsTrackingViewState is true by then.
            base.TrackViewState();

			if (_bookmarks != null)
			{
				((IStateManager)_bookmarks).TrackViewState();
			}

			if (_banners != null)
			{
				((IStateManager)_banners).TrackViewState();
			}


            if (_sources != null)
            {
                ((IStateManager)_sources).TrackViewState();
            }
            
            if (_commercials != null)
            {
                ((IStateManager)_commercials).TrackViewState();
            }
            
            if (_relatedVideos != null)
			{
				((IStateManager)_relatedVideos).TrackViewState();
			}
            
        }

        #endregion IStateManager Overrides

        #endregion Overrides

    }
}
