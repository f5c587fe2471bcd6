using System.ComponentModel;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using System.Collections;

namespace Infragistics.Web.UI.DisplayControls
{
	/// <summary>
    /// Represents a single linked source item within the VideoPlayerLinkedSourceCollection collection.
	/// </summary>
	/// <remarks>
	/// 	<para class="body">The <see cref="VideoPlayerLinkedSource"/> object is used with the
    ///     <see cref="VideoPlayerLinkedSourceCollection"/> to provide sources with different qualities,
    ///     where the user can chose one before initiating the video playing.</para>	
    /// </remarks>
    /// <seealso cref="WebVideoPlayer.LinkedSources"/>
    /// <seealso cref="VideoPlayerLinkedSourceCollection"/>
    /// <seealso cref="VideoPlayerSource"/>
    public class VideoPlayerLinkedSource : ClientObjectBase
    {
        private VideoPlayerSourceCollection _sources;

        /// <summary>
        /// State-bag keys; changing them breaks loading of state saved with the old keys.
        /// </summary>
        private string StartTime_PROP = "vas0";
        private string Title_PROP = "vas1";
        private string Link_PROP = "vas2";

		/// <summary>
        /// Initializes a new instance of the <see cref="VideoPlayerLinkedSource"/> class.
		/// </summary>
        public VideoPlayerLinkedSource()
            : base() { }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        /// <value>Gets/sets an optional value to indicate the time in miliseconds from which the clip of the current source should start playing.</value>
        [NotifyParentProperty(true)]        
        [LocalizedDescription("LD_P_VP_VAS_Value")]
        [DefaultValue(10)]   
        public int StartTime
        {
            // Default 10 must match the DefaultValue attribute and the emptiness check in
            // ToString.
            get { return this.GetValue(this.StartTime_PROP, 10); }

            set { this.SetValue(this.StartTime_PROP, value); }            
        }

		/// <summary>
        /// Gets or sets the title.
		/// </summary>
        /// <value>Gets or sets an optional value to indicate the text to be displayed in the VideoPlayerLinkedSourceCollection.</value>
        [LocalizedDescription("LD_P_VP_VAS_Title")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
		public string Title
		{
            get { return this.GetValue(this.Title_PROP, ""); }

            set { this.SetValue(this.Title_PROP, value); }
		}

		/// <summary>
        /// Gets or sets the link.
		/// </summary>
        /// <value>Gets or sets an optional value to indicate the URL of an item to show in the VideoPlayerLinkedSource list.</value>
        [DefaultValue("")]
        [System.ComponentModel.Editor("Infragistics.Web.UI.jQuery.Design.LinkUrlEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_P_VP_VAS_Link")]
        [NotifyParentProperty(true)]
		public string Link
		{
            get { return this.GetValue(this.Link_PROP, ""); }

            set { this.SetValue(this.Link_PROP, value); }
		}

        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_VP_VAS_Sources")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
        [System.ComponentModel.Editor("Infragistics.Web.UI.jQuery.Design.VideoSourcesItemCollectionEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public VideoPlayerSourceCollection Sources
        {
            get
            {
                if (this._sources == null)
                {
                    this._sources = new VideoPlayerSourceCollection();

                    // A lazily created collection joins tracking if the parent is already
                    // tracking, so its later edits are saved.
                    if (((IStateManager)this).IsTrackingViewState)
                    {
                        ((IStateManager)this._sources).TrackViewState();
                    }
                }
                return this._sources;
            }
        }

        /// <summary>
        /// Used to process the data for delivery to the client.
        /// </summary>
        protected override string ToOption()
        {
            // An item with all defaults is serialized as an empty string, leaving an empty slot in
            // the parent array.
            if (string.IsNullOrEmpty(ToString())) { return string.Empty; }

            string result = "{";

            result += "sources:" + (this.Sources as IJQueryOption).ToOption();

            result += ",startTime:" + this.StartTime;
            // Title and link are escaped and inserted between single quotes as script strings.
            result += string.Format(",title:'{0}'", EncodeJsString(this.Title));
            result += string.Format(",link:'{0}'", EncodeJsString(this.Link));

            result += "}";

            return result;
        }

        public override string ToString()
        {
            // Reading Sources here creates the sources collection if it did not exist.
            if (this.Link == "" && this.Title == "" && this.StartTime == 10 && this.Sources.Count == 0) { return string.Empty; }
            string hasData = Infragistics.Web.UI.SR.GetString("LD_HasData");
            if (!string.IsNullOrEmpty(hasData)) { return hasData; }
            // Used as the designer display text when the resource has no "LD_HasData" entry.
            return "(Has Data)";
        }

        protected override void LoadViewState(object savedState)
        {
            // The saved state must be the two-item list from SaveViewState: own values first, then
            // the sources.
            ArrayList ar = savedState as ArrayList;
            base.LoadViewState(ar[0]);
            if (ar[1] != null)
                ((IStateManager)this.Sources).LoadViewState(ar[1]);
        }

        protected override object SaveViewState()
        {
            // Null for sources keeps untouched sources from being created on load.
            return new ArrayList() {    base.SaveViewState(),
                                        _sources == null? null : ((IStateManager)this.Sources).SaveViewState() };
        }

        protected override void TrackViewState()
        {
            base.TrackViewState();
            // The check avoids creating the collection just to track it; the getter tracks new
            // ones itself.
            if (this._sources != null)
                ((IStateManager)this.Sources).TrackViewState();
        }

    }
}
