 namespace Infragistics.Web.UI.DisplayControls {

    using System;
    using System.Text;
    using System.ComponentModel;
    using Infragistics.Web.UI.Framework;
    using Infragistics.Web.UI.Framework.Licensing;
    using System.Web.UI;

    /// <summary>
    /// Embedded commercial item which defines start and end time of the commercial.
    /// </summary>
    public class VideoPlayerEmbeddedCommercial : ClientObjectBase {

        /// <summary>
        /// View-state keys for this commercial. Renaming one loses values already saved under the
        /// old key.
        /// </summary>
        private string StartTime_PROP = "vec0";
        private string EndTime_PROP = "vec1";
        private string Title_PROP = "vec2";
        private string Link_PROP = "vec3";

        /// <summary>
        /// Represents a LinkedSource of <see cref="VideoPlayerEmbeddedCommercial"/>.
        /// </summary>
        public VideoPlayerEmbeddedCommercial() { }

        /// <summary>
        /// Gets or sets the value at which video player should play commercial. 
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(20)]
        [LocalizedDescription("LD_P_VP_VEC_Value")]
        public int StartTime {
            // The default of 20 also serves as the empty marker in ToString, so changing it means
            // changing both places.
            get { return GetValue(this.StartTime_PROP, 20); }
            set { SetValue(this.StartTime_PROP, value); }
        }

        /// <summary>
        /// Gets or sets the value at which video player should stop playing commercials.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(30)]
        [LocalizedDescription("LD_P_VP_VEC_EndValue")]
        public int EndTime {
            get { return GetValue(this.EndTime_PROP, 30); }
            set { SetValue(this.EndTime_PROP, value); }
        }

        /// <summary>
        /// Gets or sets the title of the embedded commercial.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_VP_VEC_Title")]
        public string Title {
            get { return GetValue(this.Title_PROP, ""); }
            set { SetValue(this.Title_PROP, value); }
        }

        /// <summary>
        /// Gets or sets the commercial URL. The URL should be a valid URL to a commercial webpage.
        /// </summary> 
        [Editor("Infragistics.Web.UI.jQuery.Design.LinkUrlEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_P_VP_VEC_Link")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string Link {
            get { return GetValue(this.Link_PROP, ""); }
            set { SetValue(this.Link_PROP, value); }
        }


        /// <summary>
        /// Constructs a client-js option string.
        /// </summary>
        /// <returns></returns>
        protected override string ToOption() {
            // An item left at its defaults (20, 30, empty link and title) emits nothing.
            if (this.ToString() == String.Empty)
                return String.Empty;

            string result = "{";
            // Example output: {startTime:20,endTime:45,link:'…',title:'Promo'}. The start and end
            // values are written as they are, and nothing checks that StartTime is before EndTime.
            result += "startTime:" + StartTime;
            result += ",endTime:" + EndTime;
            result += ",link:'" + EncodeJsString(Link) + "'";
            result += ",title:'" + EncodeJsString(Title) + "'";
            result += "}";

            return result;
        }


        /// <summary>
        /// Gets a string representation of the VideoPlayerEmbeddedCommercial object.
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            // This compares against String.Empty, so a null Link or Title counts as data. The
            // defaults in this test must match the property defaults.
            if (Link == String.Empty &&
                Title == String.Empty &&
                StartTime == 20 &&
                EndTime == 30)
                return String.Empty;

            string hasData = SR.GetString("LD_HasData");
            return !String.IsNullOrEmpty(hasData) ? hasData : "(Has Data)";
        }
    }
}
