/*
 * Serves chart images that were left in session state as the whole body of a response, for a
 * request that names a chart ID and a key in its query string. Render looks up the stored image
 * under that ID and the expected key under the ID plus "_SECU_KEY", and compares the two through
 * CheckKey. It then writes either the stored SVG bytes, or a bitmap encoded by StreamTheImage in
 * the format chosen through ImageType. When the lookup or the key check fails, a shared red-cross
 * error bitmap or a small "Access Denied!" SVG is sent instead. At design time only a placeholder
 * table is printed.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Web.UI;

using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebChart
{
    /// <summary>
    /// Provides functionality to Stream an Image from a Session.
    /// </summary>
    [Designer("Infragistics.WebUI.UltraWebChart.SecureImageDesigner,Infragistics.WebUI.UltraChart.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
    [ToolboxBitmap(typeof(SecureImagePipe))]
    public class SecureImagePipe : Control, IUltraLicensedComponent
    {
        /// <summary>
        /// Creates an instance of the SecureImagePipe.
        /// </summary>
        public SecureImagePipe()
        {
			// Validation is done against the chart control's type, so the pipe shares the chart's
			// license; LicenseManager.Validate throws when no valid license is found, and the
			// control is then not created.
			this.license = (UltraLicense)LicenseManager.Validate(typeof(Infragistics.WebUI.UltraWebChart.UltraChart), this);
            
            // Every constructor reaches this call, but the static flag makes later calls return
            // without drawing again.
            CreateErrorImage();
        }

        /// <summary>
        /// One 100 by 100 bitmap shared by every instance and every request; Render locks on it
        /// while encoding because a GDI+ image cannot be used by two threads at once.
        /// </summary>
        private static Bitmap ErrorImage = new Bitmap(100, 100);
        private static bool ImageCreated = false;

        private static void CreateErrorImage()
        {
            if (!ImageCreated)
            {
                // Draws a white square with a 3-pixel red border and two red corner-to-corner
                // diagonals, then two lines of localized dark magenta text 10 pixels from the left
                // edge, at y 25 and y 50.
                Graphics gImage = Graphics.FromImage(ErrorImage);
                Pen pen = new System.Drawing.Pen(Color.Red, 3);

                gImage.FillRectangle(new SolidBrush(Color.White), 0, 0, 99, 99);
                gImage.DrawRectangle(pen, 1, 1, 97, 97);
                gImage.DrawLine(pen, 0, 0, 100, 100);
                gImage.DrawLine(pen, 100, 0, 0, 100);

                Font f = new Font("Arial", 14);
                Brush b = new SolidBrush(Color.DarkMagenta);

                gImage.DrawString(Infragistics.UltraChart.Resources.SR.GetString(
                    "SR_MISSING_IMG_MSG_LINE_1"), f, b, 10, 25);
                gImage.DrawString(Infragistics.UltraChart.Resources.SR.GetString(
                    "SR_MISSING_IMG_MSG_LINE_2"), f, b, 10, 50);

                gImage.Dispose();

                // Set only after drawing finishes, so the check above skips all later calls.
                ImageCreated = true;
            }
        }

        /// <summary>
        /// Accepts the key when the session entry is a string equal to it, or a string array
        /// holding at least one equal element; a null entry or an entry of any other type is
        /// refused. For example, entry {"a","b"} with key "b" passes, while entry "a" with a null
        /// key fails because object.Equals(null, "a") is false.
        /// </summary>
        private bool CheckKey(string givenKey, object fromSession)
        {
            if (fromSession == null) return false;
            if (fromSession is string)
                return object.Equals(givenKey, fromSession);

            string[] sessionKey = fromSession as string[];
            if (sessionKey != null)
                foreach (string value in sessionKey)
                    if (value == givenKey)
                        return true;

            return false;
        }

        /// <summary>
		/// Overridden. Renders the content of the SecureImagePipe.
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            if (!IsDesignMode())
            {
                // Both values come from the image URL's query string; either is null when its
                // parameter is absent.
                string chartID = this.Context.Request.QueryString["ChartID"];
                String givenKey = this.Context.Request.QueryString["KxRx"];

                bool isMultiScale = chartID != null && chartID.Contains("_F_BaseMS");

                // Clearing first drops any page output already buffered, so the body holds only
                // the image.
                this.Context.Response.Clear();
                if (PragmaNoCache && !isMultiScale)
                {
                    this.Context.Response.AddHeader("pragma", "no-cache");
                }

                bool imageStreamed = false;

                //SVG handling
                if (chartID != null && chartID.EndsWith("MS"))
                {
                    // IDs ending in "MS" hold SVG markup as a MemoryStream instead of a Bitmap,
                    // and the cast needs that type or null in the session. With a matching key the
                    // stored bytes are copied out unchanged.
                    Context.Response.ContentType = "image/svg+xml";
                    MemoryStream ms = (MemoryStream)Context.Session[chartID];
                    byte[] bytes = ms != null ? ms.ToArray() : null;
                    if (ms != null && CheckKey(givenKey, Context.Session[chartID + "_SECU_KEY"]))
                    {
                        Context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    else
                    {
                        // Fallback for a missing entry or a refused key: a 50 by 50 SVG containing
                        // the text "Access Denied!", written as ASCII XML into a fresh stream,
                        // then flushed and closed before its bytes are read.
                        ms = new MemoryStream();
                        XmlTextWriter xw = new XmlTextWriter(ms, System.Text.Encoding.ASCII);
                        xw.Formatting = Formatting.Indented;
                        xw.WriteStartDocument();
                        xw.WriteStartElement("svg");
                        xw.WriteAttributeString("width", "50");
                        xw.WriteAttributeString("height", "50");

                        xw.WriteStartElement("text");
                        xw.WriteAttributeString("x", "5");
                        xw.WriteAttributeString("y", "25");
                        xw.WriteString("Access Denied!");
                        xw.WriteEndElement();

                        xw.WriteEndElement();
                        xw.WriteEndDocument();
                        xw.Flush();
                        xw.Close();

                        bytes = ms.ToArray();
                        Context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }

                    // The SVG path ends the response here and never reaches the bitmap code below.
                    Context.Response.End();
                    return;
                }

                // The cast requires the session entry to be a Bitmap or null; any other stored
                // type throws here.
                Bitmap bitmap = (Bitmap)this.Context.Session[chartID];

                if (bitmap != null && CheckKey(givenKey, Context.Session[chartID + "_SECU_KEY"]))
                {
                    this.StreamTheImage(bitmap);
                    imageStreamed = true;
                }

                if (!imageStreamed)
                {
                    // The lock spans the whole encode, since failing requests on every thread draw
                    // from this one shared bitmap.
                    lock (ErrorImage)
                    {
                        this.StreamTheImage(ErrorImage);
                    }
                }

                this.Context.Response.Write("\r\n");
                this.Context.Response.Flush();
                // Ending the response stops the page from rendering anything after the image
                // bytes.
                this.Context.Response.End();
            }
            else // Print Design Time Html
            {
                // Design-time placeholder showing the MIME subtype chosen through ImageType, for
                // example "(image/png)" with the default.
                output.WriteLine("<table cellspacing=5 border=1><tr><td bgcolor=yellow><b>Infragistics SecureImagePipe<sup>TM</sup></b>&nbsp;&nbsp;(image/"
                    + this.imgType.ToString().ToLower() + ") </td></tr></table>");
            }
		}

        /// <summary>
        /// Sets the content type from the format name; for example, ImageFormat.Png gives
        /// "image/png" and Jpeg gives "image/jpeg". PNG, TIFF and BMP are encoded into a seekable
        /// MemoryStream, which the GDI+ PNG encoder needs, and are then copied to the response as
        /// one byte array. JPEG is encoded straight into the response stream.
        /// </summary>
        private void StreamTheImage(Bitmap bmp)
        {
            this.Context.Response.ContentType = "image/" + this.imgType.ToString().ToLower();

            Stream st;
            if (this.imgType == System.Drawing.Imaging.ImageFormat.Png ||
                this.imgType == System.Drawing.Imaging.ImageFormat.Tiff ||
                this.imgType == System.Drawing.Imaging.ImageFormat.Bmp)
            {
                st = new MemoryStream();
            }
            else
            {
                st = this.Context.Response.OutputStream;
            }
            bmp.Save(st, this.imgType);

            if (st is MemoryStream)
            {
                byte[] bytes = ((MemoryStream)st).ToArray();
                this.Context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Gets/Sets the type of image to be streamed to the browser. Default is PNG.
        /// </summary>
        /// <remarks>This property can be set to one of following values,
        /// <ul>
        /// <li>BMP</li>
        /// <li>JPEG</li>
        /// <li>PNG</li>
        /// <li>TIFF</li>
        /// </ul>
        /// </remarks>
        [NotifyParentProperty(true),
        LocalizedCategory("Web_SR_0"),
        LocalizedDescription("LD_1")]
        public SupportedImageType ImageType
        {
            get
            {
                return this.supportedImageType;
            }
            set
            {
                this.supportedImageType = value;
                // Maps the stored enum onto the GDI+ ImageFormat that StreamTheImage and the
                // design-time text use; a value outside the four cases leaves imgType at its
                // previous format.
                switch (this.supportedImageType)
                {
                    case SupportedImageType.Jpeg:
                        this.imgType = System.Drawing.Imaging.ImageFormat.Jpeg;
                        break;
                    case SupportedImageType.Bmp:
                        this.imgType = System.Drawing.Imaging.ImageFormat.Bmp;
                        break;
                    case SupportedImageType.Png:
                        this.imgType = System.Drawing.Imaging.ImageFormat.Png;
                        break;
                    case SupportedImageType.Tiff:
                        this.imgType = System.Drawing.Imaging.ImageFormat.Tiff;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Determines whether to serialize the <see cref="ImageType"/> property at runtime or not.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeImageType()
        {
            // PNG is the default, so only other choices are written to markup.
            return (this.supportedImageType != SupportedImageType.Png);
        }

        /// <summary>
        /// Resets the ImageType property to its default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetImageType()
        {
            this.supportedImageType = SupportedImageType.Png;
        }

        /// <summary>
        /// Gets/Sets whether to use No Cache rules.
        /// </summary>
        [
        LocalizedDescription("LD_2"),
        LocalizedCategory("Web_SR_0")
        ]
        public bool PragmaNoCache
        {
            get
            {
                return this.pragmaNoCache;
            }
            set
            {
                this.pragmaNoCache = value;
            }
        }

        /// <summary>
        /// Determines whether to serialize the <see cref="PragmaNoCache"/> property at run-time or not.
        /// </summary>
        protected bool ShouldSerializePragmaNoCache()
        {
            // The default is true, so only a false value is persisted.
            return (!this.pragmaNoCache);
        }

        /// <summary>
        /// Overridden. Gets/Sets the ID of the Control.
        /// </summary>
		[LocalizedCategory("Web_SR_0")]
		public override string ID
		{
			get { return base.ID; }
			set { base.ID = value; }
		}

        /// <summary>
        /// Tells the runtime to ignore the EnableViewState setting of the SecureImagePipe.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)]
        public override bool EnableViewState
        {
            // The getter ignores any value set, so view state is always reported as off.
            get { return false; }
        }

        /// <summary>
        /// Tells the runtime to always to consider the SecureImagePipe visible.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Visible
        {
            // The getter always returns true, so setting Visible to false cannot stop the pipe
            // from rendering.
            get { return true; }
        }

        private bool IsDesignMode()
        {
            // A control with no Site counts as running, not in a designer.
            return this.Site != null && this.Site.DesignMode;
        }

        /// <summary>
        /// Kept in step with supportedImageType by the ImageType setter; both start at PNG so the
        /// defaults agree.
        /// </summary>
        private ImageFormat imgType = ImageFormat.Png;
        private SupportedImageType supportedImageType = SupportedImageType.Png;

        private bool pragmaNoCache = true;

        private UltraLicense license;

        #region DelegateInterfaceProperties
        /// <summary>
        /// The license validated in the constructor is exposed only through the licensing
        /// interface.
        /// </summary>
        UltraLicense IUltraLicensedComponent.License
        {
            get
            {
                return this.license;
            }
        }
        #endregion
    }
}
