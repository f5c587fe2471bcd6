namespace Infragistics.Web.UI.DisplayControls {
    using System;
    using System.ComponentModel;
    using Infragistics.Web.UI.Framework;
    using Infragistics.Web.UI.Framework.Licensing;
    using System.Web.UI;


    /// <summary>
    /// General client-side event information associated with the WebVideoPlayer control
    /// </summary>
    public class VideoPlayerClientEvents : ClientControlClientEventsBase {

        /// <summary>
        /// Typed reference to the owning player. The base class keeps its own reference as the
        /// general owner.
        /// </summary>
        private WebVideoPlayer _videoPlayer;

        /// <summary>
        /// Instantiates a VideoPlayerClientEvents.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="trackViewState"></param>
        public VideoPlayerClientEvents(WebVideoPlayer owner, bool trackViewState) 
                                        : base(owner, trackViewState) {
            // Registers the local names in the base list. Because the base defines no properties,
            // id 0 here is list index 0.
            this.AddNames(_namesLocal);
            this._videoPlayer = owner;
        }


        #region LocalPropertiesConstants
        /// <summary>
        /// Each id is the index of its name in _namesLocal. Reordering either the ids or the array
        /// sends each property to another event's view-state key and client name.
        /// </summary>
        private const int EndedID = 0;
        private const int PlayingID = 1;
        private const int PausedID = 2;
        private const int BufferingID = 3;
        private const int ProgressID = 4;
        private const int WaitingID = 5;
        private const int BookmarkHitID = 6;
        private const int BookmarkClickID = 7;
        private const int EnterFullScreenID = 8;
        private const int ExitFullScreenID = 9;
        private const int RelatedVideoClickID = 10;
        private const int BannerVisibleID = 11;
        private const int BannerHiddenID = 12;
        private const int BannerClickID = 13;
        private const int BrowserNotSupportedID = 14;        
        /// <summary>
        /// Must equal _namesLocal.Length, which is 15.
        /// </summary>
        private const int NumberOfPropertiesLocal = 15;
        /// <summary>
        /// Each name must match the property below that reads it by reflection. The client option
        /// key is the same name with its first letter lowercased, for example "BookmarkHit" becomes
        /// "bookmarkHit".
        /// </summary>
        private static string[] _namesLocal = new string[] { 
            "Ended",
            "Playing",
            "Paused",
            "Buffering",
            "Progress",
            "Waiting",
            "BookmarkHit",
            "BookmarkClick",
            "EnterFullScreen",
            "ExitFullScreen",
            "RelatedVideoClick",
            "BannerVisible",
            "BannerHidden",
            "BannerClick",
            "BrowserNotSupported"           
        };
        #endregion

        #region Public Properties

        /// <summary>
        /// Returns or sets the event handler function to be called when the playback of the video has ended. 
        /// </summary>
        [ClientSideEventArguments(new string[] { "eventArgs", "jQuery.Event", "infoObject", "object" })]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_E_VP_Ended")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string Ended {
            // The handler is stored under the key "Ended" and emitted as "ended:<value>". Setting
            // it throws if the value contains any of the rejected characters.
            get { return this.GetProperty(VideoPlayerClientEvents.EndedID); }
            set { this.SetProperty(VideoPlayerClientEvents.EndedID, value); }
        }

        /// <summary>
        /// Returns or sets the event handler function to be called when video player is played.
        /// </summary>
        [ClientSideEventArguments(new string[] { "eventArgs", "jQuery.Event", "infoObject", "object" })]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_E_VP_Playing")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string Playing {
            get { return this.GetProperty(VideoPlayerClientEvents.PlayingID); }
            set { this.SetProperty(VideoPlayerClientEvents.PlayingID, value); }
        }       

        /// <summary>
        /// Returns or sets the event handler function to be called when video player is paused.
        /// </summary>
        [ClientSideEventArguments(new string[] { "eventArgs", "jQuery.Event", "infoObject", "object" })]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_E_VP_Paused")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string Paused {
            get { return this.GetProperty(VideoPlayerClientEvents.PausedID); }
            set { this.SetProperty(VideoPlayerClientEvents.PausedID, value); }
        }

        /// <summary>
        /// Returns or sets the event handler function to be called when video player is buffering.
        /// </summary>
        [ClientSideEventArguments(new string[] { "eventArgs", "jQuery.Event", "infoObject", "object" })]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_E_VP_Buffering")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string Buffering {
            get { return this.GetProperty(VideoPlayerClientEvents.BufferingID); }
            set { this.SetProperty(VideoPlayerClientEvents.BufferingID, value); }
        }

        /// <summary>
        /// Returns or sets the event handler function to be called when video player is updating bytes loaded from server (loading).
        /// </summary>
        [ClientSideEventArguments(new string[] { "eventArgs", "jQuery.Event", "infoObject", "object" })]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_E_VP_Progress")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string Progress {
            get { return this.GetProperty(VideoPlayerClientEvents.ProgressID); }
            set { this.SetProperty(VideoPlayerClientEvents.ProgressID, value); }
        }

        /// <summary>
        /// Returns or sets the event handler function to be called when video player is updating progress (playing).
        /// </summary>
        [ClientSideEventArguments(new string[] { "eventArgs", "jQuery.Event", "infoObject", "object" })]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_E_VP_Waiting")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string Waiting {
            get { return this.GetProperty(VideoPlayerClientEvents.WaitingID); }
            set { this.SetProperty(VideoPlayerClientEvents.WaitingID, value); }
        }

        /// <summary>
        /// Returns or sets the event handler function to be called when a bookmark is hit when playing this video.
        /// </summary>
        [ClientSideEventArguments(new string[] { "eventArgs", "jQuery.Event", "infoObject", "object" })]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_E_VP_BookmarkHit")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string BookmarkHit {
            get { return this.GetProperty(VideoPlayerClientEvents.BookmarkHitID); }
            set { this.SetProperty(VideoPlayerClientEvents.BookmarkHitID, value); }
        }

        /// <summary>
        /// Returns or sets the event handler function to be called when bookmark is clicked.
        /// </summary>
        [ClientSideEventArguments(new string[] { "eventArgs", "jQuery.Event", "infoObject", "object" })]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_E_VP_BookmarkClick")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string BookmarkClick {
            get { return this.GetProperty(VideoPlayerClientEvents.BookmarkClickID); }
            set { this.SetProperty(VideoPlayerClientEvents.BookmarkClickID, value); }
        }

        /// <summary>
        /// Returns or sets the event handler function to be called when video player is entered full screen.
        /// </summary>
        [ClientSideEventArguments(new string[] { "eventArgs", "jQuery.Event", "infoObject", "object" })]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_E_VP_EnterFullScreen")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string EnterFullScreen {
            get { return this.GetProperty(VideoPlayerClientEvents.EnterFullScreenID); }
            set { this.SetProperty(VideoPlayerClientEvents.EnterFullScreenID, value); }
        }

        /// <summary>
        /// Returns or sets the event handler function to be called when video player is exited full screen.
        /// </summary>
        [ClientSideEventArguments(new string[] { "eventArgs", "jQuery.Event", "infoObject", "object" })]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_E_VP_ExitFullScreen")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string ExitFullScreen {
            get { return this.GetProperty(VideoPlayerClientEvents.ExitFullScreenID); }
            set { this.SetProperty(VideoPlayerClientEvents.ExitFullScreenID, value); }
        }

        /// <summary>
        /// Returns or sets the event handler function to be called when related video is clicked.
        /// </summary>
        [ClientSideEventArguments(new string[] { "eventArgs", "jQuery.Event", "infoObject", "object" })]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_E_VP_RelatedVideoClick")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string RelatedVideoClick {
            // Unlike the other properties, this one and the ones after it use the id constants
            // without the class prefix. It resolves to the same constant.
            get { return this.GetProperty(RelatedVideoClickID); }
            set { this.SetProperty(RelatedVideoClickID, value); }
        }

        /// <summary>
        /// Returns or sets the event handler function to be called when banner is in visible state.
        /// </summary>
        [ClientSideEventArguments(new string[] { "eventArgs", "jQuery.Event", "infoObject", "object" })]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_E_VP_BannerVisible")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string BannerVisible {
            get { return this.GetProperty(BannerVisibleID); }
            set { this.SetProperty(BannerVisibleID, value); }
        }

        /// <summary>
        /// Returns or sets the event handler function to be called when banner is in hidden state.
        /// </summary>
        [ClientSideEventArguments(new string[] { "eventArgs", "jQuery.Event", "infoObject", "object" })]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_E_VP_BannerHidden")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string BannerHidden {
            get { return this.GetProperty(BannerHiddenID); }
            set { this.SetProperty(BannerHiddenID, value); }
        }

        /// <summary>
        /// Returns or sets the event handler function to be called when banner is clicked.
        /// </summary>
        [ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.ControlMain", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_E_VP_BannerClick")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string BannerClick {
            // The event-argument metadata differs from the other events, but the emitted option
            // has the same "bannerClick:<value>" form.
            get { return this.GetProperty(BannerClickID); }
            set { this.SetProperty(BannerClickID, value); }
        }

        /// <summary>
        /// Returns or sets the event handler function to be called when video player is not supported (rendered message inside the player and called event)
        /// </summary>
        [ClientSideEventArguments(new string[] { "eventArgs", "jQuery.Event", "infoObject", "object" })]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_E_VP_BrowserNotSupported")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string BrowserNotSupported {
            get { return this.GetProperty(BrowserNotSupportedID); }
            set { this.SetProperty(BrowserNotSupportedID, value); }
        }

        #endregion //Public Properties       


    }
}
