 using System;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Licensing;
using System.Web.UI;
using System.Collections;

namespace Infragistics.Web.UI.DisplayControls {
    /// <summary>
    /// Represents commercial settings of the WebVideoPlayer control.
    /// </summary>
    public class VideoPlayerCommercials : ClientObjectBase {

        /// <summary>
        /// View-state keys for the scalar settings. The two collections are saved separately
        /// through SaveViewState.
        /// </summary>
        private string ALWAYSPLAY_PROP = "vpc0";
        private string SHOW_BOOKMARKS_PROP = "vpc1";
        private string AD_ANIMATE_PROP = "vpc2";
        private string AD_AUTO_HIDE_PROP = "vpc3";
        private string AD_HIDE_DELAY_PROP = "vpc4";
        private VideoPlayerLinkedSourceCollection _linkedCommercialsCollection;
        private VideoPlayerEmbeddedCommercialCollection _embeddedCommercials;

        /// <summary>
        /// Initializes a new instance of the VideoPlayerCommercials class.
        /// </summary>
        public VideoPlayerCommercials() { }


        /// <summary>
        /// Gets the collection of linked commercials to be played during video playback.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor("Infragistics.Web.UI.jQuery.Design.LinkedSourceItemCollectionEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_P_VP_AdSources")]
        public VideoPlayerLinkedSourceCollection LinkedCommercials {
            // Created on first access. If this object is already tracking view state, the new
            // collection starts tracking too, so its later changes are saved.
            get {
                if (this._linkedCommercialsCollection == null) {
                    this._linkedCommercialsCollection = new VideoPlayerLinkedSourceCollection();

                    if (((IStateManager)this).IsTrackingViewState)
                        ((IStateManager)this._linkedCommercialsCollection).TrackViewState();
                }

                return this._linkedCommercialsCollection;
            }
        }

