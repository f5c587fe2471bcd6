/*
 * Holds a single source string for the video player and writes it out as a client option.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.Script.Serialization;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.DisplayControls
{
    public class VideoPlayerSource : ClientObjectBase
    {
        /// <summary>
        /// Key passed to GetValue and SetValue for Source. An unset value reads back as an empty
        /// string.
        /// </summary>
        private string SOURCE_PROP = "vs0";
        #region Properties

        #region Public
        /// <summary>
        /// Gets/sets the source.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_VP_VS_Source")]
        [Editor("Infragistics.Web.UI.jQuery.Design.SourceImageUrlEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public string Source
        {
            get
            {
                return GetValue(SOURCE_PROP, "");
            }
            set
            {
                SetValue(SOURCE_PROP, value);
            }
        }

        #endregion Public

        #endregion //Properties

        #region Methods

        #region Protected
        #region Overrides

        /// <summary>
        /// Returns only the JSON-escaped string rather than an object literal. For example, a.mp4
        /// becomes "a.mp4", and an unset source becomes a quoted empty string.
        /// </summary>
        protected override string ToOption()
        {
            return new JavaScriptSerializer().Serialize(this.Source);
        }
        #endregion Overrides
        #endregion Protected
        #endregion //Methods

    }
}
