/*
 * Holds two embedded resource names for the WebUpload design-time image: a default one and a -jp
 * variant.
 */
namespace Infragistics.Web.UI.EditorControls
{
    class WebUploadAssemblyRef
    {
        #region Fields
        internal const string WebUploadDesignImageUrl = "Infragistics.Web.UI.EditorControls.WebUpload.WebUpload.gif";

        internal const string WebUploadDesignImageUrlJP = "Infragistics.Web.UI.EditorControls.WebUpload.WebUpload-jp.gif";
        #endregion // Fields
    }
}
