using System;
using System.Linq;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using System.ComponentModel;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// Defines file upload extension restrictions
    /// </summary>
    public class FileUploadExtension : ClientObjectBase
    {
        #region Members
        /// <summary>
        /// This is the view-state key for Extension. Changing it loses any value saved under the
        /// old key after a postback.
        /// </summary>
        private String EXTENSION_PROP = "ue0";
        #endregion Members

        #region Properties

        #region Extension

        /// <summary>
        /// Gets or sets the extension that will be rendered to show which extensions can be uploaded to the server.
        /// </summary>
        /// <remarks>
        /// <para class="body">The property specifies the file name extensions that users will see in some operating systems when they browse for a file to upload.
        /// The extensions are separated by semicolons, as follows: .jpg;.tif;.gif;.png. If there are already extensions in the FileUploadExtensions collection, the user is presented with the option of viewing all extensions.</para>
        /// <para class="body">Caution, even if you do not configure an extension filter, users may be unable to upload certain types of files if there is a blacklist configured in the ASP.NET application. 
        /// The ASP.NET application contains a list of file types that cannot be uploaded.
        /// You can configure this list, and while you can remove file types from the blacklist, you should do so only when there is nothing on the server that must be protected from exploitation.
        /// Files on the blacklist will cause upload and rendering to fail.</para>
        /// </remarks>
        [LocalizedDescription("LD_P_UF_E_Extension")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.jQuery.Design.ExtensionEditor,Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string Extension
        {
            get
            {
                // An unset extension reads as the empty string.
                return GetValue<String>(this.EXTENSION_PROP, "");
            }
            set
            {
                SetValue(this.EXTENSION_PROP, value);
            }
        }

        #endregion //Extension
        #endregion // Properties

        #region Overrides
        /// <summary>
        /// Overridden. Serializes JS Contract
        /// </summary>
        protected override string ToOption()
        {
            // The stored string is emitted as one quoted value, even if it lists several
            // extensions separated by semicolons, as in '.jpg;.png', and encoded as a script
            // string.
            return "'" + EncodeJsString(this.Extension) + "'";
        }
        #endregion //Overrides
    }
}
