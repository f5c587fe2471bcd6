namespace Infragistics.Web.UI.DisplayControls {
    using System;
    using System.Text;
    using System.ComponentModel;
    using Infragistics.Web.UI.Framework;
    using Infragistics.Web.UI.Framework.Licensing;
    using System.Web.UI;


    

    /// <summary>
    /// This class represents a bookmark object for a <see cref="WebVideoPlayer"/> control.
    /// </summary>
    public class VideoPlayerBookmark : ClientObjectBase {

        /// <summary>
        /// View-state keys for this bookmark. They must stay unique within the object, and renaming
        /// one drops any value saved under the old key.
        /// </summary>
        private string Time_PROP = "vb0";
        private string Title_PROP = "vb1";
        private string Description_PROP = "vb2";
        private string Disabled_PROP = "vb3";

        /// <summary>
        /// Represents an instance of <see cref="VideoPlayerBookmark"/>.
        /// </summary>
        public VideoPlayerBookmark() { }



        /// <summary>
        /// Gets or sets the value of the bookmark object.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_VP_VBa_Value")]
        [DefaultValue(0)]
        public int Time {
            // Time is written to the client as a bare number, for example "time:15", so any int is
            // valid here. Nothing checks it against the video length.
            get { return GetValue(this.Time_PROP, 0); }
            set { SetValue(this.Time_PROP, value); }
        }

        /// <summary>
        /// Gets or sets title value of the bookmark object.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_VP_VBa_Title")]
        public string Title {
            get { return GetValue(this.Title_PROP, ""); }
            set { SetValue(this.Title_PROP, value); }
        }


        /// <summary>
        /// Gets or sets a Boolean value that indicates whether bookmark is enabled for the instance of the <see cref="VideoPlayerBookmark"/>.
        /// </summary>      
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_VP_VBa_Disabled")]
        public bool Disabled {
            get { return GetValue(this.Disabled_PROP, false); }
            set { SetValue(this.Disabled_PROP, value); }
        }


        /// <summary>
        /// Converts VideoPlayerBookmark to Json string. 
        /// </summary>
        /// <returns></returns>
        protected override string ToOption() {
            // An all-default bookmark (Time 0, empty Title, not disabled) yields an empty option,
            // so it adds nothing to the client array entry.
            if (this.ToString() == String.Empty)
                return String.Empty;

            string result = "{";

            // Example output: {time:15,title:'Intro',disabled:false}.
            result += "time:" + this.Time;
            result += ",title:'" + EncodeJsString(this.Title) + "'";
            // Boolean.ToString gives "True" or "False", so it is lowered to the JavaScript
            // literals true and false.
            result += ",disabled:" + this.Disabled.ToString().ToLower();
            result += "}";
            return result;
        }




        /// <summary>
        /// Provides string representation of the instance of the <see cref="VideoPlayerBookmark"/>.
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            // This emptiness test is the same one ToOption relies on. A new property must be added
            // here too, or a bookmark holding only that property will not be emitted.
            if (this.Disabled == false && String.IsNullOrEmpty(this.Title) &&
                this.Time == 0)
                return String.Empty;

            string hasData = SR.GetString("LD_HasData");

            // Falls back to a fixed English text when the resource is missing or empty.
            return !String.IsNullOrEmpty(hasData) ? hasData : "(Has Data)";
        }



    }

}