        /// <summary>
        /// Gets the collection of embedded commercials to be played during video playback.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor("Infragistics.Web.UI.jQuery.Design.EmbeddedCommercialItemCollectionEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_P_VP_EmbeddedCommercials")]
        public VideoPlayerEmbeddedCommercialCollection EmbeddedCommercials {
            get {
                if (this._embeddedCommercials == null) {
                    this._embeddedCommercials = new VideoPlayerEmbeddedCommercialCollection();

                    if (((IStateManager)this).IsTrackingViewState)
                        ((IStateManager)this._embeddedCommercials).TrackViewState();
                }

                return this._embeddedCommercials;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the commercials should be played through to a conclusion or whether the user can skip to the main video if utilizes manual controls such as the player controls.
        /// </summary>
        [DefaultValue(false)]
        [LocalizedDescription("LD_P_VP_VPC_AlwaysPlayCommercials")]
        [NotifyParentProperty(true)]
        public bool AlwaysPlayCommercials {
            // Defaults here must match the values tested in ToString, or non-default settings
            // would be reported as empty.
            get { return this.GetValue(this.ALWAYSPLAY_PROP, false); }
            set { this.SetValue(this.ALWAYSPLAY_PROP, value); }
        }

        /// <summary>
        /// Gets or sets a value to indicate whether to show bookmarks for the commercials in the VideoPlayer timeline.
        /// </summary>
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_VP_VPC_ShowBookmarks")]
        public bool ShowBookmarks {
            get { return this.GetValue(this.SHOW_BOOKMARKS_PROP, true); }
            set { this.SetValue(this.SHOW_BOOKMARKS_PROP, value); }
        }

        /// <summary>
        /// Gets or sets a value to indicate whether to animate the appearance of commercial messages.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_VP_VPC_AdMessageAnimate")]
        [DefaultValue(true)]
        public bool AdMessageAnimate {
            get { return this.GetValue(this.AD_ANIMATE_PROP, true); }
            set { this.SetValue(this.AD_ANIMATE_PROP, value); }
        }

        /// <summary>
        /// Gets or sets a value to indicate whether to automatically hide a commercial message.
        /// </summary>
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_VP_VPC_AdMessageAutoHide")]
        public bool AdMessageAutoHide {
            get { return this.GetValue(this.AD_AUTO_HIDE_PROP, true); }
            set { this.SetValue(this.AD_AUTO_HIDE_PROP, value); }
        }

        /// <summary>
        /// Gets or sets the time after which a commercial message is hidden if the AdMessageAutoHide property is set to true.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_VP_VPC_AdMessageHideDelay")]
        [DefaultValue(20000)]
        public int AdMessageHideDelay {
            // The default of 20000 is sent to the client unchanged as hideDelay. No range is
            // enforced, so zero or negative values pass through.
            get { return this.GetValue(this.AD_HIDE_DELAY_PROP, 20000); }
            set { this.SetValue(this.AD_HIDE_DELAY_PROP, value); }
        }

        /// <summary>
        /// Constructs a client-js option string.
        /// </summary>
        /// <returns></returns>
        protected override string ToOption() {
            // When everything is at its default, no "commercials" entry is emitted, so the client
            // keeps its own defaults.
            if (this.ToString() == String.Empty)
                return "";

            string options = "commercials:{";
            // Reading these properties creates the collections if they don't exist yet. Each
            // collection writes its own serialized list.
            options += "linkedCommercials:" + ((IJQueryOption)this.LinkedCommercials).ToOption();
            options += ",embeddedCommercials:" + ((IJQueryOption)this.EmbeddedCommercials).ToOption();
            options += ",alwaysPlayCommercials:" + this.AlwaysPlayCommercials.ToString().ToLower();
            options += ",showBookmarks:" + this.ShowBookmarks.ToString().ToLower();

            // Example output with defaults and empty lists:
            // commercials:{linkedCommercials:…,embeddedCommercials:…,alwaysPlayCommercials:false,showBookmarks:true,adMessage:{animate:true,autoHide:true,hideDelay:20000}}.
            options += ",adMessage:{";
            options += "animate:" + this.AdMessageAnimate.ToString().ToLower();
            options += ",autoHide:" + this.AdMessageAutoHide.ToString().ToLower();
            options += ",hideDelay:" + this.AdMessageHideDelay.ToString();
            options += "}}";

            return options;
        }

        /// <summary>
        /// Gets a string representation of the VideoPlayerCommercials object.
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            // Any value here that differs from its declared default makes the whole object
            // non-empty, and so it is serialized.
            if (this.AlwaysPlayCommercials == false &&
                this.ShowBookmarks == true &&
                this.AdMessageAnimate == true &&
                this.AdMessageAutoHide == true &&
                this.AdMessageHideDelay == 20000 &&
                this.LinkedCommercials.IsEmpty &&
                this.EmbeddedCommercials.IsEmpty)
                return string.Empty;

            string hasData = SR.GetString("LD_HasData");
            return !string.IsNullOrEmpty(hasData) ? hasData : "(Has Data)";
        }

        #region IStateManager overrides
        protected override object SaveViewState() {
            // State layout is [own state, linked, embedded]. LoadViewState reads it by the same
            // positions, and null marks a collection that was never created.
            return new ArrayList { 
				base.SaveViewState(),
				this._linkedCommercialsCollection != null ? ((IStateManager)this._linkedCommercialsCollection).SaveViewState() : null,
				this._embeddedCommercials != null ? ((IStateManager)this._embeddedCommercials).SaveViewState() : null
			};
        }

        protected override void LoadViewState(object savedState) {
            ArrayList array = (ArrayList)savedState;

            base.LoadViewState(array[0]);

            // Only a collection that had saved state is created on load. The LinkedCommercials
            // getter starts tracking if this object is already tracking.
            if (array[1] != null)
                ((IStateManager)this.LinkedCommercials).LoadViewState(array[1]);

            if (array[2] != null)
                ((IStateManager)this.EmbeddedCommercials).LoadViewState(array[2]);
        }

        /// <summary>
        /// Only collections that already exist start tracking here. Ones created later start
        /// tracking in their getters.
        /// </summary>
        protected override void TrackViewState() {
            base.TrackViewState();

            if (this._linkedCommercialsCollection != null)
                ((IStateManager)this._linkedCommercialsCollection).TrackViewState();

            if (this._embeddedCommercials != null)
                ((IStateManager)this._embeddedCommercials).TrackViewState();          
        }
        #endregion
    }
}
