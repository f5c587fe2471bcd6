using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ImageButton = Infragistics.Web.UI.Framework.ImageButton;
using System.Web.UI.Design;
using System.Drawing.Design;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// Represents the collapse button of the <see cref="WebExplorerBarExpanded"/>
	/// </summary>
	public class ExplorerBarCollapseButton : ImageButton
	{
		#region Constructor(s)
		/// <summary>
		/// Initializes the ExplorerBarCollapseButton
		/// </summary>
		/// <param name="runbot">The runbot used to gain access to control services</param>
		/// <param name="markerName">A string used to identify the command associated with a RepeaterItem</param>
		/// <param name="defaultAltText">Default alt text to show for this image when the image is missing or image display has been turned off in the client browser.</param>
		public ExplorerBarCollapseButton( RunBot runbot, string markerName, string defaultAltText ) : base( runbot, markerName, defaultAltText )
		{
		}

		/// <summary>
		/// Initializes the ExplorerBarCollapseButton
		/// </summary>
		protected ExplorerBarCollapseButton( bool trackViewState ) : base( trackViewState )
		{
		}

		#endregion //Constructor

		#region Properties

        #region PressedImageUrl
        /// <summary>
        ///     The URL of an image rendered as the ImageButton.
        /// </summary>
        #region Resources Used
        [LocalizedDescription("LD_WEB_P_ImageButtonPressedUrl")]
        [LocalizedCategory("LC_Appearance")]
        #endregion //Resources Used
        [Browsable(false)]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string PressedImageUrl
        {
            get
            {
                // Pressed images are not supported, so this is always empty.
                return string.Empty;
            }
            set
            {
                // Any assignment throws, even of an empty string; the property is hidden from
                // serialization so markup never sets it.
                throw new NotSupportedException(SR.GetString("LD_WEB_E_PressedImageNotSupported"));
            }
        }
        #endregion // PressedImageUrl

		#region ImageUrl

        #region Resources Used
        /// <summary>
        /// Overridden only to show the property in the designer with an image URL editor.
        /// </summary>
        [LocalizedDescription("LD_WEB_CLPSB_P_ImageUrl")]
        [LocalizedCategory("LC_Appearance")]
        #endregion //Resources Used
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [Browsable(true)]
        public override string ImageUrl
        {
            get
            {
                return base.ImageUrl;
            }
            set
            {
                base.ImageUrl = value;
            }
        }
		#endregion ImageUrl

        #region HoverImageUrl

        #region Resources Used

        /// <summary>
        /// Overridden only to show the property in the designer with an image URL editor.
        /// </summary>
        [LocalizedDescription("LD_WEB_CLPSB_P_HoverImageUrl")]
        [LocalizedCategory("LC_Appearance")]

        #endregion //Resources Used
        [Browsable(true)]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        public override string HoverImageUrl
        {
            get
            {
                return base.HoverImageUrl;
            }
            set
            {
                base.HoverImageUrl = value;
            }
        }

        #endregion //HoverImageUrl

        #region Visible

        /// <summary>
        /// Gets or sets whether the button is visible.
        /// </summary>
        [Browsable(false)]
        public override bool Visible
        {
            get
            {
                // Hidden from the property grid; the behaviour stays the base one.
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }
        #endregion // Visible

		#endregion //Properties
	}
}
