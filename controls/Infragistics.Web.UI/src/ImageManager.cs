using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Infragistics.Web;
using Infragistics.Web.UI;

namespace Infragistics.Web.UI
{
    /// <summary>
    /// Infragistics Web UI ImageManager.
    /// </summary>
    public class ImageManager
    {
        private string[] _imageList = null;
        private string _baseDirectory;
        private IList<string> _auxImages;
        /// <summary>
        /// Constructs an ImageManager object.
        /// </summary>
        /// <param name="baseDirectory">Base directory of images.</param>
        /// <param name="imageList">List of images.</param>
        /// <param name="auxImages">List of auxiliary images.</param>
        public ImageManager(string baseDirectory, string[] imageList, IList<string> auxImages)
        {
            _baseDirectory = baseDirectory;
            _imageList = imageList;
            _auxImages = auxImages;
        }

        /// <summary>
        /// Returns the specific Image object.
        /// </summary>
        /// <example>If the ImageManager has 3 images [a,b,c], calling ImageManager[1] will return the url for image b</example>
        /// <param name="index">Index of the image to be returned.</param>
        public string this[int index]
        {
            get
            {
                // No range check is made here; an index outside the image list throws
                // IndexOutOfRangeException.
                return _imageList[index];
            }
        }

        /// <summary>
        /// Renders the hidden images.
        /// </summary>
        /// <param name="writer">The HTML writer.</param>
        /// <param name="clientID">The client ID to use for the current control.</param>
        public void RenderImages( HtmlTextWriter writer, string clientID )
        {
            // The container div is hidden with display:none so the images are fetched by the
            // browser but never shown; its id is the client ID plus "_Images".
            writer.AddAttribute(HtmlTextWriterAttribute.Id, clientID + "_Images");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.RenderBeginTag(HtmlTextWriterTag.Div );

            // _imageList is not null-checked here, so it must be set before this runs or the loop
            // throws.
            foreach (string image in _imageList)
            {
                // Each URL is the base directory joined directly to the image name, so the
                // directory must end with its own separator, for example "images/" + "a.gif" gives
                // "images/a.gif".
                writer.AddAttribute(HtmlTextWriterAttribute.Src, _baseDirectory + image);
                // The alt text is empty so the hidden images are treated as decorative.
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty );
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();

                writer.Write(writer.NewLine);
            }

            writer.RenderEndTag();

            // The auxiliary div is written only when there is at least one auxiliary image; a null
            // or empty list writes nothing.
            if (_auxImages != null && _auxImages.Count > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Id, clientID + "_AuxImages");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);

                foreach (string image in _auxImages)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, _baseDirectory + image);
                    writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer.RenderEndTag();

                    writer.Write(writer.NewLine);
                }

                writer.RenderEndTag();
            }

        }

    }
    
}
