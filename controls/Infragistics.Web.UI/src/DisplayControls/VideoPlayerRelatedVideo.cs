/*
 * Describes one related video for the video player and turns it into a client-side option object.
 * Each scalar property is read and written through the base's GetValue and SetValue under a short
 * key held in a private field, falling back to an empty string or Unit.Empty when unset. The
 * Sources collection is created on first access, and its state is saved, loaded and tracked along
 * with the object's own state. ToOption reads all of these to build the object literal sent to the
 * client widget.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.DisplayControls
{
	/// <summary>
	/// Holds related video options.
	/// </summary>
    public class VideoPlayerRelatedVideo : ClientObjectBase
    {
		#region Members

		/// <summary>
		/// Created lazily by Sources and stays null until something reads that property, which lets
		/// SaveViewState and TrackViewState skip it.
		/// </summary>
		private VideoPlayerSourceCollection _sources = null;
        /// <summary>
        /// Each key is passed to GetValue and SetValue, so two properties that shared a key would
        /// read and overwrite the same value.
        /// </summary>
        private string IMAGE_URL_PROP = "vrv0";
        private string TITLE_PROP = "vrv1";
        private string WIDTH_PROP = "vrv2";
        private string HEIGHT_PROP = "vrv3";
        private string CSS_PROP = "vrv4";
        private string LINK_PROP = "vrv5";

        #endregion //Members
        
        #region Properties

        #region Public
		/// <summary>
		/// Gets/sets the image url.
		/// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_VP_VRV_ImageUrl")]
        [Editor("Infragistics.Web.UI.jQuery.Design.VideoPlayerImageUrlEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public string ImageUrl
        {
            get
            {
                return GetValue(IMAGE_URL_PROP, "");
            }
            set
            {
                SetValue(IMAGE_URL_PROP, value);
            }
        }

		/// <summary>
		/// Gets/sets the title.
		/// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_VP_VRV_Title")]
        public string Title
        {
            get
            {
                return GetValue(TITLE_PROP, "");
            }
            set
            {
                SetValue(TITLE_PROP, value);
            }
        }

		/// <summary>
		/// Gets/sets the width.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Unit), "")]
		[LocalizedDescription("LD_P_VP_VRV_Width")]
		public Unit Width
		{
			// Returns Unit.Empty when nothing is set, which ToOption treats as absent and leaves
			// out of the output.
			get
			{
				return GetValue(WIDTH_PROP, Unit.Empty);
			}
			set
			{
				SetValue(WIDTH_PROP, value);
			}
		}

		/// <summary>
		/// Gets/sets the height.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Unit), "")]
		[LocalizedDescription("LD_P_VP_VRV_Height")]
		public Unit Height
		{
			get
			{
				return GetValue(HEIGHT_PROP, Unit.Empty);
			}
			set
			{
				SetValue(HEIGHT_PROP, value);
			}
		}

		/// <summary>
        /// These CSS classes will be applied to the corresponding video element. 
        /// Please note, that in case of flash, the CSS class is applied only to the container and the player itself receives only the inline styles that are set.
		/// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_P_VP_VRV_Css")]
        public string Css
        {
            get
            {
                return GetValue(CSS_PROP, "");
            }
            set
            {
                SetValue(CSS_PROP, value);
            }
        }

		/// <summary>
		/// Gets the sources.
		/// </summary>
        [LocalizedDescription("LD_P_VP_VRV_Sources")]        
        [LocalizedCategory("LC_Behavior")]
        [PersistenceModeAttribute(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor("Infragistics.Web.UI.jQuery.Design.VideoSourcesItemCollectionEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public VideoPlayerSourceCollection Sources
        {
            get
            {
                // Created on first read. If this object is already tracking state, the new
                // collection starts tracking too, because TrackViewState only reaches a collection
                // that already existed when it ran.
                if (_sources == null)
                {
                    _sources = new VideoPlayerSourceCollection();
					if (((IStateManager)this).IsTrackingViewState)
						((IStateManager)_sources).TrackViewState();
                }
                return _sources;
            }

        }

        /// <summary>
        /// ToOption writes this as the link entry only when it is non-empty, serialized like the
        /// other strings.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_VP_VRV_Title")]
        [Editor("Infragistics.Web.UI.jQuery.Design.LinkUrlEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public string Link
        {
            get
            {
                return GetValue(LINK_PROP, "");
            }
            set
            {
                SetValue(LINK_PROP, value);
            }
        }
        #endregion Public

        #endregion //Properties

        #region Methods

        #region Protected

        #region Overrides

        /// <summary>
        /// Builds a JavaScript object literal from the non-empty settings in a fixed order, putting
        /// a comma before each entry after the first. Strings go through JavaScriptSerializer so
        /// quotes and special characters are escaped, while Width and Height are wrapped in single
        /// quotes as Unit.ToString gives them. For example, ImageUrl a.png with Width 100px gives
        /// {imageUrl:"a.png",width:'100px'}. With nothing set, the result is an empty string, not
        /// {}.
        /// </summary>
        protected override string ToOption()
        {
            string strOptions = "";  
            JavaScriptSerializer js = new JavaScriptSerializer();
            if (!(string.IsNullOrEmpty(this.ImageUrl)))
            {
                strOptions += String.Format("imageUrl:{0}", js.Serialize(this.ImageUrl));
            }
            if (!(string.IsNullOrEmpty(this.Title)))
            {
                if (strOptions.Length > 0)
                    strOptions += ",";

                strOptions += String.Format("title:{0}", js.Serialize(this.Title));
            }
            if (! (this.Width.IsEmpty))
            {
                if (strOptions.Length > 0)
                    strOptions += ",";

                strOptions += String.Format("width:'{0}'", this.Width.ToString());
            }
            if (! (this.Height.IsEmpty))
            {
                if (strOptions.Length > 0)
                    strOptions += ",";

                strOptions += String.Format("height:'{0}'", this.Height.ToString());
            }
            if (!(string.IsNullOrEmpty(this.Css)))
            {
                if (strOptions.Length > 0)
                    strOptions += ",";

                strOptions += String.Format("css:{0}", js.Serialize(this.Css));
            }
            if (!(string.IsNullOrEmpty(this.Link)))
            {
                if (strOptions.Length > 0)
                    strOptions += ",";

                strOptions += String.Format("link:{0}", js.Serialize(this.Link));
            }
            // Reading Sources here creates the collection if it was still null. Its items are
            // written by the collection's own ToOption.
            if (this.Sources.Count > 0)
            {
                if (strOptions.Length > 0)
                    strOptions += ",";

                strOptions += "sources:" + ((IJQueryOption)this.Sources).ToOption();
            }
            if (strOptions.Length > 0)
                strOptions = "{" + strOptions + "}";
            
            return strOptions;
        }

        /// <summary>
        /// Expects the two-slot list produced by SaveViewState: slot 0 is the base state and slot 1
        /// is the Sources state or null. Sources is only touched, and so only created, when slot 1
        /// holds saved state.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            System.Collections.ArrayList baseArray = savedState as System.Collections.ArrayList;
            base.LoadViewState(baseArray[0]);
            if (baseArray[1] != null)
            {
                ((IStateManager)Sources).LoadViewState(baseArray[1]);
            }
        }

        protected override object SaveViewState()
        {
            // Stores null in the second slot when Sources was never read, so saving does not
            // create an empty collection.
            return new System.Collections.ArrayList() { base.SaveViewState(), (_sources != null?((IStateManager)_sources).SaveViewState():null)};
        }

        protected override void TrackViewState()
        {
            base.TrackViewState();
            if (_sources != null)
			{
				((IStateManager)_sources).TrackViewState();
			}

        }
        #endregion Overrides

        #endregion Protected

        #endregion //Methods
    }
}
