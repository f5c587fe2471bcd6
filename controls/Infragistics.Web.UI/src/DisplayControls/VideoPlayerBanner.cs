using System;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.DisplayControls
{
	/// <summary>
    /// Represents a single banner item within the VideoPlayerBannerCollection collection.
	/// </summary>
	/// <remarks>
	/// 	<para class="body">The <see cref="VideoPlayerBanner"/> object is used with the
    ///     <see cref="VideoPlayerBannerCollection"/> to display images or links (custom banners)
    ///     at various time intervals during the playback of a video.</para>	
    /// </remarks>
    /// <seealso cref="WebVideoPlayer.Banners"/>
    /// <seealso cref="VideoPlayerLinkedSourceCollection"/>
    /// <seealso cref="VideoPlayerSource"/>
    public class VideoPlayerBanner : ClientObjectBase
    {

        /// <summary>
        /// State-bag keys; "vb1" is not used here. Changing a key breaks loading of state saved
        /// with the old one.
        /// </summary>
        private string ImageUrl_PROP = "vb0";
        private string Times_PROP = "vb2";
        private string CloseBanner_PROP = "vb3";
        private string Animate_PROP = "vb4";
        private string Visible_PROP = "vb5";
        private string Duration_PROP = "vb6";
        private string Autohide_PROP = "vb7";
        private string HideDelay_PROP = "vb8";
        private string Link_PROP = "vb9";
        private string Width_PROP = "vba";
        private string Height_PROP = "vbb";
        private string Css_PROP = "vbc";

        /// <summary>
        /// Gets or sets the image URL.
        /// </summary>
        /// <value>Gets or sets an optional value that specifies the URL of the image to be used as a banner.</value>
        [NotifyParentProperty(true)]
        [System.ComponentModel.Editor("Infragistics.Web.UI.jQuery.Design.VideoPlayerImageUrlEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_P_VP_VB_ImageUrl")]
        [DefaultValue("")]
        public string ImageUrl
        {
            get { return GetValue(this.ImageUrl_PROP, ""); }
            set { this.SetValue(this.ImageUrl_PROP, value); }
        }

        /// <summary>
        /// Gets or sets the times.
        /// </summary>
        /// <value>Gets or sets an optional array for indicating additional timings for banner to show during video.</value>
        [LocalizedDescription("LD_P_VP_VB_Show")]
        [System.ComponentModel.Editor("Infragistics.Web.UI.jQuery.Design.StringListWithPipesUITypeEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string Times
        {
            get { return GetValue(this.Times_PROP, string.Empty); }
            set { this.SetValue(this.Times_PROP, value); }
        }

        /// <summary>
        /// Gets or sets close banner visibility.
        /// </summary>
        /// <value>Gets or sets an optional value that determines the visibility of X on upper right corner of the banner.</value>
        [DefaultValue(true)]
        [LocalizedDescription("LD_P_VP_VB_CloseBanner")]
        [NotifyParentProperty(true)]
        public bool CloseBanner
        {
            get { return this.GetValue(CloseBanner_PROP, true); }
            set { this.SetValue(this.CloseBanner_PROP, value); }
        }

        /// <summary>
        /// Gets or sets the animation toggle.
        /// </summary>
        /// <value>Gets or sets an optional value for toggling animation of show and hide.</value>
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_VP_VB_Animate")]
        public bool Animate
        {
            get { return this.GetValue(Animate_PROP, true); }
            set { this.SetValue(this.Animate_PROP, value); }
        }

        /// <summary>
        /// Gets or sets the visible.
        /// </summary>
        /// <value>Gets or sets an optional value that indicates whether the banner is actually visible.</value>
        [LocalizedDescription("LD_P_VP_VB_Visible")]
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        public bool Visible
        {
            get { return this.GetValue(Visible_PROP, true); }
            set { this.SetValue(this.Visible_PROP, value); }
        }

        /// <summary>
        /// Gets or sets the autohide.
        /// </summary>
        /// <value>Gets or sets an optional value for toggling the autohide after the banner has been displayed for a specified time.</value>
        [LocalizedDescription("LD_P_VP_VB_Autohide")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        public bool Autohide
        {
            get { return this.GetValue(Autohide_PROP, false); }
            set { this.SetValue(this.Autohide_PROP, value); }
        }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        /// <value>Gets or sets an optional value in milliseconds to show the banner.</value>
        [NotifyParentProperty(true)]
        [DefaultValue(1000)]
        [LocalizedDescription("LD_P_VP_VB_Duration")]        
        public int Duration
        {
            get { return this.GetValue(Duration_PROP, 1000); }
            set { this.SetValue(this.Duration_PROP, value); }
        }

        /// <summary>
        /// Gets or sets the hide delay.
        /// </summary>
        /// <value>Gets or sets an optional value at which the banner will auto hide after being visible in milliseconds.</value>
        [LocalizedDescription("LD_P_VP_VB_HideDelay")]
        [DefaultValue(10000)]
        [NotifyParentProperty(true)]
        public int HideDelay
        {
            get { return this.GetValue(HideDelay_PROP, 10000); }
            set { this.SetValue(this.HideDelay_PROP, value); }
        }

        /// <summary>
        /// Gets or sets the link.
        /// </summary>
        /// <value>Gets or sets an optional link to point when banner clicked.</value>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_VP_VB_Link")]
        [System.ComponentModel.Editor("Infragistics.Web.UI.jQuery.Design.LinkUrlEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        public string Link
        {
            get { return GetValue(this.Link_PROP, ""); }
            set { this.SetValue(this.Link_PROP, value); }
        }

        /// <summary>
        /// Gets or sets the CSS class.
        /// </summary>
        /// <value>Gets or sets the CSS class declared in the page.</value>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_P_VP_VB_Css")]        
        public string Css
        {
            get { return this.GetValue(this.Css_PROP, ""); }
            set { this.SetValue(this.Css_PROP, value); }
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>Gets or sets an optional value that indicates the width of the banner.</value>
        [LocalizedDescription("LD_P_VP_VB_Width")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(System.Web.UI.WebControls.Unit), "")]
        public System.Web.UI.WebControls.Unit Width
        {
            get { return this.GetValue(this.Width_PROP, System.Web.UI.WebControls.Unit.Empty); }
            set { this.SetValue(this.Width_PROP, value); }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>Gets or sets an optional value that indicates the height of the banner.</value>
        [LocalizedDescription("LD_P_VP_VB_Height")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(System.Web.UI.WebControls.Unit), "")]
        public System.Web.UI.WebControls.Unit Height
        {
            get { return this.GetValue(this.Height_PROP, System.Web.UI.WebControls.Unit.Empty); }
            set { this.SetValue(this.Height_PROP, value); }
        }

        /// <summary>
        /// Used to process the data for delivery to the client.
        /// </summary>
        protected override string ToOption()
        {
            // All-default banners, or ones with no state bag, are serialized as an empty string.
            if (string.IsNullOrEmpty(ToString())) { return string.Empty; }

			#region version 10

			string result = "{";

			//IMG Url
			if (!string.IsNullOrEmpty(this.ImageUrl)) { result += "imageUrl:'" + EncodeJsString(this.ImageUrl) + "',"; }

			//Times
			if (this.Times != String.Empty)
			{
                string times = "times:[";
                // Pipe-separated times, for example "5000||12000" gives "times:[5000,12000]";
                // empty entries are dropped and entries are not checked as numbers.
                var array = this.Times.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                for (int i=0; i < array.Length; i++)
                {
                    if (i != 0) { times += ","; }

                    times += array[i];
                } 
                

                times += "],";

                result += times;
			}


            // Numbers and booleans are always written, so the client receives them even at their
            // defaults.
            result += "hidedelay:" + this.HideDelay.ToString() + ",";
            result += "duration:" + this.Duration.ToString() + ",";
            // Lowercased because script booleans are true/false, not True/False.
            result += "closeBanner:" + this.CloseBanner.ToString().ToLower() + ",";
            result += "animate:" + this.Animate.ToString().ToLower() + ",";
            result += "visible:" + this.Visible.ToString().ToLower() + ",";
            result += "autohide:" + this.Autohide.ToString().ToLower() + ",";

			if (!string.IsNullOrEmpty(this.Link)) { result += "link:'" + EncodeJsString(this.Link) + "',"; }

			// Unit text such as "200px" is quoted, so the client gets it as a string.
			if (!this.Width.IsEmpty) { result += "width:'" + this.Width.ToString() + "',"; }
			if (!this.Height.IsEmpty) { result += "height:'" + this.Height.ToString() + "',"; }

			if (!string.IsNullOrEmpty(this.Css)) { result += "css:'" + EncodeJsString(this.Css) + "',"; }

			// Every field ends in a comma, so the last one is trimmed to keep valid object syntax.
			if(result.EndsWith(",")) {result = result.Substring(0, result.Length - 1); } //get rid of ending ','

			result += "}";

			#endregion //version 10

			return result;
        }

        public override string ToString()
        {
			// Without a state bag every property is at its default, so the banner counts as empty.
			if (!this.HasViewState) { return string.Empty; }

			// Each test must compare with the same default used by its getter, or a banner at
			// defaults would be sent.
			if (this.Height != System.Web.UI.WebControls.Unit.Empty || this.Width != System.Web.UI.WebControls.Unit.Empty || this.Duration != 1000 || this.HideDelay != 10000
				|| this.Link != string.Empty || this.ImageUrl != string.Empty || this.Css != string.Empty || this.Autohide
				|| !this.CloseBanner || !this.Visible || !this.Animate || this.Times != string.Empty)
			{
				string hasData = Infragistics.Web.UI.SR.GetString("LD_HasData");
				if (!string.IsNullOrEmpty(hasData)) { return hasData; }
				return "(Has Data)";
			}

			return string.Empty;
			
        }

 
    }
}
